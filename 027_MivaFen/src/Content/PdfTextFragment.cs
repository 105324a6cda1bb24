using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Mono;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a collection of characters with common attributes that share the same font, size and color. 
	/// </summary>
	public sealed class PdfTextFragment
	{
		/// <summary>
		/// Optional parent container; StructureElement returns null without it.
		/// </summary>
		private PdfContentStreamContainer contentStreamContainer;
		private string text;
		private string postScriptFontName;
		private double fontSize;
		private double transformedFontSize;
		private PdfPoint[] fragmentCorners;
		private PdfPoint[] typographicFragmentCorners;
		private PdfTextGlyphCollection glyphs;
		private PdfPen pen;
		private PdfBrush brush;
		private PdfFontMetrics fontMetrics;
		/// <summary>
		/// -1 means no marked content identifier; StructureElement then never indexes into a
		/// parent-tree array.
		/// </summary>
		private int markedContentIdentifier;
		private PdfStructureElement structureElement;
		private PdfCosDictionary fontDictionary;
		private bool isReversed;
		private double spaceWidth;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextFragment"/> class
		/// </summary>
		internal PdfTextFragment(PdfContentStreamContainer contentStreamContainer)
		{
			// Four corners, in the same order as each glyph's GlyphCorners. ExitActivity
			// overwrites them from the first and last glyphs.
			fragmentCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			typographicFragmentCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			isReversed = false;

			this.contentStreamContainer = contentStreamContainer;
			markedContentIdentifier = -1;
		}

		/// <summary>
		/// Gets the text within the text fragment.
		/// </summary>
		/// <value>The text within the text fragment.</value>
		public string Text
		{
			get { return text; }
			internal set { text = value; }
		}

		/// <summary>
		/// Gets the font name.
		/// </summary>
		/// <value>The font name.</value>
		public string PostScriptFontName
		{
			get { return postScriptFontName; }
			internal set { postScriptFontName = value; }
		}

		/// <summary>
		/// Gets the friendly font name.
		/// </summary>
		/// <value>The friendly font name.</value>
		public string FriendlyFontName
		{
			get
			{
				// Returns null when there is no PostScript name. Otherwise it strips style
				// suffixes, then appends words for the flags found.
				string friendlyFontName = null;

				if (postScriptFontName != null)
				{
					friendlyFontName = postScriptFontName;

					bool bold = false;
					bool italic = false;
					bool oblique = false;

					// The two replacements run before the EndsWith checks so those checks see the
					// rewritten suffixes.
					if (friendlyFontName.IndexOf(ClientSettings.CloneDirectory(130404)) != -1)
						friendlyFontName = friendlyFontName.Replace(ClientSettings.CloneDirectory(130404), ClientSettings.CloneDirectory(130358));

					if (friendlyFontName.IndexOf(ClientSettings.CloneDirectory(130481)) != -1)
						friendlyFontName = friendlyFontName.Replace(ClientSettings.CloneDirectory(130481), ClientSettings.CloneDirectory(130451));

					// Each Remove count must equal the length of the suffix just matched. Changing
					// a suffix string without its count removes the wrong characters.
					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(130358)))
					{
						bold = true;
						italic = true;
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 11, 11);
					}

					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(130429)))
					{
						bold = true;
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 5, 5);
					}

					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(622877)))
					{
						oblique = true;
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 9, 9);
					}

					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(130451)))
					{
						italic = true;
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 7, 7);
					}

					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(622896)))
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);

					if (friendlyFontName.EndsWith(ClientSettings.CloneDirectory(622901)))
						friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);

					// Removes only the first match, and always exactly 3 characters.
					int tIndex = friendlyFontName.IndexOf(ClientSettings.CloneDirectory(622906));
					if (tIndex != -1)
						friendlyFontName = friendlyFontName.Remove(tIndex, 3);

					// Style words are appended in a fixed order: bold, then oblique, then italic.
					if (bold)
						friendlyFontName += ClientSettings.CloneDirectory(622913);

					if (oblique)
						friendlyFontName += ClientSettings.CloneDirectory(622924);

					if (italic)
						friendlyFontName += ClientSettings.CloneDirectory(622943);
				}

				return friendlyFontName;
			}
		}

		/// <summary>
		/// Gets the font size.
		/// </summary>
		/// <value>The font size.</value>
		public double FontSize
		{
			get { return fontSize; }
			internal set
			{
				// Resets the transformed size, so FindPlugin must run after this setter or its
				// value is lost.
				fontSize = value;
				this.transformedFontSize = this.fontSize;
			}
		}
		public double TransformedFontSize
		{
			get { return this.transformedFontSize; }
		}

		/// <summary>
		/// Example: x = 12 and y = 250 give a space width of 12 * 250 / 1000 = 3.0.
		/// </summary>
		internal void FindPlugin(double x, double y)
		{
			this.transformedFontSize = x;
			this.spaceWidth = x * y / 1000.0;
		}

		/// <summary>
		/// Gets the 4 text fragment corners in the user space of the page.
		/// </summary>
		/// <value>The text fragment corners.</value>
		public PdfPoint[] FragmentCorners
		{
			get { return fragmentCorners; }
			internal set { fragmentCorners = value; }
		}

		public PdfPoint[] TypographicFragmentCorners
		{
			get { return typographicFragmentCorners; }
			internal set { typographicFragmentCorners = value; }
		}

		/// <summary>
		/// Gets the bounding rectangle on the PDF page in visual coordinates.
		/// </summary>
		/// <value>The bounding rectangle on the PDF page in visual coordinates.</value>
		public PdfVisualRectangle VisualBounds
		{
			get
			{
				// Axis-aligned box around all four corners, so a rotated fragment gives a box
				// larger than the glyphs.
				PdfVisualRectangle result = null;

				if (fragmentCorners != null)
				{
					PdfPoint p0 = fragmentCorners[0];
					PdfPoint p3 = fragmentCorners[3];
					PdfPoint p1 = fragmentCorners[1];
					PdfPoint p2 = fragmentCorners[2];

					double left = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
					double bottom = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
					double right = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
					double top = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

					result = new PdfVisualRectangle(left, bottom, right - left, top - bottom);
				}

				return result;
			}
		}

		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
				PdfVisualRectangle result = null;

				if (typographicFragmentCorners != null)
				{
					PdfPoint p0 = typographicFragmentCorners[0];
					PdfPoint p3 = typographicFragmentCorners[3];
					PdfPoint p1 = typographicFragmentCorners[1];
					PdfPoint p2 = typographicFragmentCorners[2];

					double left = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
					double bottom = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
					double right = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
					double top = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

					result = new PdfVisualRectangle(left, bottom, right - left, top - bottom);
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the collection of text glyphs.
		/// </summary>
		/// <value>The collection of text glyphs</value>
		public PdfTextGlyphCollection Glyphs
		{
			get { return glyphs; }
			// Rebuilds Text by concatenating glyph texts in order. A null collection throws here.
			internal set
			{
				glyphs = value;
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < glyphs.Count; i++)
				{
					sb.Append(glyphs[i].Text);
				}
				this.text = sb.ToString();
			}
		}

		/// <summary>
		/// Gets the pen used to stroke the text.
		/// </summary>
		/// <value>The pen used to stroke the text.</value>
		public PdfPen Pen
		{
			get { return pen; }
			internal set { pen = value; }
		}

		/// <summary>
		/// Gets the brush used to fill the text.
		/// </summary>
		/// <value>The brush used to fill the text.</value>
		public PdfBrush Brush
		{
			get { return brush; }
			internal set { brush = value; }
		}

		/// <summary>
		/// Gets the font metrics.
		/// </summary>
		/// <value>The font metrics.</value>
		public PdfFontMetrics FontMetrics
		{
			get { return fontMetrics; }
			internal set { fontMetrics = value; }
		}

		/// <summary>
		/// Gets the marked content identifier.
		/// </summary>
		/// <value>The marked content identifier.</value>
		public int MarkedContentIdentifier
		{
			get { return markedContentIdentifier; }
			internal set { markedContentIdentifier = value; }
		}

		/// <summary>
		/// Gets the structure element associated with <see cref="MivaFen.Content.PdfTextFragment"/>.
		/// </summary>
		/// <value>The structure element associated with <see cref="MivaFen.Content.PdfTextFragment"/>.</value>
		public PdfStructureElement StructureElement
		{
			get
			{
				// The result is cached only once found. A null result is looked up again on every
				// read.
				if (structureElement == null)
				{
					if (contentStreamContainer != null)
					{
						PdfContentStreamContainer csc = contentStreamContainer;
						// Walks to the outermost container, which is expected to be a page.
						while (csc.ResolveDisk != null)
						{
							csc = csc.ResolveDisk;
						}

						PdfPage page = csc as PdfPage;
						PdfStructureTree structureTree = page.Document.StructureTree;
						if (structureTree != null)
						{
							int parentTreeKey = contentStreamContainer.AddWindow;
							Partition pnt = structureTree.UncheckNode;
							if (pnt != null && parentTreeKey != -1)
							{
								PdfCosObject parent = pnt.AddOutline(parentTreeKey);

								PdfCosDictionary structElemRef = parent as PdfCosDictionary;
								PdfCosArray structElemRefArr = parent as PdfCosArray;
								// A parent-tree array entry is indexed by this fragment's marked
								// content identifier. An out-of-range or -1 identifier leaves the
								// reference null.
								if (structElemRefArr != null)
								{
									if (markedContentIdentifier >= 0 && markedContentIdentifier < structElemRefArr.Length)
										structElemRef = structElemRefArr[markedContentIdentifier] as PdfCosDictionary;
								}

								if (structElemRef != null)
									page.Document.SplitSymbol.TryGetValue(structElemRef, out structureElement);
							}
						}
					}
				}

				return structureElement;
			}
		}

		internal PdfCosDictionary DisableDevice
		{
			get { return fontDictionary; }
			set { fontDictionary = value; }
		}

		internal bool NavigateLine
		{
			get { return isReversed; }
			set { isReversed = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double GetSpaceWidth()
		{
			return this.spaceWidth;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this PdfTextFragment.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this PdfTextFragment.</returns>
		public override string ToString()
		{
			return text;
		}

		/// <summary>
		/// Gets the embedded font data. If font is not embedded returns <c>null</c>.
		/// </summary>
		/// <returns>The embedded font data.</returns>
		public byte[] GetEmbeddedFontData()
		{
			byte[] result = null;

			// For fonts with DescendantFonts, the first descendant's descriptor is used.
			PdfCosDictionary cfDictionary = fontDictionary;
			PdfCosArray dfArray = cfDictionary != null ? cfDictionary[PdfNames.DescendantFonts] as PdfCosArray : null;
			if (dfArray != null)
				if (dfArray.Length > 0)
					cfDictionary = dfArray[0] as PdfCosDictionary;

			if (cfDictionary != null)
			{
				PdfCosDictionary fdDictionary = cfDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
				if (fdDictionary != null)
				{
					// FontFile wins over FontFile2, and FontFile2 over FontFile3. The first stream
					// present is returned.
					PdfCosStream ffStream = fdDictionary[PdfNames.FontFile] as PdfCosStream;
					if (ffStream == null)
					{
						ffStream = fdDictionary[PdfNames.FontFile2] as PdfCosStream;
						if (ffStream == null)
						{
							ffStream = fdDictionary[PdfNames.FontFile3] as PdfCosStream;
						}
					}

					if (ffStream != null)
					{
						PdfStream stream = ffStream.DecodedStream;
						result = new byte[stream.Length];
						stream.Read(result, 0, result.Length);
						// Rewinds so the next reader of the decoded stream starts from the
						// beginning.
						stream.Position = 0;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Extracts the fragment portion.
		/// </summary>
		/// <param name="start">The start index of glyph.</param>
		/// <param name="length">The length of glyphs.</param>
		/// <returns>Extracted text fragment.</returns>
		public PdfTextFragment ExtractTextFragment(int start, int length)
		{
			// A negative start becomes 0, and length is trimmed to the glyphs left. Example: with
			// 10 glyphs, start 8 and length 5 give length 2.
			if (start < 0)
				start = 0;

			if (start + length > glyphs.Count)
				length = glyphs.Count - start;

			// The whole range returns this instance, not a copy.
			if (start == 0 && length == glyphs.Count)
				return this;

			// Only the font name, size, font dictionary, pen, brush, reversed flag and the chosen
			// glyphs carry over to the new fragment.
			PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
			fragment.PostScriptFontName = postScriptFontName;
			fragment.FontSize = fontSize;
			fragment.DisableDevice = fontDictionary;
			fragment.Pen = pen;
			fragment.Brush = brush;
			fragment.NavigateLine = isReversed;

			List<PdfTextGlyph> list = new List<PdfTextGlyph>();
			for (int i = start; i < start + length; i++)
				list.Add(glyphs[i]);

			fragment.Glyphs = new PdfTextGlyphCollection(list);

			fragment.ExitActivity();

			return fragment;
		}

		/// <summary>
		/// Recomputes the fragment corners from the first and last glyphs. When reversed, corners 0
		/// and 1 come from the last glyph.
		/// </summary>
		internal void ExitActivity()
		{
			if (glyphs.Count > 0)
			{
				if (this.isReversed)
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
				// An empty fragment gets all corners at the origin.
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
		/// True when the text starts with a space or a no-break space. Empty text gives false.
		/// </summary>
		internal bool CloneReference
		{
			get
			{
				bool result = false;

				if (text.Length > 0)
				{
					result = text[0] == 0x0020 || text[0] == 0x00A0;
				}

				return result;
			}
		}

		/// <summary>
		/// True when the text ends with a space or a no-break space. Empty text gives false.
		/// </summary>
		internal bool TestAction
		{
			get
			{
				bool result = false;

				if (text.Length > 0)
				{
					result = text[text.Length - 1] == 0x0020 || text[text.Length - 1] == 0x00A0;
				}

				return result;
			}
		}
	}

	public class PdfTextFragmentCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextFragment>
	{
		public PdfTextFragmentCollection(IList<PdfTextFragment> fragments) : base(fragments)
		{
		}
	}
}
