/*
 * Turns a PDF page, or one annotation on it, into drawing calls on a StoreToken target by running
 * content-stream parsers and answering their events. JoinActivator sets up the page transform and
 * calls ParsePageContent, which parses the page contents and then the visible annotations;
 * AddFunction sets up a transform for one annotation and goes through ViewStore. Both paths reach
 * ParseAnnotatation, which places an appearance stream and parses it as a form XObject. The parser
 * events loop back into this class: forms, soft masks, tiling patterns and Type 3 glyphs start
 * nested parsers wired to the same handlers and the same m_Target. OrderReference may be called at
 * any time to stop parsers still in m_ParserList and skip further work.
 */
namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Exceptions;
	using MivaFen.Forms;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;
	using MivaFen.Imaging;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Annotations;
	
	/// <summary>
	/// Holds the state for rendering one page. m_Target, m_Transform and the settings copied by
	/// ParsePageContent or ViewStore must be in place before any parser event handler runs, because
	/// every handler writes to m_Target.
	/// </summary>
	internal class MenuEventArgs
	{
        /// <summary>
        /// Shared scratch path for text outlines and nested form and pattern parsers; ShowText
        /// rebuilds it on each text-show event.
        /// </summary>
        private ExtensibleGraphicPath m_ParsingPath;
        private bool m_IsViewerContext;
        private int m_RenderThreadCount;
        /// <summary>
        /// Work buffer handed to every parser this object creates, so the page parser and all
        /// nested ones share it.
        /// </summary>
        private byte[] m_RenderWorkbuffer;
        private bool m_UseNextGenEngine;
        private PdfPage m_OwnerPage;
        private int m_PageIndex;
        private List<PdfRenderingError> m_ErrorCollection;
        private PdfRenderingErrorHandling m_ErrorHandling;
        private PdfMatrix m_Transform;
        private StoreToken m_Target;
        private List<ResourceEventArgs> m_ParserList;
        private PdfImageDecoderContext m_DecoderContext;
        private PdfFontSubstitution m_FontSubstitution;
        /// <summary>
        /// Taken from settings.DisablePartition and passed unchanged to each parser constructor.
        /// </summary>
        private Dictionary<long, object> m_HiddenOCObjects;
        private PdfLayerRenderTarget m_LayerRenderTarget;
        private PdfCosDictionary m_OptionalContent;
        /// <summary>
        /// Set by OrderReference and checked between steps; once true it is never cleared on this
        /// instance.
        /// </summary>
        private bool m_IsStopped;

        /// <summary>
        /// Reuses the path and work buffer from the settings' internal context when it has them, so
        /// repeated renders share them. m_Target and m_Transform stay unset until JoinActivator or
        /// AddFunction runs.
        /// </summary>
        internal MenuEventArgs(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errorCollection)
        {
            m_OwnerPage = page;
            m_ParserList = new List<ResourceEventArgs>();
            m_IsStopped = false;
            m_UseNextGenEngine = false;
            m_PageIndex = pageIndex;
            m_ErrorCollection = errorCollection;

            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                m_RenderWorkbuffer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // With no buffer supplied, a fresh 1048576-byte buffer (1 MiB) is allocated for
                // this page.
                m_RenderWorkbuffer = new byte[1048576];
            }

            // A reused parsing path has CheckWindow called on it before use; a new path is used as
            // it is.
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                m_ParsingPath = settings.InternalContext.ParsingGraphicPath;
                m_ParsingPath.CheckWindow();
            }
            else
            {
                m_ParsingPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int UncheckTextFile
        {
            get
            {
                return m_PageIndex;
            }
        }

        /// <summary>
        /// Entry point for rendering a whole page. It builds m_Transform from the crop box, or from
        /// the media box when the page has no crop box. Then it parses, unless OrderReference has
        /// already stopped this instance.
        /// </summary>
        internal void JoinActivator(PdfTileRenderer renderer, StoreToken target, double renderScaleX, double renderScaleY, PdfRendererSettings settings, Dictionary<string, string> hints)
        {
            PdfStandardRectangle pageBox = m_OwnerPage.CropBox;

            if (pageBox == null)
            {
                pageBox = m_OwnerPage.MediaBox;
            }

            // pageBox is rebuilt from a BoundingBox over the same corners, and this new rectangle,
            // not the page's own box object, is used below.
            BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // The translation by (-LLX, -URY) moves the top-left corner of the box to the origin.
            // It is then combined with a y flip and the page rotation, giving the page-to-device
            // mapping used for soft masks and transparency groups.
            m_Transform = new PdfMatrix();
            m_Transform.Translate(-pageBox.LLX, -pageBox.URY);
            m_Transform.Multiply(PdfMatrix.ScaledMatrix(1, -1), true);
            m_Transform.Multiply(PdfMatrix.RotatedMatrix(m_OwnerPage.Rotation), true);

            // If either of the two hint keys is present, the surface bounds are reset to start at
            // 0,0 with their width and height kept. When a renderer is given, its own rendering
            // matrix replaces the transform built above.
            if (hints.ContainsKey(PathAttribute.UpdateGroup(27264)) || hints.ContainsKey(PathAttribute.UpdateGroup(27405)))
            {
                m_UseNextGenEngine = true;

                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (renderer != null)
                {
                    m_Transform = renderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, m_OwnerPage.Rotation);
                }
            }

            // A stop requested before this point leaves m_Target unset and nothing is parsed.
            if (!m_IsStopped)
            {
                m_Target = target;
                ParsePageContent(target, renderScaleX, renderScaleY, settings, hints);
            }
        }

        /// <summary>
        /// Entry point for rendering a single annotation on its own. The transform maps the
        /// annotation's rectangle rather than the page. An annotation with no Rect array draws
        /// nothing and leaves m_Transform as it was.
        /// </summary>
        internal void AddFunction(PdfAnnotation annotation, StoreToken target, double renderScaleX, double renderScaleY, PdfRendererSettings settings, Dictionary<string, string> hints, int valueIndex)
        {
            m_Target = target;

            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rect != null)
            {
                double height = 0;
                // Height is the absolute difference of Rect elements 3 and 1. For example, [10 20
                // 110 70] gives 50. A Rect with fewer than four elements gives height 0.
                if (rect.Length > 3)
                {
                    height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                // Translating by (0, -height) and then flipping y puts the annotation's top edge
                // at the origin. The page rotation is applied last, as in the page transform.
                m_Transform = new PdfMatrix();
                m_Transform.Translate(0, -height);
                m_Transform.Multiply(PdfMatrix.ScaledMatrix(1, -1), true);
                m_Transform.Multiply(PdfMatrix.RotatedMatrix(m_OwnerPage.Rotation), true);

                if (hints.ContainsKey(PathAttribute.UpdateGroup(27264)) || hints.ContainsKey(PathAttribute.UpdateGroup(27405)))
                {
                    m_UseNextGenEngine = true;

                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // valueIndex is passed through as form_value. For check widgets, 1 picks the
                // checked appearance and any other value except -1 picks the unchecked one.
                ViewStore(annotation, target, renderScaleX, renderScaleY, settings, hints, valueIndex);
            }
        }

        /// <summary>
        /// Stops rendering. It raises the stop flag checked between steps and calls Stop on each
        /// parser currently in m_ParserList. Parsers are added just before they parse and removed
        /// after, so the list holds only those in progress.
        /// </summary>
        internal void OrderReference()
        {
            m_IsStopped = true;
            for (int i = 0; i < m_ParserList.Count; ++i)
            {
                m_ParserList[i].Stop();
            }
        }

        /// <summary>
        /// Parses the page content and then the page's annotations into target. A stop, or an
        /// exception swallowed under the error-handling setting, returns before target.DeployPath.
        /// </summary>
        private void ParsePageContent(StoreToken target, double renderScaleX, double renderScaleY, PdfRendererSettings settings, Dictionary<string, string> hints)
        {
            m_LayerRenderTarget = settings.LayerRenderTarget;
            m_OptionalContent = settings.InsertClient;
            m_FontSubstitution = settings.FontSubstitution;
            m_HiddenOCObjects = settings.DisablePartition;
            // This overwrites the value JoinActivator set, now decided by the first hint key
            // alone.
            m_UseNextGenEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27264));
            m_ErrorHandling = settings.ErrorHandling;

            PdfStandardRectangle pageBox = m_OwnerPage.CropBox;

            if (pageBox == null)
            {
                pageBox = m_OwnerPage.MediaBox;
            }

            // One decoder context, built from the hint keys, is shared by the page parser and
            // every nested parser.
            m_DecoderContext = new PdfImageDecoderContext();
            m_DecoderContext.DecodeForRendering = hints.ContainsKey(PathAttribute.UpdateGroup(27430));
            m_DecoderContext.DecodeForNextGenEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27264));
            m_DecoderContext.DecodeForNextGenNativeEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27463));
            m_DecoderContext.DecodeToBgra = hints.ContainsKey(PathAttribute.UpdateGroup(27500));
            m_DecoderContext.AlignStrideTo4Bytes = hints.ContainsKey(PathAttribute.UpdateGroup(27525));
            m_DecoderContext.Force32BitImages = hints.ContainsKey(PathAttribute.UpdateGroup(27564));

            // A Contents array is joined into one stream wrapped in q and Q. This means state left
            // over by one stream cannot leak past the page, while state still flows from one
            // stream to the next. A space goes after each part, so tokens at the end of one stream
            // and the start of the next stay separate.
            PdfCosArray contents = m_OwnerPage.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream pageContent = null;

            if (contents != null)
            {
                pageContent = new PdfBlockStream();
                pageContent.WriteByte((byte)'q');
                pageContent.WriteByte((byte)'\n');

                // A stop between component streams returns before anything is parsed.
                for (int i = 0; i < contents.Length; ++i)
                {
                    if (m_IsStopped)
                    {
                        return;
                    }

                    PdfCosStream cosStream = contents[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        cosStream.DecodedStream.WriteTo(pageContent);
                        pageContent.WriteByte((byte)' ');
                    }
                }

                pageContent.WriteByte((byte)'Q');
                pageContent.WriteByte((byte)'\n');
                PdfPageRenderer.EditMethod(pageContent, pageBox);
            }
            else
            {
                // A single Contents stream is used directly. A newline is written to its decoded
                // stream so the last operator is terminated.
                PdfCosStream cosStream = m_OwnerPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (cosStream != null)
                {
                    pageContent = cosStream.DecodedStream;
                    pageContent.WriteByte((byte)'\n');
                    PdfPageRenderer.EditMethod(pageContent, pageBox);
                }
            }

            if (m_IsStopped)
            {
                return;
            }

            // Viewer mode is on if the settings ask for it, if any render threads are requested,
            // or if the target is a PaneType. A thread count of 0 becomes 1; other values are
            // kept.
            m_IsViewerContext = settings.IsViewerContext || settings.RenderThreadCount > 0 || (target is PaneType);
            m_RenderThreadCount = settings.RenderThreadCount;
            if (m_RenderThreadCount == 0)
            {
                m_RenderThreadCount = 1;
            }

            try
            {
                ResourceEventArgs contentParser = new ResourceEventArgs(m_HiddenOCObjects, m_PageIndex, m_ErrorCollection, m_RenderWorkbuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertClient, m_IsViewerContext, m_RenderThreadCount);
                if (pageContent != null)
                {
                    // Writing the q/Q bytes and separators left the position at the end, so it is
                    // rewound before parsing.
                    pageContent.Position = 0;
                    contentParser.activeNames = m_FontSubstitution;
                    contentParser.UnregisterConfig = m_DecoderContext;
                    contentParser.Context = m_OwnerPage;
                    contentParser.CloneTextFile = m_ErrorHandling;
                    // The parser is kept in m_ParserList only while it runs, so OrderReference can
                    // stop it. Events are unhooked afterwards so the parser no longer calls back
                    // into this object.
                    m_ParserList.Add(contentParser);
                    ConfigureParserEvents(contentParser);
                    contentParser.ParseContent(pageContent, true, true);
                    UnconfigureParserEvents(contentParser);
                    m_ParserList.Remove(contentParser);
                }

                // Annotations are always drawn with text, images and graphics on, whatever the
                // page settings say. The caller's flags are saved and put back after the loop,
                // also when a stop or an exception leaves it early.
                bool textVisible = settings.RenderText;
                bool imagesVisible = settings.RenderImages;
                bool graphicsVisible = settings.RenderGraphics;

                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when the internal context carries no Data. Each
                // annotation whose OC dictionary the content parser rules out for the layer target
                // is skipped.
                if (settings.InternalContext.Data == null)
                {
                    for (int i = 0; i < m_OwnerPage.Annotations.Count; ++i)
                    {
                        if (m_IsStopped)
                        {
                            return;
                        }

                        bool visible = true;
                        PdfCosDictionary oc = m_OwnerPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (oc != null)
                        {
                            visible = contentParser.EnableToolbox(oc, settings.LayerRenderTarget);
                        }

                        if (visible == true)
                        {
                            // Widgets are drawn only when RenderFormFields is set and the widget's
                            // Visibility is not Hidden. Other annotations need RenderAnnotations
                            // and both the Hidden and Invisible flags off. Both kinds go through
                            // ParseAnnotatation with -1, which places them by their Rect in page
                            // space.
                            if (m_OwnerPage.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((m_OwnerPage.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                                {
                                    continue;
                                }

                                if (settings.RenderFormFields == true)
                                {
                                    ParseAnnotatation(m_OwnerPage.Annotations[i], -1);
                                }
                            }
                            else
                            {
                                if (settings.RenderAnnotations == true && m_OwnerPage.Annotations[i].Hidden == false && m_OwnerPage.Annotations[i].Invisible == false)
                                {
                                    ParseAnnotatation(m_OwnerPage.Annotations[i], -1);
                                }
                            }
                        }
                    }

                }
                }
                finally
                {
                    settings.RenderText = textVisible;
                    settings.RenderImages = imagesVisible;
                    settings.RenderGraphics = graphicsVisible;
                }

                // Reached only when neither a stop nor an exception left early.
                target.DeployPath();
            }
            catch (PdfInvalidPageContentException)
            {
                // Page-content errors are rethrown under ThrowExceptionForPageContent or
                // ThrowExceptionForAnyErrors. Otherwise they are dropped without adding to
                // m_ErrorCollection.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageContent || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid-data errors are rethrown only under ThrowExceptionForAnyErrors;
                // otherwise they are dropped without a record.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise its
                // message is recorded as a GenericError for this page index and rendering ends.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_ErrorCollection.Add(error);
            }
        }

        /// <summary>
        /// Renders one annotation with the same settings capture and error handling as
        /// ParsePageContent, but without page content and without the annotation visibility checks.
        /// </summary>
        internal void ViewStore(PdfAnnotation annotation, StoreToken target, double renderScaleX, double renderScaleY, PdfRendererSettings settings, Dictionary<string, string> hints, int valueIndex)
        {
            m_LayerRenderTarget = settings.LayerRenderTarget;
            m_OptionalContent = settings.InsertClient;
            m_FontSubstitution = settings.FontSubstitution;
            m_HiddenOCObjects = settings.DisablePartition;
            m_UseNextGenEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27264));
            m_ErrorHandling = settings.ErrorHandling;

            m_DecoderContext = new PdfImageDecoderContext();
            m_DecoderContext.DecodeForRendering = hints.ContainsKey(PathAttribute.UpdateGroup(27430));
            m_DecoderContext.DecodeForNextGenEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27264));
            m_DecoderContext.DecodeForNextGenNativeEngine = hints.ContainsKey(PathAttribute.UpdateGroup(27463));
            m_DecoderContext.DecodeToBgra = hints.ContainsKey(PathAttribute.UpdateGroup(27500));
            m_DecoderContext.AlignStrideTo4Bytes = hints.ContainsKey(PathAttribute.UpdateGroup(27525));
            m_DecoderContext.Force32BitImages = hints.ContainsKey(PathAttribute.UpdateGroup(27564));

            // Placed after the settings capture, so a stopped instance still holds the current
            // settings but draws nothing.
            if (m_IsStopped)
            {
                return;
            }

            m_IsViewerContext = settings.IsViewerContext || settings.RenderThreadCount > 0 || (target is PaneType);
            m_RenderThreadCount = settings.RenderThreadCount;
            if (m_RenderThreadCount == 0)
            {
                m_RenderThreadCount = 1;
            }

            try
            {
                ResourceEventArgs contentParser = new ResourceEventArgs(m_HiddenOCObjects, m_PageIndex, m_ErrorCollection, m_RenderWorkbuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.InsertClient, m_IsViewerContext, m_RenderThreadCount);

                // valueIndex reaches ParseAnnotatation as form_value. A value other than -1 draws
                // the appearance at the origin, which suits the annotation-local transform built
                // in AddFunction.
                ParseAnnotatation(annotation, valueIndex);

                target.DeployPath();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageContent || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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

                PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                m_ErrorCollection.Add(error);
            }
        }

        /// <summary>
        /// Picks an appearance stream for the annotation, maps its BBox onto the annotation's Rect,
        /// and parses it as a form XObject. form_value -1 means page placement and, for check
        /// widgets, the widget's own Checked state.
        /// </summary>
        private void ParseAnnotatation(PdfAnnotation annotation, int form_value)
        {
            PdfCosStream stream = null;

            // For a check widget, the appearance comes only from its checked and unchecked normal
            // appearances. A missing one leaves stream null and nothing is drawn.
            PdfCheckWidget widget = annotation as PdfCheckWidget;

            if (widget != null)
            {
                PdfAnnotationAppearance appearance = null;

                if (form_value == -1)
                {
                    appearance = widget.Checked ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
                }
                else
                {
                    appearance = form_value == 1 ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
                }

                if (appearance != null)
                {
                    stream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // A non-widget annotation without an appearance stream gets one from CreateAppearance,
            // but only when its visual rectangle has positive width and height.
            if (stream == null && widget == null)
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
                                stream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (stream != null)
            {
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double x1;
                    double y1;
                    double x2;
                    double y2;

                    // GetRect orders the Rect corners, so rw and rh are never negative. An empty
                    // or very large Rect (65535 or more in either direction) is not drawn.
                    GetRect(rect, out x1, out y1, out x2, out y2);

                    double rw = x2 - x1;
                    double rh = y2 - y1;

                    PdfCosArray bbox = stream[PdfNames.BBox] as PdfCosArray;
                    if (bbox != null)
                    {
                        if (rw != 0 && rh != 0)
                        {
                            if (rw < 65535 && rh < 65535)
                            {
                                double[] bb = new double[4];
                                GetRect(bbox, out bb[0], out bb[1], out bb[2], out bb[3]);

                                PdfCosArray mat = stream[PdfNames.Matrix] as PdfCosArray;
                                // A missing Matrix entry means identity. CheckStub is then applied
                                // to bb with this matrix before the scales are taken from it.
                                PdfMatrix matrix = mat != null ? BuilderLayout.JoinSymbol(mat) : new PdfMatrix();

                                BuilderLayout.CheckStub(matrix, bb);

                                // Scale fits the BBox onto the Rect. For example, a Rect from x 50
                                // to 150 (rw 100) and a bb from 0 to 200 gives xscale 0.5. A BBox
                                // with zero width gives a scale of 0 instead of a division by
                                // zero.
                                double xscale = bb[2] == bb[0] ? 0 : rw / (bb[2] - bb[0]);
                                double yscale = bb[3] == bb[1] ? 0 : rh / (bb[3] - bb[1]);

                                double tx = -(bb[0] * xscale);
                                double ty = -(bb[1] * yscale);

                                // Page placement shifts the origin to the Rect corner. In the
                                // example, with bb[0] 0, tx = 50 - 0 * 0.5 = 50. Otherwise only
                                // the BBox origin is cancelled: tx = -(bb[0] * xscale).
                                if (form_value == -1)
                                {
                                    tx = x1 - bb[0] * xscale;
                                    ty = y1 - bb[1] * yscale;
                                }

                                PdfRenderingGraphicsState g = new PdfRenderingGraphicsState();

                                // This fresh state's CTM is the only placement given to the
                                // appearance. ParseFormXObject then multiplies the form's own
                                // Matrix onto it.
                                g.CTM = new PdfMatrix(xscale, 0, 0, yscale, tx, ty);

                                ParseFormXObject(stream, g, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of array and orders each pair so x1 &lt;= x2 and y1 &lt;=
        /// y2. For example, [100 200 50 150] gives x1 50, y1 150, x2 100, y2 200. The array must
        /// have at least four elements.
        /// </summary>
        private void GetRect(PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
        {
            x1 = array.GetElementAsNumber(0);
            y1 = array.GetElementAsNumber(1);
            x2 = array.GetElementAsNumber(2);
            y2 = array.GetElementAsNumber(3);

            if (x2 < x1)
            {
                double t = x2;
                x2 = x1;
                x1 = t;
            }

            if (y2 < y1)
            {
                double t = y2;
                y2 = y1;
                y1 = t;
            }
        }

        /// <summary>
        /// Hooks every drawing event of a parser to this object's handlers. Each call must be
        /// matched by UnconfigureParserEvents on the same parser.
        /// </summary>
        private void ConfigureParserEvents(ResourceEventArgs contentParser)
        {
            contentParser.outputPosition += new DeploymentSet(OnSaveGraphicsState);
            contentParser.wrapperMap += new ClientDictionary(OnRestoreGraphicsState);
            contentParser.rootLog += new ActivatorLoader(OnUpdateGraphicsState);
            contentParser.currentVersion += new TeltanexToken(StrokePath);
            contentParser.optionsPosition += new BitmapLoader(FillPath);
            contentParser.queryHeader += new ProcessTable(FillAndStrokePath);
            contentParser.parentTimer += new MemoryScope(ClipPath);
            contentParser.colorInstance += new EmulatorSite(PaintShading);
            contentParser.childOutput += new CommandSet(ApplySoftMask);
            contentParser.currentCategory += new CommandService(DrawImage);
            contentParser.generatorEnabled += new CommandService(DrawImageMask);
            contentParser.optionsEnabled += new ActionOptions(ParseFormXObject);
            contentParser.parentOutput += new ToolbarManager(ParseTilingPattern);
            contentParser.firstNames += new GroupSerializer(ShowText);
        }

        /// <summary>
        /// Removing a newly created delegate works because C# delegates compare equal when they
        /// wrap the same method on the same target object.
        /// </summary>
        private void UnconfigureParserEvents(ResourceEventArgs contentParser)
        {
            contentParser.outputPosition -= new DeploymentSet(OnSaveGraphicsState);
            contentParser.wrapperMap -= new ClientDictionary(OnRestoreGraphicsState);
            contentParser.rootLog -= new ActivatorLoader(OnUpdateGraphicsState);
            contentParser.currentVersion -= new TeltanexToken(StrokePath);
            contentParser.optionsPosition -= new BitmapLoader(FillPath);
            contentParser.queryHeader -= new ProcessTable(FillAndStrokePath);
            contentParser.parentTimer -= new MemoryScope(ClipPath);
            contentParser.colorInstance -= new EmulatorSite(PaintShading);
            contentParser.childOutput -= new CommandSet(ApplySoftMask);
            contentParser.currentCategory -= new CommandService(DrawImage);
            contentParser.generatorEnabled -= new CommandService(DrawImageMask);
            contentParser.optionsEnabled -= new ActionOptions(ParseFormXObject);
            contentParser.parentOutput -= new ToolbarManager(ParseTilingPattern);
            contentParser.firstNames -= new GroupSerializer(ShowText);
        }

        /// <summary>
        /// Forwards the parser's state-save event to the target's RegisterOutline. ParseFormXObject
        /// and the pattern draws below call the same target method before their nested work.
        /// </summary>
        private void OnSaveGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_Target.RegisterOutline(graphicsState);
        }

        private void OnRestoreGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_Target.UncheckTextFile(graphicsState);
        }

        private void OnUpdateGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            m_Target.JoinActivator(graphicsState);
        }

        /// <summary>
        /// Pattern strokes with a shading bracket the work with RegisterOutline and
        /// UncheckTextFile: ViewStore is given the path, SaveForm draws the shading, and ClipDepth
        /// is lowered by one before the closing call. Tiling patterns go through ClearDirectory
        /// with m_Transform instead. Non-pattern strokes go straight to AddFunction. Nothing is
        /// stroked when there is no stroke colour space.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, bool fill)
        {
            if (graphicsState.StrokeColorSpace != null)
            {
                // A Pattern colour space with no StrokePattern set falls through to do nothing,
                // unlike FillPath, which fills such a path plainly.
                if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.StrokePattern != null)
                {
                    if (graphicsState.StrokePattern.Shading != null)
                    {
                        m_Target.RegisterOutline(graphicsState);
                        m_Target.ViewStore(graphicPath, graphicsState);
                        m_Target.SaveForm(graphicsState.StrokePattern.Shading, graphicsState, false, true);
                        // ClipDepth is lowered before UncheckTextFile.
                        graphicsState.ClipDepth -= 1;
                        m_Target.UncheckTextFile(graphicsState);
                        return;
                    }

                    m_Target.RegisterOutline(graphicsState);
                    m_Target.ViewStore(graphicPath, graphicsState);
                    m_Target.ClearDirectory(graphicPath, graphicsState, m_Transform, true);
                    graphicsState.ClipDepth -= 1;
                    m_Target.UncheckTextFile(graphicsState);
                }
                else
                {
                    m_Target.AddFunction(graphicPath, graphicsState, fill);
                }
            }
        }

        /// <summary>
        /// Same structure as StrokePath, with UnregisterActivator and evenOddRule in place of
        /// ViewStore and the stroke flag. Without a fill colour space nothing is drawn.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool evenOddRule)
        {
            if (graphicsState.FillColorSpace != null)
            {
                if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (graphicsState.FillPattern != null)
                    {
                        if (graphicsState.FillPattern.Shading != null)
                        {
                            m_Target.RegisterOutline(graphicsState);
                            m_Target.UnregisterActivator(graphicPath, graphicsState, fillMode, evenOddRule);
                            m_Target.SaveForm(graphicsState.FillPattern.Shading, graphicsState, evenOddRule, false);
                            graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
                            m_Target.UncheckTextFile(graphicsState);
                        }
                        else
                        {
                            m_Target.RegisterOutline(graphicsState);
                            m_Target.UnregisterActivator(graphicPath, graphicsState, fillMode, evenOddRule);
                            m_Target.ClearDirectory(graphicPath, graphicsState, m_Transform, evenOddRule);
                            graphicsState.ClipDepth = graphicsState.ClipDepth - 1;
                            m_Target.UncheckTextFile(graphicsState);
                        }
                    }
                    else
                    {
                        // A Pattern colour space whose pattern is missing is filled as a plain
                        // path through OrderReference.
                        m_Target.OrderReference(graphicPath, graphicsState, fillMode, evenOddRule);
                    }
                }
                else
                {
                    m_Target.OrderReference(graphicPath, graphicsState, fillMode, evenOddRule);
                }
            }
        }

        /// <summary>
        /// Fills and then strokes the same path. The fourth argument is passed to FillPath as its
        /// even-odd flag and to StrokePath as its fill flag.
        /// </summary>
        private void FillAndStrokePath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool fill)
        {
            FillPath(graphicPath, graphicsState, fillMode, fill);

            double miterLimit = graphicsState.MiterLimit;

            // For a zero line width, MiterLimit is set to 0 only while stroking, then put back
            // from the saved value, so later operators see the original limit.
            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = 0;
            }

            StrokePath(graphicPath, graphicsState, fill);

            if (graphicsState.LineWidth == 0)
            {
                graphicsState.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// The path is passed to EditMethod first and then to the target's UnregisterActivator with
        /// the fill mode and rule, the same target call the pattern fills use.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool evenOddRule)
        {
            graphicPath.EditMethod();
            m_Target.UnregisterActivator(graphicPath, graphicsState, fillMode, evenOddRule);
        }

        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState)
        {
            m_Target.SaveForm(shading, graphicsState, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            m_Target.DisablePartition(image, graphicsState);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            m_Target.InsertClient(image, graphicsState);
        }

        /// <summary>
        /// Parses a form XObject stream inside a child state whose CTM is the parent CTM times the
        /// form's Matrix. It draws through the same handlers and target, clipped to the form's
        /// BBox. A form without a BBox array is not drawn at all.
        /// </summary>
        private void ParseFormXObject(PdfCosStream stream, PdfRenderingGraphicsState graphicsState, bool transGroup)
        {
            PdfMatrix m = new PdfMatrix(graphicsState.CTM);

            PdfFormXObject form = new PdfFormXObject(stream);

            PdfMatrix fm = form.Matrix;
            if (fm != null)
            {
                m.Multiply(fm, false);
            }

            // The child state starts as a copy of the parent, so changes made while parsing the
            // form leave graphicsState untouched.
            PdfRenderingGraphicsState childGraphicsState = new PdfRenderingGraphicsState(graphicsState);
            childGraphicsState.DisconnectActivity = true;
            childGraphicsState.CTM = m;
            childGraphicsState.SearchServer = PathAttribute.UpdateGroup(27597);

            PdfCosArray bboxArray = stream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                // When UpdateGroup returns exactly the inverted box 32768, 32768, -32768, -32768,
                // the form is skipped.
                double[] bbox = PaneProvider.UpdateGroup(bboxArray);
                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    return;
                }

                // The clip path is built from the untransformed bbox, before either CheckStub call
                // below changes it.
                if (bbox.Length >= 4)
                {
                    ExtensibleGraphicPath graphicPath = new ViewHelper(bbox);

                    // With a non-Normal blend mode or a soft mask, and outside the next-gen
                    // engine, CheckStub is applied to m and bbox. A transparency group gets the
                    // same call in the opposite case, so each path makes at most one such call.
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.AttachBuilder != null)
                    {
                        if (m_UseNextGenEngine == false)
                        {
                            BuilderLayout.CheckStub(m, bbox);
                        }
                    }

                    PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;

                    if (transparencyGroup != null)
                    {
                        if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.AttachBuilder == null)
                        {
                            if (m_UseNextGenEngine == false)
                            {
                                BuilderLayout.CheckStub(m, bbox);
                            }
                        }

                        // The group opens with the child state before the save and clip, and
                        // closes after the restore, so it encloses all of the form's drawing.
                        BeginTransparencyGroup(bbox, childGraphicsState, transparencyGroup);
                    }

                    // After the target's save call, m is re-read from the child state's CTM.
                    OnSaveGraphicsState(childGraphicsState);
                    m = childGraphicsState.CTM;

                    ClipPath(graphicPath, childGraphicsState, PdfFillMode.EvenOdd, false);

                    // The nested parser starts from the child state and shares the work buffer,
                    // the scratch path and the layer and optional-content settings. It is listed
                    // in m_ParserList so OrderReference can stop it.
                    ResourceEventArgs contentParser = new ResourceEventArgs(childGraphicsState, m_HiddenOCObjects, m_PageIndex, m_ErrorCollection, m_RenderWorkbuffer, m_ParsingPath, m_LayerRenderTarget, m_OptionalContent, m_IsViewerContext, m_RenderThreadCount);

                    contentParser.CloneTextFile = m_ErrorHandling;
                    contentParser.activeNames = m_FontSubstitution;
                    contentParser.Context = new PdfFormXObject(stream);
                    contentParser.UnregisterConfig = m_DecoderContext;
                    m_ParserList.Add(contentParser);
                    ConfigureParserEvents(contentParser);
                    // Only page-content errors are caught here. Unless error handling asks for a
                    // rethrow, parsing of this form stops and the cleanup below still runs.
                    try
                    {
                        contentParser.ParseContent(stream.DecodedStream, true, false);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageContent || m_ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    // HandleEndParsing runs before the events are unhooked.
                    contentParser.HandleEndParsing();
                    UnconfigureParserEvents(contentParser);
                    m_ParserList.Remove(contentParser);

                    // The restore is paired with the save above.
                    OnRestoreGraphicsState(childGraphicsState);

                    if (transparencyGroup != null)
                    {
                        EndTransparencyGroup(graphicsState, transparencyGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the parser's soft-mask event. When a mask is set, its BBox is given to the
        /// target's ShowDockingPane. The mask form is parsed with a neutral state, and
        /// CheckSelection is called afterwards. ShowMenuItem is called whether or not a mask was
        /// set.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.AttachBuilder != null)
            {
                // The mask matrix is the current CTM times the mask's own Matrix; a missing Matrix
                // leaves it equal to the CTM.
                double[] bbox = PaneProvider.UpdateGroup(graphicsState.AttachBuilder.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix maskMatrix = new PdfMatrix(graphicsState.CTM);
                PdfMatrix ctm = graphicsState.CTM;

                if (graphicsState.AttachBuilder.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(graphicsState.AttachBuilder.Mask.Matrix, false);
                }

                // Outside the next-gen engine the bbox passes through CheckStub with the mask
                // matrix and then with m_Transform. The next-gen engine gets the unchanged bbox
                // and has the mask matrix set as the CTM instead.
                if (m_UseNextGenEngine == false)
                {
                    BuilderLayout.CheckStub(maskMatrix, bbox);
                    BuilderLayout.CheckStub(m_Transform, bbox);
                }
                else
                {
                    graphicsState.CTM = maskMatrix;
                }

                m_Target.ShowDockingPane(bbox, graphicsState);
                // The CTM saved in ctm is put back even if the next-gen branch replaced it.
                graphicsState.CTM = ctm;

                // The mask content is drawn with no soft mask, Normal blend and full fill and
                // stroke alpha, so it is not itself masked, blended or faded.
                PdfRenderingGraphicsState maskGraphicsState = new PdfRenderingGraphicsState(graphicsState);
                maskGraphicsState.AttachBuilder = null;
                maskGraphicsState.BlendMode = PdfBlendMode.Normal;
                maskGraphicsState.FillAlpha = 1;
                maskGraphicsState.StrokeAlpha = 1;

                // The mask's TransparencyGroup is cleared while the mask is parsed and put back
                // afterwards.
                PdfGroupXObject transparencyGroup = graphicsState.AttachBuilder.Mask.TransparencyGroup;
                graphicsState.AttachBuilder.Mask.TransparencyGroup = null;
                ParseFormXObject(graphicsState.AttachBuilder.Mask.CosDictionary as PdfCosStream, maskGraphicsState, false);
                graphicsState.AttachBuilder.Mask.TransparencyGroup = transparencyGroup;

                m_Target.CheckSelection(graphicsState);
            }

            m_Target.ShowMenuItem(graphicsState);
        }

        /// <summary>
        /// Passes the pattern and its state to the target's ShowDialog before the pattern cell is
        /// parsed; EndTilingPattern passes it to SplitMenu afterwards.
        /// </summary>
        private void BeginTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            m_Target.ShowDialog(pattern, graphicsState);
        }

        private void EndTilingPattern(GraphicPattern pattern)
        {
            m_Target.SplitMenu(pattern);
        }

        /// <summary>
        /// Builds a GraphicPattern from a pattern dictionary, parses its cell content into the
        /// target between BeginTilingPattern and EndTilingPattern, and stores it as the stroke or
        /// fill pattern. Only PatternType 1 is handled, and a missing PatternType counts as 1.
        /// </summary>
        private void ParseTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool stroke)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // PaintType defaults to 1 (coloured). Any other value builds an uncoloured
                // pattern, but only 2 gets a colour set below.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern pattern = new GraphicPattern();
                // XStep and YStep default to 0 when absent.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // A missing Matrix leaves the identity [1 0 0 1 0 0]. A given one is read as six
                // numbers.
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrix = PaneProvider.UpdateGroup(matrixArray);
                }

                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // The cell is parsed in a fresh state whose CTM is only the pattern matrix, not
                // the page CTM, and with AllContent as its layer target.
                PdfRenderingGraphicsState patternGraphicsState = new PdfRenderingGraphicsState();
                patternGraphicsState.CTM = new PdfMatrix(pattern.Matrix);

                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
                PdfPatternColorSpace patternColorSpace;
                double[] color;

                if (bboxArray != null)
                {
                    double[] bbox = PaneProvider.UpdateGroup(bboxArray);
                    if (bbox.Length >= 4)
                    {
                        pattern.Bbox = bbox;
                        BeginTilingPattern(pattern, patternGraphicsState);

                        // The cell content is parsed only when the pattern has a BBox with at
                        // least four numbers. Without one, the pattern is still stored but has no
                        // cell content or Bbox.
                        ResourceEventArgs contentParser = new ResourceEventArgs(patternGraphicsState, m_HiddenOCObjects, m_PageIndex, m_ErrorCollection, m_RenderWorkbuffer, m_ParsingPath, PdfLayerRenderTarget.AllContent, m_OptionalContent, m_IsViewerContext, m_RenderThreadCount);
                        contentParser.Context = tilingPattern.PatternContainer;
                        contentParser.UnregisterConfig = m_DecoderContext;
                        contentParser.CloneTextFile = m_ErrorHandling;
                        ConfigureParserEvents(contentParser);
                        contentParser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
                        UnconfigureParserEvents(contentParser);

                        EndTilingPattern(pattern);
                    }
                }

                // The pattern is stored on graphicsState whether or not its cell was parsed.
                if (stroke)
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

                // An uncoloured pattern takes its colour from the current stroke or fill colour,
                // read in the base colour space named as the second element of the pattern
                // colour-space array. Only three names are mapped, to RGB, CMYK and Gray; any
                // other name leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    PdfCosArray csArray = patternColorSpace.CosObject as PdfCosArray;

                    if (csArray != null)
                    {
                        if (csArray.Length > 1)
                        {
                            if (csArray[1] is PdfCosName)
                            {
                                string name = (csArray[1] as PdfCosName).Value;

                                if (name == PathAttribute.UpdateGroup(27624))
                                {
                                    baseColorSpace = new PdfRgbColorSpace();
                                }
                                else if (name == PathAttribute.UpdateGroup(27645))
                                {
                                    baseColorSpace = new PdfCmykColorSpace();
                                }
                                else if (name == PathAttribute.UpdateGroup(27668))
                                {
                                    baseColorSpace = new PdfGrayColorSpace();
                                }

                                if (baseColorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // The constant -16777216 is 0xFF000000, full alpha. For
                                    // example, rgb (255, 0, 0) gives -16777216 + 16711680 =
                                    // -65536, which is 0xFFFF0000 (opaque red).
                                    pattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the current text-show event into a path and paints it by text rendering mode.
        /// Fonts matching parentWrapper are routed to ShowType3Text. Other glyphs have their vector
        /// outlines gathered into the shared m_ParsingPath.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.RebuildSymbol.InsertClient.DisposeDrive.CloneEmulator == DeviceDesigner.parentWrapper)
            {
                ShowType3Text(graphicsState);
                return;
            }

            PdfMatrix glyphMatrix = null;
            // m_ParsingPath is shared with nested parsers and reused by each text event, so it is
            // prepared here before this call's glyphs are appended.
            m_ParsingPath.ListAssembly();
            int pointsCount = 0;

            for (int i = 0; i < graphicsState.EnableDatabase.Count; ++i)
            {
                // Each glyph gets a copy of OpenXmlFile with TX and TY set to the glyph's X and Y,
                // so the same text matrix is placed at every glyph position.
                glyphMatrix = new PdfMatrix(graphicsState.OpenXmlFile);
                glyphMatrix.TX = graphicsState.EnableDatabase[i].X;
                glyphMatrix.TY = graphicsState.EnableDatabase[i].Y;

                if (graphicsState.EnableDatabase[i].VectorGlyph != null)
                {
                    for (int j = 0; j < graphicsState.EnableDatabase[i].VectorGlyph.UpdateGroup.Count; ++j)
                    {
                        m_ParsingPath.UncheckTextFile(glyphMatrix.TX, glyphMatrix.TY);
                        // pointsCount is read before the glyph subpath is appended and is passed
                        // with glyphMatrix to DisposeDrive. It marks where this subpath's points
                        // begin in the shared path.
                        pointsCount = m_ParsingPath.PointsCount;
                        m_ParsingPath.JoinSelection(graphicsState.EnableDatabase[i].VectorGlyph.UpdateGroup[j]);
                        m_ParsingPath.DisposeDrive(glyphMatrix, pointsCount);
                        m_ParsingPath.EditMethod();
                    }
                }
            }

            m_ParsingPath.RebuildPackage();

            // A clip path built up by earlier Clip-mode text is applied once text is shown in any
            // other mode, then cleared so it is not applied twice.
            if (graphicsState.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                if (graphicsState.CloneNode != null)
                {
                    ClipPath(graphicsState.CloneNode, graphicsState, PdfFillMode.EvenOdd, false);
                    graphicsState.CloneNode = null;
                }
            }

            // Each mode calls the matching fill, stroke and clip handlers in that order, always
            // with the even-odd rule. Modes not listed draw nothing.
            switch (graphicsState.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    FillPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    StrokePath(m_ParsingPath, graphicsState, true);
                    break;
                case PdfTextRenderingMode.FillAndStroke:
                    FillPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    StrokePath(m_ParsingPath, graphicsState, true);
                    break;
                case PdfTextRenderingMode.FillAndClip:
                    FillPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    ClipPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    break;
                case PdfTextRenderingMode.StrokeAndClip:
                    StrokePath(m_ParsingPath, graphicsState, true);
                    ClipPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    break;
                case PdfTextRenderingMode.FillStrokeAndClip:
                    FillPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    StrokePath(m_ParsingPath, graphicsState, true);
                    ClipPath(m_ParsingPath, graphicsState, PdfFillMode.EvenOdd, true);
                    break;
                // Clip-only text draws nothing. Its outlines are added to CloneNode, which is
                // applied by a later non-Clip text event. The first such text builds a new path
                // object from m_ParsingPath instead of keeping m_ParsingPath, which the next
                // ShowText reuses.
                case PdfTextRenderingMode.Clip:
                    if (graphicsState.CloneNode != null)
                    {
                        graphicsState.CloneNode.JoinSelection(m_ParsingPath);
                    }
                    else
                    {
                        graphicsState.CloneNode = new ExtensibleGraphicPath((GraphicPath)m_ParsingPath);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Draws Type 3 glyphs by wrapping each glyph's content stream in a synthetic form XObject
        /// and parsing it through ParseFormXObject. Glyphs the font returns no stream for are
        /// skipped.
        /// </summary>
        private void ShowType3Text(PdfRenderingGraphicsState graphicsState)
        {
            PdfMatrix glyphMatrix = null;
            ActivityStack font = graphicsState.RebuildSymbol.InsertClient.DisposeDrive as ActivityStack;

            // A font without its own Resources is given the page's Resources, so glyph content can
            // resolve its names.
            if (graphicsState.FontDictionary[PdfNames.Resources] == null)
            {
                graphicsState.FontDictionary[PdfNames.Resources] = m_OwnerPage.CosDictionary[PdfNames.Resources];
            }

            // Glyphs are painted with the fill colour even when they stroke, so stroke colour and
            // colour space are copied from the fill values.
            PdfRenderingGraphicsState glyphGraphicsState = new PdfRenderingGraphicsState(graphicsState);
            glyphGraphicsState.StrokeColor = graphicsState.FillColor;
            glyphGraphicsState.StrokeColorSpace = graphicsState.FillColorSpace;

            // The array is reused for every glyph and refilled by AllocateStore; only element 2 is
            // read.
            double[] glyphBounds = new double[3];

            for (int i = 0; i < glyphGraphicsState.EnableDatabase.Count; ++i)
            {
                glyphMatrix = new PdfMatrix(glyphGraphicsState.OpenXmlFile);
                glyphMatrix.TX = glyphGraphicsState.EnableDatabase[i].X;
                glyphMatrix.TY = glyphGraphicsState.EnableDatabase[i].Y;

                // The CTM is reset from the parent for each glyph before the glyph matrix is
                // multiplied in, so placements do not accumulate.
                glyphGraphicsState.CTM.UpdateFrom(graphicsState.CTM);
                glyphGraphicsState.CTM.Multiply(glyphMatrix);

                PdfMatrix fontMatrix = font.InsertImage;
                PdfStream glyphStream = font.UpdateAssembly(glyphGraphicsState.EnableDatabase[i].GlyphIndex);

                if (glyphStream != null)
                {
                    glyphGraphicsState.RebuildSymbol.AllocateStore(glyphGraphicsState.EnableDatabase[i].GlyphIndex, glyphBounds);
                    // A zero bound is replaced by 10. The synthetic BBox is a square of plus and
                    // minus ten times element 2; for 10 that gives [-100 -100 100 100].
                    if (glyphBounds[2] == 0)
                    {
                        glyphBounds[2] = 10;
                    }

                    // The glyph stream is read from position 0 into a byte array that becomes the
                    // data of a new, standalone form stream.
                    glyphStream.Position = 0;
                    byte[] glyphData = new byte[glyphStream.Length];
                    glyphStream.Read(glyphData, 0, glyphData.Length);

                    PdfCosStream cosStream = new PdfCosStream();
                    cosStream.Stream = glyphData;

                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-glyphBounds[2] * 10));
                    bbox.Add(new PdfCosNumber(-glyphBounds[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphBounds[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphBounds[2] * 10));
                    cosStream[PdfNames.BBox] = bbox;

                    // The font matrix becomes the form's Matrix, so ParseFormXObject maps glyph
                    // space through it onto the glyph's CTM.
                    PdfCosArray matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(fontMatrix.M11));
                    matrix.Add(new PdfCosNumber(fontMatrix.M12));
                    matrix.Add(new PdfCosNumber(fontMatrix.M21));
                    matrix.Add(new PdfCosNumber(fontMatrix.M22));
                    matrix.Add(new PdfCosNumber(fontMatrix.TX));
                    matrix.Add(new PdfCosNumber(fontMatrix.TY));
                    cosStream[PdfNames.Matrix] = matrix;

                    cosStream[PdfNames.Resources] = glyphGraphicsState.FontDictionary[PdfNames.Resources];

                    // The form goes through the same clip, save and restore path as any other
                    // form, with the synthetic BBox as its clip.
                    ParseFormXObject(cosStream, glyphGraphicsState, true);
                }
            }
        }

        /// <summary>
        /// bbox is copied so the caller's form-space box is left as it is. Only the copy goes
        /// through CheckStub with m_Transform, and the target receives both boxes.
        /// </summary>
        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            double[] deviceBox = new double[bbox.Length];
            Array.Copy(bbox, deviceBox, bbox.Length);
            BuilderLayout.CheckStub(m_Transform, deviceBox);
            m_Target.IncreaseDeployment(bbox, deviceBox, graphicsState, transparencyGroup);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup by passing the parent state and the
        /// same group to CloseAssistant.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            m_Target.CloseAssistant(graphicsState, transparencyGroup);
        }
    }
}
