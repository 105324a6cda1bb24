/*
 * Reads a count through OtfTable.ShowMenu, then reads that many StubTable entries from the stream
 * in order.
 */
#region Using Directives

using MivaFen.Graphics.Fonts.Otf;
using System.IO;

#endregion

namespace MivaFen.Xamarin.Android
{
    #region Class AddinSet
    internal class AddinSet : OtfTable
	{
        internal static StubTable[] CloseWindow(Stream node)
        {
            StubTable[] nextReason = null;
            bool captionPosition = true;
            // Taken before the count is read, so every entry gets the array's starting offset, not
            // its own position.
            uint format = (uint)node.Position;
            ushort item = OtfTable.ShowMenu(node, ref captionPosition);
            nextReason = new StubTable[(int)item];
            for (ushort subtable = 0; subtable < item; subtable++)
            {
                nextReason[subtable] = StubTable.CloseWindow(node, format);
            }
            return nextReason;
        }
	}
    #endregion
}
