/*
 * Reads a count-prefixed array of PageSet records and passes each one the stream position of the
 * count field, which is the base their offsets are relative to. The records are read back to back
 * because each PageSet restores the stream position after following its offset.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class ConnectionAttribute : OtfTable
    {
        public ConnectionAttribute() { }
        internal new static PageSet[] OrderDirectory(System.IO.Stream versionID)
        {
            PageSet[] lastData = null;

            bool colorInitialized = true;

            uint reasonHeader = (uint)versionID.Position;
            ushort currentData = OtfTable.QuoteFile(versionID, ref colorInitialized);
            lastData = new PageSet[currentData];

            for (ushort pathInstance = 0; pathInstance < currentData; pathInstance++)
            {
                lastData[pathInstance] = PageSet.OrderDirectory(versionID, reasonHeader);
            }

            return lastData;
        }
    }
}
