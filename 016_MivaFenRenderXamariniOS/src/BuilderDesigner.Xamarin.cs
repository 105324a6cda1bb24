/*
 * Renders a PDF page, or a single annotation appearance, by feeding content streams to XmlFile
 * parsers and routing their events to a DirectoryQueue device. IncreaseTextFile builds the
 * page-to-device matrix from the crop box and rotation. JoinLine then merges the page's content
 * streams, parses them and draws each visible annotation; SaveProcess and HideServer do the same
 * for one annotation. The event handlers turn parsed paths, text, shadings, images, soft masks and
 * patterns into device calls, and BuildAction recurses into form streams. Nested parsers read the
 * settings that JoinLine or HideServer copies into fields and the device that an entry method
 * stores, so one of those must run first. BatchBuildEditor sets a flag checked between steps and
 * stops each parser in the active list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BuilderDesigner
    {
        /// <summary>
        /// Shared path reused by every nested parser and by SaveResource, which rebuilds it from
        /// scratch for each text call; it comes from the settings' ParsingGraphicPath when one is
        /// supplied.
        /// </summary>
        private ExtensibleGraphicPath graphicsPathRenderingGraphicPath;
        private bool graphicsStateRenderingIgnoreText;
        /// <summary>
        /// Thread count handed to every parser; JoinLine and HideServer store a RenderThreadCount
        /// of zero as 1.
        /// </summary>
        private int pageRenderingRenderThreadCount;
        /// <summary>
        /// Work buffer passed to every parser this instance creates; either the caller's
        /// RenderListWorkbuffer or a private 1 MiB array.
        /// </summary>
        private byte[] imageFigureArrayContainer;
        /// <summary>
        /// When true, BuildAction and UpdateMethod skip the CopyPackage calls on boxes, and
        /// UpdateMethod assigns the form matrix to the CTM instead.
        /// </summary>
        private bool pagePositionCancel;
        private PdfPage graphicsPathRenderingPage;
        private int looseTilingPatternRenderingFlags;
        /// <summary>
        /// Caller-owned list; non-fatal exceptions are appended here as GenericError entries tagged
        /// with the rendering flags.
        /// </summary>
        private List<PdfRenderingError> loosePagePositionXObjectRenderingRenderingError;
        private PdfRenderingErrorHandling loosePagePositionXObjectRenderingErrorHandling;
        /// <summary>
        /// Page-to-device matrix set by IncreaseTextFile or SaveProcess; tiling-pattern calls,
        /// soft-mask boxes and transparency-group boxes are mapped through it.
        /// </summary>
        private PdfMatrix formXObjectRenderingBoundingBox;
        /// <summary>
        /// Device that every event handler writes to. It is null until IncreaseTextFile or
        /// SaveProcess stores it, so no parsing may start earlier.
        /// </summary>
        private DirectoryQueue variablePagePositionDevice;
        /// <summary>
        /// Parsers currently parsing. They are added just before ParseContent and removed after it,
        /// so BatchBuildEditor can reach nested form parsers as well as the page parser.
        /// </summary>
        private List<XmlFile> graphicsStateRenderingAnnotations;
        private PdfImageDecoderContext graphicsPathRenderingDecodeContext;
        private PdfFontSubstitution graphicsPathRenderingFontSubstitution;
        private Dictionary<long, object> graphicsPathRenderingGlobalCache;
        private PdfLayerRenderTarget graphicsPathRenderingLayerRenderTarget;
        private PdfCosDictionary graphicsPathRenderingRemoveTemplate;
        /// <summary>
        /// Stop flag set only by BatchBuildEditor and checked before and between content streams
        /// and annotations; once set, it stays set for this instance.
        /// </summary>
        private bool formRenderingCancel;

        /// <summary>
        /// Stores the page, flags and error list. It takes shared scratch objects from
        /// settings.InternalContext when present, so several pages can reuse one buffer and one
        /// path.
        /// </summary>
        internal BuilderDesigner(PdfPage page, int renderingFlags, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
        {
            this.graphicsPathRenderingPage = page;
            this.graphicsStateRenderingAnnotations = new List<XmlFile>();
            this.formRenderingCancel = false;
            this.pagePositionCancel = false;
            this.looseTilingPatternRenderingFlags = renderingFlags;
            this.loosePagePositionXObjectRenderingRenderingError = renderingErrors;

            
            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                imageFigureArrayContainer = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                imageFigureArrayContainer = new byte[1048576];
            }
            
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                graphicsPathRenderingGraphicPath = settings.InternalContext.ParsingGraphicPath;
                // The supplied path has JoinVector called on it before this instance starts using
                // it.
                graphicsPathRenderingGraphicPath.JoinVector();
            }
            else
            {
                graphicsPathRenderingGraphicPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Read-only view of the rendering flags passed to the constructor.
        /// </summary>
        internal int SearchActivity
        {
            get
            {
                return looseTilingPatternRenderingFlags;
            }
        }

        
        /// <summary>
        /// Entry point for a whole page. It builds formXObjectRenderingBoundingBox, adjusts it for
        /// the two processing options, stores the device and renders through JoinLine. Nothing is
        /// stored or drawn if BatchBuildEditor already ran.
        /// </summary>
        internal void IncreaseTextFile(PdfTileRenderer graphicRenderer, DirectoryQueue device, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> processingOptions)
        {
            // A page without a CropBox falls back to its MediaBox.
            PdfStandardRectangle cropBoxRectangle = graphicsPathRenderingPage.CropBox ?? graphicsPathRenderingPage.MediaBox;
            BoundingBox cropBox = new BoundingBox(cropBoxRectangle.LLX, cropBoxRectangle.LLY, cropBoxRectangle.URX, cropBoxRectangle.URY);

            // The rectangle used below is rebuilt from the BoundingBox's X1, Y1, X2 and Y2 rather
            // than read straight from the page.
            cropBoxRectangle = new PdfStandardRectangle(cropBox.X1, cropBox.Y1, cropBox.X2, cropBox.Y2);

            formXObjectRenderingBoundingBox = new PdfMatrix();

            const double scale = 1;

            const double yAxisFlip = 1;

            // The translation by (-LLX, -URY) moves the crop box's top-left corner to the origin.
            // For a box 0 0 612 792 it is (0, -792). The scale then negates y (scale and yAxisFlip
            // are both 1), and the page's Rotation is applied last.
            formXObjectRenderingBoundingBox.Translate(-cropBoxRectangle.LLX, -cropBoxRectangle.URY);
            formXObjectRenderingBoundingBox.Multiply(PdfMatrix.ScaledMatrix(scale, -yAxisFlip), true);
            formXObjectRenderingBoundingBox.Multiply(PdfMatrix.RotatedMatrix(graphicsPathRenderingPage.Rotation), true);

            
            // Either option key switches to the alternative matrix path. JoinLine later recomputes
            // pagePositionCancel from the 3650 key alone, so with only the 30406 key present the
            // flag set here is false again during parsing.
            if (processingOptions.ContainsKey(ActivitySettings.TestLine(3650)) || processingOptions.ContainsKey(ActivitySettings.TestLine(30406)))
            {
                
                pagePositionCancel = true;
                
                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface's width and height but moves its origin to 0,0.
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                
                if (graphicRenderer != null)
                {
                    // With a tile renderer present, the matrix built above is replaced by the one
                    // GetRenderingMatrix returns for the same crop box and rotation.
                    formXObjectRenderingBoundingBox = graphicRenderer.GraphicRenderer.GetRenderingMatrix(cropBoxRectangle.LLX, cropBoxRectangle.LLY, cropBoxRectangle.URX, cropBoxRectangle.URY, graphicsPathRenderingPage.Rotation);
                }
            }

            
            if (formRenderingCancel == false)
            {
                variablePagePositionDevice = device;
                
                JoinLine(device, xOffset, yOffset, settings, processingOptions);
            }
        }

        
        /// <summary>
        /// Entry point for drawing one annotation on its own. The matrix only shifts by the
        /// annotation's height and flips y, without the page crop box, and HideServer does the
        /// rendering with requestType choosing a check widget's state.
        /// </summary>
        internal void SaveProcess(PdfAnnotation annotation, DirectoryQueue device, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> processingOptions, int requestType)
        {
            variablePagePositionDevice = device;

            PdfCosArray rectArr = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rectArr != null)
            {
                double annotationBoxHeight = 0;

                if (rectArr.Length > 3)
                {
                    // Height is taken from Rect elements 1 and 3 regardless of their order. Rect
                    // [100 200 300 250] gives |250 - 200| = 50, so the translation is (0, -50).
                    // With fewer than four elements it stays 0.
                    annotationBoxHeight = Math.Abs(rectArr.GetElementAsNumber(3) - rectArr.GetElementAsNumber(1));
                }

                formXObjectRenderingBoundingBox = new PdfMatrix();

                const double scale = 1;

                const double yAxisFlip = 1;

                formXObjectRenderingBoundingBox.Translate(0, -annotationBoxHeight);
                formXObjectRenderingBoundingBox.Multiply(PdfMatrix.ScaledMatrix(scale, -yAxisFlip), true);
                formXObjectRenderingBoundingBox.Multiply(PdfMatrix.RotatedMatrix(graphicsPathRenderingPage.Rotation), true);

                
                if (processingOptions.ContainsKey(ActivitySettings.TestLine(3650)) || processingOptions.ContainsKey(ActivitySettings.TestLine(30406)))
                {
                    
                    pagePositionCancel = true;
                    
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // HideServer is reached only when Rect is an array; otherwise nothing is drawn and
                // no error is recorded.
                HideServer(annotation, device, xOffset, yOffset, settings, processingOptions, requestType);
            }
        }

        
        /// <summary>
        /// Cancels rendering: the flag makes JoinLine and HideServer return at their next check,
        /// and Stop is called on each parser still in the active list.
        /// </summary>
        internal void BatchBuildEditor()
        {
            formRenderingCancel = true;
            for (int index = 0; index < graphicsStateRenderingAnnotations.Count; index++)
            {
                graphicsStateRenderingAnnotations[index].Stop();
            }
        }

        
        /// <summary>
        /// Caches settings in the fields that nested parsers read and builds the image decoder
        /// context from option keys. It merges the page content and parses it, then draws the
        /// annotations with text, images and graphics forced on. Exceptions are rethrown or
        /// recorded according to settings.ErrorHandling.
        /// </summary>
        private void JoinLine(DirectoryQueue device, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> processingOptions)
        {
            graphicsPathRenderingLayerRenderTarget = settings.LayerRenderTarget;
            graphicsPathRenderingRemoveTemplate = settings.RemoveTemplate;
            graphicsPathRenderingFontSubstitution = settings.FontSubstitution;
            graphicsPathRenderingGlobalCache = settings.GlobalCache;
            // This overwrites any value IncreaseTextFile set, using the 3650 key only.
            pagePositionCancel = processingOptions.ContainsKey(ActivitySettings.TestLine(3650));
            loosePagePositionXObjectRenderingErrorHandling = settings.ErrorHandling;
            PdfStandardRectangle cropBox = graphicsPathRenderingPage.CropBox ?? graphicsPathRenderingPage.MediaBox;
            // One decoder context is created per call and shared by the page parser and every
            // nested form parser; each flag is true only when its option key is present.
            graphicsPathRenderingDecodeContext = new PdfImageDecoderContext();
            graphicsPathRenderingDecodeContext.DecodeForRendering = processingOptions.ContainsKey(ActivitySettings.TestLine(30431));
            graphicsPathRenderingDecodeContext.DecodeForNextGenEngine = processingOptions.ContainsKey(ActivitySettings.TestLine(3650));
            graphicsPathRenderingDecodeContext.DecodeForNextGenNativeEngine = processingOptions.ContainsKey(ActivitySettings.TestLine(30464));
            graphicsPathRenderingDecodeContext.DecodeToBgra = processingOptions.ContainsKey(ActivitySettings.TestLine(30501));
            graphicsPathRenderingDecodeContext.AlignStrideTo4Bytes = processingOptions.ContainsKey(ActivitySettings.TestLine(30526));
            graphicsPathRenderingDecodeContext.Force32BitImages = processingOptions.ContainsKey(ActivitySettings.TestLine(30565));

            PdfCosArray pageContents = graphicsPathRenderingPage.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream array = null;
            if (pageContents != null)
            {
                // An array of content streams is concatenated into one stream and wrapped in q and
                // Q, so graphics-state changes inside the page content cannot leak into the
                // annotation drawing that follows.
                array = new PdfBlockStream();
                ((Stream)array).WriteByte((byte)'q');
                ((Stream)array).WriteByte((byte)'\n');

                for (int i = 0; i < pageContents.Length; ++i)
                {
                    // A stop between streams returns before anything is parsed, and annotations
                    // are not drawn.
                    if (formRenderingCancel)
                    {
                        return;
                    }
                    PdfCosStream cosStream = pageContents[i] as PdfCosStream;

                    if (cosStream != null)
                    {
                        // A space follows each stream so that the last token of one stream and the
                        // first token of the next cannot run together. Array entries that are not
                        // streams are skipped.
                        cosStream.DecodedStream.WriteTo((System.IO.Stream)array);
                        ((Stream)array).WriteByte((byte)' ');
                    }
                }

                ((Stream)array).WriteByte((byte)'Q');
                ((Stream)array).WriteByte((byte)'\n');
                // Both branches pass the assembled stream and the crop box to
                // PdfPageRenderer.RemoveDirectory before parsing. If Contents is neither an array
                // nor a stream, array stays null and only annotations are drawn.
                PdfPageRenderer.RemoveDirectory(array, cropBox);
            }
            else
            {
                PdfCosStream pageContentStream = graphicsPathRenderingPage.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (pageContentStream != null)
                {
                    // A single content stream's decoded data is used in place, with one newline
                    // byte written to it.
                    array = pageContentStream.DecodedStream;
                    ((Stream)array).WriteByte((byte)'\n');
                    PdfPageRenderer.RemoveDirectory(array, cropBox);
                }
            }

            
            if (formRenderingCancel)
            {
                return;
            }

            // Viewer contexts, multithreaded rendering and ConditionEventArgs devices all set the
            // flag passed to every parser as its ignore-text argument.
            graphicsStateRenderingIgnoreText = settings.IsViewerContext || settings.RenderThreadCount > 0 || device is ConditionEventArgs;

            pageRenderingRenderThreadCount = settings.RenderThreadCount;
            
            // Only zero is mapped to 1; any other value is passed to the parsers unchanged.
            if (pageRenderingRenderThreadCount == 0)
            {
                pageRenderingRenderThreadCount = 1;
            }

            try
            {
                // The parser is built even without page content because the annotation loop below
                // uses its RemoveDevice to evaluate optional content.
                XmlFile parser = new XmlFile(graphicsPathRenderingGlobalCache, looseTilingPatternRenderingFlags, loosePagePositionXObjectRenderingRenderingError, imageFigureArrayContainer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.RemoveTemplate, graphicsStateRenderingIgnoreText, pageRenderingRenderThreadCount);
                if (array != null)
                {
                    ((Stream)array).Position = 0;
                    parser.keywordsID = graphicsPathRenderingFontSubstitution;
                    parser.DisconnectResource = graphicsPathRenderingDecodeContext;
                    parser.Context = graphicsPathRenderingPage;
                    parser.CloneDeployment = loosePagePositionXObjectRenderingErrorHandling;

                    // Registered before ListAddin and ParseContent so BatchBuildEditor can stop it
                    // while it runs. It is removed only after a normal finish.
                    graphicsStateRenderingAnnotations.Add(parser);

                    
                    // Handlers must be attached before ParseContent, because everything the parser
                    // finds reaches the device only through these events, and they are detached
                    // straight after.
                    ListAddin(parser);
                    
                    parser.ParseContent(array, true, true, new HashSet<PdfCosDictionary>());

                    
                    RemoveTemplate(parser);

                    graphicsStateRenderingAnnotations.Remove(parser);
                }
                
                
                // Annotation appearances are always drawn with text, images and graphics turned
                // on, whatever the page settings say. The caller's flags are put back when the
                // loop finishes, returns early on a stop, or throws.
                bool oldRTText = settings.RenderText;
                bool oldRTImages = settings.RenderImages;
                bool oldRTGraphics = settings.RenderGraphics;
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn here only when the internal context carries no Data.
                if (settings.InternalContext.Data == null)
                {
                    for (int index = 0; index < graphicsPathRenderingPage.Annotations.Count; index++)
                    {
                        if (formRenderingCancel)
                        {
                            // Returning from inside the try still runs the finally below, so the
                            // caller's flags are restored and the device's ClearConfig is called.
                            return;
                        }

                        bool render = true;
                        PdfCosDictionary optionalContent = graphicsPathRenderingPage.Annotations[index].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (optionalContent != null)
                        {
                            // An annotation with an /OC dictionary is drawn only if RemoveDevice
                            // returns true for it against the layer render target.
                            render = parser.RemoveDevice(optionalContent, settings.LayerRenderTarget);
                        }

                        if (render)
                        {
                            if (graphicsPathRenderingPage.Annotations[index].Type == PdfAnnotationType.Widget)
                            {
                                // Widgets obey only their own Visibility and RenderFormFields; the
                                // Hidden, Invisible and RenderAnnotations checks apply only to
                                // other annotation types.
                                if ((graphicsPathRenderingPage.Annotations[index] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || settings.RenderFormFields == false)
                                {
                                    continue;
                                }
                            }
                            else if (settings.RenderAnnotations == false || graphicsPathRenderingPage.Annotations[index].Hidden == true || graphicsPathRenderingPage.Annotations[index].Invisible == true)
                            {
                                continue;
                            }

                            // -1 tells RenderAnnotation to use the widget's own checked state and
                            // to place the appearance at its Rect position on the page.
                            RenderAnnotation(graphicsPathRenderingPage.Annotations[index], -1);
                        }
                    }
                    
                }
                }
                finally
                {
                    settings.RenderText = oldRTText;
                    settings.RenderImages = oldRTImages;
                    settings.RenderGraphics = oldRTGraphics;
                    // ClearConfig runs once the annotation stage is entered, even on a stop or an
                    // exception there. An exception from the page content parse skips it.
                    device.ClearConfig();
                }
                
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under SkipErrors or ThrowExceptionForAnyErrors;
                // under any other mode it is dropped without being recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.SkipErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
                // dropped without being recorded.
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
                
                // Any other exception is recorded with the rendering flags and its message, and
                // rendering of this page ends without throwing.
                PdfRenderingError re = new PdfRenderingError(looseTilingPatternRenderingFlags, PdfRenderingErrorType.GenericError, e.Message);
                loosePagePositionXObjectRenderingRenderingError.Add(re);
            }
        }

        
        /// <summary>
        /// Single-annotation counterpart of JoinLine: it caches the same settings and decoder
        /// context and then draws only the given annotation. ClearConfig runs only when
        /// RenderAnnotation finishes without throwing. The error handling matches JoinLine's.
        /// </summary>
        internal void HideServer(PdfAnnotation annotation, DirectoryQueue device, double xOffset, double yOffset, PdfRendererSettings settings, Dictionary<string, string> processingOptions, int requestType)
        {
            graphicsPathRenderingLayerRenderTarget = settings.LayerRenderTarget;
            graphicsPathRenderingRemoveTemplate = settings.RemoveTemplate;
            graphicsPathRenderingFontSubstitution = settings.FontSubstitution;
            graphicsPathRenderingGlobalCache = settings.GlobalCache;
            pagePositionCancel = processingOptions.ContainsKey(ActivitySettings.TestLine(3650));
            loosePagePositionXObjectRenderingErrorHandling = settings.ErrorHandling;
            graphicsPathRenderingDecodeContext = new PdfImageDecoderContext();
            graphicsPathRenderingDecodeContext.DecodeForRendering = processingOptions.ContainsKey(ActivitySettings.TestLine(30431));
            graphicsPathRenderingDecodeContext.DecodeForNextGenEngine = processingOptions.ContainsKey(ActivitySettings.TestLine(3650));
            graphicsPathRenderingDecodeContext.DecodeForNextGenNativeEngine = processingOptions.ContainsKey(ActivitySettings.TestLine(30464));
            graphicsPathRenderingDecodeContext.DecodeToBgra = processingOptions.ContainsKey(ActivitySettings.TestLine(30501));
            graphicsPathRenderingDecodeContext.AlignStrideTo4Bytes = processingOptions.ContainsKey(ActivitySettings.TestLine(30526));
            graphicsPathRenderingDecodeContext.Force32BitImages = processingOptions.ContainsKey(ActivitySettings.TestLine(30565));

            // Unlike JoinLine, this check comes after the fields are cached, so a stopped instance
            // still has its settings refreshed.
            if (formRenderingCancel)
            {
                return;
            }

            this.graphicsStateRenderingIgnoreText = settings.IsViewerContext || settings.RenderThreadCount > 0 || device is ConditionEventArgs;

            pageRenderingRenderThreadCount = settings.RenderThreadCount;
            
            if (pageRenderingRenderThreadCount == 0)
            {
                pageRenderingRenderThreadCount = 1;
            }
            
            try
            {

                
                new XmlFile(graphicsPathRenderingGlobalCache, looseTilingPatternRenderingFlags, this.loosePagePositionXObjectRenderingRenderingError, this.imageFigureArrayContainer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.RemoveTemplate, this.graphicsStateRenderingIgnoreText, pageRenderingRenderThreadCount);
                
                // requestType 1 selects a check widget's checked appearance and 0 its unchecked
                // one, and the appearance is drawn at the origin rather than at its Rect position.
                RenderAnnotation(annotation, requestType);

                
                device.ClearConfig();

                
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.SkipErrors || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
                
                PdfRenderingError re = new PdfRenderingError(looseTilingPatternRenderingFlags, PdfRenderingErrorType.GenericError, e.Message);
                loosePagePositionXObjectRenderingRenderingError.Add(re);
            }
        }

        
        /// <summary>
        /// Picks an appearance stream, generating one when the annotation has none, and computes
        /// the matrix that maps its BBox onto the annotation Rect. It then draws the stream as a
        /// form through BuildAction with a fresh recursion set.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int requestType)
        {
            
            PdfCosStream appearanceStream = null;
            
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;

            if (checkWidget != null)
            {
                // With requestType -1 the widget's Checked value decides; otherwise only
                // requestType 1 selects the checked appearance. For example, requestType 0 draws
                // the unchecked appearance even when the box is checked.
                PdfAnnotationAppearance ap = (requestType == -1 ? checkWidget.Checked : requestType == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                
                if (ap != null)
                {
                    appearanceStream = ap.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Check widgets never get a generated appearance; if their chosen state has none,
            // nothing is drawn.
            if (appearanceStream == null && checkWidget == null)
            {
                
                
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle visualRect = annotation.VisualRectangle;
                    if (visualRect.Width > 0)
                    {
                        if (visualRect.Height > 0)
                        {
                            // An appearance is created only for a visual rectangle with positive
                            // width and height, and NormalAppearance is read again afterward.
                            annotation.CreateAppearance(true);
                            
                            if (annotation.NormalAppearance != null)
                            {
                                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (appearanceStream != null)
            {
                PdfCosArray rectArr = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rectArr != null)
                {
                    double rl, bl, rr, br;
                    ClearConfig(rectArr, out rl, out bl, out rr, out br);

                    double rectw = rr - rl;
                    double recth = br - bl;

                    PdfCosArray bboxArr = appearanceStream[PdfNames.BBox] as PdfCosArray;

                    // A zero-width or zero-height Rect, a missing BBox, or a side of 65535 or more
                    // draws nothing.
                    if (bboxArr != null && rectw != 0 && recth != 0)
                    {
                        if (rectw < 65535 && recth < 65535)
                        {
                            double[] bbox = new double[4];
                            ClearConfig(bboxArr, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);

                            PdfCosArray normApMatrix = appearanceStream[PdfNames.Matrix] as PdfCosArray;

                            
                            // An appearance without /Matrix uses a new PdfMatrix.
                            PdfMatrix matrix = normApMatrix != null ? TemplateInfo.CheckVector(normApMatrix) : new PdfMatrix();

                            
                            double[] bboxt = new double[4];
                            bboxt[0] = bbox[0];
                            bboxt[1] = bbox[1];
                            bboxt[2] = bbox[2];
                            bboxt[3] = bbox[3];
                            // The scale and offset below come from bboxt after CopyPackage is
                            // applied with the appearance matrix; bbox keeps the values as read.
                            TemplateInfo.CopyPackage(matrix, bboxt);

                            
                            // Scale maps the box onto the Rect: Rect width 200 over bboxt x from 0
                            // to 100 gives scaleX 2. A box of zero width gives scale 0 instead of
                            // dividing by zero.
                            double scaleX = bboxt[2] == bboxt[0] ? 0 : rectw / (bboxt[2] - bboxt[0]);
                            double scaleY = bboxt[3] == bboxt[1] ? 0 : recth / (bboxt[3] - bboxt[1]);

                            
                            double translateX = -(bboxt[0] * scaleX);
                            double translateY = -(bboxt[1] * scaleY);

                            if (requestType == -1)
                            {
                                // For page drawing the Rect's lower-left corner is added. With
                                // Rect [100 200 300 250] and bboxt starting at 0,0 the translation
                                // is (100, 200); other requestType values keep only the box
                                // offset.
                                translateX = rl - (bboxt[0] * scaleX);
                                translateY = bl - (bboxt[1] * scaleY);
                            }

                            PdfMatrix initialRenderingMatrix = new PdfMatrix(scaleX, 0, 0, scaleY, translateX, translateY);

                            
                            PdfRenderingGraphicsState rgs = new PdfRenderingGraphicsState();
                            rgs.CTM = new PdfMatrix(initialRenderingMatrix);

                            BuildAction(appearanceStream, rgs, false, new HashSet<PdfCosDictionary>());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads elements 0 to 3 of the array as left, bottom, right, top and swaps pairs so that
        /// left &lt;= right and bottom &lt;= top. For example [300 250 100 200] gives left 100,
        /// bottom 200, right 300, top 250.
        /// </summary>
        private void ClearConfig(PdfCosArray cosArray, out double left, out double bottom, out double right, out double top)
        {
            left = cosArray.GetElementAsNumber(0);
            bottom = cosArray.GetElementAsNumber(1);
            right = cosArray.GetElementAsNumber(2);
            top = cosArray.GetElementAsNumber(3);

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
        /// Attaches this instance's handlers to each parser event; RemoveTemplate must mirror it
        /// exactly.
        /// </summary>
        private void ListAddin(XmlFile parser)
        {
            parser.rootSession += new DialogConverter(RegisterImage);
            parser.currentCancel += new ProcessDesigner(InsertOutline);
            parser.wrapperToken += new TextFileDesigner(GeneratePlugin);
            parser.previousReason += new PageContext(DeleteBookmark);
            parser.outputCollection += new NodeLoader(GenerateDeployment);
            parser.parentKeywords += new PageSerializer(AllocateTreeNode);
            parser.session += new XmlFileSite(ClearPane);
            parser.messageID += new PartitionSet(NavigateStore);
            parser.syncObjectCount += new BitmapScope(UpdateMethod);
            parser.reasonHeader += new FunctionContext(ExitDrive);
            parser.nameEnabled += new FunctionContext(ReplaceReference);
            parser.parentName += new PartitionEventArgs(BuildAction);
            parser.sessionDisposed += new SymbolSerializer(UpdateXmlFile);
            parser.captionInitialized += new FormHelper(SaveResource);
        }

        
        private void RemoveTemplate(XmlFile parser)
        {
            // Removal works with newly created delegates because C# delegates with the same target
            // and method compare equal, so each line cancels the matching line in ListAddin.
            parser.rootSession -= new DialogConverter(RegisterImage);
            parser.currentCancel -= new ProcessDesigner(InsertOutline);
            parser.wrapperToken -= new TextFileDesigner(GeneratePlugin);
            parser.previousReason -= new PageContext(DeleteBookmark);
            parser.outputCollection -= new NodeLoader(GenerateDeployment);
            parser.parentKeywords -= new PageSerializer(AllocateTreeNode);
            parser.session -= new XmlFileSite(ClearPane);
            parser.messageID -= new PartitionSet(NavigateStore);
            parser.syncObjectCount -= new BitmapScope(UpdateMethod);
            parser.reasonHeader -= new FunctionContext(ExitDrive);
            parser.nameEnabled -= new FunctionContext(ReplaceReference);
            parser.parentName -= new PartitionEventArgs(BuildAction);
            parser.sessionDisposed -= new SymbolSerializer(UpdateXmlFile);
            parser.captionInitialized -= new FormHelper(SaveResource);
        }

        #region Event Handling

        
        /// <summary>
        /// This handler and the next two forward directly to the stored device. They require
        /// variablePagePositionDevice to have been set by IncreaseTextFile or SaveProcess.
        /// </summary>
        void RegisterImage(PdfRenderingGraphicsState rgs)
        {
            variablePagePositionDevice.OpenPlugin(rgs);
        }

        
        void InsertOutline(PdfRenderingGraphicsState rgs)
        {
            variablePagePositionDevice.ReplaceToolbar(rgs);
        }

        
        void GeneratePlugin(PdfRenderingGraphicsState rgs)
        {
            variablePagePositionDevice.OpenContext(rgs);
        }

        
        /// <summary>
        /// Stroke handler. Nothing is drawn when the stroke color space is null. A pattern color
        /// space with a null StrokePattern falls through to the plain RemoveDirectory call.
        /// </summary>
        void DeleteBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState rgs, bool isStroke)
        {
            if (rgs.StrokeColorSpace != null)
            {
                if (rgs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && rgs.StrokePattern != null)
                {
                    if (rgs.StrokePattern.Shading != null)
                    {
                        // Shading patterns: the path is passed to ExtractImage between OpenPlugin
                        // and ReplaceToolbar, and the shading is painted in between. ClipDepth is
                        // lowered by one before ReplaceToolbar.
                        variablePagePositionDevice.OpenPlugin(rgs);
                        variablePagePositionDevice.ExtractImage(path, rgs);
                        variablePagePositionDevice.JoinVector(rgs.StrokePattern.Shading, rgs, false, true);
                        rgs.ClipDepth = rgs.ClipDepth - 1;
                        variablePagePositionDevice.ReplaceToolbar(rgs);
                    }
                    else
                    {
                        variablePagePositionDevice.OpenPlugin(rgs);
                        variablePagePositionDevice.ExtractImage(path, rgs);
                        // Tiling patterns use the same bracket but paint through SearchActivity
                        // with the page-to-device matrix.
                        variablePagePositionDevice.SearchActivity(path, rgs, formXObjectRenderingBoundingBox, true);
                        rgs.ClipDepth = rgs.ClipDepth - 1;
                        variablePagePositionDevice.ReplaceToolbar(rgs);
                    }
                }
                else
                {
                    variablePagePositionDevice.RemoveDirectory(path, rgs, isStroke);
                }
            }
        }

        
        /// <summary>
        /// Fill handler, built like DeleteBookmark but using FindXmlFile for the path and
        /// ShowActivity for plain colors. It passes applyClip on to the device, and to JoinVector
        /// for shading patterns.
        /// </summary>
        void GenerateDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState rgs, PdfFillMode fillMode, bool applyClip)
        {
            if (rgs.FillColorSpace != null)
            {
                if (rgs.FillColorSpace.Type == PdfColorSpaceType.Pattern && rgs.FillPattern != null)
                {
                    if (rgs.FillPattern.Shading != null)
                    {                    
                        variablePagePositionDevice.OpenPlugin(rgs);
                        variablePagePositionDevice.FindXmlFile(path, rgs, fillMode, applyClip);
                        variablePagePositionDevice.JoinVector(rgs.FillPattern.Shading, rgs, applyClip, false);
                        rgs.ClipDepth = rgs.ClipDepth - 1;
                        variablePagePositionDevice.ReplaceToolbar(rgs);
                    }
                    else
                    {
                        variablePagePositionDevice.OpenPlugin(rgs);
                        variablePagePositionDevice.FindXmlFile(path, rgs, fillMode, applyClip);
                        variablePagePositionDevice.SearchActivity(path, rgs, formXObjectRenderingBoundingBox, applyClip);
                        rgs.ClipDepth = rgs.ClipDepth - 1;
                        variablePagePositionDevice.ReplaceToolbar(rgs);
                    }
                }
                else
                {
                    variablePagePositionDevice.ShowActivity(path, rgs, fillMode, applyClip);
                }
            }
        }

        
        /// <summary>
        /// Fill-then-stroke handler. While the stroke is drawn, a line width of 0 forces MiterLimit
        /// to 0, and the old limit is restored afterward.
        /// </summary>
        void AllocateTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState rgs, PdfFillMode fillMode, bool applyClip)
        {
            GenerateDeployment(path, rgs, fillMode, applyClip);

            double oldMiterLimit = rgs.MiterLimit;
            
            
            if (rgs.LineWidth == 0)
            {
                rgs.MiterLimit = 0;
            }
            DeleteBookmark(path, rgs, applyClip);

            
            if (rgs.LineWidth == 0)
            {
                rgs.MiterLimit = oldMiterLimit;
            }
        }

        
        /// <summary>
        /// Clip handler: path.OpenPlugin runs on the path before it goes to FindXmlFile.
        /// BuildAction uses it for form boxes and SaveResource for text clips.
        /// </summary>
        void ClearPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState rgs, PdfFillMode fillMode, bool applyClip)
        {
            path.OpenPlugin();
            variablePagePositionDevice.FindXmlFile(path, rgs, fillMode, applyClip);
        }

        
        void NavigateStore(GraphicShading shading, PdfRenderingGraphicsState rgs)
        {
            // Shading events are always passed with true and false as the two flags, unlike the
            // pattern paths above.
            variablePagePositionDevice.JoinVector(shading, rgs, true, false);
        }

        
        void ExitDrive(GraphicImage image, PdfRenderingGraphicsState rgs)
        {
            variablePagePositionDevice.EditIcon(image, rgs);
        }

        
        void ReplaceReference(GraphicImage image, PdfRenderingGraphicsState rgs)
        {
            variablePagePositionDevice.PublishTreeNode(image, rgs);
        }

        #endregion

        
        /// <summary>
        /// Draws a form stream under rgs: it combines the CTM with the form's Matrix, opens a
        /// device bracket clipped to the form BBox and parses the form with a nested parser.
        /// Transparency groups are opened and closed around the parse. processedStreams holds the
        /// forms currently being drawn, so a form that references itself is skipped.
        /// </summary>
        private void BuildAction(PdfCosStream formStream, PdfRenderingGraphicsState rgs, bool saveState, HashSet<PdfCosDictionary> processedStreams)
        {
            
            if (processedStreams.Contains(formStream))
            {
                return;
            }
            processedStreams.Add(formStream);

            // A copy of the CTM is used so the caller's state is not changed by the form matrix.
            PdfMatrix xfMatrix = new PdfMatrix(rgs.CTM);
            PdfFormXObject xform = new PdfFormXObject(formStream);

            if (xform.Matrix != null)
            {
                xfMatrix.Multiply(xform.Matrix, false);
            }

            PdfRenderingGraphicsState xfRenderingGraphicsState = new PdfRenderingGraphicsState(rgs);
            xfRenderingGraphicsState.FormatDisk = true;
            xfRenderingGraphicsState.CTM = xfMatrix;
            xfRenderingGraphicsState.SaveTeltanex = ActivitySettings.TestLine(30598);

            PdfCosArray bboxArr = formStream[PdfNames.BBox] as PdfCosArray;

            if (bboxArr != null)
            {
                double[] bbox = ControlManager.TestLine(bboxArr);

                // A box of exactly these four values ends the call without drawing.
                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    return;
                }

                if (bbox.Length >= 4)
                {
                    // clipPath is built from bbox before either CopyPackage call below.
                    ExtensibleGraphicPath clipPath = new NodeDesigner(bbox);
                    if (rgs.BlendMode != PdfBlendMode.Normal || rgs.NavigateMemory != null)
                    {
                        
                        if (pagePositionCancel == false)
                        {
                            TemplateInfo.CopyPackage(xfMatrix, bbox);
                        }
                    }

                    PdfTransparencyGroup transGroup = xform.TransparencyGroup as PdfTransparencyGroup;

                    if (transGroup != null)
                    {
                        // A transparency group under normal blending and no soft mask needs the device-space box
                        // too. Otherwise it was already transformed above and must
                        // not be transformed twice.
                        if (rgs.BlendMode == PdfBlendMode.Normal && rgs.NavigateMemory == null && pagePositionCancel == false)
                        {
                            TemplateInfo.CopyPackage(xfMatrix, bbox);
                        }

                        // The device receives the group's box both as given and as mapped through
                        // the page-to-device matrix.
                        PrintBookmark(bbox, xfRenderingGraphicsState, transGroup);
                    }
                    
                    // RegisterImage here pairs with InsertOutline after parsing, so the clip set
                    // by ClearPane applies only to this form's content.
                    RegisterImage(xfRenderingGraphicsState);
                    xfMatrix = xfRenderingGraphicsState.CTM;
                    ClearPane(clipPath, xfRenderingGraphicsState, PdfFillMode.Winding, false);

                    XmlFile interpreter = new XmlFile(xfRenderingGraphicsState, graphicsPathRenderingGlobalCache, looseTilingPatternRenderingFlags, loosePagePositionXObjectRenderingRenderingError, this.imageFigureArrayContainer, this.graphicsPathRenderingGraphicPath, graphicsPathRenderingLayerRenderTarget, graphicsPathRenderingRemoveTemplate, this.graphicsStateRenderingIgnoreText, pageRenderingRenderThreadCount)
                    {
                        CloneDeployment = loosePagePositionXObjectRenderingErrorHandling,
                        keywordsID = graphicsPathRenderingFontSubstitution
                    };
                    interpreter.Context = new PdfFormXObject(formStream);
                    interpreter.DisconnectResource = graphicsPathRenderingDecodeContext;

                    // Registered so BatchBuildEditor can stop a nested parse, and removed again
                    // after parsing.
                    graphicsStateRenderingAnnotations.Add(interpreter);
                    ListAddin(interpreter);
                    
                    try
                    {
                        // The same processedStreams set is passed down, so nested forms see every
                        // form already on the stack.
                        interpreter.ParseContent(formStream.DecodedStream, true, false, processedStreams);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Invalid content is rethrown under SkipErrors or
                        // ThrowExceptionForAnyErrors; under other modes HandleEndParsing and the
                        // cleanup below still run. Other exception types leave this method
                        // unhandled.
                        if (loosePagePositionXObjectRenderingErrorHandling == PdfRenderingErrorHandling.SkipErrors || loosePagePositionXObjectRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    
                    interpreter.HandleEndParsing();

                    
                    RemoveTemplate(interpreter);

                    bool removed = graphicsStateRenderingAnnotations.Remove(interpreter);

                    InsertOutline(xfRenderingGraphicsState);
                    if (transGroup != null)
                    {
                        DisconnectPlugin(rgs, transGroup);
                    }
                }
            }

            // Removing the stream after drawing lets the same form be drawn again later in
            // sequence, while still blocking recursion into itself.
            bool result = processedStreams.Remove(formStream);
        }

        /// <summary>
        /// Soft-mask handler. With a mask set, it gives the device the mask box and draws the mask
        /// form with a neutral state. It then calls SaveProcess, and always ends with the device's
        /// BatchBuildEditor.
        /// </summary>
        private void UpdateMethod(PdfRenderingGraphicsState rgs)
        {
            if (rgs.NavigateMemory != null)
            {
                double[] sBbox = ControlManager.TestLine(rgs.NavigateMemory.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                PdfMatrix formMatrix = new PdfMatrix(rgs.CTM);
                // This keeps the caller's CTM object so that it can be put back after the device
                // call, since the else branch replaces it.
                PdfMatrix initialFormRenderingCtm = rgs.CTM;

                if (rgs.NavigateMemory.Mask.Matrix != null)
                {
                    formMatrix.Multiply(rgs.NavigateMemory.Mask.Matrix, false);
                }

                if (pagePositionCancel == false)
                {
                    TemplateInfo.CopyPackage(formMatrix, sBbox);
                    // The mask box goes through the form matrix first and then the page-to-device
                    // matrix.
                    TemplateInfo.CopyPackage(formXObjectRenderingBoundingBox, sBbox);
                }
                else
                {
                    rgs.CTM = formMatrix;
                }

                variablePagePositionDevice.IncreaseTextFile(sBbox, rgs);

                rgs.CTM = initialFormRenderingCtm;

                PdfRenderingGraphicsState tileRenderingGraphicsState = new PdfRenderingGraphicsState(rgs);

                // The mask content is drawn with no soft mask, normal blending and full opacity,
                // so the mask being built is not applied to itself.
                tileRenderingGraphicsState.NavigateMemory = null;
                tileRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
                tileRenderingGraphicsState.FillAlpha = 1;
                tileRenderingGraphicsState.StrokeAlpha = 1;

                PdfGroupXObject transGroup = rgs.NavigateMemory.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is set to null for the BuildAction call and
                // restored afterward.
                rgs.NavigateMemory.Mask.TransparencyGroup = null;
                BuildAction(rgs.NavigateMemory.Mask.CosDictionary as PdfCosStream, tileRenderingGraphicsState, false, new HashSet<PdfCosDictionary>());
                rgs.NavigateMemory.Mask.TransparencyGroup = transGroup;

                variablePagePositionDevice.SaveProcess(rgs);
            }
            variablePagePositionDevice.BatchBuildEditor(rgs);
        }

        private void ChangePane(GraphicPattern pattern, PdfRenderingGraphicsState originalRenderingState)
        {
            variablePagePositionDevice.ExtractDeployment(pattern, originalRenderingState);
        }

        private void DetachXmlFile(GraphicPattern pattern)
        {
            variablePagePositionDevice.CheckTextFile(pattern);
        }

        
        /// <summary>
        /// Tiling-pattern handler. It draws one pattern cell through ChangePane and a nested parser
        /// bracketed by DetachXmlFile, then stores the pattern as the stroke or fill pattern. For
        /// uncolored patterns it also derives an ARGB color. Only PatternType 1, the default when
        /// the key is missing, is handled; other types do nothing.
        /// </summary>
        private void UpdateXmlFile(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState rgs, bool isStroke, HashSet<PdfCosDictionary> processedStreams)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern tilingPattern = null;
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                
                if (paintType == 1)
                {
                    // PaintType 1 builds a colored pattern; every other value builds an uncolored
                    // one, but only 2 gets a color below.
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                GraphicPattern p = new GraphicPattern();

                p.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                p.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
                // The pattern matrix defaults to identity and becomes the CTM of a new state, so
                // the cell is drawn in pattern space independent of the current CTM.
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray normMatrix = patternDictionary[PdfNames.Matrix] as PdfCosArray;

                if (normMatrix != null)
                {
                    matrix = ControlManager.TestLine(normMatrix);
                }

                p.Matrix = new PdfMatrix(matrix[0],matrix[1],matrix[2],matrix[3],matrix[4],matrix[5]);

                PdfRenderingGraphicsState prs = new PdfRenderingGraphicsState();
                prs.CTM = new PdfMatrix(p.Matrix);

                PdfCosArray bbox = patternDictionary[PdfNames.BBox] as PdfCosArray;

                if (bbox != null)
                {
                    double[] bb = ControlManager.TestLine(bbox);

                    if (bb.Length >= 4)
                    {
                        p.Bbox = bb;
                        ChangePane(p, prs);

                        // This parser uses AllContent for the layer target and is not added to the
                        // active list, so BatchBuildEditor does not stop it directly.
                        XmlFile i = new XmlFile(prs, graphicsPathRenderingGlobalCache, looseTilingPatternRenderingFlags, loosePagePositionXObjectRenderingRenderingError, this.imageFigureArrayContainer, this.graphicsPathRenderingGraphicPath, PdfLayerRenderTarget.AllContent, graphicsPathRenderingRemoveTemplate, this.graphicsStateRenderingIgnoreText, pageRenderingRenderThreadCount);
                        i.Context = tilingPattern.PatternContainer;
                        i.DisconnectResource = graphicsPathRenderingDecodeContext;
                        i.CloneDeployment = loosePagePositionXObjectRenderingErrorHandling;

                        // The cell's content events go to this instance's handlers, between
                        // ChangePane and DetachXmlFile.
                        ListAddin(i);

                        i.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, processedStreams);
                        
                        RemoveTemplate(i);

                        DetachXmlFile(p);
                    }
                }

                double[] color;
                PdfPatternColorSpace patternSpace;
                
                if (isStroke)
                {
                    color = rgs.StrokeColor;
                    rgs.StrokePattern = p;
                    patternSpace = rgs.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = rgs.FillColor;
                    rgs.FillPattern = p;
                    patternSpace = rgs.FillColorSpace as PdfPatternColorSpace;
                }

                // The base color space is read from element 1 of the pattern color space array.
                // Only three names are recognized, each mapped to the RGB, CMYK or gray instance.
                if (paintType == 2)
                {
                    PdfColorSpace colorSpace = null;
                    PdfCosArray csCosarray = patternSpace.CosObject as PdfCosArray;
                    if (csCosarray != null)
                    {
                        if (csCosarray.Length > 1 && csCosarray[1] is PdfCosName)
                        {
                            string colorSpaceName = (csCosarray[1] as PdfCosName).Value;
                            if (colorSpaceName == ActivitySettings.TestLine(3009))
                            {
                                colorSpace = PdfRgbColorSpace.Instance;
                            }
                            else if (colorSpaceName == ActivitySettings.TestLine(3030))
                            {
                                colorSpace = PdfCmykColorSpace.Instance;
                            }
                            else if (colorSpaceName == ActivitySettings.TestLine(3053))
                            {
                                colorSpace = PdfGrayColorSpace.Instance;
                            }

                            if (colorSpace != null)
                            {
                                byte[] rgb = new byte[3];
                                colorSpace.ConvertToRgb(color, 0, rgb, 0);
                                // Opaque alpha plus the RGB bytes: rgb (255, 0, 0) gives
                                // 0xFF000000 + 0x00FF0000 = 0xFFFF0000, stored as an int.
                                p.ArgbFill = unchecked((int)0xFF000000) + ((int)rgb[0] << 16) + ((int)rgb[1] << 8) + rgb[2];
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Text handler. Fonts whose OpenContext DisableCondition equals MemoryOptions.valuesLength
        /// go to DisposeImage. Other fonts have their vector glyph outlines collected into the
        /// shared path and painted according to the text rendering mode.
        /// </summary>
        private void SaveResource(PdfRenderingGraphicsState rgs)
        {
            if (rgs.BuildServer.RegisterImage.OpenContext.DisableCondition == MemoryOptions.valuesLength)
            {
                DisposeImage(rgs);
                return;
            }

            
            PdfMatrix textRCTM = null;

            // ExtractImage runs on the shared path before glyphs are added, since the same path
            // object is used for every text event.
            graphicsPathRenderingGraphicPath.ExtractImage();

            int pointIndex = 0;
            for (int j = 0; j < rgs.ClearDialog.Count; ++j)
            {
                
                // Each glyph uses a copy of AttachDirectory whose translation is replaced with the
                // glyph's X and Y.
                textRCTM = new PdfMatrix(rgs.AttachDirectory);
                textRCTM.TX = rgs.ClearDialog[j].X;
                textRCTM.TY = rgs.ClearDialog[j].Y;

                if (rgs.ClearDialog[j].VectorGlyph != null)
                {
                    for (int z = 0; z < rgs.ClearDialog[j].VectorGlyph.TestLine.Count; ++z)
                    {
                        
                        graphicsPathRenderingGraphicPath.SearchActivity(textRCTM.TX, textRCTM.TY);
                        
                        // pointIndex is the path's PointsCount just before TestIcon, and
                        // OpenContext receives it together with the glyph matrix.
                        pointIndex = graphicsPathRenderingGraphicPath.PointsCount;

                        graphicsPathRenderingGraphicPath.TestIcon(rgs.ClearDialog[j].VectorGlyph.TestLine[z]);
                        graphicsPathRenderingGraphicPath.OpenContext(textRCTM, pointIndex);
                        
                        graphicsPathRenderingGraphicPath.OpenPlugin();
                    }
                }
            }
            
            graphicsPathRenderingGraphicPath.PublishTreeNode();

            // A clip built by earlier Clip-mode text is applied before any text drawn in another
            // mode, then cleared.
            if (rgs.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                if (rgs.IncreaseSolution != null)
                {
                    ClearPane(rgs.IncreaseSolution, rgs, PdfFillMode.Winding, false);
                    rgs.IncreaseSolution = null;
                }
            }

            switch (rgs.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    
                    GenerateDeployment(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    break;

                case PdfTextRenderingMode.Stroke:
                    DeleteBookmark(graphicsPathRenderingGraphicPath, rgs, true);
                    
                    break;

                case PdfTextRenderingMode.FillThenStroke:
                    GenerateDeployment(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    DeleteBookmark(graphicsPathRenderingGraphicPath, rgs, true);
                    
                    break;

                case PdfTextRenderingMode.FillAndClip:
                    GenerateDeployment(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    ClearPane(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    break;

                case PdfTextRenderingMode.StrokeThenClip:
                    DeleteBookmark(graphicsPathRenderingGraphicPath, rgs, true);
                    ClearPane(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    break;

                case PdfTextRenderingMode.AllThenClip:
                    GenerateDeployment(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    DeleteBookmark(graphicsPathRenderingGraphicPath, rgs, true);
                    ClearPane(graphicsPathRenderingGraphicPath, rgs, PdfFillMode.Winding, true);
                    break;

                // Clip mode draws nothing. It adds the outlines to the pending clip, making a new
                // path from the shared one because the shared path is refilled on the next text
                // call.
                case PdfTextRenderingMode.Clip:
                    if (rgs.IncreaseSolution != null)
                    {
                        rgs.IncreaseSolution.TestIcon(graphicsPathRenderingGraphicPath);
                    }
                    else
                    {
                        rgs.IncreaseSolution = new ExtensibleGraphicPath(graphicsPathRenderingGraphicPath);
                    }
                    break;

                // Other modes draw nothing, but any pending clip has already been applied above.
                default:
                    break;
            }
        }

        
        /// <summary>
        /// Draws glyphs defined by content streams. Each glyph stream from the DeviceSet is wrapped
        /// in a new form stream with a BBox, the SplitTreeNode matrix and the font's Resources, and
        /// drawn through BuildAction at the glyph's position.
        /// </summary>
        private void DisposeImage(PdfRenderingGraphicsState rgs)
        {
            
            PdfMatrix textRCTM = null;

            DeviceSet cc = rgs.BuildServer.RegisterImage.OpenContext as DeviceSet;

            if (rgs.FontDictionary[PdfNames.Resources] == null)
            {
                // A font without Resources is given the page's Resources, which changes the font
                // dictionary itself.
                rgs.FontDictionary[PdfNames.Resources] = graphicsPathRenderingPage.CosDictionary[PdfNames.Resources];
            }

            
            PdfRenderingGraphicsState xfRenderingGraphicsState = new PdfRenderingGraphicsState(rgs);
            // The copied state strokes with the fill color, so glyph content that strokes uses the
            // text's fill color.
            xfRenderingGraphicsState.StrokeColor = rgs.FillColor;
            xfRenderingGraphicsState.StrokeColorSpace = rgs.FillColorSpace;

            // pc is allocated once and reused for every glyph, so values from an earlier glyph
            // remain unless ChangePane overwrites them.
            double[] pc = new double[3];

            for (int j = 0; j < xfRenderingGraphicsState.ClearDialog.Count; ++j)
            {
                
                textRCTM = new PdfMatrix(xfRenderingGraphicsState.AttachDirectory);
                textRCTM.TX = xfRenderingGraphicsState.ClearDialog[j].X;
                textRCTM.TY = xfRenderingGraphicsState.ClearDialog[j].Y;

                
                // The glyph CTM is the state's CTM combined with the glyph matrix.
                xfRenderingGraphicsState.CTM.UpdateFrom(rgs.CTM);
                xfRenderingGraphicsState.CTM.Multiply(textRCTM);

                PdfMatrix dm = cc.SplitTreeNode;

                PdfStream glyphStream = cc.Reduce(xfRenderingGraphicsState.ClearDialog[j].GlyphIndex);

                if (glyphStream != null)
                {
                    bool glyphDisplayed = xfRenderingGraphicsState.BuildServer.ChangePane(xfRenderingGraphicsState.ClearDialog[j].GlyphIndex, pc);
                    if (pc[2] == 0)
                    {
                        // The BBox is ten times pc[2] on every side. pc[2] = 10 gives -100 -100
                        // 100 100, and a zero pc[2] is replaced by 10 and gives the same box.
                        pc[2] = 10;
                    }

                    ((Stream)glyphStream).Position = 0;
                    // The whole glyph stream is read from position 0 into a buffer that becomes
                    // the new form's data.
                    byte[] buffer = new byte[((Stream)glyphStream).Length];
                    int read = ((Stream)glyphStream).Read(buffer, 0, buffer.Length);

                    PdfCosStream stream = new PdfCosStream();
                    stream.Stream = buffer;

                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-pc[2] * 10));
                    bbox.Add(new PdfCosNumber(-pc[2] * 10));
                    bbox.Add(new PdfCosNumber(pc[2] * 10));
                    bbox.Add(new PdfCosNumber(pc[2] * 10));
                    stream[PdfNames.BBox] = bbox;

                    PdfCosArray matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(dm.M11));
                    matrix.Add(new PdfCosNumber(dm.M12));
                    matrix.Add(new PdfCosNumber(dm.M21));
                    matrix.Add(new PdfCosNumber(dm.M22));
                    matrix.Add(new PdfCosNumber(dm.TX));
                    matrix.Add(new PdfCosNumber(dm.TY));
                    stream[PdfNames.Matrix] = matrix;

                    stream[PdfNames.Resources] = xfRenderingGraphicsState.FontDictionary[PdfNames.Resources];

                    // Each glyph form gets a fresh recursion set.
                    BuildAction(stream, xfRenderingGraphicsState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// Opens a transparency group on the device. It passes the box as given plus a copy mapped
        /// through the page-to-device matrix; the copy keeps bbox unchanged.
        /// </summary>
        private void PrintBookmark(double[] bbox, PdfRenderingGraphicsState rgs, PdfTransparencyGroup transGroup)
        {
            
            double[] originalbbox = new double[bbox.Length];
            Array.Copy(bbox, originalbbox, bbox.Length);

            TemplateInfo.CopyPackage(formXObjectRenderingBoundingBox, originalbbox);

            variablePagePositionDevice.JoinLine(bbox, originalbbox, rgs, transGroup);
        }

        /// <summary>
        /// Closes the group opened by PrintBookmark; BuildAction calls it only after parsing a form
        /// that has a transparency group.
        /// </summary>
        private void DisconnectPlugin(PdfRenderingGraphicsState rgs, PdfTransparencyGroup transGroup)
        {
            variablePagePositionDevice.HideServer(rgs, transGroup);
        }

    }
}
