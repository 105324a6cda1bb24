/*
 * Internal enum distinguishing element nodes from text nodes, numbered zero and one.
 */
namespace MivaFen.Core.Xml
{
	internal enum XmlNodeType
	{
		Element,
		Text
	}
}
