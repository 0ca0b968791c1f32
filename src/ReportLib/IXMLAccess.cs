/*
 * Contract for objects that load from, and serialize to, an XmlNode.
 */
using System.Xml;

namespace ReportLib
{
    public interface IXMLAccess
    {
        void LoadFromXML(XmlNode xNode);
        XmlNode ToXmlNode();
    }
}
