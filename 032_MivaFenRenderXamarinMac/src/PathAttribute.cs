/*
 * Interprets a page content stream one operator at a time. It keeps a stack of rendering graphics
 * states, builds the current path as a linked chain of GraphicPathItem objects, and hands strokes,
 * fills, clips, images, shadings, forms and glyph runs to the internal delegate fields, which
 * HandleOperator calls directly; the owner must set them before parsing starts. A stack of
 * visibility flags follows optional-content marked sections, and hidden content skips painting
 * while its state changes still apply. Problems are added to the caller's error list or thrown,
 * depending on the error policy. Fonts are cached per parser by resource name and across parsers
 * by object number in a dictionary the caller supplies.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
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

    internal partial class PathAttribute : PdfContentParser
    {
        #region Fields
        /// <summary>
        /// Page index stamped on every PdfRenderingError this parser creates.
        /// </summary>
        int captionAvailable;
        /// <summary>
        /// Pool of graphics states popped by Q. AcquireGraphicsState reuses them before allocating
        /// new ones, so a run of q/Q pairs reuses the same objects.
        /// </summary>
        Stack<PdfRenderingGraphicsState> handlerInitialized;
        string idCache = Guid.NewGuid().ToString();
        /// <summary>
        /// Error list owned by the caller. Recorded problems are appended here rather than
        /// replacing anything, so one list can collect errors from several parsers.
        /// </summary>
        List<PdfRenderingError> activeKeywords;
        Dictionary<string, PdfColorSpace> reasonID;
        /// <summary>
        /// Font cache local to this parser, keyed by a fixed prefix plus the font resource name.
        /// </summary>
        Dictionary<string, object> userDataInstance;
        /// <summary>
        /// Font cache keyed by PDF object number. It is passed in by the caller, so fonts resolved
        /// here are visible to other parsers given the same dictionary.
        /// </summary>
        Dictionary<long, object> containerID;
        /// <summary>
        /// The createNewPaths flag. When true, ResetPath allocates a fresh path for every new path
        /// instead of rewinding the shared one.
        /// </summary>
        bool previousNames;
        /// <summary>
        /// Render flags, passed unchanged to the soft-mask and shading builders.
        /// </summary>
        int currentLock;
        /// <summary>
        /// Optional content properties. When null, SaveProcess treats every group as visible.
        /// </summary>
        PdfCosDictionary pathLength;
        /// <summary>
        /// Layer target. When it is None, the marked-content branches do nothing, so linePosition
        /// keeps its initial true value for the whole stream.
        /// </summary>
        PdfLayerRenderTarget childContainer;
        /// <summary>
        /// One visibility flag per open marked-content section. Each flag is already combined with
        /// the sections enclosing it.
        /// </summary>
        Stack<bool> managerCount;
        /// <summary>
        /// Visibility of the current position in the stream. Painting operators, Do, BI and glyph
        /// delivery check it; state-changing operators ignore it.
        /// </summary>
        bool linePosition;
        /// <summary>
        /// Clip depth counter, exposed through TestControl and seeded from the initial state's
        /// ClipDepth in the second constructor.
        /// </summary>
        int lastCategory;
        /// <summary>
        /// Counter incremented at every BT. Its value is written into the text state's
        /// CleanPartition, and ToggleRegistry exposes it.
        /// </summary>
        int activeUrl;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder for Do images and to HandleInlineImage for BI.
        /// </summary>
        protected PdfImageDecoderContext timerMap;
        /// <summary>
        /// Error policy, read by every error branch. Both constructors set it to
        /// IgnorePageContentErrors.
        /// </summary>
        PdfRenderingErrorHandling namesCount;
        /// <summary>
        /// Font substitution object handed to the ServerDictionary font builders in LoadFont.
        /// </summary>
        internal PdfFontSubstitution addressList;
        /// <summary>
        /// The delegate fields from here to cancelInitialized are invoked by HandleOperator and
        /// ShowText. lastQuery strokes, uriCount fills, nextValues fills and strokes, rootAddress
        /// applies a clip, nextLog paints a shading, uriHandle and colorMap draw images and masks,
        /// currentUrl runs a form, and cancelInitialized receives glyph runs.
        /// </summary>
        internal MenuHelper lastQuery;
        internal NetworkAttribute uriCount;
        internal NetworkProvider nextValues;
        internal PathLayout rootAddress;
        /// <summary>
        /// managerToken is called after q pushes a state, versionEnabled after Q restores one,
        /// activeHandler after gs applies line, alpha and soft-mask settings, and rootOutput after
        /// a blend mode is parsed.
        /// </summary>
        internal ConfigEditor managerToken;
        internal SolutionOptions versionEnabled;
        internal DialogStack nextLog;
        internal ConnectionFactory activeHandler;
        internal ProjectSerializer rootOutput;
        internal AspectEditor uriHandle;
        internal AspectEditor colorMap;
        /// <summary>
        /// versionInitialized receives tiling patterns together with a flag: true for stroke (SCN),
        /// false for fill (scn).
        /// </summary>
        internal EmulatorDesigner currentUrl;
        internal AssemblyManager versionInitialized;
        internal AspectSettings cancelInitialized;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font's AttachFile and FormatComponent fill.
        /// ShowGlyph reads index 2 as the advance and indexes 3 and 4 as the vertical origin, all
        /// in thousandths of the font size.
        /// </summary>
        double[] firstCaption;
        /// <summary>
        /// The path being built. Every path-construction operator appends to it, and each painting
        /// operator or n passes it on and then rewinds it through ResetPath.
        /// </summary>
        GraphicPath colorEnabled;
        /// <summary>
        /// Start item reused by ResetPath when createNewPaths is false. It is a move command
        /// holding one coordinate pair.
        /// </summary>
        GraphicPathItem pathCollection;
        /// <summary>
        /// Clip path set by W or W*. It is applied through rootAddress by the next painting
        /// operator or n, and cleared by Q and ResetPath.
        /// </summary>
        GraphicPath nodeAvailable;
        /// <summary>
        /// Fill rule to use when nodeAvailable is applied as a clip.
        /// </summary>
        PdfFillMode dataList;
        #endregion


        #region Constructors
        /// <summary>
        /// Starts parsing with a fresh default graphics state, clip depth 0 and text counter 0.
        /// </summary>
        internal PathAttribute(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderFlags)
            : base(null, content)
        {
            // The handlers cast the top of the stack to PdfRenderingGraphicsState, so the base
            // parser's initial entry is swapped for one of that type.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A path always begins with a move item. The m and re handlers overwrite its point
            // instead of adding a second move.
            this.pathCollection = new GraphicPathItem();
            this.pathCollection.ItemCommand = 1;
            this.pathCollection.Points = new double[2];

            this.colorEnabled = new GraphicPath(this.pathCollection);

            // 2 * 32 = 64 slots, enough for every index ShowGlyph reads.
            this.firstCaption = new double[2 * 32];

            this.lastCategory = 0;
            this.activeUrl = 0;
            this.namesCount = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.reasonID = new Dictionary<string, PdfColorSpace>();
            this.userDataInstance = new Dictionary<string, object>();
            this.containerID = fontCache;
            this.captionAvailable = pageIndex;
            this.activeKeywords = errors;
            this.childContainer = layerTarget;
            this.pathLength = optionalContentProperties;
            this.managerCount = new Stack<bool>();
            this.linePosition = true;
            this.previousNames = createNewPaths;
            this.handlerInitialized = new Stack<PdfRenderingGraphicsState>();
            this.currentLock = renderFlags;
        }

        /// <summary>
        /// Continues from an existing state, for example a nested content stream. It copies the
        /// state and carries over its clip depth and text counter.
        /// </summary>
        internal PathAttribute(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderFlags)
            : base(null, initialState, content)
        {
            // The pool must exist before the next two lines, because AcquireGraphicsState reads
            // handlerInitialized.Count. The first constructor can create it last because it never
            // calls AcquireGraphicsState.
            this.handlerInitialized = new Stack<PdfRenderingGraphicsState>();
            this.graphicsState.Pop();
            // Pushes a pooled or new state updated from initialState, rather than initialState
            // itself, so operators in this stream change the copy.
            this.graphicsState.Push(this.AcquireGraphicsState(initialState));

            this.pathCollection = new GraphicPathItem();
            this.pathCollection.ItemCommand = 1;
            this.pathCollection.Points = new double[2];

            this.colorEnabled = new GraphicPath(this.pathCollection);

            this.firstCaption = new double[2 * 32];

            // Seeding both counters from the initial state makes clip depth and BT numbering
            // continue where the outer stream left off. Example: with CleanPartition 4, the first
            // BT here writes 5.
            this.lastCategory = initialState.ClipDepth;
            this.activeUrl = initialState.CleanPartition;
            this.namesCount = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.reasonID = new Dictionary<string, PdfColorSpace>();
            this.userDataInstance = new Dictionary<string, object>();
            this.containerID = fontCache;
            this.captionAvailable = pageIndex;
            this.activeKeywords = errors;
            this.childContainer = layerTarget;
            this.pathLength = optionalContentProperties;
            this.managerCount = new Stack<bool>();
            this.linePosition = true;
            this.previousNames = createNewPaths;
            this.currentLock = renderFlags;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Clip depth counter. Set it before parsing to start at another depth.
        /// </summary>
        internal int TestControl
        {
            get
            {
                return this.lastCategory;
            }
            set
            {
                this.lastCategory = value;
            }
        }

        /// <summary>
        /// BT counter. After parsing it holds the number of the last BT processed, which a caller
        /// can pass on to a following stream.
        /// </summary>
        internal int ToggleRegistry
        {
            get
            {
                return this.activeUrl;
            }
            set
            {
                this.activeUrl = value;
            }
        }

        internal PdfImageDecoderContext AttachControl
        {
            get
            {
                return this.timerMap;
            }
            set
            {
                this.timerMap = value;
            }
        }

        /// <summary>
        /// Error policy consulted by every error branch. It can be changed before parsing to throw
        /// instead of record.
        /// </summary>
        internal PdfRenderingErrorHandling UpdateIcon
        {
            get
            {
                return this.namesCount;
            }
            set
            {
                this.namesCount = value;
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Takes a state from the pool, or creates one when the pool is empty, and updates it from
        /// source. Example: after q, Q, q the second q gets back the object the Q pooled, so no
        /// allocation occurs.
        /// </summary>
        PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState state;
            if (this.handlerInitialized.Count == 0)
            {
                state = new PdfRenderingGraphicsState();
            }
            else
            {
                state = this.handlerInitialized.Pop();
            }

            state.UpdateFromGraphicsState(source);
            return state;
        }

        /// <summary>
        /// Starts a new empty path after painting or n, and drops any pending clip. When
        /// createNewPaths is set, each path gets its own start item, so a path already handed to a
        /// callback is not changed later.
        /// </summary>
        void ResetPath()
        {
            // A pending clip belongs to the path being discarded, so it is dropped whether or not
            // it was applied.
            this.nodeAvailable = null;
            if (this.previousNames == true)
            {
                // A fresh start item and GraphicPath. A path already passed to a delegate keeps
                // its items untouched by later operators.
                GraphicPathItem startItem = new GraphicPathItem();
                startItem.ItemCommand = 1;
                startItem.Points = new double[2];

                this.colorEnabled = new GraphicPath(startItem);
                return;
            }

            // Rewinds the shared path to the lone start item. Clearing Next detaches every earlier
            // item, and the counts of 2 points and 1 operator match that single move item.
            this.colorEnabled.Start = this.pathCollection;
            this.colorEnabled.CheckNetwork = this.pathCollection;
            this.pathCollection.Next = null;
            this.colorEnabled.PointCount = 2;
            this.colorEnabled.OperatorCount = 1;
            this.colorEnabled.ConnectFile();
        }

        /// <summary>
        /// Dispatches one operator. Numeric operands are read from index 1 upward in every branch
        /// below, while object operands start at index 0. Painting branches check linePosition;
        /// state-changing branches apply even in hidden content.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (this.IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                // The message includes the operator, the first double operand value and the number
                // of object operands.
                string message = string.Format(ProcessFactory.SortVector(2065), op, doubleOperands[0], objectOperands.Count);

                // Under the two Throw policies nothing is recorded; the exception is raised at
                // once.
                if (this.namesCount == PdfRenderingErrorHandling.ThrowException || this.namesCount == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                // The other policies record the problem on the page's error list first.
                PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.InvalidPageContentOperator, message);
                this.activeKeywords.Add(error);

                // Under IgnoreAllErrors and IgnorePageContentErrors the recorded error is also
                // thrown. Only the two Continue policies return here, skipping just this operator.
                if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors || this.namesCount == PdfRenderingErrorHandling.IgnorePageContentErrors)
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }

                return;
            }

            // The marked-content branches only track visibility. They do not end the if-chain's
            // job, and the q/Q and other checks below still run for these operators.
            if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
            {
                if (this.childContainer != PdfLayerRenderTarget.None)
                {
                    bool visible = true;

                    // Visibility is evaluated only when there are at least two object operands,
                    // the first is a name equal to a fixed tag, and the second names a property
                    // resource. Any other marked section is treated as visible before combining.
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if (tag != null && tag.Value == ProcessFactory.SortVector(2275))
                        {
                            PdfCosName propertyName = objectOperands[1] as PdfCosName;
                            if (propertyName != null)
                            {
                                // A missing property resource leaves visible true.
                                PdfCosDictionary properties = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                if (properties != null)
                                {
                                    visible = this.SaveProcess(properties, this.childContainer);
                                }
                            }
                        }
                    }

                    // ANDing with the enclosing visibility keeps nested content hidden when an
                    // outer section is hidden. Example: outer section off (false) and inner
                    // section on (true) gives false.
                    this.linePosition = (visible & this.linePosition);
                    // The combined flag is pushed so EMC can restore the enclosing value.
                    this.managerCount.Push(this.linePosition);
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (this.childContainer != PdfLayerRenderTarget.None)
                {
                    // A plain marked section changes nothing itself; it repeats the enclosing flag
                    // so the matching EMC pops a balanced entry.
                    bool visible = (this.managerCount.Count > 0) ? this.managerCount.Peek() : true;
                    this.managerCount.Push(visible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.childContainer != PdfLayerRenderTarget.None)
                {
                    // An unbalanced EMC with an empty stack is ignored instead of throwing.
                    if (this.managerCount.Count > 0)
                    {
                        this.managerCount.Pop();
                    }

                    // After EMC the visibility becomes the flag stored for the enclosing section.
                    // That flag is already ANDed with the sections around it.
                    this.linePosition = (this.managerCount.Count > 0) ? this.managerCount.Peek() : true;
                }
            }

            // Both q operator types push a copy of the current state, so later changes can be
            // undone by Q.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                this.graphicsState.Push(this.AcquireGraphicsState(state as PdfRenderingGraphicsState));

                // The delegate receives the new top state after the push.
                this.managerToken((this.graphicsState.Peek() as PdfRenderingGraphicsState));
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // A pending clip is not carried across a restore.
                this.nodeAvailable = null;

                // The bottom state is never popped. The popped state goes to the pool and the
                // delegate is told which state is now current.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    this.graphicsState.Pop();
                    this.handlerInitialized.Push(state as PdfRenderingGraphicsState);
                    state = this.graphicsState.Peek();

                    this.versionEnabled(state as PdfRenderingGraphicsState);
                }
                else
                {
                    // Restoring past the bottom state is an error. It is thrown, recorded, or
                    // recorded and thrown according to the same policy rules as invalid operators.
                    if (this.namesCount == PdfRenderingErrorHandling.ThrowException || this.namesCount == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(ProcessFactory.SortVector(2282));
                    }

                    PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.TooManyGraphicsStateRestores, ProcessFactory.SortVector(2282));
                    this.activeKeywords.Add(error);

                    if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors || this.namesCount == PdfRenderingErrorHandling.IgnorePageContentErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Applies the named ExtGState resource to the current state; see ApplyExtGState.
                PdfCosName name = objectOperands[0] as PdfCosName;
                this.ApplyExtGState(name, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // Sets the stroke color space by name. RG, K and G call the same LoadPlugin, while
                // the fill-side operators call DisposeGroup.
                PdfCosName name = objectOperands[0] as PdfCosName;
                this.LoadPlugin(name);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                this.DisposeGroup(name);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // The component count comes from the current stroke color space, and operands are
                // copied from index 1. Example: with DeviceRGB, operands 1 to 3 become the color.
                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                PdfGraphicsState state = this.graphicsState.Peek();

                // With no stroke color space set, SCN changes nothing.
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        // For a pattern space, object operand 0 is the pattern name. It is stored
                        // as the color space ID before the resource is looked up.
                        state.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            // PatternType defaults to 0 when missing. That matches neither branch
                            // below, so only the ID is updated.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) //Tiling pattern
                            {
                                // PaintType defaults to 1. For PaintType 2, exactly four operand
                                // values starting at index 1 are copied as the stroke color before
                                // the pattern is handed on.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    state.StrokeColor = color;
                                }

                                // The tiling pattern goes to versionInitialized with true, marking
                                // it as the stroke pattern.
                                this.versionInitialized(pattern, state as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2) //Shading pattern
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = this.CreateShading(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        // For a non-pattern space, the color length again follows the space's
                        // component count.
                        double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                        state.StrokeColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState state = this.graphicsState.Peek();

                // Fill-side twin of SC, sized by the fill color space.
                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Fill-side twin of SCN. It writes FillColorSpaceID, FillColor and FillPattern and
                // passes false to versionInitialized.
                PdfGraphicsState state = this.graphicsState.Peek();

                if (state.FillColorSpace != null)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) //Tiling pattern
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    state.FillColor = color;
                                }

                                this.versionInitialized(pattern, state as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2) //Shading pattern
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = this.CreateShading(state, pattern);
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
                // The color space is switched first, so the component count read next is that of
                // DeviceRGB (3) rather than the previous space's.
                this.LoadPlugin(PdfNames.DeviceRGB);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Fill-side variant: DisposeGroup sets DeviceRGB as the fill space before the
                // color is sized.
                this.DisposeGroup(PdfNames.DeviceRGB);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // DeviceCMYK is set first, so four operands are copied.
                this.LoadPlugin(PdfNames.DeviceCMYK);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                this.DisposeGroup(PdfNames.DeviceCMYK);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // DeviceGray is set first, so one operand is copied.
                this.LoadPlugin(PdfNames.DeviceGray);

                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                this.DisposeGroup(PdfNames.DeviceGray);
                PdfGraphicsState state = this.graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // Operands 1 to 6 form the matrix, which is multiplied into the current CTM in
                // place. A following Q restores the earlier CTM only because q pushed a separate
                // state.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m) //Moveto
            {
                // CheckNetwork is the last item, and ResetPath points it at the start item. When
                // that item is already a move, its point is replaced, so consecutive moves
                // collapse. Example: "10 10 m 20 20 m" leaves one move to (20, 20).
                if (colorEnabled.CheckNetwork.ItemCommand == 1)
                {
                    colorEnabled.CheckNetwork.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                }
                else
                {
                    GraphicPathItem pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 1;
                    pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    colorEnabled.ConnectPage(pathItem);
                }
            }
            else if (op == PdfContentStreamOperatorType.l) //Lineto
            {
                // Command 2 holds one end point.
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 2;
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.re) //Append retangle
            {
                // Operands 1 to 4 are x, y, width and height.
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                GraphicPathItem pathItem = null;

                // Same collapsing rule as m: a trailing move is reused as the rectangle's first
                // corner.
                if (colorEnabled.CheckNetwork.ItemCommand == 1)
                {
                    colorEnabled.CheckNetwork.Points = new double[] { x, y };
                }
                else
                {
                    pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 1;
                    pathItem.Points = new double[] { x, y };
                    colorEnabled.ConnectPage(pathItem);
                }

                // Example: "10 20 30 40 re" yields move (10,20), lines to (40,20), (40,60) and
                // (10,60), a close, then a move back to (10,20).
                pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 2;
                pathItem.Points = new double[] { x + w, y };
                colorEnabled.ConnectPage(pathItem);

                pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 2;
                pathItem.Points = new double[] { x + w, y + h };
                colorEnabled.ConnectPage(pathItem);

                pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 2;
                pathItem.Points = new double[] { x, y + h };
                colorEnabled.ConnectPage(pathItem);

                // Command 6 closes the subpath and carries no points.
                pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 6;
                pathItem.Points = new double[] { };
                colorEnabled.ConnectPage(pathItem);

                // The closing move leaves the current point at the rectangle's origin, and a
                // following m or re can overwrite it.
                pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 1;
                pathItem.Points = new double[] { x, y };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.c) //Curveto
            {
                // Command 3 holds two control points and the end point, six values in all.
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 3;
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.v) //Curveto initial point replicated
            {
                // Command 4 holds four values: one control point and the end point.
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 4;
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.y) //Curveto end point replicated
            {
                // Command 5 also holds four values: one control point and the end point.
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 5;
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.h)  //Closepath
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 6;
                pathItem.Points = new double[] { };
                colorEnabled.ConnectPage(pathItem);
            }
            else if (op == PdfContentStreamOperatorType.n)  //End path
            {
                // Ends the path without painting. Only a pending clip is applied, and this happens
                // even in hidden content.
                if (this.nodeAvailable != null)
                {
                    this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                    this.nodeAvailable = null;
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.w) //Set line width
            {
                // Line width, join and cap are stored from operand 1; join and cap are cast
                // straight to their enums.
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j) //Set line join
            {
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J) //Set line cap
            {
                this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d) //Set dash pattern
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                state.DashPhase = doubleOperands[1];
                // Operand 1 is the phase, and object operand 0 is the dash array converted by
                // EmulatorDictionary.SortVector.
                state.DashPattern = EmulatorDictionary.SortVector(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S) //strokepath
            {
                // In hidden content neither the stroke nor a pending clip is applied. ResetPath
                // below then discards both.
                if (this.linePosition == true)
                {
                    // The stroke is issued before the clip, so the pending clip limits later
                    // drawing and not this path.
                    this.lastQuery(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.s) //Closepath and strokepath
            {
                if (this.linePosition == true)
                {
                    // The close item is added only when visible, since a hidden path is discarded
                    // right after.
                    GraphicPathItem pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 6;
                    pathItem.Points = new double[] { };
                    colorEnabled.ConnectPage(pathItem);

                    this.lastQuery(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F) //fill path
            {
                if (this.linePosition == true)
                {
                    // f and F share one branch, using the nonzero winding rule.
                    this.uriCount(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f_) //fill path, even-odd rule
            {
                if (this.linePosition == true)
                {
                    // Same as f, but with the even-odd (Alternate) rule.
                    this.uriCount(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b) //Closepath, fill and stroke path
            {
                if (this.linePosition == true)
                {
                    // Closes the subpath, then fills and strokes with the winding rule in a single
                    // delegate call.
                    GraphicPathItem pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 6;
                    pathItem.Points = new double[] { };
                    colorEnabled.ConnectPage(pathItem);

                    this.nextValues(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b_) //Closepath, fill and stroke path
            {
                if (this.linePosition == true)
                {
                    // Same as b, with the Alternate fill rule.
                    GraphicPathItem pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 6;
                    pathItem.Points = new double[] { };
                    colorEnabled.ConnectPage(pathItem);

                    this.nextValues(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B) //Fill and stroke path
            {
                if (this.linePosition == true)
                {
                    // Fills and strokes without adding a close item.
                    this.nextValues(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B_) //Fill and stroke path
            {
                if (this.linePosition == true)
                {
                    // Same as B, with the Alternate fill rule.
                    this.nextValues(this.colorEnabled, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.nodeAvailable != null)
                    {
                        this.rootAddress(this.nodeAvailable, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.dataList, false);
                        this.nodeAvailable = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path holding only the start move (2 points, first item a move) sets no clip.
                // Example: "W n" with no segments leaves nodeAvailable null.
                if (this.colorEnabled.PointCount == 2)
                {
                    if (this.colorEnabled.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                // Only the path reference is stored. The clip takes effect when the next painting
                // operator or n passes it to rootAddress.
                this.nodeAvailable = colorEnabled;
                this.dataList = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_)
            {
                if (this.colorEnabled.PointCount == 2)
                {
                    if (this.colorEnabled.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                this.nodeAvailable = this.colorEnabled;
                this.dataList = PdfFillMode.Alternate;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh paints the named shading over the clip area through nextLog and is skipped in
                // hidden content. CreateShading may return null when the resource is missing.
                if (this.linePosition == true)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = this.CreateShading(this.graphicsState.Peek(), shadingName);
                    this.nextLog(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // A hidden XObject is skipped before its resource is even looked up, so no errors
                // are recorded for it.
                if (this.linePosition == false) return;

                PdfCosName itemName = objectOperands[0] as PdfCosName;
                PdfCosObject resourceElement = (this.context as PdfContentStreamContainer).GetXObjectResource(itemName);

                if (resourceElement != null)
                {
                    PdfCosStream xObject = resourceElement as PdfCosStream;

                    // A resource that is not a stream is an error under every policy. Only
                    // ThrowExceptionForAnyErrors throws without recording, only IgnoreAllErrors
                    // throws after recording, and all paths return.
                    if (xObject == null)
                    {
                        switch (this.namesCount)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(ProcessFactory.SortVector(2412) + itemName.Value + ProcessFactory.SortVector(2429));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.InvalidObjectType, ProcessFactory.SortVector(2412) + itemName.Value + ProcessFactory.SortVector(2429));
                                this.activeKeywords.Add(error);
                                if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }

                        return;
                    }

                    // An empty or absent stream body is recorded but does not return. The subtype
                    // checks below still run.
                    if (xObject.InternalStream == null || xObject.InternalStream.Length == 0)
                    {
                        switch (this.namesCount)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(ProcessFactory.SortVector(2476) + itemName.Value);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.MissingImageData, ProcessFactory.SortVector(2476) + itemName.Value);
                                this.activeKeywords.Add(error);
                                if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }

                    // With no Subtype name, the XObject is ignored without an error.
                    PdfCosName subtype = xObject[PdfNames.Subtype] as PdfCosName;
                    if (subtype == null)
                    {
                        return;
                    }

                    if (subtype.Value == ProcessFactory.SortVector(2527))
                    {
                        // Decoded images with an image mask go to colorMap; all others go to
                        // uriHandle. Both receive the current state.
                        PdfVisualImage image = PdfImageDecoder.Decode(xObject, true, true, false, this.timerMap);
                        if (image != null && image.ImageStream != null)
                        {
                            if (image.IsImageMask == true)
                            {
                                this.colorMap(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                this.uriHandle(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            return;
                        }

                        // Reached only when decoding gave no image or no image stream.
                        switch (this.namesCount)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(ProcessFactory.SortVector(2540) + itemName.Value + ProcessFactory.SortVector(2575));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.MissingImageData, ProcessFactory.SortVector(2540) + itemName.Value + ProcessFactory.SortVector(2575));
                                this.activeKeywords.Add(error);
                                if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                    else if (subtype.Value == ProcessFactory.SortVector(2618))
                    {
                        // Parent is set on the form stream only for the duration of the currentUrl
                        // call and cleared afterwards, so the link does not remain on the stream
                        // dictionary.
                        xObject[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                        this.currentUrl(xObject, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        xObject[PdfNames.Parent] = null;
                    }
                }
                else
                {
                    // The XObject name was not found in the resources.
                    switch (this.namesCount)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(ProcessFactory.SortVector(2412) + itemName.Value + ProcessFactory.SortVector(2629));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.MissingObject, ProcessFactory.SortVector(2412) + itemName.Value + ProcessFactory.SortVector(2629));
                            this.activeKeywords.Add(error);
                            if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // Inline images are decoded even when hidden, so the parser moves past their data;
                // a hidden inline image is then skipped.
                PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.timerMap);
                // Visibility is checked only after decoding, so the parser still moves past the
                // image data.
                if (this.linePosition == false) return;

                if (image != null && image.ImageStream != null)
                {
                    if (image.IsImageMask == true)
                    {
                        this.colorMap(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        this.uriHandle(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                else
                {
                    // The decoded inline image was null or had no stream.
                    switch (this.namesCount)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(ProcessFactory.SortVector(2668));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.MissingImageData, ProcessFactory.SortVector(2668));
                            this.activeKeywords.Add(error);
                            if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each BT gets the next counter value as its CleanPartition. Tm and Tlm start as
                // one shared identity matrix, and InsertToolbox gets its own.
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                this.activeUrl = this.activeUrl + 1;
                textState.CleanPartition = this.activeUrl;
                textState.Tm = new PdfMatrix();
                textState.Tlm = textState.Tm;
                textState.InsertToolbox = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // A clip path gathered in ProcessCondition during the text object is applied once
                // at ET with the winding rule and a true flag, then cleared.
                if (textState.ProcessCondition != null)
                {
                    this.rootAddress(textState.ProcessCondition, textState, PdfFillMode.Winding, true);
                    textState.ProcessCondition = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm) //Set text matrix
            {
                // Tm and Tlm share the new matrix, while InsertToolbox gets a copy, so glyph
                // advances move only InsertToolbox.
                PdfMatrix transformMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textState.Tm = transformMatrix;
                textState.Tlm = transformMatrix;
                textState.InsertToolbox = new PdfMatrix(transformMatrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr) //Set text rendering mode
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                // Operand 1 is cast straight to PdfTextRenderingMode.
                state.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz) //Set horizontal scaling
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                // Stored as a fraction. Example: "50 Tz" gives 0.5, which AdvanceText and
                // ShowGlyph multiply into horizontal movement.
                state.HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts) //Set rise size
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                state.TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc) //Set character spacing
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                state.CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw) //Set word spacing
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                state.WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL) //Set text leading
            {
                PdfGraphicsState state = this.graphicsState.Peek();
                state.TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td) //Move text position
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                textState.Tm = new PdfMatrix(textState.Tlm);
                textState.InsertToolbox = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD) //Move text position and set tL to -ty
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // Leading is set to the negated ty before moving. Example: "0 -14 TD" stores
                // leading 14, and later T* moves down by 14.
                textState.TextLeading = -doubleOperands[2];
                textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                textState.Tm = new PdfMatrix(textState.Tlm);
                textState.InsertToolbox = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Etstar) //Move to start of next text line
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // Moves by the negated leading, the same amount TD stored.
                textState.Tlm.Translate(0, -textState.TextLeading);
                textState.Tm = new PdfMatrix(textState.Tlm);
                textState.InsertToolbox = new PdfMatrix(textState.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf) //Set text font
            {
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // LoadFont may return null, in which case ShowText returns without drawing or
                // moving.
                textState.ConnectForm = this.LoadFont(textState, fontName);
                textState.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ) //Show text
            {
                // In hidden content text-show operators still move the line and the pen, but the
                // glyphs are not drawn.
                this.ShowText(objectOperands[0]);
            }
            else if (op == PdfContentStreamOperatorType.Etquote) //Move to start of next line and show text
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                // Same line move as T*, followed by showing the operand.
                textState.Tlm.Translate(0, -textState.TextLeading);
                textState.Tm = new PdfMatrix(textState.Tlm);
                textState.InsertToolbox = new PdfMatrix(textState.Tlm);
                this.ShowText(objectOperands[0]);
            }
            else if (op == PdfContentStreamOperatorType.Etdquote) //Set word and character spacing, move to next line and show text
            {
                PdfRenderingGraphicsState textState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                // Operand 1 sets word spacing and operand 2 character spacing. Both are stored
                // before the line move and the text.
                textState.WordSpacing = doubleOperands[1];
                textState.CharacterSpacing = doubleOperands[2];

                textState.Tlm.Translate(0, -textState.TextLeading);
                textState.Tm = new PdfMatrix(textState.Tlm);
                textState.InsertToolbox = new PdfMatrix(textState.Tlm);
                this.ShowText(objectOperands[0]);
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op)) //unknown token/operator
            {
                // Only values outside the enum reach here. Defined operators without a branch
                // above are ignored silently.
                string message = ProcessFactory.SortVector(2753);

                switch (this.namesCount)
                {
                    // Unlike the other error branches, ThrowException throws here without
                    // recording, in addition to ThrowExceptionForAnyErrors.
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.InvalidPageContentToken, message);
                        this.activeKeywords.Add(error);
                        // As in the validation branch, IgnoreAllErrors and IgnorePageContentErrors
                        // throw after recording, and only the Continue policies go on.
                        if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors || this.namesCount == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing has to be flushed at the end of parsing. Pending clips are dropped, not applied.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies ExtGState entries into the given state. Each numeric key falls back to the
        /// state's current value when missing, so absent keys leave settings unchanged. A missing
        /// resource changes nothing and notifies no delegate.
        /// </summary>
        void ApplyExtGState(PdfCosName name, PdfGraphicsState state)
        {
            PdfCosDictionary extGState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);

            if (extGState != null)
            {
                state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);

                // The number is truncated to int before the enum cast. Example: 1.7 becomes 1.
                state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);

                state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);

                state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);

                state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft-mask dictionary builds a new mask. A name equal to one fixed value clears
                // it, and any other name leaves the current mask in place.
                PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;

                if (softMask != null)
                {
                    (state as PdfRenderingGraphicsState).DetachStream = GraphicSoftMask.NavigateAssembly(softMask, this.currentLock);
                }
                else
                {
                    PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
                    if (softMaskName != null)
                    {
                        if (softMaskName.Value == ProcessFactory.SortVector(2826))
                        {
                            (state as PdfRenderingGraphicsState).DetachStream = null;
                        }
                    }
                }

                // Line, alpha and soft-mask changes are reported before the blend mode, so
                // activeHandler is called even when blend-mode parsing fails.
                this.activeHandler(state as PdfRenderingGraphicsState);

                try
                {
                    // A missing BM falls back to a default name, and one other name is mapped to
                    // that same default. Substring(1) drops the first character before a
                    // case-insensitive Enum.Parse.
                    string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, ProcessFactory.SortVector(2837));

                    if (blendMode == ProcessFactory.SortVector(2852)) blendMode = ProcessFactory.SortVector(2837);
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    // If parsing throws, the empty catch skips both the BlendMode assignment and
                    // the rootOutput call, so the previous blend mode stays.
                    this.rootOutput(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name. A missing resource gives a null dictionary and so a
        /// null shading.
        /// </summary>
        GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return this.CreateShading(state, shadingDictionary);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary, told apart by a PatternType
        /// entry. For a pattern, its Matrix is read and its Shading entry becomes the dictionary to
        /// build.
        /// </summary>
        GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null)
                    {
                        double[] values = EmulatorDictionary.SortVector(matrixArray);
                        // The first six array values become the matrix, in order.
                        matrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    // FindBuilder may return null. The matrix setup below is then skipped and null
                    // is returned.
                    shading = GraphicShading.FindBuilder(shadingDictionary, this.currentLock);
                }
            }

            if (shading != null)
            {
                // A pattern matrix is used as both Matrix and CTM, sharing one instance, without
                // combining it with the page CTM. Otherwise Matrix is identity and CTM is a copy
                // of the current CTM.
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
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
        /// Returns the font for a resource name, using the local name cache, then the shared
        /// object-number cache, then building it. A null result means text with this font is not
        /// shown.
        /// </summary>
        RegistryOptions LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            RegistryOptions font = null;
            string cacheKey = ProcessFactory.SortVector(2959) + fontName.Value;

            long objectNumber = 0;
            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
            // When the font resource is missing, the policy decides whether to throw. Otherwise a
            // substitute dictionary is built so text can still be laid out.
            if (fontDictionary == null)
            {
                string message = ProcessFactory.SortVector(2964) + fontName.Value + ProcessFactory.SortVector(2975);

                switch (this.namesCount)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(this.captionAvailable, PdfRenderingErrorType.MissingObject, message);
                        this.activeKeywords.Add(error);

                        if (this.namesCount == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                // The substitute is a Type1 font with WinAnsi encoding and a fixed base font name.
                // Its object number stays 0, so it is cached only under the resource name.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(ProcessFactory.SortVector(3008));
            }
            else
            {
                PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
                if (container != null)
                {
                    // Only dictionaries loaded from the file carry an original object number. Any
                    // other kind leaves 0, which disables the shared cache.
                    objectNumber = container.OriginalObjectNumber;
                }
            }

            // Set before any cache lookup, so a cached font still updates the state's
            // FontDictionary, which ShowGlyph reads.
            state.FontDictionary = fontDictionary;

            if (this.userDataInstance.ContainsKey(cacheKey))
            {
                font = (RegistryOptions)this.userDataInstance[cacheKey];
            }
            else
            {
                if (objectNumber != 0)
                {
                    // A hit in the shared cache returns at once without being added to the local
                    // name cache, so the next Tf with this name checks the shared cache again.
                    if (this.containerID.ContainsKey(objectNumber))
                    {
                        font = (RegistryOptions)this.containerID[objectNumber];
                        return font;
                    }
                }

                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // The subtype name picks the builder. Two builder kinds are reached by name, and
                // unmatched subtypes use AllocateBuilder. Without a subtype, CharProcs or
                // DescendantFonts decide instead.
                if (subtype != null)
                {
                    if (subtype.Value == ProcessFactory.SortVector(3029))
                    {
                        font = ServerDictionary.SortVector(fontDictionary, this.addressList);
                    }
                    else if (subtype.Value == ProcessFactory.SortVector(3042))
                    {
                        font = ServerDictionary.AllocateBuilder(fontDictionary, this.addressList);
                    }
                    else if (subtype.Value == ProcessFactory.SortVector(3055))
                    {
                        font = ServerDictionary.AllocateBuilder(fontDictionary, this.addressList);
                    }
                    else if (subtype.Value == ProcessFactory.SortVector(3072))
                    {
                        font = ServerDictionary.AllocateBuilder(fontDictionary, this.addressList);
                    }
                    else if (subtype.Value == ProcessFactory.SortVector(3091))
                    {
                        font = ServerDictionary.NavigateAssembly(fontDictionary);
                    }
                    else
                    {
                        font = ServerDictionary.AllocateBuilder(fontDictionary, this.addressList);
                    }
                }
                else if (charProcs != null)
                {
                    font = ServerDictionary.NavigateAssembly(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    font = ServerDictionary.SortVector(fontDictionary, this.addressList);
                }
                else
                {
                    font = ServerDictionary.AllocateBuilder(fontDictionary, this.addressList);
                }

                // Only non-null fonts are cached, so a failed build is retried at the next Tf.
                if (font != null)
                {
                    this.userDataInstance[cacheKey] = font;

                    if (objectNumber != 0)
                    {
                        this.containerID[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Shows a Tj or TJ operand. The glyph list is rebuilt for each call and handed to
        /// cancelInitialized once when the content is visible, even if it ends up empty. Nothing
        /// is shown when no font is set.
        /// </summary>
        void ShowText(PdfCosObject text)
        {
            PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
            if (state.ConnectForm == null) return;

            state.FormatVector = new List<GlyphDisplayContext>();

            if (text.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = text as PdfCosArray;

                // String elements are shown. A number n moves the pen by -n * size / 1000;
                // example: 250 at size 12 gives -3. Elements of any other type are skipped.
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        this.ShowString(state, array[i] as PdfCosString);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        this.AdvanceText(state, -(array[i] as PdfCosNumber).Value * state.FontSize * 0.001d);
                    }
                }
            }
            else if (text.Type == PdfCosObjectType.String)
            {
                PdfCosString str = text as PdfCosString;
                this.ShowString(state, str);
            }

            // Glyphs are always laid out so the pen ends in the right place, but the run is
            // delivered only when visible.
            if (this.linePosition == true)
            {
                this.cancelInitialized(state);
            }
        }

        /// <summary>
        /// Decodes the string code by code through the font's encoding object, shows every code
        /// that maps to a glyph of 0 or more, and adds word spacing after single-byte code 32.
        /// </summary>
        void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;
            int position = 0;
            int charCode = 0;
            int byteCount = 0;
            int glyph = -1;

            while (position < bytes.Length)
            {
                // FindDockingPane returns the character code at position and, through byteCount,
                // how many bytes it used. The loop moves position forward by that count.
                charCode = state.ConnectForm.AllocateActivity.FindDockingPane(bytes, position, out byteCount);
                glyph = state.ConnectForm.AllocateActivity.DisposePartition(charCode);

                if (glyph >= 0)
                {
                    this.ShowGlyph(state, glyph);
                }

                // Word spacing applies only when code 32 was read from a single byte, so a
                // two-byte code with value 32 gets none. It is added after the glyph's own
                // advance.
                if (charCode == 32 && byteCount == 1) //Space
                {
                    this.AdvanceText(state, state.WordSpacing);
                }

                position = position + byteCount;
            }
        }

        /// <summary>
        /// Moves the pen along the writing direction. For horizontal fonts (BuildDomain true) the
        /// offset is scaled; example: -3 at 50 % scaling moves -1.5. For vertical fonts it moves
        /// along y unscaled.
        /// </summary>
        void AdvanceText(PdfRenderingGraphicsState state, double offset)
        {
            if (state.ConnectForm.BuildDomain == true)
            {
                state.InsertToolbox.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.InsertToolbox.Translate(0, offset);
            }
        }

        /// <summary>
        /// Records one glyph's position in the run and advances the pen. Vertical fonts first shift
        /// by the glyph's origin and later restore the matrix, so that shift does not accumulate.
        /// </summary>
        void ShowGlyph(PdfRenderingGraphicsState state, int glyph)
        {
            // Scales by font size, with horizontal scaling on x, and lifts by the rise. Example:
            // size 12, scaling 1, rise 2 gives [12 0 0 12 0 2].
            PdfMatrix textRiseMatrix = new PdfMatrix(
                state.FontSize * state.HorizontalScaling, 0,
                0, state.FontSize,
                0, state.TextRise);

            int glyphIndex = state.ConnectForm.ShowQueue(glyph);

            PdfMatrix savedMatrix = null;
            if (state.ConnectForm.BuildDomain == false)
            {
                savedMatrix = new PdfMatrix(state.InsertToolbox);
                // AttachFile fills firstCaption for the glyph. Indexes 3 and 4 are the origin in
                // thousandths; example: 500 at size 10 shifts the pen by -5.
                state.ConnectForm.AttachFile(glyph, this.firstCaption);

                double[] origin = new double[2];
                origin[0] = this.firstCaption[3] * 0.001;
                origin[1] = this.firstCaption[4] * 0.001;

                double lowWidth = origin[0] * state.FontSize;
                double lowHeight = origin[1] * state.FontSize;
                state.InsertToolbox.Translate(-lowWidth, -lowHeight);
            }

            // The glyph's position is InsertToolbox combined with the size and rise matrix. Its
            // translation becomes the glyph's X and Y.
            PdfMatrix glyphMatrix = new PdfMatrix(state.InsertToolbox);
            glyphMatrix.Multiply(textRiseMatrix);

            // The first glyph of a run stores the run's matrix with translation zeroed, so
            // OrderDatabase keeps the common scale and rotation while each glyph carries its own
            // position.
            if (state.FormatVector.Count == 0)
            {
                state.OrderDatabase = new PdfMatrix(glyphMatrix);
                state.OrderDatabase.TX = 0;
                state.OrderDatabase.TY = 0;
            }

            GlyphDisplayContext glyphContext = new GlyphDisplayContext();
            glyphContext.GlyphIndex = glyphIndex;

            glyphContext.X = glyphMatrix.TX;
            glyphContext.Y = glyphMatrix.TY;
            state.FormatVector.Add(glyphContext);

            // FormatComponent fills firstCaption for the glyph, and index 2 is taken as its
            // advance width.
            bool hasMetrics = state.ConnectForm.FormatComponent(glyph, this.firstCaption);
            double width = this.firstCaption[2];

            // A vector outline is attached only when this comparison holds. The inner check skips
            // glyph 32 at index 0 when the encoding matches one fixed name.
            if (state.ConnectForm.UnregisterSymbol.ConnectFile.OpenLine != ProjectEditor.currentLock)
            {
                if (!(glyph == 32 && glyphIndex == 0 && state.ConnectForm.AllocateActivity.CheckNetwork == ProcessFactory.SortVector(3104))) //Space
                {
                    // For one specific base font name, the width passed to the outline builder is
                    // forced to 0.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ProcessFactory.SortVector(3137))
                    {
                        width = 0.0;
                    }

                    GlyphDefinition vectorGlyph = state.ConnectForm.UnregisterSymbol.ConnectFile.AttachTemplate(glyphIndex, state.ConnectForm, width);
                    glyphContext.VectorGlyph = vectorGlyph;
                }
            }

            if (state.ConnectForm.BuildDomain == true)
            {
                // Horizontal advance is (width/1000 * size + character spacing) * scaling.
                // Example: width 600, size 10, spacing 1 and scaling 1 gives 7.
                double tmpX = (this.firstCaption[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.InsertToolbox.Translate(tmpX, 0);
            }
            else
            {
                // AttachFile is called again, so index 2 here comes from AttachFile's data rather
                // than FormatComponent's.
                state.ConnectForm.AttachFile(glyph, this.firstCaption);

                double tmpY = this.firstCaption[2] * 0.001 * state.FontSize + state.CharacterSpacing;
                // The matrix saved before the origin shift is restored, then moved by the advance
                // along y. Character spacing is added, but horizontal scaling is not.
                state.InsertToolbox = savedMatrix;
                state.InsertToolbox.Translate(0, tmpY);
            }
        }

        /// <summary>
        /// Evaluates one optional-content dictionary for a marked section. It returns true when no
        /// optional content properties were supplied or the type matches neither expected name. A
        /// single group is checked directly; a membership dictionary combines its groups by policy.
        /// </summary>
        internal bool SaveProcess(PdfCosDictionary group, PdfLayerRenderTarget target)
        {
            bool visible = true;

            if (this.pathLength != null)
            {
                string type = group.GetKeyValueAsString(PdfNames.Type, "");
                if (type == ProcessFactory.SortVector(3152))
                {
                    visible = this.IsGroupVisible(group, target);
                }
                else if (type == ProcessFactory.SortVector(3161))
                {
                    PdfCosArray groups = group[PdfNames.OCGs] as PdfCosArray;

                    // OCGs may be a single dictionary instead of an array. It is wrapped in a
                    // one-element array so both forms go through the same loop.
                    if (groups == null)
                    {
                        PdfCosDictionary singleGroup = group[PdfNames.OCGs] as PdfCosDictionary;
                        if (singleGroup != null)
                        {
                            groups = new PdfCosArray();
                            groups.Add(singleGroup);
                        }
                    }

                    if (groups != null)
                    {
                        bool[] states = new bool[groups.Length];

                        for (int i = 0; i < states.Length; i++)
                        {
                            states[i] = this.IsGroupVisible(groups[i] as PdfCosDictionary, target);
                        }

                        // The policy defaults to the same name as the OR branch. A policy matching
                        // none of the four names leaves visible true.
                        string policy = group.GetKeyValueAsString(PdfNames.P, ProcessFactory.SortVector(3172));

                        // The four policies are AND, OR, NOT OR and NOT AND over the group states.
                        // Example: states [true, false] give false, true, false and true. An empty
                        // array gives true for AND and false for OR.
                        if (policy == ProcessFactory.SortVector(3185))
                        {
                            visible = true;
                            for (int i = 0; i < states.Length; i++)
                            {
                                visible &= states[i];
                            }
                        }
                        else if (policy == ProcessFactory.SortVector(3172))
                        {
                            visible = false;
                            for (int i = 0; i < states.Length; i++)
                            {
                                visible |= states[i];
                            }
                        }
                        else if (policy == ProcessFactory.SortVector(3198))
                        {
                            visible = false;
                            for (int i = 0; i < states.Length; i++)
                            {
                                visible |= states[i];
                            }
                            visible = !visible;
                        }
                        else if (policy == ProcessFactory.SortVector(3213))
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
        /// Works out one group's visibility. A custom ViewState key sets the base value, and the
        /// Usage View state overrides it. The Print or Export entry matching the target overrides
        /// both. Values other than the two recognised names leave the earlier result.
        /// </summary>
        bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
        {
            // With no layer target, every group counts as visible.
            if (target == PdfLayerRenderTarget.None) return true;

            // The base is true only when the custom key equals one fixed name. A missing key gives
            // false.
            bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ProcessFactory.SortVector(3228);
            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == ProcessFactory.SortVector(3228))
                    {
                        visible = true;
                    }
                    else if (viewState == ProcessFactory.SortVector(3235))
                    {
                        visible = false;
                    }
                }

                // Other targets keep the value from the custom key and the View state. Example:
                // base on and Print state off, with target Print, gives false.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary usageEntry = usage[PdfNames.Print] as PdfCosDictionary;
                            if (usageEntry != null)
                            {
                                string entryState = usageEntry.GetKeyValueAsString(PdfNames.PrintState, "");

                                if (entryState == ProcessFactory.SortVector(3228))
                                {
                                    visible = true;
                                }
                                else if (entryState == ProcessFactory.SortVector(3235))
                                {
                                    visible = false;
                                }
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary usageEntry = usage[PdfNames.Export] as PdfCosDictionary;
                            if (usageEntry != null)
                            {
                                string entryState = usageEntry.GetKeyValueAsString(PdfNames.ExportState, "");

                                if (entryState == ProcessFactory.SortVector(3228))
                                {
                                    visible = true;
                                }
                                else if (entryState == ProcessFactory.SortVector(3235))
                                {
                                    visible = false;
                                }
                            }
                        }
                        break;
                }
            }

            return visible;
        }
        #endregion
    }
}
