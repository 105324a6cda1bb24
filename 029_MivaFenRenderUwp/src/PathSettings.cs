/*
 * Interprets a PDF content stream for rendering. The base parser passes each operator, with its
 * numeric and object operands, to HandleOperator. HandleOperator keeps a stack of
 * PdfRenderingGraphicsState objects, builds the current path in m_path, and hands drawing to the
 * handler fields through their Invoke methods. Path-painting operators draw m_path first, then
 * apply any clip recorded by a preceding clip operator, then reset the path, so path and pending
 * clip carry over between consecutive operators. Text operators move the text matrices in the top
 * state, and ShowText turns string bytes into positioned glyphs for m_textServer. Marked-content
 * operators keep a visibility stack built from optional-content groups, and painting is skipped
 * while m_visibility is false.
 */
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

namespace MivaFen.Render.Uwp
{
    internal partial class PathSettings : PdfContentParser
    {
        private int m_pageIndex;

        /// <summary>
        /// Holds graphics states popped by the restore operator so the next save can reuse them
        /// instead of allocating. A reused object is overwritten through UpdateFromGraphicsState,
        /// so a reference kept to a popped state will later change.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> m_graphicsStatePool;

        /// <summary>
        /// Shared error list supplied by the caller; every recorded rendering problem for this page
        /// is appended here, including those that are thrown afterwards.
        /// </summary>
        private List<PdfRenderingError> m_pageErrors;

        private bool m_layerMode;

        /// <summary>
        /// Passed unchanged to GraphicSoftMask.ReplaceTreeNode and GraphicShading.SplitActivity
        /// when soft masks and shadings are built.
        /// </summary>
        private int m_renderContext;

        /// <summary>
        /// Only tested for null in IsOptionalContentVisible; when it is null every optional-content
        /// group counts as visible.
        /// </summary>
        private PdfCosDictionary m_optionalContentsProperties;

        private PdfLayerRenderTarget m_layerRenderTarget;

        /// <summary>
        /// One entry per open marked-content section while m_layerRenderTarget is not All; BDC
        /// pushes the combined visibility, BMC repeats the top entry, and EMC pops.
        /// </summary>
        private Stack<bool> m_visibilityStack;

        /// <summary>
        /// Visibility of the innermost marked-content section; painting, shading, XObject and
        /// text-showing operators check it and do nothing when it is false.
        /// </summary>
        private bool m_visibility;

        private readonly string m_consumerId = Guid.NewGuid().ToString();

        /// <summary>
        /// Scratch buffer reused for every glyph; the font calls SortResource and AttachTextFile
        /// fill it, and ShowGlyph reads entries 2, 3 and 4 from it.
        /// </summary>
        private double[] m_glyphMetrics;

        /// <summary>
        /// The single path object under construction; move, line, curve and rectangle operators
        /// append to it, painting operators consume it, and ResetPath empties it for the next path.
        /// </summary>
        private ExtensibleGraphicPath m_path;

        /// <summary>
        /// Pending clip set by the clip operators; it refers to the same object as m_path and is
        /// applied by the next painting or end-path operator, or dropped by a restore.
        /// </summary>
        private ExtensibleGraphicPath m_clip;

        /// <summary>
        /// Fill rule recorded with the pending clip, Nonzero or EvenOdd depending on which clip
        /// operator set it.
        /// </summary>
        private PdfFillMode m_clipFillMode;

        /// <summary>
        /// Starts at zero for a page and is copied from the parent state when parsing nested
        /// content; it is only read and written through ClipDepth here.
        /// </summary>
        private int m_clipDepth;

        /// <summary>
        /// Counter of text objects; each begin-text operator increments it and stamps the new value
        /// on the current graphics state.
        /// </summary>
        private int m_closeReference;

        protected PdfImageDecoderContext m_imageDecoderContext;

        /// <summary>
        /// Selects whether problems are only recorded in m_pageErrors or also thrown; both
        /// constructors start with IgnorePageContentErrors, and the ErrorHandling property can
        /// replace it.
        /// </summary>
        private PdfRenderingErrorHandling m_errorHandling;

        internal PdfFontSubstitution m_fontSubstitution;

        /// <summary>
        /// The handler fields from here down receive the current path, image, pattern, shading or
        /// graphics state together with the top PdfRenderingGraphicsState when the matching
        /// operator runs; the caller must assign every handler whose operator can appear before
        /// parsing starts.
        /// </summary>
        internal SymbolSet m_strokeServer;

        internal IconStack m_fillServer;

        internal ResourceEditor m_fillStrokeServer;

        internal DockingPaneList m_clipServer;

        internal PaneSet m_saveStateServer;

        internal TemplateProvider m_restoreStateServer;

        internal TemplateList m_shadingServer;

        internal NodeStream m_transparencyServer;

        internal QueueAttribute m_blendModeServer;

        internal ConnectionOptions m_imageServer;

        internal ConnectionOptions m_stencilServer;

        internal FormSettings m_formServer;

        internal IconResolver m_tilingServer;

        internal OutlineAttribute m_textServer;

        private Dictionary<string, PdfColorSpace> m_colorSpaces;

        /// <summary>
        /// Cache of font objects keyed by "F:" plus the resource name, local to this instance.
        /// </summary>
        private Dictionary<string, object> m_fontReferences;

        /// <summary>
        /// Font cache keyed by PDF object number; the dictionary is passed in by the caller, so
        /// fonts created here are stored in it and can be found again by other code that holds the
        /// same dictionary.
        /// </summary>
        private Dictionary<long, object> m_fonts;

		/// <summary>
		/// Sets up parsing of a top-level page stream, starting from a fresh graphics state, clip
		/// depth zero and text-object counter zero.
		/// </summary>
		internal PathSettings(Dictionary<long, object> fonts, int pageIndex,
            List<PdfRenderingError> pageErrors, byte[] pageContents, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentsProperties, bool layerMode, int renderContext)
            : base((PdfContentStreamContainer) null, pageContents)
        {
            // The base class pushes its own initial state; replacing it with a
            // PdfRenderingGraphicsState is needed because later operators cast the top of the
            // stack to that type and would otherwise get null.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            m_path = new ExtensibleGraphicPath();

            m_colorSpaces = new Dictionary<string, PdfColorSpace>();
            m_fontReferences = new Dictionary<string, object>();

            m_fonts = fonts;

            m_glyphMetrics = new double[64];

            m_clipDepth = 0;

            m_closeReference = 0;

            m_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            m_pageIndex = pageIndex;
            m_pageErrors = pageErrors;
            m_layerRenderTarget = layerRenderTarget;
            m_optionalContentsProperties = optionalContentsProperties;
            m_visibilityStack = new Stack<bool>();
            m_visibility = true;
            m_layerMode = layerMode;
            m_graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
            m_renderContext = renderContext;
        }

        /// <summary>
        /// Sets up parsing of nested content that inherits its starting state, clip depth and
        /// text-object counter from parentState.
        /// </summary>
        internal PathSettings(PdfRenderingGraphicsState parentState, Dictionary<long, object> fonts, int pageIndex,
            List<PdfRenderingError> pageErrors, byte[] pageContents, PdfLayerRenderTarget layerRenderTarget,
            PdfCosDictionary optionalContentsProperties, bool layerMode, int renderContext)
            : base((PdfContentStreamContainer) null, parentState, pageContents)
        {
            // The pool must exist before RentGraphicsState runs two lines below, because that
            // method reads its Count.
            m_graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
            var old = graphicsState.Pop();
            // The base class's initial entry is replaced by a rented copy of parentState, so
            // changes made here do not alter the parent's state object.
            graphicsState.Push(RentGraphicsState(parentState));

            m_path = new ExtensibleGraphicPath();

            m_colorSpaces = new Dictionary<string, PdfColorSpace>();
            m_fontReferences = new Dictionary<string, object>();

            m_fonts = fonts;

            m_glyphMetrics = new double[64];

            // Continuing the parent's counters keeps clip depth and text-object numbering
            // consistent with the enclosing content instead of restarting at zero.
            m_clipDepth = parentState.ClipDepth;

            m_closeReference = parentState.CloseReference;

            m_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            m_pageIndex = pageIndex;
            m_pageErrors = pageErrors;
            m_layerRenderTarget = layerRenderTarget;
            m_optionalContentsProperties = optionalContentsProperties;
            m_visibilityStack = new Stack<bool>();
            m_visibility = true;
            m_layerMode = layerMode;
            m_renderContext = renderContext;
        }

        internal int ClipDepth
        {
            get { return m_clipDepth; }
            set { m_clipDepth = value; }
        }

        internal int CloseReference
        {
            get { return m_closeReference; }
            set { m_closeReference = value; }
        }

        internal PdfImageDecoderContext ImageDecoderContext
        {
            get { return m_imageDecoderContext; }
            set { m_imageDecoderContext = value; }
        }

        internal PdfRenderingErrorHandling ErrorHandling
        {
            get { return m_errorHandling; }
            set { m_errorHandling = value; }
        }


        /// <summary>
        /// Returns a state filled from source, reusing a pooled object when the pool has one and
        /// allocating a new one otherwise; the result is the object pushed by save operators and by
        /// the nested-content constructor.
        /// </summary>
        private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState oldRenderingGraphicsState;

            if (m_graphicsStatePool.Count == 0)
            {
                oldRenderingGraphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                oldRenderingGraphicsState = m_graphicsStatePool.Pop();
            }

            oldRenderingGraphicsState.UpdateFromGraphicsState(source);

            return oldRenderingGraphicsState;
        }

        /// <summary>
        /// Clears the pending clip and calls ConnectActivity on m_path. Every painting and end-path
        /// operator calls it last, so the next path starts from this point.
        /// </summary>
        private void ResetPath()
        {
            m_clip = null;
            m_path.ConnectActivity();
        }

        /// <summary>
        /// Dispatches one operator. Numeric operands are read from doubleOperands starting at index
        /// 1, and named or array operands come from objectOperands. Each recognised operator
        /// updates the top graphics state, the path or the visibility stack, or calls a handler; a
        /// defined operator with no branch here is ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string msg = $"Invalid page content. Incorrect operator definition. " +
                             $"Op: {op}; " +
                             $"Double operands: {doubleOperands[0]}; " +
                             $"Object operands: {objectOperands.Count}";

                if (m_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                    m_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(msg);
                }
                else
                {
                    // The error is added to m_pageErrors before any exception, so the caller's
                    // list holds the problem even when parsing stops.
                    var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, msg);

                    m_pageErrors.Add(error);

                    if (m_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                        m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                    else
                    {
                        return;
                    }
                }
            }
#region BeginMarked

            // Marked content with properties: only /OC followed by a property name can hide
            // content, and only when a specific layer target is chosen; with target All, nothing
            // is pushed and m_visibility stays true.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (m_layerRenderTarget != PdfLayerRenderTarget.All)
                {
                    var visible = true;

                    // Other tags, or a property operand that does not resolve to a resource, leave
                    // visible true, so the section inherits its parent's visibility.
                    if (objectOperands.Count > 1)
                    {
                        var cosName = objectOperands[0] as PdfCosName;

                        if (cosName != null && cosName.Value == "/OC")
                        {
                            var propName = objectOperands[1] as PdfCosName;

                            if (propName != null)
                            {
                                var propResource = (context as PdfContentStreamContainer).GetPropertyResource(propName);

                                if (propResource != null)
                                {
                                    visible = IsOptionalContentVisible(propResource, m_layerRenderTarget);
                                }
                            }
                        }
                    }

                    // Visibility nests: ANDing with the enclosing state means a visible group
                    // inside a hidden section stays hidden, for example true & false gives false.
                    visible &= m_visibility;
                    m_visibilityStack.Push(visible);
                    m_visibility = visible;
                }

                return;
            }

            // Marked content without properties has no visibility of its own; it repeats the top
            // entry (or true on an empty stack) so the next EMC pops a matching entry and
            // m_visibility is unchanged.
            if (op == PdfContentStreamOperatorType.BMC)
            {
                if (m_layerRenderTarget != PdfLayerRenderTarget.All)
                {
                    bool visibility = true;

                    if (m_visibilityStack.Count > 0)
                    {
                        visibility = m_visibilityStack.Peek();
                    }

                    m_visibilityStack.Push(visibility);
                }

                return;
            }

            // Closes the innermost section; an EMC with nothing open is tolerated by checking
            // Count before popping.
            if (op == PdfContentStreamOperatorType.EMC)
            {
                if (m_layerRenderTarget != PdfLayerRenderTarget.All)
                {
                    if (m_visibilityStack.Count > 0)
                    {
                        var lastVisibility = m_visibilityStack.Pop();
                    }

                    // Visibility falls back to the new innermost entry, or to true once every
                    // section is closed.
                    m_visibility = m_visibilityStack.Count > 0 ? m_visibilityStack.Peek() : true;
                }

                return;
            }
#endregion

#region BeginState
            // Saving pushes a rented copy of the current state, so later changes affect only the
            // copy until the matching restore pops it.
            if (op == PdfContentStreamOperatorType.SAVE_GRAPHICS_STATE ||
                op == PdfContentStreamOperatorType.SAVE_GRAPHICS_STATE2)
            {
                var old = graphicsState.Peek();

                // The cast is required because RentGraphicsState takes a
                // PdfRenderingGraphicsState; both constructors place that type at the bottom, and
                // every pushed state is rented, so the stack holds only that type.
                graphicsState.Push(RentGraphicsState(old as PdfRenderingGraphicsState));

                m_saveStateServer.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }

            else if (op == PdfContentStreamOperatorType.RESTORE_GRAPHICS_STATE)
            {
                // A clip recorded before the restore is discarded, so it never applies to the
                // restored state.
                m_clip = null;

                // The bottom state is never popped; an unbalanced restore goes to the error path
                // instead, and the stack keeps at least one state.
                if (graphicsState.Count > 1)
                {
                    var gs = graphicsState.Peek();

                    var old = graphicsState.Pop();

                    // The popped state goes back to the pool for the next save;
                    // m_restoreStateServer then gets the state that is current again.
                    m_graphicsStatePool.Push(gs as PdfRenderingGraphicsState);

                    gs = graphicsState.Peek();

                    m_restoreStateServer.Invoke(gs as PdfRenderingGraphicsState);
                }
                else
                {
                    if (m_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                        m_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException("Invalid page content. " +
                                                                 "Too many restore graphics state operations");
                    }
                    else
                    {
                        var error = new PdfRenderingError(m_pageIndex,
                            PdfRenderingErrorType.TooManyGraphicsStateRestores,
                            "Invalid page content. Too many restore graphics state operations");

                        m_pageErrors.Add(error);

                        if (m_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                            m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.LOAD_GRAPHICS_STATE)
            {
                // Loads an ExtGState resource by name into the current state; see
                // ApplyExtendedGraphicsState for which keys are read.
                var graphicsStateName = objectOperands[0] as PdfCosName;

                ApplyExtendedGraphicsState(graphicsStateName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.COLOR_SPACE_TYPE2)
            {
                // SearchDisk is used for the stroke color-space operator and for the device stroke
                // color operators below; CloneRegistry is its fill-side counterpart.
                var colorSpaceName = objectOperands[0] as PdfCosName;

                SearchDisk(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.COLOR_SPACE_TYPE1)
            {
                var colorSpaceName = objectOperands[0] as PdfCosName;

                CloneRegistry(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.STROKE_COLOR_PARAM_ALL)
            {
                // The number of operands copied comes from the current stroke color space. For
                // example, a three-component space copies doubleOperands[1..3] into a new array.
                var gs = graphicsState.Peek();
                var stroke = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, stroke, 0, stroke.Length);

                gs.StrokeColor = stroke;
            }

            else if (op == PdfContentStreamOperatorType.STROKE_COLOR_PARAM_PATTERN)
            {
                // If no stroke color space is set, the operator has no effect.
                var gs = graphicsState.Peek();

                if (gs.StrokeColorSpace != null)
                {
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // The pattern resource name is stored as the color-space identifier before
                        // the lookup, so it is recorded even when the resource is missing.
                        gs.StrokeColorSpaceID = objectOperands[0].ToString();

                        var pattern = (context as PdfContentStreamContainer).GetPatternResource(
                            objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            // PatternType defaults to 0 when absent, so a dictionary without the
                            // key matches neither branch and nothing else changes. Type 1 goes to
                            // m_tilingServer with true for stroking; type 2 builds a
                            // GraphicPattern whose shading comes from GetShading.
                            int type = (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);

                            if (type == 1)
                            {
                                int paintType = (int) pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d);

                                // With PaintType 2, four numbers after index 0 are copied as the
                                // stroke color before the tiling handler runs, so the handler sees
                                // the new color.
                                if (paintType == 2)
                                {
                                    double[] c = new double[4];

                                    Array.Copy(doubleOperands, 1, c, 0, c.Length);

                                    gs.StrokeColor = c;
                                }

                                m_tilingServer.Invoke(pattern, gs as PdfRenderingGraphicsState, true);
                            }
                            else if (type == 2)
                            {
                                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();

                                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gs, pattern);
                            }
                        }
                    }
                    else
                    {
                        // A non-pattern space behaves like the plain stroke color operator:
                        // component count from the space, operands from index 1.
                        double[] c = new double[gs.StrokeColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, c, 0, c.Length);

                        gs.StrokeColor = c;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.FILL_COLOR_PARAM_ALL)
            {
                // The fill color is sized by the fill color space; for example, a one-component
                // space copies only doubleOperands[1].
                var gs = graphicsState.Peek();
                var nonsrc = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, nonsrc, 0, nonsrc.Length);

                gs.FillColor = nonsrc;
            }
            else if (op == PdfContentStreamOperatorType.FILL_COLOR_PARAM_PATTERN)
            {
                // Fill counterpart of the stroke pattern branch above; the tiling handler receives
                // false to mark a fill.
                var gs = graphicsState.Peek();

                if (gs.FillColorSpace != null)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.FillColorSpaceID = objectOperands[0].ToString();

                        var pattern =
                            (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int type = (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);

                            if (type == 1)
                            {
                                int paintType = (int) pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d);

                                if (paintType == 2)
                                {
                                    double[] c = new double[4];

                                    Array.Copy(doubleOperands, 1, c, 0, c.Length);

                                    gs.FillColor = c;
                                }

                                m_tilingServer.Invoke(pattern, gs as PdfRenderingGraphicsState, false);
                            }
                            else if (type == 2)
                            {
                                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();

                                (gs as PdfRenderingGraphicsState).FillPattern.Shading =
                                    GetShading(gs, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] c = new double[gs.FillColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, c, 0, c.Length);

                        gs.FillColor = c;
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.STROKE_RGB_COLOR)
            {
                // The color space is switched to DeviceRGB before ColorComponentCount is read, so
                // the copy below uses the new space's count rather than the previous one.
                SearchDisk(PdfNames.DeviceRGB);

                var gs = graphicsState.Peek();
                var stroke = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, stroke, 0, stroke.Length);

                gs.StrokeColor = stroke;
            }
            else if (op == PdfContentStreamOperatorType.FILL_RGB_COLOR)
            {
                // Same order as the stroke RGB case: CloneRegistry sets the fill space first, and
                // the component count is then read from it.
                CloneRegistry(PdfNames.DeviceRGB);

                var gs = graphicsState.Peek();
                var nonsrc = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, nonsrc, 0, nonsrc.Length);

                gs.FillColor = nonsrc;
            }

            else if (op == PdfContentStreamOperatorType.STROKE_CMYK_COLOR)
            {
                // As with RGB, the CMYK space is set first so the component count used for the
                // copy matches the four CMYK operands.
                SearchDisk(PdfNames.DeviceCMYK);

                var gs = graphicsState.Peek();
                var stroke = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, stroke, 0, stroke.Length);

                gs.StrokeColor = stroke;
            }
            else if (op == PdfContentStreamOperatorType.FILL_CMYK_COLOR)
            {
                CloneRegistry(PdfNames.DeviceCMYK);

                var gs = graphicsState.Peek();
                var nonsrc = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, nonsrc, 0, nonsrc.Length);

                gs.FillColor = nonsrc;
            }

            else if (op == PdfContentStreamOperatorType.STROKE_GRAY_COLOR)
            {
                // The gray space is set before the copy, so one operand is taken even when the
                // previous space had more components.
                SearchDisk(PdfNames.DeviceGray);

                var gs = graphicsState.Peek();
                var stroke = new double[gs.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, stroke, 0, stroke.Length);

                gs.StrokeColor = stroke;
            }
            else if (op == PdfContentStreamOperatorType.FILL_GRAY_COLOR)
            {
                CloneRegistry(PdfNames.DeviceGray);

                var gs = graphicsState.Peek();
                var nonsrc = new double[gs.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, nonsrc, 0, nonsrc.Length);

                gs.FillColor = nonsrc;
            }

            else if (op == PdfContentStreamOperatorType.CONCAT_MATRIX)
            {
                // The six operands form the matrix, which is multiplied into the current CTM in
                // place, so the change lasts until a restore pops this state.
                var newCTM = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                    doubleOperands[5], doubleOperands[6]);

                graphicsState.Peek().CTM.Multiply(newCTM, false);
            }

            else if (op == PdfContentStreamOperatorType.MOVE_TO)
            {
                // Move-to and line-to pass their coordinates straight to m_path without
                // transforming them; the current CTM reaches the handlers with the state at
                // painting time.
                m_path.OrderNode(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.LINE_TO)
            {
                m_path.ProcessEmulator(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.RECT)
            {
                // A rectangle is built from the same calls as move, line and close. For example,
                // x=10, y=20, w=30, h=40 gives corners (10,20), (40,20), (40,60), (10,60), then a
                // close, then OrderDockingPane back at (10,20).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                m_path.OrderNode(x, y);
                m_path.ProcessEmulator(x + w, y);
                m_path.ProcessEmulator(x + w, y + h);
                m_path.ProcessEmulator(x, y + h);

                m_path.OrderStore();

                m_path.OrderDockingPane(x, y);
            }
            else if (op == PdfContentStreamOperatorType.CURVE_TO)
            {
                // Full Bézier segment with two control points and an end point, six operands in
                // all.
                m_path.NavigateRegistry(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.CURVE_TO_CP)
            {
                // The two shortened curve forms each take four operands, handled by Build and
                // SearchWindow respectively.
                m_path.Build(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CURVE_TO_CPV)
            {
                m_path.SearchWindow(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CLOSE_PATH)
            {
                m_path.OrderStore();
            }
            else if (op == PdfContentStreamOperatorType.END_PATH)
            {
                // Ends a path without painting. This is where a clip operator followed by the
                // end-path operator takes effect, and it is applied whether or not the content is
                // visible.
                if (m_clip != null)
                {
                    m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                    m_clip = null;
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.LINE_WIDTH)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.LINE_JOIN)
            {
                // The numeric operand is cast directly to the enum, so a value such as 1.0 becomes
                // member 1.
                graphicsState.Peek().LineJoin = (PdfLineJoin) doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.LINE_CAP)
            {
                graphicsState.Peek().LineCap = (PdfLineCap) doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.LINE_PATTERN)
            {
                var gs = graphicsState.Peek();

                // The phase is the numeric operand; the dash array is the first object operand,
                // converted to doubles by ToolboxSite.QuoteNode.
                gs.DashPhase = doubleOperands[1];

                gs.DashPattern = ToolboxSite.QuoteNode(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.STROKE_PATH)
            {
                // Painting happens before the pending clip is applied, so the painted path is not
                // cut by its own clip.
                if (m_visibility == true)
                {
                    m_strokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    // The clip is applied only when the content is visible. On hidden content the
                    // pending clip is dropped with the path by ResetPath.
                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CLOSE_STROKE_PATH)
            {
                if (m_visibility == true)
                {
                    // Closing and stroking: OrderStore closes the current subpath first, the same
                    // call the close-path operator uses.
                    m_path.OrderStore();

                    m_strokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FILL_PATH_NZ ||
                     op == PdfContentStreamOperatorType.FILL_PATH_NZ2)
            {
                // The NZ and NZ2 operator forms both fill with the nonzero rule; the clip step and
                // reset match the stroke case.
                if (m_visibility == true)
                {
                    m_fillServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero,
                        false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FILL_PATH_EVEN_ODD)
            {
                // Even-odd fill; apart from the fill rule passed to m_fillServer it follows the
                // nonzero fill branch.
                if (m_visibility == true)
                {
                    m_fillServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd,
                        false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CLOSE_FILL_STROKE_PATH_NZ)
            {
                // Close, fill and stroke in one handler call to m_fillStrokeServer, after
                // OrderStore closes the subpath.
                if (m_visibility == true)
                {
                    m_path.OrderStore();

                    m_fillStrokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.Nonzero, false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CLOSE_FILL_STROKE_PATH_EVEN_ODD)
            {
                if (m_visibility == true)
                {
                    m_path.OrderStore();

                    m_fillStrokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.EvenOdd, false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FILL_STROKE_PATH_NZ)
            {
                // Fill and stroke without closing first; the two fill rules differ only in the
                // PdfFillMode passed.
                if (m_visibility == true)
                {
                    m_fillStrokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.Nonzero, false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FILL_STROKE_PATH_EVEN_ODD)
            {
                if (m_visibility == true)
                {
                    m_fillStrokeServer.Invoke(m_path, graphicsState.Peek() as PdfRenderingGraphicsState,
                        PdfFillMode.EvenOdd, false);

                    if (m_clip != null)
                    {
                        m_clipServer.Invoke(m_clip, (PdfRenderingGraphicsState) graphicsState.Peek(), m_clipFillMode, false);

                        m_clip = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FILL_PATH_NZ_CLIP)
            {
                // A path with exactly two points whose operator at OperatorsStart is 0 is not
                // recorded as a clip, so any earlier pending clip remains in place.
                if (m_path.PointsCount == 2)
                {
                    if (m_path.Operators[m_path.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                // Only a reference is stored; the clip is applied by the next painting or end-path
                // operator, and ResetPath clears the reference afterwards.
                m_clip = m_path;
                m_clipFillMode = PdfFillMode.Nonzero;
            }
            else if (op == PdfContentStreamOperatorType.FILL_PATH_EVEN_ODD_CLIP)
            {
                if (m_path.PointsCount == 2)
                {
                    if (m_path.Operators[m_path.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                m_clip = m_path;
                m_clipFillMode = PdfFillMode.EvenOdd;
            }

            else if (op == PdfContentStreamOperatorType.SHADING)
            {
                // Paints a named shading with the current state. GetShading builds it with the
                // current CTM because a shading resource has no pattern Matrix.
                if (m_visibility == true)
                {
                    var shadingName = objectOperands[0] as PdfCosName;

                    var s = GetShading(graphicsState.Peek(), shadingName);

                    m_shadingServer.Invoke(s, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.X_CONTENT_CONTAINER)
            {
                // A hidden XObject is skipped entirely, so neither an image nor a form is decoded
                // or run.
                if (m_visibility == false)
                {
                    return;
                }

                var contentContainerName = objectOperands[0] as PdfCosName;

                var contentContainer = (context as PdfContentStreamContainer).GetXObjectResource(contentContainerName);

                if (contentContainer != null)
                {
                    // A resource that is not a stream is recorded as InvalidObjectType and skipped
                    // unless the error mode throws.
                    var streamContainer = contentContainer as PdfCosStream;

                    if (streamContainer == null)
                    {
                        switch (m_errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("XObject " + contentContainerName.Value +
                                                                  " is not a stream object");
                            default:
                            {
                                var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.InvalidObjectType,
                                    "XObject " + contentContainerName.Value + " is not a stream object");

                                m_pageErrors.Add(error);

                                if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }

                    // A stream with no data is recorded as MissingImageData, but the branch only
                    // breaks out of the switch, so processing continues to the subtype check and
                    // decoder.
                    if (streamContainer.InternalStream == null || streamContainer.InternalStream.Length == 0)
                    {
                        switch (m_errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Missing data for XObject " +
                                                                  contentContainerName.Value);
                            default:
                            {
                                var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.MissingImageData,
                                    "Missing data for XObject " + contentContainerName.Value);

                                m_pageErrors.Add(error);

                                if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }

                                break;
                            }
                        }
                    }

                    // Without a Subtype name the XObject is ignored silently, and no error is
                    // recorded.
                    var subType = streamContainer[PdfNames.Subtype] as PdfCosName;

                    if (subType == null)
                    {
                        return;
                    }

                    if (subType.Value == "/Image")
                    {
                        // An image mask goes to m_stencilServer and any other image to
                        // m_imageServer; each is wrapped in an ImageRenderingSurface whose flag
                        // matches IsImageMask.
                        var image = PdfImageDecoder.Decode(streamContainer, true, true, false, m_imageDecoderContext);

                        if (image != null && image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                m_stencilServer.Invoke(
                                    new GraphicImage(new ImageRenderingSurface(image, true)),
                                    graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                m_imageServer.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)),
                                    graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                        }
                        else
                        {
                            switch (m_errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("Data for XObject " + contentContainerName.Value +
                                                                      " could not be decoded");
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    var error = new PdfRenderingError(m_pageIndex,
                                        PdfRenderingErrorType.MissingImageData, "Data for XObject " +
                                                                                contentContainerName.Value +
                                                                                " could not be decoded");

                                    m_pageErrors.Add(error);

                                    if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (subType.Value == "/Form")
                    {
                        // Parent is set on the stream dictionary only for the duration of the
                        // m_formServer call and cleared afterwards, so the stream object does not
                        // keep a link to this container.
                        streamContainer[PdfNames.Parent] =
                            (context as PdfContentStreamContainer).ContentStreamContainer;
                        m_formServer.Invoke(streamContainer, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        streamContainer[PdfNames.Parent] = null;
                    }
                }
                else
                {
                    switch (m_errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("XObject " + contentContainerName.Value +
                                                              " could not be found");
                        default:
                        {
                            var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.MissingObject,
                                "XObject " + contentContainerName.Value + " could not be found");

                            m_pageErrors.Add(error);

                            if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.INLINE_IMAGE)
            {
                // HandleInlineImage runs before the visibility check, so the inline image is
                // decoded even when the content is hidden; only the drawing is skipped.
                var image = HandleInlineImage(context as PdfContentStreamContainer, null, true, m_imageDecoderContext);
                if (m_visibility == false)
                {
                    return;
                }

                if (image != null && image.ImageStream != null)
                {
                    if (image.IsImageMask)
                    {
                        m_stencilServer.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)),
                            graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        m_imageServer.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)),
                            graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else
                {
                    switch (m_errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("Data for inline image could not be decoded");
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.MissingImageData,
                                "Data for inline image could not be decoded");

                            m_pageErrors.Add(error);

                            if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }

#endregion

#region TextObjects

            else if (op == PdfContentStreamOperatorType.BEGIN_TEXT)
            {
                // Each text object gets a new number from m_closeReference, stored on the state so
                // later processing can tell text objects apart.
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                ++m_closeReference;

                gs.CloseReference = m_closeReference;

                // Tm and Tlm start as the same identity matrix instance. NavigateView is a
                // separate matrix that ShowGlyph and AdvanceText move as glyphs are shown.
                gs.Tm = new PdfMatrix();
                gs.Tlm = gs.Tm;
                gs.NavigateView = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.END_TEXT)
            {
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // If SearchAction was set during the text object, it is applied once here through
                // m_clipServer with the nonzero rule and true, then cleared.
                if (gs.SearchAction != null)
                {
                    m_clipServer.Invoke(gs.SearchAction, gs, PdfFillMode.Nonzero, true);

                    gs.SearchAction = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.TEXT_MATRIX)
            {
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // Tm and Tlm share the new matrix, while NavigateView gets its own copy so glyph
                // advances do not move the line matrix.
                gs.Tm = matrix;
                gs.Tlm = matrix;
                gs.NavigateView = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.TEXT_RENDERING_MODE)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode) doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TEXT_HORIZONTAL_SCALING)
            {
                // The operand is a percentage; 100 becomes 1.0 and 50 becomes 0.5, which ShowGlyph
                // and AdvanceText multiply into horizontal distances.
                graphicsState.Peek().HorizontalScaling = ((doubleOperands[1] / 100));
            }
            else if (op == PdfContentStreamOperatorType.TEXT_RISE)
            {
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TEXT_CHAR_SPACING)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TEXT_WORD_SPACING)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TEXT_LEADING)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.MOVE_TO_V)
            {
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // Moves the line start by (tx, ty) in text space. Tm and NavigateView get fresh
                // copies of Tlm, which discards any advance made by earlier glyphs on the line.
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.NavigateView = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.POSITION_NEXT_LINE)
            {
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // This form also sets leading to minus ty; for example, ty = -14 gives TextLeading
                // 14, which later next-line operators use.
                gs.TextLeading = -doubleOperands[2];

                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.NavigateView = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.NEXT_TEXT_LINE)
            {
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // Moves down by the leading; with TextLeading 14 the line start moves by (0, -14).
                gs.Tlm.Translate(0, -gs.TextLeading);

                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.NavigateView = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.FONT)
            {
                PdfCosName textFontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];
                PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                // The font object is resolved or created by GetFontDefinition and may be null, in
                // which case ShowText later does nothing.
                gs.ConnectDatabase = GetFontDefinition(gs, textFontName);
                gs.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.TEXT_ARRAY ||
                     op == PdfContentStreamOperatorType.TEXT_STRING)
            {
                // Array and string show operators both go through ShowText, which handles the two
                // operand shapes.
                if (m_visibility == true)
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.NEXT_TEXT_SHOW)
            {
                if (m_visibility == true)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // Moves to the next line exactly as the next-line operator does, then shows
                    // the string.
                    gs.Tlm.Translate(0, -gs.TextLeading);

                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.NavigateView = new PdfMatrix(gs.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.TEXT_SPACING_NEXT_TEXT_LINE)
            {
                if (m_visibility == true)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

                    // The first numeric operand becomes word spacing and the second becomes
                    // character spacing; both are set before the move and the show, so they apply
                    // to this string.
                    gs.WordSpacing = doubleOperands[1];
                    gs.CharacterSpacing = doubleOperands[2];

                    gs.Tlm.Translate(0, -gs.TextLeading);

                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.NavigateView = new PdfMatrix(gs.Tlm);

                    ShowText(objectOperands[0]);
                }
            }

#endregion
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Reached only for a value outside the PdfContentStreamOperatorType enum; defined
                // operators without a branch above do not get here.
                string msg = "Invalid token in page content stream";

                switch (m_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    {
                        throw new PdfInvalidPageContentException(msg);
                    }
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    {
                        var error = new PdfRenderingError(m_pageIndex,
                            PdfRenderingErrorType.InvalidPageContentToken, msg);

                        // The error is added to the list before any exception, so the caller sees
                        // it in m_pageErrors either way.
                        m_pageErrors.Add(error);

                        if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                            m_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(msg);
                        }
                        else
                        {
                            return;
                        }
                    }
                    default:
                    {
                        break;
                    }
                }
            }
        }

        public override void HandleEndParsing()
        {
        }

        #region Graphics state

        /// <summary>
        /// Copies the keys of a named ExtGState resource into gs. Each numeric key falls back to
        /// the current value, so absent keys leave the state unchanged; an unknown resource name
        /// does nothing.
        /// </summary>
        private void ApplyExtendedGraphicsState(PdfCosName graphicsStateName, PdfGraphicsState gs)
        {
            var graphicsStateResource = (context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsStateName);

            if (graphicsStateResource != null)
            {
                gs.LineWidth = graphicsStateResource.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
                // Line cap and join are read as doubles and truncated through int before the enum
                // cast, so 1.0 becomes member 1.
                gs.LineCap = (PdfLineCap) (int)
                    graphicsStateResource.GetKeyValueAsNumber(PdfNames.LC, (double) gs.LineCap);
                gs.LineJoin = (PdfLineJoin) (int)
                    graphicsStateResource.GetKeyValueAsNumber(PdfNames.LJ, (double) gs.LineJoin);
                gs.MiterLimit = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);

                gs.FillAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                gs.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

                // A soft-mask dictionary builds a new CleanPlugin, and the name /None clears it;
                // any other value leaves the current soft mask in place.
                if (graphicsStateResource[PdfNames.SMask] is PdfCosDictionary softMaskDictionary)
                {
                    (gs as PdfRenderingGraphicsState).CleanPlugin = GraphicSoftMask.ReplaceTreeNode(softMaskDictionary, m_renderContext);
                }
                else
                {
                    var softMaskName = graphicsStateResource[PdfNames.SMask] as PdfCosName;

                    if (softMaskName != null)
                    {
                        if (softMaskName.Value == "/None")
                        {
                            (gs as PdfRenderingGraphicsState).CleanPlugin = null;
                        }
                    }
                }

                // m_transparencyServer runs after alpha and soft mask are set, so it sees the
                // values from this resource.
                m_transparencyServer.Invoke(gs as PdfRenderingGraphicsState);

                try
                {
                    // A missing BM defaults to /Normal, and /Compatible is treated as /Normal as
                    // well.
                    string bm = graphicsStateResource.GetKeyValueAsString(PdfNames.BM, "/Normal");

                    if (bm == "/Compatible")
                    {
                        bm = "/Normal";
                    }

                    // Substring(1) removes the leading slash and parsing ignores case, so
                    // "/Multiply" becomes PdfBlendMode.Multiply. If the lookup or parse throws,
                    // the catch leaves BlendMode unchanged and m_blendModeServer is not called.
                    gs.BlendMode = (PdfBlendMode) Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);

                    m_blendModeServer.Invoke(gs as PdfRenderingGraphicsState);
                }
                catch
                {
                }

            }

        }


        #endregion

        #region Shading

        /// <summary>
        /// Looks up the shading by resource name and builds it with the dictionary overload below;
        /// an unknown name gives null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState gs, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return GetShading(gs, shadingDictionary);
        }


        /// <summary>
        /// Accepts a shading dictionary or a shading pattern. For a pattern, the Matrix entry is
        /// read and its Shading entry is used, so a pattern without a Shading dictionary returns
        /// null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState gs, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;

            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null) //object is a pattern
                {
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        // The first six numbers of the array form the matrix in array order.
                        double[] matrixArrayValue = ToolboxSite.QuoteNode(matrixArray);

                        matrix = new PdfMatrix(matrixArrayValue[0], matrixArrayValue[1], matrixArrayValue[2],
                            matrixArrayValue[3], matrixArrayValue[4], matrixArrayValue[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    shading = GraphicShading.SplitActivity(shadingDictionary, m_renderContext);
                }
            }

            if (shading != null)
            {
                // With a pattern Matrix, both Matrix and CTM are set to that one matrix instance.
                // Otherwise Matrix is identity and CTM is a copy of the current CTM, so later
                // changes to gs.CTM do not move the shading.
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(gs.CTM);
                }
            }

            return shading;
        }


        #endregion

        #region Font

        /// <summary>
        /// Returns the font object for a font resource name, building it on first use and caching
        /// it by name and by object number. If the resource is missing, an error is recorded and a
        /// Helvetica Type1 dictionary with WinAnsiEncoding is used, unless the error mode throws.
        /// </summary>
        private XmlFileTree GetFontDefinition(PdfGraphicsState gs, PdfCosName fontName)
        {
            XmlFileTree d = null;

            // The "F:" prefix forms the key for m_fontReferences; for example, /F1 is cached as
            // "F:/F1".
            string fontKey = "F:" + fontName.Value;

            long fontObjectNumber = 0;

            PdfCosDictionary dict = (context as PdfContentStreamContainer).GetFontResource(fontName);

            if (dict == null)
            {
                string msg = "Font " + fontName.Value + " cannot be found";

                switch (m_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(msg);
                    default:
                        {
                            var error = new PdfRenderingError(m_pageIndex, PdfRenderingErrorType.MissingObject, msg);

                            m_pageErrors.Add(error);

                            if (m_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(msg);
                            }

                            break;
                        }
                }

                // The replacement dictionary has no object number, so fontObjectNumber stays 0 and
                // the result is cached only under the resource name.
                dict = new PdfCosDictionaryContainer();

                dict[PdfNames.Type] = PdfNames.Font;
                dict[PdfNames.Subtype] = PdfNames.Type1;
                dict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                dict[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
            }
            else
            {
                PdfCosDictionaryContainer container = dict as PdfCosDictionaryContainer;

                if (container != null)
                {
                    // The object number links the same font used under different names or by other
                    // streams through the shared m_fonts dictionary.
                    fontObjectNumber = container.OriginalObjectNumber;
                }
            }

            // FontDictionary is set before the cache lookup, so it always reflects the dictionary
            // for this call even when a cached font is returned.
            gs.FontDictionary = dict;

            // The name cache is checked before the object-number cache; a hit in either skips
            // creation.
            if (m_fontReferences.ContainsKey(fontKey))
            {
                d = (XmlFileTree) m_fontReferences[fontKey];
            }
            else if (fontObjectNumber != 0 && m_fonts.ContainsKey(fontObjectNumber))
            {
                d = (XmlFileTree) m_fonts[fontObjectNumber];
            }
            else
            {
                // The Subtype chooses the builder: /Type0 goes to QuoteNode, /Type3 to
                // ReplaceTreeNode, and every other subtype to ExitDatabase. Without a Subtype,
                // CharProcs selects ReplaceTreeNode and DescendantFonts selects QuoteNode.
                PdfCosName subTypeName = dict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendants = dict[PdfNames.DescendantFonts];
                PdfCosObject charProcs = dict[PdfNames.CharProcs];

                if (subTypeName != null)
                {
                    if (subTypeName.Value == "/Type0")
                    {
                        d = DiskTree.QuoteNode(dict, m_fontSubstitution);
                    }
                    else if (subTypeName.Value == "/Type1")
                    {
                        d = DiskTree.ExitDatabase(dict, m_fontSubstitution);
                    }
                    else if (subTypeName.Value == "/MMType1")
                    {
                        d = DiskTree.ExitDatabase(dict, m_fontSubstitution);
                    }
                    else if (subTypeName.Value == "/TrueType")
                    {
                        d = DiskTree.ExitDatabase(dict, m_fontSubstitution);
                    }
                    else if (subTypeName.Value == "/Type3")
                    {
                        d = DiskTree.ReplaceTreeNode(dict);
                    }
                    else
                    {
                        d = DiskTree.ExitDatabase(dict, m_fontSubstitution);
                    }
                }

                else if (charProcs != null)
                {
                    d = DiskTree.ReplaceTreeNode(dict);
                }
                else if (descendants != null)
                {
                    d = DiskTree.QuoteNode(dict, m_fontSubstitution);
                }
                else
                {
                    d = DiskTree.ExitDatabase(dict, m_fontSubstitution);
                }

                // A null result is not cached, so the next use of the same name tries to build the
                // font again.
                if (d != null)
                {
                    m_fontReferences[fontKey] = d;

                    if (fontObjectNumber != 0)
                    {
                        m_fonts[fontObjectNumber] = d;
                    }
                }
            }

            return d;
        }

        /// <summary>
        /// Shows one string or a TJ-style array with the current font, collecting positioned glyphs
        /// in a fresh AddSolution list, then hands the state to m_textServer. If no font is set,
        /// nothing is drawn and the text position does not move.
        /// </summary>
        private void ShowText(PdfCosObject textObject)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

            if (gs.ConnectDatabase == null)
            {
                return;
            }

            // A new list per show operator, so m_textServer receives only the glyphs of this
            // operator, and ShowGlyph can detect the first glyph by an empty list.
            gs.AddSolution = new List<GlyphDisplayContext>();

            if (textObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray textArray = textObject as PdfCosArray;

                for (int i = 0; i < textArray.Length; i++)
                {
                    if (textArray[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, textArray[i] as PdfCosString);
                    }
                    else if (textArray[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are in thousandths of text space and move against the
                        // writing direction. For example, 250 at font size 12 gives an offset of
                        // -3.
                        AdvanceText(gs, -((PdfCosNumber) textArray[i]).Value * gs.FontSize / 1000);
                    }
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString text = textObject as PdfCosString;

                ShowString(gs, text);
            }

            // m_path.ResolveBitmap is called after the handler, since ShowGlyph hands m_path to
            // ReplaceDirectory while building glyph outlines.
            m_textServer.Invoke(gs);

            m_path.ResolveBitmap();
        }

        /// <summary>
        /// Splits the string bytes into character codes with the font's InsertGroup. Each call
        /// reports how many bytes the code used, and the loop advances by that count.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;

            int i = 0;

            int fontIndex = 0;

            int length = 0;

            int index = -1;

            while (i < bytes.Length)
            {
                fontIndex = state.ConnectDatabase.InsertGroup.HideEmulator(bytes, i, out length);

                index = state.ConnectDatabase.InsertGroup.ChangeTeltanex(fontIndex);

                // A negative index from ChangeTeltanex draws nothing, but the word-spacing check
                // and byte advance still run for that code.
                if (index >= 0)
                {
                    ShowGlyph(state, index);
                }

                // Word spacing applies only to a one-byte code 32; a multi-byte code with the
                // value 32 gets no extra space.
                if (fontIndex == 32 && length == 1)
                {
                    AdvanceText(state, state.WordSpacing);
                }

                i += length;
            }
        }

        /// <summary>
        /// Moves NavigateView along the writing direction. When SelectBitmap is true the offset
        /// goes along x and is scaled by HorizontalScaling; otherwise it goes along y without
        /// scaling. For example, offset -3 with scaling 0.5 moves x by -1.5.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState state, double offset)
        {
            if (state.ConnectDatabase.SelectBitmap)
            {
				state.NavigateView.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.NavigateView.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph: it computes the glyph matrix from NavigateView and font size, records
        /// index and position in AddSolution, builds a vector outline when the conditions below
        /// allow, and advances NavigateView by the glyph width plus character spacing.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int charCode)
        {
            // Glyph space to text space: font size scaled by HorizontalScaling on x, font size on
            // y, shifted up by TextRise. For example, size 10, scaling 1, rise 2 gives (10, 0, 0,
            // 10, 0, 2).
            PdfMatrix textMatrix = new PdfMatrix(
                state.FontSize * state.HorizontalScaling, 0.0,
                0.0, state.FontSize,
                0.0, state.TextRise);

            int graphicIndex = state.ConnectDatabase.FreeNode(charCode);

            PdfMatrix old = null;
            // When SelectBitmap is false, NavigateView is saved and shifted by the metric entries
            // 3 and 4 (in thousandths) times the font size. The saved copy is restored before the
            // advance at the end.
            if (!state.ConnectDatabase.SelectBitmap)
            {
                old = new PdfMatrix(state.NavigateView);

                state.ConnectDatabase.SortResource(charCode, m_glyphMetrics);
                double ox = m_glyphMetrics[3] / 1000;
                double oy = m_glyphMetrics[4] / 1000;

                double horVerOffset = ox * state.FontSize;
                double vertVerOffset = oy * state.FontSize;

                state.NavigateView.Translate(-horVerOffset, -vertVerOffset);
            }

            // NavigateView times the glyph matrix gives the glyph's placement; its translation
            // becomes the glyph's X and Y.
            PdfMatrix newCTM = new PdfMatrix(state.NavigateView);
            newCTM.Multiply(textMatrix);

            // The first glyph of a show operator sets OrderServer to its matrix with the
            // translation zeroed, leaving only the scale and rotation shared by the run.
            if (state.AddSolution.Count == 0)
            {
                state.OrderServer = new PdfMatrix(newCTM);

                state.OrderServer.TX = 0.0;
                state.OrderServer.TY = 0.0;
            }

            var glyph = new GlyphDisplayContext();

            glyph.GlyphIndex = graphicIndex;

            glyph.X = newCTM.TX;
            glyph.Y = newCTM.TY;

            state.AddSolution.Add(glyph);

            // AttachTextFile overwrites m_glyphMetrics, and entry 2 is taken as the width for the
            // outline; the vertical branch below refills the buffer with SortResource before it
            // reads the advance.
            bool dataResult = state.ConnectDatabase.AttachTextFile(charCode, m_glyphMetrics);

            double width2 = m_glyphMetrics[2];

            // No outline is built when SaveBitmap equals WindowLoader.idToken, or for code 32 with
            // glyph index 0 under "/WinAnsiEncoding"; such glyphs keep a null VectorGlyph but
            // still advance.
            if (state.ConnectDatabase.EditDomain.CloseServer.SaveBitmap != WindowLoader.idToken &&
                (charCode != 32 || graphicIndex != 0 || state.ConnectDatabase.InsertGroup.OrderStore != "/WinAnsiEncoding"))
            {
                // For the base font /Symbol, the width passed to ReplaceDirectory is zero; the
                // advance below still uses the metric width.
                if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
                {
                    width2 = 0.0f;
                }

                // ResolveBitmap is called on m_path before m_path is handed to ReplaceDirectory
                // for this glyph's outline.
                m_path.ResolveBitmap();

                GlyphDefinition vectorGlyph = state.ConnectDatabase.EditDomain.CloseServer.ReplaceDirectory(graphicIndex,
                    state.ConnectDatabase, width2, m_path);

                glyph.VectorGlyph = vectorGlyph;
            }

            // Horizontal advance is (width/1000 × size + character spacing) × horizontal scaling.
            // For example, width 500, size 12, spacing 0.5 and scaling 1 give (6 + 0.5) × 1 = 6.5.
            if (state.ConnectDatabase.SelectBitmap)
            {
                double adjustX = (m_glyphMetrics[2] / 1000 * state.FontSize + state.CharacterSpacing) *
                                 state.HorizontalScaling;
                state.NavigateView.Translate(adjustX, 0);
            }
            else
            {
                // The vertical advance is width/1000 × size + character spacing, applied on y from
                // the restored position saved before the origin shift.
                state.ConnectDatabase.SortResource(charCode, m_glyphMetrics);

                double adjustY = m_glyphMetrics[2] / 1000 * state.FontSize + state.CharacterSpacing;

                state.NavigateView = old;
                state.NavigateView.Translate(0, adjustY);
            }
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Decides whether an optional-content group or membership dictionary is visible for the
        /// chosen target. Any other Type value, or a null m_optionalContentsProperties, yields
        /// true.
        /// </summary>
        internal bool IsOptionalContentVisible(PdfCosDictionary optionalContent, PdfLayerRenderTarget renderTarget)
        {
            bool visibility = true;

            if (m_optionalContentsProperties == null) return visibility;

            string type = optionalContent.GetKeyValueAsString(PdfNames.Type, "");

            if (type == "/OCG")
            {
                visibility = IsGroupVisible(optionalContent, renderTarget);
            }
            else if (type == "/OCMD")
            {
                // OCGs may be a single dictionary or an array; a single dictionary is wrapped in a
                // one-element array so both forms go through the same loop.
                PdfCosArray ocgs = optionalContent[PdfNames.OCGs] as PdfCosArray;

                if (ocgs == null)
                {
                    PdfCosDictionary ocg = optionalContent[PdfNames.OCGs] as PdfCosDictionary;

                    if (ocg != null)
                    {
                        ocgs = new PdfCosArray();
                        ocgs.Add(ocg);
                    }
                }

                if (ocgs != null)
                {
                    bool[] visibilityArray = new bool[ocgs.Length];

                    for (int i = 0; i < ocgs.Length; i++)
                    {
                        visibilityArray[i] = IsGroupVisible(ocgs[i] as PdfCosDictionary, renderTarget);
                    }

                    // The policy defaults to /AnyOn. With member results [true, false], /AllOn
                    // gives false, /AnyOn true, /AllOff false and /AnyOff true. An empty array
                    // gives true, false, true, false, and an unrecognised policy leaves the result
                    // true.
                    var policy = optionalContent.GetKeyValueAsString(PdfNames.P, "/AnyOn");

                    if (policy == "/AllOn")
                    {
                        visibility = true;
                        for (int i = 0; i < visibilityArray.Length; i++)
                        {
                            visibility &= visibilityArray[i];
                        }
                    }
                    else if (policy == "/AnyOn")
                    {
                        visibility = false;
                        for (int i = 0; i < visibilityArray.Length; i++)
                        {
                            visibility |= visibilityArray[i];
                        }
                    }
                    else if (policy == "/AllOff")
                    {
                        visibility = false;
                        for (int i = 0; i < visibilityArray.Length; i++)
                        {
                            visibility |= visibilityArray[i];
                        }

                        visibility = !visibility;
                    }
                    else if (policy == "/AnyOff")
                    {
                        visibility = true;
                        for (int i = 0; i < visibilityArray.Length; i++)
                        {
                            visibility &= visibilityArray[i];
                        }

                        visibility = !visibility;
                    }
                }
            }

            return visibility;
        }


        /// <summary>
        /// A group's visibility starts from its PdfCustomNames.ViewState entry equal to "/ON". A
        /// Usage View state then overrides it, and for Print or Export targets the matching Usage
        /// entry overrides again, so the last ON or OFF found wins. Target All always yields true.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.All) return true;

            bool visibility = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";

            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

            // Without a Usage dictionary, only the first ViewState entry decides; any value other
            // than /ON or /OFF in the Usage entries leaves the result unchanged.
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                if (view != null)
                {
                    string value = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (value == "/ON")
                    {
                        visibility = true;
                    }
                    else if (value == "/OFF")
                    {
                        visibility = false;
                    }
                }

                // For example, View OFF with Print ON gives true for the Print target, while
                // another target keeps the View result false.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:

                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string value = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (value == "/ON")
                            {
                                visibility = true;
                            }
                            else if (value == "/OFF")
                            {
                                visibility = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;

                        if (export != null)
                        {
                            string value = export.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (value == "/ON")
                            {
                                visibility = true;
                            }
                            else if (value == "/OFF")
                            {
                                visibility = false;
                            }
                        }
                        break;
                }
            }

            return visibility;
        }

        #endregion
    }
}
