/*
 * Draws one PDF page, or a single annotation, by feeding decoded content streams to ConfigStream
 * parsers and answering their events with calls on the PluginSettings drawing target. CleanAction
 * builds the page geometry matrix and then ListFunction parses the page contents and draws the
 * visible annotations; DisconnectForm with settings draws one annotation through DisposeEmulator.
 * Each parser gets its handlers through AttachDevice, and IncreaseSymbol detaches them once that
 * parser finishes. Form XObjects, annotation appearances, tiling pattern cells, soft masks and
 * glyph procedures each go through TestTreeNode, which starts a nested ConfigStream with its own
 * graphics state. Parsers that are running sit in m_Areas so that ReplaceAddin can stop them from
 * outside, and m_KillRendering makes the loops return early.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Renders the contents of a pdf page.
    /// </summary>
    internal class FunctionContext
    {
        #region Fields

        /// <summary>
        /// One path object reused for every text run that BuildForm assembles, so glyph outlines
        /// are not reallocated per text operator.
        /// </summary>
        private ExtensibleGraphicPath m_CachedFont;
        /// <summary>
        /// Passed to every ConfigStream this context creates. It is set when the target is a viewer
        /// context, uses worker threads, or is a ControlLayout.
        /// </summary>
        private bool m_CheckErrorsForWin;
        /// <summary>
        /// Thread count passed to every parser. A configured count of 0 is stored as 1.
        /// </summary>
        private int m_MoreThreadsAvailableForWin;
        /// <summary>
        /// 1 MiB buffer, allocated once and handed to every ConfigStream created here, including
        /// nested form and pattern parsers.
        /// </summary>
        private byte[] m_BackdropStreamBufferData;
        /// <summary>
        /// Set from the info keys. When true, TestTreeNode skips its bbox calls to SymbolLoader and
        /// NavigateForm moves the CTM to the mask matrix instead of transforming the mask bbox.
        /// </summary>
        private bool m_DoProcessingForNetCompact;
        private PdfPage m_Page;
        private int m_PageNumber;
        /// <summary>
        /// Error list owned by the caller. Non-fatal failures are appended here and shared with
        /// every parser.
        /// </summary>
        private List<PdfRenderingError> m_RenderingErrors;
        /// <summary>
        /// Error-handling mode copied from the renderer settings. TestTreeNode uses it to decide
        /// whether a content error in a nested form is rethrown.
        /// </summary>
        private PdfRenderingErrorHandling m_NormalRenderingMode;
        /// <summary>
        /// Page geometry matrix built in CleanAction. Pattern painting, soft-mask bounds and
        /// transparency-group bounds all use it.
        /// </summary>
        private PdfMatrix m_GeometryMatrix;
        private PluginSettings m_PluginSettings;
        /// <summary>
        /// Parsers that are currently running. Each is added just before ParseContent and removed
        /// after, so ReplaceAddin can call Stop on them.
        /// </summary>
        private List<ConfigStream> m_Areas;
        private PdfImageDecoderContext m_ImageDrawingContext;
        private PdfFontSubstitution m_FontSubstitution;
        /// <summary>
        /// Resource map shared by every parser created here, taken from the renderer settings.
        /// </summary>
        private Dictionary<long, object> m_Resources;
        private PdfLayerRenderTarget m_LayerRenderTarget;
        private PdfCosDictionary m_ContentScope;
        /// <summary>
        /// Set by ReplaceAddin and never reset. Once true, the content-assembly and annotation
        /// loops return without drawing more.
        /// </summary>
        private bool m_KillRendering;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionContext"/> class.
        /// </summary>
        internal FunctionContext(PdfPage pdfPage, int pageIndex, List<PdfRenderingError> renderingErrors)
        {
            // The page stays fixed for the life of the context. Only the settings-derived fields
            // are refreshed on each render call.
            m_Page = pdfPage;
            m_Areas = new List<ConfigStream>();
            m_DoProcessingForNetCompact = false;
            m_KillRendering = false;

            m_PageNumber = pageIndex;

            m_RenderingErrors = renderingErrors;

            // One fixed 1048576-byte buffer, reused by all nested parsers rather than allocated
            // per form.
            m_BackdropStreamBufferData = new byte[1048576];
            m_CachedFont = new ExtensibleGraphicPath();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the index of the rendered page.
        /// </summary>
        internal int ProcessTeltanex
        {
            // The page index given to the constructor. It is also the page number recorded on
            // every rendering error.
            get { return m_PageNumber; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Entry point for rendering a whole page. It builds m_GeometryMatrix from the crop box
        /// (falling back to the media box) and the page rotation, may replace it with the
        /// renderer's own matrix when either of two info keys is present, and then calls
        /// ListFunction unless ReplaceAddin has already run.
        /// </summary>
        internal void CleanAction(PdfTileRenderer renderer, PluginSettings settings, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> info)
        {
            // A page with no CropBox uses its MediaBox. The same fallback is repeated in
            // ListFunction for the clip bounds.
            PdfStandardRectangle tmpBounds = m_Page.CropBox;

            if (tmpBounds == null)
                tmpBounds = m_Page.MediaBox;

            BoundingBox pageBounds = new BoundingBox(tmpBounds.LLX, tmpBounds.LLY, tmpBounds.URX, tmpBounds.URY);

            PdfStandardRectangle renderingStdBounds = new PdfStandardRectangle(pageBounds.X1, pageBounds.Y1, pageBounds.X2, pageBounds.Y2);
            m_GeometryMatrix = new PdfMatrix();
            double renderingScaleX = 1.0, renderingScaleY = 1.0;

            // The default matrix is built in three steps: translate by minus the lower-left x and
            // minus the upper y, then a y scale of -1 (both scales are 1.0), then the page
            // rotation. With a 612 by 792 box at the origin, the translation is (0, -792).
            m_GeometryMatrix.Translate(-renderingStdBounds.LLX, -renderingStdBounds.URY);
            m_GeometryMatrix.Multiply(PdfMatrix.ScaledMatrix(renderingScaleX, -renderingScaleY), true);
            m_GeometryMatrix.Multiply(PdfMatrix.RotatedMatrix(m_Page.Rotation), true);

            // Either key switches to the renderer-supplied matrix. ListFunction recomputes
            // m_DoProcessingForNetCompact from the first key only, so the value set here lasts
            // only until that call.
            if (info.ContainsKey(RegistryManager.OrderActivator(27264)) || info.ContainsKey(RegistryManager.OrderActivator(27405)))
            {
                m_DoProcessingForNetCompact = true;

                // Moves the surface bounds to the origin while keeping its width and height, so a
                // surface of 800 by 600 at any offset becomes (0, 0, 800, 600).
                if (rendererSettings.RenderingSurface != null)
                    rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);

                // A null tile renderer keeps the translate, flip and rotate matrix built above.
                if (renderer != null)
                    m_GeometryMatrix = renderer.GraphicRenderer.GetRenderingMatrix(renderingStdBounds.LLX, renderingStdBounds.LLY, renderingStdBounds.URX, renderingStdBounds.URY, m_Page.Rotation);
            }

            // Stores the drawing target before parsing starts. Every event handler in this class
            // calls through m_PluginSettings, so it must be set first.
            if (!m_KillRendering)
            {
                m_PluginSettings = settings;
                ListFunction(settings, width, height, rendererSettings, info);
            }
        }

        /// <summary>
        /// This function renders a single form field
        /// </summary>
        internal void DisconnectForm(PdfAnnotation annot, PluginSettings settings, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> info)
        {
            // The annotation path sets the drawing target itself because it does not go through
            // CleanAction. m_GeometryMatrix is left as it is.
            m_PluginSettings = settings;

            DisposeEmulator(annot, settings, width, height, rendererSettings, info);
        }

        /// <summary>
        /// May be called while a render is in progress. Setting the flag first stops the loops from
        /// starting new work, and Stop is then called on each parser currently in m_Areas.
        /// </summary>
        internal void ReplaceAddin()
        {
            m_KillRendering = true;

            for (int i = 0; i < m_Areas.Count; i++)
            {
                m_Areas[i].Stop();
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Copies the per-render settings into fields, merges the page content streams into one
        /// stream, parses it with a ConfigStream wired to this object's handlers, then draws the
        /// visible annotations with text, image and graphics output forced on. Exceptions are
        /// rethrown or recorded in m_RenderingErrors depending on the error-handling mode.
        /// </summary>
        private void ListFunction(PluginSettings renderer, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> info)
        {
            m_LayerRenderTarget = rendererSettings.LayerRenderTarget;
            m_ContentScope = rendererSettings.ReduceOutline;
            m_FontSubstitution = rendererSettings.FontSubstitution;
            m_Resources = rendererSettings.IncreaseSymbol;

            // Only the first key sets the flag here, unlike CleanAction, which also accepts a
            // second key.
            m_DoProcessingForNetCompact = info.ContainsKey(RegistryManager.OrderActivator(27264));
            
            m_NormalRenderingMode = rendererSettings.ErrorHandling;

            PdfStandardRectangle tmpBounds = m_Page.CropBox;
            if (tmpBounds == null)
                tmpBounds = m_Page.MediaBox;

            // Each image decoder flag is true just when its key is present in info. The same six
            // assignments are repeated in DisposeEmulator.
            m_ImageDrawingContext = new PdfImageDecoderContext();
            m_ImageDrawingContext.DecodeForRendering = info.ContainsKey(RegistryManager.OrderActivator(27430));
            m_ImageDrawingContext.DecodeForNextGenEngine = info.ContainsKey(RegistryManager.OrderActivator(27264));
            m_ImageDrawingContext.DecodeForNextGenNativeEngine = info.ContainsKey(RegistryManager.OrderActivator(27463));
            m_ImageDrawingContext.DecodeToBgra = info.ContainsKey(RegistryManager.OrderActivator(27500));
            m_ImageDrawingContext.AlignStrideTo4Bytes = info.ContainsKey(RegistryManager.OrderActivator(27525));
            m_ImageDrawingContext.Force32BitImages = info.ContainsKey(RegistryManager.OrderActivator(27564));

            #region Page contents rendering

            // Contents may be an array of streams or a single stream. An array is concatenated
            // into a new buffer; a single stream is used directly.
            PdfCosArray contents = m_Page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream decodedPageContentsStream = null;

            if (contents != null)
            {
                #region PdfPage contents contains multiple streams.
                decodedPageContentsStream = new PdfBlockStream();
                // Starts zero graphics state.
                decodedPageContentsStream.WriteByte((byte)'q');
                decodedPageContentsStream.WriteByte((byte)'\n');
                // The kill check runs before each stream, so a stop during concatenation returns
                // without parsing anything. A separator byte follows each stream so tokens at the
                // end of one stream do not run into the next.
                for (int i = 0; i < contents.Length; i++)
                {
                    if (m_KillRendering)
                        return;
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(decodedPageContentsStream);
                        decodedPageContentsStream.WriteByte((byte)' ');
                    }
                }
                // Restores zero graphics state.
                decodedPageContentsStream.WriteByte((byte)'Q');
                decodedPageContentsStream.WriteByte((byte)'\n');
                // The combined stream and the page bounds are passed to
                // PdfPageRenderer.SearchQueue before parsing.
                PdfPageRenderer.SearchQueue(decodedPageContentsStream, tmpBounds);
                #endregion
            }
            else
            {
                #region PdfPage contents contains one stream.

                PdfCosStream stream = m_Page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    decodedPageContentsStream = stream.DecodedStream;
                    // This newline is written into the stream's own DecodedStream object, not into
                    // a copy made here.
                    decodedPageContentsStream.WriteByte((byte)'\n');
                    PdfPageRenderer.SearchQueue(decodedPageContentsStream, tmpBounds);
                }
                #endregion
            }

            if (m_KillRendering)
                return;

            // The same three-way test is repeated in DisposeEmulator. The thread count is
            // normalized so that 0 becomes 1.
            m_CheckErrorsForWin = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || renderer is ControlLayout;

            m_MoreThreadsAvailableForWin = rendererSettings.RenderThreadCount;

            if (m_MoreThreadsAvailableForWin == 0)
                m_MoreThreadsAvailableForWin = 1;

            try
            {
                //init the contentparser
                ConfigStream m_ContentParser = new ConfigStream(m_Resources, m_PageNumber, m_RenderingErrors, m_BackdropStreamBufferData, rendererSettings.LayerRenderTarget, rendererSettings.ReduceOutline, m_CheckErrorsForWin, m_MoreThreadsAvailableForWin);

                if (decodedPageContentsStream != null)
                {
                    // Writing the wrappers and newline left the position at the end, so it is
                    // reset to 0 or the parser would read nothing.
                    decodedPageContentsStream.Position = 0;

                    m_ContentParser.keywordsCount = m_FontSubstitution;
                    m_ContentParser.RemoveTextFile = m_ImageDrawingContext;
                    m_ContentParser.Context = m_Page;
                    m_ContentParser.ExitQueue = m_NormalRenderingMode;

                    // The parser is registered before parsing so ReplaceAddin can stop it
                    // mid-parse, and removed once parsing ends.
                    m_Areas.Add(m_ContentParser);

                    AttachDevice(m_ContentParser);

                    // AttachDevice must run before ParseContent, or the parser's drawing events
                    // would reach no handler.
                    m_ContentParser.ParseContent(decodedPageContentsStream, true, true);

                    // Detaching the handlers once parsing ends means the parser holds no further
                    // calls into this context.
                    IncreaseSymbol(m_ContentParser);

                    bool removed = m_Areas.Remove(m_ContentParser);
                }
                #endregion

                #region Drawing form fields and annotations

                // The current text, image and graphics switches are saved and then forced on, so
                // annotation appearances draw in full. The saved values are restored after the
                // loop.
                bool bordersRenderingPreviousSettings = rendererSettings.RenderText;
                bool imagesRenderingPreviousSettings = rendererSettings.RenderImages;
                bool graphicsRenderingPreviousSettings = rendererSettings.RenderGraphics;

                rendererSettings.RenderText = true;
                rendererSettings.RenderImages = true;
                rendererSettings.RenderGraphics = true;


                // Annotations are drawn only when rendererSettings.Data is null.
                if (rendererSettings.Data == null)
                {
                    for (int i = 0; i < m_Page.Annotations.Count; i++)
                    {
                        if (m_KillRendering)
                            return;

                        bool visible = true;

                        // An annotation with an OC dictionary is shown only if the page parser's
                        // EditCommand accepts it for the current layer target.
                        PdfCosDictionary oc = m_Page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (oc != null)
                            visible = m_ContentParser.EditCommand(oc, rendererSettings.LayerRenderTarget);

                        if (visible)
                        {
                            // Widgets are skipped when the widget is Hidden or form-field
                            // rendering is off. Other annotations are skipped when annotation
                            // rendering is off or the annotation's Hidden or Invisible flag is
                            // set.
                            if (m_Page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((m_Page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden
                                    || (rendererSettings.RenderFormFields == false))
                                {
                                    continue;
                                }
                            }
                            else if ((!rendererSettings.RenderAnnotations) || (m_Page.Annotations[i].Hidden) || (m_Page.Annotations[i].Invisible))
                            {
                                continue;
                            }

                            // Draws the chosen appearance stream through TestTreeNode, mapped onto
                            // the annotation rectangle.
                            DisconnectForm(m_Page.Annotations[i]);
                        }
                    }
                }

                rendererSettings.RenderText = bordersRenderingPreviousSettings;
                rendererSettings.RenderImages = imagesRenderingPreviousSettings;
                rendererSettings.RenderGraphics = graphicsRenderingPreviousSettings;
                #endregion

                // Called once, after both the page contents and the annotations have been drawn.
                renderer.CloseQueue();
            }
            catch (PdfInvalidPageContentException pex)
            {
                // Page-content errors are rethrown in the IgnoreAllDataErrors and
                // ThrowExceptionForAnyErrors modes and silently dropped in every other mode.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllDataErrors || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException idex)
            {
                // Data errors are rethrown only in ThrowExceptionForAnyErrors mode and otherwise
                // dropped without a record.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception e)
            {
                // Any other exception is rethrown in ThrowExceptionForAnyErrors mode. Otherwise it
                // becomes a GenericError entry for this page and rendering ends without raising.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(m_PageNumber, PdfRenderingErrorType.GenericError, e.Message);
                m_RenderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Draws annotation form field
        /// </summary>
        internal void DisposeEmulator(PdfAnnotation annot, PluginSettings renderer, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> info)
        {
            // Draws a single annotation. It refreshes the same settings-derived fields as
            // ListFunction, draws the annotation through DisconnectForm, and then applies the same
            // three-level exception policy.
            m_LayerRenderTarget = rendererSettings.LayerRenderTarget;
            m_ContentScope = rendererSettings.ReduceOutline;
            m_FontSubstitution = rendererSettings.FontSubstitution;
            m_Resources = rendererSettings.IncreaseSymbol;

            m_DoProcessingForNetCompact = info.ContainsKey(RegistryManager.OrderActivator(27264));
            m_NormalRenderingMode = rendererSettings.ErrorHandling;

            m_ImageDrawingContext = new PdfImageDecoderContext();
            m_ImageDrawingContext.DecodeForRendering = info.ContainsKey(RegistryManager.OrderActivator(27430));
            m_ImageDrawingContext.DecodeForNextGenEngine = info.ContainsKey(RegistryManager.OrderActivator(27264));
            m_ImageDrawingContext.DecodeForNextGenNativeEngine = info.ContainsKey(RegistryManager.OrderActivator(27463));
            m_ImageDrawingContext.DecodeToBgra = info.ContainsKey(RegistryManager.OrderActivator(27500));
            m_ImageDrawingContext.AlignStrideTo4Bytes = info.ContainsKey(RegistryManager.OrderActivator(27525));
            m_ImageDrawingContext.Force32BitImages = info.ContainsKey(RegistryManager.OrderActivator(27564));

            if (m_KillRendering)
                return;

            // Parsers created later by TestTreeNode for the appearance stream read these two
            // fields, so they must be set before drawing.
            m_CheckErrorsForWin = rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0 || renderer is ControlLayout;
            m_MoreThreadsAvailableForWin = rendererSettings.RenderThreadCount;

            if (m_MoreThreadsAvailableForWin == 0)
                m_MoreThreadsAvailableForWin = 1;

            try
            {
                new ConfigStream(m_Resources, m_PageNumber, m_RenderingErrors, m_BackdropStreamBufferData, rendererSettings.LayerRenderTarget, rendererSettings.ReduceOutline, m_CheckErrorsForWin, m_MoreThreadsAvailableForWin);

                // Does the appearance selection and rectangle mapping. Any parser it needs is
                // created inside TestTreeNode.
                DisconnectForm(annot);

                renderer.CloseQueue();
            }
            catch (PdfInvalidPageContentException pex)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllDataErrors || rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException idex)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception e)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(m_PageNumber, PdfRenderingErrorType.GenericError, e.Message);
                m_RenderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Picks the appearance stream to draw: the checked or unchecked normal appearance for
        /// check widgets, otherwise the normal appearance. It then scales and translates that
        /// stream's BBox onto the annotation Rect and draws it as a form through TestTreeNode.
        /// </summary>
        private void DisconnectForm(PdfAnnotation annot)
        {
            PdfCosStream bboxStream = null;

            PdfCheckWidget checkWidget = annot as PdfCheckWidget;
            if (checkWidget != null)
            {
                // Check widgets take the appearance that matches their Checked state. If that
                // appearance is missing, nothing is drawn and no appearance is generated.
                PdfAnnotationAppearance appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;

                if (appearance != null)
                {
                    bboxStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annot.NormalAppearance != null)
            {
                bboxStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only for non-check annotations with no appearance stream and a rectangle larger than
            // zero in both width and height: CreateAppearance(true) is called and the new normal
            // appearance is used.
            if (bboxStream == null && checkWidget == null)
            {
                if (annot.VisualRectangle != null)
                {
                    PdfVisualRectangle rect = annot.VisualRectangle;
                    if (rect.Width > 0)
                    {
                        if (rect.Height > 0)
                        {
                            annot.CreateAppearance(true);

                            if (annot.NormalAppearance != null)
                            {
                                bboxStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (bboxStream != null)
            {
                // Rect corners are put in order, so [300, 250, 100, 200] becomes x 100 to 300 and
                // y 200 to 250. Width and height then come out positive.
                PdfCosArray rectArray = annot.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rectArray != null)
                {
                    double cx1 = rectArray.GetElementAsNumber(0);
                    double cy1 = rectArray.GetElementAsNumber(1);
                    double cx2 = rectArray.GetElementAsNumber(2);
                    double cy2 = rectArray.GetElementAsNumber(3);

                    if (cx2 < cx1)
                    {
                        double tmp = cx2;
                        cx2 = cx1;
                        cx1 = tmp;
                    }
                    if (cy2 < cy1)
                    {
                        double tmp = cy2;
                        cy2 = cy1;
                        cy1 = tmp;
                    }

                    double height = cy2 - cy1;
                    double width = cx2 - cx1;

                    PdfCosArray BBoxArray = bboxStream[PdfNames.BBox] as PdfCosArray;

                    if (BBoxArray != null)
                    {
                        // Rectangles with zero width or height, or 65535 or more in either, are
                        // not drawn.
                        if (width != 0 && height != 0 && width < 65535 && height < 65535)
                        {
                            double[] BBox = { BBoxArray.GetElementAsNumber(0), BBoxArray.GetElementAsNumber(1), BBoxArray.GetElementAsNumber(2), BBoxArray.GetElementAsNumber(3) };

                            if (BBox[2] < BBox[0])
                            {
                                double tmp = BBox[2];
                                BBox[2] = BBox[0];
                                BBox[0] = tmp;
                            }
                            if (BBox[3] < BBox[1])
                            {
                                double tmp = BBox[3];
                                BBox[3] = BBox[1];
                                BBox[1] = tmp;
                            }

                            // Before the scales are read, the BBox array is passed to
                            // SymbolLoader.UncheckDockingPane with the form Matrix, or an identity
                            // matrix when there is none.
                            PdfCosArray matrixArray = bboxStream[PdfNames.Matrix] as PdfCosArray;

                            SymbolLoader.UncheckDockingPane(matrixArray != null ? SymbolLoader.ListComponent(matrixArray) : new PdfMatrix(), BBox);

                            // A BBox with zero extent on an axis gives a scale of 0 instead of
                            // dividing by zero.
                            double xScale = BBox[2] == BBox[0] ? 0 : width / (BBox[2] - BBox[0]);
                            double yScale = BBox[3] == BBox[1] ? 0 : height / (BBox[3] - BBox[1]);
                            // Example: Rect [100, 200, 300, 250] and BBox [0, 0, 100, 25] give
                            // width 200 and height 50, scales 2 and 2, and tx = 100 - 0 * 2 = 100,
                            // ty = 200 - 0 * 2 = 200.
                            double tx = cx1 - BBox[0] * xScale;
                            double ty = cy1 - BBox[1] * yScale;

                            PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState();

                            // Starts from a fresh graphics state whose CTM holds only the
                            // rectangle mapping, so the appearance does not inherit the page's
                            // graphics state.
                            newState.CTM = new PdfMatrix(xScale, 0, 0, yScale, tx, ty);
                            
                            TestTreeNode(bboxStream, newState, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Connects one parser's fourteen events to this object's handlers. Every parser created in
        /// this class goes through this method, and IncreaseSymbol removes the same fourteen so
        /// each subscription is undone.
        /// </summary>
        private void AttachDevice(ConfigStream renderer)
        {
            renderer.cancelHeader += ReduceOutline;
            renderer.childKeywords += HideGroup;
            renderer.keywordsHeader += ConnectReference;
            renderer.containerToken += UnregisterTextFile;
            renderer.sessionCollection += QuoteTextFile;
            renderer.handler += OpenFile;
            renderer.windowList += ExitProcess;
            renderer.activeWrapper += SortFile;
            renderer.rootWrapper += NavigateForm;
            renderer.previousValues += OrderAssembly;
            renderer.uriHeader += BuildDatabase;
            renderer.namesInitialized += TestTreeNode;
            renderer.keywordsMap += CloseQueue;
            renderer.reasonToken += BuildForm;
        }

        /// <summary>
        /// Must list exactly the handlers AttachDevice adds. A handler left attached would keep the
        /// finished parser calling into this context.
        /// </summary>
        private void IncreaseSymbol(ConfigStream renderer)
        {
            renderer.cancelHeader -= ReduceOutline;
            renderer.childKeywords -= HideGroup;
            renderer.keywordsHeader -= ConnectReference;
            renderer.containerToken -= UnregisterTextFile;
            renderer.sessionCollection -= QuoteTextFile;
            renderer.handler -= OpenFile;
            renderer.windowList -= ExitProcess;
            renderer.activeWrapper -= SortFile;
            renderer.rootWrapper -= NavigateForm;
            renderer.previousValues -= OrderAssembly;
            renderer.uriHeader -= BuildDatabase;
            renderer.namesInitialized -= TestTreeNode;
            renderer.keywordsMap -= CloseQueue;
            renderer.reasonToken -= BuildForm;
        }

        /// <summary>
        /// Paired with HideGroup. TestTreeNode calls the two around each nested form, and the
        /// parser raises them through cancelHeader and childKeywords.
        /// </summary>
        private void ReduceOutline(PdfRenderingGraphicsState state)
        {
            m_PluginSettings.PrintOutline(state);
        }


        private void HideGroup(PdfRenderingGraphicsState state)
        {
            m_PluginSettings.ProcessTeltanex(state);
        }

        private void ConnectReference(PdfRenderingGraphicsState state)
        {
            m_PluginSettings.CleanAction(state);
        }

        /// <summary>
        /// Stroke handler. Nothing is drawn when there is no stroke color space. A pattern color
        /// space with a pattern set is painted through the shading or tiling branch; every other
        /// case, including a pattern color space with no pattern, goes to the plain stroke call.
        /// </summary>
        private void UnregisterTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool stroke)
        {
            if (state.StrokeColorSpace == null)
                return;

            PdfColorSpaceType spaceType = state.StrokeColorSpace.Type;

            // The pattern branch keeps a fixed order: PrintOutline, DisposeEmulator with the path,
            // the paint call, ClipDepth decremented, and ProcessTeltanex to close.
            if (spaceType == PdfColorSpaceType.Pattern)
            {
                if (state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        m_PluginSettings.PrintOutline(state);
                        m_PluginSettings.DisposeEmulator(path, state);
                        m_PluginSettings.AttachDevice(state.StrokePattern.Shading, state, false, true);
                        // ClipDepth is lowered before ProcessTeltanex runs. Changing this order
                        // alters the depth seen when the bracket closes.
                        state.ClipDepth--;
                        m_PluginSettings.ProcessTeltanex(state);
                    }
                    else
                    {
                        m_PluginSettings.PrintOutline(state);
                        m_PluginSettings.DisposeEmulator(path, state);
                        m_PluginSettings.UnregisterTextFile(path, state, m_GeometryMatrix, true);
                        state.ClipDepth--;
                        m_PluginSettings.ProcessTeltanex(state);
                    }

                    return;
                }
            }

            // Plain stroke. The stroke flag passes through unchanged; OpenFile and BuildForm pass
            // isTextElement or true in this position.
            m_PluginSettings.DisconnectForm(path, state, stroke);
        }

        /// <summary>
        /// Fill handler built like the stroke handler. A pattern color space with no FillPattern
        /// falls through to the plain ReplaceAddin fill.
        /// </summary>
        private void QuoteTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextElement)
        {
            if (state.FillColorSpace == null)
                return;

            PdfColorSpaceType spaceType = state.FillColorSpace.Type;

            // With a shading, AttachDevice paints it with the text flag and stroke false. With a
            // tiling pattern, UnregisterTextFile uses the page geometry matrix.
            if (spaceType == PdfColorSpaceType.Pattern && state.FillPattern != null)
            {
                if (state.FillPattern.Shading != null)
                {
                    m_PluginSettings.PrintOutline(state);
                    m_PluginSettings.ListFunction(path, state, fillMode, isTextElement);
                    m_PluginSettings.AttachDevice(state.FillPattern.Shading, state, isTextElement, false);
                    state.ClipDepth--;
                    m_PluginSettings.ProcessTeltanex(state);
                }
                else
                {
                    m_PluginSettings.PrintOutline(state);
                    m_PluginSettings.ListFunction(path, state, fillMode, isTextElement);
                    m_PluginSettings.UnregisterTextFile(path, state, m_GeometryMatrix, isTextElement);
                    state.ClipDepth--;
                    m_PluginSettings.ProcessTeltanex(state);
                }

                return;
            }

            m_PluginSettings.ReplaceAddin(path, state, fillMode, isTextElement);

        }

        /// <summary>
        /// Fill, then stroke, of the same path. When LineWidth is 0, the miter limit is set to 0
        /// for the stroke alone and the saved value is put back afterwards, so the state keeps its
        /// original limit.
        /// </summary>
        void OpenFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextElement)
        {
            QuoteTextFile(path, state, fillMode, isTextElement);

            double savedMiterLimit = state.MiterLimit;

            if (state.LineWidth == 0)
                state.MiterLimit = 0;

            UnregisterTextFile(path, state, isTextElement);

            if (state.LineWidth == 0)
                state.MiterLimit = savedMiterLimit;
        }

        /// <summary>
        /// Clip handler. SearchQueue is called on the path before it is handed to ListFunction with
        /// the fill mode. TestTreeNode and BuildForm pass DoNotDraw so only the clip is applied.
        /// </summary>
        private void ExitProcess(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextElement)
        {
            path.SearchQueue();

            m_PluginSettings.ListFunction(path, state, fillMode, isTextElement);
        }

        /// <summary>
        /// Shading fill raised by the parser, painted with the text flag true and the stroke flag
        /// false.
        /// </summary>
        void SortFile(GraphicShading shade, PdfRenderingGraphicsState state)
        {
            m_PluginSettings.AttachDevice(shade, state, true, false);
        }

        void OrderAssembly(GraphicImage image, PdfRenderingGraphicsState state)
        {
            m_PluginSettings.IncreaseSymbol(image, state);
        }

        void BuildDatabase(GraphicImage image, PdfRenderingGraphicsState state)
        {
            m_PluginSettings.ReduceOutline(image, state);
        }

        /// <summary>
        /// Draws a form-like stream (form XObject, annotation appearance or glyph procedure) by
        /// combining its Matrix with the CTM, clipping to its BBox, and parsing its content in a
        /// new ConfigStream with a copied graphics state. Optional transparency-group handling
        /// wraps the parse.
        /// </summary>
        void TestTreeNode(PdfCosStream tilingStream, PdfRenderingGraphicsState state, bool isTextElement)
        {
            // Works on a copy of the CTM so the caller's state keeps its matrix while the form's
            // Matrix is combined in.
            PdfMatrix ctm = new PdfMatrix(state.CTM);

            PdfFormXObject formObject = new PdfFormXObject(tilingStream);
            PdfMatrix formMatrix = formObject.Matrix;
            if (formMatrix != null)
                ctm.Multiply(formMatrix, false);

            // The form gets its own state copied from the caller's. The changes below
            // (UncheckWindow, CTM, RegisterServer) stay out of the caller's state.
            PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
            formState.UncheckWindow = true;
            formState.CTM = ctm;
            formState.RegisterServer = RegistryManager.OrderActivator(27597);

            // Without a BBox array of at least four numbers, the form is not drawn at all.
            PdfCosArray bboxArray = tilingStream[PdfNames.BBox] as PdfCosArray;

            if (bboxArray != null)
            {
                double[] bbox = XmlFileStream.OrderActivator(bboxArray);

                if (bbox.Length >= 4)
                {
                    // A BBox of exactly 32768, 32768, -32768, -32768 is skipped. Any other
                    // combination is drawn.
                    if (bbox[0] != 32768 || bbox[1] != 32768 || bbox[2] != -32768 || bbox[3] != -32768)
                    {
                        ExtensibleGraphicPath clippingPath = new ServerToken(bbox);

                        // With a non-Normal blend mode or a soft mask set on the state, the bbox
                        // goes through SymbolLoader with the form CTM, unless
                        // m_DoProcessingForNetCompact is set.
                        if ((state.BlendMode != PdfBlendMode.Normal) || (state.CopyBitmap != null))
                        {
                            if (!m_DoProcessingForNetCompact)
                                SymbolLoader.UncheckDockingPane(ctm, bbox);
                        }


                        // A transparency group starts before the clip and the parse and ends
                        // through ReplaceFile after HideGroup. The bbox passed to it has gone
                        // through the CTM only in the Normal, no-mask case.
                        PdfTransparencyGroup transGroup = formObject.TransparencyGroup as PdfTransparencyGroup;
                        if (transGroup != null)
                        {
                            if (state.BlendMode == PdfBlendMode.Normal && state.CopyBitmap == null && !m_DoProcessingForNetCompact)
                                SymbolLoader.UncheckDockingPane(ctm, bbox);

                            DisableAction(bbox, formState, transGroup);
                        }

                        // ReduceOutline opens the form bracket that HideGroup closes below. The
                        // clip at 675 falls inside it, so it applies only to this form.
                        ReduceOutline(formState);
                        ctm = formState.CTM;

                        ExitProcess(clippingPath, formState, PdfFillMode.DoNotDraw, false);

                        // The nested parser starts from formState and shares the resources, page
                        // number, error list, backdrop buffer, layer target and thread settings of
                        // the page parser.
                        ConfigStream renderer = new ConfigStream(formState, m_Resources, m_PageNumber, m_RenderingErrors, m_BackdropStreamBufferData, m_LayerRenderTarget, m_ContentScope, m_CheckErrorsForWin, m_MoreThreadsAvailableForWin);

                        renderer.ExitQueue = m_NormalRenderingMode;

                        renderer.keywordsCount = m_FontSubstitution;
                        renderer.Context = new PdfFormXObject(tilingStream);
                        renderer.RemoveTextFile = m_ImageDrawingContext;

                        // Registered like the page parser so ReplaceAddin can stop a long nested
                        // form.
                        m_Areas.Add(renderer);

                        AttachDevice(renderer);

                        // Only page-content errors are caught here, and they are swallowed except
                        // in the IgnoreAllDataErrors and ThrowExceptionForAnyErrors modes. Other
                        // exceptions rise to the catch blocks of ListFunction or DisposeEmulator.
                        try
                        {
                            renderer.ParseContent(tilingStream.DecodedStream, true, false);
                        }
                        catch (PdfInvalidPageContentException iex)
                        {
                            if (m_NormalRenderingMode == PdfRenderingErrorHandling.IgnoreAllDataErrors || m_NormalRenderingMode == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                                throw;
                        }

                        // Runs after parsing whether it finished normally or a content error was
                        // swallowed.
                        renderer.HandleEndParsing();

                        IncreaseSymbol(renderer);

                        m_Areas.Remove(renderer);

                        // Closes the form bracket after the handlers are detached. The
                        // transparency group, if any, is then ended with the caller's state.
                        HideGroup(formState);

                        if (transGroup != null)
                            ReplaceFile(state, transGroup);
                    }
                }
            }

        }

        /// <summary>
        /// Soft-mask handler. When the state has a mask (CopyBitmap), its BBox and Matrix set up
        /// the mask area, the mask form is drawn with a neutral state, and OpenFile is called on
        /// the target. ExitProcess on the target runs in every case.
        /// </summary>
        void NavigateForm(PdfRenderingGraphicsState state)
        {
            if (state.CopyBitmap != null)
            {
                // The mask BBox is read from the mask's own dictionary, and its matrix is the CTM
                // combined with the mask's Matrix when it has one.
                double[] maskBbox = XmlFileStream.OrderActivator(state.CopyBitmap.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
                PdfMatrix ctm = state.CTM;

                if (state.CopyBitmap.Mask.Matrix != null)
                    maskMatrix.Multiply(state.CopyBitmap.Mask.Matrix, false);

                // Without the flag, the bbox goes through the mask matrix and then the page
                // geometry matrix. With the flag, the CTM is set to the mask matrix and restored
                // from the saved reference after QuoteTextFile.
                if (!m_DoProcessingForNetCompact)
                {
                    SymbolLoader.UncheckDockingPane(maskMatrix, maskBbox);
                    SymbolLoader.UncheckDockingPane(m_GeometryMatrix, maskBbox);
                }
                else
                    state.CTM = maskMatrix;


                m_PluginSettings.QuoteTextFile(maskBbox, state);
                state.CTM = ctm;

                // The mask content is drawn with no soft mask, Normal blend and full fill and
                // stroke alpha, so the mask itself is not masked or blended again.
                PdfRenderingGraphicsState mgs = new PdfRenderingGraphicsState(state);

                mgs.CopyBitmap = null;
                mgs.BlendMode = PdfBlendMode.Normal;
                mgs.FillAlpha = 1.0;
                mgs.StrokeAlpha = 1.0;

                // The mask's TransparencyGroup is set to null while TestTreeNode draws it, so that
                // no group is opened for it. The saved group is put back right after.
                PdfGroupXObject tg = state.CopyBitmap.Mask.TransparencyGroup;
                state.CopyBitmap.Mask.TransparencyGroup = null;

                TestTreeNode(state.CopyBitmap.Mask.CosDictionary as PdfCosStream, mgs, false);

                state.CopyBitmap.Mask.TransparencyGroup = tg;

                m_PluginSettings.OpenFile(state);
            }

            m_PluginSettings.ExitProcess(state);

        }

        /// <summary>
        /// SaveDeployment and InsertPackage bracket the parsing of one tiling-pattern cell in
        /// CloseQueue.
        /// </summary>
        void SaveDeployment(GraphicPattern shadingPattern, PdfRenderingGraphicsState state)
        {
            m_PluginSettings.HideGroup(shadingPattern, state);
        }

        void InsertPackage(GraphicPattern shadingPattern)
        {
            m_PluginSettings.ConnectReference(shadingPattern);
        }

        /// <summary>
        /// Resolves a pattern dictionary for stroke or fill. Only PatternType 1 (the default when
        /// missing) is handled: the cell is parsed into a GraphicPattern, which is then set as the
        /// state's stroke or fill pattern.
        /// </summary>
        private void CloseQueue(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool stroke)
        {
            if (((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1)) == 1)
                // Tiling Pattern
            {
                PdfTilingPattern tilingPattern = null;

                // PaintType defaults to 1. Any value other than 1 creates the uncolored kind, but
                // the underlying-color step below runs only for a value of exactly 2.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                if (paintType == 1)
                    // Colored, contains color information
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                else
                    // Uncolored
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern graphicPattern = new GraphicPattern();

                // A missing XStep or YStep gives 0.
                graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Init the matrix to the Identity matrix.
                double[] matrixArray = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray mtrx = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (mtrx != null)
                {
                    double[] matrixValues = XmlFileStream.OrderActivator(mtrx);
                    // A Matrix entry that cannot be read, or that has fewer than six numbers,
                    // leaves the identity matrix in place.
                    if (matrixValues != null && matrixValues.Length >= 6)
                        matrixArray = matrixValues;
                }

                graphicPattern.Matrix = new PdfMatrix(matrixArray[0], matrixArray[1], matrixArray[2], matrixArray[3], matrixArray[4], matrixArray[5]);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

                // The cell is parsed only when the pattern has a BBox of four or more numbers.
                // Without one, the pattern is still assigned below with no cell drawn.
                if (bboxArray != null)
                {
                    double[] bbox = XmlFileStream.OrderActivator(bboxArray);

                    if (bbox.Length >= 4)
                    {
                        graphicPattern.Bbox = bbox;


                        // The cell starts from a fresh state whose CTM is the pattern matrix only,
                        // with nothing inherited from the page state.
                        PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState();


                        formState.CTM = new PdfMatrix(graphicPattern.Matrix);
                        SaveDeployment(graphicPattern, formState);


                        // The cell parser always uses AllContent as its layer target, not the
                        // page's layer target, and it is not added to m_Areas.
                        ConfigStream renderer = new ConfigStream(formState, m_Resources, m_PageNumber, m_RenderingErrors, m_BackdropStreamBufferData, PdfLayerRenderTarget.AllContent, m_ContentScope, m_CheckErrorsForWin, m_MoreThreadsAvailableForWin);

                        renderer.Context = tilingPattern.PatternContainer;
                        renderer.RemoveTextFile = m_ImageDrawingContext;
                        renderer.ExitQueue = m_NormalRenderingMode;

                        AttachDevice(renderer);

                        // The cell's handlers are attached around the parse, so cell drawing
                        // reaches the target between SaveDeployment and InsertPackage.
                        renderer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);

                        IncreaseSymbol(renderer);

                        InsertPackage(graphicPattern);
                    }
                }

                double[] c = null;
                PdfPatternColorSpace patternColorSpace = null;

                // Assigns the pattern to the state, and takes the current color and pattern color
                // space from the stroke or fill side as chosen by the stroke flag.
                if (stroke)
                {
                    c = state.StrokeColor;
                    state.StrokePattern = graphicPattern;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    c = state.FillColor;
                    state.FillPattern = graphicPattern;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For uncolored patterns, the current color is read in the pattern color space's
                // underlying space (the second entry of its array, when it is a plain name) and
                // converted to one opaque fill color.
                if (paintType == 2)
                // Uncolored
                {
                    PdfColorSpace underlying = null;

                    PdfCosArray colorspaceDef = patternColorSpace.CosObject as PdfCosArray;
                    if (colorspaceDef != null)
                        // Pattern colorspace cos definition is an array
                    {
                        if (colorspaceDef.Length > 1)
                            // Pattern colorspace contains underlying colorspace definition
                        {
                            if ((colorspaceDef[1] as PdfCosName) != null)
                                // Underlying colorspace is un-parameterized.
                            {
                                string colorSpaceName = (colorspaceDef[1] as PdfCosName).Value;
                                if (colorSpaceName == RegistryManager.OrderActivator(27624))
                                    // RGB Colorspace
                                    underlying = new PdfRgbColorSpace();
                                else if (colorSpaceName == RegistryManager.OrderActivator(27645))
                                    // CMYK Colorspace
                                    underlying = new PdfCmykColorSpace();
                                else if (colorSpaceName == RegistryManager.OrderActivator(27668))
                                    // Gray Colorspace
                                    underlying = new PdfGrayColorSpace();

                                // Underlying spaces other than the three names checked leave
                                // ArgbFill unchanged.
                                if (underlying != null)
                                {
                                    byte[] rgb = new byte[3];
                                    underlying.ConvertToRgb(c, 0, rgb, 0);

                                    // Packs an opaque ARGB value: rgb 255, 128, 0 gives
                                    // 0xFFFF8000. The unchecked cast is needed because 0xFF000000
                                    // is larger than int.MaxValue.
                                    graphicPattern.ArgbFill = unchecked((int)0xFF000000) | (rgb[0] << 16) | (rgb[1] << 8) | rgb[2];

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text handler. Fonts that match EmulatorList.currentWrapper go to DeployFile. For other
        /// fonts, the vector outlines of every glyph are collected into m_CachedFont and then
        /// filled, stroked, clipped, or added to the pending text clip, as the text rendering mode
        /// selects.
        /// </summary>
        void BuildForm(PdfRenderingGraphicsState state)
        {

            if (state.FindWindow.ReduceOutline.UnregisterAddin.OrderBuilder == EmulatorList.currentWrapper)
            {
                DeployFile(state);
                return;
            }

            PdfMatrix textRenderingMatrix = null;
            // The one cached path is reused for every text run. UnregisterResource is called on it
            // before new glyphs are added.
            this.m_CachedFont.UnregisterResource();

            int startingPoint = 0;

            for (int i = 0; i < state.ViewDirectory.Count; i++)
            {
                // Each glyph starts from InsertAction with its translation replaced by that
                // glyph's X and Y.
                textRenderingMatrix = new PdfMatrix(state.InsertAction);
                textRenderingMatrix.TX = state.ViewDirectory[i].X;
                textRenderingMatrix.TY = state.ViewDirectory[i].Y;

                if (state.ViewDirectory[i].VectorGlyph != null)
                {
                    for (int j = 0; j < state.ViewDirectory[i].VectorGlyph.OrderActivator.Count; j++)
                    {
                        this.m_CachedFont.CleanAction(textRenderingMatrix.TX, textRenderingMatrix.TY);

                        // The point count is taken before the outline is appended, so
                        // UnregisterAddin receives the matrix and the index of the first new
                        // point. Points from earlier glyphs are left alone.
                        startingPoint = m_CachedFont.PointsCount;

                        this.m_CachedFont.ResolveActivity(state.ViewDirectory[i].VectorGlyph.OrderActivator[j]);
                        this.m_CachedFont.UnregisterAddin(textRenderingMatrix, startingPoint);

                        m_CachedFont.SearchQueue();
                    }

                }
            }

            this.m_CachedFont.ProcessPackage();

            // A clip path built up by earlier clip-only text is applied once a text run in another
            // mode arrives, and then cleared.
            if (state.TextRenderingMode != PdfTextRenderingMode.TextClipMode && state.SelectStub != null)
            {
                ExitProcess(state.SelectStub, state, PdfFillMode.DoNotDraw, false);
                state.SelectStub = null;
            }

            // The clipping modes fill or stroke first and clip last. TextInvisible draws nothing.
            switch (state.TextRenderingMode)
            {
                case PdfTextRenderingMode.TextFill:
                    QuoteTextFile(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    break;
                case PdfTextRenderingMode.TextStroke:
                    UnregisterTextFile(m_CachedFont, state, true);
                    break;
                case PdfTextRenderingMode.TextFillStroke:
                    QuoteTextFile(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    UnregisterTextFile(m_CachedFont, state, true);
                    break;
                case PdfTextRenderingMode.TextFillClip:
                    QuoteTextFile(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    ExitProcess(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    break;
                case PdfTextRenderingMode.TextStrokeClip:
                    UnregisterTextFile(m_CachedFont, state, true);
                    ExitProcess(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    break;
                case PdfTextRenderingMode.TextFillStrokeClip:
                    QuoteTextFile(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    UnregisterTextFile(m_CachedFont, state, true);
                    ExitProcess(m_CachedFont, state, PdfFillMode.DoNotDraw, true);
                    break;
                // Clip-only text does not clip right away. Its outlines are added to
                // state.SelectStub (copied into a new path the first time) until a text run in
                // another mode applies them.
                case PdfTextRenderingMode.TextClipMode:
                    if (state.SelectStub != null)
                    {
                        state.SelectStub.ResolveActivity(m_CachedFont);
                    }
                    else
                    {
                        state.SelectStub = new ExtensibleGraphicPath(m_CachedFont);
                    }

                    break;
                case PdfTextRenderingMode.TextInvisible:
                    break;
            }
        }

        /// <summary>
        /// Draws each glyph of a font whose glyphs are content streams. For every glyph, the stream
        /// is copied into a new PdfCosStream with its own BBox, the font matrix and resources, and
        /// drawn through TestTreeNode with a CTM for that glyph.
        /// </summary>
        void DeployFile(PdfRenderingGraphicsState state)
        {
            PdfMatrix textRenderingMatrix = null;

            ResourceResolver WinFontDictionary = state.FindWindow.ReduceOutline.UnregisterAddin as ResourceResolver;

            // A font dictionary without Resources gets the page's Resources written into it. This
            // changes the shared font dictionary, not a copy.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = m_Page.CosDictionary[PdfNames.Resources];
            }

            var charObjectState = new PdfRenderingGraphicsState(state);

            // Each glyph is drawn with stroke color equal to the fill color, so glyph outlines
            // that are stroked use the text fill color.
            charObjectState.StrokeColor = state.FillColor;
            charObjectState.StrokeColorSpace = state.FillColorSpace;


            // One three-element array is reused for every glyph in this call.
            double[] glyphBbox = new double[3];
            for (int i = 0; i < charObjectState.ViewDirectory.Count; i++)
            {
                textRenderingMatrix = new PdfMatrix(charObjectState.InsertAction);
                textRenderingMatrix.TX = charObjectState.ViewDirectory[i].X;
                textRenderingMatrix.TY = charObjectState.ViewDirectory[i].Y;

                // The per-glyph CTM is reset from the text state's CTM each time before the glyph
                // matrix is combined in, so offsets do not build up across glyphs.
                charObjectState.CTM.UpdateFrom(state.CTM);
                charObjectState.CTM.Multiply(textRenderingMatrix);


                PdfMatrix glyphMatrix = WinFontDictionary.CheckNode;

                PdfStream glyphstream = WinFontDictionary.DetachAssistant(charObjectState.ViewDirectory[i].GlyphIndex);

                if (glyphstream != null)
                {
                    bool ret = charObjectState.FindWindow.SaveDeployment(charObjectState.ViewDirectory[i].GlyphIndex, glyphBbox);

                    // A width value of 0 is replaced by 10 so the square BBox below is not empty.
                    if (glyphBbox[2] == 0)
                        glyphBbox[2] = 10;

                    // The stream position is reset before reading so the whole glyph program is
                    // copied, even if an earlier read left it elsewhere.
                    glyphstream.Position = 0;
                    byte[] s = new byte[glyphstream.Length];
                    int rret = glyphstream.Read(s, 0, s.Length);

                    var glyphStreamForRendering = new PdfCosStream();

                    glyphStreamForRendering.Stream = s;

                    // A square BBox of plus and minus ten times glyphBbox[2]: a value of 50 gives
                    // [-500, -500, 500, 500], and a value of 0 gives [-100, -100, 100, 100] after
                    // the default above.
                    var bboxArray = new PdfCosArray();
                    bboxArray.Add(new PdfCosNumber(-glyphBbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-glyphBbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphBbox[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphBbox[2] * 10));

                    glyphStreamForRendering[PdfNames.BBox] = bboxArray;

                    var matrixArray = new PdfCosArray();

                    // The font matrix becomes the stream's Matrix, and TestTreeNode combines it
                    // with the glyph CTM.
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(glyphMatrix.TY));

                    glyphStreamForRendering[PdfNames.Matrix] = matrixArray;

                    glyphStreamForRendering[PdfNames.Resources] = charObjectState.FontDictionary[PdfNames.Resources];


                    // The text flag is true so nested drawing is marked as text.
                    TestTreeNode(glyphStreamForRendering, charObjectState, true);
                }
            }
        }

        /// <summary>
        /// Starts a transparency group. The form-space bbox stays unchanged, while a copy goes
        /// through the page geometry matrix, and both are passed to SortFile.
        /// </summary>
        private void DisableAction(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup groupInfo)
        {
            // The copy keeps the caller's bbox unchanged, since TestTreeNode goes on to use it for
            // the clip path and the nested parse.
            double[] bboxCopy = new double[bbox.Length];
            Array.Copy(bbox, bboxCopy, bbox.Length);

            SymbolLoader.UncheckDockingPane(m_GeometryMatrix, bboxCopy);

            m_PluginSettings.SortFile(bbox, bboxCopy, state, groupInfo);
        }

        /// <summary>
        /// Ends the group that DisableAction started. TestTreeNode calls it with the caller's state
        /// after the form bracket has closed.
        /// </summary>
        void ReplaceFile(PdfRenderingGraphicsState state, PdfTransparencyGroup groupInfo)
        {
            m_PluginSettings.OrderAssembly(state, groupInfo);
        }
        #endregion
    }
}
