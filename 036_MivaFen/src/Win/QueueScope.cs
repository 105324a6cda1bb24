/*
 * Declares flag constants: zero, then each power of two from 1 to 128, one bit of a byte each.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class QueueScope
	{
		internal const int lastFont = 0;

		internal const int lastPath = 1;

		internal const int wrapperCount = 2;

		internal const int propStoreHeader = 4;

		internal const int handlerHandle = 8;

		internal const int wrapperMap = 16;

		internal const int rootUrl = 32;

		internal const int urlHandle = 64;

		internal const int previousNode = 128;

		/// <summary>
		/// 255 equals 1+2+4+…+128, so all eight bits above are set.
		/// </summary>
		internal const int handlerInstance = 255;
	}
}
