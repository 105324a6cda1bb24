/*
 * Renders one PDF page, or a single annotation, onto a DomainSite surface by feeding content
 * streams to ReferenceDictionary parsers and turning their events into surface calls.
 * OpenDockingPane (whole page) or ResolveNetwork (one annotation) builds pageMatrix and chooses
 * the next-gen path. RenderPage or SaveTextFile then load the settings, parse the content and draw
 * annotation appearances. Each parser is wired to this instance's handlers through
 * AttachProcessorEvents, so paths, images, shadings, patterns, text and nested form XObjects all
 * end up on this.surface, which must be set before parsing starts. Form XObjects, glyph procedures
 * and soft masks recurse through RenderFormXObject, and each recursion gets a fresh parser.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp {
    internal class CommandType {
        // members
        PdfPage page;
        /// <summary>
        /// Reused path that RenderText rebuilds for each text run and that nested form and pattern
        /// parsers receive. It may come from the settings' InternalContext rather than being
        /// created here.
        /// </summary>
        ExtensibleGraphicPath glyphPath;
        int pageIndex;
        bool threadSafe;
        int renderThreadCount;
        /// <summary>
        /// Scratch buffer handed to every ReferenceDictionary this instance creates. It is shared
        /// from the settings when provided; otherwise the constructor allocates it.
        /// </summary>
        byte[] workBuffer;
        bool isNextGen;
        /// <summary>
        /// Parsers currently running. Each is added just before its ParseContent call and removed
        /// after it, so DisconnectFunction reaches only those in progress.
        /// </summary>
        List<ReferenceDictionary> processors;
        /// <summary>
        /// Caller-owned list. Generic failures are appended here, tagged with pageIndex, when the
        /// error-handling mode does not rethrow.
        /// </summary>
        List<PdfRenderingError> renderingErrors;
        PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Built by OpenDockingPane or ResolveNetwork. It is used when painting tiling patterns and
        /// when transforming bounding boxes for transparency groups and soft masks.
        /// </summary>
        PdfMatrix pageMatrix;
        /// <summary>
        /// Target of every event handler. It must be assigned before any parser runs, which
        /// OpenDockingPane and ResolveNetwork do.
        /// </summary>
        DomainSite surface;
        PdfImageDecoderContext imageDecoderContext;
        PdfFontSubstitution fontSubstitution;
        Dictionary<long, object> globalCache;
        PdfLayerRenderTarget layerRenderTarget;
        PdfCosDictionary layerSelection;
        /// <summary>
        /// Set by DisconnectFunction and cleared only by the constructor, so once set, later render
        /// calls on this instance return early.
        /// </summary>
        bool stopRequested;

        /// <summary>
        /// Constructor
        /// </summary>
        internal CommandType(PdfPage page, int step, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors) {
            // Stores the page, the step value used as page index for parsers and errors, and the
            // caller's error list.
            this.page = page;
            this.processors = new List<ReferenceDictionary>();
            this.stopRequested = false;
            this.isNextGen = false;
            this.pageIndex = step;
            this.renderingErrors = renderingErrors;
            // A work buffer supplied in the settings is shared instead of allocating a new one for
            // every page.
            if (settings.InternalContext.RenderListWorkbuffer != null) {
                this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else {
                // 1024 * 1024 = 1,048,576 bytes when the settings supply no buffer.
                this.workBuffer = new byte[1024 * 1024];
            }
            if (settings.InternalContext.ParsingGraphicPath != null) {
                // A path supplied through the settings is reused, and DisposeTextFile is called on
                // it before it serves as this instance's glyph path.
                this.glyphPath = settings.InternalContext.ParsingGraphicPath;
                this.glyphPath.DisposeTextFile();
            }
            else {
                this.glyphPath = new ExtensibleGraphicPath();
            }
        }



        /// <summary>
        /// Gets page index.
        /// </summary>
        internal int ShowDrive {
            // Returns the step value passed to the constructor, which the class uses as its page
            // index.
            get {
                return this.pageIndex;
            }
        }

        #region Methods

        /// <summary>
        /// Whole-page entry point. It builds pageMatrix from the crop box, falling back to the
        /// media box when CropBox is null. It switches to the next-gen matrix when requested, binds
        /// gs as the drawing surface, and renders unless a stop was already requested.
        /// </summary>
        internal void OpenDockingPane(PdfTileRenderer graphicRenderer, DomainSite gs, double dpiX, double dpiY, PdfRendererSettings rendererSettings, Dictionary<string, string> nextGenSettings) {
            PdfStandardRectangle pageRect = this.page.CropBox;

            if (pageRect == null)
                pageRect = this.page.MediaBox;

            // set base rendering box
            BoundingBox baseRenderingBox = new BoundingBox(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY);

            pageRect = new PdfStandardRectangle(baseRenderingBox.X1, baseRenderingBox.Y1, baseRenderingBox.X2, baseRenderingBox.Y2);

            this.pageMatrix = new PdfMatrix();

            double scaleX = 1d; //orizontal scaling
            double scaleY = 1d; //vertical scaling

            // The translation uses LLX and URY, the left and top edges of the box, because the
            // next step flips the y axis. Page space grows upward, while the surface grows
            // downward.
            this.pageMatrix.Translate(-pageRect.LLX, -pageRect.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true); //y coordinate is flipped (go up to go down)
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true); //rotate page
            
            // Only the presence of these keys matters; the values in nextGenSettings are never
            // read in this class.
            if (nextGenSettings.ContainsKey("Quadrifoglio") || nextGenSettings.ContainsKey("Experimental")) {
                this.isNextGen = true;
                if (rendererSettings.RenderingSurface != null) { //for next gen
                    // Moves the surface bounds to the origin while keeping their width and height.
                    // For example, corners (50, 30, 650, 830) of size 600×800 become (0, 0, 600,
                    // 800).
                    rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (graphicRenderer != null) {
                    // The renderer-supplied matrix replaces the one built above entirely.
                    this.pageMatrix = graphicRenderer.GraphicRenderer.GetRenderingMatrix(pageRect.LLX, pageRect.LLY, pageRect.URX, pageRect.URY, this.page.Rotation); // next gen need different matrix for shadings
                }
            }

            // surface is assigned before RenderPage because every parser event handler draws on
            // this.surface.
            if (this.stopRequested == false) {
                this.surface = gs;
                this.RenderPage(gs, dpiX, dpiY, rendererSettings, nextGenSettings);
            }
        }

        /// <summary>
        /// Single-annotation entry point. It builds pageMatrix relative to the annotation's own
        /// Rect rather than the page box, then renders only that annotation through SaveTextFile.
        /// Nothing is drawn when the annotation has no Rect array.
        /// </summary>
        internal void ResolveNetwork(PdfAnnotation annotation, DomainSite gs, double dpiX, double dpiY, PdfRendererSettings rendererSettings, Dictionary<string, string> nextGenSettings, int checkedState) {
            this.surface = gs;
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null) {
                double originX = 0;
                // originX is the Rect's height. For example, Rect [10, 20, 60, 70] gives |70 - 20|
                // = 50. A Rect with fewer than four elements leaves it at 0.
                if (rect.Length > 3) { originX = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1)); }

                this.pageMatrix = new PdfMatrix();

                double scaleX = 1d; //orizontal scaling
                double scaleY = 1d; //vertical scaling

                this.pageMatrix.Translate(0, -originX);
                this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true); //y coordinate is flipped (go up to go down)
                this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true); //rotate page

                // Unlike OpenDockingPane, no renderer-supplied matrix replaces pageMatrix on this
                // path.
                if (nextGenSettings.ContainsKey("Quadrifoglio") || nextGenSettings.ContainsKey("Experimental")) {
                    this.isNextGen = true;
                    if (rendererSettings.RenderingSurface != null) { //for next gen
                        rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }
                // checkedState is forwarded unchanged. A value of -1 lets a check widget use its
                // stored Checked flag.
                this.SaveTextFile(annotation, gs, dpiX, dpiY, rendererSettings, nextGenSettings, checkedState);
            }
        }

        /// <summary>
        /// tells processor to stop / cancel rendering
        /// </summary>
        internal void DisconnectFunction() {
            // The flag is set first so the render loops return at their next check, then Stop
            // reaches each listed parser. Parsers created for tiling patterns in SetPattern are
            // never listed, so they are not stopped here.
            this.stopRequested = true; // request shutdown
            for (int i = 0; i < processors.Count; i++) {
                processors[i].Stop();
            }
        }

        /// <summary>
        /// Loads the per-render settings into fields that the event handlers and nested parsers
        /// read. It assembles the page content into one stream, parses it, then draws annotation
        /// appearances. Failures are rethrown or recorded according to ErrorHandling.
        /// </summary>
        void RenderPage(DomainSite gs, double dpiX, double dpiY, PdfRendererSettings rendererSettings, Dictionary<string, string> nextGenSettings) {
            this.layerRenderTarget = rendererSettings.LayerRenderTarget;
            this.layerSelection = rendererSettings.SelectAssistant;
            this.fontSubstitution = rendererSettings.FontSubstitution;
            this.globalCache = rendererSettings.GlobalCache;
            this.isNextGen = nextGenSettings.ContainsKey("Quadrifoglio");
            this.errorHandling = rendererSettings.ErrorHandling;

            PdfStandardRectangle pageRect = this.page.CropBox;

            if (pageRect == null)
                pageRect = this.page.MediaBox;

            // Each nextGenSettings key toggles one decoder option by its presence alone. The
            // context is shared by the page parser and every nested form and pattern parser.
            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = nextGenSettings.ContainsKey("FastJpegHandling");
            this.imageDecoderContext.DecodeForNextGenEngine = nextGenSettings.ContainsKey("Quadrifoglio");
            this.imageDecoderContext.DecodeForNextGenNativeEngine = nextGenSettings.ContainsKey("NativeQuadrifoglio");
            this.imageDecoderContext.DecodeToBgra = nextGenSettings.ContainsKey("DecodeToBgra");
            this.imageDecoderContext.AlignStrideTo4Bytes = nextGenSettings.ContainsKey("AlignStrideTo4Bytes");
            this.imageDecoderContext.Force32BitImages = nextGenSettings.ContainsKey("Force32BitImages");

            PdfCosArray contentsArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream content = null;

            // A Contents array is joined into one stream wrapped in q … Q, so state changes made
            // by the page are undone at its end. The space after each part keeps the last token of
            // one stream from running into the first token of the next.
            if (contentsArray != null) {
                content = new PdfBlockStream();
                content.WriteByte(0x71); // q
                content.WriteByte(0x0a); // LF
                for (int i = 0; i < contentsArray.Length; i++) {
                    // Stop requests are honoured between content streams, before anything is
                    // parsed.
                    if (this.stopRequested)
                        return;

                    // Array entries that are not streams are skipped silently.
                    PdfCosStream cosStream = contentsArray[i] as PdfCosStream;

                    if (cosStream != null) {
                        cosStream.DecodedStream.WriteTo(content);
                        content.WriteByte(0x20);
                    }
                }
                content.WriteByte(0x51); // Q
                content.WriteByte(0x0a);

                //break lines
                PdfPageRenderer.ProcessXmlFile(content, pageRect);
            }
            else {
                // A single Contents stream is parsed from its DecodedStream directly, with a line
                // feed appended to that stream. With no Contents at all, content stays null and
                // only annotations are drawn.
                PdfCosStream cosStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (cosStream != null) {
                    content = cosStream.DecodedStream;
                    content.WriteByte(0x0a);

                    //break lines
                    PdfPageRenderer.ProcessXmlFile(content, pageRect);
                }
            }

            if (this.stopRequested)
                return;

            // Parsers run in thread-safe mode for viewer contexts, for any positive thread count,
            // or when the surface is a PluginLoader.
            this.threadSafe = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || gs is PluginLoader;

            // adjust render thread count

            this.renderThreadCount = rendererSettings.RenderThreadCount;
            // A count of 0 means one thread; any other value passes through unchanged.
            if (this.renderThreadCount == 0)
                this.renderThreadCount = 1;

            // parse
            try {
                // The parser is created even when content is null, because the annotation loop
                // below uses it for OpenMenu.
                var processor = new ReferenceDictionary(globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.SelectAssistant, this.threadSafe, this.renderThreadCount);

                if (content != null) {
                    // Writing the wrapper bytes left the position at the end, so it is rewound
                    // before parsing.
                    content.Position = 0;
                    processor.outputInstance = this.fontSubstitution;
                    processor.CheckMenuItem = this.imageDecoderContext;
                    processor.Context = this.page;
                    processor.UncheckStream = this.errorHandling;

                    // The parser is listed before parsing so DisconnectFunction can stop it
                    // mid-parse. Its handlers are attached only for the duration of ParseContent.
                    this.processors.Add(processor);

                    this.AttachProcessorEvents(processor);
                    processor.ParseContent(content, true, true);
                    this.DetachProcessorEvents(processor);

                    bool done = this.processors.Remove(processor);
                }

                bool text = rendererSettings.RenderText;
                bool images = rendererSettings.RenderImages;
                bool graphics = rendererSettings.RenderGraphics;

                // The render flags are forced on while annotations draw and restored in the
                // finally block. That block also runs when the stop check returns early or an
                // exception escapes.
                rendererSettings.RenderText = true;
                rendererSettings.RenderImages = true;
                rendererSettings.RenderGraphics = true;
                try {

                // Annotations are drawn only when InternalContext.Data is null.
                if (rendererSettings.InternalContext.Data == null) {
                    bool render;

                    for (int i = 0; i < this.page.Annotations.Count; i++) {
                        if (this.stopRequested)
                            return;

                        render = true;

                        // An optional-content (OC) dictionary lets processor.OpenMenu decide
                        // visibility against LayerRenderTarget. Annotations without one are always
                        // candidates.
                        PdfCosDictionary ocDict = this.page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (ocDict != null) {
                            render = processor.OpenMenu(ocDict, rendererSettings.LayerRenderTarget);
                        }

                        if (render) {
                            // Widgets are filtered by their own Visibility and by
                            // RenderFormFields. All other annotation types are filtered by
                            // RenderAnnotations and their Hidden or Invisible flags.
                            if (this.page.Annotations[i].Type == PdfAnnotationType.Widget) {
                                if ((this.page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                                    continue;

                                if (!rendererSettings.RenderFormFields)
                                    continue;
                            }
                            else {
                                if (!rendererSettings.RenderAnnotations)
                                    continue;

                                if (this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
                                    continue;
                            }

                            // -1 makes check widgets use their stored Checked state.
                            this.RenderAnnotationAppearance(this.page.Annotations[i], -1);
                        }
                    }

                }
                } finally {
                    rendererSettings.RenderText = text;
                    rendererSettings.RenderImages = images;
                    rendererSettings.RenderGraphics = graphics;
                }

                // Reached only when nothing threw and no stop check returned early.
                gs.SelectAssistant();
            }
            catch (PdfInvalidPageContentException) {
                // Page-content errors are rethrown under Default and ThrowExceptionForAnyErrors;
                // invalid data is rethrown only under the latter. In other modes both are
                // swallowed without adding an entry to renderingErrors.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Default ||
                    rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            }
            catch (PdfInvalidDataException) {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            }
            catch (Exception ex) {
                // generic error
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
                // Any other exception becomes a GenericError entry tagged with the page index,
                // unless every error must throw.
                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Annotation counterpart of RenderPage, with the same settings and decoder setup. It draws
        /// only the given annotation, without the OC, hidden or render-flag checks the page loop
        /// applies. It draws on this.surface, which ResolveNetwork assigns before calling it. Error
        /// handling matches RenderPage.
        /// </summary>
        internal void SaveTextFile(PdfAnnotation annotation, DomainSite gs, double dpiX, double dpiY, PdfRendererSettings rendererSettings, Dictionary<string, string> nextGenSettings, int checkedState) {
            this.layerRenderTarget = rendererSettings.LayerRenderTarget;
            this.layerSelection = rendererSettings.SelectAssistant;
            this.fontSubstitution = rendererSettings.FontSubstitution;
            this.globalCache = rendererSettings.GlobalCache;
            this.isNextGen = nextGenSettings.ContainsKey("Quadrifoglio");
            this.errorHandling = rendererSettings.ErrorHandling;

            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = nextGenSettings.ContainsKey("FastJpegHandling");
            this.imageDecoderContext.DecodeForNextGenEngine = nextGenSettings.ContainsKey("Quadrifoglio");
            this.imageDecoderContext.DecodeForNextGenNativeEngine = nextGenSettings.ContainsKey("NativeQuadrifoglio");
            this.imageDecoderContext.DecodeToBgra = nextGenSettings.ContainsKey("DecodeToBgra");
            this.imageDecoderContext.AlignStrideTo4Bytes = nextGenSettings.ContainsKey("AlignStrideTo4Bytes");
            this.imageDecoderContext.Force32BitImages = nextGenSettings.ContainsKey("Force32BitImages");

            // A stop requested before this point skips the annotation entirely.
            if (this.stopRequested)
                return;

            this.threadSafe = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || gs is PluginLoader;

            // adjust render thread count
            this.renderThreadCount = rendererSettings.RenderThreadCount;
            if (this.renderThreadCount == 0) {
                this.renderThreadCount = 1;
            }

            // parse
            try {
                var processor = new ReferenceDictionary(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, rendererSettings.InternalContext.RenderingGraphicPath, rendererSettings.LayerRenderTarget, rendererSettings.SelectAssistant, this.threadSafe, this.renderThreadCount);

                // checkedState -1 keeps the widget's stored state; any other value overrides it.
                this.RenderAnnotationAppearance(annotation, checkedState);

                gs.SelectAssistant();
            }
            catch (PdfInvalidPageContentException) {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Default ||
                    rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            }
            catch (PdfInvalidDataException) {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            }
            catch (Exception ex) {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Picks an appearance stream, maps its BBox onto the annotation's Rect through a
        /// scale-and-translate CTM, and draws it as a form XObject.
        /// </summary>
        void RenderAnnotationAppearance(PdfAnnotation annotation, int checkedState) {
            PdfCosStream cosStream = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;

            if (checkWidget != null) {
                // -1 uses the widget's own Checked flag. Any other value counts as checked only
                // when it equals 1, so 0 selects the unchecked appearance.
                var appearance = (checkedState == -1 ? checkWidget.Checked : checkedState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

                if (appearance != null) {
                    cosStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null) {
                cosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Non-check annotations without a normal appearance get one generated by
            // CreateAppearance(true), but only when VisualRectangle has positive width and height.
            // Check widgets never get a generated appearance.
            if (cosStream == null && checkWidget == null) {
                if (annotation.VisualRectangle != null) {
                    var vrect = annotation.VisualRectangle;
                    if (vrect.Width > 0) {
                        if (vrect.Height > 0) {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null) {
                                cosStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (cosStream != null) {
                PdfCosArray annotRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (annotRect != null) {
                    double left;
                    double bottom;
                    double right;
                    double top;

                    // Rect corners may be stored in either order; normalizing them keeps width and
                    // height non-negative.
                    this.GetNormalizedRectangle(annotRect, out left, out bottom, out right, out top);

                    double width = right - left;
                    double height = top - bottom;

                    PdfCosArray cosArray = cosStream[PdfNames.BBox] as PdfCosArray;

                    // Zero-size rects, and rects with a side of 65535 or more, are skipped. So are
                    // appearances without a BBox.
                    if (cosArray != null && width != 0 && height != 0 && (width < 65535 && height < 65535)) {
                        double[] bbox = new double[4];

                        this.GetNormalizedRectangle(cosArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                        PdfCosArray matrixArray = cosStream[PdfNames.Matrix] as PdfCosArray;
                        var matr = (matrixArray == null ? new PdfMatrix() : AddinLoader.BuildStub(matrixArray));

                        // bbox goes through AddinLoader.CleanActivator with the stream's Matrix
                        // (identity when absent) before the scale is derived, so dx and dy use its
                        // values after that call.
                        AddinLoader.CleanActivator(matr, bbox);

                        // Example: Rect [100, 100, 200, 150] and BBox [0, 0, 50, 25] give width
                        // 100 and height 50, so dx = 100 / 50 = 2 and dy = 50 / 25 = 2. A
                        // degenerate BBox side yields scale 0 instead of a division by zero.
                        double dx = bbox[2] == bbox[0] ? 0 : width / (bbox[2] - bbox[0]);
                        double dy = bbox[3] == bbox[1] ? 0 : height / (bbox[3] - bbox[1]);
                        double tx = -(bbox[0] * dx);
                        double ty = -(bbox[1] * dy);

                        // For page rendering (-1) the appearance is moved to the Rect's lower-left
                        // corner, which is tx = 100, ty = 100 in the example. With an explicit
                        // state it stays at the origin, matching the annotation-relative
                        // pageMatrix from ResolveNetwork.
                        if (checkedState == -1) {
                            tx = left - (bbox[0] * dx);
                            ty = bottom - (bbox[1] * dy);
                        }

                        // A fresh graphics state is used, so nothing from the page content's state
                        // carries into the appearance.
                        PdfRenderingGraphicsState ngs = new PdfRenderingGraphicsState();

                        ngs.CTM = new PdfMatrix(dx, 0, 0, dy, tx, ty);

                        this.RenderFormXObject(cosStream, ngs, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers and swaps corners as needed so that left &lt;= right and
        /// bottom &lt;= top. For example, [100, 200, 50, 150] yields left 50, bottom 150, right
        /// 100, top 200.
        /// </summary>
        void GetNormalizedRectangle(PdfCosArray cosarray, out double left, out double bottom, out double right, out double top) {
            left = cosarray.GetElementAsNumber(0);
            bottom = cosarray.GetElementAsNumber(1);
            right = cosarray.GetElementAsNumber(2);
            top = cosarray.GetElementAsNumber(3);

            if (right < left) {
                double tmp = right;
                right = left;
                left = tmp;
            }

            if (top < bottom) {
                double tmp = top;
                top = bottom;
                bottom = tmp;
            }
        }

        /// <summary>
        /// Subscribes this instance's handlers to every drawing event of a parser. Each call must
        /// be paired with DetachProcessorEvents, so a finished parser holds no handlers into this
        /// renderer.
        /// </summary>
        void AttachProcessorEvents(ReferenceDictionary processor) {
            processor.handlerLength += new TextFileConverter(this.SaveGraphicsState);
            processor.pathCount += new ContextOptions(this.RestoreGraphicsState);
            processor.activeHandler += new EmulatorTree(this.UpdateGraphicsState);
            processor.firstFont += new OptionsCollection(this.StrokePath);
            processor.dataAvailable += new TextFileQueue(this.FillPath);
            processor.parentAddress += new BitmapEventArgs(this.FillStrokePath);
            processor.propStoreList += new ContextStream(this.ClipPath);
            processor.cancelSet += new AssistantQueue(this.PaintShading);
            processor.queryList += new GroupFactory(this.ApplySoftMask);
            processor.queryInitialized += new PageDesigner(this.DrawImage);
            processor.firstData += new PageDesigner(this.DrawInlineImage);
            processor.wrapperToken += new ActivatorSerializer(this.RenderFormXObject);
            processor.activeMessage += new AssistantSettings(this.SetPattern);
            processor.optionsEnabled += new DomainFactory(this.RenderText);
        }

        void DetachProcessorEvents(ReferenceDictionary processor) {
            // Removal works with new delegate instances because C# delegates compare equal when
            // their target and method match.
            processor.handlerLength -= new TextFileConverter(this.SaveGraphicsState);
            processor.pathCount -= new ContextOptions(this.RestoreGraphicsState);
            processor.activeHandler -= new EmulatorTree(this.UpdateGraphicsState);
            processor.firstFont -= new OptionsCollection(this.StrokePath);
            processor.dataAvailable -= new TextFileQueue(this.FillPath);
            processor.parentAddress -= new BitmapEventArgs(this.FillStrokePath);
            processor.propStoreList -= new ContextStream(this.ClipPath);
            processor.cancelSet -= new AssistantQueue(this.PaintShading);
            processor.queryList -= new GroupFactory(this.ApplySoftMask);
            processor.queryInitialized -= new PageDesigner(this.DrawImage);
            processor.firstData -= new PageDesigner(this.DrawInlineImage);
            processor.wrapperToken -= new ActivatorSerializer(this.RenderFormXObject);
            processor.activeMessage -= new AssistantSettings(this.SetPattern);
            processor.optionsEnabled -= new DomainFactory(this.RenderText);
        }

        /// <summary>
        /// Save, restore and update events map straight to surface calls. StrokePath and FillPath
        /// use the same ToggleControl/ConnectEditor pair to bracket pattern painting.
        /// </summary>
        void SaveGraphicsState(PdfRenderingGraphicsState gs) {
            this.surface.ToggleControl(gs);
        }

        void RestoreGraphicsState(PdfRenderingGraphicsState gs) {
            this.surface.ConnectEditor(gs);
        }

        void UpdateGraphicsState(PdfRenderingGraphicsState gs) {
            this.surface.PublishFunction(gs);
        }

        /// <summary>
        /// Strokes only when a stroke color space is set. A Pattern space with a pattern object is
        /// painted inside a save/restore pair: ResolvePage receives the path, then either the
        /// shading is drawn or ShowDrive paints the tiling pattern with pageMatrix. ClipDepth is
        /// lowered before the restore. Every other case, including a Pattern space without a
        /// pattern, goes to ProcessXmlFile.
        /// </summary>
        void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool doStroke) {
            if (gs.StrokeColorSpace != null) {
                if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
                    if (gs.StrokePattern != null) {
                        if (gs.StrokePattern.Shading != null) {
                            this.surface.ToggleControl(gs);
                            this.surface.ResolvePage(path, gs);
                            this.surface.DisposeTextFile(gs.StrokePattern.Shading, gs, false, true);
                            gs.ClipDepth--;
                            this.surface.ConnectEditor(gs);
                        }
                        else {
                            this.surface.ToggleControl(gs);
                            this.surface.ResolvePage(path, gs);
                            this.surface.ShowDrive(path, gs, this.pageMatrix, true);
                            gs.ClipDepth--;
                            this.surface.ConnectEditor(gs);
                        }
                        return;
                    }
                }
                this.surface.ProcessXmlFile(path, gs, doStroke);
            }
        }

        /// <summary>
        /// Same structure as StrokePath, but for fills. The pattern branch first hands the path to
        /// QuoteStream, the same call ClipPath makes, before drawing the shading or tile. Without a
        /// fill color space nothing is drawn.
        /// </summary>
        void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isClipping) {
            if (gs.FillColorSpace != null) {
                if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern && gs.FillPattern != null) {
                    if (gs.FillPattern.Shading != null) {
                        surface.ToggleControl(gs);
                        surface.QuoteStream(path, gs, fillMode, isClipping);
                        surface.DisposeTextFile(gs.FillPattern.Shading, gs, isClipping, false);
                        gs.ClipDepth--;
                        surface.ConnectEditor(gs);
                    }
                    else {
                        surface.ToggleControl(gs);
                        surface.QuoteStream(path, gs, fillMode, isClipping);
                        surface.ShowDrive(path, gs, this.pageMatrix, isClipping);
                        gs.ClipDepth--;
                        surface.ConnectEditor(gs);
                    }
                    return;
                }
                this.surface.CleanStub(path, gs, fillMode, isClipping);
            }
        }

        /// <summary>
        /// Fills, then strokes. For a zero line width the miter limit is set to 0 for the stroke
        /// and restored afterwards, so later operators see the original value.
        /// </summary>
        void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isClipping) {
            this.FillPath(path, gs, fillMode, isClipping);
            double origMiterLimit = gs.MiterLimit;
            if (gs.LineWidth == 0) {
                gs.MiterLimit = 0;
            }
            StrokePath(path, gs, isClipping);
            if (gs.LineWidth == 0) {
                gs.MiterLimit = origMiterLimit;
            }
        }

        /// <summary>
        /// Used for clip operators, for clipping form XObjects to their BBox, and for text clips
        /// built from glyph outlines.
        /// </summary>
        void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isClipping) {
            path.ToggleControl();
            surface.QuoteStream(path, gs, fillMode, isClipping);
        }

        void PaintShading(GraphicShading shading, PdfRenderingGraphicsState gs) {
            // Shading operators pass true as the third argument. Pattern fills pass their
            // isClipping value, and pattern strokes pass false.
            surface.DisposeTextFile(shading, gs, true, false);
        }

        void DrawImage(GraphicImage image, PdfRenderingGraphicsState gs) {
            surface.ShowDeployment(image, gs);
        }

        void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState gs) {
            surface.InsertDialog(image, gs);
        }

        /// <summary>
        /// Draws a form XObject with its own parser; this also serves annotation appearances,
        /// soft-mask content and glyph procedures. The CTM is the caller's CTM multiplied by the
        /// form's Matrix. Drawing is wrapped in a save/restore and clipped to the BBox. A
        /// transparency group, when present, is opened before the save and closed after the
        /// restore.
        /// </summary>
        void RenderFormXObject(PdfCosStream stream, PdfRenderingGraphicsState gs, bool isCharProc) {
            PdfMatrix finalMatrix = new PdfMatrix(gs.CTM);
            PdfFormXObject formXObj = new PdfFormXObject(stream);
            PdfMatrix matrix = formXObj.Matrix;

            if (matrix != null) {
                finalMatrix.Multiply(matrix, false);
            }

            // new graphics state for Form XObject
            PdfRenderingGraphicsState xGs = new PdfRenderingGraphicsState(gs);
            // The child state is a new object built from gs, and only it is passed to the parser
            // and handlers.
            xGs.DetachPlugin = true;
            xGs.CTM = finalMatrix;
            xGs.FormatBuilder = "FormXObjectGS";

            PdfCosArray cosArray = stream[PdfNames.BBox] as PdfCosArray;

            if (cosArray != null) {
                // BBox numbers are read through StreamFactory.ChangePartition, the same helper
                // SetPattern and ApplySoftMask use.
                double[] bbox = StreamFactory.ChangePartition(cosArray);

                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768) {
                    //form xobject has no bbox!, skip it
                    return;
                }

                if (bbox.Length >= 4) {

                    ExtensibleGraphicPath path = new SelectionSite(bbox);

                    // On the non-next-gen path, CleanActivator runs at most once with finalMatrix
                    // and bbox. It runs here for a non-normal blend mode or a soft mask, or below
                    // for a transparency group drawn with neither.
                    if (gs.BlendMode != PdfBlendMode.Normal || gs.HideRegistry != null) {
                        if (!this.isNextGen) {
                            // clip to bounding box, might be un-empty path
                            AddinLoader.CleanActivator(finalMatrix, bbox);
                        }
                    }

                    var tGroup = formXObj.TransparencyGroup as PdfTransparencyGroup;

                    if (tGroup != null) {
                        if (gs.BlendMode == PdfBlendMode.Normal && gs.HideRegistry == null && !this.isNextGen) {
                            // clip to bounding box, might be un-empty path
                            AddinLoader.CleanActivator(finalMatrix, bbox);
                        }

                        // BeginTransparencyGroup receives the child state, while
                        // EndTransparencyGroup later receives the caller's gs.
                        this.BeginTransparencyGroup(bbox, xGs, tGroup);
                    }

                    this.SaveGraphicsState(xGs);

                    finalMatrix = xGs.CTM;

                    // The clip path was built from bbox before any CleanActivator call above.
                    this.ClipPath(path, xGs, PdfFillMode.EvenOdd, false);

                    var processor = new ReferenceDictionary(xGs, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.glyphPath, this.layerRenderTarget, this.layerSelection, this.threadSafe, this.renderThreadCount);

                    // Nested parsers reuse the glyph path, layer target and selection, work
                    // buffer, decoder context and thread settings that RenderPage or SaveTextFile
                    // stored. One of those must have run first.
                    processor.UncheckStream = this.errorHandling;
                    processor.outputInstance = this.fontSubstitution;
                    processor.Context = new PdfFormXObject(stream);
                    processor.CheckMenuItem = this.imageDecoderContext;

                    this.processors.Add(processor);

                    this.AttachProcessorEvents(processor);
                    // Only page-content errors are caught here, and only to decide on rethrowing.
                    // In other modes, parsing of this form ends and the cleanup below still runs.
                    try {
                        processor.ParseContent(stream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException) {
                        if (this.errorHandling == PdfRenderingErrorHandling.Default || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                            throw;
                        }
                    }

                    processor.HandleEndParsing();
                    this.DetachProcessorEvents(processor);
                    bool done = this.processors.Remove(processor);

                    this.RestoreGraphicsState(xGs);

                    if (tGroup != null) {
                        this.EndTransparencyGroup(gs, tGroup);
                    }
                }
            }
        }

        /// <summary>
        /// When a soft mask is set, clips to the mask's BBox, renders the mask's form with a
        /// neutral state and then calls ResolveNetwork. DisconnectFunction on the surface runs in
        /// every case, with or without a mask.
        /// </summary>
        void ApplySoftMask(PdfRenderingGraphicsState gs) {
            if (gs.HideRegistry != null) {
                double[] bbox = StreamFactory.ChangePartition(gs.HideRegistry.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix matrix = new PdfMatrix(gs.CTM);
                PdfMatrix tmp = gs.CTM;

                if (gs.HideRegistry.Mask.Matrix != null) {
                    matrix.Multiply(gs.HideRegistry.Mask.Matrix, false);
                }

                // On the non-next-gen path, bbox is passed to CleanActivator with the mask matrix
                // and then with pageMatrix. The next-gen path instead sets the mask matrix as CTM
                // for the OpenDockingPane call.
                if (!this.isNextGen) {
                    // clip to bounding box, might be un-empty path
                    AddinLoader.CleanActivator(matrix, bbox);
                    AddinLoader.CleanActivator(this.pageMatrix, bbox);
                }
                else {
                    gs.CTM = matrix;
                }

                // apply clip
                this.surface.OpenDockingPane(bbox, gs);

                // tmp still references the original CTM object, so the caller's matrix is back in
                // place after the clip call.
                gs.CTM = tmp;

                PdfRenderingGraphicsState xGs = new PdfRenderingGraphicsState(gs);
                // Clearing HideRegistry and forcing Normal blending keeps RenderFormXObject's
                // blend and mask branch from applying to the mask content; alphas of 1 draw it
                // fully opaque.
                xGs.HideRegistry = null;
                xGs.BlendMode = PdfBlendMode.Normal;
                xGs.FillAlpha = 1;
                xGs.StrokeAlpha = 1;

                // render group
                var origGroup = gs.HideRegistry.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is cleared only while the mask is drawn and is
                // restored afterwards, leaving the mask object as it was.
                gs.HideRegistry.Mask.TransparencyGroup = null;

                this.RenderFormXObject(gs.HideRegistry.Mask.CosDictionary as PdfCosStream, xGs, false);

                gs.HideRegistry.Mask.TransparencyGroup = origGroup;

                this.surface.ResolveNetwork(gs);
            }

            this.surface.DisconnectFunction(gs);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket parsing of a tiling pattern's cell in SetPattern.
        /// </summary>
        void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState gs) {
            this.surface.SelectCommand(pattern, gs);
        }

        void EndPattern(GraphicPattern pattern) {
            this.surface.AddTeltanex(pattern);
        }

        /// <summary>
        /// Handles a pattern being selected. Only tiling patterns (PatternType 1, the default when
        /// the key is absent) are processed; other types leave gs unchanged. The cell content is
        /// parsed once between BeginPattern and EndPattern, and the GraphicPattern becomes the
        /// stroke or fill pattern of gs.
        /// </summary>
        void SetPattern(PdfCosDictionary stream, PdfRenderingGraphicsState gs, bool stroke) {
            int patternType = (int)stream.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1) {
                PdfTilingPattern tilingPattern = null;
                int paintType = (int)stream.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                // PaintType 1, also the default, means a colored tiling pattern; any other value
                // is treated as uncolored.
                if (paintType == 1) {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                // stream as Pdf.Graphics.PdfFormXObject
                tilingPattern.PatternContainer = new PdfFormXObject(stream as PdfCosStream);

                GraphicPattern pattern = new GraphicPattern();
                // Missing XStep or YStep defaults to 0.
                pattern.XStep = stream.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = stream.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // The identity matrix is used when the pattern has no Matrix entry.
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 }; // default

                PdfCosArray cosArrayMatrix = stream[PdfNames.Matrix] as PdfCosArray;

                if (cosArrayMatrix != null) {
                    matrix = StreamFactory.ChangePartition(cosArrayMatrix);
                }

                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // for space
                PdfRenderingGraphicsState gState = new PdfRenderingGraphicsState();
                // The cell is parsed with a new state whose CTM is just the pattern matrix, not
                // the CTM of gs.
                gState.CTM = new PdfMatrix(pattern.Matrix);

                PdfCosArray cosArray = stream[PdfNames.BBox] as PdfCosArray;

                if (cosArray != null) {
                    double[] bbox = StreamFactory.ChangePartition(cosArray);

                    // A missing BBox, or one with fewer than four numbers, skips cell rendering,
                    // but the pattern is still assigned to gs below.
                    if (bbox.Length >= 4) {
                        pattern.Bbox = bbox;
                        this.BeginPattern(pattern, gState);

                        // for patterns we don't apply clipping.
                        var processor = new ReferenceDictionary(gState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.glyphPath, PdfLayerRenderTarget.AllContent, this.layerSelection, this.threadSafe, this.renderThreadCount);
                        // This parser uses AllContent as layer target, and it is never added to
                        // processors.
                        processor.Context = tilingPattern.PatternContainer;
                        processor.CheckMenuItem = this.imageDecoderContext;
                        processor.UncheckStream = this.errorHandling;

                        this.AttachProcessorEvents(processor);
                        processor.ParseContent((stream as PdfCosStream).DecodedStream, true, true);
                        this.DetachProcessorEvents(processor);

                        this.EndPattern(pattern);
                    }
                }

                double[] tmpColor;
                PdfPatternColorSpace tmpColorSpace;
                if (stroke) {
                    tmpColor = gs.StrokeColor;
                    gs.StrokePattern = pattern;
                    tmpColorSpace = gs.StrokeColorSpace as PdfPatternColorSpace;
                }
                else {
                    tmpColor = gs.FillColor;
                    gs.FillPattern = pattern;
                    tmpColorSpace = gs.FillColorSpace as PdfPatternColorSpace;
                }

                // For uncolored patterns, the current color components are converted through the
                // base space named second in the Pattern color space array. Only DeviceRGB,
                // DeviceCMYK and DeviceGray are recognized; other bases leave ArgbFill unset.
                if (paintType == 2) { // uncolored, store color
                    PdfColorSpace colorSpace = null;
                    PdfCosArray array = tmpColorSpace.CosObject as PdfCosArray;
                    if (array != null) {
                        if (array.Length > 1) {
                            PdfCosName name = array[1] as PdfCosName;

                            if (name != null) {
                                switch (name.Value) {
                                    case "/DeviceRGB":
                                        colorSpace = new PdfRgbColorSpace();
                                        break;
                                    case "/DeviceCMYK":
                                        colorSpace = new PdfCmykColorSpace();
                                        break;
                                    case "/DeviceGray":
                                        colorSpace = new PdfGrayColorSpace();
                                        break;
                                }
                            }
                            if (colorSpace != null) {
                                var rgb = new byte[3];

                                colorSpace.ConvertToRgb(tmpColor, 0, rgb, 0);

                                // -16777216 is 0xFF000000 as an int, a fully opaque alpha byte.
                                // For example, rgb (255, 0, 0) gives -16777216 + 16711680 =
                                // -65536, which is 0xFFFF0000.
                                pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                            }
                        }
                    }
                }
            }
        }

        void RenderText(PdfRenderingGraphicsState gs) {
            // Draws one text run. When
            // gs.AttachDockingPane.DisconnectAspect.PublishFunction.FreeDrive equals
            // AspectScope.filterCache, the glyphs go through RenderGlyphProcedures. Otherwise
            // glyph outlines are collected into the shared glyphPath and painted according to
            // TextRenderingMode.
            if (gs.AttachDockingPane.DisconnectAspect.PublishFunction.FreeDrive == AspectScope.filterCache) {
                this.RenderGlyphProcedures(gs);
            }
            else {
                PdfMatrix m = null;

                // glyphPath is reused across runs, and ResolvePage is called on it before this
                // run's glyphs are added.
                this.glyphPath.ResolvePage();
                int pointIndex = 0;

                for (int i = 0; i < gs.RegisterTemplate.Count; i++) {
                    // Each glyph's matrix copies DeployAspect and replaces its translation with
                    // the glyph's X and Y. Glyphs without VectorGlyph add nothing to the path.
                    m = new PdfMatrix(gs.DeployAspect);

                    m.TX = gs.RegisterTemplate[i].X;
                    m.TY = gs.RegisterTemplate[i].Y;

                    if (gs.RegisterTemplate[i].VectorGlyph != null) {
                        // we have geometry !
                        for (int j = 0; j < gs.RegisterTemplate[i].VectorGlyph.ChangePartition.Count; j++) {
                            // add geometry to path
                            this.glyphPath.ShowDrive(m.TX, m.TY);
                            // pointIndex holds PointsCount from before this glyph part's points
                            // are appended, and it is passed with m to PublishFunction.
                            pointIndex = this.glyphPath.PointsCount;
                            this.glyphPath.ListAspect(gs.RegisterTemplate[i].VectorGlyph.ChangePartition[j]);
                            this.glyphPath.PublishFunction(m, pointIndex);
                            this.glyphPath.ToggleControl();
                        }
                    }
                }
                this.glyphPath.InsertDialog();

                // A clip accumulated by earlier Clip-mode text is applied before any painting mode
                // and then cleared. In Clip mode it keeps growing instead.
                if (gs.TextRenderingMode != PdfTextRenderingMode.Clip) {
                    if (gs.UpdateComponent != null) {
                        this.ClipPath(gs.UpdateComponent, gs, PdfFillMode.EvenOdd, false);
                        gs.UpdateComponent = null;
                    }
                }

                switch (gs.TextRenderingMode) {
                    case PdfTextRenderingMode.Fill: // enable fill
                        // Glyph paths are filled with EvenOdd and isClipping true in every fill
                        // mode.
                        this.FillPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        break;

                    case PdfTextRenderingMode.Stroke: // enable stroke
                        this.StrokePath(this.glyphPath, gs, true);
                        break;

                    case PdfTextRenderingMode.FillStroke: // enable fill, stroke
                        this.FillPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        this.StrokePath(this.glyphPath, gs, true);
                        break;

                    case PdfTextRenderingMode.FillClip: // enable fill, append to clip
                        this.FillPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        this.ClipPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        break;

                    case PdfTextRenderingMode.StrokeClip: // enable stroke, append to clip
                        this.StrokePath(this.glyphPath, gs, true);
                        this.ClipPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        break;

                    case PdfTextRenderingMode.FillStrokeClip: // enable fill, stroke, append to clip
                        this.FillPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        this.StrokePath(this.glyphPath, gs, true);
                        this.ClipPath(this.glyphPath, gs, PdfFillMode.EvenOdd, true);
                        break;

                    case PdfTextRenderingMode.Clip: {
                            // accumulate for clip, set new clip if glyphs rendered

                            if (gs.UpdateComponent != null) {
                                gs.UpdateComponent.ListAspect(this.glyphPath);
                            }
                            else {
                                // A new path built from glyphPath is stored rather than glyphPath
                                // itself, which the next run reuses.
                                gs.UpdateComponent = new ExtensibleGraphicPath(this.glyphPath);
                            }
                        }
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Renders glyphs whose shapes are content streams. Each glyph's stream is wrapped in a
        /// temporary form XObject with a square BBox, the matrix from db.TestConfig and the font's
        /// resources, then drawn through RenderFormXObject.
        /// </summary>
        void RenderGlyphProcedures(PdfRenderingGraphicsState gs) {
            double[] height = new double[3];
            PdfMatrix m = null;
            var db = gs.AttachDockingPane.DisconnectAspect.PublishFunction as Database;

            // A font without its own Resources borrows the page's Resources, so names used inside
            // glyph streams can resolve.
            if (gs.FontDictionary[PdfNames.Resources] == null) {
                gs.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            var origGs = new PdfRenderingGraphicsState(gs);
            // The working copy strokes with the fill color and fill color space, so stroked glyph
            // content uses the text's fill color.
            origGs.StrokeColor = gs.FillColor;
            origGs.StrokeColorSpace = gs.FillColorSpace;

            for (int i = 0; i < origGs.RegisterTemplate.Count; i++) {
                m = new PdfMatrix(origGs.DeployAspect);

                m.TX = origGs.RegisterTemplate[i].X;
                m.TY = origGs.RegisterTemplate[i].Y;

                // The CTM is reset from gs.CTM before each glyph, so glyph offsets do not
                // accumulate across iterations.
                origGs.CTM.UpdateFrom(gs.CTM);
                origGs.CTM.Multiply(m);

                // get id for stroke
                PdfMatrix realStrokeMatrix = db.TestConfig;

                PdfStream stream = db.RegisterPlugin(origGs.RegisterTemplate[i].GlyphIndex);

                if (stream != null) {
                    var bBoxDummy = origGs.AttachDockingPane.ResolveGroup(origGs.RegisterTemplate[i].GlyphIndex, height);

                    // A zero height falls back to 10.
                    if (height[2] == 0)
                        height[2] = 10;

                    // The glyph stream is read in full from its start into a new PdfCosStream.
                    stream.Position = 0;
                    byte[] streamData = new byte[stream.Length];
                    stream.Read(streamData, 0, streamData.Length);
                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.Stream = streamData;

                    PdfCosArray bBoxArray = new PdfCosArray();
                    // The BBox is a square of ±height[2]·10. For example, height[2] = 10 gives
                    // [-100, -100, 100, 100].
                    bBoxArray.Add(new PdfCosNumber(-height[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(-height[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(height[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(height[2] * 10));
                    cosStream[PdfNames.BBox] = bBoxArray;

                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(realStrokeMatrix.TY));

                    cosStream[PdfNames.Matrix] = matrixArray;
                    cosStream[PdfNames.Resources] = origGs.FontDictionary[PdfNames.Resources];

                    this.RenderFormXObject(cosStream, origGs, true);
                }
            }
        }

        void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState gs, PdfTransparencyGroup tg) {
            // The bbox is copied before CleanActivator with pageMatrix, so the surface gets both
            // the original and the transformed box and this call leaves the caller's array as it
            // was.
            double[] bboxClone = new double[bbox.Length];
            Array.Copy(bbox, bboxClone, bbox.Length);
            AddinLoader.CleanActivator(this.pageMatrix, bboxClone);
            this.surface.ChangeContext(bbox, bboxClone, gs, tg);
        }

        void EndTransparencyGroup(PdfRenderingGraphicsState gs, PdfTransparencyGroup tg) {
            // Closes the group that BeginTransparencyGroup opened; RenderFormXObject calls it
            // after the form's state is restored.
            this.surface.SaveTextFile(gs, tg);
        }

        #endregion
    }
}
