/*
 * Renders a PDF page, or one annotation on it, by running ProcessSerializer parsers over content
 * streams and forwarding every parser event to a BookmarkFactory renderer. CleanXmlFile builds the
 * page matrix and then calls RenderPageContent, which parses the page's contents and then draws
 * the visible annotations through RenderAnnotationAppearance. GenerateAddin builds an
 * annotation-local matrix and calls ViewRegistry for a single appearance. Form XObjects, soft
 * masks, tiling patterns and Type 3 glyphs recurse through OnFormXObject or OnPattern with new
 * parsers that share this object's work buffer, path, cache, error list and settings fields.
 * RegisterAssistant stops rendering through the stopped flag and the parsers list.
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
using MivaFen.Imaging;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class DiskTable
    {
        /// <summary>
        /// Path object reused by every nested parser and by OnText for building glyph outlines, so
        /// its contents are only valid until the next text event.
        /// </summary>
        private ExtensibleGraphicPath parsingPath;
        private bool immediateRendering;
        /// <summary>
        /// Copied from settings.RenderThreadCount on each render call, with zero raised to one, and
        /// passed to every parser this object creates.
        /// </summary>
        private int threadCount;
        /// <summary>
        /// Scratch buffer handed to every parser; taken from the settings' internal context when
        /// one is supplied, otherwise allocated once per instance.
        /// </summary>
        private byte[] workBuffer;
        private bool nextGenEngine;
        /// <summary>
        /// Page whose CropBox or MediaBox, Rotation, Contents, Resources and Annotations drive all
        /// rendering in this instance.
        /// </summary>
        private PdfPage page;
        private int pageIndex;
        private List<PdfRenderingError> renderingErrors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Page-space to output transform; set by CleanXmlFile or GenerateAddin and read by pattern
        /// painting, soft masks and transparency groups.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Target of every event handler; set by CleanXmlFile or GenerateAddin, so one of them must
        /// run before any parser fires events.
        /// </summary>
        private BookmarkFactory renderer;
        /// <summary>
        /// Parsers that are running right now, so RegisterAssistant can stop them; each is added
        /// just before ParseContent and removed after it.
        /// </summary>
        private List<ProcessSerializer> parsers;
        private PdfImageDecoderContext m_imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        private Dictionary<long, object> globalCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary layerSettings;
        /// <summary>
        /// Once set by RegisterAssistant it is never cleared, so the instance cannot render again.
        /// </summary>
        private bool stopped;

        /// <summary>
        /// Only stores state and picks buffers; all rendering work happens in CleanXmlFile or
        /// GenerateAddin.
        /// </summary>
        internal DiskTable(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
        {
            this.page = page;

            parsers = new List<ProcessSerializer>();

            stopped = false;
            nextGenEngine = false;
            this.pageIndex = pageIndex;
            renderingErrors = errors;

            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                workBuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // 1024 * 1024 gives a 1,048,576-byte buffer when the settings carry no shared one.
                workBuffer = new byte[1024 * 1024];
            }

            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                parsingPath = settings.InternalContext.ParsingGraphicPath;
                // A shared path from the settings goes through TestProcess before reuse; a freshly
                // created path does not.
                parsingPath.TestProcess();
            }
            else
            {
                parsingPath = new ExtensibleGraphicPath();
            }
        }

        internal int FreeReference
        {
            // Exposes the page index given to the constructor, the same value stamped on every
            // PdfRenderingError this instance records.
            get { return pageIndex; }
        }

        /// <summary>
        /// Entry point for full-page rendering: derives pageMatrix from the crop box, or the media
        /// box when there is none, applies the engine options, then renders content and annotations
        /// through RenderPageContent. renderWidth and renderHeight are only passed along.
        /// </summary>
        internal void CleanXmlFile(PdfTileRenderer tileRenderer, BookmarkFactory pageRenderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            PdfStandardRectangle rect = page.CropBox;
            if (rect == null)
            {
                rect = page.MediaBox;
            }

            // The box goes through BoundingBox and back into a rectangle, and the rebuilt
            // rectangle is what the matrix and tile renderer use.
            var bbox = new BoundingBox(rect.LLX, rect.LLY, rect.URX, rect.URY);

            rect = new PdfStandardRectangle((double)bbox.X1, (double)bbox.Y1, (double)bbox.X2, (double)bbox.Y2);

            pageMatrix = new PdfMatrix();

            double scaleX = 1.0;
            double scaleY = 1.0;

            // The translation by (-LLX, -URY) moves the box's top-left corner to the origin, for
            // example (0, 792) on a 612 by 792 page at the origin; the y scale of -1 then makes y
            // grow downward, and the page rotation is applied last.
            pageMatrix.Translate(-rect.LLX, -rect.URY);
            pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

            // Either key turns on nextGenEngine here, but RenderPageContent sets it again from the
            // Quadrifoglio key alone, so Experimental by itself only changes the surface bounds
            // and the tile matrix.
            if (options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
            {
                nextGenEngine = true;

                if (settings.RenderingSurface != null)
                {
                    // Moves the surface bounds to the origin and keeps their width and height.
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // With a tile renderer on the new engine, its rendering matrix replaces the
                    // matrix built above.
                    pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(rect.LLX, rect.LLY, rect.URX, rect.URY, page.Rotation);
                }
            }

            // Skips rendering when RegisterAssistant was called before this method.
            if (!stopped)
            {
                renderer = pageRenderer;
                RenderPageContent(pageRenderer, renderWidth, renderHeight, settings, options);
            }
        }

        /// <summary>
        /// Sets up rendering of one annotation on its own: pageMatrix maps only the annotation's
        /// height and rotation, not its page position, and ViewRegistry draws the appearance with
        /// the given appearanceState. Nothing is drawn when the annotation has no Rect array.
        /// </summary>
        internal void GenerateAddin(PdfAnnotation annotation, BookmarkFactory pageRenderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            renderer = pageRenderer;
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rect != null)
            {
                double height = 0;
                if (rect.Length > 3)
                {
                    // Height is |y2 - y1| of the Rect, for example 50 for [100 200 300 250]; a
                    // Rect with fewer than four entries leaves it at 0.
                    height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                pageMatrix = new PdfMatrix();

                double scaleX = 1.0;
                double scaleY = 1.0;

                // Translating by -height and flipping y puts the annotation's top edge at y = 0,
                // the same scheme the page matrix uses with the crop box.
                pageMatrix.Translate(0, -height);
                pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
                pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

                if (options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
                {
                    nextGenEngine = true;

                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                ViewRegistry(annotation, pageRenderer, renderWidth, renderHeight, settings, options, appearanceState);
            }
        }

        /// <summary>
        /// Can be called while rendering runs: loops in RenderPageContent check stopped between
        /// content streams and between annotations, and each parser in the list is told to Stop.
        /// </summary>
        internal void RegisterAssistant()
        {
            stopped = true;

            for (int i = 0; i < parsers.Count; i++)
            {
                parsers[i].Stop();
            }
        }

        // private

        private void RenderPageContent(BookmarkFactory pageRenderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // These fields are copied first because OnFormXObject and OnPattern read them when
            // they build nested parsers during parsing.
            layerRenderTarget = settings.LayerRenderTarget;
            layerSettings = settings.JoinTextFile;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            nextGenEngine = options.ContainsKey("Quadrifoglio");
            errorHandling = settings.ErrorHandling;

            PdfStandardRectangle rect = page.CropBox;
            if (rect == null)
            {
                rect = page.MediaBox;
            }

            m_imageDecoderContext = new PdfImageDecoderContext();
            // Each decoder flag is true when its key is present in options; the option values are
            // never read.
            m_imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");

            m_imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
            m_imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");

            m_imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");

            m_imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");

            m_imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

            // Contents can be an array of streams or a single stream; anything else leaves stream
            // null, so only annotations are drawn.
            PdfCosArray contentArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream stream = null;

            if (contentArray != null)
            {
                stream = new PdfBlockStream();
                // The concatenated streams are wrapped in q ... Q, so graphics state changed by
                // page content does not leak into the annotation drawing that follows.
                stream.WriteByte((byte)'q');
                stream.WriteByte((byte)'\n');

                for (int i = 0; i < contentArray.Length; i++)
                {
                    // A stop during assembly returns before any parsing, and
                    // pageRenderer.ViewPartition is not called.
                    if (stopped)
                    {
                        return;
                    }

                    // Array entries that are not streams are skipped; each stream is followed by a
                    // space so operators at stream boundaries stay separate tokens.
                    PdfCosStream subStream = contentArray[i] as PdfCosStream;
                    if (subStream != null)
                    {
                        subStream.DecodedStream.WriteTo(stream);
                        stream.WriteByte((byte)' ');
                    }
                }

                stream.WriteByte((byte)'Q');
                stream.WriteByte((byte)'\n');

                PdfPageRenderer.IncreaseStub(stream, rect);
            }
            else
            {
                PdfCosStream contentStreamObj = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (contentStreamObj != null)
                {
                    stream = contentStreamObj.DecodedStream;
                    // A single stream gets a trailing newline, written into the stream object's
                    // DecodedStream itself.
                    stream.WriteByte((byte)'\n');

                    PdfPageRenderer.IncreaseStub(stream, rect);
                }
            }

            if (stopped)
            {
                return;
            }

            // Immediate rendering is on for viewer contexts, for a positive thread count, or when
            // the page renderer is a ClientSerializer; a negative count is passed on unchanged and
            // does not turn it on.
            immediateRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || pageRenderer is ClientSerializer;
            threadCount = settings.RenderThreadCount;

            if (threadCount == 0)
            {
                threadCount = 1;
            }

            try
            {
                // The parser is created even when there is no content stream, because the
                // annotation loop below uses its DeleteDrive for optional-content checks.
                ProcessSerializer cacheObj = new ProcessSerializer(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.JoinTextFile, immediateRendering, threadCount);
                if (stream != null)
                {
                    // Rewinds the stream, since the writes above left the position at its end.
                    stream.Position = 0;
                    cacheObj.syncObjectDisposed = fontSubstitution;
                    cacheObj.NavigateXmlFile = m_imageDecoderContext;
                    cacheObj.Context = page;
                    cacheObj.SplitResource = errorHandling;

                    // attach event handlers
                    parsers.Add(cacheObj);
                    // The parser is in the parsers list while it runs, so RegisterAssistant can
                    // stop it; after parsing it is detached and removed, and later annotation
                    // forms use their own parsers.
                    AttachHandlers(cacheObj);

                    // A fresh visited set starts the form-cycle check in OnFormXObject for this
                    // page.
                    cacheObj.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());

                    // detach event handlers
                    DetachHandlers(cacheObj);

                    bool ok = parsers.Remove(cacheObj);
                }

                // Annotations are drawn with text, images and graphics all on, regardless of the
                // page settings; the saved values are put back when the annotation block
                // is left, also on an early return or an exception.
                bool restoreText = settings.RenderText;
                bool restoreImages = settings.RenderImages;
                bool restoreGraphics = settings.RenderGraphics;

                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {

                // Annotations are drawn only when the internal context has no Data.
                if (settings.InternalContext.Data == null)
                {
                    for (int i = 0; i < page.Annotations.Count; ++i)
                    {
                        if (stopped)
                        {
                            return;
                        }

                        PdfAnnotation annotation = page.Annotations[i];

                        bool visible = true;
                        PdfCosDictionary optionalContent = annotation.CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (optionalContent != null)
                        {
                            // An annotation with an OC dictionary is drawn only if DeleteDrive
                            // accepts it for the current layer target; without OC it stays
                            // visible.
                            visible = cacheObj.DeleteDrive(optionalContent, settings.LayerRenderTarget);
                        }

                        if (!visible)
                        {
                            continue;
                        }

                        bool render;
                        if (annotation.Type == PdfAnnotationType.Widget)
                        {
                            // Widgets follow their own Visibility and the RenderFormFields
                            // setting; other annotations need RenderAnnotations and neither the
                            // Hidden nor the Invisible flag.
                            render = (annotation as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields;
                        }
                        else
                        {
                            render = settings.RenderAnnotations && !annotation.Hidden && !annotation.Invisible;
                        }

                        if (render)
                        {
                            // -1 lets a check widget use its own Checked value and places the
                            // appearance at its page position from Rect.
                            RenderAnnotationAppearance(annotation, -1);
                        }
                    }

                }
                }
                finally
                {
                    settings.RenderText = restoreText;
                    settings.RenderImages = restoreImages;
                    settings.RenderGraphics = restoreGraphics;
                }

                // Called only when parsing and the annotation loop finish without a stop or a
                // swallowed exception.
                pageRenderer.ViewPartition();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under Default and ThrowExceptionForAnyErrors;
                // under other modes it is dropped without a recorded error.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default ||
                    settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors; under Default it
                // is dropped without a recorded error.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                // Any other exception is recorded as a GenericError with this page index and its
                // message, unless the mode rethrows every error.
                PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Draws one annotation appearance with the same settings setup and error handling as
        /// RenderPageContent, but without page content, visibility checks or setting overrides. It
        /// uses the renderer field, so it needs GenerateAddin or CleanXmlFile to have set it.
        /// </summary>
        internal void ViewRegistry(PdfAnnotation annotation, BookmarkFactory pageRenderer, double renderWidth, double renderHeight, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            layerRenderTarget = settings.LayerRenderTarget;
            layerSettings = settings.JoinTextFile;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            nextGenEngine = options.ContainsKey("Quadrifoglio");
            errorHandling = settings.ErrorHandling;

            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
            m_imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
            m_imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
            m_imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
            m_imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
            m_imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");

            // The stop check comes after the fields are copied, so a stopped instance still
            // updates them but draws nothing.
            if (stopped)
            {
                return;
            }

            immediateRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || pageRenderer is ClientSerializer;
            threadCount = settings.RenderThreadCount;

            if (threadCount == 0)
            {
                threadCount = 1;
            }

            try
            {
                ProcessSerializer cacheObj = new ProcessSerializer(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.JoinTextFile, immediateRendering, threadCount);

                // appearanceState is passed through: 1 selects a check widget's checked
                // appearance, any value other than -1 or 1 the unchecked one.
                RenderAnnotationAppearance(annotation, appearanceState);

                pageRenderer.ViewPartition();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default ||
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
            catch (Exception e)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                renderingErrors.Add(error);
            }
        }

        // private

        private void RenderAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
        {
            PdfCosStream appearStream = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // With -1 the widget's Checked value picks the appearance; otherwise only 1 means
                // checked.
                PdfAnnotationAppearance appear = (appearanceState == -1 ? checkWidget.Checked : appearanceState == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appear != null)
                {
                    appearStream = ((PdfFormXObject)appear).CosDictionary as PdfCosStream;
                }
            }

            else if (annotation.NormalAppearance != null)
            {
                appearStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
            }

            // Only a non-check annotation with a visual rectangle of positive width and height
            // gets a generated appearance; a check widget with no stream draws nothing.
            if (appearStream == null && checkWidget == null && annotation.VisualRectangle != null)
            {
                var visualRect = annotation.VisualRectangle;
                if (visualRect.Width > 0 && visualRect.Height > 0)
                {
                    annotation.CreateAppearance(true);

                    if (annotation.NormalAppearance != null)
                    {
                        appearStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
                    }
                }
            }

            if (appearStream != null)
            {
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double lowerX;
                    double lowerY;
                    double upperX;
                    double upperY;
                    // Rect corners are normalized first, so a Rect written with swapped corners
                    // still gives positive width and height.
                    GetNormalizedRectangle(rect, out lowerX, out lowerY, out upperX, out upperY);

                    var rectWidth = upperX - lowerX;
                    var rectHeight = upperY - lowerY;

                    PdfCosArray bbox = ((PdfCosDictionary)appearStream)[PdfNames.BBox] as PdfCosArray;
                    // Rendering is skipped with no bbox, a zero-width or zero-height Rect, or a
                    // side of 65535 or more.
                    if (bbox != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
                    {
                        double[] bboxCoordinates = new double[4];
                        GetNormalizedRectangle(bbox, out bboxCoordinates[0], out bboxCoordinates[1], out bboxCoordinates[2], out bboxCoordinates[3]);
                        PdfCosArray formMatrixArray = ((PdfCosDictionary)appearStream)[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix formMatrix = formMatrixArray != null ? TreeNodeStack.CloseEmulator(formMatrixArray) : new PdfMatrix();

                        // The form Matrix and bbox go through TreeNodeStack.QuotePlugin before the
                        // scale ratios are computed from bboxCoordinates.
                        TreeNodeStack.QuotePlugin(formMatrix, bboxCoordinates);

                        // Each ratio is Rect size over bbox size, or 0 for a zero-size bbox. For
                        // Rect [100 200 300 250] and bbox [0 0 100 25], hRatio = 200 / 100 = 2 and
                        // vRatio = 50 / 25 = 2.
                        var hRatio = bboxCoordinates[2] == bboxCoordinates[0] ? 0 : rectWidth / (bboxCoordinates[2] - bboxCoordinates[0]);
                        var vRatio = bboxCoordinates[3] == bboxCoordinates[1] ? 0 : rectHeight / (bboxCoordinates[3] - bboxCoordinates[1]);

                        var offsetX = -(bboxCoordinates[0] * hRatio);
                        var offsetY = -(bboxCoordinates[1] * vRatio);

                        // In page rendering the appearance is also moved to the Rect corner: in
                        // the example above offsetX = 100 - 0 * 2 = 100 and offsetY = 200. For a
                        // single annotation it only gets the bbox offset, because GenerateAddin's
                        // matrix already works in annotation-local space.
                        if (appearanceState == -1)
                        {
                            offsetX = lowerX - bboxCoordinates[0] * hRatio;
                            offsetY = lowerY - bboxCoordinates[1] * vRatio;
                        }

                        PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();

                        state.CTM = new PdfMatrix(hRatio, 0, 0, vRatio, offsetX, offsetY);

                        // A fresh visited set is used, and OnFormXObject builds its own parser
                        // with handlers, so the appearance draws through the same event path as
                        // page content.
                        OnFormXObject(appearStream, state, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of a rectangle array and swaps each pair as needed so lower
        /// is not above upper; [300 250 100 200] gives 100, 200, 300, 250.
        /// </summary>
        private void GetNormalizedRectangle(PdfCosArray array, out double lowerX, out double lowerY, out double upperX, out double upperY)
        {
            lowerX = array.GetElementAsNumber(0);
            lowerY = array.GetElementAsNumber(1);
            upperX = array.GetElementAsNumber(2);
            upperY = array.GetElementAsNumber(3);

            if (upperX < lowerX)
            {
                var temp = upperX;
                upperX = lowerX;
                lowerX = temp;
            }

            if (upperY < lowerY)
            {
                var temp = upperY;
                upperY = lowerY;
                lowerY = temp;
            }
        }

        /// <summary>
        /// Wires every parser event to the matching handler here. Any parser these handlers receive
        /// events from reports to the same renderer field.
        /// </summary>
        private void AttachHandlers(ProcessSerializer parser)
        {
            parser.activeAddress += new ImageAttribute(OnSaveGraphicsState);

            parser.keywordsCount += new StubCollection(OnRestoreGraphicsState);

            parser.rootSession += new TextFileAttribute(OnUpdateGraphicsState);

            parser.generatorCollection += new ReferenceConverter(OnStrokePath);

            parser.valuesMap += new FunctionInfo(OnFillPath);

            parser.activeCaption += new SymbolToken(OnFillStrokePath);

            parser.messageInstance += new ActivitySettings(OnClipPath);

            parser.namesDisposed += new TextFileEventArgs(OnShading);

            parser.firstKeywords += new ViewAttribute(OnSoftMask);

            parser.activeData += new FileType(OnImage);

            parser.keywordsCache += new FileType(OnInlineImage);

            parser.pathCollection += new SymbolService(OnFormXObject);

            parser.lastSession += new DeviceManager(OnPattern);

            parser.lockHandle += new ContextFactory(OnText);
        }

        /// <summary>
        /// Removing a new delegate instance works because C# delegates compare equal when target
        /// and method match. This list must mirror AttachHandlers, or the parser keeps a handler
        /// that points back at this object.
        /// </summary>
        private void DetachHandlers(ProcessSerializer parser)
        {
            parser.activeAddress -= new ImageAttribute(OnSaveGraphicsState);

            parser.keywordsCount -= new StubCollection(OnRestoreGraphicsState);

            parser.rootSession -= new TextFileAttribute(OnUpdateGraphicsState);

            parser.generatorCollection -= new ReferenceConverter(OnStrokePath);

            parser.valuesMap -= new FunctionInfo(OnFillPath);

            parser.activeCaption -= new SymbolToken(OnFillStrokePath);

            parser.messageInstance -= new ActivitySettings(OnClipPath);

            parser.namesDisposed -= new TextFileEventArgs(OnShading);

            parser.firstKeywords -= new ViewAttribute(OnSoftMask);

            parser.activeData -= new FileType(OnImage);

            parser.keywordsCache -= new FileType(OnInlineImage);

            parser.pathCollection -= new SymbolService(OnFormXObject);

            parser.lastSession -= new DeviceManager(OnPattern);

            parser.lockHandle -= new ContextFactory(OnText);
        }

        /// <summary>
        /// The next three handlers only forward the state to the renderer; the methods below use
        /// the same DisposeOutline and RegisterConnection calls to bracket pattern painting and
        /// form drawing.
        /// </summary>
        private void OnSaveGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.DisposeOutline(state);
        }

        private void OnRestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.RegisterConnection(state);
        }

        private void OnUpdateGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.DetachActivator(state);
        }

        /// <summary>
        /// A stroke with no stroke color space draws nothing. A pattern stroke is bracketed by
        /// DisposeOutline and RegisterConnection around BuildTemplate on the path; the pattern is
        /// then painted as a shading or through FreeReference with pageMatrix, and ClipDepth is
        /// lowered before RegisterConnection.
        /// </summary>
        private void OnStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern &&
                    state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        renderer.DisposeOutline(state);
                        renderer.BuildTemplate(path, state);

                        renderer.TestProcess(state.StrokePattern.Shading, state, false, true);

                        state.ClipDepth--;
                        renderer.RegisterConnection(state);
                    }
                    else
                    {
                        renderer.DisposeOutline(state);
                        renderer.BuildTemplate(path, state);

                        renderer.FreeReference(path, state, pageMatrix, true);

                        state.ClipDepth--;
                        renderer.RegisterConnection(state);
                    }
                }
                else
                {
                    // Non-pattern strokes, or a pattern color space without a pattern, go straight
                    // to IncreaseStub.
                    renderer.IncreaseStub(path, state, isText);
                }
            }
        }

        /// <summary>
        /// Same structure as OnStrokePath, but the path goes through OpenDrive with the fill mode,
        /// the same call OnClipPath uses, and isText is passed to the pattern painters. Without a
        /// fill color space nothing is drawn.
        /// </summary>
        private void OnFillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern &&
                    state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        renderer.DisposeOutline(state);
                        renderer.OpenDrive(path, state, fillMode, isText);

                        renderer.TestProcess(state.FillPattern.Shading, state, isText, false);

                        state.ClipDepth--;
                        renderer.RegisterConnection(state);
                    }
                    else
                    {
                        renderer.DisposeOutline(state);
                        renderer.OpenDrive(path, state, fillMode, isText);

                        renderer.FreeReference(path, state, pageMatrix, isText);

                        state.ClipDepth--;
                        renderer.RegisterConnection(state);
                    }
                }
                else
                {
                    // Plain fills, and a pattern color space with no pattern set, go to
                    // AddContext.
                    renderer.AddContext(path, state, fillMode, isText);
                }
            }
        }

        private void OnFillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // The fill is drawn before the stroke, so the stroke ends up on top of it.
            OnFillPath(path, state, fillMode, isText);

            var miterLimit = state.MiterLimit;
            // For a zero line width the miter limit is set to 0 only for the stroke and put back
            // afterwards, so the shared state keeps its original value.
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }

            OnStrokePath(path, state, isText);

            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        private void OnClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // DisposeOutline runs on the path before it reaches the renderer.
            path.DisposeOutline();

            renderer.OpenDrive(path, state, fillMode, isText);
        }

        private void OnShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            renderer.TestProcess(shading, state, true, false);
        }

        private void OnImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.BatchBuildBitmap(image, state);
        }

        private void OnInlineImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.SortConfig(image, state);
        }

        /// <summary>
        /// Draws a form stream inside its own save/restore and clip: CTM = parent CTM times the
        /// form Matrix, the bbox becomes the clip, and a nested parser runs the content with this
        /// object's handlers. visitedForms stops a form from drawing itself again through its own
        /// content; the form is removed at the end, so the same form can still appear in sibling
        /// positions.
        /// </summary>
        private void OnFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState parentState, bool isText, HashSet<PdfCosDictionary> visitedForms)
        {
            if (visitedForms.Contains(formStream))
            {
                return;
            }

            visitedForms.Add(formStream);

            // The new matrix is a copy of the parent CTM, so multiplying by the form Matrix does
            // not change the parent state.
            PdfMatrix matrtix = new PdfMatrix(parentState.CTM);
            PdfFormXObject subFormXObj = new PdfFormXObject(formStream);

            var boundingMatrix = subFormXObj.Matrix;

            if (boundingMatrix != null)
            {
                matrtix.Multiply(boundingMatrix, false);
            }

            PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(parentState);
            state.InsertRegistry = true;
            state.CTM = matrtix;
            state.TestXmlFile = "FormXObjectGS";

            var bbox = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                double[] bboxCoordinates = DiskConverter.ConnectView(bbox);

                if (bboxCoordinates.Length >= 4 && bboxCoordinates[0] == 32768 && bboxCoordinates[1] == 32768 && bboxCoordinates[2] == -32768 && bboxCoordinates[3] == -32768)
                {
                    return;
                }

                // A bbox with fewer than four numbers means the form is not drawn at all.
                if (bboxCoordinates.Length >= 4)
                {
                    ExtensibleGraphicPath fClipPath = new DeviceSettings(bboxCoordinates);

                    // On the old engine, a parent with a non-Normal blend mode or a soft mask gets
                    // its bbox coordinates passed through QuotePlugin with the form matrix.
                    if (parentState.BlendMode != PdfBlendMode.Normal ||
                        parentState.OrderComponent != null)
                    {
                        if (!nextGenEngine)
                        {
                            TreeNodeStack.QuotePlugin(matrtix, bboxCoordinates);
                        }
                    }

                    PdfTransparencyGroup group = subFormXObj.TransparencyGroup as PdfTransparencyGroup;
                    if (group != null)
                    {
                        // Transparency groups under normal blending and no soft mask also need the mapped bbox on
                        // the old engine; the next generation engine keeps it in form space.
                        if (parentState.BlendMode == PdfBlendMode.Normal && parentState.OrderComponent == null && !nextGenEngine)
                        {
                            TreeNodeStack.QuotePlugin(matrtix, bboxCoordinates);
                        }

                        // The group is opened before OnSaveGraphicsState and closed after
                        // OnRestoreGraphicsState, so the save/restore nests inside the group.
                        BeginTransparencyGroup(bboxCoordinates, state, group);
                    }

                    OnSaveGraphicsState(state);

                    matrtix = state.CTM;

                    // The bbox clip is set after the save, so OnRestoreGraphicsState below removes
                    // it again.
                    OnClipPath(fClipPath, state, PdfFillMode.Stroke, false);

                    // This parser starts from the form state and shares parsingPath, the cache,
                    // the buffer and the error list; it is registered in parsers so
                    // RegisterAssistant can stop it.
                    ProcessSerializer cacheObj = new ProcessSerializer(state, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, layerRenderTarget, layerSettings, immediateRendering, threadCount);
                    cacheObj.SplitResource = errorHandling;

                    cacheObj.syncObjectDisposed = fontSubstitution;
                    cacheObj.Context = new PdfFormXObject(formStream);
                    cacheObj.NavigateXmlFile = m_imageDecoderContext;

                    // attach event handlers
                    parsers.Add(cacheObj);
                    AttachHandlers(cacheObj);

                    try
                    {
                        // The visited set is passed on, so forms nested inside this one see their
                        // ancestors.
                        cacheObj.ParseContent(formStream.DecodedStream, true, false, visitedForms);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Other modes swallow invalid content, so the end event, detaching and the
                        // restore below still run and keep the save/restore pairs balanced.
                        if (errorHandling == PdfRenderingErrorHandling.Default ||
                            errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // simulate page processing end-event
                    cacheObj.HandleEndParsing();

                    // detach event handlers
                    DetachHandlers(cacheObj);

                    bool ok = parsers.Remove(cacheObj);

                    OnRestoreGraphicsState(state);

                    if (group != null)
                    {
                        EndTransparencyGroup(parentState, group);
                    }
                }
            }

            visitedForms.Remove(formStream);
        }

        /// <summary>
        /// With a soft mask: sets the mask clip from the mask bbox, draws the mask form under a
        /// clean state, then calls GenerateAddin; RegisterAssistant on the renderer runs with or
        /// without a mask.
        /// </summary>
        private void OnSoftMask(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.OrderComponent != null)
            {
                var fClipPath = DiskConverter.ConnectView(graphicsState.OrderComponent.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix origMatrx = new PdfMatrix(graphicsState.CTM);
                PdfMatrix gsMatrix = graphicsState.CTM;
                // The mask's Matrix is applied to a copy of the CTM, so the state's own CTM stays
                // unchanged.
                if (graphicsState.OrderComponent.Mask.Matrix != null)
                {
                    origMatrx.Multiply(graphicsState.OrderComponent.Mask.Matrix, false);
                }

                // The old engine maps the mask bbox through the mask matrix and then pageMatrix;
                // the new engine keeps the bbox and instead sets the CTM to the combined matrix
                // for the CleanXmlFile call, and the CTM is put back right after.
                if (!nextGenEngine)
                {
                    TreeNodeStack.QuotePlugin(origMatrx, fClipPath);
                    TreeNodeStack.QuotePlugin(pageMatrix, fClipPath);
                }
                else
                {
                    graphicsState.CTM = origMatrx;
                }

                renderer.CleanXmlFile(fClipPath, graphicsState);

                graphicsState.CTM = gsMatrix;
                // The mask content draws under a copy with no soft mask, Normal blend and full
                // alpha, so OnFormXObject does not take the blend or soft-mask branch for it.
                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
                state.OrderComponent = null;
                state.BlendMode = PdfBlendMode.Normal;
                state.FillAlpha = 1;
                state.StrokeAlpha = 1;

                PdfGroupXObject lumi = graphicsState.OrderComponent.Mask.TransparencyGroup;
                // The mask's transparency group is removed while its form is drawn and put back
                // right after, so the mask object is left as it was.
                graphicsState.OrderComponent.Mask.TransparencyGroup = null;

                OnFormXObject(graphicsState.OrderComponent.Mask.CosDictionary as PdfCosStream, state, false, new HashSet<PdfCosDictionary>());

                graphicsState.OrderComponent.Mask.TransparencyGroup = lumi;

                renderer.GenerateAddin(graphicsState);
            }

            renderer.RegisterAssistant(graphicsState);
        }

        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            renderer.SplitCondition(pattern, state);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            renderer.RebuildSymbol(pattern);
        }

        /// <summary>
        /// Handles only PatternType 1, which is also the default when the key is missing; any other
        /// type does nothing. PaintType 1, also the default, builds a colored tiling pattern, and
        /// any other value an uncolored one.
        /// </summary>
        private void OnPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
        {
            var patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1);

            if (patternType == 1)
            {
                PdfTilingPattern tiling = null;
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tiling = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tiling = new PdfUncoloredTilingPattern(1, 1);
                }

                tiling.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                GraphicPattern gp = new GraphicPattern();

                // XStep and YStep default to 0 when missing.
                gp.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                gp.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Identity matrix used when the pattern has no Matrix array.
                var matrix = new double[] { 1, 0, 0, 1, 0, 0 };

                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrix = DiskConverter.ConnectView(matrixArray);
                }

                gp.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                // The pattern state starts from the pattern matrix alone, not from the current CTM
                // of the content using it.
                state.CTM = new PdfMatrix(gp.Matrix);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

                PdfPatternColorSpace patternSpace;
                double[] color;

                if (bboxArray != null)
                {
                    double[] bbox = DiskConverter.ConnectView(bboxArray);
                    // Pattern content is parsed only when the BBox has at least four numbers,
                    // between BeginPattern and EndPattern on the renderer.
                    if (bbox.Length >= 4)
                    {
                        gp.Bbox = bbox;

                        BeginPattern(gp, state);

                        // AllContent is passed as the layer target here, not the page's
                        // layerRenderTarget.
                        ProcessSerializer cacheObj = new ProcessSerializer(state, globalCache, pageIndex, renderingErrors, workBuffer, parsingPath, PdfLayerRenderTarget.AllContent, layerSettings, immediateRendering, threadCount);
                        cacheObj.Context = tiling.PatternContainer;
                        cacheObj.NavigateXmlFile = m_imageDecoderContext;
                        cacheObj.SplitResource = errorHandling;
                        AttachHandlers(cacheObj);

                        cacheObj.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);

                        // detach event handlers
                        DetachHandlers(cacheObj);

                        EndPattern(gp);
                    }
                }

                // The pattern is stored on the stroke or fill side of the calling state even when
                // no cell was parsed; the current color of that side is kept for the uncolored
                // case below.
                if (isStroke)
                {
                    color = graphicsState.StrokeColor;
                    graphicsState.StrokePattern = gp;
                    patternSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = graphicsState.FillColor;
                    graphicsState.FillPattern = gp;
                    patternSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
                }

                // Uncolored patterns take their paint color from the base color space, the second
                // entry of the pattern color space array; only the three device spaces below are
                // converted, so any other leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace colorSpace = null;

                    PdfCosArray space = patternSpace.CosObject as PdfCosArray;
                    if (space != null)
                    {
                        if (space.Length > 1)
                        {
                            if (space[1] is PdfCosName)
                            {
                                var name = (space[1] as PdfCosName).Value;
                                switch (name)
                                {
                                    case "/DeviceRGB":
                                        colorSpace = PdfRgbColorSpace.Instance;
                                        break;

                                    case "/DeviceCMYK":
                                        colorSpace = PdfCmykColorSpace.Instance;
                                        break;

                                    case "/DeviceGray":
                                        colorSpace = PdfGrayColorSpace.Instance;
                                        break;
                                }

                                if (colorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    colorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // Packs opaque ARGB; for RGB (255, 128, 0) the value is
                                    // 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000. The
                                    // unchecked cast is needed because 0xFF000000 is larger than
                                    // int.MaxValue.
                                    gp.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the font check matches, glyphs are drawn as form content by RenderType3Text.
        /// Otherwise every glyph outline is collected into the shared parsingPath and painted or
        /// clipped according to the text rendering mode.
        /// </summary>
        private void OnText(PdfRenderingGraphicsState textState)
        {
            if (textState.EnableDirectory.DisableActivator.DetachActivator.ExitReference == OutlineSerializer.nextName)
            {
                RenderType3Text(textState);
            }

            else
            {
                PdfMatrix glyphMatrix = null;
                // BuildTemplate is called on parsingPath before any glyph is appended, because the
                // same path object is reused for every text event.
                parsingPath.BuildTemplate();

                int startVertex = 0;

                for (int i = 0; i < textState.SearchForm.Count; i++)
                {
                    // Each glyph matrix keeps the QuoteSolution terms but takes its translation
                    // from that glyph's X and Y.
                    glyphMatrix = new PdfMatrix(textState.QuoteSolution);
                    glyphMatrix.TX = textState.SearchForm[i].X;
                    glyphMatrix.TY = textState.SearchForm[i].Y;

                    if (textState.SearchForm[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < textState.SearchForm[i].VectorGlyph.ConnectView.Count; j++)
                        {
                            parsingPath.FreeReference(glyphMatrix.TX, glyphMatrix.TY);
                            // The point count is read before OpenCondition, so DetachActivator
                            // gets the glyph matrix together with the index where this outline's
                            // points start.
                            startVertex = parsingPath.PointsCount;

                            parsingPath.OpenCondition(textState.SearchForm[i].VectorGlyph.ConnectView[j]);
                            parsingPath.DetachActivator(glyphMatrix, startVertex);
                            parsingPath.DisposeOutline();
                        }
                    }
                }

                parsingPath.SortConfig();

                // Text in a non-Clip mode first applies any clip path left by earlier Clip-mode
                // text, then clears it so it is applied only once.
                if (textState.TextRenderingMode != PdfTextRenderingMode.Clip && textState.RemoveImage != null)
                {
                    OnClipPath(textState.RemoveImage, textState, PdfFillMode.Stroke, false);
                    textState.RemoveImage = null;
                }

                switch (textState.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        OnFillPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        OnStrokePath(parsingPath, textState, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        OnFillPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        OnStrokePath(parsingPath, textState, true);
                        break;
                    case PdfTextRenderingMode.FillClip:
                        OnFillPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        OnClipPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        OnStrokePath(parsingPath, textState, true);
                        OnClipPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        OnFillPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        OnStrokePath(parsingPath, textState, true);
                        OnClipPath(parsingPath, textState, PdfFillMode.Stroke, true);
                        break;
                    // Clip-mode text only collects: it appends to the pending clip or copies
                    // parsingPath, and the copy is needed because parsingPath is rebuilt for the
                    // next text.
                    case PdfTextRenderingMode.Clip:
                        if (textState.RemoveImage != null)
                        {
                            textState.RemoveImage.OpenCondition(parsingPath);
                        }
                        else
                        {
                            textState.RemoveImage = new ExtensibleGraphicPath(parsingPath);
                        }

                        break;
                    case PdfTextRenderingMode.Invisible:
                        break;
                }
            }
        }

        /// <summary>
        /// Draws each glyph by running its glyph procedure as a generated form XObject under the
        /// text CTM combined with the glyph position and the font matrix.
        /// </summary>
        private void RenderType3Text(PdfRenderingGraphicsState textState)
        {
            PdfMatrix glyphMatrix = null;
            var font = textState.EnableDirectory.DisableActivator.DetachActivator as DatabaseStream;

            if (textState.FontDictionary[PdfNames.Resources] == null)
            {
                // A font without Resources borrows the page's Resources dictionary, and this is
                // written into the font dictionary itself.
                textState.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState tempState = new PdfRenderingGraphicsState(textState);
            // The copy takes its stroke color and color space from the fill side, so strokes in
            // the glyph procedure use the text fill color.
            tempState.StrokeColor = textState.FillColor;
            tempState.StrokeColorSpace = textState.FillColorSpace;

            double[] charProcParams = new double[3];

            for (int i = 0; i < tempState.SearchForm.Count; i++)
            {
                glyphMatrix = new PdfMatrix(tempState.QuoteSolution);
                glyphMatrix.TX = tempState.SearchForm[i].X;
                glyphMatrix.TY = tempState.SearchForm[i].Y;

                // The copy's CTM is reset from the text CTM for every glyph before that glyph's
                // position is multiplied in.
                tempState.CTM.UpdateFrom(textState.CTM);
                tempState.CTM.Multiply(glyphMatrix);

                PdfMatrix matrix = font.LoadNode;

                PdfStream charProc = font.UpdateClient(tempState.SearchForm[i].GlyphIndex);
                // Glyphs with no procedure are skipped.
                if (charProc != null)
                {
                    bool proc = tempState.EnableDirectory.LoadPackage(tempState.SearchForm[i].GlyphIndex, charProcParams);

                    // check d1 params
                    if (charProcParams[2] == 0)
                    {
                        charProcParams[2] = 10;
                    }

                    charProc.Position = 0;
                    // The procedure bytes are copied into a new stream, so the generated form does
                    // not share the font's stream object.
                    byte[] contents = new byte[charProc.Length];
                    charProc.Read(contents, 0, contents.Length);
                    PdfCosStream stream = new PdfCosStream();
                    stream.Stream = contents;

                    PdfCosArray array = new PdfCosArray();
                    // The bbox is a square of plus or minus ten times the third parameter, for
                    // example [-100 -100 100 100] for 10, which is also what a zero value gives
                    // after the fallback above.
                    array.Add(new PdfCosNumber(-charProcParams[2] * 10));
                    array.Add(new PdfCosNumber(-charProcParams[2] * 10));
                    array.Add(new PdfCosNumber(charProcParams[2] * 10));
                    array.Add(new PdfCosNumber(charProcParams[2] * 10));
                    ((PdfCosDictionary)stream)[PdfNames.BBox] = array;

                    array = new PdfCosArray();
                    // The font matrix becomes the form Matrix, so OnFormXObject multiplies it into
                    // the glyph CTM.
                    array.Add(new PdfCosNumber(matrix.M11));
                    array.Add(new PdfCosNumber(matrix.M12));
                    array.Add(new PdfCosNumber(matrix.M21));
                    array.Add(new PdfCosNumber(matrix.M22));
                    array.Add(new PdfCosNumber(matrix.TX));
                    array.Add(new PdfCosNumber(matrix.TY));
                    ((PdfCosDictionary)stream)[PdfNames.Matrix] = array;
                    ((PdfCosDictionary)stream)[PdfNames.Resources] = tempState.FontDictionary[PdfNames.Resources];

                    // isText is true and a fresh visited set is used for every glyph, so repeated
                    // glyphs are all drawn.
                    OnFormXObject(stream, tempState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState groupState, PdfTransparencyGroup group)
        {
            // The bbox is copied before mapping, so the renderer gets both the caller's
            // coordinates and the pageMatrix-mapped ones, and the caller's array stays unchanged.
            double[] temporary = new double[bbox.Length];
            Array.Copy(bbox, temporary, bbox.Length);

            TreeNodeStack.QuotePlugin(pageMatrix, temporary);
            renderer.CheckNode(bbox, temporary, groupState, group);
        }

        private void EndTransparencyGroup(PdfRenderingGraphicsState groupState, PdfTransparencyGroup group)
        {
            // Closes the group opened by BeginTransparencyGroup; OnFormXObject calls it after
            // restoring the form state.
            renderer.ViewRegistry(groupState, group);
        }
    }

}
