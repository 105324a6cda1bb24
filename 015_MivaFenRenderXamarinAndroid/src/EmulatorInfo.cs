/*
 * Interprets a PDF page content stream for rendering, one operator at a time. The PdfContentParser
 * base calls HandleOperator for each parsed operator. HandleOperator keeps the graphics, text and
 * marked-content state and passes paths, shadings, images, form XObjects and glyph runs to
 * callback fields that the owner assigns. Path operators build geometry in one shared
 * ExtensibleGraphicPath. A clip operator only marks that path as pending, and the next painting or
 * end-path operator applies it through optionsHandle before the builder is reset. Optional-content
 * sections drive a visibility stack: while content is hidden, painting, images and text are
 * skipped, but most state changes still apply. Fonts are resolved per resource name and cached,
 * and content errors are either thrown or recorded as PdfRenderingError entries, as the
 * error-handling mode decides.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Core.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.Collections.Generic;
    using PdfMatrix = MivaFen.Graphics.PdfMatrix;

    internal partial class EmulatorInfo : MivaFen.Content.PdfContentParser
    {
        /// <summary>
        /// First constructor: starts from a fresh PdfRenderingGraphicsState with the clip-depth and
        /// text-object counters at zero. fontCacheForDocument and renderingErrors are kept by
        /// reference, so fonts built here and errors recorded here are visible through the caller's
        /// own dictionary and list.
        /// </summary>
        internal EmulatorInfo(Dictionary<long, object> fontCacheForDocument, int pageIndex, List<Rendering.PdfRenderingError> renderingErrors, byte[] contentData, Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool renderingFlag, int renderingOptions)
            : base((PdfContentStreamContainer)null, contentData)
        {
            this.lastName = System.Guid.NewGuid().ToString();
            // The base stack must already hold a state, or Pop would throw. That state is replaced
            // by a PdfRenderingGraphicsState because HandleOperator casts the top of graphicsState
            // to that type for text, pattern and callback work.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A caller-supplied path is reused as the builder for all path and glyph geometry
            // after OpenTreeNode is called on it; without one, a new builder is created.
            if (path == null)
                this.nextOptions = new Rendering.Core.ExtensibleGraphicPath();
            else
            {
                this.nextOptions = path;
                this.nextOptions.OpenTreeNode();
            }

            this.variableCache = new Dictionary<string, PdfColorSpace>();
            this.windowLength = new Dictionary<string, object>();
            this.containerID = fontCacheForDocument;
            // parentValues is a 64-entry scratch buffer that the font's TestContext and
            // TestActivity fill for each glyph; PrintDevice reads indexes 2, 3 and 4 from it.
            this.parentValues = new double[64];
            this.lastGenerator = 0;
            this.address = 0;
            // The error-handling mode starts as IgnorePageContentErrors, under which operator and
            // restore errors are recorded and then still thrown; ConnectPartition changes it.
            this.colorAvailable = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.versionCache = pageIndex;
            this.containerCache = renderingErrors;
            this.optionsMap = layerRenderTarget;
            this.activeCancel = ocProperties;
            // reasonHeader holds one visibility flag per open marked-content section while layers
            // are filtered; pathEnabled is the flag for the current position and starts as
            // visible.
            this.reasonHeader = new System.Collections.Generic.Stack<bool>();
            this.pathEnabled = true;
            this.cancelEnabled = renderingFlag;
            // rootContainer is a pool of graphics states popped by Q, which ExitServer hands out
            // again on the next q.
            this.rootContainer = new System.Collections.Generic.Stack<PdfRenderingGraphicsState>();
            this.outputList = renderingOptions;
        }

        /// <summary>
        /// Second constructor: continues from an existing state. It copies initialState into the
        /// top graphics state and carries over its ClipDepth and DeleteMemory values, so the
        /// counters continue from there instead of restarting at zero.
        /// </summary>
        internal EmulatorInfo(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCacheForDocument, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool renderingFlag, int renderingOptions)
            : base((PdfContentStreamContainer)null, initialState, contentData)
        {
            // The pool must exist before ExitServer runs two lines below, because ExitServer reads
            // rootContainer.Count. The first constructor never calls ExitServer, so there the
            // order does not matter.
            this.rootContainer = new System.Collections.Generic.Stack<PdfRenderingGraphicsState>();
            this.lastName = System.Guid.NewGuid().ToString();
            this.graphicsState.Pop();
            // The pool is empty at this point, so ExitServer allocates a new state and fills it
            // from initialState with UpdateFromGraphicsState.
            this.graphicsState.Push(this.ExitServer(initialState));

            if (path == null)
                this.nextOptions = new Rendering.Core.ExtensibleGraphicPath();
            else
            {
                this.nextOptions = path;
                this.nextOptions.OpenTreeNode();
            }

            this.variableCache = new Dictionary<string, PdfColorSpace>();
            this.windowLength = new Dictionary<string, object>();
            this.containerID = fontCacheForDocument;
            this.parentValues = new double[64];
            // lastGenerator is exposed as BatchBuildStore; in this class only that setter changes
            // it after construction.
            this.lastGenerator = initialState.ClipDepth;
            // address counts text objects: each BeginText increments it and stamps the new value
            // on the current state's DeleteMemory.
            this.address = initialState.DeleteMemory;
            this.colorAvailable = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.versionCache = pageIndex;
            this.containerCache = renderingErrors;
            this.optionsMap = layerRenderTarget;
            this.activeCancel = ocProperties;
            this.reasonHeader = new System.Collections.Generic.Stack<bool>();
            this.pathEnabled = true;
            this.cancelEnabled = renderingFlag;
            this.outputList = renderingOptions;
        }

        /// <summary>
        /// Page index stamped on each PdfRenderingError this instance records.
        /// </summary>
        private int versionCache;
        private Stack<PdfRenderingGraphicsState> rootContainer;
        /// <summary>
        /// containerCache is the caller's list, so recorded errors stay visible to the caller after
        /// parsing ends or after an exception.
        /// </summary>
        private List<PdfRenderingError> containerCache;
        private bool cancelEnabled;
        /// <summary>
        /// outputList holds the renderingOptions argument and is passed on when soft masks and
        /// shadings are built.
        /// </summary>
        private int outputList;
        /// <summary>
        /// activeCancel holds the optional-content properties; when it is null, InsertOutline
        /// reports every group or membership as visible.
        /// </summary>
        private PdfCosDictionary activeCancel;
        /// <summary>
        /// optionsMap is the layer target; when it is All, HandleOperator skips all marked-content
        /// visibility tracking and pathEnabled stays true.
        /// </summary>
        private PdfLayerRenderTarget optionsMap;
        private Stack<bool> reasonHeader;
        private bool pathEnabled;
        private string lastName;
        private double[] parentValues;
        /// <summary>
        /// nextOptions is the single path builder shared by path operators, clip paths and glyph
        /// outlines.
        /// </summary>
        private ExtensibleGraphicPath nextOptions;
        /// <summary>
        /// nextManager is non-null only between a W or W* operator and the next painting or n
        /// operator. It refers to the same object as nextOptions, and messageCount holds that
        /// clip's fill rule.
        /// </summary>
        private ExtensibleGraphicPath nextManager;
        private PdfFillMode messageCount;
        private int lastGenerator;
        private int address;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder for XObject and inline images, exposed through
        /// RebuildTemplate.
        /// </summary>
        protected PdfImageDecoderContext nodeID;
        private PdfRenderingErrorHandling colorAvailable;
        /// <summary>
        /// generatorEnabled is passed to OutlineSet.OpenNode and OutlineSet.FreeDialog when a font
        /// is built.
        /// </summary>
        internal PdfFontSubstitution generatorEnabled;
        /// <summary>
        /// The callback fields from here to firstFont are not set by either constructor, and the
        /// methods here invoke them directly, so each must be assigned before an operator that uses
        /// it is parsed. namePosition receives the path to stroke together with the current state.
        /// </summary>
        internal DeploymentTree namePosition;
        /// <summary>
        /// childSession receives the path to fill, the current state and the fill rule.
        /// </summary>
        internal MemoryProvider childSession;
        /// <summary>
        /// optionsDisposed receives the path to fill and stroke, with the fill rule.
        /// </summary>
        internal MethodStack optionsDisposed;
        /// <summary>
        /// optionsHandle applies a clip. It receives the pending path and rule after painting or n,
        /// or the state's FormatForm with the last argument true at end of text.
        /// </summary>
        internal StoreDictionary optionsHandle;
        /// <summary>
        /// fontCache receives the new top state after each q or NoOp.
        /// </summary>
        internal AspectSet fontCache;
        /// <summary>
        /// containerInitialized receives the state that becomes current after a successful Q.
        /// </summary>
        internal XmlFileInvoker containerInitialized;
        /// <summary>
        /// dataInstance paints the shading named by an sh operator.
        /// </summary>
        internal ActivatorDesigner dataInstance;
        /// <summary>
        /// timerHeader runs after an ExtGState's line, alpha and soft-mask values are applied,
        /// before its blend mode is read.
        /// </summary>
        internal DockingPaneDictionary timerHeader;
        /// <summary>
        /// propStoreEnabled runs only when the ExtGState blend mode was parsed without an
        /// exception.
        /// </summary>
        internal FileManager propStoreEnabled;
        /// <summary>
        /// cancelLength draws ordinary images and urlDisposed draws image masks; both receive a
        /// GraphicImage over an ImageRenderingSurface and the current state.
        /// </summary>
        internal IconInfo cancelLength;
        internal IconInfo urlDisposed;
        /// <summary>
        /// colorID renders a form XObject stream with the current state, false, and the ancestors
        /// set received by HandleOperator.
        /// </summary>
        internal AddinFactory colorID;
        /// <summary>
        /// parentWrapper sets up a tiling pattern; its bool argument is true for the stroke side
        /// and false for the fill side.
        /// </summary>
        internal PartitionToken parentWrapper;
        /// <summary>
        /// firstFont receives the state once a show operator's glyphs have been collected in
        /// ReplaceTreeNode.
        /// </summary>
        internal MenuStack firstFont;
        private Dictionary<string, PdfColorSpace> variableCache;
        /// <summary>
        /// windowLength caches fonts for this instance under a key built from the resource name;
        /// containerID is the caller's dictionary, keyed by the font's object number.
        /// </summary>
        private Dictionary<string, object> windowLength;
        private Dictionary<long, object> containerID;

        /// <summary>
        /// Holds initialState.ClipDepth in the second constructor and 0 in the first; nothing in
        /// this class updates it apart from this setter.
        /// </summary>
        internal int BatchBuildStore
        {
            get
            {
                return this.lastGenerator;
            }
            set
            {
                this.lastGenerator = value;
            }
        }

        /// <summary>
        /// Count of BeginText operators. It starts from initialState.DeleteMemory in the second
        /// constructor, and BeginText copies each new value onto the current state.
        /// </summary>
        internal int RegisterSelection
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }

        /// <summary>
        /// Image decoder context used for both XObject and inline images.
        /// </summary>
        internal PdfImageDecoderContext RebuildTemplate
        {
            get
            {
                return this.nodeID;
            }
            set
            {
                this.nodeID = value;
            }
        }

        /// <summary>
        /// The error-handling mode. ThrowExceptionForAnyErrors throws at the first error of any
        /// kind. ThrowException throws for operator, restore and undefined-operator errors, but
        /// only records XObject, image and font errors. The two AndContinue modes only ever record.
        /// IgnorePageContentErrors and IgnoreAllErrors record first and then throw, with
        /// IgnorePageContentErrors throwing only for the operator-level checks.
        /// </summary>
        internal PdfRenderingErrorHandling ConnectPartition
        {
            get
            {
                return this.colorAvailable;
            }
            set
            {
                this.colorAvailable = value;
            }
        }

        /// <summary>
        /// Reuses a pooled state from rootContainer when there is one, otherwise allocates a new
        /// one, then copies the given state's values in. Because Q returns popped states to the
        /// pool, q Q q Q allocates only one extra state.
        /// </summary>
        private PdfRenderingGraphicsState ExitServer(PdfRenderingGraphicsState state)
        {
            PdfRenderingGraphicsState result;

            if (this.rootContainer.Count == 0)
                result = new PdfRenderingGraphicsState();
            else
                result = this.rootContainer.Pop();

            result.UpdateFromGraphicsState(state);
            return result;
        }

        /// <summary>
        /// Drops the pending clip reference and calls ExtractMethod on the path builder. Each
        /// painting operator and n ends here, after any pending clip has been handed to
        /// optionsHandle; since both fields refer to the same builder, the clip must be used before
        /// this runs.
        /// </summary>
        private void HideQueue()
        {
            this.nextManager = null;
            this.nextOptions.ExtractMethod();
        }

        /// <summary>
        /// Dispatches one operator. Numeric operands are read from doubleOperands index 1 onward,
        /// with index 0 used only in the error message, while objectOperands starts at index 0.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors)
        {
            // When the check fails, no branch below runs. The two Throw modes throw at once. The
            // other modes record an InvalidPageContentOperator error; IgnorePageContentErrors and
            // IgnoreAllErrors then throw, while the AndContinue modes return with the operator
            // dropped.
            if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                // The message is formatted from a resource string with the operator,
                // doubleOperands[0] and the object operand count.
                string msg = string.Format(TemplateDesigner.OpenNode(2510), op, doubleOperands[0], objectOperands.Count);

                if ((this.colorAvailable == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) ||
                    (this.colorAvailable == PdfRenderingErrorHandling.ThrowException))
                {
                    throw new PdfInvalidPageContentException(msg);
                }
                else
                {
                    PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.InvalidPageContentOperator, msg);
                    this.containerCache.Add(ex);

                    if ((this.colorAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors) ||
                        (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors))
                        throw new PdfInvalidPageContentException(ex.Message);
                }
            }
            else
            {
                // BDC affects visibility only when layers are filtered. It needs a tag and a
                // property name; the tag must equal the OpenNode(2720) string, and the name must
                // resolve through GetPropertyResource to a dictionary that InsertOutline
                // evaluates.
                if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
                {
                    if (this.optionsMap != PdfLayerRenderTarget.All)
                    {

                        bool isVisible = true;

                        // With fewer than two operands, another tag, or an unresolved name,
                        // isVisible stays true, and the section simply inherits the enclosing
                        // flag.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;

                            if (tag != null && tag.Value == TemplateDesigner.OpenNode(2720))
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;

                                if (propertyName != null)
                                {
                                    PdfCosDictionary ocProperties = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);

                                    if (ocProperties != null)
                                    {
                                        isVisible = this.InsertOutline(ocProperties, this.optionsMap);
                                    }
                                }
                            }
                        }

                        // A section is shown only if its own layer and every enclosing section are
                        // shown. For example, a visible layer inside a hidden one gives true &&
                        // false, so it stays hidden.
                        this.pathEnabled = isVisible && this.pathEnabled;
                        this.reasonHeader.Push(this.pathEnabled);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    // BMC carries no layer. It pushes the enclosing flag, or true at top level, so
                    // that the matching EMC has an entry to pop.
                    if (this.optionsMap != PdfLayerRenderTarget.All)
                    {

                        bool isVisible = true;

                        if (this.reasonHeader.Count > 0)
                            isVisible = this.reasonHeader.Peek();

                        this.reasonHeader.Push(isVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    // EMC pops its section and restores the enclosing flag. For example, a hidden
                    // BDC, a BMC, then two EMC operators leave pathEnabled false, false, false,
                    // then true; an extra EMC on an empty stack just sets it back to visible.
                    if (this.optionsMap != PdfLayerRenderTarget.All)
                    {
                        if (this.reasonHeader.Count > 0)
                            this.reasonHeader.Pop();

                        this.pathEnabled = (this.reasonHeader.Count > 0) ? this.reasonHeader.Peek() : true;
                    }
                }

                // The new top is a separate state object filled from the current one; fontCache is
                // then called with it.
                if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.NoOp)
                {
                    // hack for bad PDF viewers/producers, pushes another copy of current graphics state onto stack
                    PdfGraphicsState state = this.graphicsState.Peek();
                    this.graphicsState.Push(this.ExitServer(state as PdfRenderingGraphicsState));
                    this.fontCache(this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // Reset pending clipping path
                    this.nextManager = null;

                    // Q pops only while more than one state remains, so the base state stays in
                    // place. The popped object goes into the pool for ExitServer.
                    if (this.graphicsState.Count > 1)
                    {
                        PdfGraphicsState state = this.graphicsState.Peek();
                        this.graphicsState.Pop();
                        // The popped state is reused by the next q, so nothing should hold on to
                        // it after this point.
                        this.rootContainer.Push(state as Rendering.PdfRenderingGraphicsState);

                        state = this.graphicsState.Peek();
                        this.containerInitialized(state as Rendering.PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // With only the base state left, the extra Q is handled like an invalid
                        // operator, recorded as TooManyGraphicsStateRestores.
                        if ((this.colorAvailable == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) ||
                            (this.colorAvailable == PdfRenderingErrorHandling.ThrowException))
                        {
                            throw new PdfInvalidPageContentException(TemplateDesigner.OpenNode(2727));
                        }
                        else
                        {
                            PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.TooManyGraphicsStateRestores, TemplateDesigner.OpenNode(2727));
                            this.containerCache.Add(ex);

                            if ((this.colorAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors) ||
                                (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors))
                                throw new PdfInvalidPageContentException(ex.Message);
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsStateParametersFromDictionary)
                {
                    // gs applies the named ExtGState resource to the current top state through
                    // OpenPackage.
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;
                    this.OpenPackage(resourceName, this.graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
                {
                    // FindTreeNode is called for stroke color spaces and UncheckToolbar for fill
                    // ones, both here and in the device-space shortcuts below.
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    this.FindTreeNode(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
                {
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    this.UncheckToolbar(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColor)
                {
                    // SC copies as many operands as the current stroke space has components,
                    // starting at index 1; a three-component space copies doubleOperands[1] to [3]
                    // into a new array.
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.StrokeColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceOrPattern)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();

                    // SCN does nothing when no stroke color space is set. In a Pattern space the
                    // pattern's name is stored as the ID even if the resource lookup then fails.
                    if (state.StrokeColorSpace != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (pattern != null)
                            {
                                // PatternType defaults to 0, so a pattern without it matches
                                // neither branch and only the ID is kept. PaintType defaults to 1,
                                // so only an explicit 2 copies color operands.
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (type == 1) // Tiling pattern
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    if (paintType == 2) // Uncolored
                                    {
                                        // For an uncolored tiling pattern, exactly four operand
                                        // values from index 1 are copied, whatever the underlying
                                        // space.
                                        double[] vals = new double[4];
                                        Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                                        state.StrokeColor = vals;
                                    }

                                    // Every tiling pattern, colored or not, is passed to
                                    // parentWrapper with true for the stroke side.
                                    this.parentWrapper(pattern, state as Rendering.PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (type == 2) // Shading pattern
                                {
                                    (state as PdfRenderingGraphicsState).StrokePattern = new Rendering.Core.GraphicPattern();
                                    (state as PdfRenderingGraphicsState).StrokePattern.Shading = this.GenerateTreeNode(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            // Outside a Pattern space, SCN behaves like SC.
                            double[] vals = new double[state.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                            state.StrokeColor = vals;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColor)
                {
                    // sc mirrors SC on the fill side, sized by the fill space's component count.
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.FillColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceOrPattern)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();

                    // scn mirrors SCN on the fill side with the same defaults, storing
                    // FillColorSpaceID and FillPattern.
                    if (state.FillColorSpace != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (pattern != null)
                            {
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (type == 1) // Tiling pattern
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    if (paintType == 2) // Uncolored
                                    {
                                        double[] vals = new double[4];
                                        Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                                        state.FillColor = vals;
                                    }

                                    // Tiling patterns on the fill side are passed with false.
                                    this.parentWrapper(pattern, state as Rendering.PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (type == 2) // Shading pattern
                                {
                                    (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).FillPattern.Shading = this.GenerateTreeNode(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] vals = new double[state.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                            state.FillColor = vals;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceDeviceRGB)
                {
                    // The space is set first, so ColorComponentCount reflects DeviceRGB. That
                    // space has three components, so RG copies doubleOperands[1] to [3].
                    this.FindTreeNode(PdfNames.DeviceRGB);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.StrokeColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceDeviceRGB)
                {
                    // rg sets the fill space to DeviceRGB first and then copies its three
                    // components.
                    this.UncheckToolbar(PdfNames.DeviceRGB);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.FillColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceDeviceCMYK)
                {
                    // DeviceCMYK has four components, so K copies doubleOperands[1] to [4]; k
                    // below does the same on the fill side.
                    this.FindTreeNode(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.StrokeColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceDeviceCMYK)
                {
                    this.UncheckToolbar(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.FillColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceDeviceGray)
                {
                    // DeviceGray has one component, so G and g copy only doubleOperands[1].
                    this.FindTreeNode(PdfNames.DeviceGray);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.StrokeColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceDeviceGray)
                {
                    this.UncheckToolbar(PdfNames.DeviceGray);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    double[] vals = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, vals, 0, vals.Length);
                    state.FillColor = vals;
                }
                else if (op == PdfContentStreamOperatorType.SetTransformMatrix)
                {
                    // cm builds a matrix from operands 1 to 6 and calls Multiply on the current
                    // CTM with it, passing false.
                    PdfMatrix depths = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.CTM.Multiply(depths, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo)
                {
                    // m starts a subpath at operands 1 and 2; l below adds a line to its operands
                    // 1 and 2.
                    this.nextOptions.PrintCommand(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.LineTo)
                {
                    this.nextOptions.EditFunction(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.AddRectangle)
                {
                    // A rectangle becomes a closed four-sided subpath. SplitTeltanex runs after
                    // closing at the start corner, so later segments continue from (x, y).
                    double x = doubleOperands[1], y = doubleOperands[2], width = doubleOperands[3], height = doubleOperands[4];
                    // For 10 20 100 50 re, the corners are (10,20), (110,20), (110,70) and
                    // (10,70).
                    this.nextOptions.PrintCommand(x, y);
                    this.nextOptions.EditFunction(x + width, y);
                    this.nextOptions.EditFunction(x + width, y + height);
                    this.nextOptions.EditFunction(x, y + height);
                    this.nextOptions.EnableMenu();
                    this.nextOptions.SplitTeltanex(x, y);
                }
                else if (op == PdfContentStreamOperatorType.CurveThreeControlPoints)
                {
                    // c passes three control points from six operands. v and y pass four operands
                    // each: the forms where one control point coincides with an end point.
                    this.nextOptions.NavigateDrive(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.CurveStartReplicated)
                {
                    this.nextOptions.FreeConfig(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CurveEndReplicated)
                {
                    this.nextOptions.AllocateDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CloseSubPath)
                {
                    // h closes the current subpath without painting.
                    this.nextOptions.EnableMenu();
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // n paints nothing, but it still applies a pending clip even inside hidden
                    // content, unlike the painting operators, which apply the clip only when
                    // visible.
                    if (this.nextManager != null)
                    {
                        this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                        this.nextManager = null;
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoin)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineCap)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetDashPattern)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.DashPhase = doubleOperands[1];
                    state.DashPattern = MethodType.OpenNode(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.StrokePath)
                {
                    // In hidden content, S neither strokes nor applies the pending clip, but the
                    // path is still reset by HideQueue.
                    if (this.pathEnabled)
                    {
                        this.namePosition(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.CloseSubPathStrokePath)
                {
                    // s closes the subpath before stroking, and only when visible.
                    if (this.pathEnabled)
                    {
                        this.nextOptions.EnableMenu();
                        this.namePosition(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if ((op == PdfContentStreamOperatorType.FillPathNonZeroWinding) ||
                         (op == PdfContentStreamOperatorType.FillPathNonZeroWindingObsolete))
                {
                    // f and F both fill with the nonzero winding rule.
                    if (this.pathEnabled)
                    {
                        this.childSession(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.FillPathEvenOdd)
                {
                    if (this.pathEnabled)
                    {
                        this.childSession(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }

                else if (op == PdfContentStreamOperatorType.CloseFillPathStrokePathNonZeroWinding)
                {
                    // b closes, then fills and strokes with the nonzero rule; b* below uses
                    // even-odd.
                    if (this.pathEnabled)
                    {
                        this.nextOptions.EnableMenu();
                        this.optionsDisposed(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillPathStrokePathEvenOdd)
                {
                    if (this.pathEnabled)
                    {
                        this.nextOptions.EnableMenu();
                        this.optionsDisposed(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.FillPathStrokePathNonZeroWinding)
                {
                    // B and B* fill and stroke without closing the subpath first.
                    if (this.pathEnabled)
                    {
                        this.optionsDisposed(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.FillPathStrokePathEvenOdd)
                {
                    if (this.pathEnabled)
                    {
                        this.optionsDisposed(this.nextOptions, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (this.nextManager != null)
                        {
                            this.optionsHandle(this.nextManager, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, this.messageCount, false);
                            this.nextManager = null;
                        }
                    }

                    this.HideQueue();
                }
                else if (op == PdfContentStreamOperatorType.ClipPathNonZeroWinding)
                {
                    // For a path with a PointsCount of 2 whose first operator code is 0, a line
                    // back to the coordinates at PointsStart and PointsStart + 1 is added and the
                    // subpath is closed before it becomes the clip.
                    if (this.nextOptions.PointsCount == 2)
                    {
                        if (this.nextOptions.Operators[this.nextOptions.OperatorsStart] == 0)
                        {
                            // This is special case that must be exactly as follows
                            this.nextOptions.EditFunction(this.nextOptions.Points[this.nextOptions.PointsStart], this.nextOptions.Points[this.nextOptions.PointsStart + 1]);
                            this.nextOptions.EnableMenu();
                        }
                    }

                    // The pending clip is the builder itself, so path operators between W and the
                    // painting operator still add to it.
                    this.nextManager = this.nextOptions;
                    this.messageCount = PdfFillMode.NonZeroWinding;
                }
                else if (op == PdfContentStreamOperatorType.ClipPathEvenOdd)
                {
                    // W* returns on the same single-start case with no clip pending at all,
                    // whereas W closes the path and still clips.
                    if ((this.nextOptions.PointsCount == 2) &&
                        (this.nextOptions.Operators[this.nextOptions.OperatorsStart] == 0))
                    {
                        return;
                    }

                    this.nextManager = this.nextOptions;
                    this.messageCount = PdfFillMode.EvenOdd;
                }
                else if (op == PdfContentStreamOperatorType.PaintShading)
                {
                    // sh runs only when visible; the shading is resolved by resource name and
                    // takes the current CTM.
                    if (this.pathEnabled)
                    {
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        GraphicShading shading = this.GenerateTreeNode(this.graphicsState.Peek(), shadingName);
                        this.dataInstance(shading, this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintXObject)
                {
                    // When hidden, Do returns before the resource is even looked up, so no
                    // missing-resource error is recorded.
                    if (this.pathEnabled == false)
                        return;

                    PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                    PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

                    if (xObject != null)
                    {
                        // A non-stream XObject is an InvalidObjectType error. Only
                        // ThrowExceptionForAnyErrors throws before recording, and only
                        // IgnoreAllErrors throws after recording; in every other mode the operator
                        // is dropped.
                        PdfCosStream stream = xObject as PdfCosStream;

                        if (stream == null)
                        {
                            switch (this.colorAvailable)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(TemplateDesigner.OpenNode(2857) + xObjectName.Value + TemplateDesigner.OpenNode(2874));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.InvalidObjectType, TemplateDesigner.OpenNode(2857) + xObjectName.Value + TemplateDesigner.OpenNode(2874));
                                        this.containerCache.Add(ex);

                                        if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(ex.Message);
                                    }
                                    break;
                            }

                            return;
                        }
                        else
                        {
                            // Missing or empty stream data is recorded as MissingImageData by the
                            // same rules, but when nothing is thrown, execution continues on to
                            // the subtype check.
                            if ((stream.InternalStream == null) || (stream.InternalStream.Length == 0))
                            {
                                switch (this.colorAvailable)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(TemplateDesigner.OpenNode(2921) + xObjectName.Value);

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        {
                                            PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.MissingImageData, TemplateDesigner.OpenNode(2921) + xObjectName.Value);
                                            this.containerCache.Add(ex);

                                            if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                throw new PdfInvalidDataException(ex.Message);
                                        }
                                        break;
                                }
                            }

                            // A stream without a Subtype name is skipped with no error recorded.
                            PdfCosName xObjectSubtype = stream[PdfNames.Subtype] as PdfCosName;

                            if (xObjectSubtype == null)
                                return;

                            // A subtype equal to the OpenNode(2972) string is decoded with
                            // PdfImageDecoder using the nodeID context.
                            if (xObjectSubtype.Value == TemplateDesigner.OpenNode(2972))
                            {
                                PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, this.nodeID);

                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        // Image masks go to urlDisposed with a true surface flag,
                                        // and other images to cancelLength with false; a drawn
                                        // image returns at once.
                                        if (image.IsImageMask)
                                        {
                                            this.urlDisposed(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            this.cancelLength(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                                        }

                                        return;
                                    }
                                }

                                // This is reached when decoding returned null or an image without
                                // an ImageStream, and is handled as a MissingImageData error.
                                switch (this.colorAvailable)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(TemplateDesigner.OpenNode(2985) + xObjectName.Value + TemplateDesigner.OpenNode(3020));

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        {
                                            PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.MissingImageData, TemplateDesigner.OpenNode(2985) + xObjectName.Value + TemplateDesigner.OpenNode(3020));
                                            this.containerCache.Add(ex);

                                            if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                throw new PdfInvalidDataException(ex.Message);
                                        }
                                        break;
                                }
                            }
                            else if (xObjectSubtype.Value == TemplateDesigner.OpenNode(3063))
                            {
                                // For a form XObject, the stream's Parent entry is set to the
                                // current container only for the colorID call and cleared after
                                // it. Any other subtype is ignored.
                                stream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                this.colorID(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                stream[PdfNames.Parent] = null;
                            }

                            return;
                        }
                    }
                    else
                    {
                        // An XObject name with no resource is a MissingObject error, handled by
                        // the same mode rules.
                        switch (this.colorAvailable)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(TemplateDesigner.OpenNode(2857) + xObjectName.Value + TemplateDesigner.OpenNode(3074));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.MissingObject, TemplateDesigner.OpenNode(2857) + xObjectName.Value + TemplateDesigner.OpenNode(3074));
                                    this.containerCache.Add(ex);

                                    if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(ex.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.InlineImage)
                {
                    // The inline image is read from the content stream here, even when hidden, so
                    // the parser moves past its data. When hidden, the return below skips the
                    // drawing.
                    PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.nodeID);
                    if (this.pathEnabled == false)
                        return;

                    // A null image or one without data is a MissingImageData error under the same
                    // rules.
                    if ((image != null) && (image.ImageStream != null))
                    {
                        if (image.IsImageMask)
                        {
                            this.urlDisposed(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                        }
                        else
                        {
                            this.cancelLength(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
                        }
                    }
                    else
                    {
                        switch (this.colorAvailable)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(TemplateDesigner.OpenNode(3113));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.MissingImageData, TemplateDesigner.OpenNode(3113));
                                    this.containerCache.Add(ex);

                                    if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(ex.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    // BT increments the text-object counter and records it on the state.
                    // DeleteBuilder is the position that glyph advances move.
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    this.address++;
                    state.DeleteMemory = this.address;

                    // Text state parameters that also is ok to update right now
                    state.Tm = new PdfMatrix();
                    // After BT, Tm and Tlm refer to one matrix object, while DeleteBuilder gets
                    // its own identity matrix.
                    state.Tlm = state.Tm;
                    state.DeleteBuilder = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndText)
                {
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // ET hands a pending FormatForm to optionsHandle with the nonzero rule and
                    // true, then clears it; with none pending, nothing happens.
                    if (state.FormatForm != null)
                    {
                        this.optionsHandle(state.FormatForm, state, PdfFillMode.NonZeroWinding, true);
                        state.FormatForm = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    // Tm sets both matrices to the same new matrix and starts DeleteBuilder at a
                    // copy, so glyph advances never alter Tm or Tlm.
                    PdfMatrix mx = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    state.Tm = mx;
                    state.Tlm = mx;
                    state.DeleteBuilder = new PdfMatrix(mx);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    // Tz is given in percent and stored as a fraction: 80 Tz stores 0.8, which
                    // scales glyph width in PrintDevice and the x advances.
                    state.HorizontalScaling = (doubleOperands[1] / 100d);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    // Td translates Tlm in place, then Tm and DeleteBuilder become separate copies
                    // of it, so the next glyph starts at the new line start.
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.DeleteBuilder = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    // TD also sets the leading to minus ty: 0 -14 TD gives a TextLeading of 14,
                    // which T*, ' and " later use.
                    state.TextLeading = -doubleOperands[2];
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.DeleteBuilder = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionToStartOfLine)
                {
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    // T* moves the line start by (0, -TextLeading); a leading of 14 moves it down
                    // 14 units.
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.DeleteBuilder = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.SetFont)
                {
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Tf resolves the font through ViewAspect, which also sets FontDictionary and
                    // may record or throw a missing-font error; the size is stored separately.
                    state.InsertBookmark = this.ViewAspect(state, fontName);
                    state.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.ShowTextString || op == PdfContentStreamOperatorType.ShowTextStrings)
                {
                    // Tj and TJ are shown only when visible; when hidden, the text position is not
                    // advanced either.
                    if (this.pathEnabled)
                        this.ClearBookmark(objectOperands[0]);
                }
                else if (op == PdfContentStreamOperatorType.GoToNextTextLineShowText)
                {
                    // For ', the move to the next line is skipped as well when hidden, so the text
                    // position after hidden content differs from the visible case.
                    if (this.pathEnabled)
                    {
                        PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.DeleteBuilder = new PdfMatrix(state.Tlm);
                        this.ClearBookmark(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.GoToNextTextLineShowTextSetSpacings)
                {
                    // For ", operand 1 is word spacing, operand 2 is character spacing and the
                    // string is objectOperands[0]; the spacings too are set only when visible.
                    if (this.pathEnabled)
                    {
                        PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                        state.WordSpacing = doubleOperands[1];
                        state.CharacterSpacing = doubleOperands[2];
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.DeleteBuilder = new PdfMatrix(state.Tlm);
                        this.ClearBookmark(objectOperands[0]);
                    }
                }
                else
                {
                    // Check if operator is even valid by this time... could be a bad PDF where operator was placed in an unexpected location, eg. TJ not inside text object
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        // An undefined operator value is recorded as InvalidPageContentToken, with
                        // both Throw modes throwing at once. Defined operators not handled above
                        // are ignored without any error.
                        string logMsg = TemplateDesigner.OpenNode(3198);

                        switch (this.colorAvailable)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            case PdfRenderingErrorHandling.ThrowException:
                                {
                                    throw new PdfInvalidPageContentException(logMsg);
                                }

                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.InvalidPageContentToken, logMsg);
                                    this.containerCache.Add(ex);

                                    if ((this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors) ||
                                        (this.colorAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors))
                                        throw new PdfInvalidPageContentException(logMsg);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There is no end-of-stream work: a clip still pending or marked-content sections left
        /// open at the end are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Each parameter is read with the current value as its default, so keys the dictionary
        /// lacks leave the state unchanged; an unresolved resource name changes nothing and calls
        /// no callback.
        /// </summary>
        private void OpenPackage(PdfCosName resourceName, PdfGraphicsState state)
        {
            PdfCosDictionary gsDict = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

            if (gsDict != null)
            {
                state.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                state.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A dictionary SMask is built with outputList and replaces the current mask.
                PdfCosDictionary smAsStream = gsDict[PdfNames.SMask] as PdfCosDictionary;

                if (smAsStream != null)
                {
                    (state as PdfRenderingGraphicsState).ListEditor = (Rendering.Core.GraphicSoftMask.RemoveStream(smAsStream, this.outputList));
                }
                else
                {
                    PdfCosName smAsName = gsDict[PdfNames.SMask] as PdfCosName;

                    if (smAsName != null)
                    {
                        // Only a name equal to the OpenNode(3271) string clears the mask; any
                        // other name leaves the current mask in place.
                        if (smAsName.Value == TemplateDesigner.OpenNode(3271))
                        {
                            (state as PdfRenderingGraphicsState).ListEditor = null;
                        }
                    }
                }

                // timerHeader runs before the blend mode is read, so it runs even when blend-mode
                // parsing fails.
                this.timerHeader(state as PdfRenderingGraphicsState);

                try
                {
                    // A missing BM, or one equal to the OpenNode(3297) string, falls back to the
                    // default string.
                    string blendMode = gsDict.GetKeyValueAsString(PdfNames.BM, TemplateDesigner.OpenNode(3282));

                    if (blendMode == TemplateDesigner.OpenNode(3297))
                    {
                        blendMode = TemplateDesigner.OpenNode(3282);
                    }

                    // The first character is dropped and the rest parsed case-insensitively into
                    // PdfBlendMode. Any exception here is caught, which leaves the previous blend
                    // mode and skips propStoreEnabled.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    this.propStoreEnabled(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name; an unresolved name passes null on, and the result
        /// is null.
        /// </summary>
        private GraphicShading GenerateTreeNode(PdfGraphicsState state, PdfCosName shadingResourceName)
        {
            PdfCosDictionary shadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(shadingResourceName);
            return this.GenerateTreeNode(state, shadingDict);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary; the presence of a
        /// PatternType key decides which.
        /// </summary>
        private GraphicShading GenerateTreeNode(PdfGraphicsState state, PdfCosDictionary dict)
        {
            GraphicShading shading = null;
            PdfMatrix mx = null;

            // Handle if shading is defined as a type 2 pattern
            if (dict != null)
            {
                // For a pattern, the optional Matrix supplies the first six numbers of a matrix,
                // and the actual shading is taken from the pattern's Shading entry.
                if (dict[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = dict[PdfNames.Matrix] as PdfCosArray;

                    if (matrix != null)
                    {
                        double[] vals = MethodType.OpenNode(matrix);
                        mx = new PdfMatrix(vals[0], vals[1], vals[2], vals[3], vals[4], vals[5]);
                    }

                    dict = dict[PdfNames.Shading] as PdfCosDictionary;
                }

                if (dict != null)
                {
                    shading = GraphicShading.OpenReference(dict, this.outputList);
                }
            }

            if (shading != null)
            {
                // A pattern matrix becomes both Matrix and CTM, ignoring the current CTM. A plain
                // shading gets an identity Matrix and a copy of the current CTM, so later cm
                // operators do not change it.
                if (mx != null)
                {
                    shading.Matrix = mx;
                    shading.CTM = mx;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(state.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Resolves the font for Tf: first from the per-instance name cache, then from the document
        /// cache by object number, otherwise by building it from the dictionary.
        /// </summary>
        private DriveTree ViewAspect(PdfGraphicsState state, PdfCosName fontName)
        {
            DriveTree fontToUse = null;
            // The key is a fixed prefix plus the resource name, so within this instance the same
            // name always returns the first font cached for it.
            string fontKey = TemplateDesigner.OpenNode(3337) + fontName.Value;
            long objectNumber = 0;

            PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

            // if font not found, then use a default... might be an invalid font resource name that doesn't exist in the resources?
            if (fontDict == null)
            {
                // A missing font resource is a MissingObject error: ThrowExceptionForAnyErrors
                // throws, IgnoreAllErrors records then throws, and the other modes record and go
                // on.
                string logMsg = TemplateDesigner.OpenNode(3342) + fontName.Value + TemplateDesigner.OpenNode(3353);

                switch (this.colorAvailable)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(logMsg);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError ex = new PdfRenderingError(this.versionCache, PdfRenderingErrorType.MissingObject, logMsg);
                            this.containerCache.Add(ex);

                            if (this.colorAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                throw new PdfInvalidPageContentException(logMsg);
                        }
                        break;
                }

                // Create a temp font to use - otherwise we will have to rethink the way we use fonts in this method
                fontDict = new PdfCosDictionaryContainer();
                // The substitute is a Type1 font dictionary with WinAnsiEncoding and a BaseFont
                // from a resource string. Its object number stays 0, so it is cached only under
                // its name.
                fontDict[PdfNames.Type] = (PdfNames.Font);
                fontDict[PdfNames.Subtype] = (PdfNames.Type1);
                fontDict[PdfNames.Encoding] = (PdfNames.WinAnsiEncoding);
                fontDict[PdfNames.BaseFont] = new PdfCosName(TemplateDesigner.OpenNode(3386));
            }
            else
            {
                // Only a PdfCosDictionaryContainer supplies an object number; any other dictionary
                // keeps 0 and skips the document cache.
                if (fontDict is PdfCosDictionaryContainer)
                    objectNumber = (fontDict as PdfCosDictionaryContainer).OriginalObjectNumber;
            }

            // FontDictionary is set before the cache lookup, so even on a cache hit it matches the
            // resource just selected.
            state.FontDictionary = fontDict;

            // Check cache
            if (this.windowLength.ContainsKey(fontKey))
            {
                fontToUse = (DriveTree)this.windowLength[fontKey];
            }
            else if ((objectNumber != 0) && this.containerID.ContainsKey(objectNumber))
            {
                fontToUse = (DriveTree)this.containerID[objectNumber];
            }
            else
            {
                PdfCosName fontSubType = fontDict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDict[PdfNames.DescendantFonts];

                PdfCosObject charProcs = fontDict[PdfNames.CharProcs];

                // With a Subtype, the OpenNode(3407) string uses OutlineSet.OpenNode,
                // OpenNode(3469) uses RemoveStream, and the other three listed strings and any
                // unknown subtype use FreeDialog.
                if (fontSubType != null)
                {
                    if (fontSubType.Value == TemplateDesigner.OpenNode(3407))
                    {
                        fontToUse = OutlineSet.OpenNode(fontDict, this.generatorEnabled);
                    }
                    else if (fontSubType.Value == TemplateDesigner.OpenNode(3420))
                    {
                        fontToUse = OutlineSet.FreeDialog(fontDict, this.generatorEnabled);
                    }
                    else if (fontSubType.Value == TemplateDesigner.OpenNode(3433))
                    {
                        fontToUse = OutlineSet.FreeDialog(fontDict, this.generatorEnabled);
                    }
                    else if (fontSubType.Value == TemplateDesigner.OpenNode(3450))
                    {
                        fontToUse = OutlineSet.FreeDialog(fontDict, this.generatorEnabled);
                    }
                    else if (fontSubType.Value == TemplateDesigner.OpenNode(3469))
                    {
                        fontToUse = OutlineSet.RemoveStream(fontDict);
                    }
                    else
                    {
                        // go with something
                        fontToUse = OutlineSet.FreeDialog(fontDict, this.generatorEnabled);
                    }
                }
                else
                {
                    // Without a Subtype, CharProcs selects RemoveStream and DescendantFonts
                    // selects OpenNode; anything else falls back to FreeDialog.
                    if (charProcs != null)
                    {
                        fontToUse = OutlineSet.RemoveStream(fontDict);
                    }
                    else
                    {
                        if (descendantFonts != null)
                        {
                            fontToUse = OutlineSet.OpenNode(fontDict, this.generatorEnabled); // Type0
                        }
                        else
                        {
                            // we tried, go with something
                            fontToUse = OutlineSet.FreeDialog(fontDict, this.generatorEnabled);
                        }
                    }
                }

                // A null result is not cached, so a later Tf tries to build it again.
                if (fontToUse != null)
                {
                    this.windowLength[fontKey] = fontToUse;

                    if (objectNumber != 0)
                        this.containerID[objectNumber] = fontToUse;
                }
            }

            return fontToUse;
        }

        /// <summary>
        /// Without a font (InsertBookmark null), the operator shows nothing and the text position
        /// does not move.
        /// </summary>
        private void ClearBookmark(PdfCosObject stringOrStrings)
        {
            PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (state.InsertBookmark == null)
                return;

            // Each show operator starts a new glyph list; the first glyph added to it sets
            // AttachTemplate in PrintDevice.
            state.ReplaceTreeNode = new List<GlyphDisplayContext>();

            if (stringOrStrings.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = stringOrStrings as PdfCosArray;

                for (int arrayIndex = 0; arrayIndex < array.Length; arrayIndex++)
                {
                    if (array[arrayIndex].Type == PdfCosObjectType.String)
                    {
                        this.SplitProject(state, (PdfCosString)array[arrayIndex]);
                    }
                    else if (array[arrayIndex].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of a unit and are subtracted: -250 at size 12
                        // gives -(-250) * 12 * 0.001 = 3, moving forward 3 units. Elements other
                        // than strings and numbers are skipped.
                        this.DisableStream(state, -((PdfCosNumber)array[arrayIndex]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (stringOrStrings.Type == PdfCosObjectType.String)
            {
                PdfCosString s = stringOrStrings as PdfCosString;
                this.SplitProject(state, s);
            }

            // firstFont receives the collected glyphs, then OpenTreeNode is called on the builder
            // that PrintDevice used for glyph outlines.
            this.firstFont(state);
            this.nextOptions.OpenTreeNode();
        }

        /// <summary>
        /// Walks the string's bytes one character code at a time, drawing each code that maps to a
        /// CID and applying word spacing after spaces.
        /// </summary>
        private void SplitProject(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;
            int offset = 0;
            int charCode = 0;
            int charBytes = 0;
            int cid = -1;

            while (offset < bytes.Length)
            {
                // SearchView decodes one code at offset and reports its length in charBytes.
                // AttachAspect maps the code to a CID, and a negative CID draws nothing, although
                // the loop still advances by charBytes.
                charCode = state.InsertBookmark.DisconnectNetwork.SearchView(bytes, offset, out charBytes);
                cid = state.InsertBookmark.DisconnectNetwork.AttachAspect(charCode);

                if (cid >= 0)
                {
                    this.PrintDevice(state, cid);
                }

                // Word spacing applies only to the single-byte code 32, not to a two-byte code
                // with that value. For example, with a Tw of 2, the space glyph's advance is
                // followed by an extra 2.
                if ((charCode == 32) && (charBytes == 1)) // could be any other code too, but this is most common
                {
                    this.DisableStream(state, state.WordSpacing);
                }

                offset += charBytes;
            }
        }

        /// <summary>
        /// When TestOptions is true, the advance is along x and scaled by HorizontalScaling;
        /// otherwise it is along y and unscaled.
        /// </summary>
        private void DisableStream(PdfRenderingGraphicsState state, double tx)
        {
            if (state.InsertBookmark.TestOptions)
            {
                state.DeleteBuilder.Translate(tx * state.HorizontalScaling, 0);
            }
            else
            {
                state.DeleteBuilder.Translate(0, tx);
            }
        }

        private void PrintDevice(PdfRenderingGraphicsState state, int cid)
        {
            // Maps glyph units to text space: font size times HorizontalScaling on x, font size on
            // y and TextRise as the y offset. A size of 10 with Tz 80 gives [8, 0, 0, 10, 0,
            // rise].
            PdfMatrix textToDeviceE = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            // ConnectRegistry turns the CID into the glyph index stored with the glyph.
            int glyphIndex = state.InsertBookmark.ConnectRegistry(cid);

            PdfMatrix tmp = null;

            // When TestOptions is false, the position is saved in tmp and shifted by the negated
            // values at indexes 3 and 4 scaled to the font size. For example, 500 and 880 at size
            // 10 shift it by (-5, -8.8); tmp undoes the shift at the end so it does not
            // accumulate.
            if (!state.InsertBookmark.TestOptions)
            {
                tmp = new PdfMatrix(state.DeleteBuilder);
                state.InsertBookmark.TestContext(cid, this.parentValues);
                double tx = parentValues[3] * 0.001;
                double ty = parentValues[4] * 0.001;
                double pdfStandardDescent = tx * state.FontSize;
                double pdfStandardXHeight = ty * state.FontSize;

                // Have to shift this through here first
                state.DeleteBuilder.Translate(-pdfStandardDescent, -pdfStandardXHeight);
            }

            // Combining the text position with the glyph matrix gives ctm, whose TX and TY are the
            // glyph origin stored below.
            PdfMatrix ctm = new PdfMatrix(state.DeleteBuilder);
            ctm.Multiply(textToDeviceE);

            GlyphDisplayContext dglyph;

            // The first glyph of a run sets AttachTemplate to ctm with its translation zeroed,
            // keeping only its scale and rotation for the whole run.
            if (state.ReplaceTreeNode.Count == 0)
            {
                state.AttachTemplate = new PdfMatrix(ctm);
                state.AttachTemplate.TX = 0;
                state.AttachTemplate.TY = 0;
            }

            dglyph = new GlyphDisplayContext();
            dglyph.GlyphIndex = glyphIndex;
            dglyph.X = ctm.TX;
            dglyph.Y = ctm.TY;
            state.ReplaceTreeNode.Add(dglyph);

            // TestActivity fills the same shared buffer; its value at index 2 becomes wi, the
            // width passed to the outline builder.
            state.InsertBookmark.TestActivity(cid, this.parentValues);
            double wi = this.parentValues[2];

            // Vector outlines are built only when JoinCondition differs from
            // DriveHelper.outputList; otherwise only the glyph index and position are recorded.
            if (state.InsertBookmark.DisableOptions.NavigateRegistry.JoinCondition != DriveHelper.outputList)
            {
                GlyphDefinition vectorGlyph = null;

                // A glyph is skipped as white space only when all three conditions hold: CID 32,
                // glyph index 0, and DisconnectNetwork.EnableMenu equal to a resource string.
                bool isWhiteSpaceChar = cid == 32 && glyphIndex == 0 && state.InsertBookmark.DisconnectNetwork.EnableMenu == TemplateDesigner.OpenNode(3482);

                if (!isWhiteSpaceChar)
                {
                    string baseFont = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

                    if (baseFont == TemplateDesigner.OpenNode(3515))
                    {
                        wi = 0; // don't want to show it if not found, looks bad when drawn.
                    }

                    // OpenTreeNode is called on the shared builder before RemoveOptions writes
                    // this glyph's outline into it.
                    this.nextOptions.OpenTreeNode();
                    vectorGlyph = state.InsertBookmark.DisableOptions.NavigateRegistry.RemoveOptions(glyphIndex, state.InsertBookmark, wi, this.nextOptions);
                    dglyph.VectorGlyph = vectorGlyph;
                }
            }

            // The advance is (w / 1000 * size + Tc) * Th, where w is parentValues[2] as left by
            // TestActivity. For example, w 600, size 10, Tc 0.5 and Th 1 give 6.5.
            if (state.InsertBookmark.TestOptions)
            {
                double tx = (parentValues[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.DeleteBuilder.Translate(tx, 0);
            }
            else
            {
                // parentValues is shared with TestActivity above, so TestContext refills it before
                // index 2 is read. DeleteBuilder returns to tmp to undo the shift and then moves
                // along y: w 1000 at size 12 with a Tc of 0 moves 12.
                state.InsertBookmark.TestContext(cid, this.parentValues);
                double tsw = (parentValues[2] * 0.001);
                double ty = tsw * state.FontSize + state.CharacterSpacing;

                state.DeleteBuilder = tmp;
                state.DeleteBuilder.Translate(0, ty);
            }
        }

        /// <summary>
        /// Returns true when no optional-content properties were given, and also when the
        /// dictionary's Type matches neither string checked.
        /// </summary>
        internal bool InsertOutline(PdfCosDictionary ocgOrocmd, PdfLayerRenderTarget outputIntent)
        {
            bool isVisible = true;

            if (this.activeCancel != null)
            {
                string type = ocgOrocmd.GetKeyValueAsString(PdfNames.Type, "");

                if (type == TemplateDesigner.OpenNode(3530))
                {
                    isVisible = this.EnableFile(ocgOrocmd, outputIntent);
                }
                else if (type == TemplateDesigner.OpenNode(3539))
                {
                    // OCGs may be an array or a single dictionary, which is wrapped in a
                    // one-element array; without either, the result stays true.
                    PdfCosArray ocgs = ocgOrocmd[PdfNames.OCGs] as PdfCosArray;

                    if (ocgs == null)
                    {
                        PdfCosDictionary dict = ocgOrocmd[PdfNames.OCGs] as PdfCosDictionary;

                        if (dict != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(dict);
                        }
                    }

                    if (ocgs != null)
                    {
                        // Each listed group is evaluated with EnableFile against the same render
                        // target.
                        bool[] ocgState = new bool[ocgs.Length];

                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            ocgState[i] = this.EnableFile(ocgs[i] as PdfCosDictionary, outputIntent);
                        }

                        // A missing P takes the same string as the second branch below, so a
                        // membership dictionary without P uses the OR rule.
                        string p = ocgOrocmd.GetKeyValueAsString(PdfNames.P, TemplateDesigner.OpenNode(3550));

                        // The four rules are AND, OR, NOT OR and NOT AND. For states [true, false]
                        // they give false, true, false, true; an empty array gives true, false,
                        // true, false; and an unrecognized P leaves true.
                        if (p == TemplateDesigner.OpenNode(3563))
                        {
                            isVisible = true;

                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible &= ocgState[i];
                            }
                        }
                        else if (p == TemplateDesigner.OpenNode(3550))
                        {
                            isVisible = false;

                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible |= ocgState[i];
                            }
                        }
                        else if (p == TemplateDesigner.OpenNode(3576))
                        {
                            isVisible = false;

                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible |= ocgState[i];
                            }

                            isVisible = !isVisible;
                        }
                        else if (p == TemplateDesigner.OpenNode(3591))
                        {
                            isVisible = true;

                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible &= ocgState[i];
                            }

                            isVisible = !isVisible;
                        }
                    }
                }
            }

            return isVisible;
        }

        /// <summary>
        /// Decides whether one group is shown for the target, letting later, more specific entries
        /// override earlier ones.
        /// </summary>
        private bool EnableFile(PdfCosDictionary ocgProps, PdfLayerRenderTarget outputIntent)
        {
            // Rendering all layers shows every group without reading its dictionary.
            if (outputIntent == PdfLayerRenderTarget.All)
                return true;

            // The default comes from the ViewState entry; only an exact match with the
            // OpenNode(3606) string counts as shown, so a group without that entry starts hidden.
            string defaultState = ocgProps.GetKeyValueAsString(PdfCustomNames.ViewState, "");
            bool isVisible = (defaultState == TemplateDesigner.OpenNode(3606));

            PdfCosDictionary usage = ocgProps[PdfNames.Usage] as PdfCosDictionary;

            // Without a Usage dictionary, only that default decides.
            if (usage != null)
            {
                PdfCosDictionary viewDict = usage[PdfNames.View] as PdfCosDictionary;

                if (viewDict != null)
                {
                    // The Usage View state overrides the default: the OpenNode(3606) string shows
                    // the group, OpenNode(3613) hides it, and any other value keeps the earlier
                    // result.
                    string viewState = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewState == TemplateDesigner.OpenNode(3606))
                    {
                        isVisible = true;
                    }
                    else if (viewState == TemplateDesigner.OpenNode(3613))
                    {
                        isVisible = false;
                    }
                }

                PdfCosDictionary printDict;
                PdfCosDictionary exportDict;

                // For the Print and Export targets, the matching usage entry overrides once more.
                // For example, a group shown by default with View off and Print on is shown when
                // printing; other targets use only the earlier result.
                switch (outputIntent)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            printDict = usage[PdfNames.Print] as PdfCosDictionary;

                            if (printDict != null)
                            {
                                string state = printDict.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (state == TemplateDesigner.OpenNode(3606))
                                {
                                    isVisible = true;
                                }
                                else if (state == TemplateDesigner.OpenNode(3613))
                                {
                                    isVisible = false;
                                }
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        {
                            exportDict = usage[PdfNames.Export] as PdfCosDictionary;

                            if (exportDict != null)
                            {
                                string state = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (state == TemplateDesigner.OpenNode(3606))
                                {
                                    isVisible = true;
                                }
                                else if (state == TemplateDesigner.OpenNode(3613))
                                {
                                    isVisible = false;
                                }
                            }
                        }
                        break;
                }
            }

            return isVisible;
        }
    }
}
