/*
 * Four values, rootPath through lockHandle, numbered 0 to 3 implicitly in declaration order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum QueueLayout
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle
	}
}
