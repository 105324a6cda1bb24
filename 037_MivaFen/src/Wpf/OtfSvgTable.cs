/*
 * Holds the SVG table's two 16-bit header fields and a data block copied from the stream. Parse
 * reads the header at the current position, copies the data from an absolute location, then
 * restores the position to just after the header.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    class OtfSvgTable : OtfTable
    {
        private UInt16 startVersion;
        private UInt16 endVersion;
        private Byte[] svgData;
      
        internal OtfSvgTable()
        {
            this.tag = OtfTableTag.Svg;
        }

        internal UInt16 StartVersion
        {
            get
            {
                return this.startVersion;
            }
        }

        internal UInt16 EndVersion
        {
            get
            {
                return this.endVersion;
            }
        }

        internal Byte[] SvgData
        {
            get
            {
                return this.svgData;
            }
            set
            {
                this.svgData = value;
            }
        }

        /// <summary>
        /// tableOffset must be the table's absolute start, since the data offset read from the
        /// header is added to it.
        /// </summary>
        internal static OtfSvgTable Parse(Stream otfStream, uint tableLength, uint tableOffset)
        {
            long position = otfStream.Position;
            OtfSvgTable table = new OtfSvgTable();

            if (tableLength > 0)
            {
                // When tableLength is 0 this bound check is skipped and validity comes only from
                // the header reads.
                table.IsValid = position + tableLength <= otfStream.Length;
            }

            table.startVersion = OtfTable.IncreaseCommand(otfStream, ref table.isValid);
            table.endVersion = OtfTable.IncreaseCommand(otfStream, ref table.isValid);
            uint svgDataOffset = OtfTable.LoadSolution(otfStream, ref table.isValid);
            uint svgDataLength = OtfTable.LoadSolution(otfStream, ref table.isValid);

            long svgDataStart = (long)tableOffset + svgDataOffset;

            // Example: tableOffset 1000, data offset 10 and length 200 require a stream of at
            // least 1210 bytes; otherwise an empty block is returned and the table is invalid.
            if (svgDataStart + svgDataLength > otfStream.Length)
            {
                table.isValid = false;
                table.svgData = new byte[0];
                return table;
            }

            table.svgData = new byte[svgDataLength];

            // The position after the header is saved and restored so the data copy leaves the
            // caller's read position unchanged.
            long bookmark = otfStream.Position;

            long seekpos1 = otfStream.Seek(svgDataStart, SeekOrigin.Begin);
            otfStream.Read(table.svgData, 0, (int)svgDataLength);
            otfStream.Position = bookmark;

            return table;
        }
    }
}
