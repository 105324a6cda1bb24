/*
 * Draws one PDF page, or one annotation on it, onto an AssemblyTable surface by parsing content
 * streams with MemoryOptions parsers and turning each parser event into calls on that surface.
 * OrderDevice and ReplaceDockingPane build the page matrix and then pass control to RenderPage or
 * DisposeSolution. Those two copy the settings into fields, set up the image decoder context and
 * start drawing. Nested form XObjects, soft masks, tiling patterns and Type 3 glyphs come back
 * into the same handlers through new parsers, so they all share the fields, the reused text path
 * and the 1 MB buffer. ProcessDialog can end a render early by stopping every parser in the active
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One instance belongs to one page and its index and keeps the state that the parser handlers
    /// read while a render is running. That state includes the surface, the matrices, the decoder
    /// context and the list of active parsers.
    /// </summary>
    internal class DeviceLayout
    {
        /// <summary>
        /// Path reused by DrawText to collect the glyph outlines of each text-showing call.
        /// </summary>
        private ExtensibleGraphicPath _pipeline;
        private bool _useExtendedParser;
        private int _processCounts;
        /// <summary>
        /// Passed to every MemoryOptions parser this instance creates, so the page parser and all
        /// nested parsers share one array.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// When false, the bounding boxes for blend modes, soft masks, transparency groups and
        /// masks are mapped here through ImageAttribute.NavigateMethod. When true, that mapping is
        /// skipped, and for soft masks the CTM is switched instead.
        /// </summary>
        private bool _usePalazzo;
        private PdfPage _page;
        private int _pageIndex;
        private List<PdfRenderingError> _renderingErrors;
        private PdfRenderingErrorHandling _renderingErrorBehaviour;
        /// <summary>
        /// Maps the visible box to device space. StrokePath and FillPath hand it to DisableGroup,
        /// and soft masks and transparency groups map their boxes through it.
        /// </summary>
        private PdfMatrix _pageMatrix;
        /// <summary>
        /// Must be set before any parser runs, because every handler below calls it with no null
        /// check.
        /// </summary>
        private AssemblyTable _renderSurface;
        /// <summary>
        /// Lists each parser while it is parsing, so ProcessDialog can stop nested form parsers as
        /// well as the page parser.
        /// </summary>
        private List<MemoryOptions> _activeContentStreamParsers;
        private PdfImageDecoderContext _decoderContext;
        private PdfFontSubstitution _fontSubstitution;
        private Dictionary<long, object> _usAdded;
        private PdfLayerRenderTarget _layerRenderTarget;
        private PdfCosDictionary _layerSwitches;
        /// <summary>
        /// Set only by ProcessDialog and never cleared, so once an instance is stopped it draws
        /// nothing more.
        /// </summary>
        private bool _isStopped;

        /// <summary>
        /// The renderingErrors list belongs to the caller. Generic rendering errors are appended to
        /// it, each tagged with pageIndex.
        /// </summary>
        internal DeviceLayout(PdfPage page, int pageIndex, List<PdfRenderingError> renderingErrors)
        {
            _page = page;
            _activeContentStreamParsers = new List<MemoryOptions>();
            _isStopped = false;
            _usePalazzo = false;
            _pageIndex = pageIndex;
            _renderingErrors = renderingErrors;
            // 1 * 1024 * 1024 = 1,048,576 bytes, allocated once for each instance.
            _buffer = new byte[1*1024*1024];
            _pipeline = new ExtensibleGraphicPath();
        }

        internal int RenderPageIndex => _pageIndex;

        /// <summary>
        /// Entry point for a whole page. It builds _pageMatrix from the crop box, or from the media
        /// box when there is no crop box, and then renders unless ProcessDialog was already called.
        /// renderer may be null and is only read on the experimental path.
        /// </summary>
        internal void OrderDevice(PdfTileRenderer renderer, AssemblyTable renderSurface, double hResolution, double vResolution, PdfRendererSettings settings, Dictionary<string, string> renderConfiguration)
        {
            PdfStandardRectangle bounds = _page.CropBox ?? _page.MediaBox;
            // The box goes through BoundingBox and back, so the matrix below is built from the
            // corners X1, Y1, X2 and Y2 that BoundingBox returns.
            var visibleBounds = new BoundingBox(bounds.LLX, bounds.LLY, bounds.URX, bounds.URY);
            bounds = new PdfStandardRectangle(visibleBounds.X1, visibleBounds.Y1, visibleBounds.X2, visibleBounds.Y2);
            _pageMatrix = new PdfMatrix();

            // Translating by (-LLX, -URY) moves the top-left corner of the box to the origin. For
            // a 612 x 792 box at (0, 0), the corner (0, 792) becomes (0, 0).
            _pageMatrix.Translate(-bounds.LLX, -bounds.URY);

            double hScale;
            double vScale;
            // Both factors are fixed at 1, so the scale step below only flips the y axis.
            // hResolution and vResolution are not used in building this matrix.
            hScale = 1.0f;
            vScale = 1.0f;

            // A vertical scale of -1 turns PDF's upward y axis into a downward one, and then a
            // rotation by _page.Rotation is combined in.
            _pageMatrix.Multiply(PdfMatrix.ScaledMatrix(hScale, -vScale), true);
            _pageMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

            // Only the presence of either key counts here, not its value.
            if (renderConfiguration.ContainsKey("Quadrifoglio") || renderConfiguration.ContainsKey("Experimental"))
            {
                _usePalazzo = true;

                if (settings.RenderingSurface != null)
                {
                    // Keeps the width and height of the base surface but moves its origin to (0,
                    // 0).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width,
                        settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (renderer != null)
                {
                    // On this path the renderer's own matrix, built for the same box and rotation,
                    // replaces the one built above.
                    _pageMatrix = renderer.GraphicRenderer.GetRenderingMatrix(bounds.LLX, bounds.LLY, bounds.URX, bounds.URY, _page.Rotation);
                }
            }

            // _renderSurface is assigned after the stop check and before RenderPage, because the
            // handlers read it during parsing.
            if (_isStopped == false)
            {
                _renderSurface = renderSurface;
                RenderPage(renderSurface, hResolution, vResolution, settings, renderConfiguration);
            }
        }

        /// <summary>
        /// Entry point for drawing one annotation by itself. The matrix is built from the
        /// annotation's /Rect instead of the page box, with the same y flip and page rotation.
        /// Nothing is drawn when /Rect is missing or is not an array. userSpinIndex is passed on to
        /// RenderAnnotation.
        /// </summary>
        internal void ReplaceDockingPane(PdfAnnotation annotation, AssemblyTable renderSurface, double hResolution, double vResolution, PdfRendererSettings settings, Dictionary<string, string> renderConfiguration, int userSpinIndex)
        {
            _renderSurface = renderSurface;
            var rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rectArray != null)
            {
                // The four /Rect numbers become the rectangle, and the translation below moves its
                // LLX and URY corner to the origin.
                PdfStandardRectangle visibleBounds = new PdfStandardRectangle(rectArray.GetElementAsNumber(0),
                    rectArray.GetElementAsNumber(1),
                    rectArray.GetElementAsNumber(2),
                    rectArray.GetElementAsNumber(3));

                _pageMatrix = new PdfMatrix();
                _pageMatrix.Translate(-visibleBounds.LLX, -visibleBounds.URY);

                double hScale;
                double vScale;
                hScale = 1.0f;
                vScale = 1.0f;

                _pageMatrix.Multiply(PdfMatrix.ScaledMatrix(hScale, -vScale), true);
                _pageMatrix.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

                // Unlike OrderDevice, this path never replaces _pageMatrix with a renderer matrix,
                // because no renderer is passed in.
                if (renderConfiguration.ContainsKey("Quadrifoglio") || renderConfiguration.ContainsKey("Experimental"))
                {
                    _usePalazzo = true;

                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0,
                            settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // DisposeSolution reassigns _usePalazzo from the Quadrifoglio key alone, so the
                // true value set above does not last when only the Experimental key is present.
                DisposeSolution(annotation, renderSurface, hResolution, vResolution, settings, renderConfiguration, userSpinIndex);
            }
        }

        /// <summary>
        /// Finds the normal appearance stream of the annotation and draws it scaled into /Rect.
        /// Nothing is drawn when no stream is found, when /Rect or the stream's /BBox is missing,
        /// or when the /Rect width or height is zero or at least 65535.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int userSpinIndex)
        {
            PdfCosStream annotationAppearanceDictionaryStream = null;
            var checkWidget = annotation as PdfCheckWidget;

            if (checkWidget != null) //checkbox or radiobutton
            {
                PdfAnnotationAppearance normalAppearance = null;

                // -1 follows the widget's own Checked flag. 1 forces the checked appearance, and
                // any other value gives the unchecked one.
                if (userSpinIndex == -1) //render annotation with its default Appearance
                {
                    normalAppearance = checkWidget.Checked
                        ? checkWidget.CheckedStateNormalAppearance
                        : checkWidget.UncheckedStateNormalAppearance;
                }
                else
                {
                    normalAppearance = (userSpinIndex == 1)
                        ? checkWidget.CheckedStateNormalAppearance
                        : checkWidget.UncheckedStateNormalAppearance;
                }

                if (normalAppearance != null)
                {
                    annotationAppearanceDictionaryStream = ((PdfFormXObject)normalAppearance).CosDictionary as PdfCosStream;
                }
            }
            else
            {
                if (annotation.NormalAppearance != null)
                {
                    annotationAppearanceDictionaryStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
                }
            }

            // Check widgets never get a generated appearance, so a missing state appearance leaves
            // them undrawn. Other annotations get one only when their visual rectangle has a
            // positive width and height.
            if ((annotationAppearanceDictionaryStream == null) && (checkWidget == null) && annotation.VisualRectangle != null)
            {
                //no appearance stream generate default
                var rect = annotation.VisualRectangle;

                if (rect.Width > 0 && rect.Height > 0)
                {
                    // The appearance is read back from annotation.NormalAppearance after this
                    // call. If it is still null, nothing is drawn.
                    annotation.CreateAppearance(true);

                    if (annotation.NormalAppearance != null)
                    {
                        annotationAppearanceDictionaryStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
                    }
                }
            }

            if (annotationAppearanceDictionaryStream != null) //render annotation according to its appearance
            {
                var rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectArray != null)
                {
                    // The names w, h, w2 and h2 hold x1, y1, x2 and y2. The swaps below put each
                    // pair in ascending order, so w3 and h3 come out as the width and height.
                    double w = rectArray.GetElementAsNumber(0);
                    double h = rectArray.GetElementAsNumber(1);
                    double w2 = rectArray.GetElementAsNumber(2);
                    double h2 = rectArray.GetElementAsNumber(3);

                    // Example: /Rect [300 250 100 200] becomes w = 100, w2 = 300, h = 200 and h2 =
                    // 250, which gives w3 = 200 and h3 = 50.
                    if (w2 < w)
                    {
                        double h4 = w2;
                        w2 = w;
                        w = h4;
                    }

                    if (h2 < h)
                    {
                        double w4 = h2;
                        h2 = h;
                        h = w4;
                    }

                    double w3 = w2 - w;
                    double h3 = h2 - h;
                    var xForm = ((PdfCosDictionary)annotationAppearanceDictionaryStream)[PdfNames.BBox] as PdfCosArray;
                    if (xForm != null)
                    {
                        if (w3 != 0 && h3 != 0 && w3 < 65535 && h3 < 65535)
                        {
                            // The form's /BBox is copied into boundBox, and each coordinate pair
                            // is put in ascending order in the same way as /Rect above.
                            double[] boundBox = new []
                            {
                                xForm.GetElementAsNumber(0),
                                xForm.GetElementAsNumber(1),
                                xForm.GetElementAsNumber(2),
                                xForm.GetElementAsNumber(3)
                            };

                            //normalize bbox array

                            if (boundBox[2] < boundBox[0])
                            {
                                double h4 = boundBox[2];
                                boundBox[2] = boundBox[0];
                                boundBox[0] = h4;
                            }

                            if (boundBox[3] < boundBox[1])
                            {
                                double w4 = boundBox[3];
                                boundBox[3] = boundBox[1];
                                boundBox[1] = w4;
                            }

                            var matrixArray = ((PdfCosDictionary)annotationAppearanceDictionaryStream)[PdfNames.Matrix] as PdfCosArray;

                            // boundBox is passed to ImageAttribute.NavigateMethod with the
                            // stream's /Matrix, or with an identity matrix when there is none. The
                            // scale factors below read boundBox after that call.
                            ImageAttribute.NavigateMethod(matrixArray != null ? ImageAttribute.Rebuild(matrixArray) : new PdfMatrix(), boundBox);

                            double xScaleFactor;
                            double yScaleFactor;

                            // A BBox of zero width gives a scale of 0 instead of a division by
                            // zero, so every x of the form maps to offsetX.
                            if ((boundBox[2] - boundBox[0]) != 0)
                            {
                                xScaleFactor = w3/(boundBox[2] - boundBox[0]);
                            }
                            else
                            {
                                xScaleFactor = 0f;
                            }

                            if ((boundBox[3] - boundBox[1]) != 0)
                            {
                                yScaleFactor = h3/(boundBox[3] - boundBox[1]);
                            }
                            else
                            {
                                yScaleFactor = 0f;
                            }
                            // Example: with w = 100, h = 200, w3 = 200, h3 = 50 and boundBox [0 0
                            // 100 25], the scales are 2 and 2 and the offsets are 100 and 200.
                            // BBox (0, 0) then lands on (100, 200) and (100, 25) lands on (300,
                            // 250), which fills /Rect exactly.
                            double offsetX = w - boundBox[0]*xScaleFactor;
                            double offsetY = h - boundBox[1]*yScaleFactor;

                            var state = new PdfRenderingGraphicsState();
                            // This fitting matrix is the whole CTM of a new state.
                            // RenderFormXObject then multiplies in the stream's own /Matrix.
                            state.CTM = new PdfMatrix(xScaleFactor, 0, 0, yScaleFactor, offsetX, offsetY);

                            RenderFormXObject(annotationAppearanceDictionaryStream, state, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the page body and then its annotations. It copies settings into the fields the
        /// handlers read, builds one content stream from /Contents, parses it, draws each visible
        /// annotation and then calls NavigateSolution on the surface.
        /// </summary>
        private void RenderPage(AssemblyTable renderSurface, double hResolution, double vResolution,
            PdfRendererSettings settings, Dictionary<string, string> renderConfiguration)
        {
            _layerRenderTarget = settings.LayerRenderTarget;
            _layerSwitches = settings.AttachDevice;
            _fontSubstitution = settings.FontSubstitution;
            _usAdded = settings.AllocateClient;
            // Reassigned from the Quadrifoglio key alone, which overrides the value OrderDevice
            // set when only the Experimental key was present.
            _usePalazzo = renderConfiguration.ContainsKey("Quadrifoglio");
            _renderingErrorBehaviour = settings.ErrorHandling;
            PdfStandardRectangle bounds = _page.CropBox ?? _page.MediaBox;

            // A new decoder context is made for each render. Each flag is on only when its key is
            // present in renderConfiguration.
            _decoderContext = new PdfImageDecoderContext();
            _decoderContext.DecodeForRendering = renderConfiguration.ContainsKey("FastJpegHandling");
            _decoderContext.DecodeForNextGenEngine = renderConfiguration.ContainsKey("Quadrifoglio");
            _decoderContext.DecodeForNextGenNativeEngine = renderConfiguration.ContainsKey("NativeQuadrifoglio");
            _decoderContext.DecodeToBgra = renderConfiguration.ContainsKey("DecodeToBgra");
            _decoderContext.AlignStrideTo4Bytes = renderConfiguration.ContainsKey("AlignStrideTo4Bytes");
            _decoderContext.Force32BitImages = renderConfiguration.ContainsKey("Force32BitImages");

            //concatenate all content stream in 1 stream and parse it.
            var contentStreams = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;
            if (contentStreams != null)
            {
                // When /Contents is an array, each stream in it is decoded and appended in order
                // to one PdfBlockStream, and entries that are not streams are skipped. A space
                // follows each stream, so a token at the end of one stream and a token at the
                // start of the next stay apart.
                contentStream = new PdfBlockStream();
                // per PDF spec Appendix H we need to wrap in q Q operator content streams
                contentStream.WriteByte((byte) '\x71');
                contentStream.WriteByte((byte) '\xA');

                for (int i = 0; i < contentStreams.Length; i++)
                {
                    // A stop while the streams are being collected returns before anything is
                    // parsed.
                    if (_isStopped)
                        return;

                    var stream = contentStreams[i] as PdfCosStream;
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte) '\x20');
                    }
                }

                // per PDF spec Appendix H we need to wrap in q Q operator content streams
                contentStream.WriteByte((byte) '\x51');
                contentStream.WriteByte((byte) '\xA');

                // The combined stream and the page box are handed to
                // PdfPageRenderer.UnregisterActivity before parsing. The single-stream branch
                // below does the same.
                PdfPageRenderer.UnregisterActivity(contentStream, bounds);
            }
            else
            {
                var stream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    // With a single stream, the stream returned by DecodedStream is used as it is,
                    // and a line break is appended to it.
                    contentStream = stream.DecodedStream;
                    contentStream.WriteByte((byte)'\xA');
                    PdfPageRenderer.UnregisterActivity(contentStream, bounds);
                }
            }

            if (_isStopped)
                return;

            // The extended parser is chosen for a viewer context, for rendering with threads or
            // for a FileList surface.
            _useExtendedParser = settings.IsViewerContext || settings.RenderThreadCount > 0 ||
                                 renderSurface is FileList;

            // A thread count of 0 becomes 1, and every other value is kept.
            _processCounts = settings.RenderThreadCount;

            if (_processCounts == 0)
                _processCounts = 1;

            try
            {
                //first render page contents.

                var state = new MemoryOptions(_usAdded, _pageIndex, _renderingErrors, _buffer,
                    settings.LayerRenderTarget, settings.AttachDevice, _useExtendedParser, _processCounts);

                if (contentStream != null)
                {
                    // The writes above leave the stream at its end, so it is rewound before
                    // parsing.
                    contentStream.Position = 0;
                    state.previousColor = _fontSubstitution;
                    state.ExitMethod = _decoderContext;
                    state.Context = _page;
                    state.IncreaseRegistry = _renderingErrorBehaviour;

                    // The parser is in the active list only while ParseContent runs, so
                    // ProcessDialog can stop it. Its handlers are attached only for that time as
                    // well, so the parser holds delegates to this instance only while parsing.
                    _activeContentStreamParsers.Add(state);

                    AttachParserHandlers(state);

                    state.ParseContent(contentStream, true, true);

                    DetachParserHandlers(state);

                    _activeContentStreamParsers.Remove(state);
                }

                // Text, images and graphics are turned on while annotations are drawn, so
                // appearances are drawn in full whatever the caller chose for page content.
                bool oldRenderText = settings.RenderText;
                bool oldRenderImages = settings.RenderImages;
                bool oldRenderGraphics = settings.RenderGraphics;

                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {

                // Annotations and form fields are drawn only when settings.Data is null.
                if (settings.Data == null)
                {
                    for (int i = 0; i < _page.Annotations.Count; i++)
                    {
                        if (_isStopped)
                            return;

                        bool isAnnotationVisible = true;

                        // An /OC entry makes visibility depend on the optional content group,
                        // judged by the parser's ExtractDisk against the layer target. Without /OC
                        // the annotation counts as visible.
                        var optContentGroupArray = _page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        if (optContentGroupArray != null)
                        {
                            isAnnotationVisible = state.ExtractDisk(optContentGroupArray, settings.LayerRenderTarget);
                        }

                        if (isAnnotationVisible)
                        {
                            // Widgets are governed by their field visibility and by
                            // RenderFormFields. Every other type is governed by RenderAnnotations
                            // and by its Hidden and Invisible flags.
                            if (_page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((_page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                                    continue;

                                if (settings.RenderFormFields == false)
                                    continue;
                            }
                            else
                            {
                                if (settings.RenderAnnotations == false)
                                    continue;

                                if (_page.Annotations[i].Hidden || _page.Annotations[i].Invisible)
                                    continue;
                            }
                            // -1 makes each check widget use its own checked state.
                            RenderAnnotation(_page.Annotations[i], -1);
                        }
                    }

                }
                }
                finally
                {
                    // The saved flags are restored on every path, also when settings.Data is set
                    // or when the method returns early after a stop.
                    settings.RenderText = oldRenderText;
                    settings.RenderImages = oldRenderImages;
                    settings.RenderGraphics = oldRenderGraphics;
                }

                // Reached only when the page finished without a stop. The returns in the
                // annotation loop skip this call, and so does every caught exception.
                renderSurface.NavigateSolution();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown when the setting is to throw exceptions or to
                // throw for any error. Under any other setting it is swallowed without being
                // recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise it is
                // swallowed and not added to _renderingErrors.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exp)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
                // is recorded as a GenericError for this page with the exception message, and
                // rendering of the page ends there.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.GenericError, exp.Message);
                _renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Draws one annotation through RenderAnnotation, with the same settings setup and error
        /// handling as RenderPage. It parses no page content and checks no optional content, hidden
        /// flags or RenderAnnotations. It does not assign _renderSurface, so the handlers draw to
        /// the surface set earlier, which is the one set by ReplaceDockingPane when called from
        /// there.
        /// </summary>
        internal void DisposeSolution(PdfAnnotation annotation, AssemblyTable renderSurface, double hResolution, double vResolution,
            PdfRendererSettings settings, Dictionary<string, string> renderConfiguration, int userSpinIndex)
        {
            _layerRenderTarget = settings.LayerRenderTarget;
            _layerSwitches = settings.AttachDevice;
            _fontSubstitution = settings.FontSubstitution;
            _usAdded = settings.AllocateClient;
            _usePalazzo = renderConfiguration.ContainsKey("Quadrifoglio");
            _renderingErrorBehaviour = settings.ErrorHandling;

            _decoderContext = new PdfImageDecoderContext();
            _decoderContext.DecodeForRendering = renderConfiguration.ContainsKey("FastJpegHandling");
            _decoderContext.DecodeForNextGenEngine = renderConfiguration.ContainsKey("Quadrifoglio");
            _decoderContext.DecodeForNextGenNativeEngine = renderConfiguration.ContainsKey("NativeQuadrifoglio");
            _decoderContext.DecodeToBgra = renderConfiguration.ContainsKey("DecodeToBgra");
            _decoderContext.AlignStrideTo4Bytes = renderConfiguration.ContainsKey("AlignStrideTo4Bytes");
            _decoderContext.Force32BitImages = renderConfiguration.ContainsKey("Force32BitImages");

            // The stop check comes after the fields are assigned, so a stopped instance still
            // takes the new settings but draws nothing.
            if (_isStopped)
                return;

            _useExtendedParser = settings.IsViewerContext || settings.RenderThreadCount > 0 ||
                                 renderSurface is FileList;

            _processCounts = settings.RenderThreadCount;

            if (_processCounts == 0)
                _processCounts = 1;

            try
            {
                //render annotation
                new MemoryOptions(_usAdded, _pageIndex, _renderingErrors, _buffer,
                    settings.LayerRenderTarget, settings.AttachDevice,
                    _useExtendedParser, _processCounts);

                // userSpinIndex picks the checked or unchecked appearance of a check widget as
                // described in RenderAnnotation.
                RenderAnnotation(annotation, userSpinIndex);

                renderSurface.NavigateSolution();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exp)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.GenericError, exp.Message);
                _renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Stops rendering. It sets _isStopped, which RenderPage and DisposeSolution check between
        /// steps, and calls Stop on each parser in the active list, nested form parsers included.
        /// </summary>
        internal void ProcessDialog()
        {
            _isStopped = true;
            for (int i = 0; i < _activeContentStreamParsers.Count; i++)
            {
                _activeContentStreamParsers[i].Stop();
            }
        }

        /// <summary>
        /// Subscribes this instance's drawing methods to the parser's events, so each reported
        /// operation is drawn on _renderSurface. Each subscription here has a matching removal in
        /// DetachParserHandlers. Changing one list without the other would leave the parser holding
        /// a delegate to this instance.
        /// </summary>
        private void AttachParserHandlers(MemoryOptions state)
        {
            state.fontInstance += SaveGraphicsState;
            state.parentTimer += RestoreGraphicsState;
            state.wrapperCount += UpdateGraphicsState;
            state.queryToken += StrokePath;
            state.rootCategory += FillPath;
            state.dataList += FillStrokePath;
            state.rootLine += ClipPath;
            state.lastVersion += PaintShading;
            state.rootVariable += ApplySoftMask;
            state.namesSet += DrawImage;
            state.versionMap += DrawInlineImage;
            state.sessionCache += RenderFormXObject;
            state.rootUri += SetPattern;
            state.timerMap += DrawText;

        }

        /// <summary>
        /// Must remove exactly the handlers added in AttachParserHandlers.
        /// </summary>
        private void DetachParserHandlers(MemoryOptions state)
        {
            state.fontInstance -= SaveGraphicsState;
            state.parentTimer -= RestoreGraphicsState;
            state.wrapperCount -= UpdateGraphicsState;
            state.queryToken -= StrokePath;
            state.rootCategory -= FillPath;
            state.dataList -= FillStrokePath;
            state.rootLine -= ClipPath;
            state.lastVersion -= PaintShading;
            state.rootVariable -= ApplySoftMask;
            state.namesSet -= DrawImage;
            state.versionMap -= DrawInlineImage;
            state.sessionCache -= RenderFormXObject;
            state.rootUri -= SetPattern;
            state.timerMap -= DrawText;
        }

        /// <summary>
        /// Save, restore and state updates reach the surface unchanged. The pattern branches in
        /// StrokePath and FillPath call the same surface methods directly to wrap the pattern
        /// drawing.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            _renderSurface.IncreaseCommand(state);
        }

        private void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            _renderSurface.CopyMemory(state);
        }

        private void UpdateGraphicsState(PdfRenderingGraphicsState state)
        {
            _renderSurface.AttachStore(state);
        }

        /// <summary>
        /// With a null stroke colour space, nothing is drawn. For a Pattern colour space that has a
        /// pattern, the state is saved, the path is passed to GenerateBitmap, the shading or the
        /// tiling pattern (with _pageMatrix) is painted, ClipDepth is lowered by one and the state
        /// is restored. Each pattern branch returns, so the plain stroke by UnregisterActivity is
        /// not drawn as well. A Pattern colour space with no pattern object falls through to the
        /// plain stroke.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (state.StrokeColorSpace == null) return;
            if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                if (state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        _renderSurface.IncreaseCommand(state);
                        _renderSurface.GenerateBitmap(path, state);
                        _renderSurface.DetachNode(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth--;   
                        _renderSurface.CopyMemory(state);
                        return; 
                    }

                    _renderSurface.IncreaseCommand(state);
                    _renderSurface.GenerateBitmap(path, state);
                    _renderSurface.DisableGroup(path, state, _pageMatrix, true);
                    state.ClipDepth--;
                    _renderSurface.CopyMemory(state);
                    return;   
                }
            }
            _renderSurface.UnregisterActivity(path, state, isText);
        }

        /// <summary>
        /// Works like StrokePath, except that the path goes to CloseActivity, the same call
        /// ClipPath uses, before the shading or tiling pattern is painted. Without a pattern,
        /// SaveEmulator does the plain fill with fillMode.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (state.FillColorSpace == null) return;
            if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                if (state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        _renderSurface.IncreaseCommand(state);
                        _renderSurface.CloseActivity(path, state, fillMode, isText);
                        _renderSurface.DetachNode(state.FillPattern.Shading, state, isText, false);
                        state.ClipDepth--;   
                        _renderSurface.CopyMemory(state);
                        return;  
                    }

                    _renderSurface.IncreaseCommand(state);
                    _renderSurface.CloseActivity(path, state, fillMode, isText);
                    _renderSurface.DisableGroup(path, state, _pageMatrix, isText);
                    state.ClipDepth--;
                    _renderSurface.CopyMemory(state);
                    return; 
                }
            }
            _renderSurface.SaveEmulator(path, state, fillMode, isText);
        }

        /// <summary>
        /// Fills first and strokes second, so the stroke is drawn over the fill. With a zero line
        /// width the miter limit is 0 for the stroke only. For example, LineWidth 0 with MiterLimit
        /// 10 strokes with MiterLimit 0, and 10 is put back afterwards.
        /// </summary>
        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            FillPath(path, state, fillMode, isText);
            double oldMiter = state.MiterLimit;

            if (state.LineWidth == 0)
                state.MiterLimit = 0;

            StrokePath(path, state, isText);

            if (state.LineWidth == 0)
                state.MiterLimit = oldMiter;
        }

        /// <summary>
        /// Serves the parser's clip operation and the internal clips: the form BBox and the text
        /// clip. IncreaseCommand is called on the path itself before the path goes to the surface.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            path.IncreaseCommand();
            _renderSurface.CloseActivity(path, state, fillMode, isText);
        }

        /// <summary>
        /// The pattern branches above call the same DetachNode with the pattern's shading, using
        /// different flags.
        /// </summary>
        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            _renderSurface.DetachNode(shading, state, true, false);
        }

        /// <summary>
        /// Images go to CleanMemory, while inline images go to PrintNode below.
        /// </summary>
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            _renderSurface.CleanMemory(image, state);
        }

        private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            _renderSurface.PrintNode(image, state);
        }

        /// <summary>
        /// Draws a form XObject. Its CTM is the caller's CTM multiplied by the form's /Matrix,
        /// drawing is clipped to /BBox, and its content is parsed by a new parser wired to these
        /// same handlers. Forms inside forms therefore recurse through here. A transparency group
        /// is opened around the content when the form has one. Nothing is drawn when /BBox is
        /// missing or has fewer than four numbers.
        /// </summary>
        private void RenderFormXObject(PdfCosStream xForm, PdfRenderingGraphicsState state, bool isMask)
        {
            var xFromMatrix = new PdfMatrix(state.CTM);

            var xFormObject = new PdfFormXObject(xForm);

            var matrix = xFormObject.Matrix;
            if (matrix != null)
            {
                xFromMatrix.Multiply(matrix, false);
            }

            // The content is parsed with backupState, a new state built from the caller's that
            // carries the combined matrix and the label FormXObjectGS. The caller's own state is
            // only passed to EndTransparencyGroup at the end.
            var backupState = new PdfRenderingGraphicsState(state);
            backupState.NavigateComponent = true;
            backupState.CTM = xFromMatrix;
            backupState.UncheckMenu = "FormXObjectGS";

            var bbArray = ((PdfCosDictionary) xForm)[PdfNames.BBox] as PdfCosArray;
            if (bbArray != null)
            {
                // StoreFactory.FindTeltanex turns the /BBox array into numbers and is also used
                // for /Matrix and mask boxes.
                double[] bbox = StoreFactory.FindTeltanex(bbArray);

                // This sentinel BBox is returned from StoreFactory.FindTeltanex for a box that
                // could not be read, and the form is skipped.
                if (bbox[0] == 32768d && bbox[1] == 32768d && bbox[2] == -32768d && bbox[3] == -32768d)
                {
                    //ignore wrong bbox
                    return;
                }

                if (bbox.Length >= 4)
                {
                    var path = new StreamFactory(bbox);

                    // With a non-Normal blend mode or a soft mask, bbox is mapped through the form
                    // matrix here, unless _usePalazzo is set.
                    if (state.BlendMode != PdfBlendMode.Normal || state.AttachActivator != null)
                    {
                        if (_usePalazzo == false)
                        {
                            ImageAttribute.NavigateMethod(xFromMatrix, bbox);
                        }
                    }

                    var transparencyGroup = xFormObject.TransparencyGroup as PdfTransparencyGroup;

                    if (transparencyGroup != null)
                    {
                        // When the blend mode is not Normal or a soft mask is set, the BBox was already transformed
                        // above, so it is not transformed a second time.
                        if (state.BlendMode == PdfBlendMode.Normal && state.AttachActivator == null && _usePalazzo == false)
                        {
                            ImageAttribute.NavigateMethod(xFromMatrix, bbox);
                        }
                        // The group is opened before the state is saved and closed after it is
                        // restored, so the group encloses the BBox clip and all the form content.
                        BeginTransparencyGroup(bbox, backupState, transparencyGroup);
                    }

                    // This save is matched by the RestoreGraphicsState call after parsing.
                    SaveGraphicsState(backupState);
                    xFromMatrix = backupState.CTM;

                    //clip to bbox
                    ClipPath(path, backupState, PdfFillMode.Winding, false);

                    // The nested parser gets the same buffer, layer settings, error behaviour,
                    // font substitution and decoder context as the page parser, with this form as
                    // its Context.
                    var contentStreamParser = new MemoryOptions(backupState, _usAdded,
                        _pageIndex, _renderingErrors, _buffer, _layerRenderTarget, _layerSwitches,
                        _useExtendedParser, _processCounts)
                    {
                        IncreaseRegistry = _renderingErrorBehaviour,
                        previousColor = _fontSubstitution,
                        Context = new PdfFormXObject(xForm),
                        ExitMethod = _decoderContext
                    };

                    // Listed as active so that ProcessDialog can stop a nested form while it is
                    // being parsed.
                    _activeContentStreamParsers.Add(contentStreamParser);

                    AttachParserHandlers(contentStreamParser);

                    try
                    {
                        // Invalid content inside a form is swallowed unless the setting asks for
                        // exceptions, so one bad form does not end the page. Any other exception
                        // leaves this method.
                        contentStreamParser.ParseContent(xForm.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (_renderingErrorBehaviour == PdfRenderingErrorHandling.ThrowException || _renderingErrorBehaviour == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw;
                    }

                    // Called while the handlers are still attached.
                    contentStreamParser.HandleEndParsing();

                    DetachParserHandlers(contentStreamParser);

                    _activeContentStreamParsers.Remove(contentStreamParser);

                    RestoreGraphicsState(backupState);

                    if (transparencyGroup != null)
                    {
                        EndTransparencyGroup(state, transparencyGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the soft mask of state, if it has one, between calls to OrderDevice and
        /// ReplaceDockingPane on the surface. It then calls ProcessDialog on the surface in every
        /// case, with or without a mask.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.AttachActivator != null)
            {
                // The mask box comes from the mask form's /BBox. The mask matrix is the current
                // CTM multiplied by the mask's own /Matrix.
                double[] maskBbox = StoreFactory.FindTeltanex(state.AttachActivator.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                PdfMatrix maskXformMatrix = new PdfMatrix(state.CTM);
                PdfMatrix originalOrientationMatrix = state.CTM;

                if (state.AttachActivator.Mask.Matrix != null)
                {
                    maskXformMatrix.Multiply(state.AttachActivator.Mask.Matrix, false);
                }

                // Without _usePalazzo, the box is mapped through the mask matrix and then through
                // _pageMatrix. With it, the box stays as read, and the CTM is switched to the mask
                // matrix only for the OrderDevice call.
                if (_usePalazzo == false)
                {
                    ImageAttribute.NavigateMethod(maskXformMatrix, maskBbox);
                    ImageAttribute.NavigateMethod(_pageMatrix, maskBbox);
                }
                else
                {
                    state.CTM = maskXformMatrix;
                }
                _renderSurface.OrderDevice(maskBbox, state);

                // Puts back the CTM reference that state had on entry, undoing the possible switch
                // above.
                state.CTM = originalOrientationMatrix;

                PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
                maskState.AttachActivator = null; //no nested masks 
                maskState.BlendMode = PdfBlendMode.Normal; //no blend group - only luminosity is valid for group mask
                maskState.FillAlpha = 1.0f;
                maskState.StrokeAlpha = 1.0f;

                //only use mask XObject form, no transparency group here
                var savedTransparencyGroup = state.AttachActivator.Mask.TransparencyGroup;
                // The mask's transparency group is cleared for this render and put back
                // afterwards, so RenderFormXObject draws the mask content without opening a group.
                state.AttachActivator.Mask.TransparencyGroup = null;
                RenderFormXObject(state.AttachActivator.Mask.CosDictionary as PdfCosStream, maskState, false);

                state.AttachActivator.Mask.TransparencyGroup = savedTransparencyGroup;
                _renderSurface.ReplaceDockingPane(state);
            }

            _renderSurface.ProcessDialog(state);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the drawing of a tiling pattern's content in
        /// SetPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern patternColorSpace, PdfRenderingGraphicsState state)
        {
            _renderSurface.CopyToolbar(patternColorSpace, state);
        }

        private void EndPattern(GraphicPattern patternColorSpace)
        {
            _renderSurface.PrintOptions(patternColorSpace);
        }

        /// <summary>
        /// Builds a tiling pattern from a pattern dictionary and stores it as the stroke or fill
        /// pattern of state. When the pattern has a /BBox of at least four numbers, its content is
        /// drawn between BeginPattern and EndPattern with a CTM equal to the pattern /Matrix alone,
        /// not combined with the current CTM.
        /// </summary>
        private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool forStroking)
        {
            // A missing /PatternType reads as 1. Any type other than 1 leaves state unchanged.
            int patternType = (int) patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // PaintType 1, also taken when the key is missing, makes a coloured tiling
                // pattern. Any other value makes an uncoloured one.
                var paintType = (int) patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                var tilingPatternColorSpace = new GraphicPattern();
                // A missing /XStep or /YStep reads as 0.
                tilingPatternColorSpace.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                tilingPatternColorSpace.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Identity is used when /Matrix is absent. When it is present, its first six
                // numbers form the matrix.
                double[] matrix = new[] { 1.0d, 0.0d, 0.0d, 1.0d, 0.0d, 0.0d };
                var matrixObj = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixObj != null)
                {
                    matrix = StoreFactory.FindTeltanex(matrixObj);
                }
                tilingPatternColorSpace.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                var contextState = new PdfRenderingGraphicsState();
                contextState.CTM = new PdfMatrix(tilingPatternColorSpace.Matrix);

                //render pattern stream content stream
                var boundValues = patternDictionary[PdfNames.BBox] as PdfCosArray;

                if (boundValues != null)
                {
                    double[] boundBox = StoreFactory.FindTeltanex(boundValues);

                    if (boundBox.Length >= 4)
                    {
                        tilingPatternColorSpace.Bbox = boundBox;
                        BeginPattern(tilingPatternColorSpace, contextState);

                        // This parser draws all layers whatever the layer setting. It is not added
                        // to _activeContentStreamParsers, so ProcessDialog does not stop it, and
                        // it has no font substitution assigned.
                        var contentStreamParser = new MemoryOptions(contextState, _usAdded,
                            _pageIndex, _renderingErrors, _buffer, PdfLayerRenderTarget.AllContent, _layerSwitches,
                            _useExtendedParser, _processCounts)
                        {
                            Context = tilingPattern.PatternContainer,
                            ExitMethod = _decoderContext,
                            IncreaseRegistry = _renderingErrorBehaviour,
                        };

                        AttachParserHandlers(contentStreamParser);
                        contentStreamParser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

                        DetachParserHandlers(contentStreamParser);
                        EndPattern(tilingPatternColorSpace);
                    }
                }

                double[] colorComponents;
                PdfPatternColorSpace baseColorSpace;

                // The pattern is stored in the stroke or fill slot even when no content was drawn
                // for it.
                if (forStroking)
                {
                    colorComponents = state.StrokeColor;
                    state.StrokePattern = tilingPatternColorSpace;
                    baseColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    colorComponents = state.FillColor;
                    state.FillPattern = tilingPatternColorSpace;
                    baseColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For PaintType 2, the second entry of the pattern colour space array names the
                // underlying colour space. Only DeviceRGB, DeviceCMYK and DeviceGray are
                // recognised; for any other name, ArgbFill stays unset.
                if (paintType == 2) //Uncolored
                {
                    PdfColorSpace uncoloredTilingPatternUnderlyingColorSpace = null;
                    var uncoloredTilingPatternCS = ((PdfColorSpace)baseColorSpace).CosObject as PdfCosArray;
                    if (uncoloredTilingPatternCS != null)
                    {
                        if (uncoloredTilingPatternCS.Length > 1)
                        {
                            var name = uncoloredTilingPatternCS[1] as PdfCosName;
                            if (name != null)
                            {
                                switch (name.Value)
                                {
                                    case "/DeviceRGB":
                                        uncoloredTilingPatternUnderlyingColorSpace = new PdfRgbColorSpace();
                                        break;
                                    case "/DeviceCMYK":
                                        uncoloredTilingPatternUnderlyingColorSpace = new PdfCmykColorSpace();
                                        break;
                                    case "/DeviceGray":
                                        uncoloredTilingPatternUnderlyingColorSpace = new PdfGrayColorSpace();
                                        break;
                                }

                                if (uncoloredTilingPatternUnderlyingColorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    uncoloredTilingPatternUnderlyingColorSpace.ConvertToRgb(colorComponents, 0, rgb, 0);
                                    // The current colour is converted to RGB and packed as opaque
                                    // ARGB. For example, RGB 255, 128, 0 gives 0xFF000000 +
                                    // 0xFF0000 + 0x8000 + 0 = 0xFFFF8000. unchecked is needed
                                    // because 0xFF000000 is above int.MaxValue.
                                    tilingPatternColorSpace.ArgbFill = unchecked((int) 0xFF000000 +
                                                                                 (rgb[0] << 16) + (rgb[1] << 8) +
                                                                                 rgb[2]);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Draws the glyphs of one text-showing call. Type 3 fonts go to DrawType3Text. For other
        /// fonts each glyph outline is collected into _pipeline at the glyph position, and the path
        /// is then filled, stroked or clipped according to the text rendering mode.
        /// </summary>
        private void DrawText(PdfRenderingGraphicsState state)
        {
            // Fonts that match AddinDictionary.wrapperAvailable are drawn through their glyph
            // content streams instead of outlines.
            if (state.ChangeComponent.AttachDevice.AttachStore.SelectSelection == AddinDictionary.wrapperAvailable)
            {
                DrawType3Text(state);
                return;
            }

            _pipeline.GenerateBitmap();

            PdfMatrix offsetMatrix = null;

            int vertexFrom = 0;

            for (int i = 0; i < state.LoadBitmap.Count; i++)
            {
                // Each glyph uses the matrix from ProcessBuilder with its translation replaced by
                // the glyph's X and Y.
                offsetMatrix = new PdfMatrix(state.ProcessBuilder);
                offsetMatrix.TX = state.LoadBitmap[i].X;
                offsetMatrix.TY = state.LoadBitmap[i].Y;

                var fontGlyph = state.LoadBitmap[i].VectorGlyph;

                if (fontGlyph != null)
                {
                    for (int j = 0; j < fontGlyph.FindTeltanex.Count; j++)
                    {
                        _pipeline.DisableGroup(offsetMatrix.TX, offsetMatrix.TY);

                        // The point count before this outline is appended is passed with
                        // offsetMatrix, so AttachStore gets the index where the outline's points
                        // start.
                        vertexFrom = _pipeline.PointsCount;
                        _pipeline.ReplaceProject(fontGlyph.FindTeltanex[j]);
                        _pipeline.AttachStore(offsetMatrix, vertexFrom);
                        _pipeline.IncreaseCommand();
                    }
                }
            }

            _pipeline.PrintNode();

            //apply any clipping from state ClippingPath if exist
            if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                // A clip path left by earlier Clip-mode text is applied before any other text is
                // drawn, and then cleared so it takes effect once.
                if (state.UnregisterTreeNode != null)
                {
                    ClipPath(state.UnregisterTreeNode, state, PdfFillMode.Winding, false); //force clip text
                    state.UnregisterTreeNode = null;
                }
            }

            //fill or stroke?
            switch (state.TextRenderingMode)
            {
                // Text is always filled with the winding rule, and isText is true for every call
                // below.
                case PdfTextRenderingMode.Fill:
                    FillPath(_pipeline, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    StrokePath(_pipeline, state, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    FillPath(_pipeline, state, PdfFillMode.Winding, true);
                    StrokePath(_pipeline, state, true);
                    break;
                case PdfTextRenderingMode.FillClip:
                    FillPath(_pipeline, state, PdfFillMode.Winding, true);
                    ClipPath(_pipeline, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.StrokeClip:
                    StrokePath(_pipeline, state, true);
                    ClipPath(_pipeline, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    FillPath(_pipeline, state, PdfFillMode.Winding, true);
                    StrokePath(_pipeline, state, true);
                    ClipPath(_pipeline, state, PdfFillMode.Winding, true);
                    break;
                // New outlines are merged into a clip path that is already pending from earlier
                // Clip-mode text. Otherwise a new path is made from _pipeline, and it waits for
                // the check near the top of this method.
                case PdfTextRenderingMode.Clip:
                    //save path and apply clipping at the end of the text
                    if (state.UnregisterTreeNode != null)
                    {
                        //merge with existing
                        state.UnregisterTreeNode.ReplaceProject(_pipeline);
                    }
                    else
                    {
                        state.UnregisterTreeNode = new ExtensibleGraphicPath((GraphicPath)_pipeline);
                    }
                    break;
                // Any mode not listed here paints and clips nothing, although the path has been
                // built.
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws Type 3 glyphs by wrapping each glyph's content stream in a PdfCosStream form and
        /// rendering it through RenderFormXObject, with the glyph placed by the CTM. The form has a
        /// made-up square /BBox, the font matrix as /Matrix and the font's resources.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix offsetMatrix = null;
            var fontType3Font = state.ChangeComponent.AttachDevice.AttachStore as PathOptions;

            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                // This writes into the font dictionary itself, so later uses of the font see the
                // page resources too.
                state.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources]; //use pages resources
            }

            // fontState uses the fill colour as its stroke colour as well, so stroke operations
            // inside a glyph use the text fill colour.
            PdfRenderingGraphicsState fontState = new PdfRenderingGraphicsState(state);
            fontState.StrokeColor = state.FillColor;
            fontState.StrokeColorSpace = state.FillColorSpace;

            double[] currentCharD0D1 = { 0, 0, 0 };
            for (int i = 0; i < fontState.LoadBitmap.Count; i++)
            {
                offsetMatrix = new PdfMatrix(fontState.ProcessBuilder);
                offsetMatrix.TX = fontState.LoadBitmap[i].X;
                offsetMatrix.TY = fontState.LoadBitmap[i].Y;

                // The CTM is reset from the text state's CTM for each glyph before the glyph
                // offset is multiplied in, so offsets do not add up from one glyph to the next.
                fontState.CTM.UpdateFrom(state.CTM);
                fontState.CTM.Multiply(offsetMatrix);

                //render glyph
                PdfMatrix charTransform = fontType3Font.CopyPath;
                PdfStream charStream = fontType3Font.ChangeDisk(fontState.LoadBitmap[i].GlyphIndex);

                if (charStream != null)
                {
                    // currentCharD0D1 is reused from glyph to glyph, and ToggleAspect fills it for
                    // the current glyph index.
                    fontState.ChangeComponent.ToggleAspect(fontState.LoadBitmap[i].GlyphIndex, currentCharD0D1);

                    // With the third value 0, it becomes 10 and the /BBox below is [-100 -100 100
                    // 100]. A value of 50 would give [-500 -500 500 500].
                    if (currentCharD0D1[2] == 0)
                    {
                        currentCharD0D1[2] = 10d; //fake bbox
                    }

                    // The glyph stream is read in full from position 0 into a new array, which
                    // becomes the form's stream data.
                    charStream.Position = 0;
                    var charStreamBuffer = new byte[charStream.Length];
                    charStream.Read(charStreamBuffer, 0, charStreamBuffer.Length);
                    var formXObject = new PdfCosStream();
                    formXObject.Stream = charStreamBuffer;
                    var bBoxArray = new PdfCosArray();
                    bBoxArray.Add(new PdfCosNumber(-currentCharD0D1[2]*10d));
                    bBoxArray.Add(new PdfCosNumber(-currentCharD0D1[2]*10d));
                    bBoxArray.Add(new PdfCosNumber(currentCharD0D1[2]*10d));
                    bBoxArray.Add(new PdfCosNumber(currentCharD0D1[2]*10d));
                    ((PdfCosDictionary) formXObject)[PdfNames.BBox] = bBoxArray;

                    // The font matrix becomes the form /Matrix, so RenderFormXObject multiplies it
                    // onto the glyph CTM.
                    var matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(charTransform.M11));
                    matrixArray.Add(new PdfCosNumber(charTransform.M12));
                    matrixArray.Add(new PdfCosNumber(charTransform.M21));
                    matrixArray.Add(new PdfCosNumber(charTransform.M22));
                    matrixArray.Add(new PdfCosNumber(charTransform.TX));
                    matrixArray.Add(new PdfCosNumber(charTransform.TY));
                    ((PdfCosDictionary) formXObject)[PdfNames.Matrix] = matrixArray;

                    ((PdfCosDictionary) formXObject)[PdfNames.Resources] =
                        fontState.FontDictionary[PdfNames.Resources];

                    // Each glyph form goes through the full form path, including the BBox clip and
                    // a nested parser in the active list.
                    RenderFormXObject(formXObject, fontState, true);
                }
            }
        }

        /// <summary>
        /// The bbox is cloned, the clone is mapped through _pageMatrix, and both boxes go to
        /// BuildFunction. This leaves the caller's bbox array unchanged by the mapping.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            //create transparency group shape
            double[] bboxClone = new double[bbox.Length];
            Array.Copy(bbox, bboxClone, bbox.Length);
            ImageAttribute.NavigateMethod(_pageMatrix, bboxClone);
            _renderSurface.BuildFunction(bbox, bboxClone, state, transparencyGroup);
        }

        /// <summary>
        /// RenderFormXObject calls this with the caller's state, not with the form state used for
        /// drawing.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            _renderSurface.DisposeSolution(state, transparencyGroup);
        }
    }
}
