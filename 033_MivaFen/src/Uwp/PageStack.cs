/*
 * Reads a small record made of two 16-bit values, a length and then that many raw bytes, and
 * exposes each part through a settable property.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class PageStack: OtfTable
    {
        private ushort firstValue;
        private ushort secondValue;
        private uint dataLength;
        private byte[] data;

        internal PageStack() : base()
        {
        }

        internal ushort FreeFile
        {
            get { return this.firstValue; }
            set { this.firstValue = value; }
        }

        internal ushort TogglePage
        {
            get { return this.secondValue; }
            set { this.secondValue = value; }
        }

        internal uint OrderAssistant
        {
            get { return this.dataLength; }
            set { this.dataLength = value; }
        }

        internal byte[] ListActivator
        {
            get { return this.data; }
            set { this.data = value; }
        }

        internal static PageStack FreeBookmark(Stream stream, int length)
        {
            PageStack table;

            table = new PageStack();
            // Only a positive length triggers the bounds check, measured from the current
            // position.
            if (length > 0)
            {
                table.IsValid = stream.Position + length <= stream.Length;
            }
            table.firstValue = OtfTable.CloseDomain(stream, ref table.isValid);
            table.secondValue = OtfTable.CloseDomain(stream, ref table.isValid);
            table.dataLength = OtfTable.FormatDomain(stream, ref table.isValid);
            // The byte count is compared with what remains in the stream before allocating, so a
            // length such as 0xFFFFFFF0 in a short stream allocates nothing large; the table is
            // instead marked invalid with an empty data array.
            if (table.dataLength <= stream.Length - stream.Position)
            {
                table.data = new byte[table.dataLength];
                OtfTable.FormatIcon(stream, table.data, ref table.isValid);
            }
            else
            {
                table.isValid = false;
                table.data = new byte[0];
            }
            return table;
        }
    }
}
