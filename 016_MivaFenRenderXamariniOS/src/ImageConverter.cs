/*
 * Renders one PDF page, and then its visible annotations, by parsing content with
 * PartitionAttribute parsers and turning their events into calls on a ConditionQueue renderer.
 * Connect builds the page matrix, stores the renderer and calls RenderPage. RenderPage joins the
 * page's content streams, parses them, and then draws each visible annotation through its
 * appearance stream. Form XObjects, soft masks, tiling patterns and glyph procedures are each
 * drawn by a nested parser wired to the same handlers, so drawing recurses through RenderForm.
 * Settings captured in RenderPage are shared by every nested parser, and RegisterConnection
 * cancels by stopping the parsers listed in activeParsers.
 */
namespace MivaFen.Render.Xamarin.iOS {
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
    /// <summary>
    /// Serves one page index. Its fields are filled by the constructor, Connect and RenderPage
    /// before any parser event handler runs, and the handlers read them without checks.
    /// </summary>
    internal class ImageConverter {
        /// <summary>
        /// Set in RenderPage and handed unchanged to every PartitionAttribute this instance
        /// creates, including nested form and pattern parsers.
        /// </summary>
        private bool multiThreaded;
        /// <summary>
        /// Comes from settings.RenderThreadCount, with 0 replaced by 1. It is passed with
        /// multiThreaded to every parser.
        /// </summary>
        private int threadCount;
        /// <summary>
        /// A 1,048,576-byte array allocated once in the constructor and given to every parser this
        /// instance creates, so all nested parsers share the same buffer.
        /// </summary>
        private byte[] workBuffer;
        /// <summary>
        /// When true, RenderForm and ApplyGraphicsState skip passing BBoxes through
        /// ComponentEditor.ResolveCommand. ApplyGraphicsState then puts the mask matrix into CTM
        /// for the renderer call instead.
        /// </summary>
        private bool nextGenEngine;
        private PdfPage pdfPage;
        private int pageIndex;
        /// <summary>
        /// The caller's list, passed to every parser. RenderPage also appends a GenericError to it
        /// when it swallows an unexpected exception.
        /// </summary>
        private List<PdfRenderingError> errors;
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Built in Connect. Pattern paint calls, BeginGroup and the old-engine soft-mask path pass
        /// it on or map BBoxes with it.
        /// </summary>
        private PdfMatrix pageMatrix;
        /// <summary>
        /// Assigned in Connect just before RenderPage. Every handler calls through it, so no
        /// handler may fire before Connect.
        /// </summary>
        private ConditionQueue renderer;
        /// <summary>
        /// Holds the page or form parsers currently parsing, so RegisterConnection can call Stop on
        /// them.
        /// </summary>
        private List<PartitionAttribute> activeParsers;
        private PdfImageDecoderContext imageDecoderContext;
        private PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Taken from settings.IncreaseVector in RenderPage and shared by all parsers.
        /// </summary>
        private Dictionary<long, object> resourceCache;
        private PdfLayerRenderTarget layerRenderTarget;
        private PdfCosDictionary optionalContentConfig;
        /// <summary>
        /// Set only by RegisterConnection and never reset, so one cancel ends all further work for
        /// this instance.
        /// </summary>
        private bool cancelled;
        internal ImageConverter(PdfPage page, int pageIndex, List<PdfRenderingError> errors) {
            this.pdfPage = page;
            this.activeParsers = new List<PartitionAttribute>();
            this.cancelled = false;
            this.nextGenEngine = false;
            this.pageIndex = pageIndex;
            this.errors = errors;
            this.workBuffer = new byte[1048576];
        }
        /// <summary>
        /// Returns the page index given to the constructor.
        /// </summary>
        internal int SaveAssistant {
            get {
                return this.pageIndex;
            }
        }
        /// <summary>
        /// Computes the page matrix from the crop box and rotation, records the renderer, and then
        /// renders the page, unless RegisterConnection already ran. The width and height are passed
        /// on to RenderPage.
        /// </summary>
        internal void Connect(PdfTileRenderer tileRenderer, ConditionQueue renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options) {
            PdfStandardRectangle cropBox = this.pdfPage.CropBox;
            // A page without a CropBox uses its MediaBox for both the matrix and the bounds.
            if (cropBox == null) {
                cropBox = this.pdfPage.MediaBox;
            }
            // The crop box is rebuilt through a BoundingBox from its four corner values, and the
            // resulting X1/Y1/X2/Y2 are used from here on.
            BoundingBox bbox = new BoundingBox(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY);
            cropBox = new PdfStandardRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);
            this.pageMatrix = new PdfMatrix();
            double x = 1;
            double y = 1;
            // The page matrix starts as a translation by (-LLX, -URY), is multiplied by a scale of
            // (1, -1), and then by the page rotation.
            this.pageMatrix.Translate(-cropBox.LLX, -cropBox.URY);
            this.pageMatrix.Multiply(PdfMatrix.ScaledMatrix(x, -y), true);
            this.pageMatrix.Multiply(PdfMatrix.RotatedMatrix(this.pdfPage.Rotation), true);
            // Either of two options switches to the next-gen path here. RenderPage later sets
            // nextGenEngine again from the first option alone, so the second option affects only
            // the surface bounds and matrix chosen in this block.
            if (options.ContainsKey(DiskCollection.ToggleOptions(3463)) || options.ContainsKey(DiskCollection.ToggleOptions(30219))) {
                this.nextGenEngine = true;
                if (settings.RenderingSurface != null) {
                    // Moves the base surface bounds to the origin while keeping their width and
                    // height.
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (tileRenderer != null) {
                    // With a tile renderer, its own rendering matrix for the crop box and rotation
                    // replaces the matrix built above.
                    this.pageMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, this.pdfPage.Rotation);
                }
            }
            // A cancel that arrives before this point skips rendering entirely, and the renderer
            // is not stored.
            if (false == this.cancelled) {
                this.renderer = renderer;
                this.RenderPage(renderer, width, height, settings, options);
            }
        }
        /// <summary>
        /// Cancels rendering: sets the flag that RenderPage checks between streams and annotations,
        /// and stops every parser listed in activeParsers at that moment.
        /// </summary>
        internal void RegisterConnection() {
            this.cancelled = true;
            for (int i = 0; i < this.activeParsers.Count; i++) {
                this.activeParsers[i].Stop();
            }
        }
        /// <summary>
        /// Copies render settings into fields for the nested parsers, joins the page content into
        /// one stream, parses it with the handlers attached, and then draws annotations. Exceptions
        /// are rethrown or recorded according to settings.ErrorHandling.
        /// </summary>
        private void RenderPage(ConditionQueue renderer, double width, double height, PdfRendererSettings settings, Dictionary<string, string> options) {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.optionalContentConfig = settings.CloneSolution;
            this.fontSubstitution = settings.FontSubstitution;
            this.resourceCache = settings.IncreaseVector;
            // Overwrites the value Connect may have set, using only the first next-gen option.
            this.nextGenEngine = options.ContainsKey(DiskCollection.ToggleOptions(3463));
            this.errorHandling = settings.ErrorHandling;
            PdfStandardRectangle cropBox = this.pdfPage.CropBox;
            if (cropBox == null) {
                cropBox = this.pdfPage.MediaBox;
            }
            // One decoder context, with its flags set from the options, is shared by the page
            // parser and every form and pattern parser created later.
            this.imageDecoderContext = new PdfImageDecoderContext();
            this.imageDecoderContext.DecodeForRendering = options.ContainsKey(DiskCollection.ToggleOptions(30244));
            this.imageDecoderContext.DecodeForNextGenEngine = options.ContainsKey(DiskCollection.ToggleOptions(3463));
            this.imageDecoderContext.DecodeForNextGenNativeEngine = options.ContainsKey(DiskCollection.ToggleOptions(30277));
            this.imageDecoderContext.DecodeToBgra = options.ContainsKey(DiskCollection.ToggleOptions(30314));
            this.imageDecoderContext.AlignStrideTo4Bytes = options.ContainsKey(DiskCollection.ToggleOptions(30339));
            this.imageDecoderContext.Force32BitImages = options.ContainsKey(DiskCollection.ToggleOptions(30378));
            // Contents may be an array of streams or a single stream. Any other value leaves
            // stream null, so no page content is parsed, but annotations are still drawn.
            MivaFen.Core.Cos.PdfCosArray array = this.pdfPage.CosDictionary[PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
            PdfStream stream = null;
            if (array != null) {
                stream = new PdfBlockStream();
                // The joined stream gets a fixed two-byte prefix here and a matching two-byte
                // suffix after the loop.
                stream.WriteByte(113);
                stream.WriteByte(10);
                for (int i = 0; i < array.Length; i++) {
                    // A cancel during joining returns before anything is parsed or drawn.
                    if (this.cancelled) {
                        return;
                    }
                    PdfCosStream s = array[i] as PdfCosStream;
                    if (s != null) {
                        // Each decoded stream is copied in whole, followed by one separator byte
                        // so that the last token of one stream cannot run into the first of the
                        // next. Array entries that are not streams are skipped.
                        s.DecodedStream.WriteTo(stream);
                        stream.WriteByte(32);
                    }
                }
                stream.WriteByte(81);
                stream.WriteByte(10);
                // Both branches pass the finished stream and the crop box to
                // PdfPageRenderer.JoinDeployment before parsing.
                PdfPageRenderer.JoinDeployment(stream, cropBox);
            }
            else {
                PdfCosStream s = this.pdfPage.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (s != null) {
                    // With a single Contents stream, its DecodedStream object is used directly and
                    // one byte is appended to it.
                    stream = s.DecodedStream;
                    stream.WriteByte(10);
                    PdfPageRenderer.JoinDeployment(stream, cropBox);
                }
            }
            if (this.cancelled) {
                return;
            }
            // Multi-threaded parsing is chosen for a viewer context, for an explicit thread count,
            // or when the renderer is a ResourceHelper.
            this.multiThreaded = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderer is ResourceHelper;
            this.threadCount = settings.RenderThreadCount;
            if (this.threadCount == 0) {
                this.threadCount = 1;
            }
            try {
                // The page-level parser uses the page's own graphics state. Form and pattern
                // parsers use the constructor overload that takes a starting state.
                PartitionAttribute page = new PartitionAttribute(this.resourceCache, this.pageIndex, this.errors, this.workBuffer, settings.LayerRenderTarget, settings.CloneSolution, this.multiThreaded, this.threadCount);
                if (stream != null) {
                    // The stream was just written, so it is rewound before parsing.
                    stream.Position = 0;
                    page.keywordsEnabled = this.fontSubstitution;
                    page.DisconnectVector = this.imageDecoderContext;
                    page.Context = this.pdfPage;
                    page.GenerateDeployment = this.errorHandling;
                    // While the page parser is in activeParsers, RegisterConnection can stop it.
                    // Attach and detach bracket the parse so its events reach this object's
                    // handlers only during this call.
                    this.activeParsers.Add(page);
                    this.AttachParser(page);
                    page.ParseContent(stream, true, true);
                    this.DetachParser(page);
                    this.activeParsers.Remove(page);
                }
                // Text, image and graphics drawing are forced on while annotations are drawn, and
                // the caller's settings are restored afterwards, also after an exception or a cancel
                // return.
                bool text = settings.RenderText;
                bool images = settings.RenderImages;
                bool graphics = settings.RenderGraphics;
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;
                try {
                bool ok;
                // Annotations are drawn after the page content, in list order, so they paint over
                // it. A cancel between annotations returns at once, and the finally block below
                // still restores the settings.
                for (int i = 0; i < this.pdfPage.Annotations.Count; i++) {
                    if (this.cancelled) {
                        return;
                    }
                    ok = true;
                    // An annotation with an OC dictionary is drawn only if the parser's
                    // AttachTeltanex accepts that dictionary for the current layer target.
                    PdfCosDictionary annotationCosDictionary = this.pdfPage.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                    if (annotationCosDictionary != null) {
                        ok = page.AttachTeltanex(annotationCosDictionary, settings.LayerRenderTarget);
                    }
                    // Form-field widgets need RenderFormFields and a visibility other than Hidden.
                    // All other annotations need RenderAnnotations and must be neither Hidden nor
                    // Invisible.
                    if (ok && (this.pdfPage.Annotations[i].Type == PdfAnnotationType.FormField ? (this.pdfPage.Annotations[i] as PdfFieldWidget).Visibility != PdfFieldWidgetVisibility.Hidden && settings.RenderFormFields : settings.RenderAnnotations && !this.pdfPage.Annotations[i].Hidden && !this.pdfPage.Annotations[i].Invisible)) {
                        this.RenderAnnotation(this.pdfPage.Annotations[i]);
                    }
                }
                } finally {
                settings.RenderText = text;
                settings.RenderImages = images;
                settings.RenderGraphics = graphics;
                }
            } catch (PdfInvalidPageContentException) {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.Default || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            } catch (PdfInvalidDataException) {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
            } catch (Exception ex) {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw;
                }
                PdfRenderingError err = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, ex.Message);
                this.errors.Add(err);
            }
        }
        /// <summary>
        /// Picks the annotation's normal appearance stream, generating one if needed, and draws it
        /// as a form whose CTM maps the appearance BBox onto the annotation's Rect.
        /// </summary>
        private void RenderAnnotation(PdfAnnotation annotation) {
            PdfCosStream appStream = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null) {
                // A check widget uses the appearance for its current Checked state. Without that
                // appearance, it is not drawn, because generation below excludes check widgets.
                PdfAnnotationAppearance appearance = checkWidget.Checked ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (appearance != null) {
                    appStream = appearance.CosDictionary as PdfCosStream;
                }
            }
            else {
                if (annotation.NormalAppearance != null) {
                    appStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }
            // An appearance is generated only for a non-check annotation whose visual rectangle
            // has positive width and height.
            if (appStream == null && checkWidget == null && annotation.VisualRectangle != null) {
                PdfVisualRectangle rect = annotation.VisualRectangle;
                if (rect.Width > 0) {
                    if (rect.Height > 0) {
                        annotation.CreateAppearance(true);
                        if (annotation.NormalAppearance != null) {
                            appStream = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                        }
                    }
                }
            }
            if (appStream != null) {
                PdfCosArray rectArray = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rectArray != null) {
                    double llx = rectArray.GetElementAsNumber(0);
                    double lly = rectArray.GetElementAsNumber(1);
                    double urx = rectArray.GetElementAsNumber(2);
                    double ury = rectArray.GetElementAsNumber(3);
                    // The Rect corners are sorted, so [300 250 100 200] becomes llx 100, lly 200,
                    // urx 300, ury 250.
                    if (urx < llx) {
                        double temp = urx;
                        urx = llx;
                        llx = temp;
                    }
                    if (ury < lly) {
                        double temp = ury;
                        ury = lly;
                        lly = temp;
                    }
                    double rectWidth = urx - llx;
                    double rectHeight = ury - lly;
                    PdfCosArray bBoxArray = appStream[PdfNames.BBox] as PdfCosArray;
                    // Drawing needs a BBox and a Rect size that is nonzero and below 65535 in both
                    // directions.
                    if (bBoxArray != null && rectWidth != 0 && rectHeight != 0 && rectWidth < UInt16.MaxValue && rectHeight < UInt16.MaxValue) {
                        double[] bbox = new double[4] {
                            bBoxArray.GetElementAsNumber(0), bBoxArray.GetElementAsNumber(1), bBoxArray.GetElementAsNumber(2), bBoxArray.GetElementAsNumber(3) };
                        if (bbox[2] < bbox[0]) {
                            double temp = bbox[2];
                            bbox[2] = bbox[0];
                            bbox[0] = temp;
                        }
                        if (bbox[3] < bbox[1]) {
                            double temp = bbox[3];
                            bbox[3] = bbox[1];
                            bbox[1] = temp;
                        }
                        PdfCosArray matrixArray = appStream[PdfNames.Matrix] as PdfCosArray;
                        // The sorted BBox array is handed to ComponentEditor.ResolveCommand with
                        // the appearance Matrix, or with an identity matrix if there is none, and
                        // the scale below is computed from the array as it stands after that call.
                        ComponentEditor.ResolveCommand(matrixArray != null ? ComponentEditor.AllocateDirectory(matrixArray) : new PdfMatrix(), bbox);
                        // Example: Rect 200 x 50 at (100, 200) with BBox [10 5 110 30] gives w = 2
                        // and h = 2, llxs = 100 - 20 = 80 and llys = 200 - 10 = 190, so the BBox
                        // corner (10, 5) lands at (100, 200). A zero-size BBox side gives a scale
                        // of 0.
                        double w = bbox[2] == bbox[0] ? 0 : rectWidth / (bbox[2] - bbox[0]);
                        double h = bbox[3] == bbox[1] ? 0 : rectHeight / (bbox[3] - bbox[1]);
                        double llxs = llx - bbox[0] * w;
                        double llys = lly - bbox[1] * h;
                        // The appearance starts from a fresh graphics state with only this
                        // scale-and-translate CTM, not from the state left by the page content.
                        PdfRenderingGraphicsState info = new PdfRenderingGraphicsState();
                        info.CTM = new PdfMatrix {
                            M11 = w,
                            M22 = h,
                            TX = llxs,
                            TY = llys
                        };
                        this.RenderForm(appStream, info, false);
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes the fourteen handlers of this class to the parser's events. Every
        /// ParseContent call here is preceded by this and followed by DetachParser, and the two
        /// lists must stay identical so each handler is removed exactly once.
        /// </summary>
        private void AttachParser(PartitionAttribute parser) {
            parser.lockHeader += this.SaveState;
            parser.wrapperSet += this.RestoreState;
            parser.logLength += this.UpdateState;
            parser.captionInitialized += this.StrokePath;
            parser.firstNames += this.FillPath;
            parser.urlInstance += this.FillStrokePath;
            parser.lastName += this.ClipPath;
            parser.managerMap += this.PaintShading;
            parser.valuesDisposed += this.ApplyGraphicsState;
            parser.logSet += this.DrawImage;
            parser.parentName += this.DrawInlineImage;
            parser.childVariable += this.RenderForm;
            parser.activeCancel += this.SetPattern;
            parser.messageMap += this.RenderText;
        }
        /// <summary>
        /// Removes exactly the fourteen handlers that AttachParser added.
        /// </summary>
        private void DetachParser(PartitionAttribute parser) {
            parser.lockHeader -= this.SaveState;
            parser.wrapperSet -= this.RestoreState;
            parser.logLength -= this.UpdateState;
            parser.captionInitialized -= this.StrokePath;
            parser.firstNames -= this.FillPath;
            parser.urlInstance -= this.FillStrokePath;
            parser.lastName -= this.ClipPath;
            parser.managerMap -= this.PaintShading;
            parser.valuesDisposed -= this.ApplyGraphicsState;
            parser.logSet -= this.DrawImage;
            parser.parentName -= this.DrawInlineImage;
            parser.childVariable -= this.RenderForm;
            parser.activeCancel -= this.SetPattern;
            parser.messageMap -= this.RenderText;
        }
        /// <summary>
        /// SaveState, RestoreState and UpdateState forward the parser's state changes to the
        /// renderer. RenderForm and ApplyGraphicsState call the same renderer methods directly.
        /// </summary>
        private void SaveState(PdfRenderingGraphicsState graphicsState) {
            this.renderer.AttachView(graphicsState);
        }
        private void RestoreState(PdfRenderingGraphicsState graphicsState) {
            this.renderer.EditPage(graphicsState);
        }
        private void UpdateState(PdfRenderingGraphicsState graphicsState) {
            this.renderer.SplitDirectory(graphicsState);
        }
        /// <summary>
        /// Strokes a path. A null stroke color space draws nothing, and a non-pattern color space
        /// is passed straight to the renderer's JoinDeployment.
        /// </summary>
        private void StrokePath(GraphicPath path, PdfRenderingGraphicsState graphicsState, bool isText) {
            if (graphicsState.StrokeColorSpace != null) {
                // A pattern stroke is bracketed by the renderer's AttachView and EditPage, with
                // ListRegistry on the path first. The pattern is then painted as a shading, or via
                // Connect with the page matrix for a tiling pattern.
                if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.StrokePattern != null) {
                    if (graphicsState.StrokePattern.Shading != null) {
                        this.renderer.AttachView(graphicsState);
                        this.renderer.ListRegistry(path, graphicsState);
                        this.renderer.PublishConnection(graphicsState.StrokePattern.Shading, graphicsState, false, true);
                        // ClipDepth is decremented between painting and EditPage on both pattern
                        // branches. FillPath does the same.
                        graphicsState.ClipDepth--;
                        this.renderer.EditPage(graphicsState);
                    }
                    else {
                        this.renderer.AttachView(graphicsState);
                        this.renderer.ListRegistry(path, graphicsState);
                        this.renderer.Connect(path, graphicsState, this.pageMatrix, true);
                        graphicsState.ClipDepth--;
                        this.renderer.EditPage(graphicsState);
                    }
                }
                else {
                    this.renderer.JoinDeployment(path, graphicsState, isText);
                }
            }
        }
        /// <summary>
        /// Fills a path the same way StrokePath strokes one: nothing for a null fill color space,
        /// the renderer's ListDirectory for ordinary colors, and a bracketed DetachAspect plus
        /// shading or tiling paint for patterns. For text, isText is passed on.
        /// </summary>
        private void FillPath(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText) {
            if (graphicsState.FillColorSpace != null) {
                if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern && graphicsState.FillPattern != null) {
                    if (graphicsState.FillPattern.Shading != null) {
                        this.renderer.AttachView(graphicsState);
                        this.renderer.DetachAspect(path, graphicsState, fillMode, isText);
                        this.renderer.PublishConnection(graphicsState.FillPattern.Shading, graphicsState, isText, false);
                        graphicsState.ClipDepth--;
                        this.renderer.EditPage(graphicsState);
                    }
                    else {
                        this.renderer.AttachView(graphicsState);
                        this.renderer.DetachAspect(path, graphicsState, fillMode, isText);
                        this.renderer.Connect(path, graphicsState, this.pageMatrix, isText);
                        graphicsState.ClipDepth--;
                        this.renderer.EditPage(graphicsState);
                    }
                }
                else {
                    this.renderer.ListDirectory(path, graphicsState, fillMode, isText);
                }
            }
        }
        /// <summary>
        /// Fills first and then strokes the same path. For a zero line width, the miter limit is
        /// set to 0 only during the stroke and restored afterwards.
        /// </summary>
        private void FillStrokePath(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText) {
            this.FillPath(path, graphicsState, fillMode, isText);
            double miterLimitBackup = graphicsState.MiterLimit;
            if (graphicsState.LineWidth == 0) {
                graphicsState.MiterLimit = 0;
            }
            this.StrokePath(path, graphicsState, isText);
            if (graphicsState.LineWidth == 0) {
                graphicsState.MiterLimit = miterLimitBackup;
            }
        }
        /// <summary>
        /// Calls DisposeProject on the path before handing it to the renderer's DetachAspect as a
        /// clip. RenderForm and RenderText use this for BBox clips and text clips.
        /// </summary>
        private void ClipPath(GraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool isText) {
            path.DisposeProject();
            this.renderer.DetachAspect(path, graphicsState, fillMode, isText);
        }
        /// <summary>
        /// A shading paint operator reaches the renderer with the flags true and false, while
        /// pattern-filled paths pass isText and false, and pattern strokes pass false and true.
        /// </summary>
        private void PaintShading(GraphicShading shading, PdfRenderingGraphicsState graphicsState) {
            this.renderer.PublishConnection(shading, graphicsState, true, false);
        }
        /// <summary>
        /// Image XObjects and inline images go to different renderer methods, DisposeProject and
        /// AddActivity.
        /// </summary>
        private void DrawImage(GraphicImage image, PdfRenderingGraphicsState graphicsState) {
            this.renderer.DisposeProject(image, graphicsState);
        }
        private void DrawInlineImage(GraphicImage image, PdfRenderingGraphicsState graphicsState) {
            this.renderer.AddActivity(image, graphicsState);
        }
        /// <summary>
        /// Draws a form stream under the given state. It multiplies the form Matrix into a copy of
        /// the CTM, clips to the BBox, optionally opens a transparency group, and parses the form
        /// content with a nested parser that uses the same handlers. Nested forms, annotation
        /// appearances, soft masks and glyph procedures all come through here, so drawing can
        /// recurse.
        /// </summary>
        private void RenderForm(PdfCosStream formStream, PdfRenderingGraphicsState graphicsState, bool isGlyph) {
            PdfMatrix formMatrix = new PdfMatrix(graphicsState.CTM);
            PdfFormXObject form = new PdfFormXObject(formStream);
            PdfMatrix matrix = form.Matrix;
            if (matrix != null) {
                formMatrix.Multiply(matrix, false);
            }
            // The form is parsed on a copy of the caller's state, so state changes inside the form
            // do not reach the caller's state object.
            PdfRenderingGraphicsState state = new PdfRenderingGraphicsState(graphicsState);
            state.ExtractStore = true;
            state.CTM = formMatrix;
            state.SelectDisk = DiskCollection.ToggleOptions(30411);
            PdfCosArray bboxArray = formStream[PdfNames.BBox] as PdfCosArray;
            if (bboxArray != null) {
                double[] bbox = RegistryOptions.ToggleOptions(bboxArray);
                // A BBox that reads exactly [32768, 32768, -32768, -32768] makes the form return
                // without drawing. A BBox with fewer than four numbers also draws nothing.
                if (bbox.Length >= 4 && bbox[0] == 32768 && bbox[1] == 32768 && bbox[2] == -32768 && bbox[3] == -32768) {
                    return;
                }
                if (bbox.Length >= 4) {
                    // The clip rectangle is built from the BBox in form space before any mapping
                    // below, and it is applied under the form CTM.
                    GraphicPath rect = this.CreateRectanglePath(bbox);
                    // With a non-Normal blend mode or a soft mask, the old engine maps the BBox
                    // into device space here. A transparency group with the Normal blend mode and
                    // no soft mask does so below instead, so the BBox is transformed at most once
                    // on these paths.
                    if (graphicsState.BlendMode != PdfBlendMode.Normal || graphicsState.SaveAddin != null) {
                        if (!this.nextGenEngine) {
                            ComponentEditor.ResolveCommand(formMatrix, bbox);
                        }
                    }
                    // A transparency group gets BeginGroup before the save and EndGroup after the
                    // restore, so the clip and content sit inside the group.
                    PdfTransparencyGroup group = form.TransparencyGroup as PdfTransparencyGroup;
                    if (group != null) {
                        if (graphicsState.BlendMode == PdfBlendMode.Normal && graphicsState.SaveAddin == null && !this.nextGenEngine) {
                            ComponentEditor.ResolveCommand(formMatrix, bbox);
                        }
                        this.BeginGroup(bbox, state, group);
                    }
                    // The save comes before the clip, so RestoreState after parsing also removes
                    // the BBox clip.
                    this.SaveState(state);
                    formMatrix = state.CTM;
                    this.ClipPath(rect, state, PdfFillMode.Clip, false);
                    // The nested parser gets the page's cache, buffers, layer target,
                    // optional-content config, decoder context, font substitution and error mode,
                    // and the form itself as its Context.
                    PartitionAttribute page = new PartitionAttribute(state, this.resourceCache, this.pageIndex, this.errors, this.workBuffer, this.layerRenderTarget, this.optionalContentConfig, this.multiThreaded, this.threadCount);
                    page.GenerateDeployment = this.errorHandling;
                    page.keywordsEnabled = this.fontSubstitution;
                    page.Context = new PdfFormXObject(formStream);
                    page.DisconnectVector = this.imageDecoderContext;
                    this.activeParsers.Add(page);
                    this.AttachParser(page);
                    // Invalid content inside a form is rethrown in Default and
                    // ThrowExceptionForAnyErrors modes and is otherwise ignored, so the rest of
                    // the form's cleanup still runs. Other exceptions propagate to RenderPage's
                    // handlers.
                    try {
                        page.ParseContent(formStream.DecodedStream, true, false);
                    } catch (PdfInvalidPageContentException) {
                        if (this.errorHandling == PdfRenderingErrorHandling.Default || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                            throw;
                        }
                    }
                    // HandleEndParsing is called for form parsers, but not for the page parser or
                    // pattern parsers.
                    page.HandleEndParsing();
                    this.DetachParser(page);
                    this.activeParsers.Remove(page);
                    this.RestoreState(state);
                    if (group != null) {
                        // EndGroup receives the caller's state, not the form's copy.
                        this.EndGroup(graphicsState, group);
                    }
                }
            }
        }
        /// <summary>
        /// Applies an ExtGState change. With a soft mask (SaveAddin), it sets up the mask from the
        /// mask BBox, draws the mask form into it, and finishes it, and then always passes the
        /// state to the renderer's RegisterFile.
        /// </summary>
        private void ApplyGraphicsState(PdfRenderingGraphicsState graphicsState) {
            if (graphicsState.SaveAddin != null) {
                double[] bbox = RegistryOptions.ToggleOptions(graphicsState.SaveAddin.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray);
                PdfMatrix maskMatrix = new PdfMatrix(graphicsState.CTM);
                // backUpMatrix keeps the original CTM object, because the next-gen branch swaps
                // CTM to the mask matrix only for the RegisterConnection call.
                PdfMatrix backUpMatrix = graphicsState.CTM;
                if (graphicsState.SaveAddin.Mask.Matrix != null) {
                    maskMatrix.Multiply(graphicsState.SaveAddin.Mask.Matrix, false);
                }
                // The old engine passes the mask BBox through the mask matrix and then through the
                // page matrix. The next-gen engine leaves the BBox as read and sets CTM instead.
                if (!this.nextGenEngine) {
                    ComponentEditor.ResolveCommand(maskMatrix, bbox);
                    ComponentEditor.ResolveCommand(this.pageMatrix, bbox);
                }
                else {
                    graphicsState.CTM = maskMatrix;
                }
                this.renderer.RegisterConnection(bbox, graphicsState);
                graphicsState.CTM = backUpMatrix;
                // The mask form is drawn on a copy with no soft mask, the Normal blend mode and
                // full alpha. Without a soft mask and with the Normal blend mode, RenderForm does
                // not take its first BBox mapping branch.
                PdfRenderingGraphicsState info2 = new PdfRenderingGraphicsState(graphicsState);
                info2.SaveAddin = null;
                info2.BlendMode = PdfBlendMode.Normal;
                info2.FillAlpha = 1;
                info2.StrokeAlpha = 1;
                PdfGroupXObject group2 = graphicsState.SaveAddin.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is set to null while its form is drawn and put back
                // afterwards.
                graphicsState.SaveAddin.Mask.TransparencyGroup = null;
                this.RenderForm(graphicsState.SaveAddin.Mask.CosDictionary as PdfCosStream, info2, false);
                graphicsState.SaveAddin.Mask.TransparencyGroup = group2;
                // The renderer's RegisterConnection and RemoveIcon bracket the mask form drawing,
                // and both receive the original state.
                this.renderer.RemoveIcon(graphicsState);
            }
            this.renderer.RegisterFile(graphicsState);
        }
        /// <summary>
        /// Builds a closed rectangle path: a command-1 item at (bbox[0], bbox[1]), command-2 items
        /// at (bbox[2], bbox[1]), (bbox[2], bbox[3]) and (bbox[0], bbox[3]), and a final command-6
        /// item with no points. The caller must supply at least four values.
        /// </summary>
        private GraphicPath CreateRectanglePath(double[] bbox) {
            GraphicPathItem item1 = new GraphicPathItem();
            item1.ItemCommand = 1;
            item1.Points = new double[2] {
                bbox[0], bbox[1] };
            GraphicPath rect = new GraphicPath(item1);
            GraphicPathItem item2 = new GraphicPathItem();
            item2.ItemCommand = 2;
            item2.Points = new double[2] {
                bbox[2], bbox[1] };
            rect.DetachAspect(item2);
            GraphicPathItem item3 = new GraphicPathItem();
            item3.ItemCommand = 2;
            item3.Points = new double[2] {
                bbox[2], bbox[3] };
            rect.DetachAspect(item3);
            GraphicPathItem item4 = new GraphicPathItem();
            item4.ItemCommand = 2;
            item4.Points = new double[2] {
                bbox[0], bbox[3] };
            rect.DetachAspect(item4);
            GraphicPathItem item5 = new GraphicPathItem();
            item5.ItemCommand = 6;
            item5.Points = new double[0];
            rect.DetachAspect(item5);
            return rect;
        }
        /// <summary>
        /// BeginPattern and EndPattern bracket the parsing of a tiling pattern cell in SetPattern.
        /// </summary>
        private void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState graphicsState) {
            this.renderer.HideBitmap(pattern, graphicsState);
        }
        private void EndPattern(GraphicPattern pattern) {
            this.renderer.SaveAssistant(pattern);
        }
        /// <summary>
        /// Handles only PatternType 1, with a missing type counting as 1. Other pattern types
        /// change nothing. It draws the pattern cell between BeginPattern and EndPattern and then
        /// installs the pattern as the stroke or fill pattern.
        /// </summary>
        private void SetPattern(PdfCosDictionary patternDictionary, PdfRenderingGraphicsState graphicsState, bool stroke) {
            if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 1) == 1) {
                PdfTilingPattern tilingPattern = null;
                // PaintType 1 makes a colored tiling pattern. Any other value makes an uncolored
                // one, but only the value 2 gets a fill color below.
                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                if (paintType == 1) {
                    tilingPattern = new PdfColoredTilingPattern(1, 1);
                }
                else {
                    tilingPattern = new PdfUncoloredTilingPattern(1, 1);
                }
                tilingPattern.PatternContainer = new PdfFormXObject(patternDictionary as PdfCosStream);
                GraphicPattern pattern = new GraphicPattern();
                // XStep and YStep default to 0, and the Matrix defaults to identity.
                pattern.XStep = patternDictionary.GetKeyValueAsNumber(PdfNames.XStep, 0);
                pattern.YStep = patternDictionary.GetKeyValueAsNumber(PdfNames.YStep, 0);
                double[] matrix = new double[6] {
                    1, 0, 0, 1, 0, 0 };
                PdfCosArray matrixArray = patternDictionary[PdfNames.Matrix] as PdfCosArray;
                if (matrixArray != null) {
                    matrix = RegistryOptions.ToggleOptions(matrixArray);
                }
                pattern.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                // The cell is parsed on a fresh state whose CTM is only the pattern matrix,
                // independent of the current page CTM.
                PdfRenderingGraphicsState state = new PdfRenderingGraphicsState();
                state.CTM = new PdfMatrix(pattern.Matrix);
                PdfCosArray bboxArray = patternDictionary[PdfNames.BBox] as PdfCosArray;
                if (bboxArray != null) {
                    double[] bbox = RegistryOptions.ToggleOptions(bboxArray);
                    // Without a BBox of at least four numbers, the pattern is still installed, but
                    // no cell content is parsed.
                    if (bbox.Length >= 4) {
                        pattern.Bbox = bbox;
                        this.BeginPattern(pattern, state);
                        // The cell parser uses PdfLayerRenderTarget.AllContent whatever the page's
                        // layer target, and it is not added to activeParsers.
                        PartitionAttribute page = new PartitionAttribute(state, this.resourceCache, this.pageIndex, this.errors, this.workBuffer, PdfLayerRenderTarget.AllContent, this.optionalContentConfig, this.multiThreaded, this.threadCount);
                        page.Context = tilingPattern.PatternContainer;
                        page.DisconnectVector = this.imageDecoderContext;
                        page.GenerateDeployment = this.errorHandling;
                        this.AttachParser(page);
                        page.ParseContent((patternDictionary as PdfCosStream).DecodedStream, true, true);
                        this.DetachParser(page);
                        this.EndPattern(pattern);
                    }
                }
                double[] c;
                PdfPatternColorSpace patternColorSpace;
                // The stroke flag decides which pattern slot is set and which current color and
                // pattern color space are read.
                if (stroke) {
                    c = graphicsState.StrokeColor;
                    graphicsState.StrokePattern = pattern;
                    patternColorSpace = graphicsState.StrokeColorSpace as PdfPatternColorSpace;
                }
                else {
                    c = graphicsState.FillColor;
                    graphicsState.FillPattern = pattern;
                    patternColorSpace = graphicsState.FillColorSpace as PdfPatternColorSpace;
                }
                if (paintType == 2) {
                    PdfColorSpace baseSpace = null;
                    PdfCosArray patternColorSpaceArray = patternColorSpace.CosObject as PdfCosArray;
                    if (patternColorSpaceArray != null) {
                        if (patternColorSpaceArray.Length > 1) {
                            // For an uncolored pattern, the second element of the pattern color
                            // space array is compared with three base color space names. An
                            // unmatched name, or an element that is not a name, leaves ArgbFill
                            // unset.
                            if (patternColorSpaceArray[1] is PdfCosName) {
                                string colorSpaceName = (patternColorSpaceArray[1] as PdfCosName).Value;
                                if (colorSpaceName == DiskCollection.ToggleOptions(2875)) {
                                    baseSpace = new PdfRgbColorSpace();
                                }
                                else if (colorSpaceName == DiskCollection.ToggleOptions(2896)) {
                                    baseSpace = new PdfCmykColorSpace();
                                }
                                else if (colorSpaceName == DiskCollection.ToggleOptions(2919)) {
                                    baseSpace = new PdfGrayColorSpace();
                                }
                                if (baseSpace != null) {
                                    byte[] rgb = new byte[3];
                                    baseSpace.ConvertToRgb(c, 0, rgb, 0);
                                    // Packs the converted color with full alpha. For example, rgb
                                    // (255, 128, 0) gives 0xFF000000 + 0xFF0000 + 0x8000 + 0 =
                                    // 0xFFFF8000.
                                    pattern.ArgbFill = unchecked((int)0xff000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws a text run. For one font kind, it hands off to RenderType3Text. Otherwise it
        /// merges every glyph outline into one path and fills, strokes or clips it according to
        /// TextRenderingMode.
        /// </summary>
        private void RenderText(PdfRenderingGraphicsState graphicsState) {
            if (graphicsState.RegisterNetwork.ToggleAddin.SplitDirectory.AllocateMemory == PartitionInfo.optionsInstance) {
                this.RenderType3Text(graphicsState);
            }
            else {
                PdfMatrix matrix = null;
                GraphicPath shapeCurves = new GraphicPath();
                for (int k = 0; k < graphicsState.JoinMenu.Count; k++) {
                    // Each glyph gets a copy of BuildPage with its translation replaced by the
                    // glyph position. Glyphs without a VectorGlyph add nothing to the path.
                    matrix = new PdfMatrix(graphicsState.BuildPage);
                    matrix.TX = graphicsState.JoinMenu[k].X;
                    matrix.TY = graphicsState.JoinMenu[k].Y;
                    if (graphicsState.JoinMenu[k].VectorGlyph != null) {
                        for (int i = 0; i < graphicsState.JoinMenu[k].VectorGlyph.ToggleOptions.Count; i++) {
                            GraphicPath glyphCurves = new GraphicPath(graphicsState.JoinMenu[k].VectorGlyph.ToggleOptions[i]);
                            glyphCurves.IncreaseVector(matrix);
                            glyphCurves.PublishConnection(matrix.TX, matrix.TY);
                            glyphCurves.DisposeProject();
                            shapeCurves.ListDirectory(glyphCurves);
                        }
                    }
                }
                // ListRegistry runs once on the merged path before any mode is applied.
                shapeCurves.ListRegistry();
                // A clip collected from earlier Clip-mode text is applied and cleared before any
                // other mode draws. In Clip mode, the pending clip keeps growing instead.
                if (graphicsState.TextRenderingMode != PdfTextRenderingMode.Clip) {
                    if (graphicsState.BuildEmulator != null) {
                        this.ClipPath(graphicsState.BuildEmulator, graphicsState, PdfFillMode.Clip, false);
                        graphicsState.BuildEmulator = null;
                    }
                }
                // Fill-based modes pass PdfFillMode.Clip as the fill mode. The clip modes apply
                // the merged path as a clip right after painting it.
                switch(graphicsState.TextRenderingMode) {
                    case PdfTextRenderingMode.Fill:
                        this.FillPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        break;
                    case PdfTextRenderingMode.Stroke:
                        this.StrokePath(shapeCurves, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.FillStroke:
                        this.FillPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        this.StrokePath(shapeCurves, graphicsState, true);
                        break;
                    case PdfTextRenderingMode.FillClip:
                        this.FillPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        this.ClipPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        break;
                    case PdfTextRenderingMode.StrokeClip:
                        this.StrokePath(shapeCurves, graphicsState, true);
                        this.ClipPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        break;
                    case PdfTextRenderingMode.FillStrokeClip:
                        this.FillPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        this.StrokePath(shapeCurves, graphicsState, true);
                        this.ClipPath(shapeCurves, graphicsState, PdfFillMode.Clip, true);
                        break;
                    // Clip mode only records the glyph path in BuildEmulator, either appending to
                    // an existing pending clip or starting one. It takes effect with the next text
                    // drawn in another mode.
                    case PdfTextRenderingMode.Clip:
                        if (graphicsState.BuildEmulator != null) {
                            graphicsState.BuildEmulator.ListDirectory(shapeCurves);
                        }
                        else {
                            graphicsState.BuildEmulator = shapeCurves;
                        }
                        break;
                    case PdfTextRenderingMode.Invisible:
                        break;
                }
            }
        }
        /// <summary>
        /// Draws each glyph as a form. The glyph's content stream from the DomainQueue font is
        /// wrapped in a new stream that carries a synthetic BBox, the font's ConnectServer matrix
        /// and the font's resources, and then drawn through RenderForm.
        /// </summary>
        private void RenderType3Text(PdfRenderingGraphicsState graphicsState) {
            PdfMatrix matrix = null;
            DomainQueue t3 = graphicsState.RegisterNetwork.ToggleAddin.SplitDirectory as DomainQueue;
            // A font with no Resources gets the page's Resources written into its own dictionary,
            // so later glyph streams and later runs of this font see them.
            if (graphicsState.FontDictionary[PdfNames.Resources] == null) {
                graphicsState.FontDictionary[PdfNames.Resources] = this.pdfPage.CosDictionary[PdfNames.Resources];
            }
            // The copy sets the stroke color and color space to the fill color and color space
            // before any glyph is drawn.
            PdfRenderingGraphicsState localState = new PdfRenderingGraphicsState(graphicsState);
            localState.StrokeColor = graphicsState.FillColor;
            localState.StrokeColorSpace = graphicsState.FillColorSpace;
            double[] glyphOffsets = new double[3];
            for (int k = 0; k < localState.JoinMenu.Count; k++) {
                matrix = new PdfMatrix(localState.BuildPage);
                matrix.TX = localState.JoinMenu[k].X;
                matrix.TY = localState.JoinMenu[k].Y;
                // The CTM is reset from the caller's CTM for each glyph before that glyph's
                // position matrix is multiplied in, so offsets do not add up across glyphs.
                localState.CTM.UpdateFrom(graphicsState.CTM);
                localState.CTM.Multiply(matrix);
                PdfMatrix matrix2 = t3.ConnectServer;
                PdfStream stream = t3.ChangePartition(localState.JoinMenu[k].GlyphIndex);
                // A glyph index for which ChangePartition returns no stream is skipped.
                if (stream != null) {
                    localState.RegisterNetwork.SelectDirectory(localState.JoinMenu[k].GlyphIndex, glyphOffsets);
                    // A third offset value of 0 is replaced by 10, so the BBox is never empty.
                    if (glyphOffsets[2] == 0) {
                        glyphOffsets[2] = 10;
                    }
                    stream.Position = 0;
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    PdfCosStream charStream = new PdfCosStream();
                    charStream.Stream = data;
                    PdfCosArray bboxArray = new PdfCosArray();
                    // The BBox is a square of half-size ten times the third offset. For example,
                    // 10 gives [-100 -100 100 100] and 50 gives [-500 -500 500 500].
                    bboxArray.Add(new PdfCosNumber(-glyphOffsets[2] * 10));
                    bboxArray.Add(new PdfCosNumber(-glyphOffsets[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphOffsets[2] * 10));
                    bboxArray.Add(new PdfCosNumber(glyphOffsets[2] * 10));
                    charStream[PdfNames.BBox] = bboxArray;
                    PdfCosArray matrixArray = new PdfCosArray();
                    matrixArray.Add(new PdfCosNumber(matrix2.M11));
                    matrixArray.Add(new PdfCosNumber(matrix2.M12));
                    matrixArray.Add(new PdfCosNumber(matrix2.M21));
                    matrixArray.Add(new PdfCosNumber(matrix2.M22));
                    matrixArray.Add(new PdfCosNumber(matrix2.TX));
                    matrixArray.Add(new PdfCosNumber(matrix2.TY));
                    charStream[PdfNames.Matrix] = matrixArray;
                    charStream[PdfNames.Resources] = localState.FontDictionary[PdfNames.Resources];
                    // Glyph streams go through the same path as form XObjects, including the BBox
                    // clip and a nested parser.
                    this.RenderForm(charStream, localState, true);
                }
            }
        }
        /// <summary>
        /// Gives the renderer both the BBox as received and a copy passed through the page matrix.
        /// The copy keeps the caller's array unchanged.
        /// </summary>
        private void BeginGroup(double[] bbox, PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group) {
            double[] scaled = new double[bbox.Length];
            Array.Copy(bbox, scaled, bbox.Length);
            ComponentEditor.ResolveCommand(this.pageMatrix, scaled);
            this.renderer.InsertPane(bbox, scaled, graphicsState, group);
        }
        /// <summary>
        /// Closes the group opened by BeginGroup. RenderForm passes the caller's state here, not
        /// the form's copy.
        /// </summary>
        private void EndGroup(PdfRenderingGraphicsState graphicsState, PdfTransparencyGroup group) {
            this.renderer.RemoveEditor(graphicsState, group);
        }
    }
}
