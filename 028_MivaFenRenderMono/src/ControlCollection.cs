/*
 * Interprets the operators of a PDF content stream one at a time in HandleOperator. It keeps the
 * graphics state stack, the current path, a pending clip path and text positioning up to date, and
 * passes paths, images, shadings, forms and glyph runs to handler delegates that the owning code
 * assigns to the internal fields. q and Q push copies of the top state and return popped ones to
 * graphicsStatePool, so FormatSelection can refill them later. Marked-content operators maintain
 * visibilityStack and isVisible through DisposeStore and SearchPackage, and painting, image,
 * shading and text-showing operators check isVisible. Fonts chosen by Tf come from CheckReference
 * through a per-instance cache and a caller-supplied cache keyed by object number. Problems are
 * appended to the caller's renderingErrors list or thrown, as errorHandling decides.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Rendering.RenderingSurfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Globalization;

    internal partial class ControlCollection : PdfContentParser
    {
        #region Fields

        /// <summary>
        /// Page number stamped on each PdfRenderingError created here.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Graphics state objects popped by Q, kept so that FormatSelection can hand them out again
        /// for later q operators.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> graphicsStatePool;
        /// <summary>
        /// Caller-supplied list that recoverable errors are appended to; the reference itself is
        /// stored, so the caller sees entries as they are added.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;
        private bool contentFlag;
        /// <summary>
        /// Passed on to GraphicSoftMask.SelectTreeNode and GraphicShading.ResolveActivity.
        /// </summary>
        private int renderingLevel;
        /// <summary>
        /// When null, DisposeStore treats all optional content as visible.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// Preview turns off marked-content tracking in HandleOperator and makes SearchPackage
        /// report every group as visible.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC; isVisible mirrors the top entry, or true when the stack
        /// is empty, and decides whether painting, images, shadings and text showing take effect.
        /// </summary>
        private Stack<bool> visibilityStack;
        private bool isVisible;
        private string instanceId;
        /// <summary>
        /// Scratch buffer filled by the font's SortTemplate and ResolveEmulator in CloseCondition;
        /// elements 2, 3 and 4 are read, each right after the fill call it depends on.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// Path built by the path construction operators and reset by AttachStream after each
        /// painting operator or n.
        /// </summary>
        private ExtensibleGraphicPath currentPath;
        /// <summary>
        /// Pending clip set by W or Ws; it refers to the same object as currentPath and is used by
        /// the next painting operator or n, or dropped by Q.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        private PdfFillMode clipFillMode;
        private int clipDepth;
        /// <summary>
        /// Running count of BT operators, stamped on the top state as ClearControl.
        /// </summary>
        private int textObjectIndex;
        protected PdfImageDecoderContext imageDecoderContext;
        /// <summary>
        /// Decides between throwing and recording on errors; starts as IgnorePageContentErrors and
        /// can be changed through LoadCondition.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;
        internal PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// Delegates set by the owning code and invoked directly by HandleOperator and the text
        /// helpers, so each one an operator uses must be assigned before content reaching that
        /// operator is parsed.
        /// </summary>
        internal Directory layerHandler;
        internal ConditionLayout borderHandler;
        internal FunctionLayout lineWidthHandler;
        internal ProcessService drawListHandler;
        internal PaneAttribute graphicsStateSaveEvent;
        internal DeviceOptions graphicsStateRestoreEvent;
        internal TeltanexLoader shadingPainter;
        internal ControlTable graphicsStateHandler;
        internal OutlineProvider blendModeHandler;
        internal DeploymentProvider imageHandler;
        internal DeploymentProvider shapeHandler;
        internal PathResolver formHandler;
        internal OptionsProvider resourceHandler;
        internal ToolboxProvider textRenderingHandler;
        private Dictionary<string, PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// fontCache maps FONTDICT-prefixed resource names to font handlers for this instance;
        /// sharedFontCache, supplied by the caller, maps font object numbers to handlers and is
        /// written back, so instances given the same dictionary reuse fonts built by one another.
        /// </summary>
        private Dictionary<string, object> fontCache;
        private Dictionary<long, object> sharedFontCache;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds a parser that starts from a fresh PdfRenderingGraphicsState, with clipDepth and
        /// textObjectIndex at 0. The base constructor's initial state is popped and replaced, so
        /// the top of the stack is a PdfRenderingGraphicsState, which the casts in HandleOperator
        /// rely on.
        /// </summary>
        internal ControlCollection(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool contentFlag, int renderingLevel)
            : base(null, content)
        {
            this.instanceId = Guid.NewGuid().ToString();

            PdfGraphicsState graphicsState = this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A supplied path is reused after ResolveActivity is called on it; with null a new
            // ExtensibleGraphicPath is created.
            if (path == null)
            {
                this.currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = path;
                this.currentPath.ResolveActivity();
            }

            this.colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            this.fontCache = new Dictionary<string, object>();
            this.sharedFontCache = sharedFontCache;

            this.glyphMetrics = new double[64];

            this.clipDepth = 0;
            this.textObjectIndex = 0;

            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;

            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.contentFlag = contentFlag;

            this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();

            this.renderingLevel = renderingLevel;
        }

        /// <summary>
        /// Builds a parser that continues from initialGraphicsState: the top of the stack becomes
        /// the object FormatSelection fills from it, and clipDepth and textObjectIndex carry on
        /// from its ClipDepth and ClearControl.
        /// </summary>
        internal ControlCollection(PdfRenderingGraphicsState initialGraphicsState, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool contentFlag, int renderingLevel)
            : base(null, initialGraphicsState, content)
        {
            // The pool is created before anything else because FormatSelection reads
            // graphicsStatePool.Count a few lines below.
            this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();

            this.instanceId = Guid.NewGuid().ToString();

            this.graphicsState.Pop();
            // With the pool still empty, FormatSelection returns a new PdfRenderingGraphicsState
            // filled from initialGraphicsState, and that object, not initialGraphicsState itself,
            // goes on the stack.
            this.graphicsState.Push(this.FormatSelection(initialGraphicsState));

            if (path == null)
            {
                this.currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                this.currentPath = path;
                this.currentPath.ResolveActivity();
            }

            this.colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            this.fontCache = new Dictionary<string, object>();
            this.sharedFontCache = sharedFontCache;

            this.glyphMetrics = new double[64];

            this.clipDepth = initialGraphicsState.ClipDepth;
            this.textObjectIndex = initialGraphicsState.ClearControl;

            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;

            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.contentFlag = contentFlag;

            this.renderingLevel = renderingLevel;
        }

        #endregion Constructors

        #region Internal Properties

        /// <summary>
        /// Exposes clipDepth, which the second constructor seeds from the initial state's
        /// ClipDepth.
        /// </summary>
        internal int GenerateToolbar
        {
            get { return this.clipDepth; }
            set { this.clipDepth = value; }
        }

        /// <summary>
        /// Exposes textObjectIndex, the BT counter that BT increments.
        /// </summary>
        internal int EditDrive
        {
            get { return this.textObjectIndex; }
            set { this.textObjectIndex = value; }
        }

        /// <summary>
        /// Decoder context handed to both inline image parsing and image XObject decoding.
        /// </summary>
        internal PdfImageDecoderContext CopyControl
        {
            get { return this.imageDecoderContext; }
            set { this.imageDecoderContext = value; }
        }

        /// <summary>
        /// Error mode consulted by every error branch in HandleOperator and CheckReference.
        /// </summary>
        internal PdfRenderingErrorHandling LoadCondition
        {
            get { return this.errorHandling; }
            set { this.errorHandling = value; }
        }

        #endregion Internal Properties

        #region Private Methods

        /// <summary>
        /// Returns the state pushed by q or by the second constructor: an object popped from
        /// graphicsStatePool when one is there, otherwise a new one, in either case refreshed by
        /// UpdateFromGraphicsState from newGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState FormatSelection(PdfRenderingGraphicsState newGraphicsState)
        {
            PdfRenderingGraphicsState retVal;

            if (this.graphicsStatePool.Count == 0)
            {
                retVal = new PdfRenderingGraphicsState();
            }
            else
            {
                retVal = this.graphicsStatePool.Pop();
            }

            retVal.UpdateFromGraphicsState(newGraphicsState);

            return retVal;
        }

        /// <summary>
        /// Ends the current path after painting or n: drops the pending clip and calls ReplaceGroup
        /// on currentPath, the object clipPath may have pointed at.
        /// </summary>
        private void AttachStream()
        {
            this.clipPath = null;
            this.currentPath.ReplaceGroup();
        }

        #endregion Private Methods

        #region PdfContentStreamParser Overrides

        /// <summary>
        /// Called once per parsed operator with numeric operands from index 1 of doubleOperands,
        /// object operands in order, and the ancestors set that is passed on to the pattern and
        /// form handlers. Each branch updates the top graphics state, the path, the clip, the
        /// visibility stack or text positioning, and painting branches call the handler delegates.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                // Numeric operands start at index 1 throughout this method; element 0 is what the
                // message reports as the numeric operand count.
                string message = string.Format(CultureInfo.CurrentCulture, "Invalid page content stream operator \"{0}\" with operands: ({1} numeric operand count, {2} object operand count).", op, doubleOperands[0], objectOperands.Count);

                // For a bad operator the two Throw modes throw before anything is recorded;
                // otherwise the error is added to renderingErrors, IgnorePageContentErrors and
                // IgnoreAllErrors then throw with its message, and any other mode returns so the
                // operator is dropped and parsing goes on.
                if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, message);
                this.renderingErrors.Add(error);

                if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }

                return;
            }

            // Marked content is tracked only when the target is not Preview; in Preview BDC, BMC
            // and EMC return at once and isVisible stays true.
            if (op == PdfContentStreamOperatorType.BDC)//4342851
            {
                if (this.layerRenderTarget != PdfLayerRenderTarget.Preview)
                {
                    bool flag = true;

                    // Only a property list of the form /OC /Name with at least two object operands
                    // is evaluated; another tag, an operand of another type or a name
                    // GetPropertyResource does not resolve leaves flag true.
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;

                        if (tag != null)
                        {
                            if (tag.Value == "OC")
                            {
                                PdfCosName name = objectOperands[1] as PdfCosName;

                                if (name != null)
                                {
                                    PdfCosDictionary ocg = (this.context as PdfContentStreamContainer).GetPropertyResource(name);

                                    if (ocg != null)
                                    {
                                        flag = this.DisposeStore(ocg, this.layerRenderTarget);
                                    }
                                }
                            }
                        }
                    }

                    // ANDing with the enclosing visibility keeps content inside a hidden group
                    // hidden even when the inner group is on. Example: an outer BDC evaluating
                    // false pushes false; an inner BDC evaluating true then pushes false && true,
                    // which is false.
                    flag = flag && this.isVisible;

                    this.visibilityStack.Push(flag);

                    this.isVisible = flag;
                }

                return;
            }

            // BMC carries no optional content, so it pushes the current top, or true on an empty
            // stack, giving the matching EMC an entry to pop without changing visibility.
            if (op == PdfContentStreamOperatorType.BMC)//4345155
            {
                if (this.layerRenderTarget != PdfLayerRenderTarget.Preview)
                {
                    bool flag = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;

                    this.visibilityStack.Push(flag);
                }

                return;
            }

            // Pops one level, tolerating an extra EMC on an empty stack, and restores isVisible
            // from the new top, or true when empty. Trace: a hidden BDC, a BMC and one EMC leave
            // [false] and content hidden; the next EMC empties the stack and content shows again.
            if (op == PdfContentStreamOperatorType.EMC)//4541763
            {
                if (this.layerRenderTarget != PdfLayerRenderTarget.Preview)
                {
                    if (this.visibilityStack.Count > 0)
                    {
                        this.visibilityStack.Pop();
                    }

                    this.isVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
                }

                return;
            }

            // Pushes a copy of the current top obtained through FormatSelection, then gives the
            // new top to graphicsStateSaveEvent, so later changes go to the copy and Q can discard
            // them.
            if (op == PdfContentStreamOperatorType.q)//113
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                this.graphicsState.Push(this.FormatSelection(graphicsState as PdfRenderingGraphicsState));

                this.graphicsStateSaveEvent(this.graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.qq)//29041
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                this.graphicsState.Push(this.FormatSelection(graphicsState as PdfRenderingGraphicsState));

                this.graphicsStateSaveEvent(this.graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)//81
            {
                // A pending clip from W or Ws is discarded on restore, before any state is popped.
                this.clipPath = null;

                // The bottom entry is kept, so a Q with one state on the stack is treated as an
                // underflow rather than popping it.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();

                    PdfGraphicsState previousGraphicsState = this.graphicsState.Pop();

                    // Peek and Pop return the same object, which goes back to graphicsStatePool
                    // for a later q; graphicsStateRestoreEvent then receives the state now on top.
                    this.graphicsStatePool.Push(graphicsState as PdfRenderingGraphicsState);

                    graphicsState = this.graphicsState.Peek();

                    this.graphicsStateRestoreEvent(graphicsState as PdfRenderingGraphicsState);
                }
                else
                {
                    // Underflow uses the same mode rules as an invalid operator, with the
                    // PdfXRender_E3 resource string as message and TooManyGraphicsStateRestores as
                    // the error type.
                    if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(MivaFen.Resources.Strings.PdfXRender_E3);
                    }

                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, MivaFen.Resources.Strings.PdfXRender_E3);
                    this.renderingErrors.Add(error);

                    if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)//26483
            {
                // Applies the named ExtGState resource to the top state in place; TestDirectory
                // does the work.
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.TestDirectory(name, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)//17235
            {
                // CS hands the name to RemoveView and cs to QuoteTeltanex; RG, K and G reuse
                // RemoveView, and rg, k and g reuse QuoteTeltanex, with the device space names.
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.RemoveView(name);
            }
            else if (op == PdfContentStreamOperatorType.cs)//25459
            {
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.QuoteTeltanex(name);
            }
            else if (op == PdfContentStreamOperatorType.SC)//21315
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                // The color array is sized by the stroke space's ColorComponentCount and filled
                // from numeric operand 1 onward; with a three-component space, 0.2 0.4 0.6 SC
                // yields [0.2, 0.4, 0.6].
                double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.StrokeColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.SCN)//5456718
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                // With no stroke color space set, SCN is ignored. For a Pattern space, object
                // operand 0 names a Patterns resource and its string form is stored in
                // StrokeColorSpaceID; a pattern that does not resolve leaves the color as it was.
                if (graphicsState.StrokeColorSpace != null)
                {
                    if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            // PatternType 1 goes to resourceHandler with true marking the stroke
                            // side; PatternType 2 gets a fresh StrokePattern whose Shading comes
                            // from PrintResource given the pattern dictionary, so the pattern's
                            // Matrix is used. Any other type, including an absent PatternType read
                            // as 0, changes nothing more.
                            if (patternType == 1) //Tiling Pattern
                            {
                                // For a PaintType 2 tiling pattern (PaintType defaults to 1), four
                                // numeric operands are copied as the stroke color before
                                // resourceHandler runs, whatever the component count of the
                                // underlying space.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] operands = new double[4];
                                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                                    graphicsState.StrokeColor = operands;
                                }

                                this.resourceHandler(pattern, graphicsState as PdfRenderingGraphicsState, true, ancestors);
                            }
                            else if (patternType == 2) //Shading Pattern
                            {
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = this.PrintResource(graphicsState, pattern);
                            }
                        }
                    }
                    else
                    {
                        // A non-pattern space sizes the color from ColorComponentCount, as SC
                        // does.
                        double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                        graphicsState.StrokeColor = operands;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)//29539
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                // Fill counterpart of SC, sized by FillColorSpace.ColorComponentCount.
                double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.FillColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.scn)//7562094
            {
                // Same logic as SCN on the fill side: FillColorSpaceID, FillColor and FillPattern
                // are set, and resourceHandler receives false instead of true.
                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                if (graphicsState.FillColorSpace != null)
                {
                    if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        graphicsState.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) //Tiling Pattern
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] operands = new double[4];
                                    Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                                    graphicsState.FillColor = operands;
                                }

                                this.resourceHandler(pattern, graphicsState as PdfRenderingGraphicsState, false, ancestors);
                            }
                            else if (patternType == 2) //Shading Pattern
                            {
                                (graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = this.PrintResource(graphicsState, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                        graphicsState.FillColor = operands;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)//21063
            {
                // DeviceRGB goes through RemoveView, the call CS makes, before the array is sized
                // from StrokeColorSpace, so the sizing sees whatever space that call leaves; rg,
                // K, k, G and g keep the same order with their own names.
                this.RemoveView(PdfNames.DeviceRGB);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.StrokeColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.rg)//29287
            {
                this.QuoteTeltanex(PdfNames.DeviceRGB);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.FillColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.K)//75
            {
                this.RemoveView(PdfNames.DeviceCMYK);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.StrokeColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.k)//107
            {
                this.QuoteTeltanex(PdfNames.DeviceCMYK);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.FillColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.G)//71
            {
                this.RemoveView(PdfNames.DeviceGray);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.StrokeColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.g)//103
            {
                this.QuoteTeltanex(PdfNames.DeviceGray);

                PdfGraphicsState graphicsState = this.graphicsState.Peek();

                double[] operands = new double[graphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, operands, 0, operands.Length);

                graphicsState.FillColor = operands;
            }
            else if (op == PdfContentStreamOperatorType.cm)//25453
            {
                // The six numeric operands form a PdfMatrix that is multiplied into the top
                // state's CTM in place, so the change lasts until a Q pops this state.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)//109
            {
                // Path construction operators (m, l, re, c, v, y, h) only extend currentPath;
                // nothing is drawn and isVisible is not consulted until a painting operator
                // arrives.
                this.currentPath.CloneReference(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)//108
            {
                this.currentPath.ListBuilder(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)//29285
            {
                // re is expanded into the corners (x,y), (x+w,y), (x+w,y+h), (x,y+h); for 10 20 30
                // 40 re that is (10,20), (40,20), (40,60), (10,60).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                this.currentPath.CloneReference(x, y);
                this.currentPath.ListBuilder(x + width, y);
                this.currentPath.ListBuilder(x + width, y + height);
                this.currentPath.ListBuilder(x, y + height);
                // DisconnectFile is the call h makes; after it, ExitActivity receives the
                // rectangle's origin (x, y) again.
                this.currentPath.DisconnectFile();
                this.currentPath.ExitActivity(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)//99
            {
                // c passes six operands to CleanSolution; v and y each pass four, to SortBuilder
                // and ClearServer respectively.
                this.currentPath.CleanSolution(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)//118
            {
                this.currentPath.SortBuilder(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)//121
            {
                this.currentPath.ClearServer(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)//104
            {
                this.currentPath.DisconnectFile();
            }
            else if (op == PdfContentStreamOperatorType.n)//110
            {
                // n draws nothing: it hands a pending clip to drawListHandler with the clip's fill
                // mode and then resets the path.
                if (this.clipPath != null)
                {
                    this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                    this.clipPath = null;
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.w)//119
            {
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)//106
            {
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)//74
            {
                this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)//100
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                graphicsState.DashPhase = doubleOperands[1];
                // Numeric operand 1 becomes the dash phase and object operand 0, the dash array,
                // is turned into DashPattern by SolutionHelper.CloneDirectory.
                graphicsState.DashPattern = SolutionHelper.CloneDirectory(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)//83
            {
                // Painting operators share one shape: when visible, the path goes to the handler
                // for the operation, then any pending clip goes to drawListHandler with its own
                // fill mode and is cleared; visible or not, AttachStream then resets the path. S
                // strokes through layerHandler with the path as built.
                if (this.isVisible)
                {
                    this.layerHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    // The clip is applied after the paint, in line with the PDF rule that a clip
                    // set by W or W* takes effect after the painting operator that follows it.
                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                // clipPath and currentPath can be the same object, so drawListHandler has to run
                // before AttachStream hands that object to ReplaceGroup.
                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.s)//115
            {
                if (this.isVisible)
                {
                    // s calls DisconnectFile on the path before passing it to layerHandler; S
                    // passes it unchanged.
                    this.currentPath.DisconnectFile();

                    this.layerHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)//102, 70
            {
                if (this.isVisible)
                {
                    // f and F go to borderHandler with the winding rule; fs below differs only in
                    // passing EvenOdd.
                    this.borderHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.fs)//26154
            {
                if (this.isVisible)
                {
                    this.borderHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.b)//98
            {
                if (this.isVisible)
                {
                    // b and bs call DisconnectFile before passing the path to lineWidthHandler,
                    // while B and Bs pass it unchanged; b and B use Winding, bs and Bs use
                    // EvenOdd.
                    this.currentPath.DisconnectFile();

                    this.lineWidthHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.bs)//25130
            {
                if (this.isVisible)
                {
                    this.currentPath.DisconnectFile();

                    this.lineWidthHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.Bs)//16938
            {
                if (this.isVisible)
                {
                    this.lineWidthHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.B)//66
            {
                if (this.isVisible)
                {
                    this.lineWidthHandler(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.clipPath != null)
                    {
                        this.drawListHandler(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);

                        this.clipPath = null;
                    }
                }

                this.AttachStream();
            }
            else if (op == PdfContentStreamOperatorType.W)//87
            {
                // W marks currentPath itself as the pending clip under the winding rule for the
                // next painting operator or n to apply. A path whose PointsCount is 2 and whose
                // first operator code is 0 first gets a segment back to its own start point and is
                // closed.
                if (this.currentPath.PointsCount == 2)
                {
                    if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0) //MoveTo
                    {
                        this.currentPath.ListBuilder(this.currentPath.Points[this.currentPath.PointsStart], this.currentPath.Points[this.currentPath.PointsStart + 1]);
                        this.currentPath.DisconnectFile();
                    }
                }

                this.clipPath = this.currentPath;
                this.clipFillMode = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.Ws)//22314
            {
                // Ws records an EvenOdd clip, but for the same two-value path starting with
                // operator code 0 it returns without touching clipPath, so any earlier pending
                // clip stays.
                if (this.currentPath.PointsCount == 2)
                {
                    if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0) //MoveTo
                    {
                        return;
                    }
                }

                this.clipPath = this.currentPath;
                this.clipFillMode = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.sh)//29544
            {
                // sh resolves the named Shading resource through PrintResource, which gives it a
                // PdfMatrix built from the current CTM, and passes the result to shadingPainter;
                // an unresolved name reaches shadingPainter as null.
                if (this.isVisible)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    GraphicShading shading = this.PrintResource(this.graphicsState.Peek(), name);

                    this.shadingPainter(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)//16969
            {
                // Inline images are parsed by HandleInlineImage even when hidden, so the parser
                // moves past the data of a hidden inline image before it is skipped.
                PdfVisualImage img_data = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.imageDecoderContext);
                if (!this.isVisible)
                {
                    return;
                }

                // An image mask goes to shapeHandler and any other image to imageHandler, each
                // wrapped in an ImageRenderingSurface whose flag records the mask case.
                if (img_data != null && img_data.ImageStream != null)
                {
                    if (img_data.IsImageMask)
                    {
                        this.shapeHandler(new GraphicImage(new ImageRenderingSurface(img_data, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        this.imageHandler(new GraphicImage(new ImageRenderingSurface(img_data, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else
                {
                    // Data errors follow a different rule from operator errors:
                    // ThrowExceptionForAnyErrors throws without recording, the other listed modes
                    // record a MissingImageData error, and of those only IgnoreAllErrors throws
                    // afterwards.
                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException("Image data or image type of the inline image was not supported.");
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "Image data or image type of the inline image was not supported.");
                                this.renderingErrors.Add(error);

                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)//17519
            {
                // Visibility is checked before the resource lookup, so a hidden XObject raises no
                // error even when it is absent or malformed.
                if (!this.isVisible)
                {
                    return;
                }

                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);

                // An XObject name that GetXObjectResource does not resolve is reported as
                // MissingObject under the data-error rule and then skipped.
                if (xObject == null)
                {
                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException("The \"" + name.Value + "\" object was not found in external object dictionary.");
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, "The \"" + name.Value + "\" object was not found in external object dictionary.");
                                this.renderingErrors.Add(error);

                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                            break;
                    }

                    return;
                }

                // A resource that is not a stream is reported as InvalidObjectType and skipped.
                PdfCosStream image = xObject as PdfCosStream;

                if (image == null)
                {
                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException("The \"" + name.Value + "\" object was not an image object.");
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidObjectType, "The \"" + name.Value + "\" object was not an image object.");
                                this.renderingErrors.Add(error);

                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                            break;
                    }

                    return;
                }

                // A null or zero-length stream is reported as MissingImageData, and processing
                // then goes on to the subtype check.
                if (image.InternalStream == null || image.InternalStream.Length == 0)
                {
                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException("No image data was found in the image object " + name.Value);
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "No image data was found in the image object " + name.Value);
                                this.renderingErrors.Add(error);

                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                            break;
                    }
                }

                // Without a Subtype name the XObject is skipped silently; subtypes other than
                // Image and Form are ignored as well.
                PdfCosName subType = image[PdfNames.Subtype] as PdfCosName;

                if (subType == null)
                {
                    return;
                }

                if (subType.Value == "Image")
                {
                    // Decoding uses the context set through CopyControl; a null result or a null
                    // ImageStream is reported under the data-error rule.
                    PdfVisualImage img_data = PdfImageDecoder.Decode(image, true, true, false, this.imageDecoderContext);

                    if (img_data != null && img_data.ImageStream != null)
                    {
                        if (img_data.IsImageMask)
                        {
                            this.shapeHandler(new GraphicImage(new ImageRenderingSurface(img_data, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        else
                        {
                            this.imageHandler(new GraphicImage(new ImageRenderingSurface(img_data, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                    }
                    else
                    {
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                {
                                    throw new PdfInvalidDataException("Image data or image type of the image object \"" + name.Value + "\" was not supported.");
                                }
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, "Image data or image type of the image object \"" + name.Value + "\" was not supported.");
                                    this.renderingErrors.Add(error);

                                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                }
                                break;
                        }
                    }
                }
                else if (subType.Value == "Form")
                {
                    // The form stream carries the current container's ContentStreamContainer as
                    // its Parent while formHandler renders it with the same ancestors set; the
                    // entry is set to null afterwards.
                    image[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                    this.formHandler(image, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                    image[PdfNames.Parent] = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.BT)//16980
            {
                // Each BT increments textObjectIndex and stamps it on the top state as
                // ClearControl; the second constructor seeds the counter from the initial state's
                // ClearControl, so numbering continues from that value.
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                this.textObjectIndex++;
                textGraphicsState.ClearControl = this.textObjectIndex;

                // Tm and Tlm are given the same new PdfMatrix object and PublishMenuItem a
                // separate one; glyph advances move PublishMenuItem, leaving Tm and Tlm untouched.
                textGraphicsState.Tm = new PdfMatrix();
                textGraphicsState.Tlm = textGraphicsState.Tm;
                textGraphicsState.PublishMenuItem = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)//17748
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // If ChangeComponent was set during the text object, it goes to drawListHandler
                // with the winding rule and a true last argument, then is cleared.
                if (textGraphicsState.ChangeComponent != null)
                {
                    this.drawListHandler(textGraphicsState.ChangeComponent, textGraphicsState, PdfFillMode.Winding, true);
                    textGraphicsState.ChangeComponent = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)//21613
            {
                // Tm and Tlm take the new matrix object, while PublishMenuItem is built from it as
                // a separate PdfMatrix, so glyph advances do not move the stored line start.
                PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.Tm = textMatrix;
                textGraphicsState.Tlm = textMatrix;
                textGraphicsState.PublishMenuItem = new PdfMatrix(textMatrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)//21618
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)//21626
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // The percentage operand is stored as a factor: 100 Tz gives 1.0 and 50 Tz gives
                // 0.5, which CloseCondition and OrderPlugin multiply into widths and offsets.
                textGraphicsState.HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts)//21619
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)//21603
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)//21623
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)//21580
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)//21604
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // Tlm is translated in place; after BT or Tm, Tm may share that object and moves
                // with it, and the new PdfMatrix then separates the two again.
                textGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                textGraphicsState.Tm = new PdfMatrix(textGraphicsState.Tlm);
                textGraphicsState.PublishMenuItem = new PdfMatrix(textGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)//21572
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // TD also sets TextLeading to the negated second operand: 0 -14 TD stores 14, so a
                // later T* moves by (0, -14).
                textGraphicsState.TextLeading = -doubleOperands[2];
                textGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                textGraphicsState.Tm = new PdfMatrix(textGraphicsState.Tlm);
                textGraphicsState.PublishMenuItem = new PdfMatrix(textGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_asterisk)//21546
            {
                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // Moves the line start by TextLeading; with leading 14 the translation is (0,
                // -14), and Tm and PublishMenuItem are rebuilt from it as in Td.
                textGraphicsState.Tlm.Translate(0d, -textGraphicsState.TextLeading);
                textGraphicsState.Tm = new PdfMatrix(textGraphicsState.Tlm);
                textGraphicsState.PublishMenuItem = new PdfMatrix(textGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)//21606
            {
                // CheckReference also stores the font dictionary on the state; it can return null,
                // and a state with a null InsertEmulator shows nothing on later Tj and TJ.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textGraphicsState.InsertEmulator = this.CheckReference(textGraphicsState, fontName);
                textGraphicsState.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)//21610, 21578
            {
                // Tj supplies a string and TJ an array; CheckFunction handles both shapes from
                // object operand 0.
                if (this.isVisible)
                {
                    this.CheckFunction(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.SingleQuote)//39
            {
                if (this.isVisible)
                {
                    // The quote operator moves to the next line exactly as T* does and then shows
                    // the string.
                    PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    textGraphicsState.Tlm.Translate(0d, -textGraphicsState.TextLeading);
                    textGraphicsState.Tm = new PdfMatrix(textGraphicsState.Tlm);
                    textGraphicsState.PublishMenuItem = new PdfMatrix(textGraphicsState.Tlm);

                    this.CheckFunction(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.DoubleQuote)//34
            {
                if (this.isVisible)
                {
                    PdfRenderingGraphicsState textGraphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Word spacing comes from numeric operand 1 and character spacing from operand
                    // 2, set before the line move and the show, so both apply to this string and
                    // stay in the state afterwards.
                    textGraphicsState.WordSpacing = doubleOperands[1];
                    textGraphicsState.CharacterSpacing = doubleOperands[2];

                    textGraphicsState.Tlm.Translate(0d, -textGraphicsState.TextLeading);
                    textGraphicsState.Tm = new PdfMatrix(textGraphicsState.Tlm);
                    textGraphicsState.PublishMenuItem = new PdfMatrix(textGraphicsState.Tlm);

                    this.CheckFunction(objectOperands[0]);
                }
            }
            else
            {
                // Operators defined in PdfContentStreamOperatorType without a branch here are
                // ignored. A value outside the enum is an invalid token: the Throw modes throw,
                // the Ignore modes record InvalidPageContentToken, then IgnoreAllErrors and
                // IgnorePageContentErrors throw while the Continue modes go on.
                if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    string message = "Invalid page content stream token.";

                    switch (this.errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
                                this.renderingErrors.Add(error);

                                if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new PdfInvalidPageContentException(message);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens at end of stream; a clip set by W or Ws with no later painting operator
        /// or n does not reach drawListHandler.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        #endregion PdfContentStreamParser Overrides

        #region PdfRenderingPage Methods

        /// <summary>
        /// Applies an ExtGState resource to graphicsState in place; an unresolved name does
        /// nothing. Each numeric entry falls back to the state's current value, so a dictionary
        /// holding only /LW 2 sets LineWidth to 2 and keeps cap, join, miter limit and both alphas.
        /// graphicsStateHandler is called after the soft mask step, and blendModeHandler only after
        /// a blend mode parses.
        /// </summary>
        private void TestDirectory(PdfCosName name, PdfGraphicsState graphicsState)
        {
            PdfCosDictionary shading = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);

            if (shading != null)
            {
                graphicsState.LineWidth = shading.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);

                // LC and LJ are read as numbers, truncated to int and cast to the enums, with the
                // current value as default.
                graphicsState.LineCap = (PdfLineCap)(int)shading.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);

                graphicsState.LineJoin = (PdfLineJoin)(int)shading.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);

                graphicsState.MiterLimit = shading.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);

                graphicsState.FillAlpha = shading.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);

                graphicsState.StrokeAlpha = shading.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // A dictionary SMask builds DisconnectToolbar through
                // GraphicSoftMask.SelectTreeNode with renderingLevel; the name None clears it; any
                // other value leaves the current one.
                PdfCosDictionary softMask = shading[PdfNames.SMask] as PdfCosDictionary;

                if (softMask != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).DisconnectToolbar = GraphicSoftMask.SelectTreeNode(softMask, this.renderingLevel);
                }
                else
                {
                    PdfCosName obj = shading[PdfNames.SMask] as PdfCosName;

                    if (obj != null)
                    {
                        if (obj.Value == "None")
                        {
                            (graphicsState as PdfRenderingGraphicsState).DisconnectToolbar = null;
                        }
                    }
                }

                this.graphicsStateHandler(graphicsState as PdfRenderingGraphicsState);

                try
                {
                    // BM is read as a string with Normal as default, and the literal [] is mapped
                    // to Normal.
                    string blendMode = shading.GetKeyValueAsString(PdfNames.BM, "Normal");

                    if (blendMode == "[]")
                    {
                        blendMode = "Normal";
                    }

                    // Substring(1) drops the first character before a case-insensitive Enum.Parse,
                    // so a value of /Multiply becomes Multiply. Any exception in this block is
                    // swallowed, leaving BlendMode unchanged and blendModeHandler uncalled.
                    graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    this.blendModeHandler(graphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a Shading resource by name and builds it through the dictionary overload.
        /// </summary>
        private GraphicShading PrintResource(PdfGraphicsState graphicsState, PdfCosName shadingName)
        {
            PdfCosDictionary shading = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return this.PrintResource(graphicsState, shading);
        }

        /// <summary>
        /// Builds a GraphicShading from a shading dictionary or a shading pattern. A dictionary
        /// with a PatternType entry is treated as a pattern: its Matrix is kept and its Shading
        /// entry used in its place. The result gets the pattern matrix as both Matrix and CTM or,
        /// with none, a new PdfMatrix as Matrix and one built from the state's CTM. A null
        /// dictionary or a null from GraphicShading.ResolveActivity yields null.
        /// </summary>
        private GraphicShading PrintResource(PdfGraphicsState graphicsState, PdfCosDictionary shading)
        {
            GraphicShading retVal = null;
            PdfMatrix patternMatrix = null;
            if (shading != null)
            {
                if (shading[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = shading[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        // Six values are read from the array SolutionHelper.CloneDirectory returns
                        // and become the pattern matrix.
                        double[] m = SolutionHelper.CloneDirectory(matrixArray);
                        patternMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                    }

                    shading = shading[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shading != null)
                {
                    retVal = GraphicShading.ResolveActivity(shading, this.renderingLevel);
                }
            }

            if (retVal != null)
            {
                if (patternMatrix != null)
                {
                    // Matrix and CTM are assigned the same PdfMatrix object here.
                    retVal.Matrix = patternMatrix;
                    retVal.CTM = patternMatrix;
                }
                else
                {
                    retVal.Matrix = new PdfMatrix();
                    retVal.CTM = new PdfMatrix(graphicsState.CTM);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the font handler for a Tf name. The dictionary is looked up and stored on the
        /// state as FontDictionary; the handler comes from fontCache by name, then from
        /// sharedFontCache by OriginalObjectNumber, and otherwise is built from Subtype and cached
        /// in both.
        /// </summary>
        private PartitionResolver CheckReference(PdfGraphicsState graphicsState, PdfCosName fontName)
        {
            PartitionResolver retVal = null;

            // fontCache keys add a FONTDICT prefix to the resource name, so /F1 gives FONTDICTF1.
            string key = "FONTDICT" + fontName.Value;
            long objNum = 0;

            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

            // A font name GetFontResource does not resolve is reported as MissingObject under the
            // data-error rule, after which a substitute dictionary is used.
            if (fontDictionary == null)
            {
                string message = "Font resource \"" + fontName.Value + "\" was not found in resource dictionary.";

                switch (this.errorHandling)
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
                            PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, message);
                            this.renderingErrors.Add(error);

                            if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        }
                        break;
                }

                // The substitute is a Type1 Helvetica font with WinAnsiEncoding; objNum stays 0,
                // so it is cached under the name key in fontCache and not in sharedFontCache.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");
            }
            else
            {
                // An object number comes from a PdfCosDictionaryContainer; any other dictionary
                // leaves objNum at 0 and bypasses sharedFontCache.
                PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;

                if (container != null)
                {
                    objNum = container.OriginalObjectNumber;
                }
            }

            graphicsState.FontDictionary = fontDictionary;

            // The name cache is checked before the object-number cache, so a handler stored under
            // the name wins.
            if (this.fontCache.ContainsKey(key))
            {
                retVal = (PartitionResolver)this.fontCache[key];
            }
            else if (objNum != 0 && this.sharedFontCache.ContainsKey(objNum))
            {
                retVal = (PartitionResolver)this.sharedFontCache[objNum];
            }
            else
            {
                // Subtype Type1 is built by DriveProvider.CloneDirectory and CIDFontType0 by
                // UncheckNode; MMType1, TrueType, Type3 and any other subtype go to
                // BatchBuildTeltanex. With no Subtype, CharProcs selects UncheckNode,
                // DescendantFonts selects CloneDirectory and the rest use BatchBuildTeltanex.
                PdfCosName type = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendant = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                if (type != null)
                {
                    if (type.Value == "Type1")
                    {
                        retVal = DriveProvider.CloneDirectory(fontDictionary, this.fontSubstitution);
                    }
                    else if (type.Value == "MMType1")
                    {
                        retVal = DriveProvider.BatchBuildTeltanex(fontDictionary, this.fontSubstitution);
                    }
                    else if (type.Value == "TrueType")
                    {
                        retVal = DriveProvider.BatchBuildTeltanex(fontDictionary, this.fontSubstitution);
                    }
                    else if (type.Value == "Type3")
                    {
                        retVal = DriveProvider.BatchBuildTeltanex(fontDictionary, this.fontSubstitution);
                    }
                    else if (type.Value == "CIDFontType0")
                    {
                        retVal = DriveProvider.UncheckNode(fontDictionary);
                    }
                    else
                    {
                        retVal = DriveProvider.BatchBuildTeltanex(fontDictionary, this.fontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    retVal = DriveProvider.UncheckNode(fontDictionary);
                }
                else if (descendant != null)
                {
                    retVal = DriveProvider.CloneDirectory(fontDictionary, this.fontSubstitution);
                }
                else
                {
                    retVal = DriveProvider.BatchBuildTeltanex(fontDictionary, this.fontSubstitution);
                }

                // A null handler is not cached, so a later Tf with the same name tries to build it
                // again.
                if (retVal != null)
                {
                    this.fontCache[key] = retVal;

                    if (objNum != 0)
                    {
                        this.sharedFontCache[objNum] = retVal;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Lays out one Tj or TJ operand. With no font handler on the state it returns before
        /// anything is laid out. Otherwise it starts a fresh UnregisterSymbol list, adds glyphs
        /// through AddMenu, applies TJ number adjustments through OrderPlugin, and hands the state
        /// with its glyph list to textRenderingHandler.
        /// </summary>
        private void CheckFunction(PdfCosObject strOperand)
        {
            PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (graphicsState.InsertEmulator == null)
            {
                return;
            }

            graphicsState.UnregisterSymbol = new List<GlyphDisplayContext>();

            if (strOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray operands = strOperand as PdfCosArray;

                for (int i = 0; i < operands.Length; i++)
                {
                    if (operands[i].Type == PdfCosObjectType.String)
                    {
                        this.AddMenu(graphicsState, (PdfCosString)operands[i]);
                    }
                    else if (operands[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of text space and are subtracted: -250 at
                        // FontSize 12 gives -(-250) * 12 * 0.001 = 3 for OrderPlugin. Array
                        // entries of other types are ignored.
                        this.OrderPlugin(graphicsState, -((PdfCosNumber)operands[i]).Value * graphicsState.FontSize * 0.001);
                    }
                }
            }
            else if (strOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString operand = strOperand as PdfCosString;
                this.AddMenu(graphicsState, operand);
            }

            // textRenderingHandler receives every glyph of this operator in one call, and
            // ResolveActivity is then called on currentPath, the path CloseCondition passes to
            // InsertAspect.
            this.textRenderingHandler(graphicsState);
            this.currentPath.ResolveActivity();
        }

        /// <summary>
        /// Splits a string's bytes into character codes: DisableDevice on the font's Enable object
        /// decodes one code at bufferOffset and reports its byte length, NavigateLine maps it to an
        /// index, and non-negative indexes are laid out by CloseCondition. A negative index yields
        /// no glyph, but its bytes are still consumed.
        /// </summary>
        private void AddMenu(PdfRenderingGraphicsState graphicsState, PdfCosString operand)
        {
            byte[] inputStr = operand.BinaryValue;

            int bufferOffset = 0;

            int code = 0;

            int codeLength = 0;

            int decodeIndex = -1;

            while (bufferOffset < inputStr.Length)
            {
                code = graphicsState.InsertEmulator.Enable.DisableDevice(inputStr, bufferOffset, out codeLength);

                decodeIndex = graphicsState.InsertEmulator.Enable.NavigateLine(code);

                if (decodeIndex >= 0)
                {
                    this.CloseCondition(graphicsState, decodeIndex);
                }

                // Word spacing is added for a one-byte code 32 only, after that character's own
                // advance; a two-byte code with value 32 gets none.
                if (code == 32 && codeLength == 1) //space
                {
                    this.OrderPlugin(graphicsState, graphicsState.WordSpacing);
                }

                bufferOffset = bufferOffset + codeLength;
            }
        }

        /// <summary>
        /// Moves PublishMenuItem by a text-space offset: along x and scaled by HorizontalScaling
        /// when ReduceResource is true, otherwise along y unscaled. Example: an offset of 3 with
        /// HorizontalScaling 0.5 moves x by 1.5.
        /// </summary>
        private void OrderPlugin(PdfRenderingGraphicsState graphicsState, double value)
        {
            if (graphicsState.InsertEmulator.ReduceResource)
            {
                graphicsState.PublishMenuItem.Translate(value * graphicsState.HorizontalScaling, 0d);
            }
            else
            {
                graphicsState.PublishMenuItem.Translate(0d, value);
            }
        }

        /// <summary>
        /// Places one glyph and advances PublishMenuItem past it. The origin is PublishMenuItem
        /// times a font matrix from FontSize, HorizontalScaling and TextRise; its TX and TY go into
        /// a GlyphDisplayContext appended to UnregisterSymbol, with an outline from InsertAspect
        /// attached when the DisposeMethod's TestDirectory differs from FormFactory.nodeID.
        /// </summary>
        private void CloseCondition(PdfRenderingGraphicsState graphicsState, int code)
        {
            // Example: FontSize 10, HorizontalScaling 0.5 and TextRise 2 give the matrix (5, 0, 0,
            // 10, 0, 2).
            PdfMatrix fontTransformationMatrix = new PdfMatrix(graphicsState.FontSize * graphicsState.HorizontalScaling, 0, 0, graphicsState.FontSize, 0, graphicsState.TextRise);

            int glyphIndex = graphicsState.InsertEmulator.ConnectIcon(code);

            PdfMatrix cpm = null;

            // When ReduceResource is false, PublishMenuItem is saved in cpm, then shifted back by
            // glyphMetrics[3] and [4] in thousandths times FontSize; values 500 and 880 at size 10
            // shift it by (-5, -8.8). Restoring cpm at the end confines the shift to this glyph's
            // origin.
            if (!graphicsState.InsertEmulator.ReduceResource)
            {
                cpm = new PdfMatrix(graphicsState.PublishMenuItem);

                graphicsState.InsertEmulator.SortTemplate(code, this.glyphMetrics);

                double disp_x = this.glyphMetrics[3] * 0.001;
                double disp_y = this.glyphMetrics[4] * 0.001;

                double disp_x2 = disp_x * graphicsState.FontSize;
                double disp_y2 = disp_y * graphicsState.FontSize;


                graphicsState.PublishMenuItem.Translate(-disp_x2, -disp_y2);
            }

            PdfMatrix matrix = new PdfMatrix(graphicsState.PublishMenuItem);
            matrix.Multiply(fontTransformationMatrix);

            // ResolveToolbox is taken from the operator's first glyph, with its translation
            // zeroed, because CheckFunction emptied UnregisterSymbol before the first call.
            if (graphicsState.UnregisterSymbol.Count == 0)
            {
                graphicsState.ResolveToolbox = new PdfMatrix(matrix);
                graphicsState.ResolveToolbox.TX = 0;
                graphicsState.ResolveToolbox.TY = 0;
            }

            GlyphDisplayContext cpi = new GlyphDisplayContext();
            cpi.GlyphIndex = glyphIndex;
            cpi.X = matrix.TX;
            cpi.Y = matrix.TY;
            graphicsState.UnregisterSymbol.Add(cpi);

            // ResolveEmulator overwrites glyphMetrics; element 2 is then the width passed to
            // InsertAspect and, when ReduceResource is true, the width used for the advance.
            graphicsState.InsertEmulator.ResolveEmulator(code, this.glyphMetrics);

            double wx = this.glyphMetrics[2];

            if (graphicsState.InsertEmulator.ClearServer.DisposeMethod.TestDirectory != FormFactory.nodeID)
            {
                // The outline is skipped for code 32 with glyph index 0 when Enable.DisconnectFile
                // is Identity-H; any other glyph gets one.
                if (code != 32 || glyphIndex != 0 || graphicsState.InsertEmulator.Enable.DisconnectFile != "Identity-H")
                {
                    // A BaseFont of exactly Courier passes a width of 0 to InsertAspect; the
                    // advance below still reads glyphMetrics[2].
                    if (graphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "Courier")
                    {
                        wx = 0;
                    }

                    this.currentPath.ResolveActivity();

                    GlyphDefinition gd = graphicsState.InsertEmulator.ClearServer.DisposeMethod.InsertAspect(glyphIndex, graphicsState.InsertEmulator, wx, this.currentPath);

                    cpi.VectorGlyph = gd;
                }
            }

            // Advance when ReduceResource is true: (width * 0.001 * FontSize + CharacterSpacing) *
            // HorizontalScaling along x; width 500, size 10, Tc 1 and scaling 1 give 6, and
            // scaling 0.5 gives 3.
            if (graphicsState.InsertEmulator.ReduceResource)
            {
                double delta = (this.glyphMetrics[2] * 0.001 * graphicsState.FontSize + graphicsState.CharacterSpacing) * graphicsState.HorizontalScaling;

                graphicsState.PublishMenuItem.Translate(delta, 0d);
            }
            else
            {
                // Otherwise the metrics are fetched again with SortTemplate, PublishMenuItem
                // returns to cpm and moves along y by width * 0.001 * FontSize + CharacterSpacing,
                // without HorizontalScaling.
                graphicsState.InsertEmulator.SortTemplate(code, this.glyphMetrics);

                double delta = (this.glyphMetrics[2] * 0.001 * graphicsState.FontSize + graphicsState.CharacterSpacing);

                graphicsState.PublishMenuItem = cpm;

                graphicsState.PublishMenuItem.Translate(0d, delta);

                return;
            }
        }

        #endregion PdfRenderingPage Methods

        #region PdfRenderingPage Properties

        /// <summary>
        /// Decides whether an optional content dictionary is visible for renderTarget. With no
        /// optionalContentProperties everything is visible. An OCG is checked by SearchPackage; an
        /// OCMD combines its OCGs' results under the P policy. Any other Type, an OCMD without
        /// OCGs, or an unrecognised policy returns true.
        /// </summary>
        internal bool DisposeStore(PdfCosDictionary ocg, PdfLayerRenderTarget renderTarget)
        {
            bool ret = true;

            if (this.optionalContentProperties != null)
            {
                string type = ocg.GetKeyValueAsString(PdfNames.Type, "");
                if (type == "OCG")
                {
                    ret = this.SearchPackage(ocg, renderTarget);
                }
                else if (type == "OCMD")
                {
                    // OCGs may be an array or one dictionary; a single dictionary is wrapped in a
                    // one-element array so both forms go through the same loop.
                    PdfCosArray ocgs = ocg[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary ocgDict = ocg[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgDict != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocgDict);
                        }
                    }

                    if (ocgs != null)
                    {
                        List<bool> results = new List<bool>(ocgs.Length);
                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            // An entry that is not a dictionary is skipped.
                            PdfCosDictionary entry = ocgs[i] as PdfCosDictionary;
                            if (entry != null)
                            {
                                results.Add(this.SearchPackage(entry, renderTarget));
                            }
                        }

                        bool[] optResults = results.ToArray();

                        // P defaults to AnyOn. For results [true, false], AllOn gives false, AnyOn
                        // true, AnyOff true and AllOff false. With no usable entries, AllOn and
                        // AllOff give true while AnyOn and AnyOff give false.
                        string policy = ocg.GetKeyValueAsString(PdfNames.P, "AnyOn");

                        if (policy == "AllOn")
                        {
                            ret = true;
                            for (int i = 0; i < optResults.Length; i++)
                            {
                                ret &= optResults[i];
                            }
                        }
                        else if (policy == "AnyOn")
                        {
                            ret = false;
                            for (int i = 0; i < optResults.Length; i++)
                            {
                                ret |= optResults[i];
                            }
                        }
                        else if (policy == "AnyOff")
                        {
                            ret = true;
                            for (int i = 0; i < optResults.Length; i++)
                            {
                                ret &= optResults[i];
                            }

                            ret = !ret;
                        }
                        else if (policy == "AllOff")
                        {
                            ret = false;
                            for (int i = 0; i < optResults.Length; i++)
                            {
                                ret |= optResults[i];
                            }

                            ret = !ret;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Evaluates one OCG for renderTarget, returning true for Preview whatever the dictionary
        /// holds. Later steps override earlier ones, and a state value other than ON or OFF leaves
        /// the result as it was.
        /// </summary>
        private bool SearchPackage(PdfCosDictionary ocg, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.Preview)
            {
                return true;
            }

            // The starting value is true when the OCG's own PdfCustomNames.ViewState entry is
            // exactly ON; anything else, an absent entry included, starts as hidden.
            bool ret = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "ON";

            PdfCosDictionary usage = ocg[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                // Usage View's ViewState applies for every target, and for Print or Export the
                // matching Usage entry's state is applied last. Example: ViewState ON with
                // PrintState OFF is hidden for Print but visible for Export when Export has no
                // ExportState.
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == "ON")
                    {
                        ret = true;
                    }
                    else if (viewState == "OFF")
                    {
                        ret = false;
                    }
                }

                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == "ON")
                                {
                                    ret = true;
                                }
                                else if (printState == "OFF")
                                {
                                    ret = false;
                                }
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                            if (export != null)
                            {
                                string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (exportState == "ON")
                                {
                                    ret = true;
                                }
                                else if (exportState == "OFF")
                                {
                                    ret = false;
                                }
                            }
                        }
                        break;
                }
            }

            return ret;
        }
        #endregion PdfRenderingPage Properties
    }
}
