/*
 * Flag set of five single bits, plus one value for none and one for all.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	[System.Flags]
	internal enum IconAttribute
	{
		/// <summary>
		/// Zero means no flag is set.
		/// </summary>
		rootPath = 0x0,
		captionCollection = 0x01,
		addressHeader = 0x02,
		lockHandle = 0x04,
		nextWrapper = 0x08,
		queryHandle = 0x10,
		/// <summary>
		/// 0x1F is the OR of the five bits above: 1|2|4|8|16 = 31.
		/// </summary>
		messageMap = 0x1F
	}
}
