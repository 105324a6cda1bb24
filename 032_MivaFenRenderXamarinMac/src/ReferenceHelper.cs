/*
 * Renders one PDF page, or a single annotation, by parsing content streams with ToolboxEventArgs
 * packages and turning each drawing event into a call on a ServerList device. RenderContent or
 * RenderAnnotation first build the page-level renderingMatrix and store the device.
 * RenderPageContent or RenderAnnotationContent then copy the per-render settings into fields that
 * the nested form, pattern, soft-mask and text callbacks reuse. AttachHandlers wires a package's
 * events to the private handlers here, and forms, tiling patterns and glyph streams recurse by
 * creating further packages that share those fields. CancelRendering sets a flag that is polled
 * between steps and stops every package listed in renderContexts, while errors are rethrown or
 * recorded according to the configured error handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Annotations;
using MivaFen.Forms;
using System.IO;
using MivaFen.Graphics.Text;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the state of one render pass over one page. The public entry points store the device
    /// and the settings-derived values in fields, so the event handlers can reach them without
    /// parameters.
    /// </summary>
    internal class ReferenceHelper
    {
        /// <summary>
        /// The device that every handler draws through. RenderContent and RenderAnnotation assign
        /// it before parsing starts, so any handler invoked earlier would have no device.
        /// </summary>
        ServerList renderingDevice;
        PdfPage page;
        /// <summary>
        /// Set by CancelRendering and polled before rendering starts, between content streams and
        /// between annotations; once true it is never reset by this class.
        /// </summary>
        bool stopRenderingProcess;
        /// <summary>
        /// Packages that are parsing right now, the page package and nested form packages, so
        /// CancelRendering can call Stop on each. Entries are added just before parsing and removed
        /// right after it.
        /// </summary>
        List<ToolboxEventArgs> renderContexts;
        /// <summary>
        /// Caller-owned list shared with every package; caught generic exceptions are appended here
        /// instead of being thrown.
        /// </summary>
        List<PdfRenderingError> renderingErrors;
        int pageNumber;
        /// <summary>
        /// Taken from settings.GlobalCache at the start of a render and handed to every nested
        /// package, so forms and patterns share one cache.
        /// </summary>
        Dictionary<long, object> globalCache;
        PdfLayerRenderTarget layerRenderTarget;
        PdfCosDictionary ocConfigurationDictionary;
        PdfRenderingErrorHandling handling;
        PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Page-level matrix built by RenderContent or RenderAnnotation. It is passed to the
        /// pattern fill calls and used to transform boxes for soft masks and transparency groups.
        /// </summary>
        PdfMatrix renderingMatrix;
        /// <summary>
        /// One path object reused for every text draw. DrawText resets and refills it on each call,
        /// so its contents are only valid until the next text event.
        /// </summary>
        ExtensibleGraphicPath renderingGraphicPath;
        /// <summary>
        /// Changes how form, soft-mask and group boxes are transformed. RenderContent may set it
        /// true from either of two environment keys, but RenderPageContent and
        /// RenderAnnotationContent recompute it from the first key alone.
        /// </summary>
        bool displayModeOptimized;
        bool parallelRendering;
        int renderingThreadCount;
        /// <summary>
        /// Work buffer passed to every package this class creates, the page package as well as
        /// nested form and pattern packages.
        /// </summary>
        byte[] tileStorageArray;
        /// <summary>
        /// Built afresh in each render entry point from environment keys and attached to every
        /// package, so images in forms and patterns decode with the same flags.
        /// </summary>
        PdfImageDecoderContext imageDecodeContext;

        internal ReferenceHelper(PdfPage page, int pageNumber, PdfRendererSettings settings, List<PdfRenderingError> renderingErrors)
        {
            // Only the page, page number and error list are kept here. Settings-derived fields are
            // filled later by the render entry points, because one instance may be rendered with
            // different settings.
            this.page = page;
            this.renderContexts = new List<ToolboxEventArgs>();
            this.stopRenderingProcess = false;
            this.displayModeOptimized = false;
            this.pageNumber = pageNumber;
            this.renderingErrors = renderingErrors;
            // A caller-supplied work buffer is used as is. Otherwise a fresh 1,048,576-byte array
            // is allocated for this instance.
            if (settings.InternalContext.RenderListWorkbuffer != null)
            {
                this.tileStorageArray = settings.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                this.tileStorageArray = new byte[1048576];
            }
            // The text path comes from the settings' internal context when one is given, so it can
            // be shared across renders; otherwise this instance gets its own.
            if (settings.InternalContext.ParsingGraphicPath != null)
            {
                this.renderingGraphicPath = settings.InternalContext.ParsingGraphicPath;
                this.renderingGraphicPath.PrintXmlFile();
            }
            else
            {
                this.renderingGraphicPath = new ExtensibleGraphicPath();
            }
        }

        /// <summary>
        /// Returns the page number passed to the constructor; it is the number stamped on every
        /// recorded rendering error.
        /// </summary>
        internal int StoredPageIndex
        {
            get
            {
                return this.pageNumber;
            }
        }

        internal void RenderContent(PdfTileRenderer tileRenderer, ServerList renderingDevice, double tileX, double tileY, PdfRendererSettings settings, Dictionary<string, string> environmentOptions)
        {
            // A page without a CropBox falls back to its MediaBox. No further fallback exists, so
            // both are assumed to be present in that case.
            PdfStandardRectangle cropBox = this.page.CropBox;
            if (cropBox == null)
            {
                cropBox = this.page.MediaBox;
            }
            MivaFen.Rendering.Core.BoundingBox rect = new MivaFen.Rendering.Core.BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
            cropBox = new PdfStandardRectangle(rect.X1, rect.Y1, rect.X2, rect.Y2);
            // Composes a translation by (-LLX, -URY), a vertical flip with unit scale, and the
            // page rotation. For a crop box of [0 0 612 792] the translation is (0, -792).
            this.renderingMatrix = new PdfMatrix();
            double scaleX = 1;
            double scaleY = 1;
            this.renderingMatrix.Translate(-cropBox.LLX, -cropBox.URY);
            this.renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            this.renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
            // When either of two environment keys is present, rendering switches to the optimized
            // display mode, and a tile renderer can supply its own matrix.
            if (environmentOptions.ContainsKey(PathSite.ClearVector(3650)) || environmentOptions.ContainsKey(PathSite.ClearVector(30406)))
            {
                this.displayModeOptimized = true;
                if (settings.RenderingSurface != null)
                {
                    // Moves the surface bounds to the origin while keeping their current width and
                    // height.
                    settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (tileRenderer != null)
                {
                    // The tile renderer's matrix replaces the one composed above entirely, using
                    // the same crop box and rotation.
                    this.renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.page.Rotation);
                }
            }
            // A cancellation requested before this point skips rendering entirely; the device
            // field is then never set by this call.
            if (this.stopRenderingProcess == false)
            {
                this.renderingDevice = renderingDevice;
                this.RenderPageContent(renderingDevice, tileX, tileY, settings, environmentOptions);
            }
        }

        internal void RenderAnnotation(PdfAnnotation annotation, ServerList renderingDevice, double tileX, double tileY, PdfRendererSettings settings, Dictionary<string, string> environmentOptions, int pageIndex)
        {
            // The device is stored first because RenderAnnotationContent does not assign it, and
            // every handler reads it from this field.
            this.renderingDevice = renderingDevice;
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            // Nothing is drawn when the annotation has no Rect array.
            if (rect != null)
            {
                double height = 0;
                // Height is the absolute difference of Rect[3] and Rect[1]; a Rect with fewer than
                // four entries leaves it at 0. For a Rect of [50 100 250 160] the height is 60, so
                // the translation is (0, -60).
                if (rect.Length > 3)
                {
                    height = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
                }
                this.renderingMatrix = new PdfMatrix();
                double scaleX = 1;
                double scaleY = 1;
                // Unlike the page matrix, this one is not offset by the annotation's x position.
                // RenderAnnotationContent passes a mode other than -1, so the appearance is drawn
                // with no offset by its rectangle corner.
                this.renderingMatrix.Translate(0, -height);
                this.renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
                this.renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
                if (environmentOptions.ContainsKey(PathSite.ClearVector(3650)) || environmentOptions.ContainsKey(PathSite.ClearVector(30406)))
                {
                    this.displayModeOptimized = true;
                    if (settings.RenderingSurface != null)
                    {
                        settings.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }
                this.RenderAnnotationContent(annotation, renderingDevice, tileX, tileY, settings, environmentOptions, pageIndex);
            }
        }

        /// <summary>
        /// Cancel rendering operation.
        /// </summary>
        internal void CancelRendering()
        {
            // The flag stops loops that have not reached their next check. The Stop calls reach
            // packages that are already parsing, including nested form packages, because those
            // register in renderContexts as well.
            this.stopRenderingProcess = true;
            for (int i = 0; i < this.renderContexts.Count; i++)
            {
                this.renderContexts[i].Stop();
            }
        }

        private void RenderPageContent(ServerList renderingDevice, double tileX, double tileY, PdfRendererSettings settings, Dictionary<string, string> environmentOptions)
        {
            // These fields are refreshed from settings on every page render, because nested forms
            // and patterns read them from here rather than from settings.
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.ocConfigurationDictionary = settings.UnregisterOptions;
            this.fontSubstitution = settings.FontSubstitution;
            this.globalCache = settings.GlobalCache;
            // The same key that sets this flag also sets DecodeForNextGenEngine below.
            this.displayModeOptimized = environmentOptions.ContainsKey(PathSite.ClearVector(3650));
            this.handling = settings.ErrorHandling;
            PdfStandardRectangle cropBox = this.page.CropBox;
            if (cropBox == null)
            {
                cropBox = this.page.MediaBox;
            }
            // Each decoder flag is true only when its environment key is present; the values of
            // the keys are ignored.
            this.imageDecodeContext = new MivaFen.Imaging.PdfImageDecoderContext();
            this.imageDecodeContext.DecodeForRendering = environmentOptions.ContainsKey(PathSite.ClearVector(30431));
            this.imageDecodeContext.DecodeForNextGenEngine = environmentOptions.ContainsKey(PathSite.ClearVector(3650));
            this.imageDecodeContext.DecodeForNextGenNativeEngine = environmentOptions.ContainsKey(PathSite.ClearVector(30464));
            this.imageDecodeContext.DecodeToBgra = environmentOptions.ContainsKey(PathSite.ClearVector(30501));
            this.imageDecodeContext.AlignStrideTo4Bytes = environmentOptions.ContainsKey(PathSite.ClearVector(30526));
            this.imageDecodeContext.Force32BitImages = environmentOptions.ContainsKey(PathSite.ClearVector(30565));

            // Contents may be an array of streams or a single stream. For an array, each stream's
            // decoded bytes are joined into one block stream, wrapped in q ... Q, with a space
            // after each stream so tokens at the boundaries stay separate.
            PdfCosArray contentStreamsArray = this.page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;
            if (contentStreamsArray != null)
            {
                contentStream = new PdfBlockStream();
                contentStream.WriteByte((byte)'q');
                contentStream.WriteByte((byte)'\n');
                for (int i = 0; i < contentStreamsArray.Length; i++)
                {
                    // Cancellation is checked between streams and returns before anything is
                    // parsed.
                    if (this.stopRenderingProcess == true) return;
                    // Array entries that are not streams are skipped without an error.
                    PdfCosStream subContentStream = contentStreamsArray[i] as PdfCosStream;
                    if (subContentStream != null)
                    {
                        subContentStream.DecodedStream.WriteTo(contentStream);
                        contentStream.WriteByte((byte)' ');
                    }
                }
                contentStream.WriteByte((byte)'Q');
                contentStream.WriteByte((byte)'\n');
                // Called only when content exists; with neither an array nor a stream,
                // contentStream stays null and only annotations are processed.
                PdfPageRenderer.FindPane(contentStream, cropBox);
            }
            else
            {
                PdfCosStream subContentStream = this.page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (subContentStream != null)
                {
                    // The decoded stream is used directly rather than copied, so the newline below
                    // is written into that decoded stream itself.
                    contentStream = subContentStream.DecodedStream;
                    contentStream.WriteByte((byte)'\n');
                    PdfPageRenderer.FindPane(contentStream, cropBox);
                }
            }

            // A cancellation during content assembly stops here, before any package is created.
            if (this.stopRenderingProcess == true) return;

            // Parallel rendering is enabled for a viewer context, for any positive thread count,
            // or when the device is an OutlineConverter.
            this.parallelRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingDevice is OutlineConverter;
            this.renderingThreadCount = settings.RenderThreadCount;
            // A thread count of 0 becomes 1; any other value passes through unchanged.
            if (this.renderingThreadCount == 0)
            {
                this.renderingThreadCount = 1;
            }

            try
            {
                // One package parses the whole page and is also used below to test the
                // annotations' optional-content dictionaries.
                ToolboxEventArgs package = new ToolboxEventArgs(this.globalCache, this.pageNumber, this.renderingErrors, this.tileStorageArray, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.UnregisterOptions, this.parallelRendering, this.renderingThreadCount);
                if (contentStream != null)
                {
                    // Writing the wrapper or the newline left the position at the end, so it is
                    // rewound before parsing.
                    contentStream.Position = 0;
                    package.handlerPosition = this.fontSubstitution;
                    package.UpdateBookmark = this.imageDecodeContext;
                    package.Context = this.page;
                    package.ChangeSolution = this.handling;
                    // The package is registered before the handlers are attached and parsing
                    // begins, so a cancellation that arrives during parsing can stop it.
                    this.renderContexts.Add(package);
                    this.AttachHandlers(package);
                    package.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
                    this.DetachHandlers(package);
                    this.renderContexts.Remove(package);
                }
                // Text, images and graphics flags are read before annotations are drawn.
                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;
                // Annotations are always drawn with text, images and graphics enabled, whatever
                // the page settings. The caller's flags are saved above so they can be put back
                // afterwards, also when the loop stops early or throws.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when the internal context carries no Data.
                if (settings.InternalContext.Data == null)
                {
                    int annotationIndex;
                    for (annotationIndex = 0; annotationIndex < this.page.Annotations.Count; annotationIndex++)
                    {
                        // Cancellation returns from inside the try, so the finally still restores
                        // the flags, but DeleteQueue below is skipped.
                        if (this.stopRenderingProcess == true) return;

                        bool render = true;
                        // An annotation with an OC dictionary is drawn only if package.ReduceMenu
                        // accepts it for the current layer render target.
                        PdfCosDictionary ocg = this.page.Annotations[annotationIndex].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (ocg != null)
                        {
                            render = package.ReduceMenu(ocg, settings.LayerRenderTarget);
                        }
                        if (render)
                        {
                            // Widgets are filtered by their own visibility and the
                            // RenderFormFields flag only; the Hidden and Invisible flags and
                            // RenderAnnotations apply to the other annotation types.
                            if (this.page.Annotations[annotationIndex].Type == PdfAnnotationType.Widget)
                            {
                                if ((this.page.Annotations[annotationIndex] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.NotVisible)
                                {
                                    continue;
                                }

                                if (!settings.RenderFormFields)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!settings.RenderAnnotations || this.page.Annotations[annotationIndex].Hidden || this.page.Annotations[annotationIndex].Invisible)
                                {
                                    continue;
                                }
                            }
                            // Mode -1 makes check boxes use their own checked state and places the
                            // appearance at the annotation's Rect corner on the page.
                            this.RenderAnnotationAppearance(this.page.Annotations[annotationIndex], -1);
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

                // Reached only when parsing and annotations finish without an early return or a
                // caught exception.
                renderingDevice.DeleteQueue();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under either throwing mode; otherwise it is
                // swallowed without being recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnInvalidContent || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors; otherwise it is
                // dropped without an error entry.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (Exception exception)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors; otherwise
                // its message is recorded as a GenericError for this page.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingErrors.Add(error);
            }
        }

        internal void RenderAnnotationContent(PdfAnnotation annotation, ServerList renderingDevice, double tileX, double tileY, PdfRendererSettings settings, Dictionary<string, string> environmentOptions, int pageIndex)
        {
            // Does the same settings setup as RenderPageContent, without a crop box or content
            // stream. Handlers still draw through the renderingDevice field, which
            // RenderAnnotation assigns before calling here.
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.ocConfigurationDictionary = settings.UnregisterOptions;
            this.fontSubstitution = settings.FontSubstitution;
            this.globalCache = settings.GlobalCache;
            this.displayModeOptimized = environmentOptions.ContainsKey(PathSite.ClearVector(3650));
            this.handling = settings.ErrorHandling;

            this.imageDecodeContext = new MivaFen.Imaging.PdfImageDecoderContext();
            this.imageDecodeContext.DecodeForRendering = environmentOptions.ContainsKey(PathSite.ClearVector(30431));
            this.imageDecodeContext.DecodeForNextGenEngine = environmentOptions.ContainsKey(PathSite.ClearVector(3650));
            this.imageDecodeContext.DecodeForNextGenNativeEngine = environmentOptions.ContainsKey(PathSite.ClearVector(30464));
            this.imageDecodeContext.DecodeToBgra = environmentOptions.ContainsKey(PathSite.ClearVector(30501));
            this.imageDecodeContext.AlignStrideTo4Bytes = environmentOptions.ContainsKey(PathSite.ClearVector(30526));
            this.imageDecodeContext.Force32BitImages = environmentOptions.ContainsKey(PathSite.ClearVector(30565));

            // Cancellation is checked once here, after setup and before the appearance is drawn.
            if (this.stopRenderingProcess == true) return;

            this.parallelRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingDevice is OutlineConverter;
            this.renderingThreadCount = settings.RenderThreadCount;
            if (this.renderingThreadCount == 0)
            {
                this.renderingThreadCount = 1;
            }

            try
            {
                ToolboxEventArgs package = new ToolboxEventArgs(this.globalCache, this.pageNumber, this.renderingErrors, this.tileStorageArray, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.UnregisterOptions, this.parallelRendering, this.renderingThreadCount);

                // The pageIndex argument arrives in RenderAnnotationAppearance as its mode. Only
                // -1 places the appearance at the Rect corner; for check boxes, 1 selects the
                // checked appearance and any other value the unchecked one.
                this.RenderAnnotationAppearance(annotation, pageIndex);

                renderingDevice.DeleteQueue();
            }
            catch (PdfInvalidPageContentException)
            {
                // Same rethrow policy as the page path: invalid content rethrows under either
                // throwing mode, invalid data only under ThrowExceptionForAnyErrors, and other
                // exceptions are recorded otherwise.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionOnInvalidContent || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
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
            catch (Exception exception)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }

                PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingErrors.Add(error);
            }
        }

        /// <summary>
        /// Chooses the annotation's appearance stream, building one if needed, and maps its BBox
        /// onto the annotation Rect with a scale and translation before drawing it as a form.
        /// </summary>
        private void RenderAnnotationAppearance(PdfAnnotation annotation, int mode)
        {
            PdfCosStream appearanceStream = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // With mode -1 the widget's Checked property chooses the appearance; otherwise
                // mode 1 forces the checked appearance and any other value the unchecked one.
                // Either may be null, which draws nothing.
                PdfAnnotationAppearance appearance = (mode == -1 ? checkWidget.Checked : mode == 1) ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    appearanceStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else if (annotation.NormalAppearance != null)
            {
                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            // Only non-checkbox annotations without an appearance get one generated. This happens
            // only when their visual rectangle has positive width and height, and the result is
            // re-read from NormalAppearance.
            if (appearanceStream == null && checkWidget == null)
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
                                appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                        }
                    }
                }
            }

            if (appearanceStream != null)
            {
                // Without a Rect array the appearance is not drawn.
                PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectArray != null)
                {
                    double x1;
                    double y1;
                    double x2;
                    double y2;
                    this.GetNormalizedRectangle(rectArray, out x1, out y1, out x2, out y2);
                    double targetWidth = x2 - x1;
                    double targetHeight = y2 - y1;
                    PdfCosArray boxArray = appearanceStream[PdfNames.BBox] as PdfCosArray;
                    // Empty rectangles and those 65535 units or larger on a side are skipped, as
                    // is an appearance without a BBox.
                    if (boxArray != null && targetWidth != 0 && targetHeight != 0 && targetWidth < 65535 && targetHeight < 65535)
                    {
                        double[] box = new double[4];
                        this.GetNormalizedRectangle(boxArray, out box[0], out box[1], out box[2], out box[3]);

                        PdfCosArray matrixArray = appearanceStream[PdfNames.Matrix] as PdfCosArray;
                        // A missing appearance Matrix means identity. The BBox is passed through
                        // BitmapSet.IncreaseDevice with that matrix, and the scale below uses the
                        // box as that call leaves it.
                        PdfMatrix matrix = matrixArray != null ? BitmapSet.UpdateSelection(matrixArray) : new PdfMatrix();
                        BitmapSet.IncreaseDevice(matrix, box);

                        // Scale maps the box onto the Rect; a box with zero width or height gets
                        // scale 0 instead of a division by zero. For a Rect of [100 200 300 250]
                        // and a box of [0 0 100 25], sx = 200/100 = 2 and sy = 50/25 = 2.
                        double sx = box[2] == box[0] ? 0 : targetWidth / (box[2] - box[0]);
                        double sy = box[3] == box[1] ? 0 : targetHeight / (box[3] - box[1]);
                        double tx = -(box[0] * sx);
                        double ty = -(box[1] * sy);

                        // With mode -1 the box origin lands on the Rect's lower-left corner. In
                        // the example above that gives tx = 100 - 0*2 = 100 and ty = 200; any
                        // other mode gives tx = ty = 0 there.
                        if (mode == -1)
                        {
                            tx = x1 - (box[0] * sx);
                            ty = y1 - (box[1] * sy);
                        }

                        // A fresh state is used, so nothing from page graphics state carries into
                        // the appearance.
                        PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                        state.CTM = new PdfMatrix(sx, 0, 0, sy, tx, ty);
                        this.RenderForm(appearanceStream, state, false, new HashSet<PdfCosDictionary>());
                    }
                }
            }
        }

        /// <summary>
        /// Reads elements 0 to 3 and swaps pairs as needed so that x1 &lt;= x2 and y1 &lt;= y2. For
        /// [300 250 100 200] it returns 100, 200, 300, 250.
        /// </summary>
        private void GetNormalizedRectangle(PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
        {
            x1 = array.GetElementAsNumber(0);
            y1 = array.GetElementAsNumber(1);
            x2 = array.GetElementAsNumber(2);
            y2 = array.GetElementAsNumber(3);
            if (x2 < x1)
            {
                double temp = x2;
                x2 = x1;
                x1 = temp;
            }

            if (y2 < y1)
            {
                double temp = y2;
                y2 = y1;
                y1 = temp;
            }
        }

        /// <summary>
        /// Subscribes the fourteen drawing handlers to the package's events. DetachHandlers must
        /// remove the same fourteen, or a finished package would keep a reference to this instance.
        /// </summary>
        private void AttachHandlers(ToolboxEventArgs package)
        {
            package.currentAddress += this.SaveState;
            package.colorHeader += this.RestoreState;
            package.pathLength += this.UpdateState;
            package.firstAddress += this.StrokePath;
            package.currentWrapper += this.FillPath;
            package.nameHeader += this.FillAndStrokePath;
            package.lastAddress += this.ClipPath;
            package.nextTimer += this.PaintShading;
            package.logInitialized += this.ApplySoftMask;
            package.idDisposed += this.DrawImage;
            package.activeLock += this.DrawImageMask;
            package.nextFont += this.RenderForm;
            package.nameDisposed += this.SetPattern;
            package.optionsHeader += this.DrawText;
        }

        /// <summary>
        /// Removes exactly the handlers AttachHandlers added. The order differs, but the set is the
        /// same and must be kept in step with AttachHandlers.
        /// </summary>
        private void DetachHandlers(ToolboxEventArgs package)
        {
            package.currentAddress -= this.SaveState;
            package.colorHeader -= this.RestoreState;
            package.nextTimer -= this.PaintShading;
            package.pathLength -= this.UpdateState;
            package.firstAddress -= this.StrokePath;
            package.currentWrapper -= this.FillPath;
            package.nameHeader -= this.FillAndStrokePath;
            package.lastAddress -= this.ClipPath;
            package.logInitialized -= this.ApplySoftMask;
            package.idDisposed -= this.DrawImage;
            package.activeLock -= this.DrawImageMask;
            package.nextFont -= this.RenderForm;
            package.nameDisposed -= this.SetPattern;
            package.optionsHeader -= this.DrawText;
        }

        /// <summary>
        /// SaveState, RestoreState and UpdateState pass the state straight to BuildAspect,
        /// CheckVector and NavigateGroup on the device. The pattern branches below use the same
        /// BuildAspect and CheckVector pair to bracket their work.
        /// </summary>
        private void SaveState(PdfRenderingGraphicsState state)
        {
            this.renderingDevice.BuildAspect(state);
        }

        private void RestoreState(PdfRenderingGraphicsState state)
        {
            this.renderingDevice.CheckVector(state);
        }

        private void UpdateState(PdfRenderingGraphicsState state)
        {
            this.renderingDevice.NavigateGroup(state);
        }

        /// <summary>
        /// Draws nothing when the state has no stroke color space. A Pattern color space without a
        /// pattern object falls through to the plain FindPane stroke.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clip)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != null)
                {
                    if (state.StrokePattern.Shading != null)
                    {
                        // For a shading pattern, the stroke path is handed to InsertXmlFile, the
                        // shading is painted, ClipDepth is lowered by one, and the device state is
                        // restored, all between BuildAspect and CheckVector.
                        this.renderingDevice.BuildAspect(state);
                        this.renderingDevice.InsertXmlFile(path, state);
                        this.renderingDevice.PrintXmlFile(state.StrokePattern.Shading, state, false, true);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.renderingDevice.CheckVector(state);
                    }
                    else
                    {
                        // Tiling patterns take the same bracket, but AddStub draws the pattern
                        // with the page renderingMatrix instead of painting a shading.
                        this.renderingDevice.BuildAspect(state);
                        this.renderingDevice.InsertXmlFile(path, state);
                        this.renderingDevice.AddStub(path, state, renderingMatrix, true);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.renderingDevice.CheckVector(state);
                    }
                }
                else
                {
                    this.renderingDevice.FindPane(path, state, clip);
                }
            }
        }

        /// <summary>
        /// Works like StrokePath for fills. The path is passed to DisableComponent, the same device
        /// call ClipPath uses, before the shading or tiling pattern is drawn; a missing fill color
        /// space draws nothing.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokeOnClip)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != null)
                {
                    if (state.FillPattern.Shading != null)
                    {
                        this.renderingDevice.BuildAspect(state);
                        this.renderingDevice.DisableComponent(path, state, fillMode, strokeOnClip);
                        this.renderingDevice.PrintXmlFile(state.FillPattern.Shading, state, strokeOnClip, false);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.renderingDevice.CheckVector(state);
                    }
                    else
                    {
                        this.renderingDevice.BuildAspect(state);
                        this.renderingDevice.DisableComponent(path, state, fillMode, strokeOnClip);
                        this.renderingDevice.AddStub(path, state, renderingMatrix, strokeOnClip);
                        state.ClipDepth = state.ClipDepth - 1;
                        this.renderingDevice.CheckVector(state);
                    }
                }
                else
                {
                    this.renderingDevice.RebuildSolution(path, state, fillMode, strokeOnClip);
                }
            }
        }

        /// <summary>
        /// Fills first and then strokes, so the stroke lies on top. For a zero line width the miter
        /// limit is set to 0 only for the stroke and then restored, so the caller's state keeps its
        /// own value.
        /// </summary>
        private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokeOnClip)
        {
            this.FillPath(path, state, fillMode, strokeOnClip);
            double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }
            this.StrokePath(path, state, strokeOnClip);
            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }

        /// <summary>
        /// BuildAspect is called on the path before it is handed to the device, because every clip,
        /// including the form box and text clips, goes through here.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokeOnClip)
        {
            path.BuildAspect();
            this.renderingDevice.DisableComponent(path, state, fillMode, strokeOnClip);
        }

        /// <summary>
        /// The two flags passed here, true then false, differ from those used by the pattern fill
        /// and stroke branches.
        /// </summary>
        private void PaintShading(GraphicShading model, PdfRenderingGraphicsState state)
        {
            this.renderingDevice.PrintXmlFile(model, state, true, false);
        }

        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderingDevice.ClearBookmark(image, state);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderingDevice.OrderProcess(image, state);
        }

        /// <summary>
        /// Draws a form stream as a nested content stream. contentHistory holds the chain of forms
        /// being drawn, so a form that refers to itself, directly or through others, is skipped
        /// instead of recursing without end.
        /// </summary>
        private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState state, bool markContent, HashSet<PdfCosDictionary> contentHistory)
        {
            if (contentHistory.Contains(formStream)) return;
            bool added = contentHistory.Add(formStream);

            // The form's CTM is the caller's CTM multiplied by the form's own Matrix when present.
            // The caller's state is copied, not changed.
            PdfMatrix matrix = new PdfMatrix(state.CTM);
            PdfFormXObject formXObject = new PdfFormXObject(formStream);
            PdfMatrix formMatrix = formXObject.Matrix;
            if (formMatrix != null)
            {
                matrix.Multiply(formMatrix, false);
            }

            PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(state);
            newState.AddMemory = true;
            newState.CTM = matrix;
            newState.SearchDevice = PathSite.ClearVector(30598);

            PdfCosArray boxArray = formStream[PdfNames.BBox] as PdfCosArray;
            if (boxArray != null)
            {
                // The BBox decides whether anything is drawn. A box of exactly (32768, 32768,
                // -32768, -32768) skips the form, and a box with fewer than four values draws
                // nothing.
                double[] box = SolutionLayout.ClearVector(boxArray);
                if (box[0] == 0x8000 && box[1] == 0x8000 && box[2] == -0x8000 && box[3] == -0x8000) return;

                if (box.Length >= 4)
                {
                    ExtensibleGraphicPath boxPath = new GroupConverter(box);

                    // Outside optimized display mode, a non-normal blend mode or a soft mask
                    // transforms the box here with the form matrix.
                    if (state.BlendMode != PdfBlendMode.Normal || state.HideNode != null)
                    {
                        if (!this.displayModeOptimized)
                        {
                            BitmapSet.IncreaseDevice(matrix, box);
                        }
                    }

                    PdfTransparencyGroup group = formXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (group != null)
                    {
                        // A group under normal blending without a soft mask transforms the box
                        // here instead, so the box is transformed at most once.
                        if (state.BlendMode == PdfBlendMode.Normal && state.HideNode == null && !this.displayModeOptimized)
                        {
                            BitmapSet.IncreaseDevice(matrix, box);
                        }
                        // BeginTransparencyGroup gets the box as it stands after the transforms
                        // above, plus the new state. The group is closed after RestoreState, using
                        // the caller's state.
                        this.BeginTransparencyGroup(box, newState, group);
                    }

                    // The save comes after the group begins, and CTM is read back from the new
                    // state after it, so the code below uses the value the save leaves.
                    this.SaveState(newState);
                    matrix = newState.CTM;

                    // The form's content is clipped to its BBox with the even-odd rule before
                    // parsing.
                    this.ClipPath(boxPath, newState, PdfFillMode.EvenOdd, false);

                    // The nested package takes the new state plus the shared fields stored by the
                    // entry points. It is registered in renderContexts, so cancellation reaches it
                    // too.
                    ToolboxEventArgs package = new ToolboxEventArgs(newState, this.globalCache, this.pageNumber, this.renderingErrors, this.tileStorageArray, this.renderingGraphicPath, this.layerRenderTarget, this.ocConfigurationDictionary, this.parallelRendering, this.renderingThreadCount);
                    package.ChangeSolution = this.handling;
                    package.handlerPosition = this.fontSubstitution;
                    package.Context = new PdfFormXObject(formStream);
                    package.UpdateBookmark = this.imageDecodeContext;

                    this.renderContexts.Add(package);
                    this.AttachHandlers(package);
                    try
                    {
                        package.ParseContent(formStream.DecodedStream, true, false, contentHistory);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Only invalid content is caught here, and it is rethrown under either
                        // throwing mode. Other exceptions leave the method before the handlers are
                        // detached and the state restored.
                        if (this.handling == PdfRenderingErrorHandling.ThrowExceptionOnInvalidContent || this.handling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }

                    package.HandleEndParsing();
                    this.DetachHandlers(package);
                    this.renderContexts.Remove(package);
                    this.RestoreState(newState);
                    if (group != null)
                    {
                        this.EndTransparencyGroup(state, group);
                    }
                }
            }

            // The form is removed from the history on the way out, so the same form can still be
            // drawn again at other places that do not nest inside it.
            if (added) contentHistory.Remove(formStream);
        }

        /// <summary>
        /// Draws the soft-mask group, if the state has one, through the device, then always
        /// finishes with ExtractFile. States without a mask get only the ExtractFile call.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.HideNode != null)
            {
                double[] box = SolutionLayout.ClearVector(state.HideNode.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                // The mask's matrix is the current CTM times the mask's own Matrix. This local
                // shadows the page-level field used just below.
                PdfMatrix renderingMatrix = new PdfMatrix(state.CTM);
                PdfMatrix savedCTM = state.CTM;
                if (state.HideNode.Mask.Matrix != null)
                {
                    renderingMatrix.Multiply(state.HideNode.Mask.Matrix, false);
                }
                // Outside optimized mode the mask box is transformed by the mask matrix and then
                // by the page renderingMatrix. In optimized mode the CTM is instead swapped for
                // the mask matrix around UncheckEmulator and restored right after.
                if (!this.displayModeOptimized)
                {
                    BitmapSet.IncreaseDevice(renderingMatrix, box);
                    BitmapSet.IncreaseDevice(this.renderingMatrix, box);
                }
                else
                {
                    state.CTM = renderingMatrix;
                }

                this.renderingDevice.UncheckEmulator(box, state);
                state.CTM = savedCTM;

                // The mask is drawn with no soft mask of its own, a normal blend mode and full
                // opacity, so the state's current blending does not alter the mask contents.
                PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
                maskState.HideNode = null;

                maskState.BlendMode = PdfBlendMode.Normal;
                maskState.FillAlpha = 1;
                maskState.StrokeAlpha = 1;

                PdfGroupXObject maskGroup = state.HideNode.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is cleared only while the mask form is drawn and
                // put back afterward, so the mask object is left as it was found.
                state.HideNode.Mask.TransparencyGroup = null;
                this.RenderForm(state.HideNode.Mask.CosDictionary as PdfCosStream, maskState, false, new HashSet<PdfCosDictionary>());
                state.HideNode.Mask.TransparencyGroup = maskGroup;
                this.renderingDevice.DetachQueue(state);
            }
            this.renderingDevice.ExtractFile(state);
        }

        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.renderingDevice.CheckDomain(pattern, state);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            this.renderingDevice.ClearMenu(pattern);
        }

        /// <summary>
        /// Handles only PatternType 1, which is also the default when the key is missing; other
        /// pattern types leave the state unchanged. PaintType 1, also the default, builds a colored
        /// pattern and any other value an uncolored one.
        /// </summary>
        private void SetPattern(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool stroke, HashSet<PdfCosDictionary> history)
        {
            if ((int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern tilingPattern = null;
                int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }
                tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);

                GraphicPattern r = new GraphicPattern();
                // XStep and YStep default to 0 and the Matrix to identity when absent.
                r.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                r.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = pattern[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    matrix = SolutionLayout.ClearVector(matrixArray);
                }
                r.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                // The pattern's content is parsed with a fresh state whose CTM is only the pattern
                // matrix. The current page CTM is not folded in.
                PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
                patternState.CTM = new PdfMatrix(r.Matrix);

                PdfCosArray boundingBoxArray = pattern[PdfNames.BBox] as PdfCosArray;
                if (boundingBoxArray != null)
                {
                    double[] boundingBox = SolutionLayout.ClearVector(boundingBoxArray);
                    // The content is drawn only when the BBox has at least four values. It runs
                    // between BeginPattern and EndPattern with all layers enabled, and this
                    // package is not registered for cancellation.
                    if (boundingBox.Length >= 4)
                    {
                        r.Bbox = boundingBox;
                        this.BeginPattern(r, patternState);

                        ToolboxEventArgs package = new ToolboxEventArgs(patternState, this.globalCache, this.pageNumber, this.renderingErrors, this.tileStorageArray, this.renderingGraphicPath, PdfLayerRenderTarget.AllContent, this.ocConfigurationDictionary, this.parallelRendering, this.renderingThreadCount);
                        package.Context = tilingPattern.PatternContainer;
                        package.UpdateBookmark = this.imageDecodeContext;
                        package.ChangeSolution = this.handling;

                        this.AttachHandlers(package);
                        package.ParseContent((pattern as PdfCosStream).DecodedStream, true, true, history);
                        this.DetachHandlers(package);

                        this.EndPattern(r);
                    }
                }

                double[] components;
                PdfPatternColorSpace patternColorSpace;

                // The pattern is attached to the stroke or fill side even when its content was not
                // drawn. The current color components on that side are kept for the tint below.
                if (stroke)
                {
                    components = state.StrokeColor;
                    state.StrokePattern = r;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    components = state.FillColor;
                    state.FillPattern = r;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }

                // For PaintType 2, element 1 of the pattern color space array names the base
                // space. Three names, matched against PathSite strings, select the RGB, CMYK and
                // gray color spaces, and any other name leaves ArgbFill unset.
                if (paintType == 2)
                {
                    PdfColorSpace baseColorSpace = null;
                    PdfCosArray colorSpace = patternColorSpace.CosObject as PdfCosArray;
                    if (colorSpace != null)
                    {
                        if (colorSpace.Length > 1 && colorSpace[1] is PdfCosName)
                        {
                            string name = (colorSpace[1] as PdfCosName).Value;
                            if (name == PathSite.ClearVector(3009))
                            {
                                baseColorSpace = PdfRgbColorSpace.Instance;
                            }
                            else if (name == PathSite.ClearVector(3030))
                            {
                                baseColorSpace = PdfCmykColorSpace.Instance;
                            }
                            else if (name == PathSite.ClearVector(3053))
                            {
                                baseColorSpace = PdfGrayColorSpace.Instance;
                            }
                            if (baseColorSpace != null)
                            {
                                byte[] color = new byte[3];
                                baseColorSpace.ConvertToRgb(components, 0, color, 0);
                                // Packs an opaque ARGB value: RGB bytes (255, 128, 0) give
                                // 0xFF000000 + 0xFF0000 + 0x8000 + 0x00 = 0xFFFF8000.
                                r.ArgbFill = unchecked((int)0xff000000) + (color[0] << 16) + (color[1] << 8) + color[2];
                            }
                        }
                    }
                }
            }
        }

        private void DrawText(PdfRenderingGraphicsState state)
        {
            // Fonts whose resource type is versionPosition are drawn as glyph streams by
            // DrawType3Text. All others are built here as outlines in the shared path.
            if (state.CloseToolbox.OpenTreeNode.NavigateGroup.SelectEmulator == ResourceType.versionPosition)
            {
                this.DrawType3Text(state);
            }
            else
            {
                PdfMatrix translateMatrix = null;
                // InsertXmlFile is called on the shared path before any glyph outline is added to
                // it.
                this.renderingGraphicPath.InsertXmlFile();
                int startIndex = 0;
                // Each glyph's matrix is the text matrix from GenerateRegistry with its
                // translation replaced by that glyph's X and Y; glyphs without a VectorGlyph add
                // nothing.
                for (int i = 0; i < state.SearchMemory.Count; i++)
                {
                    translateMatrix = new PdfMatrix(state.GenerateRegistry);
                    translateMatrix.TX = state.SearchMemory[i].X;
                    translateMatrix.TY = state.SearchMemory[i].Y;
                    
                    if (state.SearchMemory[i].VectorGlyph != null)
                    {
                        for (int j = 0; j < state.SearchMemory[i].VectorGlyph.ClearVector.Count; j++)
                        {
                            renderingGraphicPath.AddStub(translateMatrix.TX, translateMatrix.TY);
                            // startIndex records where this outline's points begin, so
                            // NavigateGroup applies the glyph matrix only to the points just
                            // appended.
                            startIndex = renderingGraphicPath.PointsCount;
                            renderingGraphicPath.OrderMenuItem(state.SearchMemory[i].VectorGlyph.ClearVector[j]);
                            renderingGraphicPath.NavigateGroup(translateMatrix, startIndex);
                            renderingGraphicPath.BuildAspect();
                        }
                    }
                }

                renderingGraphicPath.OrderProcess();

                // A clip built up by earlier Clip-mode text is applied and cleared as soon as text
                // in any other mode is drawn.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.LoadSelection != null)
                    {
                        this.ClipPath(state.LoadSelection, state, PdfFillMode.EvenOdd, false);
                        state.LoadSelection = null;
                    }
                }

                // An empty path draws nothing. Modes not listed in the switch, such as invisible
                // text, also draw nothing.
                if (this.renderingGraphicPath.PointsCount > 0)
                {
                    switch (state.TextRenderingMode)
                    {
                        case PdfTextRenderingMode.Fill:
                            this.FillPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            break;
                        case PdfTextRenderingMode.Stroke:
                            this.StrokePath(this.renderingGraphicPath, state, true);
                            break;
                        case PdfTextRenderingMode.FillAndStroke:
                            this.FillPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            this.StrokePath(this.renderingGraphicPath, state, true);
                            break;
                        case PdfTextRenderingMode.FillAndClip:
                            this.FillPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            this.ClipPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            break;
                        case PdfTextRenderingMode.StrokeAndClip:
                            this.StrokePath(this.renderingGraphicPath, state, true);
                            this.ClipPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            break;
                        case PdfTextRenderingMode.FillStrokeAndClip:
                            this.FillPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            this.StrokePath(this.renderingGraphicPath, state, true);
                            this.ClipPath(this.renderingGraphicPath, state, PdfFillMode.EvenOdd, true);
                            break;
                        // Clip mode draws nothing and only adds the path to state.LoadSelection.
                        // The first call copies the path, because the shared path is reset on the
                        // next text draw.
                        case PdfTextRenderingMode.Clip:
                            if (state.LoadSelection != null)
                            {
                                state.LoadSelection.OrderMenuItem(this.renderingGraphicPath);
                            }
                            else
                            {
                                state.LoadSelection = new ExtensibleGraphicPath(this.renderingGraphicPath);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws each glyph by running its stream as a form with a synthetic BBox and the font's
        /// matrix.
        /// </summary>
        private void DrawType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix translateMatrix = null;
            ToolboxContext font = state.CloseToolbox.OpenTreeNode.NavigateGroup as ToolboxContext;

            // A font without its own Resources gets the page's Resources written into its font
            // dictionary, so the change persists on that dictionary after this call.
            if (state.FontDictionary[PdfNames.Resources] == null)
            {
                state.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            // Works on a copy whose stroke color and color space equal the fill ones, so glyph
            // streams that stroke use the text's fill color.
            PdfRenderingGraphicsState textRenderingState = new PdfRenderingGraphicsState(state);
            textRenderingState.StrokeColor = state.FillColor;
            textRenderingState.StrokeColorSpace = state.FillColorSpace;

            double[] glyphSize = new double[3];
            for (int i = 0; i < textRenderingState.SearchMemory.Count; i++)
            {
                translateMatrix = new PdfMatrix(textRenderingState.GenerateRegistry);
                translateMatrix.TX = textRenderingState.SearchMemory[i].X;
                translateMatrix.TY = textRenderingState.SearchMemory[i].Y;
                // The copy's CTM is reset to the caller's CTM and then multiplied by this glyph's
                // matrix on every pass, so glyph translations do not add up across the loop.
                textRenderingState.CTM.UpdateFrom(state.CTM);
                textRenderingState.CTM.Multiply(translateMatrix);

                PdfMatrix matrix = font.TestNetwork;
                // Glyphs for which CheckMethod returns no stream are skipped.
                PdfStream glyphStream = font.CheckMethod(textRenderingState.SearchMemory[i].GlyphIndex);
                if (glyphStream != null)
                {
                    textRenderingState.CloseToolbox.PublishStore(textRenderingState.SearchMemory[i].GlyphIndex, glyphSize);
                    // A zero third size entry becomes 10. The BBox is then plus or minus ten times
                    // that value, so 10 gives [-100 -100 100 100].
                    if (glyphSize[2] == 0) glyphSize[2] = 10;

                    // The glyph stream is rewound and its bytes are copied into a new standalone
                    // stream that carries the BBox, Matrix and Resources that RenderForm reads.
                    glyphStream.Position = 0;
                    byte[] content = new byte[glyphStream.Length];
                    int contentByteSize = glyphStream.Read(content, 0, content.Length);
                    PdfCosStream fontContentStream = new PdfCosStream();
                    fontContentStream.Stream = content;

                    PdfCosArray boxArray = new PdfCosArray();
                    boxArray.Add(new PdfCosNumber(-glyphSize[2] * 10));
                    boxArray.Add(new PdfCosNumber(-glyphSize[2] * 10));
                    boxArray.Add(new PdfCosNumber(glyphSize[2] * 10));
                    boxArray.Add(new PdfCosNumber(glyphSize[2] * 10));
                    fontContentStream[PdfNames.BBox] = boxArray;

                    PdfCosArray fontMatrixArray = new PdfCosArray();
                    fontMatrixArray.Add(new PdfCosNumber(matrix.M11));
                    fontMatrixArray.Add(new PdfCosNumber(matrix.M12));
                    fontMatrixArray.Add(new PdfCosNumber(matrix.M21));
                    fontMatrixArray.Add(new PdfCosNumber(matrix.M22));
                    fontMatrixArray.Add(new PdfCosNumber(matrix.TX));
                    fontMatrixArray.Add(new PdfCosNumber(matrix.TY));
                    fontContentStream[PdfNames.Matrix] = fontMatrixArray;

                    fontContentStream[PdfNames.Resources] = textRenderingState.FontDictionary[PdfNames.Resources];
                    // Each glyph gets a fresh history set, so only recursion within that glyph's
                    // own stream is detected.
                    this.RenderForm(fontContentStream, textRenderingState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        private void BeginTransparencyGroup(double[] box, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // The box is copied before it is transformed by the page renderingMatrix, so the
            // device receives both the untransformed box and its page-space copy.
            double[] transformedBox = new double[box.Length];
            Array.Copy(box, transformedBox, box.Length);
            BitmapSet.IncreaseDevice(this.renderingMatrix, transformedBox);
            this.renderingDevice.ReduceSymbol(box, transformedBox, state, group);
        }

        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.renderingDevice.UnregisterAddin(state, group);
        }
    }
}
