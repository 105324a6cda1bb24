/*
 * Parses a header of four 16-bit values, then one segment map per axis, read back to back from the
 * current position. axisCount sets both the array size and how many maps are read, at most 65535.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class TreeNodeInfo
        : OtfTable
    {
        internal TreeNodeInfo()
        {
            this.tag = 0x61766172;		// "avar"
        }

        private ushort majorVersion;

        internal ushort CopyMenu
        {
            get { return this.majorVersion; }
            set { this.majorVersion = value; }
        }

        private ushort minorVersion;

        internal ushort EditImage
        {
            get { return this.minorVersion; }
            set { this.minorVersion = value; }
        }

        private ushort reserved;

        internal ushort TestPlugin
        {
            get { return this.reserved; }
            set { this.reserved = value; }
        }

        private ushort axisCount;

        internal ushort CleanLine
        {
            get { return this.axisCount; }
            set { this.axisCount = value; }
        }

        private NetworkInvoker[] segmentMaps;

        internal NetworkInvoker[] FreeGroup
        {
            get { return this.segmentMaps; }
            set { this.segmentMaps = value; }
        }       

        internal static TreeNodeInfo ReplaceProcess(Stream stream, uint length)
        {
            TreeNodeInfo lnda = new TreeNodeInfo();

            if (length > 0)
                lnda.IsValid = stream.Position + length <= stream.Length;

            lnda.majorVersion = OtfTable.SelectForm(stream, ref lnda.isValid);
            lnda.minorVersion = OtfTable.SelectForm(stream, ref lnda.isValid);
            lnda.reserved = OtfTable.SelectForm(stream, ref lnda.isValid);
            lnda.axisCount = OtfTable.SelectForm(stream, ref lnda.isValid);

            // The array always matches axisCount. Later use of the FreeGroup setter can break that
            // match, because CleanLine is not updated with it.
            lnda.segmentMaps = new NetworkInvoker[lnda.axisCount];
            for (int i = 0; i < lnda.axisCount; i++)
                lnda.segmentMaps[i] = NetworkInvoker.ReplaceProcess(stream, 0);
            return lnda;
        }
    }
}
