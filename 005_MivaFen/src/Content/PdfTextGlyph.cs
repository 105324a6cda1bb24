/*
 * Holds one glyph's character code, CID, text and two sets of four corners: the drawn box and the
 * typographic box. Width, Height and TypographicHeight are straight-line distances between
 * corners, from corner 0 to corner 1 for width and from corner 0 to corner 3 for height. A rotated
 * glyph therefore reports its true side lengths rather than its horizontal and vertical extent.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable glyph within text fragment in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextGlyph
	{
		private int fCharCode;
        private bool fRightToLeft;
		/// <summary>
		/// The CID starts at 1 until a caller assigns another value.
		/// </summary>
		private int fCID = 1;
		private string fText;
		private PdfPoint[] fGlyphCorners;
		private PdfPoint[] fTypographicGlyphCorners;

		internal PdfTextGlyph()
		{
			// Both corner arrays start with four default points, so the size properties can read
			// every index before any corners are assigned.
			this.fGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			this.fTypographicGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
		}

		internal int CharCode
		{
			get { return this.fCharCode; }
			set { this.fCharCode = value; }
		}

		internal bool RightToLeft
		{
			get { return this.fRightToLeft; }
			set { this.fRightToLeft = value; }
		}

		/// <summary>
		/// Glyph code.
		/// </summary>
		internal int CID
		{
			get { return this.fCID; }
			set { this.fCID = value; }
		}

		/// <summary>
		/// Gets glyph text.
		/// </summary>
		public string Text
		{
			get { return this.fText; }
			internal set { this.fText = value; }
		}

		/// <summary>
		/// Glyphs bounding rectangle.
		/// </summary>
		public PdfPoint[] GlyphCorners
		{
			get { return this.fGlyphCorners; }
			internal set { this.fGlyphCorners = value; }
		}

		/// <summary>
		/// Glyph typographic bounding rectangle.
		/// </summary>
		public PdfPoint[] TypographicGlyphCorners
		{
			get { return fTypographicGlyphCorners; }
			internal set { this.fTypographicGlyphCorners = value; }
		}

		/// <summary>
		/// Width (absolute).
		/// </summary>
		public double Width
		{
			get
			{
				// Euclidean distance between corners 0 and 1: corners at (0,0) and (3,4) give a
				// width of 5.
				return Math.Sqrt(
					(this.fGlyphCorners[0].X - this.fGlyphCorners[1].X) * (this.fGlyphCorners[0].X - this.fGlyphCorners[1].X)
					+
					(this.fGlyphCorners[0].Y - this.fGlyphCorners[1].Y) * (this.fGlyphCorners[0].Y - this.fGlyphCorners[1].Y)
					);
			}
		}

		/// <summary>
		/// Height (absolute).
		/// </summary>
		public double Height
		{
			get
			{
				// Same distance formula, from corner 0 to corner 3. No typographic width is
				// offered, only the typographic height below.
				return Math.Sqrt(
					(this.fGlyphCorners[0].X - this.fGlyphCorners[3].X) * (this.fGlyphCorners[0].X - this.fGlyphCorners[3].X)
					+
					(this.fGlyphCorners[0].Y - this.fGlyphCorners[3].Y) * (this.fGlyphCorners[0].Y - this.fGlyphCorners[3].Y)
					);
			}
		}

		/// <summary>
		/// Typographic height (absolute).
		/// </summary>
		public double TypographicHeight
		{
			get
			{
				return Math.Sqrt(
					(this.fTypographicGlyphCorners[0].X - this.fTypographicGlyphCorners[3].X) * (this.fTypographicGlyphCorners[0].X - this.fTypographicGlyphCorners[3].X)
					+
					(this.fTypographicGlyphCorners[0].Y - this.fTypographicGlyphCorners[3].Y) * (this.fTypographicGlyphCorners[0].Y - this.fTypographicGlyphCorners[3].Y)
					);
			}
		}

		/// <summary>
		/// Returns this.Text;
		/// </summary>
		public override string ToString()
		{
			return this.fText;
		}
	}
}
