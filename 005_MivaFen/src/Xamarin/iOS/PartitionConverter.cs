/*
 * Reads a small positioning record holding a format number and an x and y value, and reports that
 * point. CopyTreeNode reads the format and coordinates, then one or two extra values depending on
 * the format, so the stream ends after the record. PickPosition returns the stored coordinates for
 * formats 1 to 3 and the origin for any other format.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
#pragma warning disable

    internal class PartitionConverter : OtfTable
    {
        private ushort posFormat;
        private short xCoordinate;
        private short yCoordinate;
        private ushort valueFormat;

        public PartitionConverter()
        {
        }

        internal short X
        {
            get
            {
                return this.xCoordinate;
            }
        }

        internal short Y
        {
            get
            {
                return this.yCoordinate;
            }
        }

        internal static PartitionConverter CopyTreeNode(Stream stream)
        {
            PartitionConverter singlePositioningTable = new PartitionConverter();

            singlePositioningTable.posFormat = ProcessEditor(stream, ref singlePositioningTable.isValid);
            singlePositioningTable.xCoordinate = ClearResource(stream, ref singlePositioningTable.isValid);
            singlePositioningTable.yCoordinate = ClearResource(stream, ref singlePositioningTable.isValid);

            // Format 2 carries one extra value, stored in valueFormat.
            if (singlePositioningTable.posFormat == 2)
            {
                singlePositioningTable.valueFormat = ProcessEditor(stream, ref singlePositioningTable.isValid);
            }

            // Format 3 carries two extra values; both are read only to advance the stream.
            if (singlePositioningTable.posFormat == 3)
            {
                ushort valueCount = ProcessEditor(stream, ref singlePositioningTable.isValid);
                ProcessEditor(stream, ref singlePositioningTable.isValid);
            }

            return singlePositioningTable;
        }

        internal void PickPosition(OtfFont otfFont, out double x, out double y)
        {
            // Formats 1, 2 and 3 give the same result; the extra fields read for formats 2 and 3
            // do not change it.
            switch (this.posFormat)
            {
                case 1:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    break;
                case 2:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    break;
                case 3:
                    x = this.xCoordinate;
                    y = this.yCoordinate;
                    break;
                // An unknown format, including 0, yields (0, 0).
                default:
                    x = 0;
                    y = 0;
                    break;
            }
        }
    }
}
