/*
 * Reads a small fixed header of two ushorts and a uint from a stream into a new table and exposes
 * the values read-only. Given a nonzero length, DeployTreeNode first sets IsValid to whether
 * position plus length fits in the stream, which is false for position 100, length 12 and stream
 * length 110. Each read then receives the same validity flag by reference.
 */
namespace MivaFen.Win
{
    internal class StoreHelper : Pdf.Graphics.Fonts.Otf.OtfTable
    {
        private ushort firstQuery;
        private ushort addressDisposed;
        private uint namesInstance;

        internal StoreHelper()
        {
        }

        internal ushort EnableMenuItem => this.firstQuery;

        internal ushort OrderAction => this.addressDisposed;

        internal uint ViewVector => this.namesInstance;

        internal static StoreHelper DeployTreeNode(System.IO.Stream userDataCount, uint previousUserData)
        {
            long position = userDataCount.Position;
            var OtfCmapVaseFormat14Table = new StoreHelper();
            if (previousUserData > 0U)
                OtfCmapVaseFormat14Table.IsValid = (long) position + (long) previousUserData <= userDataCount.Length;
            OtfCmapVaseFormat14Table.firstQuery = Pdf.Graphics.Fonts.Otf.OtfTable.CopyToolbox(userDataCount, ref OtfCmapVaseFormat14Table.isValid);
            OtfCmapVaseFormat14Table.addressDisposed = Pdf.Graphics.Fonts.Otf.OtfTable.CopyToolbox(userDataCount, ref OtfCmapVaseFormat14Table.isValid);
            OtfCmapVaseFormat14Table.namesInstance = Pdf.Graphics.Fonts.Otf.OtfTable.CleanAssistant(userDataCount, ref OtfCmapVaseFormat14Table.isValid);
            return OtfCmapVaseFormat14Table;
        }
    }
}
