using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.ComponentModel;

using MivaFen.Content.Analyzers;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Win;

namespace MivaFen.Content
{
	/// <summary>
	/// class PdfTextFragment.
	/// Represent a group of glyphs displayed with the same text properties, font, size, and at the same position.
	/// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "It's a class that contain all necessary info about fragments of text.")]
	public sealed class PdfTextFragment
	{

		internal PdfTextFragment(PdfContentStreamContainer context)
		{
			// Both corner arrays hold exactly four points, in the order Top Left, Top Right,
			// Bottom Right, Bottom Left. InitializeFragmentCorners writes into these arrays by
			// index, so they must exist and have length four before it runs.
			glyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicGlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			isRightToLeftText = false;
			// A value of -1 means the fragment has no marked content identifier. StructureElement
			// only indexes a parent tree array when this value is zero or more.
			markedContentIdentifier = -1;

			// The container is kept so that StructureElement can later walk up to the page and
			// read its parent tree key.
			this.context = context;
		}

		/// <summary>
		/// Gets text of the fragment.
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			internal set
			{
				text = value;
			}
		}

		/// <summary>
		/// Gets PostScript font name of the fragment.
		/// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "Following the naming in PDF specification.")]
		public string PostScriptFontName
		{
			get
			{
				return postScriptFontName;
			}
			internal set
			{
				postScriptFontName = value;
			}
		}

		/// <summary>
		/// Gets human friendly font name of the fragment.
		/// </summary>
		public string FriendlyFontName
		{
			get
			{
				// When there is no PostScript name, this returns null.
				string fFontName = null;
                if (postScriptFontName != null)
                {
                    fFontName = postScriptFontName;

                    bool isBold = false;
                    bool isItalic = false;
                    bool isOblique = false;

                    // The two replacements run before the suffix checks, so that a replaced form
                    // can still be matched by the suffix tests below.
                    if (fFontName.IndexOf(ActivatorEditor.ConnectActivity(159860)) != -1)
                    {
                        fFontName = fFontName.Replace(ActivatorEditor.ConnectActivity(159860), 
							ActivatorEditor.ConnectActivity(159814));
                    }
                    if (fFontName.IndexOf(ActivatorEditor.ConnectActivity(159937)) != -1)
                    {
                        fFontName = fFontName.Replace(ActivatorEditor.ConnectActivity(159937), 
							ActivatorEditor.ConnectActivity(159907));
                    }

                    // Each suffix is removed from the result of the step before, so the order of
                    // these checks decides what is stripped. Every removal count must equal the
                    // length of the suffix it matched. If a suffix string changes, its count must
                    // change with it.
                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(159814)))
                    {
                        isBold = true;
                        isItalic = true;
                        fFontName = fFontName.Remove(fFontName.Length - 11, 11);
                    }
                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(159885)))
                    {
                        isBold = true;
                        fFontName = fFontName.Remove(fFontName.Length - 5, 5);
                    }

                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(645230)))
                    {
                        isOblique = true;
                        fFontName = fFontName.Remove(fFontName.Length - 9, 9);
                    }

                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(159907)))
                    {
                        isItalic = true;
                        fFontName = fFontName.Remove(fFontName.Length - 7, 7);
                    }

                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(645249)))
                    {
                        fFontName = fFontName.Remove(fFontName.Length - 2, 2);
                    }
                    if (fFontName.EndsWith(ActivatorEditor.ConnectActivity(645254)))
                    {
                        fFontName = fFontName.Remove(fFontName.Length - 2, 2);
                    }

                    // Three characters are removed, starting only at the first occurrence of the
                    // match.
                    int j = fFontName.IndexOf(ActivatorEditor.ConnectActivity(645259));
                    if (j != -1)
                    {
                        fFontName = fFontName.Remove(j, 3);
                    }

                    // Style words are appended in a fixed order (bold, then oblique, then italic),
                    // whatever order they were found in.
                    if (isBold)
                    {
                        fFontName = fFontName + ActivatorEditor.ConnectActivity(645266);
                    }
                    if (isOblique)
                    {
                        fFontName = fFontName + ActivatorEditor.ConnectActivity(645277);
                    }
                    if (isItalic)
                    {
                        fFontName = fFontName + ActivatorEditor.ConnectActivity(645296);
                    }
                }
				return fFontName;
			}
		}

		/// <summary>
		/// Gets font size of the fragment.
		/// </summary>
		public double FontSize
		{
			get
			{
				return fontSize;
			}
			internal set
			{
				// Setting the font size also resets the transformed size.
				// UpdateTransformedFontSize must therefore be called after this setter, or its
				// value is lost.
				fontSize = value;
				transformedFontSize = fontSize;
			}
		}

		/// <summary>
		/// Gets font size after applying transformation matrix.
		/// </summary>
		public double TransformedFontSize
		{
			get
			{
				return transformedFontSize;
			}
		}

        /// <summary>
        /// The space width is given in thousandths of the font size. For example, size 12 with
        /// spaceWidth 250 gives a word spacing width of 3.
        /// </summary>
        internal void UpdateTransformedFontSize(double size, double spaceWidth)
        {
            transformedFontSize = size;
            wordSpacingWidth = size * spaceWidth / 1000;
        }

		/// <summary>
		/// Gets an array of four points representing quadrilateral of the fragment.
		/// </summary>
		/// <remarks>
		/// Array will contain points in the following order: Top Left, Top Right, Bottom Right, Bottom Left.
		/// The quadrilateral is 4 dimensional, vertices of it holds Z coordinate as well.
		/// </remarks>
		public PdfPoint[] FragmentCorners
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
		/// Gets an array of four points representing quadrilateral of typographic description of the text fragment.
		/// </summary>
		/// <remarks>
		/// Array will contain points in the following order: Top Left, Top Right, Bottom Right, Bottom Left.
		/// The quadrilateral is 4 dimensional, vertices of it holds Z coordinate as well.
		/// </remarks>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = 
			"Technical naming.")]
		public PdfPoint[] TypographicFragmentCorners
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
		/// Gets tight bounding rectangle of the text fragment.
		/// </summary>
		/// <remarks>
		/// Using this property to create bounding rectangle is prefered because of its simplicity and efficiency over CropBox.
		/// </remarks>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				PdfVisualRectangle visualRect = null;
				// Taking the minimum and maximum over all four corners gives an axis-aligned box
				// that encloses a rotated quadrilateral. The order of the points does not affect
				// the result. For example, corners (0,0), (10,2), (9,7) and (-1,5) give x -1, y 0,
				// width 11 and height 7.
				if (glyphCorners != null)
				{
					PdfPoint p0 = glyphCorners[0];
					PdfPoint p1 = glyphCorners[3];
					PdfPoint p2 = glyphCorners[1];
					PdfPoint p3 = glyphCorners[2];

					double x = Math.Min(Math.Min(p0.X, p2.X), Math.Min(p3.X, p1.X));
					double y = Math.Min(Math.Min(p0.Y, p2.Y), Math.Min(p3.Y, p1.Y));
					double u = Math.Max(Math.Max(p0.X, p2.X), Math.Max(p3.X, p1.X));
					double v = Math.Max(Math.Max(p0.Y, p2.Y), Math.Max(p3.Y, p1.Y));

					visualRect = new PdfVisualRectangle(x, y, u - x, v - y);
				}
				return visualRect;
			}
		}

		/// <summary>
		/// Gets tight bounding rectangle of the typographic description of the text fragment.
		/// </summary>
		/// <remarks>
		/// Using this property to create bounding rectangle is prefered because of its simplicity and efficiency over CropBox.
		/// </remarks>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				PdfVisualRectangle visualRect = null;
				// This is the same enclosing-box computation as VisualBounds, applied to the
				// typographic corners.
				if (typographicGlyphCorners != null)
				{
					PdfPoint p0 = typographicGlyphCorners[0];
					PdfPoint p1 = typographicGlyphCorners[3];
					PdfPoint p2 = typographicGlyphCorners[1];
					PdfPoint p3 = typographicGlyphCorners[2];

					double x = Math.Min(Math.Min(p0.X, p2.X), Math.Min(p3.X, p1.X));
					double y = Math.Min(Math.Min(p0.Y, p2.Y), Math.Min(p3.Y, p1.Y));
					double u = Math.Max(Math.Max(p0.X, p2.X), Math.Max(p3.X, p1.X));
					double v = Math.Max(Math.Max(p0.Y, p2.Y), Math.Max(p3.Y, p1.Y));

					visualRect = new PdfVisualRectangle(x, y, u - x, v - y);
				}
				return visualRect;
			}
		}


		/// <summary>
		/// Gets collection of individual glyphs from which the text fragment is composed.
		/// </summary>
		public PdfTextGlyphCollection Glyphs
		{
			get
			{
				return glyphs;
			}
			internal set
			{
				// Setting the glyphs rebuilds Text by joining the text of each glyph. The corners
				// are not updated here, so callers run InitializeFragmentCorners afterwards.
				glyphs = value;

				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < glyphs.Count; i++)
				{
					sb.Append(glyphs[i].Text);
				}
				text = sb.ToString();
			}
		}

		/// <summary>
		/// Gets Pen used to display the text fragment.
		/// </summary>
		public PdfPen Pen
		{
			get
			{
				return pen;
			}
			internal set
			{
				pen = value;
			}
		}

		/// <summary>
		/// Gets Brush used to display the text fragment.
		/// </summary>
		public PdfBrush Brush
		{
			get
			{
				return brush;
			}
			internal set
			{
				brush = value;
			}
		}


		/// <summary>
		/// Gets font metrics of the text fragment.
		/// </summary>
		public PdfFontMetrics FontMetrics
		{
			get
			{
				return fontMetrics;
			}
			internal set
			{
				fontMetrics = value;
			}
		}

		/// <summary>
		/// Gets marked content identifier attribute of the fragment.
		/// </summary>
		/// <remarks>
		/// If the fragment does not contain marked content identifier -1 is returned.
		/// </remarks>
		public int MarkedContentIdentifier
		{
			get
			{
				return markedContentIdentifier;
			}
			internal set
			{
				markedContentIdentifier = value;
			}
		}

        /// <summary>
        /// The method returns StructureElement that represent PDF structure element with which the fragment is associated.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If PdfStructTreeRoot exists in PDF document catalog, every marked content block can be associated with
        /// particular element of the structure tree. This association is done via StructParent and MCID attributes
        /// of marked content block. PDF Specification allow multiple content blocs (whether they are marked or not) on a
        /// page to be associated with the same PDF Structure element, this is called multiple content streams. If this ocures
        /// StructParent attribute of PDF page references ParentTree element which keep all references for all content blocks on a particular page
        /// </para>
        /// <para>
        /// 1. PdfPage contains array of content streams - this is what you are getting when calling GetContents method.
        ///    This array, in the same way as marked contents block, is associeted with the structure tree of the PDF document.
        ///    The association is done via StructParent attribute of the page, that references particular element of ParentTree in the structure tree.
        ///    This element contains a reference that allows to get the structure element with which it is associated.
        /// 2. If StructParent contains reference to the structure tree element, this element is directly associated with the content streams array.
        /// 3. Finally for each marked content block returned as part of the content streams array, MCID attributes has to be obtained.
        /// 4. If the StructParent references ParentTree element than this element contains references for each marked content block.
        /// </para>
        /// <para>
        /// Potentialy there could be multiple content streams on a page, and not all of them has to contain marked content blocks.
        /// In this case every content block with MCID attribute has to be indentifyed in ParentTree to determine associated structure element.
        /// </para>
        /// <para>
        /// To create consistent fragments list with associated structure elements the fragments will be created in 2 steps.
        /// First step will group fragments into marked content blocks. Second step is to group marked content blocks into content streams.
        /// Every fragment will have access to the content stream and marked content identifier. With help of this information structure element can be obtained.
        /// </para>
        /// <para>
        /// If PDF document does not contain PdfStructTreeRoot or StructParent or MCID attributes do not exist for the fragment, null will be returned.
        /// </para>
        /// </remarks>
		public PdfStructureElement StructureElement
		{
            get
            {
                // A found element is cached. A null result is not cached, so the lookup is
                // repeated on every call until it succeeds.
                if (structureElement == null)
                {
                    if (context != null)
                    {
                        PdfContentStreamContainer parent = context;
                        // This walks up to the outermost container, which is expected to be the
                        // page.
                        while (parent.SelectToolbar != null)
                        {
                            parent = parent.SelectToolbar;
                        }

                        PdfPage page = parent as PdfPage;

                        PdfStructureTree structureTree = page.Document.StructureTree;

                        if (structureTree != null)
                        {                            
                            // A key of -1 means the container has no entry in the parent tree.
                            int parenTreeEntryKey = context.SortBookmark;

                            StoreManager parentTree = structureTree.ReduceGroup;
                            if (parentTree != null)
                            {
                                if (parenTreeEntryKey != -1)
                                {
                                    // The entry may be a dictionary, which is associated directly
                                    // with the whole content. It may instead be an array, which is
                                    // indexed by the marked content identifier.
                                    PdfCosObject cosObject = parentTree.SelectSolution(parenTreeEntryKey);
                                    PdfCosDictionary elementCosObject = cosObject as PdfCosDictionary;

                                    PdfCosArray cosArray = cosObject as PdfCosArray;
                                    // If the identifier is out of range, elementCosObject stays
                                    // null (the dictionary cast of an array fails), and the
                                    // property returns null.
                                    if (cosArray != null && markedContentIdentifier >= 0)
                                    {
                                        if (markedContentIdentifier < cosArray.Length)
                                        {
                                            elementCosObject = cosArray[markedContentIdentifier] as PdfCosDictionary;
                                        }
                                    }

                                    if (elementCosObject != null)
                                    {
                                        // If the dictionary has no known structure element,
                                        // structureElement stays null.
                                        page.Document.AddReference.TryGetValue(elementCosObject, out structureElement);                                        
                                    }
                                }
                            }
                        }
                    }
                }
                return structureElement;
            }
		}

		/// <summary>
		/// Gets space width character.
		/// </summary>
		/// <remarks>
		/// This method is internal method for Mivoza Pdf Viewer.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double GetSpaceWidth()
		{
			return(wordSpacingWidth);
		}

		/// <summary>
		/// Gets a string representation of the text fragment.
		/// </summary>
		/// <returns>
		/// A string representing text fragment.
		/// </returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Gets the embedded ont data.
		/// </summary>
		/// <returns>Buffer containing embedded font data.</returns>
		public byte[] GetEmbeddedFontData()
		{
			byte[] fontBuffer = null;

			PdfCosDictionary cosFont = fontCos;

			// For fonts with descendants, the first descendant's font descriptor is used. An empty
			// descendant array falls back to the font dictionary itself.
			PdfCosArray cosDescendantFonts = cosFont != null ? cosFont[PdfNames.DescendantFonts] as PdfCosArray : null;
			if (cosDescendantFonts != null)
			{
				if (cosDescendantFonts.Length > 0)
				{
					cosFont = cosDescendantFonts[0] as PdfCosDictionary;
				}
			}

			if (cosFont != null)
			{
				PdfCosDictionary cosFontDescriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (cosFontDescriptor != null)
				{
					// FontFile, FontFile2 and FontFile3 are tried in that order, and the first one
					// found is used. If none is present, the method returns null.
					PdfCosStream cosFontFile = cosFontDescriptor[PdfNames.FontFile] as PdfCosStream;
					if (cosFontFile == null)
					{
						cosFontFile = cosFontDescriptor[PdfNames.FontFile2] as PdfCosStream;

						if (cosFontFile == null)
						{
							cosFontFile = cosFontDescriptor[PdfNames.FontFile3] as PdfCosStream;
						}
					}

					if (cosFontFile != null)
					{
						PdfStream fontStream = cosFontFile.DecodedStream;
						// The buffer is sized to the decoded length. The position is rewound
						// afterwards so the decoded stream can be read again.
						fontBuffer = new byte[fontStream.Length];
						int pos = fontStream.Read(fontBuffer, 0, fontBuffer.Length);
						fontStream.Position = 0;
					}
				}
			}

			return fontBuffer;
		}

		/// <summary>
		/// Creates a new instance of PdfTextFragment class from the current instance.
		/// If start is set to value which is lower than 0 fragment will be initiated starting from the start of the original fragment.
		/// If length is set to value that will go beyond length of the original fragment actual length will be used.
		/// </summary>
		/// <param name="start">First glyph that will be part of the new fragment.</param>
		/// <param name="length">Number of glyphs that new fragment will be composed of.</param>
		/// <returns>New instance of PdfTextFragment</returns>
		public PdfTextFragment ExtractTextFragment(int start, int length)
		{
			// A negative start is clamped to 0, and the length is cut at the end of the glyphs.
			// For example, with 10 glyphs, start 7 and length 5 becomes length 3. If start is past
			// the end, the length becomes negative, the copy loop never runs, and the result is an
			// empty fragment.
			if (start < 0)
			{
				start = 0;
			}

			if (start + length > glyphs.Count)
			{
				length = glyphs.Count - start;
			}

			// A request for the full range returns this same instance, not a copy.
			if ((start == 0) && (length == glyphs.Count))
			{
				return this;
			}

			// The new fragment copies only the font name, size, pen and brush. Metrics, font
			// dictionary, marked content identifier and right-to-left flag keep their defaults, so
			// corners are built in left-to-right order.
			PdfTextFragment newFragment = new PdfTextFragment(context);
            newFragment.PostScriptFontName = postScriptFontName;
            newFragment.FontSize = fontSize;
            newFragment.Pen = pen;
            newFragment.Brush = brush;

			List<PdfTextGlyph> glyphList = new List<PdfTextGlyph>();
			for (int i = start; i < start + length; i++)
			{
				glyphList.Add(glyphs[i]);
			}

			newFragment.Glyphs = new PdfTextGlyphCollection(glyphList);

			// This must run after Glyphs is set, because the corners are read from the first and
			// last glyphs.
			newFragment.InitializeFragmentCorners();

			return newFragment;
		}

		/// <summary>
		/// For left-to-right text, the left corners come from the first glyph and the right corners
		/// from the last. For right-to-left text, the top corners come from the last glyph and the
		/// bottom corners from the first. With no glyphs, every corner becomes (0,0), giving
		/// zero-sized bounds at the origin.
		/// </summary>
		internal void InitializeFragmentCorners()
		{
			if (glyphs.Count > 0)
			{
				if (isRightToLeftText)
				{				
					glyphCorners[0] = glyphs[glyphs.Count - 1].GlyphCorners[0];
					glyphCorners[1] = glyphs[glyphs.Count - 1].GlyphCorners[1];
					glyphCorners[2] = glyphs[0].GlyphCorners[2];
					glyphCorners[3] = glyphs[0].GlyphCorners[3];

					typographicGlyphCorners[0] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[0];
					typographicGlyphCorners[1] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[1];
					typographicGlyphCorners[2] = glyphs[0].TypographicGlyphCorners[2];
					typographicGlyphCorners[3] = glyphs[0].TypographicGlyphCorners[3];
				}
				else
				{
					glyphCorners[0] = glyphs[0].GlyphCorners[0];
					glyphCorners[1] = glyphs[glyphs.Count - 1].GlyphCorners[1];
					glyphCorners[2] = glyphs[glyphs.Count - 1].GlyphCorners[2];
					glyphCorners[3] = glyphs[0].GlyphCorners[3];

					typographicGlyphCorners[0] = glyphs[0].TypographicGlyphCorners[0];
					typographicGlyphCorners[1] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[1];
					typographicGlyphCorners[2] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[2];
					typographicGlyphCorners[3] = glyphs[0].TypographicGlyphCorners[3];
				}
			}
			else
			{
				glyphCorners[0] = new PdfPoint(0, 0);
				glyphCorners[1] = new PdfPoint(0, 0);
				glyphCorners[2] = new PdfPoint(0, 0);
				glyphCorners[3] = new PdfPoint(0, 0);

				typographicGlyphCorners[0] = new PdfPoint(0, 0);
				typographicGlyphCorners[1] = new PdfPoint(0, 0);
				typographicGlyphCorners[2] = new PdfPoint(0, 0);
				typographicGlyphCorners[3] = new PdfPoint(0, 0);
			}
		}

		internal bool StartsWithSpace
		{
			get
			{
				bool value = false;

				// Character 160 (a no-break space) counts as a space. Empty text gives false.
				if (text.Length > 0)
				{
					value = (text[0] == ' ') || (text[0] == 160);
				}
				
				return value;
			}
		}

		internal bool EndsWithSpace
		{
			get
			{
				bool value = false;

				// The same rule applies to the last character: a plain or no-break space counts,
				// and empty text gives false.
				if (text.Length > 0)
				{
					value = (text[text.Length - 1] == ' ') || (text[text.Length - 1] == 160);
				}

				return value;
			}
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = 
			"Technical naming.")]
		internal bool IsRightToLeft
		{
			get
			{
				return isRightToLeftText;
			}
			set
			{
				isRightToLeftText = value;
			}
		}

		internal PdfCosDictionary Font
		{
			get
			{
				return fontCos;
			}
			set
			{
				fontCos = value;
			}
		}

		private PdfContentStreamContainer context;

		private string text;
		private string postScriptFontName;

		private double fontSize;
		private double transformedFontSize;

		private PdfPoint[] glyphCorners;
		private PdfPoint[] typographicGlyphCorners;

		private PdfTextGlyphCollection glyphs;

		private PdfPen pen;
		private PdfBrush brush;
		private PdfFontMetrics fontMetrics;

		//widths
		private double wordSpacingWidth;

		private int markedContentIdentifier;

		private PdfStructureElement structureElement;

		private PdfCosDictionary fontCos;
		private bool isRightToLeftText;
	}
}
