/*
 * Font metrics with an added per-code integer table. The constructor passes every metric to
 * PdfFontMetrics and allocates a 256-entry table, HideConnection lets callers read or replace that
 * table, and ExtractOptions looks codes up in it, giving 0 for any code outside its bounds.
 */
using MivaFen.Graphics;

namespace MivaFen.Win
{
    class ConnectionProvider : PdfFontMetrics
    {
        #region Fields and properties
        int[] codeTable;

        internal int[] HideConnection
        {
            get
            {
                return codeTable;
            }
            set
            {
                codeTable = value;
            }
        }
        #endregion

        #region Constructors and destructor
        internal ConnectionProvider(string fontName, double capHeight, double xHeight, double ascent, double descent, double halfMaxXXhigh, double halfMaxXXselsewhere, double halfMaxYXhigh, double halfMaxYXselsewhere, double description, double[] boundary)
            : base(fontName, capHeight, xHeight, ascent, descent, halfMaxXXhigh, halfMaxXXselsewhere, halfMaxYXhigh, halfMaxYXselsewhere, description, boundary)
        {
            // Starts as all zeros, so codes 0 to 255 yield 0 until entries are filled in.
            codeTable = new int[256];
        }
        #endregion

        internal override int ExtractOptions(int code)
        {
            int retVal = 0;

            // The bounds come from the current array, so a replacement table of any length is
            // honoured; a null table would throw here.
            if (code >= 0 && code < this.codeTable.Length)
            {
                retVal = this.codeTable[code];
            }

            return retVal;
        }
    }
}
