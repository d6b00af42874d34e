/*
 * Objects that can write themselves as XML through an XmlWriter.
 */
using System.Xml;

namespace Base.Xml
{
    interface IXmlFragment
    {
        void WriteXml(XmlWriter writer);
    }
}
