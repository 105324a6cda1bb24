    /*
     * Renders one PDF page, or a single annotation, onto a WindowManager canvas. EditDatabase
     * builds a page matrix from the crop box, falling back to the media box, and then Render joins
     * the page content streams and parses them with a ControlProvider. The ControlProvider's
     * events are wired to handlers here that forward fills, strokes, clips, images, shadings,
     * patterns, masks and text to mCanvasBase. Form XObjects recurse through DeployEmulator, which
     * creates nested ControlProviders that share this object's buffer, path, cache, settings and
     * error list. After the page content, visible annotations are drawn from their appearance
     * streams. UpdateTemplate sets a cancel flag and stops every ControlProvider currently listed
     * in mRenderingControls.
     */
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;    
    using System.Collections.Concurrent;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;
    using MivaFen.Imaging;
    using MivaFen.Graphics.Text;
    using MivaFen.Forms;
    using MivaFen.Annotations;
    using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds the per-page rendering state that the event handlers need, because they receive only
    /// graphics state and path arguments. Call EditDatabase for a whole page or the public
    /// DisposeSymbol for one annotation; either sets mCanvasBase before any handler runs.
    /// </summary>
    internal class ImageQueue
    {
        /// <summary>
        /// Work buffer handed to every ControlProvider built here, including the nested ones for
        /// forms and pattern cells.
        /// </summary>
        private byte[] mBuffer;
        /// <summary>
        /// Reused path: ToggleAssistant rebuilds glyph outlines in it, and the form and pattern
        /// ControlProviders receive it as their path.
        /// </summary>
        private ExtensibleGraphicPath mPath;
        private bool mParallelRendering;
        private int mThreadCount;
        private PdfPage mPage;
        private int mPageIndex;
        private List<PdfRenderingError> mErrors;

        /// <summary>
        /// Set only by UpdateTemplate. Render checks it between content streams and between
        /// annotations, and RemoveAssistant checks it before parsing.
        /// </summary>
        private bool mCancel;

        private PdfRenderingErrorHandling mErrorHandling;
        /// <summary>
        /// Page-to-device matrix built in EditDatabase or the public DisposeSymbol. Tiling
        /// patterns, mask bounding boxes and transparency group boxes are transformed through it.
        /// </summary>
        private PdfMatrix mPageMatrix;
        /// <summary>
        /// Canvas that every forwarded drawing call goes to; it is assigned before rendering
        /// starts.
        /// </summary>
        private WindowManager mCanvasBase;
        /// <summary>
        /// ControlProviders that are parsing right now. Each is added just before ParseContent and
        /// removed after it, so UpdateTemplate can stop them.
        /// </summary>
        private List<ControlProvider> mRenderingControls;
        private PdfImageDecoderContext mDecoderContext;
        private PdfFontSubstitution mFontSubstitution;
        private Dictionary<long, Object> mGlobalCache;
        private PdfLayerRenderTarget mLayerRenderTarget;
        private PdfCosDictionary mSortInformation;
        /// <summary>
        /// When true, DeployEmulator and DeleteOptions skip the VectorType.OrderDockingPane
        /// bounding box transforms, and DeleteOptions swaps the CTM instead.
        /// </summary>
        private bool mDirectRendering;
        /// <summary>
        /// The errors list is kept by reference, so errors recorded here and by every
        /// ControlProvider built here go into the caller's list.
        /// </summary>
        internal ImageQueue(PdfPage page, int pageIndex, PdfRendererSettings rendererSettings, List<PdfRenderingError> errors)
        {
            mPage = page;
            mRenderingControls = new List<ControlProvider>();
            mCancel = false;
            mDirectRendering = false;
            mPageIndex = pageIndex;
            mErrors = errors;
            // A work buffer from the internal context is reused; otherwise a fresh 1 MiB (1024 ×
            // 1024 bytes) buffer is allocated for this queue.
            if (rendererSettings.InternalContext.RenderListWorkbuffer != null)
            {
                mBuffer = rendererSettings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                mBuffer = new byte[1048576];
            }
            // A parsing path from the internal context is reused, and DisconnectFile is called on
            // it first; otherwise a new path is created.
            if (rendererSettings.InternalContext.ParsingGraphicPath != null)
            {
                mPath = rendererSettings.InternalContext.ParsingGraphicPath;
                mPath.DisconnectFile();
            }
            else
            {
                mPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int ChangePlugin
        {
            get
            {
                return this.mPageIndex;
            }
        }

        /// <summary>
        /// Entry point for whole-page rendering. It builds mPageMatrix, applies the
        /// direct-rendering flags, stores the canvas and then calls Render unless the queue is
        /// already cancelled. dpiX and dpiY are only passed on to Render.
        /// </summary>
        internal void EditDatabase(PdfTileRenderer tileRenderer, WindowManager canvas, double dpiX, double dpiY, PdfRendererSettings renderOptions, Dictionary<string, string> featureFlags)
        {
            PdfStandardRectangle cropBox = this.mPage.CropBox;
            if (cropBox == null)
            {
                cropBox = this.mPage.MediaBox;
            }

            // The crop box is rebuilt from a BoundingBox of its corners, and the rebuilt rectangle
            // feeds both the matrix below and the tile renderer call.
            BoundingBox boundingBox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
            cropBox = new PdfStandardRectangle((double)boundingBox.X1, (double)boundingBox.Y1, (double)boundingBox.X2, (double)boundingBox.Y2);
            this.mPageMatrix = new PdfMatrix();

            // Both multipliers stay at 1, so the matrix keeps PDF units and applies no resolution
            // scaling.
            double dpiMultiplierX = 1;
            double dpiMultiplierY = 1;

            // The translation by (-LLX, -URY) moves the crop box's upper-left corner to the
            // origin, and the (1, -1) scale flips the y axis; rotation by the page's Rotation
            // comes last. For a crop box [0 0 612 792], the translation is (0, -792).
            this.mPageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
            this.mPageMatrix.Multiply(PdfMatrix.ScaledMatrix(dpiMultiplierX, -dpiMultiplierY), true);
            this.mPageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.mPage.Rotation), true);
            // Either flag key turns on direct rendering. Render later sets mDirectRendering again
            // from the 27264 key alone, so the 27405 key affects the flag only until Render
            // starts.
            if (featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264)) ||
                    featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27405)))
            {
                this.mDirectRendering = true;
                if (renderOptions.RenderingSurface != null)
                {
                    // The surface keeps its width and height, but its origin is moved to (0, 0).
                    renderOptions.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderOptions.RenderingSurface.BaseSurface.Bounds.Width, renderOptions.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    // With a tile renderer, its rendering matrix for the same crop box and
                    // rotation replaces the matrix built above.
                    this.mPageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.mPage.Rotation);
                }
            }

            // A cancel that arrives before this point means nothing is parsed and the canvas is
            // not stored.
            if (!this.mCancel)
            {
                this.mCanvasBase = canvas;
                Render(canvas, dpiX, dpiY, renderOptions, featureFlags);
            }
        }

        /// <summary>
        /// Renders one annotation in its own space rather than on a page. The matrix only moves by
        /// the height of the annotation's Rect, so the appearance lands at the origin. For example,
        /// Rect [100 200 300 250] gives a height of 50 and a translation of (0, -50). A Rect with
        /// fewer than four numbers gives a height of 0. Without a Rect array nothing is drawn, but
        /// the canvas is still stored.
        /// </summary>
        internal void DisposeSymbol(PdfAnnotation annotation, WindowManager canvas, double dpiX, double dpiY, PdfRendererSettings renderOptions, Dictionary<string, string> featureFlags, int state)
        {
            this.mCanvasBase = canvas;
            PdfCosArray rectangle = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rectangle != null)
            {
                double height = 0;
                if (rectangle.Length > 3)
                {
                    height = Math.Abs(rectangle.GetElementAsNumber(3) - rectangle.GetElementAsNumber(1));
                }

                this.mPageMatrix = new PdfMatrix();

                double dpiMultiplierX = 1;
                double dpiMultiplierY = 1;

                this.mPageMatrix.Translate(0, -height);
                this.mPageMatrix.Multiply(PdfMatrix.ScaledMatrix(dpiMultiplierX, -dpiMultiplierY), true);
                this.mPageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.mPage.Rotation), true);
                // These are the same flag checks as in EditDatabase, but no tile renderer matrix
                // applies here.
                if (featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264)) ||
                    featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27405)))
                {
                    this.mDirectRendering = true;
                    if (renderOptions.RenderingSurface != null)
                    {
                        renderOptions.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, renderOptions.RenderingSurface.BaseSurface.Bounds.Width, renderOptions.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // state is passed through to the private DisposeSymbol. There, 1 selects a check
                // box's checked appearance and any value other than -1 selects the unchecked one.
                RemoveAssistant(annotation, canvas, dpiX, dpiY, renderOptions, featureFlags, state);
            }
        }

        /// <summary>
        /// Cancels rendering. The flag stops the loops in Render at their next check, and Stop is
        /// sent to each ControlProvider that is parsing now, including nested form parsers.
        /// </summary>
        internal void UpdateTemplate()
        {
            this.mCancel = true;
            for (int i = 0; i < this.mRenderingControls.Count; i++)
            {
                this.mRenderingControls[i].Stop();
            }
        }

        /// <summary>
        /// Copies the settings into fields so that the handlers, DeployEmulator and
        /// AllocateAssistant can build nested ControlProviders with the same font substitution,
        /// cache, layer target, decoder flags and error handling. It then parses the page content,
        /// draws the annotations and finishes with canvas.InsertComponent.
        /// </summary>
        private void Render(WindowManager canvas, double dpiX, double dpiY, PdfRendererSettings renderOptions, Dictionary<string, string> featureFlags)
        {
            mLayerRenderTarget = renderOptions.LayerRenderTarget;
            mSortInformation = renderOptions.SortSolution;
            mFontSubstitution = renderOptions.FontSubstitution;
            mGlobalCache = renderOptions.GlobalCache;
            mDirectRendering = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264));
            mErrorHandling = renderOptions.ErrorHandling;

            PdfStandardRectangle cropBox = this.mPage.CropBox;
            if (cropBox == null)
            {
                cropBox = this.mPage.MediaBox;
            }

            mDecoderContext = new PdfImageDecoderContext();
            // Each decoder option is true only when its flag key is present in featureFlags; the
            // values of the flags are not read.
            mDecoderContext.DecodeForRendering = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27430));
            mDecoderContext.DecodeForNextGenEngine = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264));
            mDecoderContext.DecodeForNextGenNativeEngine = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27463));
            mDecoderContext.DecodeToBgra = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27500));
            mDecoderContext.AlignStrideTo4Bytes = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27525));
            mDecoderContext.Force32BitImages = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27564));

            // With a Contents array, the decoded streams are copied into one new stream wrapped in
            // q and Q, with a space after each part so that tokens at a boundary stay apart. For
            // example, parts "0 0 m" and "10 10 l S" become "q\n0 0 m 10 10 l S Q\n". Elements
            // that are not streams are skipped.
            PdfCosArray contents = this.mPage.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;
            if (contents != null)
            {
                contentStream = new PdfBlockStream();
                contentStream.WriteByte((byte)'q');
                contentStream.WriteByte((byte)'\n');
                for (int i = 0; i < contents.Length; i++)
                {
                    // A cancel here returns before anything is parsed or drawn, and
                    // canvas.InsertComponent is not called.
                    if (this.mCancel)
                    {
                        return;
                    }

                    PdfCosStream contentElement = contents[i] as PdfCosStream;
                    if (contentElement != null)
                    {
                        contentElement.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)' ');
                    }
                }

                contentStream.WriteByte((byte)'Q');
                contentStream.WriteByte((byte)'\n');
                PdfPageRenderer.GenerateToolbar(contentStream, cropBox);
            }
            else
            {
                // A single Contents stream is used directly, without q and Q, and a newline is
                // written to it before GenerateToolbar.
                PdfCosStream stream = this.mPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (stream != null)
                {
                    contentStream = stream.DecodedStream;
                    contentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.GenerateToolbar(contentStream, cropBox);
                }
            }

            if (this.mCancel)
            {
                return;
            }

            // Parallel rendering is on in a viewer context, when a thread count is given, or when
            // the canvas is a TextFileSerializer. A thread count of 0 becomes 1.
            this.mParallelRendering = renderOptions.IsViewerContext || renderOptions.RenderThreadCount > 0 || canvas is TextFileSerializer;
            this.mThreadCount = renderOptions.RenderThreadCount;

            if (this.mThreadCount == 0)
            {
                this.mThreadCount = 1;
            }

            try
            {
                // The page-level parser takes its path from the internal context's
                // RenderingGraphicPath, not from mPath.
                var pageControl = new ControlProvider(this.mGlobalCache, this.mPageIndex, this.mErrors, this.mBuffer, renderOptions.InternalContext.RenderingGraphicPath, renderOptions.LayerRenderTarget, renderOptions.SortSolution, this.mParallelRendering, this.mThreadCount);

                if (contentStream != null)
                {
                    // Writing has left the position at the end, so the stream is rewound before
                    // parsing.
                    contentStream.Position = 0;
                    pageControl.currentReason = mFontSubstitution;
                    pageControl.ListControl = mDecoderContext;
                    pageControl.Context = this.mPage;
                    pageControl.ConnectTextFile = mErrorHandling;
                    // The order is register for cancellation, attach handlers, parse, detach,
                    // unregister. If ParseContent throws, the detach and unregister are skipped
                    // and control goes to the catch blocks below.
                    this.mRenderingControls.Add(pageControl);
                    PrintToolbar(pageControl);
                    // A fresh set of forms in progress starts at page level; DeployEmulator uses
                    // it to stop recursion.
                    pageControl.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
                    SortSolution(pageControl);
                    this.mRenderingControls.Remove(pageControl);
                }

                // The caller's text, image and graphics switches are saved and forced on while
                // annotations are drawn. They are restored both on cancellation and after the
                // loop.
                bool textState = renderOptions.RenderText;
                bool imagesState = renderOptions.RenderImages;
                bool graphicsState = renderOptions.RenderGraphics;

                renderOptions.RenderText = true;
                renderOptions.RenderImages = true;
                renderOptions.RenderGraphics = true;

                // Annotations are drawn only when the internal context has no Data.
                if (renderOptions.InternalContext.Data == null)
                {
                    for (int i = 0; i < this.mPage.Annotations.Count; i++)
                    {
                        if (this.mCancel)
                        {
                            renderOptions.RenderText = textState;
                            renderOptions.RenderImages = imagesState;
                            renderOptions.RenderGraphics = graphicsState;
                            return;
                        }

                        bool render = true;
                        // An annotation with an OC dictionary is drawn only if ExitAction accepts
                        // it for the current layer target.
                        PdfCosDictionary contentGroup = this.mPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (contentGroup != null)
                        {
                            render = pageControl.ExitAction(contentGroup, renderOptions.LayerRenderTarget);
                        }

                        if (render)
                        {
                            // Widgets are skipped when their visibility is NoView or when form
                            // fields are turned off. Other annotations are skipped when
                            // annotations are turned off or when the annotation is hidden or
                            // invisible.
                            if (this.mPage.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((this.mPage.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NoView)
                                {
                                    continue;
                                }
                                else if (!renderOptions.RenderFormFields)
                                {
                                    continue;
                                }
                            }
                            else if (!renderOptions.RenderAnnotations || this.mPage.Annotations[i].Hidden || this.mPage.Annotations[i].Invisible)
                            {
                                continue;
                            }

                            // A state of -1 makes a check box follow its own Checked value and
                            // places the appearance at the annotation's Rect on the page.
                            this.DisposeSymbol(this.mPage.Annotations[i], -1);
                        }
                    }
                }

                renderOptions.RenderText = textState;
                renderOptions.RenderImages = imagesState;
                renderOptions.RenderGraphics = graphicsState;

                canvas.InsertComponent();
            }
            catch (PdfInvalidPageContentException)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                    renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForPageErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                var error = new PdfRenderingError(this.mPageIndex, PdfRenderingErrorType.GenericError, e.Message);
                this.mErrors.Add(error);
            }
        }

        /// <summary>
        /// Annotation-only counterpart of Render. It copies the same settings into fields and
        /// rebuilds the decoder context the same way, then draws the given annotation and calls
        /// canvas.InsertComponent, with the same error policy as Render.
        /// </summary>
        internal void RemoveAssistant(PdfAnnotation annotation, WindowManager canvas, double dpiX, double dpiY, PdfRendererSettings renderOptions, Dictionary<string, string> featureFlags, int state)
        {
            mLayerRenderTarget = renderOptions.LayerRenderTarget;
            mSortInformation = renderOptions.SortSolution;
            mFontSubstitution = renderOptions.FontSubstitution;
            mGlobalCache = renderOptions.GlobalCache;
            mDirectRendering = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264));
            mErrorHandling = renderOptions.ErrorHandling;

            mDecoderContext = new PdfImageDecoderContext();
            mDecoderContext.DecodeForRendering = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27430));
            mDecoderContext.DecodeForNextGenEngine = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27264));
            mDecoderContext.DecodeForNextGenNativeEngine = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27463));
            mDecoderContext.DecodeToBgra = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27500));
            mDecoderContext.AlignStrideTo4Bytes = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27525));
            mDecoderContext.Force32BitImages = featureFlags.ContainsKey(ProjectEventArgs.ConnectActivity(27564));

            // Unlike Render, this method checks cancellation only once, after the settings are
            // copied.
            if (this.mCancel)
            {
                return;
            }

            this.mParallelRendering = renderOptions.IsViewerContext || renderOptions.RenderThreadCount > 0 || canvas is TextFileSerializer;
            this.mThreadCount = renderOptions.RenderThreadCount;

            if (this.mThreadCount == 0)
            {
                this.mThreadCount = 1;
            }

            try
            {
                var pageControl = new ControlProvider(this.mGlobalCache, this.mPageIndex, this.mErrors, this.mBuffer, renderOptions.InternalContext.RenderingGraphicPath, renderOptions.LayerRenderTarget, renderOptions.SortSolution, this.mParallelRendering, this.mThreadCount);
                
                // The caller's state is passed on, so the appearance is drawn at the origin unless
                // state is -1.
                this.DisposeSymbol(annotation, state);
                canvas.InsertComponent();
            }
            catch (PdfInvalidPageContentException)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                    renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForPageErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                if (renderOptions.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                var error = new PdfRenderingError(this.mPageIndex, PdfRenderingErrorType.GenericError, e.Message);
                this.mErrors.Add(error);
            }
        }

        /// <summary>
        /// Chooses an appearance stream, creating one if needed, and draws it as a form scaled so
        /// that its bounding box fills the annotation's Rect. For a check box, the appearance
        /// follows Checked when state is -1, the checked appearance when state is 1, and the
        /// unchecked appearance for any other value.
        /// </summary>
        private void DisposeSymbol(PdfAnnotation annotation, int state)
        {
            PdfCosStream apStream = null;
            PdfCheckWidget checkField = annotation as PdfCheckWidget;
            if (checkField != null)
            {
                PdfAnnotationAppearance appearance = (state == -1 ? checkField.Checked : state == 1) ? checkField.CheckedStateNormalAppearance : checkField.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    apStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only annotations that are not check boxes get a generated appearance, and only when
            // their visual rectangle has a positive width and height. A check box without the
            // chosen appearance draws nothing.
            if (apStream == null && checkField == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    PdfVisualRectangle rec = annotation.VisualRectangle;
                    if (rec.Width > 0)
                    {
                        if (rec.Height > 0)
                        {
                            annotation.CreateAppearance(true);
                            if (annotation.NormalAppearance != null)
                            {
                                apStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (apStream != null)
            {
                // The Rect is first ordered so that width and height are positive. It is skipped
                // when either size is 0 or at least 65535.
                PdfCosArray aRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (aRect != null)
                {
                    double left;
                    double bottom;
                    double right;
                    double top;
                    this.RegisterGroup(aRect, out left, out bottom, out right, out top);
                    double iw = right - left;
                    double ih = top - bottom;
                    PdfCosArray bboxArr = apStream[PdfNames.BBox] as PdfCosArray;
                    if (bboxArr != null && iw != 0 && ih != 0 && iw < 65535 && ih < 65535)
                    {
                        double[] bbox = new double[4];
                        this.RegisterGroup(bboxArr, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
                        PdfCosArray matrixArr = apStream[PdfNames.Matrix] as PdfCosArray;
                        // An appearance without a Matrix uses the identity. The bbox array goes
                        // through VectorType.OrderDockingPane with that matrix before the scale is
                        // derived from it.
                        PdfMatrix m = matrixArr != null ? VectorType.RegisterClient(matrixArr) : new PdfMatrix();
                        VectorType.OrderDockingPane(m, bbox);

                        // The scale maps the bbox onto the Rect. An empty bbox extent gives a
                        // scale of 0 instead of dividing by zero. For example, Rect [100 200 300
                        // 250] and bbox [0 0 100 25] give sx = 200 / 100 = 2 and sy = 50 / 25 = 2.
                        double sx = bbox[2] == bbox[0] ? 0 : iw / (bbox[2] - bbox[0]);
                        double sy = bbox[3] == bbox[1] ? 0 : ih / (bbox[3] - bbox[1]);
                        double matrixLeft = -(bbox[0] * sx);
                        double matrixBottom = -(bbox[1] * sy);
                        // Only page rendering (state -1) adds the Rect origin. With the numbers
                        // above, the translation becomes (100, 200); otherwise it stays (0, 0) and
                        // the appearance sits at the annotation's own origin.
                        if (state == -1)
                        {
                            matrixLeft = left - bbox[0] * sx;
                            matrixBottom = bottom - bbox[1] * sy;
                        }

                        var graphicsState = new PdfRenderingGraphicsState();
                        graphicsState.CTM = new PdfMatrix(sx, 0, 0, sy, matrixLeft, matrixBottom);

                        // The appearance starts with an empty set of forms in progress and the
                        // default blend flag.
                        this.DeployEmulator(apStream, graphicsState, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads four numbers and swaps them where needed so that left ≤ right and bottom ≤ top.
        /// For example, [300 250 100 200] yields left 100, bottom 200, right 300, top 250. The
        /// array must hold at least four entries.
        /// </summary>
        private void RegisterGroup(PdfCosArray array, out double left, out double bottom, out double right, out double top)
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

        #region Render image methods
        /// <summary>
        /// Subscribes the fourteen handlers of this queue to a ControlProvider's events. Every call
        /// must be matched by SortSolution on the same ControlProvider. Detaching works with new
        /// delegate instances because delegate equality compares the target and the method.
        /// </summary>
        private void PrintToolbar(ControlProvider canvas)
        {
            // AttachStream and SortControl forward to ConnectMemory and ChangePlugin, which the
            // handlers below call as a bracket around nested drawing.
            canvas.queryToken += new MenuConverter(this.AttachStream);
            canvas.messageSet += new AddinAttribute(this.SortControl);
            canvas.nextNames += new ContextEditor(this.ListComponent);
            canvas.lineHandle += new ConfigSite(this.AttachSolution);
            canvas.idID += new LineFactory(this.ReplaceStream);
            canvas.syncObject += new DeviceEditor(this.EnableTemplate);
            canvas.parentId += new DatabaseStack(this.DisconnectPartition);
            canvas.versionHandle += new IconSettings(this.LoadOptions);
            canvas.cancelList += new Project(this.DeleteOptions);
            canvas.userData += new XmlFileToken(this.GenerateSelection);
            canvas.outputAvailable += new XmlFileToken(this.SearchMenu);
            // Form XObjects met during parsing come back here, so recursion goes through
            // DeployEmulator.
            canvas.url += new OptionsScope(this.DeployEmulator);
            canvas.urlPosition += new NetworkSet(this.AllocateAssistant);
            canvas.namesCount += new TreeNodeLoader(this.ToggleAssistant);
        }

        /// <summary>
        /// Removes exactly the fourteen subscriptions added by PrintToolbar. This runs after each
        /// parse so that a finished ControlProvider no longer calls into this queue.
        /// </summary>
        private void SortSolution(ControlProvider canvas)
        {
            canvas.queryToken -= new MenuConverter(this.AttachStream);
            canvas.messageSet -= new AddinAttribute(this.SortControl);
            canvas.nextNames -= new ContextEditor(this.ListComponent);
            canvas.lineHandle -= new ConfigSite(this.AttachSolution);
            canvas.idID -= new LineFactory(this.ReplaceStream);
            canvas.syncObject -= new DeviceEditor(this.EnableTemplate);
            canvas.parentId -= new DatabaseStack(this.DisconnectPartition);
            canvas.versionHandle -= new IconSettings(this.LoadOptions);
            canvas.cancelList -= new Project(this.DeleteOptions);
            canvas.userData -= new XmlFileToken(this.GenerateSelection);
            canvas.outputAvailable -= new XmlFileToken(this.SearchMenu);
            canvas.url -= new OptionsScope(this.DeployEmulator);
            canvas.urlPosition -= new NetworkSet(this.AllocateAssistant);
            canvas.namesCount -= new TreeNodeLoader(this.ToggleAssistant);
        }

        private void AttachStream(PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.ConnectMemory(state);
        }

        private void SortControl(PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.ChangePlugin(state);
        }

        private void ListComponent(PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.EditDatabase(state);
        }

        /// <summary>
        /// Stroke handler. Nothing is drawn when no stroke color space is set. A pattern color
        /// space with a pattern paints the shading or tiling pattern between ConnectMemory and
        /// ChangePlugin, with ClipDepth reduced by one before ChangePlugin. Any other case,
        /// including a pattern color space without a pattern, is a plain stroke through
        /// DisposeSymbol.
        /// </summary>
        private void AttachSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool drawMode)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        this.mCanvasBase.ConnectMemory(state);
                        // The path goes to RemoveAssistant before the shading is painted and
                        // ClipDepth is reduced afterwards, keeping the depth matched with the
                        // canvas calls.
                        this.mCanvasBase.RemoveAssistant(path, state);
                        this.mCanvasBase.RegisterGroup(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth--;
                        this.mCanvasBase.ChangePlugin(state);
                    }
                    else if (state.StrokePattern != null)
                    {
                        this.mCanvasBase.ConnectMemory(state);
                        this.mCanvasBase.RemoveAssistant(path, state);
                        // Tiling patterns are painted in device space through mPageMatrix, and
                        // strokes always pass true here.
                        this.mCanvasBase.ListComponent(path, state, this.mPageMatrix, true);
                        state.ClipDepth--;
                        this.mCanvasBase.ChangePlugin(state);
                    }
                }
                else
                {
                    this.mCanvasBase.DisposeSymbol(path, state, drawMode);
                }
            }
        }

        /// <summary>
        /// Fill handler, with the same structure as AttachSolution. Here the path goes to
        /// FindSolution with the fill mode, and drawMode is passed on to both the pattern painting
        /// and the plain fill through UpdateTemplate.
        /// </summary>
        private void ReplaceStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool drawMode)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        this.mCanvasBase.ConnectMemory(state);
                        this.mCanvasBase.FindSolution(path, state, fillMode, drawMode);
                        this.mCanvasBase.RegisterGroup(state.FillPattern.Shading, state, drawMode, false);
                        state.ClipDepth--;
                        this.mCanvasBase.ChangePlugin(state);
                    }
                    else if (state.FillPattern != null)
                    {
                        this.mCanvasBase.ConnectMemory(state);
                        this.mCanvasBase.FindSolution(path, state, fillMode, drawMode);
                        this.mCanvasBase.ListComponent(path, state, this.mPageMatrix, drawMode);
                        state.ClipDepth--;
                        this.mCanvasBase.ChangePlugin(state);
                    }
                }
                else
                {
                    this.mCanvasBase.UpdateTemplate(path, state, fillMode, drawMode);
                }
            }
        }

        /// <summary>
        /// Fill and then stroke, so the stroke is drawn on top. For a zero line width, MiterLimit
        /// is held at 0 during the stroke and then restored to the saved value.
        /// </summary>
        private void EnableTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool drawMode)
        {
            this.ReplaceStream(path, state, fillMode, drawMode);
            double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }

            this.AttachSolution(path, state, drawMode);
            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Clip handler. DeployEmulator also uses it for form bounding boxes and ToggleAssistant
        /// for text clips. GenerateToolbar is called on the path before FindSolution receives it
        /// with the clip flag.
        /// </summary>
        private void DisconnectPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool clip)
        {
            path.GenerateToolbar();
            this.mCanvasBase.FindSolution(path, state, fillMode, clip);
        }

        /// <summary>
        /// Shadings painted on their own are always passed with the flags true and false.
        /// </summary>
        private void LoadOptions(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.RegisterGroup(shading, state, true, false);
        }

        /// <summary>
        /// userData and outputAvailable share a delegate type but go to different canvas methods,
        /// PrintToolbar and SortSolution.
        /// </summary>
        private void GenerateSelection(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.PrintToolbar(image, state);
        }

        private void SearchMenu(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.SortSolution(image, state);
        }

        /// <summary>
        /// Draws a form XObject. It combines the CTM with the form matrix, optionally opens a
        /// transparency group, clips to the form's BBox and parses the form with a nested
        /// ControlProvider, then closes everything in reverse order. parsedFormXElements holds the
        /// forms now being drawn, so a form that contains itself returns at once, while sibling
        /// uses of one form each draw.
        /// </summary>
        private void DeployEmulator(PdfCosStream contentStream, PdfRenderingGraphicsState graphicsState, bool blendMode, HashSet<PdfCosDictionary> parsedFormXElements)
        {
            if (parsedFormXElements.Contains(contentStream))
            {
                return;
            }

            bool fsuccess = parsedFormXElements.Add(contentStream);
            // The CTM is copied, so multiplying by the form matrix does not change the caller's
            // graphics state.
            PdfMatrix pageMatrix = new PdfMatrix(graphicsState.CTM);
            PdfFormXObject xForm = new PdfFormXObject(contentStream);
            PdfMatrix xFormMatrix = xForm.Matrix;
            if (xFormMatrix != null)
            {
                pageMatrix.Multiply(xFormMatrix, false);
            }

            // The form is parsed with a copy of the caller's state, so changes made inside the
            // form do not reach the caller.
            var state = new PdfRenderingGraphicsState(graphicsState);
            state.ChangeMenu = true;
            state.CTM = pageMatrix;

            state.DisableSelection = ProjectEventArgs.ConnectActivity(27597);
            PdfCosArray xFormBBox = contentStream[PdfNames.BBox] as PdfCosArray;
            if (xFormBBox != null)
            {
                double[] bBox = ContextStack.ConnectActivity(xFormBBox);
                // A BBox equal to [32768 32768 -32768 -32768] ends the call without drawing
                // anything.
                if (bBox[0] == 32768 && bBox[1] == 32768 && bBox[2] == -32768 && bBox[3] == -32768)
                {
                    return;
                }

                if (bBox.Length >= 4)
                {
                    // The clip path is built from the untransformed BBox values, before any
                    // VectorType.OrderDockingPane call below.
                    var clipPath = new AssemblyType(bBox);
                    // With a non-normal blend mode or a PrintAddin set, and without direct
                    // rendering, the BBox goes through OrderDockingPane with the combined matrix.
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.PrintAddin != null)
                    {
                        if (!this.mDirectRendering)
                        {
                            VectorType.OrderDockingPane(pageMatrix, bBox);
                        }
                    }

                    PdfTransparencyGroup transparencyGroup = xForm.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // A transparency group with a normal blend mode gets the same BBox
                        // transform. FreeFile then opens the group on the canvas with both the
                        // original and the page-transformed box.
                        if (graphicsState.BlendMode == PdfBlendMode.Normal)
                        {
                            if (!this.mDirectRendering)
                            {
                                VectorType.OrderDockingPane(pageMatrix, bBox);
                            }
                        }

                        this.FreeFile(bBox, state, transparencyGroup);
                    }

                    // ConnectMemory is called after the group is opened and ChangePlugin before it
                    // is closed, so the two pairs nest. The clip to the BBox falls inside that
                    // bracket.
                    this.AttachStream(state);
                    pageMatrix = state.CTM;
                    this.DisconnectPartition(clipPath, state, PdfFillMode.Default, false);
                    // The nested parser gets the form's state and shares this queue's buffer,
                    // path, cache, error list, layer target and thread settings.
                    var contentGroupControl = new ControlProvider(state, this.mGlobalCache, this.mPageIndex, this.mErrors, this.mBuffer, this.mPath, this.mLayerRenderTarget, this.mSortInformation, this.mParallelRendering, this.mThreadCount);
                    contentGroupControl.ConnectTextFile = this.mErrorHandling;
                    contentGroupControl.currentReason = this.mFontSubstitution;
                    contentGroupControl.Context = new PdfFormXObject(contentStream);
                    contentGroupControl.ListControl = this.mDecoderContext;

                    // It is registered so that UpdateTemplate can stop it. The same set of forms
                    // in progress is passed on, so cycles through deeper forms are caught.
                    this.mRenderingControls.Add(contentGroupControl);
                    PrintToolbar(contentGroupControl);
                    try
                    {
                        contentGroupControl.ParseContent(contentStream.DecodedStream, true, false, parsedFormXElements);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        if (this.mErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                            this.mErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnlyForPageErrors)
                        {
                            throw;
                        }
                    }

                    contentGroupControl.HandleEndParsing();
                    SortSolution(contentGroupControl);
                    this.mRenderingControls.Remove(contentGroupControl);

                    this.SortControl(state);

                    if (transparencyGroup != null)
                    {
                        this.SelectToolbar(graphicsState, transparencyGroup);
                    }
                }
            }

            // Removing the form after drawing lets later sibling uses of the same form draw again.
            bool stateChanged = parsedFormXElements.Remove(contentStream);
        }

        /// <summary>
        /// Handles the graphics state's PrintAddin mask before a drawing step. When a mask is set,
        /// its form's BBox is passed to canvas.AttachSolution, and then the mask form is drawn with
        /// a neutral state and closed with canvas.ReplaceStream. canvas.EnableTemplate runs in
        /// every case.
        /// </summary>
        private void DeleteOptions(PdfRenderingGraphicsState state)
        {
            if (state.PrintAddin != null)
            {
                double[] bBox = ContextStack.ConnectActivity(state.PrintAddin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                // The mask BBox belongs to the CTM multiplied by the mask's own Matrix, and the
                // original CTM object is kept so it can be put back.
                PdfMatrix matrix = new PdfMatrix(state.CTM);
                PdfMatrix orginalMatrix = state.CTM;
                if (state.PrintAddin.Mask.Matrix != null)
                {
                    matrix.Multiply(state.PrintAddin.Mask.Matrix, false);
                }

                // Without direct rendering, the BBox goes through the mask matrix and then
                // mPageMatrix. With direct rendering, the CTM is swapped for the mask matrix
                // instead, and it is restored right after canvas.AttachSolution.
                if (!this.mDirectRendering)
                {
                    VectorType.OrderDockingPane(matrix, bBox);
                    VectorType.OrderDockingPane(this.mPageMatrix, bBox);
                }
                else
                {
                    state.CTM = matrix;
                }

                this.mCanvasBase.AttachSolution(bBox, state);
                state.CTM = orginalMatrix;
                // The mask is drawn without a PrintAddin, with a normal blend and both alphas at
                // 1, so the mask content is not itself masked or faded.
                PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(state);
                newState.PrintAddin = null;
                newState.BlendMode = PdfBlendMode.Normal;
                newState.FillAlpha = 1;
                newState.StrokeAlpha = 1;
                PdfGroupXObject tg = state.PrintAddin.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is cleared only for the nested DeployEmulator call
                // and restored right after it.
                state.PrintAddin.Mask.TransparencyGroup = null;

                this.DeployEmulator(state.PrintAddin.Mask.CosDictionary as PdfCosStream, newState, false, new HashSet<PdfCosDictionary>());
                state.PrintAddin.Mask.TransparencyGroup = tg;

                this.mCanvasBase.ReplaceStream(state);
            }

            this.mCanvasBase.EnableTemplate(state);
        }

        /// <summary>
        /// CleanDialog and InsertComponent bracket the drawing of a tiling pattern cell on the
        /// canvas: CleanDialog before the cell is parsed, InsertComponent after.
        /// </summary>
        private void CleanDialog(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.mCanvasBase.AttachStream(pattern, state);
        }

        private void InsertComponent(GraphicPattern pattern)
        {
            this.mCanvasBase.SortControl(pattern);
        }

        /// <summary>
        /// Builds a tiling pattern from a pattern dictionary, renders its cell content and assigns
        /// the result to the state's stroke or fill pattern. A missing PatternType counts as 1; any
        /// other type is ignored.
        /// </summary>
        private void AllocateAssistant(PdfCosDictionary dict, PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> parsedFormXElements)
        {
            if ((int)dict.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) == 1)
            {
                PdfTilingPattern instance = null;
                // A missing PaintType counts as 1 and gives a colored pattern. Any other value
                // gives an uncolored pattern.
                int paintType = (int)dict.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
                if (paintType == 1)
                {
                    instance = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    instance = new PdfUncoloredTilingPattern(1, 1);
                }

                instance.PatternContainer = new PdfFormXObject(dict as PdfCosStream);
                GraphicPattern patt = new GraphicPattern();
                // XStep and YStep default to 0, and the pattern Matrix defaults to the identity [1
                // 0 0 1 0 0].
                patt.XStep = dict.GetKeyValueAsNumber(PdfNames.XStep, 0);
                patt.YStep = dict.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] matrixv = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray xFormMatrix = dict[PdfNames.Matrix] as PdfCosArray;
                if (xFormMatrix != null)
                {
                    matrixv = ContextStack.ConnectActivity(xFormMatrix);
                }

                patt.Matrix = new PdfMatrix(matrixv[0], matrixv[1], matrixv[2], matrixv[3], matrixv[4], matrixv[5]);
                var ps0 = new PdfRenderingGraphicsState();
                // The cell is rendered with the pattern matrix as its CTM, not with the page CTM.
                ps0.CTM = new PdfMatrix(patt.Matrix);

                PdfCosArray xFormBBox = dict[PdfNames.BBox] as PdfCosArray;
                PdfPatternColorSpace patternColorSpace;
                double[] colorValue;
                if (xFormBBox != null)
                {
                    double[] bBox = ContextStack.ConnectActivity(xFormBBox);
                    // The cell content is parsed only when the BBox has at least four numbers. The
                    // pattern is still assigned below when there is no BBox.
                    if (bBox.Length >= 4)
                    {
                        patt.Bbox = bBox;
                        CleanDialog(patt, ps0);
                        // The cell parser renders all layers regardless of the page's layer
                        // target. It is not added to mRenderingControls, so UpdateTemplate does
                        // not stop it.
                        var pComponent = new ControlProvider(ps0, this.mGlobalCache, this.mPageIndex, this.mErrors, this.mBuffer, this.mPath, PdfLayerRenderTarget.AllContent, this.mSortInformation, this.mParallelRendering, this.mThreadCount);
                        pComponent.Context = instance.PatternContainer;
                        pComponent.ListControl = this.mDecoderContext;
                        pComponent.ConnectTextFile = this.mErrorHandling;
                        this.PrintToolbar(pComponent);
                        pComponent.ParseContent((dict as PdfCosStream).DecodedStream, true, true, parsedFormXElements);
                        this.SortSolution(pComponent);
                        this.InsertComponent(patt);
                    }
                }

                // The stroke flag picks which of the state's color, pattern slot and pattern color
                // space this pattern serves.
                if (stroke)
                {
                    colorValue = state.StrokeColor;
                    state.StrokePattern = patt;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    colorValue = state.FillColor;
                    state.FillPattern = patt;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // An uncolored pattern takes its color from the current color values. These are
                // converted to RGB through the base color space named by the second entry of the
                // pattern color space array, when that name matches one of the three keys.
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    PdfCosArray colorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
                    if (colorSpaceArray != null)
                    {
                        if (colorSpaceArray.Length > 1)
                        {
                            if (colorSpaceArray[1] is PdfCosName)
                            {
                                string colorSpaceName = (colorSpaceArray[1] as PdfCosName).Value;
                                if (colorSpaceName == ProjectEventArgs.ConnectActivity(27624))
                                {
                                    baseColorSpace = PdfRgbColorSpace.Instance;
                                }
                                else if (colorSpaceName == ProjectEventArgs.ConnectActivity(27645))
                                {
                                    baseColorSpace = PdfCmykColorSpace.Instance;
                                }
                                else if (colorSpaceName == ProjectEventArgs.ConnectActivity(27668))
                                {
                                    baseColorSpace = PdfGrayColorSpace.Instance;
                                }

                                if (baseColorSpace != null)
                                {
                                    byte[] colorResult = new byte[3];
                                    baseColorSpace.ConvertToRgb(colorValue, 0, colorResult, 0);
                                    // The RGB bytes are packed as opaque ARGB with alpha 0xFF. For
                                    // example, bytes 255, 128, 0 give 0xFFFF8000, which as an int
                                    // is -32768.
                                    patt.ArgbFill = (int)(0xFF000000 + ((uint)colorResult[0] << 16) + ((uint)colorResult[1] << 8) + (uint)colorResult[2]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text handler. When the font's ConnectPane equals VectorStack.handlerHandle, glyphs are
        /// drawn as forms through OrderTemplate. Otherwise all glyph outlines are gathered into
        /// mPath and painted or clipped according to the text rendering mode.
        /// </summary>
        private void ToggleAssistant(PdfRenderingGraphicsState state)
        {
            if (state.UnregisterProcess.SortSolution.SelectDisk.ConnectPane == VectorStack.handlerHandle)
            {
                this.OrderTemplate(state);
            }
            else
            {
                PdfMatrix d = null;
                this.mPath.OpenRegistry();
                int n = 0;
                // Each glyph uses the text matrix SelectProcess with its translation replaced by
                // the glyph's own X and Y.
                for (int k = 0; k < state.PrintDialog.Count; k++)
                {
                    d = new PdfMatrix(state.SelectProcess);
                    d.TX = state.PrintDialog[k].X;
                    d.TY = state.PrintDialog[k].Y;
                    if (state.PrintDialog[k].VectorGlyph != null)
                    {
                        for (int i = 0; i < state.PrintDialog[k].VectorGlyph.ConnectActivity.Count; i++)
                        {
                            this.mPath.ChangePlugin(d.TX, d.TY);
                            // The point count is taken before each outline is added and passed to
                            // SelectDisk together with the glyph matrix.
                            n = this.mPath.PointsCount;
                            this.mPath.DisconnectMemory(state.PrintDialog[k].VectorGlyph.ConnectActivity[i]);
                            this.mPath.SelectDisk(d, n);
                            this.mPath.GenerateToolbar();
                        }
                    }
                }

                this.mPath.OrderEditor();
                // Any text clip collected so far is applied and cleared before text is drawn in
                // any mode other than Clip. This happens even when no outline was produced.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.AddReference != null)
                    {
                        DisconnectPartition(state.AddReference, state, PdfFillMode.Default, false);
                        state.AddReference = null;
                    }
                }

                // Nothing is painted or clipped when no glyph produced any points.
                if (this.mPath.PointsCount > 0)
                {
                    switch (state.TextRenderingMode)
                    {
                        // In Clip mode, outlines are gathered into AddReference: appended to an
                        // existing path, or copied into a new one. The clip is applied by the next
                        // text drawn in another mode.
                        case PdfTextRenderingMode.Clip:
                            if (state.AddReference != null)
                            {
                                state.AddReference.DisconnectMemory(this.mPath);
                            }
                            else
                            {
                                state.AddReference = new ExtensibleGraphicPath(this.mPath);
                            }

                            break;
                        case PdfTextRenderingMode.Fill:
                            this.ReplaceStream(this.mPath, state, PdfFillMode.Default, true);
                            break;
                        case PdfTextRenderingMode.Stroke:
                            this.AttachSolution(this.mPath, state, true);
                            break;
                        case PdfTextRenderingMode.FillStroke:
                            this.ReplaceStream(this.mPath, state, PdfFillMode.Default, true);
                            this.AttachSolution(this.mPath, state, true);
                            break;
                        // The clip modes fill or stroke first and then clip to the same outlines.
                        // Any mode not listed here draws nothing.
                        case PdfTextRenderingMode.FillClip:
                            this.ReplaceStream(this.mPath, state, PdfFillMode.Default, true);
                            this.DisconnectPartition(this.mPath, state, PdfFillMode.Default, true);
                            break;
                        case PdfTextRenderingMode.StrokeClip:
                            this.AttachSolution(this.mPath, state, true);
                            this.DisconnectPartition(this.mPath, state, PdfFillMode.Default, true);
                            break;
                        case PdfTextRenderingMode.FillStrokeClip:
                            this.ReplaceStream(this.mPath, state, PdfFillMode.Default, true);
                            this.AttachSolution(this.mPath, state, true);
                            this.DisconnectPartition(this.mPath, state, PdfFillMode.Default, true);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws glyphs that are given as content streams. Each glyph becomes a small form with its
        /// own BBox, matrix and the font's resources, drawn through DeployEmulator with the CTM
        /// moved to the glyph's position.
        /// </summary>
        private void OrderTemplate(PdfRenderingGraphicsState state)
        {
            PdfMatrix colorSpaceEngine = null;
            EditorHelper service = state.UnregisterProcess.SortSolution.SelectDisk as EditorHelper;
            // A font without Resources is given the page's Resources; this writes into the font
            // dictionary itself.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = this.mPage.CosDictionary[PdfNames.Resources];
            }

            // Strokes inside the glyphs use the fill color, because the copied state takes its
            // stroke color and color space from the fill ones.
            var newState = new PdfRenderingGraphicsState(state);
            newState.StrokeColor = state.FillColor;
            newState.StrokeColorSpace = state.FillColorSpace;
            double[] bBox = new double[3];
            for (int idx = 0; idx < newState.PrintDialog.Count; idx++)
            {
                colorSpaceEngine = new PdfMatrix(newState.SelectProcess);
                colorSpaceEngine.TX = newState.PrintDialog[idx].X;
                colorSpaceEngine.TY = newState.PrintDialog[idx].Y;
                // The CTM is reset from the caller's state before each glyph, so the glyph offsets
                // do not add up across the loop.
                newState.CTM.UpdateFrom(state.CTM);
                newState.CTM.Multiply(colorSpaceEngine);
                var fontSubsCache = service.ListServer;
                PdfStream outPath = service.CopyProject(newState.PrintDialog[idx].GlyphIndex);
                if (outPath != null)
                {
                    // DeleteOptions fills bBox for the glyph, and a third value of 0 is replaced
                    // by 10.
                    bool maskGlyph = newState.UnregisterProcess.DeleteOptions(newState.PrintDialog[idx].GlyphIndex, bBox);
                    if (bBox[2] == 0)
                    {
                        bBox[2] = 10;
                    }

                    outPath.Position = 0;
                    byte[] imageData = new byte[outPath.Length];
                    int ret = outPath.Read(imageData, 0, imageData.Length);
                    PdfCosStream stream = new PdfCosStream();
                    stream.Stream = imageData;
                    PdfCosArray bBoxArray = new PdfCosArray();
                    // The form BBox is a square of half-size bBox[2] × 10 around the origin. For
                    // example, bBox[2] = 10 gives [-100 -100 100 100].
                    bBoxArray.Add(new PdfCosNumber(-bBox[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(-bBox[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(bBox[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(bBox[2] * 10));
                    stream[PdfNames.BBox] = bBoxArray;

                    var matrixArray = new PdfCosArray();
                    // The form matrix is copied from the ListServer matrix taken before
                    // CopyProject.
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.M11));
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.M12));
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.M21));
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.M22));
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.TX));
                    matrixArray.Add(new PdfCosNumber(fontSubsCache.TY));
                    stream[PdfNames.Matrix] = matrixArray;
                    stream[PdfNames.Resources] = newState.FontDictionary[PdfNames.Resources];

                    // Each glyph form starts with an empty set of forms in progress, so one glyph
                    // stream used several times is drawn each time.
                    this.DeployEmulator(stream, newState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        #endregion

        /// <summary>
        /// Opens a transparency group on the canvas. The caller's bBox is copied, so only the copy
        /// goes through VectorType.OrderDockingPane with mPageMatrix; the original and the
        /// transformed box are both passed on.
        /// </summary>
        private void FreeFile(double[] bBox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            double[] adjustedBBox = new double[bBox.Length];
            Array.Copy(bBox, adjustedBBox, bBox.Length);
            VectorType.OrderDockingPane(this.mPageMatrix, adjustedBBox);
            this.mCanvasBase.DisconnectPartition(bBox, adjustedBBox, state, transparencyGroup);
        }

        /// <summary>
        /// Closes the transparency group that FreeFile opened, after the form content and
        /// ChangePlugin.
        /// </summary>
        private void SelectToolbar(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            this.mCanvasBase.LoadOptions(state, transparencyGroup);
        }
    }
}
