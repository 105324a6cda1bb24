/*
 * Renders one PDF page, or a single annotation, by feeding content streams to NodeLayout parsers
 * and forwarding every drawing event they raise to a FormLoader listener. RebuildDomain builds the
 * page-to-device matrix and then calls Render, which joins the page's content streams, parses them
 * and then draws the visible annotations. The public RemoveDisk draws a single annotation
 * appearance through RebuildXmlFile. Parsers are wired to this helper's handlers by CopyMemory and
 * released by ClearPlugin, and nested forms, soft masks, tiling patterns and glyph procedures each
 * start their own parser sharing one buffer, the copied settings and the error list. FindSolution
 * may be called at any time to set a stop flag and stop every parser still registered as running.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Imaging;
using MivaFen.Rendering.Core;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Every handler forwards to m_pageRenderingListener without a null check, so RebuildDomain or
    /// the public RemoveDisk must assign the listener before any parser raises an event.
    /// </summary>
    internal class FileHelper
    {
        /// <summary>
        /// Reused path that ExtractControl clears and refills with glyph outlines on every text
        /// event, so its contents are only meaningful during that call.
        /// </summary>
        private ExtensibleGraphicPath m_path;
        /// <summary>
        /// Set by Render or RebuildXmlFile and copied into every nested parser, so forms, masks and
        /// patterns use the same threading choice as the page.
        /// </summary>
        private bool m_useThreads;
        /// <summary>
        /// Never zero once set, because a RenderThreadCount of 0 is raised to 1.
        /// </summary>
        private int m_threadCount;
        /// <summary>
        /// A single 1,048,576-byte array allocated in the constructor and handed to every
        /// NodeLayout this helper creates, nested ones included.
        /// </summary>
        private byte[] m_buffer;
        /// <summary>
        /// When true, group and soft-mask bounding boxes are not passed through
        /// TreeNodeList.RegisterNetwork here, and soft-mask handling swaps the CTM temporarily
        /// instead.
        /// </summary>
        private bool m_nextGenEngine;
        private PdfPage m_page;
        private int m_pageIndex;
        /// <summary>
        /// The caller's list, kept by reference: it is passed to every parser, and non-fatal
        /// failures caught here are appended to it as GenericError entries.
        /// </summary>
        private List<PdfRenderingError> m_errors;
        private PdfRenderingErrorHandling m_renderingErrorHandling;
        /// <summary>
        /// Page-to-device matrix built in RebuildDomain; it is used when painting patterns and when
        /// mapping group and soft-mask boxes, so RebuildDomain has to run before Render for those
        /// paths.
        /// </summary>
        private PdfMatrix m_matrix;
        /// <summary>
        /// Receiver of every forwarded drawing call; it is set by RebuildDomain or the public
        /// RemoveDisk just before rendering starts.
        /// </summary>
        private FormLoader m_pageRenderingListener;
        /// <summary>
        /// Parsers currently parsing; each is added just before ParseContent and removed just
        /// after, which is what lets FindSolution reach the work in flight.
        /// </summary>
        private List<NodeLayout> m_nodeLayouts;
        private PdfImageDecoderContext m_imageDecoderContext;
        private PdfFontSubstitution m_fontSubstitution;
        /// <summary>
        /// These three values are copied out of the settings in Render and RebuildXmlFile so nested
        /// parsers can be built later from handlers that have no settings object.
        /// </summary>
        private Dictionary<long, object> m_showPages;
        private PdfLayerRenderTarget m_renderTarget;
        private PdfCosDictionary m_ocProperties;
        /// <summary>
        /// Set only by FindSolution and never cleared; once set, RebuildDomain skips rendering and
        /// Render and RebuildXmlFile return at their next check.
        /// </summary>
        private bool m_terminate;

        /// <summary>
        /// The rendering matrix and the listener stay unset here; they are filled in by
        /// RebuildDomain or RemoveDisk.
        /// </summary>
        internal FileHelper(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
        {
            m_page = page;
            m_nodeLayouts = new List<NodeLayout>();
            m_terminate = false;
            m_nextGenEngine = false;
            m_pageIndex = pageIndex;
            m_errors = errors;

            m_buffer = new byte[1048576];

            m_path = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Returns the page index passed to the constructor.
        /// </summary>
        internal int RegisterOptions
        {
            get
            {
                return m_pageIndex;
            }
        }

        #region methods

        /// <summary>
        /// Whole-page entry point. It picks the crop box, or the media box when there is none,
        /// builds m_matrix from it, switches to the next-gen path when either of two property keys
        /// is present, and then renders unless FindSolution has already run.
        /// </summary>
        internal void RebuildDomain(PdfTileRenderer tileRenderer, FormLoader node, double tileOriginX, double tileOriginY, PdfRendererSettings settings, Dictionary<string, string> properties)
        {
            PdfStandardRectangle rectt = m_page.CropBox;

            if (rectt == null)
            {
                rectt = m_page.MediaBox;
            }

            // The box is round-tripped through BoundingBox into a new PdfStandardRectangle, so the
            // lines below work on a new object rather than the page's own rectangle.
            BoundingBox rect = new BoundingBox(rectt.LLX, rectt.LLY, rectt.URX, rectt.URY);

            rectt = new PdfStandardRectangle(Convert.ToDouble(rect.X1), Convert.ToDouble(rect.Y1), Convert.ToDouble(rect.X2), Convert.ToDouble(rect.Y2));

            m_matrix = new PdfMatrix();
            double scaleFactorX = 1;
            double scaleFactorY = 1;
            // The translation moves the box's top-left corner (LLX, URY) to the origin and the
            // scale of (1, -1) flips y. For a box of 0 0 612 792 this maps the point (0, 792) to
            // (0, 0) and the point (0, 0) to (0, 792), and the page rotation is applied after
            // that.
            m_matrix.Translate(-rectt.LLX, -rectt.URY);
            m_matrix.Multiply(PdfMatrix.ScaledMatrix(scaleFactorX, -scaleFactorY), true);
            m_matrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);

            // Only the presence of the keys matters; their values are never read. Render repeats
            // the same test.
            if (properties.ContainsKey(OutlineScope.UnregisterTextFile(2199)) || properties.ContainsKey(OutlineScope.UnregisterTextFile(2224)))
            {
                m_nextGenEngine = true;

                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface's width and height but moves its origin to (0, 0).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // With a tile renderer, its GraphicRenderer supplies the matrix from the same
                    // box and rotation, and that matrix replaces the one built above.
                    m_matrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(rectt.LLX, rectt.LLY, rectt.URX, rectt.URY, m_page.Rotation);
                }
            }

            if (m_terminate == false)
            {
                // The listener must be stored before Render, because parser events raised during
                // parsing forward to it at once.
                m_pageRenderingListener = node;
                Render(node, tileOriginX, tileOriginY, settings, properties);
            }
        }

        /// <summary>
        /// Draws one annotation. Its pageIndex argument ends up as the appearance state in the
        /// private RemoveDisk, so -1 follows a checkbox's own Checked value.
        /// </summary>
        internal void RemoveDisk(PdfAnnotation annotation, FormLoader node, double tileOriginX, double tileOriginY, PdfRendererSettings settings, Dictionary<string, string> properties, int pageIndex)
        {
            m_pageRenderingListener = node;
            RebuildXmlFile(annotation, node, tileOriginX, tileOriginY, settings, properties, pageIndex);
        }

        /// <summary>
        /// Sets the stop flag and stops every parser currently in m_nodeLayouts. Parsers started
        /// afterwards by a render already in progress still see the flag at the next check.
        /// </summary>
        internal void FindSolution()
        {
            m_terminate = true;

            for (int index = 0; index < m_nodeLayouts.Count; index++)
            {
                m_nodeLayouts[index].Stop();
            }
        }

        #endregion

        /// <summary>
        /// Copies rendering options out of the settings, joins and parses the page content through
        /// one registered parser, then draws the annotations and finally notifies the listener.
        /// Errors are rethrown or recorded according to settings.ErrorHandling.
        /// </summary>
        private void Render(FormLoader listener, double tileOriginX, double tileOriginY, PdfRendererSettings settings, Dictionary<string, string> properties)
        {
            m_renderTarget = settings.LayerRenderTarget;
            m_ocProperties = settings.CloneMenu;
            m_fontSubstitution = settings.FontSubstitution;
            m_showPages = settings.ClearPlugin;
            m_nextGenEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2199)) || properties.ContainsKey(OutlineScope.UnregisterTextFile(2224));
            m_renderingErrorHandling = settings.ErrorHandling;

            PdfStandardRectangle rectt = m_page.CropBox;

            if (rectt == null)
            {
                rectt = m_page.MediaBox;
            }

            // Each decoder flag is on only if its property key exists; the dictionary values are
            // ignored.
            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = properties.ContainsKey(OutlineScope.UnregisterTextFile(2249));
            m_imageDecoderContext.DecodeForNextGenEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2199));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2282));
            m_imageDecoderContext.DecodeToBgra = properties.ContainsKey(OutlineScope.UnregisterTextFile(2319));
            m_imageDecoderContext.AlignStrideTo4Bytes = properties.ContainsKey(OutlineScope.UnregisterTextFile(2344));
            m_imageDecoderContext.Force32BitImages = properties.ContainsKey(OutlineScope.UnregisterTextFile(2383));

            // Contents can be an array of streams or a single stream; the array case is tried
            // first and the single-stream case is handled in the else branch.
            PdfCosArray contents = m_page.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream stream = null;

            if (contents != null)
            {
                stream = new PdfBlockStream();

                // Wrapping the joined streams in the q and Q operators saves the graphics state
                // before the page content and restores it after, so a state change left open by
                // the content is undone at the end.
                stream.WriteByte((byte)'q');
                stream.WriteByte((byte)'\n');

                for (int index = 0; index < contents.Length; index++)
                {
                    // A stop request while streams are still being gathered returns before
                    // anything is parsed or drawn.
                    if (m_terminate == true)
                    {
                        return;
                    }

                    PdfCosStream contentStream = contents[index] as PdfCosStream;

                    // Array entries that are not streams are skipped silently.
                    if (contentStream != null)
                    {
                        contentStream.DecodedStream.WriteTo(stream);
                        // The space keeps the last token of one stream from running into the first
                        // token of the next, since the page's streams are parsed as one sequence.
                        stream.WriteByte((byte)' ');
                    }
                }

                stream.WriteByte((byte)'Q');
                stream.WriteByte((byte)'\n');

                PdfPageRenderer.BuildNetwork(stream, rectt);
            }
            else
            {
                // Single-stream case: the decoded stream is used directly, with a newline appended
                // at its end before BuildNetwork.
                PdfCosStream contentStream = m_page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (contentStream != null)
                {
                    stream = contentStream.DecodedStream;

                    stream.WriteByte((byte)'\n');
                    PdfPageRenderer.BuildNetwork(stream, rectt);
                }
            }

            if (m_terminate == true)
            {
                return;
            }

            // Threads are used in a viewer context, when a thread count is requested, or when the
            // listener is a RegistryInfo.
            m_useThreads = settings.IsViewerContext || settings.RenderThreadCount > 0 || listener is RegistryInfo;
            m_threadCount = settings.RenderThreadCount;

            if (m_threadCount == 0)
            {
                m_threadCount = 1;
            }

            try
            {
                NodeLayout parser = new NodeLayout(m_showPages, m_pageIndex, m_errors, m_buffer, settings.LayerRenderTarget, settings.CloneMenu, m_useThreads, m_threadCount);

                if (stream != null)
                {
                    // Writing above left the stream positioned at its end, so it is rewound before
                    // parsing.
                    stream.Position = 0;
                    parser.dataCache = m_fontSubstitution;
                    parser.FindComponent = m_imageDecoderContext;
                    parser.Context = m_page;
                    parser.OpenEditor = m_renderingErrorHandling;

                    // Order matters: register for FindSolution, subscribe the handlers, parse,
                    // then unsubscribe and unregister. An exception from ParseContent skips the
                    // last two steps and goes to the catch blocks below.
                    m_nodeLayouts.Add(parser);
                    CopyMemory(parser);
                    parser.ParseContent(stream, true, true);
                    ClearPlugin(parser);
                    m_nodeLayouts.Remove(parser);
                }

                // The caller's text, image and graphics flags are saved, forced on while
                // annotations are drawn, and restored in the finally block, including on the early
                // return after a stop request.
                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {
                // Annotations are drawn only when settings.Data is null.
                if(settings.Data == null)
                {
                    for (int annotIndex = 0; annotIndex < m_page.Annotations.Count;annotIndex++)
                    {
                        if (m_terminate == true)
                        {
                            return;
                        }

                        bool renderAnnotation = true;

                        // An annotation with an OC dictionary is drawn only if the parser reports
                        // that group as visible for the layer render target.
                        PdfCosDictionary oc = m_page.Annotations[annotIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        if (oc != null)
                        {
                            renderAnnotation = parser.CopyActivity(oc, settings.LayerRenderTarget);
                        }

                        if (renderAnnotation == true)
                        {
                            // Form-field widgets are hidden by NoView visibility or by
                            // RenderFormFields being false. Other annotations are hidden by
                            // RenderAnnotations being false or by their Hidden or Invisible flags.
                            if (m_page.Annotations[annotIndex].Type == PdfAnnotationType.Widget)
                            {
                                PdfFieldWidget widget = m_page.Annotations[annotIndex] as PdfFieldWidget;

                                if (widget.Visibility == PdfFieldWidgetVisibility.NoView)
                                {
                                    continue;
                                }

                                if (settings.RenderFormFields == false)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (settings.RenderAnnotations == false || m_page.Annotations[annotIndex].Hidden == true || m_page.Annotations[annotIndex].Invisible == true)
                                {
                                    continue;
                                }
                            }

                            // State -1 makes a checkbox use its own Checked value to pick its
                            // appearance.
                            RemoveDisk(m_page.Annotations[annotIndex], -1);
                        }
                    }

                }
                }
                finally
                {
                    settings.RenderText = renderText;
                    settings.RenderImages = renderImages;
                    settings.RenderGraphics = renderGraphics;
                }

                // Called once after the page content and the annotations, and skipped when an
                // exception or a stop request leaves the try block early.
                listener.CopyMemory();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown when ErrorHandling is 0 or
                // ThrowExceptionForAnyErrors. Otherwise it is swallowed without adding an entry to
                // m_errors.
                if (settings.ErrorHandling == 0 || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only for ThrowExceptionForAnyErrors; otherwise it is
                // swallowed without adding an entry to m_errors.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown for ThrowExceptionForAnyErrors; otherwise its
                // message is recorded as a GenericError for this page and rendering ends quietly.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_errors.Add(error);
            }
        }

        /// <summary>
        /// Single-annotation path: it copies the same settings into fields as Render does, then
        /// draws the appearance through the private RemoveDisk and notifies the listener. It
        /// applies the same three-level exception policy as Render.
        /// </summary>
        internal void RebuildXmlFile(PdfAnnotation annotation, 
                                     FormLoader annotationListener, 
                                     double tileOriginX, 
                                     double tileOriginY, 
                                     PdfRendererSettings settings, 
                                     Dictionary<string, string> properties, 
                                     int pageIndex)
        {
            m_renderTarget = settings.LayerRenderTarget;
            m_ocProperties = settings.CloneMenu;
            m_fontSubstitution = settings.FontSubstitution;
            m_showPages = settings.ClearPlugin;
            // Unlike Render, only one of the two next-gen keys is tested here.
            m_nextGenEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2199));
            m_renderingErrorHandling = settings.ErrorHandling;

            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = properties.ContainsKey(OutlineScope.UnregisterTextFile(2249));
            m_imageDecoderContext.DecodeForNextGenEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2199));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = properties.ContainsKey(OutlineScope.UnregisterTextFile(2282));
            m_imageDecoderContext.DecodeToBgra = properties.ContainsKey(OutlineScope.UnregisterTextFile(2319));
            m_imageDecoderContext.AlignStrideTo4Bytes = properties.ContainsKey(OutlineScope.UnregisterTextFile(2344));
            m_imageDecoderContext.Force32BitImages = properties.ContainsKey(OutlineScope.UnregisterTextFile(2383));
            // A stop request returns before anything is drawn or the listener is notified.
            if (m_terminate == true)
            {
                return;
            }

            m_useThreads = settings.IsViewerContext || settings.RenderThreadCount > 0 || annotationListener is RegistryInfo;
            m_threadCount = settings.RenderThreadCount;

            if (m_threadCount == 0)
            {
                m_threadCount = 1;
            }

            try
            {
                NodeLayout parser = new NodeLayout(m_showPages, m_pageIndex, m_errors, m_buffer, settings.LayerRenderTarget, settings.CloneMenu, m_useThreads, m_threadCount);

                // pageIndex is passed as the appearance state. -1 follows the checkbox's Checked
                // value, 1 forces the checked appearance, and any other value selects the
                // unchecked one.
                RemoveDisk(annotation, pageIndex);

                annotationListener.CopyMemory();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == 0 || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
            catch (Exception ex)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_errors.Add(error);
            }
        }

        /// <summary>
        /// Picks the annotation's normal appearance stream, creating one when a non-checkbox
        /// annotation has none, then scales and translates that stream so its BBox fills the
        /// annotation's Rect. It draws the result through the nested-stream path.
        /// </summary>
        private void RemoveDisk(PdfAnnotation annotation, int state)
        {
            PdfCosStream stream = null;

            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;

            if (checkWidget != null)
            {
                // Example: state 1 gives the checked appearance, state 0 the unchecked one, and
                // state -1 uses checkWidget.Checked.
                bool isChecked = (state == -1) ? checkWidget.Checked : (state == 1);

                PdfAnnotationAppearance appearance = isChecked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

                if (appearance != null)
                {
                    stream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else
            {
                if (annotation.NormalAppearance != null)
                {
                    stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }

            // An appearance is generated only for non-checkbox annotations whose visual rectangle
            // has positive width and height. A checkbox without a stream for the chosen state is
            // not drawn.
            if (stream == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle rect = annotation.VisualRectangle;

                    if (rect.Width > 0 && rect.Height > 0)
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
                PdfCosArray annotationRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (annotationRect != null)
                {
                    double x = annotationRect.GetElementAsNumber(0);
                    double y = annotationRect.GetElementAsNumber(1);
                    double x2 = annotationRect.GetElementAsNumber(2);
                    double y2 = annotationRect.GetElementAsNumber(3);

                    // Rect corners may come in either order, so x and y are swapped when needed,
                    // leaving (x, y) as the lower-left corner and (x2, y2) as the upper-right
                    // corner.
                    if (x2 < x)
                    {
                        var temp = x2;
                        x2 = x;
                        x = temp;
                    }

                    if (y2 < y)
                    {
                        var temp = y2;
                        y2 = y;
                        y = temp;
                    }

                    double width = x2 - x;
                    double height = y2 - y;

                    PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;

                    // Drawing only happens when a BBox exists and the Rect width and height are
                    // both nonzero and below 65535.
                    if (bboxArray != null && width != 0 && height != 0 && width < 65535 && height < 65535)
                    {
                        double[] bbox = new double[4] { bboxArray.GetElementAsNumber(0), bboxArray.GetElementAsNumber(1), bboxArray.GetElementAsNumber(2), bboxArray.GetElementAsNumber(3) };

                        // The BBox corners are normalized the same way as the Rect corners.
                        if (bbox[2] < bbox[0])
                        {
                            var temp = bbox[2];
                            bbox[2] = bbox[0];
                            bbox[0] = temp;
                        }

                        if (bbox[3] < bbox[1])
                        {
                            var temp = bbox[3];
                            bbox[3] = bbox[1];
                            bbox[1] = temp;
                        }

                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;

                        // Without a Matrix entry an identity PdfMatrix is used, and the BBox is
                        // passed through TreeNodeList.RegisterNetwork with that matrix before the
                        // fit is computed.
                        PdfMatrix matrix = (matrixArray != null) ? TreeNodeList.AddImage(matrixArray) : new PdfMatrix();

                        TreeNodeList.RegisterNetwork(matrix, bbox);

                        // A degenerate BBox axis gives a scale of 0 instead of a division by zero.
                        // Example: Rect 100 200 300 250 with BBox 0 0 100 25 gives scale 2 and 2
                        // and translation 100 and 200, so the BBox corner (0, 0) lands at (100,
                        // 200) and (100, 25) lands at (300, 250).
                        double scaleX = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
                        double scaleY = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);
                        double transX = x - bbox[0] * scaleX;
                        double transY = y - bbox[1] * scaleY;

                        PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();

                        gs.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, transX, transY);
                        // Drawn with a fresh graphics state whose CTM is only this fit.
                        // OnNestedStreamStarted then multiplies in the stream's own Matrix.
                        OnNestedStreamStarted(stream, gs, false);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes this helper's fourteen handlers to the parser's events. ClearPlugin must
        /// remove exactly the same set, so add or remove a handler in both places.
        /// </summary>
        private void CopyMemory(NodeLayout parser)
        {
            parser.colorMap += OnSetFillColorSpaceOperatorExecuted;
            parser.nextFilter += OnSetStrokeColorSpaceOperatorExecuted;
            parser.optionsMap += OnSetRenderingIntentOperatorExecuted;
            parser.handlerPosition += OnStrokeOperatorExecuted;
            parser.currentReason += OnFillOperatorExecuted;
            parser.previousVersion += OnFillStrokeOperatorExecuted;
            parser.messageAvailable += OnSolidColorToDeviceSpaceConversionRequested;
            parser.timerPosition += OnPatternToDeviceSpaceConversionRequested;
            parser.userData += OnEndDrawingOperatorExecuted;
            parser.activeTimer += OnShadeOperatorExecuted;
            parser.windowSet += OnImageToDeviceSpaceConversionRequested;
            parser.captionLength += OnNestedStreamStarted;
            parser.dataDisposed += EnablePath;
            parser.wrapperID += ExtractControl;
        }

        /// <summary>
        /// Mirror of CopyMemory; it is called after parsing so the parser's events no longer reach
        /// this helper.
        /// </summary>
        private void ClearPlugin(NodeLayout parser)
        {
            parser.colorMap -= OnSetFillColorSpaceOperatorExecuted;
            parser.nextFilter -= OnSetStrokeColorSpaceOperatorExecuted;
            parser.optionsMap -= OnSetRenderingIntentOperatorExecuted;
            parser.handlerPosition -= OnStrokeOperatorExecuted;
            parser.currentReason -= OnFillOperatorExecuted;
            parser.previousVersion -= OnFillStrokeOperatorExecuted;
            parser.messageAvailable -= OnSolidColorToDeviceSpaceConversionRequested;
            parser.timerPosition -= OnPatternToDeviceSpaceConversionRequested;
            parser.userData -= OnEndDrawingOperatorExecuted;
            parser.activeTimer -= OnShadeOperatorExecuted;
            parser.windowSet -= OnImageToDeviceSpaceConversionRequested;
            parser.captionLength -= OnNestedStreamStarted;
            parser.dataDisposed -= EnablePath;
            parser.wrapperID -= ExtractControl;
        }

        /// <summary>
        /// Also called directly by OnNestedStreamStarted before a nested stream is parsed, paired
        /// with OnSetStrokeColorSpaceOperatorExecuted after it.
        /// </summary>
        private void OnSetFillColorSpaceOperatorExecuted(PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.CheckPartition(state);
        }

        private void OnSetStrokeColorSpaceOperatorExecuted(PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.EditDrive(state);
        }

        private void OnSetRenderingIntentOperatorExecuted(PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.AttachSolution(state);
        }

        /// <summary>
        /// Strokes the path. With a Pattern stroke colour space and a resolved pattern, the shading
        /// or tiling pattern is drawn between CheckPartition and EditDrive calls. A pattern colour
        /// space with no pattern, or any other colour space, falls back to a plain BuildNetwork
        /// stroke, and a null colour space draws nothing.
        /// </summary>
        private void OnStrokeOperatorExecuted(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool useDefaults)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.StrokePattern != null)
                    {
                        if (state.StrokePattern.Shading != null)
                        {
                            m_pageRenderingListener.CheckPartition(state);
                            m_pageRenderingListener.DisableDomain(path, state);
                            m_pageRenderingListener.BatchBuildPlugin(state.StrokePattern.Shading, state, false, true);
                            // ClipDepth is lowered by one before EditDrive. This is the same step
                            // the fill path takes after its NavigateMenu call.
                            state.ClipDepth--;
                            m_pageRenderingListener.EditDrive(state);
                        }
                        else
                        {
                            m_pageRenderingListener.CheckPartition(state);
                            m_pageRenderingListener.DisableDomain(path, state);
                            // The stroke path always passes true to RegisterOptions, whereas the
                            // fill path passes its useDefaults value.
                            m_pageRenderingListener.RegisterOptions(path, state, m_matrix, true);
                            state.ClipDepth--;
                            m_pageRenderingListener.EditDrive(state);
                        }
                    }
                    else
                    {
                        m_pageRenderingListener.BuildNetwork(path, state, useDefaults);
                    }
                }
                else
                {
                    m_pageRenderingListener.BuildNetwork(path, state, useDefaults);
                }
            }
        }

        /// <summary>
        /// Fills the path. It follows the same branching as the stroke handler but uses
        /// NavigateMenu and AllocateBuilder with the fill mode, and it reads the fill colour space
        /// and fill pattern.
        /// </summary>
        private void OnFillOperatorExecuted(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useDefaults)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.FillPattern != null)
                    {
                        if (state.FillPattern.Shading != null)
                        {
                            m_pageRenderingListener.CheckPartition(state);
                            m_pageRenderingListener.NavigateMenu(path, state, fillMode, useDefaults);
                            m_pageRenderingListener.BatchBuildPlugin(state.FillPattern.Shading, state, useDefaults, false);
                            state.ClipDepth = state.ClipDepth - 1;
                            m_pageRenderingListener.EditDrive(state);
                        }
                        else
                        {
                            m_pageRenderingListener.CheckPartition(state);
                            m_pageRenderingListener.NavigateMenu(path, state, fillMode, useDefaults);
                            m_pageRenderingListener.RegisterOptions(path, state, m_matrix, useDefaults);
                            state.ClipDepth = state.ClipDepth - 1;
                            m_pageRenderingListener.EditDrive(state);
                        }
                    }
                    else
                    {
                        m_pageRenderingListener.AllocateBuilder(path, state, fillMode, useDefaults);
                    }
                }
                else
                {
                    m_pageRenderingListener.AllocateBuilder(path, state, fillMode, useDefaults);
                }
            }
        }

        /// <summary>
        /// The fill is drawn first so the stroke lies on top of it. For a zero line width the miter
        /// limit is set to 0 only for the stroke and then restored, so the state leaves unchanged.
        /// </summary>
        private void OnFillStrokeOperatorExecuted(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useDefaults)
        {
            OnFillOperatorExecuted(path, state, fillMode, useDefaults);

            double miterLimit = state.MiterLimit;

            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }

            OnStrokeOperatorExecuted(path, state, useDefaults);

            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Resets the path through its own CheckPartition, then passes it to NavigateMenu. The text
        /// and nested-stream code use this call to apply a path as a clip.
        /// </summary>
        private void OnSolidColorToDeviceSpaceConversionRequested(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useDefaults)
        {
            path.CheckPartition();
            m_pageRenderingListener.NavigateMenu(path, state, fillMode, useDefaults);
        }

        private void OnPatternToDeviceSpaceConversionRequested(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.BatchBuildPlugin(shading, state, true, false);
        }

        private void OnShadeOperatorExecuted(GraphicImage image, PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.ShowControl(image, state);
        }

        private void OnImageToDeviceSpaceConversionRequested(GraphicImage image, PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.TestDomain(image, state);
        }

        /// <summary>
        /// Draws a form-like stream. It combines the caller's CTM with the form Matrix, clips to
        /// the BBox, brackets the content with the listener's begin and end calls (and group calls
        /// for a transparency group), then parses it with a new registered parser. The softMask
        /// argument is not read here.
        /// </summary>
        private void OnNestedStreamStarted(PdfCosStream stream, PdfRenderingGraphicsState state, bool softMask)
        {

            // Working on a copy leaves the caller's CTM unchanged.
            PdfMatrix ctm = new PdfMatrix(state.CTM);

            PdfFormXObject xObject = new PdfFormXObject(stream);

            PdfMatrix matrix = xObject.Matrix;

            if (matrix != null)
            {
                ctm.Multiply(matrix, false);
            }

            // The nested graphics state is a copy of the caller's, so changes made during the
            // nested parse do not leak back out.
            PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState(state);

            gs.RebuildDevice = true;
            gs.CTM = ctm;

            gs.CopyVector = OutlineScope.UnregisterTextFile(2416);

            PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;

            if (bboxArray != null)
            {
                double[] bbox = ConfigStack.UnregisterTextFile(bboxArray);

                // When the array holds exactly these four values, the stream is skipped before any
                // listener call.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    // null bbox
                    return;
                }

                if (bbox.Length >= 4)
                {
                    ExtensibleGraphicPath clipPath = new DriveType(bbox);

                    // Outside the next-gen engine, the bbox goes through RegisterNetwork with the
                    // CTM at most once. That happens here for a non-Compatible blend or a soft
                    // mask, and below for a group drawn with a Compatible blend and no mask,
                    // because the two conditions cannot both hold.
                    if (state.BlendMode != PdfBlendMode.Compatible || state.EnableServer != null)
                    {
                        if (m_nextGenEngine == false)
                        {
                            TreeNodeList.RegisterNetwork(ctm, bbox);
                        }
                    }
                    PdfTransparencyGroup group = xObject.TransparencyGroup as PdfTransparencyGroup;

                    if (group != null)
                    {
                        if (state.BlendMode == PdfBlendMode.Compatible && state.EnableServer == null && m_nextGenEngine == false)
                        {
                            TreeNodeList.RegisterNetwork(ctm, bbox);
                        }

                        // Group setup goes to the listener before the begin call and the clip, and
                        // GenerateAspect ends the group after EditDrive.
                        RegisterActivity(bbox, gs, group);
                    }

                    OnSetFillColorSpaceOperatorExecuted(gs);
                    ctm = gs.CTM;

                    // The BBox path becomes the clip for everything the nested parser draws.
                    OnSolidColorToDeviceSpaceConversionRequested(clipPath, gs, PdfFillMode.Default, false);

                    // The nested parser gets the copied settings fields, so it needs no access to
                    // the original settings object.
                    NodeLayout parser = new NodeLayout(gs, m_showPages, m_pageIndex, m_errors, m_buffer, m_renderTarget, m_ocProperties, m_useThreads, m_threadCount);
                    parser.OpenEditor = m_renderingErrorHandling;
                    parser.dataCache = m_fontSubstitution;
                    parser.Context = new PdfFormXObject(stream);
                    parser.FindComponent = m_imageDecoderContext;
                    m_nodeLayouts.Add(parser);
                    CopyMemory(parser);

                    try
                    {
                        parser.ParseContent(stream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Invalid content in a nested stream is rethrown under the same rule as in
                        // Render. Otherwise parsing ends early and the code below still runs to
                        // close the bracket.
                        if (m_renderingErrorHandling == 0 || m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing runs even after a swallowed content error. ClearPlugin and
                    // removal from m_nodeLayouts follow it.
                    parser.HandleEndParsing();

                    ClearPlugin(parser);

                    m_nodeLayouts.Remove(parser);

                    OnSetStrokeColorSpaceOperatorExecuted(gs);

                    if (group != null)
                    {
                        GenerateAspect(state, group);
                    }
                }
            }
        }

        /// <summary>
        /// Runs at the end of a drawing operation. When a soft mask is active, its content is
        /// rendered inside listener calls that set up and finish the mask. FindSolution on the
        /// listener is called in every case.
        /// </summary>
        private void OnEndDrawingOperatorExecuted(PdfRenderingGraphicsState state)
        {
            if (state.EnableServer != null)
            {
                PdfCosArray bboxArray = state.EnableServer.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
                double[] bbox = ConfigStack.UnregisterTextFile(bboxArray);

                PdfMatrix matrix = new PdfMatrix(state.CTM);
                PdfMatrix ctm = state.CTM;

                if (state.EnableServer.Mask.Matrix != null)
                {
                    matrix.Multiply(state.EnableServer.Mask.Matrix, false);
                }

                // The mask BBox is mapped by the CTM combined with the mask Matrix. The classic
                // engine transforms the box itself, then also by the page matrix. The next-gen
                // engine leaves the box as it is and installs the combined matrix as the CTM for
                // the listener call.
                if (m_nextGenEngine == false)
                {
                    TreeNodeList.RegisterNetwork(matrix, bbox);
                    TreeNodeList.RegisterNetwork(m_matrix, bbox);
                }
                else
                {
                    state.CTM = matrix;
                }

                m_pageRenderingListener.RebuildDomain(bbox, state);

                // Restores the CTM that the next-gen branch may have replaced, before the mask
                // content is drawn.
                state.CTM = ctm; 

                // The mask content is drawn with no soft mask, a Compatible blend and full
                // opacity, so it is not masked by itself or made partly transparent.
                PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState(state);
                gs.EnableServer = null;
                gs.BlendMode = PdfBlendMode.Compatible;
                gs.FillAlpha = 1.0;
                gs.StrokeAlpha = 1.0;

                PdfGroupXObject xObject = state.EnableServer.Mask.TransparencyGroup;

                // The mask's TransparencyGroup is cleared only for the nested call and restored
                // right after, so the mask object is left as it was found.
                state.EnableServer.Mask.TransparencyGroup = null;
                OnNestedStreamStarted(state.EnableServer.Mask.CosDictionary as PdfCosStream, gs, false);
                state.EnableServer.Mask.TransparencyGroup = xObject;

                m_pageRenderingListener.RemoveDisk(state);
            }

            m_pageRenderingListener.FindSolution(state);
        }

        /// <summary>
        /// Called from EnablePath just before a tiling pattern's content is parsed.
        /// </summary>
        private void OnPatternStarted(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            m_pageRenderingListener.NavigatePane(pattern, state);
        }

        /// <summary>
        /// Called from EnablePath just after a tiling pattern's content is parsed.
        /// </summary>
        private void OnPatternCompleted(GraphicPattern pattern)
        {
            m_pageRenderingListener.UpdateDirectory(pattern);
        }

        /// <summary>
        /// Builds a GraphicPattern for a tiling pattern (PatternType 1, the default when the key is
        /// absent), parses its cell content inside OnPatternStarted and OnPatternCompleted calls,
        /// and attaches the pattern to the stroke or fill side of the state. Other pattern types
        /// are ignored here.
        /// </summary>
        private void EnablePath(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke)
        {
            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1)
            {
                PdfTilingPattern pdfPattern = null;

                // A PaintType of 1, or a missing PaintType, gives a coloured pattern; any other
                // value gives an uncoloured one.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                if (paintType == 1)
                {
                    pdfPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    pdfPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                pdfPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern pattern = new GraphicPattern();

                // Missing XStep or YStep becomes 0.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] identity = new double[6] { 1, 0, 0, 1, 0, 0 };

                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    // Without a Matrix entry the identity values above remain.
                    identity = ConfigStack.UnregisterTextFile(matrixArray);
                }

                pattern.Matrix = new PdfMatrix(identity[0], identity[1], identity[2], identity[3], identity[4], identity[5]);

                PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
                // The cell content is parsed with the pattern matrix as its only transformation,
                // not with the page CTM.
                gs.CTM = new PdfMatrix(pattern.Matrix);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

                PdfPatternColorSpace state2;
                double[] patternColor;

                // The cell content is parsed only when the BBox has at least four numbers. The
                // pattern is still attached to the state without it, but its Bbox is left unset.
                if (bboxArray != null)
                {
                    double[] bbox = ConfigStack.UnregisterTextFile(bboxArray);

                    if (bbox.Length >= 4)
                    {
                        pattern.Bbox = bbox;
                        OnPatternStarted(pattern, gs);
                        // Pattern cells are parsed with AllContent as the layer target instead of
                        // the copied m_renderTarget.
                        NodeLayout parser = new NodeLayout(gs, m_showPages, m_pageIndex, m_errors, m_buffer, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, 
                                                           m_ocProperties, m_useThreads, m_threadCount);
                        parser.Context = pdfPattern.PatternContainer;
                        parser.FindComponent = m_imageDecoderContext;
                        parser.OpenEditor = m_renderingErrorHandling;
                        CopyMemory(parser);
                        parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
                        ClearPlugin(parser);
                        OnPatternCompleted(pattern);
                    }
                }
                // stroke selects which colour, pattern slot and pattern colour space are used.
                if (stroke == true)
                {
                    patternColor = state.StrokeColor;

                    state.StrokePattern = pattern;
                    state2 = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    patternColor = state.FillColor;

                    state.FillPattern = pattern;
                    state2 = state.FillColorSpace as PdfPatternColorSpace;
                }

                // An uncoloured pattern takes its colour from the current colour values
                // interpreted in the base colour space. That space is named by the second element
                // of the pattern colour-space array, and only three names are matched, selecting
                // RGB, CMYK or gray.
                if (paintType == 2) // uncolored tiling/shading pattern
                {
                    PdfColorSpace aboveColorSpace = null;

                    PdfCosArray aboveColorSpaceArray = state2.CosObject as PdfCosArray;

                    if (aboveColorSpaceArray != null && aboveColorSpaceArray.Length > 1 )
                    {
                        PdfCosName name = aboveColorSpaceArray[1] as PdfCosName;

                        if (name != null)
                        {
                            string temp = name.Value;

                            if (temp == OutlineScope.UnregisterTextFile(2443))
                                aboveColorSpace = new PdfRgbColorSpace();
                            else if (temp == OutlineScope.UnregisterTextFile(2464))
                                aboveColorSpace = new PdfCmykColorSpace();
                            else if (temp == OutlineScope.UnregisterTextFile(2487))
                                aboveColorSpace = new PdfGrayColorSpace();
                        }

                        if (aboveColorSpace != null)
                        {
                            byte[] rgbData = new byte[3];
                            aboveColorSpace.ConvertToRgb(patternColor, 0, rgbData, 0);
                            // The RGB bytes are packed as opaque ARGB. Example: 255, 128, 0 gives
                            // 0xFFFF8000. This exceeds int.MaxValue, so the unchecked cast yields
                            // a negative int.
                            pattern.ArgbFill = unchecked((int)(0xFF000000 + (rgbData[0] << 16) + (rgbData[1] << 8) + rgbData[2]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a run of glyphs from the state's ViewContext. Fonts matched by the ExtractVector
        /// test go through DeployDevice. The others have each glyph's vector outline placed into
        /// m_path and then filled, stroked and/or clipped according to TextRenderingMode.
        /// </summary>
        private void ExtractControl(PdfRenderingGraphicsState state)
        {
            if (state.DeployServer.CloneMenu.AttachSolution.ExtractVector == PathService.timerDisposed)
            {
                DeployDevice(state);
            }
            else
            {
                PdfMatrix matrix = null;

                // m_path is shared across calls, so it is reset before any glyph is added.
                m_path.DisableDomain();
                int pathPoint = 0;

                for (int glyphIndex = 0; glyphIndex < state.ViewContext.Count; glyphIndex++)
                {
                    // Each glyph gets its own copy of DisconnectEditor with the translation
                    // replaced by the glyph position.
                    matrix = new PdfMatrix(state.DisconnectEditor);
                    matrix.TX = state.ViewContext[glyphIndex].X;
                    matrix.TY = state.ViewContext[glyphIndex].Y;

                    if (state.ViewContext[glyphIndex].VectorGlyph != null)
                    {
                        for (int pathIndex = 0; pathIndex < state.ViewContext[glyphIndex].VectorGlyph.UnregisterTextFile.Count; pathIndex++)
                        {
                            m_path.RegisterOptions(matrix.TX, matrix.TY);

                            // The point count is taken before the glyph outline is appended, and
                            // it is passed with the glyph matrix to AttachSolution.
                            pathPoint = m_path.PointsCount;

                            m_path.DeletePlugin(state.ViewContext[glyphIndex].VectorGlyph.UnregisterTextFile[pathIndex]);

                            m_path.AttachSolution(matrix, pathPoint);

                            m_path.CheckPartition();
                        }
                    }
                }

                m_path.TestDomain();

                // For any visible mode, a clip left by earlier Clip-mode text is applied first and
                // then cleared.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.FormatCommand != null)
                    {
                        OnSolidColorToDeviceSpaceConversionRequested(state.FormatCommand, state, PdfFillMode.Default, false);
                        state.FormatCommand = null;
                    }
                }

                // Fill always runs before stroke, and the clip modes apply the same glyph path as
                // a clip after drawing.
                switch (state.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        OnFillOperatorExecuted(m_path, state, PdfFillMode.Default, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        OnStrokeOperatorExecuted(m_path, state, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        OnFillOperatorExecuted(m_path, state, PdfFillMode.Default, true);
                        OnStrokeOperatorExecuted(m_path, state, true);
                        break;
                    case PdfTextRenderingMode.FillClip:
                        OnFillOperatorExecuted(m_path, state, PdfFillMode.Default, true);
                        OnSolidColorToDeviceSpaceConversionRequested(m_path, state, PdfFillMode.Default, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        OnStrokeOperatorExecuted(m_path, state, true);
                        OnSolidColorToDeviceSpaceConversionRequested(m_path, state, PdfFillMode.Default, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        OnFillOperatorExecuted(m_path, state, PdfFillMode.Default, true);
                        OnStrokeOperatorExecuted(m_path, state, true);
                        OnSolidColorToDeviceSpaceConversionRequested(m_path, state, PdfFillMode.Default, true);
                        break;
                    // Clip-only text draws nothing. Its outline is merged into, or starts, the
                    // pending FormatCommand path, which is applied when later text is shown in a
                    // visible mode.
                    case PdfTextRenderingMode.Clip:
                        if (state.FormatCommand != null)
                        {
                            state.FormatCommand.DeletePlugin(m_path);
                        }
                        else
                        {
                            state.FormatCommand = new ExtensibleGraphicPath(m_path);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws glyphs whose shapes are content streams from the FunctionManager. Each glyph
        /// stream is wrapped in a new PdfCosStream with a synthetic square BBox, the font's
        /// DetachTeltanex matrix and resources, then drawn through OnNestedStreamStarted.
        /// </summary>
        private void DeployDevice(PdfRenderingGraphicsState state)
        {
            PdfMatrix matrix = null;

            FunctionManager t3Font = state.DeployServer.CloneMenu.AttachSolution as FunctionManager;

            // A font without its own Resources borrows the page's Resources, which are then
            // attached to every glyph stream below.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = m_page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState(state);
            // Stroke colour and colour space are copied from the fill, so glyph content that
            // strokes uses the text fill colour.
            gs.StrokeColor = state.FillColor;
            gs.StrokeColorSpace = state.FillColorSpace;

            // Filled by PublishProcess for each glyph; only element 2 is read afterwards.
            double[] bbox = new double[3];

            for (int glyphIndex = 0; glyphIndex < gs.ViewContext.Count; glyphIndex++)
            {
                matrix = new PdfMatrix(gs.DisconnectEditor);
                matrix.TX = gs.ViewContext[glyphIndex].X;
                matrix.TY = gs.ViewContext[glyphIndex].Y;


                // The CTM is rebuilt from the caller's CTM for every glyph, so one glyph's
                // placement does not carry into the next.
                gs.CTM.UpdateFrom(state.CTM);
                gs.CTM.Multiply(matrix);

                PdfMatrix msm = t3Font.DetachTeltanex;

                PdfStream charStream = t3Font.ResolveIcon(gs.ViewContext[glyphIndex].GlyphIndex);

                if (charStream != null)
                {
                    bool yes = gs.DeployServer.PublishProcess(gs.ViewContext[glyphIndex].GlyphIndex, bbox);

                    // A zero value becomes 10, so the BBox below is never empty.
                    if (bbox[2] == 0)
                    {
                        bbox[2] = 10;
                    }

                    // The glyph stream is rewound and copied whole into a byte array for the new
                    // stream.
                    charStream.Position = 0;

                    byte[] data = new byte[charStream.Length];

                    int read = charStream.Read(data, 0, data.Length);

                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.Stream = data;

                    // A square centered on the origin with half-side ten times bbox[2]. Example:
                    // bbox[2] of 10 gives -100 -100 100 100.
                    PdfCosArray bboxArray = new PdfCosArray();
                    bboxArray.Add(new PdfCosNumber(-bbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-bbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(bbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(bbox[2] * 10));
                    cosStream[PdfNames.BBox] = bboxArray;

                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(msm.M11));
                    matrixArray.Add(new PdfCosNumber(msm.M12));
                    matrixArray.Add(new PdfCosNumber(msm.M21));
                    matrixArray.Add(new PdfCosNumber(msm.M22));
                    matrixArray.Add(new PdfCosNumber(msm.TX));
                    matrixArray.Add(new PdfCosNumber(msm.TY));
                    cosStream[PdfNames.Matrix] = matrixArray;

                    cosStream[PdfNames.Resources] = gs.FontDictionary[PdfNames.Resources];

                    // softMask is true here, though OnNestedStreamStarted does not read it.
                    OnNestedStreamStarted(cosStream, gs, true);
                }
            }
        }

        /// <summary>
        /// The bbox is copied before the copy is transformed with the page matrix. The listener
        /// therefore receives both the original values and the transformed ones.
        /// </summary>
        private void RegisterActivity(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            double[] bbox2 = new double[bbox.Length];
            System.Array.Copy(bbox, bbox2, bbox.Length);
            TreeNodeList.RegisterNetwork(m_matrix, bbox2);

            m_pageRenderingListener.TestProcess(bbox, bbox2, state, group);
        }

        /// <summary>
        /// Ends the transparency group that RegisterActivity set up; OnNestedStreamStarted calls it
        /// after the group's content is parsed.
        /// </summary>
        private void GenerateAspect(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            m_pageRenderingListener.RebuildXmlFile(state, group);
        }

    }
}
