/*
 * Five distinct values numbered 0 to 4, plus one alias name.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum BookmarkType
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle,
		nextWrapper,
		/// <summary>
		/// Same value as nextWrapper, 4.
		/// </summary>
		queryHandle = nextWrapper
	}
}
