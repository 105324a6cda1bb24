/*
 * Interprets a PDF content stream one operator at a time and turns it into rendering calls. A
 * stack of PdfRenderingGraphicsState objects tracks saves and restores; popped states go into a
 * pool so later saves can reuse them. Path operators build into one ExtensibleGraphicPath, and a
 * clip operator only marks that path as a pending clip until the next painting or end-path
 * operator. Marked-content operators keep a visibility flag that gates painting, images, shadings,
 * XObjects and text. Fonts, patterns, shadings, XObjects and graphics-state dictionaries are
 * resolved through the content stream container, and fonts are cached by resource name and by
 * object number. All drawing and state changes are handed to the handler fields, while problems
 * are recorded in the shared error list, thrown, or both, depending on m_RenderingErrorHandling.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Rendering.RenderingSurfaces;
    internal partial class DomainEventArgs
        : PdfContentParser
    {
        /// <summary>
        /// Page index stamped on every PdfRenderingError this parser creates, so errors from
        /// several pages can share one list.
        /// </summary>
        private int m_PageIndex;
        /// <summary>
        /// Pool of PdfRenderingGraphicsState objects. RestoreGraphicsState pushes the popped state
        /// here, and CreateGraphicsState pops from it before allocating, so deep save and restore
        /// nesting reuses the same objects.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> m_GraphicsStateSaveStack;
        /// <summary>
        /// Error list supplied by the caller. Every recorded problem is appended here, including
        /// problems that are also thrown under the stricter error modes.
        /// </summary>
        private List<PdfRenderingError> m_RenderingErrors;
        private bool m_RenderOptionalContent;
        /// <summary>
        /// Passed unchanged to GraphicSoftMask.DisposeResource and GraphicShading.OrderPartition
        /// when soft masks and shadings are built.
        /// </summary>
        private int m_RenderingOptions;
        /// <summary>
        /// Only compared with null, in HideAddin: when it is null, every marked-content section
        /// counts as visible whatever its properties say.
        /// </summary>
        private PdfCosDictionary m_OptionalContent;
        /// <summary>
        /// When this is PdfLayerRenderTarget.Default, the marked-content operators leave the
        /// visibility stack alone, and IsGroupVisible returns true at once.
        /// </summary>
        private PdfLayerRenderTarget m_LayerRenderTarget;
        /// <summary>
        /// One entry per open marked-content section that was seen while a layer target was set.
        /// EndMarkedContent pops an entry and then takes the new top, or true when the stack is
        /// empty.
        /// </summary>
        private Stack<bool> m_OptionalContentStateStack;
        /// <summary>
        /// Current visibility of content. It always equals the top of m_OptionalContentStateStack,
        /// or true when that stack is empty, and every painting and text-showing branch checks it
        /// before drawing.
        /// </summary>
        private bool m_OptionalContentState;
        private string m_ParserId;
        /// <summary>
        /// Scratch buffer of 64 slots. IncreaseAction and SaveClient fill it for each glyph, and
        /// ShowGlyph reads slots 2, 3 and 4. It is reused for every glyph rather than allocated per
        /// call.
        /// </summary>
        private double[] m_GraphicsOperands;
        /// <summary>
        /// The single path that all path operators append to. The same object also becomes the
        /// pending clip and is handed to ReduceServer when glyph outlines are built.
        /// </summary>
        private ExtensibleGraphicPath m_GraphicPath;
        /// <summary>
        /// Pending clip. It is set by Clip and ClipEvenOdd to the same object as m_GraphicPath,
        /// applied after the next paint or EndPath, then set back to null by ClearPath or by
        /// RestoreGraphicsState.
        /// </summary>
        private ExtensibleGraphicPath m_ClippingPath;
        /// <summary>
        /// Fill rule that goes with m_ClippingPath. It is stored by the two clip operators and
        /// passed to m_ClipPath when the pending clip is applied.
        /// </summary>
        private PdfFillMode m_ClippingFillMode;
        /// <summary>
        /// Starts at 0, or at the ClipDepth of the state given to the second constructor. It is
        /// read and written only through FindDeployment.
        /// </summary>
        private int m_ClipDepth;
        /// <summary>
        /// Counter of BeginText operators. Each BeginText increments it and stores the new value in
        /// the state's CheckToolbar, so every text object on a page gets a distinct number.
        /// </summary>
        private int m_TextMode;
        /// <summary>
        /// Passed as is to PdfImageDecoder.Decode and HandleInlineImage for every image this parser
        /// decodes.
        /// </summary>
        protected PdfImageDecoderContext m_DecodedImageCache;
        /// <summary>
        /// Chooses between throwing, recording, or recording and then throwing for each problem
        /// found. Both constructors start it at IgnorePageContentErrors, and EditPartition can
        /// change it.
        /// </summary>
        private PdfRenderingErrorHandling m_RenderingErrorHandling;
        /// <summary>
        /// Passed to ToolbarSerializer.IncreaseView and AddMenu whenever a font is built that was
        /// not found in a cache.
        /// </summary>
        internal PdfFontSubstitution m_FontSubstitution;
        /// <summary>
        /// This field and the thirteen that follow are handlers called through Invoke with no null
        /// check, so each must be assigned before HandleOperator reaches an operator that uses it.
        /// They receive the path or image, the current PdfRenderingGraphicsState and the mode
        /// flags.
        /// </summary>
        internal MenuHelper m_StrokePath;
        internal ConditionStack m_FillPath;
        internal ConditionSet m_FillAndStrokePath;
        internal Toolbox m_ClipPath;
        internal DockingPaneInfo m_StateModified;
        internal StubSerializer m_StateRestored;
        internal ContextService m_PaintShading;
        internal PackageFactory m_AlphaChanged;
        internal MemoryAttribute m_BlendModeChanged;
        internal MemoryLayout m_PaintGraphicImage;
        internal MemoryLayout m_PaintImageMask;
        internal ProcessService m_PaintXObject;
        internal MethodToken m_TilingPatternColor;
        internal ProcessResolver m_TextShown;
        private Dictionary<string, PdfColorSpace> m_ColorSpaceCache;
        /// <summary>
        /// Per-parser cache keyed by a string prefix plus the font resource name. It holds the
        /// FunctionSerializer built for each name, so a repeated SetFontAndSize with the same name
        /// skips rebuilding.
        /// </summary>
        private Dictionary<string, object> m_GraphicsResourcesCache;
        /// <summary>
        /// Font cache keyed by the original object number of the font dictionary. It is the
        /// fontCache dictionary passed to the constructor, so every parser given the same
        /// dictionary shares the fonts built into it.
        /// </summary>
        private Dictionary<long, object> m_LastFonts;

        /// <summary>
        /// Builds a parser for a top-level content stream. Clip depth and the BeginText counter
        /// start at 0, optional content starts visible, and the pool and both caches start empty.
        /// </summary>
        internal DomainEventArgs(
           Dictionary<long, object> fontCache,
           int pageIndex,
           List<PdfRenderingError> renderingErrors,
           byte[] contentBytes,
           ExtensibleGraphicPath graphicPath,
           PdfLayerRenderTarget layerRenderTarget,
           PdfCosDictionary optionalContent,
           bool renderOptionalContent,
           int renderingOptions)
           : base(null, contentBytes)
        {
            m_ParserId = Guid.NewGuid().ToString();
            // The base class starts with one plain graphics state. It is replaced by a
            // PdfRenderingGraphicsState because the handlers below cast the stack top to that type
            // with explicit casts, which would throw InvalidCastException on any other type.
            PdfGraphicsState graphicsStateOld = this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());
            // With no path supplied, a new one is created. A supplied path is reused after
            // CloneAddin, the same call ShowText and ShowGlyph make on this path.
            if (graphicPath == null)
            {
                m_GraphicPath = new ExtensibleGraphicPath();
            }
            else
            {
                m_GraphicPath = graphicPath;
                m_GraphicPath.CloneAddin();
            }
            m_ColorSpaceCache = new Dictionary<string, PdfColorSpace>();
            m_GraphicsResourcesCache = new Dictionary<string, object>();
            m_LastFonts = fontCache;
            m_GraphicsOperands = new double[64];
            m_ClipDepth = 0;
            m_TextMode = 0;
            // Under this default, an invalid operator or an extra restore is recorded and then
            // thrown as PdfInvalidPageContentException, while resource problems in PaintXObject
            // and GetRenderingFont are only recorded.
            m_RenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            m_PageIndex = pageIndex;
            m_RenderingErrors = renderingErrors;
            m_LayerRenderTarget = layerRenderTarget;
            m_OptionalContent = optionalContent;
            m_OptionalContentStateStack = new Stack<bool>();
            // With no marked content open, content is visible.
            m_OptionalContentState = true;
            m_RenderOptionalContent = renderOptionalContent;
            m_GraphicsStateSaveStack = new Stack<PdfRenderingGraphicsState>();
            m_RenderingOptions = renderingOptions;
        }
        /// <summary>
        /// Builds a parser that continues from an existing rendering state. The top of the stack
        /// becomes a state copied from graphicsState, and clip depth and the BeginText counter
        /// carry on from that state's ClipDepth and CheckToolbar.
        /// </summary>
        internal DomainEventArgs(
                PdfRenderingGraphicsState graphicsState,
                Dictionary<long, object> fontCache,
                int pageIndex,
                List<PdfRenderingError> renderingErrors,
                byte[] contentBytes,
                ExtensibleGraphicPath graphicPath,
                PdfLayerRenderTarget layerRenderTarget,
                PdfCosDictionary optionalContent,
                bool renderOptionalContent,
                int renderingOptions)
                : base(null, graphicsState, contentBytes)
        {
            // Must be created before CreateGraphicsState is called two lines below, because that
            // method reads the pool's Count.
            m_GraphicsStateSaveStack = new Stack<PdfRenderingGraphicsState>();
            m_ParserId = Guid.NewGuid().ToString();
            // The base constructor's top state is discarded and replaced by a pooled or new
            // PdfRenderingGraphicsState filled from graphicsState. The replacement is a separate
            // object updated through UpdateFromGraphicsState, not the caller's object itself.
            this.graphicsState.Pop();
            this.graphicsState.Push(CreateGraphicsState(graphicsState));
            if (graphicPath == null)
            {
                m_GraphicPath = new ExtensibleGraphicPath();
            }
            else
            {
                m_GraphicPath = graphicPath;
                m_GraphicPath.CloneAddin();
            }
            m_ColorSpaceCache = new Dictionary<string, PdfColorSpace>();
            m_GraphicsResourcesCache = new Dictionary<string, object>();
            m_LastFonts = fontCache;
            m_GraphicsOperands = new double[64];
            m_ClipDepth = graphicsState.ClipDepth;
            // Continuing from CheckToolbar means the next BeginText gets the number after the
            // caller's last one, for example 3 when the caller's state holds 2.
            m_TextMode = graphicsState.CheckToolbar;
            m_RenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            m_PageIndex = pageIndex;
            m_RenderingErrors = renderingErrors;
            m_LayerRenderTarget = layerRenderTarget;
            m_OptionalContent = optionalContent;
            m_OptionalContentStateStack = new Stack<bool>();
            m_OptionalContentState = true;
            m_RenderOptionalContent = renderOptionalContent;
            m_RenderingOptions = renderingOptions;
        }
        /// <summary>
        /// Exposes m_ClipDepth, the value the second constructor seeds from the incoming state's
        /// ClipDepth.
        /// </summary>
        internal int FindDeployment
        {
            get { return m_ClipDepth; }
            set { m_ClipDepth = value; }
        }
        /// <summary>
        /// Exposes the BeginText counter. Setting it changes the number the next BeginText stores
        /// into CheckToolbar, which is the set value plus one.
        /// </summary>
        internal int EnableMenu
        {
            get { return m_TextMode; }
            set { m_TextMode = value; }
        }
        /// <summary>
        /// Exposes the image cache handed to both image decoding paths in HandleOperator.
        /// </summary>
        internal PdfImageDecoderContext PrintSymbol
        {
            get { return m_DecodedImageCache; }
            set { m_DecodedImageCache = value; }
        }
        /// <summary>
        /// Exposes the error mode that every error branch in this class checks.
        /// </summary>
        internal PdfRenderingErrorHandling EditPartition
        {
            get { return m_RenderingErrorHandling; }
            set { m_RenderingErrorHandling = value; }
        }

        /// <summary>
        /// Produces the state object for a new stack level. It takes a pooled object left by an
        /// earlier restore when one exists, otherwise it allocates one, and in both cases it
        /// overwrites the contents from graphicsState through UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            PdfRenderingGraphicsState result;
            if (m_GraphicsStateSaveStack.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = m_GraphicsStateSaveStack.Pop();
            }
            result.UpdateFromGraphicsState(graphicsState);
            return result;
        }
        /// <summary>
        /// Ends the current path after painting or EndPath. The pending clip is dropped, so a clip
        /// that was not applied before this call is lost, and then EditForm runs on the shared
        /// path.
        /// </summary>
        private void ClearPath()
        {
            m_ClippingPath = null;
            m_GraphicPath.EditForm();
        }
        /// <summary>
        /// Dispatches one parsed operator. Numeric operands are read from index 1 upward in
        /// doubleOperands, and names, strings and arrays come from objectOperands. Marked-content
        /// tracking runs first, then exactly one branch of the following chain handles the
        /// operator. Painting branches do nothing visible while m_OptionalContentState is false,
        /// but they still clear the path.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // A rejected operator is never executed. ThrowException and ThrowExceptionForAnyErrors
            // throw at once, without recording. Every other mode records the error, and
            // IgnoreAllErrors and IgnorePageContentErrors then throw as well, so only the two
            // AndContinue modes let parsing go on after recording.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = string.Format(VectorSite.IncreaseView(2510), op, doubleOperands[0], objectOperands.Count);
                if ((m_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowException) || (m_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    m_RenderingErrors.Add(error);
                    if ((m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors) || (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors))
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                // BeginMarkedContentDictionary combines the visibility of its properties with the
                // enclosing section's visibility and pushes the result. For example, a hidden
                // section inside a visible one gives false, and anything nested inside a hidden
                // section stays false.
                if (op == PdfContentStreamOperatorType.BeginMarkedContentDictionary)
                {
                    if (m_LayerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        bool renderOptionalContent = true;

                        // Only a tag matching the VectorSite.IncreaseView(2720) string, followed
                        // by a name operand, is checked. A properties operand given inline rather
                        // than by name, or a name with no resource, leaves the section visible.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;

                            if ((tag != null) && (tag.Value == VectorSite.IncreaseView(2720)))
                            {
                                PdfCosName propertyResource = objectOperands[1] as PdfCosName;

                                if (propertyResource != null)
                                {
                                    // The name is resolved through the container's property
                                    // resources. The null check lets a name that is missing from
                                    // the resources count as visible instead of failing.
                                    PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyResource);

                                    if (properties != null)
                                    {
                                        renderOptionalContent = HideAddin(properties, m_LayerRenderTarget);
                                    }
                                }
                            }
                        }

                        // The AND keeps an outer hidden section in force. Pushing the combined
                        // value lets EndMarkedContent restore the parent's value by peeking.
                        m_OptionalContentState = renderOptionalContent && m_OptionalContentState;
                        m_OptionalContentStateStack.Push(m_OptionalContentState);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    // BeginMarkedContent carries no properties, so it pushes a copy of the current
                    // top, or true when the stack is empty. This keeps the stack balanced for the
                    // matching EndMarkedContent without changing visibility.
                    if (m_LayerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        bool optionalContent = (m_OptionalContentStateStack.Count > 0) ? m_OptionalContentStateStack.Peek() : true;
                        m_OptionalContentStateStack.Push(optionalContent);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    // The Count check lets an unmatched EndMarkedContent pass without throwing.
                    // For example, with stack [false, false], one EndMarkedContent leaves [false]
                    // and hidden, and a second leaves an empty stack and visible.
                    if (m_LayerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        if (m_OptionalContentStateStack.Count > 0)
                        {
                            m_OptionalContentStateStack.Pop();
                        }
                        m_OptionalContentState = (m_OptionalContentStateStack.Count > 0) ? m_OptionalContentStateStack.Peek() : true;
                    }
                }
                // Save pushes a new level copied from the current top, through the pool, and then
                // tells m_StateModified about the new top, so the handler sees the state that
                // later operators will change.
                if ((op == PdfContentStreamOperatorType.SaveGraphicsState) || (op == PdfContentStreamOperatorType.SaveGraphicsState2))
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    this.graphicsState.Push(CreateGraphicsState(graphicsState as PdfRenderingGraphicsState));
                    m_StateModified.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // A clip still pending when the state is restored is dropped rather than
                    // applied to the restored state.
                    m_ClippingPath = null;

                    // The bottom state is never popped. A popped level goes back into the pool for
                    // CreateGraphicsState, and m_StateRestored receives the state that is now on
                    // top.
                    if (this.graphicsState.Count > 1)
                    {
                        PdfGraphicsState graphicsState = this.graphicsState.Peek();
                        this.graphicsState.Pop();
                        m_GraphicsStateSaveStack.Push(graphicsState as PdfRenderingGraphicsState);
                        graphicsState = this.graphicsState.Peek();
                        m_StateRestored.Invoke(graphicsState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // An extra restore follows the same throw, record, or record-then-throw
                        // rules as an invalid operator, and is recorded as
                        // TooManyGraphicsStateRestores.
                        if ((m_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowException) || (m_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                        {
                            throw new PdfInvalidPageContentException(VectorSite.IncreaseView(2727));
                        }
                        else
                        {
                            PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, VectorSite.IncreaseView(2727));
                            m_RenderingErrors.Add(error);
                            if ((m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors) || (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors))
                            {
                                throw new PdfInvalidPageContentException(error.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
                {
                    // Looks up the named graphics-state dictionary and applies its entries to the
                    // top state in place.
                    PdfCosName gsDictName = objectOperands[0] as PdfCosName;
                    ApplyGraphicsStateParameters(gsDictName, this.graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace)
                {
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    // NavigateStream handles stroking color spaces and DetachLine handles
                    // nonstroking ones. The RGB, CMYK and Gray shortcut operators below call the
                    // same two methods with the device names.
                    NavigateStream(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace)
                {
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    DetachLine(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColor)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    // The current stroking color space decides how many operands are copied. For
                    // example, with a three-component space and operands 0.2 0.4 0.6, indices 1 to
                    // 3 are copied into a new three-element array.
                    double[] doubleOperand = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.StrokeColor = doubleOperand;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorOrPattern)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    // With no stroking color space set, the operator is ignored and the stroke
                    // color does not change.
                    if (graphicsState.StrokeColorSpace != null)
                    {
                        if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // The pattern name is stored as the color space ID, and the pattern
                            // dictionary is then resolved from the container's pattern resources.
                            // A pattern missing from the resources changes nothing else.
                            graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);


                            if (patternResource != null)
                            {
                                // PatternType defaults to 0 when missing, which matches neither
                                // branch, so such a pattern is ignored. Type 1 is a PDF tiling
                                // pattern and type 2 a shading pattern.
                                int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    int paintType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    // PaintType defaults to 1. For paint type 2, the PDF uncolored
                                    // tiling pattern, four operands from index 1 are copied as the
                                    // stroke color before the pattern handler runs, whatever the
                                    // underlying space's component count.
                                    if (paintType == 2)
                                    {
                                        double[] doubleOperand = new double[4];
                                        Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                                        graphicsState.StrokeColor = doubleOperand;
                                    }

                                    // The handler gets the pattern dictionary, the state, true for
                                    // stroking, and the ancestors set, so it can draw the pattern
                                    // cell with the current color.
                                    m_TilingPatternColor.Invoke(patternResource, graphicsState as PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(graphicsState, patternResource);
                                }
                            }
                        }
                        else
                        {
                            // Any non-pattern space takes the color from its component count, just
                            // as SetStrokingColor does.
                            double[] doubleOperand = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                            graphicsState.StrokeColor = doubleOperand;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColor)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    // Same copy as the stroking case, sized by FillColorSpace.ColorComponentCount,
                    // so a four-component space copies indices 1 to 4.
                    double[] doubleOperand = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.FillColor = doubleOperand;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorOrPattern)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    // Mirrors the stroking branch for fill. The only differences are the FillColor
                    // and FillPattern targets and false passed to m_TilingPatternColor.
                    if (graphicsState.FillColorSpace != null)
                    {
                        if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            graphicsState.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (patternResource != null)
                            {
                                int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    int paintType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1);

                                    if (paintType == 2)
                                    {
                                        double[] doubleOperand = new double[4];
                                        Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                                        graphicsState.FillColor = doubleOperand;
                                    }

                                    m_TilingPatternColor.Invoke(patternResource, graphicsState as PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(graphicsState, patternResource);
                                }
                            }
                        }
                        else
                        {
                            double[] doubleOperand = new double[graphicsState.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                            graphicsState.FillColor = doubleOperand;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceRGB)
                {
                    // The color space is set first so the component count read on the next lines
                    // belongs to the device space that was just selected, for example three values
                    // for the RGB shortcut.
                    NavigateStream(PdfNames.DeviceRGB);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.StrokeColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceRGB)
                {
                    DetachLine(PdfNames.DeviceRGB);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.FillColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceCMYK)
                {
                    NavigateStream(PdfNames.DeviceCMYK);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.StrokeColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceCMYK)
                {
                    DetachLine(PdfNames.DeviceCMYK);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.FillColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorSpaceGray)
                {
                    NavigateStream(PdfNames.DeviceGray);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.StrokeColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpaceGray)
                {
                    DetachLine(PdfNames.DeviceGray);

                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    double[] doubleOperand = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, doubleOperand, 0, doubleOperand.Length);
                    graphicsState.FillColor = doubleOperand;


                }
                else if (op == PdfContentStreamOperatorType.Concatenate)
                {
                    // The six operands, from index 1 to 6, form a matrix that is multiplied into
                    // the top state's CTM in place. A later restore brings back the CTM of the
                    // outer level.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.CTM.Multiply(matrix, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo)
                {
                    // JoinMenu receives the MoveTo coordinates and starts a new subpath in the
                    // shared path.
                    m_GraphicPath.JoinMenu(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.LineTo)
                {
                    m_GraphicPath.ListView(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.AppendRectangle)
                {
                    // Appends a closed rectangle. For x=10, y=20, width=100, height=50 the corners
                    // are (10,20), (110,20), (110,70), (10,70).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    m_GraphicPath.JoinMenu(x, y);
                    m_GraphicPath.ListView(x + width, y);
                    m_GraphicPath.ListView(x + width, y + height);
                    m_GraphicPath.ListView(x, y + height);
                    // ResolveClient is the same call the ClosePath branch makes, and it closes the
                    // four-corner subpath.
                    m_GraphicPath.ResolveClient();

                    // After closing, NavigateTemplate is called with the rectangle's origin.
                    m_GraphicPath.NavigateTemplate(x, y);
                }
                else if (op == PdfContentStreamOperatorType.BezierCurve1)
                {
                    // BezierCurve1 passes all six operands. The two four-operand forms below go to
                    // OpenAssistant and ReplaceFunction.
                    m_GraphicPath.RegisterBitmap(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.BezierCurve2)
                {
                    m_GraphicPath.OpenAssistant(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.BezierCurve3)
                {
                    m_GraphicPath.ReplaceFunction(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.ClosePath)
                {
                    m_GraphicPath.ResolveClient();
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // EndPath paints nothing but still applies a pending clip. This makes the
                    // common clip-then-end-path sequence set the clip.
                    if (m_ClippingPath != null)
                    {
                        m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                        m_ClippingPath = null;
                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoin)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetLineCap)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.LineCap = (PdfLineCap)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.DashPhase = doubleOperands[1];
                    graphicsState.DashPattern = DeploymentCollection.IncreaseView(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.StrokePath)
                {
                    // While visible, the path is stroked and then any pending clip is applied. The
                    // path is stroked before it becomes the clip, so the clip does not trim the
                    // stroke of its own path.
                    if (m_OptionalContentState)
                    {
                        m_StrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    // Runs even when hidden, so the path is discarded and any pending clip is
                    // dropped without being applied.
                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
                {
                    if (m_OptionalContentState)
                    {
                        // The subpath is closed before stroking, so the closing segment is drawn.
                        m_GraphicPath.ResolveClient();
                        m_StrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if ((op == PdfContentStreamOperatorType.FillPath) || (op == PdfContentStreamOperatorType.FillPath2))
                {
                    if (m_OptionalContentState)
                    {
                        // FillPath and FillPath2 both use the nonzero rule. The pending clip is
                        // applied after the fill, as in the stroke branch.
                        m_FillPath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZero, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathEvenOdd)
                {
                    if (m_OptionalContentState)
                    {
                        // Even-odd fill. Otherwise it matches the nonzero fill branch.
                        m_FillPath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathNonZero)
                {
                    if (m_OptionalContentState)
                    {
                        // The subpath is closed and then filled and stroked in one handler call
                        // with the nonzero rule.
                        m_GraphicPath.ResolveClient();
                        m_FillAndStrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZero, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathEvenOdd)
                {
                    if (m_OptionalContentState)
                    {
                        m_GraphicPath.ResolveClient();
                        // The even-odd form of close, fill and stroke.
                        m_FillAndStrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathAndStrokeNonZero)
                {
                    if (m_OptionalContentState)
                    {
                        // Fill and stroke without closing, nonzero rule.
                        m_FillAndStrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZero, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathAndStrokeEvenOdd)
                {
                    if (m_OptionalContentState)
                    {
                        // Fill and stroke without closing, even-odd rule.
                        m_FillAndStrokePath.Invoke(m_GraphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (m_ClippingPath != null)
                        {
                            m_ClipPath.Invoke(m_ClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), m_ClippingFillMode, false);
                            m_ClippingPath = null;
                        }

                    }

                    this.ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.Clip)
                {
                    // A path with exactly one coordinate pair whose first operator code is 0 gets
                    // a line to that same point and is closed, so the clip has a closed subpath.
                    // Any other path is used as it is.
                    if (m_GraphicPath.PointsCount == 2)
                    {
                        if (m_GraphicPath.Operators[m_GraphicPath.OperatorsStart] == 0)
                        {

                            m_GraphicPath.ListView(m_GraphicPath.Points[m_GraphicPath.PointsStart], m_GraphicPath.Points[m_GraphicPath.PointsStart + 1]);
                            m_GraphicPath.ResolveClient();
                        }
                    }

                    // Only marks the shared path as the pending clip. It is applied by the next
                    // painting or EndPath branch, after that operator has drawn.
                    m_ClippingPath = m_GraphicPath;
                    m_ClippingFillMode = PdfFillMode.NonZero;
                }
                else if (op == PdfContentStreamOperatorType.ClipEvenOdd)
                {
                    // Unlike Clip, a path with one coordinate pair and operator code 0 sets no
                    // clip at all: the handler returns before anything is stored.
                    if (m_GraphicPath.PointsCount == 2)
                    {
                        if (m_GraphicPath.Operators[m_GraphicPath.OperatorsStart] == 0)
                        {
                            return;
                        }
                    }

                    m_ClippingPath = m_GraphicPath;
                    m_ClippingFillMode = PdfFillMode.EvenOdd;

                }
                else if (op == PdfContentStreamOperatorType.PaintShading)
                {
                    // The shading is resolved by name and painted with the top state only while
                    // visible. A hidden shading is not resolved at all.
                    if (m_OptionalContentState)
                    {
                        PdfCosName shadingResource = objectOperands[0] as PdfCosName;
                        GraphicShading shading = CreateShading(this.graphicsState.Peek(), shadingResource);
                        m_PaintShading.Invoke(shading, (PdfRenderingGraphicsState)this.graphicsState.Peek());
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintXObject)
                {
                    // A hidden XObject returns before its resource is even looked up, so missing
                    // or broken hidden XObjects record no errors.
                    if (!m_OptionalContentState)
                    {
                        return;
                    }

                    PdfCosName xObjectResource = objectOperands[0] as PdfCosName;
                    // The possible outcomes are: no resource (MissingObject), not a stream
                    // (InvalidObjectType), an image, a form, or any other subtype, which is
                    // skipped without a message.
                    PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectResource);

                    if (xObject != null)
                    {
                        PdfCosStream cosStream = xObject as PdfCosStream;

                        if (cosStream == null)
                        {
                            // In every XObject error switch, only ThrowExceptionForAnyErrors
                            // throws without recording. The other modes record, and only
                            // IgnoreAllErrors then throws. ThrowException and
                            // IgnorePageContentErrors therefore only record here, unlike the
                            // invalid-operator branch.
                            switch (m_RenderingErrorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    {
                                        throw new PdfInvalidDataException(VectorSite.IncreaseView(2857) + xObjectResource.Value + VectorSite.IncreaseView(2874));
                                    }

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.InvalidObjectType, VectorSite.IncreaseView(2857) + xObjectResource.Value + VectorSite.IncreaseView(2874));
                                        m_RenderingErrors.Add(error);
                                        if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }

                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // An empty or absent stream body is recorded as MissingImageData, but
                            // processing carries on to the subtype check below instead of
                            // returning.
                            if ((cosStream.InternalStream == null) || (cosStream.InternalStream.Length == 0))
                            {
                                switch (m_RenderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(VectorSite.IncreaseView(2921) + xObjectResource.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.MissingImageData, VectorSite.IncreaseView(2921) + xObjectResource.Value);
                                        m_RenderingErrors.Add(error);
                                        if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }

                                        break;
                                }
                            }

                            // Which subtype name leads to image decoding and which to form
                            // painting is decided by two VectorSite.IncreaseView strings.
                            PdfCosName subType = cosStream[PdfNames.Subtype] as PdfCosName;

                            if (subType != null)
                            {
                                if (subType.Value == VectorSite.IncreaseView(2972))
                                {
                                    // Decoded with the shared image cache. The result is painted
                                    // only when both the image and its ImageStream exist, and
                                    // IsImageMask chooses between the mask handler and the image
                                    // handler.
                                    PdfVisualImage image = PdfImageDecoder.Decode(cosStream, true, true, false, m_DecodedImageCache);

                                    if (image != null)
                                    {
                                        if (image.ImageStream != null)
                                        {
                                            if (image.IsImageMask == true)
                                            {
                                                m_PaintImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                            }
                                            else
                                            {
                                                m_PaintGraphicImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                            }

                                            // A successful paint returns here, so the error switch
                                            // below runs only when decoding produced no image or
                                            // no ImageStream.
                                            return;
                                        }
                                    }

                                    // A failed decode is recorded as MissingImageData under the
                                    // same mode rules as the other XObject errors.
                                    switch (m_RenderingErrorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException(VectorSite.IncreaseView(2985) + xObjectResource.Value + VectorSite.IncreaseView(3020));
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.MissingImageData, VectorSite.IncreaseView(2985) + xObjectResource.Value + VectorSite.IncreaseView(3020));
                                            m_RenderingErrors.Add(error);
                                            if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(error.Message);
                                            }

                                            break;
                                    }
                                }
                                else if (subType.Value == VectorSite.IncreaseView(3063))
                                {
                                    // For the duration of the m_PaintXObject call, the form
                                    // stream's Parent entry points at the current container, and
                                    // it is cleared right after.
                                    cosStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                    m_PaintXObject.Invoke(cosStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                    cosStream[PdfNames.Parent] = null;
                                }

                            }
                        }
                    }
                    else
                    {
                        // A name with no XObject resource is recorded as MissingObject, using the
                        // same mode rules as the other XObject errors.
                        switch (m_RenderingErrorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(VectorSite.IncreaseView(2857) + xObjectResource.Value + VectorSite.IncreaseView(3074));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.MissingObject, VectorSite.IncreaseView(2857) + xObjectResource.Value + VectorSite.IncreaseView(3074));
                                m_RenderingErrors.Add(error);
                                if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }

                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.InlineImage)
                {
                    // A hidden inline image is still read, so the parser moves past its data.
                    // The inline image is parsed from the content stream itself. The null
                    // argument means no separate image dictionary is supplied.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, m_DecodedImageCache);
                    // A visible inline image that decoded without an ImageStream is reported as
                    // MissingImageData. A hidden one is skipped silently, even when it failed to
                    // decode.
                    if (m_OptionalContentState)
                    {
                        if ((image != null) && (image.ImageStream != null))
                        {
                            if (image.IsImageMask == true)
                            {
                                m_PaintImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                m_PaintGraphicImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                        }
                        else
                        {
                            switch (m_RenderingErrorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(VectorSite.IncreaseView(3113));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.MissingImageData, VectorSite.IncreaseView(3113));
                                    m_RenderingErrors.Add(error);
                                    if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    // Each BeginText gets a new number from m_TextMode, and Tm, Tlm and
                    // HideFunction are reset to new default matrices.
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                    m_TextMode++;
                    graphicsState.CheckToolbar = m_TextMode;

                    graphicsState.Tm = new PdfMatrix();
                    graphicsState.Tlm = graphicsState.Tm;
                    graphicsState.HideFunction = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndText)
                {
                    // A path held in JoinToolbar is applied once through m_ClipPath with the
                    // nonzero rule and true as the last argument, then cleared, so the next text
                    // object starts without one.
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                    if (graphicsState.JoinToolbar != null)
                    {
                        m_ClipPath.Invoke(graphicsState.JoinToolbar, graphicsState, PdfFillMode.NonZero, true);
                        graphicsState.JoinToolbar = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextFontMatrix)
                {
                    // The six operands set both Tm and Tlm, and HideFunction gets a new PdfMatrix
                    // built from them. Per-glyph Translate calls on HideFunction then act on that
                    // new object.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    graphicsState.Tm = matrix;
                    graphicsState.Tlm = matrix;
                    graphicsState.HideFunction = new PdfMatrix(matrix);

                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    // The operand is truncated to an int and cast straight to
                    // PdfTextRenderingMode, with no range check.
                    graphicsState.TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    //Tz is specified in percent; apply 0.01 scale factor.
                    graphicsState.HorizontalScaling = doubleOperands[1] / 100;
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    graphicsState.TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.HideFunction = new PdfMatrix(graphicsState.Tlm);

                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetLeading)
                {
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    // The leading is stored as the negated y offset before moving. For example, 0
                    // -14 gives a leading of 14, which MoveToNextTextLine then uses.
                    graphicsState.TextLeading = -doubleOperands[2];
                    graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.HideFunction = new PdfMatrix(graphicsState.Tlm);

                }
                else if (op == PdfContentStreamOperatorType.MoveToNextTextLine)
                {
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    // Moves Tlm down by the current leading. Tm and HideFunction are then rebuilt
                    // from Tlm, so glyph advances on the previous line are discarded.
                    graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.HideFunction = new PdfMatrix(graphicsState.Tlm);

                }
                else if (op == PdfContentStreamOperatorType.SetFontAndSize)
                {
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                    // The font is resolved and stored in DisconnectDisk, which ShowText needs. The
                    // size operand is stored as is.
                    graphicsState.DisconnectDisk = GetRenderingFont(graphicsState, fontName);
                    graphicsState.FontSize = fontSize;
                }
                else if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText1))
                {
                    // Both plain show operators pass their single operand, a string or an array,
                    // to ShowText only while visible.
                    if (m_OptionalContentState)
                    {
                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.ShowAlternate)
                {
                    // Moves to the next line and then shows. While hidden, the line move is
                    // skipped as well, so later text starts from the earlier line.
                    if (m_OptionalContentState)
                    {
                        PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                        graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                        graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                        graphicsState.HideFunction = new PdfMatrix(graphicsState.Tlm);
                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.ShowText2)
                {
                    // Operand 1 sets word spacing and operand 2 character spacing before the line
                    // move and show. All three updates are skipped while hidden.
                    if (m_OptionalContentState)
                    {
                        PdfRenderingGraphicsState graphicsState = (PdfRenderingGraphicsState)this.graphicsState.Peek();
                        graphicsState.WordSpacing = doubleOperands[1];
                        graphicsState.CharacterSpacing = doubleOperands[2];
                        graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                        graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                        graphicsState.HideFunction = new PdfMatrix(graphicsState.Tlm);
                        ShowText(objectOperands[0]);
                    }

                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {

                    // Reached only for an operator value that is not a member of
                    // PdfContentStreamOperatorType. A defined operator with no branch here is
                    // ignored without an error.
                    string message = VectorSite.IncreaseView(3198);

                    // Here both ThrowException and ThrowExceptionForAnyErrors throw without
                    // recording. The Ignore modes record as InvalidPageContentToken, and
                    // IgnoreAllErrors and IgnorePageContentErrors then throw too.
                    switch (m_RenderingErrorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        case PdfRenderingErrorHandling.ThrowException:
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
                                m_RenderingErrors.Add(error);
                                if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new PdfInvalidPageContentException(message);
                                }

                                break;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Nothing to finish at the end of the stream. A clip still pending at that point is never
        /// applied.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies entries of a named graphics-state dictionary into graphicsState. A name the
        /// container cannot resolve changes nothing and calls neither handler.
        /// </summary>
        private void ApplyGraphicsStateParameters(PdfCosName gsDictName, PdfGraphicsState graphicsState)
        {
            PdfCosDictionary gsDict = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsDictName);

            if (gsDict != null)
            {
                // Each lookup falls back to the current value, so a key the dictionary lacks keeps
                // its value. For example, a dictionary with only an alpha entry leaves the line
                // width as it was.
                graphicsState.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                graphicsState.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (double)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (double)graphicsState.LineJoin);
                graphicsState.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                graphicsState.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // A soft-mask dictionary is built into CheckReference. A name equal to the
                // VectorSite.IncreaseView(3271) string clears CheckReference, and any other name,
                // or a missing entry, leaves it unchanged.
                PdfCosDictionary gsMaskDictionary = gsDict[PdfNames.SMask] as PdfCosDictionary;
                if (gsMaskDictionary != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).CheckReference = GraphicSoftMask.DisposeResource(gsMaskDictionary, m_RenderingOptions);
                }
                else
                {
                    PdfCosName gsMaskName = gsDict[PdfNames.SMask] as PdfCosName;
                    if (gsMaskName != null)
                    {
                        if (gsMaskName.Value == VectorSite.IncreaseView(3271))
                        {
                            (graphicsState as PdfRenderingGraphicsState).CheckReference = null;
                        }
                    }
                }

                // m_AlphaChanged is called for every resolved dictionary, even one without alpha
                // entries.
                m_AlphaChanged.Invoke(graphicsState as PdfRenderingGraphicsState);

                try
                {
                    // A missing blend mode entry falls back to the string from
                    // VectorSite.IncreaseView(3282), and a value equal to the 3297 string is
                    // mapped to that same fallback.
                    string blendModeName = gsDict.GetKeyValueAsString(PdfNames.BM, VectorSite.IncreaseView(3282));
                    if (blendModeName == VectorSite.IncreaseView(3297))
                    {
                        blendModeName = VectorSite.IncreaseView(3282);
                    }

                    // The first character is removed and the rest is parsed as a PdfBlendMode
                    // member, ignoring case. If parsing throws, the empty catch leaves BlendMode
                    // unchanged and m_BlendModeChanged is not called.
                    graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);

                    m_BlendModeChanged.Invoke(graphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Resolves the shading name through the container. An unknown name gives a null dictionary
        /// and therefore a null result.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosName shadingResource)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingResource);

            return CreateShading(graphicsState, shadingDictionary);
        }
        /// <summary>
        /// Accepts a shading dictionary or a pattern dictionary. Any dictionary with a PatternType
        /// key is treated as a pattern: its optional Matrix is read and its Shading entry becomes
        /// the dictionary actually built.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicsState, PdfCosDictionary shadingDictionary)
        {
            GraphicShading result = null;
            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        // The array is turned into doubles, and values 0 to 5 fill the matrix.
                        double[] values = DeploymentCollection.IncreaseView(matrixArray);
                        matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    result = GraphicShading.OrderPartition(shadingDictionary, m_RenderingOptions);
                }
            }

            // With a pattern Matrix, that matrix serves as both Matrix and CTM. Otherwise Matrix
            // is the identity and CTM is a new PdfMatrix built from the state's current CTM.
            if (result != null)
            {
                if (matrix != null)
                {
                    result.Matrix = matrix;
                    result.CTM = matrix;
                }
                else
                {
                    result.Matrix = new PdfMatrix();
                    result.CTM = new PdfMatrix(graphicsState.CTM);
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the FunctionSerializer for a font resource and sets
        /// graphicsState.FontDictionary. The resource is resolved on every call, before any cache
        /// check, so a missing font records its error each time it is selected, even when its
        /// fallback is already cached.
        /// </summary>
        private FunctionSerializer GetRenderingFont(PdfGraphicsState graphicsState, PdfCosName fontResource)
        {
            FunctionSerializer renderingFont = null;
            // Cache key for m_GraphicsResourcesCache: a fixed prefix string followed by the
            // resource name.
            string innerstr = VectorSite.IncreaseView(3337) + fontResource.Value;
            long originalObjectNumber = 0;
            PdfCosDictionary fontDictionaryOld = (context as PdfContentStreamContainer).GetFontResource(fontResource);

            // A missing font follows the usual resource-error modes: only
            // ThrowExceptionForAnyErrors throws without recording, and IgnoreAllErrors throws
            // after recording.
            if (fontDictionaryOld == null)
            {
                string message = VectorSite.IncreaseView(3342) + fontResource.Value + VectorSite.IncreaseView(3353);

                switch (m_RenderingErrorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError error = new PdfRenderingError(m_PageIndex, PdfRenderingErrorType.MissingObject, message);
                            m_RenderingErrors.Add(error);
                            if (m_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }

                            break;
                        }
                }

                // After recording, a minimal Type1 font dictionary with WinAnsiEncoding is created
                // so text can still be shown. Its BaseFont name comes from
                // VectorSite.IncreaseView(3386).
                fontDictionaryOld = new PdfCosDictionaryContainer();
                fontDictionaryOld[PdfNames.Type] = PdfNames.Font;
                fontDictionaryOld[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionaryOld[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionaryOld[PdfNames.BaseFont] = new PdfCosName(VectorSite.IncreaseView(3386));
            }
            else
            {
                // The object number is known only for a PdfCosDictionaryContainer. For any other
                // dictionary, and for the fallback, it stays 0, and the shared cache is skipped.
                PdfCosDictionaryContainer safeFontDictionaryOld = fontDictionaryOld as PdfCosDictionaryContainer;

                if (safeFontDictionaryOld != null)
                {
                    originalObjectNumber = safeFontDictionaryOld.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so ShowGlyph reads BaseFont from the dictionary of the
            // font selected now, even on a cache hit.
            graphicsState.FontDictionary = fontDictionaryOld;

            // The per-parser cache by name is checked first, then the shared cache by object
            // number. A hit in the shared cache is not copied into the per-parser cache.
            if (m_GraphicsResourcesCache.ContainsKey(innerstr) == true)
            {
                renderingFont = (FunctionSerializer)m_GraphicsResourcesCache[innerstr];
            }
            else if ((originalObjectNumber != 0) && (m_LastFonts.ContainsKey(originalObjectNumber) == true))
            {
                renderingFont = (FunctionSerializer)m_LastFonts[originalObjectNumber];
            }
            else
            {
                PdfCosName fontSubtype = fontDictionaryOld[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionaryOld[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionaryOld[PdfNames.CharProcs];

                // The Subtype name chooses the builder: the 3407 string goes to IncreaseView, the
                // 3469 string to DisposeResource, and every other subtype to AddMenu.
                if (fontSubtype != null)
                {
                    if (fontSubtype.Value == VectorSite.IncreaseView(3407))
                    {
                        renderingFont = ToolbarSerializer.IncreaseView(fontDictionaryOld, m_FontSubstitution);
                    }
                    else if (fontSubtype.Value == VectorSite.IncreaseView(3420))
                    {
                        renderingFont = ToolbarSerializer.AddMenu(fontDictionaryOld, m_FontSubstitution);
                    }
                    else if (fontSubtype.Value == VectorSite.IncreaseView(3433))
                    {
                        renderingFont = ToolbarSerializer.AddMenu(fontDictionaryOld, m_FontSubstitution);
                    }
                    else if (fontSubtype.Value == VectorSite.IncreaseView(3450))
                    {
                        renderingFont = ToolbarSerializer.AddMenu(fontDictionaryOld, m_FontSubstitution);
                    }
                    else if (fontSubtype.Value == VectorSite.IncreaseView(3469))
                    {
                        renderingFont = ToolbarSerializer.DisposeResource(fontDictionaryOld);
                    }
                    else
                    {
                        renderingFont = ToolbarSerializer.AddMenu(fontDictionaryOld, m_FontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    // With no Subtype, a dictionary with CharProcs goes to DisposeResource, one
                    // with DescendantFonts to IncreaseView, and anything else to AddMenu.
                    renderingFont = ToolbarSerializer.DisposeResource(fontDictionaryOld);
                }
                else if (descendantFonts != null)
                {
                    renderingFont = ToolbarSerializer.IncreaseView(fontDictionaryOld, m_FontSubstitution);
                }
                else
                {
                    renderingFont = ToolbarSerializer.AddMenu(fontDictionaryOld, m_FontSubstitution);
                }

                // Only a non-null font is cached, so a build that returned null is tried again the
                // next time this name is selected.
                if (renderingFont != null)
                {
                    m_GraphicsResourcesCache[innerstr] = renderingFont;
                    if (originalObjectNumber != 0)
                    {
                        m_LastFonts[originalObjectNumber] = renderingFont;
                    }
                }
            }

            return renderingFont;
        }
        /// <summary>
        /// Shows one text operand with the current font. Glyph positions are collected in a new
        /// OrderStore list, then m_TextShown receives the state, so the handler sees only this
        /// operator's glyphs.
        /// </summary>
        private void ShowText(PdfCosObject textOperand)
        {
            PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            // Text shown before any font is selected is skipped completely: there is no error, no
            // handler call and no advance.
            if (graphicsState.DisconnectDisk == null)
            {
                return;
            }

            graphicsState.OrderStore = new List<GlyphDisplayContext>();

            if (textOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = textOperand as PdfCosArray;

                // Strings are shown glyph by glyph. Numbers are kerning adjustments, and any other
                // element type is skipped.
                for (int index = 0; index < array.Length; index++)
                {
                    if (array[index].Type == PdfCosObjectType.String)
                    {
                        ShowString(graphicsState, (array[index] as PdfCosString));
                    }
                    else if (array[index].Type == PdfCosObjectType.Number)
                    {
                        // The adjustment is in thousandths of text space and is negated. For
                        // example, -250 at font size 12 gives 250 × 12 × 0.001 = 3, a move of 3
                        // along the writing direction before horizontal scaling.
                        TranslateTextMatrix(graphicsState, -(array[index] as PdfCosNumber).Value * graphicsState.FontSize * 0.001);
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString s = textOperand as PdfCosString;
                ShowString(graphicsState, s);
            }

            // The handler is called even when the operand was neither a string nor an array. In
            // that case it receives an empty OrderStore.
            m_TextShown.Invoke(graphicsState);
            m_GraphicPath.CloneAddin();
        }
        /// <summary>
        /// Walks the string's bytes one character code at a time. Each code is decoded, turned into
        /// a glyph if its width value is non-negative, and followed by word spacing when it is a
        /// single-byte space.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState graphicsState, PdfCosString s)
        {
            byte[] bytes = s.BinaryValue;
            int byteCodeIndex = 0;
            int charCode = 0;
            int charCodeLength = 0;
            int width = -1;

            while (byteCodeIndex < bytes.Length)
            {
                // AttachWindow returns the character code at byteCodeIndex and reports through
                // charCodeLength how many bytes it used. That length advances the loop, so
                // multi-byte codes are consumed whole.
                charCode = graphicsState.DisconnectDisk.DeploySelection.AttachWindow(bytes, byteCodeIndex, out charCodeLength);
                width = graphicsState.DisconnectDisk.DeploySelection.RemoveQueue(charCode);
                // RemoveQueue's result is passed on as width. A negative value shows no glyph for
                // this code, but the loop still moves past its bytes.
                if (width >= 0)
                {
                    ShowGlyph(graphicsState, width);
                }
                // Word spacing applies only to the one-byte code 32. A two-byte code with value 32
                // gets no word spacing.
                if ((charCode == 32) && (charCodeLength == 1))
                {
                    TranslateTextMatrix(graphicsState, graphicsState.WordSpacing);
                }
                byteCodeIndex += charCodeLength;
            }
        }

        /// <summary>
        /// Horizontal fonts, where DeleteDomain is true, move HideFunction along x with horizontal
        /// scaling applied. Otherwise the move is along y without scaling.
        /// </summary>
        private void TranslateTextMatrix(PdfRenderingGraphicsState graphicsState, double translation)
        {
            if (graphicsState.DisconnectDisk.DeleteDomain)
            {
                graphicsState.HideFunction.Translate(translation * graphicsState.HorizontalScaling, 0);
            }
            else
            {
                graphicsState.HideFunction.Translate(0, translation);
            }
        }

        /// <summary>
        /// Places one glyph at HideFunction, records its position and outline, then advances
        /// HideFunction by the glyph's width plus character spacing.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState graphicsState, int width)
        {
            // Scales by font size and horizontal scaling and lifts by the text rise. For example,
            // size 12, scaling 1.5 and rise 2 give the matrix (18, 0, 0, 12, 0, 2).
            PdfMatrix matrixTextMode = new PdfMatrix(graphicsState.FontSize * graphicsState.HorizontalScaling, 0, 0, graphicsState.FontSize, 0, graphicsState.TextRise);
            int glyphIndex = graphicsState.DisconnectDisk.DisposePackage(width);
            PdfMatrix matrixOld = null;

            // For vertical writing, HideFunction is saved first and then shifted by the values
            // IncreaseAction puts in slots 3 and 4, each scaled by 0.001 and the font size. For
            // example, 500 and 880 at size 10 shift it by (-5, -8.8).
            if (!graphicsState.DisconnectDisk.DeleteDomain)
            {
                matrixOld = new PdfMatrix(graphicsState.HideFunction);
                graphicsState.DisconnectDisk.IncreaseAction(width, m_GraphicsOperands);
                double w0 = m_GraphicsOperands[2] * 0.001;
                double w1 = m_GraphicsOperands[3] * 0.001;
                double vy = m_GraphicsOperands[4] * 0.001;
                double dw1 = w1 * graphicsState.FontSize;
                double ddw1 = vy * graphicsState.FontSize;
                graphicsState.HideFunction.Translate(-dw1, -ddw1);
            }

            // The glyph's matrix is HideFunction combined with the size, scaling and rise matrix.
            // Its translation gives the glyph's X and Y.
            PdfMatrix matrix = new PdfMatrix(graphicsState.HideFunction);
            matrix.Multiply(matrixTextMode);

            // For the first glyph of a show operation, ListEmulator gets that glyph's matrix with
            // its translation zeroed.
            if (graphicsState.OrderStore.Count == 0)
            {
                graphicsState.ListEmulator = new PdfMatrix(matrix);
                graphicsState.ListEmulator.TX = 0;
                graphicsState.ListEmulator.TY = 0;
            }

            GlyphDisplayContext glyphPosition = new GlyphDisplayContext();
            glyphPosition.GlyphIndex = glyphIndex;
            glyphPosition.X = matrix.TX;
            glyphPosition.Y = matrix.TY;
            graphicsState.OrderStore.Add(glyphPosition);

            // SaveClient refills the scratch buffer. Slot 2 then holds the width used both for the
            // outline and for the horizontal advance below.
            bool substitutionFont = graphicsState.DisconnectDisk.SaveClient(width, m_GraphicsOperands);

            double glyphWidth = m_GraphicsOperands[2];

            // An outline is built only when ReduceVector.ListPane differs from
            // BookmarkInfo.optionsDisposed. Otherwise the glyph keeps only its index and position.
            if (graphicsState.DisconnectDisk.LoadStore.ReduceVector.ListPane != BookmarkInfo.optionsDisposed)
            {
                // The outline is skipped for a glyph whose width value is 32, whose glyph index is
                // 0, and whose DeploySelection.ResolveClient equals the
                // VectorSite.IncreaseView(3482) string.
                bool cannotFindTrueTypeUnicodeCmap = (width == 32) && (glyphIndex == 0) && (graphicsState.DisconnectDisk.DeploySelection.ResolveClient == VectorSite.IncreaseView(3482));

                if (!cannotFindTrueTypeUnicodeCmap)
                {
                    // A font whose BaseFont equals the VectorSite.IncreaseView(3515) string gets
                    // width 0 for the outline. The advance below still uses slot 2.
                    string fontBaseName = graphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                    if (fontBaseName == VectorSite.IncreaseView(3515))
                    {
                        glyphWidth = 0;
                    }

                    // The outline is built into the shared m_GraphicPath, so CloneAddin runs on it
                    // first, as ShowText does after each show.
                    m_GraphicPath.CloneAddin();
                    GlyphDefinition renderingGlyph = graphicsState.DisconnectDisk.LoadStore.ReduceVector.ReduceServer(glyphIndex, graphicsState.DisconnectDisk, glyphWidth, m_GraphicPath);
                    glyphPosition.VectorGlyph = renderingGlyph;
                }
            }

            // Horizontal advance: for example, slot 2 = 600, size 10, character spacing 1 and
            // scaling 1 give (0.6 × 10 + 1) × 1 = 7.
            if (graphicsState.DisconnectDisk.DeleteDomain)
            {
                double dx = ((m_GraphicsOperands[2] * 0.001) * graphicsState.FontSize + graphicsState.CharacterSpacing) * graphicsState.HorizontalScaling;
                graphicsState.HideFunction.Translate(dx, 0);
            }
            else
            {
                // For vertical writing, IncreaseAction refills the buffer. HideFunction returns to
                // the matrix saved before the vertical shift and then moves along y. For example,
                // slot 2 = -1000 at size 10 with no character spacing gives -10.
                graphicsState.DisconnectDisk.IncreaseAction(width, m_GraphicsOperands);
                double w1 = m_GraphicsOperands[2] * 0.001;
                double dw1 = w1 * graphicsState.FontSize + graphicsState.CharacterSpacing;
                graphicsState.HideFunction = matrixOld;
                graphicsState.HideFunction.Translate(0, dw1);
            }
        }
        /// <summary>
        /// Decides whether an optional-content properties dictionary is visible for the given
        /// target. Dictionaries of an unrecognized type, and every dictionary when
        /// m_OptionalContent is null, count as visible.
        /// </summary>
        internal bool HideAddin(PdfCosDictionary optionalContent, PdfLayerRenderTarget layerRenderTarget)
        {
            bool isVisible = true;

            if (m_OptionalContent != null)
            {
                string type = optionalContent.GetKeyValueAsString(PdfNames.Type, "");

                // A dictionary whose Type matches the 3530 string is judged as one group.
                if (type == VectorSite.IncreaseView(3530))
                {
                    isVisible = IsGroupVisible(optionalContent, layerRenderTarget);
                }
                else if (type == VectorSite.IncreaseView(3539))
                {
                    // Otherwise the groups come from the OCGs entry. A single dictionary is
                    // wrapped in a one-element array, so both forms go through the same loop.
                    PdfCosArray visibilityGroup = optionalContent[PdfNames.OCGs] as PdfCosArray;

                    if (visibilityGroup == null)
                    {
                        PdfCosDictionary visibilityDictionary = optionalContent[PdfNames.OCGs] as PdfCosDictionary;

                        if (visibilityDictionary != null)
                        {
                            visibilityGroup = new PdfCosArray();
                            visibilityGroup.Add(visibilityDictionary);
                        }
                    }

                    if (visibilityGroup != null)
                    {
                        // Each group's visibility is computed once, and the policy below combines
                        // the results.
                        bool[] groupStates = new bool[visibilityGroup.Length];

                        for (int i = 0; i < groupStates.Length; i++)
                        {
                            groupStates[i] = IsGroupVisible(visibilityGroup[i] as PdfCosDictionary, layerRenderTarget);
                        }

                        // The policy comes from the P entry, defaulting to the 3550 string. For
                        // groups [true, false], the 3563 policy (AND) gives false, 3550 (OR) true,
                        // 3576 (NOT OR) false and 3591 (NOT AND) true. An unrecognized policy
                        // leaves the result visible.
                        string visibilityPolicy = optionalContent.GetKeyValueAsString(PdfNames.P, VectorSite.IncreaseView(3550));

                        // With an empty group list, the AND forms start from true and the OR forms
                        // from false, so the 3563 policy gives visible and the 3550 policy gives
                        // hidden.
                        if (visibilityPolicy == VectorSite.IncreaseView(3563))
                        {
                            isVisible = true;
                            for (int i = 0; i < groupStates.Length; i++)
                            {
                                isVisible = isVisible && groupStates[i];
                            }
                        }
                        else if (visibilityPolicy == VectorSite.IncreaseView(3550))
                        {
                            isVisible = false;
                            for (int i = 0; i < groupStates.Length; i++)
                            {
                                isVisible = isVisible || groupStates[i];
                            }
                        }
                        else if (visibilityPolicy == VectorSite.IncreaseView(3576))
                        {
                            isVisible = false;
                            for (int i = 0; i < groupStates.Length; i++)
                            {
                                isVisible = isVisible || groupStates[i];
                            }

                            isVisible = !isVisible;
                        }
                        else if (visibilityPolicy == VectorSite.IncreaseView(3591))
                        {
                            isVisible = true;
                            for (int i = 0; i < groupStates.Length; i++)
                            {
                                isVisible = isVisible && groupStates[i];
                            }

                            isVisible = !isVisible;
                        }
                    }
                }
            }

            return isVisible;
        }
        /// <summary>
        /// Computes one group's visibility. Later checks override earlier ones: first the custom
        /// ViewState, then Usage's View state, then, for Print or Export targets, that target's own
        /// state.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary optionalGroup, PdfLayerRenderTarget layerRenderTarget)
        {
            if (layerRenderTarget == PdfLayerRenderTarget.Default)
            {
                return true;
            }

            // The starting value is true only when the custom ViewState equals the 3606 string. A
            // missing entry starts the group as hidden.
            string viewState = optionalGroup.GetKeyValueAsString(PdfCustomNames.ViewState, "");
            bool result = viewState == VectorSite.IncreaseView(3606);

            // Without a Usage dictionary, only the custom ViewState counts.
            PdfCosDictionary usage = optionalGroup[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                if (view != null)
                {
                    // Here the 3606 string makes the group visible and the 3613 string hides it.
                    // Any other value keeps the earlier result.
                    string printState = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (printState == VectorSite.IncreaseView(3606))
                    {
                        result = true;
                    }
                    else if (printState == VectorSite.IncreaseView(3613))
                    {
                        result = false;
                    }
                }

                // Only the Print and Export targets have their own override. Any other non-Default
                // target uses only the ViewState checks.
                switch (layerRenderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (printState == VectorSite.IncreaseView(3606))
                                {
                                    result = true;
                                }
                                else if (printState == VectorSite.IncreaseView(3613))
                                {
                                    result = false;
                                }
                            }

                            break;
                        }
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;

                            if (export != null)
                            {
                                string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (exportState == VectorSite.IncreaseView(3606))
                                {
                                    result = true;
                                }
                                else if (exportState == VectorSite.IncreaseView(3613))
                                {
                                    result = false;
                                }
                            }
                        }

                        break;
                }
            }

            return result;
        }
    }
}
