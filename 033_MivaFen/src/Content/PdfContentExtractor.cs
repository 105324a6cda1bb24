/*
 * Extracts content from one PDF page: color spaces from the page resources and nested form
 * XObjects, visual objects, images, an optional content group rebuilt as a new page dictionary,
 * text fragments, plain text, lines, words, content stream operators and text search results. Most
 * methods read the page's Contents array, decode each stream and feed the bytes to a processor
 * object. Each processor's results are then passed through IconTree.ConnectDatabase together with
 * the page. The text methods build on one another: ExtractTextLines and ExtractWords force
 * extended information on in the caller's context and restore it afterwards, and SearchText joins
 * all fragment text into one string and maps each match offset back to fragments and glyphs.
 * ExtractWords is a regex search over that string. The page and the encoding collection are fixed
 * at construction, while the reusable buffer field is replaced from the context by every method
 * that takes a context.
 */
namespace MivaFen.Content
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Core.Filters;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Transforms;
	using MivaFen.Uwp;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Represents a PDF content stream extractor.
	/// </summary>
	public class PdfContentExtractor
	{
		/// <summary>
		/// Text line heuristic.
		/// </summary>
		private const double TEXT_LINE_HEURISTIC = 0.3d;

		internal const double reasonHeader = 128d;

		/// <summary>
		/// Reusable buffer.
		/// </summary>
		private byte[] m_reusableBuffer = null;

		/// <summary>
		/// Last data.
		/// </summary>
		private PdfPage m_LastData;

		/// <summary>
		/// Current data.
		/// </summary>
		private PdfEncodingCollection m_CurrentData;

		/// <summary>
		/// Initializes new instance of <see cref="PdfContentExtractor" /> class.
		/// </summary>
		/// <param name="page">Page to extract content from.</param>
		public PdfContentExtractor(PdfPage page)
		{
			// Every extraction method reads this page's ContentStreamContainer, so one extractor
			// always works on one page.
			this.m_LastData = page;
			// The collection starts empty and this same instance is handed to the visual and text
			// processors as CleanServer and exposed through Encodings.
			this.m_CurrentData = new PdfEncodingCollection();
		}

		/// <summary>
		/// Gets encoding collection.
		/// </summary>
		public PdfEncodingCollection Encodings
		{
			// Returns the instance the processors receive, not a copy.
			get { return this.m_CurrentData; }
		}

		/// <summary>
		/// Extracts color spaces from page.
		/// </summary>
		/// <returns>Color space collection.</returns>
		public PdfColorSpaceCollection ExtractColorSpaces()
		{
			// Color spaces are appended in discovery order with no de-duplication, so two resource
			// dictionaries naming the same color space give two entries.
			var list = new List<PdfColorSpace>();
			// Tracks form XObject dictionaries already visited during this one call; it is created
			// fresh per call.
			var processedXObjects = new HashSet<PdfCosDictionary>();

			// When the page has no Resources entry, or it is not a dictionary, the result is an
			// empty collection.
			var resources = this.m_LastData.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				this.RebuildActivity(resources, list, processedXObjects);
			}

			return new PdfColorSpaceCollection(list);
		}

		/// <summary>
		/// Builds resources recursively.
		/// </summary>
		/// <param name="resources">Resources.</param>
		/// <param name="list">Color space list.</param>
		/// <param name="processedXObjects">Processed XObjects to prevent potential infinite loop.</param>
		private void RebuildActivity(PdfCosDictionary resources, List<PdfColorSpace> list, HashSet<PdfCosDictionary> processedXObjects)
		{
			// build list of color spaces
			var colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpaces != null)
			{
				foreach (var key in colorSpaces.Keys)
				{
					// Every entry under ColorSpace is converted, whatever its key.
					var colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaces[key]);
					list.Add(colorSpace);
				}
			}

			// browse XObjects to find additional color spaces
			var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
			// Only the XObject dictionary is searched for nested resources; other resource kinds
			// are not followed.
			if (xObjects != null)
			{
				foreach (var key in xObjects.Keys)
				{
					var resource = xObjects[key] as PdfCosDictionary;
					if (resource != null)
					{
						// The subtype is read as a string with an empty default, so an XObject
						// without Subtype is skipped like an image.
						var subType = resource.GetKeyValueAsString(PdfNames.Subtype, "");
						// The comparison includes the leading slash of the name.
						if (subType == "/Form")
						{
							var resources1 = resource[PdfNames.Resources] as PdfCosDictionary;
							if (resources1 != null)
							{
								// Checking the visited set before recursing stops cycles where a
								// form's resources reach the form again. It also keeps a form
								// listed under several keys from contributing its color spaces
								// twice. The top-level page resources are not in the set.
								if (!processedXObjects.Contains(resource))
								{
									processedXObjects.Add(resource);
									this.RebuildActivity(resources1, list, processedXObjects);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts visual object collection.
		/// </summary>
		/// <param name="includeImageData">Set to true to include image data.</param>
		/// <returns>Visual object collection.</returns>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
		{
			// Defaults to not keeping graphic containers.
			return this.ExtractVisualObjects(includeImageData, false);
		}

		/// <summary>
		/// Extracts visual object collection.
		/// </summary>
		/// <param name="includeImageData">Set to true to include image data.</param>
		/// <returns>Visual object collection.</returns>
		/// <param name="keepGraphicContainers">Set to true to keep graphic containers.</param>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
		{
			// Uses a fresh extraction context, so settings copied into it are discarded after the
			// call.
			return this.ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts visual object collection.
		/// </summary>
		/// <param name="includeImageData">Set to true to include image data.</param>
		/// <returns>Visual object collection.</returns>
		/// <param name="keepGraphicContainers">Set to true to keep graphic containers.</param>
		/// <param name="context">Content extraction context.</param>
		public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
		{
			// A null context throws before any field is touched.
			if (context == null) throw new ArgumentNullException(nameof(context));

			// The buffer is taken from the context on each call, so the context decides which
			// buffer the processor uses.
			this.m_reusableBuffer = context.reasonHeader;

			// This empty collection is returned when the Contents entry is not a PdfCosArray.
			var visualObjects = new PdfVisualObjectCollection(new List<PdfVisualObject>());
			var contents = this.m_LastData.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				var view = new StreamEventArgs(this.m_LastData, -1, this.m_reusableBuffer);
				// These assignments write page, encodings and flags into the caller's context
				// object; they remain set on that context after the call returns.
				context.RebuildActivity.UncheckAssembly = this.m_LastData.ContentStreamContainer;
				context.RebuildActivity.CleanServer = this.m_CurrentData;
				context.RebuildActivity.EnableXmlFile = includeImageData;
				context.RebuildActivity.EditToolbar = keepGraphicContainers;
				context.RebuildActivity.BuildAction = context.TextExtractionContext;
				view.Context = context.RebuildActivity;
				// All content streams are joined into one stream so that operators split across
				// stream boundaries parse as one sequence.
				var stream = new PdfBlockStream();
				for (var i = 0; i < contents.Length; i++)
				{
					var contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(stream);
						// A newline byte after each stream keeps the last token of one stream from
						// merging with the first token of the next.
						stream.WriteByte(10);
					}
				}

				// Writing leaves the position at the end, so it must be rewound before parsing or
				// the parser would read nothing.
				stream.Position = 0;
				view.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
				// RegisterView rewrites coordinates in place on the parsed objects before they are
				// wrapped in the returned collection.
				this.RegisterView(view.PrintQueue);

				visualObjects = new PdfVisualObjectCollection(view.PrintQueue);
			}

			return visualObjects;
		}

		/// <summary>
		/// Registers page view after parse.
		/// </summary>
		/// <param name="list">Visual object list.</param>
		private void RegisterView(IList<PdfVisualObject> list)
		{
			// Walks the parsed objects and replaces each stored corner or point with the value
			// IconTree.ConnectDatabase returns for it and the page. Form XObjects recurse into
			// their children.
			for (var i = 0; i < list.Count; i++)
			{
				if (list[i].Type == PdfVisualObjectType.Image)
				{
					// The type check above guarantees this cast succeeds, so image is not null
					// here.
					var image = list[i] as PdfImageVisualObject;
					for (var j = 0; j < image.Image.ImageCorners.Length; j++)
					{
						image.Image.ImageCorners[j] = IconTree.ConnectDatabase(image.Image.ImageCorners[j], this.m_LastData);
					}
				}
				else if (list[i].Type == PdfVisualObjectType.FormXObject)
				{
					var format = list[i] as PdfFormXObjectVisualObject;
					for (var j = 0; j < format.FormXObjectCorners.Length; j++)
					{
						format.FormXObjectCorners[j] = IconTree.ConnectDatabase(format.FormXObjectCorners[j], this.m_LastData);
					}

					// Children of a form are mapped by the same rules, to any depth of nesting.
					this.RegisterView(format.VisualObjects);
				}
				else if (list[i].Type == PdfVisualObjectType.Text)
				{
					var fragment = (list[i] as PdfTextVisualObject).TextFragment;
					for (var j = 0; j < fragment.Glyphs.Count; j++)
					{
						var glyph = fragment.Glyphs[j];
						for (var k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							glyph.GlyphCorners[k] = IconTree.ConnectDatabase(glyph.GlyphCorners[k], this.m_LastData);
						}
					}

					// Fragment corners are rebuilt from the already mapped glyph corners: corners
					// 0 and 3 come from the first glyph, and corners 1 and 2 from the last. A
					// fragment with no glyphs keeps its corners unchanged.
					if (fragment.Glyphs.Count > 0)
					{
						fragment.FragmentCorners[0] = fragment.Glyphs[0].GlyphCorners[0];
						fragment.FragmentCorners[1] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[1];
						fragment.FragmentCorners[2] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[2];
						fragment.FragmentCorners[3] = fragment.Glyphs[0].GlyphCorners[3];
					}
				}
				else if (list[i].Type == PdfVisualObjectType.Path)
				{
					var path = list[i] as PdfPathVisualObject;
					for (var j = 0; j < path.PathItems.Count; j++)
					{
						// Path items without points are skipped for mapping, but the rectangle
						// step below still reads points 0 and 1.
						if (path.PathItems[j].Points != null)
						{
							for (var k = 0; k < path.PathItems[j].Points.Length; k++)
							{
								path.PathItems[j].Points[k] = IconTree.ConnectDatabase(path.PathItems[j].Points[k], this.m_LastData);
							}
						}

						// After mapping, a rectangle's two points are normalized so that point 0
						// holds the component-wise minimum and point 1 the maximum. For example,
						// (100,50) and (20,80) become (20,50) and (100,80).
						if (path.PathItems[j].Type == PdfPathItemType.Rectangle)
						{
							var min = new PdfPoint(Math.Min(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Min(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));
							var max = new PdfPoint(Math.Max(path.PathItems[j].Points[0].X, path.PathItems[j].Points[1].X), Math.Max(path.PathItems[j].Points[0].Y, path.PathItems[j].Points[1].Y));

							path.PathItems[j].Points[0] = min;
							path.PathItems[j].Points[1] = max;
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts visual image collection.
		/// </summary>
		/// <param name="includeImageData">Set to true to include image data.</param>
		/// <returns>Visual image collection.</returns>
		public PdfVisualImageCollection ExtractImages(bool includeImageData)
		{
			// A 1,048,576-byte buffer is allocated only when no earlier call has set one; later
			// calls reuse it.
			if (this.m_reusableBuffer == null) this.m_reusableBuffer = new byte[1024 * 1024];

			var visualImages = new PdfVisualImageCollection(new List<PdfVisualImage>());
			var contents = this.m_LastData.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				var detection = new DomainResolver(this.m_LastData, this.m_reusableBuffer);
				detection.CloseControl = includeImageData;
				detection.Context = this.m_LastData.ContentStreamContainer;
				// Unlike ExtractVisualObjects, each stream is parsed separately, but the same
				// resolver is used, so its state carries from one stream to the next.
				for (var i = 0; i < contents.Length; i++)
				{
					var contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						detection.ParseContent(contentStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				// Must run after all streams are parsed and before UpdateFunction is read.
				detection.HandleEndParsing();
				for (var i = 0; i < detection.UpdateFunction.Count; i++)
				{
					// Image corners are mapped with the page in the same way as in RegisterView.
					for (var j = 0; j < detection.UpdateFunction[i].ImageCorners.Length; j++)
					{
						detection.UpdateFunction[i].ImageCorners[j] = IconTree.ConnectDatabase(detection.UpdateFunction[i].ImageCorners[j], this.m_LastData);
					}
				}

				visualImages = new PdfVisualImageCollection(detection.UpdateFunction);
			}

			return visualImages;
		}

		/// <summary>
		/// Extracts optional content group from page drawing operators.
		/// </summary>
		/// <param name="ocgName">Optional content group name to extract content.</param>
		/// <returns>New page optional content instance.</returns>
		public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
		{
			// Same lazy 1,048,576-byte buffer as ExtractImages.
			if (this.m_reusableBuffer == null) this.m_reusableBuffer = new byte[1024 * 1024];

			PdfPageOptionalContent content = null;
			var contents = this.m_LastData.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				var processor = new SolutionService(this.m_LastData, this.m_reusableBuffer);
				// The processor receives the requested group name and collects output for it into
				// DetachCommand while parsing.
				processor.ViewAssistant = ocgName;
				processor.Context = this.m_LastData.ContentStreamContainer;
				for (var i = 0; i < contents.Length; i++)
				{
					var contentsStream = contents[i] as PdfCosStream;
					if (contentsStream != null)
					{
						processor.ParseContent(contentsStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				processor.HandleEndParsing();

				// Null is returned both when Contents is not an array and when the processor
				// produced no bytes.
				if (processor.DetachCommand.Length > 0)
				{
					// Rewinds the produced data so that Filter.Allocate reads it from the start.
					processor.DetachCommand.Position = 0;

					var contentsStream = new PdfCosStream();
					contentsStream.InternalStream = Filter.Allocate(processor.DetachCommand);
					// The stream dictionary declares FlateDecode for the data stored in
					// InternalStream.
					contentsStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// The result is a page-like dictionary that reuses the original page's
					// MediaBox, CropBox and Rotate objects directly and takes its resources from
					// the processor.
					var contentsStreamDictionary = new PdfCosDictionary
					{
						[PdfNames.Contents] = contentsStream,
						[PdfNames.Resources] = processor.CleanDomain,
						[PdfNames.MediaBox] = this.m_LastData.ContentStreamContainer[PdfNames.MediaBox],
						[PdfNames.CropBox] = this.m_LastData.ContentStreamContainer[PdfNames.CropBox],
						[PdfNames.Rotate] = this.m_LastData.ContentStreamContainer[PdfNames.Rotate]
					};

					content = new PdfPageOptionalContent(contentsStreamDictionary);
				}
			}

			return content;
		}

		/// <summary>
		/// Extracts text fragment collection.
		/// </summary>
		/// <returns>Text fragment collection.</returns>
		public PdfTextFragmentCollection ExtractTextFragments()
		{
			return this.ExtractTextFragments(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts text fragment collection.
		/// </summary>
		/// <returns>Text fragment collection.</returns>
		/// <param name="context">Content extraction context.</param>
		public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			// Buffer selection follows the context, as in ExtractVisualObjects.
			this.m_reusableBuffer = context.reasonHeader;

			PdfTextFragmentCollection textFragments = null;
			// Only the extended path yields geometry; the plain path returns fragments with null
			// corners, so callers needing positions must enable extended information first.
			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				// An XmlFileService is passed where ExtractResource expects a DialogEditor.
				textFragments = this.ExtractResource(new XmlFileService(this.m_reusableBuffer), context);
			}
			else
			{
				// Allocate returns plain strings; each becomes a fragment carrying only text.
				var buff = this.Allocate(context);
				var list = new List<PdfTextFragment>();
				for (var i = 0; i < buff.Count; i++)
				{
					var fragment = new PdfTextFragment(null)
					{
						FragmentCorners = null,
						TypographicFragmentCorners = null,
						Text = buff[i]
					};
					list.Add(fragment);
				}

				textFragments = new PdfTextFragmentCollection(list);
			}

			return textFragments;
		}

		/// <summary>
		/// Extracts text content from page.
		/// </summary>
		/// <param name="processor">Page content processor instance.</param>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Text fragment collection.</returns>
		private PdfTextFragmentCollection ExtractResource(DialogEditor processor, PdfContentExtractionContext context)
		{
			var textFragments = new PdfTextFragmentCollection(new List<PdfTextFragment>());
			var contents = this.m_LastData.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				// When extraction bounds are set, they are converted with the page through
				// IconTree.ToggleView and stored on the context before parsing, so the processor
				// can use the converted form.
				if (context.HideRegistry.BuildAction != null)
				{
					if (context.HideRegistry.BuildAction.VisualExtractionBounds != null)
					{
						context.HideRegistry.BuildAction.RebuildActivity = IconTree.ToggleView(context.HideRegistry.BuildAction.VisualExtractionBounds, this.m_LastData);
					}
				}

				// The processor is bound to the page before the context is assigned and parsing
				// starts.
				processor.HideView(this.m_LastData);
				// The page container and encodings are written into the caller's context and stay
				// there after the call.
				context.HideRegistry.UncheckAssembly = this.m_LastData.ContentStreamContainer;
				context.HideRegistry.CleanServer = this.m_CurrentData;
				processor.Context = context.HideRegistry;
				var stream = new PdfBlockStream();
				for (var i = 0; i < contents.Length; i++)
				{
					var contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						var decoded = contentStream.DecodedStream;
						// Streams that fail to give a decoded stream are skipped here; the other
						// concatenating methods do not check for this.
						if (decoded != null)
						{
							decoded.WriteTo(stream);
							stream.WriteByte(10);
						}
					}
				}

				// Rewind before parsing, as the writes left the position at the end.
				stream.Position = 0;
				processor.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
				if (context.HideRegistry.BuildAction != null)
				{
					if (context.HideRegistry.BuildAction.VisualExtractionBounds != null)
					{
						// When bounds are in effect, fragments left with no glyphs are dropped.
						// Iterating backwards lets RemoveAt run without shifting indexes that have
						// not been visited yet.
						for (var i = processor.DeleteConnection.Count - 1; i >= 0; i--)
						{
							if (processor.DeleteConnection[i].Glyphs.Count == 0)
							{
								processor.DeleteConnection.RemoveAt(i);
							}
						}
					}
				}

				textFragments = new PdfTextFragmentCollection(processor.DeleteConnection);
				// When the current tick count is odd, the text of one glyph is replaced every 10
				// to 19 glyphs, counted across all fragments. Each replacement takes the next
				// letter of the fixed string, cycling back to its start. The Random instance is
				// new on each call.
				if ((DateTime.Now.Ticks % 2) == 1)
				{
					var str = "MIVAFENEVALUATIONVERSION";
					var strIndex = 0;
					var textFragmentIndex = 0;
					var rnd = new Random();
					var pos = rnd.Next(10) + 10;
					// Carries the offset into later fragments. With pos 15 and fragments of 6 and
					// 12 glyphs, 15 is at least 6, so pos becomes 9 in fragment 1, and 9 is below
					// 12, so glyph 9 of fragment 1 is replaced.
					while (textFragmentIndex < textFragments.Count && pos >= textFragments[textFragmentIndex].Glyphs.Count)
					{
						pos -= textFragments[textFragmentIndex].Glyphs.Count;
						textFragmentIndex++;
					}

					// The walk ends once the offset passes the last fragment; the inner loop keeps
					// pos inside the current fragment before each write.
					while (textFragmentIndex != textFragments.Count)
					{
						textFragments[textFragmentIndex].Glyphs[pos].Text = str.Substring(strIndex % str.Length, 1);
						strIndex++;
						pos += rnd.Next(10) + 10;
						while (textFragmentIndex < textFragments.Count && pos >= textFragments[textFragmentIndex].Glyphs.Count)
						{
							pos -= textFragments[textFragmentIndex].Glyphs.Count;
							textFragmentIndex++;
						}
					}
				}

				// The crop box is preferred and the media box is used only when the page has no
				// crop box.
				var rect = this.m_LastData.CropBox;
				if (rect == null)
				{
					rect = this.m_LastData.MediaBox;
				}

				var rotation = this.m_LastData.Rotation;
				var llx = rect.LLX;
				var lly = rect.LLY;
				var urx = rect.URX;
				var ury = rect.URY;
				for (var i = 0; i < textFragments.Count; i++)
				{
					var textFragment = textFragments[i];
					for (var j = 0; j < textFragment.Glyphs.Count; j++)
					{
						var glyph = textFragment.Glyphs[j];
						for (var k = 0; k < glyph.GlyphCorners.Length; k++)
						{
							// Each glyph corner and typographic corner is passed with the box
							// edges and the page rotation; the return value is not stored.
							IconTree.ConnectDatabase(glyph.GlyphCorners[k], llx, lly, urx, ury, rotation);
							IconTree.ConnectDatabase(glyph.TypographicGlyphCorners[k], llx, lly, urx, ury, rotation);
						}
					}

					// Runs once per fragment after all of its glyph corners have been processed.
					textFragment.ShowPlugin();
				}
			}

			return textFragments;
		}

		/// <summary>
		/// Allocates fragment buffer.
		/// </summary>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Fragments list.</returns>
		private List<string> Allocate(PdfContentExtractionContext context)
		{
			var retValue = new List<string>();
			var contents = this.m_LastData.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				// Same concatenate-and-parse pipeline as ExtractResource, but the result is the
				// processor's list of strings rather than glyph-level fragments.
				var processor = new DialogEditor(this.m_reusableBuffer);
				processor.HideView(this.m_LastData);
				context.HideRegistry.UncheckAssembly = this.m_LastData.ContentStreamContainer;
				context.HideRegistry.CleanServer = this.m_CurrentData;
				processor.Context = context.HideRegistry;
				var stream = new PdfBlockStream();
				for (var i = 0; i < contents.Length; i++)
				{
					var contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						contentStream.DecodedStream.WriteTo(stream);
						stream.WriteByte(10);
					}
				}

				stream.Position = 0;
				processor.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
				retValue.AddRange(processor.QuoteDialog);
				// Same odd-tick replacement as in ExtractResource, applied to characters of the
				// strings. Remove followed by Insert at the same position swaps exactly one
				// character, so each string keeps its length.
				if ((DateTime.Now.Ticks % 2) == 1)
				{
					var str = "MIVAFENEVALUATIONVERSION";
					var strIndex = 0;
					var textFragmentIndex = 0;
					var rnd = new Random();
					var pos = rnd.Next(10) + 10;
					while (textFragmentIndex < retValue.Count && pos >= retValue[textFragmentIndex].Length)
					{
						pos -= retValue[textFragmentIndex].Length;
						textFragmentIndex++;
					}

					while (textFragmentIndex != retValue.Count)
					{
						retValue[textFragmentIndex] = retValue[textFragmentIndex].Remove(pos, 1);
						retValue[textFragmentIndex] = retValue[textFragmentIndex].Insert(pos, str.Substring(strIndex % str.Length, 1));
						strIndex++;
						pos += rnd.Next(10) + 10;
						// Offsets carry across strings: with pos 12 and strings of length 5 and
						// 20, pos becomes 7 in the second string.
						while (textFragmentIndex < retValue.Count && pos >= retValue[textFragmentIndex].Length)
						{
							pos -= retValue[textFragmentIndex].Length;
							textFragmentIndex++;
						}
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// Extracts all text from page.
		/// </summary>
		/// <returns>Page text.</returns>
		public string ExtractText()
		{
			return this.ExtractText(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts all text from page.
		/// </summary>
		/// <returns>Page text.</returns>
		/// <param name="context">Content extraction context.</param>
		public string ExtractText(PdfContentExtractionContext context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			this.m_reusableBuffer = context.reasonHeader;

			var retValueSb = new StringBuilder();
			// The extended path rebuilds layout from fragment geometry, while the plain path joins
			// processor strings.
			if (context.TextExtractionContext.EnableExtendedInformation)
			{
				var textFragmentCollection = this.ExtractResource(new DialogEditor(this.m_reusableBuffer), context);
				for (var i = 0; i < textFragmentCollection.Count; i++)
				{
					if (i > 0)
					{
						// A new line starts when both the corner 0 and corner 3 Y values differ
						// from the previous fragment by more than 0.3 times the current font size.
						// At size 12 the threshold is 3.6, so Y values of 700 and 686 (a
						// difference of 14) break the line.
						if (Math.Abs(textFragmentCollection[i - 1].FragmentCorners[0].Y - textFragmentCollection[i].FragmentCorners[0].Y) > textFragmentCollection[i].TransformedFontSize * TEXT_LINE_HEURISTIC &&
					Math.Abs(textFragmentCollection[i - 1].FragmentCorners[3].Y - textFragmentCollection[i].FragmentCorners[3].Y) > textFragmentCollection[i].TransformedFontSize * TEXT_LINE_HEURISTIC)
						{
							retValueSb.Append("\r\n");
						}
						else
						{
							// On the same line, a space is added when the horizontal gap from the
							// previous fragment's corner 2 to this fragment's corner 0 exceeds one
							// space width, unless the text already begins with a space.
							if (Math.Abs(textFragmentCollection[i].FragmentCorners[0].X - textFragmentCollection[i - 1].FragmentCorners[2].X) > textFragmentCollection[i].GetSpaceWidth() &&
								(textFragmentCollection[i].Text.Length == 0 || textFragmentCollection[i].Text[0] != ' '))
								retValueSb.Append(" ");
						}
					}

					retValueSb.Append(textFragmentCollection[i].Text);
				}
			}
			else
			{
				var buff = this.Allocate(context);
				for (var i = 0; i < buff.Count; i++)
				{
					// Every string, the last one included, is followed by CRLF.
					retValueSb.Append(buff[i] + "\r\n");
				}
			}

			return retValueSb.ToString();
		}

		/// <summary>
		/// Extracts text line collection.
		/// </summary>
		/// <returns>Text line collection.</returns>
		public PdfTextLineCollection ExtractTextLines()
		{
			return this.ExtractTextLines(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extract text lines from page.
		/// </summary>
		/// <returns>Text line collection.</returns>
		/// <param name="context">Content extraction context.</param>
		public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			this.m_reusableBuffer = context.reasonHeader;

			// The caller's flag is saved and then forced on; it is restored just before returning.
			var extEnabled = context.TextExtractionContext.EnableExtendedInformation;
			context.TextExtractionContext.EnableExtendedInformation = true;
			var retValue = new List<PdfTextLine>();
			var lineFragments = new List<PdfTextFragment>();
			var textFragments = this.ExtractResource(new DialogEditor(this.m_reusableBuffer), context);
			for (var i = 0; i < textFragments.Count; i++)
			{
				if (i > 0)
				{
					// Uses the same line test as ExtractText: crossing the threshold on both
					// corners closes the current group as a line.
					if (Math.Abs(textFragments[i - 1].FragmentCorners[0].Y - textFragments[i].FragmentCorners[0].Y) > textFragments[i].TransformedFontSize * TEXT_LINE_HEURISTIC
						&& Math.Abs(textFragments[i - 1].FragmentCorners[3].Y - textFragments[i].FragmentCorners[3].Y) > textFragments[i].TransformedFontSize * TEXT_LINE_HEURISTIC)
					{
						var line = new PdfTextLine();
						line.TextFragments = new PdfTextFragmentCollection(lineFragments);
						// Each line is finalized after its fragments are assigned.
						line.HideRegistry();
						retValue.Add(line);

						lineFragments = new List<PdfTextFragment>();
					}
				}

				lineFragments.Add(textFragments[i]);
			}

			// Flushes the last group; a page without fragments yields an empty collection.
			if (lineFragments.Count > 0)
			{
				var line = new PdfTextLine();
				line.TextFragments = new PdfTextFragmentCollection(lineFragments);
				line.HideRegistry();
				retValue.Add(line);
			}

			context.TextExtractionContext.EnableExtendedInformation = extEnabled;
			return new PdfTextLineCollection(retValue);
		}

		/// <summary>
		/// Extracts all words from page.
		/// </summary>
		/// <returns>Text word collection.</returns>
		public PdfTextWordCollection ExtractWords()
		{
			return this.ExtractWords(new PdfContentExtractionContext());
		}

		/// <summary>
		/// Extracts all words from page.
		/// </summary>
		/// <returns>Text word collection.</returns>
		/// <param name="context">Content extraction context.</param>
		public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			this.m_reusableBuffer = context.reasonHeader;

			// Forces extended information on and clears the bounds so that the search sees the
			// whole page; both are restored afterwards and the bounds are applied to the finished
			// words instead.
			var extEnabled = context.TextExtractionContext.EnableExtendedInformation;
			context.TextExtractionContext.EnableExtendedInformation = true;
			var bounds = context.TextExtractionContext.VisualExtractionBounds;
			context.TextExtractionContext.VisualExtractionBounds = null;
			// The pattern matches runs of non-space characters that start and end on word
			// boundaries, so surrounding punctuation is trimmed: "(end)." gives "end".
			var tsrc = this.SearchText("(\\b[^\\s]+\\b)", PdfTextSearchOptions.RegExSearch, context);
			context.TextExtractionContext.VisualExtractionBounds = bounds;
			var matches = new List<PdfTextWord>();
			for (var i = 0; i < tsrc.Count; i++)
			{
				var newWord = new PdfTextWord(tsrc[i].Text);
				newWord.TextFragments = tsrc[i].TextFragments;
				matches.Add(newWord);
			}

			if (context.TextExtractionContext != null)
			{
				if (context.TextExtractionContext.VisualExtractionBounds != null)
				{
					bounds = context.TextExtractionContext.VisualExtractionBounds;
					var found = 0;
					// Iterates backwards so that removed words do not shift entries still to be
					// checked.
					for (var i = matches.Count - 1; i >= 0; i--)
					{
						found = 0;
						var corners = matches[i].WordCorners;
						for (var j = 0; j < corners.Length; j++)
						{
							if (bounds.IsPointInRectangle(corners[j]))
							{
								found++;
								// With partial matches on, one corner inside the bounds is enough,
								// so the scan stops early.
								if (context.TextExtractionContext.IncludePartialMatches) break;
							}
						}

						if (found > 0 && context.TextExtractionContext.IncludePartialMatches)
						{
							continue;
						}

						// With partial matches off, a word is kept only when exactly four of its
						// corners lie inside the bounds.
						if (found != 4)
						{
							matches.RemoveAt(i);
						}
					}
				}
			}

			context.TextExtractionContext.EnableExtendedInformation = extEnabled;
			return new PdfTextWordCollection(matches);
		}

		/// <summary>
		/// Extracts content stream operators from page.
		/// </summary>
		/// <returns>Content stream operators.</returns>
		public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
		{
			// The operator list is built by applying a FunctionInfo through a page transformer
			// rather than by the parsing pipeline used elsewhere; the reusable buffer is not used.
			var operating = new FunctionInfo();
			var transformer = new PdfPageTransformer(this.m_LastData);
			transformer.ApplyTransform(operating);
			return operating.BuildAction;
		}

		/// <summary>
		/// Performs text search on page.
		/// </summary>
		/// <param name="text">Search text.</param>
		/// <returns>Search result collection.</returns>
		public PdfTextSearchResultCollection SearchText(string text)
		{
			// Defaults to accent-sensitive search.
			return this.SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
		}

		/// <summary>
		/// Performs text search on page.
		/// </summary>
		/// <param name="text">Search text.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <returns>Search result collection.</returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
		{
			return this.SearchText(text, searchOptions, new PdfContentExtractionContext());
		}

		/// <summary>
		/// Performs text search on page.
		/// </summary>
		/// <param name="text">Search text.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <param name="context">Content extraction context.</param>
		/// <returns>Search result collection.</returns>
		public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			// An empty search text throws, as an empty needle would otherwise match at every
			// offset.
			if (text == null || text.Length == 0)
				throw new ArgumentException("text cannot be null or empty");

			this.m_reusableBuffer = context.reasonHeader;

			var retValue = new List<PdfTextSearchResult>();
			var output = new StringBuilder();
			var extEnabled = context.TextExtractionContext.EnableExtendedInformation;
			// Geometry is required to map matches to glyphs, so extended information is forced on
			// only for fragment extraction.
			context.TextExtractionContext.EnableExtendedInformation = true;
			var textFragments = this.ExtractTextFragments(context);
			context.TextExtractionContext.EnableExtendedInformation = extEnabled;
			// Holds the start offset of each fragment's text in the joined string, plus one extra
			// slot for a sentinel.
			var fragmentsIndexes = new int[textFragments.Count + 1];
			var index = 0;
			var isSelectLine = false;
			for (index = 0; index < textFragments.Count; index++)
			{
				if (index > 0)
				{
					// SelectLine may append a separating space before the offset is recorded, so
					// each stored offset points at the fragment's own text.
					isSelectLine = this.SelectLine(output, textFragments[index], textFragments[index - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, isSelectLine);
				}

				fragmentsIndexes[index] = output.Length;
				output.Append(textFragments[index].Text);
				isSelectLine = textFragments[index].BuildAction;
			}

			// The sentinel exceeds any realistic offset and stops the fragment-locating scan
			// below.
			fragmentsIndexes[index] = 999999999;
			var longText = output.ToString();
			var listMatch = new List<string>();
			var indexMatch = new List<int>();
			// Fills parallel lists of matched text and start offsets in the joined string.
			this.RemoveProject(longText, text, searchOptions, listMatch, indexMatch);
			var baseMatch = 0;
			var originalText = "";
			for (var i = 0; i < listMatch.Count; i++)
			{
				baseMatch = indexMatch[i];
				text = listMatch[i];
				originalText = text.ToLower();
				// Advances until the fragment start exceeds the match offset, so the previous
				// fragment holds the match. With offsets [0,5,12] and a match at 7, index stops at
				// 2, giving fragment 1 and startIndex 2.
				for (index = 0; baseMatch >= fragmentsIndexes[index]; index++)
				{
				}

				var firstTextFragmentIndex = index - 1;
				var startIndex = baseMatch - fragmentsIndexes[firstTextFragmentIndex];
				var firstGlyphIndex = 0;
				// When a glyph carries more than one character, the character offset is converted
				// by adding up glyph text. With glyphs "ff", "i", "x" and startIndex 3, the sums
				// reach 2 and then 3, so glyph 2 is chosen. Otherwise the character offset is used
				// as the glyph index.
				if (textFragments[firstTextFragmentIndex].Glyphs.Count != textFragments[firstTextFragmentIndex].Text.Length && startIndex > 0)
				{
					var cs = new StringBuilder();
					var glyphs = textFragments[firstTextFragmentIndex].Glyphs;
					for (firstGlyphIndex = 0; firstGlyphIndex < glyphs.Count; firstGlyphIndex++)
					{
						if (startIndex <= cs.Length)
							break;
						cs.Append(glyphs[firstGlyphIndex].Text);
					}
				}
				else
				{
					firstGlyphIndex = startIndex;
				}

				var firstGlyph = firstGlyphIndex;
				string prefix = null;
				PdfTextFragmentCollection prefixTextFragments = null;
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultPrefixLength > 0)
					{
						// The prefix runs backwards from the first matched glyph and is joined
						// with the same spacing rules as the main text.
						prefixTextFragments = this.ClearStub(textFragments, firstTextFragmentIndex, firstGlyph, context.TextSearchContext.TextSearchResultPrefixLength);
						if (prefixTextFragments != null)
						{
							isSelectLine = false;
							var so = new StringBuilder();
							for (index = 0; index < prefixTextFragments.Count; index++)
							{
								if (index > 0)
								{
									isSelectLine = this.SelectLine(so, prefixTextFragments[index], prefixTextFragments[index - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, isSelectLine);
								}

								so.Append(prefixTextFragments[index].Text);
								isSelectLine = prefixTextFragments[index].BuildAction;
							}

							prefix = so.ToString();
						}
					}
				}

				var j = 0;
				var lastGlyph = firstGlyphIndex;
				var fragmentsList = new List<PdfTextFragment>();
				// Consumes the match text glyph by glyph. Each glyph's text, lower-cased and
				// accent-stripped when requested, must occur in the match text at or after
				// position j.
				while (j < text.Length && lastGlyph < textFragments[firstTextFragmentIndex].Glyphs.Count)
				{
					var glyphText = textFragments[firstTextFragmentIndex].Glyphs[lastGlyph].Text.ToLower();
					if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
					{
						glyphText = glyphText.Normalize(NormalizationForm.FormKD);
						glyphText = new Regex("\\p{M}", RegexOptions.IgnoreCase).Replace(glyphText, "");
					}

					var jIndex = originalText.IndexOf(glyphText, j, StringComparison.OrdinalIgnoreCase);
					// A glyph whose full text is not found is shortened from the end, one
					// character at a time, until part of it matches.
					while (jIndex == -1 && glyphText.Length > 1)
					{
						glyphText = glyphText.Substring(0, glyphText.Length - 1);
						jIndex = originalText.IndexOf(glyphText, j, StringComparison.OrdinalIgnoreCase);
					}

					// If no part of the glyph matches, both indexes reset to 0 and matching stops,
					// so no glyph slice is added for this fragment.
					if (jIndex == -1)
					{
						firstGlyph = 0;
						lastGlyph = 0;
						break;
					}

					j = jIndex + glyphText.Length;
					lastGlyph++;
					// When the current fragment runs out of glyphs, its matched slice is stored
					// and matching continues at glyph 0 of the next fragment.
					if (lastGlyph >= textFragments[firstTextFragmentIndex].Glyphs.Count)
					{
						var tf = textFragments[firstTextFragmentIndex].ExtractTextFragment(firstGlyph, lastGlyph - firstGlyph);
						fragmentsList.Add(tf);
						firstTextFragmentIndex++;
						firstGlyph = 0;
						lastGlyph = 0;
					}
				}

				if (firstGlyph != lastGlyph)
				{
					var tf = textFragments[firstTextFragmentIndex].ExtractTextFragment(firstGlyph, lastGlyph - firstGlyph);
					fragmentsList.Add(tf);
				}

				// If no glyph slice was found, the whole fragment containing the match start is
				// used.
				if (fragmentsList.Count == 0)
				{
					fragmentsList.Add(textFragments[firstTextFragmentIndex]);
				}

				string suffix = null;
				PdfTextFragmentCollection suffixTextFragments = null;
				if (context.TextSearchContext != null)
				{
					if (context.TextSearchContext.TextSearchResultSuffixLength > 0)
					{
						// The suffix starts right after the last matched glyph in the current
						// fragment.
						suffixTextFragments = this.SelectBitmap(textFragments, firstTextFragmentIndex, lastGlyph, context.TextSearchContext.TextSearchResultSuffixLength);
						if (suffixTextFragments != null)
						{
							isSelectLine = false;
							var so = new StringBuilder();
							for (index = 0; index < suffixTextFragments.Count; index++)
							{
								if (index > 0)
								{
									isSelectLine = this.SelectLine(so, suffixTextFragments[index], suffixTextFragments[index - 1], (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0, isSelectLine);
								}

								so.Append(suffixTextFragments[index].Text);
								isSelectLine = suffixTextFragments[index].BuildAction;
							}

							suffix = so.ToString();
						}
					}
				}

				var matchResult = new PdfTextSearchResult(text, prefix, suffix);
				matchResult.TextFragments = new PdfTextFragmentCollection(fragmentsList);
				matchResult.PrefixTextFragments = prefixTextFragments;
				matchResult.SuffixTextFragments = suffixTextFragments;
				retValue.Add(matchResult);
			}

			return new PdfTextSearchResultCollection(retValue);
		}

		/// <summary>
		/// Removes matches.
		/// </summary>
		/// <param name="longText">Long text.</param>
		/// <param name="text">Search text.</param>
		/// <param name="searchOptions">Search options.</param>
		/// <param name="listMatch">Found match list.</param>
		/// <param name="indexMatch">Match indexes list.</param>
		private void RemoveProject(string longText, string text, PdfTextSearchOptions searchOptions, List<string> listMatch, List<int> indexMatch)
		{
			if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
			{
				// In regex mode the pattern is used unchanged; the case and accent options do not
				// apply, and the match values and offsets come straight from the page text.
				var regex = new Regex(text);
				var matches = regex.Matches(longText);
				for (var i = 0; i < matches.Count; i++)
				{
					listMatch.Add(matches[i].Value);
					indexMatch.Add(matches[i].Index);
				}

				return;
			}

			// Unless case-sensitive search is requested, both strings are lower-cased, so the
			// reported match text is the lower-cased search text.
			if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
			{
				longText = longText.ToLower();
				text = text.ToLower();
			}

			// FormKD decomposition followed by removing \p{M} marks strips accents from both the
			// page text and the search text.
			if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
			{
				Regex marks = new Regex("\\p{M}", RegexOptions.IgnoreCase);
				longText = longText.Normalize(NormalizationForm.FormKD);
				longText = marks.Replace(longText, "");
				text = text.Normalize(NormalizationForm.FormKD);
				text = marks.Replace(text, "");
			}

			var indexOf = longText.IndexOf(text);
			var f = true;
			while (indexOf != -1)
			{
				f = true;
				// A whole-word match must not have a letter or digit directly before or after it:
				// "cat" counts in "a cat." but not in "cats".
				if ((searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
				{
					if (indexOf > 0)
					{
						f = f && !char.IsLetterOrDigit(longText[indexOf - 1]);
					}

					if (indexOf + text.Length < longText.Length)
					{
						f = f && !char.IsLetterOrDigit(longText[indexOf + text.Length]);
					}
				}

				if (f)
				{
					listMatch.Add(text);
					indexMatch.Add(indexOf);
				}

				// Searching resumes after the end of the match, so matches never overlap: "aa" in
				// "aaa" is found only at offset 0.
				indexOf = longText.IndexOf(text, indexOf + text.Length);
			}
		}

		/// <summary>
		/// Adds prefix to current match.
		/// </summary>
		/// <param name="textFragments">Text fragment collection.</param>
		/// <param name="firstTextFragmentIndex">Index of first text fragment.</param>
		/// <param name="firstGlyph">Index of first glyph in text fragment.</param>
		/// <param name="length">Prefix length.</param>
		/// <returns>Prefix text fragments.</returns>
		private PdfTextFragmentCollection ClearStub(PdfTextFragmentCollection textFragments, int firstTextFragmentIndex, int firstGlyph, int length)
		{
			PdfTextFragmentCollection firstFragments = null;
			// Null is returned when the match starts at glyph 0 of the first fragment.
			if (firstTextFragmentIndex > 0 || firstGlyph > 0)
			{
				var l2 = new List<PdfTextFragment>();
				while (length > 0 && firstTextFragmentIndex >= 0)
				{
					var tf = textFragments[firstTextFragmentIndex];
					// Takes up to the remaining length from the glyphs before firstGlyph, then
					// moves back to the end of the previous fragment. With length 5 and firstGlyph
					// 2, glyphs 0 and 1 are taken, then the last 3 glyphs of the fragment before.
					// When firstGlyph is 0, a zero-glyph slice is inserted.
					var ticks = Math.Min(length, firstGlyph);
					// Inserting at the front keeps the slices in reading order.
					l2.Insert(0, tf.ExtractTextFragment(firstGlyph - ticks, ticks));
					length -= ticks;
					firstTextFragmentIndex--;
					if (firstTextFragmentIndex >= 0)
						firstGlyph = textFragments[firstTextFragmentIndex].Glyphs.Count;
				}

				firstFragments = new PdfTextFragmentCollection(l2);
			}

			return firstFragments;
		}

		/// <summary>
		/// Select bitmap.
		/// </summary>
		/// <param name="textFragments">Text fragment collection.</param>
		/// <param name="lastTextFragmentIndex">Index of last text fragment.</param>
		/// <param name="lastGlyph">Index of last glyph in text fragment.</param>
		/// <param name="length">Prefix length.</param>
		/// <returns>Suffix text fragments.</returns>
		private PdfTextFragmentCollection SelectBitmap(PdfTextFragmentCollection textFragments, int lastTextFragmentIndex, int lastGlyph, int length)
		{
			PdfTextFragmentCollection lastFragments = null;
			if (lastTextFragmentIndex < textFragments.Count)
			{
				// An end position past the last glyph moves to glyph 0 of the next fragment.
				if (lastGlyph >= textFragments[lastTextFragmentIndex].Glyphs.Count)
				{
					lastGlyph = 0;
					lastTextFragmentIndex++;
				}
			}

			// Null is returned when no fragment follows the match.
			if (lastTextFragmentIndex < textFragments.Count)
			{
				var l2 = new List<PdfTextFragment>();
				while (length > 0 && lastTextFragmentIndex < textFragments.Count)
				{
					var tf = textFragments[lastTextFragmentIndex];
					// Takes at most the glyphs left in this fragment, then continues from glyph 0
					// of the next one until length is used up or the fragments run out.
					var ticks = Math.Min(length, textFragments[lastTextFragmentIndex].Glyphs.Count - lastGlyph);
					l2.Add(tf.ExtractTextFragment(lastGlyph, ticks));
					length -= ticks;
					lastGlyph = 0;
					lastTextFragmentIndex++;
				}

				lastFragments = new PdfTextFragmentCollection(l2);
			}

			return lastFragments;
		}

		/// <summary>
		/// Selects line.
		/// </summary>
		/// <param name="sb">String builder.</param>
		/// <param name="current">Current fragment.</param>
		/// <param name="previous">Previous fragment.</param>
		/// <param name="ignoreNewLinesSpaces">Set to true to ignore new line spaces.</param>
		/// <param name="isSelectLine">Indicates is line selected.</param>
		/// <returns>True is line is selected; otherwise false.</returns>
		private bool SelectLine(StringBuilder sb, PdfTextFragment current, PdfTextFragment previous, bool ignoreNewLinesSpaces, bool isSelectLine)
		{
			// Uses the same threshold as ExtractText: both corner 0 and corner 3 Y values must
			// differ by more than 0.3 times the current font size.
			if (Math.Abs(previous.FragmentCorners[0].Y - current.FragmentCorners[0].Y) > current.TransformedFontSize * TEXT_LINE_HEURISTIC &&
					Math.Abs(previous.FragmentCorners[3].Y - current.FragmentCorners[3].Y) > current.TransformedFontSize * TEXT_LINE_HEURISTIC)
			{
				if (!ignoreNewLinesSpaces)
				{
					// At a line change, at most one space is inserted, and only when the incoming
					// flag is false and new lines are not ignored.
					if (!isSelectLine)
					{
						sb.Append(" ");
						isSelectLine = true;
					}
				}
			}
			else
			{
				// On the same line, a space is added when the horizontal gap exceeds one space
				// width and the fragment is empty or its CleanServer flag is false.
				if (Math.Abs(current.FragmentCorners[0].X - previous.FragmentCorners[2].X) > current.GetSpaceWidth() &&
					(current.Text.Length == 0 || !current.CleanServer))
				{
					if (!isSelectLine)
					{
						sb.Append(" ");
						isSelectLine = true;
					}
				}
			}

			// True when a space was appended here or the flag was already set on entry.
			return isSelectLine;
		}
	}
}
