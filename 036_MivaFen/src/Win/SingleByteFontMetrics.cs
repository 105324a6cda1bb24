/*
 * Width table for single-byte fonts: DisposeSymbol reads the width at the character code's index
 * and returns 0 for negative codes or codes past the table's end.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class SingleByteFontMetrics : PdfFontMetrics
    {
        private int[] widths;

        internal SingleByteFontMetrics(string name, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double[] values) : base(name, value1, value2, value3, value4, value5, value6, value7, value8, value9, values)
        {
            // The 256 entries cover codes 0 to 255. The Widths setter can swap in an array of any
            // length, and lookups check bounds against its actual length.
            this.widths = new int[256];
        } // SingleByteFontMetrics(string, double, double, double, double, double, double, double, double, double, double[])

        internal int[] Widths
        {
            get { return widths; }
            set { widths = value; }
        } // Widths

        internal override int DisposeSymbol(int charCode)
        {
            int result = 0;
            
            if (charCode >= 0)
            {
                if (charCode < this.widths.Length)
                {
                    result = this.widths[charCode];
                } // if
            } // if

            return result;
        } // DisposeSymbol(int)
    } // class SingleByteFontMetrics
} // namespace MivaFen.Win
