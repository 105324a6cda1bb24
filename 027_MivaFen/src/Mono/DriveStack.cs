/*
 * Two values: rootPath is 0 and captionCollection is 1.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum DriveStack
	{
		rootPath,
		captionCollection
	}
}
