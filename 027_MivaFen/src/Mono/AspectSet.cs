/*
 * Three named values, rootPath through addressHeader, numbered 0 to 2 implicitly in declaration
 * order.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum AspectSet
	{
		rootPath,
		captionCollection,
		addressHeader
	}
}
