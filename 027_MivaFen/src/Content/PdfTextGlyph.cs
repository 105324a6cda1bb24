using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a glyph of a character.
	/// </summary>
	public sealed class PdfTextGlyph
	{
		private int sourceIndex;
		private bool isSynthetic;
		private int sourceLength;
		private string text;
		private PdfPoint[] glyphCorners;
		private PdfPoint[] typographicGlyphCorners;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextGlyph"/> class.
		/// </summary>
		internal PdfTextGlyph()
		{
			glyphCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicGlyphCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			// Defaults to a length of 1.
			sourceLength = 1;

			isSynthetic = false;
		}

		internal int DisconnectFile
		{
			get { return sourceIndex; }
			set { sourceIndex = value; }
		}

		internal bool DisposeMethod
		{
			get { return isSynthetic; }
			set { isSynthetic = value; }
		}

		internal int SelectTreeNode
		{
			get { return sourceLength; }
			set { sourceLength = value; }
		}

		/// <summary>
		/// Gets the glyph's text.
		/// </summary>
		/// <value>The glyph's text.</value>
		public string Text
		{
			get { return text; }
			internal set { text = value; }
		}

		/// <summary>
		/// Gets the glyph corners.
		/// </summary>
		/// <value>The glyph corners.</value>
		public PdfPoint[] GlyphCorners
		{
			get { return glyphCorners; }
			internal set { glyphCorners = value; }
		}

		public PdfPoint[] TypographicGlyphCorners
		{
			get { return typographicGlyphCorners; }
			internal set { typographicGlyphCorners = value; }
		}

		/// <summary>
		/// Gets the width of the glyph's.
		/// </summary>
		/// <value>The width of the glyph's.</value>
		public double Width
		{
			// Distance from corner 0 to corner 1. Example: (0,0) to (3,4) gives 5.
			get
			{
				return Math.Sqrt((glyphCorners[0].X - glyphCorners[1].X) * (glyphCorners[0].X - glyphCorners[1].X) + (glyphCorners[0].Y - glyphCorners[1].Y) * (glyphCorners[0].Y - glyphCorners[1].Y));
			}
		}

		/// <summary>
		/// Gets the height of the glyph's.
		/// </summary>
		/// <value>The height of the glyph's.</value>
		public double Height
		{
			// Distance from corner 0 to corner 3, so it follows rotation.
			get
			{
				return Math.Sqrt((glyphCorners[0].X - glyphCorners[3].X) * (glyphCorners[0].X - glyphCorners[3].X) + (glyphCorners[0].Y - glyphCorners[3].Y) * (glyphCorners[0].Y - glyphCorners[3].Y));
			}
		}

		/// <summary>
		/// Gets the typographic height of the glyph.
		/// </summary>
		/// <value>The typographic height of the glyph.</value>
		public double TypographicHeight
		{
			get
			{
				return Math.Sqrt((typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) * (typographicGlyphCorners[0].X - typographicGlyphCorners[3].X) + (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y) * (typographicGlyphCorners[0].Y - typographicGlyphCorners[3].Y));
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this PdfTextGlyph.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this PdfTextGlyph.</returns>
		public override string ToString()
		{
			return text;
		}
	}

	public sealed class PdfTextGlyphCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextGlyph>
	{
		internal PdfTextGlyphCollection(IList<PdfTextGlyph> glyphs) : base(glyphs)
		{
		}

		internal void BatchBuildTeltanex(int index, PdfTextGlyph glyph)
		{
			Items.Insert(index, glyph);
		}

		internal void CloneDirectory(int index)
		{
			Items.RemoveAt(index);
		}
	}
}
