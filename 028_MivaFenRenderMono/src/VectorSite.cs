/*
 * Interprets a content stream one operator at a time and turns it into calls on the handler
 * fields, passing each handler the current path, image, shading or PdfRenderingGraphicsState.
 * HandleOperator is the single entry point. It keeps the graphics-state stack, pooling states
 * popped by Q in _previousGraphicsStates so the next q can reuse them. It builds the path in
 * _previousOutput, holds a W or W* clip in _clipPath until the next painting operator, and tracks
 * marked-content visibility so that hidden content updates state but is not drawn. Tf loads fonts
 * through a per-instance name cache and an object-number cache handed in by the caller, and Tj,
 * TJ, ' and " collect positioned glyphs in the state before DrawTextHandler runs once per
 * operator. Problems are appended to the caller's error list and are then thrown or passed over
 * according to ErrorHandling, and the handler fields are invoked without null checks, so each must
 * be set before an operator that uses it is parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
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

namespace MivaFen.Render.Mono
{
    internal partial class VectorSite : PdfContentParser
    {
        /// <summary>
        /// Command codes stored in GraphicPathItem.ItemCommand. m and re produce 1 and l produces
        /// 2. c, v and y produce 3, 4 and 5, and h, s, b, b* and re produce 6. MoveTo, W and W*
        /// test for code 1 to detect a path that is still only a move.
        /// </summary>
        private const int MoveToCommand = 1;
        private const int LineToCommand = 2;
        private const int CurveToCommand = 3;
        private const int CurveVCommand = 4;
        private const int CurveYCommand = 5;
        private const int ClosePathCommand = 6;

        /// <summary>
        /// Number stamped on every PdfRenderingError this class adds to _structure.
        /// </summary>
        private int _asmNumber;
        /// <summary>
        /// Pool of states popped by Q. CreateGraphicsState takes one from here before allocating,
        /// so in a q Q q sequence the second q reuses the object the Q released.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> _previousGraphicsStates;
        /// <summary>
        /// Error list owned by the caller and shared with it by reference. Every report path in
        /// this class appends here before deciding whether to throw.
        /// </summary>
        private List<PdfRenderingError> _structure;
        /// <summary>
        /// When set, ResetPath builds a new GraphicPath after each paint, so a path already passed
        /// to a handler keeps its items. Otherwise the same GraphicPath object is rewound and
        /// reused.
        /// </summary>
        private bool _addAnnotationsAppearance;
        /// <summary>
        /// Passed unchanged to GraphicSoftMask.AllocateTextFile and GraphicShading.PrintView.
        /// </summary>
        private int _layerIndex;
        /// <summary>
        /// Optional-content configuration. When it is null, IsContentVisible reports every marked
        /// section as visible.
        /// </summary>
        private PdfCosDictionary _ocProperties;
        /// <summary>
        /// With None, BDC, BMC and EMC are not tracked at all and _hasViewableLayers stays true.
        /// Print and Export also decide which usage entry IsGroupVisible consults.
        /// </summary>
        private PdfLayerRenderTarget _layerRenderTarget;
        /// <summary>
        /// Holds one entry per open BDC or BMC section. The top holds the visibility of the
        /// innermost section.
        /// </summary>
        private Stack<bool> _viewableLayers;
        /// <summary>
        /// Gate read by every stroke, fill, shading, XObject, inline image and text-showing
        /// operator. When false, those operators draw nothing, but state operators and path resets
        /// still run, so the state is correct once visible content resumes.
        /// </summary>
        private bool _hasViewableLayers;
        private string HashMac;
        /// <summary>
        /// Scratch buffer the font fills through PublishNetwork and ResolvePath in ShowGlyph. Only
        /// indexes 2 to 4 are read here, and each fill overwrites the previous values, so they must
        /// be read before the next such call.
        /// </summary>
        private double[] _points;
        /// <summary>
        /// The path being built. Path operators append to it, painting operators hand it to a
        /// handler, and ResetPath empties it afterwards. W and W* may also keep a reference to this
        /// same object in _clipPath.
        /// </summary>
        private GraphicPath _previousOutput;
        /// <summary>
        /// Move to (0, 0) item that heads _previousOutput after every default-mode reset. ResetPath
        /// puts it back as Start and HideIcon and cuts its Next link, dropping everything appended
        /// after it.
        /// </summary>
        private GraphicPathItem _origin;
        /// <summary>
        /// Path marked by W or W*. It is held until the next painting operator or n applies it
        /// through ApplyPendingClip, and Q and ResetPath drop it without applying it.
        /// </summary>
        private GraphicPath _clipPath;
        /// <summary>
        /// Fill rule for _clipPath: Winding after W, Alternate after W*.
        /// </summary>
        private PdfFillMode _clipFillMode;
        /// <summary>
        /// Backs ClipDepth. It starts at 0, or at the given state's ClipDepth when the second
        /// constructor continues from an existing state.
        /// </summary>
        private int _clipDepth;
        /// <summary>
        /// Counter behind TextObjectId: each BT adds one and stamps the result into the state's
        /// BuildTextFile. The second constructor seeds it from the given state's BuildTextFile, so
        /// numbering continues; with 3 passed in, the first BT here stamps 4.
        /// </summary>
        private int _sceneId;
        /// <summary>
        /// Passed to PdfImageDecoder.Decode for image XObjects and to HandleInlineImage for inline
        /// images.
        /// </summary>
        protected PdfImageDecoderContext _imageDecoderContext;
        /// <summary>
        /// Chooses between throwing and recording for every reported problem. Both constructors
        /// start it at IgnorePageContentErrors, under which content errors are recorded and then
        /// still thrown.
        /// </summary>
        private PdfRenderingErrorHandling _errorHandling;

        /// <summary>
        /// Substitution settings passed to the font factory in LoadFont. The handler fields below
        /// are called as their operators are processed, with no null check.
        /// </summary>
        internal PdfFontSubstitution FontSubstitution;
        internal DialogTable StrokePathHandler;
        internal FormInvoker FillPathHandler;
        internal AddinService FillStrokePathHandler;
        internal Activity ClipPathHandler;
        internal IconSettings SaveGraphicsStateHandler;
        internal LineType RestoreGraphicsStateHandler;
        internal SelectionList PaintShadingHandler;
        internal FileCollection SoftMaskChangedHandler;
        internal EditorInvoker BlendModeChangedHandler;
        internal TemplateAttribute DrawImageHandler;
        internal TemplateAttribute DrawImageMaskHandler;
        internal MenuItemList DrawFormHandler;
        internal BookmarkResolver SetTilingPatternHandler;
        internal IconInvoker DrawTextHandler;

        private Dictionary<string, PdfColorSpace> _colorSpaceCache;
        /// <summary>
        /// Fonts built by LoadFont in this instance, keyed by a fixed prefix plus the resource
        /// name, so a repeated Tf with the same name reuses the font without rebuilding it.
        /// </summary>
        private Dictionary<string, Object> _fontCache;
        /// <summary>
        /// Fonts keyed by their object number, supplied by the caller. Entries added here are
        /// visible to every holder of the same dictionary.
        /// </summary>
        private Dictionary<long, Object> _objectCache;

        internal int ClipDepth
        {
            get
            {
                return _clipDepth;
            }

            set
            {
                _clipDepth = value;
            }
        }

        /// <summary>
        /// Reads or replaces the counter that BT increments. After setting it to n, the next BT
        /// stamps n + 1.
        /// </summary>
        internal int TextObjectId
        {
            get
            {
                return _sceneId;
            }

            set
            {
                _sceneId = value;
            }
        }

        internal PdfImageDecoderContext ImageDecoderContext
        {
            get
            {
                return _imageDecoderContext;
            }

            set
            {
                _imageDecoderContext = value;
            }
        }
        internal PdfRenderingErrorHandling ErrorHandling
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
        /// Top of the inherited stack, cast to the rendering state type. The constructors replace
        /// the base class's first state with a PdfRenderingGraphicsState and q pushes results of
        /// CreateGraphicsState. If the top were any other type, the explicit cast would throw
        /// InvalidCastException.
        /// </summary>
        private PdfRenderingGraphicsState CurrentState
        {
            get
            {
                return (PdfRenderingGraphicsState)graphicsState.Peek();
            }
        }

        /// <summary>
        /// Starts a content stream from scratch: a default rendering state, an empty path, clip
        /// depth 0 and text numbering from 0. The object cache and error list are kept by
        /// reference, so fonts and errors found here reach the caller.
        /// </summary>
        internal VectorSite( Dictionary<long, Object> objectCache, int asmNumber,
                    List<PdfRenderingError>renderingErrors,
                    byte[] content, PdfLayerRenderTarget layerRenderTarget,
                    PdfCosDictionary ocProperties, bool annotationsMode, int layerIndex)
            : base(null, content)
        {
            HashMac = Guid.NewGuid().ToString();

            //pop default graphics state
            graphicsState.Pop();
            // The replacement is a PdfRenderingGraphicsState so that CurrentState and the handler
            // calls, which cast the top of the stack, receive the extended type.
            graphicsState.Push(new PdfRenderingGraphicsState());

            // A fresh path is only this move to (0, 0). W and W* treat a path of two points headed
            // by a move as empty and skip clipping.
            _origin = new GraphicPathItem();
            _origin.ItemCommand = MoveToCommand;
            _origin.Points = new double[2] { 0.0f, 0.0f };

            _previousOutput = new GraphicPath(_origin);
            _colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            _fontCache = new Dictionary<string, Object>();

            _objectCache = objectCache;

            _points = new double[64];
            _clipDepth = 0;
            _sceneId = 0;
            _errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            _asmNumber = asmNumber;
            _structure = renderingErrors;
            _layerRenderTarget = layerRenderTarget;
            _ocProperties = ocProperties;

            _viewableLayers = new Stack<bool>();
            _hasViewableLayers = true;

            _addAnnotationsAppearance = annotationsMode;

            _previousGraphicsStates = new Stack<PdfRenderingGraphicsState>();
            _layerIndex = layerIndex;
        }

        /// <summary>
        /// Continues drawing from an existing state. The base class is given graphicsState, then
        /// the stack top is replaced by a rendering state filled from it, and clip depth and text
        /// numbering carry on from its ClipDepth and BuildTextFile.
        /// </summary>
        internal VectorSite( PdfRenderingGraphicsState graphicsState, Dictionary<long, Object> objectCache, int asmNumber,
                    List<PdfRenderingError> renderingErrors,
                    byte[] content, PdfLayerRenderTarget layerRenderTarget,
                    PdfCosDictionary ocProperties, bool annotationsMode, int layerIndex)
            : base(null, graphicsState, content)
        {
            // Created first because CreateGraphicsState below reads its Count. With the field
            // still null, that call would throw NullReferenceException.
            _previousGraphicsStates = new Stack<PdfRenderingGraphicsState>();

            HashMac = Guid.NewGuid().ToString();

            // The base class's initial state is popped, and the copy built below is pushed in its
            // place.
            PdfGraphicsState initialState = this.graphicsState.Pop();

            this.graphicsState.Push(CreateGraphicsState(graphicsState));

            _origin = new GraphicPathItem();
            _origin.ItemCommand = MoveToCommand;
            _origin.Points = new double[2] { 0.0f, 0.0f };

            _previousOutput = new GraphicPath(_origin);
            _colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            _fontCache = new Dictionary<string, Object>();

            _objectCache = objectCache;

            _points = new double[64];
            _clipDepth = graphicsState.ClipDepth;
            _sceneId = graphicsState.BuildTextFile;
            _errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            _asmNumber = asmNumber;
            _structure = renderingErrors;
            _layerRenderTarget = layerRenderTarget;
            _ocProperties = ocProperties;

            _viewableLayers = new Stack<bool>();
            _hasViewableLayers = true;

            _addAnnotationsAppearance = annotationsMode;

            _layerIndex = layerIndex;
        }

        /// <summary>
        /// Produces a new stack entry whose values come from graphicsState. It reuses a pooled
        /// state left by an earlier Q when one exists, otherwise it creates one, and
        /// UpdateFromGraphicsState then copies the values over it. A field that method does not
        /// copy keeps whatever the pooled state last held.
        /// </summary>
        PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState graphicsState)
        {
            PdfRenderingGraphicsState resultState;

            if (_previousGraphicsStates.Count == 0)
            {
                resultState = new PdfRenderingGraphicsState();
            }
            else
            {
                resultState = _previousGraphicsStates.Pop();
            }

            resultState.UpdateFromGraphicsState(graphicsState);

            return resultState;
        }

        /// <summary>
        /// Empties the path after painting or n and drops any pending clip. In annotation mode it
        /// starts a new GraphicPath around a new origin move. Otherwise it rewinds the shared path
        /// to _origin alone, with PointCount 2 and OperatorCount 1, the counts of a single
        /// two-coordinate move.
        /// </summary>
        void ResetPath()
        {
            _clipPath = null;
            if (_addAnnotationsAppearance)
            {
                GraphicPathItem origin = new GraphicPathItem();
                origin.ItemCommand = MoveToCommand;
                origin.Points = new double[2] { 0.0f, 0.0f };
                _previousOutput = new GraphicPath(origin);
                return;
            }

            // Rewinding reuses the existing objects instead of allocating new ones. Clearing
            // _origin.Next cuts off every item appended since the last reset.
            _previousOutput.Start = _origin;
            _previousOutput.HideIcon = _origin;

            _origin.Next = null;

            _previousOutput.PointCount = 2;
            _previousOutput.OperatorCount = 1;

            _previousOutput.ClosePartition();
        }

        /// <summary>
        /// Called once per parsed operator; numeric operands are read from index 1 upward, as
        /// CopyOperands and CreateMatrix do. Marked-content bookkeeping runs first in its own
        /// chain. BDC, BMC and EMC then match none of the later branches, whose last branch acts
        /// only on values outside PdfContentStreamOperatorType, so each other operator is handled
        /// by at most one branch.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!base.IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message comes from a fixed format filled with the operator,
                // doubleOperands[0] and the object operand count. ReportPageContentError may
                // throw; if it returns, the operator is dropped without touching any state.
                string message = string.Format(EmulatorInvoker.ListAssembly(1), op, doubleOperands[0], objectOperands.Count);
                ReportPageContentError(PdfRenderingErrorType.InvalidPageContentOperator, message);
                return;
            }

            // optional content (layers)
            if (op == PdfContentStreamOperatorType.BDC)
            {
                // Visibility is looked up only when the first operand equals a fixed tag name and
                // the second names a property resource; otherwise the section counts as visible.
                // The pushed value is combined with the enclosing visibility, so a visible section
                // inside a hidden one stays hidden: true & false pushes false.
                if (_layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool visible = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if ((tag != null) && (tag.Value == EmulatorInvoker.ListAssembly(211)))
                        {
                            PdfCosName propertiesName = objectOperands[1] as PdfCosName;
                            if (propertiesName != null)
                            {
                                PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertiesName);
                                if (properties != null)
                                {
                                    visible = IsContentVisible(properties, _layerRenderTarget);
                                }
                            }
                        }
                    }
                    _viewableLayers.Push(visible & _hasViewableLayers);
                    _hasViewableLayers = visible & _hasViewableLayers;
                }
            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                if (_layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    // BMC carries no properties, so it repeats the enclosing section's visibility,
                    // or true when no section is open. Pushing it gives the matching EMC an entry
                    // to pop; _hasViewableLayers is left as is.
                    bool visible = (_viewableLayers.Count > 0) ? _viewableLayers.Peek() : true;
                    _viewableLayers.Push(visible);
                }
            }
            else if ((op == PdfContentStreamOperatorType.EMC) && (_layerRenderTarget != PdfLayerRenderTarget.None))
            {
                // An EMC with nothing open pops nothing, and visibility is then recomputed from
                // the new top, falling back to true. Example: after a hidden BDC, then BMC and
                // EMC, the stack is [false] and content stays hidden. One more EMC empties the
                // stack and drawing resumes.
                if (_viewableLayers.Count > 0)
                {
                    _viewableLayers.Pop();
                }
                _hasViewableLayers = (_viewableLayers.Count > 0) ? _viewableLayers.Peek() : true;
            }

            // Both q and qq push a copy of the current state, taken from the pool when possible.
            // SaveGraphicsStateHandler receives the new top, which is the state later operators
            // change.
            if ((op == PdfContentStreamOperatorType.q) || (op == PdfContentStreamOperatorType.qq))
            {
                PdfGraphicsState currentState = graphicsState.Peek();
                graphicsState.Push(CreateGraphicsState(currentState as PdfRenderingGraphicsState));
                SaveGraphicsStateHandler.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Restoring ends any pending clip without applying it. The bottom state is never
                // popped: with one state left, Q is reported as TooManyGraphicsStateRestores
                // instead. A popped state goes to the pool, and RestoreGraphicsStateHandler
                // receives the state that is now current.
                _clipPath = null;
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState restoredState = graphicsState.Pop();
                    _previousGraphicsStates.Push(restoredState as PdfRenderingGraphicsState);
                    RestoreGraphicsStateHandler.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else
                {
                    ReportPageContentError(PdfRenderingErrorType.TooManyGraphicsStateRestores, EmulatorInvoker.ListAssembly(218));
                }
            }
            else if (op == PdfContentStreamOperatorType.gs)
            {
                // Applies the named ExtGState resource to the current state. An unknown name
                // changes nothing.
                ApplyExtendedGraphicsState(objectOperands[0] as PdfCosName, graphicsState.Peek());
            }
            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CloneMenuItem is paired with the stroke colour operators and ResolveImage with
                // the fill ones throughout. CS and cs pass the named space, while RG, K, G and
                // their lower-case forms pass a device space name before reading its component
                // count.
                CloneMenuItem(objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.cs)
            {
                ResolveImage(objectOperands[0] as PdfCosName);
            }
            else if (op == PdfContentStreamOperatorType.SC)
            {
                PdfGraphicsState state = graphicsState.Peek();
                // Copies as many operands as the stroke space has components, starting at index 1.
                // With a three-component space, the operands at indexes 1 to 3 become StrokeColor.
                state.StrokeColor = CopyOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // With no stroke space set, SCN is ignored. For a pattern space the operand is
                // recorded as the space ID and the pattern resource is looked up. A tiling pattern
                // (PatternType 1) goes to SetTilingPatternHandler with true for the stroke side,
                // after first taking four colour values when PaintType is 2. A shading pattern
                // (PatternType 2) becomes a GraphicPattern holding the shading built from it. A
                // missing PatternType reads as 0 and matches neither branch.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.StrokeColorSpace != null)
                {
                    if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    state.StrokeColor = CopyOperands(doubleOperands, 4);
                                }
                                SetTilingPatternHandler.Invoke(pattern, state as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                PdfRenderingGraphicsState renderingState = state as PdfRenderingGraphicsState;
                                renderingState.StrokePattern = new GraphicPattern();
                                renderingState.StrokePattern.Shading = CreateShading(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        state.StrokeColor = CopyOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState state = graphicsState.Peek();
                // Mirrors SC for the fill side, using the fill space's component count.
                state.FillColor = CopyOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Mirrors SCN but writes FillColor, FillColorSpaceID and FillPattern, and passes
                // false to SetTilingPatternHandler to mark the fill side.
                PdfGraphicsState state = graphicsState.Peek();
                if (state.FillColorSpace != null)
                {
                    if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        state.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (pattern != null)
                        {
                            int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    state.FillColor = CopyOperands(doubleOperands, 4);
                                }
                                SetTilingPatternHandler.Invoke(pattern, state as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                PdfRenderingGraphicsState renderingState = state as PdfRenderingGraphicsState;
                                renderingState.FillPattern = new GraphicPattern();
                                renderingState.FillPattern.Shading = CreateShading(state, pattern);
                            }
                        }
                    }
                    else
                    {
                        state.FillColor = CopyOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The space name goes to CloneMenuItem before StrokeColorSpace.ColorComponentCount
                // is read, so the count reflects the stroke space that call leaves. With
                // DeviceRGB, 1 0 0 RG gives StrokeColor {1, 0, 0}.
                CloneMenuItem(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                state.StrokeColor = CopyOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Same order for the fill side through ResolveImage, and likewise for k and g
                // below.
                ResolveImage(PdfNames.DeviceRGB);
                PdfGraphicsState state = graphicsState.Peek();
                state.FillColor = CopyOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.K)
            {
                CloneMenuItem(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                state.StrokeColor = CopyOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                ResolveImage(PdfNames.DeviceCMYK);
                PdfGraphicsState state = graphicsState.Peek();
                state.FillColor = CopyOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.G)
            {
                CloneMenuItem(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                state.StrokeColor = CopyOperands(doubleOperands, state.StrokeColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                ResolveImage(PdfNames.DeviceGray);
                PdfGraphicsState state = graphicsState.Peek();
                state.FillColor = CopyOperands(doubleOperands, state.FillColorSpace.ColorComponentCount);
            }
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // Concatenates the operand matrix, operands 1 to 6 read as a, b, c, d, e, f, into
                // the current state's CTM in place.
                graphicsState.Peek().CTM.Multiply(CreateMatrix(doubleOperands), false);
            }
            // path construction
            else if (op == PdfContentStreamOperatorType.m)
            {
                MoveTo(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                AppendPathItem(LineToCommand, doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // Expands re into a move, three lines and a close, then a move back to the start
                // corner, which leaves the current point at (x, y). For 10 20 30 40 re the corners
                // are (10, 20), (40, 20), (40, 60) and (10, 60). A following m replaces that
                // trailing move instead of adding another.
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                MoveTo(x, y);
                AppendPathItem(LineToCommand, x + width, y);
                AppendPathItem(LineToCommand, x + width, y + height);
                AppendPathItem(LineToCommand, x, y + height);
                AppendPathItem(ClosePathCommand);
                AppendPathItem(MoveToCommand, x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // Cubic curve with three points. v and y below keep only their two explicit
                // points, under codes 4 and 5.
                AppendPathItem(CurveToCommand, doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                AppendPathItem(CurveVCommand, doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                AppendPathItem(CurveYCommand, doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                AppendPathItem(ClosePathCommand);
            }
            // path painting
            else if (op == PdfContentStreamOperatorType.n)
            {
                // Paints nothing but still applies a pending clip, which is how W n sets a clip
                // without drawing.
                ApplyPendingClip();
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // Line join and cap operands are truncated to int before the enum cast, so 1.9 j
                // gives join value 1.
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // Takes the dash array from the first object operand and the phase from the first
                // numeric operand.
                PdfGraphicsState state = graphicsState.Peek();
                state.DashPhase = doubleOperands[1];
                state.DashPattern = ComponentDesigner.ListAssembly(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // The clip pending from W or W* is applied only after the path is painted, so this
                // paint still uses the previous clip. The path is reset even when hidden, so
                // hidden path items never join the next visible path.
                if (_hasViewableLayers)
                {
                    StrokePathHandler.Invoke(_previousOutput, CurrentState, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.s)
            {
                // Closes the path before stroking. The close is added only when visible, because
                // the reset that follows discards the path either way.
                if (_hasViewableLayers)
                {
                    AppendPathItem(ClosePathCommand);
                    StrokePathHandler.Invoke(_previousOutput, CurrentState, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if ((op == PdfContentStreamOperatorType.f) || (op == PdfContentStreamOperatorType.F))
            {
                // f and F fill with the nonzero winding rule; f* below uses Alternate, the
                // even-odd rule.
                if (_hasViewableLayers)
                {
                    FillPathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Winding, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.fStar)
            {
                if (_hasViewableLayers)
                {
                    FillPathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Alternate, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // b and b* close the path before filling and stroking; B and B* paint the path as
                // it stands.
                if (_hasViewableLayers)
                {
                    AppendPathItem(ClosePathCommand);
                    FillStrokePathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Winding, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.bStar)
            {
                if (_hasViewableLayers)
                {
                    AppendPathItem(ClosePathCommand);
                    FillStrokePathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Alternate, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                if (_hasViewableLayers)
                {
                    FillStrokePathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Winding, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            else if (op == PdfContentStreamOperatorType.BStar)
            {
                if (_hasViewableLayers)
                {
                    FillStrokePathHandler.Invoke(_previousOutput, CurrentState, PdfFillMode.Alternate, false);
                    ApplyPendingClip();
                }
                ResetPath();
            }
            // clipping
            else if (op == PdfContentStreamOperatorType.W)
            {
                // W on an empty path is ignored. After a default-mode reset the path holds two
                // points headed by a move, and a lone m only replaces that move's coordinates, so
                // 10 10 m W n leaves no clip. Otherwise the path object itself is kept, so
                // ApplyPendingClip must run before ResetPath reuses it.
                if ((_previousOutput.PointCount == 2) && (_previousOutput.Start.ItemCommand == MoveToCommand))
                {
                    return;
                }
                _clipPath = _previousOutput;
                _clipFillMode = PdfFillMode.Winding;
            }
            else if (op == PdfContentStreamOperatorType.WStar)
            {
                // Same as W, but with the even-odd fill rule.
                if ((_previousOutput.PointCount == 2) && (_previousOutput.Start.ItemCommand == MoveToCommand))
                {
                    return;
                }
                _clipPath = _previousOutput;
                _clipFillMode = PdfFillMode.Alternate;
            }
            else if (op == PdfContentStreamOperatorType.sh)
            {
                // Builds the named shading with an identity Matrix and a copy of the current CTM,
                // since a plain shading dictionary carries no pattern matrix.
                if (_hasViewableLayers)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = CreateShading(graphicsState.Peek(), shadingName);
                    PaintShadingHandler.Invoke(shading, CurrentState);
                }
            }
            // external objects and inline images
            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Skipped entirely while hidden, including the resource lookup, so a missing
                // XObject in hidden content is not reported.
                if (_hasViewableLayers)
                {
                    DrawXObject(objectOperands[0] as PdfCosName);
                }
            }
            else if (op == PdfContentStreamOperatorType.BI)
            {
                if (_hasViewableLayers)
                {
                    DrawInlineImage();
                }
                else
                {
                    // A hidden inline image is still read, so the parser moves past its data.
                    HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, _imageDecoderContext);
                }
            }
            // text
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each text object gets the next number. Tm and Tlm start as the same identity
                // matrix object. Tm is only ever reassigned here, while MoveTextLine translates
                // Tlm in place and then gives Tm a copy. DetachContext, the matrix that glyph
                // advances move, gets its own instance.
                PdfRenderingGraphicsState state = CurrentState;
                _sceneId++;
                state.BuildTextFile = _sceneId;
                state.Tm = new PdfMatrix();
                state.Tlm = state.Tm;
                state.DetachContext = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                // A path gathered in UncheckDevice during the text object is sent to
                // ClipPathHandler at ET with true as the last argument, unlike the false used for
                // W and W*. It is then cleared so the next text object starts without one.
                PdfRenderingGraphicsState state = CurrentState;
                if (state.UncheckDevice != null)
                {
                    ClipPathHandler.Invoke(state.UncheckDevice, state, PdfFillMode.Winding, true);
                    state.UncheckDevice = null;
                }
            }
            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm and Tlm take the same new matrix object, while DetachContext gets a copy, so
                // glyph advances do not move the line start.
                PdfMatrix textMatrix = CreateMatrix(doubleOperands);
                PdfRenderingGraphicsState state = CurrentState;
                state.Tm = textMatrix;
                state.Tlm = textMatrix;
                state.DetachContext = new PdfMatrix(textMatrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is given in percent and stored as a factor: 50 Tz stores 0.5, which ShowGlyph
                // applies to the font matrix's x scale and to the advance along x.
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
                MoveTextLine(CurrentState, doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                // TD also sets the leading to the negated y offset: 0 -14 TD stores 14, so a later
                // T* moves down by 14 again.
                PdfRenderingGraphicsState state = CurrentState;
                state.TextLeading = -doubleOperands[2];
                MoveTextLine(state, doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.TStar)
            {
                // Moves to the next line by the stored leading; with leading 14 the offset is (0,
                // -14).
                PdfRenderingGraphicsState state = CurrentState;
                MoveTextLine(state, 0, -state.TextLeading);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // LoadFont returns null when the font factory yields nothing. ShowText then draws
                // nothing until a later Tf loads a font.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];
                PdfRenderingGraphicsState state = CurrentState;
                state.PublishDockingPane = LoadFont(state, fontName);
                state.FontSize = fontSize;
            }
            else if ((op == PdfContentStreamOperatorType.Tj) || (op == PdfContentStreamOperatorType.TJ))
            {
                // Tj passes a string and TJ an array; ShowText tells them apart by operand type.
                if (_hasViewableLayers)
                {
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.Apostrophe)
            {
                // Moves to the next line by the leading and then shows the string, like T*
                // followed by Tj.
                if (_hasViewableLayers)
                {
                    PdfRenderingGraphicsState state = CurrentState;
                    MoveTextLine(state, 0, -state.TextLeading);
                    ShowText(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.Quote)
            {
                // Sets word spacing from the first numeric operand and character spacing from the
                // second, then acts like the apostrophe operator.
                if (_hasViewableLayers)
                {
                    PdfRenderingGraphicsState state = CurrentState;
                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    MoveTextLine(state, 0, -state.TextLeading);
                    ShowText(objectOperands[0]);
                }
            }
            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Reached only for values outside the operator enum. Throwing modes throw at once,
                // and the ignoring modes record InvalidPageContentToken. Of those,
                // IgnorePageContentErrors and IgnoreAllErrors still throw after recording, while
                // the two AndContinue modes carry on.
                string message = EmulatorInvoker.ListAssembly(689);
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        _structure.Add(new PdfRenderingError(_asmNumber, PdfRenderingErrorType.InvalidPageContentToken, message));
                        if ((_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors) ||
                            (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors))
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }
            }
        }

        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// For page-content errors, ThrowException and ThrowExceptionForAnyErrors throw without
        /// recording, and IgnorePageContentErrors and IgnoreAllErrors record and then throw. Any
        /// other mode only records the error and returns.
        /// </summary>
        private void ReportPageContentError(PdfRenderingErrorType errorType, string message)
        {
            if ((_errorHandling == PdfRenderingErrorHandling.ThrowException) ||
                (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
            {
                throw new PdfInvalidPageContentException(message);
            }

            PdfRenderingError error = new PdfRenderingError(_asmNumber, errorType, message);
            _structure.Add(error);

            if ((_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) ||
                (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
            {
                throw new PdfInvalidPageContentException(error.Message);
            }
        }

        /// <summary>
        /// For data errors, only ThrowExceptionForAnyErrors throws without recording, and only
        /// IgnoreAllErrors records and then throws. ThrowException, IgnorePageContentErrors and the
        /// AndContinue modes record and return, so drawing goes on. A mode not listed in the switch
        /// does nothing.
        /// </summary>
        private void ReportDataError(PdfRenderingErrorType errorType, string message)
        {
            switch (_errorHandling)
            {
                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                    throw new PdfInvalidDataException(message);
                case PdfRenderingErrorHandling.ThrowException:
                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                case PdfRenderingErrorHandling.IgnoreAllErrors:
                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                    PdfRenderingError error = new PdfRenderingError(_asmNumber, errorType, message);
                    _structure.Add(error);
                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidDataException(error.Message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies count values starting at index 1, where numeric operands begin; for [any, 0.2,
        /// 0.4, 0.6] and count 3 the result is {0.2, 0.4, 0.6}. The operands must hold at least
        /// count + 1 entries, or Array.Copy throws ArgumentException.
        /// </summary>
        private static double[] CopyOperands(double[] operands, int count)
        {
            double[] values = new double[count];
            Array.Copy(operands, 1, values, 0, values.Length);
            return values;
        }

        /// <summary>
        /// Reads a, b, c, d, e and f from indexes 1 to 6, the order in which cm and Tm supply them.
        /// </summary>
        private static PdfMatrix CreateMatrix(double[] operands)
        {
            return new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
        }

        /// <summary>
        /// Moves the line start in place, then gives Tm and DetachContext their own copies of it.
        /// Glyph advances later translate DetachContext, so the line start stays put for the next
        /// Td or T*.
        /// </summary>
        private static void MoveTextLine(PdfRenderingGraphicsState state, double x, double y)
        {
            state.Tlm.Translate(x, y);
            state.Tm = new PdfMatrix(state.Tlm);
            state.DetachContext = new PdfMatrix(state.Tlm);
        }

        /// <summary>
        /// Stores the params array itself as the item's points, so a close gets an empty array. The
        /// item is then appended to the current path through BuildTeltanex.
        /// </summary>
        private void AppendPathItem(int command, params double[] points)
        {
            GraphicPathItem item = new GraphicPathItem();
            item.ItemCommand = command;
            item.Points = points;
            _previousOutput.BuildTeltanex(item);
        }

        private void MoveTo(double x, double y)
        {
            // consecutive moves only keep the last point
            if (_previousOutput.HideIcon.ItemCommand == MoveToCommand)
            {
                // Right after a default-mode reset, the item checked here is _origin, so the first
                // m moves the origin item rather than adding a second move.
                _previousOutput.HideIcon.Points = new double[] { x, y };
            }
            else
            {
                AppendPathItem(MoveToCommand, x, y);
            }
        }

        /// <summary>
        /// Called right after each paint and by n. The pending clip goes to ClipPathHandler with
        /// its fill rule and false as the last argument, then is cleared so it applies only once.
        /// It has to run before ResetPath, which clears _clipPath and may rewind the very path it
        /// refers to.
        /// </summary>
        private void ApplyPendingClip()
        {
            if (_clipPath != null)
            {
                ClipPathHandler.Invoke(_clipPath, CurrentState, _clipFillMode, false);
                _clipPath = null;
            }
        }

        /// <summary>
        /// The image's IsImageMask flag picks the handler and is also passed to
        /// ImageRenderingSurface.
        /// </summary>
        private void DrawVisualImage(PdfVisualImage image)
        {
            if (image.IsImageMask)
            {
                DrawImageMaskHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), CurrentState);
            }
            else
            {
                DrawImageHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), CurrentState);
            }
        }

        /// <summary>
        /// Looks up the named XObject and draws it by subtype. A missing resource or a non-stream
        /// object is reported and skipped. Empty stream data is reported, yet handling continues. A
        /// missing Subtype, or one matching neither fixed name, draws nothing and reports nothing.
        /// </summary>
        private void DrawXObject(PdfCosName name)
        {
            PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(name);
            if (xObject == null)
            {
                ReportDataError(PdfRenderingErrorType.MissingObject,
                    EmulatorInvoker.ListAssembly(348) + name.Value + EmulatorInvoker.ListAssembly(565));
                return;
            }

            PdfCosStream stream = xObject as PdfCosStream;
            if (stream == null)
            {
                ReportDataError(PdfRenderingErrorType.InvalidObjectType,
                    EmulatorInvoker.ListAssembly(348) + name.Value + EmulatorInvoker.ListAssembly(365));
                return;
            }

            if ((stream.InternalStream == null) || (stream.InternalStream.Length == 0))
            {
                ReportDataError(PdfRenderingErrorType.MissingImageData, EmulatorInvoker.ListAssembly(412) + name.Value);
            }

            PdfCosName subtype = ((PdfCosDictionary)stream)[PdfNames.Subtype] as PdfCosName;
            if (subtype == null)
            {
                return;
            }

            // This subtype is decoded to an image. A decode that yields no image, or no
            // ImageStream, is reported as MissingImageData.
            if (subtype.Value == EmulatorInvoker.ListAssembly(463))
            {
                PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, _imageDecoderContext);
                if ((image != null) && (image.ImageStream != null))
                {
                    DrawVisualImage(image);
                }
                else
                {
                    ReportDataError(PdfRenderingErrorType.MissingImageData,
                        EmulatorInvoker.ListAssembly(476) + name.Value + EmulatorInvoker.ListAssembly(511));
                }
            }
            else if (subtype.Value == EmulatorInvoker.ListAssembly(554))
            {
                ((PdfCosDictionary)stream)[PdfNames.Parent] = (PdfCosObject)(context as PdfContentStreamContainer).ContentStreamContainer;
                // While DrawFormHandler runs, the form stream's Parent entry points at the current
                // content container. The entry is set back to null once the handler returns.
                DrawFormHandler.Invoke(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                ((PdfCosDictionary)stream)[PdfNames.Parent] = null;
            }
        }

        /// <summary>
        /// HandleInlineImage reads the inline image from the stream and decodes it. When no image
        /// or no ImageStream comes back, MissingImageData is reported and nothing is drawn.
        /// </summary>
        private void DrawInlineImage()
        {
            PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, _imageDecoderContext);
            if ((image != null) && (image.ImageStream != null))
            {
                DrawVisualImage(image);
            }
            else
            {
                ReportDataError(PdfRenderingErrorType.MissingImageData, EmulatorInvoker.ListAssembly(604));
            }
        }

        /// <summary>
        /// An unknown resource name returns without a report. Each numeric entry falls back to the
        /// state's current value, so only keys that are present change anything: a dictionary
        /// holding only CA 0.5 sets StrokeAlpha to 0.5 and leaves the rest.
        /// </summary>
        private void ApplyExtendedGraphicsState(PdfCosName name, PdfGraphicsState state)
        {
            PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);
            if (extGState == null)
            {
                return;
            }

            state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
            state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
            state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
            state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
            state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
            state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

            // A soft-mask dictionary builds a new mask, a name equal to one fixed value clears it,
            // and any other value keeps the current mask. SoftMaskChangedHandler fires for every
            // resource found, even when the mask is unchanged.
            PdfRenderingGraphicsState renderingState = state as PdfRenderingGraphicsState;
            PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
            if (softMask != null)
            {
                renderingState.NavigateServer = GraphicSoftMask.AllocateTextFile(softMask, _layerIndex);
            }
            else
            {
                PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
                if ((softMaskName != null) && (softMaskName.Value == EmulatorInvoker.ListAssembly(762)))
                {
                    renderingState.NavigateServer = null;
                }
            }
            SoftMaskChangedHandler.Invoke(renderingState);

            try
            {
                // With no BM entry a fixed default name is used, and one other fixed name is
                // mapped to that default. The first character is cut off before a case-insensitive
                // Enum.Parse, so the rest must match a PdfBlendMode member.
                // BlendModeChangedHandler runs only after a successful parse.
                string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, EmulatorInvoker.ListAssembly(773));
                if (blendMode == EmulatorInvoker.ListAssembly(788))
                {
                    blendMode = EmulatorInvoker.ListAssembly(773);
                }
                state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
                BlendModeChangedHandler.Invoke(renderingState);
            }
            catch
            {
                // an unknown blend mode leaves the current one in place
            }
        }

        /// <summary>
        /// Looks up the shading resource. An unknown name gives null, which the overload below
        /// returns unchanged.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return CreateShading(state, shading);
        }

        /// <summary>
        /// Builds a shading from either a shading dictionary or a shading pattern, told apart by
        /// the PatternType key. A pattern's Matrix, when present, becomes both Matrix and CTM as
        /// one object, so the current CTM is not used. A plain shading, or a pattern without a
        /// Matrix, gets an identity Matrix and a copy of the current CTM. A pattern without a
        /// Shading dictionary yields null.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingOrPattern)
        {
            GraphicShading shading = null;
            PdfMatrix patternMatrix = null;

            if (shadingOrPattern != null)
            {
                // a shading pattern holds the shading and its own matrix
                if (shadingOrPattern[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = shadingOrPattern[PdfNames.Matrix] as PdfCosArray;
                    if (matrix != null)
                    {
                        // The array must hold at least six numbers, taken in order as a, b, c, d,
                        // e and f.
                        double[] values = ComponentDesigner.ListAssembly(matrix);
                        patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }
                    shadingOrPattern = shadingOrPattern[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingOrPattern != null)
                {
                    shading = GraphicShading.PrintView(shadingOrPattern, _layerIndex);
                }
            }

            if (shading != null)
            {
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
        /// Resolves the font for Tf by trying the name cache, then the shared object-number cache,
        /// then building a new font from the dictionary. A missing resource is reported first, on
        /// every Tf, and is then replaced by a synthetic Type1 dictionary with WinAnsiEncoding and
        /// a fixed base font name. The font built from it is cached under the same name.
        /// </summary>
        private RegistryStack LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            RegistryStack font = null;
            string cacheKey = EmulatorInvoker.ListAssembly(895) + fontName.Value;
            long objectNumber = 0;

            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
            if (fontDictionary == null)
            {
                // Missing fonts follow the same rules as data errors, except that the exception
                // thrown is PdfInvalidPageContentException.
                string message = EmulatorInvoker.ListAssembly(900) + fontName.Value + EmulatorInvoker.ListAssembly(911);
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        _structure.Add(new PdfRenderingError(_asmNumber, PdfRenderingErrorType.MissingObject, message));
                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(message);
                        }
                        break;
                }

                // fall back to a standard font
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = (PdfCosObject)PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = (PdfCosObject)PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = (PdfCosObject)PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(EmulatorInvoker.ListAssembly(944));
            }
            else
            {
                PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
                if (container != null)
                {
                    // objectNumber stays 0 unless the resource dictionary is a
                    // PdfCosDictionaryContainer. A value of 0 keeps the font out of the shared
                    // cache, as it does for the synthetic fallback.
                    objectNumber = container.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so even a cached font comes with the dictionary of the
            // current resource; ShowGlyph reads its BaseFont.
            state.FontDictionary = fontDictionary;

            if (_fontCache.ContainsKey(cacheKey))
            {
                font = (RegistryStack)_fontCache[cacheKey];
            }
            else if ((objectNumber != 0) && _objectCache.ContainsKey(objectNumber))
            {
                font = (RegistryStack)_objectCache[objectNumber];
            }
            else
            {
                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                // Dispatches by Subtype against fixed names. One name goes to
                // MenuItemSerializer.ListAssembly, one to AllocateTextFile, and every other name,
                // including the three listed between them, to NavigateCondition. Without a
                // Subtype, CharProcs selects AllocateTextFile and DescendantFonts selects
                // ListAssembly.
                if (subtype != null)
                {
                    if (subtype.Value == EmulatorInvoker.ListAssembly(965))
                    {
                        font = MenuItemSerializer.ListAssembly(fontDictionary, FontSubstitution);
                    }
                    else if (subtype.Value == EmulatorInvoker.ListAssembly(978))
                    {
                        font = MenuItemSerializer.NavigateCondition(fontDictionary, FontSubstitution);
                    }
                    else if (subtype.Value == EmulatorInvoker.ListAssembly(991))
                    {
                        font = MenuItemSerializer.NavigateCondition(fontDictionary, FontSubstitution);
                    }
                    else if (subtype.Value == EmulatorInvoker.ListAssembly(1008))
                    {
                        font = MenuItemSerializer.NavigateCondition(fontDictionary, FontSubstitution);
                    }
                    else if (subtype.Value == EmulatorInvoker.ListAssembly(1027))
                    {
                        font = MenuItemSerializer.AllocateTextFile(fontDictionary);
                    }
                    else
                    {
                        font = MenuItemSerializer.NavigateCondition(fontDictionary, FontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    font = MenuItemSerializer.AllocateTextFile(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    font = MenuItemSerializer.ListAssembly(fontDictionary, FontSubstitution);
                }
                else
                {
                    font = MenuItemSerializer.NavigateCondition(fontDictionary, FontSubstitution);
                }

                // A null font is not cached, so the next Tf with this name tries to build it
                // again.
                if (font != null)
                {
                    _fontCache[cacheKey] = font;
                    if (objectNumber != 0)
                    {
                        _objectCache[objectNumber] = font;
                    }
                }
            }

            return font;
        }

        /// <summary>
        /// Does nothing without a loaded font, not even calling DrawTextHandler. TJ numbers move
        /// the position by minus the number over 1000 times the font size. For example, -250 at
        /// size 12 gives a distance of 3, which AdvanceText further scales by HorizontalScaling
        /// when ReplaceVector is set. Other array entry types are ignored.
        /// </summary>
        private void ShowText(PdfCosObject text)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (state.PublishDockingPane == null)
            {
                return;
            }

            // A new list for each showing operator, so DrawTextHandler receives only this
            // operator's glyphs, and ShowGlyph's first-glyph test holds again.
            state.ExitQueue = new List<GlyphDisplayContext>();
            if (text.Type == PdfCosObjectType.Array)
            {
                PdfCosArray items = text as PdfCosArray;
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(state, (PdfCosString)items[i]);
                    }
                    else if (items[i].Type == PdfCosObjectType.Number)
                    {
                        AdvanceText(state, -((PdfCosNumber)items[i]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (text.Type == PdfCosObjectType.String)
            {
                ShowString(state, text as PdfCosString);
            }

            DrawTextHandler.Invoke(state);
        }

        /// <summary>
        /// Splits the bytes into codes with FreeWindow, which also reports how many bytes each code
        /// used, maps each code through DisposeNetwork, and shows every result that is not
        /// negative. The loop advances by that length, so FreeWindow must report at least one byte
        /// per code for the loop to end.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;
            int offset = 0;
            int code = 0;
            int length = 0;
            int glyph = -1;

            while (offset < bytes.Length)
            {
                code = state.PublishDockingPane.ClosePlugin.FreeWindow(bytes, offset, out length);
                glyph = state.PublishDockingPane.ClosePlugin.DisposeNetwork(code);
                if (glyph >= 0)
                {
                    ShowGlyph(state, glyph);
                }

                // word spacing applies to the single byte space character
                if ((code == 32) && (length == 1))
                {
                    // The word space is added even when the code mapped to no glyph.
                    AdvanceText(state, state.WordSpacing);
                }

                offset += length;
            }
        }

        /// <summary>
        /// When the font's ReplaceVector is set, the distance moves along x, scaled by
        /// HorizontalScaling; otherwise it moves along y, unscaled. A distance of 3 with
        /// HorizontalScaling 0.5 moves x by 1.5.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState state, double distance)
        {
            if (state.PublishDockingPane.ReplaceVector)
            {
                state.DetachContext.Translate(distance * state.HorizontalScaling, 0);
                return;
            }

            state.DetachContext.Translate(0, distance);
        }

        /// <summary>
        /// Places one glyph at the current text position and advances it. The font matrix scales x
        /// by size times HorizontalScaling and y by size, and lifts by TextRise: size 12, 50 Tz and
        /// rise 2 give (6, 0, 0, 12, 0, 2). The glyph's position is the translation of
        /// DetachContext multiplied by that matrix.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int code)
        {
            PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int glyphIndex = state.PublishDockingPane.JoinDisk(code);
            PdfMatrix savedTextMatrix = null;

            // Without ReplaceVector, the position is saved and then shifted by the origin offset
            // in _points[3] and _points[4], counted in thousandths of the size: 500 at size 10
            // shifts by 5. The saved position is restored after the glyph.
            if (!state.PublishDockingPane.ReplaceVector)
            {
                savedTextMatrix = new PdfMatrix(state.DetachContext);
                state.PublishDockingPane.PublishNetwork(code, _points);
                double originX = _points[3] * 0.001 * state.FontSize;
                double originY = _points[4] * 0.001 * state.FontSize;
                state.DetachContext.Translate(-originX, -originY);
            }

            PdfMatrix glyphMatrix = new PdfMatrix(state.DetachContext);
            glyphMatrix.Multiply(fontMatrix);

            // Only the first glyph of a showing operator records its matrix in ConnectTreeNode,
            // with the translation zeroed so that only scale, rotation and skew remain.
            if (state.ExitQueue.Count == 0)
            {
                state.ConnectTreeNode = new PdfMatrix(glyphMatrix);
                state.ConnectTreeNode.TX = 0;
                state.ConnectTreeNode.TY = 0;
            }

            GlyphDisplayContext glyph = new GlyphDisplayContext();
            glyph.GlyphIndex = glyphIndex;
            glyph.X = glyphMatrix.TX;
            glyph.Y = glyphMatrix.TY;
            state.ExitQueue.Add(glyph);

            // ResolvePath puts the glyph width in _points[2], in thousandths of the font size.
            state.PublishDockingPane.ResolvePath(code, _points);
            double glyphWidth = _points[2];

            // A vector outline is built unless the font's ClosePartition reports
            // PluginList.lockDisposed. Code 32 with glyph index 0 is skipped when
            // ClosePlugin.HideIcon equals a fixed string. One fixed BaseFont name has its width
            // forced to 0 before DisposeFunction builds the outline.
            if (state.PublishDockingPane.CloseToolbar.ClosePartition.BuildDrive != PluginList.lockDisposed)
            {
                bool skipGlyph = (code == 32) && (glyphIndex == 0) &&
                    (state.PublishDockingPane.ClosePlugin.HideIcon == EmulatorInvoker.ListAssembly(1040));
                if (!skipGlyph)
                {
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == EmulatorInvoker.ListAssembly(1073))
                    {
                        glyphWidth = 0;
                    }
                    GlyphDefinition vectorGlyph = state.PublishDockingPane.CloseToolbar.ClosePartition.DisposeFunction(glyphIndex, state.PublishDockingPane, glyphWidth);
                    glyph.VectorGlyph = vectorGlyph;
                }
            }

            // With ReplaceVector, the advance along x is (width / 1000 × size + Tc) × the Tz
            // factor. Width 600, size 12, Tc 1 and factor 1 give 8.2.
            if (state.PublishDockingPane.ReplaceVector)
            {
                double advance = (_points[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.DetachContext.Translate(advance, 0);
                return;
            }

            // The shared _points buffer last held ResolvePath's values, so PublishNetwork refills
            // it before index 2 is read as the advance. The restored position then moves along y
            // by that advance plus character spacing, with no HorizontalScaling.
            state.PublishDockingPane.PublishNetwork(code, _points);
            double verticalAdvance = _points[2] * 0.001 * state.FontSize + state.CharacterSpacing;
            state.DetachContext = savedTextMatrix;
            state.DetachContext.Translate(0, verticalAdvance);
        }

        /// <summary>
        /// Returns true when there is no optional-content configuration, when Type matches neither
        /// fixed name, or when a membership dictionary has no OCGs. One Type is treated as a single
        /// group. The other combines the states of its OCGs, and a single dictionary there is
        /// wrapped into an array first.
        /// </summary>
        internal bool IsContentVisible(PdfCosDictionary properties, PdfLayerRenderTarget renderTarget)
        {
            bool visible = true;
            if (_ocProperties == null)
            {
                return visible;
            }

            string type = properties.GetKeyValueAsString(PdfNames.Type, "");
            if (type == EmulatorInvoker.ListAssembly(1088))
            {
                visible = IsGroupVisible(properties, renderTarget);
            }
            else if (type == EmulatorInvoker.ListAssembly(1097))
            {
                PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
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
                    bool[] groupStates = new bool[groups.Length];
                    for (int i = 0; i < groups.Length; i++)
                    {
                        groupStates[i] = IsGroupVisible(groups[i] as PdfCosDictionary, renderTarget);
                    }

                    // The policy defaults to the name of the OR branch. The four branches compute
                    // AND, OR, NOT OR and NOT AND of the group states: for {true, false} they give
                    // false, true, false and true, and for an empty array true, false, true and
                    // false. An unrecognised policy leaves the result true.
                    string policy = properties.GetKeyValueAsString(PdfNames.P, EmulatorInvoker.ListAssembly(1108));
                    if (policy == EmulatorInvoker.ListAssembly(1121))
                    {
                        visible = true;
                        for (int i = 0; i < groupStates.Length; i++)
                        {
                            visible &= groupStates[i];
                        }
                    }
                    else if (policy == EmulatorInvoker.ListAssembly(1108))
                    {
                        visible = false;
                        for (int i = 0; i < groupStates.Length; i++)
                        {
                            visible |= groupStates[i];
                        }
                    }
                    else if (policy == EmulatorInvoker.ListAssembly(1134))
                    {
                        visible = false;
                        for (int i = 0; i < groupStates.Length; i++)
                        {
                            visible |= groupStates[i];
                        }
                        visible = !visible;
                    }
                    else if (policy == EmulatorInvoker.ListAssembly(1149))
                    {
                        visible = true;
                        for (int i = 0; i < groupStates.Length; i++)
                        {
                            visible &= groupStates[i];
                        }
                        visible = !visible;
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// Returns true whenever renderTarget is None. Otherwise the start value is whether the
        /// group's PdfCustomNames.ViewState entry equals the fixed value that later turns
        /// visibility on. Usage/View, then Print or Export for those targets, override it: one
        /// fixed value sets true, another sets false, and anything else leaves the value. So a
        /// group whose View entry gives false but whose Print entry gives true is visible for Print
        /// only.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.None)
            {
                return true;
            }

            bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == EmulatorInvoker.ListAssembly(1164);
            PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == EmulatorInvoker.ListAssembly(1164))
                    {
                        visible = true;
                    }
                    else if (viewState == EmulatorInvoker.ListAssembly(1171))
                    {
                        visible = false;
                    }
                }

                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                        if (print != null)
                        {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == EmulatorInvoker.ListAssembly(1164))
                            {
                                visible = true;
                            }
                            else if (printState == EmulatorInvoker.ListAssembly(1171))
                            {
                                visible = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                        if (export != null)
                        {
                            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == EmulatorInvoker.ListAssembly(1164))
                            {
                                visible = true;
                            }
                            else if (exportState == EmulatorInvoker.ListAssembly(1171))
                            {
                                visible = false;
                            }
                        }
                        break;
                }
            }

            return visible;
        }
    }
}
