/*
 * Draws a PDF page, or one annotation appearance, onto a Memory surface by parsing content streams
 * with QueueDictionary parsers whose events are wired to this class's handlers. Start builds the
 * page matrix m_Matrix and hands off to StartRendering, which joins the page's content streams
 * into one stream, parses it and then draws each visible annotation and form field. Form XObjects,
 * tiling patterns, soft masks and glyphs defined by content streams are parsed by nested
 * QueueDictionary instances subscribed to the same handlers, so all drawing reaches the single
 * m_MotherComponent. ClosePage sets m_RenderFinished, which the loops check, and stops every
 * registered parser.
 */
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

namespace SeldaZo
{
    /// <summary>
    /// Represents PDF Document Wpf Page Content renderer.
    /// </summary>
    internal class ComponentCollection
    {
        /// <summary>
        /// The empty model cache.
        /// </summary>
        private ExtensibleGraphicPath m_EmptyModelCache;

        /// <summary>
        /// True when the settings report a viewer context, when RenderThreadCount is above zero, or
        /// when the surface is a MemoryType; handed to every QueueDictionary created here.
        /// </summary>
        private bool m_HighDPI;

        /// <summary>
        /// Thread count given to each QueueDictionary; taken from RenderThreadCount, with 0
        /// replaced by 1.
        /// </summary>
        private int m_MaxDegreeOfParallelism;

        /// <summary>
        /// Byte buffer shared by all QueueDictionary instances of this renderer: the one in the
        /// settings' InternalContext when present, otherwise a newly allocated array.
        /// </summary>
        private byte[] m_RenderListWorkbufferHandle;

        /// <summary>
        /// Set when the rendering options hold the ShowStub(3650) key; when true, form and
        /// soft-mask code skips the PackageSet.SortImage calls on box values, and soft masks set
        /// the CTM instead.
        /// </summary>
        private bool m_HighDpiSet;

        /// <summary>
        /// Page whose crop box (or media box when that is null), rotation, contents, resources and
        /// annotations are read.
        /// </summary>
        private PdfPage m_Page;

        /// <summary>
        /// Background colour from the constructor, passed unchanged to each QueueDictionary and to
        /// every PdfRenderingError created here.
        /// </summary>
        private int m_BackColor;

        /// <summary>
        /// Caller-owned list; errors swallowed by the catch-all handlers are appended to it, and
        /// the same list is passed to every QueueDictionary.
        /// </summary>
        private List<PdfRenderingError> m_renderingErrors;

        /// <summary>
        /// Copied from the settings in StartRendering or the public ProcessRenderAnnotation;
        /// decides whether a content error inside a form is rethrown, and is given to nested
        /// parsers.
        /// </summary>
        private PdfRenderingErrorHandling m_ErrorHandling;

        /// <summary>
        /// Page-to-device matrix built by either Start overload; used for tiling-pattern draws and
        /// to map soft-mask and transparency-group boxes into device space.
        /// </summary>
        private PdfMatrix m_Matrix;

        /// <summary>
        /// Drawing surface that receives every draw, clip and state call; it is set by the Start
        /// overloads before any parsing, and every event handler draws through it.
        /// </summary>
        private Memory m_MotherComponent;

        /// <summary>
        /// Parsers currently running, nested ones included; each is added before its parse and
        /// removed after, so ClosePage can stop whichever are active.
        /// </summary>
        private List<QueueDictionary> QueueDictionaries;

        /// <summary>
        /// Image decoding options, rebuilt from the rendering keys on every StartRendering or
        /// ProcessRenderAnnotation call and given to the parsers.
        /// </summary>
        private PdfImageDecoderContext m_DecoderContext;

        /// <summary>
        /// Font substitution taken from the settings and set on the page parser and on form
        /// parsers.
        /// </summary>
        private PdfFontSubstitution m_FontCache;

        /// <summary>
        /// Cache taken from the settings and passed to each parser's constructor.
        /// </summary>
        private Dictionary<long, object> m_GlobalCache;

        /// <summary>
        /// Layer target from the settings, used for nested form parsers; tiling patterns use
        /// PdfLayerRenderTarget.AllContent instead.
        /// </summary>
        private PdfLayerRenderTarget m_LayerRenderTarget;

        /// <summary>
        /// Optional-content visibility dictionary (settings.SelectVector) given to every nested
        /// form and pattern parser.
        /// </summary>
        private PdfCosDictionary m_OptionalContentGroupVisibilityStates;

        /// <summary>
        /// Set only by ClosePage; checked before each content stream and each annotation so
        /// rendering stops early, and Start skips rendering once it is set.
        /// </summary>
        private bool m_RenderFinished;

        /// <summary>
        /// Initializes a new instance of the ComponentCollection class.
        /// </summary>
        internal ComponentCollection(PdfPage page, int backgroundColor, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
        {
            // The constructor only stores inputs and picks buffers; m_Matrix, m_MotherComponent
            // and the settings-derived fields stay unset until a Start overload runs.
            m_Page = page;
            QueueDictionaries = new List<QueueDictionary>();
            m_RenderFinished = false;
            m_HighDpiSet = false;
            m_BackColor = backgroundColor;
            m_renderingErrors = renderingErrors;

            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                m_RenderListWorkbufferHandle = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // Fallback buffer of 1024 × 1024 = 1,048,576 bytes, used only when the internal
                // context supplies none.
                m_RenderListWorkbufferHandle = new byte[1024 * 1024];
            }

            // A parsing path from the internal context is reused after ResolveProject is called on
            // it; otherwise a new empty path becomes m_EmptyModelCache, the path DrawText rebuilds
            // for each text draw.
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                m_EmptyModelCache = settings.InternalContext.ParsingGraphicPath;
                m_EmptyModelCache.ResolveProject();
            }
            else
            {
                m_EmptyModelCache = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Gets page back color.
        /// </summary>
        internal int BackColor
        {
            get
            {
                return m_BackColor;
            }
        }

        /// <summary>
        /// Start content render.
        /// </summary>
        /// <param name="drawing">The Drawing.</param>
        internal void Start(PdfTileRenderer drawing, Memory values, double top, double bottom, PdfRendererSettings rendererSettings, Dictionary<string, string> group)
        {
            // Falls back to the media box when the page has no crop box; the chosen box sets the
            // origin used by m_Matrix.
            PdfStandardRectangle cropBox = m_Page.CropBox;

            if (cropBox == null)
            {
                cropBox = m_Page.MediaBox;
            }

            BoundingBox trimBox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
            cropBox = new PdfStandardRectangle(trimBox.X1, trimBox.Y1, trimBox.X2, trimBox.Y2);
            // m_Matrix combines a translation that moves the box corner (LLX, URY) to the origin,
            // a Y flip and the page rotation; for a crop box (0, 0, 612, 792) the translation is
            // (0, -792).
            m_Matrix = new PdfMatrix();

            // Both factors are 1, so the scale step only flips the Y axis.
            double translateX = 1.0;
            double translateY = 1.0;

            m_Matrix.Translate(-cropBox.LLX, -cropBox.URY);
            m_Matrix.Multiply(PdfMatrix.ScaledMatrix(translateX, -translateY), true);
            m_Matrix.Multiply(PdfMatrix.RotatedMatrix(m_Page.Rotation), true);

            // If the high DPI is set.
            if (group.ContainsKey(ConditionSet.ShowStub(3650)) ||
                group.ContainsKey(ConditionSet.ShowStub(30406)))
            {
                // Either rendering key turns on the high-DPI path here; StartRendering later
                // recomputes m_HighDpiSet from the ShowStub(3650) key alone.
                m_HighDpiSet = true;

                if (rendererSettings.RenderingSurface != null)
                {
                    // The surface's base bounds are moved to origin (0, 0) keeping their width and
                    // height, so any previous X/Y offset is dropped.
                    rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (drawing != null)
                {
                    // With a tile renderer present, its GraphicRenderer supplies the whole matrix
                    // from the box and rotation, replacing the one built above.
                    m_Matrix = drawing.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, m_Page.Rotation);
                }
            }

            // Once ClosePage has run the matrix is still rebuilt but nothing is drawn;
            // m_MotherComponent is assigned before StartRendering because the event handlers draw
            // through it.
            if (!m_RenderFinished)
            {
                m_MotherComponent = values;
                this.StartRendering(values, top, bottom, rendererSettings, group);
            }
        }

        /// <summary>
        /// Renders a PDF annotation.
        /// </summary>
        internal void Start(PdfAnnotation annotation, Memory picassoComponent, double height, double width, PdfRendererSettings rendererSettings, Dictionary<string, string> group, int pageIndex)
        {
            // The surface is stored first, so it is set even when the annotation has no Rect and
            // nothing is drawn.
            m_MotherComponent = picassoComponent;
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rect != null)
            {
                double height2 = 0.0;

                // Height is |Rect[3] - Rect[1]| and stays 0 for a Rect of three or fewer numbers;
                // for example Rect [100 200 300 250] gives 50.
                if (rect.Length > 3)
                {
                    height2 = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                // Same construction as the page matrix, but the translation is (0, -height) from
                // the annotation's own height rather than a page box; for the Rect above it is (0,
                // -50).
                m_Matrix = new PdfMatrix();
                double scaleX = 1.0;
                double scaleY = 1.0;
                m_Matrix.Translate(0, -height2);
                m_Matrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
                m_Matrix.Multiply(PdfMatrix.RotatedMatrix(m_Page.Rotation), true);

                // If the high DPI is set.
                if (group.ContainsKey(ConditionSet.ShowStub(3650)) ||
                    group.ContainsKey(ConditionSet.ShowStub(30406)))
                {
                    // This overload has no tile renderer, so m_Matrix is never replaced by a
                    // renderer-supplied matrix here.
                    m_HighDpiSet = true;

                    if (rendererSettings.RenderingSurface != null)
                    {
                        rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // Drawing happens only when Rect is an array; the settings-derived fields are
                // filled inside this call before any parsing.
                this.ProcessRenderAnnotation(annotation, picassoComponent, height, width, rendererSettings, group, pageIndex);
            }
        }

        /// <summary>
        /// Closes PDF page.
        /// </summary>
        internal void ClosePage()
        {
            // Setting the flag first makes the loops in StartRendering and the check in
            // ProcessRenderAnnotation return at their next test; Stop is then called on every
            // parser still registered, nested ones included.
            m_RenderFinished = true;
            for (int i = 0; i < QueueDictionaries.Count; i++)
            {
                QueueDictionaries[i].Stop();
            }
        }

        /// <summary>
        /// Start rendering PDF document's content page operations.
        /// </summary>
        /// <param name="component">The Memory.</param>
        private void StartRendering(Memory component, double top, double bottom, PdfRendererSettings settings, Dictionary<string, string> rendering)
        {
            // Get page operations from content stream(s).

            m_LayerRenderTarget = settings.LayerRenderTarget;

            // Set visibility status of optional contents
            m_OptionalContentGroupVisibilityStates = settings.SelectVector;

            // These settings-derived fields are read later by nested form and pattern parsers, so
            // they are filled before any content is parsed.
            m_FontCache = settings.FontSubstitution;

            m_GlobalCache = settings.GlobalCache;
            // Recomputed from the ShowStub(3650) key alone, overwriting what Start set.
            m_HighDpiSet = rendering.ContainsKey(ConditionSet.ShowStub(3650));
            m_ErrorHandling = settings.ErrorHandling;

            PdfStandardRectangle cropBox = m_Page.CropBox;

            if (cropBox == null)
            {
                cropBox = m_Page.MediaBox;
            }

            // A fresh decoder context per call; each flag is on exactly when its key is present in
            // the rendering dictionary, whatever value the key maps to.
            m_DecoderContext = new PdfImageDecoderContext();
            m_DecoderContext.DecodeForRendering = rendering.ContainsKey(ConditionSet.ShowStub(30431));
            m_DecoderContext.DecodeForNextGenEngine = rendering.ContainsKey(ConditionSet.ShowStub(3650));
            m_DecoderContext.DecodeForNextGenNativeEngine = rendering.ContainsKey(ConditionSet.ShowStub(30464));
            m_DecoderContext.DecodeToBgra = rendering.ContainsKey(ConditionSet.ShowStub(30501));
            m_DecoderContext.AlignStrideTo4Bytes = rendering.ContainsKey(ConditionSet.ShowStub(30526));
            m_DecoderContext.Force32BitImages = rendering.ContainsKey(ConditionSet.ShowStub(30565));

            // Contents may be an array of streams or a single stream; any other value leaves
            // pdfStream null, which skips the page parse but still draws annotations.
            PdfCosArray cosArray = m_Page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream pdfStream = null;

            if (cosArray != null)
            {
                // The streams are joined into one buffer wrapped in q … Q, the PDF save and
                // restore operators, so graphics state left by the page content is restored at the
                // end of the joined stream.
                pdfStream = new PdfBlockStream();
                pdfStream.WriteByte((byte)'q');
                pdfStream.WriteByte((byte)10);

                for (int i = 0; i < cosArray.Length; i++)
                {
                    // Checked between streams so ClosePage can abort the copy; returning here also
                    // skips annotations and SelectServer.
                    if (m_RenderFinished)
                    {
                        return;
                    }

                    PdfCosStream stream = cosArray[i] as PdfCosStream;

                    // Array entries that are not streams are skipped; a space (byte 32) follows
                    // each copied stream so the last token of one stream cannot merge with the
                    // first token of the next.
                    if (stream != null)
                    {
                        stream.DecodedStream.WriteTo(pdfStream);
                        pdfStream.WriteByte(32);
                    }
                }
                pdfStream.WriteByte((byte)'Q');
                pdfStream.WriteByte((byte)10);
                PdfPageRenderer.HideCommand(pdfStream, cropBox);
            }
            else
            {
                // A single Contents stream is copied without the q/Q wrapper.
                PdfCosStream stream = m_Page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (stream != null)
                {
                    pdfStream = new PdfBlockStream();
                    stream.DecodedStream.WriteTo(pdfStream);
                    // This writes a newline after a copy of the single stream's decoded data.
                    pdfStream.WriteByte((byte)10);
                    PdfPageRenderer.HideCommand(pdfStream, cropBox);
                }
            }

            // A ClosePage that arrives during the copy also cancels here, before any parser is
            // created.
            if (m_RenderFinished)
            {
                return;
            }
            // Example: RenderThreadCount 4 gives m_HighDPI true and parallelism 4;
            // RenderThreadCount 0 outside a viewer context, on a surface that is not a MemoryType,
            // gives false and parallelism 1.
            m_HighDPI = settings.IsViewerContext || settings.RenderThreadCount > 0 || (component is MemoryType);
            m_MaxDegreeOfParallelism = settings.RenderThreadCount;
            if (m_MaxDegreeOfParallelism == 0)
                m_MaxDegreeOfParallelism = 1;

            try
            {
                // The parser is created even when pdfStream is null, because the annotation loop
                // below uses it to evaluate optional content through SelectNode.
                QueueDictionary queueDictionary = new QueueDictionary(m_GlobalCache, m_BackColor, m_renderingErrors, m_RenderListWorkbufferHandle, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SelectVector, this.m_HighDPI, this.m_MaxDegreeOfParallelism);

                if (pdfStream != null)
                {
                    // The joined stream was just written, so it is rewound before parsing.
                    pdfStream.Position = 0;

                    queueDictionary.fontHandle = m_FontCache;
                    queueDictionary.ReplaceGroup = m_DecoderContext;
                    queueDictionary.Context = m_Page;
                    queueDictionary.SearchResource = m_ErrorHandling;

                    // The parser is registered only around ParseContent so ClosePage can stop it,
                    // and the handlers are attached only for that parse.
                    QueueDictionaries.Add(queueDictionary);
                    this.SubscribeEvents(queueDictionary);
                    queueDictionary.ParseContent(pdfStream, true, true, new HashSet<PdfCosDictionary>());
                    this.UnsubscribeEvents(queueDictionary);
                    bool removed = QueueDictionaries.Remove(queueDictionary);
                }

                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // Annotations and form fields are always drawn with text, images and graphics
                // enabled, whatever the caller chose for page content. The caller's choices are
                // put back once the annotations are done.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when the internal context carries no Data.
                if (settings.InternalContext.Data == null)
                {
                    for (int i = 0; i < m_Page.Annotations.Count; ++i)
                    {
                        if (m_RenderFinished)
                        {
                            // Returning here still runs the finally below, so the caller's render
                            // flags are put back.
                            return;
                        }

                        bool checkAnnotationOCasRender = true;

                        // An annotation with an /OC dictionary is drawn only when the parser's
                        // SelectNode accepts it for the layer target; without one it goes on to
                        // the visibility checks.
                        PdfCosDictionary oc = m_Page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        if (oc != null)
                        {
                            checkAnnotationOCasRender = queueDictionary.SelectNode(oc, settings.LayerRenderTarget);
                        }

                        if (checkAnnotationOCasRender)
                        {
                            // Widgets are skipped when their visibility is Hidden or when form
                            // fields are off; every other annotation is skipped when annotations
                            // are off or it is flagged Hidden or Invisible.
                            if (m_Page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((m_Page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden) continue;

                                if (!settings.RenderFormFields) continue;
                            }
                            else if (!settings.RenderAnnotations || m_Page.Annotations[i].Hidden || m_Page.Annotations[i].Invisible)
                            {
                                continue;
                            }

                            // wantedState -1 makes a check box use its current state and places
                            // the appearance at the Rect's lower-left corner in page space.
                            this.ProcessRenderAnnotation(m_Page.Annotations[i], -1);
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

                // Reached only when parsing and the annotation loop finish without an early return
                // or exception.
                component.SelectServer();
            }
            catch (PdfInvalidPageContentException)
            {
                // Content errors are rethrown for Default and ThrowExceptionForAnyErrors and
                // otherwise dropped without adding anything to the error list.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid-data errors are rethrown only under ThrowExceptionForAnyErrors and
                // otherwise dropped without a record.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Catch clauses are tried in order, so this catch-all only sees other exception
                // types; unless ThrowExceptionForAnyErrors is set, the message is kept as a
                // GenericError in the caller's list and rendering ends quietly.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError e = new PdfRenderingError(m_BackColor, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(e);
            }
        }

        /// <summary>
        /// Starts to render a PDF annotation appearance.
        /// </summary>
        /// <param name="annotation">The PdfAnnotation.</param>
        /// <param name="component">The Memory.</param>
        internal void ProcessRenderAnnotation(PdfAnnotation annotation, Memory component, double bottom, double top, PdfRendererSettings settings, Dictionary<string, string> rendering, int pageIndex)
        {
            // Performs the same field setup as StartRendering, so nested form parsers for the
            // appearance see this call's settings; the setup runs even when m_RenderFinished is
            // already set, and the method returns just after it.
            m_LayerRenderTarget = settings.LayerRenderTarget;

            // Set visibility status of optional contents
            m_OptionalContentGroupVisibilityStates = settings.SelectVector;

            m_FontCache = settings.FontSubstitution;

            m_GlobalCache = settings.GlobalCache;
            m_HighDpiSet = rendering.ContainsKey(ConditionSet.ShowStub(3650));
            m_ErrorHandling = settings.ErrorHandling;

            m_DecoderContext = new PdfImageDecoderContext();
            m_DecoderContext.DecodeForRendering = rendering.ContainsKey(ConditionSet.ShowStub(30431));
            m_DecoderContext.DecodeForNextGenEngine = rendering.ContainsKey(ConditionSet.ShowStub(3650));
            m_DecoderContext.DecodeForNextGenNativeEngine = rendering.ContainsKey(ConditionSet.ShowStub(30464));
            m_DecoderContext.DecodeToBgra = rendering.ContainsKey(ConditionSet.ShowStub(30501));
            m_DecoderContext.AlignStrideTo4Bytes = rendering.ContainsKey(ConditionSet.ShowStub(30526));
            m_DecoderContext.Force32BitImages = rendering.ContainsKey(ConditionSet.ShowStub(30565));

            if (m_RenderFinished)
            {
                return;
            }

            // Same high-DPI and parallelism rule as StartRendering, with 0 threads raised to 1.
            m_HighDPI = settings.IsViewerContext || settings.RenderThreadCount > 0 || (component is MemoryType);
            m_MaxDegreeOfParallelism = settings.RenderThreadCount;

            if (m_MaxDegreeOfParallelism == 0)
                m_MaxDegreeOfParallelism = 1;

            try
            {
                QueueDictionary queueDictionary = new QueueDictionary(m_GlobalCache, m_BackColor, m_renderingErrors, m_RenderListWorkbufferHandle, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.SelectVector, this.m_HighDPI, this.m_MaxDegreeOfParallelism);

                this.ProcessRenderAnnotation(annotation, pageIndex);
                // SelectServer runs only after the appearance was drawn without an exception.
                component.SelectServer();
            }
            catch (PdfInvalidPageContentException)
            {
                // Same error policy as StartRendering: content errors rethrow for Default or
                // ThrowExceptionForAnyErrors, invalid data only for ThrowExceptionForAnyErrors,
                // and other exceptions are recorded as GenericError unless
                // ThrowExceptionForAnyErrors is set.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
                PdfRenderingError e = new PdfRenderingError(m_BackColor, PdfRenderingErrorType.GenericError, ex.Message);
                m_renderingErrors.Add(e);
            }
        }

        /// <summary>
        /// Renders a PDF Document Render annotation appearance graphics.
        /// </summary>
        private void ProcessRenderAnnotation(PdfAnnotation annotation, int wantedState)
        {
            PdfCosStream normal = null;
            // Check boxes choose between their two normal appearances: wantedState -1 follows
            // Checked, 1 picks the checked appearance and any other value picks the unchecked one.
            PdfCheckWidget checkBox = annotation as PdfCheckWidget;

            if (checkBox != null)
            {
                PdfAnnotationAppearance appearance = wantedState == -1 ? checkBox.Checked ? checkBox.CheckedStateNormalAppearance : checkBox.UncheckedStateNormalAppearance : wantedState == 1 ? checkBox.CheckedStateNormalAppearance : checkBox.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    normal = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                normal = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check boxes get an appearance generated, and only when
            // the visual rectangle has positive width and height; a check box with no appearance
            // for the chosen state draws nothing.
            if (normal == null && checkBox == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                    if (visualRectangle.Width > 0)
                    {
                        if (visualRectangle.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                            {
                                normal = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (normal != null)
            {
                // Without a Rect array the appearance is not drawn.
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double rectLLX, rectLLY, rectURX, rectURY;
                    // Rect is normalized so the lower-left values are the smaller ones; for
                    // example [300 250 100 200] reads as 100, 200, 300, 250, giving width 200 and
                    // height 50.
                    this.ReadPdfCosArray(rect, out rectLLX, out rectLLY, out rectURX, out rectURY);
                    double rectWidth = rectURX - rectLLX;
                    double rectHeight = rectURY - rectLLY;

                    PdfCosArray bBox = (normal as PdfCosDictionary)[PdfNames.BBox] as PdfCosArray;
                    // A zero-sized Rect, a Rect with a side of 65535 or more, or an appearance
                    // without a BBox array is skipped.
                    if (bBox != null && rectWidth != 0 && rectHeight != 0 && rectWidth < ushort.MaxValue && rectHeight < ushort.MaxValue)
                    {
                        double[] bBoxValues = new double[4];
                        this.ReadPdfCosArray(bBox, out bBoxValues[0], out bBoxValues[1], out bBoxValues[2], out bBoxValues[3]);

                        PdfCosArray matrix = (normal as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;
                        // The BBox values go with the appearance /Matrix (identity when absent) to
                        // PackageSet.SortImage before their extent is read; the scale maps that
                        // extent onto the Rect, and a zero-width or zero-height extent gives scale
                        // 0.
                        PackageSet.SortImage(matrix != null ? PackageSet.ConnectPath(matrix) : new PdfMatrix(), bBoxValues);
                        double rectScaleX = bBoxValues[2] == bBoxValues[0] ? 0.0 : rectWidth / (bBoxValues[2] - bBoxValues[0]);
                        double rectScaleY = bBoxValues[3] == bBoxValues[1] ? 0.0 : rectHeight / (bBoxValues[3] - bBoxValues[1]);
                        // Example: Rect 100 200 300 250 with an extent of 0 0 100 25 gives scales
                        // 2 and 2; with wantedState -1 the offset is (100 - 0 × 2, 200 - 0 × 2) =
                        // (100, 200), otherwise (0, 0), so the appearance sits at its own origin.
                        double x = -bBoxValues[0] * rectScaleX;
                        double y = -bBoxValues[1] * rectScaleY;

                        if (wantedState == -1)
                        {
                            x = rectLLX - bBoxValues[0] * rectScaleX;
                            y = rectLLY - bBoxValues[1] * rectScaleY;
                        }

                        // A new graphics state carrying only this CTM is used, and the appearance
                        // is drawn as a form XObject with its own empty recursion set.
                        PdfRenderingGraphicsState gs = new PdfRenderingGraphicsState();
                        gs.CTM = new PdfMatrix(rectScaleX, 0, 0, rectScaleY, x, y);

                        this.ShowFormXObjectDictionary(normal, gs, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads and returns coordinates from a PDF COS array.
        /// </summary>
        /// <param name="array">The supplied PDF COS array.</param>
        /// <param name="llx">The llx.</param>
        /// <param name="lly">The lly.</param>
        /// <param name="urx">The urx.</param>
        /// <param name="ury">The ury.</param>
        private void ReadPdfCosArray(PdfCosArray array, out double llx, out double lly, out double urx, out double ury)
        {
            // Reads the first four numbers and swaps each pair so llx ≤ urx and lly ≤ ury; the
            // callers use it for Rect and BBox arrays.
            llx = array.GetElementAsNumber(0);
            lly = array.GetElementAsNumber(1);
            urx = array.GetElementAsNumber(2);
            ury = array.GetElementAsNumber(3);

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
        /// Subscribes to the events of the supplied queue dictionary.
        /// </summary>
        /// <param name="picasso">The supplied QueueDictionary.</param>
        private void SubscribeEvents(QueueDictionary picasso)
        {
            // Set the member delegates
            picasso.firstLine += SaveGraphicsState;
            // Fourteen handlers are attached here; UnsubscribeEvents removes the same fourteen,
            // and both lists must match or a finished parser stays attached to this renderer's
            // methods.
            picasso.parentCancel += RestoreGraphicsState;
            picasso.nameInstance += ChangeGraphicsState;
            picasso.versionInitialized += StrokePath;
            picasso.firstMessage += FillPath;
            picasso.addressList += FillStrokePath;
            picasso.optionsHeader += SetClip;
            picasso.childFilter += DrawShading;
            picasso.valuesDisposed += ApplySoftMask;
            picasso.valuesID += DrawImage;
            picasso.queryLength += DrawInlineImage;
            picasso.managerHeader += ShowFormXObjectDictionary;
            picasso.previousReason += HandleShadingDictionary;
            picasso.urlPosition += DrawText;
        }

        /// <summary>
        /// Each parser is subscribed before its parse and unsubscribed right after; because nested
        /// parsers subscribe the same methods, every event reaches the one m_MotherComponent
        /// whichever parser raised it.
        /// </summary>
        private void UnsubscribeEvents(QueueDictionary drawing)
        {
            drawing.firstLine -= SaveGraphicsState;
            drawing.parentCancel -= RestoreGraphicsState;
            drawing.nameInstance -= ChangeGraphicsState;
            drawing.versionInitialized -= StrokePath;
            drawing.firstMessage -= FillPath;
            drawing.addressList -= FillStrokePath;
            drawing.optionsHeader -= SetClip;
            drawing.childFilter -= DrawShading;
            drawing.valuesDisposed -= ApplySoftMask;
            drawing.valuesID -= DrawImage;
            drawing.queryLength -= DrawInlineImage;
            drawing.managerHeader -= ShowFormXObjectDictionary;
            drawing.previousReason -= HandleShadingDictionary;
            drawing.urlPosition -= DrawText;
        }

        /// <summary>
        /// Saves the supplied graphics state.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void SaveGraphicsState(PdfRenderingGraphicsState gs) => m_MotherComponent.ReduceControl(gs);

        /// <summary>
        /// Restores the supplied graphics state.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void RestoreGraphicsState(PdfRenderingGraphicsState gs) => m_MotherComponent.ClosePage(gs);

        /// <summary>
        /// Passes the changed graphics state to the surface.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void ChangeGraphicsState(PdfRenderingGraphicsState gs) => m_MotherComponent.SelectOutline(gs);

        /// <summary>
        /// Strokes the supplied path.
        /// </summary>
        /// <param name="path">The GraphicPath.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="clip">The Clip.</param>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool clip)
        {
            // Nothing is stroked when the stroke colour space is null.
            if (gs.StrokeColorSpace != null)
            {
                // A pattern colour space with a pattern set is painted by clipping to the path and
                // drawing the pattern between ReduceControl and ClosePage; with no pattern set it
                // falls through to an ordinary stroke through RebuildActivity.
                if (gs.StrokeColorSpace is PdfPatternColorSpace)
                {
                    if (gs.StrokePattern != null)
                    {
                        // Shading patterns are painted with EditSolution and tiling patterns with
                        // ReduceDirectory, which also receives m_Matrix; in both branches
                        // ClipDepth is lowered by one after the ClearPane clip and before
                        // ClosePage.
                        if (gs.StrokePattern.Shading != null)
                        {
                            //clip the graphic shading space

                            //save state.
                            m_MotherComponent.ReduceControl(gs);
                            //clip.
                            m_MotherComponent.ClearPane(path, gs);
                            //render shading with no clip, because the current path has already been clipped.
                            m_MotherComponent.EditSolution(gs.StrokePattern.Shading, gs, false, true);
                            //decrease clip depth
                            gs.ClipDepth--;
                            //restore state
                            m_MotherComponent.ClosePage(gs);
                        }
                        else
                        {
                            //save state
                            m_MotherComponent.ReduceControl(gs);
                            //set clip, set pattern and draw pattern.
                            m_MotherComponent.ClearPane(path, gs);
                            // For strokes the last argument is always true, whereas FillPath
                            // passes its clip argument.
                            m_MotherComponent.ReduceDirectory(path, gs, m_Matrix, true);
                            //decrease clip depth
                            gs.ClipDepth--;
                            //restore state.
                            m_MotherComponent.ClosePage(gs);
                        }

                        // Returning keeps the pattern-painted path from also being stroked by
                        // RebuildActivity.
                        return;
                    }
                }

                // Ordinary stroke, also used when a pattern colour space has no pattern.
                m_MotherComponent.RebuildActivity(path, gs, clip);
            }
        }

        /// <summary>
        /// Fills the supplied path.
        /// </summary>
        /// <param name="path">The GraphicPath.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="fillRule">The PdfFillMode.</param>
        /// <param name="clip">The Clip.</param>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillRule, bool clip)
        {
            // Mirrors StrokePath for fills: the clip comes from SelectVector with the fill rule,
            // the same call SetClip makes, and the case without a pattern goes to SelectImage.
            if (gs.FillColorSpace != null)
            {
                if (gs.FillColorSpace is PdfPatternColorSpace)
                {
                    if (gs.FillPattern != null)
                    {
                        if (gs.FillPattern.Shading != null)
                        {
                            //clip the graphic shading space.

                            //save state
                            m_MotherComponent.ReduceControl(gs);
                            //set clip.
                            m_MotherComponent.SelectVector(path, gs, fillRule, clip);
                            // The shading receives the caller's clip flag and false, whereas the
                            // stroke branch passes false and true.
                            m_MotherComponent.EditSolution(gs.FillPattern.Shading, gs, clip, false);
                            //decrease clip depth
                            gs.ClipDepth--;
                            //restore state
                            m_MotherComponent.ClosePage(gs);
                        }
                        else
                        {
                            //save state
                            m_MotherComponent.ReduceControl(gs);
                            //set clip, set pattern and draw pattern.
                            m_MotherComponent.SelectVector(path, gs, fillRule, clip);
                            m_MotherComponent.ReduceDirectory(path, gs, m_Matrix, clip);
                            //decrease clip depth
                            gs.ClipDepth--;
                            //restore state.
                            m_MotherComponent.ClosePage(gs);
                        }


                        // Returning keeps the pattern fill from being followed by a plain
                        // SelectImage fill.
                        return;
                    }
                }

                m_MotherComponent.SelectImage(path, gs, fillRule, clip);
            }
        }

        /// <summary>
        /// Fills and then strokes the supplied path.
        /// </summary>
        /// <param name="path">The ExtensibleGraphicPath.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="fillRule">The PdfFillMode.</param>
        /// <param name="clip">The Clip.</param>
        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillRule, bool clip)
        {
            // Fill runs first, so the stroke is painted over it.
            this.FillPath(path, gs, fillRule, clip);

            double miterLimit = gs.MiterLimit;
            // For a zero line width the miter limit is set to 0 only while stroking; for example
            // MiterLimit 10 becomes 0 for StrokePath and is 10 again afterwards, while nonzero
            // widths leave it untouched.
            if (gs.LineWidth == 0)
            {
                gs.MiterLimit = 0;
            }

            this.StrokePath(path, gs, clip);

            if (gs.LineWidth == 0)
            {
                gs.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Sets the supplied clip path as clip path in rendering graphics states.
        /// </summary>
        /// <param name="path">The supplied ExtensibleGraphicPath.</param>
        /// <param name="gs">The supplied PdfRenderingGraphicsState.</param>
        /// <param name="fillRule">The supplied PdfFillMode.</param>
        /// <param name="clip">The supplied Clip.</param>
        private void SetClip(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillRule, bool clip)
        {
            // RegisterSymbol is called on the path before SelectVector turns it into the clip;
            // DrawText makes the same call after adding each glyph outline.
            path.RegisterSymbol();
            m_MotherComponent.SelectVector(path, gs, fillRule, clip);
        }

        /// <summary>
        /// Handles the shading.
        /// </summary>
        /// <param name="value">The shading value.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void DrawShading(GraphicShading value, PdfRenderingGraphicsState gs)
        {
            // A shading raised by the parser on its own passes the flags true and false, unlike
            // the pattern branches in StrokePath and FillPath.
            m_MotherComponent.EditSolution(value, gs, true, false);
        }

        /// <summary>
        /// Draws the image.
        /// </summary>
        /// <param name="image">The GraphicImage.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            // Images raised through valuesID go to CleanPath, while inline images go to ListBitmap
            // in DrawInlineImage.
            m_MotherComponent.CleanPath(image, gs);
        }

        /// <summary>
        /// Draws the image.
        /// </summary>
        /// <param name="image">The GraphicImage.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            m_MotherComponent.ListBitmap(image, gs);
        }

        /// <summary>
        /// Draws a form XObject.
        /// </summary>
        /// <param name="widget">The PdfCosStream.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="renderColor">The render color.</param>
        /// <param name="handledStreams">The handled streams.</param>
        private void ShowFormXObjectDictionary(PdfCosStream widget, PdfRenderingGraphicsState gs, bool renderColor, HashSet<PdfCosDictionary> handledStreams)
        {
            // handledStreams holds the forms on the current nesting chain; if form A draws B and B
            // draws A again, the inner A returns here, which stops endless recursion, and the
            // removal at the end lets the same form be drawn again beside itself.
            if (handledStreams.Contains(widget))
            {
                return;
            }

            bool addResult = handledStreams.Add(widget);

            // The form's CTM is a new matrix from gs.CTM multiplied with the form's /Matrix when
            // one is present.
            PdfMatrix transformationMatrix = new PdfMatrix(gs.CTM);
            PdfFormXObject formXObject = new PdfFormXObject(widget);

            PdfMatrix rotationMatrix = formXObject.Matrix;
            if (rotationMatrix != null)
            {
                transformationMatrix.Multiply(rotationMatrix, false);
            }

            // formGS is built from gs, flagged with RebuildForm and given the new CTM; the form
            // content is parsed with formGS, while gs is used afterwards to end a transparency
            // group.
            PdfRenderingGraphicsState formGS = new PdfRenderingGraphicsState(gs);
            formGS.RebuildForm = true;
            formGS.CTM = transformationMatrix;
            formGS.CheckMenu = ConditionSet.ShowStub(30598);

            PdfCosArray bbox = (widget as PdfCosDictionary)[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                // Box values are read as a number array; a form without a BBox array draws
                // nothing.
                double[] bboxValues = AspectConverter.ShowStub(bbox);

                if (bboxValues[0] == 32768 && bboxValues[1] == 32768 && bboxValues[2] == -32768 && bboxValues[3] == -32768)
                {
                    //this is a dummy BoundingBox, so just return.
                    return;
                }

                if (bboxValues.Length >= 4)
                {
                    ExtensibleGraphicPath devicePath = new ReferenceStream(bboxValues);
                    //in case of Multiply blend mode or there is soft mask, we have to clip the form's bbox.
                    if (gs.BlendMode != PdfBlendMode.Normal || gs.ShowForm != null)
                    {
                        // In the high-DPI case the box stays in form space; otherwise it is passed
                        // with the form CTM to PackageSet.SortImage.
                        if (!this.m_HighDpiSet)
                        {
                            PackageSet.SortImage(transformationMatrix, bboxValues);
                        }
                    }

                    var transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // A transparency group under Normal blending gets the same box transform;
                        // under other blend modes the branch above has already applied it.
                        if (gs.BlendMode == PdfBlendMode.Normal)
                        {
                            if (!this.m_HighDpiSet)
                            {
                                PackageSet.SortImage(transformationMatrix, bboxValues);
                            }
                        }
                        // The group begins before the state save and ends after the restore, so it
                        // encloses the whole form.
                        this.BeginTransparencyGroup(bboxValues, formGS, transparencyGroup);
                    }

                    this.SaveGraphicsState(formGS);

                    transformationMatrix = formGS.CTM;

                    // The form's box becomes the clip, with the nonzero rule and the clip flag
                    // false.
                    this.SetClip(devicePath, formGS, PdfFillMode.Nonzero, false);

                    // The nested parser starts from formGS and shares the buffer, path, caches,
                    // layer target, optional-content states and error list with the page parser;
                    // it is registered so ClosePage can stop it.
                    QueueDictionary queueDictionary = new QueueDictionary(formGS, m_GlobalCache, m_BackColor, m_renderingErrors, this.m_RenderListWorkbufferHandle, this.m_EmptyModelCache, this.m_LayerRenderTarget, m_OptionalContentGroupVisibilityStates, this.m_HighDPI, this.m_MaxDegreeOfParallelism);
                    queueDictionary.SearchResource = m_ErrorHandling;
                    queueDictionary.fontHandle = m_FontCache;
                    queueDictionary.Context = new PdfFormXObject(widget);
                    queueDictionary.ReplaceGroup = m_DecoderContext;
                    this.QueueDictionaries.Add(queueDictionary);

                    this.SubscribeEvents(queueDictionary);

                    try
                    {
                        // handledStreams is passed on so forms nested inside this one see the
                        // whole chain.
                        queueDictionary.ParseContent(widget.DecodedStream, true, false, handledStreams);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Content errors inside the form rethrow for Default and
                        // ThrowExceptionForAnyErrors; otherwise the form's parse is cut short and
                        // the closing steps below still run.
                        if (m_ErrorHandling == PdfRenderingErrorHandling.Default || m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    // HandleEndParsing runs while the handlers are still attached.
                    queueDictionary.HandleEndParsing();
                    this.UnsubscribeEvents(queueDictionary);
                    bool removed = QueueDictionaries.Remove(queueDictionary);

                    this.RestoreGraphicsState(formGS);

                    if (transparencyGroup != null)
                    {
                        // The group is closed with the caller's gs, not formGS.
                        this.EndTransparencyGroup(gs, transparencyGroup);
                    }
                }
            }

            bool removeResult = handledStreams.Remove(widget);
        }

        /// <summary>
        /// Applies the soft mask of the supplied graphics state.
        /// </summary>
        /// <param name="gs">The supplied PdfRenderingGraphicsState.</param>
        private void ApplySoftMask(PdfRenderingGraphicsState gs)
        {
            // With no soft mask only JoinDisk runs; otherwise the mask box is set up, the mask
            // form is drawn, and SaveConfig runs before JoinDisk.
            if (gs.ShowForm != null)
            {
                double[] bboxValue = AspectConverter.ShowStub(gs.ShowForm.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                // maskCTM combines the current CTM with the mask form's /Matrix; originalCTM keeps
                // the current matrix so gs.CTM can be put back after DisableGroup.
                PdfMatrix maskCTM = new PdfMatrix(gs.CTM);
                PdfMatrix originalCTM = gs.CTM;
                if (gs.ShowForm.Mask.Matrix != null)
                {
                    maskCTM.Multiply(gs.ShowForm.Mask.Matrix, false);
                }

                // High-DPI mode hands the mask CTM to DisableGroup through gs.CTM and leaves the
                // box in form space; otherwise the box goes through maskCTM and then m_Matrix and
                // gs.CTM is left as it was.
                if (this.m_HighDpiSet)
                {
                    gs.CTM = maskCTM;
                }
                else
                {
                    PackageSet.SortImage(maskCTM, bboxValue);
                    PackageSet.SortImage(m_Matrix, bboxValue);
                }

                m_MotherComponent.DisableGroup(bboxValue, gs);
                gs.CTM = originalCTM;

                // The mask content is drawn with no soft mask, Normal blending and full opacity,
                // so the branch in ShowFormXObjectDictionary that checks BlendMode and ShowForm
                // does not apply to the mask form.
                PdfRenderingGraphicsState maskGS = new PdfRenderingGraphicsState(gs);
                maskGS.ShowForm = null;
                maskGS.BlendMode = PdfBlendMode.Normal;
                maskGS.FillAlpha = 1;
                maskGS.StrokeAlpha = 1;

                // The mask's TransparencyGroup is cleared only for the nested draw and restored
                // right after, so the mask object ends up as it was.
                PdfGroupXObject tmpTransparencyGroup = gs.ShowForm.Mask.TransparencyGroup;
                gs.ShowForm.Mask.TransparencyGroup = null;

                //render mask content
                this.ShowFormXObjectDictionary(gs.ShowForm.Mask.CosDictionary as PdfCosStream, maskGS, false, new HashSet<PdfCosDictionary>());

                gs.ShowForm.Mask.TransparencyGroup = tmpTransparencyGroup;
                // SaveConfig runs only when a soft mask was drawn; JoinDisk below runs on every
                // call.
                m_MotherComponent.SaveConfig(gs);
            }

            m_MotherComponent.JoinDisk(gs);
        }

        /// <summary>
        /// Begins the supplied pattern.
        /// </summary>
        /// <param name="path">The GraphicPattern.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void BeginPattern(GraphicPattern path, PdfRenderingGraphicsState gs)
        {
            // Paired with EndPattern around the parse of a tiling pattern's content in
            // HandleShadingDictionary.
            m_MotherComponent.UnregisterStore(path, gs);
        }

        /// <summary>
        /// Ends the supplied pattern.
        /// </summary>
        /// <param name="path">The GraphicPattern.</param>
        private void EndPattern(GraphicPattern path)
        {
            m_MotherComponent.DetachDrive(path);
        }

        /// <summary>
        /// Renders a PDF pattern dictionary.
        /// </summary>
        /// <param name="shadingDictionary">The supplied PdfCosDictionary.</param>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="stroke">The supplied bool.</param>
        /// <param name="handledShadings">The handled shadings.</param>
        private void HandleShadingDictionary(PdfCosDictionary shadingDictionary, PdfRenderingGraphicsState gs, bool stroke, HashSet<PdfCosDictionary> handledShadings)
        {
            // Only PatternType 1, also the default when the key is missing, is handled; any other
            // type leaves gs unchanged.
            if ((int)shadingDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                //Tiling pattern.
                PdfTilingPattern tilingPattern = null;

                // PaintType 1, also the default, gives a coloured tiling pattern and every other
                // value an uncoloured one; only the value 2 triggers the colour setup at the end.
                int paintType = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                // The pattern stream itself is wrapped as a form XObject and becomes the context
                // of the pattern content parser.
                tilingPattern.PatternContainer = new PdfFormXObject(shadingDictionary as PdfCosStream);

                GraphicPattern gp = new GraphicPattern();
                // A missing XStep or YStep reads as 0.
                gp.XStep = shadingDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                gp.YStep = shadingDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // The pattern /Matrix defaults to the identity [1 0 0 1 0 0].
                double[] matrixValue = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrixValue = AspectConverter.ShowStub(matrixArray);
                }
                gp.Matrix = new PdfMatrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3], matrixValue[4], matrixValue[5]);

                // The pattern content is parsed in a new graphics state whose CTM is only the
                // pattern matrix, not the CTM of the state that selected the pattern.
                PdfRenderingGraphicsState patternGS = new PdfRenderingGraphicsState();
                patternGS.CTM = new PdfMatrix(gp.Matrix);

                PdfCosArray bbox = shadingDictionary[PdfNames.BBox] as PdfCosArray;
                if (bbox != null)
                {
                    double[] bboxValue = AspectConverter.ShowStub(bbox);
                    // Content is parsed only when BBox has at least four numbers; otherwise the
                    // GraphicPattern is still assigned below, but without a Bbox and without
                    // BeginPattern and EndPattern.
                    if (bboxValue.Length >= 4)
                    {
                        gp.Bbox = bboxValue;
                        this.BeginPattern(gp, patternGS);

                        // Pattern parsers render all layers whatever m_LayerRenderTarget holds.
                        QueueDictionary queueDictionary = new QueueDictionary(patternGS, m_GlobalCache, m_BackColor, m_renderingErrors, this.m_RenderListWorkbufferHandle, this.m_EmptyModelCache, PdfLayerRenderTarget.AllContent, m_OptionalContentGroupVisibilityStates, this.m_HighDPI, this.m_MaxDegreeOfParallelism);
                        queueDictionary.Context = tilingPattern.PatternContainer;
                        queueDictionary.ReplaceGroup = m_DecoderContext;
                        queueDictionary.SearchResource = m_ErrorHandling;

                        this.SubscribeEvents(queueDictionary);
                        // The caller's handledShadings set is passed on to the pattern content
                        // parse.
                        queueDictionary.ParseContent((shadingDictionary as PdfCosStream).DecodedStream, true, true, handledShadings);
                        this.UnsubscribeEvents(queueDictionary);

                        this.EndPattern(gp);
                    }
                }

                double[] color;
                PdfPatternColorSpace patternColorSpace;
                // The new pattern replaces the stroke or fill pattern of gs, and the matching
                // colour values are kept for the uncoloured case below.
                if (stroke)
                {
                    color = gs.StrokeColor;
                    gs.StrokePattern = gp;

                    patternColorSpace = gs.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = gs.FillColor;
                    gs.FillPattern = gp;

                    patternColorSpace = gs.FillColorSpace as PdfPatternColorSpace;
                }

                //this only applicable for uncolored patterns.
                if (paintType == 2)
                {
                    // The base colour space name is the second element of the pattern colour space
                    // array; it is compared with three strings that select the RGB, CMYK or gray
                    // instance, and any other name leaves ArgbFill unset.
                    PdfColorSpace colorSpace = null;

                    PdfCosArray arr = patternColorSpace.CosObject as PdfCosArray;
                    if (arr != null)
                    {
                        if (arr.Length > 1 && arr[1] is PdfCosName)
                        {
                            string colorSpaceName = (arr[1] as PdfCosName).Value;
                            if (colorSpaceName == ConditionSet.ShowStub(3009))
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                            else if (colorSpaceName == ConditionSet.ShowStub(3030))
                            {
                                colorSpace = PdfCmykColorSpace.Instance;
                            }
                            else if (colorSpaceName == ConditionSet.ShowStub(3053))
                            {
                                colorSpace = PdfGrayColorSpace.Instance;
                            }

                            if (colorSpace != null)
                            {
                                // The colour is converted to three RGB bytes and packed as opaque
                                // ARGB; unchecked lets the constant 0xFF000000, above
                                // int.MaxValue, become the int -16777216, so bytes 255, 128, 0
                                // give 0xFFFF8000.
                                byte[] colorValue = new byte[3];
                                colorSpace.ConvertToRgb(color, 0, colorValue, 0);
                                gp.ArgbFill = unchecked((int)0xFF000000) + (colorValue[0] << 16) + (colorValue[1] << 8) + (colorValue[2]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the text glyphs of the supplied graphics state.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void DrawText(PdfRenderingGraphicsState gs)
        {
            // Fonts whose type matches ConfigService.childName are drawn glyph by glyph as forms
            // in DrawStreamGlyphs; all others become outlines in the shared path
            // m_EmptyModelCache.
            if (gs.DisconnectPlugin.ClearPane.SearchGroup.OrderEditor == ConfigService.childName)
            {
                this.DrawStreamGlyphs(gs);
                return;
            }

            PdfMatrix move = null;
            // ConnectVector prepares the shared path before any glyph is added; the same path
            // object is reused on every DrawText call.
            this.m_EmptyModelCache.ConnectVector();
            int rememberPoints = 0;

            for (int i = 0; i < gs.ToggleDockingPane.Count; i++)
            {
                // Each glyph position gets its own matrix: the text matrix from
                // gs.ReplaceComponent with its translation replaced by the item's X and Y.
                move = new PdfMatrix(gs.ReplaceComponent);
                move.TX = gs.ToggleDockingPane[i].X;
                move.TY = gs.ToggleDockingPane[i].Y;

                if (gs.ToggleDockingPane[i].VectorGlyph != null)
                {
                    for (int j = 0; j < gs.ToggleDockingPane[i].VectorGlyph.ShowStub.Count; ++j)
                    {
                        // The point count taken before the outline is appended goes to SearchGroup
                        // with the glyph matrix, marking where this glyph's points start.
                        this.m_EmptyModelCache.HideWindow(move.TX, move.TY);
                        rememberPoints = this.m_EmptyModelCache.PointsCount;

                        this.m_EmptyModelCache.OpenAssistant(gs.ToggleDockingPane[i].VectorGlyph.ShowStub[j]);

                        this.m_EmptyModelCache.SearchGroup(move, rememberPoints);

                        this.m_EmptyModelCache.RegisterSymbol();
                    }
                }
            }

            this.m_EmptyModelCache.HideSolution();

            if (gs.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                if (gs.HideVector != null)
                {
                    // Close the clip path before we start a new one
                    this.SetClip(gs.HideVector, gs, PdfFillMode.Nonzero, false);

                    // The pending clip is cleared once applied, so the next text draw does not
                    // apply it again.
                    gs.HideVector = null;
                }
            }

            // Paint modes pass clip true; the three modes that paint and clip paint first and then
            // clip to the same glyph path.
            switch (gs.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    this.FillPath(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    this.StrokePath(this.m_EmptyModelCache, gs, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    this.FillPath(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    this.StrokePath(this.m_EmptyModelCache, gs, true);
                    break;
                case PdfTextRenderingMode.FillClip:
                    this.FillPath(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    this.SetClip(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    break;
                case PdfTextRenderingMode.StrokeClip:
                    this.StrokePath(this.m_EmptyModelCache, gs, true);
                    this.SetClip(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    this.FillPath(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    this.StrokePath(this.m_EmptyModelCache, gs, true);
                    this.SetClip(this.m_EmptyModelCache, gs, PdfFillMode.Nonzero, true);
                    break;
                // Clip mode only collects outlines; a new pending clip is built as a separate
                // ExtensibleGraphicPath from the shared path because m_EmptyModelCache is rebuilt
                // on the next text draw, and the pending clip is applied at the next text draw in
                // another mode.
                case PdfTextRenderingMode.Clip:
                    if (gs.HideVector != null)
                    {
                        // Have a clip in place, but not rendered yet, perform a Union
                        gs.HideVector.OpenAssistant(this.m_EmptyModelCache);
                    }
                    else
                    {
                        gs.HideVector = new ExtensibleGraphicPath((GraphicPath)(this.m_EmptyModelCache));
                    }
                    break;
                // Invisible and unknown modes paint nothing, although the outlines were built and
                // any pending clip was applied above.
                case PdfTextRenderingMode.Invisible:
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws the glyphs whose outlines are defined by content streams.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        private void DrawStreamGlyphs(PdfRenderingGraphicsState gs)
        {
            PdfMatrix textMatrix = null;

            // The font object is taken as MenuItemInfo; it supplies each glyph's content stream
            // through ShowPane and the matrix written into each glyph form through
            // InsertCondition.
            MenuItemInfo ocGroupUI = gs.DisconnectPlugin.ClearPane.SearchGroup as MenuItemInfo;

            //In case a ResourcesDic is not set(it's required according to the spec), the page resources are used.
            if (gs.FontDictionary[PdfNames.Resources] == null)
            {
                gs.FontDictionary[PdfNames.Resources] = m_Page.CosDictionary[PdfNames.Resources];
            }

            // csText is built from gs with the stroke colour and colour space set to the fill
            // values, so glyph content that strokes uses the text fill colour.
            PdfRenderingGraphicsState csText = new PdfRenderingGraphicsState(gs);
            csText.StrokeColor = gs.FillColor;
            csText.StrokeColorSpace = gs.FillColorSpace;

            double[] color = new double[3];

            int numberOfComplexObjectString = csText.ToggleDockingPane.Count;
            for (int k = 0; k < numberOfComplexObjectString; k++)
            {
                // The text matrix takes the glyph's X and Y as its translation, and csText.CTM is
                // reset to gs.CTM multiplied by it for every glyph.
                textMatrix = new PdfMatrix(csText.ReplaceComponent);
                textMatrix.TX = csText.ToggleDockingPane[k].X;
                textMatrix.TY = csText.ToggleDockingPane[k].Y;
                //positioning and rotating text

                csText.CTM.UpdateFrom(gs.CTM);
                csText.CTM.Multiply(textMatrix);

                PdfMatrix mat = ocGroupUI.InsertCondition;

                PdfStream glyphStream = ocGroupUI.ShowPane(csText.ToggleDockingPane[k].GlyphIndex);

                // Glyphs without a content stream are skipped.
                if (glyphStream != null)
                {
                    // AttachBuilder writes into color, whose third value sizes the glyph box, with
                    // 0 replaced by 10; the same color array serves all glyphs of this call.
                    bool sucess = csText.DisconnectPlugin.AttachBuilder(csText.ToggleDockingPane[k].GlyphIndex, color);
                    if (color[2] == 0.0)
                    {
                        color[2] = 10.0;
                    }

                    // The glyph stream is rewound and read whole into a new PdfCosStream, which is
                    // then drawn as a form XObject.
                    glyphStream.Position = 0;
                    byte[] buffer = new byte[glyphStream.Length];
                    int noofbytes = glyphStream.Read(buffer, 0, buffer.Length);

                    PdfCosStream xobject = new PdfCosStream();

                    xobject.Stream = buffer;

                    // The BBox is a square of ±color[2] × 10 around the origin; for example a
                    // color[2] of 0 becomes 10, giving [-100 -100 100 100].
                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-color[2] * 10));
                    bbox.Add(new PdfCosNumber(-color[2] * 10));
                    bbox.Add(new PdfCosNumber(color[2] * 10));
                    bbox.Add(new PdfCosNumber(color[2] * 10));
                    xobject[PdfNames.BBox] = bbox;


                    // The form /Matrix holds the six values of InsertCondition in M11, M12, M21,
                    // M22, TX, TY order.
                    PdfCosArray matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(mat.M11));
                    matrix.Add(new PdfCosNumber(mat.M12));
                    matrix.Add(new PdfCosNumber(mat.M21));
                    matrix.Add(new PdfCosNumber(mat.M22));
                    matrix.Add(new PdfCosNumber(mat.TX));
                    matrix.Add(new PdfCosNumber(mat.TY));
                    xobject[PdfNames.Matrix] = matrix;

                    // Resources come from the font dictionary, which is filled from the page above
                    // when it has none.
                    xobject[PdfNames.Resources] = csText.FontDictionary[PdfNames.Resources];

                    // Each glyph form is a new object drawn with a new recursion set, so the
                    // recursion guard never skips a repeated glyph.
                    ShowFormXObjectDictionary(xobject, csText, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// Begins a transparency group.
        /// </summary>
        /// <param name="bboxValues">The BBox values.</param>
        /// <param name="formGS">The PdfGraphicsState.</param>
        /// <param name="group">The transparencyGroup.</param>
        private void BeginTransparencyGroup(double[] bboxValues, PdfRenderingGraphicsState formGS, PdfTransparencyGroup group)
        {
            // The box is copied before the m_Matrix transform, so SearchToolbox receives both the
            // original values and their transformed version, and the caller's array is not altered
            // here.
            double[] bboxValuesCopy = new double[bboxValues.Length];
            Array.Copy(bboxValues, bboxValuesCopy, bboxValues.Length);
            PackageSet.SortImage(m_Matrix, bboxValuesCopy);
            m_MotherComponent.SearchToolbox(bboxValues, bboxValuesCopy, formGS, group);
        }

        /// <summary>
        /// Ends the transparency group.
        /// </summary>
        /// <param name="gs">The PdfRenderingGraphicsState.</param>
        /// <param name="transparencyGroup">The transparencyGroup.</param>
        private void EndTransparencyGroup(PdfRenderingGraphicsState gs, PdfTransparencyGroup transparencyGroup)
        {
            // Closes the group opened by BeginTransparencyGroup; ShowFormXObjectDictionary calls
            // it after RestoreGraphicsState.
            m_MotherComponent.ToggleAssistant(gs, transparencyGroup);
        }
    }
}
