using System.Xml;

namespace MivaFen.Core.Xml
{
	/// <summary>Defines the raw xml.</summary>
	internal class XmlRawNode : XmlNode
	{
		/// <summary>Constructor.</summary>
		/// <param name="content">The raw data.</param>
		internal XmlRawNode(string content)
			: base(new XmlName("raw"))
		{
			// On an element, the Content setter adds a text child that holds the raw data.
			this.Content = content;
		}

		/// <summary>Writes the raw data to the writer.</summary>
		/// <param name="xtw">The writer.</param>
		internal override void Save(XmlWriter xtw)
		{
			// The data is written unescaped, with no "raw" tags and no child output.
			xtw.WriteRaw(this.Content);
		}
	}
}
