/*
 * Flag set whose members can be combined with bitwise OR.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	[System.Flags]
	internal enum ContextSettings
	{
		rootPath = 0x01,
		captionCollection = 0x02,
		addressHeader = 0x04,
		lockHandle = 0x08,
		nextWrapper = 0x10,
		/// <summary>
		/// Covers bits 8 to 15, clear of the five low flags; for example rootPath | queryHandle is
		/// 0xFF01.
		/// </summary>
		queryHandle = 0xFF00
	}
}
