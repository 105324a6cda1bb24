using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.Android;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents content extractor for PDF pages.
	/// </summary>
	public class PdfContentExtractor
	{
		private byte[] readBuffer = null;
		private PdfPage pdfPage = null;
		internal const Double defaultLimit = 128;
		private PdfEncodingCollection encodings;
		/// <summary>
		/// This factor is applied to the transformed font size to tell a new line from baseline
		/// jitter on the same line.
		/// </summary>
		private Double defaultLineHeight = 0.3;

		/// <summary>
		/// Creates new instance of the PdfContentExtractor with specified pdf page.
		/// </summary>
		/// <param name="page">Pdf page to extract content from.</param>
		public PdfContentExtractor(PdfPage page)
		{
			pdfPage = page;
			encodings = new PdfEncodingCollection();
		}

		/// <summary>
		/// Gets the encodings of fonts used while extracting text from pdf page.
		/// </summary>
		public PdfEncodingCollection Encodings
		{
			get
			{
				return encodings;
			}
		}

		/// <summary>
		/// Extract color spaces from pdf page.
		/// </summary>
		/// <returns>List of color spaces.</returns>
		public PdfColorSpaceCollection ExtractColorSpaces()
		{
			List<PdfColorSpace> cspaces = new List<PdfColorSpace>();
			HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();

			PdfCosDictionary resources = pdfPage.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				CollectColorSpaces(resources, cspaces, visited);
			}

			return new PdfColorSpaceCollection(cspaces);
		}

		private void CollectColorSpaces(PdfCosDictionary resources, List<PdfColorSpace> cspaces, HashSet<PdfCosDictionary> visited)
		{
			PdfCosDictionary dict = resources[PdfNames.ColorSpace] as PdfCosDictionary;
			if (dict != null)
			{
				string[] names = dict.Keys;
				foreach (string name in names)
				{
					PdfColorSpace cspace = PdfColorSpace.CreateFromCosColorSpace(dict[name]);
					cspaces.Add(cspace);
				}
			}

			// check x-objects
			dict = resources[PdfNames.XObject] as PdfCosDictionary;
			if (dict != null)
			{
				string[] names = dict.Keys;
				foreach (string name in names)
				{
					PdfCosDictionary xobject = dict[name] as PdfCosDictionary;
					if (xobject != null)
					{
						// check form x-objects (sub resources)
						string subtype = xobject.GetKeyValueAsString(PdfNames.Subtype, "");
						// Only form XObjects have their own resources to search. Images and other
						// subtypes are skipped.
						if (subtype == "Form")
						{
							PdfCosDictionary formresources = xobject[PdfNames.Resources] as PdfCosDictionary;
							if (formresources != null)
							{
								// The visited set makes a form reached more than once, including
								// through a cycle, contribute only once. Color spaces themselves
								// are not de-duplicated, so the same one defined at page and form
								// level is listed twice.
								if (!visited.Contains(xobject))
								{
									visited.Add(xobject);
									CollectColorSpaces(formresources, cspaces, visited);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts visual ojects from pdf page.
		/// </summary>
		/// <param name="includeImageData">Includes image data in results image visual objects. Specifying false can significantly save memory by not storing multiple copies of the same image in memory but final in application usages depends on scenario.</param>
		/// <returns>List of pdf visual objects on the pdf page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
		{
			return ExtractVisualObjects(includeImageData, false);
		}

		/// <summary>
		/// Extracts visual ojects from pdf page.
		/// </summary>
		/// <param name="includeImageData">Includes image data in results image visual objects. Specifying false can significantly save memory by not storing multiple copies of the same image in memory but final in application usages depends on scenario.</param>
		/// <param name="keepGraphicContainers">Maintains unnecessary graphic containers. Specifying true can keep extra empty text/form x-object and clip path that are not really necessary and otherwise removed.</param>
		/// <returns>List of pdf visual objects on the pdf page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
		{
			return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts visual ojects from pdf page.
		/// </summary>
		/// <param name="includeImageData">Includes image data in results image visual objects. Specifying false can significantly save memory by not storing multiple copies of the same image in memory but final in application usages depends on the scenario.</param>
		/// <param name="keepGraphicContainers">Maintains unnecessary graphic containers. Specifying true can keep extra empty text/form x-object and clip path that are not really necessary and otherwise removed.</param>
		/// <param name="context">The context of the visual objects extraction.</param>
		/// <returns>List of pdf visual objects on the pdf page.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			readBuffer = context.cancelEnabled;

			PdfVisualObjectCollection objects = new PdfVisualObjectCollection(new List<PdfVisualObject>());

			PdfCosArray contents = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// Only a Contents array is read. Any other value yields an empty collection.
			if (contents != null)
			{
				NetworkToken parser = new NetworkToken(pdfPage, -1, readBuffer);
				context.ExtractDisk.AttachAspect = pdfPage.ContentStreamContainer;
				context.ExtractDisk.SortCommand = encodings;
				context.ExtractDisk.NavigateDrive = includeImageData;
				context.ExtractDisk.FreeConfig = keepGraphicContainers;
				context.ExtractDisk.EditFunction = context.TextExtractionContext;
				parser.Context = context.ExtractDisk;

				// use memory stream to concatenate separate contents parts in parsing order
				PdfBlockStream tempContentStreamBase = new PdfBlockStream();
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream cstream = contents[index] as PdfCosStream;
					if (cstream != null)
					{
						// Only stream entries are concatenated, in array order, and other entries
						// are skipped.
						cstream.DecodedStream.WriteTo(tempContentStreamBase);
						// inject new lines to avoid possible issues with last operand of one content and first operand of next content
						tempContentStreamBase.WriteByte(10);
					}
				}

				// move to start
				tempContentStreamBase.Position = 0;

				// start parsing
				parser.ParseContent(tempContentStreamBase, true, true, new HashSet<PdfCosDictionary>());

				// transform the corners of the extracted visual objects
				TransformVisualObjectCorners(parser.CleanDockingPane);

				objects = new PdfVisualObjectCollection(parser.CleanDockingPane);
			}

			return objects;
		}

		private void TransformVisualObjectCorners(IList< PdfVisualObject> objects)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				// for image
				if (objects[i].Type == PdfVisualObjectType.Image)
				{
					PdfImageVisualObject imageVo = objects[i] as PdfImageVisualObject;
					for (int k = 0; k < imageVo.Image.ImageCorners.Length; k++)
					{
						imageVo.Image.ImageCorners[k] = StreamHelper.FreeDialog(imageVo.Image.ImageCorners[k], pdfPage);
					}
				}

				// for subform
				else if (objects[i].Type == PdfVisualObjectType.FormXObject)
				{
					PdfFormXObjectVisualObject subformVo = objects[i] as PdfFormXObjectVisualObject;
					for (int k = 0; k < subformVo.FormXObjectCorners.Length; k++)
					{
						subformVo.FormXObjectCorners[k] = StreamHelper.FreeDialog(subformVo.FormXObjectCorners[k], pdfPage);
					}
					// Nested forms are transformed recursively so that their children use page
					// coordinates too.
					TransformVisualObjectCorners(subformVo.VisualObjects);
				}

				// for text
				else if (objects[i].Type == PdfVisualObjectType.Text)
				{
					PdfTextVisualObject textVo = objects[i] as PdfTextVisualObject;
					PdfTextFragment fragment = textVo.TextFragment;
					for (int j = 0; j < fragment.Glyphs.Count; j++)
					{
						PdfTextGlyph glyph = fragment.Glyphs[j];
						for (int k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							glyph.GlyphCorners[k] = StreamHelper.FreeDialog(glyph.GlyphCorners[k], pdfPage);
						}
					}

					// update fragment text bounding box corners
					if (fragment.Glyphs.Count > 0)
					{
						// After the glyphs are transformed, the fragment box is rebuilt with
						// corners 0 and 3 from the first glyph and corners 1 and 2 from the last.
						// This assumes glyphs run from start to end along the fragment.
						fragment.FragmentCorners[0] = fragment.Glyphs[0].GlyphCorners[0];
						fragment.FragmentCorners[1] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[1];
						fragment.FragmentCorners[2] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[2];
						fragment.FragmentCorners[3] = fragment.Glyphs[0].GlyphCorners[3];
					}
				}

				// for path
				else if (objects[i].Type == PdfVisualObjectType.Path)
				{
					PdfPathVisualObject pathVo = objects[i] as PdfPathVisualObject;
					for (int j = 0; j < pathVo.PathItems.Count; j++)
					{
						if (pathVo.PathItems[j].Points != null)
						{
							for (int k = 0; k < pathVo.PathItems[j].Points.Length; k++)
							{
								pathVo.PathItems[j].Points[k] = StreamHelper.FreeDialog(pathVo.PathItems[j].Points[k], pdfPage);
							}
						}

						// Transforming to page space can swap the rectangle's corners, so they are
						// normalized back to lower-left and upper-right. For example, (30,5) and
						// (10,25) become (10,5) and (30,25). This requires at least two points.
						if (pathVo.PathItems[j].Type == PdfPathItemType.Rectangle)
						{
							PdfPoint[] points = new PdfPoint[2];
							points[0] = new PdfPoint(Math.Min(pathVo.PathItems[j].Points[0].X, pathVo.PathItems[j].Points[1].X), Math.Min(pathVo.PathItems[j].Points[0].Y, pathVo.PathItems[j].Points[1].Y));
							points[1] = new PdfPoint(Math.Max(pathVo.PathItems[j].Points[0].X, pathVo.PathItems[j].Points[1].X), Math.Max(pathVo.PathItems[j].Points[0].Y, pathVo.PathItems[j].Points[1].Y));
							pathVo.PathItems[j].Points[0] = points[0];
							pathVo.PathItems[j].Points[1] = points[1];
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts images on the pdf page.
		/// </summary>
		/// <param name="includeImageData">Specifies whether to include existing image data or not. Specifying false can highly reduce memory usage.</param>
		/// <returns>List of pdf images on the pdf page.</returns>
		public PdfVisualImageCollection ExtractImages(bool includeImageData)
		{
			// This reuses whatever buffer the last context-based call left here and allocates 1 MB
			// only when none is set.
			if (readBuffer == null)
			{
				readBuffer = new byte[1024 * 1024];
			}

			PdfVisualImageCollection images = new PdfVisualImageCollection(new List<PdfVisualImage>());

			PdfCosArray contents = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				LineTree parser = new LineTree(pdfPage, readBuffer);
				parser.ClosePage = includeImageData;
				parser.Context = pdfPage.ContentStreamContainer;
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream cstream = contents[index] as PdfCosStream;
					if (cstream != null)
					{
						// Unlike the text and visual paths, each content stream is parsed on its
						// own. HandleEndParsing runs once after all of them.
						parser.ParseContent(cstream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				parser.HandleEndParsing();

				for (int i = 0; i < parser.PublishPane.Count; i++)
				{
					for (int k = 0; k < parser.PublishPane[i].ImageCorners.Length; k++)
					{
						parser.PublishPane[i].ImageCorners[k] = StreamHelper.FreeDialog(parser.PublishPane[i].ImageCorners[k], pdfPage);
					}
				}

				images = new PdfVisualImageCollection(parser.PublishPane);
			}

			return images;
		}

		/// <summary>
		/// Extracts optional content group specified during extraction of the visual content of the page.
		/// </summary>
		/// <param name="ocgName">Optional Content Group name to extract.</param>
		/// <returns>The extracted optional content on page. Returns null when specified OCG is not found.</returns>
		public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
		{
			if (readBuffer == null)
			{
				readBuffer = new byte[1024 * 1024];
			}

			PdfPageOptionalContent content = null;

			PdfCosArray contents = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				ContextSerializer parser = new ContextSerializer(pdfPage, readBuffer);
				parser.TestToolbox = ocgName;
				parser.Context = pdfPage.ContentStreamContainer;
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream cstream = contents[index] as PdfCosStream;
					if (cstream != null)
					{
						parser.ParseContent(cstream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				parser.HandleEndParsing();

				// When the parser captured nothing, the method returns null.
				if (parser.DisableMemory.Length > 0)
				{
					parser.DisableMemory.Position = 0;

					PdfCosStream newContent = new PdfCosStream();
					// The captured content is stored Flate-compressed, so the Filter entry must
					// name FlateDecode to match.
					newContent.InternalStream = Filter.RemoveStream(parser.DisableMemory);
					newContent[PdfNames.Filter] = PdfNames.FlateDecode;

					PdfCosDictionary page = new PdfCosDictionary();
					page[PdfNames.Contents] = newContent;
					page[PdfNames.Resources] = parser.JoinCondition;
					// Boxes and rotation are copied from the source page so that the standalone
					// page keeps the same geometry.
					page[PdfNames.MediaBox] = pdfPage.ContentStreamContainer[PdfNames.MediaBox];
					page[PdfNames.CropBox] = pdfPage.ContentStreamContainer[PdfNames.CropBox];
					page[PdfNames.Rotate] = pdfPage.ContentStreamContainer[PdfNames.Rotate];

					content = new PdfPageOptionalContent(page);
				}
			}

			return content;
		}

		/// <summary>
		/// Extracts basic multi-shape text fragments from the page content.
		/// To extract detailed scoped text fragments use ExtractVisualObjects method.
		/// </summary>
		/// <returns></returns>
		public PdfTextFragmentCollection ExtractTextFragments()
		{
			return ExtractTextFragments(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts basic multi-shape text fragments from the page content.
		/// To extract detailed scoped text fragments use ExtractVisualObjects method.
		/// </summary>
		/// <returns></returns>
		public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			readBuffer = context.cancelEnabled;

			PdfTextFragmentCollection text = null;

			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				text = ExtractRichTextFragments(new TextFileFactory(readBuffer), context);
			}
			else
			{
				List<String> rawText = ExtractSimpleTextFragments(context);

				List<PdfTextFragment> fragments = new List<PdfTextFragment>();
				for (Int32 i = 0; i < rawText.Count; i++)
				{
					// Simple fragments carry text only: no glyph source and no corners. Positions
					// need EnableExtendedInformation.
					PdfTextFragment fragment = new PdfTextFragment(null);
					fragment.FragmentCorners = null;
					fragment.TypographicFragmentCorners = null;
					fragment.Text = rawText[i];
					fragments.Add(fragment);
				}
				text = new PdfTextFragmentCollection(fragments);
			}

			return text;
		}

		private PdfTextFragmentCollection ExtractRichTextFragments(DirectoryType parser, PdfContentExtractionContext context)
		{
			PdfTextFragmentCollection text = new PdfTextFragmentCollection(new List<PdfTextFragment>());

			PdfCosArray contents = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				if (context.QuoteSolution.EditFunction != null)
				{
					if (context.QuoteSolution.EditFunction.VisualExtractionBounds != null)
					{
						context.QuoteSolution.EditFunction.ExtractDisk = StreamHelper.OrderMenuItem(context.QuoteSolution.EditFunction.VisualExtractionBounds, pdfPage);
					}
				}

				parser.ReducePlugin(pdfPage);
				context.QuoteSolution.AttachAspect = pdfPage.ContentStreamContainer;
				context.QuoteSolution.SortCommand = encodings;
				parser.Context = context.QuoteSolution;

				// use memory stream to concatenate separate contents parts in parsing order
				PdfBlockStream tempContentStreamBase = new PdfBlockStream();
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream cstream = contents[index] as PdfCosStream;
					if (cstream != null)
					{
						PdfStream stream = cstream.DecodedStream;
						if (stream != null)
						{
							stream.WriteTo(tempContentStreamBase);
							// inject new lines to avoid possible issues with last operand of one content and first operand of next content
							tempContentStreamBase.WriteByte(10);
						}
					}
				}

				// move to start
				tempContentStreamBase.Position = 0;

				// start parsing
				parser.ParseContent(tempContentStreamBase, true, true, new HashSet<PdfCosDictionary>());

				// remove boundary-exclusive glyphs
				if (context.QuoteSolution.EditFunction != null)
				{
					if (context.QuoteSolution.EditFunction.VisualExtractionBounds != null)
					{
						// Glyphs outside the bounds leave fragments empty, and those are dropped.
						// Removal runs backwards so indexes stay valid.
						for (int index = parser.SaveWindow.Count - 1; index >= 0; index--)
						{
							if (parser.SaveWindow[index].Glyphs.Count == 0)
							{
								parser.SaveWindow.RemoveAt(index);
							}
						}
					}
				}

				// make text
				text = new PdfTextFragmentCollection(parser.SaveWindow);

				// get appropriate mediabox
				PdfStandardRectangle pageBox = pdfPage.CropBox;
				if (pageBox == null)
				{
					pageBox = pdfPage.MediaBox;
				}
				Int32 pageRotate = pdfPage.Rotation;

				Double llx = pageBox.LLX;
				Double lly = pageBox.LLY;
				Double urx = pageBox.URX;
				Double ury = pageBox.URY;

				for (Int32 i = 0; i < text.Count; i++)
				{
					PdfTextFragment fragment = text[i];

					for (Int32 j = 0; j < fragment.Glyphs.Count; j++)
					{
						PdfTextGlyph glyph = fragment.Glyphs[j];

						// text glyph
						for (Int32 k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							StreamHelper.FreeDialog(glyph.GlyphCorners[k], llx, lly, urx, ury, pageRotate);
							StreamHelper.FreeDialog(glyph.TypographicGlyphCorners[k], llx, lly, urx, ury, pageRotate);
						}
					}

					// fragment
					fragment.PrintCommand();
				}
			}

			return text;
		}

		private List<String> ExtractSimpleTextFragments(PdfContentExtractionContext context)
		{
			List<String> text = new List<String>();

			PdfCosArray contents = pdfPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				DirectoryType parser = new DirectoryType(readBuffer);
				parser.ReducePlugin(pdfPage);
				context.QuoteSolution.AttachAspect = pdfPage.ContentStreamContainer;
				context.QuoteSolution.SortCommand = encodings;
				parser.Context = context.QuoteSolution;

				// use memory stream to concatenate separate contents parts in parsing order
				PdfBlockStream tempContentStreamBase = new PdfBlockStream();
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream cstream = contents[index] as PdfCosStream;
					if (cstream != null)
					{
						cstream.DecodedStream.WriteTo(tempContentStreamBase);
						// inject new lines to avoid possible issues with last operand of one content and first operand of next content
						tempContentStreamBase.WriteByte(10);
					}
				}

				// move to start
				tempContentStreamBase.Position = 0;

				// start parsing
				parser.ParseContent(tempContentStreamBase, true, true, new HashSet<PdfCosDictionary>());

				text.AddRange(parser.BuildDrive);
			}

			return text;
		}

		/// <summary>
		/// Extracts text on the pdf page encapsulated in PdfTextFragments.
		/// </summary>
		/// <returns>The text on pdf page.</returns>
		public string ExtractText()
		{
			return ExtractText(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts text on the pdf page encapsulated in PdfTextFragments.
		/// </summary>
		/// <param name="context">The context of the text extraction.</param>
		/// <returns>The text on pdf page.</returns>
		public string ExtractText(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			readBuffer = context.cancelEnabled;

			StringBuilder text = new StringBuilder();

			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				PdfTextFragmentCollection fragments = ExtractRichTextFragments(new DirectoryType(readBuffer), context);

				for (Int32 i = 0; i < fragments.Count; i++)
				{
					if (i > 0)
					{
						// Same line test as InjectSpaceOrNewLine, but here a real CRLF is written.
						// A space is added for a wide gap only when the fragment does not already
						// begin with one.
						if (Math.Abs(fragments[i - 1].FragmentCorners[0].Y - fragments[i].FragmentCorners[0].Y) > fragments[i].TransformedFontSize * defaultLineHeight &&
							Math.Abs(fragments[i - 1].FragmentCorners[3].Y - fragments[i].FragmentCorners[3].Y) > fragments[i].TransformedFontSize * defaultLineHeight)
						{
							text.Append("\r\n");
						}
						else if (Math.Abs(fragments[i].FragmentCorners[0].X - fragments[i - 1].FragmentCorners[2].X) > fragments[i].GetSpaceWidth())
						{
							if (fragments[i].Text.Length == 0 || fragments[i].Text[0] != ' ')
							{
								text.Append(" ");
							}
						}
					}
					text.Append(fragments[i].Text);
				}
			}
			else
			{
				List<String> fragments = ExtractSimpleTextFragments(context);

				for (Int32 i = 0; i < fragments.Count; i++)
				{
					// Without extended information there are no positions, so each raw fragment is
					// put on its own line.
					text.Append(fragments[i] + "\r\n");
				}
			}

			return text.ToString();
		}

		/// <summary>
		/// Extracts pdf page text lines.
		/// </summary>
		/// <returns>List of pdf text lines.</returns>
		/// <remarks>
		/// This method analyzes text fragments coordinates transformation matrix and adjacency.
		/// Thus text spaces at the end and at the beginning of the line is preserved.
		/// </remarks>
		public PdfTextLineCollection ExtractTextLines()
		{
			return ExtractTextLines(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts pdf page text lines.
		/// </summary>
		/// <returns>List of pdf text lines.</returns>
		/// <remarks>
		/// This method analyzes text fragments coordinates transformation matrix and adjacency.
		/// Thus text spaces at the end and at the beginning of the line is preserved.
		/// </remarks>
		public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			readBuffer = context.cancelEnabled;

			bool oldValue = context.TextExtractionContext.EnableExtendedInformation;
			// Line grouping needs fragment corners, so extended information is forced on. The
			// caller's setting is restored before returning.
			context.TextExtractionContext.EnableExtendedInformation = true;

			List<PdfTextLine> lines = new List<PdfTextLine>();
			List<PdfTextFragment> fragments = new List<PdfTextFragment>();

			PdfTextFragmentCollection pageFragments = ExtractRichTextFragments(new DirectoryType(readBuffer), context);

			for (Int32 i = 0; i < pageFragments.Count; i++)
			{
				if (i > 0)
				{
					// A fragment opens a new line only when both corner 0 and corner 3 move
					// vertically beyond the threshold. Until then it joins the pending line.
					if (Math.Abs(pageFragments[i - 1].FragmentCorners[0].Y - pageFragments[i].FragmentCorners[0].Y) > pageFragments[i].TransformedFontSize * defaultLineHeight)
					{
						if (Math.Abs(pageFragments[i - 1].FragmentCorners[3].Y - pageFragments[i].FragmentCorners[3].Y) > pageFragments[i].TransformedFontSize * defaultLineHeight)
						{
							PdfTextLine line = new PdfTextLine();
							line.TextFragments = new PdfTextFragmentCollection(fragments);
							line.QuoteSolution();

							lines.Add(line);

							// flush data
							fragments = new List<PdfTextFragment>();
						}
					}
				}
				fragments.Add(pageFragments[i]);
			}

			// The last pending line is only flushed here, after the loop.
			if (fragments.Count > 0)
			{
				PdfTextLine line = new PdfTextLine();
				line.TextFragments = new PdfTextFragmentCollection(fragments);
				line.QuoteSolution();

				lines.Add(line);
			}

			context.TextExtractionContext.EnableExtendedInformation = oldValue;

			return new PdfTextLineCollection(lines);
		}

		/// <summary>
		/// Extracts pdf page words.
		/// </summary>
		/// <returns>List of pdf text words.</returns>
		public PdfTextWordCollection ExtractWords()
		{
			return ExtractWords(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts pdf page words.
		/// </summary>
		/// <param name="context">The context of the text extraction.</param>
		/// <returns>List of pdf text words.</returns>
		public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			readBuffer = context.cancelEnabled;

			bool extendedInformation = context.TextExtractionContext.EnableExtendedInformation;
			context.TextExtractionContext.EnableExtendedInformation = true;

			PdfVisualRectangle bounds = context.TextExtractionContext.VisualExtractionBounds;
			// Bounds are cleared so the search covers the whole page. They are restored before the
			// corner filter below, which applies them to each word.
			context.TextExtractionContext.VisualExtractionBounds = null;
			// The pattern takes optional leading whitespace, then a run of word characters and the
			// listed punctuation, then exactly one whitespace character. Word text therefore keeps
			// that surrounding whitespace.
			PdfTextSearchResultCollection result = SearchText(@"\s*[\w\.,\*;:\/\-\?\!\r\t'\u0022]+[\s]{1}", PdfTextSearchOptions.RegExSearch, context);
			context.TextExtractionContext.VisualExtractionBounds = bounds;

			List<PdfTextWord> words = new List<PdfTextWord>();

			for (int i = 0; i < result.Count; i++)
			{
				PdfTextWord word = new PdfTextWord(result[i].Text);
				word.TextFragments = result[i].TextFragments;
				words.Add(word);
			}

			if (context.TextExtractionContext != null)
			{
				if (context.TextExtractionContext.VisualExtractionBounds != null)
				{
					bounds = context.TextExtractionContext.VisualExtractionBounds;
					int hits = 0;
					// Iterating backwards lets RemoveAt drop items without skipping the next one.
					for (int i = words.Count - 1; i >= 0; i--)
					{
						hits = 0;
						foreach (PdfPoint point in words[i].WordCorners)
						{
							if (bounds.IsPointInRectangle(point))
							{
								hits++;
								if (context.TextExtractionContext.IncludePartialMatches)
								{
									break;
								}
							}
						}

						// keep partially matched items when allowed, otherwise remove items not entirely inside the bounds
						if (!(hits > 0 && context.TextExtractionContext.IncludePartialMatches) && hits != 4)
						{
							words.RemoveAt(i);
						}
					}
				}
			}

			context.TextExtractionContext.EnableExtendedInformation = extendedInformation;
			return new PdfTextWordCollection(words);
		}

		/// <summary>
		/// Extracts content stream operators from the page.
		/// Faster alternative to ExtractVisualObject mehod when only operator, operands and its metadata is required.
		/// </summary>
		/// <returns>The content stream operators collection extracted from the page.</returns>
		public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
		{
			DockingPaneTable operatorExtractionParser = new DockingPaneTable();
			PdfPageTransformer pageTransformer = new PdfPageTransformer(pdfPage);
			pageTransformer.ApplyTransform(operatorExtractionParser);
			return operatorExtractionParser.EditFunction;
		}

		/// <summary>
		/// Searches the given text on the page.
		/// </summary>
		/// <param name="text">The text to search on the page.</param>
		/// <returns></returns>
		public PdfTextSearchResultCollection SearchText(string text)
		{
			return SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
		}

		/// <summary>
		/// Searches the given text on the page.
		/// </summary>
		/// <param name="text">The text to search on the page.</param>
		/// <param name="searchOptions">The options of the search.</param>
		/// <returns></returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
		{
			return SearchText(text, searchOptions, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Searches the given text on the page.
		/// </summary>
		/// <param name="text">The text to search on the page.</param>
		/// <param name="searchOptions">The options of the search.</param>
		/// <param name="context">The context of the text extraction.</param>
		/// <returns></returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			// An empty needle would match at every position, so it is rejected along with null.
			if (text == null || text.Length == 0)
			{
				throw new ArgumentException("Searched text cannot be null or empty string.");
			}

			readBuffer = context.cancelEnabled;

			List<PdfTextSearchResult> results = new List<PdfTextSearchResult>();

			StringBuilder searchText = new StringBuilder();

			// always extract whole page text
			bool extendedInformation = context.TextExtractionContext.EnableExtendedInformation;        
			// Search needs glyph positions, so extended information is forced on for the
			// extraction only, then restored.
			context.TextExtractionContext.EnableExtendedInformation = true;
			PdfTextFragmentCollection fragments = ExtractTextFragments(context);
			context.TextExtractionContext.EnableExtendedInformation = extendedInformation;
			// One extra slot holds the sentinel written after the loop.
			int[] indexForFragment = new int[fragments.Count + 1];

			int i = 0;
			bool newLineInjected = false;

			for (i = 0; i < fragments.Count; i++)
			{
				if (i > 0)
				{
					newLineInjected = InjectSpaceOrNewLine(searchText, fragments[i], fragments[i - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, newLineInjected);
				}

				// The start index is recorded after any separator is appended, so a separator
				// belongs to the gap and each entry points at the fragment's first character.
				indexForFragment[i] = searchText.Length;
				searchText.Append(fragments[i].Text);
				// Whether the next separator is suppressed comes from this fragment's
				// EditFunction, which replaces the value just returned.
				newLineInjected = fragments[i].EditFunction;
			}

			indexForFragment[i] = 999999999;

			string searchString = searchText.ToString();

			List<string> matches = new List<string>();
			List<int> indexes = new List<int>();

			FindNeedleInAHaystack(searchString, text, searchOptions, matches, indexes);

			int matchIndex = 0;
			string originalMatchedText = "";

			// extract results
			for (int resultIndex = 0; resultIndex < matches.Count; resultIndex++)
			{
				matchIndex = indexes[resultIndex];
				text = matches[resultIndex];
				originalMatchedText = text.ToLower();

				// find index in fragments
				for (i = 0; matchIndex >= indexForFragment[i]; i++)
				{ /* Space intentionally left blank */ }
				int fragmentNumber = i - 1;

				// find start char index
				int startIndexInCurrentFragment = matchIndex - indexForFragment[fragmentNumber];

				int pt = 0;

				// extra precision
				if (fragments[fragmentNumber].Glyphs.Count != fragments[fragmentNumber].Text.Length && startIndexInCurrentFragment > 0)
				{
					// compute preceding text length in currentResult by summing text of all glyphs until glyph index is reached
					StringBuilder glyphBuilder = new StringBuilder();
					PdfTextGlyphCollection glyphs = fragments[fragmentNumber].Glyphs;
					for (pt = 0; pt < glyphs.Count; pt++)
					{
						if (startIndexInCurrentFragment <= glyphBuilder.Length)
						{
							break;
						}
						// glyphs CharCode is unicode it can hold more than 1 character
						glyphBuilder.Append(glyphs[pt].Text);
					}
				}
				else
				{
					pt = startIndexInCurrentFragment;
				}

				// find precise index from fragment
				int fromIndex = pt;

				string searchExtraPrefixText = null;
				PdfTextFragmentCollection prefix = null;

				// create search prefix if required
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultPrefixLength > 0)
					{
						prefix = GetPrefixFragments(fragments, fragmentNumber, fromIndex, context.TextSearchContext.TextSearchResultPrefixLength);

						if (prefix != null)
						{
							newLineInjected = false;
							StringBuilder searchPrefix = new StringBuilder();
							for (i = 0; i < prefix.Count; i++)
							{
								if (i > 0)
								{
									newLineInjected = InjectSpaceOrNewLine(searchPrefix, prefix[i], prefix[i - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, newLineInjected);
								}

								searchPrefix.Append(prefix[i].Text);
								newLineInjected = prefix[i].EditFunction;
							}

							searchExtraPrefixText = searchPrefix.ToString();
						}
					}
				}

				int destIndex = 0;

				// count number of fragments necessary to fulfull search request and compute toIndex
				// may need to go through Glyphs list to find exact index
				List<PdfTextFragment> temporaryFragments = new List<PdfTextFragment>();
				// This consumes the matched text glyph by glyph and may run into following
				// fragments. Each fragment that is passed through adds the sub-fragment from
				// fromIndex to its end.
				while (destIndex < text.Length && pt < fragments[fragmentNumber].Glyphs.Count)
				{
					string fragmentText = fragments[fragmentNumber].Glyphs[pt].Text.ToLower();
					if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
					{
						// normalize char to remove diacritics (IgnoreNonSpacingMark normalizations)
						fragmentText = fragmentText.Normalize(NormalizationForm.FormKD);
						Regex regex = new Regex(@"[^a-zA-Z0-9 ]+", RegexOptions.IgnoreCase);
						fragmentText = regex.Replace(fragmentText, "");
					}

					int nextFragmentTextIndex = originalMatchedText.IndexOf(fragmentText, destIndex, StringComparison.OrdinalIgnoreCase);

					// if double char cannot be resolved (as single A 00C4) then try to fix the text
					// can happen after normalization
					while (nextFragmentTextIndex == -1 && fragmentText.Length > 1)
					{
						fragmentText = fragmentText.Substring(0, fragmentText.Length - 1);
						nextFragmentTextIndex = originalMatchedText.IndexOf(fragmentText, destIndex, StringComparison.OrdinalIgnoreCase);
					}

					if (nextFragmentTextIndex == -1)
					{
						// set empty in case of unresolvable fallback
						fromIndex = 0;
						pt = 0;
						break;
					}
					destIndex = nextFragmentTextIndex + fragmentText.Length;

					pt++;
					// Once the current fragment's glyphs are used up, its tail is kept and
					// matching goes on at glyph 0 of the next fragment.
					if (pt >= fragments[fragmentNumber].Glyphs.Count)
					{
						PdfTextFragment subFragment = fragments[fragmentNumber].ExtractTextFragment(fromIndex, pt - fromIndex);
						temporaryFragments.Add(subFragment);
						fragmentNumber++;
						fromIndex = 0;
						pt = 0;
					}
				}

				if (fromIndex != pt)
				{
					PdfTextFragment subFragment = fragments[fragmentNumber].ExtractTextFragment(fromIndex, pt - fromIndex);
					temporaryFragments.Add(subFragment);
				}

				// check temporary fragment loop case
				if (temporaryFragments.Count == 0)
				{
					temporaryFragments.Add(fragments[fragmentNumber]);
				}

				string searchExtraSuffixText = null;
				PdfTextFragmentCollection suffix = null;
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultSuffixLength > 0)
					{
						// The suffix starts at the glyph after the match. GetSuffixFragments moves
						// to the next fragment when pt is already at the end.
						suffix = GetSuffixFragments(fragments, fragmentNumber, pt, context.TextSearchContext.TextSearchResultSuffixLength);

						if (suffix != null)
						{
							newLineInjected = false;
							StringBuilder searchSuffix = new StringBuilder();
							for (i = 0; i < suffix.Count; i++)
							{
								if (i > 0)
								{
									newLineInjected = InjectSpaceOrNewLine(searchSuffix, suffix[i], suffix[i - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, newLineInjected);
								}

								searchSuffix.Append(suffix[i].Text);
								newLineInjected = suffix[i].EditFunction;
							}

							searchExtraSuffixText = searchSuffix.ToString();
						}
					}
				}

				// build final result
				PdfTextSearchResult resultInstance = new PdfTextSearchResult(text, searchExtraPrefixText, searchExtraSuffixText);
				resultInstance.TextFragments = new PdfTextFragmentCollection(temporaryFragments);
				resultInstance.PrefixTextFragments = prefix;
				resultInstance.SuffixTextFragments = suffix;
				results.Add(resultInstance);
			}

			return new PdfTextSearchResultCollection(results);
		}

		private void FindNeedleInAHaystack(String haystack, String needle, PdfTextSearchOptions options, List<String> matches, List<Int32> indexes)
		{
			// A regex search ignores the case, accent and whole-word options. Indexes are
			// positions in the unmodified haystack. An invalid pattern makes the Regex constructor
			// throw ArgumentException.
			if ((options & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
			{
				Regex regexText = new Regex(needle, RegexOptions.None);
				MatchCollection searchResult = regexText.Matches(haystack);
				for (int i = 0; i < searchResult.Count; i++)
				{
					matches.Add(searchResult[i].Value);
					indexes.Add(searchResult[i].Index);
				}

				// result will be ignored, return
				return;
			}

			List<Int32> origin = null;
			if ((options & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
			{
				haystack = haystack.ToLower();
				needle = needle.ToLower();
			}

			if ((options & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
			{
				// normalize char to remove diacritics (IgnoreNonSpacingMark normalizations)
				Regex regex = new Regex(@"[^a-zA-Z0-9 ]+", RegexOptions.IgnoreCase);
				origin = new List<Int32>();
				haystack = NormalizeWithOrigin(haystack, regex, origin);
				needle = regex.Replace(needle.Normalize(NormalizationForm.FormKD), "");
			}

			int locus = haystack.IndexOf(needle);
			bool validate = true;
			while (locus != -1)
			{
				validate = true;
				// A match at either end of the haystack counts as bounded on that side. Only
				// letters and digits count as word characters, so punctuation next to the match
				// still lets it through.
				if ((options & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
				{
					if (locus > 0)
					{
						validate = validate && !char.IsLetterOrDigit(haystack[locus - 1]);
					}

					if (locus + needle.Length < haystack.Length)
					{
						validate = validate && !char.IsLetterOrDigit(haystack[locus + needle.Length]);
					}
				}

				if (validate)
				{
					// The needle is reported rather than the haystack slice, so in a
					// case-insensitive search the result text is the lowercased needle.
					matches.Add(needle);
					indexes.Add(origin != null ? origin[locus] : locus);
				}

				// Searching goes on after the end of the previous occurrence, so overlapping
				// occurrences are not reported. "aa" in "aaa" gives one match, at 0.
				locus = haystack.IndexOf(needle, locus + needle.Length);
			}
		}

		private static String NormalizeWithOrigin(String text, Regex regex, List<Int32> origin)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				int count = (char.IsHighSurrogate(text[i]) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1])) ? 2 : 1;
				string part = regex.Replace(text.Substring(i, count).Normalize(NormalizationForm.FormKD), "");
				for (int k = 0; k < part.Length; k++)
				{
					origin.Add(i);
				}
				builder.Append(part);
				i += count - 1;
			}
			return builder.ToString();
		}

		private PdfTextFragmentCollection GetPrefixFragments(PdfTextFragmentCollection fragments, Int32 fragmentNumber, Int32 index, Int32 length)
		{
			PdfTextFragmentCollection subFragments = null;

			// Returns null when the match starts at the first glyph of the first fragment, since
			// there is nothing before it. The length is counted in glyphs, not characters.
			if (fragmentNumber > 0 || index > 0)
			{
				List<PdfTextFragment> tempFragments = new List<PdfTextFragment>();

				while (length > 0 && fragmentNumber >= 0)
				{
					PdfTextFragment tempFragment = fragments[fragmentNumber];
					Int32 sublen = Math.Min(length, index);
					// The prefix walks backwards, so each piece is inserted at the front to keep
					// reading order. For length 5 at glyph 2 of fragment 3, where fragment 2 has
					// 10 glyphs, it takes glyphs 0 to 1 of fragment 3 and then glyphs 7 to 9 of
					// fragment 2.
					tempFragments.Insert(0, tempFragment.ExtractTextFragment(index - sublen, sublen));
					length -= sublen;
					fragmentNumber--;
					if (fragmentNumber >= 0)
					{
						index = fragments[fragmentNumber].Glyphs.Count;
					}
				}

				subFragments = new PdfTextFragmentCollection(tempFragments);
			}

			return subFragments;
		}

		private PdfTextFragmentCollection GetSuffixFragments(PdfTextFragmentCollection fragments, Int32 fragmentNumber, Int32 index, Int32 length)
		{
			PdfTextFragmentCollection subFragments = null;

			// An index at or past the end of the fragment means the suffix starts at the next
			// fragment. Returns null when no fragment follows.
			if (fragmentNumber < fragments.Count)
			{
				if (index >= fragments[fragmentNumber].Glyphs.Count)
				{
					index = 0;
					fragmentNumber++;
				}
			}

			if (fragmentNumber < fragments.Count)
			{
				List<PdfTextFragment> tempFragments = new List<PdfTextFragment>();
				while (length > 0 && fragmentNumber < fragments.Count)
				{
					PdfTextFragment tempFragment = fragments[fragmentNumber];
					// Each fragment gives at most its remaining glyphs. For length 5 starting at
					// glyph 8 of a 10-glyph fragment, it takes 2 glyphs there and 3 from the next
					// one.
					Int32 sublen = Math.Min(length, fragments[fragmentNumber].Glyphs.Count - index);
					tempFragments.Add(tempFragment.ExtractTextFragment(index, sublen));
					length -= sublen;
					index = 0;
					fragmentNumber++;
				}

				subFragments = new PdfTextFragmentCollection(tempFragments);
			}

			return subFragments;
		}

		private bool InjectSpaceOrNewLine(StringBuilder builder, PdfTextFragment current, PdfTextFragment previous, Boolean ignoreSpace, Boolean newLineInserted)
		{
			// A new line is assumed only when both corner 0 and corner 3 move vertically by more
			// than 0.3 times the font size. At a transformed size of 10, that means more than 3
			// units each. A line break is written into the search text as a single space.
			if (Math.Abs(previous.FragmentCorners[0].Y - current.FragmentCorners[0].Y) > current.TransformedFontSize * defaultLineHeight &&
				Math.Abs(previous.FragmentCorners[3].Y - current.FragmentCorners[3].Y) > current.TransformedFontSize * defaultLineHeight)
			{
				if (!newLineInserted && !ignoreSpace)
				{
					builder.Append(" ");
					newLineInserted = true;
				}
			}
			else if (Math.Abs(current.FragmentCorners[0].X - previous.FragmentCorners[2].X) > current.GetSpaceWidth())
			{
				// A horizontal gap wider than a space adds a space unless the fragment has text
				// and its SortCommand is set.
				if (current.Text.Length == 0 || !current.SortCommand)
				{
					if (!newLineInserted)
					{
						builder.Append(" ");
						newLineInserted = true;
					}
				}
			}

			// The returned flag tells the caller that a separator was just written, so two in a
			// row are not added.
			return newLineInserted;
		}
	}
}
