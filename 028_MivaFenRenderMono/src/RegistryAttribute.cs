/*
 * Renders one PDF page, or a single annotation, by parsing content streams with a
 * ControlCollection and routing the parser's drawing events to a PartitionScope render target.
 * RenderPage and RenderAnnotation first build m_pageMatrix. The internal methods then copy
 * renderer settings into fields, build an image decoder context from keys in defaultResource, and
 * start parsing. RegisterControl hooks the private handlers below to each parser. Form XObjects,
 * soft masks, tiling patterns and Type 3 glyphs are parsed by new parsers wired the same way, and
 * all of them read the fields set by the most recent entry call. CancelRendering sets m_aborted
 * and stops every parser held in m_fontCacheDictionaryStack at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Imaging;
using MivaFen.Forms;

namespace MivaFen.Render.Mono
{
    internal class RegistryAttribute
    {
        /// <summary>
        /// Reused path that DrawText fills with glyph outlines; it is also handed to every nested
        /// form and pattern parser.
        /// </summary>
        private ExtensibleGraphicPath m_renderPath;
        /// <summary>
        /// True when the settings are a viewer context, ask for render threads, or the target is a
        /// MenuItemService; it is passed to every ControlCollection this class creates.
        /// </summary>
        private bool m_firstPassRendering;
        /// <summary>
        /// Render thread count from the settings, with 0 mapped to 1 before any parser is built, so
        /// parsers never receive 0.
        /// </summary>
        private int m_renderThreads;
        /// <summary>
        /// Byte buffer shared by every parser; it comes from the settings' internal context when
        /// present, else 1048576 bytes (1024 × 1024) are allocated.
        /// </summary>
        private byte[] m_renderListWorkbuffer;
        /// <summary>
        /// When true, form XObject and soft mask handling skip the
        /// ActivityDictionary.DeployDatabase bbox transforms, and ApplySoftMask sets the CTM to the
        /// mask matrix instead.
        /// </summary>
        private bool m_nextGenRendering;
        private PdfPage m_page;
        private int m_parentPageIndex;
        /// <summary>
        /// Caller-owned list; GenericError entries for swallowed exceptions are appended here.
        /// </summary>
        private List<PdfRenderingError> m_renderingErrors;
        private PdfRenderingErrorHandling m_errorHadnling;
        /// <summary>
        /// Device matrix built by RenderPage or RenderAnnotation; pattern painting, soft masks and
        /// transparency groups read it.
        /// </summary>
        private PdfMatrix m_pageMatrix;
        /// <summary>
        /// Render target for every callback handler; it is assigned before any parsing starts,
        /// because the handlers dereference it.
        /// </summary>
        private PartitionScope m_renderPageResource;
        /// <summary>
        /// Parsers that are currently parsing. Each is added just before ParseContent and removed
        /// after, so CancelRendering reaches only live ones.
        /// </summary>
        private List<ControlCollection> m_fontCacheDictionaryStack;
        private PdfImageDecoderContext m_imageDecoderContext;
        private PdfFontSubstitution m_fontSubstitution;
        private Dictionary<long, object> m_XObjectCacheDictionary;
        private PdfLayerRenderTarget m_renderOC;
        private PdfCosDictionary m_renderOCMembership;
        /// <summary>
        /// Set only by CancelRendering; it is checked between content streams, before parsing, and
        /// between annotations.
        /// </summary>
        private bool m_aborted;

        /// <summary>
        /// Keeps the page, its index and the shared error list. Heavy buffers are reused from
        /// renderSettings.InternalContext when it provides them.
        /// </summary>
        internal RegistryAttribute(PdfPage documentPage, int parentPageIndex, PdfRendererSettings renderSettings, List<PdfRenderingError> renderingErrors)
        {
            m_page = documentPage;
            m_fontCacheDictionaryStack = new List<ControlCollection>();
            m_aborted = false;
            m_nextGenRendering = false;
            m_parentPageIndex = parentPageIndex;
            m_renderingErrors = renderingErrors;
            if (renderSettings.InternalContext.RenderListWorkbuffer != null)
            {
                m_renderListWorkbuffer = renderSettings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                m_renderListWorkbuffer = new byte[1048576];
            }

            // A path supplied by the settings is reused for every page, so ResolveActivity is
            // called on it before this renderer uses it.
            if (renderSettings.InternalContext.ParsingGraphicPath != null)
            {
                m_renderPath = renderSettings.InternalContext.ParsingGraphicPath;
                m_renderPath.ResolveActivity();
            }
            else
            {
                m_renderPath = new ExtensibleGraphicPath();
            }
        }

        internal int PageIndex
        {
            get
            {
                return m_parentPageIndex;
            }
        }

        /// <summary>
        /// Builds the page-to-device matrix from the crop box, falling back to the media box, then
        /// parses the page unless rendering was already cancelled.
        /// </summary>
        internal void RenderPage(PdfTileRenderer renderer, PartitionScope pageResource, double pageHeight, double pageWidth, PdfRendererSettings renderSettings, Dictionary<string, string> defaultResource)
        {
            PdfStandardRectangle temp_rect = m_page.CropBox;
            if (temp_rect == null)
            {
                temp_rect = m_page.MediaBox;
            }
            // temp_rect is rebuilt from the BoundingBox corners; the translation below reads its
            // LLX and URY.
            BoundingBox bbox = new BoundingBox(temp_rect.LLX, temp_rect.LLY, temp_rect.URX, temp_rect.URY);
            temp_rect = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
            m_pageMatrix = new PdfMatrix();

            // Both scales stay at 1, so the scaled matrix only flips the y axis.
            double w_scale = 1;
            double h_scale = 1;
            // Together, the translate by (-LLX, -URY) and the y flip put the box's top edge at y =
            // 0. For a box 0 0 612 792, a point at y = 792 ends at 0 and a point at y = 0 ends at
            // 792. Page rotation is appended last.
            m_pageMatrix.Translate(-temp_rect.LLX, -(temp_rect.URY));
            m_pageMatrix.Multiply(PdfMatrix.ScaledMatrix(w_scale, -h_scale), true);
            m_pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)m_page.Rotation), true);

            // Either key turns on next-gen mode here. RenderPageInternal recomputes the flag from
            // the first key alone, so the second key by itself does not keep it set during
            // parsing.
            if (defaultResource.ContainsKey(PaneStack.CloneDirectory(1828)) || defaultResource.ContainsKey(PaneStack.CloneDirectory(28584)))
            {
                m_nextGenRendering = true;
                if (renderSettings.RenderingSurface != null)
                {
                    // Moves the surface bounds origin to 0,0 while keeping the current width and
                    // height.
                    renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                // With a tile renderer, its own rendering matrix replaces the hand-built one,
                // given the same box corners and rotation.
                if (renderer != null)
                {
                    m_pageMatrix = renderer.GraphicRenderer.GetRenderingMatrix(temp_rect.LLX, temp_rect.LLY, temp_rect.URX, temp_rect.URY, m_page.Rotation);
                }
            }

            // A cancel that arrives before this point skips parsing entirely, and
            // m_renderPageResource is not assigned.
            if (!m_aborted)
            {
                m_renderPageResource = pageResource;
                RenderPageInternal(pageResource, pageHeight, pageWidth, renderSettings, defaultResource);
            }
        }

        /// <summary>
        /// Renders a single annotation in its own coordinate space. Nothing is drawn unless the
        /// annotation has a Rect array; m_renderPageResource is still set either way.
        /// </summary>
        internal void RenderAnnotation(PdfAnnotation annotation, PartitionScope pageResource, double pageHeight, double pageWidth, PdfRendererSettings renderSettings, Dictionary<string, string> defaultResource, int flag)
        {
            m_renderPageResource = pageResource;
            PdfCosArray rect_array = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect_array != null)
            {
                double m_annotationHeight = 0;

                // A Rect with fewer than four entries leaves the height at 0. Otherwise the height
                // is the absolute difference of entries 3 and 1, e.g. Rect [100 200 300 250] gives
                // 50.
                if (rect_array.Length > 3)
                {
                    m_annotationHeight = Math.Abs(rect_array.GetElementAsNumber(3) - rect_array.GetElementAsNumber(1));
                }

                m_pageMatrix = new PdfMatrix();

                double w_scale = 1;
                double h_scale = 1;
                // Shifting by the annotation height and flipping puts the annotation's top at y =
                // 0; with height 50, y = 50 maps to 0 and y = 0 maps to 50.
                m_pageMatrix.Translate(0, -m_annotationHeight);
                m_pageMatrix.Multiply(PdfMatrix.ScaledMatrix(w_scale, -h_scale), true);
                m_pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)m_page.Rotation), true);

                if (defaultResource.ContainsKey(PaneStack.CloneDirectory(1828)) || defaultResource.ContainsKey(PaneStack.CloneDirectory(28584)))
                {
                    m_nextGenRendering = true;
                    if (renderSettings.RenderingSurface != null)
                    {
                        renderSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderSettings.RenderingSurface.BaseSurface.Bounds.Width, renderSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // flag is passed through as the appearance state: -1 uses the widget's own checked
                // value, 1 forces checked, and any other value forces unchecked.
                RenderAnnotationInternal(annotation, pageResource, pageHeight, pageWidth, renderSettings, defaultResource, flag);
            }
        }

        /// <summary>
        /// Sets m_aborted first so the loops and checks in the render methods stop. It then stops
        /// each parser that is mid-parse.
        /// </summary>
        internal void CancelRendering()
        {
            m_aborted = true;

            for (int i = 0; i < m_fontCacheDictionaryStack.Count; i++)
            {
                m_fontCacheDictionaryStack[i].Stop();
            }
        }

        /// <summary>
        /// Copies settings into fields, merges the page content into one stream, parses it, then
        /// draws visible annotations. Errors are rethrown or swallowed according to
        /// renderSettings.ErrorHandling.
        /// </summary>
        private void RenderPageInternal(PartitionScope pageResource, double pageHeight, double pageWidth, PdfRendererSettings renderSettings, Dictionary<string, string> defaultResource)
        {
            m_renderOC = renderSettings.LayerRenderTarget;
            m_renderOCMembership = renderSettings.SortBuilder;
            m_fontSubstitution = renderSettings.FontSubstitution;
            m_XObjectCacheDictionary = renderSettings.GlobalCache;
            // Only the first key sets next-gen mode here, overriding any value RenderPage set.
            m_nextGenRendering = defaultResource.ContainsKey(PaneStack.CloneDirectory(1828));
            m_errorHadnling = renderSettings.ErrorHandling;

            PdfStandardRectangle temp_rect = m_page.CropBox;

            if (temp_rect == null)
            {
                temp_rect = m_page.MediaBox;
            }

            // Each decoder option is on exactly when its key is present in defaultResource; the
            // values stored under the keys are not read.
            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = defaultResource.ContainsKey(PaneStack.CloneDirectory(28609));
            m_imageDecoderContext.DecodeForNextGenEngine = defaultResource.ContainsKey(PaneStack.CloneDirectory(1828));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = defaultResource.ContainsKey(PaneStack.CloneDirectory(28642));
            m_imageDecoderContext.DecodeToBgra = defaultResource.ContainsKey(PaneStack.CloneDirectory(28679));
            m_imageDecoderContext.AlignStrideTo4Bytes = defaultResource.ContainsKey(PaneStack.CloneDirectory(28704));
            m_imageDecoderContext.Force32BitImages = defaultResource.ContainsKey(PaneStack.CloneDirectory(28743));

            // Contents given as an array is concatenated into one stream wrapped in q and Q. A
            // space follows each piece so that tokens at the end of one stream and the start of
            // the next do not merge. Array elements that are not streams are skipped.
            PdfCosArray pageContents = m_page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream pageContentStream = null;

            if (pageContents != null)
            {
                pageContentStream = new PdfBlockStream();
                pageContentStream.WriteByte((byte)'q');
                pageContentStream.WriteByte((byte)'\n');

                for (int i = 0; i < pageContents.Length; i++)
                {
                    // A cancel during concatenation returns before any parsing or annotation
                    // drawing.
                    if (m_aborted)
                    {
                        return;
                    }

                    PdfCosStream currentContentStream = pageContents[i] as PdfCosStream;
                    if (currentContentStream != null)
                    {
                        currentContentStream.DecodedStream.WriteTo(pageContentStream);
                        pageContentStream.WriteByte((byte)(' '));
                    }
                }

                pageContentStream.WriteByte((byte)('Q'));
                pageContentStream.WriteByte((byte)('\n'));
                PdfPageRenderer.UncheckNode(pageContentStream, temp_rect);
            }
            else
            {
                // A single content stream is used as its DecodedStream directly, and a newline is
                // appended to it. With no Contents at all, pageContentStream stays null and only
                // the annotations are drawn.
                PdfCosStream cosPageContents = m_page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (cosPageContents != null)
                {
                    pageContentStream = cosPageContents.DecodedStream;
                    pageContentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.UncheckNode(pageContentStream, temp_rect);
                }
            }

            if (m_aborted)
            {
                return;
            }

            // Computed per call from the settings and the target's type, not kept from an earlier
            // page.
            m_firstPassRendering = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || pageResource is MenuItemService;
            m_renderThreads = renderSettings.RenderThreadCount;

            if (m_renderThreads == 0)
            {
                m_renderThreads = 1;
            }

            try
            {
                // This parser is also used below for the optional-content checks on annotations,
                // so it is created even when there is no page content.
                ControlCollection content_parser = new ControlCollection(m_XObjectCacheDictionary, m_parentPageIndex, m_renderingErrors, m_renderListWorkbuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.SortBuilder, m_firstPassRendering, m_renderThreads);

                if (pageContentStream != null)
                {
                    // Writing left the position at the end of the stream, so it is rewound before
                    // parsing.
                    pageContentStream.Position = 0;
                    content_parser.optionsInstance = m_fontSubstitution;
                    content_parser.CopyControl = m_imageDecoderContext;
                    content_parser.Context = m_page;
                    content_parser.LoadCondition = m_errorHadnling;
                    // The parser joins the stack and gets its handlers attached before
                    // ParseContent, so cancellation and drawing callbacks both work during the
                    // parse. After the parse it is unregistered and removed again.
                    m_fontCacheDictionaryStack.Add(content_parser);
                    RegisterControl(content_parser);
                    content_parser.ParseContent(pageContentStream, true, true, new HashSet<PdfCosDictionary>());
                    UnregisterControl(content_parser);
                    bool removeResult = m_fontCacheDictionaryStack.Remove(content_parser);
                }

                // The text, image and graphics switches are forced on while annotations draw. They
                // are restored afterwards, including on the abort path.
                bool RenderTextWasSet = renderSettings.RenderText;
                bool RenderImagesWasSet = renderSettings.RenderImages;
                bool RenderGraphicsWasSet = renderSettings.RenderGraphics;
                renderSettings.RenderText = true;
                renderSettings.RenderImages = true;
                renderSettings.RenderGraphics = true;

                // Annotations are drawn only when InternalContext.Data is null.
                if (renderSettings.InternalContext.Data == null)
                {
                    for (int i = 0; i < m_page.Annotations.Count; i++)
                    {
                        if (m_aborted)
                        {
                            renderSettings.RenderText = RenderTextWasSet;
                            renderSettings.RenderImages = RenderImagesWasSet;
                            renderSettings.RenderGraphics = RenderGraphicsWasSet;
                            return;
                        }

                        var renderAnnot = true;
                        // An annotation with an OC dictionary is drawn only if the parser's
                        // DisposeStore check against the layer target returns true.
                        PdfCosDictionary OCContext = m_page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (OCContext != null)
                        {
                            renderAnnot = content_parser.DisposeStore(OCContext, renderSettings.LayerRenderTarget);
                        }
                        if (renderAnnot)
                        {
                            // Widgets are skipped when their visibility is None or form fields are
                            // off. Other annotations are skipped when annotations are off or when
                            // they are Hidden or Invisible. The Hidden and Invisible flags are not
                            // checked for widgets.
                            if (m_page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                PdfFieldWidget widget = m_page.Annotations[i] as PdfFieldWidget;

                                if (widget.Visibility == PdfFieldWidgetVisibility.None)
                                {
                                    continue;
                                }
                                else if (renderSettings.RenderFormFields == false)
                                {
                                    continue;
                                }
                            }
                            else if (renderSettings.RenderAnnotations == false)
                            {
                                continue;
                            }
                            else
                            {
                                if (m_page.Annotations[i].Hidden)
                                {
                                    continue;
                                }
                                else if (m_page.Annotations[i].Invisible)
                                {
                                    continue;
                                }
                            }

                            // State -1 makes check widgets use their stored Checked value.
                            RenderAnnotation(m_page.Annotations[i], -1);
                        }
                    }

                }

                renderSettings.RenderText = RenderTextWasSet;
                renderSettings.RenderImages = RenderImagesWasSet;
                renderSettings.RenderGraphics = RenderGraphicsWasSet;

                // Called once, after the page content and all annotations have been sent to the
                // target.
                pageResource.SortBuilder();
            }
            catch (PdfInvalidPageContentException)
            {
                if (renderSettings.ErrorHandling == default(PdfRenderingErrorHandling) || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
                PdfRenderingError renderingError = new PdfRenderingError(m_parentPageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Same field setup and error policy as RenderPageInternal, but it draws one annotation's
        /// appearance instead of page content.
        /// </summary>
        internal void RenderAnnotationInternal(PdfAnnotation annotation, PartitionScope resource, double pageHeight, double pageWidth, PdfRendererSettings renderSettings, Dictionary<string, string> defaultResource, int flag)
        {
            m_renderOC = renderSettings.LayerRenderTarget;
            m_renderOCMembership = renderSettings.SortBuilder;
            m_fontSubstitution = renderSettings.FontSubstitution;
            m_XObjectCacheDictionary = renderSettings.GlobalCache;
            m_nextGenRendering = defaultResource.ContainsKey(PaneStack.CloneDirectory(1828));
            m_errorHadnling = renderSettings.ErrorHandling;

            m_imageDecoderContext = new PdfImageDecoderContext();
            m_imageDecoderContext.DecodeForRendering = defaultResource.ContainsKey(PaneStack.CloneDirectory(28609));
            m_imageDecoderContext.DecodeForNextGenEngine = defaultResource.ContainsKey(PaneStack.CloneDirectory(1828));
            m_imageDecoderContext.DecodeForNextGenNativeEngine = defaultResource.ContainsKey(PaneStack.CloneDirectory(28642));
            m_imageDecoderContext.DecodeToBgra = defaultResource.ContainsKey(PaneStack.CloneDirectory(28679));
            m_imageDecoderContext.AlignStrideTo4Bytes = defaultResource.ContainsKey(PaneStack.CloneDirectory(28704));
            m_imageDecoderContext.Force32BitImages = defaultResource.ContainsKey(PaneStack.CloneDirectory(28743));

            // Checked after the fields are filled, so a cancelled renderer still has its settings
            // copied but draws nothing.
            if (m_aborted)
            {
                return;
            }

            m_firstPassRendering = renderSettings.IsViewerContext || renderSettings.RenderThreadCount > 0 || resource is MenuItemService;
            m_renderThreads = renderSettings.RenderThreadCount;

            if (m_renderThreads == 0)
            {
                m_renderThreads = 1;
            }

            try
            {
                new ControlCollection(m_XObjectCacheDictionary, m_parentPageIndex, m_renderingErrors, m_renderListWorkbuffer, renderSettings.InternalContext.RenderingGraphicPath, renderSettings.LayerRenderTarget, renderSettings.SortBuilder, m_firstPassRendering, m_renderThreads);

                // Draws through the private overload, which builds its own parsers via
                // RenderFormXObject.
                RenderAnnotation(annotation, flag);

                resource.SortBuilder();
            }
            catch (PdfInvalidPageContentException)
            {
                if (renderSettings.ErrorHandling == default(PdfRenderingErrorHandling) || renderSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
                PdfRenderingError renderingError = new PdfRenderingError(m_parentPageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Picks the annotation's appearance stream and maps its BBox onto the annotation Rect,
        /// then renders it as a form XObject. state follows the same -1, 1 and other rule as the
        /// public overload's flag.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int state)
        {
            PdfCosStream stream = null;            
            PdfCheckWidget check = annotation as PdfCheckWidget;

            if (check != null)
            {
                PdfAnnotationAppearance form;

                // For example, state 0 gives unchecked and state 1 gives checked, whatever the
                // widget stores; -1 reads check.Checked.
                bool isChecked = (state == -1) ? check.Checked : (state == 1);

                if (isChecked)
                {
                    form = check.CheckedStateNormalAppearance;
                }
                else
                {
                    form = check.UncheckedStateNormalAppearance;
                }
                
                if (form != null)
                {
                    stream = form.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations other than check widgets get a generated appearance, and only when
            // their visual rectangle has a positive width and height. Check widgets without the
            // chosen appearance draw nothing.
            if (stream == null && check == null)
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
                PdfCosArray rect_array = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rect_array != null)
                {
                    double rx, ry, rw, rh;
                    NormalizeRect(rect_array, out rx, out ry, out rw, out rh);
                    // NormalizeRect returns corners, so width and height are corner differences.
                    double width = rw - rx;
                    double height = rh - ry;

                    PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;

                    // A zero-sized Rect, a Rect of 65535 or more on either side, or a missing BBox
                    // skips drawing.
                    if (bboxArray != null && width != 0 && height != 0 && width < 65535 && height < 65535)
                    {
                        double[] bbox = new double[4];
                        NormalizeRect(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;

                        PdfMatrix formMatrix = matrixArray != null ? ActivityDictionary.Register(matrixArray) : new PdfMatrix();

                        // bbox is passed to ActivityDictionary.DeployDatabase together with the
                        // form matrix before the scales are computed, so the scales use whatever
                        // bbox holds after that call.
                        ActivityDictionary.DeployDatabase(formMatrix, bbox);

                        // The scales stretch the BBox to fill the Rect. For Rect [100 200 300 250]
                        // and BBox [0 0 100 25], width 200 / 100 gives scaleX 2 and height 50 / 25
                        // gives scaleY 2. A BBox of zero width or height gives a scale of 0.
                        double scaleX = (bbox[2] == bbox[0]) ? 0 : width / (bbox[2] - bbox[0]);
                        double scaleY = (bbox[3] == bbox[1]) ? 0 : height / (bbox[3] - bbox[1]);

                        // By default the translation only cancels the BBox origin, placing the
                        // appearance at 0,0. That matches the annotation-local matrix built by the
                        // public RenderAnnotation.
                        double transX = -(bbox[0] * scaleX);
                        double transY = -(bbox[1] * scaleY);

                        // With state -1 (page rendering), the appearance is also moved to the
                        // Rect's lower-left corner; in the example above transX = 100 and transY =
                        // 200.
                        if (state == -1)
                        {
                            transX = rx - bbox[0] * scaleX;
                            transY = ry - bbox[1] * scaleY;
                        }

                        PdfRenderingGraphicsState initState = new PdfRenderingGraphicsState();
                        initState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, transX, transY);

                        RenderFormXObject(stream, initState, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads four numbers and swaps them so that rx &lt;= rw and ry &lt;= rh. For example, [300
        /// 250 100 200] becomes rx 100, ry 200, rw 300, rh 250. The outputs are corners, not sizes.
        /// </summary>
        private void NormalizeRect(PdfCosArray rect, out double rx, out double ry, out double rw, out double rh)
        {
            rx = rect.GetElementAsNumber(0);
            ry = rect.GetElementAsNumber(1);
            rw = rect.GetElementAsNumber(2);
            rh = rect.GetElementAsNumber(3);

            if (rw < rx)
            {
                double t = rw;
                rw = rx;
                rx = t;
            }

            if (rh < ry)
            {
                double t = rh;
                rh = ry;
                ry = t;
            }
        }

        /// <summary>
        /// Attaches all fourteen drawing handlers to a parser's events. Every parser this class
        /// creates is registered this way, so nested content reaches the same target.
        /// </summary>
        private void RegisterControl(ControlCollection control)
        {
            control.firstColor += new PaneAttribute(SaveGraphicsState);
            control.previousGenerator += new DeviceOptions(RestoreGraphicsState);
            control.queryCache += new OutlineProvider(UpdateGraphicsState);
            control.parentLine += new Directory(StrokePath);
            control.firstLog += new ConditionLayout(FillPath);
            control.rootAddress += new FunctionLayout(FillStrokePath);
            control.addressAvailable += new ProcessService(ClipPath);
            control.generator += new TeltanexLoader(FillShading);
            control.lastCancel += new ControlTable(ApplySoftMask);
            control.cancelEnabled += new DeploymentProvider(RenderImage);
            control.parentSession += new DeploymentProvider(RenderImageMask);
            control.sessionCollection += new PathResolver(RenderFormXObject);
            control.syncObjectCollection += new OptionsProvider(SetupTilingPattern);
            control.managerSet += new ToolboxProvider(DrawText);
        }

        /// <summary>
        /// Removal works because C# delegates built from the same instance method on the same
        /// object compare equal, even though new delegate objects are created here.
        /// </summary>
        private void UnregisterControl(ControlCollection control)
        {
            control.firstColor -= new PaneAttribute(SaveGraphicsState);
            control.previousGenerator -= new DeviceOptions(RestoreGraphicsState);
            control.queryCache -= new OutlineProvider(UpdateGraphicsState);
            control.parentLine -= new Directory(StrokePath);
            control.firstLog -= new ConditionLayout(FillPath);
            control.rootAddress -= new FunctionLayout(FillStrokePath);
            control.addressAvailable -= new ProcessService(ClipPath);
            control.generator -= new TeltanexLoader(FillShading);
            control.lastCancel -= new ControlTable(ApplySoftMask);
            control.cancelEnabled -= new DeploymentProvider(RenderImage);
            control.parentSession -= new DeploymentProvider(RenderImageMask);
            control.sessionCollection -= new PathResolver(RenderFormXObject);
            control.syncObjectCollection -= new OptionsProvider(SetupTilingPattern);
            control.managerSet -= new ToolboxProvider(DrawText);
        }

        /// <summary>
        /// Also called directly by RenderFormXObject, always paired with RestoreGraphicsState
        /// around the nested parse.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.DisconnectFile(graphicsState);
        }

        private void RestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.DisposeMethod(graphicsState);
        }

        private void UpdateGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.SelectTreeNode(graphicsState);
        }

        /// <summary>
        /// Nothing is stroked when no stroke color space is set. A pattern stroke is bracketed by
        /// the same target calls that SaveGraphicsState and RestoreGraphicsState make. ClipDepth is
        /// decremented before the restore. A shading pattern is drawn with ResolveActivity and a
        /// tiling pattern with ExitActivity using m_pageMatrix.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, bool isStroke)
        {
            if (graphicsState.StrokeColorSpace != null)
            {
                if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.StrokePattern != null)
                {
                    if (graphicsState.StrokePattern.Shading != null)
                    {
                        m_renderPageResource.DisconnectFile(graphicsState);
                        m_renderPageResource.ReplaceGroup(graphicPath, graphicsState);
                        m_renderPageResource.ResolveActivity(graphicsState.StrokePattern.Shading, graphicsState, false, true);
                        graphicsState.ClipDepth--;
                        m_renderPageResource.DisposeMethod(graphicsState);
                    }
                    else
                    {
                        m_renderPageResource.DisconnectFile(graphicsState);
                        m_renderPageResource.ReplaceGroup(graphicPath, graphicsState);
                        m_renderPageResource.ExitActivity(graphicPath, graphicsState, m_pageMatrix, true);
                        graphicsState.ClipDepth--;
                        m_renderPageResource.DisposeMethod(graphicsState);
                    }
                }
                else
                {
                    // Reached for plain colour and for a Pattern colour space whose StrokePattern
                    // is null.
                    m_renderPageResource.UncheckNode(graphicPath, graphicsState, isStroke);
                }
            }
        }

        /// <summary>
        /// Same structure as StrokePath, but it uses the fill side of the graphics state and
        /// CloneTextFile with the fill mode.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isStroke)
        {
            if (graphicsState.FillColorSpace != null)
            {
                if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.FillPattern != null)
                {
                    // fill path with pattern
                    if (graphicsState.FillPattern.Shading != null)
                    {
                        m_renderPageResource.DisconnectFile(graphicsState);
                        m_renderPageResource.CloneTextFile(graphicPath, graphicsState, fillMode, isStroke);
                        m_renderPageResource.ResolveActivity(graphicsState.FillPattern.Shading, graphicsState, isStroke, false);
                        graphicsState.ClipDepth--;
                        m_renderPageResource.DisposeMethod(graphicsState);
                    }
                    else
                    {
                        m_renderPageResource.DisconnectFile(graphicsState);
                        m_renderPageResource.CloneTextFile(graphicPath, graphicsState, fillMode, isStroke);
                        m_renderPageResource.ExitActivity(graphicPath, graphicsState, m_pageMatrix, isStroke);
                        graphicsState.ClipDepth--;
                        m_renderPageResource.DisposeMethod(graphicsState);
                    }
                }
                else
                {
                    // Reached for plain colour and for a Pattern colour space whose FillPattern is
                    // null.
                    m_renderPageResource.DeleteNode(graphicPath, graphicsState, fillMode, isStroke);
                }
            }
        }

        /// <summary>
        /// Fills first so that the stroke is painted over the fill.
        /// </summary>
        private void FillStrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isStroke)
        {
            FillPath(graphicPath, graphicsState, fillMode, isStroke);
            double mitterLimit = graphicsState.MiterLimit;

            // A zero line width sets MiterLimit to 0 for the stroke only. The original value is
            // restored right after, so later operators see it unchanged.
            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = 0;
            }

            StrokePath(graphicPath, graphicsState, isStroke);

            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = mitterLimit;
            }
        }

        /// <summary>
        /// DisconnectFile is called on the path before it is handed to the target, so any effect of
        /// that call applies to the caller's path object. DrawText passes the shared m_renderPath
        /// here.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isStroke)
        {
            graphicPath.DisconnectFile();
            m_renderPageResource.CloneTextFile(graphicPath, graphicsState, fillMode, isStroke);
        }

        private void FillShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.ResolveActivity(shading, graphicsState, true, false);
        }

        private void RenderImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.UncheckGroup(image, graphicsState);
        }

        private void RenderImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.FindPlugin(image, graphicsState);
        }

        /// <summary>
        /// Renders a form stream with the CTM combined with the form's Matrix, clipped to its BBox,
        /// through a new parser. resources holds the forms on the current nesting chain, so a form
        /// that draws itself again returns at once. The form is removed on exit, so the same form
        /// can still be drawn again at a sibling position.
        /// </summary>
        private void RenderFormXObject(PdfCosStream stream, PdfRenderingGraphicsState graphicsState, bool flag, HashSet<PdfCosDictionary> resources)
        {
            if (resources.Contains(stream))
                return;
            resources.Add(stream);

            PdfMatrix previous = new PdfMatrix(graphicsState.CTM);
            PdfFormXObject xobject = new PdfFormXObject(stream);

            PdfMatrix xobjectMatrix = xobject.Matrix;

            if (xobjectMatrix != null)
            {
                // The combined matrix is built on a copy, so the caller's CTM is left unchanged.
                previous.Multiply(xobjectMatrix, false);
            }

            // The nested parser works on a copy of the caller's state, so changes inside the form
            // do not leak out.
            PdfRenderingGraphicsState renderingNode = new PdfRenderingGraphicsState(graphicsState);
            renderingNode.HideQueue = true;
            renderingNode.CTM = previous;
            renderingNode.SplitSymbol = PaneStack.CloneDirectory(28776);

            PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                double[] bbox = SolutionHelper.CloneDirectory(bboxArray);

                // A BBox of exactly 32768 32768 -32768 -32768 draws nothing and returns at this
                // point.
                if (bbox[0] == 32768d && bbox[1] == 32768d && bbox[2] == -32768d && bbox[3] == -32768d)
                    return;

                if (bbox.Length >= 4)
                {
                    ExtensibleGraphicPath bboxPath = new AspectDictionary(bbox);

                    // Outside next-gen mode, a non-Normal blend mode or a soft mask passes the
                    // matrix and bbox to ActivityDictionary.DeployDatabase before the bbox is used
                    // below.
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.DisconnectToolbar != null)
                    {
                        if (m_nextGenRendering == false)
                        {
                            ActivityDictionary.DeployDatabase(previous, bbox);
                        }
                    }

                    PdfTransparencyGroup xobjectTransparencyGroup = xobject.TransparencyGroup as PdfTransparencyGroup;

                    // A transparency group is opened before the graphics state is saved and closed
                    // after it is restored, so the group encloses the whole save, clip, parse and
                    // restore sequence.
                    if (xobjectTransparencyGroup != null)
                    {
                        // With Normal blend mode this passes the bbox to DeployDatabase here, so
                        // in the non-Normal or soft-mask case the same call has already run above.
                        if (graphicsState.BlendMode == PdfBlendMode.Normal && m_nextGenRendering == false)
                        {
                            ActivityDictionary.DeployDatabase(previous, bbox);
                        }

                        BeginTransparencyGroup(bbox, renderingNode, xobjectTransparencyGroup);
                    }

                    SaveGraphicsState(renderingNode);

                    // The BBox path becomes the clip inside the saved state, and
                    // RestoreGraphicsState removes it again.
                    ClipPath(bboxPath, renderingNode, PdfFillMode.Winding, false);

                    ControlCollection content_parser = new ControlCollection(renderingNode, m_XObjectCacheDictionary, m_parentPageIndex, m_renderingErrors, m_renderListWorkbuffer, m_renderPath, m_renderOC, m_renderOCMembership, m_firstPassRendering, m_renderThreads);
                    content_parser.LoadCondition = m_errorHadnling;
                    content_parser.optionsInstance = m_fontSubstitution;
                    content_parser.Context = new PdfFormXObject(stream);
                    content_parser.CopyControl = m_imageDecoderContext;

                    m_fontCacheDictionaryStack.Add(content_parser);
                    RegisterControl(content_parser);

                    // Only invalid page content is caught here, under the same rule as the page.
                    // Other exceptions propagate to the catch blocks of the method that started
                    // rendering.
                    try
                    {
                        content_parser.ParseContent(stream.DecodedStream, true, false, resources);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (m_errorHadnling == default(PdfRenderingErrorHandling) || m_errorHadnling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing runs before the handlers are detached, so any callbacks it
                    // raises are still delivered.
                    content_parser.HandleEndParsing();
                    UnregisterControl(content_parser);
                    bool removeResult = m_fontCacheDictionaryStack.Remove(content_parser);

                    RestoreGraphicsState(renderingNode);

                    if (xobjectTransparencyGroup != null)
                    {
                        EndTransparencyGroup(graphicsState, xobjectTransparencyGroup);
                    }
                }
            }

            resources.Remove(stream);
        }

        /// <summary>
        /// When the state has a soft mask, its bounds go to the target, the mask form is rendered
        /// in a neutral state, and the target then receives TestAction. ListBuilder is called in
        /// every case.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.DisconnectToolbar != null)
            {
                double[] maskBBox = SolutionHelper.CloneDirectory(graphicsState.DisconnectToolbar.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                PdfMatrix maskMatrix = new PdfMatrix(graphicsState.CTM);

                PdfMatrix current = graphicsState.CTM;

                if (graphicsState.DisconnectToolbar.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(graphicsState.DisconnectToolbar.Mask.Matrix, false);
                }

                // Outside next-gen mode the mask bbox is passed to DeployDatabase with the mask
                // matrix and then with m_pageMatrix. In next-gen mode the CTM is set to the mask
                // matrix instead and put back after CloneReference.
                if (m_nextGenRendering == false)
                {
                    ActivityDictionary.DeployDatabase(maskMatrix, maskBBox);
                    ActivityDictionary.DeployDatabase(m_pageMatrix, maskBBox);
                }
                else
                {
                    graphicsState.CTM = maskMatrix;
                }


                m_renderPageResource.CloneReference(maskBBox, graphicsState);
                graphicsState.CTM = current;


                // The mask is drawn with no soft mask, Normal blend and full alpha, so
                // RenderFormXObject neither repeats the mask nor applies the blend or alpha of the
                // masked content.
                PdfRenderingGraphicsState maskGState = new PdfRenderingGraphicsState(graphicsState);
                maskGState.DisconnectToolbar = null;
                maskGState.BlendMode = PdfBlendMode.Normal;
                maskGState.FillAlpha = 1;
                maskGState.StrokeAlpha = 1;

                // The mask's transparency group is detached while its content renders and
                // reattached afterwards.
                PdfGroupXObject group = graphicsState.DisconnectToolbar.Mask.TransparencyGroup;
                graphicsState.DisconnectToolbar.Mask.TransparencyGroup = null;

                RenderFormXObject(graphicsState.DisconnectToolbar.Mask.CosDictionary as PdfCosStream, maskGState, false, new HashSet<PdfCosDictionary>());

                graphicsState.DisconnectToolbar.Mask.TransparencyGroup = group;


                m_renderPageResource.TestAction(graphicsState);
            }

            m_renderPageResource.ListBuilder(graphicsState);
        }

        private void BeginPattern(GraphicPattern template, PdfRenderingGraphicsState graphicsState)
        {
            m_renderPageResource.DisableDevice(template, graphicsState);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            m_renderPageResource.NavigateLine(pattern);
        }

        /// <summary>
        /// Only PatternType 1 (the default when the key is missing) is handled; other types change
        /// nothing. The pattern's content is parsed into the target between BeginPattern and
        /// EndPattern, and the result is stored as the stroke or fill pattern. Uncolored patterns
        /// also get an opaque ARGB colour.
        /// </summary>
        private void SetupTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool isStroke, HashSet<PdfCosDictionary> resources)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) == 1)
            {
                PdfTilingPattern tilingPattern;
                // PaintType defaults to 1 (colored); any other value builds an uncolored pattern.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                if (paintType == 1) // colored pattern
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else // uncolored
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                GraphicPattern pattern = new GraphicPattern();
                // A missing XStep or YStep becomes 0, and a missing Matrix stays the identity.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] matrix = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    matrix = SolutionHelper.CloneDirectory(matrixArray);
                }

                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                // The pattern content starts from a fresh state whose CTM is the pattern matrix
                // alone, not the CTM of the page content.
                PdfRenderingGraphicsState renderingNode = new PdfRenderingGraphicsState();
                renderingNode.CTM = new PdfMatrix(pattern.Matrix);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;

                // Without a BBox of at least four numbers the content is not parsed, but the
                // pattern object is still assigned below.
                if (bboxArray != null)
                {
                    double[] bbox = SolutionHelper.CloneDirectory(bboxArray);

                    if (bbox.Length >= 4)
                    {
                        pattern.Bbox = bbox;
                        BeginPattern(pattern, renderingNode);

                        // Pattern content is parsed with PdfLayerRenderTarget.AllContent instead
                        // of the configured layer target.
                        ControlCollection content_parser = new ControlCollection(renderingNode, m_XObjectCacheDictionary, m_parentPageIndex, m_renderingErrors, m_renderListWorkbuffer, m_renderPath, PdfLayerRenderTarget.AllContent, m_renderOCMembership, m_firstPassRendering, m_renderThreads);
                        content_parser.Context = tilingPattern.PatternContainer;
                        content_parser.CopyControl = m_imageDecoderContext;
                        content_parser.LoadCondition = m_errorHadnling;
                        RegisterControl(content_parser);
                        content_parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, resources);
                        UnregisterControl(content_parser);

                        EndPattern(pattern);
                    }
                }

                double[] color;
                PdfPatternColorSpace patternColorSpace;

                if (isStroke)
                {
                    color = graphicsState.StrokeColor;
                    graphicsState.StrokePattern = pattern;
                    patternColorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = graphicsState.FillColor;
                    graphicsState.FillPattern = pattern;
                    patternColorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
                }

                // The base colour space is read from the second entry of the pattern colour space
                // array. Only the three matched names produce a colour, and any other name leaves
                // ArgbFill unset.
                if (paintType == 2) // uncolored pattern, convert color to base color space and store argb value
                {
                    PdfColorSpace underlyingColorSpace = null;
                    PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
                    if (colorSpaceArray != null)
                    {
                        if (colorSpaceArray.Length > 1)
                        {
                            if (colorSpaceArray[1] is PdfCosName)
                            {
                                string name = (colorSpaceArray[1] as PdfCosName).Value;
                                if (name == PaneStack.CloneDirectory(811))
                                {
                                    underlyingColorSpace = PdfRgbColorSpace.Instance;
                                }
                                else if (name == PaneStack.CloneDirectory(832))
                                {
                                    underlyingColorSpace = PdfCmykColorSpace.Instance;
                                }
                                else if (name == PaneStack.CloneDirectory(855))
                                {
                                    underlyingColorSpace = PdfGrayColorSpace.Instance;
                                }

                                if (underlyingColorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    underlyingColorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // -16777216 is 0xFF000000, which gives alpha 255. For example,
                                    // rgb 255, 0, 0 gives 0xFFFF0000.
                                    pattern.ArgbFill = (-16777216) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text whose font matches FormFactory.nodeID is drawn through DrawType3Text. Other text
        /// builds all glyph outlines into m_renderPath and paints them according to the text
        /// rendering mode.
        /// </summary>
        private void DrawText(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.InsertEmulator.ClearServer.DisposeMethod.TestDirectory == FormFactory.nodeID)
            {
                DrawType3Text(graphicsState);
            }
            else
            {
                PdfMatrix offsetMatrix = null;

                m_renderPath.ReplaceGroup();
                int numberOfPoints = 0;

                for (int i = 0; i < graphicsState.UnregisterSymbol.Count; i++)
                {
                    // Each glyph uses the text matrix with its translation replaced by that
                    // glyph's X and Y position.
                    offsetMatrix = new PdfMatrix(graphicsState.ResolveToolbox);
                    offsetMatrix.TX = graphicsState.UnregisterSymbol[i].X;
                    offsetMatrix.TY = graphicsState.UnregisterSymbol[i].Y;

                    if (graphicsState.UnregisterSymbol[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < graphicsState.UnregisterSymbol[i].VectorGlyph.CloneDirectory.Count; j++)
                        {
                            m_renderPath.ExitActivity(offsetMatrix.TX, offsetMatrix.TY);
                            // The point count is recorded before each outline piece is added and
                            // passed with the offset matrix to SelectTreeNode.
                            numberOfPoints = m_renderPath.PointsCount;
                            m_renderPath.ListPage(graphicsState.UnregisterSymbol[i].VectorGlyph.CloneDirectory[j]);
                            m_renderPath.SelectTreeNode(offsetMatrix, numberOfPoints);
                            m_renderPath.DisconnectFile();
                        }
                    }
                }

                m_renderPath.FindPlugin();

                // In any mode other than Clip, a pending text clip path is applied before painting
                // and then cleared.
                if (graphicsState.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (graphicsState.ChangeComponent != null)
                    {
                        ClipPath(graphicsState.ChangeComponent, graphicsState, PdfFillMode.Winding, false);
                        graphicsState.ChangeComponent = null;
                    }
                }

                // An empty path paints nothing, and in Clip mode it adds nothing to the pending
                // clip.
                if (m_renderPath.PointsCount > 0)
                {
                    switch (graphicsState.TextRenderingMode)
                    {
                        case PdfTextRenderingMode.Fill:
                            FillPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            break;

                        case PdfTextRenderingMode.Stroke:
                            StrokePath(m_renderPath, graphicsState, true);
                            break;

                        case PdfTextRenderingMode.FillStroke:
                            FillPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            StrokePath(m_renderPath, graphicsState, true);
                            break;

                        case PdfTextRenderingMode.FillClip:
                            FillPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            ClipPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            break;

                        case PdfTextRenderingMode.StrokeClip:
                            StrokePath(m_renderPath, graphicsState, true);
                            ClipPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            break;

                        case PdfTextRenderingMode.FillStrokeClip:
                            FillPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            StrokePath(m_renderPath, graphicsState, true);
                            ClipPath(m_renderPath, graphicsState, PdfFillMode.Winding, true);
                            break;

                        // Clip mode only collects the glyph outlines into ChangeComponent. The
                        // clip is applied by a later DrawText call in a non-Clip mode.
                        case PdfTextRenderingMode.Clip:
                            if (graphicsState.ChangeComponent != null)
                            {
                                graphicsState.ChangeComponent.ListPage(m_renderPath);
                            }
                            else
                            {
                                graphicsState.ChangeComponent = new ExtensibleGraphicPath(m_renderPath);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Renders each Type 3 glyph as a temporary form XObject. The form uses the font matrix as
        /// its Matrix, a square BBox sized from the glyph data, and the font's resources.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState graphicsState)
        {
            PdfMatrix offsetMatrix = null;

            FunctionProvider glyphOutlineProvider = graphicsState.InsertEmulator.ClearServer.DisposeMethod as FunctionProvider;
            // A Type 3 font without Resources gets the page's Resources written into its font
            // dictionary.
            if (graphicsState.FontDictionary[PdfNames.Resources] == null)
            {
                graphicsState.FontDictionary[PdfNames.Resources] = m_page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState renderingNode = new PdfRenderingGraphicsState(graphicsState);
            // Glyphs that stroke draw in the fill colour, because the stroke colour and colour
            // space are copied from the fill side.
            renderingNode.StrokeColor = graphicsState.FillColor;
            renderingNode.StrokeColorSpace = graphicsState.FillColorSpace;

            double[] glyph_bbox = new double[3];

            for (int i = 0; i < renderingNode.UnregisterSymbol.Count; i++)
            {
                offsetMatrix = new PdfMatrix(renderingNode.ResolveToolbox);
                offsetMatrix.TX = renderingNode.UnregisterSymbol[i].X;
                offsetMatrix.TY = renderingNode.UnregisterSymbol[i].Y;
                // The CTM is reset from the caller's CTM for each glyph before the offset is
                // applied, so offsets do not add up from one glyph to the next.
                renderingNode.CTM.UpdateFrom(graphicsState.CTM);
                renderingNode.CTM.Multiply(offsetMatrix);
                // get the glyph
                PdfMatrix glyphMatrix = glyphOutlineProvider.DisposePlugin;
                PdfStream glyphStream = glyphOutlineProvider.ToggleFunction(renderingNode.UnregisterSymbol[i].GlyphIndex);

                if (glyphStream != null)
                {
                    bool GlyphExists = renderingNode.InsertEmulator.ResolveEmulator(renderingNode.UnregisterSymbol[i].GlyphIndex, glyph_bbox);

                    // A glyph_bbox[2] of 0 becomes 10, so the BBox below is never empty.
                    if (glyph_bbox[2] == 0)
                    {
                        // set glyph bbox width to some non-zero value
                        glyph_bbox[2] = 10;
                    }

                    glyphStream.Position = 0;
                    byte[] glyphBytes = new byte[glyphStream.Length];
                    int count = glyphStream.Read(glyphBytes, 0, glyphBytes.Length);

                    PdfCosStream tempStream = new PdfCosStream();
                    tempStream.Stream = glyphBytes;

                    PdfCosArray array = new PdfCosArray();
                    // The BBox is ±10 times glyph_bbox[2]. A value of 10 gives [-100 -100 100
                    // 100], and 0.5 gives [-5 -5 5 5].
                    array.Add(new PdfCosNumber(-glyph_bbox[2] * 10));
                    array.Add(new PdfCosNumber(-glyph_bbox[2] * 10));
                    array.Add(new PdfCosNumber(glyph_bbox[2] * 10));
                    array.Add(new PdfCosNumber(glyph_bbox[2] * 10));
                    tempStream[PdfNames.BBox] = array;

                    PdfCosArray glyphMatrixArray = new PdfCosArray();
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.M11));
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.M12));
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.M21));
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.M22));
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.TX));
                    glyphMatrixArray.Add(new PdfCosNumber(glyphMatrix.TY));
                    tempStream[PdfNames.Matrix] = glyphMatrixArray;
                    tempStream[PdfNames.Resources] = renderingNode.FontDictionary[PdfNames.Resources];

                    // A new resources set is used for each glyph, so the nesting check does not
                    // carry over between glyphs.
                    RenderFormXObject(tempStream, renderingNode, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// The bbox is copied so that the caller's array stays untouched. The target receives both
        /// the original bbox and the copy after DeployDatabase with m_pageMatrix.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transGroup)
        {
            double[] adjusted_bbox = new double[bbox.Length];
            Array.Copy(bbox, adjusted_bbox, bbox.Length);
            ActivityDictionary.DeployDatabase(m_pageMatrix, adjusted_bbox);
            m_renderPageResource.NavigatePage(bbox, adjusted_bbox, graphicsState, transGroup);
        }

        private void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            m_renderPageResource.CleanSolution(graphicsState, transparencyGroup);
        }

    }
}
