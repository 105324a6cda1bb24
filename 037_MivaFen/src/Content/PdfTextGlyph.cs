/*
 * Holds one extracted glyph: its text, its outline as both a visual and a typographic
 * quadrilateral, and bookkeeping values for the extraction code. Width and Height are Euclidean
 * edge lengths of the visual quadrilateral, so they remain valid when text is rotated.
 * PdfTextFragment builds its own corners from these arrays.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents PDF text glyph.
    /// </summary>
    public sealed class PdfTextGlyph
    {
        /// <summary>
        /// CharactersCount starts at 1, so a glyph counts as one character unless the extraction
        /// code sets otherwise.
        /// </summary>
        internal PdfTextGlyph()
        {
            m_glyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            m_typographicGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            m_charactersCount = 1;
            m_isShowText = false;
        }

        internal int FontIndex
        {
            get
            {
                return m_fontIndex;
            }
            set
            {
                m_fontIndex = value;
            }
        }

        internal bool IsShowText
        {
            get
            {
                return m_isShowText;
            }
            set
            {
                m_isShowText = value;
            }
        }

        internal int CharactersCount
        {
            get
            {
                return m_charactersCount;
            }
            set
            {
                m_charactersCount = value;
            }
        }

        /// <summary>
        /// Gets PDF text string.
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            internal set
            {
                m_text = value;
            }
        }

        /// <summary>
        /// Gets glyph corners.
        /// </summary>
        public PdfPoint[] GlyphCorners
        {
            get
            {
                return m_glyphCorners;
            }
            internal set
            {
                m_glyphCorners = value;
            }
        }

        /// <summary>
        /// Gets typographic glyph corners.
        /// </summary>
        public PdfPoint[] TypographicGlyphCorners
        {
            get
            {
                return m_typographicGlyphCorners;
            }
            internal set
            {
                m_typographicGlyphCorners = value;
            }
        }

        /// <summary>
        /// Gets the glyph width.
        /// </summary>
        public double Width
        {
            // The distance from corner 0 to corner 1. For corners (0,0) and (3,4) the width is
            // sqrt(9 + 16) = 5, whatever the rotation.
            get
            {
                return Math.Sqrt(((m_glyphCorners[0].X - m_glyphCorners[1].X) * (m_glyphCorners[0].X - m_glyphCorners[1].X)) + ((m_glyphCorners[0].Y - m_glyphCorners[1].Y) * (m_glyphCorners[0].Y - m_glyphCorners[1].Y)));
            }
        }

        /// <summary>
        /// Gets the glyph height.
        /// </summary>
        public double Height
        {
            // The distance from corner 0 to corner 3, the other edge leaving corner 0, computed
            // the same way as Width.
            get
            {
                return Math.Sqrt(((m_glyphCorners[0].X - m_glyphCorners[3].X) * (m_glyphCorners[0].X - m_glyphCorners[3].X)) + ((m_glyphCorners[0].Y - m_glyphCorners[3].Y) * (m_glyphCorners[0].Y - m_glyphCorners[3].Y)));
            }
        }

        /// <summary>
        /// Gets the typographic glyph height.
        /// </summary>
        public double TypographicHeight
        {
            // Computed like Height but on the typographic corners, so it can differ from Height
            // when the two quadrilaterals differ.
            get
            {
                return Math.Sqrt(((m_typographicGlyphCorners[0].X - m_typographicGlyphCorners[3].X) * (m_typographicGlyphCorners[0].X - m_typographicGlyphCorners[3].X)) + ((m_typographicGlyphCorners[0].Y - m_typographicGlyphCorners[3].Y) * (m_typographicGlyphCorners[0].Y - m_typographicGlyphCorners[3].Y)));
            }
        }

        /// <summary>
        /// Returns PDF text glyph string.
        /// </summary>
        /// <returns>Returns PDF text glyph string.</returns>
        public override string ToString()
        {
            return m_text;
        }

        private int m_fontIndex;
        private int m_charactersCount;
        private bool m_isShowText;
        private string m_text;
        private PdfPoint[] m_glyphCorners;
        private PdfPoint[] m_typographicGlyphCorners;
    }
}
