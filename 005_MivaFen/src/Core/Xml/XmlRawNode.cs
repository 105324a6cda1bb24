/*
 * Keeps a string in a "#text" child and writes it unescaped through WriteRaw, with no tags or
 * children.
 */
namespace MivaFen.Core.Xml
{
    internal class XmlRawNode : XmlNode
    {
        internal XmlRawNode(string content) : base(new XmlName("raw-node"))
        {
            Content = content;
        }

        internal override void Save(System.Xml.XmlWriter xtw)
        {
            xtw.WriteRaw(Content);
        }
    }
}
