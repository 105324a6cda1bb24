/*
 * Interprets a PDF content stream one operator at a time, calling drawing delegates as it goes. It
 * keeps a stack of rendering graphics states, builds the current path, tracks optional-content
 * visibility and lays out text as positioned glyphs. The PdfContentParser base calls
 * HandleOperator once per operator; path-construction operators add items to one GraphicPath, and
 * painting operators pass that path, plus any pending clip, to delegate fields that are assigned
 * from outside. Clip operators only mark the current path as a pending clip, which is applied by
 * the next painting or end-path operator. Graphics states removed by restore are pooled and reused
 * by later saves. Fonts are cached per parser by resource name and across parsers by object
 * number, and problems are thrown or appended to a shared error list according to the
 * error-handling policy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Pdf content parser.
    /// </summary>
    internal partial class SymbolList : PdfContentParser
    {
        /// <summary>
        /// Page number written into each PdfRenderingError this parser creates.
        /// </summary>
        private int previousCategory;
        /// <summary>
        /// Pool of graphics states removed by RestoreGraphicsState; SplitGroup takes from it before
        /// allocating, so a state object once handed to a delegate can later be refilled for a new
        /// save level.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> messageCache;
        /// <summary>
        /// Error list owned by the caller; recoverable problems are appended here, and depending on
        /// the policy an exception may follow.
        /// </summary>
        private List<PdfRenderingError> variableSet;
        /// <summary>
        /// The createNewPaths flag: when true, BuildTextFile gives each new path its own
        /// GraphicPath; when false it resets and reuses the same object.
        /// </summary>
        private bool parentHandler;
        /// <summary>
        /// Level value passed on to GraphicSoftMask.EditReference and GraphicShading.CloseServer.
        /// </summary>
        private int nextMessage;
        /// <summary>
        /// Optional content properties; when null, QuotePackage reports every group as visible.
        /// </summary>
        private PdfCosDictionary currentTimer;
        /// <summary>
        /// Layer render target; PdfLayerRenderTarget.None turns off all marked-content visibility
        /// tracking, so firstFilter stays true.
        /// </summary>
        private PdfLayerRenderTarget reasonInitialized;
        /// <summary>
        /// Visibility of each open marked-content section, innermost on top; marked-content begin
        /// operators push onto it and EndMarkedContent pops it.
        /// </summary>
        private Stack<bool> logPosition;
        /// <summary>
        /// Current visibility; stroke, fill, shading, XObject, inline image and text-showing
        /// operators draw only while this is true.
        /// </summary>
        private bool firstFilter;
        /// <summary>
        /// Random GUID string generated for each parser instance.
        /// </summary>
        private string handlerHeader;
        /// <summary>
        /// Scratch buffer that the font metric calls fill; FormatGroup reads entries 2, 3 and 4
        /// straight after the call that filled them, because the next metric call overwrites the
        /// same array.
        /// </summary>
        private double[] managerAvailable;
        /// <summary>
        /// Path under construction; its first item is a move item, and Clip compares PointCount
        /// against that item's two coordinates.
        /// </summary>
        private GraphicPath nextLock;
        /// <summary>
        /// Move item with two coordinates that starts the path; when paths are reused, it is
        /// relinked as the only item after each painting or end-path operator.
        /// </summary>
        private GraphicPathItem handlerAvailable;
        /// <summary>
        /// Pending clip path set by the Clip operators; the next painting or end-path operator
        /// hands it to query and clears it.
        /// </summary>
        private GraphicPath reasonInstance;
        /// <summary>
        /// Fill rule recorded together with the pending clip and passed to query.
        /// </summary>
        private PdfFillMode containerDisposed;
        private int outputDisposed;
        private int nameEnabled;
        /// <summary>
        /// Font substitution handed to the VectorOptions font builders in AllocateOptions.
        /// </summary>
        internal PdfFontSubstitution reasonList;
        /// <summary>
        /// Delegate called with the current path and state for Stroke and CloseAndStroke.
        /// </summary>
        internal TemplateScope addressSet;
        /// <summary>
        /// Delegate called with the path, state and fill rule for the fill operators.
        /// </summary>
        internal WindowHelper variableCollection;
        /// <summary>
        /// Delegate called with the path, state and fill rule for the fill-and-stroke operators.
        /// </summary>
        internal BitmapLayout logInstance;
        /// <summary>
        /// Delegate that applies a clip path; the last argument is false for path clips and true
        /// for the text clip removed at EndTextObject.
        /// </summary>
        internal GroupProvider query;
        /// <summary>
        /// Delegate called with the new top state after SaveGraphicsState or BeginOptionalContent.
        /// </summary>
        internal DeploymentToken uriHeader;
        /// <summary>
        /// Delegate called with the state that becomes current after a RestoreGraphicsState.
        /// </summary>
        internal ControlSet filterCount;
        /// <summary>
        /// Delegate that paints a shading for SetShadingFillPattern.
        /// </summary>
        internal TeltanexType rootOptions;
        /// <summary>
        /// Delegate called with the state after an ExtGState's soft mask is applied.
        /// </summary>
        internal ToolbarDictionary cancelLength;
        /// <summary>
        /// Delegate called after an ExtGState blend mode parses successfully.
        /// </summary>
        internal FormToken rootWrapper;
        /// <summary>
        /// Delegate for decoded images that are not image masks.
        /// </summary>
        internal BuilderList childCategory;
        /// <summary>
        /// Delegate for decoded images that are image masks.
        /// </summary>
        internal BuilderList urlLength;
        /// <summary>
        /// Delegate for the second XObject subtype; it receives the stream with its Parent entry
        /// temporarily set.
        /// </summary>
        internal PathHelper childLog;
        /// <summary>
        /// Delegate for tiling patterns; the bool is true for stroking and false for filling.
        /// </summary>
        internal TextFileAttribute handlerHandle;
        /// <summary>
        /// Delegate that receives the state after a text-showing operator has filled its glyph
        /// list.
        /// </summary>
        internal AssemblyContext uriToken;
        /// <summary>
        /// Decoder context passed to image decoding for both XObject images and inline images.
        /// </summary>
        protected PdfImageDecoderContext cancelMap;
        private Dictionary<string, PdfColorSpace> idToken;
        /// <summary>
        /// Per-parser font cache keyed by a prefix plus the font resource name.
        /// </summary>
        private Dictionary<string, object> colorCollection;
        /// <summary>
        /// Font cache shared with the caller and keyed by the font dictionary's object number, so
        /// parsers given the same cache reuse fonts built from the same object.
        /// </summary>
        private Dictionary<long, object> childMessage;
        /// <summary>
        /// Error-handling policy; both constructors set it to IgnorePageContentErrors, and
        /// DisposeEmulator can change it.
        /// </summary>
        private PdfRenderingErrorHandling reasonAvailable;

        /// <summary>
        /// Builds a top-level parser that starts from a blank rendering graphics state, with clip
        /// depth and text-object counter at zero.
        /// </summary>
        internal SymbolList(Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> errors,
            byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int level)
            : base(null, content)
        {
            this.handlerHeader = Guid.NewGuid().ToString();
            // The base default state is replaced because later code casts Peek() with "as
            // PdfRenderingGraphicsState" and uses the result without a null check.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // Initial path head: a move item (command 1) with room for one x and y pair.
            this.handlerAvailable = new GraphicPathItem();
            this.handlerAvailable.ItemCommand = 1;
            this.handlerAvailable.Points = new double[2];

            this.nextLock = new GraphicPath(this.handlerAvailable);

            this.idToken = new Dictionary<string, PdfColorSpace>();
            this.colorCollection = new Dictionary<string, object>();

            this.childMessage = fontCache;

            this.managerAvailable = new double[64];

            this.outputDisposed = 0;
            this.nameEnabled = 0;
            this.reasonAvailable = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.previousCategory = pageNumber;
            this.variableSet = errors;
            this.reasonInitialized = layerTarget;

            this.currentTimer = optionalContentProperties;

            this.logPosition = new Stack<bool>();
            // Content is visible until a marked-content section hides it.
            this.firstFilter = true;

            this.parentHandler = createNewPaths;
            this.messageCache = new Stack<PdfRenderingGraphicsState>();
            this.nextMessage = level;
        }

        /// <summary>
        /// Builds a nested parser that continues from a parent's graphics state, clip depth and
        /// text-object counter.
        /// </summary>
        internal SymbolList(PdfRenderingGraphicsState parentState, Dictionary<long, object> fontCache, int pageNumber
            , List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget layerTarget,
            PdfCosDictionary optionalContentProperties, bool createNewPaths, int level)
            : base(null, parentState, content)
        {
            // The pool must exist before SplitGroup runs below, because SplitGroup reads
            // messageCache.Count; the other constructor creates it last because it never calls
            // SplitGroup.
            this.messageCache = new Stack<PdfRenderingGraphicsState>();

            this.handlerHeader = Guid.NewGuid().ToString();
            //clear default graphics state.
            PdfGraphicsState state = this.graphicsState.Pop();
            // The stack receives a separate state object filled from parentState by
            // UpdateFromGraphicsState, not parentState itself.
            this.graphicsState.Push(this.SplitGroup(parentState));

            this.handlerAvailable = new GraphicPathItem();
            this.handlerAvailable.ItemCommand = 1;
            this.handlerAvailable.Points = new double[2];

            this.nextLock = new GraphicPath(this.handlerAvailable);

            this.idToken = new Dictionary<string, PdfColorSpace>();
            this.colorCollection = new Dictionary<string, object>();

            this.childMessage = fontCache;

            this.managerAvailable = new double[64];

            // Inheriting InsertEditor makes text-object numbering continue from the parent instead
            // of restarting at zero.
            this.outputDisposed = parentState.ClipDepth;
            this.nameEnabled = parentState.InsertEditor;
            this.reasonAvailable = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.previousCategory = pageNumber;
            this.variableSet = errors;
            this.reasonInitialized = layerTarget;

            this.currentTimer = optionalContentProperties;

            this.logPosition = new Stack<bool>();
            this.firstFilter = true;

            this.parentHandler = createNewPaths;
            this.nextMessage = level;
        }

        /// <summary>
        /// Clip depth, taken from the parent's ClipDepth in the nested constructor.
        /// </summary>
        internal int RegisterMenuItem
        {
            get
            {
                return this.outputDisposed;
            }
            set
            {
                this.outputDisposed = value;
            }
        }

        /// <summary>
        /// Count of text objects begun; each BeginTextObject increments it and stores it in the
        /// state.
        /// </summary>
        internal int ChangeToolbox
        {
            get
            {
                return this.nameEnabled;
            }
            set
            {
                this.nameEnabled = value;
            }
        }

        /// <summary>
        /// Decoder context used for XObject and inline image decoding.
        /// </summary>
        internal PdfImageDecoderContext GeneratePane
        {
            get
            {
                return this.cancelMap;
            }
            set
            {
                this.cancelMap = value;
            }
        }

        /// <summary>
        /// Policy that decides, for each detected problem, whether to throw, record and throw, or
        /// record and continue.
        /// </summary>
        internal PdfRenderingErrorHandling DisposeEmulator
        {
            get
            {
                return this.reasonAvailable;
            }
            set
            {
                this.reasonAvailable = value;
            }
        }

        #region [private handling]
        /// <summary>
        /// Returns a state loaded from source, reusing a pooled state when one is available and
        /// allocating otherwise, so save and restore pairs recycle objects instead of allocating at
        /// every level.
        /// </summary>
        private PdfRenderingGraphicsState SplitGroup(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState workingState;
            if (this.messageCache.Count == 0)
            {
                workingState = new PdfRenderingGraphicsState();
            }
            else
            {
                workingState = this.messageCache.Pop();
            }

            workingState.UpdateFromGraphicsState(source);

            return workingState;
        }

        /// <summary>
        /// Starts a new empty path after a painting or end-path operator and drops any pending
        /// clip.
        /// </summary>
        private void BuildTextFile()
        {
            this.reasonInstance = null;
            if (this.parentHandler)
            {
                GraphicPathItem first = new GraphicPathItem();
                first.ItemCommand = 1;
                first.Points = new double[2];

                this.nextLock = new GraphicPath(first);
            }
            else
            {
                //clear text path and reset.
                this.nextLock.Start = this.handlerAvailable;
                // In reuse mode, the head item becomes both the start and the last item and is
                // unlinked from the old items; PointCount 2 and OperatorCount 1 describe that
                // single move item.
                this.nextLock.UpdateControl = this.handlerAvailable;
                this.handlerAvailable.Next = null;
                this.nextLock.PointCount = 2;
                this.nextLock.OperatorCount = 1;
                this.nextLock.FreeWindow();
            }
        }

        /// <summary>
        /// Called by the base parser once per operator, with numeric operands starting at index 1
        /// of doubleOperands and name, array or string operands in objectOperands. Marked-content
        /// operators update visibility first, then the if-else chain applies the operator. Defined
        /// operators that have no branch are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                // Message built from the operator, doubleOperands[0] and the object operand count;
                // when validation fails, the operator itself is never executed.
                string message = string.Format(PathEditor.TestAddin(1), op, doubleOperands[0], objectOperands.Count);

                // The two Throw policies throw before anything is recorded in the error list.
                if (this.reasonAvailable == PdfRenderingErrorHandling.ThrowException ||
                    this.reasonAvailable == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                // The other policies record the error first; the two non-continue Ignore policies
                // then throw, and the AndContinue policies return with the operator skipped.
                PdfRenderingError invalidDataError = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.InvalidPageContentOperator, message);
                this.variableSet.Add(invalidDataError);

                if (this.reasonAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                    this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(invalidDataError.Message);
                }
            }
            else
            {
                switch (op)
                {
                    // BeginMarkedContentProperties: the new section's visibility comes from its
                    // optional-content dictionary when the tag and property name resolve, and is
                    // true otherwise.
                    case PdfContentStreamOperatorType.BeginMarkedContentProperties:
                        {
                            if (this.reasonInitialized != PdfLayerRenderTarget.None)
                            {
                                bool value = true;
                                // At least two operands are needed: a tag name and a property
                                // resource name.
                                if (objectOperands.Count > 1)
                                {
                                    PdfCosName markedContentTag = objectOperands[0] as PdfCosName;
                                    if (markedContentTag != null)
                                    {
                                        if (markedContentTag.Value == PathEditor.TestAddin(211))
                                        {
                                            PdfCosName layerName = objectOperands[1] as PdfCosName;
                                            if (layerName != null)
                                            {
                                                // The property name is looked up in the current
                                                // container's property resources; QuotePackage then
                                                // evaluates it for the active target.
                                                PdfCosDictionary ocgLayer = (PdfCosDictionary)(this.context as PdfContentStreamContainer).GetPropertyResource(layerName);
                                                if (ocgLayer != null)
                                                {
                                                    value = this.QuotePackage(ocgLayer, this.reasonInitialized);
                                                }
                                            }
                                        }
                                    }
                                }

                                // AND-ing with the current value means a section inside hidden
                                // content stays hidden even if its own group is visible.
                                this.firstFilter = value && this.firstFilter;
                                this.logPosition.Push(this.firstFilter);
                            }
                            break;
                        }

                    // BeginMarkedContent has no optional content, so it inherits the enclosing
                    // section's visibility, or true at top level; it is still pushed so the
                    // matching EndMarkedContent pops the right entry.
                    case PdfContentStreamOperatorType.BeginMarkedContent:
                        {
                            if (this.reasonInitialized != PdfLayerRenderTarget.None)
                            {
                                bool value = this.logPosition.Count > 0 ? this.logPosition.Peek() : true;
                                this.logPosition.Push(value);
                            }
                            break;
                        }

                    // EndMarkedContent pops only if something is open, so an extra end does not
                    // throw; visibility then reverts to the enclosing section, or true when none
                    // remain.
                    case PdfContentStreamOperatorType.EndMarkedContent:
                        {
                            if (this.reasonInitialized != PdfLayerRenderTarget.None)
                            {
                                if (this.logPosition.Count > 0)
                                {
                                    bool value = this.logPosition.Pop();
                                }
                                this.firstFilter = this.logPosition.Count > 0 ? this.logPosition.Peek() : true;
                            }
                            break;
                        }
                }


                // Save runs whether or not content is visible: the copied state starts with the
                // current values, and later restores depend on one stack entry per save.
                if (op == PdfContentStreamOperatorType.SaveGraphicsState
                    || op == PdfContentStreamOperatorType.BeginOptionalContent)
                {
                    //always execute save and gs update operations because they are required. previous code rely on current gs.
                    PdfGraphicsState state = this.graphicsState.Peek();
                    this.graphicsState.Push(this.SplitGroup(state as PdfRenderingGraphicsState));

                    // The delegate sees the new top state, which has just been copied from the one
                    // below.
                    this.uriHeader(this.graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // A pending clip does not survive a restore.
                    this.reasonInstance = null;

                    // The bottom state is never popped; a restore with only one state left is
                    // reported as too many restores.
                    if (this.graphicsState.Count > 1)
                    {
                        PdfGraphicsState currentGraphicsState = this.graphicsState.Peek();
                        this.graphicsState.Pop();
                        // The popped state goes to the pool and may be refilled by the next save.
                        this.messageCache.Push(currentGraphicsState as PdfRenderingGraphicsState);

                        currentGraphicsState = this.graphicsState.Peek();

                        // The renderer is told which state is current again.
                        this.filterCount(currentGraphicsState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        if (this.reasonAvailable == PdfRenderingErrorHandling.ThrowException ||
                            this.reasonAvailable == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(PathEditor.TestAddin(218));
                        }

                        PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.TooManyGraphicsStateRestores, PathEditor.TestAddin(218));
                        this.variableSet.Add(error);

                        if (this.reasonAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                            this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
                {
                    // SetGraphicsStateParameters merges the named ExtGState resource into the
                    // current top state.
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.QuoteComponent(name, this.graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColor)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.PrintClient(name);
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColor)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.CloneControl(name);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorDouble)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    // The component count comes from the current stroking color space, and that
                    // many operands are copied starting at index 1.
                    double[] input = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.StrokeColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorWithPatternSpace)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    // With no stroking color space set, the operator has no effect.
                    if (graphicsState.StrokeColorSpace != null)
                    {
                        if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // For a Pattern color space, the pattern resource name is kept as the
                            // color space ID and the pattern is resolved.
                            graphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                // PatternType defaults to 0 when missing, which matches neither
                                // branch, so nothing further happens.
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    // For tiling patterns, PaintType defaults to 1; PaintType 2
                                    // copies four color operands from index 1 before the pattern
                                    // is handed to handlerHandle.
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] input = new double[4];
                                        Array.Copy(doubleOperands, 1, input, 0, input.Length);

                                        graphicsState.StrokeColor = input;
                                    }

                                    // true marks the stroking side; the fill branch passes false.
                                    this.handlerHandle(pattern, graphicsState as PdfRenderingGraphicsState, true);
                                }
                                else if (patternType == 2)
                                {
                                    //shading pattern
                                    (graphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = this.SortWindow(graphicsState, pattern);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern color space: the operands are used as plain color
                            // components.
                            double[] input = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, input, 0, input.Length);

                            graphicsState.StrokeColor = input;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColorDouble)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    // Fill counterpart of the stroking color operator, sized by the fill color
                    // space.
                    double[] input = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.FillColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColorWithPatternSpace)
                {
                    // Fill version of the pattern handling above, setting FillColorSpaceID,
                    // FillColor or FillPattern.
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
                                if (patternType == 1)
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] input = new double[4];
                                        Array.Copy(doubleOperands, 1, input, 0, input.Length);

                                        graphicsState.FillColor = input;
                                    }
                                    this.handlerHandle(pattern, graphicsState as PdfRenderingGraphicsState, false);
                                }
                                else if (patternType == 2)
                                {
                                    //shading pattern
                                    (graphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (graphicsState as PdfRenderingGraphicsState).FillPattern.Shading = this.SortWindow(graphicsState, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] input = new double[graphicsState.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, input, 0, input.Length);

                            graphicsState.FillColor = input;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorRGB)
                {
                    // The device color space is set before the component count is read, so the
                    // count matches RGB rather than the previous color space.
                    this.PrintClient(PdfNames.DeviceRGB);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.StrokeColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColorRGB)
                {
                    // Same order as the stroking case: color space first, then the components it
                    // determines.
                    this.CloneControl(PdfNames.DeviceRGB);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.FillColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorCMYK)
                {
                    // CMYK color space set first so the copied component count follows it.
                    this.PrintClient(PdfNames.DeviceCMYK);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.StrokeColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColorCMYK)
                {
                    this.CloneControl(PdfNames.DeviceCMYK);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.FillColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorGray)
                {
                    // Gray color space set first; the single gray value is then copied.
                    this.PrintClient(PdfNames.DeviceGray);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.StrokeColor = input;
                }
                else if (op == PdfContentStreamOperatorType.SetFillingColorGray)
                {
                    this.CloneControl(PdfNames.DeviceGray);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] input = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, input, 0, input.Length);

                    graphicsState.FillColor = input;
                }
                else if (op == PdfContentStreamOperatorType.ConcatenateCTM)
                {
                    // The six matrix operands sit at indices 1 to 6; the current CTM is multiplied
                    // in place.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    this.graphicsState.Peek().CTM.Multiply(m, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo)
                {
                    // If the last path item is already a move, its point is overwritten, so
                    // consecutive moves leave only one move item.
                    if (this.nextLock.UpdateControl.ItemCommand == 1)
                    {
                        this.nextLock.UpdateControl.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    }
                    else
                    {
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 1;
                        item.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                        this.nextLock.AllocateToolbar(item);
                    }
                }
                else if (op == PdfContentStreamOperatorType.AppendLineSegment)
                {
                    // Line segment items use command 2 with one end point.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.AppendRectangle)
                {
                    // Rectangle x y w h becomes move, three lines, close and a trailing move; for
                    // 10 20 30 40 that is move (10,20), lines to (40,20), (40,60), (10,60), close,
                    // move (10,20).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    GraphicPathItem item = null;

                    // As with MoveTo, a trailing move item is reused for the rectangle's start
                    // point instead of adding a second move.
                    if (this.nextLock.UpdateControl.ItemCommand == 1)
                    {
                        this.nextLock.UpdateControl.Points = new double[] { x, y };
                    }
                    else
                    {
                        item = new GraphicPathItem();
                        item.ItemCommand = 1;
                        item.Points = new double[] { x, y };

                        this.nextLock.AllocateToolbar(item);
                    }

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x + width, y };
                    this.nextLock.AllocateToolbar(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x + width, y + height };
                    this.nextLock.AllocateToolbar(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 2;
                    item.Points = new double[] { x, y + height };
                    this.nextLock.AllocateToolbar(item);

                    item = new GraphicPathItem();
                    item.ItemCommand = 6;
                    item.Points = new double[] { };
                    this.nextLock.AllocateToolbar(item);

                    // The trailing move returns the current point to the rectangle origin after
                    // the close.
                    item = new GraphicPathItem();
                    item.ItemCommand = 1;
                    item.Points = new double[] { x, y };
                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.AppendBezierCurveToWithAllPoints)
                {
                    // Command 3 holds a full cubic segment: two control points and an end point.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 3;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };

                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.AppendBezierCurveToWithFirstControlPointEqualToCurrentPoint)
                {
                    // Command 4 holds two points for the curve variant whose first control point
                    // is the current point.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 4;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.AppendBezierCurveToWithSecondControlPointEqualToCurrentPoint)
                {
                    // Command 5 holds two points for the curve variant whose second control point
                    // equals the end point.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 5;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.CloseSubpath)
                {
                    // Command 6 closes the subpath and has no points.
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = 6;
                    item.Points = new double[] { };

                    this.nextLock.AllocateToolbar(item);
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // EndPath paints nothing; it only applies a pending clip and then resets the
                    // path.
                    if (this.reasonInstance != null)
                    {
                        this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                        this.reasonInstance = null;
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    // Line width replaces the current value directly from operand 1.
                    this.graphicsState.Peek().LineWidth = (double)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
                {
                    // The numeric operand is truncated to int and cast to the enum without a range
                    // check.
                    this.graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
                {
                    this.graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    // Dash phase comes from the numeric operand and the dash array from the first
                    // object operand.
                    PdfGraphicsState state = this.graphicsState.Peek();
                    state.DashPhase = (double)doubleOperands[1];
                    state.DashPattern = FormSerializer.TestAddin(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.Stroke)
                {
                    // The path is stroked first and any pending clip applied afterwards, so the
                    // clip set on this path does not affect this stroke.
                    if (this.firstFilter)
                    {
                        this.addressSet(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    // The path is reset even when the content is hidden, so hidden path data never
                    // reaches later visible painting; a clip pending in hidden content is dropped
                    // here too.
                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.CloseAndStroke)
                {
                    // A close item is appended before stroking, so the stroked outline returns to
                    // the subpath start.
                    if (this.firstFilter)
                    {
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[] { };

                        this.nextLock.AllocateToolbar(item);

                        this.addressSet(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillWithNonzeroWindingRule || op == PdfContentStreamOperatorType.FillWithNonzeroWindingRuleObsolete)
                {
                    if (this.firstFilter)
                    {
                        // Nonzero winding fill, for both the current operator and the obsolete
                        // one.
                        this.variableCollection(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillWithEvenOddRule)
                {
                    if (this.firstFilter)
                    {
                        // Same as the nonzero fill but with the even-odd fill rule.
                        this.variableCollection(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeWithNonzeroWindingRule)
                {
                    if (this.firstFilter)
                    {
                        // This fill-and-stroke operator appends a close item before painting.
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[] { };

                        this.nextLock.AllocateToolbar(item);

                        this.logInstance(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeWithEvenOddRule)
                {
                    if (this.firstFilter)
                    {
                        // Even-odd fill-and-stroke, also closing the path first.
                        GraphicPathItem item = new GraphicPathItem();
                        item.ItemCommand = 6;
                        item.Points = new double[] { };

                        this.nextLock.AllocateToolbar(item);

                        this.logInstance(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeWithNonzeroWindingRuleObsolete)
                {
                    if (this.firstFilter)
                    {
                        // The obsolete fill-and-stroke variants paint without appending a close
                        // item.
                        this.logInstance(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWindingNumber, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeWithEvenOddRuleObsolete)
                {
                    if (this.firstFilter)
                    {
                        this.logInstance(this.nextLock, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddRule, false);
                        if (this.reasonInstance != null)
                        {
                            this.query(this.reasonInstance, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.containerDisposed, false);
                            this.reasonInstance = null;
                        }
                    }

                    this.BuildTextFile();
                }
                else if (op == PdfContentStreamOperatorType.Clip)
                {
                    // A path holding only the initial move item (PointCount 2, start command 1) is
                    // ignored, leaving any earlier pending clip in place.
                    if (this.nextLock.PointCount == 2)
                    {
                        if (this.nextLock.Start.ItemCommand == 1)
                        {
                            //there is only move command. no need to clip.
                            return;
                        }
                    }

                    // Only records the clip; it is applied by the next painting or end-path
                    // operator.
                    this.reasonInstance = this.nextLock;
                    this.containerDisposed = PdfFillMode.NonZeroWindingNumber;
                }
                else if (op == PdfContentStreamOperatorType.ClipEvenOddRule)
                {
                    if (this.nextLock.PointCount == 2)
                    {
                        if (this.nextLock.Start.ItemCommand == 1)
                        {
                            return;
                        }
                    }

                    this.reasonInstance = this.nextLock;
                    this.containerDisposed = PdfFillMode.EvenOddRule;
                }
                else if (op == PdfContentStreamOperatorType.SetShadingFillPattern)
                {
                    // Shading painting is skipped while hidden; the shading is resolved by name
                    // from the shading resources.
                    if (this.firstFilter)
                    {
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        //get shading
                        GraphicShading posibleShading = this.SortWindow(this.graphicsState.Peek(), shadingName);

                        //paint
                        this.rootOptions(posibleShading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintXObject)
                {
                    // XObjects in hidden content are not resolved or decoded.
                    if (!this.firstFilter)
                    {
                        return;
                    }
                    PdfCosName objectName = objectOperands[0] as PdfCosName;
                    PdfCosObject xObject = ((PdfContentStreamContainer)this.context).GetXObjectResource(objectName);

                    if (xObject != null)
                    {
                        PdfCosStream stream = xObject as PdfCosStream;
                        // A resource that is not a stream is reported as an invalid object type
                        // and not drawn.
                        if (stream == null)
                        {
                            // ThrowExceptionForAnyErrors throws immediately; the other policies
                            // record the error, IgnoreAllErrors then throws, and the rest
                            // continue.
                            switch (this.reasonAvailable)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PathEditor.TestAddin(348) + objectName.Value + PathEditor.TestAddin(365));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError invalidDataError = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.InvalidObjectType, PathEditor.TestAddin(348) + objectName.Value + PathEditor.TestAddin(365));
                                    this.variableSet.Add(invalidDataError);
                                    if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(invalidDataError.Message);
                                    }

                                    break;
                            }

                            return;
                        }

                        // A missing or empty stream body is reported, but processing goes on to
                        // the subtype checks.
                        if (stream.InternalStream == null || stream.InternalStream.Length == 0)
                        {
                            switch (this.reasonAvailable)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PathEditor.TestAddin(412) + objectName.Value);

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.MissingImageData, PathEditor.TestAddin(412) + objectName.Value);
                                    this.variableSet.Add(error);
                                    if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                            }
                        }

                        // Without a Subtype name, the XObject is skipped silently.
                        PdfCosName subType = (stream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;

                        if (subType == null)
                        {
                            return;
                        }

                        if (subType.Value == PathEditor.TestAddin(463))
                        {
                            // This subtype is decoded as an image and passed to the mask or
                            // non-mask delegate.
                            PdfVisualImage visualImage = PdfImageDecoder.Decode(stream, true, true, false, this.cancelMap);
                            if (visualImage != null)
                            {
                                if (visualImage.ImageStream != null)
                                {
                                    if (visualImage.IsImageMask)
                                    {
                                        this.urlLength(new GraphicImage(new ImageRenderingSurface(visualImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }
                                    else
                                    {
                                        this.childCategory(new GraphicImage(new ImageRenderingSurface(visualImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                    }

                                    return;
                                }
                            }

                            // Reached only when decoding yields no image or no image stream.
                            switch (this.reasonAvailable)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PathEditor.TestAddin(476) + objectName.Value + PathEditor.TestAddin(511));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.MissingImageData, PathEditor.TestAddin(476) + objectName.Value + PathEditor.TestAddin(511));
                                    this.variableSet.Add(error);
                                    if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                            }
                        }
                        else if (subType.Value == PathEditor.TestAddin(554))
                        {
                            (stream as PdfCosDictionary)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                            // Parent is set only for the childLog call and cleared afterwards, so
                            // the stream dictionary does not keep a link to this container.
                            this.childLog(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                            (stream as PdfCosDictionary)[PdfNames.Parent] = null;
                        }
                    }
                    else
                    {
                        // The XObject name did not resolve, which is recorded as a missing object.
                        switch (this.reasonAvailable)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PathEditor.TestAddin(348) + objectName.Value + PathEditor.TestAddin(565));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.MissingObject, PathEditor.TestAddin(348) + objectName.Value + PathEditor.TestAddin(565));
                                this.variableSet.Add(error);
                                if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }

                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.InlineImage)
                {
                    // The inline image is read before the visibility check, so it is decoded even
                    // in hidden content and then discarded.
                    PdfVisualImage visualImage = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.cancelMap);
                    if (!this.firstFilter)
                    {
                        return;
                    }

                    if (visualImage != null)
                    {
                        if (visualImage.ImageStream != null)
                        {
                            if (visualImage.IsImageMask)
                            {
                                this.urlLength(new GraphicImage(new ImageRenderingSurface(visualImage, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                this.childCategory(new GraphicImage(new ImageRenderingSurface(visualImage, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }

                            return;
                        }
                    }

                    // Reached when the inline image could not be decoded into a usable stream.
                    switch (this.reasonAvailable)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(PathEditor.TestAddin(604));

                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.MissingImageData, PathEditor.TestAddin(604));
                            this.variableSet.Add(error);
                            if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }

                            break;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginTextObject)
                {
                    // BeginTextObject starts a new text object, numbering it with the incremented
                    // counter.
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    //init text matrix
                    this.nameEnabled += 1;
                    workingState.InsertEditor = this.nameEnabled;
                    workingState.Tm = new PdfMatrix();
                    // Tlm and Tm start as the same identity matrix object; later operators replace
                    // Tm with copies before moving glyphs.
                    workingState.Tlm = workingState.Tm;
                    // PublishDisk is the working text position that glyph advances and kerning
                    // move.
                    workingState.PublishDisk = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndTextObject)
                {
                    // EndTextObject removes a text clip accumulated during the text object, if
                    // there is one.
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    //clear clip if any
                    if (workingState.QuoteConnection != null)
                    {
                        this.query(workingState.QuoteConnection, workingState, PdfFillMode.NonZeroWindingNumber, true);
                        workingState.QuoteConnection = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    // SetTextMatrix: Tm and Tlm share the new matrix, and PublishDisk gets its own
                    // copy so glyph advances do not move the line start.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    workingState.Tm = m;
                    workingState.Tlm = m;
                    workingState.PublishDisk = new PdfMatrix(m);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
                {
                    this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
                }
                else if (op == PdfContentStreamOperatorType.SetHorizontalTextScaling)
                {
                    // The percentage operand is stored as a factor: 100 becomes 1.0, 50 becomes
                    // 0.5.
                    this.graphicsState.Peek().HorizontalScaling = (double)doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    this.graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    this.graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    this.graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // The line matrix is translated in place, then Tm and PublishDisk are reset to
                    // copies of it.
                    workingState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    workingState.Tm = new PdfMatrix(workingState.Tlm);
                    workingState.PublishDisk = new PdfMatrix(workingState.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionByOffsetAndLeadingUpdate)
                {
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // The leading is set to minus the y offset, so "0 -14" gives leading 14 before
                    // moving the line.
                    workingState.TextLeading = -doubleOperands[2];

                    workingState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    workingState.Tm = new PdfMatrix(workingState.Tlm);
                    workingState.PublishDisk = new PdfMatrix(workingState.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.NextLine)
                {
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // NextLine moves down by the current leading, starting from the line matrix
                    // rather than the advanced position.
                    workingState.Tlm.Translate(0, -workingState.TextLeading);
                    workingState.Tm = new PdfMatrix(workingState.Tlm);
                    workingState.PublishDisk = new PdfMatrix(workingState.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.SetFont)
                {
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                    // The font is resolved and cached by AllocateOptions; the font size comes from
                    // operand 1.
                    workingState.IncreaseCommand = this.AllocateOptions(workingState, fontName);
                    workingState.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.ShowTextWithGlyphPositioning || op == PdfContentStreamOperatorType.ShowText)
                {
                    // Both ShowText and ShowTextWithGlyphPositioning are handled by
                    // DisconnectStream, which accepts a string or a kerning array.
                    if (this.firstFilter)
                    {
                        this.DisconnectStream(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.ShowNextLineText)
                {
                    // Moves to the next line even when hidden, so later text keeps its position.
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    workingState.Tlm.Translate(0, -workingState.TextLeading);
                    workingState.Tm = new PdfMatrix(workingState.Tlm);
                    workingState.PublishDisk = new PdfMatrix(workingState.Tlm);

                    if (this.firstFilter)
                    {
                        this.DisconnectStream(objectOperands[0]);
                    }

                }
                else if (op == PdfContentStreamOperatorType.SetWordAndCharSpaceAndShowNextLineText)
                {
                    PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // Word spacing is operand 1 and character spacing operand 2; both are set
                    // before moving to the next line and showing the string.
                    workingState.WordSpacing = doubleOperands[1];
                    workingState.CharacterSpacing = doubleOperands[2];

                    workingState.Tlm.Translate(0, -workingState.TextLeading);
                    workingState.Tm = new PdfMatrix(workingState.Tlm);
                    workingState.PublishDisk = new PdfMatrix(workingState.Tlm);

                    if (this.firstFilter)
                    {
                        this.DisconnectStream(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Reached only for an operator value outside the enum; defined but unhandled
                    // operators never get here.
                    string message = PathEditor.TestAddin(689);


                    // Throw policies throw, Ignore policies record and fall through, and any other
                    // policy value returns without recording.
                    switch (this.reasonAvailable)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(message);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            break;
                        default:

                            return;
                    }

                    PdfRenderingError invalidError = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.InvalidPageContentToken, message);
                    this.variableSet.Add(invalidError);

                    // After recording, IgnoreAllErrors and IgnorePageContentErrors still throw;
                    // the AndContinue policies carry on.
                    if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors ||
                        this.reasonAvailable == PdfRenderingErrorHandling.IgnorePageContentErrors)
                    {
                        throw new PdfInvalidPageContentException(message);
                    }
                }
            }
        }

        /// <summary>
        /// No work at the end of parsing; pending paths and clips are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }
        #endregion //private handling

        #region [graphic state operation handling]
        /// <summary>
        /// Merges an ExtGState resource into state; a missing resource name changes nothing.
        /// </summary>
        private void QuoteComponent(PdfCosName name, PdfGraphicsState state)
        {
            PdfCosDictionary dictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);
            if (dictionary != null)
            {
                //basic Q 
                state.LineWidth = dictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                // Each key falls back to the current value, so keys absent from the dictionary
                // leave the state unchanged.
                state.LineCap = (PdfLineCap)((int)dictionary.GetKeyValueAsNumber(PdfNames.LC, (double)state.LineCap));
                state.LineJoin = (PdfLineJoin)((int)dictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)state.LineJoin));
                state.MiterLimit = dictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                state.FillAlpha = dictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = dictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                //soft mask
                PdfCosDictionary smaskDict = dictionary[PdfNames.SMask] as PdfCosDictionary;
                // A soft mask dictionary is converted with the parser's level; a name SMask clears
                // the mask only for one specific name, and other names leave it as it is.
                if (smaskDict != null)
                {
                    (state as PdfRenderingGraphicsState).UncheckCondition = GraphicSoftMask.EditReference(smaskDict, this.nextMessage);
                }
                else
                {
                    PdfCosName none = dictionary[PdfNames.SMask] as PdfCosName;
                    if (none != null)
                    {
                        if (none.Value == PathEditor.TestAddin(762))
                        {
                            (state as PdfRenderingGraphicsState).UncheckCondition = null;
                        }
                    }
                }

                //mark clip as dirty
                this.cancelLength(state as PdfRenderingGraphicsState);

                // Any failure in the blend-mode step, for example a name that is not a
                // PdfBlendMode member, is swallowed, so the other settings stay applied and
                // rootWrapper is not called.
                try
                {
                    string blendValue = dictionary.GetKeyValueAsString(PdfNames.BM, PathEditor.TestAddin(773));
                    // One specific blend name is replaced by the default before parsing.
                    if (blendValue == PathEditor.TestAddin(788))
                    {
                        blendValue = PathEditor.TestAddin(773);
                    }
                    // Substring(1) drops the name's first character, and the rest is matched to
                    // PdfBlendMode ignoring case.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendValue.Substring(1), true);

                    this.rootWrapper(state as PdfRenderingGraphicsState);
                }
                catch { }
            }
        }
        #endregion //graphic state

        /// <summary>
        /// Resolves a shading resource by name and builds it through the dictionary overload.
        /// </summary>
        private GraphicShading SortWindow(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return this.SortWindow(state, shadingDict);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary that wraps one, and returns
        /// null when nothing can be built.
        /// </summary>
        private GraphicShading SortWindow(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading posibleShading = null;
            PdfMatrix parentMatrix = null;
            if (shadingDictionary != null)
            {
                // A PatternType key marks a pattern: its optional Matrix is taken, and the inner
                // Shading dictionary replaces it.
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixObject = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matrixObject != null)
                    {
                        double[] matrix = FormSerializer.TestAddin(matrixObject);

                        // Only the first six array entries are used, in PdfMatrix order.
                        parentMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                    }
                    //pattern: use shading object inside
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    posibleShading = GraphicShading.CloseServer(shadingDictionary, this.nextMessage);
                }
            }

            if (posibleShading != null)
            {
                // For patterns with a matrix, Matrix and CTM are the same pattern matrix object
                // and the current CTM is not used.
                if (parentMatrix != null)
                {
                    posibleShading.Matrix = parentMatrix;
                    posibleShading.CTM = parentMatrix;
                }
                else
                {
                    //use identity
                    posibleShading.Matrix = new PdfMatrix();
                    // Without a pattern matrix, the shading gets an identity Matrix and a copy of
                    // the current CTM.
                    posibleShading.CTM = new PdfMatrix(state.CTM);
                }
            }
            return posibleShading;
        }

        /// <summary>
        /// Resolves a font resource to a built font, sets it as the state's FontDictionary, and
        /// caches the result by name and, when known, by object number.
        /// </summary>
        private DatabaseHelper AllocateOptions(PdfGraphicsState state, PdfCosName fontName)
        {
            DatabaseHelper workingFont = null;
            // The name cache key is a fixed prefix plus the resource name.
            string fontID = PathEditor.TestAddin(895) + fontName.Value;
            long id = 0;

            PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font is reported under the policy, and if nothing throws, a substitute
            // font dictionary is built so text can still be laid out.
            if (fontDict == null)
            {
                string fontMessage = PathEditor.TestAddin(900) + fontName.Value + PathEditor.TestAddin(911);

                switch (this.reasonAvailable)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(fontMessage);
                        
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.previousCategory, PdfRenderingErrorType.MissingObject, fontMessage);
                        this.variableSet.Add(error);
                        if (this.reasonAvailable == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(fontMessage);
                        }
                        break;
                }



                // The substitute is a Type1 font with WinAnsiEncoding; its id stays 0, so it is
                // cached by name only.
                fontDict = new PdfCosDictionaryContainer();
                fontDict[PdfNames.Type] = PdfNames.Font;
                fontDict[PdfNames.Subtype] = PdfNames.Type1;
                fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDict[PdfNames.BaseFont] = new PdfCosName(PathEditor.TestAddin(944));
            }
            else
            {
                PdfCosDictionaryContainer byID = fontDict as PdfCosDictionaryContainer;
                if (byID != null)
                {
                    // Only a PdfCosDictionaryContainer provides an object number; other
                    // dictionaries keep id 0 and skip the shared cache.
                    id = byID.OriginalObjectNumber;
                }
            }

            // FontDictionary is set before the cache lookups, so it is updated even when the font
            // comes from a cache.
            state.FontDictionary = fontDict;

            // The name cache is checked first, then the shared object-number cache; a font found
            // by number is not copied into the name cache.
            if (this.colorCollection.ContainsKey(fontID))
            {
                workingFont = (DatabaseHelper)this.colorCollection[fontID];
            }
            else if (id != 0 && this.childMessage.ContainsKey(id))
            {
                workingFont = (DatabaseHelper)this.childMessage[id];
            }
            else
            {
                PdfCosName fontSubType = fontDict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject fontSupportedCharsObject = fontDict[PdfNames.DescendantFonts];
                PdfCosObject charProcObject = fontDict[PdfNames.CharProcs];

                if (fontSubType != null)
                {
                    // This subtype uses the same builder as the DescendantFonts case below.
                    if (fontSubType.Value == PathEditor.TestAddin(965))
                    {
                        workingFont = VectorOptions.TestAddin(fontDict, this.reasonList);
                    }
                    else if (fontSubType.Value == PathEditor.TestAddin(978))
                    {
                        workingFont = VectorOptions.DisposeFunction(fontDict, this.reasonList);
                    }
                    else if (fontSubType.Value == PathEditor.TestAddin(991))
                    {
                        workingFont = VectorOptions.DisposeFunction(fontDict, this.reasonList);
                    }
                    else if (fontSubType.Value == PathEditor.TestAddin(1008))
                    {
                        workingFont = VectorOptions.DisposeFunction(fontDict, this.reasonList);
                    }
                    else if (fontSubType.Value == PathEditor.TestAddin(1027))
                    {
                        // This subtype uses EditReference, the same builder as dictionaries with
                        // CharProcs.
                        workingFont = VectorOptions.EditReference(fontDict);
                    }
                    else
                    {
                        // Any other subtype value falls back to DisposeFunction.
                        workingFont = VectorOptions.DisposeFunction(fontDict, this.reasonList);
                    }
                }
                else if (charProcObject != null)
                {
                    workingFont = VectorOptions.EditReference(fontDict);
                }
                else if (fontSupportedCharsObject != null)
                {
                    //CID font
                    workingFont = VectorOptions.TestAddin(fontDict, this.reasonList);
                }
                else
                {
                    workingFont = VectorOptions.DisposeFunction(fontDict, this.reasonList);
                }

                // A null result is not cached, so the next SetFont with the same name tries to
                // build it again.
                if (workingFont != null)
                {
                    this.colorCollection[fontID] = workingFont;
                    if (id != 0)
                    {
                        this.childMessage[id] = workingFont;
                    }
                }
            }
            return workingFont;
        }

        /// <summary>
        /// Lays out one string or kerning array into the state's glyph list and passes the state to
        /// uriToken.
        /// </summary>
        private void DisconnectStream(PdfCosObject textObject)
        {
            PdfRenderingGraphicsState workingState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
            // With no font selected, the text is skipped entirely and the text position does not
            // move.
            if (workingState.IncreaseCommand == null)
            {
                return;
            }

            //clear all pending glyphs before start.
            workingState.BuildMenuItem = new List<GlyphDisplayContext>();

            // In an array, strings are shown and numbers shift the position between strings.
            if (textObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray posibleKerning = textObject as PdfCosArray;

                for (int i = 0; i < posibleKerning.Length; i++)
                {
                    if (posibleKerning[i].Type == PdfCosObjectType.String)
                    {
                        this.NavigatePackage(workingState, (PdfCosString)posibleKerning[i]);
                    }
                    else if (posibleKerning[i].Type == PdfCosObjectType.Number)
                    {
                        // Kerning is in thousandths of the font size and subtracted: -250 at size
                        // 12 gives offset 3.
                        this.AddImage(workingState, -((PdfCosNumber)posibleKerning[i]).Value * workingState.FontSize * 0.001);
                    }
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString text = textObject as PdfCosString;
                this.NavigatePackage(workingState, text);
            }

            // The delegate receives the whole run at once, after every glyph has been added.
            this.uriToken(workingState);
        }

        /// <summary>
        /// Decodes the string's bytes one character code at a time and places a glyph for each code
        /// that maps to a glyph.
        /// </summary>
        private void NavigatePackage(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] stringBytes = text.BinaryValue;
            int textIndex = 0;
            int mcid = 0;
            int bytesUsed = 0;
            int gid = -1;
            while (textIndex < stringBytes.Length)
            {
                // ResolveTextFile reads one code starting at textIndex and reports how many bytes
                // it used, which is the amount textIndex then advances.
                mcid = state.IncreaseCommand.RegisterEmulator.ResolveTextFile(stringBytes, textIndex, out bytesUsed);
                gid = state.IncreaseCommand.RegisterEmulator.DisableLine(mcid);

                // Negative gid values are skipped without placing a glyph or advancing the
                // position.
                if (gid >= 0)
                {
                    this.FormatGroup(state, gid);
                }

                // Word spacing is added only for a single-byte code 32, not for a multi-byte code
                // that happens to equal 32.
                if (mcid == 32 && bytesUsed == 1)
                {
                    this.AddImage(state, state.WordSpacing);
                }

                textIndex += bytesUsed;
            }
        }

        /// <summary>
        /// Moves the text position by offset: horizontally scaled by HorizontalScaling when
        /// RegisterNode is true, otherwise vertically without scaling.
        /// </summary>
        private void AddImage(PdfRenderingGraphicsState state, double offset)
        {
            if (state.IncreaseCommand.RegisterNode)
            {
                //edit the text matrix directly to reflect new offset. CTM state doesn't change in this way.
                state.PublishDisk.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                // The false case matches the branch FormatGroup marks as vertical.
                state.PublishDisk.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph at the current text position and then advances the position by the
        /// glyph's width plus character spacing.
        /// </summary>
        private void FormatGroup(PdfRenderingGraphicsState state, int glyphCode)
        {
            // The text scale matrix is [size*scaling, 0, 0, size, 0, rise]; size 12, scaling 0.5
            // and rise 2 give [6, 0, 0, 12, 0, 2].
            PdfMatrix textScaleMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            int handler = state.IncreaseCommand.DeleteMethod(glyphCode);

            PdfMatrix parentMatrix = null;
            // For vertical placement, the position is saved and then shifted by the glyph's origin
            // offsets from entries 3 and 4.
            if (state.IncreaseCommand.RegisterNode == false)
            {
                parentMatrix = new PdfMatrix(state.PublishDisk);
                state.IncreaseCommand.DeployAddin(glyphCode, this.managerAvailable);

                //vertical 
                double tx = this.managerAvailable[3] * 0.001;
                double ty = this.managerAvailable[4] * 0.001;

                double x = tx * state.FontSize;
                double y = ty * state.FontSize;
                state.PublishDisk.Translate(-x, -y);
            }

            // The glyph's device placement is the working text matrix combined with the scale
            // matrix; its translation becomes the glyph position.
            PdfMatrix renderMatrix = new PdfMatrix(state.PublishDisk);
            renderMatrix.Multiply(textScaleMatrix);

            // The first glyph of a run fixes RebuildDisk as the run's shared matrix with its
            // translation cleared.
            if (state.BuildMenuItem.Count == 0)
            {
                state.RebuildDisk = new PdfMatrix(renderMatrix);
                state.RebuildDisk.TX = 0;
                state.RebuildDisk.TY = 0;
            }

            GlyphDisplayContext gc = new GlyphDisplayContext();
            gc.GlyphIndex = handler;
            gc.X = renderMatrix.TX;
            gc.Y = renderMatrix.TY;

            state.BuildMenuItem.Add(gc);

            //get character width
            double actualAdvantage;
            // EditConnection fills the scratch buffer, and entry 2 holds the glyph width in
            // thousandths.
            bool widthRes = state.IncreaseCommand.EditConnection(glyphCode, this.managerAvailable);
            actualAdvantage = managerAvailable[2];

            if (state.IncreaseCommand.ProcessBuilder.FreeWindow.BuildTextFile != AspectAttribute.optionsID)
            {
                // A vector glyph is built unless the code is a space with glyph index 0 and the
                // encoding check matches; for one specific base font, the width passed to it is 0.
                if (glyphCode != (int)' ' || handler != 0 || state.IncreaseCommand.RegisterEmulator.UpdateControl != PathEditor.TestAddin(1040))
                {
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PathEditor.TestAddin(1073))
                    {
                        actualAdvantage = 0;
                    }
                    GlyphDefinition gd = state.IncreaseCommand.ProcessBuilder.FreeWindow.UpdateMemory(handler, state.IncreaseCommand, actualAdvantage);

                    gc.VectorGlyph = gd;
                }

            }

            if (state.IncreaseCommand.RegisterNode)
            {
                // Horizontal advance = (width/1000 * size + char spacing) * scaling; width 600,
                // size 10, spacing 1, scaling 1 gives 7.
                double tx = (managerAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.PublishDisk.Translate(tx, 0);
            }
            else
            {
                // The metrics are fetched again because the buffer was overwritten by
                // EditConnection.
                state.IncreaseCommand.DeployAddin(glyphCode, this.managerAvailable);

                double ty = managerAvailable[2] * 0.001 * state.FontSize + state.CharacterSpacing;
                // The saved position is restored, undoing the origin shift, before advancing down
                // the column by width plus spacing.
                state.PublishDisk = parentMatrix;
                state.PublishDisk.Translate(0, ty);
            }
        }

        /// <summary>
        /// Decides whether an optional-content dictionary is visible for target: a single group is
        /// evaluated directly, and a membership dictionary combines its groups by policy.
        /// </summary>
        internal bool QuotePackage(PdfCosDictionary optionalContent, PdfLayerRenderTarget target)
        {
            bool isVisible = true;
            // Without optional content properties, and for any other Type value, the result stays
            // true.
            if (this.currentTimer != null)
            {
                string type = optionalContent.GetKeyValueAsString(PdfNames.Type, "");
                if (type == PathEditor.TestAddin(1088))
                {
                    isVisible = this.RebuildAddin(optionalContent, target);
                }
                else if (type == PathEditor.TestAddin(1097))
                {
                    // OCGs may be an array or a single dictionary; the single dictionary is
                    // wrapped in a one-element array so both are handled alike.
                    PdfCosArray layers = optionalContent[PdfNames.OCGs] as PdfCosArray;
                    if (layers == null)
                    {
                        PdfCosDictionary pdfCosDictionary = optionalContent[PdfNames.OCGs] as PdfCosDictionary;
                        if (pdfCosDictionary != null)
                        {
                            layers = new PdfCosArray();
                            layers.Add(pdfCosDictionary);
                        }
                    }

                    if (layers != null)
                    {
                        bool[] values = new bool[layers.Length];
                        for (int i = 0; i < layers.Length; i++)
                        {
                            values[i] = this.RebuildAddin(layers[i] as PdfCosDictionary, target);
                        }

                        // The policy defaults to the any-true rule; an unrecognised policy leaves
                        // the result true.
                        string policy = optionalContent.GetKeyValueAsString(PdfNames.P, PathEditor.TestAddin(1108));
						// Requires every group to be visible; for values [true, false] the result
						// is false, and an empty list gives true.
						if(policy == PathEditor.TestAddin(1121))
						{
                            isVisible = true;
                            for (int i = 0; i < values.Length; i++)
                            {
                                isVisible = isVisible && values[i];
                            }
						}
						else if(policy == PathEditor.TestAddin(1108))
						{
                            // Visible if at least one group is visible: [true, false] gives true,
                            // and an empty list gives false.
                            isVisible = false;
                            for (int i = 0; i < values.Length; i++)
                            {
                                isVisible = isVisible || values[i];
                            }
						}
						else if(policy == PathEditor.TestAddin(1134))
						{
                            // Visible only if no group is visible, the negation of the any-true
                            // result: [true, false] gives false.
                            isVisible = false;
                            for (int i = 0; i < values.Length; i++) 
                            { 
                                isVisible = isVisible || values[i]; 
                            }
                            isVisible = !isVisible;
						}
						else if( policy == PathEditor.TestAddin(1149) )
						{
                            // Visible unless every group is visible, the negation of the all-true
                            // result: [true, false] gives true.
                            isVisible = true;
                            for (int i = 0; i < values.Length; i++) 
                            { 
                                isVisible = isVisible && values[i]; 
                            }
                            isVisible = !isVisible;
						}
                    }
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Evaluates one optional-content group for target, starting from a custom ViewState key
        /// and letting Usage entries override it.
        /// </summary>
        private bool RebuildAddin(PdfCosDictionary layer, PdfLayerRenderTarget target)
        {
            // With no layer target, every group counts as visible.
            if (target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // The starting value is true only when the custom ViewState key equals one specific
            // name; absent or other values give false.
            bool isVisible = layer.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PathEditor.TestAddin(1164);
            PdfCosDictionary useDict = layer[PdfNames.Usage] as PdfCosDictionary;

            if (useDict != null)
            {
                // The View usage entry applies for every target and overrides the starting value
                // only for its two recognised names.
                PdfCosDictionary viewUsageDict = useDict[PdfNames.View] as PdfCosDictionary;
                if (viewUsageDict != null)
                {
                    string rawValue = viewUsageDict.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (rawValue == PathEditor.TestAddin(1164))
                    {
                        isVisible = true;
                    }
                    else if (rawValue == PathEditor.TestAddin(1171))
                    {
                        isVisible = false;
                    }
                }

                // The Print or Export entry is checked after View, so for those targets it wins
                // over the View setting.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary printUsageDict = useDict[PdfNames.Print] as PdfCosDictionary;
                            if (printUsageDict != null)
                            {
                                string rawValue = printUsageDict.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (rawValue == PathEditor.TestAddin(1164))
                                {
                                    isVisible = true;
                                }
                                else if (rawValue == PathEditor.TestAddin(1171))
                                {
                                    isVisible = false;
                                }
                            }
                            break;
                        }
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary exportUsageDict = useDict[PdfNames.Export] as PdfCosDictionary;
                            if (exportUsageDict != null)
                            {
                                string rawValue = exportUsageDict.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (rawValue == PathEditor.TestAddin(1164))
                                {
                                    isVisible = true;
                                }
                                else if (rawValue == PathEditor.TestAddin(1171))
                                {
                                    isVisible = false;
                                }
                            }
                            break;
                        }
                }
            }

            // Without a Usage dictionary, only the custom ViewState key decides the result.
            return isVisible;
        }
    }
}
