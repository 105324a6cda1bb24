using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

using MivaFen.Core.Exceptions;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.Redaction
{
	/// <summary>
	/// PDF content redactor.
	/// </summary>
	public class PdfContentRedactor
	{
		private PdfPage handlerHeader;
		private List<PdfStandardRectangle> timerID;
		private List<PdfColor> uriMap;
		private List<PdfColor> reasonHeader;
		private List<PdfContentRedactType> messageToken;
		private List<bool> firstVersion;
		private bool outputInstance;
		private bool variableInstance;

		/// <summary>
		/// Constructs a new instance of PdfContentRedactor.
		/// </summary>
		/// <param name="page">The PDF page.</param>
		public PdfContentRedactor(PdfPage page)
		{
			this.handlerHeader = page;
			this.outputInstance = false;
			this.timerID = new List<PdfStandardRectangle>();
			this.uriMap = new List<PdfColor>();
			this.reasonHeader = new List<PdfColor>();
			this.messageToken = new List<PdfContentRedactType>();
			this.firstVersion = new List<bool>();
		}

		/// <summary>
		/// Begins redaction operation.
		/// </summary>
		public void BeginRedaction()
		{
			// A new batch drops the areas of the last one; a call inside a batch changes nothing.
			if (!this.outputInstance)
			{
				this.timerID.Clear();
				this.uriMap.Clear();
				this.reasonHeader.Clear();
				this.messageToken.Clear();
				this.firstVersion.Clear();
			}
			this.outputInstance = true;
		}

		/// <summary>
		/// Applies redaction on PDF page content.
		/// </summary>
		public void ApplyRedaction()
		{
			if (!this.outputInstance || this.timerID.Count == 0)
			{
				throw new InvalidOperationException("BeginRedaction() method must be called before ApplyRedaction() method.");
			}

			CloseConnection(timerID, uriMap, reasonHeader, messageToken, firstVersion, variableInstance);

			this.outputInstance = false;
		}

		/// <summary>
		/// Redacts area on page.
		/// </summary>
		/// <param name="redactionArea">Redaction area.</param>
		public void RedactArea(PdfVisualRectangle redactionArea)
		{
			RedactArea(redactionArea, (PdfColor)null);
		}

		/// <summary>
		/// Redacts area on page. Specified color, the default red color, will be used to redact covered rectangle.
		/// </summary>
		/// <param name="redactionArea">Redaction area.</param>
		/// <param name="redactionColor">Specified the color.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
		{
			RedactArea(redactionArea, redactionColor, (PdfContentRedactType.Text | PdfContentRedactType.Image));
		}

		/// <summary>
		/// Redacts area on page. Specified color, the default red color, will be used to redact covered rectangle.
		/// </summary>
		/// <param name="redactionArea">Redaction area.</param>
		/// <param name="redactionColor">Specified the color.</param>
		/// <param name="contentRedactType">The content redact type.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
		{
			PdfContentRedactionOptions options = new PdfContentRedactionOptions();
			options.RedactionColor = redactionColor;
			options.ContentRedactType = contentRedactType;
			RedactArea(redactionArea, options);
		}

		/// <summary>
		/// Redact the specified area.
		/// </summary>
		/// <param name="redactionArea">The redaction area.</param>
		/// <param name="redactionOptions">The redaction options.</param>
		public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
		{
			if (redactionOptions == null)
			{
				throw new ArgumentNullException("redactionOptions");
			}

			// Outside a batch, areas from an earlier call are dropped so that only this area is
			// applied.
			if (!this.outputInstance)
			{
				this.timerID.Clear();
				this.uriMap.Clear();
				this.reasonHeader.Clear();
				this.messageToken.Clear();
				this.firstVersion.Clear();
			}

			// Areas are stored in page content coordinates so they match the coordinates the
			// parser sees.
			PdfStandardRectangle rect = ControlStack.AttachEmulator(redactionArea, this.handlerHeader);

			this.timerID.Add(rect);
			this.uriMap.Add(redactionOptions.RedactionColor);
			this.reasonHeader.Add(redactionOptions.RedactedPixelsColor);
			this.messageToken.Add(redactionOptions.ContentRedactType);
			this.firstVersion.Add(redactionOptions.IncludePartialCharacters);
			// Only the last area's setting survives, because this flag applies to the whole batch.
			this.variableInstance = redactionOptions.DuplicateRedactedImages;

			// single redaction operation should be applied automatically.
			if (!this.outputInstance)
			{
				CloseConnection(timerID, uriMap, reasonHeader, messageToken, firstVersion, variableInstance);
			}
		}

		/// <summary>
		/// Redacts the annotations (see PdfRedactionAnnotation) on PDF page and draws all redaction annotations.
		/// </summary>
		public void RedactAnnotations()
		{
			List<PdfStandardRectangle> rectangles = new List<PdfStandardRectangle>();
			List<PdfColor> redactionColors = new List<PdfColor>();
			List<PdfColor> markingColors = new List<PdfColor>();
			List<PdfContentRedactType> redactionTypes = new List<PdfContentRedactType>();
			List<bool> includePartialCharacters = new List<bool>();

			List<PdfRedactionAnnotation> redactionAnnotations = new List<PdfRedactionAnnotation>();

			// The five lists are filled in the same order so index i in each refers to the same
			// annotation.
			for (int i = 0; i < this.handlerHeader.Annotations.Count; i++)
			{
				PdfRedactionAnnotation annot = this.handlerHeader.Annotations[i] as PdfRedactionAnnotation;
				if (annot != null)
				{
					// same order
					rectangles.Add(annot.RemoveContext);
					// A null redaction color paints no box; the annotation's own appearance is
					// drawn afterwards instead.
					redactionColors.Add(null); // default colors
					markingColors.Add(null);
					redactionTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
					includePartialCharacters.Add(true);

					redactionAnnotations.Add(annot);
				}
			}

			// Content is stripped before the appearances are drawn, so the drawn marks are never
			// removed by the same pass.
			CloseConnection(rectangles, redactionColors, markingColors, redactionTypes, includePartialCharacters, true);

			for (int i = 0; i < redactionAnnotations.Count; i++)
			{
				PdfFormXObject fObject = new PdfFormXObject(redactionAnnotations[i].AllocateBuilder());
				PdfVisualRectangle vsRectangle = redactionAnnotations[i].VisualRectangle;

				this.handlerHeader.Graphics.DrawFormXObject(fObject, vsRectangle.Left, vsRectangle.Top, vsRectangle.Width, vsRectangle.Height);
			}
		}

		/// <summary>
		/// Redacts the annotation (see PdfRedactionAnnotation) on PDF page and draws redaction annotation.
		/// </summary>
		/// <param name="redactionAnnotation">The redaction annotation.</param>
		public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
		{
			if (redactionAnnotation == null)
			{
				throw new ArgumentNullException("redactionAnnotation");
			}
			// Reference comparison: the annotation must belong to this exact page object, or its
			// rectangle would cut content on the wrong page.
			if ((object)redactionAnnotation.Page != (object)this.handlerHeader)
			{
				throw new ArgumentException("Specified redaction annotation does not exists on this page.");
			}

			List<PdfStandardRectangle> rectangles = new List<PdfStandardRectangle>();
			rectangles.Add(redactionAnnotation.RemoveContext);

			List<PdfColor> redactionColors = new List<PdfColor>();
			redactionColors.Add(null); // default colors

			List<PdfColor> markingColors = new List<PdfColor>();
			markingColors.Add(null);

			List<PdfContentRedactType> redactionTypes = new List<PdfContentRedactType>();
			redactionTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

			List<bool> includePartialCharacters = new List<bool>();
			includePartialCharacters.Add(true);

			CloseConnection(rectangles, redactionColors, markingColors, redactionTypes, includePartialCharacters, true);

			// draw "new" appearance after redaction
			PdfFormXObject fObject = new PdfFormXObject(redactionAnnotation.AllocateBuilder());
			PdfVisualRectangle vsRectangle = redactionAnnotation.VisualRectangle;

			this.handlerHeader.Graphics.DrawFormXObject(fObject, vsRectangle.Left, vsRectangle.Top, vsRectangle.Width, vsRectangle.Height);
		}

		/// <summary>
		/// Rewrites the page content with everything inside the given areas removed, then paints a
		/// box for each area that has a non-null color; all list arguments are indexed in parallel.
		/// </summary>
		private void CloseConnection(List<PdfStandardRectangle> handlerHeader, List<PdfColor> timerID, List<PdfColor> uriMap, List<PdfContentRedactType> reasonHeader, List<bool> messageToken, bool firstVersion)
		{
			// Runs only while the page graphics stack is balanced, so the rewritten streams and
			// the later drawing start from the same state.
			if (this.handlerHeader.Graphics.ToggleQueue)
			{
				throw new PdfInvalidStateException("Graphics state stack must be in same state after redaction being applied, and before redaction operation.");
			}

			PdfCosArray contentsArray = this.handlerHeader.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// Only a Contents array is rewritten; a single stream or none leaves the content
			// untouched, though boxes are still painted.
			if (contentsArray != null)
			{
				PartitionOptions cs = new PartitionOptions((PdfContentStreamContainer)this.handlerHeader, (byte[])null);

				XmlFileQueue csRect = new XmlFileQueue(this.handlerHeader.ContentStreamContainer);
				csRect.GenerateMenuItem.AddRange(handlerHeader);
				csRect.EditToolbar.AddRange(reasonHeader);
				csRect.DeletePath.AddRange(uriMap);
				csRect.OpenDevice.AddRange(messageToken);
				csRect.OpenToolbar = firstVersion;

				cs.Context = csRect;

				PdfBlockStream stream = new PdfBlockStream();

				int index = 0;
				int firstIndex = -1;

				int writenCount = 0;

				HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();

				while (index < contentsArray.Length)
				{
					PdfCosStream contentStream = contentsArray[index] as PdfCosStream;
					if (contentStream != null)
					{
						// Streams with a false flag are gathered into one buffer to be parsed
						// together; a space goes after each so tokens at the seams don't merge.
						if (contentStream.BuildTeltanex == false)
						{
							if (firstIndex == -1)
							{
								firstIndex = index;
							}

							contentStream.DecodedStream.WriteTo(stream);

							stream.WriteByte(Convert.ToByte(' '));
							writenCount++;
						}
						else
						{
							// Reaching a stream with a true flag first flushes the gathered run:
							// e.g. with entries 2, 3 and 4 gathered, those three are removed and
							// one new Flate stream goes in at index 2.
							if (stream.Position > 0)
							{
								index = firstIndex;
								FlushRun();
							}
							else
							{
								// With nothing gathered, the stream is parsed on its own and
								// rewritten in place, compressed only if it already had a filter.
								cs.GenerateAction = new PdfBlockStream();

								cs.ParseContent(contentStream.DecodedStream, true, true, fonts);
								cs.GenerateAction.Position = 0;

								if (contentStream[PdfNames.Filter] != null)
								{
									contentStream.InternalStream = Filter.SelectAssistant(cs.GenerateAction);
								}
								else
								{
									contentStream.InternalStream = cs.GenerateAction;
								}
							}
						}
					}

					// After a flush the current stream has not been handled; index was moved back
					// to the new stream, so this increment lands on it.
					index++;
				}

				// A run still gathered when the loop ends is written back the same way.
				if (writenCount > 0)
				{
					FlushRun();
				}

				// Parses the gathered run as one stream, puts one new Flate stream in place of its
				// entries at firstIndex, and starts an empty run.
				void FlushRun()
				{
					stream.Position = 0;

					cs.GenerateAction = new PdfBlockStream();

					// The font set is shared across all parse calls so fonts seen in
					// earlier streams stay known in later ones.
					cs.ParseContent(stream, true, true, fonts);
					cs.GenerateAction.Position = 0;
					PdfCosStream runStream = new PdfCosStream();
					runStream[PdfNames.Filter] = PdfNames.FlateDecode;

					runStream.InternalStream = Filter.SelectAssistant(cs.GenerateAction);

					for (; writenCount > 0; writenCount--)
					{
						contentsArray.RemoveAt(firstIndex);
					}

					contentsArray.Insert(firstIndex, runStream);

					firstIndex = -1;
					stream.SetLength(0);
				}
			}

			PdfBrush brush = new PdfBrush();

			long endPosition = this.handlerHeader.Graphics.CloseConnection.InternalStream.Seek(0, SeekOrigin.End);
			// A separating space before the boxes so the new drawing operators don't merge with
			// the last token of the existing stream.
			this.handlerHeader.Graphics.CloseConnection.InternalStream.WriteByte(Convert.ToByte(' '));

			for (int index = 0; index < handlerHeader.Count; index++)
			{
				// Null colors mean no box for that area, as with annotations and the default
				// options.
				if (timerID[index] != null)
				{
					PdfVisualRectangle vsRectangle = ControlStack.GenerateIcon(handlerHeader[index], this.handlerHeader);

					brush.Color = timerID[index];
					this.handlerHeader.Graphics.DrawRectangle(brush, vsRectangle.Left, vsRectangle.Top, vsRectangle.Width, vsRectangle.Height);
				}
			}
		}
	}
}
