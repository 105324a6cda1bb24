/*
 * Handles a PDF content stream one operator per call and turns the operators into drawing work.
 * HandleOperator keeps a stack of graphics states, a path being built, a pending clip and a stack
 * of marked-content visibility flags, and passes finished paths, images, shadings, XObjects and
 * glyph runs to delegate fields. The constructors must run first, because they replace the base
 * parser's top state with a rendering state that most branches cast to. Text operators get fonts
 * from CloseRegistry, which caches them per instance and across instances by object number.
 * RegisterStream, BuildDirectory and NavigateStub then place each glyph by moving a running text
 * matrix. DisposeConfig and HideDevice decide whether optional-content layers are visible, and
 * errors are either added to a caller-supplied list or thrown, depending on the error-handling
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Rendering.RenderingSurfaces;


namespace SeldaZo
{
    // internal class for pdf content parser rendering
    internal partial class Database : PdfContentParser
    {
        /// <summary>
        /// Integer passed as the first argument of every PdfRenderingError created in this class;
        /// it comes from the constructor's int argument.
        /// </summary>
        private int userDataAvailable;
        /// <summary>
        /// Pool of graphics states released by Q. ListPackage reuses these before it allocates new
        /// ones, so repeated q/Q pairs stop allocating once the deepest nesting has been reached.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> userDataInitialized;
        /// <summary>
        /// Error list received from the constructor. Errors are appended to this same list object,
        /// so the caller sees every recorded error.
        /// </summary>
        private List<PdfRenderingError> valuesAvailable;
        private bool colorHandle;
        /// <summary>
        /// Integer handed to GraphicSoftMask.ProcessBuilder and GraphicShading.DisposePane; it is
        /// set from the constructor's last argument.
        /// </summary>
        private int timerDisposed;
        /// <summary>
        /// Optional-content dictionary. While it is null, DisposeConfig reports every marked
        /// section as visible.
        /// </summary>
        private PdfCosDictionary activePath;
        /// <summary>
        /// Layer usage to evaluate. PdfLayerRenderTarget.All turns off marked-content tracking, so
        /// BDC, BMC and EMC then change neither urlMap nor firstVersion.
        /// </summary>
        private PdfLayerRenderTarget rootHandler;
        /// <summary>
        /// One entry per open marked-content section, true when that section is visible; BDC and
        /// BMC push an entry and EMC pops one.
        /// </summary>
        private Stack<bool> urlMap;
        /// <summary>
        /// True while content may be drawn. Painting, shading, XObject, inline-image and text-show
        /// operators check it. It starts true and is recomputed by BDC and EMC.
        /// </summary>
        private bool firstVersion;
        /// <summary>
        /// Text of a new GUID, created once per instance by both constructors.
        /// </summary>
        private string syncObjectID;
        /// <summary>
        /// Scratch buffer of 3 * 16 + 16 = 64 doubles filled by the font metric calls. NavigateStub
        /// reads entries 2, 3 and 4, and each call overwrites what the previous call left.
        /// </summary>
        private double[] wrapperSet;
        /// <summary>
        /// Path built by m, l, re, c, v, y and h. ToggleConnection resets it after each painting
        /// operator, and glyph outline building also uses it as scratch.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath variableInstance;
        /// <summary>
        /// Clip set by W or W*, applied at the next painting operator or n and then cleared. It
        /// refers to the same object as variableInstance, not to a copy.
        /// </summary>
        private MivaFen.Rendering.Core.ExtensibleGraphicPath queryInstance;
        /// <summary>
        /// Fill rule of the pending clip held in queryInstance.
        /// </summary>
        private PdfFillMode namesCache;
        /// <summary>
        /// Clip depth taken from the initial state in the second constructor and zero in the first;
        /// exposed as CleanXmlFile.
        /// </summary>
        private int optionsCount;
        /// <summary>
        /// Counter raised at each BT and written into the state's PublishForm, so each text object
        /// gets its own number; exposed as EnableClient.
        /// </summary>
        private int namesID;
        /// <summary>
        /// Image decoding context passed to PdfImageDecoder.Decode and to HandleInlineImage.
        /// </summary>
        protected PdfImageDecoderContext activeName;
        /// <summary>
        /// Error-handling mode that decides, for each failure, whether to throw, to record, or
        /// both. Both constructors start it at IgnorePageContentErrors.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingErrorHandling categoryLength;
        /// <summary>
        /// Font substitution settings passed to the DiskInvoker font loaders.
        /// </summary>
        internal MivaFen.Rendering.PdfFontSubstitution outputToken;
        /// <summary>
        /// Called for S and s with the current path and state. This field and the delegate fields
        /// below are invoked without a null check, so every delegate a content stream reaches must
        /// be assigned before parsing.
        /// </summary>
        internal MenuItemHelper previousVersion;
        /// <summary>
        /// Called for f, F and f* with the path, the state and the fill rule.
        /// </summary>
        internal ProjectContext parentWrapper;
        /// <summary>
        /// Called for B, B*, b and b* with the path, the state and the fill rule.
        /// </summary>
        internal TreeNodeInvoker addressMap;
        /// <summary>
        /// Called to apply a clip path: by n, by the painting operators when W or W* is pending,
        /// and by ET with DetachReference.
        /// </summary>
        internal StreamDesigner windowHeader;
        /// <summary>
        /// Called after q with the newly pushed state.
        /// </summary>
        internal NodeOptions wrapperLength;
        /// <summary>
        /// Called after Q with the state that is current again.
        /// </summary>
        internal EmulatorStream lockCount;
        /// <summary>
        /// Called by sh with the built shading and the current state.
        /// </summary>
        internal MemoryResolver previousWrapper;
        /// <summary>
        /// Called by QuoteContext after line, alpha and soft-mask values are applied.
        /// </summary>
        internal ProjectType nodePosition;
        /// <summary>
        /// Called by QuoteContext only after a blend mode has parsed successfully.
        /// </summary>
        internal BitmapStack nodeList;
        /// <summary>
        /// Called with images that are not masks, from Do and from BI.
        /// </summary>
        internal NodeTable lineSet;
        /// <summary>
        /// Called with image masks, from Do and from BI.
        /// </summary>
        internal NodeTable syncObjectCount;
        /// <summary>
        /// Called for the second XObject subtype with the stream and the current state.
        /// </summary>
        internal ConnectionToken previousData;
        /// <summary>
        /// Called for tiling patterns with the pattern, the state and true for stroke or false for
        /// fill.
        /// </summary>
        internal StreamInvoker lockCollection;
        /// <summary>
        /// Called once per text-show operation with the state whose glyph list has been filled.
        /// </summary>
        internal MemoryFactory uriHandle;
        /// <summary>
        /// Map from string key to color space, created empty by each constructor for its own
        /// instance.
        /// </summary>
        private Dictionary<string, PdfColorSpace> keywordsAvailable;
        /// <summary>
        /// Font cache for this instance, keyed by a fixed prefix plus the font resource name;
        /// CloseRegistry checks it first.
        /// </summary>
        private Dictionary<string, object> sessionCount;
        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. The constructor stores
        /// the caller's dictionary object itself, so instances built with the same dictionary share
        /// loaded fonts.
        /// </summary>
        private Dictionary<long, object> namesHeader;

        // internal Database constructor
        internal Database(
            Dictionary<long, object> userDataAvailable,
            int userDataInitialized,
            List<PdfRenderingError> valuesAvailable,
            byte[] colorHandle,
            ExtensibleGraphicPath timerDisposed,
            PdfLayerRenderTarget activePath,
            PdfCosDictionary rootHandler,
            bool urlMap,
            int firstVersion)
            : base(null, colorHandle)
        {
            syncObjectID = Guid.NewGuid().ToString();
            // Pop needs the base constructor to have pushed a state. That state is replaced with a
            // PdfRenderingGraphicsState because HandleOperator casts the top state to that type in
            // most branches and would throw on any other type.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A path supplied by the caller is reused after UncheckStore is called on it; without
            // one, a new empty path is created.
            if (timerDisposed == null)
                variableInstance = new ExtensibleGraphicPath();
            else
            {
                variableInstance = timerDisposed;
                variableInstance.UncheckStore();
            }

            this.keywordsAvailable = new Dictionary<string, PdfColorSpace>();
            this.sessionCount = new Dictionary<string, object>();
            this.namesHeader = userDataAvailable;

            this.wrapperSet = new double[3 * 16 + 16];
            this.optionsCount = 0;
            this.namesID = 0;

            this.categoryLength = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.userDataAvailable = userDataInitialized;
            this.valuesAvailable = valuesAvailable;
            // Argument names and fields are crossed here. The activePath argument is the render
            // target and rootHandler is the optional-content dictionary. Likewise urlMap is a bool
            // stored in colorHandle, and firstVersion is the int stored in timerDisposed.
            this.rootHandler = activePath;
            this.activePath = rootHandler;
            this.urlMap = new Stack<bool>();
            this.firstVersion = true;
            this.colorHandle = urlMap;
            this.userDataInitialized = new Stack<PdfRenderingGraphicsState>();
            this.timerDisposed = firstVersion;
        }


        // internal Database constructor
        internal Database(
            PdfRenderingGraphicsState userDataAvailable,
            Dictionary<long, object> userDataInitialized,
            int valuesAvailable,
            List<PdfRenderingError> colorHandle, 
            byte[] timerDisposed, 
            ExtensibleGraphicPath activePath, 
            PdfLayerRenderTarget rootHandler, 
            PdfCosDictionary urlMap, 
            bool firstVersion, 
            int syncObjectID)
            : base(null, (PdfGraphicsState)userDataAvailable, timerDisposed)
        {
            // The pool must exist before ListPackage runs below. Because it is empty at this
            // point, ListPackage allocates a new rendering state and copies the given state into
            // it.
            this.userDataInitialized = new Stack<PdfRenderingGraphicsState>();
            this.syncObjectID = Guid.NewGuid().ToString();
            // Replaces the base parser's top state with a separate PdfRenderingGraphicsState
            // object built from userDataAvailable's values.
            PdfGraphicsState poppedValuesAvailable = this.graphicsState.Pop();
            this.graphicsState.Push(this.ListPackage(userDataAvailable));

            if (activePath == null)
                variableInstance = new ExtensibleGraphicPath();
            else
            {
                variableInstance = activePath;
                variableInstance.UncheckStore();
            }

            this.keywordsAvailable = new Dictionary<string, PdfColorSpace>();
            this.sessionCount = new Dictionary<string, object>();
            this.namesHeader = userDataInitialized;

            this.wrapperSet = new double[3 * 16 + 16];
            // Clip depth and text-object numbering continue from the given state's values instead
            // of starting at zero.
            this.optionsCount = userDataAvailable.ClipDepth;
            this.namesID = userDataAvailable.PublishForm;
            this.categoryLength = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.userDataAvailable = valuesAvailable;
            this.valuesAvailable = colorHandle;
            this.rootHandler = rootHandler;
            this.activePath = urlMap;
            this.urlMap = new Stack<bool>();
            this.firstVersion = true;
            // As in the first constructor, argument names are crossed: firstVersion is stored in
            // colorHandle, and syncObjectID (an int) is stored in timerDisposed.
            this.colorHandle = firstVersion;
            this.timerDisposed = syncObjectID;
        }


        /// <summary>
        /// These four properties expose the clip depth, the BT counter, the image decoder context
        /// and the error-handling mode; callers can change them between operators.
        /// </summary>
        internal int CleanXmlFile { get { return optionsCount; } set { optionsCount = value; } }
        internal int EnableClient { get { return namesID; } set { namesID = value; } }
        internal PdfImageDecoderContext PublishStub { get { return activeName; } set { activeName = value; } }
        internal MivaFen.Rendering.PdfRenderingErrorHandling DeleteOutline { get { return categoryLength; } set { categoryLength = value; } }


        // get a graphics state from the pool, initialized from the given state
        private PdfRenderingGraphicsState ListPackage(PdfRenderingGraphicsState userDataAvailable)
        {
            PdfRenderingGraphicsState renderingGraphicsState;

            // Takes a state released by Q when one is available, otherwise allocates a new one. In
            // both cases UpdateFromGraphicsState fills it from the source, so a recycled object
            // takes the source's values.
            if (this.userDataInitialized.Count == 0)
                renderingGraphicsState = new PdfRenderingGraphicsState();
            else
                renderingGraphicsState = this.userDataInitialized.Pop();

            renderingGraphicsState.UpdateFromGraphicsState(userDataAvailable);
            return renderingGraphicsState;
        }


        // reset current path
        private void ToggleConnection()
        {
            // Clears the pending clip and resets the current path. It runs after n and after every
            // painting operator whether or not drawing is visible, so a hidden path and its clip
            // never carry over to the next path.
            this.queryInstance = null;
            this.variableInstance.EnableMethod();
        }


        // handle operator
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operators whose operands IsValidOperator rejects never reach the branches below. The
            // message includes doubleOperands[0], while every branch reads its numeric operands
            // from index 1 onward; for cm, for example, a to f sit at indexes 1 to 6.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                string errorMessage = string.Format(EditorTable.CloneMenu(2199), op, doubleOperands[0], objectOperands.Count);

                // ThrowException and ThrowExceptionForAnyErrors throw before anything is recorded.
                // Other modes add an InvalidPageContentOperator entry, after which the two modes
                // checked next throw with its message, and the rest skip the operator.
                if (this.categoryLength == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || 
                    this.categoryLength == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }
                else
                {
                    PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                    this.valuesAvailable.Add(renderingError);

                    if (this.categoryLength == PdfRenderingErrorHandling.IgnorePageContentErrors || this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }

                return;
            }

            // BDC gets its visibility from DisposeConfig only when the first operand is a name
            // matching a fixed string and the second names an existing property resource. Any
            // other form counts as visible. ANDing into firstVersion means an inner visible
            // section cannot reveal content inside a hidden outer one: outer false, inner true
            // gives true && false = false.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (this.rootHandler != PdfLayerRenderTarget.All)
                {
                    bool boolValue = true;

                    if (objectOperands.Count > 1)
                    {
                        PdfCosName propertyTag = objectOperands[0] as PdfCosName;

                        if (propertyTag != null)
                        {
                            if (propertyTag.Value == EditorTable.CloneMenu(2409))
                            {
                                PdfCosName propertyResourceName = objectOperands[1] as PdfCosName;

                                if (propertyResourceName != null)
                                {
                                    PdfCosDictionary propertyObject = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyResourceName);

                                    if (propertyObject != null)
                                    {
                                        boolValue = DisposeConfig(propertyObject, this.rootHandler);
                                    }
                                }
                            }
                        }
                    }

                    this.urlMap.Push(boolValue);
                    this.firstVersion = boolValue && this.firstVersion;
                }

				return;
            }

            // BMC names no layer, so it repeats the enclosing section's visibility, or true at top
            // level. The push only keeps the stack depth in step with EMC, and firstVersion is
            // left as it is.
            if (op == PdfContentStreamOperatorType.BMC)
            {
                if (this.rootHandler != PdfLayerRenderTarget.All)
                {
                    bool boolValue = this.urlMap.Count > 0 ? this.urlMap.Peek() : true;

                    this.urlMap.Push(boolValue);
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.EMC)
            {
                if (this.rootHandler != PdfLayerRenderTarget.All)
                {
                    // With an empty stack EMC pops nothing, so an unbalanced EMC does not throw
                    // here.
                    if (this.urlMap.Count > 0)
                    {
                        bool boolValue = this.urlMap.Pop();
                    }

                    // Drawing is hidden while any marked section still open is hidden. When no
                    // marked section remains open, drawing is visible again.
                    this.firstVersion = !this.urlMap.Contains(false);
                }

                return;
            }
			
			// q pushes a pooled copy of the current state, then reports the new top state to
			// wrapperLength; the q and qq types take the same path.
			if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
            {
                PdfGraphicsState copyingValuesActive = this.graphicsState.Peek();
                this.graphicsState.Push(this.ListPackage(copyingValuesActive as PdfRenderingGraphicsState));
                this.wrapperLength((PdfRenderingGraphicsState)this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Q discards any pending clip before restoring the previous state.
                this.queryInstance = null;

                // The bottom state is never popped; with one state left, Q counts as an extra
                // restore. The popped object goes back to the pool for the next q, and lockCount
                // receives the state that is now current.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState popValuesActive = this.graphicsState.Peek();
                    PdfGraphicsState poppedValuesActive = this.graphicsState.Pop();
                    this.userDataInitialized.Push(popValuesActive as PdfRenderingGraphicsState);

                    PdfGraphicsState currentValuesActive = this.graphicsState.Peek();
                    this.lockCount((PdfRenderingGraphicsState)currentValuesActive);
                }
                else
                {
                    // ThrowException modes throw here. Other modes record a
                    // TooManyGraphicsStateRestores entry, and the two modes checked next then
                    // throw with its message.
                    if (this.categoryLength == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                        this.categoryLength == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new PdfInvalidPageContentException(EditorTable.CloneMenu(2416));
                    }
                    else
                    {
                        PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.TooManyGraphicsStateRestores, EditorTable.CloneMenu(2416));
                        this.valuesAvailable.Add(renderingError);

                        if (this.categoryLength == PdfRenderingErrorHandling.IgnorePageContentErrors || this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(renderingError.Message);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // gs applies the named graphics-state resource to the current state; QuoteContext
                // does the work.
                PdfCosName fontResourceName = objectOperands[0] as PdfCosName;
                this.QuoteContext(fontResourceName, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS sets the stroke color space through AllocateTemplate and cs sets the fill
                // color space through ClearTextFile; RG, K and G and their lowercase forms use the
                // same pair.
                PdfCosName colorSpaceResourceName = objectOperands[0] as PdfCosName;
                this.AllocateTemplate(colorSpaceResourceName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName colorSpaceResourceName = objectOperands[0] as PdfCosName;
                this.ClearTextFile(colorSpaceResourceName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // Copies exactly as many operands as the stroke color space has components,
                // starting at index 1; extra operands are ignored.
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.StrokeColor = values;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // SCN changes nothing when no stroke color space is set.
                PdfGraphicsState gs = this.graphicsState.Peek();

                if (gs.StrokeColorSpace != null)
                {
                    // In a pattern color space the first object operand names the pattern. Its
                    // string form is stored as StrokeColorSpaceID before the pattern resource is
                    // looked up.
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDictionary != null)
                        {
                            // PatternType defaults to 0 when absent, which matches neither branch.
                            // Type 1 is a tiling pattern: with PaintType 2 the color is taken as
                            // exactly four operands from index 1, and the pattern goes to
                            // lockCollection with true for stroking. Type 2 becomes a
                            // GraphicPattern whose shading ProcessPath builds from the pattern
                            // dictionary.
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] values = new double[4];
                                    Array.Copy(doubleOperands, 1, values, 0, values.Length);
                                    gs.StrokeColor = values;
                                }

                                this.lockCollection(patternDictionary, gs as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = ProcessPath(gs, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // A stroke color space that is not a pattern is handled like SC.
                        double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, values, 0, values.Length);
                        gs.StrokeColor = values;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // sc is the fill counterpart of SC and copies FillColorSpace.ColorComponentCount
                // operands.
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.FillColor = values;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // scn mirrors SCN on the fill side: it sets FillColorSpaceID, FillColor and
                // FillPattern and passes false to lockCollection.
                PdfGraphicsState gs = this.graphicsState.Peek();

                if (gs.FillColorSpace != null)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary patternDictionary = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (patternDictionary != null)
                        {
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                if ((int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] values = new double[4];
                                    Array.Copy(doubleOperands, 1, values, 0, values.Length);
                                    gs.FillColor = values;
                                }

                                this.lockCollection(patternDictionary, gs as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).FillPattern.Shading = ProcessPath(gs, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, values, 0, values.Length);
                        gs.FillColor = values;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // RG switches the stroke space to DeviceRGB first so the copy below takes its
                // component count. RG 1 0 0 copies three operands and gives stroke color [1, 0,
                // 0].
                this.AllocateTemplate(PdfNames.DeviceRGB);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.StrokeColor = values;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // rg does the same on the fill side through ClearTextFile.
                this.ClearTextFile(PdfNames.DeviceRGB);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.FillColor = values;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // K and k below use DeviceCMYK, so four operands are copied.
                this.AllocateTemplate(PdfNames.DeviceCMYK);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.StrokeColor = values;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                this.ClearTextFile(PdfNames.DeviceCMYK);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.FillColor = values;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // G and g below use DeviceGray, so one operand is copied.
                this.AllocateTemplate(PdfNames.DeviceGray);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.StrokeColor = values;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                this.ClearTextFile(PdfNames.DeviceGray);
                PdfGraphicsState gs = this.graphicsState.Peek();
                double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, values, 0, values.Length);
                gs.FillColor = values;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // cm multiplies the six operands as a matrix into the top state's CTM object in
                // place; the object is changed, not replaced.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // m starts a new subpath at operands 1 and 2, and l below adds a straight segment
                // to its point.
                this.variableInstance.UncheckDatabase(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                this.variableInstance.PrintToolbar(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // re x y w h becomes a closed four-corner subpath. For example, re 10 20 30 40
                // moves to (10,20), draws to (40,20), (40,60) and (10,60), closes, and then calls
                // PrintPage with the starting corner.
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                this.variableInstance.UncheckDatabase(x, y);
                this.variableInstance.PrintToolbar(x + w, y);
                this.variableInstance.PrintToolbar(x + w, y + h);
                this.variableInstance.PrintToolbar(x, y + h);
                this.variableInstance.TestAssembly();
                this.variableInstance.PrintPage(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes two control points and an end point; v and y below pass four operands
                // each to FormatQueue and SortPackage.
                this.variableInstance.ReplaceBuilder(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                this.variableInstance.FormatQueue(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                this.variableInstance.SortPackage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // h closes the subpath through TestAssembly, the same call s, b and b* make before
                // painting.
                this.variableInstance.TestAssembly();
            }

			else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip. It does so even while drawing
                // is hidden, unlike the painting operators below.
                if (this.queryInstance != null)
                {
                    this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                    this.queryInstance = null;
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // w, j and J write line width, join and cap. j and J truncate the operand to an
                // integer before the enum cast, so 1.9 becomes 1.
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                this.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // d reads the phase from operand 1 and the dash array from the first object
                // operand, which DeploymentOptions.CloneMenu turns into doubles.
                PdfGraphicsState gs = this.graphicsState.Peek();
                gs.DashPhase = doubleOperands[1];
                gs.DashPattern = DeploymentOptions.CloneMenu(objectOperands[0] as PdfCosArray);
            }

			else if (op == PdfContentStreamOperatorType.S)
            {
                // Each painting operator follows one pattern. When visible, it hands the path and
                // current state to a delegate, then applies any clip W or W* set for this path.
                // ToggleConnection then runs in every case. Because the clip is applied after
                // painting, it limits only later drawing.
                if (this.firstVersion)
                {
                    this.previousVersion(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                // s closes the subpath before stroking; otherwise it behaves like S.
                if (this.firstVersion)
                {
                    this.variableInstance.TestAssembly();
                    this.previousVersion(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                // f and F fill with the nonzero winding rule through parentWrapper.
                if (this.firstVersion)
                {
                    this.parentWrapper(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.f_)
            {
                // f* fills with the even-odd rule.
                if (this.firstVersion)
                {
                    this.parentWrapper(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                // B fills and strokes through addressMap with nonzero winding.
                if (this.firstVersion)
                {
                    this.addressMap(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.B_)
            {
                // B* fills and strokes with the even-odd rule.
                if (this.firstVersion)
                {
                    this.addressMap(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // b closes the subpath before filling and stroking with nonzero winding.
                if (this.firstVersion)
                {
                    this.variableInstance.TestAssembly();
                    this.addressMap(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }
            else if (op == PdfContentStreamOperatorType.b_)
            {
                // b* closes the subpath before filling and stroking with the even-odd rule.
                if (this.firstVersion)
                {
                    this.variableInstance.TestAssembly();
                    this.addressMap(this.variableInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (this.queryInstance != null)
                    {
                        this.windowHeader(this.queryInstance, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.namesCache, false);
                        this.queryInstance = null;
                    }
                }

                this.ToggleConnection();
            }

			else if (op == PdfContentStreamOperatorType.W)
            {
                // A path with exactly two points whose first recorded operator is 0 is not taken
                // as a clip, and any pending clip stays as it was. Otherwise the current path
                // object itself becomes the pending clip, with nonzero winding.
                if (this.variableInstance.PointsCount == 2)
                {
                    if (this.variableInstance.Operators[this.variableInstance.OperatorsStart] == 0)
                        return;
                }

                this.queryInstance = this.variableInstance;
                this.namesCache = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_)
            {
                // W* follows the same rule as W but records the even-odd fill rule.
                if (this.variableInstance.PointsCount == 2)
                {
                    if (this.variableInstance.Operators[this.variableInstance.OperatorsStart] == 0)
                        return;
                }

                this.queryInstance = this.variableInstance;
                this.namesCache = PdfFillMode.EvenOdd;
            }

            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh paints a named shading through previousWrapper only while drawing is visible.
                // Because a plain shading has no PatternType, ProcessPath gives it a copy of the
                // current CTM.
                if (this.firstVersion)
                {
                    PdfCosName shadingResourceName = objectOperands[0] as PdfCosName;
                    GraphicShading gshade = ProcessPath(this.graphicsState.Peek(), shadingResourceName);
                    this.previousWrapper(gshade, (PdfRenderingGraphicsState)this.graphicsState.Peek());
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Do resolves the named XObject and then checks, in order: the object is a stream,
                // the stream has data, and it has a Subtype. Nothing is resolved or drawn while
                // drawing is hidden.
                if (this.firstVersion)
                {
                    PdfCosName xobjectResourceName = objectOperands[0] as PdfCosName;
                    PdfCosObject xobject = (this.context as PdfContentStreamContainer).GetXObjectResource(xobjectResourceName);

                    if (xobject != null)
                    {
                        PdfCosStream streamXObject = xobject as PdfCosStream;

                        // For an object that is not a stream, ThrowExceptionForAnyErrors throws.
                        // The other listed modes record an InvalidObjectType entry, after which
                        // IgnoreAllErrors throws and the rest skip the operator.
                        if (streamXObject == null)
                        {
                            switch (this.categoryLength)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(SeldaZo.EditorTable.CloneMenu(2546) + xobjectResourceName.Value + EditorTable.CloneMenu(2563));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.InvalidObjectType, EditorTable.CloneMenu(2546) + xobjectResourceName.Value + EditorTable.CloneMenu(2563));
                                    this.valuesAvailable.Add(renderingError);

                                    if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }

                            return;
                        }

                        // Absent or empty stream data records MissingImageData under the same mode
                        // rules, but the method then goes on to the Subtype checks instead of
                        // returning.
                        if (streamXObject.InternalStream == null || streamXObject.InternalStream.Length == 0)
                        {
                            switch (this.categoryLength)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(EditorTable.CloneMenu(2610) + xobjectResourceName.Value);
                                    
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.MissingImageData, EditorTable.CloneMenu(2610) + xobjectResourceName.Value);
                                    this.valuesAvailable.Add(renderingError);

                                    if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }
                        }

                        // An XObject without a Subtype name is skipped without an error. The
                        // subtype is compared with two fixed strings, and any other value draws
                        // nothing.
                        PdfCosName subtype = ((PdfCosDictionary)streamXObject)[PdfNames.Subtype] as PdfCosName;

                        if (subtype == null)
                        {
                            return;
                        }
                        else if (subtype.Value == EditorTable.CloneMenu(2661))
                        {
                            // The first subtype is decoded as an image with the current decoder
                            // context. Masks go to syncObjectCount and other images to lineSet,
                            // each wrapped in a GraphicImage whose surface flag equals
                            // IsImageMask.
                            PdfVisualImage visualImage = PdfImageDecoder.Decode(streamXObject, true, true, false, this.activeName);

                            if (visualImage != null)
                            {
                                if (visualImage.ImageStream != null)
                                {
                                    if (visualImage.IsImageMask)
                                    {
                                        syncObjectCount(new GraphicImage(new ImageRenderingSurface(visualImage, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    }
                                    else
                                    {
                                        lineSet(new GraphicImage(new ImageRenderingSurface(visualImage, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    }

                                    return;
                                }
                            }

                            // Reached when decoding gave no image or no ImageStream. A
                            // MissingImageData error is handled under the same mode rules, and
                            // nothing is drawn.
                            switch (this.categoryLength)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(EditorTable.CloneMenu(2674) + xobjectResourceName.Value + EditorTable.CloneMenu(2709));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.MissingImageData, EditorTable.CloneMenu(2674) + xobjectResourceName.Value + EditorTable.CloneMenu(2709));
                                    this.valuesAvailable.Add(renderingError);

                                    if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }
                        }
                        else if (subtype.Value == EditorTable.CloneMenu(2752))
                        {
                            ((PdfCosDictionary)streamXObject)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;

                            // For the second subtype, Parent points to the current container only
                            // while previousData handles the stream, and is cleared right after it
                            // returns.
                            this.previousData(streamXObject, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                            ((PdfCosDictionary)streamXObject)[PdfNames.Parent] = null;
                            return;
                        }
                    }
                    else
                    {
                        // The resource name resolved to nothing, so a MissingObject error is
                        // handled under the same mode rules.
                        switch (this.categoryLength)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(EditorTable.CloneMenu(2546) + xobjectResourceName.Value + EditorTable.CloneMenu(2763));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.MissingObject, EditorTable.CloneMenu(2546) + xobjectResourceName.Value + EditorTable.CloneMenu(2763));
                                this.valuesAvailable.Add(renderingError);

                                if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // The inline image is read before the visibility check, so its data is taken in
                // even while drawing is hidden; only drawing and error reporting depend on
                // firstVersion.
                PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.activeName);
                if (this.firstVersion)
                {
                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                syncObjectCount(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            }
                            else
                            {
                                lineSet(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            }

                            return;
                        }
                    }

                    // No usable image data: ThrowExceptionForAnyErrors throws, the other listed
                    // modes record MissingImageData, and IgnoreAllErrors then throws as well.
                    switch (this.categoryLength)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(SeldaZo.EditorTable.CloneMenu(2802));

                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.MissingImageData, EditorTable.CloneMenu(2802));
                            this.valuesAvailable.Add(renderingError);

                            if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(renderingError.Message);
                            }

                            break;
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.BT)
            {
                // BT gives the text object a new number and resets Tm and Tlm to the identity.
                // Both fields refer to one matrix object until Td, TD, T*, the quote operators or
                // Tm replace Tm. BatchBuildConnection is the running glyph position that
                // NavigateStub moves forward.
                PdfRenderingGraphicsState renderingGraphcisState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                this.namesID++;

                renderingGraphcisState.PublishForm = this.namesID;
                renderingGraphcisState.Tm = new PdfMatrix();
                renderingGraphcisState.Tlm = renderingGraphcisState.Tm;
                renderingGraphcisState.BatchBuildConnection = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                // ET passes DetachReference, when set, to windowHeader with nonzero winding and
                // true as the last argument, then clears it so the next text object starts without
                // one.
                PdfRenderingGraphicsState renderingGraphcisState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                if (renderingGraphcisState.DetachReference != null)
                {
                    this.windowHeader(renderingGraphcisState.DetachReference, renderingGraphcisState, PdfFillMode.Winding, true);
                    renderingGraphcisState.DetachReference = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm and Tlm receive the same matrix object, while the running glyph matrix gets
                // its own copy, so glyph advances do not move the line start.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState renderingGraphcisState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                renderingGraphcisState.Tm = matrix;
                renderingGraphcisState.Tlm = matrix;
                renderingGraphcisState.BatchBuildConnection = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                // Tr truncates its operand to an integer before casting it to the text rendering
                // mode.
                this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage stored as a fraction: Tz 80 gives HorizontalScaling 0.8,
                // which scales glyph width and horizontal advances in NavigateStub and
                // EnableReference.
                this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                this.graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)
            {
                this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)
            {
                this.graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)
            {
                this.graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)
            {
                // Td moves the start of the current line in place, then Tm and the running glyph
                // matrix restart from copies of it. With Tlm a pure translation to (100,700), Td 0
                // -14 gives (100,686).
                PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.BatchBuildConnection = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                // TD also sets TextLeading to minus its y operand, so TD 0 -14 leaves a leading of
                // 14 for later T*, ' and " operators.
                PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                renderingGraphicsState.TextLeading = -doubleOperands[2];
                renderingGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.BatchBuildConnection = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_star)
            {
                // T* moves down one leading: with TextLeading 14 it translates Tlm by (0, -14),
                // then copies it as Td does.
                PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);
                renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                renderingGraphicsState.BatchBuildConnection = new PdfMatrix(renderingGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // Tf gets the font through CloseRegistry, which also stores the font dictionary on
                // the state. The size operand is stored separately and applied to each glyph.
                PdfCosName fontResourceName = objectOperands[0] as PdfCosName;
                double fontSizeValue = doubleOperands[1];
                PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                renderingGraphicsState.EnableGroup = CloseRegistry(renderingGraphicsState, fontResourceName);
                renderingGraphicsState.FontSize = fontSizeValue;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // Tj and TJ place glyphs only while drawing is visible, so hidden text does not
                // move the running glyph matrix.
                if (firstVersion)
                    this.RegisterStream(objectOperands[0]);
            }
            else if (op == PdfContentStreamOperatorType.singlequote)
            {
                // ' does a T* line move and then shows its string. Both quote operators skip the
                // line move as well as the drawing while drawing is hidden.
                if (firstVersion)
                {
                    PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);
                    renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                    renderingGraphicsState.BatchBuildConnection = new PdfMatrix(renderingGraphicsState.Tlm);
                    this.RegisterStream(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.doublequote)
            {
                // " first sets word spacing from operand 1 and character spacing from operand 2,
                // then behaves like '.
                if (firstVersion)
                {
                    PdfRenderingGraphicsState renderingGraphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    renderingGraphicsState.WordSpacing = doubleOperands[1];
                    renderingGraphicsState.CharacterSpacing = doubleOperands[2];
                    renderingGraphicsState.Tlm.Translate(0, -renderingGraphicsState.TextLeading);
                    renderingGraphicsState.Tm = new PdfMatrix(renderingGraphicsState.Tlm);
                    renderingGraphicsState.BatchBuildConnection = new PdfMatrix(renderingGraphicsState.Tlm);
                    this.RegisterStream(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                string errorMessage = EditorTable.CloneMenu(2887);

                switch (this.categoryLength)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(userDataAvailable, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                        this.valuesAvailable.Add(renderingError);

                        if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors || this.categoryLength == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }

                        break;
                }
            }
        }

        
        // handle end parsing
        public override void HandleEndParsing()
        {
        }


        // quote context
        private void QuoteContext(PdfCosName userDataAvailable, PdfGraphicsState userDataInitialized)
        {
            // Each entry falls back to the state's current value, so a key missing from the
            // resource leaves that setting as it is: a dictionary with only ca 0.5 changes
            // FillAlpha alone. A missing resource changes nothing and calls no delegate.
            PdfCosDictionary graphicsStateResourceDictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(userDataAvailable);

            if (graphicsStateResourceDictionary != null)
            {
                userDataInitialized.LineWidth = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LW, userDataInitialized.LineWidth);
                // Line cap and join values are truncated to integers before the enum casts.
                userDataInitialized.LineCap = (PdfLineCap)(int)graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)userDataInitialized.LineCap);
                userDataInitialized.LineJoin = (PdfLineJoin)(int)graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)userDataInitialized.LineJoin);
                userDataInitialized.MiterLimit = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.ML, userDataInitialized.MiterLimit);
                userDataInitialized.FillAlpha = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.ca, userDataInitialized.FillAlpha);
                userDataInitialized.StrokeAlpha = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.CA, userDataInitialized.StrokeAlpha);

                // A soft-mask dictionary builds a new mask, and a name equal to a fixed string
                // clears the mask. Any other name, or no SMask key, keeps the current mask.
                PdfCosDictionary softMask = graphicsStateResourceDictionary[PdfNames.SMask] as PdfCosDictionary;

                if (softMask != null)
                {
                    ((PdfRenderingGraphicsState)userDataInitialized).GenerateRegistry = GraphicSoftMask.ProcessBuilder(softMask, this.timerDisposed);
                }
                else
                {
                    PdfCosName softMasName = graphicsStateResourceDictionary[PdfNames.SMask] as PdfCosName;

                    if (softMasName != null)
                    {
                        if (softMasName.Value == EditorTable.CloneMenu(2960))
                        {
                            ((PdfRenderingGraphicsState)userDataInitialized).GenerateRegistry = null;
                        }
                    }
                }

                // nodePosition sees the new alpha and mask values before the blend mode is
                // handled.
                this.nodePosition(userDataInitialized as PdfRenderingGraphicsState);

                try
                {
                    // BM defaults to a fixed name, and one other name is mapped to that default.
                    // The first character is dropped and the rest is parsed case-insensitively
                    // into PdfBlendMode.
                    string blendModeName = graphicsStateResourceDictionary.GetKeyValueAsString(PdfNames.BM, EditorTable.CloneMenu(2971));

                    if (blendModeName == EditorTable.CloneMenu(2986))
                    {
                        blendModeName = EditorTable.CloneMenu(2971);
                    }

                    userDataInitialized.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);

                    // nodeList runs only when parsing succeeded. Any exception above is swallowed,
                    // which leaves BlendMode unchanged and nodeList uncalled.
                    this.nodeList(userDataInitialized as PdfRenderingGraphicsState);
                }
                catch
                {

                }
            }
        }


        // process path
        private GraphicShading ProcessPath(PdfGraphicsState userDataAvailable, PdfCosName userDataInitialized)
        {
            // Looks up the shading resource by name and passes the dictionary, possibly null, to
            // the overload below, which then returns null.
            PdfCosDictionary shadingResourceDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(userDataInitialized);
            return ProcessPath(userDataAvailable, shadingResourceDictionary);
        }


        // process path
        private GraphicShading ProcessPath(PdfGraphicsState userDataAvailable, PdfCosDictionary userDataInitialized)
        {
            // Accepts either a shading dictionary or a pattern dictionary. A PatternType key marks
            // a pattern, whose optional Matrix is read before the search moves on to its Shading
            // entry.
            GraphicShading shading = null;

            PdfMatrix matrix = null;

            if (userDataInitialized != null)
            {
                if (userDataInitialized[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixObject = userDataInitialized[PdfNames.Matrix] as PdfCosArray;

                    if (matrixObject != null)
                    {
                        double[] matrixArray = DeploymentOptions.CloneMenu(matrixObject);
                        // Only the first six numbers of the Matrix array are used.
                        matrix = new PdfMatrix(matrixArray[0], matrixArray[1], matrixArray[2], matrixArray[3], matrixArray[4], matrixArray[5]);
                    }

                    userDataInitialized = userDataInitialized[PdfNames.Shading] as PdfCosDictionary;
                }

                if (userDataInitialized != null)
                {
                    // DisposePane builds the shading from the dictionary; a pattern without a
                    // Shading dictionary leaves shading null.
                    shading = GraphicShading.DisposePane(userDataInitialized, this.timerDisposed);
                }
            }

            // With a pattern Matrix, Matrix and CTM are one object and the current CTM is not
            // used. Otherwise Matrix is the identity and CTM is a copy of the state's CTM, so
            // later cm operators leave a built shading in place.
            if (shading != null)
            {
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(userDataAvailable.CTM);
                }
            }

            return shading;
        }


        // close registry
        private XmlFileQueue CloseRegistry(PdfGraphicsState userDataAvailable, MivaFen.Core.Cos.PdfCosName userDataInitialized)
        {
            XmlFileQueue font = null;

            // The resource ID is a fixed prefix plus the resource name, so each name is loaded at
            // most once per instance.
            string resourceID = EditorTable.CloneMenu(3093) + userDataInitialized.Value;

            // Zero means no original object number is known, which also keeps this font out of the
            // shared cache.
            long fontResourceOriginalObjectNumber = 0;

            PdfCosDictionary fontResourceDictionary = (this.context as PdfContentStreamContainer).GetFontResource(userDataInitialized);

            // A missing font resource is handled by mode. ThrowExceptionForAnyErrors throws, and
            // IgnoreAllErrors records an entry and then throws. The other listed modes record a
            // MissingObject entry and continue with a built-in Type1 dictionary using
            // WinAnsiEncoding.
            if (fontResourceDictionary == null)
            {
                string errorMessage = EditorTable.CloneMenu(3098) + userDataInitialized.Value + EditorTable.CloneMenu(3109);

                switch (this.categoryLength)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(this.userDataAvailable, PdfRenderingErrorType.MissingObject, errorMessage);
                        this.valuesAvailable.Add(renderingError);

                        if (this.categoryLength == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }

                // The fallback dictionary has no original object number, so it is cached only in
                // this instance, under the resource ID.
                fontResourceDictionary = new PdfCosDictionaryContainer();
                fontResourceDictionary[PdfNames.Type] = PdfNames.Font;
                fontResourceDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontResourceDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontResourceDictionary[PdfNames.BaseFont] = new PdfCosName(EditorTable.CloneMenu(3142));
            }
            else
            {
                PdfCosDictionaryContainer fontResourceDictionaryContainer = fontResourceDictionary as PdfCosDictionaryContainer;

                if (fontResourceDictionaryContainer != null)
                {
                    fontResourceOriginalObjectNumber = fontResourceDictionaryContainer.OriginalObjectNumber;
                }
            }

            // FontDictionary is set before the cache lookup, so a cached font still updates the
            // dictionary NavigateStub reads for BaseFont.
            userDataAvailable.FontDictionary = fontResourceDictionary;

            // Lookup order is the instance cache by resource ID, then the shared cache by object
            // number, then a fresh load. A font object used under two resource names loads once.
            // The second name is then served from namesHeader each time, because only fresh loads
            // fill sessionCount.
            if (this.sessionCount.ContainsKey(resourceID))
            {
                font = (XmlFileQueue)this.sessionCount[resourceID];
            }
            else if (fontResourceOriginalObjectNumber != 0 && this.namesHeader.ContainsKey(fontResourceOriginalObjectNumber))
            {
                font = (XmlFileQueue)this.namesHeader[fontResourceOriginalObjectNumber];
            }
            else
            {
                // The loader is chosen by comparing Subtype with five fixed strings. One goes to
                // DiskInvoker.CloneMenu, one to ProcessBuilder, and the rest, including unknown
                // subtypes, to QuoteSymbol. Without a Subtype, CharProcs selects ProcessBuilder,
                // then DescendantFonts selects CloneMenu.
                PdfCosName fontResourceSubtypeName = fontResourceDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontResourceDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontResourceDictionary[PdfNames.CharProcs];

                if (fontResourceSubtypeName != null)
                {
                    if (fontResourceSubtypeName.Value == SeldaZo.EditorTable.CloneMenu(3163))
                    {
                        font = DiskInvoker.CloneMenu(fontResourceDictionary, this.outputToken);
                    }
                    else if (fontResourceSubtypeName.Value == SeldaZo.EditorTable.CloneMenu(3176))
                    {
                        font = DiskInvoker.QuoteSymbol(fontResourceDictionary, this.outputToken);
                    }
                    else if (fontResourceSubtypeName.Value == SeldaZo.EditorTable.CloneMenu(3189))
                    {
                        font = DiskInvoker.QuoteSymbol(fontResourceDictionary, this.outputToken);
                    }
                    else if (fontResourceSubtypeName.Value == SeldaZo.EditorTable.CloneMenu(3206))
                    {
                        font = DiskInvoker.QuoteSymbol(fontResourceDictionary, this.outputToken);
                    }
                    else if (fontResourceSubtypeName.Value == SeldaZo.EditorTable.CloneMenu(3225))
                    {
                        font = DiskInvoker.ProcessBuilder(fontResourceDictionary);
                    }
                    else
                    {
                        font = DiskInvoker.QuoteSymbol(fontResourceDictionary, this.outputToken);
                    }
                }
                else if (charProcs != null)
                {
                    font = DiskInvoker.ProcessBuilder(fontResourceDictionary);
                }
                else if (descendantFonts != null)
                {
                    font = DiskInvoker.CloneMenu(fontResourceDictionary, this.outputToken);
                }
                else
                {
                    font = DiskInvoker.QuoteSymbol(fontResourceDictionary, this.outputToken);
                }

                // Only non-null fonts are cached, so a failed load is tried again at the next Tf
                // with that name.
                if (font != null)
                {
                    this.sessionCount[resourceID] = font;

                    if (fontResourceOriginalObjectNumber != 0)
                    {
                        this.namesHeader[fontResourceOriginalObjectNumber] = font;
                    }
                }
            }

            // May return null, in which case RegisterStream shows nothing for this font.
            return font;
        }


        // register stream
        private void RegisterStream(PdfCosObject userDataAvailable)
        {
            // Without a font from Tf this does nothing. Each show operation starts a fresh glyph
            // list in ClearQueue, which uriHandle receives once all strings are placed.
            PdfRenderingGraphicsState renderingGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (renderingGraphicsState.EnableGroup == null)
                return;

            renderingGraphicsState.ClearQueue = new List<GlyphDisplayContext>();

            // TJ arrays mix strings and numbers. A number n moves the position by -n * FontSize /
            // 1000: 250 at size 12 gives -3, which in horizontal mode shifts x by -3 *
            // HorizontalScaling and brings the next glyph closer. Other element types are skipped.
            if (userDataAvailable.Type == PdfCosObjectType.Array)
            {
                PdfCosArray stringArray = userDataAvailable as PdfCosArray;

                for (int i = 0; i < stringArray.Length; i++)
                {
                    if (stringArray[i].Type == PdfCosObjectType.String)
                    {
                        this.BuildDirectory(renderingGraphicsState, (PdfCosString)stringArray[i]);
                    }
                    else if (stringArray[i].Type == PdfCosObjectType.Number)
                    {
                        this.EnableReference(renderingGraphicsState, (-((PdfCosNumber)stringArray[i]).Value * renderingGraphicsState.FontSize * 0.001));
                    }
                }
            }
            else if (userDataAvailable.Type == PdfCosObjectType.String)
            {
                PdfCosString stringObject = userDataAvailable as PdfCosString;
                this.BuildDirectory(renderingGraphicsState, stringObject);
            }

            // After uriHandle has the completed glyph list, UncheckStore is called on the shared
            // path, which NavigateStub used for glyph outlines.
            this.uriHandle(renderingGraphicsState);

            this.variableInstance.UncheckStore();
        }


        // show text
        private void BuildDirectory(PdfRenderingGraphicsState userDataAvailable, PdfCosString userDataInitialized)
        {
            // Character codes may be one byte or more. DisposePane decodes the code at index and
            // reports its length in bytes2Read, which moves the loop forward.
            byte[] rawValues = userDataInitialized.BinaryValue;

            int index = 0;
            int currentValue = 0;
            int bytes2Read = 0;
            int controlSequenceID = -1;

            while (index < rawValues.Length)
            {
                currentValue = userDataAvailable.EnableGroup.TestPackage.DisposePane(rawValues, index, out bytes2Read);

                // A negative result from SortEditor means no glyph is drawn for this code, but
                // word spacing and the move to the next code still happen.
                controlSequenceID = userDataAvailable.EnableGroup.TestPackage.SortEditor(currentValue);

                if (controlSequenceID >= 0)
                {
                    this.NavigateStub(userDataAvailable, controlSequenceID);
                }

                // Word spacing applies only to the single-byte code 32, so a two-byte code with
                // value 32 gets none. It is added after the glyph's own advance.
                if (currentValue == 32 && bytes2Read == 1)
                {
                    this.EnableReference(userDataAvailable, userDataAvailable.WordSpacing);
                }

                index += bytes2Read;
            }
        }


        // apply word and character spacing
        private void EnableReference(PdfRenderingGraphicsState userDataAvailable, double userDataInitialized)
        {
            // SortTextFile selects horizontal writing, where the shift runs along x scaled by
            // HorizontalScaling: 5 at 0.8 scaling moves 4. Otherwise the shift runs along y
            // without scaling.
            if (userDataAvailable.EnableGroup.SortTextFile)
            {
                userDataAvailable.BatchBuildConnection.Translate(userDataInitialized * userDataAvailable.HorizontalScaling, 0);
            }
            else
            {
                userDataAvailable.BatchBuildConnection.Translate(0, userDataInitialized);
            }
        }


        // draw glyph
        private void NavigateStub(PdfRenderingGraphicsState userDataAvailable, int userDataInitialized)
        {
            // Maps glyph space to text space: FontSize scaled horizontally by HorizontalScaling
            // and raised by TextRise. Size 12, scaling 1 and rise 2 give (12, 0, 0, 12, 0, 2).
            PdfMatrix glyphMatrix = new PdfMatrix(userDataAvailable.FontSize * userDataAvailable.HorizontalScaling, 0, 0, userDataAvailable.FontSize, 0, userDataAvailable.TextRise);

            // QuoteBitmap maps the character code to the glyph index stored in the display context
            // below.
            int glyphIndex = userDataAvailable.EnableGroup.QuoteBitmap(userDataInitialized);

            PdfMatrix glyphOffsetMatrix = null;

            // In vertical writing the running matrix is saved, then moved by minus wrapperSet
            // entries 3 and 4 taken as thousandths of the font size. Entries 500 and 880 at size
            // 10 move it by (-5, -8.8). The saved copy is restored before the advance.
            if (!userDataAvailable.EnableGroup.SortTextFile)
            {
                glyphOffsetMatrix = new PdfMatrix(userDataAvailable.BatchBuildConnection);

                userDataAvailable.EnableGroup.OrderEmulator(userDataInitialized, this.wrapperSet);

                double dx = wrapperSet[3] * 0.001;
                double dy = wrapperSet[4] * 0.001;

                double normalizedDx = dx * userDataAvailable.FontSize;
                double normalizedDy = dy * userDataAvailable.FontSize;

                userDataAvailable.BatchBuildConnection.Translate(-normalizedDx, -normalizedDy);
            }

            // The final glyph matrix is the running matrix multiplied by the glyph matrix; its
            // translation gives the glyph position stored below.
            PdfMatrix finalGlyphMatrix = new PdfMatrix(userDataAvailable.BatchBuildConnection);
            finalGlyphMatrix.Multiply(glyphMatrix);

            // For the first glyph of a show operation, UncheckToolbar keeps the final matrix with
            // its translation set to zero, leaving scale, skew and rotation only.
            if (userDataAvailable.ClearQueue.Count == 0)
            {
                userDataAvailable.UncheckToolbar = new PdfMatrix(finalGlyphMatrix);

                userDataAvailable.UncheckToolbar.TX = 0.0;
                userDataAvailable.UncheckToolbar.TY = 0.0;
            }

            GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
            glyphDisplayContext.GlyphIndex = glyphIndex;
            glyphDisplayContext.X = finalGlyphMatrix.TX;
            glyphDisplayContext.Y = finalGlyphMatrix.TY;
            userDataAvailable.ClearQueue.Add(glyphDisplayContext);

            double wx0 = 0;

            // DeleteBookmark fills wrapperSet[2], the value the horizontal advance below uses; wx0
            // takes that value for the outline call.
            bool wx0Set = userDataAvailable.EnableGroup.DeleteBookmark(userDataInitialized, this.wrapperSet);

            wx0 = wrapperSet[2];

            // An outline is built only when the font's RegisterQueue.InsertDockingPane differs
            // from TeltanexProvider.timerDisposed. Code 32 mapped to glyph 0 is excluded when
            // TestPackage.TestAssembly matches a fixed string. A BaseFont equal to another fixed
            // string passes 0 to EditDevice. The shared path is reset first because EditDevice
            // receives it.
            if (userDataAvailable.EnableGroup.InsertAction.RegisterQueue.InsertDockingPane != TeltanexProvider.timerDisposed)
            {
                if (userDataInitialized == 32 && glyphIndex == 0 && userDataAvailable.EnableGroup.TestPackage.TestAssembly == EditorTable.CloneMenu(3238))
                {
                }
                else
                {
                    if (userDataAvailable.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == EditorTable.CloneMenu(3271))
                    {
                        wx0 = 0;
                    }

                    this.variableInstance.UncheckStore();

                    MivaFen.Rendering.Core.Fonts.GlyphDefinition vectorGlyph = userDataAvailable.EnableGroup.InsertAction.RegisterQueue.EditDevice(glyphIndex, userDataAvailable.EnableGroup, wx0, this.variableInstance);

                    glyphDisplayContext.VectorGlyph = vectorGlyph;
                }
            }

            // The horizontal advance is (wrapperSet[2] / 1000 * FontSize + CharacterSpacing) *
            // HorizontalScaling. A value of 500, size 12, spacing 1 and scaling 1 give 7. It reads
            // wrapperSet[2] directly, so setting wx0 to zero above leaves the advance unchanged.
            if (userDataAvailable.EnableGroup.SortTextFile)
            {
                double tx0 = (((this.wrapperSet[2] * 0.001) * userDataAvailable.FontSize) +
                              userDataAvailable.CharacterSpacing) *
                              userDataAvailable.HorizontalScaling;

                userDataAvailable.BatchBuildConnection.Translate(tx0, 0);
            }
            else
            {
                // For the vertical advance, OrderEmulator refills wrapperSet and entry 2 is used
                // without HorizontalScaling. The running matrix goes back to the copy saved before
                // the origin shift, then moves by ty0 along y.
                userDataAvailable.EnableGroup.OrderEmulator(userDataInitialized, this.wrapperSet);
                double ty0 = (((this.wrapperSet[2] * 0.001) * userDataAvailable.FontSize) +
                              userDataAvailable.CharacterSpacing);

                userDataAvailable.BatchBuildConnection = glyphOffsetMatrix;
                userDataAvailable.BatchBuildConnection.Translate(0, ty0);
            }
        }


        // <summary>
        // check if content of the pdf content stream parser should be rendered
        // </summary>
        // <param name="userDataAvailable">properties dictionary</param>
        // <param name="userDataInitialized">current render target</param>
        // <returns>true if content should be rendered, otherwise false</returns>
        internal bool DisposeConfig(PdfCosDictionary userDataAvailable, PdfLayerRenderTarget userDataInitialized)
        {
            // Visibility is evaluated only when an optional-content dictionary was given; with
            // activePath null every section is visible. Type values other than the two fixed
            // strings also give true.
            bool returnValue = true;

            if (this.activePath != null)
            {
                string objectType = userDataAvailable.GetKeyValueAsString(PdfNames.Type, "");

                // The first type is a single group, and HideDevice decides its visibility.
                if (objectType == SeldaZo.EditorTable.CloneMenu(3286))
                {
                    returnValue = this.HideDevice(userDataAvailable, userDataInitialized);
                }
                else if (objectType == EditorTable.CloneMenu(3295))
                {
                    // For the second type, OCGs may be an array or a single dictionary, which is
                    // wrapped in a one-element array. Each group's visibility is collected before
                    // the policy combines them, and without OCGs the result stays true.
                    PdfCosArray optionalContentGroupsArray = userDataAvailable[PdfNames.OCGs] as PdfCosArray;

                    if (optionalContentGroupsArray == null)
                    {
                        PdfCosDictionary optionalContentGroupDictionary = userDataAvailable[PdfNames.OCGs] as PdfCosDictionary;

                        if (optionalContentGroupDictionary != null)
                        {
                            optionalContentGroupsArray = new PdfCosArray();
                            optionalContentGroupsArray.Add(optionalContentGroupDictionary);
                        }
                    }

                    if (optionalContentGroupsArray != null)
                    {
                        bool[] array = new bool[optionalContentGroupsArray.Length];

                        for (int i = 0; i < optionalContentGroupsArray.Length; i++)
                        {
                            array[i] = this.HideDevice(optionalContentGroupsArray[i] as PdfCosDictionary, userDataInitialized);
                        }

                        // P defaults to the string of the OR rule. In the order compared, the
                        // rules are AND, OR, negated OR and negated AND, so [true, false] gives
                        // false, true, false and true. An empty array gives true under AND and
                        // false under OR, and an unrecognised policy keeps true.
                        string visibilityPolicy = userDataAvailable.GetKeyValueAsString(PdfNames.P, EditorTable.CloneMenu(3306));

                        if (visibilityPolicy == EditorTable.CloneMenu(3319))
                        {
                            returnValue = true;

                            for (int i = 0; i < array.Length; i++)
                            {
                                returnValue &= array[i];
                            }
                        }
                        else if (visibilityPolicy == EditorTable.CloneMenu(3306))
                        {
                            returnValue = false;

                            for (int i = 0; i < array.Length; i++)
                            {
                                returnValue |= array[i];
                            }
                        }
                        else if (visibilityPolicy == EditorTable.CloneMenu(3332))
                        {
                            returnValue = false;

                            for (int i = 0; i < array.Length; i++)
                            {
                                returnValue |= array[i];
                            }

                            returnValue = !returnValue;
                        }
                        else if (visibilityPolicy == EditorTable.CloneMenu(3347))
                        {
                            returnValue = true;

                            for (int i = 0; i < array.Length; i++)
                            {
                                returnValue &= array[i];
                            }

                            returnValue = !returnValue;
                        }
                    }
                }
            }

            return returnValue;
        }


        // hide device
        private bool HideDevice(PdfCosDictionary userDataAvailable, PdfLayerRenderTarget userDataInitialized)
        {
            // Starts true only when the custom ViewState key equals the first fixed state string.
            // Usage/View may then override it, and for Print or Export targets the matching Usage
            // entry overrides again. Only the two fixed state strings change the result, and any
            // other value keeps the earlier decision.
            if (userDataInitialized == PdfLayerRenderTarget.All)
                return true;

            bool visible = userDataAvailable.GetKeyValueAsString(PdfCustomNames.ViewState, "") == EditorTable.CloneMenu(3362);

            PdfCosDictionary configurationUsageDictionary = userDataAvailable[PdfNames.Usage] as PdfCosDictionary;

            if (configurationUsageDictionary != null)
            {
                PdfCosDictionary viewUsageDictionary = configurationUsageDictionary[PdfNames.View] as PdfCosDictionary;

                if (viewUsageDictionary != null)
                {
                    string viewStateValue = viewUsageDictionary.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewStateValue == EditorTable.CloneMenu(3362))
                    {
                        visible = true;
                    }
                    else if (viewStateValue == EditorTable.CloneMenu(3369))
                    {
                        visible = false;
                    }
                }

                // For Print, a PrintState equal to the second fixed string hides content that the
                // view entries showed, and Export works the same way. Other targets use the view
                // decision alone.
                switch (userDataInitialized)
                {
                    case PdfLayerRenderTarget.Print:

                        PdfCosDictionary printUsageDictionary = configurationUsageDictionary[PdfNames.Print] as PdfCosDictionary;

                        if (printUsageDictionary != null)
                        {
                            string printStateValue = printUsageDictionary.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printStateValue == EditorTable.CloneMenu(3362))
                            {
                                visible = true;
                            }
                            else if (printStateValue == EditorTable.CloneMenu(3369))
                            {
                                visible = false;
                            }
                        }

                        break;

                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary exportUsageDictionary = configurationUsageDictionary[PdfNames.Export] as PdfCosDictionary;

                        if (exportUsageDictionary != null)
                        {
                            string exportStateValue = exportUsageDictionary.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (exportStateValue == EditorTable.CloneMenu(3362))
                            {
                                visible = true;
                            }
                            else if (exportStateValue == EditorTable.CloneMenu(3369))
                            {
                                visible = false;
                            }
                        }

                        break;
                }
            }

            return visible;
        }
    }
}
