/*
 * Keeps simple-font widths in an int table indexed by one-byte code, filled by
 * PdfFontMetrics.BuildInstance, and answers width queries from it.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class PdfFontMetricsType3 : MivaFen.Graphics.PdfFontMetrics
    {
        private int[] _widths;

        internal PdfFontMetricsType3(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            // Starts as 256 zeros, but BuildInstance may replace the array through Widths, so its
            // length can vary.
            _widths = new int[256];
        }

        internal int[] Widths
        {
            get { return _widths; }
            set { _widths = value; }
        }

        internal override int GetCharWidth(int charCode)
        {
            int w = 0;

            // Negative codes and codes past the end of the table return 0 instead of throwing;
            // e.g. code 300 with a 256-entry table gives 0.
            if (charCode >= 0)
            {
                if (charCode < _widths.Length)
                {
                    w = _widths[charCode];
                }
            }

            return w;
        }
    }
}
