/*
 * Writes IXmlSerializable objects to indented XML text, and feeds XML strings back to them through
 * readers that skip comments, processing instructions, whitespace and DTDs.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Base.Util
{
	public static class XmlUtility
	{
		public static StringBuilder WriteXmlDocument(IXmlSerializable obj)
		{
			var settings = new XmlWriterSettings();
			settings.Indent = true;
			var sb = new StringBuilder();
			using (var w = XmlWriter.Create(sb, settings))
			{
				// Passing true adds standalone="yes" to the declaration. Disposing the writer at
				// the end of the using block flushes its output into sb before sb is returned.
				w.WriteStartDocument(true);
				obj.WriteXml(w);
				w.WriteEndDocument();
			}

			return sb;
		}

		public static XmlReader CreateFragmentReader(string xml)
		{
			return CreateFragmentReader(new StringReader(xml));
		}

		public static XmlReader CreateFragmentReader(StringReader sr)
		{
			// Fragment conformance accepts several top-level elements or bare text. CloseInput
			// disposes the StringReader together with the returned reader, which the caller owns.
			return XmlReader.Create(sr, new XmlReaderSettings
			{
				CheckCharacters = false,
				IgnoreComments = true,
				IgnoreProcessingInstructions = true,
				IgnoreWhitespace = true,
				DtdProcessing = DtdProcessing.Ignore,
				ConformanceLevel = ConformanceLevel.Fragment,
				CloseInput = true
			});
		}

		public static void ReadXmlDocument(this IXmlSerializable obj, string xml)
		{
			var xmlStringReader = new StringReader(xml);
			try
			{
				// This reader uses the default document conformance, so the input needs a single
				// root element. The string reader is disposed in the finally block, whether or not
				// reading succeeds.
				var xr = XmlReader.Create(xmlStringReader, new XmlReaderSettings
				{
					CheckCharacters = false,
					IgnoreComments = true,
					IgnoreProcessingInstructions = true,
					IgnoreWhitespace = true,
					DtdProcessing = DtdProcessing.Ignore
				});
				obj.ReadXml(xr);
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				xmlStringReader.Dispose();
			}
		}
	}
}
