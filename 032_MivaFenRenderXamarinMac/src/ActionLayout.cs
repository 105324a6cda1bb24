/*
 * Interprets a page content stream one operator at a time. The base PdfContentParser calls
 * HandleOperator for each operator. The class keeps a stack of PdfRenderingGraphicsState objects,
 * one reusable current path, a pending clip and a marked-content visibility stack. Finished paths,
 * clips, images, shadings, forms and glyph runs go to the delegate fields managerHandle through
 * firstSession, each called without a null check, so the owner must assign every one the content
 * will reach before parsing. Fonts are cached per parser and across parsers through the caller's
 * sharedFonts, and errors are appended to the caller's list or thrown, as errorHandling selects.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Content;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Exceptions;
    using MivaFen.Imaging;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics.Operators;

    internal partial class ActionLayout : PdfContentParser
    {
        /// <summary>
        /// Page number stamped on every PdfRenderingError this parser records, so errors from
        /// several pages can share one list.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Graphics states released by a restore. RentGraphicsState pops from here before
        /// allocating, so a restored state object is reused and overwritten on a later save instead
        /// of being left to the collector.
        /// </summary>
        private Stack<MivaFen.Rendering.PdfRenderingGraphicsState> statePool;
        /// <summary>
        /// Caller-owned list that this parser only appends to and never clears, so one list can
        /// gather errors from several parsers.
        /// </summary>
        private List<MivaFen.Rendering.PdfRenderingError> renderingErrors;
        private bool renderFlag;
        /// <summary>
        /// Passed on to GraphicSoftMask.CloseAspect and GraphicShading.BatchBuildMenu whenever a
        /// soft mask or a shading is built from a dictionary.
        /// </summary>
        private int renderLevel;
        /// <summary>
        /// When null, EditEditor returns true for every property list, so all marked content stays
        /// visible whatever its groups say.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// Chooses which usage entries IsGroupVisible consults. When it is Undefined, the BDC, BMC
        /// and EMC bookkeeping is skipped entirely and isVisible never leaves true.
        /// </summary>
        private MivaFen.Rendering.PdfLayerRenderTarget layerTarget;
        /// <summary>
        /// Holds one entry per open marked-content sequence while layerTarget is defined, each
        /// entry being the combined visibility at that depth. EMC pops one entry and restores
        /// isVisible from whatever is then on top.
        /// </summary>
        private Stack<bool> visibilityStack;
        /// <summary>
        /// Gates painting of paths, shadings, XObjects, inline images and text. Path-painting
        /// branches still run ResetPath when it is false, so the next path starts empty.
        /// </summary>
        private bool isVisible;
        private string instanceId;
        private Dictionary<string, MivaFen.Graphics.PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// Per-parser font cache keyed by a fixed prefix plus the font resource name. LoadFont
        /// checks it before sharedFonts.
        /// </summary>
        private Dictionary<string, object> fontCache;
        /// <summary>
        /// Caller-owned cache keyed by a font dictionary's original object number, so parsers for
        /// different pages can reuse one loaded font. Object number 0 is never used as a key.
        /// </summary>
        private Dictionary<long, object> sharedFonts;
        /// <summary>
        /// Scratch buffer the font fills through BuildConnection and Enable. ShowGlyph reads index
        /// 2 as the glyph width and indices 3 and 4 as an origin offset, each scaled by 0.001 and
        /// the font size.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// The one path that all path-construction operators append to. It is emptied by ResetPath
        /// through EnableGroup and by ShowText through ClearWindow, not replaced.
        /// </summary>
        private ExtensibleGraphicPath currentPath;
        /// <summary>
        /// Set by a clip operator to the same object as currentPath, not a copy. It is handed to
        /// parentOutput at the next painting or end-path operator, which must happen before
        /// ResetPath empties the shared path.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Fill rule that goes with clipPath, chosen by which clip operator set it.
        /// </summary>
        private PdfFillMode clipFillMode;
        /// <summary>
        /// Exposed through AttachClient. The nested-content constructor seeds it from
        /// initialState.ClipDepth instead of zero.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Incremented at each BeginText and written into the state's OrderBookmark. The
        /// nested-content constructor starts it from initialState.OrderBookmark so numbering
        /// continues.
        /// </summary>
        private int textObjectCounter;
        /// <summary>
        /// Decoder context handed to every image decode, both XObject and inline. Read and written
        /// from outside through DisposeEditor.
        /// </summary>
        protected PdfImageDecoderContext addressLength;
        /// <summary>
        /// Both constructors set IgnorePageContentErrors. The owner changes it through
        /// EditActivity, and it must be set before parsing to affect how operators report problems.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Font substitution setting passed to BuilderResolver.HideCondition and
        /// GenerateDockingPane when LoadFont builds a font.
        /// </summary>
        internal MivaFen.Rendering.PdfFontSubstitution sessionEnabled;
        /// <summary>
        /// Invoked for stroke operators with currentPath, the top state and false. It is called
        /// directly, so it must be assigned before a stroke is parsed.
        /// </summary>
        internal MenuLoader managerHandle;
        /// <summary>
        /// Invoked for the fill-only operators, with the fill rule chosen by the operator.
        /// </summary>
        internal QueueManager firstKeywords;
        /// <summary>
        /// Invoked for the combined fill-and-stroke operators, after the path is closed for the
        /// closing variants.
        /// </summary>
        internal WindowLayout rootCancel;
        /// <summary>
        /// Receives pending clips together with their fill rule and false. At EndText it also
        /// receives the text state's CopyTemplate with NonZero and true.
        /// </summary>
        internal LineContext parentOutput;
        /// <summary>
        /// Called right after a save pushes a new state, with that new top state.
        /// </summary>
        internal IconFactory fontCount;
        /// <summary>
        /// Called after a restore with the state that is on top once the old one has been popped.
        /// </summary>
        internal ResourceScope previousFilter;
        /// <summary>
        /// Receives the shading built for a shading-paint operator, together with the top state.
        /// </summary>
        internal FormService syncObjectDisposed;
        /// <summary>
        /// Called after every ExtGState is applied, once the soft-mask entry has been handled,
        /// whether or not that entry existed.
        /// </summary>
        internal BuilderConverter containerCount;
        /// <summary>
        /// Called only when the ExtGState blend mode parses into PdfBlendMode without an exception.
        /// </summary>
        internal Database versionPosition;
        /// <summary>
        /// Receives ordinary decoded images, both XObject and inline, wrapped in a GraphicImage.
        /// </summary>
        internal QueueSettings previousCategory;
        /// <summary>
        /// Receives decoded images whose IsImageMask is true.
        /// </summary>
        internal QueueSettings nextLine;
        /// <summary>
        /// Receives form XObject streams with the current top state, while the stream's Parent
        /// entry points at the calling container.
        /// </summary>
        internal PartitionEditor logHandle;
        /// <summary>
        /// Receives PatternType 1 patterns with the state whose color is being set, with true for
        /// stroke and false for fill.
        /// </summary>
        internal DriveToken variableInstance;
        /// <summary>
        /// Receives the state after ShowText has filled its ChangeAction glyph list for one
        /// text-showing operator.
        /// </summary>
        internal ProjectFactory firstSession;

        /// <summary>
        /// Builds a top-level parser. The state the base constructor left on graphicsState is
        /// replaced by a new PdfRenderingGraphicsState, and clip depth and text numbering both
        /// start at zero.
        /// </summary>
        internal ActionLayout(Dictionary<long, object> sharedFonts, int pageIndex,
                              List<MivaFen.Rendering.PdfRenderingError> renderingErrors, byte[] content,
                              MivaFen.Rendering.PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties,
                              bool renderFlag, int renderLevel)
            : base(null, content)
        {
            this.instanceId = Guid.NewGuid().ToString();
            this.colorSpaceCache = new Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
            this.fontCache = new Dictionary<string, object>();
            this.currentPath = new ExtensibleGraphicPath();
            // HandleOperator casts the top of graphicsState to PdfRenderingGraphicsState
            // throughout, so the base class's plain state must not stay there.
            PdfGraphicsState gs = graphicsState.Pop();
            graphicsState.Push(new MivaFen.Rendering.PdfRenderingGraphicsState());
            this.sharedFonts = sharedFonts;
            // 64 slots are used as scratch space for glyph metrics; ShowGlyph reads only indices 2
            // to 4.
            glyphMetrics = new double[64];
            clipDepth = 0;
            textObjectCounter = 0;
            // Default policy; the owner can override it through EditActivity before parsing.
            errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerTarget = layerTarget;
            this.optionalContentProperties = optionalContentProperties;
            // Marked-content visibility starts empty and visible, so content outside any sequence
            // is always drawn.
            visibilityStack = new Stack<bool>();
            isVisible = true;
            this.renderFlag = renderFlag;
            this.statePool = new Stack<MivaFen.Rendering.PdfRenderingGraphicsState>();
			this.renderLevel = renderLevel;
        }

        /// <summary>
        /// Builds a parser that continues from an existing rendering state. The top state is a
        /// pooled object filled from initialState, and clip depth and text-object numbering pick up
        /// where initialState left them.
        /// </summary>
        internal ActionLayout(MivaFen.Rendering.PdfRenderingGraphicsState initialState,
                                Dictionary<long, object> sharedFonts, int pageIndex,
                                List<MivaFen.Rendering.PdfRenderingError> renderingErrors, byte[] content,
                                MivaFen.Rendering.PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties,
                                bool renderFlag, int renderLevel)
            : base(null, initialState, content)
        {
            // statePool must exist before the RentGraphicsState call a few lines down, which reads
            // statePool.Count.
            this.statePool = new Stack<MivaFen.Rendering.PdfRenderingGraphicsState>();
            this.instanceId = Guid.NewGuid().ToString();
            PdfGraphicsState gs = graphicsState.Pop();
            // The base constructor's state is discarded and replaced by a separate object filled
            // from initialState through UpdateFromGraphicsState.
            graphicsState.Push(RentGraphicsState(initialState));
            this.currentPath = new ExtensibleGraphicPath();
            this.colorSpaceCache = new Dictionary<string, MivaFen.Graphics.PdfColorSpace>();
            this.fontCache = new Dictionary<string, object>();
            this.sharedFonts = sharedFonts;
            glyphMetrics = new double[64];
            // Carrying these over lets an owner read back updated totals through AttachClient and
            // FormatCondition after nested parsing.
            clipDepth = initialState.ClipDepth;
            textObjectCounter = initialState.OrderBookmark;
            errorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerTarget = layerTarget;
            this.optionalContentProperties = optionalContentProperties;
            this.visibilityStack = new Stack<bool>();
            this.isVisible = true;
            this.renderFlag = renderFlag;
            this.renderLevel = renderLevel;
        }

        /// <summary>
        /// Read-write view of clipDepth for the owner.
        /// </summary>
        internal int AttachClient
        {
            get
            {
                return clipDepth;
            }
            set
            {
                clipDepth = value;
            }
        }
        /// <summary>
        /// Read-write view of textObjectCounter, so the owner can read how many text objects have
        /// been numbered so far.
        /// </summary>
        internal int FormatCondition
        {
            get
            {
                return textObjectCounter;
            }
            set
            {
                textObjectCounter = value;
            }
        }
        /// <summary>
        /// Read-write view of the image decoder context used for all image decoding here.
        /// </summary>
        internal PdfImageDecoderContext DisposeEditor
        {
            get
            {
                return addressLength;
            }
            set
            {
                addressLength = value;
            }
        }
        /// <summary>
        /// Read-write view of errorHandling, which chooses between recording and throwing in every
        /// error branch.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderingErrorHandling EditActivity
        {
            get
            {
                return errorHandling;
            }
            set
            {
                errorHandling = value;
            }
        }

        /// <summary>
        /// Returns a state matching source, reusing a pooled object when one is available and
        /// allocating otherwise. Either way UpdateFromGraphicsState overwrites it from source, so
        /// the caller never sees leftovers chosen by the pool.
        /// </summary>
        private MivaFen.Rendering.PdfRenderingGraphicsState RentGraphicsState(MivaFen.Rendering.PdfRenderingGraphicsState source)
        {
            MivaFen.Rendering.PdfRenderingGraphicsState state;
            if (statePool.Count == 0)
            {
                state = new MivaFen.Rendering.PdfRenderingGraphicsState();
            }
            else
            {
                state = statePool.Pop();
            }

            state.UpdateFromGraphicsState(source);
 
            return state;
        } 

        /// <summary>
        /// Drops any pending clip and empties currentPath. Because clipPath can be the very same
        /// object, every caller hands the clip to parentOutput before calling this.
        /// </summary>
        private void ResetPath()
        {
            clipPath = null;
            currentPath.EnableGroup();
        }

        /// <summary>
        /// Handles one parsed operator. Handlers read numeric operands starting at
        /// doubleOperands[1] and take names, arrays and strings from objectOperands. Operand
        /// validity is checked first, then marked-content visibility is updated, and then one
        /// branch of the long dispatch chain runs.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The check runs before any state change, so an operator with bad operands never
            // reaches the dispatch branches below.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = string.Format(DialogSet.HideCondition(2065), op, doubleOperands[0], objectOperands.Count);
                // The two Throw modes throw straight away without recording anything. The other
                // modes first append an InvalidPageContentOperator error to renderingErrors.
                if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentOperator, message);
                    renderingErrors.Add(error);
                    if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                // This visibility chain is separate from the dispatch chain below, so every
                // operator also passes through that chain after its visibility bookkeeping is
                // done.
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    if (layerTarget != MivaFen.Rendering.PdfLayerRenderTarget.Undefined)
                    {
                        // Only a named property list with at least two operands is evaluated. An
                        // inline dictionary fails the name cast, and a missing resource gives
                        // null, so both leave visible true.
                        bool visible = true;

                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;
                            if (tag != null)
                            {
                                // Only one tag value, compared with a DialogSet string, causes a
                                // property lookup. Any other tag counts as visible.
                                if (tag.Value == DialogSet.HideCondition(2275))
                                {
                                    PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                    if (propertyName != null)
                                    {
                                        PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                        if (properties != null)
                                        {
                                            visible = EditEditor(properties, layerTarget);
                                        }
                                    }
                                }
                            }
                        }

                        // Visibility is cumulative. With an outer sequence hidden, isVisible is
                        // false, and a nested sequence whose groups are on still gives false AND
                        // true, which is false. The combined value is pushed for EMC to restore.
                        isVisible &= visible;
                        visibilityStack.Push(isVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    // BMC has no properties, so it takes the enclosing level's value, or true at
                    // the outermost level. The push keeps the stack balanced for its EMC.
                    if (layerTarget != MivaFen.Rendering.PdfLayerRenderTarget.Undefined)
                    {
                        bool parentVisible;

                        if (visibilityStack.Count > 0)
                        {
                            parentVisible = visibilityStack.Peek();
                        }
                        else
                        {
                            parentVisible = true;
                        }

                        visibilityStack.Push(parentVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    // Pops this sequence's entry and restores isVisible to the enclosing level's
                    // value, or to true when no sequence remains. An unmatched EMC on an empty
                    // stack just leaves isVisible true.
                    if (layerTarget != MivaFen.Rendering.PdfLayerRenderTarget.Undefined)
                    {
                        if (visibilityStack.Count > 0)
                        {
                            bool popped = visibilityStack.Pop();
                        }

                        if (visibilityStack.Count > 0)
                        {
                            isVisible = visibilityStack.Peek();
                        }
                        else
                        {
                            isVisible = true;
                        }
                    }
                }

                // Save and marked-content-begin-with-properties both push a pooled state filled
                // from the current top, then pass the new top to fontCount.
                if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.BeginMarkedContentSequenceWithPropertyList)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    graphicsState.Push(RentGraphicsState(gs as MivaFen.Rendering.PdfRenderingGraphicsState));

                    fontCount(graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // A pending clip is discarded unapplied when the state is restored.
                    clipPath = null;

                    // The bottom state is never popped, so graphicsState keeps at least one entry.
                    // Peek and Pop return the same object here, and that object goes back into
                    // statePool for reuse.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState gs = graphicsState.Peek();
                        PdfGraphicsState pgs = graphicsState.Pop();
                        statePool.Push(gs as MivaFen.Rendering.PdfRenderingGraphicsState);

                        gs = graphicsState.Peek();

                        // previousFilter sees the state that is current again after the pop.
                        previousFilter(gs as MivaFen.Rendering.PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // Too many restores follow the same rule as invalid operands: the Throw
                        // modes throw at once, and the other modes record a
                        // TooManyGraphicsStateRestores error.
                        if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(DialogSet.HideCondition(2282));
                        }
                        else
                        {
                            MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.TooManyGraphicsStateRestores, DialogSet.HideCondition(2282));
                            renderingErrors.Add(error);
                            if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(error.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
                {
                    // Applies the named ExtGState resource to the top state in place.
                    PdfCosName stateName = objectOperands[0] as PdfCosName;
                    ApplyExtendedGraphicsState(stateName, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
                {
                    // ReduceAssistant handles stroke color-space names and RemoveXmlFile handles
                    // fill ones. The RGB, CMYK and gray shortcut operators below call the same
                    // pair.
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    ReduceAssistant(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
                {
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    RemoveXmlFile(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColor)
                {
                    // Copies exactly ColorComponentCount numbers starting at doubleOperands[1].
                    // For a three-component space, operands 1 to 3 become a new StrokeColor array.
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.StrokeColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeColorWithPatternN)
                {
                    // With a pattern color space, the first name operand picks a pattern resource
                    // and its text is kept in StrokeColorSpaceID. PatternType defaults to 0 when
                    // absent, which matches neither branch, so only the ID changes.
                    PdfGraphicsState gs = graphicsState.Peek();
                    if (gs.StrokeColorSpace != null)
                    {
                        if (gs.StrokeColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                        {
                            gs.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                // PaintType defaults to 1. Only PaintType 2 takes a color from the
                                // operands, copying four numbers from index 1, and
                                // variableInstance then receives the pattern with true for stroke.
                                if (patternType == 1)
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] storke = new double[4];
                                        Array.Copy(doubleOperands, 1, storke, 0, storke.Length);
                                        gs.StrokeColor = storke;
                                    }
                                    variableInstance(pattern, gs as MivaFen.Rendering.PdfRenderingGraphicsState, true);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (gs as MivaFen.Rendering.PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(gs, pattern);
                                }
                            }
                        }
                        else
                        {
                            // A non-pattern space behaves like the plain stroke color operator,
                            // reading ColorComponentCount numbers.
                            double[] storke = new double[gs.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, storke, 0, storke.Length);
                            gs.StrokeColor = storke;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetFillColor)
                {
                    // Fill counterpart of the stroke color operator, sized by the fill space's
                    // component count.
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.FillColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetFillColorWithPatternN)
                {
                    // Mirrors the stroke pattern branch, writing FillColorSpaceID, FillColor and
                    // FillPattern and passing false to variableInstance.
                    PdfGraphicsState gs = graphicsState.Peek();
                    if (gs.FillColorSpace != null)
                    {
                        if (gs.FillColorSpace.Type == PdfColorSpaceType.PatternColorSpace)
                        {
                            gs.FillColorSpaceID = objectOperands[0].ToString();

                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] fill = new double[4];
                                        Array.Copy(doubleOperands, 1, fill, 0, fill.Length);
                                        gs.FillColor = fill;
                                    }
                                    variableInstance(pattern, gs as MivaFen.Rendering.PdfRenderingGraphicsState, false);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (gs as MivaFen.Rendering.PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(gs, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] db = new double[gs.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, db, 0, db.Length);
                            gs.FillColor = db;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeRgbColor)
                {
                    // Each shortcut switches the color space first, so the component count read
                    // next belongs to the new space: three numbers for RGB, four for CMYK and one
                    // for gray.
                    ReduceAssistant(PdfNames.DeviceRGB);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.StrokeColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetFillRgbColor)
                {
                    RemoveXmlFile(PdfNames.DeviceRGB);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.FillColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeCmykColor)
                {
                    ReduceAssistant(PdfNames.DeviceCMYK);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.StrokeColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetFillCmykColor)
                {
                    RemoveXmlFile(PdfNames.DeviceCMYK);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.FillColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetStrokeGrayColor)
                {
                    ReduceAssistant(PdfNames.DeviceGray);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.StrokeColor = db;
                }
                else if (op == PdfContentStreamOperatorType.SetFillGrayColor)
                {
                    RemoveXmlFile(PdfNames.DeviceGray);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] db = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, db, 0, db.Length);
                    gs.FillColor = db;
                }
                else if (op == PdfContentStreamOperatorType.ModifyCurrentTransformationMatrix)
                {
                    // The six operands from index 1 form the matrix, which is multiplied into the
                    // top state's CTM in place.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    graphicsState.Peek().CTM.Multiply(matrix, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo)
                {
                    // Path operators map onto ExtensibleGraphicPath: SplitConfig starts a subpath,
                    // BatchBuildPage adds a line, DisableAction takes the six-operand curve,
                    // ConnectSymbol and LoadEmulator the two four-operand curves, and ConnectStub
                    // closes.
                    currentPath.SplitConfig(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.LineTo)
                {
                    currentPath.BatchBuildPage(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.AppendRectangleToPath)
                {
                    // The operands are x, y, width and height, not two corners. For 10 20 30 40
                    // the corners are (10,20), (40,20), (40,60) and (10,60); the subpath is then
                    // closed and UnregisterSymbol receives the first corner.
                    double x1 = doubleOperands[1];
                    double y1 = doubleOperands[2];
                    double x2 = doubleOperands[3];
                    double y2 = doubleOperands[4];
                    currentPath.SplitConfig(x1, y1);
                    currentPath.BatchBuildPage(x1 + x2, y1);
                    currentPath.BatchBuildPage(x1 + x2, y1 + y2);
                    currentPath.BatchBuildPage(x1, y1 + y2);
                    currentPath.ConnectStub();
                    currentPath.UnregisterSymbol(x1, y1);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo)
                {
                    currentPath.DisableAction(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo23)
                {
                    currentPath.ConnectSymbol(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo13)
                {
                    currentPath.LoadEmulator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.ClosePath)
                {
                    currentPath.ConnectStub();
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // End-path paints nothing, but a pending clip is still handed to parentOutput.
                    // This is not gated by isVisible.
                    if (clipPath != null)
                    {
                        parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                        clipPath = null;
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    // The operand goes straight into LineWidth on the top state.
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoinStyle)
                {
                    // The operand is truncated to int before the enum cast, so 1.7 becomes 1. A
                    // value outside PdfLineJoin is stored without complaint.
                    graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineCapStyle)
                {
                    graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    // The phase comes from the numeric operand. The array operand is turned into
                    // doubles by AddinProvider.HideCondition.
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.DashPhase = doubleOperands[1];
                    gs.DashPattern = AddinProvider.HideCondition(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.StrokePath)
                {
                    // Strokes only when visible and then applies any pending clip with the same
                    // state. ResetPath runs either way, so a hidden stroke still uses up its path
                    // and drops its clip.
                    if (isVisible)
                    {
                        managerHandle(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
                {
                    // The subpath is closed before stroking. The path is reset afterwards
                    // regardless of visibility.
                    if (isVisible)
                    {
                        currentPath.ConnectStub();
                        managerHandle(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathUsingNonZeroRule || op == PdfContentStreamOperatorType.FillPath)
                {
                    // Both fill operator forms use the nonzero rule.
                    if (isVisible)
                    {
                        firstKeywords(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillPathUsingEvenOddRule)
                {
                    // Same steps as the nonzero fill, with the even-odd rule.
                    if (isVisible)
                    {
                        firstKeywords(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokeNonZeroRule)
                {
                    // Closes the subpath, then fills with the nonzero rule and strokes through
                    // rootCancel.
                    if (isVisible)
                    {
                        currentPath.ConnectStub();
                        rootCancel(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokeEvenOddRule)
                {
                    // Even-odd counterpart of the close, fill and stroke operator.
                    if (isVisible)
                    {
                        currentPath.ConnectStub();
                        rootCancel(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeNonZeroRule)
                {
                    // Fill and stroke without closing, nonzero rule.
                    if (isVisible)
                    {
                        rootCancel(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeEvenOddRule)
                {
                    // Fill and stroke without closing, even-odd rule.
                    if (isVisible)
                    {
                        rootCancel(currentPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                        if (clipPath != null)
                        {
                            parentOutput(clipPath, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.ClipNonZeroRule)
                {
                    // A path of exactly two points whose first operator code is 0 is ignored as a
                    // clip, and any earlier pending clip stays. Otherwise the clip waits for the
                    // next painting or end-path operator.
                    if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
                    {
                        return;
                    }
                    else
                    {
                        // No copy is made, so clipPath and currentPath are the same object until
                        // ResetPath.
                        clipPath = currentPath;
                        clipFillMode = PdfFillMode.NonZero;
                    }
                }
                else if (op == PdfContentStreamOperatorType.ClipEvenOddRule)
                {
                    // Even-odd counterpart of the nonzero clip, with the same two-point exception.
                    if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
                    {
                        return;
                    }
                    else
                    {
                        clipPath = currentPath;
                        clipFillMode = PdfFillMode.EvenOdd;
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintShading)
                {
                    // Builds the named shading against the current CTM and passes it to
                    // syncObjectDisposed. A missing resource yields null, which is passed on as
                    // is.
                    if (isVisible)
                    {
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;
                        GraphicShading shading = CreateShading(graphicsState.Peek(), shadingName);
                        syncObjectDisposed(shading, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintXObject)
                {
                    // Hidden XObjects are skipped before any resource lookup, so no errors are
                    // reported for them.
                    if (!isVisible)
                        return;
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    // Three failure cases follow: the resource is not a stream, the stream body is
                    // empty, or the resource is missing. Each case builds its message from
                    // DialogSet strings and the resource name.
                    PdfCosObject objectCos = (context as PdfContentStreamContainer).GetXObjectResource(name);
                    if (objectCos != null)
                    {
                        PdfCosStream streamCos = objectCos as PdfCosStream;
                        if (streamCos == null)
                        {
                            // ThrowExceptionForAnyErrors throws without recording. The other modes
                            // record an InvalidObjectType error.
                            switch (errorHandling)
                            {
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    {
                                        throw new PdfInvalidDataException(DialogSet.HideCondition(2412) + name.Value + DialogSet.HideCondition(2429));
                                    }
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                    {
                                        MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidObjectType, DialogSet.HideCondition(2412) + name.Value + DialogSet.HideCondition(2429));
                                        renderingErrors.Add(renderingError);
                                        if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // A missing or zero-length body is recorded as MissingImageData, but
                            // handling continues and the subtype below is still examined.
                            if (streamCos.InternalStream == null || streamCos.InternalStream.Length == 0)
                            {
                                switch (errorHandling)
                                {
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        {
                                            throw new PdfInvalidDataException(DialogSet.HideCondition(2476) + name.Value);
                                        }
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                        {
                                            MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, DialogSet.HideCondition(2476) + name.Value);
                                            renderingErrors.Add(renderingError);
                                            if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(renderingError.Message);
                                            }
                                            break;
                                        }
                                }
                            }

                            // A stream with no Subtype name is skipped silently.
                            PdfCosName subtype = (streamCos[PdfNames.Subtype] as PdfCosName);
                            if (subtype == null)
                                return;
                            // One subtype value goes to the image decoder and another to the form
                            // path. Any other subtype is ignored.
                            if (subtype.Value == DialogSet.HideCondition(2527))
                            {
	                            // Image masks go to nextLine and other images to previousCategory,
	                            // each wrapped in an ImageRenderingSurface whose flag marks the
	                            // mask case. A null image or null ImageStream falls through to the
	                            // MissingImageData report below.
	                            var image = PdfImageDecoder.Decode(streamCos, true, true, false, addressLength);
                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            nextLine(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            previousCategory(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                                        }
                                        return;
                                    }
                                }
                                switch (errorHandling)
                                {
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        {
                                            throw new PdfInvalidDataException(DialogSet.HideCondition(2540) + name.Value + DialogSet.HideCondition(2575));
                                        }
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                        {
                                            MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, DialogSet.HideCondition(2540) + name.Value + DialogSet.HideCondition(2575));
                                            renderingErrors.Add(renderingError);
                                            if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(renderingError.Message);
                                            }
                                            break;
                                        }
                                }
                            }
                            else if (subtype.Value == DialogSet.HideCondition(2618))
                            {
                                // link the form to its parent container while it is drawn
                                streamCos[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                // logHandle receives the form stream and the current top state
                                // between the two Parent assignments, so the Parent entry exists
                                // only while it runs.
                                logHandle(streamCos, graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState, false);
                                // clear parent
                                streamCos[PdfNames.Parent] = null;
                            }
                        }
                    }
                    else
                    {
                        // A resource name that resolves to nothing is reported as MissingObject,
                        // or thrown under ThrowExceptionForAnyErrors.
                        switch (errorHandling)
                        {
                            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                {
                                    throw new PdfInvalidDataException(DialogSet.HideCondition(2412) + name.Value + DialogSet.HideCondition(2629));
                                }
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                                {
                                    MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, DialogSet.HideCondition(2412) + name.Value + DialogSet.HideCondition(2629));
                                    renderingErrors.Add(renderingError);
                                    if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                                }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintInlineImage)
                {
                    // The inline image is decoded before the visibility check, so it is decoded
                    // even when hidden and then simply not drawn.
                    var image = HandleInlineImage(context as PdfContentStreamContainer, null, true, addressLength);
                    if (!isVisible)
                        return;
                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                nextLine(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, true)), graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                            }
                            else
                            {
                                previousCategory(new GraphicImage(new MivaFen.Rendering.RenderingSurfaces.ImageRenderingSurface(image, false)), graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState);
                            }
                            return;
                        }
                    }
                    // Reached when decoding gave no image or no ImageStream; the failure is
                    // reported as MissingImageData.
                    switch (errorHandling)
                    {
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            {
                                throw new PdfInvalidDataException(DialogSet.HideCondition(2668));
                            }
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                            {
                                MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingImageData, DialogSet.HideCondition(2668));
                                renderingErrors.Add(renderingError);
                                if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                            }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    // Each text object gets the next counter value in OrderBookmark. Tlm is set to
                    // the same object as Tm, so they move together until a positioning operator
                    // replaces Tm with a copy.
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek();
                    textObjectCounter++;
                    textState.OrderBookmark = textObjectCounter;
                    textState.Tm = new PdfMatrix();
                    textState.Tlm = textState.Tm;
                    textState.ProcessDirectory = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndText)
                {
                    // A path collected in CopyTemplate during the text object goes to parentOutput
                    // once, with NonZero and true, and is then cleared.
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek();
                    if (textState.CopyTemplate != null)
                    {
                        parentOutput(textState.CopyTemplate, textState, PdfFillMode.NonZero, true);
                        textState.CopyTemplate = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    // Tm and Tlm share the new matrix, while ProcessDirectory gets its own copy.
                    // Glyph advances translate ProcessDirectory, so the copy keeps them from
                    // moving the line matrix.
                    PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek();
                    textState.Tm = matrix;
                    textState.Tlm = matrix;
                    textState.ProcessDirectory = new PdfMatrix(matrix);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
                {
                    // Truncated to int, then cast to PdfTextRenderingMode.
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetHorizontalTextScaling)
                {
                    // Stored as a fraction: an operand of 50 becomes 0.5, which ShowGlyph and
                    // AdvanceText multiply into horizontal distances.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    // Translates the line matrix by the two operands, then copies it into Tm and
                    // ProcessDirectory, so the next glyph starts at the new line origin.
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek();
                    textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    textState.Tm = new PdfMatrix(textState.Tlm);
                    textState.ProcessDirectory = new PdfMatrix(textState.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionAndSetLeading)
                {
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)graphicsState.Peek();
                    // Leading is the negated y operand. Operands 0 and -14 set TextLeading to 14,
                    // so later next-line moves translate by -14.
                    textState.TextLeading = -doubleOperands[2];
                    textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    textState.Tm = new PdfMatrix(textState.Tlm);
                    textState.ProcessDirectory = new PdfMatrix(textState.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLine)
                {
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)(graphicsState.Peek());
                    // Moves down by the current leading. With TextLeading 14 the line matrix is
                    // translated by (0, -14), then copied as in the move operator.
                    textState.Tlm.Translate(0, -textState.TextLeading);
                    textState.Tm = new PdfMatrix(textState.Tlm);
                    textState.ProcessDirectory = new PdfMatrix(textState.Tlm);

                }
                else if (op == PdfContentStreamOperatorType.SetFont)
                {
                    // LoadFont resolves the resource and also stores its dictionary on the state.
                    // FontSize comes from the numeric operand.
                    PdfCosName fontResourceName = objectOperands[0] as PdfCosName;
                    double size = doubleOperands[1];
                    var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)(graphicsState.Peek());
                    textState.DisconnectActivity = LoadFont(textState, fontResourceName);
                    textState.FontSize = size;
                }
                else if (op == PdfContentStreamOperatorType.ShowTextString || op == PdfContentStreamOperatorType.ShowTextWithGlyphPositioning)
                {
                    // Both operator forms share ShowText, which tells a string operand from an
                    // array operand by its type.
                    if (isVisible)
                        ShowText(objectOperands[0]);
                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowText)
                {
                    if (isVisible)
                    {
                        var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)(graphicsState.Peek());
                        textState.Tlm.Translate(0, -textState.TextLeading);
                        textState.Tm = new PdfMatrix(textState.Tlm);
                        textState.ProcessDirectory = new PdfMatrix(textState.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetWordAndCharacterSpacingThenMoveToNextLineAndShowText)
                {
                    if (isVisible)
                    {
                        // The first operand is word spacing and the second character spacing. Both
                        // are stored before the line move, so the string shown here already uses
                        // them.
                        var textState = (MivaFen.Rendering.PdfRenderingGraphicsState)(graphicsState.Peek());
                        textState.WordSpacing = doubleOperands[1];
                        textState.CharacterSpacing = doubleOperands[2];
                        textState.Tlm.Translate(0, -textState.TextLeading);
                        textState.Tm = new PdfMatrix(textState.Tlm);
                        textState.ProcessDirectory = new PdfMatrix(textState.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else
                {
                    // Operators that are enum members but have no branch above are ignored
                    // silently. Only values outside the enum are reported, as
                    // InvalidPageContentToken.
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        string message = DialogSet.HideCondition(2753);
                        switch (errorHandling)
                        {
                            // The Throw modes throw without recording. The other modes record the
                            // error first.
                            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(message);
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                            case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    MivaFen.Rendering.PdfRenderingError error = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.InvalidPageContentToken, message);
                                    renderingErrors.Add(error);
                                    if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors)
                                    {
                                        throw new PdfInvalidPageContentException(message);
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies the entries this class reads from a named ExtGState dictionary onto the given
        /// state. Each numeric entry defaults to the state's current value, so absent keys leave it
        /// unchanged, and an unknown resource name changes nothing.
        /// </summary>
        private void ApplyExtendedGraphicsState(PdfCosName resourceName, PdfGraphicsState state)
        {
            PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
            if (extGState != null)
            {
                state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                // The current enum value is passed as a double default and the result is cast back
                // through int, so a missing key round-trips unchanged.
                state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
                state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                {
                    // A dictionary SMask is built into a soft mask using renderLevel. A name SMask
                    // clears the mask only when it equals one DialogSet string, and any other name
                    // keeps the current mask.
                    PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
                    if (softMask != null)
                    {
                        (state as MivaFen.Rendering.PdfRenderingGraphicsState).RemoveCondition = MivaFen.Rendering.Core.GraphicSoftMask.CloseAspect(softMask, renderLevel);
                    }
                    else
                    {
                        PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
                        if (softMaskName != null)
                        {
                            if (softMaskName.Value == DialogSet.HideCondition(2826))
                            {
                                (state as MivaFen.Rendering.PdfRenderingGraphicsState).RemoveCondition = null;
                            }
                        }
                    }
                }
                // Runs after every ExtGState, whether or not an SMask entry was present.
                containerCount(state as MivaFen.Rendering.PdfRenderingGraphicsState);

                try
                {
                    // BM defaults to a DialogSet string, and one other value is mapped to that
                    // same default. The first character is removed and Enum.Parse matches the rest
                    // ignoring case. An unknown name, or an empty string that makes Substring(1)
                    // throw, lands in the empty catch, leaving BlendMode unchanged and
                    // versionPosition uncalled.
                    string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, DialogSet.HideCondition(2837));
                    if (blendMode == DialogSet.HideCondition(2852))
                    {
                        blendMode = DialogSet.HideCondition(2837);
                    }
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    versionPosition(state as MivaFen.Rendering.PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Looks the shading up by name. A missing resource passes null on, and the overload below
        /// then returns null.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return CreateShading(state, shadingDictionary);
        }

        /// <summary>
        /// Accepts a shading dictionary or a shading pattern. When PatternType is present, the
        /// pattern's Matrix is read and its nested Shading dictionary is used instead. With a
        /// pattern matrix, state.CTM is not used at all; otherwise Matrix is a new PdfMatrix and
        /// CTM is a copy of state.CTM.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;
            PdfMatrix patternMatrix = null;
            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matrix != null)
                    {
                        // The array is turned into doubles and its first six values form the
                        // pattern matrix.
                        double[] matrixArray = AddinProvider.HideCondition(matrix);
                        patternMatrix = new PdfMatrix(matrixArray[0], matrixArray[1], matrixArray[2], matrixArray[3], matrixArray[4], matrixArray[5]);
                    }
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }
                if (shadingDictionary != null)
                {
                    shading = GraphicShading.BatchBuildMenu(shadingDictionary, renderLevel);
                }
            }

            if (shading != null)
            {
                if (patternMatrix != null)
                {
                    // Matrix and CTM are assigned the same PdfMatrix object.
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
        /// Resolves a font resource name to a loaded font. It tries fontCache by name, then
        /// sharedFonts by object number, and otherwise builds the font through BuilderResolver
        /// according to Subtype, CharProcs or DescendantFonts. state.FontDictionary is set on every
        /// path, cache hits included.
        /// </summary>
        private AssemblyEventArgs LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            AssemblyEventArgs font = null;
            // The key uses only the resource name, so within this parser a name always resolves to
            // the first font loaded for it.
            string cacheKey = DialogSet.HideCondition(2959) + fontName.Value;
            long objectNumber = 0;
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing resource is reported as MissingObject, or thrown under
            // ThrowExceptionForAnyErrors. A substitute in-memory Type1 dictionary with
            // WinAnsiEncoding and a BaseFont from DialogSet is then built. objectNumber stays 0,
            // so the substitute is cached only by name.
            if (fontDictionary == null)
            {
                string message = DialogSet.HideCondition(2964) + fontName.Value + DialogSet.HideCondition(2975);

                switch (errorHandling)
                {
                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException:
                        {
                            MivaFen.Rendering.PdfRenderingError renderingError = new MivaFen.Rendering.PdfRenderingError(pageIndex, MivaFen.Rendering.PdfRenderingErrorType.MissingObject, message);
                            renderingErrors.Add(renderingError);
                            if (errorHandling == MivaFen.Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                            break;
                        }
                }

                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(DialogSet.HideCondition(3008));
            }
            else
            {
                PdfCosDictionaryContainer container;
                container = fontDictionary as PdfCosDictionaryContainer;
                // Only PdfCosDictionaryContainer dictionaries supply an object number. Others keep
                // 0 and never touch sharedFonts.
                if (container != null)
                {
                    objectNumber = container.OriginalObjectNumber;
                }
            }

            state.FontDictionary = fontDictionary;

            if (fontCache.ContainsKey(cacheKey))
            {
                font = (AssemblyEventArgs)fontCache[cacheKey];
            }
            else if (objectNumber != 0 && sharedFonts.ContainsKey(objectNumber))
            {
                font = (AssemblyEventArgs)sharedFonts[objectNumber];
            }
            else
            {
                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // With a Subtype, one value goes to BuilderResolver.HideCondition, one to
                // DeleteDatabase, and the remaining compared values and anything unmatched go to
                // GenerateDockingPane. Without a Subtype, CharProcs selects DeleteDatabase, then
                // DescendantFonts selects HideCondition, and otherwise GenerateDockingPane is
                // used.
                if (subtype != null)
                {
                    if (subtype.Value == DialogSet.HideCondition(3029))
                    {
                        font = BuilderResolver.HideCondition(fontDictionary, sessionEnabled);
                    }
                    else if (subtype.Value == DialogSet.HideCondition(3042))
                    {
                        font = BuilderResolver.GenerateDockingPane(fontDictionary, sessionEnabled);
                    }
                    else if (subtype.Value == DialogSet.HideCondition(3055))
                    {
                        font = BuilderResolver.GenerateDockingPane(fontDictionary, sessionEnabled);
                    }
                    else if (subtype.Value == DialogSet.HideCondition(3072))
                    {
                        font = BuilderResolver.GenerateDockingPane(fontDictionary, sessionEnabled);
                    }
                    else if (subtype.Value == DialogSet.HideCondition(3091))
                    {
                        font = BuilderResolver.DeleteDatabase(fontDictionary);
                    }
                    else
                    {
                        font = BuilderResolver.GenerateDockingPane(fontDictionary, sessionEnabled);
                    }
                }
                else if (charProcs != null)
                {
                    font = BuilderResolver.DeleteDatabase(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    font = BuilderResolver.HideCondition(fontDictionary, sessionEnabled);
                }
                else
                {
                    font = BuilderResolver.GenerateDockingPane(fontDictionary, sessionEnabled);
                }

                // A null result is not cached, so the next font operator with this name tries to
                // load it again.
                if (font != null)
                {
                    fontCache[cacheKey] = font;
                    if (objectNumber != 0)
                    {
                        sharedFonts[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Renders one text-showing operand. ChangeAction is given a fresh glyph list, strings
        /// expand glyph by glyph, and array numbers shift the position between them. The finished
        /// list goes to firstSession, then currentPath is cleared because ShowGlyph passes it to
        /// GenerateView. Nothing happens when no font is loaded.
        /// </summary>
        private void ShowText(PdfCosObject textOperand)
        {
            var gs = graphicsState.Peek() as MivaFen.Rendering.PdfRenderingGraphicsState;

            if (gs.DisconnectActivity == null)
                return;
            gs.ChangeAction = new List<GlyphDisplayContext>();
            if (textOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = textOperand as PdfCosArray;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        ShowTextString(gs, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are scaled by the negated font size and 0.001. At size 12,
                        // a value of -250 gives -(-250)*12*0.001 = 3, a move of +3, and 250 gives
                        // -3. AdvanceText then applies HorizontalScaling in horizontal mode.
                        AdvanceText(gs, ((-((PdfCosNumber)array[i]).Value * gs.FontSize) * 0.001));
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString value = textOperand as PdfCosString;
                ShowTextString(gs, value);
            }

            firstSession(gs);
            currentPath.ClearWindow();
        }

        /// <summary>
        /// Walks the bytes with the font's code decoder. SelectMenuItem returns the next code and
        /// the number of bytes it used, and ProcessContext maps the code to a glyph index. A
        /// negative index draws nothing but still advances. Word spacing is added only for code 32
        /// read as a single byte, so multi-byte codes never receive it.
        /// </summary>
        private void ShowTextString(MivaFen.Rendering.PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] data = text.BinaryValue;
            int i = 0;
            int value = 0;
            int count = 0;
            int index = -1;
            while (i < data.Length)
            {
                value = state.DisconnectActivity.BuildPackage.SelectMenuItem(data, i, out count);
                index = state.DisconnectActivity.BuildPackage.ProcessContext(value);
                if (index >= 0)
                {
                    ShowGlyph(state, index);
                }

                if (value == 32 && count == 1)
                {
                    AdvanceText(state, state.WordSpacing);
                }

                // Relies on count being positive; a zero count would keep i in place.
                i += count;
            }
        }

        /// <summary>
        /// Moves the glyph position along x, scaled by HorizontalScaling, when ProcessNetwork is
        /// true, and otherwise along y without scaling. An offset of 3 with HorizontalScaling 0.5
        /// moves x by 1.5.
        /// </summary>
        private void AdvanceText(MivaFen.Rendering.PdfRenderingGraphicsState state, double offset)
        {
            if (state.DisconnectActivity.ProcessNetwork)
            {
                state.ProcessDirectory.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.ProcessDirectory.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. Its position comes from ProcessDirectory combined with a font matrix
        /// built from size, scaling and rise. The glyph is recorded in ChangeAction, may receive a
        /// vector outline, and then ProcessDirectory advances by width plus character spacing.
        /// </summary>
        private void ShowGlyph(MivaFen.Rendering.PdfRenderingGraphicsState state, int charIndex)
        {
            // FontSize 12, HorizontalScaling 1 and TextRise 2 give the matrix (12, 0, 0, 12, 0,
            // 2).
            PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int code = state.DisconnectActivity.GenerateStore(charIndex);
            PdfMatrix savedMatrix = null;
            // When ProcessNetwork is false, ProcessDirectory is saved and then shifted back by the
            // origin from glyphMetrics[3] and [4]. Values 500 and 880 at size 10 shift it by (-5,
            // -8.8). The saved copy is restored before the advance, so the shift never
            // accumulates.
            if (!state.DisconnectActivity.ProcessNetwork)
            {
                savedMatrix = new PdfMatrix(state.ProcessDirectory);
                state.DisconnectActivity.BuildConnection(charIndex, glyphMetrics);
                double originX = glyphMetrics[3] * 0.001;
                double originY = glyphMetrics[4] * 0.001;
                double offsetX = (originX * state.FontSize);
                double offsetY = (originY * state.FontSize);
                state.ProcessDirectory.Translate(-offsetX, -offsetY);
            }
            PdfMatrix parentMatrix = new PdfMatrix(state.ProcessDirectory);
            parentMatrix.Multiply(fontMatrix);
            // The first glyph of a run also sets ConnectComponent: the combined matrix with TX and
            // TY zeroed.
            if (state.ChangeAction.Count == 0)
            {
                state.ConnectComponent = new PdfMatrix(parentMatrix);
                state.ConnectComponent.TX = 0;
                state.ConnectComponent.TY = 0;
            }
            GlyphDisplayContext glyph = new GlyphDisplayContext();
            glyph.GlyphIndex = code;
            glyph.X = parentMatrix.TX;
            glyph.Y = parentMatrix.TY;
            state.ChangeAction.Add(glyph);

            // Enable refills glyphMetrics, so charWidth reflects this call and not the earlier
            // BuildConnection call.
            bool hasMetrics = state.DisconnectActivity.Enable(charIndex, glyphMetrics);
            double charWidth = glyphMetrics[2];
            GlyphDefinition vectorGlyph;
            // An outline is built unless CleanActivator equals WindowSet.reasonMap, or the glyph
            // has charIndex 32 and code 0 under one particular ConnectStub value. For one BaseFont
            // value the width passed on is forced to 0. currentPath is cleared first because
            // GenerateView receives it.
            if (state.DisconnectActivity.HideConnection.FreeAssistant.CleanActivator != WindowSet.reasonMap && (charIndex != 32 || code != 0 || state.DisconnectActivity.BuildPackage.ConnectStub != DialogSet.HideCondition(3104)))
            {
                if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == DialogSet.HideCondition(3137))
                {
                    charWidth = 0;
                }
                currentPath.ClearWindow();
                vectorGlyph = state.DisconnectActivity.HideConnection.FreeAssistant.GenerateView(code, state.DisconnectActivity, charWidth, currentPath);
                glyph.VectorGlyph = vectorGlyph;
            }

            double twSize;
            // Horizontal advance: width 600, size 10, CharacterSpacing 1 and HorizontalScaling 1
            // give (0.6*10 + 1)*1 = 7 along x.
            if (state.DisconnectActivity.ProcessNetwork)
            {
                twSize = ((((glyphMetrics[2] * 0.001) * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling);
                state.ProcessDirectory.Translate(twSize, 0);
            }
            else
            {
                // Metrics are fetched again because Enable overwrote the buffer. The advance is
                // width times size plus character spacing, with no horizontal scaling, applied
                // along y from the saved, unshifted matrix.
                state.DisconnectActivity.BuildConnection(charIndex, glyphMetrics);
                double twDispl = (((glyphMetrics[2] * 0.001) * state.FontSize) + state.CharacterSpacing);
                state.ProcessDirectory = savedMatrix;
                state.ProcessDirectory.Translate(0, twDispl);
            }
        }

        /// <summary>
        /// Decides whether a marked-content property dictionary is visible for target. With no
        /// optionalContentProperties everything is visible. One Type value is tested as a single
        /// group; another collects each group listed under OCGs and combines them by the P policy.
        /// Any other type leaves the result true.
        /// </summary>
        internal bool EditEditor(PdfCosDictionary properties, MivaFen.Rendering.PdfLayerRenderTarget target)
        {
            bool visible = true;
            if (optionalContentProperties != null)
            {
                string type = properties.GetKeyValueAsString(PdfNames.Type, "");
                if (type == DialogSet.HideCondition(3152))
                {
                    visible = IsGroupVisible(properties, target);
                }
                else if (type == DialogSet.HideCondition(3161))
                {
                    // OCGs may be an array or a single dictionary. A single dictionary is wrapped
                    // into a new one-element array so both forms use the same loop.
                    PdfCosArray groupArray = properties[PdfNames.OCGs] as PdfCosArray;
                    if (groupArray == null)
                    {
                        PdfCosDictionary groupDictionary = properties[PdfNames.OCGs] as PdfCosDictionary;
                        if (groupDictionary != null)
                        {
                            groupArray = new PdfCosArray();
                            groupArray.Add(groupDictionary);
                        }
                    }
                    if (groupArray != null)
                    {
                        // Entries that are not dictionaries are skipped and do not count toward
                        // the policy.
                        List<bool> groupStates = new List<bool>();
                        for (int i = 0; i < groupArray.Length; i++)
                        {
                            PdfCosDictionary group = groupArray[i] as PdfCosDictionary;
                            if (group != null)
                            {
                                groupStates.Add(IsGroupVisible(group, target));
                            }
                        }
                        bool[] groupVisibility = groupStates.ToArray();
                        // A missing P takes the same string as the second policy branch, the OR
                        // rule. For groups [true, false] the four branches give false, true, false
                        // and true. For no groups they give true, false, true and false. An
                        // unmatched policy leaves visible true.
                        string policy = properties.GetKeyValueAsString(PdfNames.P, DialogSet.HideCondition(3172));
                        if (policy == DialogSet.HideCondition(3185))
                        {
                            visible = true;
                            for (int i = 0; i < groupVisibility.Length; i++)
                            {
                                visible &= groupVisibility[i];
                            }
                        }
                        else if (policy == DialogSet.HideCondition(3172))
                        {
                            visible = false;
                            for (int i = 0; i < groupVisibility.Length; i++)
                            {
                                visible |= groupVisibility[i];
                            }
                        }
                        else if (policy == DialogSet.HideCondition(3198))
                        {
                            visible = false;
                            for (int i = 0; i < groupVisibility.Length; i++)
                            {
                                visible |= groupVisibility[i];
                            }
                            visible = !visible;
                        }
                        else if (policy == DialogSet.HideCondition(3213))
                        {
                            visible = true;
                            for (int i = 0; i < groupVisibility.Length; i++)
                            {
                                visible &= groupVisibility[i];
                            }
                            visible = !visible;
                        }
                    }
                }
            }
            return visible;
        }

        /// <summary>
        /// Returns true for an Undefined target. Otherwise the starting answer is a custom
        /// ViewState key on the group compared with one DialogSet string. A Usage View entry can
        /// override it, and for Print or Export targets the matching entry can override again.
        /// Values other than the two compared strings keep the previous answer.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, MivaFen.Rendering.PdfLayerRenderTarget target)
        {
            if (target == MivaFen.Rendering.PdfLayerRenderTarget.Undefined)
                return true;

            // Capture default state
            bool depth = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == DialogSet.HideCondition(3228);

            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary usageView = usage[PdfNames.View] as PdfCosDictionary;
                if (usageView != null)
                {
                    string info = usageView.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (info == DialogSet.HideCondition(3228))
                    {
                        depth = true;
                    }
                    else if (info == DialogSet.HideCondition(3235))
                    {
                        depth = false;
                    }
                }
                // Runs after the View override, so for a Print target a PrintState value wins over
                // ViewState. Other targets keep the View result.
                switch (target)
                {
                    case MivaFen.Rendering.PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary usagePrint = usage[PdfNames.Print] as PdfCosDictionary;
                            if (usagePrint != null)
                            {
                                string print = usagePrint.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (print == DialogSet.HideCondition(3228))
                                {
                                    depth = true;
                                }
                                else if (print == DialogSet.HideCondition(3235))
                                {
                                    depth = false;
                                }
                            }
                            break;
                        }
                    case MivaFen.Rendering.PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary usageExport = usage[PdfNames.Export] as PdfCosDictionary;
                            if (usageExport != null)
                            {
                                string export = usageExport.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (export == DialogSet.HideCondition(3228))
                                {
                                    depth = true;
                                }
                                else if (export == DialogSet.HideCondition(3235))
                                {
                                    depth = false;
                                }
                            }
                            break;
                        }
                }
            }
            return depth;
        }
    }
}
