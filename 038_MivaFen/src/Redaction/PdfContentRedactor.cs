/*
 * Redacts a PDF page by re-parsing its content streams through a parser that carries the redaction
 * areas, then painting optional fill rectangles over those areas. Areas sit in five parallel
 * lists, where index i of each list describes one area. RedactArea either processes one area at
 * once or, between BeginRedaction and ApplyRedaction, queues areas for a single pass. Redaction
 * annotations take their own path with fixed settings, and each annotation's appearance is drawn
 * afterwards. Every path ends in ProcessPage, which needs page graphics that are not disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Redaction
{
	/// <summary>
	/// Represents content redactor.
	/// </summary>
	public class PdfContentRedactor
	{
		/// <summary>
		/// Initializes new instance of PdfContentRedactor class.
		/// </summary>
		public PdfContentRedactor(PdfPage page)
		{
			m_Page = page;
			m_SessionStarted = false;
			// Index i of each list holds one queued area and its settings, so every add must touch
			// all five lists.
			m_RedactAreas = new List<PdfStandardRectangle>();
			m_RedactionColors = new List<PdfColor>();
			m_RedactedPixelsColors = new List<PdfColor>();
			m_ContentRedactTypes = new List<PdfContentRedactType>();
			m_IncludePartialCharacters = new List<bool>();
		}

		/// <summary>
		/// Begins redaction session.
		/// </summary>
		public void BeginRedaction()
		{
			m_SessionStarted = true;
		}

		/// <summary>
		/// Ends redaction session and applies redaction.
		/// </summary>
		public void ApplyRedaction()
		{
			// The queued lists are not cleared here; only a later RedactArea call made outside a
			// session clears them.
			if (!m_SessionStarted || m_RedactAreas.Count == 0)
				throw new InvalidOperationException("There is no active session or no areas were specified.");

			ProcessPage(m_RedactAreas, m_RedactionColors, m_RedactedPixelsColors, m_ContentRedactTypes, m_IncludePartialCharacters, m_DuplicateRedactedImages);
			m_SessionStarted = false;
		}

		/// <summary>
		/// Marks area for redact.
		/// </summary>
		/// <param name="redactionArea">Area to redact.</param>
		public void RedactArea(PdfVisualRectangle redactionArea)
		{
			// A null color makes ProcessPage draw no fill for this area, though the area still
			// goes to the content-stream parser.
			RedactArea(redactionArea, (PdfColor)null);
		}

		/// <summary>
		/// Marks area for redact setting redaction color.
		/// </summary>
		/// <param name="redactionArea">Area to redact.</param>
		/// <param name="redactionColor">Redaction color.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
		{
			RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
		}

		/// <summary>
		/// Marks area for redact using extended options.
		/// </summary>
		/// <param name="redactionArea">Area to redact.</param>
		/// <param name="redactionColor">Redaction color.</param>
		/// <param name="contentRedactType">Content redaction type.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
		{
			// Settings not given here keep the option defaults: partial characters included, no
			// pixels color, images not duplicated.
			PdfContentRedactionOptions redactionOptions = new PdfContentRedactionOptions();
			redactionOptions.RedactionColor = redactionColor;
			redactionOptions.ContentRedactType = contentRedactType;

			RedactArea(redactionArea, redactionOptions);
		}

		/// <summary>
		/// Marks area for redact using extended options.
		/// </summary>
		/// <param name="redactionArea">Area to redact.</param>
		/// <param name="redactionOptions">Redaction options.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
		{
			if (redactionOptions == null)
				throw new ArgumentNullException("redactionOptions");

			// Outside a session each call stands alone, so earlier entries are dropped and only
			// this area is processed below.
			if (!m_SessionStarted)
			{
				m_RedactAreas.Clear();
				m_RedactionColors.Clear();
				m_RedactedPixelsColors.Clear();
				m_ContentRedactTypes.Clear();
				m_IncludePartialCharacters.Clear();
			}

			// Areas are stored in standard coordinates; ProcessPage converts back to visual
			// coordinates only to draw the fill.
			PdfStandardRectangle redactArea = RectangleConverter.ToStandardRectangle(redactionArea, m_Page);

			m_RedactAreas.Add(redactArea);
			m_RedactionColors.Add(redactionOptions.RedactionColor);
			m_RedactedPixelsColors.Add(redactionOptions.RedactedPixelsColor);
			m_ContentRedactTypes.Add(redactionOptions.ContentRedactType);
			m_IncludePartialCharacters.Add(redactionOptions.IncludePartialCharacters);
			// Only one duplicate-images flag is kept, so within a session the last call's option
			// applies to every area.
			m_DuplicateRedactedImages = redactionOptions.DuplicateRedactedImages;

			if (!m_SessionStarted)
			{
				ProcessPage(m_RedactAreas, m_RedactionColors, m_RedactedPixelsColors, m_ContentRedactTypes, m_IncludePartialCharacters, m_DuplicateRedactedImages);
			}
		}

		/// <summary>
		/// Redacts all redaction annotations in page.
		/// </summary>
		public void RedactAnnotations()
		{
			// Local lists keep this pass apart from queued session state, which is neither used
			// nor cleared.
			List<PdfStandardRectangle> redactAreas = new List<PdfStandardRectangle>();
			List<PdfColor> redactionColors = new List<PdfColor>();
			List<PdfColor> redactedPixelsColors = new List<PdfColor>();
			List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
			List<bool> includePartialCharacters = new List<bool>();
			List<PdfRedactionAnnotation> redactAnnots = new List<PdfRedactionAnnotation>();

			for (int i = 0; i < m_Page.Annotations.Count; i++)
			{
				// Each redaction annotation gets a null fill color, both content types and partial
				// characters included.
				PdfRedactionAnnotation redactAnnotation = m_Page.Annotations[i] as PdfRedactionAnnotation;
				if (redactAnnotation != null)
				{
					redactAreas.Add(redactAnnotation.StandardRectangle);
					redactionColors.Add(null);
					redactedPixelsColors.Add(null);
					contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
					includePartialCharacters.Add(true);
					redactAnnots.Add(redactAnnotation);
				}
			}

			// This runs even with no redaction annotations, so content streams are still
			// re-parsed, with an empty area list.
			ProcessPage(redactAreas, redactionColors, redactedPixelsColors, contentRedactTypes, includePartialCharacters, true);

			// Appearances are drawn after ProcessPage has finished, so this pass does not redact
			// them.
			for (int i = 0; i < redactAnnots.Count; i++)
			{
				PdfFormXObject apx = new PdfFormXObject(redactAnnots[i].ApplyPreferences());
				PdfVisualRectangle annotationRectangle = redactAnnots[i].VisualRectangle;
				m_Page.Graphics.DrawFormXObject(apx, annotationRectangle.Left, annotationRectangle.Top, annotationRectangle.Width, annotationRectangle.Height);
			}
		}

		/// <summary>
		/// Redacts redaction annotation.
		/// </summary>
		/// <param name="redactionAnnotation">Redaction annotation to redact.</param>
		public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
		{
			if (redactionAnnotation == null)
				throw new ArgumentNullException("redactionAnnotation");

			// The annotation's rectangle is applied to this redactor's page, so an annotation from
			// another page is rejected.
			if (redactionAnnotation.Page != m_Page)
				throw new ArgumentException("Annotation doesn't belong to current page.");

			List<PdfStandardRectangle> redactAreas = new List<PdfStandardRectangle>();
			redactAreas.Add(redactionAnnotation.StandardRectangle);
			List<PdfColor> redactionColors = new List<PdfColor>();
			redactionColors.Add(null);
			List<PdfColor> redactedPixelsColors = new List<PdfColor>();
			redactedPixelsColors.Add(null);
			List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
			contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
			List<bool> includePartialCharacters = new List<bool>();
			includePartialCharacters.Add(true);

			ProcessPage(redactAreas, redactionColors, redactedPixelsColors, contentRedactTypes, includePartialCharacters, true);

			PdfFormXObject apx = new PdfFormXObject(redactionAnnotation.ApplyPreferences());
			PdfVisualRectangle annotationRectangle = redactionAnnotation.VisualRectangle;
			m_Page.Graphics.DrawFormXObject(apx, annotationRectangle.Left, annotationRectangle.Top, annotationRectangle.Width, annotationRectangle.Height);
		}

		private void ProcessPage(List<PdfStandardRectangle> redactAreas, List<PdfColor> redactionColors, List<PdfColor> redactedPixelsColors, List<PdfContentRedactType> contentRedactTypes, List<bool> includePartialCharacters, bool duplicateRedactedImages)
		{
			if (this.m_Page.Graphics.Disposed)
				throw new PdfInvalidStateException("Cannot modify page content because graphics was closed.");

			// When Contents is not an array, the stream rewrite is skipped and only fill
			// rectangles are drawn.
			PdfCosArray currentContents = m_Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (currentContents != null)
			{
				// The context carries every per-area setting except fill colors, which are used
				// only below.
				ContentStreamProcessor parser = new ContentStreamProcessor(m_Page, null);
				RedactionContentStreamParser context = new RedactionContentStreamParser(m_Page.ContentStreamContainer);
				context.RedactAreas.AddRange(redactAreas);
				context.ContentRedactTypes.AddRange(contentRedactTypes);
				context.RedactedPixelsColors.AddRange(redactedPixelsColors);
				context.IncludePartialCharacters.AddRange(includePartialCharacters);
				context.DuplicateRedactedImages = duplicateRedactedImages;
				parser.Context = context;

				PdfBlockStream contentStream = new PdfBlockStream();
				int contentsCounter = 0;
				int textContentsSectionStart = -1;
				int textContentsSectionCount = 0;
				// Every ParseContent call in this pass, for both runs and single streams, shares
				// this set.
				HashSet<PdfCosDictionary> parsedFormXObjects = new HashSet<PdfCosDictionary>();
				for (int i = contentsCounter; i < currentContents.Length; i++)
				{
					PdfCosStream contentsStream = currentContents[i] as PdfCosStream;
					if (contentsStream == null)
						continue;

					// Consecutive streams without resources are buffered and parsed as one run,
					// while a stream with resources is parsed alone.
					if (contentsStream.ResourceExists)
					{
						if (contentStream.Position > 0)
						{
							// Example: a run at indices 2 to 4 becomes one stream at 2, moving the
							// current stream from 5 to 3; i is set to 2 and the loop's increment
							// lands on 3.
							ReplaceRun();

							// The buffer is emptied so the next run starts fresh, and the loop
							// index steps back so the stream that ended the run is handled next.
							i = textContentsSectionStart;
							// This is cleared only after ReplaceRun, which reads the start index.
							textContentsSectionStart = -1;
							contentStream.SetLength(0);
						}
						else
						{
							parser.ContentStream = new PdfBlockStream();
							parser.ParseContent(contentsStream.DecodedStream, true, true, parsedFormXObjects);
							parser.ContentStream.Position = 0;

							// Output is Flate-encoded only when the stream already had a Filter
							// entry, and is otherwise stored as parsed bytes.
							if (contentsStream[PdfNames.Filter] != null)
								contentsStream.InternalStream = Filter.EncodeFlate(parser.ContentStream);
							else
								contentsStream.InternalStream = parser.ContentStream;
						}
					}
					else
					{
						if (textContentsSectionStart == -1)
							textContentsSectionStart = i;

						contentsStream.DecodedStream.WriteTo(contentStream);
						// A space between the buffered streams keeps the last token of one from
						// joining the first token of the next.
						contentStream.WriteByte(ASCIIEncoding.ASCII.GetBytes(" ")[0]);
						textContentsSectionCount++;
					}
				}

				// This flushes a run that reaches the end of the array, where no resource stream
				// follows to trigger it.
				if (contentStream.Position > 0)
				{
					ReplaceRun();
				}

				// Parses the buffered run as one unit and puts a single Flate stream in place of
				// its members, at the run's first index.
				void ReplaceRun()
				{
					contentStream.Position = 0;
					parser.ContentStream = new PdfBlockStream();
					parser.ParseContent(contentStream, true, true, parsedFormXObjects);

					parser.ContentStream.Position = 0;

					PdfCosStream mergedTextContent = new PdfCosStream();
					mergedTextContent[PdfNames.Filter] = PdfNames.FlateDecode;
					mergedTextContent.InternalStream = Filter.EncodeFlate(parser.ContentStream);
					// Each removal at the same index shifts the next member down, so start 0 with
					// count 3 removes the original indices 0, 1 and 2.
					for (int j = textContentsSectionCount; j > 0; j--)
					{
						currentContents.RemoveAt(textContentsSectionStart);
					}
					// The run's count returns to zero so the next run starts fresh.
					textContentsSectionCount = 0;
					// Inserting at the run's start keeps the merged content in the original stream
					// order.
					currentContents.Insert(textContentsSectionStart, mergedTextContent);
				}
			}

			PdfBrush redactBrush = new PdfBrush();

			// A space is written at the end of the page graphics data so the fill operators drawn
			// next stay apart from the existing bytes.
			m_Page.Graphics.m_PageData.InternalStream.Seek(0, SeekOrigin.End);
			m_Page.Graphics.m_PageData.InternalStream.WriteByte(ASCIIEncoding.ASCII.GetBytes(" ")[0]);
			for (int i = 0; i < redactAreas.Count; i++)
			{
				// Colors are read at the same index as areas, so the lists must be of equal
				// length; null entries draw nothing.
				if (redactionColors[i] != null)
				{
					PdfVisualRectangle redactRect = RectangleConverter.ToVisualRectangle(redactAreas[i], m_Page);
					redactBrush.Color = redactionColors[i];
					m_Page.Graphics.DrawRectangle(redactBrush, redactRect.Left, redactRect.Top, redactRect.Width, redactRect.Height);
				}
			}
		}

		private PdfPage m_Page;
		private List<PdfStandardRectangle> m_RedactAreas;
		private List<PdfColor> m_RedactionColors;
		private List<PdfColor> m_RedactedPixelsColors;
		private List<PdfContentRedactType> m_ContentRedactTypes;
		private List<bool> m_IncludePartialCharacters;
		/// <summary>
		/// While this is true, RedactArea queues areas instead of processing them.
		/// </summary>
		private bool m_SessionStarted;
		private bool m_DuplicateRedactedImages;
	}
}
