/*
 * Reads one record of a 16-bit kind, 16-bit flags, a 32-bit data length and then that many raw
 * bytes, exposing each through read/write properties.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class ToolboxSite
        : OtfTable
    {
        private ushort kind;
        private ushort flags;
        private uint dataLength;
        private byte[] data;

        internal ToolboxSite()
        { }

        internal ushort FreeConfig
        {
            get { return this.kind; }
            set { this.kind = value; }
        }

        internal ushort DisposeTextFile
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        internal uint UnregisterProcess
        {
            get { return this.dataLength; }
            set { this.dataLength = value; }
        }

        internal byte[] ChangeClient
        {
            get { return this.data; }
            set { this.data = value; }
        }

        internal static ToolboxSite ReplaceProcess(Stream stream, int length)
        {
            ToolboxSite sft = new ToolboxSite();
            if (length > 0)
                sft.IsValid = stream.Position + length <= stream.Length;
            sft.kind = OtfTable.SelectForm(stream, ref sft.isValid);
            sft.flags = OtfTable.SelectForm(stream, ref sft.isValid);
            sft.dataLength = OtfTable.InsertDirectory(stream, ref sft.isValid);
            // A length larger than the remaining bytes marks the record invalid and leaves the
            // data empty, so no oversized buffer is allocated.
            if (sft.dataLength > stream.Length - stream.Position)
            {
                sft.isValid = false;
                sft.dataLength = 0;
            }
            sft.data = new byte[sft.dataLength];
            OtfTable.CleanTreeNode(stream, sft.data, ref sft.isValid);
            return sft;
        }
    }
}
