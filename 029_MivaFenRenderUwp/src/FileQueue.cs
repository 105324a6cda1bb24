/*
 * Interprets PDF content-stream operators one at a time, keeping graphics state, the current path
 * and optional-content visibility up to date and handing paths, clips, shadings, images, forms and
 * text to callback fields. HandleOperator is the entry point: state operators edit the top of the
 * inherited graphicsState stack, path operators build userDataLength, and painting operators pass
 * that path and the top state to a callback, then end the path through ToggleWindow. A clip set by
 * W or W* waits in captionLength until the next painting or n operator. Text runs through
 * ShowAction, ToggleOutline, JoinDockingPane and BuildConfig, which resolve and cache fonts and
 * place each glyph.
 */
using System;
using System.Collections.Concurrent;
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
    /// <summary>
    /// Every entry of graphicsState is expected to be a PdfRenderingGraphicsState. Most operator
    /// branches cast the top entry to that type, and both constructors replace the top entry so the
    /// casts hold from the start.
    /// </summary>
    internal class FileQueue : PdfContentParser
    {
        /// <summary>
        /// Number passed as the first argument of each PdfRenderingError this parser records.
        /// </summary>
        private int activeCategory;
        /// <summary>
        /// Font substitution object handed to PageDesigner.LoadDrive and JoinTemplate when
        /// ShowAction builds fonts other than Type3.
        /// </summary>
        internal PdfFontSubstitution propStoreInstance;
        /// <summary>
        /// Stroke callback: S and s call it with the current path, the top state and false, only
        /// while content is visible.
        /// </summary>
        internal ConfigStack nextLock;
        /// <summary>
        /// Fill callback used by f, F and f*. The fill rule is passed as the third argument.
        /// </summary>
        internal DirectoryContext windowMap;
        /// <summary>
        /// Fill-and-stroke callback used by b, b*, B and B*.
        /// </summary>
        internal NetworkLayout rootCaption;
        /// <summary>
        /// Clip callback. It receives the pending clip path, the top state and its fill rule. The
        /// last argument is false for path clips and true for the text clip flushed at ET.
        /// </summary>
        internal TemplateManager reasonList;
        /// <summary>
        /// Called with the new top state right after q pushes it.
        /// </summary>
        internal PathTree childMessage;
        /// <summary>
        /// Called with the state that becomes the top after Q pops one.
        /// </summary>
        internal ConfigHelper versionInitialized;
        /// <summary>
        /// Receives the shading built for the sh operator, together with the top state.
        /// </summary>
        internal EmulatorLoader nextName;
        /// <summary>
        /// Called by ResolveContext after the soft-mask entry of an ExtGState has been handled.
        /// </summary>
        internal TemplateLoader nodeList;
        /// <summary>
        /// Called by ResolveContext only after a blend mode was parsed without an exception.
        /// </summary>
        internal ContextHelper logLength;
        /// <summary>
        /// Receives decoded images that are not image masks, from both Do and BI.
        /// </summary>
        internal TextFileList rootNames;
        /// <summary>
        /// Receives decoded images whose IsImageMask is true, from both Do and BI.
        /// </summary>
        internal TextFileList captionDisposed;
        /// <summary>
        /// Handles form XObjects. It gets the form stream, the top state, false and the ancestor
        /// set.
        /// </summary>
        internal ContextOptions previousLine;
        /// <summary>
        /// Handles tiling patterns (PatternType 1) from SCN and scn. The third argument is true for
        /// stroke and false for fill.
        /// </summary>
        internal WindowStack queryInstance;
        /// <summary>
        /// Pool of graphics-state objects released by Q. DisablePlugin takes from it before
        /// allocating a new one, so q/Q pairs reuse objects instead of creating them each time.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> nextLine;
        /// <summary>
        /// Called with the top state once ToggleOutline has collected the glyphs of one
        /// text-showing operator.
        /// </summary>
        internal VectorFactory nameHeader;

        private Dictionary<string, PdfColorSpace> propStoreEnabled;
        /// <summary>
        /// Per-instance font cache keyed by "F:" plus the resource name, filled by ShowAction.
        /// </summary>
        private Dictionary<string, object> nextOutput;

        /// <summary>
        /// Error list that every recorded PdfRenderingError is appended to, including in modes that
        /// throw right after recording.
        /// </summary>
        private List<PdfRenderingError> manager;
        /// <summary>
        /// Font cache keyed by the font dictionary's OriginalObjectNumber. The dictionary is passed
        /// into the constructor, so it can be shared with other parsers. ShowAction uses it only
        /// for non-zero numbers.
        /// </summary>
        private Dictionary<long, object> currentTimer;

        private bool idToken;
        /// <summary>
        /// Number passed to GraphicSoftMask.CopyImage and GraphicShading.UncheckNetwork. It comes
        /// from the last constructor argument.
        /// </summary>
        private int userDataToken;
        /// <summary>
        /// Only its nullness is read: when it is null, ClearCommand treats all optional content as
        /// visible.
        /// </summary>
        private PdfCosDictionary lastReason;
        /// <summary>
        /// Render target for optional content. When it is PdfLayerRenderTarget.View, BDC, BMC and
        /// EMC leave visibility untouched and everything draws.
        /// </summary>
        private PdfLayerRenderTarget captionMap;
        /// <summary>
        /// Visibility stack for marked-content sections. BDC and BMC each push one entry and EMC
        /// pops one.
        /// </summary>
        private Stack<bool> idAvailable;
        /// <summary>
        /// Current visibility, starting true. When it is false, painting, sh, Do, BI and
        /// text-showing branches draw nothing; painting and n still end the path.
        /// </summary>
        private bool managerHandle;
        /// <summary>
        /// A new GUID string for each instance.
        /// </summary>
        private string generatorHeader;

        /// <summary>
        /// Scratch buffer of 64 doubles filled by the font's DeleteEditor and ResolveAction.
        /// BuildConfig reads index 2 as a width in thousandths of the font size, and indices 3 and
        /// 4 as an origin offset in the same units.
        /// </summary>
        private double[] lockToken;
        /// <summary>
        /// Current path under construction. The same object is reused across paths rather than
        /// replaced.
        /// </summary>
        private ExtensibleGraphicPath userDataLength;
        /// <summary>
        /// Pending clip set by W or W*. It refers to the same object as userDataLength and is
        /// cleared once applied or by Q.
        /// </summary>
        private ExtensibleGraphicPath captionLength;
        /// <summary>
        /// Fill rule for the pending clip in captionLength.
        /// </summary>
        private PdfFillMode messageCount;
        /// <summary>
        /// Exposed as IncreaseMenuItem. The second constructor seeds it from the parent state's
        /// ClipDepth.
        /// </summary>
        private int childOutput;
        /// <summary>
        /// Counter of BT operators. Each BT increments it and stamps the value on the state's
        /// ViewFunction. The second constructor continues from the parent state's ViewFunction.
        /// </summary>
        private int pathID;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
        /// for BI.
        /// </summary>
        protected PdfImageDecoderContext childCaption;

        /// <summary>
        /// Error-handling mode, defaulting to IgnorePageContentErrors. Each error branch decides
        /// from it whether to record, throw, or both.
        /// </summary>
        private PdfRenderingErrorHandling lineCollection;

        /// <summary>
        /// Argument positions differ from the field names they fill. The int second argument goes
        /// to activeCategory, the render target to captionMap, the dictionary to lastReason, the
        /// bool to idToken and the last int to userDataToken. The byte array is passed to the base
        /// constructor.
        /// </summary>
        internal FileQueue(Dictionary<long, object> activeCategory, int nextLine, List<PdfRenderingError> manager, byte[] idToken, ExtensibleGraphicPath userDataToken, PdfLayerRenderTarget lastReason, PdfCosDictionary captionMap, bool idAvailable, int managerHandle)
            : base(null, idToken)
        {
            this.generatorHeader = Guid.NewGuid().ToString();

            // The existing top state is replaced by a new PdfRenderingGraphicsState, so later
            // casts of graphicsState.Peek() to that type succeed.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A supplied path object is reused after SplitTemplate is called on it; without one, a
            // new path is made.
            if (userDataToken == null)
            {
                this.userDataLength = new ExtensibleGraphicPath();
            }
            else
            {
                this.userDataLength = userDataToken;
                this.userDataLength.SplitTemplate();
            }

            this.propStoreEnabled = new Dictionary<string, PdfColorSpace>();
            this.nextOutput = new Dictionary<string, object>();
            this.currentTimer = activeCategory;

            this.lockToken = new double[64];

            this.childOutput = 0;
            this.pathID = 0;

            // Callers change this default through UnregisterLine.
            this.lineCollection = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.activeCategory = nextLine;
            this.manager = manager;
            this.captionMap = lastReason;
            this.lastReason = captionMap;
            this.idAvailable = new Stack<bool>();
            // Content starts visible. The idAvailable stack starts empty, which BMC and EMC read
            // as visible.
            this.managerHandle = true;
            this.idToken = idAvailable;
            this.nextLine = new Stack<PdfRenderingGraphicsState>();
            this.userDataToken = managerHandle;
        }

        /// <summary>
        /// The state argument seeds the top state and the ClipDepth and ViewFunction counters, and
        /// it is also passed to the base constructor with the byte array. The int third argument
        /// goes to activeCategory, the render target to captionMap, the dictionary to lastReason,
        /// and the last int to userDataToken.
        /// </summary>
        internal FileQueue(PdfRenderingGraphicsState activeCategory, Dictionary<long, object> nextLine, int manager, List<PdfRenderingError> idToken, byte[] userDataToken, ExtensibleGraphicPath lastReason, PdfLayerRenderTarget captionMap, PdfCosDictionary idAvailable, bool managerHandle, int generatorHeader)
            : base(null, activeCategory, userDataToken)
        {
            // The pool must exist before DisablePlugin runs below, since DisablePlugin reads its
            // Count.
            this.nextLine = new Stack<PdfRenderingGraphicsState>();
            this.generatorHeader = Guid.NewGuid().ToString();

            graphicsState.Pop();

            // The top becomes a new or pooled state filled by UpdateFromGraphicsState, rather than
            // the passed object itself.
            graphicsState.Push(DisablePlugin(activeCategory));

            if (lastReason == null)
            {
                this.userDataLength = new ExtensibleGraphicPath();
            }
            else
            {
                this.userDataLength = lastReason;
                this.userDataLength.SplitTemplate();
            }

            this.propStoreEnabled = new Dictionary<string, PdfColorSpace>();
            this.nextOutput = new Dictionary<string, object>();
            this.currentTimer = nextLine;

            this.lockToken = new double[64];

            // Continuing these counters makes BT numbering pick up after the parent's value. For
            // example, a parent ViewFunction of 3 makes the first BT here set 4.
            this.childOutput = activeCategory.ClipDepth;
            this.pathID = activeCategory.ViewFunction;

            this.lineCollection = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.activeCategory = manager;
            this.manager = idToken;
            this.captionMap = captionMap;
            this.lastReason = idAvailable;
            this.idAvailable = new Stack<bool>();
            this.managerHandle = true;
            this.idToken = managerHandle;
            this.userDataToken = generatorHeader;
        }

        /// <summary>
        /// Returns the state object to push for q. It pops a pooled object from nextLine if one
        /// exists, else allocates one, and then overwrites it from activeCategory via
        /// UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState DisablePlugin(PdfRenderingGraphicsState activeCategory)
        {
            PdfRenderingGraphicsState state;

            if (this.nextLine.Count == 0)
            {
                state = new PdfRenderingGraphicsState();
            }
            else
            {
                state = this.nextLine.Pop();
            }

            state.UpdateFromGraphicsState(activeCategory);

            return state;
        }

        /// <summary>
        /// Ends the current path. It applies any pending clip with the top state and its fill rule,
        /// clears the clip, then calls DeployAddin on the path. Every painting operator and n
        /// finish here whether or not content is visible, so a clip set by W is applied even inside
        /// hidden optional content.
        /// </summary>
        private void ToggleWindow()
        {
            if (this.captionLength != null)
            {
                this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);
                this.captionLength = null;
            }
            this.userDataLength.DeployAddin();
        }

        /// <summary>
        /// Numeric operands are read starting at index 1 of doubleOperands; for example, cm reads
        /// indices 1 to 6. Names, arrays and strings come from objectOperands. ancestors is passed
        /// through unchanged to the pattern and form callbacks.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Under ThrowException or ThrowExceptionForAnyErrors a bad operator throws before
            // anything is recorded. Otherwise the error is recorded. IgnorePageContentErrors and
            // IgnoreAllErrors then throw the same message, and the two Continue modes return and
            // skip the operator.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = string.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}", op, doubleOperands[0], objectOperands.Count);

                if (this.lineCollection == PdfRenderingErrorHandling.ThrowException || this.lineCollection == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.InvalidPageContentOperator, message);
                this.manager.Add(error);

                if (this.lineCollection == PdfRenderingErrorHandling.IgnorePageContentErrors || this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }
                else
                {
                    return;
                }
            }

            #region CheckOptionalContent

            // Marked-content visibility is tracked only for targets other than View. For BDC /OC
            // /Name, the named Properties resource decides visibility through ClearCommand. Any
            // other tag, a non-name second operand, fewer than two operands or a missing resource
            // leaves the section visible.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (this.captionMap != PdfLayerRenderTarget.View)
                {
                    bool visible = true;

                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;

                        if (tag != null)
                        {
                            if (tag.Value == "/OC")
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;

                                if (propertyName != null)
                                {
                                    PdfCosDictionary properties = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);

                                    if (properties != null)
                                    {
                                        visible = this.ClearCommand(properties, this.captionMap);
                                    }
                                }
                            }
                        }
                    }

                    // ANDing with the current visibility keeps nested content hidden inside a
                    // hidden section: an outer false with an inner true still gives false.
                    visible = visible & this.managerHandle;
                    this.idAvailable.Push(visible);

                    this.managerHandle = visible;
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (this.captionMap != PdfLayerRenderTarget.View)
                {
                    // BMC adds no rule of its own. It repeats the current top, or true if the
                    // stack is empty, so that its EMC pops a matching entry.
                    bool visible = this.idAvailable.Count > 0 ? this.idAvailable.Peek() : true;

                    this.idAvailable.Push(visible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (this.captionMap != PdfLayerRenderTarget.View)
                {
                    // An EMC on an empty stack pops nothing. Visibility is then restored from the
                    // new top. For example, after a hidden BDC and a BMC the stack holds false,
                    // false; the first EMC leaves false, and the second empties the stack so
                    // visibility returns to true.
                    if (this.idAvailable.Count > 0)
                    {
                        this.idAvailable.Pop();
                    }

                    this.managerHandle = this.idAvailable.Count > 0 ? this.idAvailable.Peek() : true;
                }
            }

            #endregion CheckOptionalContent

            // q pushes a copy of the top state, reusing a pooled object when one is available, and
            // reports the new top to childMessage.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
            {
                PdfGraphicsState current = this.graphicsState.Peek();

                this.graphicsState.Push(this.DisablePlugin((PdfRenderingGraphicsState)current));
                this.childMessage((PdfRenderingGraphicsState)this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // A clip still pending from W is dropped at Q rather than applied.
                this.captionLength = null;

                // The bottom state is never popped. A popped state goes into the pool for later q
                // operators, and the state below it is reported to versionInitialized.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState current = this.graphicsState.Peek();
                    
                    this.graphicsState.Pop();

                    this.nextLine.Push(current as PdfRenderingGraphicsState);

                    current = this.graphicsState.Peek();

                    versionInitialized((PdfRenderingGraphicsState)current);
                }
                else
                {
                    // An extra Q with one state left is handled here. Throw modes throw
                    // immediately. The other modes record TooManyGraphicsStateRestores, and
                    // IgnorePageContentErrors and IgnoreAllErrors then also throw.
                    if (this.lineCollection == PdfRenderingErrorHandling.ThrowException || this.lineCollection == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
                    }

                    PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
                    this.manager.Add(error);

                    if (this.lineCollection == PdfRenderingErrorHandling.IgnorePageContentErrors || this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // gs applies the named ExtGState resource to the top state in place.
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.ResolveContext(name, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.SearchTextFile(name);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;

                this.OpenBookmark(name);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // The number of components copied comes from the current stroke color space, read
                // from doubleOperands[1] onward. For example, a 3-component space copies indices 1
                // to 3.
                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                PdfGraphicsState state = this.graphicsState.Peek();

                // SCN is ignored when no stroke color space is set. With a Pattern space, the
                // first object operand names the pattern resource and is also kept as
                // StrokeColorSpaceID.
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            // PatternType 1 is a tiling pattern, handed to queryInstance with true
                            // for stroking. When its PaintType is 2, four numeric operands are
                            // first stored as the stroke color. PatternType 2 builds a
                            // GraphicPattern whose Shading comes from LoadSolution. Any other type
                            // changes only the ID.
                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);

                                    state.StrokeColor = color;
                                }

                                this.queryInstance(pattern, state as PdfRenderingGraphicsState, true, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = this.LoadSolution(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        // For non-pattern spaces, ColorComponentCount values are copied, as in SC.
                        double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);

                        state.StrokeColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                PdfGraphicsState state = this.graphicsState.Peek();

                // This mirrors SCN but works on the fill color, fill color space and FillPattern,
                // and passes false to queryInstance.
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
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);

                                    state.FillColor = color;
                                }

                                this.queryInstance(pattern, state as PdfRenderingGraphicsState, false, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = this.LoadSolution(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] color = new double[state.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);

                        state.FillColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // RG first switches the stroke space to DeviceRGB through the same call CS uses,
                // so the copy below takes three components from operands 1 to 3.
                this.SearchTextFile(PdfNames.DeviceRGB);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // rg does the same for the fill side, through the same call cs uses.
                this.OpenBookmark(PdfNames.DeviceRGB);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // K sets DeviceCMYK, so four components are copied.
                this.SearchTextFile(PdfNames.DeviceCMYK);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                // k sets DeviceCMYK on the fill side and copies four components.
                this.OpenBookmark(PdfNames.DeviceCMYK);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // G sets DeviceGray, so one component is copied.
                this.SearchTextFile(PdfNames.DeviceGray);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                // g sets DeviceGray on the fill side and copies one component.
                this.OpenBookmark(PdfNames.DeviceGray);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // cm builds a matrix from the six operands a b c d e f and multiplies it into the
                // top state's CTM in place.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // m starts a new subpath at (x, y) on the current path.
                this.userDataLength.BuildActivator(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                this.userDataLength.SelectFile(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // re appends a closed rectangle as a move, three lines and a close, then calls
                // SearchPlugin at the start corner. For example, re 10 20 30 40 visits (10,20),
                // (40,20), (40,60) and (10,60).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                this.userDataLength.BuildActivator(x, y);
                this.userDataLength.SelectFile(x + width, y);
                this.userDataLength.SelectFile(x + width, y + height);
                this.userDataLength.SelectFile(x, y + height);
                this.userDataLength.NavigateEditor();

                this.userDataLength.SearchPlugin(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // The curve operators pass their coordinate operands straight to the path: six for
                // c, four each for v and y.
                this.userDataLength.OrderDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                this.userDataLength.SelectEmulator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                this.userDataLength.OrderReference(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                this.userDataLength.NavigateEditor();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n ends the path without painting but still applies a pending clip.
                if (this.captionLength != null)
                {
                    this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                    this.captionLength = null;
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // The operand is truncated to int and cast directly to the enum; the same happens
                // for J below.
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                this.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // d takes the phase from the numeric operand and the dash lengths from the array
                // in objectOperands[0], converted to doubles by DirectoryDictionary.LoadDrive.
                PdfGraphicsState state = this.graphicsState.Peek();

                state.DashPhase = doubleOperands[1];
                state.DashPattern = DirectoryDictionary.LoadDrive(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Painting happens only when content is visible. The paint call comes before the
                // clip call, matching the PDF ordering in which W takes effect after the painting
                // operator that follows it.
                if (this.managerHandle)
                {
                    this.nextLock(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                // s closes the subpath before stroking; otherwise it behaves like S.
                if (this.managerHandle)
                {
                    this.userDataLength.NavigateEditor();

                    this.nextLock(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                // f and F both use the nonzero rule; f* in the next branch uses even-odd.
                if (this.managerHandle)
                {
                    this.windowMap(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonzeroRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.f_11)
            {
                if (this.managerHandle)
                {
                    this.windowMap(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // b and b* close the subpath, then fill and stroke through rootCaption. B and B*
                // below do the same without closing.
                if (this.managerHandle)
                {
                    this.userDataLength.NavigateEditor();

                    this.rootCaption(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonzeroRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.b11)
            {
                if (this.managerHandle)
                {
                    this.userDataLength.NavigateEditor();

                    this.rootCaption(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (this.managerHandle)
                {
                    this.rootCaption(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonzeroRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.B11)
            {
                if (this.managerHandle)
                {
                    this.rootCaption(this.userDataLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);

                    if (this.captionLength != null)
                    {
                        this.reasonList(this.captionLength, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.messageCount, false);

                        this.captionLength = null;
                    }
                }

                this.ToggleWindow();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // When PointsCount is 2 and the first path operator code is 0, the coordinates at
                // PointsStart are added again with SelectFile and the path is closed. The path
                // object itself then becomes the pending clip, applied by the next painting or n
                // operator.
                if (this.userDataLength.PointsCount == 2)
                {
                    if (this.userDataLength.Operators[this.userDataLength.OperatorsStart] == 0)
                    {
                        this.userDataLength.SelectFile(this.userDataLength.Points[this.userDataLength.PointsStart], this.userDataLength.Points[this.userDataLength.PointsStart + 1]);
                        this.userDataLength.NavigateEditor();
                    }
                }

                this.captionLength = this.userDataLength;
                this.messageCount = PdfFillMode.NonzeroRule;
            }
            else if (op == PdfContentStreamOperatorType.W11)
            {
                // Unlike W, the same PointsCount-2 case returns here and sets no clip at all.
                if (this.userDataLength.PointsCount == 2)
                {
                    if (this.userDataLength.Operators[this.userDataLength.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                this.captionLength = this.userDataLength;
                this.messageCount = PdfFillMode.EvenOddRule;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh paints the named shading directly when visible. Since there is no pattern
                // matrix, LoadSolution gives the shading a copy of the current CTM.
                if (this.managerHandle)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    GraphicShading shading = this.LoadSolution(this.graphicsState.Peek(), name);

                    this.nextName(shading, (PdfRenderingGraphicsState)this.graphicsState.Peek());
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden XObjects are skipped before the resource is looked up.
                if (!this.managerHandle)
                {
                    return;
                }

                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosObject resource = (this.context as PdfContentStreamContainer).GetXObjectResource(name);

                if (resource != null)
                {
                    PdfCosStream stream = resource as PdfCosStream;

                    if (stream == null)
                    {
                        // Policy for XObject errors: ThrowExceptionForAnyErrors throws without
                        // recording. The other listed modes record the error, and only
                        // IgnoreAllErrors then throws, so ThrowException only records here. A
                        // non-stream resource always ends the operator.
                        switch (this.lineCollection)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.InvalidObjectType, "XObject " + name.Value + " is not a stream object");
                                    this.manager.Add(error);

                                    if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                                }

                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("XObject " + name.Value + " is not a stream object");
                        }

                        return;
                    }

                    // Missing or empty stream data is recorded, but the branch does not return, so
                    // decoding below is still attempted.
                    if (stream.InternalStream == null || stream.InternalStream.Length == 0)
                    {
                        switch (this.lineCollection)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + name.Value);
                                    this.manager.Add(error);

                                    if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                                }

                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Missing data for XObject " + name.Value);
                        }
                    }

                    // An XObject without a name-valued Subtype is skipped without an error.
                    // Subtypes other than Image and Form fall through with no effect.
                    PdfCosName subtype = (stream[PdfNames.Subtype] as PdfCosName);

                    if (subtype == null)
                    {
                        return;
                    }

                    if (subtype.Value == "/Image")
                    {
                        // Image masks go to captionDisposed and other images to rootNames. A null
                        // result or a null ImageStream falls through to the decode error below.
                        var image = PdfImageDecoder.Decode(stream, true, true, false, this.childCaption);

                        if (image != null)
                        {
                            if (image.ImageStream != null)
                            {
                                if (image.IsImageMask)
                                {
                                    this.captionDisposed(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    return;
                                }
                                else
                                {
                                    this.rootNames(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                                    return;
                                }
                            }
                        }

                        switch (this.lineCollection)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.MissingImageData, "Data for XObject " + name.Value + " could not be decoded");
                                    this.manager.Add(error);

                                    if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                                }

                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Data for XObject " + name.Value + " could not be decoded");
                        }

                        return;
                    }
                    else if (subtype.Value == "/Form")
                    {
                        // The Parent entry is set on the form stream only for the previousLine
                        // call and removed right after it.
                        stream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                        this.previousLine(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                        stream[PdfNames.Parent] = null;
                        return;
                    }
                }
                else
                {
                    // The same recording policy applies when the name has no XObject resource.
                    switch (this.lineCollection)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.MissingObject, "XObject " + name.Value + " could not be found");
                                this.manager.Add(error);

                                if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }

                                break;
                            }

                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException("XObject " + name.Value + " could not be found");
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // HandleInlineImage is called before the visibility check, so hidden inline images
                // are still processed; only the drawing is skipped.
                PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.childCaption);
                if (!this.managerHandle)
                {
                    return;
                }

                if (image != null)
                {
                    if (image.ImageStream != null)
                    {
                        if (image.IsImageMask)
                        {
                            this.captionDisposed(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            return;
                        }
                        else
                        {
                            this.rootNames(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)this.graphicsState.Peek());
                            return;
                        }
                    }
                }

                // The same recording policy as for XObjects applies when the inline image yields
                // no drawable data.
                switch (this.lineCollection)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
                            this.manager.Add(error);

                            if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }

                            break;
                        }

                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException("Data for inline image could not be decoded");
                }
            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each BT gets a new number from pathID, stored in ViewFunction. Tm and Tlm are
                // reset to one shared new matrix object. UpdatePackage, the matrix glyph positions
                // are built on, gets a separate new matrix.
                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                this.pathID += 1;
                state.ViewFunction = this.pathID;
                state.Tm = new PdfMatrix();
                state.Tlm = state.Tm;
                state.UpdatePackage = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                // A text clip collected in ChangeMethod is applied at ET with the nonzero rule and
                // true as the last argument, then cleared.
                if (state.ChangeMethod != null)
                {
                    this.reasonList(state.ChangeMethod, state, PdfFillMode.NonzeroRule, true);
                    state.ChangeMethod = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                // Tm and Tlm share the operand matrix object. UpdatePackage gets its own copy
                // because glyph advances translate it.
                state.Tm = matrix;
                state.Tlm = matrix;
                state.UpdatePackage = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage: 100 gives 1.0 and 50 gives 0.5.
                this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                this.graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)
            {
                this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)
            {
                this.graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)
            {
                this.graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)
            {
                // Td moves the line matrix in place and restarts both Tm and UpdatePackage from
                // copies of it. Any glyph advance since the line start is dropped.
                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.UpdatePackage = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                // TD also sets the leading to minus ty. For example, TD 0 -14 gives a TextLeading
                // of 14, so a later T* moves down by 14.
                state.TextLeading = -doubleOperands[2];
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.UpdatePackage = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_star)
            {
                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                // T* moves to the next line by translating Tlm by (0, -TextLeading).
                state.Tlm.Translate(0, -state.TextLeading);
                state.Tm = new PdfMatrix(state.Tlm);
                state.UpdatePackage = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // If ShowAction returns null, IncreaseGroup becomes null and ToggleOutline then
                // places no glyphs until another Tf.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                state.IncreaseGroup = this.ShowAction(state, fontName);
                state.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.TJ || op == PdfContentStreamOperatorType.Tj)
            {
                // Hidden text is not shown. Because ToggleOutline is skipped, UpdatePackage is not
                // advanced for it either.
                if (this.managerHandle)
                {
                    this.ToggleOutline(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.quote)
            {
                // The single-quote operator moves to the next line as T* does, then shows the
                // string. When content is hidden, the whole branch is skipped, including the line
                // move.
                if (this.managerHandle)
                {
                    var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.UpdatePackage = new PdfMatrix(state.Tlm);

                    this.ToggleOutline(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.doubleQuote)
            {
                if (this.managerHandle)
                {
                    // The double-quote operator sets word spacing from operand 1 and character
                    // spacing from operand 2, then makes the same line move and show.
                    var state = (PdfRenderingGraphicsState)this.graphicsState.Peek();

                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.UpdatePackage = new PdfMatrix(state.Tlm);

                    this.ToggleOutline(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Only values outside the operator enum reach this branch; defined operators
                // without a branch above are ignored. Throw modes throw. The other modes record
                // InvalidPageContentToken, and IgnoreAllErrors and IgnorePageContentErrors then
                // also throw.
                string message = "Invalid token in page content stream";

                switch (this.lineCollection)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.InvalidPageContentToken, message);
                        this.manager.Add(error);

                        if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors || this.lineCollection == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is flushed at the end of parsing; a path or clip still pending is left on the
        /// fields.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Exposes childOutput, which the second constructor seeds from the parent state's
        /// ClipDepth.
        /// </summary>
        internal int IncreaseMenuItem
        {
            get { return this.childOutput; }
            set { this.childOutput = value; }
        }

        /// <summary>
        /// Exposes the BT counter pathID; each BT increments it before stamping ViewFunction.
        /// </summary>
        internal int AttachComponent
        {
            get { return this.pathID; }
            set { this.pathID = value; }
        }

        /// <summary>
        /// Decoder context used for Do images and inline images; a null value is passed through as
        /// it is.
        /// </summary>
        internal PdfImageDecoderContext TestTreeNode
        {
            get { return this.childCaption; }
            set { this.childCaption = value; }
        }

        /// <summary>
        /// Error-handling mode read by every error branch. Set it before parsing to replace the
        /// default IgnorePageContentErrors.
        /// </summary>
        internal PdfRenderingErrorHandling UnregisterLine
        {
            get { return this.lineCollection; }
            set { this.lineCollection = value; }
        }

        /// <summary>
        /// Applies an ExtGState resource to nextLine in place. Each numeric key falls back to the
        /// state's current value, so absent keys leave that value unchanged. An unknown resource
        /// name changes nothing and calls neither callback.
        /// </summary>
        private void ResolveContext(PdfCosName activeCategory, PdfGraphicsState nextLine)
        {
            PdfCosDictionary resource = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(activeCategory);
            if (resource != null)
            {
                #region setting gs
                nextLine.LineWidth = resource.GetKeyValueAsNumber(PdfNames.LW, nextLine.LineWidth);
                // LC and LJ are read as numbers with the current enum values as int defaults, then
                // cast back to the enums.
                nextLine.LineCap = (PdfLineCap)(int)resource.GetKeyValueAsNumber(PdfNames.LC, (int)nextLine.LineCap);
                nextLine.LineJoin = (PdfLineJoin)(int)resource.GetKeyValueAsNumber(PdfNames.LJ, (int)nextLine.LineJoin);
                nextLine.MiterLimit = resource.GetKeyValueAsNumber(PdfNames.ML, nextLine.MiterLimit);

                nextLine.FillAlpha = resource.GetKeyValueAsNumber(PdfNames.ca, nextLine.FillAlpha);
                nextLine.StrokeAlpha = resource.GetKeyValueAsNumber(PdfNames.CA, nextLine.StrokeAlpha);

                // An SMask given as a dictionary builds a new soft mask, the name /None clears it,
                // and any other value leaves the current soft mask in place.
                PdfCosDictionary cosSoftMask = resource[PdfNames.SMask] as PdfCosDictionary;

                if (cosSoftMask != null)
                {
                    (nextLine as PdfRenderingGraphicsState).DisconnectDomain = GraphicSoftMask.CopyImage(cosSoftMask, this.userDataToken);
                }
                else
                {
                    PdfCosName smask = resource[PdfNames.SMask] as PdfCosName;
                    if (smask != null)
                    {
                        if (smask.Value == "/None")
                        {
                            (nextLine as PdfRenderingGraphicsState).DisconnectDomain = null;
                        }
                    }
                }

                // nodeList is called whether or not SMask was present.
                this.nodeList(nextLine as PdfRenderingGraphicsState);

                // Any failure while reading or parsing the blend mode is swallowed. BlendMode then
                // keeps its value and logLength is not called.
                try
                {
                    // BM defaults to /Normal, and /Compatible is treated as /Normal. The leading
                    // slash is stripped and the rest parsed case-insensitively; for example,
                    // /Multiply gives Multiply.
                    string blendMode = resource.GetKeyValueAsString(PdfNames.BM, "/Normal");

                    if (blendMode == "/Compatible")
                    {
                        blendMode = "/Normal";
                    }

                    nextLine.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    this.logLength(nextLine as PdfRenderingGraphicsState);
                }
                catch
                {
                }
                #endregion setting gs
            }
        }

        /// <summary>
        /// Resolves a shading by resource name and builds it; an unknown name yields null.
        /// </summary>
        private GraphicShading LoadSolution(PdfGraphicsState activeCategory, PdfCosName nextLine)
        {
            PdfCosDictionary shadingResource = (this.context as PdfContentStreamContainer).GetShadingResource(nextLine);

            return this.LoadSolution(activeCategory, shadingResource);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary. A dictionary with a
        /// PatternType entry is treated as a pattern: its optional Matrix is read and its Shading
        /// entry becomes the dictionary to build. Returns null when the input, the Shading entry or
        /// the result of UncheckNetwork is null.
        /// </summary>
        private GraphicShading LoadSolution(PdfGraphicsState activeCategory, PdfCosDictionary nextLine)
        {
            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (nextLine != null)
            {
                if (nextLine[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = nextLine[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        double[] values = DirectoryDictionary.LoadDrive(matrixArray);
                        // The Matrix array supplies a b c d e f from indices 0 to 5.
                        matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }

                    nextLine = nextLine[PdfNames.Shading] as PdfCosDictionary;
                }

                if (nextLine != null)
                {
                    shading = GraphicShading.UncheckNetwork(nextLine, this.userDataToken);
                }
            }

            if (shading != null)
            {
                // A pattern matrix becomes both Matrix and CTM, as the same object. Otherwise
                // Matrix is a new PdfMatrix and CTM is a copy of the state's current CTM, so later
                // cm operators do not change this shading.
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(activeCategory.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Resolves the font named by Tf, sets the state's FontDictionary, and returns a font
        /// object from a cache or newly built. Lookup checks the per-parser cache by name first,
        /// then the shared cache by object number.
        /// </summary>
        private PathDesigner ShowAction(PdfGraphicsState activeCategory, PdfCosName nextLine)
        {
            PathDesigner font = null;
            // The cache key is the resource name prefixed with F:; for example, /F1 gives F:/F1.
            string cacheKey = "F:" + nextLine.Value;
            long objectNumber = 0;

            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(nextLine);

            // A missing font is reported according to lineCollection: ThrowExceptionForAnyErrors
            // throws before recording, and IgnoreAllErrors records then throws. Otherwise a Type1
            // Helvetica dictionary with WinAnsiEncoding is built in its place. Its object number
            // stays 0, so the font is cached only by name.
            if (fontDictionary == null)
            {
                string message = "Font " + nextLine.Value + " cannot be found";

                switch (this.lineCollection)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.activeCategory, PdfRenderingErrorType.MissingObject, message);
                        this.manager.Add(error);

                        if (this.lineCollection == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }

                        break;
                }

                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
            }
            else
            {
                // Only PdfCosDictionaryContainer dictionaries carry an object number. Others keep
                // 0 and never use the shared cache.
                PdfCosDictionaryContainer cosDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;

                if (cosDictionaryContainer != null)
                {
                    objectNumber = cosDictionaryContainer.OriginalObjectNumber;
                }
            }

            activeCategory.FontDictionary = fontDictionary;

            if (this.nextOutput.ContainsKey(cacheKey))
            {
                font = (PathDesigner)this.nextOutput[cacheKey];
            }
            else
            {
                if (objectNumber != 0)
                {
                    // A hit in the shared cache returns at once without adding the font to the
                    // per-name cache, so the next Tf with the same name checks the shared cache
                    // again.
                    if (this.currentTimer.ContainsKey(objectNumber))
                    {
                        font = (PathDesigner)this.currentTimer[objectNumber];
                        return font;
                    }
                }

                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // Type0 fonts go to LoadDrive and Type3 fonts to CopyImage. Every other subtype,
                // including unknown ones, goes to JoinTemplate. Without a Subtype, CharProcs
                // selects CopyImage, DescendantFonts selects LoadDrive, and anything else uses
                // JoinTemplate.
                if (subtype != null)
                {
                    if (subtype.Value == "/Type0")
                    {
                        font = PageDesigner.LoadDrive(fontDictionary, this.propStoreInstance);
                    }
                    else if (subtype.Value == "/Type1")
                    {
                        font = PageDesigner.JoinTemplate(fontDictionary, this.propStoreInstance);
                    }
                    else if (subtype.Value == "/MMType1")
                    {
                        font = PageDesigner.JoinTemplate(fontDictionary, this.propStoreInstance);
                    }
                    else if (subtype.Value == "/TrueType")
                    {
                        font = PageDesigner.JoinTemplate(fontDictionary, this.propStoreInstance);
                    }
                    else if (subtype.Value == "/Type3")
                    {
                        font = PageDesigner.CopyImage(fontDictionary);
                    }
                    else
                    {
                        font = PageDesigner.JoinTemplate(fontDictionary, this.propStoreInstance);
                    }
                }
                else if (charProcs != null)
                {
                    font = PageDesigner.CopyImage(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    font = PageDesigner.LoadDrive(fontDictionary, this.propStoreInstance);
                }
                else
                {
                    font = PageDesigner.JoinTemplate(fontDictionary, this.propStoreInstance);
                }

                // Null results are not cached, so a font that failed to build is tried again at
                // the next Tf with that name.
                if (font != null)
                {
                    this.nextOutput[cacheKey] = font;

                    if (objectNumber != 0)
                    {
                        this.currentTimer[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Shows the operand of one Tj, TJ, single-quote or double-quote operator. It collects
        /// positioned glyphs into a new SelectBookmark list on the top state, then hands the state
        /// to nameHeader. It returns with nothing collected, and without calling nameHeader, when
        /// no font is set.
        /// </summary>
        private void ToggleOutline(PdfCosObject activeCategory)
        {
            var state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (state.IncreaseGroup == null)
            {
                return;
            }

            state.SelectBookmark = new List<GlyphDisplayContext>();

            // TJ arrays mix strings and numbers. A number n moves the position by -n/1000 of the
            // font size; at size 12, -250 moves +3 and 120 moves -1.44. Other element types are
            // skipped.
            if (activeCategory.Type == PdfCosObjectType.Array)
            {
                var array = activeCategory as PdfCosArray;

                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        this.JoinDockingPane(state, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        this.QuoteProcess(state, -((PdfCosNumber)array[i]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (activeCategory.Type == PdfCosObjectType.String)
            {
                var text = activeCategory as PdfCosString;

                this.JoinDockingPane(state, text);
            }

            // nameHeader is called even when the operand was neither an array nor a string, with
            // an empty glyph list.
            this.nameHeader(state);

            userDataLength.SplitTemplate();
        }

        /// <summary>
        /// Walks the string's bytes. SortPackage.BatchBuildComponent reads one code at position and
        /// reports how many bytes it used, OrderPage maps the code, and each non-negative result is
        /// placed by BuildConfig.
        /// </summary>
        private void JoinDockingPane(PdfRenderingGraphicsState activeCategory, PdfCosString nextLine)
        {
            byte[] bytes = nextLine.BinaryValue;
            int position = 0;
            int code = 0;
            int length = 0;
            int glyph = -1;

            while (position < bytes.Length)
            {
                code = activeCategory.IncreaseGroup.SortPackage.BatchBuildComponent(bytes, position, out length);
                glyph = activeCategory.IncreaseGroup.SortPackage.OrderPage(code);

                if (glyph >= 0)
                {
                    this.BuildConfig(activeCategory, glyph);
                }

                // Word spacing is added only for the single-byte code 32, after that character's
                // own advance. A multi-byte code equal to 32 gets none.
                if (code == 32 && length == 1)
                {
                    this.QuoteProcess(activeCategory, activeCategory.WordSpacing);
                }

                position += length;
            }
        }

        /// <summary>
        /// Moves the glyph position by an offset in text space. When ConnectAspect is true the move
        /// is along x, scaled by HorizontalScaling; otherwise it is along y, unscaled. For example,
        /// an offset of 3 with scaling 0.5 moves x by 1.5.
        /// </summary>
        private void QuoteProcess(PdfRenderingGraphicsState activeCategory, double nextLine)
        {
            if (activeCategory.IncreaseGroup.ConnectAspect)
            {
                activeCategory.UpdatePackage.Translate(nextLine * activeCategory.HorizontalScaling, 0);
            }
            else
            {
                activeCategory.UpdatePackage.Translate(0, nextLine);
            }
        }

        /// <summary>
        /// Places one glyph. It builds the glyph's matrix from UpdatePackage and the font size,
        /// records the position in SelectBookmark, attaches a vector outline when one applies, and
        /// advances UpdatePackage by the glyph width.
        /// </summary>
        private void BuildConfig(PdfRenderingGraphicsState activeCategory, int nextLine)
        {
            // This is the font matrix for the current size, scaling and rise. For example, size
            // 12, scaling 0.5 and rise 2 give [6 0 0 12 0 2].
            PdfMatrix fontMatrix = new PdfMatrix(activeCategory.FontSize * activeCategory.HorizontalScaling, 0, 0, activeCategory.FontSize, 0, activeCategory.TextRise);

            double width = 0;
            int glyphIndex = activeCategory.IncreaseGroup.BatchBuildDevice(nextLine);

            PdfMatrix savedMatrix = null;

            // When ConnectAspect is false, UpdatePackage is saved, then shifted back by the origin
            // offset from lockToken[3] and [4], in thousandths of the font size. For example,
            // origin (500, 880) at size 10 shifts by (-5, -8.8). The saved copy is restored after
            // the glyph.
            if (!activeCategory.IncreaseGroup.ConnectAspect)
            {
                savedMatrix = new PdfMatrix(activeCategory.UpdatePackage);
                activeCategory.IncreaseGroup.DeleteEditor(nextLine, this.lockToken);

                double originX = this.lockToken[3] * 0.001;
                double originY = this.lockToken[4] * 0.001;

                double offsetX = originX * activeCategory.FontSize;
                double offsetY = originY * activeCategory.FontSize;

                activeCategory.UpdatePackage.Translate(-offsetX, -offsetY);
            }

            PdfMatrix glyphMatrix = new PdfMatrix(activeCategory.UpdatePackage);

            glyphMatrix.Multiply(fontMatrix);

            // The first glyph of each show operator sets RegisterDrive to its matrix with the
            // translation zeroed, keeping only the linear part.
            if (activeCategory.SelectBookmark.Count == 0)
            {
                activeCategory.RegisterDrive = new PdfMatrix(glyphMatrix);
                activeCategory.RegisterDrive.TX = 0;
                activeCategory.RegisterDrive.TY = 0;
            }

            GlyphDisplayContext glyph = new GlyphDisplayContext();

            glyph.GlyphIndex = glyphIndex;
            glyph.X = glyphMatrix.TX;
            glyph.Y = glyphMatrix.TY;

            activeCategory.SelectBookmark.Add(glyph);

            // ResolveAction refills lockToken, and index 2 is then read as the glyph width.
            activeCategory.IncreaseGroup.ResolveAction(nextLine, this.lockToken);

            width = this.lockToken[2];

            // Vector outlines are built unless the font's ViewDatabase equals
            // PaneScope.userDataToken. Value 32 with glyph index 0 in a WinAnsiEncoding font gets
            // no outline.
            if (activeCategory.IncreaseGroup.ChangeView.JoinToolbox.ViewDatabase != PaneScope.userDataToken)
            {
                if (!(nextLine == 32 && glyphIndex == 0 && activeCategory.IncreaseGroup.SortPackage.NavigateEditor == "/WinAnsiEncoding"))
                {
                    // For a /Symbol base font, the width given to ReplaceDomain is 0. The advance
                    // below still reads lockToken[2], so spacing is unaffected.
                    if (activeCategory.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
                    {
                        width = 0;
                    }

                    // The parser's current path object is passed into ReplaceDomain after
                    // SplitTemplate is called on it.
                    this.userDataLength.SplitTemplate();

                    GlyphDefinition definition = activeCategory.IncreaseGroup.ChangeView.JoinToolbox.ReplaceDomain(glyphIndex, activeCategory.IncreaseGroup, width, this.userDataLength);
                    glyph.VectorGlyph = definition;
                }
            }

            // The advance is (width/1000 × size + CharacterSpacing) × HorizontalScaling. For
            // example, width 500, size 12, character spacing 0.5 and scaling 1 give 6.5.
            if (activeCategory.IncreaseGroup.ConnectAspect)
            {
                double advance = (this.lockToken[2] * 0.001 * activeCategory.FontSize + activeCategory.CharacterSpacing) * activeCategory.HorizontalScaling;
                activeCategory.UpdatePackage.Translate(advance, 0);
            }
            else
            {
                // In the other case DeleteEditor refills lockToken and the saved matrix is
                // restored, undoing the origin shift. The position then moves along y by
                // width/1000 × size + CharacterSpacing, unscaled.
                activeCategory.IncreaseGroup.DeleteEditor(nextLine, this.lockToken);

                double advance = this.lockToken[2] * 0.001 * activeCategory.FontSize + activeCategory.CharacterSpacing;

                activeCategory.UpdatePackage = savedMatrix;
                activeCategory.UpdatePackage.Translate(0, advance);
            }
        }

        /// <summary>
        /// Decides whether an optional-content properties dictionary is visible for target
        /// nextLine. When lastReason is null, or when Type is neither /OCG nor /OCMD, the answer is
        /// true.
        /// </summary>
        internal bool ClearCommand(PdfCosDictionary activeCategory, PdfLayerRenderTarget nextLine)
        {
            bool visible = true;

            if (this.lastReason != null)
            {
                string type = activeCategory.GetKeyValueAsString(PdfNames.Type, "");

                if (type == "/OCG")
                {
                    visible = this.ExtractDeployment(activeCategory, nextLine);
                }
                else if (type == "/OCMD")
                {
                    // OCGs may be an array or a single dictionary; a single dictionary is wrapped
                    // in a one-element array. An /OCMD with neither form stays visible.
                    PdfCosArray groups = activeCategory[PdfNames.OCGs] as PdfCosArray;

                    if (groups == null)
                    {
                        PdfCosDictionary group = activeCategory[PdfNames.OCGs] as PdfCosDictionary;

                        if (group != null)
                        {
                            groups = new PdfCosArray();
                            groups.Add(group);
                        }
                    }

                    if (groups != null)
                    {
                        bool[] states = new bool[groups.Length];

                        for (int i = 0; i < groups.Length; i++)
                        {
                            states[i] = this.ExtractDeployment(groups[i] as PdfCosDictionary, nextLine);
                        }

                        // The policy defaults to /AnyOn. For group states true, false: AllOn gives
                        // false, AnyOn true, AllOff false and AnyOff true. An unrecognised policy
                        // leaves true. An empty array gives true for AllOn, false for AnyOn, true
                        // for AllOff and false for AnyOff.
                        string policy = activeCategory.GetKeyValueAsString(PdfNames.P, "/AnyOn");

                        if (policy == "/AllOn")
                        {
                            visible = true;

                            for (int i = 0; i < states.Length; i++)
                            {
                                visible &= states[i];
                            }
                        }
                        else if (policy == "/AnyOn")
                        {
                            visible = false;

                            for (int i = 0; i < states.Length; i++)
                            {
                                visible |= states[i];
                            }
                        }
                        else if (policy == "/AllOff")
                        {
                            visible = false;

                            for (int i = 0; i < states.Length; i++)
                            {
                                visible |= states[i];
                            }

                            visible = !visible;
                        }
                        else if (policy == "/AnyOff")
                        {
                            visible = true;

                            for (int i = 0; i < states.Length; i++)
                            {
                                visible &= states[i];
                            }

                            visible = !visible;
                        }
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// Computes the visibility of one group for the target, and View always gives true.
        /// Otherwise the group's own ViewState (from PdfCustomNames) sets the starting value: /ON
        /// means visible and anything else hidden. Usage entries then override in order: first the
        /// View ViewState, then, for Print or Export targets, that usage's state. Only /ON and /OFF
        /// override; other values keep the current result.
        /// </summary>
        private bool ExtractDeployment(PdfCosDictionary activeCategory, PdfLayerRenderTarget nextLine)
        {
            if (nextLine == PdfLayerRenderTarget.View)
            {
                return true;
            }

            bool visible = activeCategory.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";

            PdfCosDictionary usage = activeCategory[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary viewUsage = usage[PdfNames.View] as PdfCosDictionary;

                if (viewUsage != null)
                {
                    string viewState = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewState == "/ON")
                    {
                        visible = true;
                    }
                    else if (viewState == "/OFF")
                    {
                        visible = false;
                    }
                }

                // Later checks win. A Usage View ViewState of /ON with a Print PrintState of /OFF
                // gives false when the target is Print, but true for Export.
                switch (nextLine)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary printUsage = usage[PdfNames.Print] as PdfCosDictionary;

                            if (printUsage != null)
                            {
                                string printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (printState == "/ON")
                                {
                                    visible = true;
                                }
                                else if (printState == "/OFF")
                                {
                                    visible = false;
                                }
                            }

                            break;
                        }

                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary exportUsage = usage[PdfNames.Export] as PdfCosDictionary;

                            if (exportUsage != null)
                            {
                                string exportState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (exportState == "/ON")
                                {
                                    visible = true;
                                }
                                else if (exportState == "/OFF")
                                {
                                    visible = false;
                                }
                            }

                            break;
                        }
                }
            }

            return visible;
        }
    }
}
