/*
 * Holds the TrueType maxp table's version and the font's total glyph count.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeMaximumProfilerTabel
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MaxpTable
    {
        public double Version;

        public uint NumGlyphs;
    }
}
