/*
 * Interprets PDF content stream operators one at a time for rendering, on top of the
 * PdfContentParser base. HandleOperator updates the graphics state stack, builds the current path,
 * tracks the visibility of marked content, and resolves fonts, shadings, patterns and XObjects
 * from the container's resources. Drawing itself goes to delegate fields, each invoked with the
 * current PdfRenderingGraphicsState. Painting operators apply any clip set by W or W* before the
 * path is reset. Errors are either thrown or appended to a caller-supplied list, depending on the
 * handling mode. Fonts are cached per instance by resource name and, across instances, by object
 * number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Shadings;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Cryptography;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Relies on the PdfContentParser base for the graphicsState stack, for the context whose
    /// resources are looked up as a PdfContentStreamContainer, and for IsValidOperator and
    /// HandleInlineImage.
    /// </summary>
    internal class StoreScope : PdfContentParser
    {
        /// <summary>
        /// Value passed as the first argument of every PdfRenderingError created here, so each
        /// recorded error carries what the caller supplied; it is not changed after construction.
        /// </summary>
        private int activeWindow;
        /// <summary>
        /// Pool of graphics states released by Q. AddMenuItem hands them out again on the next q,
        /// so repeated save/restore pairs reuse objects instead of allocating new ones.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> optionsAvailable;
        /// <summary>
        /// Error list supplied by the caller. Errors are appended to it in every handling mode that
        /// does not throw first, so the caller can inspect them after parsing.
        /// </summary>
        private List<PdfRenderingError> handler;
        /// <summary>
        /// Chooses how FreeControl resets the path. When true, a fresh GraphicPath is allocated
        /// after each painting operator. When false, the existing path is rewound to the single
        /// reusable move-to item held in line.
        /// </summary>
        private bool valuesCache;
        /// <summary>
        /// Integer passed unchanged to GraphicSoftMask.TestOutline and
        /// GraphicShading.ReduceActivator whenever soft masks and shadings are built.
        /// </summary>
        private int messageEnabled;
        /// <summary>
        /// Optional-content dictionary from the caller; when it is null, DeployTemplate skips
        /// evaluation and reports every marked-content block as visible.
        /// </summary>
        private Core.Cos.PdfCosDictionary containerID;
        /// <summary>
        /// Layer render target. PdfLayerRenderTarget.Any turns off all marked-content visibility
        /// tracking in HandleOperator and makes EditDevice return true.
        /// </summary>
        private PdfLayerRenderTarget syncObjectAvailable;
        /// <summary>
        /// Visibility stack for nested marked content: BDC and BMC push, EMC pops, and firstLine is
        /// restored from whatever is on top.
        /// </summary>
        private Stack<bool> outputToken;
        /// <summary>
        /// Current visibility. While false, painting, shading, text showing and XObject drawing are
        /// skipped, but path, color and state operators still run, so content after the hidden
        /// block starts from the right state.
        /// </summary>
        private bool firstLine;
        /// <summary>
        /// A new GUID string for each instance, set in both constructors.
        /// </summary>
        private string captionSet;
        /// <summary>
        /// Scratch buffer of 64 doubles filled by the font calls CloseDeployment and ProcessStore.
        /// CloneTeltanex reads entries 2, 3 and 4 right after each call, because the next call
        /// overwrites them.
        /// </summary>
        private double[] containerDisposed;
        /// <summary>
        /// Path under construction. Path operators append items to it, and painting operators pass
        /// it to the drawing delegates before FreeControl resets it.
        /// </summary>
        private GraphicPath parentUri;
        /// <summary>
        /// Move-to item heading the path. When valuesCache is false it is reused as the start of
        /// every path, and the m and re operators overwrite its point.
        /// </summary>
        private GraphicPathItem line;
        /// <summary>
        /// Clip path waiting to be applied. W or W* set it to the current path, the next painting
        /// operator or n consumes it, and Q and FreeControl clear it.
        /// </summary>
        private GraphicPath syncObjectHeader;
        /// <summary>
        /// Fill rule for the pending clip: Winding after W, Alternate after W*.
        /// </summary>
        private PdfFillMode versionMap;
        /// <summary>
        /// Clip depth. The nested constructor seeds it from the parent state's ClipDepth, and
        /// ProcessStub exposes it.
        /// </summary>
        private int nextNames;
        /// <summary>
        /// Counter of text objects. Each BT increments it and stores the result in the state's
        /// ExitOptions; the nested constructor continues the parent's count.
        /// </summary>
        private int lockAvailable;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for image XObjects and to
        /// HandleInlineImage for inline images.
        /// </summary>
        protected PdfImageDecoderContext lockEnabled;
        /// <summary>
        /// Error handling mode, read by every error path below. Both constructors start it at
        /// IgnorePageContentErrors.
        /// </summary>
        private PdfRenderingErrorHandling activeOptions;

        /// <summary>
        /// Font substitution passed to the DriveContext factories when fonts are built, except for
        /// TestOutline, which is called without it.
        /// </summary>
        internal PdfFontSubstitution childCancel;
        /// <summary>
        /// The fields from here to the end of this group are delegates that this class only
        /// invokes. This one receives the path to stroke for S and s.
        /// </summary>
        internal ConditionSettings firstUrl;
        /// <summary>
        /// Invoked for f, F and f* with the path and the fill rule.
        /// </summary>
        internal AssemblyDictionary wrapperDisposed;
        /// <summary>
        /// Invoked for the combined fill-and-stroke operators b, b*, B and B* with the path and the
        /// fill rule.
        /// </summary>
        internal PartitionSerializer nodePosition;
        /// <summary>
        /// Invoked to apply a clip: with the pending clip path after painting or n, and with the
        /// state's SelectFile path at ET, where the last argument is true.
        /// </summary>
        internal MemoryCollection currentUrl;
        /// <summary>
        /// Invoked after q with the newly pushed state.
        /// </summary>
        internal DriveQueue activePropStore;
        /// <summary>
        /// Invoked after Q with the state that is now on top.
        /// </summary>
        internal ActionQueue valuesInstance;
        /// <summary>
        /// Invoked by sh with the shading built from the named resource.
        /// </summary>
        internal DomainStream cancelDisposed;
        /// <summary>
        /// Invoked by gs after the soft mask step, whether or not SMask was present.
        /// </summary>
        internal DiskContext valuesPosition;
        /// <summary>
        /// Invoked by gs only when the blend mode was parsed without an exception.
        /// </summary>
        internal ConfigInfo messageLength;
        /// <summary>
        /// Invoked with images that are not masks, from both Do and BI.
        /// </summary>
        internal SymbolManager handlerEnabled;
        /// <summary>
        /// Invoked with image masks, from both Do and BI.
        /// </summary>
        internal SymbolManager firstPath;
        /// <summary>
        /// Invoked for form XObjects while the stream's Parent entry points at the current
        /// container.
        /// </summary>
        internal QueueScope variableEnabled;
        /// <summary>
        /// Invoked for PatternType 1 patterns, with true when called from SCN and false when called
        /// from scn.
        /// </summary>
        internal MenuProvider variableInitialized;
        /// <summary>
        /// Invoked at the end of each text-showing operator, after the glyph list in
        /// BatchBuildCommand has been filled.
        /// </summary>
        internal StreamConverter namesCount;

        private Dictionary<string, PdfColorSpace> namesID;
        /// <summary>
        /// Font cache for this instance, keyed by a fixed prefix plus the font's resource name; a
        /// parser made by the nested constructor starts with an empty one.
        /// </summary>
        private Dictionary<string, object> logAvailable;
        /// <summary>
        /// Font cache keyed by PDF object number. It is supplied by the caller and shared by every
        /// instance given the same dictionary, so a font referenced under different resource names
        /// is built once.
        /// </summary>
        private Dictionary<long, object> containerInstance;

        /// <summary>
        /// Builds a parser for content that starts from a new state. The base receives null and the
        /// content bytes, and the clip depth and text-object counter start at 0. Parameters map by
        /// position rather than by name: the dictionary becomes containerInstance, the int becomes
        /// activeWindow, the bool valuesCache and the last int messageEnabled.
        /// </summary>
        internal StoreScope(Dictionary<long, object> activeWindow, int optionsAvailable, List<PdfRenderingError> handler, byte[] valuesCache, PdfLayerRenderTarget messageEnabled, PdfCosDictionary containerID, bool syncObjectAvailable, int outputToken)
            : base(null, valuesCache)
        {
            this.captionSet = System.Guid.NewGuid().ToString();

            // Replaces the state already on the stack with a PdfRenderingGraphicsState, because
            // the rest of the class casts the top of the stack to that type.
            var x = this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());

            // A path starts as a single move-to item with a two-element point, the same shape
            // FreeControl restores. W tests for exactly this shape (PointCount 2 and a move-to
            // start) to ignore clips on empty paths.
            this.line = new GraphicPathItem();
            this.line.ItemCommand = 1;
            this.line.Points = new double[2];
            this.parentUri = new GraphicPath(this.line);

            this.namesID = new Dictionary<string, PdfColorSpace>();
            this.logAvailable = new Dictionary<string, object>();
            this.containerInstance = activeWindow;

            this.containerDisposed = new double[64];
            this.nextNames = 0;
            this.lockAvailable = 0;
            this.activeOptions = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.activeWindow = optionsAvailable;
            this.handler = handler;
            this.syncObjectAvailable = messageEnabled;
            this.containerID = containerID;
            // Marked-content tracking starts with an empty stack and with everything visible.
            this.outputToken = new Stack<bool>();
            this.firstLine = true;
            this.valuesCache = syncObjectAvailable;
            this.optionsAvailable = new Stack<PdfRenderingGraphicsState>();
            this.messageEnabled = outputToken;


        }

        /// <summary>
        /// Builds a parser that starts from an existing graphics state, which the base also
        /// receives. A new name-keyed font cache is created, while the object-number cache is the
        /// one passed in. Parameters again map by position: the int becomes activeWindow, the bool
        /// valuesCache and the last int messageEnabled.
        /// </summary>
        internal StoreScope(PdfRenderingGraphicsState activeWindow, Dictionary<long, object> optionsAvailable, int handler, List<PdfRenderingError> valuesCache, byte[] messageEnabled, PdfLayerRenderTarget containerID, PdfCosDictionary syncObjectAvailable, bool outputToken, int firstLine)
            : base(null, activeWindow, messageEnabled)
        {
            // Created first because AddMenuItem, called a few lines below, reads this pool's Count
            // and would fail on a null field.
            this.optionsAvailable = new Stack<PdfRenderingGraphicsState>();
            this.captionSet = System.Guid.NewGuid().ToString();

            // The state on top is a separate object filled from the given state by AddMenuItem,
            // not the caller's object itself, so operators here do not modify the state that was
            // passed in.
            var x = this.graphicsState.Pop();
            this.graphicsState.Push(AddMenuItem(activeWindow));

            this.line = new GraphicPathItem();
            this.line.ItemCommand = 1;
            this.line.Points = new double[2];
            this.parentUri = new GraphicPath(this.line);

            this.namesID = new Dictionary<string, PdfColorSpace>();
            this.logAvailable = new Dictionary<string, object>();
            this.containerInstance = optionsAvailable;

            this.containerDisposed = new double[64];
            // Clip depth and text-object counter continue from the given state instead of starting
            // at 0.
            this.nextNames = activeWindow.ClipDepth;
            this.lockAvailable = activeWindow.ExitOptions;
            this.activeOptions = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.activeWindow = handler;
            this.handler = valuesCache;
            this.syncObjectAvailable = containerID;
            this.containerID = syncObjectAvailable;
            this.outputToken = new Stack<bool>();
            this.firstLine = true;
            this.valuesCache = outputToken;
            this.messageEnabled = firstLine;
        }

        /// <summary>
        /// Gets or sets the clip depth held in nextNames, which the nested constructor seeds from
        /// the parent state's ClipDepth.
        /// </summary>
        internal int ProcessStub
        {
            get
            {
                return this.nextNames;
            }
            set
            {
                this.nextNames = value;
            }
        }

        /// <summary>
        /// Gets or sets the text-object counter. Because BT increments it, reading it after parsing
        /// gives the number of the last text object.
        /// </summary>
        internal int ClonePartition
        {
            get
            {
                return this.lockAvailable;
            }
            set
            {
                this.lockAvailable = value;
            }
        }

        /// <summary>
        /// Image decoder context used for both XObject images and inline images. Do and BI read it
        /// at the moment they decode, so it must be set before parsing.
        /// </summary>
        internal PdfImageDecoderContext ToggleAssistant
        {
            get
            {
                return this.lockEnabled;
            }
            set
            {
                this.lockEnabled = value;
            }
        }

        /// <summary>
        /// Error handling mode; HandleOperator and DisconnectBookmark decide from it, case by case,
        /// whether an error throws, is recorded, or both.
        /// </summary>
        internal PdfRenderingErrorHandling AttachFunction
        {
            get
            {
                return this.activeOptions;
            }
            set
            {
                this.activeOptions = value;
            }
        }

        /// <summary>
        /// Returns a state for q to push. It takes a pooled state left by an earlier Q when one is
        /// available and otherwise allocates one, then fills it from the given state through
        /// UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState AddMenuItem(PdfRenderingGraphicsState activeWindow)
        {
            PdfRenderingGraphicsState newClippingGraphicsState;
            if (this.optionsAvailable.Count == 0)
            {
                newClippingGraphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                newClippingGraphicsState = this.optionsAvailable.Pop();
            }

            newClippingGraphicsState.UpdateFromGraphicsState(activeWindow);

            return newClippingGraphicsState;
        }



        /// <summary>
        /// Resets the path after every painting operator and after n, and drops any pending clip.
        /// With valuesCache set, a new GraphicPath is allocated, so the object just passed to a
        /// delegate is not modified afterwards. Otherwise the same object is rewound: Start and
        /// TestVector point back to line, line's Next link is cut, and the counts return to 2
        /// points and 1 operator before SelectAspect is called.
        /// </summary>
        private void FreeControl()
        {
            this.syncObjectHeader = null;
            if (this.valuesCache)
            {
                GraphicPathItem item = new GraphicPathItem();
                item.ItemCommand = 1;
                item.Points = new double[2];
                this.parentUri = new GraphicPath(item);
            }
            else
            {
                this.parentUri.Start = this.line;
                this.parentUri.TestVector = this.line;
                this.line.Next = null;
                this.parentUri.PointCount = 2;
                this.parentUri.OperatorCount = 1;
                this.parentUri.SelectAspect();
            }

        }

        /// <summary>
        /// Dispatches one operator. Marked-content operators are handled in a first chain, and
        /// every operator then goes through a second chain. BDC, BMC and EMC therefore also reach
        /// that second chain's final branch, where a defined operator does nothing. Numeric
        /// operands are read from index 1 of doubleOperands onward.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Invalid operand sets are reported before any state changes. ThrowException and
            // ThrowExceptionForAnyErrors throw without recording. Every other mode records an
            // InvalidPageContentOperator error, after which IgnorePageContentErrors and
            // IgnoreAllErrors still throw, and the remaining modes return without running the
            // operator.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string message = string.Format(PageConverter.PublishPlugin(2065), op, doubleOperands[0], objectOperands.Count);

                if ((this.activeOptions == PdfRenderingErrorHandling.ThrowException) || this.activeOptions == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }

                PdfRenderingError error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.InvalidPageContentOperator, message);
                this.handler.Add(error);

                if ((this.activeOptions == PdfRenderingErrorHandling.IgnorePageContentErrors)
                    || (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors))
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }

                return;
            }

            // BDC, when tracking is on, treats a block as visible unless its first operand equals
            // PublishPlugin(2275) and its second names a property resource that DeployTemplate
            // judges hidden. The result is ANDed with the current visibility before being pushed,
            // so a visible block nested in a hidden one stays hidden.
            if (op == PdfContentStreamOperatorType.BDC)
            {

                if (this.syncObjectAvailable != PdfLayerRenderTarget.Any)
                {
                    bool visible = true;

                    // Fewer than two object operands, operands that are not names, or an unknown
                    // property name all leave the block visible.
                    if (objectOperands.Count > 1)
                    {

                        PdfCosName type = objectOperands[0] as PdfCosName;
                        if (type != null)
                        {
                            if (type.Value == PageConverter.PublishPlugin(2275))
                            {
                                PdfCosName tag = objectOperands[1] as PdfCosName;
                                if (tag != null)
                                {
                                    PdfCosDictionary propDic = (this.context as PdfContentStreamContainer).GetPropertyResource(tag);
                                    if (propDic != null)
                                    {
                                        visible = this.DeployTemplate(propDic, this.syncObjectAvailable);
                                    }
                                }
                            }

                        }
                    }

                    this.firstLine = visible & this.firstLine;
                    this.outputToken.Push(this.firstLine);

                }


            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                // BMC carries no properties, so it inherits the enclosing block's visibility, or
                // true at the outermost level; firstLine itself is not changed here.
                if (this.syncObjectAvailable != PdfLayerRenderTarget.Any)
                {
                    bool visible = (this.outputToken.Count > 0) ? this.outputToken.Peek() : true;
                    this.outputToken.Push(visible);

                }

            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                // EMC pops one level, ignoring an unmatched EMC when the stack is empty.
                // Visibility then reverts to the new top, or to true when no block remains open.
                if (this.syncObjectAvailable != PdfLayerRenderTarget.Any)
                {
                    if (this.outputToken.Count > 0)
                    {
                        this.outputToken.Pop();
                    }

                    this.firstLine = (this.outputToken.Count > 0) ? this.outputToken.Peek() : true;
                }

            }

            // q and qq push a state obtained from AddMenuItem and filled from the current top,
            // then notify activePropStore with the new top.
            if ((op == PdfContentStreamOperatorType.q) || (op == PdfContentStreamOperatorType.qq))
            {
                PdfGraphicsState graphicsState = this.graphicsState.Peek();
                this.graphicsState.Push(this.AddMenuItem(graphicsState as PdfRenderingGraphicsState));
                this.activePropStore(this.graphicsState.Peek() as PdfRenderingGraphicsState);

            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Q drops any pending clip first. The bottom state is never popped: with only one
                // state left, Q becomes an error instead.
                this.syncObjectHeader = null;
                if (this.graphicsState.Count > 1)
                {
                    // Peek and Pop return the same object here. It goes back into the pool for the
                    // next q, and valuesInstance receives the restored state underneath.
                    PdfGraphicsState state = this.graphicsState.Peek();
                    PdfGraphicsState oldState = this.graphicsState.Pop();
                    this.optionsAvailable.Push(state as PdfRenderingGraphicsState);
                    state = this.graphicsState.Peek();
                    this.valuesInstance(state as PdfRenderingGraphicsState);

                }
                else
                {
                    // Too many restores follow the same split as invalid operators: ThrowException
                    // and ThrowExceptionForAnyErrors throw, the others record
                    // TooManyGraphicsStateRestores, and IgnorePageContentErrors and
                    // IgnoreAllErrors then throw as well.
                    if (this.activeOptions == PdfRenderingErrorHandling.ThrowException || this.activeOptions == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException(PageConverter.PublishPlugin(2282));
                    }

                    PdfRenderingError error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.TooManyGraphicsStateRestores, PageConverter.PublishPlugin(2282));
                    this.handler.Add(error);

                    if ((this.activeOptions == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        || (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors))
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }

                    return;
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // gs applies the named ExtGState resource to the current top state through
                // UnregisterNetwork; an unknown name changes nothing.
                PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
                this.UnregisterNetwork(pdfCosName, this.graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS passes the name to ExitContext, the call the stroke operators RG, K and G
                // also make with fixed device space names. cs passes it to SplitAssistant, the
                // call their fill counterparts make.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                this.ExitContext(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                this.SplitAssistant(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // SC copies as many operands as the current stroke color space has components,
                // starting at operand index 1. For a three-component space, SC 0.2 0.4 0.6 stores
                // {0.2, 0.4, 0.6}, and any extra operands are ignored.
                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // SCN does nothing when no stroke color space is set. In a pattern space, the
                // first object operand names the pattern: it is stored in StrokeColorSpaceID and
                // then looked up in the pattern resources, so a missing resource changes only the
                // ID.
                var gState = this.graphicsState.Peek();
                if (gState.StrokeColorSpace != null)
                {
                    if (gState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gState.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            // With PatternType 1 and PaintType 2, four values from operand index 1
                            // are stored as the color, whatever the underlying space. The pattern
                            // then goes to variableInitialized with true; PaintType defaults to 1
                            // when absent. PatternType 2 instead gets a new GraphicPattern whose
                            // Shading comes from BatchBuildBitmap, and other pattern types are
                            // ignored.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                int typ = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (typ == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    gState.StrokeColor = color;
                                }
                                this.variableInitialized(pattern, gState as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (gState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (gState as PdfRenderingGraphicsState).StrokePattern.Shading = this.BatchBuildBitmap(gState, pattern);
                            }
                        }
                    }
                    else
                    {
                        // Outside pattern spaces, SCN behaves exactly like SC.
                        double[] color = new double[gState.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                        gState.StrokeColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // sc and scn mirror SC and SCN for the fill color, FillColorSpaceID and
                // FillPattern, passing false to variableInitialized.
                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                var gState = this.graphicsState.Peek();
                if (gState.FillColorSpace != null)
                {
                    if (gState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gState.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                int typ = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (typ == 2)
                                {
                                    double[] color = new double[4];
                                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                    gState.FillColor = color;
                                }
                                this.variableInitialized(pattern, gState as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (gState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (gState as PdfRenderingGraphicsState).FillPattern.Shading = this.BatchBuildBitmap(gState, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] color = new double[gState.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                        gState.FillColor = color;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {

                // RG first switches the stroke space to DeviceRGB, so the component count read
                // next is that space's: RG 1 0 0 stores {1, 0, 0}.
                ExitContext(PdfNames.DeviceRGB);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.StrokeColor = color;

            }
            else if (op == PdfContentStreamOperatorType.rg)
            {

                // rg does the same for the fill color and fill space.
                SplitAssistant(PdfNames.DeviceRGB);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {

                // K selects DeviceCMYK for stroking, so four operands are copied.
                ExitContext(PdfNames.DeviceCMYK);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {

                SplitAssistant(PdfNames.DeviceCMYK);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {

                // G selects DeviceGray for stroking, so a single operand is copied.
                ExitContext(PdfNames.DeviceGray);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {

                SplitAssistant(PdfNames.DeviceGray);

                var gState = this.graphicsState.Peek();
                double[] color = new double[gState.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, color, 0, color.Length);
                gState.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // cm builds a matrix from operands 1 to 6 and multiplies it into the top state's
                // CTM in place, so it lasts until that state is removed by Q.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                this.graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // m replaces the point of a trailing move-to instead of appending a new item.
                // Consecutive moves therefore collapse into one item, and the first m fills in the
                // point of the initial item left by FreeControl.
                if (this.parentUri.TestVector.ItemCommand == 1)
                {
                    this.parentUri.TestVector.Points = new double[2] { doubleOperands[1], doubleOperands[2] };
                }
                else
                {
                    GraphicPathItem gPath = new GraphicPathItem();
                    gPath.ItemCommand = 1;
                    gPath.Points = new double[2] { doubleOperands[1], doubleOperands[2] };
                    this.parentUri.DisposePage(gPath);
                }
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                // l appends a line-to. Items use these commands: 1 for move-to, 2 for line-to, 3
                // for c, 4 for v, 5 for y, and 6 for close.
                GraphicPathItem gPath = new GraphicPathItem();
                gPath.ItemCommand = 2;
                gPath.Points = new double[2] { doubleOperands[1], doubleOperands[2] };
                this.parentUri.DisposePage(gPath);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {

                // re expands to a closed rectangle followed by a move back to its corner. For
                // example, re 10 20 30 40 adds move(10,20), line(40,20), line(40,60), line(10,60),
                // close, move(10,20), which leaves the current point at (10,20).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                GraphicPathItem gPath = null;

                if (this.parentUri.TestVector.ItemCommand == 1)
                {
                    this.parentUri.TestVector.Points = new double[2] { x, y };
                }
                else
                {
                    gPath = new GraphicPathItem();
                    gPath.ItemCommand = 1;
                    gPath.Points = new double[2] { x, y };
                    this.parentUri.DisposePage(gPath);
                }

                gPath = new GraphicPathItem();
                gPath.ItemCommand = 2;
                gPath.Points = new double[2] { x + w, y };
                this.parentUri.DisposePage(gPath);

                gPath = new GraphicPathItem();
                gPath.ItemCommand = 2;
                gPath.Points = new double[2] { x + w, y + h };
                this.parentUri.DisposePage(gPath);

                gPath = new GraphicPathItem();

                gPath.ItemCommand = 2;
                gPath.Points = new double[2] { x, y + h };
                this.parentUri.DisposePage(gPath);


                gPath = new GraphicPathItem();
                gPath.ItemCommand = 6;
                gPath.Points = new double[0];
                this.parentUri.DisposePage(gPath);

                gPath = new GraphicPathItem();
                gPath.ItemCommand = 1;
                gPath.Points = new double[2] { x, y };
                this.parentUri.DisposePage(gPath);


            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c keeps all six operands: two control points followed by the end point.
                GraphicPathItem gPath = new GraphicPathItem();
                gPath.ItemCommand = 3;
                gPath.Points = new double[6] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };
                this.parentUri.DisposePage(gPath);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                // v and y keep only their four operands, under commands 4 and 5 respectively.
                GraphicPathItem gPath = new GraphicPathItem();
                gPath.ItemCommand = 4;
                gPath.Points = new double[4] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                this.parentUri.DisposePage(gPath);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                GraphicPathItem gPath = new GraphicPathItem();
                gPath.ItemCommand = 5;
                gPath.Points = new double[4] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };
                this.parentUri.DisposePage(gPath);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // h appends a close item with no points.
                GraphicPathItem gPath = new GraphicPathItem();
                gPath.ItemCommand = 6;
                gPath.Points = new double[0];
                this.parentUri.DisposePage(gPath);
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip, regardless of visibility,
                // then resets the path.
                if (this.syncObjectHeader != null)
                {
                    this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                    this.syncObjectHeader = null;
                }
                this.FreeControl();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                this.graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // The operand is truncated to int before the cast, so 1.0 and 1.9 both select the
                // member with value 1; J below works the same way.
                this.graphicsState.Peek().LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                this.graphicsState.Peek().LineCap = (PdfLineCap)((int)doubleOperands[1]);
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // d takes the phase from operand 1 and the dash array from the first object
                // operand, converted to doubles by DatabaseTable.PublishPlugin.
                PdfGraphicsState gState = this.graphicsState.Peek();
                gState.DashPhase = doubleOperands[1];
                gState.DashPattern = DatabaseTable.PublishPlugin(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // S strokes and then applies any pending clip, but only while visible. FreeControl
                // runs either way, so a clip set inside hidden content is dropped along with the
                // path.
                if (this.firstLine)
                {
                    this.firstUrl(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }

                this.FreeControl();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                // s differs from S only in appending a close item before stroking. The close is
                // added only when visible, since the path is discarded otherwise.
                if (this.firstLine)
                {
                    GraphicPathItem gPath = new GraphicPathItem();
                    gPath.ItemCommand = 6;
                    gPath.Points = new double[0];
                    this.parentUri.DisposePage(gPath);

                    this.firstUrl(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }

                this.FreeControl();
            }
            else if ((op == PdfContentStreamOperatorType.f) || (op == PdfContentStreamOperatorType.F))
            {
                // f and F fill with the nonzero winding rule; f* below uses Alternate, the
                // even-odd rule.
                if (this.firstLine)
                {
                    this.wrapperDisposed(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();
            }
            else if (op == PdfContentStreamOperatorType.f_)
            {
                if (this.firstLine)
                {
                    this.wrapperDisposed(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();

            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // b closes the path, then fills and strokes with Winding. b* does the same with
                // Alternate, while B and B* skip the close.
                if (this.firstLine)
                {
                    GraphicPathItem gPath = new GraphicPathItem();
                    gPath.ItemCommand = 6;
                    gPath.Points = new double[0];
                    this.parentUri.DisposePage(gPath);

                    this.nodePosition(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();
            }
            else if (op == PdfContentStreamOperatorType.b_)
            {
                if (this.firstLine)
                {
                    GraphicPathItem gPath = new GraphicPathItem();
                    gPath.ItemCommand = 6;
                    gPath.Points = new double[0];
                    this.parentUri.DisposePage(gPath);

                    this.nodePosition(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();

            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (this.firstLine)
                {
                    this.nodePosition(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();
            }

            else if (op == PdfContentStreamOperatorType.B_)
            {
                if (this.firstLine)
                {
                    this.nodePosition(this.parentUri, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);

                    if (this.syncObjectHeader != null)
                    {
                        this.currentUrl(this.syncObjectHeader, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.versionMap, false);
                        this.syncObjectHeader = null;
                    }
                }
                this.FreeControl();
            }

            else if (op == PdfContentStreamOperatorType.W)
            {
                // W and W* only mark the current path as the clip; it takes effect at the next
                // painting operator or n. A path that is still just the initial move-to is not
                // recorded, and any clip already pending stays in place.
                if (this.parentUri.PointCount == 2)
                {
                    if (this.parentUri.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                this.syncObjectHeader = this.parentUri;
                this.versionMap = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_)
            {
                if (this.parentUri.PointCount == 2)
                {
                    if (this.parentUri.Start.ItemCommand == 1)
                    {
                        return;
                    }
                }

                this.syncObjectHeader = this.parentUri;
                this.versionMap = PdfFillMode.Alternate;

            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh builds the named shading and passes it to cancelDisposed with the current
                // state while visible. An unknown name yields null, which is passed on unchanged.
                if (this.firstLine)
                {
                    PdfCosName shw = objectOperands[0] as PdfCosName;
                    GraphicShading shadinw = this.BatchBuildBitmap((this.graphicsState.Peek()), shw);
                    this.cancelDisposed(shadinw, this.graphicsState.Peek() as PdfRenderingGraphicsState);

                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden external objects are skipped without loading them; hidden inline images
                // are read but not drawn.
                if (!this.firstLine)
                {
                    return;
                }

                // The XObject is looked up by name in the container's resources. The branches
                // below report a missing entry, an entry that is not a stream, and a stream
                // without data.
                PdfCosName imageName = objectOperands[0] as PdfCosName;
                PdfCosObject imgObj = (this.context as PdfContentStreamContainer).GetXObjectResource(imageName);

                if (imgObj != null)
                {
                    PdfCosStream imgStream = imgObj as PdfCosStream;

                    if (imgStream == null)
                    {
                        // This error switch recurs in Do, BI and font loading.
                        // ThrowExceptionForAnyErrors throws at once, every other mode records the
                        // error, and IgnoreAllErrors then throws as well; under the remaining
                        // modes this XObject is simply not drawn.
                        switch (this.activeOptions)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PageConverter.PublishPlugin(2412) + imageName.Value + PageConverter.PublishPlugin(2429));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.InvalidObjectType, PageConverter.PublishPlugin(2412) + imageName.Value + PageConverter.PublishPlugin(2429));
                                this.handler.Add(error);
                                if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A null or zero-length stream is recorded, but unless the mode throws,
                        // processing goes on to the Subtype check below.
                        if (imgStream.InternalStream == null || imgStream.InternalStream.Length == 0)
                        {
                            switch (this.activeOptions)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PageConverter.PublishPlugin(2476) + imageName.Value);
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.MissingImageData, PageConverter.PublishPlugin(2476) + imageName.Value);
                                    this.handler.Add(error);
                                    if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;

                            }
                        }

                        // Without a Subtype name the XObject is skipped silently, and a Subtype
                        // matching neither branch below is skipped as well.
                        PdfCosName subtype = imgStream[PdfNames.Subtype] as PdfCosName;
                        if (subtype == null)
                        {
                            return;
                        }

                        if (subtype.Value == PageConverter.PublishPlugin(2527))
                        {
                            // Masks and ordinary images go to different delegates. A decode that
                            // yields no image, or an image without a stream, falls through to the
                            // error switch after this branch.
                            PdfVisualImage img = PdfImageDecoder.Decode(imgStream, true, true, false, this.lockEnabled);

                            if (img != null)
                            {
                                if (img.ImageStream != null)
                                {
                                    if (img.IsImageMask)
                                    {
                                        this.firstPath(new GraphicImage(new ImageRenderingSurface(img, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                        return;
                                    }
                                    else
                                    {
                                        this.handlerEnabled(new GraphicImage(new ImageRenderingSurface(img, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                        return;
                                    }
                                }
                            }

                            switch (this.activeOptions)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(PageConverter.PublishPlugin(2540) + imageName.Value + PageConverter.PublishPlugin(2575));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.MissingImageData, PageConverter.PublishPlugin(2540) + imageName.Value + PageConverter.PublishPlugin(2575));
                                    this.handler.Add(error);
                                    if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;

                            }
                        }
                        else if (subtype.Value == PageConverter.PublishPlugin(2618))
                        {
                            // Parent on the stream is set to the current container only for the
                            // variableEnabled call and is set to null right after it.
                            imgStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                            this.variableEnabled(imgStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                            imgStream[PdfNames.Parent] = null;
                            return;
                        }

                    }
                }
                else
                {
                    // A name that is absent from the resources is reported as MissingObject.
                    switch (this.activeOptions)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(PageConverter.PublishPlugin(2412) + imageName.Value + PageConverter.PublishPlugin(2629));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.MissingObject, PageConverter.PublishPlugin(2412) + imageName.Value + PageConverter.PublishPlugin(2629));
                            this.handler.Add(error);
                            if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;

                    }

                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                PdfVisualImage img = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.lockEnabled);
                if (!this.firstLine)
                {
                    return;
                }
                if (img != null)
                {
                    if (img.ImageStream != null)
                    {
                        if (img.IsImageMask)
                        {
                            this.firstPath(new GraphicImage(new ImageRenderingSurface(img, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            return;
                        }
                        else
                        {
                            this.handlerEnabled(new GraphicImage(new ImageRenderingSurface(img, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            return;
                        }
                    }
                }

                // Reached when the inline image could not be decoded or has no stream; it is
                // reported as MissingImageData under the usual mode rules.
                switch (this.activeOptions)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidDataException(PageConverter.PublishPlugin(2668));
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.MissingImageData, PageConverter.PublishPlugin(2668));
                        this.handler.Add(error);
                        if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidDataException(error.Message);
                        }
                        break;

                }

            }
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // BT numbers the text object by incrementing the counter and storing it in
                // ExitOptions. Tm and Tlm are then set to one new PdfMatrix object they share, and
                // NavigateQueue, the matrix that glyph layout advances, gets its own new matrix.
                PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                this.lockAvailable++;
                graphicsState.ExitOptions = this.lockAvailable;
                graphicsState.Tm = new PdfMatrix();
                graphicsState.Tlm = graphicsState.Tm;
                graphicsState.NavigateQueue = new PdfMatrix();

            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                // ET applies the clip held in SelectFile, if there is one, with the winding rule
                // and true as the last argument. It then clears SelectFile, so the next text
                // object starts without it.
                PdfGraphicsState gs = this.graphicsState.Peek();
                PdfRenderingGraphicsState graphicsState = gs as PdfRenderingGraphicsState;
                if (graphicsState.SelectFile != null)
                {
                    this.currentUrl(graphicsState.SelectFile, graphicsState, PdfFillMode.Winding, true);
                    graphicsState.SelectFile = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm sets both Tm and Tlm to the new matrix object, and NavigateQueue to a
                // PdfMatrix built from it.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                gState.Tm = matrix;
                gState.Tlm = matrix;
                gState.NavigateQueue = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage: Tz 50 gives a HorizontalScaling of 0.5.
                this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0000000000000000000000000;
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
                // Td translates the line matrix by (tx, ty), then rebuilds Tm and NavigateQueue
                // from it, so the next glyph starts at the new line origin.
                PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gState.Tm = new PdfMatrix(gState.Tlm);
                gState.NavigateQueue = new PdfMatrix(gState.Tlm);

            }
            else if (op == PdfContentStreamOperatorType.TD)
            {

                // TD also sets the leading to minus ty, the value later used by T*, ' and ". For
                // example, TD 0 -14 gives TextLeading 14.
                PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                gState.TextLeading = -doubleOperands[2];
                gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gState.Tm = new PdfMatrix(gState.Tlm);
                gState.NavigateQueue = new PdfMatrix(gState.Tlm);

            }
            else if (op == PdfContentStreamOperatorType.T_)
            {
                // T* moves to the next line by the leading: with TextLeading 14 it translates Tlm
                // by (0, -14).
                PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                gState.Tlm.Translate(0, -gState.TextLeading);
                gState.Tm = new PdfMatrix(gState.Tlm);
                gState.NavigateQueue = new PdfMatrix(gState.Tlm);


            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // Tf resolves the font through DisconnectBookmark, which can return null. With a
                // null font, the text-showing operators return before laying out any glyph.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double size = doubleOperands[1];

                PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
                graphicsState.JoinDevice = this.DisconnectBookmark(graphicsState, fontName);
                graphicsState.FontSize = size;

            }
            else if ((op == PdfContentStreamOperatorType.Tj) || (op == PdfContentStreamOperatorType.TJ))
            {
                // Tj and TJ are laid out only while visible, so hidden text does not advance
                // NavigateQueue either.
                if (this.firstLine)
                {
                    this.ToggleMenu(objectOperands[0]);
                }


            }
            else if (op == PdfContentStreamOperatorType.Quote)
            {
                // ' is T* followed by showing the string operand.
                if (this.firstLine)
                {
                    PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    gState.Tlm.Translate(0, -gState.TextLeading);
                    gState.Tm = new PdfMatrix(gState.Tlm);
                    gState.NavigateQueue = new PdfMatrix(gState.Tlm);

                    this.ToggleMenu(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.DoubleQuote)
            {
                if (this.firstLine)
                {
                    // " sets word spacing from operand 1 and character spacing from operand 2
                    // before moving to the next line, so the new spacing already applies to the
                    // string it shows.
                    PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    gState.WordSpacing = doubleOperands[1];
                    gState.CharacterSpacing = doubleOperands[2];
                    gState.Tlm.Translate(0, -gState.TextLeading);
                    gState.Tm = new PdfMatrix(gState.Tlm);
                    gState.NavigateQueue = new PdfMatrix(gState.Tlm);

                    this.ToggleMenu(objectOperands[0]);
                }
            }
            else
            {
                // Operators without a branch are ignored unless their value lies outside the enum,
                // which counts as an invalid token. Both Throw modes throw, the others record
                // InvalidPageContentToken, and IgnoreAllErrors and IgnorePageContentErrors then
                // throw as well.
                if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    string message = PageConverter.PublishPlugin(2753);

                    switch (this.activeOptions)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        case PdfRenderingErrorHandling.ThrowException:
                            throw new PdfInvalidPageContentException(message);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.InvalidPageContentToken, message);
                            this.handler.Add(error);
                            if ((this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors) || (this.activeOptions == PdfRenderingErrorHandling.IgnorePageContentErrors))
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// No work is done when parsing ends; every operator has already passed its output to the
        /// delegates.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Applies a named ExtGState dictionary to a state. Line width, cap, join, miter limit and
        /// both alphas fall back to the state's current value when a key is absent, so only keys
        /// that are present change anything.
        /// </summary>
        private void UnregisterNetwork(PdfCosName activeWindow, PdfGraphicsState optionsAvailable)
        {
            PdfCosDictionary gsDic = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(activeWindow);
            if (gsDic != null)
            {
                optionsAvailable.LineWidth = gsDic.GetKeyValueAsNumber(PdfNames.LW, optionsAvailable.LineWidth);
                optionsAvailable.LineCap = (PdfLineCap)gsDic.GetKeyValueAsNumber(PdfNames.LC, (double)optionsAvailable.LineCap);
                optionsAvailable.LineJoin = (PdfLineJoin)gsDic.GetKeyValueAsNumber(PdfNames.LJ, (double)optionsAvailable.LineJoin);
                optionsAvailable.MiterLimit = gsDic.GetKeyValueAsNumber(PdfNames.ML, optionsAvailable.MiterLimit);

                optionsAvailable.FillAlpha = gsDic.GetKeyValueAsNumber(PdfNames.ca, optionsAvailable.FillAlpha);
                optionsAvailable.StrokeAlpha = gsDic.GetKeyValueAsNumber(PdfNames.CA, optionsAvailable.StrokeAlpha);

                // An SMask dictionary builds a new soft mask, and an SMask name equal to
                // PublishPlugin(2826) clears the mask. Any other name, or no SMask at all, keeps
                // the current mask.
                PdfCosDictionary smaskDic = gsDic[PdfNames.SMask] as PdfCosDictionary;
                if (smaskDic != null)
                {
                    (optionsAvailable as PdfRenderingGraphicsState).IncreaseStub = GraphicSoftMask.TestOutline(smaskDic, this.messageEnabled);
                }
                else
                {
                    PdfCosName smask = gsDic[PdfNames.SMask] as PdfCosName;
                    if (smask != null)
                    {
                        if (smask.Value == PageConverter.PublishPlugin(2826))
                        {
                            (optionsAvailable as PdfRenderingGraphicsState).IncreaseStub = null;
                        }
                    }
                }

                // valuesPosition is notified after the mask step even when SMask was absent.
                this.valuesPosition(optionsAvailable as PdfRenderingGraphicsState);

                // BM defaults to the PublishPlugin(2837) value, and the value PublishPlugin(2852)
                // is mapped to that same default. The first character is dropped before a
                // case-insensitive Enum.Parse. Any exception, such as an unknown name, is
                // swallowed, leaving BlendMode unchanged and messageLength not called.
                try
                {
                    string blendMode = gsDic.GetKeyValueAsString(PdfNames.BM, PageConverter.PublishPlugin(2837));
                    if (blendMode == PageConverter.PublishPlugin(2852))
                    {
                        blendMode = PageConverter.PublishPlugin(2837);
                    }
                    optionsAvailable.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    this.messageLength(optionsAvailable as PdfRenderingGraphicsState);
                }
                catch
                {                   
                }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name and builds it; an unknown name gives a null
        /// dictionary, for which the other overload returns null.
        /// </summary>
        private GraphicShading BatchBuildBitmap(PdfGraphicsState activeWindow, PdfCosName optionsAvailable)
        {
            PdfCosDictionary wnd = (this.context as PdfContentStreamContainer).GetShadingResource(optionsAvailable);
            return this.BatchBuildBitmap(activeWindow, wnd);
        }

        /// <summary>
        /// Builds a GraphicShading from either a shading dictionary or a shading pattern. A
        /// dictionary with PatternType is treated as a pattern: its optional Matrix is read, and
        /// its Shading entry becomes the dictionary to build. The result is null for a null input,
        /// a pattern without Shading, or a null result from the factory.
        /// </summary>
        private GraphicShading BatchBuildBitmap(PdfGraphicsState activeWindow, PdfCosDictionary optionsAvailable)
        {
            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (optionsAvailable != null)
            {
                if (optionsAvailable[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrixArray = optionsAvailable[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        // The Matrix array is converted to doubles, and its first six entries form
                        // the pattern matrix.
                        double[] array = DatabaseTable.PublishPlugin(matrixArray);
                        matrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                    }

                    optionsAvailable = optionsAvailable[PdfNames.Shading] as PdfCosDictionary;
                }

                if (optionsAvailable != null)
                {
                    shading = GraphicShading.ReduceActivator(optionsAvailable, this.messageEnabled);
                }
            }

            // With a pattern matrix, Matrix and CTM both get that same matrix, and the state's CTM
            // is not used. Otherwise Matrix is a new PdfMatrix and CTM is built from the state's
            // current CTM; this is the case for sh and for patterns without Matrix.
            if (shading != null)
            {
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(activeWindow.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Finds or builds the font for a Tf name. A missing resource is reported and replaced by a
        /// Type1 dictionary with WinAnsiEncoding and the BaseFont name from PublishPlugin(3008), so
        /// layout can proceed. Lookup order is the name cache, then the shared object-number cache,
        /// then building by Subtype.
        /// </summary>
        private ImageLayout DisconnectBookmark(PdfGraphicsState activeWindow, PdfCosName optionsAvailable)
        {
            ImageLayout font = null;
            // The key combines a fixed prefix with the resource name, so repeated Tf calls with
            // the same name in this instance reuse one font.
            string fontKey = PageConverter.PublishPlugin(2959) + optionsAvailable.Value;
            long fontNumber = 0;

            PdfCosDictionary fontDic = (this.context as PdfContentStreamContainer).GetFontResource(optionsAvailable);
            if (fontDic == null)
            {
                string message = PageConverter.PublishPlugin(2964) + optionsAvailable.Value + PageConverter.PublishPlugin(2975);

                switch (this.activeOptions)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        var error = new PdfRenderingError(this.activeWindow, PdfRenderingErrorType.MissingObject, message);
                        this.handler.Add(error);
                        if (this.activeOptions == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                fontDic = new PdfCosDictionaryContainer();
                fontDic[PdfNames.Type] = PdfNames.Font;
                fontDic[PdfNames.Subtype] = PdfNames.Type1;
                fontDic[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDic[PdfNames.BaseFont] = new PdfCosName(PageConverter.PublishPlugin(3008));
            }
            else
            {
                // Only a PdfCosDictionaryContainer supplies an object number. Other dictionaries,
                // including the replacement one, keep 0 and are cached by name only.
                PdfCosDictionaryContainer iFontDic = fontDic as PdfCosDictionaryContainer;
                if (iFontDic != null)
                {
                    fontNumber = iFontDic.OriginalObjectNumber;
                }
            }


            // FontDictionary is assigned before the cache lookup, so it is updated even when a
            // cached font is returned.
            activeWindow.FontDictionary = fontDic;

            if (this.logAvailable.ContainsKey(fontKey))
            {
                font = (ImageLayout)this.logAvailable[fontKey];

            }
            else if ((fontNumber != 0) && this.containerInstance.ContainsKey(fontNumber))
            {
                // A hit in the shared cache is not copied into the name cache, so the next Tf with
                // this name looks it up by number again.
                font = (ImageLayout)this.containerInstance[fontNumber];
            }
            else
            {
                // With a Subtype, the value from PublishPlugin(3029) uses
                // DriveContext.PublishPlugin and the value from PublishPlugin(3091) uses
                // TestOutline without substitution; every other subtype, listed or not, uses
                // ChangeBitmap. Without a Subtype, CharProcs selects TestOutline first, then
                // DescendantFonts selects PublishPlugin, and otherwise ChangeBitmap is used.
                PdfCosName subType = fontDic[PdfNames.Subtype] as PdfCosName;


                PdfCosObject descFonts = fontDic[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDic[PdfNames.CharProcs];
                if (subType != null)
                {
                    if (subType.Value == PageConverter.PublishPlugin(3029))
                    {
                        font = DriveContext.PublishPlugin(fontDic, this.childCancel);
                    }
                    else if (subType.Value == PageConverter.PublishPlugin(3042))
                    {
                        font = DriveContext.ChangeBitmap(fontDic, this.childCancel);
                    }
                    else if (subType.Value == PageConverter.PublishPlugin(3055))
                    {
                        font = DriveContext.ChangeBitmap(fontDic, this.childCancel);

                    }
                    else if (subType.Value == PageConverter.PublishPlugin(3072))
                    {
                        font = DriveContext.ChangeBitmap(fontDic, this.childCancel);

                    }
                    else if (subType.Value == PageConverter.PublishPlugin(3091))
                    {
                        font = DriveContext.TestOutline(fontDic);

                    }
                    else
                    {
                        font = DriveContext.ChangeBitmap(fontDic, this.childCancel);
                    }
                }
                else if (charProcs != null)
                {
                    font = DriveContext.TestOutline(fontDic);
                }
                else if (descFonts != null)
                {
                    font = DriveContext.PublishPlugin(fontDic, this.childCancel);
                }
                else
                {
                    font = DriveContext.ChangeBitmap(fontDic, this.childCancel);
                }

                // Null results are not cached, so a font that fails to build is tried again on
                // every Tf.
                if (font != null)
                {
                    this.logAvailable[fontKey] = font;
                    if (fontNumber != 0)
                    {
                        this.containerInstance[fontNumber] = font;
                    }
                }

            }

            return font;
        }

        /// <summary>
        /// Lays out one text-showing operand. It clears the glyph list, fills it glyph by glyph
        /// from strings, applies TJ number adjustments between them, and finally hands the state to
        /// namesCount. Without a font it returns before clearing the list or calling namesCount.
        /// </summary>
        private void ToggleMenu(PdfCosObject activeWindow)
        {
            PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (gState.JoinDevice == null)
            {
                return;
            }

            // A new list for each operator means namesCount receives only the glyphs of the
            // current show operation.
            gState.BatchBuildCommand = new List<GlyphDisplayContext>();

            if (activeWindow.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = activeWindow as PdfCosArray;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        this.CheckGroup(gState, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of text space and are subtracted: with a
                        // 12-point font, 250 moves the pen by -3 and -250 by +3. Horizontal
                        // scaling is applied afterwards for horizontal fonts, and elements that
                        // are neither strings nor numbers are skipped.
                        this.ToggleOutline(gState, -((PdfCosNumber)array[i]).Value * gState.FontSize * 0.001);
                    }
                }
            }
            else if (activeWindow.Type == PdfCosObjectType.String)
            {
                // A plain string, as passed by Tj, ' and ", is laid out in one call. An operand of
                // any other type leaves the glyph list empty, yet namesCount is still called.
                PdfCosString cosString = activeWindow as PdfCosString;
                this.CheckGroup(gState, cosString);
            }

            this.namesCount(gState);
        }

        /// <summary>
        /// Splits a string into character codes with the font's FindCommand, which also reports how
        /// many bytes each code used. A glyph is added for each code that ConnectMemory maps to a
        /// non-negative index. Word spacing is added only for the single-byte code 32, so a
        /// two-byte code with that value gets none.
        /// </summary>
        private void CheckGroup(PdfRenderingGraphicsState activeWindow, PdfCosString optionsAvailable)
        {
            byte[] bytes = optionsAvailable.BinaryValue;
            int index = 0;

            int code = 0;
            int numBytesInCode = 0;
            int glyphIndex = -1;
            while (index < bytes.Length)
            {
                code = activeWindow.JoinDevice.EditStub.FindCommand(bytes, index, out numBytesInCode);
                glyphIndex = activeWindow.JoinDevice.EditStub.ConnectMemory(code);
                if (glyphIndex >= 0)
                {
                    this.CloneTeltanex(activeWindow, glyphIndex);
                }
                if (code == 32 && numBytesInCode == 1)
                {
                    this.ToggleOutline(activeWindow, activeWindow.WordSpacing);
                }
                index = index + numBytesInCode;
            }
        }

        /// <summary>
        /// Moves the pen along the writing direction. When ListNetwork is true the move is
        /// horizontal and scaled by HorizontalScaling, so 3 at 50% scaling moves 1.5; otherwise the
        /// pen moves vertically by the unscaled amount.
        /// </summary>
        private void ToggleOutline(PdfRenderingGraphicsState activeWindow, double optionsAvailable)
        {
            if (activeWindow.JoinDevice.ListNetwork)
            {
                activeWindow.NavigateQueue.Translate(optionsAvailable * activeWindow.HorizontalScaling, 0);
            }
            else
            {
                activeWindow.NavigateQueue.Translate(0, optionsAvailable);
            }
        }

        /// <summary>
        /// Adds one glyph at the pen position and advances the pen. The font matrix is (size times
        /// scaling, 0, 0, size, 0, rise): size 10, 100% scaling and rise 2 give (10, 0, 0, 10, 0,
        /// 2).
        /// </summary>
        private void CloneTeltanex(PdfRenderingGraphicsState activeWindow, int optionsAvailable)
        {
            PdfMatrix fontMatrix = new PdfMatrix(activeWindow.FontSize * activeWindow.HorizontalScaling, 0, 0, activeWindow.FontSize, 0, activeWindow.TextRise);

            int cid = activeWindow.JoinDevice.CheckPackage(optionsAvailable);
            PdfMatrix old = null;

            // For vertical fonts the pen is saved first, then shifted back by the glyph's origin
            // offsets from scratch entries 3 and 4, in thousandths of the font size. For example,
            // values 500 and 880 at size 10 shift it by (-5, -8.8).
            if (!activeWindow.JoinDevice.ListNetwork)
            {
                old = new PdfMatrix(activeWindow.NavigateQueue);
                activeWindow.JoinDevice.CloseDeployment(optionsAvailable, this.containerDisposed);

                double x_cid = this.containerDisposed[3] * 0.001;
                double y_cid = this.containerDisposed[4] * 0.001;

                double x_delta = x_cid * activeWindow.FontSize;
                double y_delta = y_cid * activeWindow.FontSize;

                activeWindow.NavigateQueue.Translate(-x_delta, -y_delta);


            }

            // The glyph's placement is the pen matrix multiplied by the font matrix; the
            // translation of the result gives the glyph's X and Y.
            PdfMatrix oldTm = new PdfMatrix(activeWindow.NavigateQueue);
            oldTm.Multiply(fontMatrix);

            // For the first glyph of a show operation, ChangeTreeNode is set from this placement
            // matrix with TX and TY zeroed.
            if (activeWindow.BatchBuildCommand.Count == 0)
            {
                activeWindow.ChangeTreeNode = new PdfMatrix(oldTm);
                activeWindow.ChangeTreeNode.TX = 0;
                activeWindow.ChangeTreeNode.TY = 0;
            }

            // Each glyph stores the value CheckPackage returned for the glyph index, not the glyph
            // index itself.
            GlyphDisplayContext glyphInfo = new GlyphDisplayContext();
            glyphInfo.GlyphIndex = cid;
            glyphInfo.X = oldTm.TX;
            glyphInfo.Y = oldTm.TY;
            activeWindow.BatchBuildCommand.Add(glyphInfo);

            // ProcessStore refills the scratch buffer, after which entry 2 holds the advance width
            // in thousandths of the font size.
            bool hasGlyphDef = activeWindow.JoinDevice.ProcessStore(optionsAvailable, this.containerDisposed);


            double charWidth = this.containerDisposed[2];

            // A vector glyph is attached only when
            // JoinDevice.ViewActivity.SelectAspect.NavigateXmlFile differs from
            // DiskCollection.messageEnabled. It is also skipped for code 32 with CID 0 when the
            // encoding's TestVector equals PublishPlugin(3104). For a BaseFont equal to
            // PublishPlugin(3137) UncheckComponent receives width 0, while the pen still advances
            // by the unmodified entry 2 below.
            if (activeWindow.JoinDevice.ViewActivity.SelectAspect.NavigateXmlFile != DiskCollection.messageEnabled)
            {
                if (!(optionsAvailable == 32 && cid == 0 && activeWindow.JoinDevice.EditStub.TestVector == PageConverter.PublishPlugin(3104)))
                {

                    if (activeWindow.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PageConverter.PublishPlugin(3137))
                    {
                        charWidth = 0;
                    }


                    GlyphDefinition glyph = activeWindow.JoinDevice.ViewActivity.SelectAspect.UncheckComponent(cid, activeWindow.JoinDevice, charWidth);
                    glyphInfo.VectorGlyph = glyph;

                }
            }



            // The horizontal advance is (width times 0.001 times size, plus character spacing)
            // times scaling, so width 500, size 12, Tc 1 and 100% scaling advance 7. Word spacing
            // is not included here; CheckGroup adds it for code 32.
            if (activeWindow.JoinDevice.ListNetwork)
            {
                double x = ((this.containerDisposed[2] * 0.001 * activeWindow.FontSize) + activeWindow.CharacterSpacing) * activeWindow.HorizontalScaling;
                activeWindow.NavigateQueue.Translate(x, 0);
            }
            else
            {
                // Vertical fonts call CloseDeployment again and use its entry 2 instead. The pen
                // saved before the origin shift is restored and moved along y by size times 0.001
                // times that entry, plus Tc, without scaling.
                activeWindow.JoinDevice.CloseDeployment(optionsAvailable, this.containerDisposed);

                double y = ((this.containerDisposed[2] * 0.001 * activeWindow.FontSize) + activeWindow.CharacterSpacing);
                activeWindow.NavigateQueue = old;
                activeWindow.NavigateQueue.Translate(0, y);

            }

        }

        /// <summary>
        /// Decides whether an optional-content properties dictionary is visible for the target. A
        /// Type equal to PublishPlugin(3152) is evaluated as a single group, and a Type equal to
        /// PublishPlugin(3161) combines the groups under OCGs according to a policy. Any other
        /// Type, a missing OCGs entry, or a null containerID yields visible.
        /// </summary>
        internal bool DeployTemplate(PdfCosDictionary activeWindow, PdfLayerRenderTarget optionsAvailable)
        {
            bool visible = true;

            if (this.containerID != null)
            {
                string type = activeWindow.GetKeyValueAsString(PdfNames.Type, "");
                if (type == PageConverter.PublishPlugin(3152))
                {
                    visible = this.EditDevice(activeWindow, optionsAvailable);

                }
                else if (type == PageConverter.PublishPlugin(3161))
                {
                    PdfCosObject ocgs = activeWindow[PdfNames.OCGs];
                    PdfCosArray groups = ocgs as PdfCosArray;

                    // A single dictionary under OCGs is wrapped in a one-element array, so both
                    // forms go through the same loop.
                    if (groups == null)
                    {
                        PdfCosDictionary group = ocgs as PdfCosDictionary;
                        if (group != null)
                        {
                            groups = new PdfCosArray();
                            groups.Add(group);
                        }
                    }

                    if (groups != null)
                    {
                        bool[] visibles = new bool[groups.Length];
                        for (int i = 0; i < groups.Length; i++)
                        {
                            visibles[i] = this.EditDevice(groups[i] as PdfCosDictionary, optionsAvailable);
                        }

                        // P defaults to the PublishPlugin(3172) value. The four recognized
                        // policies reduce the group results by AND, OR, negated OR and negated
                        // AND; with results {true, false} these give false, true, false and true.
                        // An empty OCGs array gives true under AND and false under OR, and any
                        // other policy leaves visible true.
                        string policy = activeWindow.GetKeyValueAsString(PdfNames.P, PageConverter.PublishPlugin(3172));

                        if (policy == PageConverter.PublishPlugin(3185))
                        {
                            visible = true;
                            for (int i = 0; i < visibles.Length; i++)
                            {
                                visible &= visibles[i];
                            }
                        }
                        else if (policy == PageConverter.PublishPlugin(3172))
                        {
                            visible = false;
                            for (int i = 0; i < visibles.Length; i++)
                            {
                                visible |= visibles[i];
                            }
                        }
                        else if (policy == PageConverter.PublishPlugin(3198))
                        {
                            visible = false;
                            for (int i = 0; i < visibles.Length; i++)
                            {
                                visible |= visibles[i];
                            }

                            visible = !visible;
                        }
                        else if (policy == PageConverter.PublishPlugin(3213))
                        {
                            visible = true;
                            for (int i = 0; i < visibles.Length; i++)
                            {
                                visible &= visibles[i];
                            }

                            visible = !visible;
                        }
                    }
                }

            }

            return visible;
        }

        /// <summary>
        /// Visibility of one group. It starts from a ViewState entry directly on the group compared
        /// with PublishPlugin(3228), then lets Usage override it in order: first the View
        /// sub-dictionary, then Print for a Print target or Export for an Export target. Each
        /// override sets true for PublishPlugin(3228) and false for PublishPlugin(3235) and leaves
        /// other values alone, so the target-specific entry wins when both are set.
        /// </summary>
        private bool EditDevice(PdfCosDictionary activeWindow, PdfLayerRenderTarget optionsAvailable)
        {
            if (optionsAvailable == PdfLayerRenderTarget.Any)
            {
                return true;
            }

            bool visible = activeWindow.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PageConverter.PublishPlugin(3228);

            PdfCosDictionary useDic = activeWindow[PdfNames.Usage] as PdfCosDictionary;
            if (useDic != null)
            {
                PdfCosDictionary viewDic = useDic[PdfNames.View] as PdfCosDictionary;
                if (viewDic != null)
                {
                    string viewState = viewDic.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == PageConverter.PublishPlugin(3228))
                    {
                        visible = true;
                    }
                    else if (viewState == PageConverter.PublishPlugin(3235))
                    {
                        visible = false;
                    }

                }

                // Targets other than Print and Export use only the view setting.
                switch (optionsAvailable)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary printDic = useDic[PdfNames.Print] as PdfCosDictionary;
                            if (printDic != null)
                            {
                                string printState = printDic.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == PageConverter.PublishPlugin(3228))
                                {
                                    visible = true;
                                }
                                else if (printState == PageConverter.PublishPlugin(3235))
                                {
                                    visible = false;
                                }
                            }

                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary exportDic = useDic[PdfNames.Export] as PdfCosDictionary;
                            if (exportDic != null)
                            {
                                string exportState = exportDic.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (exportState == PageConverter.PublishPlugin(3228))
                                {
                                    visible = true;
                                }
                                else if (exportState == PageConverter.PublishPlugin(3235))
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
    }
}
