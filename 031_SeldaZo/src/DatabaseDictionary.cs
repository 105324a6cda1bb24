/*
 * Interprets a page content stream operator by operator: the base parser calls HandleOperator,
 * which updates a stack of PdfRenderingGraphicsState objects, builds the current path in fillPath,
 * tracks marked-content visibility and passes each paint, clip, image, shading, form, pattern or
 * text result to a callback field with the current top state. States popped by Q are pooled and
 * reused by CreateGraphicsState on later q operators. HandleOperatorTf resolves fonts through a
 * per-handler name cache and a caller-shared object-number cache, and ShowText, ShowString and
 * ShowGlyph turn strings into positioned glyphs. Errors are recorded or thrown according to the
 * configured handling mode.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Content;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Graphics.Operators;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Rendering.Core.Fonts;

    internal partial class DatabaseDictionary : PdfContentParser
    {
        #region Private fields.

        /// <summary>
        /// Page index stamped into every PdfRenderingError this handler records, so errors from
        /// several pages can share one list.
        /// </summary>
        private int m_PageIndex;

        /// <summary>
        /// Pool of graphics states discarded by Q. CreateGraphicsState pops from here before
        /// allocating, so a pooled object is handed out again on a later q and overwritten by
        /// UpdateFromGraphicsState; nothing outside should keep a reference to a state after its Q.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> m_GraphicsStates;

        /// <summary>
        /// Error list supplied by the caller and appended to in place; this class never clears it,
        /// so entries from earlier pages or nested handlers stay in it.
        /// </summary>
        private List<PdfRenderingError> m_RenderingErrors;

        /// <summary>
        /// Chosen in ClearPath: when true a brand-new path object is allocated after each painting
        /// operator; when false the same fillPath and firstLine objects are rewound and reused.
        /// </summary>
        private bool m_NoDraw;

        /// <summary>
        /// Option value forwarded unchanged to GraphicSoftMask.ExtractControl and
        /// GraphicShading.DisposeActivity.
        /// </summary>
        private int m_RenderingOption;

        /// <summary>
        /// A fresh GUID string per handler instance, assigned in both constructors.
        /// </summary>
        private string m_ContentStreamParserHandlerID;

        /// <summary>
        /// Created empty by both constructors.
        /// </summary>
        private Dictionary<string, PdfColorSpace> m_AlternateColorSpaces;

        /// <summary>
        /// Font cache keyed by a fixed prefix plus the font resource name; it belongs to this
        /// handler instance only and is filled by HandleOperatorTf.
        /// </summary>
        private Dictionary<string, object> m_WorkersClipShadingPatternValues;

        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. It is the fontCache
        /// dictionary passed to the constructor, so entries added here are visible to the caller
        /// and to any other handler given the same dictionary.
        /// </summary>
        private Dictionary<long, object> m_WorkersClipShadingPatternValuesObjNumbers;

        /// <summary>
        /// Scratch buffer of 64 doubles filled by the font's PrintEmulator and DetachDomain calls;
        /// ShowGlyph reads slots 2, 3 and 4. Each glyph overwrites it, so values must be read
        /// before the next fill.
        /// </summary>
        private double[] glyphMetrics;

        /// <summary>
        /// Clip depth counter: zero for a top-level handler, the parent state's ClipDepth for a
        /// nested one. Exposed through the property of the same name.
        /// </summary>
        private int m_ContentStreamParserHandlerRenderingGraphicsStateClipDepth;

        /// <summary>
        /// Layer render target for optional content. When it equals PdfLayerRenderTarget.All, BDC,
        /// BMC and EMC do no visibility tracking at all and itemShowInApplication stays true.
        /// </summary>
        private PdfLayerRenderTarget m_FilterMask;

        /// <summary>
        /// Path currently being built by the construction operators. It always starts with a move
        /// item (command 1); an unpainted path consisting only of that item is what W and W* treat
        /// as empty.
        /// </summary>
        private GraphicPath fillPath;

        /// <summary>
        /// Move item reused as the first element of fillPath whenever ClearPath rewinds the path in
        /// place; its Points are replaced by m and re, so it may hold coordinates from an earlier
        /// path.
        /// </summary>
        private GraphicPathItem firstLine;

        /// <summary>
        /// Pending clip path set by W or W*. It is applied through m_ClipPath by the next painting
        /// operator or n and then set to null; ClearPath and Q also discard it.
        /// </summary>
        private GraphicPath strokePath;

        /// <summary>
        /// One visibility flag per open marked-content level; BDC and BMC push, EMC pops.
        /// </summary>
        private Stack<bool> ocContentShow;

        /// <summary>
        /// Current visibility; when false, painting, shading, XObject, inline image drawing and
        /// text operators are skipped, while state and path operators still run.
        /// </summary>
        private bool itemShowInApplication;

        /// <summary>
        /// Counter incremented at every BT and copied into the top state's UnregisterPackage, so
        /// each text object gets a new number that continues from the parent handler's value in
        /// nested parsing.
        /// </summary>
        private int m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage;

        /// <summary>
        /// Fill rule recorded by W (nonzero) or W* (even-odd) and passed with strokePath to
        /// m_ClipPath.
        /// </summary>
        private PdfFillMode pathPaintType;

        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for image XObjects and to
        /// HandleInlineImage for inline images.
        /// </summary>
        protected PdfImageDecoderContext m_ContentStreamParserHandlerImageDecoderContext;

        /// <summary>
        /// Error handling mode that decides whether a problem throws, is recorded, or both; both
        /// constructors set it to IgnorePageContentErrors and the property can change it before
        /// parsing.
        /// </summary>
        private PdfRenderingErrorHandling m_ContentStreamParserHandlerRenderingErrorHandling;

        /// <summary>
        /// Optional content properties given to the constructor; when null, ProcessOCG returns true
        /// for every marked-content property.
        /// </summary>
        private PdfCosDictionary currentOcgInternal;

        /// <summary>
        /// Font substitution settings handed to StreamResolver when a font object is built.
        /// </summary>
        internal PdfFontSubstitution m_FontSubstitution;

        /// <summary>
        /// Stroke callback, called for S and s with fillPath, the top state and false. This and the
        /// callback fields below are invoked without null checks, so each must be assigned before
        /// an operator that uses it is parsed.
        /// </summary>
        internal MethodEditor m_StrokePath;

        /// <summary>
        /// Fill callback, called for f, F and f* with the fill rule for the operator.
        /// </summary>
        internal QueueService m_FillPath;

        /// <summary>
        /// Fill-and-stroke callback, called for b, b*, B and B* with the fill rule for the
        /// operator.
        /// </summary>
        internal PackageDictionary m_FillStrokePath;

        /// <summary>
        /// Clip callback, called with a pending W/W* path after painting or n (last argument false)
        /// and with the accumulated text clip at ET (last argument true).
        /// </summary>
        internal MenuService m_ClipPath;

        /// <summary>
        /// Called after q, with the newly pushed state.
        /// </summary>
        internal DeviceTree m_SaveGraphicsState;

        /// <summary>
        /// Called after Q, with the state that is on top once the old one has been popped.
        /// </summary>
        internal ReferenceInvoker m_RestoreGraphicsState;

        /// <summary>
        /// Called for sh with the shading built from the named resource, which may be null when the
        /// resource is missing.
        /// </summary>
        internal ComponentTable m_Shading;

        /// <summary>
        /// Called by HandleOperatorGs after the soft mask entry has been processed, whether or not
        /// the mask changed.
        /// </summary>
        internal StreamManager m_SoftMaskChanged;

        /// <summary>
        /// Called by HandleOperatorGs only after a blend mode string parsed successfully.
        /// </summary>
        internal AspectLayout m_BlendModeChanged;

        /// <summary>
        /// Called for image XObjects and inline images that are not image masks.
        /// </summary>
        internal PageTree m_Image;

        /// <summary>
        /// Called for image XObjects and inline images whose IsImageMask is set.
        /// </summary>
        internal PageTree m_ImageMask;

        /// <summary>
        /// Called for form XObjects while the stream's Parent entry points at the current
        /// container.
        /// </summary>
        internal DialogSet m_FormXObject;

        /// <summary>
        /// Called for tiling patterns (PatternType 1) set by SCN or scn; the last argument is true
        /// for stroke and false for fill.
        /// </summary>
        internal BookmarkSet m_Pattern;

        /// <summary>
        /// Called once at the end of each Tj, TJ, ' or " that ran, with the state whose
        /// RegisterPage holds the glyphs just laid out.
        /// </summary>
        internal BookmarkSite m_TextShown;
        #endregion

        #region Constructors.

        /// <summary>
        /// Constructor for a top-level content stream: the base is given no context and the raw
        /// content, the graphics-state stack ends up holding one fresh PdfRenderingGraphicsState,
        /// and the clip depth and text-object counter start at zero.
        /// </summary>
        internal DatabaseDictionary(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool noDraw, int renderingOption)
            : base(null, content)
        {
            m_ContentStreamParserHandlerID = System.Guid.NewGuid().ToString();
            // Pop requires the base constructor to have left a state on the stack. It is replaced
            // by a PdfRenderingGraphicsState because every handler below casts the top with "as
            // PdfRenderingGraphicsState" and would get null for any other type.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // Seeds the path with a single move item holding two zero coordinates, the same shape
            // ClearPath restores after each painting operator.
            firstLine = new GraphicPathItem();
            firstLine.ItemCommand = 1;
            firstLine.Points = new double[2];
            fillPath = new GraphicPath(firstLine);

            m_AlternateColorSpaces = new Dictionary<string, PdfColorSpace>();
            m_WorkersClipShadingPatternValues = new Dictionary<string, object>();
            // The caller's cache is stored, not copied, so fonts resolved here by object number
            // are shared with other handlers using the same dictionary.
            m_WorkersClipShadingPatternValuesObjNumbers = fontCache;
            glyphMetrics = new double[64];
            m_ContentStreamParserHandlerRenderingGraphicsStateClipDepth = 0;
            m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage = 0;
            m_ContentStreamParserHandlerRenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            
            m_PageIndex = pageIndex;
            m_RenderingErrors = renderingErrors;
            m_FilterMask = layerRenderTarget;
            currentOcgInternal = ocProperties;
            m_NoDraw = noDraw;
            ocContentShow = new Stack<bool>();
            // Content starts visible; only a BDC whose optional content evaluates to hidden can
            // turn this off.
            itemShowInApplication = true;

            // Here the pool is created after the state swap, which is fine because this
            // constructor does not call CreateGraphicsState.
            m_GraphicsStates = new Stack<PdfRenderingGraphicsState>();
            m_RenderingOption = renderingOption;
        }

        /// <summary>
        /// Constructor for content parsed beneath an existing state: the initial top state is
        /// derived from parentState through CreateGraphicsState, and the clip depth and BT counter
        /// continue from the parent's ClipDepth and UnregisterPackage instead of restarting at
        /// zero.
        /// </summary>
        internal DatabaseDictionary(PdfRenderingGraphicsState parentState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool noDraw, int renderingOption)
            : base(null, parentState, content)
        {
            // Must come before the CreateGraphicsState call below, which reads
            // m_GraphicsStates.Count and would throw on a null pool.
            m_GraphicsStates = new Stack<PdfRenderingGraphicsState>();

            m_ContentStreamParserHandlerID = System.Guid.NewGuid().ToString();
            PdfGraphicsState state = graphicsState.Pop();
            // The base state is replaced by a rendering state copied from the parent, so graphics
            // parameters set before the nested content began carry into it.
            graphicsState.Push(CreateGraphicsState(parentState));

            firstLine = new GraphicPathItem();
            firstLine.ItemCommand = 1;
            firstLine.Points = new double[2];
            fillPath = new GraphicPath(firstLine);

            m_AlternateColorSpaces = new Dictionary<string, PdfColorSpace>();
            m_WorkersClipShadingPatternValues = new Dictionary<string, object>();
            m_WorkersClipShadingPatternValuesObjNumbers = fontCache;
            glyphMetrics = new double[64];
            // Inherited counters mean clip depth and text-object numbering keep increasing across
            // nested content rather than colliding with the parent's values.
            m_ContentStreamParserHandlerRenderingGraphicsStateClipDepth = parentState.ClipDepth;
            m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage = parentState.UnregisterPackage;
            m_ContentStreamParserHandlerRenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            
            m_PageIndex = pageIndex;
            m_RenderingErrors = renderingErrors;
            m_FilterMask = layerRenderTarget;
            currentOcgInternal = ocProperties;
            m_NoDraw = noDraw;
            ocContentShow = new Stack<bool>();
            itemShowInApplication = true;

            m_RenderingOption = renderingOption;
        }

        #endregion

        #region Internal properties.

        /// <summary>
        /// Read/write access to the clip depth counter, seeded from zero or from the parent state
        /// in the constructors.
        /// </summary>
        internal int ContentStreamParserHandlerRenderingGraphicsStateClipDepth
        {
            get { return m_ContentStreamParserHandlerRenderingGraphicsStateClipDepth; }
            set { m_ContentStreamParserHandlerRenderingGraphicsStateClipDepth = value; }
        }

        /// <summary>
        /// Read/write access to the BT counter; setting it changes the number the next BT assigns,
        /// since BT increments before storing.
        /// </summary>
        internal int ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage
        {
            get { return m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage; }
            set { m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage = value; }
        }

        /// <summary>
        /// Decoder context used for both image XObjects and inline images; set it before parsing if
        /// images need one.
        /// </summary>
        internal PdfImageDecoderContext ContentStreamParserHandlerImageDecoderContext
        {
            get { return m_ContentStreamParserHandlerImageDecoderContext; }
            set { m_ContentStreamParserHandlerImageDecoderContext = value; }
        }

        /// <summary>
        /// Error handling mode read by every error branch in this class; it defaults to
        /// IgnorePageContentErrors.
        /// </summary>
        internal PdfRenderingErrorHandling ContentStreamParserHandlerRenderingErrorHandling
        {
            get { return m_ContentStreamParserHandlerRenderingErrorHandling; }
            set { m_ContentStreamParserHandlerRenderingErrorHandling = value; }
        }

        #endregion

        #region Render methods.

        /// <summary>
        /// Returns a state for a new graphics-state level: a pooled one when the pool has any,
        /// otherwise a new object. Either way UpdateFromGraphicsState fills it from parentState, so
        /// the result starts as a copy of the parent's parameters.
        /// </summary>
        private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState parentState)
        {
            PdfRenderingGraphicsState state;

            if (m_GraphicsStates.Count == 0)
            {
                state = new PdfRenderingGraphicsState();
            }
            else
            {
                state = m_GraphicsStates.Pop();
            }
            
            state.UpdateFromGraphicsState(parentState);
            return state;
        }

        /// <summary>
        /// Ends the current path after a painting operator or n and discards any pending clip. In
        /// no-draw mode a new move item and path are allocated; otherwise the existing fillPath is
        /// rewound onto firstLine, so the previous path object is emptied in place.
        /// </summary>
        private void ClearPath()
        {
            this.strokePath = null;
            if (m_NoDraw)
            {
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = 1;
                item.Points = new double[2];
                fillPath = new GraphicPath(item);
            }
            else
            {
                // Start and IncreaseIcon both point at firstLine and its Next link is cut, leaving
                // a one-item path; counts are reset to match that single item with its two
                // coordinates.
                fillPath.Start = firstLine;
                fillPath.IncreaseIcon = firstLine;
                firstLine.Next = null;
                fillPath.PointCount = 2;
                fillPath.OperatorCount = 1;
                fillPath.SaveDomain();
            }
        }

        #region IContentStreamParserHandler Members

        /// <summary>
        /// Dispatches one operator. Numeric operands are read from index 1 upward throughout; index
        /// 0 of doubleOperands is not read as an operand value and appears only in the validation
        /// error message. Object operands are read from index 0. Marked-content, BT, ET and
        /// text-matrix operators return directly; every other branch falls through to the end.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message combines the operator, doubleOperands[0] and the object operand
                // count, so doubleOperands must have at least one element even for rejected
                // operators.
                string errorMessage = string.Format(DockingPaneInfo.EnableVector(2065), op, doubleOperands[0], objectOperands.Count);
                // The enum's zero value and ThrowExceptionForAnyErrors throw at once without
                // recording. Other modes record an InvalidPageContentOperator error;
                // IgnorePageContentErrors and IgnoreAllErrors then still throw, while the
                // remaining modes return with the operator skipped.
                if (this.m_ContentStreamParserHandlerRenderingErrorHandling == 0 || this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }
                else
                {
                    PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                    this.m_RenderingErrors.Add(renderingError);
                    if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
            }
            else
            {
                // BDC opens a marked-content level whose visibility may depend on optional
                // content. Only when the first operand is a name equal to the fixed string
                // EnableVector(2275) and the second is a property name is the property resource
                // looked up and evaluated; otherwise the level counts as visible.
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    if (this.m_FilterMask != PdfLayerRenderTarget.All)
                    {
                        bool show = true;
                        if (objectOperands.Count > 1 && objectOperands[0] is PdfCosName && (objectOperands[0] as PdfCosName).Value == DockingPaneInfo.EnableVector(2275))
                        {
                            if (objectOperands[1] is PdfCosName)
                            {
                                PdfCosName prplName = objectOperands[1] as PdfCosName;

                                // A missing property resource leaves show true, so unknown
                                // properties never hide content.
                                PdfCosDictionary prpl = (this.context as PdfContentStreamContainer).GetPropertyResource(prplName);
                                if (prpl != null)
                                {
                                    show = ProcessOCG(prpl, this.m_FilterMask);
                                }
                            }
                        }
                        // Visibility is ANDed with the enclosing level: an inner visible group
                        // inside a hidden one stays hidden, while an inner hidden group hides
                        // content even when its parent is visible.
                        this.itemShowInApplication = show && this.itemShowInApplication;
                        this.ocContentShow.Push(this.itemShowInApplication);
                    }

                    return;
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    // BMC carries no optional content, so it pushes the enclosing level's flag
                    // (true when none is open). This keeps the stack balanced so the matching EMC
                    // pops its own entry rather than the parent's.
                    if (this.m_FilterMask != PdfLayerRenderTarget.All)
                    {
                        bool show = this.ocContentShow.Count > 0 ? this.ocContentShow.Peek() : true;
                        this.ocContentShow.Push(show);
                    }

                    return;
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    // EMC pops one level when any is open, so extra EMCs are tolerated, and
                    // visibility reverts to the new top or to true. Example: BDC hidden, BMC, EMC
                    // leaves false on top; a second EMC empties the stack and content is visible
                    // again.
                    if (this.m_FilterMask != PdfLayerRenderTarget.All)
                    {
                        if (this.ocContentShow.Count > 0)
                        {
                            bool val = this.ocContentShow.Pop();
                        }
                        this.itemShowInApplication = this.ocContentShow.Count > 0 ? this.ocContentShow.Peek() : true;
                    }

                    return;
                }
                else if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
                {
                    // The new level is derived from the current top, pushed, and only then
                    // reported, so m_SaveGraphicsState receives the copy that later operators will
                    // modify.
                    var graphicsState = this.graphicsState.Peek();
                    this.graphicsState.Push(CreateGraphicsState(graphicsState as PdfRenderingGraphicsState));
                    this.m_SaveGraphicsState(this.graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.Q)
                {
                    // A clip set by W but never painted is dropped at Q.
                    this.strokePath = null;
                    // The bottom state is never popped, so there is always a top for later
                    // operators; a Q with only one state left is reported as too many restores.
                    if (this.graphicsState.Count > 1)
                    {
                        var graphicsState = this.graphicsState.Peek();

                        this.graphicsState.Pop();

                        // The popped state goes back to the pool for reuse by the next q.
                        this.m_GraphicsStates.Push(graphicsState as PdfRenderingGraphicsState);

                        graphicsState = this.graphicsState.Peek();
                        this.m_RestoreGraphicsState(graphicsState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // Same outcome rules as the invalid-operator branch: the zero value and
                        // ThrowExceptionForAnyErrors throw without recording; otherwise a
                        // TooManyGraphicsStateRestores error is recorded, then thrown for
                        // IgnorePageContentErrors and IgnoreAllErrors.
                        if (this.m_ContentStreamParserHandlerRenderingErrorHandling == 0 || this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(DockingPaneInfo.EnableVector(2282));

                        }
                        else
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, DockingPaneInfo.EnableVector(2282));
                            this.m_RenderingErrors.Add(renderingError);
                            if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(renderingError.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.gs)
                {
                    PdfCosName dictName = objectOperands[0] as PdfCosName;
                    // The named ExtGState resource is applied to the current top state; see
                    // HandleOperatorGs for how missing keys are handled.
                    this.HandleOperatorGs(dictName, this.graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.CS)
                {
                    PdfCosName csName = objectOperands[0] as PdfCosName;
                    // The stroke color-space name is handed to BuildToolbar; RG, K and G call the
                    // same method with fixed device names just before sizing the stroke color from
                    // StrokeColorSpace.
                    this.BuildToolbar(csName);
                }
                else if (op == PdfContentStreamOperatorType.cs)
                {
                    PdfCosName csName = objectOperands[0] as PdfCosName;
                    // Fill counterpart of CS; rg, k and g call DeletePartition with device names
                    // before sizing the fill color from FillColorSpace.
                    this.DeletePartition(csName);
                }
                else if (op == PdfContentStreamOperatorType.SC)
                {
                    PdfGraphicsState state1 = graphicsState.Peek();
                    // The color gets as many components as the current stroke color space reports,
                    // copied from doubleOperands starting at index 1; e.g. three components copy
                    // indices 1 to 3.
                    double[] operands = new double[state1.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state1.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.SCN)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    // With no stroke color space set, SCN is ignored entirely.
                    if (state.StrokeColorSpace != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Pattern case: the pattern name is stored as StrokeColorSpaceID even
                            // if the resource lookup below finds nothing.
                            state.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                // PatternType defaults to 0 when absent, which matches neither
                                // branch, so such a pattern changes nothing further.
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    // For tiling patterns PaintType defaults to 1; only PaintType
                                    // 2 takes color values from the operands, always four of them
                                    // starting at index 1, before the pattern callback runs.
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] operands = new double[4];
                                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                                        state.StrokeColor = operands;
                                    }

                                    this.m_Pattern(pattern, state as PdfRenderingGraphicsState, true);
                                }
                                else if (patternType == 2)
                                {
                                    (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).StrokePattern.Shading = this.CreateShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern spaces behave like SC: the component count of the space
                            // decides how many operands are copied.
                            double[] operands = new double[state.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                            state.StrokeColor = operands;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.sc)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // Fill counterpart of SC, sized by FillColorSpace.ColorComponentCount.
                    double[] operands = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.scn)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    // Fill counterpart of SCN; a null fill color space makes scn a no-op, and the
                    // pattern callback gets false as its last argument.
                    if (state.FillColorSpace != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] operands = new double[4];
                                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                                        state.FillColor = operands;
                                    }

                                    this.m_Pattern(pattern, state as PdfRenderingGraphicsState, false);
                                }
                                else if (patternType == 2)
                                {
                                    (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).FillPattern.Shading = this.CreateShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] operands = new double[state.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                            state.FillColor = operands;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.RG)
                {
                    // The stroke space is set to DeviceRGB first, so the component count read next
                    // reflects it and three operands (indices 1 to 3) are copied.
                    this.BuildToolbar(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.rg)
                {
                    // Sets the fill space to DeviceRGB before reading its component count, so the
                    // copy below takes operands 1 to 3.
                    this.DeletePartition(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.K)
                {
                    // Stroke space switches to DeviceCMYK first; the copy then takes its component
                    // count of operands from index 1.
                    this.BuildToolbar(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.k)
                {
                    // Fill space switches to DeviceCMYK first, so the fill color is sized from
                    // that space.
                    this.DeletePartition(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.G)
                {
                    // Stroke space switches to DeviceGray first, so one operand (index 1) becomes
                    // the stroke color.
                    this.BuildToolbar(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.StrokeColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.g)
                {
                    // Fill space switches to DeviceGray first, so one operand (index 1) becomes
                    // the fill color.
                    this.DeletePartition(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] operands = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);
                    state.FillColor = operands;
                }
                else if (op == PdfContentStreamOperatorType.cm)
                {
                    // Operands 1 to 6 form the matrix, which is multiplied into the top state's
                    // existing CTM object rather than replacing it.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    var graphicsState = this.graphicsState.Peek();

                    graphicsState.CTM.Multiply(matrix, false);
                }
                else if (op == PdfContentStreamOperatorType.m)
                {
                    // Consecutive moves collapse: if IncreaseIcon is already a move item its point
                    // is overwritten, so "m m l" produces one subpath starting at the second
                    // point.
                    if (this.fillPath.IncreaseIcon.ItemCommand == 1)
                    {
                        this.fillPath.IncreaseIcon.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    }
                    else
                    {
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 1;
                        item.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                        this.fillPath.CheckServer(item);
                    }
                }
                else if (op == PdfContentStreamOperatorType.l)
                {
                    // Line segments (command 2) are always passed to CheckServer with one end
                    // point.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.re)
                {
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    GraphicPathItem item = null;

                    // The first corner reuses a trailing move item just like m, so "m re" does not
                    // leave a stray empty subpath.
                    if (this.fillPath.IncreaseIcon.ItemCommand == 1)
                    {
                        this.fillPath.IncreaseIcon.Points = new double[] { x, y };
                    }
                    else
                    {
                        item = new GraphicPathItem();
                        item.ItemCommand = 1;
                        item.Points = new double[] { x, y };
                        this.fillPath.CheckServer(item);
                    }

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x + width, y };
                    this.fillPath.CheckServer(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x + width, y + height };
                    this.fillPath.CheckServer(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x, y + height };
                    this.fillPath.CheckServer(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 6;
                    item.Points = new double[0];
                    this.fillPath.CheckServer(item);

                    // The trailing move to the start corner means a following l continues from (x,
                    // y), and a following m or re overwrites this move instead of adding another.
                    item = new GraphicPathItem();
                    item.ItemCommand = 1;
                    item.Points = new double[] { x, y };
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.c)
                {
                    // Cubic segment (command 3) with both control points and the end point,
                    // operands 1 to 6.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 3;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.v)
                {
                    // Command 4 with four coordinates, operands 1 to 4.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 4;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.y)
                {
                    // Command 5 with four coordinates, operands 1 to 4.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 5;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.h)
                {
                    // Closing the subpath is an item with command 6 and no points.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 6;
                    item.Points = new double[0];
                    this.fillPath.CheckServer(item);
                }
                else if (op == PdfContentStreamOperatorType.n)
                {
                    // n paints nothing but still applies a pending W/W* clip, and it does so
                    // without checking visibility, so clips take effect inside hidden content too.
                    if (this.strokePath != null)
                    {
                        this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                        this.strokePath = null;
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.w)
                {
                    // Line width from operand 1, stored on the top state.
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                {
                    // The operand is cast straight to PdfLineJoin with no range check.
                    graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                {
                    // The operand is cast straight to PdfLineCap with no range check.
                    graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // Phase comes from the numeric operand; the dash array comes from the first
                    // object operand through EmulatorDesigner.EnableVector.
                    state.DashPhase = doubleOperands[1];
                    state.DashPattern = EmulatorDesigner.EnableVector(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.S)
                {
                    // Painting runs only when content is visible; the pending clip is applied
                    // after the paint, so the clip affects later drawing but not this stroke.
                    if (this.itemShowInApplication)
                    {
                        this.m_StrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    // ClearPath runs even for hidden content, so a hidden path never merges into
                    // the next one, and an unapplied clip is discarded.
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.s)
                {
                    if (this.itemShowInApplication)
                    {
                        // s closes the subpath by appending command 6, then strokes exactly like
                        // S.
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[0];
                        this.fillPath.CheckServer(item);

                        this.m_StrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                {
                    if (this.itemShowInApplication)
                    {
                        // f and F both fill with the nonzero winding rule.
                        this.m_FillPath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    // Path is reset whether or not it was painted.
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.fStar)
                {
                    if (this.itemShowInApplication)
                    {
                        // f* fills with the even-odd rule; otherwise identical to f.
                        this.m_FillPath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.b)
                {
                    if (this.itemShowInApplication)
                    {
                        // b closes the subpath first, then fills (nonzero) and strokes in one
                        // callback.
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[0];
                        this.fillPath.CheckServer(item);

                        this.m_FillStrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.bStar)
                {
                    if (this.itemShowInApplication)
                    {
                        // b* closes the subpath first, then fills with the even-odd rule and
                        // strokes.
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[0];
                        this.fillPath.CheckServer(item);

                        this.m_FillStrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.B)
                {
                    // B fills (nonzero) and strokes without closing the subpath.
                    if (this.itemShowInApplication)
                    {
                        this.m_FillStrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.BStar)
                {
                    if (this.itemShowInApplication)
                    {
                        // B* fills with the even-odd rule and strokes without closing.
                        this.m_FillStrokePath(this.fillPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (this.strokePath != null)
                        {
                            this.m_ClipPath(this.strokePath, graphicsState.Peek() as PdfRenderingGraphicsState, this.pathPaintType, false);
                            this.strokePath = null;
                        }
                    }
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.W)
                {
                    // A path that is only the initial move item (two coordinates, command 1 at
                    // Start) sets no clip, so "W n" on an empty path changes nothing.
                    if (this.fillPath.PointCount == 2 && this.fillPath.Start.ItemCommand == 1)
                    {
                        return;
                    }

                    // strokePath is the same object as fillPath. Each painting branch calls
                    // m_ClipPath before ClearPath because in draw mode ClearPath rewinds that very
                    // object in place.
                    this.strokePath = this.fillPath;
                    this.pathPaintType = PdfFillMode.NonZeroWinding;
                }
                else if (op == PdfContentStreamOperatorType.WStar)
                {
                    // Same empty-path test as W, written as nested checks.
                    if ((this.fillPath.PointCount == 2))
                    {
                        if (this.fillPath.Start.ItemCommand == 1)
                        {
                            return;
                        }
                    }

                    // Stores the path as pending clip with the even-odd rule.
                    this.strokePath = this.fillPath;
                    this.pathPaintType = PdfFillMode.EvenOdd;
                }
                else if (op == PdfContentStreamOperatorType.sh)
                {
                    // Nothing is built for hidden content; otherwise the named shading is created
                    // and drawn, with a null shading passed through when the resource is missing.
                    if (this.itemShowInApplication)
                    {
                        PdfCosName shName = objectOperands[0] as PdfCosName;

                        GraphicShading shading = this.CreateShading(graphicsState.Peek(), shName);

                        this.m_Shading(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else if (op == PdfContentStreamOperatorType.Do)
                {
                    // XObjects are looked up and drawn only when visible. A missing object, a
                    // non-stream object, an image that fails to decode and an empty stream are
                    // each reported; Subtype then chooses between image and form, and any other
                    // subtype is ignored.
                    if (this.itemShowInApplication)
                    {
                        PdfCosName xObjName = objectOperands[0] as PdfCosName;

                        PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjName);

                        if (xObject != null)
                        {
                            PdfCosStream xObjectStream = xObject as PdfCosStream;

                            if (xObjectStream == null)
                            {
                                // ThrowExceptionForAnyErrors throws without recording; every other
                                // listed mode records an InvalidObjectType error and only
                                // IgnoreAllErrors also throws. The object is then skipped.
                                switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(DockingPaneInfo.EnableVector(2412) + xObjName.Value + DockingPaneInfo.EnableVector(2429));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        {
                                            PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.InvalidObjectType, DockingPaneInfo.EnableVector(2412) + xObjName.Value + DockingPaneInfo.EnableVector(2429));
                                            this.m_RenderingErrors.Add(renderingError);
                                            if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(renderingError.Message);
                                            }
                                        }
                                        break;
                                }

                                return;
                            }

                            if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
                            {
                                // An empty or absent stream body is reported as MissingImageData,
                                // but there is no return here, so processing continues to the
                                // subtype check.
                                switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(DockingPaneInfo.EnableVector(2476) + xObjName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        {
                                            PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.MissingImageData, DockingPaneInfo.EnableVector(2476) + xObjName.Value);
                                            this.m_RenderingErrors.Add(renderingError);
                                            if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(renderingError.Message);
                                            }
                                        }
                                        break;
                                }
                            }

                            // A stream without a Subtype name is skipped without any error.
                            PdfCosName subtypeName = (xObjectStream[PdfNames.Subtype] as PdfCosName);
                            if (subtypeName == null)
                            {
                                return;
                            }

                            // Subtype compared with the fixed string EnableVector(2527); matching
                            // streams are decoded as images.
                            if (subtypeName.Value == DockingPaneInfo.EnableVector(2527))
                            {
                                PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, this.m_ContentStreamParserHandlerImageDecoderContext);

                                // Drawing needs both a decoded image and its ImageStream; the
                                // surface's mask flag mirrors IsImageMask and chooses between
                                // m_ImageMask and m_Image.
                                if (image != null && image.ImageStream != null)
                                {
                                    if (image.IsImageMask)
                                    {
                                        this.m_ImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }
                                    else
                                    {
                                        this.m_Image(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }

                                    return;
                                }
                                else
                                {
                                    // Decode failure is reported as MissingImageData under the
                                    // same mode rules as the other XObject errors.
                                    switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException(DockingPaneInfo.EnableVector(2540) + xObjName.Value + DockingPaneInfo.EnableVector(2575));
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            {
                                                PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.MissingImageData, DockingPaneInfo.EnableVector(2540) + xObjName.Value + DockingPaneInfo.EnableVector(2575));
                                                this.m_RenderingErrors.Add(renderingError);
                                                if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(renderingError.Message);
                                                }
                                            }
                                            break;
                                    }

                                    return;
                                }
                            }
                            else if (subtypeName.Value == DockingPaneInfo.EnableVector(2618))
                            {
                                (xObjectStream)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                // The stream's Parent entry points at the current container only
                                // for the duration of the form callback and is set to null right
                                // after it.
                                this.m_FormXObject(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                (xObjectStream)[PdfNames.Parent] = null;
                                return;
                            }
                        }
                        else
                        {
                            // Resource lookup returned null: reported as MissingObject under the
                            // same mode rules, then the operator is skipped.
                            switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(DockingPaneInfo.EnableVector(2412) + xObjName.Value + DockingPaneInfo.EnableVector(2629));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.MissingObject, DockingPaneInfo.EnableVector(2412) + xObjName.Value + DockingPaneInfo.EnableVector(2629));
                                        this.m_RenderingErrors.Add(renderingError);
                                        if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                    }
                                    break;
                            }

                            return;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BI)
                {
                    // The inline image is read before the visibility check, so it is processed
                    // whether or not it will be drawn; only the drawing and error reporting depend
                    // on visibility.
                    PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.m_ContentStreamParserHandlerImageDecoderContext);
                    if (this.itemShowInApplication)
                    {
                        if (image != null)
                        {
                            if (image.ImageStream != null)
                            {
                                if (image.IsImageMask)
                                {
                                    this.m_ImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                else
                                {
                                    this.m_Image(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }

                                return;
                            }
                        }

                        // Reached when the inline image or its stream is null; reported as
                        // MissingImageData under the same mode rules as XObject errors.
                        switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(DockingPaneInfo.EnableVector(2668));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.MissingImageData, DockingPaneInfo.EnableVector(2668));
                                    this.m_RenderingErrors.Add(renderingError);
                                    if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BT)
                {
                    // BT starts a text object: the counter is incremented before being stored, so
                    // the first BT of a top-level handler gets 1.
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    this.m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage++;
                    state.UnregisterPackage = this.m_ContentStreamParserHandlerRenderingGraphicsStateClipUnregisterPackage;
                    state.Tm = new PdfMatrix();
                    // Tlm and Tm refer to one matrix object after BT, so a Td before any Tm
                    // translates both until Td replaces Tm with a copy; NavigateRegistry is
                    // separate.
                    state.Tlm = state.Tm;
                    state.NavigateRegistry = new PdfMatrix();
                    return;
                }
                else if (op == PdfContentStreamOperatorType.ET)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // A text clip gathered in SortStub during the text object is applied once at
                    // ET with the last argument true, then cleared so it is not applied twice.
                    if (state.SortStub != null)
                    {
                        this.m_ClipPath(state.SortStub, state, PdfFillMode.NonZeroWinding, true);
                        state.SortStub = null;
                    }
                    return;
                }
                else if (op == PdfContentStreamOperatorType.Tm)
                {
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Tm and Tlm both refer to the new matrix, while NavigateRegistry gets its own
                    // copy, so glyph advances move only the copy and leave the line matrix intact.
                    state.Tm = matrix;
                    state.Tlm = matrix;
                    state.NavigateRegistry = new PdfMatrix(matrix);
                    return;
                }
                else if (op == PdfContentStreamOperatorType.Tr)
                {
                    // Operand truncated to int, then cast to PdfTextRenderingMode with no range
                    // check.
                    int renderingMode = (int)doubleOperands[1];
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)renderingMode;
                }
                else if (op == PdfContentStreamOperatorType.Tz)
                {
                    // Operand is a percentage turned into a fraction: 150 becomes 1.5, which
                    // multiplies glyph widths and horizontal offsets in ShowGlyph and
                    // AdjustTextPosition.
                    double scale = doubleOperands[1] / 100;
                    graphicsState.Peek().HorizontalScaling = scale;
                }
                else if (op == PdfContentStreamOperatorType.Ts)
                {
                    // Text rise becomes the vertical offset of every glyph matrix built in
                    // ShowGlyph.
                    double rise = doubleOperands[1];
                    graphicsState.Peek().TextRise = rise;
                }
                else if (op == PdfContentStreamOperatorType.Tc)
                {
                    // Character spacing is added to each glyph's advance in ShowGlyph.
                    double charSpacing = doubleOperands[1];
                    graphicsState.Peek().CharacterSpacing = charSpacing;
                }
                else if (op == PdfContentStreamOperatorType.Tw)
                {
                    // Word spacing is added by ShowString after each single-byte code 32.
                    double wordSpacing = doubleOperands[1];
                    graphicsState.Peek().WordSpacing = wordSpacing;
                }
                else if (op == PdfContentStreamOperatorType.TL)
                {
                    double wordSpacing = doubleOperands[1];
                    // Leading is used by T*, ' and " to move down to the next line.
                    graphicsState.Peek().TextLeading = wordSpacing;
                }
                else if (op == PdfContentStreamOperatorType.Td)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    double tx = doubleOperands[1];
                    double ty = doubleOperands[2];

                    // The line matrix is translated in place; Tm and NavigateRegistry then become
                    // separate copies, so glyph advances cannot disturb the new line start.
                    state.Tlm.Translate(tx, ty);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.NavigateRegistry = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TD)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    double tx = doubleOperands[1];
                    double ty = doubleOperands[2];

                    // TD also sets leading to the negated vertical offset: "TD 0 -14" gives
                    // leading 14, so a following T* moves down another 14 units.
                    state.TextLeading = -ty;

                    state.Tlm.Translate(tx, ty);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.NavigateRegistry = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TStar)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Moves the line start by the negated leading, then resets Tm and
                    // NavigateRegistry to copies of it as Td does.
                    state.Tlm.Translate(0, -state.TextLeading);

                    state.Tm = new PdfMatrix(state.Tlm);
                    state.NavigateRegistry = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.Tf)
                {
                    PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    // The font is resolved before the size is stored; if resolution fails under a
                    // mode that throws, the state keeps its previous font and size.
                    state.ExitMenuItem = this.HandleOperatorTf(state, fontName);
                    state.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                {
                    if (this.itemShowInApplication)
                    {
                        // Tj and TJ share ShowText, which accepts either a single string or an
                        // array of strings and numbers.
                        this.ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.Quote)
                {
                    if (this.itemShowInApplication)
                    {
                        PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                        // ' is a line move by the leading followed by showing the string; nothing
                        // happens at all when content is hidden.
                        state.Tlm.Translate(0, -state.TextLeading);

                        state.Tm = new PdfMatrix(state.Tlm);
                        state.NavigateRegistry = new PdfMatrix(state.Tlm);
                        this.ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                {
                    if (this.itemShowInApplication)
                    {
                        PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                        // Operand 1 becomes word spacing and operand 2 character spacing; both
                        // persist in the state after the string is shown.
                        state.WordSpacing = doubleOperands[1];
                        state.CharacterSpacing = doubleOperands[2];

                        state.Tlm.Translate(0, -state.TextLeading);

                        state.Tm = new PdfMatrix(state.Tlm);
                        state.NavigateRegistry = new PdfMatrix(state.Tlm);
                        this.ShowText(objectOperands[0]);
                    }
                }
                else
                {
                    // Operators with a defined enum value but no branch above are silently
                    // ignored; only values outside the enum are reported. Here ThrowException
                    // throws too, and after recording, IgnoreAllErrors and IgnorePageContentErrors
                    // throw while the Continue modes go on.
                    if (!System.Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        string errorMessage = DockingPaneInfo.EnableVector(2753);
                        switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(errorMessage);
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                                    this.m_RenderingErrors.Add(renderingError);
                                    if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                    {
                                        throw new PdfInvalidPageContentException(errorMessage);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is finished at the end of parsing; a path or pending clip left unpainted is
        /// simply dropped.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        #endregion

        #region Command handlers.

        /// <summary>
        /// Applies an ExtGState resource to the given state. A missing resource is ignored without
        /// an error. Each numeric entry falls back to the state's current value, so absent keys
        /// leave that parameter unchanged.
        /// </summary>
        private void HandleOperatorGs(PdfCosName dictName, PdfGraphicsState graphicsState)
        {
            PdfCosDictionary extgState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(dictName);

            if (extgState != null)
            {
                graphicsState.LineWidth = extgState.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                // Cap and join values are read as doubles, truncated to int and cast to the enums
                // without range checks.
                graphicsState.LineCap = (PdfLineCap)(int)extgState.GetKeyValueAsNumber(PdfNames.LC, (double)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(int)extgState.GetKeyValueAsNumber(PdfNames.LJ, (double)graphicsState.LineJoin);
                graphicsState.MiterLimit = extgState.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                graphicsState.FillAlpha = extgState.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = extgState.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // A soft-mask dictionary builds a new mask; a name equal to the fixed string
                // EnableVector(2826) clears it; any other value leaves the current mask in place.
                PdfCosDictionary sMaskDictionary = extgState[PdfNames.SMask] as PdfCosDictionary;

                if (sMaskDictionary != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).DisconnectMenuItem = GraphicSoftMask.ExtractControl(sMaskDictionary, this.m_RenderingOption);
                }
                else
                {
                    PdfCosName smaskName = extgState[PdfNames.SMask] as PdfCosName;
                    if (smaskName != null)
                    {
                        if (smaskName.Value == DockingPaneInfo.EnableVector(2826))
                        {
                            (graphicsState as PdfRenderingGraphicsState).DisconnectMenuItem = null;
                        }
                    }
                }

                // The soft-mask callback runs for every resolved ExtGState, even when the mask did
                // not change.
                this.m_SoftMaskChanged(graphicsState as PdfRenderingGraphicsState);

                try
                {
                    // The blend mode string has a fixed default, and the value EnableVector(2852)
                    // is mapped to that default before parsing.
                    var tempBm = extgState.GetKeyValueAsString(PdfNames.BM, DockingPaneInfo.EnableVector(2837));
                    if (tempBm == DockingPaneInfo.EnableVector(2852))
                    {
                        tempBm = DockingPaneInfo.EnableVector(2837);
                    }
                    // The first character is dropped and the rest parsed case-insensitively into
                    // PdfBlendMode. The empty catch swallows any parse failure and any exception
                    // from m_BlendModeChanged, in which case the blend mode and notification are
                    // simply skipped.
                    graphicsState.BlendMode = (PdfBlendMode)System.Enum.Parse(typeof(PdfBlendMode), tempBm.Substring(1), true);
                    this.m_BlendModeChanged(graphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks up the named shading resource; a missing one yields null from the overload below.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosName shName)
        {
            PdfCosDictionary shading = (this.context as PdfContentStreamContainer).GetShadingResource(shName);
            return CreateShading(graphicsState, shading);
        }

        /// <summary>
        /// Builds a GraphicShading from either a shading dictionary or a shading pattern. A
        /// dictionary with PatternType is treated as a pattern: its optional Matrix is read and its
        /// Shading entry becomes the dictionary to build from. Returns null when no shading
        /// dictionary is found.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosDictionary shading)
        {
            GraphicShading shd = null;
            PdfMatrix matrix = null;
            if (shading != null)
            {
                if (shading[PdfNames.PatternType] != null)
                {
                    PdfCosArray tempMatrix = shading[PdfNames.Matrix] as PdfCosArray;
                    if (tempMatrix != null)
                    {
                        double[] operands = EmulatorDesigner.EnableVector(tempMatrix);
                        // The first six array values become the pattern matrix, in order a to f.
                        matrix = new PdfMatrix(operands[0], operands[1], operands[2], operands[3], operands[4], operands[5]);
                    }
                    shading = shading[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shading != null)
                {
                    shd = GraphicShading.DisposeActivity(shading, this.m_RenderingOption);
                }
            }

            // With a pattern matrix, Matrix and CTM both get that one object and the current CTM
            // is not used; otherwise Matrix is a new matrix and CTM a copy of the state's current
            // CTM.
            if (shd != null)
            {
                if (matrix != null)
                {
                    shd.Matrix = matrix;
                    shd.CTM = matrix;
                }
                else
                {
                    shd.Matrix = new PdfMatrix();
                    shd.CTM = new PdfMatrix(graphicsState.CTM);
                }
            }

            return shd;
        }

        /// <summary>
        /// Resolves the font named by Tf and returns its font object, storing the font dictionary
        /// on the state. The name-keyed cache is checked first, so within one handler a resource
        /// name always maps to the font first resolved for it.
        /// </summary>
        private AspectInvoker HandleOperatorTf(PdfGraphicsState graphicsState, PdfCosName fontName)
        {
            AspectInvoker ff = null;
            // Cache key is a fixed prefix plus the resource name.
            string cacheKey = DockingPaneInfo.EnableVector(2959) + fontName.Value;

            long objNumber = 0;

            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

            // A missing font is reported as MissingObject under the mode rules; when no exception
            // is thrown, a substitute Type1 dictionary with WinAnsiEncoding and a fixed base font
            // is built so text can still be laid out.
            if (fontDictionary == null)
            {
                string errorMessage = DockingPaneInfo.EnableVector(2964) + fontName.Value + DockingPaneInfo.EnableVector(2975);
                switch (this.m_ContentStreamParserHandlerRenderingErrorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(this.m_PageIndex, PdfRenderingErrorType.MissingObject, errorMessage);
                            this.m_RenderingErrors.Add(renderingError);
                            if (this.m_ContentStreamParserHandlerRenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(errorMessage);
                            }
                        }
                        break;
                }

                // The substitute is not a stored object, so objNumber stays 0 and it is cached by
                // name only.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(DockingPaneInfo.EnableVector(3008));
            }
            else
            {
                PdfCosDictionaryContainer fdC = fontDictionary as PdfCosDictionaryContainer;
                if (fdC != null)
                {
                    // Only container dictionaries have an object number; any other dictionary
                    // keeps 0 and skips the shared cache.
                    objNumber = fdC.OriginalObjectNumber;
                }
            }

            graphicsState.FontDictionary = fontDictionary;

            // Lookup order: this handler's name cache, then the shared object-number cache when
            // the number is nonzero, then building a new font object.
            if (this.m_WorkersClipShadingPatternValues.ContainsKey(cacheKey))
            {
                ff = (AspectInvoker)this.m_WorkersClipShadingPatternValues[cacheKey];
            }
            else if (objNumber != 0 && this.m_WorkersClipShadingPatternValuesObjNumbers.ContainsKey(objNumber))
            {
                ff = (AspectInvoker)this.m_WorkersClipShadingPatternValuesObjNumbers[objNumber];
            }
            else
            {
                PdfCosName subtypeToken = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFontsObject = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcsObject = fontDictionary[PdfNames.CharProcs];

                // With a Subtype, the name is compared against fixed strings to choose the
                // StreamResolver call; unmatched subtypes fall to GenerateNetwork. Without one,
                // CharProcs selects ExtractControl, DescendantFonts selects EnableVector, and
                // anything else GenerateNetwork.
                if (subtypeToken != null)
                {
                    if (subtypeToken.Value == DockingPaneInfo.EnableVector(3029))
                    {
                        ff = StreamResolver.EnableVector(fontDictionary, this.m_FontSubstitution);
                    }
                    else if (subtypeToken.Value == DockingPaneInfo.EnableVector(3042))
                    {
                        ff = StreamResolver.GenerateNetwork(fontDictionary, this.m_FontSubstitution);
                    }
                    else if (subtypeToken.Value == DockingPaneInfo.EnableVector(3055))
                    {
                        ff = StreamResolver.GenerateNetwork(fontDictionary, this.m_FontSubstitution);
                    }
                    else if (subtypeToken.Value == DockingPaneInfo.EnableVector(3072))
                    {
                        ff = StreamResolver.GenerateNetwork(fontDictionary, this.m_FontSubstitution);
                    }
                    else if (subtypeToken.Value == DockingPaneInfo.EnableVector(3091))
                    {
                        ff = StreamResolver.ExtractControl(fontDictionary);
                    }
                    else
                    {
                        ff = StreamResolver.GenerateNetwork(fontDictionary, this.m_FontSubstitution);
                    }

                }
                else if (charProcsObject != null)
                {
                    ff = StreamResolver.ExtractControl(fontDictionary);
                }
                else if (descendantFontsObject != null)
                {
                    ff = StreamResolver.EnableVector(fontDictionary, this.m_FontSubstitution);
                }
                else
                {
                    ff = StreamResolver.GenerateNetwork(fontDictionary, this.m_FontSubstitution);
                }

                // Only a non-null result is cached, so a failed build is tried again at the next
                // Tf with the same name; a cached font is also filed under its object number for
                // other handlers.
                if (ff != null)
                {
                    this.m_WorkersClipShadingPatternValues[cacheKey] = ff;
                    
                    if (objNumber != 0)
                    {
                        this.m_WorkersClipShadingPatternValuesObjNumbers[objNumber] = ff;
                    }

                }
            }

            return ff;
        }

        #endregion

        #region Text operators.

        /// <summary>
        /// Lays out one text-showing operand. With no font set nothing is drawn and m_TextShown is
        /// not called. RegisterPage is replaced with a new list, so the callback sees only this
        /// operand's glyphs.
        /// </summary>
        private void ShowText(PdfCosObject operand)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (state.ExitMenuItem == null)
            {
                return;
            }

            state.RegisterPage = new List<GlyphDisplayContext>();
            // Array elements that are neither strings nor numbers are skipped.
            if (operand.Type == PdfCosObjectType.PdfCosArray)
            {
                PdfCosArray array = operand as PdfCosArray;
                for (int index = 0; index < array.Length; index++)
                {
                    if (array[index].Type == PdfCosObjectType.PdfCosString)
                    {
                        this.ShowString(state, (PdfCosString)array[index]);
                    }
                    else if (array[index].Type == PdfCosObjectType.PdfCosNumber)
                    {
                        // TJ numbers are thousandths of text space scaled by font size and
                        // subtract from the position: 250 at size 12 gives -3, which
                        // AdjustTextPosition then scales horizontally, moving the next glyph 3
                        // units back at 100% scaling.
                        double tempNeginusVal = -((PdfCosNumber)array[index]).Value * state.FontSize * 0.001;
                        this.AdjustTextPosition(state, tempNeginusVal);
                    }
                }
            }
            else if (operand.Type == PdfCosObjectType.PdfCosString)
            {
                PdfCosString str = operand as PdfCosString;
                this.ShowString(state, str);
            }

            this.m_TextShown(state);
        }

        /// <summary>
        /// Walks the string's bytes through the font's decoder: InsertMethod returns a character
        /// code and the byte count it consumed, SelectDeployment maps that code to a glyph index,
        /// and the position then advances by that count.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState gState, PdfCosString str)
        {
            byte[] inputText = str.BinaryValue;

            int currentPosition = 0;//represents the index in inputText 
            int characterCode = 0;//represents the code of one character in the text
            int advanceSize = 0;//used to determine how many bytes to advance the position when reading the next character code
            int glyphIndex = -1;//the font glyph index for a character 

            while (currentPosition < inputText.Length) // decode characters until the whole text was read
            {
                characterCode = gState.ExitMenuItem.ToggleOptions.InsertMethod(inputText, currentPosition, out advanceSize); //get the character code
                glyphIndex = gState.ExitMenuItem.ToggleOptions.SelectDeployment(characterCode);// get the glyph index for the character

                // A negative glyph index is neither drawn nor advanced past; only the byte
                // position moves on.
                if (glyphIndex >= 0)
                {
                    this.ShowGlyph(gState, glyphIndex); //render the character glyph
                }

                // Word spacing applies only to a single-byte code 32, so a two-byte code that
                // happens to equal 32 gets no extra space.
                if (characterCode == 32 && advanceSize == 1)//handling the word spacing
                {
                    AdjustTextPosition(gState, gState.WordSpacing);
                }
                currentPosition = currentPosition + advanceSize;
            }
        }

        /// <summary>
        /// Moves only NavigateRegistry, leaving Tm and Tlm untouched, so the next Td, TD, T* or Tm
        /// resets the pen to the line start.
        /// </summary>
        private void AdjustTextPosition(PdfRenderingGraphicsState gState, double tz)
        {
            if (gState.ExitMenuItem.CloseVector)//horizontal text writing mode
            {
                // Horizontal offsets are multiplied by horizontal scaling, vertical ones are not:
                // at Tz 50 a width of 4 moves the pen 2 units.
                gState.NavigateRegistry.Translate(tz * gState.HorizontalScaling, 0.0);
            }
            else//vertical text writing mode
            {
                gState.NavigateRegistry.Translate(0.0, tz);
            }

        }

        /// <summary>
        /// Records one glyph at the current pen position and advances the pen. The glyph's matrix
        /// is NavigateRegistry times a font matrix; a context with its code and position is added
        /// to RegisterPage, a vector glyph is attached when the font supports it, and the advance
        /// comes from glyphMetrics slot 2.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState gState, int glyphIndex)
        {
            // Font matrix [size×scaling, 0, 0, size, 0, rise]: size 12 at Tz 50 with no rise gives
            // [6, 0, 0, 12, 0, 0].
            PdfMatrix tfsMatrix = new PdfMatrix(gState.FontSize * gState.HorizontalScaling, 0.0, 0.0, gState.FontSize, 0, gState.TextRise);

            int characterCode = gState.ExitMenuItem.OpenDisk(glyphIndex);
            PdfMatrix backupTextMatrix = null;

            //vertical mode
            if (!gState.ExitMenuItem.CloseVector)
            {
                // In vertical mode the pen is copied first and shifted by the glyph's origin, read
                // from metrics slots 3 and 4 in thousandths and scaled by font size; the copy is
                // restored before the vertical advance below.
                backupTextMatrix = new PdfMatrix(gState.NavigateRegistry);

                gState.ExitMenuItem.PrintEmulator(glyphIndex, this.glyphMetrics);
                double v_x = this.glyphMetrics[3];
                double v_y = this.glyphMetrics[4];
                double v_x_sc = v_x * 0.001;//convert units from glyph space to text space
                double v_y_sc = v_y * 0.001;
                double v_x_df = v_x_sc * gState.FontSize;
                double v_y_df = v_y_sc * gState.FontSize;

                gState.NavigateRegistry.Translate(-v_x_df, -v_y_df);//translate based on the v_origin
            }


            PdfMatrix glyphTextMatrix = new PdfMatrix(gState.NavigateRegistry);
            glyphTextMatrix.Multiply(tfsMatrix);


            // The first glyph of a show fixes RemoveNode as its glyph matrix with the translation
            // zeroed, so only the scale and rotation part is kept for the run.
            if (gState.RegisterPage.Count == 0)
            {
                gState.RemoveNode = new PdfMatrix(glyphTextMatrix);
                gState.RemoveNode.TX = 0f;
                gState.RemoveNode.TY = 0f;
            }

            GlyphDisplayContext ctx = new GlyphDisplayContext();
            ctx.GlyphIndex = characterCode;
            ctx.X = glyphTextMatrix.TX;
            ctx.Y = glyphTextMatrix.TY;

            gState.RegisterPage.Add(ctx);

            // DetachDomain fills glyphMetrics, including the advance in slot 2 read just below.
            bool result = gState.ExitMenuItem.DetachDomain(glyphIndex, this.glyphMetrics);

            double glyphAdvance = this.glyphMetrics[2];
            
            // A vector glyph is built only when DeployDatabase differs from
            // PageStream.addressDisposed, and not for glyph 32 with code 0 when the decoder's
            // IncreaseIcon equals the fixed string EnableVector(3104).
            if (gState.ExitMenuItem.PublishSymbol.SaveDomain.DeployDatabase != PageStream.addressDisposed)
            {
                if (!(glyphIndex == 32 && characterCode == 0 && gState.ExitMenuItem.ToggleOptions.IncreaseIcon == DockingPaneInfo.EnableVector(3104)))
                {
                    // For the base font named by EnableVector(3137) the advance handed to
                    // LoadToolbar is zero; the pen movement below still uses glyphMetrics slot 2.
                    if (gState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == DockingPaneInfo.EnableVector(3137))
                    {
                        glyphAdvance = 0.0;
                    }
                    GlyphDefinition fc = gState.ExitMenuItem.PublishSymbol.SaveDomain.LoadToolbar(characterCode, gState.ExitMenuItem, glyphAdvance);
                    ctx.VectorGlyph = fc;
                }
            }

            //updating the text matrix
            if (gState.ExitMenuItem.CloseVector)//horizontal text writing mode
            {
                // Advance = (width/1000 × size + Tc) × scaling: width 500, size 10, Tc 1 and
                // scaling 1 give 6 units.
                double tx = ((this.glyphMetrics[2] * 0.001 * gState.FontSize) + gState.CharacterSpacing) * gState.HorizontalScaling; //calculate the translation for the text matrix
                gState.NavigateRegistry.Translate(tx, 0);
            }
            else//vertical text writing mode
            {
                // Metrics are refilled by PrintEmulator, which replaces slot 2; the pen is reset
                // to the copy taken before the origin shift and then moved by width/1000 × size +
                // Tc, without horizontal scaling.
                gState.ExitMenuItem.PrintEmulator(glyphIndex, this.glyphMetrics);
                double ty = (this.glyphMetrics[2] * 0.001 * gState.FontSize) + gState.CharacterSpacing; //calculate the translation for the text matrix
                gState.NavigateRegistry = backupTextMatrix;
                gState.NavigateRegistry.Translate(0, ty);
            }
        }
        #endregion

        #region Optional content
        /// <summary>
        /// Decides whether a marked-content property dictionary is visible. Without optional
        /// content properties, and for a Type matching neither fixed string, the answer is true. A
        /// single group is judged by IsOcgVisible; a membership dictionary evaluates each group
        /// listed in OCGs and combines the results by its policy.
        /// </summary>
        internal bool ProcessOCG(PdfCosDictionary prpl, PdfLayerRenderTarget renderTarget)
        {
            bool show = true;

            if (this.currentOcgInternal != null)
            {
                string type = prpl.GetKeyValueAsString(PdfNames.Type, "");

                if (type == DockingPaneInfo.EnableVector(3152))
                {
                    show = this.IsOcgVisible(prpl, renderTarget);
                }
                else if (type == DockingPaneInfo.EnableVector(3161))
                {
                    // OCGs may be an array or one dictionary; a single dictionary is wrapped in a
                    // one-element array so both share the loop below.
                    PdfCosArray ocgs = prpl[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary ocgDictionary = prpl[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgDictionary != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocgDictionary);
                        }
                    }

                    if (ocgs != null)
                    {
                        bool[] internalResult = new bool[ocgs.Length];
                        for (int index = 0; index < ocgs.Length; index++)
                        {
                            internalResult[index] = this.IsOcgVisible(ocgs[index] as PdfCosDictionary, renderTarget);
                        }

                        // The policy defaults to EnableVector(3172). With results [true, false]:
                        // the EnableVector(3185) policy (all visible) gives false, the default
                        // (any visible) true, EnableVector(3198) (none visible) false, and
                        // EnableVector(3213) (not all visible) true. Any other policy leaves show
                        // true.
                        string pe = prpl.GetKeyValueAsString(PdfNames.P, DockingPaneInfo.EnableVector(3172));
                        if (pe == DockingPaneInfo.EnableVector(3185))
                        {
                            // An empty OCGs array yields true here and false under the any-visible
                            // policy, since the loops have nothing to combine.
                            show = true;
                            for (int index = 0; index < internalResult.Length; index++)
                            {
                                show = show && internalResult[index];
                            }
                        }
                        else if (pe == DockingPaneInfo.EnableVector(3172))
                        {
                            show = false;
                            for (int index = 0; index < internalResult.Length; index++)
                            {
                                show = show || internalResult[index];
                            }
                        }
                        else if (pe == DockingPaneInfo.EnableVector(3198))
                        {
                            show = false;
                            for (int index = 0; index < internalResult.Length; index++)
                            {
                                show = show || internalResult[index];
                            }
                            show = !show;
                        }
                        else if (pe == DockingPaneInfo.EnableVector(3213))
                        {
                            show = true;
                            for (int index = 0; index < internalResult.Length; index++)
                            {
                                show = show && internalResult[index];
                            }
                            show = !show;
                        }
                    }
                }
            }

            return show;
        }

        /// <summary>
        /// Visibility of one optional content group for the given target. The All target is always
        /// visible. Otherwise the group's ViewState entry sets the start value, then the Usage View
        /// entry overrides it, and for Print or Export targets the matching Usage entry overrides
        /// last.
        /// </summary>
        private bool IsOcgVisible(PdfCosDictionary ocg, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.All)
            {
                return true;
            }

            // Start value is true only when the custom ViewState equals EnableVector(3228); a
            // missing entry or any other value gives false.
            bool triStateValue = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "") == DockingPaneInfo.EnableVector(3228);

            PdfCosDictionary usage = ocg[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string value = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    // EnableVector(3228) forces visible and EnableVector(3235) forces hidden; any
                    // other value leaves the current result unchanged. The print and export checks
                    // below follow the same rule.
                    if (value == DockingPaneInfo.EnableVector(3228))
                    {
                        triStateValue = true;
                    }
                    else if (value == DockingPaneInfo.EnableVector(3235))
                    {
                        triStateValue = false;
                    }
                }

                // Print and Export settings are checked after View, so they win: a group shown by
                // View but set to EnableVector(3235) for printing is hidden for the Print target.
                // Other targets use only the View setting.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                        if (print != null)
                        {
                            string value = print.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (value == DockingPaneInfo.EnableVector(3228))
                            {
                                triStateValue = true;
                            }
                            else if (value == DockingPaneInfo.EnableVector(3235))
                            {
                                triStateValue = false;
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                        if (export != null)
                        {
                            string value = export.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (value == DockingPaneInfo.EnableVector(3228))
                            {
                                triStateValue = true;
                            }
                            else if (value == DockingPaneInfo.EnableVector(3235))
                            {
                                triStateValue = false;
                            }
                        }
                        break;
                }
            }

            return triStateValue;
        }

        #endregion

        #endregion
    }
}
