/*
 * Redacts text and images inside rectangles on one page, then optionally paints filled rectangles
 * over them. PdfContentRedactionOptions holds the settings for one area. PdfContentRedactor either
 * applies each area at once or, between BeginRedaction and ApplyRedaction, collects several areas
 * and applies them together. Every path ends in ApplyChanges, which rewrites the page's content
 * streams through a parser that carries a RedactionParserContext. It then appends fill rectangles
 * to the page graphics. The annotation methods redact each annotation's rectangle and then draw
 * the annotation's appearance on top.
 */
using System;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Mono;

namespace MivaFen.Redaction
{
	public class PdfContentRedactionOptions
	{
		private bool includePartialCharacters;
		private PdfColor redactionColor;
		private PdfColor redactedPixelsColor;
		private PdfContentRedactType contentRedactType;
		private bool duplicateRedactedImages;

		public PdfContentRedactionOptions()
		{
			// Defaults are partial characters included, no fill, both text and images redacted,
			// and images replaced in place; RedactedPixelsColor stays null.
			includePartialCharacters = true;
			redactionColor = null;
			contentRedactType = PdfContentRedactType.Text | PdfContentRedactType.Image;
			duplicateRedactedImages = false;
		}

		/// <summary>
		/// Specifies whether to include partial characters when content has been redacted partially or completely.
		/// </summary>
		public bool IncludePartialCharacters
		{
			get { return includePartialCharacters; }
			set { includePartialCharacters = value; }
		}

		/// <summary>
		/// Gets or sets color to fill the area covered by the redaction area.
		/// No fill is drawn if set to null.
		/// </summary>
		public PdfColor RedactionColor
		{
			get { return redactionColor; }
			set { redactionColor = value; }
		}

		/// <summary>Gets or sets color to use for pixels of redacted images that covered by the redaction area.</summary>
		public PdfColor RedactedPixelsColor
		{
			get { return redactedPixelsColor; }
			set { redactedPixelsColor = value; }
		}

		/// <summary>
		/// Specifies what type of content need to be redacted. Text, Image or Text | Image
		/// </summary>
		public PdfContentRedactType ContentRedactType
		{
			get { return contentRedactType; }
			set { contentRedactType = value; }
		}

		/// <summary>
		/// Specifies whether to create a copy of image XObject to redact instead of replacing the original XObject with redacted one.
		/// This be useful when the same image XObject is used in multiple places and only some of the instances should be redacted.
		/// </summary>
		public bool DuplicateRedactedImages
		{
			get { return duplicateRedactedImages; }
			set { duplicateRedactedImages = value; }
		}
	}

	/// <summary>
	/// Provides functionality for redacting content such as text and images.
	/// </summary>
	public class PdfContentRedactor
	{
		/// <summary>
		/// The five lists are parallel: RedactArea always appends to all of them together, so index
		/// i describes one area.
		/// </summary>
		private PdfPage redactedPage;
		private System.Collections.Generic.List<PdfStandardRectangle> redactionAreas;
		private System.Collections.Generic.List<PdfColor> redactionColors;
		private System.Collections.Generic.List<PdfColor> redactedPixels;
		private System.Collections.Generic.List<PdfContentRedactType> contentRedactTypes;
		private System.Collections.Generic.List<bool> includePartialCharacters;
		/// <summary>
		/// True between BeginRedaction and a successful ApplyRedaction; while it is set, RedactArea
		/// only collects areas.
		/// </summary>
		private bool inRedactionMode;
		/// <summary>
		/// Holds only the value from the most recent RedactArea call and is applied to the whole
		/// batch.
		/// </summary>
		private bool duplicateImages;

		public PdfContentRedactor(PdfPage page)
		{
			redactedPage = page;
			inRedactionMode = false;
			redactionAreas = new System.Collections.Generic.List<PdfStandardRectangle>();
			redactionColors = new System.Collections.Generic.List<PdfColor>();
			redactedPixels = new System.Collections.Generic.List<PdfColor>();
			contentRedactTypes = new System.Collections.Generic.List<PdfContentRedactType>();
			includePartialCharacters = new System.Collections.Generic.List<bool>();
		}

		/// <summary>
		/// Does not clear the collected lists; they are cleared only by a RedactArea call made
		/// while this mode is off.
		/// </summary>
		public void BeginRedaction()
		{
			inRedactionMode = true;
		}

		public void ApplyRedaction()
		{
			// Fails if batch mode was never started or if no area was added during it.
			if (!inRedactionMode || redactionAreas.Count == 0)
			{
				throw new InvalidOperationException(ClientSettings.CloneDirectory(25643));
			}

			ApplyChanges(redactionAreas, redactionColors, redactedPixels, contentRedactTypes, includePartialCharacters, duplicateImages);
			// Reset only after ApplyChanges returns; if it throws, the redactor stays in batch
			// mode with its lists intact.
			inRedactionMode = false;
		}

		public void RedactArea(PdfVisualRectangle redactionArea)
		{
			// A null color means ApplyChanges paints no rectangle for this area.
			RedactArea(redactionArea, (PdfColor)null);
		}

		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
		{
			RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
		}

		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
		{
			PdfContentRedactionOptions redactionOptions = new PdfContentRedactionOptions();
			redactionOptions.RedactionColor = redactionColor;
			redactionOptions.ContentRedactType = contentRedactType;

			RedactArea(redactionArea, redactionOptions);
		}

		/// <summary>
		/// Every overload ends here, so this is the only place the per-area lists grow.
		/// </summary>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
		{
			if (redactionOptions == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(25795));
			}

			// Outside batch mode the lists are emptied first, so only this one area is applied
			// below.
			if (!inRedactionMode)
			{
				redactionAreas.Clear();
				redactionColors.Clear();
				redactedPixels.Clear();
				contentRedactTypes.Clear();
				includePartialCharacters.Clear();
			}

			// convert to top-left based coordinate space
			PdfStandardRectangle adjustedRectangle = PathQueue.DeployDatabase(redactionArea, redactedPage);

			// These five adds keep all the lists the same length.
			redactionAreas.Add(adjustedRectangle);
			redactionColors.Add(redactionOptions.RedactionColor);
			redactedPixels.Add(redactionOptions.RedactedPixelsColor);
			contentRedactTypes.Add(redactionOptions.ContentRedactType);
			includePartialCharacters.Add(redactionOptions.IncludePartialCharacters);
			// Overwrites the flag, so in a batch the last call decides image duplication for every
			// area.
			duplicateImages = redactionOptions.DuplicateRedactedImages;

			if (!inRedactionMode)
			{
				ApplyChanges(redactionAreas, redactionColors, redactedPixels, contentRedactTypes, includePartialCharacters, duplicateImages);
			}
		}

		/// <summary>
		/// Apply redaction to all redaction annotations.
		/// </summary>
		public void RedactAnnotations()
		{
			// Local lists shadow the fields, so any batch being collected by RedactArea is left
			// untouched.
			var redactionAreas = new System.Collections.Generic.List<PdfStandardRectangle>();
			var redactionColors = new System.Collections.Generic.List<PdfColor>();
			var redactedPixels = new System.Collections.Generic.List<PdfColor>();
			var contentRedactTypes = new System.Collections.Generic.List<PdfContentRedactType>();
			var includePartialCharacters = new System.Collections.Generic.List<bool>();
			var annots = new System.Collections.Generic.List<PdfRedactionAnnotation>();

			for (int i = 0; i < redactedPage.Annotations.Count; ++i)
			{
				PdfRedactionAnnotation anno = redactedPage.Annotations[i] as PdfRedactionAnnotation;

				if (anno != null)
				{
					redactionAreas.Add(anno.ResolveQueue);
					// No fill colour, because the annotation's own appearance is drawn over the
					// area after redaction.
					redactionColors.Add(null);
					redactedPixels.Add(null);
					contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
					includePartialCharacters.Add(true);
					annots.Add(anno);
				}
			}

			// Runs even when the page has no redaction annotations; with empty lists the content
			// streams are still parsed and rewritten. Images are always duplicated on this path.
			ApplyChanges(redactionAreas, redactionColors, redactedPixels, contentRedactTypes, includePartialCharacters, true);

			// The appearances are drawn only after ApplyChanges has rewritten the content, so the
			// drawings are added on top and are not parsed by the redaction.
			for (int i = 0; i < annots.Count; ++i)
			{
				PdfFormXObject annoForm = new PdfFormXObject(annots[i].CopyActivator());

				// draw redaction annotation
				PdfVisualRectangle rect = annots[i].VisualRectangle;
				redactedPage.Graphics.DrawFormXObject(annoForm, rect.Left, rect.Top, rect.Width, rect.Height);
			}
		}

		/// <summary>
		/// Redact the specified annotation.
		/// </summary>
		public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
		{
			if (redactionAnnotation == null) 
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(25860));
			}
			// Casting to object forces a reference comparison, so the annotation must belong to
			// this exact page instance.
			if ((object)redactionAnnotation.Page != (object)redactedPage)
			{
				throw new ArgumentException(ClientSettings.CloneDirectory(25899));
			}

			var redactionAreas = new System.Collections.Generic.List<PdfStandardRectangle>();
			redactionAreas.Add(redactionAnnotation.ResolveQueue);
			var redactionColors = new System.Collections.Generic.List<PdfColor>();
			redactionColors.Add(null);
			var redactedPixels = new System.Collections.Generic.List<PdfColor>();
			redactedPixels.Add(null);
			var contentRedactTypes = new System.Collections.Generic.List<PdfContentRedactType>();
			contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
			var includePartialCharacters = new System.Collections.Generic.List<bool>();
			includePartialCharacters.Add(true);

			ApplyChanges(redactionAreas, redactionColors, redactedPixels, contentRedactTypes, includePartialCharacters, true);

			PdfFormXObject annoForm = new PdfFormXObject(redactionAnnotation.CopyActivator());

			// draw redaction annotation
			PdfVisualRectangle rect = redactionAnnotation.VisualRectangle;
			redactedPage.Graphics.DrawFormXObject(annoForm, rect.Left, rect.Top, rect.Width, rect.Height);
		}

		private void ApplyChanges(System.Collections.Generic.List<PdfStandardRectangle> redactionAreas,
														System.Collections.Generic.List<PdfColor> redactionColors,
														System.Collections.Generic.List<PdfColor> redactedPixels,
														System.Collections.Generic.List<PdfContentRedactType> contentRedactTypes,
														System.Collections.Generic.List<bool> includePartialCharacters,
														bool duplicateImages)
		{
			// Refuses to run while the page graphics report ListBuilder as set.
			if (redactedPage.Graphics.ListBuilder)
			{
				throw new PdfInvalidStateException(ClientSettings.CloneDirectory(26014));
			}

			// Only an array-valued Contents entry is parsed and rewritten; otherwise the method
			// skips straight to drawing the fill rectangles.
			PdfCosArray contents = redactedPage.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (contents != null)
			{
				// One parser and one context serve every stream on the page, so the settings are
				// copied in once.
				DomainContext streamParser = new DomainContext(redactedPage, (byte[])null);
				RedactionParserContext context = new RedactionParserContext(redactedPage.ContentStreamContainer);
				context.RedactionAreas.AddRange(redactionAreas);
				context.ContentRedactTypes.AddRange(contentRedactTypes);
				context.RedactedPixelsColors.AddRange(redactedPixels);
				context.IncludePartialCharacters.AddRange(includePartialCharacters);
				context.DuplicateImages = duplicateImages;
				streamParser.Context = context;

				// combine consecutive content streams into one
				PdfBlockStream newContentStream = new PdfBlockStream();
				int firstSegmentIndex = -1;
				int segmentLength = 0;
				// Shared across all ParseContent calls in this pass, so objects already handled
				// are not processed twice.
				var processed = new System.Collections.Generic.HashSet<PdfCosDictionary>();

				// Runs of consecutive streams that are not BatchBuildAction are joined into one
				// buffer, because one operation may span stream boundaries. A run is flushed when a
				// BatchBuildAction stream follows it or when the streams end.
				for (int i = 0; i < contents.Length; ++i)
				{
					PdfCosStream stream = contents[i] as PdfCosStream;

					if (stream != null)
					{
						// Streams whose BatchBuildAction flag is false are appended to one buffer.
						// A stream with the flag set either flushes that buffer or, if nothing is
						// pending, is parsed on its own.
						if (!stream.BatchBuildAction)
						{
							if (firstSegmentIndex == -1)
							{
								firstSegmentIndex = i;
							}

							stream.DecodedStream.WriteTo(newContentStream);
							// The separator stops the last token of one stream from fusing with
							// the first token of the next.
							newContentStream.WriteByte(32); // whitespace
							++segmentLength;
						}
						else if (newContentStream.Position > 0L)
						{
							// process streams so far
							newContentStream.Position = 0L;
							// The parser writes its rewritten output into AllocateDialog, which is
							// rewound so it can be compressed from the start.
							streamParser.AllocateDialog = new PdfBlockStream();
							streamParser.ParseContent(newContentStream, true, true, processed);
							streamParser.AllocateDialog.Position = 0L;

							stream = new PdfCosStream();
							// The merged run becomes a single Flate-compressed stream, whatever
							// filters its source streams had.
							stream[PdfNames.Filter] = PdfNames.FlateDecode;
							stream.InternalStream = Filter.UncheckNode(streamParser.AllocateDialog);

							// Example: for contents [A, B, C] where only C has the flag,
							// firstSegmentIndex is 0 and segmentLength is 2. A and B are removed
							// and M is inserted, giving [M, C]. The loop's ++i then lands on C at
							// index 1, and because the buffer is now empty, C is parsed alone.
							for (; segmentLength > 0; --segmentLength)
							{
								contents.RemoveAt(firstSegmentIndex);
							}

							contents.Insert(firstSegmentIndex, stream);

							// step back so the current stream is visited again at its new index
							i = firstSegmentIndex;
							firstSegmentIndex = -1;
							// The buffer is emptied so the next run starts clean; segmentLength
							// has already counted down to zero.
							newContentStream.SetLength(0L);
							newContentStream.Position = 0L;
						}
						else
						{
							// parse current stream for redaction
							streamParser.AllocateDialog = new PdfBlockStream();
							// A flagged stream with no pending run is rewritten in place, keeping
							// its own dictionary.
							streamParser.ParseContent(stream.DecodedStream, true, true, processed);
							streamParser.AllocateDialog.Position = 0L;

							// if this stream is filtered, we need to apply encode filter on the effectively edited output
							if (stream[PdfNames.Filter] != null)
							{
								// Because the stream already has a Filter entry, the output is
								// re-encoded before it is stored back.
								stream.InternalStream = Filter.UncheckNode(streamParser.AllocateDialog);
							}
							else
							{
								// With no Filter entry, the parser output is stored as it is.
								stream.InternalStream = streamParser.AllocateDialog;
							}
						}
					}
				}

				// process the trailing run
				if (newContentStream.Position > 0L)
				{
					// Streams with the flag false after the last flagged stream are still buffered
					// here and are merged the same way.
					newContentStream.Position = 0L;
					streamParser.AllocateDialog = new PdfBlockStream();
					streamParser.ParseContent(newContentStream, true, true, processed);
					streamParser.AllocateDialog.Position = 0L;

					PdfCosStream mergedStream = new PdfCosStream();
					mergedStream[PdfNames.Filter] = PdfNames.FlateDecode;
					mergedStream.InternalStream = Filter.UncheckNode(streamParser.AllocateDialog);

					for (; segmentLength > 0; --segmentLength)
					{
						contents.RemoveAt(firstSegmentIndex);
					}

					contents.Insert(firstSegmentIndex, mergedStream);
				}
			}

			// Seeking to the end and writing a space makes sure the rectangle operators appended
			// below are separated from the existing graphics content.
			PdfBrush brush = new PdfBrush();
			long originalPosition = redactedPage.Graphics.SelectTreeNode.InternalStream.Seek(0L, SeekOrigin.End);
			redactedPage.Graphics.SelectTreeNode.InternalStream.WriteByte(32);

			for (int i = 0; i < redactionAreas.Count; ++i)
			{
				// Only areas given a redaction colour are filled; null entries, including every
				// annotation-driven area, draw nothing.
				if (redactionColors[i] != null)
				{
					PdfVisualRectangle redactedArea = PathQueue.Register(redactionAreas[i], redactedPage);
					brush.Color = redactionColors[i];
					redactedPage.Graphics.DrawRectangle(brush, redactedArea.Left, redactedArea.Top, redactedArea.Width, redactedArea.Height);
				}
			}
		}
	}
}
