/*
 * Renders one PDF page, or one annotation, by building a transform from page space to output
 * space, feeding content streams to AssistantSerializer parsers and forwarding each parser event
 * to a DomainTable that does the drawing. RenderPage and RenderAnnotation set _doublePageMatrix
 * and the renderer, then RenderingRange or RenderingAnnotation copy settings into shared fields
 * and start parsing. The handlers wired by RebuildProject turn strokes, fills, clips, shadings,
 * images, text, forms and patterns into DomainTable calls. Forms, soft masks, tiling patterns and
 * stream-based glyphs recurse through new parsers that share the same buffer, fonts, error list
 * and handlers. StopProcess can end the work early.
 */
namespace MivaFen.Render.Mono
{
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
    using MivaFen.Imaging;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// One instance per page. It keeps the shared parser inputs and the stop flag in fields, so the
    /// renderer and the page matrix must be set before any parsing starts, because every handler
    /// reads _renderer and several read _doublePageMatrix.
    /// </summary>
    internal class File
    {
        #region Private members

        /// <summary>
        /// Scratch path that is rebuilt on each text-show event in OnStorageConnection;
        /// ViewAssembly resets it before each glyph run.
        /// </summary>
        private ExtensibleGraphicPath _path;
        /// <summary>
        /// True when the settings ask for a viewer context or one or more render threads, or when
        /// the renderer is a ConfigAttribute. Every parser created here receives it.
        /// </summary>
        private bool _clipEvenOdd;
        /// <summary>
        /// RenderThreadCount, with 0 raised to 1 so that parsers always get at least one.
        /// </summary>
        private int _clipsCount;
        /// <summary>
        /// A 1 MiB work buffer allocated once and handed to every parser this instance creates,
        /// nested ones included.
        /// </summary>
        private byte[] _streamBuffer;
        /// <summary>
        /// Stop flag. Only the constructor clears it, so after StopProcess every later render call
        /// on this instance returns without drawing.
        /// </summary>
        private bool _drawBorderCircle;
        private PdfPage _pdfPage;
        /// <summary>
        /// Number passed in at construction. It goes to every parser and is stamped on every
        /// PdfRenderingError this class adds; PageReason exposes it.
        /// </summary>
        private int _baseReason;
        /// <summary>
        /// List owned by the caller. Generic errors are appended here when the error-handling mode
        /// does not ask for exceptions.
        /// </summary>
        private List<PdfRenderingError> _errorList;
        /// <summary>
        /// Error-handling mode copied from the settings. The catch in ViewResource reads it because
        /// that method has no settings object.
        /// </summary>
        private PdfRenderingErrorHandling _groupReason;
        /// <summary>
        /// Page-to-output transform. Tiling-pattern paints, soft-mask bounds and transparency-group
        /// bounds are mapped through it.
        /// </summary>
        private PdfMatrix _doublePageMatrix;
        private DomainTable _renderer;
        /// <summary>
        /// Parsers that are parsing right now. Each parser is added before ParseContent and removed
        /// after, so StopProcess can call Stop on all of them, nested form parsers included.
        /// </summary>
        private List<AssistantSerializer> _reasonList;
        /// <summary>
        /// Decoder options built from context-setting keys. The same object is shared by the page
        /// parser and every nested parser.
        /// </summary>
        private PdfImageDecoderContext _generationImageContext;
        private PdfFontSubstitution _fontSubstitution;
        /// <summary>
        /// Font cache taken from the settings and handed unchanged to each parser.
        /// </summary>
        private Dictionary<long, object> _cachedFonts;
        private PdfLayerRenderTarget _layerRenderTarget;
        private PdfCosDictionary _properties;
        /// <summary>
        /// Set from the context settings. When true, form and mask bounding boxes are not
        /// pre-transformed here: masks instead get the mask matrix put into the CTM, so the
        /// renderer applies it.
        /// </summary>
        private bool _interrupt;

        #endregion

        #region Constructor

        /// <summary>
        /// Allocates the 1 MiB buffer and the scratch path once. errorList is kept by reference, so
        /// the caller sees any errors added later.
        /// </summary>
        internal File(PdfPage pdfPage, int reason, List<PdfRenderingError> errorList)
        {
            this._pdfPage = pdfPage;
            _reasonList = new List<AssistantSerializer>();
            _interrupt = false;
            _drawBorderCircle = false;
            _baseReason = reason;
            _errorList = errorList;
            _streamBuffer = new byte[1024*1024];
            _path = new ExtensibleGraphicPath();
        }

        #endregion
        #region Public/Internal methods

        /// <summary>
        /// Returns the number given to the constructor, unchanged.
        /// </summary>
        internal int PageReason
        {
            get
            {
                return _baseReason;
            }
        }

        /// <summary>
        /// Prefers CropBox and falls back to MediaBox, then builds _doublePageMatrix from that box
        /// and the page rotation before delegating to RenderingRange.
        /// </summary>
        internal void RenderPage(
            PdfTileRenderer pageRenderer,
            DomainTable renderingManager,
            double width,
            double height,
            PdfRendererSettings renderSettings,
            Dictionary<string, string> contextSettings)
        {
            PdfPage page = _pdfPage;

            PdfStandardRectangle rectangle = page.CropBox;
            if (rectangle == null)
            {
                rectangle = page.MediaBox;
            }

            BoundingBox page1 = new BoundingBox(rectangle.LLX, rectangle.LLY, rectangle.URX, rectangle.URY);
            rectangle = new PdfStandardRectangle(page1.X1, page1.Y1, page1.X2, page1.Y2);

            _doublePageMatrix = new PdfMatrix();

            // The translation uses LLX and URY so that the top-left corner of the box becomes the
            // origin; for a box whose URY is 792 every y is shifted by -792.
            _doublePageMatrix.Translate(-rectangle.LLX, -rectangle.URY);

            // Both factors are fixed at 1.0, so the scale step below only negates y, turning PDF's
            // upward y axis into a downward one.
            double scaleFactorX = 1.0;
            double scaleFactorY = 1.0;

            _doublePageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleFactorX, -scaleFactorY), true);
            _doublePageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

            // When either of two context-setting keys is present, the surface bounds are moved to
            // origin 0,0 with their size kept, and a tile renderer, if given, supplies the whole
            // page matrix in place of the one built above. RenderingRange later resets _interrupt
            // from the first key only.
            if (contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828)) || contextSettings.ContainsKey(OutlineManager.ReduceCondition(28584)))
            {
                _interrupt = true;

                if (renderSettings.RenderingSurface != null)
                {
                    renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (pageRenderer != null)
                {
                    _doublePageMatrix = pageRenderer.GraphicRenderer.GetRenderingMatrix(
                        rectangle.LLX,
                        rectangle.LLY,
                        rectangle.URX,
                        rectangle.URY,
                        page.Rotation);
                }
            }

            // Skipped once StopProcess has run. _renderer must be assigned here, before parsing,
            // because the event handlers call it.
            if (!_drawBorderCircle)
            {
                _renderer = renderingManager;

                RenderingRange(renderingManager, width, height, renderSettings, contextSettings);
            }
        }

        /// <summary>
        /// Renders a single annotation in its own coordinate frame. The matrix is built from the
        /// annotation's Rect instead of the page box, combined with the page rotation. An
        /// annotation without a Rect array draws nothing.
        /// </summary>
        internal void RenderAnnotation(
            PdfAnnotation annotation,
            DomainTable renderingManager,
            double width,
            double height,
            PdfRendererSettings renderSettings,
            Dictionary<string, string> contextSettings,
            int checkState)
        {
            _renderer = renderingManager;
            PdfCosArray array = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (array != null)
            {
                // Rect elements are read in LLX, LLY, URX, URY order. No normalization happens
                // here, so a reversed Rect yields a reversed translation.
                PdfStandardRectangle rect = new PdfStandardRectangle(
                    array.GetElementAsNumber(0),
                    array.GetElementAsNumber(1),
                    array.GetElementAsNumber(2),
                    array.GetElementAsNumber(3));

                _doublePageMatrix = new PdfMatrix();
                double scaleFactorX = 1.0;
                double scaleFactorY = 1.0;

                _doublePageMatrix.Translate(-rect.LLX, -rect.URY);
                _doublePageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleFactorX, -scaleFactorY), true);
                _doublePageMatrix.Multiply(PdfMatrix.RotatedMatrix(_pdfPage.Rotation), true);

                // The same two context keys as in RenderPage. There is no tile-renderer branch
                // here, so the matrix built above is kept.
                if (contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828)) || contextSettings.ContainsKey(OutlineManager.ReduceCondition(28584)))
                {
                    _interrupt = true;

                    if (renderSettings.RenderingSurface != null)
                    {
                        renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // checkState is passed through so that a check-box widget can be drawn in a forced
                // state.
                RenderingAnnotation(annotation, renderingManager, width, height, renderSettings, contextSettings, checkState);
            }
        }

        /// <summary>
        /// Sets the stop flag first, so loops that check it exit, then calls Stop on each parser
        /// registered at this moment.
        /// </summary>
        internal void StopProcess()
        {
            _drawBorderCircle = true;
            for (int i = 0; i < _reasonList.Count; i++)
            {
                _reasonList[i].Stop();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Copies the shared settings into fields, assembles the page content into one stream,
        /// parses it with all handlers wired, then draws the eligible annotations and finishes with
        /// renderingManager.RebuildProject.
        /// </summary>
        private void RenderingRange(
            DomainTable renderingManager,
            double width,
            double height,
            PdfRendererSettings renderSettings,
            Dictionary<string, string> contextSettings)
        {
            _layerRenderTarget = renderSettings.LayerRenderTarget;
            _properties = renderSettings.ConnectTextFile;
            _fontSubstitution = renderSettings.FontSubstitution;
            _cachedFonts = renderSettings.CloneBuilder;
            // Recomputed from only the first key, which overrides the value RenderPage may have
            // set from either key.
            _interrupt = contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828));
            _groupReason = renderSettings.ErrorHandling;

            PdfStandardRectangle rectangle = _pdfPage.CropBox;
            if (rectangle == null)
            {
                rectangle = _pdfPage.MediaBox;
            }

            _generationImageContext = new PdfImageDecoderContext();
            // Each decoder flag is true only if its own key is present in contextSettings; the
            // values of the keys are never read.
            _generationImageContext.DecodeForRendering = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28609));
            _generationImageContext.DecodeForNextGenEngine = contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828));
            _generationImageContext.DecodeForNextGenNativeEngine = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28642));
            _generationImageContext.DecodeToBgra = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28679));
            _generationImageContext.AlignStrideTo4Bytes = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28704));
            _generationImageContext.Force32BitImages = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28743));

            PdfCosArray contentsArray = _pdfPage.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream contentStream = null;

            if (contentsArray != null)
            { // Base on: 7.7.3.3 pg.: 85 | however file could have many streams
                // Bytes 113 and 81 are the q and Q operators. Wrapping the joined streams in them
                // keeps any graphics state left unbalanced by one stream from reaching the
                // annotations drawn after it.
                contentStream = new PdfBlockStream();
                contentStream.WriteByte(113); // q 
                contentStream.WriteByte(10); // EOL

                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // A stop during assembly returns before anything is parsed or drawn.
                    if (_drawBorderCircle)
                    {
                        return;
                    }

                    PdfCosStream stream = contentsArray[i] as PdfCosStream;

                    if (stream != null)
                    {
                        // Entries that are not streams are skipped. A space is written after each
                        // stream so that a token at the end of one stream cannot merge with the
                        // first token of the next.
                        stream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte(32); // space
                    }
                }

                contentStream.WriteByte(81); // Q 
                contentStream.WriteByte(10); // EOL
                PdfPageRenderer.NavigatePlugin(contentStream, rectangle);
            }
            else
            {
                // With a single stream, its decoded stream is used directly and a newline is
                // appended to that stream object itself, not to a copy made here.
                PdfCosStream stream = _pdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    contentStream = stream.DecodedStream;
                    contentStream.WriteByte(10); // EOL
                    PdfPageRenderer.NavigatePlugin(contentStream, rectangle);
                }
            }

            // A stop that arrives after assembly still prevents parsing.
            if (_drawBorderCircle) return;

            // Example: a viewer context with RenderThreadCount 0 gives _clipEvenOdd true and
            // _clipsCount 1; RenderThreadCount 4 gives true and 4.
            _clipEvenOdd = renderSettings.IsViewerContext ||
                           renderSettings.RenderThreadCount > 0 ||
                           renderingManager is ConfigAttribute;
            _clipsCount = renderSettings.RenderThreadCount;
            if (_clipsCount == 0) _clipsCount = 1;

            try
            {
                // The parser is created even when there is no content, because the annotation loop
                // below uses it to resolve optional-content membership.
                AssistantSerializer parser = new AssistantSerializer(_cachedFonts, _baseReason,
                _errorList, _streamBuffer,
                renderSettings.LayerRenderTarget, renderSettings.ConnectTextFile, _clipEvenOdd, _clipsCount);


                if (contentStream != null)
                {
                    // Writing the operators left the position at the end, so the stream is rewound
                    // before parsing.
                    contentStream.Position = 0;

                    parser.containerID = _fontSubstitution;
                    parser.ClearComponent = _generationImageContext;
                    parser.Context = _pdfPage;
                    parser.FormatBuilder = _groupReason;
                    // Registered before the handlers are attached, so that a StopProcess during
                    // ParseContent reaches this parser.
                    _reasonList.Add(parser);

                    // add event handlers
                    RebuildProject(parser);

                    parser.ParseContent(contentStream, true, true); // parse oraz renderowanie

                    // Detaches every handler after parsing, so this parser no longer calls into
                    // this instance.
                    CloneBuilder(parser);

                    bool result = _reasonList.Remove(parser);
                }

                // The three Render* flags are saved and forced on so that annotation appearance
                // streams draw text, images and graphics whatever the page settings say. They are
                // restored after the loop.
                bool renderTextSettings = renderSettings.RenderText;
                bool renderImageSettings = renderSettings.RenderImages;
                bool renderGraphicsSettings = renderSettings.RenderGraphics;

                renderSettings.RenderText = true;
                renderSettings.RenderImages = true;
                renderSettings.RenderGraphics = true;

                // Annotations are drawn only when Data is null; otherwise only the page content is
                // rendered.
                if (renderSettings.Data == null)
                {
                    bool render;

                    for (int i = 0; i < _pdfPage.Annotations.Count; i++)
                    {
                        if (_drawBorderCircle)
                        {
                            return;
                        }

                        render = true;
                        // An annotation with an OC dictionary is drawn only if the parser resolves
                        // that dictionary as visible for the chosen layer target. Without OC it is
                        // always a candidate.
                        PdfCosDictionary optionalContent = _pdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (optionalContent != null)
                        {
                            render = parser.ResolveToolbar(optionalContent, renderSettings.LayerRenderTarget);
                        }

                        if (render)
                        {
                            // Widgets are filtered only by NoView visibility and by
                            // RenderFormFields. Other annotations are filtered by
                            // RenderAnnotations and by their Hidden and Invisible flags.
                            if (_pdfPage.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((_pdfPage.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoView)
                                {
                                    continue;
                                }
                                if (!renderSettings.RenderFormFields)
                                {
                                    continue;
                                }
                            }
                            else if (!renderSettings.RenderAnnotations ||
                                     _pdfPage.Annotations[i].Hidden ||
                                     _pdfPage.Annotations[i].Invisible)
                            {
                                continue;
                            }
                            // -1 makes a check-box widget use its own Checked value to pick the
                            // appearance.
                            RenderingAnnotation(_pdfPage.Annotations[i], -1);
                        }
                    }

                    renderSettings.RenderText = renderTextSettings;
                    renderSettings.RenderImages = renderImageSettings;
                    renderSettings.RenderGraphics = renderGraphicsSettings;

                } // renderSettings.Data == null

                // Reached only when parsing and the annotation loop finish without a stop or an
                // exception that leaves the try.
                renderingManager.RebuildProject();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown when ErrorHandling is the default value or
                // ThrowExceptionForAnyErrors. In any other mode it is swallowed and no error entry
                // is added.
                if (renderSettings.ErrorHandling == default(PdfRenderingErrorHandling) ||
                    renderSettings.ErrorHandling ==
                    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
                // dropped silently.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception exception)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors. In every
                // other mode it becomes a GenericError entry carrying the exception message and
                // the page's reason number.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(_baseReason,
                                                                    PdfRenderingErrorType.GenericError,
                                                                    exception.Message);
                    _errorList.Add(error);
                }
            }
        }

        /// <summary>
        /// Annotation-only counterpart of RenderingRange. It sets up the same shared fields and
        /// clip settings, then draws the annotation through the private overload and calls
        /// RebuildProject, using the same three-level error policy.
        /// </summary>
        internal void RenderingAnnotation(
            PdfAnnotation annotation,
            DomainTable renderingManager,
            double pageWidth,
            double pageHeight,
            PdfRendererSettings settings,
            Dictionary<string, string> contextSettings,
            int checkState)
        {
            _layerRenderTarget = settings.LayerRenderTarget;
            _properties = settings.ConnectTextFile;
            _fontSubstitution = settings.FontSubstitution;
            _cachedFonts = settings.CloneBuilder;
            _interrupt = contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828));
            _groupReason = settings.ErrorHandling;

            _generationImageContext = new PdfImageDecoderContext();
            _generationImageContext.DecodeForRendering = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28609));
            _generationImageContext.DecodeForNextGenEngine = contextSettings.ContainsKey(OutlineManager.ReduceCondition(1828));
            _generationImageContext.DecodeForNextGenNativeEngine = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28642));
            _generationImageContext.DecodeToBgra = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28679));
            _generationImageContext.AlignStrideTo4Bytes = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28704));
            _generationImageContext.Force32BitImages = contextSettings.ContainsKey(OutlineManager.ReduceCondition(28743));

            // The check comes after the fields are filled, so a stopped instance still updates its
            // settings but draws nothing.
            if (_drawBorderCircle)
            {
                return;
            }

            _clipEvenOdd = settings.IsViewerContext ||
                           settings.RenderThreadCount > 0 ||
                           renderingManager is ConfigAttribute;
            // Same rule as in RenderingRange: 0 threads become 1.
            _clipsCount = settings.RenderThreadCount;
            if (_clipsCount == 0) _clipsCount = 1;
            try
            {
                AssistantSerializer contentParser = new AssistantSerializer(_cachedFonts, _baseReason,
                _errorList, _streamBuffer,
                settings.LayerRenderTarget, settings.ConnectTextFile, _clipEvenOdd, _clipsCount);


                // Drawing happens in the private overload, which reaches ViewResource, and
                // ViewResource creates its own parser.
                RenderingAnnotation(annotation, checkState);

                renderingManager.RebuildProject();
            }
            catch (PdfInvalidPageContentException)
            {
                // Same policy as in RenderingRange: rethrow for the default or
                // ThrowExceptionForAnyErrors mode, otherwise swallow without logging.
                if (settings.ErrorHandling == default(PdfRenderingErrorHandling) ||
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
            catch (Exception exception)
            {
                // Non-PDF failures are logged as GenericError unless every error must throw.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(_baseReason,
                                                                    PdfRenderingErrorType.GenericError,
                                                                    exception.Message);
                    _errorList.Add(error);
                }
            }
        }

        /// <summary>
        /// Picks an appearance stream and fits it into the annotation's Rect. For check widgets a
        /// checkState of -1 follows widget.Checked, 1 forces the checked look, and any other value
        /// forces the unchecked look.
        /// </summary>
        private void RenderingAnnotation(PdfAnnotation annotation, int checkState)
        {
            PdfCosStream stream = null;
            MivaFen.Forms.PdfCheckWidget checkWidget = annotation as MivaFen.Forms.PdfCheckWidget;
            if (checkWidget != null)
            {
                PdfAnnotationAppearance appearance = (checkState == -1 ? checkWidget.Checked : checkState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    stream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }
            // Only non-check annotations with no appearance are regenerated, and only when their
            // visual rectangle has positive width and height. A check widget missing the chosen
            // appearance draws nothing.
            if (stream == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    MivaFen.Graphics.PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                    if (visualRectangle.Width > 0)
                    {
                        if (visualRectangle.Height > 0)
                        {
                            annotation.CreateAppearance(true); // forces update since object was edited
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
                PdfCosArray rectangleArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectangleArray != null)
                {
                    double rectLLX = rectangleArray.GetElementAsNumber(0);
                    double rectLLY = rectangleArray.GetElementAsNumber(1);
                    double rectURX = rectangleArray.GetElementAsNumber(2);
                    double rectURY = rectangleArray.GetElementAsNumber(3);

                    // Rect corners are swapped where needed so that LL is at most UR. For example,
                    // LLX 300 and URX 100 become 100 and 300, giving a width of 200.
                    if (rectURX < rectLLX)
                    {
                        double t = rectURX;
                        rectURX = rectLLX;
                        rectLLX = t;
                    }
                    if (rectURY < rectLLY)
                    {
                        double t = rectURY;
                        rectURY = rectLLY;
                        rectLLY = t;
                    }

                    double rectWidth = rectURX - rectLLX;
                    double rectHeight = rectURY - rectLLY;

                    PdfCosArray bBoxArray = stream[PdfNames.BBox] as PdfCosArray;
                    if (bBoxArray != null)
                    {
                        // Requires a non-zero width and height below 65535. After the swap both
                        // are non-negative, so this rejects empty and oversized rectangles.
                        if (rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
                        {
                            double[] bBoxRect = new double[4]
                                                            {
                                                                bBoxArray.GetElementAsNumber(0),
                                                                bBoxArray.GetElementAsNumber(1),
                                                                bBoxArray.GetElementAsNumber(2),
                                                                bBoxArray.GetElementAsNumber(3)
                                                            };

                            // BBox corners are normalized the same way as Rect, so the width and
                            // height computed below are non-negative.
                            if (bBoxRect[2] < bBoxRect[0])
                            {
                                // reverse x
                                var t = bBoxRect[2];
                                bBoxRect[2] = bBoxRect[0];
                                bBoxRect[0] = t;
                            }
                            if (bBoxRect[3] < bBoxRect[1])
                            {
                                // reverse y
                                var t = bBoxRect[3];
                                bBoxRect[3] = bBoxRect[1];
                                bBoxRect[1] = t;
                            }

                            PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                            // The BBox array goes through NodeConverter.PrintStream with the form
                            // Matrix, or with a new PdfMatrix when there is none, and the
                            // resulting corners drive the scale below.
                            NodeConverter.PrintStream(matrixArray != null ? NodeConverter.RemoveNode(matrixArray) : new PdfMatrix(), bBoxRect);

                            double width = rectWidth;
                            double height = rectHeight;
                            double rectXmin = rectLLX;
                            double rectYmin = rectLLY;

                            double matrixWidth = bBoxRect[2] - bBoxRect[0];
                            double matrixHeight = bBoxRect[3] - bBoxRect[1];

                            // Worked case: Rect 100,200 to 300,250 gives 200 by 50; a box 0,0 to
                            // 100,25 gives scale 2 and 2. A zero-sized box yields scale 0 instead
                            // of dividing by zero.
                            double scaleWidth = matrixWidth == 0 ? 0 : width/matrixWidth;
                            double scaleHeight = matrixHeight == 0 ? 0 : height/matrixHeight;

                            double bBoxMinX = bBoxRect[0];
                            double bBoxMinY = bBoxRect[1];

                            // Places the box's lower-left corner on the Rect's lower-left corner.
                            // With the case above, translate is 100 - 0*2 = 100 and 200 - 0*2 =
                            // 200.
                            double translateX = rectXmin - bBoxMinX * scaleWidth;
                            double translateY = rectYmin - bBoxMinY * scaleHeight;

                            PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                            state.CTM = new PdfMatrix(scaleWidth, 0, 0, scaleHeight, translateX, translateY);

                            // ViewResource composes the form Matrix onto this CTM, so the
                            // appearance is drawn through Matrix, then this fit-to-Rect transform.
                            ViewResource(stream, state, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches all fourteen handlers to a parser. Every call is paired with CloneBuilder after
        /// parsing. Because ViewResource is attached to form events, nested forms recurse through
        /// this same instance.
        /// </summary>
        private void RebuildProject(AssistantSerializer parser)
        {
            parser.currentMessage += OnStrokeMatrix;
            parser.wrapperLength += OnBeath;
            parser.nodeID += OnAssign;
            parser.urlSet += OnImportFile;
            parser.firstOutput += OnGetWizard;
            parser.firstUri += OnInitialize;
            parser.lockEnabled += OnChallengeAccount;
            parser.previousTimer += OnPrefix;
            parser.currentName += OnConstruct;
            parser.wrapperInitialized += OnFilterRelease;
            parser.namesToken += OnFilterRemoveAt;
            parser.reasonID += ViewResource;
            parser.lineEnabled += OnMethodAssign;
            parser.log += OnStorageConnection;
        }

        /// <summary>
        /// Exact mirror of RebuildProject. Any handler added there must also be removed here, or
        /// parsers will keep calling into this instance.
        /// </summary>
        private void CloneBuilder(AssistantSerializer parser)
        {
            parser.currentMessage -= OnStrokeMatrix;
            parser.wrapperLength -= OnBeath;
            parser.nodeID -= OnAssign;
            parser.urlSet -= OnImportFile;
            parser.firstOutput -= OnGetWizard;
            parser.firstUri -= OnInitialize;
            parser.lockEnabled -= OnChallengeAccount;
            parser.previousTimer -= OnPrefix;
            parser.currentName -= OnConstruct;
            parser.wrapperInitialized -= OnFilterRelease;
            parser.namesToken -= OnFilterRemoveAt;
            parser.reasonID -= ViewResource;
            parser.lineEnabled -= OnMethodAssign;
            parser.log -= OnStorageConnection;
        }

        /// <summary>
        /// Paired with OnBeath: ViewResource and the pattern paths call SplitOutline on the
        /// renderer before nested drawing and DisableToolbar after it.
        /// </summary>
        private void OnStrokeMatrix(PdfRenderingGraphicsState state)
        {
            _renderer.SplitOutline(state);
        }

        private void OnBeath(PdfRenderingGraphicsState state)
        {
            _renderer.DisableToolbar(state);
        }

        private void OnAssign(PdfRenderingGraphicsState state)
        {
            _renderer.TestServer(state);
        }

        /// <summary>
        /// Stroke handler. Nothing is drawn when there is no stroke color space. A pattern color
        /// space with no pattern object falls through to a plain stroke with NavigatePlugin.
        /// </summary>
        private void OnImportFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool forceStrokeColor)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
                {
                    // Shading patterns: the stroke path is handed to ViewAssembly, the shading is
                    // painted with HideDomain, and ClipDepth is decremented before the closing
                    // DisableToolbar.
                    if (state.StrokePattern.Shading != null)
                    {
                        _renderer.SplitOutline(state);
                        _renderer.ViewAssembly(path, state);
                        _renderer.HideDomain(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth--;
                        _renderer.DisableToolbar(state);
                    }
                    else
                    {
                        // Tiling patterns are painted through EditOutline with the page matrix, so
                        // the tile is placed in output space rather than in the current CTM.
                        _renderer.SplitOutline(state);
                        _renderer.ViewAssembly(path, state);
                        _renderer.EditOutline(path, state, _doublePageMatrix, true);
                        state.ClipDepth--;
                        _renderer.DisableToolbar(state);
                    }
                }
                else
                {
                    _renderer.NavigatePlugin(path, state, forceStrokeColor);
                }
            }
        }

        /// <summary>
        /// Fill counterpart of OnImportFile. The same pattern cases apply, with ResolveServer
        /// instead of ViewAssembly and with forceNonZero passed through to the shading and tile
        /// calls.
        /// </summary>
        private void OnGetWizard(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool forceNonZero)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        _renderer.SplitOutline(state);
                        _renderer.ResolveServer(path, state, fillMode, forceNonZero);
                        _renderer.HideDomain(state.FillPattern.Shading, state, forceNonZero, false);
                        state.ClipDepth = state.ClipDepth - 1;
                        _renderer.DisableToolbar(state);
                    }
                    else
                    {
                        _renderer.SplitOutline(state);
                        _renderer.ResolveServer(path, state, fillMode, forceNonZero);
                        _renderer.EditOutline(path, state, _doublePageMatrix, forceNonZero);
                        state.ClipDepth = state.ClipDepth - 1;
                        _renderer.DisableToolbar(state);
                    }
                }
                else
                {
                    _renderer.RebuildView(path, state, fillMode, forceNonZero);
                }
            }
        }

        /// <summary>
        /// Fill-then-stroke. With a zero line width, MiterLimit is set to 0 only for the stroke and
        /// restored afterwards. forceNonZero is reused as the stroke's forceStrokeColor flag.
        /// </summary>
        private void OnInitialize(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool forceNonZero)
        {
            OnGetWizard(path, state, fillMode, forceNonZero);
            double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0) state.MiterLimit = 0;
            OnImportFile(path, state, forceNonZero);
            if (state.LineWidth == 0) state.MiterLimit = miterLimit;
        }
        /// <summary>
        /// Clip handler: path.SplitOutline runs on the path first, then the renderer applies
        /// ResolveServer with the given fill rule. ViewResource and the text clip modes also use
        /// it.
        /// </summary>
        private void OnChallengeAccount(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool forceNonZero)
        {
            path.SplitOutline();
            _renderer.ResolveServer(path, state, fillMode, forceNonZero);
        }

        /// <summary>
        /// Shading paint from the parser is forwarded with HideDomain's first flag true and its
        /// second flag false.
        /// </summary>
        private void OnPrefix(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            _renderer.HideDomain(shading, state, true, false);
        }

        private void OnFilterRelease(GraphicImage image, PdfRenderingGraphicsState state)
        {
            _renderer.LoadProject(image, state);
        }

        private void OnFilterRemoveAt(GraphicImage image, PdfRenderingGraphicsState state)
        {
            _renderer.SaveMenu(image, state);
        }

        /// <summary>
        /// Draws a form stream. Its CTM is state.CTM combined with the form Matrix, it is clipped
        /// to its BBox, its content is parsed by a nested parser on a copied state, and any
        /// transparency group is set up before and finished after. A form without a BBox draws
        /// nothing.
        /// </summary>
        private void ViewResource(PdfCosStream stream, PdfRenderingGraphicsState state, bool forceStrokeColor)
        {
            PdfMatrix resourceMatrix = new PdfMatrix(state.CTM);
            PdfFormXObject formXObject = new PdfFormXObject(stream);
            PdfMatrix matrix = formXObject.Matrix;
            if (matrix != null)
            {
                resourceMatrix.Multiply(matrix, false);
            }

            // A copy, so changes made while parsing the form never reach the caller's state.
            PdfRenderingGraphicsState localState = new PdfRenderingGraphicsState(state);
            localState.RegisterPartition = true;
            localState.CTM = resourceMatrix;
            localState.UncheckAssembly = "StampingTool";

            PdfCosArray bbox = stream[PdfNames.BBox] as PdfCosArray;

            if (bbox != null)
            {
                double[] bbrect = DeviceQueue.ReduceCondition(bbox);
                // A BBox of 32768,32768,-32768,-32768 has its minimums above its maximums and is
                // treated as empty, so nothing is drawn.
                if (bbrect[0] == 32768 &&
                    bbrect[1] == 32768 &&
                    bbrect[2] == -32768 &&
                    bbrect[3] == -32768)
                {
                    return;
                }

                if (bbrect.Length >= 4)
                {
                    ExtensibleGraphicPath bbpath = new ViewManager(bbrect);

                    // With a non-normal blend mode or a soft mask, and _interrupt off, the box
                    // corners are mapped through the form's CTM here.
                    if (state.BlendMode != PdfBlendMode.Normal || state.ProcessPlugin != null)
                    {
                        if (!_interrupt)
                        {
                            NodeConverter.PrintStream(resourceMatrix, bbrect);
                        }
                    }

                    PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;

                    if (transparencyGroup != null)
                    {
                        // The same mapping for a group in the normal case, so with _interrupt off
                        // the box is mapped exactly once before PrintDrive.
                        if (state.BlendMode == PdfBlendMode.Normal &&
                            state.ProcessPlugin == null &&
                            !_interrupt)
                        {
                            NodeConverter.PrintStream(resourceMatrix, bbrect);
                        }
                        PrintDrive(bbrect, localState, transparencyGroup);
                    }

                    // Renderer scope opened with OnStrokeMatrix, then the form is clipped to its
                    // box with the nonzero rule before its content is parsed.
                    OnStrokeMatrix(localState);
                    resourceMatrix = localState.CTM;
                    OnChallengeAccount(bbpath, localState, PdfFillMode.NonZero, false);

                    // The nested parser starts from localState, so form content inherits the
                    // combined CTM and the graphics state of the calling stream.
                    AssistantSerializer parser = new AssistantSerializer(localState, _cachedFonts, _baseReason,
                                                                   _errorList, _streamBuffer,
                                                                   _layerRenderTarget, _properties, _clipEvenOdd, _clipsCount);
                    parser.FormatBuilder = _groupReason;
                    parser.containerID = _fontSubstitution;
                    parser.Context = new PdfFormXObject(stream);
                    parser.ClearComponent = _generationImageContext;

                    _reasonList.Add(parser);

                    // add event handlers
                    RebuildProject(parser);

                    try
                    {
                        // Only invalid page content is handled here. It is rethrown for the
                        // default or ThrowExceptionForAnyErrors mode; otherwise parsing stops and
                        // cleanup continues.
                        parser.ParseContent(stream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (_groupReason == default(PdfRenderingErrorHandling) ||
                            _groupReason ==
                            PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        { 
                            throw;
                        }
                    }

                    // HandleEndParsing runs before the handlers are detached and the parser is
                    // deregistered, and OnBeath then closes the scope opened above.
                    parser.HandleEndParsing();
                    CloneBuilder(parser);                    // remove event handlers
                    _reasonList.Remove(parser);

                    OnBeath(localState);

                    if (transparencyGroup != null)
                    {
                        // The group is finished with the caller's state, not the local copy.
                        ProcessStream(state, transparencyGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Soft-mask setup for the current state, followed by DetachPage, which runs whether or not
        /// a mask is set.
        /// </summary>
        private void OnConstruct(PdfRenderingGraphicsState state)
        {
            if (state.ProcessPlugin != null)
            {
                double[] bbrect = DeviceQueue.ReduceCondition(state.ProcessPlugin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                // Mask transform: the current CTM combined with the mask form's own Matrix when it
                // has one.
                PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
                PdfMatrix actualCtm = state.CTM;

                if (state.ProcessPlugin.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(state.ProcessPlugin.Mask.Matrix, false);
                }

                // With _interrupt off, the mask box is mapped through the mask matrix and then the
                // page matrix into output space. With it on, the CTM is swapped for the mask
                // matrix while RebuildOutline runs, then restored.
                if (!_interrupt)
                {
                    NodeConverter.PrintStream(maskMatrix, bbrect);
                    NodeConverter.PrintStream(_doublePageMatrix, bbrect);
                }
                else
                {
                    state.CTM = maskMatrix;
                }

                _renderer.RebuildOutline(bbrect, state);
                state.CTM = actualCtm;

                // The mask content is drawn with no nested mask, a normal blend and full opacity,
                // so its pixels come out as drawn.
                PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
                maskState.ProcessPlugin = null;
                maskState.BlendMode = PdfBlendMode.Normal;
                maskState.FillAlpha = 1.0;
                maskState.StrokeAlpha = 1.0;

                PdfGroupXObject maskTransparencyGroup = state.ProcessPlugin.Mask.TransparencyGroup;
                state.ProcessPlugin.Mask.TransparencyGroup = null; // mask stream cannot have assigned transparency group to prevent infinite loop

                ViewResource(state.ProcessPlugin.Mask.CosDictionary as PdfCosStream,
                             maskState, false);

                // Restored after drawing, so the mask object looks unchanged to later uses.
                state.ProcessPlugin.Mask.TransparencyGroup = maskTransparencyGroup;

                _renderer.SortOutline(state); // enforce render mask clip
            }

            _renderer.DetachPage(state);
        }

        /// <summary>
        /// Start of a tiling-pattern tile. OnMethodAssign calls it directly; it is not attached to
        /// parser events.
        /// </summary>
        private void OnMethodRelease(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            _renderer.UnregisterPane(pattern, state);
        }

        /// <summary>
        /// End of a tiling-pattern tile, called after the tile content has been parsed.
        /// </summary>
        private void OnPatternCompleted(GraphicPattern pattern)
        {
            _renderer.TestDirectory(pattern);
        }

        /// <summary>
        /// Builds a tiling pattern from a pattern stream and puts it in the stroke or fill slot of
        /// the state. PatternType defaults to 1 when absent, and other types are ignored.
        /// </summary>
        private void OnMethodAssign(PdfCosDictionary dictionary, PdfRenderingGraphicsState state, bool forceStrokeColor)
        {
            if ((int)dictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                // pattern type
                PdfTilingPattern tilingPattern = null;

                // PaintType 1 gives a colored tile. Any other value, including 2, gives an
                // uncolored tile whose color comes from the current color below.
                int paintType = (int)dictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(dictionary as PdfCosStream);

                GraphicPattern pattern = new GraphicPattern();
                // XStep and YStep default to 0 when absent.
                pattern.XStep = dictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = dictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Identity unless the stream has a Matrix, in which case its six numbers replace
                // it.
                double[] matrix = new double[6] { 1, 0, 0, 1, 0, 0 };

                PdfCosArray matrixArray = dictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrix = DeviceQueue.ReduceCondition(matrixArray);
                }

                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                PdfRenderingGraphicsState secondState = new PdfRenderingGraphicsState();
                secondState.CTM = new PdfMatrix(pattern.Matrix);
                PdfCosArray bbox = dictionary[PdfNames.BBox] as PdfCosArray;
                if (bbox != null)
                {
                    double[] bbrect = DeviceQueue.ReduceCondition(bbox);
                    if (bbrect.Length >= 4)
                    {
                        pattern.Bbox = bbrect;
                        OnMethodRelease(pattern, secondState);
                        // The tile parser uses AllContent, so every layer inside the tile is drawn
                        // whatever the page's layer target is. It gets a fresh state whose CTM is
                        // the pattern matrix.
                        AssistantSerializer parser = new AssistantSerializer(secondState,
                                                                              _cachedFonts, _baseReason,
                                                                              _errorList, _streamBuffer,
                                                                              PdfLayerRenderTarget.AllContent, _properties, _clipEvenOdd, _clipsCount);
                        parser.Context = tilingPattern.PatternContainer;
                        parser.ClearComponent = _generationImageContext;
                        parser.FormatBuilder = _groupReason;

                        RebuildProject(parser);

                        parser.ParseContent((dictionary as PdfCosStream).DecodedStream, true, true);

                        CloneBuilder(parser);
                        OnPatternCompleted(pattern);
                    }
                }
                double[] color;
                PdfPatternColorSpace patternColorSpace;
                // The pattern is stored in the stroke or fill slot even when no BBox was found,
                // and then it has no tile content.
                if (forceStrokeColor)
                {
                    color = state.StrokeColor;
                    state.StrokePattern = pattern;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = state.FillColor;
                    state.FillPattern = pattern;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // Determine underlining colorspace if "UncoloredTilingPattern"
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    PdfCosArray array = patternColorSpace.CosObject as PdfCosArray;
                    if (array != null)
                    {
                        if (array.Length > 1)
                        {
                            if (array[1] is PdfCosName)
                            {
                                string colorSpaceName = (array[1] as PdfCosName).Value;
                                switch (colorSpaceName)
                                {
                                    case "RGB":
                                    case "/DeviceRGB":
                                        baseColorSpace = new PdfRgbColorSpace();
                                        break;

                                    case "CMYK":
                                    case "/DeviceCMYK":
                                        baseColorSpace = new PdfCmykColorSpace();
                                        break;

                                    case "G":
                                    case "/DeviceGray":
                                        baseColorSpace = new PdfGrayColorSpace();
                                        break;
                                }

                                if (baseColorSpace != null)
                                {
                                    // convert to RGB
                                    byte[] rgbColor = new byte[3];
                                    // Packs opaque ARGB: RGB 255,128,0 gives 0xFF000000 + 0xFF0000
                                    // + 0x8000 + 0 = 0xFFFF8000.
                                    baseColorSpace.ConvertToRgb(color, 0, rgbColor, 0);
                                    // pack RGB into int
                                    pattern.ArgbFill = unchecked((int)0xFF000000) + (rgbColor[0] << 16) + (rgbColor[1] << 8) + (rgbColor[2] << 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text-show handler. Fonts matching WindowHelper.previousOutput are drawn glyph by glyph
        /// as content streams through AttachForm; all others have their vector outlines collected
        /// into _path and painted or clipped according to the text rendering mode.
        /// </summary>
        private void OnStorageConnection(PdfRenderingGraphicsState state)
        {
            if (state.UnregisterPackage.ConnectTextFile.DisableToolbar.AttachPane == WindowHelper.previousOutput)
            {
                AttachForm(state);
            }
            else
            {
                PdfMatrix fontSize = null;

                _path.ViewAssembly();

                int cachedCount = 0;
                for (int i = 0; i < state.ReduceDrive.Count; i++)
                {
                    // Each glyph's matrix is a copy of DetachSolution with its translation
                    // replaced by that glyph's X and Y position.
                    fontSize = new PdfMatrix(state.DetachSolution);
                    fontSize.TX = state.ReduceDrive[i].X;
                    fontSize.TY = state.ReduceDrive[i].Y;
                    
                    if (state.ReduceDrive[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < state.ReduceDrive[i].VectorGlyph.ReduceCondition.Count; j++)
                        {
                            // here we construct each glyph's path independently
                            _path.EditOutline(fontSize.TX, fontSize.TY);

                            // Marks where this outline's points begin, so the TestServer call
                            // below transforms only the points just added and leaves earlier
                            // glyphs untouched.
                            cachedCount = _path.PointsCount;

                            // Fist copy glyph outline
                            _path.JoinBuilder(state.ReduceDrive[i].VectorGlyph.ReduceCondition[j]);

                            // propagate glyph glyphOutline to main path, after translation
                            _path.TestServer(fontSize, cachedCount);

                            _path.SplitOutline();
                        }
                    }
                }

                _path.SaveMenu();

                // A text clip collected earlier is applied as a real clip just before the next
                // non-clip text is painted, and then cleared.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.ListServer != null)
                    {
                        OnChallengeAccount(state.ListServer, state, PdfFillMode.NonZero, false);
                        state.ListServer = null;
                    }
                }

                switch (state.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        OnGetWizard(_path, state, PdfFillMode.NonZero, true);
                        break;

                    case PdfTextRenderingMode.Stroke:
                        OnImportFile(_path, state, true);
                        break;

                    case PdfTextRenderingMode.FillThenStroke:
                        OnGetWizard(_path, state, PdfFillMode.NonZero, true);
                        OnImportFile(_path, state, true);
                        break;

                    case PdfTextRenderingMode.Invisible:
                        // do nothing
                        break;

                    // Pure clip mode only accumulates: successive clip-mode text calls join their
                    // glyph paths into ListServer until a later non-clip text applies it.
                    case PdfTextRenderingMode.Clip:
                        if (state.ListServer != null)
                        {
                            state.ListServer.JoinBuilder(_path);
                        }
                        else
                        {
                            state.ListServer = new ExtensibleGraphicPath(_path);
                        }
                        break;
                    // The combined modes paint first, then clip immediately with the same glyph
                    // path instead of deferring the clip.
                    case PdfTextRenderingMode.FillAndClip:
                        OnGetWizard(_path, state, PdfFillMode.NonZero, true);
                        OnChallengeAccount(_path, state, PdfFillMode.NonZero, true);
                        break;
                    case PdfTextRenderingMode.StrokeAndClip:
                        OnImportFile(_path, state, true);
                        OnChallengeAccount(_path, state, PdfFillMode.NonZero, true);
                        break;
                    case PdfTextRenderingMode.FillThenStrokeAndClip:
                        OnGetWizard(_path, state, PdfFillMode.NonZero, true);
                        OnImportFile(_path, state, true);
                        OnChallengeAccount(_path, state, PdfFillMode.NonZero, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws text whose glyphs are content streams. Each glyph's stream is wrapped in a form
        /// with a square BBox, the font matrix and resources, and is rendered through ViewResource
        /// with the CTM set to the text CTM combined with the glyph position.
        /// </summary>
        private void AttachForm(PdfRenderingGraphicsState state)
        {
            PdfMatrix fontSize = null;
            DriveEventArgs menu = state.UnregisterPackage.ConnectTextFile.DisableToolbar as DriveEventArgs;

            // Resources
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                // Glyph streams without their own Resources fall back to the page's Resources.
                state.FontDictionary[PdfNames.Resources] = _pdfPage.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState procState = new PdfRenderingGraphicsState(state);
            // Stroke color and space are replaced by the fill values, because ViewResource is
            // called with forceStrokeColor true.
            procState.StrokeColor = state.FillColor; // use fill properties
            procState.StrokeColorSpace = state.FillColorSpace; // use fill properties

            double[] bbRect = new double[3];
            for (int i = 0; i < procState.ReduceDrive.Count; i++)
            {
                fontSize = new PdfMatrix(procState.DetachSolution);
                fontSize.TX = procState.ReduceDrive[i].X;
                fontSize.TY = procState.ReduceDrive[i].Y;

                // The CTM is reset from the caller's CTM for each glyph before its own position is
                // applied, so glyph offsets do not build up.
                procState.CTM.UpdateFrom(state.CTM);
                procState.CTM.Multiply(fontSize);

                PdfMatrix matrix = menu.RegisterDomain;

                PdfStream memoryStream = menu.QuoteLine(procState.ReduceDrive[i].GlyphIndex);

                if (memoryStream != null)
                {
                    procState.UnregisterPackage.IncreaseActivity(procState.ReduceDrive[i].GlyphIndex, bbRect);

                    // IncreaseActivity fills bbRect. Its third value sets the box size: 0 is
                    // raised to 10, which gives a BBox from -100,-100 to 100,100.
                    if (bbRect[2] == 0)
                    {
                        bbRect[2] = 10.0;
                    }
                    memoryStream.Position = 0;
                    byte[] data = new byte[memoryStream.Length];
                    memoryStream.Read(data, 0, data.Length);

                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.Stream = data;

                    PdfCosArray bboxArray = new PdfCosArray();
                    bboxArray.Add(new PdfCosNumber(-bbRect[2] * 10.0));
                    bboxArray.Add(new PdfCosNumber(-bbRect[2] * 10.0));
                    bboxArray.Add(new PdfCosNumber(bbRect[2] * 10.0));
                    bboxArray.Add(new PdfCosNumber(bbRect[2] * 10.0));
                    cosStream[PdfNames.BBox] = bboxArray;

                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(matrix.M11));
                    matrixArray.Add(new PdfCosNumber(matrix.M12));
                    matrixArray.Add(new PdfCosNumber(matrix.M21));
                    matrixArray.Add(new PdfCosNumber(matrix.M22));
                    matrixArray.Add(new PdfCosNumber(matrix.TX));
                    matrixArray.Add(new PdfCosNumber(matrix.TY));
                    cosStream[PdfNames.Matrix] = matrixArray;

                    cosStream[PdfNames.Resources] = procState.FontDictionary[PdfNames.Resources];

                    ViewResource(cosStream, procState, true);
                }
            }
        }

        /// <summary>
        /// Maps a copy of the box through the page matrix, so the renderer receives both the
        /// untransformed and the page-space corners.
        /// </summary>
        private void PrintDrive(double[] shape, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            double[] newShape = new double[shape.Length];
            Array.Copy(shape, newShape, shape.Length);
            NodeConverter.PrintStream(_doublePageMatrix, newShape);
            _renderer.DisablePath(shape, newShape, state, transparencyGroup);
        }

        /// <summary>
        /// Ends the transparency group that PrintDrive set up.
        /// </summary>
        private void ProcessStream(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            _renderer.RegisterProject(state, transparencyGroup);
        }
        #endregion

    }
}
