/*
 * Draws a PDF page, or a single annotation, onto a RenderDevice by parsing content streams with
 * RenderingContentParser and forwarding its drawing events to the device. RenderPage or
 * RenderAnnotation first builds renderingMatrix and sets the device field. RenderPageContent or
 * RenderAnnotationContent then copies settings into fields that later callbacks and nested parsers
 * read. Form XObjects, tiling patterns, soft masks and Type 3 glyphs each start a nested parser
 * with the same handlers attached, sharing the work buffer and graphic path. Stop sets a flag
 * checked between steps and stops every parser registered in activeParsers.
 */
using System.IO;
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Core;
namespace MivaFen.Render.Uwp;
/// <summary>
/// Holds the state for one rendering ID. Most fields are overwritten by each RenderPageContent or
/// RenderAnnotationContent call and then read by the callbacks during parsing.
/// </summary>
internal class PageContentRenderer
{
    /// <summary>
    /// Scratch path that DrawText uses to collect glyph outlines. It is also handed to every nested
    /// form and pattern parser. It comes from the settings when they supply one and is cleared in
    /// the constructor.
    /// </summary>
    private ExtensibleGraphicPath graphicPath;
    /// <summary>
    /// Computed in RenderPageContent or RenderAnnotationContent and passed on to every nested
    /// parser this renderer creates.
    /// </summary>
    private bool concurrentRendering;
    private int threadCount;
    /// <summary>
    /// Shared by every parser this renderer creates, top-level and nested alike.
    /// </summary>
    private byte[] workBuffer;
    /// <summary>
    /// Chooses how boxes are prepared in DrawFormXObject and ApplySoftMask. When false, boxes are
    /// transformed here before they reach the device. When true, they go to the device in form
    /// space.
    /// </summary>
    private bool nextGenEngine;
    private PdfPage page;
    private int renderingId;
    /// <summary>
    /// The caller's list. Generic failures are appended as GenericError entries, tagged with
    /// renderingId.
    /// </summary>
    private List<PdfRenderingError> errors;
    private PdfRenderingErrorHandling errorHandling;
    /// <summary>
    /// Maps page space to device space. RenderPattern, ApplySoftMask and BeginTransparencyGroup use
    /// it after RenderPage or RenderAnnotation has built it.
    /// </summary>
    private PdfMatrix renderingMatrix;
    /// <summary>
    /// Stays null until RenderPage or RenderAnnotation assigns it. Every forwarding callback
    /// dereferences it.
    /// </summary>
    private RenderDevice device;
    /// <summary>
    /// The parsers currently parsing that Stop can reach. Pattern-cell parsers are never added.
    /// </summary>
    private List<RenderingContentParser> activeParsers;
    private PdfImageDecoderContext imageDecoderContext;
    private PdfFontSubstitution fontSubstitution;
    private Dictionary<long,object> globalCache;
    private PdfLayerRenderTarget layerRenderTarget;
    private PdfCosDictionary layerConfiguration;
    /// <summary>
    /// Once Stop sets this, nothing resets it, so later RenderPage calls on this instance draw
    /// nothing.
    /// </summary>
    private bool stopped;
    /// <summary>
    /// Only stores inputs and picks buffers. Nothing is drawn until RenderPage or RenderAnnotation
    /// is called.
    /// </summary>
    internal PageContentRenderer(PdfPage page, int renderingId, PdfRendererSettings settings, List<PdfRenderingError> errors)
    {
        this.page = page;
        activeParsers = new List<RenderingContentParser>();
        stopped = false;
        nextGenEngine = false;
        this.renderingId = renderingId;
        this.errors = errors;
        // Reuses the work buffer from the internal context when one is supplied. Otherwise a fresh
        // 1048576-byte array is allocated for this instance.
        if(settings.InternalContext.RenderListWorkbuffer != (byte[])null)
        {
            this.workBuffer = settings.InternalContext.RenderListWorkbuffer;
        }
        else
        {
            this.workBuffer = new byte[1048576];
        }

        // A supplied parsing path is cleared first, because it may still hold points from an
        // earlier use.
        if(settings.InternalContext.ParsingGraphicPath != (ExtensibleGraphicPath)null)
        {
            this.graphicPath = settings.InternalContext.ParsingGraphicPath;
            this.graphicPath.Clear();
        }
        else
        {
            this.graphicPath = new ExtensibleGraphicPath();
        }
    }

    /// <summary>
    /// Gets rendering operation unique ID.
    /// </summary>
    /// <value>The rendering operation unique ID.</value>
    internal int RenderingId
    {
        get
        {
            return renderingId;
        }
    }

    /// <summary>
    /// Sets up the page-to-device matrix and renders the page unless Stop has already
    /// stopped this renderer.
    /// </summary>
    internal void RenderPage(PdfTileRenderer tileRenderer, RenderDevice device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
    {
        // The crop box is used when present, otherwise the media box.
        PdfStandardRectangle pageBox = this.page.CropBox;
        if(pageBox == (PdfStandardRectangle)null)
        {
            pageBox = this.page.MediaBox;
        }

        // The rectangle is rebuilt from a BoundingBox's corners, so pageBox below uses the corners
        // BoundingBox reports rather than the raw box values.
        BoundingBox boundingBox = new BoundingBox(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY);
        pageBox = new PdfStandardRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
        renderingMatrix = new PdfMatrix();
        double scaleX = 1.0;
        double scaleY = 1.0;
        // The matrix is built, in this call order, from a translation by the negated left and top
        // edges, a y scale of -1 and the page rotation. Both scale factors stay 1.
        renderingMatrix.Translate(0.0 - pageBox.LLX, 0.0 - pageBox.URY);
        renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
        renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
        // Either option key turns on the next-gen engine here, and RenderPageContent sets
        // nextGenEngine again from the same two keys.
        if(options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
        {
            this.nextGenEngine = true;
            // The surface bounds are moved to start at (0, 0) while keeping their current width
            // and height.
            if(settings.RenderingSurface != (PdfRenderingSurface)null)
            {
                settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
            }

            // With a tile renderer, the tile renderer's matrix for the same box and rotation
            // replaces the one built above.
            if(tileRenderer != (PdfTileRenderer)null)
            {
                renderingMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, this.page.Rotation);
            }
        }

        // If Stop ran first, the device is not stored and nothing is drawn.
        if(!stopped)
        {
            this.device = device;
            RenderPageContent(device, width, height, settings, options);
        }
    }

    /// <summary>
    /// Draws one annotation's appearance. The matrix here depends only on the annotation
    /// rectangle's height and the page rotation, not on the page box. appearanceState is passed
    /// through to DrawAnnotationAppearance.
    /// </summary>
    internal void RenderAnnotation(PdfAnnotation annotation, RenderDevice device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
    {
        this.device = device;
        PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
        // Without a Rect array nothing is drawn, and renderingMatrix keeps any earlier value.
        if(rect != (PdfCosArray)null)
        {
            double rectHeight = 0.0;
            // The height is the absolute difference of the second and fourth entries, so reversed
            // y corners give the same value. With fewer than four entries it stays 0. Example:
            // Rect [10 20 210 120] gives 100.
            if(rect.Length > 3)
            {
                rectHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));
            }

            renderingMatrix = new PdfMatrix();
            double scaleX = 1.0;
            double scaleY = 1.0;
            // Built like the matrix in RenderPage, but with no x shift and the rect height in
            // place of the page's top edge.
            renderingMatrix.Translate(0.0, 0.0 - rectHeight);
            renderingMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, 0.0 - scaleY), true);
            renderingMatrix.Multiply(PdfMatrix.RotatedMatrix(this.page.Rotation), true);
            // Unlike RenderPage, no tile-renderer matrix is consulted here.
            if(options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental"))
            {
                this.nextGenEngine = true;
                if(settings.RenderingSurface != (PdfRenderingSurface)null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
            }

            RenderAnnotationContent(annotation, device, width, height, settings, options, appearanceState);
        }
    }

    /// <summary>
    /// May be called while rendering runs. The flag ends the loops in the two content methods, and
    /// each parser currently in activeParsers is told to stop.
    /// </summary>
    internal void Stop()
    {
        stopped = true;
        int i = 0;
        for(; i < activeParsers.Count; i++)
        {
            activeParsers[i].Stop();
        }
    }

    /// <summary>
    /// Joins the page content, parses it on one top-level parser and then draws the visible
    /// annotations over it. Exceptions are rethrown or recorded according to
    /// settings.ErrorHandling.
    /// </summary>
    private void RenderPageContent(RenderDevice device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options)
    {
        layerRenderTarget = settings.LayerRenderTarget;
        layerConfiguration = settings.OptionalContentProperties;
        fontSubstitution = settings.FontSubstitution;
        globalCache = settings.GlobalCache;
        this.nextGenEngine = options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental");
        errorHandling = settings.ErrorHandling;
        PdfStandardRectangle pageBox = page.CropBox;
        if(pageBox == (PdfStandardRectangle)null)
        {
            pageBox = page.MediaBox;
        }

        // A fresh decoder context is built for every render. Each flag is on only when its option
        // key is present, whatever the key's value is.
        imageDecoderContext = new PdfImageDecoderContext();
        imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
        imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
        imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
        imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
        imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
        imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");
        // Contents may be an array of streams or a single stream. Any other form leaves
        // contentStream null, so only annotations are drawn.
        PdfCosArray contentsArray = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
        PdfStream contentStream = null;
        if(contentsArray != (PdfCosArray)null)
        {
            // The parts are joined into one new stream. A byte pair is written before the parts, a
            // separator byte after each part, and a closing byte pair at the end.
            contentStream = new PdfBlockStream();
            contentStream.WriteByte(113);
            contentStream.WriteByte(10);
            for(int i = 0; i < contentsArray.Length; i++)
            {
                // The stop flag set by Stop is checked between parts so a cancelled render
                // returns quickly.
                if(stopped)
                {
                    return;
                }

                // Array entries that are not streams are skipped without recording an error.
                PdfCosStream contentPart = contentsArray[i] as PdfCosStream;
                if(contentPart != (PdfCosStream)null)
                {
                    contentPart.DecodedStream.WriteTo(contentStream);
                    contentStream.WriteByte(32);
                }
            }

            contentStream.WriteByte(81);
            contentStream.WriteByte(10);
            // The watermark is added after the closing bytes, using the crop or media box.
            PdfPageRenderer.AddWatermark(contentStream, pageBox);
        }
        else
        {
            PdfCosStream singleContent = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
            if(singleContent != (PdfCosStream)null)
            {
                contentStream = new PdfBlockStream();
                singleContent.DecodedStream.WriteTo(contentStream);
                // The trailing byte is appended to a copy of the single stream's decoded data.
                contentStream.WriteByte(10);
                PdfPageRenderer.AddWatermark(contentStream, pageBox);
            }
        }

        // Checked again after joining, before any parser is built.
        if(stopped)
        {
            return;
        }

        // Parsing is concurrent in a viewer context, when an explicit thread count is given, or
        // when the device is a RenderNodeListBuilder.
        this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || device is RenderNodeListBuilder;
        this.threadCount = settings.RenderThreadCount;
        // A thread count of 0 becomes 1. Other values, including negative ones, are kept as given.
        if(this.threadCount == 0)
        {
            this.threadCount = 1;
        }

        try
        {
            // The top-level parser gets the settings' RenderingGraphicPath, while nested parsers
            // get this.graphicPath.
            RenderingContentParser parser = new RenderingContentParser(globalCache, renderingId, errors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OptionalContentProperties, this.concurrentRendering, this.threadCount);
            if(contentStream != (PdfStream)null)
            {
                // Rewinds the joined stream, whose position is at the end after writing.
                contentStream.Position = 0L;
                parser.fontSubstitution = fontSubstitution;
                parser.ImageDecoderContext = imageDecoderContext;
                parser.Context = page;
                parser.ErrorHandling = errorHandling;
                // While parsing, the parser stays in activeParsers so Stop can stop it.
                // Handlers are attached only for this parse and detached afterwards.
                activeParsers.Add(parser);
                AttachHandlers(parser);
                // A fresh visited set starts cycle tracking for forms reached from the page
                // content.
                parser.ParseContent(contentStream, true, true, new HashSet<PdfCosDictionary>());
                DetachHandlers(parser);
                activeParsers.Remove(parser);
            }

            bool renderText = settings.RenderText;
            bool renderImages = settings.RenderImages;
            bool renderGraphics = settings.RenderGraphics;
            // The render-text, render-images and render-graphics switches are forced on while
            // appearance streams are drawn, so annotations appear in full whatever the page
            // settings are. The saved values are put back after the loop, also when it stops
            // early or an annotation fails.
            settings.RenderText = true;
            settings.RenderImages = true;
            settings.RenderGraphics = true;
            try
            {
                // Annotations are drawn only when the internal context has no Data object.
                if(settings.InternalContext.Data == null)
                {
                    bool visible;
                    // The count is read through the Collection base type on every pass, so it
                    // reflects the list as it stands at each step.
                    for(int j = 0; j < ((global::System.Collections.ObjectModel.Collection<PdfAnnotation>)(object)page.Annotations).Count; j++)
                    {
                        if(stopped)
                        {
                            return;
                        }

                        visible = true;
                        // An annotation's OC entry is tested by the same parser that drew the
                        // page, against the same layer target.
                        PdfCosDictionary optionalContent = page.Annotations[j].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if(optionalContent != (PdfCosDictionary)null)
                        {
                            visible = parser.IsOptionalContentVisible(optionalContent, settings.LayerRenderTarget);
                        }

                        if(!visible)
                        {
                            continue;
                        }

                        // Widgets follow their own Visibility and RenderFormFields. Other
                        // annotations follow RenderAnnotations and their Hidden and Invisible
                        // flags, so those two flags are not checked for widgets.
                        if(page.Annotations[j].Type == PdfAnnotationType.Widget)
                        {
                            if((page.Annotations[j] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden || !settings.RenderFormFields)
                            {
                                continue;
                            }
                        }
                        else if(!settings.RenderAnnotations || page.Annotations[j].Hidden || page.Annotations[j].Invisible)
                        {
                            continue;
                        }

                        // -1 makes DrawAnnotationAppearance use the widget's own checked state and
                        // place the appearance at its page position.
                        DrawAnnotationAppearance(page.Annotations[j], -1);
                    }
                }
            }
            finally
            {
                settings.RenderText = renderText;
                settings.RenderImages = renderImages;
                settings.RenderGraphics = renderGraphics;
                // This sits in the annotation loop's finally block. It runs after a stop or a
                // failing annotation, but not when page parsing itself throws.
                device.CompleteParsing();
            }
        }
        catch(PdfInvalidPageContentException)
        {
            // Invalid page content is rethrown under both throw modes. Otherwise it is swallowed
            // without adding an entry to errors.
            if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                throw;
            }
        }
        catch(PdfInvalidDataException)
        {
            // Invalid data is rethrown only under ThrowExceptionForAnyErrors and is otherwise
            // dropped without an entry.
            if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                throw;
            }
        }
        catch(Exception ex)
        {
            // Any other exception is recorded as a GenericError entry carrying the message, unless
            // every error must throw.
            if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                throw;
            }

            PdfRenderingError item = new PdfRenderingError(renderingId, PdfRenderingErrorType.GenericError, ex.Message);
            errors.Add(item);
        }
    }

    /// <summary>
    /// Does the same setup as RenderPageContent but skips page content. It draws only the given
    /// annotation's appearance, passing appearanceState through.
    /// </summary>
    internal void RenderAnnotationContent(PdfAnnotation annotation, RenderDevice device, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options, int appearanceState)
    {
        layerRenderTarget = settings.LayerRenderTarget;
        layerConfiguration = settings.OptionalContentProperties;
        fontSubstitution = settings.FontSubstitution;
        globalCache = settings.GlobalCache;
        this.nextGenEngine = options.ContainsKey("Quadrifoglio") || options.ContainsKey("Experimental");
        errorHandling = settings.ErrorHandling;
        imageDecoderContext = new PdfImageDecoderContext();
        imageDecoderContext.DecodeForRendering = options.ContainsKey("FastJpegHandling");
        imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey("Quadrifoglio");
        imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey("NativeQuadrifoglio");
        imageDecoderContext.DecodeToBgra = options.ContainsKey("DecodeToBgra");
        imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey("AlignStrideTo4Bytes");
        imageDecoderContext.Force32BitImages = options.ContainsKey("Force32BitImages");
        // The stop check comes after setup, so the fields are updated even when nothing is drawn.
        if(stopped)
        {
            return;
        }

        this.concurrentRendering = settings.IsViewerContext || settings.RenderThreadCount > 0 || device is RenderNodeListBuilder;
        this.threadCount = settings.RenderThreadCount;
        if(this.threadCount == 0)
        {
            this.threadCount = 1;
        }

        try
        {
            new RenderingContentParser(globalCache, this.renderingId, errors, this.workBuffer, settings.InternalContext.RenderingGraphicPath, settings.LayerRenderTarget, settings.OptionalContentProperties, this.concurrentRendering, this.threadCount);
            // Any nested parsing happens inside DrawFormXObject, which this call reaches for the
            // appearance stream.
            DrawAnnotationAppearance(annotation, appearanceState);
            device.CompleteParsing();
        }
        catch(PdfInvalidPageContentException)
        {
            // Invalid page content is swallowed only when ErrorHandling is neither 0 nor
            // ThrowExceptionForAnyErrors. In those two cases it is rethrown.
            if(settings.ErrorHandling != 0 && settings.ErrorHandling != PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                return;
            }

            throw;
        }
        catch(PdfInvalidDataException)
        {
            if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                throw;
            }
        }
        catch(Exception ex)
        {
            if(settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
            {
                throw;
            }

            PdfRenderingError item = new PdfRenderingError(this.renderingId, PdfRenderingErrorType.GenericError, ex.Message);
            errors.Add(item);
        }
    }

    /// <summary>
    /// Picks the annotation's normal appearance stream and generates one when it is missing. It
    /// then maps the stream's transformed BBox onto the annotation Rect and draws the stream as a
    /// form.
    /// </summary>
    private void DrawAnnotationAppearance(PdfAnnotation annotation, int appearanceState)
    {
        PdfCosStream appearanceStream = null;
        PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
        if(checkWidget != (PdfCheckWidget)null)
        {
            // Example: appearanceState -1 follows checkWidget.Checked, 1 forces the checked
            // appearance, and 0 or any other value forces the unchecked one.
            bool isChecked = appearanceState == -1 ? checkWidget.Checked : appearanceState == 1;
            PdfAnnotationAppearance appearance = isChecked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
            if(appearance != (PdfAnnotationAppearance)null)
            {
                appearanceStream = ((PdfFormXObject)appearance).CosDictionary as PdfCosStream;
            }
        }
        else if(annotation.NormalAppearance != (PdfAnnotationAppearance)null)
        {
            appearanceStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
        }

        // An appearance is generated only for non-checkbox annotations whose visual rectangle has
        // positive width and height. A checkbox without the chosen state's appearance draws
        // nothing.
        if(appearanceStream == (PdfCosStream)null && checkWidget == (PdfCheckWidget)null && annotation.VisualRectangle != (PdfVisualRectangle)null)
        {
            PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
            if(visualRectangle.Width > 0.0 && visualRectangle.Height > 0.0)
            {
                // CreateAppearance changes the annotation, so NormalAppearance is read again
                // afterwards.
                annotation.CreateAppearance(true);
                if(annotation.NormalAppearance != (PdfAnnotationAppearance)null)
                {
                    appearanceStream = ((PdfFormXObject)annotation.NormalAppearance).CosDictionary as PdfCosStream;
                }
            }
        }

        if(appearanceStream != (PdfCosStream)null)
        {
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if(rect != (PdfCosArray)null)
            {
                // The Rect corners are sorted, so width and height are never negative.
                GetNormalizedRectangle(rect, out var left, out var bottom, out var right, out var top);
                double rectWidth = right - left;
                double rectHeight = top - bottom;
                // Drawing needs a BBox array and a rect whose width and height are both nonzero
                // and below 65535. Otherwise nothing is drawn.
                if(((PdfCosDictionary)appearanceStream)[PdfNames.BBox] is PdfCosArray bboxArray && rectWidth != 0.0 && rectHeight != 0.0 && rectWidth < 65535.0 && rectHeight < 65535.0)
                {
                    double[] bbox = new double[4];
                    GetNormalizedRectangle(bboxArray, out bbox[0], out bbox[1], out bbox[2], out bbox[3]);
                    PdfCosArray matrixArray = ((PdfCosDictionary)appearanceStream)[PdfNames.Matrix] as PdfCosArray;
                    // The BBox is transformed by the form's Matrix, or by identity when there is
                    // none, before it is compared with the rect.
                    MatrixHelper.TransformBounds((matrixArray != (PdfCosArray)null) ? MatrixHelper.FromArray(matrixArray) : new PdfMatrix(), bbox);
                    // A degenerate BBox side gives scale 0 instead of a division by zero. Example:
                    // BBox [0 0 100 50] and Rect [10 20 210 120] give scaleX 2 and scaleY 2. For a
                    // page placement (state -1), offsetX is 10 and offsetY is 20. Otherwise both
                    // offsets are 0, so the appearance sits at the origin, as the annotation-only
                    // matrix in RenderAnnotation expects.
                    double scaleX = (bbox[2] == bbox[0]) ? 0.0 : (rectWidth / (bbox[2] - bbox[0]));
                    double scaleY = (bbox[3] == bbox[1]) ? 0.0 : (rectHeight / (bbox[3] - bbox[1]));
                    double offsetX = 0.0 - bbox[0] * scaleX;
                    double offsetY = 0.0 - bbox[1] * scaleY;
                    if(appearanceState == -1)
                    {
                        offsetX = left - bbox[0] * scaleX;
                        offsetY = bottom - bbox[1] * scaleY;
                    }

                    // A fresh graphics state is used, so no page state carries into the
                    // appearance. Only the computed CTM is set.
                    PdfRenderingGraphicsState graphicsState = new PdfRenderingGraphicsState();
                    graphicsState.CTM = new PdfMatrix(scaleX, 0.0, 0.0, scaleY, offsetX, offsetY);
                    // A new visited set tracks cycles for this appearance and its nested forms,
                    // apart from the page's set.
                    DrawFormXObject(appearanceStream, graphicsState, false, new HashSet<PdfCosDictionary>());
                }
            }
        }
    }

    /// <summary>
    /// Reads four entries and swaps pairs as needed so that left &lt;= right and bottom &lt;= top.
    /// Example: [210 120 10 20] gives left 10, bottom 20, right 210, top 120.
    /// </summary>
    private void GetNormalizedRectangle(PdfCosArray rectangle, out double left, out double bottom, out double right, out double top)
    {
        left = rectangle.GetElementAsNumber(0);
        bottom = rectangle.GetElementAsNumber(1);
        right = rectangle.GetElementAsNumber(2);
        top = rectangle.GetElementAsNumber(3);
        if(right < left)
        {
            double swap = right;
            right = left;
            left = swap;
        }

        if(top < bottom)
        {
            double swap2 = top;
            top = bottom;
            bottom = swap2;
        }
    }

    /// <summary>
    /// Subscribes this renderer's drawing callbacks to a parser's events. Every AttachHandlers must
    /// be paired with DetachHandlers on the same parser, or a reused parser would call back twice.
    /// </summary>
    private void AttachHandlers(RenderingContentParser parser)
    {
        // Each parser event maps to one method of this class. drawForm and setTilingPattern lead
        // to new parsers that receive these same handlers.
        parser.saveGraphicsState += new SaveGraphicsStateCallback(SaveGraphicsState);
        parser.restoreGraphicsState += new RestoreGraphicsStateCallback(RestoreGraphicsState);
        parser.updateGraphicsState += new UpdateGraphicsStateCallback(UpdateGraphicsState);
        parser.strokePath += new StrokePathCallback(StrokePath);
        parser.fillPath += new FillPathCallback(FillPath);
        parser.fillStrokePath += new FillStrokePathCallback(FillAndStrokePath);
        parser.clipPath += new ClipPathCallback(ClipPath);
        parser.paintShading += new ShadingRenderHandler(PaintShading);
        parser.applySoftMask += new SoftMaskCallback(ApplySoftMask);
        parser.drawImage += new ImageCallback(DrawImage);
        parser.drawImageMask += new ImageCallback(DrawImageMask);
        parser.drawForm += new FormXObjectCallback(DrawFormXObject);
        parser.setTilingPattern += new PatternCallback(SetTilingPattern);
        parser.drawText += new GraphicsStateHandler(DrawText);
    }

    private void DetachHandlers(RenderingContentParser parser)
    {
        // Removal uses new delegates for the same methods on this instance, which C# delegate
        // removal matches by equality.
        parser.saveGraphicsState -= new SaveGraphicsStateCallback(SaveGraphicsState);
        parser.restoreGraphicsState -= new RestoreGraphicsStateCallback(RestoreGraphicsState);
        parser.updateGraphicsState -= new UpdateGraphicsStateCallback(UpdateGraphicsState);
        parser.strokePath -= new StrokePathCallback(StrokePath);
        parser.fillPath -= new FillPathCallback(FillPath);
        parser.fillStrokePath -= new FillStrokePathCallback(FillAndStrokePath);
        parser.clipPath -= new ClipPathCallback(ClipPath);
        parser.paintShading -= new ShadingRenderHandler(PaintShading);
        parser.applySoftMask -= new SoftMaskCallback(ApplySoftMask);
        parser.drawImage -= new ImageCallback(DrawImage);
        parser.drawImageMask -= new ImageCallback(DrawImageMask);
        parser.drawForm -= new FormXObjectCallback(DrawFormXObject);
        parser.setTilingPattern -= new PatternCallback(SetTilingPattern);
        parser.drawText -= new GraphicsStateHandler(DrawText);
    }

    /// <summary>
    /// These forwarders rely on device having been set by RenderPage or RenderAnnotation.
    /// </summary>
    private void SaveGraphicsState(PdfRenderingGraphicsState state)
    {
        device.SaveGraphicsState(state);
    }

    private void RestoreGraphicsState(PdfRenderingGraphicsState state)
    {
        device.RestoreGraphicsState(state);
    }

    /// <summary>
    /// A graphics state update reaches the device only as a blend-mode change.
    /// </summary>
    private void UpdateGraphicsState(PdfRenderingGraphicsState state)
    {
        device.SetBlendMode(state);
    }

    /// <summary>
    /// Nothing is stroked without a stroke color space. A pattern stroke clips to the stroked
    /// outline and then paints the shading or tiled pattern inside a save and restore pair. Every
    /// other stroke goes straight to the device.
    /// </summary>
    private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool closePath)
    {
        if(state.StrokeColorSpace == (PdfColorSpace)null)
        {
            return;
        }

        // A Pattern color space with no pattern set falls through to a plain device stroke.
        if(state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && state.StrokePattern != (GraphicPattern)null)
        {
            if(state.StrokePattern.Shading != (GraphicShading)null)
            {
                device.SaveGraphicsState(state);
                device.ClipStrokePath(path, state);
                device.FillShading(state.StrokePattern.Shading, state, false, true);
                // The clip depth is lowered by one between the clip and the restore. Keep this
                // step paired with the SaveGraphicsState and RestoreGraphicsState around it.
                state.ClipDepth = state.ClipDepth - 1;
                device.RestoreGraphicsState(state);
            }
            else
            {
                device.SaveGraphicsState(state);
                device.ClipStrokePath(path, state);
                // RenderPattern always receives true as its last argument for strokes, and it
                // receives the page-to-device matrix.
                device.RenderPattern(path, state, renderingMatrix, true);
                state.ClipDepth = state.ClipDepth - 1;
                device.RestoreGraphicsState(state);
            }

            return;
        }

        device.StrokePath(path, state, closePath);
    }

    /// <summary>
    /// Follows StrokePath for fills. The clip uses the fill rule and closePath, and closePath is
    /// passed on to FillShading and RenderPattern.
    /// </summary>
    private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath)
    {
        if(state.FillColorSpace == (PdfColorSpace)null)
        {
            return;
        }

        if(state.FillColorSpace.Type == PdfColorSpaceType.Pattern && state.FillPattern != (GraphicPattern)null)
        {
            if(state.FillPattern.Shading != (GraphicShading)null)
            {
                device.SaveGraphicsState(state);
                device.ClipPath(path, state, fillMode, closePath);
                device.FillShading(state.FillPattern.Shading, state, closePath, false);
                state.ClipDepth = state.ClipDepth - 1;
                device.RestoreGraphicsState(state);
            }
            else
            {
                device.SaveGraphicsState(state);
                device.ClipPath(path, state, fillMode, closePath);
                device.RenderPattern(path, state, renderingMatrix, closePath);
                state.ClipDepth = state.ClipDepth - 1;
                device.RestoreGraphicsState(state);
            }

            return;
        }

        device.FillPath(path, state, fillMode, closePath);
    }

    /// <summary>
    /// The fill is drawn before the stroke, so the stroke paints over it. For a zero line width,
    /// the miter limit is 0 only during the stroke and is then restored. Other widths leave it
    /// untouched.
    /// </summary>
    private void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath)
    {
        FillPath(path, state, fillMode, closePath);
        double miterLimit = state.MiterLimit;
        if(state.LineWidth == 0.0)
        {
            state.MiterLimit = 0.0;
        }

        StrokePath(path, state, closePath);
        if(state.LineWidth == 0.0)
        {
            state.MiterLimit = miterLimit;
        }
    }

    /// <summary>
    /// The path is closed in place before clipping, so the caller's path object keeps the added
    /// close.
    /// </summary>
    private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath)
    {
        path.ClosePath();
        device.ClipPath(path, state, fillMode, closePath);
    }

    /// <summary>
    /// Passes true and false as the last two FillShading arguments, the opposite of the
    /// pattern-stroke call in StrokePath.
    /// </summary>
    private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState state)
    {
        device.FillShading(shading, state, true, false);
    }

    private void DrawImage(GraphicImage image, PdfRenderingGraphicsState state)
    {
        device.FillImage(image, state);
    }

    private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state)
    {
        device.FillImageMask(image, state);
    }

    /// <summary>
    /// Draws a form stream in a child state whose CTM is the caller's CTM times the form Matrix,
    /// clipped to the form's BBox, by running a nested parser with this renderer's handlers.
    /// visitedForms holds the forms on the current nesting path. Each form is removed on normal
    /// exit, so the same form may still be drawn again side by side.
    /// </summary>
    private void DrawFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
    {
        // Example: a form that draws itself finds itself in visitedForms one level down and stops
        // there.
        if(visitedForms.Contains(formStream))
        {
            return;
        }

        visitedForms.Add(formStream);
        // A copy of the CTM is multiplied, so state.CTM itself is left unchanged.
        PdfMatrix formMatrix = new PdfMatrix(state.CTM);
        PdfFormXObject formXObject = new PdfFormXObject(formStream);
        PdfMatrix matrix = formXObject.Matrix;
        if(matrix != (PdfMatrix)null)
        {
            formMatrix.Multiply(matrix, false);
        }

        // The child state starts as a copy of the caller's state, with clipping enabled and the
        // combined CTM.
        PdfRenderingGraphicsState formState = new PdfRenderingGraphicsState(state);
        formState.IsClippingRegionEnabled = true;
        formState.CTM = formMatrix;
        formState.FontFilePath = "FormXObjectGS";
        PdfCosArray bboxArray = ((PdfCosDictionary)formStream)[PdfNames.BBox] as PdfCosArray;
        if(bboxArray != (PdfCosArray)null)
        {
            double[] bbox = CosArrayConverter.ToDoubleArray(bboxArray);
            // A BBox of exactly these four values draws nothing.
            if(bbox.Length >= 4 && bbox[0] == 32768.0 && bbox[1] == 32768.0 && bbox[2] == -32768.0 && bbox[3] == -32768.0)
            {
                return;
            }

            // A BBox with fewer than four numbers draws nothing, and neither does a form without a
            // BBox array.
            if(bbox.Length >= 4)
            {
                // The clip path is made from bbox before the transforms below run.
                ExtensibleGraphicPath bboxPath = new RectanglePath(bbox);
                // With a non-normal blend mode or a soft mask, the older engine transforms bbox by
                // formMatrix here. The next-gen engine leaves it in form space.
                if(state.BlendMode != 0 || state.SoftMask != (GraphicSoftMask)null)
                {
                    if(!nextGenEngine)
                    {
                        MatrixHelper.TransformBounds(formMatrix, bbox);
                    }
                }

                PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
                if(transparencyGroup != (PdfTransparencyGroup)null)
                {
                    // With a transparency group, normal blending and no soft mask, the older
                    // engine transforms the box here instead.
                    if(state.BlendMode == PdfBlendMode.Normal && state.SoftMask == (GraphicSoftMask)null && !nextGenEngine)
                    {
                        MatrixHelper.TransformBounds(formMatrix, bbox);
                    }

                    // The device gets this box both as given and mapped through renderingMatrix.
                    BeginTransparencyGroup(bbox, formState, transparencyGroup);
                }

                // The state is saved before the BBox clip, so RestoreGraphicsState below removes
                // the clip again.
                SaveGraphicsState(formState);
                formMatrix = formState.CTM;
                ClipPath(bboxPath, formState, PdfFillMode.NonZeroWinding, false);
                // The nested parser gets formState, the shared work buffer and this.graphicPath.
                // It also gets the layer target and configuration stored by the content methods.
                RenderingContentParser parser = new RenderingContentParser(formState, globalCache, renderingId, errors, this.workBuffer, this.graphicPath, layerRenderTarget, layerConfiguration, this.concurrentRendering, this.threadCount);
                parser.ErrorHandling = errorHandling;
                parser.fontSubstitution = fontSubstitution;
                parser.Context = new PdfFormXObject(formStream);
                parser.ImageDecoderContext = imageDecoderContext;
                activeParsers.Add(parser);
                AttachHandlers(parser);
                try
                {
                    // Under the two throw modes, invalid content propagates out of this form.
                    // Otherwise parsing of this form ends and the steps below still run.
                    parser.ParseContent(formStream.DecodedStream, true, false, visitedForms);
                }
                catch(PdfInvalidPageContentException)
                {
                    if(errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw;
                    }
                }

                // HandleEndParsing is called while the handlers are still attached.
                parser.HandleEndParsing();
                DetachHandlers(parser);
                activeParsers.Remove(parser);
                RestoreGraphicsState(formState);
                if(transparencyGroup != (PdfTransparencyGroup)null)
                {
                    // The group is closed with the caller's state, not formState.
                    EndTransparencyGroup(state, transparencyGroup);
                }
            }
        }

        visitedForms.Remove(formStream);
    }

    /// <summary>
    /// When a soft mask is set, its mask form is drawn between BeginSoftMask and EndSoftMask in a
    /// state with no soft mask, Normal blending and both alphas at 1. SetSoftMask is called in
    /// every case, with or without a mask.
    /// </summary>
    private void ApplySoftMask(PdfRenderingGraphicsState state)
    {
        if(state.SoftMask != (GraphicSoftMask)null)
        {
            double[] maskBox = CosArrayConverter.ToDoubleArray(state.SoftMask.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
            PdfMatrix maskMatrix = new PdfMatrix(state.CTM);
            PdfMatrix savedCtm = state.CTM;
            if(state.SoftMask.Mask.Matrix != (PdfMatrix)null)
            {
                maskMatrix.Multiply(state.SoftMask.Mask.Matrix, false);
            }

            // The older engine gets the mask box already mapped through the mask matrix and
            // renderingMatrix. The next-gen engine gets the raw box, with the mask matrix set as
            // CTM only for the BeginSoftMask call.
            if(!nextGenEngine)
            {
                MatrixHelper.TransformBounds(maskMatrix, maskBox);
                MatrixHelper.TransformBounds(renderingMatrix, maskBox);
            }
            else
            {
                state.CTM = maskMatrix;
            }

            device.BeginSoftMask(maskBox, state);
            // The CTM is put back before the mask state is copied, so the mask form starts from
            // the caller's CTM.
            state.CTM = savedCtm;
            PdfRenderingGraphicsState maskState = new PdfRenderingGraphicsState(state);
            maskState.SoftMask = null;
            maskState.BlendMode = PdfBlendMode.Normal;
            maskState.FillAlpha = 1.0;
            maskState.StrokeAlpha = 1.0;
            PdfGroupXObject transparencyGroup = state.SoftMask.Mask.TransparencyGroup;
            // The mask's transparency group is cleared while the mask form is drawn and set back
            // afterwards.
            state.SoftMask.Mask.TransparencyGroup = null;
            DrawFormXObject(state.SoftMask.Mask.CosDictionary as PdfCosStream, maskState, false, new HashSet<PdfCosDictionary>());
            state.SoftMask.Mask.TransparencyGroup = transparencyGroup;
            device.EndSoftMask(state);
        }

        device.SetSoftMask(state);
    }

    /// <summary>
    /// BeginPattern and EndPattern bracket the parsing of one tiling cell in SetTilingPattern.
    /// </summary>
    private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
        device.BeginPatternTile(pattern, state);
    }

    private void EndPattern(GraphicPattern pattern)
    {
        device.EndPatternTile(pattern);
    }

    /// <summary>
    /// Handles only tiling patterns, and a missing PatternType counts as 1. It draws one cell
    /// between BeginPatternTile and EndPatternTile and stores the resulting GraphicPattern in the
    /// state's stroke or fill slot. For uncolored patterns it also sets ArgbFill from the current
    /// color.
    /// </summary>
    private void SetTilingPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke, HashSet<PdfCosDictionary> visitedForms)
    {
        if((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1.0) != 1)
        {
            return;
        }

        // A pattern already open further up the nesting returns here, which stops a pattern that
        // paints with itself.
        if(visitedForms.Contains(patternDictionary))
        {
            return;
        }

        PdfTilingPattern tilingPattern = null;
        // PaintType defaults to 1. Any other value picks the uncolored pattern class.
        int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1.0);
        if(paintType == 1)
        {
            tilingPattern = new PdfColoredTilingPattern(1.0, 1.0);
        }
        else
        {
            tilingPattern = new PdfUncoloredTilingPattern(1.0, 1.0);
        }

        tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
        GraphicPattern graphicPattern = new GraphicPattern();
        // A missing XStep or YStep becomes 0.
        graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0.0);
        graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0.0);
        double[] matrixValues = new double[6]
        {
            1.0,
            0.0,
            0.0,
            1.0,
            0.0,
            0.0
        };
        PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
        if(matrixArray != (PdfCosArray)null)
        {
            // A Matrix array replaces the identity default.
            matrixValues = CosArrayConverter.ToDoubleArray(matrixArray);
        }

        graphicPattern.Matrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
        PdfRenderingGraphicsState patternState = new PdfRenderingGraphicsState();
        // The cell is parsed in a fresh state whose CTM is only the pattern matrix, not the page's
        // CTM.
        patternState.CTM = new PdfMatrix(graphicPattern.Matrix);
        PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
        // Without a BBox of at least four numbers no cell is drawn, but the pattern is still
        // stored in the state below.
        if(bboxArray != (PdfCosArray)null)
        {
            double[] bbox = CosArrayConverter.ToDoubleArray(bboxArray);
            if(bbox.Length >= 4)
            {
                graphicPattern.Bbox = bbox;
                BeginPattern(graphicPattern, patternState);
                // Pattern content is always parsed with AllContent as the layer target, so
                // optional content inside a cell is not filtered. This parser is not added to
                // activeParsers, so Stop does not stop it.
                RenderingContentParser parser = new RenderingContentParser(patternState, globalCache, renderingId, errors, this.workBuffer, this.graphicPath, PdfLayerRenderTarget.AllContent, layerConfiguration, this.concurrentRendering, this.threadCount);
                parser.Context = tilingPattern.PatternContainer;
                parser.ImageDecoderContext = imageDecoderContext;
                parser.ErrorHandling = errorHandling;
                AttachHandlers(parser);
                visitedForms.Add(patternDictionary);
                // Passing the same visitedForms lets forms and patterns inside the cell see this
                // pattern as already open.
                parser.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, visitedForms);
                visitedForms.Remove(patternDictionary);
                DetachHandlers(parser);
                EndPattern(graphicPattern);
            }
        }

        double[] color;
        PdfPatternColorSpace patternColorSpace;
        // isStroke selects which color, pattern slot and color space are used.
        if(isStroke)
        {
            color = state.StrokeColor;
            state.StrokePattern = graphicPattern;
            patternColorSpace = (state.StrokeColorSpace as PdfPatternColorSpace);
        }
        else
        {
            color = state.FillColor;
            state.FillPattern = graphicPattern;
            patternColorSpace = (state.FillColorSpace as PdfPatternColorSpace);
        }

        // Colored patterns return here without setting ArgbFill.
        if(paintType != 2)
        {
            return;
        }

        PdfColorSpace baseColorSpace = null;
        // The base space is read from the second entry of the pattern color-space array. Only the
        // three device spaces are matched, and any other name leaves ArgbFill unset.
        PdfCosArray colorSpaceArray = ((PdfColorSpace)patternColorSpace).CosObject as PdfCosArray;
        if(colorSpaceArray == (PdfCosArray)null || colorSpaceArray.Length <= 1)
        {
            return;
        }

        PdfCosName baseName = colorSpaceArray[1] as PdfCosName;
        if(baseName == (PdfCosName)null)
        {
            return;
        }

        switch(baseName.Value)
        {
            case "/DeviceRGB":
                baseColorSpace = PdfRgbColorSpace.Instance;
                break;
            case "/DeviceCMYK":
                baseColorSpace = PdfCmykColorSpace.Instance;
                break;
            case "/DeviceGray":
                baseColorSpace = PdfGrayColorSpace.Instance;
                break;
        }

        if(baseColorSpace != (PdfColorSpace)null)
        {
            byte[] rgb = new byte[3];
            baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
            // Example: rgb (255, 0, 0) gives -16777216 + 16711680 + 0 + 0 = -65536.
            graphicPattern.ArgbFill = -16777216 + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
        }
    }

    /// <summary>
    /// Type 3 text goes to DrawType3Text. Other text is drawn by collecting glyph outlines into the
    /// shared graphicPath, each placed by the text rendering matrix moved to the glyph position.
    /// The result is then filled, stroked or clipped as the text rendering mode says.
    /// </summary>
    private void DrawText(PdfRenderingGraphicsState state)
    {
        if(state.Font.FontInfo.FontProgram.ProgramType == FontProgramType.Type3)
        {
            DrawType3Text(state);
            return;
        }

        PdfMatrix glyphMatrix = null;
        // The shared path is reset first, so it holds only this call's glyphs.
        this.graphicPath.Reset();
        int pointsCount = 0;
        for(int i = 0; i < state.TextMaskGlyphs.Count; i++)
        {
            // Example: a glyph at X 100, Y 700 uses the text rendering matrix with TX 100 and TY
            // 700.
            glyphMatrix = new PdfMatrix(state.TextRenderingMatrix);
            glyphMatrix.TX = state.TextMaskGlyphs[i].X;
            glyphMatrix.TY = state.TextMaskGlyphs[i].Y;
            if(state.TextMaskGlyphs[i].VectorGlyph != (GlyphDefinition)null)
            {
                for(int j = 0; j < state.TextMaskGlyphs[i].VectorGlyph.Paths.Count; j++)
                {
                    this.graphicPath.MoveTo(glyphMatrix.TX, glyphMatrix.TY);
                    // Transform receives the point count read just before Append, which marks
                    // where this glyph part's points begin.
                    pointsCount = this.graphicPath.PointsCount;
                    this.graphicPath.Append(state.TextMaskGlyphs[i].VectorGlyph.Paths[j]);
                    this.graphicPath.Transform(glyphMatrix, pointsCount);
                    this.graphicPath.ClosePath();
                }
            }
        }

        this.graphicPath.RemoveFirstOperator();
        // Outlines stored by earlier clip-only text become a clip as soon as text in any other
        // mode is drawn, and are then cleared.
        if(state.TextRenderingMode != PdfTextRenderingMode.ClipText && state.TextMaskGlyphsOutline != (ExtensibleGraphicPath)null)
        {
            ClipPath(state.TextMaskGlyphsOutline, state, PdfFillMode.NonZeroWinding, false);
            state.TextMaskGlyphsOutline = null;
        }

        // When no glyph has a vector outline, nothing is painted.
        if(this.graphicPath.PointsCount <= 0)
        {
            return;
        }

        switch(state.TextRenderingMode)
        {
            case PdfTextRenderingMode.FillText:
                FillPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                break;
            case PdfTextRenderingMode.StrokeText:
                StrokePath(this.graphicPath, state, true);
                break;
            case PdfTextRenderingMode.FillStrokeText:
                FillPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                StrokePath(this.graphicPath, state, true);
                break;
            // The clipping modes paint first and then clip with the same path.
            case PdfTextRenderingMode.FillAndClipText:
                FillPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                ClipPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                break;
            case PdfTextRenderingMode.StrokeAndClipText:
                StrokePath(this.graphicPath, state, true);
                ClipPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                break;
            case PdfTextRenderingMode.FillStrokeAndClipText:
                FillPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                StrokePath(this.graphicPath, state, true);
                ClipPath(this.graphicPath, state, PdfFillMode.NonZeroWinding, true);
                break;
            // Clip-only text does not paint. Its outlines are added to TextMaskGlyphsOutline and
            // become a clip later.
            case PdfTextRenderingMode.ClipText:
                if(state.TextMaskGlyphsOutline != (ExtensibleGraphicPath)null)
                {
                    state.TextMaskGlyphsOutline.Append(this.graphicPath);
                }
                else
                {
                    state.TextMaskGlyphsOutline = new ExtensibleGraphicPath(this.graphicPath);
                }

                break;
        }
    }

    /// <summary>
    /// Draws each Type 3 glyph as a temporary form built from its CharProc bytes. The form uses the
    /// font matrix as its Matrix and a square BBox, and is drawn in a copy of the text state whose
    /// CTM is the caller's CTM times the glyph-placed text matrix.
    /// </summary>
    private void DrawType3Text(PdfRenderingGraphicsState state)
    {
        PdfMatrix glyphMatrix = null;
        Type3Font type3Font = state.Font.FontInfo.FontProgram as Type3Font;
        // When the font has no Resources, the page's Resources are written into the font
        // dictionary itself, so the entry stays there after drawing.
        if(state.FontDictionary[PdfNames.Resources] == null)
        {
            state.FontDictionary[PdfNames.Resources] = page.CosDictionary[PdfNames.Resources];
        }

        PdfRenderingGraphicsState glyphState = new PdfRenderingGraphicsState(state);
        // Stroke color and color space copy the fill ones, so a glyph procedure that strokes uses
        // the text fill color.
        glyphState.StrokeColor = state.FillColor;
        glyphState.StrokeColorSpace = state.FillColorSpace;
        double[] glyphMetrics = new double[3];
        for(int i = 0; i < glyphState.TextMaskGlyphs.Count; i++)
        {
            glyphMatrix = new PdfMatrix(glyphState.TextRenderingMatrix);
            glyphMatrix.TX = glyphState.TextMaskGlyphs[i].X;
            glyphMatrix.TY = glyphState.TextMaskGlyphs[i].Y;
            // The CTM is reset from the caller's CTM for each glyph before multiplying, so
            // placements do not accumulate.
            glyphState.CTM.UpdateFrom(state.CTM);
            glyphState.CTM.Multiply(glyphMatrix);
            PdfMatrix fontMatrix = type3Font.FontMatrix;
            PdfStream glyphStream = type3Font.GetCharProc(glyphState.TextMaskGlyphs[i].GlyphIndex);
            if(glyphStream != (PdfStream)null)
            {
                glyphState.Font.GetWidth(glyphState.TextMaskGlyphs[i].GlyphIndex, glyphMetrics);
                // A zero third metric falls back to 10. Example: metric 50 gives BBox [-500 -500
                // 500 500], and metric 0 gives [-100 -100 100 100].
                if(glyphMetrics[2] == 0.0)
                {
                    glyphMetrics[2] = 10.0;
                }

                // The glyph stream is rewound and read whole into a new array that becomes the
                // temporary form's data.
                glyphStream.Position = 0L;
                byte[] glyphData = new byte[glyphStream.Length];
                glyphStream.Read(glyphData, 0, glyphData.Length);
                PdfCosStream glyphForm = new PdfCosStream();
                glyphForm.Stream = glyphData;
                PdfCosArray bboxArray = new PdfCosArray();
                bboxArray.Add(new PdfCosNumber(0.0 - glyphMetrics[2] * 10.0));
                bboxArray.Add(new PdfCosNumber(0.0 - glyphMetrics[2] * 10.0));
                bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
                bboxArray.Add(new PdfCosNumber(glyphMetrics[2] * 10.0));
                ((PdfCosDictionary)glyphForm)[PdfNames.BBox] = bboxArray;
                PdfCosArray matrixArray = new PdfCosArray();
                matrixArray.Add(new PdfCosNumber(fontMatrix.M11));
                matrixArray.Add(new PdfCosNumber(fontMatrix.M12));
                matrixArray.Add(new PdfCosNumber(fontMatrix.M21));
                matrixArray.Add(new PdfCosNumber(fontMatrix.M22));
                matrixArray.Add(new PdfCosNumber(fontMatrix.TX));
                matrixArray.Add(new PdfCosNumber(fontMatrix.TY));
                ((PdfCosDictionary)glyphForm)[PdfNames.Matrix] = matrixArray;
                ((PdfCosDictionary)glyphForm)[PdfNames.Resources] = glyphState.FontDictionary[PdfNames.Resources];
                // Each glyph gets its own visited set.
                DrawFormXObject(glyphForm, glyphState, true, new HashSet<PdfCosDictionary>());
            }
        }
    }

    /// <summary>
    /// The device gets bbox as passed plus a copy mapped through renderingMatrix, so the caller's
    /// array is not transformed here.
    /// </summary>
    private void BeginTransparencyGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
    {
        double[] deviceBox = new double[bbox.Length];
        global::System.Array.Copy(bbox, deviceBox, bbox.Length);
        MatrixHelper.TransformBounds(renderingMatrix, deviceBox);
        device.BeginTransparencyGroup(bbox, deviceBox, state, transparencyGroup);
    }

    /// <summary>
    /// Must follow BeginTransparencyGroup for the same group. DrawFormXObject pairs the two around
    /// a form's parse.
    /// </summary>
    private void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup transparencyGroup)
    {
        device.EndTransparencyGroup(state, transparencyGroup);
    }
}
