/*
 * Five values with explicit, non-contiguous numbers; casting 6, 8 or 11 gives a value with no
 * name.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum MenuTree
	{
		rootPath = 0x05,
		captionCollection = 0x07,
		addressHeader = 0x09,
		lockHandle = 0x0A,
		nextWrapper = 0x0C
	}
}
