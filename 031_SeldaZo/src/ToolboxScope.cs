/*
 * Interprets a PDF page content stream one operator at a time, keeping a stack of rendering
 * graphics states, the path being built, a pending clip path, the text position and a
 * marked-content visibility stack. Finished output goes to the delegate fields set by the owner:
 * stroked or filled paths, clips, shadings, images, the other XObject subtype, and shown text.
 * HandleOperator is the entry point for each operator. It first updates optional-content
 * visibility, then changes state or emits output, and reports bad content by throwing, recording
 * into renderingErrors, or both, depending on errorHandling. Path operators extend currentPath
 * until a painting operator or n hands it out and ResetPath starts over; W and W* only mark the
 * path, and the clip is applied after painting. Text operators move the text matrices, LoadFont
 * resolves fonts through a per-instance cache and a caller-shared cache, and ShowText, ShowString
 * and ShowGlyph turn string bytes into positioned glyph records.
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
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;

namespace SeldaZo
{
    internal partial class ToolboxScope : PdfContentParser
    {
        #region fields...

        /// <summary>
        /// Page number stamped into every PdfRenderingError this parser records.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Graphics states popped by Q are kept here and handed out again by RentGraphicsState, so
        /// repeated q/Q pairs reuse a few objects instead of allocating one per q.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> statePool;
        /// <summary>
        /// Caller-owned list that errors are appended to; it is not cleared here, so it may already
        /// hold entries from earlier work.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;
        /// <summary>
        /// Chooses how ResetPath starts the next path: true builds a new GraphicPath each time,
        /// false rewinds and reuses the same currentPath object.
        /// </summary>
        private bool allocateNewPaths;
        /// <summary>
        /// Option value passed unchanged to GraphicSoftMask.RebuildGroup and
        /// GraphicShading.FormatDockingPane.
        /// </summary>
        private int renderingOptions;
        /// <summary>
        /// When null, BatchBuildMenu skips its checks and reports every marked section as visible.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// Selects which usage entry IsGroupVisible consults. None turns off marked-content
        /// tracking in HandleOperator, so BDC, BMC and EMC then leave contentVisible at true.
        /// </summary>
        private PdfLayerRenderTarget layerTarget;
        /// <summary>
        /// One entry per open BDC or BMC section, holding the effective visibility inside it; EMC
        /// pops and restores from the new top.
        /// </summary>
        private Stack<bool> visibilityStack;
        /// <summary>
        /// Effective visibility for the current operator. While false, painting, sh, Do, inline
        /// image and text-showing operators produce no output, though path and state operators
        /// still run.
        /// </summary>
        private bool contentVisible;

        /// <summary>
        /// A new GUID string is generated for each instance.
        /// </summary>
        private readonly string parserId;
        private Dictionary<string, PdfColorSpace> colorSpaces;
        /// <summary>
        /// Fonts loaded by this instance, keyed by a fixed prefix plus the font resource name, so a
        /// second Tf with the same name skips font construction.
        /// </summary>
        private Dictionary<string, object> fontsByKey;
        /// <summary>
        /// Cache passed in by the constructor's caller and stored by reference, keyed by the font
        /// dictionary's original object number; LoadFont adds to it, so a caller that passes the
        /// same dictionary to several parsers lets them share fonts.
        /// </summary>
        private Dictionary<long, object> fontsByObjectNumber;
        /// <summary>
        /// Scratch buffer filled by the font's InsertNode and CloneRegistry calls in ShowGlyph;
        /// index 2 is read as the glyph advance, indices 3 and 4 as the vertical-mode origin, all
        /// in thousandths of the font size.
        /// </summary>
        private double[] glyphMetrics;

        /// <summary>
        /// Path under construction; its tail item, DetachTextFile, is what m and re inspect to
        /// merge consecutive moves.
        /// </summary>
        private GraphicPath currentPath;
        /// <summary>
        /// MoveTo item that a reused path is rewound to; a path holding nothing but it has
        /// PointCount 2, which W and W* treat as empty.
        /// </summary>
        private GraphicPathItem initialPathItem;
        /// <summary>
        /// Path marked by W or W* and waiting for the next painting operator or n; null when no
        /// clip is pending.
        /// </summary>
        private GraphicPath clipPath;
        /// <summary>
        /// Fill rule that goes with clipPath: NonZero after W, EvenOdd after W*.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Passed to each AddinEditor font builder call in LoadFont.
        /// </summary>
        internal PdfFontSubstitution activeNode;

        /// <summary>
        /// Copied from initialState.ClipDepth by the second constructor and exposed as ExitProject.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Counter of BT operators. Each BT increments it and writes the new value into the state's
        /// SearchMethod; the second constructor starts it from initialState.SearchMethod so
        /// numbering continues instead of restarting at zero.
        /// </summary>
        private int textObjectIndex;
        /// <summary>
        /// Passed to PdfImageDecoder.Decode and HandleInlineImage for every image decoded here; set
        /// through PrintMemory.
        /// </summary>
        protected PdfImageDecoderContext sessionSet;
        /// <summary>
        /// Chooses, for each content error, whether to throw, record, or record and then throw. The
        /// effect of a given mode differs between the branches of HandleOperator and LoadFont, so
        /// check the branch before changing a mode.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;

        #endregion

        #region delegates...

        /// <summary>
        /// These delegates are the parser's output. HandleOperator invokes them without null
        /// checks, so each one a content stream can reach must be assigned before parsing.
        /// childValues receives currentPath for S and s, with false as the last argument.
        /// </summary>
        internal ControlTree childValues;
        /// <summary>
        /// Receives currentPath for f and F with NonZero, and for f* with EvenOdd.
        /// </summary>
        internal ToolboxEditor valuesID;
        /// <summary>
        /// Receives currentPath for B and b with NonZero, and for B* and b* with EvenOdd.
        /// </summary>
        internal PaneSerializer keywordsEnabled;
        /// <summary>
        /// Receives the pending clipPath with clipFillMode and false; at ET it also receives the
        /// state's DeletePackage path with NonZero and true.
        /// </summary>
        internal MenuSet rootOptions;
        /// <summary>
        /// Called after q with the newly pushed state.
        /// </summary>
        internal PathManager lastManager;
        /// <summary>
        /// Called after Q with the state that is on top again.
        /// </summary>
        internal MethodTree queryInstance;
        /// <summary>
        /// Receives the shading built for sh, together with the current state.
        /// </summary>
        internal DatabaseService cancelCollection;
        /// <summary>
        /// Called after every gs whose resource was found, once the soft mask entry has been
        /// handled.
        /// </summary>
        internal AspectProvider nextCancel;
        /// <summary>
        /// Called only when gs parsed a blend mode without an exception.
        /// </summary>
        internal SymbolTable messageCache;
        /// <summary>
        /// Receives non-mask images from both Do and inline images.
        /// </summary>
        internal ServerResolver currentLine;
        /// <summary>
        /// Receives images whose IsImageMask is set, from both Do and inline images.
        /// </summary>
        internal ServerResolver rootName;
        /// <summary>
        /// Receives XObject streams of the non-image subtype, while their Parent entry temporarily
        /// points at the current container.
        /// </summary>
        internal FunctionService reasonInitialized;
        /// <summary>
        /// Receives tiling patterns (PatternType 1) from SCN with true and from scn with false.
        /// </summary>
        internal TreeNodeEventArgs messageEnabled;
        /// <summary>
        /// Called once per text-showing operator, after the glyph list in AddRegistry has been
        /// filled.
        /// </summary>
        internal RegistrySettings parentManager;

        #endregion

        #region constructor

        /// <summary>
        /// Starts from a fresh default rendering state, with clipDepth and textObjectIndex at zero.
        /// </summary>
        internal ToolboxScope(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool allocateNewPaths, int renderingOptions)
            : base(null, content)
        {
            parserId = Guid.NewGuid().ToString();

            // The top state left by the base constructor is replaced by a
            // PdfRenderingGraphicsState, because the handlers cast the top of the stack with as
            // and would get null for any other type.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // The initial MoveTo holds two coordinates and is kept in initialPathItem so ResetPath
            // can rewind to it when paths are reused.
            this.initialPathItem = new GraphicPathItem();
            this.initialPathItem.ItemCommand = GraphicPathType.MoveTo;
            this.initialPathItem.Points = new double[2];
            this.currentPath = new GraphicPath(initialPathItem);

            this.colorSpaces = new Dictionary<string, PdfColorSpace>();
            this.fontsByKey = new Dictionary<string, object>();
            // The caller's cache is stored by reference, so fonts added here are visible to the
            // caller.
            this.fontsByObjectNumber = fontCache;
            this.glyphMetrics = new double[64];

            this.clipDepth = 0;
            this.textObjectIndex = 0;
            // Default error mode; owners change it through ConnectQueue.
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;

            this.layerTarget = layerTarget;
            this.optionalContentProperties = optionalContentProperties;

            // Visibility starts true with an empty stack, which is also what EMC falls back to
            // when the stack runs empty.
            this.visibilityStack = new Stack<bool>();
            this.contentVisible = true;
            this.allocateNewPaths = allocateNewPaths;

            // The pool can be created last here because nothing in this constructor rents a state.
            this.statePool = new Stack<PdfRenderingGraphicsState>();

            this.renderingOptions = renderingOptions;
        }

        /// <summary>
        /// Continues from an existing graphics state. The stack gets a separate object filled from
        /// initialState, and the clip depth and BT counter carry on from it.
        /// </summary>
        internal ToolboxScope(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool allocateNewPaths, int renderingOptions)
            : base(null, initialState, content)
        {
            // Must come first: RentGraphicsState, called a few lines below, reads statePool.Count
            // and would fail on a null pool.
            this.statePool = new Stack<PdfRenderingGraphicsState>();

            parserId = Guid.NewGuid().ToString();

            // Replaces the base constructor's top state with a pooled copy of initialState,
            // keeping every stacked state a PdfRenderingGraphicsState.
            graphicsState.Pop();
            graphicsState.Push(RentGraphicsState(initialState));

            this.initialPathItem = new GraphicPathItem();
            this.initialPathItem.ItemCommand = GraphicPathType.MoveTo;
            this.initialPathItem.Points = new double[2];
            this.currentPath = new GraphicPath(initialPathItem);

            this.colorSpaces = new Dictionary<string, PdfColorSpace>();
            this.fontsByKey = new Dictionary<string, object>();
            this.fontsByObjectNumber = fontCache;
            this.glyphMetrics = new double[64];

            // Both counters resume from initialState instead of starting at zero.
            this.clipDepth = initialState.ClipDepth;
            this.textObjectIndex = initialState.SearchMethod;
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerTarget = layerTarget;
            this.optionalContentProperties = optionalContentProperties;

            this.visibilityStack = new Stack<bool>();
            this.contentVisible = true;
            this.allocateNewPaths = allocateNewPaths;
            this.renderingOptions = renderingOptions;
        }

        #endregion

        #region properties...


        /// <summary>
        /// Exposes clipDepth for reading and writing.
        /// </summary>
        internal int ExitProject
        {
            get { return clipDepth; }
            set { clipDepth = value; }
        }

        /// <summary>
        /// Exposes textObjectIndex, the BT counter, so an owner can carry it into another parser.
        /// </summary>
        internal int SortVector
        {
            get { return textObjectIndex; }
            set { textObjectIndex = value; }
        }

        /// <summary>
        /// Decoder context forwarded to image decoding in Do and BI.
        /// </summary>
        internal PdfImageDecoderContext PrintMemory
        {
            get { return sessionSet; }
            set { sessionSet = value; }
        }

        /// <summary>
        /// Exposes errorHandling; set it before parsing so every branch sees the same mode.
        /// </summary>
        internal PdfRenderingErrorHandling ConnectQueue
        {
            get { return errorHandling; }
            set { errorHandling = value; }
        }

        /// <summary>
        /// Returns a state for q: a pooled object when Q has released one, otherwise a new one.
        /// Either way it is filled from source. Example: after q, Q, q the second q reuses the
        /// object the Q released.
        /// </summary>
        private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState result;
            if (statePool.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = statePool.Pop();
            }

            // Refreshing from source replaces whatever values UpdateFromGraphicsState copies,
            // including those left over from the object's previous use.
            result.UpdateFromGraphicsState(source);
            return result;
        }

        #endregion

        #region render...

        /// <summary>
        /// Copies the color numbers that follow index 0 into an array of exactly componentCount
        /// entries, padding missing ones with 0 and dropping extras.
        /// </summary>
        private static double[] ReadColorOperands(double[] operands, int componentCount)
        {
            double[] color = new double[componentCount];
            // Example: componentCount 3 with 4 operands copies 3 values; with 2 operands copies 1
            // and leaves two zeros; with 1 operand copies none, and Math.Max keeps the count from
            // going negative.
            int available = Math.Max(0, Math.Min(componentCount, operands.Length - 1));
            Array.Copy(operands, 1, color, 0, available);
            return color;
        }

        /// <summary>
        /// Starts an empty path after painting or n. Any pending clip is discarded, so a W not
        /// followed by a painting operator or n has no effect.
        /// </summary>
        private void ResetPath()
        {
            clipPath = null;
            if (allocateNewPaths)
            {
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.MoveTo;
                item.Points = new double[2];
                this.currentPath = new GraphicPath(item);
            }
            else
            {
                // Rewinding the reused path: start and tail both become initialPathItem, and
                // cutting its Next link drops the old items.
                currentPath.Start = initialPathItem;
                currentPath.DetachTextFile = initialPathItem;
                initialPathItem.Next = null;

                // These counts describe a path holding only the single MoveTo, which is the
                // condition W and W* test for an empty path.
                currentPath.PointCount = 2;
                currentPath.OperatorCount = 1;

                currentPath.ProcessBookmark();
            }
        }

        /// <summary>
        /// Handles one operator. Numeric operands are read from index 1 upward throughout (index 0
        /// is never used as a coordinate), and name or array operands come from objectOperands.
        /// Marked-content operators are handled in the first if-chain and then fall through the
        /// second chain without matching any branch.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // IsValidOperator is checked first, so the branches below index operands without
            // bounds checks.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = String.Format(PluginConverter.BatchBuildDisk(2065), op, doubleOperands[0], objectOperands.Count);
                // Both throw modes throw at once. The two continue modes record the error and skip
                // the operator. Any other mode, including the default IgnorePageContentErrors,
                // records the error and then throws.
                if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, message);
                    renderingErrors.Add(error);
                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue)
                    {
                        return;
                    }
                    else
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }

            // BDC opens a marked section whose visibility can come from a property resource;
            // without layer tracking nothing is pushed.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    bool visible = true;
                    // A BDC needs both a tag and a property name before visibility is looked up;
                    // with fewer operands the section counts as visible.
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if (tag != null)
                        {
                            // Only the tag named by BatchBuildDisk(2275) leads to a property
                            // lookup; other tags keep visible at true.
                            if (tag.Value == PluginConverter.BatchBuildDisk(2275))
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    // The property name is resolved through the container's
                                    // resources, and BatchBuildMenu decides visibility from the
                                    // dictionary found.
                                    PdfCosDictionary properties = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                    if (properties != null)
                                    {
                                        visible = BatchBuildMenu(properties, layerTarget);
                                    }
                                }
                            }
                        }
                    }

                    // Visibility narrows and never widens inside a section. Example: an outer BDC
                    // found hidden sets contentVisible false and pushes false; an inner BDC found
                    // visible still yields false & true = false.
                    contentVisible &= visible;
                    visibilityStack.Push(contentVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    // BMC carries no property, so it repeats the enclosing section's visibility,
                    // or true at the outermost level, to keep pushes and pops paired with EMC.
                    bool parentVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                    visibilityStack.Push(parentVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (layerTarget != PdfLayerRenderTarget.None)
                {
                    // An EMC without a matching open section is ignored rather than underflowing
                    // the stack.
                    if (visibilityStack.Count > 0)
                    {
                        visibilityStack.Pop();
                    }
                    
                    // Visibility returns to the enclosing section's value, or true once no section
                    // is open. Example: stack [true, false] → EMC → [true], contentVisible true.
                    contentVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                }
            }

            // Both q and qr push a pooled copy of the current top state, so later changes affect
            // only the copy until Q.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qr)
            {
                PdfGraphicsState state = graphicsState.Peek();
                graphicsState.Push(RentGraphicsState(state as PdfRenderingGraphicsState));
                
                // The delegate sees the newly pushed state, which is already on top.
                lastManager.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // A pending clip is dropped on Q even when the restore fails.
                clipPath = null;

                // The bottom state is never popped, so at least one state always stays on the
                // stack.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    graphicsState.Pop();
                    // The popped state goes back to the pool for the next q; it must not be
                    // referenced elsewhere after this, because RentGraphicsState will overwrite
                    // it.
                    statePool.Push(state as PdfRenderingGraphicsState);

                    state = graphicsState.Peek();

                    queryInstance.Invoke(state as PdfRenderingGraphicsState);
                }
                else
                {
                    // More Q than q: the throw modes throw, the continue modes record
                    // TooManyGraphicsStateRestores and go on, and every other mode records and
                    // then throws.
                    if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(PluginConverter.BatchBuildDisk(2282));
                    }
                    else
                    {
                        PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, PluginConverter.BatchBuildDisk(2282));
                        renderingErrors.Add(error);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue)
                        {
                            return;
                        }
                        else
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Applies a named graphics state resource to the current top state.
                PdfCosName stateName = objectOperands[0] as PdfCosName;
                ApplyGraphicsStateResource(stateName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS selects the stroke color space by name and cs selects the fill color space;
                // both go through helpers defined elsewhere in the class.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                ViewQueue(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                DisconnectActivator(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // SC reads as many numbers as the current stroke color space has components,
                // padding or trimming as ReadColorOperands does.
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // SCN does nothing when no stroke color space has been set. For a pattern space
                // the first object operand names the pattern.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                    {
                        // The pattern's name is stored as the state's stroke color space ID before
                        // the resource lookup, so it is kept even when the pattern is missing.
                        state.StrokeColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            // PatternType 1 goes to messageEnabled, with PaintType 2 first reading
                            // up to four color numbers; PatternType 2 gets a GraphicPattern whose
                            // shading is built from the pattern dictionary, using the pattern's
                            // own Matrix; any other value changes only the ID.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType);
                            if (patternType == 1)
                            {
                                // PaintType defaults to 1 when absent, so the color numbers are
                                // read only when the dictionary explicitly says 2.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = ReadColorOperands(doubleOperands, 4);

                                    state.StrokeColor = color;
                                }

                                messageEnabled.Invoke(pattern, state as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        // Outside pattern spaces SCN behaves like SC.
                        double[] color = ReadColorOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);

                        state.StrokeColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // The fill counterpart of SC, sized by the fill color space's component count.
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Mirrors SCN for the fill side: the same pattern handling, but it writes
                // FillColorSpaceID, FillColor and FillPattern and passes false to messageEnabled.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.FillColorSpace != null)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                    {
                        state.FillColorSpaceID = objectOperands[0].ToString();

                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType);
                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] color = ReadColorOperands(doubleOperands, 4);

                                    state.FillColor = color;
                                }

                                messageEnabled.Invoke(pattern, state as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] color = ReadColorOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);

                        state.FillColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // RG first switches the stroke color space through ViewQueue, and the component
                // count is read after that call, so it reflects the space ViewQueue leaves in
                // place.
                ViewQueue(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // The fill counterpart of RG: color space is switched through DisconnectActivator
                // first, then the fill color is read.
                DisconnectActivator(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
                
                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                // Same sequence as RG with the CMYK device space for stroking.
                ViewQueue(PdfNames.DeviceCMYK);
                
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                // Same sequence as rg with the CMYK device space for filling.
                DisconnectActivator(PdfNames.DeviceCMYK);
                
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                // Same sequence as RG with the gray device space for stroking.
                ViewQueue(PdfNames.DeviceGray);
                
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);

                state.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                // Same sequence as rg with the gray device space for filling.
                DisconnectActivator(PdfNames.DeviceGray);
                
                PdfGraphicsState state = graphicsState.Peek();

                double[] color = ReadColorOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);

                state.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six numbers a b c d e f form the matrix multiplied into the current CTM in
                // place; q/Q scope it because each q works on its own copy of the state.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                                                doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                
                graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // If the path already ends in a MoveTo, its point is overwritten instead of adding
                // another, so "m m" leaves one MoveTo at the second point, and the rewound initial
                // item is reused by the first m.
                if (currentPath.DetachTextFile.ItemCommand == GraphicPathType.MoveTo)
                {
                    currentPath.DetachTextFile.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                }
                else
                {
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = GraphicPathType.MoveTo;
                    item.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                    currentPath.UnregisterDomain(item);
                }
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                // Appends a straight segment to the given point.
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.LineTo;
                item.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // Appends a closed rectangle from its corner, width and height, merging the first
                // corner with a trailing MoveTo the same way m does.
                double left = doubleOperands[1];
                double bottom = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                GraphicPathItem item = null;
                if (currentPath.DetachTextFile.ItemCommand == GraphicPathType.MoveTo)
                {
                    currentPath.DetachTextFile.Points = new double[] { left, bottom };
                }
                else
                {
                    item = new GraphicPathItem();
                    item.ItemCommand = GraphicPathType.MoveTo;
                    item.Points = new double[] { left, bottom };
                    currentPath.UnregisterDomain(item);
                }

                // Example: re 10 20 30 40 yields corners (10,20), (40,20), (40,60), (10,60), then
                // Close; negative width or height simply flips the corner order.
                item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.LineTo;
                item.Points = new double[] { left + width, bottom };
                currentPath.UnregisterDomain(item);

                item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.LineTo;
                item.Points = new double[] { left + width, bottom + height };
                currentPath.UnregisterDomain(item);

                item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.LineTo;
                item.Points = new double[] { left, bottom + height };
                currentPath.UnregisterDomain(item);

                item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.Close;
                item.Points = new double[0];
                currentPath.UnregisterDomain(item);

                // The final MoveTo back to the first corner makes the current point after re the
                // rectangle's start, so a following l begins there.
                item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.MoveTo;
                item.Points = new double[] { left, bottom };
                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // A full cubic segment: two control points and the end point, six numbers.
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.CurveTo;
                item.Points = new double[] { doubleOperands[1], doubleOperands[2],
                                            doubleOperands[3], doubleOperands[4],
                                            doubleOperands[5], doubleOperands[6] };

                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                // v and y carry four numbers because one control point coincides with an endpoint;
                // CurveTo1 and CurveTo2 keep the two forms apart for whoever reads the path.
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.CurveTo1;
                item.Points = new double[] { doubleOperands[1], doubleOperands[2],
                                            doubleOperands[3], doubleOperands[4] };
                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.CurveTo2;
                item.Points = new double[] { doubleOperands[1], doubleOperands[2],
                                            doubleOperands[3], doubleOperands[4] };
                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // Closes the current subpath without painting.
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = GraphicPathType.Close;
                item.Points = new double[0];
                currentPath.UnregisterDomain(item);
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip. Unlike the painting operators
                // it does this even when contentVisible is false.
                if (clipPath != null)
                {
                    rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                    clipPath = null;
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // Line width is taken directly from the first number.
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // Join and cap styles are cast from the number to their enums with no range check.
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // The dash array comes from the array operand and the phase from the number
                // operand.
                PdfGraphicsState state = graphicsState.Peek();

                state.DashPhase = doubleOperands[1];
                state.DashPattern = DomainTree.BatchBuildDisk(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Stroke first, then the pending clip, matching the rule that W takes effect only
                // after the path is painted. When hidden, neither happens and ResetPath discards
                // the clip.
                if (contentVisible)
                {
                    childValues.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                // s closes the subpath before stroking; the Close item is added only when visible,
                // since the path is reset right after either way.
                if (contentVisible)
                {
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = GraphicPathType.Close;
                    item.Points = new double[0];
                    currentPath.UnregisterDomain(item);

                    childValues.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.f_ || op == PdfContentStreamOperatorType.F)
            {
                // f and F are the same nonzero fill.
                if (contentVisible)
                {
                    valuesID.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.fx)
            {
                // Even-odd fill, otherwise identical to f.
                if (contentVisible)
                {
                    valuesID.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // Close, then fill with nonzero and stroke through keywordsEnabled, then apply any
                // pending clip.
                if (contentVisible)
                {
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = GraphicPathType.Close;
                    item.Points = new double[0];
                    currentPath.UnregisterDomain(item);

                    keywordsEnabled.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.bx)
            {
                // Same as b with the even-odd rule.
                if (contentVisible)
                {
                    GraphicPathItem item = new GraphicPathItem();
                    item.ItemCommand = GraphicPathType.Close;
                    item.Points = new double[0];
                    currentPath.UnregisterDomain(item);

                    keywordsEnabled.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                // Fill and stroke without closing the subpath.
                if (contentVisible)
                {
                    keywordsEnabled.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.Bx)
            {
                // Same as B with the even-odd rule.
                if (contentVisible)
                {
                    keywordsEnabled.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        rootOptions.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                }

                this.ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path holding nothing but the initial MoveTo has nothing to clip to, so W is
                // ignored and no clip becomes pending.
                if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == GraphicPathType.MoveTo)
                {
                    return;
                }

                // clipPath points at the same object as currentPath, so it is the path as it
                // stands when the painting operator runs, including any Close that s, b or b* add.
                clipPath = currentPath;
                clipFillMode = PdfFillMode.NonZero;
            }
            else if (op == PdfContentStreamOperatorType.Wx)
            {
                // Same empty-path test as W.
                if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == GraphicPathType.MoveTo)
                {
                    return;
                }

                clipPath = currentPath;
                clipFillMode = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // Paints a named shading over the current clip; the shading takes a copy of the
                // current CTM because the named resource has no PatternType.
                if (contentVisible)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = CreateShading(graphicsState.Peek(), shadingName);

                    cancelCollection.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden XObjects are skipped before any resource lookup, so a missing resource
                // inside a hidden section raises no error.
                if (!contentVisible)
                {
                    return;
                }

                PdfCosName xobjectName = objectOperands[0] as PdfCosName;
                PdfCosObject xobject = (this.context as PdfContentStreamContainer).GetXObjectResource(xobjectName);
                if (xobject != null)
                {
                    PdfCosStream xobjectStream = xobject as PdfCosStream;
                    // A resource that is not a stream: ThrowExceptionForAnyErrors throws; the
                    // other listed modes record InvalidObjectType, IgnoreAllErrors then throws,
                    // and the rest skip the operator.
                    if (xobjectStream == null)
                    {
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PluginConverter.BatchBuildDisk(2412) + xobjectName.Value + PluginConverter.BatchBuildDisk(2429));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError typeError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType,
                                                                    PluginConverter.BatchBuildDisk(2412) + xobjectName.Value + PluginConverter.BatchBuildDisk(2429));
                                renderingErrors.Add(typeError);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(typeError.Message);
                                }

                                return;
                        }
                    }

                    // An empty or absent stream body is recorded as MissingImageData, but unlike
                    // the branch above, processing then continues to the subtype check instead of
                    // returning.
                    if (xobjectStream.InternalStream == null || xobjectStream.InternalStream.Length == 0)
                    {
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PluginConverter.BatchBuildDisk(2476) + xobjectName.Value);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError dataError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData,
                                            PluginConverter.BatchBuildDisk(2476) + xobjectName.Value);
                                renderingErrors.Add(dataError);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(dataError.Message);
                                }
                                break;
                        }
                    }

                    // A stream without a subtype name is skipped with no error recorded.
                    PdfCosName subtype = xobjectStream[PdfNames.Subtype] as PdfCosName;
                    if (subtype == null)
                    {
                        return;
                    }

                    // The subtype named by BatchBuildDisk(2527) is decoded as an image and routed
                    // to rootName for masks or currentLine for other images.
                    if (subtype.Value == PluginConverter.BatchBuildDisk(2527))
                    {
                        PdfVisualImage image = PdfImageDecoder.Decode(xobjectStream, true, true, false, sessionSet);
                        if (image != null)
                        {
                            if (image.ImageStream != null)
                            {
                                if (image.IsImageMask)
                                {
                                    rootName.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                else
                                {
                                    currentLine.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                // Returning here avoids the failure reporting below, which is
                                // reached only when decoding gave no image or no image stream.
                                return;
                            }
                        }

                        // Decode failure follows the same pattern: throw for
                        // ThrowExceptionForAnyErrors, otherwise record MissingImageData, throw
                        // again only for IgnoreAllErrors.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PluginConverter.BatchBuildDisk(2540) + xobjectName.Value + PluginConverter.BatchBuildDisk(2575));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                var imageError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, PluginConverter.BatchBuildDisk(2540) + xobjectName.Value + PluginConverter.BatchBuildDisk(2575));
                                renderingErrors.Add(imageError);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(imageError.Message);
                                }
                                return;
                        }
                    }
                    else if (subtype.Value == PluginConverter.BatchBuildDisk(2618))
                    {
                        // The Parent entry points at the current container only while
                        // reasonInitialized runs, and is cleared afterwards so the stream keeps no
                        // link to this page's container.
                        xobjectStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;

                        reasonInitialized.Invoke(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        xobjectStream[PdfNames.Parent] = null;
                    }
                }
                else
                {
                    // No resource by that name: recorded as MissingObject in the non-throwing
                    // modes, after which the operator is skipped.
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(PluginConverter.BatchBuildDisk(2412) + xobjectName.Value + PluginConverter.BatchBuildDisk(2629));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            var missingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject,
                                        PluginConverter.BatchBuildDisk(2412) + xobjectName.Value + PluginConverter.BatchBuildDisk(2629));
                            renderingErrors.Add(missingError);

                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(missingError.Message);
                            }
                            break;
                    }

                    return;
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                // The inline image data of hidden content is read by HandleInlineImage before
                // returning, so the parser moves past it.
                PdfVisualImage image = HandleInlineImage(this.context as PdfContentStreamContainer, null, true, sessionSet);
                // Visibility is tested only after HandleInlineImage returns; the existing note
                // above explains why the image is still read when hidden.
                if (!contentVisible)
                {
                    return;
                }
                if (image != null && image.ImageStream != null)
                {
                    if (image.IsImageMask)
                    {
                        rootName.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        currentLine.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                    }

                    return;
                }

                // A missing or empty inline image uses the same reporting as a failed Do image
                // decode.
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(PluginConverter.BatchBuildDisk(2668));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var imageError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, PluginConverter.BatchBuildDisk(2668));
                        renderingErrors.Add(imageError);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(imageError.Message);
                        }
                        break;
                }

                return;
            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // BT numbers the text object and resets the text matrix, line matrix and rendering
                // position to identity.
                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                textObjectIndex++;
                state.SearchMethod = textObjectIndex;

                state.Tm = new PdfMatrix();
                // Tm and Tlm share one instance after this; Td, TD and T* translate Tlm in place
                // and then replace Tm with a copy, so the sharing does not leak into later glyph
                // placement.
                state.Tlm = state.Tm;
                state.SelectXmlFile = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                // ET hands over the state's DeletePackage path, if any, to rootOptions as a
                // nonzero clip with the last argument true, then clears it so the next text object
                // starts without one.
                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                if (state.DeletePackage != null)
                {
                    rootOptions.Invoke(state.DeletePackage, state, PdfFillMode.NonZero, true);
                    state.DeletePackage = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm sets both text matrix and line matrix to the given matrix, while the
                // rendering position gets its own copy, because glyph advances mutate
                // SelectXmlFile in place.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                                                doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
                state.Tm = matrix;
                state.Tlm = matrix;
                state.SelectXmlFile = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                // Text rendering mode is cast from the number without a range check.
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage; for example Tz 150 stores 1.5, which scales glyph width and
                // horizontal advances.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100d;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                // Rise is applied as the y translation of the font matrix in ShowGlyph.
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)
            {
                // Character spacing is added to each glyph advance in ShowGlyph.
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)
            {
                // Word spacing is added in ShowString after each single-byte code 32.
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)
            {
                // Leading is consumed by T* and the text-showing-with-move operators.
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)
            {
                // Td moves the line start by (tx, ty) in line-matrix space; the text matrix and
                // rendering position then restart from copies of the new line matrix.
                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                state.Tm = new PdfMatrix(state.Tlm);
                state.SelectXmlFile = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                // TD also sets leading to the negated y offset. Example: TD 0 -14 stores leading
                // 14, so a later T* moves down by 14 again.
                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                state.TextLeading = -doubleOperands[2];
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                state.Tm = new PdfMatrix(state.Tlm);
                state.SelectXmlFile = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TStar)
            {
                // T* moves to the next line by translating the line matrix by (0, -leading).
                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                state.Tlm.Translate(0, -state.TextLeading);

                state.Tm = new PdfMatrix(state.Tlm);
                state.SelectXmlFile = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // Tf stores the loaded font (possibly null) and the size; text shown while the
                // font is null is skipped by ShowText.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

                state.FormatMethod = LoadFont(state, fontName);
                state.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // The single operand is either a string (Tj) or an array of strings and numbers
                // (TJ); ShowText handles both.
                if (contentVisible)
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.QuoteDote)
            {
                // This operator does a T* line move and then shows its string, all skipped while
                // hidden.
                if (contentVisible)
                {
                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    state.Tlm.Translate(0, -state.TextLeading);

                    state.Tm = new PdfMatrix(state.Tlm);
                    state.SelectXmlFile = new PdfMatrix(state.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.ApostropheDote)
            {
                // This operator takes word spacing and character spacing from its two numbers,
                // moves to the next line as T* does, then shows the string; when hidden, the
                // spacing values are not stored either.
                if (contentVisible)
                {
                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    state.Tlm.Translate(0, -state.TextLeading);

                    state.Tm = new PdfMatrix(state.Tlm);
                    state.SelectXmlFile = new PdfMatrix(state.Tlm);

                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                string message = PluginConverter.BatchBuildDisk(2753);
                switch (errorHandling)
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

                PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
                renderingErrors.Add(error);
                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue)
                {
                    return;
                }
                else
                {
                    throw new PdfInvalidPageContentException(message);
                }
            }
        }

        /// <summary>
        /// Nothing is flushed when parsing ends; all output is sent out as each operator is
        /// handled.
        /// </summary>
        public override void HandleEndParsing() {}

        /// <summary>
        /// Copies the supported entries of a named graphics state resource into state; a name with
        /// no resource changes nothing and calls no delegate.
        /// </summary>
        private void ApplyGraphicsStateResource(PdfCosName stateName, PdfGraphicsState state)
        {
            PdfCosDictionary resource = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
            if (resource != null)
            {
                // Each entry defaults to the state's current value, so absent keys leave that
                // setting unchanged.
                state.LineWidth = resource.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)resource.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)resource.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
                state.MiterLimit = resource.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

                state.FillAlpha = resource.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = resource.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft mask dictionary builds a new mask on the state; a name equal to
                // BatchBuildDisk(2826) clears it; any other name or no entry keeps the current
                // mask.
                PdfCosDictionary softMask = resource[PdfNames.SMask] as PdfCosDictionary;
                if (softMask != null)
                {
                    (state as PdfRenderingGraphicsState).ToggleDockingPane = GraphicSoftMask.RebuildGroup(softMask, renderingOptions);
                }
                else
                {
                    PdfCosName softMaskName = resource[PdfNames.SMask] as PdfCosName;
                    if (softMaskName != null)
                    {
                        if (softMaskName.Value == PluginConverter.BatchBuildDisk(2826))
                        {
                            (state as PdfRenderingGraphicsState).ToggleDockingPane = null;
                        }
                    }
                }

                // nextCancel runs whenever the resource exists, whether or not the soft mask
                // changed.
                nextCancel.Invoke(state as PdfRenderingGraphicsState);

                try
                {
                    // The blend mode defaults to the BatchBuildDisk(2837) value, and the value
                    // BatchBuildDisk(2852) is treated as that same default.
                    string blendModeName = resource.GetKeyValueAsString(PdfNames.BM, PluginConverter.BatchBuildDisk(2837));
                    if (blendModeName == PluginConverter.BatchBuildDisk(2852))
                    {
                        blendModeName = PluginConverter.BatchBuildDisk(2837);
                    }

                    // The first character of the name is dropped before a case-insensitive
                    // Enum.Parse; any exception here, such as an unknown mode, is swallowed,
                    // leaving BlendMode unchanged and skipping messageCache.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
                    messageCache.Invoke(state as PdfRenderingGraphicsState);
                }
                catch { }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name and builds it; an unknown name yields null from the
        /// dictionary overload.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return this.CreateShading(state, shadingDictionary);
        }

        /// <summary>
        /// Builds a shading from either a shading dictionary or a shading pattern dictionary (one
        /// with PatternType), returning null if neither leads to a shading dictionary.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;
            PdfMatrix patternMatrix = null;

            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    // A pattern's Matrix is used only when it has at least six numbers; the first
                    // six become the pattern matrix.
                    PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        double[] values = DomainTree.BatchBuildDisk(matrixArray);
                        if (values != null && values.Length >= 6)
                        {
                            patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                        }
                    }

                    // For a pattern, the shading itself is the nested Shading entry; if that is
                    // missing, the result is null.
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    shading = GraphicShading.FormatDockingPane(shadingDictionary, renderingOptions);
                }
            }

            if (shading != null)
            {
                // Pattern shadings take the pattern matrix as both Matrix and CTM, so the current
                // CTM is ignored for them. Plain shadings get an identity Matrix and a copy of the
                // current CTM, so later cm operators do not move an already-built shading.
                if (patternMatrix != null)
                {
                    shading.Matrix = patternMatrix;
                    shading.CTM = patternMatrix;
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
        /// Resolves the font for Tf. The order is: per-instance cache by name, then the shared
        /// cache by object number, then building a new font by subtype. A missing resource falls
        /// back to a built-in dictionary.
        /// </summary>
        private NodeAttribute LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            NodeAttribute font = null;
            // The key is a fixed prefix plus the resource name, so it is unique per name within
            // this parser's resources.
            string cacheKey = PluginConverter.BatchBuildDisk(2959) + fontName.Value;

            long objectNumber = 0;
            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font resource: ThrowExceptionForAnyErrors throws; otherwise it is recorded
            // as MissingObject, IgnoreAllErrors throws, and the other modes go on with the
            // fallback dictionary.
            if (fontDictionary == null)
            {
                string message = PluginConverter.BatchBuildDisk(2964) + fontName.Value + PluginConverter.BatchBuildDisk(2975);
				
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, message);
                        renderingErrors.Add(error);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                // The fallback is a simple font dictionary with WinAnsiEncoding and a fixed
                // BaseFont. Its object number stays 0, so it is never put into the shared cache.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(PluginConverter.BatchBuildDisk(3008));
            }
            else
            {
                // Only dictionaries read from the file are PdfCosDictionaryContainer, and their
                // original object number is the key for the shared cache.
                PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
                if (container != null)
                {
                    objectNumber = container.OriginalObjectNumber;
                }
            }

            // The dictionary is stored on the state before any cache lookup, so ShowGlyph's
            // BaseFont check sees it even when the font comes from a cache.
            state.FontDictionary = fontDictionary;

            if (fontsByKey.ContainsKey(cacheKey))
            {
                font = (NodeAttribute)fontsByKey[cacheKey];
            }
            else
            {
                // A hit in the shared cache returns immediately without filling fontsByKey, so
                // later Tf operators with the same name repeat this lookup.
                if (objectNumber != 0L)
                {
                    if (fontsByObjectNumber.ContainsKey(objectNumber))
                    {
                        font = (NodeAttribute)fontsByObjectNumber[objectNumber];
                        return font;
                    }
                }

				PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // The subtype decides the builder: one subtype goes to BatchBuildDisk, one to
                // ProcessBookmark, and all others, named or not, to SplitReference.
                if (subtype != null)
                {
                    if (subtype.Value == PluginConverter.BatchBuildDisk(3029))
                    {
                        font = AddinEditor.BatchBuildDisk(fontDictionary, activeNode);
                    }
                    else if (subtype.Value == PluginConverter.BatchBuildDisk(3042))
                    {
                        font = AddinEditor.SplitReference(fontDictionary, activeNode);
                    }
                    else if (subtype.Value == PluginConverter.BatchBuildDisk(3055))
                    {
                        font = AddinEditor.SplitReference(fontDictionary, activeNode);
                    }
                    else if (subtype.Value == PluginConverter.BatchBuildDisk(3072))
                    {
                        font = AddinEditor.SplitReference(fontDictionary, activeNode);
                    }
                    else if (subtype.Value == PluginConverter.BatchBuildDisk(3091))
                    {
                        font = AddinEditor.ProcessBookmark(fontDictionary);
                    }
                    else
                    {
                        font = AddinEditor.SplitReference(fontDictionary, activeNode);
                    }
                }
                else if (charProcs != null)
                {
                    font = AddinEditor.ProcessBookmark(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    //Composite type font.
                    font = AddinEditor.BatchBuildDisk(fontDictionary, activeNode);
                }
                else
                {
                    //Simple type font.
                    font = AddinEditor.SplitReference(fontDictionary, activeNode);
                }

                // Only a non-null font is cached, so a failed build is retried on the next Tf.
                if (font != null)
                {
                    fontsByKey[cacheKey] = font;
                    if (objectNumber != 0)
                    {
                        fontsByObjectNumber[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Shows a Tj string or TJ array with the current font, collecting positioned glyphs into a
        /// fresh AddRegistry list before notifying parentManager.
        /// </summary>
        private void ShowText(PdfCosObject text)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

            // Without a font, nothing is shown and the rendering position does not advance.
            if (state.FormatMethod == null)
            {
                return;
            }

            // A new list per operator, so parentManager receives only this operator's glyphs;
            // ShowGlyph also uses its emptiness to detect the first glyph.
            state.AddRegistry = new List<GlyphDisplayContext>();

            if (text.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = text as PdfCosArray;
                int index = 0;
                while (index < array.Length)
                {
                    if (array[index].Type == PdfCosObjectType.String)
                    {
                        this.ShowString(state, array[index] as PdfCosString);
                    }
                    else if (array[index].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of a unit moved against the text direction.
                        // Example: -250 at size 12 gives offset 3 (times horizontal scaling for
                        // horizontal fonts); 250 gives -3.
                        this.AdvanceTextPosition(state, -(array[index] as PdfCosNumber).Value * state.FontSize * 0.001);
                    }

                    index++;
                }
            }
            else if (text.Type == PdfCosObjectType.String)
            {
                PdfCosString textString = text as PdfCosString;
                this.ShowString(state, textString);
            }

            // Called even when the operand was neither a string nor an array, in which case the
            // list is empty.
            parentManager.Invoke(state);
        }

        /// <summary>
        /// Walks the string bytes, letting the font's decoder decide how many bytes form each code.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;

            int position = 0;
            int code = 0;
            int byteCount = 0;
            int glyphCode = -1;

            while (position < bytes.Length)
            {
                // DeployImage returns the code starting at position and reports how many bytes it
                // consumed in byteCount.
                code = state.FormatMethod.CloneAssistant.DeployImage(bytes, position, out byteCount);
                glyphCode = state.FormatMethod.CloneAssistant.ReplaceLine(code);
                if (glyphCode >= 0)
                {
                    // ShowGlyph receives the mapped glyph code, not the raw code; negative
                    // mappings draw nothing but still advance past their bytes.
                    this.ShowGlyph(state, glyphCode);
                }

                // Word spacing applies only to a one-byte code 32, so a two-byte code with value
                // 32 gets none.
                if (code == 32 && byteCount == 1)
                {
                    //single byte word space;
                    this.AdvanceTextPosition(state, state.WordSpacing);
                }

                position += byteCount;
            }
        }

        /// <summary>
        /// Moves the rendering position by offset: along x scaled by horizontal scaling when
        /// EditDeployment is true, otherwise along y unscaled.
        /// </summary>
        private void AdvanceTextPosition(PdfRenderingGraphicsState state, double offset)
        {
            if (state.FormatMethod.EditDeployment)
            {
                state.SelectXmlFile.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.SelectXmlFile.Translate(0, offset);
            }
        }

        /// <summary>
        /// Records one glyph at the current rendering position, attaches a vector glyph when one is
        /// built, and advances the position by the glyph's width plus character spacing.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int code)
        {
            // Font-size, scaling and rise matrix. Example: size 10, scaling 1.5, rise 2 gives (15,
            // 0, 0, 10, 0, 2).
            PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int glyphIndex = state.FormatMethod.RebuildVector(code);

            PdfMatrix savedMatrix = null;
            // When EditDeployment is false, the glyph is placed relative to its origin: the
            // position is saved, then shifted by the origin from indices 3 and 4. Example: origin
            // x 500 at size 12 shifts by -6.
            if (!state.FormatMethod.EditDeployment)
            {
                savedMatrix = new PdfMatrix(state.SelectXmlFile);

                state.FormatMethod.InsertNode(code, glyphMetrics);

                double originX = glyphMetrics[3] * 0.001;
                double originY = glyphMetrics[4] * 0.001;

                double offsetX = originX * state.FontSize;
                double offsetY = originY * state.FontSize;

                state.SelectXmlFile.Translate(-offsetX, -offsetY);
            }

            // The glyph's device placement is the rendering position times the font matrix; its
            // translation part becomes the glyph's X and Y.
            PdfMatrix glyphMatrix = new PdfMatrix(state.SelectXmlFile);
            glyphMatrix.Multiply(fontMatrix);

            // The first glyph of the operator sets SplitPage to its matrix with translation
            // zeroed, keeping only scale and orientation for the whole run.
            if (state.AddRegistry.Count == 0)
            {
                state.SplitPage = new PdfMatrix(glyphMatrix);
                state.SplitPage.TX = 0;
                state.SplitPage.TY = 0;
            }

            GlyphDisplayContext glyphRendering = new GlyphDisplayContext();
            glyphRendering.GlyphIndex = glyphIndex;

            glyphRendering.X = glyphMatrix.TX;
            glyphRendering.Y = glyphMatrix.TY;

            state.AddRegistry.Add(glyphRendering);

            // CloneRegistry refills glyphMetrics, so index 2 read next is this glyph's width as
            // that call reports it.
            bool hasMetrics = state.FormatMethod.CloneRegistry(code, glyphMetrics);

            GlyphDefinition vectorGlyph;
            double glyphWidth = glyphMetrics[2];
            // A vector glyph is built only when the font's ProcessBookmark.CloseDirectory differs
            // from DiskDesigner.currentPropStore.
            if (state.FormatMethod.ListPlugin.ProcessBookmark.CloseDirectory != DiskDesigner.currentPropStore)
            {
                // A code 32 that maps to glyph index 0 gets no vector glyph when the decoder's
                // DetachTextFile equals BatchBuildDisk(3104).
                if (!(code == 32 && glyphIndex == 0 && state.FormatMethod.CloneAssistant.DetachTextFile == PluginConverter.BatchBuildDisk(3104)))
                {
                    // Fonts whose BaseFont equals BatchBuildDisk(3137) build their vector glyphs
                    // with width 0; the advance below still uses the metric width.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PluginConverter.BatchBuildDisk(3137))
                    {
                        glyphWidth = 0;
                    }

                    vectorGlyph = state.FormatMethod.ListPlugin.ProcessBookmark.EnableStub(glyphIndex, state.FormatMethod, glyphWidth);
                    glyphRendering.VectorGlyph = vectorGlyph;
                }
            }

            // Horizontal advance is (width/1000 × size + character spacing) × scaling. Example:
            // width 600, size 10, Tc 1, scaling 1 moves by 7; word spacing is added separately in
            // ShowString.
            if (state.FormatMethod.EditDeployment)
            {
                double horizontalAdvance = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.SelectXmlFile.Translate(horizontalAdvance, 0);
            }
            else
            {
                // CloneRegistry overwrote the shared buffer, so InsertNode is called again. The
                // saved position is restored to undo the origin shift, then it moves along y by
                // width/1000 × size + character spacing.
                state.FormatMethod.InsertNode(code, glyphMetrics);

                double verticalAdvance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

                state.SelectXmlFile = savedMatrix;
                state.SelectXmlFile.Translate(0, verticalAdvance);
            }
        }

        /// <summary>
        /// Decides whether a BDC property dictionary is visible. A group is checked directly; a
        /// membership dictionary combines its groups by policy. Any other type, or no optional
        /// content settings, is visible.
        /// </summary>
        internal bool BatchBuildMenu(PdfCosDictionary properties, PdfLayerRenderTarget target)
        {
            bool visible = true;
            if (this.optionalContentProperties != null)
            {
                string type = properties.GetKeyValueAsString(PdfNames.Type, "");
                if (type == PluginConverter.BatchBuildDisk(3152))
                {
                    //Optional Content Group
                    visible = IsGroupVisible(properties, target);
                }
                else if (type == PluginConverter.BatchBuildDisk(3161))
                {
                    //Optional Content Membership
                    PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
                    // OCGs may be a single dictionary instead of an array; it is wrapped into a
                    // one-element array so both forms share the loop.
                    if (groups == null)
                    {
                        PdfCosDictionary group = properties[PdfNames.OCGs] as PdfCosDictionary;
                        if (group != null)
                        {
                            groups = new PdfCosArray();
                            groups.Add(group);
                        }
                    }

                    if (groups != null)
                    {
                        // Each group's visibility is computed first, then combined according to
                        // the policy entry, whose default is the BatchBuildDisk(3172) value.
                        bool[] states = new bool[groups.Length];
                        for (int f = 0; f < groups.Length; f++)
                        {
                            states[f] = IsGroupVisible(groups[f] as PdfCosDictionary, target);
                        }

                        string policy = properties.GetKeyValueAsString(PdfNames.P, PluginConverter.BatchBuildDisk(3172));
                        // Policy 3185 requires all groups visible, 3172 any, 3198 none, and 3213
                        // not all. With an empty array these give true, false, true and false; an
                        // unrecognised policy leaves visible at true.
                        if (policy == PluginConverter.BatchBuildDisk(3185))
                        {
                            visible = true;
                            for (int h = 0; h < states.Length; h++)
                            {
                                visible &= states[h];
                            }
                        }
                        else if (policy == PluginConverter.BatchBuildDisk(3172))
                        {
                            visible = false;
                            for (int i = 0; i < states.Length; i++)
                            {
                                visible |= states[i];
                            }
                        }
                        else if (policy == PluginConverter.BatchBuildDisk(3198))
                        {
                            visible = false;
                            for (int j = 0; j < states.Length; j++)
                            {
                                visible |= states[j];
                            }

                            visible = !visible;
                        }
                        else if (policy == PluginConverter.BatchBuildDisk(3213))
                        {
                            visible = true;
                            for (int k = 0; k < states.Length; k++)
                            {
                                visible &= states[k];
                            }

                            visible = !visible;
                        }
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// Works out one group's visibility for the given target by applying ViewState checks in
        /// order, each later match overriding the earlier result.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
        {
            // None means no layer filtering, so every group counts as visible.
            if(target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // The starting value is true only when the group's custom ViewState equals
            // BatchBuildDisk(3228); absent or anything else starts false.
            bool result = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PluginConverter.BatchBuildDisk(3228);
            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                // The View usage sets true for the BatchBuildDisk(3228) value, false for the
                // BatchBuildDisk(3235) value, and leaves the result alone otherwise; it applies
                // for every target.
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == PluginConverter.BatchBuildDisk(3228))
                    {
                        result = true;
                    }
                    else if (viewState == PluginConverter.BatchBuildDisk(3235))
                    {
                        result = false;
                    }
                }

                // Print and Export targets may then override with their own usage entry. Example:
                // custom state not matching, View state 3228, Print state 3235, target Print →
                // false.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == PluginConverter.BatchBuildDisk(3228))
                                {
                                    result = true;
                                }
                                else if (printState == PluginConverter.BatchBuildDisk(3235))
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
                                if (exportState == PluginConverter.BatchBuildDisk(3228))
                                {
                                    result = true;
                                }
                                else if (exportState == PluginConverter.BatchBuildDisk(3235))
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

        #endregion
    }
}
