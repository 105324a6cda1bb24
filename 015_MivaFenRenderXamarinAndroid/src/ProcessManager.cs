/*
 * Renders one page content stream by acting on each operator that the base PdfContentParser hands
 * to HandleOperator, keeping a stack of PdfRenderingGraphicsState objects, a current path and a
 * visibility flag for optional content. Path operators grow the shared path. Painting operators
 * pass that path and the top state to the delegate fields, then clear it, and clip operators only
 * record a clip that is applied at the next paint or end-path operator. Text goes through GetFont,
 * ShowText, ShowString and ShowGlyph, which move a per-glyph matrix and collect glyph positions
 * for the captionHandle delegate. The delegates are invoked with no null checks, so a caller has
 * to assign each one that its content can reach before parsing starts. Errors are either thrown or
 * appended to the caller's error list, depending on the error-handling mode.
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

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ProcessManager : PdfContentParser
    {
        /// <summary>
        /// Page index from the constructor; it is stamped on every PdfRenderingError that this
        /// instance records.
        /// </summary>
        private int containerToken;
        /// <summary>
        /// Pool of graphics-state objects freed by restore operators; createGraphicsState takes
        /// from it before allocating, so balanced save/restore pairs reuse the same objects.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> lastUserData;
        /// <summary>
        /// Error list owned by the caller; recoverable problems are appended here instead of being
        /// returned, so the caller sees them after parsing.
        /// </summary>
        private List<PdfRenderingError> lockHeader;
        private bool firstKeywords;
        /// <summary>
        /// Depth value passed on unchanged to GraphicSoftMask.AttachView and
        /// GraphicShading.RebuildAspect.
        /// </summary>
        private int previousQuery;
        /// <summary>
        /// Optional-content properties from the constructor; UncheckQueue only evaluates visibility
        /// when this is non-null, otherwise everything counts as visible.
        /// </summary>
        private PdfCosDictionary nextColor;
        /// <summary>
        /// Layer target. When it equals All, the marked-content operators leave both the visibility
        /// stack and the flag untouched.
        /// </summary>
        private PdfLayerRenderTarget parentGenerator;
        /// <summary>
        /// One combined visibility flag per open marked-content section; EndMarkedContentSequence
        /// pops it and takes the new top as the current flag.
        /// </summary>
        private Stack<bool> managerHandle;
        /// <summary>
        /// Current visibility, starting as true; painting, shading, image and text-showing
        /// operators do nothing while it is false.
        /// </summary>
        private bool cancelMap;
        private string parentVariable;
        /// <summary>
        /// Scratch buffer with 64 slots that the font metric calls ChangeGroup and DeleteActivity
        /// fill; ShowGlyph reads slots 2, 3 and 4 from it, and the buffer is reused for every glyph
        /// instead of allocating per glyph.
        /// </summary>
        private double[] previousHandler;
        /// <summary>
        /// Path being built by the path construction operators; the painting operators pass it to
        /// the delegates and ResetPath clears it with RemoveDrive.
        /// </summary>
        private ExtensibleGraphicPath childWindow;
        /// <summary>
        /// Pending clip set by the clip operators. It refers to the same object as childWindow, so
        /// it has to be applied before ResetPath clears that path.
        /// </summary>
        private ExtensibleGraphicPath nextLine;
        /// <summary>
        /// Fill rule recorded with the pending clip and passed along when the clip is applied.
        /// </summary>
        private PdfFillMode childQuery;
        /// <summary>
        /// Exposed through GenerateAspect; the second constructor seeds it from the initial state's
        /// ClipDepth, the first sets zero.
        /// </summary>
        private int rootValues;
        /// <summary>
        /// Running count of text objects: each BeginText increments it and stores it in the state's
        /// SplitPath; the second constructor continues from the initial state's value.
        /// </summary>
        private int namesID;
        /// <summary>
        /// Decoder context handed to PdfImageDecoder.Decode and HandleInlineImage; set through
        /// SearchSelection.
        /// </summary>
        protected PdfImageDecoderContext handlerList;
        /// <summary>
        /// Error-handling mode consulted at each error site; both constructors default it to
        /// IgnorePageContentErrors and callers change it through EditStream.
        /// </summary>
        private PdfRenderingErrorHandling activeReason;
        /// <summary>
        /// Passed to OutlineSite when a font object is built in GetFont.
        /// </summary>
        internal PdfFontSubstitution rootUserData;
        /// <summary>
        /// Delegate invoked by the stroke operators with the current path, the top state and false.
        /// </summary>
        internal StreamDictionary uriToken;
        /// <summary>
        /// Delegate invoked by the fill-only operators with the path, the top state, the fill rule
        /// and false.
        /// </summary>
        internal DatabaseSerializer addressEnabled;
        /// <summary>
        /// Delegate invoked by the fill-and-stroke operators, with or without a prior close,
        /// together with the fill rule.
        /// </summary>
        internal TextFileService propStoreCollection;
        /// <summary>
        /// Delegate that receives the pending clip path, the state, the fill rule and a flag; the
        /// flag is false for path clips and true for the text clip applied at EndText.
        /// </summary>
        internal ConfigInvoker firstFont;
        /// <summary>
        /// Delegate notified with the newly pushed state after each save operator.
        /// </summary>
        internal ActionProvider nextOutput;
        /// <summary>
        /// Delegate notified with the state that becomes current after a successful restore.
        /// </summary>
        internal SelectionLoader cancelID;
        /// <summary>
        /// Delegate given each shading painted by the shading operator, together with the top
        /// state.
        /// </summary>
        internal ControlScope urlDisposed;
        /// <summary>
        /// Delegate notified after an ExtGState resource has updated the soft mask of the state.
        /// </summary>
        internal DirectoryStream rootSession;
        /// <summary>
        /// Delegate notified only after a blend mode has been parsed and stored without exception.
        /// </summary>
        internal DirectoryInfo propStoreCount;
        /// <summary>
        /// Delegate that receives decoded images that are not image masks.
        /// </summary>
        internal ToolboxStack timerCount;
        /// <summary>
        /// Delegate that receives decoded images flagged as image masks.
        /// </summary>
        internal ToolboxStack idID;
        /// <summary>
        /// Delegate given non-image XObject streams; it is called while the stream's Parent entry
        /// points at the current container.
        /// </summary>
        internal PartitionHelper lineEnabled;
        /// <summary>
        /// Delegate given tiling pattern dictionaries (PatternType 1); its last argument is true
        /// for stroke colour and false for fill colour.
        /// </summary>
        internal BitmapCollection dataEnabled;
        /// <summary>
        /// Delegate called at the end of each ShowText with the state whose SortImage holds the
        /// glyphs just laid out.
        /// </summary>
        internal PartitionScope captionHandle;
        private Dictionary<string, PdfColorSpace> childGenerator;
        /// <summary>
        /// Font cache of this instance, keyed by a fixed prefix plus the font resource name.
        /// </summary>
        private Dictionary<string, object> outputHandle;
        /// <summary>
        /// Font cache keyed by font object number. It is the dictionary the caller passed in, so
        /// fonts built here are visible to every instance that shares it.
        /// </summary>
        private Dictionary<long, object> lastVersion;

        /// <summary>
        /// Starts parsing from a fresh graphics state. The base constructor leaves one state on the
        /// stack (Stack.Pop would throw otherwise), which is swapped for a
        /// PdfRenderingGraphicsState because the handler casts the top state with as and uses the
        /// result directly.
        /// </summary>
        internal ProcessManager(Dictionary<long, object> pageResources, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool isNested, int depth)
            : base(null, content)
        {
            parentVariable = Guid.NewGuid().ToString();
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // A caller-supplied path is reused after SplitPage is called on it; without one, a new
            // path is created.
            if (graphicPath == null)
            {
                childWindow = new ExtensibleGraphicPath();
            }
            else
            {
                childWindow = graphicPath;
                childWindow.SplitPage();
            }
            childGenerator = new Dictionary<string, PdfColorSpace>();
            outputHandle = new Dictionary<string, object>();
            lastVersion = pageResources;
            // Must hold at least five slots, since ShowGlyph reads indexes 2 to 4 after the font
            // fills it.
            previousHandler = new double[64];
            rootValues = 0;
            namesID = 0;
            activeReason = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.containerToken = pageIndex;
            this.lockHeader = errors;
            this.parentGenerator = layerRenderTarget;
            this.nextColor = optionalContentProperties;
            this.managerHandle = new Stack<bool>();
            this.cancelMap = true;
            this.firstKeywords = isNested;
            this.lastUserData = new Stack<PdfRenderingGraphicsState>();
            this.previousQuery = depth;
        }

        /// <summary>
        /// Starts parsing from a copy of a given state, so nested content inherits colours,
        /// matrices, clip depth and the text-object count from its parent.
        /// </summary>
        internal ProcessManager(PdfRenderingGraphicsState initialState, Dictionary<long, object> pageResources, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath graphicPath,
            PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool isNested, int depth)
            : base(null, initialState, content)
        {
            // Has to run before createGraphicsState below, which reads lastUserData.Count and
            // would fail on a null pool.
            this.lastUserData = new Stack<PdfRenderingGraphicsState>();
            this.parentVariable = Guid.NewGuid().ToString();
            // The base constructor's state is discarded. With the pool empty, the pushed
            // replacement is a new object filled from initialState, so later changes never write
            // back into the caller's state.
            PdfGraphicsState graphicsState = this.graphicsState.Pop();
            this.graphicsState.Push(createGraphicsState(initialState));

            if (graphicPath == null)
            {
                childWindow = new ExtensibleGraphicPath();
            }
            else
            {
                childWindow = graphicPath;
                childWindow.SplitPage();
            }
            childGenerator = new Dictionary<string, PdfColorSpace>();
            outputHandle = new Dictionary<string, object>();
            lastVersion = pageResources;
            previousHandler = new double[64];
            // Carrying these counters over lets GenerateAspect and ViewStore continue from the
            // parent's values instead of restarting at zero.
            rootValues = initialState.ClipDepth;
            namesID = initialState.SplitPath;
            activeReason = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.containerToken = pageIndex;
            this.lockHeader = errors;
            this.parentGenerator = layerRenderTarget;
            this.nextColor = optionalContentProperties;
            this.managerHandle = new Stack<bool>();
            this.cancelMap = true;
            this.firstKeywords = isNested;
            this.previousQuery = depth;
        }

        internal int GenerateAspect
        {
            get
            {
                return rootValues;
            }
            set
            {
                rootValues = value;
            }
        }

        internal int ViewStore
        {
            get
            {
                return namesID;
            }
            set
            {
                namesID = value;
            }
        }

        internal PdfImageDecoderContext SearchSelection
        {
            get
            {
                return handlerList;
            }
            set
            {
                handlerList = value;
            }
        }

        internal PdfRenderingErrorHandling EditStream
        {
            get
            {
                return activeReason;
            }
            set
            {
                activeReason = value;
            }
        }

        /// <summary>
        /// Produces a state for the stack by reusing a pooled object when one is available and
        /// otherwise allocating. Either way UpdateFromGraphicsState copies sourceState into it, so
        /// anything a pooled object held from its earlier use is overwritten, as far as that copy
        /// reaches.
        /// </summary>
        private PdfRenderingGraphicsState createGraphicsState(PdfRenderingGraphicsState sourceState)
        {
            PdfRenderingGraphicsState result;
            if (lastUserData.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = lastUserData.Pop();
            }
            result.UpdateFromGraphicsState(sourceState);
            return result;
        }

        /// <summary>
        /// Applies any pending clip, using the rule from the clip operator, and then empties the
        /// path. The clip must go first because nextLine and childWindow are the same object, and
        /// RemoveDrive would otherwise clear the clip geometry before use.
        /// </summary>
        private void ResetPath()
        {
            if (nextLine != null)
            {
                firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                nextLine = null;
            }
            childWindow.RemoveDrive();
        }

        /// <summary>
        /// Handles PDF content stream operator.
        /// </summary>
        /// <param name="op">Operator type.</param>
        /// <param name="doubleOperands">Operand values.</param>
        /// <param name="objectOperands">Operand objects.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operand values are read from index 1 onward throughout this method. The failure
            // message also includes element 0 of the double operands and the object operand count.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string errorMessage = string.Format(AssistantSerializer.CopyClient(0x9CE), op, doubleOperands[0], objectOperands.Count);

                // Both throw modes raise at once. Any other mode records the error first;
                // IgnorePageContentErrors and IgnoreAllErrors then throw with the same message,
                // and the remaining modes skip only this operator and return.
                if ((activeReason == PdfRenderingErrorHandling.ThrowException) || (activeReason == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }
                else
                {
                    PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                    this.lockHeader.Add(renderingError);
                    if ((activeReason == PdfRenderingErrorHandling.IgnorePageContentErrors) || (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors))
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Marked content with a property name. Visibility is looked up only when there are at
            // least two operands, the first is a name equal to the compared tag and the second
            // names a property dictionary; in any other case the section counts as visible before
            // being combined with the outer flag.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentWithPropertyList)
            {
                if (parentGenerator != PdfLayerRenderTarget.All)
                {
                    bool visible = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if (tag != null && tag.Value == AssistantSerializer.CopyClient(0xAA0))
                        {
                            PdfCosName resourceName = objectOperands[1] as PdfCosName;
                            if (resourceName != null)
                            {
                                PdfCosDictionary oCDictionary = (context as PdfContentStreamContainer).GetPropertyResource(resourceName);
                                if (oCDictionary != null)
                                {
                                    visible = UncheckQueue(oCDictionary, parentGenerator);
                                }
                            }
                        }
                    }
                    // The live flag is ANDed with the flag that was active before, so a visible
                    // section inside a hidden one stays hidden. The combined flag is pushed.
                    cancelMap = visible && cancelMap;
                    managerHandle.Push(cancelMap);
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentWithPropertyListDictionary)
            {
                // This form is never evaluated for visibility. It pushes a copy of the current top
                // (true when the stack is empty), so the matching end operator pops a balanced
                // entry and leaves the outer flag in force.
                if (parentGenerator != PdfLayerRenderTarget.All)
                {
                    bool oldVisibility = managerHandle.Count > 0 ? managerHandle.Peek() : true;
                    managerHandle.Push(oldVisibility);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContentSequence)
            {
                if (parentGenerator != PdfLayerRenderTarget.All)
                {
                    // The Count guard keeps an unmatched end operator from throwing on an empty
                    // stack; the flag then falls back to true.
                    if (managerHandle.Count > 0)
                    {
                        managerHandle.Pop();
                    }
                    // The restored flag is just the new top entry; an empty stack means visible.
                    // The pushed entries already include the outer sections.
                    cancelMap = managerHandle.Count > 0 ? managerHandle.Peek() : true;
                }
            }

            // The new top is a copy of the current state, so operators up to the matching restore
            // change only the copy.
            if (op == PdfContentStreamOperatorType.LocalPushGraphicsState || op == PdfContentStreamOperatorType.GlobalPushGraphicsState)
            {
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                graphicsState.Push(createGraphicsState(currentGraphicsState));
                nextOutput(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreLocalGraphicsState)
            {
                // A restore discards any pending clip without applying it.
                nextLine = null;

                // The bottom state is never popped. The popped state goes into the pool for the
                // next save, and cancelID receives the state that is current again.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                    graphicsState.Pop();
                    lastUserData.Push(currentGraphicsState as PdfRenderingGraphicsState);

                    currentGraphicsState = graphicsState.Peek();
                    cancelID(currentGraphicsState as PdfRenderingGraphicsState);
                }
                else
                {
                    // Restoring with only the base state left is an error: throw modes raise, and
                    // other modes record TooManyGraphicsStateRestores. The two Ignore modes
                    // without Continue then throw, and the Continue modes carry on with the state
                    // unchanged.
                    if ((activeReason == PdfRenderingErrorHandling.ThrowException) || (activeReason == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                    {
                        throw new PdfInvalidPageContentException(AssistantSerializer.CopyClient(0xAA7));
                    }
                    else
                    {
                        PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.TooManyGraphicsStateRestores, AssistantSerializer.CopyClient(0xAA7));
                        this.lockHeader.Add(renderingError);
                        if ((activeReason == PdfRenderingErrorHandling.IgnorePageContentErrors) || (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors))
                        {
                            throw new PdfInvalidPageContentException(renderingError.Message);
                        }
                    }
                }
            }
            // Graphics State Operators
            else if (op == PdfContentStreamOperatorType.UpdateGraphicsStateParameters)
            {
                // The named ExtGState resource is merged into the top state in place; a name that
                // does not resolve leaves the state unchanged.
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                updateGraphicsState(resourceName, graphicsState.Peek());
            }

            // Color Operators
            else if (op == PdfContentStreamOperatorType.SetColorSpaceForStrokingOperations)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                CopyPage(resourceName);
            }
            else if (op == PdfContentStreamOperatorType.SetColorSpaceForNonstrokingOperations)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                GenerateActivity(resourceName);
            }
            else if (op == PdfContentStreamOperatorType.SetColorForStrokingOperations)
            {
                // The colour array is sized by the current stroke colour space, and that many
                // values are copied from index 1. For example, with a three-component space the
                // operands at 1, 2 and 3 become the colour. Unlike the SCN branch below, there is
                // no null check on the colour space.
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetColorForStrokingOperationsSpecialColorSpaces)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                if (currentGraphicsState.StrokeColorSpace != null)
                {
                    // For a Pattern space the pattern name is stored as the colour space ID, and
                    // the pattern resource picks the branch. A missing PatternType defaults to 0,
                    // which matches neither branch, so only the ID changes.
                    if (currentGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        currentGraphicsState.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                // A missing PaintType defaults to 1. For PaintType 2 exactly four
                                // values are copied from index 1 as the colour, whatever the
                                // underlying space's component count, and the pattern is then
                                // passed to dataEnabled with true for the stroke side.
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    currentGraphicsState.StrokeColor = color;
                                }
                                dataEnabled(patternDictionary, currentGraphicsState as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                // A PatternType 2 pattern becomes a new stroke GraphicPattern.
                                // GetShading is given the pattern dictionary itself, so the
                                // pattern's Matrix and nested Shading entry are resolved there.
                                PdfRenderingGraphicsState renderingGraphicsState = currentGraphicsState as PdfRenderingGraphicsState;
                                renderingGraphicsState.StrokePattern = new GraphicPattern();
                                renderingGraphicsState.StrokePattern.Shading = GetShading(currentGraphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        // Any other space takes one value per component, starting at operand index
                        // 1.
                        double[] color = new double[currentGraphicsState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                        currentGraphicsState.StrokeColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetColorForNonstrokingOperations)
            {
                // Same as the stroke variant but applied to the fill colour space and fill colour.
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetColorForNonstrokingOperationsSpecialColorSpaces)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                if (currentGraphicsState.FillColorSpace != null)
                {
                    // Fill-side counterpart of the stroke pattern handling above; dataEnabled gets
                    // false here to mark the fill side.
                    if (currentGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        currentGraphicsState.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    currentGraphicsState.FillColor = color;
                                }
                                dataEnabled(patternDictionary, currentGraphicsState as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                PdfRenderingGraphicsState renderingGraphicsState = currentGraphicsState as PdfRenderingGraphicsState;
                                renderingGraphicsState.FillPattern = new GraphicPattern();
                                renderingGraphicsState.FillPattern.Shading = GetShading(currentGraphicsState, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] color = new double[currentGraphicsState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                        currentGraphicsState.FillColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRGBColorForStrokingOperations)
            {
                // The device colour operators first select the matching stroke colour space by
                // name through CopyPage, and the component count read afterwards sizes the colour.
                // For example, 1 0 0 RG copies three values when that space reports three
                // components.
                CopyPage(PdfNames.DeviceRGB);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetRGBColorForNonstrokingOperations)
            {
                // Fill-side counterpart of the RG branch, selecting the colour space through
                // GenerateActivity.
                GenerateActivity(PdfNames.DeviceRGB);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetCMYKColorForStrokingOperations)
            {
                CopyPage(PdfNames.DeviceCMYK);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetCMYKColorForNonstrokingOperations)
            {
                GenerateActivity(PdfNames.DeviceCMYK);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayLevelForStrokingOperations)
            {
                CopyPage(PdfNames.DeviceGray);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayLevelForNonstrokingOperations)
            {
                GenerateActivity(PdfNames.DeviceGray);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                double[] color = new double[currentGraphicsState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                currentGraphicsState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SetCurrentTransformationMatrix)
            {
                // Operands 1 to 6 form the matrix, which is multiplied into the top state's CTM in
                // place; the false argument is passed through to Multiply unchanged.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.CTM.Multiply(matrix, false);
            }

            // Path Construction Operators
            else if (op == PdfContentStreamOperatorType.MoveCurrentPointToPoint)
            {
                // Path construction goes straight to the shared path object. The path is not tied
                // to the graphics state, so a save or restore between construction and painting
                // does not affect it.
                childWindow.OrderXmlFile(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.LineCurrentPointToPoint)
            {
                childWindow.RebuildNetwork(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.AppendRectangleToPath)
            {
                // Builds a closed rectangle. For example, 10 20 30 40 re moves to (10,20), draws
                // lines to (40,20), (40,60) and (10,60), closes the subpath and then calls
                // UpdateToolbar with (10,20).
                double x1 = doubleOperands[1], y1 = doubleOperands[2], width = doubleOperands[3], height = doubleOperands[4];

                childWindow.OrderXmlFile(x1, y1);
                childWindow.RebuildNetwork(x1 + width, y1);
                childWindow.RebuildNetwork(x1 + width, y1 + height);
                childWindow.RebuildNetwork(x1, y1 + height);
                childWindow.DisconnectServer();
                childWindow.UpdateToolbar(x1, y1);
            }
            else if (op == PdfContentStreamOperatorType.MovePointCurrentPointToPointControlPoint1)
            {
                // The curve variants read six or four operands from index 1 and pass them in order
                // to the path.
                childWindow.Rebuild(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.MovePointCurrentPointControlPoint2ToPointControlPoint2)
            {
                childWindow.RemoveTreeNode(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.MoveCurrentPointControlPoint1ToPointControlPoint1)
            {
                childWindow.CopyDisk(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CloseSubpath)
            {
                childWindow.DisconnectServer();
            }

            // Path Painting Operators
            else if (op == PdfContentStreamOperatorType.EndPath)
            {
                // Applies the pending clip itself and clears it, so the pending-clip check inside
                // the following ResetPath finds nothing and only empties the path.
                if (nextLine != null)
                {
                    firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                    nextLine = null;
                }

                ResetPath();
            }

            // Line Style Operators
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                // The double operand is truncated to int before the enum cast; for example 1.0
                // becomes 1.
                currentGraphicsState.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetDashPattern)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                // The phase comes from the numeric operands and the dash array from the first
                // object operand, converted by TemplateSerializer.CopyClient.
                currentGraphicsState.DashPhase = doubleOperands[1];
                currentGraphicsState.DashPattern = TemplateSerializer.CopyClient(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.StrokePath)
            {
                // When visible, the path is stroked first and any pending clip applied afterwards,
                // so the clip limits later drawing but not this stroke.
                if (cancelMap)
                {
                    uriToken(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    // While content is hidden, ResetPath applies the pending clip before the path
                    // itself is reset.
                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
            {
                if (cancelMap)
                {
                    // The subpath is closed only on the visible branch; when content is hidden the
                    // path is emptied unclosed by ResetPath.
                    childWindow.DisconnectServer();
                    uriToken(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FillPathUsingPathNonzeroWindingRuleObsolete || op == PdfContentStreamOperatorType.FillPathUsingPathNonzeroWindingRule)
            {
                // The obsolete and current nonzero fill operators behave the same way.
                if (cancelMap)
                {
                    addressEnabled(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FillPathUsingPathEvenOddRule)
            {
                if (cancelMap)
                {
                    addressEnabled(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathNonzeroWindingRule)
            {
                if (cancelMap)
                {
                    // Close, then fill and stroke in one delegate call, with the fill rule that
                    // belongs to the operator.
                    childWindow.DisconnectServer();
                    propStoreCollection(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathEvenOddRule)
            {
                if (cancelMap)
                {
                    childWindow.DisconnectServer();
                    propStoreCollection(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonzeroWindingRule)
            {
                if (cancelMap)
                {
                    propStoreCollection(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Nonzero, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.FillAndStrokePathEvenOddRule)
            {
                if (cancelMap)
                {
                    propStoreCollection(childWindow, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (nextLine != null)
                    {
                        firstFont(nextLine, graphicsState.Peek() as PdfRenderingGraphicsState, childQuery, false);
                        nextLine = null;
                    }
                }

                ResetPath();
            }

            // Path Clipping Operators
            else if (op == PdfContentStreamOperatorType.ModifyClipPathUsingPathNonzeroWindingRule)
            {
                // A path whose point count is 2 and whose first operator is a move sets no clip;
                // any clip already pending stays as it was.
                if (childWindow.PointsCount == 2 && childWindow.Operators[childWindow.OperatorsStart] == (byte)PdfPathOperator.MoveToPoint)
                {
                    return;
                }
                // Only a reference is stored; the clip geometry is whatever the path holds when
                // the next painting or end-path operator applies it.
                nextLine = childWindow;
                childQuery = PdfFillMode.Nonzero;
            }
            else if (op == PdfContentStreamOperatorType.ModifyClipPathUsingPathEvenOddRule)
            {
                if (childWindow.PointsCount == 2 && childWindow.Operators[childWindow.OperatorsStart] == (byte)PdfPathOperator.MoveToPoint)
                {
                    return;
                }
                nextLine = childWindow;
                childQuery = PdfFillMode.EvenOdd;
            }

            // Shading Operator
            else if (op == PdfContentStreamOperatorType.PaintUsingShading)
            {
                // The shading resource is looked up by name. GetShading returns null when the
                // resource or its data is missing, and that null is still passed to urlDisposed.
                if (cancelMap)
                {
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;
                    GraphicShading metaFile = GetShading(graphicsState.Peek(), resourceName);
                    urlDisposed(metaFile, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }

            // XObjects
            else if (op == PdfContentStreamOperatorType.DrawInlineImage)
            {
                // Hidden content returns before the resource lookup, so a hidden XObject records
                // no errors.
                if (!cancelMap) return;
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                PdfCosObject imageObject = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);
                if (imageObject != null)
                {
                    PdfCosStream imageStream = imageObject as PdfCosStream;
                    if (imageStream == null)
                    {
                        // Error cases in this branch share one pattern: ThrowExceptionForAnyErrors
                        // throws. The listed modes record the error, IgnoreAllErrors then also
                        // throws, and the rest return; modes that are not listed return without
                        // recording.
                        switch (activeReason)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssistantSerializer.CopyClient(0xB29) + resourceName.Value + AssistantSerializer.CopyClient(0xB3A));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.InvalidObjectType, AssistantSerializer.CopyClient(0xB29) + resourceName.Value + AssistantSerializer.CopyClient(0xB3A));
                                this.lockHeader.Add(renderingError);
                                if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                else
                                {
                                    return;
                                }
                            default:
                                return;
                        }
                    }

                    // A missing or empty stream is recorded but does not end the branch; after the
                    // break, processing goes on to the subtype check.
                    if (imageStream.InternalStream == null || imageStream.InternalStream.Length == 0)
                    {
                        switch (activeReason)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssistantSerializer.CopyClient(0xB69) + resourceName.Value);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.MissingImageData, AssistantSerializer.CopyClient(0xB69) + resourceName.Value);
                                this.lockHeader.Add(renderingError);
                                if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }

                    }

                    // A stream without a Subtype name is skipped with no error recorded.
                    PdfCosName subType = imageStream[PdfNames.Subtype] as PdfCosName;
                    if (subType == null)
                    {
                        return;
                    }

                    if (subType.Value == AssistantSerializer.CopyClient(0xB9C))
                    {
                        // Decoded images that have stream data go to idID or timerCount according
                        // to IsImageMask and then return. A null image or null ImageStream falls
                        // through to the MissingImageData handling below.
                        PdfVisualImage image = PdfImageDecoder.Decode(imageStream, true, true, false, handlerList);
                        if (image != null)
                        {
                            if (image.ImageStream != null)
                            {
                                if (image.IsImageMask)
                                {
                                    idID(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                else
                                {
                                    timerCount(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                return;
                            }
                        }

                        switch (activeReason)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssistantSerializer.CopyClient(0xBA9) + resourceName.Value + AssistantSerializer.CopyClient(0xBCC));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.MissingImageData, AssistantSerializer.CopyClient(0xBA9) + resourceName.Value + AssistantSerializer.CopyClient(0xBCC));
                                this.lockHeader.Add(renderingError);
                                if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }
                    }
                    else if (subType.Value == AssistantSerializer.CopyClient(0xBF7))
                    {
                        // Parent is set to the current container only for the lineEnabled call and
                        // set back to null afterwards.
                        imageStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                        lineEnabled(imageStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        imageStream[PdfNames.Parent] = null;
                    }
                }
                else
                    switch (activeReason)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(AssistantSerializer.CopyClient(0xB29) + resourceName.Value + AssistantSerializer.CopyClient(0xC02));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.MissingObject, AssistantSerializer.CopyClient(0xB29) + resourceName.Value + AssistantSerializer.CopyClient(0xC02));
                            this.lockHeader.Add(renderingError);
                            if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(renderingError.Message);
                            }
                            break;
                    }

            }
            // Inline Image
            else if (op == PdfContentStreamOperatorType.InlineImageDataBeginning)
            {
                // The inline image is handled before the visibility check, so it is processed even
                // when content is hidden; only the drawing is skipped.
                PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, handlerList);
                if (!cancelMap) return;
                if (image != null)
                {
                    if (image.ImageStream != null)
                    {
                        if (image.IsImageMask)
                        {
                            idID(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        else
                        {
                            timerCount(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        return;
                    }
                }

                // Reaching this point means the image or its stream was null, so the mode decides
                // between throwing, recording or both.
                switch (activeReason)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(AssistantSerializer.CopyClient(0xC29));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.MissingImageData, AssistantSerializer.CopyClient(0xC29));
                        this.lockHeader.Add(renderingError);
                        if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(renderingError.Message);
                        }
                        break;
                }
            }

            // Text Operators
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Each text object gets the next counter value in SplitPath. Tm and Tlm are set to
                // the same identity matrix, and DeleteDeployment, which tracks glyph positions,
                // gets its own identity matrix.
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                namesID++;
                currentGraphicsState.SplitPath = namesID;
                currentGraphicsState.Tm = new PdfMatrix();
                currentGraphicsState.Tlm = currentGraphicsState.Tm;
                currentGraphicsState.DeleteDeployment = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // The text clip path held by the state in CheckBitmap is applied with the nonzero
                // rule and the text flag set to true, then cleared so it is not applied twice.
                if (currentGraphicsState.CheckBitmap != null)
                {
                    firstFont(currentGraphicsState.CheckBitmap, currentGraphicsState, PdfFillMode.Nonzero, true);
                    currentGraphicsState.CheckBitmap = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                // Tm and Tlm share the new matrix, while DeleteDeployment gets a copy, so glyph
                // advances move only the copy and leave the line start intact.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                currentGraphicsState.Tm = matrix;
                currentGraphicsState.Tlm = matrix;
                currentGraphicsState.DeleteDeployment = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetHorizontalTextScaling)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                // The operand is a percentage and is stored as a fraction; for example 50 becomes
                // 0.5 and 100 becomes 1.0.
                currentGraphicsState.HorizontalScaling = doubleOperands[1] / 100.0;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                currentGraphicsState.TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                // Tlm is translated in place, then Tm and DeleteDeployment are replaced with fresh
                // copies of it, which resets the glyph position to the new line start.
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                currentGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                currentGraphicsState.Tm = new PdfMatrix(currentGraphicsState.Tlm);
                currentGraphicsState.DeleteDeployment = new PdfMatrix(currentGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetTextLeading)
            {
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // Leading is stored as the negated y offset. For example, 0 -14 TD sets leading to
                // 14, so a later T* moves the line start down by 14.
                currentGraphicsState.TextLeading = -doubleOperands[2];
                currentGraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                currentGraphicsState.Tm = new PdfMatrix(currentGraphicsState.Tlm);
                currentGraphicsState.DeleteDeployment = new PdfMatrix(currentGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionToStartOfNextLine)
            {
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // Moves to the next line by translating the line start by minus the current
                // leading.
                currentGraphicsState.Tlm.Translate(0, -currentGraphicsState.TextLeading);
                currentGraphicsState.Tm = new PdfMatrix(currentGraphicsState.Tlm);
                currentGraphicsState.DeleteDeployment = new PdfMatrix(currentGraphicsState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.SetFontNameSize)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                double size = doubleOperands[1];
                PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                // GetFont also stores the resolved font dictionary on the state. The font object
                // can be null when no construction path yields one, and ShowText then draws
                // nothing.
                currentGraphicsState.DisposeAspect = GetFont(currentGraphicsState, resourceName);
                currentGraphicsState.FontSize = size;
            }
            else if (op == PdfContentStreamOperatorType.ShowTextString || op == PdfContentStreamOperatorType.ShowTextWithPositioning)
            {
                // Hidden text is not laid out at all, so DeleteDeployment does not advance for it.
                if (cancelMap)
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionShowTextString)
            {
                // When hidden, the move to the next line is skipped along with the text, so Tlm
                // does not change.
                if (cancelMap)
                {
                    PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    currentGraphicsState.Tlm.Translate(0, -currentGraphicsState.TextLeading);
                    currentGraphicsState.Tm = new PdfMatrix(currentGraphicsState.Tlm);
                    currentGraphicsState.DeleteDeployment = new PdfMatrix(currentGraphicsState.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetWordCharacterSpacingShowTextString)
            {
                if (cancelMap)
                {
                    PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Operand 1 sets word spacing and operand 2 character spacing, both before the
                    // line move, and only when content is visible.
                    currentGraphicsState.WordSpacing = doubleOperands[1];
                    currentGraphicsState.CharacterSpacing = doubleOperands[2];
                    currentGraphicsState.Tlm.Translate(0, -currentGraphicsState.TextLeading);
                    currentGraphicsState.Tm = new PdfMatrix(currentGraphicsState.Tlm);
                    currentGraphicsState.DeleteDeployment = new PdfMatrix(currentGraphicsState.Tlm);
                    ShowText(objectOperands[0]);
                }
            }
            else
            {
                // if operator not found
                if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    string errorMessage = AssistantSerializer.CopyClient(0xC7E);

                    switch (activeReason)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(errorMessage);

                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError renderingError = new PdfRenderingError(containerToken, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                            this.lockHeader.Add(renderingError);

                            // After recording, these two modes also throw, while the Continue
                            // modes just go on with the next operator.
                            if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                activeReason == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(errorMessage);
                            }

                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Finishes parsing.
        /// </summary>
        public override void HandleEndParsing()
        {

        }

        /// <summary>
        /// Merges a named ExtGState resource into state. Each numeric entry falls back to the
        /// state's current value, so missing keys leave fields unchanged; for example, a dictionary
        /// holding only CA 0.5 changes just StrokeAlpha. An unresolved name changes nothing.
        /// </summary>
        private void updateGraphicsState(PdfCosName resourceName, PdfGraphicsState state)
        {
            PdfCosDictionary colsDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
            if (colsDictionary != null)
            {
                state.LineWidth = colsDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)colsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                state.LineJoin = (PdfLineJoin)colsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                state.MiterLimit = colsDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = colsDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = colsDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft-mask dictionary builds a new mask, a name equal to the compared value
                // clears it, and any other name keeps the current mask. rootSession is notified in
                // every case, even if the mask is unchanged.
                PdfCosDictionary imageDictionary = colsDictionary[PdfNames.SMask] as PdfCosDictionary;
                if (imageDictionary != null)
                {
                    (state as PdfRenderingGraphicsState).OrderDrive = GraphicSoftMask.AttachView(imageDictionary, previousQuery);
                }
                else
                {
                    PdfCosName maskName = colsDictionary[PdfNames.SMask] as PdfCosName;
                    if (maskName != null)
                    {
                        if (maskName.Value == AssistantSerializer.CopyClient(0xCC7))
                        {
                            (state as PdfRenderingGraphicsState).OrderDrive = null;
                        }
                    }
                }

                rootSession(state as PdfRenderingGraphicsState);

                try
                {
                    // The blend mode name falls back to a default string, one specific name is
                    // mapped to that same default, and the first character is dropped before a
                    // case-insensitive Enum.Parse.
                    string propertyListName = colsDictionary.GetKeyValueAsString(PdfNames.BM, AssistantSerializer.CopyClient(0xCD2));
                    if (propertyListName == AssistantSerializer.CopyClient(0xCE1))
                    {
                        propertyListName = AssistantSerializer.CopyClient(0xCD2);
                    }
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), propertyListName.Substring(1), true);

                    // The empty catch means an unparsable or too-short name keeps the previous
                    // BlendMode and skips this notification without reporting an error.
                    propStoreCount(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks up the shading resource by name and resolves it with the dictionary overload; an
        /// unresolved name gives null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState state, PdfCosName resourceName)
        {
            PdfCosDictionary baseList = (context as PdfContentStreamContainer).GetShadingResource(resourceName);
            return GetShading(state, baseList);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary. A pattern is
        /// recognised by having PatternType, its optional Matrix is read and its nested Shading
        /// entry is used; a null or missing dictionary gives null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading metaFile = null;
            PdfMatrix imageMatrix = null;
            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        double[] m = TemplateSerializer.CopyClient(matrixArray);
                        imageMatrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    metaFile = GraphicShading.RebuildAspect(shadingDictionary, previousQuery);
                }
            }

            if (metaFile != null)
            {
                // A pattern matrix becomes both Matrix and CTM as the same object, and the current
                // CTM is not used. Without one, Matrix is identity and CTM is a copy of the
                // current CTM, so later cm operators do not move an already built shading.
                if (imageMatrix != null)
                {
                    metaFile.Matrix = imageMatrix;
                    metaFile.CTM = imageMatrix;
                }
                else
                {
                    metaFile.Matrix = new PdfMatrix();
                    metaFile.CTM = new PdfMatrix(state.CTM);
                }
            }
            return metaFile;
        }

        /// <summary>
        /// Resolves a font resource name to a font object, creating it only on a cache miss. The
        /// per-instance cache is checked by name first, then the shared cache by object number;
        /// results that are not null go into both.
        /// </summary>
        private ToolboxSet GetFont(PdfGraphicsState state, PdfCosName fontName)
        {
            ToolboxSet newFont = null;

            string fontKey = AssistantSerializer.CopyClient(0xD09) + fontName.Value;
            long fontReference = 0;

            PdfCosDictionary fontContainerDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font resource is reported under the usual mode rules and then replaced by
            // a substitute Type1 dictionary with WinAnsiEncoding. That substitute has no object
            // number, so it is cached by name only.
            if (fontContainerDictionary == null)
            {
                string errorMessage = AssistantSerializer.CopyClient(0xD0E) + fontName.Value + AssistantSerializer.CopyClient(0xD19);
                switch (activeReason)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(this.containerToken, PdfRenderingErrorType.MissingObject, errorMessage);
                        this.lockHeader.Add(renderingError);
                        if (activeReason == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }

                fontContainerDictionary = new PdfCosDictionaryContainer();
                fontContainerDictionary[PdfNames.Type] = PdfNames.Font;
                fontContainerDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontContainerDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontContainerDictionary[PdfNames.BaseFont] = new PdfCosName(AssistantSerializer.CopyClient(0xD3A));
            }
            else
            {
                PdfCosDictionaryContainer fontContainer = fontContainerDictionary as PdfCosDictionaryContainer;
                if (fontContainer != null)
                {
                    // Only PdfCosDictionaryContainer instances carry an object number; otherwise
                    // fontReference stays 0, which turns off the shared cache for this font.
                    fontReference = fontContainer.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so the state always holds the dictionary of the latest
            // font operator, even when the font object comes from a cache.
            state.FontDictionary = fontContainerDictionary;

            if (outputHandle.ContainsKey(fontKey))
            {
                newFont = (ToolboxSet)outputHandle[fontKey];
            }
            else if (fontReference != 0 && lastVersion.ContainsKey(fontReference))
            {
                newFont = (ToolboxSet)lastVersion[fontReference];
            }
            else
            {
                PdfCosName fontSubType = fontContainerDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantObject = fontContainerDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcsObject = fontContainerDictionary[PdfNames.CharProcs];

                // Construction is picked by Subtype: one compared value uses
                // OutlineSite.CopyClient, one uses AttachView, and three compared values plus any
                // unmatched subtype use HidePackage. Without a Subtype, CharProcs selects
                // AttachView, DescendantFonts selects CopyClient and anything else HidePackage.
                if (fontSubType != null)
                {
                    if (fontSubType.Value == AssistantSerializer.CopyClient(0xD4F))
                    {
                        newFont = OutlineSite.CopyClient(fontContainerDictionary, rootUserData);
                    }
                    else if (fontSubType.Value == AssistantSerializer.CopyClient(0xD5C))
                    {
                        newFont = OutlineSite.HidePackage(fontContainerDictionary, rootUserData);
                    }
                    else if (fontSubType.Value == AssistantSerializer.CopyClient(0xD69))
                    {
                        newFont = OutlineSite.HidePackage(fontContainerDictionary, rootUserData);
                    }
                    else if (fontSubType.Value == AssistantSerializer.CopyClient(0xD7A))
                    {
                        newFont = OutlineSite.HidePackage(fontContainerDictionary, rootUserData);
                    }
                    else if (fontSubType.Value == AssistantSerializer.CopyClient(0xD8D))
                    {
                        newFont = OutlineSite.AttachView(fontContainerDictionary);
                    }
                    else
                    {
                        newFont = OutlineSite.HidePackage(fontContainerDictionary, rootUserData);
                    }
                }
                else if (charProcsObject != null)
                {
                    newFont = OutlineSite.AttachView(fontContainerDictionary);
                }
                else if (descendantObject != null)
                {
                    newFont = OutlineSite.CopyClient(fontContainerDictionary, rootUserData);
                }
                else
                {
                    newFont = OutlineSite.HidePackage(fontContainerDictionary, rootUserData);
                }

                // A null result is not cached, so a later font operator with the same name retries
                // construction.
                if (newFont != null)
                {
                    outputHandle[fontKey] = newFont;
                    if (fontReference != 0)
                    {
                        lastVersion[fontReference] = newFont;
                    }
                }
            }
            return newFont;
        }

        /// <summary>
        /// Lays out one string or text array with the top state. Without a font it returns before
        /// clearing SortImage or calling captionHandle. Otherwise each call starts a new glyph
        /// list, which captionHandle receives once the whole operand is laid out.
        /// </summary>
        private void ShowText(PdfCosObject textObject)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (gs.DisposeAspect == null) return;

            gs.SortImage = new List<GlyphDisplayContext>();

            if (textObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray arrayObject = textObject as PdfCosArray;
                for (int i = 0; i < arrayObject.Length; i++)
                {
                    if (arrayObject[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, (PdfCosString)arrayObject[i]);
                    }
                    else if (arrayObject[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are thousandths of text space, subtracted from the
                        // position. For example, 250 at font size 12 gives an offset of -3, which
                        // moves the glyph position back by 3 times the horizontal scaling in
                        // horizontal mode.
                        AdvanceTextPosition(gs, -((PdfCosNumber)arrayObject[i]).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString encodedString = textObject as PdfCosString;
                ShowString(gs, encodedString);
            }

            captionHandle(gs);
            // SplitPage is called on the shared path after each text run, as ShowGlyph also does
            // before building each outline.
            childWindow.SplitPage();
        }

        /// <summary>
        /// Walks the byte string one character code at a time: QuoteForm returns the code at index
        /// and its byte length, and that length advances the index. For example, a mix of one-byte
        /// and two-byte codes advances by 1 or 2 per step.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] byteString = text.BinaryValue;
            int index = 0;
            int code = 0;
            int wordLength = 0;
            int gIndex = -1;

            while (index < byteString.Length)
            {
                code = state.DisposeAspect.ExitPane.QuoteForm(byteString, index, out wordLength);
                gIndex = state.DisposeAspect.ExitPane.CheckDirectory(code);
                // A code without a glyph index (negative result) draws nothing and does not
                // advance the position.
                if (gIndex >= 0) ShowGlyph(state, gIndex);
                // Word spacing applies only to a single-byte code 32 and is added after that
                // glyph's own advance; a two-byte code with value 32 gets none.
                if (code == 32 && wordLength == 1)
                {
                    AdvanceTextPosition(state, state.WordSpacing);
                }
                index += wordLength;
            }
        }

        /// <summary>
        /// Moves the glyph position by offset. With Resolve true it moves along x, scaled by
        /// horizontal scaling; otherwise it moves along y with no scaling.
        /// </summary>
        private void AdvanceTextPosition(PdfRenderingGraphicsState state, double offset)
        {
            if (state.DisposeAspect.Resolve)
            {
                state.DeleteDeployment.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.DeleteDeployment.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph and advances the position. The glyph matrix is DeleteDeployment times a
        /// size matrix; for example, size 10, scaling 1 and rise 2 give (10, 0, 0, 10, 0, 2). The
        /// glyph's translation is recorded in SortImage, and a vector outline is attached when the
        /// font supports one.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int charCode)
        {
            PdfMatrix matrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int gi = state.DisposeAspect.PrintTemplate(charCode);
            PdfMatrix identityMatrix = null;
            // Vertical path: the unshifted position is saved, then it is shifted by the metrics in
            // slots 3 and 4, which are in thousandths. For example, 500 and 880 at size 10 shift
            // by (-5, -8.8).
            if (!state.DisposeAspect.Resolve)
            {
                identityMatrix = new PdfMatrix(state.DeleteDeployment);
                state.DisposeAspect.ChangeGroup(charCode, previousHandler);
                double xOffset = previousHandler[3] * 0.001;
                double yOffset = previousHandler[4] * 0.001;
                double dy = -yOffset * state.FontSize;
                double tx = -(xOffset * state.FontSize);
                state.DeleteDeployment.Translate(tx, dy);
            }

            PdfMatrix glyphMatrix = new PdfMatrix(state.DeleteDeployment);
            glyphMatrix.Multiply(matrix);

            // The first glyph of a run stores its matrix with the translation zeroed, keeping only
            // scale and orientation, for use by the whole run.
            if (state.SortImage.Count == 0)
            {
                state.NavigateQueue = new PdfMatrix(glyphMatrix);
                state.NavigateQueue.TX = 0;
                state.NavigateQueue.TY = 0;
            }

            GlyphDisplayContext glyphDisplayContext = new GlyphDisplayContext();
            glyphDisplayContext.GlyphIndex = gi;
            glyphDisplayContext.X = glyphMatrix.TX;
            glyphDisplayContext.Y = glyphMatrix.TY;
            state.SortImage.Add(glyphDisplayContext);

            // DeleteActivity refills the metric buffer; slot 2 is the glyph advance, read as dxx
            // for the outline call.
            bool successfuly = state.DisposeAspect.DeleteActivity(charCode, previousHandler);
            double dxx = previousHandler[2];

            // An outline is built only when the font's QuoteDomain differs from the compared
            // TextFileFactory value. A code-32 glyph with index 0 under one specific encoding
            // value is skipped.
            if (state.DisposeAspect.CleanSymbol.ResolveReference.QuoteDomain != TextFileFactory.previousQuery)
            {
                if (!(charCode == 32 && gi == 0 && state.DisposeAspect.ExitPane.DisconnectServer == AssistantSerializer.CopyClient(0xD9A)))
                {
                    var pdfFontObject = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

                    // For one specific BaseFont value, dxx is zeroed for the outline call only;
                    // the advance below still reads slot 2 directly.
                    if (pdfFontObject == AssistantSerializer.CopyClient(0xDBB))
                        dxx = 0;

                    childWindow.SplitPage();
                    GlyphDefinition glyphDefinition = state.DisposeAspect.CleanSymbol.ResolveReference.GenerateGroup(gi, state.DisposeAspect, dxx, childWindow);
                    glyphDisplayContext.VectorGlyph = glyphDefinition;
                }
            }

            // Horizontal advance is ((w × 0.001 × size) + character spacing) × scaling. For
            // example, w 500, size 10, spacing 1 and scaling 1 give 6.
            if (state.DisposeAspect.Resolve)
            {
                double tx = ((previousHandler[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
                state.DeleteDeployment.Translate(tx, 0);
            }
            else
            {
                // Vertical advance re-reads the metrics with ChangeGroup, returns to the position
                // saved before the shift and moves along y by w × 0.001 × size plus character
                // spacing.
                state.DisposeAspect.ChangeGroup(charCode, previousHandler);
                double dx = previousHandler[2] * 0.001;
                double tx = dx * state.FontSize + state.CharacterSpacing;
                state.DeleteDeployment = identityMatrix;
                state.DeleteDeployment.Translate(0, tx);
            }
        }

        /// <summary>
        /// Decides whether an optional-content dictionary is visible for usageFor. Without
        /// optional-content properties, an unrecognised Type or an unrecognised policy it returns
        /// true.
        /// </summary>
        internal bool UncheckQueue(PdfCosDictionary optionalContent, PdfLayerRenderTarget usageFor)
        {
            bool visible = true;

            if (nextColor != null)
            {
                string type = optionalContent.GetKeyValueAsString(PdfNames.Type, "");

                // One Type value is treated as a single group, the other as a membership
                // dictionary whose OCGs entry may be an array or a single dictionary, which is
                // wrapped in a one-element array.
                if (type == AssistantSerializer.CopyClient(0xDCA))
                {
                    visible = IsOptionalGroupVisible(optionalContent, usageFor);
                }
                else if (type == AssistantSerializer.CopyClient(0xDD3))
                {
                    PdfCosArray list = optionalContent[PdfNames.OCGs] as PdfCosArray;
                    if (list == null)
                    {
                        PdfCosDictionary item = optionalContent[PdfNames.OCGs] as PdfCosDictionary;
                        if (item != null)
                        {
                            list = new PdfCosArray();
                            list.Add(item);
                        }
                    }
                    if (list != null)
                    {
                        bool[] visibility = new bool[list.Length];

                        for (int i = 0; i < list.Length; i++)
                        {
                            visibility[i] = IsOptionalGroupVisible(list[i] as PdfCosDictionary, usageFor);
                        }

                        // Policies over the group results, with the default in the OR form: all
                        // visible (AND), any visible (OR), none visible (negated OR), not all
                        // visible (negated AND). For example, [true, false] gives false, true,
                        // false and true respectively. An empty list gives true for AND and false
                        // for OR.
                        string policy = optionalContent.GetKeyValueAsString(PdfNames.P, AssistantSerializer.CopyClient(0xDDE));

                        if (policy == AssistantSerializer.CopyClient(0xDEB))
                        {
                            visible = true;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible &= visibility[i];
                            }
                        }
                        else if (policy == AssistantSerializer.CopyClient(0xDDE))
                        {
                            visible = false;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible |= visibility[i];
                            }
                        }
                        else if (policy == AssistantSerializer.CopyClient(0xDF8))
                        {
                            visible = false;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible |= visibility[i];
                            }

                            visible = !visible;
                        }
                        else if (policy == AssistantSerializer.CopyClient(0xE07))
                        {
                            visible = true;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible &= visibility[i];
                            }

                            visible = !visible;
                        }
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// Queries whether optional content should be visible or not.
        /// </summary>
        /// <param name="optionalGroup">The group.</param>
        /// <param name="usageFor">The usage for type.</param>
        /// <returns>'true' if the content should be visible.</returns>
        private bool IsOptionalGroupVisible(PdfCosDictionary optionalGroup, PdfLayerRenderTarget usageFor)
        {
            // The starting value comes from a custom ViewState entry compared with the first
            // value. Overrides then apply in order: View usage, then Print or Export usage for
            // those targets. The last matching override wins, and the first compared value means
            // visible while the second means hidden.
            if (usageFor == PdfLayerRenderTarget.All) return true;

            string viewState = optionalGroup.GetKeyValueAsString(PdfCustomNames.ViewState, "");
            bool visible = viewState == AssistantSerializer.CopyClient(0xE16);

            PdfCosDictionary optionalGroupUsage = optionalGroup[PdfNames.Usage] as PdfCosDictionary;
            if (optionalGroupUsage != null)
            {
                PdfCosDictionary viewUsage = optionalGroupUsage[PdfNames.View] as PdfCosDictionary;
                if (viewUsage != null)
                {
                    viewState = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == AssistantSerializer.CopyClient(0xE16))
                    {
                        visible = true;
                    }
                    else if (viewState == AssistantSerializer.CopyClient(0xE1D))
                    {
                        visible = false;
                    }
                }

                // View usage applies for every target, so for Print or Export its result stands
                // unless that target's own usage entry matches one of the two values.
                switch (usageFor)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printUsage = optionalGroupUsage[PdfNames.Print] as PdfCosDictionary;
                        if (printUsage != null)
                        {
                            string printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == AssistantSerializer.CopyClient(0xE16))
                            {
                                visible = true;
                            }
                            else if (printState == AssistantSerializer.CopyClient(0xE1D))
                            {
                                visible = false;
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary exportUsage = optionalGroupUsage[PdfNames.Export] as PdfCosDictionary;
                        if (exportUsage != null)
                        {
                            string exportState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == AssistantSerializer.CopyClient(0xE16))
                            {
                                visible = true;
                            }
                            else if (exportState == AssistantSerializer.CopyClient(0xE1D))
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
