/*
 * Five values numbered 0 through 4 in declaration order.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum FunctionEditor
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle,
		nextWrapper
	}
}
