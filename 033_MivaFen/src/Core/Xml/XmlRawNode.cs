/*
 * A node whose content, kept in a text child because its type is Element, is written verbatim by
 * WriteRaw with no tags or escaping.
 */
using System;
using System.Xml;

namespace MivaFen.Core.Xml
{
	internal class XmlRawNode : XmlNode
	{
		internal XmlRawNode(String content)
			: base(new XmlName("raw"))
		{
			this.Content = content;
		}

		internal override void Save(XmlWriter xtw)
		{
			xtw.WriteRaw(this.Content);
		}
	}
}
