/*
 * Interprets a parsed PDF content stream for rendering, one operator per HandleOperator call.
 * Numeric operands are read from index 1 of doubleOperands, and names, strings and arrays come
 * from objectOperands. Graphics state lives on the inherited graphicsState stack and paths
 * accumulate in GraphicPath. Painting, clipping, images, shadings, patterns, forms and glyph runs
 * go to delegate fields, which must be assigned before parsing. BDC, BMC and EMC keep a visibility
 * flag from optional-content dictionaries, text operators move DeployActivity while ConnectView,
 * CleanNode and DisableAddin collect positioned glyphs, and problems are recorded, thrown, or
 * both, according to m_renderingErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewInvoker : PdfContentParser
    {
        /// <summary>
        /// Holds the currentPageIndex constructor argument. It is the page number stamped on every
        /// PdfRenderingError this class creates.
        /// </summary>
        private int con_depth;

        /// <summary>
        /// Pool of graphics states popped by Q. ResolveDirectory takes from it before allocating,
        /// so a later q reuses an object that an earlier Q released instead of creating a new
        /// state.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> m_offScreenGraphicsState;
         
        /// <summary>
        /// Error list supplied by the caller. Entries are only appended here, never removed, so the
        /// caller sees every recorded problem once parsing returns or throws.
        /// </summary>
        private List<PdfRenderingError> m_renderingErrors;

        /// <summary>
        /// Stores the ocEnabled constructor argument. Visibility during parsing is tracked by
        /// m_ocEnabled instead, which both constructors start at true.
        /// </summary>
        private bool PrintXmlContent;

        /// <summary>
        /// Passed unchanged to GraphicSoftMask.BuildActivity and GraphicShading.TestStub whenever a
        /// soft mask or a shading is built.
        /// </summary>
        private int m_dataSegment;

        /// <summary>
        /// When null, CheckOC returns true for every optional-content dictionary, so all marked
        /// content is shown.
        /// </summary>
        private PdfCosDictionary m_destinationPageInfo;

        /// <summary>
        /// Selects which usage entries CheckOCG consults. When it is Undefined, BDC, BMC and EMC
        /// leave both the visibility flag and the stack untouched.
        /// </summary>
        private PdfLayerRenderTarget m_renderTarget;

        /// <summary>
        /// One entry per open BDC or BMC. EMC pops one entry and restores m_ocEnabled from the new
        /// top, or to true when the stack is empty.
        /// </summary>
        private Stack<bool> m_ocEnabledStack;

        /// <summary>
        /// False while inside hidden optional content. The painting, sh, Do, BI and text-showing
        /// operators check it and skip their output, while state-changing operators still apply.
        /// </summary>
        private bool m_ocEnabled;

        /// <summary>
        /// A new GUID string generated per instance, so no two invokers share the value.
        /// </summary>
        private string m_uniqueClipMaskFlags;

        /// <summary>
        /// Scratch buffer of 64 doubles that the font's QuoteNode and EnablePartition write into.
        /// DisableAddin reads indexes 2 to 4 right after each call, so nothing in it is meant to
        /// survive from one glyph to the next.
        /// </summary>
        private double[] m_operands;

        /// <summary>
        /// Current path that path-construction operators append to and painting operators hand to
        /// the delegates. The same object is passed to DisconnectDomain when glyph outlines are
        /// built, so text showing and path building share it.
        /// </summary>
        private ExtensibleGraphicPath GraphicPath;

        /// <summary>
        /// Pending clip path set by W or W*. It is applied after the next painting operator or n,
        /// and it is cleared by Q or by CompleteConfigurePdfRenderingGraphicsState.
        /// </summary>
        private ExtensibleGraphicPath ConfigurationPath;

        /// <summary>
        /// Fill rule of the pending clip: Nonzero after W, EvenOdd after W*.
        /// </summary>
        private PdfFillMode fillModet;

        /// <summary>
        /// Exposed through ClipDepth. It starts at 0 in the first constructor and is copied from
        /// rs.ClipDepth in the second.
        /// </summary>
        private int m_clipDepth;

        /// <summary>
        /// Count of BT operators seen. Each BT increments it and stamps the new value on the
        /// current state; the second constructor continues the count from rs.LoadToolbox.
        /// </summary>
        private int m_loadToolboxCount;

        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for image XObjects and to
        /// HandleInlineImage for inline images.
        /// </summary>
        protected PdfImageDecoderContext ImageDecoderContext;

        /// <summary>
        /// Decides, for each detected problem, whether to throw at once, record a PdfRenderingError
        /// and go on, or record and then throw. Both constructors set IgnorePageContentErrors.
        /// </summary>
        private PdfRenderingErrorHandling m_renderingErrorHandling;

        /// <summary>
        /// Substitution settings passed to the ProcessSite factories when ExitConfig resolves a
        /// font.
        /// </summary>
        internal PdfFontSubstitution m_fontSubstitution;

        /// <summary>
        /// Invoked for the S and s operators with the current path, the current state and false.
        /// </summary>
        internal MethodOptions m_renderClosedPath;

        /// <summary>
        /// Invoked for f and F with the nonzero rule and for f* with the even-odd rule.
        /// </summary>
        internal StubSet RenderClosedPath;

        /// <summary>
        /// Invoked for b, b*, B and B* with the matching fill rule. For b and b* the path first
        /// gets PrintServer called on it, as for the h operator.
        /// </summary>
        internal StoreFactory m_initializeClosedPath;

        /// <summary>
        /// Invoked to apply the pending clip after a painting operator or n, with false as its last
        /// argument. At ET it is invoked with true for the state's DisconnectSymbol path.
        /// </summary>
        internal VectorDesigner ClipClosedPath;

        /// <summary>
        /// Invoked after q with the state that was just pushed.
        /// </summary>
        internal IconSettings SetPdfRenderingGraphicsState;

        /// <summary>
        /// Invoked after a successful Q with the state that became current.
        /// </summary>
        internal ControlDictionary m_configurePdfRenderingGraphicsState;

        /// <summary>
        /// Invoked by sh with the shading built from the named resource and the current state.
        /// </summary>
        internal OutlineTree GraphicPattern;

        /// <summary>
        /// Invoked by gs after the line, alpha and soft-mask values are applied, and before the
        /// blend mode is parsed.
        /// </summary>
        internal XmlFileType m_saveState;

        /// <summary>
        /// Invoked by gs only when the blend mode string parses into PdfBlendMode.
        /// </summary>
        internal PartitionTree RequestState;

        /// <summary>
        /// Invoked for image masks from Do and BI. For these, the ImageRenderingSurface is created
        /// with true.
        /// </summary>
        internal StoreAttribute RenderGraphicXObject;

        /// <summary>
        /// Invoked for images from Do and BI that are not masks, whose surface is created with
        /// false.
        /// </summary>
        internal StoreAttribute RenderGraphicImage;

        /// <summary>
        /// Invoked for form XObjects while the stream's Parent entry points at the current
        /// container.
        /// </summary>
        internal OptionsFactory m_renderFormObject;

        /// <summary>
        /// Invoked for PatternType 1 patterns from SCN and scn, with true for stroking and false
        /// for filling.
        /// </summary>
        internal ServerType m_renderPdfCosObject;

        /// <summary>
        /// Invoked once at the end of each Tj, TJ, ' and " that has a font, after gs.Allocate holds
        /// that operator's glyphs.
        /// </summary>
        internal TreeNodeInvoker m_registerRegionEliminationCallback;

        /// <summary>
        /// Created empty for each instance.
        /// </summary>
        private Dictionary<string, PdfColorSpace> m_colorSpaceResources;

        /// <summary>
        /// Per-instance font cache, keyed by a fixed prefix followed by the font resource name.
        /// </summary>
        private Dictionary<string, object> m_resolvedFontResources;

        /// <summary>
        /// Font cache keyed by the font dictionary's original object number. It is the dictionary
        /// passed to the constructor, so fonts added here are visible to the caller and to anyone
        /// else holding the same dictionary.
        /// </summary>
        private Dictionary<long, object> m_resolvedFontObjects;

        /// <summary>
        /// Builds an invoker over pageContents with a fresh bottom graphics state and default
        /// counters. graphicsState must already hold an entry, because its top is popped and
        /// replaced.
        /// </summary>
        internal ViewInvoker(Dictionary<long, object> resolvedFontObjects, int currentPageIndex, List<PdfRenderingError> renderingErrors, byte[] pageContents, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget renderTarget, PdfCosDictionary destinationPageInfo, bool ocEnabled, int dataSegment) :
            base(null, pageContents)
        {
            m_uniqueClipMaskFlags = Guid.NewGuid().ToString();

            // Stack.Pop throws on an empty stack. The top entry is swapped for a
            // PdfRenderingGraphicsState because the operator branches cast graphicsState entries
            // to that type.
            PdfGraphicsState state = graphicsState.Pop();

            graphicsState.Push(new PdfRenderingGraphicsState());

            // A path supplied by the caller is reused after PrintActivity is called on it;
            // otherwise a new path is created.
            if (graphicPath == null)
            {
                GraphicPath = new ExtensibleGraphicPath();
            }
            else
            {
                GraphicPath = graphicPath;
                GraphicPath.PrintActivity();
            }

            m_colorSpaceResources = new Dictionary<string, PdfColorSpace>();

            m_resolvedFontResources = new Dictionary<string, object>();

            m_resolvedFontObjects = resolvedFontObjects;

            m_operands = new double[64];

            m_clipDepth = 0;

            m_loadToolboxCount = 0;

            m_renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;


            this.con_depth = currentPageIndex;

            this.m_renderingErrors = renderingErrors;

            this.m_destinationPageInfo = destinationPageInfo;

            this.m_renderTarget = renderTarget;

            this.m_ocEnabledStack = new Stack<bool>();

            this.m_ocEnabled = true;

            this.PrintXmlContent = ocEnabled;

            // Assigned last in this constructor because it pushes its state directly and never
            // calls ResolveDirectory.
            this.m_offScreenGraphicsState = new Stack<PdfRenderingGraphicsState>();

            this.m_dataSegment = dataSegment;

        }

        /// <summary>
        /// Builds an invoker that continues from the state rs. The bottom state is loaded from rs,
        /// and the clip and BT counters are seeded from it.
        /// </summary>
        internal ViewInvoker(PdfRenderingGraphicsState rs, Dictionary<long, object> resolvedFontObjects, int currentPageIndex, List<PdfRenderingError> renderingErrors, byte[] pageContents, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget renderTarget, PdfCosDictionary destinationPageInfo, bool ocEnabled, int dataSegment) :
            base(null, rs, pageContents)
        {
            // Must be assigned before ResolveDirectory runs below, because that method reads the
            // pool's Count.
            m_offScreenGraphicsState = new Stack<PdfRenderingGraphicsState>();

            m_uniqueClipMaskFlags = Guid.NewGuid().ToString();

            PdfGraphicsState state = graphicsState.Pop();

            // The pushed entry is a new or pooled object returned by ResolveDirectory, not rs
            // itself.
            graphicsState.Push(ResolveDirectory(rs));

            if (graphicPath == null)
            {
                GraphicPath = new ExtensibleGraphicPath();
            }
            else
            {
                GraphicPath = graphicPath;
                GraphicPath.PrintActivity();
            }

            m_colorSpaceResources = new Dictionary<string, PdfColorSpace>();

            m_resolvedFontResources = new Dictionary<string, object>();

            m_resolvedFontObjects = resolvedFontObjects;

            m_operands = new double[64];

            // Continuing the counter from rs: with rs.LoadToolbox at 3, the first BT parsed here
            // stamps 4.
            m_clipDepth = rs.ClipDepth;

            m_loadToolboxCount = rs.LoadToolbox;

            m_renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;


            this.con_depth = currentPageIndex;

            this.m_renderingErrors = renderingErrors;


            this.m_destinationPageInfo = destinationPageInfo;

            this.m_renderTarget = renderTarget;

            this.m_ocEnabledStack = new Stack<bool>();

            this.m_ocEnabled = true;

            this.PrintXmlContent = ocEnabled;

            this.m_dataSegment = dataSegment;

        }

        internal int ClipDepth
        {
            get { return m_clipDepth; }
            set { m_clipDepth = value; }
        }

        internal int LoadToolboxCount
        {
            get { return m_loadToolboxCount; }
            set { m_loadToolboxCount = value; }
        }

        internal PdfImageDecoderContext PageContentImageDecoderContext
        {
            get { return ImageDecoderContext; }
            set { ImageDecoderContext = value; }
        }

        /// <summary>
        /// Set before parsing to change how problems are reported. The default in both constructors
        /// is IgnorePageContentErrors.
        /// </summary>
        internal PdfRenderingErrorHandling PageContentErrorHandling
        {
            get { return m_renderingErrorHandling; }
            set { m_renderingErrorHandling = value; }
        }

        /// <summary>
        /// Returns a state to push. It pops a pooled state when one exists and otherwise allocates
        /// a new one, then loads it from rs with UpdateFromGraphicsState. Pool entries come from Q,
        /// so in q Q q the second q reuses the object the first one pushed.
        /// </summary>
        private PdfRenderingGraphicsState ResolveDirectory(PdfRenderingGraphicsState rs)
        {
            PdfRenderingGraphicsState result = null;

            if (m_offScreenGraphicsState.Count == 0)
                result = new PdfRenderingGraphicsState();
            else
                result = m_offScreenGraphicsState.Pop();

            result.UpdateFromGraphicsState(rs);

            return result;
        }

        /// <summary>
        /// Finishes a painting operator or n. It calls ListDatabase on the path and drops the
        /// pending clip, so a clip set by W is used at most once, even when the painting operator
        /// itself was skipped as hidden.
        /// </summary>
        void CompleteConfigurePdfRenderingGraphicsState()
        {
            GraphicPath.ListDatabase();

            ConfigurationPath = null;
        }

        /// <summary>
        /// Executes one operator. An operator that fails IsValidOperator is reported, and in the
        /// Continue modes it is skipped. Otherwise the marked-content operators first update
        /// visibility, then a second if-chain applies the operator's effect on state, path or
        /// output.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message is formatted from the operator, doubleOperands[0] and the number of
                // object operands.
                string message = string.Format(Assistant.DetachQueue(2199), op, doubleOperands[0], objectOperands.Count );

                // Outcome by mode: ThrowException and ThrowExceptionForAnyErrors throw before
                // anything is recorded. The other modes record the error, IgnorePageContentErrors
                // and IgnoreAllErrors then throw, and the two Continue modes return without
                // running the operator.
                if (m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowException || m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    throw new PdfInvalidPageContentException(message);

                PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.InvalidPageContentOperator, message);
                m_renderingErrors.Add(renderingError);

                if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                   m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(renderingError.Message);
                }
            }
            else
            {
                // Marked-content handling is its own if-chain, so BDC, BMC and EMC also reach the
                // operator chain below. No branch matches them there, and they are defined enum
                // values, so nothing more happens.
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    if (m_renderTarget != PdfLayerRenderTarget.Undefined)
                    {
                        bool setOC = true;

                        // Only a BDC with at least two object operands is tested: the first must
                        // be a name equal to a fixed string and the second must name a property
                        // resource that exists. Any other BDC counts as visible.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName oc = objectOperands[0] as PdfCosName;

                            if (oc != null && oc.Value == Assistant.DetachQueue(2409))
                            {
                                PdfCosName ocresource = objectOperands[1] as PdfCosName;

                                if (ocresource != null)
                                {
                                    PdfCosDictionary dict = (context as PdfContentStreamContainer).GetPropertyResource(ocresource);
                                    if (dict != null)
                                    {
                                        setOC = CheckOC(dict, m_renderTarget);
                                    }
                                }

                            }
                        }

                        // ANDing with the current flag keeps nested content hidden. Example: an
                        // outer hidden BDC pushes false; an inner BDC whose test is true computes
                        // true && false and pushes false.
                        m_ocEnabled = setOC && m_ocEnabled;
                        m_ocEnabledStack.Push(m_ocEnabled);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    if (m_renderTarget != PdfLayerRenderTarget.Undefined)
                    {
                        // BMC carries no optional-content test. It repeats the enclosing value, or
                        // true at top level, and leaves m_ocEnabled as it is, so each EMC still
                        // has an entry to pop.
                        bool setOC = m_ocEnabledStack.Count > 0 ? m_ocEnabledStack.Peek() : true;

                        m_ocEnabledStack.Push(setOC);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    if (m_renderTarget != PdfLayerRenderTarget.Undefined)
                    {
                        // An EMC with no matching BDC or BMC finds the stack empty. Nothing is
                        // popped and visibility becomes true.
                        if (m_ocEnabledStack.Count > 0)
                            m_ocEnabledStack.Pop();

                        // Example: with stack [true, false] and false on top, EMC leaves [true]
                        // and sets m_ocEnabled to true.
                        m_ocEnabled = m_ocEnabledStack.Count > 0 ? m_ocEnabledStack.Peek() : true;
                    }
                }

                // The new top is a state loaded from the previous top by ResolveDirectory. The
                // SetPdfRenderingGraphicsState delegate is then given that new top.
                if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    graphicsState.Push(ResolveDirectory(gs as PdfRenderingGraphicsState));

                    SetPdfRenderingGraphicsState(graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.Q)
                {
                    // A pending clip from W is discarded at Q, even when no painting operator came
                    // in between.
                    ConfigurationPath = null;

                    // The bottom state is never popped. With only one entry, Q is reported as
                    // TooManyGraphicsStateRestores; for example, in q q Q Q Q the third Q is
                    // reported.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState gs = graphicsState.Peek();

                        graphicsState.Pop();

                        // The popped state goes into the pool, where the next q reuses it.
                        m_offScreenGraphicsState.Push(gs as PdfRenderingGraphicsState);

                        gs = graphicsState.Peek();

                        m_configurePdfRenderingGraphicsState(gs as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // Same outcomes per mode as for an invalid operator. In the Continue modes
                        // the stack is left unchanged.
                        if (m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowException || m_renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            throw new PdfInvalidPageContentException(Assistant.DetachQueue(2416));

                        PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.TooManyGraphicsStateRestores, Assistant.DetachQueue(2416));
                        m_renderingErrors.Add(renderingError);

                        if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                           m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(renderingError.Message);
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.gs)
                {
                    // Copies entries of the named ExtGState resource into the current state.
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;

                    SetGraphicsStateParameters(resourceName, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.CS)
                {
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;

                    SetStrokeColorSpace(resourceName);
                }
                else if (op == PdfContentStreamOperatorType.cs)
                {
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;

                    SetNonStrokeColorSpace(resourceName);
                }
                else if (op == PdfContentStreamOperatorType.SC)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // Copies exactly as many operands as the stroke colour space has components,
                    // starting at index 1. Example: with three components, 1 0 0 SC stores [1, 0,
                    // 0].
                    double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.StrokeColor = values;
                }
                else if (op == PdfContentStreamOperatorType.SCN)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // With no stroke colour space set, SCN changes nothing.
                    if (gs.StrokeColorSpace != null)
                    {
                        if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // In a pattern space the first object operand names the pattern. Its
                            // string form is kept as the colour-space ID.
                            gs.StrokeColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary patternDict = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (patternDict != null)
                            {
                                // PatternType defaults to 0 when absent. That matches neither
                                // branch, so the colour is left unchanged.
                                int patternType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // PaintType defaults to 1. Only PaintType 2 stores a colour,
                                    // and it always copies four numeric operands, whatever the
                                    // underlying space.
                                    int paintType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PaintType, (double)1);

                                    if (paintType == 2)
                                    {
                                        double[] values = new double[4];
                                        Array.Copy(doubleOperands, 1, values, 0, values.Length);

                                        gs.StrokeColor = values;
                                    }

                                    // PatternType 1 hands the pattern dictionary to the delegate
                                    // with true for stroking, for either paint type.
                                    m_renderPdfCosObject(patternDict, gs as PdfRenderingGraphicsState, true, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetGraphicsShading(gs, patternDict);
                                    // A PatternType 2 pattern only sets StrokePattern to a new
                                    // pattern carrying the shading built from the pattern
                                    // dictionary.
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Outside a pattern space SCN behaves like SC.
                            double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, values, 0, values.Length);

                            gs.StrokeColor = values;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.sc)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // Fill counterpart of SC, sized by the fill colour space's component count.
                    double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.FillColor = values;
                }
                else if (op == PdfContentStreamOperatorType.scn)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    // Mirrors SCN for filling: it sets FillColorSpaceID, FillColor or FillPattern,
                    // and passes false to the pattern delegate.
                    if (gs.FillColorSpace != null)
                    {
                        if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gs.FillColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary patternDict = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (patternDict != null)
                            {
                                int patternType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    int paintType = (int)patternDict.GetKeyValueAsNumber(PdfNames.PaintType, (double)1);

                                    if (paintType == 2)
                                    {
                                        double[] values = new double[4];
                                        Array.Copy(doubleOperands, 1, values, 0, values.Length);

                                        gs.FillColor = values;
                                    }

                                    m_renderPdfCosObject(patternDict, gs as PdfRenderingGraphicsState, false, ancestors);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).FillPattern.Shading = GetGraphicsShading(gs, patternDict);
                                    return;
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
                    // RG, K and G, and their lower-case fill forms, first switch the colour space
                    // to DeviceRGB, DeviceCMYK or DeviceGray. They then copy as many operands as
                    // that space reports components.
                    SetStrokeColorSpace(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.StrokeColor = values;
                }
                else if (op == PdfContentStreamOperatorType.rg)
                {
                    SetNonStrokeColorSpace(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.FillColor = values;
                }
                else if (op == PdfContentStreamOperatorType.K)
                {
                    // Example: 0 0 0 1 K switches the stroke space to DeviceCMYK and stores its
                    // four values.
                    SetStrokeColorSpace(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.StrokeColor = values;
                }
                else if (op == PdfContentStreamOperatorType.k)
                {
                    SetNonStrokeColorSpace(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.FillColor = values;
                }
                else if (op == PdfContentStreamOperatorType.G)
                {
                    SetStrokeColorSpace(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.StrokeColor = values;
                }
                else if (op == PdfContentStreamOperatorType.g)
                {
                    SetNonStrokeColorSpace(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();

                    double[] values = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, values, 0, values.Length);

                    gs.FillColor = values;
                }
                else if (op == PdfContentStreamOperatorType.cm)
                {
                    // The six operands a b c d e f form a matrix that Multiply combines into the
                    // current state's CTM, with false as the second argument.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    graphicsState.Peek().CTM.Multiply(matrix, false);

                }
                else if (op == PdfContentStreamOperatorType.m)
                {
                    // m passes its point to BatchBuildTemplate, and l passes its point to
                    // CloseResource.
                    GraphicPath.BatchBuildTemplate(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.l)
                {
                    GraphicPath.CloseResource(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.re)
                {
                    // re is spelled out as four corners beginning at (x, y). Example: re 10 20 100
                    // 50 gives (10,20), (110,20), (110,70) and (10,70).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    GraphicPath.BatchBuildTemplate(x, y);
                    GraphicPath.CloseResource(x + width, y);
                    GraphicPath.CloseResource(x + width, y + height);
                    GraphicPath.CloseResource(x, y + height);

                    // After the corners, PrintServer is called as for h, then EnableMemory is
                    // given the first corner again.
                    GraphicPath.PrintServer();

                    GraphicPath.EnableMemory(x, y);
                }
                else if (op == PdfContentStreamOperatorType.c)
                {
                    // c passes all six operands; v and y pass four each, to ReduceMenu and
                    // ReplaceMenuItem.
                    GraphicPath.BuildConnection(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                {
                    GraphicPath.ReduceMenu(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.y)
                {
                    GraphicPath.ReplaceMenuItem(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.h)
                {
                    GraphicPath.PrintServer();
                }
                else if (op == PdfContentStreamOperatorType.n)
                {
                    // n paints nothing but still applies a pending clip. Unlike the painting
                    // operators, it does this even inside hidden content.
                    if (this.ConfigurationPath != null)
                    {
                        ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                        this.ConfigurationPath = null;
                    }

                    CompleteConfigurePdfRenderingGraphicsState();

                }
                else if (op == PdfContentStreamOperatorType.w)
                {
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                {
                    graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                {
                    graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                {
                    PdfGraphicsState gs = graphicsState.Peek();

                    gs.DashPhase = doubleOperands[1];
                    gs.DashPattern = PaneAttribute.DetachQueue(objectOperands[0] as PdfCosArray);

                }
                else if (op == PdfContentStreamOperatorType.S)
                {
                    // The clip is applied after painting because a W clip in PDF only limits
                    // painting that follows the current path's painting operator. When hidden,
                    // nothing is painted and CompleteConfigurePdfRenderingGraphicsState drops the
                    // pending clip.
                    if (m_ocEnabled)
                    {
                        m_renderClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.s)
                {
                    if (m_ocEnabled)
                    {
                        // s differs from S only by calling PrintServer first, as h does.
                        GraphicPath.PrintServer();

                        m_renderClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                {
                    if (m_ocEnabled)
                    {
                        // f and F both use the nonzero rule; f* below uses even-odd.
                        RenderClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.fStar)
                {
                    if (m_ocEnabled)
                    {
                        RenderClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.b)
                {
                    if (m_ocEnabled)
                    {
                        // b and b* call PrintServer before the fill-and-stroke delegate; B and B*
                        // do not.
                        GraphicPath.PrintServer();

                        m_initializeClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.bStar)
                {
                    if (m_ocEnabled)
                    {
                        GraphicPath.PrintServer();

                        m_initializeClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.B)
                {
                    if (m_ocEnabled)
                    {
                        m_initializeClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.BStar)
                {
                    if (m_ocEnabled)
                    {
                        m_initializeClosedPath(GraphicPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                        if (this.ConfigurationPath != null)
                        {
                            ClipClosedPath(this.ConfigurationPath, (PdfRenderingGraphicsState)graphicsState.Peek(), this.fillModet, false);

                            this.ConfigurationPath = null;
                        }
                    }

                    CompleteConfigurePdfRenderingGraphicsState();
                }
                else if (op == PdfContentStreamOperatorType.W)
                {
                    // When the path's point data holds exactly two values and its first operator
                    // code is 0, CloseResource is called at those same coordinates, then
                    // PrintServer, before the path becomes the clip.
                    if (GraphicPath.PointsCount == 2)
                    {
                        if (GraphicPath.Operators[GraphicPath.OperatorsStart] == 0)
                        {
                            GraphicPath.CloseResource(GraphicPath.Points[GraphicPath.PointsStart], GraphicPath.Points[GraphicPath.PointsStart + 1]);

                            GraphicPath.PrintServer();
                        }
                    }

                    // Only a reference is stored, so the clip is the path object as it stands when
                    // the next painting operator or n runs.
                    ConfigurationPath = GraphicPath;

                    fillModet = PdfFillMode.Nonzero;
                }
                else if (op == PdfContentStreamOperatorType.WStar)
                {
                    // In the same two-value case W* returns without setting a clip, which leaves
                    // any earlier pending clip as it was.
                    if (GraphicPath.PointsCount == 2)
                    {
                        if (GraphicPath.Operators[GraphicPath.OperatorsStart] == 0)
                            return;
                    }

                    ConfigurationPath = GraphicPath;

                    fillModet = PdfFillMode.EvenOdd;
                }
                else if (op == PdfContentStreamOperatorType.sh)
                {
                    // sh looks up the shading by name. Because such a shading has no pattern
                    // matrix, GetGraphicsShading gives it the current CTM.
                    if (m_ocEnabled)
                    {
                        PdfCosName resourceName2 = objectOperands[0] as PdfCosName;

                        GraphicShading shading = GetGraphicsShading(graphicsState.Peek(), resourceName2);

                        GraphicPattern.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
                    }
                }
                else if (op == PdfContentStreamOperatorType.Do)
                {
                    // A hidden XObject is not looked up at all, so it produces no errors either.
                    if (!m_ocEnabled)
                        return;

                    PdfCosName resourceName = objectOperands[0] as PdfCosName;

                    PdfCosObject obj = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);

                    if (obj != null)
                    {
                        PdfCosStream objXObject = obj as PdfCosStream;

                        // A resource that is not a stream is reported as InvalidObjectType. In
                        // this switch and those below, ThrowExceptionForAnyErrors throws before
                        // recording, IgnoreAllErrors records and then throws, and the other modes
                        // record and go on.
                        if (objXObject == null)
                        {
                            switch (m_renderingErrorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(Assistant.DetachQueue(2546) + resourceName.Value + Assistant.DetachQueue(2563));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                    PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.InvalidObjectType, Assistant.DetachQueue(2546) + resourceName.Value + Assistant.DetachQueue(2563));

                                    m_renderingErrors.Add(renderingError);
                                    if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    break;

                            }
                        }
                        else
                        {
                            // A missing or empty stream body is recorded as MissingImageData.
                            // Unless that throws, processing still continues to the subtype check
                            // below.
                            if (objXObject.InternalStream == null || objXObject.InternalStream.Length == 0)
                            {
                                switch (m_renderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(Assistant.DetachQueue(2610) + resourceName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                        PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.MissingImageData, Assistant.DetachQueue(2610) + resourceName.Value);

                                        m_renderingErrors.Add(renderingError);

                                        if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        break;

                                }
                            }


                            PdfCosName subType = null;

                            subType = objXObject[PdfNames.Subtype] as PdfCosName;

                            // An XObject without a Subtype name is skipped without an error.
                            if (subType == null)
                                return;

                            // The first fixed subtype string selects image decoding and the second
                            // selects form rendering. Any other subtype is ignored.
                            if (subType.Value == Assistant.DetachQueue(2661))
                            {
                                // A decoded image that has an ImageStream is drawn and the call
                                // returns. A null image, or one without a stream, falls through to
                                // the MissingImageData report.
                                PdfVisualImage image = PdfImageDecoder.Decode(objXObject, true, true, false, ImageDecoderContext);

                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            RenderGraphicXObject(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                        }
                                        else
                                        {
                                            RenderGraphicImage(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                        }

                                        return;
                                    }
                                }

                                switch (m_renderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(Assistant.DetachQueue(2674) + resourceName.Value + Assistant.DetachQueue(2709));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                        PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.MissingImageData, Assistant.DetachQueue(2674) + resourceName.Value + Assistant.DetachQueue(2709));

                                        m_renderingErrors.Add(renderingError);

                                        if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        break;

                                }
                            }
                            else if (subType.Value == Assistant.DetachQueue(2752))
                            {
                                // Parent points at the current container only while
                                // m_renderFormObject runs, and is set back to null after it
                                // returns.
                                objXObject[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

                                m_renderFormObject(objXObject, (graphicsState.Peek() as PdfRenderingGraphicsState), false, ancestors);

                                objXObject[PdfNames.Parent] = null;
                            }
                        }
                    }
                    else
                    {
                        // A name with no XObject resource is reported as MissingObject.
                        switch (m_renderingErrorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(Assistant.DetachQueue(2546) + resourceName.Value + Assistant.DetachQueue(2763));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                                PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.MissingObject, Assistant.DetachQueue(2546) + resourceName.Value + Assistant.DetachQueue(2763));

                                m_renderingErrors.Add(renderingError);

                                if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(renderingError.Message);
                                break;

                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BI)
                {
                    // The inline image data is read from the stream even when hidden, and the
                    // hidden check below then returns.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, ImageDecoderContext);
                    if (!m_ocEnabled)
                        return;

                    // Same drawing and error path as an image XObject, but with its own message
                    // and no resource name.
                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                RenderGraphicXObject(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }
                            else
                            {
                                RenderGraphicImage(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }

                            return;
                        }
                    }

                    switch (m_renderingErrorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(Assistant.DetachQueue(2802));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                            PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.MissingImageData, Assistant.DetachQueue(2802));

                            m_renderingErrors.Add(renderingError);

                            if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                throw new PdfInvalidDataException(renderingError.Message);
                            break;

                    }
                }
                else if (op == PdfContentStreamOperatorType.BT)
                {
                    // Increments the shared counter and stamps it on the state, then resets the
                    // text matrices. Tm and Tlm are assigned the same new PdfMatrix object, while
                    // DeployActivity gets a separate one.
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    m_loadToolboxCount++;
                    gs.LoadToolbox = m_loadToolboxCount;

                    gs.Tm = new PdfMatrix();
                    gs.Tlm = gs.Tm;

                    gs.DeployActivity = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.ET)
                {
                    // A DisconnectSymbol path on the state is applied as a clip, with true as the
                    // last argument, and then cleared. Without one, ET does nothing.
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    if (gs.DisconnectSymbol != null)
                    {
                        ClipClosedPath(gs.DisconnectSymbol, gs, PdfFillMode.Nonzero, true);

                        gs.DisconnectSymbol = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.Tm)
                {
                    // Tm and Tlm share this matrix object. DeployActivity gets a separate
                    // PdfMatrix built from it, and that is the matrix the glyph advances
                    // translate.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    gs.Tm = matrix;
                    gs.Tlm = matrix;
                    gs.DeployActivity = new PdfMatrix(matrix);
                }
                else if (op == PdfContentStreamOperatorType.Tr)
                {
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tz)
                {
                    // Tz is a percentage: Tz 50 stores 0.5, which HideImage and DisableAddin
                    // multiply into horizontal offsets.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / (double)100;
                }
                else if (op == PdfContentStreamOperatorType.Ts)
                {
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tc)
                {
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tw)
                {
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TL)
                {
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Td)
                {
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    // Tlm is translated in place, then Tm and DeployActivity are replaced by new
                    // matrices built from it. After BT or Tm, Tm and Tlm refer to one object, so
                    // the in-place translate acts on that shared object before Tm is replaced.
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.DeployActivity = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TD)
                {
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    // TD also sets the leading to minus its y operand: TD 0 -14 sets TextLeading
                    // to 14 and moves the line by (0, -14).
                    gs.TextLeading = -doubleOperands[2];

                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.DeployActivity = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TStar)
                {
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                    // Moves to the next line by minus the leading: with TextLeading 14 it
                    // translates by (0, -14).
                    gs.Tlm.Translate(0d, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.DeployActivity = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.Tf)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // ExitConfig can return null when no factory produced a font. Later text
                    // showing is then skipped, because ConnectView returns when ShowAspect is
                    // null.
                    gs.ShowAspect = ExitConfig(gs, name);
                    gs.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                {
                    // Tj takes a string and TJ an array. When hidden, both are skipped and the
                    // text position is not advanced.
                    if (m_ocEnabled)
                    {
                        ConnectView(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.SingleQuote)
                {
                    // When hidden, ' skips the line move as well as the string, so following text
                    // starts from the unmoved line.
                    if (m_ocEnabled)
                    {
                        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                        gs.Tlm.Translate(0d, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);
                        gs.DeployActivity = new PdfMatrix(gs.Tlm);

                        ConnectView(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                {
                    if (m_ocEnabled)
                    {
                        PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                        // The first numeric operand sets word spacing and the second sets
                        // character spacing, before the line move and the string. When hidden,
                        // these spacing changes are skipped too.
                        gs.WordSpacing = doubleOperands[1];
                        gs.CharacterSpacing = doubleOperands[2];

                        gs.Tlm.Translate(0d, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);
                        gs.DeployActivity = new PdfMatrix(gs.Tlm);

                        ConnectView(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Reached only for values outside the operator enum. ThrowException and
                    // ThrowExceptionForAnyErrors throw, IgnorePageContentErrors and
                    // IgnoreAllErrors record and then throw, and the two Continue modes only
                    // record.
                    string message = Assistant.DetachQueue(2887);

                    switch (m_renderingErrorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(message);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                            PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.InvalidPageContentToken, message);
                            m_renderingErrors.Add(renderingError);
                            if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || m_renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when parsing ends.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Applies the ExtGState resource named by gs. Each lookup passes the state's current value
        /// as default, so keys missing from the dictionary leave the state unchanged. An unknown
        /// resource name changes nothing and invokes no delegate.
        /// </summary>
        void SetGraphicsStateParameters(PdfCosName resourceName, PdfGraphicsState gs)
        {
            PdfCosDictionary res = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

            if (res != null)
            {
                gs.LineWidth = res.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);

                // LC and LJ are read as numbers and cast to the enums; for example, LC 1 gives
                // (PdfLineCap)1.
                gs.LineCap = (PdfLineCap)(int)res.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap);
                gs.LineJoin = (PdfLineJoin)(int)res.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin);
                gs.MiterLimit = res.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);

                gs.FillAlpha = res.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                gs.StrokeAlpha = res.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

                // SMask as a dictionary builds a new soft mask into ResolveControl. As a name,
                // only one fixed name clears it; any other name keeps the current mask.
                PdfCosDictionary smask = res[PdfNames.SMask] as PdfCosDictionary;

                if (smask != null)
                {
                    (gs as PdfRenderingGraphicsState).ResolveControl = GraphicSoftMask.BuildActivity(smask, m_dataSegment);
                }
                else
                {
                    PdfCosName smasknname = res[PdfNames.SMask] as PdfCosName;

                    if (smasknname != null)
                    {
                        if (smasknname.Value == (Assistant.DetachQueue(2960)))
                        {
                            (gs as PdfRenderingGraphicsState).ResolveControl = null;
                        }
                    }
                }

                // The save delegate runs before the blend mode is parsed, so it sees the new line,
                // alpha and mask values even when the parse fails.
                m_saveState(gs as PdfRenderingGraphicsState);

                try
                {
                    // BM defaults to a fixed string, and a second fixed string is mapped to that
                    // same default.
                    string bm = res.GetKeyValueAsString(PdfNames.BM, Assistant.DetachQueue(2971));

                    if (bm == Assistant.DetachQueue(2986))
                        bm = Assistant.DetachQueue(2971);

                    // Substring(1) drops the first character before a case-insensitive Enum.Parse.
                    // A name not in PdfBlendMode, or an empty bm where Substring(1) throws, lands
                    // in the empty catch, which keeps the previous BlendMode and skips
                    // RequestState.
                    gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);

                    RequestState(gs as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks up the shading resource by name and builds it with the dictionary overload. A
        /// missing resource yields null.
        /// </summary>
        private GraphicShading GetGraphicsShading(PdfGraphicsState gs, PdfCosName resourceName)
        {
            PdfCosDictionary shadingDict = (context as PdfContentStreamContainer).GetShadingResource(resourceName);

            return GetGraphicsShading(gs, shadingDict);
        }

        /// <summary>
        /// Accepts a shading dictionary or a pattern dictionary. A dictionary with PatternType is
        /// unwrapped to its Shading entry, and its Matrix, if present, becomes the shading's Matrix
        /// and CTM. Otherwise Matrix is a new PdfMatrix and CTM is built from the state's CTM.
        /// Returns null when there is no dictionary, no Shading entry, or TestStub yields none.
        /// </summary>
        private GraphicShading GetGraphicsShading(PdfGraphicsState gs, PdfCosDictionary shadingDict)
        {
            GraphicShading shading = null;
            PdfMatrix patternMatrix = null;

            if (shadingDict != null)
            {
                if (shadingDict[PdfNames.PatternType] != null)
                {
                    PdfCosArray mArr = shadingDict[PdfNames.Matrix] as PdfCosArray;

                    if (mArr != null)
                    {
                        double[] values = PaneAttribute.DetachQueue(mArr);

                        // Only the first six values are used: [2 0 0 2 10 10] becomes PdfMatrix(2,
                        // 0, 0, 2, 10, 10).
                        patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }

                    shadingDict = shadingDict[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDict != null)
                {
                    shading = GraphicShading.TestStub(shadingDict, m_dataSegment);
                }
            }

            if (shading != null)
            {
                if (patternMatrix != null)
                {
                    // Both properties get the one pattern matrix object, and the state's current
                    // CTM plays no part for pattern shadings.
                    shading.Matrix = patternMatrix;

                    shading.CTM = patternMatrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();

                    shading.CTM = new PdfMatrix(gs.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Resolves the font for Tf and sets gs.FontDictionary. A missing resource is reported and
        /// replaced by a built-in Type1 dictionary. Lookup goes to the per-instance cache by
        /// resource ID first, then to the shared cache by object number, and only then to a
        /// ProcessSite factory chosen from Subtype, CharProcs or DescendantFonts. A non-null result
        /// is cached under the resource ID, and under the object number when that is not 0.
        /// </summary>
        private ReferenceContext ExitConfig(PdfGraphicsState gs, PdfCosName name)
        {
            ReferenceContext font = null;

            //get unique font resource id
            string fontResourceID = Assistant.DetachQueue(3093) + name.Value;
            long fontObjectNumber = 0;

            PdfCosDictionary res = (context as PdfContentStreamContainer).GetFontResource(name);

            // ThrowExceptionForAnyErrors throws at once and IgnoreAllErrors records and then
            // throws. The other modes, ThrowException included, record the error and go on with
            // the placeholder font.
            if (res == null)
            {
                string message = Assistant.DetachQueue(3098) + name.Value + Assistant.DetachQueue(3109);

                switch (m_renderingErrorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

                        PdfRenderingError renderingError = new PdfRenderingError(con_depth, PdfRenderingErrorType.MissingObject, message);
                        m_renderingErrors.Add(renderingError);
                        if (m_renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                //create dummy font
                res = new PdfCosDictionaryContainer();

                // On this path fontObjectNumber stays 0, so the placeholder font is cached only
                // under the resource ID.
                res[PdfNames.Type] = PdfNames.Font;
                res[PdfNames.Subtype] = PdfNames.Type1;
                res[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                res[PdfNames.BaseFont] = new PdfCosName(Assistant.DetachQueue(3142));
            }
            else
            {
                PdfCosDictionaryContainer resdict = res as PdfCosDictionaryContainer;

                // Only a PdfCosDictionaryContainer supplies an object number. Any other dictionary
                // keeps 0 and bypasses the shared cache.
                if (resdict != null)
                    fontObjectNumber = resdict.OriginalObjectNumber;
            }

            gs.FontDictionary = res;

            // A cache hit still leaves gs.FontDictionary set to the dictionary found in this call.
            if (m_resolvedFontResources.ContainsKey(fontResourceID))
            {
                font = (ReferenceContext)m_resolvedFontResources[fontResourceID];
            }
            else if (fontObjectNumber != 0 && m_resolvedFontObjects.ContainsKey(fontObjectNumber))
            {
                // The object-number cache lets one font object that is reached under different
                // resource names, or by another holder of the same dictionary, be built only once.
                font = (ReferenceContext)m_resolvedFontObjects[fontObjectNumber];
            }
            else
            {
                PdfCosName subType = res[PdfNames.Subtype] as PdfCosName;

                PdfCosObject descendant = res[PdfNames.DescendantFonts];
                PdfCosObject charProcs = res[PdfNames.CharProcs];

                // Subtype is compared with five fixed strings. The first goes to
                // ProcessSite.DetachQueue and the fifth to ProcessSite.BuildActivity; the other
                // three, and any unmatched value, go to GeneratePlugin.
                if (subType != null)
                {
                    if (subType.Value == Assistant.DetachQueue(3163))
                    {
                        font = ProcessSite.DetachQueue(res, this.m_fontSubstitution);
                    }
                    else if (subType.Value == Assistant.DetachQueue(3176))
                    {
                        font = ProcessSite.GeneratePlugin(res, this.m_fontSubstitution);
                    }
                    else if (subType.Value == Assistant.DetachQueue(3189))
                    {
                        font = ProcessSite.GeneratePlugin(res, this.m_fontSubstitution);
                    }
                    else if (subType.Value == Assistant.DetachQueue(3206))
                    {
                        font = ProcessSite.GeneratePlugin(res, this.m_fontSubstitution);
                    }
                    else if (subType.Value == Assistant.DetachQueue(3225))
                    {
                        font = ProcessSite.BuildActivity(res);
                    }
                    else
                    {
                        font = ProcessSite.GeneratePlugin(res, this.m_fontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    // Without a Subtype, CharProcs is tested first and selects BuildActivity, as
                    // the fifth subtype string does. DescendantFonts selects DetachQueue, as the
                    // first does, and anything else uses GeneratePlugin.
                    font = ProcessSite.BuildActivity(res);
                }
                else if (descendant != null)
                {
                    font = ProcessSite.DetachQueue(res, this.m_fontSubstitution);
                }
                else
                {
                    font = ProcessSite.GeneratePlugin(res, this.m_fontSubstitution);
                }

                // A null font is not cached, so the next Tf with that name runs the factories
                // again.
                if (font != null)
                {
                    m_resolvedFontResources[fontResourceID] = font;

                    if (fontObjectNumber != 0)
                        m_resolvedFontObjects[fontObjectNumber] = font;
                }
            }

            return font;
        }

        /// <summary>
        /// Runs one text-showing operator. When a font is set, it starts a new gs.Allocate list,
        /// lays out each string and applies each TJ number, then hands the state to the region
        /// callback and calls PrintActivity on GraphicPath. TJ elements that are neither strings
        /// nor numbers are ignored.
        /// </summary>
        private void ConnectView(PdfCosObject op)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

            if (gs.ShowAspect == null)
                return;

            // A fresh list for each operator, so the callback receives only this operator's
            // glyphs.
            gs.Allocate = new List<GlyphDisplayContext>();

            if (op.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = (PdfCosArray)op;

                // Example for a TJ number: 250 at FontSize 12 gives an adjustment of -250 * 12 *
                // 0.001 = -3. In the x direction, HideImage then scales it by HorizontalScaling.
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        CleanNode(gs, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // The number is in thousandths of a unit of text space.
                        // This amount is subtracted from the current horizontal or
                        // vertical coordinate, depending on which writing mode is In effect.
                        HideImage(gs, -((PdfCosNumber)array[i]).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (op.Type == PdfCosObjectType.String)
            {
                PdfCosString str = op as PdfCosString;

                CleanNode(gs, str);
            }

            m_registerRegionEliminationCallback(gs);

            GraphicPath.PrintActivity();
        }
        /// <summary>
        /// Walks the string one character code at a time. The font's AllocateResource decodes a
        /// code at position i and reports its byte length, and AllocateReference maps the code to a
        /// CID. Codes whose CID is negative are not placed and get no glyph advance, but i still
        /// moves past them.
        /// </summary>
        private void CleanNode(PdfRenderingGraphicsState gs, PdfCosString value)
        {
            byte[] bytes = value.BinaryValue;

            int i = 0;    // Iterates through the bytes.
            int code = 0; // Character code of the current group of one or more bytes
            int length = 0; // Length of the bytes in bytes
            int cid = -1;

            while (i < bytes.Length)
            {
                code = gs.ShowAspect.CheckAssistant.AllocateResource(bytes, i, out length);

                cid = gs.ShowAspect.CheckAssistant.AllocateReference(code);

                if (cid >= 0)
                {
                    // DisableAddin receives the CID, not the raw code.
                    DisableAddin(gs, cid);
                }

                // Word spacing is added only for a single-byte code 32, after that character's own
                // advance; a multi-byte code of 32 gets none. Example: in "A B" with Tw 2, the
                // space moves by its width plus 2.
                if (code == 32 && length == 1)
                {
                    HideImage(gs, gs.WordSpacing);
                }

                i += length;
            }
        }

        /// <summary>
        /// Moves the glyph position by adjustment without drawing anything. When
        /// ShowAspect.OpenStream is true it moves along x, scaled by HorizontalScaling; otherwise
        /// along y, unscaled. Example: adjustment -3 with HorizontalScaling 0.5 moves x by -1.5.
        /// </summary>
        private void HideImage(PdfRenderingGraphicsState gs, double adjustment)
        {
            if (gs.ShowAspect.OpenStream)
            {
                gs.DeployActivity.Translate(adjustment * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.DeployActivity.Translate(0, adjustment);
            }
        }


        /// <summary>
        /// Places one glyph, optionally builds its outline, then advances DeployActivity. It
        /// records a GlyphDisplayContext holding the glyph index and the position from
        /// DeployActivity times the font-size matrix, and attaches a GlyphDefinition unless the
        /// font rules below skip it. ShowAspect.OpenStream picks the layout: true gives a
        /// horizontal advance, false gives a pre-shift and a restore around a vertical advance.
        /// </summary>
        private void DisableAddin(PdfRenderingGraphicsState gs, int code)
        {
            // Text rendering matrix = [ Tfs*Th 0 0 Tfs 0 Trise ]
            PdfMatrix textRenderingMatrix = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);

            int glyphIndex = gs.ShowAspect.DisposeXmlFile(code);

            // Calculate glyph displacement.
            PdfMatrix TextLineMatrix = null;

            // When OpenStream is false, DeployActivity is saved, then shifted back by
            // m_operands[3] and [4] from QuoteNode, times 0.001 and FontSize. Example: 500 and 880
            // at size 10 shift it by (-5, -8.8).
            if (!gs.ShowAspect.OpenStream)
            {
                TextLineMatrix = new PdfMatrix(gs.DeployActivity);

                gs.ShowAspect.QuoteNode(code, m_operands);

                double bbx = m_operands[2];
                double bby = m_operands[3];
                double bbx1 = m_operands[4];

                double dsp = bby * 0.001;
                double dsp1 = bbx1 * 0.001;

                double dspx = dsp * gs.FontSize;
                double dspy = dsp1 * gs.FontSize;

                gs.DeployActivity.Translate(-dspx, -dspy);
            }

            // Take the text matrix and multiply it with the text rendering matrix.
            PdfMatrix displacement = new PdfMatrix(gs.DeployActivity);
            // The product is built on a new PdfMatrix, so DeployActivity itself is left out of the
            // multiplication.
            displacement.Multiply(textRenderingMatrix);

            // For the first glyph of the operator, AttachTreeNode takes the placement matrix with
            // its translation set to zero.
            if (gs.Allocate.Count == 0)
            {
                gs.AttachTreeNode = new PdfMatrix(displacement);
                gs.AttachTreeNode.TX = 0;
                gs.AttachTreeNode.TY = 0;

            }

            GlyphDisplayContext dg = new GlyphDisplayContext();
            dg.GlyphIndex = glyphIndex;
            dg.X = displacement.TX;
            dg.Y = displacement.TY;

            gs.Allocate.Add(dg);

            // Find the width in text space units of the string to be rendered.
            gs.ShowAspect.EnablePartition(code, m_operands);
            // EnablePartition puts the advance width in m_operands[2] in thousandths, as the
            // horizontal advance below multiplies it by 0.001 and FontSize.
            double advWidth = m_operands[2];

            // An outline is built unless the font's OpenCommand equals ClientSet.lockHeader, or
            // the glyph is code 32 with glyph index 0 in a font whose CheckAssistant.PrintServer
            // equals a fixed string. A skipped glyph is still placed and advanced.
            if (gs.ShowAspect.LoadImage.ProcessLine.OpenCommand != ClientSet.lockHeader)
            {
                if (!(code == 32 && glyphIndex == 0 && gs.ShowAspect.CheckAssistant.PrintServer == Assistant.DetachQueue(3238)))
                {
                    // For one fixed BaseFont name the width handed to DisconnectDomain is 0. The
                    // advance below still uses m_operands[2].
                    if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == Assistant.DetachQueue(3271))
                        advWidth = 0;

                    // GraphicPath is also the content stream's path object, so PrintActivity is
                    // called on it before DisconnectDomain writes the outline into it.
                    GraphicPath.PrintActivity();

                    GlyphDefinition glyph = gs.ShowAspect.LoadImage.ProcessLine.DisconnectDomain(glyphIndex, gs.ShowAspect, advWidth, GraphicPath);

                    dg.VectorGlyph = glyph;
                }
            }

            if (gs.ShowAspect.OpenStream)
            {
                // Horizontal advance = (width × 0.001 × FontSize + CharacterSpacing) ×
                // HorizontalScaling. Example: width 600, size 12, Tc 0.5 and scaling 1 give 7.2 +
                // 0.5 = 7.7.
                double tx = ((m_operands[2] * 0.001 * gs.FontSize) + gs.CharacterSpacing) * gs.HorizontalScaling;

                gs.DeployActivity.Translate(tx, 0);
            }
            else
            {
                // Vertical advance: QuoteNode refills m_operands, and ty = m_operands[2] × 0.001 ×
                // FontSize + CharacterSpacing, with no horizontal scaling. DeployActivity goes
                // back to the matrix saved before the pre-shift and then moves by ty; for example,
                // -1000 at size 10 with Tc 0 gives -10.
                gs.ShowAspect.QuoteNode(code, m_operands);

                double ty = (m_operands[2] * 0.001 * gs.FontSize + gs.CharacterSpacing);

                gs.DeployActivity = TextLineMatrix;
                gs.DeployActivity.Translate(0, ty);
            }
        }

        /// <summary>
        /// Decides the visibility of a BDC property dictionary and returns true when there is no
        /// destination page info. One fixed Type value marks a single group, evaluated by CheckOCG.
        /// Another marks a membership dictionary, whose OCGs entry, an array or a lone dictionary,
        /// is evaluated per group and combined by the policy P. Any other Type, a missing OCGs
        /// entry or an unknown policy yields true.
        /// </summary>
        internal bool CheckOC(PdfCosDictionary OCDict, PdfLayerRenderTarget renderTarget)
        {
            bool ocstate = true;

            if (m_destinationPageInfo != null)
            {
                string dicttype = OCDict.GetKeyValueAsString(PdfNames.Type, "");

                if (dicttype == Assistant.DetachQueue(3286))
                {
                    ocstate = CheckOCG(OCDict, renderTarget);
                }
                else if (dicttype == Assistant.DetachQueue(3295))
                {
                    PdfCosArray ocgs = OCDict[PdfNames.OCGs] as PdfCosArray;

                    if (ocgs == null)
                    {
                        PdfCosDictionary ocgsdict = OCDict[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocgsdict != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocgsdict);
                        }
                    }

                    if (ocgs != null)
                    {
                        bool[] states = new bool[ocgs.Length];

                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            states[i] = CheckOCG(ocgs[i] as PdfCosDictionary, renderTarget);
                        }

                        // P defaults to the string tested by the second policy branch, so a
                        // membership dictionary without P is visible when any of its groups is
                        // visible.
                        string policy = OCDict.GetKeyValueAsString(PdfNames.P, Assistant.DetachQueue(3306));

                        // The four policies, in order: all groups visible; any visible; none
                        // visible, as a negated any; not all visible, as a negated all. For states
                        // [true, false] they give false, true, false and true. With an empty OCGs
                        // array, the first gives true and the second gives false.
                        if (policy == Assistant.DetachQueue(3319))
                        {
                            ocstate = true;

                            for (int i = 0; i < states.Length; i++)
                            {
                                ocstate &= states[i];
                            }
                        }
                        else if (policy == Assistant.DetachQueue(3306))
                        {
                            ocstate = false;

                            for (int i = 0; i < states.Length; i++)
                            {
                                ocstate |= states[i];
                            }
                        }
                        else if (policy == Assistant.DetachQueue(3332))
                        {
                            ocstate = false;

                            for (int i = 0; i < states.Length; i++)
                            {
                                ocstate |= states[i];
                            }

                            ocstate = !ocstate;
                        }
                        else if (policy == Assistant.DetachQueue(3347))
                        {
                            ocstate = true;

                            for (int i = 0; i < states.Length; i++)
                            {
                                ocstate &= states[i];
                            }

                            ocstate = !ocstate;
                        }
                    }
                }
            }

            return ocstate;
        }

        /// <summary>
        /// Computes one group's visibility, and an Undefined target means visible. The start value
        /// is true only when PdfCustomNames.ViewState equals the fixed string that yields true in
        /// the checks below. A Usage dictionary can override it, first from View/ViewState and
        /// then, for the Print or Export target, from PrintState or ExportState, so the
        /// target-specific entry wins. Values other than the two fixed strings leave the result
        /// unchanged.
        /// </summary>
        private bool CheckOCG(PdfCosDictionary OCGDict, PdfLayerRenderTarget renderingtarget)
        {
            if (renderingtarget == PdfLayerRenderTarget.Undefined)
                return true;

            bool ocstate = OCGDict.GetKeyValueAsString(PdfCustomNames.ViewState, "") == Assistant.DetachQueue(3362);

            PdfCosDictionary usage = OCGDict[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                string viewstate;

                if (view != null)
                {
                    viewstate = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewstate == Assistant.DetachQueue(3362))
                        ocstate = true;
                    else if (viewstate == Assistant.DetachQueue(3369))
                        ocstate = false;
                }

                // Targets other than Print and Export use only the View entry.
                switch (renderingtarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string printstate = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printstate == Assistant.DetachQueue(3362))
                                ocstate = true;
                            else if (printstate == Assistant.DetachQueue(3369))
                                ocstate = false;
                        }

                        break;
                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;

                        if (export != null)
                        {
                            string exportstate = export.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (exportstate == Assistant.DetachQueue(3362))
                                ocstate = true;
                            else if (exportstate == Assistant.DetachQueue(3369))
                                ocstate = false;
                        }

                        break;
                }
            }

            return ocstate;
        }
    }
}
