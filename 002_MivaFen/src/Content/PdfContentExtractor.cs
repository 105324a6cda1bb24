using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.NetCore;
using MivaFen.Transforms;
namespace MivaFen.Content
{
	/// <summary>
	/// Represents PDF page content extractor. This class provides various PDF page contents extraction methods including text, images and shapes.
	/// </summary>
	public class PdfContentExtractor
	{
		private PdfPage sourcePage;
		private PdfEncodingCollection pdfEncodingCollection;
		/// <summary>
		/// Fraction of the font size a vertical shift must exceed to count as a new line.
		/// </summary>
		private double vectors = 0.3;
		/// <summary>
		/// Fraction of the font size a horizontal gap must exceed to count as a word space.
		/// </summary>
		private double offset = 0.128;

		/// <summary>
		/// Initializes a new instance of the PdfContentExtractor class with the specified page object.
		/// </summary>
		/// <param name="page">Source page for content extraction.</param>
		public PdfContentExtractor(PdfPage page)
		{
			sourcePage = page;
			pdfEncodingCollection = new PdfEncodingCollection();
		}
		
		#region Public Properties
		
		/// <summary>
		/// Gets pdf encoding collection associated with current content extraction.
		/// </summary>
		public PdfEncodingCollection Encodings
		{
			get
			{
				return pdfEncodingCollection;
			}
		}
		
		#endregion
		
		#region Private Methods
		internal void ParseContentStreams()
		{
			// Each content stream is parsed on its own with the same parser. End of parsing is
			// signalled once, after the last stream.
			PdfCosArray contentsArray = sourcePage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contentsArray != null)
			{
				PdfContentParser contentParser = new PdfContentParser();

				for (int i = 0; i < contentsArray.Length; i++)
				{
					PdfCosStream contentsStream = contentsArray[i] as PdfCosStream;

					if (contentsStream != null)
					{
						contentParser.ParseContent(contentsStream.DecodedStream, false, false);
					}
				}
				
				contentParser.HandleEndParsing();
			}
		}
		
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Performs extraction of all color spaces from the page.
		/// </summary>
		/// <returns>Collection of the color spaces extracted from the page.</returns>
		public PdfColorSpaceCollection ExtractColorSpaces() 
		{
	        List<PdfColorSpace> colorSpaces = new List<PdfColorSpace>();

	        PdfCosDictionary resourcesDictionary = sourcePage.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

	        if (resourcesDictionary != null)
	        {
	            PdfCosDictionary colorSpaceDictionary = resourcesDictionary[PdfNames.ColorSpace] as PdfCosDictionary;

	            if (colorSpaceDictionary != null)
	            {
	                foreach (string key in colorSpaceDictionary.Keys)
	                {
	                    PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceDictionary[key]);

	                    colorSpaces.Add(colorSpace);
	                }
	            }
	        }

	        return new PdfColorSpaceCollection(colorSpaces);
		}
		
		/// <summary>
		/// Extracts all visual objects from the page content into the collection.
		/// </summary>
		/// <param name="includeImageData">If true image stream data will be extracted with each image, otherwise set image stream data to null.</param>
		/// <returns>Returns image collection extracted from the page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
		{
			return ExtractVisualObjects(includeImageData, false);
		}
		
		/// <summary>
		/// Extracts all visual objects from the page content into the collection.
		/// </summary>
		/// <param name="includeImageData">If true image stream data will be extracted with each image, otherwise set image stream data to null.</param>
		/// <param name="keepGraphicContainers">If true master container PdfGraphicContainerVisualObject that did surround visual objects are preserved, 
		/// otherwise surrounding PdfGraphicContainerVisualObject are discarded.</param>
		/// <returns>Returns image collection extracted from the page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
		{
			return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
		}
		
		/// <summary>
		/// Extracts all visual objects from the page content into the collection.
		/// </summary>
		/// <param name="includeImageData">If true image stream data will be extracted with each image, otherwise set image stream data to null.</param>
		/// <param name="keepGraphicContainers">If true master container PdfGraphicContainerVisualObject that did surround visual objects are preserved, 
		/// otherwise surrounding PdfGraphicContainerVisualObject are discarded.</param>
		/// <param name="context">Content extraction context that determines filters and extraction parameters.</param>
		/// <returns>Returns image collection extracted from the page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			PdfVisualObjectCollection visualObjectCollection = new PdfVisualObjectCollection(new List<PdfVisualObject>());

			// Only an array Contents entry is processed. Otherwise an empty collection is
			// returned.
			PdfCosArray contentsArray = sourcePage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contentsArray != null)
			{
				VisualObjectsParser graphicStateSmartTags = new VisualObjectsParser(sourcePage, -1);

				// Hands page, encodings and the two flags to the parser context before parsing
				// starts.
				context.ContentExtraction.Resources = sourcePage.ContentStreamContainer;
				context.ContentExtraction.Encodings = pdfEncodingCollection;
				context.ContentExtraction.IncludeImageData = includeImageData;
				context.ContentExtraction.KeepGraphicContainers = keepGraphicContainers;

				graphicStateSmartTags.Context = context.ContentExtraction;

                PdfBlockStream memoryStream = new PdfBlockStream();

				for (int i = 0; i < contentsArray.Length; i++)
				{
					PdfCosStream contentsStream = contentsArray[i] as PdfCosStream;

					if (contentsStream != null)
					{
						// Saves and restores the stream position around reading the decoded data,
						// so the page's stream is left where it was.
						long position = contentsStream.InternalStream.Position;
						contentsStream.DecodedStream.WriteTo(memoryStream);
						contentsStream.InternalStream.Position = position;
						// A newline between streams keeps the last token of one stream from
						// running into the first token of the next.
						memoryStream.WriteByte((byte)'\n');
					}
				}

				// Rewinds the combined buffer so parsing starts at the first byte.
				memoryStream.Position = 0;

				graphicStateSmartTags.ParseContent(memoryStream, true, true);

				ConvertVisualObjectCoordinates(graphicStateSmartTags.VisualObjects);

				visualObjectCollection = new PdfVisualObjectCollection(graphicStateSmartTags.VisualObjects);
			}

			return visualObjectCollection;
		}

		private void ConvertVisualObjectCoordinates(IList<PdfVisualObject> visualObjects)
		{
			for (int i = 0; i < visualObjects.Count; i++)
			{
				if (visualObjects[i].Type == PdfVisualObjectType.Image)
				{
					PdfImageVisualObject image = visualObjects[i] as PdfImageVisualObject;

					for (int j = 0; j < image.Image.ImageCorners.Length; j++)
					{
						image.Image.ImageCorners[j] = PageHelper.UserToView(image.Image.ImageCorners[j], sourcePage);
					}
				}
				else if (visualObjects[i].Type == PdfVisualObjectType.FormXObject)
				{
					PdfFormXObjectVisualObject formXObject = visualObjects[i] as PdfFormXObjectVisualObject;

					for (int j = 0; j < formXObject.FormXObjectCorners.Length; j++)
					{
						formXObject.FormXObjectCorners[j] = PageHelper.UserToView(formXObject.FormXObjectCorners[j], sourcePage);
					}

					// Children of a form XObject are converted recursively, so nested objects also
					// end up in page coordinates.
					ConvertVisualObjectCoordinates(formXObject.VisualObjects);
				}
				else if (visualObjects[i].Type == PdfVisualObjectType.Text)
				{
					PdfTextFragment textFragment = (visualObjects[i] as PdfTextVisualObject).TextFragment;

					for (int j = 0; j < textFragment.Glyphs.Count; j++)
					{
						PdfTextGlyph glyph = textFragment.Glyphs[j];

						for (int k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							glyph.GlyphCorners[k] = PageHelper.UserToView(glyph.GlyphCorners[k], sourcePage);
							glyph.TypographicGlyphCorners[k] = PageHelper.UserToView(glyph.TypographicGlyphCorners[k], sourcePage);
						}
					}

					if (textFragment.Glyphs.Count > 0)
					{
						// Fragment corners are rebuilt from the converted glyph corners: left edge
						// from the first glyph, right edge from the last. A fragment with no
						// glyphs keeps its existing corners.
						textFragment.FragmentCorners[0] = textFragment.Glyphs[0].GlyphCorners[0];
						textFragment.FragmentCorners[1] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].GlyphCorners[1];
						textFragment.FragmentCorners[2] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].GlyphCorners[2];
						textFragment.FragmentCorners[3] = textFragment.Glyphs[0].GlyphCorners[3];
						textFragment.TypographicFragmentCorners[0] = textFragment.Glyphs[0].TypographicGlyphCorners[0];
						textFragment.TypographicFragmentCorners[1] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].TypographicGlyphCorners[1];
						textFragment.TypographicFragmentCorners[2] = textFragment.Glyphs[textFragment.Glyphs.Count - 1].TypographicGlyphCorners[2];
						textFragment.TypographicFragmentCorners[3] = textFragment.Glyphs[0].TypographicGlyphCorners[3];
					}
				}
				else if (visualObjects[i].Type == PdfVisualObjectType.Path)
				{
					PdfPathVisualObject path = visualObjects[i] as PdfPathVisualObject;

					for (int j = 0; j < path.PathItems.Count; j++)
					{
						if (path.PathItems[j].Points != null)
						{
							for (int k = 0; k < path.PathItems[j].Points.Length; k++)
							{
								path.PathItems[j].Points[k] = PageHelper.UserToView(path.PathItems[j].Points[k], sourcePage);
							}
						}

						if (path.PathItems[j].Type == PdfPathItemType.Rectangle)
						{
							// After conversion to page coordinates a rectangle's two points can
							// come out swapped, for example on rotated pages. They are normalised
							// so Points[0] is lower-left and Points[1] is upper-right.
							PdfPoint leftLower = new PdfPoint(Math.Min(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Min(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));
							PdfPoint rightUpper = new PdfPoint(Math.Max(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Max(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));

							path.PathItems[j].Points[0] = leftLower;
							path.PathItems[j].Points[1] = rightUpper;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Extracts all images from the page content into the collection.
		/// </summary>
		/// <param name="includeImageData">If true image stream data will be extracted with each image, otherwise set image stream data to null.</param>
		/// <returns>Returns image collection extracted from the page.</returns>
		public PdfVisualImageCollection ExtractImages(bool includeImageData) 
		{
			PdfVisualImageCollection imageCollection = new PdfVisualImageCollection(new List<PdfVisualImage>());

			PdfCosArray contentsArray = sourcePage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contentsArray != null)
			{
				ImageExtractionParser imageExtractor = new ImageExtractionParser();

				imageExtractor.DecodeImages = includeImageData;
				imageExtractor.Context = sourcePage.ContentStreamContainer;

				for (int i = 0; i < contentsArray.Length; i++)
				{
					PdfCosStream contentsStream = contentsArray[i] as PdfCosStream;

					if (contentsStream != null)
					{
						long position = contentsStream.InternalStream.Position;
						imageExtractor.ParseContent(contentsStream.DecodedStream, false, false);
						contentsStream.InternalStream.Position = position;
					}
				}
				
				// Image corners are converted to page coordinates only after all streams are
				// parsed.
				imageExtractor.HandleEndParsing();

				for (int i = 0; i < imageExtractor.VisualImages.Count; i++)
				{
					for (int j = 0; j < imageExtractor.VisualImages[i].ImageCorners.Length; j++)
					{
						imageExtractor.VisualImages[i].ImageCorners[j] = PageHelper.UserToView(imageExtractor.VisualImages[i].ImageCorners[j], sourcePage);
					}
				}

				imageCollection = new PdfVisualImageCollection(imageExtractor.VisualImages);
			}

			return imageCollection;
		}

		/// <summary>
		/// Extracts the content of the optional content group with the specified name as a page. 
		/// </summary>
		/// <param name="ocgName">Optional content group name.</param>
		/// <returns>A new page based on the optional content or null if optional content group with the specified name is not found.</returns>
		public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
		{
			PdfPageOptionalContent optionalPage = null;

			PdfCosArray contentsArray = sourcePage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contentsArray != null)
			{
				LayerContentExtractor extractor = new LayerContentExtractor();

				extractor.LayerName = ocgName;
				extractor.Context = sourcePage.ContentStreamContainer;

				for (int i = 0; i < contentsArray.Length; i++)
				{
					PdfCosStream contentsStream = contentsArray[i] as PdfCosStream;

					if (contentsStream != null)
					{
						long position = contentsStream.InternalStream.Position;
						extractor.ParseContent(contentsStream.DecodedStream, false, false);
						contentsStream.InternalStream.Position = position;
					}
				}

				extractor.HandleEndParsing();

				// A page is built only when the group produced content. Otherwise null is
				// returned. The buffer is rewound before it is compressed, and the stream is
				// marked FlateDecode.
				if (extractor.OutputStream.Length > 0)
				{
					extractor.OutputStream.Position = 0;

					PdfCosStream contentsStream = new PdfCosStream();

					contentsStream.InternalStream = StreamFilters.FlateEncode(extractor.OutputStream);
					contentsStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// The new page reuses the source page's boxes and rotation, so the layer lines
					// up with the original page.
					optionalPage = new PdfPageOptionalContent(new PdfCosDictionary() {[PdfNames.Contents] = contentsStream, [PdfNames.Resources] = extractor.LayerResources, [PdfNames.MediaBox] = sourcePage.ContentStreamContainer[PdfNames.MediaBox], [PdfNames.CropBox] = sourcePage.ContentStreamContainer[PdfNames.CropBox], [PdfNames.Rotate] = sourcePage.ContentStreamContainer[PdfNames.Rotate]});
				}
			}

			return optionalPage;
		}

		/// <summary>
		/// Extracts all text fragments from the page with default extraction context. Empty text fragments are discarded.
		/// </summary>
		/// <returns>Returns text fragments collection extracted from the page.</returns>
		public PdfTextFragmentCollection ExtractTextFragments()
		{
			return ExtractTextFragments(new PdfContentExtractionContext());
		}

        /// <summary>
        /// Extracts all text fragments using the specified extraction context. Empty text fragments are discarded.
        /// </summary>
        /// <param name="context">Content extraction context.</param>
        /// <returns>Returns text fragments collection extracted from the page.</returns>
		public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
            // Public fragment extraction uses StyledTextExtractionParser. ExtractText,
            // ExtractTextLines and SearchText work with TextExtractionParser results.
            return ExtractPageTextFragments<StyledTextExtractionParser>(context);
		}

		private PdfTextFragmentCollection ExtractPageTextFragments<TParser>(PdfContentExtractionContext context) where TParser: new() 
		{
			PdfTextFragmentCollection textFragmentCollection = new PdfTextFragmentCollection(new List<PdfTextFragment>());

			PdfCosArray contentsArray = sourcePage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contentsArray != null)
			{
				if (context.TextExtraction.TextExtractionOptions != null)
				{
					if (context.TextExtraction.TextExtractionOptions.VisualExtractionBounds != null)
					{
						// The visual bounds are converted into the space the parser compares
						// against, before parsing starts.
						context.TextExtraction.TextExtractionOptions.StandardExtractionBounds = PageHelper.ViewToUserRectangle(context.TextExtraction.TextExtractionOptions.VisualExtractionBounds, sourcePage);
					}
				}

				TParser textExtractor = new TParser();

				context.TextExtraction.Resources = sourcePage.ContentStreamContainer;
				context.TextExtraction.Encodings = pdfEncodingCollection;

				(textExtractor as PdfContentParser).Context = context.TextExtraction;

                PdfBlockStream memoryStream = new PdfBlockStream();

                for (int i = 0; i < contentsArray.Length; i++)
				{
					PdfCosStream contentsStream = contentsArray[i] as PdfCosStream;

					if (contentsStream != null)
					{
						long position = contentsStream.InternalStream.Position;
						contentsStream.DecodedStream.WriteTo(memoryStream);
						contentsStream.InternalStream.Position = position;
						memoryStream.WriteByte((byte)'\n');
					}
				}

				memoryStream.Position = 0;

				(textExtractor as PdfContentParser).ParseContent(memoryStream, true, true);

				if (context.TextExtraction.TextExtractionOptions != null)
				{
					if (context.TextExtraction.TextExtractionOptions.VisualExtractionBounds != null)
					{
						// With bounds set, fragments left with no glyphs inside them are dropped.
						// Iterating backwards keeps the indices valid while removing.
						for (int i = (textExtractor as TextExtractionParser).Fragments.Count - 1; i >= 0; i--)
						{
							if ((textExtractor as TextExtractionParser).Fragments[i].Glyphs.Count == 0)
							{
								(textExtractor as TextExtractionParser).Fragments.RemoveAt(i);	
							}
						}
					}
				}

				textFragmentCollection = new PdfTextFragmentCollection((textExtractor as TextExtractionParser).Fragments);

				// CropBox is preferred. MediaBox is used when no crop box is set.
				PdfStandardRectangle page = sourcePage.CropBox;
				
				if (page == null)
				{
					page = sourcePage.MediaBox;
				}

				int pageRotation = sourcePage.Rotation;
				
				double pageLLX = page.LLX;
				double pageLLY = page.LLY;
				double pageURX = page.URX;
				double pageURY = page.URY;

				for (int i = 0; i < textFragmentCollection.Count; i++)
				{
					PdfTextFragment textFragment = textFragmentCollection[i];

					for (int j = 0; j < textFragment.Glyphs.Count; j++)
					{
						PdfTextGlyph glyph = textFragment.Glyphs[j];

						for (int k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							PageHelper.UserToView(glyph.GlyphCorners[k], pageLLX, pageLLY, pageURX, pageURY, pageRotation);
							PageHelper.UserToView(glyph.TypographicGlyphCorners[k], pageLLX, pageLLY, pageURX, pageURY, pageRotation);
						}
					}
					
					// Refreshes the fragment after its glyph corners are processed.
					textFragment.UpdateCorners();
				}
			}

			return textFragmentCollection;
		}
		
		/// <summary>
		/// Extracts all text from the page.
		/// </summary>
		/// <returns>Returns text extracted from the page.</returns>
		public string ExtractText()
		{
			return ExtractText(new PdfContentExtractionContext());
		}
		
		/// <summary>
		/// Extracts text from the page using specified extraction context.
		/// </summary>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Returns text extracted from the page.</returns>
		public string ExtractText(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			StringBuilder text = new StringBuilder();

			PdfTextFragmentCollection textFragmentCollection = ExtractPageTextFragments<TextExtractionParser>(context);

			for (int i = 0; i < textFragmentCollection.Count; i++)
			{
				if (i > 0)
				{
					// A new line starts only when both the top-left (corner 0) and bottom-left
					// (corner 3) Y values move by more than vectors × font size. Example: at font
					// size 10 that is more than 3 units. Otherwise a horizontal gap over offset ×
					// font size (1.28 at size 10) inserts a space, unless the fragment already
					// begins with one.
					if (((Math.Abs(textFragmentCollection[i - 1].FragmentCorners[0].Y - textFragmentCollection[i].FragmentCorners[0].Y) > textFragmentCollection[i].TransformedFontSize * vectors) && (Math.Abs(textFragmentCollection[i - 1].FragmentCorners[3].Y - textFragmentCollection[i].FragmentCorners[3].Y) > textFragmentCollection[i].TransformedFontSize * vectors)))
					{
						text.Append("\r\n");
					}
					else if (Math.Abs(textFragmentCollection[i].FragmentCorners[0].X - textFragmentCollection[i - 1].FragmentCorners[2].X) > textFragmentCollection[i].TransformedFontSize * offset)
					{
						if (textFragmentCollection[i].Text.Length == 0 || textFragmentCollection[i].Text[0] != ' ')
						{
							text.Append(" ");
						}
					}
				}
				text.Append(textFragmentCollection[i].Text);
			}

			return text.ToString();
		}
		
		/// <summary>
		/// Extracts all text lines from the page.
		/// </summary>
		/// <returns>Returns lines extracted from the page.</returns>
		public PdfTextLineCollection ExtractTextLines()
		{
			return ExtractTextLines(new PdfContentExtractionContext());
		}
		
		/// <summary>
		/// Extracts text lines from the page using specified extraction context.
		/// </summary>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Returns lines extracted from the page.</returns>
		public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			List<PdfTextLine> lineCollection = new List<PdfTextLine>();

			List<PdfTextFragment> textFragmentCollection = new List<PdfTextFragment>();

            PdfTextFragmentCollection textFragmentCollection1 = ExtractPageTextFragments<TextExtractionParser>(context);

			for (int i = 0; i < textFragmentCollection1.Count; i++)
			{
				if (i > 0)
				{
					// Same line-break rule as ExtractText. The fragments gathered so far are
					// closed into a line before the current fragment starts the next one.
					if (((Math.Abs(textFragmentCollection1[i - 1].FragmentCorners[0].Y - textFragmentCollection1[i].FragmentCorners[0].Y) > textFragmentCollection1[i].TransformedFontSize * vectors) && (Math.Abs(textFragmentCollection1[i - 1].FragmentCorners[3].Y - textFragmentCollection1[i].FragmentCorners[3].Y) > textFragmentCollection1[i].TransformedFontSize * vectors)))
					{
						PdfTextLine line = new PdfTextLine();
						line.TextFragments = new PdfTextFragmentCollection(textFragmentCollection);
						line.Build(offset);

						lineCollection.Add(line);

						textFragmentCollection = new List<PdfTextFragment>();
					}
				}

				textFragmentCollection.Add(textFragmentCollection1[i]);
			}

			// Flushes the last line. An empty page yields an empty collection, not one empty line.
			if (textFragmentCollection.Count > 0)
			{
				PdfTextLine line = new PdfTextLine();
				line.TextFragments = new PdfTextFragmentCollection(textFragmentCollection);
				line.Build(offset);

				lineCollection.Add(line);
			}

			return new PdfTextLineCollection(lineCollection);
		}
		
		/// <summary>
		/// Extracts all words from the page.
		/// </summary>
		/// <returns>Returns words extracted from the page.</returns>
		public PdfTextWordCollection ExtractWords()
		{
			return ExtractWords(new PdfContentExtractionContext());
		}
		
		/// <summary>
		/// Extracts words from the page using specified extraction context.
		/// </summary>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Returns words extracted from the page.</returns>
		public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			PdfTextExtractionOptions extractionOptions = context.TextExtractionOptions;
			// The fragment search runs without the text extraction options. The bounds filter is
			// then applied to whole words below, using their four corners. The options are put
			// back afterwards.
			context.TextExtractionOptions = null;

			// A word is any run of non-whitespace between word boundaries.
			PdfTextSearchResultCollection textSearchResultCollection = SearchText(@"(\b[^\s]+\b)", PdfTextSearchOptions.RegExSearch, context);
			
			context.TextExtractionOptions = extractionOptions;

			List<PdfTextWord> textWordCollection = new List<PdfTextWord>();
			
			for (int i = 0; i < textSearchResultCollection.Count; i++)
			{
				PdfTextWord textWord = new PdfTextWord(textSearchResultCollection[i].Text);
				
				textWord.TextFragments = textSearchResultCollection[i].TextFragments;

				textWordCollection.Add(textWord);
			}
						
			if (context.TextExtractionOptions != null)
			{
				if (context.TextExtractionOptions.VisualExtractionBounds != null)
				{
					PdfVisualRectangle rectangle = context.TextExtractionOptions.VisualExtractionBounds;
					
					int matches = 0;

					// Iterates backwards so RemoveAt does not shift the words still to be checked.
					for (int i = textWordCollection.Count - 1; i >= 0; i--)
					{
						matches = 0;

						for (int j = 0; j < textWordCollection[i].WordCorners.Length; j++)
						{
							if (rectangle.IsPointInRectangle(textWordCollection[i].WordCorners[j]))
							{
								matches++;

								if (context.TextExtractionOptions.IncludePartialMatches)
								{
									break;
								}
							}
						}

						// With IncludePartialMatches, one corner inside the bounds keeps the word.
						// Without it, all four corners must be inside.
						if (((matches > 0) && context.TextExtractionOptions.IncludePartialMatches) == false)
						{
							if (matches != 4)
							{
								textWordCollection.RemoveAt(i);
							}
						}
					}
				}
			}
			
			return new PdfTextWordCollection(textWordCollection);
		}
		
		/// <summary>
		/// Extracts page content stream operators from the page.
		/// </summary>
		/// <returns>Returns page content stream operators extracted from the page.</returns>
		public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
		{
			PdfOperatorCollectorTransform collector = new PdfOperatorCollectorTransform();

			PdfPageTransformer pageTransformer = new PdfPageTransformer(sourcePage);

			// Operators are collected by running the page transform through the collector, not by
			// parsing here.
			pageTransformer.ApplyTransform(collector);

			return collector.Operators;
		}
		
		/// <summary>
		/// Searches within all text fragments of the page using default search options (Case insensitive).
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <returns>Returns text fragments that contain specified text.</returns>
		public PdfTextSearchResultCollection SearchText(string text)
		{
			return SearchText(text, PdfTextSearchOptions.CaseInsensitiveSearch);
		}

		/// <summary>
		/// Searches within all test fragments of the page.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <returns>Returns text fragments that contain specified text .</returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
		{
			return SearchText(text, searchOptions, new PdfContentExtractionContext());
		}
		
		/// <summary>
		/// Searches within all test fragments of the page.
		/// </summary>
		/// <param name="text">Text to search.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Returns text fragments that contain specified text .</returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			List<PdfTextSearchResult> results = new List<PdfTextSearchResult>();
			
			StringBuilder allFragmentsText = new StringBuilder();
			
			PdfTextFragmentCollection textFragments = ExtractTextFragments(context);

			// One slot per fragment, plus one for the sentinel.
			int[] lengths = new int[textFragments.Count + 1];
			
			int j = 0;

			for (j = 0; j < textFragments.Count; j++)
			{
				if (j > 0)
				{
					if (((Math.Abs(textFragments[j - 1].FragmentCorners[0].Y - textFragments[j].FragmentCorners[0].Y) > textFragments[j].TransformedFontSize * vectors) && (Math.Abs(textFragments[j - 1].FragmentCorners[3].Y - textFragments[j].FragmentCorners[3].Y) > textFragments[j].TransformedFontSize * vectors))) 
					{
						// A line change normally becomes a single space, so a phrase broken across
						// lines can still match. IgnoreNewLineSpace joins the lines with nothing
						// between them.
						if ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) == 0)
						{
							allFragmentsText.Append(" ");
						}
					}
					else if ((Math.Abs(textFragments[j].FragmentCorners[0].X - textFragments[j - 1].FragmentCorners[2].X) > textFragments[j].TransformedFontSize * offset) && (textFragments[j].Text.Length == 0 || textFragments[j].Text[0] != ' '))
					{
						allFragmentsText.Append(" ");
					}
				}

				// Records where fragment j starts in the joined text. It must come after any
				// separator is appended and before the fragment text, so offsets map back to
				// fragments.
				lengths[j] = allFragmentsText.Length;

				allFragmentsText.Append(textFragments[j].Text);
			}

			// Sentinel past the last real start offset. It lets the scan below stop on the last
			// fragment without a bounds check. Any match offset is smaller than this value.
			lengths[j] = 999999999;
			
			string fragmentsText = allFragmentsText.ToString();
			
			List<string> foundItems = new List<string>();
			List<int> foundIndexes = new List<int>();
			
			SearchText(fragmentsText, text, searchOptions, foundItems, foundIndexes);

			int foundIndex = 0;			

			for (int i = 0; i < foundItems.Count; i++)
			{
				foundIndex = foundIndexes[i];
				// From here on, text holds the matched string, not the search pattern.
				text = foundItems[i];
				string textLower = text.ToLower();

				int index = 0;

				// Walks to the first fragment whose start offset lies beyond the match, then steps
				// back one. Example: fragments "ab" and "cd" joined with a space give lengths {0,
				// 3, 999999999}. A match at offset 4 stops at index 2, so index becomes 1 and
				// resultIndex becomes 1.
				for(; foundIndex >= lengths[index]; index++)
				{
				}

				index -= 1;
				int resultIndex = foundIndex - lengths[index];

				StringBuilder searchAreaText = null;
				
				int k = 0;

				// When glyph count and text length differ, a glyph can carry more than one
				// character. The glyph index is then found by adding up glyph texts until they
				// reach resultIndex. Otherwise the character offset is used directly as the glyph
				// index.
				if (textFragments[index].Glyphs.Count != textFragments[index].Text.Length && resultIndex > 0)
				{
					searchAreaText = new StringBuilder();

					PdfTextGlyphCollection glyphCollection = textFragments[index].Glyphs;

					for (k = 0; k < glyphCollection.Count; k++)
					{
						if (resultIndex <= searchAreaText.Length)
						{
							break;
						}
						
						searchAreaText.Append(glyphCollection[k].Text);
					}

				}
				else
				{
					k = resultIndex;
				}

				int initGlyphIndex = k;

				int resultTextIndex = 0;

				List<PdfTextFragment> insertedFragments = new List<PdfTextFragment>();

				// Consumes glyphs until the matched text is covered. Each glyph's text is located
				// inside the match, case-insensitively, from the current position. When a fragment
				// runs out of glyphs, its matched span is split off and matching continues at
				// glyph 0 of the next fragment. This is how a result can span several fragments.
				while (resultTextIndex < text.Length)
				{
					string textPart = textFragments[index].Glyphs[k].Text.ToLower();
					resultTextIndex = textLower.IndexOf(textPart, resultTextIndex, StringComparison.OrdinalIgnoreCase) + textPart.Length;

					k++;

					if (k >= textFragments[index].Glyphs.Count)
					{
						PdfTextFragment fragment = textFragments[index].ExtractTextFragment(initGlyphIndex, k - initGlyphIndex);
						insertedFragments.Add(fragment);
						index++;
						initGlyphIndex = 0;
						k = 0;
					}
				}
			
				// Adds the trailing part that lies in the last fragment. This is skipped when the
				// match ended exactly at a fragment boundary, which is already added above.
				if (initGlyphIndex != k)
				{
					PdfTextFragment currentFragment = textFragments[index].ExtractTextFragment(initGlyphIndex, k - initGlyphIndex);
					insertedFragments.Add(currentFragment);
				}

				PdfTextSearchResult textSearchResult = new PdfTextSearchResult(text);
				textSearchResult.TextFragments = new PdfTextFragmentCollection(insertedFragments);
				results.Add(textSearchResult);
			}

			return new PdfTextSearchResultCollection(results);
		}
		
		private void SearchText(string text, string regEx, PdfTextSearchOptions options, List<string> foundItems, List<int> foundIndexes)
		{
			if ((options & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
			{
				// In RegExSearch mode the case and whole-word flags are not applied. Match offsets
				// refer to the joined text unchanged.
				Regex regex = new Regex(regEx, RegexOptions.None);
				
				MatchCollection matches = regex.Matches(text);
				
				for (int i = 0; i < matches.Count; i++)
				{
					foundItems.Add(matches[i].Value);
					foundIndexes.Add(matches[i].Index);
				}
			}
			else
			{
				// An empty or null search term gives no results.
				if (string.IsNullOrEmpty(regEx))
				{
					return;
				}

				// Case-insensitive search lowercases both strings. The reported item is the
				// lowercased term, and offsets refer to the lowercased text.
				if ((options & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
				{
					text = text.ToLower();
					regEx = regEx.ToLower();
				}

				int indexInsensitiveOf = text.IndexOf(regEx);

				while (indexInsensitiveOf != -1)
				{
					bool match = true;

					// Whole-word search rejects a hit when a letter or digit touches either end.
					// The start and end of the text count as boundaries.
					if ((options & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
					{
						if (indexInsensitiveOf > 0)
						{
							match = match && (!char.IsLetterOrDigit(text[indexInsensitiveOf - 1]));
						}
						if (indexInsensitiveOf + regEx.Length < text.Length)
						{
							match = match && (!char.IsLetterOrDigit(text[indexInsensitiveOf + regEx.Length]));
						}
					}

					if (match)
					{
						foundItems.Add(regEx);
						foundIndexes.Add(indexInsensitiveOf);
					}

					// Resumes after the whole hit, so overlapping occurrences are not reported.
					indexInsensitiveOf = text.IndexOf(regEx, indexInsensitiveOf + regEx.Length);
				}
			}
		}
		
		#endregion
	}
}
