using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Uwp;


namespace MivaFen.Redaction
{
    /// <summary>
    /// The PdfContentRedactor class provides access to content redaction functionality.
    /// </summary>
    public class PdfContentRedactor
    {
        /// <summary>
        /// The five lists below are parallel, indexed by redaction area, and are filled together in
        /// RedactArea.
        /// </summary>
        private readonly PdfPage _page;
        private readonly List<PdfStandardRectangle> _areas;
        private readonly List<PdfColor> _colors;
        private readonly List<PdfColor> _drawColors;
        private readonly List<PdfContentRedactType> _types;
        private readonly List<bool> _ignores;
        /// <summary>
        /// True between BeginRedaction and ApplyRedaction; while true, RedactArea only queues areas
        /// instead of applying them at once.
        /// </summary>
        private bool _init;
        /// <summary>
        /// Overwritten by each RedactArea call, so a batch uses the setting from the last queued
        /// area.
        /// </summary>
        private bool _duplicateImage;

        /// <summary>
        /// Creates new instance of PdfContentRedactor for specified PdfPage.
        /// </summary>
        /// <param name="page"></param>
        public PdfContentRedactor(PdfPage page)
        {
            _page = page;
            _init = false;
            _areas = new List<PdfStandardRectangle>();
            _colors = new List<PdfColor>();
            _drawColors = new List<PdfColor>();
            _types = new List<PdfContentRedactType>();
            _ignores = new List<bool>();
        }

        /// <summary>
        ///  Initializes redaction.
        /// Redaction can be initialized only once. If initialized already, the method call is ignored.
        /// </summary>
        public void BeginRedaction()
        {
            _init = true;
        }

        /// <summary>
        /// Applies defined redactions.
        /// The method can be called only once. Making changes to specified redactions without
        /// re-initializing redaction by calling BeginRedaction method is not supported.
        /// </summary>
        public void ApplyRedaction()
        {
            // An empty batch is rejected as well as a missing BeginRedaction, so calling
            // BeginRedaction and then ApplyRedaction alone throws.
            if (!(_init && _areas.Count > 0)) throw new System.InvalidOperationException("Redaction has not been initialized or no redaction areas have been created.");

            ApplyPrivateRedaction(_areas, _colors, _drawColors, _types, _ignores, _duplicateImage);
            // The queued lists are not cleared here; the next RedactArea outside a batch clears
            // them before adding its area.
            _init = false;
        }

        /// <summary>
        /// Redacts the specified area on PdfPage.
        /// </summary>
        public void RedactArea(PdfVisualRectangle redactionArea)
        {
            RedactArea(redactionArea, (PdfColor)null);
        }

        /// <summary>
        /// Redacts the specified area on PdfPage.
        /// </summary>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor)
        {
            RedactArea(redactionArea, redactionColor, PdfContentRedactType.Text | PdfContentRedactType.Image);
        }

        /// <summary>
        /// Redacts the specified area on PdfPage. 
        /// </summary>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfColor redactionColor, PdfContentRedactType contentRedactType)
        {
            PdfContentRedactionOptions redactionOptions = new PdfContentRedactionOptions();
            redactionOptions.RedactionColor = redactionColor;
            redactionOptions.ContentRedactType = contentRedactType;

            RedactArea(redactionArea, redactionOptions);
        }

        /// <summary>
        /// Redacts the specified area on PdfPage. 
        /// </summary>
        /// <param name="redactionArea"></param>
        /// <param name="redactionOptions"></param>
        public void RedactArea(PdfVisualRectangle redactionArea, PdfContentRedactionOptions redactionOptions)
        {
            if (redactionOptions == null) throw new System.ArgumentNullException("redactionOptions cannot be null.");

            // Outside a batch, earlier areas are dropped so that only this area is redacted;
            // within a batch, areas accumulate.
            if (!_init)
            {
                _areas.Clear();
                _colors.Clear();
                _drawColors.Clear();
                _types.Clear();
                _ignores.Clear();
            }

            // Converts the visible-coordinate rectangle to the page's standard coordinates, which
            // is the form the parser and the annotations use.
            PdfStandardRectangle standardRectangle = IconTree.ToggleView(redactionArea, _page);

            _areas.Add(standardRectangle);

            _colors.Add(redactionOptions.RedactedPixelsColor);
            _drawColors.Add(redactionOptions.RedactionColor);
            _types.Add(redactionOptions.ContentRedactType);
            _ignores.Add(redactionOptions.IncludePartialCharacters);
            // Not per area; see _duplicateImage.
            _duplicateImage = redactionOptions.DuplicateRedactedImages;

            // if redaction has not been initialized by BeginRedaction, redaction is performed on single area.
            if (!_init) ApplyPrivateRedaction(_areas, _colors, _drawColors, _types, _ignores, _duplicateImage);
        }

        /// <summary>
        /// Applies redaction for all redaction annotations on the page.
        /// The appearances of the redaction annotations are drawn over the redacted areas.
        /// </summary>
        public void RedactAnnotations()
        {
            List<PdfStandardRectangle> redactionAreas = new List<PdfStandardRectangle>();
            List<PdfColor> pixelColors = new List<PdfColor>();
            List<PdfColor> drawColors = new List<PdfColor>();

            List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
            List<bool> ignorePartialChars = new List<bool>();

            List<PdfRedactionAnnotation> annotations = new List<PdfRedactionAnnotation>();

            // Only redaction annotations are collected; every other annotation type is skipped by
            // the as cast.
            for (int i = 0; i < _page.Annotations.Count; i++)
            {
                PdfRedactionAnnotation annotation = _page.Annotations[i] as PdfRedactionAnnotation;

                if (annotation != null)
                {
                    redactionAreas.Add(annotation.AllocateView);
                    // Null colours mean no pixel fill and no overlay box; the annotation
                    // appearance is drawn in its place afterwards.
                    pixelColors.Add(null);
                    drawColors.Add(null);
                    contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);
                    ignorePartialChars.Add(true);

                    annotations.Add(annotation);
                }
            }
            // Every annotation area is processed in one pass over the content, with duplicateImage
            // always true so redacted images become new images.
            ApplyPrivateRedaction(redactionAreas, pixelColors, drawColors, contentRedactTypes, ignorePartialChars, true);

            // Appearances are drawn only after the content has been redacted, so the appearance
            // content itself is not redacted.
            for (int i = 0; i < annotations.Count; i++)
            {
                PdfFormXObject xObject = new PdfFormXObject(annotations[i].DetachCommand());

                PdfVisualRectangle rect = annotations[i].VisualRectangle;

                _page.Graphics.DrawFormXObject(xObject, rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        /// <summary>
        /// Performs redaction for single area intended to apply redaction on redaction annotation.
        /// </summary>
        /// <param name="redactionAnnotation"></param>
        public void RedactAnnotation(PdfRedactionAnnotation redactionAnnotation)
        {
            if (redactionAnnotation == null) throw new System.ArgumentNullException("redactionAnnotation");

            // The area is in this page's coordinates, so an annotation from another page would
            // redact the wrong content.
            if (redactionAnnotation.Page != _page) throw new System.ArgumentException("The redaction annotation does not belong to current page.");

            List<PdfStandardRectangle> redactionAreas = new List<PdfStandardRectangle>();
            redactionAreas.Add(redactionAnnotation.AllocateView);

            List<PdfColor> pixelColors = new List<PdfColor>();
            pixelColors.Add(null);
            List<PdfColor> drawColors = new List<PdfColor>();
            drawColors.Add(null);

            List<PdfContentRedactType> contentRedactTypes = new List<PdfContentRedactType>();
            contentRedactTypes.Add(PdfContentRedactType.Text | PdfContentRedactType.Image);

            List<bool> ignorePartialChars = new List<bool>();
            ignorePartialChars.Add(true);

            ApplyPrivateRedaction(redactionAreas, pixelColors, drawColors, contentRedactTypes, ignorePartialChars, true);

            PdfFormXObject xObject = new PdfFormXObject(redactionAnnotation.DetachCommand());

            PdfVisualRectangle rect = redactionAnnotation.VisualRectangle;

            _page.Graphics.DrawFormXObject(xObject, rect.Left, rect.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// Performs redaction of content on specified redaction areas.
        /// </summary>
        /// <param name="redactionAreas">Redaction areas.</param>
        /// <param name="pixelsColors">Pixel colors.</param>
        /// <param name="drawColors">Overlay colors.</param>
        /// <param name="types">Content types to redact on redaction areas with correspodning indexes.</param>
        /// <param name="ignores">IncludePartialCharacters property per selection area.</param>
        /// <param name="duplicateImage">Whether redacted images are created as new images.</param>
        private void ApplyPrivateRedaction(List<PdfStandardRectangle> redactionAreas, List<PdfColor> pixelsColors, List<PdfColor> drawColors, List<PdfContentRedactType> types, List<bool> ignores, bool duplicateImage)
        {
            // Once the page graphics have been compressed and closed, the appended overlay content
            // could no longer be written.
            if (_page.Graphics.BuildAction) throw new PdfInvalidStateException("Redaction cannot be applied after PdfPageGraphics.CompressAndClose method has been called.");

            // Only a Contents array is rewritten. A single stream or a missing entry skips content
            // removal, and only overlays are drawn.
            PdfCosArray content = _page.ContentStreamContainer[Core.PdfNames.Contents] as PdfCosArray;

            // for multiple content streams
            if (content != null)
            {
                PageSerializer processor = new PageSerializer(_page, null);

                ComponentEditor context = new ComponentEditor(_page.ContentStreamContainer);
                context.SelectLine.AddRange(redactionAreas);
                context.BatchBuildDrive.AddRange(types);
                context.UnregisterStub.AddRange(pixelsColors);
                context.ReduceComponent.AddRange(ignores);
                context.SortImage = duplicateImage;

                processor.Context = context;

                PdfBlockStream concatenatedStream = new PdfBlockStream();
                int i = 0;
                int concatenatedStreamStart = -1;
                int combinedArrayItems = 0;
                HashSet<PdfCosDictionary> visitedObjects = new HashSet<PdfCosDictionary>();
                // Consecutive streams whose TestServer flag is false are joined, with a space
                // separator, and parsed as one, because operators may span stream boundaries. A
                // stream with TestServer true ends the run, which is then replaced by one redacted
                // stream.
                for (; i < content.Length; i++)
                {
                    PdfCosStream stream = content[i] as PdfCosStream;

                    if (stream != null)
                    {
                        if (!stream.TestServer)
                        {
                            // Marks where the run starts in the array, so its items can later be
                            // removed from that index.
                            if (concatenatedStreamStart == -1) concatenatedStreamStart = i;

                            stream.DecodedStream.WriteTo(concatenatedStream);
                            concatenatedStream.WriteByte((byte)' ');
                            combinedArrayItems++;
                        }
                        else if (concatenatedStream.Position > 0)
                        {
                            // The loop index is moved back so the stream that ended the run is
                            // processed next.
                            i = ReplaceRun();
                        }
                        else
                        {
                            // This branch redacts the stream in place. It is re-encoded only when
                            // the stream had a Filter, so an unfiltered stream stays unfiltered.
                            processor.ClearDialog = new PdfBlockStream();
                            processor.ParseContent(stream.DecodedStream, true, true, visitedObjects);
                            processor.ClearDialog.Position = 0;

                            if (stream[Core.PdfNames.Filter] != null)
                                stream.InternalStream = Core.Filters.Filter.Allocate(processor.ClearDialog);
                            else
                                stream.InternalStream = processor.ClearDialog;
                        }
                    }
                }

                // A run still open at the end of the array is replaced the same way.
                if (concatenatedStream.Position > 0)
                {
                    ReplaceRun();
                }

                // Parses the joined run as one stream and replaces its array items by a single
                // redacted stream. Resets the run state and returns the index the run started at.
                int ReplaceRun()
                {
                    concatenatedStream.Position = 0;

                    processor.ClearDialog = new PdfBlockStream();
                    processor.ParseContent(concatenatedStream, true, true, visitedObjects);
                    processor.ClearDialog.Position = 0;

                    PdfCosStream redactedContentStream = new PdfCosStream();
                    redactedContentStream[Core.PdfNames.Filter] = Core.PdfNames.FlateDecode;
                    redactedContentStream.InternalStream = Core.Filters.Filter.Allocate(processor.ClearDialog);

                    // Each RemoveAt at the same index shifts the next item down. Example:
                    // a run of 3 items from index 2 removes items 2, 3 and 4, and the new
                    // stream is then inserted at 2.
                    for (; combinedArrayItems > 0; combinedArrayItems--)
                    {
                        content.RemoveAt(concatenatedStreamStart);
                    }

                    content.Insert(concatenatedStreamStart, redactedContentStream);

                    int runStart = concatenatedStreamStart;
                    concatenatedStreamStart = -1;
                    concatenatedStream.SetLength(0);
                    return runStart;
                }
            }

            PdfBrush areaBrush = new PdfBrush();

            // The overlay rectangles are appended after the existing page graphics, so they paint
            // over the redacted areas.
            long startPos = _page.Graphics.Allocate.InternalStream.Seek(0, System.IO.SeekOrigin.End);

            // Separates the appended operators from whatever content precedes them.
            _page.Graphics.Allocate.InternalStream.WriteByte((byte)' ');

            for (int i = 0; i < redactionAreas.Count; i++)
            {
                // A null overlay colour means no box is painted for that area.
                if (drawColors[i] != null)
                {
                    PdfVisualRectangle area = IconTree.EnableClient(redactionAreas[i], _page);

                    areaBrush.Color = drawColors[i];

                    _page.Graphics.DrawRectangle(areaBrush, area.Left, area.Top, area.Width, area.Height);
                }
            }
        }
    }
}
