/*
 * Renders one PDF page, or one annotation on it, by turning content streams into drawing calls on
 * a FunctionToken renderer. OrderXmlFile or NavigateAssembly must run first: each assigns the
 * renderer and builds pageMatrix. The work then goes to RenderPage or Rebuild. These copy settings
 * into fields and create a ProcessManager parser whose events AttachHandlers routes to the private
 * handlers here. Forms, tiling patterns and Type 3 glyphs are drawn by creating nested parsers
 * with the same handlers, sharing the work buffer, graphic path and decoder context.
 * contentsInProgress guards against recursive drawing, and RebuildNetwork stops every parser
 * listed in activeParsers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds the rendering state for a single page index. The handler methods read these fields
    /// while any parser created here is running.
    /// </summary>
    internal class OptionsDictionary
    {
        /// <summary>
        /// Scratch path shared with nested form and pattern parsers and reused by DrawText to
        /// collect glyph outlines. It comes from settings.InternalContext.ParsingGraphicPath when
        /// one is given, otherwise it is created here.
        /// </summary>
        private readonly Rendering.Core.ExtensibleGraphicPath graphicPath;
        private bool isConcurrent;
        private int threadCount;
        /// <summary>
        /// Buffer passed to every ProcessManager created by this instance, so nested parsers share
        /// it. When settings supply none, it is 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        private byte[] workbuffer;
        /// <summary>
        /// When true, DrawFormContent and Blend skip converting boxes with
        /// ImageContext.DisconnectPage, and Blend switches the CTM to the mask matrix instead.
        /// </summary>
        private bool isNextGenEngine;
        private PdfPage page;
        private int pageIndex;
        private List<Rendering.PdfRenderingError> renderingErrors;
        private Rendering.PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Built by OrderXmlFile or NavigateAssembly before parsing. Read by the tiling pattern
        /// fill and stroke calls, by Blend and by BeginTransparencyGroup.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Target of every handler call. It must be assigned before a parser raises any event,
        /// which both entry methods do before rendering.
        /// </summary>
        private FunctionToken renderer;
        private readonly List<ProcessManager> activeParsers; //active stream parses
        /// <summary>
        /// Each drawing path adds the object before drawing and removes it in a finally block. A
        /// form, pattern or Type 3 font that is reached again while it is still being drawn is
        /// skipped rather than recursed into.
        /// </summary>
        private readonly HashSet<object> contentsInProgress; //forms, patterns and type 3 fonts being drawn
        private Imaging.PdfImageDecoderContext imageDecoderContext;
        private Rendering.PdfFontSubstitution fontSubstitution;
        private Dictionary<long, object> globalCache;
        private Rendering.PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary layerDictionary;
        /// <summary>
        /// Set only by RebuildNetwork. It is checked between content streams, before parsing and
        /// before each annotation.
        /// </summary>
        private bool isStopped;

        /// <summary>
        /// The renderingErrors list is kept by reference, so errors added here show up in the
        /// caller's list.
        /// </summary>
        internal OptionsDictionary(PdfPage page, int pageIndex, Rendering.PdfRendererSettings settings, List<Rendering.PdfRenderingError> renderingErrors)
        {
            this.page = page;
            activeParsers = new List<ProcessManager>();
            contentsInProgress = new HashSet<object>();
            isStopped = false;
            isNextGenEngine = false;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;

            // A work buffer supplied in settings is reused. Otherwise a new one is allocated for
            // this instance.
            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                workbuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                workbuffer = new byte[1024 * 1024];
            }

            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                graphicPath = settings.InternalContext.ParsingGraphicPath;
                graphicPath.SplitPage();
            }
            else
            {
                graphicPath = new Rendering.Core.ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int UpdateToolbar
        {
            get { return pageIndex; }
        }

        /// <summary>
        /// Entry point for a full page. It builds pageMatrix from the visible box, optionally
        /// replaces it with the tile renderer's matrix, and then renders, unless RebuildNetwork has
        /// already stopped this instance.
        /// </summary>
        internal void OrderXmlFile(Rendering.PdfTileRenderer tileRenderer, FunctionToken renderer, double width, double height, Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // CropBox is preferred, and MediaBox is used only when the page has no crop box.
            PdfStandardRectangle visualBox = this.page.CropBox ?? this.page.MediaBox;
            Rendering.Core.BoundingBox pageBbox = new Rendering.Core.BoundingBox(visualBox.LLX, visualBox.LLY, visualBox.URX, visualBox.URY);
            var adjustedbbox = new PdfStandardRectangle(pageBbox.X1, pageBbox.Y1, pageBbox.X2, pageBbox.Y2);

            pageMatrix = new PdfMatrix();

            // Both scales stay 1, so the scale step below only flips the y axis.
            var yScale = 1.0;
            var xScale = 1.0;

            // Taking the translation first, a crop box of (0,0,612,792) sends (0,792) to (0,0) and
            // (0,0) to (0,792). The top-left corner becomes the origin and y grows downward, and
            // the page rotation is applied afterwards.
            pageMatrix.Translate(-adjustedbbox.LLX, -adjustedbbox.URY);
            pageMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
            pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            // Either of two option keys, both read through AssistantSerializer.CopyClient, turns
            // on the flag. RenderPage later recomputes it from the first key alone.
            if (options.ContainsKey(AssistantSerializer.CopyClient(2199)) || options.ContainsKey(AssistantSerializer.CopyClient(2224)))
            {
                this.isNextGenEngine = true;

                //clip must not be performed using content bbox but using bitmap width/height
                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface's width and height but moves its origin to (0,0).
                    settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // With a tile renderer, its graphic renderer's matrix for the same box and
                    // rotation replaces the matrix built above.
                    var topmostMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(adjustedbbox.LLX, adjustedbbox.LLY, adjustedbbox.URX, adjustedbbox.URY, this.page.Rotation);
                    pageMatrix = topmostMatrix;
                }
            }

            // A stopped instance draws nothing and leaves the renderer field unchanged.
            if (!this.isStopped)
            {
                this.renderer = renderer;
                RenderPage(renderer, width, height, settings, options);
            }
        }

        /// <summary>
        /// Entry point for drawing a single annotation. appearanceState goes on to
        /// RenderAnnotationAppearance, where -1 means the widget's current state, 1 means checked
        /// and any other value means unchecked.
        /// </summary>
        internal void NavigateAssembly(Annotations.PdfAnnotation annotation, FunctionToken renderer, double width, double height,
            Rendering.PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            this.renderer = renderer;

            // Without a Rect array nothing is drawn, although the renderer has already been
            // assigned.
            var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null)
            {
                // Height is |Rect[3] - Rect[1]|, and a Rect with fewer than four entries gives 0.
                // For example, Rect [10 20 110 70] gives 50.
                double rectHeight = 0;
                if (rect.Length > 3)
                {
                    rectHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                this.pageMatrix = new PdfMatrix();
                double yScale = 1;
                double xScale = 1;

                // Only the annotation height is offset, not its position on the page. With height
                // 50, y = 50 maps to 0 and y = 0 maps to 50 once the flip is applied.
                this.pageMatrix.Translate(0, -rectHeight);
                this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
                this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                // Same option test as OrderXmlFile, but there is no tile renderer matrix in this
                // path.
                if (options.ContainsKey(AssistantSerializer.CopyClient(2199)) || options.ContainsKey(AssistantSerializer.CopyClient(2224)))
                {
                    this.isNextGenEngine = true;

                    //clip must not be performed using content bbox but using bitmap width/height
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                Rebuild(annotation, renderer, width, height, settings, options, appearanceState);
            }
        }

        /// <summary>
        /// Sets the stop flag and stops every parser currently in activeParsers. Later steps also
        /// return early because they check the flag.
        /// </summary>
        internal void RebuildNetwork()
        {
            this.isStopped = true;

            for (int i = 0; i < this.activeParsers.Count; i++)
            {
                activeParsers[i].Stop();
            }
        }

        /// <summary>
        /// Copies settings into the fields the handlers use and builds the image decoder context.
        /// It then joins the page content, parses it, and draws the visible annotations. Text,
        /// image and graphics rendering are forced on for the annotations and restored afterwards.
        /// </summary>
        private void RenderPage(FunctionToken renderer, double width, double height, Rendering.PdfRendererSettings settings, Dictionary<string, string> options)
        {
            layerRenderTarget = settings.LayerRenderTarget;

            layerDictionary = settings.CopyDisk;

            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            // Only the first engine key counts here. If OrderXmlFile set the flag from the second
            // key alone, this line clears it.
            this.isNextGenEngine = options.ContainsKey(AssistantSerializer.CopyClient(2199));
            errorHandling = settings.ErrorHandling;

            PdfStandardRectangle visualBox = this.page.CropBox ?? this.page.MediaBox;

            // Each option key that is present turns on one decoder flag; a missing key leaves the
            // flag false. Nested form and pattern parsers reuse this context through the field.
            imageDecoderContext = new Imaging.PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AssistantSerializer.CopyClient(2249));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AssistantSerializer.CopyClient(2199));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AssistantSerializer.CopyClient(2282));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AssistantSerializer.CopyClient(2319));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AssistantSerializer.CopyClient(2344));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AssistantSerializer.CopyClient(2383));

            // Contents may be an array of streams or a single stream. Anything else leaves
            // streamContent null: no page content is parsed, but annotations are still drawn.
            PdfCosArray contentsArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream streamContent = null; //this is decoded content stream

            //combine all content streams to one stream
            if (contentsArray != null)
            {
                streamContent = new PdfBlockStream();
                // The PDF save (q) and restore (Q) operators wrap the joined streams, so state
                // changes made by the page content end at the closing Q.
                streamContent.WriteByte((byte)'q');
                streamContent.WriteByte((byte)'\n');

                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Stopping during concatenation returns before any parsing happens.
                    if (this.isStopped)
                    {
                        return;
                    }

                    // Array entries that are not streams are skipped.
                    var content = contentsArray[i] as PdfCosStream;
                    if (content != null)
                    {
                        content.DecodedStream.WriteTo(streamContent);
                        // A space separates consecutive streams, so the last token of one stream
                        // cannot run into the first token of the next.
                        streamContent.WriteByte((byte)' ');
                    }
                }

                streamContent.WriteByte((byte)'Q');
                streamContent.WriteByte((byte)'\n');
                Rendering.PdfPageRenderer.AttachView(streamContent, visualBox);
            }
            else if (this.page.CosDictionary[PdfNames.Contents] is PdfCosStream)
            {
                // A single stream is used without the q/Q wrapper, and only a trailing newline is
                // added.
                streamContent = ((PdfCosStream)this.page.CosDictionary[PdfNames.Contents]).DecodedStream;
                streamContent.WriteByte((byte)'\n');
                Rendering.PdfPageRenderer.AttachView(streamContent, visualBox);
            }

            if (this.isStopped)
            {
                return;
            }

            // Parsing is concurrent for a viewer context, for a positive thread count, or for a
            // ConfigSerializer renderer. A thread count of 0 becomes 1.
            this.isConcurrent = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ConfigSerializer;
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                // The parser is created even when there is no content, because the annotation loop
                // uses it for optional-content visibility checks.
                var parser = new ProcessManager(globalCache, pageIndex, renderingErrors, workbuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.CopyDisk, isConcurrent, threadCount);
                if (streamContent != null)
                {
                    // Writing left the position at the end of the stream, so it is rewound before
                    // parsing.
                    streamContent.Position = 0;
                    parser.rootUserData = fontSubstitution;
                    parser.SearchSelection = imageDecoderContext;
                    parser.Context = this.page;
                    parser.EditStream = this.errorHandling;
                    // While registered in activeParsers the parser can be stopped by
                    // RebuildNetwork. The handlers are attached only for this one parse.
                    this.activeParsers.Add(parser); //mark as active parse
                    AttachHandlers(parser);
                    parser.ParseContent(streamContent, true, true);
                    DetachHandlers(parser);
                    this.activeParsers.Remove(parser);
                }

                //render annotations
                bool renderText = settings.RenderText;
                // The three flags are saved here and restored in the finally block below,
                // including when a stop returns early from the loop.
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;
                //draw annotations always
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when InternalContext.Data is null.
                if (settings.InternalContext.Data == null)
                {
                    for (int i = 0; i < this.page.Annotations.Count; i++)
                    {
                        // Returning here still runs the finally block, which restores the flags
                        // and calls RemoveTreeNode.
                        if (this.isStopped)
                        {
                            return;
                        }

                        var annotation = this.page.Annotations[i];
                        bool isVisible = true;

                        // An annotation with an OC dictionary is drawn only if parser.UncheckQueue
                        // accepts it for the layer render target.
                        var oc = annotation.CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (oc != null)
                        {
                            isVisible = parser.UncheckQueue(oc, settings.LayerRenderTarget);
                        }

                        if (!isVisible) //check visibility using OC data
                        {
                            continue;
                        }

                        // Widgets are skipped when their visibility is Hidden or when form-field
                        // rendering is off. Other annotations are skipped when annotation
                        // rendering is off or when their Hidden or Invisible flags are set.
                        if (annotation.Type == Annotations.PdfAnnotationType.Widget)
                        {
                            var widget = annotation as Forms.PdfFieldWidget;
                            if (widget.Visibility == Forms.PdfFieldWidgetVisibility.Hidden)
                            {
                                continue;
                            }

                            if (!settings.RenderFormFields)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!settings.RenderAnnotations)
                            {
                                continue;
                            }

                            //skip hidden and non visible annotations
                            if (annotation.Hidden || annotation.Invisible)
                            {
                                continue;
                            }
                        }

                        // -1 selects the widget's current checked state in
                        // RenderAnnotationAppearance.
                        this.RenderAnnotationAppearance(annotation, -1);
                    }
                }

                }
                finally
                {
                settings.RenderText = renderText;
                settings.RenderImages = renderImages;
                settings.RenderGraphics = renderGraphics;

                // Runs after the annotations on every exit from the inner try, whether it ends
                // normally, by an early stop or by an exception.
                renderer.RemoveTreeNode();
                }
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyContentError)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exc)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
                // is recorded as a GenericError for this page with the exception message.
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                var error = new Rendering.PdfRenderingError(pageIndex, Rendering.PdfRenderingErrorType.GenericError, exc.Message);
                this.renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Performs the same setup as RenderPage without page content, then draws one annotation in
        /// the given appearance state. No visibility, hidden or settings checks are made here,
        /// unlike the loop in RenderPage.
        /// </summary>
        internal void Rebuild(Annotations.PdfAnnotation annotation, FunctionToken renderer, double width, double height,
            Rendering.PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            layerRenderTarget = settings.LayerRenderTarget;

            layerDictionary = settings.CopyDisk;

            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            // As in RenderPage, only the first engine key decides the flag, overriding what
            // NavigateAssembly set.
            this.isNextGenEngine = options.ContainsKey(AssistantSerializer.CopyClient(2199));
            errorHandling = settings.ErrorHandling;

            imageDecoderContext = new Imaging.PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AssistantSerializer.CopyClient(2249));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AssistantSerializer.CopyClient(2199));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AssistantSerializer.CopyClient(2282));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AssistantSerializer.CopyClient(2319));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AssistantSerializer.CopyClient(2344));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AssistantSerializer.CopyClient(2383));

            if (this.isStopped)
            {
                return;
            }

            this.isConcurrent = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ConfigSerializer;
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                var parser = new ProcessManager(globalCache, this.pageIndex, renderingErrors, this.workbuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.CopyDisk, isConcurrent, threadCount);

                // When appearanceState is not -1, the form is placed without the Rect's x0/y0
                // offset, which matches the height-only matrix from NavigateAssembly.
                this.RenderAnnotationAppearance(annotation, appearanceState);

                renderer.RemoveTreeNode();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyContentError)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exc)
            {
                if (settings.ErrorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                var error = new Rendering.PdfRenderingError(this.pageIndex, Rendering.PdfRenderingErrorType.GenericError, exc.Message);
                this.renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Picks the normal appearance stream, creating one for non-check annotations that lack it.
        /// It then scales the stream's BBox onto the annotation Rect and draws the stream through
        /// DrawForm.
        /// </summary>
        private void RenderAnnotationAppearance(Annotations.PdfAnnotation annotation, int appearanceState)
        {
            PdfCosStream streamAPDictionary = null;
            var widget = annotation as Forms.PdfCheckWidget;
            if (widget != null)
            {
                // -1 uses widget.Checked, 1 means checked, and any other value means unchecked.
                var check = appearanceState == -1 ? widget.Checked : (appearanceState == 1 ? true : false);
                var normalAP = check ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
                if (normalAP != null)
                {
                    streamAPDictionary = normalAP.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                streamAPDictionary = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check widgets, and whose visual rectangle has positive
            // width and height, get an appearance generated. A check widget without an appearance
            // for the chosen state draws nothing.
            if (streamAPDictionary == null && widget == null)
            {
                var visualRect = annotation.VisualRectangle;
                if (visualRect != null)
                {
                    if (visualRect.Width > 0 && visualRect.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                        {
                            streamAPDictionary = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (streamAPDictionary != null)
            {
                var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double x0, y0, x1, y1;
                    NormalizeRectangle(rect, out x0, out y0, out x1, out y1);

                    var annotationWidth = x1 - x0;
                    var annotationHeight = y1 - y0;

                    var bboxArray = ((PdfCosDictionary)streamAPDictionary)[PdfNames.BBox] as PdfCosArray;

                    // Nothing is drawn when BBox is missing, the Rect has zero width or height, or
                    // either dimension is 65535 or more.
                    if (bboxArray != null && annotationWidth != 0 && annotationHeight != 0)
                    {
                        if (annotationWidth < 65535 && annotationHeight < 65535)
                        {
                            var bbox = new double[4];
                            NormalizeRectangle(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                            var matrixArray = ((PdfCosDictionary)streamAPDictionary)[PdfNames.Matrix] as PdfCosArray;
                            // The form Matrix defaults to identity. The bbox array goes through
                            // ImageContext.DisconnectPage with this matrix before the scales are
                            // computed.
                            var matrix = matrixArray != null ? ImageContext.ChangeAssistant(matrixArray) : new PdfMatrix();

                            ImageContext.DisconnectPage(matrix, bbox);

                            // Scale equals Rect size divided by BBox size, and a zero-width BBox
                            // gives a scale of 0. For example, Rect [100 200 300 250] with BBox [0
                            // 0 100 25] gives scales 2 and 2. With state -1 the translation is
                            // (100 - 0*2, 200 - 0*2), so the CTM becomes [2 0 0 2 100 200].
                            double bboxWidth = bbox[2] == bbox[0] ? 0 : (annotationWidth / (bbox[2] - bbox[0]));
                            double bboxHeight = bbox[3] == bbox[1] ? 0 : (annotationHeight / (bbox[3] - bbox[1]));

                            double translateX = -bbox[0] * bboxWidth;
                            double translateY = -bbox[1] * bboxHeight;

                            // Only state -1, the page rendering path, adds the Rect origin. An
                            // explicit state draws relative to (0,0).
                            if (appearanceState == -1)
                            {
                                translateX = x0 - bbox[0] * bboxWidth;
                                translateY = y0 - bbox[1] * bboxHeight;
                            }

                            var graphicsState = new Rendering.PdfRenderingGraphicsState();
                            graphicsState.CTM = new PdfMatrix(bboxWidth, 0, 0, bboxHeight, translateX, translateY);

                            // A fresh graphics state is used, so the annotation does not inherit
                            // the page's final state.
                            DrawForm(streamAPDictionary, graphicsState, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads four numbers and swaps them as needed so that left &lt;= right and bottom &lt;=
        /// top. For example, [300 250 100 200] yields 100, 200, 300, 250.
        /// </summary>
        private void NormalizeRectangle(PdfCosArray rectArray, out double leftX, out double bottomY, out double rightX, out double topY)
        {
            leftX = rectArray.GetElementAsNumber(0);
            bottomY = rectArray.GetElementAsNumber(1);
            rightX = rectArray.GetElementAsNumber(2);
            topY = rectArray.GetElementAsNumber(3);

            if (rightX < leftX)
            {
                double tmp = rightX;
                rightX = leftX;
                leftX = tmp;
            }

            if (topY < bottomY)
            {
                double tmp = topY;
                topY = bottomY;
                bottomY = tmp;
            }
        }

        /// <summary>
        /// Subscribes all fourteen parser events to the handlers below. DetachHandlers removes
        /// exactly the same set, so the two must be edited together.
        /// </summary>
        private void AttachHandlers(ProcessManager parser)
        {
            parser.nextOutput += SetTransparencyMustBeApplied;
            parser.cancelID += SetCAlpha;
            parser.propStoreCount += SetPathModified;
            parser.uriToken += DrawUsingPath;
            parser.addressEnabled += FillUsingPath;
            parser.propStoreCollection += FillAndStrokePath;
            parser.firstFont += Clip;
            parser.urlDisposed += DrawGradient;
            parser.rootSession += Blend;
            parser.timerCount += DrawImageMask;
            parser.idID += DrawImage;
            parser.lineEnabled += DrawForm;
            parser.dataEnabled += HandlePattern;
            parser.captionHandle += DrawText;
        }

        private void DetachHandlers(ProcessManager parser)
        {
            parser.nextOutput -= SetTransparencyMustBeApplied;
            parser.cancelID -= SetCAlpha;
            parser.propStoreCount -= SetPathModified;
            parser.uriToken -= DrawUsingPath;
            parser.addressEnabled -= FillUsingPath;
            parser.propStoreCollection -= FillAndStrokePath;
            parser.firstFont -= Clip;
            parser.urlDisposed -= DrawGradient;
            parser.rootSession -= Blend;
            parser.timerCount -= DrawImageMask;
            parser.idID -= DrawImage;
            parser.lineEnabled -= DrawForm;
            parser.dataEnabled -= HandlePattern;
            parser.captionHandle -= DrawText;
        }

        /// <summary>
        /// Forwards to DisconnectServer, the same call that opens the pattern and form drawing
        /// sequences below.
        /// </summary>
        private void SetTransparencyMustBeApplied(Rendering.PdfRenderingGraphicsState userData)
        {
            this.renderer.DisconnectServer(userData);
        }

        /// <summary>
        /// Forwards to CloneImage, the call that closes those sequences.
        /// </summary>
        private void SetCAlpha(Rendering.PdfRenderingGraphicsState userData)
        {
            this.renderer.CloneImage(userData);
        }

        private void SetPathModified(Rendering.PdfRenderingGraphicsState userData)
        {
            this.renderer.ResolveReference(userData);
        }

        /// <summary>
        /// Strokes a path. With no stroke color space nothing is drawn. A pattern color space that
        /// has a pattern is drawn inside a DisconnectServer/CloneImage pair after RemoveDrive
        /// receives the path. The pattern is painted either as a shading or as a tiling pattern
        /// using pageMatrix. Every other case is a plain stroke through AttachView.
        /// </summary>
        private void DrawUsingPath(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState p, bool combinedPath)
        {
            if (p.StrokeColorSpace != null)
            {
                if (p.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && p.StrokePattern != null)
                {
                    if (p.StrokePattern.Shading != null) //this is shading pattern
                    {
                        this.renderer.DisconnectServer(p);
                        this.renderer.RemoveDrive(path, p);
                        this.renderer.SplitPage(p.StrokePattern.Shading, p, false, true);
                        // ClipDepth is lowered by one before the pair is closed with CloneImage,
                        // so the decrement stays matched with that closing call.
                        p.ClipDepth--;
                        this.renderer.CloneImage(p);
                    }
                    else
                    {
                        this.renderer.DisconnectServer(p);
                        this.renderer.RemoveDrive(path, p);
                        // The tiling stroke always passes true as the last argument, whereas the
                        // fill path passes combinedPath.
                        this.renderer.UpdateToolbar(path, p, this.pageMatrix, true);
                        p.ClipDepth--;
                        this.renderer.CloneImage(p);
                    }
                }
                else
                {
                    this.renderer.AttachView(path, p, combinedPath);
                }
            }
        }

        /// <summary>
        /// Fills a path in the same way as DrawUsingPath. For pattern fills, the path first goes
        /// through ToggleDrive, the same renderer call Clip uses, and then the shading or tiling
        /// pattern is painted. Plain fills go through DetachProject.
        /// </summary>
        private void FillUsingPath(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState p, PdfFillMode fillMode, bool combinedPath)
        {
            if (p.FillColorSpace != null)
            {
                if (p.FillColorSpace.Type == PdfColorSpaceType.Pattern && p.FillPattern != null)
                {
                    if (p.FillPattern.Shading != null) //this is shading pattern
                    {
                        this.renderer.DisconnectServer(p);
                        this.renderer.ToggleDrive(path, p, fillMode, combinedPath);
                        this.renderer.SplitPage(p.FillPattern.Shading, p, combinedPath, false);
                        p.ClipDepth--;
                        this.renderer.CloneImage(p);
                    }
                    else
                    {
                        this.renderer.DisconnectServer(p);
                        this.renderer.ToggleDrive(path, p, fillMode, combinedPath);
                        this.renderer.UpdateToolbar(path, p, this.pageMatrix, combinedPath);
                        p.ClipDepth--;
                        this.renderer.CloneImage(p);
                    }
                }
                else
                {
                    this.renderer.DetachProject(path, p, fillMode, combinedPath);
                }
            }
        }

        /// <summary>
        /// Fills and then strokes the same path. When the line width is 0, MiterLimit is
        /// temporarily set to 0 for the stroke and restored afterwards, because p remains the
        /// parser's live state.
        /// </summary>
        private void FillAndStrokePath(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState p, PdfFillMode fillMode, bool combinedPath)
        {
            FillUsingPath(path, p, fillMode, combinedPath);
            var miterLimit = p.MiterLimit;
            if (p.LineWidth == 0)
            {
                p.MiterLimit = 0;
            }

            DrawUsingPath(path, p, combinedPath);

            //restore
            if (p.LineWidth == 0)
            {
                p.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Passes the path through its own DisconnectServer and then through the renderer's
        /// ToggleDrive. FillUsingPath also uses ToggleDrive before painting patterns.
        /// </summary>
        private void Clip(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState p, PdfFillMode fillMode, bool combinedPath)
        {
            path.DisconnectServer();
            this.renderer.ToggleDrive(path, p, fillMode, combinedPath);
        }

        private void DrawGradient(Rendering.Core.GraphicShading shading, Rendering.PdfRenderingGraphicsState p)
        {
            this.renderer.SplitPage(shading, p, true, false);
        }

        private void DrawImageMask(Rendering.Core.GraphicImage mask, Rendering.PdfRenderingGraphicsState p)
        {
            this.renderer.RebuildAspect(mask, p);
        }

        private void DrawImage(Rendering.Core.GraphicImage image, Rendering.PdfRenderingGraphicsState p)
        {
            this.renderer.FormatDeployment(image, p);
        }

        /// <summary>
        /// If the same stream is already being drawn further up the call chain, this returns
        /// without drawing. The entry is removed in finally, so an exception does not leave the
        /// form blocked.
        /// </summary>
        private void DrawForm(PdfCosStream xObjectStreamDictionary, Rendering.PdfRenderingGraphicsState p, bool combinedPath)
        {
            if (!this.contentsInProgress.Add(xObjectStreamDictionary))
            {
                return;
            }

            try
            {
                DrawFormContent(xObjectStreamDictionary, p, combinedPath);
            }
            finally
            {
                this.contentsInProgress.Remove(xObjectStreamDictionary);
            }
        }

        /// <summary>
        /// Combines the current CTM with the form Matrix, clips to the form BBox, and optionally
        /// opens a transparency group. It then parses the form content with a nested parser that
        /// starts from a copy of the state marked CloseForm.
        /// </summary>
        private void DrawFormContent(PdfCosStream xObjectStreamDictionary, Rendering.PdfRenderingGraphicsState p, bool combinedPath)
        {
            var xformMatrix = new PdfMatrix(p.CTM);
            var xObject = new PdfFormXObject(xObjectStreamDictionary);
            var matrix = xObject.Matrix;
            if (matrix != null)
            {
                xformMatrix.Multiply(matrix, false);
            }

            var graphicsState = new Rendering.PdfRenderingGraphicsState(p);
            graphicsState.CloseForm = true;
            graphicsState.CTM = xformMatrix;
            graphicsState.CloneDeployment = AssistantSerializer.CopyClient(2416);

            var bboxArray = ((PdfCosDictionary)xObjectStreamDictionary)[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                double[] dbbox = TemplateSerializer.CopyClient(bboxArray);
                // A form whose BBox is exactly these four values draws nothing.
                if (dbbox.Length >= 4 && dbbox[0] == 32768 && dbbox[1] == 32768 && dbbox[2] == -32768 && dbbox[3] == -32768)
                {
                    return;
                }

                // A BBox with fewer than four numbers draws nothing.
                if (dbbox.Length >= 4)
                {
                    var grPath = new MemoryLoader(dbbox);

                    // For the older engine, the box is converted by the form matrix when a
                    // non-Normal blend mode or an OrderDrive is set.
                    if (p.BlendMode != PdfBlendMode.Normal || p.OrderDrive != null)
                    {
                        if (!this.isNextGenEngine)
                        {
                            ImageContext.DisconnectPage(xformMatrix, dbbox);
                        }
                    }

                    var transparency = xObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparency != null)
                    {
                        // A transparency group with Normal blend also converts the box for the
                        // older engine. This is not done again when the conversion already
                        // happened above for a non-Normal blend or a soft mask.
                        if (p.BlendMode == PdfBlendMode.Normal && p.OrderDrive == null && !this.isNextGenEngine)
                        {
                            ImageContext.DisconnectPage(xformMatrix, dbbox);
                        }
                        // The transparency group receives the state copy, not p, so changes it
                        // makes stay local to this form.
                        this.BeginTransparencyGroup(dbbox, graphicsState, transparency);
                    }

                    // DisconnectServer here is matched by CloneImage after the nested parse. The
                    // clip to the box falls inside this pair.
                    this.renderer.DisconnectServer(graphicsState);

                    xformMatrix = graphicsState.CTM;
                    Clip(grPath, graphicsState, PdfFillMode.NonZero, false);
                    // The nested parser shares globalCache, workbuffer, graphicPath and the layer
                    // settings. Registering it in activeParsers makes it stoppable by
                    // RebuildNetwork.
                    var parser = new ProcessManager(graphicsState, globalCache, pageIndex, renderingErrors, workbuffer, graphicPath, layerRenderTarget, layerDictionary, isConcurrent, threadCount);
                    parser.EditStream = this.errorHandling;
                    parser.rootUserData = fontSubstitution;
                    parser.Context = new PdfFormXObject(xObjectStreamDictionary);
                    parser.SearchSelection = imageDecoderContext;
                    this.activeParsers.Add(parser); //mark as active parse
                    AttachHandlers(parser);
                    try
                    {
                        // Content exceptions are swallowed unless a throw mode is set, so
                        // HandleEndParsing and the cleanup below still run.
                        parser.ParseContent(xObjectStreamDictionary.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (this.errorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.errorHandling == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyContentError)
                            throw;
                    }

                    parser.HandleEndParsing();
                    DetachHandlers(parser);
                    this.activeParsers.Remove(parser);

                    this.renderer.CloneImage(graphicsState);

                    if (transparency != null)
                    {
                        // The group is closed with the outer state p, while it was opened with the
                        // form's copy.
                        this.EndTransparencyGroup(p, transparency);
                    }
                }
            }
        }

        /// <summary>
        /// When p has an OrderDrive, draws its mask form with the mask's BBox before calling
        /// NavigateAssembly on the renderer. RebuildNetwork on the renderer runs in every case.
        /// </summary>
        private void Blend(Rendering.PdfRenderingGraphicsState p)
        {
            if (p.OrderDrive != null)
            {
                var bbox = p.OrderDrive.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
                double[] dbbox = TemplateSerializer.CopyClient(bbox);

                var maskMatrix = new PdfMatrix(p.CTM);
                var ctm = p.CTM;

                if (p.OrderDrive.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(p.OrderDrive.Mask.Matrix, false);
                }

                // The older engine converts the box through the mask matrix and then pageMatrix.
                // The new engine instead sets the CTM to the mask matrix for the renderer call,
                // and it is restored right after.
                if (!this.isNextGenEngine)
                {
                    ImageContext.DisconnectPage(maskMatrix, dbbox);
                    ImageContext.DisconnectPage(this.pageMatrix, dbbox);
                }
                else
                {
                    p.CTM = maskMatrix;
                }

                renderer.OrderXmlFile(dbbox, p);
                p.CTM = ctm;

                // The mask content is drawn without the mask, blend mode and alphas of the current
                // state.
                Rendering.PdfRenderingGraphicsState graphicsState = new Rendering.PdfRenderingGraphicsState(p);
                graphicsState.OrderDrive = null;
                graphicsState.BlendMode = PdfBlendMode.Normal;
                graphicsState.FillAlpha = 1;
                graphicsState.StrokeAlpha = 1;
                var savedGroup = p.OrderDrive.Mask.TransparencyGroup;
                // TransparencyGroup is cleared during the draw, so DrawFormContent does not open a
                // group for the mask. It is put back afterwards.
                p.OrderDrive.Mask.TransparencyGroup = null;
                DrawForm(p.OrderDrive.Mask.CosDictionary as PdfCosStream, graphicsState, false);
                p.OrderDrive.Mask.TransparencyGroup = savedGroup;

                this.renderer.NavigateAssembly(p);
            }
            this.renderer.RebuildNetwork(p);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the parse of a tiling pattern's content.
        /// </summary>
        private void BeginPattern(Rendering.Core.GraphicPattern pattern, Rendering.PdfRenderingGraphicsState p)
        {
            this.renderer.QuoteForm(pattern, p);
        }

        private void EndPattern(Rendering.Core.GraphicPattern pattern)
        {
            this.renderer.CheckDirectory(pattern);
        }

        /// <summary>
        /// Handles only PatternType 1, which is also the default when the key is missing; other
        /// types do nothing. It builds a GraphicPattern from XStep, YStep, Matrix and BBox, parses
        /// its content between BeginPattern and EndPattern, and stores it as the fill or stroke
        /// pattern of p.
        /// </summary>
        private void HandlePattern(PdfCosDictionary patternDictionary, Rendering.PdfRenderingGraphicsState p, bool isStroke)
        {
            int ptype = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);
            if (ptype == 1) //tiling patterns
            {
                //create pdf tiling pattern
                PdfTilingPattern pdfpattern = null;
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1) //colored tiling pattern
                {
                    pdfpattern = new PdfColoredTilingPattern(1, 1);
                }
                else //uncolored
                {
                    pdfpattern = new PdfUncoloredTilingPattern(1, 1);
                }

                pdfpattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                //create render pattern
                Rendering.Core.GraphicPattern rpattern = new Rendering.Core.GraphicPattern();
                // A missing XStep or YStep becomes 0.
                rpattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                rpattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
                // Defaults to the identity matrix. A Matrix array replaces it and is read as six
                // numbers.
                double[] dmatrix = new double[] { 1, 0, 0, 1, 0, 0 };
                var patternMatrix = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (patternMatrix != null)
                {
                    dmatrix = TemplateSerializer.CopyClient(patternMatrix);
                }

                rpattern.Matrix = new PdfMatrix(dmatrix[0], dmatrix[1], dmatrix[2], dmatrix[3], dmatrix[4], dmatrix[5]);

                var graphicsState = new Rendering.PdfRenderingGraphicsState();
                // The pattern content starts from a fresh state whose CTM is the pattern matrix,
                // not the current CTM.
                graphicsState.CTM = new PdfMatrix(rpattern.Matrix);

                var bbox = patternDictionary[PdfNames.BBox] as PdfCosArray;
                PdfPatternColorSpace colspace;
                double[] PatCols;
                if (bbox != null)
                {
                    double[] dbbox = TemplateSerializer.CopyClient(bbox);
                    // Content is parsed only when BBox has at least four numbers and the pattern
                    // is not already being drawn. Either way, the pattern is still assigned to p
                    // below.
                    if (dbbox.Length >= 4 && this.contentsInProgress.Add(patternDictionary))
                    {
                        try
                        {
                            rpattern.Bbox = dbbox;
                            BeginPattern(rpattern, graphicsState);
                            // AllContent is passed instead of the configured layer target, so
                            // layer filtering is not applied to pattern content.
                            var parser = new ProcessManager(graphicsState, globalCache, pageIndex, renderingErrors, workbuffer, graphicPath, Rendering.PdfLayerRenderTarget.AllContent, layerDictionary, isConcurrent, threadCount);
                            parser.Context = pdfpattern.PatternContainer;
                            parser.SearchSelection = imageDecoderContext;
                            parser.EditStream = errorHandling;
                            AttachHandlers(parser);
                            parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
                            DetachHandlers(parser);
                            EndPattern(rpattern);
                        }
                        finally
                        {
                            this.contentsInProgress.Remove(patternDictionary);
                        }
                    }
                }

                // isStroke decides whether the stroke or the fill color, pattern and color space
                // are used.
                if (isStroke)
                {
                    PatCols = p.StrokeColor;
                    p.StrokePattern = rpattern;
                    colspace = p.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    PatCols = p.FillColor;
                    p.FillPattern = rpattern;
                    colspace = p.FillColorSpace as PdfPatternColorSpace;
                }

                // For uncolored patterns, the second entry of the pattern color space array
                // selects an RGB, CMYK or gray converter by comparing it with three CopyClient
                // strings. Any other name leaves ArgbFill unset.
                if (paintType == 2) //uncolored pattern
                {
                    PdfColorSpace colsp = null;
                    var csa = colspace.CosObject as PdfCosArray;
                    if (csa != null)
                    {
                        if (csa.Length > 1 && csa[1] is PdfCosName)
                        {
                            string colorSpaceName = ((PdfCosName)(csa[1])).Value;
                            if (colorSpaceName == AssistantSerializer.CopyClient(2443))
                            {
                                colsp = new PdfRgbColorSpace();
                            }
                            else if (colorSpaceName == AssistantSerializer.CopyClient(2464))
                            {
                                colsp = new PdfCmykColorSpace();
                            }
                            else if (colorSpaceName == AssistantSerializer.CopyClient(2487))
                            {
                                colsp = new PdfGrayColorSpace();
                            }

                            if (colsp != null)
                            {
                                var rgb = new byte[3];
                                colsp.ConvertToRgb(PatCols, 0, rgb, 0);
                                // Opaque alpha goes in the top byte, followed by red, green and
                                // blue. For example, rgb (255,128,0) gives 0xFF000000 + 0xFF0000 +
                                // 0x8000 + 0 = 0xFFFF8000. The cast is unchecked because
                                // 0xFF000000 exceeds int.MaxValue.
                                rpattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Type 3 fonts are handed to DrawType3Text, which skips everything below. Other text is
        /// turned into outline paths in the shared graphicPath and then filled, stroked or clipped
        /// according to the text rendering mode.
        /// </summary>
        private void DrawText(Rendering.PdfRenderingGraphicsState p)
        {
            if (p.DisposeAspect.CleanSymbol.ResolveReference.QuoteDomain == TextFileFactory.previousQuery)
            {
                DrawType3Text(p);
                return;
            }
            else
            {
                PdfMatrix vertex = null;
                this.graphicPath.RemoveDrive();
                int frpath_nPoint = 0;
                foreach (var gd in p.SortImage)
                {
                    // Each glyph gets the text matrix with its translation replaced by the glyph
                    // position.
                    vertex = new PdfMatrix(p.NavigateQueue);
                    vertex.TX = gd.X;
                    vertex.TY = gd.Y;
                    if (gd.VectorGlyph != null)
                    {
                        for (int i1 = 0; i1 < gd.VectorGlyph.CopyClient.Count; i1++)
                        {
                            this.graphicPath.UpdateToolbar(vertex.TX, vertex.TY);
                            // Records the point count before the piece is appended and passes it
                            // with the glyph matrix to ResolveReference, marking where this
                            // piece's points begin.
                            frpath_nPoint = this.graphicPath.PointsCount;
                            this.graphicPath.ConnectDomain(gd.VectorGlyph.CopyClient[i1]);
                            this.graphicPath.ResolveReference(vertex, frpath_nPoint);
                            this.graphicPath.DisconnectServer();
                        }
                    }
                }

                this.graphicPath.FormatDeployment();
            }

            // A clip path collected by earlier clip-only text is applied and cleared as soon as
            // text in any other mode arrives.
            if (p.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                if (p.CheckBitmap != null)
                {
                    //clip using accumulated glyph clip path
                    Clip(p.CheckBitmap, p, PdfFillMode.NonZero, false);
                    p.CheckBitmap = null;
                }
            }

            // Modes without a case here draw nothing, although the glyph path was still built.
            switch (p.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    {
                        FillUsingPath(this.graphicPath, p, PdfFillMode.NonZero, true);
                    }
                    break;
                case PdfTextRenderingMode.Stroke:
                    {
                        DrawUsingPath(this.graphicPath, p, true);
                    }
                    break;
                case PdfTextRenderingMode.FillAndStrokeText:
                    {
                        FillUsingPath(this.graphicPath, p, PdfFillMode.NonZero, true);
                        DrawUsingPath(this.graphicPath, p, true);
                    }
                    break;
                case PdfTextRenderingMode.FillAndClip:
                    {
                        FillUsingPath(this.graphicPath, p, PdfFillMode.NonZero, true);
                        Clip(this.graphicPath, p, PdfFillMode.NonZero, true);
                    }
                    break;
                case PdfTextRenderingMode.StrokeAndClip:
                    {
                        DrawUsingPath(this.graphicPath, p, true);
                        Clip(this.graphicPath, p, PdfFillMode.NonZero, true);
                    }
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    {
                        FillUsingPath(this.graphicPath, p, PdfFillMode.NonZero, true);
                        DrawUsingPath(this.graphicPath, p, true);
                        Clip(this.graphicPath, p, PdfFillMode.NonZero, true);
                    }
                    break;
                // Clip-only text draws nothing. It adds its outlines to p.CheckBitmap, copying
                // graphicPath when no clip path exists yet, so the clip can be applied later.
                case PdfTextRenderingMode.Clip:
                    {
                        //use accumulated clip path
                        if (p.CheckBitmap != null)
                        {
                            p.CheckBitmap.ConnectDomain(this.graphicPath);
                        }
                        else
                        {
                            p.CheckBitmap = new Rendering.Core.ExtensibleGraphicPath(this.graphicPath);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws each Type 3 glyph as a form. It builds a stream from the glyph's procedure, sets a
        /// BBox derived from the font's values, a Matrix taken from the font, and the font's
        /// Resources, and then passes the stream to DrawForm.
        /// </summary>
        private void DrawType3Text(Rendering.PdfRenderingGraphicsState p)
        {
            PdfMatrix matrix = null;

            var font = p.DisposeAspect.CleanSymbol.ResolveReference as AssistantScope; //type 3

            //check font resources
            if (p.FontDictionary[PdfNames.Resources] == null)
            {
                p.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            //rendering state for this glyphs
            var rap_gs = new Rendering.PdfRenderingGraphicsState(p);
            // Stroke color and color space are set to the fill values, so stroking operators
            // inside the glyph procedure use the text fill color.
            rap_gs.StrokeColor = p.FillColor;
            rap_gs.StrokeColorSpace = p.FillColorSpace;

            var tmp3 = new double[3];

            for (var i = 0; i < rap_gs.SortImage.Count; i++)
            {
                matrix = new PdfMatrix(rap_gs.NavigateQueue);
                matrix.TX = rap_gs.SortImage[i].X;
                matrix.TY = rap_gs.SortImage[i].Y;

                //calculate and replace graphics state transformation matrix
                rap_gs.CTM.UpdateFrom(p.CTM);
                rap_gs.CTM.Multiply(matrix);

                var glyphMatrix = font.FormatAspect;
                var dataStream = font.CheckTreeNode(rap_gs.SortImage[i].GlyphIndex);
                if (dataStream != null)
                {
                    rap_gs.DisposeAspect.DeleteActivity(rap_gs.SortImage[i].GlyphIndex, tmp3);
                    // A zero third value becomes 10, so the box is then [-100 -100 100 100]. In
                    // general each side is the value multiplied by 10.
                    if (tmp3[2] == 0)
                    {
                        tmp3[2] = 10;
                    }

                    dataStream.Position = 0;
                    byte[] array = new byte[dataStream.Length];
                    dataStream.Read(array, 0, array.Length);

                    var cstream = new PdfCosStream();
                    cstream.Stream = array;

                    var bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-tmp3[2] * 10));
                    bbox.Add(new PdfCosNumber(-tmp3[2] * 10));
                    bbox.Add(new PdfCosNumber(tmp3[2] * 10));
                    bbox.Add(new PdfCosNumber(tmp3[2] * 10));
                    ((PdfCosDictionary)cstream)[PdfNames.BBox] = bbox;

                    var matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TX));
                    // The font matrix becomes the form Matrix, which DrawFormContent multiplies
                    // onto the glyph's CTM.
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TY));

                    ((PdfCosDictionary)cstream)[PdfNames.Matrix] = matrixArray;

                    //set resources
                    ((PdfCosDictionary)cstream)[PdfNames.Resources] = rap_gs.FontDictionary[PdfNames.Resources];

                    // While this font is being drawn, glyphs of the same font reached again from
                    // inside a glyph procedure are skipped.
                    if (this.contentsInProgress.Add(font))
                    {
                        try
                        {
                            this.DrawForm(cstream, rap_gs, true);
                        }
                        finally
                        {
                            this.contentsInProgress.Remove(font);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the box and converts only the copy through pageMatrix. The renderer receives both
        /// the original and the converted box together with the form state and the group.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, Rendering.PdfRenderingGraphicsState p, PdfTransparencyGroup transparency)
        {
            var tbbox = new double[bbox.Length];
            Array.Copy(bbox, tbbox, bbox.Length);
            ImageContext.DisconnectPage(this.pageMatrix, tbbox);
            this.renderer.DisconnectPartition(bbox, tbbox, p, transparency);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup by passing the state and group to the
        /// renderer's Rebuild.
        /// </summary>
        private void EndTransparencyGroup(Rendering.PdfRenderingGraphicsState grState, PdfTransparencyGroup transparency)
        {
            this.renderer.Rebuild(grState, transparency);
        }
    }
}
