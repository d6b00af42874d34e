/*
 * Shared base for the XML wrapper classes: each one owns a tag name, writes that element around
 * its subclass content and reads until that element closes.
 */
using System.Xml;
using System.Xml.Serialization;
using Base.Util;

namespace Base.Xml
{
	internal abstract class Wrap : IXmlSerializable
	{
		private string _TagName;

		internal Wrap(string tagName)
		{
			_TagName = tagName;
		}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// OnReadInnerXml is called for every element, including this wrapper's own start tag,
			// where subclasses read their attributes. Children may advance the same reader, and
			// the loop continues from wherever they leave it.
			reader.MoveToContent();

			var stop = false;
			do
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.CDATA:
						OnReadCDATA(reader);
						break;
					case XmlNodeType.Element:
						OnReadInnerXml(reader);
						// An empty own element such as <Board/> has no end tag, so reading stops
						// on its start tag.
						stop = IsMainTag(reader) && reader.IsEmptyElement;
						break;
					case XmlNodeType.EndElement:
						stop = IsMainTag(reader);
						break;
				}
			} while (!stop && reader.Read());
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(_TagName);
			OnWriteInnerXml(writer);
			writer.WriteEndElement();
		}

		protected static bool IsTag(string tagName, XmlReader reader)
		{
			// Tag matching is ordinal and ignores case, so "board" matches "Board".
			return tagName.Equals(reader.Name, System.StringComparison.OrdinalIgnoreCase);
		}

		protected bool IsMainTag(XmlReader reader)
		{
			return IsTag(_TagName, reader);
		}

		protected abstract void OnReadInnerXml(XmlReader reader);
		protected abstract void OnWriteInnerXml(XmlWriter writer);

		protected virtual void OnReadCDATA(XmlReader reader)
		{
		}
	}
}
