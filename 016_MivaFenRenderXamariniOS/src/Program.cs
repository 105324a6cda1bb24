/*
 * Interprets PDF content-stream operators that the PdfContentParser base passes to HandleOperator,
 * and turns them into graphics-state changes, path geometry and calls to owner-supplied delegates
 * that draw paths, clips, text, images, shadings and forms. The base's graphicsState stack holds
 * PdfRenderingGraphicsState objects: q pushes a copy of the top and Q pops it into a reuse pool.
 * Path operators build up _CurrentRenderPath until a paint operator hands it to a delegate and
 * ClearPath resets it. W and W* only mark that path as a pending clip, which the next paint or n
 * applies. BDC, BMC and EMC keep a visibility stack, and most drawing is skipped while the current
 * sequence is hidden. Errors are thrown or added to the caller's list according to
 * _RenderingErrorHandling.
 */
#pragma warning disable CS1591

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

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class VectorCollection : PdfContentParser
    {
        /// <summary>
        /// Stamped as the first argument of every PdfRenderingError recorded here. Both
        /// constructors fill it from their saveGraphicsStates argument.
        /// </summary>
        private int _XObjectRefNumber;
        /// <summary>
        /// Pool of states popped by Q. CloneRenderingGraphics takes from it before allocating, so a
        /// popped object can come back as a later q's state.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> _SaveGraphicsStates;
        /// <summary>
        /// Error list supplied by the caller. Recoverable problems are appended to it rather than
        /// thrown, depending on _RenderingErrorHandling.
        /// </summary>
        private List<PdfRenderingError> _RenderingErrors;
        private bool _IsPreviousOptionalContentVisible;
        /// <summary>
        /// Passed to GraphicSoftMask.SaveMenu and GraphicShading.UncheckPane. Both constructors
        /// fill it from their xobjectRefNumber argument.
        /// </summary>
        private int _RenderingTarget;
        /// <summary>
        /// Optional-content properties from the caller. When null, IsContentVisible reports every
        /// group as visible.
        /// </summary>
        private PdfCosDictionary _OptionalContent;
        /// <summary>
        /// Layer target. When it is All, the BDC, BMC and EMC branches do nothing, and the
        /// visibility stack stays empty and active.
        /// </summary>
        private PdfLayerRenderTarget _OptionalContentRenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC while the target is not All. The top entry is the
        /// visibility of the innermost open sequence.
        /// </summary>
        private Stack<bool> _OptionalContentSequenceVisibility;
        /// <summary>
        /// Visibility of the innermost marked-content sequence. Paint, text-show, shading and
        /// XObject operators test it, but state-setting and clip-marking operators do not.
        /// </summary>
        private bool _IsOptionalContentSequenceActive;
        private string _PrivateGuidID;
        /// <summary>
        /// Scratch buffer of 64 doubles that the font's AddStream and PrintTreeNode calls write
        /// into. ShowGlyph reads indices 2, 3 and 4 straight after each such call, because the next
        /// call overwrites them.
        /// </summary>
        private double[] _PathData;
        /// <summary>
        /// Geometry gathered by m, l, c, v, y, re and h since the last paint or n.
        /// </summary>
        private ExtensibleGraphicPath _CurrentRenderPath;
        /// <summary>
        /// Pending clip set by W or W*. It refers to the same object as _CurrentRenderPath rather
        /// than a copy. It is consumed by the next paint or n, and dropped by Q and ClearPath.
        /// </summary>
        private ExtensibleGraphicPath _RenderPath;
        /// <summary>
        /// Fill rule recorded by W (Winding) or W* (EvenOdd). It is passed along whenever the
        /// pending clip is issued.
        /// </summary>
        private PdfFillMode _PathPaintOperator;
        /// <summary>
        /// Exposed as DeployResource. Only the second constructor seeds it, from gs.ClipDepth.
        /// </summary>
        private int _MarkDepth;
        /// <summary>
        /// Counter behind BT. Each text object gets the next value in its state's AttachServer. The
        /// second constructor seeds it from gs.AttachServer, so numbering continues from the given
        /// state.
        /// </summary>
        private int _MarkedContentId;
        protected PdfImageDecoderContext ImageDecoderContext;
        /// <summary>
        /// Both constructors default this to IgnorePageContentErrors. Every error branch reads it
        /// at the moment the error occurs.
        /// </summary>
        private PdfRenderingErrorHandling _RenderingErrorHandling;
        internal PdfFontSubstitution FontSubstitution;
        /// <summary>
        /// Delegates are invoked without null checks, so all of them must be assigned before
        /// parsing. S and s call FillGraphicPathCallback, f and f* call StrokeGraphicPathCallback,
        /// and b, b*, B and B* call FillTextCallback. Pending clips and text clips go to
        /// StrokeTextCallback.
        /// </summary>
        internal TextFileAttribute FillGraphicPathCallback;
        internal ViewType StrokeGraphicPathCallback;
        internal ResourceSettings FillTextCallback;
        internal PartitionStream StrokeTextCallback;
        internal ActionContext EndTextCallback;
        internal SolutionDictionary BeginMarkCallback;
        internal OptionsScope BeginMarkedContentCallback;
        internal ContextQueue EndMarkedContentCallback;
        internal ViewSite DrawImageCallback;
        internal PackageCollection DrawInlineImageCallback;
        internal PackageCollection DrawFormXObjectCallback;
        internal AssistantQueue DrawVectorImageCallback;
        internal BitmapTable DrawShadingCallback;
        internal TeltanexLoader ClipCallback;
        private Dictionary<string, PdfColorSpace> _ColorSpaceTable;
        /// <summary>
        /// Font cache keyed by "p-" plus the resource name. Each constructor creates a new one, so
        /// it only covers names resolved by this instance.
        /// </summary>
        private Dictionary<string, object> _GraphicsObjectMap;
        /// <summary>
        /// Font cache keyed by object number, supplied by the caller and written back to. It can
        /// therefore be shared by several instances that receive the same dictionary.
        /// </summary>
        private Dictionary<long, object> _FontMap;

        /// <summary>
        /// Starts from a fresh rendering state with an empty pool, no open marked content, and mark
        /// depth and counter at zero. The base is given a null first argument and the content
        /// bytes.
        /// </summary>
        internal VectorCollection(Dictionary<long, object> fonts, int saveGraphicsStates, List<PdfRenderingError> errors,
            byte[] initialContent, PdfLayerRenderTarget target, PdfCosDictionary ocProps, bool isOCVisible, int xobjectRefNumber)
            : base(null, initialContent)
        {
            _PrivateGuidID = Guid.NewGuid().ToString();
            // The state already on the base stack is popped and replaced. After this, every entry
            // is a PdfRenderingGraphicsState, which the as-casts throughout HandleOperator rely
            // on.
            PdfGraphicsState gs = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // Sized once here and reused for every glyph rather than allocated per call.
            _PathData = new double[64];
            _CurrentRenderPath = new ExtensibleGraphicPath();
            _ColorSpaceTable = new Dictionary<string, PdfColorSpace>();
            _GraphicsObjectMap = new Dictionary<string, object>();
            _FontMap = fonts;
            _MarkDepth = 0;
            _MarkedContentId = 0;
            _RenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            // The saveGraphicsStates argument becomes the error-stamp number, and xobjectRefNumber
            // becomes _RenderingTarget (assigned at the end).
            _XObjectRefNumber = saveGraphicsStates;
            _RenderingErrors = errors;
            _OptionalContentRenderTarget = target;
            _OptionalContent = ocProps;
            _OptionalContentSequenceVisibility = new Stack<bool>();
            // Content starts visible. Only a BDC that resolves to a hidden group makes it false.
            _IsOptionalContentSequenceActive = true;
            _IsPreviousOptionalContentVisible = isOCVisible;
            _SaveGraphicsStates = new Stack<PdfRenderingGraphicsState>();
            _RenderingTarget = xobjectRefNumber;
        }

        /// <summary>
        /// Continues from an existing rendering state. The base gets gs, the stack top is replaced
        /// with a separate state updated from gs, and mark depth and the marked-content counter are
        /// taken from gs.
        /// </summary>
        internal VectorCollection(PdfRenderingGraphicsState gs, Dictionary<long, object> fonts, int saveGraphicsStates, List<PdfRenderingError> errors,
            byte[] initialContent, PdfLayerRenderTarget target, PdfCosDictionary ocProps, bool isOCVisible, int xobjectRefNumber)
            : base(null, gs, initialContent)
        {
            // The pool must exist before CloneRenderingGraphics runs three lines below, since that
            // method reads its Count. In the first constructor the pool is created last because
            // nothing uses it earlier.
            _SaveGraphicsStates = new Stack<PdfRenderingGraphicsState>();
            _PrivateGuidID = Guid.NewGuid().ToString();
            PdfGraphicsState graphicsState = this.graphicsState.Pop();
            // With the pool still empty, this always allocates a new state and updates it from gs.
            // Later changes to the stack top therefore go to that new object, not to gs.
            this.graphicsState.Push(CloneRenderingGraphics(gs));
            _PathData = new double[64];
            _CurrentRenderPath = new ExtensibleGraphicPath();
            _ColorSpaceTable = new Dictionary<string, PdfColorSpace>();
            _GraphicsObjectMap = new Dictionary<string, object>();
            _FontMap = fonts;
            _MarkDepth = gs.ClipDepth;
            _MarkedContentId = gs.AttachServer;
            _RenderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            _XObjectRefNumber = saveGraphicsStates;
            _RenderingErrors = errors;
            _OptionalContentRenderTarget = target;
            _OptionalContent = ocProps;
            _OptionalContentSequenceVisibility = new Stack<bool>();
            _IsOptionalContentSequenceActive = true;
            _IsPreviousOptionalContentVisible = isOCVisible;
            _RenderingTarget = xobjectRefNumber;
        }

        /// <summary>
        /// Read/write access to _MarkDepth. No operator handled in this class changes it, so its
        /// value comes from the constructor or from callers.
        /// </summary>
        internal int DeployResource
        {
            get { return _MarkDepth; }
            set { _MarkDepth = value; }
        }

        /// <summary>
        /// Read/write access to the marked-content counter. After parsing, it holds the number
        /// given to the last BT.
        /// </summary>
        internal int FormatToolbox
        {
            get { return _MarkedContentId; }
            set { _MarkedContentId = value; }
        }

        /// <summary>
        /// Decoder context handed to both XObject image decoding and inline image decoding.
        /// </summary>
        internal PdfImageDecoderContext LoadPane
        {
            get { return ImageDecoderContext; }
            set { ImageDecoderContext = value; }
        }

        /// <summary>
        /// Set this before parsing starts. A change takes effect at the next error, because each
        /// error branch reads it then.
        /// </summary>
        internal PdfRenderingErrorHandling PrintPartition
        {
            get { return _RenderingErrorHandling; }
            set { _RenderingErrorHandling = value; }
        }
        
        /// <summary>
        /// Takes a pooled state if one exists, otherwise allocates one, then overwrites its
        /// contents from gs. A pooled object may still be referenced elsewhere, and any such holder
        /// sees it overwritten here.
        /// </summary>
        private PdfRenderingGraphicsState CloneRenderingGraphics(PdfRenderingGraphicsState gs)
        {
            PdfRenderingGraphicsState cloned;
            if (_SaveGraphicsStates.Count == 0)
            {
                cloned = new PdfRenderingGraphicsState();
            }
            else
            {
                cloned = _SaveGraphicsStates.Pop();
            }
            cloned.UpdateFromGraphicsState(gs);
            return cloned;
        }

        /// <summary>
        /// Runs after every paint operator and after n, so neither geometry nor a pending clip
        /// carries into the next path. TestTreeNode is applied to _CurrentRenderPath, which a
        /// just-issued clip also pointed to.
        /// </summary>
        private void ClearPath()
        {
            _RenderPath = null;
            _CurrentRenderPath.TestTreeNode();
        }

        /// <summary>
        /// Main dispatcher, called once per operator. Optional-content operators are checked in a
        /// first if-chain. A second, separate chain covers graphics state, paths, XObjects, images
        /// and text. Numeric operands are read from index 1 onward, and objectOperands[0] holds the
        /// name, array or string operand.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // doubleOperands[0] appears only in this message. Everywhere else operands start
                // at index 1.
                string s = String.Format(Strings.InvalidPageContentOpCannotContinue, op, doubleOperands[0], objectOperands.Count);
                // With either Throw mode the operator is not recorded, only thrown.
                if (_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowException ||
                    _RenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(s);
                }
                else
                {
                    PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.InvalidPageContentOperator, s);
                    _RenderingErrors.Add(e);
                    // The default IgnorePageContentErrors, like IgnoreAllErrors, records the error
                    // and then still throws. Only the AndContinue modes, or values not listed,
                    // return normally after recording.
                    if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                        _RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(e.Message);
                    }
                }
            }
            else
            {
                #region Optional Content instructions
                
                // BDC resolves visibility only when there are at least two operands, the first is
                // a name equal to PdfCustomNames.BDC, and the second names a properties resource.
                // Any other BDC counts as visible.
                if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
                {
                    if (_OptionalContentRenderTarget != PdfLayerRenderTarget.All)
                    {
                        bool visible = true;
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;
                            if (tag != null && tag.Value == PdfCustomNames.BDC)
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    PdfCosDictionary ocProps = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                    if (ocProps != null)
                                    {
                                        visible = IsContentVisible(ocProps, _OptionalContentRenderTarget);
                                    }
                                }
                            }
                        }
                        // A visible group inside a hidden one stays hidden. For example, if the
                        // outer BDC pushed false and the inner group is on, false && true pushes
                        // false.
                        visible = visible && _IsOptionalContentSequenceActive;
                        _OptionalContentSequenceVisibility.Push(visible);
                        _IsOptionalContentSequenceActive = visible;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    if (_OptionalContentRenderTarget != PdfLayerRenderTarget.All)
                    {
                        // BMC carries no group of its own. It repeats the enclosing visibility so
                        // that its EMC pops a matching entry, and leaves
                        // _IsOptionalContentSequenceActive as it is.
                        bool visible = _OptionalContentSequenceVisibility.Count > 0 ? _OptionalContentSequenceVisibility.Peek() : true;
                        _OptionalContentSequenceVisibility.Push(visible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    if (_OptionalContentRenderTarget != PdfLayerRenderTarget.All)
                    {
                        if (_OptionalContentSequenceVisibility.Count > 0)
                        {
                            bool optionalContentVisibility = _OptionalContentSequenceVisibility.Pop();
                        }
                        // Visibility falls back to the enclosing sequence, or to true when none is
                        // open. An EMC with nothing open therefore just makes content visible.
                        _IsOptionalContentSequenceActive = _OptionalContentSequenceVisibility.Count > 0 ? _OptionalContentSequenceVisibility.Peek() : true;
                    }
                }
                #endregion

                #region Graphics state instructions
                if (op == PdfContentStreamOperatorType.SaveState ||
                    op == PdfContentStreamOperatorType.DoubleSaveState)
                {
                    // q copies the current top into a new top, so changes after q are undone by Q.
                    // The delegate is then told about the new top.
                    PdfGraphicsState gs = graphicsState.Peek();
                    graphicsState.Push(CloneRenderingGraphics(gs as PdfRenderingGraphicsState));
                    EndTextCallback((graphicsState.Peek() as PdfRenderingGraphicsState));
                }
                else if (op == PdfContentStreamOperatorType.RestoreState)
                {
                    // Q discards any pending clip, even one not yet applied by a paint or n.
                    _RenderPath = null;
                    // The bottom state is never popped. A Q with only one state left is treated as
                    // unbalanced.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState gs = graphicsState.Peek();
                        PdfGraphicsState gsToDispose = graphicsState.Pop();
                        // The popped state goes back to the pool for reuse by a later q.
                        _SaveGraphicsStates.Push(gs as PdfRenderingGraphicsState);
                        gs = graphicsState.Peek();
                        // BeginMarkCallback receives the state that is now current after the
                        // restore.
                        BeginMarkCallback(gs as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // An unbalanced Q follows the same handling as an invalid operator. The
                        // default mode records it and then throws.
                        if (_RenderingErrorHandling == PdfRenderingErrorHandling.ThrowException ||
                            _RenderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(Strings.ErrorTooManySaveGraphicsStateIntructions);
                        }
                        else
                        {
                            PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, Strings.ErrorTooManySaveGraphicsStateIntructions);
                            _RenderingErrors.Add(e);
                            if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                _RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(e.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetExtendedGraphicsState)
                {
                    PdfCosName gsName = objectOperands[0] as PdfCosName;
                    // Resource dictionary keys are copied onto the current top state by
                    // SetGraphicsState.
                    SetGraphicsState(gsName, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.StrokingColorSpace)
                {
                    PdfCosName rendering = objectOperands[0] as PdfCosName;
                    // FormatPage is called with a resource name here and with device-space names
                    // for RG, K and G below. cs and sc use DetachConfig in the same way for
                    // filling.
                    FormatPage(rendering);
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingColorSpace)
                {
                    PdfCosName rendering = objectOperands[0] as PdfCosName;
                    DetachConfig(rendering);
                }
                else if (op == PdfContentStreamOperatorType.StrokingColor)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // The component count comes from the current stroking colour space. For
                    // example, DeviceRGB copies doubleOperands[1..3], and DeviceCMYK copies
                    // [1..4].
                    double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.StrokingColorN)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // With no stroking colour space set, SCN is ignored.
                    if (gs.StrokeColorSpace != null)
                    {
                        if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // For a pattern, the name is kept as StrokeColorSpaceID even when the
                            // pattern resource cannot be found.
                            gs.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary stage = (context as PdfContentStreamContainer).GetPatternResource((objectOperands[0] as PdfCosName));
                            if (stage != null)
                            {
                                // PatternType defaults to 0 when absent, which matches neither
                                // branch, so nothing further happens.
                                int patternType = (int)stage.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    // When PaintType is 2, exactly four numbers from index 1
                                    // become the stroke colour, so the operand array must hold at
                                    // least five entries. Any other PaintType (the default is 1)
                                    // leaves the colour unchanged.
                                    if ((int)stage.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] colorComponents = new double[4];
                                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                                        gs.StrokeColor = colorComponents;
                                    }
                                    // The pattern dictionary and state go to DrawShadingCallback,
                                    // with true marking the stroking side.
                                    DrawShadingCallback(stage, (gs as PdfRenderingGraphicsState), true);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gs, stage);
                                }
                            }
                        }
                        else
                        {
                            double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                            gs.StrokeColor = colorComponents;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingColor)
                {
                    // sc mirrors SC for the fill colour. The count again follows the fill colour
                    // space.
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingColorN)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    if (gs.FillColorSpace != null)
                    {
                        if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gs.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary stage = (context as PdfContentStreamContainer).GetPatternResource((objectOperands[0] as PdfCosName));
                            if (stage != null)
                            {
                                int patternType = (int)stage.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (patternType == 1)
                                {
                                    if ((int)stage.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] colorComponents = new double[4];
                                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                                        gs.FillColor = colorComponents;
                                    }
                                    // Same pattern handling as SCN, but for filling, so the flag
                                    // passed is false.
                                    DrawShadingCallback(stage, (gs as PdfRenderingGraphicsState), false);
                                }
                                else if (patternType == 2)
                                {
                                    (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (gs as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(gs, stage);
                                }
                            }
                        }
                        else
                        {
                            double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                            gs.FillColor = colorComponents;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.StrokingRGB)
                {
                    // The colour space is switched first, so that the component count below is
                    // that of DeviceRGB.
                    FormatPage(PdfNames.DeviceRGB);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingRGB)
                {
                    DetachConfig(PdfNames.DeviceRGB);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.StrokingCMYK)
                {
                    FormatPage(PdfNames.DeviceCMYK);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingCMYK)
                {
                    DetachConfig(PdfNames.DeviceCMYK);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.StrokingGray)
                {
                    FormatPage(PdfNames.DeviceGray);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.StrokeColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.NonStrokingGray)
                {
                    DetachConfig(PdfNames.DeviceGray);
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                    gs.FillColor = colorComponents;
                }
                else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    // Operands 1 to 6 form the matrix. It is combined into the top state's CTM in
                    // place, so only this state and later copies of it see the change.
                    PdfMatrix ctm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                        doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.CTM.Multiply(ctm, false);
                }
                else if (op == PdfContentStreamOperatorType.Moveto)
                {
                    _CurrentRenderPath.DeletePackage(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.Lineto)
                {
                    _CurrentRenderPath.UncheckDirectory(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.Rectangle)
                {
                    // re expands into m, three l segments and h, followed by InsertPartition at
                    // the origin. For example, x=10, y=20, w=100, h=50 visits (10,20), (110,20),
                    // (110,70) and (10,70) before closing.
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];
                    
                    _CurrentRenderPath.DeletePackage(x, y);
                    _CurrentRenderPath.UncheckDirectory(x + width, y);
                    _CurrentRenderPath.UncheckDirectory(x + width, y + height);
                    _CurrentRenderPath.UncheckDirectory(x, y + height);
                    _CurrentRenderPath.BatchBuildTreeNode();
                    _CurrentRenderPath.InsertPartition(x, y);
                }
                else if (op == PdfContentStreamOperatorType.Curveto)
                {
                    // c takes six operands. v and y below take four each.
                    _CurrentRenderPath.SplitToolbar(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                        doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.CurvetoInitialControlPoint)
                {
                    _CurrentRenderPath.GenerateActivity(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                        doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CurvetoFinalControlPoint)
                {
                    _CurrentRenderPath.RemoveDevice(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                        doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.ClosePath)
                {
                    _CurrentRenderPath.BatchBuildTreeNode();
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // n paints nothing, but still issues a pending clip. This happens even when
                    // content is hidden, because n is not gated by visibility.
                    if (_RenderPath != null)
                    {
                        StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                        _RenderPath = null;
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoin)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // The operand is truncated to int before the enum cast, so 1.9 becomes 1. Tr
                    // below is handled the same way.
                    gs.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineCap)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.DashPhase = doubleOperands[1];
                    // The dash phase is operand 1, and the dash array comes from the array object
                    // converted by LineTable.AddConnection.
                    gs.DashPattern = LineTable.AddConnection(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.Stroke)
                {
                    // The clip is issued after painting, matching the PDF rule that W takes effect
                    // only once the path has been painted. When hidden, neither the paint nor the
                    // clip is issued, and ClearPath below still discards both.
                    if (_IsOptionalContentSequenceActive)
                    {
                        FillGraphicPathCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseAndStroke)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        // s closes the subpath before stroking. b and b* below do the same before
                        // fill-and-stroke.
                        _CurrentRenderPath.BatchBuildTreeNode();
                        FillGraphicPathCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.Fill ||
                    op == PdfContentStreamOperatorType.FillOld)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        // f and the older F form are both filled with the nonzero winding rule.
                        StrokeGraphicPathCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillEvenOdd)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        StrokeGraphicPathCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillStroke)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        _CurrentRenderPath.BatchBuildTreeNode();
                        // Close, fill and stroke go through a single delegate call, with the fill
                        // rule as an argument.
                        FillTextCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillStrokeEvenOdd)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        _CurrentRenderPath.BatchBuildTreeNode();
                        FillTextCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillStroke)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        FillTextCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillStrokeEvenOdd)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        FillTextCallback(_CurrentRenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
                        if (_RenderPath != null)
                        {
                            StrokeTextCallback(_RenderPath, (graphicsState.Peek() as PdfRenderingGraphicsState), _PathPaintOperator, false);
                            _RenderPath = null;
                        }
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.ClipPath)
                {
                    // A path with exactly two points whose first stored operator byte is 0 is not
                    // marked as a clip. The method returns, so the next paint or n finds no
                    // pending clip.
                    if (_CurrentRenderPath.PointsCount == 2)
                    {
                        if (_CurrentRenderPath.Operators[_CurrentRenderPath.OperatorsStart] == (byte)0)
                        {
                            return;
                        }
                    }
                    // This is the same object, not a copy. The delegate that issues the clip must
                    // use it before ClearPath resets the shared path.
                    _RenderPath = _CurrentRenderPath;
                    _PathPaintOperator = PdfFillMode.Winding;
                }
                else if (op == PdfContentStreamOperatorType.ClipPathEvenOdd)
                {
                    if (_CurrentRenderPath.PointsCount == 2)
                    {
                        if (_CurrentRenderPath.Operators[_CurrentRenderPath.OperatorsStart] == (byte)0)
                        {
                            return;
                        }
                    }
                    _RenderPath = _CurrentRenderPath;
                    _PathPaintOperator = PdfFillMode.EvenOdd;
                }
                else if (op == PdfContentStreamOperatorType.PaintShading)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        PdfCosName shadingResourceName = objectOperands[0] as PdfCosName;
                        // The shading is resolved by resource name. If the lookup fails, a null
                        // shading is still passed to the delegate.
                        GraphicShading shading = GetShading((graphicsState.Peek() as PdfRenderingGraphicsState), shadingResourceName);
                        BeginMarkedContentCallback(shading, (graphicsState.Peek() as PdfRenderingGraphicsState));
                    }
                }
                else if (op == PdfContentStreamOperatorType.PaintXObject)
                {
                    // Hidden XObjects are skipped before their resource is even looked up, so
                    // missing resources go unreported while hidden.
                    if (!_IsOptionalContentSequenceActive)
                    {
                        return;
                    }
                    PdfCosName resourceName = objectOperands[0] as PdfCosName;
                    PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);
                    if (xobject != null)
                    {
                        PdfCosStream xobjectStream = xobject as PdfCosStream;
                        if (xobjectStream == null)
                        {
                            // Here IgnorePageContentErrors only records the error and does not
                            // throw, unlike the invalid-operator path. Only IgnoreAllErrors throws
                            // after recording, and unlisted modes return silently.
                            switch (_RenderingErrorHandling)
                            {
                                default:
                                    return;
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(Strings.ErrorStreamObjectExpected + resourceName.Value +
                                        Strings.ErrorCannotRenderXobject);
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.InvalidObjectType,
                                        Strings.ErrorStreamObjectExpected + resourceName.Value + Strings.ErrorCannotRenderXobject);
                                    _RenderingErrors.Add(e);
                                    if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(e.Message);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // An empty or absent stream body is recorded, but execution then
                            // continues to the Subtype check with the same stream.
                            if (xobjectStream.InternalStream == null ||
                                xobjectStream.InternalStream.Length == 0)
                            {
                                switch(_RenderingErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(Strings.AInvalidXObjectDataFormat + resourceName.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.MissingImageData,
                                            Strings.AInvalidXObjectDataFormat + resourceName.Value);
                                        _RenderingErrors.Add(e);
                                        if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(e.Message);
                                        }
                                        break;
                                }
                            }

                            // A stream without a Subtype name is skipped silently, with nothing
                            // recorded.
                            PdfCosName xobjectType = xobjectStream[PdfNames.Subtype] as PdfCosName;
                            if (xobjectType == null)
                            {
                                return;
                            }
                            else
                            {
                                if (xobjectType.Value == PdfNames.Image)
                                {
                                    // Decoded images are wrapped in a surface. Image masks go to
                                    // DrawFormXObjectCallback with the surface flag true, and all
                                    // other images go to DrawInlineImageCallback with false.
                                    PdfVisualImage image = PdfImageDecoder.Decode(xobjectStream, true, true, false, ImageDecoderContext);
                                    if (image != null && image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            DrawFormXObjectCallback(new GraphicImage(new ImageRenderingSurface(image, true)),
                                                (graphicsState.Peek() as PdfRenderingGraphicsState));
                                        }
                                        else
                                        {
                                            DrawInlineImageCallback(new GraphicImage(new ImageRenderingSurface(image, false)),
                                                (graphicsState.Peek() as PdfRenderingGraphicsState));
                                        }
                                    }
                                    else
                                    {
                                        // A decode result that is null, or has no ImageStream,
                                        // uses the same error table as a missing object.
                                        switch (_RenderingErrorHandling)
                                        {
                                            default:
                                                return;
                                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                                throw new PdfInvalidDataException(Strings.ACouldNotBeDecodedAsXObject + resourceName.Value +
                                                    Strings.ErrorCannotRenderXobject);
                                            case PdfRenderingErrorHandling.ThrowException:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                                PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.MissingImageData,
                                                    Strings.ACouldNotBeDecodedAsXObject + resourceName.Value + Strings.ErrorCannotRenderXobject);
                                                _RenderingErrors.Add(e);
                                                if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(e.Message);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else if (xobjectType.Value == PdfNames.Form)
                                {
                                    // Set parent of the form in case its resources are being used
                                    xobjectStream[PdfNames.Parent] =
                                        (context as PdfContentStreamContainer).ContentStreamContainer;
                                    // The Parent entry is cleared again right after the delegate
                                    // returns, so the stream dictionary does not keep pointing at
                                    // this container.
                                    DrawVectorImageCallback(xobjectStream, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
                                    xobjectStream[PdfNames.Parent] = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The named XObject resource could not be found.
                        switch (_RenderingErrorHandling)
                        {
                            default:
                                return;
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(Strings.ErrorMissingObject + resourceName.Value +
                                    Strings.ErrorCannotRenderXobject);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.MissingObject,
                                    Strings.ErrorMissingObject + resourceName.Value + Strings.ErrorCannotRenderXobject);
                                _RenderingErrors.Add(e);
                                if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(e.Message);
                                }
                                break;
                        }
                    }
                }
                #endregion

                #region Text instructions

                else if (op == PdfContentStreamOperatorType.InlineImage)
                {
                    // The inline image is decoded before the visibility test. Hidden inline images
                    // still pay for decoding, and only drawing is skipped.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null,
                        true, ImageDecoderContext);
                    if (!_IsOptionalContentSequenceActive)
                    {
                        return;
                    }
                    if (image != null && image.ImageStream != null)
                    {
                        if (image.IsImageMask)
                        {
                            DrawFormXObjectCallback(new GraphicImage(new ImageRenderingSurface(image, true)),
                                (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                        else
                        {
                            DrawInlineImageCallback(new GraphicImage(new ImageRenderingSurface(image, false)),
                                (graphicsState.Peek() as PdfRenderingGraphicsState));
                        }
                    }
                    else
                    {
                        switch (_RenderingErrorHandling)
                        {
                            default:
                                return;
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(Strings.ErrorCouldNotDecodeInlineImage);
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.MissingImageData,
                                    Strings.ErrorCouldNotDecodeInlineImage);
                                _RenderingErrors.Add(e);
                                if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(e.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    // Each BT takes the next marked-content number. It also resets the text
                    // matrices to identity.
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    _MarkedContentId++;
                    gs.AttachServer = _MarkedContentId;
                    gs.Tm = new PdfMatrix();
                    // After this assignment Tm and Tlm are the same object, while SaveReference is
                    // a separate identity matrix. SaveReference is the one that glyph advances
                    // move.
                    gs.Tlm = gs.Tm;
                    gs.SaveReference = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.EndText)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    if (gs.RegisterResource != null)
                    {
                        // A text clip path collected on the state is issued once at ET, with the
                        // final argument true and winding rule, and then cleared.
                        StrokeTextCallback(gs.RegisterResource, gs, PdfFillMode.Winding, true);
                        gs.RegisterResource = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetTextLineMatrix)
                {
                    PdfMatrix tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                                    doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    gs.Tm = tm;
                    gs.Tlm = tm;
                    // Tm and Tlm share this matrix, while SaveReference gets its own copy because
                    // ShowGlyph and AdvanceText translate it in place.
                    gs.SaveReference = new PdfMatrix(tm);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizScaling)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    // Tz is given as a percentage. For example, Tz 50 stores 0.5, which scales
                    // horizontal advances and glyph widths by half.
                    gs.HorizontalScaling = doubleOperands[1] / 100D;
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Tlm is translated in place. Tm and SaveReference then get fresh copies,
                    // which also ends any sharing between Tm and Tlm left by BT or Tm.
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.SaveReference = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // TD stores the negated ty as leading. For example, TD 0 -14 sets leading to
                    // 14, so a later T* moves down by 14.
                    gs.TextLeading = -doubleOperands[2];
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.SaveReference = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.MoveCursorToStartNextLine)
                {
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // T* moves the line matrix down by the current leading.
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.SaveReference = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.SetFontAndSize)
                {
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // LoadFont also sets gs.FontDictionary. If it returns null, later text
                    // operators show nothing, because ShowText returns at once.
                    gs.DeployServer = LoadFont(gs, fontName);
                    gs.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.ShowTextString ||
                         op == PdfContentStreamOperatorType.ShowText)
                {
                    // Tj and TJ share one path. ShowText tells the string and array forms apart by
                    // the operand type.
                    if (_IsOptionalContentSequenceActive)
                    {
                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowText)
                {
                    // When hidden, the ' operator also skips the line advance, so the text
                    // position is not moved either.
                    if (_IsOptionalContentSequenceActive)
                    {
                        PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                        gs.Tlm.Translate(0, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);
                        gs.SaveReference = new PdfMatrix(gs.Tlm);
                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetWordAndCharSpacingMoveToNextLineShowText)
                {
                    if (_IsOptionalContentSequenceActive)
                    {
                        PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                        // For the " operator, word spacing is operand 1 and character spacing is
                        // operand 2. While hidden, neither is stored.
                        gs.WordSpacing = doubleOperands[1];
                        gs.CharacterSpacing = doubleOperands[2];
                        gs.Tlm.Translate(0, -gs.TextLeading);
                        gs.Tm = new PdfMatrix(gs.Tlm);
                        gs.SaveReference = new PdfMatrix(gs.Tlm);
                        ShowText(objectOperands[0]);
                    }
                }

                #endregion
                else
                {
                    // Operators that are defined but not handled above are ignored here, including
                    // BDC, BMC and EMC, which the first chain has already handled. Only undefined
                    // values reach the error switch.
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        string s = Strings.ErrorUnRecognizedPageTokenInContentStream;
                        switch (_RenderingErrorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(s);
                            default:
                                return;
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.InvalidPageContentToken, s);
                                _RenderingErrors.Add(e);
                                // IgnorePageContentErrors and IgnoreAllErrors record the error and
                                // then throw. The AndContinue modes only record, and unlisted
                                // modes return without recording.
                                if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                    _RenderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new PdfInvalidPageContentException(s);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is finished at the end of the content. A pending path or clip is left as it is.
        /// </summary>
        public override void HandleEndParsing()
        {
        }
        
        /// <summary>
        /// Copies keys from the named ExtGState resource onto gs. Each absent key keeps the state's
        /// current value, and an unknown name changes nothing.
        /// </summary>
        private void SetGraphicsState(PdfCosName gsName, PdfGraphicsState gs)
        {
            PdfCosDictionary gsDict = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsName);
            if (gsDict != null)
            {
                gs.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
                gs.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap);
                gs.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin);
                gs.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
                gs.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                gs.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
                // A soft-mask dictionary builds a new mask through GraphicSoftMask.SaveMenu. A
                // name equal to None clears it, and any other value leaves the mask unchanged.
                PdfCosDictionary softMask = gsDict[PdfNames.SMask] as PdfCosDictionary;
                if (softMask != null)
                {
                    (gs as PdfRenderingGraphicsState).SortLine =
                        GraphicSoftMask.SaveMenu(softMask, _RenderingTarget);
                }
                else
                {
                    PdfCosName _SMaskName = gsDict[PdfNames.SMask] as PdfCosName;
                    if (_SMaskName != null)
                    {
                        if (_SMaskName.Value == PdfNames.None)
                        {
                            (gs as PdfRenderingGraphicsState).SortLine = null;
                        }
                    }
                }
                // The delegate sees the line, alpha and mask values before the blend mode is
                // parsed.
                EndMarkedContentCallback(gs as PdfRenderingGraphicsState);
                try
                {
                    string blendMode = gsDict.GetKeyValueAsString(PdfNames.BM, PdfNames.Normal);
                    if (blendMode == PdfCustomNames.CompatibleMode)
                    {
                        blendMode = PdfNames.Normal;
                    }
                    // Substring(1) drops the first character of the name string before a
                    // case-insensitive parse. Any exception, such as an unknown blend name, leaves
                    // BlendMode unchanged and skips DrawImageCallback.
                    gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                    DrawImageCallback(gs as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// Looks up a shading resource by name and hands the dictionary, possibly null, to the
        /// overload below.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState gs, PdfCosName shadingResourceName)
        {
            PdfCosDictionary shdg = (context as PdfContentStreamContainer).GetShadingResource(shadingResourceName);
            return GetShading(gs, shdg);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary, detected by a PatternType
        /// key. In the pattern case, the shading is taken from the pattern's Shading entry.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState gs, PdfCosDictionary shdg)
        {
            GraphicShading shading = null;
            PdfMatrix shadingMatrix = null;
            if (shdg != null)
            {
                if (shdg[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = shdg[PdfNames.Matrix] as PdfCosArray;
                    if (matrix != null)
                    {
                        // The pattern Matrix must convert to at least six values. They are read in
                        // order as a, b, c, d, e, f.
                        double[] values = LineTable.AddConnection(matrix);
                        shadingMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }
                    shdg = shdg[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shdg != null)
                {
                    shading = GraphicShading.UncheckPane(shdg, _RenderingTarget);
                }
            }
            if (shading != null)
            {
                if (shadingMatrix != null)
                {
                    // With a pattern matrix, Matrix and CTM refer to the same object, and the
                    // current CTM is not used.
                    shading.Matrix = shadingMatrix;
                    shading.CTM = shadingMatrix;
                }
                else
                {
                    // Without a pattern matrix, the shading gets an identity Matrix and a copy of
                    // the current CTM. For example, under a CTM that scales by 2, CTM is a
                    // separate scale-2 matrix.
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(gs.CTM);
                }
            }
            return shading;
        }

        /// <summary>
        /// Resolves a font resource name to a font object, checking the name cache, then the
        /// object-number cache, and only then building a new font. A missing resource produces a
        /// substitute font.
        /// </summary>
        private NetworkFactory LoadFont(PdfGraphicsState gs, PdfCosName fontName)
        {
            NetworkFactory font = null;
            string gfKey = "p-" + fontName.Value;
            long objFontKeyNumber = 0;
            PdfCosDictionary fdict = (context as PdfContentStreamContainer).GetFontResource(fontName);
            if (fdict == null)
            {
                string s = Strings.AFontNameReferenceCouldNotBeResolved + fontName.Value + Strings.UsingAdefaultFontInstead;
                // In this table IgnorePageContentErrors records without throwing. IgnoreAllErrors
                // throws, and unlisted modes fall through to the substitute without recording.
                switch (_RenderingErrorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(s);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError e = new PdfRenderingError(_XObjectRefNumber, PdfRenderingErrorType.MissingObject, s);
                        _RenderingErrors.Add(e);
                        if (_RenderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(s);
                        }
                        break;
                }
                // The substitute dictionary has object number 0, so the font built from it is
                // cached by name only.
                fdict = new PdfCosDictionaryContainer();
                fdict[PdfNames.Type] = PdfNames.Font;
                fdict[PdfNames.Subtype] = PdfNames.Type1;
                fdict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fdict[PdfNames.BaseFont] = new PdfCosName("Arial");
            }
            else
            {
                PdfCosDictionaryContainer fcontainer = fdict as PdfCosDictionaryContainer;
                if (fcontainer != null)
                {
                    objFontKeyNumber = fcontainer.OriginalObjectNumber;
                }
            }
            // The dictionary is stored even on a cache hit, so ShowGlyph's BaseFont test always
            // refers to the current resource.
            gs.FontDictionary = fdict;
            if (_GraphicsObjectMap.ContainsKey(gfKey))
            {
                font = (NetworkFactory)_GraphicsObjectMap[gfKey];
            }
            else if (objFontKeyNumber != 0 && _FontMap.ContainsKey(objFontKeyNumber))
            {
                // A name seen for the first time can reuse a font built under another name, or by
                // another instance, for the same object number. That name is not added to the name
                // cache here.
                font = (NetworkFactory)_FontMap[objFontKeyNumber];
            }
            else
            {
                PdfCosName fontType = fdict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fdict[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fdict[PdfNames.CharProcs];
                if (fontType != null)
                {
                    // Type0 uses AddConnection and Type3 uses ExitOptions. Type1, MMType1,
                    // TrueType and any other subtype use ToggleControl.
                    if (fontType.Value == PdfNames.Type0)
                    {
                        font = BitmapInvoker.AddConnection(fdict, FontSubstitution);
                    }
                    else if (fontType.Value == PdfNames.Type1)
                    {
                        font = BitmapInvoker.ToggleControl(fdict, FontSubstitution);
                    }
                    else if (fontType.Value == PdfNames.MMType1)
                    {
                        font = BitmapInvoker.ToggleControl(fdict, FontSubstitution);
                    }
                    else if (fontType.Value == PdfNames.TrueType)
                    {
                        font = BitmapInvoker.ToggleControl(fdict, FontSubstitution);
                    }
                    else if (fontType.Value == PdfNames.Type3)
                    {
                        font = BitmapInvoker.ExitOptions(fdict);
                    }
                    else
                    {
                        font = BitmapInvoker.ToggleControl(fdict, FontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    font = BitmapInvoker.ExitOptions(fdict);
                }
                else if (descendantFonts != null)
                {
                    font = BitmapInvoker.AddConnection(fdict, FontSubstitution);
                }
                else
                {
                    font = BitmapInvoker.ToggleControl(fdict, FontSubstitution);
                }
                // A null result is not cached, so the same name is built again on its next use.
                if (font != null)
                {
                    _GraphicsObjectMap[gfKey] = font;
                    if (objFontKeyNumber != 0)
                    {
                        _FontMap[objFontKeyNumber] = font;
                    }
                }
            }
            return font;
        }
        
        /// <summary>
        /// Shows a string or a TJ array. The glyphs placed are collected into a new JoinFunction
        /// list, which is passed to ClipCallback once at the end.
        /// </summary>
        private void ShowText(PdfCosObject textString)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (gs.DeployServer == null)
            {
                return;
            }
            gs.JoinFunction = new List<GlyphDisplayContext>();
            if (textString.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = textString as PdfCosArray;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, (array[i] as PdfCosString));
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are in thousandths of the font size and move backwards. For
                        // example, 250 at size 12 gives -3, which AdvanceText then scales by
                        // HorizontalScaling for horizontal fonts.
                        AdvanceText(gs, -((array[i] as PdfCosNumber).Value * gs.FontSize * 0.001));
                    }
                }
            }
            else if (textString.Type == PdfCosObjectType.String)
            {
                PdfCosString cosString = textString as PdfCosString;
                ShowString(gs, cosString);
            }
            // ClipCallback is still called for an empty array or a non-string operand, with an
            // empty JoinFunction list.
            ClipCallback(gs);
            _CurrentRenderPath.NavigateView();
        }

        /// <summary>
        /// Walks the string one character code at a time. LoadOutline reports each code and its
        /// byte length, and codes with a negative glyph index advance nothing.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState gs, PdfCosString arrayItem)
        {
            byte[] keyBytes = arrayItem.BinaryValue;
            int byteIndex = 0, charCode = 0, codeByteLength = 0, glyphIndex = -1;
            while (byteIndex < keyBytes.Length)
            {
                charCode = gs.DeployServer.LoadOutline.UncheckPane(keyBytes, byteIndex, out codeByteLength);
                glyphIndex = gs.DeployServer.LoadOutline.ConnectCondition(charCode);
                if (glyphIndex >= 0)
                {
                    ShowGlyph(gs, glyphIndex);
                }
                // Word spacing applies only to a one-byte code 32. A two-byte code with the same
                // value gets none. The spacing is added after the glyph's own advance.
                if (charCode == 32 && codeByteLength == 1)
                {
                    AdvanceText(gs, gs.WordSpacing);
                }
                byteIndex = byteIndex + codeByteLength;
            }
        }

        /// <summary>
        /// Horizontal fonts (RegisterTreeNode true) move along x, scaled by HorizontalScaling.
        /// Vertical fonts move along y, unscaled.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState gs, double advanceValue)
        {
            if (gs.DeployServer.RegisterTreeNode)
            {
                gs.SaveReference.Translate(advanceValue * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.SaveReference.Translate(0, advanceValue);
            }
        }

        private void ShowGlyph(PdfRenderingGraphicsState gs, int currentCharCode)
        {
            // Font matrix with the size scaled by horizontal scaling and shifted by text rise. For
            // example, size 10 with Tz 100 gives [10 0 0 10 0 rise].
            PdfMatrix fm = new PdfMatrix((gs.FontSize * gs.HorizontalScaling), 0, 0, (gs.FontSize), 0, gs.TextRise);
            int glyphID = gs.DeployServer.CloseNetwork(currentCharCode);

            PdfMatrix oldTm = null;
            GlyphDefinition vectorGlyph;
            if (!gs.DeployServer.RegisterTreeNode)
            {
                // For vertical fonts the matrix is saved, and the glyph origin from _PathData[3]
                // and [4], in thousandths, is subtracted. For example, cx=500 at size 12 shifts x
                // by -6.
                oldTm = new PdfMatrix(gs.SaveReference);
                gs.DeployServer.AddStream(currentCharCode, _PathData);
                double cx = _PathData[3];
                double cy = _PathData[4];
                double ox = cx * 0.001;
                double oy = cy * 0.001;
                double dx = ox * gs.FontSize;
                double dy = oy * gs.FontSize;
                gs.SaveReference.Translate(-dx, -dy);
            }

            PdfMatrix combinedTrm = new PdfMatrix(gs.SaveReference);
            combinedTrm.Multiply(fm);
            // The first glyph of a show records the glyph's scale and rotation with the
            // translation zeroed.
            if (gs.JoinFunction.Count == 0)
            {
                gs.DisableSelection = new PdfMatrix(combinedTrm);
                gs.DisableSelection.TX = 0;
                gs.DisableSelection.TY = 0;
            }

            GlyphDisplayContext rti = new GlyphDisplayContext();
            rti.GlyphIndex = glyphID;
            rti.X = combinedTrm.TX;
            rti.Y = combinedTrm.TY;

            // Each glyph's id and device-independent position are stored in order. The vector
            // outline is attached below only when one is built.
            gs.JoinFunction.Add(rti);

            gs.DeployServer.PrintTreeNode(currentCharCode, _PathData);
            // PrintTreeNode overwrites _PathData, so index 2 here holds the glyph width.
            double fontWidth = _PathData[2];
            
            if (gs.DeployServer.ResolveAction.SortProcess.RemoveComponent != NetworkSite.childWrapper)
            {
                // No outline is built for a code-32 glyph 0 whose glyph name is the space name.
                // Fonts whose SortProcess.RemoveComponent equals NetworkSite.childWrapper get no
                // outlines either.
                if (!(currentCharCode == 32 && glyphID == 0 &&
                    gs.DeployServer.LoadOutline.BatchBuildTreeNode == Strings.GlyphNameForSpaceChar))
                {
                    // The width handed to the outline builder is forced to 0 for the ArialMT base
                    // font. The advance below reads _PathData directly and is not affected.
                    if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PdfCustomNames.ArialMT)
                    {
                        fontWidth = 0;
                    }
                    _CurrentRenderPath.NavigateView();
                    vectorGlyph = gs.DeployServer.ResolveAction.SortProcess.ChangePane(glyphID, gs.DeployServer, fontWidth, _CurrentRenderPath);
                    rti.VectorGlyph = vectorGlyph;
                }
            }

            if (gs.DeployServer.RegisterTreeNode)
            {
                // Horizontal advance is (width/1000 × size + Tc) × Th. For example, width 600,
                // size 10, Tc 0.5 and Th 1 give 6.5.
                double offset = (_PathData[2] * 0.001 * gs.FontSize
                    + gs.CharacterSpacing) * gs.HorizontalScaling;
                gs.SaveReference.Translate(offset, 0);
            }
            else
            {
                // Vertical fonts refill _PathData, since PrintTreeNode overwrote it. The
                // pre-origin matrix is restored, then moved along y by width/1000 × size + Tc,
                // with no Th.
                gs.DeployServer.AddStream(currentCharCode, _PathData);
                double offset = _PathData[2] * 0.001 * gs.FontSize
                    + gs.CharacterSpacing;
                gs.SaveReference = oldTm;
                gs.SaveReference.Translate(0, offset);
            }
        }

        /// <summary>
        /// Resolves a BDC properties dictionary to visible or hidden. Only OCG and OCMD types are
        /// evaluated, and any other type, or a null _OptionalContent, counts as visible.
        /// </summary>
        internal bool IsContentVisible(PdfCosDictionary ocDict, PdfLayerRenderTarget renderTarget)
        {
            bool visibility = true;
            if (_OptionalContent != null)
            {
                string type = ocDict.GetKeyValueAsString(PdfNames.Type, "");
                if (type == PdfNames.OCG)
                {
                    visibility = IsLayerVisible(ocDict, renderTarget);
                }
                else if (type == PdfNames.OCMD)
                {
                    PdfCosArray ocgArray = ocDict[PdfNames.OCGs] as PdfCosArray;
                    // OCGs may be an array or a single group dictionary. The single form is
                    // wrapped in a one-element array so that both cases use the same policy code.
                    // Without OCGs, the result stays true.
                    if (ocgArray == null)
                    {
                        PdfCosDictionary singleLayer = ocDict[PdfNames.OCGs] as PdfCosDictionary;
                        if (singleLayer != null)
                        {
                            ocgArray = new PdfCosArray();
                            ocgArray.Add(singleLayer);
                        }
                    }
                    if (ocgArray != null)
                    {
                        // Each group's state is worked out first, then combined by the policy
                        // below.
                        bool[] ocVisibilityArray = new bool[ocgArray.Length];
                        for (int i = 0; i < ocgArray.Length; i++)
                        {
                            ocVisibilityArray[i] = IsLayerVisible(ocgArray[i] as PdfCosDictionary, renderTarget);
                        }
                        // The policy defaults to AnyOn. For example, with one group on and one
                        // off, AllOn and AllOff are false, while AnyOn and AnyOff are true. With
                        // an empty array, AllOn and AllOff are true. An unrecognised policy leaves
                        // the result true.
                        string policy = ocDict.GetKeyValueAsString(PdfNames.P, PdfLayerVisibilityPolicy.AnyOn);
                        if (policy == PdfLayerVisibilityPolicy.AllOn)
                        {
                            visibility = true;
                            for (int i = 0; i < ocVisibilityArray.Length; i++)
                            {
                                visibility = visibility && ocVisibilityArray[i];
                            }
                        }
                        else if (policy == PdfLayerVisibilityPolicy.AnyOn)
                        {
                            visibility = false;
                            for (int i = 0; i < ocVisibilityArray.Length; i++)
                            {
                                visibility = visibility || ocVisibilityArray[i];
                            }
                        }
                        else if (policy == PdfLayerVisibilityPolicy.AnyOff)
                        {
                            visibility = true;
                            for (int i = 0; i < ocVisibilityArray.Length; i++)
                            {
                                visibility = visibility && ocVisibilityArray[i];
                            }
                            visibility = !visibility;
                        }
                        else if (policy == PdfLayerVisibilityPolicy.AllOff)
                        {
                            visibility = false;
                            for (int i = 0; i < ocVisibilityArray.Length; i++)
                            {
                                visibility = visibility || ocVisibilityArray[i];
                            }
                            visibility = !visibility;
                        }
                    }
                }
            }
            return visibility;
        }

        /// <summary>
        /// Works out whether one group is on for the render target. Later sources override earlier
        /// ones: the ViewState key, then Usage/View, then the Print or Export usage for those
        /// targets.
        /// </summary>
        private bool IsLayerVisible(PdfCosDictionary ocDict, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.All)
            {
                return true;
            }
            // The starting state is on only when PdfCustomNames.ViewState equals ON. A missing key
            // counts as off.
            bool visibility = ocDict.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PdfNames.ON;
            PdfCosDictionary usage = ocDict[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == PdfNames.ON)
                    {
                        visibility = true;
                    }
                    else if (viewState == PdfNames.OFF)
                    {
                        visibility = false;
                    }
                }
                // For example, a group whose view state is OFF but whose Usage/Print PrintState is
                // ON is visible for Print and hidden for any other target.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == PdfNames.ON)
                                {
                                    visibility = true;
                                }
                                else if (printState == PdfNames.OFF)
                                {
                                    visibility = false;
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
                                if (exportState == PdfNames.ON)
                                {
                                    visibility = true;
                                }
                                else if (exportState == PdfNames.OFF)
                                {
                                    visibility = false;
                                }
                            }
                        }
                        break;
                }
            }
            return visibility;
        }
    }
}
#pragma warning restore
