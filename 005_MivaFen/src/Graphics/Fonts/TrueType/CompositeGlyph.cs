/*
 * Holds one component of a TrueType composite glyph: the component's glyph index, its flags, two
 * placement arguments and a two-by-two transform made of the four scale values.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.TrueType
{
    /// <summary>
    /// PdfTruetypeCompositeGlyph
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CompositeGlyph
    {
        public int Flags;

        public int GlyphIndex;

        public int Argument1;

        public int Argument2;

        public double XScale;

        public double YScale;

        public double Scale01;

        public double Scale10;
    }
}
