/*
 * Holds the TrueType post table's italic angle, underline metrics, fixed-pitch flag and glyph
 * names.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypePostTable
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PostTable
    {
        public double Version;

        public double ItalicAngle;

        public int UnderlinePosition;

        public int UnderlineThickness;

        public uint IsFixedPitch;

        public string[] GlyphNames;
    }
}
