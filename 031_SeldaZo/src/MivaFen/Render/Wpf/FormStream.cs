/*
 * Draws a PDF page, a single annotation, and the form XObjects, tiling patterns, soft masks and
 * glyph procedures they reference, by sending drawing calls to a TreeNodeTable renderer.
 * RegisterPlugin (for a whole page) and ConnectContext (for one annotation) build a page matrix
 * and then call RenderPageContent or BatchBuildFunction. Those methods set up an AssemblyProvider
 * content parser, and AttachEvents routes its events to the Handle* methods. RenderForm,
 * HandlePattern and RenderGlyphStreams each start a nested parser with the same handlers, so
 * nesting recurses through them. The parsers share one scratch buffer, object cache and error log,
 * and ToggleDrive stops every parser registered in processors.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Imaging;

namespace @MivaFen.Render.@Wpf
{
    /// <summary>
    /// Represents a class that renders the content of a PDF page, its annotations and form XObjects.
    /// </summary>
    internal class FormStream
    {
        /// <summary>
        /// Reused outline path for text. HandleText clears and refills it on every text event
        /// instead of allocating a new one.
        /// </summary>
        private ExtensibleGraphicPath textPath;

        /// <summary>
        /// Passed to every AssemblyProvider this instance creates. It is set in RenderPageContent
        /// or BatchBuildFunction, so those must run before any nested form or pattern is parsed.
        /// </summary>
        private bool concurrentRendering;

        /// <summary>
        /// Thread count passed to each parser. A configured value of 0 is stored as 1.
        /// </summary>
        private int threadCount;

        /// <summary>
        /// One 1 MiB scratch array handed to every parser this instance creates, including nested
        /// form, pattern and glyph parsers.
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// When true, RenderForm and HandleSoftMask skip the MethodInfo.FreeBuilder calls on
        /// bounding boxes, and HandleSoftMask temporarily swaps the CTM instead.
        /// </summary>
        private bool isViewerRendering;

        private PdfPage page;

        private int pageNumber;

        private List<PdfRenderingError> renderingLog;

        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Page-to-device matrix built by RegisterPlugin or ConnectContext. It is used by
        /// HandleSoftMask and BeginTransparencyGroup on bounding boxes, and passed to CloseEditor
        /// for non-shading patterns.
        /// </summary>
        private PdfMatrix pageMatrix;

        /// <summary>
        /// Target of every drawing call. It is assigned at entry so that handlers fired during
        /// parsing reach it.
        /// </summary>
        private TreeNodeTable renderer;

        /// <summary>
        /// Parsers currently running. Each is added before parsing and removed afterwards, so
        /// ToggleDrive can call Stop on all of them.
        /// </summary>
        private List<AssemblyProvider> processors;

        private PdfImageDecoderContext imageDecoderContext;

        private PdfFontSubstitution fontSubstitution;

        /// <summary>
        /// Object cache taken from settings.ClearPane and shared by every parser created here.
        /// </summary>
        private Dictionary<long, object> objectCache;

        private PdfLayerRenderTarget layerRenderTarget;

        private PdfCosDictionary settingsDictionary;

        /// <summary>
        /// Set by ToggleDrive and checked between content streams, between annotations and before
        /// rendering starts. Once set it is never cleared on this instance.
        /// </summary>
        private bool isStopped;

        /// <summary>
        /// Initializes a new instance of the FormStream class.
        /// </summary>
        /// <param name="page">Specifies the page.</param>
        /// <param name="pageNumber">Specifies the page number.</param>
        /// <param name="renderingLog">Specifies the rendering log.</param>
        internal FormStream(PdfPage page, int pageNumber, List<PdfRenderingError> renderingLog)
        {
            // Only the constructor stores page and pageNumber. Render settings arrive later
            // through RegisterPlugin, ConnectContext or BatchBuildFunction.
            this.page = page;
            this.processors = new List<AssemblyProvider>();
            this.isStopped = false;
            this.isViewerRendering = false;
            this.pageNumber = pageNumber;
            this.renderingLog = renderingLog;
            // Allocated once per instance (1,048,576 bytes) and lent to every parser rather than
            // allocated per parse.
            this.buffer = new byte[1024 * 1024];
            this.textPath = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Returns the page number passed to the constructor, which is also the number written into
        /// rendering errors.
        /// </summary>
        internal int DisableVector
        {
            get
            {
                return this.pageNumber;
            }
        }

        /// <summary>
        /// Renders the page.
        /// </summary>
        /// <param name="tileRenderer">The tile renderer, if any.</param>
        /// <param name="renderer">The graphic renderer.</param>
        /// <param name="settings">The renderer settings.</param>
        /// <param name="options">The rendering options.</param>
        internal void RegisterPlugin(PdfTileRenderer tileRenderer, TreeNodeTable renderer, double sizeX, double sizeY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // The crop box is preferred. The media box is used only when the page has no crop box.
            PdfStandardRectangle rectangle = this.page.CropBox;
            if (rectangle == null)
            {
                rectangle = this.page.MediaBox;
            }
            // The rectangle is sent through a BoundingBox and rebuilt from its X1, Y1, X2 and Y2,
            // so the later math reads those values rather than the raw page box.
            BoundingBox box = new BoundingBox(rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY);
            rectangle = new PdfStandardRectangle(box.X1, box.Y1, box.X2, box.Y2);

            this.pageMatrix = new PdfMatrix();
            double zoomX = 1;
            double zoomY = 1;
            // Builds the page matrix as translate, then y-flip, then page rotation. Taken in that
            // order, the box corner (LLX, URY) lands on the origin and y grows downwards. For a
            // 612×792 box at 0,0, the point (0,0) translates to (0,-792) and flips to (0,792).
            this.pageMatrix.Translate(-rectangle.LLX, -rectangle.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(zoomX, -zoomY), true);
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            // Either option key switches on viewer mode. The surface bounds are moved to the
            // origin while keeping their width and height.
            if (options.ContainsKey("FlateDecodeImplementation") || options.ContainsKey("IsViewer#Internal"))
            {
                this.isViewerRendering = true;
                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                // With a tile renderer, its own rendering matrix for the box and rotation replaces
                // the matrix built above.
                if (tileRenderer != null)
                {
                    this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY, this.page.Rotation);
                }

            }

            // A stop requested before this call skips rendering, and renderer is not stored.
            if (this.isStopped == false)
            {
                this.renderer = renderer;
                this.RenderPageContent(renderer, sizeX, sizeY, settings, options);
            }
        }


        /// <summary>
        /// Renders one annotation on its own. The annotation's /Rect, not the page box, defines the
        /// page matrix. Without a /Rect array nothing is drawn, although renderer has already been
        /// stored.
        /// </summary>
        internal void ConnectContext(PdfAnnotation annotation, TreeNodeTable renderer, double sizeX, double sizeY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            this.renderer = renderer;

            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null)
            {
                // Reads the four /Rect numbers in order as LLX, LLY, URX, URY. The translation
                // below uses LLX and URY exactly as read.
                PdfStandardRectangle rectangle1 = new PdfStandardRectangle(rect.GetElementAsNumber(0), rect.GetElementAsNumber(1), rect.GetElementAsNumber(2), rect.GetElementAsNumber(3));

                this.pageMatrix = new PdfMatrix();
                double zoomX = 1;
                double zoomY = 1;
                this.pageMatrix.Translate(-rectangle1.LLX, -rectangle1.URY);
                this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(zoomX, -zoomY), true);
                this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                if (options.ContainsKey("FlateDecodeImplementation") || options.ContainsKey("IsViewer#Internal"))
                {
                    this.isViewerRendering = true;
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // checkState is passed through unchanged to RenderAnnotation, where -1 means "use
                // the widget's own checked state".
                this.BatchBuildFunction(annotation, renderer, sizeX, sizeY, settings, options, checkState);
            }
        }

        /// <summary>
        /// Requests cancellation. It sets isStopped for the loops in this class and calls Stop on
        /// every parser currently listed in processors, including nested form parsers.
        /// </summary>
        internal void ToggleDrive()
        {
            this.isStopped = true;
            for (int i = 0; i < this.processors.Count; i++)
            {
                this.processors[i].Stop();
            }
        }

        /// <summary>
        /// Renders the page content and its annotations.
        /// </summary>
        /// <param name="renderer">The graphic renderer.</param>
        /// <param name="settings">The renderer settings.</param>
        /// <param name="options">The rendering options.</param>
        private void RenderPageContent(TreeNodeTable renderer, double sizeX, double sizeY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // Copies the settings that nested parsers created later by RenderForm and
            // HandlePattern will need into fields. This must happen before any parsing.
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.settingsDictionary = settings.ClearIcon;
            this.fontSubstitution = settings.FontSubstitution;
            this.objectCache = settings.ClearPane;
            // This reassignment counts only the FlateDecodeImplementation key, so the
            // IsViewer#Internal key alone does not keep viewer mode on from here on.
            this.isViewerRendering = options.ContainsKey("FlateDecodeImplementation");

            this.errorHandling = settings.ErrorHandling;

            PdfStandardRectangle pageBox = this.page.CropBox;
            if (pageBox == null)
            {
                pageBox = this.page.MediaBox;
            }

            // A new decoder context is built for each render. Each flag is true when its option
            // key is present, whatever the key's value.
            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = options.ContainsKey(Network.RemoveMethod(30431));
            this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("FlateDecodeImplementation");
            this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(Network.RemoveMethod(30464));
            this.imageDecoderContext.DecodeToBgra = options.ContainsKey(Network.RemoveMethod(30501));
            this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(Network.RemoveMethod(30526));
            this.imageDecoderContext.Force32BitImages = options.ContainsKey(Network.RemoveMethod(30565));

            // /Contents may be an array of streams or a single stream. The array case is handled
            // first.
            PdfCosArray contentsArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream decodedStream = null;
            if (contentsArray != null)
            {
                // The streams of the array are joined into one buffer wrapped in q … Q, so any
                // graphics state left unbalanced by the page content is restored at the end. A
                // space after each stream keeps the last token of one stream from running into the
                // first token of the next.
                decodedStream = new PdfBlockStream();
                decodedStream.WriteByte((byte)'q');
                decodedStream.WriteByte((byte)'\n');

                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // A stop request between streams abandons the page before parsing starts.
                    if (this.isStopped)
                    {
                        return;
                    }
                    PdfCosStream stream = contentsArray[i] as PdfCosStream;
                    // Array entries that are not streams are skipped silently.
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(decodedStream);
                        decodedStream.WriteByte((byte)' ');
                    }
                }

                decodedStream.WriteByte((byte)'Q');
                decodedStream.WriteByte((byte)'\n');

                // ClearLine receives the assembled stream together with the page box.
                PdfPageRenderer.ClearLine(decodedStream, pageBox);
            }
            else
            {
                PdfCosStream cosStreamContents = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (cosStreamContents != null)
                {
                    // A single stream's own decoded stream is used directly and a newline is
                    // appended to it, so that stream object is modified rather than copied into a
                    // new buffer.
                    decodedStream = cosStreamContents.DecodedStream;
                    decodedStream.WriteByte((byte)'\n');
                    PdfPageRenderer.ClearLine(decodedStream, pageBox);
                }
            }

            if (this.isStopped)
            {
                return;
            }

            // Parsing runs in concurrent mode if the renderer is a RegistryStack, the settings
            // mark a viewer context, or a positive thread count is configured.
            this.concurrentRendering = (renderer is RegistryStack || settings.IsViewerContext || settings.RenderThreadCount > 0);

            this.threadCount = settings.RenderThreadCount;

            // A count of 0 becomes 1. Negative values are kept as they are.
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                // The parser is constructed even when there is no page content, because the
                // annotation loop below uses it to evaluate optional content.
                AssemblyProvider state = new AssemblyProvider(this.objectCache, this.pageNumber, this.renderingLog, this.buffer, settings.LayerRenderTarget, settings.ClearIcon, this.concurrentRendering, this.threadCount);

                if (decodedStream != null)
                {

                    // The stream position is rewound because the writes above left it at the end.
                    decodedStream.Position = 0;

                    state.categoryMap = this.fontSubstitution;
                    state.DisconnectTextFile = this.imageDecoderContext;
                    state.Context = this.page;
                    state.ExtractBuilder = this.errorHandling;

                    // The parser is registered before parsing so ToggleDrive can stop it
                    // mid-parse. Events are attached before ParseContent, so every operator
                    // reaches the Handle* methods.
                    this.processors.Add(state);

                    this.AttachEvents(state);

                    state.ParseContent(decodedStream, true, true);


                    // Handlers are detached after parsing so this parser no longer calls back into
                    // the instance.
                    this.DetachEvents(state);

                    this.processors.Remove(state);
                }

                // The text, image and graphics switches are saved because annotations are always
                // drawn with all three on. The finally block restores them even if an annotation
                // throws.
                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // Annotations are drawn only when settings.Data is null. Otherwise only the page
                // content is rendered.
                if (settings.Data == null)
                {
                    settings.RenderText = true;
                    settings.RenderImages = true;
                    settings.RenderGraphics = true;

                    try
                    {
                    for (int i = 0; i < this.page.Annotations.Count; i++)
                    {
                        if (this.isStopped)
                        {
                            return;
                        }
                        bool render = true;
                        // An annotation with an /OC dictionary is drawn only if the parser's
                        // AttachBuilder accepts it for the configured layer render target.
                        PdfCosDictionary annotationOptionalContentCosDictionary = this.page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (annotationOptionalContentCosDictionary != null)
                        {
                            render = state.AttachBuilder(annotationOptionalContentCosDictionary, settings.LayerRenderTarget);
                        }

                        if (render)
                        {

                            // Widgets are skipped when their visibility is Hidden or when form
                            // fields are turned off. Other annotation types are skipped when
                            // annotations are turned off or the annotation is flagged Hidden or
                            // Invisible.
                            if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((this.page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                                    continue;
                                if (!settings.RenderFormFields)
                                    continue;
                            }
                            else
                            {
                                if (settings.RenderAnnotations == false || this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
                                {
                                    continue;
                                }
                            }

                            // -1 makes check boxes and radio buttons use their stored checked
                            // state.
                            this.RenderAnnotation(this.page.Annotations[i], -1);
                        }
                    }

                    }
                    finally
                    {
                        settings.RenderText = renderText;
                        settings.RenderImages = renderImages;
                        settings.RenderGraphics = renderGraphics;
                    }
                }

                // Called after the page content and the annotation loop finish without an
                // exception. Early returns on stop skip it.
                renderer.CleanProcess();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under both
                // IgnoreProblemsAndRenderAsMuchAsPossible and ThrowExceptionForAnyErrors. Under
                // any other mode it is swallowed without a log entry.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreProblemsAndRenderAsMuchAsPossible || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
                // swallowed without a log entry.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception exception)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors. Otherwise
                // it is recorded in renderingLog as a generic error for this page, and rendering
                // ends.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingLog.Add(error);
            }
        }

        /// <summary>
        /// Renders a single annotation after the same setup RenderPageContent performs, without
        /// page content. checkState selects a check widget's appearance: -1 stored state, 1
        /// checked, anything else unchecked.
        /// </summary>
        internal void BatchBuildFunction(MivaFen.Annotations.PdfAnnotation annotation, TreeNodeTable renderer, double sizeX, double sizeY, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.settingsDictionary = settings.ClearIcon;
            this.fontSubstitution = settings.FontSubstitution;
            this.objectCache = settings.ClearPane;
            this.isViewerRendering = options.ContainsKey("FlateDecodeImplementation");

            this.errorHandling = settings.ErrorHandling;

            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = options.ContainsKey(Network.RemoveMethod(30431));
            this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("FlateDecodeImplementation");
            this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(Network.RemoveMethod(30464));
            this.imageDecoderContext.DecodeToBgra = options.ContainsKey(Network.RemoveMethod(30501));
            this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(Network.RemoveMethod(30526));
            this.imageDecoderContext.Force32BitImages = options.ContainsKey(Network.RemoveMethod(30565));


            // The stop check runs after the fields are filled, so a stopped instance still keeps
            // the new settings.
            if (this.isStopped)
            {
                return;
            }

            this.concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is RegistryStack);

            this.threadCount = settings.RenderThreadCount;

            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                AssemblyProvider state = new AssemblyProvider(this.objectCache, this.pageNumber, this.renderingLog, this.buffer, settings.LayerRenderTarget, settings.ClearIcon, this.concurrentRendering, this.threadCount);

                // RenderAnnotation creates its own nested parser through RenderForm.
                this.RenderAnnotation(annotation, checkState);

                renderer.CleanProcess();
            }
            catch (PdfInvalidPageContentException)
            {
                // Uses the same rethrow-or-log policy as RenderPageContent, so a single annotation
                // fails the same way a full page would.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.IgnoreProblemsAndRenderAsMuchAsPossible || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
            catch (Exception exception)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingLog.Add(error);
            }
        }

        /// <summary>
        /// Finds the annotation's normal appearance stream and maps that form's bounding box onto
        /// the annotation's /Rect, then draws it through RenderForm.
        /// </summary>
        private void RenderAnnotation(MivaFen.Annotations.PdfAnnotation annotation, int checkState)
        {
            PdfCosStream stream = null;
            PdfCheckWidget widget = annotation as PdfCheckWidget;
            if (widget != null)
            {
                // Picks the check-widget appearance. With checkState -1 the widget's Checked
                // property decides; with 1 the checked appearance is used; with 0 or any other
                // value the unchecked appearance is used.
                PdfAnnotationAppearance appearance = (checkState == -1 ? widget.Checked : checkState == 1) ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;

                if (appearance != null)
                {
                    stream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // A missing appearance is generated only for annotations that are not check widgets
            // and have a positive visual rectangle. A check widget without an appearance stream
            // draws nothing.
            if (stream == null && widget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                    if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                        {
                            stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }

                    }
                }

            }

            if (stream != null)
            {
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double left = rect.GetElementAsNumber(0);
                    double bottom = rect.GetElementAsNumber(1);
                    double right = rect.GetElementAsNumber(2);
                    double top = rect.GetElementAsNumber(3);

                    // /Rect corners may come in any order, so they are swapped into left ≤ right
                    // and bottom ≤ top. For example, [100 200 50 150] becomes left 50, bottom 150,
                    // right 100, top 200.
                    if (right < left)
                    {
                        double s = right;
                        right = left;
                        left = s;
                    }

                    if (top < bottom)
                    {
                        double s = top;
                        top = bottom;
                        bottom = s;
                    }


                    double destWidth = right - left;
                    double destHeight = top - bottom;

                    PdfCosArray BBox = (stream as PdfCosDictionary)[PdfNames.BBox] as PdfCosArray;
                    if (BBox != null)
                    {
                        // Appearances whose target width or height is 0, or 65535 or more, are not
                        // drawn.
                        if (destWidth != 0 && destHeight != 0)
                        {
                            if (destWidth < 65535 && destHeight < 65535)
                            {

                                double[] bBox = new double[] { BBox.GetElementAsNumber(0), BBox.GetElementAsNumber(1), BBox.GetElementAsNumber(2), BBox.GetElementAsNumber(3) };

                                // The bounding box corners are normalised the same way as /Rect,
                                // so the widths below are never negative.
                                if (bBox[2] < bBox[0])
                                {
                                    double s1 = bBox[2];
                                    bBox[2] = bBox[0];
                                    bBox[0] = s1;
                                }
                                if (bBox[3] < bBox[1])
                                {
                                    double s1 = bBox[3];
                                    bBox[3] = bBox[1];
                                    bBox[1] = s1;
                                }

                                PdfCosArray matrix = (stream as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;
                                // The bounding box is passed to MethodInfo.FreeBuilder together
                                // with the form's /Matrix, or a new default PdfMatrix when /Matrix
                                // is absent, before the scales are derived.
                                MethodInfo.FreeBuilder(matrix != null ? MethodInfo.QuoteTeltanex(matrix) : new PdfMatrix(), bBox);

                                // Scales map the bounding box onto the rectangle, and a zero-width
                                // or zero-height box gives scale 0. For example, with bBox [10 10
                                // 110 60] and rect left 200, bottom 300, right 300, top 400: zoomX
                                // = 100/100 = 1, zoomY = 100/50 = 2, offsetX = 200 − 10 = 190,
                                // offsetY = 300 − 20 = 280. So (10,10) maps to (200,300) and
                                // (110,60) to (300,400).
                                double zoomX = bBox[2] == bBox[0] ? 0 : destWidth / (bBox[2] - bBox[0]);
                                double zoomY = bBox[3] == bBox[1] ? 0 : destHeight / (bBox[3] - bBox[1]);

                                double offsetX = left - bBox[0] * zoomX;
                                double offsetY = bottom - bBox[1] * zoomY;

                                // The appearance is drawn from a fresh graphics state whose CTM is
                                // only this placement matrix.
                                PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
                                graphicsState.CTM = new PdfMatrix(zoomX, 0, 0, zoomY, offsetX, offsetY);

                                this.RenderForm(stream, graphicsState, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes each of the parser's fourteen events to its handler. sessionLength goes to
        /// RenderForm and childFilter to HandlePattern, which is how nested forms and patterns
        /// recurse into new parsers.
        /// </summary>
        private void AttachEvents(AssemblyProvider processor)
        {
            processor.queryList += this.HandleSaveGraphicsState;
            processor.wrapperInitialized += this.HandleRestoreGraphicsState;
            processor.childVersion += this.HandleUpdateGraphicsState;
            processor.nodeList += this.HandleStrokePath;
            processor.firstHandler += this.HandleFillPath;
            processor.syncObjectSet += this.HandleFillStrokePath;
            processor.activeOutput += this.HandleClipPath;
            processor.userDataCache += this.HandleShading;
            processor.keywordsCollection += this.HandleSoftMask;
            processor.messageEnabled += this.HandleImage;
            processor.lastValues += this.HandleImageMask;
            processor.sessionLength += this.RenderForm;
            processor.childFilter += this.HandlePattern;
            processor.previousLine += this.HandleText;
        }

        /// <summary>
        /// Removes exactly the subscriptions AttachEvents adds. Every caller pairs the two around
        /// one parse.
        /// </summary>
        private void DetachEvents(AssemblyProvider processor)
        {
            processor.queryList -= this.HandleSaveGraphicsState;
            processor.wrapperInitialized -= this.HandleRestoreGraphicsState;
            processor.childVersion -= this.HandleUpdateGraphicsState;
            processor.nodeList -= this.HandleStrokePath;
            processor.firstHandler -= this.HandleFillPath;
            processor.syncObjectSet -= this.HandleFillStrokePath;
            processor.activeOutput -= this.HandleClipPath;
            processor.userDataCache -= this.HandleShading;
            processor.keywordsCollection -= this.HandleSoftMask;
            processor.messageEnabled -= this.HandleImage;
            processor.lastValues -= this.HandleImageMask;
            processor.sessionLength -= this.RenderForm;
            processor.childFilter -= this.HandlePattern;
            processor.previousLine -= this.HandleText;
        }

        /// <summary>
        /// Processes the save graphics state event.
        /// </summary>
        private void HandleSaveGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            // The matching restore handler calls renderer.ToggleDrive. The pattern branches of the
            // stroke and fill handlers and RenderForm call this same pair around their own work.
            this.renderer.ConnectContext(graphicsState);
        }

        /// <summary>
        /// Processes the restore graphics state event.
        /// </summary>
        private void HandleRestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            this.renderer.ToggleDrive(graphicsState);
        }

        /// <summary>
        /// Forwards graphics state changes to the renderer's PublishFunction.
        /// </summary>
        private void HandleUpdateGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            this.renderer.PublishFunction(graphicsState);
        }

        /// <summary>
        /// Processes the Stroke event.
        /// </summary>
        private void HandleStrokePath(ExtensibleGraphicPath paths, PdfRenderingGraphicsState graphicsState, bool clip)
        {
            // Nothing is stroked when the stroke colour space is null.
            if (graphicsState.StrokeColorSpace != null)
            {
                // Pattern strokes are only special-cased when a StrokePattern is set. A Pattern
                // colour space with no pattern falls through to the ordinary stroke call below.
                if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (graphicsState.StrokePattern != null)
                    {
                        if (graphicsState.StrokePattern.Shading != null)
                        {
                            // A shading pattern calls save, hands the path to ClearIcon, paints
                            // the shading with ClearPath, decrements ClipDepth and restores. The
                            // ClipDepth decrement falls between the paint and the restore.
                            this.renderer.ConnectContext(graphicsState);
                            this.renderer.ClearIcon(paths, graphicsState);
                            this.renderer.ClearPath(graphicsState.StrokePattern.Shading, graphicsState, false, true);

                            graphicsState.ClipDepth--;

                            this.renderer.ToggleDrive(graphicsState);
                        }
                        else
                        {
                            // A tiling pattern follows the same bracket, but paints through
                            // CloseEditor with the page matrix instead of ClearPath.
                            this.renderer.ConnectContext(graphicsState);
                            this.renderer.ClearIcon(paths, graphicsState);
                            this.renderer.CloseEditor(paths, graphicsState, this.pageMatrix, true);

                            graphicsState.ClipDepth--;

                            this.renderer.ToggleDrive(graphicsState);
                        }

                        // Returning here keeps a pattern stroke from also being drawn as a plain
                        // stroke.
                        return;
                    }
                }

                this.renderer.BatchBuildFunction(paths, graphicsState, clip);
            }
        }

        /// <summary>
        /// Processes the Fill event.
        /// </summary>
        private void HandleFillPath(ExtensibleGraphicPath paths, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool useEvenOddRule)
        {
            // Mirrors HandleStrokePath for fills: a null fill colour space draws nothing, and a
            // pattern goes through save, ClearPane, paint, ClipDepth decrement and restore.
            // fillMode and the even-odd flag are passed on to ClearPane and to the shading or
            // pattern paint.
            if (graphicsState.FillColorSpace != null)
            {
                if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (graphicsState.FillPattern != null)
                    {
                        if (graphicsState.FillPattern.Shading != null)
                        {
                            this.renderer.ConnectContext(graphicsState);
                            this.renderer.ClearPane(paths, graphicsState, fillMode, useEvenOddRule);
                            this.renderer.ClearPath(graphicsState.FillPattern.Shading, graphicsState, useEvenOddRule, false);

                            graphicsState.ClipDepth -= 1;

                            this.renderer.ToggleDrive(graphicsState);
                        }
                        else
                        {
                            this.renderer.ConnectContext(graphicsState);
                            this.renderer.ClearPane(paths, graphicsState, fillMode, useEvenOddRule);
                            this.renderer.CloseEditor(paths, graphicsState, this.pageMatrix, useEvenOddRule);

                            graphicsState.ClipDepth -= 1;

                            this.renderer.ToggleDrive(graphicsState);
                        }

                        return;
                    }
                }

                // Non-pattern fills go straight to BuildGroup with the same path, state and fill
                // rule.
                this.renderer.BuildGroup(paths, graphicsState, fillMode, useEvenOddRule);
            }
        }
        /// <summary>
        /// Processes the FillStroke event.
        /// </summary>
        private void HandleFillStrokePath(ExtensibleGraphicPath paths, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool useEvenOddRule)
        {
            // The fill is drawn first, so the stroke is painted on top of it.
            this.HandleFillPath(paths, graphicsState, fillMode, useEvenOddRule);

            double originalMiterLimit = graphicsState.MiterLimit;
            // With a zero line width, MiterLimit is set to 0 only for the stroke call. It is then
            // put back, so the shared graphics state is unchanged afterwards.
            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = 0;
            }

            this.HandleStrokePath(paths, graphicsState, useEvenOddRule);

            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = originalMiterLimit;
            }
        }

        /// <summary>
        /// Processes the Clip event.
        /// </summary>
        private void HandleClipPath(ExtensibleGraphicPath paths, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool useEvenOdd)
        {
            // DetachVector is called on the path before it is handed to ClearPane. HandleText also
            // calls it after each glyph outline is added.
            paths.DetachVector();
            this.renderer.ClearPane(paths, graphicsState, fillMode, useEvenOdd);
        }

        /// <summary>
        /// Processes the shading event.
        /// </summary>
        private void HandleShading(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingGraphicsState graphicsState)
        {
            // Shading events paint with ClearPath, passing true and false for the two flags. The
            // shading-pattern fill branch passes the even-odd flag and false, and the stroke
            // branch passes false and true.
            this.renderer.ClearPath(shading, graphicsState, true, false);
        }

        /// <summary>
        /// Processes an image event.
        /// </summary>
        private void HandleImage(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            // Images go to QuoteVector and image masks to DeployDirectory. The graphics state
            // supplies their placement and colour.
            this.renderer.QuoteVector(image, graphicsState);
        }

        /// <summary>
        /// Processes an image event.
        /// </summary>
        private void HandleImageMask(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            this.renderer.DeployDirectory(image, graphicsState);
        }

        /// <summary>
        /// Renders a form.
        /// </summary>
        /// <param name="formContentsStream">Specifies the form content stream.</param>
        /// <param name="graphicsState">Specifies the graphics state.</param>
        /// <param name="clip">Specifies a value that indicates whether content clipped by form BBox if set to <c>true</c>.</param>
        private void RenderForm(PdfCosStream formContentsStream, PdfRenderingGraphicsState graphicsState, bool clip)
        {
            // Works on a copy of the caller's CTM, so the form's /Matrix is multiplied into the
            // copy and the caller's matrix object is not changed.
            PdfMatrix ctm = new PdfMatrix(graphicsState.CTM);
            PdfFormXObject form = new PdfFormXObject(formContentsStream);

            PdfMatrix formMatrix = form.Matrix;
            if (formMatrix != null)
            {
                ctm.Multiply(formMatrix, false);
            }

            // The form is parsed with a copied graphics state carrying the combined CTM, Attach
            // set to true and the CheckDevice value. The caller's state is passed to
            // EndTransparencyGroup afterwards.
            PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
            state.Attach = true;
            state.CTM = ctm;
            state.CheckDevice = "QueryCondition";

            PdfCosArray boundingBox = (formContentsStream as PdfCosDictionary)[PdfNames.BBox] as PdfCosArray;
            if (boundingBox != null)
            {
                double[] bbox = NodeFactory.RemoveMethod(boundingBox);
                // A bounding box of exactly (32768, 32768, −32768, −32768) makes the form draw
                // nothing.
                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    return;
                }

                if (bbox.Length >= 4)
                {
                    // The form's bounding box becomes a path, used below as a clip around the
                    // form's content.
                    ExtensibleGraphicPath bboxClipPath = new MemoryProvider(bbox);
                    // In non-viewer rendering, bbox goes through FreeBuilder with the combined CTM
                    // at most once. The first branch covers a non-Normal blend mode or a soft
                    // mask. The second covers a transparency group with a Normal blend and no soft
                    // mask. The two conditions are mutually exclusive.
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.DetachProcess != null)
                    {
                        if (!this.isViewerRendering)
                        {
                            MethodInfo.FreeBuilder(ctm, bbox);
                        }
                    }

                    PdfTransparencyGroup tGroup = form.TransparencyGroup as PdfTransparencyGroup;
                    if (tGroup != null)
                    {
                        if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.DetachProcess == null && !this.isViewerRendering)
                        {
                            MethodInfo.FreeBuilder(ctm, bbox);
                        }

                        // The transparency group is opened before the save and closed after the
                        // restore, so it wraps the clipped form content.
                        this.BeginTransparencyGroup(bbox, state, tGroup);
                    }

                    this.HandleSaveGraphicsState(state);
                    // ctm is re-read from the state after the save handler runs.
                    ctm = state.CTM;

                    // The bounding box clip is always non-zero winding.
                    this.HandleClipPath(bboxClipPath, state, PdfFillMode.NonZero, false);

                    // The nested parser starts from the form's state and shares this instance's
                    // cache, buffer, log, layer target and thread settings. Its content context is
                    // a new PdfFormXObject over the same stream.
                    AssemblyProvider processor = new AssemblyProvider(state, this.objectCache, this.pageNumber, this.renderingLog, this.buffer, this.layerRenderTarget, this.settingsDictionary, this.concurrentRendering, this.threadCount);

                    processor.ExtractBuilder = this.errorHandling;
                    processor.categoryMap = this.fontSubstitution;
                    processor.Context = new PdfFormXObject(formContentsStream);
                    processor.DisconnectTextFile = this.imageDecoderContext;
                    
                    // The nested parser is registered and wired like the page parser, so
                    // ToggleDrive can stop it and its operators reach the same handlers, including
                    // RenderForm again for forms inside forms.
                    this.processors.Add(processor);
                    this.AttachEvents(processor);
                    try
                    {
                        processor.ParseContent(formContentsStream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Uses the same policy as the page: invalid content is rethrown under
                        // IgnoreProblemsAndRenderAsMuchAsPossible or ThrowExceptionForAnyErrors
                        // and swallowed otherwise. When it is swallowed, the steps below still
                        // run.
                        if (this.errorHandling == PdfRenderingErrorHandling.IgnoreProblemsAndRenderAsMuchAsPossible || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    // HandleEndParsing runs before the handlers are detached, so any events it
                    // raises still reach this instance.
                    processor.HandleEndParsing();

                    this.DetachEvents(processor);
                    this.processors.Remove(processor);

                    // The restore matches the save above, so the form's clip and state changes end
                    // with the form.
                    this.HandleRestoreGraphicsState(state);

                    if (tGroup != null)
                    {
                        this.EndTransparencyGroup(graphicsState, tGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the soft mask of the graphics state, if any.
        /// </summary>
        /// <param name="graphicsState">The graphics state.</param>
        private void HandleSoftMask(PdfRenderingGraphicsState graphicsState)
        {
            // Soft-mask setup runs only when the state has a soft mask. IncreaseTemplate at the
            // end runs in every case.
            if (graphicsState.DetachProcess != null)
            {
                PdfCosArray bBox = graphicsState.DetachProcess.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
                double[] bbox = NodeFactory.RemoveMethod(bBox);

                // sctm is the CTM combined with the mask's own /Matrix. ctm keeps the original
                // matrix object so it can be put back after SaveTreeNode.
                PdfMatrix sctm = new PdfMatrix(graphicsState.CTM);
                PdfMatrix ctm = graphicsState.CTM;

                if (graphicsState.DetachProcess.Mask.Matrix != null)
                {
                    sctm.Multiply(graphicsState.DetachProcess.Mask.Matrix, false);
                }
                // Outside viewer mode, the mask's bounding box is passed to FreeBuilder first with
                // sctm and then with the page matrix. In viewer mode the box is left alone and the
                // CTM is switched to sctm for the SaveTreeNode call.
                if (!this.isViewerRendering)
                {
                    MethodInfo.FreeBuilder(sctm, bbox);
                    MethodInfo.FreeBuilder(this.pageMatrix, bbox);
                }
                else
                {
                    graphicsState.CTM = sctm;
                }

                this.renderer.SaveTreeNode(bbox, graphicsState);
                graphicsState.CTM = ctm;

                // The mask form is drawn with no soft mask, Normal blend and full alpha. This
                // keeps the mask from applying itself or being faded by the state it belongs to.
                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
                state.DetachProcess = null;
                state.BlendMode = PdfBlendMode.Normal;
                state.FillAlpha = 1;
                state.StrokeAlpha = 1;

                // The mask's transparency group is cleared only for the RenderForm call and put
                // back right after.
                PdfGroupXObject group = graphicsState.DetachProcess.Mask.TransparencyGroup;
                graphicsState.DetachProcess.Mask.TransparencyGroup = null;

                this.RenderForm(graphicsState.DetachProcess.Mask.CosDictionary as PdfCosStream, state, false);
                graphicsState.DetachProcess.Mask.TransparencyGroup = group;

                // SearchIcon runs after the mask content has been drawn, and IncreaseTemplate runs
                // last in every case.
                this.renderer.SearchIcon(graphicsState);
            }
            this.renderer.IncreaseTemplate(graphicsState);
        }

        /// <summary>
        /// Starts rendering a tiling pattern cell.
        /// </summary>
        private void BeginPattern(MivaFen.Rendering.Core.GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            // Opens a tiling pattern cell on the renderer. EndPattern closes it, and HandlePattern
            // calls the two around parsing the cell content.
            this.renderer.ExtractToolbar(pattern, graphicsState);
        }

        /// <summary>
        /// Ends rendering a tiling pattern cell.
        /// </summary>
        private void EndPattern(MivaFen.Rendering.Core.GraphicPattern pattern)
        {
            this.renderer.EnableComponent(pattern);
        }



        /// <summary>
        /// Builds a renderer pattern from a tiling pattern dictionary, drawing its cell content
        /// between BeginPattern and EndPattern. It then installs the pattern as the state's stroke
        /// or fill pattern. Dictionaries whose PatternType is not 1 (a missing PatternType counts
        /// as 1) are ignored.
        /// </summary>
        private void HandlePattern(PdfCosDictionary pattern, PdfRenderingGraphicsState graphicsState, bool strokingColorSpace)
        {
            //should be tiling pattern dict
            if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // PaintType 1, or a missing PaintType, gives a coloured pattern. Any other value
                // gives an uncoloured one.
                int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

                MivaFen.Rendering.Core.GraphicPattern rPattern = new MivaFen.Rendering.Core.GraphicPattern();

                // Missing /XStep or /YStep becomes 0.
                rPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                rPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Without /Matrix, the six values {1,0,0,1,0,0} are used.
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray mtrx = pattern[PdfNames.Matrix] as PdfCosArray;
                if (mtrx != null)
                {
                    matrix = NodeFactory.RemoveMethod(mtrx);
                }
                rPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // The cell is parsed with a fresh state whose CTM is just the pattern matrix, not
                // the CTM of the content that uses the pattern.
                PdfRenderingGraphicsState stubState = new PdfRenderingGraphicsState();
                stubState.CTM = new PdfMatrix(rPattern.Matrix);
                PdfCosArray bb = pattern[PdfNames.BBox] as PdfCosArray;

                PdfPatternColorSpace patternColorSpace;
                double[] overridenColor;
                if (bb != null)
                {
                    double[] bbox = NodeFactory.RemoveMethod(bb);
                    // The cell is drawn only when /BBox exists with at least four numbers.
                    // Otherwise the pattern is still installed below, without cell content or a
                    // Bbox.
                    if (bbox.Length >= 4)
                    {
                        rPattern.Bbox = bbox;
                        BeginPattern(rPattern, stubState);

                        // The cell parser always uses the AllContent layer target. It is not added
                        // to processors, so ToggleDrive does not reach it.
                        AssemblyProvider processorStub = new AssemblyProvider(stubState, this.objectCache, this.pageNumber, this.renderingLog, this.buffer, PdfLayerRenderTarget.AllContent, this.settingsDictionary, this.concurrentRendering, this.threadCount);
                        processorStub.Context = tilingPattern.PatternContainer;
                        processorStub.DisconnectTextFile = this.imageDecoderContext;
                        processorStub.ExtractBuilder = this.errorHandling;

                        this.AttachEvents(processorStub);

                        processorStub.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
                        this.DetachEvents(processorStub);

                        this.EndPattern(rPattern);
                    }
                }

                // The pattern becomes the stroke or fill pattern depending on which colour
                // operator triggered the event. The current colour of that side is kept for
                // uncoloured patterns.
                if (strokingColorSpace)
                {
                    overridenColor = graphicsState.StrokeColor;
                    graphicsState.StrokePattern = rPattern;
                    patternColorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    overridenColor = graphicsState.FillColor;
                    graphicsState.FillPattern = rPattern;
                    patternColorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
                }

                // For PaintType 2, the colour to paint with comes from the base colour space named
                // second in the pattern colour space array. Only DeviceRGB, DeviceCMYK and
                // DeviceGray are recognised, and other base spaces leave ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace alternateColorSpace = null;

                    PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;
                    if (csArray != null)
                    {
                        if (csArray.Length > 1)
                        {
                            PdfCosName csType = csArray[1] as PdfCosName;
                            if (csType != null)
                            {
                                switch (csType.Value)
                                {
                                    case "DeviceRGB":
                                        {
                                            alternateColorSpace = new PdfRgbColorSpace();
                                            break;
                                        }
                                    case "DeviceCMYK":
                                        {
                                            alternateColorSpace = new PdfCmykColorSpace();
                                            break;
                                        }
                                    case "DeviceGray":
                                        {
                                            alternateColorSpace = new PdfGrayColorSpace();
                                            break;
                                        }
                                }


                                if (alternateColorSpace != null)
                                {
                                    byte[] rgbCol = new byte[3];
                                    alternateColorSpace.ConvertToRgb(overridenColor, 0, rgbCol, 0);
                                    // Packs the converted colour as opaque ARGB. For example, RGB
                                    // (255, 128, 0) gives 0xFF000000 + 0xFF0000 + 0x8000 + 0 =
                                    // 0xFFFF8000.
                                    rPattern.ArgbFill = unchecked((int)0xff000000) + (rgbCol[0] << 16) + (rgbCol[1] << 8) + rgbCol[2];
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Turns a text-showing event into drawing. For one font type it hands off to
        /// RenderGlyphStreams. Otherwise it builds all glyph outlines into textPath and paints them
        /// according to the text rendering mode.
        /// </summary>
        private void HandleText(PdfRenderingGraphicsState graphicsState)
        {

            if (graphicsState.ViewIcon.ClearIcon.RemoveVector.SplitReference == ToolboxInfo.wrapperInstance)
            {
                this.RenderGlyphStreams(graphicsState);

            }

            else
            {
                PdfMatrix matrix = null;

                // textPath is cleared on each call, so it holds only this event's glyphs.
                this.textPath.FreeQueue();

                int renderPoint = 0;
                for (int i = 0; i < graphicsState.ViewDockingPane.Count; i++)
                {

                    // Each glyph uses the text matrix with its translation replaced by the glyph's
                    // own position.
                    matrix = new PdfMatrix(graphicsState.CloneTemplate);
                    matrix.TX = graphicsState.ViewDockingPane[i].X;
                    matrix.TY = graphicsState.ViewDockingPane[i].Y;
                    if (graphicsState.ViewDockingPane[i].VectorGlyph != null)
                    {
                        for (int k = 0; k < graphicsState.ViewDockingPane[i].VectorGlyph.RemoveMethod.Count; k++)
                        {
                            // renderPoint records the point count before the glyph outline is
                            // appended. It is then passed with the glyph matrix to RemoveVector,
                            // so that call is given the index where this glyph's points begin.
                            this.textPath.DisableVector(matrix.TX, matrix.TY);
                            renderPoint = this.textPath.PointsCount;
                            this.textPath.CleanDevice(graphicsState.ViewDockingPane[i].VectorGlyph.RemoveMethod[k]);
                            this.textPath.RemoveVector(matrix, renderPoint);
                            this.textPath.DetachVector();
                        }
                    }
                }

                this.textPath.InsertServer();

                // A clip collected by earlier ClipText events is applied, then cleared, before the
                // next text that is not ClipText.
                if (graphicsState.TextRenderingMode != PdfTextRenderingMode.ClipText)
                {
                    if (graphicsState.ChangePackage != null)
                    {
                        this.HandleClipPath(graphicsState.ChangePackage, graphicsState, PdfFillMode.NonZero, false);
                        graphicsState.ChangePackage = null;
                    }
                }

                //  rendering text render mode

                switch (graphicsState.TextRenderingMode)
                {
                    // Text is filled non-zero with the even-odd flag set to true. The Clip modes
                    // paint first and then clip with the same path.
                    case PdfTextRenderingMode.Fill:
                        {
                            this.HandleFillPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            break;
                        }
                    case PdfTextRenderingMode.Stroke:
                        {
                            this.HandleStrokePath(this.textPath, graphicsState, true);
                            break;
                        }
                    case PdfTextRenderingMode.FillStroke:
                        {
                            this.HandleFillPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            this.HandleStrokePath(this.textPath, graphicsState, true);
                            break;
                        }
                    case PdfTextRenderingMode.Clip:
                        {
                            this.HandleFillPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);

                            this.HandleClipPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            break;
                        }
                    case PdfTextRenderingMode.StrokeClip:
                        {
                            this.HandleStrokePath(this.textPath, graphicsState, true);
                            this.HandleClipPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            break;
                        }
                    case PdfTextRenderingMode.FillStrokeClip:
                        {
                            this.HandleFillPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            this.HandleStrokePath(this.textPath, graphicsState, true);
                            this.HandleClipPath(this.textPath, graphicsState, PdfFillMode.NonZero, true);
                            break;
                        }
                    case PdfTextRenderingMode.ClipText:
                        {
                            // ClipText draws nothing. It collects the outlines in ChangePackage,
                            // creating it from textPath on the first event and appending to it on
                            // later ones, until non-ClipText text applies it.
                            if (graphicsState.ChangePackage != null)
                            {
                                graphicsState.ChangePackage.CleanDevice(this.textPath);
                            }
                            else
                            {
                                graphicsState.ChangePackage = new ExtensibleGraphicPath(this.textPath);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Draws each glyph of a font that supplies glyph content streams. Each stream is wrapped
        /// in a small form with its own bounding box, matrix and resources, and drawn through
        /// RenderForm.
        /// </summary>
        private void RenderGlyphStreams(PdfRenderingGraphicsState state)
        {
            PdfMatrix matrix = null;

            DomainService gdef = state.ViewIcon.ClearIcon.RemoveVector as DomainService;

            // A font without /Resources is given the page's /Resources. This writes into the font
            // dictionary, so the value persists for later text.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
            // Stroke colour and colour space are set to the fill values, so glyph procedures that
            // stroke use the text fill colour.
            glyphState.StrokeColor = state.FillColor;
            glyphState.StrokeColorSpace = state.FillColorSpace;

            double[] info = new double[3];
            for (int i = 0; i < glyphState.ViewDockingPane.Count; i++)
            {
                matrix = new PdfMatrix(glyphState.CloneTemplate);
                matrix.TX = glyphState.ViewDockingPane[i].X;
                matrix.TY = glyphState.ViewDockingPane[i].Y;

                // The CTM is reset from the text state for every glyph before the glyph's text
                // matrix is multiplied in, so positions do not accumulate.
                glyphState.CTM.UpdateFrom(state.CTM);
                glyphState.CTM.Multiply(matrix);

                PdfMatrix ddMatrix = gdef.ClearMethod;
                PdfStream ss = gdef.ProcessSolution(glyphState.ViewDockingPane[i].GlyphIndex);

                if (ss != null)
                {
                    // first get overall glyph width and possible rendering bounds
                    bool hasMetrics = glyphState.ViewIcon.ChangeBookmark(glyphState.ViewDockingPane[i].GlyphIndex, info);
                    // A width of 0 becomes 10. The form bounding box is a square of ±10 × width,
                    // so width 0 gives [-100 -100 100 100] and width 500 gives [-5000 -5000 5000
                    // 5000].
                    if (info[2] == 0)
                    {
                        info[2] = 10;
                    }

                    // The glyph stream is rewound and its bytes are copied into a new stream
                    // object, so the glyph's original stream gets no BBox, Matrix or Resources
                    // entries.
                    ss.Position = 0;
                    byte[] bb = new byte[ss.Length];
                    int bytesRead = ss.Read(bb, 0, bb.Length);

                    PdfCosStream stream = new PdfCosStream();
                    stream.Stream = bb;
                    PdfCosArray box = new PdfCosArray();
                    box.Add(new PdfCosNumber(-info[2] * 10));
                    box.Add(new PdfCosNumber(-info[2] * 10));
                    box.Add(new PdfCosNumber(info[2] * 10));
                    box.Add(new PdfCosNumber(info[2] * 10));
                    stream[PdfNames.BBox] = box;

                    // The font's matrix from ClearMethod becomes the form's /Matrix, and
                    // RenderForm multiplies it into the glyph CTM.
                    PdfCosArray mtx = new PdfCosArray();
                    mtx.Add(new PdfCosNumber(ddMatrix.M11));
                    mtx.Add(new PdfCosNumber(ddMatrix.M12));
                    mtx.Add(new PdfCosNumber(ddMatrix.M21));
                    mtx.Add(new PdfCosNumber(ddMatrix.M22));
                    mtx.Add(new PdfCosNumber(ddMatrix.TX));
                    mtx.Add(new PdfCosNumber(ddMatrix.TY));
                    stream[PdfNames.Matrix] = mtx;

                    //  set the actual glyph resources dictionary
                    stream[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];

                    this.RenderForm(stream, glyphState, true);

                }
            }
        }

        /// <summary>
        /// FreeBuilder is applied with the page matrix to a copy of the bounding box. The renderer
        /// receives both the untouched box and the converted copy.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup tGroup)
        {
            double[] localbbox = new double[bbox.Length];
            System.Array.Copy(bbox, localbbox, bbox.Length);
            MethodInfo.FreeBuilder(this.pageMatrix, localbbox);

            this.renderer.ViewTemplate(bbox, localbbox, graphicsState, tGroup);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup. RenderForm calls it after restoring
        /// the form's graphics state.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup tGroup)
        {
            this.renderer.SelectComponent(graphicsState, tGroup);
        }

    }
}
