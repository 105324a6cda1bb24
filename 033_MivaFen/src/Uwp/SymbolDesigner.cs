/*
 * Parses a table header from a stream: a platform value and a 16-bit offset. It then reads the
 * subtable stored at that offset and returns all three in one SymbolDesigner.
 */
using System.IO;
using System.Linq;

namespace MivaFen.Uwp
{
    //
    // 'cmap' table
    //

    internal class SymbolDesigner : Graphics.Fonts.Otf.OtfTable
    {
        private NetworkInfo platform;

        //
        // offset from beginning of the cmap table to the subtable
        //

        private ushort subtableOffset;

        private Resource subtable;

        internal SymbolDesigner()
        {
        }

        internal NetworkInfo GenerateActivity
        {
            get
            {
                return this.platform;
            }
            set
            {
                this.platform = value;
            }
        }

        internal ushort EditFunction
        {
            get
            {
                return this.subtableOffset;
            }
            set
            {
                this.subtableOffset = value;
            }
        }

        internal Resource UncheckOutline
        {
            get
            {
                return this.subtable;
            }
            set
            {
                this.subtable = value;
            }
        }

        /// <summary>
        /// Expects the stream positioned at the header. A length of 0 skips the bounds check and
        /// leaves IsValid untouched here, and both header reads update isValid by reference.
        /// </summary>
        internal static SymbolDesigner OrderAction(Stream stream, int length, long tableStart)
        {
            SymbolDesigner table = new SymbolDesigner();

            if (length > 0)
            {
                table.IsValid = (stream.Position + length) <= stream.Length;
            }

            table.platform = (NetworkInfo)Graphics.Fonts.Otf.OtfTable.ReplaceDisk(stream, ref table.isValid);
            table.subtableOffset = Graphics.Fonts.Otf.OtfTable.LoadAction(stream, ref table.isValid);
            long position = stream.Position;
            // Reads the subtable at tableStart + subtableOffset, e.g. 100 + 12 = byte 112, then
            // restores the saved position so the caller resumes right after the header fields.
            stream.Seek(tableStart + table.subtableOffset, SeekOrigin.Begin);
            table.subtable = Resource.OrderAction(stream, 0);
            stream.Position = position;
            return table;
        }

        /// <summary>
        /// Shows only the platform value.
        /// </summary>
        public override string ToString()
        {
            return this.platform.ToString();
        }
    }
}
