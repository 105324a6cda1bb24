/*
 * Models a run of glyphs drawn with one font, pen and brush, and derives its text, corners and
 * bounds from those glyphs. Assigning Glyphs rebuilds Text. UpdateFragmentCorners then copies the
 * outer corners of the first and last glyph into the two corner arrays, which VisualBounds and
 * TypographicVisualBounds turn into axis-aligned rectangles. ExtractTextFragment slices the glyph
 * list into a new fragment that shares the container, font and paint settings, setting RightToLeft
 * and Glyphs before computing corners because both are read there. StructureElement is resolved
 * lazily through the root page's document structure tree and cached once found.
 */
using System;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.LogicalStructure;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable text fragment in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextFragment
	{
        /// <summary>
        /// The container the fragment was read from. Slices made by ExtractTextFragment get the
        /// same one, and StructureElement climbs from it to the root page.
        /// </summary>
        private PdfContentStreamContainer _container;

		private string fText;

		private string fPostScriptFontName;
		
		private double fFontSize;
		private double fTransformedFontSize;
		private PdfPoint[] fFragmentCorners;
		private PdfPoint[] fTypographicFragmentCorners;
		private PdfTextGlyphCollection fGlyphs;
		private PdfPen fPen;
		private PdfBrush fBrush;
		private PdfFontMetrics fFontMetrics;
		/// <summary>
		/// -1 means no marked-content identifier. StructureElement only uses the value as an array
		/// index when it is zero or more and below the array length.
		/// </summary>
		private int fMarkedContentIdentifier = -1;
		private PdfStructureElement fStructureElement;
		private PdfCosDictionary fFontDictionary;
		private bool fRightToLeft = false;
		/// <summary>
		/// Set only by SetWidthInformation and returned by GetSpaceWidth, so it stays zero for a
		/// fragment whose width information was never set.
		/// </summary>
		private double fWordSpacing;

		/// <summary>
		/// Both corner arrays start as four default points because UpdateFragmentCorners writes
		/// into existing slots instead of allocating new arrays.
		/// </summary>
		internal PdfTextFragment(PdfContentStreamContainer container)
		{
            fFragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            fTypographicFragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			this._container = container;
		}

		/// <summary>
		/// Gets text.
		/// </summary>
		public string Text
		{
            get { return fText; }
            internal set { fText = value; }
		}

		/// <summary>
		/// Gets the name of the font resource in resource dictionary.
		/// </summary>
		public string PostScriptFontName
		{
            get { return fPostScriptFontName; }
            internal set { fPostScriptFontName = value; }
		}

		/// <summary>
		/// Gets friendly font name.
		/// </summary>
		public string FriendlyFontName
		{
			// Rewrites the PostScript name into a readable one, and returns null when no name is
			// set. For "Helvetica-BoldOblique", Oblique becomes Italic, the "-BoldItalic" suffix
			// is cut off with both flags set, and the result is "Helvetica Bold Italic".
			get
			{
				string fontName = null;

				if (fPostScriptFontName != null)
				{
					fontName = fPostScriptFontName;

					bool bold = false;
					bool italic = false;
					bool semiBold = false;

					// Oblique spellings are turned into Italic first, so the suffix checks below
					// only have to match Italic forms.
					if (fontName.IndexOf("-BoldOblique") != -1)
					{
						fontName = fontName.Replace("-BoldOblique", "-BoldItalic");
					}

					if (fontName.IndexOf("-Oblique") != -1)
					{
						fontName = fontName.Replace("-Oblique", "-Italic");
					}

					// Each style suffix is tested once, in this order, and only at the end of the
					// name. The removal counts equal the suffix lengths, e.g. 11 for
					// "-BoldItalic".
					if (fontName.EndsWith("-BoldItalic"))
					{
						bold = true;
						italic = true;
						fontName = fontName.Remove(fontName.Length - 11, 11);
					}

					if (fontName.EndsWith("-Bold"))
					{
						bold = true;
						fontName = fontName.Remove(fontName.Length - 5, 5);
					}

					if (fontName.EndsWith("-SemiBold"))
					{
						semiBold = true;
						fontName = fontName.Remove(fontName.Length - 9, 9);
					}

					if (fontName.EndsWith("-Italic"))
					{
						italic = true;
						fontName = fontName.Remove(fontName.Length - 7, 7);
					}

					// The MT and PS trailers are cut after the style suffixes.
					// "TimesNewRomanPSMT-Bold" loses "-Bold", then "MT", then "PS", and ends as
					// "TimesNewRoman Bold".
					if (fontName.EndsWith("MT"))
					{
						fontName = fontName.Remove(fontName.Length - 2, 2);
					}

					if (fontName.EndsWith("PS"))
					{
						fontName = fontName.Remove(fontName.Length - 2, 2);
					}

					// Only the first "MT-" inside the name is removed, all three characters at
					// once.
					int underline = fontName.IndexOf("MT-");
					if (underline != -1)
					{
						fontName = fontName.Remove(underline, 3);
					}

					// The suffixes are appended in a fixed order (Bold, SemiBold, Italic), so a
					// name flagged bold and italic ends in " Bold Italic".
					if (bold)
					{
						fontName = fontName + " Bold";
					}

					if (semiBold)
					{
						fontName = fontName + " SemiBold";
					}

					if (italic)
					{
						fontName = fontName + " Italic";
					}
				}

				return fontName;
			}
		}

		/// <summary>
		/// Gets font size.
		/// </summary>
		public double FontSize
		{
			get { return this.fFontSize; }
			// Setting the size also resets TransformedFontSize to the same value, so
			// SetWidthInformation has to run after this setter for a different transformed size to
			// stick.
			internal set
			{
                this.fFontSize = value;
                this.fTransformedFontSize = this.fFontSize;
			}
		}

		/// <summary>
		/// Gets transformed font size.
		/// </summary>
		public double TransformedFontSize
		{
            get { return this.fTransformedFontSize; }
		}

        /// <summary>
        /// Stores the transformed size and derives the space width as size times scaling over 1000:
        /// a size of 12 with a scaling of 250 gives 12 * 250 / 1000 = 3. PdfTextLine.UpdateText
        /// compares the gap between neighbouring fragments with this width to decide whether to
        /// insert a space.
        /// </summary>
        internal void SetWidthInformation(double transformedFontSize, double horizontalScaling)
        {
            this.fTransformedFontSize = transformedFontSize;
            this.fWordSpacing = transformedFontSize * horizontalScaling / 1000d;
		}

		/// <summary>
		/// Gets corners of rectangle describing text fragment.
		/// Returned array can be accessed from 0 to 3 index.
		/// Corners go in clockwise order starting from the top left corner (see followin ascii schema):
		/// 0   1
		///  ___ 
		/// |   |
		/// |___|
		/// 3   2
		/// Corner 0 coresponds to the corner located closing to the point
		/// defined by text matrix's tx and ty positions.
		/// Please note, the <see cref="FragmentCorners"/> property returns text fragment bounding box,
		/// which may be shifted from bounding box of text elements, so they may not fit exactly the same area.
		/// </summary>
		public PdfPoint[] FragmentCorners
		{
            // The getter hands out the stored array itself, and UpdateFragmentCorners overwrites
            // its entries in place, so a caller holding the array sees later recalculations.
            get { return this.fFragmentCorners; }
            internal set { this.fFragmentCorners = value; }
		}

		/// <summary>
		/// Gets typographic corners of rectangle describing text fragment.
		/// Returned array can be accessed from 0 to 3 index.
		/// Corners go in clockwise order starting from the top left corner (see followin ascii schema):
		/// 0   1
		///  ___ 
		/// |   |
		/// |___|
		/// 3   2
		/// The <see cref="TypographicFragmentCorners"/> property returns text fragment bounding box,
		/// which may be shifted from bounding box of text elements, so they may not fit exactly the same area.
		/// </summary>
		public PdfPoint[] TypographicFragmentCorners
		{
            get { return this.fTypographicFragmentCorners; }
            internal set { this.fTypographicFragmentCorners = value; }
		}

		/// <summary>
		/// Gets visual bounding boundingRectangle of text fragment.
		/// </summary>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				PdfVisualRectangle visualBounds = null;

				// Returns null only when the corner array was set to null. Otherwise it builds the
				// smallest axis-aligned box holding all four corners, with top taken as the
				// smallest Y. For rotated corners (0,0), (10,10), (5,15) and (-5,5) the box has
				// left -5, top 0, width 15 and height 15.
				if (this.fFragmentCorners != null)
				{
					double visualLeft;
					double visualRight;
					double visualTop;
					double visualBottom;

					visualLeft = Math.Min(Math.Min(this.fFragmentCorners[0].X, this.fFragmentCorners[1].X), Math.Min(this.fFragmentCorners[2].X, this.fFragmentCorners[3].X));
					visualTop = Math.Min(Math.Min(this.fFragmentCorners[0].Y, this.fFragmentCorners[1].Y), Math.Min(this.fFragmentCorners[2].Y, this.fFragmentCorners[3].Y));
					visualRight = Math.Max(Math.Max(this.fFragmentCorners[0].X, this.fFragmentCorners[1].X), Math.Max(this.fFragmentCorners[2].X, this.fFragmentCorners[3].X));
					visualBottom = Math.Max(Math.Max(this.fFragmentCorners[0].Y, this.fFragmentCorners[1].Y), Math.Max(this.fFragmentCorners[2].Y, this.fFragmentCorners[3].Y));

					visualBounds = new PdfVisualRectangle(visualLeft, visualTop, visualRight - visualLeft, visualBottom - visualTop);
				}

				return visualBounds;
			}
		}

		/// <summary>
		/// Gets visual typographic bounding boundingRectangle of text fragment.
		/// </summary>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				PdfVisualRectangle visualBounds = null;

				// Same box calculation as VisualBounds, applied to the typographic corners.
				if (this.fTypographicFragmentCorners != null)
				{
					double visualLeft;
					double visualRight;
					double visualTop;
					double visualBottom;

					visualLeft = Math.Min(Math.Min(this.fTypographicFragmentCorners[0].X, this.fTypographicFragmentCorners[1].X), Math.Min(this.fTypographicFragmentCorners[2].X, this.fTypographicFragmentCorners[3].X));
					visualTop = Math.Min(Math.Min(this.fTypographicFragmentCorners[0].Y, this.fTypographicFragmentCorners[1].Y), Math.Min(this.fTypographicFragmentCorners[2].Y, this.fTypographicFragmentCorners[3].Y));
					visualRight = Math.Max(Math.Max(this.fTypographicFragmentCorners[0].X, this.fTypographicFragmentCorners[1].X), Math.Max(this.fTypographicFragmentCorners[2].X, this.fTypographicFragmentCorners[3].X));
					visualBottom = Math.Max(Math.Max(this.fTypographicFragmentCorners[0].Y, this.fTypographicFragmentCorners[1].Y), Math.Max(this.fTypographicFragmentCorners[2].Y, this.fTypographicFragmentCorners[3].Y));

					visualBounds = new PdfVisualRectangle(visualLeft, visualTop, visualRight - visualLeft, visualBottom - visualTop);
				}

				return visualBounds;
			}
		}

		/// <summary>
		/// Gets glyphs collection.
		/// </summary>
		public PdfTextGlyphCollection Glyphs
		{
			get { return this.fGlyphs; }
			internal set
			{
                // The fragment text is rebuilt from the glyph texts in order, replacing any value
                // set through Text earlier. A glyph with null text adds nothing.
                this.fGlyphs = value;
                System.Text.StringBuilder bldr = new System.Text.StringBuilder();
                for (int i = 0; i < this.fGlyphs.Count; i++)
                {
                    bldr.Append(this.fGlyphs[i].Text);
                }
                this.fText = bldr.ToString();
			}
		}

		/// <summary>
		/// Gets pen settings.
		/// </summary>
		public PdfPen Pen
		{
			get { return this.fPen; }
			internal set { this.fPen = value; }
		}

		/// <summary>
		/// Gets brush to fill fragment.
		/// </summary>
		public PdfBrush Brush
		{
			get { return this.fBrush; }
			internal set { this.fBrush = value; }
		}

		/// <summary>
		/// Gets font metrics.
		/// </summary>
		public PdfFontMetrics FontMetrics
		{
			get { return this.fFontMetrics; }
			internal set { this.fFontMetrics = value; }
		}

		/// <summary>
		/// Gets marked content identifier.
		/// </summary>
		public int MarkedContentIdentifier
		{
			get { return this.fMarkedContentIdentifier; }
			internal set { this.fMarkedContentIdentifier = value; }
		}

		/// <summary>
		/// Gets logical structure element.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				// The result is cached only once found. A failed lookup leaves the field null and
				// is repeated on the next access.
				if (this.fStructureElement == null)
				{
                    if (this._container != null)
                    {
                        PdfContentStreamContainer aPdfContentStreamContainer = this._container;
                        // Walks up to the outermost container, which is taken as the page whose
                        // document holds the structure tree.
                        while (aPdfContentStreamContainer.ParentContainer != null)
                        {
                            aPdfContentStreamContainer = aPdfContentStreamContainer.ParentContainer;
                        }

                        PdfPage page = aPdfContentStreamContainer as PdfPage;
                        PdfStructureTree structureTree = page.Document.StructureTree;
                        if (structureTree != null)
                        {
                            // The key comes from the fragment's own container, not the root, so a
                            // nested container's own StructParents entry is used. A key of -1
                            // skips the lookup.
                            int structParents = _container.StructParents;
                            PdfStructureParentTree parentTree = structureTree.ParentTree;
                            if (parentTree != null && structParents != -1)
                            {
                                PdfCosObject cosObject = parentTree.GetValueByKey(structParents);
                                // The parent-tree value is either a dictionary used directly or an
                                // array indexed by the marked-content identifier. Casting an array
                                // to a dictionary yields null, so an out-of-range identifier
                                // leaves no dictionary.
                                PdfCosDictionary aDictionary = cosObject as PdfCosDictionary;
                                PdfCosArray array = cosObject as PdfCosArray;
                                if (array != null && this.fMarkedContentIdentifier >= 0 && this.fMarkedContentIdentifier < array.Length)
                                {
                                    aDictionary = array[this.fMarkedContentIdentifier] as PdfCosDictionary;
                                }

                                if (aDictionary != null)
                                {
                                    // The document's lookup table maps the dictionary to a
                                    // structure element. On a miss, TryGetValue writes null.
                                    page.Document.StructureElementDictionaries.TryGetValue(aDictionary, out this.fStructureElement);
                                }
                            }
                        }
                    }
				}

				return this.fStructureElement;
			}
		}

		internal PdfCosDictionary FontDictionary
		{
            get { return this.fFontDictionary; }
            set { this.fFontDictionary = value; }
		}

		internal bool RightToLeft
		{
            get { return this.fRightToLeft; }
            set { this.fRightToLeft = value; }
		}

		/// <summary>
        /// Internal use only. Gets space width.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetSpaceWidth()
		{
            // Returns the width stored by SetWidthInformation, or zero if that was never called.
            return this.fWordSpacing;
		}

		/// <summary>
		/// Returns Text.
		/// </summary>
		public override string ToString()
		{
			return this.fText;
		}

		/// <summary>
		/// Gets embedded font binary data.
		/// </summary>
		public byte[] GetEmbeddedFontData()
		{
			byte[] stream = null;

            // The font dictionary is indexed without a null check, so FontDictionary has to be set
            // before calling. For a font with a DescendantFonts array, the first descendant is
            // searched instead, and a non-dictionary first entry leads to a null result.
            PdfCosDictionary fontDictionary = this.fFontDictionary;
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts != null)
			{
				if (descendantFonts.Length > 0)
				{
					fontDictionary = descendantFonts[0] as PdfCosDictionary;
				}
			}

			if (fontDictionary != null)
			{
				PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (fontDescriptor != null)
				{
					// The font file streams are tried in the order FontFile, FontFile2, FontFile3,
					// and the first one present wins. Null is returned when none is present or the
					// descriptor is missing.
					PdfCosStream fontStream = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
					if (fontStream == null)
					{
						fontStream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
						if (fontStream == null)
						{
							fontStream = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
						}
					}

					if (fontStream != null)
					{
						// The whole decoded stream is read into a new array. Its position is then
						// put back to zero so later readers of the same decoded stream start at
						// the beginning.
						PdfStream decodedFontStream = fontStream.DecodedStream;
						stream = new byte[decodedFontStream.Length];
						int readedLength = decodedFontStream.Read(stream, 0, stream.Length);
						decodedFontStream.Position = 0;
					}
				}
			}

			return stream;
		}

		/// <summary>
		/// Extracts new text fragment using specified start position and length.
		/// </summary>
		/// <param name="start">The zero-based character (glyph) index of the fragment.</param>
		/// <param name="length">The length of the fragment, in characters (glyphs).</param>
		public PdfTextFragment ExtractTextFragment(int start, int length)
		{
			// Clamps the range to the glyphs: with 5 glyphs, start 3 and length 10 give length 2,
			// so glyphs 3 and 4 are taken. A negative start becomes 0 without changing length. A
			// start past the end makes length negative, so the loop adds nothing and the result is
			// an empty fragment with zero corners.
			if (start < 0)
			{
				start = 0;
			}

            if (start + length > this.fGlyphs.Count)
			{
                length = this.fGlyphs.Count - start;
			}

			if (start == 0)
			{
                // A range covering every glyph returns this same instance rather than a new
                // fragment.
                if (length == this.fGlyphs.Count)
				{
					return this; // All characters has been specified.
				}
			}

			// The slice copies name, size, pen, brush, font dictionary and direction, but not font
			// metrics, marked-content identifier or width information. Its space width is
			// therefore zero and its transformed size equals FontSize.
			PdfTextFragment fragment = new PdfTextFragment(this._container);
            fragment.PostScriptFontName = this.fPostScriptFontName;
            fragment.FontSize = this.fFontSize;
            fragment.Pen = this.fPen;
            fragment.Brush = this.fBrush;
            fragment.FontDictionary = this.fFontDictionary;
            fragment.RightToLeft = this.fRightToLeft;

			// The glyph objects are shared with the source fragment; only the list holding them is
			// new.
			System.Collections.Generic.List<PdfTextGlyph> newGlyphFragmentItems = new System.Collections.Generic.List<PdfTextGlyph>();
			for (int i = start; i < start + length; i++)
			{
                newGlyphFragmentItems.Add(this.fGlyphs[i]);
			}

			// Glyphs must be assigned before UpdateFragmentCorners, which reads them. RightToLeft
			// was already set above because it chooses the corner mapping.
			fragment.Glyphs = new PdfTextGlyphCollection(newGlyphFragmentItems);
			fragment.UpdateFragmentCorners();
			
			return fragment;
		}

        /// <summary>
        /// Copies the outer corners of the first and last glyph into the existing arrays. Both
        /// corner arrays must each have four slots, as the constructor provides.
        /// </summary>
        internal void UpdateFragmentCorners()
		{
            if (this.fGlyphs.Count > 0)
			{
				// For right-to-left runs, corners 0 and 1 come from the last glyph and corners 2
				// and 3 from the first glyph.
				if (this.fRightToLeft)
				{
                    this.fFragmentCorners[0] = this.fGlyphs[this.fGlyphs.Count - 1].GlyphCorners[0];
                    this.fFragmentCorners[1] = this.fGlyphs[this.fGlyphs.Count - 1].GlyphCorners[1];
                    this.fFragmentCorners[2] = this.fGlyphs[0].GlyphCorners[2];
                    this.fFragmentCorners[3] = this.fGlyphs[0].GlyphCorners[3];

                    this.fTypographicFragmentCorners[0] = this.fGlyphs[this.fGlyphs.Count - 1].TypographicGlyphCorners[0];
                    this.fTypographicFragmentCorners[1] = this.fGlyphs[this.fGlyphs.Count - 1].TypographicGlyphCorners[1];
                    this.fTypographicFragmentCorners[2] = this.fGlyphs[0].TypographicGlyphCorners[2];
                    this.fTypographicFragmentCorners[3] = this.fGlyphs[0].TypographicGlyphCorners[3];
				}
				else
				{
                    // For left-to-right runs, the left corners 0 and 3 come from the first glyph
                    // and the right corners 1 and 2 from the last glyph.
                    this.fFragmentCorners[0] = this.fGlyphs[0].GlyphCorners[0];
                    this.fFragmentCorners[1] = this.fGlyphs[this.fGlyphs.Count - 1].GlyphCorners[1];
                    this.fFragmentCorners[2] = this.fGlyphs[this.fGlyphs.Count - 1].GlyphCorners[2];
                    this.fFragmentCorners[3] = this.fGlyphs[0].GlyphCorners[3];

                    this.fTypographicFragmentCorners[0] = this.fGlyphs[0].TypographicGlyphCorners[0];
                    this.fTypographicFragmentCorners[1] = this.fGlyphs[this.fGlyphs.Count - 1].TypographicGlyphCorners[1];
                    this.fTypographicFragmentCorners[2] = this.fGlyphs[this.fGlyphs.Count - 1].TypographicGlyphCorners[2];
                    this.fTypographicFragmentCorners[3] = this.fGlyphs[0].TypographicGlyphCorners[3];
				}
			}
			else
			{
                // With no glyphs every corner becomes the origin, so VisualBounds then reports a
                // zero-size box at (0, 0).
                this.fFragmentCorners[0] = new PdfPoint(0, 0);
                this.fFragmentCorners[1] = new PdfPoint(0, 0);
                this.fFragmentCorners[2] = new PdfPoint(0, 0);
                this.fFragmentCorners[3] = new PdfPoint(0, 0);

                this.fTypographicFragmentCorners[0] = new PdfPoint(0, 0);
                this.fTypographicFragmentCorners[1] = new PdfPoint(0, 0);
                this.fTypographicFragmentCorners[2] = new PdfPoint(0, 0);
                this.fTypographicFragmentCorners[3] = new PdfPoint(0, 0);
			}
		}

		internal bool HasLeadingSpace
		{
			get
			{
				bool result = false;

                // Counts both a plain space and a no-break space (U+00A0) as a space. Empty text
                // gives false, and Text must not be null.
                if (this.fText.Length > 0)
				{
                    result = fText[0] == ' ' || fText[0] == '\u00A0';
				}

				return result;
			}
		}

		internal bool HasTrailingSpace
		{
			get
			{
				bool result = false;

                // Same test as HasLeadingSpace, applied to the last character.
                if (this.fText.Length > 0)
				{
                    result = fText[fText.Length - 1] == ' ' || fText[fText.Length - 1] == '\u00A0';
				}

				return result;
			}
		}
	}
}
