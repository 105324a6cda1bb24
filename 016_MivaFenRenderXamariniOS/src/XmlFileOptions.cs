/*
 * Renders one PDF page, or one annotation on it, by feeding content streams to PartitionCollection
 * parsers whose events call this object's handlers, which forward drawing to a ConfigProvider
 * renderer. For a page, CopyDevice builds pageMatrix and calls RenderPage, which joins the page
 * content, parses it, and then draws visible annotations and form fields through RenderAnnotation.
 * For a single annotation, CleanAssistant builds a matrix sized to the annotation and calls
 * RemoveBitmap. Nested forms, soft masks, tiling patterns and glyph procedures each start a
 * further parser wired to the same handlers, working on copied graphics states. The renderer,
 * pageMatrix and the settings-derived fields are set by these entry methods before any parser
 * runs, and OrderTemplate can stop parsing that is under way.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Each instance is bound to one page and page index at construction. The handler methods below
    /// read its fields rather than parameters, so those fields must be filled by
    /// CopyDevice/RenderPage or CleanAssistant/RemoveBitmap before any parser raises an event.
    /// </summary>
    internal class XmlFileOptions
    {
        /// <summary>
        /// One path object that ShowText reuses on every call to build glyph outlines, and that is
        /// also handed to every form and pattern parser. It is taken from the settings when the
        /// caller supplies one.
        /// </summary>
        private ExtensibleGraphicPath graphicPath;
        /// <summary>
        /// Decided per rendering pass in RenderPage or RemoveBitmap and passed unchanged to every
        /// parser created afterwards, including those for nested forms and patterns.
        /// </summary>
        private bool concurrentRendering;
        private int renderThreadCount;
        /// <summary>
        /// Scratch buffer passed to every parser. It is either borrowed from the settings or
        /// allocated once per instance, so nested parsers share it rather than allocating their
        /// own.
        /// </summary>
        private byte[] workBuffer;
        /// <summary>
        /// When true, RenderForm and ApplySoftMask skip transforming bounding rectangles with
        /// MemoryType.NavigateTemplate. In the nested-form case the mask's matrix is carried in the
        /// CTM instead.
        /// </summary>
        private bool nextGenEngine;
        private PdfPage page;
        private int pageIndex;
        private List<PdfRenderingError> renderingErrors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Page-to-device matrix built by CopyDevice or CleanAssistant. StrokePath and FillPath
        /// pass it to renderer.LoadNetwork for tiling patterns, and ApplySoftMask and
        /// BeginTransparencyGroup use it to map rectangles.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Set by CopyDevice and CleanAssistant; every graphics handler forwards to this field, so
        /// handlers must not run before it is assigned.
        /// </summary>
        private ConfigProvider renderer;
        /// <summary>
        /// Parsers that are currently parsing page or form content. Each one is added just before
        /// ParseContent and removed after it, so OrderTemplate reaches only parsers that are still
        /// running.
        /// </summary>
        private List<PartitionCollection> contentParsers;
        private PdfImageDecoderContext imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        private Dictionary<long, object> globalCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary layerDictionary;
        /// <summary>
        /// Set once by OrderTemplate and never cleared, so after a stop this instance renders
        /// nothing more.
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// Only stores references and prepares reusable buffers; no parsing happens until
        /// CopyDevice or CleanAssistant is called.
        /// </summary>
        internal XmlFileOptions(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
        {
            this.page = page;
            contentParsers = new List<PartitionCollection>();
            stopRequested = false;
            nextGenEngine = false;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;

            // Reuses a buffer supplied through the settings. Otherwise it allocates 1024 * 1024 =
            // 1,048,576 bytes for this instance.
            if (settings.InternalContext.RenderListWorkbuffer != null)
                workBuffer = (byte[])settings.InternalContext.RenderListWorkbuffer;
            else
                workBuffer = new byte[1024 * 1024];

            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                graphicPath = (ExtensibleGraphicPath)settings.InternalContext.ParsingGraphicPath;
                // A path supplied by the caller is reused and has AttachConfig called on it first.
                // A newly constructed path gets no such call.
                graphicPath.AttachConfig();
            }
            else
                graphicPath = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Exposes the page index given at construction.
        /// </summary>
        internal int LoadNetwork => pageIndex;

        /// <summary>
        /// Entry point for rendering the whole page. It builds pageMatrix from the crop box,
        /// falling back to the media box, and the page rotation. It may then replace that matrix
        /// with the tile renderer's, and finally runs RenderPage unless a stop was already
        /// requested. width and height are passed along but not read here.
        /// </summary>
        internal void CopyDevice(PdfTileRenderer tileRenderer, ConfigProvider renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            PdfStandardRectangle pageBox = page.CropBox;
            if (pageBox == null)
                pageBox = page.MediaBox;
            BoundingBox rectangle = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            PdfStandardRectangle clipRect = new PdfStandardRectangle(rectangle.X1, rectangle.Y1, rectangle.X2, rectangle.Y2);
            pageMatrix = new PdfMatrix();
            // Both scale factors are 1, so the scale step below only mirrors the Y axis.
            double tileOffsetX = 1;
            double tileOffsetY = 1;
            // Applied in the order written, with a crop box of 0 0 612 792 the translation by (0,
            // -792) followed by the Y flip sends the top-left corner (0, 792) to (0, 0) and the
            // bottom-left corner (0, 0) to (0, 792). The page rotation is then applied to the
            // result.
            pageMatrix.Translate(-clipRect.LLX, -clipRect.URY);
            pageMatrix.Multiply(PdfMatrix.ScaledMatrix(tileOffsetX, -tileOffsetY), true);
            pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
            // If either of these two option keys is present, the rendering surface bounds are
            // reset to start at the origin and a tile renderer's matrix takes over. RenderPage
            // later recomputes nextGenEngine from the first key alone.
            if (options.ContainsKey(AddinLayout.EditConnection(3650)) || options.ContainsKey(AddinLayout.EditConnection(30406)))
            {
                nextGenEngine = true;

                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface's width and height but moves its origin to (0, 0).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                // The tile renderer's matrix replaces the one built above completely; it is
                // computed from the same clip rectangle and rotation.
                if (tileRenderer != null)
                    pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(clipRect.LLX, clipRect.LLY, clipRect.URX, clipRect.URY, page.Rotation);
            }

            // The renderer field is assigned only here, just before rendering. After OrderTemplate
            // the field keeps its previous value and nothing is drawn.
            if (stopRequested == false)
            {
                this.renderer = renderer;
                RenderPage(renderer, width, height, settings, options);
            }
        }

        /// <summary>
        /// Entry point for drawing one annotation on its own. It builds pageMatrix from the
        /// annotation's own height rather than the page box and then calls RemoveBitmap with the
        /// caller's checkState. When the annotation has no Rect array, nothing is done beyond
        /// storing the renderer.
        /// </summary>
        internal void CleanAssistant(PdfAnnotation annotation, ConfigProvider renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            this.renderer = renderer;

            PdfCosArray drawBBox = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (drawBBox != null)
            {
                // Stays 0 when Rect has three or fewer elements, which makes the translation below
                // a pure Y flip. For example, Rect [100 200 300 250] gives |250 - 200| = 50.
                double annotationHeight = 0;
                if (drawBBox.Length > 3)
                    annotationHeight = System.Math.Abs(drawBBox.GetElementAsNumber(3) - drawBBox.GetElementAsNumber(1));

                pageMatrix = new PdfMatrix();
                double tileOffsetX = 1;
                double tileOffsetY = 1;
                // Moves by the annotation height only, not by its page position. This pairs with
                // RenderAnnotation, where any checkState other than -1 draws the appearance at the
                // origin instead of at Rect's lower-left corner.
                pageMatrix.Translate(0, -annotationHeight);
                pageMatrix.Multiply(PdfMatrix.ScaledMatrix(tileOffsetX, -tileOffsetY), true);
                pageMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);

                if (options.ContainsKey(AddinLayout.EditConnection(3650)) || options.ContainsKey(AddinLayout.EditConnection(30406)))
                {
                    nextGenEngine = true;

                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // RemoveBitmap repeats the settings setup that RenderPage does and then draws only
                // this annotation.
                RemoveBitmap(annotation, renderer, width, height, settings, options, checkState);
            }
        }

        /// <summary>
        /// Can stop rendering in progress. The flag is checked between content streams, between
        /// annotations and at the start of each entry method, and each parser currently in
        /// contentParsers is told to stop. Pattern parsers created in SetPattern are not put in
        /// contentParsers, so they are not stopped here.
        /// </summary>
        internal void OrderTemplate()
        {
            stopRequested = true;

            for (int i = 0; i < contentParsers.Count; i++)
                contentParsers[i].Stop();
        }

        /// <summary>
        /// Copies settings into fields for the handlers and builds the image decoder context. It
        /// then assembles one content stream, parses it with the handlers attached, and draws
        /// annotations and widgets. Errors are handled according to settings.ErrorHandling.
        /// </summary>
        private void RenderPage(ConfigProvider renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            layerRenderTarget = settings.LayerRenderTarget;
            layerDictionary = settings.InsertCommand;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            // Overwrites any value CopyDevice set, using only the first of the two keys CopyDevice
            // tested.
            nextGenEngine = options.ContainsKey(AddinLayout.EditConnection(3650));
            errorHandling = settings.ErrorHandling;
            PdfStandardRectangle clipRect = page.CropBox;
            if (clipRect == null)
                clipRect = page.MediaBox;

            // A new decoder context is built on every call. Each flag is true only when its option
            // key is present in options; the keys' values are never read.
            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AddinLayout.EditConnection(30431));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AddinLayout.EditConnection(3650));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AddinLayout.EditConnection(30464));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AddinLayout.EditConnection(30501));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AddinLayout.EditConnection(30526));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AddinLayout.EditConnection(30565));
            // Contents may be an array of streams or a single stream. Any other form, or no
            // Contents at all, leaves stream null, and then only annotations are drawn.
            PdfCosArray cosArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream stream = null;
            if (cosArray != null)
            {
                stream = new PdfBlockStream();
                // The joined content is wrapped in q ... Q, the PDF save and restore operators, so
                // graphics-state changes left unbalanced by the page's streams are undone at the
                // end.
                stream.WriteByte((byte)'q');
                stream.WriteByte((byte)'\n');
                for (int i = 0; i < cosArray.Length; i++)
                {
                    // Returning here skips parsing and annotations entirely; the partly built
                    // stream is dropped.
                    if (stopRequested)
                        return;
                    PdfCosStream newStream = cosArray[i] as PdfCosStream;
                    if (newStream != null)
                    {
                        // The space after each decoded stream keeps the last token of one stream
                        // from running into the first token of the next. Array entries that are
                        // not streams are skipped.
                        newStream.DecodedStream.WriteTo(stream);
                        stream.WriteByte((byte)' ');
                    }
                }
                stream.WriteByte((byte)'Q');
                stream.WriteByte((byte)'\n');

                PdfPageRenderer.RegisterAssembly(stream, clipRect);
            }
            else
            {
                // With a single content stream, its decoded stream is used directly and a newline
                // is written onto it, not onto a copy built here.
                PdfCosStream newStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (newStream != null)
                {
                    stream = newStream.DecodedStream;
                    stream.WriteByte((byte)'\n');
                    PdfPageRenderer.RegisterAssembly(stream, clipRect);
                }
            }

            if (stopRequested)
                return;

            // Concurrency is enabled for viewer contexts, for any positive thread count, or when
            // the renderer is a DialogInfo. The thread count falls back to 1 only when it is
            // exactly 0. For example, IsViewerContext with RenderThreadCount 0 gives
            // concurrentRendering true and renderThreadCount 1.
            concurrentRendering = (settings.IsViewerContext || (settings.RenderThreadCount > 0) || (renderer is DialogInfo));
            renderThreadCount = settings.RenderThreadCount;
            if (renderThreadCount == 0)
                renderThreadCount = 1;

            try
            {
                // The page-level parser uses the settings' RenderingGraphicPath, while form and
                // pattern parsers use the graphicPath field. It is also created when stream is
                // null, because the annotation loop needs it to evaluate optional content.
                PartitionCollection parser = new PartitionCollection(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertCommand, concurrentRendering, renderThreadCount);

                if (stream != null)
                {
                    // Resets the position because the stream has just been written to and would
                    // otherwise be read from its end.
                    stream.Position = 0;
                    parser.firstUserData = fontSubstitution;
                    parser.DeleteDevice = imageDecoderContext;
                    parser.Context = page;
                    parser.BuildRegistry = errorHandling;
                    // The parser is registered for OrderTemplate and its events are wired to this
                    // instance only for the duration of ParseContent. The empty HashSet starts
                    // form-cycle detection for this page.
                    contentParsers.Add(parser);
                    AttachHandlers(parser);
                    parser.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
                    DetachHandlers(parser);
                    contentParsers.Remove(parser);
                }

                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;
                // Annotation appearances are always drawn in full regardless of the caller's text,
                // image and graphics filters; the caller's values are put back when the loop is left.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {
                // Annotations are drawn only when InternalContext.Data is null. Any non-null value
                // skips the loop but still restores the filters and calls DisconnectCondition.
                if (settings.InternalContext.Data == null)
                {
                    for (int annotationIndex = 0; annotationIndex < page.Annotations.Count; annotationIndex++)
                    {
                        // Returning here still restores RenderText, RenderImages and
                        // RenderGraphics in the finally below.
                        if (stopRequested)
                            return;
                        bool process = true;
                        // An annotation with an OC dictionary is drawn only if the page parser's
                        // DeleteQueue accepts it for the current layer target. Without OC it is
                        // always eligible.
                        PdfCosDictionary optionalContent = page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (optionalContent != null)
                            process = parser.DeleteQueue(optionalContent, settings.LayerRenderTarget);

                        if (process)
                        {
                            if (page.Annotations[annotationIndex].Type == PdfAnnotationType.Widget)
                            {
                                // Widgets depend on RenderFormFields and are skipped when their
                                // visibility is HiddenButPrintable. Other annotations depend on
                                // RenderAnnotations and are skipped when Hidden or Invisible. Both
                                // paths pass checkState -1, so each appearance is placed at its
                                // Rect on the page and check boxes use their own Checked state.
                                if ((page.Annotations[annotationIndex] as MivaFen.Forms.PdfFieldWidget).Visibility != MivaFen.Forms.PdfFieldWidgetVisibility.HiddenButPrintable && settings.RenderFormFields)
                                    RenderAnnotation(page.Annotations[annotationIndex], -1);
                            }
                            else
                                if (settings.RenderAnnotations)
                                {
                                    if (!page.Annotations[annotationIndex].Hidden && !page.Annotations[annotationIndex].Invisible)
                                        RenderAnnotation(page.Annotations[annotationIndex], -1);
                                }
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

                // Reached only when nothing above threw, and also after an early return from the
                // loop is skipped because that return leaves the method.
                renderer.DisconnectCondition();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under ReportErrorsAndContinue and
                // ThrowExceptionForAnyErrors. Under any other setting it is dropped silently,
                // without an entry in renderingErrors.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ReportErrorsAndContinue || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors. In every other
                // mode it is discarded, and because this catch comes before the general one it is
                // never recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (System.Exception e)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                // Any other exception, when not rethrown, is recorded against this page as a
                // GenericError that carries only the message.
                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Single-annotation counterpart of RenderPage. It performs the same field and decoder
        /// setup, skips page content, and draws only the given annotation with the caller's
        /// checkState, under the same error policy.
        /// </summary>
        internal void RemoveBitmap(PdfAnnotation annotation, ConfigProvider renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int checkState)
        {
            layerRenderTarget = settings.LayerRenderTarget;
            layerDictionary = settings.InsertCommand;
            fontSubstitution = settings.FontSubstitution;
            globalCache = settings.GlobalCache;
            nextGenEngine = options.ContainsKey(AddinLayout.EditConnection(3650));
            errorHandling = settings.ErrorHandling;
            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(AddinLayout.EditConnection(30431));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(AddinLayout.EditConnection(3650));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(AddinLayout.EditConnection(30464));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(AddinLayout.EditConnection(30501));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(AddinLayout.EditConnection(30526));
            imageDecoderContext.Force32BitImages = options.ContainsKey(AddinLayout.EditConnection(30565));

            // Checked after the setup, so the fields are refreshed even when nothing is drawn.
            if (stopRequested)
                return;

            concurrentRendering = (settings.IsViewerContext || (settings.RenderThreadCount > 0) || (renderer is DialogInfo));
            renderThreadCount = settings.RenderThreadCount;
            if (renderThreadCount == 0)
                renderThreadCount = 1;

            try
            {
                new PartitionCollection(globalCache, pageIndex, renderingErrors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertCommand, concurrentRendering, renderThreadCount);
                // checkState is passed through unchanged: -1 uses the widget's own state and page
                // placement, 1 forces the checked appearance, and any other value forces the
                // unchecked appearance drawn at the origin.
                RenderAnnotation(annotation, checkState);
                renderer.DisconnectCondition();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ReportErrorsAndContinue || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (System.Exception e)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Chooses the appearance stream, creating one when needed, and maps its BBox onto the
        /// annotation's Rect with a scale-and-translate CTM before drawing it as a form. Nothing is
        /// drawn without a Rect array, a BBox array, or a usable Rect size.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int checkState)
        {
            PdfCosStream form = null;
            MivaFen.Forms.PdfCheckWidget checkWidget = annotation as MivaFen.Forms.PdfCheckWidget;
            if (checkWidget != null)
            {
                PdfAnnotationAppearance checkAppearance = null;
                // With checkState -1 the widget's Checked property decides. Otherwise only 1
                // selects the checked appearance; 0, 2 or any other value select the unchecked
                // one.
                if (checkState == -1)
                    checkAppearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                else
                    checkAppearance = checkState == 1 ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

                if (checkAppearance != null)
                    form = checkAppearance.CosDictionary as PdfCosStream;
            }
            else
            {
                if (annotation.NormalAppearance != null)
                    form = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // A missing appearance is generated only for annotations that are not check widgets,
            // and only when the visual rectangle is strictly positive in both width and height. A
            // check widget without the chosen appearance draws nothing.
            if (form == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle defaultRectangle = annotation.VisualRectangle;
                    if (defaultRectangle.Width > 0)
                    {
                        if (defaultRectangle.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                                form = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (form != null)
            {
                PdfCosArray rectangleArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rectangleArray != null)
                {
                    double left;
                    double bottom;
                    double right;
                    double top;
                    // Rect is normalized first, so a Rect given as [300 250 100 200] still yields
                    // a width of 200 and a height of 50.
                    GetNormalizedRectangle(rectangleArray, out left, out bottom, out right, out top);
                    double annotationRectangleWidth = right - left;
                    double annotationRectangleHeight = top - bottom;

                    PdfCosArray formBBoxArray = form[PdfNames.BBox] as PdfCosArray;
                    // The appearance is skipped when the Rect has zero width or height, or when
                    // either is 65535 or more.
                    if (formBBoxArray != null && annotationRectangleWidth != 0 && annotationRectangleHeight != 0 && annotationRectangleWidth < 65535 && annotationRectangleHeight < 65535)
                    {
                        double[] formRectangle = new double[4];
                        GetNormalizedRectangle(formBBoxArray, out formRectangle[0], out formRectangle[1], out formRectangle[2], out formRectangle[3]);

                        PdfCosArray formMatrixArray = form[PdfNames.Matrix] as PdfCosArray;

                        // The form's Matrix, or an identity matrix when absent, is given together
                        // with the normalized BBox to MemoryType.NavigateTemplate. The scale below
                        // is computed from formRectangle as it stands after that call.
                        MivaFen.Graphics.PdfMatrix formMatrix = formMatrixArray != null ? MemoryType.OrderImage(formMatrixArray) : new MivaFen.Graphics.PdfMatrix();
                        MemoryType.NavigateTemplate(formMatrix, formRectangle);

                        // Scale maps the BBox span onto the Rect span, and a degenerate BBox axis
                        // gives 0 instead of dividing by zero. For example, Rect [100 200 300 250]
                        // and BBox [0 0 100 25] give scaleX = 200 / 100 = 2 and scaleY = 50 / 25 =
                        // 2.
                        double scaleX = formRectangle[2] == formRectangle[0] ? 0 : annotationRectangleWidth / (formRectangle[2] - formRectangle[0]);
                        double scaleY = formRectangle[3] == formRectangle[1] ? 0 : annotationRectangleHeight / (formRectangle[3] - formRectangle[1]);
                        double translateX = -(formRectangle[0] * scaleX);
                        double translateY = -(formRectangle[1] * scaleY);
                        // For page rendering (checkState -1) the translation adds the Rect's
                        // lower-left corner; in the example it becomes 100 - 0 * 2 = 100 and 200 -
                        // 0 * 2 = 200, giving CTM (2, 0, 0, 2, 100, 200). Otherwise only the BBox
                        // origin is cancelled.
                        if (checkState == -1)
                        {
                            translateX = left - (formRectangle[0] * scaleX);
                            translateY = bottom - (formRectangle[1] * scaleY);
                        }

                        // The appearance starts from a fresh graphics state, not from any page
                        // state, and gets its own visited-form set.
                        PdfRenderingGraphicsState initialState = new PdfRenderingGraphicsState();
                        initialState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);
                        RenderForm(form, initialState, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads elements 0 to 3 as two corners and swaps them where needed, so left &lt;= right
        /// and bottom &lt;= top. For example, [300 250 100 200] becomes left 100, bottom 200, right
        /// 300, top 250.
        /// </summary>
        private void GetNormalizedRectangle(PdfCosArray array, out double left, out double bottom, out double right, out double top)
        {
            left = array.GetElementAsNumber(0);
            bottom = array.GetElementAsNumber(1);
            right = array.GetElementAsNumber(2);
            top = array.GetElementAsNumber(3);
            if (right < left)
            {
                double temp = right;
                right = left;
                left = temp;
            }

            if (top < bottom)
            {
                double temp = top;
                top = bottom;
                bottom = temp;
            }
        }

        /// <summary>
        /// Wires each parser event to the matching handler on this instance. Every subscription
        /// here must have its exact counterpart in DetachHandlers.
        /// </summary>
        private void AttachHandlers(PartitionCollection parser)
        {
            parser.previousAddress += new ActivityProvider(SaveGraphicsState);
            parser.windowMap += new StubQueue(RestoreGraphicsState);
            parser.parentReason += new LineQueue(UpdateGraphicsState);
            parser.sessionInitialized += new FileOptions(StrokePath);
            parser.colorInitialized += new ReferenceScope(FillPath);
            parser.nextFont += new ActionTable(FillAndStrokePath);
            parser.variableHeader += new ToolbarSet(ClipPath);
            parser.previousFont += new AddinToken(PaintShading);
            parser.logCache += new RegistryManager(ApplySoftMask);
            parser.propStorePosition += new ProjectOptions(DrawImage);
            parser.outputInstance += new ProjectOptions(DrawImageMask);
            parser.pathLength += new DirectoryDesigner(RenderForm);
            parser.optionsAvailable += new XmlFileToken(SetPattern);
            parser.previousSyncObject += new DomainOptions(ShowText);
        }

        /// <summary>
        /// Removing with newly created delegates works because C# delegate equality compares target
        /// and method, not instance. An event added to AttachHandlers but left out here would keep
        /// the parser calling into this object.
        /// </summary>
        private void DetachHandlers(PartitionCollection parser)
        {
            parser.previousAddress -= new ActivityProvider(SaveGraphicsState);
            parser.windowMap -= new StubQueue(RestoreGraphicsState);
            parser.parentReason -= new LineQueue(UpdateGraphicsState);
            parser.sessionInitialized -= new FileOptions(StrokePath);
            parser.colorInitialized -= new ReferenceScope(FillPath);
            parser.nextFont -= new ActionTable(FillAndStrokePath);
            parser.variableHeader -= new ToolbarSet(ClipPath);
            parser.previousFont -= new AddinToken(PaintShading);
            parser.logCache -= new RegistryManager(ApplySoftMask);
            parser.propStorePosition -= new ProjectOptions(DrawImage);
            parser.outputInstance -= new ProjectOptions(DrawImageMask);
            parser.pathLength -= new DirectoryDesigner(RenderForm);
            parser.optionsAvailable -= new XmlFileToken(SetPattern);
            parser.previousSyncObject -= new DomainOptions(ShowText);
        }

        /// <summary>
        /// The save, restore and update events are forwarded to the renderer's ShowQueue,
        /// RebuildAddin and RebuildTextFile respectively, with the parser's state object.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.ShowQueue(state);
        }

        private void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.RebuildAddin(state);
        }

        private void UpdateGraphicsState(PdfRenderingGraphicsState state)
        {
            renderer.RebuildTextFile(state);
        }

        /// <summary>
        /// Nothing is stroked when StrokeColorSpace is null. A pattern color space with no
        /// StrokePattern falls through to the plain RegisterAssembly call at the end.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.StrokePattern != null)
                    {
                        if (state.StrokePattern.Shading != null)
                        {
                            // The pattern case is bracketed by ShowQueue and RebuildAddin, the
                            // same calls used for save and restore. Between them the path goes to
                            // ResolveReference, and then either the shading or, for a tiling
                            // pattern, LoadNetwork with pageMatrix.
                            renderer.ShowQueue(state);
                            renderer.ResolveReference(path, state);
                            renderer.AttachConfig(state.StrokePattern.Shading, state, false, true);
                            // ClipDepth is lowered on the shared state just before the restore
                            // call. FillPath does the same, so changes to this sequence must be
                            // mirrored there.
                            state.ClipDepth--;
                            renderer.RebuildAddin(state);
                            return;
                        }
                        else
                        {
                            renderer.ShowQueue(state);
                            renderer.ResolveReference(path, state);
                            // For stroking, the last LoadNetwork argument is always true, whereas
                            // FillPath passes isText. AttachConfig above likewise gets false and
                            // true here but isText and false in FillPath.
                            renderer.LoadNetwork(path, state, pageMatrix, true);
                            state.ClipDepth--;
                            renderer.RebuildAddin(state);
                            return;
                        }
                    }
                }

                renderer.RegisterAssembly(path, state, isText);
            }
        }

        /// <summary>
        /// Fill counterpart of StrokePath. It uses the fill color space and pattern, applies the
        /// path with fillMode through BatchBuildMethod before painting a pattern, and draws nothing
        /// when FillColorSpace is null.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.FillPattern != null)
                    {
                        if (state.FillPattern.Shading != null)
                        {
                            renderer.ShowQueue(state);
                            renderer.BatchBuildMethod(path, state, fillMode, isText);
                            renderer.AttachConfig(state.FillPattern.Shading, state, isText, false);
                            state.ClipDepth--;
                            renderer.RebuildAddin(state);
                            return;
                        }
                        else
                        {
                            renderer.ShowQueue(state);
                            renderer.BatchBuildMethod(path, state, fillMode, isText);
                            renderer.LoadNetwork(path, state, pageMatrix, isText);
                            state.ClipDepth--;
                            renderer.RebuildAddin(state);
                            return;
                        }
                    }
                }
                // Ordinary colors, and pattern color spaces without a FillPattern, are filled
                // directly with the given fill mode.
                renderer.FreeDisk(path, state, fillMode, isText);
            }
        }

        /// <summary>
        /// Fills first so the stroke is drawn over the fill. With LineWidth 0 the miter limit is
        /// forced to 0 only for the stroke: for example, MiterLimit 10 becomes 0 while stroking and
        /// is then set back to 10, because state is the parser's live object.
        /// </summary>
        private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            FillPath(path, state, fillMode, isText);
            double miterLimitTemp = state.MiterLimit;
            if (state.LineWidth == 0)
                state.MiterLimit = 0;
            StrokePath(path, state, isText);
            if (state.LineWidth == 0)
                state.MiterLimit = miterLimitTemp;
        }

        /// <summary>
        /// Calls path.ShowQueue on the path before passing it to BatchBuildMethod. ShowText relies
        /// on this for both the text it has just built and any text clip it has accumulated.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            path.ShowQueue();
            renderer.BatchBuildMethod(path, state, fillMode, isText);
        }

        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            renderer.AttachConfig(shading, state, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.DetachMenuItem(image, state);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.DisconnectImage(image, state);
        }

        /// <summary>
        /// Draws a form XObject: it combines the CTM with the form Matrix, clips to the form BBox,
        /// parses the form's content with a child parser, and wraps everything in save/restore and,
        /// when present, a transparency group. visitedForms prevents a form from drawing itself
        /// recursively.
        /// </summary>
        private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isGlyph, HashSet<PdfCosDictionary> visitedForms)
        {
            // Cycle guard: if form A draws B and B draws A again, the inner A returns at once. The
            // entry is removed at the end so that the same form can still be drawn again by
            // sibling content.
            if (visitedForms.Contains(formStream))
                return;

            visitedForms.Add(formStream);

            // Copies the CTM so the caller's state is not changed. The form's own Matrix is then
            // combined in with flag false, the opposite flag to the one the page matrix steps use.
            PdfMatrix formMatrix = new PdfMatrix(state.CTM);
            PdfFormXObject form = new PdfFormXObject(formStream);
            PdfMatrix formObjectMatrix = form.Matrix;
            if (formObjectMatrix != null)
                formMatrix.Multiply(formObjectMatrix, false);

            // The child state is a copy of the caller's state. ClearActivator, the new CTM and an
            // AddCondition value from an option string are set only on this copy.
            PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
            formState.ClearActivator = true;
            formState.CTM = formMatrix;
            formState.AddCondition = AddinLayout.EditConnection(30598);

            // A form without a BBox array is neither clipped nor parsed, so its content is not
            // drawn.
            PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                double[] rectangle = ActivatorSettings.EditConnection(bboxArray);
                // Only this exact combination of four values ends drawing early; any other values
                // go on to the length check.
                if (rectangle[0] == 32768 && rectangle[1] == 32768 && rectangle[2] == -32768 && rectangle[3] == -32768)
                {
                    return;
                }

                if (rectangle.Length >= 4)
                {
                    // The clip path is built from rectangle before any NavigateTemplate call below
                    // changes it.
                    ExtensibleGraphicPath bbox = new StubHelper(rectangle);

                    // rectangle goes through NavigateTemplate with formMatrix, before the group is
                    // begun, in two cases: a non-normal blend mode or a soft mask, whether or not
                    // there is a group; or a group with normal blend and no mask. The next-gen
                    // engine skips both.
                    if (state.BlendMode != PdfBlendMode.Normal || state.EnablePlugin != null)
                    {
                        if (!nextGenEngine)
                            MemoryType.NavigateTemplate(formMatrix, rectangle);
                    }

                    PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        if (state.BlendMode == PdfBlendMode.Normal && state.EnablePlugin == null && (!nextGenEngine))
                        {
                            MemoryType.NavigateTemplate(formMatrix, rectangle);
                        }

                        // The group begins before the save and clip, and EndTransparencyGroup runs
                        // after the restore, so the group encloses the whole clipped form. The
                        // group is begun with formState but ended with the outer state.
                        BeginTransparencyGroup(rectangle, formState, transparencyGroup);
                    }

                    SaveGraphicsState(formState);

                    ClipPath(bbox, formState, PdfFillMode.Nonzero, false);
                    // Child parsers start from formState and share the cache, error list, work
                    // buffer, graphicPath, layer settings and concurrency values. They are
                    // registered in contentParsers so OrderTemplate can stop nested forms too.
                    PartitionCollection handler = new PartitionCollection(formState, globalCache, pageIndex, renderingErrors, workBuffer, graphicPath, layerRenderTarget, layerDictionary, concurrentRendering, renderThreadCount);
                    handler.BuildRegistry = errorHandling;
                    handler.firstUserData = fontSubstitution;
                    handler.Context = new PdfFormXObject(formStream);
                    handler.DeleteDevice = imageDecoderContext;
                    contentParsers.Add(handler);
                    AttachHandlers(handler);

                    try
                    {
                        handler.ParseContent(formStream.DecodedStream, true, false, visitedForms);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Invalid form content is tolerated unless the error mode is
                        // ReportErrorsAndContinue or ThrowExceptionForAnyErrors. Any other
                        // exception type is not caught here.
                        if (errorHandling == PdfRenderingErrorHandling.ReportErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw;
                    }
                    // HandleEndParsing runs after a swallowed content error as well, before the
                    // handlers are detached and the state restored.
                    handler.HandleEndParsing();
                    DetachHandlers(handler);
                    contentParsers.Remove(handler);

                    RestoreGraphicsState(formState);

                    if (transparencyGroup != null)
                        EndTransparencyGroup(state, transparencyGroup);
                }
            }

            visitedForms.Remove(formStream);
        }

        /// <summary>
        /// When the state carries a soft mask, the mask's BBox and matrix are mapped, handed to
        /// renderer.CopyDevice, the mask form is drawn with a neutral state, and the result is
        /// closed with CleanAssistant. renderer.OrderTemplate runs in every case, with or without a
        /// mask.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.EnablePlugin != null)
            {
                // The BBox is mapped through the CTM combined with the mask's Matrix; with the
                // next-gen engine that combination is carried in the CTM instead.
                double[] rectangle = ActivatorSettings.EditConnection(state.EnablePlugin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix formMatrix = new PdfMatrix(state.CTM);
                PdfMatrix ctm = state.CTM;
                if (state.EnablePlugin.Mask.Matrix != null)
                    formMatrix.Multiply(state.EnablePlugin.Mask.Matrix, false);

                // Without the next-gen engine, the rectangle is passed to NavigateTemplate twice:
                // first with the form matrix, then with pageMatrix.
                if (!nextGenEngine)
                {
                    MemoryType.NavigateTemplate(formMatrix, rectangle);
                    MemoryType.NavigateTemplate(pageMatrix, rectangle);
                }
                else
                {
                    state.CTM = formMatrix;
                }

                renderer.CopyDevice(rectangle, state);

                // ctm holds the original CTM reference, so the temporary formMatrix assignment
                // made for the next-gen engine is undone before the mask content is drawn.
                state.CTM = ctm;

                // The mask's content is drawn without a mask, with normal blending and full
                // opacity. This keeps ApplySoftMask from applying the same mask to its own
                // content.
                PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
                formState.EnablePlugin = null;
                formState.BlendMode = PdfBlendMode.Normal;
                formState.FillAlpha = 1;
                formState.StrokeAlpha = 1;

                // The mask's TransparencyGroup is cleared only while RenderForm runs and is then
                // put back, so the mask object is left as it was found.
                PdfGroupXObject maskGroup = state.EnablePlugin.Mask.TransparencyGroup;
                state.EnablePlugin.Mask.TransparencyGroup = null;

                RenderForm(state.EnablePlugin.Mask.CosDictionary as PdfCosStream, formState, false, new HashSet<PdfCosDictionary>());

                state.EnablePlugin.Mask.TransparencyGroup = maskGroup;

                renderer.CleanAssistant(state);
            }

            renderer.OrderTemplate(state);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the parsing of one tiling pattern's content in
        /// SetPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            renderer.HideReference(pattern, state);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            renderer.ShowDatabase(pattern);
        }

        /// <summary>
        /// Builds a GraphicPattern for a tiling pattern, renders its cell content between
        /// BeginPattern and EndPattern, and stores it as the stroke or fill pattern on state. For
        /// uncolored patterns it also derives an opaque ARGB fill color. Dictionaries of any other
        /// pattern type are left untouched.
        /// </summary>
        private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> visitedForms)
        {
            // A missing PatternType counts as 1, which the PDF standard defines as a tiling
            // pattern.
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pattern = null;
                // A missing PaintType counts as 1 (colored). Any other value, not just 2, builds
                // an uncolored pattern object, but the color conversion further down runs only for
                // exactly 2.
                int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (patternType == 1)
                    pattern = new PdfColoredTilingPattern(1, 1);
                else
                    pattern = new PdfUncoloredTilingPattern(1, 1);

                pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern graphicPattern = new GraphicPattern();

                // Missing XStep or YStep become 0, and a missing Matrix becomes the identity [1 0
                // 0 1 0 0].
                graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] matrix = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                    matrix = ActivatorSettings.EditConnection(matrixArray);
                graphicPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // Pattern content is parsed from a fresh state whose CTM is only the pattern
                // matrix, independent of the CTM at the point of use.
                PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
                patternState.CTM = new PdfMatrix(graphicPattern.Matrix);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
                if (bboxArray != null)
                {
                    double[] rectangle = ActivatorSettings.EditConnection(bboxArray);

                    if (rectangle.Length >= 4)
                    {
                        graphicPattern.Bbox = rectangle;

                        BeginPattern(graphicPattern, patternState);
                        // This parser renders all content regardless of the page's layer target
                        // and is not given the font substitution. It is also not added to
                        // contentParsers.
                        PartitionCollection handler = new PartitionCollection(patternState, globalCache, pageIndex, renderingErrors, workBuffer, graphicPath, PdfLayerRenderTarget.AllContent, layerDictionary, concurrentRendering, renderThreadCount);
                        handler.Context = pattern.PatternContainer;
                        handler.DeleteDevice = imageDecoderContext;
                        handler.BuildRegistry = errorHandling;
                        AttachHandlers(handler);
                        handler.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);
                        DetachHandlers(handler);

                        EndPattern(graphicPattern);
                    }
                }

                // The pattern is stored on the state even when its content was not parsed because
                // BBox was missing or shorter than four values.
                double[] colorComponents;
                PdfPatternColorSpace patternColorSpace;
                if (stroke)
                {
                    colorComponents = state.StrokeColor;
                    state.StrokePattern = graphicPattern;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    colorComponents = state.FillColor;
                    state.FillPattern = graphicPattern;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                if (patternType == 2)
                {
                    PdfColorSpace colorSpace = null;
                    // For uncolored patterns, the second element of the pattern color space array
                    // names the underlying space. Only three names, obtained from
                    // AddinLayout.EditConnection, are recognized; any other name leaves ArgbFill
                    // unset.
                    PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;
                    if (csArray != null)
                    {
                        if (csArray.Length > 1 && (csArray[1] as PdfCosName) != null)
                        {
                            string colorSpaceName = (csArray[1] as PdfCosName).Value;
                            if (colorSpaceName == AddinLayout.EditConnection(3009))
                                colorSpace = new PdfRgbColorSpace();
                            else if (colorSpaceName == AddinLayout.EditConnection(3030))
                                colorSpace = new PdfCmykColorSpace();
                            else if (colorSpaceName == AddinLayout.EditConnection(3053))
                                colorSpace = new PdfGrayColorSpace();

                            if (colorSpace != null)
                            {
                                byte[] rgbBytes = new byte[3];
                                colorSpace.ConvertToRgb(colorComponents, 0, rgbBytes, 0);
                                // Alpha is fixed at 0xFF. For example, RGB bytes 255, 128, 0 give
                                // 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
                                graphicPattern.ArgbFill = unchecked((int)0xff000000) + (rgbBytes[0] << 16) + (rgbBytes[1] << 8) + rgbBytes[2];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the state's positioned glyphs into one outline in graphicPath and paints it
        /// according to TextRenderingMode. Text in ClipText mode is held in state.AddBitmap until
        /// later text is drawn in another mode.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState state)
        {
            // When the font's RebuildTextFile.SaveNetwork equals TextFileResolver.rootSession,
            // glyphs are drawn through ShowType3Text as forms instead of as outlines.
            if (state.CheckDevice.EditIcon.RebuildTextFile.SaveNetwork == TextFileResolver.rootSession)
                ShowType3Text(state);
            else
            {
                PdfMatrix matrixShow = null;
                graphicPath.ResolveReference();

                int pointsNumber = 0;
                // Each glyph uses a copy of DisposeTextFile with its translation replaced by the
                // glyph's own X and Y. Glyphs without a VectorGlyph add nothing.
                for (int glyphIndex = 0; glyphIndex < state.TestDevice.Count; glyphIndex++)
                {
                    matrixShow = new PdfMatrix(state.DisposeTextFile);
                    matrixShow.TX = state.TestDevice[glyphIndex].X;
                    matrixShow.TY = state.TestDevice[glyphIndex].Y;

                    if (state.TestDevice[glyphIndex].VectorGlyph != null)
                    {
                        for (int i = 0; i < state.TestDevice[glyphIndex].VectorGlyph.EditConnection.Count; i++)
                        {
                            graphicPath.LoadNetwork(matrixShow.TX, matrixShow.TY);
                            // The point count is taken before each piece is appended, so
                            // RebuildTextFile receives the index where that piece's points begin,
                            // together with the glyph matrix.
                            pointsNumber = graphicPath.PointsCount;
                            graphicPath.ProcessDockingPane(state.TestDevice[glyphIndex].VectorGlyph.EditConnection[i]);
                            graphicPath.RebuildTextFile(matrixShow, pointsNumber);
                            graphicPath.ShowQueue();
                        }
                    }
                }
                graphicPath.DisconnectImage();

                // A text clip gathered by earlier ClipText calls is applied as soon as text in any
                // other mode arrives, and then cleared.
                if (state.TextRenderingMode != PdfTextRenderingMode.ClipText)
                {
                    if (state.AddBitmap != null)
                    {
                        ClipPath(state.AddBitmap, state, PdfFillMode.Nonzero, false);
                        state.AddBitmap = null;
                    }
                }

                // Any mode that has no case here draws nothing.
                switch (state.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        FillPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        StrokePath(graphicPath, state, true);
                        break;
                    case PdfTextRenderingMode.FillAndStroke:
                        FillPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        StrokePath(graphicPath, state, true);
                        break;
                    case PdfTextRenderingMode.FillAndClip:
                        FillPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        ClipPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.StrokeAndClip:
                        StrokePath(graphicPath, state, true);
                        ClipPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.FillThenStrokeAndClip:
                        FillPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        StrokePath(graphicPath, state, true);
                        ClipPath(graphicPath, state, PdfFillMode.Nonzero, true);
                        break;
                    // graphicPath is reused by every ShowText call, so the first clip is kept in a
                    // separate ExtensibleGraphicPath and later clip text is appended to it.
                    case PdfTextRenderingMode.ClipText:
                        if (state.AddBitmap != null)
                            state.AddBitmap.ProcessDockingPane(graphicPath);
                        else
                            state.AddBitmap = new ExtensibleGraphicPath(graphicPath);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws each glyph whose procedure stream is found as a small form through RenderForm. The
        /// form gets a square BBox derived from the glyph metrics and the matrix from
        /// type3Processor.CleanOutline.
        /// </summary>
        private void ShowType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix matrixShow = null;
            ConnectionService type3Processor = state.CheckDevice.EditIcon.RebuildTextFile as ConnectionService;

            // A font dictionary without Resources is given the page's Resources. This writes into
            // the font dictionary itself, so the entry stays there for later use.
            if (state.FontDictionary[PdfNames.Resources] == null)
                state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];

            PdfRenderingGraphicsState pointState = new PdfRenderingGraphicsState(state);

            // The glyph state strokes with the fill color and color space, so glyph content that
            // strokes uses the current fill color.
            pointState.StrokeColor = state.FillColor;
            pointState.StrokeColorSpace = state.FillColorSpace;

            double[] glyphMetrics = new double[3];

            for (int glyphIndex = 0; glyphIndex < pointState.TestDevice.Count; glyphIndex++)
            {
                matrixShow = new PdfMatrix(pointState.DisposeTextFile);
                matrixShow.TX = pointState.TestDevice[glyphIndex].X;
                matrixShow.TY = pointState.TestDevice[glyphIndex].Y;
                // The CTM is rebuilt from the caller's CTM for each glyph before the glyph matrix
                // is applied, so glyph positions do not accumulate from one glyph to the next.
                pointState.CTM.UpdateFrom(state.CTM);
                pointState.CTM.Multiply(matrixShow);

                PdfMatrix glyphMatrix = type3Processor.CleanOutline;

                PdfStream stream = type3Processor.ViewToolbar(pointState.TestDevice[glyphIndex].GlyphIndex);

                if (stream != null)
                {
                    pointState.CheckDevice.FindForm(pointState.TestDevice[glyphIndex].GlyphIndex, glyphMetrics);

                    // A zero third metric is replaced by 10.
                    if (glyphMetrics[2] == 0)
                        glyphMetrics[2] = 10;

                    stream.Position = 0;
                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    PdfCosStream glyphStream = new PdfCosStream();
                    glyphStream.Stream = bytes;

                    PdfCosArray bboxArray = new PdfCosArray();

                    // The BBox is a square spanning plus and minus ten times the third metric.
                    // With a metric of 0 (so 10) it is [-100 -100 100 100]; with 50 it is [-500
                    // -500 500 500].
                    bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    glyphStream[PdfNames.BBox] = bboxArray;

                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TY));
                    glyphStream[PdfNames.Matrix] = matrixArray;

                    glyphStream[PdfNames.Resources] = pointState.FontDictionary[PdfNames.Resources];
                    // isGlyph is true and each glyph gets its own visited-form set.
                    RenderForm(glyphStream, pointState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// The bounding box is copied before NavigateTemplate maps it with pageMatrix, so the
        /// caller's array is not changed by this call. The renderer receives both the original and
        /// the mapped rectangle.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            double[] rectangle = new double[bbox.Length];
            System.Array.Copy(bbox, rectangle, bbox.Length);
            MemoryType.NavigateTemplate(pageMatrix, rectangle);

            renderer.BatchBuildMenuItem(bbox, rectangle, state, transparencyGroup);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup. RenderForm calls it only when it also
        /// began a group for the same form.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            renderer.RemoveBitmap(state, transparencyGroup);
        }
    }
}
