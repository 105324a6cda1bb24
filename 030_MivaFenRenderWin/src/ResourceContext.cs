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

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Per-page state shared by every parse started for one page index: the work buffer, the
    /// reusable glyph path, the rendering matrix, the cached settings and the list of running
    /// tasks. m_default must be set by DetachCondition or the public UnregisterEditor before any
    /// FormLoader event reaches the handlers below.
    /// </summary>
    internal class ResourceContext
    {
        /// <summary>
        /// Reuses the work buffer and graphic path from the settings' InternalContext when they are
        /// supplied, and allocates its own otherwise. The error list is kept by reference, so every
        /// error added here or by nested tasks ends up in the caller's list.
        /// </summary>
        internal ResourceContext(PdfPage page, int pageIndex, PdfRendererSettings renderSettings, List<PdfRenderingError> renderingErrors)
        {
            m_page = page;
            m_taskList = new List<FormLoader>();

            m_renderingCancellationStatus = false;

            m_parsingMT = false;

            m_pageIndex = pageIndex;

            m_renderingErrors = renderingErrors;

            if (renderSettings.InternalContext.RenderListWorkbuffer != null)
            {
                m_preloadWorkbuffer = renderSettings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // 1048576 bytes is 1024 × 1024. Every FormLoader created by this instance receives
                // this same buffer, including the nested ones for forms and patterns.
                m_preloadWorkbuffer = new byte[1048576];
            }

            if (renderSettings.InternalContext.ParsingGraphicPath != null)
            {
                m_parsingGraphicPath = renderSettings.InternalContext.ParsingGraphicPath;
                // A supplied path gets NavigateToolbox called on it before this context uses it; a
                // freshly created path skips that call.
                m_parsingGraphicPath.NavigateToolbox();
            }
            else
            {
                m_parsingGraphicPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns only the page index given to the constructor.
        /// </summary>
        internal int RemoveTeltanex { get { return m_pageIndex; } }

        /// <summary>
        /// Entry point for a whole page. It builds the page-to-surface matrix, stores the surface
        /// and then runs RenderObjectSetup, unless cancellation has already been requested.
        /// </summary>
        internal void DetachCondition(PdfTileRenderer tiles, DriveSerializer renderSurface, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> resoucePreloading)
        {
            // CropBox is preferred; MediaBox is used only when the page has no crop box.
            PdfStandardRectangle pdfStandardRectangle = m_page.CropBox;
            if (pdfStandardRectangle == null)
            {
                pdfStandardRectangle = m_page.MediaBox;
            }
            BoundingBox bbox = new BoundingBox(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY);
            // From here on the rectangle is a new object built from the BoundingBox corners, not
            // the page's own CropBox or MediaBox instance.
            pdfStandardRectangle = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

            // Steps are applied in this order: translate by (-LLX, -URY), flip y, then rotate by
            // the page's Rotation. With a 0 0 612 792 box, the top-left corner (0, 792) moves to
            // (0, 0), and the bottom-left corner (0, 0) moves to (0, -792) and then flips to (0,
            // 792) before rotation. So y grows downward from the box's top edge.
            m_renderingMatrix = new PdfMatrix();
            // Both scales stay at 1; the y flip comes only from the negated yScale.
            double xScale = 1;
            double yScale = 1;
            m_renderingMatrix.Translate(-pdfStandardRectangle.LLX, -pdfStandardRectangle.URY);
            m_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
            m_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);
            // If either of these two preloading keys is present, the surface bounds are moved to
            // the origin with the same width and height, and a tile renderer, when given, replaces
            // the matrix with its own for the same box and rotation. RenderObjectSetup then sets
            // m_parsingMT again from the first key alone.
            if (resoucePreloading.ContainsKey(Pane.SplitSolution(27264)) || resoucePreloading.ContainsKey(Pane.SplitSolution(27405)))
            {
                m_parsingMT = true;
                if (renderSettings.RenderingSurface != null)
                {
                    renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (tiles != null)
                {
                    m_renderingMatrix = tiles.GraphicRenderer.GetRenderingMatrix(pdfStandardRectangle.LLX, pdfStandardRectangle.LLY, pdfStandardRectangle.URX, pdfStandardRectangle.URY, m_page.Rotation);
                }
            }

            // If ShowTextFile ran earlier, nothing is drawn here and m_default is left unchanged.
            if (!m_renderingCancellationStatus)
            {
                // Must be assigned before RenderObjectSetup, because every event handler
                // subscribed during parsing forwards to m_default.
                m_default = renderSurface;
                RenderObjectSetup(renderSurface, x, y, renderSettings, resoucePreloading);
            }
        }

        /// <summary>
        /// Entry point for drawing one annotation on its own. m_default is set first, even if the
        /// annotation has no Rect array and nothing gets drawn.
        /// </summary>
        internal void UnregisterEditor(PdfAnnotation annotation, DriveSerializer renderSurface, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> resoucePreloading, int parentVisibility)
        {
            m_default = renderSurface;

            PdfCosArray rectangles = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rectangles != null)
            {
                // Holds the vertical extent |Rect[3] − Rect[1]|; it stays 0 when Rect has four or
                // fewer elements.
                double width = 0;
                if (rectangles.Length > 3)
                {
                    width = Math.Abs(rectangles.GetElementAsNumber(3) - rectangles.GetElementAsNumber(1));
                }

                m_renderingMatrix = new PdfMatrix();
                double xScale = 1;
                double yScale = 1;
                // There is no x translation and no Rect lower-left offset, so the annotation is
                // drawn relative to its own origin. For Rect [100 200 300 250] the translation is
                // (0, -50) and the flip then puts the annotation's top edge at y = 0. This matches
                // the private UnregisterEditor, which leaves out the Rect lower-left whenever
                // parentVisibility is not -1.
                m_renderingMatrix.Translate(0, -width);
                m_renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
                m_renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(m_page.Rotation), true);
                // Same preloading check as in DetachCondition. Here there is no tile renderer, so
                // the matrix is never replaced.
                if (resoucePreloading.ContainsKey(Pane.SplitSolution(27264)) || resoucePreloading.ContainsKey(Pane.SplitSolution(27405)))
                {
                    m_parsingMT = true;
                    if (renderSettings.RenderingSurface != null)
                    {
                        renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // parentVisibility is passed through so the caller can pick a check widget's
                // state.
                LoadDomain(annotation, renderSurface, x, y, renderSettings, resoucePreloading, parentVisibility);
            }
        }

        /// <summary>
        /// Cancels rendering. The flag is never cleared in this class, so later calls on the same
        /// instance draw nothing. Stop is called on each task still in m_taskList, which holds only
        /// the tasks between their Add and Remove calls.
        /// </summary>
        internal void ShowTextFile()
        {
            m_renderingCancellationStatus = true;

            for (int i = 0; i < m_taskList.Count; i++)
            {
                m_taskList[i].Stop();
            }
        }

        /// <summary>
        /// Draws the page contents and then its annotations. Every setting copied into fields here
        /// is reused by TestLine, DeleteCommand and FindOptions when they create nested tasks.
        /// </summary>
        private void RenderObjectSetup(DriveSerializer renderSurface, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> resoucePreloading)
        {
            m_PdfLayerRenderTarget = renderSettings.LayerRenderTarget;
            m_clearAspect = renderSettings.ClearAspect;
            m_PdfFontSubstitution = renderSettings.FontSubstitution;
            m_globalCache = renderSettings.GlobalCache;
            // This overwrites the value DetachCondition may have set; it follows only the first of
            // that method's two keys.
            m_parsingMT = resoucePreloading.ContainsKey(Pane.SplitSolution(27264));
            m_errorHandling = renderSettings.ErrorHandling;

            PdfStandardRectangle pdfStandardRectangle = m_page.CropBox;
            if (pdfStandardRectangle == null)
            {
                pdfStandardRectangle = m_page.MediaBox;
            }

            // A new decoder context is built on each call. It is shared through SplitDomain with
            // every task created afterwards, including nested ones.
            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = resoucePreloading.ContainsKey(Pane.SplitSolution(27430));
            m_imageDecoderContext.DecodeForNextGenEngine = resoucePreloading.ContainsKey(Pane.SplitSolution(27264));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = resoucePreloading.ContainsKey(Pane.SplitSolution(27463));
            m_imageDecoderContext.DecodeToBgra = resoucePreloading.ContainsKey(Pane.SplitSolution(27500));
            m_imageDecoderContext.AlignStrideTo4Bytes = resoucePreloading.ContainsKey(Pane.SplitSolution(27525));
            m_imageDecoderContext.Force32BitImages = resoucePreloading.ContainsKey(Pane.SplitSolution(27564));

            // A Contents array is merged into one stream wrapped in "q\n" … "Q\n". A space (byte
            // 32) is written after each part, so the last token of one stream cannot run into the
            // first token of the next. Elements that are not streams are skipped. A cancellation
            // found while merging returns without parsing anything.
            PdfCosArray pdfCosArray = m_page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream stream = null;
            if (pdfCosArray != null)
            {
                stream = new PdfBlockStream();
                stream.WriteByte((byte)'q');
                stream.WriteByte((byte)'\n');
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    if (m_renderingCancellationStatus)
                    {
                        return;
                    }

                    PdfCosStream stream2 = pdfCosArray[i] as PdfCosStream;
                    if (stream2 != null)
                    {
                        stream2.DecodedStream.WriteTo(stream);
                        stream.WriteByte(32);
                    }
                }
                stream.WriteByte((byte)'Q');
                stream.WriteByte((byte)'\n');

                // HideTreeNode is called on the merged stream together with the crop or media box
                // before parsing.
                PdfPageRenderer.HideTreeNode(stream, pdfStandardRectangle);
            }
            else
            {
                // With a single content stream its DecodedStream is used directly and a line feed
                // (byte 10) is written to it. If Contents is missing or of another type, stream
                // stays null: no page content is parsed, but annotations are still drawn.
                PdfCosStream pdfCosStream = m_page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (pdfCosStream != null)
                {
                    stream = pdfCosStream.DecodedStream;
                    stream.WriteByte(10);
                    PdfPageRenderer.HideTreeNode(stream, pdfStandardRectangle);
                }
            }

            if (m_renderingCancellationStatus)
            {
                return;
            }

            // True when the settings say viewer context, when a render thread count above 0 is
            // set, or when the surface is an OutlineList.
            m_showOCGOnly = renderSettings.IsViewerContext || (renderSettings.RenderThreadCount > 0 || renderSurface is OutlineList);
            m_workerThreadCount = renderSettings.RenderThreadCount;
            // A count of 0 becomes 1; any other value, negative ones included, is passed on
            // unchanged.
            if (m_workerThreadCount == 0)
            {
                m_workerThreadCount = 1;
            }

            try
            {
                // The task is created even when there is no content stream, because the annotation
                // loop below uses its DeployFile to test optional-content dictionaries.
                FormLoader task = new FormLoader(m_globalCache, m_pageIndex, m_renderingErrors, m_preloadWorkbuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.ClearAspect, m_showOCGOnly, m_workerThreadCount);
                if (stream != null)
                {
                    // Writing the stream left its position at the end; parsing must start from
                    // byte 0.
                    stream.Position = 0;

                    task.generatorLength = m_PdfFontSubstitution;

                    task.SplitDomain = m_imageDecoderContext;
                    task.Context = m_page;
                    task.InsertAction = m_errorHandling;

                    // Listed while it parses so ShowTextFile can stop it; it is removed once
                    // parsing and unsubscription are done.
                    m_taskList.Add(task);

                    // Handlers stay attached only for this parse, so events from this task reach
                    // m_default only between ClearAspect and OrderDirectory.
                    ClearAspect(task);
                    task.ParseContent(stream, true, true);
                    OrderDirectory(task);
                    bool qq = m_taskList.Remove(task);
                }

                // The three render flags are saved and forced to true while annotations are drawn,
                // then restored at the end of the loop.
                bool previousRenderText = renderSettings.RenderText;
                bool previousRenderImages = renderSettings.RenderImages;
                bool previousRenderGraphics = renderSettings.RenderGraphics;
                renderSettings.RenderText = true;
                renderSettings.RenderImages = true;
                renderSettings.RenderGraphics = true;

                // Annotations are drawn only when InternalContext.Data is null.
                if (renderSettings.InternalContext.Data == null)
                {
                    bool visible;
                    for (int i = 0; i < m_page.Annotations.Count; i++)
                    {
                        if (m_renderingCancellationStatus)
                        {
                            return;
                        }
                        visible = true;
                        // An annotation with an OC dictionary is shown only if the task's
                        // DeployFile accepts it for the current layer target. One without an OC
                        // dictionary counts as visible.
                        PdfCosDictionary key = m_page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (key != null)
                        {
                            visible = task.DeployFile(key, renderSettings.LayerRenderTarget);
                        }

                        // Widgets need RenderFormFields and a visibility other than Hidden. All
                        // other annotation types need RenderAnnotations and must be neither Hidden
                        // nor Invisible.
                        if (visible && ((m_page.Annotations[i].Type == PdfAnnotationType.Widget && (m_page.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && renderSettings.RenderFormFields) || (m_page.Annotations[i].Type != PdfAnnotationType.Widget && renderSettings.RenderAnnotations && (!m_page.Annotations[i].Hidden && !m_page.Annotations[i].Invisible))))
                        {
                            // -1 makes check widgets use their own Checked state and places the
                            // appearance at the annotation's Rect lower-left in page space.
                            UnregisterEditor(m_page.Annotations[i], -1);
                        }
                    }
                }

                renderSettings.RenderText = previousRenderText;
                renderSettings.RenderImages = previousRenderImages;
                renderSettings.RenderGraphics = previousRenderGraphics;

                // Runs once, after the page content and all annotations.
                renderSurface.CopyDatabase();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown only under the two throwing modes; otherwise it
                // is swallowed without adding an error.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForFatalErrors || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
                // swallowed silently.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors; otherwise it
                // becomes a GenericError entry for this page.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError renderingError = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Annotation-only counterpart of RenderObjectSetup. It sets the same fields and the same
        /// decoder context but parses no page content. It then draws the one annotation and calls
        /// CopyDatabase on the surface.
        /// </summary>
        internal void LoadDomain(PdfAnnotation annotation, DriveSerializer renderSurface, double x, double y, PdfRendererSettings renderSettings, Dictionary<string, string> resoucePreloading, int parentVisibility)
        {
            m_PdfLayerRenderTarget = renderSettings.LayerRenderTarget;
            m_clearAspect = renderSettings.ClearAspect;
            m_PdfFontSubstitution = renderSettings.FontSubstitution;
            m_globalCache = renderSettings.GlobalCache;
            m_parsingMT = resoucePreloading.ContainsKey(Pane.SplitSolution(27264));
            m_errorHandling = renderSettings.ErrorHandling;

            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = resoucePreloading.ContainsKey(Pane.SplitSolution(27430));
            m_imageDecoderContext.DecodeForNextGenEngine = resoucePreloading.ContainsKey(Pane.SplitSolution(27264));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = resoucePreloading.ContainsKey(Pane.SplitSolution(27463));
            m_imageDecoderContext.DecodeToBgra = resoucePreloading.ContainsKey(Pane.SplitSolution(27500));
            m_imageDecoderContext.AlignStrideTo4Bytes = resoucePreloading.ContainsKey(Pane.SplitSolution(27525));
            m_imageDecoderContext.Force32BitImages = resoucePreloading.ContainsKey(Pane.SplitSolution(27564));

            // Here cancellation is checked only after the fields are set, so a cancelled context
            // still refreshes its cached settings.
            if (m_renderingCancellationStatus)
            {
                return;
            }

            m_showOCGOnly = renderSettings.IsViewerContext || (renderSettings.RenderThreadCount > 0 || renderSurface is OutlineList);
            m_workerThreadCount = renderSettings.RenderThreadCount;
            if (m_workerThreadCount == 0)
            {
                m_workerThreadCount = 1;
            }

            try
            {
                FormLoader task = new FormLoader(m_globalCache, m_pageIndex, m_renderingErrors, m_preloadWorkbuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.ClearAspect, m_showOCGOnly, m_workerThreadCount);

                UnregisterEditor(annotation, parentVisibility);

                renderSurface.CopyDatabase();
            }
            catch (PdfInvalidPageContentException)
            {
                // Same error policy as RenderObjectSetup: page-content errors are rethrown in both
                // throwing modes, data errors only under ThrowExceptionForAnyErrors, and anything
                // else is logged.
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForFatalErrors || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                if (renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError renderingError = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Picks the annotation's appearance form, scales it to fit the annotation Rect and renders
        /// it through TestLine.
        /// </summary>
        private void UnregisterEditor(PdfAnnotation annotation, int parentVisibility)
        {
            PdfCosStream form = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            PdfAnnotationAppearance appearance;
            if (checkWidget != null)
            {
                // parentVisibility -1 uses the widget's Checked state, 1 forces the checked
                // appearance, and any other value, such as 0, takes the unchecked appearance.
                appearance = (parentVisibility == -1 ? checkWidget.Checked : parentVisibility == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    form = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                form = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check widgets get an appearance generated. This needs
            // a visual rectangle with positive width and height; a check widget without an
            // appearance draws nothing.
            if (form == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle visualRectangle = annotation.VisualRectangle;

                    if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                        {
                            form = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (form != null)
            {
                PdfCosArray rcs = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rcs != null)
                {
                    double rectLLX;
                    double rectLLY;
                    double rectURX;
                    double rectURY;

                    // The Rect is normalised so LLX ≤ URX and LLY ≤ URY; the width and height
                    // below are therefore never negative.
                    ResolveResource(rcs, out rectLLX, out rectLLY, out rectURX, out rectURY);

                    double rectWidth = rectURX - rectLLX;
                    double rectHeight = rectURY - rectLLY;

                    PdfCosArray bboxs = form[PdfNames.BBox] as PdfCosArray;
                    // Forms are skipped when BBox is missing, when the Rect has zero width or
                    // height, or when either side is 65535 or more.
                    if (bboxs != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
                    {
                        double[] bbox = new double[4];
                        ResolveResource(bboxs, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                        PdfCosArray matrixs = form[PdfNames.Matrix] as PdfCosArray;
                        // The BBox values are passed to TreeNodeLoader.BuildProcess with the form
                        // Matrix, or with an identity matrix when there is none, before they are
                        // used for scaling.
                        TreeNodeLoader.BuildProcess(matrixs != null ? TreeNodeLoader.SaveOptions(matrixs) : new PdfMatrix(), bbox);

                        // Maps the BBox size onto the Rect size; a BBox with no width or no height
                        // gives a scale of 0. Example: Rect 100 200 300 250 (200 × 50) with BBox 0
                        // 0 100 25 gives scaleX = 2 and scaleY = 2.
                        double scaleX = bbox[2] == bbox[0] ? 0 : rectWidth / (bbox[2] - bbox[0]);
                        double scaleY = bbox[3] == bbox[1] ? 0 : rectHeight / (bbox[3] - bbox[1]);

                        double offsetX = -(bbox[0] * scaleX);
                        double offsetY = -(bbox[1] * scaleY);

                        // With -1 the Rect lower-left is added. For the example above the CTM is
                        // (2, 0, 0, 2, 100, 200); with any other value it is (2, 0, 0, 2, 0, 0),
                        // relative to the annotation's own origin.
                        if (parentVisibility == -1)
                        {
                            offsetX = rectLLX - bbox[0] * scaleX;
                            offsetY = rectLLY - bbox[1] * scaleY;
                        }

                        PdfRenderingGraphicsState graphicState = new PdfRenderingGraphicsState();
                        graphicState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);

                        TestLine(form, graphicState, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers and swaps each pair into order. For example, 300 250 100
        /// 200 comes out as llx 100, lly 200, urx 300, ury 250.
        /// </summary>
        private void ResolveResource(PdfCosArray arr, out double llx, out double lly, out double urx, out double ury)
        {
            llx = arr.GetElementAsNumber(0);
            lly = arr.GetElementAsNumber(1);
            urx = arr.GetElementAsNumber(2);
            ury = arr.GetElementAsNumber(3);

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
        }

        /// <summary>
        /// Attaches fourteen handlers to the task's events. lineCount leads back into TestLine,
        /// which makes nested forms recursive; reasonAvailable reaches DeleteCommand and lockSet
        /// reaches FindOptions.
        /// </summary>
        private void ClearAspect(FormLoader task)
        {
            task.firstColor += new VectorStack(CopySymbol);
            task.colorID += new ControlConverter(TogglePlugin);
            task.colorInitialized += new ActionStream(UnregisterCondition);
            task.nodeHandle += new ToolbarInfo(DisposeNode);
            task.parentMessage += new ContextSettings(SplitPartition);
            task.currentCancel += new ContextSerializer(UpdateVector);
            task.lineList += new AssemblyEventArgs(ViewDeployment);
            task.previousGenerator += new CommandOptions(BatchBuildAspect);
            task.filterPosition += new AddinManager(ReduceProcess);
            task.propStoreDisposed += new RegistrySet(DisposeQueue);
            task.userDataAvailable += new RegistrySet(FormatImage);
            task.lineCount += new ActivityList(TestLine);
            task.reasonAvailable += new DialogDictionary(DeleteCommand);
            task.lockSet += new StoreQueue(FindOptions);
        }

        /// <summary>
        /// Detaches the same fourteen handlers. Removing with newly created delegates works because
        /// C# delegates compare equal when their target and method match.
        /// </summary>
        private void OrderDirectory(FormLoader task)
        {
            task.firstColor -= new VectorStack(CopySymbol);
            task.colorID -= new ControlConverter(TogglePlugin);
            task.colorInitialized -= new ActionStream(UnregisterCondition);
            task.nodeHandle -= new ToolbarInfo(DisposeNode);
            task.parentMessage -= new ContextSettings(SplitPartition);
            task.currentCancel -= new ContextSerializer(UpdateVector);
            task.lineList -= new AssemblyEventArgs(ViewDeployment);
            task.previousGenerator -= new CommandOptions(BatchBuildAspect);
            task.filterPosition -= new AddinManager(ReduceProcess);
            task.propStoreDisposed -= new RegistrySet(DisposeQueue);
            task.userDataAvailable -= new RegistrySet(FormatImage);
            task.lineCount -= new ActivityList(TestLine);
            task.reasonAvailable -= new DialogDictionary(DeleteCommand);
            task.lockSet -= new StoreQueue(FindOptions);
        }

        /// <summary>
        /// Forwards to m_default.TestDeployment. In TestLine it is paired with TogglePlugin around
        /// a nested form.
        /// </summary>
        private void CopySymbol(PdfRenderingGraphicsState graphicState)
        {
            m_default.TestDeployment(graphicState);
        }

        /// <summary>
        /// Forwards to m_default.RemoveTeltanex; it closes the pair that CopySymbol opens.
        /// </summary>
        private void TogglePlugin(PdfRenderingGraphicsState graphicState)
        {
            m_default.RemoveTeltanex(graphicState);
        }

        private void UnregisterCondition(PdfRenderingGraphicsState graphicState)
        {
            m_default.DetachCondition(graphicState);
        }

        /// <summary>
        /// Strokes a path. Nothing happens when the stroke colour space is null. A pattern colour
        /// space without a StrokePattern falls through to a plain stroke.
        /// </summary>
        private void DisposeNode(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, bool strokeOperation)
        {
            if (graphicState.StrokeColorSpace != null)
            {
                // Pattern strokes are wrapped in TestDeployment … RemoveTeltanex, with LoadDomain
                // given the path and ClipDepth lowered by one just before the closing call.
                if (graphicState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicState.StrokePattern != null)
                {
                    if (graphicState.StrokePattern.Shading != null)
                    {
                        m_default.TestDeployment(graphicState);
                        m_default.LoadDomain(graphicsPath, graphicState);

                        // Shading patterns go to ResolveResource; the trailing true marks the
                        // stroke case, while SplitPartition passes false there.
                        m_default.ResolveResource(graphicState.StrokePattern.Shading, graphicState, false, true);

                        graphicState.ClipDepth = graphicState.ClipDepth - 1;
                        m_default.RemoveTeltanex(graphicState);
                    }
                    else
                    {
                        m_default.TestDeployment(graphicState);
                        m_default.LoadDomain(graphicsPath, graphicState);

                        // Tiling patterns are drawn with m_renderingMatrix, the page or annotation
                        // matrix built at the entry point.
                        m_default.UnregisterCondition(graphicsPath, graphicState, m_renderingMatrix, true);

                        graphicState.ClipDepth--;

                        m_default.RemoveTeltanex(graphicState);
                    }
                }
                else
                {
                    m_default.UnregisterEditor(graphicsPath, graphicState, strokeOperation);
                }
            }
        }

        /// <summary>
        /// Fills a path. It follows the same pattern branches as DisposeNode, but uses ChangeImage
        /// for the path and ShowTextFile for a plain fill, and a null FillColorSpace draws nothing.
        /// </summary>
        private void SplitPartition(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfFillMode fillMode, bool strokeOperation)
        {
            if (graphicState.FillColorSpace != null)
            {
                if (graphicState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (graphicState.FillPattern != null)
                    {
                        if (graphicState.FillPattern.Shading != null)
                        {
                            m_default.TestDeployment(graphicState);
                            m_default.ChangeImage(graphicsPath, graphicState, fillMode, strokeOperation);
                            m_default.ResolveResource(graphicState.FillPattern.Shading, graphicState, strokeOperation, false);
                            graphicState.ClipDepth = graphicState.ClipDepth - 1;
                            m_default.RemoveTeltanex(graphicState);
                        }
                        else
                        {
                            m_default.TestDeployment(graphicState);
                            m_default.ChangeImage(graphicsPath, graphicState, fillMode, strokeOperation);
                            m_default.UnregisterCondition(graphicsPath, graphicState, m_renderingMatrix, strokeOperation);
                            graphicState.ClipDepth = graphicState.ClipDepth - 1;
                            m_default.RemoveTeltanex(graphicState);
                        }
                    }
                    else
                    {
                        // A pattern colour space whose FillPattern is null is filled like a plain
                        // colour.
                        m_default.ShowTextFile(graphicsPath, graphicState, fillMode, strokeOperation);
                    }
                }
                else
                {
                    m_default.ShowTextFile(graphicsPath, graphicState, fillMode, strokeOperation);
                }
            }
        }

        /// <summary>
        /// Fill-and-stroke: the fill always comes first and the stroke second. With LineWidth 0 and
        /// MiterLimit 10, the stroke sees a miter limit of 0 and the value is put back to 10
        /// afterwards.
        /// </summary>
        private void UpdateVector(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfFillMode fillMode, bool strokeOperation)
        {
            SplitPartition(graphicsPath, graphicState, fillMode, strokeOperation);

            double miterLimit = graphicState.MiterLimit;

            if (graphicState.LineWidth == 0)
            {
                graphicState.MiterLimit = 0;
            }

            DisposeNode(graphicsPath, graphicState, strokeOperation);

            if (graphicState.LineWidth == 0)
            {
                graphicState.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Calls HideTreeNode on the path and then passes it to ChangeImage. TestLine uses this for
        /// a form's BBox, and FindOptions for the clip text modes.
        /// </summary>
        private void ViewDeployment(ExtensibleGraphicPath graphicsPath, PdfRenderingGraphicsState graphicState, PdfFillMode fillMode, bool strokeOperation)
        {
            graphicsPath.HideTreeNode();
            m_default.ChangeImage(graphicsPath, graphicState, fillMode, strokeOperation);
        }

        private void BatchBuildAspect(GraphicShading shading, PdfRenderingGraphicsState graphicState)
        {
            m_default.ResolveResource(shading, graphicState, true, false);
        }

        private void DisposeQueue(GraphicImage image, PdfRenderingGraphicsState graphicState)
        {
            m_default.ClearAspect(image, graphicState);
        }

        private void FormatImage(GraphicImage image, PdfRenderingGraphicsState graphicState)
        {
            m_default.OrderDirectory(image, graphicState);
        }

        /// <summary>
        /// Renders a form XObject with its own FormLoader. The nested task's events come back into
        /// this class, so a form inside a form re-enters here, one level per nested form. All
        /// levels share the work buffer and m_parsingGraphicPath.
        /// </summary>
        private void TestLine(PdfCosStream xObjectForm, PdfRenderingGraphicsState graphicState, bool strokeOperation)
        {
            // The CTM is copied before being multiplied by the form Matrix, so the caller's
            // graphicState.CTM is not the matrix object that gets changed.
            PdfMatrix pdfMatrix = new PdfMatrix(graphicState.CTM);

            PdfFormXObject formXObject = new PdfFormXObject(xObjectForm);
            PdfMatrix formMatrix = formXObject.Matrix;

            if (formMatrix != null)
            {
                pdfMatrix.Multiply(formMatrix, false);
            }

            // The form runs on a copied state with ViewDialog set and ReplaceControl given a fixed
            // string. Later changes go to this copy rather than the caller's state.
            PdfRenderingGraphicsState renderState = new PdfRenderingGraphicsState(graphicState);
            renderState.ViewDialog = true;
            renderState.CTM = pdfMatrix;

            renderState.ReplaceControl = Pane.SplitSolution(27597);

            PdfCosArray bbox = xObjectForm[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                double[] rectBox = IconResolver.SplitSolution(bbox);

                // A BBox that comes back as exactly 32768, 32768, -32768, -32768 stops the form
                // from being drawn.
                if (rectBox[0] == 32768 && rectBox[1] == 32768 && rectBox[2] == -32768 && rectBox[3] == -32768)
                {
                    return;
                }

                if (rectBox.Length >= 4)
                {
                    ExtensibleGraphicPath pathBox = new FunctionFactory(rectBox);
                    // With a non-normal blend mode or a soft mask, the BBox is passed to
                    // BuildProcess with the form matrix, unless m_parsingMT is set.
                    if (graphicState.BlendMode != PdfBlendMode.Normal || graphicState.CloseMethod != null)
                    {
                        if (!m_parsingMT)
                        {
                            TreeNodeLoader.BuildProcess(pdfMatrix, rectBox);
                        }
                    }
                    PdfTransparencyGroup group = formXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (group != null)
                    {
                        // For a transparency group the same BuildProcess step also runs when the
                        // blend is normal and there is no soft mask, so the group's box goes
                        // through it exactly once. FindControl then starts the group.
                        if (graphicState.BlendMode == PdfBlendMode.Normal && graphicState.CloseMethod == null && !m_parsingMT)
                        {
                            TreeNodeLoader.BuildProcess(pdfMatrix, rectBox);
                        }

                        FindControl(rectBox, renderState, group);
                    }

                    // Opens the pair that TogglePlugin closes after parsing; everything drawn by
                    // the nested task falls between the two calls.
                    CopySymbol(renderState);

                    pdfMatrix = renderState.CTM;

                    // The form's BBox path is passed to ViewDeployment before any of the form's
                    // content is parsed.
                    ViewDeployment(pathBox, renderState, PdfFillMode.Nonzero, false);
                    // The nested task receives the copied state plus the cached settings, and the
                    // shared m_parsingGraphicPath rather than the path from the render settings.
                    FormLoader task = new FormLoader(renderState, m_globalCache, m_pageIndex, m_renderingErrors, m_preloadWorkbuffer, m_parsingGraphicPath, m_PdfLayerRenderTarget, m_clearAspect, m_showOCGOnly, m_workerThreadCount);
                    task.InsertAction = m_errorHandling;
                    task.generatorLength = m_PdfFontSubstitution;
                    task.Context = new PdfFormXObject(xObjectForm);
                    task.SplitDomain = m_imageDecoderContext;
                    m_taskList.Add(task);

                    ClearAspect(task);
                    try
                    {
                        task.ParseContent(xObjectForm.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Page-content errors inside a form are rethrown only under the throwing
                        // modes; otherwise parsing ends early and HandleEndParsing still runs.
                        // Other exceptions leave this method and reach the outer catch in
                        // RenderObjectSetup or LoadDomain.
                        if (m_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForFatalErrors || m_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    task.HandleEndParsing();

                    OrderDirectory(task);
                    bool qq = m_taskList.Remove(task);
                    TogglePlugin(renderState);

                    // GenerateView runs after TogglePlugin, so the group ends only after the
                    // form's content pair has closed.
                    if (group != null)
                    {
                        GenerateView(graphicState, group);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a soft mask and then always calls m_default.UpdateVector, even when CloseMethod
        /// is null.
        /// </summary>
        private void ReduceProcess(PdfRenderingGraphicsState graphicState)
        {
            if (graphicState.CloseMethod != null)
            {
                double[] bbox = IconResolver.SplitSolution(graphicState.CloseMethod.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix matrix = new PdfMatrix(graphicState.CTM);
                // Keeps the original CTM reference so it can be put back after DisposeNode, since
                // the m_parsingMT branch replaces it.
                PdfMatrix ctmMatrix = graphicState.CTM;

                if (graphicState.CloseMethod.Mask.Matrix != null)
                {
                    matrix.Multiply(graphicState.CloseMethod.Mask.Matrix, false);
                }

                // Without m_parsingMT, the mask BBox is sent through BuildProcess twice, first
                // with CTM × mask Matrix and then with m_renderingMatrix. With m_parsingMT, only
                // the CTM is swapped for that product.
                if (!m_parsingMT)
                {
                    TreeNodeLoader.BuildProcess(matrix, bbox);
                    TreeNodeLoader.BuildProcess(m_renderingMatrix, bbox);
                }
                else
                {
                    graphicState.CTM = matrix;
                }

                m_default.DisposeNode(bbox, graphicState);
                graphicState.CTM = ctmMatrix;

                // The mask content is drawn on a copy with no soft mask, normal blending and full
                // fill and stroke alpha. TestLine then treats it as plain content and does not
                // take its blend or soft-mask path.
                PdfRenderingGraphicsState maskGraphicState = new PdfRenderingGraphicsState(graphicState);
                maskGraphicState.CloseMethod = null;
                maskGraphicState.BlendMode = PdfBlendMode.Normal;
                maskGraphicState.FillAlpha = 1.0;
                maskGraphicState.StrokeAlpha = 1.0;
                var group = graphicState.CloseMethod.Mask.TransparencyGroup;
                // The mask's transparency group is cleared only while TestLine runs, so
                // FindControl and GenerateView are not called for it, and it is put back right
                // after.
                graphicState.CloseMethod.Mask.TransparencyGroup = null;

                TestLine(graphicState.CloseMethod.Mask.CosDictionary as PdfCosStream, maskGraphicState, false);

                graphicState.CloseMethod.Mask.TransparencyGroup = group;

                // m_default.SplitPartition runs only after the mask content has been drawn.
                m_default.SplitPartition(graphicState);
            }

            m_default.UpdateVector(graphicState);
        }

        /// <summary>
        /// Forwards to m_default.CopySymbol before the tiling pattern's content is parsed.
        /// </summary>
        private void ReduceDisk(GraphicPattern pattern, PdfRenderingGraphicsState graphicState)
        {
            m_default.CopySymbol(pattern, graphicState);
        }

        /// <summary>
        /// Forwards to m_default.TogglePlugin after the pattern's content has been parsed; it
        /// closes the pair opened by ReduceDisk.
        /// </summary>
        private void CopyDatabase(GraphicPattern pattern)
        {
            m_default.TogglePlugin(pattern);
        }

        /// <summary>
        /// Builds a tiling pattern from the pattern stream dictionary and stores it as the current
        /// fill or stroke pattern. Only PatternType 1 is handled; when the key is missing it
        /// defaults to 1, and any other type does nothing.
        /// </summary>
        private void DeleteCommand(PdfCosDictionary type3FontDict, PdfRenderingGraphicsState graphicState, bool strokeOperation)
        {
            int patternType = (int)type3FontDict.GetKeyValueAsNumber(PdfNames.PatternType, 1);
            if (patternType == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // PaintType defaults to 1 (coloured); any other value creates an uncoloured tiling
                // pattern.
                int paintType = (int)type3FontDict.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }
                tilingPattern.PatternContainer = new PdfFormXObject(type3FontDict as PdfCosStream);
                GraphicPattern pattern = new GraphicPattern();
                // XStep and YStep default to 0 when missing. The Matrix defaults to identity, and
                // the pattern's render state starts with that matrix as its CTM.
                pattern.XStep = type3FontDict.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = type3FontDict.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] matrix = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray patternMatrix = type3FontDict[PdfNames.Matrix] as PdfCosArray;
                if (patternMatrix != null)
                {
                    matrix = IconResolver.SplitSolution(patternMatrix);
                }
                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                PdfRenderingGraphicsState renderState = new PdfRenderingGraphicsState();
                renderState.CTM = new PdfMatrix(pattern.Matrix);

                PdfCosArray bbox = type3FontDict[PdfNames.BBox] as PdfCosArray;
                PdfPatternColorSpace patternColorSpace;
                double[] color;
                if (bbox != null)
                {
                    double[] matrixBBox = IconResolver.SplitSolution(bbox);

                    // The pattern content is parsed only when the BBox has at least four numbers.
                    // A pattern without one is still assigned below, but with no content and no
                    // Bbox.
                    if (matrixBBox.Length >= 4)
                    {
                        pattern.Bbox = matrixBBox;
                        ReduceDisk(pattern, renderState);

                        // The layer target is AllContent whatever the page settings say. This task
                        // is not added to m_taskList.
                        FormLoader task = new FormLoader(renderState, m_globalCache, m_pageIndex, m_renderingErrors, m_preloadWorkbuffer, m_parsingGraphicPath, PdfLayerRenderTarget.AllContent, m_clearAspect, m_showOCGOnly, m_workerThreadCount);
                        task.Context = tilingPattern.PatternContainer;
                        task.SplitDomain = m_imageDecoderContext;
                        task.InsertAction = m_errorHandling;
                        ClearAspect(task);

                        task.ParseContent((type3FontDict as PdfCosStream).DecodedStream, true, true);
                        OrderDirectory(task);

                        CopyDatabase(pattern);
                    }
                }

                // strokeOperation decides whether the pattern replaces StrokePattern or
                // FillPattern, and which colour and colour space are read for uncoloured patterns.
                if (strokeOperation)
                {
                    color = graphicState.StrokeColor;
                    graphicState.StrokePattern = pattern;
                    patternColorSpace = graphicState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = graphicState.FillColor;
                    graphicState.FillPattern = pattern;
                    patternColorSpace = graphicState.FillColorSpace as PdfPatternColorSpace;
                }

                // Uncoloured patterns take their colour from the base colour space, which is the
                // second element of the pattern colour-space array. The three names compared here
                // select RGB, CMYK or gray conversion; any other name leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace colorSpace = null;
                    PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;
                    if (csArray != null)
                    {
                        if (csArray.Length > 1)
                        {
                            PdfCosName cName = csArray[1] as PdfCosName;
                            if (cName != null)
                            {
                                string colorSpaceName = cName.Value;
                                if (colorSpaceName == Pane.SplitSolution(27624))
                                {
                                    colorSpace = new PdfRgbColorSpace();
                                }
                                else if (colorSpaceName == Pane.SplitSolution(27645))
                                {
                                    colorSpace = new PdfCmykColorSpace();
                                }
                                else if (colorSpaceName == Pane.SplitSolution(27668))
                                {
                                    colorSpace = new PdfGrayColorSpace();
                                }

                                if (colorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    colorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // (int)0xFF000000 is a negative int, so it needs unchecked.
                                    // The shifted bytes only fill the lower 24 bits: RGB 255, 128,
                                    // 0 gives 0xFFFF8000.
                                    pattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws shown text. Fonts of the childGenerator kind go to ProcessBuilder, which renders
        /// each glyph procedure as a form; all other fonts are turned into outlines in
        /// m_parsingGraphicPath and then filled, stroked or clipped by text rendering mode.
        /// </summary>
        private void FindOptions(PdfRenderingGraphicsState graphicState)
        {
            if (graphicState.LoadDirectory.OrderDirectory.EnableNetwork.OpenVector == ControlTree.childGenerator)
            {
                ProcessBuilder(graphicState);
            }
            else
            {
                PdfMatrix matrix = null;

                m_parsingGraphicPath.ReplaceStub();

                int vertexIndex = 0;

                for (int j = 0; j < graphicState.ProcessConnection.Count; j++)
                {
                    // Each glyph position uses the UnregisterFunction matrix with its translation
                    // replaced by that position's X and Y.
                    matrix = new PdfMatrix(graphicState.UnregisterFunction);
                    matrix.TX = graphicState.ProcessConnection[j].X;
                    matrix.TY = graphicState.ProcessConnection[j].Y;

                    if (graphicState.ProcessConnection[j].VectorGlyph != null)
                    {
                        for (int i = 0; i < graphicState.ProcessConnection[j].VectorGlyph.SplitSolution.Count; i++)
                        {
                            m_parsingGraphicPath.SavePage(matrix.TX, matrix.TY);
                            // The point count is taken after SavePage and before SaveNetwork.
                            // EnableNetwork then receives the index where this subpath's points
                            // begin.
                            vertexIndex = m_parsingGraphicPath.PointsCount;
                            m_parsingGraphicPath.SaveNetwork(graphicState.ProcessConnection[j].VectorGlyph.SplitSolution[i]);
                            m_parsingGraphicPath.EnableNetwork(matrix, vertexIndex);
                            m_parsingGraphicPath.HideTreeNode();
                        }
                    }
                }

                m_parsingGraphicPath.RemoveComponent();

                // A clip collected by earlier Clip-mode text is applied before the next text that
                // is not in Clip mode, and then cleared.
                if (graphicState.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (graphicState.DisableGroup != null)
                    {
                        ViewDeployment(graphicState.DisableGroup, graphicState, PdfFillMode.Nonzero, false);
                        graphicState.DisableGroup = null;
                    }
                }

                switch (graphicState.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        SplitPartition(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        DisposeNode(m_parsingGraphicPath, graphicState, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        SplitPartition(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        DisposeNode(m_parsingGraphicPath, graphicState, true);
                        break;
                    // Clip mode only collects: outlines are appended to DisableGroup, or a new
                    // path is built from the shared one. The shared path itself is reused by the
                    // next text operation.
                    case PdfTextRenderingMode.Clip:
                        // savng clip
                        if (graphicState.DisableGroup != null)
                        {
                            graphicState.DisableGroup.SaveNetwork(m_parsingGraphicPath);
                        }
                        else
                        {
                            graphicState.DisableGroup = new ExtensibleGraphicPath(m_parsingGraphicPath);
                        }
                        break;
                    case PdfTextRenderingMode.FillClip:
                        SplitPartition(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        ViewDeployment(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        DisposeNode(m_parsingGraphicPath, graphicState, true);
                        ViewDeployment(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        SplitPartition(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        DisposeNode(m_parsingGraphicPath, graphicState, true);
                        ViewDeployment(m_parsingGraphicPath, graphicState, PdfFillMode.Nonzero, true);
                        break;
                    // Invisible text and any unlisted mode draw nothing and keep the collected
                    // clip.
                    case PdfTextRenderingMode.Invisible:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Renders glyph procedures. Each glyph's stream is wrapped in a new form stream with its
        /// own BBox, Matrix and Resources and drawn through TestLine.
        /// </summary>
        private void ProcessBuilder(PdfRenderingGraphicsState graphicState)
        {
            PdfMatrix matrix = null;
            VectorList openType = graphicState.LoadDirectory.OrderDirectory.EnableNetwork as VectorList;

            // A font dictionary without Resources gets the page's Resources written into it. This
            // changes the font dictionary itself, not a copy.
            if (graphicState.FontDictionary[PdfNames.Resources] == null)
            {
                graphicState.FontDictionary[PdfNames.Resources] = m_page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState textState = new PdfRenderingGraphicsState(graphicState);
            // Stroke colour and colour space are set to the fill values, so glyph procedures that
            // stroke use the text fill colour.
            textState.StrokeColor = graphicState.FillColor;
            textState.StrokeColorSpace = graphicState.FillColorSpace;

            double[] glyphBBox = new double[3];

            for (int j = 0; j < textState.ProcessConnection.Count; j++)
            {
                matrix = new PdfMatrix(textState.UnregisterFunction);
                matrix.TX = textState.ProcessConnection[j].X;
                matrix.TY = textState.ProcessConnection[j].Y;
                // The CTM becomes graphicState.CTM × glyph position matrix; it is recomputed for
                // each glyph from the unchanged graphicState.CTM.
                textState.CTM.UpdateFrom(graphicState.CTM);
                textState.CTM.Multiply(matrix);

                PdfMatrix trMatrix = openType.InsertView;
                PdfStream glyphStream = openType.InsertProcess(textState.ProcessConnection[j].GlyphIndex);

                if (glyphStream != null)
                {
                    textState.LoadDirectory.ReduceProcess(textState.ProcessConnection[j].GlyphIndex, glyphBBox);

                    // Only element 2 of the measured glyph box is used; 0 becomes 10.
                    if (glyphBBox[2] == 0)
                        glyphBBox[2] = 10;

                    glyphStream.Position = 0;
                    byte[] stuffContent = new byte[glyphStream.Length];
                    glyphStream.Read(stuffContent, 0, stuffContent.Length);

                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.Stream = stuffContent;

                    // A square box of ±10 × that value: a glyph measured as 0 becomes 10 and gives
                    // BBox -100 -100 100 100.
                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-glyphBBox[2] * 10));
                    bbox.Add(new PdfCosNumber(-glyphBBox[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphBBox[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphBBox[2] * 10));
                    cosStream[PdfNames.BBox] = bbox;

                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(trMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(trMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(trMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(trMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(trMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(trMatrix.TY));
                    // The font's InsertView matrix is stored as the form Matrix, so TestLine
                    // multiplies it into the CTM.
                    cosStream[PdfNames.Matrix] = matrixArray;

                    cosStream[PdfNames.Resources] = textState.FontDictionary[PdfNames.Resources];

                    TestLine(cosStream, textState, true);
                }
            }
        }

        /// <summary>
        /// The curve array is copied so the caller's rectBox stays as it is. Only the copy goes
        /// through BuildProcess with m_renderingMatrix, and both arrays are passed to m_default.
        /// </summary>
        private void FindControl(double[] curve, PdfRenderingGraphicsState graphicState, PdfTransparencyGroup group)
        {
            double[] points = new double[curve.Length];
            Array.Copy(curve, points, curve.Length);
            TreeNodeLoader.BuildProcess(m_renderingMatrix, points);

            m_default.ViewDeployment(curve, points, graphicState, group);
        }

        /// <summary>
        /// Forwards to m_default.BatchBuildAspect; TestLine calls it after a group's content pair
        /// has closed.
        /// </summary>
        private void GenerateView(PdfRenderingGraphicsState graphicState, PdfTransparencyGroup group)
        {
            m_default.BatchBuildAspect(graphicState, group);
        }

        /// <summary>
        /// Tasks that are parsing right now; ShowTextFile stops only these.
        /// </summary>
        private List<FormLoader> m_taskList;
        /// <summary>
        /// Outline buffer for FindOptions, also handed to every nested FormLoader; its contents are
        /// reused from one text operation to the next.
        /// </summary>
        private ExtensibleGraphicPath m_parsingGraphicPath;

        /// <summary>
        /// Set only by ShowTextFile and never cleared.
        /// </summary>
        private bool m_renderingCancellationStatus;
        /// <summary>
        /// When true, TestLine skips BuildProcess for form boxes and ReduceProcess swaps the CTM
        /// instead of transforming the mask BBox.
        /// </summary>
        private bool m_parsingMT;
        private byte[] m_preloadWorkbuffer;

        private List<PdfRenderingError> m_renderingErrors;
        private PdfRenderingErrorHandling m_errorHandling;

        /// <summary>
        /// Built by DetachCondition or the public UnregisterEditor; used for tiling patterns,
        /// soft-mask boxes and transparency-group boxes.
        /// </summary>
        private PdfMatrix m_renderingMatrix;

        /// <summary>
        /// Passed to every FormLoader created here; set from viewer context, thread count or an
        /// OutlineList surface.
        /// </summary>
        private bool m_showOCGOnly;
        /// <summary>
        /// At least 1 when the thread count setting is 0.
        /// </summary>
        private int m_workerThreadCount;

        private PdfPage m_page;
        private int m_pageIndex;

        /// <summary>
        /// The settings' global cache, handed to every FormLoader created here.
        /// </summary>
        private Dictionary<long, object> m_globalCache;

        private PdfFontSubstitution m_PdfFontSubstitution;
        private PdfImageDecoderContext m_imageDecoderContext;

        private PdfLayerRenderTarget m_PdfLayerRenderTarget;
        private PdfCosDictionary m_clearAspect;

        /// <summary>
        /// Surface that every forwarding handler writes to. It is set at the entry points, before
        /// any task raises events.
        /// </summary>
        private DriveSerializer m_default;
    }
}
