/*
 * Interprets a PDF content stream one operator at a time. HandleOperator gets numeric operands in
 * doubleOperands, with the count at index 0 and values from index 1, and other operands in
 * objectOperands. It updates the state on top of the inherited graphicsState stack and builds
 * geometry in _graphicsPath. Painting, clipping, shadings, images, forms and text are passed to
 * the callback fields such as _strokePath, _clipPath, _drawImage and _drawText. A clip set by W or
 * W* waits in _clipPath2 until the next path-ending operator, and marked-content operators keep a
 * visibility flag that decides whether anything is painted. Resources are resolved through the
 * container held in context, fonts are cached by resource name and by object number, and every
 * problem is either added to the shared _errors list or thrown, depending on _errorHandling.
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
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal partial class ProjectStream : PdfContentParser
    {
        /// <summary>
        /// Page number written into every PdfRenderingError this instance adds to _errors.
        /// </summary>
        private int _pageNumber;
        /// <summary>
        /// Pool of state objects removed by Q. ReduceNode takes from it before allocating, so a q/Q
        /// pair reuses the same object instead of creating a new one each time. It is not the live
        /// state stack; graphicsState is.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> _graphicsStates;
        private List<PdfRenderingError> _errors;
        private bool _visible;
        /// <summary>
        /// Passed on to GraphicSoftMask.EditFunction and GraphicShading.EnableOptions when soft
        /// masks and shadings are built.
        /// </summary>
        private int _visibilityGroup;
        /// <summary>
        /// Optional-content properties given to the constructor. When null, LoadRegistry reports
        /// every marked-content group as visible.
        /// </summary>
        private PdfCosDictionary _layerVisibilityOptions;
        /// <summary>
        /// When None, BDC, BMC and EMC leave the visibility stack alone and everything is painted.
        /// Print and Export make IsGroupVisible also consult the matching usage dictionary.
        /// </summary>
        private PdfLayerRenderTarget _layerRenderTarget;
        /// <summary>
        /// Holds one entry per open marked-content sequence, pushed by BDC or BMC and popped by
        /// EMC, but only while _layerRenderTarget is not None.
        /// </summary>
        private Stack<bool> _visibilityStack;
        /// <summary>
        /// The flag every painting and text-showing branch tests. It is false only while an
        /// enclosing BDC resolved to hidden, and it returns to true once the stack empties.
        /// </summary>
        private bool _visibile;
        private string _patternResourceName;
        /// <summary>
        /// Scratch buffer that IncreaseDrive and PrintControl fill for the current glyph. ShowGlyph
        /// reads only indices 2 (width), 3 and 4 (offsets in thousandths of the font size).
        /// </summary>
        private double[] _boundingBox;
        /// <summary>
        /// The path being built by m, l, re, c, v, y and h. ShowGlyph also reuses it as the target
        /// for glyph outlines, and CloseConfig clears it after each text-showing operator, so path
        /// construction and text share one object.
        /// </summary>
        private ExtensibleGraphicPath _graphicsPath;
        /// <summary>
        /// Pending clip from W or W*. It refers to the same object as _graphicsPath, not a copy, so
        /// path operators issued between W and the painting operator still change it. It is applied
        /// once and set back to null; Q discards it.
        /// </summary>
        private ExtensibleGraphicPath _clipPath2;
        /// <summary>
        /// Fill rule recorded by W (nonzero winding) or W* (even-odd), used when the pending clip
        /// is finally passed to _clipPath.
        /// </summary>
        private PdfFillMode _clipEffect;
        /// <summary>
        /// Taken from the parent state's ClipDepth in the second constructor and 0 in the first;
        /// readable and writable through ClearCondition.
        /// </summary>
        private int _saveClipHash;
        /// <summary>
        /// Counter raised once per BT and copied into the state's OrderAssembly, so each text
        /// object gets the next number. The second constructor continues from the parent's value;
        /// CloneMemory exposes it.
        /// </summary>
        private int _saveCtmHash;
        /// <summary>
        /// Context handed to PdfImageDecoder.Decode for Do images and to HandleInlineImage for BI
        /// images; set through UpdateVector.
        /// </summary>
        protected PdfImageDecoderContext imageDecoderContext;
        /// <summary>
        /// Selects, for each kind of error, whether to throw at once, record in _errors and then
        /// throw, or record and keep going. Both constructors start with IgnorePageContentErrors,
        /// and SplitDevice changes it.
        /// </summary>
        private PdfRenderingErrorHandling _errorHandling;
        /// <summary>
        /// Passed to the TeltanexSite font loaders for every font kind except Type3 and fonts with
        /// CharProcs.
        /// </summary>
        internal PdfFontSubstitution _fontSubstitutions;
        /// <summary>
        /// These fields are invoked as callbacks by HandleOperator, ApplyGraphicsStateResource and
        /// CloseConfig, always with the current top state. Each one has to hold a target before the
        /// operator that calls it is handled, since no call site checks for null.
        /// </summary>
        internal ResourceTable _strokePath;
        internal ProjectSite _fillPath;
        internal BookmarkType _fillStrokePath;
        internal ProjectList _clipPath;
        internal SolutionQueue _saveGraphicsState;
        internal DirectoryTable _restoreGraphicsState;
        internal ResourceLayout _paintShading;
        internal DomainSerializer _updateSoftMask;
        internal DriveList _updateBlendMode;
        internal OutlineTable _drawImage;
        internal OutlineTable _drawImageMask;
        internal ControlScope _drawForm;
        internal FunctionList _setTilingPattern;
        internal AddinFactory _drawText;
        private Dictionary<string, PdfColorSpace> _colorSpaceCache;
        /// <summary>
        /// Per-instance font cache keyed by "F:" plus the resource name, for example "F:/F1",
        /// filled by LoadFont.
        /// </summary>
        private Dictionary<string, object> _resourceCache;
        /// <summary>
        /// Font cache keyed by the font dictionary's object number. The dictionary comes from the
        /// caller, so a font loaded by one instance is found by any other instance that shares the
        /// same dictionary.
        /// </summary>
        private Dictionary<long, object> _fontObjects;

        /// <summary>
        /// Builds a parser with a fresh rendering state, for top-level content. Errors are appended
        /// to the list supplied by the caller.
        /// </summary>
        internal ProjectStream(Dictionary<long, object> fontObjects, int pageNumber, List<PdfRenderingError> errors, byte[] pageContent, ExtensibleGraphicPath parentPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool visible, int visibilityGroup)
            : base(null, pageContent)
        {
            _patternResourceName = System.Guid.NewGuid().ToString();
            // Replaces the base class's initial state with a PdfRenderingGraphicsState. The rest
            // of the class casts the top entry to that type, and the explicit casts in the text
            // branches would throw on any other type.
            PdfGraphicsState state = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // When a parent path is given, that same object is reused and DeleteFile is called on
            // it first, so whatever it held is reset, and the caller shares it with this instance
            // from then on.
            if (parentPath == null)
                _graphicsPath = new ExtensibleGraphicPath();
            else
            {
                _graphicsPath = parentPath;
                _graphicsPath.DeleteFile();
            }
            _colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            _resourceCache = new Dictionary<string, object>();
            _fontObjects = fontObjects;
            _boundingBox = new double[64];
            _saveClipHash = 0;
            _saveCtmHash = 0;
            _errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            _pageNumber = pageNumber;
            _errors = errors;
            _layerRenderTarget = layerRenderTarget;
            _layerVisibilityOptions = ocProperties;
            _visibilityStack = new Stack<bool>();
            _visibile = true;
            _visible = visible;
            _visibilityGroup = visibilityGroup;
            // Created last here because this constructor never calls ReduceNode; the other
            // constructor has to create it first.
            _graphicsStates = new Stack<PdfRenderingGraphicsState>();
        }

        /// <summary>
        /// Builds a parser that starts from an existing rendering state, for nested content. The
        /// clip and text-object counters carry on from that state.
        /// </summary>
        internal ProjectStream(PdfRenderingGraphicsState state, Dictionary<long, object> fontObjects, int pageNumber,
			List<PdfRenderingError> errors, byte[] pageContent, ExtensibleGraphicPath parentPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool visible, int visibilityGroup)
            : base(null, state, pageContent)
        {
            // Must be created before ReduceNode runs below, because ReduceNode reads
            // _graphicsStates.Count.
            _graphicsStates = new Stack<PdfRenderingGraphicsState>();
            _patternResourceName = System.Guid.NewGuid().ToString();
            PdfGraphicsState popState = graphicsState.Pop();
            // Pushes a different object from state itself: a pooled or new object filled through
            // UpdateFromGraphicsState.
            graphicsState.Push(ReduceNode(state));
            if (parentPath == null)
                _graphicsPath = new ExtensibleGraphicPath();
            else
            {
                _graphicsPath = parentPath;
                _graphicsPath.DeleteFile();
            }
            _colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            _resourceCache = new Dictionary<string, object>();
            _fontObjects = fontObjects;
            _boundingBox = new double[64];
            // Continues the parent's counters. For example, if the parent's OrderAssembly is 4,
            // the first BT in this stream numbers its text object 5.
            _saveClipHash = state.ClipDepth; 
            _saveCtmHash = state.OrderAssembly;
            _errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            _pageNumber = pageNumber;
            _errors = errors;
            _layerRenderTarget = layerRenderTarget;
            _layerVisibilityOptions = ocProperties;
            _visibilityStack = new Stack<bool>();
            _visibile = true;
            _visible = visible;
            _visibilityGroup = visibilityGroup;
        }

        /// <summary>
        /// Gets or sets the clip counter kept in _saveClipHash.
        /// </summary>
        internal int ClearCondition
        {
            get { return _saveClipHash; }
            set { _saveClipHash = value; }
        }

        /// <summary>
        /// Gets or sets the text-object counter, so a caller can read how far BT numbering went and
        /// pass it on.
        /// </summary>
        internal int CloneMemory
        {
            get { return _saveCtmHash; }
            set { _saveCtmHash = value; }
        }

       

        /// <summary>
        /// Gets or sets the decoder context used for XObject and inline images.
        /// </summary>
        internal PdfImageDecoderContext UpdateVector
        {
            get { return imageDecoderContext; }
            set { imageDecoderContext = value; }
        }

        /// <summary>
        /// Gets or sets the error-handling mode used for every error this class raises.
        /// </summary>
        internal PdfRenderingErrorHandling SplitDevice
        {
            get { return _errorHandling; }
            set { _errorHandling = value; }
        }

        /// <summary>
        /// Returns a state object filled from state through UpdateFromGraphicsState. It takes one
        /// from the pool that Q fills, or allocates a new one when the pool is empty. Returned
        /// objects are pushed onto graphicsState by the callers.
        /// </summary>
        private PdfRenderingGraphicsState ReduceNode(PdfRenderingGraphicsState state)
        {
            PdfRenderingGraphicsState newState;

            if (_graphicsStates.Count == 0)
            {
                newState = new PdfRenderingGraphicsState();
            }
            else
            {
                newState = _graphicsStates.Pop();
            }

            newState.UpdateFromGraphicsState(state);

            return newState;
        }

        /// <summary>
        /// Ends the current path. A pending clip is applied with the top state and cleared, then
        /// DeleteMemory is called on the path. Every path-painting operator and n end with this
        /// call, so a pending clip is applied even when hidden content skipped the painting.
        /// </summary>
        private void InsertAddin()
        {
            if (_clipPath2 != null)
            {
                _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                _clipPath2 = null;
            }
            _graphicsPath.DeleteMemory();
        }

        /// <summary>
        /// Copies colour operands into color, starting at operand index 1. The number copied is the
        /// smallest of the stated count, the values actually present and the target length, and
        /// never below 0. For example, with {3, 0.2, 0.4, 0.6} and a 4-slot target, 3 values are
        /// copied and slot 3 stays 0. With {1, 0.5} and a 3-slot target, only slot 0 is set.
        /// </summary>
        private static void CopyColorOperands(double[] doubleOperands, double[] color)
        {
            int available = Math.Min((int)doubleOperands[0], doubleOperands.Length - 1);
            int count = Math.Max(0, Math.Min(color.Length, available));
            Array.Copy(doubleOperands, 1, color, 0, count);
        }

        /// <summary>
        /// Handles one parsed operator. A first chain handles the marked-content operators BDC, BMC
        /// and EMC. A second chain handles everything else. The marked-content operators pass
        /// through the second chain too, but they match none of its branches and are defined enum
        /// values, so nothing more happens for them.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // When the base check rejects the operator or its operands, the message reports
            // doubleOperands[0], which is the operand count, and objectOperands.Count.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                string errorMessage = string.Format(
                    "Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}",
                     op, doubleOperands[0], objectOperands.Count);

                // The two Throw modes throw before anything is recorded. In every other mode the
                // error is added to _errors first.
                if (_errorHandling == PdfRenderingErrorHandling.ThrowException || _errorHandling ==
                    PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }

                PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                    PdfRenderingErrorType.InvalidPageContentOperator,
                                                                    errorMessage);
                _errors.Add(renderingError);

                // After recording, these two modes throw the recorded message. The two Continue
                // modes return and skip the operator.
                if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(renderingError.Message);
                }
                else
                {
                    return;
                }
            }

            // BDC pushes a visibility entry. The properties are resolved only for an /OC tag
            // followed by a name, which is looked up through GetPropertyResource and evaluated by
            // LoadRegistry. Any other tag, a missing or non-name operand, or fewer than two
            // operands all count as visible.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (_layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool stackVisible = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName mcType = objectOperands[0] as PdfCosName;
                        if (mcType != null)
                        {
                            if (mcType.Value == "/OC")
                            {
                                PdfCosName propertyResourceName = objectOperands[1] as PdfCosName;
                                if (propertyResourceName != null)
                                {
                                    PdfCosDictionary layerVisibilityOptions = (context as PdfContentStreamContainer).GetPropertyResource(propertyResourceName);
                                    if (layerVisibilityOptions != null)
                                    {
                                        stackVisible = LoadRegistry(layerVisibilityOptions, _layerRenderTarget);
                                    }
                                }
                            }
                        }
                    }
                    // A sequence is visible only if its own result and every enclosing one are
                    // visible. For example, BDC on a hidden group pushes false; a nested BDC on a
                    // visible group then pushes true & false = false.
                    stackVisible &= _visibile;
                    _visibilityStack.Push(stackVisible);
                    _visibile = stackVisible;
                }

            }
            else if (op == PdfContentStreamOperatorType.BMC)
            {
                // BMC has no properties, so it pushes a copy of the current top, or true when the
                // stack is empty. This keeps the following EMC balanced, and _visibile stays as it
                // is.
                if (_layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool stackVisible = _visibilityStack.Count > 0 ? _visibilityStack.Peek() : true;
                    _visibilityStack.Push(stackVisible);
                }
            }
            else if (op == PdfContentStreamOperatorType.EMC)
            {
                // EMC pops one entry if there is one, then takes visibility from the new top, or
                // true when no sequence is open. For example, after BDC(hidden), BMC, EMC, EMC the
                // flag goes false, false, false, true.
                if (_layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    if (_visibilityStack.Count > 0)
                    {
                        bool popped = _visibilityStack.Pop();
                    }
                    _visibile = _visibilityStack.Count > 0 ? _visibilityStack.Peek() : true;
                }
            }

            // q and qq push a copy of the current state produced by ReduceNode, then tell
            // _saveGraphicsState about the new top.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
            {
                PdfGraphicsState currentState = graphicsState.Peek();
                graphicsState.Push(ReduceNode(currentState as PdfRenderingGraphicsState));

                _saveGraphicsState(graphicsState.Peek() as PdfRenderingGraphicsState);
            }
            else if (op == PdfContentStreamOperatorType.Q)
            {
                // Any clip still pending from W or W* is dropped, so it cannot be applied under
                // the restored state.
                _clipPath2 = null;
                // The bottom state is never popped, so graphicsState always keeps at least one
                // entry. The popped object is returned to the _graphicsStates pool, and
                // _restoreGraphicsState receives the state that is now on top.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState currentState = graphicsState.Peek();
                    PdfGraphicsState popState = graphicsState.Pop();
                    _graphicsStates.Push(currentState as PdfRenderingGraphicsState);
                    currentState = graphicsState.Peek();

                    _restoreGraphicsState(currentState as PdfRenderingGraphicsState);
                }
                else
                {
                    // A Q with only the base state left is an unbalanced restore. It is handled
                    // with the same mode rules as an invalid operator: throw, record then throw,
                    // or record and return.
                    if (_errorHandling == PdfRenderingErrorHandling.ThrowException || _errorHandling ==
                        PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                    {
                        throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
                    }

                    PdfRenderingError renderingError = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
                    _errors.Add(renderingError);

                    if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                    else
                    {
                        return;
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.gs)
            {
                // gs copies the values of the named ExtGState resource into the current top state.
                PdfCosName resName = objectOperands[0] as PdfCosName;
                ApplyGraphicsStateResource(resName, graphicsState.Peek());
            }

            else if (op == PdfContentStreamOperatorType.CS)
            {
                // CS passes the colour-space name to ConnectDockingPane. RG, K and G make the same
                // call before setting StrokeColor.
                PdfCosName resName = objectOperands[0] as PdfCosName;
                ConnectDockingPane(resName);
            }

            else if (op == PdfContentStreamOperatorType.cs)
            {
                // cs passes the name to ToggleSymbol. rg, k and g make the same call before
                // setting FillColor.
                PdfCosName resName = objectOperands[0] as PdfCosName;
                ToggleSymbol(resName);
            }

            else if (op == PdfContentStreamOperatorType.SC)
            {
                // The new stroke colour has as many slots as the current stroke space has
                // components. Extra operands are ignored and missing ones stay 0.
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.SCN)
            {
                // SCN under a Pattern space resolves objectOperands[0] as a pattern resource and
                // keeps its name string in StrokeColorSpaceID. Under any other non-null space it
                // behaves like SC. A null stroke space ignores the operator.
                PdfGraphicsState gs = graphicsState.Peek();
                if (gs.StrokeColorSpace != null)
                {
                    if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.StrokeColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            // PatternType defaults to 0, so a dictionary without it matches
                            // neither the tiling (1) branch nor the shading (2) branch and only
                            // the ID is kept.
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                // PaintType defaults to 1. Only PaintType 2, an uncolored tiling
                                // pattern in PDF, takes colour operands, and they go into a fixed
                                // 4-slot array whatever the underlying space.
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] color = new double[4];
                                    CopyColorOperands(doubleOperands, color);
                                    gs.StrokeColor = color;
                                }

                                // The last argument is true for the stroking side. The scn branch
                                // makes the same call with false.
                                _setTilingPattern(patternDictionary, gs as PdfRenderingGraphicsState, true);

                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(gs, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];
                        CopyColorOperands(doubleOperands, color);
                        gs.StrokeColor = color;
                    }
                }
            }
            //Nonstroking colors
            else if (op == PdfContentStreamOperatorType.sc)
            {
                // Same as SC, for the fill colour and the fill colour space.
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.FillColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.FillColor = color;
            }
            else if (op == PdfContentStreamOperatorType.scn)
            {
                // Mirror of SCN for fill: it stores the name in FillColorSpaceID and sets
                // FillPattern or calls _setTilingPattern with false.
                PdfGraphicsState gs = graphicsState.Peek();
                if (gs.FillColorSpace != null)
                {
                    if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                    {
                        gs.FillColorSpaceID = objectOperands[0].ToString();
                        PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                        if (patternDictionary != null)
                        {
                            int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                            if (patternType == 1)
                            {
                                int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                if (paintType == 2)
                                {
                                    double[] color = new double[4];
                                    CopyColorOperands(doubleOperands, color);
                                    gs.FillColor = color;
                                }

                                _setTilingPattern(patternDictionary, gs as PdfRenderingGraphicsState, false);

                            }
                            else if (patternType == 2)
                            {
                                (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (gs as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(gs, patternDictionary);
                            }
                        }
                    }
                    else
                    {
                        double[] color = new double[gs.FillColorSpace.ColorComponentCount];
                        CopyColorOperands(doubleOperands, color);
                        gs.FillColor = color;
                    }
                }
            }

            //RGB
            else if (op == PdfContentStreamOperatorType.RG)
            {
                // The colour space is switched first, so the colour array below is sized from the
                // space just selected. For example, RG 1 0 0 gives StrokeColor {1, 0, 0}.
                ConnectDockingPane(PdfNames.DeviceRGB);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.rg)
            {
                // Fill counterpart of RG: the space is set through ToggleSymbol before FillColor
                // is sized and filled.
                ToggleSymbol(PdfNames.DeviceRGB);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.FillColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.FillColor = color;
            }

            //CMYK
            else if (op == PdfContentStreamOperatorType.K)
            {
                // Same pattern as RG, with DeviceCMYK as the stroke space.
                ConnectDockingPane(PdfNames.DeviceCMYK);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.k)
            {
                ToggleSymbol(PdfNames.DeviceCMYK);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.FillColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.FillColor = color;
            }

            //Gray
            else if (op == PdfContentStreamOperatorType.G)
            {
                // Same pattern as RG, with DeviceGray as the stroke space.
                ConnectDockingPane(PdfNames.DeviceGray);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.StrokeColor = color;
            }
            else if (op == PdfContentStreamOperatorType.g)
            {
                ToggleSymbol(PdfNames.DeviceGray);
                PdfGraphicsState gs = graphicsState.Peek();
                double[] color = new double[gs.FillColorSpace.ColorComponentCount];
                CopyColorOperands(doubleOperands, color);
                gs.FillColor = color;
            }

            //path
            else if (op == PdfContentStreamOperatorType.cm)
            {
                // The six operands a, b, c, d, e and f sit at indices 1 to 6 after the count. The
                // matrix is combined into the current CTM in place, so the change lasts until the
                // next Q.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
                                                 doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                graphicsState.Peek().CTM.Multiply(matrix, false);
            }
            else if (op == PdfContentStreamOperatorType.m)
            {
                // m passes its x and y operands to JoinReference on the current path.
                _graphicsPath.JoinReference(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.l)
            {
                // l passes its x and y operands to ShowPackage.
                _graphicsPath.ShowPackage(doubleOperands[1], doubleOperands[2]);
            }
            else if (op == PdfContentStreamOperatorType.re)
            {
                // re adds the rectangle as four points: a JoinReference at the origin, three
                // ShowPackage corners, a RegisterStub, and then ReplaceSolution back at the
                // origin. For example, 10 20 100 50 re gives the corners (110,20), (110,70) and
                // (10,70).
                double x = doubleOperands[1], y = doubleOperands[2], width = doubleOperands[3], height = doubleOperands[4];
                _graphicsPath.JoinReference(x, y);
                _graphicsPath.ShowPackage(x + width, y);
                _graphicsPath.ShowPackage(x + width, y + height);
                _graphicsPath.ShowPackage(x, y + height);
                _graphicsPath.RegisterStub();
                _graphicsPath.ReplaceSolution(x, y);
            }
            else if (op == PdfContentStreamOperatorType.c)
            {
                // c passes its six operands to ReplaceMenu. The four-operand v and y go to
                // PrintProject and ViewSelection.
                _graphicsPath.ReplaceMenu(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                                         doubleOperands[5], doubleOperands[6]);
            }
            else if (op == PdfContentStreamOperatorType.v)
            {
                _graphicsPath.PrintProject(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.y)
            {
                _graphicsPath.ViewSelection(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
            }
            else if (op == PdfContentStreamOperatorType.h)
            {
                // h calls RegisterStub. re, s, b and b* make the same call on the path before
                // their own work.
                _graphicsPath.RegisterStub();
            }
            else if (op == PdfContentStreamOperatorType.n)
            {
                // n paints nothing but still applies a pending clip. The InsertAddin call that
                // follows then finds no clip and only calls DeleteMemory on the path.
                if (_clipPath2 != null)
                {
                    _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                    _clipPath2 = null;
                }

                InsertAddin();
            }
            else if (op == PdfContentStreamOperatorType.w)
            {
                // Line width is read from operand index 1.
                graphicsState.Peek().LineWidth = doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.j)
            {
                // The numeric operand is cast directly to the enum, with no range check.
                graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.d)
            {
                // The dash phase comes from the numeric operand. The dash array is the first
                // object operand converted by ProcessStack.RegisterContext.
                PdfGraphicsState gs = graphicsState.Peek();
                gs.DashPhase = doubleOperands[1];
                gs.DashPattern = ProcessStack.RegisterContext(objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.S)
            {
                // Hidden content is not painted. The path is still cleared below, with any pending clip.
                if (_visibile)
                {
                    // The stroke is drawn before the pending clip is applied. In PDF a W issued
                    // before the painting operator only affects what is drawn afterwards, and this
                    // order reproduces that.
                    _strokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();
            }

            else if (op == PdfContentStreamOperatorType.s)
            {
                // s does what h followed by S does, so RegisterStub is called before stroking.
                if (_visibile)
                {
                    _graphicsPath.RegisterStub();
                    _strokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();
            }

            else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                // f and the obsolete F both fill with the nonzero winding rule and then apply any
                // pending clip.
                if (_visibile)
                {
                    _fillPath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithNonZeroWindingRule,
                                           false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();

            }

            else if (op == PdfContentStreamOperatorType.f_Asterisk)
            {
                // Same as f, using the even-odd rule.
                if (_visibile)
                {
                    _fillPath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithEvenOddRule,
                                           false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();
            }
            else if (op == PdfContentStreamOperatorType.b)
            {
                // b does what h followed by B does: RegisterStub, then fill and stroke with the
                // nonzero winding rule.
                if (_visibile)
                {
                    _graphicsPath.RegisterStub();
                    _fillStrokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithNonZeroWindingRule, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }
                InsertAddin();
            }
            else if (op == PdfContentStreamOperatorType.b_Asterisk)
            {
                // Even-odd form of b.
                if (_visibile)
                {
                    _graphicsPath.RegisterStub();
                    _fillStrokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithEvenOddRule, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }
                InsertAddin();
            }
            else if (op == PdfContentStreamOperatorType.B)
            {
                // B fills and strokes without calling RegisterStub.
                if (_visibile)
                {
                    _fillStrokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithNonZeroWindingRule, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();
            }

            else if (op == PdfContentStreamOperatorType.B_Asterisk)
            {
                // Even-odd form of B.
                if (_visibile)
                {
                    _fillStrokePath(_graphicsPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.FillWithEvenOddRule, false);

                    if (_clipPath2 != null)
                    {
                        _clipPath(_clipPath2, graphicsState.Peek() as PdfRenderingGraphicsState, _clipEffect, false);
                        _clipPath2 = null;
                    }
                }                
                InsertAddin();
            }

            //clipping
            else if (op == PdfContentStreamOperatorType.W)
            {
                // A path of exactly two points whose first Operators entry, at OperatorsStart, is
                // 0 sets no clip. The operator returns and any clip already pending stays as it
                // was.
                if (_graphicsPath.PointsCount == 2)
                {
                    if (_graphicsPath.Operators[_graphicsPath.OperatorsStart] == 0)
                        return;
                }
                // Only the reference is stored. The path's contents when the painting operator
                // runs are what gets clipped.
                _clipPath2 = _graphicsPath;
                _clipEffect = PdfFillMode.FillWithNonZeroWindingRule;
            }
            else if (op == PdfContentStreamOperatorType.W_Asterisk)
            {
                if (_graphicsPath.PointsCount == 2)
                {
                    if (_graphicsPath.Operators[_graphicsPath.OperatorsStart] == 0)
                        return;
                }
                _clipPath2 = _graphicsPath;
                _clipEffect = PdfFillMode.FillWithEvenOddRule;
            }

            else if (op == PdfContentStreamOperatorType.sh)
            {
                // sh looks up the shading by name and hands it to _paintShading with the current
                // state. A plain shading dictionary takes its CTM from a copy of the current
                // state's CTM, as worked out in GetShading.
                if (_visibile)
                {
                    PdfCosName resName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = GetShading(graphicsState.Peek(), resName);
                    _paintShading(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                }
            }

            else if (op == PdfContentStreamOperatorType.Do)
            {
                // Do resolves an XObject resource and dispatches on its Subtype: /Image is decoded
                // and drawn, and /Form is handed to _drawForm. A stream with any other subtype, or
                // without one, is skipped with no error.
                if (_visibile)
                {
                    PdfCosName resName = objectOperands[0] as PdfCosName;
                    PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(resName);
                    if (xObject != null)
                    {
                        // A resource that is not a stream cannot be drawn. It is reported and the
                        // operator ends at the return after the switch.
                        PdfCosStream xObjectStream = xObject as PdfCosStream;
                        if (xObjectStream == null)
                        {
                            // ThrowExceptionForAnyErrors throws without recording. The other modes
                            // record the error, IgnoreAllErrors then also throws, and the rest
                            // fall through to the return.
                            switch (_errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("XObject " + resName.Value + " is not a stream object");

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                                       PdfRenderingErrorType.InvalidObjectType,
                                                                                       "XObject " + resName.Value + " is not a stream object");
                                    _errors.Add(renderingError);

                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    else
                                        break;
                            }

                            return;
                        }

                        // Empty or absent stream data is reported the same way. There is no return
                        // after this switch, so in modes that do not throw, processing goes on to
                        // the subtype check and a decode attempt.
                        if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
                        {
                            switch (_errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException("Missing data for XObject " + resName.Value);

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                                       PdfRenderingErrorType.MissingImageData,
                                                                                       "Missing data for XObject " + resName.Value);
                                    _errors.Add(renderingError);

                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    else
                                        break;
                            }
                        }

                        // Without a Subtype name the XObject is skipped silently.
                        PdfCosName subType = xObjectStream[PdfNames.Subtype] as PdfCosName;
                        if (subType == null)
                            return;

                        // The image is decoded with the shared decoder context. Masks and ordinary
                        // images go to different callbacks, and the boolean given to
                        // ImageRenderingSurface is true only for masks.
                        if (subType.Value == "/Image")
                        {
                            PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, imageDecoderContext);
                            if (image != null && image.ImageStream != null)
                            {
                                if (image.IsImageMask)
                                    _drawImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                else
                                    _drawImage(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                // A null result or a result without ImageStream counts as
                                // undecodable. It is reported with the usual mode rules, and the
                                // operator then ends.
                                switch (_errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException("Data for XObject " + resName.Value +
                                                                          " could not be decoded");

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                                           PdfRenderingErrorType.MissingImageData,
                                                                                           "Data for XObject " + resName.Value +
                                                                                           " could not be decoded");
                                        _errors.Add(renderingError);

                                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        else
                                            break;
                                }
                            }

                            return;
                        }

                        // Parent is set to this stream's container only for the duration of
                        // _drawForm, then set back to null, so the form stream keeps no link to
                        // this container after the call.
                        if (subType.Value == "/Form")
                        {
                            xObjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                            _drawForm(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                            xObjectStream[PdfNames.Parent] = null;
                           
                            return;
                        }
                    }
                    else
                    {
                        // The name did not resolve to any XObject. This follows the same mode
                        // rules as the other Do errors.
                        switch (_errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("XObject " + resName.Value + " could not be found");

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                                   PdfRenderingErrorType.MissingObject,
                                                                                   "XObject " + resName.Value + " could not be found");
                                _errors.Add(renderingError);

                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(renderingError.Message);
                                else
                                    break;
                        }
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.BI)
            {
                // HandleInlineImage is called before the visibility check, so inline image data is
                // read even when the image is hidden. Only the drawing and the decode-failure
                // report depend on visibility.
                PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, imageDecoderContext);
                if (_visibile)
                {
                    if (image != null && image.ImageStream != null)
                    {
                        if (image.IsImageMask)
                            _drawImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                        else
                            _drawImage(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        switch (_errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException("Data for inline image could not be decoded");

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                                   PdfRenderingErrorType.MissingImageData,
                                                                                   "Data for inline image could not be decoded");
                                _errors.Add(renderingError);

                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    throw new PdfInvalidDataException(renderingError.Message);
                                else
                                    break;
                        }
                    }
                }
            }

            //text
            else if (op == PdfContentStreamOperatorType.BT)
            {
                // Each text object gets a new number. For example, a stream whose counter starts
                // at 0 gives its third BT OrderAssembly 3.
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                _saveCtmHash++;

                gs.OrderAssembly = _saveCtmHash;

                // Tm and Tlm become the same identity matrix object, while DetachFunction gets its
                // own identity matrix. DetachFunction is the matrix that ShowGlyph and AdvanceText
                // move glyph by glyph.
                gs.Tm = new PdfMatrix();
                gs.Tlm = gs.Tm;
                gs.DetachFunction = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.ET)
            {
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

                // A non-null UncheckIcon on the state is passed to _clipPath with the nonzero
                // winding rule and a final argument of true, then cleared, so it is applied once
                // for each text object.
                if ((gs).UncheckIcon != null)
                {
                    _clipPath((gs).UncheckIcon, gs, PdfFillMode.FillWithNonZeroWindingRule, true);

                    (gs).UncheckIcon = null;
                }
            }

            else if (op == PdfContentStreamOperatorType.Tm)
            {
                // Tm and Tlm become the same new matrix, and DetachFunction gets a copy, so glyph
                // advances do not move the line matrix.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                                                 doubleOperands[5], doubleOperands[6]);

                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                gs.Tm = matrix;
                gs.Tlm = matrix;
                gs.DetachFunction = new PdfMatrix(matrix);
            }
            else if (op == PdfContentStreamOperatorType.Tr)
            {
                // The mode number is cast to the enum without a range check.
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
            }
            else if (op == PdfContentStreamOperatorType.Tz)
            {
                // Tz is a percentage, stored as a factor. For example, Tz 80 gives
                // HorizontalScaling 0.8.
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
                // Tlm is translated in place. Because BT and Tm leave Tm and Tlm as the same
                // object, Tm is replaced with a copy right after, and DetachFunction restarts from
                // the new line start.
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.DetachFunction = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.TD)
            {
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                // TD also sets the leading to minus its y operand. For example, TD 0 -14 sets
                // TextLeading to 14, so a later T* moves down by 14 units.
                gs.TextLeading = -doubleOperands[2];
                gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.DetachFunction = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.T_Asterisk)
            {
                // T* moves to the next line by translating Tlm by (0, -TextLeading), then resets
                // Tm and DetachFunction from it.
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                gs.Tlm.Translate(0, -gs.TextLeading);
                gs.Tm = new PdfMatrix(gs.Tlm);
                gs.DetachFunction = new PdfMatrix(gs.Tlm);
            }
            else if (op == PdfContentStreamOperatorType.Tf)
            {
                // The font returned by LoadFont is stored in DisableDeployment and the size in
                // FontSize. If LoadFont returns null, later text-showing operators draw nothing.
                PdfCosName fontDictionary = objectOperands[0] as PdfCosName;
                double size = doubleOperands[1];
                PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                gs.DisableDeployment = LoadFont(gs, fontDictionary);
                gs.FontSize = size;
            }
            else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                // Tj and TJ send their single operand, a string or an array, to CloseConfig.
                if (_visibile)
                    CloseConfig(objectOperands[0]);
            }
            else if (op == PdfContentStreamOperatorType.Apostrophe)
            {
                if (_visibile)
                {
                    // The apostrophe operator is T* followed by Tj.
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.DetachFunction = new PdfMatrix(gs.Tlm);

                    CloseConfig(objectOperands[0]);
                }
            }
            else if (op == PdfContentStreamOperatorType.Quote)
            {
                if (_visibile)
                {
                    // The quote operator takes the word spacing (index 1) and character spacing
                    // (index 2) and then behaves like the apostrophe operator.
                    PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)(graphicsState.Peek());
                    gs.WordSpacing = doubleOperands[1];
                    gs.CharacterSpacing = doubleOperands[2];
                    gs.Tlm.Translate(0, -gs.TextLeading);
                    gs.Tm = new PdfMatrix(gs.Tlm);
                    gs.DetachFunction = new PdfMatrix(gs.Tlm);

                    CloseConfig(objectOperands[0]);
                }
            }

            else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                // Only operators outside the enum reach here; defined operators without a branch
                // above are ignored. ThrowException and ThrowExceptionForAnyErrors throw without
                // recording. The Ignore modes record the error, and the two modes without Continue
                // then throw.
                const string errorMessage = "Invalid token in page content stream";
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                           PdfRenderingErrorType.InvalidPageContentToken,
                                                                           errorMessage);
                        _errors.Add(renderingError);
                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                            _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing is done when parsing ends. A pending clip or an unpainted path is left as it is.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies entries of a named ExtGState dictionary into gs. A name that does not resolve
        /// changes nothing and calls no callback.
        /// </summary>
        private void ApplyGraphicsStateResource(PdfCosName resourceName, PdfGraphicsState gs)
        {
            PdfCosDictionary graphicStateDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
            if (graphicStateDictionary != null)
            {
                // Each lookup falls back to the current value, so keys absent from the dictionary
                // leave that part of the state unchanged.
                gs.LineWidth = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
                gs.LineCap = (PdfLineCap)graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)gs.LineCap);
                gs.LineJoin = (PdfLineJoin)graphicStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)gs.LineJoin);
                gs.MiterLimit = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
                gs.FillAlpha = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
                gs.StrokeAlpha = graphicStateDictionary.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

                //softmask
                PdfCosDictionary sMaskDictionary = graphicStateDictionary[PdfNames.SMask] as PdfCosDictionary;
                // A soft-mask dictionary replaces ExtractEmulator and the name /None clears it.
                // Any other value, or no SMask key, leaves it alone, although _updateSoftMask is
                // called in every case.
                if (sMaskDictionary != null)
                {
                    (gs as PdfRenderingGraphicsState).ExtractEmulator = GraphicSoftMask.EditFunction(sMaskDictionary, _visibilityGroup);
                }
                else
                {
                    PdfCosName sMaskName = graphicStateDictionary[PdfNames.SMask] as PdfCosName;
                    if (sMaskName != null)
                    {
                        if (sMaskName.Value == "/None")
                        {
                            (gs as PdfRenderingGraphicsState).ExtractEmulator = null;
                        }
                    }

                }

                _updateSoftMask(gs as PdfRenderingGraphicsState);
                try
                {
                    // The default and /Compatible both become /Normal. The leading slash is
                    // dropped and the rest is parsed case-insensitively, so "/Multiply" becomes
                    // Multiply. An unknown name throws inside the try, leaving BlendMode unchanged
                    // and _updateBlendMode uncalled.
                    string blendModeName = graphicStateDictionary.GetKeyValueAsString(PdfNames.BM, "/Normal");
                    if (blendModeName == "/Compatible")
                        blendModeName = "/Normal";

                    gs.BlendMode =
                        (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
                    _updateBlendMode(gs as PdfRenderingGraphicsState);
                }
                catch { }
            }
        }

       
        /// <summary>
        /// Resolves a shading resource by name and builds it through the dictionary overload. An
        /// unresolved name yields null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState state, PdfCosName resourceName)
        {
            PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(resourceName);
            return GetShading(state, shadingDictionary);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary. The presence of
        /// PatternType marks a pattern: its Matrix, when it has at least six numbers, is kept and
        /// its Shading entry is used in its place. Returns null when no shading can be built.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading graphicShading = null;
            PdfMatrix shadingMatrix = null;
            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray m = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (m != null)
                    {
                        double[] matrix = ProcessStack.RegisterContext(m);
                        if (matrix != null && matrix.Length >= 6)
                            shadingMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                    }

                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    graphicShading = GraphicShading.EnableOptions(shadingDictionary, _visibilityGroup);
                }
            }

            // With a pattern matrix, Matrix and CTM both get that same object. Otherwise Matrix is
            // identity and CTM is a copy of the state's CTM taken at this moment.
            if (graphicShading != null)
            {
                if (shadingMatrix != null)
                {
                    graphicShading.Matrix = shadingMatrix;
                    graphicShading.CTM = shadingMatrix;
                }
                else
                {
                    graphicShading.Matrix = new PdfMatrix();
                    graphicShading.CTM = new PdfMatrix(state.CTM);
                }
            }

            return graphicShading;
        }

        /// <summary>
        /// Resolves a font resource to a MenuLayout, using cached results when it can. The resolved
        /// or substituted dictionary is always stored in gs.FontDictionary, even when the result is
        /// null.
        /// </summary>
        private MenuLayout LoadFont(PdfGraphicsState gs, PdfCosName resourceName)
        {
            MenuLayout type = null;
            string fontKey = "F:" + resourceName.Value;
            long id = 0;
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(resourceName);

            // A missing font is reported under the usual mode rules. In modes that do not throw, a
            // substitute dictionary is used instead of giving up.
            if (fontDictionary == null)
            {
                string errorMessage = "Font " + resourceName.Value + " cannot be found";
                switch (_errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(_pageNumber,
                                                                           PdfRenderingErrorType.
                                                                               MissingObject,
                                                                           errorMessage);
                        _errors.Add(renderingError);

                        if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            throw new PdfInvalidPageContentException(errorMessage);
                        else
                            break;
                }
                //sub font type 1 in case we can't find it
                fontDictionary = new PdfCosDictionaryContainer();
                // The substitute is a WinAnsi-encoded Type1 Helvetica dictionary. Its id stays 0,
                // so it is cached only under the resource name.
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
            }
            else
            {
                // Only a PdfCosDictionaryContainer supplies an object number. Other dictionaries
                // keep id 0 and never use the shared _fontObjects cache.
                PdfCosDictionaryContainer fontDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
                if (fontDictionaryContainer != null)
                    id = fontDictionaryContainer.OriginalObjectNumber;
            }
            gs.FontDictionary = fontDictionary;

            // The name cache is checked first, then the shared object-number cache. A hit in the
            // shared cache is not copied into _resourceCache.
            if (_resourceCache.ContainsKey(fontKey))
            {
                type = (MenuLayout)_resourceCache[fontKey];
            }
            else if (id != 0 && _fontObjects.ContainsKey(id))
            {
                type = (MenuLayout)_fontObjects[id];
            }
            else
            {
                // The loader is chosen by Subtype. Type0 goes to RegisterContext, Type3 to
                // EditFunction, and Type1, MMType1, TrueType and any other subtype to
                // ExtractDirectory. Without a Subtype, CharProcs chooses EditFunction,
                // DescendantFonts chooses RegisterContext, and anything else uses
                // ExtractDirectory.
                PdfCosName subType = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

                if (subType != null)
                {
                    if (subType.Value == "/Type0")
                    {
                        type = TeltanexSite.RegisterContext(fontDictionary, _fontSubstitutions);
                    }
                    else if (subType.Value == "/Type1")
                    {
                        type = TeltanexSite.ExtractDirectory(fontDictionary, _fontSubstitutions);
                    }
                    else if (subType.Value == "/MMType1")
                    {
                        type = TeltanexSite.ExtractDirectory(fontDictionary, _fontSubstitutions);
                    }
                    else if (subType.Value == "/TrueType")
                    {
                        type = TeltanexSite.ExtractDirectory(fontDictionary, _fontSubstitutions);
                    }
                    else if (subType.Value == "/Type3")
                    {
                        type = TeltanexSite.EditFunction(fontDictionary);
                    }
                    else
                    {
                        type = TeltanexSite.ExtractDirectory(fontDictionary, _fontSubstitutions);
                    }
                }
                else if (charProcs != null)
                {
                    type = TeltanexSite.EditFunction(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    type = TeltanexSite.RegisterContext(fontDictionary, _fontSubstitutions);
                }
                else
                {
                    type = TeltanexSite.ExtractDirectory(fontDictionary, _fontSubstitutions);
                }

                // Only non-null results are cached, so a font that failed to load is tried again
                // at its next Tf.
                if (type != null)
                {
                    _resourceCache[fontKey] = type;
                    if (id != 0)
                    {
                        _fontObjects[id] = type;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Shows the operand of Tj, TJ, the apostrophe or the quote operator. A new SaveEmulator
        /// list is filled with one GlyphDisplayContext per glyph shown, and the whole run is handed
        /// to _drawText.
        /// </summary>
        private void CloseConfig(PdfCosObject operand)
        {
            PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

            // Nothing is shown or recorded when no font was loaded by Tf.
            if (gs.DisableDeployment == null)
                return;

            gs.SaveEmulator = new List<GlyphDisplayContext>();

            if (operand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = operand as PdfCosArray;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // A TJ number is a position adjustment in thousandths of the font size,
                        // and its sign is reversed. For example, 120 at FontSize 12 gives
                        // AdvanceText(gs, -1.44), which moves the glyph matrix 1.44 units back.
                        AdvanceText(gs, -((PdfCosNumber)array[i]).Value * gs.FontSize * 0.001);
                    }
                }
            }
            else if (operand.Type == PdfCosObjectType.String)
            {
                PdfCosString pdfString = operand as PdfCosString;

                ShowString(gs, pdfString);
            }

            // _drawText receives the state after the whole operand is processed. The path is then
            // cleared, because ShowGlyph wrote glyph outlines into it.
            _drawText(gs);

            //reset all
            _graphicsPath.DeleteFile();
        }

        /// <summary>
        /// Walks the string's bytes. SelectIcon decodes one character code and reports how many
        /// bytes it used, and BuildToolbox maps the code to a glyph index. A negative index draws
        /// nothing, but word spacing may still apply.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState gs, PdfCosString pdfString)
        {
            byte[] bytes = pdfString.BinaryValue;
            int currentPosition = 0;
            int charCode = 0;
            int byteCount = 0;
            int fontType3GlyphIndex = -1;

            while (currentPosition < bytes.Length)
            {
                charCode = gs.DisableDeployment.EditDatabase.SelectIcon(bytes, currentPosition, out byteCount);
                fontType3GlyphIndex = gs.DisableDeployment.EditDatabase.BuildToolbox(charCode);

                if (fontType3GlyphIndex >= 0)
                {
                    ShowGlyph(gs, fontType3GlyphIndex);
                }

                // Word spacing applies only to a single-byte code 32. A two-byte code whose value
                // is 32 gets no word spacing.
                if ((charCode == 32) && (byteCount == 1))
                {
                    AdvanceText(gs, gs.WordSpacing);
                }

                currentPosition = currentPosition + byteCount;
            }
        }

        /// <summary>
        /// Moves the glyph matrix by tx. When SelectSelection is true the move is along x and
        /// scaled by HorizontalScaling; otherwise it is along y with no scaling.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState gs, double tx)
        {
            if (gs.DisableDeployment.SelectSelection)
            {
                gs.DetachFunction.Translate(tx * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.DetachFunction.Translate(0.0, tx);
            }
        }

        /// <summary>
        /// Records one glyph at the current position, builds its outline when one is drawn, and
        /// advances DetachFunction by the glyph's width plus character spacing.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState gs, int glyphIndex)
        {
            // Combines font size, horizontal scaling and rise. For example, size 12, scaling 1 and
            // rise 2 give (12, 0, 0, 12, 0, 2).
            PdfMatrix fontSizeMatrix = new PdfMatrix(
                gs.FontSize * gs.HorizontalScaling, 0, 0,
                gs.FontSize, 0, gs.TextRise);

            int unicode = gs.DisableDeployment.GenerateDockingPane(glyphIndex);

            PdfMatrix initialMatrix = null;

            // When SelectSelection is false, the position is saved, the glyph is shifted by its
            // offsets in thousandths of the font size, and the advance later starts again from the
            // saved position. For example, an offset of 500 at size 10 shifts the glyph by 5
            // units.
            if (!gs.DisableDeployment.SelectSelection)
            {
                initialMatrix = new PdfMatrix(gs.DetachFunction);

                gs.DisableDeployment.IncreaseDrive(glyphIndex, _boundingBox);
                double charWidth = _boundingBox[2];
                double charOffsetX = _boundingBox[3] * 0.001;
                double charOffsetY = _boundingBox[4] * 0.001;

                double adjX = charOffsetX * gs.FontSize;
                double adjY = charOffsetY * gs.FontSize;

                gs.DetachFunction.Translate(-adjX, -adjY);
            }

            PdfMatrix workingMatrix = new PdfMatrix(gs.DetachFunction);
            workingMatrix.Multiply(fontSizeMatrix);

            // The first glyph of a run sets ViewDockingPane to its matrix with the translation
            // zeroed, so only scale, skew and rotation remain.
            if (gs.SaveEmulator.Count == 0)
            {
                gs.ViewDockingPane = new PdfMatrix(workingMatrix);
                gs.ViewDockingPane.TX = 0;
                gs.ViewDockingPane.TY = 0;
            }

            // GlyphIndex receives the value from GenerateDockingPane, not glyphIndex, and X and Y
            // are the translation of the working matrix.
            GlyphDisplayContext charInfo = new GlyphDisplayContext();
            charInfo.GlyphIndex = unicode;
            charInfo.X = workingMatrix.TX;
            charInfo.Y = workingMatrix.TY;
            gs.SaveEmulator.Add(charInfo);

            // PrintControl refills _boundingBox, and its width entry is what both the outline and,
            // when SelectSelection is true, the advance use.
            bool hasCharInfo = gs.DisableDeployment.PrintControl(glyphIndex, _boundingBox);
            double charWidth2 = _boundingBox[2];


            // The outline is built only when the font's TestContext differs from
            // DirectoryLoader.nameInstance. Otherwise only the position record is kept.
            if (gs.DisableDeployment.TestDrive.BatchBuildEmulator.TestContext != DirectoryLoader.nameInstance)
            {
                //Draw char
                bool excludeSpace = !((glyphIndex == 32) && (unicode == 0) && gs.DisableDeployment.EditDatabase.RegisterStub == "/WinAnsiEncoding");
                // excludeSpace is false only for glyph 32 with a value of 0 from
                // GenerateDockingPane under /WinAnsiEncoding, and that glyph gets no outline.
                // Glyphs of the /Symbol base font are built with a width of 0.
                if (excludeSpace && (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol"))
                {
                    charWidth2 = 0;
                }

                if (excludeSpace)
                {
                    // The shared path is cleared and then handed to EditWindow, which builds the
                    // outline in it. Any path under construction is lost at this point.
                    _graphicsPath.DeleteFile();
                    GlyphDefinition glyph = gs.DisableDeployment.TestDrive.BatchBuildEmulator.EditWindow(unicode,
                                                                    gs.DisableDeployment, charWidth2, _graphicsPath);
                    charInfo.VectorGlyph = glyph;
                }
            }

            // Advance along x is (width × 0.001 × size + Tc) × Tz. For example, width 500, size
            // 12, Tc 1 and Tz 1 give 7 units.
            if (gs.DisableDeployment.SelectSelection)
            {
                double val = (((_boundingBox[2] * 0.001) * gs.FontSize) + gs.CharacterSpacing) * gs.HorizontalScaling;
                gs.DetachFunction.Translate(val, 0.0);
            }
            else
            {
                // When SelectSelection is false, IncreaseDrive is read again and the saved matrix
                // is restored before moving along y by width × 0.001 × size + Tc, which undoes the
                // offset shift made earlier.
                gs.DisableDeployment.IncreaseDrive(glyphIndex, _boundingBox);
                double val = (_boundingBox[2] * 0.001) * gs.FontSize + gs.CharacterSpacing;
                gs.DetachFunction = initialMatrix;
                gs.DetachFunction.Translate(0.0, val);
            }
        }

        /// <summary>
        /// Decides whether an optional-content dictionary makes its content visible for the given
        /// target. When no properties were given, and for any type other than /OCG or /OCMD, the
        /// result is true.
        /// </summary>
        internal bool LoadRegistry(PdfCosDictionary template, PdfLayerRenderTarget target)
        {
            bool enabled = true;
            if (_layerVisibilityOptions != null)
            {
                string dicType = template.GetKeyValueAsString(PdfNames.Type, "");
                if (dicType == "/OCG")
                {
                    enabled = IsGroupVisible(template, target);
                }
                else if (dicType == "/OCMD")
                {
                    // OCGs may be an array or a single dictionary, and a single dictionary is
                    // wrapped into a one-element array. When it is neither, the result stays true.
                    PdfCosArray groupRefs = template[PdfNames.OCGs] as PdfCosArray;
                    if (groupRefs == null)
                    {
                        PdfCosDictionary groupDictionaryRef = template[PdfNames.OCGs] as PdfCosDictionary;
                        if (groupDictionaryRef != null)
                        {
                            groupRefs = new PdfCosArray();
                            groupRefs.Add(groupDictionaryRef);
                        }
                    }

                    if (groupRefs != null)
                    {
                        bool[] visibilities = new bool[groupRefs.Length];
                        for (int i = 0; i < groupRefs.Length; i++)
                        {
                            visibilities[i] = IsGroupVisible(groupRefs[i] as PdfCosDictionary, target);
                        }

                        // The policy defaults to /AnyOn, and an unknown value leaves true. For
                        // visibilities {true, false}: AllOn gives false, AnyOn true, AllOff false
                        // and AnyOff true. An empty array gives true for AllOn and AllOff, and
                        // false for AnyOn and AnyOff.
                        string visibilityPolicy = template.GetKeyValueAsString(PdfNames.P, "/AnyOn");
                        switch (visibilityPolicy)
                        {
                            case "/AllOn":
                                enabled = true;
                                for (int i = 0; i < visibilities.Length; i++)
                                {
                                    enabled &= visibilities[i];
                                }
                                break;
                            case "/AnyOn":
                                enabled = false;
                                for (int i = 0; i < visibilities.Length; i++)
                                {
                                    enabled |= visibilities[i];
                                }
                                break;
                            case "/AllOff":
                                enabled = false;
                                for (int i = 0; i < visibilities.Length; i++)
                                {
                                    enabled |= visibilities[i];
                                }
                                enabled = !enabled;
                                break;
                            case "/AnyOff":
                                enabled = true;
                                for (int i = 0; i < visibilities.Length; i++)
                                {
                                    enabled &= visibilities[i];
                                }
                                enabled = !enabled;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return enabled;
        }

        /// <summary>
        /// Computes one group's visibility. Later sources override earlier ones: the group's own
        /// PdfCustomNames.ViewState, then Usage/View, then Usage/Print or Usage/Export for the
        /// matching target. A value other than /ON or /OFF leaves the earlier result in place.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary ocDictionary, PdfLayerRenderTarget target)
        {
            if (target == PdfLayerRenderTarget.None)
                return true;

            bool enabled = false;
            // The starting value is true only when this key is exactly "/ON". Without a Usage
            // dictionary, it is the final answer.
            enabled = ocDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";
            PdfCosDictionary usageDictionary = ocDictionary[PdfNames.Usage] as PdfCosDictionary;
            if (usageDictionary != null)
            {
                PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
                if (viewDictionary != null)
                {
                    string viewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == "/ON")
                    {
                        enabled = true;
                    }
                    else if (viewState == "/OFF")
                    {
                        enabled = false;
                    }
                }

                // Only Print and Export consult a further dictionary. For example, a group with
                // ViewState /ON, Usage/View /OFF and Usage/Print /ON is hidden for Export but
                // visible for Print.
                switch (target)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            PdfCosDictionary printDictionary =
                                usageDictionary[PdfNames.Print] as PdfCosDictionary;
                            if (printDictionary != null)
                            {
                                string printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == "/ON")
                                {
                                    enabled = true;
                                }
                                else if (printState == "/OFF")
                                {
                                    enabled = false;
                                }
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        {
                            PdfCosDictionary exportDictionary =
                                usageDictionary[PdfNames.Export] as PdfCosDictionary;
                            if (exportDictionary != null)
                            {
                                string exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (exportState == "/ON")
                                {
                                    enabled = true;
                                }
                                else if (exportState == "/OFF")
                                {
                                    enabled = false;
                                }
                            }
                        }
                        break;
                }
            }

            return enabled;
        }
    }
}
