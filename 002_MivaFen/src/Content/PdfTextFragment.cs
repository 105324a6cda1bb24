using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a text fragment of a content block.
	/// </summary>
    public sealed class PdfTextFragment
    {
        private string text;
        private string postScriptFontName;
        private double fontSize;
        private double transformedFontSize;
        private double spaceWidth;
        private PdfPoint[] pts;
        private PdfPoint[] typographicPts;
        private PdfTextGlyphCollection glyphs;
        private PdfPen pen;
        private PdfBrush brush;

        private PdfCosDictionary fontDict;



        /// <summary>
        /// Initializes a new instance of the <see cref="PdfTextFragment"/> class.
        /// </summary>
        internal PdfTextFragment()
        {
            // The corners are kept in the order top-left, top-right, bottom-right, bottom-left, as
            // read in VisualBounds and written in UpdateCorners.
            pts = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            typographicPts = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
        }




        /// <summary>
        /// Gets the text value of the text fragment.
        /// </summary>
        public String Text
        {
			get { return text; }
			internal set { text = value; }
		}

        /// <summary>
        /// Gets the PostScript name of the text fragment font.
        /// </summary>
        public String PostScriptFontName
        {
			get { return postScriptFontName; }
			internal set { postScriptFontName = value; }
		}

        /// <summary>
        /// Gets the friendly name of the text fragment font.
        /// </summary>
        public String FriendlyFontName
        {
			get
			{
				string friendlyName = postScriptFontName;

				bool isBold = false;
				bool isItalic = false;
				bool isSemibold = false;
				// The Oblique suffixes are renamed to Italic first so the Italic check below
				// covers both.
				if (friendlyName.IndexOf("-BoldOblique") != -1) friendlyName = friendlyName.Replace("-BoldOblique", "-BoldItalic");
				if (friendlyName.IndexOf("-Oblique") != -1) friendlyName = friendlyName.Replace("-Oblique", "-Italic");

				// The checks run in this order so a combined suffix is taken off before its parts,
				// e.g. "Arial-BoldItalicMT" ends up as "Arial/Bold/Italic".
				if (friendlyName.EndsWith("-BoldItalic"))
				{
					isBold = true;
					isItalic = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 11, 11);
				}
				if (friendlyName.EndsWith("-Bold"))
				{
					isBold = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 5, 5);
				}
				if (friendlyName.EndsWith("-SemiBold"))
				{
					isSemibold = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 9, 9);
				}
				if (friendlyName.EndsWith("-Italic"))
				{
					isItalic = true;
					friendlyName = friendlyName.Remove(friendlyName.Length - 7, 7);
				}
				// MT is removed before PS, so "TimesNewRomanPSMT" becomes "TimesNewRoman".
				if (friendlyName.EndsWith("MT"))
					friendlyName = friendlyName.Remove(friendlyName.Length - 2, 2);
				if (friendlyName.EndsWith("PS"))
					friendlyName = friendlyName.Remove(friendlyName.Length - 2, 2);

				//--> Special case for 'ArialMT' 'TimesNewRomanPSMT' 'CourierNewPSMT'
				int mtIndex = friendlyName.IndexOf("MT-");
				if (mtIndex != -1) friendlyName = friendlyName.Remove(mtIndex, 3);

				if (isBold) friendlyName = friendlyName + "/Bold";
				if (isSemibold) friendlyName = friendlyName + "/SemiBold";
				if (isItalic) friendlyName = friendlyName + "/Italic";

				return friendlyName;
			}
		}

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
		public double FontSize
		{
			get { return fontSize; }
			internal set
			{
				fontSize = value;
				// Setting the size also resets the transformed size, so any transformed value has
				// to be set after this.
				transformedFontSize = fontSize;
			}
		}

		/// <summary>
		/// Gets the transformed size of the font.
		/// </summary>
		public double TransformedFontSize
		{
			get { return transformedFontSize; }
			internal set { transformedFontSize = value; }
		}

		/// <summary>
		/// Glyph widths are in thousandths of the font size. For example, a scaled size of 12 and a
		/// space glyph width of 250 give 12 * 250 / 1000 = 3. Until this runs, the space width
		/// stays 0.
		/// </summary>
		internal void SetScaledFontSize(double scaledFontSize, double spaceGlyphWidth)
		{
			transformedFontSize = scaledFontSize;
			spaceWidth = scaledFontSize * spaceGlyphWidth / 1000;
		}

		/// <summary>
		/// Internal method: the width of a space in this fragment's font and size.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double GetSpaceWidth()
		{
			return spaceWidth;
		}

		/// <summary>
		/// Gets the coordinates of text fragment corners.
		/// </summary>
		public PdfPoint[] FragmentCorners
		{
			get { return pts; }
			internal set { pts = value; }
		}

		/// <summary>
		/// Gets the coordinates of the typographic text fragment corners (the font's descent to
		/// ascent).
		/// </summary>
		public PdfPoint[] TypographicFragmentCorners
		{
			get { return typographicPts; }
			internal set { typographicPts = value; }
		}



        /// <summary>
        /// Gets the text visual bounds.
        /// </summary>
        public PdfVisualRectangle VisualBounds
        {
            get
            {
                PdfPoint tl = pts[0];
                PdfPoint bl = pts[3];
                PdfPoint tr = pts[1];
                PdfPoint br = pts[2];

                // Takes the minimum and maximum over all four corners, so a rotated fragment still
                // gives an axis-aligned box that holds it.
                double left = Math.Min(Math.Min(tl.X, tr.X), Math.Min(br.X, bl.X));
                double bottom = Math.Min(Math.Min(tl.Y, tr.Y), Math.Min(br.Y, bl.Y));
                double right = Math.Max(Math.Max(tl.X, tr.X), Math.Max(br.X, bl.X));
                double top = Math.Max(Math.Max(tl.Y, tr.Y), Math.Max(br.Y, bl.Y));

                return new PdfVisualRectangle(left, bottom, right - left, top - bottom);
            }
        }

        /// <summary>
        /// Gets the list of text glyphs.
        /// </summary>
        public PdfTextGlyphCollection Glyphs
        {
			get { return glyphs; }
			internal set
			{
				// The text is rebuilt from the glyphs, which overwrites any value set through Text
				// before.
				glyphs = value;
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < glyphs.Count; i++)
					sb.Append(glyphs[i].Text);
				text = sb.ToString();
			}
		}

        /// <summary>
        /// Gets the stroking pen.
        /// </summary>
        public PdfPen Pen
        {
			get { return pen; }
			internal set { pen = value; }
		}

        /// <summary>
        /// Gets the filling brush.
        /// </summary>
        public PdfBrush Brush
        {
			get { return brush; }
			internal set { brush = value; }
		}

        /// <summary>
        /// Gets the associated font dictionary.
        /// </summary>
        internal PdfCosDictionary FontDictionary
        {
            get { return fontDict; }
            set { fontDict = value; }
        }



		/// <summary>
		/// Returns a <see cref="String" /> that represents this instance.
		/// </summary>
		/// <returns>Text.</returns>
		public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// Returns the embedded font data.
        /// </summary>
        /// <returns>Font data.</returns>
        public byte[] GetEmbeddedFontData()
        {
            byte[] result = null;

            PdfCosDictionary fdict = fontDict;
            //--> Type0 Font.
            PdfCosArray childFonts = fdict[PdfNames.DescendantFonts] as PdfCosArray;
            if (childFonts != null)
            {
                // For a Type0 font the font descriptor comes from the first descendant font.
                if (childFonts.Length > 0) fdict = childFonts[0] as PdfCosDictionary;
            }
            if (fdict != null)
            {
                PdfCosDictionary fontDescriptor = fdict[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (fontDescriptor != null)
                {
                    //--> Try Type1 Font File first.
                    PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
                    //--> Try TrueType Font File.
                    if (fontFile == null)
                    {
                        fontFile = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                        //--> Try Compact Font Format (CFF) or OpenType CFF.
                        if (fontFile == null)
                        {
                            fontFile = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                        }
                    }

                    if (fontFile != null)
                    {
                        var stream = fontFile.DecodedStream;
                        result = new byte[stream.Length];
                        int read = stream.Read(result, 0, result.Length);
                        // Rewinds the shared decoded stream so it can be read again later.
                        stream.Position = 0L;
                    }
                }
            }

            return result;
        }




        /// <summary>
        /// Creates a new text fragment based on the selected content.
        /// </summary>
        /// <param name="index">Starting index.</param>
        /// <param name="count">Number of glyphs.</param>
        /// <returns>Text fragment.</returns>
        public PdfTextFragment ExtractTextFragment(int index, int count)
        {
            if (index < 0) index = 0;

            // Clamps the count to the glyphs that are left; a negative result leaves the new
            // fragment with no glyphs.
            if (index + count > glyphs.Count) count = glyphs.Count - index;

            if (index == 0)
            {
                if (count == glyphs.Count)
                {
                    // A request for every glyph returns this same instance rather than a copy.
                    return this;
                }
            }



            PdfTextFragment res = new PdfTextFragment();
            res.PostScriptFontName = postScriptFontName;
            res.FontSize = fontSize;
            res.TransformedFontSize = transformedFontSize;
            res.FontDictionary = fontDict;
            res.Pen = pen;
            res.Brush = brush;
            List<PdfTextGlyph> gl = new List<PdfTextGlyph>();
            for (int i = index; i < index + count; i++)
            {
                gl.Add(glyphs[i]);
            }
            res.Glyphs = new PdfTextGlyphCollection(gl);
            // The corners are worked out again from the glyphs that were kept.
            res.UpdateCorners();
            return res;
        }

        /// <summary>
        /// Takes the fragment corners from the first glyph's left edge and the last glyph's right
        /// edge; with no glyphs all four corners are set to the origin.
        /// </summary>
        internal void UpdateCorners()
        {
            if (glyphs.Count > 0)
            {
                pts[0] = glyphs[0].GlyphCorners[0];
                pts[1] = glyphs[glyphs.Count - 1].GlyphCorners[1];
                pts[2] = glyphs[glyphs.Count - 1].GlyphCorners[2];
                pts[3] = glyphs[0].GlyphCorners[3];
                typographicPts[0] = glyphs[0].TypographicGlyphCorners[0];
                typographicPts[1] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[1];
                typographicPts[2] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[2];
                typographicPts[3] = glyphs[0].TypographicGlyphCorners[3];
            }
            else
            {
                pts[0] = new PdfPoint(0, 0);
                pts[1] = new PdfPoint(0, 0);
                pts[2] = new PdfPoint(0, 0);
                pts[3] = new PdfPoint(0, 0);
                typographicPts = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(0, 0), new PdfPoint(0, 0), new PdfPoint(0, 0) };
            }
        }
    }








    /// <summary>
    /// Represents a collection of text fragments.
    /// </summary>
    public sealed class PdfTextFragmentCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextFragment>
    {
        public PdfTextFragmentCollection(System.Collections.Generic.IList<PdfTextFragment> list) : base(list) { }
    }
}
