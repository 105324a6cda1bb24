/*
 * Extends PdfFontMetrics with a per-code integer width table of 256 entries, which the JoinLine
 * property can replace.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class BitmapEventArgs : PdfFontMetrics
    {
        private int[] widths;

        internal int[] JoinLine { get { return widths; } set { widths = value; } }

        internal BitmapEventArgs(string fontName, double fontFamily, double fontStretch, double fontWeight, double flags, double fontBBoxXMin, double fontBBoxYMin, double fontBBoxXMax, double fontBBoxYMax, double italicAngle, double[] fontMatrix) : base(fontName, fontFamily, fontStretch, fontWeight, flags, fontBBoxXMin, fontBBoxYMin, fontBBoxXMax, fontBBoxYMax, italicAngle, fontMatrix)
        {
            widths = new int[256];
        }

        internal override int IncreaseTextFile(int code)
        {
            int width = 0;

            // Codes outside the table, negative or past its length, yield width 0 instead of
            // throwing; because the check uses the current array's length, a replacement table of
            // any size works.
            if (code >= 0 && code < widths.Length)
            {
                width = widths[code];
            }

            return width;
        }
    }
}
