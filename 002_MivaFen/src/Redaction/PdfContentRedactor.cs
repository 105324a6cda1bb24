/*
 * Removes content inside given areas from one page's content streams and can paint a colored
 * rectangle over each area. RedactArea takes areas in view coordinates and stores them in user
 * space, in four lists indexed together: area, color, content types and the partial-character
 * flag. Outside a BeginRedaction/ApplyRedaction batch, each RedactArea call clears the lists and
 * redacts at once; inside a batch the areas pile up until ApplyRedaction handles them in one pass.
 * RedactAnnotation and RedactAnnotations use the rectangles of redaction annotations instead, then
 * draw each annotation's overlay appearance. Every path ends in RedactContent, which rewrites the
 * content streams and then appends the color rectangles to the page graphics.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;
using PdfStandardRectangle = MivaFen.Graphics.PdfStandardRectangle;

namespace MivaFen.Redaction
{
    public class PdfContentRedactor
    {
        #region Constructors

        public PdfContentRedactor(PdfPage page)
        {
            // The four lists start empty, and the redactor starts outside a batch.
            this.page = page;
            this.redactionStarted = false;
            this.redactionAreas = new List<PdfStandardRectangle>();
            this.redactionColors = new List<PdfColor>();
            this.contentRedactTypes = new List<PdfContentRedactType>();
            this.includePartialCharacters = new System.Collections.Generic.List<System.Boolean>();
        }

        #endregion

        #region Public methods

        public void BeginRedaction()
        {
            // A new batch drops the areas of the last one; a call inside a batch changes nothing.
            if (this.redactionStarted == false)
            {
                this.redactionAreas.Clear();
                this.redactionColors.Clear();
                this.contentRedactTypes.Clear();
                this.includePartialCharacters.Clear();
            }
            this.redactionStarted = true;
        }

        public void ApplyRedaction()
        {
            // ApplyRedaction needs an open batch with at least one queued area; when it throws,
            // the lists and the batch state are left as they were.
            if (this.redactionStarted == false || this.redactionAreas.Count == 0)
            {
                throw new InvalidOperationException("Redaction has not been initialized or no redaction areas have been created.");
            }

            this.RedactContent(this.redactionAreas, this.redactionColors, this.contentRedactTypes, this.includePartialCharacters);

            // Queued areas are not cleared here; the next BeginRedaction, or RedactArea call
            // outside a batch, clears them before adding new areas.
            this.redactionStarted = false;
        }

        /// <summary>
        /// Add a redaction area. The area rendering will be covered by a color and content within the area will be permanently removed.
        /// </summary>
        /// <param name="redactionArea">Area of page to redact.</param>
        public void RedactArea(PdfVisualRectangle redactionArea)
        {
            // The shorter overloads all lead to the options form. A null color means no overlay
            // rectangle is drawn, and the default content types are Text and Image.
            this.RedactArea(redactionArea, (Graphics.PdfColor)null);
        }

        /// <summary>
        /// Add a redaction area. Content within the area will be permanently removed.
        /// </summary>
        /// <param name="redactionArea">Area of page to redact.</param>
        /// <param name="redactionColor">Redaction color used to overlay area.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
        {
            this.RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
        }

        /// <summary>
        /// Add a redaction area. Content within the area will be selectively removed.
        /// </summary>
        /// <param name="redactionArea">Area of page to redact.</param>
        /// <param name="redactionColor">Redaction color used to overlay area.</param>
        /// <param name="contentRedactType">Content type to remove.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
        {
            PdfContentRedactionOptions opt = new PdfContentRedactionOptions();
            opt.RedactionColor = redactionColor;
            opt.ContentRedactType = contentRedactType;
            this.RedactArea(redactionArea, opt);
        }

        /// <summary>
        /// Add a redaction area. Content within the area will be selectively removed.
        /// </summary>
        /// <param name="redactionArea">Area of page to redact.</param>
        /// <param name="redactionOptions">Redaction options.</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
        {
            if (redactionOptions == null)
            {
                throw new ArgumentNullException("redactionOptions cannot be null.");
            }

            // Outside a batch the lists are cleared, so the immediate redaction below sees only
            // this area. Inside a batch the area is appended to those already queued.
            if (this.redactionStarted == false)
            {
                this.redactionAreas.Clear();
                this.redactionColors.Clear();
                this.contentRedactTypes.Clear();
                this.includePartialCharacters.Clear();
            }

            // The area is converted to user space for this page and stored that way; RedactContent
            // converts it back to view space only to draw the overlay.
            PdfStandardRectangle redactionMemory = PageHelper.ViewToUserRectangle(redactionArea, this.page);

            this.redactionAreas.Add(redactionMemory);
            this.redactionColors.Add(redactionOptions.RedactionColor);
            this.contentRedactTypes.Add(redactionOptions.ContentRedactType);
            this.includePartialCharacters.Add(redactionOptions.IncludePartialCharacters);

            // Without a batch the single area is redacted right away; inside one, the work waits
            // for ApplyRedaction.
            if (this.redactionStarted == false)
            {
                this.RedactContent(this.redactionAreas, this.redactionColors, this.contentRedactTypes, this.includePartialCharacters);
            }
        }

        public void RedactAnnotations()
        {
            // Every redaction annotation on the page goes into one set of lists with a null color,
            // Image and Text types and partial characters included, so a single pass over the
            // content handles them all.
            List<PdfStandardRectangle> redactionAreaList = new List<PdfStandardRectangle>();
            List<PdfColor> redactionColorList = new List<PdfColor>();
            List<PdfContentRedactType> contentRedactTypeList = new List<PdfContentRedactType>();
            List<bool> includePartialCharsList = new List<bool>();
            List<PdfRedactionAnnotation> redactionAnnots = new List<PdfRedactionAnnotation>();

            for (int i = 0; i < this.page.Annotations.Count; i++)
            {
                PdfRedactionAnnotation redactionAnnot = this.page.Annotations[i] as PdfRedactionAnnotation;
                if (redactionAnnot != null)
                {
                    redactionAreaList.Add(redactionAnnot.StandardRectangle);
                    redactionColorList.Add(null);
                    contentRedactTypeList.Add(PdfContentRedactType.Image | PdfContentRedactType.Text);
                    includePartialCharsList.Add(true);
                    redactionAnnots.Add(redactionAnnot);
                }
            }

            this.RedactContent(redactionAreaList, redactionColorList, contentRedactTypeList, includePartialCharsList);

            // The null colors mean RedactContent draws no rectangles. Instead, each annotation's
            // own overlay appearance is drawn as a form XObject over its visual rectangle.
            for (int i = 0; i < redactionAnnots.Count; i++)
            {
                PdfFormXObject annotAppearance = new PdfFormXObject(redactionAnnots[i].CreateOverlayAppearanceStream());
                PdfVisualRectangle rect = redactionAnnots[i].VisualRectangle;
                this.page.Graphics.DrawFormXObject(annotAppearance, rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
        {
            if (redactionAnnotation == null)
            {
                throw new ArgumentNullException("redactionAnnotation");
            }

            // The annotation must belong to this redactor's page, compared by reference, because
            // its rectangle is applied to this page's content.
            if (redactionAnnotation.Page != this.page)
            {
                throw new System.ArgumentException("The redaction annotation does not belong to current page.");
            }

            // Builds the same four lists as RedactAnnotations, but with a single entry each.
            List<PdfStandardRectangle> redactionAreaList = new List<PdfStandardRectangle>();
            redactionAreaList.Add(redactionAnnotation.StandardRectangle);

            List<PdfColor> redactionColorList = new List<PdfColor>();
            redactionColorList.Add(null);

            List<PdfContentRedactType> contentRedactTypeList = new List<PdfContentRedactType>();
            contentRedactTypeList.Add(PdfContentRedactType.Image | PdfContentRedactType.Text);

            List<bool> includePartialCharsList = new List<bool>();
            includePartialCharsList.Add(true);


            this.RedactContent(redactionAreaList, redactionColorList, contentRedactTypeList, includePartialCharsList);


            PdfFormXObject annotAppearance = new PdfFormXObject(redactionAnnotation.CreateOverlayAppearanceStream());
            PdfVisualRectangle rect = redactionAnnotation.VisualRectangle;
            this.page.Graphics.DrawFormXObject(annotAppearance, rect.Left, rect.Top, rect.Width, rect.Height);
        }

        #endregion

        #region Private methods

        private void RedactContent(List<PdfStandardRectangle> areas, List<PdfColor> colors, List<PdfContentRedactType> redactTypes, List<bool> partialChars)
        {
            // Only a Contents array is rewritten here. When Contents is not an array, this step is
            // skipped and only the overlays below are drawn.
            PdfCosArray contents = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
            if (contents != null)
            {
                ContentStreamRedactor redactor = new ContentStreamRedactor();

                // The parser context gets the areas, types and partial flags in matching order.
                // Colors are kept out of it and are used only for the overlays.
                RedactionParserContext redactionContext = new RedactionParserContext(this.page.ContentStreamContainer);
                redactionContext.RedactionAreas.AddRange(areas);
                redactionContext.ContentRedactTypes.AddRange(redactTypes);
                redactionContext.IncludePartialCharacters.AddRange(partialChars);

                redactor.Context = redactionContext;

                // streamCache joins runs of adjacent streams not marked IsGeneratedContent.
                // startIdx is the array index of the run's first stream and noFilterStreamCount is
                // the number of streams in the run.
                PdfBlockStream streamCache = new PdfBlockStream();
                int idx = 0;
                int startIdx = -1;
                int noFilterStreamCount = 0;
                while (idx < contents.Length)
                {
                    PdfCosStream st = contents[idx] as PdfCosStream;
                    if (st != null)
                    {
                        if (!st.IsGeneratedContent)
                        {
                            if (startIdx == -1)
                            {
                                startIdx = idx;
                            }
                            st.DecodedStream.WriteTo(streamCache);
                            // A space byte after each stream keeps the last token of one stream
                            // apart from the first token of the next when they are parsed as one.
                            streamCache.WriteByte(32);
                            noFilterStreamCount++;
                        }
                        else if (streamCache.Position > 0)
                        {
                            // A generated stream ends a pending run. The joined run is parsed, its
                            // output Flate-encoded into one new stream, and the run's streams are
                            // replaced by it.
                            streamCache.Position = 0;
                            redactor.OutputStream = new PdfBlockStream();
                            redactor.ParseContent(streamCache, true, true);
                            redactor.OutputStream.Position = 0;
                            st = new PdfCosStream();
                            st[PdfNames.Filter] = PdfNames.FlateDecode;
                            st.InternalStream = StreamFilters.FlateEncode(redactor.OutputStream);
                            // Each RemoveAt at startIdx drops the next stream of the run, since
                            // later entries shift down by one after every removal. For example, a
                            // run at indexes 2 and 3 is removed by two calls at index 2.
                            for (; noFilterStreamCount > 0; noFilterStreamCount--)
                            {
                                contents.RemoveAt(startIdx);
                            }
                            // The array shrinks by noFilterStreamCount - 1, so idx is moved back
                            // to the new stream. For example, with streams A, B and C joined, the
                            // new stream goes at A's index and the current stream is visited next.
                            contents.Insert(startIdx, st);
                            idx = startIdx;
                            startIdx = -1;
                            streamCache.SetLength(0);
                            streamCache.Position = 0;
                        }
                        else
                        {
                            // A generated stream with no run before it is parsed alone and its
                            // data replaced in place. It is Flate-encoded only when it already has
                            // a Filter entry, and is otherwise stored unencoded.
                            redactor.OutputStream = new PdfBlockStream();
                            redactor.ParseContent(st.DecodedStream, true, true);
                            redactor.OutputStream.Position = 0;
                            if (st[PdfNames.Filter] != null)
                            {
                                st.InternalStream = StreamFilters.FlateEncode(redactor.OutputStream);
                            }
                            else
                            {
                                st.InternalStream = redactor.OutputStream;
                            }
                        }
                    }
                    idx++;
                }

                // A run that reaches the end of the array is handled the same way. If no stream is
                // generated, all the streams become one Flate stream at the first stream's index.
                if (streamCache.Position > 0)
                {
                    streamCache.Position = 0;
                    redactor.OutputStream = new PdfBlockStream();
                    redactor.ParseContent(streamCache, true, true);
                    redactor.OutputStream.Position = 0;
                    PdfCosStream joined = new PdfCosStream();
                    joined[PdfNames.Filter] = PdfNames.FlateDecode;
                    joined.InternalStream = StreamFilters.FlateEncode(redactor.OutputStream);
                    for (; noFilterStreamCount > 0; noFilterStreamCount--)
                    {
                        contents.RemoveAt(startIdx);
                    }
                    contents.Insert(startIdx, joined);
                    startIdx = -1;
                    streamCache.SetLength(0);
                }
            }

            PdfBrush brush = new PdfBrush();
            // Overlay drawing is appended to the end of the page's graphics stream, after a space
            // byte so that the new operators stay apart from the existing ones.
            this.page.Graphics.ContentStream.InternalStream.Seek(0, SeekOrigin.End);
            this.page.Graphics.ContentStream.InternalStream.WriteByte((byte)32);

            for (int i = 0; i < areas.Count; i++)
            {
                // Rectangles are drawn only for areas with a non-null color at the same index.
                // Each area is turned back into view coordinates for the graphics call, and one
                // brush is reused for all of them.
                if (i < colors.Count && colors[i] != null)
                {
                    PdfVisualRectangle rect = PageHelper.UserToViewRectangle(areas[i], this.page);
                    brush.Color = colors[i];
                    this.page.Graphics.DrawRectangle(brush, rect.Left, rect.Top, rect.Width, rect.Height);
                }
            }
        }

        #endregion

        #region Properties

        #endregion

        #region Fields
        private PdfPage page;
        /// <summary>
        /// The four lists are parallel: index i in each one belongs to the same area.
        /// </summary>
        private List<bool> includePartialCharacters;
        private List<PdfStandardRectangle> redactionAreas;
        private List<PdfColor> redactionColors;
        private List<PdfContentRedactType> contentRedactTypes;
        /// <summary>
        /// redactionStarted is true between BeginRedaction and ApplyRedaction.
        /// </summary>
        private bool redactionStarted;
        #endregion
    }
}
