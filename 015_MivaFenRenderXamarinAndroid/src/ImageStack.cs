/*
 * Draws a PDF page, or a single annotation, onto a ServerFactory surface by parsing content
 * streams with CommanselneNoer parsers and forwarding their drawing events to the handlers below.
 * RenderPageToRenderingContext builds appearanceMatrix from the crop or media box and the page
 * rotation. RebulidRendering then joins the page content streams, parses them, and draws each
 * visible annotation's appearance as a form. Form XObjects, soft masks, tiling pattern cells and
 * glyph procedures each get a child parser through RenderForm or RenderFunction, and these share
 * renderTarget, decoderContext, errors and activeForms. Cancel sets a flag that the loops check
 * and stops every parser listed in renderers.
 */
using System;
using System.Collections.Generic;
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


namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Renders one page, or one annotation, by parsing content streams with a CommanselneNoer and
    /// forwarding each drawing event to the current ServerFactory. One instance keeps per-render
    /// state (decoder context, error handling, active forms), so it is not meant for two renders at
    /// once.
    /// </summary>
    internal class ImageStack
    {
        /// <summary>
        /// Scratch path that RenderText fills with glyph outlines on each call; in AddToPath mode
        /// its content is copied or appended into PrintTextFile rather than kept by reference.
        /// </summary>
        ExtensibleGraphicPath path;
        /// <summary>
        /// Computed from the settings on each render and handed to every CommanselneNoer this
        /// instance creates, child parsers included.
        /// </summary>
        bool includeTextAnnotations;
        /// <summary>
        /// settings.RenderThreadCount with 0 replaced by 1; forwarded unchanged to every parser,
        /// nested ones included.
        /// </summary>
        int renderThredCount;
        byte[] renderTarget;
        /// <summary>
        /// When true, RenderForm and RenderGroup skip passing bounds through
        /// ImageLoader.TestSolution, and RenderGroup instead swaps the mask matrix into the state's
        /// CTM for the ReplaceClient call.
        /// </summary>
        bool isContRender;
        PdfPage page;
        int pageIndex;
        List<MivaFen.Rendering.PdfRenderingError> errors;
        PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Assigned only in RenderPageToRenderingContext; pattern painting (OrderQueue),
        /// RenderGroup and BeginGroup read it.
        /// </summary>
        PdfMatrix appearanceMatrix;
        /// <summary>
        /// Surface that every event handler draws on; both entry points assign it before any
        /// parsing starts.
        /// </summary>
        ServerFactory visualContext;
        /// <summary>
        /// Parsers whose ParseContent may be running, kept so Cancel can call Stop on them; each is
        /// removed once its parse returns.
        /// </summary>
        List<CommanselneNoer> renderers;
        PdfImageDecoderContext decoderContext;
        PdfFontSubstitution fontSubstitution;
        Dictionary<long, object> colorSpaceCache;
        PdfLayerRenderTarget layerRenderTarget;
        PdfCosDictionary renderSettings;
        /// <summary>
        /// Form streams on the current RenderForm call chain; a form already in the set is skipped,
        /// so a form that draws itself, directly or through other forms, ends instead of recursing
        /// without limit.
        /// </summary>
        HashSet<PdfCosStream> activeForms = new HashSet<PdfCosStream>();
        /// <summary>
        /// Set by Cancel and not cleared anywhere here, so after a cancel this instance draws
        /// nothing further through the page path.
        /// </summary>
        bool canceled;
        /// <summary>
        /// The errors list belongs to the caller and is passed to every parser; errors that are
        /// recorded rather than thrown end up in it.
        /// </summary>
        internal ImageStack(PdfPage page, int pageIndex, List<PdfRenderingError> errors)
        {

            this.page = page;
            this.renderers = new List<CommanselneNoer>();
            this.canceled = false;
            this.isContRender = false;
            this.pageIndex = pageIndex;
            this.errors = errors;
            // This buffer is shared by every CommanselneNoer created here, including nested form
            // and pattern renderers. They run one after another on the same call path rather than
            // side by side.
            this.renderTarget = new byte[1048576];
            this.path = new ExtensibleGraphicPath();
        }

        /// <summary>
        /// Page index that this instance passes to its parsers and uses when it records a
        /// PdfRenderingError.
        /// </summary>
        internal int ErrorPageIndex
        {
            get
            {
                return pageIndex;
            }
        }

        /// <summary>
        /// Prepares the page-to-surface matrix and then hands the actual drawing to
        /// RebulidRendering, unless Cancel has already been called.
        /// </summary>
        internal void RenderPageToRenderingContext(PdfTileRenderer tileRenderer, ServerFactory renderingSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> config)
        {


            // The crop box takes priority; the media box is used only when the page has no crop
            // box.
            var box = page.CropBox;
            if (box == null)
            {
                box = page.MediaBox;
            }

            // The box is rebuilt from the BoundingBox corners, so the lines below read LLX and URY
            // from this copy and not from the page's own rectangle object.
            var bbox = new BoundingBox(box.LLX, box.LLY, box.URX, box.URY);
            box = new PdfStandardRectangle((double)bbox.X1, (double)bbox.Y1, (double)bbox.X2, (double)bbox.Y2);



            appearanceMatrix = new PdfMatrix();
            // Both factors are fixed at 1, so the matrix keeps PDF units one to one and only
            // moves, flips and rotates.
            double scaleX = 1;
            double scaleY = 1;

            // Translating by (-LLX, -URY) and then scaling y by -1 puts the top-left corner at the
            // origin with y growing downward. With a 0,0,612,792 box, (0,792) goes to (0,0) and
            // (0,0) goes to (0,-792), which the flip turns into (0,792). The page rotation is
            // applied last.
            appearanceMatrix.Translate(-box.LLX, -box.URY);
            appearanceMatrix.Multiply(PdfMatrix.ScaledMatrix(scaleX, -scaleY), true);
            appearanceMatrix.Multiply(PdfMatrix.RotatedMatrix(page.Rotation), true);
            // Either config key switches this instance to the alternate mode. In that mode the
            // surface bounds move to the origin with their size kept, and a tile renderer's own
            // matrix replaces the one built above.
            if (config.ContainsKey(StreamSettings.UpdateDisk(2199)) || config.ContainsKey(StreamSettings.UpdateDisk(2224)))
            {

                this.isContRender = true;
                if (settings.RenderingSurface != null)
                {
                    settings.RenderingSurface.BaseSurface.Bounds = new BoundingBox(0, 0, settings.RenderingSurface.BaseSurface.Bounds.Width, settings.RenderingSurface.BaseSurface.Bounds.Height);
                }

                if (tileRenderer != null)
                {
                    appearanceMatrix = tileRenderer.GraphicRenderer.GetRenderingMatrix(box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
                }
            }
            // A Cancel that arrived before this point skips drawing entirely, and EditProcess is
            // not called.
            if (!this.canceled)
            {
                // The surface is assigned before RebulidRendering because the handlers that it
                // attaches draw through visualContext.
                this.visualContext = renderingSurface;
                RebulidRendering(renderingSurface, width, height, settings, config);
            }

        }


        /// <summary>
        /// Draws one annotation without building appearanceMatrix, so pattern and group handlers
        /// use whatever value the field already holds.
        /// </summary>
        internal void RenderAnnotationToRenderingContext(PdfAnnotation annotation, ServerFactory renderingSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> config, int renderingMode)
        {
            this.visualContext = renderingSurface;
            RenderAnnotation(annotation, renderingSurface, width, height, settings, config, renderingMode);

        }

        /// <summary>
        /// Stop reaches only the parsers in renderers at this moment; the content and annotation
        /// loops notice the flag at their next check and return.
        /// </summary>
        internal void Cancel()
        {
            this.canceled = true;
            for (var i = 0; i < renderers.Count; i++)
            {
                renderers[i].Stop();
            }
        }



        /// <summary>
        /// Copies the settings into fields so that child parsers created later by RenderForm and
        /// RenderFunction inherit the same layer target, font substitution, colour cache and error
        /// mode.
        /// </summary>
        void RebulidRendering(ServerFactory renderingSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> config)
        {
            this.layerRenderTarget = settings.LayerRenderTarget;
            this.renderSettings = settings.RebuildServer;
            this.fontSubstitution = settings.FontSubstitution;
            this.colorSpaceCache = settings.SaveGroup;
            // Both keys that the caller accepts are checked here as well, so isContRender matches
            // the caller's test.
            this.isContRender = config.ContainsKey(StreamSettings.UpdateDisk(2199)) || config.ContainsKey(StreamSettings.UpdateDisk(2224));
            this.errorHandling = settings.ErrorHandling;
            var box = page.CropBox;
            if (box == null)
            {
                box = page.MediaBox;
            }

            // A new decoder context is made per render; each flag is true when its config key is
            // present, and the key's value is never read.
            this.decoderContext = new PdfImageDecoderContext();
            this.decoderContext.DecodeForRendering = config.ContainsKey(StreamSettings.UpdateDisk(2249));
            this.decoderContext.DecodeForNextGenEngine = config.ContainsKey(StreamSettings.UpdateDisk(2199));
            this.decoderContext.DecodeForNextGenNativeEngine = config.ContainsKey(StreamSettings.UpdateDisk(2282));
            this.decoderContext.DecodeToBgra = config.ContainsKey(StreamSettings.UpdateDisk(2319));
            this.decoderContext.AlignStrideTo4Bytes = config.ContainsKey(StreamSettings.UpdateDisk(2344));
            this.decoderContext.Force32BitImages = config.ContainsKey(StreamSettings.UpdateDisk(2383));


            // When Contents is an array, its streams are joined into one buffer inside q ... Q,
            // with a space after each stream. The space stops the last token of one stream from
            // merging with the first token of the next: a stream ending in Q followed by one
            // starting with q would otherwise read Qq.
            PdfCosArray contents = page.CosDictionary[PdfNames.Contents] as PdfCosArray;
            PdfStream decodedStream = null;
            if (contents != null)
            {
                decodedStream = new PdfBlockStream();
                decodedStream.WriteByte((byte)'q');
                decodedStream.WriteByte((byte)'\n');
                for (int i = 0; i < contents.Length; i++)
                {
                    // Cancel is checked before each content stream is appended, so a long Contents
                    // array stops early.
                    if (this.canceled)
                        return;

                    PdfCosStream content = contents[i] as PdfCosStream;
                    // Array entries that are not streams are skipped without an error.
                    if (content != null)
                    {
                        content.DecodedStream.WriteTo(decodedStream);
                        decodedStream.WriteByte((byte)' ');
                    }
                }
                decodedStream.WriteByte((byte)'Q');
                decodedStream.WriteByte((byte)'\n');
                PdfPageRenderer.CopyAddin(decodedStream, box);
            }
            else
            {
                // A single Contents stream is parsed straight from its DecodedStream with a
                // newline appended and no q/Q wrapper, unlike the array case.
                PdfCosStream content = page.CosDictionary[PdfNames.Contents] as PdfCosStream;
                if (content != null)
                {
                    decodedStream = content.DecodedStream;
                    decodedStream.WriteByte((byte)'\n');
                    PdfPageRenderer.CopyAddin(decodedStream, box);
                }
            }

            if (this.canceled)
                return;

            // Text annotations are included for a viewer context, for any positive thread count,
            // or when the surface is a ControlFactory.
            this.includeTextAnnotations = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingSurface is ControlFactory;

            // 0 becomes 1 so no parser receives a zero count; any other value, negative included,
            // passes through as it is.
            this.renderThredCount = settings.RenderThreadCount;
            if (this.renderThredCount == 0)
            {
                this.renderThredCount = 1;
            }

            try
            {

                // The parser is created even when there is no page content, because the annotation
                // loop below uses its HideMethod for optional content checks.
                CommanselneNoer renderer = new CommanselneNoer(colorSpaceCache, pageIndex, errors, this.renderTarget, settings.LayerRenderTarget, settings.RebuildServer, this.includeTextAnnotations, this.renderThredCount);

                if (decodedStream != null)
                {
                    // Writing left the position at the end of the buffer, so it is rewound before
                    // parsing or the parser would read nothing.
                    decodedStream.Position = 0;

                    renderer.queryInitialized = fontSubstitution;


                    renderer.NavigateGroup = decoderContext;
                    renderer.Context = page;

                    renderer.ViewPane = errorHandling;

                    // The parser is added to the list before parsing so that Cancel can stop it
                    // mid-parse. Its events are attached only for the duration of this parse and
                    // released afterward.
                    renderers.Add(renderer);

                    AttchRenderEvents(renderer);
                    renderer.ParseContent(decodedStream, true, true);
                    ReleaseRenderEvents(renderer);
                    bool removed = renderers.Remove(renderer);
                }

                bool renderText = settings.RenderText;
                bool renderImages = settings.RenderImages;
                bool renderGraphics = settings.RenderGraphics;

                // Annotations are always drawn with text, images and graphics enabled, whatever
                // the page settings say. The saved flags are put back in the finally below, also
                // on a cancel inside the loop or an exception.
                settings.RenderText = true;
                settings.RenderImages = true;
                settings.RenderGraphics = true;

                try
                {
                // Annotations are drawn only when settings.Data is null; otherwise only the page
                // content appears.
                if (settings.Data == null)
                {
                    bool validRender;
                    for (int i = 0; i < page.Annotations.Count; i++)
                    {
                        if (this.canceled)
                            return;

                        validRender = true;

                        // An annotation with an OC dictionary is drawn only if HideMethod accepts
                        // it for the layer target; annotations without OC always pass this test.
                        PdfCosDictionary optionalContent = page.Annotations[i].CosDictionary[PdfNames.OC] as PdfCosDictionary;
                        if (optionalContent != null)
                        {
                            validRender = renderer.HideMethod(optionalContent, settings.LayerRenderTarget);
                        }

                        if (validRender)
                        {
                            // Form field widgets are filtered only by NoView visibility and
                            // RenderFormFields. All other annotations need RenderAnnotations and
                            // must be neither Hidden nor Invisible.
                            if (page.Annotations[i].Type == PdfAnnotationType.FormField)
                            {
                                PdfFieldWidget fieldWidget = page.Annotations[i] as PdfFieldWidget;
                                if (fieldWidget.Visibility == PdfFieldWidgetVisibility.NoView)
                                    continue;
                                if (settings.RenderFormFields)
                                {
                                    // -1 tells the private RenderAnnotation to use a check
                                    // widget's own checked state.
                                    RenderAnnotation(page.Annotations[i], -1);
                                }
                            }
                            else if (settings.RenderAnnotations && !page.Annotations[i].Hidden && !page.Annotations[i].Invisible)
                            {
                                RenderAnnotation(page.Annotations[i], -1);
                            }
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

                // Reached only when nothing threw and no cancel return happened, so a canceled or
                // failed render does not call EditProcess.
                renderingSurface.EditProcess();

            }
            catch (PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown under either throw mode. Invalid data is
                // rethrown only under ThrowExceptionForAnyErrors. In the other modes both are
                // dropped without adding an entry to errors.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception e)
            {
                // Any other exception is rethrown only under ThrowExceptionForAnyErrors; otherwise
                // its message is recorded as a GenericError for this page, and rendering of the
                // remaining content and annotations stops.
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                errors.Add(error);
            }
        }

        /// <summary>
        /// Repeats the settings and decoder setup of RebulidRendering for a single annotation; here
        /// isContRender depends only on the first of the two config keys.
        /// </summary>
        internal void RenderAnnotation(PdfAnnotation annotation, ServerFactory renderingSurface, double width, double height, PdfRendererSettings settings, Dictionary<string, string> config, int renderingMode)
        {
            layerRenderTarget = settings.LayerRenderTarget;
            renderSettings = settings.RebuildServer;
            fontSubstitution = settings.FontSubstitution;
            colorSpaceCache = settings.SaveGroup;
            isContRender = config.ContainsKey(StreamSettings.UpdateDisk(2199));
            errorHandling = settings.ErrorHandling;


            decoderContext = new PdfImageDecoderContext();
            decoderContext.DecodeForRendering = config.ContainsKey(StreamSettings.UpdateDisk(2249));
            decoderContext.DecodeForNextGenEngine = config.ContainsKey(StreamSettings.UpdateDisk(2199));
            decoderContext.DecodeForNextGenNativeEngine = config.ContainsKey(StreamSettings.UpdateDisk(2282));
            decoderContext.DecodeToBgra = config.ContainsKey(StreamSettings.UpdateDisk(2319));
            decoderContext.AlignStrideTo4Bytes = config.ContainsKey(StreamSettings.UpdateDisk(2344));
            decoderContext.Force32BitImages = config.ContainsKey(StreamSettings.UpdateDisk(2383));

            if (this.canceled)
                return;

            this.includeTextAnnotations = settings.IsViewerContext || settings.RenderThreadCount > 0 || renderingSurface is ControlFactory;

            this.renderThredCount = settings.RenderThreadCount;
            if (this.renderThredCount == 0)
            {
                this.renderThredCount = 1;
            }

            try
            {

                CommanselneNoer renderer = new CommanselneNoer(colorSpaceCache, this.pageIndex, errors, this.renderTarget, settings.LayerRenderTarget, settings.RebuildServer, this.includeTextAnnotations, this.renderThredCount);

                // Drawing goes through the private overload, whose RenderForm call creates its own
                // parser with the fields set above.
                RenderAnnotation(annotation, renderingMode);
                renderingSurface.EditProcess();

            }
            catch (PdfInvalidPageContentException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowException || settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (PdfInvalidDataException)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
            }
            catch (Exception e)
            {
                if (settings.ErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw;
                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.GenericError, e.Message);
                errors.Add(error);
            }
        }

        /// <summary>
        /// Picks an appearance stream, creating one if needed, and maps the appearance BBox onto
        /// the annotation Rect through a fresh graphics state.
        /// </summary>
        void RenderAnnotation(PdfAnnotation annotation, int renderingMode)
        {
            PdfCosStream appearance = null;
            PdfCheckWidget checkWidget = annotation as PdfCheckWidget;
            if (checkWidget != null)
            {
                // renderingMode -1 uses the widget's own Checked value, 1 forces the checked
                // appearance, and any other value, 0 for example, forces the unchecked one.
                bool checkedState = renderingMode == -1 ? checkWidget.Checked : renderingMode == 1;
                var checkAppearance = checkedState ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (checkAppearance != null)
                {
                    appearance = checkAppearance.CosDictionary as PdfCosStream;
                }
            }
            else
            {
                if (annotation.NormalAppearance != null)
                {
                    appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                }
            }

            // Only non-checkbox annotations with a positive-size visual rectangle get a generated
            // appearance; a checkbox with no stream for its state draws nothing.
            if (appearance == null && checkWidget == null && annotation.VisualRectangle != null)
            {
                var visualRectangle = annotation.VisualRectangle;
                if (visualRectangle.Width > 0 && visualRectangle.Height > 0)
                {
                    annotation.CreateAppearance(true);
                    if (annotation.NormalAppearance != null)
                    {
                        appearance = annotation.NormalAppearance.CosDictionary as PdfCosStream;
                    }
                }
            }

            if (appearance != null)
            {
                PdfCosArray rect = annotation.CosDictionary[PdfNames.Rect] as PdfCosArray;
                if (rect != null)
                {
                    double left = rect.GetElementAsNumber(0);
                    double bottom = rect.GetElementAsNumber(1);
                    double right = rect.GetElementAsNumber(2);
                    double top = rect.GetElementAsNumber(3);
                    // Rect corners may be given in any order and are swapped into left < right and
                    // bottom < top. For example, [100 200 50 150] becomes left 50, right 100,
                    // bottom 150, top 200, which is a 50 by 50 area.
                    if (right < left)
                    {
                        var t = right;
                        right = left;
                        left = t;
                    }
                    if (top < bottom)
                    {
                        var t = top;
                        top = bottom;
                        bottom = t;
                    }
                    double appearanceWidth = right - left;
                    double appearanceHeight = top - bottom;

                    PdfCosArray bbox = appearance[PdfNames.BBox] as PdfCosArray;
                    // Annotations with a zero-size Rect, a Rect side of 65535 or more, or no BBox
                    // are skipped without an error.
                    if (bbox != null && appearanceWidth != 0 && appearanceHeight != 0 && appearanceWidth < 65535 && appearanceHeight < 65535)
                    {
                        double[] bounds = new double[] { bbox.GetElementAsNumber(0), bbox.GetElementAsNumber(1), bbox.GetElementAsNumber(2), bbox.GetElementAsNumber(3) };

                        // The BBox is normalised the same way as the Rect so that the widths
                        // computed below are positive.
                        if (bounds[2] < bounds[0])
                        {
                            double t = bounds[2];
                            bounds[2] = bounds[0];
                            bounds[0] = t;
                        }
                        if (bounds[3] < bounds[1])
                        {
                            double t = bounds[3];
                            bounds[3] = bounds[1];
                            bounds[1] = t;
                        }

                        PdfCosArray matrix = appearance[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix formMatrix = matrix != null ? ImageLoader.CleanDisk(matrix) : new PdfMatrix();
                        // The bounds go through ImageLoader.TestSolution together with the form
                        // Matrix (identity when absent) before the scale is computed, so the scale
                        // uses the bounds as that call leaves them.
                        ImageLoader.TestSolution(formMatrix, bounds);

                        // A zero-width or zero-height box gives a scale of 0 instead of dividing
                        // by zero. Example: with Rect left 50, bottom 150, size 50 by 50 and
                        // bounds [0 0 100 100], scaleX = scaleY = 0.5 and (x, y) = (50, 150), so
                        // (0,0) maps to (50,150) and (100,100) to (100,200).
                        double scaleX = bounds[2] != bounds[0] ? appearanceWidth / (bounds[2] - bounds[0]) : 0;
                        double scaleY = bounds[3] != bounds[1] ? appearanceHeight / (bounds[3] - bounds[1]) : 0;
                        double x = left - bounds[0] * scaleX;
                        double y = bottom - bounds[1] * scaleY;

                        // The state starts fresh instead of inheriting page state; RenderForm then
                        // multiplies in the form's own Matrix.
                        var initialState = new PdfRenderingGraphicsState();
                        initialState.CTM = new PdfMatrix(scaleX, 0, 0, scaleY, x, y);
                        RenderForm(appearance, initialState, false);
                    }
                }
            }
        }

        /// <summary>
        /// Wires every parser event to its handler here. ReleaseRenderEvents must list the same
        /// pairs, because removing a newly built delegate works only when its target and method
        /// match one that was added.
        /// </summary>
        void AttchRenderEvents(CommanselneNoer renderer)
        {
            renderer.nextMessage += new FormInfo(SaveState);
            renderer.filterList += new ClientType(RestoreState);
            renderer.lineDisposed += new OutlineAttribute(UpdateState);
            renderer.lastMessage += new TreeNodeSettings(StrokePath);
            renderer.nodeID += new XmlFileAttribute(FillPath);
            renderer.versionMap += new CommandCollection(FillStrokePath);
            renderer.currentPropStore += new ActivatorStream(RenderImage);
            renderer.activeOptions += new OptionsList(RenderShading);
            renderer.generatorInstance += new XmlFileHelper(RenderGroup);
            renderer.nextName += new StreamContext(RenderStencilGlyph);
            renderer.nameLength += new StreamContext(RenderColorGlyph);
            renderer.activeGenerator += new AddinEditor(RenderForm);
            renderer.currentOutput += new ToolboxContext(RenderFunction);
            renderer.optionsDisposed += new AssistantFactory(RenderText);
        }

        void ReleaseRenderEvents(CommanselneNoer renderer)
        {
            renderer.nextMessage -= new FormInfo(SaveState);
            renderer.filterList -= new ClientType(RestoreState);
            renderer.lineDisposed -= new OutlineAttribute(UpdateState);
            renderer.lastMessage -= new TreeNodeSettings(StrokePath);
            renderer.nodeID -= new XmlFileAttribute(FillPath);
            renderer.versionMap -= new CommandCollection(FillStrokePath);
            renderer.currentPropStore -= new ActivatorStream(RenderImage);
            renderer.activeOptions -= new OptionsList(RenderShading);
            renderer.generatorInstance -= new XmlFileHelper(RenderGroup);
            renderer.nextName -= new StreamContext(RenderStencilGlyph);
            renderer.nameLength -= new StreamContext(RenderColorGlyph);
            renderer.activeGenerator -= new AddinEditor(RenderForm);
            renderer.currentOutput -= new ToolboxContext(RenderFunction);
            renderer.optionsDisposed -= new AssistantFactory(RenderText);
        }

        /// <summary>
        /// SaveState and RestoreState forward to the surface and must stay balanced; RenderForm and
        /// the pattern branches below call them in pairs.
        /// </summary>
        void SaveState(PdfRenderingGraphicsState state)
        {
            visualContext.DeleteAction(state);
        }

        void RestoreState(PdfRenderingGraphicsState state)
        {
            visualContext.InsertResource(state);
        }

        void UpdateState(PdfRenderingGraphicsState state)
        {
            visualContext.QuotePath(state);
        }

        /// <summary>
        /// With a pattern stroke colour space and a set StrokePattern, the surface state is saved
        /// first so that everything done between the save and InsertResource is undone by the
        /// restore. Without a pattern it falls through to a plain stroke, and a null stroke colour
        /// space draws nothing.
        /// </summary>
        void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool mask)
        {
            if (state.StrokeColorSpace != null)
            {
                switch (state.StrokeColorSpace.Type)
                {
                    case PdfColorSpaceType.Pattern:
                        if (state.StrokePattern != null)
                        {
                            if (state.StrokePattern.Shading != null)
                            {
                                visualContext.DeleteAction(state);
                                visualContext.ToggleToolbar(path, state);
                                visualContext.CopyAction(state.StrokePattern.Shading, state, false, true);
                                // ClipDepth is lowered by one before the restore, keeping the
                                // state's count in step with the saved level that InsertResource
                                // drops.
                                state.ClipDepth--;
                                visualContext.InsertResource(state);
                                return;
                            }
                            visualContext.DeleteAction(state);
                            visualContext.ToggleToolbar(path, state);
                            visualContext.OrderQueue(path, state, appearanceMatrix, true);
                            state.ClipDepth--;
                            visualContext.InsertResource(state);
                            return;
                        }
                        break;
                }

                visualContext.CopyAddin(path, state, mask);
            }
        }

        /// <summary>
        /// Same structure as StrokePath, using QuoteDisk and CopyResource; textClip is passed
        /// through to the surface calls.
        /// </summary>
        void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip)
        {
            if (state.FillColorSpace != null)
            {
                switch (state.FillColorSpace.Type)
                {
                    case PdfColorSpaceType.Pattern:
                        if (state.FillPattern != null)
                        {
                            if (state.FillPattern.Shading != null)
                            {
                                visualContext.DeleteAction(state);
                                visualContext.QuoteDisk(path, state, fillMode, textClip);
                                visualContext.CopyAction(state.FillPattern.Shading, state, textClip, false);
                                // Lowered by one to match the saved level that InsertResource
                                // drops, as in StrokePath.
                                state.ClipDepth -= 1;
                                visualContext.InsertResource(state);
                                return;
                            }
                            visualContext.DeleteAction(state);
                            visualContext.QuoteDisk(path, state, fillMode, textClip);
                            visualContext.OrderQueue(path, state, appearanceMatrix, textClip);
                            state.ClipDepth -= 1;
                            visualContext.InsertResource(state);
                            return;
                        }
                        break;
                }

                visualContext.CopyResource(path, state, fillMode, textClip);
            }
        }

        /// <summary>
        /// Fills first and then strokes. For a zero line width, the miter limit is set to 0 only
        /// for the stroke and then put back, so the caller's state comes out unchanged.
        /// </summary>
        void FillStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip)
        {
            FillPath(path, state, fillMode, textClip);
            double miterLimit = state.MiterLimit;
            if (state.LineWidth == 0)
                state.MiterLimit = 0;
            StrokePath(path, state, textClip);
            if (state.LineWidth == 0)
                state.MiterLimit = miterLimit;
        }


        /// <summary>
        /// Serves as the parser's image event handler and is also called by RenderForm with the
        /// form's BBox path and by RenderText for the clip text modes.
        /// </summary>
        void RenderImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip)
        {
            path.DeleteAction();
            visualContext.QuoteDisk(path, state, fillMode, textClip);
        }

        void RenderShading(GraphicShading shading, PdfRenderingGraphicsState state)
        {
            visualContext.CopyAction(shading, state, true, false);
        }

        void RenderStencilGlyph(GraphicImage glyph, PdfRenderingGraphicsState state)
        {
            visualContext.ReduceActivity(glyph, state);
        }

        void RenderColorGlyph(GraphicImage glyph, PdfRenderingGraphicsState state)
        {
            visualContext.JoinStore(glyph, state);
        }

        /// <summary>
        /// Draws a form stream with a child parser. The form CTM is the incoming CTM multiplied by
        /// the form Matrix; the state is saved and the BBox path is passed to RenderImage; the
        /// content is parsed; then the state is restored. A transparency group, when present, is
        /// opened before the save and closed after the restore. A form without a BBox draws
        /// nothing.
        /// </summary>
        void RenderForm(PdfCosStream form, PdfRenderingGraphicsState state, bool textClip)
        {
            if (form == null || activeForms.Contains(form))
                return;

            PdfMatrix formCTM = new PdfMatrix(state.CTM);
            PdfFormXObject formXObject = new PdfFormXObject(form);
            PdfMatrix matrix = formXObject.Matrix;
            if (matrix != null)
            {
                formCTM.Multiply(matrix, false);
            }

            PdfRenderingGraphicsState initialState = new PdfRenderingGraphicsState(state);
            initialState.IncreaseConnection = true;
            initialState.CTM = formCTM;
            initialState.NavigatePartition = StreamSettings.UpdateDisk(2416);

            PdfCosArray bbox = form[PdfNames.BBox] as PdfCosArray;
            if (bbox != null)
            {
                double[] bounds = PluginEditor.UpdateDisk(bbox);
                // A BBox that yields fewer than four numbers draws nothing.
                if (bounds.Length < 4)
                    return;

                // This exact inverted box is skipped, and the form content is never parsed.
                if (bounds[0] == 32768 && bounds[1] == 32768 && bounds[2] == -32768 && bounds[3] == -32768)
                    return;

                ExtensibleGraphicPath clipPath = new PartitionHelper(bounds);
                // The two TestSolution calls have opposite conditions, so at most one of them runs
                // and the bounds pass through it at most once before BeginGroup and the clip use
                // them.
                if (state.BlendMode != PdfBlendMode.Compatible || state.ListMethod != null)
                {
                    if (!this.isContRender)
                    {
                        ImageLoader.TestSolution(formCTM, bounds);
                    }
                }
                PdfTransparencyGroup trGroup = formXObject.TransparencyGroup as PdfTransparencyGroup;
                if (trGroup != null)
                {
                    if (state.BlendMode == PdfBlendMode.Compatible && state.ListMethod == null && !this.isContRender)
                    {
                        ImageLoader.TestSolution(formCTM, bounds);
                    }
                    // The group is opened before SaveState and closed after RestoreState, so the
                    // saved state nests inside the group on the surface.
                    BeginGroup(bounds, initialState, trGroup);
                }
                SaveState(initialState);

                RenderImage(clipPath, initialState, PdfFillMode.NonZeroWindingRule, false);

                // The child parser starts from initialState and shares renderTarget, the colour
                // cache and the error list with its parent.
                CommanselneNoer renderer = new CommanselneNoer(initialState, colorSpaceCache, this.pageIndex, errors, this.renderTarget, layerRenderTarget, renderSettings, includeTextAnnotations, this.renderThredCount);


                renderer.ViewPane = errorHandling;
                renderer.queryInitialized = fontSubstitution;
                renderer.Context = new PdfFormXObject(form);
                renderer.NavigateGroup = decoderContext;
                AttchRenderEvents(renderer);
                renderers.Add(renderer);
                // The form is marked active before parsing, and the finally removes it whether the
                // parse ends normally or with an exception.
                activeForms.Add(form);
                try
                {
                    renderer.ParseContent(form.DecodedStream, true, false);
                }
                catch (PdfInvalidPageContentException)
                {
                    // Invalid content inside a form is rethrown only under the two throw modes;
                    // otherwise drawing continues with the closing steps below.
                    if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        throw;

                }
                finally
                {
                    activeForms.Remove(form);
                }

                // HandleEndParsing is called for form parsers here but not for the top-level page
                // parser.
                renderer.HandleEndParsing();
                ReleaseRenderEvents(renderer);
                renderers.Remove(renderer);

                RestoreState(initialState);
                if (trGroup != null)
                {
                    EndGroup(state, trGroup);
                }



            }
        }

        /// <summary>
        /// Handles a soft mask (ListMethod) when one is set, then always calls ChangePlugin on the
        /// surface.
        /// </summary>
        void RenderGroup(PdfRenderingGraphicsState state)
        {
            if (state.ListMethod != null)
            {
                PdfCosArray bbox = state.ListMethod.Mask.CosDictionary[PdfNames.BBox] as PdfCosArray;
                // Mask bounds come from the mask form's BBox, and its matrix is the current CTM
                // multiplied by the mask Matrix.
                double[] bounds = PluginEditor.UpdateDisk(bbox);
                PdfMatrix matrix = new PdfMatrix(state.CTM);
                PdfMatrix oldCTM = state.CTM;
                if (state.ListMethod.Mask.Matrix != null)
                {
                    matrix.Multiply(state.ListMethod.Mask.Matrix, false);
                }
                // In normal mode the bounds go through the mask matrix and appearanceMatrix. In
                // the alternate mode, the state's CTM is replaced by the mask matrix for the
                // ReplaceClient call and put back right after.
                if (!this.isContRender)
                {
                    ImageLoader.TestSolution(matrix, bounds);
                    ImageLoader.TestSolution(appearanceMatrix, bounds);
                }
                else
                {
                    state.CTM = matrix;
                }

                visualContext.ReplaceClient(bounds, state);
                state.CTM = oldCTM;

                // The mask content is drawn from a copy of the state with no mask, Compatible
                // blend mode and both alphas at 1, so the current state's mask and transparency do
                // not alter what the mask form draws.
                PdfRenderingGraphicsState newState = new PdfRenderingGraphicsState(state);
                newState.ListMethod = null;
                newState.BlendMode = PdfBlendMode.Compatible;
                newState.FillAlpha = 1;
                newState.StrokeAlpha = 1;
                PdfGroupXObject saveGroup = state.ListMethod.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is set to null for the duration of RenderForm and
                // then restored, so the mask's own object ends up as it was.
                state.ListMethod.Mask.TransparencyGroup = null;
                RenderForm(state.ListMethod.Mask.CosDictionary as PdfCosStream, newState, false);
                state.ListMethod.Mask.TransparencyGroup = saveGroup;
                visualContext.UnregisterPlugin(state);
            }
            visualContext.ChangePlugin(state);
        }

        /// <summary>
        /// Called before a pattern cell is parsed, and RenderColorGlyphPattern after, so the cell's
        /// drawing falls between the two surface calls.
        /// </summary>
        void RenderStencilGlyphPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            visualContext.ToggleDialog(pattern, state);
        }

        void RenderColorGlyphPattern(GraphicPattern pattern)
        {
            visualContext.GenerateForm(pattern);
        }

        void RenderFunction(PdfCosDictionary pattern, PdfRenderingGraphicsState state, bool stroke)
        {
            // Only PatternType 1, the default when the key is absent, is handled; any other type
            // leaves the state unchanged.
            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 1);
            switch (patternType)
            {
                case 1:
                    PdfTilingPattern tilingPattern = null;
                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                    // PaintType 1, also the default, selects a coloured tiling pattern; any other
                    // value selects an uncoloured one.
                    if (paintType == 1)
                        tilingPattern = new PdfColoredTilingPattern(1, 1);
                    else
                        tilingPattern = new PdfUncoloredTilingPattern(1, 1);

                    tilingPattern.PatternContainer = new PdfFormXObject(pattern as PdfCosStream);
                    GraphicPattern Ifiller = new GraphicPattern();

                    Ifiller.XStep = pattern.GetKeyValueAsNumber(PdfNames.XStep, 0);
                    Ifiller.YStep = pattern.GetKeyValueAsNumber(PdfNames.YStep, 0);
                    // The pattern Matrix defaults to identity and is replaced only when the array
                    // yields at least six numbers.
                    double[] matrix = new double[] { 1, 0, 0, 1, 0, 0 };

                    PdfCosArray matrixArray = pattern[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        double[] matrixValues = PluginEditor.UpdateDisk(matrixArray);
                        if (matrixValues != null && matrixValues.Length >= 6)
                        {
                            matrix = matrixValues;
                        }
                    }

                    Ifiller.Matrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);

                    // The cell is drawn from a fresh state whose CTM is just the pattern Matrix,
                    // so it does not pick up the page CTM.
                    PdfRenderingGraphicsState PatternState = new PdfRenderingGraphicsState();
                    PatternState.CTM = new PdfMatrix(Ifiller.Matrix);
                    PdfCosArray BBox = pattern[PdfNames.BBox] as PdfCosArray;
                    if (BBox != null)
                    {
                        double[] bbox = PluginEditor.UpdateDisk(BBox);
                        // Without a BBox of at least four numbers, the cell is never parsed, but
                        // the pattern is still assigned to the state below.
                        if (bbox.Length >= 4)
                        {
                            Ifiller.Bbox = bbox;
                            RenderStencilGlyphPattern(Ifiller, PatternState);
                            // The cell parser draws all layers, whatever the page's layer target,
                            // and it is not added to renderers.
                            CommanselneNoer renderer = new CommanselneNoer(PatternState, colorSpaceCache, this.pageIndex, errors, this.renderTarget, PdfLayerRenderTarget.AllContent, renderSettings, includeTextAnnotations, this.renderThredCount);

                            renderer.Context = tilingPattern.PatternContainer;
                            renderer.NavigateGroup = decoderContext;
                            renderer.ViewPane = errorHandling;
                            AttchRenderEvents(renderer);
                            renderer.ParseContent((pattern as PdfCosStream).DecodedStream, true, true);
                            ReleaseRenderEvents(renderer);
                            RenderColorGlyphPattern(Ifiller);
                        }
                    }
                    double[] color;
                    PdfPatternColorSpace patternColorSpace;
                    // The pattern is stored as the stroke or fill pattern according to the stroke
                    // flag, and StrokePath or FillPath picks it up from there.
                    if (stroke)
                    {
                        color = state.StrokeColor;
                        state.StrokePattern = Ifiller;
                        patternColorSpace = state.StrokeColorSpace as PdfPatternColorSpace;
                    }
                    else
                    {
                        color = state.FillColor;
                        state.FillPattern = Ifiller;
                        patternColorSpace = state.FillColorSpace as PdfPatternColorSpace;
                    }

                    // For PaintType 2, the current colour components are converted to RGB through
                    // the alternate space named in the pattern colour space array, when that name
                    // matches one of three known names, and stored as opaque ARGB.
                    if (paintType == 2)
                    {
                        PdfColorSpace PatternalternateColorSpace = null;
                        PdfCosArray csObject = patternColorSpace.CosObject as PdfCosArray;
                        if (csObject != null)
                        {
                            if (csObject.Length > 1)
                            {
                                if (csObject[1] is PdfCosName)
                                {
                                    string alternateColorSpaceName = (csObject[1] as PdfCosName).Value;
                                    if (alternateColorSpaceName == StreamSettings.UpdateDisk(2443))
                                    {
                                        PatternalternateColorSpace = new PdfRgbColorSpace();
                                    }
                                    else if (alternateColorSpaceName == StreamSettings.UpdateDisk(2464))
                                    {
                                        PatternalternateColorSpace = new PdfCmykColorSpace();
                                    }
                                    else if (alternateColorSpaceName == StreamSettings.UpdateDisk(2487))
                                    {
                                        PatternalternateColorSpace = new PdfGrayColorSpace();
                                    }
                                    if (PatternalternateColorSpace != null)
                                    {
                                        byte[] rgb = new byte[3];
                                        PatternalternateColorSpace.ConvertToRgb(color, 0, rgb, 0);
                                        // Example: rgb (255,128,0) gives 0xFF000000 + 0xFF0000 +
                                        // 0x8000 + 0, which is 0xFFFF8000.
                                        Ifiller.ArgbFill = unchecked((int)0xff000000) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                                    }
                                }
                            }

                        }
                    }
                    break;
            }
        }

        private void RenderText(PdfRenderingGraphicsState textState)
        {
            // Fonts whose HideStub matches DomainTable.previousWrapper are drawn glyph by glyph as
            // forms through ConstructPath instead of as vector outlines.
            if (textState.ReplaceContext.RebuildServer.QuotePath.HideStub == DomainTable.previousWrapper)
            {
                ConstructPath(textState);
                return;
            }

            PdfMatrix mtx = null;

            this.path.ToggleToolbar();

            int begin = 0;
            for (int a = 0; a < textState.UpdateControl.Count; a++)
            {
                // Each glyph uses the text matrix with its translation replaced by the glyph
                // position. For example, a text matrix [12 0 0 12 0 0] and a glyph at (100,700)
                // give [12 0 0 12 100 700]. Glyphs without a VectorGlyph add nothing to the path.
                mtx = new PdfMatrix(textState.CloseMemory);
                mtx.TX = textState.UpdateControl[a].X;
                mtx.TY = textState.UpdateControl[a].Y;

                if (textState.UpdateControl[a].VectorGlyph != null)
                {
                    for (int i = 0; i < textState.UpdateControl[a].VectorGlyph.UpdateDisk.Count; i++)
                    {
                        this.path.OrderQueue(mtx.TX, mtx.TY);
                        begin = this.path.PointsCount;
                        this.path.OpenBitmap(textState.UpdateControl[a].VectorGlyph.UpdateDisk[i]);
                        this.path.QuotePath(mtx, begin);
                        this.path.DeleteAction();
                    }

                }
            }
            this.path.JoinStore();

            // A clip path collected by earlier AddToPath calls is applied, then cleared, before
            // the next text that paints.
            if (textState.TextRenderingMode != PdfTextRenderingMode.AddToPath)
            {
                if (textState.PrintTextFile != null)
                {
                    RenderImage(textState.PrintTextFile, textState, PdfFillMode.NonZeroWindingRule, false);
                    textState.PrintTextFile = null;
                }
            }

            // The clip modes paint first and then pass the same path to RenderImage. AddToPath
            // paints nothing and only accumulates the outline. Any mode not listed builds the path
            // but draws nothing.
            switch (textState.TextRenderingMode)
            {
                case PdfTextRenderingMode.Fill:
                    FillPath(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    break;
                case PdfTextRenderingMode.Stroke:
                    StrokePath(this.path, textState, true);
                    break;
                case PdfTextRenderingMode.FillStroke:
                    FillPath(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    StrokePath(this.path, textState, true);
                    break;
                case PdfTextRenderingMode.FillClip:
                    FillPath(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    RenderImage(this.path, textState, PdfFillMode.NonZeroWindingRule, true);

                    break;
                case PdfTextRenderingMode.StrokeClip:
                    StrokePath(this.path, textState, true);
                    RenderImage(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    break;
                case PdfTextRenderingMode.FillStrokeClip:
                    FillPath(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    StrokePath(this.path, textState, true);
                    RenderImage(this.path, textState, PdfFillMode.NonZeroWindingRule, true);
                    break;
                case PdfTextRenderingMode.AddToPath:
                    if (textState.PrintTextFile != null)
                    {
                        textState.PrintTextFile.OpenBitmap(this.path);
                    }
                    else
                    {
                        textState.PrintTextFile = new ExtensibleGraphicPath(this.path);
                    }

                    break;
            }
        }

        /// <summary>
        /// Turns each glyph procedure into a temporary form. The form's BBox is a square of plus or
        /// minus 10 times glyphWidth[2], its Matrix comes from fac.ConnectLine, and its Resources
        /// are the font's. Each form is drawn through RenderForm with textClip set.
        /// </summary>
        private void ConstructPath(PdfRenderingGraphicsState textSelectionState)
        {
            PdfMatrix mtx = null;
            Template fac = textSelectionState.ReplaceContext.RebuildServer.QuotePath as Template;
            // A font without Resources gets the page's Resources written into its own dictionary,
            // and they stay there after this call.
            if (textSelectionState.FontDictionary[PdfNames.Resources] == null)
            {
                textSelectionState.FontDictionary[PdfNames.Resources] = this.page.CosDictionary[PdfNames.Resources];
            }

            PdfRenderingGraphicsState selectionState = new PdfRenderingGraphicsState(textSelectionState);
            // The stroke colour is set to the fill colour so that stroked glyph procedures draw in
            // the text fill colour.
            selectionState.StrokeColor = textSelectionState.FillColor;
            selectionState.StrokeColorSpace = textSelectionState.FillColorSpace;
            double[] glyphWidth = new double[3];
            for (int a = 0; a < selectionState.UpdateControl.Count; a++)
            {
                mtx = new PdfMatrix(selectionState.CloseMemory);
                mtx.TX = selectionState.UpdateControl[a].X;
                mtx.TY = selectionState.UpdateControl[a].Y;

                // The CTM is rebuilt per glyph as the text CTM multiplied by the glyph matrix, so
                // each glyph's offset does not build on the one before.
                selectionState.CTM.UpdateFrom(textSelectionState.CTM);
                selectionState.CTM.Multiply(mtx);
                PdfMatrix finalMatrix = fac.ConnectLine;
                PdfStream glyph = fac.PrintBookmark(selectionState.UpdateControl[a].GlyphIndex);
                if (glyph != null)
                {
                    bool queried = selectionState.ReplaceContext.AttachReference(selectionState.UpdateControl[a].GlyphIndex, glyphWidth);
                    // A zero width falls back to 10, which gives a BBox of plus or minus 100; a
                    // width of 500 gives plus or minus 5000.
                    if (glyphWidth[2] == 0)
                    {
                        glyphWidth[2] = 10;
                    }

                    glyph.Position = 0;
                    byte[] glyphData = new byte[glyph.Length];
                    glyph.Read(glyphData, 0, glyphData.Length);
                    // Each glyph gets a new stream object, so activeForms never treats two glyphs,
                    // or the same glyph drawn twice, as the same form.
                    PdfCosStream newForm = new PdfCosStream();
                    newForm.Stream = glyphData;
                    PdfCosArray bbox = new PdfCosArray();
                    bbox.Add(new PdfCosNumber(-glyphWidth[2] * 10));
                    bbox.Add(new PdfCosNumber(-glyphWidth[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphWidth[2] * 10));
                    bbox.Add(new PdfCosNumber(glyphWidth[2] * 10));
                    newForm[PdfNames.BBox] = bbox;
                    PdfCosArray colm = new PdfCosArray();
                    colm.Add(new PdfCosNumber(finalMatrix.M11));
                    colm.Add(new PdfCosNumber(finalMatrix.M12));
                    colm.Add(new PdfCosNumber(finalMatrix.M21));
                    colm.Add(new PdfCosNumber(finalMatrix.M22));
                    colm.Add(new PdfCosNumber(finalMatrix.TX));
                    colm.Add(new PdfCosNumber(finalMatrix.TY));
                    newForm[PdfNames.Matrix] = colm;
                    newForm[PdfNames.Resources] = selectionState.FontDictionary[PdfNames.Resources];
                    RenderForm(newForm, selectionState, true);
                }
            }
        }

        /// <summary>
        /// The bounds are copied before going through TestSolution with appearanceMatrix, so the
        /// surface receives both the original and the processed box, and the caller's array stays
        /// untouched.
        /// </summary>
        void BeginGroup(double[] bbox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            double[] transformedBbox = new double[bbox.Length];
            Array.Copy(bbox, transformedBbox, bbox.Length);
            ImageLoader.TestSolution(appearanceMatrix, transformedBbox);
            visualContext.AllocateNetwork(bbox, transformedBbox, state, group);
        }

        /// <summary>
        /// Must follow the RestoreState that matches the SaveState done after BeginGroup, as
        /// RenderForm does.
        /// </summary>
        void EndGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            visualContext.DeployDevice(state, group);
        }
    }
}
