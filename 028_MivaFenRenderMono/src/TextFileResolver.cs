/*
 * Interprets a page content stream one operator at a time and turns it into rendering calls.
 * HandleOperator keeps a stack of PdfRenderingGraphicsState objects, builds the current path in
 * cancelList, and hands paths, clips, images, shadings, forms and glyph runs to the delegate
 * fields such as wrapperHeader, currentFilter and optionsMap. A clip set by W or W* is held in
 * colorCollection until the next painting or n operator and is applied after that paint. BDC, BMC
 * and EMC keep a visibility stack built from optional-content dictionaries, and stroking, filling,
 * images, shadings and text are skipped while the combined flag is false. Text operators keep the
 * text matrices, resolve fonts through two caches and turn each shown string into positioned
 * glyphs, while problems are thrown or added to the shared error list depending on filterCount.
 */
namespace MivaFen.Render.Mono
{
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
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PdfGraphicsPath = MivaFen.Rendering.Core.ExtensibleGraphicPath;

    internal partial class TextFileResolver : PdfContentParser {
        /// <summary>
        /// Page index copied into every PdfRenderingError this class creates.
        /// </summary>
        private int pathLength;

        /// <summary>
        /// Pool of graphics states popped by Q. HideDrive takes from it before allocating, so a q/Q
        /// pair followed by another q reuses the same object instead of creating a new one.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> containerInstance;
        /// <summary>
        /// Caller-owned error list. Recoverable problems are appended here unless filterCount makes
        /// them throw before recording.
        /// </summary>
        private List<PdfRenderingError> rootCaption;

        private bool idHeader;
        /// <summary>
        /// Render options value passed on to GraphicSoftMask.UpdateTreeNode and
        /// GraphicShading.IncreaseCommand.
        /// </summary>
        private int lastLock;

        /// <summary>
        /// Optional-content properties of the document. When null, SplitReference treats every
        /// marked-content group as visible.
        /// </summary>
        private PdfCosDictionary categoryInitialized;

        /// <summary>
        /// Layer target for optional content. None turns off the BDC/BMC/EMC tracking, so
        /// previousContainer stays true and everything is drawn.
        /// </summary>
        private PdfLayerRenderTarget rootUri;

        /// <summary>
        /// One entry per open marked-content level. Each entry holds the visibility already
        /// combined with all enclosing levels, so EMC can restore the outer value by peeking
        /// instead of recomputing it.
        /// </summary>
        private Stack<bool> previousGenerator;
        /// <summary>
        /// Current visibility flag read by the painting, image, shading and text branches. It
        /// starts true.
        /// </summary>
        private bool previousContainer;
        private string urlEnabled;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font's PrintRegistry and EditFile fill.
        /// EnableFunction reads indices 2, 3 and 4 right after each fill, because the next call
        /// overwrites them.
        /// </summary>
        private double[] versionCache;
        /// <summary>
        /// The path under construction. Path operators append to it, and PrintMenuItem ends it
        /// after each painting operator.
        /// </summary>
        private PdfGraphicsPath cancelList;
        /// <summary>
        /// Pending clip path set by W or W*. It refers to the same object as cancelList and is
        /// handed to currentFilter after the next painting or n operator, then set back to null.
        /// </summary>
        private PdfGraphicsPath colorCollection;
        /// <summary>
        /// Fill rule recorded together with the pending clip and passed with it to currentFilter.
        /// </summary>
        private PdfFillMode timerDisposed;
        /// <summary>
        /// Clip depth value exposed through CleanPackage. The second constructor seeds it from
        /// initialState.ClipDepth; the first sets it to zero.
        /// </summary>
        private int windowDisposed;
        /// <summary>
        /// Counter of BT operators. Each BT increments it and stamps the new value on the state's
        /// ChangeMethod.
        /// </summary>
        private int valuesHeader;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
        /// for BI.
        /// </summary>
        protected PdfImageDecoderContext categoryList;
        /// <summary>
        /// Error handling mode that decides whether a problem throws, is recorded, or both. Both
        /// constructors set it to IgnorePageContentErrors.
        /// </summary>
        private PdfRenderingErrorHandling filterCount;
        internal PdfFontSubstitution containerSet;
        /// <summary>
        /// Delegates invoked by HandleOperator: cancelInstance for S and s, wrapperHeader for f, F
        /// and f*, lastUserData for b, b*, B and B*, and currentFilter for pending clips and for
        /// the text clip flushed at ET.
        /// </summary>
        internal EmulatorDictionary cancelInstance;
        internal CommandContext wrapperHeader;
        internal ClientService lastUserData;
        internal ServerList currentFilter;
        /// <summary>
        /// nodeToken receives the new top state after q, and timerMap receives the restored top
        /// state after Q. previousKeywords receives the shading built for sh.
        /// </summary>
        internal VectorEventArgs nodeToken;
        internal DomainList timerMap;
        internal QueueStack previousKeywords;
        /// <summary>
        /// sessionMap and namesList are invoked from CopySolution. optionsMap and containerList
        /// receive images, containerList only for image masks. logCollection receives form streams,
        /// captionHeader receives tiling patterns from SCN and scn, and namesCount receives the
        /// state after a text run.
        /// </summary>
        internal TextFileSettings sessionMap;
        internal ComponentQueue namesList;
        internal ComponentTree optionsMap;
        internal ComponentTree containerList;
        internal SolutionQueue logCollection;
        internal DeploymentResolver captionHeader;
        internal PaneInvoker namesCount;
        private Dictionary<string, PdfColorSpace> parentVersion;
        /// <summary>
        /// Per-resolver font cache keyed by the font resource name prefixed with a stored string.
        /// </summary>
        private Dictionary<string, object> timerEnabled;
        /// <summary>
        /// Font cache shared with the caller through the fontCache argument, keyed by the font
        /// dictionary's original object number. Entries with number 0 are never stored or looked
        /// up.
        /// </summary>
        private Dictionary<long, object> firstVariable;
        /// <summary>
        /// Starts from a new default graphics state. The font cache and error list are the caller's
        /// own objects, so fonts added here and errors recorded here are visible to the caller.
        /// </summary>
        internal TextFileResolver(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfGraphicsPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool initialFlag, int renderOptions)
            : base(null, content) {
            urlEnabled = Guid.NewGuid().ToString();

            // The base parser's initial state is replaced with a PdfRenderingGraphicsState,
            // because many branches of HandleOperator cast the top of graphicsState to that type.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            if (path == null) {
                cancelList = new PdfGraphicsPath();
            } else {
                cancelList = path;
                cancelList.ExtractTemplate();
            }

            parentVersion = new Dictionary<string, PdfColorSpace>();
            timerEnabled = new Dictionary<string, object>();
            firstVariable = fontCache;
            versionCache = new double[64];
            windowDisposed = 0;
            valuesHeader = 0;
            filterCount = PdfRenderingErrorHandling.IgnorePageContentErrors;
            pathLength = pageIndex;
            rootCaption = errors;
            rootUri = layerTarget;
            categoryInitialized = ocProperties;

            previousGenerator = new Stack<bool>();
            previousContainer = true;
            idHeader = initialFlag;
            containerInstance = new Stack<PdfRenderingGraphicsState>();
            lastLock = renderOptions;
        }
        /// <summary>
        /// Starts from an existing state and carries its ClipDepth and ChangeMethod into
        /// windowDisposed and valuesHeader, so BT numbering continues from that state's value
        /// rather than from zero.
        /// </summary>
        internal TextFileResolver(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, PdfGraphicsPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool initialFlag, int renderOptions)
            : base(null, initialState, content) {
            // Created before HideDrive is called below, because HideDrive reads
            // containerInstance.Count.
            containerInstance = new Stack<PdfRenderingGraphicsState>();
            urlEnabled = Guid.NewGuid().ToString();

            graphicsState.Pop();
            // HideDrive fills a separate state object from initialState through
            // UpdateFromGraphicsState, so the stack top is not the caller's instance.
            graphicsState.Push(HideDrive(initialState));

            if (path == null) {
                cancelList = new PdfGraphicsPath();
            } else {
                cancelList = path;
                cancelList.ExtractTemplate();
            }

            parentVersion = new Dictionary<string, PdfColorSpace>();
            timerEnabled = new Dictionary<string, object>();
            firstVariable = fontCache;
            versionCache = new double[64];
            windowDisposed = initialState.ClipDepth;
            valuesHeader = initialState.ChangeMethod;
            filterCount = PdfRenderingErrorHandling.IgnorePageContentErrors;
            pathLength = pageIndex;
            rootCaption = errors;
            rootUri = layerTarget;
            categoryInitialized = ocProperties;

            previousGenerator = new Stack<bool>();
            previousContainer = true;
            idHeader = initialFlag;
            lastLock = renderOptions;
        }
        internal int CleanPackage {
            get {
                return windowDisposed;
            }
            set {
                windowDisposed = value;
            }
        }
        /// <summary>
        /// Exposes the BT counter. Setting it changes the number the next BT stamps, which is the
        /// set value plus one.
        /// </summary>
        internal int BuildPartition {
            get {
                return valuesHeader;
            }
            set {
                valuesHeader = value;
            }
        }
        internal PdfImageDecoderContext RebuildDockingPane {
            get {
                return categoryList;
            }
            set {
                categoryList = value;
            }
        }
        /// <summary>
        /// Error handling mode. The constructors reset it to IgnorePageContentErrors, so a
        /// different mode has to be set after construction and before operators are handled.
        /// </summary>
        internal PdfRenderingErrorHandling EditClient {
            get {
                return filterCount;
            }
            set {
                filterCount = value;
            }
        }
        /// <summary>
        /// Returns a state for a new stack level. It reuses the state most recently pooled by Q if
        /// there is one, otherwise allocates a new one, and in both cases loads it from source with
        /// UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState HideDrive(PdfRenderingGraphicsState source) {
            PdfRenderingGraphicsState result;

            if (containerInstance.Count == 0) {
                result = new PdfRenderingGraphicsState();
            } else {
                result = containerInstance.Pop();
            }

            result.UpdateFromGraphicsState(source);

            return result;
        }
        /// <summary>
        /// Ends the current path after a painting operator or n. It drops any pending clip and
        /// calls RemoveFunction on cancelList. Every painting branch calls it whether or not
        /// anything was drawn.
        /// </summary>
        private void PrintMenuItem() {
            colorCollection = null;
            cancelList.RemoveFunction();
        }
        /// <summary>
        /// Called once per parsed operator. The branches below read numeric operands from index 1
        /// upward and name, array and string operands from objectOperands. Marked-content
        /// bookkeeping runs first in its own if chain, then at most one branch of the main chain
        /// handles the operator. Defined operators that no branch matches are ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
            // Operands of the wrong shape: ThrowException and ThrowExceptionForAnyErrors throw at
            // once. Otherwise an InvalidPageContentOperator error is recorded, and under
            // IgnorePageContentErrors or IgnoreAllErrors an exception with the same message is
            // thrown after recording. In the remaining modes the operator is skipped.
            if (!base.IsValidOperator(op, doubleOperands, objectOperands)) {
                string exceptionMessage = string.Format(AssistantSet.EditComponent(1), op, doubleOperands[0], objectOperands.Count);

                if (((filterCount == PdfRenderingErrorHandling.ThrowException) || (filterCount == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))) {
                    throw new PdfInvalidPageContentException(exceptionMessage);
                }

                PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.InvalidPageContentOperator, exceptionMessage);
                rootCaption.Add(error);

                if ((filterCount == PdfRenderingErrorHandling.IgnorePageContentErrors) || (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors)) {
                    throw new PdfInvalidPageContentException(error.Message);
                }

                return;
            }

            // Опциональное содержимое (OC): управление видимостью маркированного контента
            if (op == PdfContentStreamOperatorType.BDC) {
                // BDC only changes visibility when its tag equals a stored name and its second
                // operand names a property resource. Any other BDC pushes the current flag
                // unchanged.
                if (rootUri != PdfLayerRenderTarget.None) {
                    bool isContentVisible = true;

                    if (objectOperands.Count > 1) {
                        PdfCosName tagNameCos = objectOperands[0] as PdfCosName;

                        if (tagNameCos != null) {
                            if (tagNameCos.Value == AssistantSet.EditComponent(211)) {
                                PdfCosName operandName = objectOperands[1] as PdfCosName;

                                if (operandName != null) {
                                    // Property resources are looked up in the container being
                                    // parsed. A missing resource leaves this level visible.
                                    PdfCosDictionary properties = (this.context as PdfContentStreamContainer).GetPropertyResource(operandName);

                                    if (properties != null) {
                                        isContentVisible = this.SplitReference(properties, rootUri);
                                    }
                                }
                            }
                        }
                    }

                    // The running flag ANDs this level's visibility with the current flag, so a
                    // hidden outer group keeps inner groups hidden; the combined flag is pushed.
                    previousContainer = isContentVisible && previousContainer;
                    previousGenerator.Push(previousContainer);
                }
            } else if (op == PdfContentStreamOperatorType.BMC) {
                // BMC opens a level without optional-content data. It repeats the enclosing
                // level's value, or true at the outermost level, and leaves previousContainer as
                // it is.
                if (rootUri != PdfLayerRenderTarget.None) {
                    bool isContentVisible = (previousGenerator.Count > 0) ? previousGenerator.Peek() : true;

                    previousGenerator.Push(isContentVisible);
                }
            } else if (op == PdfContentStreamOperatorType.EMC) {
                if (rootUri != PdfLayerRenderTarget.None) {
                    // An EMC with no open marker is tolerated: nothing is popped. The flag is then
                    // reset from the top entry, which already holds the enclosing levels, or to
                    // true when the stack is empty.
                    if (previousGenerator.Count > 0) {
                        previousGenerator.Pop();
                    }

                    previousContainer = (previousGenerator.Count > 0) ? previousGenerator.Peek() : true;
                }
            }

            // Графическое состояние
            if ((op == PdfContentStreamOperatorType.q) || ((int)op == 29041)) {
                PdfGraphicsState state = graphicsState.Peek();

                graphicsState.Push(HideDrive(state as PdfRenderingGraphicsState));

                nodeToken(graphicsState.Peek() as PdfRenderingGraphicsState);
            } else if (op == PdfContentStreamOperatorType.Q) {
                // Q always drops the pending clip. The bottom state is never popped: with only one
                // state left, the restore counts as a TooManyGraphicsStateRestores problem.
                colorCollection = null;

                if (graphicsState.Count > 1) {
                    PdfGraphicsState state = graphicsState.Peek();
                    graphicsState.Pop();
                    // The popped state goes back into the pool for HideDrive to reuse at the next
                    // q. timerMap then receives the state that is now on top.
                    containerInstance.Push(state as PdfRenderingGraphicsState);

                    state = graphicsState.Peek();

                    timerMap(state as PdfRenderingGraphicsState);
                } else {
                    // Same mode rules as an invalid operator: the two Throw modes throw before
                    // recording, and IgnorePageContentErrors or IgnoreAllErrors throw after
                    // recording. Other modes just record the error.
                    if ((filterCount == PdfRenderingErrorHandling.ThrowException) || (filterCount == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)) {
                        throw new PdfInvalidPageContentException(AssistantSet.EditComponent(218));
                    }

                    PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.TooManyGraphicsStateRestores, AssistantSet.EditComponent(218));
                    rootCaption.Add(error);

                    if ((filterCount == PdfRenderingErrorHandling.IgnorePageContentErrors) || (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors)) {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            } else if (op == PdfContentStreamOperatorType.gs) {
                // Parameters from the named ExtGState resource are applied in place to the current
                // top state.
                PdfCosName gs = objectOperands[0] as PdfCosName;

                CopySolution(gs, graphicsState.Peek());
            } else if (op == PdfContentStreamOperatorType.CS) {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                SaveActivity(colorSpaceName);
            } else if (op == PdfContentStreamOperatorType.cs) {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                CheckLine(colorSpaceName);
            } else if (op == PdfContentStreamOperatorType.SC) {
                // The number of components comes from the stroke color space, and that many
                // operands are copied from index 1. With a three-component space, SC 1 0 0 stores
                // {1, 0, 0}.
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            } else if (op == PdfContentStreamOperatorType.SCN) {
                PdfGraphicsState state = graphicsState.Peek();

                // SCN is ignored when no stroke color space is set. For a Pattern space, the first
                // object operand names the pattern and is stored as StrokeColorSpaceID even if the
                // resource is missing.
                if (state.StrokeColorSpace != null) {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
                        state.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null) {
                            // A missing PatternType reads as 0 and matches neither branch, so only
                            // the ID is set. A missing PaintType reads as 1, so only an explicit 2
                            // copies color operands.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            // 1 - мозаичный паттерн, 2 - паттерн заливки градиентом
                            if (patternType == 1) {
                                // PaintType 2 - неокрашенный мозаичный паттерн, цвет берётся из операндов
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) {
                                    // For PaintType 2, exactly four values are copied from index
                                    // 1, whatever the color space, so the operands must supply at
                                    // least four numbers.
                                    double[] color = new double[4];

                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);

                                    state.StrokeColor = color;
                                }

                                // captionHeader receives the pattern with true for the stroke
                                // side; the scn branch passes false. Type 2 patterns instead get a
                                // new GraphicPattern whose shading ViewToolbox builds from the
                                // pattern dictionary, using the pattern's own Matrix if present.
                                captionHeader(pattern, state as PdfRenderingGraphicsState, true, ancestors);
                            } else if (patternType == 2) {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = ViewToolbox(state, pattern);
                            }
                        }
                    } else {
                        double[] color = new double[state.StrokeColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, color, 0, color.Length);

                        state.StrokeColor = color;
                    }
                }
            } else if (op == PdfContentStreamOperatorType.sc) {
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            } else if (op == PdfContentStreamOperatorType.scn) {
                // Mirror of SCN for the fill side, setting FillColorSpaceID, FillColor and
                // FillPattern and passing false to captionHeader.
                PdfGraphicsState state = graphicsState.Peek();

                if (state.FillColorSpace != null) {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
                        state.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null) {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1) {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) {
                                    double[] color = new double[4];

                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);

                                    state.FillColor = color;
                                }

                                captionHeader(pattern, state as PdfRenderingGraphicsState, false, ancestors);
                            } else if (patternType == 2) {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = ViewToolbox(state, pattern);
                            }
                        }
                    } else {
                        double[] color = new double[state.FillColorSpace.ColorComponentCount];

                        Array.Copy(doubleOperands, 1, color, 0, color.Length);

                        state.FillColor = color;
                    }
                }
            } else if (op == PdfContentStreamOperatorType.RG) {
                // SaveActivity runs before the component count is read, so the array size follows
                // the stroke color space that call leaves on the state. When that space has three
                // components, RG 0 0 1 copies operands 1 to 3.
                SaveActivity(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            } else if (op == PdfContentStreamOperatorType.rg) {
                // Same order as RG on the fill side, through CheckLine.
                CheckLine(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            } else if (op == PdfContentStreamOperatorType.K) {
                // Same steps as RG with DeviceCMYK. With four components, K 0 0 0 1 copies
                // operands 1 to 4.
                SaveActivity(PdfNames.DeviceCMYK);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            } else if (op == PdfContentStreamOperatorType.k) {
                CheckLine(PdfNames.DeviceCMYK);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            } else if (op == PdfContentStreamOperatorType.G) {
                SaveActivity(PdfNames.DeviceGray);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.StrokeColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.StrokeColor = color;
            } else if (op == PdfContentStreamOperatorType.g) {
                CheckLine(PdfNames.DeviceGray);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = new double[state.FillColorSpace.ColorComponentCount];

                Array.Copy(doubleOperands, 1, color, 0, color.Length);

                state.FillColor = color;
            } else if (op == PdfContentStreamOperatorType.cm) {
                // The six operands a b c d e f form the matrix, which is multiplied in place into
                // the top state's CTM. A later Q discards it along with the rest of that state.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                graphicsState.Peek().CTM.Multiply(matrix, false);
            }

            // Построение контура
            else if (op == PdfContentStreamOperatorType.m) {
                // m starts a subpath through ReduceEditor, and l adds a line point through
                // FreeStore.
                cancelList.ReduceEditor(doubleOperands[1], doubleOperands[2]);
            } else if (op == PdfContentStreamOperatorType.l) {
                cancelList.FreeStore(doubleOperands[1], doubleOperands[2]);
            } else if (op == PdfContentStreamOperatorType.re) {
                // Traces the rectangle as four points. For re 10 20 30 40 the path moves to (10,
                // 20) and adds lines to (40, 20), (40, 60) and (10, 60).
                double x_component = doubleOperands[1];
                double y_component = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                cancelList.ReduceEditor(x_component, y_component);
                cancelList.FreeStore(x_component + width, y_component);
                cancelList.FreeStore(x_component + width, y_component + height);
                cancelList.FreeStore(x_component, y_component + height);
                // ClearBitmap is the same call h makes. OpenXmlFile is then given the origin, (10,
                // 20) in the example, again.
                cancelList.ClearBitmap();
                cancelList.OpenXmlFile(x_component, y_component);
            } else if (op == PdfContentStreamOperatorType.c) {
                // c passes six coordinates to HideSymbol, while v and y pass four each to
                // ExitEditor and SortDomain.
                cancelList.HideSymbol(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            } else if (op == PdfContentStreamOperatorType.v) {
                cancelList.ExitEditor(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            } else if (op == PdfContentStreamOperatorType.y) {
                cancelList.SortDomain(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            } else if (op == PdfContentStreamOperatorType.h) {
                cancelList.ClearBitmap();
            } else if (op == PdfContentStreamOperatorType.n) {
                // n ends the path without painting, but a pending clip is still applied, so W
                // followed by n sets a clip. The visibility flag is not checked here.
                if (colorCollection != null) {
                    this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                    colorCollection = null;
                }

                PrintMenuItem();
            }

            // Параметры линий
            else if (op == PdfContentStreamOperatorType.w) {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            } else if (op == PdfContentStreamOperatorType.j) {
                // Line join and line cap operands are truncated to int before the enum cast, so
                // 1.7 becomes 1.
                graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
            } else if (op == PdfContentStreamOperatorType.J) {
                graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
            } else if (op == PdfContentStreamOperatorType.d) {
                // The dash phase is the numeric operand, and the dash array is the first object
                // operand converted by DeviceTable.EditComponent.
                graphicsState.Peek().DashPhase = doubleOperands[1];
                graphicsState.Peek().DashPattern = DeviceTable.EditComponent(objectOperands[0] as PdfCosArray);
            }

            // Рисование контура
            else if (op == PdfContentStreamOperatorType.S) {
                // When hidden, nothing is stroked and the pending clip is not applied, but
                // PrintMenuItem still clears both. The clip goes to currentFilter after the stroke
                // call, so the stroke is issued before the clip changes.
                if (this.previousContainer) {
                    this.cancelInstance(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.s) {
                if (this.previousContainer) {
                    // s closes the subpath with ClearBitmap, the h call, before stroking; S
                    // strokes the path as built.
                    cancelList.ClearBitmap();

                    this.cancelInstance(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if ((op == PdfContentStreamOperatorType.f) || (op == PdfContentStreamOperatorType.F)) {
                if (this.previousContainer) {
                    // f and F share the NonZero rule; f* below differs only in using EvenOdd.
                    this.wrapperHeader(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZero, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.fAsterisk) {
                if (this.previousContainer) {
                    this.wrapperHeader(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.b) {
                if (this.previousContainer) {
                    // b and b* close the subpath first and then call lastUserData. B and B* call
                    // it on the path as built.
                    cancelList.ClearBitmap();

                    this.lastUserData(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZero, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.bAsterisk) {
                if (this.previousContainer) {
                    cancelList.ClearBitmap();

                    this.lastUserData(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.B) {
                if (this.previousContainer) {
                    this.lastUserData(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZero, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            } else if (op == PdfContentStreamOperatorType.BAsterisk) {
                if (this.previousContainer) {
                    this.lastUserData(cancelList, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);

                    if (colorCollection != null) {
                        this.currentFilter(colorCollection, (PdfRenderingGraphicsState)graphicsState.Peek(), timerDisposed, false);
                        colorCollection = null;
                    }
                }

                PrintMenuItem();
            }

            // Отсечение
            else if (op == PdfContentStreamOperatorType.W) {
                // W marks the current path as the pending clip, which takes effect only when the
                // next painting or n operator runs. A path holding one coordinate pair whose first
                // operator code is 0 first gets a FreeStore back to that same point and is closed,
                // so the clip receives a closed path rather than a lone point.
                if (cancelList.PointsCount == 2) {
                    if (cancelList.Operators[cancelList.OperatorsStart] == 0) {
                        cancelList.FreeStore(cancelList.Points[cancelList.PointsStart], cancelList.Points[cancelList.PointsStart + 1]);
                        cancelList.ClearBitmap();
                    }
                }

                colorCollection = cancelList;

                timerDisposed = PdfFillMode.NonZero;
            } else if (op == PdfContentStreamOperatorType.WAsterisk) {
                // W* handles the same one-pair case by returning. No clip is recorded, and any
                // earlier pending clip and fill rule stay as they were.
                if (cancelList.PointsCount == 2) {
                    if (cancelList.Operators[cancelList.OperatorsStart] == 0) {
                        return;
                    }
                }

                colorCollection = cancelList;

                timerDisposed = PdfFillMode.EvenOdd;
            }

            // Градиентная заливка
            else if (op == PdfContentStreamOperatorType.sh) {
                // sh resolves the named shading resource. No pattern matrix applies, so the
                // shading's CTM is a copy of the current state's CTM.
                if (this.previousContainer) {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = ViewToolbox(graphicsState.Peek(), shadingName);
                    this.previousKeywords(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
                }
            }

            // Внешние объекты (изображения и формы)
            else if (op == PdfContentStreamOperatorType.Do) {
                // Do looks up the named XObject. In the error cases below,
                // ThrowExceptionForAnyErrors throws before recording, other modes record an error,
                // and IgnoreAllErrors also throws after recording. The remaining modes carry on.
                if (this.previousContainer) {
                    PdfCosName objectName = objectOperands[0] as PdfCosName;

                    PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(objectName);

                    if (xObject != null) {
                        PdfCosStream contentStream = xObject as PdfCosStream;

                        // An XObject that is not a stream records InvalidObjectType, and because
                        // contentStream stays null nothing is drawn.
                        if (contentStream == null) {
                            switch (filterCount) {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(AssistantSet.EditComponent(348) + objectName.Value + AssistantSet.EditComponent(365));

                                default:

                                    PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.InvalidObjectType, AssistantSet.EditComponent(348) + objectName.Value + AssistantSet.EditComponent(365));
                                    rootCaption.Add(error);

                                    if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                        throw new PdfInvalidDataException(error.Message);
                                    }

                                    break;
                            }
                        } else {
                            // A stream with no data records MissingImageData, yet processing still
                            // goes on to the Subtype check.
                            if ((contentStream.InternalStream == null) || (contentStream.InternalStream.Length == 0)) {
                                switch (filterCount) {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(AssistantSet.EditComponent(412) + objectName.Value);

                                    default:

                                        PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.MissingImageData, AssistantSet.EditComponent(412) + objectName.Value);
                                        rootCaption.Add(error);

                                        if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                            throw new PdfInvalidDataException(error.Message);
                                        }

                                        break;
                                }
                            }
                        }

                        PdfCosName subType;

                        if (contentStream != null) {
                            // Subtype is compared with two stored names; any other Subtype, or
                            // none, draws nothing.
                            subType = contentStream[PdfNames.Subtype] as PdfCosName;

                            if (subType != null) {
                                if (subType.Value == AssistantSet.EditComponent(463)) {
                                    // A decoded image with a stream is drawn through containerList
                                    // when it is a mask and optionsMap otherwise. A null result or
                                    // a null ImageStream falls through to the MissingImageData
                                    // error.
                                    PdfVisualImage details = PdfImageDecoder.Decode(contentStream, true, true, false, this.categoryList);

                                    if (details != null) {
                                        if (details.ImageStream != null) {
                                            if (details.IsImageMask) {
                                                containerList(new GraphicImage(new ImageRenderingSurface(details, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            } else {
                                                optionsMap(new GraphicImage(new ImageRenderingSurface(details, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                            }

                                            return;
                                        }
                                    }

                                    switch (filterCount) {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException(AssistantSet.EditComponent(476) + objectName.Value + AssistantSet.EditComponent(511));

                                        default:

                                            PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.MissingImageData, AssistantSet.EditComponent(476) + objectName.Value + AssistantSet.EditComponent(511));
                                            rootCaption.Add(error);

                                            if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                                throw new PdfInvalidDataException(error.Message);
                                            }

                                            break;
                                    }
                                } else if (subType.Value == AssistantSet.EditComponent(554)) {
                                    // Parent is set on the form stream only for the logCollection
                                    // call, linking it to the enclosing container, and is set back
                                    // to null afterwards. The ancestors set is passed along.
                                    contentStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

                                    this.logCollection(contentStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);

                                    contentStream[PdfNames.Parent] = null;

                                    return;
                                }
                            }
                        }
                    } else {
                        // A name with no XObject resource records MissingObject.
                        switch (filterCount) {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssistantSet.EditComponent(348) + objectName.Value + AssistantSet.EditComponent(565));

                            default:

                                PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.MissingObject, AssistantSet.EditComponent(348) + objectName.Value + AssistantSet.EditComponent(565));
                                rootCaption.Add(error);

                                if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                    throw new PdfInvalidDataException(error.Message);
                                }

                                break;
                        }
                    }
                }
            } else if (op == PdfContentStreamOperatorType.BI) {
                // Inline images are skipped when hidden, after their image data is read here.
                PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, categoryList);
                if (!this.previousContainer) {
                    return;
                }

                // Drawn the same way as a Do image: masks through containerList, other images
                // through optionsMap.
                if (image != null) {
                    if (image.ImageStream != null) {
                        if (image.IsImageMask) {
                            containerList(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            return;
                        }

                        optionsMap(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        return;
                    }
                }

                // A failed or empty inline image records MissingImageData under the same mode
                // rules as Do.
                switch (filterCount) {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(AssistantSet.EditComponent(604));

                    default:

                        PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.MissingImageData, AssistantSet.EditComponent(604));
                        rootCaption.Add(error);

                        if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                            throw new PdfInvalidDataException(error.Message);
                        }

                        break;
                }
            }

            // Текст
            else if (op == PdfContentStreamOperatorType.BT) {
                // BT stamps the state with the next counter value; the third BT after counting
                // starts at 0 stores 3. Tm and Tlm are set to the same identity matrix object, and
                // CloneOptions, the running glyph position, gets its own identity matrix.
                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                valuesHeader++;

                rendering.ChangeMethod = valuesHeader;

                rendering.Tm = new PdfMatrix();
                rendering.Tlm = rendering.Tm;

                rendering.CloneOptions = new PdfMatrix();
            } else if (op == PdfContentStreamOperatorType.ET) {
                // ET passes any text clip collected in DisposeSelection to currentFilter with
                // NonZero and true, then clears it.
                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                if (rendering.DisposeSelection != null) {
                    currentFilter(rendering.DisposeSelection, rendering, PdfFillMode.NonZero, true);
                    rendering.DisposeSelection = null;
                }
            } else if (op == PdfContentStreamOperatorType.Tm) {
                // Tm and Tlm share the new matrix. CloneOptions gets a separate copy because glyph
                // advances translate it in place.
                PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                rendering.Tm = textMatrix;
                rendering.Tlm = textMatrix;

                rendering.CloneOptions = new PdfMatrix(textMatrix);
            } else if (op == PdfContentStreamOperatorType.Tr) {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
            } else if (op == PdfContentStreamOperatorType.Tz) {
                // Tz is a percentage: Tz 80 stores 0.8.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            } else if (op == PdfContentStreamOperatorType.Ts) {
                graphicsState.Peek().TextRise = doubleOperands[1];
            } else if (op == PdfContentStreamOperatorType.Tc) {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            } else if (op == PdfContentStreamOperatorType.Tw) {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            } else if (op == PdfContentStreamOperatorType.TL) {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            } else if (op == PdfContentStreamOperatorType.Td) {
                // Tlm is translated in place, and Tm and CloneOptions are rebuilt as copies of it,
                // so glyph advances made on CloneOptions during a line never move the line start.
                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();
                rendering.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                rendering.Tm = new PdfMatrix(rendering.Tlm);

                rendering.CloneOptions = new PdfMatrix(rendering.Tlm);
            } else if (op == PdfContentStreamOperatorType.TD) {
                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                // TD also sets the leading to minus ty: TD 0 -14 stores 14, which a later T* uses.
                rendering.TextLeading = -doubleOperands[2];

                rendering.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                rendering.Tm = new PdfMatrix(rendering.Tlm);

                rendering.CloneOptions = new PdfMatrix(rendering.Tlm);
            } else if (op == PdfContentStreamOperatorType.TStar) {
                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                // Moves down by the leading. With TextLeading 14, Tlm is translated by (0, -14).
                rendering.Tlm.Translate(0, -rendering.TextLeading);
                rendering.Tm = new PdfMatrix(rendering.Tlm);

                rendering.CloneOptions = new PdfMatrix(rendering.Tlm);
            } else if (op == PdfContentStreamOperatorType.Tf) {
                // TestMethod resolves the font, or a substitute for a missing one, and also sets
                // FontDictionary on the state. The size is stored as given.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                rendering.OpenAspect = TestMethod(rendering, fontName);
                rendering.FontSize = fontSize;
            } else if ((op == PdfContentStreamOperatorType.Tj) || (op == PdfContentStreamOperatorType.TJ)) {
                // Strings are laid out only while visible, so a hidden text run also leaves
                // CloneOptions where it was.
                if (this.previousContainer) {
                    FreePath(objectOperands[0]);
                }
            } else if (op == PdfContentStreamOperatorType.SingleQuote) {
                if (this.previousContainer) {
                    // The single quote moves to the next line exactly like T* and then shows its
                    // string.
                    PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                    rendering.Tlm.Translate(0, -rendering.TextLeading);
                    rendering.Tm = new PdfMatrix(rendering.Tlm);

                    rendering.CloneOptions = new PdfMatrix(rendering.Tlm);

                    FreePath(objectOperands[0]);
                }
            } else if (op == PdfContentStreamOperatorType.DoubleQuote) {
                if (this.previousContainer) {
                    PdfRenderingGraphicsState rendering = (PdfRenderingGraphicsState)graphicsState.Peek();

                    // In the double quote, operand 1 is word spacing and operand 2 is character
                    // spacing. Both stay set after the string is shown.
                    rendering.WordSpacing = doubleOperands[1];
                    rendering.CharacterSpacing = doubleOperands[2];

                    rendering.Tlm.Translate(0, -rendering.TextLeading);
                    rendering.Tm = new PdfMatrix(rendering.Tlm);

                    rendering.CloneOptions = new PdfMatrix(rendering.Tlm);

                    FreePath(objectOperands[0]);
                }
            }

            // Неизвестный оператор
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op)) {
                string exceptionMessage = AssistantSet.EditComponent(689);

                switch (filterCount) {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(exceptionMessage);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        break;
                    default:
                        return;
                }

                PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.InvalidPageContentToken, exceptionMessage);
                rootCaption.Add(error);

                if ((filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) || (filterCount == PdfRenderingErrorHandling.IgnorePageContentErrors)) {
                    throw new PdfInvalidPageContentException(exceptionMessage);
                }
            }
        }

        #region Method: HandleEndParsing

        /// <summary>
        /// Nothing is done when the stream ends, so a path or pending clip that no painting
        /// operator used is not drawn here.
        /// </summary>
        public override void HandleEndParsing() {
        }

        #endregion

        /// <summary>
        /// Applies an ExtGState resource to the given state in place. Each numeric entry falls back
        /// to the state's current value, so absent keys leave that value unchanged, and a missing
        /// resource changes nothing.
        /// </summary>
        private void CopySolution(PdfCosName stateName, PdfGraphicsState state) {
            PdfCosDictionary extGState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);

            if (extGState != null) {
                state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)((int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)((int)state.LineCap)));
                state.LineJoin = (PdfLineJoin)((int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)((int)state.LineJoin)));
                state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A dictionary SMask builds a soft mask using lastLock. A name equal to a stored
                // value clears the mask, and any other value keeps the current mask.
                PdfCosDictionary sMaskDictionary = extGState[PdfNames.SMask] as PdfCosDictionary;

                if (sMaskDictionary != null) {
                    (state as PdfRenderingGraphicsState).ExitAddin = GraphicSoftMask.UpdateTreeNode(sMaskDictionary, lastLock);
                } else {
                    PdfCosName smaskName = extGState[PdfNames.SMask] as PdfCosName;
                    if (smaskName != null) {
                        if (smaskName.Value == AssistantSet.EditComponent(762)) {
                            (state as PdfRenderingGraphicsState).ExitAddin = null;
                        }
                    }
                }

                // sessionMap is invoked after the line, alpha and mask updates and before the
                // blend mode is read, so it sees every new value except BlendMode.
                sessionMap(state as PdfRenderingGraphicsState);

                // The blend mode defaults to a stored name, one other stored name is mapped to
                // that default, and the first character is dropped before a case-insensitive
                // Enum.Parse. A parse failure is swallowed, which leaves BlendMode unchanged and
                // skips namesList.
                try {
                    string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, AssistantSet.EditComponent(773));

                    if (blendMode == AssistantSet.EditComponent(788)) {
                        blendMode = AssistantSet.EditComponent(773);
                    }

                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    namesList(state as PdfRenderingGraphicsState);
                } catch {
                }
            }
        }

        /// <summary>
        /// Resolves a shading by resource name and defers to the dictionary overload. An unknown
        /// name gives a null dictionary and so a null result.
        /// </summary>
        private GraphicShading ViewToolbox(PdfGraphicsState state, PdfCosName shadingName) {
            PdfCosDictionary shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);

            return ViewToolbox(state, shadingDictionary);
        }

        /// <summary>
        /// Accepts a shading dictionary or a pattern dictionary. A PatternType key marks a pattern,
        /// whose Matrix is read and whose Shading entry is used instead. Returns null when no
        /// shading dictionary remains or IncreaseCommand returns null.
        /// </summary>
        private GraphicShading ViewToolbox(PdfGraphicsState state, PdfCosDictionary shadingDictionary) {
            GraphicShading result = null;
            PdfMatrix matrix = null;

            if (shadingDictionary != null) {
                if (shadingDictionary[PdfNames.PatternType] != null) {
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

                    if (matrixArray != null) {
                        double[] matrixComponents = DeviceTable.EditComponent(matrixArray);
                        // The first six numbers of the Matrix array become the pattern matrix, so
                        // the array must hold at least six.
                        matrix = new PdfMatrix(matrixComponents[0], matrixComponents[1], matrixComponents[2], matrixComponents[3], matrixComponents[4], matrixComponents[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null) {
                    result = GraphicShading.IncreaseCommand(shadingDictionary, lastLock);
                }
            }

            // A pattern matrix becomes both Matrix and CTM, so the state's CTM is not used.
            // Without one, Matrix is the identity and CTM is a copy of the state's CTM.
            if (result != null) {
                if (matrix != null) {
                    result.Matrix = matrix;
                    result.CTM = matrix;
                } else {
                    result.Matrix = new PdfMatrix();
                    result.CTM = new PdfMatrix(state.CTM);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the font for a Tf name. A missing resource is reported and replaced by a built
        /// Type1 dictionary, and the dictionary is stored on the state. The font object then comes
        /// from the per-resolver cache, the shared object-number cache, or a builder chosen from
        /// Subtype, CharProcs and DescendantFonts, checked in that order.
        /// </summary>
        private ServerManager TestMethod(PdfGraphicsState state, PdfCosName fontName) {
            ServerManager resultFont = null;
            // Key for timerEnabled: a stored prefix followed by the resource name, so repeated Tf
            // operators with the same name reuse one font object.
            string fontIdentifier = AssistantSet.EditComponent(895) + fontName.Value;

            PdfCosObject fontObject = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
            long initialRefNumber = 0;

            if (fontObject == null) {
                #region Если объект Font является пустым, то выводим информацию об ошибке
                // Missing font: ThrowExceptionForAnyErrors throws, other modes record
                // MissingObject, and IgnoreAllErrors throws after recording. The remaining modes
                // continue with the substitute below.
                string exceptionMessage = AssistantSet.EditComponent(900) + fontName.Value + AssistantSet.EditComponent(911);

                switch (filterCount) {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(exceptionMessage);

                    default:

                        PdfRenderingError error = new PdfRenderingError(pathLength, PdfRenderingErrorType.MissingObject, exceptionMessage);
                        rootCaption.Add(error);

                        if (filterCount == PdfRenderingErrorHandling.IgnoreAllErrors) {
                            throw new PdfInvalidPageContentException(exceptionMessage);
                        }
                        break;
                }
                #endregion

                #region Работаем с объектом fontObject
                // The substitute is a new dictionary with Type, Subtype, Encoding and BaseFont
                // set. Its object number stays 0, so it is cached only by name.
                fontObject = new PdfCosDictionaryContainer();

                (fontObject as PdfCosDictionary)[PdfNames.Type] = PdfNames.Font;
                (fontObject as PdfCosDictionary)[PdfNames.Subtype] = PdfNames.Type1;
                (fontObject as PdfCosDictionary)[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                (fontObject as PdfCosDictionary)[PdfNames.BaseFont] = new PdfCosName(AssistantSet.EditComponent(944));
                #endregion
            } else {
                #region Проверяем, что fontObject является типом PdfCosDictionaryContainer. Если да, то записываем .OriginalObjectNumber, else задаем переменной 0

                PdfCosDictionaryContainer fontObjectWithContainer = fontObject as PdfCosDictionaryContainer;

                if (fontObjectWithContainer != null) {
                    initialRefNumber = fontObjectWithContainer.OriginalObjectNumber;
                }
                #endregion
            }

            // Set on every call, including cache hits, so FontDictionary matches the current Tf
            // name.
            state.FontDictionary = fontObject as PdfCosDictionary;

            #region Работа со значением словаря с базовыми объектами текущего шрифта

            // The name cache is checked first. The shared cache is used only for a nonzero object
            // number, so the same font object reached under another resource name can still be
            // shared.
            if (timerEnabled.ContainsKey(fontIdentifier)) {
                resultFont = (ServerManager)timerEnabled[fontIdentifier];
            } else if (initialRefNumber != 0 && firstVariable.ContainsKey(initialRefNumber)) {
                resultFont = (ServerManager)firstVariable[initialRefNumber];
            } else {
                #region Получаем атрибуты значений словаря с базовыми объектами шрифта

                PdfCosName fontType = (fontObject as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descFonts = (fontObject as PdfCosDictionary)[PdfNames.DescendantFonts];
                PdfCosObject charProcs = (fontObject as PdfCosDictionary)[PdfNames.CharProcs];
                #endregion

                #region Работа с .FontType для типа графического шрифта (различные варианты базового шрифта)

                // Subtype picks the builder by comparing with five stored names: one uses
                // EditComponent, one uses UpdateTreeNode, and the others use SortPane. Without a
                // Subtype, CharProcs selects UpdateTreeNode, DescendantFonts selects
                // EditComponent, and SortPane is the fallback.
                if (fontType != null) {
                    if (fontType.Value == AssistantSet.EditComponent(965)) {

                        resultFont = MemoryCollection.EditComponent(fontObject as PdfCosDictionary, this.containerSet);

                    } else if (fontType.Value == AssistantSet.EditComponent(978)) {

                        resultFont = MemoryCollection.SortPane(fontObject as PdfCosDictionary, this.containerSet);

                    } else if (fontType.Value == AssistantSet.EditComponent(991)) {

                        resultFont = MemoryCollection.SortPane(fontObject as PdfCosDictionary, this.containerSet);

                    } else if (fontType.Value == AssistantSet.EditComponent(1008)) {

                        resultFont = MemoryCollection.SortPane(fontObject as PdfCosDictionary, this.containerSet);

                    } else if (fontType.Value == AssistantSet.EditComponent(1027)) {

                        resultFont = MemoryCollection.UpdateTreeNode(fontObject as PdfCosDictionary);

                    } else {
                        resultFont = MemoryCollection.SortPane(fontObject as PdfCosDictionary, this.containerSet);
                    }
                } else if (charProcs != null) {

                    resultFont = MemoryCollection.UpdateTreeNode(fontObject as PdfCosDictionary);

                } else if (descFonts != null) {

                    resultFont = MemoryCollection.EditComponent(fontObject as PdfCosDictionary, this.containerSet);

                } else {

                    resultFont = MemoryCollection.SortPane(fontObject as PdfCosDictionary, this.containerSet);
                }

                // Only non-null results are cached, so a failed build is tried again at the next
                // Tf with that name.
                if (resultFont != null) {
                    timerEnabled[fontIdentifier] = resultFont;

                    if (initialRefNumber != 0) {
                        firstVariable[initialRefNumber] = resultFont;
                    }
                }

                #endregion
            }
            #endregion

            return resultFont;
        }

        /// <summary>
        /// Lays out one Tj, TJ, single quote or double quote operand. With no font resolved,
        /// nothing happens. A new FormatPlugin list collects the glyphs of this run, and namesCount
        /// receives the state once every element is processed.
        /// </summary>
        private void FreePath(PdfCosObject text) {
            PdfRenderingGraphicsState rendering = graphicsState.Peek() as PdfRenderingGraphicsState;

            if (rendering.OpenAspect == null) {
                return;
            }

            rendering.FormatPlugin = new List<GlyphDisplayContext>();

            if (text.Type == PdfCosObjectType.Array) {
                PdfCosArray textArray = text as PdfCosArray;

                // TJ numbers are in thousandths of text space and move the position backwards:
                // -250 at font size 12 gives -(-250 × 12 × 0.001) = 3, which is passed to
                // ProcessRegistry. Elements that are neither strings nor numbers are skipped.
                for (int index = 0; index < textArray.Length; index++) {
                    if (textArray[index].Type == PdfCosObjectType.String) {
                        ToggleClient(rendering, (PdfCosString)textArray[index]);
                    } else if (textArray[index].Type == PdfCosObjectType.Number) {
                        ProcessRegistry(rendering, -((textArray[index] as PdfCosNumber).Value * rendering.FontSize * 0.001));
                    }
                }
            } else if (text.Type == PdfCosObjectType.String) {
                PdfCosString textString = text as PdfCosString;

                ToggleClient(rendering, textString);
            }

            namesCount(rendering);
            cancelList.ExtractTemplate();

        }

        /// <summary>
        /// Walks the string bytes. At each step the font's FormatAssembly decodes one character
        /// code and reports how many bytes it used, so one-byte and multi-byte encodings share this
        /// loop. The offset advances only by bytesCount, which must therefore be positive.
        /// </summary>
        private void ToggleClient(PdfRenderingGraphicsState state, PdfCosString text) {
            byte[] textBytes = text.BinaryValue;

            int offset = 0;
            int bytesCount = 0;
            int charCode = 0;
            int glyphIndex = -1;

            while (offset < textBytes.Length) {
                charCode = state.OpenAspect.FormatAssembly.ReduceAssistant(textBytes, offset, out bytesCount);
                glyphIndex = state.OpenAspect.FormatAssembly.DisconnectDomain(charCode);

                // Codes with a negative glyph index produce no glyph and no advance, but their
                // bytes are still consumed.
                if (glyphIndex >= 0) {
                    this.EnableFunction(state, glyphIndex);
                }

                // 32 - код пробела
                if (charCode == 32 && bytesCount == 1) {
                    this.ProcessRegistry(state, state.WordSpacing);
                }

                offset += bytesCount;
            }
        }

        /// <summary>
        /// Moves the running glyph position CloneOptions. When OpenAspect.DisableStream is true it
        /// moves along x, scaled by HorizontalScaling; otherwise it moves along y without scaling.
        /// With HorizontalScaling 0.5, an offset of 3 moves x by 1.5.
        /// </summary>
        private void ProcessRegistry(PdfRenderingGraphicsState state, double offset) {
            if (state.OpenAspect.DisableStream) {
                state.CloneOptions.Translate(offset * state.HorizontalScaling, 0);
            } else {
                state.CloneOptions.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. charCode is the value from DisconnectDomain, converted again through
        /// SplitAssembly. The glyph origin is CloneOptions times a font matrix; the glyph is
        /// appended to FormatPlugin, an outline may be attached, and CloneOptions is advanced by
        /// the glyph width.
        /// </summary>
        private void EnableFunction(PdfRenderingGraphicsState state, int charCode) {
            // Font matrix: font size 12, horizontal scaling 1 and rise 2 give (12, 0, 0, 12, 0,
            // 2).
            PdfMatrix grafState = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            int glyphIndex = state.OpenAspect.SplitAssembly(charCode);

            PdfMatrix origCTM = null;
            PdfMatrix glyphMatrix;
            GlyphDisplayContext glyph;

            double glyphWidth;
            double drawLeft;
            double drawUp;

            // When DisableStream is false, CloneOptions is saved and then shifted back by
            // PrintRegistry's values at indices 3 and 4, in thousandths of the font size; 500 at
            // size 10 shifts by 5. The saved copy is restored at the end.
            if (!state.OpenAspect.DisableStream) {
                origCTM = new PdfMatrix(state.CloneOptions);

                state.OpenAspect.PrintRegistry(charCode, versionCache);

                drawLeft = versionCache[3] * 0.001;
                drawUp = versionCache[4] * 0.001;

                drawLeft = drawLeft * state.FontSize;
                drawUp = drawUp * state.FontSize;

                state.CloneOptions.Translate(-drawLeft, -drawUp);
            }

            glyphMatrix = new PdfMatrix(state.CloneOptions);
            glyphMatrix.Multiply(grafState);

            // The first glyph of a run sets ExitQueue to its matrix with the translation zeroed,
            // keeping only scale, rotation and skew for the whole run.
            if (state.FormatPlugin.Count == 0) {
                state.ExitQueue = new PdfMatrix(glyphMatrix);
                state.ExitQueue.TX = 0;
                state.ExitQueue.TY = 0;
            }

            glyph = new GlyphDisplayContext();
            glyph.GlyphIndex = glyphIndex;
            glyph.X = glyphMatrix.TX;
            glyph.Y = glyphMatrix.TY;

            state.FormatPlugin.Add(glyph);

            // EditFile refills versionCache, and index 2 is taken as the glyph width.
            bool isObservable = state.OpenAspect.EditFile(charCode, versionCache);

            glyphWidth = versionCache[2];

            // An outline is built unless the font's EnablePath.SaveActivity equals
            // ToolbarResolver.uriMap, or the glyph is code 32 with index 0 and
            // FormatAssembly.ClearBitmap equals a stored name. A BaseFont equal to another stored
            // name zeroes only the width passed to UpdateMenu; the advance below still reads
            // versionCache[2].
            if (state.OpenAspect.ConnectAddin.EnablePath.SaveActivity != ToolbarResolver.uriMap) {
                if (!((charCode == 32) && (glyphIndex == 0) && (state.OpenAspect.FormatAssembly.ClearBitmap == AssistantSet.EditComponent(1040)))) {
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == AssistantSet.EditComponent(1073)) {
                        glyphWidth = 0;
                    }

                    cancelList.ExtractTemplate();

                    GlyphDefinition glyphObject = state.OpenAspect.ConnectAddin.EnablePath.UpdateMenu(glyphIndex, state.OpenAspect, glyphWidth, cancelList);
                    glyph.VectorGlyph = glyphObject;
                }
            }

            // With DisableStream true, width 600 at size 10 with Tc 0.5 and scaling 1 gives (600 ×
            // 0.001 × 10 + 0.5) × 1 = 6.5 along x. Otherwise PrintRegistry refills versionCache,
            // the saved position is restored, and the move is along y without horizontal scaling.
            if (state.OpenAspect.DisableStream) {
                double Tx = ((versionCache[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
                state.CloneOptions.Translate(Tx, 0);
            } else {
                state.OpenAspect.PrintRegistry(charCode, versionCache);
                double Ty = ((versionCache[2] * 0.001 * state.FontSize) + state.CharacterSpacing);

                state.CloneOptions = origCTM;
                state.CloneOptions.Translate(0, Ty);
            }
        }

        /// <summary>
        /// Decides the visibility of a BDC property dictionary. With no optional-content
        /// properties, or a Type that matches neither stored name, the result is true. One Type
        /// value is judged as a single group; the other combines its groups by a policy.
        /// </summary>
        internal bool SplitReference(PdfCosDictionary properties, PdfLayerRenderTarget target) {
            bool result = true;

            if (categoryInitialized != null) {
                string typeName = properties.GetKeyValueAsString(PdfNames.Type, "");

                #region Processing for OCG views

                if (typeName == AssistantSet.EditComponent(1088)) {
                    result = this.DisconnectSolution(properties, target);
                } else

                #endregion

                #region Processing for OCMD views

                if (typeName == AssistantSet.EditComponent(1097)) {

                    PdfCosArray ocgReferences = properties[PdfNames.OCGs] as PdfCosArray;

                    // OCGs может содержать как массив групп, так и одну группу
                    if (ocgReferences == null) {
                        PdfCosDictionary reference = properties[PdfNames.OCGs] as PdfCosDictionary;

                        if (reference != null) {
                            ocgReferences = new PdfCosArray();
                            ocgReferences.Add(reference);
                        }
                    }

                    // With no usable OCGs entry the result stays true.
                    if (ocgReferences != null) {
                        bool[] ocgVisibles = new bool[ocgReferences.Length];

                        for (int i = 0; i < ocgReferences.Length; i++) {
                            // Each element is cast to a dictionary and judged by
                            // DisconnectSolution for the same target.
                            ocgVisibles[i] = this.DisconnectSolution(ocgReferences[i] as PdfCosDictionary, target);
                        }

                        // The policy defaults to the stored value that ORs the flags. For flags
                        // {true, false}, the AND policy gives false, the OR policy true, the
                        // negated OR false and the negated AND true. An unrecognised policy leaves
                        // true, and an empty array gives true for AND and false for OR.
                        string policy = properties.GetKeyValueAsString(PdfNames.P, AssistantSet.EditComponent(1108));

                        if (policy == AssistantSet.EditComponent(1121)) {
                            result = true;

                            for (int i = 0; i < ocgVisibles.Length; i++) {
                                result = result && ocgVisibles[i];
                            }
                        } else if (policy == AssistantSet.EditComponent(1108)) {
                            result = false;

                            for (int i = 0; i < ocgVisibles.Length; i++) {
                                result = result || ocgVisibles[i];
                            }
                        } else if (policy == AssistantSet.EditComponent(1134)) {
                            result = false;

                            for (int i = 0; i < ocgVisibles.Length; i++) {
                                result = result || ocgVisibles[i];
                            }

                            result = !result;
                        } else if (policy == AssistantSet.EditComponent(1149)) {
                            result = true;

                            for (int i = 0; i < ocgVisibles.Length; i++) {
                                result = result && ocgVisibles[i];
                            }

                            result = !result;
                        }
                    }
                }

                #endregion
            }

            return result;
        }

        /// <summary>
        /// Visibility of one group. It starts from the group's custom ViewState entry equal to a
        /// stored value, Usage View can then override it, and for Print or Export targets the
        /// matching usage entry overrides again. Values other than the two stored states keep the
        /// previous result.
        /// </summary>
        private bool DisconnectSolution(PdfCosDictionary group, PdfLayerRenderTarget target) {
            // The None target counts as visible without reading the group.
            if (target == PdfLayerRenderTarget.None) {
                return true;
            }

            bool result = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == AssistantSet.EditComponent(1164);

            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null) {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                if (view != null) {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (viewState == AssistantSet.EditComponent(1164)) {
                        result = true;
                    } else if (viewState == AssistantSet.EditComponent(1171)) {
                        result = false;
                    }
                }

                PdfCosDictionary print;
                PdfCosDictionary export;

                // Only Print and Export read a further usage entry. If View sets false and Print
                // sets true, a Print target sees true, while an Export target with no Export entry
                // keeps false.
                switch (target) {
                    case PdfLayerRenderTarget.Print:

                        print = usage[PdfNames.Print] as PdfCosDictionary;

                        if (print != null) {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printState == AssistantSet.EditComponent(1164)) {
                                result = true;
                            } else if (printState == AssistantSet.EditComponent(1171)) {
                                result = false;
                            }
                        }

                        break;

                    case PdfLayerRenderTarget.Export:

                        export = usage[PdfNames.Export] as PdfCosDictionary;

                        if (export != null) {
                            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (exportState == AssistantSet.EditComponent(1164)) {
                                result = true;
                            } else if (exportState == AssistantSet.EditComponent(1171)) {
                                result = false;
                            }
                        }

                        break;
                }
            }

            return result;
        }
    }
}
