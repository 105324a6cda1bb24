/*
 * Renders one PDF page, or one annotation's appearance, by parsing content streams and forwarding
 * each drawing operation to a TeltanexProvider. ConnectDeployment builds the flipped page matrix
 * and calls RenderPage, which joins the page's content streams, parses them with a FormEventArgs
 * wired to this class's handlers, then draws the visible annotations through RenderAnnotation.
 * NavigateForm takes a similar path for a single annotation through CopyPartition. Nested forms,
 * tiling patterns, soft masks and Type 3 glyphs each recurse through RenderForm or SetPattern with
 * a fresh parser that shares this instance's buffers, caches and settings-derived flags.
 * InsertWindow sets a cancel flag and stops each parser listed in activeParsers; the rendering
 * methods check that flag at their checkpoints.
 */
using System;
using System.Collections.Generic;
using System.IO;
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

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemDictionary
    {
        /// <summary>
        /// Path reused by every nested parser and rebuilt on each ShowText call. It comes from
        /// settings when one is supplied, otherwise it is created in the constructor.
        /// </summary>
        private ExtensibleGraphicPath graphicPath;

        /// <summary>
        /// True when settings is a viewer context, RenderThreadCount is above zero, or the renderer
        /// is a BuilderInfo. It is passed unchanged to every FormEventArgs created here.
        /// </summary>
        private bool useRenderList;

        /// <summary>
        /// RenderThreadCount with zero mapped to one, so each parser receives at least one thread.
        /// </summary>
        private int threadCount;

        /// <summary>
        /// Scratch buffer handed to every parser. It is the caller's RenderListWorkbuffer when set,
        /// otherwise a new array of 1 * 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        private byte[] workBuffer;

        /// <summary>
        /// When true, RenderForm and ApplySoftMask do not pass bounding boxes through
        /// DiskConverter.ResolveServer. ApplySoftMask also sets the CTM to the mask matrix instead.
        /// RenderPage and CopyPartition reset it from the options.
        /// </summary>
        private bool nextGenEngine;

        private PdfPage page;

        /// <summary>
        /// Page number exposed through FreeAddin. It is stamped on every parser and on each
        /// GenericError entry.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Caller-owned list. Swallowed generic exceptions are appended here as GenericError
        /// entries, and each parser also receives the list.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;

        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Page-to-output matrix built in ConnectDeployment or NavigateForm. Tiling-pattern paints,
        /// soft-mask boxes (legacy engine) and transparency-group boxes use it, so it must be set
        /// before parsing starts.
        /// </summary>
        private PdfMatrix pageMatrix;

        /// <summary>
        /// Target of every handler. ConnectDeployment and NavigateForm set it before any parsing,
        /// because the handlers dereference it directly.
        /// </summary>
        private TeltanexProvider renderer;

        /// <summary>
        /// Parsers currently running, kept so InsertWindow can stop them. RenderPage and RenderForm
        /// add a parser before parsing and remove it afterwards. The pattern-cell parsers in
        /// SetPattern are not added.
        /// </summary>
        private List<FormEventArgs> activeParsers;

        /// <summary>
        /// Decoder flags built from the option keys at the start of RenderPage or CopyPartition.
        /// The same object is shared by every parser created afterwards.
        /// </summary>
        private PdfImageDecoderContext imageDecoderContext;

        private PdfFontSubstitution fontSubstitution;

        private Dictionary<long, object> globalCache;

        /// <summary>
        /// Layer target and layer configuration copied from settings and passed to nested form
        /// parsers. SetPattern uses AllContent instead of this target.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;

        private PdfCosDictionary layerConfiguration;

        /// <summary>
        /// Set only by InsertWindow and never cleared. Once set, RenderPage and CopyPartition
        /// return at their next check.
        /// </summary>
        private bool cancelled;

        internal MenuItemDictionary(PdfPage page, int pageIndex, PdfRendererSettings settings, List<PdfRenderingError> errors)
        {
            this.page = page;
            activeParsers = new List<FormEventArgs>();
            cancelled = false;
            nextGenEngine = false;
            this.pageIndex = pageIndex;
            renderingErrors = errors;
            // The caller's work buffer is reused when present, so repeated page renders do not
            // each allocate the 1 MiB default.
            if (settings.InternalContext.RenderListWorkbuffer != null) { this.workBuffer = settings.InternalContext.RenderListWorkbuffer; } else { this.workBuffer = new byte[1 * 1024 * 1024]; }
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                this.graphicPath = settings.InternalContext.ParsingGraphicPath;
                // A path taken from settings has CloseMenuItem called on it before this instance
                // starts using it. A newly created path gets no such call.
                this.graphicPath.CloseMenuItem();
            }
            else
            {
                this.graphicPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int FreeAddin { get { return pageIndex; } }

        internal void ConnectDeployment(PdfTileRenderer tileRenderer, TeltanexProvider renderer, double offsetX, double offsetY,
            PdfRendererSettings settings, Dictionary<string, string> options)
        {
            // The crop box defines the rendered area; the media box is used only when the page has
            // no crop box.
            var frame = this.page.CropBox;

            if (frame == null)
            {
                frame = this.page.MediaBox;
            }

            var visibleArea = new BoundingBox(frame.LLX, frame.LLY, frame.URX, frame.URY);

            // frame is replaced by a PdfStandardRectangle built from the same four corners, so the
            // code below works on this copy rather than the page's box object.
            frame = new PdfStandardRectangle(visibleArea.X1, visibleArea.Y1, visibleArea.X2, visibleArea.Y2);

            pageMatrix = new PdfMatrix();
            {
                //flip page transform
                double scaleX = 1.0;
                var scaleY = -1.0;

                // Translates by (-LLX, -URY), e.g. (0, -792) for a 612 x 792 box at the origin. A
                // y scale of -1 and the page rotation are then multiplied in, which gives the
                // flipped page transform.
                pageMatrix.Translate(-frame.LLX, -frame.URY);
                pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, scaleY), true);
                pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
            }

            // If either option key is present, the next-gen flag is set and, given a tile
            // renderer, its rendering matrix replaces the one just built. RenderPage later
            // recomputes nextGenEngine from the first key alone.
            if (options.ContainsKey(ToolbarService.NavigateProcess(3650)) || options.ContainsKey(ToolbarService.NavigateProcess(30406)))
            {
                this.nextGenEngine = true;

                //Fix surface size parameter to reflect actual client size.
                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface size but moves its origin to zero, e.g. bounds from (100,
                    // 50) with width 800 and height 600 become (0, 0, 800, 600).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(frame.LLX, frame.LLY, frame.URX, frame.URY, this.page.Rotation);
                }
            }

            // A cancel issued before this point skips rendering entirely, and renderer is left
            // unassigned.
            if (!cancelled)
            {
                this.renderer = renderer;
                RenderPage(renderer, offsetX, offsetY, settings, options);
            }
        }

        /// <summary>
        /// Renders one annotation on its own, with the matrix built from the annotation's height
        /// rather than the page box. Nothing happens when the annotation has no Rect array.
        /// appearanceState selects the check-box appearance in RenderAnnotation.
        /// </summary>
        internal void NavigateForm(PdfAnnotation annotation, TeltanexProvider renderer, double offsetX, double offsetY,
            PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
        {
            this.renderer = renderer;

            var rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

            if (rectArray != null)
            {
                double elementHeight = 0.0;

                if (rectArray.Length > 3)
                {
                    // Height is |Rect[3] - Rect[1]|, e.g. Rect [100 200 150 230] gives 30. A Rect
                    // with four or fewer elements leaves it at 0.
                    elementHeight = Math.Abs(rectArray.GetElementAsNumber(3) - rectArray.GetElementAsNumber(1));
                }

                pageMatrix = new PdfMatrix();
                {
                    //translate to origin of page
                    double pageTransX = 0;
                    // The translation is (0, -height) instead of the page's corner, so the flip
                    // maps the annotation's own box, not the page.
                    double pageTransY = -elementHeight;

                    //flip page transform
                    double scaleX = 1.0;
                    var scaleY = -1.0;

                    pageMatrix.Translate(pageTransX, pageTransY);
                    pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, scaleY), true);
                    pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                }

                if (options.ContainsKey(ToolbarService.NavigateProcess(3650)) || options.ContainsKey(ToolbarService.NavigateProcess(30406)))
                {
                    this.nextGenEngine = true;

                    //Fix surface size parameter to reflect actual client size.
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // Unless appearanceState is -1, RenderAnnotation sets no Rect-corner shift. The
                // appearance is then placed relative to the annotation's own origin, which matches
                // the matrix built here.
                CopyPartition(annotation, renderer, offsetX, offsetY, settings, options, appearanceState);

            }
        }

        /// <summary>
        /// Sets the flag first so RenderPage and CopyPartition stop at their next check. It then
        /// calls Stop on each parser registered at that moment, including nested form parsers.
        /// </summary>
        internal void InsertWindow()
        {
            cancelled = true;
            for (int i = 0; i < activeParsers.Count; i++)
            {
                activeParsers[i].Stop();
            }
        }

        /// <summary>
        /// Collects the settings into fields and builds the decoder context. It then parses the
        /// page content and draws the annotations, finishing with renderer.ViewTreeNode. Exceptions
        /// are rethrown or recorded according to settings.ErrorHandling.
        /// </summary>
        private void RenderPage(TeltanexProvider renderer, double offsetX, double offsetY, PdfRendererSettings settings, Dictionary<string, string> options)
        {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.layerConfiguration = settings.HideTextFile;
            this.fontSubstitution = settings.FontSubstitution;
            this.globalCache = settings.GlobalCache;
            // Only the first of the two keys checked in ConnectDeployment counts here, and this
            // value is the one the handlers see.
            this.nextGenEngine = options.ContainsKey(ToolbarService.NavigateProcess(3650));
            this.errorHandling = settings.ErrorHandling;

            var cropBoxRect = page.CropBox;

            if (cropBoxRect == null)
            {
                cropBoxRect = page.MediaBox;
            }

            imageDecoderContext = new PdfImageDecoderContext();
            // Each decoder flag is true only when its option key is present; the values of the
            // options are never read.
            imageDecoderContext.DecodeForRendering = options.ContainsKey(ToolbarService.NavigateProcess(30431));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ToolbarService.NavigateProcess(3650));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ToolbarService.NavigateProcess(30464));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(ToolbarService.NavigateProcess(30501));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ToolbarService.NavigateProcess(30526));
            imageDecoderContext.Force32BitImages = options.ContainsKey(ToolbarService.NavigateProcess(30565));

            // Contents can be an array of streams or a single stream; the array case is tried
            // first.
            var contentContainer = page.CosDictionary[PdfNames.Contents] as PdfCosArray;

            PdfStream pageContentStream = null;

            if (contentContainer != null)
            {
                pageContentStream = new PdfBlockStream();

                // The joined streams are wrapped in q ... Q so graphics-state changes left by the
                // page content are undone at the end. Without this they could carry over into the
                // annotations drawn afterwards.
                pageContentStream.WriteByte((byte)'q');
                pageContentStream.WriteByte((byte)'\n');
                for (int i = 0; i < contentContainer.Length; i++)
                {
                    // A cancel between streams returns before any parsing, and
                    // renderer.ViewTreeNode is not called.
                    if (cancelled)
                        return;

                    var pageContentRef = contentContainer[i] as PdfCosStream;

                    if (pageContentRef != null)
                    {
                        pageContentRef.DecodedStream.WriteTo(pageContentStream);
                        // A space follows each stream so the last token of one stream cannot merge
                        // with the first token of the next. Array entries that are not streams are
                        // skipped.
                        pageContentStream.WriteByte((byte)' ');
                    }
                }
                pageContentStream.WriteByte((byte)'Q');
                pageContentStream.WriteByte((byte)'\n');

                PdfPageRenderer.BatchBuildTreeNode(pageContentStream, cropBoxRect);
            }
            else
            {
                var pageContentRef = page.CosDictionary[PdfNames.Contents] as PdfCosStream;

                if (pageContentRef != null)
                {
                    pageContentStream = pageContentRef.DecodedStream;
                    // The single-stream case writes a newline into the object returned by
                    // DecodedStream, rather than into a copy made here.
                    pageContentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.BatchBuildTreeNode(pageContentStream, cropBoxRect);
                }
            }

            if (cancelled)
                return;

            // Example: not a viewer context, zero threads and a non-BuilderInfo renderer give
            // useRenderList false and threadCount 1. With four threads they give true and 4.
            this.useRenderList = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is BuilderInfo;
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
                this.threadCount = 1;

            try
            {
                // This parser is created even when there is no content to parse. Annotation
                // visibility for optional content is still checked through its DeployControl.
                var fileHandler = new FormEventArgs(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath,
                    settings.LayerRenderTarget, settings.HideTextFile, this.useRenderList, this.threadCount);

                if (pageContentStream != null)
                {
                    //parse contents
                    pageContentStream.Position = 0;

                    // Position is reset because writing the stream left it at the end. The parser
                    // is registered before parsing so InsertWindow can stop it. Handlers are
                    // detached afterwards so the parser no longer calls into this instance.
                    fileHandler.currentCancel = fontSubstitution;
                    fileHandler.DeployStore = imageDecoderContext;
                    fileHandler.Context = page;
                    fileHandler.JoinMemory = errorHandling;
                    activeParsers.Add(fileHandler);
                    AttachHandlers(fileHandler);
                    fileHandler.ParseContent(pageContentStream, true, true, new HashSet<PdfCosDictionary>());
                    DetachHandlers(fileHandler);
                    var success = activeParsers.Remove(fileHandler);
                }


                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // Text, images and graphics are forced on while annotations are drawn. The
                // previous values are put back after the annotation loop, also after an exception.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try
                {
                // When InternalContext.Data is non-null, no annotations are drawn here; only the
                // page content is parsed.
                if (settings.InternalContext.Data == null) //always force re-render on null context.
                {
                    for (int i = 0; i < page.Annotations.Count; i++)
                    {
                        if (cancelled)
                        {
                            // On cancel the flags are put back and the method returns. The finally
                            // block then restores them again with the same values, and
                            // ViewTreeNode is skipped.
                            settings.RenderText = renderText;
                            settings.RenderImages = renderImages;
                            settings.RenderGraphics = renderGraphics;
                            return;
                        }

                        var visible = true;


                        // An annotation with an OC dictionary is drawn only if the parser reports
                        // its layer visible for LayerRenderTarget. Annotations without OC are
                        // always drawn subject to the checks below.
                        var ocg = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;

                        if (ocg != null)
                        {
                            visible = fileHandler.DeployControl(ocg, settings.LayerRenderTarget);
                        }

                        if (visible)
                        {
                            if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                // Widgets are skipped when hidden or when RenderFormFields is
                                // false. Every other annotation type is skipped when
                                // RenderAnnotations is false or its Hidden or Invisible flag is
                                // set.
                                if (((page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden) || (settings.RenderFormFields == false))
                                {
                                    continue;
                                }
                            }

                            else
                            {
                                if (((settings.RenderAnnotations == false)) || (page.Annotations[i].Hidden ||
                                    page.Annotations[i].Invisible))
                                {
                                    continue;
                                }
                            }

                            // -1 makes RenderAnnotation take a check box's state from its Checked
                            // property and place the appearance at the annotation's Rect corner.
                            RenderAnnotation(page.Annotations[i], -1);
                        }
                    }
                }
                }
                finally
                {
                //restore flags
                settings.RenderText = renderText;
                settings.RenderImages = renderImages;
                settings.RenderGraphics = renderGraphics;
                }

                //complete parsing
                renderer.ViewTreeNode();
            }
            catch (PdfInvalidPageContentException)
            {
                // The catch clauses are tried in order, so these two exception types never become
                // GenericError entries. Invalid page content is rethrown under
                // NoExceptionForInvalidPageContentData or ThrowExceptionForAnyErrors, and is
                // dropped silently under any other setting.
                if ((settings.ErrorHandling == PdfRenderingErrorHandling.NoExceptionForInvalidPageContentData) || (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise
                // nothing is recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception ex)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                // Any other exception is kept as a GenericError carrying the page index and
                // message. Rendering of this page stops at the point of failure.
                var error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Annotation-only counterpart of RenderPage. It takes the same settings and decoder setup
        /// but parses no page content, draws just the given annotation with the caller's
        /// appearanceState, and uses the same error policy.
        /// </summary>
        internal void CopyPartition(PdfAnnotation annotation, TeltanexProvider renderer, double offsetX, double offsetY, PdfRendererSettings settings,
            Dictionary<string, string> options, int appearanceState)
        {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.layerConfiguration = settings.HideTextFile;
            this.fontSubstitution = settings.FontSubstitution;
            this.globalCache = settings.GlobalCache;
            this.nextGenEngine = options.ContainsKey(ToolbarService.NavigateProcess(3650));
            this.errorHandling = settings.ErrorHandling;

            imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = options.ContainsKey(ToolbarService.NavigateProcess(30431));
            imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ToolbarService.NavigateProcess(3650));
            imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ToolbarService.NavigateProcess(30464));
            imageDecoderContext.DecodeToBgra = options.ContainsKey(ToolbarService.NavigateProcess(30501));
            imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ToolbarService.NavigateProcess(30526));
            imageDecoderContext.Force32BitImages = options.ContainsKey(ToolbarService.NavigateProcess(30565));

            // A cancel issued before this point leaves the annotation undrawn and skips
            // ViewTreeNode.
            if (cancelled)
                return;

            this.useRenderList = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is BuilderInfo;
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0)
                this.threadCount = 1;

            try
            {
                new FormEventArgs(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.InternalContext.RenderingGraphicPath,
                    settings.LayerRenderTarget, settings.HideTextFile, this.useRenderList, this.threadCount);

                // The annotation is drawn through RenderForm, which runs its own parser with the
                // handlers attached.
                this.RenderAnnotation(annotation, appearanceState);

                //complete parsing
                renderer.ViewTreeNode();
            }
            catch (PdfInvalidPageContentException)
            {
                if ((settings.ErrorHandling == PdfRenderingErrorHandling.NoExceptionForInvalidPageContentData) || (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception ex)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                var error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                renderingErrors.Add(error);
            }
        }


        /// <summary>
        /// Picks the annotation's normal appearance stream and maps the stream's BBox onto the
        /// annotation Rect. It then draws the stream through RenderForm. Annotations without a
        /// usable Rect, BBox or appearance produce no output.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation, int appearanceState)
        {
            PdfCosStream apStream = null;

            var widget = annotation as PdfCheckWidget;
            if (widget != null)
            {
                // With appearanceState -1 the widget's Checked property decides; 1 selects the
                // checked appearance, and 0 or any other value selects the unchecked one.
                var apState = (appearanceState == -1 ? widget.Checked : appearanceState == 1) ? widget.CheckedStateNormalAppearance : widget.UncheckedStateNormalAppearance;
                if (apState != null)
                {
                    apStream = ((PdfFormXObject)apState).CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                apStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
            }

            // A non-widget annotation without an appearance gets one generated by
            // CreateAppearance(true), but only when its VisualRectangle has positive width and
            // height. Check widgets are never given a generated appearance.
            if (apStream == null && widget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    var stdRect = annotation.VisualRectangle;
                    if (stdRect.Width > 0 && stdRect.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                        {
                            apStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (apStream != null)
            {
                var annotRect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;

                if (annotRect != null)
                {
                    double x1, y1, x2, y2;
                    GetNormalizedRect(annotRect, out x1, out y1, out x2, out y2);

                    double allocWidth = x2 - x1;
                    double allocHeight = y2 - y1;

                    var apBBox = ((PdfCosDictionary)apStream)[PdfNames.BBox] as PdfCosArray;

                    // Drawing is skipped for a missing BBox, a zero-width or zero-height Rect, or
                    // a Rect side of 65535 or more.
                    if ((apBBox != null) && (allocWidth != 0) && (allocHeight != 0) && (allocWidth < 65535) && (allocHeight < 65535))
                    {
                        double[] apBBoxRect = new double[4];

                        GetNormalizedRect(apBBox, out apBBoxRect[0], out apBBoxRect[1], out apBBoxRect[2], out apBBoxRect[3]);

                        var apMatrix = ((PdfCosDictionary)apStream)[PdfNames.Matrix] as PdfCosArray;

                        var normalMatix = apMatrix != null ? DiskConverter.DisconnectForm(apMatrix) : new PdfMatrix();

                        // apBBoxRect is passed to DiskConverter.ResolveServer together with the
                        // appearance Matrix, or an identity matrix when there is none. The scale
                        // below is computed from the values it holds afterwards.
                        DiskConverter.ResolveServer(normalMatix, apBBoxRect);

                        // Example: Rect [100 200 150 230] gives 50 x 30. A bbox of 0 0 25 15 then
                        // gives scales 2 and 2. A bbox with zero width or height gets scale 0 on
                        // that axis instead of dividing by zero.
                        double scaleWidth = apBBoxRect[2] == apBBoxRect[0] ? 0.0 : allocWidth / (apBBoxRect[2] - apBBoxRect[0]);
                        double scaleHeight = apBBoxRect[3] == apBBoxRect[1] ? 0.0 : allocHeight / (apBBoxRect[3] - apBBoxRect[1]);

                        double shiftX = -(apBBoxRect[0] * scaleWidth);
                        double shiftY = -(apBBoxRect[1] * scaleHeight);

                        if (appearanceState == -1)
                        {
                            // For -1 the Rect's lower-left corner is added. In the example above
                            // the shift becomes (100 - 0, 200 - 0) = (100, 200) instead of (0, 0).
                            shiftX = x1 - (apBBoxRect[0] * scaleWidth);
                            shiftY = y1 - (apBBoxRect[1] * scaleHeight);
                        }

                        PdfRenderingGraphicsState renderState = new PdfRenderingGraphicsState();
                        renderState.CTM = new PdfMatrix(scaleWidth, 0, 0, scaleHeight, shiftX, shiftY);
                        // Each annotation starts with an empty visited set, so form cycle
                        // detection runs per annotation.
                        RenderForm(apStream, renderState, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of a rectangle array and orders each pair, e.g. [150 230
        /// 100 200] becomes x1=100, y1=200, x2=150, y2=230. The array is expected to hold at least
        /// four elements.
        /// </summary>
        private void GetNormalizedRect(PdfCosArray rect, out double x1, out double y1, out double x2, out double y2)
        {
            x1 = rect.GetElementAsNumber(0);
            y1 = rect.GetElementAsNumber(1);
            x2 = rect.GetElementAsNumber(2);
            y2 = rect.GetElementAsNumber(3);

            if (x2 < x1)
            {
                var swap = x2;
                x2 = x1;
                x1 = swap;
            }

            if (y2 < y1)
            {
                var swap = y2;
                y2 = y1;
                y1 = swap;
            }
        }

        /// <summary>
        /// Subscribes the fourteen handlers to a parser's events. DetachHandlers removes them with
        /// freshly created delegates, which works because delegates to the same instance method on
        /// the same object compare equal.
        /// </summary>
        private void AttachHandlers(FormEventArgs parser)
        {
            parser.firstGenerator += new EditorEventArgs(SaveState);
            parser.wrapperDisposed += new TreeNodeLoader(RestoreState);
            parser.cancelHeader += new ImageScope(UpdateState);
            parser.generatorID += new ClientDesigner(StrokePath);
            parser.nodeID += new AssistantResolver(FillPath);
            parser.reason += new RegistryDictionary(FillStrokePath);
            parser.nodeDisposed += new QueueToken(ClipPath);
            parser.lineAvailable += new FormSettings(PaintShading);
            parser.lockSet += new DockingPaneService(ApplySoftMask);
            parser.queryHeader += new RegistryEditor(DrawImage);
            parser.addressToken += new RegistryEditor(DrawImageMask);
            parser.managerEnabled += new WindowContext(RenderForm);
            parser.activeMessage += new ConnectionScope(SetPattern);
            parser.timerHandle += new TemplateTree(ShowText);
        }

        private void DetachHandlers(FormEventArgs parser)
        {
            parser.firstGenerator -= new EditorEventArgs(SaveState);
            parser.wrapperDisposed -= new TreeNodeLoader(RestoreState);
            parser.cancelHeader -= new ImageScope(UpdateState);
            parser.generatorID -= new ClientDesigner(StrokePath);
            parser.nodeID -= new AssistantResolver(FillPath);
            parser.reason -= new RegistryDictionary(FillStrokePath);
            parser.nodeDisposed -= new QueueToken(ClipPath);
            parser.lineAvailable -= new FormSettings(PaintShading);
            parser.lockSet -= new DockingPaneService(ApplySoftMask);
            parser.queryHeader -= new RegistryEditor(DrawImage);
            parser.addressToken -= new RegistryEditor(DrawImageMask);
            parser.managerEnabled -= new WindowContext(RenderForm);
            parser.activeMessage -= new ConnectionScope(SetPattern);
            parser.timerHandle -= new TemplateTree(ShowText);
        }

        /// <summary>
        /// SaveState and RestoreState are the renderer's save/restore pair. The pattern paths in
        /// StrokePath and FillPath, and RenderForm, bracket their work with the same two calls.
        /// </summary>
        private void SaveState(PdfRenderingGraphicsState state)
        {
            renderer.BuildPage(state);
        }

        private void RestoreState(PdfRenderingGraphicsState state)
        {
            renderer.SplitBookmark(state);
        }

        private void UpdateState(PdfRenderingGraphicsState state)
        {
            renderer.ReplaceFile(state);
        }

        /// <summary>
        /// Draws nothing when no stroke color space is set. A pattern stroke with a shading or
        /// tiling pattern is bracketed by save and restore, and ClipDepth is lowered by one before
        /// the restore. Anything else is stroked directly through BatchBuildTreeNode.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            if (state.StrokeColorSpace != null)
            {
                if ((state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) && (state.StrokePattern != null))
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        renderer.BuildPage(state);
                        renderer.DisconnectPartition(path, state);
                        renderer.CloseMenuItem(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth = state.ClipDepth - 1;
                        renderer.SplitBookmark(state);
                    }
                    else
                    {
                        renderer.BuildPage(state);
                        renderer.DisconnectPartition(path, state);
                        // Tiling patterns are painted through OrderForm with pageMatrix, so
                        // pageMatrix must be set before a pattern stroke occurs.
                        renderer.OrderForm(path, state, pageMatrix, true);
                        state.ClipDepth = state.ClipDepth - 1;
                        renderer.SplitBookmark(state);
                    }
                }
                else
                {
                    renderer.BatchBuildTreeNode(path, state, isText);
                }
            }
        }

        /// <summary>
        /// Same structure as StrokePath, but for fills. DisableDrive is also the call ClipPath
        /// makes, so the path limits the shading or tile painted inside the saved state, and the
        /// restore drops that limit.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            if (state.FillColorSpace != null)
            {
                if ((state.FillColorSpace.Type == PdfColorSpaceType.Pattern) && (state.FillPattern != null))
                {
                    if (state.FillPattern.Shading != null)
                    {
                        renderer.BuildPage(state);
                        renderer.DisableDrive(path, state, fillMode, isText);
                        renderer.CloseMenuItem(state.FillPattern.Shading, state, isText, false);
                        state.ClipDepth = state.ClipDepth - 1;
                        renderer.SplitBookmark(state);
                    }
                    else
                    {
                        renderer.BuildPage(state);
                        renderer.DisableDrive(path, state, fillMode, isText);
                        renderer.OrderForm(path, state, pageMatrix, isText);
                        state.ClipDepth = state.ClipDepth - 1;
                        renderer.SplitBookmark(state);
                    }
                }
                else
                {
                    // A fill that is not a pattern, or a pattern without FillPattern, goes
                    // straight to UpdateOptions with the given fill mode.
                    renderer.UpdateOptions(path, state, fillMode, isText);
                }
            }
        }

        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // Fills first, then strokes the same path with the same state.
            this.FillPath(path, state, fillMode, isText);

            var miterLimit = state.MiterLimit;

            //bypass fill pattern interpretation
            if (state.LineWidth == 0)
            {
                // Example: with LineWidth 0 and MiterLimit 10, the stroke runs with MiterLimit 0
                // and then gets 10 back. For non-zero widths the miter limit is left unchanged.
                state.MiterLimit = 0;
            }

            this.StrokePath(path, state, isText);

            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // BuildPage is called on the path before it is handed over. RenderForm routes its
            // bounding-box clip here, and ShowText routes its text clips here.
            path.BuildPage();
            renderer.DisableDrive(path, state, fillMode, isText);
        }

        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            renderer.CloseMenuItem(shading, state, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.BuildFile(image, state);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            renderer.UpdateGroup(image, state);
        }

        /// <summary>
        /// Draws a form XObject stream in a new graphics state whose CTM is the caller's CTM
        /// multiplied by the form Matrix. The form is clipped to its BBox and parsed with a nested
        /// parser. Forms without a BBox draw nothing.
        /// </summary>
        private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isText, HashSet<PdfCosDictionary> visited)
        {
            //circular reference? ignore
            if (visited.Contains(formStream))
                return;

            // visited holds the chain of forms currently being drawn. The stream is removed again
            // at the end, so the same form can still be drawn by sibling calls, and only a form
            // that reaches itself again is skipped.
            bool added = visited.Add(formStream);

            var matrix = new PdfMatrix(state.CTM);

            var pdfForm = new PdfFormXObject(formStream);

            var pdfFormMatrix = pdfForm.Matrix;
            if (pdfFormMatrix != null)
            {
                matrix.Multiply(pdfFormMatrix, false);
            }

            var newRenderingState = new PdfRenderingGraphicsState(state);
            newRenderingState.JoinQueue = true;
            newRenderingState.CTM = matrix;
            newRenderingState.FreeToolbar = ToolbarService.NavigateProcess(30598);

            var bBox = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;

            if (bBox != null)
            {
                double[] bboxRect = PartitionInfo.NavigateProcess(bBox);

                // This exact combination of BBox values makes the form return at once without
                // drawing.
                if (bboxRect[0] == 32768 && bboxRect[1] == 32768 && bboxRect[2] == -32768 && bboxRect[3] == -32768)
                    return;

                if (bboxRect.Length >= 4)
                {
                    ExtensibleGraphicPath clipRect = new DeploymentAttribute(bboxRect);

                    // With a blend mode or soft mask (FindLine) active, the box is run through
                    // ResolveServer with the form matrix here. For a transparency group without
                    // either, it is done at the next step instead, so the legacy engine does it at
                    // most once. The next-gen engine never does it.
                    if ((state.BlendMode != PdfBlendMode.NoGroup) || state.FindLine != null)
                    {
                        if (!this.nextGenEngine) { DiskConverter.ResolveServer(matrix, bboxRect); }
                    }

                    var transparencyGroup = pdfForm.TransparencyGroup as PdfTransparencyGroup;

                    if (transparencyGroup != null)
                    {
                        if (state.BlendMode == PdfBlendMode.NoGroup && state.FindLine == null)
                        {
                            if (!this.nextGenEngine)
                            {
                                DiskConverter.ResolveServer(matrix, bboxRect);
                            }
                        }

                        // The group is opened before SaveState and closed after RestoreState, so
                        // the group encloses the whole saved state of the form.
                        this.BeginTransparencyGroup(bboxRect, newRenderingState, transparencyGroup);
                    }

                    this.SaveState(newRenderingState);

                    //copy updated matrix
                    matrix = newRenderingState.CTM;

                    // The form content is clipped to its BBox inside the state saved just above.
                    this.ClipPath(clipRect, newRenderingState, PdfFillMode.NoFill, false);

                    // The nested parser receives the same visited set, so a cycle spanning several
                    // nesting levels is still caught. It is registered so InsertWindow can stop
                    // it.
                    var context = new FormEventArgs(newRenderingState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath,
                        this.layerRenderTarget, this.layerConfiguration, this.useRenderList, this.threadCount);

                    context.JoinMemory = errorHandling;
                    context.currentCancel = fontSubstitution;
                    context.Context = new PdfFormXObject(formStream);
                    context.DeployStore = imageDecoderContext;
                    activeParsers.Add(context);

                    AttachHandlers(context);

                    try
                    {
                        // Only invalid page content is handled here, with the same policy as
                        // RenderPage. Other exceptions propagate to the caller's handler.
                        context.ParseContent(formStream.DecodedStream, true, false, visited);
                    }
                    catch (PdfInvalidPageContentException) { if ((errorHandling == PdfRenderingErrorHandling.NoExceptionForInvalidPageContentData) || (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)) { throw; } }

                    context.HandleEndParsing();

                    DetachHandlers(context);
                    var success = activeParsers.Remove(context);

                    RestoreState(newRenderingState);

                    if (transparencyGroup != null)
                    {
                        this.EndTransparencyGroup(state, transparencyGroup);
                    }
                }
            }

            var removed = visited.Remove(formStream);
        }

        /// <summary>
        /// When the state has a FindLine with a mask, the mask box goes to the renderer, the mask
        /// form is drawn, and the mask is closed with FreeAddin. ConnectDeployment on the renderer
        /// is called in every case, with or without a mask.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.FindLine != null)
            {
                double[] bboxRect = PartitionInfo.NavigateProcess(state.FindLine.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                var normalMatrix = new PdfMatrix(state.CTM);
                var calcMatrix = state.CTM;

                if (state.FindLine.Mask.Matrix != null)
                {
                    normalMatrix.Multiply(state.FindLine.Mask.Matrix, false);
                }

                // The legacy engine maps the mask BBox through the CTM times the mask matrix and
                // then through pageMatrix. The next-gen engine leaves the box as is and
                // temporarily sets the CTM to that combined matrix instead.
                if (!nextGenEngine)
                {
                    DiskConverter.ResolveServer(normalMatrix, bboxRect);
                    DiskConverter.ResolveServer(this.pageMatrix, bboxRect);
                }
                else
                {
                    state.CTM = normalMatrix;
                }

                renderer.ChangeResource(bboxRect, state);

                // The CTM is put back after ChangeResource, so the mask matrix does not persist in
                // the caller's state.
                state.CTM = calcMatrix;

                // The mask content is drawn without a soft mask, blend group or partial alpha, so
                // it is not itself masked or faded.
                var renderingState = new PdfRenderingGraphicsState(state);
                renderingState.FindLine = null;
                renderingState.BlendMode = PdfBlendMode.NoGroup;
                renderingState.FillAlpha = 1.0;
                renderingState.StrokeAlpha = 1.0;

                var group = state.FindLine.Mask.TransparencyGroup;
                // The mask's transparency group is detached while its form is drawn, which stops
                // RenderForm from opening a group for it. It is reattached afterwards.
                state.FindLine.Mask.TransparencyGroup = null;
                RenderForm(state.FindLine.Mask.CosDictionary as PdfCosStream, renderingState, false, new HashSet<PdfCosDictionary>());
                state.FindLine.Mask.TransparencyGroup = group;

                renderer.FreeAddin(state);
            }

            renderer.ConnectDeployment(state);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the parsing of a pattern cell in SetPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            renderer.ExitGroup(pattern, state);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            renderer.PrintControl(pattern);
        }

        /// <summary>
        /// Handles only tiling patterns: PatternType defaults to 1 when missing, and other types
        /// are ignored. The pattern cell is parsed into a GraphicPattern and attached to the stroke
        /// or fill side of the state. For uncolored patterns, an ARGB colour is also computed.
        /// </summary>
        private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visited)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pattern = null;

                // PaintType 1, or a missing entry, selects a colored pattern; any other value
                // selects an uncolored one.
                var paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                if (paintType == 1)
                {
                    pattern = new PdfColoredTilingPattern(1.0, 1.0);
                }
                else
                {
                    pattern = new PdfUncoloredTilingPattern(1.0, 1.0);
                }

                pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);

                GraphicPattern pat = new GraphicPattern();
                // XStep and YStep default to 0, and the Matrix defaults to identity when the
                // dictionary has none.
                pat.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pat.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };

                var nativeMatrix = patternDictionary[PdfNames.Matrix] as PdfCosArray;

                if (nativeMatrix != null)
                {
                    matrix = PartitionInfo.NavigateProcess(nativeMatrix);
                }

                pat.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
                patternState.CTM = new PdfMatrix(pat.Matrix);

                var bbox = ((PdfCosDictionary)patternDictionary)[PdfNames.BBox] as PdfCosArray;
                
                if (bbox != null)
                {
                    double[] values = PartitionInfo.NavigateProcess(bbox);

                    // The cell is parsed only with a BBox of at least four values, using the
                    // pattern matrix as CTM and AllContent as layer target. This parser is not
                    // added to activeParsers. The pattern is attached to the state below even when
                    // no cell was parsed.
                    if (values.Length >= 4)
                    {
                        pat.Bbox = values;
                        this.BeginPattern(pat, patternState);
                        var context = new FormEventArgs(patternState, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath,
                            PdfLayerRenderTarget.AllContent, this.layerConfiguration, this.useRenderList, this.threadCount);
                        context.Context = pattern.PatternContainer;
                        context.DeployStore = this.imageDecoderContext;
                        context.JoinMemory = errorHandling;
                        this.AttachHandlers(context);
                        context.ParseContent(((PdfCosStream)patternDictionary).DecodedStream, true, true, visited);
                        this.DetachHandlers(context);
                        this.EndPattern(pat);
                    }
                }

                double[] colorState;
                PdfPatternColorSpace colorSpace;
                if (isStroke) //stroke
                {
                    colorState = state.StrokeColor;
                    state.StrokePattern = pat;
                    colorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else //fill
                {
                    colorState = state.FillColor;
                    state.FillPattern = pat;
                    colorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For uncolored patterns, the base space is read from the second element of the
                // pattern color space's array when it is a name. It is compared with three
                // looked-up strings, and a match selects the RGB, CMYK or gray instance.
                if (paintType == 2)
                {
                    PdfColorSpace tempColorSpace = null;
                    var arr = colorSpace.CosObject as PdfCosArray;

                    if (arr != null)
                    {
                        if (arr.Length > 1 && arr[1] is PdfCosName)
                        {
                            var baseSpaceName = ((PdfCosName)arr[1]).Value;
                            if (baseSpaceName == ToolbarService.NavigateProcess(3009))
                            {
                                tempColorSpace = MivaFen.Graphics.PdfRgbColorSpace.Instance;
                            }
                            else if (baseSpaceName == ToolbarService.NavigateProcess(3030))
                            {
                                tempColorSpace = MivaFen.Graphics.PdfCmykColorSpace.Instance;
                            }
                            else if (baseSpaceName == ToolbarService.NavigateProcess(3053))
                            {
                                tempColorSpace = MivaFen.Graphics.PdfGrayColorSpace.Instance;
                            }
                        }
                    }

                    if (tempColorSpace != null)
                    {
                        var rgb = new byte[3];
                        tempColorSpace.ConvertToRgb(colorState, 0, rgb, 0);
                        // Alpha is fixed at 0xFF. Example: rgb (255, 128, 0) gives 0xFF000000 +
                        // 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
                        pat.ArgbFill = unchecked((int)0xff000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
            }
        }

        /// <summary>
        /// Fonts whose AllocateOutline equals ProjectConverter.containerSet go to ShowType3Text.
        /// All other fonts have their glyph outlines collected into the shared graphicPath, which
        /// is then filled, stroked or clipped according to the text rendering mode.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState state)
        {
            if (state.SortCondition.SortContext.BatchBuildTreeNode.AllocateOutline == ProjectConverter.containerSet)
            {
                ShowType3Text(state);
            }
            else
            {
                PdfMatrix mvMatrix = null;

                this.graphicPath.DisconnectPartition();

                int pointCount = 0;

                for (int glyphIndex = 0; glyphIndex < state.OpenNetwork.Count; glyphIndex++)
                {
                    // Each glyph's matrix is UncheckGroup with its translation replaced by the
                    // glyph position. Glyphs without a VectorGlyph add nothing to the path.
                    mvMatrix = new PdfMatrix(state.UncheckGroup);
                    mvMatrix.TX = state.OpenNetwork[glyphIndex].X;
                    mvMatrix.TY = state.OpenNetwork[glyphIndex].Y;

                    if (state.OpenNetwork[glyphIndex].VectorGlyph != null)
                    {
                        for (int subpathIndex = 0; subpathIndex < state.OpenNetwork[glyphIndex].VectorGlyph.NavigateProcess.Count; subpathIndex++)
                        {
                            this.graphicPath.OrderForm(mvMatrix.TX, mvMatrix.TY);
                            // The point count is taken before the subpath is added, and
                            // ReplaceFile receives it together with the glyph matrix.
                            pointCount = this.graphicPath.PointsCount;
                            this.graphicPath.DeleteAddin(state.OpenNetwork[glyphIndex].VectorGlyph.NavigateProcess[subpathIndex]);
                            this.graphicPath.ReplaceFile(mvMatrix, pointCount);
                            this.graphicPath.BuildPage();
                        }
                    }
                }

                this.graphicPath.UpdateGroup();

                // A clip collected by earlier Clip-mode text is applied once text is drawn in any
                // other mode, and then cleared.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.ExtractDirectory != null)
                    {
                        this.ClipPath(state.ExtractDirectory, state, PdfFillMode.NoFill, false);
                        state.ExtractDirectory = null;
                    }
                }

                // An empty path draws nothing, and in that case a pending clip is neither extended
                // nor created.
                if (this.graphicPath.PointsCount > 0)
                {
                    switch (state.TextRenderingMode)
                    {
                        case PdfTextRenderingMode.Invisible:
                            break;
                        case PdfTextRenderingMode.Fill:
                            this.FillPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            break;
                        case PdfTextRenderingMode.Stroke:
                            this.StrokePath(this.graphicPath, state, true);
                            break;
                        case PdfTextRenderingMode.FillStroke:
                            this.FillPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            this.StrokePath(this.graphicPath, state, true);
                            break;
                        case PdfTextRenderingMode.FillClip:
                            this.FillPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            this.ClipPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            break;
                        case PdfTextRenderingMode.StrokeClip:
                            this.StrokePath(this.graphicPath, state, true);
                            this.ClipPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            break;
                        case PdfTextRenderingMode.FillStrokeClip:
                            this.FillPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            this.StrokePath(this.graphicPath, state, true);
                            this.ClipPath(this.graphicPath, state, PdfFillMode.NoFill, true);
                            break;
                        case PdfTextRenderingMode.Clip:
                            if (state.ExtractDirectory != null)
                            {
                                state.ExtractDirectory.DeleteAddin(this.graphicPath);
                            }
                            else
                            {
                                // The path is copied because graphicPath is cleared and reused on
                                // the next ShowText call.
                                state.ExtractDirectory = new ExtensibleGraphicPath(this.graphicPath);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws each Type 3 glyph as a small form. The glyph's byte stream is wrapped in a new
        /// PdfCosStream with a synthetic BBox, the font's ExtractToolbar matrix and the font
        /// resources, and then passed to RenderForm.
        /// </summary>
        private void ShowType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix mvMatrix = null;

            AddinResolver glyphService = state.SortCondition.SortContext.BatchBuildTreeNode as AddinResolver;

            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                // Fonts without their own Resources get the page's Resources. These are written
                // into the font dictionary itself, so later calls find them there.
                state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState newRenderingState = new PdfRenderingGraphicsState(state);
            // Stroke colour and space are set to the fill values, so glyphs are stroked in the
            // fill colour.
            newRenderingState.StrokeColor = state.FillColor;
            newRenderingState.StrokeColorSpace = state.FillColorSpace;

            double[] charData = new double[3];

            for (int glyphIndex = 0; glyphIndex < newRenderingState.OpenNetwork.Count; glyphIndex++)
            {
                mvMatrix = new PdfMatrix(newRenderingState.UncheckGroup);
                mvMatrix.TX = newRenderingState.OpenNetwork[glyphIndex].X;
                mvMatrix.TY = newRenderingState.OpenNetwork[glyphIndex].Y;

                // The CTM is reset from the caller's state for each glyph before that glyph's
                // matrix is multiplied in, so glyph offsets do not accumulate.
                newRenderingState.CTM.UpdateFrom(state.CTM);
                newRenderingState.CTM.Multiply(mvMatrix);

                var charTransformation = glyphService.ExtractToolbar;

                var glyphImageStream = glyphService.CloneCommand(newRenderingState.OpenNetwork[glyphIndex].GlyphIndex);

                if (glyphImageStream != null)
                {
                    bool charFound = newRenderingState.SortCondition.SelectVector(newRenderingState.OpenNetwork[glyphIndex].GlyphIndex, charData);

                    // A zero third value is replaced by 10.
                    if (charData[2] == 0) { charData[2] = 10; }

                    glyphImageStream.Position = 0;

                    byte[] updatedGlyphImage = new byte[glyphImageStream.Length];

                    int readLength = glyphImageStream.Read(updatedGlyphImage, 0, updatedGlyphImage.Length);

                    var charStream = new MivaFen.Core.Cos.PdfCosStream();

                    charStream.Stream = updatedGlyphImage;

                    var bBoxArray = new PdfCosArray();

                    // The BBox is square, ±charData[2] * 10. For example 10 gives [-100 -100 100
                    // 100].
                    bBoxArray.Add(new PdfCosNumber(-charData[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(-charData[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(charData[2] * 10));
                    bBoxArray.Add(new PdfCosNumber(charData[2] * 10));

                    ((PdfCosDictionary)charStream)[PdfNames.BBox] = bBoxArray;

                    var matrixArray = new PdfCosArray();

                    matrixArray.Add(new PdfCosNumber(charTransformation.M11));
                    matrixArray.Add(new PdfCosNumber(charTransformation.M12));
                    matrixArray.Add(new PdfCosNumber(charTransformation.M21));
                    matrixArray.Add(new PdfCosNumber(charTransformation.M22));

                    matrixArray.Add(new PdfCosNumber(charTransformation.TX));
                    matrixArray.Add(new PdfCosNumber(charTransformation.TY));

                    ((PdfCosDictionary)charStream)[PdfNames.Matrix] = matrixArray;

                    ((PdfCosDictionary)charStream)[PdfNames.Resources] = newRenderingState.FontDictionary[PdfNames.Resources];

                    // A new visited set per glyph means each glyph form is checked for cycles
                    // independently.
                    RenderForm(charStream, newRenderingState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // A copy is mapped through pageMatrix so the renderer gets both the original box and
            // the page-mapped one. The copy leaves the caller's bbox unchanged.
            double[] bboxRect = new double[bbox.Length]; bbox.CopyTo(bboxRect, 0);

            DiskConverter.ResolveServer(this.pageMatrix, bboxRect);
            renderer.NavigateForm(bbox, bboxRect, state, group);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup, passing the caller's original state
        /// rather than the form's state.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            renderer.InsertWindow(state, group);
        }
    }
}
