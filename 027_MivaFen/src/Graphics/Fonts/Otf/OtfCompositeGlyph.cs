using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
    /// <summary>
    /// This class represents composite glyph (glyph which consists of other glyphs).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfCompositeGlyph
    {
        /// <summary>
        /// Raw glyph flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Flags;

        /// <summary>
        /// Gets index of the glyph.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GlyphIndex;

        /// <summary>
        /// Gets first argument, x component of glyph position if ArgsAreXYValues is true. When it is false this attribute gets index of a point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Argument1;

        /// <summary>
        /// Gets second argument, y component of glyph position if ArgsAreXYValues is true. When it is false this attribute gets index of a point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Argument2;

        /// <summary>
        /// Gets x scale transformation applied to the glyph.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double XScale;

        /// <summary>
        /// Gets y scale transformation applied to the glyph.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double YScale;

        /// <summary>
        /// Gets scale transformation applied to the glyph.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Scale01;

        /// <summary>
        /// Gets scale transformation applied to the glyph.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Scale10;
    }
}
