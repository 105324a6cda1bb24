/*
 * Bundles the data for one glyph: a GlyphDefinition outline, a PdfRenderingSurface, x and y
 * coordinates and a glyph index. Each property plainly gets and sets its field with no checks.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core.Fonts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyphDisplayContext
    {
        /// <summary>
        /// Both glyph references start null; either, both or neither may be set, since nothing here
        /// checks that one is present.
        /// </summary>
        private GlyphDefinition vectorGlyph;
        private PdfRenderingSurface bitmapGlyph;
        private double x;
        private double y;
        private int glyphIndex;

        /// <summary>
        /// Leaves every field at its default: null references and zero coordinates and index.
        /// </summary>
        public GlyphDisplayContext()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GlyphDefinition VectorGlyph
        {
            get { return vectorGlyph; }
            set { vectorGlyph = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface BitmapGlyph
        {
            get { return bitmapGlyph; }
            set { bitmapGlyph = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GlyphIndex
        {
            get { return glyphIndex; }
            set { glyphIndex = value; }
        }
    }
}
