/*
 * Renders one PDF page, or one annotation's appearance, by parsing content streams and passing
 * every drawing event to an OutlineList painter. CloneAspect and BatchBuildTemplate first build a
 * page matrix and store the painter. RenderPage or SelectSolution then copy the renderer settings
 * into fields and run a MemoryQueue parser whose events are wired to the private handlers here.
 * Form XObjects, tiling-pattern cells, soft masks and glyph procedures each start a nested
 * MemoryQueue that shares the same handlers, work buffer, graphic path and cache fields. The
 * processors list holds the parsers that are running, so InsertStore can stop them from outside.
 * The painter and page matrix must be set before any parsing, because every handler reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Imaging;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Represents a PDF graphic renderer processing graphic commands 
    /// and passing to graphic path and graphic painter for execution.
    /// </summary>
    internal class XmlFileTable
    {
        /// <summary>
        /// Glyph outlines are built into this path by ShowText, and it is also given to every
        /// nested parser. When the renderer context supplies a parsing path, that shared instance
        /// is reused instead of a new one.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath graphicPath;
        /// <summary>
        /// Set by RenderPage or SelectSolution before any parser is created, and then passed
        /// unchanged to every nested MemoryQueue for forms and patterns.
        /// </summary>
        private bool useWorkerThreads;

        /// <summary>
        /// Copied from the settings, with 0 raised to 1. Every MemoryQueue built from this instance
        /// receives it.
        /// </summary>
        private int renderThreadCount;
        /// <summary>
        /// One buffer is shared by all parsers this instance creates, including nested ones. When
        /// the settings do not supply one, it is 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        private byte[] workBuffer;

        /// <summary>
        /// CloneAspect and BatchBuildTemplate set this for either next-gen key. RenderPage and
        /// SelectSolution then set it again from the "PdfNextGenNativeEngine" key alone, and that
        /// later value is what DrawFormXObject and ApplySoftMask read.
        /// </summary>
        private bool nextGenEngine;

        /// <summary>
        /// Source of the crop or media box, rotation, content streams and annotations.
        /// ShowGlyphProcedures also uses its resource dictionary as a fallback.
        /// </summary>
        private PdfPage page;
        /// <summary>
        /// Exposed through SplitLine, passed to every parser and written into each
        /// PdfRenderingError this class records.
        /// </summary>
        private int pageIndex;


        /// <summary>
        /// Owned by the caller and shared with every parser. RenderPage and SelectSolution add a
        /// GenericError here when an exception is not rethrown.
        /// </summary>
        private List<MivaFen.Rendering.PdfRenderingError> renderingErrors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Maps page space so the box's top-left corner sits at the origin with y pointing down,
        /// then applies page rotation. Tiling patterns, soft-mask bounds and transparency-group
        /// bounds are transformed by it.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Target of every handler below. It stays null until CloneAspect or BatchBuildTemplate
        /// assigns it, so parsing must not start before one of them runs.
        /// </summary>
        private OutlineList graphicPainter;
        /// <summary>
        /// Each parser is added just before its ParseContent call and removed after it, so this
        /// holds only the parsers currently running. InsertStore iterates over it.
        /// </summary>
        private List<MemoryQueue> processors;
        /// <summary>
        /// Built from the engine-option keys and handed to every parser, nested ones included.
        /// </summary>
        private PdfImageDecoderContext imageDecoderContext;
        private MivaFen.Rendering.PdfFontSubstitution fontSubstitution;
        private Dictionary<long, object> globalCache;
        private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// Taken from rendererSettings.CloseServer and passed to each nested MemoryQueue.
        /// </summary>
        private PdfCosDictionary settingsDictionary;
        /// <summary>
        /// Set only by InsertStore. It is checked between content streams, before parsing, between
        /// annotations and before CloneAspect starts rendering.
        /// </summary>
        private bool stopped;

        /// <summary>
        /// Initializes a new instance of the XmlFileTable class for the specified page.
        /// </summary>        
        internal XmlFileTable(PdfPage page, int pageIndex, PdfRendererSettings rendererSettings, List<PdfRenderingError> renderingErrors)
        {
            this.page = page;
            processors = new List<MemoryQueue>();
            stopped = false;

            nextGenEngine = false;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;

            // A work buffer from the renderer context is reused so that several renderers do not
            // each allocate their own.
            if (rendererSettings.InternalContext.RenderListWorkbuffer != null)
                this.workBuffer = rendererSettings.InternalContext.RenderListWorkbuffer;
            else
                this.workBuffer = new byte[1024 * 1024];


            // When the context already owns a parsing path, it is reused and IncreaseEmulator is
            // called on it before use. A newly created path skips that call.
            if (rendererSettings.InternalContext.ParsingGraphicPath != null)
            {
                this.graphicPath = rendererSettings.InternalContext.ParsingGraphicPath;
                this.graphicPath.IncreaseEmulator();
            }
            else
                this.graphicPath = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int SplitLine
        {
            get
            {
                return this.pageIndex;
            }
        }

        /// <summary>
        /// Renders PDF page in device independent way, without using graphic path and graphic painter for PDF page.
        /// Graphic commands are parsed and sent to graphic path for caching and graphic painter for execution.
        /// </summary>
        internal void CloneAspect(PdfTileRenderer tileRenderer, OutlineList painter, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> engineOptions)
        {
            // CropBox is preferred, and MediaBox is used only when the page has no crop box.
            PdfStandardRectangle mediaBox = this.page.CropBox;
            if (mediaBox == null)
                mediaBox = this.page.MediaBox;

            // The box is rebuilt from BoundingBox's X1..Y2, so everything after this reads the
            // BoundingBox coordinates rather than the raw page entries.
            BoundingBox mediaBoundingBox = new BoundingBox(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
            mediaBox = new PdfStandardRectangle((double)mediaBoundingBox.X1, (double)mediaBoundingBox.Y1, (double)mediaBoundingBox.X2, (double)mediaBoundingBox.Y2);

            this.pageMatrix = new PdfMatrix();
            double xScale = 1;
            double yScale = 1;

            // For a box of 0 0 612 792, translating by (0, -792) moves the top-left corner (0,
            // 792) to (0, 0), and the (1, -1) scale flips y. The bottom-left corner (0, 0)
            // therefore ends at (0, 792).
            this.pageMatrix.Translate(-mediaBox.LLX, -mediaBox.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
            // Rotation is appended last, so it acts on the already flipped, origin-aligned
            // coordinates.
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)this.page.Rotation), true);

            // Only the presence of a key matters. The option values are never read.
            if (engineOptions.ContainsKey("PdfNextGenNativeEngine") || engineOptions.ContainsKey("PdfNextGenManagedEngine"))
            {
                // If a tile renderer is given, the matrix built above is discarded. It is replaced
                // by the tile renderer's own rendering matrix for the same box and rotation, which
                // the handlers then use as the page matrix.
                this.nextGenEngine = true;
                // Only the origin of the surface bounds is reset, and width and height are kept. A
                // surface at (50, 20, 800, 600) becomes (0, 0, 800, 600).
                if (rendererSettings.RenderingSurface != null)
                {
                    //In next gen surface, rendered bitmap starts from 0, non-CTM transformation must be performed before passing to renderer (MediaBox rendering always starts from 0,0).
                    //Dont allow starting position other than zero for next-gen rendering, it takes advantage from CTM (which can be used for transformation e.g. in PdfPageRenderer).
                    rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                //Adjust for transformation applied to nextGenGraphicPainter so it can be used as CTM below
                if (tileRenderer != null)
                    this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, this.page.Rotation);
            }

            // If InsertStore ran before this point, neither the painter nor the page is touched.
            if (!this.stopped)
            {
                // The painter must be stored before RenderPage, because the parser events that
                // RenderPage triggers all go through graphicPainter.
                this.graphicPainter = painter;
                this.RenderPage(painter, width, height, rendererSettings, engineOptions);
            }
        }

        /// <summary>
        /// Renders PDF page annotation in device independent way, without using graphic path and graphic painter for PDF page.
        /// Graphic commands are parsed and sent to graphic path for caching and graphic painter for execution.
        /// </summary>
        internal void BatchBuildTemplate(PdfAnnotation annotation, OutlineList painter, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> engineOptions, int checkedState)
        {
            // The painter is stored before anything else, because RenderAnnotationAppearance draws
            // through the handlers that read it.
            this.graphicPainter = painter;

            // Without a /Rect array nothing is rendered and SelectSolution is never called.
            PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
            if (rect != null)
            {
                double pageHeight = 0;

                // The height is |y2 - y1|, taken only when the array has at least four entries and
                // 0 otherwise. For Rect [100 200 300 250] it is 50.
                if (rect.Length > 3)
                    pageHeight = Math.Abs(rect.GetElementAsNumber(3) - rect.GetElementAsNumber(1));

                this.pageMatrix = new PdfMatrix();
                double xScale = 1;
                double yScale = 1;

                // The x offset is 0 here, so the annotation is laid out in its own space. For
                // checkedState values other than -1, RenderAnnotationAppearance also leaves out
                // the Rect origin, so the two agree.
                this.pageMatrix.Translate(0, -pageHeight);
                this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(xScale, -yScale), true);
                this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix((double)this.page.Rotation), true);


                // Same next-gen handling as CloneAspect, except that there is no tile-renderer
                // matrix replacement.
                if (engineOptions.ContainsKey("PdfNextGenNativeEngine") || engineOptions.ContainsKey("PdfNextGenManagedEngine"))
                {
                    this.nextGenEngine = true;
                    if (rendererSettings.RenderingSurface != null)
                    {
                        //In next gen surface, rendered bitmap starts from 0, non-CTM transformation must be performed before passing to renderer (MediaBox rendering always starts from 0,0).
                        //Dont allow starting position other than zero for next-gen rendering, it takes advantage from CTM (which can be used for transformation e.g. in PdfPageRenderer).
                        rendererSettings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, rendererSettings.RenderingSurface.BaseSurface.Bounds.Width, rendererSettings.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }

                // Unlike CloneAspect, the stopped flag is not checked here. SelectSolution checks
                // it itself after copying the settings.
                this.SelectSolution(annotation, painter, width, height, rendererSettings, engineOptions, checkedState);
            }
        }

        /// <summary>
        /// Raises the stop flag and calls Stop on every parser currently registered. RenderPage and
        /// SelectSolution see the flag at their next check and return early.
        /// </summary>
        internal void InsertStore()
        {
            this.stopped = true;
            for (int i = 0; i < this.processors.Count; i++)
            {
                this.processors[i].Stop();
            }
        }

        /// <summary>
        /// Settings are copied into fields first, because nested handlers such as DrawFormXObject
        /// and SetPattern read these fields rather than rendererSettings.
        /// </summary>
        private void RenderPage(OutlineList painter, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> engineOptions)
        {
            this.layerRenderTarget = rendererSettings.LayerRenderTarget;
            this.settingsDictionary = rendererSettings.CloseServer;
            this.fontSubstitution = rendererSettings.FontSubstitution;

            this.globalCache = rendererSettings.GlobalCache;

            // This overrides the value CloneAspect set: from here on only the native-engine key
            // counts.
            this.nextGenEngine = engineOptions.ContainsKey("PdfNextGenNativeEngine");
            this.errorHandling = rendererSettings.ErrorHandling;

            PdfStandardRectangle mediaBox = page.CropBox;
            if (mediaBox == null)
                mediaBox = page.MediaBox;

            // A new decoder context is built for each render, and each of its flags is true
            // exactly when the matching engine-option key is present.
            this.imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = engineOptions.ContainsKey("PdfDecodeForRendering");
            imageDecoderContext.DecodeForNextGenEngine = engineOptions.ContainsKey("PdfNextGenNativeEngine");
            imageDecoderContext.DecodeForNextGenNativeEngine = engineOptions.ContainsKey("PdfNextGenManagedEngine");

            imageDecoderContext.DecodeToBgra = engineOptions.ContainsKey("PdfDecodeToBgra");
            imageDecoderContext.AlignStrideTo4Bytes = engineOptions.ContainsKey("PdfAlignStrideTo4Bytes");
            imageDecoderContext.Force32BitImages = engineOptions.ContainsKey("PdfForce32BitDecode");

            // When /Contents is an array, its streams are joined into one PdfBlockStream and
            // wrapped in q ... Q, so the page parses as a single graphics-state save and restore.
            PdfCosArray contents = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream pageContents = null;
            if (contents != null)
            {
                pageContents = new PdfBlockStream();

                // The opening q and the closing Q each get their own newline, so they cannot merge
                // with the first or last token of the content.
                pageContents.WriteByte((byte)'q');
                pageContents.WriteByte((byte)'\n');

                for (int i = 0; i < contents.Length; ++i)
                {
                    // A stop while streams are being joined leaves the partial buffer unparsed and
                    // skips annotations as well.
                    if (stopped)
                        return;

                    // Array entries that are not streams are skipped silently.
                    PdfCosStream stream = contents[i] as PdfCosStream;
                    if (stream != null)
                    {
                        // A space follows each stream so a token at the end of one stream cannot
                        // merge with the next. For example, "0 0 m" and "10 10 l" stay separate.
                        stream.DecodedStream.WriteTo(pageContents);
                        pageContents.WriteByte((byte)' ');
                    }
                }
                pageContents.WriteByte((byte)'Q');
                pageContents.WriteByte((byte)'\n');

                // Both branches pass the assembled stream and the chosen box to
                // PdfPageRenderer.FindConnection before parsing begins.
                PdfPageRenderer.FindConnection(pageContents, mediaBox);
            }
            else
            {
                // With a single stream there is no q/Q wrapper, and a newline is written to its
                // decoded stream directly. If /Contents is neither an array nor a stream,
                // pageContents stays null: page content is skipped but annotations are still
                // processed.
                PdfCosStream cosStream = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (cosStream != null)
                {
                    pageContents = cosStream.DecodedStream;
                    pageContents.WriteByte((byte)'\n');

                    PdfPageRenderer.FindConnection(pageContents, mediaBox);
                }
            }

            if (stopped)
                return;

            // Worker threads are used when the context is a viewer, when a positive thread count
            // is configured, or when the painter is a DockingPaneManager. Because the ternary
            // binds last, it covers all three conditions.
            this.useWorkerThreads = (rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0) || painter is DockingPaneManager ? true : false;
            this.renderThreadCount = rendererSettings.RenderThreadCount;

            // Only 0 is raised to 1, and any other value is kept as it is.
            if (this.renderThreadCount == 0)
                this.renderThreadCount = 1;

            try
            {
                // The parser is created even when there is no page content, because the annotation
                // loop below uses it to evaluate /OC entries.
                MemoryQueue processer = new MemoryQueue(globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, rendererSettings.InternalContext.RenderingGraphicPath,
                    rendererSettings.LayerRenderTarget, rendererSettings.CloseServer, this.useWorkerThreads, this.renderThreadCount);

                if (pageContents != null)
                {
                    // The stream was just written to, so it is rewound before being parsed from
                    // the start.
                    pageContents.Position = 0;
                    processer.childLine = this.fontSubstitution;
                    processer.EditBuilder = this.imageDecoderContext;
                    processer.Context = page;
                    processer.UncheckClient = this.errorHandling;

                    // Registering before parsing lets InsertStore reach this parser while
                    // ParseContent runs. Attach must come before ParseContent, or the events would
                    // reach no handler.
                    this.processors.Add(processer);
                    this.AttachHandlers(processer);
                    // A fresh parent set starts the recursion chain that DrawFormXObject uses to
                    // skip self-referencing forms.
                    processer.ParseContent(pageContents, true, true, new HashSet<PdfCosDictionary>());
                    this.DetachHandlers(processer);
                    this.processors.Remove(processer);
                }


                bool tempRenderText = rendererSettings.RenderText;
                bool tempRenderImages = rendererSettings.RenderImages;
                bool tempRenderGraphics = rendererSettings.RenderGraphics;

                // Annotation appearances are always rendered with text, images and graphics
                // enabled, whatever the page-level filters say. The original flags are restored
                // afterwards, also on stop, but not when the method leaves through an exception.
                rendererSettings.RenderText = true;
                rendererSettings.RenderImages = true;
                rendererSettings.RenderGraphics = true;

                //this is only for gdi support, so page will be correctly displayed over background color,
                //because default appearance streams include e.g. background for checkbox
                if (rendererSettings.InternalContext.Data == null)
                {
                    // This loop runs only when InternalContext.Data is null. Otherwise annotations
                    // are not drawn at all.
                    if (page.Annotations.Count > 0)
                    {
                        bool renderAnnotation;
                        for (int a = 0; a < page.Annotations.Count; a++)
                        {
                            // A stop inside the loop restores the three render flags before
                            // returning, but painter.UpdateNode is not called.
                            if (stopped)
                            {
                                rendererSettings.RenderText = tempRenderText;
                                rendererSettings.RenderImages = tempRenderImages;
                                rendererSettings.RenderGraphics = tempRenderGraphics;
                                return;
                            }
                            // An annotation with an /OC dictionary is drawn only if PrintEmulator
                            // approves it for the configured layer target, whatever its type.
                            renderAnnotation = true;
                            PdfCosDictionary oc = page.Annotations[a].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                            if (oc != null)
                                renderAnnotation = processer.PrintEmulator(oc, rendererSettings.LayerRenderTarget);

                            if (!renderAnnotation)
                                continue;

                            // Non-widget annotations need RenderAnnotations and must be neither
                            // Hidden nor Invisible. Widgets need RenderFormFields and a field
                            // visibility other than Hidden.
                            if (page.Annotations[a].Type != PdfAnnotationType.Widget)
                            {
                                if (!rendererSettings.RenderAnnotations)
                                    continue;

                                if (page.Annotations[a].Hidden)
                                    continue;

                                if (page.Annotations[a].Invisible)
                                    continue;
                            }
                            else
                            {
                                if ((page.Annotations[a] as PdfFieldWidget).Visibility == PdfFieldWidgetVisibility.Hidden)
                                    continue;

                                if (!rendererSettings.RenderFormFields)
                                    continue;
                            }

                            // Passing -1 makes check widgets use their own Checked state and
                            // places the appearance at its /Rect position on the page.
                            this.RenderAnnotationAppearance(page.Annotations[a], -1);
                        }
                    }
                }
                rendererSettings.RenderText = tempRenderText;
                rendererSettings.RenderImages = tempRenderImages;
                rendererSettings.RenderGraphics = tempRenderGraphics;

                // UpdateNode is reached only on a full pass, and not after a stop or an exception.
                painter.UpdateNode();
            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under Default and ThrowExceptionForAnyErrors,
                // and otherwise dropped without being recorded. Invalid data is rethrown only
                // under ThrowExceptionForAnyErrors. Any other exception is rethrown under
                // ThrowExceptionForAnyErrors, and otherwise logged as a GenericError with this
                // page index.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Default ||
                    rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exception)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingErrors.Add(renderingError);
            }
        }


        /// <summary>
        /// Renders PDF page annotation in device independent way, without using graphic path and graphic painter for PDF page.
        /// Graphic commands are parsed and sent to graphic path for caching and graphic painter for execution.
        /// </summary>
        internal void SelectSolution(PdfAnnotation annotation, OutlineList painter, double width, double height, PdfRendererSettings rendererSettings, Dictionary<string, string> engineOptions, int checkedState)
        {
            // Same field setup as RenderPage, but there is no content-stream assembly and the
            // RenderText, RenderImages and RenderGraphics flags are not overridden.
            this.layerRenderTarget = rendererSettings.LayerRenderTarget;
            this.settingsDictionary = rendererSettings.CloseServer;
            this.fontSubstitution = rendererSettings.FontSubstitution;

            this.globalCache = rendererSettings.GlobalCache;

            this.nextGenEngine = engineOptions.ContainsKey("PdfNextGenNativeEngine");
            this.errorHandling = rendererSettings.ErrorHandling;

            this.imageDecoderContext = new PdfImageDecoderContext();
            imageDecoderContext.DecodeForRendering = engineOptions.ContainsKey("PdfDecodeForRendering");
            imageDecoderContext.DecodeForNextGenEngine = engineOptions.ContainsKey("PdfNextGenNativeEngine");
            imageDecoderContext.DecodeForNextGenNativeEngine = engineOptions.ContainsKey("PdfNextGenManagedEngine");

            imageDecoderContext.DecodeToBgra = engineOptions.ContainsKey("PdfDecodeToBgra");
            imageDecoderContext.AlignStrideTo4Bytes = engineOptions.ContainsKey("PdfAlignStrideTo4Bytes");
            imageDecoderContext.Force32BitImages = engineOptions.ContainsKey("PdfForce32BitDecode");

            // This is the only stop check on the annotation-only path, and it happens before any
            // drawing.
            if (stopped)
                return;

            this.useWorkerThreads = (rendererSettings.IsViewerContext || rendererSettings.RenderThreadCount > 0) || painter is DockingPaneManager ? true : false;
            this.renderThreadCount = rendererSettings.RenderThreadCount;

            if (this.renderThreadCount == 0)
                this.renderThreadCount = 1;

            try
            {
                MemoryQueue processer = new MemoryQueue(this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, rendererSettings.InternalContext.RenderingGraphicPath,
                    rendererSettings.LayerRenderTarget, rendererSettings.CloseServer, this.useWorkerThreads, this.renderThreadCount);

                // The caller's checkedState is passed through unchanged, so a value other than -1
                // draws the appearance at the local origin that BatchBuildTemplate prepared.
                this.RenderAnnotationAppearance(annotation, checkedState);

                painter.UpdateNode();
            }
            catch (PdfInvalidPageContentException)
            {
                // Same error policy as RenderPage: the exception type and the ErrorHandling
                // setting decide between rethrowing, silently dropping and recording a
                // GenericError.
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.Default ||
                    rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception exception)
            {
                if (rendererSettings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;

                PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, exception.Message);
                this.renderingErrors.Add(renderingError);
            }
        }

        /// <summary>
        /// Chooses an appearance stream, fits its transformed BBox into the normalised /Rect, and
        /// draws it as a form XObject through DrawFormXObject.
        /// </summary>
        private void RenderAnnotationAppearance(PdfAnnotation annotation, int checkedState)
        {
            PdfCosStream appearance = null;

            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if(checkWidget!=null)
            {
                // With -1 the widget's own Checked state decides. Otherwise only 1 selects the
                // checked appearance, so 0, 2 or any other value selects the unchecked one.
                PdfAnnotationAppearance checkWidgetAppearance = ((checkedState == -1 ? checkWidget.Checked : checkedState == 1) ?
                        checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance);

                if (checkWidgetAppearance != null)
                    appearance = checkWidgetAppearance.CosDictionary as PdfCosStream;
            }
            else
            {
                // Every annotation that is not a check widget uses its normal appearance.
                if(annotation.NormalAppearance!=null)
                    appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
            }

            //if it missing, create from vr
            if (appearance == null)
                if (checkWidget == null)
                    if (annotation.VisualRectangle != null)
                    {
                        // Only non-check annotations whose visual rectangle has positive width and
                        // height get a generated appearance. A check widget missing the chosen
                        // appearance draws nothing.
                        PdfVisualRectangle visualRectangle = annotation.VisualRectangle;
                        if (visualRectangle.Width > 0)
                            if (visualRectangle.Height > 0)
                            {
                                // NormalAppearance is read again after CreateAppearance, so
                                // whatever that call left behind is used.
                                annotation.CreateAppearance(true);
                                if (annotation.NormalAppearance != null)
                                    appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                            }
                    }

            if (appearance != null)
            {
                // An appearance without a /Rect on its annotation is not drawn.
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double rectX1;
                    double rectY1;
                    double rectX2;
                    double rectY2;

                    // Normalising means the width and height below are never negative, even when
                    // /Rect lists its corners in reverse order.
                    this.GetRectangle(rect, out rectX1, out rectY1, out rectX2, out rectY2);

                    double rectWidth = rectX2 - rectX1;
                    double rectHeight = rectY2 - rectY1;

                    PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;
                    // Nothing is drawn when the appearance has no BBox, when the Rect has zero
                    // width or height, or when either dimension is 65535 or more.
                    if (bbox != null && rectWidth != 0 && rectHeight != 0 &&
                        rectWidth < 65535 && rectHeight < 65535)
                    {
                        double[] bboxRectParams = new double[4];
                        this.GetRectangle(bbox, out bboxRectParams[0], out bboxRectParams[1], out bboxRectParams[2], out bboxRectParams[3]);

                        PdfCosArray matrixArray = appearance[PdfNames.Matrix] as PdfCosArray;
                        // A missing /Matrix is treated as identity, so the BBox is then used as it
                        // stands.
                        PdfMatrix matrix = matrixArray != null ? DriveHelper.SplitImage(matrixArray) : new PdfMatrix();

                        //first we need to transform bbox coordinates by transformation specified in form transformation matrix
                        DriveHelper.PublishTeltanex(matrix, bboxRectParams);

                        //now we need to set final transofrmation to present bbox in rect
                        double xScale = bboxRectParams[2] == bboxRectParams[0] ? 0 : rectWidth / (bboxRectParams[2] - bboxRectParams[0]);
                        // The scales map the transformed BBox onto the Rect. With Rect [100 200
                        // 300 250] and BBox [10 5 110 30], both factors are 200/100 = 50/25 = 2. A
                        // zero-width or zero-height BBox gives a scale of 0 instead of dividing by
                        // zero.
                        double yScale = bboxRectParams[3] == bboxRectParams[1] ? 0 : rectHeight / (bboxRectParams[3] - bboxRectParams[1]);

                        // Without the Rect origin, the BBox corner maps to (0, 0). In the example,
                        // xt = -20 and yt = -10, so (10, 5) goes to (10·2 - 20, 5·2 - 10) = (0,
                        // 0).
                        double xt = -(bboxRectParams[0] * xScale);
                        double yt = -(bboxRectParams[1] * yScale);

                        // For -1, the Rect corner is added. In the example, xt = 100 - 20 = 80 and
                        // yt = 200 - 10 = 190, so (10, 5) lands on (100, 200), the Rect's
                        // lower-left corner.
                        if (checkedState == -1)
                        {
                            xt = rectX1 - bboxRectParams[0] * xScale;
                            yt = rectY1 - bboxRectParams[1] * yScale;
                        }

                        // A fresh default state is used instead of the page's current state, so
                        // only this fitting matrix reaches the form.
                        PdfRenderingGraphicsState renderingState = new PdfRenderingGraphicsState();
                        renderingState.CTM = new PdfMatrix(xScale, 0, 0, yScale, xt, yt);
                        this.DrawFormXObject(appearance, renderingState, false, new HashSet<PdfCosDictionary>()); //set form xobject CTM, do not concatenate (is already rotated)
                    }
                }
            }
        }

        /// <summary>
        /// Reads the first four numbers of a rectangle array and swaps each pair so that x1 &lt;=
        /// x2 and y1 &lt;= y2. For example, [300 250 100 200] yields 100, 200, 300, 250.
        /// </summary>
        private void GetRectangle(PdfCosArray array, out double x1, out double y1, out double x2, out double y2)
        {
            x1 = array.GetElementAsNumber(0);
            y1 = array.GetElementAsNumber(1);
            x2 = array.GetElementAsNumber(2);
            y2 = array.GetElementAsNumber(3);

            if (x2 < x1)
            {
                double xTemp = x2;

                x2 = x1;
                x1 = xTemp;
            }

            if (y2 < y1)
            {
                double yTemp = y2;

                y2 = y1;
                y1 = yTemp;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Subscribes the fourteen handlers to the parser's events. Each nested parser created for
        /// forms and patterns goes through this too, so all drawing reaches the same painter.
        /// </summary>
        private void AttachHandlers(MemoryQueue processer)
        {
            processer.captionList += new ContextHelper(this.PushState);
            processer.timerList += new AddinConverter(this.PopState);
            processer.currentQuery += new OptionsStream(this.UpdateState);
            processer.filterList += new OutlineSite(this.StrokePath);
            processer.parentSession += new ControlStack(this.FillPath);
            processer.firstNode += new ToolbarCollection(this.FillStrokePath);
            processer.categoryCount += new MemoryTable(this.ClipPath);
            processer.captionSet += new QueueCollection(this.PaintShading);
            processer.optionsSet += new SymbolToken(this.ApplySoftMask);
            processer.namesInitialized += new ViewAttribute(this.DrawImage);
            processer.userDataDisposed += new ViewAttribute(this.DrawImageMask);
            processer.windowCollection += new LineStack(this.DrawFormXObject);
            processer.fontInstance += new LineEventArgs(this.SetPattern);
            processer.propStoreEnabled += new DeviceLoader(this.ShowText);
        }

        /// <summary>
        /// Delegates built on the same target and method compare equal in C#, so these new
        /// instances remove exactly the ones AttachHandlers added.
        /// </summary>
        private void DetachHandlers(MemoryQueue processer)
        {
            processer.captionList -= new ContextHelper(this.PushState);
            processer.timerList -= new AddinConverter(this.PopState);
            processer.currentQuery -= new OptionsStream(this.UpdateState);
            processer.filterList -= new OutlineSite(this.StrokePath);
            processer.parentSession -= new ControlStack(this.FillPath);
            processer.firstNode -= new ToolbarCollection(this.FillStrokePath);
            processer.categoryCount -= new MemoryTable(this.ClipPath);
            processer.captionSet -= new QueueCollection(this.PaintShading);
            processer.optionsSet -= new SymbolToken(this.ApplySoftMask);
            processer.namesInitialized -= new ViewAttribute(this.DrawImage);
            processer.userDataDisposed -= new ViewAttribute(this.DrawImageMask);
            processer.windowCollection -= new LineStack(this.DrawFormXObject);
            processer.fontInstance -= new LineEventArgs(this.SetPattern);
            processer.propStoreEnabled -= new DeviceLoader(this.ShowText);
        }

        /// <summary>
        /// Forwards to the painter's SearchToolbox. StrokePath, FillPath and DrawFormXObject use
        /// the same call to open a bracketed section.
        /// </summary>
        private void PushState(PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.SearchToolbox(graphicsState);
        }

        /// <summary>
        /// Forwards to the painter's ListActivity, which closes the section opened by PushState.
        /// </summary>
        private void PopState(PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.ListActivity(graphicsState);
        }

        /// <summary>
        /// Forwards to the painter's SelectToolbox without a push or pop.
        /// </summary>
        private void UpdateState(PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.SelectToolbox(graphicsState);
        }

        /// <summary>
        /// Nothing is stroked when the stroke colour space is null. A Pattern colour space with a
        /// null StrokePattern falls through to the plain stroke call.
        /// </summary>
        private void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool isText)
        {
            if (graphicsState.StrokeColorSpace != null)
            {
                // Pattern strokes run between a SearchToolbox and ListActivity pair. ClipDepth is
                // decremented just before the closing call, so that call receives the depth from
                // before the pattern section.
                if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.StrokePattern != null)
                {
                    if (graphicsState.StrokePattern.Shading != null)
                    {
                        // For a shading pattern, the path is handed to CopyPartition and the
                        // shading is painted with IncreaseEmulator, using flags false and true.
                        this.graphicPainter.SearchToolbox(graphicsState);
                        this.graphicPainter.CopyPartition(path, graphicsState);
                        this.graphicPainter.IncreaseEmulator(graphicsState.StrokePattern.Shading, graphicsState, false, true);
                        graphicsState.ClipDepth--;
                        this.graphicPainter.ListActivity(graphicsState);
                    }
                    else //tiling pattern - only path relevant and restore under some circumstances
                    {
                        // For a tiling pattern, SplitLine receives the page matrix, so the cell is
                        // placed with the same mapping used for the page.
                        this.graphicPainter.SearchToolbox(graphicsState);
                        this.graphicPainter.CopyPartition(path, graphicsState);
                        this.graphicPainter.SplitLine(path, graphicsState, this.pageMatrix, true);
                        graphicsState.ClipDepth--;
                        this.graphicPainter.ListActivity(graphicsState);
                    }
                }
                else
                    this.graphicPainter.FindConnection(path, graphicsState, isText);
            }
        }

        /// <summary>
        /// Mirrors StrokePath for fills. Pattern fills use ResolveAction, the same painter call
        /// ClipPath makes, before painting the shading or tiling.
        /// </summary>
        private void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
        {
            if (graphicsState.FillColorSpace != null)
            {
                if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.FillPattern != null)
                {
                    if (graphicsState.FillPattern.Shading != null)
                    {
                        this.graphicPainter.SearchToolbox(graphicsState);
                        // For shadings, IncreaseEmulator receives isText and false here, while
                        // strokes pass false and true.
                        this.graphicPainter.ResolveAction(path, graphicsState, fillMode, isText);
                        this.graphicPainter.IncreaseEmulator(graphicsState.FillPattern.Shading, graphicsState, isText, false);
                        graphicsState.ClipDepth--;
                        this.graphicPainter.ListActivity(graphicsState);
                    }
                    else //tiling pattern - only path relevant and restore under some circumstances
                    {
                        this.graphicPainter.SearchToolbox(graphicsState);
                        this.graphicPainter.ResolveAction(path, graphicsState, fillMode, isText);
                        // Unlike StrokePath, which passes true, the tiling call here forwards the
                        // caller's isText.
                        this.graphicPainter.SplitLine(path, graphicsState, this.pageMatrix, isText);
                        graphicsState.ClipDepth--;
                        this.graphicPainter.ListActivity(graphicsState);
                    }
                }
                else
                    this.graphicPainter.SplitIcon(path, graphicsState, fillMode, isText);
            }
        }

        /// <summary>
        /// Fill runs before stroke, so the stroke is drawn on top of the fill.
        /// </summary>
        private void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
        {
            this.FillPath(path, graphicsState, fillMode, isText);

            double miterLimit = graphicsState.MiterLimit;

            // For a zero line width, the miter limit is zeroed only while stroking and then
            // restored. With LineWidth 0 and MiterLimit 10, StrokePath sees 0 and the state
            // returns to 10 afterwards.
            if (graphicsState.LineWidth == 0)
                graphicsState.MiterLimit = 0;

            this.StrokePath(path, graphicsState, isText);

            if (graphicsState.LineWidth == 0)
                graphicsState.MiterLimit = miterLimit;
        }

        /// <summary>
        /// SearchToolbox is called on the path object itself before it goes to the painter, so the
        /// caller's path is changed. ShowText passes its shared glyph path here.
        /// </summary>
        private void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText)
        {
            path.SearchToolbox();
            this.graphicPainter.ResolveAction(path, graphicsState, fillMode, isText);
        }

        /// <summary>
        /// Shading painted by the sh operator reaches IncreaseEmulator with flags true and false.
        /// </summary>
        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.IncreaseEmulator(shading, graphicsState, true, false);
        }

        /// <summary>
        /// Image and image-mask events go to separate painter calls: CheckCommand for images,
        /// CheckSelection for masks.
        /// </summary>
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.CheckCommand(image, graphicsState);
        }

        private void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.CheckSelection(image, graphicsState);
        }

        /// <summary>
        /// Draws a form XObject by running a nested parser over its stream, clipped to its BBox and
        /// mapped by CTM × /Matrix. The parents set holds the forms on the current chain, so a form
        /// that reaches itself, directly or through other forms, is skipped.
        /// </summary>
        private void DrawFormXObject(PdfCosStream formStream, PdfRenderingGraphicsState graphicsState, bool isCharProc, HashSet<PdfCosDictionary> parents)
        {
            if (parents.Contains(formStream))
                return;

            bool isDirectlyUsedBySelf = parents.Add(formStream);

            // The CTM is copied first, so multiplying by the form matrix does not change the
            // caller's state.
            PdfMatrix conversionMatrix = new PdfMatrix(graphicsState.CTM); //base conversion matrix, it might be changed if there is matrix in form xobject
            PdfFormXObject formXObject = new PdfFormXObject(formStream);

            PdfMatrix formXObjectMatrix = formXObject.Matrix;
            if (formXObjectMatrix != null)
                conversionMatrix.Multiply(formXObjectMatrix, false);

            // The form runs in a copied state, so its changes do not leak back into the caller's
            // graphics state.
            PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
            state.ChangeFile = true;
            state.CTM = conversionMatrix; //set base CTM
            state.DetachPlugin = "Protected";

            // A form without a BBox draws nothing and is only removed from the chain.
            var bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null)
            {
                /*
                 * If it is not transparency group PDFjs and Mivoza does not intersectBbox when clipping
                 * It is only requirement of correct rendering of file issue_5455.pdf
                 * Its bbox is { 32768, 32768, -32768, -32768 }
                 */
                double[] bbox = DriveContext.ProcessBookmark(bboxArray);
                if (bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768)
                    return;

                if (bbox.Length >= 4)
                {
                    // The clip path is built from the BBox in the form's own space. The state CTM
                    // then places it during ClipPath.
                    ExtensibleGraphicPath clip = new XmlFileInfo(bbox);

                    //Must be done before conversionMatrix is changed by inner matrix:
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.EditDisk != null)
                    {
                        // The BBox is converted to page space here only for a non-Normal blend
                        // mode or an active soft mask. The converted array is what
                        // BeginTransparencyGroup receives later.
                        if (!this.nextGenEngine)
                            DriveHelper.PublishTeltanex(conversionMatrix, bbox);
                    }

                    // The two conversions exclude each other: the earlier one needs a non-Normal
                    // blend or a soft mask, while the one inside this block needs Normal blend and
                    // no soft mask. On the legacy engine the BBox is therefore converted exactly
                    // once, and the next-gen engine never converts it.
                    PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        if ((graphicsState.BlendMode == PdfBlendMode.Normal) && graphicsState.EditDisk == null && !this.nextGenEngine)
                            //if transparency group is enabled and it is not alpha shape, clipping is done after all objects rendering
                            //intersect bbox also when needed, e.g. in Adobe Illustrator exported objects
                            //This is only needed when blend mode is set to normal, if blend mode is set, root tbox already has been set correctly                            
                            DriveHelper.PublishTeltanex(conversionMatrix, bbox);

                        // The group opens before PushState and closes after PopState, so the clip
                        // and the form content both sit inside the group.
                        this.BeginTransparencyGroup(bbox, state, transparencyGroup);
                    }

                    // The push and clip are undone by the PopState below, so the BBox clip affects
                    // only this form's content.
                    this.PushState(state);

                    conversionMatrix = state.CTM;

                    this.ClipPath(clip, state, PdfFillMode.NonZero, false);

                    // The nested parser starts from the derived state and shares the buffer,
                    // graphic path and caches with the outer one.
                    MemoryQueue processer = new MemoryQueue(state, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath, this.layerRenderTarget, this.settingsDictionary, this.useWorkerThreads, this.renderThreadCount);
                    processer.UncheckClient = this.errorHandling;

                    processer.childLine = this.fontSubstitution;
                    processer.Context = new PdfFormXObject(formStream);
                    processer.EditBuilder = this.imageDecoderContext;

                    this.processors.Add(processer);
                    this.AttachHandlers(processer);

                    try
                    {
                        // The same parents set is passed down so forms nested inside see the whole
                        // chain.
                        processer.ParseContent(formStream.DecodedStream, true, false, parents);
                    }
                    catch (PdfInvalidPageContentException)
                    {
                        // Invalid form content is rethrown under Default and
                        // ThrowExceptionForAnyErrors. Otherwise the form's parse just ends, and
                        // the cleanup below still runs.
                        if (this.errorHandling == PdfRenderingErrorHandling.Default || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw;
                    }
                    
                    // End of parsing is signalled before the handlers are detached, so events
                    // raised while it finishes still reach the painter.
                    processer.HandleEndParsing();
                    this.DetachHandlers(processer);
                    this.processors.Remove(processer);

                    this.PopState(state);

                    if (transparencyGroup != null)
                        this.EndTransparencyGroup(graphicsState, transparencyGroup);
                }
            }
            // Only the current chain is guarded. Form A drawn twice in a row renders both times,
            // but A inside A is skipped.
            parents.Remove(formStream);
        }

        /// <summary>
        /// Without a soft mask, only InsertStore is called. With one, the painter receives
        /// CloneAspect with the mask bounds, then the mask form is drawn, then BatchBuildTemplate
        /// runs, and finally InsertStore, always in that order.
        /// </summary>
        private void ApplySoftMask(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.EditDisk != null)
            {
                // The mask's BBox is the area given to the painter for the mask.
                double[] bbox = DriveContext.ProcessBookmark(graphicsState.EditDisk.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);

                /* draw mask */
                PdfMatrix groupMatrix = new PdfMatrix(graphicsState.CTM);
                PdfMatrix oldCTM = graphicsState.CTM;

                if (graphicsState.EditDisk.Mask.Matrix != null)
                    groupMatrix.Multiply(graphicsState.EditDisk.Mask.Matrix, false);

                // On the legacy engine, the BBox is converted through the group matrix and then
                // the page matrix, so the painter gets page-space bounds. On next-gen, the bounds
                // stay in group space and the CTM is set to the group matrix instead.
                if (!this.nextGenEngine)
                {
                    DriveHelper.PublishTeltanex(groupMatrix, bbox);
                    DriveHelper.PublishTeltanex(this.pageMatrix, bbox);
                }
                else
                    graphicsState.CTM = groupMatrix;

                this.graphicPainter.CloneAspect(bbox, graphicsState);
                // The original CTM is restored right after the painter call, because the next-gen
                // branch replaced it.
                graphicsState.CTM = oldCTM;

                // The mask form is drawn with no soft mask, Normal blend and full alpha, so those
                // settings from the masked content do not apply to the mask itself.
                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
                state.EditDisk = null;
                state.BlendMode = PdfBlendMode.Normal;
                state.FillAlpha = 1;
                state.StrokeAlpha = 1;

                PdfGroupXObject tg = graphicsState.EditDisk.Mask.TransparencyGroup;
                // The mask's transparency group is cleared while the mask form is drawn and then
                // put back.
                graphicsState.EditDisk.Mask.TransparencyGroup = null;
                
                this.DrawFormXObject(graphicsState.EditDisk.Mask.CosDictionary as PdfCosStream, state, false, new HashSet<PdfCosDictionary>());

                graphicsState.EditDisk.Mask.TransparencyGroup = tg;
               

                this.graphicPainter.BatchBuildTemplate(graphicsState);
            }

            this.graphicPainter.InsertStore(graphicsState);
        }

        /// <summary>
        /// BeginPattern and EndPattern bracket the parsing of one tiling-pattern cell in
        /// SetPattern, calling the painter's RemoveDatabase and AttachDialog.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState)
        {
            this.graphicPainter.RemoveDatabase(pattern, graphicsState);
        }

        private void EndPattern(GraphicPattern pattern)
        {
            this.graphicPainter.AttachDialog(pattern);
        }

        /// <summary>
        /// Handles only PatternType 1, tiling, which is also the default when the key is missing.
        /// Any other pattern type leaves the state unchanged.
        /// </summary>
        private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool isStroke, HashSet<PdfCosDictionary> parents)
        {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1)
            {
                PdfTilingPattern pattern = null;

                // PaintType 1 makes a coloured pattern. Every other value, including a missing key
                // read as 1, is mapped this way: 2 or 3 make an uncoloured pattern.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1)
                    pattern = new PdfColoredTilingPattern(1, 1);
                else
                    pattern = new PdfUncoloredTilingPattern(1, 1);

                pattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);


                GraphicPattern graphicPattern = new GraphicPattern();

                // A missing XStep or YStep becomes 0.
                graphicPattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                graphicPattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);

                // Without a /Matrix the pattern uses the identity matrix [1 0 0 1 0 0].
                double[] matrixArray = new double[] { 1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixObject = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixObject != null)
                    matrixArray = DriveContext.ProcessBookmark(matrixObject);

                graphicPattern.Matrix = new PdfMatrix(matrixArray[0], matrixArray[1], matrixArray[2], matrixArray[3], matrixArray[4], matrixArray[5]);

                // The cell is drawn in a fresh state whose CTM is the pattern matrix alone, not
                // the current page CTM.
                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                state.CTM = new PdfMatrix(graphicPattern.Matrix);

                PdfCosArray bboxObject = patternDictionary[PdfNames.BBox] as PdfCosArray;
                PdfPatternColorSpace patternColorSpace;
                double[] fallbackColor;

                // Without a BBox array of at least four numbers, the cell is not parsed. The
                // pattern is still assigned below, with no Bbox set.
                if (bboxObject != null)
                {
                    double[] bboxArray = DriveContext.ProcessBookmark(bboxObject);
                    if (bboxArray.Length >= 4)
                    {
                        // The cell runs between BeginPattern and EndPattern, with the same
                        // handlers attached, so its drawing reaches the painter inside that
                        // bracket.
                        graphicPattern.Bbox = bboxArray;

                        //line below is enough to intersect with pattern boundaries
                        this.BeginPattern(graphicPattern, state);

                        // The cell parser uses AllContent instead of the page's layer target, and
                        // it is not added to processors.
                        MemoryQueue processer = new MemoryQueue(state, this.globalCache, this.pageIndex, this.renderingErrors, this.workBuffer, this.graphicPath, PdfLayerRenderTarget.AllContent, this.settingsDictionary, this.useWorkerThreads, this.renderThreadCount);
                        processer.Context = pattern.PatternContainer;
                        processer.EditBuilder = this.imageDecoderContext;
                        processer.UncheckClient = this.errorHandling;

                        this.AttachHandlers(processer);
                        processer.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true, parents);
                        this.DetachHandlers(processer);

                        this.EndPattern(graphicPattern);
                    }
                }

                // The pattern goes into the stroke or fill slot. The slot's current colour becomes
                // the fallback colour for uncoloured patterns.
                if (isStroke)
                {
                    fallbackColor = graphicsState.StrokeColor;
                    graphicsState.StrokePattern = graphicPattern;
                    patternColorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else
                {
                    fallbackColor = graphicsState.FillColor;
                    graphicsState.FillPattern = graphicPattern;
                    patternColorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
                }

                // For an uncoloured pattern, the underlying colour space is the second entry of an
                // array such as [/Pattern /DeviceRGB]. Only the three device spaces are
                // recognised, and any other name leaves ArgbFill unset.
                if (paintType == 2) //uncolored pattern, set fallback color for stroke and fill
                {
                    PdfColorSpace colorSpace = null;
                    PdfCosArray underlyingColorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
                    if (underlyingColorSpaceArray != null)
                        if (underlyingColorSpaceArray.Length > 1 && underlyingColorSpaceArray[1] is PdfCosName)
                        {
                            string underlyingColorSpaceName = ((PdfCosName)underlyingColorSpaceArray[1]).Value;
                            switch (underlyingColorSpaceName) //only this color spaces must be defined for pattern's underlying color space - PDF Reference v1.7, p.218 (or 173 on memory)
                            {
                                case "DeviceRGB":
                                    colorSpace = PdfRgbColorSpace.Instance;
                                    break;
                                case "DeviceCMYK":
                                    colorSpace = PdfCmykColorSpace.Instance;
                                    break;
                                case "DeviceGray":
                                    colorSpace = PdfGrayColorSpace.Instance;
                                    break;
                            }

                            if (colorSpace != null)
                            {
                                // ArgbFill packs alpha 0xFF with the converted RGB bytes. RGB
                                // {255, 0, 0} gives 0xFFFF0000. unchecked is needed because
                                // 0xff000000 is larger than int.MaxValue.
                                byte[] argb = new byte[3];
                                colorSpace.ConvertToRgb(fallbackColor, 0, argb, 0);
                                graphicPattern.ArgbFill = unchecked((int)0xff000000 + (argb[0] << 16) + (argb[1] << 8) + argb[2]);
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Draws a text run. One font kind is sent to ShowGlyphProcedures. For the rest, all glyph
        /// outlines are gathered into the shared graphic path, which is then filled, stroked or
        /// clipped according to the text rendering mode.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState graphicsState)
        {
            if (graphicsState.ProcessCondition.GenerateWindow.SelectToolbox.EditPackage == ReferenceStream.previousSession)
            {
                this.ShowGlyphProcedures(graphicsState);
            }
            else
            {
                PdfMatrix matrix = null;
                // The shared path receives CopyPartition before any glyph is added, and
                // CheckSelection after all of them.
                this.graphicPath.CopyPartition();
                int pc = 0;

                for (int i = 0; i < graphicsState.FreeResource.Count; i++)
                {
                    // Each glyph matrix takes its linear part from ClearBitmap and its translation
                    // from the glyph's own X and Y.
                    matrix = new PdfMatrix(graphicsState.ClearBitmap);
                    matrix.TX = graphicsState.FreeResource[i].X;
                    matrix.TY = graphicsState.FreeResource[i].Y;

                    if (graphicsState.FreeResource[i].VectorGlyph != null)
                    {
                        // Glyphs without a VectorGlyph add nothing. For each outline element, the
                        // point count is recorded before it is appended, and SelectToolbox
                        // receives that count together with the glyph matrix.
                        for (int j = 0; j < graphicsState.FreeResource[i].VectorGlyph.ProcessBookmark.Count; j++)
                        {
                            this.graphicPath.SplitLine(matrix.TX, matrix.TY);
                            pc = this.graphicPath.PointsCount;

                            this.graphicPath.PublishBitmap(graphicsState.FreeResource[i].VectorGlyph.ProcessBookmark[j]);
                            this.graphicPath.SelectToolbox(matrix, pc);
                            this.graphicPath.SearchToolbox();
                        }
                    }
                }
                this.graphicPath.CheckSelection();

                // A clip left by earlier Clip-mode text is applied and cleared before text in any
                // other mode is drawn.
                if (graphicsState.TextRenderingMode != PdfTextRenderingMode.Clip) //dont clip when text is going to be clipping path
                    if (graphicsState.FormatMemory != null)
                    {
                        this.ClipPath(graphicsState.FormatMemory, graphicsState, PdfFillMode.NonZero, false);
                        graphicsState.FormatMemory = null;
                    }

                // Combined modes always run in the order fill, stroke, clip. Invisible draws
                // nothing.
                switch (graphicsState.TextRenderingMode)
                {
                    case PdfTextRenderingMode.Fill:
                        this.FillPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        this.StrokePath(this.graphicPath, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        this.FillPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        this.StrokePath(this.graphicPath, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.Clip:
                        // Clip-mode runs accumulate into FormatMemory: the first run copies the
                        // path, and later runs append to it until text in another mode applies it.
                        if (graphicsState.FormatMemory != null)
                            graphicsState.FormatMemory.PublishBitmap(this.graphicPath);
                        else
                            graphicsState.FormatMemory = new ExtensibleGraphicPath(this.graphicPath);
                        break;
                    case PdfTextRenderingMode.Invisible:
                        break;
                    case PdfTextRenderingMode.FillClip:
                        this.FillPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        this.ClipPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        this.StrokePath(this.graphicPath, graphicsState, true);
                        this.ClipPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        this.FillPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        this.StrokePath(this.graphicPath, graphicsState, true);
                        this.ClipPath(this.graphicPath, graphicsState, PdfFillMode.NonZero, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws each glyph by wrapping its procedure stream in a synthetic form XObject and
        /// passing it to DrawFormXObject.
        /// </summary>
        private void ShowGlyphProcedures(PdfRenderingGraphicsState graphicsState)
        {
            PdfMatrix matrix = null;
            PageList pt = graphicsState.ProcessCondition.GenerateWindow.SelectToolbox as PageList;

            // If the font dictionary lacks /Resources, the page's resources are written into it.
            // This changes the font dictionary itself.
            if (graphicsState.FontDictionary[PdfNames.Resources] == null)
                graphicsState.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];

            // A copied state is used in which the stroke colour and colour space equal the fill
            // ones, so strokes inside a glyph procedure take the text fill colour.
            PdfRenderingGraphicsState pdfOutlineGraphicsState = new PdfRenderingGraphicsState(graphicsState);
            pdfOutlineGraphicsState.StrokeColor = graphicsState.FillColor;
            pdfOutlineGraphicsState.StrokeColorSpace = graphicsState.FillColorSpace;

            double[] dArray = new double[3];

            for (int i = 0; i < pdfOutlineGraphicsState.FreeResource.Count; i++)
            {
                matrix = new PdfMatrix(pdfOutlineGraphicsState.ClearBitmap);
                matrix.TX = pdfOutlineGraphicsState.FreeResource[i].X;
                matrix.TY = pdfOutlineGraphicsState.FreeResource[i].Y;

                // The CTM is reset to the outer CTM for each glyph before the glyph matrix is
                // multiplied in, so glyph offsets do not pile up.
                pdfOutlineGraphicsState.CTM.UpdateFrom(graphicsState.CTM);
                pdfOutlineGraphicsState.CTM.Multiply(matrix);

                PdfMatrix charProcMatrix = pt.InsertAction;
                // Glyphs whose procedure stream is null are skipped.
                PdfStream charProc = pt.DisableMenuItem(pdfOutlineGraphicsState.FreeResource[i].GlyphIndex);
                if (charProc != null)
                {
                    bool d0 = pdfOutlineGraphicsState.ProcessCondition.HideAssembly(pdfOutlineGraphicsState.FreeResource[i].GlyphIndex, dArray);

                    // If HideAssembly leaves the third value at 0, it is replaced with 10.
                    if (dArray[2] == 0)
                        dArray[2] = 10;

                    charProc.Position = 0;
                    byte[] buffer = new byte[charProc.Length];
                    int r = charProc.Read(buffer, 0, buffer.Length);
                    PdfCosStream s = new PdfCosStream();
                    s.Stream = buffer;

                    PdfCosArray bboxObject = new PdfCosArray();
                    // The synthetic BBox is a square of ±(value × 10) around the origin. For 10
                    // that is [-100 -100 100 100], and for 50 it is [-500 -500 500 500].
                    bboxObject.Add(new PdfCosNumber((double)0 - dArray[2] * 10));
                    bboxObject.Add(new PdfCosNumber((double)0 - dArray[2] * 10));
                    bboxObject.Add(new PdfCosNumber((double)0 + dArray[2] * 10));
                    bboxObject.Add(new PdfCosNumber((double)0 + dArray[2] * 10));
                    s[PdfNames.BBox] = bboxObject;

                    // The Matrix entry lists the six values of InsertAction in M11, M12, M21, M22,
                    // TX, TY order, which is the order DrawFormXObject reads back as the form
                    // matrix.
                    PdfCosArray matrixObject = new PdfCosArray();
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.M11));
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.M12));
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.M21));
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.M22));
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.TX));
                    matrixObject.Add(new PdfCosNumber(charProcMatrix.TY));
                    s[PdfNames.Matrix] = matrixObject;

                    s[PdfNames.Resources] = pdfOutlineGraphicsState.FontDictionary[PdfNames.Resources];

                    // Each glyph starts a new parents set, so the same procedure can be drawn for
                    // many glyphs without being treated as recursion.
                    this.DrawFormXObject(s, pdfOutlineGraphicsState, true, new HashSet<PdfCosDictionary>());
                }
            }
        }

        /// <summary>
        /// The BBox is copied before being converted through the page matrix, so the painter gets
        /// both the original and the page-space bounds.
        /// </summary>
        private void BeginTransparencyGroup(double[] groupBbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            double[] bbox = new double[groupBbox.Length];
            Array.Copy(groupBbox, bbox, groupBbox.Length);

            DriveHelper.PublishTeltanex(this.pageMatrix, bbox);

            this.graphicPainter.ProcessRegistry(groupBbox, bbox, graphicsState, transparencyGroup);
        }

        /// <summary>
        /// Closes the group opened by BeginTransparencyGroup by forwarding the state and group to
        /// the painter's SelectSolution.
        /// </summary>
        private void EndTransparencyGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup transparencyGroup)
        {
            this.graphicPainter.SelectSolution(graphicsState, transparencyGroup);
        }
        #endregion
    }
}
