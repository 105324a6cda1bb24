/*
 * Holds one glyph's drawing data: a vector GlyphDefinition and/or a PdfRenderingSurface bitmap,
 * plus an X/Y position and a glyph index. Each property is a plain get/set over its backing field,
 * with no validation and no link between the vector and bitmap forms.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Rendering.Core.Fonts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyphDisplayContext
    {
        private GlyphDefinition m_VectorGlyph;
        private PdfRenderingSurface m_BitmapGlyph = null;
        private double m_X;
        private double m_Y;
        private int m_GlyphIndex;

        /// <summary>
        /// All fields keep their defaults: both glyph references are null and X, Y and GlyphIndex
        /// are 0. Callers must assign whichever form they draw before using it.
        /// </summary>
        public GlyphDisplayContext()
        {
        
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GlyphDefinition VectorGlyph
        {
            get
            {
                return m_VectorGlyph;
            }
            set
            {
                m_VectorGlyph = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface BitmapGlyph
        {
            get
            {
                return m_BitmapGlyph;
            }
            set
            {
                m_BitmapGlyph = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }

        /// <summary>
        /// Any int is accepted, including negative values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GlyphIndex
        {
            get
            {
                return m_GlyphIndex;
            }
            set
            {
                m_GlyphIndex = value;
            }
        }
    }
}
