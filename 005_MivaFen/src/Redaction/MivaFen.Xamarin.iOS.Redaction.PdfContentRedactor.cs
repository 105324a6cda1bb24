namespace MivaFen.Redaction
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using MivaFen.Annotations;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Core.Filters;
    using MivaFen.Graphics;

    using MivaFen.Xamarin.iOS;

    /// <summary>
    ///     Performs redaction of content and annotations in PDF document.
    /// </summary>
    public class PdfContentRedactor
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfContentRedactor" /> class.
        /// </summary>
        /// <param name="page">
        ///     PDF document page to perform redaction in.
        ///     <see cref="PdfPage" />
        /// </param>
        public PdfContentRedactor(PdfPage page)
        {
            this.page = page;
            this.batchMode = false;

            this.redactionAreas = new List<PdfStandardRectangle>();
            this.redactionColors = new List<PdfColor>();

            this.redactedPixelsColors = new List<PdfColor>();
            this.redactTypes = new List<PdfContentRedactType>();

            this.includePartialCharacters = new List<bool>();
        }

        private PdfPage page;
        private bool batchMode;

        private List<PdfStandardRectangle> redactionAreas;
        private List<PdfColor> redactionColors;

        private List<PdfColor> redactedPixelsColors;
        private List<PdfContentRedactType> redactTypes;

        private List<bool> includePartialCharacters;

        private bool duplicateRedactedImages;

        /// <summary>
        ///     Begins redaction. No content until <see cref="ApplyRedaction" /> method is called.
        /// </summary>
        public void BeginRedaction()
        {
            // While batch mode is on, RedactArea only queues areas, and nothing is removed until
            // ApplyRedaction.
            this.batchMode = true;
        }

        /// <summary>
        ///     Applies redaction of areas specified in previous calls to <see cref="RedactArea(MivaFen.Graphics.PdfVisualRectangle)" />.
        /// </summary>
        public void ApplyRedaction()
        {
            // Throws when BeginRedaction was not called, or when no area was queued since then.
            if (!this.batchMode || this.redactionAreas.Count == 0)
            {
                throw new InvalidOperationException(@"pdfcontentredactor.applyredaction.invalidoperation.exception.message");
            }

            this.RemoveContent(this.redactionAreas, this.redactionColors, this.redactedPixelsColors, this.redactTypes, this.includePartialCharacters, this.duplicateRedactedImages);

            // The queued lists are kept after applying; the next RedactArea call outside batch
            // mode clears them before adding.
            this.batchMode = false;
        }

        /// <summary>
        ///     Redacts identified area of page. Use this method for removing content that
        ///     intersects with specified visual rectangle.
        /// </summary>
        /// <param name="redactionArea">
        ///     Area of document that is considered for redaction.
        ///     See <see cref="PdfVisualRectangle" /> class.
        /// </param>        
        public void RedactArea(PdfVisualRectangle redactionArea)
        {
            this.RedactArea(redactionArea, (PdfColor)null);
        }

        /// <summary>
        ///     Redacts identified area of page. Use this method for removing content that
        ///     intersects with specified visual rectangle.
        /// </summary>
        /// <param name="redactionArea">
        ///     Area of document that is considered for redaction.
        ///     See <see cref="PdfVisualRectangle" /> class.
        /// </param>
        /// <param name="redactionColor">
        ///     Color that is used to cover redacted area.
        /// </param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
        {
            this.RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
        }

        /// <summary>
        ///     Redacts identified area of page. Use this method for removing content that
        ///     intersects with specified visual rectangle.
        /// </summary>
        /// <param name="redactionArea">
        ///     Area of document that is considered for redaction.
        ///     See <see cref="PdfVisualRectangle" /> class.
        /// </param>
        /// <param name="redactionColor">
        ///     Color that is used to cover redacted area.
        /// </param>
        /// <param name="contentRedactType"> Specifies that Graphics or Images will be redacted</param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
        {
            PdfContentRedactionOptions redactionOptions = new PdfContentRedactionOptions();

            redactionOptions.RedactionColor = redactionColor;
            redactionOptions.ContentRedactType = contentRedactType;

            this.RedactArea(redactionArea, redactionOptions);
        }

        /// <summary>
        ///     Redacts identified area of page. Use this method for removing content that
        ///     intersects with specified visual rectangle.
        /// </summary>
        /// <param name="redactionArea">
        ///     Area of document that is considered for redaction.
        ///     See <see cref="PdfVisualRectangle" /> class.
        /// </param>
        /// <param name="redactionOptions">
        ///     Options defining content redaction behavior.
        ///     See <see cref="PdfContentRedactionOptions" /> class.
        /// </param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
        {
            if (redactionOptions == null)
            {
                throw new ArgumentNullException(@"redactionOptions");
            }

            // Outside batch mode each call redacts only its own area, so areas left from an
            // earlier call or batch are dropped first.
            if (!this.batchMode)
            {
                this.redactionAreas.Clear();
                this.redactionColors.Clear();
                this.redactedPixelsColors.Clear();

                this.redactTypes.Clear();
                this.includePartialCharacters.Clear();
            }

            // The visual rectangle is turned into standard page coordinates once here, and the
            // cover rectangle is turned back from them later.
            PdfStandardRectangle standardRectangle = FormProvider.ResolveServer(redactionArea, this.page);
            this.redactionAreas.Add(standardRectangle);

            this.redactionColors.Add(redactionOptions.RedactionColor);

            this.redactedPixelsColors.Add(redactionOptions.RedactedPixelsColor);
            this.redactTypes.Add(redactionOptions.ContentRedactType);

            this.includePartialCharacters.Add(redactionOptions.IncludePartialCharacters);
            // Only the last call's setting is kept, so in a batch the final RedactArea decides
            // image duplication for every area.
            this.duplicateRedactedImages = redactionOptions.DuplicateRedactedImages;

            if (!this.batchMode)
            {
                this.RemoveContent(this.redactionAreas, this.redactionColors, this.redactedPixelsColors, this.redactTypes, this.includePartialCharacters, this.duplicateRedactedImages);
            }
        }

        /// <summary>
        ///     Redacts content of all <see cref="PdfRedactionAnnotation" /> annotations on page and then removes redaction annotations.
        /// </summary>
        public void RedactAnnotations()
        {
            List<PdfStandardRectangle> redactionAreas = new List<PdfStandardRectangle>();
            List<PdfColor> redactionColors = new List<PdfColor>();

            List<PdfColor> redactedPixelsColors = new List<PdfColor>();
            List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();

            List<bool> redactPartialCharacters = new List<bool>();

            List<PdfRedactionAnnotation> redactionAnnotations = new List<PdfRedactionAnnotation>();

            for (int i = 0; i < this.page.Annotations.Count; i++)
            {
                PdfRedactionAnnotation redactionAnnotation = this.page.Annotations[i] as PdfRedactionAnnotation;
                if (redactionAnnotation != null)
                {
                    // Each redaction annotation gives one area with fixed settings: no cover
                    // color, text and images, partial characters included, images duplicated.
                    redactionAreas.Add(redactionAnnotation.InsertOptions);
                    redactionColors.Add((PdfColor)null);

                    redactedPixelsColors.Add((PdfColor)null);
                    redactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

                    redactPartialCharacters.Add(true);

                    redactionAnnotations.Add(redactionAnnotation);
                }
            }

            // This runs even when the page has no redaction annotations; with empty lists only the
            // content streams are rewritten.
            this.RemoveContent(redactionAreas, redactionColors, redactedPixelsColors, redactTypes, redactPartialCharacters, true);

            for (int i = 0; i < redactionAnnotations.Count; i++)
            {
                // The overlay appearance is drawn after content removal, so it lands on top and is
                // not itself removed by the redaction.
                PdfFormXObject annotationFormXObject = new PdfFormXObject(redactionAnnotations[i].FindMenuItem());
                PdfVisualRectangle annotationRect = redactionAnnotations[i].VisualRectangle;

                this.page.Graphics.DrawFormXObject(annotationFormXObject, annotationRect.Left, annotationRect.Top, annotationRect.Width, annotationRect.Height);
            }
        }

        /// <summary>
        ///     Redacts content of specified <see cref="PdfRedactionAnnotation" /> annotation and then removes redaction annotation.
        /// </summary>
        public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
        {
            if (redactionAnnotation == null)
            {
                throw new ArgumentNullException(@"redactionAnnotation");
            }

            // The areas are applied to this redactor's page, so an annotation from another page
            // would redact the wrong content.
            if (redactionAnnotation.Page != this.page)
            {
                throw new ArgumentException(@"redactionAnnotation.Page property value should be equal to redaction page.");
            }

            List<PdfStandardRectangle> redactionAreas = new List<PdfStandardRectangle>();
            redactionAreas.Add(redactionAnnotation.InsertOptions);

            List<PdfColor> redactionColors = new List<PdfColor>();
            redactionColors.Add((PdfColor)null);

            List<PdfColor> redactedPixelsColors = new List<PdfColor>();
            redactedPixelsColors.Add((PdfColor)null);

            List<PdfContentRedactType> redactTypes = new List<PdfContentRedactType>();
            redactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

            List<bool> redactPartialCharacters = new List<bool>();
            redactPartialCharacters.Add(true);

            this.RemoveContent(redactionAreas, redactionColors, redactedPixelsColors, redactTypes, redactPartialCharacters, true);

            PdfFormXObject xObject = new PdfFormXObject(redactionAnnotation.FindMenuItem());
            PdfVisualRectangle annotationRect = redactionAnnotation.VisualRectangle;

            this.page.Graphics.DrawFormXObject(xObject, annotationRect.Left, annotationRect.Top, annotationRect.Width, annotationRect.Height);
        }

        private void RemoveContent(List<PdfStandardRectangle> redactionAreas, List<PdfColor> redactionColors, List<PdfColor> redactedPixelsColors, List<PdfContentRedactType> redactTypes, List<bool> includePartialCharacters, bool duplicateRedactedImages)
        {
            // When the graphics state flag is set, content is not removed and an exception is
            // thrown.
            if (this.page.Graphics.ConnectDeployment)
            {
                throw new PdfInvalidStateException(@"pdfcontentredactor.removecontentontarget.invalidoperation.message");
            }

            // Only a Contents array is processed; with a single stream or no contents, nothing is
            // removed and only the cover rectangles are drawn.
            PdfCosArray contentsArray = this.page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentsArray != null)
            {
                StubEventArgs args = new StubEventArgs((PdfContentStreamContainer)this.page, (byte[])null);
                Aspect removalContext = new Aspect(this.page.ContentStreamContainer);

                removalContext.BuildFile.AddRange(redactionAreas);
                removalContext.UpdateGroup.AddRange(redactTypes);
                removalContext.ExitGroup.AddRange(redactedPixelsColors);

                removalContext.PrintControl.AddRange(includePartialCharacters);
                removalContext.OrderForm = duplicateRedactedImages;

                args.Context = removalContext;

                PdfBlockStream concatenatedBlockStream = new PdfBlockStream();

                int i = 0;

                int prevStreamStartIndex = -1;
                int prevContentCount = 0;

                // Shared by every parse on this page, so a dictionary met in an earlier stream is
                // not handled again in a later one.
                HashSet<PdfCosDictionary> objectHistory = new HashSet<PdfCosDictionary>();

                // The do-while reads entry 0 before checking the length, so it relies on the
                // Contents array having at least one entry.
                do
                {
                    PdfCosStream contentStream = contentsArray[i] as PdfCosStream;

                    if (contentStream != null)
                    {
                        // Streams that fail this check are joined, with a space between each, and
                        // parsed as one unit once a stream that passes it follows. For example,
                        // entries 0 and 1 failing and entry 2 passing makes entries 0 and 1 one
                        // new stream at index 0.
                        if (!contentStream.FormatPlugin)
                        {
                            if (prevStreamStartIndex == -1)
                            {
                                prevStreamStartIndex = i;
                            }

                            contentStream.DecodedStream.WriteTo(concatenatedBlockStream);
                            concatenatedBlockStream.WriteByte((byte)' ');

                            prevContentCount++;
                        }
                        else if (concatenatedBlockStream.Position > 0)
                        {
                            concatenatedBlockStream.Position = 0;

                            args.CopySymbol = new PdfBlockStream();
                            // The parsed output goes into args.CopySymbol, which is reset to a new
                            // stream before each parse.
                            args.ParseContent(concatenatedBlockStream, true, true, objectHistory);

                            args.CopySymbol.Position = 0;

                            contentStream = new PdfCosStream();
                            // The joined result is always stored with FlateDecode, whatever
                            // filters the original streams had.
                            contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

                            contentStream.InternalStream = Filter.BatchBuildTreeNode(args.CopySymbol);

                            // Removing at the same index deletes the run one by one, because later
                            // entries shift down after each removal.
                            for (; prevContentCount > 0; prevContentCount--)
                            {
                                contentsArray.RemoveAt(prevStreamStartIndex);
                            }

                            // The single inserted stream takes the run's place, so the array
                            // shrinks and i is moved back to it; the triggering stream follows.
                            contentsArray.Insert(prevStreamStartIndex, contentStream);
                            i = prevStreamStartIndex;
                            prevStreamStartIndex = -1;

                            // Joined streams still pending when the loop ends are handled after
                            // the loop.
                            concatenatedBlockStream.SetLength(0);
                        }
                        else
                        {
                            args.CopySymbol = new PdfBlockStream();

                            args.ParseContent(contentStream.DecodedStream, true, true, objectHistory);

                            args.CopySymbol.Position = 0;

                            // A stream rewritten in place is compressed again only if it had a
                            // filter before; otherwise it stays uncompressed.
                            if (contentStream[PdfNames.Filter] != null)
                            {
                                contentStream.InternalStream = Filter.BatchBuildTreeNode(args.CopySymbol);
                            }
                            else
                            {
                                contentStream.InternalStream = args.CopySymbol;
                            }
                        }
                    }
                }
                while (++i < contentsArray.Length);

                if (concatenatedBlockStream.Position > 0)
                {
                    concatenatedBlockStream.Position = 0;

                    args.CopySymbol = new PdfBlockStream();
                    args.ParseContent(concatenatedBlockStream, true, true, objectHistory);

                    args.CopySymbol.Position = 0;

                    PdfCosStream joinedStream = new PdfCosStream();
                    joinedStream[PdfNames.Filter] = PdfNames.FlateDecode;

                    joinedStream.InternalStream = Filter.BatchBuildTreeNode(args.CopySymbol);

                    for (; prevContentCount > 0; prevContentCount--)
                    {
                        contentsArray.RemoveAt(prevStreamStartIndex);
                    }

                    contentsArray.Insert(prevStreamStartIndex, joinedStream);
                }
            }

            PdfBrush brush = new PdfBrush();
            // The cover rectangles are added at the end of the page content so they draw over
            // everything left after removal.
            this.page.Graphics.ReplaceFile.InternalStream.Seek(0, SeekOrigin.End);
            // The space keeps the first new operator from joining the last token already in the
            // stream.
            this.page.Graphics.ReplaceFile.InternalStream.WriteByte((byte)' ');

            for (int i = 0; i < redactionAreas.Count; i++)
            {
                // Only areas with a color get a cover rectangle; areas with a null color are left
                // visibly empty.
                if (redactionColors[i] != null)
                {
                    PdfVisualRectangle rectangleToDraw = FormProvider.DisconnectForm(redactionAreas[i], this.page);

                    brush.Color = redactionColors[i];
                    this.page.Graphics.DrawRectangle(brush, rectangleToDraw.Left, rectangleToDraw.Top, rectangleToDraw.Width, rectangleToDraw.Height);
                }
            }
        }
    }
}
