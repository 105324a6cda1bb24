/*
 * Renders one PDF page, or one annotation alone, by parsing content streams with ImageInvoker
 * processors and sending their drawing events to an EmulatorTree. ExtractImage builds the
 * page-to-device matrix and calls ViewAction, which joins the page's content streams, parses them,
 * then draws the visible annotations and form widgets. The public SaveTextFile and
 * UnregisterDockingPane do the same for a single annotation. DeployProject wires fourteen
 * processor events to handler methods, most of which forward to the EmulatorTree in managerID.
 * Form streams, ClearClient masks, tiling patterns and per-glyph font programs are drawn by
 * parsing nested streams with new processors. All of these methods share settings, the device
 * matrix and the cancel flag in fields.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Each instance is bound to the page given to its constructor, and every rendering call
    /// overwrites its fields, so two calls running at once on one instance would share them.
    /// </summary>
    internal class FunctionTable
    {
        /// <summary>
        /// Shared path object: ExitReference builds glyph outlines in it, and it is handed to every
        /// nested form and pattern processor.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsInstance;
        /// <summary>
        /// Flag passed to every ImageInvoker; ViewAction and UnregisterDockingPane set it when the
        /// settings are a viewer context, more than zero render threads are asked for, or the
        /// EmulatorTree is a ControlEditor.
        /// </summary>
        private bool valuesID;
        /// <summary>
        /// Render thread count passed to every ImageInvoker; a setting of 0 is stored as 1.
        /// </summary>
        private int userDataHandle;
        /// <summary>
        /// Work buffer passed to every ImageInvoker. It is either the buffer from the settings'
        /// internal context or a fresh 1048576-byte array.
        /// </summary>
        private byte[] logInitialized;
        /// <summary>
        /// When set, RemoveOptions and SelectTextFile skip their box transforms, and SelectTextFile
        /// puts the mask matrix into the CTM instead. It is set when either of the two option keys
        /// checked in ExtractImage is present.
        /// </summary>
        private bool namesPosition;
        private PdfPage nodeAvailable;
        /// <summary>
        /// Int from the constructor, exposed by QuoteMemory and stamped on every PdfRenderingError
        /// recorded here.
        /// </summary>
        private int addressInstance;
        /// <summary>
        /// The caller's error list; GenericError entries are appended to it, and it is handed to
        /// every processor.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> nextPropStore;
        /// <summary>
        /// Error handling mode taken from the settings; nested form and pattern processors get it,
        /// and RemoveOptions uses it to decide whether to rethrow.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingErrorHandling fontSet;
        /// <summary>
        /// Page-to-device matrix built by ExtractImage or the public SaveTextFile. Tiling patterns,
        /// mask boxes and transparency group boxes are mapped through it.
        /// </summary>
        private MivaFen.Graphics.PdfMatrix variableInitialized;
        /// <summary>
        /// Receiver of all drawing calls. Every event handler dereferences it, so ExtractImage or
        /// the public SaveTextFile must store it before any parsing starts.
        /// </summary>
        private EmulatorTree managerID;
        /// <summary>
        /// Processors currently parsing, so IncreaseConfig can stop them; each one is added before
        /// ParseContent and removed after.
        /// </summary>
        private System.Collections.Generic.List<ImageInvoker> keywordsList;
        /// <summary>
        /// Image decoder options, rebuilt from the option keys on every rendering call and given to
        /// each processor.
        /// </summary>
        private MivaFen.Imaging.PdfImageDecoderContext lineCollection;
        private MivaFen.Rendering.PdfFontSubstitution keywordsCollection;
        /// <summary>
        /// Dictionary from the settings' DeployProject property, passed unchanged to every
        /// processor.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, object> versionEnabled;
        private MivaFen.Rendering.PdfLayerRenderTarget childWindow;
        private MivaFen.Core.Cos.PdfCosDictionary previousReason;
        /// <summary>
        /// Cancel flag. IncreaseConfig sets it, the constructor clears it, and nothing else here
        /// resets it, so a cancelled instance stays cancelled.
        /// </summary>
        private bool logCollection;
        /// <summary>
        /// The settings' internal context may supply a reusable work buffer and path; a path taken
        /// from it is emptied with RemoveCommand so commands left from an earlier page are not
        /// drawn again.
        /// </summary>
        internal FunctionTable(PdfPage keywordsInstance, int valuesID, MivaFen.Rendering.PdfRendererSettings userDataHandle, System.Collections.Generic.List<MivaFen.Rendering.PdfRenderingError> logInitialized)
        {
            this.nodeAvailable = keywordsInstance;
            this.keywordsList = new System.Collections.Generic.List<ImageInvoker>();
            this.logCollection = false;
            this.namesPosition = false;
            this.addressInstance = valuesID;
            this.nextPropStore = logInitialized;
            // Reusing the context buffer avoids a new 1048576-byte allocation per page; otherwise
            // every instance allocates its own.
            if (userDataHandle.InternalContext.RenderListWorkbuffer != null)
            {
                this.logInitialized = userDataHandle.InternalContext.RenderListWorkbuffer;
            }
            else
            {
                this.logInitialized = new byte[1048576];
            }
            if (userDataHandle.InternalContext.ParsingGraphicPath != null)
            {
                this.keywordsInstance = userDataHandle.InternalContext.ParsingGraphicPath;
                // Clears the reused path before this page adds outlines to it.
                this.keywordsInstance.RemoveCommand();
            }
            else
            {
                this.keywordsInstance = new MivaFen.Rendering.Core.ExtensibleGraphicPath();
            }
        }
        /// <summary>
        /// Returns the constructor's int, the same value attached to recorded rendering errors.
        /// </summary>
        internal int QuoteMemory
        {
            get
            {
                return this.addressInstance;
            }
        }
        /// <summary>
        /// Page entry point. It builds the device matrix from the CropBox (or MediaBox) and the
        /// page rotation, then renders through ViewAction unless IncreaseConfig has already
        /// cancelled. A tile renderer can replace the matrix when one of the two option keys is
        /// present.
        /// </summary>
        internal void ExtractImage(MivaFen.Rendering.PdfTileRenderer keywordsInstance, EmulatorTree valuesID, double userDataHandle, double logInitialized, MivaFen.Rendering.PdfRendererSettings namesPosition, System.Collections.Generic.Dictionary<string, string> nodeAvailable)
        {
            // A missing CropBox falls back to MediaBox; a page with neither would fail on the next
            // line.
            MivaFen.Graphics.PdfStandardRectangle pageR = this.nodeAvailable.CropBox;
            if (pageR == null)
            {
                pageR = this.nodeAvailable.MediaBox;
            }
            MivaFen.Rendering.Core.BoundingBox pageBbox = new MivaFen.Rendering.Core.BoundingBox(pageR.LLX, pageR.LLY, pageR.URX, pageR.URY);
            // pageR is replaced by a new rectangle built from the BoundingBox corners X1, Y1, X2,
            // Y2, and the matrix below uses those corners.
            pageR = new MivaFen.Graphics.PdfStandardRectangle(pageBbox.X1, pageBbox.Y1, pageBbox.X2, pageBbox.Y2);
            // With unit resolution the matrix is a shift by (-LLX, -URY), a vertical flip and the
            // page rotation; for a 612 by 792 box at the origin the shift is (0, -792), putting
            // the top edge at y = 0 before the flip.
            this.variableInitialized = new MivaFen.Graphics.PdfMatrix();
            double horizResolution = 1;
            double vertResolution = 1;
            this.variableInitialized.Translate(-pageR.LLX, -pageR.URY);
            this.variableInitialized.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(horizResolution, -vertResolution), true);
            this.variableInitialized.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix(this.nodeAvailable.Rotation), true);
            // The same two option keys drive namesPosition here, in the public SaveTextFile, in
            // ViewAction and in UnregisterDockingPane.
            if (nodeAvailable.ContainsKey(PaneStream.ListDevice(2199)) || nodeAvailable.ContainsKey(PaneStream.ListDevice(2224)))
            {
                this.namesPosition = true;
                if (namesPosition.RenderingSurface != null)
                {
                    // Moves the rendering surface bounds to the origin while keeping their width
                    // and height.
                    namesPosition.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, namesPosition.RenderingSurface.BaseSurface.Bounds.Width, namesPosition.RenderingSurface.BaseSurface.Bounds.Height);
                }
                if (keywordsInstance != null)
                {
                    // A tile renderer's own matrix replaces the one built above, so the page is
                    // mapped the way that renderer expects.
                    this.variableInitialized = keywordsInstance.GraphicRenderer.GetRenderingMatrix(pageR.LLX, pageR.LLY, pageR.URX, pageR.URY, this.nodeAvailable.Rotation);
                }
            }
            // The EmulatorTree is stored before ViewAction, because the event handlers reached
            // during parsing all call managerID.
            if (this.logCollection == false)
            {
                this.managerID = valuesID;
                this.ViewAction(valuesID, userDataHandle, logInitialized, namesPosition, nodeAvailable);
            }
        }
        /// <summary>
        /// Renders one annotation by itself. The matrix shifts by the Rect height instead of a page
        /// corner, because the private SaveTextFile places the appearance at the origin whenever
        /// its state argument is not -1. An annotation without a Rect array draws nothing.
        /// </summary>
        internal void SaveTextFile(MivaFen.Annotations.PdfAnnotation keywordsInstance, EmulatorTree valuesID, double userDataHandle, double logInitialized, MivaFen.Rendering.PdfRendererSettings namesPosition, System.Collections.Generic.Dictionary<string, string> nodeAvailable, int addressInstance)
        {
            this.managerID = valuesID;
            MivaFen.Core.Cos.PdfCosArray rectArray = keywordsInstance.CosDictionary[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
            if (rectArray != null)
            {
                double height = 0;
                // Height is |Rect[3] - Rect[1]|; for Rect [100 200 300 250] it is 50, giving a
                // shift of (0, -50). A Rect with four or fewer entries leaves the height at 0.
                if (rectArray.Length > 3)
                {
                    height = System.Math.Abs(rectArray.GetElementAsNumber(3) - rectArray.GetElementAsNumber(1));
                }
                this.variableInitialized = new MivaFen.Graphics.PdfMatrix();
                double horizResolution = 1;
                double vertResolution = 1;
                this.variableInitialized.Translate(0, -height);
                this.variableInitialized.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(horizResolution, -vertResolution), true);
                this.variableInitialized.Multiply(MivaFen.Graphics.PdfMatrix.RotatedMatrix(this.nodeAvailable.Rotation), true);
                if (nodeAvailable.ContainsKey(PaneStream.ListDevice(2199)) || nodeAvailable.ContainsKey(PaneStream.ListDevice(2224)))
                {
                    this.namesPosition = true;
                    if (namesPosition.RenderingSurface != null)
                    {
                        namesPosition.RenderingSurface.BaseSurface.Bounds = new MivaFen.Rendering.Core.BoundingBox(0, 0, namesPosition.RenderingSurface.BaseSurface.Bounds.Width, namesPosition.RenderingSurface.BaseSurface.Bounds.Height);
                    }
                }
                // The int passed through here becomes the check-box state in the private
                // SaveTextFile: -1 uses the widget's own state, 1 forces checked, and any other
                // value forces unchecked.
                this.UnregisterDockingPane(keywordsInstance, valuesID, userDataHandle, logInitialized, namesPosition, nodeAvailable, addressInstance);
            }
        }
        /// <summary>
        /// Cancels rendering. The flag stops ViewAction and UnregisterDockingPane at their next
        /// check, and Stop is sent to every processor now listed in keywordsList, including nested
        /// form processors.
        /// </summary>
        internal void IncreaseConfig()
        {
            this.logCollection = true;
            for (int i = 0; i < this.keywordsList.Count; i++)
            {
                this.keywordsList[i].Stop();
            }
        }
        /// <summary>
        /// Main page render. It copies settings into fields, builds the decoder context, joins the
        /// content streams, parses them with an ImageInvoker wired through DeployProject, then
        /// draws annotations and widgets. Errors are rethrown or recorded according to
        /// ErrorHandling. The EmulatorTree's UnregisterDockingPane is called only when the whole
        /// sequence succeeds.
        /// </summary>
        private void ViewAction(EmulatorTree keywordsInstance, double valuesID, double userDataHandle, MivaFen.Rendering.PdfRendererSettings logInitialized, System.Collections.Generic.Dictionary<string, string> namesPosition)
        {
            this.childWindow = logInitialized.LayerRenderTarget;
            this.previousReason = logInitialized.SaveResource;
            this.keywordsCollection = logInitialized.FontSubstitution;
            this.versionEnabled = logInitialized.DeployProject;
            // Recomputed from the same two keys ExtractImage tests, so the field agrees with this
            // call's options even when ExtractImage did not set it.
            this.namesPosition = namesPosition.ContainsKey(PaneStream.ListDevice(2199)) || namesPosition.ContainsKey(PaneStream.ListDevice(2224));
            this.fontSet = logInitialized.ErrorHandling;
            MivaFen.Graphics.PdfStandardRectangle pageR = this.nodeAvailable.CropBox;
            if (pageR == null)
            {
                pageR = this.nodeAvailable.MediaBox;
            }
            // Each decoder option is switched on only by the presence of its key in the options
            // dictionary; the key's value is never read.
            this.lineCollection = new MivaFen.Imaging.PdfImageDecoderContext();
            this.lineCollection.DecodeForRendering = namesPosition.ContainsKey(PaneStream.ListDevice(2249));
            this.lineCollection.DecodeForNextGenEngine = namesPosition.ContainsKey(PaneStream.ListDevice(2199));
            this.lineCollection.DecodeForNextGenNativeEngine = namesPosition.ContainsKey(PaneStream.ListDevice(2282));
            this.lineCollection.DecodeToBgra = namesPosition.ContainsKey(PaneStream.ListDevice(2319));
            this.lineCollection.AlignStrideTo4Bytes = namesPosition.ContainsKey(PaneStream.ListDevice(2344));
            this.lineCollection.Force32BitImages = namesPosition.ContainsKey(PaneStream.ListDevice(2383));
            // Contents may be an array of streams or a single stream. When it is neither, content
            // stays null and only annotations are drawn.
            MivaFen.Core.Cos.PdfCosArray contentsArray = this.nodeAvailable.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosArray;
            MivaFen.Core.PdfStream content = null;
            if (contentsArray != null)
            {
                content = new MivaFen.Core.PdfBlockStream();
                // Wrapping the joined streams in q ... Q saves the graphics state at the start and
                // restores it at the end of the page content.
                content.WriteByte((byte)'q');
                content.WriteByte((byte)'\n');
                for (int i = 0; i < contentsArray.Length; i++)
                {
                    // Cancelling while streams are joined returns at once, before anything is
                    // parsed.
                    if (this.logCollection == true)
                    {
                        return;
                    }
                    MivaFen.Core.Cos.PdfCosStream contentsStream = contentsArray[i] as MivaFen.Core.Cos.PdfCosStream;
                    if (contentsStream != null)
                    {
                        contentsStream.DecodedStream.WriteTo(content);
                        // The space after each stream keeps the last token of one stream from
                        // running into the first token of the next.
                        content.WriteByte((byte)' ');
                    }
                }
                content.WriteByte((byte)'Q');
                content.WriteByte((byte)'\n');
                // Both branches give the assembled stream and the page box to
                // PdfPageRenderer.UpdateMethod before parsing.
                MivaFen.Rendering.PdfPageRenderer.UpdateMethod(content, pageR);
            }
            else
            {
                MivaFen.Core.Cos.PdfCosStream contentsStream = this.nodeAvailable.CosDictionary[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosStream;
                if (contentsStream != null)
                {
                    content = contentsStream.DecodedStream;
                    // Here the stream's DecodedStream itself gets the trailing newline; no copy is
                    // made in this branch.
                    content.WriteByte((byte)'\n');
                    MivaFen.Rendering.PdfPageRenderer.UpdateMethod(content, pageR);
                }
            }
            if (this.logCollection == true)
            {
                return;
            }
            // Nested processors created in RemoveOptions and LoadActivity reuse these two fields,
            // so they must be set before parsing starts.
            this.valuesID = logInitialized.IsViewerContext || logInitialized.RenderThreadCount > 0 || keywordsInstance is ControlEditor;
            this.userDataHandle = logInitialized.RenderThreadCount;
            if (this.userDataHandle == 0)
            {
                this.userDataHandle = 1;
            }
            try
            {
                ImageInvoker renderProcessor = new ImageInvoker(this.versionEnabled, this.addressInstance, this.nextPropStore, this.logInitialized, logInitialized.InternalContext.RenderingGraphicPath, logInitialized.LayerRenderTarget, logInitialized.SaveResource, this.valuesID, this.userDataHandle);
                if (content != null)
                {
                    // Writing left the position at the end of the stream, so it is rewound before
                    // parsing.
                    content.Position = 0;
                    renderProcessor.rootId = this.keywordsCollection;
                    renderProcessor.NavigateContext = this.lineCollection;
                    renderProcessor.Context = this.nodeAvailable;
                    renderProcessor.ReplaceEmulator = this.fontSet;
                    // Registering the processor lets IncreaseConfig stop it while it parses;
                    // handlers are attached only for the duration of ParseContent and removed
                    // right after.
                    this.keywordsList.Add(renderProcessor);
                    this.DeployProject(renderProcessor);
                    renderProcessor.ParseContent(content, true, true);
                    this.SaveResource(renderProcessor);
                    bool removeResult = this.keywordsList.Remove(renderProcessor);
                }
                // Annotations and form fields are always drawn with text, images and graphics on.
                // The caller's flags are saved here and restored when the annotation block is left,
                // also on an early return or an exception.
                bool renderTextSaved = logInitialized.RenderText;
                bool renderImagesSaved = logInitialized.RenderImages;
                bool renderGraphicsSaved = logInitialized.RenderGraphics;
                logInitialized.RenderText = true;
                logInitialized.RenderImages = true;
                logInitialized.RenderGraphics = true;
                try
                {
                // Annotations are drawn only when the internal context carries no Data; otherwise
                // the page content alone is rendered.
                if (logInitialized.InternalContext.Data == null)
                {
                    bool drawAnnotation;
                    for (int i = 0; i < this.nodeAvailable.Annotations.Count; i++)
                    {
                        // Cancellation is checked before each annotation; the finally block still
                        // restores the render flags on this return.
                        if (this.logCollection == true)
                        {
                            return;
                        }
                        drawAnnotation = true;
                        // An annotation with an OC dictionary is drawn only if the page
                        // processor's ShowPath accepts it for the layer render target.
                        MivaFen.Core.Cos.PdfCosDictionary ocg = this.nodeAvailable.Annotations[i].CosDictionary[MivaFen.Core.PdfNames.OC] as MivaFen.Core.Cos.PdfCosDictionary;
                        if (ocg != null)
                        {
                            drawAnnotation = renderProcessor.ShowPath(ocg, logInitialized.LayerRenderTarget);
                        }
                        if (drawAnnotation == true)
                        {
                            bool renderAnnotation;
                            if (this.nodeAvailable.Annotations[i].Type == MivaFen.Annotations.PdfAnnotationType.Widget)
                            {
                                // widget
                                MivaFen.Forms.PdfFieldWidget fieldWidget = this.nodeAvailable.Annotations[i] as MivaFen.Forms.PdfFieldWidget;
                                // Widgets depend only on RenderFormFields and their own
                                // visibility; the Hidden and Invisible flags are tested only for
                                // other annotation types.
                                renderAnnotation = fieldWidget.Visibility != MivaFen.Forms.PdfFieldWidgetVisibility.NoView && logInitialized.RenderFormFields == true;
                            }
                            else
                            {
                                renderAnnotation = logInitialized.RenderAnnotations == true && this.nodeAvailable.Annotations[i].Hidden == false && this.nodeAvailable.Annotations[i].Invisible == false;
                            }
                            if (renderAnnotation == true)
                            {
                                // -1 makes the private SaveTextFile place the appearance at the
                                // annotation's Rect position on the page and use the widget's own
                                // checked state.
                                this.SaveTextFile(this.nodeAvailable.Annotations[i], -1);
                            }
                        }
                    }
                }
                }
                finally
                {
                    logInitialized.RenderText = renderTextSaved;
                    logInitialized.RenderImages = renderImagesSaved;
                    logInitialized.RenderGraphics = renderGraphicsSaved;
                }
                // Reached only when parsing and the annotation pass both finish without an
                // exception.
                keywordsInstance.UnregisterDockingPane();
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
            {
                // Invalid page content is rethrown in two of the error modes; in any other mode it
                // is dropped without an error entry.
                if (logInitialized.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ReportMinimumErrorsAndContinueParsing || logInitialized.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
            {
                // Invalid data is rethrown only when every error must throw, and is otherwise
                // dropped without an entry.
                if (logInitialized.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (System.Exception exception)
            {
                if (logInitialized.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                // Any other exception becomes a GenericError carrying the message and this
                // instance's int, and rendering ends quietly.
                MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.addressInstance, MivaFen.Rendering.PdfRenderingErrorType.GenericError, exception.Message);
                this.nextPropStore.Add(error);
            }
        }
        /// <summary>
        /// Single-annotation counterpart of ViewAction, reached from the public SaveTextFile after
        /// that method has stored managerID and built the matrix. It copies the settings and
        /// decoder options, stops if cancelled, draws the annotation with the given state value,
        /// then calls the EmulatorTree's UnregisterDockingPane. It handles errors the same way
        /// ViewAction does.
        /// </summary>
        internal void UnregisterDockingPane(MivaFen.Annotations.PdfAnnotation keywordsInstance, EmulatorTree valuesID, double userDataHandle, double logInitialized, MivaFen.Rendering.PdfRendererSettings namesPosition, System.Collections.Generic.Dictionary<string, string> nodeAvailable, int addressInstance)
        {
            this.childWindow = namesPosition.LayerRenderTarget;
            this.previousReason = namesPosition.SaveResource;
            this.keywordsCollection = namesPosition.FontSubstitution;
            this.versionEnabled = namesPosition.DeployProject;
            this.namesPosition = nodeAvailable.ContainsKey(PaneStream.ListDevice(2199)) || nodeAvailable.ContainsKey(PaneStream.ListDevice(2224));
            this.fontSet = namesPosition.ErrorHandling;
            this.lineCollection = new MivaFen.Imaging.PdfImageDecoderContext();
            this.lineCollection.DecodeForRendering = nodeAvailable.ContainsKey(PaneStream.ListDevice(2249));
            this.lineCollection.DecodeForNextGenEngine = nodeAvailable.ContainsKey(PaneStream.ListDevice(2199));
            this.lineCollection.DecodeForNextGenNativeEngine = nodeAvailable.ContainsKey(PaneStream.ListDevice(2282));
            this.lineCollection.DecodeToBgra = nodeAvailable.ContainsKey(PaneStream.ListDevice(2319));
            this.lineCollection.AlignStrideTo4Bytes = nodeAvailable.ContainsKey(PaneStream.ListDevice(2344));
            this.lineCollection.Force32BitImages = nodeAvailable.ContainsKey(PaneStream.ListDevice(2383));
            // The cancel check comes after the settings are copied, so a cancelled instance still
            // has its fields updated.
            if (this.logCollection == true)
            {
                return;
            }
            // Set before drawing because RemoveOptions builds its form processor from these
            // fields.
            this.valuesID = namesPosition.IsViewerContext || namesPosition.RenderThreadCount > 0 || valuesID is ControlEditor;
            this.userDataHandle = namesPosition.RenderThreadCount;
            if (this.userDataHandle == 0)
            {
                this.userDataHandle = 1;
            }
            try
            {
                ImageInvoker renderProcessor = new ImageInvoker(this.versionEnabled, this.addressInstance, this.nextPropStore, this.logInitialized, namesPosition.InternalContext.RenderingGraphicPath, namesPosition.LayerRenderTarget, namesPosition.SaveResource, this.valuesID, this.userDataHandle);
                // The parameter addressInstance, not the field, is the state value here: -1 uses
                // the widget's own state, 1 forces checked, and any other value forces unchecked.
                this.SaveTextFile(keywordsInstance, addressInstance);
                valuesID.UnregisterDockingPane();
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
            {
                // Same rethrow rules as in ViewAction: page content errors are rethrown in two
                // modes, data errors only in the strictest, and anything else is recorded as
                // GenericError.
                if (namesPosition.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ReportMinimumErrorsAndContinueParsing || namesPosition.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (MivaFen.Core.Exceptions.PdfInvalidDataException)
            {
                if (namesPosition.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
            }
            catch (System.Exception exception)
            {
                if (namesPosition.ErrorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw;
                }
                MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(this.addressInstance, MivaFen.Rendering.PdfRenderingErrorType.GenericError, exception.Message);
                this.nextPropStore.Add(error);
            }
        }
        /// <summary>
        /// Draws one annotation's appearance stream as a form, scaled so its BBox fills the
        /// annotation Rect. Check boxes choose the checked or unchecked appearance; other
        /// annotations use NormalAppearance and may have one created. With -1 the appearance is
        /// placed at the Rect on the page; with any other value it is placed at the origin.
        /// </summary>
        private void SaveTextFile(MivaFen.Annotations.PdfAnnotation keywordsInstance, int valuesID)
        {
            MivaFen.Core.Cos.PdfCosStream annotContentStreamCos = null;
            MivaFen.Forms.PdfCheckWidget checkWidget = keywordsInstance as MivaFen.Forms.PdfCheckWidget;
            if (checkWidget != null)
            {
                // Example: valuesID 1 draws the checked appearance even if the widget is
                // unchecked, and 0 draws the unchecked one.
                bool isChecked = valuesID == -1 ? checkWidget.Checked : valuesID == 1 ? true : false;
                MivaFen.Annotations.PdfAnnotationAppearance checkAppearance = isChecked == true ? checkWidget.CheckedStateNormalAppearance : checkWidget.UncheckedStateNormalAppearance;
                if (checkAppearance != null)
                {
                    annotContentStreamCos = checkAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                }
            }
            else
            {
                if (keywordsInstance.NormalAppearance != null)
                {
                    annotContentStreamCos = keywordsInstance.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                }
            }
            // Only annotations that are not check boxes get an appearance created, and only when
            // their visual rectangle has positive width and height.
            if (annotContentStreamCos == null && checkWidget == null)
            {
                if (keywordsInstance.VisualRectangle != null)
                {
                    MivaFen.Graphics.PdfVisualRectangle visRec = keywordsInstance.VisualRectangle;
                    if (visRec.Width > 0)
                    {
                        if (visRec.Height > 0)
                        {
                            keywordsInstance.CreateAppearance(true);
                            if (keywordsInstance.NormalAppearance != null)
                            {
                                annotContentStreamCos = keywordsInstance.NormalAppearance.CosDictionary as MivaFen.Core.Cos.PdfCosStream;
                            }
                        }
                    }
                }
            }
            if (annotContentStreamCos != null)
            {
                MivaFen.Core.Cos.PdfCosArray rectArray = keywordsInstance.CosDictionary[MivaFen.Core.PdfNames.Rect] as MivaFen.Core.Cos.PdfCosArray;
                if (rectArray != null)
                {
                    double rectLeft;
                    double rectBottom;
                    double rectRight;
                    double rectTop;
                    // BatchBuildGroup orders the corners, so the width and height below are never
                    // negative.
                    this.BatchBuildGroup(rectArray, out rectLeft, out rectBottom, out rectRight, out rectTop);
                    double rectWidth = rectRight - rectLeft;
                    double rectHeight = rectTop - rectBottom;
                    MivaFen.Core.Cos.PdfCosArray bboxArray = annotContentStreamCos[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                    // Rects of zero size, or with a side of 65535 or more, and appearances without
                    // a BBox are skipped.
                    if (bboxArray != null && rectWidth != 0 && rectHeight != 0 && rectWidth < 65535 && rectHeight < 65535)
                    {
                        double[] boxArr = new double[4];
                        this.BatchBuildGroup(bboxArray, out boxArr[0], out boxArr[1], out boxArr[2], out boxArr[3]);
                        MivaFen.Core.Cos.PdfCosArray matrixArray = annotContentStreamCos[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                        MivaFen.Graphics.PdfMatrix matrix = matrixArray != null ? DeploymentSet.LoadCommand(matrixArray) : new MivaFen.Graphics.PdfMatrix();
                        // The BBox is passed with the appearance's Matrix (identity when absent)
                        // to DeploymentSet.RebuildConfig before the scale is taken from it.
                        DeploymentSet.RebuildConfig(matrix, boxArr);
                        // Example: Rect width 200 against BBox x from 0 to 100 gives hScale 2. A
                        // BBox of zero width gives a scale of 0 rather than a division by zero.
                        double hScale = boxArr[2] == boxArr[0] ? 0 : rectWidth / (boxArr[2] - boxArr[0]);
                        double vScale = boxArr[3] == boxArr[1] ? 0 : rectHeight / (boxArr[3] - boxArr[1]);
                        double hOffset = -(boxArr[0] * hScale);
                        double vOffset = -(boxArr[1] * vScale);
                        // At -1 the offset adds the Rect's lower-left corner: with rectLeft 50,
                        // BBox x0 0 and hScale 2, hOffset is 50.
                        if (valuesID == -1)
                        {
                            hOffset = rectLeft - (boxArr[0] * hScale);
                            vOffset = rectBottom - (boxArr[1] * vScale);
                        }
                        MivaFen.Rendering.PdfRenderingGraphicsState state = new MivaFen.Rendering.PdfRenderingGraphicsState();
                        state.CTM = new MivaFen.Graphics.PdfMatrix(hScale, 0, 0, vScale, hOffset, vOffset);
                        // The fresh state carries only this scale-and-offset CTM, and
                        // RemoveOptions multiplies the form's own Matrix onto it.
                        this.RemoveOptions(annotContentStreamCos, state, false);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the first four numbers of a PDF rectangle array and orders them, so the first
        /// output is the smaller x, the second the smaller y, the third the larger x and the fourth
        /// the larger y. Example: [10 50 0 20] gives 0, 20, 10, 50.
        /// </summary>
        private void BatchBuildGroup(MivaFen.Core.Cos.PdfCosArray keywordsInstance, out double valuesID, out double userDataHandle, out double logInitialized, out double namesPosition)
        {
            valuesID = keywordsInstance.GetElementAsNumber(0);
            userDataHandle = keywordsInstance.GetElementAsNumber(1);
            logInitialized = keywordsInstance.GetElementAsNumber(2);
            namesPosition = keywordsInstance.GetElementAsNumber(3);
            if (logInitialized < valuesID)
            {
                double tmp = logInitialized;
                logInitialized = valuesID;
                valuesID = tmp;
            }
            if (namesPosition < userDataHandle)
            {
                double tmp = namesPosition;
                namesPosition = userDataHandle;
                userDataHandle = tmp;
            }
        }
        /// <summary>
        /// Attaches the fourteen handlers to a processor. SaveResource removes exactly the same
        /// set; detaching works because delegates built from the same instance and method compare
        /// equal. Both must stay in step whenever a handler is added.
        /// </summary>
        private void DeployProject(ImageInvoker keywordsInstance)
        {
            keywordsInstance.@lock += new DeploymentCollection(this.JoinDirectory);
            keywordsInstance.outputSet += new PartitionDictionary(this.DisableXmlFile);
            keywordsInstance.keywordsAvailable += new PartitionDesigner(this.CopyToolbox);
            keywordsInstance.messageDisposed += new ContextManager(this.ReduceStub);
            keywordsInstance.childKeywords += new PathToken(this.HidePath);
            keywordsInstance.containerSet += new ConnectionContext(this.DisableSymbol);
            keywordsInstance.currentVariable += new FileCollection(this.AttachOutline);
            keywordsInstance.urlHandle += new ComponentOptions(this.InsertBitmap);
            keywordsInstance.lastReason += new PaneConverter(this.SelectTextFile);
            keywordsInstance.versionList += new ConditionAttribute(this.FindEditor);
            keywordsInstance.dataToken += new ConditionAttribute(this.ViewOptions);
            keywordsInstance.propStore += new ContextOptions(this.RemoveOptions);
            keywordsInstance.propStoreToken += new OptionsConverter(this.LoadActivity);
            keywordsInstance.reasonList += new MenuSettings(this.ExitReference);
        }
        /// <summary>
        /// Called after each ParseContent, so a finished processor keeps no references to this
        /// instance's handlers.
        /// </summary>
        private void SaveResource(ImageInvoker keywordsInstance)
        {
            keywordsInstance.@lock -= new DeploymentCollection(this.JoinDirectory);
            keywordsInstance.outputSet -= new PartitionDictionary(this.DisableXmlFile);
            keywordsInstance.keywordsAvailable -= new PartitionDesigner(this.CopyToolbox);
            keywordsInstance.messageDisposed -= new ContextManager(this.ReduceStub);
            keywordsInstance.childKeywords -= new PathToken(this.HidePath);
            keywordsInstance.containerSet -= new ConnectionContext(this.DisableSymbol);
            keywordsInstance.currentVariable -= new FileCollection(this.AttachOutline);
            keywordsInstance.urlHandle -= new ComponentOptions(this.InsertBitmap);
            keywordsInstance.lastReason -= new PaneConverter(this.SelectTextFile);
            keywordsInstance.versionList -= new ConditionAttribute(this.FindEditor);
            keywordsInstance.dataToken -= new ConditionAttribute(this.ViewOptions);
            keywordsInstance.propStore -= new ContextOptions(this.RemoveOptions);
            keywordsInstance.propStoreToken -= new OptionsConverter(this.LoadActivity);
            keywordsInstance.reasonList -= new MenuSettings(this.ExitReference);
        }
        /// <summary>
        /// Forwards the processor's opening event to the EmulatorTree; RemoveOptions calls it
        /// directly before drawing a form.
        /// </summary>
        private void JoinDirectory(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            this.managerID.DisableBitmap(keywordsInstance);
        }
        /// <summary>
        /// Forwards the matching closing event; RemoveOptions calls it after a form is drawn.
        /// </summary>
        private void DisableXmlFile(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            this.managerID.AllocateTemplate(keywordsInstance);
        }
        /// <summary>
        /// Forwards to the EmulatorTree's RemoveAssistant with the current state.
        /// </summary>
        private void CopyToolbox(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            this.managerID.RemoveAssistant(keywordsInstance);
        }
        /// <summary>
        /// Stroke handler. Plain colour spaces, and Pattern spaces with no pattern object, stroke
        /// through UpdateMethod. A shading pattern is drawn inside the path's clip with
        /// RemoveCommand, and a tiling pattern is drawn with EnableBuilder and the device matrix.
        /// Both pattern cases are bracketed by DisableBitmap and AllocateTemplate, with ClipDepth
        /// lowered by one before the close. A null stroke colour space strokes nothing.
        /// </summary>
        private void ReduceStub(MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, bool userDataHandle)
        {
            if (valuesID.StrokeColorSpace != null)
            {
                if (valuesID.StrokeColorSpace.Type != MivaFen.Graphics.PdfColorSpaceType.Pattern)
                {
                    this.managerID.UpdateMethod(keywordsInstance, valuesID, userDataHandle);
                    return;
                }
                if (valuesID.StrokePattern == null)
                {
                    this.managerID.UpdateMethod(keywordsInstance, valuesID, userDataHandle);
                    return;
                }
                if (valuesID.StrokePattern.Shading != null)
                {
                    this.managerID.DisableBitmap(valuesID);
                    this.managerID.BuildPlugin(keywordsInstance, valuesID);
                    this.managerID.RemoveCommand(valuesID.StrokePattern.Shading, valuesID, false, true);
                    valuesID.ClipDepth--;
                    this.managerID.AllocateTemplate(valuesID);
                }
                else
                {
                    this.managerID.DisableBitmap(valuesID);
                    this.managerID.BuildPlugin(keywordsInstance, valuesID);
                    this.managerID.EnableBuilder(keywordsInstance, valuesID, this.variableInitialized, true);
                    valuesID.ClipDepth--;
                    this.managerID.AllocateTemplate(valuesID);
                }
            }
        }
        /// <summary>
        /// Fill handler, laid out like ReduceStub: plain colour spaces fill through OpenMenuItem,
        /// while Pattern spaces use ChangeFunction, then shading or tiling drawing, inside a
        /// DisableBitmap and AllocateTemplate pair. The fill mode and flag reach ChangeFunction;
        /// the flag also reaches RemoveCommand and EnableBuilder. A null fill colour space fills
        /// nothing.
        /// </summary>
        private void HidePath(MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, MivaFen.Graphics.PdfFillMode userDataHandle, bool logInitialized)
        {
            if (valuesID.FillColorSpace != null)
            {
                if (valuesID.FillColorSpace.Type != MivaFen.Graphics.PdfColorSpaceType.Pattern)
                {
                    this.managerID.OpenMenuItem(keywordsInstance, valuesID, userDataHandle, logInitialized);
                    return;
                }
                if (valuesID.FillPattern == null)
                {
                    this.managerID.OpenMenuItem(keywordsInstance, valuesID, userDataHandle, logInitialized);
                    return;
                }
                if (valuesID.FillPattern.Shading != null)
                {
                    this.managerID.DisableBitmap(valuesID);
                    this.managerID.ChangeFunction(keywordsInstance, valuesID, userDataHandle, logInitialized);
                    this.managerID.RemoveCommand(valuesID.FillPattern.Shading, valuesID, logInitialized, false);
                    valuesID.ClipDepth--;
                    this.managerID.AllocateTemplate(valuesID);
                }
                else
                {
                    this.managerID.DisableBitmap(valuesID);
                    this.managerID.ChangeFunction(keywordsInstance, valuesID, userDataHandle, logInitialized);
                    this.managerID.EnableBuilder(keywordsInstance, valuesID, this.variableInitialized, logInitialized);
                    valuesID.ClipDepth--;
                    this.managerID.AllocateTemplate(valuesID);
                }
            }
        }
        /// <summary>
        /// Fill-then-stroke handler. Fill runs first and stroke second, so the stroke is drawn over
        /// the fill.
        /// </summary>
        private void DisableSymbol(MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, MivaFen.Graphics.PdfFillMode userDataHandle, bool logInitialized)
        {
            this.HidePath(keywordsInstance, valuesID, userDataHandle, logInitialized);
            // For a zero line width the miter limit is set to 0 only for the stroke, then put
            // back, so the state leaves this method as it came in.
            double init = valuesID.MiterLimit;
            if (valuesID.LineWidth == 0)
            {
                valuesID.MiterLimit = 0;
            }
            this.ReduceStub(keywordsInstance, valuesID, logInitialized);
            if (valuesID.LineWidth == 0)
            {
                valuesID.MiterLimit = init;
            }
        }
        /// <summary>
        /// Clip handler: the path's DisableBitmap runs first, then the EmulatorTree's
        /// ChangeFunction with the fill mode. Text clipping, form BBox clipping and ExitReference's
        /// saved clip path all go through here.
        /// </summary>
        private void AttachOutline(MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, MivaFen.Graphics.PdfFillMode userDataHandle, bool logInitialized)
        {
            keywordsInstance.DisableBitmap();
            this.managerID.ChangeFunction(keywordsInstance, valuesID, userDataHandle, logInitialized);
        }
        /// <summary>
        /// Shading fill forwards with flags (true, false); the stroke and fill pattern cases pass
        /// other flag pairs to the same RemoveCommand.
        /// </summary>
        private void InsertBitmap(MivaFen.Rendering.Core.GraphicShading keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID)
        {
            this.managerID.RemoveCommand(keywordsInstance, valuesID, true, false);
        }
        /// <summary>
        /// One image event forwards to ProcessCommand; the other, below, goes to ReplaceTeltanex.
        /// </summary>
        private void FindEditor(MivaFen.Rendering.Core.GraphicImage keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID)
        {
            this.managerID.ProcessCommand(keywordsInstance, valuesID);
        }
        private void ViewOptions(MivaFen.Rendering.Core.GraphicImage keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID)
        {
            this.managerID.ReplaceTeltanex(keywordsInstance, valuesID);
        }
        /// <summary>
        /// Draws a form stream: the CTM becomes the state's CTM times the form Matrix, the BBox
        /// becomes a clip, and the stream is parsed by a new processor on a copied state. When a
        /// TransparencyGroup is present, the form is wrapped by ShowResource and JoinStore.
        /// Annotations, ClearClient masks and glyph programs also come here. Errors other than
        /// invalid page content propagate to the caller.
        /// </summary>
        private void RemoveOptions(MivaFen.Core.Cos.PdfCosStream keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, bool userDataHandle)
        {
            // The CTM is copied so that multiplying in the form Matrix does not change the
            // caller's state.
            MivaFen.Graphics.PdfMatrix parentMatrix = new MivaFen.Graphics.PdfMatrix(valuesID.CTM);
            MivaFen.Graphics.PdfFormXObject formXObject = new MivaFen.Graphics.PdfFormXObject(keywordsInstance);
            MivaFen.Graphics.PdfMatrix formMatrix = formXObject.Matrix;
            if (formMatrix != null)
            {
                parentMatrix.Multiply(formMatrix, false);
            }
            // The form is drawn on a copy of the state, so changes made while parsing it stay
            // inside the form.
            MivaFen.Rendering.PdfRenderingGraphicsState formState = new MivaFen.Rendering.PdfRenderingGraphicsState(valuesID);
            formState.DeleteDisk = true;
            formState.CTM = parentMatrix;
            formState.SaveEmulator = PaneStream.ListDevice(2416);
            MivaFen.Core.Cos.PdfCosArray bboxArray = keywordsInstance[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
            if (bboxArray != null)
            {
                double[] bboxSaved = SymbolStack.ListDevice(bboxArray);
                // A BBox of exactly (32768, 32768, -32768, -32768) makes the form draw nothing.
                if (bboxSaved[0] == 32768d && bboxSaved[1] == 32768d && bboxSaved[2] == -32768d && bboxSaved[3] == -32768d)
                {
                    return;
                }
                if (bboxSaved.Length >= 4)
                {
                    MivaFen.Rendering.Core.ExtensibleGraphicPath bbox = new StoreSerializer(bboxSaved);
                    // With a non-Normal blend or a ClearClient, the BBox is mapped through the
                    // form CTM here; the Normal case maps it in the transparency group branch
                    // below instead.
                    if (valuesID.BlendMode != MivaFen.Graphics.PdfBlendMode.Normal || valuesID.ClearClient != null)
                    {
                        if (this.namesPosition == false)
                        {
                            DeploymentSet.RebuildConfig(parentMatrix, bboxSaved);
                        }
                    }
                    MivaFen.Graphics.PdfTransparencyGroup transparencyGroup = formXObject.TransparencyGroup as MivaFen.Graphics.PdfTransparencyGroup;
                    if (transparencyGroup != null)
                    {
                        // Under Normal blend the box is transformed here instead, so it is not
                        // transformed twice when a blend mode or soft mask already did it above.
                        if (valuesID.BlendMode == MivaFen.Graphics.PdfBlendMode.Normal && valuesID.ClearClient == null && this.namesPosition == false)
                        {
                            DeploymentSet.RebuildConfig(parentMatrix, bboxSaved);
                        }
                        // The group is opened before the form's clip and content, and JoinStore
                        // closes it at the end.
                        this.ShowResource(bboxSaved, formState, transparencyGroup);
                    }
                    // Opening bracket for the form; DisableXmlFile closes it after parsing, so the
                    // BBox clip ends with the form.
                    this.JoinDirectory(formState);
                    parentMatrix = formState.CTM;
                    // The BBox path clips everything the form draws.
                    this.AttachOutline(bbox, formState, MivaFen.Graphics.PdfFillMode.AllDefined, false);
                    // The nested processor reuses the shared path, work buffer, error list and
                    // flags, so its errors land in the same list and IncreaseConfig can stop it.
                    ImageInvoker formRP = new ImageInvoker(formState, this.versionEnabled, this.addressInstance, this.nextPropStore, this.logInitialized, this.keywordsInstance, this.childWindow, this.previousReason, this.valuesID, this.userDataHandle);
                    formRP.ReplaceEmulator = this.fontSet;
                    formRP.rootId = this.keywordsCollection;
                    formRP.Context = new MivaFen.Graphics.PdfFormXObject(keywordsInstance);
                    formRP.NavigateContext = this.lineCollection;
                    this.keywordsList.Add(formRP);
                    this.DeployProject(formRP);
                    try
                    {
                        // The second flag is false here, while page and pattern parses pass true.
                        formRP.ParseContent(keywordsInstance.DecodedStream, true, false);
                    }
                    catch (MivaFen.Core.Exceptions.PdfInvalidPageContentException)
                    {
                        // Invalid content inside a form is rethrown in the same two modes as in
                        // ViewAction; otherwise the rest of the method still runs, closing the
                        // form.
                        if (this.fontSet == MivaFen.Rendering.PdfRenderingErrorHandling.ReportMinimumErrorsAndContinueParsing || this.fontSet == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw;
                        }
                    }
                    // End of parsing is signalled before the handlers are removed.
                    formRP.HandleEndParsing();
                    this.SaveResource(formRP);
                    bool removeResult = this.keywordsList.Remove(formRP);
                    this.DisableXmlFile(formState);
                    if (transparencyGroup != null)
                    {
                        // Closes the group with the caller's state, not the form's copy.
                        this.JoinStore(valuesID, transparencyGroup);
                    }
                }
            }
        }
        /// <summary>
        /// State handler. With a ClearClient it draws the mask form first: the mask BBox is mapped
        /// to device space, or the CTM is set to the mask matrix when namesPosition is true, and
        /// QuoteMemory starts the mask. The mask content is drawn, then ExtractImage finishes it.
        /// SaveTextFile on the EmulatorTree runs in every case.
        /// </summary>
        private void SelectTextFile(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            if (keywordsInstance.ClearClient != null)
            {
                MivaFen.Core.Cos.PdfCosArray maskBBoxArray = keywordsInstance.ClearClient.Mask.CosDictionary[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                double[] maskBBoxSaved = SymbolStack.ListDevice(maskBBoxArray);
                MivaFen.Graphics.PdfMatrix savedTransform = new MivaFen.Graphics.PdfMatrix(keywordsInstance.CTM);
                // tmpMatrix keeps the original CTM object, so it can be put back after the
                // namesPosition branch replaces it.
                MivaFen.Graphics.PdfMatrix tmpMatrix = keywordsInstance.CTM;
                if (keywordsInstance.ClearClient.Mask.Matrix != null)
                {
                    savedTransform.Multiply(keywordsInstance.ClearClient.Mask.Matrix, false);
                }
                // Without namesPosition the mask BBox is mapped through the mask transform and
                // then through the device matrix.
                if (this.namesPosition == false)
                {
                    DeploymentSet.RebuildConfig(savedTransform, maskBBoxSaved);
                    DeploymentSet.RebuildConfig(this.variableInitialized, maskBBoxSaved);
                }
                else
                {
                    keywordsInstance.CTM = savedTransform;
                }
                this.managerID.QuoteMemory(maskBBoxSaved, keywordsInstance);
                keywordsInstance.CTM = tmpMatrix;
                // The mask is drawn with no ClearClient, Normal blend and full alpha, so
                // RemoveOptions treats its content as plain opaque drawing.
                MivaFen.Rendering.PdfRenderingGraphicsState maskState = new MivaFen.Rendering.PdfRenderingGraphicsState(keywordsInstance);
                maskState.ClearClient = null;
                maskState.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
                maskState.FillAlpha = 1;
                maskState.StrokeAlpha = 1;
                MivaFen.Graphics.PdfGroupXObject transparencyGroup = keywordsInstance.ClearClient.Mask.TransparencyGroup;
                // The mask's TransparencyGroup is removed only while it is drawn, so RemoveOptions
                // does not open a group for it, and is restored afterwards.
                keywordsInstance.ClearClient.Mask.TransparencyGroup = null;
                this.RemoveOptions(keywordsInstance.ClearClient.Mask.CosDictionary as MivaFen.Core.Cos.PdfCosStream, maskState, false);
                keywordsInstance.ClearClient.Mask.TransparencyGroup = transparencyGroup;
                this.managerID.ExtractImage(keywordsInstance);
            }
            // Runs whether or not a mask was present.
            this.managerID.SaveTextFile(keywordsInstance);
        }
        /// <summary>
        /// EnableNode and ConnectPage bracket the parsing of a tiling pattern cell in LoadActivity.
        /// </summary>
        private void EnableNode(MivaFen.Rendering.Core.GraphicPattern keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID)
        {
            this.managerID.ClearSelection(keywordsInstance, valuesID);
        }
        private void ConnectPage(MivaFen.Rendering.Core.GraphicPattern keywordsInstance)
        {
            this.managerID.RebuildActivator(keywordsInstance);
        }
        /// <summary>
        /// Pattern handler. It builds a GraphicPattern from a tiling pattern dictionary, renders
        /// one cell, and attaches the pattern to the stroke side (flag true) or the fill side. For
        /// PaintType 2 it also stores the current colour as an opaque ARGB value. PatternType
        /// values other than 1 are ignored.
        /// </summary>
        private void LoadActivity(MivaFen.Core.Cos.PdfCosDictionary keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, bool userDataHandle)
        {
            // A missing PatternType counts as 1, so such dictionaries are treated as tiling
            // patterns.
            int patternType = (int)keywordsInstance.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PatternType, 1);
            if (patternType == 1)
            {
                MivaFen.Graphics.PdfTilingPattern tilingPattern = null;
                // PaintType 1 or missing gives a coloured pattern; any other value gives an
                // uncoloured one.
                int paintType = (int)keywordsInstance.GetKeyValueAsNumber(MivaFen.Core.PdfNames.PaintType, 1);
                if (paintType == 1)
                {
                    tilingPattern = new MivaFen.Graphics.PdfColoredTilingPattern(1, 1);
                }
                else
                {
                    tilingPattern = new MivaFen.Graphics.PdfUncoloredTilingPattern(1, 1);
                }
                tilingPattern.PatternContainer = new MivaFen.Graphics.PdfFormXObject(keywordsInstance as MivaFen.Core.Cos.PdfCosStream);
                MivaFen.Rendering.Core.GraphicPattern pattern = new MivaFen.Rendering.Core.GraphicPattern();
                pattern.XStep = keywordsInstance.GetKeyValueAsNumber(MivaFen.Core.PdfNames.XStep, 0);
                pattern.YStep = keywordsInstance.GetKeyValueAsNumber(MivaFen.Core.PdfNames.YStep, 0);
                // Identity default, used when the dictionary has no Matrix array.
                double[] matrix = new double[6] { 1, 0, 0, 1, 0, 0 };
                MivaFen.Core.Cos.PdfCosArray matrixCosArray = keywordsInstance[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
                if (matrixCosArray != null)
                {
                    matrix = SymbolStack.ListDevice(matrixCosArray);
                }
                pattern.Matrix = new MivaFen.Graphics.PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                MivaFen.Rendering.PdfRenderingGraphicsState state = new MivaFen.Rendering.PdfRenderingGraphicsState();
                state.CTM = new MivaFen.Graphics.PdfMatrix(pattern.Matrix);
                MivaFen.Core.Cos.PdfCosArray bboxArray = keywordsInstance[MivaFen.Core.PdfNames.BBox] as MivaFen.Core.Cos.PdfCosArray;
                // Without a BBox of at least four numbers no cell is rendered, but the pattern is
                // still attached below.
                if (bboxArray != null)
                {
                    double[] bbox = SymbolStack.ListDevice(bboxArray);
                    if (bbox.Length >= 4)
                    {
                        pattern.Bbox = bbox;
                        this.EnableNode(pattern, state);
                        // The cell is parsed with AllContent as its layer target, so layer
                        // settings do not hide parts of it. The processor is not added to
                        // keywordsList.
                        ImageInvoker renderProcessor = new ImageInvoker(state, this.versionEnabled, this.addressInstance, this.nextPropStore, this.logInitialized, this.keywordsInstance, MivaFen.Rendering.PdfLayerRenderTarget.AllContent, this.previousReason, this.valuesID, this.userDataHandle);
                        renderProcessor.Context = tilingPattern.PatternContainer;
                        renderProcessor.NavigateContext = this.lineCollection;
                        renderProcessor.ReplaceEmulator = this.fontSet;
                        this.DeployProject(renderProcessor);
                        renderProcessor.ParseContent((keywordsInstance as MivaFen.Core.Cos.PdfCosStream).DecodedStream, true, true);
                        this.SaveResource(renderProcessor);
                        this.ConnectPage(pattern);
                    }
                }
                double[] color;
                MivaFen.Graphics.PdfPatternColorSpace patternColorSpace;
                // For a stroke the current stroke colour and space are used; otherwise the fill
                // colour and space are used.
                if (userDataHandle == true)
                {
                    color = valuesID.StrokeColor;
                    valuesID.StrokePattern = pattern;
                    patternColorSpace = valuesID.StrokeColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }
                else
                {
                    color = valuesID.FillColor;
                    valuesID.FillPattern = pattern;
                    patternColorSpace = valuesID.FillColorSpace as MivaFen.Graphics.PdfPatternColorSpace;
                }
                // PaintType 2 reads the base colour space name from entry 1 of the Pattern colour
                // space array. Three names are recognised; any other name leaves ArgbFill unset.
                if (paintType == 2)
                {
                    MivaFen.Graphics.PdfColorSpace baseColorSpace = null;
                    MivaFen.Core.Cos.PdfCosArray colorSpace = patternColorSpace.CosObject as MivaFen.Core.Cos.PdfCosArray;
                    if (colorSpace != null)
                    {
                        if (colorSpace.Length > 1)
                        {
                            if (colorSpace[1] is MivaFen.Core.Cos.PdfCosName)
                            {
                                string baseCSName = (colorSpace[1] as MivaFen.Core.Cos.PdfCosName).Value;
                                if (baseCSName == PaneStream.ListDevice(2443))
                                {
                                    baseColorSpace = new MivaFen.Graphics.PdfRgbColorSpace();
                                }
                                else if (baseCSName == PaneStream.ListDevice(2464))
                                {
                                    baseColorSpace = new MivaFen.Graphics.PdfCmykColorSpace();
                                }
                                else if (baseCSName == PaneStream.ListDevice(2487))
                                {
                                    baseColorSpace = new MivaFen.Graphics.PdfGrayColorSpace();
                                }
                                if (baseColorSpace != null)
                                {
                                    byte[] rgb = new byte[3];
                                    baseColorSpace.ConvertToRgb(color, 0, rgb, 0);
                                    // Alpha 0xFF plus rgb packed as bytes: rgb (0, 128, 255) gives
                                    // 0xFF000000 + 32768 + 255 = 0xFF0080FF.
                                    pattern.ArgbFill = unchecked((int)0xFF000000) + (rgb[0] * 65536) + (rgb[1] * 256) + rgb[2];
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Text handler. Fonts equal to PackageStack.namesPosition go to DisablePage. Otherwise
        /// each glyph outline is added to the shared path with a matrix at the glyph position, and
        /// the path is filled, stroked or clipped by TextRenderingMode. Clip-only text is saved in
        /// CleanProcess and applied as a clip before the next text that is not Clip-only.
        /// </summary>
        private void ExitReference(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            if (keywordsInstance.EnableLine.SaveResource.RemoveAssistant.PublishBitmap == PackageStack.namesPosition)
            {
                this.DisablePage(keywordsInstance);
                return;
            }
            MivaFen.Graphics.PdfMatrix matrix = null;
            // The shared path is prepared here and closed by ReplaceTeltanex after every glyph is
            // added.
            this.keywordsInstance.BuildPlugin();
            int pixelErrors = 0;
            for (int i = 0; i < keywordsInstance.DetachLine.Count; i++)
            {
                // Each glyph gets its own copy of the text matrix with the translation replaced by
                // the glyph's X and Y.
                matrix = new MivaFen.Graphics.PdfMatrix(keywordsInstance.CloneMenu);
                matrix.TX = keywordsInstance.DetachLine[i].X;
                matrix.TY = keywordsInstance.DetachLine[i].Y;
                if (keywordsInstance.DetachLine[i].VectorGlyph != null)
                {
                    for (int j = 0; j < keywordsInstance.DetachLine[i].VectorGlyph.ListDevice.Count; j++)
                    {
                        this.keywordsInstance.EnableBuilder(matrix.TX, matrix.TY);
                        // pixelErrors holds a point count, not an error count. It is read before
                        // DeleteOptions adds the outline and is passed with the glyph matrix to
                        // RemoveAssistant.
                        pixelErrors = this.keywordsInstance.PointsCount;
                        this.keywordsInstance.DeleteOptions(keywordsInstance.DetachLine[i].VectorGlyph.ListDevice[j]);
                        this.keywordsInstance.RemoveAssistant(matrix, pixelErrors);
                        this.keywordsInstance.DisableBitmap();
                    }
                }
            }
            this.keywordsInstance.ReplaceTeltanex();
            // Example: Clip-only text "AB" followed by "CD" leaves both outlines in CleanProcess;
            // the next Fill text first clips to them and clears CleanProcess.
            if (keywordsInstance.TextRenderingMode != MivaFen.Graphics.Text.PdfTextRenderingMode.Clip)
            {
                if (keywordsInstance.CleanProcess != null)
                {
                    this.AttachOutline(keywordsInstance.CleanProcess, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, false);
                    keywordsInstance.CleanProcess = null;
                }
            }
            // A rendering mode not listed here draws nothing, though the outlines were still
            // built.
            switch (keywordsInstance.TextRenderingMode)
            {
                case MivaFen.Graphics.Text.PdfTextRenderingMode.Fill:
                    this.HidePath(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    break;
                case MivaFen.Graphics.Text.PdfTextRenderingMode.Stroke:
                    this.ReduceStub(this.keywordsInstance, keywordsInstance, true);
                    break;
                case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStroke:
                    this.HidePath(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    this.ReduceStub(this.keywordsInstance, keywordsInstance, true);
                    break;
                case MivaFen.Graphics.Text.PdfTextRenderingMode.FillClip:
                    this.HidePath(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    this.AttachOutline(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    break;
                case MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeClip:
                    this.ReduceStub(this.keywordsInstance, keywordsInstance, true);
                    this.AttachOutline(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    break;
                case MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeClip:
                    this.HidePath(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    this.ReduceStub(this.keywordsInstance, keywordsInstance, true);
                    this.AttachOutline(this.keywordsInstance, keywordsInstance, MivaFen.Graphics.PdfFillMode.AllDefined, true);
                    break;
                // The first Clip-only text copies the shared path into CleanProcess; later ones
                // add to it with DeleteOptions.
                case MivaFen.Graphics.Text.PdfTextRenderingMode.Clip:
                    if (keywordsInstance.CleanProcess != null)
                    {
                        keywordsInstance.CleanProcess.DeleteOptions(this.keywordsInstance);
                    }
                    else
                    {
                        keywordsInstance.CleanProcess = new MivaFen.Rendering.Core.ExtensibleGraphicPath(this.keywordsInstance);
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws each glyph of a font that supplies per-glyph content streams. Each stream is
        /// wrapped as a form with a square BBox, the font matrix and resources, and drawn through
        /// RemoveOptions with the CTM moved to the glyph position. A glyph without a program is
        /// skipped.
        /// </summary>
        private void DisablePage(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance)
        {
            MivaFen.Graphics.PdfMatrix matrix = null;
            SolutionResolver font = keywordsInstance.EnableLine.SaveResource.RemoveAssistant as SolutionResolver;
            // A font with no Resources borrows the page's Resources, so names used in glyph
            // streams still resolve.
            if (keywordsInstance.FontDictionary[MivaFen.Core.PdfNames.Resources] == null)
            {
                keywordsInstance.FontDictionary[MivaFen.Core.PdfNames.Resources] = this.nodeAvailable.CosDictionary[MivaFen.Core.PdfNames.Resources];
            }
            MivaFen.Rendering.PdfRenderingGraphicsState type3State = new MivaFen.Rendering.PdfRenderingGraphicsState(keywordsInstance);
            // The fill colour is copied into the stroke slots, so a glyph stream that strokes uses
            // the text fill colour.
            type3State.StrokeColor = keywordsInstance.FillColor;
            type3State.StrokeColorSpace = keywordsInstance.FillColorSpace;
            double[] glyphMetrics = new double[3];
            for (int j = 0; j < type3State.DetachLine.Count; j++)
            {
                matrix = new MivaFen.Graphics.PdfMatrix(type3State.CloneMenu);
                matrix.TX = type3State.DetachLine[j].X;
                matrix.TY = type3State.DetachLine[j].Y;
                // UpdateFrom resets the CTM to the text state's CTM for each glyph before the
                // glyph matrix is multiplied in, so positions do not build up from glyph to glyph.
                type3State.CTM.UpdateFrom(keywordsInstance.CTM);
                type3State.CTM.Multiply(matrix);
                MivaFen.Graphics.PdfMatrix fontMatrix = font.ExitServer;
                MivaFen.Core.PdfStream charProgram = font.FreePackage(type3State.DetachLine[j].GlyphIndex);
                if (charProgram != null)
                {
                    type3State.EnableLine.SelectTextFile(type3State.DetachLine[j].GlyphIndex, glyphMetrics);
                    // A third metric of 0 becomes 10, giving a BBox of [-100 -100 100 100]; a
                    // metric of 5 gives [-50 -50 50 50].
                    if (glyphMetrics[2] == 0)
                    {
                        glyphMetrics[2] = 10;
                    }
                    charProgram.Position = 0;
                    // The glyph program is read into a new byte array from position 0, so the form
                    // stream gets a copy of the program.
                    byte[] charProgramData = new byte[charProgram.Length];
                    int read = charProgram.Read(charProgramData, 0, charProgramData.Length);
                    MivaFen.Core.Cos.PdfCosStream charStream = new MivaFen.Core.Cos.PdfCosStream();
                    charStream.Stream = charProgramData;
                    MivaFen.Core.Cos.PdfCosArray bboxArray = new MivaFen.Core.Cos.PdfCosArray();
                    bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(-glyphMetrics[2] * 10));
                    bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));
                    bboxArray.Add(new MivaFen.Core.Cos.PdfCosNumber(glyphMetrics[2] * 10));
                    charStream[MivaFen.Core.PdfNames.BBox] = bboxArray;
                    MivaFen.Core.Cos.PdfCosArray matrixArray = new MivaFen.Core.Cos.PdfCosArray();
                    // Written in PDF matrix order a b c d e f; RemoveOptions then multiplies this
                    // Matrix into the CTM.
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M11));
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M12));
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M21));
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.M22));
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TX));
                    matrixArray.Add(new MivaFen.Core.Cos.PdfCosNumber(fontMatrix.TY));
                    charStream[MivaFen.Core.PdfNames.Matrix] = matrixArray;
                    charStream[MivaFen.Core.PdfNames.Resources] = type3State.FontDictionary[MivaFen.Core.PdfNames.Resources];
                    // The flag is true here, while annotation and mask forms pass false.
                    this.RemoveOptions(charStream, type3State, true);
                }
            }
        }
        /// <summary>
        /// Opens a transparency group. The BBox is copied before mapping through the device matrix,
        /// so the EmulatorTree gets both the original box and the mapped copy along with the state
        /// and group.
        /// </summary>
        private void ShowResource(double[] keywordsInstance, MivaFen.Rendering.PdfRenderingGraphicsState valuesID, MivaFen.Graphics.PdfTransparencyGroup userDataHandle)
        {
            double[] bboxCopy = new double[keywordsInstance.Length];
            System.Array.Copy(keywordsInstance, bboxCopy, keywordsInstance.Length);
            DeploymentSet.RebuildConfig(this.variableInitialized, bboxCopy);
            this.managerID.IncreaseConfig(keywordsInstance, bboxCopy, valuesID, userDataHandle);
        }
        /// <summary>
        /// Closes the group opened by ShowResource; RemoveOptions calls it after the form's closing
        /// bracket.
        /// </summary>
        private void JoinStore(MivaFen.Rendering.PdfRenderingGraphicsState keywordsInstance, MivaFen.Graphics.PdfTransparencyGroup valuesID)
        {
            this.managerID.ViewAction(keywordsInstance, valuesID);
        }
    }
}
