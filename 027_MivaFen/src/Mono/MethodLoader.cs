/*
 * Seven members numbered implicitly 0 through 6, with rootPath as 0.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	[System.Flags]
	internal enum MethodLoader
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle,
		nextWrapper,
		queryHandle,
		messageMap
	}
}
