using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
using System;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a text fragment in a PDF document.
	/// </summary>
	public sealed class PdfTextFragment
	{
		private PdfContentStreamContainer container;
		private string text;
		private string postScriptFontName;
		private double fontSize;
		private double transformedFontSize;
		private PdfPoint[] fragmentCorners;
		private PdfPoint[] typographicFragmentCorners;
		private MivaFen.Content.PdfTextGlyphCollection glyphs;
		private PdfPen pen;
		private PdfBrush brush;
		private PdfFontMetrics fontMetrics;
		private int markedContentIdentifier;
		private MivaFen.LogicalStructure.PdfStructureElement structureElement;
		private PdfCosDictionary fontDictionary;
		private bool rightToLeft;
		private double spaceWidth;

		internal PdfTextFragment(PdfContentStreamContainer rootObject)
		{
			fragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicFragmentCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			rightToLeft = false;
			markedContentIdentifier = -1;

			container = rootObject;
		}

		/// <summary>
		/// Gets or sets the text associated with this text fragment.
		/// </summary>
		public string Text
		{
			get { return text; }
			internal set { text = value; }
		}

		/// <summary>
		/// Gets the PostScript name of the font applied to the text in this text fragment.
		/// </summary>
		public string PostScriptFontName
		{
			get { return postScriptFontName; }
			internal set { postScriptFontName = value; }
		}

		/// <summary>
		/// Gets the font name of the font applied to the text in this text fragment, suitable to display to a user.
		/// </summary>
		public string FriendlyFontName
		{
			get
			{
				string name = null;

				// Returns null when no PostScript name is set. Otherwise it trims known markers
				// from the name and appends display suffixes.
				if (postScriptFontName != null)
				{
					name = postScriptFontName;

					bool appendFirstSuffix = false;
					bool appendThirdSuffix = false;
					bool appendSecondSuffix = false;

					// These two rewrites run before the suffix tests so that those tests also see
					// the rewritten forms. The replacement here is the same string tested at the
					// first EndsWith, and the one below is the string tested at the fourth.
					if (name.IndexOf(FunctionResolver.OpenNode(623115)) != -1)
					{
						name = name.Replace(FunctionResolver.OpenNode(623115), FunctionResolver.OpenNode(623140));
					}

					if (name.IndexOf(FunctionResolver.OpenNode(623163)) != -1)
					{
						name = name.Replace(FunctionResolver.OpenNode(623163), FunctionResolver.OpenNode(623180));
					}

					// Each fixed removal count must equal the length of the string just matched by
					// EndsWith. Changing one without the other cuts the name at the wrong place.
					if (name.EndsWith(FunctionResolver.OpenNode(623140)))
					{
						appendFirstSuffix = true;
						appendThirdSuffix = true;
						// This ending sets two flags, so a single match can add two suffixes at
						// the end.
						name = name.Remove(name.Length - 11, 11);
					}

					if (name.EndsWith(FunctionResolver.OpenNode(623195)))
					{
						appendFirstSuffix = true;
						name = name.Remove(name.Length - 5, 5);
					}

					if (name.EndsWith(FunctionResolver.OpenNode(623206)))
					{
						appendSecondSuffix = true;
						name = name.Remove(name.Length - 9, 9);
					}

					if (name.EndsWith(FunctionResolver.OpenNode(623180)))
					{
						appendThirdSuffix = true;
						name = name.Remove(name.Length - 7, 7);
					}

					if (name.EndsWith(FunctionResolver.OpenNode(623225)))
					{
						name = name.Remove(name.Length - 2, 2);
					}

					if (name.EndsWith(FunctionResolver.OpenNode(623230)))
					{
						name = name.Remove(name.Length - 2, 2);
					}

					// Only the first occurrence is removed, and always exactly three characters
					// from where it starts.
					int markerIndex = name.IndexOf(FunctionResolver.OpenNode(623235));
					if (markerIndex != -1)
					{
						name = name.Remove(markerIndex, 3);
					}

					// Suffixes are appended in this fixed order, whatever order their markers were
					// found in.
					if (appendFirstSuffix)
					{
						name += FunctionResolver.OpenNode(623242);
					}

					if (appendSecondSuffix)
					{
						name += FunctionResolver.OpenNode(623253);
					}

					if (appendThirdSuffix)
					{
						name += FunctionResolver.OpenNode(623272);
					}
				}

				return name;
			}
		}

		/// <summary>
		/// Gets the size of the font applied to the text in this text fragment on the page.
		/// </summary>
		public double FontSize
		{
			get { return fontSize; }
			internal set
			{
				// Setting the size also resets the transformed size. SearchView must therefore run
				// after this setter, or its scaled value is lost.
				fontSize = value;
				transformedFontSize = fontSize;
			}
		}

		/// <summary>
		/// Gets the size of the font applied to the text in this text fragment according to the scale amount of the text rendering matrix, the CTM, and the PDF document default user space if used.
		/// </summary>
		public double TransformedFontSize
		{
			get { return transformedFontSize; }
		}

		/// <summary>
		/// Glyph widths are in thousandths of the font size. For example, a scaled size of 12 and a
		/// space glyph width of 250 give 12 * 250 / 1000 = 3. Until this runs, the space width
		/// stays 0.
		/// </summary>
		internal void SearchView(double scaledFontSize, double spaceGlyphWidth)
		{
			transformedFontSize = scaledFontSize;
			spaceWidth = scaledFontSize * spaceGlyphWidth / 1000;
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextFragment object as it appears on the page. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] FragmentCorners
		{
			get { return fragmentCorners; }
			internal set { fragmentCorners = value; }
		}

		/// <summary>
		/// Gets an array of points outlining a path that surrounds the text associated with this PdfTextFragment object as it appears on the page, using the typographic values. This array is laid out in the form [(x1, y1), (x2, y2), (x3, y3), (x4, y4)].
		/// </summary>
		public PdfPoint[] TypographicFragmentCorners
		{
			get { return typographicFragmentCorners; }
			internal set { typographicFragmentCorners = value; }
		}

		/// <summary>
		/// Gets a PdfVisualRectangle object that represents the bounds of the text in this fragment as it appears on the page.
		/// The bounds are calculated using a rectilinear path that surrounds the text fragment.
		/// </summary>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				PdfVisualRectangle bounds = null;

				// The axis-aligned box spans the minimum and maximum of all four corners, so
				// rotated text gets an enclosing rectangle. For example, corners (10,20), (50,30),
				// (45,60) and (5,50) give x = 5, y = 20, width 45 and height 40. It is null only
				// when no corner array is set.
				if (fragmentCorners != null)
				{
					PdfPoint first = fragmentCorners[0];
					PdfPoint fourth = fragmentCorners[3];
					PdfPoint second = fragmentCorners[1];
					PdfPoint third = fragmentCorners[2];

					double minX = Math.Min(Math.Min(first.X, second.X), Math.Min(third.X, fourth.X));
					double minY = Math.Min(Math.Min(first.Y, second.Y), Math.Min(third.Y, fourth.Y));
					double maxX = Math.Max(Math.Max(first.X, second.X), Math.Max(third.X, fourth.X));
					double maxY = Math.Max(Math.Max(first.Y, second.Y), Math.Max(third.Y, fourth.Y));

					bounds = new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
				}

				return bounds;
			}
		}

		/// <summary>
		/// Gets a PdfVisualRectangle object that represents the bounds of the text in this fragment as it appears on the page using the typographic corners values, if they are available.
		/// The bounds are calculated using a rectilinear path that surrounds the text fragment.
		/// </summary>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				PdfVisualRectangle bounds = null;

				// Same min/max box as VisualBounds, built from the typographic corners.
				if (typographicFragmentCorners != null)
				{
					PdfPoint first = typographicFragmentCorners[0];
					PdfPoint fourth = typographicFragmentCorners[3];
					PdfPoint second = typographicFragmentCorners[1];
					PdfPoint third = typographicFragmentCorners[2];

					double minX = Math.Min(Math.Min(first.X, second.X), Math.Min(third.X, fourth.X));
					double minY = Math.Min(Math.Min(first.Y, second.Y), Math.Min(third.Y, fourth.Y));
					double maxX = Math.Max(Math.Max(first.X, second.X), Math.Max(third.X, fourth.X));
					double maxY = Math.Max(Math.Max(first.Y, second.Y), Math.Max(third.Y, fourth.Y));

					bounds = new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
				}

				return bounds;
			}
		}

		/// <summary>
		/// Gets the glyphs associated with this text fragment.
		/// </summary>
		public MivaFen.Content.PdfTextGlyphCollection Glyphs
		{
			get { return glyphs; }
			internal set
			{
				// Assigning glyphs rebuilds Text from the glyph texts in order. Any text set
				// earlier is replaced.
				glyphs = value;

				System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();
				for (int i = 0; i < glyphs.Count; i++)
				{
					textBuilder.Append(glyphs[i].Text);
				}

				text = textBuilder.ToString();
			}
		}

		/// <summary>
		/// Gets the pen in effect when this text fragment appears on the page.
		/// </summary>
		public PdfPen Pen
		{
			get { return pen; }
			internal set { pen = value; }
		}

		/// <summary>
		/// Gets the brush in effect when this text fragment appears on the page.
		/// </summary>
		public PdfBrush Brush
		{
			get { return brush; }
			internal set { brush = value; }
		}

		/// <summary>
		/// Gets the loaded metrics for the font applied to the text in this text fragment on the page.
		/// </summary>
		public PdfFontMetrics FontMetrics
		{
			get { return fontMetrics; }
			internal set { fontMetrics = value; }
		}

		/// <summary>
		/// Gets or sets the identifier for the logical structure element to which this fragment's content is a member.
		/// </summary>
		public int MarkedContentIdentifier
		{
			get { return markedContentIdentifier; }
			internal set { markedContentIdentifier = value; }
		}

		/// <summary>
		/// Gets the logical structure element to which this fragment's content is a member.
		/// The logical structure element is available only if document's logical structure tree is accessible, the MCID value is valid and the document allows copying.
		/// </summary>
		public MivaFen.LogicalStructure.PdfStructureElement StructureElement
		{
			get
			{
				// A found element is cached. While the lookup yields null, it is retried on every
				// call.
				if (structureElement == null && container != null)
				{
					PdfContentStreamContainer root = container;
					// Walks up to the topmost container, which is expected to be the page that
					// holds the document.
					while (root.SortProject != null)
					{
						root = root.SortProject;
					}

					PdfPage page = root as PdfPage;

					MivaFen.LogicalStructure.PdfStructureTree structureTree = page.Document.StructureTree;
					if (structureTree != null)
					{
						// A key of -1 means the container has no entry to look up.
						int parentKey = container.NavigateToolbar;
						TeltanexEventArgs parentTree = structureTree.SplitTextFile;

						if (parentTree != null && parentKey != -1)
						{
							PdfCosObject parentEntry = parentTree.QuoteSolution(parentKey);

							PdfCosDictionary elementDictionary = parentEntry as PdfCosDictionary;
							// The entry is either one dictionary for the whole container or an
							// array indexed by the marked-content identifier. An identifier of -1
							// or one past the array's end leaves elementDictionary null.
							PdfCosArray entryArray = parentEntry as PdfCosArray;
							if (entryArray != null && markedContentIdentifier >= 0)
							{
								if (markedContentIdentifier < entryArray.Length)
								{
									elementDictionary = entryArray[markedContentIdentifier] as PdfCosDictionary;
								}
							}

							if (elementDictionary != null)
							{
								// If the dictionary has no mapped element, TryGetValue leaves
								// structureElement null.
								page.Document.DeleteMemory.TryGetValue(elementDictionary, out structureElement);
							}
						}
					}
				}

				return structureElement;
			}
		}

		internal PdfCosDictionary AttachAspect
		{
			get { return fontDictionary; }
			set { fontDictionary = value; }
		}

		internal bool SplitTeltanex
		{
			get { return rightToLeft; }
			set { rightToLeft = value; }
		}

		/// <summary>
		/// Internal method.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double GetSpaceWidth()
		{
			return spaceWidth;
		}

		/// <summary>
		/// Returns the text associated with this text fragment.
		/// </summary>
		/// <returns>Text in this text fragment.</returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Gets the font program associated with this text fragment.
		/// </summary>
		/// <returns>Font program associated with this text fragment if it exists, null otherwise.</returns>
		public byte[] GetEmbeddedFontData()
		{
			byte[] fontData = null;

			PdfCosDictionary currentFont = fontDictionary;
			// When the font has descendant fonts, its descriptor is taken from the first
			// descendant instead of the font dictionary itself.
			PdfCosArray descendantFonts = currentFont != null ? currentFont[PdfNames.DescendantFonts] as PdfCosArray : null;
			if (descendantFonts != null)
			{
				if (descendantFonts.Length > 0)
				{
					currentFont = descendantFonts[0] as PdfCosDictionary;
				}
			}

			if (currentFont != null)
			{
				PdfCosDictionary fontDescriptor = currentFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (fontDescriptor != null)
				{
					// The first of FontFile, FontFile2 and FontFile3 present wins, checked in that
					// order. Null is returned when none is a stream.
					PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
					if (fontFile == null)
					{
						fontFile = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
						if (fontFile == null)
						{
							fontFile = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
						}
					}

					if (fontFile != null)
					{
						PdfStream decodedStream = fontFile.DecodedStream;

						fontData = new byte[decodedStream.Length];
						decodedStream.Read(fontData, 0, fontData.Length);
						// The stream is rewound so that later readers of the same decoded stream
						// start at its beginning.
						decodedStream.Position = 0;
					}
				}
			}

			return fontData;
		}

		/// <summary>
		/// Extracts a new text fragment that covers the entire or a portion of this text fragment.
		/// </summary>
		/// <param name="start">Starting index of new text fragment.</param>
		/// <param name="length">Character length of new text fragment.</param>
		/// <returns>Text fragment that only covers the text specified by the start and length parameters.</returns>
		public PdfTextFragment ExtractTextFragment(int start, int length)
		{
			// A negative start is clamped to 0, and a length running past the end is cut to the
			// remaining glyphs.
			if (start < 0)
			{
				start = 0;
			}

			if (start + length > glyphs.Count)
			{
				length = glyphs.Count - start;
			}

			// Asking for the whole range returns this same instance, not a new fragment.
			if (start == 0)
			{
				if (length == glyphs.Count)
				{
					return this;
				}
			}

			PdfTextFragment fragment = new PdfTextFragment(container);

			// Only font name, size, direction, pen, brush and glyphs are passed on. The direction
			// flag is copied, so corners are laid out in this fragment's direction.
			fragment.SplitTeltanex = rightToLeft;
			fragment.PostScriptFontName = postScriptFontName;
			fragment.FontSize = fontSize;

			fragment.Pen = pen;
			fragment.Brush = brush;

			System.Collections.Generic.List<PdfTextGlyph> fragmentGlyphs = new System.Collections.Generic.List<PdfTextGlyph>();

			for (int i = start; i < (start + length); i++)
			{
				fragmentGlyphs.Add(glyphs[i]);
			}

			// The order matters: Glyphs must be assigned before PrintCommand, which reads them to
			// place the corners.
			fragment.Glyphs = new PdfTextGlyphCollection(fragmentGlyphs);

			fragment.PrintCommand();

			return fragment;
		}

		/// <summary>
		/// Sets the fragment corners from the outer glyphs. Left to right, corners 0 and 3 come
		/// from the first glyph and 1 and 2 from the last; right to left, the roles swap. With no
		/// glyphs, every corner becomes (0,0). The existing corner arrays are written into, not
		/// replaced.
		/// </summary>
		internal void PrintCommand()
		{
			if (glyphs.Count > 0)
			{
				if (rightToLeft == true)
				{
					fragmentCorners[0] = glyphs[glyphs.Count - 1].GlyphCorners[0];
					fragmentCorners[1] = glyphs[glyphs.Count - 1].GlyphCorners[1];
					fragmentCorners[2] = glyphs[0].GlyphCorners[2];
					fragmentCorners[3] = glyphs[0].GlyphCorners[3];

					typographicFragmentCorners[0] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[0];
					typographicFragmentCorners[1] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[1];
					typographicFragmentCorners[2] = glyphs[0].TypographicGlyphCorners[2];
					typographicFragmentCorners[3] = glyphs[0].TypographicGlyphCorners[3];
				}
				else
				{
					fragmentCorners[0] = glyphs[0].GlyphCorners[0];
					fragmentCorners[1] = glyphs[glyphs.Count - 1].GlyphCorners[1];
					fragmentCorners[2] = glyphs[glyphs.Count - 1].GlyphCorners[2];
					fragmentCorners[3] = glyphs[0].GlyphCorners[3];

					typographicFragmentCorners[0] = glyphs[0].TypographicGlyphCorners[0];
					typographicFragmentCorners[1] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[1];
					typographicFragmentCorners[2] = glyphs[glyphs.Count - 1].TypographicGlyphCorners[2];
					typographicFragmentCorners[3] = glyphs[0].TypographicGlyphCorners[3];
				}
			}
			else
			{
				fragmentCorners[0] = new PdfPoint(0, 0);
				fragmentCorners[1] = new PdfPoint(0, 0);
				fragmentCorners[2] = new PdfPoint(0, 0);
				fragmentCorners[3] = new PdfPoint(0, 0);

				typographicFragmentCorners[0] = new PdfPoint(0, 0);
				typographicFragmentCorners[1] = new PdfPoint(0, 0);
				typographicFragmentCorners[2] = new PdfPoint(0, 0);
				typographicFragmentCorners[3] = new PdfPoint(0, 0);
			}
		}

		/// <summary>
		/// True when the text starts with a space (U+0020) or a no-break space (U+00A0). False for
		/// empty text.
		/// </summary>
		internal bool SortCommand
		{
			get
			{
				bool result = false;

				if (text.Length > 0)
				{
					result = (text[0] == 0x20 || text[0] == 0xA0);
				}

				return result;
			}
		}

		/// <summary>
		/// Same test as SortCommand, applied to the last character.
		/// </summary>
		internal bool EditFunction
		{
			get
			{
				bool result = false;

				if (text.Length > 0)
				{
					result = (text[text.Length - 1] == 0x20 || text[text.Length - 1] == 0xA0);
				}

				return result;
			}
		}
	}
}
