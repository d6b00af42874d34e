/*
 * Element with Name and Value attributes; subclasses only choose the tag name.
 */
using System.Xml;

namespace Base.Xml
{
	internal abstract class WrapPair : Wrap
	{
		// Read/write properties
		public string Name { get; private set; }
		public string Value { get; set; }

		internal WrapPair(string tagName) : base(tagName)
		{
		}

		internal WrapPair(string tagName, string name, string value) : base(tagName)
		{
			Name = name;
			Value = value;
		}

		protected override void OnReadInnerXml(XmlReader reader)
		{
			// The attributes are read only on the pair's own start tag. Missing attributes leave
			// null, since GetAttribute returns null.
			if (IsMainTag(reader))
			{
				Name = reader.GetAttribute("Name");
				Value = reader.GetAttribute("Value");
			}
		}

		protected override void OnWriteInnerXml(XmlWriter writer)
		{
			// Both attributes are written unconditionally, even when null.
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("Value", Value);
		}
	}
}
