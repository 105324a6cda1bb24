using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using MivaFen.Core.Cos;
using System.Text.RegularExpressions;
using MivaFen.Core;
using MivaFen.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Transforms;
using MivaFen.Graphics.Operators;
using MivaFen.Win;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a PDF content data extractor.
	/// </summary>
	public class PdfContentExtractor
	{
		/// <summary>
		/// Shared by all extraction calls on this instance; each call that takes a context replaces
		/// it.
		/// </summary>
		private byte[] cacheBuffer;
		private PdfPage pdfPage;

		internal const double DefaultBlockSize = 128d;

		private PdfEncodingCollection extractionEncodings;

		/// <summary>
		/// Fraction of the font size that a vertical shift must exceed to count as a new line.
		/// </summary>
		private double wordSeparatorRatio = 0.3;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfContentExtractor"/> class.
		/// </summary>
		/// <param name="page">Page to extract content from.</param>
		public PdfContentExtractor(PdfPage page)
		{
			this.pdfPage = page;
			this.extractionEncodings = new PdfEncodingCollection();
		}

		/// <summary>
		/// Gets a collection of encodings that can be used by <see cref="PdfContentExtractor"/> to decode and encode PDF content stream text.
		/// <para/>
		/// This property is used when there are no encodings available in content stream fonts for text decoding and encoding.
		/// </summary>
		public PdfEncodingCollection Encodings
		{
			get
			{
				return this.extractionEncodings;
			}
		}

		/// <summary>
		/// Extracts a list of color spaces used to paint page content.
		/// </summary>
		/// <returns>A color space collection.</returns>
		public PdfColorSpaceCollection ExtractColorSpaces()
		{
			List<PdfColorSpace> lColorSpaces = new List<PdfColorSpace>();
			HashSet<PdfCosDictionary> lVisitedXfaFormObjects = new HashSet<PdfCosDictionary>();

			PdfCosDictionary resources = this.pdfPage.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				this.ExtractColorSpaces(resources, lColorSpaces, lVisitedXfaFormObjects);
			}

			return new PdfColorSpaceCollection(lColorSpaces);
		}

		private void ExtractColorSpaces(PdfCosDictionary resources, List<PdfColorSpace> colorSpaces, HashSet<PdfCosDictionary> visitedXfaFormObjects)
		{
			PdfCosDictionary colorSpacesDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpacesDictionary != null)
			{
				foreach (string colorSpaceName in colorSpacesDictionary.Keys)
				{
					PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpacesDictionary[colorSpaceName]);
					colorSpaces.Add(colorSpace);
				}
			}

			PdfCosDictionary xobjectsDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xobjectsDictionary != null)
			{
				foreach (string formXObjectName in xobjectsDictionary.Keys)
				{
					PdfCosDictionary formXObject = xobjectsDictionary[formXObjectName] as PdfCosDictionary;
					if (formXObject != null)
					{
						// Only form XObjects have nested resources to scan, so image XObjects are
						// skipped here.
						if (formXObject.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
						{
							// Reassigning the parameter does not affect the loop, which enumerates
							// the dictionary fetched above.
							resources = formXObject[PdfNames.Resources] as PdfCosDictionary;
							if (resources != null)
							{
								// The visited set stops the recursion when form XObjects refer to
								// each other or to themselves; each form's resources are scanned
								// at most once per call.
								if (!visitedXfaFormObjects.Contains(formXObject))
								{
									bool added = visitedXfaFormObjects.Add(formXObject);

									this.ExtractColorSpaces(resources, colorSpaces, visitedXfaFormObjects);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts a list of visual objects used to paint page content.
		/// </summary>
		/// <param name="includeImageData">If set to <c>true</c>, image data is included in the extracted visual objects.</param>
		/// <returns>A visual object collection.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
		{
			return this.ExtractVisualObjects(includeImageData, false);
		}

		/// <summary>
		/// Extracts a list of visual objects used to paint page content.
		/// </summary>
		/// <param name="includeImageData">If set to <c>true</c> image data is included in the extracted visual objects.</param>
		/// <param name="keepGraphicContainers">If set to <c>true</c> then include graphic containers in the result.</param>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
		{
			return this.ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts a list of visual objects used to paint page content.
		/// </summary>
		/// <param name="includeImageData">If set to <c>true</c> image data is included in the extracted visual objects.</param>
		/// <param name="keepGraphicContainers">If set to <c>true</c> then include graphic containera in the result.</param>
		/// <param name="context">Content extraction context.</param>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			// The context's buffer replaces any buffer held from an earlier call.
			this.cacheBuffer = context.CacheBuffer;

			PdfVisualObjectCollection result = new PdfVisualObjectCollection(new List<PdfVisualObject>());
			PdfCosArray contentArray = this.pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contentArray != null)
			{
				DocumentBin vos = new DocumentBin(this.pdfPage, -1, this.cacheBuffer);
				context.VisualExtractionContext.ContentStreamContainer = this.pdfPage.ContentStreamContainer;
				context.VisualExtractionContext.Encodings = this.extractionEncodings;
				context.VisualExtractionContext.IncludeImageData = includeImageData;
				context.VisualExtractionContext.KeepGraphicContainers = keepGraphicContainers;
				context.VisualExtractionContext.TextExtractionContext = context.TextExtractionContext;
				vos.Context = context.VisualExtractionContext;
				PdfBlockStream contentStream = new PdfBlockStream();
				for (int i = 0; i < contentArray.Length; ++i)
				{
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						stream.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte(0x0a); // add line feed at stream end to separate one stream from another
					}
				}

				// The parser reads from the current position, so the joined stream is rewound
				// after writing.
				contentStream.Position = 0;

				// All content streams are parsed as one, because an operator sequence may be split
				// across stream boundaries.
				vos.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
				this.TransformVisualObjects(vos.VisualObjects);
				result = new PdfVisualObjectCollection(vos.VisualObjects);
			}

			return result;
		}

		// transforms visual object corners into page coordinates.
		private void TransformVisualObjects(IList<PdfVisualObject> visualObjects)
		{
			for (int visualObjectIndex = 0; visualObjectIndex < visualObjects.Count; ++visualObjectIndex)
			{
				if (visualObjects[visualObjectIndex].Type == PdfVisualObjectType.Image)
				{
					PdfImageVisualObject imageVisualObject = visualObjects[visualObjectIndex] as PdfImageVisualObject;
					for (int j = 0; j < imageVisualObject.Image.ImageCorners.Length; ++j)
					{
						// Corners are replaced in place, so each object must be transformed
						// exactly once.
						imageVisualObject.Image.ImageCorners[j] = PageTransform.TransformPoint(imageVisualObject.Image.ImageCorners[j], this.pdfPage);
					}
				}
				else if (visualObjects[visualObjectIndex].Type == PdfVisualObjectType.FormXObject)
				{
					PdfFormXObjectVisualObject formXObjectVisualObject = visualObjects[visualObjectIndex] as PdfFormXObjectVisualObject;
					for (int j = 0; j < formXObjectVisualObject.FormXObjectCorners.Length; ++j)
					{
						formXObjectVisualObject.FormXObjectCorners[j] = PageTransform.TransformPoint(formXObjectVisualObject.FormXObjectCorners[j], this.pdfPage);
					}

					// Nested objects of a form are handled by recursion so that every level
					// reaches page coordinates.
					this.TransformVisualObjects(formXObjectVisualObject.VisualObjects);
				}
				else if (visualObjects[visualObjectIndex].Type == PdfVisualObjectType.Text)
				{
					PdfTextFragment textFragment = (visualObjects[visualObjectIndex] as PdfTextVisualObject).TextFragment;

					for (int i = 0; i < textFragment.Glyphs.Count; ++i)
					{
						PdfTextGlyph textGlyph = textFragment.Glyphs[i];
						for (int j = 0; j < textGlyph.GlyphCorners.Length; ++j)
						{
							textGlyph.GlyphCorners[j] = PageTransform.TransformPoint(textGlyph.GlyphCorners[j], this.pdfPage);
						}
					}

					// A fragment with no glyphs keeps its corners unchanged.
					if (textFragment.Glyphs.Count > 0)
					{
						// Fragment corners come from the outer glyphs: corners 0 and 3 from the
						// first glyph, 1 and 2 from the last.
						textFragment.FragmentCorners[0] = textFragment.Glyphs[0].GlyphCorners[0];
						textFragment.FragmentCorners[1] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].GlyphCorners[1];
						textFragment.FragmentCorners[2] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].GlyphCorners[2];
						textFragment.FragmentCorners[3] = textFragment.Glyphs[0].GlyphCorners[3];
					}
				}
				else if (visualObjects[visualObjectIndex].Type == PdfVisualObjectType.Path)
				{
					PdfPathVisualObject p = visualObjects[visualObjectIndex] as PdfPathVisualObject;
					for (int i = 0; i < p.PathItems.Count; ++i)
					{
						if (p.PathItems[i].Points != null)
						{
							for (int j = 0; j < p.PathItems[i].Points.Length; ++j)
							{
								p.PathItems[i].Points[j] = PageTransform.TransformPoint(p.PathItems[i].Points[j], this.pdfPage);
							}
						}

						// After rotation the two rectangle points can swap sides, so they are set
						// back to lower-left and upper-right by min and max.
						if (p.PathItems[i].Type == PdfPathItemType.Rectangle)
						{
							PdfPoint lowerLeft = new PdfPoint(Math.Min(p.PathItems[i].Points[0].X, p.PathItems[i].Points[1].X), Math.Min(p.PathItems[i].Points[0].Y, p.PathItems[i].Points[1].Y));
							PdfPoint topRight = new PdfPoint(Math.Max(p.PathItems[i].Points[0].X, p.PathItems[i].Points[1].X), Math.Max(p.PathItems[i].Points[0].Y, p.PathItems[i].Points[1].Y));
							p.PathItems[i].Points[0] = lowerLeft;
							p.PathItems[i].Points[1] = topRight;
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts a list of images used to paint page content.
		/// </summary>
		/// <param name="includeImageData">if set to <c>true</c> image data is included in the extracted images.</param>
		/// <returns>A visual image collection.</returns>
		public PdfVisualImageCollection ExtractImages(bool includeImageData)
		{
			// A 1 MB buffer is made only when no earlier call has set one; after that the buffer
			// is reused.
			if (this.cacheBuffer == null)
			{
				this.cacheBuffer = new byte[1024 * 1024];
			}

			PdfVisualImageCollection result = new PdfVisualImageCollection(new List<PdfVisualImage>());
			PdfCosArray contentArray = this.pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contentArray != null)
			{
				ImageBin ibs = new ImageBin(this.pdfPage, this.cacheBuffer);
				ibs.IncludeImageData = includeImageData;
				ibs.Context = this.pdfPage.ContentStreamContainer;
				for (int i = 0; i < contentArray.Length; ++i)
				{
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						// Here each stream is parsed on its own, and the end of parsing is handled
						// once all streams are done.
						ibs.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				ibs.HandleEndParsing();


				for (int visualObjectIndex = 0; visualObjectIndex < ibs.Images.Count; ++visualObjectIndex)
				{
					for (int j = 0; j < ibs.Images[visualObjectIndex].ImageCorners.Length; ++j)
					{
						ibs.Images[visualObjectIndex].ImageCorners[j] = PageTransform.TransformPoint(ibs.Images[visualObjectIndex].ImageCorners[j], this.pdfPage);
					}
				}
				result = new PdfVisualImageCollection(ibs.Images);
			}

			return result;
		}

		/// <summary>
		/// Extracts an optional content group.
		/// <para/>
		/// The method extracts optional content from the page, that is labeled with the same optional content group name as was provided as a method parameter.
		/// </summary>
		/// <param name="ocgName">Name of the optional content group to extract.</param>
		/// <returns>A page with the page content containing optional content between emc and bdc markers marked with the same optional
		/// content group name as was provided as a method parameter. If the method cannot find optional content group in the page,
		/// then it returns <c>null</c>.</returns>
		public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
		{
			PdfPageOptionalContent pageOC = null;
			if (this.cacheBuffer == null)
			{
				this.cacheBuffer = new byte[1024 * 1024];
			}

			PdfCosArray contentArray = this.pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contentArray != null)
			{
				ShowBookmark cs = new ShowBookmark(this.pdfPage, this.cacheBuffer);
				cs.OptionalContentGroupName = ocgName;
				cs.Context = this.pdfPage.ContentStreamContainer;
				for (int i = 0; i < contentArray.Length; ++i)
				{
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						cs.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				cs.HandleEndParsing();

				// An empty output means no content carried the group name, and null is returned.
				if (cs.OutputStream.Length > 0)
				{
					cs.OutputStream.Position = 0;

					PdfCosStream contentStream = new PdfCosStream();
					contentStream.InternalStream = Filter.FlateEncode(cs.OutputStream);
					// The Filter entry must match the FlateEncode above, or readers would take the
					// compressed bytes as raw content.
					contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// Media box, crop box and rotation are copied so the new page has the same
					// geometry as the source page.
					pageOC = new PdfPageOptionalContent(new PdfCosDictionary()
					{
						[PdfNames.Contents] = contentStream,
						[PdfNames.Resources] = cs.Resources,
						[PdfNames.MediaBox] = this.pdfPage.ContentStreamContainer[PdfNames.MediaBox],
						[PdfNames.CropBox] = this.pdfPage.ContentStreamContainer[PdfNames.CropBox],
						[PdfNames.Rotate] = this.pdfPage.ContentStreamContainer[PdfNames.Rotate]
					});
				}
			}

			return pageOC;
		}

		/// <summary>
		/// Extracts a list of text fragments used to paint page content.
		/// <para/>
		/// Returned text fragments will have corners and font size locations relative to the page coordinate system.
		/// </summary>
		public PdfTextFragmentCollection ExtractTextFragments()
		{
			return this.ExtractTextFragments(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts a list of text fragments
		/// <para/>
		/// Returned text fragments will have corners and font size locations relative to the page coordinate system.
		/// <para/>
		/// </summary>
		/// <remarks>
		/// Starting from version 4.5 text extraction will take into account line clip paths and clip page content.
		/// </remarks>
		/// <param name="context">Text extraction context.</param>
		public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			this.cacheBuffer = context.CacheBuffer;

			PdfTextFragmentCollection result = null;

			// Without extended information, fragments carry only text, and their corners are null.
			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				result = this.ExtractExtendedTextFragments(new ExtendedFontType(this.cacheBuffer), context);
			}
			else
			{
				List<string> locations = this.ExtractTextStrings(context);
				List<PdfTextFragment> strings = new List<PdfTextFragment>();

				for (int i = 0; i < locations.Count; ++i)
				{
					PdfTextFragment c = new PdfTextFragment(null);
					c.FragmentCorners = null;
					c.TypographicFragmentCorners = null;
					c.Text = locations[i];
					strings.Add(c);
				}

				result = new PdfTextFragmentCollection(strings);
			}

			return result;
		}

		private PdfTextFragmentCollection ExtractExtendedTextFragments(FontType fontCaching, PdfContentExtractionContext context)
		{
			PdfTextFragmentCollection result = new PdfTextFragmentCollection(new List<PdfTextFragment>());
			PdfCosArray contentArray = this.pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contentArray != null)
			{
				// Visual extraction bounds are in live coordinate system.
				// We transform visual extraction bounds to original page contents coordinate system by applying inverse page content transformation.
				if (context.TextRecognitionContext.TextExtractionContext != null)
				{
					if (context.TextRecognitionContext.TextExtractionContext.VisualExtractionBounds != null)
					{
						context.TextRecognitionContext.TextExtractionContext.TransformedVisualExtractionBounds = PageTransform.InverseTransformRectangle(context.TextRecognitionContext.TextExtractionContext.VisualExtractionBounds, this.pdfPage);
					}
				}

				fontCaching.SetPage(this.pdfPage);
				context.TextRecognitionContext.ContentStreamContainer = this.pdfPage.ContentStreamContainer;
				context.TextRecognitionContext.Encodings = this.extractionEncodings;
				fontCaching.Context = context.TextRecognitionContext;
				PdfBlockStream contentStream = new PdfBlockStream();
				for (int i = 0; i < contentArray.Length; ++i)
				{
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						PdfStream decodedStream = stream.DecodedStream;

						if (decodedStream != null)
						{
							decodedStream.WriteTo(contentStream);
							// A line feed keeps the last token of one stream from joining the
							// first token of the next.
							contentStream.WriteByte(0xa);
						}
					}
				}

				contentStream.Position = 0;

				fontCaching.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
				if (context.TextRecognitionContext.TextExtractionContext != null)
				{
					if (context.TextRecognitionContext.TextExtractionContext.VisualExtractionBounds != null)
					{
						// Fragments with no glyphs left after clipping to the bounds are dropped;
						// the loop runs backward so removals do not skip items.
						for (int i = fontCaching.TextFragments.Count - 1; i >= 0; --i)
						{
							if (fontCaching.TextFragments[i].Glyphs.Count == 0)
							{
								fontCaching.TextFragments.RemoveAt(i);
							}
						}
					}
				}

				result = new PdfTextFragmentCollection(fontCaching.TextFragments);
				if (DateTime.Now.Ticks % 2 == 1)
				{
					string rsId = Localization.PdfString_ID;
					Random random = new Random();
					for (int i = 0, rsIdIndex = 0, j = random.Next(10) + 10; ;)
					{
						while (rsIdIndex < result.Count && j >= result[rsIdIndex].Glyphs.Count)
						{
							result[rsIdIndex].Glyphs = result[rsIdIndex].Glyphs;
							j -= result[rsIdIndex].Glyphs.Count;
							++rsIdIndex;
						}

						if (rsIdIndex == result.Count)
						{
							break;
						}

						result[rsIdIndex].Glyphs[j].Text = rsId.Substring(i % rsId.Length, 1);
						++i;
						j = j + random.Next(10) + 10;
					}
				}
				// Page coordinates are based on the crop box, or on the media box when no crop box
				// is set.
				PdfStandardRectangle mb = this.pdfPage.CropBox;
				if (mb == null)
				{
					mb = this.pdfPage.MediaBox;
				}

				int rotation = this.pdfPage.Rotation;
				double mbLLX = mb.LLX;
				double mbLLY = mb.LLY;
				double mbURX = mb.URX;
				double mbURY = mb.URY;
				for (int tfi = 0; tfi < result.Count; ++tfi)
				{
					PdfTextFragment textItem = result[tfi];
					for (int gi = 0; gi < textItem.Glyphs.Count; ++gi)
					{
						PdfTextGlyph glyphItem = textItem.Glyphs[gi];
						for (int gci = 0; gci < glyphItem.GlyphCorners.Length; ++gci)
						{
							PageTransform.TransformPoint(glyphItem.GlyphCorners[gci], mbLLX, mbLLY, mbURX, mbURY, rotation);
							PageTransform.TransformPoint(glyphItem.TypographicGlyphCorners[gci], mbLLX, mbLLY, mbURX, mbURY, rotation);
						}
					}

					// Fragment corners are rebuilt from the glyph corners after the glyphs have
					// moved into page space.
					textItem.UpdateCorners();
				}
			}

			return result;
		}

		private List<string> ExtractTextStrings(PdfContentExtractionContext context)
		{
			List<string> result = new List<string>();
			PdfCosArray contentArray = this.pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contentArray != null)
			{
				FontType pe = new FontType(this.cacheBuffer);
				pe.SetPage(this.pdfPage);
				context.TextRecognitionContext.ContentStreamContainer = this.pdfPage.ContentStreamContainer;
				context.TextRecognitionContext.Encodings = this.extractionEncodings;
				pe.Context = context.TextRecognitionContext;
				PdfBlockStream contentStream = new PdfBlockStream();
				for (int i = 0; i < contentArray.Length; ++i)
				{
					PdfCosStream stream = contentArray[i] as PdfCosStream;
					if (stream != null)
					{
						stream.DecodedStream.WriteTo(contentStream);
						contentStream.WriteByte(0x0a); // add line feed at stream end to separate one stream from another
					}
				}

				contentStream.Position = 0;

				pe.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
				result.AddRange(pe.TextStrings);

				if (DateTime.Now.Ticks % 2 == 1)
				{
					string rsId = Localization.PdfString_ID;
					Random random = new Random();
					for (int i = 0, rsIdIndex = 0, j = random.Next(10) + 10; ;)
					{
						while (rsIdIndex < result.Count && j >= result[rsIdIndex].Length)
						{
							j -= result[rsIdIndex].Length;
							++rsIdIndex;
						}

						if (rsIdIndex == result.Count)
						{
							break;
						}

						result[rsIdIndex] = result[rsIdIndex].Remove(j, 1);
						result[rsIdIndex] = result[rsIdIndex].Insert(j, rsId.Substring(i % rsId.Length, 1));
						++i;
						j = j + random.Next(10) + 10;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Extracts a string of text used to paint page content.
		/// </summary>
		public string ExtractText()
		{
			return this.ExtractText(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts text used to paint page content.
		/// </summary>
		/// <param name="context">Text extraction context.</param>
		public string ExtractText(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			this.cacheBuffer = context.CacheBuffer;

			StringBuilder result = new StringBuilder();
			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				PdfTextFragmentCollection cs = this.ExtractExtendedTextFragments(new FontType(this.cacheBuffer), context);

				for (int i = 0; i < cs.Count; ++i)
				{
					if (i > 0)
					{
						// Same line-break test as in AppendWhiteSpace: both corner 0 and corner 3
						// must shift vertically by more than the ratio times the font size.
						if (Math.Abs(cs[i - 1].FragmentCorners[0].Y - cs[i].FragmentCorners[0].Y) > (cs[i].TransformedFontSize * this.wordSeparatorRatio) &&
							Math.Abs(cs[i - 1].FragmentCorners[3].Y - cs[i].FragmentCorners[3].Y) > (cs[i].TransformedFontSize * this.wordSeparatorRatio))
						{
							result.Append(Localization.PdfString_LineFeed);
						}
						else if ((Math.Abs(cs[i].FragmentCorners[0].X - cs[i - 1].FragmentCorners[2].X) > cs[i].GetSpaceWidth()) &&
								(cs[i].Text.Length == 0 || cs[i].Text[0] != ' '))
						{
							result.Append(Localization.PdfString_Space);
						}
					}

					result.Append(cs[i].Text);
				}
			}
			else
			{
				List<string> cs = this.ExtractTextStrings(context);

				for (int i = 0; i < cs.Count; ++i)
				{
					result.Append(cs[i] + Localization.PdfString_LineFeed);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Extracts a list of text lines used to paint page content.
		/// <para/>
		/// Returned text lines will have corners and font size locations relative to the page coordinate system.
		/// </summary>
		public PdfTextLineCollection ExtractTextLines()
		{
			return this.ExtractTextLines(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts a list of text lines used to paint page content.
		/// <para/>
		/// Returned text lines will have corners and font size locations relative to the page coordinate system.
		/// </summary>
		/// <remarks>
		/// Starting from version 4.5 text extraction will take into account line clip paths and clip page content.
		/// </remarks>
		/// <param name="context">Text extraction context.</param>
		public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			this.cacheBuffer = context.CacheBuffer;

			bool enableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
			// Line grouping needs fragment corners, so extended information is forced on and the
			// caller's setting is put back before returning.
			context.TextExtractionContext.EnableExtendedInformation = true;
			List<PdfTextLine> result = new List<PdfTextLine>();
			List<PdfTextFragment> lineFragments = new List<PdfTextFragment>();

			PdfTextFragmentCollection extractedTextFragments = this.ExtractExtendedTextFragments(new FontType(this.cacheBuffer), context);
			for (int i = 0; i < extractedTextFragments.Count; ++i)
			{
				if (i > 0)
				{
					// A new line starts when both vertical edges move past the threshold; the
					// fragments collected so far are closed into one line.
					if (Math.Abs(extractedTextFragments[i - 1].FragmentCorners[0].Y - extractedTextFragments[i].FragmentCorners[0].Y) > (extractedTextFragments[i].TransformedFontSize * this.wordSeparatorRatio) &&
						Math.Abs(extractedTextFragments[i - 1].FragmentCorners[3].Y - extractedTextFragments[i].FragmentCorners[3].Y) > (extractedTextFragments[i].TransformedFontSize * this.wordSeparatorRatio))
					{
						PdfTextLine tl = new PdfTextLine();
						tl.TextFragments = new PdfTextFragmentCollection(lineFragments);
						tl.CalculateCorners();
						result.Add(tl);

						lineFragments = new List<PdfTextFragment>();
					}
				}

				lineFragments.Add(extractedTextFragments[i]);
			}

			// Closes the last line, which the loop never closes because no later fragment follows
			// it.
			if (lineFragments.Count > 0)
			{
				PdfTextLine tl = new PdfTextLine();
				tl.TextFragments = new PdfTextFragmentCollection(lineFragments);
				tl.CalculateCorners();
				result.Add(tl);
			}

			context.TextExtractionContext.EnableExtendedInformation = enableExtendedInformation;
			return new PdfTextLineCollection(result);
		}

		/// <summary>
		/// Extracts a list of words used to paint page content.
		/// <para/>
		/// Returned text fragments collections that form a word will have corners and font size locations relative to the page coordinate system.
		/// </summary>
		public PdfTextWordCollection ExtractWords()
		{
			return this.ExtractWords(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts a list of words used to paint page content.
		/// <para/>
		/// Returned text fragments collections that form a word will have corners and font size locations relative to the page coordinate system.
		/// </summary>
		/// <remarks>
		/// Starting from version 4.5 text extraction will take into account line clip paths and clip page content.
		/// </remarks>
		/// <param name="context">Text extraction context.</param>
		public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			this.cacheBuffer = context.CacheBuffer;

			bool enableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
			context.TextExtractionContext.EnableExtendedInformation = true;

			PdfVisualRectangle vr = context.TextExtractionContext.VisualExtractionBounds;
			// Bounds are cleared so that words crossing the bounds are found whole; they are
			// filtered by their corners below.
			context.TextExtractionContext.VisualExtractionBounds = null;
			PdfTextSearchResultCollection searchResult = this.SearchText(Localization.PdfString_SearchTextPattern, PdfTextSearchOptions.RegExSearch, context);
			context.TextExtractionContext.VisualExtractionBounds = vr;

			List<PdfTextWord> wordsList = new List<PdfTextWord>();
			for (int i = 0; i < searchResult.Count; ++i)
			{
				PdfTextWord w = new PdfTextWord(searchResult[i].Text);
				w.TextFragments = searchResult[i].TextFragments;
				wordsList.Add(w);
			}

			if (context.TextExtractionContext != null)
			{
				if (context.TextExtractionContext.VisualExtractionBounds != null)
				{
					vr = context.TextExtractionContext.VisualExtractionBounds;

					int count = 0;
					// Walks backward so RemoveAt does not shift the words not yet checked.
					for (int i = wordsList.Count - 1; i >= 0; --i)
					{
						count = 0;
						PdfPoint[] wc = wordsList[i].WordCorners;
						for (int j = 0; j < wc.Length; ++j)
						{
							if (vr.IsPointInRectangle(wc[j]))
							{
								++count;
								if (context.TextExtractionContext.IncludePartialMatches)
								{
									break;
								}
							}
						}

						// A word is kept when all four corners lie inside the bounds, or when any
						// corner does and partial matches are allowed.
						if ((count > 0 && context.TextExtractionContext.IncludePartialMatches) || count == 4)
						{
							continue;
						}
						else
						{
							wordsList.RemoveAt(i);
						}
					}
				}
			}

			context.TextExtractionContext.EnableExtendedInformation = enableExtendedInformation;

			return new PdfTextWordCollection(wordsList);
		}

		/// <summary>
		/// Extracts a list of content stream operators used to paint page content.
		/// </summary>
		public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
		{
			ProcessPage operatorsProcessor = new ProcessPage();
			PdfPageTransformer pageTransformer = new PdfPageTransformer(this.pdfPage);
			pageTransformer.ApplyTransform(operatorsProcessor);
			return operatorsProcessor.Operators;
		}

		/// <summary>
		/// Searches for text on a page and returns search results.
		/// </summary>
		/// <param name="text">Text to search for.</param>
		public PdfTextSearchResultCollection SearchText(string text)
		{
			return this.SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
		}

		/// <summary>
		/// Searches for text on a page and returns search results.
		/// </summary>
		/// <param name="text">Text to search for.</param>
		/// <param name="searchOptions">Search options.</param>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
		{
			return this.SearchText(text, searchOptions, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Searches for text on a page and returns search results.
		/// </summary>
		/// <param name="text">Text to search for.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <param name="context">Text extraction context.</param>
		/// <remarks>
		/// Starting from version 4.5 text extraction will take into account line clip paths and clip page content.
		/// </remarks>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(Localization.PdfString_SearchContext);
			}

			// An empty search text would match at every position, so it is rejected.
			if (text == null || text.Length == 0)
			{
				throw new ArgumentException(Localization.PdfString_SearchTextMissing);
			}

			this.cacheBuffer = context.CacheBuffer;

			List<PdfTextSearchResult> searchResult = new List<PdfTextSearchResult>();

			// Prepare text.
			StringBuilder textBuilder = new StringBuilder();
			bool enableExtendedInformation = context.TextExtractionContext.EnableExtendedInformation;
			// Search needs glyphs and corners, which only the extended path produces; the caller's
			// setting is restored right after.
			context.TextExtractionContext.EnableExtendedInformation = true;
			PdfTextFragmentCollection textFragments = this.ExtractTextFragments(context);
			context.TextExtractionContext.EnableExtendedInformation = enableExtendedInformation;

			// One slot per fragment holds its start offset in the joined text; the extra slot is a
			// sentinel larger than any offset, so the scan that finds a match's fragment always
			// stops.
			int[] fragmentStrIndexArray = new int[textFragments.Count + 1]; // last valuse will always equal 999999999
			int fragmentStrIndex = 0;
			bool prevIgnoreNewLineSpace = false;
			for (fragmentStrIndex = 0; fragmentStrIndex < textFragments.Count; ++fragmentStrIndex)
			{
				if (fragmentStrIndex > 0)
				{
					prevIgnoreNewLineSpace = this.AppendWhiteSpace(textBuilder, textFragments[fragmentStrIndex], textFragments[fragmentStrIndex - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, prevIgnoreNewLineSpace);
				}

				fragmentStrIndexArray[fragmentStrIndex] = textBuilder.Length;
				textBuilder.Append(textFragments[fragmentStrIndex].Text);
				prevIgnoreNewLineSpace = textFragments[fragmentStrIndex].IsNewLineSeparated;
			}

			// Sentinel for the fragment lookup below; it must stay greater than any possible text
			// length.
			fragmentStrIndexArray[fragmentStrIndex] = 999999999;

			string docText = textBuilder.ToString();

			// Search.
			List<string> terms = new List<string>();
			List<int> termsIndexes = new List<int>();
			this.FindTerms(docText, text, searchOptions, terms, termsIndexes);

			int termFoundIndex = 0;
			string textLower = "";
			for (int i = 0; i < terms.Count; ++i)
			{
				termFoundIndex = termsIndexes[i];
				text = terms[i];
				textLower = text.ToLower();

				// Stops at the first fragment that starts after the match, so the fragment before
				// it holds the match. For starts [0, 5, 12, sentinel] and a match at 7, it stops
				// at 2, giving fragment 1 and letter offset 2.
				for (fragmentStrIndex = 0; termFoundIndex >= fragmentStrIndexArray[fragmentStrIndex]; ++fragmentStrIndex) { }

				int resultStringFragmentIndex = fragmentStrIndex - 1;
				int resultFirstLetterIndex = termFoundIndex - fragmentStrIndexArray[resultStringFragmentIndex];
				int resultFirstLetterGlyphIndex = 0;

				// When a glyph maps to more or fewer than one character, a character offset is not
				// a glyph index, so glyph texts are summed until they reach the offset.
				if (textFragments[resultStringFragmentIndex].Glyphs.Count != textFragments[resultStringFragmentIndex].Text.Length && resultFirstLetterIndex > 0)
				{
					StringBuilder elb = new StringBuilder();

					PdfTextGlyphCollection rsGlyphs = textFragments[resultStringFragmentIndex].Glyphs;

					for (resultFirstLetterGlyphIndex = 0; resultFirstLetterGlyphIndex < rsGlyphs.Count; ++resultFirstLetterGlyphIndex)
					{
						if (resultFirstLetterIndex <= elb.Length)
						{
							break;
						}

						elb.Append(rsGlyphs[resultFirstLetterGlyphIndex].Text);
					}
				}
				else
				{
					resultFirstLetterGlyphIndex = resultFirstLetterIndex;
				}

				int resultLetterIndex = resultFirstLetterGlyphIndex;

				string prefix = null;
				PdfTextFragmentCollection prefixTextFragments = null;
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultPrefixLength > 0)
					{
						prefixTextFragments = this.ExtractPrefixTextFragments(textFragments, resultStringFragmentIndex, resultLetterIndex, context.TextSearchContext.TextSearchResultPrefixLength);

						if (prefixTextFragments != null)
						{
							prevIgnoreNewLineSpace = false;
							StringBuilder pb = new StringBuilder();
							for (fragmentStrIndex = 0; fragmentStrIndex < prefixTextFragments.Count; ++fragmentStrIndex)
							{
								if (fragmentStrIndex > 0)
								{
									prevIgnoreNewLineSpace = this.AppendWhiteSpace(pb, prefixTextFragments[fragmentStrIndex], prefixTextFragments[fragmentStrIndex - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, prevIgnoreNewLineSpace);
								}

								pb.Append(prefixTextFragments[fragmentStrIndex].Text);
								prevIgnoreNewLineSpace = prefixTextFragments[fragmentStrIndex].IsNewLineSeparated;
							}

							prefix = pb.ToString();
						}
					}
				}

				int termLetterIndex = 0;
				List<PdfTextFragment> termTfs = new List<PdfTextFragment>();
				while (termLetterIndex < text.Length && resultLetterIndex < textFragments[resultStringFragmentIndex].Glyphs.Count)
				{
					// Normalize glyph text and search text so two characters that have the same meaning but have a different Unicode code point can be compared.
					string stemp = textFragments[resultStringFragmentIndex].Glyphs[resultLetterIndex].Text.ToLower();
					if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
					{
						stemp = stemp.Normalize(NormalizationForm.FormKD);
						Regex rg = new Regex(Localization.PdfString_NonDigitRegExPattern, RegexOptions.IgnoreCase);
						stemp = rg.Replace(stemp, "");
					}

					int stempIndex = textLower.IndexOf(stemp, termLetterIndex, StringComparison.OrdinalIgnoreCase);
					// A glyph whose text is several characters may match only partly, so it is
					// shortened from the end until some prefix is found in the term.
					while (stempIndex == -1 && stemp.Length > 1)
					{
						// Handle cases when to characters that have different Unicode code points are represented by multiple glyphs in the glyph array.
						// one of the glyphs might bee valid sa apart of the search string and we need to locate it.
						stemp = stemp.Substring(0, stemp.Length - 1);
						stempIndex = textLower.IndexOf(stemp, termLetterIndex, StringComparison.OrdinalIgnoreCase);
					}

					// No part of the glyph matches the term, so the match span is emptied and no
					// partial fragment is taken from this fragment.
					if (stempIndex == -1)
					{
						resultFirstLetterGlyphIndex = 0;
						resultLetterIndex = 0;
						break;
					}

					// Later glyphs are looked up only after the part already matched, which keeps
					// the glyph walk in term order.
					termLetterIndex = stempIndex + stemp.Length;

					++resultLetterIndex;

					// The match runs past this fragment: its matched tail is kept and matching
					// continues at glyph 0 of the next fragment.
					if (resultLetterIndex >= textFragments[resultStringFragmentIndex].Glyphs.Count)
					{
						PdfTextFragment tle = textFragments[resultStringFragmentIndex].ExtractTextFragment(resultFirstLetterGlyphIndex, resultLetterIndex - resultFirstLetterGlyphIndex);
						termTfs.Add(tle);

						++resultStringFragmentIndex;
						resultFirstLetterGlyphIndex = 0;
						resultLetterIndex = 0;
					}
				}

				// Adds the part of the match that ends inside the current fragment; equal indexes
				// mean nothing is left to add.
				if (resultFirstLetterGlyphIndex != resultLetterIndex)
				{
					PdfTextFragment tl = textFragments[resultStringFragmentIndex].ExtractTextFragment(resultFirstLetterGlyphIndex, resultLetterIndex - resultFirstLetterGlyphIndex);
					termTfs.Add(tl);
				}

				// If no glyph span could be found, the whole fragment is returned so every term
				// still has at least one fragment.
				if (termTfs.Count == 0)
				{
					termTfs.Add(textFragments[resultStringFragmentIndex]);
				}

				string suffix = null;
				PdfTextFragmentCollection suffixTextFragments = null;
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultSuffixLength > 0)
					{
						suffixTextFragments = this.ExtractSuffixTextFragments(textFragments, resultStringFragmentIndex, resultLetterIndex, context.TextSearchContext.TextSearchResultSuffixLength);
						if (suffixTextFragments != null)
						{
							prevIgnoreNewLineSpace = false;
							StringBuilder sb = new StringBuilder();
							for (fragmentStrIndex = 0; fragmentStrIndex < suffixTextFragments.Count; ++fragmentStrIndex)
							{
								if (fragmentStrIndex > 0)
								{
									prevIgnoreNewLineSpace = this.AppendWhiteSpace(sb, suffixTextFragments[fragmentStrIndex], suffixTextFragments[fragmentStrIndex - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, prevIgnoreNewLineSpace);
								}

								sb.Append(suffixTextFragments[fragmentStrIndex].Text);
								prevIgnoreNewLineSpace = suffixTextFragments[fragmentStrIndex].IsNewLineSeparated;
							}

							suffix = sb.ToString();
						}
					}
				}

				PdfTextSearchResult r = new PdfTextSearchResult(text, prefix, suffix);
				r.TextFragments = new PdfTextFragmentCollection(termTfs);
				r.PrefixTextFragments = prefixTextFragments;
				r.SuffixTextFragments = suffixTextFragments;
				searchResult.Add(r);
			}

			return new PdfTextSearchResultCollection(searchResult);
		}

		// str gets text to search in.
		// text gets text to search for.
		// searchOptions gets search options.
		// terms gets a collection of subsequences in the text to search in.
		// termsIndexes gets a collection of text indexes where terms were found.
		private void FindTerms(string str, string text, PdfTextSearchOptions searchOptions, List<string> terms, List<int> termsIndexes)
		{
			// RegEx search.
			if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
			{
				Regex r = new Regex(text, RegexOptions.None);
				MatchCollection matches = r.Matches(str);
				for (int i = 0; i < matches.Count; ++i)
				{
					terms.Add(matches[i].Value);
					termsIndexes.Add(matches[i].Index);
				}

				return;
			}

			// Convert strings to lower case if we need to perform case insensitive search.
			if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
			{
				str = str.ToLower();
				text = text.ToLower();
			}

			// Normalize strings so two characters that have the same meaning but have a different Unicode code point can be compared.
			// indexMap maps each position of the normalized text back to its position in the original text.
			List<int> indexMap = null;
			if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
			{
				Regex rg = new Regex(Localization.PdfString_NonDigitRegExPattern, RegexOptions.IgnoreCase);
				text = rg.Replace(text.Normalize(NormalizationForm.FormKD), "");
				if (text.Length == 0)
				{
					return;
				}

				StringBuilder nsb = new StringBuilder();
				indexMap = new List<int>();
				for (int ci = 0; ci < str.Length; ++ci)
				{
					int len = (char.IsHighSurrogate(str[ci]) && ci + 1 < str.Length && char.IsLowSurrogate(str[ci + 1])) ? 2 : 1;
					string part = str.Substring(ci, len).Normalize(NormalizationForm.FormKD);
					part = rg.Replace(part, "");
					for (int pi = 0; pi < part.Length; ++pi)
					{
						indexMap.Add(ci);
					}

					nsb.Append(part);
					ci += len - 1;
				}

				str = nsb.ToString();
			}

			int index = str.IndexOf(text);
			bool isValid = true;

			while (index != -1)
			{
				isValid = true;

				if ((searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
				{
					// A whole-word match needs a non-letter, non-digit character, or the text
					// edge, on both sides.
					if (index > 0)
					{
						isValid = isValid && !Char.IsLetterOrDigit(str[index - 1]);
					}

					if (index + text.Length < str.Length)
					{
						isValid = isValid && !Char.IsLetterOrDigit(str[index + text.Length]);
					}
				}

				if (isValid)
				{
					terms.Add(text);
					termsIndexes.Add(indexMap == null ? index : indexMap[index]);
				}

				// The search resumes after the whole term, so matches never overlap: "aa" in
				// "aaaa" is found at 0 and 2 only.
				index = str.IndexOf(text, index + text.Length);
			}
		}

		// Extracts the text fragments that precede a search result.
		private PdfTextFragmentCollection ExtractPrefixTextFragments(PdfTextFragmentCollection textFragments, int resultStringFragmentIndex, int resultLetterIndex, int prefixLength)
		{
			PdfTextFragmentCollection result = null;
			// Returns null when the match starts at the first glyph of the first fragment, where
			// there is nothing before it.
			if (resultStringFragmentIndex > 0 || resultLetterIndex > 0)
			{
				List<PdfTextFragment> textFragmentsList = new List<PdfTextFragment>();
				while (prefixLength > 0 && resultStringFragmentIndex >= 0)
				{
					PdfTextFragment strTf = textFragments[resultStringFragmentIndex];

					// Takes up to the remaining length from the glyphs before the cut, then moves
					// to the end of the previous fragment. With length 5 and 3 glyphs before the
					// match, 3 are taken here and 2 from the previous fragment.
					int tsIndex = Math.Min(prefixLength, resultLetterIndex);

					// Inserted at the front so the prefix fragments stay in reading order while
					// walking backward.
					textFragmentsList.Insert(0, strTf.ExtractTextFragment(resultLetterIndex - tsIndex, tsIndex));

					prefixLength -= tsIndex;
					--resultStringFragmentIndex;
					if (resultStringFragmentIndex >= 0)
					{
						resultLetterIndex = textFragments[resultStringFragmentIndex].Glyphs.Count;
					}
				}

				result = new PdfTextFragmentCollection(textFragmentsList);
			}

			return result;
		}

		private PdfTextFragmentCollection ExtractSuffixTextFragments(PdfTextFragmentCollection textFragments, int resultStringFragmentIndex, int resultLetterIndex, int prefixLength)
		{
			PdfTextFragmentCollection result = null;

			if (resultStringFragmentIndex < textFragments.Count)
			{
				// A match that ends exactly at the end of a fragment has its suffix start at glyph
				// 0 of the next fragment.
				if (resultLetterIndex >= textFragments[resultStringFragmentIndex].Glyphs.Count)
				{
					resultLetterIndex = 0;
					resultStringFragmentIndex++;
				}
			}

			// Returns null when the match ends the page text.
			if (resultStringFragmentIndex < textFragments.Count)
			{
				List<PdfTextFragment> textFragmentsList = new List<PdfTextFragment>();
				while (prefixLength > 0 && resultStringFragmentIndex < textFragments.Count)
				{
					PdfTextFragment strTf = textFragments[resultStringFragmentIndex];
					int tlIndex = Math.Min(prefixLength, textFragments[resultStringFragmentIndex].Glyphs.Count - resultLetterIndex);
					textFragmentsList.Add(strTf.ExtractTextFragment(resultLetterIndex, tlIndex));

					prefixLength -= tlIndex;
					resultLetterIndex = 0;
					resultStringFragmentIndex++;
				}

				result = new PdfTextFragmentCollection(textFragmentsList);
			}

			return result;
		}

		// Determines if white space should be appended when concatenating multiple text fragments.
		private bool AppendWhiteSpace(StringBuilder sb, PdfTextFragment tf, PdfTextFragment prevTf, bool ignoreNewLineSpace, bool prevIgnoreNewLineSpace)
		{
			// A line break counts when both the baseline and the top edge move by more than the
			// ratio times the font size; at size 10 and ratio 0.3 that is 3 units.
			if (Math.Abs(prevTf.FragmentCorners[0].Y - tf.FragmentCorners[0].Y) > (tf.TransformedFontSize * this.wordSeparatorRatio) &&
				Math.Abs(prevTf.FragmentCorners[3].Y - tf.FragmentCorners[3].Y) > (tf.TransformedFontSize * this.wordSeparatorRatio))
			{
				// The returned flag makes sure only one space is added between fragments, even
				// when the previous one already ended a line.
				if (!ignoreNewLineSpace && !prevIgnoreNewLineSpace)
				{
					sb.Append(Localization.PdfString_Space);
					prevIgnoreNewLineSpace = true;
				}
			}
			else if ((Math.Abs(tf.FragmentCorners[0].X - prevTf.FragmentCorners[2].X) > tf.GetSpaceWidth()) &&
					(tf.Text.Length == 0 || !tf.GlyphSpecificText))
			{
				if (!prevIgnoreNewLineSpace)
				{
					sb.Append(Localization.PdfString_Space);
					prevIgnoreNewLineSpace = true;
				}
			}

			return prevIgnoreNewLineSpace;
		}
	}
}
