using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a glyph.
	/// </summary>
	public sealed class PdfTextGlyph
	{
		#region Fields

		/// <summary>
		/// Index into the font list the glyph was drawn with; it is set only from inside the
		/// library.
		/// </summary>
		private Int32 fontIndex;
		/// <summary>
		/// Starts at 1 in the constructor rather than the default 0, so a glyph whose index is
		/// never assigned keeps the value 1.
		/// </summary>
		private Int32 widthIndex;

        #endregion Fields
        private String text;
		private PdfPoint[] glyphCorners;
		private PdfPoint[] typographicGlyphCorners;

        #region Constructors

        /// <summary>
        /// Creates instance of PdfTextGlyph class.
        /// </summary>
        internal PdfTextGlyph()
        {
            // All four corners exist from construction, so Width and Height can index corners 0, 1
            // and 3 without a null check.
            this.glyphCorners = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            this.typographicGlyphCorners = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            this.widthIndex = 1;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets assosiated fonts index for the glyph. Only for internal usage.
        /// </summary>
        internal Int32 FontIndex { get => this.fontIndex; set => this.fontIndex = value; }
		/// <summary>
		/// Gets or sets assosiated w key index for the glyph. Only for internal usage.
		/// </summary>
		internal Int32 WidthIndex { get => this.widthIndex; set => this.widthIndex = value; }
		/// <summary>
		/// Gets text that represents the glyph.
		/// </summary>
		public String Text { get => this.text; internal set => this.text = value; }
		/// <summary>
		/// Gets the array of glyph corners.
		/// </summary>
		public PdfPoint[] GlyphCorners { get => this.glyphCorners; internal set => this.glyphCorners = value; }
		/// <summary>
		/// Gets the array of typographic glyph corners: the glyph box from the font's descent to
		/// its ascent.
		/// </summary>
		public PdfPoint[] TypographicGlyphCorners { get => this.typographicGlyphCorners; internal set => this.typographicGlyphCorners = value; }

		/// <summary>
		/// Width of the glyph.
		/// </summary>
		public Double Width
		{
			get
			{
				// Distance from corner 0 to corner 1, so a rotated glyph still measures its true
				// advance. For example, corners (0,0) and (3,4) give a width of 5.
				return Math.Sqrt(((this.glyphCorners[0].X - this.glyphCorners[1].X) * (this.glyphCorners[0].X - this.glyphCorners[1].X)) + ((this.glyphCorners[0].Y - this.glyphCorners[1].Y) * (this.glyphCorners[0].Y - this.glyphCorners[1].Y)));
			}
		}

		/// <summary>
		/// Height of the glyph.
		/// </summary>
		public Double Height
		{
			get
			{
				// Corner 0 to corner 3 is the glyph's upright edge, measured the same way as
				// Width.
				return Math.Sqrt(((this.glyphCorners[0].X - this.glyphCorners[3].X) * (this.glyphCorners[0].X - this.glyphCorners[3].X)) + ((this.glyphCorners[0].Y - this.glyphCorners[3].Y) * (this.glyphCorners[0].Y - this.glyphCorners[3].Y)));
			}
		}

        #endregion Properties
        /// <summary>
        /// Gets the string representation of the glyph.
        /// </summary>
        /// <returns>Converted string.</returns>
        public override String ToString()
        {
            return this.text;
        }
	}
}
