/*
 * Reads one record of a ushort value and an offset. When the offset is nonzero, it parses a
 * Toolbox at the given base plus that offset.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class PageSet : OtfTable
    {
        private int outputHeader;
        private Toolbox syncObjectHeader;
        public PageSet() { }
        internal int ProcessTeltanex { get { return outputHeader; } }
        internal Toolbox JoinCommand { get { return syncObjectHeader; } }
        internal new static PageSet OrderDirectory(System.IO.Stream versionID, uint lastData)
        {
            PageSet reasonHeader = new PageSet();

            reasonHeader.outputHeader = OtfTable.QuoteFile(versionID, ref reasonHeader.isValid);
            ushort currentData = OtfTable.QuoteFile(versionID, ref reasonHeader.isValid);

            if (currentData != 0)
            {
                long pathInstance = versionID.Position;
                versionID.Seek(lastData + currentData, System.IO.SeekOrigin.Begin);
                reasonHeader.syncObjectHeader = Toolbox.OrderDirectory(versionID);
                // The position after the record's fields is restored so that a caller reading
                // consecutive records continues at the next record.
                versionID.Position = pathInstance;
            }
            return reasonHeader;
        }
    }
}
