/*
 * Keeps a board's Geometries content as raw XML text when reading; on writing, the content comes
 * from GeometriesWriter.
 */
using System.Xml;
using System.Xml.Serialization;
using OxyPlot;

namespace Base.Xml
{
	internal class WrapGeometries : IXmlSerializable
	{
		public string GeometriesXml;
		public IXmlFragment GeometriesWriter;
		internal int TargetBoardId;

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// ReadInnerXml takes the element's children as one string and moves the reader past
			// the end tag.
			GeometriesXml = reader.ReadInnerXml();
		}

		public void WriteXml(XmlWriter writer)
		{
			// With no writer set, nothing is emitted, even if GeometriesXml holds content that was
			// read.
			if (GeometriesWriter != null)
			{
				GeometriesWriter.WriteXml(writer);
			}
		}
	}
}
