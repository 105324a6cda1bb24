/*
 * Draws one PDF page, or one annotation by itself, by feeding content streams to AddinScope
 * parsers and passing each parser event to a SymbolSite target. These events cover state save and
 * restore, path fill, stroke and clip, images, shadings, patterns, text and nested forms.
 * ReduceCondition or EnableDevice first builds pageMatrix and sets the target. RenderPage or
 * LoadPath then copies per-call settings into fields that the handlers read while a parser runs.
 * Form XObjects, annotation appearances, soft masks, tiling pattern cells and glyphs given as
 * content streams are each drawn by a nested parser with the same handlers, so RenderFormXObject
 * recurses through parser events. Page and form parsers sit in activeParsers while they parse, so
 * AttachResource can raise the stop flag and stop them.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Forms;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds the rendering state for one page: page and pageIndex are fixed by the constructor, and
    /// the other fields are overwritten by each entry call.
    /// </summary>
    internal class AssemblySerializer
    {
        #region Members

        /// <summary>
        /// Path that OnText uses to build glyph outlines, also handed to every nested form and
        /// pattern parser; it is taken from settings when one is supplied.
        /// </summary>
        private ExtensibleGraphicPath parsingPath;

        /// <summary>
        /// Passed unchanged to every AddinScope this class creates; set in RenderPage or LoadPath
        /// before any parser exists.
        /// </summary>
        private bool concurrentRendering;

        /// <summary>
        /// Thread count for the parsers; a value of 0 from settings is stored as 1.
        /// </summary>
        private int threadCount;

        /// <summary>
        /// Scratch buffer given to every parser; reused from settings or allocated here.
        /// </summary>
        private byte[] workBuffer;

        /// <summary>
        /// When set, RenderFormXObject and OnApplySoftMask leave bounding boxes untransformed
        /// instead of mapping them to device space; set from option keys in every entry method.
        /// </summary>
        private bool nextGenMode = false;

        private PdfPage page;

        /// <summary>
        /// Page number put on each PdfRenderingError recorded here and passed to every parser.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// List owned by the caller; passed to each parser and appended to by the generic catch
        /// blocks.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;

        /// <summary>
        /// Copied from settings; RenderFormXObject reads it to decide whether bad form content is
        /// rethrown.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Built by ReduceCondition or EnableDevice; OnStrokePath, OnFillPath, OnApplySoftMask and
        /// BeginTransparencyGroup read it, so one of those entry points must run first.
        /// </summary>
        private PdfMatrix pageMatrix;

        /// <summary>
        /// Target that every handler forwards to; assigned by ReduceCondition and EnableDevice.
        /// </summary>
        private SymbolSite renderer;

        /// <summary>
        /// Parsers currently parsing; AttachResource walks this list to stop them.
        /// </summary>
        private List<AddinScope> activeParsers;

        /// <summary>
        /// These five fields copy values from settings and options in RenderPage or LoadPath, so
        /// handlers and nested parsers created later in the same call can reach them.
        /// </summary>
        private PdfImageDecoderContext imageDecoderContext;

        private PdfFontSubstitution fontSubstitution;

        private Dictionary<long, object> globalCache;

        private PdfLayerRenderTarget layerRenderTarget;

        private PdfCosDictionary layerDictionary;

        /// <summary>
        /// Set only by AttachResource and never cleared after construction, so once stopped an
        /// instance draws nothing more.
        /// </summary>
        private bool stopped;

        #endregion

        #region Constructor

        /// <summary>
        /// Keeps a reference to the caller's error list, so errors recorded here are visible to the
        /// caller.
        /// </summary>
        internal AssemblySerializer(PdfPage page, int pageIndex, PdfRendererSettings settings,
            List<PdfRenderingError> renderingErrors)
        {
            this.page = page;

            this.activeParsers = new List<AddinScope>();

            this.stopped = false;

            this.nextGenMode = false;

            this.pageIndex = pageIndex;

            this.renderingErrors = renderingErrors;

            // A work buffer from the internal context is reused as is; otherwise this instance
            // allocates 1048576 bytes (1 MiB).
            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                this.workBuffer = new byte[1048576];
            }

            // A supplied parsing path gets an EnableWindow call before reuse; a fresh path gets no
            // such call.
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                this.parsingPath = settings.InternalContext.ParsingGraphicPath;

                this.parsingPath.EnableWindow();
            }
            else
            {
                this.parsingPath = new ExtensibleGraphicPath();
            }
        }

        #endregion

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int UpdateTreeNode
        {
            get { return this.pageIndex; }
        }

        /// <summary>
        /// Entry point for drawing the whole page: builds pageMatrix from the page box, applies the
        /// option-driven adjustments, then draws through RenderPage unless stopped.
        /// </summary>
        internal void ReduceCondition(PdfTileRenderer tileRenderer, SymbolSite target, double width, double height,
            PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // The crop box takes precedence; the media box is used only when no crop box is set.
            var pageBox = this.page.CropBox;
            if (pageBox == null)
            {
                pageBox = this.page.MediaBox;
            }

            var bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            // The matrix combines a translation by (-LLX, -URY), a y scale of -1 and the page
            // rotation. For a box of 0 0 612 792, taking the steps in that order, the point (100,
            // 700) becomes (100, -92) and then (100, 92), so y counts down from the top edge.
            // scaleX and scaleY stay 1.
            pageMatrix = new PdfMatrix();
            var scaleX = 1d;
            var scaleY = 1d;
            pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
            pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            // Either of two option keys switches on next-gen mode. RenderPage later recomputes
            // nextGenMode from the first key alone, so the second key affects only the surface
            // bounds and the tile matrix set here.
            if (options.ContainsKey(AssemblyResolver.DeleteControl(27264)) ||
                options.ContainsKey(AssemblyResolver.DeleteControl(27405)))
            {
                this.nextGenMode = true;
                if (settings.RenderingSurface != null)
                {
                    // The surface bounds keep their width and height but move to origin (0, 0).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0,
                        settings.RenderingSurface.BaseSurface.Bounds.Width,
                        settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // A tile renderer replaces the computed page matrix with its own, built from
                    // the same box corners and rotation.
                    pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY,
                        pageBox.URX, pageBox.URY, this.page.Rotation);
                }
            }

            // The target is assigned just before RenderPage, and only when no stop was requested.
            if (!stopped)
            {
                renderer = target;
                this.RenderPage(target, width, height, settings, options);
            }
        }

        /// <summary>
        /// Entry point for drawing one annotation by itself. The page matrix is built from the
        /// annotation's Rect height instead of the page box, and LoadPath then draws it with the
        /// given appearance state. Nothing is drawn when the annotation has no Rect array.
        /// </summary>
        internal void EnableDevice(PdfAnnotation annotation, SymbolSite target, double width, double height,
            PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            renderer = target;

            var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null)
            {
                var annotationHeight = 0d;
                // With fewer than four Rect elements the height stays 0 and the translation is (0,
                // 0). For Rect [10 20 110 70] the height is |70 - 20| = 50, so the translation is
                // (0, -50) before the y flip.
                if (rect.Length > 3)
                {
                    annotationHeight = System.Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                pageMatrix = new PdfMatrix();
                var scaleX = 1d;
                var scaleY = 1d;
                pageMatrix.Translate(0, -annotationHeight);
                pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
                pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                // Same option keys as in ReduceCondition; no tile renderer matrix applies here.
                if (options.ContainsKey(AssemblyResolver.DeleteControl(27264)) ||
                    options.ContainsKey(AssemblyResolver.DeleteControl(27405)))
                {
                    this.nextGenMode = true;
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0,
                            settings.RenderingSurface.BaseSurface.Bounds.Width,
                            settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                this.LoadPath(annotation, target, width, height, settings, options, appearanceState);
            }
        }

        /// <summary>
        /// Requests a stop. The flag is set first so the loops and entry methods see it, then Stop
        /// is called on each parser currently in activeParsers.
        /// </summary>
        internal void AttachResource()
        {
            stopped = true;
            var index = 0;
            while (index < activeParsers.Count)
            {
                activeParsers[index].Stop();
                index++;
            }
        }

        /// <summary>
        /// Draws the page content and then its annotations through one AddinScope, handling
        /// exceptions according to the error-handling mode. It reads pageMatrix and renderer, so
        /// ReduceCondition must set them first.
        /// </summary>
        private void RenderPage(SymbolSite target, double width, double height, PdfRendererSettings settings,
            Dictionary<string, string> options)
        {
            // These are stored in fields because the nested form and pattern parsers created from
            // the handlers read them from here, not from settings.
            layerRenderTarget = settings.LayerRenderTarget;
            layerDictionary = settings.AttachEditor;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            this.nextGenMode = options.ContainsKey(AssemblyResolver.DeleteControl(27264));
            errorHandling = settings.ErrorHandling;

            var pageBox = page.CropBox;
            if (pageBox == null)
            {
                pageBox = page.MediaBox;
            }

            // Each decoder flag is on when its option key is present, whatever the key's value.
            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AssemblyResolver.DeleteControl(27430));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AssemblyResolver.DeleteControl(27264));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AssemblyResolver.DeleteControl(27463));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AssemblyResolver.DeleteControl(27500));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AssemblyResolver.DeleteControl(27525));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AssemblyResolver.DeleteControl(27564));

            // Contents may be an array of streams or a single stream; with neither, contentStream
            // stays null and only annotations are drawn.
            var contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;

            if (contentsArray != null)
            {
                // The parts are joined into one stream wrapped in q ... Q, so graphics state
                // changes left open by the content are restored at its end. A space follows each
                // part so that a token ending one part does not run into one starting the next.
                contentStream = new PdfBlockStream();
                contentStream.WriteByte((byte)'q');
                contentStream.WriteByte((byte)'\n');
                for (var index = 0; index < contentsArray.Length; index++)
                {
                    // A stop request ends page rendering between parts, before anything is parsed.
                    if (stopped)
                    {
                        return;
                    }

                    var partStream = contentsArray[index] as PdfCosStream;
                    if (partStream != null)
                    {
                        partStream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)' ');
                    }
                }

                contentStream.WriteByte((byte)'Q');
                contentStream.WriteByte((byte)'\n');

                PdfPageRenderer.SearchContext(contentStream, pageBox);
            }
            else
            {
                var singleStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (singleStream != null)
                {
                    contentStream = singleStream.DecodedStream;
                    // A single-stream page gets a trailing newline and is used without the q/Q
                    // wrapping.
                    contentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.SearchContext(contentStream, pageBox);
                }
            }

            if (stopped)
            {
                return;
            }

            // Parsers run concurrently for a viewer context, for a positive thread count or for a
            // NetworkTree target. A thread count of 0 is passed on as 1, so concurrent viewer
            // rendering uses one thread unless more are set.
            this.concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0) || (target is NetworkTree);
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                // The parser is created even when there is no content, because the annotation loop
                // below uses it to evaluate optional content.
                var parser = new AddinScope(globalCache, this.pageIndex, renderingErrors, this.workBuffer,
                    settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget,
                    settings.AttachEditor, this.concurrentRendering, this.threadCount);

                if (contentStream != null)
                {
                    // The array case has just written this stream, so its position is rewound
                    // before parsing.
                    contentStream.Position = 0;
                    parser.currentHandler = fontSubstitution;
                    parser.RemoveStream = imageDecoderContext;
                    parser.Context = page;
                    parser.SortImage = errorHandling;

                    // Listing the parser before ParseContent lets AttachResource stop it
                    // mid-parse; the handlers are attached only for the duration of that call.
                    activeParsers.Add(parser);
                    AttachHandlers(parser);
                    parser.ParseContent(contentStream, true, true);
                    DetachHandlers(parser);
                    activeParsers.Remove(parser);

                }

                var renderText = settings.RenderText;
                var renderImages = settings.RenderImages;
                var renderGraphics = settings.RenderGraphics;

                // Annotations are drawn with text, images and graphics all switched on, whatever
                // the caller chose for page content. The caller's flags are restored afterwards,
                // also on an early return on stop.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                // Annotations are skipped entirely when the internal context carries Data.
                if (settings.InternalContext.Data == null)
                {
                    for (var index = 0; index < page.Annotations.Count; ++index)
                    {
                        if (this.stopped)
                        {
                            settings.RenderText = renderText;
                            settings.RenderImages = renderImages;
                            settings.RenderGraphics = renderGraphics;
                            return;
                        }

                        var visible = true;
                        var optionalContent =
                            page.Annotations[index].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        // An annotation with an OC dictionary is shown only when the parser
                        // reports that optional content as visible for the layer target.
                        if (optionalContent != null)
                        {
                            visible = parser.GenerateTextFile(optionalContent, settings.LayerRenderTarget);
                        }

                        // Widgets are drawn when form fields are enabled and their visibility is
                        // not Noview. Any other annotation needs RenderAnnotations and must be
                        // neither Hidden nor Invisible.
                        if (visible && (page.Annotations[index].Type == PdfAnnotationType.Widget
                                ? ((page.Annotations[index] as PdfFieldWidget).Visibility !=
                                   PdfFieldWidgetVisibility.Noview && settings.RenderFormFields)
                                : (settings.RenderAnnotations && (!page.Annotations[index].Hidden &&
                                                                  !page.Annotations[index].Invisible))))
                        {
                            // -1 selects page placement: the appearance is moved onto the
                            // annotation's Rect, and a check box uses its current checked state.
                            this.RenderAnnotation(page.Annotations[index], -1);
                        }
                    }
                }

                settings.RenderText = renderText;
                settings.RenderImages = renderImages;
                settings.RenderGraphics = renderGraphics;

                // FreeContext is reached only when content and annotations finish without an
                // exception or a stop.
                target.FreeContext();
            }
            catch (PdfInvalidPageContentException)
            {
                // Bad page content is rethrown under Resilient and ThrowExceptionForAnyErrors;
                // under any other mode it is dropped without an entry in renderingErrors.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Resilient ||
                    settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors and otherwise
                // dropped without a record.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (System.Exception exception)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors; otherwise its
                // message is recorded as a GenericError for this page and rendering ends.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                else
                {
                    var renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError,
                        exception.Message);
                    renderingErrors.Add(renderingError);
                }
            }
        }

        /// <summary>
        /// Prepares the same per-call fields as RenderPage, then draws a single annotation through
        /// RenderAnnotation with the caller's appearance state. It relies on renderer and
        /// pageMatrix, which EnableDevice sets before calling it.
        /// </summary>
        internal void LoadPath(PdfAnnotation annotation, SymbolSite target, double width, double height,
            PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            layerRenderTarget = settings.LayerRenderTarget;
            layerDictionary = settings.AttachEditor;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            this.nextGenMode = options.ContainsKey(AssemblyResolver.DeleteControl(27264));
            errorHandling = settings.ErrorHandling;
            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AssemblyResolver.DeleteControl(27430));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AssemblyResolver.DeleteControl(27264));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AssemblyResolver.DeleteControl(27463));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AssemblyResolver.DeleteControl(27500));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AssemblyResolver.DeleteControl(27525));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AssemblyResolver.DeleteControl(27564));

            // Unlike RenderPage, the stop check comes after the decoder context is built; once
            // stopped, nothing is drawn.
            if (stopped)
            {
                return;
            }

            this.concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0) || (target is NetworkTree);
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                new AddinScope(globalCache, this.pageIndex, renderingErrors, this.workBuffer,
                   settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget,
                   settings.AttachEditor, this.concurrentRendering, this.threadCount);

                this.RenderAnnotation(annotation, appearanceState);
                target.FreeContext();
            }
            catch (PdfInvalidPageContentException)
            {
                // Exceptions are handled by error-handling mode exactly as in RenderPage.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Resilient ||
                    settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (System.Exception exception)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                else
                {
                    var renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
                    renderingErrors.Add(renderingError);
                }
            }
        }

        /// <summary>
        /// Picks the annotation's normal appearance stream, generating one when needed, and draws
        /// it as a form whose CTM maps its BBox onto the annotation Rect.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int appearanceState)
        {
            PdfCosStream stream = null;

            var fieldWidgetCheckBox = annotation as PdfCheckWidget;
            if (fieldWidgetCheckBox != null)
            {
                var checkBox = fieldWidgetCheckBox;
                // appearanceState -1 follows the box's Checked property; 1 forces the checked
                // appearance; any other value picks the unchecked one.
                var pdfFieldWidgetAppearance = (appearanceState == -1 ? checkBox.Checked : appearanceState == 1)
                    ? checkBox.CheckedStateNormalAppearance
                    : checkBox.UncheckedStateNormalAppearance;
                if (pdfFieldWidgetAppearance != null)
                {
                    stream = pdfFieldWidgetAppearance.CosDictionary as PdfCosStream;
                }
            }
            else
            {
                if (annotation.NormalAppearance != null)
                {
                    stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }

            // Only annotations that are not check boxes get a generated appearance, and only when
            // their visual rectangle has positive width and height. A check box without the chosen
            // appearance is not drawn.
            if (stream == null && fieldWidgetCheckBox == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    var visualRectangle = annotation.VisualRectangle;
                    if (visualRectangle.Width > 0)
                    {
                        if (visualRectangle.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                            {
                                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (stream != null)
            {
                var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double left;
                    double bottom;
                    double right;
                    double top;
                    this.GetNormalizedRectangle(rect, out left, out bottom, out right, out top);
                    var rectWidth = right - left;
                    var rectHeight = top - bottom;
                    var bboxArray = stream[PdfNames.BBox] as PdfCosArray;
                    // Drawing is skipped when the stream has no BBox array, when the Rect has zero
                    // width or height, and when either Rect side is 65535 units or more.
                    if (bboxArray != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
                    {
                        var bbox = new double[4];
                        GetNormalizedRectangle(bboxArray, out bbox[0], out bbox[1],
                            out bbox[2], out bbox[3]);
                        var matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                        // The appearance's own Matrix, or the identity when absent, is applied to
                        // the BBox before the scale is worked out, so the scale fits the
                        // transformed box to the Rect.
                        DeviceStack.JoinIcon(
                            matrixArray != null ? DeviceStack.SelectConnection(matrixArray) : new PdfMatrix(),
                            bbox);
                        // Each scale is the Rect size over the BBox size, and 0 for a degenerate
                        // BBox. Rect [100 200 300 250] with BBox [0 0 100 25] gives width 200 and
                        // height 50, so scaleX = 200/100 = 2 and scaleY = 50/25 = 2.
                        var scaleX = bbox[2] == bbox[0]
                            ? 0d
                            : rectWidth/(bbox[2] - bbox[0]);
                        var scaleY = bbox[3] == bbox[1]
                            ? 0d
                            : rectHeight/(bbox[3] - bbox[1]);
                        var offsetX = -(bbox[0]*scaleX);
                        var offsetY = -(bbox[1]*scaleY);
                        // For page placement the offset moves the BBox origin onto the Rect's
                        // lower-left corner; in the example, offsetX = 100 - 0*2 = 100 and offsetY
                        // = 200. For other states only the BBox origin is removed, so the
                        // appearance lands at (0, 0).
                        if (appearanceState == -1)
                        {
                            offsetX = left - bbox[0]*scaleX;
                            offsetY = bottom - bbox[1]*scaleY;
                        }

                        var graphicsState = new PdfRenderingGraphicsState();
                        graphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, offsetX, offsetY);
                        this.RenderFormXObject(stream, graphicsState, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers as left, bottom, right and top, then swaps each pair so
        /// that left &lt;= right and bottom &lt;= top. [200 50 100 10] becomes left 100, bottom 10,
        /// right 200, top 50.
        /// </summary>
        private void GetNormalizedRectangle(PdfCosArray array, out double left, out double bottom, out double right,
            out double top)
        {
            left = array.GetElementAsNumber(0);
            bottom = array.GetElementAsNumber(1);
            right = array.GetElementAsNumber(2);
            top = array.GetElementAsNumber(3);
            if (right < left)
            {
                var swapX = right;
                right = left;
                left = swapX;
            }

            if (top < bottom)
            {
                var swapY = top;
                top = bottom;
                bottom = swapY;
            }
        }

        /// <summary>
        /// Subscribes this instance's handlers to all fourteen parser events. Every parser this
        /// class creates gets the same set, so nested content is drawn the same way.
        /// </summary>
        private void AttachHandlers(AddinScope parser)
        {
            parser.urlCache += new CommandEditor(this.OnSaveState);
            parser.messageDisposed += new PartitionResolver(this.OnRestoreState);
            parser.containerHeader += new TreeNodeInvoker(this.OnStateChanged);
            parser.childWindow += new ImageSite(this.OnStrokePath);
            parser.parentVersion += new LineEditor(OnFillPath);
            parser.nextLock += new TextFileStream(OnFillStrokePath);
            parser.lastCaption += new AssemblyDesigner(this.OnClipPath);
            parser.cancelID += OnShading;
            parser.queryHeader += new DomainTree(OnApplySoftMask);
            parser.nextQuery += new MethoselneNoer(this.OnImage);
            parser.reason += new MethoselneNoer(this.OnInlineImage);
            parser.parentPath += new PartitionCollection(this.RenderFormXObject);
            parser.queryMap += new AspectFactory(this.OnPattern);
            parser.nextCancel += new RegistrySerializer(this.OnText);
        }

        /// <summary>
        /// Removes the same fourteen subscriptions. C# delegate removal matches on method and
        /// target, so these new delegate instances remove the ones AttachHandlers added.
        /// </summary>
        private void DetachHandlers(AddinScope parser)
        {
            parser.urlCache -= new CommandEditor(OnSaveState);
            parser.messageDisposed -= new PartitionResolver(OnRestoreState);
            parser.containerHeader -= new TreeNodeInvoker(OnStateChanged);
            parser.childWindow -= new ImageSite(OnStrokePath);
            parser.parentVersion -= new LineEditor(OnFillPath);
            parser.nextLock -= new TextFileStream(OnFillStrokePath);
            parser.lastCaption -= new AssemblyDesigner(OnClipPath);
            parser.cancelID -= new GroupToken(OnShading);
            parser.queryHeader -= new DomainTree(OnApplySoftMask);
            parser.nextQuery -= new MethoselneNoer(OnImage);
            parser.reason -= new MethoselneNoer(OnInlineImage);
            parser.parentPath -= new PartitionCollection(RenderFormXObject);
            parser.queryMap -= new AspectFactory(OnPattern);
            parser.nextCancel -= new RegistrySerializer(OnText);
        }

        /// <summary>
        /// Save and restore go straight to the target; OnStrokePath, OnFillPath and
        /// RenderFormXObject bracket their own drawing with the same pair of target calls.
        /// </summary>
        private void OnSaveState(PdfRenderingGraphicsState state)
        {
            this.renderer.AddDomain(state);
        }

        private void OnRestoreState(PdfRenderingGraphicsState state)
        {
            this.renderer.UpdateTreeNode(state);
        }

        private void OnStateChanged(PdfRenderingGraphicsState state)
        {
            this.renderer.ReduceCondition(state);
        }

        /// <summary>
        /// Strokes a path, handling patterns separately; nothing is drawn while the stroke color
        /// space is null.
        /// </summary>
        private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (state.StrokeColorSpace != null)
            {
                // A pattern stroke is drawn inside a saved state. The path goes to LoadPath, then
                // either the pattern's shading or the tiling pattern through PublishVector with
                // pageMatrix is painted, ClipDepth is lowered by one and the state is restored. A
                // pattern color space with no pattern set falls through to the plain stroke.
                if ((state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) && (state.StrokePattern != null))
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        this.renderer.AddDomain(state);
                        this.renderer.LoadPath(path, state);
                        this.renderer.UnregisterDisk(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth--;
                        this.renderer.UpdateTreeNode(state);
                    }
                    else
                    {
                        this.renderer.AddDomain(state);
                        this.renderer.LoadPath(path, state);
                        this.renderer.PublishVector(path, state, this.pageMatrix, true);
                        state.ClipDepth--;
                        this.renderer.UpdateTreeNode(state);
                    }
                }
                else
                {
                    this.renderer.EnableDevice(path, state, isText);
                }
            }
        }

        /// <summary>
        /// Fills a path, mirroring OnStrokePath. Pattern fills go through save, DeployTextFile (the
        /// same target call OnClipPath uses), paint, ClipDepth decrement and restore; other fills
        /// go through AttachResource. A null fill color space draws nothing.
        /// </summary>
        private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            bool isText)
        {
            if (state.FillColorSpace != null)
            {
                if ((state.FillColorSpace.Type == PdfColorSpaceType.Pattern) && (state.FillPattern != null))
                {
                    if (state.FillPattern.Shading != null)
                    {
                        this.renderer.AddDomain(state);
                        this.renderer.DeployTextFile(path, state, fillMode, isText);
                        this.renderer.UnregisterDisk(state.FillPattern.Shading, state, isText, false);
                        state.ClipDepth--;
                        this.renderer.UpdateTreeNode(state);
                    }
                    else
                    {
                        this.renderer.AddDomain(state);
                        this.renderer.DeployTextFile(path, state, fillMode, isText);
                        this.renderer.PublishVector(path, state, this.pageMatrix, isText);
                        state.ClipDepth--;
                        this.renderer.UpdateTreeNode(state);
                    }
                }
                else
                {
                    this.renderer.AttachResource(path, state, fillMode, isText);
                }
            }
        }

        /// <summary>
        /// Fills before stroking, so the stroke is painted over the fill. For a zero line width the
        /// miter limit is set to 0 during the stroke and put back afterwards; for any other width
        /// the state's miter limit is left alone.
        /// </summary>
        private void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            bool isText)
        {
            this.OnFillPath(path, state, fillMode, isText);
            var miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }

            this.OnStrokePath(path, state, isText);
            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// SearchContext is called on the path itself before it is handed to the target's
        /// DeployTextFile.
        /// </summary>
        private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            bool isText)
        {
            path.SearchContext();
            this.renderer.DeployTextFile(path, state, fillMode, isText);
        }

        /// <summary>
        /// A shading paint from the parser is forwarded with fixed flags true and false, unlike
        /// pattern shadings, which pass the caller's values.
        /// </summary>
        private void OnShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            this.renderer.UnregisterDisk(shading, state, true, false);
        }

        /// <summary>
        /// Images and inline images go to separate target calls.
        /// </summary>
        private void OnImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderer.AttachEditor(image, state);
        }

        private void OnInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderer.JoinForm(image, state);
        }

        /// <summary>
        /// Draws a form stream inside a saved state clipped to its BBox, using its own parser with
        /// the same handlers, so a form inside a form recurses through here. The form's Matrix is
        /// applied to a new matrix built from the CTM, and the form state is a copy of the
        /// caller's. Nothing is drawn without a BBox of at least four numbers.
        /// </summary>
        private void RenderFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isText)
        {
            var pdfMatrix = new PdfMatrix(state.CTM);
            var pdfFormXObject = new PdfFormXObject(formStream);
            var formMatrix = pdfFormXObject.Matrix;

            if (formMatrix != null)
            {
                pdfMatrix.Multiply(formMatrix, false);
            }

            var formState = new PdfRenderingGraphicsState(state);
            formState.DeleteRegistry = true;
            formState.CTM = pdfMatrix;
            formState.DisableFile = AssemblyResolver.DeleteControl(27597);

            var bboxArray = formStream[PdfNames.BBox] as PdfCosArray;

            if (bboxArray != null)
            {
                var bbox = BookmarkInfo.DeleteControl(bboxArray);
                // A BBox of exactly 32768 32768 -32768 -32768 causes the whole form to be skipped,
                // before any state is saved.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 &&
                    bbox[3] == -32768)
                {
                    return;
                }

                if ((bbox.Length >= 4))
                {
                    ExtensibleGraphicPath clipPath = new PartitionScope(bbox);

                    // With a non-normal blend mode or a soft mask, the BBox is transformed to
                    // device space outside next-gen mode. For a transparency group with a normal
                    // blend mode and no soft mask it is transformed here, so
                    // BeginTransparencyGroup receives device coordinates.
                    if ((state.BlendMode != PdfBlendMode.Normal) || (state.ExtractDialog != null))
                    {
                        if (!nextGenMode)
                        {
                            DeviceStack.JoinIcon(pdfMatrix, bbox);
                        }
                    }

                    // A transparency group is opened after the BBox transforms and closed after
                    // the restore, so the group encloses the saved state, the clip and the
                    // content.
                    var transparencyGroup = pdfFormXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // The two conditions that transform the BBox cannot both hold, so outside
                        // next-gen mode the BBox is transformed by the form matrix at most once.
                        if (state.BlendMode == PdfBlendMode.Normal && state.ExtractDialog == null && !nextGenMode)
                        {
                            DeviceStack.JoinIcon(pdfMatrix, bbox);
                        }

                        this.BeginTransparencyGroup(bbox, formState, transparencyGroup);
                    }

                    // The save comes before the BBox clip and pairs with OnRestoreState below, so
                    // the clip sits inside the saved state.
                    this.OnSaveState(formState);
                    pdfMatrix = formState.CTM;
                    OnClipPath(clipPath, formState, PdfFillMode.EvenOddRule, false);

                    // The nested parser starts from the form state and shares the parsing path,
                    // cache, error list and work buffer with the outer one.
                    var parser = new AddinScope(formState, globalCache, this.pageIndex, renderingErrors, workBuffer,
                        this.parsingPath, layerRenderTarget, layerDictionary, this.concurrentRendering, this.threadCount);

                    parser.SortImage = errorHandling;
                    parser.currentHandler = fontSubstitution;
                    parser.Context = new PdfFormXObject(formStream);
                    parser.RemoveStream = imageDecoderContext;

                    activeParsers.Add(parser);
                    AttachHandlers(parser);
                    try
                    {
                        // The third argument is false here, while page and pattern parsing pass
                        // true.
                        parser.ParseContent(formStream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (errorHandling == PdfRenderingErrorHandling.Resilient ||
                            errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing is called only for form parsers, before their handlers are
                    // removed.
                    parser.HandleEndParsing();
                    DetachHandlers(parser);
                    var removed = activeParsers.Remove(parser);

                    OnRestoreState(formState);
                    if (transparencyGroup != null)
                    {
                        // The group is closed with the caller's state, not with the form copy.
                        EndTransparencyGroup(state, transparencyGroup);
                    }
                }
            }
        }

        /// <summary>
        /// When the state has a soft mask, sets it up from the mask form: the mask BBox goes to
        /// ViewMemory, the mask form is drawn through RenderFormXObject with a plain state, and
        /// FreePartition follows. SaveEmulator on the target is called in every case.
        /// </summary>
        private void OnApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.ExtractDialog != null)
            {
                var bbox = BookmarkInfo.DeleteControl(state.ExtractDialog.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                var maskMatrix = new PdfMatrix(state.CTM);
                
                var savedMatrix = state.CTM;

                if (state.ExtractDialog.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(state.ExtractDialog.Mask.Matrix, false);
                }

                // Outside next-gen mode the BBox is transformed by the CTM combined with the mask
                // Matrix and then by pageMatrix before ViewMemory. In next-gen mode it stays in
                // mask space, and the CTM is replaced by the mask matrix for that one call
                // instead.
                if (!nextGenMode)
                {
                    DeviceStack.JoinIcon(maskMatrix, bbox);
                    DeviceStack.JoinIcon(pageMatrix, bbox);
                }
                else
                {
                    state.CTM = maskMatrix;
                }

                this.renderer.ViewMemory(bbox, state);

                // The original CTM is put back before the mask state is copied from it.
                state.CTM = savedMatrix;
                // The mask content is drawn with no soft mask, Normal blend and alpha 1 for fill
                // and stroke, so the caller's transparency settings do not apply to the mask
                // drawing itself.
                var maskState = new PdfRenderingGraphicsState(state);
                maskState.ExtractDialog = null;
                maskState.BlendMode = PdfBlendMode.Normal;
                maskState.FillAlpha = 1;
                maskState.StrokeAlpha = 1;

                // The mask's TransparencyGroup is cleared only for the RenderFormXObject call and
                // restored right after it.
                var savedGroup = state.ExtractDialog.Mask.TransparencyGroup;
                state.ExtractDialog.Mask.TransparencyGroup = null;
                this.RenderFormXObject(state.ExtractDialog.Mask.CosDictionary as PdfCosStream, maskState, false);
                state.ExtractDialog.Mask.TransparencyGroup = savedGroup;
                this.renderer.FreePartition(state);
            }

            this.renderer.SaveEmulator(state);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the parsing of one tiling pattern cell in OnPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.renderer.UncheckResource(pattern, state);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            this.renderer.FindProcess(pattern);
        }

        /// <summary>
        /// Builds a GraphicPattern from a tiling pattern dictionary, draws its cell content between
        /// BeginPattern and EndPattern, and stores the pattern in the state's stroke or fill slot
        /// for later OnStrokePath or OnFillPath calls. A PatternType other than 1 (the default when
        /// absent) leaves the state unchanged.
        /// </summary>
        private void OnPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke)
        {
            if (((int)patternDictionary.GetKeyValueAsNumber( PdfNames.PatternType, 1)) == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // PaintType 1, the default, gives a colored pattern and any other value an
                // uncolored one, but the base color lookup below runs only for exactly 2.
                var paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                var pattern = new GraphicPattern();

                // A missing XStep or YStep becomes 0; a missing Matrix leaves the identity 1 0 0 1
                // 0 0.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] matrixValues = { 1, 0, 0, 1, 0, 0 };
                var matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrixValues = BookmarkInfo.DeleteControl(matrixArray);
                }

                pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2],
                    matrixValues[3],
                    matrixValues[4], matrixValues[5]);

                // The cell is drawn in a fresh state whose CTM is the pattern matrix alone, not
                // the current CTM.
                var patternState = new PdfRenderingGraphicsState();
                patternState.CTM = new PdfMatrix(pattern.Matrix);
                var bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

                PdfPatternColorSpace patternColorSpace;
                double[] colorValues;

                // Without a BBox array of at least four numbers the cell is not parsed, yet the
                // pattern is still assigned to the state below.
                if (bboxArray != null)
                {
                    var bbox = BookmarkInfo.DeleteControl(bboxArray);

                    if (bbox.Length >= 4)
                    {
                        pattern.Bbox = bbox;

                        this.BeginPattern(pattern, patternState);

                        // The cell parser gets AllContent as layer target in place of the caller's
                        // layer target.
                        var parser = new AddinScope(patternState, globalCache, this.pageIndex, renderingErrors, workBuffer,
                            this.parsingPath, Rendering.PdfLayerRenderTarget.AllContent, layerDictionary, this.concurrentRendering, this.threadCount);

                        parser.Context = tilingPattern.PatternContainer;
                        parser.RemoveStream = imageDecoderContext;
                        parser.SortImage = errorHandling;
                        AttachHandlers(parser);
                        parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
                        DetachHandlers(parser);
                        EndPattern(pattern);
                    }
                }

                // isStroke picks which color values, pattern slot and color space are used.
                if (isStroke)
                {
                    colorValues = state.StrokeColor;
                    state.StrokePattern = pattern;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    colorValues = state.FillColor;
                    state.FillPattern = pattern;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For an uncolored pattern, the current color values are converted through the
                // base space named in the second element of the color space array. Only three
                // fixed names are recognised; any other base leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    var colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
                    if (colorSpaceArray != null)
                    {
                        if (colorSpaceArray.Length > 1)
                        {
                            if (colorSpaceArray[1] is PdfCosName)
                            {
                                var baseName = (colorSpaceArray[1] as PdfCosName).Value;
                                if (baseName == AssemblyResolver.DeleteControl(27624))
                                {
                                    baseColorSpace = new PdfRgbColorSpace();
                                }
                                else if (baseName == AssemblyResolver.DeleteControl(27645))
                                {
                                    baseColorSpace = new PdfCmykColorSpace();
                                }
                                else if (baseName == AssemblyResolver.DeleteControl(27668))
                                {
                                    baseColorSpace = new PdfGrayColorSpace();
                                }

                                if (baseColorSpace != null)
                                {
                                    var rgb = new byte[3];
                                    baseColorSpace.ConvertToRgb(colorValues, 0, rgb, 0);
                                    // Packs an opaque ARGB value: rgb 255, 128, 0 gives 0xFF000000
                                    // + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000. unchecked is needed
                                    // because 0xFF000000 is above int.MaxValue and becomes
                                    // -16777216 as an int.
                                    pattern.ArgbFill = unchecked((int)0xFF000000) +
                                                       (rgb[0] << 16) + (rgb[1] << 8) +
                                                       rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one run of shown glyphs. Fonts whose outline kind equals GroupStack.outputID go
        /// through RenderType3Glyphs; all others are built into parsingPath and painted according
        /// to the text rendering mode.
        /// </summary>
        private void OnText(PdfRenderingGraphicsState state)
        {
            if (state.ShowDirectory.JoinForm.EnableEmulator.GenerateOutline == GroupStack.outputID)
            {
                this.RenderType3Glyphs(state);
            }
            else
            {
                PdfMatrix matrix = null;
                // parsingPath is the instance-wide path from the constructor, reused for every run
                // rather than allocated per call.
                this.parsingPath.CheckSelection();

                int pointsCount = 0;
                // Each glyph gets its own matrix: a copy of CloneDevice with its translation
                // replaced by the glyph's X and Y.
                for (int i = 0; i < state.BuildToolbar.Count; i++)
                {
                    matrix = new PdfMatrix(state.CloneDevice);
                    matrix.TX = state.BuildToolbar[i].X;
                    matrix.TY = state.BuildToolbar[i].Y;

                    if (state.BuildToolbar[i].VectorGlyph != null)
                    {
                        // For each vector item of the glyph, the point count taken before ViewForm
                        // appends the item is passed with the glyph matrix to EnableEmulator,
                        // giving it the index where the item's points start.
                        for (int j = 0; j < state.BuildToolbar[i].VectorGlyph.DeleteControl.Count; j++)
                        {
                            this.parsingPath.UpdateTreeNode(matrix.TX, matrix.TY);
                            pointsCount = this.parsingPath.PointsCount;
                            this.parsingPath.ViewForm(state.BuildToolbar[i].VectorGlyph.DeleteControl[j]);
                            this.parsingPath.EnableEmulator(matrix, pointsCount);
                            this.parsingPath.SearchContext();
                        }
                    }
                }

                this.parsingPath.InsertStream();

                // A text clip collected by earlier ToClip runs (BuildSolution) is applied and
                // cleared as soon as a run in any other mode arrives, before that run is painted.
                if (state.TextRenderingMode != PdfTextRenderingMode.ToClip)
                {
                    if (state.BuildSolution != null)
                    {
                        this.OnClipPath(state.BuildSolution, state, PdfFillMode.EvenOddRule, false);
                        state.BuildSolution = null;
                    }
                }

                // Text is filled with the even-odd rule and passed with isText true. Combined
                // modes paint the fill before the stroke and clip last; modes not listed here draw
                // nothing.
                switch (state.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        OnFillPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        break;

                    case PdfTextRenderingMode.Stroke:
                        OnStrokePath(this.parsingPath, state, true);
                        break;

                    case PdfTextRenderingMode.FillStroke:
                        OnFillPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        OnStrokePath(this.parsingPath, state, true);
                        break;

                    case PdfTextRenderingMode.FillToClip:
                        OnFillPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        OnClipPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        break;

                    case PdfTextRenderingMode.StrokeToClip:
                        OnStrokePath(this.parsingPath, state, true);
                        this.OnClipPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        break;

                    case PdfTextRenderingMode.FillStrokeToClip:
                        OnFillPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        OnStrokePath(this.parsingPath, state, true);
                        this.OnClipPath(this.parsingPath, state, PdfFillMode.EvenOddRule, true);
                        break;

                    // ToClip draws nothing now: the path is appended to the pending text clip, or
                    // a new path built from it starts one.
                    case PdfTextRenderingMode.ToClip:
                        if (state.BuildSolution != null)
                        {
                            state.BuildSolution.ViewForm(this.parsingPath);
                        }
                        else
                        {
                            state.BuildSolution = new ExtensibleGraphicPath(this.parsingPath);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws glyphs whose shapes are content streams. Each glyph stream is wrapped in a new
        /// form with a synthesized BBox and the font's matrix and resources, then drawn through
        /// RenderFormXObject with isText true.
        /// </summary>
        private void RenderType3Glyphs(PdfRenderingGraphicsState textState)
        {
            PdfMatrix matrix = null;
            var type3Font = textState.ShowDirectory.JoinForm.EnableEmulator as AssistantToken;

            // A font without Resources is given the page's Resources, written into the font
            // dictionary itself, so later runs with that font see them as well.
            if (textState.FontDictionary[PdfNames.Resources] == null)
            {
                textState.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            // The working state copies the text state with the stroke color and color space set to
            // the fill ones, so stroked glyph content is painted in the text fill color.
            var state = new PdfRenderingGraphicsState(textState);
            state.StrokeColor = textState.FillColor;
            state.StrokeColorSpace = textState.FillColorSpace;
            var glyphMetrics = new double[3];

            for (int i = 0; i < state.BuildToolbar.Count; i++)
            {
                matrix = new PdfMatrix(state.CloneDevice);
                matrix.TX = state.BuildToolbar[i].X;
                matrix.TY = state.BuildToolbar[i].Y;
                // The CTM is reset from the text state for each glyph and then multiplied by the
                // glyph matrix, so glyph positions do not accumulate.
                state.CTM.UpdateFrom(textState.CTM);
                state.CTM.Multiply(matrix);
                var fontMatrix = type3Font.ConnectMenu;
                var glyphStream = type3Font.ReducePlugin(state.BuildToolbar[i].GlyphIndex);
                // Glyphs without a content stream are skipped.
                if (glyphStream != null)
                {
                    var found = state.ShowDirectory.DisposeStore(state.BuildToolbar[i].GlyphIndex, glyphMetrics);
                    // A zero third metric becomes 10. The BBox below spans minus to plus ten times
                    // that value, so a zero metric gives -100 -100 100 100 and a metric of 50
                    // gives -500 -500 500 500.
                    if (glyphMetrics[2] == 0)
                    {
                        glyphMetrics[2] = 10;
                    }

                    // The stream is rewound and read from its start into a new buffer, which
                    // becomes the glyph form's data.
                    glyphStream.Position = 0;
                    var buffer = new byte[glyphStream.Length];
                    var bytesRead = glyphStream.Read(buffer, 0, buffer.Length);
                    var glyphForm = new PdfCosStream()
                    {
                        Stream = buffer
                    };

                    var dictionary = glyphForm;
                    var bbox = new PdfCosArray();

                    bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bbox.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    dictionary[PdfNames.BBox] = bbox;

                    // The font matrix becomes the form's Matrix, which RenderFormXObject
                    // multiplies onto the CTM.
                    var matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.TY));

                    dictionary[PdfNames.Matrix] = matrixArray;
                    // Glyph content resolves resources from the font dictionary, which was filled
                    // from the page above when absent.
                    dictionary[PdfNames.Resources] = state.FontDictionary[PdfNames.Resources];
                    this.RenderFormXObject(glyphForm, state, true);
                }
            }
        }

        /// <summary>
        /// Opens a transparency group on the target with both the BBox as given and a copy
        /// transformed by pageMatrix; only the copy is passed to that transform, so the caller's
        /// array keeps its values.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var deviceBox = new double[bbox.Length];
            System.Array.Copy(bbox, deviceBox, bbox.Length);
            DeviceStack.JoinIcon(pageMatrix, deviceBox);
            this.renderer.NavigateBuilder(bbox, deviceBox, state, group);
        }

        /// <summary>
        /// Closes the group that RenderFormXObject opened through BeginTransparencyGroup.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.renderer.RemoveAssistant(state, group);
        }
    }
}
