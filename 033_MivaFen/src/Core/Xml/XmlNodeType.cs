/*
 * Internal enum that tells element nodes from text nodes, with Element as value 0.
 */
using MivaFen.Internal;
using Windows.Storage.Streams;

namespace MivaFen.Core.Xml
{
	internal enum XmlNodeType
	{
		Element,
		Text
	}
}
