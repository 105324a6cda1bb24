/*
 * Interprets the operators of a PDF content stream, which the PdfContentParser base class feeds
 * one at a time to HandleOperator, and turns them into rendering calls. It keeps a stack of
 * PdfRenderingGraphicsState objects, recycling popped entries through a pool. It builds the
 * current path in urlID and holds any pending clip in filterLength until the next painting
 * operator. It tracks optional-content visibility on a stack of flags whose current value is
 * parentValues. Drawing is not done here: strokes, fills, clips, images, form XObjects, patterns,
 * shadings and text are handed to the callback fields, which HandleOperator invokes without null
 * checks, so they must be assigned before parsing. Problems are appended to the caller's error
 * list or thrown, depending on the policy in syncObjectEnabled.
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

namespace MivaFen.Render.Mono {

    internal partial class ActivityTable : PdfContentParser {

        /// <summary>
        /// Passed as the first argument to every PdfRenderingError this class creates.
        /// </summary>
        private Int32 handlerLength;

        /// <summary>
        /// Pool of graphics states removed by restore operators; DetachToolbar takes from it before
        /// allocating a new state.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> parentQuery;

        /// <summary>
        /// Error list supplied by the caller; recorded problems are appended to it, and it is never
        /// cleared here.
        /// </summary>
        private List<PdfRenderingError> keywordsHandle;

        private Boolean versionID;

        /// <summary>
        /// Passed to GraphicSoftMask.AllocateProject and GraphicShading.ViewOutline when soft masks
        /// and shadings are built.
        /// </summary>
        private Int32 nextQuery;

        /// <summary>
        /// Optional-content dictionary; while it is null, ListOptions reports every group as
        /// visible.
        /// </summary>
        private PdfCosDictionary messageAvailable;

        /// <summary>
        /// Layer target; when it is None, marked-content operators leave the visibility stack
        /// untouched, so parentValues stays true.
        /// </summary>
        private PdfLayerRenderTarget firstManager;

        /// <summary>
        /// One visibility flag per open marked-content level: pushed by BDC and BMC, popped by EMC.
        /// </summary>
        private Stack<Boolean> colorPosition;

        /// <summary>
        /// Visibility of the content being parsed; painting, shading, text and XObject operators
        /// draw nothing while it is false.
        /// </summary>
        private Boolean parentValues;

        private String lineHeader;

        /// <summary>
        /// Scratch buffer of 64 doubles that the font's OrderRegistry and CopySymbol fill; only
        /// indices 2, 3 and 4 are read back.
        /// </summary>
        private Double[] versionAvailable;

        /// <summary>
        /// Path under construction; path operators append to it, and painting operators hand it to
        /// the callbacks.
        /// </summary>
        private ExtensibleGraphicPath urlID;

        /// <summary>
        /// Clip path set by W or W* and waiting for the next painting or end-path operator; null
        /// when no clip is pending.
        /// </summary>
        private ExtensibleGraphicPath filterLength;

        /// <summary>
        /// Fill rule for the pending clip in filterLength.
        /// </summary>
        private PdfFillMode rootSession;

        /// <summary>
        /// Exposed through JoinView; the nested-state constructor seeds it from ClipDepth.
        /// </summary>
        private int rootOptions;

        /// <summary>
        /// Counter incremented by every BeginText and stored into the state's CloneDomain; exposed
        /// through AddAddin.
        /// </summary>
        private int lastCategory;

        /// <summary>
        /// Passed to image decoding for both XObject images and inline images.
        /// </summary>
        protected PdfImageDecoderContext fontHeader;

        /// <summary>
        /// Error policy that decides whether a problem throws, is recorded, or both.
        /// </summary>
        private PdfRenderingErrorHandling syncObjectEnabled;

        /// <summary>
        /// Passed to the DirectoryStack font factories when a font resource is turned into a font
        /// object.
        /// </summary>
        internal PdfFontSubstitution dataAvailable;

        /// <summary>
        /// Invoked as a callback to stroke the current path with the top graphics state.
        /// </summary>
        internal DockingPaneToken firstVariable;

        /// <summary>
        /// Invoked as a callback to fill the current path, with the fill rule as an argument.
        /// </summary>
        internal PartitionTree variableHandle;

        /// <summary>
        /// Invoked as a callback for the fill-and-stroke operators, with a fill rule and the
        /// current path.
        /// </summary>
        internal SelectionEventArgs querySet;

        /// <summary>
        /// Invoked as a callback to apply a clip path with a fill rule; the last argument is true
        /// only for the text clip applied by TextStateOnly.
        /// </summary>
        internal FileTable valuesPosition;

        /// <summary>
        /// Invoked as a callback after a save operator, with the newly pushed state.
        /// </summary>
        internal EmulatorTree wrapperToken;

        /// <summary>
        /// Invoked as a callback after a restore operator, with the state that is now on top.
        /// </summary>
        internal LineToken windowEnabled;

        /// <summary>
        /// Invoked as a callback to paint a shading over the current area.
        /// </summary>
        internal OptionsService propStoreHeader;

        /// <summary>
        /// Invoked as a callback after an ExtGState has updated line, alpha and soft-mask settings.
        /// </summary>
        internal ClientDictionary currentFont;

        /// <summary>
        /// Invoked as a callback only when an ExtGState blend mode was parsed successfully.
        /// </summary>
        internal IconOptions addressLength;

        /// <summary>
        /// Invoked as a callback to draw a decoded image that is not an image mask.
        /// </summary>
        internal FileInfo activeAddress;

        /// <summary>
        /// Invoked as a callback to draw a decoded image mask.
        /// </summary>
        internal FileInfo idCache;

        /// <summary>
        /// Invoked as a callback for form XObjects, receiving the stream, the current state and the
        /// ancestor set.
        /// </summary>
        internal FileHelper handlerToken;

        /// <summary>
        /// Invoked as a callback for tiling patterns; the boolean argument is true for stroking and
        /// false for filling.
        /// </summary>
        internal ConfigStream childOutput;

        /// <summary>
        /// Invoked as a callback once per text-showing operator, after all of its glyphs have been
        /// laid out.
        /// </summary>
        internal ResourceService windowHeader;

        private Dictionary<String, PdfColorSpace> versionCollection;

        /// <summary>
        /// Font cache for this instance, keyed by a fixed prefix plus the font resource name.
        /// </summary>
        private Dictionary<String, Object> parentName;

        /// <summary>
        /// Font cache supplied by the caller and keyed by the font's original object number, so
        /// entries added here outlive this instance.
        /// </summary>
        private Dictionary<Int64, Object> generatorPosition;

        /// <summary>
        /// Builds a handler that starts from a fresh rendering state, with the clip depth and the
        /// text-object counter both at zero.
        /// </summary>
        internal ActivityTable(Dictionary<Int64, Object> rootPath, int captionCollection, List<PdfRenderingError> addressHeader, Byte[] lockHandle, ExtensibleGraphicPath nextWrapper, PdfLayerRenderTarget queryHandle, PdfCosDictionary messageMap, Boolean lineInitialized, int currentName) : base(null, lockHandle) {

            lineHeader = Guid.NewGuid().ToString();
            // The initial state is replaced with a PdfRenderingGraphicsState because
            // HandleOperator casts the top of graphicsState to that type; any other type would
            // turn those casts into null.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A path supplied by the caller is reused after EnableDirectory is called on it;
            // otherwise a new empty path is created.
            if (nextWrapper == null) {
                urlID = new ExtensibleGraphicPath();
            } else {
                urlID = nextWrapper;
                urlID.EnableDirectory(); 
            }

            versionCollection = new Dictionary<String, PdfColorSpace>();
            parentName = new Dictionary<String, Object>();
            generatorPosition = rootPath;
            // Sized well above the few metric slots that are read back (indices 2 to 4).
            versionAvailable = new Double[64];
            rootOptions = 0;
            lastCategory = 0;
            // The policy starts as IgnorePageContentErrors until a caller changes it through
            // BuildProject.
            syncObjectEnabled = PdfRenderingErrorHandling.IgnorePageContentErrors;
            handlerLength = captionCollection;
            keywordsHandle = addressHeader;
            firstManager = queryHandle;
            messageAvailable = messageMap;
            colorPosition = new Stack<Boolean>();
            parentValues = true;
            versionID = lineInitialized;
            parentQuery = new Stack<PdfRenderingGraphicsState>();
            nextQuery = currentName;
        }


        /// <summary>
        /// Builds a handler whose starting state is a copy of rootPath, and carries over rootPath's
        /// clip depth and text-object counter so that values continue from the parent.
        /// </summary>
        internal ActivityTable(PdfRenderingGraphicsState rootPath, Dictionary<Int64, Object> captionCollection, int addressHeader, List<PdfRenderingError> lockHandle, Byte[] nextWrapper, ExtensibleGraphicPath queryHandle, PdfLayerRenderTarget messageMap, PdfCosDictionary lineInitialized, Boolean currentName, int addressInstance) : base(null, rootPath, nextWrapper) {

            // The pool must exist before DetachToolbar runs on the line below, because
            // DetachToolbar reads parentQuery.Count.
            parentQuery = new Stack<PdfRenderingGraphicsState>();
            lineHeader = Guid.NewGuid().ToString();
            PdfGraphicsState e = graphicsState.Pop();
            // The pool is still empty here, so DetachToolbar allocates a new state and copies
            // rootPath into it; later changes do not touch the parent's state object.
            graphicsState.Push(DetachToolbar(rootPath));

            if (queryHandle == null) {
                urlID = new ExtensibleGraphicPath();
            } else {
                urlID = queryHandle;
                urlID.EnableDirectory();
            }

            versionCollection = new Dictionary<String, PdfColorSpace>();
            parentName = new Dictionary<String, Object>();
            generatorPosition = captionCollection;
            versionAvailable = new Double[64];
            // Inherited values: ClipDepth seeds the JoinView counter and CloneDomain seeds the
            // BeginText counter, so text objects here continue numbering after the parent's.
            rootOptions = rootPath.ClipDepth;
            lastCategory = rootPath.CloneDomain;
            syncObjectEnabled = PdfRenderingErrorHandling.IgnorePageContentErrors;
            handlerLength = addressHeader;
            keywordsHandle = lockHandle;
            firstManager = messageMap;
            messageAvailable = lineInitialized;
            colorPosition = new Stack<Boolean>();
            parentValues = true;
            versionID = currentName;
            nextQuery = addressInstance; 
        }


        /// <summary>
        /// Gets or sets the clip-depth value; nothing else in HandleOperator changes it.
        /// </summary>
        internal int JoinView
        {
            get
            {
                return rootOptions;
            }

            set
            {
                rootOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the BeginText counter; reading it after parsing gives the last value
        /// stamped into CloneDomain.
        /// </summary>
        internal int AddAddin
        {
            get
            {
                return lastCategory;
            }

            set
            {
                lastCategory = value;
            }
        }

        /// <summary>
        /// Gets or sets the decoder context passed to image decoding.
        /// </summary>
        internal PdfImageDecoderContext ReduceTemplate
        {
            get
            {
                return fontHeader;
            }

            set
            {
                fontHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets the error policy used by every error branch in this class.
        /// </summary>
        internal PdfRenderingErrorHandling BuildProject
        {
            get
            {
                return syncObjectEnabled;
            }

            set
            {
                syncObjectEnabled = value;
            }
        }

        /// <summary>
        /// Returns a state whose values are copied from rootPath, taking a pooled object from
        /// parentQuery when one is available. For example, q pushes a copy of the top state, Q
        /// moves that copy into the pool, and the next q takes it back and overwrites all of its
        /// fields through UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState DetachToolbar(PdfRenderingGraphicsState rootPath) {

            PdfRenderingGraphicsState renderingGraphicsState;
            if (parentQuery.Count == 0) {
                renderingGraphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                renderingGraphicsState = parentQuery.Pop();
            }

            renderingGraphicsState.UpdateFromGraphicsState(rootPath);

            return renderingGraphicsState;
        }

        /// <summary>
        /// Every painting and end-path branch ends here, so a clip set by W or W* applies only to
        /// the first painting operator after it, and ShowBuilder is called on the path before the
        /// next one starts.
        /// </summary>
        private void ExitResource()
        {
            filterLength = null;
            urlID.ShowBuilder();
        }

        /// <summary>
        /// Central dispatcher. Numeric operands are read from index 1 onward, so the first operand
        /// is doubleOperands[1]; objectOperands holds names, arrays and strings. Marked-content
        /// operators are processed first and update the visibility state; the operator is then
        /// dispatched again through the main chain for its drawing or state effect.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
            if (!IsValidOperator(op, doubleOperands, objectOperands)) {

                // The message shows the operator, doubleOperands[0] and the number of object
                // operands. Under the two Throw policies it is thrown before any error is
                // recorded.
                String message = String.Format(PartitionStream.FindBuilder(1), op, doubleOperands[0], objectOperands.Count);
                if (syncObjectEnabled == PdfRenderingErrorHandling.ThrowException || syncObjectEnabled == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                    throw new PdfInvalidPageContentException(message);
                }

                PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.InvalidPageContentOperator, message);
                keywordsHandle.Add(error);
                if (syncObjectEnabled == PdfRenderingErrorHandling.IgnorePageContentErrors || syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                    throw new PdfInvalidPageContentException(error.Message);
                }

            } else {

                // BDC: visibility is worked out only when there are at least two operands, the
                // first is the name returned by PartitionStream.FindBuilder(211), and the second
                // names a property resource; in every other case the group counts as visible.
                if (op == PdfContentStreamOperatorType.MarkedContentStartWithProperties) {

                    if (firstManager != PdfLayerRenderTarget.None) {

                        Boolean visible = true;

                        if (objectOperands.Count > 1) {

                            PdfCosName currentBase = objectOperands[0] as PdfCosName;

                            if (currentBase != null) {

                                if (currentBase.Value == PartitionStream.FindBuilder(211)) {

                                    PdfCosName currentPosition = objectOperands[1] as PdfCosName;

                                    if (currentPosition != null) {

                                        PdfCosDictionary parentFilter = (context as PdfContentStreamContainer).GetPropertyResource(currentPosition);

                                        if (parentFilter != null) {

                                            visible = ListOptions(parentFilter, firstManager);
                                        }
                                    }
                                }
                            }
                        }

                        // The pushed value is ANDed with the enclosing visibility, so a hidden
                        // outer group hides everything nested in it. For example, an outer group
                        // that is off pushes false; a visible inner group then pushes false &&
                        // true, which is false.
                        colorPosition.Push(parentValues && visible);
                        parentValues &= visible;
                    }
                } else if (op == PdfContentStreamOperatorType.MarkedContentStart) {

                    if (firstManager != PdfLayerRenderTarget.None) {

                        // BMC has no properties of its own, so it inherits the top flag, or true
                        // if no group is open. That way every EMC still has an entry to pop.
                        Boolean visible = colorPosition.Count > 0 ? colorPosition.Peek() : true;
                        colorPosition.Push(visible);
                    }
                } else if (op == PdfContentStreamOperatorType.MarkedContentEnd) {

                    if (firstManager != PdfLayerRenderTarget.None) {

                        // Guards against an EMC that has no matching BDC or BMC.
                        if (colorPosition.Count > 0) {
                            Boolean ignored = colorPosition.Pop();
                        }

                        // Visibility reverts to the enclosing group's flag, or to true once no
                        // group is open. For example, with stack [true, false], EMC leaves [true]
                        // and parentValues becomes true again.
                        parentValues = colorPosition.Count > 0 ? colorPosition.Peek() : true; 
                    }                
                }

                if (op == PdfContentStreamOperatorType.GraphicsSaveGraphicsState || op == PdfContentStreamOperatorType.GraphicsSaveGraphicsState2) {

                    // q: the new top is a copy of the current top state, so changes made after q
                    // are dropped when Q pops it.
                    PdfGraphicsState state = graphicsState.Peek();
                    graphicsState.Push(DetachToolbar(state as PdfRenderingGraphicsState));
                    wrapperToken((graphicsState.Peek() as PdfRenderingGraphicsState));

                } else if (op == PdfContentStreamOperatorType.GraphicsRestoreGraphicsState) {

                    // Any clip still pending is discarded on restore, so it does not carry into
                    // the restored state.
                    filterLength = null;
                    // The bottom state is never popped; a Q with no matching q falls into the
                    // error branch below.
                    if (graphicsState.Count > 1) {

                        PdfGraphicsState state = graphicsState.Peek();
                        PdfGraphicsState ignored = graphicsState.Pop();

                        // The popped state goes back into the pool for DetachToolbar to reuse.
                        parentQuery.Push(state as PdfRenderingGraphicsState);

                        state = graphicsState.Peek();
                        windowEnabled((state as PdfRenderingGraphicsState));

                    } else {
                        // Too many restores: under the Throw policies this throws; otherwise a
                        // TooManyGraphicsStateRestores error is recorded.
                        if (syncObjectEnabled == PdfRenderingErrorHandling.ThrowException || syncObjectEnabled == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) {
                            throw new PdfInvalidPageContentException(PartitionStream.FindBuilder(218));
                        }

                        PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.TooManyGraphicsStateRestores, PartitionStream.FindBuilder(218));
                        keywordsHandle.Add(error);
                        if (syncObjectEnabled == PdfRenderingErrorHandling.IgnorePageContentErrors || syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                } else if (op == PdfContentStreamOperatorType.SetExtGState) {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    // gs: applies the named ExtGState resource to the current top state.
                    NavigateAssistant(name, graphicsState.Peek());

                } else if (op == PdfContentStreamOperatorType.SetStrokingColorSpace) {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    QuoteFunction(name as PdfCosName);

                } else if (op == PdfContentStreamOperatorType.SetNonStrokingColorSpace) {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    InsertVector(name as PdfCosName);

                } else if (op == PdfContentStreamOperatorType.SetStrokingColor) {

                    // SC: the color space already set on the state determines how many operands
                    // are copied. For example, with a three-component space, operands at indices 1
                    // to 3 become the stroke color.
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] stColor = new Double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, stColor, 0, stColor.Length);
                    state.StrokeColor = stColor;

                } else if (op == PdfContentStreamOperatorType.SetStrokingColorN) {

                    PdfGraphicsState state = graphicsState.Peek();
                    if (state.StrokeColorSpace != null) {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern) {
                            // The pattern name is kept as the color space ID before the pattern
                            // resource is resolved.
                            state.StrokeColorSpaceID = (objectOperands[0]).ToString();

                            PdfCosDictionary patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (patternResource != null) {

                                // PatternType defaults to 0, so a pattern with no PatternType
                                // matches neither the tiling nor the shading branch and sets
                                // nothing.
                                int currentBase = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (currentBase == 1) { //tiling

                                    // PaintType defaults to 1; only a value of 2 makes the four
                                    // numeric operands after index 0 into the stroke color before
                                    // the pattern is handed on.
                                    if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) { //uncolored
                                        Double[] stColor = new Double[4];
                                        Array.Copy(doubleOperands, 1, stColor, 0, stColor.Length);
                                        state.StrokeColor = stColor;
                                    }
                                    // The tiling pattern is passed to the childOutput callback
                                    // with true for stroking, whatever its PaintType.
                                    childOutput(patternResource, (state as PdfRenderingGraphicsState), true, ancestors);

                                } else if (currentBase == 2) { //shading

                                    (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).StrokePattern.Shading = DeployServer(state, patternResource);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern space with SCN behaves like SC. If StrokeColorSpace is
                            // null, the operator is ignored.
                            Double[] stColor = new Double[state.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, stColor, 0, stColor.Length);
                            state.StrokeColor = stColor;
                        }
                    }

                } else if (op == PdfContentStreamOperatorType.SetNonStrokingColor) {
                    
                    // sc: the fill counterpart of SC, sized by the current fill color space.
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] nStColor = new Double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, nStColor, 0, nStColor.Length);
                    state.FillColor = nStColor;

                } else if (op == PdfContentStreamOperatorType.SetNonStrokingColorN) {
                    
                    PdfGraphicsState state = graphicsState.Peek();
                    if (state.FillColorSpace != null) {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern) {
                            // Fill-side pattern handling mirrors the stroke side: the name is
                            // recorded, and then the tiling or shading branch is chosen by
                            // PatternType.
                            state.FillColorSpaceID = (objectOperands[0]).ToString();
                            PdfCosDictionary patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                            if (patternResource != null) {

                                int currentBase = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (currentBase == 1) { //tiling

                                    if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) { //uncolored
                                        Double[] stColor = new Double[4];
                                        Array.Copy(doubleOperands, 1, stColor, 0, stColor.Length);
                                        state.FillColor = stColor;
                                    }
                                    // The tiling pattern is passed with false, which marks the
                                    // fill side.
                                    childOutput(patternResource, (state as PdfRenderingGraphicsState), false, ancestors);

                                } else if (currentBase == 2) { //shading

                                    (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).FillPattern.Shading = DeployServer(state, patternResource);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern fill space with scn behaves like sc.
                            Double[] stColor = new Double[state.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, stColor, 0, stColor.Length);
                            state.FillColor = stColor;
                        }
                    }

                } else if (op == PdfContentStreamOperatorType.SetRGBStroking) {

                    // RG: the color space is switched to DeviceRGB first, so the
                    // ColorComponentCount read next sizes the array for three components.
                    QuoteFunction(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.StrokeColor = rgb;

                } else if (op == PdfContentStreamOperatorType.SetRGBNonStroking) {

                    // rg: the fill-side version of RG, switching the fill space to DeviceRGB
                    // before copying three components.
                    InsertVector(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.FillColor = rgb;

                } else if (op == PdfContentStreamOperatorType.SetCMYKColorStroking) {

                    // K: the space is switched to DeviceCMYK before copying, so four operands
                    // become the stroke color.
                    QuoteFunction(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.StrokeColor = rgb;

                } else if (op == PdfContentStreamOperatorType.SetCMYKColorNonStroking) {

                    // k: the fill-side version of K, switching the fill space to DeviceCMYK.
                    InsertVector(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.FillColor = rgb;

                } else if (op == PdfContentStreamOperatorType.SetGrayStroking) {

                    // G: the space is switched to DeviceGray, so a single operand becomes the
                    // stroke color.
                    QuoteFunction(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.StrokeColor = rgb;

                } else if (op == PdfContentStreamOperatorType.SetGrayNonStroking) {

                    // g: the fill-side version of G, switching the fill space to DeviceGray.
                    InsertVector(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    Double[] rgb = new Double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, rgb, 0, rgb.Length);
                    state.FillColor = rgb;

                } else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {

                    // cm: operands 1 to 6 form the matrix, which is multiplied into the top
                    // state's CTM in place; passing false selects the multiplication order used by
                    // PdfMatrix.Multiply.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    graphicsState.Peek().CTM.Multiply(matrix, false);

                } else if (op == PdfContentStreamOperatorType.MoveCurrentPoint) {

                    // m: starts a new subpath at the given point.
                    urlID.InsertTeltanex(doubleOperands[1], doubleOperands[2]);

                } else if (op == PdfContentStreamOperatorType.LineTo) {

                    // l: appends a straight segment to the given point.
                    urlID.FormatSymbol(doubleOperands[1], doubleOperands[2]);

                } else if (op == PdfContentStreamOperatorType.AppendRectangle) {

                    // re: the rectangle becomes a move, three lines and a close, followed by a
                    // move back to the starting corner. For example, x=10, y=20, w=30, h=40
                    // produces (10,20), (40,20), (40,60), (10,60), close, then (10,20).
                    Double x = doubleOperands[1];
                    Double y = doubleOperands[2];
                    Double width = doubleOperands[3];
                    Double height = doubleOperands[4];

                    urlID.InsertTeltanex(x, y);
                    urlID.FormatSymbol(x + width, y);
                    urlID.FormatSymbol(x + width, y + height);
                    urlID.FormatSymbol(x, y + height);
                    urlID.CloneView();
                    // After the close, the current point is set back to the rectangle's origin
                    // corner.
                    urlID.UpdateNetwork(x, y);

                } else if (op == PdfContentStreamOperatorType.AppendCubicBezierCurve) {

                    // c: a full cubic Bezier with two control points and an end point, taken from
                    // operands 1 to 6.
                    urlID.CleanIcon(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                } else if (op == PdfContentStreamOperatorType.AppendCubicBezierCurve1) {

                    // A four-operand curve form: one control point and an end point, taken from
                    // operands 1 to 4.
                    urlID.PrintQueue(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

                } else if (op == PdfContentStreamOperatorType.AppendCubicBezierCurve2) {

                    // The other four-operand curve form, again taking its operands from indices 1
                    // to 4.
                    urlID.IncreaseToolbox(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);

                } else if (op == PdfContentStreamOperatorType.CloseSubpath) {

                    urlID.CloneView();

                } else if (op == PdfContentStreamOperatorType.EndPath) {

                    // n: paints nothing, but still applies any pending clip; this is how a
                    // clip-only path takes effect.
                    if (filterLength != null) {
                        valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                        filterLength = null;
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.SetLineWidth) {

                    // w: sets the line width from the first operand.
                    graphicsState.Peek().LineWidth = doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetLineJoinStyle) {

                    // j: the numeric operand is cast straight to PdfLineJoin without a range
                    // check.
                    graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetLineCapStyle) {

                    // J: the numeric operand is cast straight to PdfLineCap without a range check.
                    graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetLineDashPattern) {

                    PdfGraphicsState state = graphicsState.Peek();
                    // d: the phase comes from the numeric operand, and the dash array from the
                    // array operand converted by EditorToken.FindBuilder.
                    state.DashPhase = doubleOperands[1];
                    state.DashPattern = EditorToken.FindBuilder(objectOperands[0] as PdfCosArray);

                } else if (op == PdfContentStreamOperatorType.StrokePath) {

                    // S: the stroke happens before the pending clip is applied, so the clip
                    // affects only what follows. When content is hidden neither runs, but
                    // ExitResource still drops the clip and resets the path.
                    if (parentValues) {
                        firstVariable(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.CloseStrokePath) {

                    if (parentValues) {
                        // s: the subpath is closed before stroking, which adds the closing
                        // segment.
                        urlID.CloneView();
                        firstVariable(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.FillPathEvenOddRule || op == PdfContentStreamOperatorType.FillPathNonzeroOddRule) {

                    if (parentValues) {
                        // The fill callback receives the current path and the top state; the clip,
                        // if any, is applied after the fill.
                        variableHandle(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.FillPathEvenOddRuleDeprecated) {

                    if (parentValues) {

                        // f*: fills with the even-odd rule.
                        variableHandle(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.CloseAndStrokePathEvenOddRule) {

                    if (parentValues) {
                        // The path is closed before the fill-and-stroke callback is invoked.
                        urlID.CloneView();
                        querySet(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.CloseAndStrokePathEvenOddRuleDeprecated) {

                    if (parentValues) {
                        // The path is closed, then passed to the fill-and-stroke callback with the
                        // even-odd rule.
                        urlID.CloneView();
                        querySet(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd,  false);
                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonzeroOddRule) {

                    if (parentValues) {
                        // Fill and stroke without closing, using nonzero winding.
                        querySet(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);
                        if (filterLength != null) {

                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonzeroOddRuleDeprecated) {

                    if (parentValues) {
                        // Fill and stroke without closing, using the even-odd rule.
                        querySet(urlID, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (filterLength != null) {
                            valuesPosition(filterLength, graphicsState.Peek() as PdfRenderingGraphicsState, rootSession, false);
                            filterLength = null;
                        }
                    }

                    ExitResource();

                } else if (op == PdfContentStreamOperatorType.ClipPathNonzeroOddRule) {

                    // W: when the path holds a single coordinate pair and its first operator code
                    // is 0, a line back to that same point plus a close is appended, so the
                    // one-point clip path contains a segment.
                    if (urlID.PointsCount == 2) {
                        if (urlID.Operators[urlID.OperatorsStart] == 0) {
                            urlID.FormatSymbol(urlID.Points[urlID.PointsStart], urlID.Points[urlID.PointsStart + 1]);
                            urlID.CloneView();
                        }
                    }

                    // The path itself is not consumed here; it is remembered as the pending clip
                    // and applied by the next painting or end-path operator.
                    filterLength = urlID;
                    rootSession = PdfFillMode.NonZeroWinding;

                } else if (op == PdfContentStreamOperatorType.ClipPathEvenOddRuleDeprecated) {
                    
                    // W*: in the same single-point case the operator returns early, leaving any
                    // earlier pending clip and fill rule unchanged.
                    if (urlID.PointsCount == 2) {
                        if (urlID.Operators[urlID.OperatorsStart] == 0) {
                            return;
                        }
                    }

                    // Records the path and the even-odd rule as the pending clip.
                    filterLength = urlID;
                    rootSession = PdfFillMode.EvenOdd;

                } else if (op == PdfContentStreamOperatorType.PaintAreaByShading) {
                    if (parentValues) {
                        // sh: the shading is resolved by resource name and painted through the
                        // callback; an unknown name yields a null shading, which is still passed
                        // on.
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        GraphicShading shading = DeployServer(graphicsState.Peek(), shadingName);
                        propStoreHeader(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }

                } else if (op == PdfContentStreamOperatorType.DrawXObject) {

                    // Hidden XObjects and inline images return early, so nothing is drawn or
                    // reported for them.
                    if (parentValues == false) { return; }

                    PdfCosName resourceName = objectOperands[0] as PdfCosName;
                    // Do: resolves the named XObject from the resources of the current content
                    // container.
                    PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);

                    if (xObject != null) {

                        // A resource that is not a stream cannot be drawn; after the error
                        // handling, nothing else happens for it.
                        if (xObject as PdfCosStream == null) {

                            switch (syncObjectEnabled) {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PartitionStream.FindBuilder(348) + resourceName.Value + PartitionStream.FindBuilder(365));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.InvalidObjectType, PartitionStream.FindBuilder(348) + resourceName.Value + PartitionStream.FindBuilder(365));
                                    keywordsHandle.Add(error);
                                    if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                                default:
                                    break;
                            }

                        } else {

                            // A stream with no data is reported, but when the policy does not
                            // throw, processing continues to the Subtype check below.
                            if ((xObject as PdfCosStream).InternalStream == null || (xObject as PdfCosStream).InternalStream.Length == 0) {
                                switch (syncObjectEnabled) {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(PartitionStream.FindBuilder(412) + resourceName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.MissingImageData, PartitionStream.FindBuilder(412) + resourceName.Value);
                                        keywordsHandle.Add(error);
                                        if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }

                            // The Subtype is compared with two names from
                            // PartitionStream.FindBuilder: 463 selects image decoding, and 554
                            // selects the form-XObject callback. Any other Subtype is skipped
                            // without an error.
                            PdfCosName currentName = (xObject as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
                            if (currentName != null) {

                                if (currentName.Value == PartitionStream.FindBuilder(463)) {

                                    // Images are decoded on each Do; no decoded image is cached
                                    // here.
                                    PdfVisualImage image = PdfImageDecoder.Decode(xObject as PdfCosStream, true, true, false, fontHeader);
                                    if (image != null) {

                                        if (image.ImageStream != null) {

                                            // Image masks go to idCache and other images go to
                                            // activeAddress, each wrapped in an
                                            // ImageRenderingSurface whose flag matches
                                            // IsImageMask.
                                            if (image.IsImageMask) {

                                                idCache(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);

                                            } else {

                                                activeAddress(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);

                                            }

                                            // Returning after drawing skips the missing-data error
                                            // below, which is reached only when decoding gave null
                                            // or an image without a stream.
                                            return;
                                        }
                                    }

                                    switch (syncObjectEnabled) {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException(PartitionStream.FindBuilder(476) + resourceName.Value + PartitionStream.FindBuilder(511));
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            PdfRenderingError error2 = new PdfRenderingError(handlerLength, PdfRenderingErrorType.MissingImageData, PartitionStream.FindBuilder(476) + resourceName.Value + PartitionStream.FindBuilder(511));
                                            keywordsHandle.Add(error2);
                                            if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                                throw new PdfInvalidDataException(error2.Message);
                                            }
                                            break;
                                        default:
                                            break;
                                    }

                                } else if (currentName.Value == PartitionStream.FindBuilder(554)) {

                                    (xObject as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer; //circular reference prevention
                                    handlerToken((xObject as PdfCosStream), graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                    (xObject as PdfCosDictionary)[PdfNames.Parent] = null; //circular reference prevention
                                }
                            }
                        }
                    } else {

                        // No resource under that name: reported as MissingObject, using the same
                        // message prefix as the non-stream case.
                        switch (syncObjectEnabled) {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PartitionStream.FindBuilder(348) + resourceName.Value + PartitionStream.FindBuilder(565));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.MissingObject, PartitionStream.FindBuilder(348) + resourceName.Value + PartitionStream.FindBuilder(565));
                                keywordsHandle.Add(error);
                                if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    
                } else if (op == PdfContentStreamOperatorType.BI) {

                    // The inline image is parsed before the visibility check, so the hidden case
                    // still goes through HandleInlineImage and only the drawing is skipped.
                    PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, fontHeader);
                    if (parentValues == false) { return; }
                    if (image != null) {

                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                idCache(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                activeAddress(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }

                            return;
                        }
                    }


                    // Reached when the inline image could not be decoded into an image with a
                    // stream.
                    switch (syncObjectEnabled) {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(PartitionStream.FindBuilder(604));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.MissingImageData, PartitionStream.FindBuilder(604));
                            keywordsHandle.Add(error);
                            if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;
                        default:
                            break;
                    }

                } else if (op == PdfContentStreamOperatorType.BeginText) {

                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // Each text object gets the next counter value; for example, the third BT in a
                    // stream started by the first constructor stamps CloneDomain = 3.
                    lastCategory++;
                    state.CloneDomain = lastCategory;
                    // Tm and Tlm share a single identity matrix here, while ToggleQueue, the
                    // matrix glyphs advance along, gets its own identity matrix.
                    state.Tm = new PdfMatrix();
                    state.Tlm = state.Tm;
                    state.ToggleQueue = new PdfMatrix();

                } else if (op == PdfContentStreamOperatorType.TextStateOnly) {
                    
                    PdfRenderingGraphicsState rndState = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // A text clip collected in InsertToolbar is applied with nonzero winding and
                    // the text flag true, then cleared so that it is applied only once.
                    if (rndState.InsertToolbar != null) {
                        valuesPosition(rndState.InsertToolbar, rndState, PdfFillMode.NonZeroWinding, true);
                        rndState.InsertToolbar = null;
                    }

                } else if (op == PdfContentStreamOperatorType.SetTextMatrix) {

                    // Tm: Tm and Tlm take the new matrix, while ToggleQueue gets a copy, so glyph
                    // advances never alter the line matrix.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    state.Tm = matrix;
                    state.Tlm = matrix;
                    state.ToggleQueue = new PdfMatrix(matrix);

                } else if (op == PdfContentStreamOperatorType.SetTextRenderingMode) {

                    // Tr: the operand is cast to PdfTextRenderingMode without a range check.
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling) {

                    // Tz: the operand is a percentage, so 100 becomes a scale of 1.0 and 50
                    // becomes 0.5.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;

                } else if (op == PdfContentStreamOperatorType.SetTextRise) {

                    // Ts: text rise, used as the vertical offset in each glyph's rendering matrix.
                    graphicsState.Peek().TextRise = doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) {

                    // Tc: character spacing, added to every glyph's advance.
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetWordSpacing) {

                    // Tw: word spacing, added only after single-byte code 0x20.
                    graphicsState.Peek().WordSpacing = doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.SetTextLeading) {

                    // TL: leading used by T*, ' and ".
                    graphicsState.Peek().TextLeading = doubleOperands[1];

                } else if (op == PdfContentStreamOperatorType.MoveTextPosition) {

                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    // Td: the line matrix is translated in place, and Tm and ToggleQueue become
                    // independent copies of it.
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.ToggleQueue = new PdfMatrix(state.Tlm);

                } else if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetTextLeading) {

                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    // TD: sets the leading to minus the y offset before moving; for example, TD 0
                    // -14 sets the leading to 14.
                    state.TextLeading = -doubleOperands[2];
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.ToggleQueue = new PdfMatrix(state.Tlm);

                } else if (op == PdfContentStreamOperatorType.MoveTextPositionTextLeading) {

                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    // T*: moves down by the leading, equivalent to Td 0 -leading.
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.ToggleQueue = new PdfMatrix(state.Tlm);

                } else if (op == PdfContentStreamOperatorType.SetTextFont) {

                    PdfCosName name = objectOperands[0] as PdfCosName;
                    Double size = doubleOperands[1];
                    PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    // Tf: the font is resolved through the two caches in AllocateConnection; the
                    // size comes from the numeric operand.
                    state.UpdateAddin = AllocateConnection(state, name);
                    state.FontSize = size;

                } else if (op == PdfContentStreamOperatorType.TextShow || op == PdfContentStreamOperatorType.TextShow3) {

                    if (parentValues) {
                        // Tj and TJ share one path; ReduceCondition tells a single string from an
                        // array of strings and numbers.
                        ReduceCondition(objectOperands[0]);
                    }

                } else if (op == PdfContentStreamOperatorType.TextShowDeprecated) {

                    if (parentValues) {
                        // ': moves to the next line with the leading, then shows the string;
                        // nothing happens when the content is hidden, not even the line move.
                        PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.ToggleQueue = new PdfMatrix(state.Tlm);
                        ReduceCondition(objectOperands[0]);
                    }

                } else if (op == PdfContentStreamOperatorType.TextShowDeprecated1) {

                    if (parentValues) {
                        PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
                        // ": word spacing comes from operand 1 and character spacing from operand
                        // 2, and both stay set after the show.
                        state.WordSpacing = doubleOperands[1];
                        state.CharacterSpacing = doubleOperands[2];
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.ToggleQueue = new PdfMatrix(state.Tlm);
                        ReduceCondition(objectOperands[0]);
                    }

                } else {

                    // Only operator values that are not defined in the enum are errors; defined
                    // operators without a branch above are ignored.
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op)) {
                        String message = PartitionStream.FindBuilder(689);
                        switch (syncObjectEnabled) {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(message);
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.InvalidPageContentToken, message);
                                keywordsHandle.Add(error);
                                if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors || syncObjectEnabled == PdfRenderingErrorHandling.IgnorePageContentErrors) {
                                    throw new PdfInvalidPageContentException(message);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parsing needs no final step; the drawing has already gone to the callbacks.
        /// </summary>
        public override void HandleEndParsing() { }

        /// <summary>
        /// Applies an ExtGState dictionary to a state. Each lookup defaults to the state's current
        /// value, so an absent key leaves that setting unchanged; a missing resource changes
        /// nothing.
        /// </summary>
        private void NavigateAssistant(PdfCosName rootPath, PdfGraphicsState captionCollection) {

            PdfCosDictionary parentUri = (context as PdfContentStreamContainer).GetGraphicsStateResource(rootPath);

            if (parentUri != null) {
                
                captionCollection.LineWidth = parentUri.GetKeyValueAsNumber(PdfNames.LW, captionCollection.LineWidth);
                // Cap and join are read as numbers, truncated to int and cast to the enums.
                captionCollection.LineCap = (PdfLineCap)(int)parentUri.GetKeyValueAsNumber(PdfNames.LC, (Int32)captionCollection.LineCap);
                captionCollection.LineJoin = (PdfLineJoin)(int)parentUri.GetKeyValueAsNumber(PdfNames.LJ, (Int32)captionCollection.LineJoin);

                captionCollection.MiterLimit = parentUri.GetKeyValueAsNumber(PdfNames.ML, captionCollection.MiterLimit);

                captionCollection.FillAlpha = parentUri.GetKeyValueAsNumber(PdfNames.ca, captionCollection.FillAlpha);
                captionCollection.StrokeAlpha = parentUri.GetKeyValueAsNumber(PdfNames.CA, captionCollection.StrokeAlpha);

                // A soft-mask dictionary builds a new mask; otherwise only the name from
                // PartitionStream.FindBuilder(762) clears the mask, and any other name keeps the
                // existing one.
                PdfCosDictionary filterIterator = parentUri[PdfNames.SMask] as PdfCosDictionary;

                if (filterIterator != null) {
                    (captionCollection as PdfRenderingGraphicsState).ReduceAspect = GraphicSoftMask.AllocateProject(filterIterator, nextQuery);
                } else {
                    PdfCosName currentMask = parentUri[PdfNames.SMask] as PdfCosName;
                    if (currentMask != null) {
                        if (currentMask.Value == PartitionStream.FindBuilder(762)) {
                            (captionCollection as PdfRenderingGraphicsState).ReduceAspect = null;
                        }
                    }
                }

                // Called after line, alpha and soft-mask values are set, but before the blend mode
                // is parsed.
                currentFont(captionCollection as PdfRenderingGraphicsState);

                try {

                    // A missing BM falls back to the name from FindBuilder(773), and the name from
                    // FindBuilder(788) is mapped to that same value.
                    String propMode = parentUri.GetKeyValueAsString(PdfNames.BM, PartitionStream.FindBuilder(773));
                    if (propMode == PartitionStream.FindBuilder(788)) {
                        propMode = PartitionStream.FindBuilder(773);
                    }

                    // The first character is dropped before a case-insensitive Enum.Parse. An
                    // unknown name throws, the empty catch swallows it, and both the blend mode
                    // and the addressLength callback are skipped.
                    captionCollection.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), propMode.Substring(1), true);
                    addressLength(captionCollection as PdfRenderingGraphicsState);
                } catch {
                }
            }
        }

        /// <summary>
        /// Resolves a shading by resource name; when the name is not found, the null dictionary
        /// yields a null shading.
        /// </summary>
        private GraphicShading DeployServer(PdfGraphicsState rootPath, PdfCosName captionCollection) {

            PdfCosDictionary cosShading = (context as PdfContentStreamContainer).GetShadingResource(captionCollection);
            return DeployServer(rootPath, cosShading);
        }

        /// <summary>
        /// Accepts either a shading pattern dictionary, recognised by its PatternType key, or a
        /// plain shading dictionary, and returns null when no shading can be built.
        /// </summary>
        private GraphicShading DeployServer(PdfGraphicsState rootPath, PdfCosDictionary captionCollection) {

            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (captionCollection != null) {
                if (captionCollection[PdfNames.PatternType] != null) {

                    PdfCosArray cosMat = captionCollection[PdfNames.Matrix] as PdfCosArray;
                    if (cosMat != null) {
                        Double[] mat = EditorToken.FindBuilder(cosMat);
                        // The pattern Matrix array is read as six numbers.
                        matrix = new PdfMatrix(mat[0], mat[1], mat[2], mat[3], mat[4], mat[5]);
                    }

                    // For a pattern, the nested Shading dictionary is what gets built; if it is
                    // missing, the result is null.
                    captionCollection = captionCollection[PdfNames.Shading] as PdfCosDictionary;
                }

                if (captionCollection != null) {
                    shading = GraphicShading.ViewOutline(captionCollection, nextQuery);
                }
            }
            if (shading != null) {
                if (matrix != null) {
                    // A pattern matrix serves as both Matrix and CTM. Without one, Matrix is the
                    // identity and CTM is a copy of the current state's CTM, so later cm operators
                    // do not change the shading.
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(rootPath.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Resolves a font resource to a font object. The per-instance cache keyed by name is
        /// checked first, then the shared cache keyed by original object number, and only then is a
        /// new font built from the dictionary's Subtype or its other keys.
        /// </summary>
        private EditorSettings AllocateConnection(PdfGraphicsState rootPath, PdfCosName captionCollection) {

            EditorSettings uniUsage = null;
            String key = PartitionStream.FindBuilder(895) + captionCollection.Value;
            Int64 origObjNumber = 0;

            PdfCosDictionary cosFont = (context as PdfContentStreamContainer).GetFontResource(captionCollection);
            // A missing font is reported, and then a substitute Type1 dictionary with
            // WinAnsiEncoding and a BaseFont name from FindBuilder(944) is used, so the text is
            // still laid out.
            if (cosFont == null) {

                String message = PartitionStream.FindBuilder(900) + captionCollection.Value + PartitionStream.FindBuilder(911);
                switch (syncObjectEnabled) {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(handlerLength, PdfRenderingErrorType.MissingObject, message);
                        keywordsHandle.Add(error);
                        if (syncObjectEnabled == PdfRenderingErrorHandling.IgnoreAllErrors) {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                    default:
                        break;
                }

                cosFont = new PdfCosDictionaryContainer();
                cosFont[PdfNames.Type] = PdfNames.Font;
                cosFont[PdfNames.Subtype] = PdfNames.Type1;
                cosFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                cosFont[PdfNames.BaseFont] = new PdfCosName(PartitionStream.FindBuilder(944));
            } else {
                PdfCosDictionaryContainer cosDictContainer = cosFont as PdfCosDictionaryContainer;
                if (cosDictContainer != null) {
                    // Object number 0 stands for no original object, which keeps the substitute
                    // and non-container dictionaries out of the shared cache.
                    origObjNumber = cosDictContainer.OriginalObjectNumber;
                }
            }
            // FontDictionary is set before the cache lookup, so a cache hit still updates it;
            // DisableIcon later reads its BaseFont.
            rootPath.FontDictionary = cosFont;
            if (parentName.ContainsKey(key)) {
                uniUsage = (parentName[key] as EditorSettings);
            }
            else if (origObjNumber != 0 && generatorPosition.ContainsKey(origObjNumber)) {
                uniUsage = (generatorPosition[origObjNumber] as EditorSettings);
            }
            else {
                PdfCosName cosSubtype = cosFont[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantCosFonts = cosFont[PdfNames.DescendantFonts];
                PdfCosObject charactersCosProcessor = cosFont[PdfNames.CharProcs];

                if (cosSubtype != null) {

                    // Subtype names from PartitionStream.FindBuilder pick the factory: 965 goes to
                    // DirectoryStack.FindBuilder, which is also used for DescendantFonts below;
                    // 1027 goes to AllocateProject, also used for CharProcs; every other name goes
                    // to CloseConnection.
                    if (cosSubtype.Value == PartitionStream.FindBuilder(965)) {
                        uniUsage = DirectoryStack.FindBuilder(cosFont, dataAvailable);
                    } else if (cosSubtype.Value == PartitionStream.FindBuilder(978)) {
                        uniUsage = DirectoryStack.CloseConnection(cosFont, dataAvailable);
                    } else if (cosSubtype.Value == PartitionStream.FindBuilder(991)) {
                        uniUsage = DirectoryStack.CloseConnection(cosFont, dataAvailable);
                    } else if (cosSubtype.Value == PartitionStream.FindBuilder(1008)) {
                        uniUsage = DirectoryStack.CloseConnection(cosFont, dataAvailable);
                    } else if (cosSubtype.Value == PartitionStream.FindBuilder(1027)) {
                        uniUsage = DirectoryStack.AllocateProject(cosFont);
                    } else {
                        uniUsage = DirectoryStack.CloseConnection(cosFont, dataAvailable);
                    }

                } else if (charactersCosProcessor != null) {
                    uniUsage = DirectoryStack.AllocateProject(cosFont);

                } else if (descendantCosFonts != null) {
                    uniUsage = DirectoryStack.FindBuilder(cosFont, dataAvailable);

                } else {
                    uniUsage = DirectoryStack.CloseConnection(cosFont, dataAvailable);
                }

                // A null result is not cached, so the next Tf with that name tries to build the
                // font again.
                if (uniUsage != null) {
                    parentName[key] = uniUsage;
                    if (origObjNumber != 0) {
                        generatorPosition[origObjNumber] = uniUsage;
                    }
                }
            }
            return uniUsage;
        }

        /// <summary>
        /// Lays out one text-showing operand. Strings become glyphs at the current text position,
        /// and numbers in a TJ array shift that position; afterwards the windowHeader callback
        /// receives the state with its glyph list.
        /// </summary>
        private void ReduceCondition(PdfCosObject rootPath) {
            
            PdfRenderingGraphicsState cpState = (graphicsState.Peek() as PdfRenderingGraphicsState);

            // Without a font nothing is laid out, and windowHeader is not called.
            if (cpState.UpdateAddin == null) {
                return;
            }

            // Each show operator starts a new glyph list, so the callback receives only the glyphs
            // from this operator.
            cpState.ExitPage = new List<GlyphDisplayContext>();

            if (rootPath.Type == PdfCosObjectType.Array) {

                PdfCosArray array = rootPath as PdfCosArray;

                for (int i = 0; i < array.Length; i++) {

                    if (array[i].Type == PdfCosObjectType.String) {
                        QuoteMemory(cpState, (PdfCosString)array[i]);

                    } else if (array[i].Type == PdfCosObjectType.Number) {

                        // A TJ number is in thousandths of text space and moves against the
                        // reading direction; for example, 250 at font size 12 gives -3, which
                        // BatchBuildFile then applies.
                        BatchBuildFile(cpState, -((PdfCosNumber)array[i]).Value * cpState.FontSize * 0.001);
                    }
                }

            } else if (rootPath.Type == PdfCosObjectType.String) {

                PdfCosString text = rootPath as PdfCosString;
                QuoteMemory(cpState, text);
            }

            windowHeader(cpState);
            // EnableDirectory is called on the shared path after text, as it is before each glyph
            // outline is built into it.
            urlID.EnableDirectory();
        }

        /// <summary>
        /// Walks the string's bytes, letting the font decode one code at a time and report its byte
        /// length in rLength.
        /// </summary>
        private void QuoteMemory(PdfRenderingGraphicsState rootPath, PdfCosString captionCollection) {

            Byte[] data = captionCollection.BinaryValue;

            int i = 0;
            int code = 0;
            int rLength = 0;
            int glyphIndex = -1;

            while (i < data.Length) {

                code = rootPath.UpdateAddin.AllocateTreeNode.ReduceReference(data, i, out rLength);
                glyphIndex = rootPath.UpdateAddin.AllocateTreeNode.PrintFile(code);

                // A negative glyph index draws nothing and gives no advance from DisableIcon,
                // although word spacing can still apply.
                if (glyphIndex >= 0) {
                    DisableIcon(rootPath, glyphIndex);
                }

                // Word spacing applies only to a one-byte 0x20 code; a two-byte code with the
                // value 0x20 gets none.
                if (code == 0x20 && rLength == 1) {//space code
                    BatchBuildFile(rootPath, rootPath.WordSpacing);
                }

                i = i + rLength;
            }
        }

        /// <summary>
        /// Shifts the glyph position. Horizontal fonts move along x, scaled by HorizontalScaling;
        /// vertical fonts move along y without scaling.
        /// </summary>
        private void BatchBuildFile(PdfRenderingGraphicsState rootPath, Double captionCollection) {

            if (rootPath.UpdateAddin.UpdateDirectory) {
                rootPath.ToggleQueue.Translate(((captionCollection) * rootPath.HorizontalScaling), 0);
            } else {
                rootPath.ToggleQueue.Translate(0, captionCollection);
            }
        }

        /// <summary>
        /// Places one glyph: it computes the glyph's position, records it in ExitPage, optionally
        /// builds its outline, and then advances ToggleQueue by the glyph's width plus character
        /// spacing.
        /// </summary>
        private void DisableIcon(PdfRenderingGraphicsState rootPath, int captionCollection) {

            // Rendering matrix [size*scaling, 0, 0, size, 0, rise]; for example, size 12, scaling
            // 1 and rise 2 give [12, 0, 0, 12, 0, 2].
            PdfMatrix renderingMatrix = new PdfMatrix(rootPath.FontSize * rootPath.HorizontalScaling, 0, 0, rootPath.FontSize, 0, rootPath.TextRise);

            int glyphIndex = rootPath.UpdateAddin.DisposeControl(captionCollection);

            PdfMatrix untranslatedMatrix = null;

            // Vertical fonts: the unshifted matrix is saved, and the origin is moved by the
            // glyph's metric at indices 3 and 4 scaled by size/1000. For example, 500 and 880 at
            // size 10 shift by -5 and -8.8.
            if (!rootPath.UpdateAddin.UpdateDirectory) {

                untranslatedMatrix = new PdfMatrix(rootPath.ToggleQueue);

                rootPath.UpdateAddin.OrderRegistry(captionCollection, versionAvailable);

                Double x = versionAvailable[3] * 0.001;
                Double y = versionAvailable[4] * 0.001;

                Double translateX = x * rootPath.FontSize;
                Double translateY = y * rootPath.FontSize;

                rootPath.ToggleQueue.Translate(-translateX, -translateY);
            }

            //glyph matrix
            PdfMatrix gm = new PdfMatrix(rootPath.ToggleQueue);
            // The glyph matrix is the current position times the rendering matrix, so its TX and
            // TY give the glyph's origin on the page.
            gm.Multiply(renderingMatrix);

            // The first glyph of an operator records the matrix with its translation set to zero,
            // which keeps only scale, rotation and skew.
            if (rootPath.ExitPage.Count == 0) {
                rootPath.UpdateStub = new PdfMatrix(gm);
                rootPath.UpdateStub.TX = 0;
                rootPath.UpdateStub.TY = 0;
            }

            GlyphDisplayContext dGlyph = new GlyphDisplayContext();
            dGlyph.GlyphIndex = glyphIndex;
            dGlyph.X = gm.TX;
            dGlyph.Y = gm.TY;
            rootPath.ExitPage.Add(dGlyph);

            // CopySymbol overwrites the scratch buffer; index 2 is then read as the glyph width,
            // in thousandths of the font size.
            rootPath.UpdateAddin.CopySymbol(captionCollection, versionAvailable);
            Double w0 = versionAvailable[2];

            // An outline is built only when the font's SearchBitmap.NavigateAssistant is not
            // DockingPaneLayout.nextWrapper, and is skipped for code 0x20 mapped to glyph 0 when
            // the font's CloneView equals FindBuilder(1040).
            if (rootPath.UpdateAddin.ProcessSymbol.SearchBitmap.NavigateAssistant != DockingPaneLayout.nextWrapper) {
                if (!(captionCollection == 0x0020 && glyphIndex == 0 && rootPath.UpdateAddin.AllocateTreeNode.CloneView == PartitionStream.FindBuilder(1040))) {
                    if (rootPath.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PartitionStream.FindBuilder(1073)) {
                        w0 = 0; //workaround for some fonts
                    }
                    urlID.EnableDirectory();

                    // The outline is built into the shared path urlID, and the result is attached
                    // to the glyph entry just added.
                    GlyphDefinition gDef = rootPath.UpdateAddin.ProcessSymbol.SearchBitmap.EnableImage(glyphIndex, rootPath.UpdateAddin, w0, urlID);
                    dGlyph.VectorGlyph = (gDef as GlyphDefinition);
                }
            }

            if (rootPath.UpdateAddin.UpdateDirectory) {
                // Horizontal advance = (width/1000 * size + Tc) * scaling; for example, width 500,
                // size 12, Tc 0.5 and scaling 1 give 6.5.
                Double var = (versionAvailable[2] * 0.001 * rootPath.FontSize + rootPath.CharacterSpacing) * rootPath.HorizontalScaling;
                rootPath.ToggleQueue.Translate((var), 0);
            } else {
                // Vertical fonts read the metrics again, because CopySymbol replaced the buffer.
                // The saved unshifted matrix is restored before the advance along y, so the origin
                // shift does not build up from glyph to glyph.
                rootPath.UpdateAddin.OrderRegistry(captionCollection, versionAvailable);
                Double verticalAdvance = versionAvailable[2] * 0.001 * rootPath.FontSize + rootPath.CharacterSpacing;
                rootPath.ToggleQueue = untranslatedMatrix;
                rootPath.ToggleQueue.Translate(0, verticalAdvance);
            }
        }

        /// <summary>
        /// Decides whether an optional-content dictionary is visible for the given target. Any Type
        /// value other than the two checked names counts as visible.
        /// </summary>
        internal Boolean ListOptions(PdfCosDictionary rootPath, PdfLayerRenderTarget captionCollection) {
            
            Boolean visible = true;
            if (messageAvailable != null) {
                String type = rootPath.GetKeyValueAsString(PdfNames.Type, "");
                if (type == PartitionStream.FindBuilder(1088)) {
                    visible = RegisterDrive(rootPath, captionCollection);
                } else if (type == PartitionStream.FindBuilder(1097)) {
                    // Membership dictionaries may hold a single group instead of an array, so it
                    // is wrapped into a one-item array before evaluation.
                    PdfCosArray ocgArray = rootPath[PdfNames.OCGs] as PdfCosArray;
                    if (ocgArray == null) {
                        PdfCosDictionary ocgItem = rootPath[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgItem != null) {
                            ocgArray = new PdfCosArray();
                            ocgArray.Add(ocgItem);
                        }
                    }
                    
                    if (ocgArray != null) {
                        Boolean[] states = new Boolean[ocgArray.Length];
                        for (int i = 0; i < ocgArray.Length; i++) {
                            states[i] = RegisterDrive(ocgArray[i] as PdfCosDictionary, captionCollection);
                        }
                        // The policy name defaults to the value from FindBuilder(1108). The four
                        // names select all visible, any visible, none visible, or not all visible;
                        // for states [true, false] these give false, true, false and true. An
                        // unknown policy name keeps the result true.
                        String p = rootPath.GetKeyValueAsString(PdfNames.P, PartitionStream.FindBuilder(1108));
                        if (p == PartitionStream.FindBuilder(1121)) {
                            visible = true;
                            for (int i = 0; i < states.Length; i++) {
                                visible &= states[i];
                            }
                        } else if (p == PartitionStream.FindBuilder(1108)) {
                            // With an empty array the any-visible test gives false, while the
                            // all-visible test gives true.
                            visible = false;
                            for (int i = 0; i < states.Length; i++) {
                                visible |= states[i];
                            }
                        } else if (p == PartitionStream.FindBuilder(1134)) {
                            visible = false;
                            for (int i = 0; i < states.Length; i++) {
                                visible |= states[i];
                            }
                            visible = !visible;
                        } else if (p == PartitionStream.FindBuilder(1149)) {
                            visible = true;
                            for (int i = 0; i < states.Length; i++) {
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
        /// Visibility of one group. It starts from the custom ViewState key, is overridden by
        /// Usage/View, and then by the Print or Export usage matching the target, so the
        /// target-specific setting wins. Values other than the two recognised names leave the
        /// previous result unchanged.
        /// </summary>
        private Boolean RegisterDrive(PdfCosDictionary rootPath, PdfLayerRenderTarget captionCollection) {
            // With no layer target, every group counts as visible.
            if (captionCollection == PdfLayerRenderTarget.None) {
                return true;
            }
            Boolean visible = (rootPath.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PartitionStream.FindBuilder(1164));
            PdfCosDictionary usageDictionary = rootPath[PdfNames.Usage] as PdfCosDictionary;
            if (usageDictionary != null) {
                PdfCosDictionary viewUsage = usageDictionary[PdfNames.View] as PdfCosDictionary;
                if (viewUsage != null) {
                    String viewState = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == PartitionStream.FindBuilder(1164)) {
                        visible = true;
                    } else if (viewState == PartitionStream.FindBuilder(1171)) {
                        visible = false;
                    }
                }

                // The Print and Export usage entries are consulted only for their own target; any
                // other target relies on the View setting alone.
                switch (captionCollection) {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printUsage = usageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printUsage != null) {
                            String printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == PartitionStream.FindBuilder(1164)) {
                                visible = true;
                            } else if (printState == PartitionStream.FindBuilder(1171)) {
                                visible = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary exportUsage = usageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportUsage != null) {
                            String exportState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == PartitionStream.FindBuilder(1164)) {
                                visible = true;
                            } else if (exportState == PartitionStream.FindBuilder(1171)) {
                                visible = false;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return visible;
        }
    }
}
