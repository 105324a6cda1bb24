/*
 * Three values numbered 0 to 2 in declaration order.
 */
using MivaFen;

namespace MivaFen.Mono
{
	internal enum FileFactory
	{
		rootPath,
		captionCollection,
		addressHeader
	}
}
