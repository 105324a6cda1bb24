/*
 * Interprets a page content stream one operator at a time. Each operator becomes a change to the
 * graphics-state stack inherited from PdfContentParser, or a call to one of the delegates that
 * callers assign to do the drawing, clipping, blending and glyph output. HandleOperator is the
 * entry point: it validates the operands, then dispatches on the operator code, resolving fonts,
 * shadings, patterns, images and forms through the content-stream container. Path operators build
 * up _currentPath, and a clip marked by W or W* is applied after the next painting operator.
 * Text-showing operators go through ShowText, which positions glyphs with the text matrices.
 * Marked-content operators keep a visibility stack that gates output, and _pdfErrorHandling
 * decides whether a fault throws, is logged to the shared error list, or both.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal partial class Menu : PdfContentParser
    {
        #region Private Members

        /// <summary>
        /// Page number stamped into every PdfRenderingError this parser creates, so logged errors
        /// can be traced back to their page.
        /// </summary>
        private int _pageIndex;
        /// <summary>
        /// Pool of state objects released by Q and reused by q through GetColorRenderingState, so
        /// nesting does not allocate a new state each time once objects have been returned.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> _colorStateStack;
        /// <summary>
        /// List supplied by the caller; errors are appended to it, whether or not an exception also
        /// follows.
        /// </summary>
        private List<PdfRenderingError> _errors;
        private bool _renderText;
        /// <summary>
        /// Passed through to GraphicSoftMask.UncheckPlugin and GraphicShading.FormatRegistry when
        /// soft masks and shadings are built.
        /// </summary>
        private int _version;
        /// <summary>
        /// When null, IsOptionalContentVisible reports every marked-content block as visible.
        /// </summary>
        private PdfCosDictionary _ocConfigDictionary;
        /// <summary>
        /// PdfLayerRenderTarget.Default switches off all marked-content tracking in BDC, BMC and
        /// EMC, so _isRendering stays true.
        /// </summary>
        private PdfLayerRenderTarget _ocRenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC block, holding the visibility that applies inside it; EMC
        /// pops and restores _isRendering from the new top.
        /// </summary>
        private Stack<bool> _ocBlocks;
        /// <summary>
        /// Gates every operator that produces output (painting, sh, Do, BI and text showing);
        /// state-changing operators still run while it is false, so the text and graphics state
        /// stay consistent when content is hidden.
        /// </summary>
        private bool _isRendering = true;
        private string _renderSessionID = Guid.NewGuid().ToString();
        /// <summary>
        /// Scratch buffer that ViewBookmark and EnableFunction fill for ShowGlyph, which reads
        /// indexes 2, 3 and 4; it is overwritten on each call, so values must be read before the
        /// next fill.
        /// </summary>
        private double[] _numbers;
        /// <summary>
        /// Path being built by m, l, re, c, v, y and h; the painting operators pass it to the
        /// callbacks and then reset it with ResetCurrentPath.
        /// </summary>
        private ExtensibleGraphicPath _currentPath;
        /// <summary>
        /// Set by W or W* to the same object as _currentPath and consumed by the next painting
        /// operator or n, which applies the clip after painting and then clears it.
        /// </summary>
        private ExtensibleGraphicPath _clippingPath;
        private PdfFillMode _clippingFillMode = PdfFillMode.NonZero;
        private int _clipDepth;
        /// <summary>
        /// BT increments this counter and stores the new value in the state's CloseBuilder; the
        /// second constructor restores it from the initial state.
        /// </summary>
        private int _bt_ET_Count = 0; // for handling some incorrectly created pages where text is not in BT-ET blocks
        /// <summary>
        /// Passed to PdfImageDecoder.Decode and HandleInlineImage; stays null unless a caller sets
        /// it through ImageDecoderContext.
        /// </summary>
        protected PdfImageDecoderContext _imageDecoderContext;
        /// <summary>
        /// Chooses, at every error site, between throwing at once and logging to _errors; several
        /// modes log and then throw as well.
        /// </summary>
        private PdfRenderingErrorHandling _pdfErrorHandling;

        /// <summary>
        /// Handed to the TemplateCollection factories when GetFontEmulation builds a font
        /// emulation.
        /// </summary>
        internal PdfFontSubstitution _fontSubstitution;
        /// <summary>
        /// Delegates supplied by the owner that do the actual rendering. They are invoked without
        /// null checks, so each one an operator reaches must be assigned before HandleOperator
        /// runs; q, for example, always calls _updateClippingCallback.
        /// </summary>
        internal BuilderType _paintPathCallback;
        internal Pane _fillPathCallback;
        internal ActionList _fillAndPaintPathCallback;
        internal FunctionResolver _performClippingCallback;
        internal StreamSite _updateClippingCallback;
        internal OptionsHelper _graphicsStateDisposedCallback;
        internal ProjectSite _paintShadingCallback;
        internal ConfigFactory _updateTransformesCallback;
        internal ConnectionResolver _performblendingCallback;
        internal SolutionTable _drawImageCallback;
        internal SolutionTable _drawImageMaskCallback;
        internal BuilderService _xObjectCallback;
        internal ProcessHelper _drawTilingPatternCallback;
        internal QueueType _displayGlyphPathCallback;

        private Dictionary<string, PdfColorSpace> _cachedColorSpaces;
        /// <summary>
        /// Font emulations for this parser, keyed by a fixed prefix plus the font resource name.
        /// </summary>
        private Dictionary<string, object> _emulationsCache;
        /// <summary>
        /// Cache shared with the caller and keyed by a font's original object number, so emulations
        /// can be reused across parsers that are given the same dictionary.
        /// </summary>
        private Dictionary<long, object> _objectsCache;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up a parser with an empty state stack apart from one fresh rendering state,
        /// counters at zero, and IgnorePageContentErrors as the error policy.
        /// </summary>
        internal Menu(Dictionary<long, object> objectsCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath clipPath,
            PdfLayerRenderTarget ocRenderTarget, PdfCosDictionary ocConfigDictionary, bool renderText, int version)
            : base((PdfContentStreamContainer)null, content)
        {
            graphicsState.Pop(); // need this because graphics state stack at start must be empty, and PdfContentParser sets an initial state, which is not needed.
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A supplied clip path becomes the working path itself, not a copy, so the path
            // operators then edit the caller's object.
            if (clipPath == null)
            {
                _currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                _currentPath = clipPath;
                _currentPath.EditRegistry();
            }

            _cachedColorSpaces = new Dictionary<string, PdfColorSpace>();
            _emulationsCache = new Dictionary<string, object>();
            _objectsCache = objectsCache;

            // Sixty-four slots is the fixed capacity of the scratch buffer that the font calls in
            // ShowGlyph write into.
            _numbers = new double[64];

            _clipDepth = 0;
            _bt_ET_Count = 0;

            // With this default, an invalid operator, an unbalanced Q or an unknown token is
            // logged and then throws PdfInvalidPageContentException.
            _pdfErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            _pageIndex = pageIndex;
            _errors = errors;

            _ocRenderTarget = ocRenderTarget;
            _ocConfigDictionary = ocConfigDictionary;
            _ocBlocks = new Stack<bool>();
            // Starts visible; only a hidden BDC block can turn rendering off.
            _isRendering = true;

            _renderText = renderText;

            _colorStateStack = new Stack<PdfRenderingGraphicsState>();
            _version = version;
        }

        /// <summary>
        /// Variant that continues from an existing rendering state, taking its clip depth and BT
        /// counter so counting goes on from where the previous parser stopped.
        /// </summary>
        internal Menu(PdfRenderingGraphicsState initialState, Dictionary<long, object> objectsCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath clipPath,
            PdfLayerRenderTarget ocRenderTarget, PdfCosDictionary ocConfigDictionary, bool renderText, int version)
            : base((PdfContentStreamContainer)null, (PdfGraphicsState)initialState, content)
        {
            // Must be created before the call below, because GetColorRenderingState reads
            // _colorStateStack.Count.
            _colorStateStack = new Stack<PdfRenderingGraphicsState>();

            // The base class pushed initialState; it is replaced by a separate state object filled
            // through UpdateFromGraphicsState, so operators in this stream change that object
            // rather than initialState.
            graphicsState.Pop();
            graphicsState.Push(GetColorRenderingState(initialState));

            if (clipPath == null)
            {
                _currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                _currentPath = clipPath;
                _currentPath.EditRegistry();
            }

            _cachedColorSpaces = new Dictionary<string, PdfColorSpace>();
            _emulationsCache = new Dictionary<string, object>();
            _objectsCache = objectsCache;

            _numbers = new double[64];

            // Both counters are carried over from the initial state instead of starting at zero as
            // in the first constructor.
            _clipDepth = initialState.ClipDepth;
            _bt_ET_Count = initialState.CloseBuilder;

            _pdfErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            _pageIndex = pageIndex;
            _errors = errors;

            _ocRenderTarget = ocRenderTarget;
            _ocConfigDictionary = ocConfigDictionary;
            _ocBlocks = new Stack<bool>();
            _isRendering = true;

            _renderText = renderText;
            _version = version;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the clip depth, which the constructors set from zero or from
        /// initialState.ClipDepth.
        /// </summary>
        internal int ClipDepth
        {
            get { return _clipDepth; }
            set { _clipDepth = value; }
        }

        /// <summary>
        /// Exposes the BT counter that BT increments and stamps into each state's CloseBuilder.
        /// </summary>
        internal int BalanceCounter
        {
            get { return _bt_ET_Count; }
            set { _bt_ET_Count = value; }
        }

        /// <summary>
        /// Decoder context used for both XObject images (Do) and inline images (BI).
        /// </summary>
        internal PdfImageDecoderContext ImageDecoderContext
        {
            get { return _imageDecoderContext; }
            set { _imageDecoderContext = value; }
        }

        /// <summary>
        /// Can be changed after construction to replace the IgnorePageContentErrors default.
        /// </summary>
        internal PdfRenderingErrorHandling ErrorHandling
        {
            get { return _pdfErrorHandling; }
            set { _pdfErrorHandling = value; }
        }

        #endregion

        #region Methods

        #region Private

        /// <summary>
        /// Returns a state copied from the given one, reusing a pooled object that Q released when
        /// one exists and allocating only when the pool is empty.
        /// </summary>
        private PdfRenderingGraphicsState GetColorRenderingState(PdfRenderingGraphicsState state)
        {
            PdfRenderingGraphicsState colorState;
            if (_colorStateStack.Count == 0)
            {
                colorState = new PdfRenderingGraphicsState();
            }
            else
            {
                colorState = _colorStateStack.Pop();
            }
            colorState.UpdateFromGraphicsState(state);
            return colorState;
        }

        /// <summary>
        /// Drops any pending clip and calls ChangeDialog on the working path; every painting
        /// operator calls this after its callbacks, so the clip callback must run first because
        /// _clippingPath and _currentPath are the same object.
        /// </summary>
        private void ResetCurrentPath()
        {
            _clippingPath = null;
            _currentPath.ChangeDialog();
        }

        #endregion

        #region PdfContentParser (internal and protected)

        /// <summary>
        /// Numeric operands are read from index 1 onward; index 0 is used only in the validation
        /// message next to objectOperands.Count.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Under the throw modes a validation failure throws at once. Otherwise it is logged as
            // InvalidPageContentOperator, and IgnorePageContentErrors or IgnoreAllErrors then
            // throw as well, while other modes return without running the operator.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string msg = string.Format(NodeResolver.TestPartition(2199), op,
                    doubleOperands[0], objectOperands.Count);
                if (_pdfErrorHandling == PdfRenderingErrorHandling.ThrowException || _pdfErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(msg);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, msg);
                    _errors.Add(error);
                    if ((_pdfErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) ||
                        (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                // Case values are the operator's ASCII bytes packed big-endian: "re" is 0x72,
                // 0x65, giving 0x7265 = 29285, and "BDC" is 0x42, 0x44, 0x43, giving 4342851.
                switch ((int)op)
                {
                    #region OC Blocks

                    // Works out the block's visibility and pushes it. It starts as visible and
                    // changes only when there are at least two operands, the first is a name equal
                    // to TestPartition(2409), and the second names a property resource found in
                    // the container.
                    case 4342851: // BDC
                        {
                            if (_ocRenderTarget != PdfLayerRenderTarget.Default)
                            {
                                bool isVisible = true;
                                if (objectOperands.Count > 1)
                                {
                                    PdfCosName operand1 = objectOperands[0] as PdfCosName;
                                    if (operand1 != null)
                                    {
                                        if (operand1.Value == NodeResolver.TestPartition(2409))
                                        {
                                            PdfCosName operand2 = objectOperands[1] as PdfCosName;
                                            if (operand2 != null)       // look in page resources for this OC dictionary
                                            {
                                                PdfCosDictionary ocDictionary = (context as PdfContentStreamContainer).GetPropertyResource(operand2);
                                                if (ocDictionary != null)
                                                {
                                                    isVisible = IsOptionalContentVisible(ocDictionary, _ocRenderTarget);
                                                }
                                            }
                                        }
                                    }
                                }
                                // ANDing with the current flag means a hidden enclosing block
                                // hides everything nested in it, even if the inner group is
                                // visible.
                                _ocBlocks.Push(isVisible & _isRendering);
                                _isRendering = isVisible & _isRendering;
                            }
                            break;
                        }
                    // Pushes the enclosing block's visibility (true at top level) so that the
                    // matching EMC pops a balanced entry; _isRendering is left unchanged.
                    case 4345155: // BMC
                        {
                            if (_ocRenderTarget != PdfLayerRenderTarget.Default)
                            {
                                var isVisible = _ocBlocks.Count > 0 ? _ocBlocks.Peek() : true;
                                _ocBlocks.Push(isVisible);
                            }
                            break;
                        }
                    // Pops one level and takes visibility from the new top. Example: hidden BDC,
                    // then BMC, then EMC leaves false on top; a further EMC empties the stack and
                    // rendering resumes as true. An EMC on an empty stack just sets true.
                    case 4541763: // EMC
                        {
                            if (_ocRenderTarget != PdfLayerRenderTarget.Default)
                            {
                                if (_ocBlocks.Count > 0)
                                {
                                    var isVisible = _ocBlocks.Pop();
                                }
                                _isRendering = _ocBlocks.Count > 0 ? _ocBlocks.Peek() : true;
                            }
                            break;
                        }

                    #endregion

                    #region Graphics State

                    // Pushes a copy of the current state taken from the pool, then lets the owner
                    // sync its clipping with the new top state.
                    case 113: // q
                    case 29041: // qq
                        PdfGraphicsState gs80 = graphicsState.Peek();
                        graphicsState.Push(GetColorRenderingState(gs80 as PdfRenderingGraphicsState));
                        _updateClippingCallback(graphicsState.Peek() as PdfRenderingGraphicsState);
                        break;

                    // A pending W clip is dropped by Q, because the marking state is about to be
                    // discarded.
                    case 81: // Q
                        _clippingPath = null;
                        // The bottom state is never popped. The popped state goes back into the
                        // pool for reuse by q, and the callback receives the state that is now
                        // current.
                        if (graphicsState.Count > 1)
                        {
                            PdfGraphicsState gs81a = graphicsState.Peek();
                            PdfGraphicsState gs81 = graphicsState.Pop();
                            _colorStateStack.Push(gs81a as PdfRenderingGraphicsState);
                            gs81 = graphicsState.Peek();
                            _graphicsStateDisposedCallback(gs81 as PdfRenderingGraphicsState);
                        }
                        else
                        {
                            if ((_pdfErrorHandling == PdfRenderingErrorHandling.ThrowException) || (_pdfErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
                            {
                                throw new PdfInvalidPageContentException(NodeResolver.TestPartition(2416));
                            }
                            else
                            {
                                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, NodeResolver.TestPartition(2416));
                                _errors.Add(error);
                                if ((_pdfErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) ||
                                    (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
                                {
                                    throw new PdfInvalidPageContentException(error.Message);
                                }
                            }
                        }
                        break;

                    // Applies the named ExtGState resource to the current state; a name that is
                    // missing from the resources changes nothing.
                    case 26483: //gs
                        PdfCosName operand = objectOperands[0] as PdfCosName;
                        ApplyExtendedGraphicsState(operand, graphicsState.Peek());

                        break;

                    #endregion

                    #region Color operators

                    // Only the colour space is set here; SC or SCN must follow to give the colour,
                    // because they size the component array from this space.
                    case 17235: //CS
                        PdfCosName strokeColorSpaceName = objectOperands[0] as PdfCosName;
                        DetachClient(strokeColorSpaceName);
                        break;

                    case 25459: //cs
                        PdfCosName fillColorSpaceName = objectOperands[0] as PdfCosName;
                        NavigateAction(fillColorSpaceName);
                        break;

                    // Copies exactly as many operands as the stroke space has components, from
                    // index 1 onward; a three-component space takes operands 1 to 3.
                    case 21315: //SC
                        PdfGraphicsState gs21315 = graphicsState.Peek();
                        double[] colors21315 = new double[gs21315.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors21315, 0, colors21315.Length);
                        gs21315.StrokeColor = colors21315;
                        break;

                    // In a pattern space the name operand selects the pattern. For a tiling
                    // pattern with PaintType 2, four numeric operands become the stroke colour,
                    // and then the tiling callback runs with the stroke flag true. A type 2
                    // pattern gets a stroke GraphicPattern with its shading. Other types change
                    // nothing, and with no stroke colour space the whole operator is skipped.
                    case 5456718: // SCN
                        PdfGraphicsState gs5456718 = graphicsState.Peek();

                        if (gs5456718.StrokeColorSpace != null)
                        {
                            if (gs5456718.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                gs5456718.StrokeColorSpaceID = objectOperands[0].ToString();
                                PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                                if (pattern != null)
                                {
                                    // A pattern with no PatternType reads as 0 and matches neither
                                    // branch.
                                    int patType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                    if (patType == 1)
                                    {
                                        if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                        {
                                            double[] colors = new double[4];
                                            Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                            gs5456718.StrokeColor = colors;
                                        }

                                        _drawTilingPatternCallback(pattern, gs5456718 as PdfRenderingGraphicsState, true, ancestors);
                                    }
                                    else if (patType == 2)
                                    {
                                        (gs5456718 as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                        (gs5456718 as PdfRenderingGraphicsState).StrokePattern.Shading = GetGraphicShading(gs5456718, pattern);
                                    }
                                }
                            }
                            else
                            {
                                // Outside pattern spaces SCN behaves like SC.
                                double[] colors = new double[gs5456718.StrokeColorSpace.ColorComponentCount];
                                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                gs5456718.StrokeColor = colors;
                            }
                        }
                        break;

                    case 29539: // sc
                        PdfGraphicsState gs29539 = graphicsState.Peek();
                        double[] colors29539 = new double[gs29539.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors29539, 0, colors29539.Length);
                        gs29539.FillColor = colors29539;
                        break;

                    // Mirror of SCN for filling: fill colour space, FillColorSpaceID, FillColor
                    // and FillPattern, with the tiling callback's stroke flag set to false.
                    case 7562094: // scn
                        PdfGraphicsState gs7562094 = graphicsState.Peek();

                        if (gs7562094.FillColorSpace != null)
                        {
                            if (gs7562094.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                gs7562094.FillColorSpaceID = objectOperands[0].ToString();
                                PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                                if (pattern != null)
                                {
                                    int patType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                    if (patType == 1)
                                    {
                                        if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                        {
                                            double[] colors = new double[4];
                                            Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                            gs7562094.FillColor = colors;
                                        }

                                        _drawTilingPatternCallback(pattern, gs7562094 as PdfRenderingGraphicsState, false, ancestors);
                                    }
                                    else if (patType == 2)
                                    {
                                        (gs7562094 as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                        (gs7562094 as PdfRenderingGraphicsState).FillPattern.Shading = GetGraphicShading(gs7562094, pattern);
                                    }
                                }
                            }
                            else
                            {
                                double[] colors = new double[gs7562094.FillColorSpace.ColorComponentCount];
                                Array.Copy(doubleOperands, 1, colors, 0, colors.Length);
                                gs7562094.FillColor = colors;
                            }
                        }
                        break;

                    // The colour space is switched first, so the component count below comes from
                    // the device space that was just set; this allocates the array for the
                    // operands.
                    case 21063: //RG
                        PdfCosName deviceRGBName21063 = PdfNames.DeviceRGB;
                        DetachClient(deviceRGBName21063);

                        PdfGraphicsState gs21063 = graphicsState.Peek();
                        double[] colors21063 = new double[gs21063.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors21063, 0, colors21063.Length);
                        gs21063.StrokeColor = colors21063;
                        break;

                    case 29287: // rg
                        PdfCosName deviceRGBName = PdfNames.DeviceRGB;
                        NavigateAction(deviceRGBName);

                        PdfGraphicsState gs29287 = graphicsState.Peek();
                        double[] colors29287 = new double[gs29287.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors29287, 0, colors29287.Length);
                        gs29287.FillColor = colors29287;
                        break;

                    // Same sequence as RG, using DeviceCMYK on the stroke side.
                    case 75: //K
                        PdfCosName deviceCMYKName75 = PdfNames.DeviceCMYK;
                        DetachClient(deviceCMYKName75);

                        PdfGraphicsState gs75 = graphicsState.Peek();
                        double[] colors75 = new double[gs75.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors75, 0, colors75.Length);
                        gs75.StrokeColor = colors75;
                        break;

                    case 107: // k
                        PdfCosName deviceCMYKName = PdfNames.DeviceCMYK;
                        NavigateAction(deviceCMYKName);

                        PdfGraphicsState gs107 = graphicsState.Peek();
                        double[] colors107 = new double[gs107.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors107, 0, colors107.Length);
                        gs107.FillColor = colors107;
                        break;

                    // Same sequence, using DeviceGray on the stroke side; g below does the same on
                    // the fill side through NavigateAction.
                    case 71: // G
                        PdfCosName deviceGrayName = PdfNames.DeviceGray;
                        DetachClient(deviceGrayName);

                        PdfGraphicsState gs71 = graphicsState.Peek();
                        double[] colors71 = new double[gs71.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors71, 0, colors71.Length);
                        gs71.StrokeColor = colors71;
                        break;

                    case 103: // g
                        PdfCosName deviceGrayName103 = PdfNames.DeviceGray;
                        NavigateAction(deviceGrayName103);

                        PdfGraphicsState gs103 = graphicsState.Peek();
                        double[] colors103 = new double[gs103.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colors103, 0, colors103.Length);
                        gs103.FillColor = colors103;
                        break;
                    #endregion

                    #region Graphics State Change

                    // Builds the matrix from operands 1 to 6 and concatenates it onto the current
                    // CTM in place, so it lasts until the next Q restores an earlier state.
                    case 25453: //cm
                        PdfMatrix operandsMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        PdfGraphicsState gs25453_1 = graphicsState.Peek();
                        gs25453_1.CTM.Multiply(operandsMatrix, false);
                        break;

                    case 119: // w
                        graphicsState.Peek().LineWidth = doubleOperands[1];
                        break;

                    // The numeric operand is truncated to an int before being cast to the enum; J
                    // below does the same for the cap.
                    case 106: // j
                        graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                        break;

                    case 74: // J
                        graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                        break;

                    // Operand 1 is the phase; the dash array comes from the first object operand,
                    // converted through ServerSet.TestPartition.
                    case 100: // d
                        PdfGraphicsState gs100 = graphicsState.Peek();
                        gs100.DashPhase = doubleOperands[1];
                        gs100.DashPattern = ServerSet.TestPartition(objectOperands[0] as PdfCosArray);
                        break;

                    #endregion

                    #region Paths

                    case 109: // m
                        _currentPath.ToggleSelection(doubleOperands[1], doubleOperands[2]);
                        break;

                    case 108: // l
                        _currentPath.JoinConfig(doubleOperands[1], doubleOperands[2]);
                        break;

                    // Expands re into a closed rectangle. With x = 10, y = 20, w = 30, h = 40 it
                    // moves to (10,20), draws lines to (40,20), (40,60) and (10,60), closes with
                    // the same SearchAspect call that h uses, then calls PrintDeployment at
                    // (10,20).
                    case 29285: // re
                        _currentPath.ToggleSelection(doubleOperands[1], doubleOperands[2]);
                        _currentPath.JoinConfig(doubleOperands[1] + doubleOperands[3], doubleOperands[2]);
                        _currentPath.JoinConfig(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]);
                        _currentPath.JoinConfig(doubleOperands[1], doubleOperands[2] + doubleOperands[4]);
                        _currentPath.SearchAspect();
                        _currentPath.PrintDeployment(doubleOperands[1], doubleOperands[2]);
                        break;

                    // Six coordinates: two control points and the end point, operands 1 to 6 in
                    // order; v and y below take four.
                    case 99: // c
                        _currentPath.ResolveMemory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                        break;

                    case 118: // v
                        _currentPath.ExtractPath(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;

                    case 121: // y
                        _currentPath.OpenWindow(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                        break;

                    case 104: // h
                        _currentPath.SearchAspect();
                        break;

                    #endregion Paths

                    #region Path painting

                    // Ends the path without painting, but a clip marked by W or W* is still
                    // applied, even inside hidden content.
                    case 110: // n
                        if (_clippingPath != null)
                        {
                            _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                            _clippingPath = null;
                        }
                        ResetCurrentPath();
                        break;

                    // stroke
                    case 83: // S
                        // When content is hidden, nothing is painted and the pending clip is not
                        // applied, but ResetCurrentPath still clears both.
                        if (_isRendering)
                        {
                            _paintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;

                    // Closes the subpath with the same call as h before stroking, which is the
                    // only difference from S.
                    case 115: // s
                        if (_isRendering)
                        {
                            _currentPath.SearchAspect();
                            _paintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;

                    // fill
                    case 102: // f
                    // f and F share the non-zero winding fill; the clip marked before painting is
                    // applied only after the fill.
                    case 70: // F
                        if (_isRendering)
                        {
                            _fillPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;
                    // Same as f but uses the even-odd rule for the painted area; the clip keeps
                    // its own fill mode from W or W*.
                    case 26154: // f*
                        if (_isRendering)
                        {
                            _fillPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;

                    // fill & stroke
                    case 98: // b
                        // Closes the subpath, then fills (non-zero) and strokes in one callback;
                        // b* does the same with even-odd.
                        if (_isRendering)
                        {
                            _currentPath.SearchAspect();
                            _fillAndPaintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;

                    case 25130: // b*
                        if (_isRendering)
                        {
                            _currentPath.SearchAspect();
                            _fillAndPaintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;
                    // Fill and stroke without closing the subpath first; B* below uses even-odd.
                    case 66: // B
                        if (_isRendering)
                        {
                            _fillAndPaintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }
                        }
                        ResetCurrentPath();
                        break;
                    case 16938: // B*
                        if (_isRendering)
                        {
                            _fillAndPaintPathCallback(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

                            if (_clippingPath != null)
                            {
                                _performClippingCallback(_clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, _clippingFillMode, false);
                                _clippingPath = null;
                            }

                        }
                        ResetCurrentPath();
                        break;

                    // clip
                    case 87: // W
                        // A path of two points that starts with a move is not used as a clip; the
                        // early return leaves any earlier pending clip untouched.
                        if (_currentPath.PointsCount == 2 && _currentPath.Operators[_currentPath.OperatorsStart] == PdfPathOperatorType.MoveTo)
                        {
                            return;
                        }
                        // The clip is only marked here; it holds the same object as the working
                        // path and takes effect when the next painting operator or n runs.
                        _clippingPath = _currentPath;
                        _clippingFillMode = PdfFillMode.NonZero;
                        break;
                    case 22314: // W*
                        // Same two-point check as W, then marks an even-odd clip.
                        if (_currentPath.PointsCount == 2)
                        {
                            if (_currentPath.Operators[_currentPath.OperatorsStart] == PdfPathOperatorType.MoveTo)
                            {
                                return;
                            }
                        }
                        _clippingPath = _currentPath;
                        _clippingFillMode = PdfFillMode.EvenOdd;
                        break;

                    // Resolves the named shading resource and paints it with the current state; an
                    // unknown name reaches the callback as null.
                    case 29544: //sh
                        if (_isRendering)
                        {
                            PdfCosName operandName29544 = objectOperands[0] as PdfCosName;
                            GraphicShading graphicShading = GetGraphicShading(graphicsState.Peek(), operandName29544);

                            _paintShadingCallback(graphicShading, graphicsState.Peek() as PdfRenderingGraphicsState);
                        }
                        break;

                    #endregion Path painting

                    #region Images

                    // Draws an XObject named by the first operand. A missing resource is logged as
                    // MissingObject, a non-stream as InvalidObjectType, and an image that fails to
                    // decode as MissingImageData. In each case only ThrowExceptionForAnyErrors
                    // throws before logging, and IgnoreAllErrors throws after logging.
                    case 17519: // Do XObject
                        {
                            // Hidden content returns before any resource lookup, so nothing is
                            // resolved or reported for it.
                            if (!_isRendering) return;
                            PdfCosName operand17519 = objectOperands[0] as PdfCosName;
                            PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(operand17519);
                            if (xobject != null)
                            {
                                PdfCosStream imageStream = xobject as PdfCosStream;
                                if (imageStream == null)
                                {
                                    switch (_pdfErrorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidDataException(NodeResolver.TestPartition(2546) + operand17519.Value + NodeResolver.TestPartition(2563));
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidObjectType, NodeResolver.TestPartition(2546) + operand17519.Value + NodeResolver.TestPartition(2563));
                                            _errors.Add(error);
                                            if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(error.Message);
                                            }
                                            break;
                                    }
                                    return;
                                }

                                // An empty or absent stream body is only logged under most modes;
                                // execution then continues to the subtype check.
                                if (imageStream.InternalStream == null || imageStream.InternalStream.Length == 0)
                                {
                                    switch (_pdfErrorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidDataException(NodeResolver.TestPartition(2610) + operand17519.Value);
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, NodeResolver.TestPartition(2610) + operand17519.Value);
                                            _errors.Add(error);
                                            if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(error.Message);
                                            }
                                            break;
                                    }
                                }

                                // A stream with no subtype name is skipped silently.
                                PdfCosName xobjSubType = imageStream[PdfNames.Subtype] as PdfCosName;
                                if (xobjSubType == null) return;
                                // Image subtype: the stream is decoded, and IsImageMask chooses
                                // between the mask callback and the normal image callback.
                                if (xobjSubType.Value == NodeResolver.TestPartition(2661))
                                {
                                    PdfVisualImage imageResource = PdfImageDecoder.Decode(imageStream, true, true, false, _imageDecoderContext);
                                    if ((imageResource != null) && (imageResource.ImageStream != null))
                                    {
                                        if (imageResource.IsImageMask)
                                        {
                                            _drawImageMaskCallback(new GraphicImage(new ImageRenderingSurface(imageResource, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            _drawImageCallback(new GraphicImage(new ImageRenderingSurface(imageResource, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        switch (_pdfErrorHandling)
                                        {
                                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidDataException(NodeResolver.TestPartition(2674) + operand17519.Value + NodeResolver.TestPartition(2709));
                                            case PdfRenderingErrorHandling.ThrowException:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                                PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, NodeResolver.TestPartition(2674) + operand17519.Value + NodeResolver.TestPartition(2709));
                                                _errors.Add(error);
                                                if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(error.Message);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else if (xobjSubType.Value == NodeResolver.TestPartition(2752))
                                {
                                    // Parent is set only while the XObject callback runs and
                                    // cleared afterwards, so the resource stream does not keep the
                                    // link once this operator finishes. The ancestors set goes
                                    // along with it.
                                    imageStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                    _xObjectCallback(imageStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                    imageStream[PdfNames.Parent] = null;
                                }
                            }
                            else
                            {
                                switch (_pdfErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidDataException(NodeResolver.TestPartition(2546) + operand17519.Value + NodeResolver.TestPartition(2763));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingObject, NodeResolver.TestPartition(2546) + operand17519.Value + NodeResolver.TestPartition(2763));
                                        _errors.Add(error);
                                        if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }
                        }
                        break;

                    case 16969: // BI
                        {
                            // When the content is hidden, the early return comes after
                            // HandleInlineImage has read the image data.
                            PdfVisualImage imageResource = HandleInlineImage(context as PdfContentStreamContainer, null, true, _imageDecoderContext);
                            if (!_isRendering) return;
                            // A null result or one with no image data falls to the error switch,
                            // under the same policy as XObject images.
                            if ((imageResource != null) && (imageResource.ImageStream != null))
                            {
                                if (imageResource.IsImageMask)
                                {
                                    _drawImageMaskCallback(new GraphicImage(new ImageRenderingSurface(imageResource, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                else
                                {
                                    _drawImageCallback(new GraphicImage(new ImageRenderingSurface(imageResource, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                break;
                            }
                            else
                            {
                                switch (_pdfErrorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidDataException(NodeResolver.TestPartition(2802));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingImageData, NodeResolver.TestPartition(2802));
                                        _errors.Add(error);
                                        if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }
                        }
                        break;

                    #endregion

                    #region Text

                    // Each BT gets a new sequence number in CloseBuilder and resets both text
                    // matrices, and IncreaseDatabase, to identity.
                    case 16980: //BT
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            ++_bt_ET_Count;
                            state.CloseBuilder = _bt_ET_Count;
                            // Tm and Tlm refer to the same matrix object here; Td, TD and T*
                            // replace Tm with a new matrix built from Tlm after moving it.
                            state.Tm = new PdfMatrix(); //Identity();
                            state.Tlm = state.Tm;
                            state.IncreaseDatabase = new PdfMatrix();
                        }
                        break;
                    // A clip stored in RegisterOptions during the text block is applied once at ET
                    // with the non-zero rule and a final flag of true, then cleared so it is not
                    // applied again.
                    case 17748: // ET
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            if (state.RegisterOptions != null)
                            {
                                _performClippingCallback(state.RegisterOptions, state, PdfFillMode.NonZero, true);
                                state.RegisterOptions = null;
                            }
                        }
                        break;
                    // Tm and Tlm share the new matrix, and IncreaseDatabase gets its own matrix
                    // built from it, since glyph layout moves that one.
                    case 21613: // Tm
                        {
                            PdfMatrix tempMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.Tm = tempMatrix;
                            state.Tlm = tempMatrix;
                            state.IncreaseDatabase = new PdfMatrix(tempMatrix);
                        }
                        break;
                    case 21618: // Tr
                        graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                        break;
                    // Stored as a fraction: Tz 150 gives 1.5, which ShowGlyph and AdvanceText
                    // multiply into horizontal advances.
                    case 21626: // Tz
                        graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
                        break;
                    case 21619: // Ts
                        graphicsState.Peek().TextRise = doubleOperands[1];
                        break;
                    case 21603: // Tc
                        graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                        break;
                    case 21623: // Tw
                        graphicsState.Peek().WordSpacing = doubleOperands[1];
                        break;
                    case 21580: // TL
                        graphicsState.Peek().TextLeading = doubleOperands[1];
                        break;
                    case 21604: // Td
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                            state.Tm = new PdfMatrix(state.Tlm);
                            state.IncreaseDatabase = new PdfMatrix(state.Tlm);
                        }
                        break;
                    // Sets the leading to minus ty before moving, so TD 0 -14 gives a leading of
                    // 14, and a later T* moves down by 14 again.
                    case 21572: // TD
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.TextLeading = -doubleOperands[2];
                            state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                            state.Tm = new PdfMatrix(state.Tlm);
                            state.IncreaseDatabase = new PdfMatrix(state.Tlm);
                        }
                        break;
                    // Moves to the next line using the stored leading; with a leading of 14, Tlm
                    // moves by (0, -14).
                    case 21546: // T*
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.Tlm.Translate(0, -state.TextLeading);
                            state.Tm = new PdfMatrix(state.Tlm);
                            state.IncreaseDatabase = new PdfMatrix(state.Tlm);
                        }
                        break;
                    // The font emulation can come back null for a font that could not be built, in
                    // which case ShowText draws nothing until another Tf.
                    case 21606: // Tf
                        {
                            PdfCosName fontResName = objectOperands[0] as PdfCosName;
                            double fontSize = doubleOperands[1];
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.CloneBuilder = GetFontEmulation(state, fontResName);
                            state.FontSize = fontSize;
                        }
                        break;
                    // Tj and TJ share ShowText, which tells a string operand from an array operand
                    // by its type.
                    case 21610: // Tj
                    case 21578: // TJ
                        if (_isRendering)
                        {
                            ShowText(objectOperands[0]);
                        }
                        break;
                    // Next-line move as in T*, then shows the string.
                    case 39: // '
                        if (_isRendering)
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.Tlm.Translate(0, -state.TextLeading);
                            state.Tm = new PdfMatrix(state.Tlm);
                            state.IncreaseDatabase = new PdfMatrix(state.Tlm);
                            ShowText(objectOperands[0]);
                        }
                        break;
                    // Sets word spacing from operand 1 and character spacing from operand 2 before
                    // the line move, so the string is laid out with the new spacing.
                    case 34: // "
                        if (_isRendering)
                        {
                            PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                            state.WordSpacing = doubleOperands[1];
                            state.CharacterSpacing = doubleOperands[2];
                            state.Tlm.Translate(0, -state.TextLeading);
                            state.Tm = new PdfMatrix(state.Tlm);
                            state.IncreaseDatabase = new PdfMatrix(state.Tlm);
                            ShowText(objectOperands[0]);
                        }
                        break;
                    #endregion

                    // Operators that are defined in the enum but have no case are ignored. Codes
                    // outside the enum are reported as InvalidPageContentToken; under the Continue
                    // modes parsing carries on after logging.
                    default:
                        if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                        {
                            string message = NodeResolver.TestPartition(2887);

                            switch (_pdfErrorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidPageContentException(message);
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
                                    _errors.Add(error);
                                    if ((_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors) || (_pdfErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors))
                                    {
                                        throw new PdfInvalidPageContentException(message);
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is finalised when the stream ends; open q, BT or marked-content levels are left
        /// as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        #endregion
        #endregion

        /// <summary>
        /// Reads the ExtGState dictionary and overlays its entries on the current state. Each
        /// numeric entry falls back to the state's present value, so keys that are absent leave the
        /// state unchanged.
        /// </summary>
        private void ApplyExtendedGraphicsState(PdfCosName name, PdfGraphicsState currentGraphicsState)
        {
            PdfCosDictionary dictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);
            if (dictionary != null)
            {
                currentGraphicsState.LineWidth = dictionary.GetKeyValueAsNumber(PdfNames.LW, currentGraphicsState.LineWidth);
                // The current enum value is passed as the default so that an absent key keeps the
                // present cap; LineJoin is handled the same way.
                currentGraphicsState.LineCap = (PdfLineCap)(int)dictionary.GetKeyValueAsNumber(PdfNames.LC, (double)(int)currentGraphicsState.LineCap);
                currentGraphicsState.LineJoin = (PdfLineJoin)(int)dictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)currentGraphicsState.LineJoin);
                currentGraphicsState.MiterLimit = dictionary.GetKeyValueAsNumber(PdfNames.ML, currentGraphicsState.MiterLimit);
                currentGraphicsState.FillAlpha = dictionary.GetKeyValueAsNumber(PdfNames.ca, currentGraphicsState.FillAlpha);
                currentGraphicsState.StrokeAlpha = dictionary.GetKeyValueAsNumber(PdfNames.CA, currentGraphicsState.StrokeAlpha);

                // load SoftMask if it exists.
                PdfCosDictionary softMaskDict = dictionary[PdfNames.SMask] as PdfCosDictionary;
                // A soft-mask dictionary replaces HideNetwork. A name equal to TestPartition(2960)
                // clears it, and any other name leaves it unchanged.
                if (softMaskDict != null)
                {
                    ((PdfRenderingGraphicsState)currentGraphicsState).HideNetwork = GraphicSoftMask.UncheckPlugin(softMaskDict, _version);
                }
                else
                {
                    PdfCosName softMaskName = (dictionary[PdfNames.SMask] as PdfCosName);
                    if (softMaskName != null)
                    {
                        if (softMaskName.Value == NodeResolver.TestPartition(2960))
                        {
                            ((PdfRenderingGraphicsState)currentGraphicsState).HideNetwork = null;
                        }
                    }
                }

                // Runs after the soft mask is resolved, so the owner sees the updated HideNetwork.
                _updateTransformesCallback(currentGraphicsState as PdfRenderingGraphicsState);

                try
                {
                    // One specific value is replaced by the default blend string. The first
                    // character is then dropped and the rest parsed case-insensitively as a
                    // PdfBlendMode.
                    string blendString = dictionary.GetKeyValueAsString(PdfNames.BM, NodeResolver.TestPartition(2971));
                    if (blendString == NodeResolver.TestPartition(2986))
                    {
                        blendString = NodeResolver.TestPartition(2971);
                    }
                    // A parse failure, for example an unknown mode, is swallowed by the catch,
                    // which also skips the blending callback. Exceptions thrown by the callback
                    // itself are swallowed as well.
                    currentGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendString.Substring(1), true);
                    _performblendingCallback(currentGraphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                    // ignore unsupported BM
                }
            }
        }

        /// <summary>
        /// Resolves the shading resource by name and delegates; an unknown name gives a null
        /// dictionary and so a null shading.
        /// </summary>
        private GraphicShading GetGraphicShading(PdfGraphicsState gs, PdfCosName shadingName)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return GetGraphicShading(gs, shadingDictionary);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary, and returns null
        /// when no shading can be built.
        /// </summary>
        private GraphicShading GetGraphicShading(PdfGraphicsState gs, PdfCosDictionary shadingDictionary)
        {
            GraphicShading graphicShading = null;
            PdfMatrix shadingMatrix = null;

            if (shadingDictionary != null)
            {
                // Having a PatternType marks a pattern: its optional Matrix is kept, and the
                // shading is taken from its Shading entry.
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    // is a pattern (not a shading dictionary)
                    // get matrix and then shading dictionary
                    PdfCosArray matArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matArray != null)
                    {
                        double[] matArray1 = ServerSet.TestPartition(matArray);
                        shadingMatrix = new PdfMatrix(matArray1[0], matArray1[1], matArray1[2], matArray1[3], matArray1[4], matArray1[5]);
                    }
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    graphicShading = GraphicShading.FormatRegistry(shadingDictionary, _version);
                }
            }

            // A pattern matrix becomes both Matrix and CTM, and the current CTM is not used.
            // Otherwise Matrix is identity and CTM is a new matrix built from the state's CTM, so
            // later cm operators do not change it.
            if (graphicShading != null)
            {
                if (shadingMatrix != null)
                {
                    graphicShading.Matrix = shadingMatrix;
                    graphicShading.CTM = shadingMatrix;
                }
                else
                {
                    graphicShading.Matrix = new PdfMatrix(); //.Identity();
                    graphicShading.CTM = new PdfMatrix(gs.CTM);
                }
            }

            return graphicShading;
        }

        #region Font and Glyph evaluation

        /// <summary>
        /// Resolves the font resource, records its dictionary on the state, and returns an
        /// emulation from one of two caches or builds a new one. A missing font is reported and
        /// replaced by a built-in substitute dictionary, so text can still be laid out.
        /// </summary>
        private StoreFactory GetFontEmulation(PdfGraphicsState state, PdfCosName fontResName)
        {
            StoreFactory fontEmu = null;

            // The key depends only on the resource name, so two Tf operators naming the same
            // resource in this parser share one emulation.
            string fontCacheKey = NodeResolver.TestPartition(3093) + fontResName.Value;
            long fontOriginalObjectNumber = 0;

            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontResName);
            // Under most modes a missing font is logged as MissingObject and the substitute is
            // used; only ThrowExceptionForAnyErrors throws first, and IgnoreAllErrors throws after
            // logging.
            if (fontDictionary == null)
            {
                string message = NodeResolver.TestPartition(3098) + fontResName.Value + NodeResolver.TestPartition(3109);

                switch (_pdfErrorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(_pageIndex, PdfRenderingErrorType.MissingObject, message);
                        _errors.Add(error);
                        if (_pdfErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                // The substitute has no original object number, so it is cached only under its
                // name.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(NodeResolver.TestPartition(3142));
            }
            else
            {
                PdfCosDictionaryContainer fontModelContainer = fontDictionary as PdfCosDictionaryContainer;
                if (fontModelContainer != null)
                {
                    fontOriginalObjectNumber = fontModelContainer.OriginalObjectNumber;
                }
            }
            // Set before the cache lookup, so the state gets this dictionary even when the
            // emulation comes from a cache; ShowGlyph reads its BaseFont.
            state.FontDictionary = fontDictionary;

            if (_emulationsCache.ContainsKey(fontCacheKey))
            {
                fontEmu = (StoreFactory)_emulationsCache[fontCacheKey];
            }
            else if ((fontOriginalObjectNumber != 0) && _objectsCache.ContainsKey(fontOriginalObjectNumber))
            {
                // An object number of 0 means none is known, so only real numbers are looked up in
                // the shared cache.
                fontEmu = (StoreFactory)_objectsCache[fontOriginalObjectNumber];
            }
            else
            {
                PdfCosName subType = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject vectorGlyphsDict = fontDictionary[PdfNames.CharProcs];
                // The subtype name selects the factory; unrecognised subtypes fall back to
                // EditEmulator. Without a subtype, a CharProcs entry selects UncheckPlugin, a
                // DescendantFonts entry selects TestPartition, and anything else falls back to
                // EditEmulator.
                if (subType != null)
                {
                    if (subType.Value == NodeResolver.TestPartition(3163))
                    {
                        fontEmu = TemplateCollection.TestPartition(fontDictionary, _fontSubstitution);
                    }
                    else if (subType.Value == NodeResolver.TestPartition(3176))
                    {
                        fontEmu = TemplateCollection.EditEmulator(fontDictionary, _fontSubstitution);
                    }
                    else if (subType.Value == NodeResolver.TestPartition(3189))
                    {
                        fontEmu = TemplateCollection.EditEmulator(fontDictionary, _fontSubstitution);
                    }
                    else if (subType.Value == NodeResolver.TestPartition(3206))
                    {
                        fontEmu = TemplateCollection.EditEmulator(fontDictionary, _fontSubstitution);
                    }
                    else if (subType.Value == NodeResolver.TestPartition(3225))
                    {
                        fontEmu = TemplateCollection.UncheckPlugin(fontDictionary);
                    }
                    else
                    {
                        fontEmu = TemplateCollection.EditEmulator(fontDictionary, _fontSubstitution);
                    }
                }
                else if (vectorGlyphsDict != null) // may not be standard but is found in a lot of files, can't have name duplication in same dictionary
                {
                    fontEmu = TemplateCollection.UncheckPlugin(fontDictionary);
                }
                else if (descendantFonts != null) // may not be standard but is found in a lot of files
                {
                    fontEmu = TemplateCollection.TestPartition(fontDictionary, _fontSubstitution);
                }
                else
                {
                    fontEmu = TemplateCollection.EditEmulator(fontDictionary, _fontSubstitution);
                }

                // Only non-null results are cached, so a font that failed to build is tried again
                // on its next Tf.
                if (fontEmu != null)
                {
                    _emulationsCache[fontCacheKey] = fontEmu;

                    if (fontOriginalObjectNumber != 0)
                    {
                        _objectsCache[fontOriginalObjectNumber] = fontEmu;
                    }
                }
            }
            return fontEmu;
        }

        /// <summary>
        /// Lays out one text operand into a new glyph list on the current state, then hands the
        /// state to the glyph callback. Without a font emulation nothing is shown and the text
        /// position does not move.
        /// </summary>
        private void ShowText(PdfCosObject textOperand)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (gs.CloneBuilder == null) return;

            // A new list is created for each show, so the callback receives only the glyphs from
            // this operand.
            gs.ProcessMemory = new List<GlyphDisplayContext>();

            if (textOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray textArray = textOperand as PdfCosArray;
                for (int i = 0; i < textArray.Length; ++i)
                {
                    if (textArray[i].Type == PdfCosObjectType.String)
                    {
                        ShowTextString(gs, (PdfCosString)textArray[i]);
                    }
                    else if (textArray[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of a unit and move backwards: -250 at font
                        // size 12 gives 250 × 12 × 0.001 = 3, so the position advances by 3.
                        AdvanceText(gs, -((PdfCosNumber)textArray[i]).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString textString = textOperand as PdfCosString;
                ShowTextString(gs, textString);
            }

            // pop rendered text operation
            _displayGlyphPathCallback(gs);

            // Called after every show, because ShowGlyph uses _currentPath as its working path
            // when building vector glyphs.
            _currentPath.EditRegistry();
        }

        /// <summary>
        /// Walks the string code by code. The emulation returns each code and its byte length;
        /// codes with no glyph (negative index) are not drawn but are still stepped over.
        /// </summary>
        private void ShowTextString(PdfRenderingGraphicsState gs, PdfCosString textString)
        {
            byte[] bytes = textString.BinaryValue;
            int byteIndex = 0;

            int charCode = 0, codeSize = 0;
            int glyphIndex = -1;
            while (byteIndex < bytes.Length)
            {
                charCode = gs.CloneBuilder.ExtractPlugin.CloseActivity(bytes, byteIndex, out codeSize);
                glyphIndex = gs.CloneBuilder.ExtractPlugin.NavigateActivity(charCode);
                if (glyphIndex >= 0)
                {
                    ShowGlyph(gs, glyphIndex);
                }
                // Word spacing is added only after a single-byte code 0x20, and is added on top of
                // the glyph's own advance.
                if (charCode == 0x20 && codeSize == 1) // in simple fonts, 2-byte escaped char codes will not resolve to space
                {
                    AdvanceText(gs, gs.WordSpacing);
                }
                byteIndex += codeSize;
            }
        }

        /// <summary>
        /// Moves IncreaseDatabase by the displacement: along x scaled by HorizontalScaling when
        /// DetachDevice is set, otherwise along y without scaling.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState gs, double textDisplacement)
        {
            if (gs.CloneBuilder.DetachDevice)
            {
                gs.IncreaseDatabase.Translate(textDisplacement * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.IncreaseDatabase.Translate(0, textDisplacement);
            }
        }

        /// <summary>
        /// Places one glyph. It builds the font-size and rise matrix, applies the vertical offset
        /// when DetachDevice is false, records the glyph's user-space position, builds a vector
        /// glyph when the check below allows it, and then advances IncreaseDatabase.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState gs, int glyphIndex)
        {
            // build Tm
            PdfMatrix tm = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);

            // get extended glyph index, get glyph
            int extGlyphIndex = gs.CloneBuilder.ShowMenu(glyphIndex);

            // For the layout used when DetachDevice is false, the matrix is saved before it is
            // offset by the glyph's position vector, so the advance can start from the unshifted
            // point.
            PdfMatrix fontSpacingMatrix = null;
            if (!gs.CloneBuilder.DetachDevice)
            {
                fontSpacingMatrix = new PdfMatrix(gs.IncreaseDatabase);
                gs.CloneBuilder.ViewBookmark(glyphIndex, _numbers);
                // Values are in thousandths of the font size: slots 3 and 4 holding 500 and 880 at
                // size 10 shift the origin by (-5, -8.8).
                double positionVectorX = _numbers[3] * 0.001;
                double positionVectorY = _numbers[4] * 0.001;
                double scaledPositionVectorX = positionVectorX * gs.FontSize;
                double scaledPositionVectorY = positionVectorY * gs.FontSize;
                gs.IncreaseDatabase.Translate(-scaledPositionVectorX, -scaledPositionVectorY);
            }

            // calculate in-user-space transformation matrix
            PdfMatrix textMatrix = new PdfMatrix(gs.IncreaseDatabase);
            // Combines the current text position with the size matrix; with size 10, scaling 1.5
            // and rise 2, the size matrix is (15, 0, 0, 10, 0, 2).
            textMatrix.Multiply(tm);

            // add character to list of glyphs to render later
            if (gs.ProcessMemory.Count == 0)
            {
                // The first glyph of a show stores the combined matrix with its translation
                // zeroed, keeping only scale and rotation for the whole run; each glyph then adds
                // its own X and Y.
                gs.FindTreeNode = new PdfMatrix(textMatrix);
                gs.FindTreeNode.TX = 0;
                gs.FindTreeNode.TY = 0;
            }
            GlyphDisplayContext gc = new GlyphDisplayContext();
            gc.GlyphIndex = extGlyphIndex;
            gc.X = textMatrix.TX;
            gc.Y = textMatrix.TY;
            gs.ProcessMemory.Add(gc);

            // This call overwrites _numbers, and slot 2 becomes the advance used below.
            bool isVerticalWriting = gs.CloneBuilder.EnableFunction(glyphIndex, _numbers);
            double advanceWidthOrHeight = _numbers[2];

            // Vector glyph definitions are built only when TestNetwork differs from
            // LineManager.activeVersion.
            if (gs.CloneBuilder.ReplaceDirectory.AllocateStub.TestNetwork != LineManager.activeVersion)
            {
                // Skipped for glyph index 32 that maps to extended index 0 when the plugin's
                // SearchAspect equals TestPartition(3238).
                if (!(glyphIndex == 32 && extGlyphIndex == 0 && gs.CloneBuilder.ExtractPlugin.SearchAspect == NodeResolver.TestPartition(3238)))
                {
                    // For one specific BaseFont the vector glyph is built with an advance of 0;
                    // the text advance further down still uses _numbers[2].
                    if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == NodeResolver.TestPartition(3271))
                    {
                        advanceWidthOrHeight = 0;
                    }

                    // _currentPath is passed to OpenVector as its working path, so EditRegistry is
                    // called on it first.
                    _currentPath.EditRegistry();
                    GlyphDefinition glyph = gs.CloneBuilder.ReplaceDirectory.AllocateStub.OpenVector(extGlyphIndex, gs.CloneBuilder, advanceWidthOrHeight, _currentPath);
                    gc.VectorGlyph = glyph;
                }
            }

            if (gs.CloneBuilder.DetachDevice)
            {
                // Horizontal advance: (width × 0.001 × size + Tc) × Th. With a width of 500, size
                // 10, Tc 1 and Th 1, this gives (5 + 1) × 1 = 6.
                double scaledAdvanceWidthOrHeight = (_numbers[2] * 0.001 * gs.FontSize + gs.CharacterSpacing) * gs.HorizontalScaling;
                gs.IncreaseDatabase.Translate(scaledAdvanceWidthOrHeight, 0);
            }
            else
            {
                // _numbers is refilled here because EnableFunction overwrote it. The saved
                // unshifted matrix is then restored, and the advance is applied along y without
                // horizontal scaling.
                gs.CloneBuilder.ViewBookmark(glyphIndex, _numbers);
                double scaledAdvanceWidthOrHeight = _numbers[2] * 0.001 * gs.FontSize + gs.CharacterSpacing;
                gs.IncreaseDatabase = fontSpacingMatrix;
                gs.IncreaseDatabase.Translate(0, scaledAdvanceWidthOrHeight);
            }
        }
        #endregion

        #region Optional Content

        /// <summary>
        /// Decides whether a marked-content property dictionary is visible. With no
        /// optional-content configuration, or with a Type that matches neither recognised value,
        /// the answer is true.
        /// </summary>
        internal bool IsOptionalContentVisible(PdfCosDictionary ocgd, PdfLayerRenderTarget clusterTarget)
        {
            bool isVisible = true;
            if (_ocConfigDictionary != null)
            {
                string ocgdType = ocgd.GetKeyValueAsString(PdfNames.Type, "");
                if (ocgdType == NodeResolver.TestPartition(3286))
                {
                    isVisible = IsOptionalContentGroupVisible(ocgd, clusterTarget);
                }
                else if (ocgdType == NodeResolver.TestPartition(3295))
                {
                    // OCGs may be a single dictionary rather than an array; it is wrapped in a
                    // one-element array so both forms go through the same loop.
                    PdfCosArray ocgdOCGS = ocgd[PdfNames.OCGs] as PdfCosArray;
                    if (ocgdOCGS == null)
                    {
                        PdfCosDictionary ocgdOCGSdictionary = ocgd[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgdOCGSdictionary != null)
                        {
                            ocgdOCGS = new PdfCosArray();
                            ocgdOCGS.Add(ocgdOCGSdictionary);
                        }
                    }
                    if (ocgdOCGS != null)
                    {
                        // Each member group's visibility is worked out on its own before the
                        // policy combines them.
                        bool[] isVisibleArray = new bool[ocgdOCGS.Length];
                        for (int i = 0; i < ocgdOCGS.Length; ++i)
                        {
                            isVisibleArray[i] = IsOptionalContentGroupVisible(ocgdOCGS[i] as PdfCosDictionary, clusterTarget);
                        }
                        // With no P entry, the default policy is the one that is true when any
                        // member is visible.
                        string policy = ocgd.GetKeyValueAsString(PdfNames.P, NodeResolver.TestPartition(3306));
                        // The four policies are all visible, any visible, none visible and not all
                        // visible. With members (true, false) they give false, true, false and
                        // true. An unrecognised policy leaves the result true.
                        if (policy == NodeResolver.TestPartition(3319))
                        {
                            isVisible = true;
                            for (int j = 0; j < isVisibleArray.Length; ++j)
                            {
                                isVisible &= isVisibleArray[j];
                            }
                        }
                        else if (policy == NodeResolver.TestPartition(3306))
                        {
                            isVisible = false;
                            for (int k = 0; k < isVisibleArray.Length; ++k)
                            {
                                isVisible |= isVisibleArray[k];
                            }
                        }
                        else if (policy == NodeResolver.TestPartition(3332))
                        {
                            isVisible = false;
                            for (int l = 0; l < isVisibleArray.Length; ++l)
                            {
                                isVisible |= isVisibleArray[l];
                            }
                            isVisible = !isVisible;
                        }
                        else if (policy == NodeResolver.TestPartition(3347))
                        {
                            isVisible = true;
                            for (int m = 0; m < isVisibleArray.Length; ++m)
                            {
                                isVisible &= isVisibleArray[m];
                            }
                            isVisible = !isVisible;
                        }
                    }
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Works out one group's state for the render target. The custom ViewState key gives the
        /// starting value, the Usage View state overrides it, and for Print or Export the matching
        /// Usage entry overrides both. Values other than the two recognised strings leave the
        /// current answer unchanged.
        /// </summary>
        private bool IsOptionalContentGroupVisible(PdfCosDictionary ocgdDictionary, PdfLayerRenderTarget cluterTarget)
        {
            if (cluterTarget == PdfLayerRenderTarget.Default)
            {
                return true;
            }

            // Starts as true only when the custom key equals TestPartition(3362); an absent key
            // reads as an empty string and gives false.
            bool statePreference = ocgdDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, "") == NodeResolver.TestPartition(3362);

            PdfCosDictionary ocgdUsageDictionary = ocgdDictionary[PdfNames.Usage] as PdfCosDictionary;
            if (ocgdUsageDictionary != null)
            {
                PdfCosDictionary viewDictionary = ocgdUsageDictionary[PdfNames.View] as PdfCosDictionary;
                string defaultViewState;
                if (viewDictionary != null)
                {
                    defaultViewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (defaultViewState == NodeResolver.TestPartition(3362))
                    {
                        statePreference = true;
                    }
                    else if (defaultViewState == NodeResolver.TestPartition(3369))
                    {
                        statePreference = false;
                    }
                }

                PdfCosDictionary printDictionary;
                // Only Print and Export have their own usage entries; other non-default targets
                // keep the view-based answer.
                switch (cluterTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        // Print
                        printDictionary = ocgdUsageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printDictionary != null)
                        {
                            string decisionPrint = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (decisionPrint == NodeResolver.TestPartition(3362))
                            {
                                statePreference = true;
                            }
                            else if (decisionPrint == NodeResolver.TestPartition(3369))
                            {
                                statePreference = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        // Export
                        PdfCosDictionary exportDictionary = ocgdUsageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportDictionary != null)
                        {
                            string decisionExport = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (decisionExport == NodeResolver.TestPartition(3362))
                            {
                                statePreference = true;
                            }
                            else if (decisionExport == NodeResolver.TestPartition(3369))
                            {
                                statePreference = false;
                            }
                        }
                        break;
                }
            }
            return statePreference;
        }
        #endregion
    }
}
