/*
 * Renders one PDF page onto a ToolbarAttribute target. DisposePartition builds the page matrix
 * from the crop box (or media box) and the page rotation, stores the target renderer and calls
 * RenderPage. RenderPage joins the page content, parses it with a PathAttribute whose events are
 * wired to this class's handlers, and then draws the visible annotations from their appearance
 * streams. Form XObjects, tiling patterns, soft masks and glyph procedures each start a nested
 * PathAttribute with the same handlers, and the activeForms stack keeps a stream from being
 * entered again while it is already being drawn. ViewMenuItem sets a cancel flag and stops every
 * parser listed in activeParsers.
 */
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
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Per-page rendering state: one instance serves one page index, and the event handlers below
    /// all read the fields that DisposePartition and RenderPage fill in before parsing starts.
    /// </summary>
    internal class PartitionInfo
    {
        /// <summary>
        /// Set once in RenderPage and passed to every nested PathAttribute, so forms and patterns
        /// parse with the same concurrency settings as the page content.
        /// </summary>
        private Boolean concurrentRendering;
        private Int32 renderThreadCount;
        /// <summary>
        /// A single buffer of 1024 × 1024 bytes per instance, handed to every parser this class
        /// creates, whether for the page, a form or a pattern.
        /// </summary>
        private Byte[] workBuffer;
        /// <summary>
        /// When true, RenderFormXObject and ApplySoftMask skip their WindowTree.ViewPage calls on
        /// bounding boxes, and ApplySoftMask gives the mask matrix to the renderer through
        /// state.CTM instead.
        /// </summary>
        private Boolean engineTransform;
        private PdfPage page;
        private Int32 pageIndex;
        private List<PdfRenderingError> renderingErrors;
        private PdfRenderingErrorHandling errorHandling;
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Assigned only in DisposePartition, just before RenderPage runs, and every handler
        /// dereferences it, so no parser events may fire before that assignment.
        /// </summary>
        private ToolbarAttribute renderer;
        private List<PathAttribute> activeParsers;
        private PdfImageDecoderContext imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Taken from settings.ConnectDomain and shared with every nested parser.
        /// </summary>
        private Dictionary<Int64, Object> resourceCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary layerConfiguration;
        private Boolean cancelled;
        /// <summary>
        /// Used as a stack: RenderFormXObject and SetTilingPattern push a stream before parsing it
        /// and pop the last entry in a finally block, and IsFormActive searches the stack by
        /// reference.
        /// </summary>
        private List<PdfCosStream> activeForms;

        /// <summary>
        /// The errors list is kept by reference, so GenericError entries added by RenderPage appear
        /// in the caller's list.
        /// </summary>
        internal PartitionInfo(PdfPage page, Int32 pageIndex, List<PdfRenderingError> renderingErrors)
        {
            this.page = page;
            this.activeParsers = new List<PathAttribute>();
            this.activeForms = new List<PdfCosStream>();
            this.cancelled = false;
            this.engineTransform = false;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.workBuffer = new System.Byte[1024 * 1024];
        }
        internal Int32 FindDockingPane { get { return this.pageIndex; } }
        /// <summary>
        /// Entry point for drawing the page. width and height are passed on to RenderPage
        /// unchanged.
        /// </summary>
        internal void DisposePartition(PdfTileRenderer tileRenderer, ToolbarAttribute targetRenderer, Double width,
            Double height, PdfRendererSettings settings, Dictionary<String, String> options)
        {
            // The crop box is preferred; the media box is used only when the page has no crop box.
            PdfStandardRectangle pageBox = this.page.CropBox;
            if (pageBox == null)
            {
                pageBox = this.page.MediaBox;
            }
            // The rectangle is rebuilt as a new instance from the BoundingBox corners, so the
            // matrix and later code work on that copy rather than on the page's own box object.
            BoundingBox bounds = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
            pageBox = new PdfStandardRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            this.pageMatrix = new PdfMatrix();
            Double scaleX = 1;
            Double scaleY = 1;
            // The default page matrix combines a translation by (-LLX, -URY), a scale of (1, -1)
            // and the page rotation. With a box of (0, 0, 612, 792) the translation is (0, -792).
            this.pageMatrix.Translate(-pageBox.LLX, -pageBox.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
            // Either of the two option keys switches to the engine path. RenderPage later
            // recomputes engineTransform from the first key alone.
            if (options.ContainsKey(ProcessFactory.SortVector(3463)) || options.ContainsKey(ProcessFactory.SortVector(30219)))
            {
                this.engineTransform = true;
                if (settings.RenderingSurface != null)
                {
                    // Keeps the surface's width and height but moves its origin to (0, 0).
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width,
                        settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (tileRenderer != null)
                {
                    // The tile renderer's matrix replaces the one built above entirely, rotation
                    // included.
                    this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY,
                        this.page.Rotation);
                }
            }
            // A cancel that arrives before this point skips rendering, and in that case no
            // renderer is stored.
            if (this.cancelled == false)
            {
                this.renderer = targetRenderer;
                this.RenderPage(targetRenderer, width, height, settings, options);
            }
        }
        /// <summary>
        /// Cancels rendering. RenderPage checks the flag between content streams and between
        /// annotations, and each parser that is running gets Stop.
        /// </summary>
        internal void ViewMenuItem()
        {
            this.cancelled = true;
            for (Int32 i = 0; i < this.activeParsers.Count; i++)
            {
                this.activeParsers[i].Stop();
            }
        }
        /// <summary>
        /// Parses the page content first and then draws the annotations. Exceptions are filtered by
        /// settings.ErrorHandling in the catch blocks at the end.
        /// </summary>
        private void RenderPage(ToolbarAttribute targetRenderer, Double width, Double height,
            PdfRendererSettings settings, Dictionary<String, String> options)
        {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.layerConfiguration = settings.OpenStream;
            this.fontSubstitution = settings.FontSubstitution;
            this.resourceCache = settings.ConnectDomain;
            // From here on engineTransform follows only the first option key, even when
            // DisposePartition set it from the second.
            this.engineTransform = options.ContainsKey(ProcessFactory.SortVector(3463));
            this.errorHandling = settings.ErrorHandling;
            PdfStandardRectangle pageBox = this.page.CropBox;
            if (pageBox == null)
            {
                pageBox = this.page.MediaBox;
            }
            // One decoder context is built from the option flags and shared with the page parser
            // and with every form and pattern parser.
            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = options.ContainsKey(ProcessFactory.SortVector(30244));
            this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(ProcessFactory.SortVector(3463));
            this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(ProcessFactory.SortVector(30277));
            this.imageDecoderContext.DecodeToBgra = options.ContainsKey(ProcessFactory.SortVector(30314));
            this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(ProcessFactory.SortVector(30339));
            this.imageDecoderContext.Force32BitImages = options.ContainsKey(ProcessFactory.SortVector(30378));
            // Contents can be an array of streams or a single stream; entries in the array that
            // are not streams are skipped.
            PdfCosArray contentsArray = this.page.CosDictionary[(PdfCosName)PdfNames.Contents] as PdfCosArray;
            PdfStream contentStream = null;
            if (contentsArray != null)
            {
                contentStream = new PdfBlockStream();
                // Bytes 113 and 10 are ASCII 'q' and a line feed, and 81 below is 'Q', so the
                // joined streams are wrapped in one PDF save/restore pair.
                contentStream.WriteByte(113);
                contentStream.WriteByte(10);
                for (Int32 i = 0; i < contentsArray.Length; i++)
                {
                    if (this.cancelled)
                    {
                        return;
                    }
                    PdfCosStream cosStream = contentsArray[i] as PdfCosStream;
                    if (cosStream != null)
                    {
                        cosStream.DecodedStream.WriteTo(contentStream);
                        // The space between streams keeps tokens from running together: a stream
                        // ending in "1" followed by one starting with "0" would otherwise read as
                        // "10".
                        contentStream.WriteByte(32);
                    }
                }
                contentStream.WriteByte(81);
                contentStream.WriteByte(10);
                PdfPageRenderer.NavigateAssembly(contentStream, pageBox);
            } else
            {
                PdfCosStream singleStream = this.page.CosDictionary[(PdfCosName)PdfNames.Contents] as PdfCosStream;
                if (singleStream != null)
                {
                    contentStream = singleStream.DecodedStream;
                    // The line feed is appended to the decoded stream object itself rather than to
                    // a copy.
                    contentStream.WriteByte(10);
                    PdfPageRenderer.NavigateAssembly(contentStream, pageBox);
                }
            }
            // Checked again because the array loop returns early on cancel, and no parsing should
            // start after it.
            if (this.cancelled)
            {
                return;
            }
            // Concurrency is enabled for viewer contexts, for any positive thread count, or when
            // the target renderer is a FileConverter.
            this.concurrentRendering = (settings.IsViewerContext || settings.RenderThreadCount > 0 || targetRenderer is FileConverter);
            this.renderThreadCount = settings.RenderThreadCount;
            // A thread count of 0 becomes 1; other values, negatives included, pass through
            // unchanged.
            if (this.renderThreadCount == 0)
            {
                this.renderThreadCount = 1;
            }
            try
            {
                PathAttribute parser = new PathAttribute(this.resourceCache, this.pageIndex, this.renderingErrors, this.workBuffer, settings.LayerRenderTarget, settings.OpenStream, this.concurrentRendering, this.renderThreadCount);
                if (contentStream != null)
                {
                    // Writing the stream left its position at the end, so it is rewound before
                    // parsing.
                    contentStream.Position = 0;
                    parser.addressList = this.fontSubstitution;
                    parser.AttachControl = this.imageDecoderContext;
                    parser.Context = this.page;
                    parser.UpdateIcon = this.errorHandling;
                    // The parser is registered for cancellation and wired to the handlers only
                    // while ParseContent runs, then detached and unregistered in reverse order.
                    this.activeParsers.Add(parser);
                    this.AttachHandlers(parser);
                    parser.ParseContent(contentStream, true, true);
                    this.DetachHandlers(parser);
                    this.activeParsers.Remove(parser);
                }
                // The three content flags are saved, forced to true so that annotation appearances
                // draw text, images and graphics, and restored after the loop.
                Boolean renderText = settings.RenderText;
                Boolean renderImages = settings.RenderImages;
                Boolean renderGraphics = settings.RenderGraphics;
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                for (Int32 i = 0; i < this.page.Annotations.Count; i++)
                {
                    if (this.cancelled)
                    {
                        return;
                    }
                    Boolean isVisible = true;
                    // An annotation with an optional-content dictionary is drawn only if the page
                    // parser's SaveProcess accepts it for the current layer target; otherwise it
                    // is treated as visible.
                    PdfCosDictionary optionalContent = this.page.Annotations[i].CosDictionary[(PdfCosName)PdfNames.OC] as PdfCosDictionary;
                    if (optionalContent != null)
                    {
                        isVisible = parser.SaveProcess(optionalContent, settings.LayerRenderTarget);
                    }
                    if (isVisible == true)
                    {
                        // Form-field widgets are skipped when they are hidden or when
                        // RenderFormFields is off; every other annotation is skipped when
                        // RenderAnnotations is off or when it is Hidden or Invisible.
                        if (this.page.Annotations[i].Type == PdfAnnotationType.FormField)
                        {
                            if ((this.page.Annotations[i] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                            {
                                continue;
                            } else if (settings.RenderFormFields == false)
                            {
                                continue;
                            }
                        } else if (settings.RenderAnnotations == false || this.page.Annotations[i].Hidden || this.page.Annotations[i].Invisible)
                        {
                            continue;
                        }
                        this.RenderAnnotation(this.page.Annotations[i]);
                    }
                }
                settings.RenderText = renderText;
                settings.RenderImages = renderImages;
                settings.RenderGraphics = renderGraphics;
            }
            catch (PdfInvalidPageContentException ex)
            {
                // Invalid page content is rethrown under Default and ThrowExceptionForAnyErrors;
                // under any other mode it ends rendering quietly, with nothing recorded.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (PdfInvalidDataException ex)
            {
                // Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
                // dropped without an error entry.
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
                // Any other exception, when not rethrown, is recorded as a GenericError for this
                // page carrying the exception message.
                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.renderingErrors.Add(error);
            }
        }
        /// <summary>
        /// Draws one annotation by mapping its appearance stream's BBox onto its Rect and rendering
        /// the stream as a form XObject.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation)
        {
            PdfCosStream appearanceStream = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // Check widgets use the normal appearance that matches their checked state; other
                // annotations use NormalAppearance.
                PdfAnnotationAppearance appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null)
                {
                    appearanceStream = appearance.CosDictionary as PdfCosStream;
                }
            } else
            {
                if (annotation.NormalAppearance != null)
                {
                    appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }
            // Only annotations that are not check widgets and have a visual rectangle of positive
            // width and height get an appearance generated through CreateAppearance(true).
            if (appearanceStream == null && checkWidget == null && annotation.VisualRectangle != null)
            {
                PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                {
                    annotation.CreateAppearance(true);
                    if (annotation.NormalAppearance != null)
                    {
                        appearanceStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }
            if (appearanceStream != null)
            {
                // An annotation without a Rect array is not drawn. The corners are swapped where
                // needed so that left ≤ right and bottom ≤ top.
                PdfCosArray rect = annotation.CosDictionary[(PdfCosName)PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    Double left = rect.GetElementAsNumber(0);
                    Double bottom = rect.GetElementAsNumber(1);
                    Double right = rect.GetElementAsNumber(2);
                    Double top = rect.GetElementAsNumber(3);
                    if (right < left)
                    {
                        Double swap = right;
                        right = left;
                        left = swap;
                    }
                    if (top < bottom)
                    {
                        Double swap = top;
                        top = bottom;
                        bottom = swap;
                    }
                    Double rectWidth = right - left;
                    Double rectHeight = top - bottom;
                    PdfCosArray bboxArray = ((PdfCosDictionary)appearanceStream)[(PdfCosName)PdfNames.BBox] as PdfCosArray;
                    if (bboxArray != null)
                    {
                        // A zero width or height, or a side of 65535 or more, skips the
                        // annotation.
                        if (rectWidth != 0 && rectHeight != 0)
                        {
                            if (rectWidth < 65535 && rectHeight < 65535)
                            {
                                Double[] bbox = new Double[4];
                                bbox[0] = bboxArray.GetElementAsNumber(0);
                                bbox[1] = bboxArray.GetElementAsNumber(1);
                                bbox[2] = bboxArray.GetElementAsNumber(2);
                                bbox[3] = bboxArray.GetElementAsNumber(3);
                                // The BBox is normalised the same way as the Rect.
                                if (bbox[2] < bbox[0])
                                {
                                    Double swap = bbox[2];
                                    bbox[2] = bbox[0];
                                    bbox[0] = swap;
                                }
                                if (bbox[3] < bbox[1])
                                {
                                    Double swap = bbox[3];
                                    bbox[3] = bbox[1];
                                    bbox[1] = swap;
                                }
                                PdfCosArray matrixArray = ((PdfCosDictionary)appearanceStream)[(PdfCosName)PdfNames.Matrix] as PdfCosArray;
                                PdfMatrix appearanceMatrix;
                                if (matrixArray != null)
                                {
                                    // A missing Matrix entry falls back to a new PdfMatrix().
                                    appearanceMatrix = WindowTree.TestDevice(matrixArray);
                                } else
                                {
                                    appearanceMatrix = new PdfMatrix();
                                }
                                WindowTree.ViewPage(appearanceMatrix, bbox);
                                // The scale and offset read the bbox after WindowTree.ViewPage has
                                // had it together with the appearance matrix. For a Rect of (100,
                                // 200, 300, 250) and a bbox of (0, 0, 100, 25): scaleX = 200 / 100
                                // = 2, scaleY = 50 / 25 = 2, offsetX = 100 and offsetY = 200. A
                                // bbox of zero width or height gives a scale of 0 instead of
                                // dividing by zero.
                                Double scaleX = bbox[2] == bbox[0] ? 0 : rectWidth / (bbox[2] - bbox[0]);
                                Double scaleY = bbox[3] == bbox[1] ? 0 : rectHeight / (bbox[3] - bbox[1]);
                                Double offsetX = left - bbox[0] * scaleX;
                                Double offsetY = bottom - bbox[1] * scaleY;
                                // A fresh graphics state is used, so the appearance does not
                                // inherit the page's CTM or other state.
                                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                                state.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY);
                                this.RenderFormXObject(appearanceStream, state, false);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Wires every parser event to a handler on this instance; DetachHandlers must remove
        /// exactly the same set, or a parser keeps calling into this object.
        /// </summary>
        private void AttachHandlers(PathAttribute parser)
        {
            parser.managerToken += this.SaveGraphicsState;
            parser.versionEnabled += this.RestoreGraphicsState;
            parser.rootOutput += this.UpdateGraphicsState;
            parser.lastQuery += this.StrokePath;
            parser.uriCount += this.FillPath;
            parser.nextValues += this.FillStrokePath;
            parser.rootAddress += this.ClipPath;
            parser.nextLog += this.PaintShading;
            parser.activeHandler += this.ApplySoftMask;
            parser.uriHandle += this.DrawImage;
            parser.colorMap += this.DrawImageMask;
            parser.currentUrl += this.RenderFormXObject;
            parser.versionInitialized += this.SetTilingPattern;
            parser.cancelInitialized += this.RenderText;
        }
        private void DetachHandlers(PathAttribute parser)
        {
            parser.managerToken -= this.SaveGraphicsState;
            parser.versionEnabled -= this.RestoreGraphicsState;
            parser.rootOutput -= this.UpdateGraphicsState;
            parser.lastQuery -= this.StrokePath;
            parser.uriCount -= this.FillPath;
            parser.nextValues -= this.FillStrokePath;
            parser.rootAddress -= this.ClipPath;
            parser.nextLog -= this.PaintShading;
            parser.activeHandler -= this.ApplySoftMask;
            parser.uriHandle -= this.DrawImage;
            parser.colorMap -= this.DrawImageMask;
            parser.currentUrl -= this.RenderFormXObject;
            parser.versionInitialized -= this.SetTilingPattern;
            parser.cancelInitialized -= this.RenderText;
        }
        /// <summary>
        /// These three forward the parser's state events straight to the renderer. The pattern
        /// branches of StrokePath and FillPath call the same CheckNetwork and RebuildToolbar pair
        /// directly to bracket their own work.
        /// </summary>
        private void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            this.renderer.CheckNetwork(state);
        }
        private void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            this.renderer.RebuildToolbar(state);
        }
        private void UpdateGraphicsState(PdfRenderingGraphicsState state)
        {
            this.renderer.ConnectFile(state);
        }
        /// <summary>
        /// Nothing is drawn without a stroke color space. A Pattern color space with a pattern
        /// object takes the branch below; a Pattern space without one falls through to the plain
        /// NavigateAssembly call.
        /// </summary>
        private void StrokePath(GraphicPath path, PdfRenderingGraphicsState state, Boolean isText)
        {
            if (state.StrokeColorSpace != null)
            {
                if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.StrokePattern != null)
                    {
                        if (state.StrokePattern.Shading != null)
                        {
                            // Shading patterns are painted with FindBuilder and tiling patterns
                            // with ViewMenuItem and the page matrix, each between CheckNetwork and
                            // RebuildToolbar. ClipDepth is lowered by one before RebuildToolbar.
                            this.renderer.CheckNetwork(state);
                            this.renderer.ListLine(path, state);
                            this.renderer.FindBuilder(state.StrokePattern.Shading, state, false, true);
                            state.ClipDepth--;
                            this.renderer.RebuildToolbar(state);
                        } else
                        {
                            this.renderer.CheckNetwork(state);
                            this.renderer.ListLine(path, state);
                            // The stroke branch always passes true here, whereas FillPath passes
                            // its isText argument.
                            this.renderer.ViewMenuItem(path, state, this.pageMatrix, true);
                            state.ClipDepth--;
                            this.renderer.RebuildToolbar(state);
                        }
                        return;
                    }
                }
                this.renderer.NavigateAssembly(path, state, isText);
            }
        }
        /// <summary>
        /// Mirrors StrokePath for fills. In the pattern branch the path first goes to ConnectPage,
        /// the same renderer call ClipPath uses, and the pattern is then painted.
        /// </summary>
        private void FillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            Boolean isText)
        {
            if (state.FillColorSpace != null)
            {
                if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                {
                    if (state.FillPattern != null)
                    {
                        if (state.FillPattern.Shading != null)
                        {
                            this.renderer.CheckNetwork(state);
                            this.renderer.ConnectPage(path, state, fillMode, isText);
                            this.renderer.FindBuilder(state.FillPattern.Shading, state, isText, false);
                            state.ClipDepth--;
                            this.renderer.RebuildToolbar(state);
                        } else
                        {
                            this.renderer.CheckNetwork(state);
                            this.renderer.ConnectPage(path, state, fillMode, isText);
                            this.renderer.ViewMenuItem(path, state, this.pageMatrix, isText);
                            state.ClipDepth--;
                            this.renderer.RebuildToolbar(state);
                        }
                        return;
                    }
                }
                this.renderer.DisconnectDisk(path, state, fillMode, isText);
            }
        }
        /// <summary>
        /// Fills and then strokes the same path. When the line width is 0, the miter limit is set
        /// to 0 for the stroke only and then put back.
        /// </summary>
        private void FillStrokePath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            Boolean isText)
        {
            this.FillPath(path, state, fillMode, isText);
            Double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
            {
                state.MiterLimit = 0;
            }
            this.StrokePath(path, state, isText);
            if (state.LineWidth == 0)
            {
                state.MiterLimit = miterLimit;
            }
        }
        /// <summary>
        /// ConnectLine is applied to the path before ConnectPage, for page clips, form bounding
        /// boxes and text clips alike.
        /// </summary>
        private void ClipPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode,
            Boolean isText)
        {
            path.ConnectLine();
            this.renderer.ConnectPage(path, state, fillMode, isText);
        }
        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            this.renderer.FindBuilder(shading, state, true, false);
        }
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderer.ConnectLine(image, state);
        }
        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.renderer.JoinOptions(image, state);
        }
        /// <summary>
        /// Draws a form XObject (also used for annotation appearances, soft masks and glyph
        /// procedures) with its own nested parser, clipped to its BBox.
        /// </summary>
        private void RenderFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state,
            Boolean isText)
        {
            // A stream already on the activeForms stack is skipped, so a form that invokes itself,
            // directly or through other forms, stops at the second entry instead of recursing
            // without end.
            if (this.IsFormActive(formStream))
            {
                return;
            }
            // The form's CTM is a copy of the caller's CTM combined with the form's own Matrix, so
            // the caller's matrix is not changed.
            PdfMatrix formMatrix = new PdfMatrix(state.CTM);
            PdfFormXObject form = new PdfFormXObject(formStream);
            PdfMatrix matrix = form.Matrix;
            if (matrix != null)
            {
                formMatrix.Multiply(matrix, false);
            }
            PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
            formState.TestView = true;
            formState.CTM = formMatrix;
            formState.DisposeStream = ProcessFactory.SortVector(30411);
            // A form without a BBox array, or with fewer than four numbers in it, is not drawn at
            // all.
            PdfCosArray bboxArray = ((PdfCosDictionary)formStream)[(PdfCosName)PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                Double[] bbox = EmulatorDictionary.SortVector(bboxArray);
                // A BBox of exactly (32768, 32768, -32768, -32768) skips the form.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                {
                    return;
                }
                if (bbox.Length >= 4)
                {
                    // The clip path is built before the ViewPage calls below, and
                    // CreateRectanglePath copies the numbers into new arrays, so the clip keeps
                    // the form-space box whatever ViewPage does to bbox.
                    GraphicPath clipPath = this.CreateRectanglePath(bbox);
                    if (state.BlendMode != PdfBlendMode.Normal || state.DetachStream != null)
                    {
                        if (this.engineTransform == false)
                        {
                            WindowTree.ViewPage(formMatrix, bbox);
                        }
                    }
                    PdfTransparencyGroup transparencyGroup = form.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // When the blend mode is not Normal or a soft mask is active the bbox was
                        // already transformed above, so this check keeps it from being transformed twice.
                        if (state.BlendMode == PdfBlendMode.Normal && state.DetachStream == null && this.engineTransform == false)
                        {
                            WindowTree.ViewPage(formMatrix, bbox);
                        }
                        this.BeginTransparencyGroup(bbox, formState, transparencyGroup);
                    }
                    // The clip and the nested parse sit between SaveGraphicsState and
                    // RestoreGraphicsState on formState, so the clip ends with the form.
                    this.SaveGraphicsState(formState);
                    formMatrix = formState.CTM;
                    this.ClipPath(clipPath, formState, PdfFillMode.Winding, false);
                    // The nested parser gets formState and the same cache, error list, buffer,
                    // layer settings and concurrency as the page parser, plus the page's handlers,
                    // so drawing inside the form goes to the same renderer.
                    PathAttribute parser = new PathAttribute(formState, this.resourceCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.layerRenderTarget,
                        this.layerConfiguration, this.concurrentRendering, this.renderThreadCount);
                    parser.UpdateIcon = this.errorHandling;
                    parser.addressList = this.fontSubstitution;
                    parser.Context = new PdfFormXObject(formStream);
                    parser.AttachControl = this.imageDecoderContext;
                    this.activeParsers.Add(parser);
                    this.AttachHandlers(parser);
                    this.activeForms.Add(formStream);
                    try
                    {
                        // Invalid content inside a form is rethrown under Default and
                        // ThrowExceptionForAnyErrors; under any other mode parsing of that form
                        // stops and drawing continues with HandleEndParsing.
                        parser.ParseContent(formStream.DecodedStream, true, false);
                    } catch (PdfInvalidPageContentException ex)
                    {
                        if (this.errorHandling == PdfRenderingErrorHandling.Default || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    } finally
                    {
                        // Popping in finally keeps the activeForms stack balanced even when an
                        // exception leaves the form.
                        this.activeForms.RemoveAt(this.activeForms.Count - 1);
                    }
                    parser.HandleEndParsing();
                    this.DetachHandlers(parser);
                    this.activeParsers.Remove(parser);
                    this.RestoreGraphicsState(formState);
                    // The transparency group is ended after the graphics state is restored, using
                    // the caller's state rather than formState.
                    if (transparencyGroup != null)
                    {
                        this.EndTransparencyGroup(state, transparencyGroup);
                    }
                }
            }
        }
        /// <summary>
        /// Sets up a soft mask when the state has one and then always calls renderer.ResolveDialog.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState state)
        {
            if (state.DetachStream != null)
            {
                // The mask box comes from the mask form's BBox. Its matrix is the current CTM
                // combined with the mask's own Matrix, built on a copy so state.CTM stays intact.
                Double[] maskBox = EmulatorDictionary.SortVector(state.DetachStream.Mask.CosDictionary[(PdfCosName)PdfNames.BBox] as PdfCosArray);
                PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
                PdfMatrix originalMatrix = state.CTM;
                if (state.DetachStream.Mask.Matrix != null)
                {
                    maskMatrix.Multiply(state.DetachStream.Mask.Matrix, false);
                }
                // Without the engine transform the box goes through ViewPage with the mask matrix
                // and then the page matrix; with it, the renderer instead sees the mask matrix in
                // state.CTM, which is put back right after IncreasePackage.
                if (this.engineTransform == false)
                {
                    WindowTree.ViewPage(maskMatrix, maskBox);
                    WindowTree.ViewPage(this.pageMatrix, maskBox);
                } else
                {
                    state.CTM = maskMatrix;
                }
                this.renderer.IncreasePackage(maskBox, state);
                state.CTM = originalMatrix;
                // The mask content is drawn with a copy of the state that has no soft mask, a
                // Normal blend mode and full fill and stroke alpha.
                PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
                maskState.DetachStream = null;
                maskState.BlendMode = PdfBlendMode.Normal;
                maskState.FillAlpha = 1;
                maskState.StrokeAlpha = 1;
                // The mask's transparency group is cleared for the duration of RenderFormXObject
                // and restored afterwards.
                PdfGroupXObject maskGroup = state.DetachStream.Mask.TransparencyGroup;
                state.DetachStream.Mask.TransparencyGroup = null;
                this.RenderFormXObject(state.DetachStream.Mask.CosDictionary as PdfCosStream, maskState, false);
                state.DetachStream.Mask.TransparencyGroup = maskGroup;
                this.renderer.ShowDrive(state);
            }
            this.renderer.ResolveDialog(state);
        }
        /// <summary>
        /// Compares by reference, so two distinct stream objects with identical contents do not
        /// match.
        /// </summary>
        private Boolean IsFormActive(PdfCosStream stream)
        {
            for (Int32 i = 0; i < this.activeForms.Count; i++)
            {
                if (Object.ReferenceEquals(this.activeForms[i], stream))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Builds a closed rectangle from a bbox of at least four numbers. For (0, 0, 10, 20) the
        /// points are (0, 0), (10, 0), (10, 20) and (0, 20), followed by an item with command 6 and
        /// no points.
        /// </summary>
        private GraphicPath CreateRectanglePath(Double[] bbox)
        {
            GraphicPathItem moveTo = new GraphicPathItem();
            moveTo.ItemCommand = 1;
            moveTo.Points = new Double[] { bbox[0], bbox[1] };
            GraphicPath path = new GraphicPath(moveTo);
            GraphicPathItem lineToBottomRight = new GraphicPathItem();
            lineToBottomRight.ItemCommand = 2;
            lineToBottomRight.Points = new Double[] { bbox[2], bbox[1] };
            path.ConnectPage(lineToBottomRight);
            GraphicPathItem lineToTopRight = new GraphicPathItem();
            lineToTopRight.ItemCommand = 2;
            lineToTopRight.Points = new Double[] { bbox[2], bbox[3] };
            path.ConnectPage(lineToTopRight);
            GraphicPathItem lineToTopLeft = new GraphicPathItem();
            lineToTopLeft.ItemCommand = 2;
            lineToTopLeft.Points = new Double[] { bbox[0], bbox[3] };
            path.ConnectPage(lineToTopLeft);
            GraphicPathItem close = new GraphicPathItem();
            close.ItemCommand = 6;
            close.Points = new Double[0];
            path.ConnectPage(close);
            return path;
        }
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.renderer.FindDockingPane(pattern, state);
        }
        private void EndPattern(GraphicPattern pattern)
        {
            this.renderer.DisposePartition(pattern);
        }
        /// <summary>
        /// Handles only PatternType 1; a missing PatternType counts as 1, and other types leave the
        /// state unchanged.
        /// </summary>
        private void SetTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, Boolean isStroke)
        {
            Int32 patternType = (Int32)patternDictionary.GetKeyValueAsNumber((PdfCosName)PdfNames.PatternType, 1);
            if (patternType == 1)
            {
                PdfTilingPattern tilingPattern = null;
                // A missing PaintType counts as 1 and gives a colored tiling pattern; any other
                // value gives an uncolored one.
                Int32 paintType = (Int32)patternDictionary.GetKeyValueAsNumber((PdfCosName)PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                } else
                {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }
                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                GraphicPattern pattern = new GraphicPattern();
                // Missing XStep or YStep values become 0.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber((PdfCosName)PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber((PdfCosName)PdfNames.YStep, 0);
                // The pattern matrix defaults to the identity [1 0 0 1 0 0], and a Matrix array
                // with fewer than six numbers also keeps the identity.
                Double[] matrixValues = new Double[6] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = patternDictionary[(PdfCosName)PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null)
                {
                    Double[] values = EmulatorDictionary.SortVector(matrixArray);
                    if (values.Length >= 6)
                    {
                        matrixValues = values;
                    }
                }
                pattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4],
                    matrixValues[5]);
                // The pattern content is parsed with a CTM equal to the pattern matrix alone, not
                // combined with the current CTM.
                PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
                patternState.CTM = new PdfMatrix(pattern.Matrix);
                PdfCosArray bboxArray = patternDictionary[(PdfCosName)PdfNames.BBox] as PdfCosArray;
                if (bboxArray != null)
                {
                    Double[] bbox = EmulatorDictionary.SortVector(bboxArray);
                    PdfCosStream patternStream = patternDictionary as PdfCosStream;
                    // The content is recorded only when the BBox has at least four numbers and the
                    // stream is not already on the activeForms stack; otherwise the pattern is
                    // still assigned below, but without content.
                    if (bbox.Length >= 4 && this.IsFormActive(patternStream) == false)
                    {
                        pattern.Bbox = bbox;
                        this.BeginPattern(pattern, patternState);
                        // Pattern content is parsed with PdfLayerRenderTarget.AllContent instead
                        // of the page's layer target, and its drawing arrives between BeginPattern
                        // and EndPattern.
                        PathAttribute parser = new PathAttribute(patternState, this.resourceCache, this.pageIndex, this.renderingErrors, this.workBuffer, PdfLayerRenderTarget.AllContent,
                            this.layerConfiguration, this.concurrentRendering, this.renderThreadCount);
                        parser.Context = tilingPattern.PatternContainer;
                        parser.AttachControl = this.imageDecoderContext;
                        parser.UpdateIcon = this.errorHandling;
                        this.AttachHandlers(parser);
                        this.activeForms.Add(patternStream);
                        try
                        {
                            parser.ParseContent(patternStream.DecodedStream, true, true);
                        } finally
                        {
                            this.activeForms.RemoveAt(this.activeForms.Count - 1);
                        }
                        this.DetachHandlers(parser);
                        this.EndPattern(pattern);
                    }
                }
                Double[] color;
                PdfPatternColorSpace patternColorSpace;
                // The pattern and the color it is tinted with come from the stroke side or the
                // fill side depending on isStroke.
                if (isStroke)
                {
                    color = state.StrokeColor;
                    state.StrokePattern = pattern;
                    patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                } else
                {
                    color = state.FillColor;
                    state.FillPattern = pattern;
                    patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                }
                // For PaintType 2, a base color space named by the second element of the Pattern
                // array is compared against three names selecting RGB, CMYK or gray; any other
                // base leaves ArgbFill unset.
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
                                String baseName = ((PdfCosName)colorSpaceArray[1]).Value;
                                if (baseName == ProcessFactory.SortVector(2875))
                                {
                                    baseColorSpace = new PdfRgbColorSpace();
                                } else if (baseName == ProcessFactory.SortVector(2896))
                                {
                                    baseColorSpace = new PdfCmykColorSpace();
                                } else if (baseName == ProcessFactory.SortVector(2919))
                                {
                                    baseColorSpace = new PdfGrayColorSpace();
                                }
                                if (baseColorSpace != null)
                                {
                                    Byte[] rgb = new Byte[3];
                                    baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // Packs opaque ARGB: RGB (255, 128, 0) gives 0xFF000000 +
                                    // 0xFF0000 + 0x8000 + 0 = 0xFFFF8000, which is negative as an
                                    // Int32, hence unchecked.
                                    pattern.ArgbFill = unchecked((Int32)0xFF000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws one text run. Fonts matching ProjectEditor.currentLock go through RenderType3Text;
        /// otherwise the glyph outlines are merged into one path and painted by text rendering
        /// mode.
        /// </summary>
        private void RenderText(PdfRenderingGraphicsState state)
        {
            if (state.ConnectForm.UnregisterSymbol.ConnectFile.OpenLine == ProjectEditor.currentLock)
            {
                this.RenderType3Text(state);
            } else
            {
                PdfMatrix glyphMatrix = null;
                GraphicPath textPath = new GraphicPath();
                for (Int32 i = 0; i < state.FormatVector.Count; i++)
                {
                    // Each glyph uses the text matrix from state.OrderDatabase with its
                    // translation replaced by the glyph's own X and Y; glyphs without a
                    // VectorGlyph add nothing to the path.
                    glyphMatrix = new PdfMatrix(state.OrderDatabase);
                    glyphMatrix.TX = state.FormatVector[i].X;
                    glyphMatrix.TY = state.FormatVector[i].Y;
                    if (state.FormatVector[i].VectorGlyph != null)
                    {
                        for (Int32 j = 0; j < state.FormatVector[i].VectorGlyph.SortVector.Count; j++)
                        {
                            GraphicPath glyphPath = new GraphicPath(state.FormatVector[i].VectorGlyph.SortVector[j]);
                            glyphPath.BuildActivity(glyphMatrix);
                            glyphPath.FindBuilder(glyphMatrix.TX, glyphMatrix.TY);
                            glyphPath.ConnectLine();
                            textPath.DisconnectDisk(glyphPath);
                        }
                    }
                }
                textPath.ListLine();
                // A clip collected by earlier Clip-mode text is applied and cleared before the
                // next text that is not Clip mode is painted.
                if (state.TextRenderingMode != PdfTextRenderingMode.Clip)
                {
                    if (state.ProcessCondition != null)
                    {
                        this.ClipPath(state.ProcessCondition, state, PdfFillMode.Winding, false);
                        state.ProcessCondition = null;
                    }
                }
                // The modes that end in Clip apply the text path as a clip right after painting;
                // Clip itself paints nothing.
                switch (state.TextRenderingMode)
                {
                case PdfTextRenderingMode.Fill:
                    this.FillPath(textPath, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    this.StrokePath(textPath, state, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    this.FillPath(textPath, state, PdfFillMode.Winding, true);
                    this.StrokePath(textPath, state, true);
                    break;
                case PdfTextRenderingMode.FillClip:
                    this.FillPath(textPath, state, PdfFillMode.Winding, true);
                    this.ClipPath(textPath, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.StrokeClip:
                    this.StrokePath(textPath, state, true);
                    this.ClipPath(textPath, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    this.FillPath(textPath, state, PdfFillMode.Winding, true);
                    this.StrokePath(textPath, state, true);
                    this.ClipPath(textPath, state, PdfFillMode.Winding, true);
                    break;
                case PdfTextRenderingMode.Clip:
                    // Clip-mode text only collects its path into ProcessCondition, merging with
                    // any clip already pending, so consecutive clip-only runs form one clip.
                    if (state.ProcessCondition == null)
                    {
                        state.ProcessCondition = textPath;
                    } else
                    {
                        state.ProcessCondition.DisconnectDisk(textPath);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Draws each glyph of the font by wrapping its glyph program in a temporary form stream
        /// and sending it through RenderFormXObject with isText true.
        /// </summary>
        private void RenderType3Text(PdfRenderingGraphicsState state)
        {
            PdfMatrix glyphMatrix = null;
            ContextDictionary type3Font = state.ConnectForm.UnregisterSymbol.ConnectFile as ContextDictionary;
            // A font dictionary without Resources borrows the page's Resources; this changes the
            // font dictionary itself.
            if (state.FontDictionary[(PdfCosName)PdfNames.Resources] == null)
            {
                state.FontDictionary[(PdfCosName)PdfNames.Resources] = this.page.CosDictionary[(PdfCosName)PdfNames.Resources];
            }
            PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
            // Glyph programs run with the fill color copied into the stroke color and color space
            // as well.
            glyphState.StrokeColor = state.FillColor;
            glyphState.StrokeColorSpace = state.FillColorSpace;
            Double[] glyphMetrics = new Double[3];
            for (Int32 i = 0; i < glyphState.FormatVector.Count; i++)
            {
                glyphMatrix = new PdfMatrix(glyphState.OrderDatabase);
                glyphMatrix.TX = glyphState.FormatVector[i].X;
                glyphMatrix.TY = glyphState.FormatVector[i].Y;
                // Each glyph's CTM is reset to the caller's CTM and then combined with the glyph
                // matrix, so translations from earlier glyphs do not build up.
                glyphState.CTM.UpdateFrom(state.CTM);
                glyphState.CTM.Multiply(glyphMatrix);
                PdfMatrix fontMatrix = type3Font.ToggleDomain;
                PdfStream glyphStream = type3Font.ToggleToolbox(glyphState.FormatVector[i].GlyphIndex);
                if (glyphStream != null)
                {
                    glyphState.ConnectForm.FormatComponent(glyphState.FormatVector[i].GlyphIndex, glyphMetrics);
                    // A metric of 0 is replaced with 10.
                    if (glyphMetrics[2] == 0)
                    {
                        glyphMetrics[2] = 10;
                    }
                    glyphStream.Position = 0;
                    Byte[] glyphBytes = new Byte[glyphStream.Length];
                    Int32 bytesRead = glyphStream.Read(glyphBytes, 0, glyphBytes.Length);
                    PdfCosStream glyphCosStream = new PdfCosStream();
                    glyphCosStream.Stream = glyphBytes;
                    PdfCosArray bboxArray = new PdfCosArray();
                    // The synthetic BBox is ±10 × metric on both axes: a metric of 0 becomes 10
                    // and gives (-100, -100, 100, 100).
                    bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10));
                    ((PdfCosDictionary)glyphCosStream)[(PdfCosName)PdfNames.BBox] = bboxArray;
                    PdfCosArray matrixArray = new PdfCosArray();
                    // The form Matrix is the font's matrix, and the Resources come from the font
                    // dictionary.
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
                    matrixArray.Add(new PdfCosNumber(fontMatrix.TY));
                    ((PdfCosDictionary)glyphCosStream)[(PdfCosName)PdfNames.Matrix] = matrixArray;
                    ((PdfCosDictionary)glyphCosStream)[(PdfCosName)PdfNames.Resources] = glyphState.FontDictionary[(PdfCosName)PdfNames.Resources];
                    this.RenderFormXObject(glyphCosStream, glyphState, true);
                }
            }
        }
        /// <summary>
        /// Works on a copy of the bbox, so the caller's array stays as it was while the copy goes
        /// through ViewPage with the page matrix; the renderer receives both boxes.
        /// </summary>
        private void BeginTransparencyGroup(Double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            Double[] deviceBox = new Double[bbox.Length];
            Array.Copy(bbox, deviceBox, bbox.Length);
            WindowTree.ViewPage(this.pageMatrix, deviceBox);
            this.renderer.ConnectDomain(bbox, deviceBox, state, transparencyGroup);
        }
        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup; RenderFormXObject calls it only after
        /// the form's graphics state has been restored.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
        {
            this.renderer.OpenStream(state, transparencyGroup);
        }
    }
}
