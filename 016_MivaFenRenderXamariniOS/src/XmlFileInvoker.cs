/*
 * Turns parsed PDF content-stream operators into rendering calls. The base PdfContentParser hands
 * each operator to HandleOperator. That method keeps a stack of PdfRenderingGraphicsState objects,
 * builds the current path in m_CE, and passes painting, clipping, images, shadings, forms,
 * patterns and text blocks to delegate fields that the owner assigns. BDC, BMC and EMC keep a
 * visibility stack driven by optional content dictionaries, and while it reads hidden, drawing is
 * skipped. Fonts come from page resources and are cached per instance and, by object number, in a
 * dictionary shared with other instances. Each problem becomes a PdfRenderingError entry, an
 * exception, or both, as RenderingErrorHandling decides.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class XmlFileInvoker : PdfContentParser
    {
        /// <summary>
        /// Session number stamped on every PdfRenderingError this instance creates.
        /// </summary>
        private int m_Session;
        /// <summary>
        /// Pool of graphics states popped by Q. CreateGraphicState takes from it before allocating,
        /// so repeated q/Q pairs reuse the same objects.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> m_ActiveGraphicsState;
        /// <summary>
        /// Error list that the caller passes in and shares. Errors are appended here in the
        /// recording modes and never removed.
        /// </summary>
        private List<PdfRenderingError> m_RenderingErrors;
        private bool m_ParentVisibleByOptionalContentGroup;
        private int m_RenderQuality;
        /// <summary>
        /// When this is null, ProcessContext reports every marked-content property as visible.
        /// </summary>
        private PdfCosDictionary m_OptionalContentGroupSettings;
        /// <summary>
        /// None turns optional content tracking off: BDC, BMC and EMC leave the visibility stack
        /// alone, and ProcessOptionalContentDictionary returns true.
        /// </summary>
        private PdfLayerRenderTarget m_RenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC. BDC and EMC also update m_VisibleByOptionalContentGroup,
        /// which gates the painting, shading, XObject, inline image and text-showing branches; BMC
        /// only pushes.
        /// </summary>
        private Stack<bool> m_VisibleByOptionalContentGroupStack;
        private bool m_VisibleByOptionalContentGroup;
        private string m_IdKey;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font object fills per glyph. DisplayGlyphIndex
        /// reads slots 2, 3 and 4. It is refilled for every glyph, so a value is only meaningful
        /// right after the call that filled it.
        /// </summary>
        private double[] m_GlyphMetrics;
        /// <summary>
        /// Path under construction. The m, l, re, c, v, y and h branches add to it, painting
        /// branches hand it to the delegates, and EndPath calls CheckActivator on it. The same
        /// object is also given to glyph outline creation in DisplayGlyphIndex.
        /// </summary>
        private ExtensibleGraphicPath m_CE;
        /// <summary>
        /// Clip requested by W or W*. It is held until the next painting operator or n, then passed
        /// to m_ClipMethodHandler and set back to null. Q also discards it.
        /// </summary>
        private ExtensibleGraphicPath m_LastClipPath;
        private PdfFillMode m_LastClipFillMode;
        /// <summary>
        /// Both counters start at zero in the first constructor. The second constructor copies them
        /// from the passed state's ClipDepth and ConnectAssistant. BT increments the second counter
        /// and writes it to the state.
        /// </summary>
        private int m_MarkedContentLevel;
        private int m_MarkedContentOptionalContentGroupLevel;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder for Do images and to HandleInlineImage for BI.
        /// </summary>
        protected PdfImageDecoderContext m_PdfImageDecoderContext;
        /// <summary>
        /// Error policy read at every error site. It defaults to IgnorePageContentErrors, under
        /// which most sites record the error and then throw.
        /// </summary>
        private PdfRenderingErrorHandling m_RenderingError;
        /// <summary>
        /// Substitution settings handed to the BookmarkEventArgs font factories in
        /// CreateFontFromResource.
        /// </summary>
        internal PdfFontSubstitution m_FontSubstitution;
        /// <summary>
        /// Rendering delegates assigned by the owner: stroke, fill, fill-and-stroke, clip,
        /// graphics-state push, restore, shading, soft mask, blend mode, image, image mask, form
        /// XObject, pattern and text block. Each one is called without a null check, so all must be
        /// assigned before parsing starts.
        /// </summary>
        internal BitmapTree m_StrokeMethodHandler;
        internal OptionsAttribute m_FillMethodHandler;
        internal ComponentInvoker m_FillStrokeMethodHandler;
        internal ToolbarToken m_ClipMethodHandler;
        internal ImageEditor m_GSApplicationHandlerMethod;
        internal SymbolService m_QCallBack;
        internal PaneQueue m_SH_CallBack;
        internal DiskTree m_SoftMaskCallBack;
        internal FunctionSerializer m_BlendModeCallBack;
        internal DialogSettings m_RenderImageMethod;
        internal DialogSettings m_RenderImageMaskMethod;
        internal FormSettings m_FormXObjectCallBack;
        internal DriveInfo m_PatternCallBack;
        internal StoreSerializer m_AddTextBlockCallbackMethod;
        private Dictionary<string, PdfColorSpace> m_LoadedColorSpaces;
        /// <summary>
        /// Fonts built by this instance, keyed by a fixed prefix plus the resource name, so a
        /// second Tf with the same name returns the same font object.
        /// </summary>
        private Dictionary<string, object> m_LoadedFonts;
        /// <summary>
        /// Cache shared by reference with other instances, keyed by a font dictionary's original
        /// object number. Object number 0 means none, and is never looked up or stored.
        /// </summary>
        private Dictionary<long, object> m_ParsedTokenObjectsCache;

        /// <summary>
        /// Starts a parse from default state. The base's initial stack entry is replaced with a new
        /// PdfRenderingGraphicsState, so every later Peek can be cast to that type.
        /// </summary>
        internal XmlFileInvoker(Dictionary<long, object> parsedTokenObjectsCache, int session, List<PdfRenderingError> renderingErrors, byte[] source, ExtensibleGraphicPath pageExtensibleGraphicPath, PdfLayerRenderTarget renderTarget, PdfCosDictionary optionalContentGroupSettings, bool visibleByOptionalContentGroup, int renderQuality)
            : base(null, source)
        {
            m_IdKey = Guid.NewGuid().ToString();
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // A supplied page path is reused after ReduceMenu is called on it; a null one is
            // replaced by a new empty path.
            if (pageExtensibleGraphicPath == null)
            {
                m_CE = new ExtensibleGraphicPath();
            }
            else
            {
                m_CE = pageExtensibleGraphicPath;
                m_CE.ReduceMenu();
            }
            m_LoadedColorSpaces = new Dictionary<string, PdfColorSpace>();
            m_LoadedFonts = new Dictionary<string, object>();
            m_ParsedTokenObjectsCache = parsedTokenObjectsCache;
            m_GlyphMetrics = new double[64];
            m_MarkedContentLevel = 0;
            m_MarkedContentOptionalContentGroupLevel = 0;
            m_RenderingError = PdfRenderingErrorHandling.IgnorePageContentErrors;
            m_RenderQuality = renderQuality;
            m_RenderingErrors = renderingErrors;
            m_RenderTarget = renderTarget;
            m_OptionalContentGroupSettings = optionalContentGroupSettings;
            m_ParentVisibleByOptionalContentGroup = visibleByOptionalContentGroup;
            m_VisibleByOptionalContentGroupStack = new Stack<bool>();
            // The stack starts empty and visibility starts true here; the visibility flag passed
            // in is kept in a separate field.
            m_VisibleByOptionalContentGroup = true;
            m_ActiveGraphicsState = new Stack<PdfRenderingGraphicsState>();
            m_Session = session;
        }

        /// <summary>
        /// Starts a parse that continues from an existing graphics state. The stack's base entry is
        /// a separate object that CreateGraphicState fills from that state through
        /// UpdateFromGraphicsState.
        /// </summary>
        internal XmlFileInvoker(PdfRenderingGraphicsState graphicsState, Dictionary<long, object> parsedTokenObjectsCache, int session, List<PdfRenderingError> renderingErrors, byte[] source, ExtensibleGraphicPath pageExtensibleGraphicPath, PdfLayerRenderTarget renderTarget, PdfCosDictionary optionalContentGroupSettings, bool visibleByOptionalContentGroup, int renderQuality)
            : base(null, graphicsState, source)
        {
            // The pool must exist before the CreateGraphicState call two lines down, because that
            // method reads its Count.
            m_ActiveGraphicsState = new Stack<PdfRenderingGraphicsState>();
            m_IdKey = Guid.NewGuid().ToString();
            // The base constructor's own entry is popped and the prepared copy is pushed in its
            // place.
            this.graphicsState.Pop();    this.graphicsState.Push(CreateGraphicState(graphicsState));
            if (pageExtensibleGraphicPath == null)
            {
                m_CE = new ExtensibleGraphicPath();
            }
            else
            {
                m_CE = pageExtensibleGraphicPath;
                m_CE.ReduceMenu();
            }
            m_LoadedColorSpaces = new Dictionary<string, PdfColorSpace>();
            m_LoadedFonts = new Dictionary<string, object>();
            m_ParsedTokenObjectsCache = parsedTokenObjectsCache;
            m_GlyphMetrics = new Double[64];
            // Here graphicsState is the constructor parameter, not the inherited stack, so both
            // counters continue from the passed state's values.
            m_MarkedContentLevel = graphicsState.ClipDepth;
            m_MarkedContentOptionalContentGroupLevel = graphicsState.ConnectAssistant;
            m_RenderingError = PdfRenderingErrorHandling.IgnorePageContentErrors;
            m_RenderQuality = renderQuality;
            m_RenderingErrors = renderingErrors;
            m_RenderTarget = renderTarget;
            m_OptionalContentGroupSettings = optionalContentGroupSettings;
            m_ParentVisibleByOptionalContentGroup = visibleByOptionalContentGroup;
            m_VisibleByOptionalContentGroupStack = new Stack<bool>();
            m_VisibleByOptionalContentGroup = true;
            m_Session = session;
        }

        internal int MarkedContentLevel
        {
            get
            {
                return m_MarkedContentLevel;
            }
            set
            {
                m_MarkedContentLevel = value;
            }
        }

        internal int MarkedContentOptionalContentGroupLevel
        {
            get
            {
                return m_MarkedContentOptionalContentGroupLevel;
            }
            set
            {
                m_MarkedContentOptionalContentGroupLevel = value;
            }
        }

        internal PdfImageDecoderContext PdfImageDecoderContext
        {
            get
            {
                return m_PdfImageDecoderContext;
            }
            set
            {
                m_PdfImageDecoderContext = value;
            }
        }

        internal PdfRenderingErrorHandling RenderingErrorHandling
        {
            get
            {
                return m_RenderingError;
            }
            set
            {
                m_RenderingError = value;
            }
        } 

        /// <summary>
        /// Gets a state object, either one pooled by an earlier Q or a new one, and fills it from
        /// source with UpdateFromGraphicsState. The q branch pushes the result.
        /// </summary>
        PdfRenderingGraphicsState CreateGraphicState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState graphicState;
            if (m_ActiveGraphicsState.Count == 0)
            {
                graphicState = new PdfRenderingGraphicsState();
            }
            else
            {
                graphicState = m_ActiveGraphicsState.Pop();
            }

            graphicState.UpdateFromGraphicsState(source);
            return graphicState;
        }
        

        /// <summary>
        /// Ends a path. Any pending clip is passed to the clip handler with its recorded fill mode
        /// and cleared before CheckActivator runs on the same shared path. Every painting branch
        /// and n call this, whether the content is visible or hidden.
        /// </summary>
        void EndPath()
        {
            if (m_LastClipPath != null)
            {
                m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                m_LastClipPath = null;
            }
            m_CE.CheckActivator();
        }

        /// <summary>
        /// Runs once for each operator. It first checks the operands, then updates marked-content
        /// visibility, then dispatches through one long chain keyed on the operator code; the
        /// existing comments name each operator. Numeric operands are read from index 1 of
        /// doubleOperands and names or arrays from objectOperands.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Bad operands become an InvalidPageContentOperator error. The two Throw modes throw
            // at once. Other modes record the error, IgnorePageContentErrors and IgnoreAllErrors
            // then throw as well, and in the AndContinue modes the error is only recorded and the
            // operator is skipped.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message includes doubleOperands[0] along with the operator and the object
                // operand count.
                String message = String.Format(ConfigStream.SplitClient(2199), op, doubleOperands[0], objectOperands.Count);

                if ((m_RenderingError == PdfRenderingErrorHandling.ThrowException) || (m_RenderingError == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    PdfRenderingError renderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    m_RenderingErrors.Add(renderingError);

                    if ((m_RenderingError == PdfRenderingErrorHandling.IgnorePageContentErrors) || (m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors))
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
            }
            else
            {
                // BDC pushes a new visibility entry. If there are at least two operands, the first
                // is the expected tag name and the second is a name, the matching properties
                // resource decides through ProcessContext; otherwise the entry counts as visible.
                if ((int)op == 4342851)
                {
                    // BDC
                    if (m_RenderTarget != PdfLayerRenderTarget.None)
                    {
                        Boolean isVisible = true;

                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;

                            if (tag != null && (tag.Value == ConfigStream.SplitClient(2409)))
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    // The properties lookup goes through the content container
                                    // held in context; a null dictionary keeps the default of
                                    // visible.
                                    PdfCosDictionary propertyResourceDictionary = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);

                                    if (propertyResourceDictionary != null)
                                    {
                                        isVisible = ProcessContext(propertyResourceDictionary, m_RenderTarget);
                                    }
                                }
                            }
                        }

                        // ANDing with the current visibility keeps nested content hidden inside a
                        // hidden group. For example, an outer hidden group (current false) with an
                        // inner visible one gives true & false, so false is pushed.
                        isVisible = isVisible & m_VisibleByOptionalContentGroup;
                        m_VisibleByOptionalContentGroupStack.Push(isVisible);
                        m_VisibleByOptionalContentGroup = isVisible;
                    }
                }
                else if ((int)op == 4345155)
                {
                    //BMC

                    if (m_RenderTarget != PdfLayerRenderTarget.None)
                    {
                        // BMC carries no properties, so it repeats the top entry, or true on an
                        // empty stack, which keeps it paired with its EMC.
                        // m_VisibleByOptionalContentGroup is not changed.
                        Boolean isVisible = m_VisibleByOptionalContentGroupStack.Count > 0 ? m_VisibleByOptionalContentGroupStack.Peek() : true;
                        m_VisibleByOptionalContentGroupStack.Push(isVisible);
                    }
                }
                else if ((int)op == 4541763)
                {
                    // EMC
                    if (m_RenderTarget != PdfLayerRenderTarget.None)
                    {
                        // EMC pops if it can and takes visibility from the new top, or true when
                        // the stack is empty. Trace: a hidden BDC gives [false]; BMC gives
                        // [false,false]; EMC gives [false]; EMC gives [] and visibility true.
                        if (m_VisibleByOptionalContentGroupStack.Count > 0)
                        {
                            m_VisibleByOptionalContentGroupStack.Pop();
                        }

                        m_VisibleByOptionalContentGroup = m_VisibleByOptionalContentGroupStack.Count > 0 ? m_VisibleByOptionalContentGroupStack.Peek() : true;
                    }
                }



                // The save branch matches either of the two codes tested. It pushes a copy of the
                // current top, taken from the pool when possible, and reports the new top to
                // m_GSApplicationHandlerMethod.
                if (op == PdfContentStreamOperatorType.q || (int)op == 29041)
                {
                    PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                    graphicsState.Push(CreateGraphicState(currentGraphicsState as PdfRenderingGraphicsState));
                    m_GSApplicationHandlerMethod(graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.Q)
                {
                    // A restore discards any clip requested by W or W* that no painting operator
                    // has applied yet.
                    m_LastClipPath = null;

                    // The bottom entry is never popped. The popped state goes into the pool for
                    // the next q, and m_QCallBack receives the state that is now on top.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                        PdfGraphicsState poppedGraphicsState = graphicsState.Pop();
                        m_ActiveGraphicsState.Push(poppedGraphicsState as PdfRenderingGraphicsState);

                        currentGraphicsState = graphicsState.Peek();
                        m_QCallBack(currentGraphicsState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // More restores than saves gives TooManyGraphicsStateRestores, handled
                        // with the same mode split as invalid operands.
                        if ((m_RenderingError == PdfRenderingErrorHandling.ThrowException) || (m_RenderingError == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                        {
                            throw new PdfInvalidPageContentException(ConfigStream.SplitClient(2416));
                        }
                        else
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.TooManyGraphicsStateRestores, ConfigStream.SplitClient(2416));
                            m_RenderingErrors.Add(renderingError);

                            if ((m_RenderingError == PdfRenderingErrorHandling.IgnorePageContentErrors) || (m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors))
                            {
                                throw new PdfInvalidPageContentException(renderingError.Message);
                            }
                        }
                    }
                }
                else if ((int)op == 26483)
                { // gs
                    // gs copies the named ExtGState resource onto the current top state.
                    PdfCosName graphicStateName = objectOperands[0] as PdfCosName;
                    this.ApplyGraphicsStateResource(graphicStateName, graphicsState.Peek());
                }
                else if ((int)op == 17235)
                { // CS
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    // Stroke colour space selection goes through AllocateReference, which the RG,
                    // K and G branches also call with device spaces.
                    this.AllocateReference(colorSpaceName);
                }
                else if ((int)op == 25459)
                { // cs
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    // Fill-side counterpart: EditToolbar, which rg, k and g also call.
                    this.EditToolbar(colorSpaceName);
                }
                else if ((int)op == 21315)
                { // SC
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    // SC copies as many operands as the current stroke space reports components,
                    // starting at index 1. With three components, operands 1, 2 and 3 become the
                    // colour.
                    Double[] colors = new Double[gaphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.StrokeColor = colors;
                }
                else if ((int)op == 5456718)
                { // SCN
                    
                    // SCN on a pattern stroke space takes the pattern name from the first object
                    // operand and keeps its string form as StrokeColorSpaceID. A missing
                    // PatternType reads as 0, which matches neither branch, so only the ID
                    // changes.
                    PdfGraphicsState gaphicsState = graphicsState.Peek();

                    if (gaphicsState.StrokeColorSpace != null)
                    {
                        if (gaphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gaphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                Int32 patternType = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
                                // Type 1 patterns go to m_PatternCallBack with true for the stroke
                                // side; with PaintType 2, operands 1 to 4 are stored first as the
                                // stroke colour. A missing PaintType reads as 1 and skips that
                                // copy. Type 2 gets a new GraphicPattern whose Shading
                                // GetGraphicShading builds from the pattern dictionary.
                                if (patternType == 1)
                                {
                                    Int32 paintType = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d);
                                    if (paintType == 2)
                                    {
                                        Double[] colors = new Double[4];
                                        Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                        gaphicsState.StrokeColor = colors;
                                    }
                                    m_PatternCallBack(pattern, gaphicsState as PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (gaphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (gaphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = GetGraphicShading(gaphicsState, pattern);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern stroke spaces copy components exactly as SC does. With
                            // no stroke space set, SCN changes nothing.
                            Double[] colors = new Double[gaphicsState.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                            gaphicsState.StrokeColor = colors;
                        }
                    }
                }
                else if ((int)op == 29539)
                { // sc
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    // Fill-side copy of SC, sized by FillColorSpace.
                    Double[] colors = new Double[gaphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.FillColor = colors;
                }
                else if ((int)op == 7562094)
                { // scn
                    // Mirror of SCN for the fill side. It writes FillColorSpaceID, FillColor and
                    // FillPattern and passes false to m_PatternCallBack.
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    if (gaphicsState.FillColorSpace != null)
                    {
                        if (gaphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gaphicsState.FillColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                Int32 patternType = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
                                if (patternType == 1)
                                {
                                    Int32 paintType = (Int32)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d);
                                    if (paintType == 2)
                                    {
                                        Double[] colors = new Double[4];
                                        Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                        gaphicsState.FillColor = colors;
                                    }
                                    m_PatternCallBack(pattern, gaphicsState as PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (gaphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (gaphicsState as PdfRenderingGraphicsState).FillPattern.Shading = GetGraphicShading(gaphicsState, pattern);
                                }
                            }
                        }
                        else
                        {
                            Double[] colors = new Double[gaphicsState.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                            gaphicsState.FillColor = colors;
                        }
                    }
                }
                else if ((int)op == 21063)
                { // RG
                    // The device space is set before the count is read, so the number of operands
                    // copied comes from whatever space AllocateReference leaves on the state; a
                    // three-component space takes operands 1 to 3.
                    AllocateReference(PdfNames.DeviceRGB);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.StrokeColor = colors;
                }
                else if ((int)op == 29287)
                { // rg
                    // Same order as RG, on the fill side through EditToolbar.
                    EditToolbar(PdfNames.DeviceRGB);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.FillColor = colors;
                }
                else if (op == PdfContentStreamOperatorType.K)
                { // K
                    // K and k follow the RG/rg pattern with DeviceCMYK; the copy length again
                    // comes from the space just set.
                    AllocateReference(PdfNames.DeviceCMYK);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.StrokeColor = colors;
                }
                else if (op == PdfContentStreamOperatorType.k)
                { //k
                    EditToolbar(PdfNames.DeviceCMYK);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.FillColor = colors;
                }
                else if (op == PdfContentStreamOperatorType.G)
                { // G
                    // G and g follow the same pattern with DeviceGray.
                    AllocateReference(PdfNames.DeviceGray);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.StrokeColor = colors;
                }
                else if (op == PdfContentStreamOperatorType.g)
                { // g
                    EditToolbar(PdfNames.DeviceGray);
                    PdfGraphicsState gaphicsState = graphicsState.Peek();
                    Double[] colors = new Double[gaphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                    gaphicsState.FillColor = colors;
                }
                else if ((int)op == 25453)
                { // cm
                    // cm builds a matrix from operands 1 to 6 and multiplies it into the top
                    // state's CTM in place. Only that stack entry changes, so a later Q undoes it.
                    PdfMatrix transformatiomMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    graphicsState.Peek().CTM.Multiply(transformatiomMatrix, false);
                }
                else if (op == PdfContentStreamOperatorType.m)
                { // m
                    // m passes its point to BatchBuildReference on the shared path; re uses the
                    // same call to start its rectangle.
                    m_CE.BatchBuildReference(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.l)
                { // l
                    m_CE.EditVector(doubleOperands[1], doubleOperands[2]);
                }
                else if ((int)op == 29285)
                { // re
                    // re adds a rectangle: BatchBuildReference at (x,y), EditVector at the other
                    // three corners, BatchBuildAction as h uses, then SplitLine at (x,y). For
                    // x=10, y=20, width 30 and height 40, the corners run (10,20), (40,20),
                    // (40,60), (10,60).
                    Double x = doubleOperands[1];
                    Double y = doubleOperands[2];
                    Double width = doubleOperands[3];
                    Double height = doubleOperands[4];

                    m_CE.BatchBuildReference(x, y);
                    m_CE.EditVector(x + width, y);
                    m_CE.EditVector(x + width, y + height);
                    m_CE.EditVector(x, y + height);
                    m_CE.BatchBuildAction();
                    m_CE.SplitLine(x, y);
                }
                else if (op == PdfContentStreamOperatorType.c)
                { // c
                    // c passes six operands to OpenView; v and y below pass four each to ViewDrive
                    // and EditDevice.
                    m_CE.OpenView(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                { // v
                    m_CE.ViewDrive(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.y)
                { // y
                    m_CE.EditDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.h)
                { // h
                    // h calls BatchBuildAction, the same call re and the closing painting
                    // operators s, b and b* make.
                    m_CE.BatchBuildAction();
                }
                else if (op == PdfContentStreamOperatorType.n)
                {  // n
                    // n paints nothing: it applies a pending clip and ends the path. EndPath's own
                    // clip check then finds the clip already cleared.
                    if (m_LastClipPath != null)
                    {
                        m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                        m_LastClipPath = null;
                    }
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.w)
                { // w
                    // w stores the width as given. j and J cast the number straight to PdfLineJoin
                    // and PdfLineCap.
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                { // j
                    graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                { // J
                    graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                { // d
                    // d stores operand 1 as the dash phase and converts the array operand with
                    // PageHelper.SplitClient into the dash pattern.
                    PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                    currentGraphicsState.DashPhase = doubleOperands[1];
                    currentGraphicsState.DashPattern = PageHelper.SplitClient((objectOperands[0] as PdfCosArray));
                }
                else if (op == PdfContentStreamOperatorType.S)
                { // S
                    // Painting comes before the clip: the stroke uses the current state, and any
                    // clip from W or W* is applied only after it, so that clip takes effect from
                    // the next drawing on.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        // Every painting call passes false as its last argument; only ET passes
                        // true, to the clip handler.
                        m_StrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    // EndPath runs even when the content is hidden, so a pending clip is still
                    // applied and the path still reaches CheckActivator.
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.s)
                { // s
                    if (m_VisibleByOptionalContentGroup)
                    {
                        // s first calls BatchBuildAction on the path, as h does, then strokes it
                        // like S.
                        m_CE.BatchBuildAction();
                        m_StrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                { // f
                    // f and F share this branch and both fill with the winding rule.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_FillMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if ((int)op == 26154)
                { // f*
                    // f* differs from f only in using PdfFillMode.Alternate.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_FillMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.b)
                { // b
                    // b calls BatchBuildAction, then fills and strokes in one handler call with
                    // the winding rule.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_CE.BatchBuildAction();
                        m_FillStrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if ((int)op == 25130)
                { // b*
                    // b* is b with PdfFillMode.Alternate.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_CE.BatchBuildAction();
                        m_FillStrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.B)
                { // B
                    // B fills and strokes without calling BatchBuildAction first.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_FillStrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if ((int)op == 16938)
                { // B*
                    // B* is B with PdfFillMode.Alternate.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        m_FillStrokeMethodHandler(m_CE, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                        if (m_LastClipPath != null)
                        {
                            m_ClipMethodHandler(m_LastClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, m_LastClipFillMode, false);
                            m_LastClipPath = null;
                        }
                    }
                    EndPath();
                }
                else if (op == PdfContentStreamOperatorType.W)
                { // W  
                    // W only records the clip. m_LastClipPath refers to the same m_CE object, so
                    // the path must stay intact until the painting operator that follows. When
                    // PointsCount is 2 and the first operator code is 0, the values at PointsStart
                    // and PointsStart+1 are added again through EditVector and the path is closed.
                    if (m_CE.PointsCount == 2)
                    {
                        if (m_CE.Operators[m_CE.OperatorsStart] == 0)
                        {
                            m_CE.EditVector(m_CE.Points[m_CE.PointsStart], m_CE.Points[m_CE.PointsStart + 1]);
                            m_CE.BatchBuildAction();
                        }
                    }

                    m_LastClipPath = m_CE;
                    m_LastClipFillMode = PdfFillMode.Winding;
                }
                else if ((int)op == 22314)
                { // W*
                    // W* returns without recording a clip when PointsCount is 2 and the first
                    // operator code is 0. Otherwise it records m_CE with the Alternate fill mode.
                    if (m_CE.PointsCount == 2)
                    {
                        if (m_CE.Operators[m_CE.OperatorsStart] == 0)
                        {
                            return;
                        }
                    }

                    m_LastClipPath = m_CE;
                    m_LastClipFillMode = PdfFillMode.Alternate;
                }
                else if ((int)op == 29544)
                { // sh
                    // sh looks up the named shading through GetGraphicShading and passes the
                    // result to m_SH_CallBack. If the resource is missing, that result is null and
                    // is passed on as it is.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        PdfCosName shadingResourceName = objectOperands[0] as PdfCosName;
                        GraphicShading graphicShading = GetGraphicShading(graphicsState.Peek(), shadingResourceName);
                        m_SH_CallBack(graphicShading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    
                }
                else if ((int)op == 17519)
                { // Do
                    // Do does nothing when hidden, so no error is recorded for hidden XObjects.
                    if (m_VisibleByOptionalContentGroup == false)
                        return;

                    PdfCosName xobjResourceName = objectOperands[0] as PdfCosName;
                    // The XObject is resolved through the content container in context; the final
                    // else below handles a null result.
                    PdfCosObject xobjResourceObject = (context as PdfContentStreamContainer).GetXObjectResource(xobjResourceName);
                    if (xobjResourceObject != null)
                    {
                        PdfCosStream xobjResourceStream = xobjResourceObject as PdfCosStream;
                        // A resource that is not a stream gives InvalidObjectType.
                        // ThrowExceptionForAnyErrors throws; every other mode records the error,
                        // and IgnoreAllErrors then also throws.
                        if (xobjResourceStream == null)
                        {
                            if (this.m_RenderingError == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            {
                                throw new PdfInvalidDataException(ConfigStream.SplitClient(2546) + xobjResourceName.Value + ConfigStream.SplitClient(2563));
                            }
                            else
                            {
                                PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.InvalidObjectType, ConfigStream.SplitClient(2546) + xobjResourceName.Value + ConfigStream.SplitClient(2563));
                                this.m_RenderingErrors.Add(pdfRenderingError);
                                if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(pdfRenderingError.Message);
                            }
                        }
                        else
                        {
                            // A stream with no data gives MissingImageData whatever its subtype.
                            // Unless that throws, processing goes on to the subtype check instead
                            // of returning.
                            if (xobjResourceStream.InternalStream == null || xobjResourceStream.InternalStream.Length == 0)
                            {
                                switch (this.m_RenderingError)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(ConfigStream.SplitClient(2610) + xobjResourceName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.MissingImageData, ConfigStream.SplitClient(2610) + xobjResourceName.Value);
                                        this.m_RenderingErrors.Add(pdfRenderingError);
                                        if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(pdfRenderingError.Message);
                                        break;
                                }
                            }
                            // A stream without a Subtype name ends the operator with no error.
                            PdfCosName subType = xobjResourceStream[PdfNames.Subtype] as PdfCosName;
                            if (subType == null)
                                return;
                            // Images are decoded with the instance's decoder context. Masks go to
                            // m_RenderImageMaskMethod with the surface flag true, other images to
                            // m_RenderImageMethod with false. A null image or a null ImageStream
                            // falls through to the MissingImageData switch.
                            if (subType.Value == ConfigStream.SplitClient(2661))
                            {
                                PdfVisualImage pdfImage = PdfImageDecoder.Decode(xobjResourceStream, true, true, false, this.m_PdfImageDecoderContext);
                                if (pdfImage != null && pdfImage.ImageStream != null)
                                {
                                    if (pdfImage.IsImageMask)
                                    {
                                        this.m_RenderImageMaskMethod(new GraphicImage(new ImageRenderingSurface(pdfImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        return;
                                    }
                                    this.m_RenderImageMethod(new GraphicImage(new ImageRenderingSurface(pdfImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                    return;
                                }
                                switch (this.m_RenderingError)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(ConfigStream.SplitClient(2674) + xobjResourceName.Value + ConfigStream.SplitClient(2709));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.MissingImageData, ConfigStream.SplitClient(2674) + xobjResourceName.Value + ConfigStream.SplitClient(2709));
                                        this.m_RenderingErrors.Add(pdfRenderingError);
                                        if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(pdfRenderingError.Message);
                                        break;
                                }
                            }
                            else
                            {
                                // Subtypes other than the form one are ignored. For a form, Parent
                                // points to the current container only while m_FormXObjectCallBack
                                // runs and is set back to null after it returns.
                                if (!(subType.Value == ConfigStream.SplitClient(2752)))
                                    return;
                                xobjResourceStream[PdfNames.Parent] = (PdfCosObject)(context as PdfContentStreamContainer).ContentStreamContainer;

                                this.m_FormXObjectCallBack(xobjResourceStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);

                                xobjResourceStream[PdfNames.Parent] = null;
                            }
                        }
                    }
                    else
                    {
                        // A name with no XObject resource gives MissingObject, with the same mode
                        // split as the non-stream case.
                        switch (this.m_RenderingError)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(ConfigStream.SplitClient(2546) + xobjResourceName.Value + ConfigStream.SplitClient(2763));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.MissingObject, ConfigStream.SplitClient(2546) + xobjResourceName.Value + ConfigStream.SplitClient(2763));
                                this.m_RenderingErrors.Add(pdfRenderingError);
                                if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(pdfRenderingError.Message);
                                break;
                        }
                    }
                }
                else if ((int)op == 16969)
                { // BI
                    // The inline image is decoded before the visibility check, so its data is
                    // processed even when the content is hidden. Drawing and errors then follow
                    // the same rules as image XObjects.
                    PdfVisualImage pdfImage = base.HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, this.m_PdfImageDecoderContext);
                    if (m_VisibleByOptionalContentGroup == false)
                        return;
                    if (pdfImage != null && pdfImage.ImageStream != null)
                    {
                        if (pdfImage.IsImageMask)
                        {
                            this.m_RenderImageMaskMethod(new GraphicImage(new ImageRenderingSurface(pdfImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            return;
                        }
                        this.m_RenderImageMethod(new GraphicImage(new ImageRenderingSurface(pdfImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        return;
                    }
                    switch (this.m_RenderingError)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(ConfigStream.SplitClient(2802));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.MissingImageData, ConfigStream.SplitClient(2802));
                            this.m_RenderingErrors.Add(pdfRenderingError);
                            if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                                throw new PdfInvalidDataException(pdfRenderingError.Message);
                            break;
                    }
                }
                else if ((int)op == 16980)
                { // BT
                    // BT increments the counter and stamps the new value on the state as
                    // ConnectAssistant, then gives Tm and ProcessBitmap new default matrices.
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    ++m_MarkedContentOptionalContentGroupLevel;
                    graphicState.ConnectAssistant = m_MarkedContentOptionalContentGroupLevel;

                    graphicState.Tm = new PdfMatrix();
                    // Tlm is set to the same object as Tm, not a copy. Td, TD, T* and the quote
                    // operators translate Tlm in place and then give Tm a new copy, so the two
                    // only share an object until the first line move.
                    graphicState.Tlm = graphicState.Tm;
                    graphicState.ProcessBitmap = new PdfMatrix();
                }
                else if ((int)op == 17748)
                { // ET
                    // If the state holds an UpdateOutline, ET passes it to the clip handler with
                    // the winding rule and last argument true, then clears it.
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    if (graphicState.UpdateOutline != null)
                    {
                        m_ClipMethodHandler(graphicState.UpdateOutline, graphicState, PdfFillMode.Winding, true);
                        graphicState.UpdateOutline = null;
                    }
                }
                else if ((int)op == 21613)
                { // Tm
                    // Tm and Tlm share the new matrix. ProcessBitmap, which DisplayGlyphIndex
                    // moves after every glyph, starts as a separate copy so those moves leave the
                    // line matrix alone.
                    PdfMatrix transformatiomMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    graphicState.Tm = transformatiomMatrix;
                    graphicState.Tlm = transformatiomMatrix;
                    graphicState.ProcessBitmap = new PdfMatrix(transformatiomMatrix);
                }
                else if ((int)op == 21618)
                { //Tr
                    // The number is cast directly to PdfTextRenderingMode.
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
                }
                else if ((int)op == 21626)
                { // Tz
                    // Stored as a fraction: 150 Tz becomes 1.5, which scales the font matrix and
                    // horizontal advances.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100d;
                }
                else if ((int)op == 21619)
                { // Ts
                    // Ts, Tc, Tw and TL store operand 1 unchanged on the top state.
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if ((int)op == 21603)
                { // Tc
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if ((int)op == 21623)
                { // Tw
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if ((int)op == 21580)
                { // TL
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if ((int)op == 21604)
                { // Td
                    // Td translates Tlm in place by operands 1 and 2, then restarts Tm and
                    // ProcessBitmap from separate copies of it.
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    graphicState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicState.Tm = new PdfMatrix(graphicState.Tlm);
                    graphicState.ProcessBitmap = new PdfMatrix(graphicState.Tlm);
                }
                else if ((int)op == 21572)
                { // TD
                    // TD also sets the leading to the negated vertical offset: 0 -14 TD stores 14,
                    // so a later T* moves by (0, -14).
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    graphicState.TextLeading = -doubleOperands[2];
                    graphicState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicState.Tm = new PdfMatrix(graphicState.Tlm);
                    graphicState.ProcessBitmap = new PdfMatrix(graphicState.Tlm);
                }
                else if ((int)op == 21546)
                { // T*
                    // T* moves by (0, -TextLeading). With a leading of 14 that is a translate of
                    // (0, -14).
                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    graphicState.Tlm.Translate(0, -graphicState.TextLeading);
                    graphicState.Tm = new PdfMatrix(graphicState.Tlm);
                    graphicState.ProcessBitmap = new PdfMatrix(graphicState.Tlm);
                }
                else if ((int)op == 21606)
                { //Tf
                    // Tf stores the font that CreateFontFromResource resolves and the size from
                    // operand 1. If no font results, the text-showing branches draw nothing
                    // because DisplayFont returns early.
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    Double fontSize = doubleOperands[1];

                    PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    graphicState.SearchDialog = CreateFontFromResource(graphicState, fontName);
                    graphicState.FontSize = fontSize;
                }
                else if ((int)op == 21610 || (int)op == 21578)
                { // Tj, TJ
                    // Tj and TJ both go to DisplayFont, which handles a string or an array of
                    // strings and adjustments.
                    if (m_VisibleByOptionalContentGroup)
                    {
                        DisplayFont(objectOperands[0]);
                    }
                }
                else if ((int)op == 39)
                { // '
                    if (m_VisibleByOptionalContentGroup)
                    {
                        // The quote operator moves to the next line as T* does, then shows the
                        // string operand.
                        PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                        //make a carriage return
                        graphicState.Tlm.Translate(0, -graphicState.TextLeading);
                        graphicState.Tm = new PdfMatrix(graphicState.Tlm);
                        graphicState.ProcessBitmap = new PdfMatrix(graphicState.Tlm);

                        DisplayFont(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                { // "
                    if (m_VisibleByOptionalContentGroup)
                    {
                        // The double-quote operator takes word spacing from operand 1 and
                        // character spacing from operand 2, then moves to the next line and shows
                        // the string as the single quote does.
                        PdfRenderingGraphicsState graphicState = graphicsState.Peek() as PdfRenderingGraphicsState;
                        //set word and character spacing
                        graphicState.WordSpacing = doubleOperands[1];
                        graphicState.CharacterSpacing = doubleOperands[2];

                        //make a carriage return
                        graphicState.Tlm.Translate(0, -graphicState.TextLeading);
                        graphicState.Tm = new PdfMatrix(graphicState.Tlm);
                        graphicState.ProcessBitmap = new PdfMatrix(graphicState.Tlm);

                        DisplayFont(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Codes outside PdfContentStreamOperatorType give InvalidPageContentToken.
                    // Both Throw modes throw at once. The others record the error, and
                    // IgnoreAllErrors and IgnorePageContentErrors then throw too.
                    string message = ConfigStream.SplitClient(2887);

                    switch (this.m_RenderingError)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        case PdfRenderingErrorHandling.ThrowException:
                            throw new PdfInvalidPageContentException(message);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError pdfRenderingError = new PdfRenderingError(m_Session, PdfRenderingErrorType.InvalidPageContentToken, message);
                            this.m_RenderingErrors.Add(pdfRenderingError);
                            if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors || this.m_RenderingError == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                throw new PdfInvalidPageContentException(message);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Nothing runs at the end of parsing; any clip still pending and any open marked content
        /// are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies an ExtGState resource onto the given state. Each key read uses the state's
        /// current value as its default, so a key the dictionary lacks leaves that setting
        /// unchanged; LC and LJ are cast through int both ways. A missing resource changes nothing
        /// and calls no callback.
        /// </summary>
        void ApplyGraphicsStateResource(PdfCosName graphicStateName, PdfGraphicsState graphicState)
        {
            PdfCosDictionary graphicsStateResourceDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(graphicStateName);
            if (graphicsStateResourceDictionary != null)
            {
                graphicState.LineWidth = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LW, graphicState.LineWidth);
                graphicState.LineCap = (PdfLineCap)(int)graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LC, (Double)(int)graphicState.LineCap);
                graphicState.LineJoin = (PdfLineJoin)(int)graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.LJ, (Double)(int)graphicState.LineJoin);
                graphicState.MiterLimit = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.ML, graphicState.MiterLimit);
                graphicState.FillAlpha = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.ca, graphicState.FillAlpha);
                graphicState.StrokeAlpha = graphicsStateResourceDictionary.GetKeyValueAsNumber(PdfNames.CA, graphicState.StrokeAlpha);

                // An SMask dictionary becomes a soft mask built at m_RenderQuality. An SMask name
                // equal to the expected string clears the mask; any other name keeps the current
                // one.
                PdfCosDictionary tSoftMask = graphicsStateResourceDictionary[PdfNames.SMask] as PdfCosDictionary;
                if (tSoftMask != null)
                {
                    (graphicState as PdfRenderingGraphicsState).ReplaceClient = GraphicSoftMask.OpenAddin(tSoftMask, m_RenderQuality);
                }
                else
                {
                    PdfCosName softMaskName = graphicsStateResourceDictionary[PdfNames.SMask] as PdfCosName;
                    if (softMaskName != null && softMaskName.Value == ConfigStream.SplitClient(2960))
                        (graphicState as PdfRenderingGraphicsState).ReplaceClient = null;
                }

                // Called whenever the resource exists, even if it has no SMask key.
                m_SoftMaskCallBack(graphicState as PdfRenderingGraphicsState);

                try
                {
                    // The default BM string applies when the key is missing, and one specific
                    // value is mapped to that default. The first character is dropped before a
                    // case-insensitive Enum.Parse. If parsing fails, the empty catch leaves
                    // BlendMode as it was and m_BlendModeCallBack is not called.
                    String blendMode = graphicsStateResourceDictionary.GetKeyValueAsString(PdfNames.BM, ConfigStream.SplitClient(2971));
                    if (blendMode == ConfigStream.SplitClient(2986))
                        blendMode = ConfigStream.SplitClient(2971);

                    graphicState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    m_BlendModeCallBack(graphicState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading by resource name and builds it with the dictionary overload; a
        /// missing resource gives null.
        /// </summary>
        GraphicShading GetGraphicShading(PdfGraphicsState graphicState, PdfCosName shadingResourceName)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingResourceName);
            return GetGraphicShading(graphicState, shadingDictionary);
        }

        /// <summary>
        /// Accepts a shading dictionary or a pattern dictionary, telling them apart by the presence
        /// of PatternType. For a pattern it reads the optional six-number Matrix and moves on to
        /// the nested Shading dictionary. A null dictionary, or a pattern with no Shading, gives
        /// null.
        /// </summary>
        GraphicShading GetGraphicShading(PdfGraphicsState graphicState, PdfCosDictionary shadingResourceDictionary)
        {
            GraphicShading graphicShading = null;
            PdfMatrix tPatternMatrix = null;
            if (shadingResourceDictionary != null)
            {
                if (shadingResourceDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray pdfArray = shadingResourceDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (pdfArray != null)
                    {
                        Double[] matrixValues = PageHelper.SplitClient(pdfArray);
                        tPatternMatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                    }
                    shadingResourceDictionary = shadingResourceDictionary[PdfNames.Shading] as PdfCosDictionary;
                }
                if (shadingResourceDictionary != null)
                    graphicShading = GraphicShading.NavigateEditor(shadingResourceDictionary, m_RenderQuality);
            }
            if (graphicShading != null)
            {
                if (tPatternMatrix != null)
                {
                    // With a pattern matrix, Matrix and CTM are the same object. Without one,
                    // Matrix is a new default matrix and CTM a copy of the state's current CTM, so
                    // later cm operators don't change the shading.
                    graphicShading.Matrix = tPatternMatrix;
                    graphicShading.CTM = tPatternMatrix;
                }
                else
                {
                    graphicShading.Matrix = new PdfMatrix();
                    graphicShading.CTM = new PdfMatrix(graphicState.CTM);
                }
            }
            return graphicShading;
        }

        /// <summary>
        /// Resolves the font for Tf. It sets graphicState.FontDictionary, then returns a font from
        /// the per-instance cache, from the shared cache, or from a new build through the
        /// BookmarkEventArgs factories. Fonts it builds are stored in both caches.
        /// </summary>
        EditorSite CreateFontFromResource(PdfGraphicsState graphicState, PdfCosName fontResourceName)
        {
            EditorSite font = null;
            // The per-instance key is a fixed prefix plus the resource name, so the same name
            // always gives the same cached font.
            String fontKey = ConfigStream.SplitClient(3093) + fontResourceName.Value;
            Int64 objectNumber = 0L;
            // A missing font resource gives MissingObject. ThrowExceptionForAnyErrors throws and
            // IgnoreAllErrors throws after recording; the other modes continue with a fallback.
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontResourceName);
            if (fontDictionary == null)
            {
                String message = ConfigStream.SplitClient(3098) + fontResourceName.Value + ConfigStream.SplitClient(3109);
                switch (this.m_RenderingError)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError pdfRenderingError = new PdfRenderingError(this.m_Session, PdfRenderingErrorType.MissingObject, message);
                        this.m_RenderingErrors.Add(pdfRenderingError);
                        if (this.m_RenderingError == PdfRenderingErrorHandling.IgnoreAllErrors)
                            throw new PdfInvalidPageContentException(message);
                        break;
                }
                // The fallback is a Type1 font dictionary with WinAnsiEncoding and a fixed base
                // font name. Its object number stays 0, so it only enters the per-instance cache.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(ConfigStream.SplitClient(3142));
            }
            else
            {
                // Only dictionaries of type PdfCosDictionaryContainer give an object number for
                // the shared cache; any other type keeps 0.
                PdfCosDictionaryContainer dictionary = fontDictionary as PdfCosDictionaryContainer;
                if (dictionary != null)
                    objectNumber = dictionary.OriginalObjectNumber;
            }
            // Set before the cache checks, so DisplayGlyphIndex's BaseFont test always reads the
            // dictionary from the latest Tf, even when the font comes from a cache.
            graphicState.FontDictionary = fontDictionary;

            if (this.m_LoadedFonts.ContainsKey(fontKey))
            {
                font = (EditorSite)this.m_LoadedFonts[fontKey];
            }
            else
            {
                // A hit in the shared cache is returned straight away, cast to EditorSite.
                if (objectNumber != 0L && this.m_ParsedTokenObjectsCache.ContainsKey(objectNumber))
                {
                    return (EditorSite)this.m_ParsedTokenObjectsCache[objectNumber];
                }
                PdfCosName subType = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
                // The Subtype name picks a factory: one name selects SplitClient, one selects
                // OpenAddin, and the rest use PrintTeltanex, including names not listed. Without a
                // Subtype, CharProcs selects OpenAddin, DescendantFonts selects SplitClient, and
                // anything else uses PrintTeltanex.
                if (subType != null)
                {
                    if (subType.Value == ConfigStream.SplitClient(3163))
                        font = BookmarkEventArgs.SplitClient(fontDictionary, this.m_FontSubstitution);
                    else if (subType.Value == ConfigStream.SplitClient(3176))
                        font = BookmarkEventArgs.PrintTeltanex(fontDictionary, this.m_FontSubstitution);
                    else if (subType.Value == ConfigStream.SplitClient(3189))
                        font = BookmarkEventArgs.PrintTeltanex(fontDictionary, this.m_FontSubstitution);
                    else if (subType.Value == ConfigStream.SplitClient(3206))
                        font = BookmarkEventArgs.PrintTeltanex(fontDictionary, this.m_FontSubstitution);
                    else if (subType.Value == ConfigStream.SplitClient(3225))
                        font = BookmarkEventArgs.OpenAddin(fontDictionary);
                    else
                        font = BookmarkEventArgs.PrintTeltanex(fontDictionary, this.m_FontSubstitution);
                }
                else if (charProcs != null)
                    font = BookmarkEventArgs.OpenAddin(fontDictionary);
                else if (descendantFonts != null)
                    font = BookmarkEventArgs.SplitClient(fontDictionary, this.m_FontSubstitution);
                else
                    font = BookmarkEventArgs.PrintTeltanex(fontDictionary, this.m_FontSubstitution);
                // A null font is not cached, so the next Tf with the same name tries again.
                if (font != null)
                {
                    this.m_LoadedFonts[fontKey] = font;
                    if (objectNumber != 0L)
                        this.m_ParsedTokenObjectsCache[objectNumber] = font;
                }
            }
            return font;
        }

        /// <summary>
        /// Shows one Tj/TJ operand. It starts a new GlyphDisplayContext list on the state, places
        /// each glyph, applies TJ adjustments, then passes the state to
        /// m_AddTextBlockCallbackMethod and calls ReduceMenu on the shared path. Without a current
        /// font it returns before creating the list.
        /// </summary>
        void DisplayFont(PdfCosObject pdfObject)
        {
            PdfRenderingGraphicsState graphicState = (graphicsState.Peek() as PdfRenderingGraphicsState);
            if (graphicState.SearchDialog == null)
                return;
            graphicState.RegisterToolbox = new List<GlyphDisplayContext>();
            if (pdfObject.Type == PdfCosObjectType.PdfCosArray)
            {
                PdfCosArray cosArray = pdfObject as PdfCosArray;
                // TJ numbers are thousandths of text space and move backwards. For example, 250 at
                // size 12 gives a shift of -250 × 12 × 0.001 = -3. Array items that are neither
                // strings nor numbers are skipped.
                for (Int32 index = 0; index < cosArray.Length; ++index)
                {
                    if (((PdfCosObject)cosArray[index]).Type == PdfCosObjectType.PdfCosString)
                        DisplayGlyph(graphicState, (PdfCosString)(PdfCosObject)cosArray[index]);
                    else if (((PdfCosObject)cosArray[index]).Type == PdfCosObjectType.PdfCosNumber)
                        MoveTextPosition(graphicState, -((PdfCosNumber)(PdfCosObject)cosArray[index]).Value * graphicState.FontSize * 0.001);
                }
            }
            else
            {
                // A non-array operand that is not a string is ignored, and the text block callback
                // does not run.
                if (pdfObject.Type != PdfCosObjectType.PdfCosString)
                    return;
                PdfCosString cosString = pdfObject as PdfCosString;
                DisplayGlyph(graphicState, cosString);
            }
            // Runs once per operator, so a TJ array gives a single text block holding all its
            // glyphs.
            m_AddTextBlockCallbackMethod(graphicState);
            m_CE.ReduceMenu();
        }

        /// <summary>
        /// Walks the string's bytes using the font's code decoder. ResolveReference returns a code
        /// and the byte count it used, DetachQueue maps that code to a glyph, and the loop advances
        /// by the bytes read.
        /// </summary>
        void DisplayGlyph(PdfRenderingGraphicsState graphicState, PdfCosString pdfString)
        {
            Byte[] bytes = pdfString.BinaryValue;
            Int32 startIndex = 0;
            Int32 bytesRead = 0;
            Int32 charCode = 0;
            Int32 segmentIndex = -1;
            while (startIndex < bytes.Length)
            {
                charCode = graphicState.SearchDialog.ExtractDockingPane.ResolveReference(bytes, startIndex, out bytesRead);
                segmentIndex = graphicState.SearchDialog.ExtractDockingPane.DetachQueue(charCode);
                // A negative result from DetachQueue means no glyph is placed, but the
                // word-spacing check below still applies.
                if (segmentIndex >= 0)
                    DisplayGlyphIndex(graphicState, segmentIndex);
                // Word spacing is added only for code 32 read as a single byte. A two-byte code
                // with value 32 gets none.
                if (charCode == 32 && bytesRead == 1)
                    MoveTextPosition(graphicState, graphicState.WordSpacing);
                startIndex += bytesRead;
            }
        }

        /// <summary>
        /// When the font's DisableTreeNode is true, the shift moves ProcessBitmap along x, scaled
        /// by HorizontalScaling: a shift of -3 at scaling 1.5 gives -4.5. Otherwise it moves along
        /// y, unscaled.
        /// </summary>
        void MoveTextPosition(PdfRenderingGraphicsState graphicState, Double shift)
        {
            if (graphicState.SearchDialog.DisableTreeNode)
            {
                graphicState.ProcessBitmap.Translate(shift * graphicState.HorizontalScaling, 0.0d);
            }
            else
            {
                graphicState.ProcessBitmap.Translate(0.0d, shift);
            }
        }

        /// <summary>
        /// Places one glyph. The glyph's position matrix is ProcessBitmap times the font matrix,
        /// and its TX/TY is saved as the glyph origin. An outline is built when the conditions
        /// below allow it, and ProcessBitmap is then moved by the glyph's advance.
        /// </summary>
        void DisplayGlyphIndex(PdfRenderingGraphicsState graphicState, Int32 glyph)
        {
            // The font matrix is [FontSize × HorizontalScaling, 0, 0, FontSize, 0, TextRise]; size
            // 12, scaling 1.5 and rise 2 give (18, 0, 0, 12, 0, 2).
            PdfMatrix tFontMi = new PdfMatrix(graphicState.FontSize * graphicState.HorizontalScaling, 0.0d, 0.0d, graphicState.FontSize, 0.0d, graphicState.TextRise);
            Int32 index1 = graphicState.SearchDialog.JoinDirectory(glyph);
            PdfMatrix strokeMatrix = null;
            GlyphDisplayContext glyphDisplayContext;
            // When DisableTreeNode is false, ProcessBitmap is saved first, then shifted by the
            // metrics that CleanAssistant puts in slots 3 and 4. The saved copy is restored after
            // the glyph so the shift does not build up.
            if (!graphicState.SearchDialog.DisableTreeNode)
            {
                strokeMatrix = new PdfMatrix(graphicState.ProcessBitmap);
                graphicState.SearchDialog.CleanAssistant(glyph, m_GlyphMetrics);
                // Slots 3 and 4 are in thousandths of the font size: 500 at size 10 gives a shift
                // of 5.
                Double num1 = m_GlyphMetrics[3] * 0.001;
                Double num2 = m_GlyphMetrics[4] * 0.001;
                Double num3 = num1 * graphicState.FontSize;
                Double num4 = num2 * graphicState.FontSize;
                graphicState.ProcessBitmap.Translate(-num3, -num4);
            }
            PdfMatrix tMatrix = new PdfMatrix(graphicState.ProcessBitmap);
            tMatrix.Multiply(tFontMi);
            
            // The first glyph of a block stores its matrix in SortDisk with translation zeroed,
            // giving the block's shared orientation and scale.
            if (graphicState.RegisterToolbox.Count == 0)
            {
                graphicState.SortDisk = new PdfMatrix(tMatrix);
                graphicState.SortDisk.TX = 0.0d;
                graphicState.SortDisk.TY = 0.0d;
            }


            glyphDisplayContext = new GlyphDisplayContext();
            glyphDisplayContext.GlyphIndex = index1;
            glyphDisplayContext.X = tMatrix.TX;
            glyphDisplayContext.Y = tMatrix.TY;
            graphicState.RegisterToolbox.Add(glyphDisplayContext);
            // DisconnectDialog fills the metrics again. Slot 2 supplies the width given to
            // AddBitmap and, in the DisableTreeNode case, the advance.
            graphicState.SearchDialog.DisconnectDialog(glyph, m_GlyphMetrics);
            Double nextProp1 = m_GlyphMetrics[2];
            GlyphDefinition tGlyphDefinition;
            // No outline is built when the font's ResolveContext equals
            // NetworkInvoker.optionsCollection. None is built either for code 32 mapped to glyph
            // index 0 when BatchBuildAction equals the expected string.
            if (graphicState.SearchDialog.BuildSymbol.FindClient.ResolveContext != NetworkInvoker.optionsCollection)
            {
                if (!(glyph == 32 && index1 == 0 && graphicState.SearchDialog.ExtractDockingPane.BatchBuildAction == ConfigStream.SplitClient(3238)))
                {
                    // For one specific BaseFont the width given to AddBitmap is zero; the advance
                    // below still uses slot 2.
                    if (graphicState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ConfigStream.SplitClient(3271))
                    {
                        nextProp1 = 0D;
                    }

                    // The shared path object m_CE is passed to AddBitmap after ReduceMenu, and the
                    // resulting definition is kept on the glyph context.
                    m_CE.ReduceMenu();
                    tGlyphDefinition = graphicState.SearchDialog.BuildSymbol.FindClient.AddBitmap(index1, graphicState.SearchDialog, nextProp1, m_CE);
                    glyphDisplayContext.VectorGlyph = tGlyphDefinition;
                }
            }
            if (graphicState.SearchDialog.DisableTreeNode)
            {
                // Horizontal advance: (width × 0.001 × size + character spacing) × scaling. Width
                // 500, size 10, spacing 1 and scaling 1 give 6.
                Double horizontalShift = (m_GlyphMetrics[2] * 0.001 * graphicState.FontSize + graphicState.CharacterSpacing) * graphicState.HorizontalScaling;
                graphicState.ProcessBitmap.Translate(horizontalShift, 0.0d);
            }
            else
            {
                // The vertical advance refills the metrics from CleanAssistant, restores
                // ProcessBitmap from the copy saved before the glyph offset, then moves along y
                // without horizontal scaling.
                graphicState.SearchDialog.CleanAssistant(glyph, m_GlyphMetrics);
                Double verticalShift = (m_GlyphMetrics[2] * 0.001 * graphicState.FontSize + graphicState.CharacterSpacing);
                graphicState.ProcessBitmap = strokeMatrix;
                graphicState.ProcessBitmap.Translate(0.0d, verticalShift);
            }
        }

        /// <summary>
        /// Decides whether a BDC properties dictionary is visible. With no settings dictionary, or
        /// a Type that matches neither expected string, the answer is true. One Type value is a
        /// single group; the other is a membership dictionary whose OCGs, given as an array or a
        /// single dictionary, are combined by its P policy.
        /// </summary>
        internal Boolean ProcessContext(PdfCosDictionary propertyResourceDictionary, PdfLayerRenderTarget renderTarget)
        {
            var isVisible = true;
            if (m_OptionalContentGroupSettings != null)
            {
                var type = propertyResourceDictionary.GetKeyValueAsString(PdfNames.Type, String.Empty);

                if (type == ConfigStream.SplitClient(3286))
                {
                    isVisible = ProcessOptionalContentDictionary(propertyResourceDictionary, renderTarget);
                }
                else if (type == ConfigStream.SplitClient(3295))
                {
                    var ocgArray = propertyResourceDictionary[PdfNames.OCGs] as PdfCosArray;

                    // A single group dictionary under OCGs is wrapped in a one-item array so the
                    // same loop handles both forms.
                    if (ocgArray == null)
                    {
                        var ocgDictionary = propertyResourceDictionary[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocgDictionary != null)
                        {
                            ocgArray = new PdfCosArray();
                            ocgArray.Add(ocgDictionary);
                        }
                    }

                    if (ocgArray != null)
                    {
                        var ocgs = new Boolean[ocgArray.Length];

                        for (var index = 0; index < ocgArray.Length; ++index)
                        {
                            ocgs[index] = ProcessOptionalContentDictionary(ocgArray[index] as PdfCosDictionary, renderTarget);
                        }

                        // A missing P gives the same string as the second policy, so the default
                        // is visible if any group is visible.
                        var policy = propertyResourceDictionary.GetKeyValueAsString(PdfNames.P, ConfigStream.SplitClient(3306));
                        // For groups {true, false} the four policies give: all visible gives
                        // false, any visible gives true, none visible gives false, and not all
                        // visible gives true. With an empty array they give true, false, true and
                        // false. An unrecognised policy leaves the result true.
                        if (policy == ConfigStream.SplitClient(3319))
                        {
                            isVisible = true;

                            for (var index = 0; index < ocgs.Length; ++index)
                            {
                                isVisible &= ocgs[index];
                            }
                        }
                        else if (policy == ConfigStream.SplitClient(3306))
                        {
                            isVisible = false;

                            for (var index = 0; index < ocgs.Length; ++index)
                            {
                                isVisible |= ocgs[index];
                            }
                        }
                        else if (policy == ConfigStream.SplitClient(3332))
                        {
                            isVisible = false;

                            for (var index = 0; index < ocgs.Length; ++index)
                            {
                                isVisible |= ocgs[index];
                            }

                            isVisible = !isVisible;
                        }
                        else if (policy == ConfigStream.SplitClient(3347))
                        {
                            isVisible = true;

                            for (var index = 0; index < ocgs.Length; ++index)
                            {
                                isVisible &= ocgs[index];
                            }

                            isVisible = !isVisible;
                        }
                    }
                }
            }

            return isVisible;
        }
        
        /// <summary>
        /// Decides whether one group is visible for the render target. The starting value comes
        /// from the custom ViewState key, Usage/View can override it, and then Print or Export
        /// overrides for those targets. State strings other than the two expected values leave the
        /// earlier result.
        /// </summary>
        Boolean ProcessOptionalContentDictionary(PdfCosDictionary optionalContentDictionary, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // A group without this key, or with any other value, starts hidden unless Usage
            // changes that.
            var isVisible = optionalContentDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, string.Empty) == ConfigStream.SplitClient(3362);
            var usageDictionary = optionalContentDictionary[PdfNames.Usage] as PdfCosDictionary;

            if (usageDictionary != null)
            {
                var viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
                if (viewDictionary != null)
                {
                    var viewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, string.Empty);

                    if (viewState == ConfigStream.SplitClient(3362))
                    {
                        isVisible = true;
                    }
                    else if (viewState == ConfigStream.SplitClient(3369))
                    {
                        isVisible = false;
                    }
                }

                // Other targets use only the view result. For Print or Export, a missing
                // sub-dictionary keeps the view result.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            var printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;

                            if (printDictionary != null)
                            {
                                var printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, string.Empty);

                                if (printState == ConfigStream.SplitClient(3362))
                                {
                                    isVisible = true;
                                }
                                else if (printState == ConfigStream.SplitClient(3369))
                                {
                                    isVisible = false;
                                }
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        {
                            var exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;

                            if (exportDictionary != null)
                            {
                                var exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, string.Empty);

                                if (exportState == ConfigStream.SplitClient(3362))
                                {
                                    isVisible = true;
                                }
                                else if (exportState == ConfigStream.SplitClient(3369))
                                {
                                    isVisible = false;
                                }
                            }
                        }
                        break;
                }
            }
            
            // Trace: a custom state marking the group hidden, View saying visible and Print saying
            // hidden gives false for Print and true for other targets.
            return isVisible;
        }
    }
}
