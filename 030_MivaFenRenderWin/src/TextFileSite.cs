/*
 * Maps a ushort index to a ushort from wrapperCount, returning 0 for any index above
 * propStoreHeader.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win 
{
	internal class TextFileSite
	{
		internal uint lastFont;

		internal ushort[] lastPath;

		internal ushort[] wrapperCount;

		internal uint propStoreHeader;

		public TextFileSite()
		{
		}

		internal ushort SelectSolution(ushort lastFont)
		{
			ushort result = 0;
			if (lastFont <= this.propStoreHeader)
			{
				result = this.wrapperCount[(int)lastFont];
			}
			return result;
		}
	}
}
