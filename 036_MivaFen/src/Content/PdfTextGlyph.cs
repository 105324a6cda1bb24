using System;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// class PdfTextGlyph.
	/// Represents a textual representation for a pictorial element that is a font glyph rendered on the text rendering matrix.
	/// </summary>
	public sealed class PdfTextGlyph
	{
		/// <summary>
		/// The string index starts at 1, not 0.
		/// </summary>
		internal PdfTextGlyph()
		{
			// Each corner array holds four points in the order Top Left, Top Right, Bottom Right,
			// Bottom Left, and Width and Height index into them.
			glyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			glyphIndex = 1;
			isWaste = false;
		}


		internal int FontState
		{
			get
			{
				return fontState;
			}
			set
			{
				fontState = value;
			}
		}


		internal bool IsWaste
		{
			get
			{
				return isWaste;
			}
			set
			{
				isWaste = value;
			}
		}

		internal int StringIndex
		{
			get
			{
				return glyphIndex;
			}
			set
			{
				glyphIndex = value;
			}
		}

		/// <summary>
		/// Gets text of the glyph.
		/// </summary>
		public string Text
		{
			get
			{
				return glyphText;
			}
			internal set
			{
				glyphText = value;
			}
		}

        /// <summary>
        /// Gets an array of four points representing quadrilateral of the glyph.
        /// </summary>
        /// <remarks>
        /// Array will contain points in the following order: Top Left, Top Right, Bottom Right, Bottom Left.
        /// The quadrilateral is 4 dimensional, vertices of it holds Z coordinate as well.
        /// </remarks>
		public PdfPoint[] GlyphCorners
		{
			get
			{
				return glyphCorners;
			}
			internal set
			{
				glyphCorners = value;
			}
		}

        /// <summary>
        /// Gets an array of four points representing quadrilateral of typographic description of the glyph.
        /// </summary>
        /// <remarks>
        /// Array will contain points in the following order: Top Left, Top Right, Bottom Right, Bottom Left.
        /// The quadrilateral is 4 dimensional, vertices of it holds Z coordinate as well.
        /// </remarks>
		public PdfPoint[] TypographicGlyphCorners
		{
			get
			{
				return typographicGlyphCorners;
			}
			internal set
			{
				typographicGlyphCorners = value;
			}
		}

        /// <summary>
        /// Gets glyph width.
        /// </summary>
        public double Width
        {
            get
            {
                // This is the distance from Top Left to Top Right, so it stays correct for rotated
                // glyphs. For example, (0,0) to (3,4) gives 5.
                double width = Math.Sqrt((glyphCorners[0].X - glyphCorners[1].X) *
                    (glyphCorners[0].X - glyphCorners[1].X) +
                    (glyphCorners[0].Y - glyphCorners[1].Y) *
                    (glyphCorners[0].Y - glyphCorners[1].Y));

                return width;
            }
        }

        /// <summary>
        /// Gets glyph height.
        /// </summary>
        public double Height
        {
            get
            {
                // This is the distance from Top Left to Bottom Left, measured along the glyph's
                // side rather than the page axis.
                double height = Math.Sqrt((glyphCorners[0].X - glyphCorners[3].X) *
                    (glyphCorners[0].X - glyphCorners[3].X) +
                    (glyphCorners[0].Y - glyphCorners[3].Y) *
                    (glyphCorners[0].Y - glyphCorners[3].Y));

                return height;
            }
        }

        /// <summary>
        /// Gets glyph typographic height.
        /// </summary>
        public double TypographicHeight
        {
            get
            {
                // This is the same side length as Height, measured on the typographic corners.
                double height = Math.Sqrt((typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) *
                    (typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) +
                    (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y) *
                    (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y));

                return height;
            }
        }

		/// <summary>
		/// Gets a string representation of the glyph.
		/// </summary>
		/// <returns>
		/// A string representing the glyph.
		/// </returns>
		public override string ToString()
		{
			return glyphText;
		}

		private int fontState;
		private bool isWaste;
		private int glyphIndex;
		private string glyphText;
		private PdfPoint[] glyphCorners;
		private PdfPoint[] typographicGlyphCorners;
	}
}
