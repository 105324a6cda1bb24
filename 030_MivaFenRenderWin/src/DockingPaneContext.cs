/*
 * Renders one PDF page, or a single annotation on it, by parsing content streams with PageManager
 * processors and forwarding each drawing event to an OutlineInfo target. ResolveSelection and
 * DisconnectIcon build the page matrix `mat` and then call RenderPage or SaveSolution; those read
 * the settings into fields, parse the content and draw annotation appearances. Nested forms, soft
 * masks, tiling patterns and Type 3 glyphs are drawn by recursive sub-processors that share this
 * object's cache, error list, work buffer and handlers. Every processor is kept in `processors`
 * while it parses, so ListMethod can stop it mid-page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Graphics.Text;
using MivaFen.Core.Exceptions;
using MivaFen.Forms;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds the per-page state that the event handlers share. The entry points overwrite it on
    /// each call, so one instance serves one render at a time.
    /// </summary>
    internal class DockingPaneContext
    {
        PdfPage page;
        int pageIndex;
        PdfFontSubstitution defaultSubstitution;
        /// <summary>
        /// Set only by ListMethod. It is checked between content streams, between annotations and
        /// before parsing, so a stop takes effect at the next check.
        /// </summary>
        bool stopped = false;
        bool threadSafe;
        int threadCount;
        byte[] workBuffer;
        bool renderToBgra;
        /// <summary>
        /// Reusable path for building glyph outlines in DrawText. It is also handed to nested
        /// processors in DrawForm and SetPattern.
        /// </summary>
        ExtensibleGraphicPath activePath;
        PdfLayerRenderTarget renderTarget;
        /// <summary>
        /// Page-to-output matrix built by ResolveSelection or DisconnectIcon. Pattern fills,
        /// soft-mask boxes and transparency-group boxes use it.
        /// </summary>
        PdfMatrix mat;
        PdfRenderingErrorHandling errorHandling;
        Dictionary<long, object> dict;
        PdfCosDictionary oc;
        /// <summary>
        /// Receiver of every drawing call the handlers forward. It must be set before parsing
        /// starts, because the handlers dereference it with no null check.
        /// </summary>
        OutlineInfo target;
        PdfImageDecoderContext imageContext;
        List<PdfRenderingError> errors;
        /// <summary>
        /// Processors that are currently parsing, top-level and nested. ListMethod uses this list
        /// to stop them.
        /// </summary>
        private List<PageManager> processors;

        /// <summary>
        /// Takes the shared error list by reference, so errors recorded here are visible to the
        /// caller. The caller owns the list.
        /// </summary>
        internal DockingPaneContext(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
        {
            this.page = page;
            this.pageIndex = pageIndex;
            this.errors = errors;

            this.processors = new List<PageManager>();

            this.stopped = false;

            this.renderToBgra = false;

            // Reuses the work buffer from the settings' internal context when there is one.
            // Otherwise it allocates a private 1 MiB (1048576-byte) buffer.
            if (settings.InternalContext.RenderListWorkbuffer != null) this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
            else this.workBuffer = new byte[1048576];

            // A graphic path supplied by the internal context is reused after a call to
            // ProcessTeltanex on it. Otherwise a new empty path is created.
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                this.activePath = settings.InternalContext.ParsingGraphicPath;
                this.activePath.ProcessTeltanex();
            }
            else this.activePath = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Simply exposes the page index given to the constructor.
        /// </summary>
        internal int DisposeAddin { get { return pageIndex; } }

        /// <summary>
        /// Entry point for a full page render. It prefers the crop box and falls back to the media
        /// box, builds `mat`, applies the option-driven surface and matrix overrides, and then runs
        /// RenderPage.
        /// </summary>
        internal void ResolveSelection(PdfTileRenderer tileRenderer, OutlineInfo outlineInfo, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            PdfStandardRectangle rect = this.page.CropBox;
            if (rect == null) rect = this.page.MediaBox;
            // The page box goes through a BoundingBox and back, so rect ends up carrying that
            // box's X1/Y1/X2/Y2 values.
            MivaFen.Rendering.Core.BoundingBox pageBbox = new MivaFen.Rendering.Core.BoundingBox(rect.LLX, rect.LLY, rect.URX, rect.URY);
            rect = new PdfStandardRectangle(pageBbox.X1, pageBbox.Y1, pageBbox.X2, pageBbox.Y2);

            // `mat` is built from a translation by (-LLX, -URY), a scale of (1, -1) and the page
            // rotation, combined in that call order. For a crop box of [0 0 612 792] the
            // translation is (0, -792).
            this.mat = new PdfMatrix();
            double matScaleX = 1;
            double matScaleY = 1;
            this.mat.Translate(-rect.LLX, -rect.URY);
            this.mat.Multiply(PdfMatrix.ScaledMatrix(matScaleX, -matScaleY), true);
            this.mat.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            // Either option key turns on BGRA mode. The rendering surface keeps its width and
            // height but moves to origin (0,0), and a tile renderer's own matrix replaces `mat`.
            // RenderPage later reassigns renderToBgra from the first key alone.
            if (options.ContainsKey(ProjectOptions.HideConnection(27264)) || options.ContainsKey(ProjectOptions.HideConnection(27405)))
            {
                this.renderToBgra = true;
                if(settings.RenderingSurface != null) settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                if (tileRenderer != null) this.mat = tileRenderer.GraphicRenderer.GetRenderingMatrix(rect.LLX, rect.LLY, rect.URX, rect.URY, this.page.Rotation);
            }
            // ListMethod may already have run, in which case nothing is drawn and the target is
            // not assigned.
            if (!this.stopped)
            {
                this.target = outlineInfo;
                this.RenderPage(outlineInfo, scaleX, scaleY, settings, options);
            }
        }

        /// <summary>
        /// Entry point for drawing one annotation on its own. The matrix uses only the annotation's
        /// height, so the annotation's box starts at the origin rather than at its page position.
        /// If the annotation has no /Rect array, nothing happens.
        /// </summary>
        internal void DisconnectIcon(PdfAnnotation annot, OutlineInfo element, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options, int reason)
        {
            this.target = element;
            PdfCosArray rect = annot.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rect != null)
            {
                double height = 0;
                // Height is the absolute difference between Rect entries 3 and 1, so [10 20 110
                // 70] gives 50. A Rect with fewer than four entries leaves the height at 0.
                if (rect.Length > 3) height = System.Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));

                this.mat = new PdfMatrix();
                double matScaleX = 1;
                double matScaleY = 1;
                this.mat.Translate(0, -height);
                this.mat.Multiply(PdfMatrix.ScaledMatrix(matScaleX, -matScaleY), true);
                this.mat.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                if (options.ContainsKey(ProjectOptions.HideConnection(27264)) || options.ContainsKey(ProjectOptions.HideConnection(27405)))
                {
                    this.renderToBgra = true;
                    if (settings.RenderingSurface != null) settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                this.SaveSolution(annot, element, scaleX, scaleY, settings, options, reason);
            }
        }

        /// <summary>
        /// Raises the stop flag and then calls Stop on every processor registered at this moment,
        /// including nested form processors that are still parsing.
        /// </summary>
        internal void ListMethod()
        {
            this.stopped = true;
            int count = this.processors.Count;
            for (int index = 0; index < count; index++)
            {
                this.processors[index].Stop();
            }
        }

        /// <summary>
        /// Copies the settings into fields for the handlers to use, concatenates and parses the
        /// page content, and then draws the visible annotations. Errors are handled according to
        /// settings.ErrorHandling.
        /// </summary>
        private void RenderPage(OutlineInfo element, double renderScaleX, double renderScaleY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            this.renderTarget = settings.LayerRenderTarget;
            this.oc = settings.OrderConnection;

            this.defaultSubstitution = settings.FontSubstitution;
            this.dict = settings.GlobalCache;
            this.renderToBgra = options.ContainsKey(ProjectOptions.HideConnection(27264));
            this.errorHandling = settings.ErrorHandling;
            PdfStandardRectangle rect = this.page.CropBox;
            if (rect == null) rect = this.page.MediaBox;
            // A fresh image decoder context is built for each render. Each flag is on only when
            // its option key is present in the options dictionary.
            this.imageContext = new PdfImageDecoderContext();

            imageContext.DecodeForRendering = options.ContainsKey(ProjectOptions.HideConnection(27430));
            imageContext.DecodeForNextGenEngine = options.ContainsKey(ProjectOptions.HideConnection(27264));
            imageContext.DecodeForNextGenNativeEngine = options.ContainsKey(ProjectOptions.HideConnection(27463));
            imageContext.DecodeToBgra = options.ContainsKey(ProjectOptions.HideConnection(27500));
            imageContext.AlignStrideTo4Bytes = options.ContainsKey(ProjectOptions.HideConnection(27525));
            imageContext.Force32BitImages = options.ContainsKey(ProjectOptions.HideConnection(27564));

            // When /Contents is an array, the decoded streams are joined into one new stream. A
            // fixed pair of bytes goes before it, one byte after each part, and another pair at
            // the end. Entries that are not streams are skipped, and the stop flag is checked
            // before each entry.
            PdfCosArray content = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream stream = null;
            if (content != null)
            {
                stream = new PdfBlockStream();
                stream.WriteByte(113);
                stream.WriteByte(10);
                for (int index = 0; index < content.Length; index++)
                {
                    if (this.stopped) return;

                    PdfCosStream contentStream = content[index] as PdfCosStream;
                    if (contentStream != null)
                    {
                        contentStream.DecodedStream.WriteTo(stream);
                        stream.WriteByte(32);
                    }
                }
                stream.WriteByte(81);
                stream.WriteByte(10);

                PdfPageRenderer.FindFunction(stream, rect);
            }
            else
            {
                // A single /Contents stream is used as its own decoded stream, with one byte
                // appended, instead of being copied. A page with no content stream leaves stream
                // null, so only annotations are drawn.
                PdfCosStream contentStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (contentStream != null)
                {
                    stream = contentStream.DecodedStream;
                    stream.WriteByte(10);
                    PdfPageRenderer.FindFunction(stream, rect);
                }
            }
            if (this.stopped) return;

            // Work is marked as shared across threads when running in a viewer context, when an
            // explicit thread count is set, or when the target is a SymbolStream. A thread count
            // of 0 is treated as 1.
            this.threadSafe = settings.IsViewerContext || settings.RenderThreadCount > 0 || element is SymbolStream;

            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0) this.threadCount = 1;

            try
            {
                PageManager processor = new PageManager(dict, pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OrderConnection, this.threadSafe, this.threadCount);
                if (stream != null)
                {
                    // The writes above leave the position at the end, so the stream is rewound
                    // before it is parsed.
                    stream.Position = 0;

                    processor.lockHeader = defaultSubstitution;
                    processor.CloneBookmark = imageContext;

                    processor.Context = page;
                    processor.TestComponent = errorHandling;

                    // The processor is registered only while it parses, so ListMethod can stop it,
                    // and its handlers are attached only for that time. Stray events from the
                    // processor afterwards reach nothing.
                    this.processors.Add(processor);

                    this.AttachHandlers(processor);
                    processor.ParseContent(stream, true, true, new HashSet<PdfCosDictionary>());
                    this.DetachHandlers(processor);

                    bool removed = this.processors.Remove(processor);
                }

                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // All three render flags are forced on while annotation appearances are drawn. The
                // finally block restores the caller's values even when a stop causes an early
                // return.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when the internal context carries no Data.
                if (settings.InternalContext.Data == null)
                {
                    for (int index = 0; this.page.Annotations.Count > index; index++)
                    {
                        if (this.stopped) return;

                        bool render = true;
                        PdfCosDictionary ocd = page.Annotations[index].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        // An annotation with an /OC dictionary is drawn only if the processor's
                        // AttachDockingPane accepts it for the current layer target.
                        if (ocd != null) render = processor.AttachDockingPane(ocd, settings.LayerRenderTarget);

                        if (render)
                        {
                            // Widgets are skipped when hidden or when form-field rendering is off.
                            // Other annotations are skipped when annotation rendering is off or
                            // when the annotation is flagged Hidden or Invisible.
                            if (this.page.Annotations[index].Type == PdfAnnotationType.Widget)
                            {
                                if ((this.page.Annotations[index] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || !settings.RenderFormFields) continue;
                            }
                            else if (!settings.RenderAnnotations || this.page.Annotations[index].Hidden || this.page.Annotations[index].Invisible) continue;

                            // A reason of -1 makes the appearance follow the annotation's own
                            // state and places it at its /Rect position on the page.
                            DrawAnnotationAppearance(this.page.Annotations[index], -1);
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
                // Runs only after the content and annotations have been processed without an
                // exception escaping.
                element.CloneDeployment();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under Ignore as well as under
                // ThrowExceptionForAnyErrors. Under any other setting it ends the render silently,
                // without recording an error.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Ignore || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;
                return;
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors. Otherwise the
                // render ends without recording an error.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;
                return;
            }
            catch (Exception ex)
            {
                // Any other exception is rethrown under ThrowExceptionForAnyErrors. Otherwise it
                // is added to the shared error list as a GenericError for this page.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;

                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.errors.Add(renderingError);
            }
        }

        /// <summary>
        /// Draws a single annotation appearance with the same field setup and error policy as
        /// RenderPage. The reason is passed through to choose a checkbox state and to skip the
        /// page-position offset.
        /// </summary>
        internal void SaveSolution(PdfAnnotation annot, OutlineInfo element, double scaleX, double scaleY, PdfRendererSettings settings, Dictionary<string, string> options, int reason)
        {
            renderTarget = settings.LayerRenderTarget;
            oc = settings.OrderConnection;

            defaultSubstitution = settings.FontSubstitution;
            dict = settings.GlobalCache;
            renderToBgra = options.ContainsKey(ProjectOptions.HideConnection(27264));
            errorHandling = settings.ErrorHandling;

            this.imageContext = new PdfImageDecoderContext();

            imageContext.DecodeForRendering = options.ContainsKey(ProjectOptions.HideConnection(27430));
            imageContext.DecodeForNextGenEngine = options.ContainsKey(ProjectOptions.HideConnection(27264));
            imageContext.DecodeForNextGenNativeEngine = options.ContainsKey(ProjectOptions.HideConnection(27463));
            imageContext.DecodeToBgra = options.ContainsKey(ProjectOptions.HideConnection(27500));
            imageContext.AlignStrideTo4Bytes = options.ContainsKey(ProjectOptions.HideConnection(27525));
            imageContext.Force32BitImages = options.ContainsKey(ProjectOptions.HideConnection(27564));

            // The stop check comes after the field setup, so a stopped context still refreshes its
            // fields but draws nothing.
            if (this.stopped) return;

            this.threadSafe = settings.IsViewerContext || settings.RenderThreadCount > 0 || element is SymbolStream;

            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0) this.threadCount = 1;

            try
            {
                PageManager processor = new PageManager(dict, this.pageIndex, errors, workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OrderConnection, this.threadSafe, this.threadCount);

                DrawAnnotationAppearance(annot, reason);

                element.CloneDeployment();
            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Ignore || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;
                return;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;
                return;
            }
            catch (Exception ex)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;

                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.errors.Add(renderingError);
            }
        }

        /// <summary>
        /// Picks an appearance stream, generating one if needed, and fits its BBox onto the
        /// annotation's /Rect through DrawForm. Nothing is drawn when no stream, no /Rect or no
        /// usable BBox is found.
        /// </summary>
        private void DrawAnnotationAppearance(PdfAnnotation annot, int reason)
        {
            PdfCosStream appearanceStream = null;
            PdfCheckWidget cbw = annot as PdfCheckWidget;
            if (cbw != null)
            {
                // With reason -1 the checkbox's own Checked flag picks the state. Otherwise reason
                // 1 picks the checked appearance, and any other value picks the unchecked one.
                PdfAnnotationAppearance cbappearance = (reason == -1 ? cbw.Checked : reason == 1) ? cbw.CheckedStateNormalAppearance : cbw.UncheckedStateNormalAppearance;
                if (cbappearance != null) appearanceStream = cbappearance.CosDictionary as PdfCosStream;
            }
            else if (annot.NormalAppearance != null) appearanceStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
            // An appearance is generated only for annotations that are not checkboxes, have no
            // normal appearance, and have a visual rectangle with positive width and height. A
            // checkbox without a state appearance draws nothing.
            if (appearanceStream == null && cbw == null)
            {
                if (annot.VisualRectangle != null)
                {
                    PdfVisualRectangle vr = annot.VisualRectangle;
                    if (vr.Width > 0 && vr.Height > 0)
                    {
                        annot.CreateAppearance(true);
                        if (annot.NormalAppearance != null) appearanceStream = annot.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }
            if (appearanceStream != null)
            {
                PdfCosArray rect = annot.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (rect != null)
                {
                    double left, bottom, right, top;
                    getRealRectSize(rect, out left, out bottom, out right, out top);

                    double width = right - left;
                    double height = top - bottom;

                    PdfCosArray appBbox = appearanceStream[PdfNames.BBox] as PdfCosArray;
                    // The rect is normalised, so width and height are never negative. The test
                    // therefore requires both to be positive and below 65535, and it requires a
                    // BBox array.
                    if (appBbox != null && width != 0 && height != 0 && width < 65535 && height < 65535)
                    {
                        double[] appRect = new double[4];
                        getRealRectSize(appBbox, out appRect[0], out appRect[1], out appRect[2], out appRect[3]);

                        PdfCosArray appMatrix = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                        // The BBox goes through StubEventArgs.CloseView with the appearance
                        // /Matrix, or an identity matrix when there is none, before the scales are
                        // taken. The scales below therefore use the box as that call leaves it.
                        StubEventArgs.CloseView((appMatrix != null) ? StubEventArgs.HideConnection(appMatrix) : new PdfMatrix(), appRect);

                        // The scales stretch the box onto the rect. For example, a rect 200 wide
                        // and 50 high over a box [0 0 100 25] gives scales of 2 and 2. A box with
                        // zero width or height gives a scale of 0 on that axis.
                        double nativeScaleX = (appRect[2] == appRect[0]) ? 0 : width / (appRect[2] - appRect[0]);
                        double nativeScaleY = (appRect[3] == appRect[1]) ? 0 : height / (appRect[3] - appRect[1]);
                        double dx = -appRect[0] * nativeScaleX;
                        double dy = -appRect[1] * nativeScaleY;
                        // With reason -1 the offset adds the rect's left and bottom, placing the
                        // form at its page position. Other reasons keep the box origin at 0,0,
                        // which suits the height-only matrix from DisconnectIcon.
                        if (reason == -1)
                        {
                            dx = left - appRect[0] * nativeScaleX;
                            dy = bottom - appRect[1] * nativeScaleY;
                        }
                        DrawForm(appearanceStream, new PdfRenderingGraphicsState() { CTM = new PdfMatrix(nativeScaleX, 0d, 0d, nativeScaleY, dx, dy) }, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads four numbers from a rectangle array and swaps them so that left ≤ right and bottom
        /// ≤ top. For example, [100 700 50 600] gives left 50, bottom 600, right 100 and top 700.
        /// The array must have at least four entries.
        /// </summary>
        private void getRealRectSize(PdfCosArray array, out double left, out double bottom, out double right, out double top)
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
        /// Subscribes the fourteen handlers to the processor's events. Every call must be paired
        /// with DetachHandlers on the same processor, so that handlers are not added twice to a
        /// reused processor.
        /// </summary>
        private void AttachHandlers(PageManager proc)
        {
            proc.previousColor += this.HandleSaveState;
            proc.idCache += this.HandleRestoreState;
            proc.rootMessage += this.HandleUpdateState;
            proc.dataCount += this.StrokePath;
            proc.versionHeader += this.FillPath;
            proc.generatorAvailable += this.FillStrokePath;
            proc.propStoreInitialized += this.ClipPath;
            proc.uriCount += this.DrawShading;
            proc.parentUri += this.ApplySoftMask;
            proc.queryToken += this.DrawImage;
            proc.logMap += this.DrawMaskImage;
            proc.messageAvailable += this.DrawForm;
            proc.nextUrl += this.SetPattern;
            proc.valuesToken += this.DrawText;
        }

        private void DetachHandlers(PageManager proc)
        {
            proc.previousColor -= this.HandleSaveState;
            proc.idCache -= this.HandleRestoreState;
            proc.rootMessage -= this.HandleUpdateState;
            proc.dataCount -= this.StrokePath;
            proc.versionHeader -= this.FillPath;
            proc.generatorAvailable -= this.FillStrokePath;
            proc.propStoreInitialized -= this.ClipPath;
            proc.uriCount -= this.DrawShading;
            proc.parentUri -= this.ApplySoftMask;
            proc.queryToken -= this.DrawImage;
            proc.logMap -= this.DrawMaskImage;
            proc.messageAvailable -= this.DrawForm;
            proc.nextUrl -= this.SetPattern;
            proc.valuesToken -= this.DrawText;
        }

        /// <summary>
        /// Save-state events are passed straight to target.PrintToolbar. StrokePath, FillPath and
        /// DrawForm call this pair of target methods in the same save/restore order.
        /// </summary>
        private void HandleSaveState(PdfRenderingGraphicsState args)
        {
            this.target.PrintToolbar(args);
        }

        private void HandleRestoreState(PdfRenderingGraphicsState args)
        {
            this.target.DisposeAddin(args);
        }

        private void HandleUpdateState(PdfRenderingGraphicsState args)
        {
            this.target.ResolveSelection(args);
        }

        /// <summary>
        /// Strokes the path with a solid colour through target.DisconnectIcon. Nothing is drawn
        /// when the stroke colour space is null.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool usePatternMatrix)
        {
            PdfColorSpace strokeColorSpace = state.StrokeColorSpace;
            if (strokeColorSpace != null)
            {
                // For a pattern colour space with a pattern set, the stroke outline is drawn
                // between a save and a restore call, and the shading or tiling pattern is painted
                // within it. ClipDepth is lowered by one before the restore call. A Pattern space
                // with no pattern set falls through to the solid stroke.
                if (strokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.StrokePattern != null)
                    {
                        if (state.StrokePattern.Shading != null)
                        {
                            this.target.PrintToolbar(state);
                            this.target.SaveSolution(path, state);
                            this.target.InsertTemplate(state.StrokePattern.Shading, state, false, true);
                            state.ClipDepth--;
                            this.target.DisposeAddin(state);
                        }
                        else
                        {
                            this.target.PrintToolbar(state);
                            this.target.SaveSolution(path, state);
                            // Tiling patterns are drawn with the page matrix `mat`, not the
                            // current CTM.
                            this.target.DeleteDeployment(path, state, this.mat, true);
                            state.ClipDepth--;
                            this.target.DisposeAddin(state);
                        }
                        return;
                    }
                }
                this.target.DisconnectIcon(path, state, usePatternMatrix);
            }
        }

        /// <summary>
        /// Mirrors StrokePath for fills: a shading or tiling fill pattern goes through
        /// target.AttachForm between save and restore, and anything else goes to target.ListMethod.
        /// A null fill colour space draws nothing.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool addToPathContainer)
        {
            PdfColorSpace fillColorSpace = state.FillColorSpace;
            if (fillColorSpace != null)
            {
                if (fillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.FillPattern != null)
                    {
                        if (state.FillPattern.Shading != null)
                        {
                            this.target.PrintToolbar(state);
                            this.target.AttachForm(path, state, fillMode, addToPathContainer);
                            this.target.InsertTemplate(state.FillPattern.Shading, state, addToPathContainer, false);
                            state.ClipDepth--;
                            this.target.DisposeAddin(state);
                        }
                        else
                        {
                            this.target.PrintToolbar(state);
                            this.target.AttachForm(path, state, fillMode, addToPathContainer);
                            this.target.DeleteDeployment(path, state, this.mat, addToPathContainer);
                            state.ClipDepth--;
                            this.target.DisposeAddin(state);
                        }
                        return;
                    }
                }
                this.target.ListMethod(path, state, fillMode, addToPathContainer);
            }
        }

        /// <summary>
        /// Fills first and then strokes, so the stroke lies over the fill. For a zero line width
        /// the miter limit is set to 0 during the stroke and restored afterwards.
        /// </summary>
        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool addToPathContainer)
        {
            this.FillPath(path, state, fillMode, addToPathContainer);
            double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }
            // The fourth argument goes into StrokePath's usePatternMatrix parameter.
            this.StrokePath(path, state, addToPathContainer);
            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// FindFunction is called on the path before it goes to target.AttachForm, which is the
        /// same target call the fill-pattern paths use.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool addToPathContainer)
        {
            path.FindFunction();

            this.target.AttachForm(path, state, fillMode, addToPathContainer);
        }

        private void DrawShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            this.target.InsertTemplate(shading, state, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.target.AttachSolution(image, state);
        }

        private void DrawMaskImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.target.OrderConnection(image, state);
        }

        /// <summary>
        /// Draws a form XObject through a nested processor, clipped to its /BBox and wrapped in
        /// save/restore, plus a transparency group when the form has one. handledStreams blocks a
        /// form from being drawn again inside itself.
        /// </summary>
        private void DrawForm(PdfCosStream form, PdfRenderingGraphicsState state, bool addToPathContainer, HashSet<PdfCosDictionary> handledStreams)
        {
            // The form is added to the set here and removed at the end, so only nested repeats are
            // blocked. The same form can still be drawn again at sibling positions.
            if (handledStreams.Contains(form)) return;

            bool added = handledStreams.Add(form);

            // The form's CTM is a copy of the current CTM multiplied by the form's /Matrix, so the
            // caller's state is left unchanged.
            PdfMatrix matrix = new PdfMatrix(state.CTM);

            PdfFormXObject formContainer = new PdfFormXObject(form);
            PdfMatrix formMatrix = formContainer.Matrix;
            if (formMatrix != null)
                matrix.Multiply(formMatrix, false);

            PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
            formState.ChangeXmlFile = true;
            formState.CTM = matrix;
            formState.DeleteTemplate = ProjectOptions.HideConnection(27597);

            PdfCosArray bbox = form[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                double[] abbox = TemplateToken.GenerateActivity(bbox);
                // A box of exactly (32768, 32768, -32768, -32768) is skipped without drawing.
                if (abbox[0] == 32768 && abbox[1] == 32768 && abbox[2] == -32768 && abbox[3] == -32768) return;
                if (abbox.Length >= 4)
                {
                    ExtensibleGraphicPath subPath = new FormConverter(abbox);
                    // In non-BGRA mode the box goes through CloseView with the form matrix. This
                    // happens when blending or a soft mask is active, or otherwise when a
                    // transparency group follows. The two conditions are complements, so a form
                    // with a group calls it exactly once.
                    if ((state.BlendMode != PdfBlendMode.Normal || state.UpdateProject != null) && !this.renderToBgra)
                    {
                        StubEventArgs.CloseView(matrix, abbox);
                    }
                    PdfTransparencyGroup tg = formContainer.TransparencyGroup as PdfTransparencyGroup;
                    if (tg != null)
                    {
                        if (state.BlendMode == PdfBlendMode.Normal && state.UpdateProject == null && !this.renderToBgra)
                        {
                            StubEventArgs.CloseView(matrix, abbox);
                        }
                        this.BeginTransparencyGroup(abbox, formState, tg);
                    }
                    // Saves the state before clipping to the BBox path, so the clip is undone by
                    // the matching restore below.
                    this.HandleSaveState(formState);

                    matrix = formState.CTM;

                    this.ClipPath(subPath, formState, PdfFillMode.NonZeroWiding, false);

                    // The nested processor shares the cache, error list, work buffer, active path
                    // and layer settings. Its registration in `processors` lets ListMethod stop
                    // it.
                    PageManager subProc = new PageManager(formState, dict, pageIndex, errors, workBuffer, this.activePath, renderTarget, oc, this.threadSafe, this.threadCount);

                    subProc.TestComponent = errorHandling;

                    subProc.lockHeader = defaultSubstitution;

                    subProc.Context = new PdfFormXObject(form);
                    subProc.CloneBookmark = imageContext;

                    this.processors.Add(subProc);

                    this.AttachHandlers(subProc);

                    try
                    {
                        // Passing handledStreams on carries the recursion guard into forms nested
                        // inside this one.
                        subProc.ParseContent(form.DecodedStream, true, false, handledStreams);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Invalid content inside a form follows the same rethrow rule as
                        // RenderPage. Otherwise it is swallowed, and HandleEndParsing, handler
                        // detachment and the restore still run.
                        if (errorHandling == PdfRenderingErrorHandling.Ignore || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) throw;
                    }
                    subProc.HandleEndParsing();

                    this.DetachHandlers(subProc);

                    bool removed = this.processors.Remove(subProc);

                    this.HandleRestoreState(formState);

                    if (tg != null)
                    {
                        // The group is closed with the caller's state, not with formState.
                        this.EndTransparencyGroup(state, tg);
                    }
                }
            }
            bool added2 = handledStreams.Remove(form);
        }

        /// <summary>
        /// When a soft mask is active, its box is given to target.LoadImage, then the mask form is
        /// drawn, and then target.OpenPackage is called. target.IncreaseReference runs every time,
        /// mask or not.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.UpdateProject != null)
            {
                double[] maskBbox = TemplateToken.GenerateActivity(state.UpdateProject.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                // The mask matrix is a copy of the CTM multiplied by the mask's /Matrix. In
                // non-BGRA mode the box is run through the mask matrix and then through `mat`. In
                // BGRA mode the CTM is swapped for the mask matrix only while LoadImage runs.
                PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
                PdfMatrix savedCtm = state.CTM;
                if (state.UpdateProject.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(state.UpdateProject.Mask.Matrix, false);
                }
                if (!this.renderToBgra)
                {
                    StubEventArgs.CloseView(maskMatrix, maskBbox);
                    StubEventArgs.CloseView(this.mat, maskBbox);
                }
                else state.CTM = maskMatrix;

                this.target.LoadImage(maskBbox, state);
                state.CTM = savedCtm;

                // The mask content is drawn with no soft mask, Normal blending and full alpha, so
                // it is not altered by the outer state's effects.
                PdfRenderingGraphicsState groupingState = new PdfRenderingGraphicsState(state);
                groupingState.UpdateProject = null;
                groupingState.BlendMode = PdfBlendMode.Normal;
                groupingState.FillAlpha = 1;
                groupingState.StrokeAlpha = 1;

                PdfGroupXObject transparencyGroup = state.UpdateProject.Mask.TransparencyGroup;
                // The mask's transparency group is cleared while DrawForm runs and put back
                // afterwards.
                state.UpdateProject.Mask.TransparencyGroup = null;
                this.DrawForm(state.UpdateProject.Mask.CosDictionary as PdfCosStream, groupingState, false, new HashSet<PdfCosDictionary>());
                state.UpdateProject.Mask.TransparencyGroup = transparencyGroup;

                this.target.OpenPackage(state);
            }
            this.target.IncreaseReference(state);
        }

        private void BeginPattern(GraphicPattern pat, PdfRenderingGraphicsState formState)
        {
            this.target.ChangeAddin(pat, formState);
        }

        private void EndPattern(GraphicPattern pat)
        {
            this.target.BatchBuildAction(pat);
        }

        /// <summary>
        /// Handles tiling patterns only: a /PatternType other than 1 (default 1) makes this do
        /// nothing. It renders the pattern cell into a GraphicPattern and sets it as the stroke
        /// pattern when addToPathContainer is true, or as the fill pattern when it is false.
        /// </summary>
        private void SetPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool addToPathContainer, HashSet<PdfCosDictionary> handledStreams)
        {
            if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern subPattern = null;
                // PaintType 1 (the default) selects a coloured tiling pattern, and any other value
                // an uncoloured one.
                int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    subPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    subPattern = new PdfUncoloredTilingPattern(1, 1);
                }
                subPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

                GraphicPattern graphicPattern = new GraphicPattern();
                graphicPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                graphicPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // The pattern matrix defaults to identity. The cell is parsed with a fresh state
                // whose CTM is that matrix, not the caller's CTM.
                double[] n = new double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrix = pattern[PdfNames.Matrix] as PdfCosArray;
                if (matrix != null)
                {
                    n = TemplateToken.GenerateActivity(matrix);
                }
                graphicPattern.Matrix = new PdfMatrix(n[0], n[1], n[2], n[3], n[4], n[5]);

                PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState();
                formState.CTM = new PdfMatrix(graphicPattern.Matrix);

                PdfCosArray bbox = pattern[PdfNames.BBox] as PdfCosArray;
                if (bbox != null)
                {
                    double[] abbox = TemplateToken.GenerateActivity(bbox);
                    if (abbox.Length >= 4)
                    {
                        graphicPattern.Bbox = abbox;

                        // The cell is drawn between BeginPattern and EndPattern, and only when
                        // /BBox has at least four numbers. The layer target is fixed to
                        // AllContent.
                        this.BeginPattern(graphicPattern, formState);

                        PageManager subProc = new PageManager(formState, dict, pageIndex, errors, workBuffer, activePath, PdfLayerRenderTarget.AllContent, oc, this.threadSafe, this.threadCount);

                        subProc.Context = subPattern.PatternContainer;
                        subProc.CloneBookmark = imageContext;

                        subProc.TestComponent = errorHandling;

                        this.AttachHandlers(subProc);

                        subProc.ParseContent((pattern as PdfCosStream).DecodedStream, true, true, handledStreams);

                        this.DetachHandlers(subProc);

                        this.EndPattern(graphicPattern);
                    }
                }

                double[] color;
                PdfPatternColorSpace patCs;
                if (addToPathContainer)
                {
                    color = state.StrokeColor;
                    // The pattern is stored even when the cell was not drawn because /BBox is
                    // missing.
                    state.StrokePattern = graphicPattern;
                    patCs = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    color = state.FillColor;
                    state.FillPattern = graphicPattern;
                    patCs = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For PaintType 2 the current colour is converted through the base colour space
                // named in the pattern space's second array entry. Only three names are matched,
                // each against an option string selecting RGB, CMYK or gray.
                if (paintType == 2)
                {
                    PdfColorSpace underlyingCs = null;
                    PdfCosArray csArray = patCs.CosObject as PdfCosArray;
                    if (csArray != null && csArray.Length > 1)
                    {
                        if (csArray[1] is PdfCosName)
                        {
                            string csName = (csArray[1] as PdfCosName).Value;
                            if (csName == ProjectOptions.HideConnection(27624)) underlyingCs = PdfRgbColorSpace.Instance;
                            else if (csName == ProjectOptions.HideConnection(27645)) underlyingCs = PdfCmykColorSpace.Instance;
                            else if (csName == ProjectOptions.HideConnection(27668)) underlyingCs = PdfGrayColorSpace.Instance;
                        }
                    }
                    if (underlyingCs != null)
                    {
                        byte[] rgb = new byte[3];
                        underlyingCs.ConvertToRgb(color, 0, rgb, 0);
                        // Packs the result as opaque ARGB. For example, rgb (255, 128, 0) gives
                        // 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
                        graphicPattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        /// <summary>
        /// Builds one path from all vector glyph outlines in the text run and paints it according
        /// to the text rendering mode. Fonts that match SymbolStack.colorAvailable are routed to
        /// DrawType3Text instead.
        /// </summary>
        private void DrawText(PdfRenderingGraphicsState state)
        {
            if (state.HideBookmark.OrderConnection.ConnectToolbox.BatchBuildToolbox == SymbolStack.colorAvailable)
            {
                this.DrawType3Text(state);
                return;
            }

            PdfMatrix glyphMat = null;
            this.activePath.ViewFunction();
            int pointIndex = 0;
            for (int index = 0; index < state.TestImage.Count; index++)
            {
                // Each glyph's matrix is the text matrix with its translation replaced by the
                // glyph's X and Y.
                glyphMat = new PdfMatrix(state.SplitToolbox);
                glyphMat.TX = state.TestImage[index].X;
                glyphMat.TY = state.TestImage[index].Y;
                if (state.TestImage[index].VectorGlyph != null)
                {
                    for (int jindex = 0; jindex < state.TestImage[index].VectorGlyph.HideConnection.Count; jindex++)
                    {
                        this.activePath.DisposeAddin(glyphMat.TX, glyphMat.TY);
                        // The point count is recorded before the outline is added, so the
                        // transform call gets the index where this glyph's points start and
                        // earlier glyphs are not moved again.
                        pointIndex = this.activePath.PointsCount;
                        this.activePath.RemoveFunction(state.TestImage[index].VectorGlyph.HideConnection[jindex]);
                        this.activePath.ConnectToolbox(glyphMat, pointIndex);
                        this.activePath.FindFunction();
                    }
                }
            }
            this.activePath.PrintOutline();
            // Any clip path collected from earlier Clip-mode text is applied and then cleared
            // before a mode that paints.
            if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
            {
                if (state.RebuildDomain != null)
                {
                    this.ClipPath(state.RebuildDomain, state, PdfFillMode.NonZeroWiding, false);
                    state.RebuildDomain = null;
                }
            }
            switch (state.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill: this.FillPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); break;
                case PdfTextRenderingMode.Stroke: this.StrokePath(this.activePath, state, true); break;
                case PdfTextRenderingMode.FillStroke: this.FillPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); this.StrokePath(this.activePath, state, true); break;
                case PdfTextRenderingMode.FillAddToPath: this.FillPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); this.ClipPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); break;
                case PdfTextRenderingMode.StrokeAddToPath: this.StrokePath(this.activePath, state, true); this.ClipPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); break;
                case PdfTextRenderingMode.FillStrokeAddToPath: this.FillPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); this.StrokePath(this.activePath, state, true); this.ClipPath(this.activePath, state, PdfFillMode.NonZeroWiding, true); break;
                // Clip mode paints nothing. It appends the glyph path to the pending clip, or
                // copies it when there is none, for the next painting text to apply.
                case PdfTextRenderingMode.Clip:
                    if (state.RebuildDomain != null) state.RebuildDomain.RemoveFunction(this.activePath);
                    else state.RebuildDomain = new ExtensibleGraphicPath(this.activePath);
                    break;
            }
        }

        /// <summary>
        /// Draws each Type 3 glyph by wrapping its procedure stream in a temporary form and sending
        /// it through DrawForm with the glyph's CTM. Strokes use the fill colour.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix glyphMatrix = null;
            VectorTable t3Font = state.HideBookmark.OrderConnection.ConnectToolbox as VectorTable;
            // A font dictionary without /Resources is given the page's resources, so this changes
            // the font dictionary itself.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }
            PdfRenderingGraphicsState t3State = new PdfRenderingGraphicsState(state);
            t3State.StrokeColor = state.FillColor;
            t3State.StrokeColorSpace = state.FillColorSpace;
            double[] coordinates = new double[3];
            for (int index = 0; index < t3State.TestImage.Count; index++)
            {
                glyphMatrix = new PdfMatrix(t3State.SplitToolbox);
                glyphMatrix.TX = t3State.TestImage[index].X;
                glyphMatrix.TY = t3State.TestImage[index].Y;
                // The CTM for each glyph is the outer CTM multiplied by the glyph position matrix.
                // Updating it in place keeps the same matrix object for every glyph.
                t3State.CTM.UpdateFrom(state.CTM);
                t3State.CTM.Multiply(glyphMatrix);
                PdfMatrix t3Matrix = t3Font.AllocateDisk;
                PdfStream glyphStream = t3Font.GenerateComponent(t3State.TestImage[index].GlyphIndex);

                if (glyphStream != null)
                {
                    bool charExists = t3State.HideBookmark.AllocateResource(t3State.TestImage[index].GlyphIndex, coordinates);
                    // The synthetic BBox is ±10 times coordinates[2], which defaults to 10 when it
                    // is 0, giving [-100 -100 100 100]. The coordinates array is reused from glyph
                    // to glyph.
                    if (coordinates[2] == 0)
                        coordinates[2] = 10;
                    glyphStream.Position = 0;
                    byte[] glyphData = new byte[glyphStream.Length];
                    glyphStream.Read(glyphData, 0, glyphData.Length);
                    PdfCosStream formStream = new PdfCosStream();
                    formStream.Stream = glyphData;
                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-coordinates[2] * 10));
                    bbox.Add(new PdfCosNumber(-coordinates[2] * 10));
                    bbox.Add(new PdfCosNumber(coordinates[2] * 10));
                    bbox.Add(new PdfCosNumber(coordinates[2] * 10));
                    formStream[PdfNames.BBox] = bbox;
                    // The form's /Matrix is the font matrix, so the CTM that DrawForm builds maps
                    // glyph space through the font matrix and then through the glyph CTM.
                    PdfCosArray pdfMatrix = new PdfCosArray();
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.M11));
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.M12));
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.M21));
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.M22));
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.TX));
                    pdfMatrix.Add(new PdfCosNumber(t3Matrix.TY));
                    formStream[PdfNames.Matrix] = pdfMatrix;

                    formStream[PdfNames.Resources] = t3State.FontDictionary[PdfNames.Resources];

                    // Each glyph gets a fresh handled set, so repeated glyphs are never blocked by
                    // the recursion guard.
                    this.DrawForm(formStream, t3State, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// Transforms a copy of the group box with the page matrix, so abbox itself stays
        /// unchanged. Both the original and the transformed box are passed to target.UpdateAddin.
        /// </summary>
        private void BeginTransparencyGroup(double[] abbox, PdfRenderingGraphicsState formState, PdfTransparencyGroup tg)
        {
            double[] transformedBbox = new double[abbox.Length];
            Array.Copy(abbox, transformedBbox, abbox.Length);
            StubEventArgs.CloseView(mat, transformedBbox);
            this.target.UpdateAddin(abbox, transformedBbox, formState, tg);
        }

        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup tg)
        {
            this.target.QuoteAssembly(state, tg);
        }
    }
}
