/*
 * Turns one PDF page into drawing calls on a graphics back end. ExitActivator builds the base page
 * transform and then calls RenderPageContent, which joins the page's content streams, parses them
 * with a ReferenceList and draws the appearance of each visible annotation. Every ReferenceList
 * created here is wired through AttachRendererEvents, so content events from the page, nested form
 * XObjects, soft masks, tiling patterns and glyph procedures all come back to the handlers below
 * and go to the same _graphicRenderer. Per-page state, such as the base transform, the image
 * decoder context and the error mode, is set up first and shared by the nested renderers.
 * CloneCommand cancels rendering by setting _disposed, which is checked between steps, and by
 * stopping the renderers that are active.
 */
namespace MivaFen.Render.Uwp
{
    using System;
    using System.Collections.Generic;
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

    /// <summary>
    /// Holds the rendering state for the page passed to the constructor; ExitActivator runs the
    /// render and CloneCommand cancels it.
    /// </summary>
    class DeviceConverter
    {
        /// <summary>
        /// True when rendering runs in a viewer context, with worker threads, or through a
        /// ProjectQueue service; computed in RenderPageContent and passed to every ReferenceList.
        /// </summary>
        private bool _isRendering;
        /// <summary>
        /// Thread count handed to every ReferenceList; a configured value of 0 becomes 1.
        /// </summary>
        private int _renderThreadsCount;
        /// <summary>
        /// One 1 MB scratch buffer allocated in the constructor and passed to every ReferenceList
        /// this instance creates, including the nested ones for forms and patterns.
        /// </summary>
        private byte[] _reusableRenderBuffer;
        /// <summary>
        /// When set, form and soft-mask bounding boxes are not mapped through the CTM with
        /// PrintDirectory, and a soft mask carries its combined CTM on the rendering state instead.
        /// </summary>
        private bool _isVectorRendering;
        private PdfPage _page;
        private int _pageIndex;
        /// <summary>
        /// Shared with the caller; generic exceptions are appended here as PdfRenderingError
        /// entries with this page index, and the list is also handed to each ReferenceList.
        /// </summary>
        private List<PdfRenderingError> _errors;
        private PdfRenderingErrorHandling _renderingErrorHandling;
        /// <summary>
        /// Page-to-device matrix built in ExitActivator; it maps soft-mask and transparency-group
        /// boxes and is passed to tiling-pattern painting.
        /// </summary>
        private PdfMatrix _baseTransform;
        /// <summary>
        /// Back end that receives every drawing call. It is assigned in ExitActivator before any
        /// content is parsed, and every event handler below dereferences it.
        /// </summary>
        private MenuItem _graphicRenderer;
        /// <summary>
        /// ReferenceList instances that are currently parsing; CloneCommand calls Stop on each.
        /// Each entry is added before parsing and removed after it.
        /// </summary>
        private List<ReferenceList> _renderingLayers;
        private PdfImageDecoderContext _imageDecoderContext;
        private PdfFontSubstitution _fontSubstitution;
        private Dictionary<long, object> _fontRenderingCache;
        private PdfLayerRenderTarget _pageRenderTarget;
        private PdfCosDictionary _newResourceStore;
        private bool _disposed;
        /// <summary>
        /// Form streams currently being parsed, in nesting order. They are compared by reference so
        /// that a form cannot render itself recursively.
        /// </summary>
        private List<PdfCosStream> _formsInProgress = new List<PdfCosStream>();

        /// <summary>
        /// Only the buffer and the page data are set here; _graphicRenderer and the base transform
        /// stay unset until ExitActivator runs.
        /// </summary>
        internal DeviceConverter(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
        {
            _page = page;
            _renderingLayers = new List<ReferenceList>();
            _disposed = false;
            _isVectorRendering = false;
            _pageIndex = pageIndex;
            _errors = errors;
            _reusableRenderBuffer = new byte[1 * 1024 * 1024];
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int IncreaseWindow
        {
            get
            {
                return _pageIndex;
            }
        }

        /// <summary>
        /// Entry point for rendering the page. It builds _baseTransform from the crop box, or the
        /// media box when CropBox is null, and from the page rotation. It turns on vector mode when
        /// settings contain Quadrifoglio or Experimental, then renders the content unless
        /// CloneCommand has already run. Only the keys of settings are read.
        /// </summary>
        internal void ExitActivator(PdfTileRenderer tileRenderer, MenuItem renderService, double tileX, double tileY, PdfRendererSettings rendererSettings, Dictionary<string, string> settings)
        {
            PdfStandardRectangle box = _page.CropBox;

            if (box == null)
            {
                box = _page.MediaBox;
            }

            var bbox = new BoundingBox(box.LLX, box.LLY, box.URX, box.URY);
            box = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
            _baseTransform = new PdfMatrix();

            // Both scale factors are 1, so the only effect of the scaling step below is the
            // vertical flip from -verSize.
            double horSize = 1;
            double verSize = 1;

            // The translation moves the crop box's upper-left corner (LLX, URY) to the origin, and
            // the -1 vertical scale makes y grow downward. If the steps apply in the order
            // written, a crop box of 0 0 612 792 maps its top-left corner (0, 792) to (0, 0), and
            // its bottom-left corner (0, 0) translates to (0, -792) and flips to (0, 792).
            _baseTransform.Translate(-box.LLX, -box.URY);
            _baseTransform.Multiply(PdfMatrix.ScaledMatrix(horSize, -verSize), true);
            _baseTransform.Multiply(PdfMatrix.RotatedMatrix(_page.Rotation), true);

            // Either key turns on vector mode here. RenderPageContent then sets _isVectorRendering
            // again from Quadrifoglio alone. With only Experimental present, the flag is false
            // again while content is parsed, but the surface reset and tile matrix below still
            // apply.
            if (settings.ContainsKey("Quadrifoglio") || settings.ContainsKey("Experimental"))
            {
                _isVectorRendering = true;

                if (rendererSettings.RenderingSurface != null)
                {
                    // Resets the base surface bounds to start at 0,0 and keeps their current width
                    // and height.
                    rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // In vector mode with a tile renderer, the tile renderer's matrix replaces the
                    // one computed above entirely, rotation included.
                    _baseTransform = tileRenderer.GraphicRenderer.GetRenderingMatrix(box.LLX, box.LLY, box.URX, box.URY, _page.Rotation);
                }
            }

            // If CloneCommand ran before this call, nothing is rendered and _graphicRenderer stays
            // unset.
            if (!_disposed)
            {
                _graphicRenderer = renderService;

                RenderPageContent(renderService, tileX, tileY, rendererSettings, settings);
            }
        }

        /// <summary>
        /// Cancels rendering. _disposed is checked between content streams, before parsing and
        /// between annotations, and each ReferenceList still parsing is told to Stop.
        /// </summary>
        internal void CloneCommand()
        {
            _disposed = true;

            for (int i = 0; i < _renderingLayers.Count; i++)
            {
                _renderingLayers[i].Stop();
            }
        }

        /// <summary>
        /// Copies the per-page settings into fields so the nested renderers for forms, patterns and
        /// glyphs can reuse them, and builds the image decoder context from the settings keys. It
        /// then joins the page content into one stream, parses it and draws the annotations. Errors
        /// are handled by the catch blocks at the end, according to rendererSettings.ErrorHandling.
        /// </summary>
        private void RenderPageContent(MenuItem renderService, double tileX, double tileY, PdfRendererSettings rendererSettings, Dictionary<string, string> settings)
        {
            _pageRenderTarget = rendererSettings.LayerRenderTarget;
            _newResourceStore = rendererSettings.DisableBuilder;
            _fontSubstitution = rendererSettings.FontSubstitution;
            _fontRenderingCache = rendererSettings.InsertDisk;

            // Overwrites the value ExitActivator may have set; from here on, only the Quadrifoglio
            // key keeps vector mode on.
            _isVectorRendering = settings.ContainsKey("Quadrifoglio");

            _renderingErrorHandling = rendererSettings.ErrorHandling;

            // Same fallback as ExitActivator: the media box is used when the page has no crop box.
            // The box is passed to PdfPageRenderer.ExitToolbox together with the content.
            PdfStandardRectangle box = _page.CropBox;

            if (box == null)
            {
                box = _page.MediaBox;
            }

            // Imaging

            _imageDecoderContext = new PdfImageDecoderContext();
            // Each decoder option is on only when its key is present in settings; the values of
            // the keys are never read.
            _imageDecoderContext.DecodeForRendering = settings.ContainsKey("FastJpegHandling");
            _imageDecoderContext.DecodeForNextGenEngine = settings.ContainsKey("Quadrifoglio");
            _imageDecoderContext.DecodeForNextGenNativeEngine = settings.ContainsKey("NativeQuadrifoglio");
            _imageDecoderContext.DecodeToBgra = settings.ContainsKey("DecodeToBgra");
            _imageDecoderContext.AlignStrideTo4Bytes = settings.ContainsKey("AlignStrideTo4Bytes");
            _imageDecoderContext.Force32BitImages = settings.ContainsKey("Force32BitImages");

            // Contents may be an array of streams or a single stream. The array case is tried
            // first, and the single-stream case is used only when that cast yields null.
            PdfCosArray contents = _page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;

            if (contents != null)
            {
                // The array parts are copied into one new stream so that they are parsed as a
                // single content stream.
                contentStream = new PdfBlockStream();
                contentStream.WriteByte(0x71); //add q operator to stream beginning
                contentStream.WriteByte((byte)'\n');

                for (int i = 0; i < contents.Length; i++)
                {
                    // Cancellation is checked before each part, so a cancel here returns without
                    // parsing anything.
                    if (_disposed)
                    {
                        return;
                    }

                    PdfCosStream subStream = contents[i] as PdfCosStream;

                    // Array entries that are not streams are skipped. A space separates
                    // consecutive parts so that the last token of one part cannot run into the
                    // first token of the next.
                    if (subStream != null)
                    {
                        subStream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)' ');
                    }
                }

                contentStream.WriteByte(0x51); //add Q operator to stream end
                contentStream.WriteByte((byte)'\n');

                PdfPageRenderer.ExitToolbox(contentStream, box);
            }
            else
            {
                // A single stream is used through its DecodedStream directly, with a newline
                // appended, instead of being copied.
                PdfCosStream singleContentStream = _page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (singleContentStream != null)
                {
                    contentStream = singleContentStream.DecodedStream;
                    contentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.ExitToolbox(contentStream, box);
                }
            }

            // Rendering

            if (_disposed)
            {
                return;
            }

            // Example: a non-viewer render with RenderThreadCount 0 and a service that is not a
            // ProjectQueue gives _isRendering false and, after the next step, one thread.
            _isRendering = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || renderService is ProjectQueue;
            _renderThreadsCount = rendererSettings.RenderThreadCount;

            if (_renderThreadsCount == 0)
            {
                _renderThreadsCount = 1;
            }

            try
            {


                // This renderer is created even when the page has no content, because the
                // annotation loop uses its InsertQueue to test optional-content visibility.
                ReferenceList pageContentRenderer = new ReferenceList(_fontRenderingCache, _pageIndex, _errors, _reusableRenderBuffer, rendererSettings.LayerRenderTarget, rendererSettings.DisableBuilder, _isRendering, _renderThreadsCount);

                if (contentStream != null)
                {
                    // Rewinds the stream that was just written to, so parsing starts at the first
                    // byte.
                    contentStream.Position = 0;
                    pageContentRenderer.variableHandle = _fontSubstitution;
                    pageContentRenderer.ResolveServer = _imageDecoderContext;
                    pageContentRenderer.Context = _page; //set page as context to render content stream
                    pageContentRenderer.TestDisk = _renderingErrorHandling;

                    // The renderer is registered in _renderingLayers before parsing so
                    // CloneCommand can stop it mid-parse, and its events are attached so every
                    // content operator reaches the handlers below. Both steps are undone after
                    // ParseContent returns.
                    _renderingLayers.Add(pageContentRenderer);
                    AttachRendererEvents(pageContentRenderer);

                    pageContentRenderer.ParseContent(contentStream, true, true);
                    DetachRendererEvents(pageContentRenderer);
                    _renderingLayers.Remove(pageContentRenderer);
                }

                // Annotation appearances are drawn with text, images and graphics all enabled,
                // whatever the caller set. The old values are saved here and put back in the
                // finally block.
                bool oldRenderText = rendererSettings.RenderText;
                bool oldRenderImages = rendererSettings.RenderImages;
                bool oldRenderGraphics = rendererSettings.RenderGraphics;
                rendererSettings.RenderText = true;
                rendererSettings.RenderImages = true;
                rendererSettings.RenderGraphics = true;
                try
                {

                // Annotations are drawn after the page content and in list order, so later ones
                // paint over earlier ones and over the page.
                for (int i = 0; i < _page.Annotations.Count; i++)
                {
                    if (_disposed)
                    {
                        return;
                    }

                    bool visibleLayer = true;
                    // An annotation with an OC dictionary is drawn only when InsertQueue reports
                    // it visible for the requested layer target; an annotation without OC counts
                    // as visible.
                    PdfCosDictionary optionalContentGroups = _page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                    if (optionalContentGroups != null)
                    {
                        visibleLayer = pageContentRenderer.InsertQueue(optionalContentGroups, rendererSettings.LayerRenderTarget);
                    }

                    if (visibleLayer)
                    {
                        // Widgets are filtered by their own visibility and by the RenderFormFields
                        // switch, and are not checked against Hidden or Invisible. Other
                        // annotation types are filtered by RenderAnnotations, Hidden and
                        // Invisible.
                        if (_page.Annotations[i].Type == PdfAnnotationType.Widget)
                        {
                            if ((_page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || !rendererSettings.RenderFormFields)
                            {
                                continue;
                            }
                        }
                        else if (!rendererSettings.RenderAnnotations || _page.Annotations[i].Hidden || _page.Annotations[i].Invisible)
                        {
                            continue;
                        }

                        //draw annotation appearance stream
                        RenderAnnotationAppearance(_page.Annotations[i]);
                    }
                }

                }
                finally
                {
                // These flags are restored on every path, also after an exception or an early
                // return on cancel.
                rendererSettings.RenderText = oldRenderText;
                rendererSettings.RenderImages = oldRenderImages;
                rendererSettings.RenderGraphics = oldRenderGraphics;
                }
            }
            catch (Core.Exceptions.PdfInvalidPageContentException)
            {
                // Invalid content is rethrown under PrintErrorMessages or
                // ThrowExceptionForAnyErrors. In the other modes it ends rendering of this page
                // silently, and nothing is added to _errors.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.PrintErrorMessages || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // PdfInvalidDataException is rethrown only when every error must throw; otherwise
                // rendering stops without an error entry.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
                // is recorded as a GenericError carrying the page index and the message, and the
                // rest of the page is skipped.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Finds an appearance stream for the annotation, generating one when needed, and draws it
        /// as a form XObject whose BBox is scaled and moved to fit the annotation's Rect.
        /// </summary>
        private void RenderAnnotationAppearance(PdfAnnotation annot)
        {
            PdfCosStream appearanceStream = null;

            // Check widgets pick the normal appearance for their current checked state; all other
            // annotations use NormalAppearance.
            if (annot is PdfCheckWidget)
            {
                var widget = (PdfCheckWidget)annot;
                var appearance = widget.Checked ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;

                if (appearance != null)
                {
                    appearanceStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annot.NormalAppearance != null)
            {
                appearanceStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check widgets and have a visual rectangle of positive
            // width and height get a generated appearance through CreateAppearance. A check widget
            // without an appearance for its state draws nothing.
            if (appearanceStream == null && !(annot is PdfCheckWidget) && annot.VisualRectangle != null)
            {
                var visRect = annot.VisualRectangle;

                if (visRect.Width > 0 && visRect.Height > 0)
                {
                    annot.CreateAppearance(true);

                    if (annot.NormalAppearance != null)
                    {
                        appearanceStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }

            if (appearanceStream != null)
            {
                PdfCosArray rectArr = annot.CosDictionary[PdfNames.Rect] as PdfCosArray;

                // Without a Rect array nothing is drawn. The corners are normalized next so that
                // llx <= urx and lly <= ury. A Rect of 200 100 50 20 becomes llx 50, lly 20, urx
                // 200, ury 100, which gives aw 150 and ah 80.
                if (rectArr != null)
                {
                    double llx = rectArr.GetElementAsNumber(0);
                    double lly = rectArr.GetElementAsNumber(1);
                    double urx = rectArr.GetElementAsNumber(2);
                    double ury = rectArr.GetElementAsNumber(3);

                    if (urx < llx)
                    {
                        double temp = urx;
                        urx = llx;
                        llx = temp;
                    }

                    if (ury < lly)
                    {
                        double temp = ury;
                        ury = lly;
                        lly = temp;
                    }

                    double aw = urx - llx;
                    double ah = ury - lly;

                    // The appearance is drawn only when it has a BBox and the Rect has a nonzero
                    // size below 65535 in each direction.
                    PdfCosArray bbox = appearanceStream[PdfNames.BBox] as PdfCosArray;

                    if (bbox != null && aw != 0 && ah != 0 && aw < UInt16.MaxValue && ah < UInt16.MaxValue)
                    {
                        double[] clipBox = new double[4];
                        clipBox[0] = bbox.GetElementAsNumber(0);
                        clipBox[1] = bbox.GetElementAsNumber(1);
                        clipBox[2] = bbox.GetElementAsNumber(2);
                        clipBox[3] = bbox.GetElementAsNumber(3);

                        // The BBox gets the same corner normalization as the Rect.
                        if (clipBox[2] < clipBox[0])
                        {
                            double temp = clipBox[2];
                            clipBox[2] = clipBox[0];
                            clipBox[0] = temp;
                        }

                        if (clipBox[3] < clipBox[1])
                        {
                            double temp = clipBox[3];
                            clipBox[3] = clipBox[1];
                            clipBox[1] = temp;
                        }

                        PdfCosArray matrix = appearanceStream[PdfNames.Matrix] as PdfCosArray;

                        // A missing Matrix entry is treated as the identity matrix. The BBox is
                        // then passed through PrintDirectory on that matrix before the ratios are
                        // taken.
                        var matrix2 = matrix != null ? matrix.CheckProcess() : new PdfMatrix();

                        matrix2.PrintDirectory(clipBox);

                        // The ratios scale the mapped BBox onto the Rect, and the offsets line up
                        // their lower-left corners. Continuing the example with a mapped box of 0
                        // 0 75 40: horRatio is 150 / 75 = 2, verRatio is 80 / 40 = 2, and the
                        // offsets are 50 - 0 * 2 = 50 and 20 - 0 * 2 = 20, so the CTM is [2 0 0 2
                        // 50 20]. A box with zero width or height gives a ratio of 0.
                        double horRatio = clipBox[2] == clipBox[0] ? 0 : aw / (clipBox[2] - clipBox[0]);
                        double verRatio = clipBox[3] == clipBox[1] ? 0 : ah / (clipBox[3] - clipBox[1]);

                        double appearanceTx = llx - clipBox[0] * horRatio;
                        double appearanceTy = lly - clipBox[1] * verRatio;

                        // A fresh graphics state is used, so the appearance inherits nothing from
                        // the page content; only its CTM is set.
                        PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState();

                        renderingState.CTM = new PdfMatrix(horRatio, 0, 0, verRatio, appearanceTx, appearanceTy);

                        // forText is false, so this is a plain form draw that goes through the
                        // same recursion guard and bounding-box clip as the form XObjects inside
                        // content.
                        RenderFormXObject(appearanceStream, renderingState, false);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes this instance's handlers to all fourteen events of a ReferenceList, so
        /// content from any nesting level is drawn through the same handlers and _graphicRenderer.
        /// Every call must be paired with DetachRendererEvents on the same renderer, or the
        /// handlers stay subscribed.
        /// </summary>
        private void AttachRendererEvents(ReferenceList renderer)
        {
            renderer.previousCategory += SaveGraphicsState;
            renderer.windowLength += RestoreGraphicsState;
            renderer.firstValues += UpdateGraphicsState;
            renderer.nodeID += StrokePath;
            renderer.namesHandle += FillPath;
            renderer.timerLength += FillStrokePath;
            renderer.activeVariable += ClipPath;
            renderer.sessionHandle += PaintShading;
            renderer.queryCount += ApplySoftMask;
            renderer.messageToken += DrawImage;
            renderer.currentNode += DrawInlineImage;
            renderer.nodeHandle += RenderFormXObject;
            renderer.linePosition += ApplyPattern;
            renderer.urlEnabled += RenderTextGlyphs;
        }

        /// <summary>
        /// Removes exactly the handlers that AttachRendererEvents added.
        /// </summary>
        private void DetachRendererEvents(ReferenceList renderer)
        {
            renderer.previousCategory -= SaveGraphicsState;
            renderer.windowLength -= RestoreGraphicsState;
            renderer.firstValues -= UpdateGraphicsState;
            renderer.nodeID -= StrokePath;
            renderer.namesHandle -= FillPath;
            renderer.timerLength -= FillStrokePath;
            renderer.activeVariable -= ClipPath;
            renderer.sessionHandle -= PaintShading;
            renderer.queryCount -= ApplySoftMask;
            renderer.messageToken -= DrawImage;
            renderer.currentNode -= DrawInlineImage;
            renderer.nodeHandle -= RenderFormXObject;
            renderer.linePosition -= ApplyPattern;
            renderer.urlEnabled -= RenderTextGlyphs;
        }

        /// <summary>
        /// Forwards to _graphicRenderer.OrderConnection. The pattern branches of StrokePath and
        /// FillPath call the same method directly to open their save/restore bracket.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.OrderConnection(renderingState);
        }

        /// <summary>
        /// Forwards to _graphicRenderer.FindGroup, the counterpart that closes what
        /// SaveGraphicsState opened.
        /// </summary>
        private void RestoreGraphicsState(PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.FindGroup(renderingState);
        }

        /// <summary>
        /// Forwards graphics-state changes to _graphicRenderer.ReducePackage.
        /// </summary>
        private void UpdateGraphicsState(PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.ReducePackage(renderingState);
        }

        /// <summary>
        /// Strokes a path; with no stroke color space nothing is drawn. A Pattern color space with
        /// a pattern set is handled between OrderConnection and FindGroup: the shading is painted
        /// through OrderFunction, or the tiling pattern through ExitActivator with _baseTransform,
        /// and ClipDepth is lowered by one before the restore. Every other case, including a
        /// Pattern color space with no pattern, goes to ExitToolbox.
        /// </summary>
        private void StrokePath(GraphicPath path, PdfRenderingGraphicsState renderingState, bool stroke)
        {
            if (renderingState.StrokeColorSpace != null)
            {
                if (renderingState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (renderingState.StrokePattern != null)
                    {
                        if (renderingState.StrokePattern.Shading != null)
                        {
                            _graphicRenderer.OrderConnection(renderingState);
                            _graphicRenderer.QuoteTreeNode(path, renderingState);
                            _graphicRenderer.OrderFunction(renderingState.StrokePattern.Shading, renderingState, false, true);
                            renderingState.ClipDepth--;
                            _graphicRenderer.FindGroup(renderingState);
                            return;
                        }
                        else
                        {
                            _graphicRenderer.OrderConnection(renderingState);
                            _graphicRenderer.QuoteTreeNode(path, renderingState);
                            _graphicRenderer.ExitActivator(path, renderingState, _baseTransform, true);
                            renderingState.ClipDepth--;
                            _graphicRenderer.FindGroup(renderingState);
                            return;
                        }
                    }
                }

                _graphicRenderer.ExitToolbox(path, renderingState, stroke);
            }
        }

        /// <summary>
        /// Same structure as StrokePath but for filling. The path goes to CloneOptions, the same
        /// call ClipPath uses, and the plain case calls ToggleToolbar with the fill mode and
        /// forText.
        /// </summary>
        private void FillPath(GraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool forText)
        {
            if (renderingState.FillColorSpace != null)
            {
                if (renderingState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (renderingState.FillPattern != null)
                    {
                        if (renderingState.FillPattern.Shading != null)
                        {
                            _graphicRenderer.OrderConnection(renderingState);
                            _graphicRenderer.CloneOptions(path, renderingState, fillMode, forText);
                            _graphicRenderer.OrderFunction(renderingState.FillPattern.Shading, renderingState, forText, false);
                            renderingState.ClipDepth--;
                            _graphicRenderer.FindGroup(renderingState);
                            return;
                        }
                        else
                        {
                            _graphicRenderer.OrderConnection(renderingState);
                            _graphicRenderer.CloneOptions(path, renderingState, fillMode, forText);
                            _graphicRenderer.ExitActivator(path, renderingState, _baseTransform, forText);
                            renderingState.ClipDepth--;
                            _graphicRenderer.FindGroup(renderingState);
                            return;
                        }
                    }
                }

                _graphicRenderer.ToggleToolbar(path, renderingState, fillMode, forText);
            }
        }

        /// <summary>
        /// Fills first and strokes second, so the stroke is drawn over the fill.
        /// </summary>
        private void FillStrokePath(GraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool forText)
        {
            FillPath(path, renderingState, fillMode, forText);

            // When LineWidth is 0, MiterLimit is set to 0 for the stroke only and then restored
            // from the saved value, so the state goes back to the parser with its original miter
            // limit.
            double miterLimit = renderingState.MiterLimit;

            if (renderingState.LineWidth == 0)
            {
                renderingState.MiterLimit = 0;
            }

            StrokePath(path, renderingState, forText);

            if (renderingState.LineWidth == 0)
            {
                renderingState.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Calls DisconnectProcess on the path itself before passing it to CloneOptions.
        /// RenderTextGlyphs fills or strokes a glyph path before clipping with it, so those draws
        /// happen before this call.
        /// </summary>
        private void ClipPath(GraphicPath path, PdfRenderingGraphicsState renderingState, PdfFillMode fillMode, bool forText)
        {
            path.DisconnectProcess();
            _graphicRenderer.CloneOptions(path, renderingState, fillMode, forText);
        }

        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.OrderFunction(shading, renderingState, true, false);
        }

        /// <summary>
        /// XObject images go to DisconnectProcess and inline images go to FreeImage; both receive
        /// the current state unchanged.
        /// </summary>
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.DisconnectProcess(image, renderingState);
        }

        private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState renderingState)
        {
            _graphicRenderer.FreeImage(image, renderingState);
        }

        /// <summary>
        /// Draws a form XObject. The form Matrix is combined with the current CTM, a copy of the
        /// state is saved, the content is clipped to the form BBox and parsed by a nested
        /// ReferenceList that shares this page's settings, and the state is then restored. A
        /// transparency group is opened before the save and closed after the restore.
        /// </summary>
        private void RenderFormXObject(PdfCosStream formXObject, PdfRenderingGraphicsState renderingState, bool forText)
        {
            // Recursion guard: if this exact stream object is already being parsed further up, the
            // nested call returns without drawing, so a form that invokes itself cannot loop. The
            // comparison is by reference, so a different stream object with the same content is
            // not blocked.
            if (_formsInProgress.Exists(f => ReferenceEquals(f, formXObject)))
            {
                return;
            }

            // oldCTM is a copy, so combining it with the form Matrix leaves renderingState.CTM
            // unchanged.
            PdfMatrix oldCTM = new PdfMatrix(renderingState.CTM);
            PdfFormXObject xObject = new PdfFormXObject(formXObject);
            PdfMatrix xObjectMatrix = xObject.Matrix;

            if (xObjectMatrix != null)
            {
                oldCTM.Multiply(xObjectMatrix, false);
            }

            // The nested parser works on a copy of the caller's state; LoadActivator and
            // SelectXmlFile mark that copy as the state of a form.
            PdfRenderingGraphicsState savedGS = new PdfRenderingGraphicsState(renderingState);
            savedGS.LoadActivator = true;

            savedGS.CTM = oldCTM;
            savedGS.SelectXmlFile = "FormXObjectGS";

            PdfCosArray xObjecBBox = formXObject[PdfNames.BBox] as PdfCosArray;

            // Without a BBox array, or with a BBox of fewer than four values, the form is not
            // drawn at all.
            if (xObjecBBox != null)
            {
                double[] bbox = xObjecBBox.SavePath();

                // A BBox of exactly 32768, 32768, Int16.MinValue, Int16.MinValue is skipped
                // without drawing.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == System.Int16.MinValue && bbox[3] == System.Int16.MinValue)
                {
                    return;
                }

                if (bbox.Length >= 4)
                {
                    // The clip path copies its points out of bbox here, before PrintDirectory may
                    // map bbox below, so the clip stays in form space.
                    GraphicPath boxPath = CreateBoxPath(bbox);

                    // With a non-Normal blend mode or a soft mask, and not in vector mode, bbox is
                    // mapped by the combined CTM at this point.
                    if ((renderingState.BlendMode != PdfBlendMode.Normal) || (renderingState.NavigateEditor != null))
                    {
                        if (!_isVectorRendering)
                        {
                            oldCTM.PrintDirectory(bbox);
                        }
                    }

                    PdfTransparencyGroup group = xObject.TransparencyGroup as PdfTransparencyGroup;

                    if (group != null)
                    {
                        // The bbox is transformed here only for a Normal blend mode and no soft mask. The
                        // other cases were already transformed above, and doing it twice would
                        // move the box twice.
                        if (renderingState.BlendMode == PdfBlendMode.Normal && renderingState.NavigateEditor == null && !_isVectorRendering)
                        {
                            oldCTM.PrintDirectory(bbox);
                        }
                        // The group opens before SaveGraphicsState, so it encloses the saved
                        // state, the clipped content and the restore. EndTransparencyGroup runs
                        // after RestoreGraphicsState and closes it in reverse order.
                        BeginTransparencyGroup(bbox, savedGS, group);
                    }

                    SaveGraphicsState(savedGS);
                    // oldCTM is read back from savedGS after the save.
                    oldCTM = savedGS.CTM;

                    // Clips to the form BBox with the even-odd rule before any form content is
                    // parsed.
                    ClipPath(boxPath, savedGS, PdfFillMode.EvenOdd, false);

                    // The nested renderer gets the saved state and the same cache, buffer, error
                    // list, layer target, resource store and threading values as the page
                    // renderer.
                    ReferenceList contentRenderer = new ReferenceList(savedGS, _fontRenderingCache, _pageIndex, _errors, _reusableRenderBuffer, _pageRenderTarget, _newResourceStore, _isRendering, _renderThreadsCount);
                    contentRenderer.TestDisk = _renderingErrorHandling;
                    contentRenderer.variableHandle = _fontSubstitution;
                    contentRenderer.Context = new PdfFormXObject(formXObject); //set form xobject as context for rendering form
                    contentRenderer.ResolveServer = _imageDecoderContext;

                    // The renderer is registered for CloneCommand and wired to the handlers before
                    // parsing. The stream joins _formsInProgress only now, after the BBox checks
                    // have passed.
                    _renderingLayers.Add(contentRenderer);
                    AttachRendererEvents(contentRenderer);
                    _formsInProgress.Add(formXObject);

                    try
                    {
                        // Unlike the page call, this call passes false as the third argument.
                        contentRenderer.ParseContent(formXObject.DecodedStream, true, false);
                    }
                    catch (Core.Exceptions.PdfInvalidPageContentException)
                    {
                        // Invalid form content follows the same rethrow rule as page content. In
                        // the other modes the form is cut short and drawing goes on; other
                        // exception types propagate to the caller.
                        if (_renderingErrorHandling == PdfRenderingErrorHandling.PrintErrorMessages || _renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        // Removing the last entry matches this call's Add, because nested calls
                        // add and remove in stack order. The finally keeps the list correct even
                        // when an exception leaves the try block.
                        _formsInProgress.RemoveAt(_formsInProgress.Count - 1);
                    }

                    // These steps run unless an exception leaves the try block: the parser is
                    // finished, detached and unregistered, and the state is restored.
                    contentRenderer.HandleEndParsing();
                    DetachRendererEvents(contentRenderer);
                    _renderingLayers.Remove(contentRenderer);

                    RestoreGraphicsState(savedGS);

                    if (group != null)
                    {
                        // The group is closed with the caller's renderingState, not with savedGS.
                        EndTransparencyGroup(renderingState, group);
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a soft mask when the state has one, then calls PublishDockingPane whether or not
        /// a mask is present.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState renderingState)
        {
            if (renderingState.NavigateEditor != null)
            {
                // The mask must have a BBox array, because its values are read directly without a
                // check.
                double[] bboxPath = (renderingState.NavigateEditor.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray).SavePath();

                PdfMatrix oldCTM = new PdfMatrix(renderingState.CTM);
                PdfMatrix saveCTM = renderingState.CTM;

                if (renderingState.NavigateEditor.Mask.Matrix != null)
                {
                    oldCTM.Multiply(renderingState.NavigateEditor.Mask.Matrix, false);
                }

                // In raster mode the mask box is mapped through the combined CTM and then through
                // _baseTransform into device space. In vector mode the box stays as read, and the
                // combined CTM is put on renderingState for the CloneCommand call instead.
                if (!_isVectorRendering)
                {
                    oldCTM.PrintDirectory(bboxPath);
                    _baseTransform.PrintDirectory(bboxPath);
                }
                else
                {
                    renderingState.CTM = oldCTM;
                }

                _graphicRenderer.CloneCommand(bboxPath, renderingState);

                // Puts the caller's CTM object back, undoing the vector-mode swap; in raster mode
                // the CTM was never changed.
                renderingState.CTM = saveCTM;

                // The mask content is drawn with a copy of the state that has no soft mask, a
                // Normal blend and full fill and stroke alpha, so the mask is not itself masked or
                // faded. For the same reason, RenderFormXObject skips its blend/soft-mask bbox
                // mapping for this content.
                PdfRenderingGraphicsState savedGS = new PdfRenderingGraphicsState(renderingState);
                savedGS.NavigateEditor = null;
                savedGS.BlendMode = PdfBlendMode.Normal;
                savedGS.FillAlpha = 1;
                savedGS.StrokeAlpha = 1;

                // The mask's TransparencyGroup is cleared only for the duration of the
                // RenderFormXObject call and then put back.
                PdfGroupXObject group = renderingState.NavigateEditor.Mask.TransparencyGroup;
                renderingState.NavigateEditor.Mask.TransparencyGroup = null;

                RenderFormXObject(renderingState.NavigateEditor.Mask.CosDictionary as PdfCosStream, savedGS, false);
                renderingState.NavigateEditor.Mask.TransparencyGroup = group;

                // ConnectTemplate is called only after the mask content has been drawn.
                _graphicRenderer.ConnectTemplate(renderingState);
            }

            _graphicRenderer.PublishDockingPane(renderingState);
        }

        /// <summary>
        /// Builds a rectangle path over bbox from five items: a first item with command 1 at (x0,
        /// y0), items with command 2 at (x1, y0), (x1, y1) and (x0, y1), and an item with command 6
        /// and no points. For a bbox of 0 0 100 50 the points are (0,0), (100,0), (100,50) and
        /// (0,50).
        /// </summary>
        private GraphicPath CreateBoxPath(double[] bbox)
        {
            GraphicPathItem firstPathItem = new GraphicPathItem();
            firstPathItem.ItemCommand = 1;
            firstPathItem.Points = new double[] { bbox[0], bbox[1] };

            GraphicPath path = new GraphicPath(firstPathItem);

            GraphicPathItem line1 = new GraphicPathItem();
            line1.ItemCommand = 2;
            line1.Points = new double[] { bbox[2], bbox[1] };
            path.CloneOptions(line1);

            GraphicPathItem line2 = new GraphicPathItem();
            line2.ItemCommand = 2;
            line2.Points = new double[] { bbox[2], bbox[3] };
            path.CloneOptions(line2);

            GraphicPathItem line3 = new GraphicPathItem();
            line3.ItemCommand = 2;
            line3.Points = new double[] { bbox[0], bbox[3] };
            path.CloneOptions(line3);

            GraphicPathItem closePath = new GraphicPathItem();
            closePath.ItemCommand = 6;
            closePath.Points = new double[] { };

            path.CloneOptions(closePath);

            return path;
        }

        /// <summary>
        /// BeginTilingPattern and EndTilingPattern bracket the parsing of a tiling-pattern cell in
        /// ApplyPattern.
        /// </summary>
        private void BeginTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState entryGS)
        {
            _graphicRenderer.ListActivity(pattern, entryGS);
        }

        private void EndTilingPattern(GraphicPattern pattern)
        {
            _graphicRenderer.IncreaseWindow(pattern);
        }

        /// <summary>
        /// Handles a pattern operand. Only PatternType 1, which is also the default when the key is
        /// missing, is processed; other types leave the state untouched. The cell content is parsed
        /// into _graphicRenderer between BeginTilingPattern and EndTilingPattern, and the resulting
        /// GraphicPattern is stored as the stroke or fill pattern that StrokePath and FillPath
        /// check later.
        /// </summary>
        private void ApplyPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState renderingState, bool stroke)
        {
            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1)
            {
                PdfTilingPattern tilingPattern = null;

                // PaintType 1, or a missing PaintType key, makes a colored pattern, and any other
                // value makes an uncolored one. Only PaintType 2 gets a fill color below.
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

                GraphicPattern oldTilingPattern = new GraphicPattern();

                // A missing XStep or YStep reads as 0.
                oldTilingPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                oldTilingPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArr = pattern[PdfNames.Matrix] as PdfCosArray;

                if (matrixArr != null)
                {
                    double[] matrixValues = matrixArr.SavePath();

                    // The pattern Matrix is used only when it has at least six numbers; otherwise
                    // the identity [1 0 0 1 0 0] is kept.
                    if (matrixValues != null && matrixValues.Length >= 6)
                    {
                        matrix = matrixValues;
                    }
                }

                oldTilingPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // The cell is parsed in pattern space: its state starts from defaults with the
                // pattern Matrix as its CTM, not with the page CTM at the point of use.
                PdfRenderingGraphicsState entryGS = new PdfRenderingGraphicsState();
                entryGS.CTM = new PdfMatrix(oldTilingPattern.Matrix);

                PdfCosArray boxArr = pattern[PdfNames.BBox] as PdfCosArray;

                if (boxArr != null)
                {
                    double[] bbox = boxArr.SavePath();

                    // Without a BBox of at least four values the cell is not parsed, but the
                    // pattern is still stored on the state below.
                    if (bbox.Length >= 4)
                    {
                        oldTilingPattern.Bbox = bbox;

                        BeginTilingPattern(oldTilingPattern, entryGS);

                        // The cell renderer uses AllContent as its layer target and is not added
                        // to _renderingLayers, so CloneCommand does not reach it.
                        ReferenceList contentRenderer = new ReferenceList(entryGS, _fontRenderingCache, _pageIndex, _errors, _reusableRenderBuffer, PdfLayerRenderTarget.AllContent, _newResourceStore, _isRendering, _renderThreadsCount);
                        contentRenderer.Context = tilingPattern.PatternContainer; //set tiling pattern as context
                        contentRenderer.ResolveServer = _imageDecoderContext;
                        contentRenderer.TestDisk = _renderingErrorHandling;

                        AttachRendererEvents(contentRenderer);

                        contentRenderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);

                        DetachRendererEvents(contentRenderer);

                        EndTilingPattern(oldTilingPattern);
                    }
                }

                double[] colorUsed;

                PdfPatternColorSpace patternColorSpace;

                if (stroke)
                {
                    colorUsed = renderingState.StrokeColor;
                    renderingState.StrokePattern = oldTilingPattern;
                    patternColorSpace = renderingState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    colorUsed = renderingState.FillColor;
                    renderingState.FillPattern = oldTilingPattern;
                    patternColorSpace = renderingState.FillColorSpace as PdfPatternColorSpace;
                }

                // For uncolored patterns, the color comes from the current color values read in
                // the base color space named by the second element of the pattern color-space
                // array. Only DeviceRGB, DeviceCMYK and DeviceGray are recognized, and the names
                // are compared with their leading slash; for any other name ArgbFill is not set.
                if (paintType == 2)
                {
                    PdfColorSpace underlyingColorSpace = null;

                    PdfCosArray uCMCosArray = patternColorSpace.CosObject as PdfCosArray;

                    if (uCMCosArray != null)
                    {
                        if (uCMCosArray.Length > 1 && uCMCosArray[1] is PdfCosName)
                        {
                            string name = (uCMCosArray[1] as PdfCosName).Value;

                            if (name == "/DeviceRGB")
                            {
                                underlyingColorSpace = new PdfRgbColorSpace();
                            }
                            else if (name == "/DeviceCMYK")
                            {
                                underlyingColorSpace = new PdfCmykColorSpace();
                            }
                            else if (name == "/DeviceGray")
                            {
                                underlyingColorSpace = new PdfGrayColorSpace();
                            }

                            if (underlyingColorSpace != null)
                            {
                                byte[] rgbValues = new byte[3];
                                underlyingColorSpace.ConvertToRgb(colorUsed, 0, rgbValues, 0);
                                // Packs the RGB bytes into an opaque ARGB integer: for RGB 255,
                                // 128, 0 the sum is 0xFF000000 + 0xFF0000 + 0x8000 + 0x00 =
                                // 0xFFFF8000. unchecked lets the 0xff000000 constant become a
                                // negative int.
                                oldTilingPattern.ArgbFill = unchecked((int)0xff000000) + (rgbValues[0] << 16) + (rgbValues[1] << 8) + rgbValues[2];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a run of glyphs. When the font's ProcessActivator equals VectorFactory.rootUri,
        /// the glyphs go to RenderPdfType3GlyphDirectly instead. Otherwise each glyph outline is
        /// placed with the text matrix at the glyph's position, the outlines are merged into one
        /// path, and that path is painted according to TextRenderingMode.
        /// </summary>
        private void RenderTextGlyphs(PdfRenderingGraphicsState renderingState)
        {
            if (renderingState.AddComponent.RegisterAspect.ReducePackage.ProcessActivator == VectorFactory.rootUri)
            {
                RenderPdfType3GlyphDirectly(renderingState);
                return;
            }

            //render text rendering mode
            PdfMatrix textTransformMatrix = null;

            GraphicPath allGlyphPaths = new GraphicPath();

            for (int i = 0; i < renderingState.DisconnectServer.Count; i++)
            {
                // Each glyph gets a fresh copy of LoadSolution with its translation replaced by
                // the glyph's X and Y, so positions never accumulate across glyphs.
                textTransformMatrix = new PdfMatrix(renderingState.LoadSolution);
                textTransformMatrix.TX = renderingState.DisconnectServer[i].X;
                textTransformMatrix.TY = renderingState.DisconnectServer[i].Y;

                // Glyphs without a VectorGlyph add nothing to the path.
                if (renderingState.DisconnectServer[i].VectorGlyph != null)
                {
                    for (int j = 0; j < renderingState.DisconnectServer[i].VectorGlyph.SavePath.Count; j++)
                    {
                        GraphicPath path = new GraphicPath(renderingState.DisconnectServer[i].VectorGlyph.SavePath[j]);
                        path.ShowStub(textTransformMatrix);
                        path.OrderFunction(textTransformMatrix.TX, textTransformMatrix.TY);
                        path.DisconnectProcess();

                        allGlyphPaths.ToggleToolbar(path);
                    }
                }
            }

            // QuoteTreeNode is called once on the merged path before the path is used.
            allGlyphPaths.QuoteTreeNode();

            // A clip collected by earlier Clipping-mode text is applied, and then cleared, as soon
            // as text with any other mode arrives, before this run is drawn.
            if (renderingState.TextRenderingMode != PdfTextRenderingMode.Clipping && renderingState.ExitDeployment != null)
            {
                ClipPath(renderingState.ExitDeployment, renderingState, PdfFillMode.EvenOdd, false);
                renderingState.ExitDeployment = null;
            }

            // Each mode maps to fill, stroke and clip calls in that order, all with the even-odd
            // rule and forText true. Clipping draws nothing and only collects, and any mode not
            // listed here draws nothing.
            switch (renderingState.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    FillPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true);
                    break;

                case PdfTextRenderingMode.Stroke:
                    StrokePath(allGlyphPaths, renderingState, true);
                    break;

                case PdfTextRenderingMode.FillStroke:
                    FillPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true);
                    StrokePath(allGlyphPaths, renderingState, true);
                    break;

                case PdfTextRenderingMode.FillAndClip:
                    FillPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true);
                    ClipPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true); //temporary save path to render clipping
                    break;

                case PdfTextRenderingMode.StrokeAndClip:
                    StrokePath(allGlyphPaths, renderingState, true);
                    ClipPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true); //temporary save path to render clipping
                    break;

                case PdfTextRenderingMode.FillStrokeAndClip:
                    FillPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true);
                    StrokePath(allGlyphPaths, renderingState, true);
                    ClipPath(allGlyphPaths, renderingState, PdfFillMode.EvenOdd, true); //temporary save path to render clipping
                    break;

                // Clipping text adds its glyphs to ExitDeployment, or starts it with this run's
                // path, so consecutive clipping runs build one combined clip that the next
                // non-clipping text run applies.
                case PdfTextRenderingMode.Clipping:

                    if (renderingState.ExitDeployment != null)
                    {
                        renderingState.ExitDeployment.ToggleToolbar(allGlyphPaths);
                    }
                    else
                    {
                        renderingState.ExitDeployment = allGlyphPaths;
                    }

                    break;
            }
        }

        /// <summary>
        /// Draws each glyph of a run by wrapping its glyph procedure stream in a new form XObject
        /// and passing that form to RenderFormXObject. The font's glyph matrix becomes the form
        /// Matrix, and a square BBox is derived from the glyph size.
        /// </summary>
        private void RenderPdfType3GlyphDirectly(PdfRenderingGraphicsState renderingState)
        {
            PdfMatrix textTransformMatrix = null;

            SymbolProvider backgroundRenderer = renderingState.AddComponent.RegisterAspect.ReducePackage as SymbolProvider;

            // A font without Resources is given the page's Resources, which changes the font
            // dictionary itself, so the glyph forms can resolve names.
            if (renderingState.FontDictionary[PdfNames.Resources] == null)
            {
                renderingState.FontDictionary[PdfNames.Resources] = _page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState entryState = new PdfRenderingGraphicsState(renderingState);

            // Glyph procedures use the fill color for strokes as well.
            entryState.StrokeColor = renderingState.FillColor;
            entryState.StrokeColorSpace = renderingState.FillColorSpace;

            double[] advance = new double[3];
            for (int i = 0; i < entryState.DisconnectServer.Count; i++)
            {
                textTransformMatrix = new PdfMatrix(entryState.LoadSolution);
                textTransformMatrix.TX = entryState.DisconnectServer[i].X;
                textTransformMatrix.TY = entryState.DisconnectServer[i].Y;

                // The CTM is rebuilt for each glyph as the run's CTM times the text matrix at the
                // glyph position, so glyphs do not inherit each other's placement.
                entryState.CTM.UpdateFrom(renderingState.CTM);
                entryState.CTM.Multiply(textTransformMatrix);

                PdfMatrix glyphMatrix = backgroundRenderer.ShowTemplate;
                // A glyph index without a stream draws nothing.
                PdfStream glyphStream = backgroundRenderer.ProcessDeployment(entryState.DisconnectServer[i].GlyphIndex);

                if (glyphStream != null)
                {

                    //calculate glyph height
                    entryState.AddComponent.DeployQueue(entryState.DisconnectServer[i].GlyphIndex, advance);

                    // advance[2] from DeployQueue sets the BBox size, and a value of 0 is replaced
                    // by 10. With advance[2] = 10 the BBox is -100 -100 100 100.
                    if (advance[2] == 0)
                    {
                        advance[2] = 10;
                    }
                    //init pdf cos form xobject
                    glyphStream.Position = 0;
                    byte[] glyphBytes = new byte[glyphStream.Length];
                    var readed = glyphStream.Read(glyphBytes, 0, glyphBytes.Length);

                    // A new stream object is made for each glyph, so the reference-based recursion
                    // guard in RenderFormXObject does not block repeated glyphs.
                    PdfCosStream glyphFormXObject = new PdfCosStream();
                    glyphFormXObject.Stream = glyphBytes;

                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-advance[2] * 10));
                    bbox.Add(new PdfCosNumber(-advance[2] * 10));
                    bbox.Add(new PdfCosNumber(advance[2] * 10));
                    bbox.Add(new PdfCosNumber(advance[2] * 10));
                    glyphFormXObject[PdfNames.BBox] = bbox;

                    PdfCosArray matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(glyphMatrix.M11));
                    matrix.Add(new PdfCosNumber(glyphMatrix.M12));
                    matrix.Add(new PdfCosNumber(glyphMatrix.M21));
                    matrix.Add(new PdfCosNumber(glyphMatrix.M22));
                    matrix.Add(new PdfCosNumber(glyphMatrix.TX));
                    matrix.Add(new PdfCosNumber(glyphMatrix.TY));
                    glyphFormXObject[PdfNames.Matrix] = matrix;
                    glyphFormXObject[PdfNames.Resources] = entryState.FontDictionary[PdfNames.Resources];

                    // forText is true here; RenderFormXObject saves and restores the state around
                    // the glyph and clips it to the square BBox.
                    RenderFormXObject(glyphFormXObject, entryState, true);

                }
            }
        }

        /// <summary>
        /// Opens a transparency group with two boxes: bboxPath as received, and a copy mapped
        /// through _baseTransform into device space. Mapping the copy leaves bboxPath itself
        /// unchanged.
        /// </summary>
        private void BeginTransparencyGroup(double[] bboxPath, PdfRenderingGraphicsState savedGS, PdfTransparencyGroup group)
        {
            double[] clipBox = new double[bboxPath.Length];
            Array.Copy(bboxPath, clipBox, bboxPath.Length);
            _baseTransform.PrintDirectory(clipBox);
            _graphicRenderer.InsertDisk(bboxPath, clipBox, savedGS, group);
        }

        /// <summary>
        /// Closes the group that BeginTransparencyGroup opened; RenderFormXObject calls it after
        /// restoring the state.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState displayState, PdfTransparencyGroup transparecyGroup)
        {
            _graphicRenderer.DisableBuilder(displayState, transparecyGroup);
        }
    }
}
