using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a glyph that is associated with text in a PdfTextFragment object.
	/// </summary>
	public sealed class PdfTextGlyph
	{
		private int enableMenuValue;
		private bool rebuildToolbarValue;
		private int navigateRegistryValue;
		private string text;
		private PdfPoint[] glyphCorners;
		private PdfPoint[] typographicGlyphCorners;

		internal PdfTextGlyph()
		{
			// Both corner arrays start with four default points, so Width and Height can be read
			// before corners are assigned.
			glyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			// NavigateRegistry starts at 1, not 0.
			navigateRegistryValue = 1;
			rebuildToolbarValue = false;
		}

		internal int EnableMenu
		{
			get { return enableMenuValue; }
			set { enableMenuValue = value; }
		}

		internal bool RebuildToolbar
		{
			get { return rebuildToolbarValue; }
			set { rebuildToolbarValue = value; }
		}

		internal int NavigateRegistry
		{
			get { return navigateRegistryValue; }
			set { navigateRegistryValue = value; }
		}

		/// <summary>
		/// Gets the text associated with this PdfTextGlyph object.
		/// </summary>
		public string Text
		{
			get { return text; }
			internal set { text = value; }
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextGlyph object as it appears on the page. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] GlyphCorners
		{
			get { return glyphCorners; }
			internal set { glyphCorners = value; }
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextGlyph object as it appears on the page, using the typographic values. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] TypographicGlyphCorners
		{
			get { return typographicGlyphCorners; }
			internal set { typographicGlyphCorners = value; }
		}

		/// <summary>
		/// Gets the width of the cell containing the text associated with this PdfTextGlyph object as it appears on the page.
		/// </summary>
		public double Width
		{
			// Width is the straight-line distance from corner 0 to corner 1, so it stays the same
			// under rotation. For example, (0,0) to (3,4) gives 5.
			get { return System.Math.Sqrt((glyphCorners[0].X - glyphCorners[1].X) * (glyphCorners[0].X - glyphCorners[1].X) + (glyphCorners[0].Y - glyphCorners[1].Y) * (glyphCorners[0].Y - glyphCorners[1].Y)); }
		}

		/// <summary>
		/// Gets the height of the cell containing the text associated with this PdfTextGlyph object as it appears on the page.
		/// </summary>
		public double Height
		{
			// Height is measured the same way, from corner 0 to corner 3.
			get { return System.Math.Sqrt((glyphCorners[0].X - glyphCorners[3].X) * (glyphCorners[0].X - glyphCorners[3].X) + (glyphCorners[0].Y - glyphCorners[3].Y) * (glyphCorners[0].Y - glyphCorners[3].Y)); }
		}

		/// <summary>
		/// Gets the typographic height of the cell containing the text associated with this PdfTextGlyph object as it appears on the page.
		/// </summary>
		public double TypographicHeight
		{
			// Same distance as Height, taken over the typographic corners.
			get { return System.Math.Sqrt((typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) * (typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) + (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y) * (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y)); }
		}

		/// <summary>
		/// Returns the text associated with this glyph.
		/// </summary>
		/// <returns>Text in this glyph.</returns>
		public override string ToString()
		{
			return text;
		}
	}
}
