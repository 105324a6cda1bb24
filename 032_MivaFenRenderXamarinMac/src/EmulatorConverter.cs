/*
 * Draws one PDF page, or a single annotation, onto a ControlEditor back end. DisableMethod and
 * BatchBuildDatabase build the page matrix and hand off to RenderPage or ReduceMemory. Those two
 * copy settings from PdfRendererSettings into fields, create ControlCollection content parsers and
 * hook this object's handlers onto them. The parsers call back for graphics state, paths, images,
 * shadings, patterns, text and nested forms, and the handlers forward to activeRenderer.
 * RenderFormXObject recurses for forms, annotation appearances, soft masks and Type 3 glyphs.
 * Every entry point overwrites the same fields, and TestCondition cancels a render by setting a
 * flag and stopping each parser in activeParsers.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Imaging;
using MivaFen.Forms;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the per-render settings that every nested ControlCollection parser is built from, so
    /// handlers invoked at any nesting depth draw with the same buffer, cache, layer target and
    /// engine flags.
    /// </summary>
    internal class EmulatorConverter
    {
        /// <summary>
        /// Path that RenderText rebuilds for each text run. It comes from options.InternalContext
        /// when one is supplied and is also passed to nested form and pattern parsers.
        /// </summary>
        private ExtensibleGraphicPath glyphPath;
        /// <summary>
        /// True when options ask for a viewer context or extra threads, or when the 2D renderer is
        /// an ActionService; passed unchanged to every parser this object creates.
        /// </summary>
        private bool concurrentRendering;
        /// <summary>
        /// Thread count handed to parsers; a requested count of 0 is stored as 1.
        /// </summary>
        private int threadCount;
        /// <summary>
        /// Scratch buffer shared by all parsers of this render, taken from options when present and
        /// otherwise allocated at 1 MiB.
        /// </summary>
        private byte[] workBuffer;
        /// <summary>
        /// Selects the alternate clipping path: when set, form and soft-mask bounding boxes are not
        /// passed through TemplateManager.OpenDrive, and soft masks instead swap the CTM
        /// temporarily.
        /// </summary>
        private bool nextGenEngine;
        private PdfPage page;
        private int pageIndex;
        private List<PdfRenderingError> errors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Device matrix built by DisableMethod or BatchBuildDatabase; tiling-pattern fills and
        /// strokes, soft masks and transparency-group bounds all use it.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Back end that receives every drawing call forwarded by the handlers; it must be set
        /// before any parser runs.
        /// </summary>
        private ControlEditor activeRenderer;
        /// <summary>
        /// Parsers currently parsing page or form content. They are listed only for the time of
        /// their parse so TestCondition can stop them mid-stream.
        /// </summary>
        private List<ControlCollection> activeParsers;
        private PdfImageDecoderContext imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Cache from options.GlobalCache, handed to every parser so resources decoded in one
        /// nested form can be reused by the others.
        /// </summary>
        private Dictionary<long, object> globalCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary layerDatabase;
        /// <summary>
        /// Cancellation flag set by TestCondition and checked between content streams and between
        /// annotations; it is never cleared, so a stopped instance renders nothing more.
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// Reuses the work buffer and parsing path from options.InternalContext when it has them. A
        /// reused path gets LoadDevice called on it before use; a new path does not.
        /// </summary>
        internal EmulatorConverter(
            PdfPage page,
            int pageIndex,
            PdfRendererSettings options,
            List<PdfRenderingError> errors)
        {
            this.page = page;
            this.activeParsers = new List<ControlCollection>();
            this.stopRequested = false;
            this.nextGenEngine = false;
            this.pageIndex = pageIndex;
            this.errors = errors;

            if (options.InternalContext.RenderListWorkbuffer != null)
            {
                this.workBuffer = options.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                // Fallback scratch size: 1024 * 1024 = 1,048,576 bytes.
                this.workBuffer = new byte[1024 * 1024];
            }

            if (options.InternalContext.ParsingGraphicPath != null)
            {
                this.glyphPath = options.InternalContext.ParsingGraphicPath;
                this.glyphPath.LoadDevice();
            }
            else
            {
                this.glyphPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Exposes the page index the converter was created for.
        /// </summary>
        internal int ListTeltanex => this.pageIndex;

        /// <summary>
        /// Page entry point: builds pageMatrix from the crop box (or media box) and page rotation,
        /// lets the next-gen options override it, then renders the page unless a stop was already
        /// requested.
        /// </summary>
        internal void DisableMethod(
            PdfTileRenderer renderer,
            ControlEditor renderer2D,
            double xPosition,
            double yPosition,
            PdfRendererSettings options,
            Dictionary<string, string> extraOptions)
        {
            // coordinate transform matrix
            var cropBox = this.page.CropBox;

            if (cropBox == null)
            {
                cropBox = this.page.MediaBox;
            }

            // The crop box goes through BoundingBox and back into a new PdfStandardRectangle, and
            // everything below reads that new rectangle instead of the page's own object.
            var boundingBox = new BoundingBox(
                    cropBox.LLX,
                    cropBox.LLY,
                    cropBox.URX,
                    cropBox.URY);

            cropBox = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);

            this.pageMatrix = new PdfMatrix();

            var a = 1.0;
            var d = 1.0;

            // The matrix is composed from a translation by the negated lower-left x and upper y, a
            // vertical flip, and the page rotation. For a crop box 0,0,612,792 the translation is
            // (0, -792).
            this.pageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(a, -d), true);
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

            // Either of the two option keys turns on the next-gen path here, but RenderPage sets
            // nextGenEngine again from the first key alone before any content is parsed.
            if (extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650)) || extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30406)))
            {
                this.nextGenEngine = true;
                if (options.RenderingSurface != null)
                {
                    // Resets the surface origin to 0,0 while keeping its current width and height.
                    options.RenderingSurface.BaseSurface.Bounds = new BoundingBox(
                        0,
                        0,
                        options.RenderingSurface.BaseSurface.Bounds.Width,
                        options.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (renderer != null)
                {
                    // With a tile renderer, its GraphicRenderer supplies the whole matrix from the
                    // crop box corners and rotation, replacing the one composed above.
                    this.pageMatrix = renderer.GraphicRenderer.GetRenderingMatrix(
                    cropBox.LLX,
                    cropBox.LLY,
                    cropBox.URX,
                    cropBox.URY,
                        this.page.Rotation);
                }
            }

            // render page
            if (!this.stopRequested)
            {
                // activeRenderer must point at the target before RenderPage runs, because every
                // parser callback draws through it.
                this.activeRenderer = renderer2D;
                this.RenderPage(renderer2D, xPosition, yPosition, options, extraOptions);
            }
        }

        /// <summary>
        /// Single-annotation entry point: builds a matrix sized to the annotation's Rect and
        /// renders that annotation through ReduceMemory. Nothing is drawn when the annotation has
        /// no Rect array.
        /// </summary>
        internal void BatchBuildDatabase(
            PdfAnnotation annotation,
            ControlEditor renderer2D,
            double xPosition,
            double yPosition,
            PdfRendererSettings options,
            Dictionary<string, string> extraOptions,
            int index)
        {
            this.activeRenderer = renderer2D;

            var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rect != null)
            {
                // height
                double height = 0;
                // Height is taken only when Rect has at least four entries, otherwise it stays 0.
                // For Rect [10, 20, 110, 70] the height is |70 - 20| = 50 and the translation is
                // (0, -50).
                if (rect.Length > 3)
                {
                    height = System.Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }

                this.pageMatrix = new PdfMatrix();
                var a = 1.0;
                var d = 1.0;

                this.pageMatrix.Translate(0, -height);
                this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(a, -d), true);
                this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);

                // The surface is reset to the origin just as on the page path; unlike
                // DisableMethod, no tile-renderer matrix replaces the one built here.
                if (extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650)) || extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30406)))
                {
                    this.nextGenEngine = true;
                    if (options.RenderingSurface != null)
                    {
                        options.RenderingSurface.BaseSurface.Bounds = new BoundingBox(
                            0,
                            0,
                            options.RenderingSurface.BaseSurface.Bounds.Width,
                            options.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // render annotation
                this.ReduceMemory(
                        annotation,
                        renderer2D,
                        xPosition,
                        yPosition,
                        options,
                        extraOptions,
                        index);
            }
        }

        /// <summary>
        /// Cancels rendering: the flag stops the loops in RenderPage and ReduceMemory at their next
        /// check, and Stop is sent to every parser that is parsing right now, including nested form
        /// parsers.
        /// </summary>
        internal void TestCondition()
        {
            this.stopRequested = true;

            for (var i = 0; i < this.activeParsers.Count; i++)
            {
                // stop rendering
                this.activeParsers[i].Stop();
            }
        }

        /// <summary>
        /// Merges the page's content streams, parses them with this object's handlers attached,
        /// then draws qualifying annotations. Failures go through the ErrorHandling policy: each
        /// exception is rethrown or swallowed, and only the generic case is recorded in errors.
        /// </summary>
        private void RenderPage(
            ControlEditor renderer,
            double xPosition,
            double yPosition,
            PdfRendererSettings options,
            Dictionary<string, string> extraOptions)
        {
            // These fields are refreshed on every call because nested form, pattern and Type 3
            // parsers read them rather than options.
            this.layerRenderTarget = options.LayerRenderTarget;
            this.layerDatabase = options.OpenDatabase;
            this.fontSubstitution = options.FontSubstitution;
            this.globalCache = options.GlobalCache;
            this.nextGenEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650));
            this.errorHandling = options.ErrorHandling;

            var cropBox = this.page.CropBox;
            if (cropBox == null)
            {
                cropBox = this.page.MediaBox;
            }

            // Each decoder flag is on exactly when its option key is present in extraOptions; a
            // missing key means false.
            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30431));
            this.imageDecoderContext.DecodeForNextGenEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650));
            this.imageDecoderContext.DecodeForNextGenNativeEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30464));
            this.imageDecoderContext.DecodeToBgra = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30501));
            this.imageDecoderContext.AlignStrideTo4Bytes = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30526));
            this.imageDecoderContext.Force32BitImages = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30565));

            // get page content stream
            var contentArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;
            // With an array of contents, every decoded part is written into one PdfBlockStream. A
            // fixed byte pair goes at the start and another at the end, and one separator byte
            // follows each part. Entries that are not PdfCosStream are skipped.
            if (contentArray != null)
            {
                // create merged content stream
                contentStream = new PdfBlockStream();
                contentStream.WriteByte(113);
                contentStream.WriteByte(10);
                for (var i = 0; i < contentArray.Length; i++)
                {
                    // A stop between parts returns before anything is parsed or any annotation is
                    // drawn.
                    if (this.stopRequested)
                    {
                        return;
                    }

                    var streamObj = contentArray[i] as PdfCosStream;
                    if (streamObj != null)
                    {
                        streamObj.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte(32);
                    }
                }

                contentStream.WriteByte(81);
                contentStream.WriteByte(10);
                PdfPageRenderer.ToggleNode(contentStream, cropBox);
            }
            else
            {
                // A single contents stream is used directly from DecodedStream, with one byte
                // appended to its end instead of a copy being made.
                var contentStreamObj = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (contentStreamObj != null)
                {
                    contentStream = contentStreamObj.DecodedStream;
                    contentStream.WriteByte(10);
                    PdfPageRenderer.ToggleNode(contentStream, cropBox);
                }
            }

            if (this.stopRequested)
            {
                return;
            }

            // Concurrency is requested by the viewer context, an explicit thread count, or an
            // ActionService renderer; a thread count of 0 still means one thread.
            this.concurrentRendering = options.IsViewerContext || options.RenderThreadCount > 0 || renderer is ActionService;
            this.threadCount = options.RenderThreadCount;
            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                var parser = new ControlCollection(
                    this.globalCache,
                    this.pageIndex,
                    this.errors,
                    this.workBuffer,
                    options.InternalContext.RenderingGraphicPath,
                    options.LayerRenderTarget,
                    options.OpenDatabase,
                    this.concurrentRendering,
                    this.threadCount);

                // With no contents at all, nothing is parsed, but the annotation loop below still
                // runs.
                if (contentStream != null)
                {
                    contentStream.Position = 0;
                    parser.rootOptions = this.fontSubstitution;
                    parser.FormatPath = this.imageDecoderContext;
                    parser.Context = this.page;
                    parser.HideView = this.errorHandling;

                    // The parser is listed only for the time of ParseContent so TestCondition can
                    // reach it, and the handlers are removed afterwards so the parser stops
                    // holding this converter's methods.
                    this.activeParsers.Add(parser);

                    this.AttachHandlers(parser);
                    // The new HashSet starts the set of forms already being drawn, which
                    // RenderFormXObject uses to stop a form from drawing itself recursively.
                    parser.ParseContent(
                        contentStream,
                        true,
                        true,
                        new HashSet<PdfCosDictionary>());
                    this.DetachHandlers(parser);

                    this.activeParsers.Remove(parser);
                }

                var renderText = options.RenderText;
                var renderImages = options.RenderImages;
                var renderGraphics = options.RenderGraphics;
                // Text, images and graphics are forced on while annotations are drawn, so these
                // page-content filters do not hide parts of appearance streams. The caller's
                // values are saved above and put back after the loop, also when it stops early or
                // throws.
                options.RenderText = true;
                options.RenderImages = true;
                options.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when InternalContext.Data is null.
                if (options.InternalContext.Data == null)
                {
                    // render annotations
                    bool renderAnnotation;
                    for (var i = 0; i < this.page.Annotations.Count; i++)
                    {
                        if (this.stopRequested)
                        {
                            return;
                        }

                        renderAnnotation = true;
                        if (this.page.Annotations[i].CosDictionary[PdfNames.OC] is PdfCosDictionary ocObj)
                        {
                            // An annotation with an OC entry is drawn only if the parser's
                            // JoinAssembly accepts it for the current layer target.
                            renderAnnotation = parser.JoinAssembly(ocObj, options.LayerRenderTarget);
                        }

                        if (renderAnnotation)
                        {
                            // Widgets are gated by their own print visibility and
                            // RenderFormFields; every other annotation is gated by
                            // RenderAnnotations and its Hidden and Invisible flags.
                            if (this.page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                if ((this.page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.PrintNo)
                                {
                                    continue;
                                }

                                if (!options.RenderFormFields)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!options.RenderAnnotations)
                                {
                                    continue;
                                }

                                if (this.page.Annotations[i].Hidden)
                                {
                                    continue;
                                }

                                if (this.page.Annotations[i].Invisible)
                                {
                                    continue;
                                }
                            }

                            // Index -1 makes RenderAnnotationAppearance choose check-box
                            // appearances from the widget's Checked state and place the appearance
                            // at the annotation's Rect on the page.
                            this.RenderAnnotationAppearance(
                                this.page.Annotations[i],
                                -1);
                        }
                    }
                }
                }
                finally
                {
                    options.RenderText = renderText;
                    options.RenderImages = renderImages;
                    options.RenderGraphics = renderGraphics;
                }

                // Reached only when parsing and the annotation loop both finish, so a stop that
                // returns early skips this call.
                renderer.ReduceMemory();
            }
            catch (PdfInvalidPageContentException)
            {
                // Content errors are rethrown for either page-data or any-error policy, otherwise
                // swallowed without an entry in errors.
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageDataError ||
                    options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Data errors are rethrown only under the any-error policy, otherwise swallowed
                // without an entry in errors.
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Every other exception is rethrown only under the any-error policy; otherwise it
                // becomes a GenericError with the exception message for this page.
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                var error = new PdfRenderingError(
                    this.pageIndex,
                    PdfRenderingErrorType.GenericError,
                    ex.Message);
                this.errors.Add(error);
            }
        }

        /// <summary>
        /// Renders one annotation with the same option set-up as RenderPage but without page
        /// content. The index picks a check-box state, and any index other than -1 leaves the
        /// appearance unshifted by the Rect origin.
        /// </summary>
        internal void ReduceMemory(
            PdfAnnotation annotation,
            ControlEditor renderer,
            double xPosition,
            double yPosition,
            PdfRendererSettings options,
            Dictionary<string, string> extraOptions,
            int index)
        {
            this.layerRenderTarget = options.LayerRenderTarget;
            this.layerDatabase = options.OpenDatabase;
            this.fontSubstitution = options.FontSubstitution;
            this.globalCache = options.GlobalCache;
            this.nextGenEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650));
            this.errorHandling = options.ErrorHandling;

            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30431));
            this.imageDecoderContext.DecodeForNextGenEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(3650));
            this.imageDecoderContext.DecodeForNextGenNativeEngine = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30464));
            this.imageDecoderContext.DecodeToBgra = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30501));
            this.imageDecoderContext.AlignStrideTo4Bytes = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30526));
            this.imageDecoderContext.Force32BitImages = extraOptions.ContainsKey(FunctionLayout.RegisterOutline(30565));

            // A pending stop returns after the settings are refreshed but before anything is
            // drawn.
            if (this.stopRequested)
            {
                return;
            }

            this.concurrentRendering = options.IsViewerContext || options.RenderThreadCount > 0 || renderer is ActionService;
            this.threadCount = options.RenderThreadCount;

            if (this.threadCount == 0)
            {
                this.threadCount = 1;
            }

            try
            {
                var parser = new ControlCollection(
                    this.globalCache,
                    this.pageIndex,
                    this.errors,
                    this.workBuffer,
                    options.InternalContext.RenderingGraphicPath,
                    options.LayerRenderTarget,
                    options.OpenDatabase,
                    this.concurrentRendering,
                    this.threadCount);
                // Drawing and the exception policy below match the page path, with the same
                // rethrow rules for each exception type.
                this.RenderAnnotationAppearance(annotation, index);
                renderer.ReduceMemory();
            }
            catch (PdfInvalidPageContentException)
            {
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageDataError ||
                    options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                if (options.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                var error = new PdfRenderingError(
                    this.pageIndex,
                    PdfRenderingErrorType.GenericError,
                    ex.Message);
                this.errors.Add(error);
            }
        }

        /// <summary>
        /// Finds the annotation's appearance stream, makes one when needed, and draws it as a form
        /// scaled so its bounding box fills the annotation's Rect.
        /// </summary>
        private void RenderAnnotationAppearance(
            PdfAnnotation annotation,
            int annotationIndex)
        {
            PdfCosStream appearanceStream = null;
            var checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // With index -1 the widget's current Checked state picks the appearance; any other
                // index selects the checked appearance only for 1 and the unchecked one otherwise.
                var appearance = (annotationIndex == -1 ? checkWidget.Checked : annotationIndex == 1)
                    ? checkWidget.CheckedStateNormalAppearance
                    : checkWidget.UncheckedStateNormalAppearance;

                if (appearance != null)
                {
                    appearanceStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only non-check-box annotations with a positive-size VisualRectangle get
            // CreateAppearance called; a check box without the chosen appearance draws nothing.
            if (appearanceStream == null && checkWidget == null)
            {
                if (annotation.VisualRectangle != null)
                {
                    var visualRectangle = annotation.VisualRectangle;
                    if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                    {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null)
                        {
                            appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }

            if (appearanceStream != null)
            {
                var rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    this.NormalizeRectangle(rect, out var x0, out var y0, out var x1, out var y1);

                    var originalWidth = x1 - x0;
                    var originalHeight = y1 - y0;

                    var bBox = appearanceStream[PdfNames.BBox] as PdfCosArray;

                    // A zero-size Rect, a missing BBox, or a Rect of 65535 units or more in either
                    // direction leaves the annotation undrawn.
                    if (bBox != null && originalWidth != 0 && originalHeight != 0)
                    {
                        if (originalWidth < ushort.MaxValue && originalHeight < ushort.MaxValue)
                        {
                            var coords = new double[4];
                            // BBox values are normalized into coords, then passed with the
                            // stream's Matrix, or a new PdfMatrix when there is none, to
                            // TemplateManager.OpenDrive before the box size is taken from them.
                            this.NormalizeRectangle(bBox, out coords[0], out coords[1], out coords[2], out coords[3]);

                            // matrix scaling factors
                            var m = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                            TemplateManager.OpenDrive(
                                m != null
                                    ? TemplateManager.PrintTextFile(m)
                                    : new PdfMatrix(),
                                coords);

                            var bBoxWidth = coords[2] - coords[0];
                            var bBoxHeight = coords[3] - coords[1];

                            // A zero-width or zero-height box gives a scale of 0 rather than a
                            // division by zero. Example: Rect [100, 200, 150, 220] with BBox [0,
                            // 0, 25, 10] gives 50 / 25 = 2 and 20 / 10 = 2.
                            var scalingFactorX = bBoxWidth == 0 ? 0 : originalWidth / bBoxWidth;
                            var scalingFactorY = bBoxHeight == 0 ? 0 : originalHeight / bBoxHeight;

                            // translation values
                            var translationX = -(coords[0] * scalingFactorX);
                            var translationY = -(coords[1] * scalingFactorY);

                            // Only index -1 adds the Rect origin: the example above becomes the
                            // CTM (2, 0, 0, 2, 100, 200). For other indices the translation only
                            // cancels the box origin, giving (2, 0, 0, 2, 0, 0).
                            if (annotationIndex == -1)
                            {
                                translationX = x0 - (coords[0] * scalingFactorX);
                                translationY = y0 - (coords[1] * scalingFactorY);
                            }

                            var renderingGraphicsState = new PdfRenderingGraphicsState();
                            renderingGraphicsState.CTM = new PdfMatrix(scalingFactorX, 0, 0, scalingFactorY, translationX, translationY);

                            // A fresh HashSet is used because this appearance is not nested inside
                            // a form being parsed.
                            this.RenderFormXObject(
                                appearanceStream,
                                renderingGraphicsState,
                                false,
                                new HashSet<PdfCosDictionary>());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of the array and orders each pair so x0 &lt;= x1 and y0
        /// &lt;= y1. Example: [150, 220, 100, 200] yields 100, 200, 150, 220.
        /// </summary>
        private void NormalizeRectangle(
            PdfCosArray rect,
            out double x0,
            out double y0,
            out double x1,
            out double y1)
        {
            x0 = rect.GetElementAsNumber(0);
            y0 = rect.GetElementAsNumber(1);
            x1 = rect.GetElementAsNumber(2);
            y1 = rect.GetElementAsNumber(3);

            if (x1 < x0)
            {
                // swap value
                var tempValue = x1;
                x1 = x0;
                x0 = tempValue;
            }

            if (y1 < y0)
            {
                // swap value
                var tempValue = y1;
                y1 = y0;
                y0 = tempValue;
            }
        }

        /// <summary>
        /// Subscribes the 14 handlers the parser raises while reading content. DetachHandlers must
        /// remove the same set, or handlers would pile up on a parser and draw each operation more
        /// than once.
        /// </summary>
        private void AttachHandlers(ControlCollection renderer2D)
        {
            renderer2D.nextReason += this.SaveState;
            renderer2D.namesList += this.RestoreState;
            renderer2D.outputToken += this.UpdateState;
            renderer2D.namesInitialized += this.StrokePath;
            renderer2D.firstVersion += this.FillPath;
            renderer2D.filterToken += this.FillStrokePath;
            renderer2D.rootHandler += this.ClipPath;
            renderer2D.previousPropStore += this.PaintShading;
            renderer2D.previousVariable += this.ApplySoftMask;
            renderer2D.childWindow += this.DrawImage;
            renderer2D.keywordsMap += this.DrawImageMask;
            renderer2D.idCount += this.RenderFormXObject;
            renderer2D.currentData += this.SetPattern;
            renderer2D.managerInstance += this.RenderText;
        }

        /// <summary>
        /// Mirror of AttachHandlers; called after each parse so finished parsers do not keep this
        /// converter's handlers.
        /// </summary>
        private void DetachHandlers(ControlCollection renderer2D)
        {
            renderer2D.nextReason -= this.SaveState;
            renderer2D.namesList -= this.RestoreState;
            renderer2D.outputToken -= this.UpdateState;
            renderer2D.namesInitialized -= this.StrokePath;
            renderer2D.firstVersion -= this.FillPath;
            renderer2D.filterToken -= this.FillStrokePath;
            renderer2D.rootHandler -= this.ClipPath;
            renderer2D.previousPropStore -= this.PaintShading;
            renderer2D.previousVariable -= this.ApplySoftMask;
            renderer2D.childWindow -= this.DrawImage;
            renderer2D.keywordsMap -= this.DrawImageMask;
            renderer2D.idCount -= this.RenderFormXObject;
            renderer2D.currentData -= this.SetPattern;
            renderer2D.managerInstance -= this.RenderText;
        }

        /// <summary>
        /// Forwards a graphics-state save to the active back end.
        /// </summary>
        private void SaveState(
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.ReplaceDockingPane(renderingGraphicsState);
        }

        /// <summary>
        /// Forwards a graphics-state restore to the active back end.
        /// </summary>
        private void RestoreState(
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.OrderBuilder(renderingGraphicsState);
        }

        /// <summary>
        /// Forwards a graphics-state change to the active back end.
        /// </summary>
        private void UpdateState(
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.DeleteProcess(renderingGraphicsState);
        }

        /// <summary>
        /// Strokes the path, or paints its pattern inside it. Nothing is drawn when
        /// StrokeColorSpace is null, and a Pattern colour space without a StrokePattern falls
        /// through to a plain stroke.
        /// </summary>
        private void StrokePath(
            ExtensibleGraphicPath currentPath,
            PdfRenderingGraphicsState renderingGraphicsState,
            bool strokeFlag)
        {
            if (renderingGraphicsState.StrokeColorSpace != null)
            {
                if (renderingGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (renderingGraphicsState.StrokePattern != null)
                    {
                        if (renderingGraphicsState.StrokePattern.Shading != null)
                        {
                            // --- shading pattern ---
                            this.activeRenderer.ReplaceDockingPane(renderingGraphicsState);
                            this.activeRenderer.DeleteOptions(currentPath, renderingGraphicsState);
                            this.activeRenderer.LoadDevice(
                                renderingGraphicsState.StrokePattern.Shading,
                                renderingGraphicsState,
                                false,
                                true);
                            renderingGraphicsState.ClipDepth--;
                            this.activeRenderer.OrderBuilder(renderingGraphicsState);
                            return;
                        }
                        else
                        {
                            // --- tiling pattern ---
                            this.activeRenderer.ReplaceDockingPane(renderingGraphicsState);
                            this.activeRenderer.DeleteOptions(currentPath, renderingGraphicsState);
                            this.activeRenderer.PublishVector(
                                currentPath,
                                renderingGraphicsState,
                                this.pageMatrix,
                                true);
                            renderingGraphicsState.ClipDepth--;
                            this.activeRenderer.OrderBuilder(renderingGraphicsState);
                            return;
                        }
                    }
                }

                this.activeRenderer.ToggleNode(currentPath, renderingGraphicsState, strokeFlag);
            }
        }

        /// <summary>
        /// Fills the path or paints its pattern inside it; a null FillColorSpace draws nothing.
        /// Pattern fills need both the Pattern colour space and a FillPattern, else they fall
        /// through to QuoteBookmark.
        /// </summary>
        private void FillPath(
            ExtensibleGraphicPath currentPath,
            PdfRenderingGraphicsState renderingGraphicsState,
            PdfFillMode fillMode,
            bool isFill)
        {
            if (renderingGraphicsState.FillColorSpace != null)
            {
                if (renderingGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && renderingGraphicsState.FillPattern != null)
                {
                    if (renderingGraphicsState.FillPattern.Shading != null)
                    {
                        // --- shading pattern ---
                        this.activeRenderer.ReplaceDockingPane(renderingGraphicsState);
                        this.activeRenderer.EditDomain(currentPath, renderingGraphicsState, fillMode, isFill);
                        this.activeRenderer.LoadDevice(
                            renderingGraphicsState.FillPattern.Shading,
                            renderingGraphicsState,
                            isFill,
                            false);
                        renderingGraphicsState.ClipDepth--;
                        this.activeRenderer.OrderBuilder(renderingGraphicsState);
                        return;
                    }
                    else
                    {
                        // --- tiling pattern ---
                        this.activeRenderer.ReplaceDockingPane(renderingGraphicsState);
                        this.activeRenderer.EditDomain(currentPath, renderingGraphicsState, fillMode, isFill);
                        this.activeRenderer.PublishVector(
                            currentPath,
                            renderingGraphicsState,
                            this.pageMatrix,
                            isFill);
                        renderingGraphicsState.ClipDepth--;
                        this.activeRenderer.OrderBuilder(renderingGraphicsState);
                        return;
                    }
                }

                this.activeRenderer.QuoteBookmark(currentPath, renderingGraphicsState, fillMode, isFill);
            }
        }

        /// <summary>
        /// Fill first, then stroke, through the same handlers. With a line width of 0 the miter
        /// limit is set to 0 only for the stroke and then put back, so the caller's state keeps its
        /// value.
        /// </summary>
        private void FillStrokePath(
            ExtensibleGraphicPath currentPath,
            PdfRenderingGraphicsState renderingGraphicsState,
            PdfFillMode fillMode,
            bool isFill)
        {
            this.FillPath(currentPath, renderingGraphicsState, fillMode, isFill);
            var miterLimit = renderingGraphicsState.MiterLimit;

            if (renderingGraphicsState.LineWidth == 0)
            {
                renderingGraphicsState.MiterLimit = 0;
            }

            this.StrokePath(currentPath, renderingGraphicsState, isFill);

            if (renderingGraphicsState.LineWidth == 0)
            {
                renderingGraphicsState.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// Calls ReplaceDockingPane on the path itself and then hands it to the back end's
        /// EditDomain with the fill rule.
        /// </summary>
        private void ClipPath(
            ExtensibleGraphicPath currentPath,
            PdfRenderingGraphicsState renderingGraphicsState,
            PdfFillMode fillMode,
            bool isFill)
        {
            currentPath.ReplaceDockingPane();
            this.activeRenderer.EditDomain(currentPath, renderingGraphicsState, fillMode, isFill);
        }

        /// <summary>
        /// Paints a shading on its own (the sh case), with flags true, false, unlike the pattern
        /// calls in StrokePath and FillPath.
        /// </summary>
        private void PaintShading(
            GraphicShading shading,
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.LoadDevice(shading, renderingGraphicsState, true, false);
        }

        /// <summary>
        /// Forwards an image to the back end.
        /// </summary>
        private void DrawImage(
            GraphicImage image,
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.OrderView(image, renderingGraphicsState);
        }

        /// <summary>
        /// Forwards an image mask to the back end.
        /// </summary>
        private void DrawImageMask(
            GraphicImage image,
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.DeleteFile(image, renderingGraphicsState);
        }

        /// <summary>
        /// Draws a form stream inside its BBox clip with its Matrix applied, optionally within a
        /// transparency group, using a nested parser wired to these handlers. hashSet holds the
        /// forms open on the current path, so a form that invokes itself returns at once.
        /// </summary>
        private void RenderFormXObject(
            PdfCosStream stream,
            PdfRenderingGraphicsState renderingGraphicsState,
            bool p3,
            HashSet<PdfCosDictionary> hashSet)
        {
            if (hashSet.Contains(stream))
            {
                return;
            }

            hashSet.Add(stream);
            // A new PdfMatrix is built from the caller's CTM, so the form Matrix is combined into
            // it instead of the caller's matrix.
            var renderingMatrix = new PdfMatrix(renderingGraphicsState.CTM);

            // create form xobject
            var xObject = new PdfFormXObject(stream);

            // form xobject matrix
            var matrix = xObject.Matrix;
            if (matrix != null)
            {
                renderingMatrix.Multiply(matrix, false);
            }

            // form xobject rendering state
            var rgs = new PdfRenderingGraphicsState(renderingGraphicsState);
            rgs.FormatVector = true;
            rgs.CTM = renderingMatrix;
            rgs.LoadCondition = FunctionLayout.RegisterOutline(30598);

            var boundingBoxObj = stream[PdfNames.BBox] as PdfCosArray;
            if (boundingBoxObj != null)
            {
                var boundingBox = ProcessOptions.RegisterOutline(boundingBoxObj);
                // A box whose first two values are 32768 and last two -32768 ends the call with
                // nothing drawn. The stream then stays in hashSet for the rest of this traversal.
                if (boundingBox.Length >= 4 && boundingBox[0] == 32768 && boundingBox[1] == 32768 && boundingBox[2] == -32768 && boundingBox[3] == -32768)
                {
                    return;
                }

                if (boundingBox.Length >= 4)
                {
                    var currentPath = new GroupContext(boundingBox);
                    // For the older engine, a non-normal blend mode or a soft mask sends the
                    // transformed box through TemplateManager.OpenDrive; the next-gen engine skips
                    // this.
                    if (renderingGraphicsState.BlendMode != PdfBlendMode.Normal || renderingGraphicsState.DeployStub != null)
                    {
                        // add form xobject bounding box as clipping
                        if (!this.nextGenEngine)
                        {
                            TemplateManager.OpenDrive(renderingMatrix, boundingBox);
                        }
                    }

                    // transparency support
                    var transparencyGroupXObject = xObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroupXObject != null)
                    {
                        // A group with normal blending gets the same OpenDrive step on the older
                        // engine; the group begins before the state is saved, so it encloses the
                        // clip and the whole form.
                        if (renderingGraphicsState.BlendMode == PdfBlendMode.Normal && !this.nextGenEngine)
                        {
                            // add form xobject bounding box as clipping
                            TemplateManager.OpenDrive(renderingMatrix, boundingBox);
                        }

                        this.BeginTransparencyGroup(boundingBox, rgs, transparencyGroupXObject);
                    }

                    // update clipping
                    this.SaveState(rgs);
                    renderingMatrix = rgs.CTM;
                    this.ClipPath(currentPath, rgs, PdfFillMode.EvenOdd, false);

                    // render the form
                    var renderer = new ControlCollection(
                        rgs,
                        this.globalCache,
                        this.pageIndex,
                        this.errors,
                        this.workBuffer,
                        this.glyphPath,
                        this.layerRenderTarget,
                        this.layerDatabase,
                        this.concurrentRendering,
                        this.threadCount);
                    renderer.Context = new PdfFormXObject(stream);
                    renderer.FormatPath = this.imageDecoderContext;
                    renderer.HideView = this.errorHandling;
                    renderer.rootOptions = this.fontSubstitution;

                    this.activeParsers.Add(renderer);

                    this.AttachHandlers(renderer);
                    try
                    {
                        // Reuses the caller's hashSet so forms nested inside this one can detect a
                        // cycle back to any enclosing form.
                        renderer.ParseContent(stream.DecodedStream, true, false, hashSet);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // A content error is rethrown only under the page-data or any-error
                        // policies; otherwise the steps after it still end parsing, detach
                        // handlers and restore state.
                        if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForPageDataError ||
                            this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    renderer.HandleEndParsing();

                    this.DetachHandlers(renderer);

                    this.activeParsers.Remove(renderer);

                    this.RestoreState(rgs);

                    // Closes the group after the state is restored, using the caller's state
                    // rather than the form's copy.
                    if (transparencyGroupXObject != null)
                    {
                        this.EndTransparencyGroup(renderingGraphicsState, transparencyGroupXObject);
                    }
                }
            }

            // Removing the stream after it is drawn lets the same form be drawn again later, side
            // by side, without counting as recursion.
            hashSet.Remove(stream);
        }

        /// <summary>
        /// Handles a soft mask in the current state, then always calls BatchBuildDatabase on the
        /// back end, with or without a mask.
        /// </summary>
        private void ApplySoftMask(
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            if (renderingGraphicsState.DeployStub != null)
            {
                // The mask's BBox is combined with the CTM and mask Matrix: the older engine sends
                // it through OpenDrive with that matrix and then pageMatrix, the next-gen one
                // swaps the CTM instead. The CTM is put back after ListTeltanex.
                var boundingBox = ProcessOptions.RegisterOutline(renderingGraphicsState.DeployStub.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                var renderingMatrix = new PdfMatrix(renderingGraphicsState.CTM);
                var savedCTM = renderingGraphicsState.CTM;

                if (renderingGraphicsState.DeployStub.Mask.Matrix != null)
                {
                    renderingMatrix.Multiply(renderingGraphicsState.DeployStub.Mask.Matrix, false);
                }

                if (!this.nextGenEngine)
                {
                    TemplateManager.OpenDrive(renderingMatrix, boundingBox);
                    TemplateManager.OpenDrive(this.pageMatrix, boundingBox);
                }
                else
                {
                    renderingGraphicsState.CTM = renderingMatrix;
                }

                this.activeRenderer.ListTeltanex(boundingBox, renderingGraphicsState);
                renderingGraphicsState.CTM = savedCTM;

                // The mask content draws from a state with no soft mask, normal blending and full
                // fill and stroke alpha, so it does not itself trigger a mask or blend.
                var maskRenderingGraphicsState = new PdfRenderingGraphicsState(renderingGraphicsState);
                maskRenderingGraphicsState.DeployStub = null;
                maskRenderingGraphicsState.BlendMode = PdfBlendMode.Normal;
                maskRenderingGraphicsState.FillAlpha = 1;
                maskRenderingGraphicsState.StrokeAlpha = 1;
                var transparencyGroupSaved = renderingGraphicsState.DeployStub.Mask.TransparencyGroup;
                // The mask's transparency group is cleared only while its form is drawn, so
                // RenderFormXObject opens no group for it, and is put back straight after.
                renderingGraphicsState.DeployStub.Mask.TransparencyGroup = null;
                this.RenderFormXObject(renderingGraphicsState.DeployStub.Mask.CosDictionary as PdfCosStream, maskRenderingGraphicsState, false, new HashSet<PdfCosDictionary>());
                renderingGraphicsState.DeployStub.Mask.TransparencyGroup = transparencyGroupSaved;

                // Called after the mask form is drawn, to close what ListTeltanex opened.
                this.activeRenderer.DisableMethod(renderingGraphicsState);
            }

            this.activeRenderer.BatchBuildDatabase(renderingGraphicsState);
        }

        /// <summary>
        /// Opens tiling-pattern capture on the back end before the pattern's content is parsed.
        /// </summary>
        private void BeginTilingPattern(
            GraphicPattern pattern,
            PdfRenderingGraphicsState renderingGraphicsState)
        {
            this.activeRenderer.SortToolbar(pattern, renderingGraphicsState);
        }

        /// <summary>
        /// Closes the capture opened by BeginTilingPattern.
        /// </summary>
        private void EndTilingPattern(
            GraphicPattern pattern)
        {
            this.activeRenderer.ListTemplate(pattern);
        }

        /// <summary>
        /// Builds a GraphicPattern from a pattern dictionary and stores it as the stroke or fill
        /// pattern. Only PatternType 1 (also the default when missing) is handled here; any other
        /// type leaves the state unchanged.
        /// </summary>
        private void SetPattern(
            PdfCosDictionary pattern,
            PdfRenderingGraphicsState renderingGraphicsState,
            bool isStroke,
            HashSet<PdfCosDictionary> hashSet)
        {
            // --- tiling pattern parsing ---
            if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pdfTilingPattern = null;
                // PaintType 1 (the default) makes a coloured pattern; every other value is treated
                // as uncoloured.
                var pdfPaintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (pdfPaintType == 1)
                {
                    pdfTilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    pdfTilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }

                pdfTilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

                var tilingPattern = new GraphicPattern();
                // Steps default to 0 and the matrix to identity when the dictionary lacks them.
                tilingPattern.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                tilingPattern.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);
                var matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                var matrixObj = pattern[PdfNames.Matrix] as PdfCosArray;
                if (matrixObj != null)
                {
                    matrix = ProcessOptions.RegisterOutline(matrixObj);
                }

                tilingPattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // simulate path to clip
                var graphicsState = new PdfRenderingGraphicsState();
                graphicsState.CTM = new PdfMatrix(tilingPattern.Matrix);

                // Pattern content is parsed only when BBox has at least four numbers; otherwise
                // the pattern is still stored but has no captured tiles.
                var boundingBoxObj = pattern[PdfNames.BBox] as PdfCosArray;
                if (boundingBoxObj != null)
                {
                    var boundingBox = ProcessOptions.RegisterOutline(boundingBoxObj);
                    if (boundingBox.Length >= 4)
                    {
                        tilingPattern.Bbox = boundingBox;
                        this.BeginTilingPattern(tilingPattern, graphicsState);

                        // The tile parser uses AllContent as layer target and the caller's
                        // hashSet, and is not added to activeParsers, so TestCondition does not
                        // reach it.
                        var renderer = new ControlCollection(
                            graphicsState,
                            this.globalCache,
                            this.pageIndex,
                            this.errors,
                            this.workBuffer,
                            this.glyphPath,
                            PdfLayerRenderTarget.AllContent,
                            this.layerDatabase,
                            this.concurrentRendering,
                            this.threadCount);
                        renderer.Context = pdfTilingPattern.PatternContainer;
                        renderer.FormatPath = this.imageDecoderContext;
                        renderer.HideView = this.errorHandling;

                        this.AttachHandlers(renderer);
                        renderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true, hashSet);

                        this.DetachHandlers(renderer);

                        this.EndTilingPattern(tilingPattern);
                    }
                }

                double[] patternColor;

                PdfPatternColorSpace patternColorSpace;
                if (isStroke)
                {
                    patternColor = renderingGraphicsState.StrokeColor;
                    renderingGraphicsState.StrokePattern = tilingPattern;
                    patternColorSpace = renderingGraphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    patternColor = renderingGraphicsState.FillColor;
                    renderingGraphicsState.FillPattern = tilingPattern;
                    patternColorSpace = renderingGraphicsState.FillColorSpace as PdfPatternColorSpace;
                }

                // Only PaintType 2 gets a colour: the pattern colour space's second array entry is
                // compared with three names mapping to RGB, CMYK and gray. Other names leave
                // ArgbFill unset.
                if (pdfPaintType == 2)
                {
                    // --- convert pattern color to RGB ---
                    PdfColorSpace colorSpace = null;
                    var underlyingColorSpaceObj = patternColorSpace.CosObject as PdfCosArray;
                    if (underlyingColorSpaceObj != null)
                    {
                        if (underlyingColorSpaceObj.Length > 1)
                        {
                            var underlyingColorSpaceName = underlyingColorSpaceObj[1] as PdfCosName;
                            if (underlyingColorSpaceName != null)
                            {
                                var colorSpaceName = underlyingColorSpaceName.Value;
                                if (colorSpaceName == FunctionLayout.RegisterOutline(3009))
                                {
                                    colorSpace = PdfRgbColorSpace.Instance;
                                }
                                else if (colorSpaceName == FunctionLayout.RegisterOutline(3030))
                                {
                                    colorSpace = PdfCmykColorSpace.Instance;
                                }
                                else if (colorSpaceName == FunctionLayout.RegisterOutline(3053))
                                {
                                    colorSpace = PdfGrayColorSpace.Instance;
                                }

                                if (colorSpace != null)
                                {
                                    var tempRgb = new byte[3];
                                    colorSpace.ConvertToRgb(patternColor, 0, tempRgb, 0);
                                    // Packs an opaque ARGB value; unchecked is needed because
                                    // 0xff000000 does not fit a signed int. RGB bytes 255, 128, 0
                                    // give 0xFF000000 + 0xFF0000 + 0x8000 + 0 = 0xFFFF8000.
                                    tilingPattern.ArgbFill = unchecked((int)0xff000000 + (tempRgb[0] << 16) + (tempRgb[1] << 8) + tempRgb[2]);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a text run: Type 3 fonts go to RenderType3Text; other fonts are built into
        /// glyphPath and filled, stroked or clipped per the text rendering mode.
        /// </summary>
        private void RenderText(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.OpenStub.SplitToolbar.DeleteProcess.FormatXmlFile == AspectScope.nextOptions)
            {
                this.RenderType3Text(graphicsState);
            }
            else
            {
                PdfMatrix textRenderingMatrix = null;
                // glyphPath is shared by every text call of this converter, so DeleteOptions runs
                // on it before each run's glyphs are added.
                this.glyphPath.DeleteOptions();
                var vertexIndex = 0;
                for (var i = 0; i < graphicsState.SavePartition.Count; i++)
                {
                    // Each glyph uses the run's matrix with its translation replaced by the
                    // glyph's own position.
                    textRenderingMatrix = new PdfMatrix(graphicsState.RebuildPath);
                    textRenderingMatrix.TX = graphicsState.SavePartition[i].X;
                    textRenderingMatrix.TY = graphicsState.SavePartition[i].Y;

                    if (graphicsState.SavePartition[i].VectorGlyph != null)
                    {
                        for (var j = 0; j < graphicsState.SavePartition[i].VectorGlyph.RegisterOutline.Count; j++)
                        {
                            // vertexIndex holds PointsCount just before the outline is added, so
                            // DeleteProcess gets the glyph matrix and the index where that
                            // outline's points start.
                            this.glyphPath.PublishVector(textRenderingMatrix.TX, textRenderingMatrix.TY);
                            vertexIndex = this.glyphPath.PointsCount;
                            this.glyphPath.RemoveEditor(graphicsState.SavePartition[i].VectorGlyph.RegisterOutline[j]);
                            this.glyphPath.DeleteProcess(textRenderingMatrix, vertexIndex);
                            this.glyphPath.ReplaceDockingPane();
                        }
                    }
                }

                this.glyphPath.DeleteFile();

                // clip
                if (graphicsState.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (graphicsState.EnableActivator != null)
                    {
                        this.ClipPath(graphicsState.EnableActivator, graphicsState, PdfFillMode.EvenOdd, isFill: false);
                        graphicsState.EnableActivator = null;
                    }
                }

                switch (graphicsState.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        this.FillPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        this.StrokePath(this.glyphPath, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        this.FillPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        this.StrokePath(this.glyphPath, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.FillClip:
                        this.FillPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        this.ClipPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        this.StrokePath(this.glyphPath, graphicsState, true);
                        this.ClipPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        this.FillPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        this.StrokePath(this.glyphPath, graphicsState, true);
                        this.ClipPath(this.glyphPath, graphicsState, PdfFillMode.EvenOdd, true);
                        break;
                    // Clip mode draws nothing: it adds glyphPath to the pending clip, or starts
                    // one as a new ExtensibleGraphicPath built from glyphPath, since glyphPath is
                    // reused by the next text call.
                    case PdfTextRenderingMode.Clip:
                        if (graphicsState.EnableActivator != null)
                        {
                            graphicsState.EnableActivator.RemoveEditor(this.glyphPath);
                        }
                        else
                        {
                            graphicsState.EnableActivator = new ExtensibleGraphicPath(this.glyphPath);
                        }

                        break;
                    // Any other mode, such as invisible text, returns without drawing.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Draws each Type 3 glyph by wrapping its glyph procedure in a synthetic form stream and
        /// drawing it through RenderFormXObject.
        /// </summary>
        private void RenderType3Text(PdfRenderingGraphicsState graphicsState)
        {
            PdfMatrix textRenderingMatrix = null;

            var type3Font = graphicsState.OpenStub.SplitToolbar.DeleteProcess as TeltanexAttribute;

            // A Type 3 font without its own Resources gets the page's Resources set on its font
            // dictionary, and the glyph forms use that.
            if (graphicsState.FontDictionary[PdfNames.Resources] == null)
            {
                graphicsState.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            // Glyph procedures stroke with the fill colour and colour space, so the text fill
            // colour applies to both fill and stroke inside the glyph.
            var charProcRenderingGraphicsState = new PdfRenderingGraphicsState(graphicsState);
            charProcRenderingGraphicsState.StrokeColor = graphicsState.FillColor;
            charProcRenderingGraphicsState.StrokeColorSpace = graphicsState.FillColorSpace;

            var glyphwidth = new double[3];
            for (var i = 0; i < charProcRenderingGraphicsState.SavePartition.Count; i++)
            {
                textRenderingMatrix = new PdfMatrix(charProcRenderingGraphicsState.RebuildPath);
                textRenderingMatrix.TX = charProcRenderingGraphicsState.SavePartition[i].X;
                textRenderingMatrix.TY = charProcRenderingGraphicsState.SavePartition[i].Y;
                // The CTM is reset from the original before each glyph so glyph positions do not
                // accumulate across the run.
                charProcRenderingGraphicsState.CTM.UpdateFrom(graphicsState.CTM);
                charProcRenderingGraphicsState.CTM.Multiply(textRenderingMatrix);
                var fontMatrix = type3Font.ListDockingPane;
                var glyphStram = type3Font.BuildAssistant(charProcRenderingGraphicsState.SavePartition[i].GlyphIndex);

                if (glyphStram != null)
                {
                    charProcRenderingGraphicsState.OpenStub.RebuildXmlFile(charProcRenderingGraphicsState.SavePartition[i].GlyphIndex, glyphwidth);
                    if (glyphwidth[2] == 0)
                    {
                        // zero-width glyph
                        // !!! use any width
                        glyphwidth[2] = 10;
                    }

                    // The glyph procedure is read from position 0 into a new byte array that
                    // becomes the data of the synthetic form stream.
                    glyphStram.Position = 0;
                    var streamData = new byte[glyphStram.Length];
                    glyphStram.Read(streamData, 0, streamData.Length);
                    var cosStream = new PdfCosStream();
                    cosStream.Stream = streamData;

                    // BBox is a square of ten glyph widths on each side of the origin: a width of
                    // 500 gives [-5000, -5000, 5000, 5000].
                    var boundingBox = new PdfCosArray();
                    boundingBox.Add(new PdfCosNumber(-glyphwidth[2] * 10));
                    boundingBox.Add(new PdfCosNumber(-glyphwidth[2] * 10));
                    boundingBox.Add(new PdfCosNumber(glyphwidth[2] * 10));
                    boundingBox.Add(new PdfCosNumber(glyphwidth[2] * 10));
                    cosStream[PdfNames.BBox] = boundingBox;

                    // The font matrix is placed in the form's Matrix, so RenderFormXObject maps
                    // glyph space into text space.
                    var matrix = new PdfCosArray();
                    matrix.Add(new PdfCosNumber(fontMatrix.M11));
                    matrix.Add(new PdfCosNumber(fontMatrix.M12));
                    matrix.Add(new PdfCosNumber(fontMatrix.M21));
                    matrix.Add(new PdfCosNumber(fontMatrix.M22));
                    matrix.Add(new PdfCosNumber(fontMatrix.TX));
                    matrix.Add(new PdfCosNumber(fontMatrix.TY));
                    cosStream[PdfNames.Matrix] = matrix;

                    cosStream[PdfNames.Resources] = charProcRenderingGraphicsState.FontDictionary[PdfNames.Resources];

                    // Each glyph starts a fresh HashSet, so recursion checks are per glyph form.
                    this.RenderFormXObject(cosStream, charProcRenderingGraphicsState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// Starts a transparency group on the back end with both the form-space bounds and a copy
        /// sent through OpenDrive with pageMatrix. The copy leaves bounds unchanged for the first
        /// argument.
        /// </summary>
        private void BeginTransparencyGroup(
                double[] bounds,
                PdfRenderingGraphicsState renderingGraphicsState,
                PdfTransparencyGroup transparencyGroup)
        {
            var volumeBounds = new double[bounds.Length];
            Array.Copy(bounds, volumeBounds, bounds.Length);
            TemplateManager.OpenDrive(this.pageMatrix, volumeBounds);

            this.activeRenderer.TestCondition(
                bounds,
                volumeBounds,
                renderingGraphicsState,
                transparencyGroup);
        }

        /// <summary>
        /// Ends the group opened by BeginTransparencyGroup; RenderFormXObject calls it after
        /// restoring state.
        /// </summary>
        private void EndTransparencyGroup(
            PdfRenderingGraphicsState renderingGraphicsState,
            PdfTransparencyGroup tempTransparencyGroup)
        {
            // render group
            this.activeRenderer.PrintMemory(
                renderingGraphicsState,
                tempTransparencyGroup);
        }
    }
}
