/*
 * Interprets the operators of a PDF page content stream for rendering. The base parser calls
 * HandleOperator once per operator, and ControlProvider applies each one to a stack of
 * PdfRenderingGraphicsState objects, to one path under construction, or to a text-position matrix.
 * Finished work is handed to callback fields through Invoke: strokes, fills, clips, images,
 * shadings, forms, patterns and runs of positioned glyphs. Marked-content operators combine
 * optional-content visibility from ExitAction into _isContentRendered, which every painting and
 * showing operator checks. Fonts are cached both per parser by resource name and in a
 * caller-supplied dictionary keyed by object number. Each failure is thrown or appended to the
 * shared error list, depending on the error-handling mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Process all context and operators relative to rendering.
    /// </summary>
	internal partial class ControlProvider : PdfContentParser
	{
        /// <summary>
        /// Holds the constructor's pagesCount argument unchanged. Its only use is as the first
        /// argument of every PdfRenderingError recorded here, so all errors from one parser carry
        /// the same value.
        /// </summary>
        private int _fontResource;
        /// <summary>
        /// Pool of rendering states discarded by Q. ClearTemplate takes from it before allocating,
        /// so a stream with many q/Q pairs reuses the same few objects instead of creating one per
        /// save.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> _renderingGraphicsStates;
        /// <summary>
        /// Error list owned by the caller and appended to in place. In the modes that do not throw,
        /// it is the only record of the problems found in the stream.
        /// </summary>
        private List<PdfRenderingError> _errors;
        private bool _isContentRenderedForLayer;
        /// <summary>
        /// Holds the constructor's contentHeight value, passed on unchanged to
        /// GraphicSoftMask.FindComponent and GraphicShading.AllocatePartition when soft masks and
        /// shadings are built.
        /// </summary>
        private int _nameCount;
        /// <summary>
        /// Optional content properties from the caller. When null, ExitAction reports every
        /// marked-content section as visible.
        /// </summary>
        private PdfCosDictionary _optionalContentProps;
        /// <summary>
        /// Target whose usage entries decide layer visibility. At its default value, BDC, BMC and
        /// EMC leave the visibility stack and _isContentRendered untouched.
        /// </summary>
        private PdfLayerRenderTarget _layerRenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC section. The top entry is the visibility inside the
        /// innermost section, and EMC falls back to the entry beneath it, or to true when the stack
        /// is empty.
        /// </summary>
        private Stack<bool> _layerContextStack;
        /// <summary>
        /// Gate checked by the painting, shading, XObject, inline image and text-showing branches.
        /// It becomes false inside a marked-content section whose optional content is hidden.
        /// </summary>
        private bool _isContentRendered;
        private string padLeft;
        /// <summary>
        /// Scratch buffer of 64 doubles, filled by the font metric calls in FreeOptions. Only
        /// indexes 2, 3 and 4 are read, and each call overwrites them, so a value must be read
        /// before the next metric call.
        /// </summary>
        private double[] _contentRenderedCoords;
        /// <summary>
        /// Path built by m, l, re, c, v, y and h. FreeOptions also uses the same object as the
        /// target for glyph outlines, which is why PrintAspect calls DisconnectFile on it after
        /// text.
        /// </summary>
        private ExtensibleGraphicPath _currentPath;
        /// <summary>
        /// Clip set by W or W*. It waits until the next painting operator or n applies it through
        /// parentId. It is the same object as _currentPath, so it must be applied before
        /// NavigateConfig starts the next path.
        /// </summary>
        private ExtensibleGraphicPath _lastGraphicsPath;
        /// <summary>
        /// Fill rule paired with _lastGraphicsPath: Winding after W, EvenOdd after W*.
        /// </summary>
        private PdfFillMode _lastGraphicsFillMode;
        /// <summary>
        /// Value exposed through SortStream. The first constructor starts it at 0 and the second at
        /// the initial state's ClipDepth, and no operator changes it.
        /// </summary>
        private int _tokenCount;
        /// <summary>
        /// Counter raised by one on every BT and stored in that state's QuoteDeployment, so each
        /// text object gets a new number. The second constructor continues from the initial state's
        /// QuoteDeployment instead of restarting at zero.
        /// </summary>
        private int _lastXObjectSurface;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode for image XObjects and to
        /// HandleInlineImage for inline images. It is reachable through ListControl, and neither
        /// constructor assigns it.
        /// </summary>
        protected PdfImageDecoderContext sessionPosition;
        /// <summary>
        /// Error mode consulted on every failure path. Both constructors set
        /// IgnorePageContentErrors, and ConnectTextFile can change it between operators.
        /// </summary>
        private PdfRenderingErrorHandling _errorHandling;
        /// <summary>
        /// Passed to the TemplateDesigner factory calls when EnableGroup builds a font.
        /// </summary>
        internal PdfFontSubstitution currentReason;
        /// <summary>
        /// Invoked for S and s with the current path and the top state. Like the other callback
        /// fields below, it is assigned outside the constructors and called with no null check.
        /// </summary>
        internal ConfigSite lineHandle;
        /// <summary>
        /// Invoked for f, F and f* with the current path, the top state and the operator's fill
        /// rule.
        /// </summary>
        internal LineFactory idID;
        /// <summary>
        /// Invoked for b, b*, B and B* with the current path, the top state and the operator's fill
        /// rule.
        /// </summary>
        internal DeviceEditor syncObject;
        /// <summary>
        /// Applies a clip. It is called with a pending W/W* path after painting or on n (last
        /// argument false), and with the state's AddReference path at ET (last argument true).
        /// </summary>
        internal DatabaseStack parentId;
        /// <summary>
        /// Invoked with the newly pushed state after q or GS.
        /// </summary>
        internal MenuConverter queryToken;
        /// <summary>
        /// Invoked with the state that is current again after Q has popped one.
        /// </summary>
        internal AddinAttribute messageSet;
        /// <summary>
        /// Invoked for sh with the shading built from the named resource.
        /// </summary>
        internal IconSettings versionHandle;
        /// <summary>
        /// Invoked after gs has updated line settings, alphas and soft mask, before the blend mode
        /// is read.
        /// </summary>
        internal Project cancelList;
        /// <summary>
        /// Invoked after gs, only when a blend mode name parsed into PdfBlendMode.
        /// </summary>
        internal ContextEditor nextNames;
        /// <summary>
        /// Receives images that are not masks, both from Do and from inline images.
        /// </summary>
        internal XmlFileToken userData;
        /// <summary>
        /// Receives image masks from Do and inline images. Their ImageRenderingSurface is built
        /// with true, and other images with false.
        /// </summary>
        internal XmlFileToken outputAvailable;
        /// <summary>
        /// Invoked for an XObject whose Subtype takes the non-image branch of Do, while its Parent
        /// entry temporarily points at the current container.
        /// </summary>
        internal OptionsScope url;
        /// <summary>
        /// Invoked for PatternType 1 patterns chosen by SCN or scn. The boolean is true on the
        /// stroke side and false on the fill side.
        /// </summary>
        internal NetworkSet urlPosition;
        /// <summary>
        /// Invoked once per text-showing operator, after all glyphs of its operand are placed in
        /// the state's PrintDialog list.
        /// </summary>
        internal TreeNodeLoader namesCount;
        private Dictionary<string, PdfColorSpace> _colorSpaceResources;
        /// <summary>
        /// Fonts built by EnableGroup in this parser, keyed by a fixed prefix plus the resource
        /// name. The cache lives as long as this parser.
        /// </summary>
        private Dictionary<string, object> _fontCollections;
        /// <summary>
        /// Font cache supplied by the caller and keyed by the font dictionary's original object
        /// number. Parsers given the same dictionary reuse one another's fonts. Object number 0 is
        /// never stored or looked up.
        /// </summary>
        private Dictionary<long, object> _documentFonts;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errors">List to store render errors.</param>
        internal ControlProvider(Dictionary<long, object> dictionary, int pagesCount, List<PdfRenderingError> errors, byte[] imageDecoderContext, ExtensibleGraphicPath graphicsPathCache, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProps, bool isContentRenderedForLayer, int contentHeight) 
            : base(null, imageDecoderContext)
        {
            // Prepares parsing from a fresh rendering state. The error list, layer settings and
            // shared font cache come from the caller, and the error mode starts as
            // IgnorePageContentErrors.
            padLeft  = System.Guid.NewGuid().ToString();

            // The base class starts with a plain graphics state. It is replaced by a
            // PdfRenderingGraphicsState because the operator branches cast the top of the stack to
            // that type.
            PdfGraphicsState defState = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A caller-supplied path object is reused after DisconnectFile is called on it, so
            // that object is shared with the caller for as long as this parser builds paths.
            if (graphicsPathCache == null)
            {
                _currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                _currentPath = graphicsPathCache;
                _currentPath.DisconnectFile();
            }

            _colorSpaceResources = new Dictionary<string, PdfColorSpace>();
            _fontCollections     = new Dictionary<string, object>();
            _documentFonts       = dictionary;

            _contentRenderedCoords = new double[64];

            _layerRenderTarget  = layerRenderTarget;
            _layerContextStack  = new Stack<bool>();
            // Content counts as visible until a BDC finds hidden optional content.
            _isContentRendered  = true;
            _isContentRenderedForLayer       = isContentRenderedForLayer;
            _fontResource                    = pagesCount;
            _errors                          = errors;
            _optionalContentProps            = optionalContentProps;
            _renderingGraphicsStates         = new Stack<PdfRenderingGraphicsState>();
            _tokenCount                      = 0;
            _lastXObjectSurface              = 0;
            _errorHandling                   = PdfRenderingErrorHandling.IgnorePageContentErrors;
            _nameCount                       = contentHeight;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal ControlProvider(PdfRenderingGraphicsState initialRenderingGraphicsState, Dictionary<long, object> dictionary, int pagesCount, List<PdfRenderingError> errors, byte[] imageDecoderContext, ExtensibleGraphicPath graphicsPathCache, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProps, bool isContentRenderedForLayer, int contentHeight)
            : base(null, initialRenderingGraphicsState, imageDecoderContext)
        {
            // Starts from a copy of a given rendering state. The pool must exist before
            // ClearTemplate reads its Count two lines below, which is why it is created first
            // here, unlike in the other constructor.
            _renderingGraphicsStates = new Stack<PdfRenderingGraphicsState>();
            padLeft = System.Guid.NewGuid().ToString();

            PdfGraphicsState defState = graphicsState.Pop();
            // The pool is still empty, so ClearTemplate allocates a new state and copies the
            // initial one into it. The caller's object itself is never pushed or changed by later
            // operators.
            graphicsState.Push(ClearTemplate(initialRenderingGraphicsState));

            if (graphicsPathCache == null)
            {
                _currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                _currentPath = graphicsPathCache;
                _currentPath.DisconnectFile();
            }

            _colorSpaceResources = new Dictionary<string, PdfColorSpace>();
            _fontCollections     = new Dictionary<string, object>();
            _documentFonts       = dictionary;

            _contentRenderedCoords = new double[64];

            // Both counters continue from the initial state, so BT numbers issued here follow the
            // ones already used by that state.
            _tokenCount                      = initialRenderingGraphicsState.ClipDepth;
            _lastXObjectSurface              = initialRenderingGraphicsState.QuoteDeployment;
            _errorHandling                   = PdfRenderingErrorHandling.IgnorePageContentErrors;

            _fontResource                    = pagesCount;
            _errors                          = errors;

            _layerRenderTarget               = layerRenderTarget;
            _optionalContentProps            = optionalContentProps;
            _layerContextStack               = new Stack<bool>();
            _isContentRendered               = true;
            _isContentRenderedForLayer       = isContentRenderedForLayer;
            _nameCount                       = contentHeight;
        }

        /// <summary>
        /// Read and write access to the value seeded from ClipDepth. The operator handling never
        /// changes it.
        /// </summary>
        internal int SortStream
        {
            get
            {
                return _tokenCount;
            }
            set
            {
                _tokenCount = value;
            }
        }

        /// <summary>
        /// Exposes the BT counter, so a caller can read how many text objects have been numbered
        /// once parsing ends.
        /// </summary>
        internal int ExitOutline
        {
            get
            {
                return _lastXObjectSurface;
            }
            set
            {
                _lastXObjectSurface = value;
            }
        }

        /// <summary>
        /// Must be set before any image operator runs if decoding needs a context, because neither
        /// constructor assigns one.
        /// </summary>
        internal PdfImageDecoderContext ListControl
        {
            get
            {
                return sessionPosition;
            }
            set
            {
                sessionPosition = value;
            }
        }

        /// <summary>
        /// A new mode affects only later operators. Errors already recorded stay in the list.
        /// </summary>
        internal PdfRenderingErrorHandling ConnectTextFile
        {
            get
            {
                return _errorHandling;
            }
            set
            {
                _errorHandling = value;
            }
        }

        /// <summary>
        /// Clears a graphics state.
        /// </summary>
        /// <param name="state">Rendering graphics state.</param>
        private PdfRenderingGraphicsState ClearTemplate(PdfRenderingGraphicsState state)
        {
            // Supplies the state pushed for q, GS or construction: a state pooled by Q when one
            // exists, otherwise a new one. Either way UpdateFromGraphicsState fills it from the
            // given state, so the new top is a separate object rather than the given state itself.
            PdfRenderingGraphicsState graphicsState;

            if (_renderingGraphicsStates.Count == 0)
            {
                graphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                graphicsState = _renderingGraphicsStates.Pop();
            }

            graphicsState.UpdateFromGraphicsState(state);

            return graphicsState;
        }

        /// <summary>
        /// Ends the current path. It drops any pending clip and calls OpenRegistry on the path.
        /// Every painting operator and n call it last, after their callbacks have used the path.
        /// </summary>
        private void NavigateConfig()
        {
            _lastGraphicsPath = null;
            _currentPath.OpenRegistry();
        }

        #region PdfContentParser members overriden

        /// <summary>
        /// Called by the base parser for each operator. In every branch, numeric operands start at
        /// index 1 of doubleOperands, while names and arrays come in objectOperands. ancestors is
        /// passed on to pattern and form callbacks. Operands are validated first, then
        /// marked-content operators adjust visibility, and one if/else chain applies the operator.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // With ThrowExceptionForAnyErrors or ThrowException, an invalid operator throws at
            // once and is not recorded. Any other mode records InvalidPageContentOperator.
            // IgnorePageContentErrors and IgnoreAllErrors then throw as well, while other modes
            // return and skip only this operator.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string errorMessage = string.Format(ProjectEventArgs.ConnectActivity(27691), op, doubleOperands[0], objectOperands.Count);

                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                    _errorHandling == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                    _errors.Add(error);
                    if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                        _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
                return;
            }

            // BDC matters only while layer filtering is active. Visibility starts true and is
            // narrowed by ExitAction only when there are at least two operands, the first is a
            // name equal to one fixed string, and the second names a property resource. Otherwise
            // the section just inherits the surrounding visibility.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (_layerRenderTarget != default(PdfLayerRenderTarget))
                {
                    bool status = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName typeName = objectOperands[0] as PdfCosName;
                        if (typeName != null)
                        {
                            if (typeName.Value == ProjectEventArgs.ConnectActivity(27901))
                            {
                                PdfCosName objName = objectOperands[1] as PdfCosName;
                                if (objName != null)
                                {
                                    PdfCosDictionary oc = (PdfCosDictionary)((PdfContentStreamContainer)context).GetPropertyResource(objName);
                                    if (oc != null)
                                    {
                                        status = ExitAction(oc, _layerRenderTarget);
                                    }
                                }
                            }
                        }
                    }
                    // Combining with the current value keeps a visible section inside a hidden one
                    // hidden. Example: outer BDC hidden pushes false, and an inner visible BDC
                    // pushes false && true, which is false.
                    _layerContextStack.Push(status && _isContentRendered);
                    _isContentRendered = status && _isContentRendered;
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (_layerRenderTarget != default(PdfLayerRenderTarget))
                {
                    // BMC carries no optional content, so it repeats the enclosing visibility, or
                    // true at top level. _isContentRendered already equals that value and is left
                    // alone.
                    bool subPathStatus = _layerContextStack.Count > 0 ? _layerContextStack.Peek() : true;
                    _layerContextStack.Push(subPathStatus);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                if (_layerRenderTarget != default(PdfLayerRenderTarget))
                {
                    // An EMC on an empty stack is tolerated. Example: hidden BDC, BMC, EMC, EMC.
                    // The first EMC leaves false on top, so content stays hidden. The second
                    // empties the stack, so content is visible again.
                    if (_layerContextStack.Count > 0)
                    {
                        bool status = _layerContextStack.Pop();
                    }
                    _isContentRendered = _layerContextStack.Count > 0 ? _layerContextStack.Peek() : true;
                }
            }
            

            //Operators
            if ((op == PdfContentStreamOperatorType.q) || (op == PdfContentStreamOperatorType.GS))
            {
                PdfRenderingGraphicsState prevRenderingGraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();
                graphicsState.Push(ClearTemplate(prevRenderingGraphicsState));

                queryToken.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Q drops any pending clip. The bottom state is never popped: with one state left,
                // the restore is reported as TooManyGraphicsStateRestores instead. A popped state
                // goes back to the pool for ClearTemplate.
                _lastGraphicsPath = null;
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState poped = graphicsState.Peek();
                    graphicsState.Pop();
                    _renderingGraphicsStates.Push(poped as PdfRenderingGraphicsState);

                    poped = graphicsState.Peek();
                    messageSet.Invoke(poped as PdfRenderingGraphicsState);
                }
                else
                {
                    // Same rules as for an invalid operator. It throws without recording in the
                    // two Throw modes. Otherwise it records, and IgnorePageContentErrors and
                    // IgnoreAllErrors also throw after recording.
                    if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                        _errorHandling == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new PdfInvalidPageContentException(ProjectEventArgs.ConnectActivity(27908));
                    }
                    else
                    {
                        PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.TooManyGraphicsStateRestores, ProjectEventArgs.ConnectActivity(27908));
                        _errors.Add(error);
                        if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                            _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Applies the named graphics-state parameter dictionary to the top state in place.
                // See ToggleAssembly.
                PdfCosName stateName = objectOperands[0] as PdfCosName;
                ToggleAssembly(stateName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS and cs only select a color space by name. RG, K and G call ReduceToolbar
                // before reading StrokeColorSpace, and rg, k and g call ClonePackage before
                // FillColorSpace, so these are the stroke and fill selectors. Color values come
                // later from SC/SCN/sc/scn.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                ReduceToolbar(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                ClonePackage(colorSpaceName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                // Copies exactly as many operands as the stroke space has components, starting at
                // index 1. Example: in a three-component space, operands 1 to 3 become the color
                // and any further operands are ignored.
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.StrokeColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // With no stroke color space, SCN does nothing. In a Pattern space the pattern
                // name is recorded and the pattern resource decides the rest. Any other space is
                // handled like SC.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            // PatternType defaults to 0 when missing, so such a pattern matches
                            // neither branch and only its name is kept. A pattern that is not
                            // found leaves the same result.
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                // PaintType defaults to 1. For PaintType 2, which in PDF is an
                                // uncolored tiling pattern, four operands from index 1 are stored
                                // as the stroke color before the pattern goes to urlPosition. It
                                // is always four values, whatever the underlying space.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] colorComponents = new double[4];
                                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                                    state.StrokeColor = colorComponents;
                                }

                                urlPosition.Invoke(pattern, state as PdfRenderingGraphicsState, true, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = IncreaseCommand(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                        state.StrokeColor = colorComponents;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // Fill counterpart of SC, sized by the fill color space.
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.FillColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Fill counterpart of SCN with the same pattern rules. urlPosition receives false
                // here to mark the fill side.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.FillColorSpace != null)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);

                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] colorComponents = new double[4];
                                    Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                                    state.FillColor = colorComponents;
                                }

                                urlPosition.Invoke(pattern, state as PdfRenderingGraphicsState, false, ancestors);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = IncreaseCommand(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                        state.FillColor = colorComponents;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The device space is selected first, so ColorComponentCount then gives 3 for RG,
                // 4 for K and 1 for G, and that many operands are copied from index 1.
                ReduceToolbar(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.StrokeColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Fill counterparts of RG, K and G. ClonePackage selects the fill space before
                // FillColorSpace is read.
                ClonePackage(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.FillColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                ReduceToolbar(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.StrokeColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                ClonePackage(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.FillColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                ReduceToolbar(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.StrokeColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                ClonePackage(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
                state.FillColor = colorComponents;
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six operands, in PDF order a b c d e f, form a matrix that is combined into
                // the top state's CTM in place.
                PdfMatrix modification = new PdfMatrix(doubleOperands[1],
                    doubleOperands[2],
                    doubleOperands[3],
                    doubleOperands[4],
                    doubleOperands[5],
                    doubleOperands[6]);

                graphicsState.Peek().CTM.Multiply(modification, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // Path construction only adds to _currentPath. Nothing is drawn until a painting
                // operator hands the path to a callback.
                _currentPath.EditDatabase(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                _currentPath.UpdateTemplate(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // A rectangle becomes four points. Example: x 10, y 20, w 30, h 5 gives corners
                // (10,20), (40,20), (40,25) and (10,25).
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double w = doubleOperands[3];
                double h = doubleOperands[4];

                _currentPath.EditDatabase(x, y);
                _currentPath.UpdateTemplate(x + w, y);
                _currentPath.UpdateTemplate(x + w, y + h);
                _currentPath.UpdateTemplate(x, y + h);

                // After the close call, ChangePlugin is called with the starting corner (x, y).
                _currentPath.GenerateToolbar();
                _currentPath.ChangePlugin(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes two control points and an end point, six values in all. v and y each
                // pass four values to their own path methods.
                _currentPath.RemoveAssistant(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                _currentPath.RegisterGroup(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                _currentPath.PrintToolbar(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // GenerateToolbar is the same close call used by re, s, b and b*.
                _currentPath.GenerateToolbar();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip. Unlike the painting
                // operators, it does so even while content is hidden.
                if (_lastGraphicsPath != null)
                {
                    parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                    _lastGraphicsPath = null;
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // Line style operators write straight into the top state. The casts for j and J
                // truncate first, so an operand of 1.7 becomes 1.
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // The phase comes from the numeric operand. The dash array comes from the first
                // object operand, turned into numbers by ContextStack.ConnectActivity.
                PdfGraphicsState state = graphicsState.Peek();
                state.DashPhase = doubleOperands[1];
                state.DashPattern = ContextStack.ConnectActivity(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Each painting operator has the same shape. When visible, it paints the path,
                // then applies any clip set by W/W* before it, then always ends the path. The clip
                // is applied after painting, so it does not limit this paint. When hidden,
                // NavigateConfig discards the pending clip.
                if (_isContentRendered)
                {
                    lineHandle.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                if (_isContentRendered)
                {
                    // s closes the path first, then strokes like S.
                    _currentPath.GenerateToolbar();
                    lineHandle.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if ((op == PdfContentStreamOperatorType.F) || (op == PdfContentStreamOperatorType.f))//f, F
            {
                // F is treated exactly like f, filling with the Winding rule.
                if (_isContentRendered)
                {
                    idID.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.f_asterisk)
            {
                // Same as f but with the EvenOdd rule.
                if (_isContentRendered)
                {
                    idID.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.b)//b
            {
                if (_isContentRendered)
                {
                    // b and b* close the path before filling and stroking. B and B* paint the path
                    // as it stands.
                    _currentPath.GenerateToolbar();
                    syncObject.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.b_asterisk)
            {
                if (_isContentRendered)
                {
                    _currentPath.GenerateToolbar();
                    syncObject.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.B)//B
            {
                if (_isContentRendered)
                {
                    // Fill and stroke through syncObject with the Winding rule, then apply a
                    // pending clip and end the path.
                    syncObject.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }
                }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.B_asterisk)
            {
                if (_isContentRendered)
                {
                    // EvenOdd variant of B, otherwise the same steps.
                    syncObject.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                    if (_lastGraphicsPath != null)
                    {
                        parentId.Invoke(_lastGraphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, _lastGraphicsFillMode, false);
                        _lastGraphicsPath = null;
                    }

                    }

                NavigateConfig();
            }
            else if (op == PdfContentStreamOperatorType.W)
            {
                // PointsCount counts coordinates, as Points is read as an x, y pair at
                // PointsStart. A count of 2 is therefore one point. When its first operator code
                // is 0, a line back to that same point is added and closed before the path becomes
                // the clip.
                if (_currentPath.PointsCount == 2)
                {
                    if (_currentPath.Operators[_currentPath.OperatorsStart] == 0)
                    {
                        _currentPath.UpdateTemplate(_currentPath.Points[_currentPath.PointsStart], _currentPath.Points[_currentPath.PointsStart + 1]);
                        _currentPath.GenerateToolbar();
                    }
                }

                _lastGraphicsPath = _currentPath;
                _lastGraphicsFillMode = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.W_asterisk)
            {
                // Unlike W, a one-point path whose first operator code is 0 is not completed here.
                // The operator returns and no clip is recorded, so an earlier pending clip stays
                // as it was.
                if (_currentPath.PointsCount == 2)
                {
                    if (_currentPath.Operators[_currentPath.OperatorsStart] == 0)
                    {
                        return;
                    }
                }

                _lastGraphicsPath = _currentPath;
                _lastGraphicsFillMode = PdfFillMode.EvenOdd;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // The shading is looked up by name. A shading resource has no PatternType key, so
                // IncreaseCommand gives it an identity Matrix and a copy of the current CTM.
                if (_isContentRendered)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = IncreaseCommand(graphicsState.Peek(), shadingName);
                    versionHandle.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Hidden content skips the XObject entirely, so a missing or broken XObject inside
                // a hidden section is never reported.
                if (!(_isContentRendered))
                {
                    return;
                }

                    PdfCosName xobjectname = objectOperands[0] as PdfCosName;
                    // Looked up in the current container's resources. Three failures are reported
                    // below: no object, an object that is not a stream, and a stream with no data.
                    PdfCosObject xobject = ((PdfContentStreamContainer)context).GetXObjectResource(xobjectname);

                    if (xobject != null)
                    {
                        PdfCosStream xobjectstream = xobject as PdfCosStream;
                        if (xobjectstream == null)
                        {
                            // Only ThrowExceptionForAnyErrors throws without recording. The listed
                            // modes record InvalidObjectType, and IgnoreAllErrors then throws.
                            // Under ThrowException the error is recorded and processing goes on.
                            if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            {
                                throw new PdfInvalidDataException(ProjectEventArgs.ConnectActivity(28038) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28055));
                            }
                            else
                            {
                                switch (_errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        {
                                            PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.InvalidObjectType, ProjectEventArgs.ConnectActivity(28038) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28055));
                                            _errors.Add(error);
                                            if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(error.Message);
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Missing or zero-length data is reported but does not stop
                            // processing. The Subtype is still checked, and the decoder is still
                            // called for an image.
                            if ((xobjectstream.InternalStream == null) || (xobjectstream.InternalStream.Length == 0))
                            {
                                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                                {
                                    throw new PdfInvalidDataException(ProjectEventArgs.ConnectActivity(28102) + xobjectname.Value);
                                }
                                else
                                {
                                    switch (_errorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            {
                                                PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.MissingImageData, ProjectEventArgs.ConnectActivity(28102) + xobjectname.Value);
                                                _errors.Add(error);
                                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(error.Message);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }

                            // A stream without a Subtype name is skipped silently.
                            PdfCosName subtype = xobjectstream[PdfNames.Subtype] as PdfCosName;
                            if (subtype == null)
                            {
                                return;
                            }

                            // Image branch. A decoded image with an ImageStream goes to
                            // outputAvailable if it is a mask and to userData otherwise. The
                            // return skips the error report, which is reached only when decoding
                            // yields null or no ImageStream.
                            if (subtype.Value == ProjectEventArgs.ConnectActivity(28153))
                            {
                                PdfVisualImage surface = PdfImageDecoder.Decode(xobjectstream, true, true, false, sessionPosition);

                                if (surface != null)
                                {
                                    if (surface.ImageStream != null)
                                    {
                                        if (surface.IsImageMask)
                                        {
                                            outputAvailable.Invoke(new GraphicImage(new ImageRenderingSurface(surface, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            userData.Invoke(new GraphicImage(new ImageRenderingSurface(surface, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        return;
                                    }
                                }
                                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                                {
                                    throw new PdfInvalidDataException(ProjectEventArgs.ConnectActivity(28166) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28201));
                                }
                                else
                                {
                                    switch (_errorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            {
                                                PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.MissingImageData, ProjectEventArgs.ConnectActivity(28166) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28201));
                                                _errors.Add(error);
                                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                                {
                                                    throw new PdfInvalidDataException(error.Message);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            else if (subtype.Value == ProjectEventArgs.ConnectActivity(28244))
                            {
                                // Parent is set to the current container only for the duration of
                                // the callback and set back to null afterwards. The XObject
                                // dictionary therefore keeps no link to this container once
                                // drawing returns normally.
                                xobjectstream[PdfNames.Parent] = ((PdfContentStreamContainer)context).ContentStreamContainer;
                                url.Invoke(xobjectstream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                                xobjectstream[PdfNames.Parent] = null;
                            }
                        }
                    }
                    else
                    {
                        // No object under that name. Reported as MissingObject by the same rules
                        // as the other Do failures.
                        if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidDataException(ProjectEventArgs.ConnectActivity(28038) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28255));
                        }
                        else
                        {
                            switch (_errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.MissingObject, ProjectEventArgs.ConnectActivity(28038) + xobjectname.Value + ProjectEventArgs.ConnectActivity(28255));
                                        _errors.Add(error);
                                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
            }
            else if (op == PdfContentStreamOperatorType.BI)//Inline image
            {
                    // HandleInlineImage runs before the visibility check, so an inline image is
                    // decoded even inside hidden content. Only the hand-off to callbacks and the
                    // error report are skipped.
                    PdfVisualImage surface = HandleInlineImage(context as PdfContentStreamContainer, null, true, sessionPosition);
                if (!(_isContentRendered))
                {
                    return;
                }
                    if (surface != null)
                    {
                        if (surface.ImageStream != null)
                        {
                            if (surface.IsImageMask)
                            {
                                outputAvailable.Invoke(new GraphicImage(new ImageRenderingSurface(surface, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                userData.Invoke(new GraphicImage(new ImageRenderingSurface(surface, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            return;
                        }
                    }

                    // Reached when no usable image came back. Reported as MissingImageData by the
                    // same rules as the Do image failures.
                    if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidDataException(ProjectEventArgs.ConnectActivity(28294));
                    }
                    else
                    {
                        switch (_errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.MissingImageData, ProjectEventArgs.ConnectActivity(28294));
                                    _errors.Add(error);
                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                }
                                break;
                        }
                    }
            }
            else if (op == PdfContentStreamOperatorType.BT)//text operators
            {
                // Each BT takes the next number. Example: after four text objects, the counter
                // goes from 4 to 5 and the state's QuoteDeployment becomes 5.
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                _lastXObjectSurface++;
                state.QuoteDeployment = _lastXObjectSurface;

                // Tm and Tlm start as one shared identity matrix. FormatCondition, the position
                // that each glyph advances, is a separate identity matrix.
                state.Tm = new PdfMatrix();
                state.Tlm = state.Tm;
                state.FormatCondition = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                // A text clip gathered in AddReference during the text object is applied once
                // here, with the Winding rule and true as the last argument. It is then cleared,
                // so a second ET does not apply it again.
                if (state.AddReference != null)
                {
                    parentId.Invoke(state.AddReference, state, PdfFillMode.Winding, true);
                    state.AddReference = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Both matrices become the operand matrix, one object for the two. The glyph
                // position starts at a copy, so glyph advances never move the line matrix.
                PdfMatrix mat = new PdfMatrix(doubleOperands[1],
                    doubleOperands[2],
                    doubleOperands[3],
                    doubleOperands[4],
                    doubleOperands[5],
                    doubleOperands[6]);

                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tm = mat;
                state.Tlm = mat;
                state.FormatCondition = new PdfMatrix(mat);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                // Truncated to an integer before conversion to PdfTextRenderingMode.
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Stored as a fraction. Example: Tz 50 gives 0.5, which halves glyph widths and
                // horizontal advances.
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
            }
            else if (op == PdfContentStreamOperatorType.Ts)
            {
                graphicsState.Peek().TextRise = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tc)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tw)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.TL)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Td)
            {
                // Td moves the line matrix in place, then resets Tm and the glyph position to
                // fresh copies of it. Text shown on the previous line does not shift the start of
                // the new one.
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FormatCondition = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                // TD also sets leading to minus the vertical offset. Example: TD 0 -14 sets
                // TextLeading to 14, so a later T* moves by (0, -14) again.
                state.TextLeading = -doubleOperands[2];
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FormatCondition = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.PlusT)
            {
                // T* moves the line matrix by minus the current leading, then resets Tm and the
                // glyph position like Td.
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tlm.Translate(0, -state.TextLeading);
                state.Tm = new PdfMatrix(state.Tlm);
                state.FormatCondition = new PdfMatrix(state.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // The font is resolved once at Tf, not at every show. A null result leaves
                // UnregisterProcess null, and PrintAspect then shows nothing until another Tf.
                PdfCosName fontname = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];

                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.UnregisterProcess = EnableGroup(state, fontname);
                state.FontSize = fontSize;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // Both go through PrintAspect, which tells a single string from a TJ array by
                // object type.
                if (_isContentRendered)
                {
                    PrintAspect(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.plusq)
            {
                // ' moves to the next line like T* and then shows the string. Here the line move
                // happens only when content is visible.
                if (_isContentRendered)
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.FormatCondition = new PdfMatrix(state.Tlm);

                    PrintAspect(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.doublequote)
            {
                // The first two numeric operands set word and character spacing before the line
                // move. Both values stay in the state for later text.
                if (_isContentRendered)
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.FormatCondition = new PdfMatrix(state.Tlm);

                    PrintAspect(objectOperands[0]);
                }
            }
            else if (Enum.IsDefined(typeof(PdfContentStreamOperatorType), op) == false)
            {
                // Reached only for an operator value outside the enum. The two Throw modes throw
                // without recording. The other listed modes record InvalidPageContentToken, and
                // IgnoreAllErrors and IgnorePageContentErrors then throw.
                string errorMessage = ProjectEventArgs.ConnectActivity(28379);
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    case PdfRenderingErrorHandling.ThrowException:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:

                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:

                        PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                        _errors.Add(error);
                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                            _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Nothing is done at the end of the stream. A pending clip, pooled states and font caches
        /// are left as they are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }
        #endregion

        #region HandleXXX
        /// <summary>
        /// Applies a named graphics-state parameter dictionary onto the given state. Each numeric
        /// entry falls back to the state's current value when absent, so only keys present change
        /// anything. A missing resource leaves the state untouched and calls no callback.
        /// </summary>
        private void ToggleAssembly(PdfCosName stateName, PdfGraphicsState graphicsState)
        {
            PdfCosDictionary gs = (PdfCosDictionary)((PdfContentStreamContainer)context).GetGraphicsStateResource(stateName);
            if (gs != null)
            {
                graphicsState.LineWidth = gs.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                // Cap and join go through int and back to the enum, so a fractional entry is
                // truncated.
                graphicsState.LineCap = (PdfLineCap)(int)gs.GetKeyValueAsNumber(PdfNames.LC, (int)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(int)gs.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicsState.LineJoin);
                graphicsState.MiterLimit = gs.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);
                graphicsState.FillAlpha = gs.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = gs.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // An SMask dictionary builds a new soft mask. A name equal to one fixed string
                // clears the mask. Any other name, or no entry, keeps the current mask.
                PdfCosObject smask = gs[PdfNames.SMask];

                PdfCosDictionary sm = smask as PdfCosDictionary;
                if (sm != null)
                {
                    (graphicsState as PdfRenderingGraphicsState).PrintAddin = GraphicSoftMask.FindComponent(sm, _nameCount);                    
                }
                else
                {
                    PdfCosName sn = smask as PdfCosName;
                    if (sn != null)
                    {
                        if (sn.Value == ProjectEventArgs.ConnectActivity(28452))
                        {
                            (graphicsState as PdfRenderingGraphicsState).PrintAddin = null;
                        }
                    }
                }

                // Runs after the line, alpha and mask updates and before the blend mode is read,
                // so it sees the new values but the old blend mode.
                cancelList.Invoke(graphicsState as PdfRenderingGraphicsState);

                // BM is read as a string with a fixed default, and one particular value is
                // replaced by that default. The first character is dropped and the rest parsed
                // case-insensitively. Any exception, for example an empty string or a name that is
                // not an enum member, is swallowed: BlendMode keeps its old value and nextNames is
                // not called.
                try
                {
                    string blendModeName = gs.GetKeyValueAsString(PdfNames.BM, ProjectEventArgs.ConnectActivity(28463));
                    if (blendModeName == ProjectEventArgs.ConnectActivity(28478))
                    {
                        blendModeName = ProjectEventArgs.ConnectActivity(28463);
                    }

                    graphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
                    nextNames.Invoke((graphicsState as PdfRenderingGraphicsState));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds a shading by resource name and builds it with the dictionary overload. A missing
        /// resource gives a null dictionary and therefore a null shading.
        /// </summary>
        private GraphicShading IncreaseCommand(PdfGraphicsState graphicsState, PdfCosName shadingName)
        {
            PdfCosDictionary shadingdict = (PdfCosDictionary)((PdfContentStreamContainer)context).GetShadingResource(shadingName);
            return IncreaseCommand(graphicsState, shadingdict);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary, which is recognised by its
        /// PatternType key. For a pattern, its optional Matrix is read and its Shading entry
        /// replaces the dictionary. The result is null when nothing usable remains, for example a
        /// pattern without a Shading dictionary.
        /// </summary>
        private GraphicShading IncreaseCommand(PdfGraphicsState graphicsState, PdfCosDictionary shadingdict)
        {
            GraphicShading shading = null;
            PdfMatrix matrix = null;

            if (shadingdict != null)
            {
                //such shading dictionary using type 2 pattern dictionary
                if (shadingdict[PdfNames.PatternType] != null)
                {
                    PdfCosArray array = shadingdict[PdfNames.Matrix] as PdfCosArray;
                    if (array != null)
                    {
                        // The six numbers become one matrix used as both the shading's Matrix and
                        // CTM, so the current CTM plays no part in that case.
                        double[] arr = ContextStack.ConnectActivity(array);
                        matrix = new PdfMatrix(arr[0], arr[1], arr[2], arr[3], arr[4], arr[5]);
                    }
                    shadingdict = shadingdict[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingdict != null)
                {
                    shading = GraphicShading.AllocatePartition(shadingdict, _nameCount);   
                }
            }

            if (shading != null)
            {
                if (matrix != null)
                {
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
                }
                else //default matrix is identity matrix and calculated in CTM space
                {
                    // Without a pattern matrix, Matrix is identity and CTM is a copy of the
                    // current CTM. A later cm on the state therefore does not move a shading
                    // already built.
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(graphicsState.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Returns the font object for a Tf name and stores the font dictionary on the state.
        /// Lookup order: this parser's cache by resource name, then the shared cache by object
        /// number, then a new font chosen by subtype. A non-null new font is cached in both places.
        /// </summary>
        private PaneEditor EnableGroup(PdfGraphicsState graphicsState, PdfCosName fontName)
        {
            PaneEditor dfont = null;

            string fontResourceName = ProjectEventArgs.ConnectActivity(28518) + fontName.Value;

            long objNumber = 0;

            PdfCosDictionary fontDict = (PdfCosDictionary)((PdfContentStreamContainer)context).GetFontResource(fontName);
            // A missing font is reported as MissingObject. It throws at once only in
            // ThrowExceptionForAnyErrors, and after recording in IgnoreAllErrors. Otherwise a
            // substitute dictionary is built: Type1 subtype, WinAnsiEncoding and a fixed BaseFont,
            // so the text can still be drawn.
            if (fontDict == null)
            {
                string errorMessage = ProjectEventArgs.ConnectActivity(28523) + fontName.Value + ProjectEventArgs.ConnectActivity(28534);
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(_fontResource, PdfRenderingErrorType.MissingObject, errorMessage);
                        _errors.Add(error);
                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }

                // The substitute's object number is never read, so objNumber stays 0 and the
                // substitute is cached only under the resource name.
                fontDict = new PdfCosDictionaryContainer();
                fontDict[PdfNames.Type] = PdfNames.Font;
                fontDict[PdfNames.Subtype] = PdfNames.Type1;
                fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDict[PdfNames.BaseFont] = new PdfCosName(ProjectEventArgs.ConnectActivity(28567));
            }
            else
            {
                // Only a PdfCosDictionaryContainer supplies an object number. Other dictionaries
                // keep 0 and skip the shared cache.
                PdfCosDictionaryContainer pdfCosDictionaryContainer = fontDict as PdfCosDictionaryContainer;
                if (pdfCosDictionaryContainer != null)
                {
                    objNumber = pdfCosDictionaryContainer.OriginalObjectNumber;
                }
            }

            ((PdfRenderingGraphicsState)graphicsState).FontDictionary = fontDict;

            if (_fontCollections.ContainsKey(fontResourceName))
            {
                dfont = (PaneEditor)_fontCollections[fontResourceName];
            }
            else if (objNumber != 0 && _documentFonts.ContainsKey(objNumber))
            {
                // A font found in the shared cache is not copied into _fontCollections, so each
                // later Tf with this name repeats the object-number lookup.
                dfont = (PaneEditor)_documentFonts[objNumber];
            }
            else
            {

                // When Subtype is present, one value uses ConnectActivity, one uses FindComponent,
                // and every other value, listed or not, uses InsertMethod. Without a Subtype,
                // CharProcs selects FindComponent, then DescendantFonts selects ConnectActivity,
                // and otherwise InsertMethod is used.
                PdfCosName fontType = fontDict[PdfNames.Subtype] as PdfCosName;
                PdfCosObject fontDescendant = fontDict[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDict[PdfNames.CharProcs];

                if (fontType != null)
                {
                    if (fontType.Value == ProjectEventArgs.ConnectActivity(28588))
                    {
                        dfont = TemplateDesigner.ConnectActivity(fontDict, currentReason);
                    }
                    else if (fontType.Value == ProjectEventArgs.ConnectActivity(28601))
                    {
                        dfont = TemplateDesigner.InsertMethod(fontDict, currentReason);
                    }
                    else if (fontType.Value == ProjectEventArgs.ConnectActivity(28614))
                    {
                        dfont = TemplateDesigner.InsertMethod(fontDict, currentReason);
                    }
                    else if (fontType.Value == ProjectEventArgs.ConnectActivity(28631))
                    {
                        dfont = TemplateDesigner.InsertMethod(fontDict, currentReason);
                    }
                    else if (fontType.Value == ProjectEventArgs.ConnectActivity(28650))
                    {
                        dfont = TemplateDesigner.FindComponent(fontDict);
                    }
                    else
                    {
                        dfont = TemplateDesigner.InsertMethod(fontDict, currentReason);
                    }
                }
                else if (charProcs != null)
                {
                    dfont = TemplateDesigner.FindComponent(fontDict);
                }
                else if (fontDescendant != null)
                {
                    dfont = TemplateDesigner.ConnectActivity(fontDict, currentReason);
                }
                else
                {
                    dfont = TemplateDesigner.InsertMethod(fontDict, currentReason);
                }

                //cache it
                if (dfont != null)
                {
                    // Null results are not cached, so a font that fails to build is tried again at
                    // the next Tf with that name.
                    _fontCollections[fontResourceName] = dfont;
                    if (objNumber != 0)
                    {
                        _documentFonts[objNumber] = dfont;
                    }
                }
            }

            return dfont;
        }

        /// <summary>
        /// Shows one text operand, either a string or a TJ array. Each call starts a new
        /// PrintDialog list of glyph positions, fills it glyph by glyph, then passes the state to
        /// namesCount. Any other object type yields an empty list that is still handed on.
        /// </summary>
        private void PrintAspect(PdfCosObject textToken)
        {
            var drawingState = (PdfRenderingGraphicsState)graphicsState.Peek();

            // With no font selected by Tf, nothing is shown and namesCount is not called.
            if (drawingState.UnregisterProcess == null)
            {
                return;
            }

            drawingState.PrintDialog = new List<GlyphDisplayContext>();

            if (textToken.Type == PdfCosObjectType.Array)
            {
                PdfCosArray glyphArray = textToken as PdfCosArray;
                for (int glyphIndex = 0; glyphIndex < glyphArray.Length; glyphIndex++)
                {
                    if (glyphArray[glyphIndex].Type == PdfCosObjectType.String)
                    {
                        LoadResource(drawingState, (PdfCosString)glyphArray[glyphIndex]);
                    }
                    else if (glyphArray[glyphIndex].Type == PdfCosObjectType.Number)
                    {
                        // A TJ number moves the glyph position back by thousandths of the font
                        // size. Example: 250 at size 12 gives -250 × 12 × 0.001 = -3.
                        // UnregisterOutline then scales that by HorizontalScaling when moving
                        // along x.
                        UnregisterOutline(drawingState, -((PdfCosNumber)glyphArray[glyphIndex]).Value * drawingState.FontSize * 0.001);
                    }
                }
            }
            else if (textToken.Type == PdfCosObjectType.String)
            {
                PdfCosString tokenStr = textToken as PdfCosString;
                LoadResource(drawingState, tokenStr);
            }

            namesCount.Invoke(drawingState);

            // DisconnectFile is called on the shared path after the glyphs. FreeOptions makes the
            // same call before writing each glyph outline into that path.
            _currentPath.DisconnectFile();
        }

        /// <summary>
        /// Splits the string bytes into character codes with the font's decoder, which reports how
        /// many bytes each code used, and places each code that maps to a glyph index of zero or
        /// more. Codes mapping to a negative index are skipped with no advance.
        /// </summary>
        private void LoadResource(PdfRenderingGraphicsState state, PdfCosString stringToken)
        {
            byte[] binaryValue = stringToken.BinaryValue;

            int charCode = 0;
            int pos = 0;
            int bytesRead = 0;
            int glyphIndex;

            while (pos < binaryValue.Length)
            {
                charCode = state.UnregisterProcess.ListComponent.IncreaseSelection(binaryValue, pos, out bytesRead);
                glyphIndex = state.UnregisterProcess.ListComponent.ConnectMemory(charCode);
                if (glyphIndex >= 0)
                {
                    FreeOptions(state, glyphIndex);
                }

                // Word spacing applies only to a single-byte code 32, after its glyph, so a code
                // 32 read as two bytes does not get it. Example: bytes A, space, B place A, then
                // the space glyph plus WordSpacing, then B.
                if ((charCode == 32) && (bytesRead == 1))
                {
                    UnregisterOutline(state, state.WordSpacing);
                }
                pos += bytesRead;
            }
        }

        /// <summary>
        /// Moves the glyph position without drawing. When SortControl is true it moves along x,
        /// scaled by HorizontalScaling. Otherwise it moves along y, unscaled. Used for TJ numbers
        /// and word spacing.
        /// </summary>
        private void UnregisterOutline(PdfRenderingGraphicsState state, double advance)
        {
            if (state.UnregisterProcess.SortControl)
            {
                state.FormatCondition.Translate(advance * state.HorizontalScaling, 0);
            }
            else
            {
                state.FormatCondition.Translate(0, advance);
            }
        }

        /// <summary>
        /// Places one glyph. It finds the glyph's position from the text position and font matrix,
        /// records it in PrintDialog, builds its outline when the renderer allows, then advances
        /// the position. The order matters because each metric call overwrites
        /// _contentRenderedCoords.
        /// </summary>
        private void FreeOptions(PdfRenderingGraphicsState state, int index)
        {
            // Font matrix example: size 10 with Tz 50 gives scale 5 along x, 10 along y, and
            // TextRise as the y offset.
            PdfMatrix fontMat = new PdfMatrix(state.FontSize * state.HorizontalScaling,
                                                            0,
                                                            0,
                                                            state.FontSize,
                                                            0,
                                                            state.TextRise);

            int loadedGlyphIndex = state.UnregisterProcess.AllocateAssistant(index);

            PdfMatrix renderingFontStateMatrix = null;
            PdfMatrix glyphRenderMatrix;

            // When SortControl is false, the position is saved first and then shifted by the glyph
            // origin from coords[3] and coords[4], in thousandths of the font size. Example: 500
            // and 880 at size 10 shift by -5 and -8.8. The saved copy is restored afterwards, so
            // the shift never accumulates.
            if (state.UnregisterProcess.SortControl == false)
            {
                renderingFontStateMatrix = new PdfMatrix(state.FormatCondition);

                //calculate initial writing position
                state.UnregisterProcess.CleanDialog(index, _contentRenderedCoords);
                double vX, vY;
                vX = _contentRenderedCoords[3] * 0.001;
                vY = _contentRenderedCoords[4] * 0.001;

                double vxScaled = vX * state.FontSize;
                double vyScaled = vY * state.FontSize;

                state.FormatCondition.Translate(-vxScaled, -vyScaled);
            }

            // Position times font matrix. Its translation is where this glyph is drawn.
            glyphRenderMatrix = new PdfMatrix(state.FormatCondition);
            glyphRenderMatrix.Multiply(fontMat);

            // For the first glyph of a show operator, SelectProcess keeps the glyph matrix with
            // its translation zeroed, leaving only the scale and skew shared by the run.
            if (state.PrintDialog.Count == 0)
            {
                state.SelectProcess = new PdfMatrix(glyphRenderMatrix);
                state.SelectProcess.TX = 0;
                state.SelectProcess.TY = 0;
            }

            GlyphDisplayContext ctx = new GlyphDisplayContext();
            ctx.GlyphIndex = loadedGlyphIndex;
            ctx.X = glyphRenderMatrix.TX;
            ctx.Y = glyphRenderMatrix.TY;
            state.PrintDialog.Add(ctx);

            // DeleteOptions writes this glyph's metrics into the buffer. coords[2] becomes the
            // advance passed to the outline builder.
            bool isEmpty = state.UnregisterProcess.DeleteOptions(index, _contentRenderedCoords);
            double horAdvance = _contentRenderedCoords[2];

            // Outlines are built only when the font's renderer is not VectorStack.handlerHandle. A
            // code 32 with loaded glyph 0 is skipped when ListComponent.GenerateToolbar equals one
            // fixed string. For one fixed BaseFont the outline receives an advance of 0, while the
            // position advance below still uses coords[2].
            if (state.UnregisterProcess.SortSolution.SelectDisk.ConnectPane != VectorStack.handlerHandle)
            {
                if (!(index == 32 && loadedGlyphIndex == 0 && String.Equals(state.UnregisterProcess.ListComponent.GenerateToolbar, ProjectEventArgs.ConnectActivity(28663))))
                {
                    if (String.Equals(state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), ProjectEventArgs.ConnectActivity(28696)))
                    {
                        horAdvance = 0;
                    }

                    _currentPath.DisconnectFile();

                    GlyphDefinition gfont = state.UnregisterProcess.SortSolution.SelectDisk.ShowDirectory(loadedGlyphIndex, state.UnregisterProcess, horAdvance, _currentPath);
                    ctx.VectorGlyph = gfont;
                }
            }

            if (state.UnregisterProcess.SortControl)
            {
                // Horizontal advance example: width 600, size 10, Tc 1, Tz 100 gives (600 × 0.001
                // × 10 + 1) × 1 = 7.
                double advance = (_contentRenderedCoords[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.FormatCondition.Translate(advance, 0);
            }
            else
            {
                // CleanDialog refills the buffer, so coords[2] here is its value and not the one
                // from DeleteOptions. Example: -1000 at size 10 with Tc 0 moves by -10 from the
                // saved, unshifted position.
                state.UnregisterProcess.CleanDialog(index, _contentRenderedCoords);
                double glyphVertAdvance = _contentRenderedCoords[2] * 0.001 * state.FontSize + state.CharacterSpacing;
                state.FormatCondition = renderingFontStateMatrix;
                state.FormatCondition.Translate(0, glyphVertAdvance);
            }
        }
        #endregion

        /// <summary>
        /// Decides whether a marked-content property dictionary is visible. With no optional
        /// content properties, or a Type matching neither fixed string, the answer is true. One
        /// Type value is checked as a single group. The other combines the groups in an OCGs array,
        /// or a single OCGs dictionary treated as a one-element array.
        /// </summary>
        internal bool ExitAction(PdfCosDictionary oc, PdfLayerRenderTarget renderTarget)
        {
            bool result = true;
            if (_optionalContentProps != null)
            {
                string intent = oc.GetKeyValueAsString(PdfNames.Type, "");
                if (intent == ProjectEventArgs.ConnectActivity(28711))
                {
                    result = _loadConfigFromPath(oc, renderTarget);
                }
                else if (intent == ProjectEventArgs.ConnectActivity(28720))
                {
                    PdfCosArray ocgs = oc[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary ocgsDict = oc[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgsDict != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocgsDict);
                        }
                    }
                    if (ocgs != null)
                    {
                        // Each listed group is checked on its own. The combined answer then
                        // depends only on the policy below.
                        bool[] ocgStates = new bool[ocgs.Length];
                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            ocgStates[i] = _loadConfigFromPath(ocgs[i] as PdfCosDictionary, renderTarget);
                        }
                        // P defaults to the second policy string. Policies: the first is true only
                        // if every group is visible, the second if at least one is, the third only
                        // if none is, and the fourth unless all are. Example with states {true,
                        // false}: false, true, false, true. With no groups: true, false, true,
                        // false. An unknown policy keeps true.
                        string policy = oc.GetKeyValueAsString(PdfNames.P, ProjectEventArgs.ConnectActivity(28731));
                        if (policy == ProjectEventArgs.ConnectActivity(28744))
                        {
                            result = true;
                            for (int i = 0; i < ocgStates.Length; i++)
                            {
                                result &= ocgStates[i];
                            }
                        }
                        else if (policy == ProjectEventArgs.ConnectActivity(28731))
                        {
                            result = false;
                            for (int i = 0; i < ocgStates.Length; i++)
                            {
                                result |= ocgStates[i];
                            }
                        }
                        else if (policy == ProjectEventArgs.ConnectActivity(28757))
                        {
                            result = false;
                            for (int i = 0; i < ocgStates.Length; i++)
                            {
                                result |= ocgStates[i];
                            }
                            result = !result;
                        }
                        else if (policy == ProjectEventArgs.ConnectActivity(28772))
                        {
                            result = true;
                            for (int i = 0; i < ocgStates.Length; i++)
                            {
                                result &= ocgStates[i];
                            }
                            result = !result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Visibility of a single group for the given target. At the default target it is always
        /// true, without reading the dictionary.
        /// </summary>
        private bool _loadConfigFromPath(PdfCosDictionary oc, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == default(PdfLayerRenderTarget))//doesn't depend on Usage
            {
                return true;
            }

            // The start value is true only when the custom ViewState entry equals one fixed
            // string. A View usage entry equal to that string or to a second fixed string then
            // overrides it to true or false.
            bool state = oc.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ProjectEventArgs.ConnectActivity(28787);
            PdfCosDictionary usage = oc[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary viewUsage = usage[PdfNames.View] as PdfCosDictionary;
                if (viewUsage != null)
                {
                    string viewState = viewUsage.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == ProjectEventArgs.ConnectActivity(28787))
                    {
                        state = true;
                    }
                    else if (viewState == ProjectEventArgs.ConnectActivity(28794))
                    {
                        state = false;
                    }
                }

                // Print and Export targets then let their own usage entry override again, with the
                // same two strings. Other targets keep the view result. Without a Usage
                // dictionary, only the custom entry counts.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printUsage = usage[PdfNames.Print] as PdfCosDictionary;
                        if (printUsage != null)
                        {
                            string printState = printUsage.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == ProjectEventArgs.ConnectActivity(28787))
                            {
                                state = true;
                            }
                            else if (printState == ProjectEventArgs.ConnectActivity(28794))
                            {
                                state = false;
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary exportUsage = usage[PdfNames.Export] as PdfCosDictionary;
                        if (exportUsage != null)
                        {
                            string exportState = exportUsage.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == ProjectEventArgs.ConnectActivity(28787))
                            {
                                state = true;
                            }
                            else if (exportState == ProjectEventArgs.ConnectActivity(28794))
                            {
                                state = false;
                            }
                        }
                        break;
                }
            }

            return state;
        }
	}
}
