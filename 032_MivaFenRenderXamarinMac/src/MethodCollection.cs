/*
 * Interprets a page content stream one operator at a time, turning each operator into changes to a
 * stack of rendering graphics states, a shared path under construction, and calls on delegate
 * fields that the owner supplies to do the drawing, clipping and image or form painting. The base
 * parser drives HandleOperator. Path operators build childData. Painting operators hand that path
 * to a delegate and then apply any clip left pending by an earlier clip operator. Text operators
 * resolve fonts through a per-instance cache and a shared cache, then place each glyph using the
 * state's text matrices. Marked-content operators maintain a visibility stack checked against
 * optional content settings, painting is skipped while it is false, and errors go into a
 * caller-supplied list or become exceptions depending on the handling mode.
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

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class MethodCollection : PdfContentParser
    {
        private string categoryEnabled;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font metric calls fill in place. NavigatePartition
        /// reads indices 2, 3 and 4 from it. Because it is reused for every glyph, each value must
        /// be read right after the call that fills it.
        /// </summary>
        private double[] colorEnabled;
        /// <summary>
        /// Path being built by the path operators. When the caller passes a path in, that same
        /// instance is reused and not copied, so the caller and this parser share it.
        /// </summary>
        private ExtensibleGraphicPath childData;
        /// <summary>
        /// Clip path left pending by a clip operator. The next painting or end-path operator passes
        /// it to lineMap after painting and then sets it back to null.
        /// </summary>
        private ExtensibleGraphicPath activeFilter;
        /// <summary>
        /// Fill rule that goes with activeFilter. It is set by the same clip operator and passed to
        /// lineMap together with it.
        /// </summary>
        private PdfFillMode reasonCache;
        private Dictionary<string, PdfColorSpace> previousReason;
        /// <summary>
        /// Pool of graphics state objects released by restore operators. ReplaceMemory takes from
        /// it before allocating, so save/restore pairs reuse instances instead of creating new
        /// ones.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> reasonPosition;
        /// <summary>
        /// Error list supplied by the caller. Every recorded rendering error is appended to it,
        /// tagged with fontHeader as the page number, including errors that are then rethrown.
        /// </summary>
        private List<PdfRenderingError> messageToken;
        /// <summary>
        /// Per-instance font cache, keyed by a string prefix plus the font resource name.
        /// UnregisterAction fills it only with non-null fonts.
        /// </summary>
        private Dictionary<string, object> containerMap;
        /// <summary>
        /// Font cache passed in by the caller and keyed by the font dictionary's original object
        /// number. Since it is the caller's dictionary, it can be shared by several parsers and
        /// lets them reuse fonts built elsewhere.
        /// </summary>
        private Dictionary<long, object> addressPosition;
        /// <summary>
        /// Starts at zero, or at the initial state's ClipDepth in the second constructor, and is
        /// exposed through DisableRegistry.
        /// </summary>
        private int windowCollection;
        /// <summary>
        /// Counter stamped into CopyFunction by each BeginText operator. The second constructor
        /// seeds it from the initial state so numbering continues across nested parsers.
        /// </summary>
        private int nodeInstance;
        protected PdfImageDecoderContext childKeywords;
        /// <summary>
        /// Error-handling mode read by every error branch. It defaults to IgnorePageContentErrors
        /// and can be changed through LoadCommand before parsing starts.
        /// </summary>
        private PdfRenderingErrorHandling messageCache;

        private bool outputHeader;
        /// <summary>
        /// Page number stored by the constructors and written into every PdfRenderingError this
        /// parser creates.
        /// </summary>
        private int fontHeader;
        /// <summary>
        /// Layer target. When it is None, the marked-content operators do no tracking at all, so
        /// childSession stays true and everything is painted.
        /// </summary>
        private PdfLayerRenderTarget variableList;
        /// <summary>
        /// Optional content properties. When this is null, ClearDrive returns true for any marked
        /// content, so no layer hides anything.
        /// </summary>
        private PdfCosDictionary nodeCollection;
        /// <summary>
        /// Visibility values, one per open marked-content section, so that closing a section
        /// restores the visibility of the section around it.
        /// </summary>
        private Stack<bool> valuesList;
        /// <summary>
        /// Current visibility. Every painting and text-showing branch checks it before it calls a
        /// delegate.
        /// </summary>
        private bool childSession;
        /// <summary>
        /// Rendering setting passed to GraphicSoftMask.UnregisterView and
        /// GraphicShading.PublishBookmark when soft masks and shadings are built.
        /// </summary>
        private int dataList;

        /// <summary>
        /// Gives access to windowCollection, which starts at zero or at the initial state's
        /// ClipDepth.
        /// </summary>
        internal int DisableRegistry { get { return windowCollection; } set { windowCollection = value; } }
        /// <summary>
        /// Gives access to the BeginText counter, so the owner can carry the numbering into another
        /// parser.
        /// </summary>
        internal int AddActivity { get { return nodeInstance; } set { nodeInstance = value; } }
        internal PdfImageDecoderContext ListFile { get { return childKeywords; } set { childKeywords = value; } }
        /// <summary>
        /// Error-handling mode. It must be set before parsing, because HandleOperator and the font
        /// lookup read it while operators are being processed.
        /// </summary>
        internal PdfRenderingErrorHandling LoadCommand { get { return messageCache; } set { messageCache = value; } }

        /// <summary>
        /// Font substitution passed to the DriveManager builders whenever UnregisterAction creates
        /// a font that is not already cached.
        /// </summary>
        internal PdfFontSubstitution containerSet;
        /// <summary>
        /// These fields are invoked as delegates from HandleOperator and its helpers. Each one has
        /// to be assigned before an operator that uses it is handled, because invoking a null
        /// delegate throws a NullReferenceException.
        /// </summary>
        internal ControlList valuesEnabled;
        internal ConditionInvoker namesToken;
        internal Directory containerPosition;
        internal DirectorySite lineMap;
        internal IconResolver currentHandler;
        internal DatabaseOptions timerList;
        internal DockingPaneInfo fontList;
        internal ProcessEventArgs variableLength;
        internal ActivityQueue nodeList;
        internal ComponentStack nextKeywords;
        internal ComponentStack nextId;
        internal ComponentTable firstFont;
        internal ReferenceEventArgs uriHeader;
        internal ConditionStream lastVersion;

        /// <summary>
        /// Builds a parser that starts from a fresh rendering state. The font cache and the error
        /// list are kept by reference, so additions to them are visible to the caller.
        /// </summary>
        internal MethodCollection(Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool outputSetting, int renderSetting)
            : base(null, contentData)
        {
            categoryEnabled = Guid.NewGuid().ToString();
            // Removes the state the base constructor pushed and replaces it with a
            // PdfRenderingGraphicsState. Every later branch casts the top of the stack to that
            // type, and the cast depends on this swap.
            PdfGraphicsState initialGraphicsState = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // When a path is given it is reused, and ExitDomain is called on it before any
            // operator runs.
            if (path == null) { childData = new ExtensibleGraphicPath(); } else { childData = path; childData.ExitDomain(); }
            previousReason = new Dictionary<string, PdfColorSpace>();
            containerMap = new Dictionary<string, object>();
            addressPosition = fontCache;

            // The buffer must hold at least five entries, because NavigatePartition reads up to
            // index 4 after the font calls fill it.
            colorEnabled = new double[64];

            windowCollection = 0;
            nodeInstance = 0;

            // The default mode records errors and also throws for several error kinds. Owners that
            // want different behaviour set LoadCommand afterwards.
            messageCache = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.fontHeader = pageNumber;
            this.messageToken = renderingErrors;
            this.variableList = layerRenderTarget;
            this.nodeCollection = optionalContentProperties;
            this.valuesList = new Stack<bool>();
            this.childSession = true;
            this.outputHeader = outputSetting;
            this.reasonPosition = new Stack<PdfRenderingGraphicsState>();
            this.dataList = renderSetting;
        }

        /// <summary>
        /// Builds a parser that continues from an existing rendering state, for example for nested
        /// content. The clip depth and the BeginText counter are both carried over from that state.
        /// </summary>
        internal MethodCollection(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool outputSetting, int renderSetting)
            : base(null, initialState, contentData)
        {
            // Created first, because ReplaceMemory, which runs a few lines further down, reads
            // this pool. Creating it later would make that call fail on a null stack.
            this.reasonPosition = new Stack<PdfRenderingGraphicsState>();

            this.categoryEnabled = Guid.NewGuid().ToString();
            PdfGraphicsState initialGraphicsState = graphicsState.Pop();
            // Pushes a pooled or new state filled from initialState in place of the base's initial
            // state, so the caller's object is never changed by this parser.
            graphicsState.Push(ReplaceMemory(initialState));

            if (path == null) { childData = new ExtensibleGraphicPath(); } else { childData = path; childData.ExitDomain(); }
            previousReason = new Dictionary<string, PdfColorSpace>();
            containerMap = new Dictionary<string, object>();
            addressPosition = fontCache;

            colorEnabled = new double[64];

            // Both counters continue from the outer state instead of restarting at zero.
            windowCollection = initialState.ClipDepth;
            nodeInstance = initialState.CopyFunction;

            messageCache = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.fontHeader = pageNumber;
            this.messageToken = renderingErrors;
            this.variableList = layerRenderTarget;
            this.nodeCollection = optionalContentProperties;
            this.valuesList = new Stack<bool>();
            this.childSession = true;
            this.outputHeader = outputSetting;
            this.dataList = renderSetting;
        }

        /// <summary>
        /// Returns a rendering state filled from source. The object comes from the reasonPosition
        /// pool when the pool has one and is allocated otherwise. The copy is done by
        /// UpdateFromGraphicsState, so the result is a separate object from source.
        /// </summary>
        private PdfRenderingGraphicsState ReplaceMemory(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState renderingGraphicsState = null;

            if (reasonPosition.Count == 0)
            {
                renderingGraphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                renderingGraphicsState = reasonPosition.Pop();
            }

            renderingGraphicsState.UpdateFromGraphicsState(source);

            return renderingGraphicsState;
        }

        /// <summary>
        /// Runs after every painting or end-path operator. It drops any pending clip and then calls
        /// SelectComponent on the shared path so the next path starts from it.
        /// </summary>
        private void DisconnectEditor()
        {
            activeFilter = null;
            childData.SelectComponent();
        }

        /// <summary>
        /// Dispatches one parsed operator. The numeric operands are read starting at index 1
        /// throughout this method, and the object operands starting at index 0. The first chain
        /// handles validation and marked content. The second chain runs for valid operators as
        /// well, and changes the graphics state, the path or the drawing through the delegates.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // For an invalid operator, the message is formatted with the operator, the first
            // numeric operand and the number of object operands. Handling then depends on
            // messageCache.
            if (!base.IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = "";

                message = string.Format(SolutionLayout.ReplaceView(2199), op, doubleOperands[0], objectOperands.Count);

                // The two throw modes raise an exception before anything is recorded. Every other
                // mode records the error first.
                if (messageCache == PdfRenderingErrorHandling.ThrowException || messageCache == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                PdfRenderingError error = new PdfRenderingError(fontHeader, PdfRenderingErrorType.InvalidPageContentOperator, message);
                messageToken.Add(error);

                // After the error is recorded, these two modes still throw, carrying the same
                // message. The two AndContinue modes fall through and keep processing.
                if (messageCache == PdfRenderingErrorHandling.IgnorePageContentErrors || messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentWithPropertyList)
            {
                // Only the form of the operator that carries a property list is evaluated. Its
                // visibility needs operand 0 to be a name equal to the compared string and operand
                // 1 to name a property resource. In every other case drawEnabled stays true.
                if (variableList != PdfLayerRenderTarget.None)
                {
                    bool drawEnabled = true;

                    if (objectOperands.Count > 1)
                    {
                        PdfCosName methodEnabled = objectOperands[0] as PdfCosName;

                        if (methodEnabled != null)
                        {
                            if (methodEnabled.Value == SolutionLayout.ReplaceView(2409))
                            {
                                PdfCosName methodType = objectOperands[1] as PdfCosName;

                                if (methodType != null)
                                {
                                    // The property dictionary is looked up in the resources of the
                                    // current content container. When the lookup returns null,
                                    // drawEnabled keeps its value of true.
                                    PdfCosDictionary teamMap = (context as PdfContentStreamContainer).GetPropertyResource(methodType);

                                    if (teamMap != null)
                                    {
                                        drawEnabled = ClearDrive(teamMap, variableList);
                                    }
                                }
                            }
                        }
                    }

                    // Visibility is combined with the outer section's value. For example, an outer
                    // hidden section (false) stays hidden even when the inner group evaluates to
                    // true, because false && true is false.
                    childSession = drawEnabled && childSession;
                    valuesList.Push(childSession);
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentElement)
            {
                if (variableList != PdfLayerRenderTarget.None)
                {
                    // The form without properties inherits the value at the top of the stack, or
                    // true when no section is open, so nesting stays balanced with the end
                    // operator.
                    bool drawEnabled = valuesList.Count > 0 ? valuesList.Peek() : true;
                    valuesList.Push(drawEnabled);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContentElement)
            {
                if (variableList != PdfLayerRenderTarget.None)
                {
                    // The check guards against more end operators than begin operators. After
                    // popping, visibility returns to the new top value, or to true when the stack
                    // is empty.
                    if (valuesList.Count > 0)
                    {
                        bool popResult = valuesList.Pop();
                    }

                    childSession = valuesList.Count > 0 ? valuesList.Peek() : true;
                }
            }

            // Saves state by pushing a copy of the current top. Later changes then affect only the
            // copy, and a restore brings the previous object back to the top.
            if (op == PdfContentStreamOperatorType.GraphicsStateSave || op == PdfContentStreamOperatorType.BeginSection)
            {
                PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                graphicsState.Push(ReplaceMemory(currentGraphicsState as PdfRenderingGraphicsState));

                // The owner is given the newly pushed state, so it can save whatever drawing state
                // it keeps alongside.
                currentHandler(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.GraphicsStateRestore)
            {
                // A restore drops any pending clip, even when the stack cannot be popped.
                activeFilter = null;

                // The bottom state is never popped. With only one entry, the restore counts as an
                // error instead of emptying the stack.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState currentGraphicsState = graphicsState.Peek();
                    PdfGraphicsState disposedGraphicsState = graphicsState.Pop();

                    // The popped state goes into the pool so ReplaceMemory can reuse it. Peek and
                    // Pop here return the same object.
                    reasonPosition.Push(currentGraphicsState as PdfRenderingGraphicsState);

                    currentGraphicsState = graphicsState.Peek();
                    // The owner is given the state that is now on top, so it can restore its own
                    // drawing state to match.
                    timerList(currentGraphicsState as PdfRenderingGraphicsState);
                }
                else
                {
                    if (messageCache == PdfRenderingErrorHandling.ThrowException || messageCache == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(SolutionLayout.ReplaceView(2416));
                    }

                    PdfRenderingError error = new PdfRenderingError(fontHeader, PdfRenderingErrorType.TooManyGraphicsStateRestores, SolutionLayout.ReplaceView(2416));
                    messageToken.Add(error);

                    if (messageCache == PdfRenderingErrorHandling.IgnorePageContentErrors || messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsStateParametersFromParameterDictionary)
            {
                // Applies the named graphics state parameter dictionary to the current top state.
                PdfCosName _extGState = objectOperands[0] as PdfCosName;

                ToggleImage(_extGState, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;

                UpdateMenu(csName);
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;

                UpdateTreeNode(csName);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColor)
            {
                PdfGraphicsState gs = graphicsState.Peek();
                // The color array is sized by the current stroke color space. For example, with a
                // three-component space operands 1 to 3 are copied, so the operator must supply at
                // least that many numbers.
                double[] comp = new double[gs.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.StrokeColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingColorExtended)
            {
                PdfGraphicsState gs = graphicsState.Peek();

                if (gs.StrokeColorSpace != null)
                {
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // In the Pattern color space, operand 0 is the pattern name. It is stored
                        // as the color space ID and used to find the pattern resource.
                        gs.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            // A missing PatternType reads as 0 and matches neither branch, so such
                            // a pattern changes nothing apart from the stored ID.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                // Only when PaintType is 2 (a missing key counts as 1) are four
                                // operand values copied as the color, whatever the pattern's
                                // underlying space. The pattern is then passed on in either case.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] comp = new double[4];
                                    Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                                    gs.StrokeColor = comp;
                                }

                                // The boolean argument marks stroke use. The fill branch makes the
                                // same call with false.
                                uriHeader(pattern, gs as PdfRenderingGraphicsState, true, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = OpenProcess(gs, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] comp = new double[gs.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                        gs.StrokeColor = comp;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColor)
            {
                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.FillColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingColorExtended)
            {
                PdfGraphicsState gs = graphicsState.Peek();

                if (gs.FillColorSpace != null)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] comp = new double[4];
                                    Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                                    gs.FillColor = comp;
                                }

                                uriHeader(pattern, gs as PdfRenderingGraphicsState, false, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).FillPattern.Shading = OpenProcess(gs, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] comp = new double[gs.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                        gs.FillColor = comp;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingRGB)
            {
                // The color space is switched to DeviceRGB first, so the following component count
                // comes from the new space. The CMYK and gray operators follow the same order.
                UpdateMenu(PdfNames.DeviceRGB);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.StrokeColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingRGB)
            {
                UpdateTreeNode(PdfNames.DeviceRGB);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.FillColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingCMYK)
            {
                UpdateMenu(PdfNames.DeviceCMYK);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.StrokeColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingCMYK)
            {
                UpdateTreeNode(PdfNames.DeviceCMYK);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.FillColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokingGray)
            {
                UpdateMenu(PdfNames.DeviceGray);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.StrokeColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.SetNonStrokingGray)
            {
                UpdateTreeNode(PdfNames.DeviceGray);

                PdfGraphicsState gs = graphicsState.Peek();
                double[] comp = new double[gs.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, comp, 0, comp.Length);

                gs.FillColor = comp;
            }
            else if (op == PdfContentStreamOperatorType.ConcatinateMatrix)
            {
                // Builds the matrix from operands 1 to 6 and multiplies it into the current
                // transformation matrix of the top state.
                PdfMatrix updTrans = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(updTrans, false);
            }
            else if (op == PdfContentStreamOperatorType.MoveTo)
            {
                // Operands 1 and 2 are the point coordinates. The curve operators pass their
                // operand lists to the path builder in the same way.
                childData.CleanEditor(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.LineTo)
            {
                childData.TestPath(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.Rectangle)
            {
                // For example, x=10, y=20, width=30 and height=40 give a move to (10,20), lines to
                // (40,20), (40,60) and (10,60), a close, and then CleanOptions at the starting
                // point (10,20).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                childData.CleanEditor(x, y);
                childData.TestPath(x + width, y);
                childData.TestPath(x + width, y + height);
                childData.TestPath(x, y + height);
                childData.ShowDisk();
                childData.CleanOptions(x, y);
            }
            else if (op == PdfContentStreamOperatorType.CurveTo)
            {
                childData.LoadAssembly(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.CurveTo1)
            {
                childData.ClearDatabase(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.CurveTo2)
            {
                childData.ClonePage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.ClosePathFillStroke)
            {
                // Only closes the path. Nothing is painted and the path is not reset here.
                childData.ShowDisk();
            }
            else if (op == PdfContentStreamOperatorType.CloseAndEndPath)
            {
                // The end-path operator paints nothing, but it still applies a pending clip before
                // the path is reset.
                if (activeFilter != null)
                {
                    lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                    activeFilter = null;
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.SetLineDash)
            {
                PdfGraphicsState gs = graphicsState.Peek();

                gs.DashPhase = doubleOperands[1];
                // The dash array operand is converted to doubles, and operand 1 is used as the
                // phase.
                gs.DashPattern = XmlFileSerializer.ReplaceView(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.CloseAndStroke)
            {
                // Painting operators share one pattern: when visible, paint through a delegate and
                // then apply the pending clip. The path is reset even when hidden, so hidden
                // content does not leak into the next path.
                if (childSession)
                {
                    valuesEnabled(childData, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillStroke)
            {
                if (childSession)
                {
                    // The close variants call ShowDisk before painting, so the delegate receives a
                    // closed subpath.
                    childData.ShowDisk();
                    valuesEnabled(childData, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.Fill || op == PdfContentStreamOperatorType.LegacyFill)
            {
                if (childSession)
                {
                    // The fill delegate receives the fill rule explicitly. Both Fill and
                    // LegacyFill use nonzero winding.
                    namesToken(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.FillEvenOdd )
            {
                if (childSession)
                {
                    namesToken(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillEvenoddStroke)
            {
                if (childSession)
                {
                    childData.ShowDisk();
                    // The fill-and-stroke variants go through containerPosition, and each one
                    // passes its own fill rule.
                    containerPosition(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.CloseFillEvenOddAndStroke)
            {
                if (childSession)
                {
                    childData.ShowDisk();
                    containerPosition(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.FillEvenOddAndStroke)
            {
                if (childSession)
                {
                    containerPosition(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.FillNonZeroAndStroke)
            {
                if (childSession)
                {
                    containerPosition(childData, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                    if (activeFilter != null)
                    {
                        lineMap(activeFilter, graphicsState.Peek() as PdfRenderingGraphicsState, reasonCache, false);
                        activeFilter = null;
                    }
                }

                DisconnectEditor();
            }
            else if (op == PdfContentStreamOperatorType.Clip)
            {
                // A path of exactly two points that begins with a move is not used for clipping.
                // The earlier pending clip, if any, is left in place.
                if (childData.PointsCount == 2)
                {
                    if (childData.Operators[childData.OperatorsStart] == PdfGraphicPathOperator.Move)
                    {
                        return;
                    }
                }

                // The clip is only recorded here. It takes effect when the next painting or
                // end-path operator calls lineMap. The path object is shared, so it must not be
                // reset before then.
                activeFilter = childData;
                reasonCache = PdfFillMode.NonZeroWinding;
            }
            else if (op == PdfContentStreamOperatorType.ClipEvenOdd)
            {
                if (childData.PointsCount == 2)
                {
                    if (childData.Operators[childData.OperatorsStart] == PdfGraphicPathOperator.Move)
                    {
                        return;
                    }
                }

                activeFilter = childData;
                reasonCache = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.PaintShadingPattern)
            {
                if (childSession)
                {
                    PdfCosName _shName = objectOperands[0] as PdfCosName;
                    // Resolves the named shading resource together with the current transformation
                    // matrix and passes the shading to fontList along with the current state.
                    GraphicShading shading = OpenProcess(graphicsState.Peek(), _shName);

                    fontList(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.PaintXObject)
            {
                // Hidden XObjects are skipped before their resource is even looked up, so no
                // errors are recorded for them.
                if (!childSession)
                {
                    return;
                }

                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // When the resource is missing, handling moves to the final else branch, which
                // records a MissingObject error.
                PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
                if (xObject != null)
                {
                    PdfCosStream xObjectStream = xObject as PdfCosStream;
                    if (xObjectStream == null)
                    {
                        // ThrowExceptionForAnyErrors throws at once. The other listed modes record
                        // the error, and IgnoreAllErrors then throws it. In either case a name
                        // that is not a stream is never painted.
                        switch (messageCache)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                {
                                    throw new PdfInvalidDataException(SolutionLayout.ReplaceView(2546) + xObjectName.Value + SolutionLayout.ReplaceView(2563));
                                }
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError renderingError = new PdfRenderingError(fontHeader, PdfRenderingErrorType.InvalidObjectType, SolutionLayout.ReplaceView(2546) + xObjectName.Value + SolutionLayout.ReplaceView(2563));
                                    messageToken.Add(renderingError);

                                    if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                }
                                break;
                        }

                        return;
                    }

                    // An empty stream is recorded as missing image data, but processing continues
                    // into the subtype checks below.
                    if ((xObjectStream.InternalStream == null) || (xObjectStream.InternalStream.Length == 0))
                    {
                        switch (messageCache)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                {
                                    throw new PdfInvalidDataException(SolutionLayout.ReplaceView(2610) + xObjectName.Value);
                                }
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError renderingError = new PdfRenderingError(fontHeader, PdfRenderingErrorType.MissingImageData, SolutionLayout.ReplaceView(2610) + xObjectName.Value);
                                    messageToken.Add(renderingError);

                                    if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                }
                                break;
                        }
                    }

                    // Without a Subtype name the XObject is skipped silently, and no error is
                    // recorded.
                    PdfCosName subType = ((PdfCosDictionary)xObjectStream)[PdfNames.Subtype] as PdfCosName;

                    if (subType == null)
                    {
                        return;
                    }

                    if (subType.Value == SolutionLayout.ReplaceView(2661))
                    {
                        // The stream is decoded with the decoder context from ListFile. A null
                        // result, or a result without ImageStream, leads to the missing-image-data
                        // error below.
                        PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, childKeywords);

                        if (image != null && image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                // Image masks go to nextId and all other images go to
                                // nextKeywords, each wrapped in a rendering surface whose flag
                                // matches the mask choice.
                                nextId(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                nextKeywords(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                        }
                        else
                        {
                            switch (messageCache)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    {
                                        throw new PdfInvalidDataException(SolutionLayout.ReplaceView(2674) + xObjectName.Value + SolutionLayout.ReplaceView(2709));
                                    }
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError renderingError = new PdfRenderingError(fontHeader, PdfRenderingErrorType.MissingImageData, SolutionLayout.ReplaceView(2674) + xObjectName.Value + SolutionLayout.ReplaceView(2709));
                                        messageToken.Add(renderingError);

                                        if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                    }
                                    break;
                            }
                        }

                        return;
                    }

                    if (subType.Value == SolutionLayout.ReplaceView(2752))
                    {
                        // While the form is handed to firstFont, its Parent entry points to the
                        // current container, and it is cleared again afterwards. An exception
                        // thrown by the delegate would leave the entry set.
                        xObjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                        firstFont(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                        xObjectStream[PdfNames.Parent] = null;

                        return;
                    }
                }
                else
                {
                    switch (messageCache)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException(SolutionLayout.ReplaceView(2546) + xObjectName.Value + SolutionLayout.ReplaceView(2763));
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError renderingError = new PdfRenderingError(fontHeader, PdfRenderingErrorType.MissingObject, SolutionLayout.ReplaceView(2546) + xObjectName.Value + SolutionLayout.ReplaceView(2763));
                                messageToken.Add(renderingError);

                                if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                            }
                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.PaintInlineImage)
            {
                // The inline image is decoded before the visibility check, so this happens even
                // when the content is hidden. Only the painting is skipped.
                PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, childKeywords);
                if (!childSession)
                {
                    return;
                }

                if (image != null && image.ImageStream != null)
                {
                    if (image.IsImageMask)
                    {
                        nextId(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        nextKeywords(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else
                {
                    switch (messageCache)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException(SolutionLayout.ReplaceView(2802));
                            }
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError renderingError = new PdfRenderingError(fontHeader, PdfRenderingErrorType.MissingImageData, SolutionLayout.ReplaceView(2802));
                                messageToken.Add(renderingError);

                                if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                            }
                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                // Each text object gets the next counter value in CopyFunction, so states from
                // different text objects can be told apart.
                ++nodeInstance;
                gs.CopyFunction = nodeInstance;

                // Tm and Tlm share the same new matrix instance until a positioning operator
                // replaces Tm with a copy. ResolveAssistant is kept separate, because glyph
                // placement moves it for every glyph.
                gs.Tm = new PdfMatrix();

                gs.Tlm = gs.Tm;
                gs.ResolveAssistant = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                // A path collected during the text object is handed to lineMap with nonzero
                // winding and the flag set to true, then cleared so the next text object starts
                // empty.
                if (gs.ChangeFunction != null)
                {
                    lineMap(gs.ChangeFunction, gs, PdfFillMode.NonZeroWinding, true);
                    gs.ChangeFunction = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                // The same matrix instance becomes both Tm and Tlm, and ResolveAssistant gets its
                // own copy, which glyph layout then moves.
                PdfMatrix updTrans = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
                gs.Tm = updTrans;
                gs.Tlm = updTrans;
                gs.ResolveAssistant = new PdfMatrix(updTrans);
            }
            else if (op == PdfContentStreamOperatorType.RenderingMode)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.HorizontalScaling)
            {
                // The operand is a percentage. For example, 150 is stored as 1.5, and
                // NavigatePartition multiplies the font size and advances by that value.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.TextRise)
            {
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.CharacterSpacing)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.WordSpacing)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TextLeading)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TextPosition)
            {
                // Tlm is moved in place. Tm and ResolveAssistant both restart from copies of the
                // moved Tlm, so later glyph advances do not change Tlm.
                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ResolveAssistant = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.LeadingTextPosition)
            {
                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
                // Leading is set to the negated y offset before moving. For example, operands (0,
                // -14) store a TextLeading of 14, so a later NextLine moves by (0, -14) again.
                gs.TextLeading = -doubleOperands[2];

                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ResolveAssistant = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.NextLine)
            {
                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                // Moves down by the current leading. A TextLeading of 14 gives Translate(0, -14)
                // on Tlm.
                gs.Tlm.Translate(0, -gs.TextLeading);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.ResolveAssistant = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.FontSize)
            {
                PdfCosName _std = objectOperands[0] as PdfCosName;
                double _fs = doubleOperands[1];

                PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
                // Resolves the named font through the caches. A missing resource is replaced by a
                // fallback font, so PrintImage is normally set. ViewMenu still checks it for null.
                gs.PrintImage = UnregisterAction(gs, _std);
                gs.FontSize = _fs;
            }
            else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2)
            {
                // Only the drawing depends on visibility. The text operand can be a single string
                // or an array of strings and numbers.
                if (childSession)
                {
                    ViewMenu(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveTextShowText)
            {
                if (childSession)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.ResolveAssistant = new PdfMatrix(gs.Tlm);

                    ViewMenu(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.MoveTextSetSpacingShowText)
            {
                if (childSession)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // Operands 1 and 2 set word spacing and character spacing before the line
                    // moves. This happens only while visible, the same as for the move in the
                    // branch above.
                    gs.WordSpacing = doubleOperands[1];
                    gs.CharacterSpacing = doubleOperands[2];

                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.ResolveAssistant = new PdfMatrix(gs.Tlm);

                    ViewMenu(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                string message = SolutionLayout.ReplaceView(2887);

                switch (messageCache)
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
                            PdfRenderingError error = new PdfRenderingError(fontHeader, PdfRenderingErrorType.InvalidPageContentToken, message);
                            messageToken.Add(error);

                            if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors || messageCache == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        }
                        break;
                }
            }
        }

        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies values from a named graphics state parameter dictionary onto state, then notifies
        /// the owner. Nothing happens when the resource is missing.
        /// </summary>
        private void ToggleImage(PdfCosName extGStateName, PdfGraphicsState state)
        {
            PdfCosDictionary _extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(extGStateName);

            if (_extGState != null)
            {
                // Each lookup passes the state's current value as the default, so keys missing
                // from the dictionary leave the corresponding setting unchanged.
                state.LineWidth = _extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)_extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)_extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
                state.MiterLimit = _extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                state.FillAlpha = _extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = _extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft-mask dictionary builds a new mask using dataList. A soft-mask name clears
                // the mask only when it equals the compared string, and any other name leaves the
                // mask as it was.
                PdfCosDictionary smask = _extGState[PdfNames.SMask] as PdfCosDictionary;
                if (smask != null)
                {
                    (state as PdfRenderingGraphicsState).CloneClient = GraphicSoftMask.UnregisterView(smask, dataList);
                }
                else
                {
                    PdfCosName smaskName = _extGState[PdfNames.SMask] as PdfCosName;
                    if (smaskName != null)
                    {
                        if (smaskName.Value == SolutionLayout.ReplaceView(2960))
                        {
                            (state as PdfRenderingGraphicsState).CloneClient = null;
                        }
                    }
                }

                // The owner is notified after the line, alpha and mask settings are applied, but
                // before the blend mode is parsed.
                variableLength(state as PdfRenderingGraphicsState);

                try
                {
                    // A missing blend-mode key falls back to the default string, and one
                    // particular value is mapped to that same default before parsing.
                    string _bm = _extGState.GetKeyValueAsString(PdfNames.BM, SolutionLayout.ReplaceView(2971));
                    if (_bm == SolutionLayout.ReplaceView(2986))
                    {
                        _bm = SolutionLayout.ReplaceView(2971);
                    }

                    // The first character of the name is dropped and the rest is matched against
                    // PdfBlendMode case-insensitively. If parsing fails, the empty catch leaves
                    // BlendMode unchanged and nodeList is not called.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), _bm.Substring(1), true);

                    nodeList(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name. A missing resource gives a null dictionary and
        /// therefore a null shading.
        /// </summary>
        private GraphicShading OpenProcess(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return OpenProcess(state, shading);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary, and returns null
        /// when neither leads to a shading. The shading's matrices come from the pattern or from
        /// the current state.
        /// </summary>
        private GraphicShading OpenProcess(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;
            PdfMatrix patternM = null;

            if (shadingDictionary != null)
            {
                // A PatternType entry marks a pattern. Its optional Matrix is kept, and the code
                // moves down to the nested Shading dictionary, which may be absent.
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray mat = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (mat != null)
                    {
                        double[] matA = XmlFileSerializer.ReplaceView(mat);
                        // Assumes the matrix array has at least six numbers, read in order as the
                        // six matrix values.
                        patternM = new PdfMatrix(matA[0], matA[1], matA[2], matA[3], matA[4], matA[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    shading = GraphicShading.PublishBookmark(shadingDictionary, dataList);
                }
            }

            if (shading != null)
            {
                // With a pattern matrix, Matrix and CTM refer to the same instance. Without one,
                // Matrix is the identity and CTM is a copy of the current transformation matrix,
                // so later changes to the state do not reach the shading.
                if (patternM != null)
                {
                    shading.Matrix = patternM;
                    shading.CTM = patternM;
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
        /// Resolves the font used for text, records its dictionary on state, and returns the
        /// drawable font from a cache or newly built. It returns null only when a builder returns
        /// null.
        /// </summary>
        private XmlFileOptions UnregisterAction(PdfGraphicsState state, PdfCosName fontName)
        {
            XmlFileOptions drawablefont = null;
            // The cache key combines a fixed prefix with the resource name, so two resources with
            // the same name in one parser share a cache entry.
            string _key = SolutionLayout.ReplaceView(3093) + fontName.Value;
            long originalNumber = 0;

            PdfCosDictionary _font = (context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font resource is recorded like the other errors. When nothing is thrown, a
            // substitute dictionary is built instead, so the text can still be drawn.
            if (_font == null)
            {
                string message = SolutionLayout.ReplaceView(3098) + fontName.Value + SolutionLayout.ReplaceView(3109);

                switch (messageCache)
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
                            PdfRenderingError error = new PdfRenderingError(this.fontHeader, PdfRenderingErrorType.MissingObject, message);
                            messageToken.Add(error);

                            if (messageCache == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        }
                        break;
                }

                // The substitute is a Type1 font dictionary with WinAnsiEncoding and a fixed base
                // font name. It has no original object number, so only the per-instance cache can
                // hold it.
                _font = new PdfCosDictionaryContainer();
                _font[PdfNames.Type] = PdfNames.Font;
                _font[PdfNames.Subtype] = PdfNames.Type1;
                _font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                _font[PdfNames.BaseFont] = new PdfCosName(SolutionLayout.ReplaceView(3142));
            }
            else
            {
                PdfCosDictionaryContainer _fontContainer = _font as PdfCosDictionaryContainer;
                if (_fontContainer != null)
                {
                    // The original object number is the key into the caller's shared cache. A
                    // value of zero means the shared cache is neither read nor written.
                    originalNumber = _fontContainer.OriginalObjectNumber;
                }
            }

            // The dictionary is stored before the cache lookup, so text code sees the current
            // font's dictionary even when the drawable font comes from a cache.
            state.FontDictionary = _font;

            if (containerMap.ContainsKey(_key))
            {
                drawablefont = (XmlFileOptions)containerMap[_key];
            }
            else
            {
                // A hit in the shared cache returns at once without filling containerMap. Later
                // lookups of the same name therefore check the shared cache again.
                if (originalNumber != 0)
                {
                    if (addressPosition.ContainsKey(originalNumber))
                    {
                        drawablefont = (XmlFileOptions)addressPosition[originalNumber];
                        return drawablefont;
                    }
                }

                PdfCosName subType = _font[PdfNames.Subtype] as PdfCosName;

                PdfCosObject descendantFonts = _font[PdfNames.DescendantFonts];

                PdfCosObject charProcs = _font[PdfNames.CharProcs];

                // The font kind is chosen by Subtype where present: one subtype uses ReplaceView,
                // one uses UnregisterView, and the rest use BatchBuildMenu. Without a Subtype,
                // CharProcs selects UnregisterView and DescendantFonts selects ReplaceView.
                if (subType != null)
                {
                    if (subType.Value == SolutionLayout.ReplaceView(3163))
                    {
                        drawablefont = DriveManager.ReplaceView(_font, containerSet);
                    }
                    else if (subType.Value == SolutionLayout.ReplaceView(3176))
                    {
                        drawablefont = DriveManager.BatchBuildMenu(_font, containerSet);
                    }
                    else if (subType.Value == SolutionLayout.ReplaceView(3189))
                    {
                        drawablefont = DriveManager.BatchBuildMenu(_font, containerSet);
                    }
                    else if (subType.Value == SolutionLayout.ReplaceView(3206))
                    {
                        drawablefont = DriveManager.BatchBuildMenu(_font, containerSet);
                    }
                    else if (subType.Value == SolutionLayout.ReplaceView(3225))
                    {
                        drawablefont = DriveManager.UnregisterView(_font);
                    }
                    else
                    {
                        drawablefont = DriveManager.BatchBuildMenu(_font, containerSet);
                    }
                }
                else if (charProcs != null)
                {
                    drawablefont = DriveManager.UnregisterView(_font);
                }
                else if (descendantFonts != null)
                {
                    drawablefont = DriveManager.ReplaceView(_font, containerSet);
                }
                else
                {
                    drawablefont = DriveManager.BatchBuildMenu(_font, containerSet);
                }

                // Only non-null fonts are cached. A font whose builder returns null is therefore
                // rebuilt every time the font operator names it.
                if (drawablefont != null)
                {
                    containerMap[_key] = drawablefont;

                    if (originalNumber != 0)
                    {
                        addressPosition[originalNumber] = drawablefont;
                    }
                }
            }

            return drawablefont;
        }

        /// <summary>
        /// Lays out a text-showing operand. Strings place their glyphs, and numbers inside an array
        /// shift the position. The finished glyph list is then handed to lastVersion.
        /// </summary>
        private void ViewMenu(PdfCosObject textOperand)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

            // Without a resolved font nothing is laid out, and lastVersion is not called.
            if (gs.PrintImage == null)
            {
                return;
            }

            // A new glyph list for each show operator, so lastVersion receives only the glyphs of
            // this operand.
            gs.ReduceNetwork = new List<GlyphDisplayContext>();

            if (textOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray tja = textOperand as PdfCosArray;

                // Array elements that are neither strings nor numbers are skipped.
                for (int i = 0; i < tja.Length; ++i)
                {
                    if (tja[i].Type == PdfCosObjectType.String)
                    {
                        UpdateView(gs, (PdfCosString)tja[i]);
                    }
                    else if (tja[i].Type == PdfCosObjectType.Number)
                    {
                        // The number is a position adjustment in thousandths of the font size,
                        // subtracted from the position. For example, 250 at font size 12 gives an
                        // offset of -3.
                        DisableEmulator(gs, (-((PdfCosNumber)tja[i]).Value * gs.FontSize) * 0.001);
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString textS = textOperand as PdfCosString;

                UpdateView(gs, textS);
            }

            // Called even when the operand produced no glyphs. Afterwards ExitDomain is called on
            // the shared path.
            lastVersion(gs);
            childData.ExitDomain();
        }

        /// <summary>
        /// Decodes the string's bytes into character codes of variable width and places each glyph
        /// that has an index.
        /// </summary>
        private void UpdateView(PdfRenderingGraphicsState state, PdfCosString text)
        {
            int glyphCode = 0;
            int glyphCount = 0;
            int charsize = 0;
            int glyphIndex = -1;

            byte[] nextMap = text.BinaryValue;

            for (int i = 0; i < nextMap.Length; i += charsize)
            {
                // OpenDisk reports the byte length of each code in charsize, and the loop advances
                // by that amount. For example, two-byte codes step the index by two.
                glyphCode = state.PrintImage.SearchMenu.OpenDisk(nextMap, i, out charsize);

                glyphIndex = state.PrintImage.SearchMenu.DisableNetwork(glyphCode);
                // A negative index means no glyph is placed, but the code still counts for the
                // word-spacing check below.
                if (glyphIndex >= 0)
                {
                    NavigatePartition(state, glyphIndex);
                }

                // Word spacing is added only for a single-byte code 32, not for multi-byte codes
                // that have the same value.
                if (glyphCode == 32 && charsize == 1)
                {
                    DisableEmulator(state, state.WordSpacing);
                }
            }
        }

        /// <summary>
        /// Moves the glyph position by offset. When ExtractStore is true the move is along x,
        /// scaled by HorizontalScaling. Otherwise the move is along y and unscaled.
        /// </summary>
        private void DisableEmulator(PdfRenderingGraphicsState state, double offset)
        {
            if (state.PrintImage.ExtractStore)
            {
                state.ResolveAssistant.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.ResolveAssistant.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. It computes its device position from ResolveAssistant and the font
        /// size, adds it to ReduceNetwork, attaches a vector glyph where applicable, and then
        /// advances ResolveAssistant past the glyph.
        /// </summary>
        private void NavigatePartition(PdfRenderingGraphicsState state, int glyphIndex)
        {
            // Font-size matrix. For example, size 12, scaling 1.5 and rise 2 give (18, 0, 0, 12,
            // 0, 2).
            PdfMatrix fm = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int displayCharCode = state.PrintImage.FreeSelection(glyphIndex);

            PdfMatrix matrixModified = null;
            // When ExtractStore is false, the current matrix is saved and then shifted back by the
            // displacements at buffer indices 3 and 4, scaled by font size per thousand. The saved
            // copy is restored after the glyph.
            if (!state.PrintImage.ExtractStore)
            {
                matrixModified = new PdfMatrix(state.ResolveAssistant);
                state.PrintImage.UncheckAssistant(glyphIndex, colorEnabled);

                double verticalDisplacement = colorEnabled[4] * 0.001;
                double horizontalDisplacement = colorEnabled[3] * 0.001;
                double textHorizontalDisplacement = horizontalDisplacement * state.FontSize;
                double textvVerticalDisplacement = verticalDisplacement * state.FontSize;

                state.ResolveAssistant.Translate(-textHorizontalDisplacement, -textvVerticalDisplacement);
            }

            // The glyph's position is the translation part of ResolveAssistant multiplied by the
            // font-size matrix.
            PdfMatrix imgM = new PdfMatrix(state.ResolveAssistant);
            imgM.Multiply(fm);

            // For the first glyph of each show operator, IncreasePane stores that glyph's matrix
            // with its translation zeroed.
            if (state.ReduceNetwork.Count == 0)
            {
                state.IncreasePane = new PdfMatrix(imgM);
                state.IncreasePane.TX = 0;
                state.IncreasePane.TY = 0;
            }

            GlyphDisplayContext dc = new GlyphDisplayContext();
            dc.GlyphIndex = displayCharCode;
            dc.X = imgM.TX;
            dc.Y = imgM.TY;
            state.ReduceNetwork.Add(dc);

            // Fills the buffer again for this glyph. Index 2 is then read as its width in
            // thousandths of the font size.
            state.PrintImage.FindDockingPane(glyphIndex, colorEnabled);

            double charWidth = colorEnabled[2];
            if (state.PrintImage.SplitOptions.UncheckPartition.SelectPage != PartitionTree.dataList)
            {
                if (!(glyphIndex == 32 && displayCharCode == 0 && state.PrintImage.SearchMenu.ShowDisk == SolutionLayout.ReplaceView(3238)))
                {
                    // For one particular base font name the width passed to the glyph builder is
                    // forced to zero. The advance below still uses the buffer value.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == SolutionLayout.ReplaceView(3271))
                    {
                        charWidth = 0;
                    }

                    // The shared path is passed to the glyph builder, so ExitDomain is called on
                    // it first.
                    childData.ExitDomain();
                    GlyphDefinition glyph = state.PrintImage.SplitOptions.UncheckPartition.DisposeRegistry(displayCharCode, state.PrintImage, charWidth, childData);
                    dc.VectorGlyph = glyph;
                }
            }

            // The horizontal advance is (width × 0.001 × size + char spacing) × scaling. For
            // example, width 500, size 12, spacing 1 and scaling 1 move by 7.
            if (state.PrintImage.ExtractStore)
            {
                var movement = (((colorEnabled[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling);
                state.ResolveAssistant.Translate(movement, 0);
            }
            else
            {
                // The buffer is filled once more. The advance of width × 0.001 × size + char
                // spacing is then applied along y to the matrix saved before the displacement
                // shift.
                state.PrintImage.UncheckAssistant(glyphIndex, colorEnabled);

                var movement = ((colorEnabled[2] * 0.001 * state.FontSize) + state.CharacterSpacing);
                state.ResolveAssistant = matrixModified;
                state.ResolveAssistant.Translate(0, movement);
            }
        }

        /// <summary>
        /// Decides whether a marked-content section is visible. A single group is evaluated
        /// directly. A membership dictionary combines its groups' states by its policy. Any case
        /// not covered returns true.
        /// </summary>
        internal bool ClearDrive(PdfCosDictionary properties, PdfLayerRenderTarget target)
        {
            bool result = true;

            // With no optional content properties configured, everything is visible.
            if (nodeCollection != null)
            {
                string _type = properties.GetKeyValueAsString(PdfNames.Type, "");

                if (_type == SolutionLayout.ReplaceView(3286))
                {
                    result = RegisterSolution(properties, target);
                }
                else if (_type == SolutionLayout.ReplaceView(3295))
                {
                    // The groups entry may be a single dictionary instead of an array, and is
                    // wrapped so both forms are handled by one loop. Without either form the
                    // result stays true.
                    PdfCosArray ocgs = properties[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary ocg = properties[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocg != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocg);
                        }
                    }

                    if (ocgs != null)
                    {
                        List<bool> groupStates = new List<bool>();

                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            PdfCosDictionary ocgEntry = ocgs[i] as PdfCosDictionary;
                            if (ocgEntry != null)
                            {
                                // Entries that are not dictionaries are skipped, so they affect no
                                // policy.
                                groupStates.Add(RegisterSolution(ocgEntry, target));
                            }
                        }

                        bool[] resultComponents = groupStates.ToArray();

                        // A missing policy key uses the same string as the OR branch below. For
                        // example, states [true, false] give true there.
                        string policy = properties.GetKeyValueAsString(PdfNames.P, SolutionLayout.ReplaceView(3306));

                        // Conjunction of all states, so [true, false] gives false and an empty
                        // list gives true.
                        if (policy == SolutionLayout.ReplaceView(3319))
                        {
                            result = true;

                            for (int i = 0; i < resultComponents.Length; i++)
                            {
                                result = result && resultComponents[i];
                            }
                        }
                        else if (policy == SolutionLayout.ReplaceView(3306))
                        {
                            // Disjunction, so [true, false] gives true and an empty list gives
                            // false.
                            result = false;

                            for (int i = 0; i < resultComponents.Length; i++)
                            {
                                result = result || resultComponents[i];
                            }
                        }
                        else if (policy == SolutionLayout.ReplaceView(3332))
                        {
                            // Negated disjunction, visible only when no group is on. [true, false]
                            // gives false.
                            result = false;

                            for (int i = 0; i < resultComponents.Length; i++)
                            {
                                result = result || resultComponents[i];
                            }

                            result = !result;
                        }
                        else if (policy == SolutionLayout.ReplaceView(3347))
                        {
                            // Negated conjunction, visible unless every group is on. [true, false]
                            // gives true, and an empty list gives false.
                            result = true;

                            for (int i = 0; i < resultComponents.Length; i++)
                            {
                                result = result && resultComponents[i];
                            }

                            result = !result;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Evaluates one group for the target. The base result comes from the group's custom
        /// view-state entry. The usage view setting can override it, and then the print or export
        /// setting can override it again for those targets.
        /// </summary>
        private bool RegisterSolution(PdfCosDictionary ocg, PdfLayerRenderTarget target)
        {
            // With no layer target, every group counts as visible.
            if (target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // Only an exact match with the compared string gives true. A missing entry reads as an
            // empty string and gives false.
            bool result = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "") == SolutionLayout.ReplaceView(3362);

            PdfCosDictionary usage = ocg[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    // Values other than the two compared strings leave the earlier result in
                    // place.
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == SolutionLayout.ReplaceView(3362))
                    {
                        result = true;
                    }
                    else if (viewState == SolutionLayout.ReplaceView(3369))
                    {
                        result = false;
                    }
                }

                // The print and export settings override the view result only for their own
                // target. Other targets use the view result.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == SolutionLayout.ReplaceView(3362))
                                {
                                    result = true;
                                }
                                else if (printState == SolutionLayout.ReplaceView(3369))
                                {
                                    result = false;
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
                                if (exportState == SolutionLayout.ReplaceView(3362))
                                {
                                    result = true;
                                }
                                else if (exportState == SolutionLayout.ReplaceView(3369))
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
