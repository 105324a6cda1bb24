/*
 * Interprets a PDF content stream one operator at a time, keeping a stack of rendering graphics
 * states, a current path and a pending clip, and hands every paint operation to the drawing
 * delegate fields, which the caller must assign before parsing starts. The base parser calls
 * HandleOperator for each operator. It updates colors, matrices, path geometry and marked-content
 * visibility, and sends strokes, fills, clips, shadings, images, form streams and text to the
 * matching delegate. Text goes through ShowText, ShowString and ShowGlyph, which advance a text
 * position matrix and collect one positioned glyph record per glyph on the current state. Fonts
 * are resolved through a cache owned by this instance and a caller-supplied cache keyed by object
 * number. Depending on the error handling mode, problems are thrown, appended to the caller's
 * error list, or both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Text;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Mono{
    /// <summary>
    /// Defines PDF content stream viewer scope.
    /// </summary>
    internal partial class ViewScope : PdfContentParser
    {
        #region Data Members

        /// <summary>
        /// Page number stamped on every PdfRenderingError this instance appends to renderingErrors.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Graphics states released by RestoreGraphicsState are kept here. AcquireGraphicsState
        /// takes one from this stack before it allocates a new state.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> graphicsStatePool;
        /// <summary>
        /// Error list supplied by the creator of this scope. Errors are appended to it, never
        /// replaced, so the creator sees every recorded problem after parsing.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;
        private bool renderFlag;

        /// <summary>
        /// Passed unchanged to GraphicSoftMask.SelectPage and GraphicShading.PrintAssistant when
        /// soft masks and shadings are built.
        /// </summary>
        private int renderingParameter;

        /// <summary>
        /// When this is null, ResolveDisk returns true for every dictionary, so no optional content
        /// section is ever hidden.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// When this is PdfLayerRenderTarget.None, the marked-content operators are not tracked at
        /// all and isContentVisible stays true for the whole stream.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;

        /// <summary>
        /// One entry per open marked-content section, holding the visibility in force inside that
        /// section. It is only pushed and popped while layerRenderTarget is not None.
        /// </summary>
        private Stack<bool> markedContentVisibility;
        /// <summary>
        /// Checked before every painting, shading, image and text operator. When false, drawing is
        /// skipped, but the path is still cleared, so hidden geometry never carries over into the
        /// next visible path.
        /// </summary>
        private bool isContentVisible;

        /// <summary>
        /// A fresh GUID string per instance, assigned in both constructors.
        /// </summary>
        private string instanceId;
        /// <summary>
        /// Scratch buffer for glyph metrics, filled in place by the font's ClearClient and
        /// DisableAspect. ShowGlyph reads entries 2, 3 and 4, and each fill overwrites the previous
        /// values.
        /// </summary>
        private double[] glyphMetrics;

        /// <summary>
        /// Path built by the path construction operators. ClearPath resets it after each painting
        /// operator and after EndPath.
        /// </summary>
        private ExtensibleGraphicPath currentPath;
        /// <summary>
        /// Set by Clip or EOClip to the same object as currentPath, not to a copy. The next
        /// painting operator or EndPath passes it to queryHandle before ClearPath resets that
        /// shared path.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Winding rule recorded together with clipPath and passed along when the pending clip is
        /// applied.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Exposed through OrderAssistant. The nested-scope constructor seeds it from the parent
        /// state's ClipDepth, and the top-level constructor starts it at 0.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Counter that each TextBeginObject increments and writes into the state's SortDatabase. A
        /// nested scope starts from the parent's SortDatabase, so numbering continues across
        /// scopes: a parent at 4 makes the first text object in the child 5.
        /// </summary>
        private int sortIndex;

        /// <summary>
        /// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage for every image
        /// this scope decodes. It is assigned through ChangeStore.
        /// </summary>
        protected PdfImageDecoderContext timerToken;

        /// <summary>
        /// Chooses, for each kind of problem, whether HandleOperator and GetFont throw, record a
        /// PdfRenderingError, or record and then throw. The constructors start it at
        /// IgnorePageContentErrors.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Passed to the TreeNodeCollection font builders in GetFont whenever a font is
        /// constructed.
        /// </summary>
        internal PdfFontSubstitution propStoreHeader;

        // Drawing callbacks.
        internal DeviceSettings namesID;
        /// <summary>
        /// These delegates are invoked from HandleOperator and ShowText. namesID receives
        /// stroke-only paths, captionInstance receives fill-only paths with the fill rule, and
        /// rootCategory receives fill-and-stroke paths; each is called with the path, the current
        /// state and false.
        /// </summary>
        internal ProjectDictionary captionInstance;
        internal ReferenceType rootCategory;
        /// <summary>
        /// Applies a path as a clip with its winding rule. Painting operators and EndPath pass the
        /// pending clipPath with false; TextEndObject passes the state's RemoveConfig path with
        /// true.
        /// </summary>
        internal ComponentManager queryHandle;
        /// <summary>
        /// Called after a copy of the top state has been pushed, with the new top state.
        /// </summary>
        internal GroupToken variableEnabled;
        /// <summary>
        /// Called after RestoreGraphicsState has popped a state, with the state that is now on top.
        /// </summary>
        internal AspectInvoker dataList;
        /// <summary>
        /// Receives the shading built for the Shading operator, together with the current state.
        /// </summary>
        internal ConfigResolver containerHandle;
        /// <summary>
        /// Called after a graphics state resource has updated line, alpha and soft mask fields.
        /// </summary>
        internal OutlineOptions valuesLength;
        /// <summary>
        /// Called only after a blend mode string has parsed into PdfBlendMode. It is skipped when
        /// parsing throws.
        /// </summary>
        internal MemoryEditor outputPosition;
        /// <summary>
        /// Receives images decoded as ordinary images (IsImageMask false), both from XObjects and
        /// from inline images.
        /// </summary>
        internal ServerManager dataEnabled;
        /// <summary>
        /// Receives images whose IsImageMask is true, wrapped in a mask rendering surface.
        /// </summary>
        internal ServerManager idCount;
        /// <summary>
        /// Receives the stream of the second XObject subtype branch, with the current state and
        /// false.
        /// </summary>
        internal DatabaseStack pathPosition;
        /// <summary>
        /// Receives tiling patterns (PatternType 1): true for a stroking pattern, false for a fill
        /// pattern.
        /// </summary>
        internal XmlFileOptions optionsHandle;
        /// <summary>
        /// Invoked at the end of every ShowText call with the state whose ConnectForm holds that
        /// call's positioned glyphs.
        /// </summary>
        internal StreamManager previousFont;

        private Dictionary<string, PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// Fonts resolved in this scope, keyed by a StreamSet prefix plus the font resource name.
        /// It is checked before sharedFontCache.
        /// </summary>
        private Dictionary<string, object> fontCache;
        /// <summary>
        /// Caller-supplied cache keyed by the font dictionary's object number, so every scope
        /// sharing it reuses a font built once. Fonts with object number 0 are never stored here.
        /// </summary>
        private Dictionary<long, object> sharedFontCache;

        #endregion

        #region Constructors

        
        /// <summary>
        /// Top-level scope: the initial state is a brand-new PdfRenderingGraphicsState, and clip
        /// depth and sort index start at 0.
        /// </summary>
        internal ViewScope(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderingParameter)
            : base(null, content)
        {
            instanceId = Guid.NewGuid().ToString();
            // The base parser's stack starts with one state. It is swapped for a
            // PdfRenderingGraphicsState because HandleOperator casts the top state with as, and
            // any other type would give null.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());

            // With no path supplied a new empty path is used; a supplied path is reused after
            // CopyEmulator is called on it.
            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.CopyEmulator();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            this.sharedFontCache = sharedFontCache;
            
            // 64 slots. ShowGlyph only reads indices 2 to 4, but the font methods fill the buffer
            // in place.
            glyphMetrics = new double[64];
           
            clipDepth = 0;
            sortIndex = 0;

            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;
            
            markedContentVisibility = new Stack<bool>();
            // Content is visible until a marked-content section resolves to hidden.
            isContentVisible = true;

            this.renderFlag = renderFlag;
            
            graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
            this.renderingParameter = renderingParameter;
        }

        /// <summary>
        /// Nested scope: the initial state is a copy of parentState, and clip depth and sort
        /// numbering continue from the parent's values.
        /// </summary>
        internal ViewScope(PdfRenderingGraphicsState parentState, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderingParameter)
            : base(null, parentState, content)
        {
            graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
            instanceId = Guid.NewGuid().ToString();
            this.graphicsState.Pop();
            // Replace the base parser's initial state with a copy of the parent's state, taken
            // through the pool.
            this.graphicsState.Push(this.AcquireGraphicsState(parentState));

            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.CopyEmulator();
            }

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            this.sharedFontCache = sharedFontCache;
            
            glyphMetrics = new double[64];
           
            // Both counters continue from the parent so that ordering values stay increasing
            // across nested scopes.
            clipDepth = parentState.ClipDepth;
            sortIndex = parentState.SortDatabase;

            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;

            markedContentVisibility = new Stack<bool>();
            isContentVisible = true;

            this.renderFlag = renderFlag;
            this.renderingParameter = renderingParameter;
        }

        #endregion Constructors

        #region Internal Properties

        /// <summary>
        /// Gets and sets render depth.
        /// </summary>
        internal int OrderAssistant
        {
            // Returns clipDepth, which the constructors seed (0 at top level, the parent's
            // ClipDepth when nested).
            get
            {
                return this.clipDepth;
            }
            set
            {
                // Overwrites clipDepth.
                this.clipDepth = value;
            }
        }

        /// <summary>
        /// Gets and sets render to bitmap behind location.
        /// </summary>
        internal int JoinForm
        {
            // After parsing this holds the sort index of the last text object begun, which a
            // caller can read to continue numbering.
            get
            {
                return this.sortIndex;
            }
            set
            {
                // Overwrites the counter that the next TextBeginObject increments.
                this.sortIndex = value;
            }
        }

        /// <summary>
        /// Gets and sets render to bitmap image cache.
        /// </summary>
        internal PdfImageDecoderContext ChangeStore
        {
            get
            {
                // Returns the decoder context used for every image decoded in this scope.
                return this.timerToken;
            }
            set
            {
                // Set this before parsing; images already decoded keep the context they were
                // decoded with.
                this.timerToken = value;
            }
        }

        /// <summary>
        /// Gets and sets error handling mode.
        /// </summary>
        internal PdfRenderingErrorHandling DisposeDatabase
        {
            get
            {
                // Returns the error mode used by HandleOperator and GetFont.
                return this.errorHandling;
            }
            set
            {
                // Set this before parsing to replace the IgnorePageContentErrors default.
                this.errorHandling = value;
            }
        }

        #endregion Internal Properties

        #region Private Methods

        /// <summary>
        /// Returns a state initialised from sourceState, reusing a pooled instance when one exists.
        /// For example, after q, Q, q the second push reuses the object released by Q, and
        /// UpdateFromGraphicsState overwrites its old contents with the source's values.
        /// </summary>
        private PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState sourceState)
        {
            PdfRenderingGraphicsState graphicsState;
            if (this.graphicsStatePool.Count == 0)
            {
                graphicsState = new PdfRenderingGraphicsState();
            }
            else
            {
                graphicsState = this.graphicsStatePool.Pop();
            }


            // Copy every field from the source so the reused object keeps nothing from its
            // previous use.
            graphicsState.UpdateFromGraphicsState(sourceState);


            return graphicsState;
        }

        /// <summary>
        /// Drops any pending clip and resets currentPath through SelectMenu. Every painting
        /// operator and EndPath call this last, after any clip has been handed to queryHandle,
        /// because clipPath and currentPath can be the same object.
        /// </summary>
        private void ClearPath()
        {
            this.clipPath = null;
            currentPath.SelectMenu();
        }

        #endregion Private Methods

        #region Implementation of PdfContentParser

        /// <summary>
        /// Handles PDF content stream operator.
        /// </summary>
        /// <param name="op">Current PDF content stream operator.</param>
        /// <param name="doubleOperands">Numeric operands to operator.</param>
        /// <param name="objectOperands">Object operands to the operator.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            
            // Numeric operands are read from index 1 onward throughout this method; index 0 is
            // used only in the error message.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message is formatted from a StreamSet template with the operator,
                // doubleOperands[0] and the object operand count.
                string errorString = string.Format(StreamSet.ExitXmlFile(1), op, doubleOperands[0], objectOperands.Count);

                // The two Throw modes throw at once. The other modes record an error first;
                // IgnorePageContentErrors and IgnoreAllErrors then throw as well, and the Continue
                // modes return without running the operator.
                if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(errorString);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorString);
                    renderingErrors.Add(error);
                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BeginMarkedContentProperties)
                {
                    if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                    {
                        bool render = true;
                        // Both a tag and a property name are needed. With fewer object operands,
                        // render stays true and the section inherits the visibility it is nested
                        // in.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;
                            if (tag != null)
                            {
                                // The property lookup happens only when the tag equals one
                                // StreamSet string; any other tag leaves render true.
                                if (tag.Value == StreamSet.ExitXmlFile(211))
                                {
                                    PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                    if (propertyName != null)
                                    {
                                        // Looks up the named property dictionary in the content
                                        // stream container's resources; a missing entry leaves
                                        // render true.
                                        PdfCosDictionary layerDict = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                        if (layerDict != null)
                                        {
                                            render = this.ResolveDisk(layerDict, this.layerRenderTarget);
                                        }
                                    }

                                }

                            }

                        }


                        // ANDed with the current visibility, so a hidden outer section keeps
                        // nested content hidden even when the inner group resolves to visible. For
                        // example, outer false and inner true still pushes false.
                        this.isContentVisible &= render;
                        this.markedContentVisibility.Push(this.isContentVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                    {
                        // A section without properties inherits the visibility on top of the
                        // stack, or true when none is open; isContentVisible itself does not
                        // change here.
                        bool nextOCMD = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
                        markedContentVisibility.Push(nextOCMD);
                    }

                }
                else if (op == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    if (this.layerRenderTarget != PdfLayerRenderTarget.None)
                    {
                        // Popping is guarded, so an unmatched EndMarkedContent does not throw.
                        if (markedContentVisibility.Count > 0)
                        {
                            markedContentVisibility.Pop();
                        }

                        // Visibility reverts to the enclosing section's value, or to true when no
                        // section remains open.
                        if (markedContentVisibility.Count > 0)
                        {
                            isContentVisible = markedContentVisibility.Peek();
                        }
                        else
                        {
                            isContentVisible = true;
                        }

                    }



                }

                // Both of these operator values push a copy of the current top state, so later
                // changes affect only the copy; variableEnabled is then told about the new top
                // state.
                if (op == PdfContentStreamOperatorType.PopGraphicsState || op == PdfContentStreamOperatorType.PushGraphicsState)
                {

                    PdfGraphicsState origState = graphicsState.Peek();
                    graphicsState.Push(this.AcquireGraphicsState(origState as PdfRenderingGraphicsState));


                    variableEnabled.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);

                }
                else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
                    // A restore discards any clip that was set but not yet applied by a painting
                    // operator.
                    this.clipPath = null;

                    // The bottom state is never popped. A popped state goes back to the pool for
                    // reuse, and dataList receives the state that is now current.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState finalState = graphicsState.Peek();
                        graphicsState.Pop();
                        graphicsStatePool.Push(finalState as PdfRenderingGraphicsState);
                        finalState = graphicsState.Peek();
                        dataList.Invoke(finalState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        // A restore with only one state on the stack follows the same throw,
                        // record, or record-then-throw rule as an invalid operator.
                        if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(StreamSet.ExitXmlFile(218));
                        }
                        else
                        {
                            PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, StreamSet.ExitXmlFile(218));
                            renderingErrors.Add(error);
                            if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(error.Message);
                            }
                        }
                    }

                }
                else if (op == PdfContentStreamOperatorType.GraphicsStateParameters)
                {
                    // Applies the named graphics state resource dictionary to the current top
                    // state.
                    PdfCosName gsName = objectOperands[0] as PdfCosName;
                    ApplyGraphicsStateResource(gsName, graphicsState.Peek());

                }
                else if (op == PdfContentStreamOperatorType.StrokingColorSpace)
                {
                    // The stroking color space is set from the name operand through ReplacePlugin.
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.ReplacePlugin(name);
                }
                else if (op == PdfContentStreamOperatorType.FillColorSpace)
                {
                    // The fill color space is set from the name operand through ConnectAssistant.
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.ConnectAssistant(name);

                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColor)
                {
                    // The component count comes from the current stroking color space, and that
                    // many operands are copied starting at index 1. With a three-component space,
                    // operands 1 to 3 become the color.
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.StrokeColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.StrokeColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.SetStrokingColorN)
                {
                    // A null stroking color space makes this operator do nothing. Pattern color
                    // spaces store the pattern name and resolve the pattern; other spaces copy
                    // components like SetStrokingColor.
                    PdfGraphicsState gs = graphicsState.Peek();
                    if (gs.StrokeColorSpace != null)
                    {
                        if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            gs.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary patternObject = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (patternObject != null)
                            {
                                // PatternType defaults to 0 when absent, so a pattern dictionary
                                // without it matches neither branch and only the name is recorded.
                                int patternType = (int)patternObject.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // When PaintType is 2 (uncolored tiling pattern), exactly four
                                    // operands from index 1 become the stroke color, whatever the
                                    // color space's component count is. PaintType defaults to 1.
                                    if ((int)patternObject.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] componentsValue = new double[4];
                                        System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                                        gs.StrokeColor = componentsValue;
                                    }

                                    // Every tiling pattern goes to optionsHandle; true marks it as
                                    // the stroking pattern.
                                    optionsHandle.Invoke(patternObject, gs as PdfRenderingGraphicsState, true);
                                }
                                else
                                {
                                    // A shading pattern gets a new GraphicPattern whose shading is
                                    // built from the pattern dictionary, with the pattern's own
                                    // Matrix when present.
                                    if (patternType == 2)
                                    {
                                        (gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                        (gs as PdfRenderingGraphicsState).StrokePattern.Shading = this.GetShading(gs, patternObject);

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern spaces take as many operands as the space has
                            // components.
                            double[] componentsValue = new double[gs.StrokeColorSpace.ColorComponentCount];
                            System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                            gs.StrokeColor = componentsValue;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetFillColor)
                {
                    // Same as SetStrokingColor, but the count comes from the fill color space and
                    // the result is written to FillColor.
                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.FillColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.FillColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // Same as SetStrokingColorN, but it works on the fill color space,
                    // FillColorSpaceID and FillPattern.
                    PdfGraphicsState gs = graphicsState.Peek();

                    if (gs.FillColorSpace != null)
                    {
                        if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {

                            gs.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary patternObject = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (patternObject != null)
                            {
                                // PatternType defaults to 0, so a dictionary without it is not
                                // painted as a pattern.
                                int patternType = (int)patternObject.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (patternType == 1)
                                {
                                    // An uncolored tiling pattern copies exactly four operands
                                    // into the fill color.
                                    if ((int)patternObject.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] componentsValue = new double[4];
                                        System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                                        gs.FillColor = componentsValue;
                                    }


                                    // false marks this tiling pattern as the fill pattern.
                                    optionsHandle.Invoke(patternObject, gs as PdfRenderingGraphicsState, false);
                                }
                                else
                                {
                                    // The shading pattern's GraphicPattern is stored as the fill
                                    // pattern.
                                    if (patternType == 2)
                                    {
                                        (gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                        (gs as PdfRenderingGraphicsState).FillPattern.Shading = this.GetShading(gs, patternObject);

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern fill spaces copy one operand per color component.
                            double[] componentsValue = new double[gs.FillColorSpace.ColorComponentCount];
                            System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                            gs.FillColor = componentsValue;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.SetStrokingDeviceRGBColor)
                {
                    // The color space is switched first, so the component count on the next lines
                    // is the DeviceRGB count, not the count of whatever space was set before.
                    this.ReplacePlugin(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.StrokeColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.StrokeColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingDeviceRGBColor)
                {
                    // The fill space is switched before its component count is read, so three
                    // operands are copied.
                    this.ConnectAssistant(PdfNames.DeviceRGB);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.FillColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.FillColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.SetStrokingDeviceCMYKColor)
                {
                    // The stroking space becomes DeviceCMYK before its component count decides how
                    // many operands are copied.
                    this.ReplacePlugin(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.StrokeColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.StrokeColor = componentsValue;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingDeviceCMYKColor)
                {
                    // The fill space becomes DeviceCMYK before components are copied.
                    this.ConnectAssistant(PdfNames.DeviceCMYK);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.FillColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.FillColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.SetStrokingDeviceGrayColor)
                {
                    // The stroking space becomes DeviceGray, so one operand is copied.
                    this.ReplacePlugin(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.StrokeColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.StrokeColor = componentsValue;
                }
                else if (op == PdfContentStreamOperatorType.SetNonStrokingDeviceGrayColor)
                {
                    // The fill space becomes DeviceGray, so one operand is copied.
                    this.ConnectAssistant(PdfNames.DeviceGray);

                    PdfGraphicsState gs = graphicsState.Peek();
                    double[] componentsValue = new double[gs.FillColorSpace.ColorComponentCount];
                    System.Array.Copy(doubleOperands, 1, componentsValue, 0, componentsValue.Length);
                    gs.FillColor = componentsValue;

                }
                else if (op == PdfContentStreamOperatorType.Transform)
                {
                    // Builds a matrix from the six operands and multiplies it into the current CTM
                    // in place, so the change lasts until the state is restored.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    this.graphicsState.Peek().CTM.Multiply(m, false);
                }
                else if (op == PdfContentStreamOperatorType.MoveTo)
                {
                    // Starts a new subpath at operands 1 and 2.
                    currentPath.FreeClient(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.LineTo)
                {
                    // Adds a straight segment to operands 1 and 2.
                    currentPath.NavigateStub(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.Rectangle)
                {
                    // Rectangle from corner and size. For x=10, y=20, w=100, h=50 the corners are
                    // visited as (10,20), (110,20), (110,70), (10,70); the subpath is then closed
                    // and ToggleDomain is called with the start corner.
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    currentPath.FreeClient(x, y);
                    currentPath.NavigateStub(x + width, y);
                    currentPath.NavigateStub(x + width, y + height);
                    currentPath.NavigateStub(x, y + height);
                    currentPath.FindDevice();
                    currentPath.ToggleDomain(x, y);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo)
                {
                    // Cubic segment with both control points and the end point: six operands.
                    currentPath.AddClient( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo_V)
                {
                    // Four-operand curve form, passed to InsertXmlFile.
                    currentPath.InsertXmlFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.CurveTo_Y)
                {
                    // The other four-operand curve form, passed to InsertClient.
                    currentPath.InsertClient(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.ClosePath)
                {
                    // Closes the current subpath without painting.
                    currentPath.FindDevice();
                }
                else if (op == PdfContentStreamOperatorType.EndPath)
                {
                    // Ends the path without painting, but a pending clip is still applied. The
                    // clip is applied whether or not content is visible.
                    if (clipPath != null)
                    {
                        queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                        this.clipPath = null;
                    }
                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.SetLineWidth)
                {
                    // Operand 1 becomes the line width of the current state.
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineJoin)
                {
                    // The numeric operand is truncated to int and cast straight to the enum; no
                    // range check is made.
                    graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetLineCap)
                {
                    // The numeric operand is truncated and cast to PdfLineCap without validation.
                    graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.SetDashes)
                {
                    // The dash phase comes from numeric operand 1 and the dash array from object
                    // operand 0, converted by FileResolver.
                    PdfGraphicsState gs = graphicsState.Peek();
                    gs.DashPhase = doubleOperands[1];
                    gs.DashPattern = FileResolver.ExitXmlFile(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.Stroke)
                {
                    // The path is stroked before the pending clip is applied, so the clip limits
                    // only later drawing. When content is hidden, neither happens, but the path is
                    // still cleared below.
                    if (isContentVisible == true)
                    {
                        namesID.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseAndStroke)
                {
                    // The subpath is closed only when content is visible, immediately before
                    // stroking.
                    if (isContentVisible == true)
                    {
                        currentPath.FindDevice();
                        namesID.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ClearPath();

                }
                else if (op == PdfContentStreamOperatorType.FillObeyingNonZeroRule  || op == PdfContentStreamOperatorType.FillObeyingNonZeroRule_W)
                {
                    // Both operator values fill with the nonzero winding rule.
                    if (isContentVisible == true)
                    {
                        captionInstance.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }


                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillObeyingEvenOddRule)
                {
                    // Same as the nonzero fill, but uses even-odd winding.
                    if (isContentVisible == true)
                    {
                        captionInstance.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }
                    ClearPath();

                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokeObeyingNonZeroRule)
                {
                    // Closes the subpath, then fills with nonzero winding and strokes through
                    // rootCategory.
                    if (isContentVisible == true)
                    {
                        currentPath.FindDevice();
                        rootCategory.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.CloseFillAndStrokeObeyingEvenOddRule)
                {
                    // Closes the subpath, then fills with even-odd winding and strokes.
                    if (isContentVisible == true)
                    {
                        currentPath.FindDevice();
                        rootCategory.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }

                    ClearPath();
                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeObeyingNonZeroRule)
                {
                    // Fills with nonzero winding and strokes without closing the subpath first.
                    if (isContentVisible == true)
                    {
                        rootCategory.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }
                    ClearPath();

                }
                else if (op == PdfContentStreamOperatorType.FillAndStrokeObeyingEvenOddRule)
                {
                    // Fills with even-odd winding and strokes without closing first.
                    if (isContentVisible == true)
                    {
                        rootCategory.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOddWinding, false);

                        if (clipPath != null)
                        {
                            queryHandle.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
                            this.clipPath = null;
                        }
                    }
                    ClearPath();

                }
                else if (op == PdfContentStreamOperatorType.Clip)
                {

                    // A path of exactly two points that starts with a move is not recorded as a
                    // clip; the method returns and any earlier pending clip stays.
                    if (currentPath.PointsCount == 2)
                    {
                        if (currentPath.Operators[currentPath.OperatorsStart] == PathOperator.Move)
                        {
                            return;
                        }
                    }


                    // Only the reference and the rule are stored. The clip takes effect when the
                    // next painting operator or EndPath hands it to queryHandle.
                    this.clipPath = currentPath;
                    this.clipFillMode = PdfFillMode.NonZeroWinding;

                }
                else if (op == PdfContentStreamOperatorType.EOClip)
                {

                    // Same degenerate-path check as Clip.
                    if (currentPath.PointsCount == 2)
                    {
                        if (currentPath.Operators[currentPath.OperatorsStart] == PathOperator.Move)
                        {
                            return;
                        }
                    }

                    // Records the current path with even-odd winding as the pending clip.
                    this.clipPath = currentPath;
                    this.clipFillMode = PdfFillMode.EvenOddWinding;

                }
                else if (op == PdfContentStreamOperatorType.Shading)
                {
                    // Resolves the named shading resource; GetShading builds it with an identity
                    // Matrix and a copy of the current CTM.
                    if (isContentVisible == true)
                    {
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        GraphicShading shading = GetShading(graphicsState.Peek(), name);
                        containerHandle.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
           
                else if (op == PdfContentStreamOperatorType.InvokeXObject)
                {
                    // Hidden XObjects are skipped before their resource is even looked up.
                    if (isContentVisible == false)
                    {
                        //not draw if it is invisible.
                        return;
                    }

                    //Get the resource xobject
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    // Looks up the named XObject in the container's resources; a null result takes
                    // the missing-object branch at the end.
                    PdfCosObject resource = (context as PdfContentStreamContainer).GetXObjectResource(name);

                    if (resource != null)
                    {
                        PdfCosStream stream = resource as PdfCosStream;

                        // A resource that is not a stream is reported. ThrowExceptionForAnyErrors
                        // throws; the listed modes record an error, and of those only
                        // IgnoreAllErrors throws afterwards.
                        if (stream == null)
                        {
                            switch (this.errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(StreamSet.ExitXmlFile(348) + name.Value + StreamSet.ExitXmlFile(365));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, StreamSet.ExitXmlFile(348) + name.Value + StreamSet.ExitXmlFile(365));
                                    renderingErrors.Add(renderError);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderError.Message);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // An empty stream is reported, but unless IgnoreAllErrors or
                            // ThrowExceptionForAnyErrors is in effect, execution continues to the
                            // subtype check below.
                            if (stream.InternalStream == null || stream.InternalStream.Length == 0)
                            {
                                switch (this.errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(StreamSet.ExitXmlFile(412) + name.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError renderError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, StreamSet.ExitXmlFile(412) + name.Value);
                                        renderingErrors.Add(renderError);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderError.Message);
                                        }
                                        break;
                                }

                            }

                            // A stream without a Subtype name is skipped with no error recorded.
                            PdfCosName subType = (stream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
                            if (subType == null)
                            {
                                //not draw if it has no subtype.
                                return;
                            }
                            // The first subtype branch decodes the stream as an image; a subtype
                            // matching neither branch is skipped silently.
                            if (subType.Value == StreamSet.ExitXmlFile(463))
                            {
                                // Decoded with the scope's decoder context; a null image or a null
                                // ImageStream goes to the error branch.
                                PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, this.timerToken);

                                if (image != null && image.ImageStream != null)
                                {
                                    

                                    // Mask images go to idCount and all other images to
                                    // dataEnabled, each wrapped in an ImageRenderingSurface whose
                                    // flag matches the mask status.
                                    if (image.IsImageMask)
                                    {

                                        idCount.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);

                                        return;
                                    }
                                   
                                    else
                                    {
                                        dataEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);

                                        return;
                                    }
                                    
                                }
                                else
                                {
                                    // A failed decode follows the usual rule:
                                    // ThrowExceptionForAnyErrors throws, the listed modes record,
                                    // and IgnoreAllErrors also throws after recording.
                                    switch (this.errorHandling)
                                    {
                                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                            throw new PdfInvalidDataException(StreamSet.ExitXmlFile(476) + name.Value + StreamSet.ExitXmlFile(511));
                                        case PdfRenderingErrorHandling.ThrowException:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                            PdfRenderingError renderError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, StreamSet.ExitXmlFile(476) + name.Value + StreamSet.ExitXmlFile(511));
                                            renderingErrors.Add(renderError);

                                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                            {
                                                throw new PdfInvalidDataException(renderError.Message);
                                            }

                                            return;
                                        default:
                                            return;
                                    }

                                }
                                                              
                            }
                            else if (subType.Value == StreamSet.ExitXmlFile(554))
                            {
                                  (stream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

                                  // The stream's Parent entry points at the current container only
                                  // for the duration of this call and is set back to null
                                  // afterwards.
                                  pathPosition.Invoke(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                  (stream as PdfCosDictionary)[PdfNames.Parent] = null;

                             
                                  return;
                            }
                        }
                    }
                    else
                    {
                        // The named XObject is not in the resources: it is reported as a missing
                        // object with the same throw or record rules as above.
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StreamSet.ExitXmlFile(348) + name.Value + StreamSet.ExitXmlFile(565));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, StreamSet.ExitXmlFile(348) + name.Value + StreamSet.ExitXmlFile(565));
                                renderingErrors.Add(renderError);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderError.Message);
                                }
                                else
                                {
                                    return;
                                }
                            default:
                                return;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.InlineImage)
                {
                    // The inline image is decoded before the visibility test, so the decoding call
                    // happens even when content is hidden.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer , null , true, this.timerToken);
                    if (isContentVisible == false)
                    {
                        
                        return;
                    }
                    if (image != null && image.ImageStream != null)
                    {
                        // Inline mask images go to idCount and all others to dataEnabled, the same
                        // split as for image XObjects.
                        if (image.IsImageMask)
                        {
                            

                            idCount.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);

                            return;
                        }
                        else
                        {

                            dataEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);

                            return;
                        }

                    }
                    else
                    {                        
                        // An inline image with no data is reported as missing image data under the
                        // usual throw or record rules.
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(StreamSet.ExitXmlFile(604));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, StreamSet.ExitXmlFile(604));
                                renderingErrors.Add(renderError);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderError.Message);
                                }
                                else
                                {
                                    return;
                                }
                            default:
                                return;
                        }
                    }

                }
                else if (op == PdfContentStreamOperatorType.TextBeginObject)
                {
                    // Each text object receives the next sort index. Tm and Tlm are reset to
                    // identity and share one instance until the next move replaces Tm;
                    // ExitToolbar, the position that glyphs advance, gets its own identity matrix.
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);
                    sortIndex++;
                    gs.SortDatabase = sortIndex;

                    gs.Tm = new PdfMatrix();
                    gs.Tlm = gs.Tm;

                    gs.ExitToolbar = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.TextEndObject)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // If the state holds a RemoveConfig path, it is applied through queryHandle
                    // with true when the text object ends, and then cleared so it is applied only
                    // once.
                    if (gs.RemoveConfig != null)
                    {
                        queryHandle.Invoke(gs.RemoveConfig, gs, PdfFillMode.NonZeroWinding, true);
                        gs.RemoveConfig = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.TextSetMatrix)
                {
                    // Tm and Tlm both take the new matrix. ExitToolbar gets a separate copy
                    // because glyph advances translate it in place.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    gs.Tm = m;
                    gs.Tlm = m;

                    gs.ExitToolbar = new PdfMatrix(m);
                }
                else if (op == PdfContentStreamOperatorType.TextSetRenderingMode)
                {
                    // The operand is truncated and cast to PdfTextRenderingMode without
                    // validation.
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TextSetHScale)
                {
                    //convert from %
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.TextSetRise)
                {
                    // Operand 1 becomes the text rise, which ShowGlyph adds as the vertical offset
                    // of every glyph.
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TextSetCharacterSpacing)
                {
                    // Operand 1 becomes the character spacing, which ShowGlyph adds to every glyph
                    // advance.
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TextSetWordSpacing)
                {
                    // Operand 1 becomes the word spacing, which ShowString adds only after
                    // single-byte code 32.
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TextSetLeading)
                {
                    // Operand 1 becomes the leading used by TextMoveNextLine and the
                    // line-advancing show operators.
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TextMoveStartNextLine)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // Tlm is translated in place, and Tm and ExitToolbar become independent copies
                    // of it. For example, operands 0 and -14 move the line start down 14
                    // text-space units.
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.ExitToolbar = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TextMoveStartNextLineAndSetLeading)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // The leading is set to the negated y offset before moving; operands 0 and -14
                    // give a leading of 14.
                    gs.TextLeading = (-doubleOperands[2]);

                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.ExitToolbar = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TextMoveNextLine)
                {
                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    // Moves to the next line by translating Tlm by (0, -TextLeading); with a
                    // leading of 14 the line start drops by 14.
                    gs.Tlm.Translate(0, -gs.TextLeading);

                    gs.Tm = new PdfMatrix(gs.Tlm);

                    gs.ExitToolbar = new PdfMatrix(gs.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TextSetFont)
                {
                   
                    // Resolves the font resource (GetFont falls back to a default font when it is
                    // missing) and stores the size used to scale every glyph.
                    PdfCosName fontName = objectOperands[0] as PdfCosName;
                    double fontSize = doubleOperands[1];

                    PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                    gs.DetachRegistry = GetFont(gs, fontName);
                    gs.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.TextShowText || op == PdfContentStreamOperatorType.TextShowText_Q)
                {
                    // Both operator values show text from object operand 0 at the current
                    // position, without moving to a new line.
                    if (isContentVisible == true)
                    {
                        ShowText(objectOperands[0]);
                    }

                    
                }
                else if (op == PdfContentStreamOperatorType.TextMoveAndSetLeadingAndShowText)
                {
                    // Advances one line by the leading, then shows the text. When content is
                    // hidden, neither the line move nor the text happens.
                    if (isContentVisible == true)
                    {
                        PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                        gs.Tlm.Translate(0, -gs.TextLeading);

                        gs.Tm = new PdfMatrix(gs.Tlm);

                        gs.ExitToolbar = new PdfMatrix(gs.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.TextSetWordSpacingAndCharacterSpacingAndShowText)
                {
                    // Operand 1 sets word spacing and operand 2 character spacing before the line
                    // advance and the text. All three steps are skipped when content is hidden.
                    if (isContentVisible == true)
                    {
                        PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

                        gs.WordSpacing = doubleOperands[1];
                        gs.CharacterSpacing = doubleOperands[2];

                        gs.Tlm.Translate(0, -gs.TextLeading);

                        gs.Tm = new PdfMatrix(gs.Tlm);

                        gs.ExitToolbar = new PdfMatrix(gs.Tlm);

                        ShowText(objectOperands[0]);
                    }
                }
                else
                {
                    // Only operator values outside the enum are reported; defined operators with
                    // no branch above are ignored silently.
                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                    {
                        //Not draw the file if it has unknown token.

                        string errorString = StreamSet.ExitXmlFile(689);
                        // Throw modes throw; IgnorePageContentErrors and IgnoreAllErrors record
                        // and then throw; the Continue modes record and go on.
                        switch (this.errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidPageContentException(errorString);
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, errorString);
                                renderingErrors.Add(error);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                                {
                                    throw new PdfInvalidPageContentException(errorString);
                                }
                                break;
                            default:
                                return;
                        }

                    }


                }
            }

        }

        /// <summary>
        /// No work is needed when parsing ends.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        #endregion Implementation of PdfContentParser

       

        #region Internal Definitions

        /// <summary>
        /// Applies a named graphics state resource dictionary to the given state. Each numeric key
        /// falls back to the state's current value, so absent keys leave their fields unchanged. A
        /// soft mask dictionary replaces ProcessMethod, and a name equal to one StreamSet string
        /// clears it. valuesLength is then notified, and finally the blend mode is parsed.
        /// </summary>
        private void ApplyGraphicsStateResource(PdfCosName fontResourceName, PdfGraphicsState graphicsState)
        {

            //Get the gsName resource
            PdfCosDictionary resource = (context as PdfContentStreamContainer).GetGraphicsStateResource(fontResourceName);

            // An unknown resource name leaves the state untouched and notifies no delegate.
            if (resource != null)
            {
                graphicsState.LineWidth = resource.GetKeyValueAsNumber(PdfNames.LW, graphicsState.LineWidth);
                // The current cap is converted to double for the default, and the result is
                // truncated back to the enum.
                graphicsState.LineCap = (PdfLineCap)(int)resource.GetKeyValueAsNumber(PdfNames.LC, (double)(int)graphicsState.LineCap);
                graphicsState.LineJoin = (PdfLineJoin)(int)resource.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)graphicsState.LineJoin);
                graphicsState.MiterLimit = resource.GetKeyValueAsNumber(PdfNames.ML, graphicsState.MiterLimit);

                // Fill alpha and stroke alpha each keep their current value when the key is
                // absent.
                graphicsState.FillAlpha = resource.GetKeyValueAsNumber(PdfNames.ca, graphicsState.FillAlpha);
                graphicsState.StrokeAlpha = resource.GetKeyValueAsNumber(PdfNames.CA, graphicsState.StrokeAlpha);

                // SMask may hold a dictionary, which builds a soft mask, or a name. Any other name
                // leaves ProcessMethod as it was.
                PdfCosDictionary theMask = resource[PdfNames.SMask] as PdfCosDictionary;
                if (theMask != null)
                {
                   
                    (graphicsState as PdfRenderingGraphicsState).ProcessMethod = GraphicSoftMask.SelectPage(theMask, this.renderingParameter);
                }
                else
                {
                    PdfCosName nameNone = resource[PdfNames.SMask] as PdfCosName;
                    if (nameNone != null)
                    {
                        if (nameNone.Value == StreamSet.ExitXmlFile(762))
                        {
                           
                            (graphicsState as PdfRenderingGraphicsState).ProcessMethod = null;
                        }
                    }
                }

                // Notified after line, alpha and soft mask updates but before the blend mode, so
                // the blend mode is not yet applied at this call.
                valuesLength.Invoke(graphicsState as PdfRenderingGraphicsState);

                //BlendMode
                try
                {
                    // A missing BM key defaults to one StreamSet string, and one other value is
                    // mapped to that same default.
                    string blend = resource.GetKeyValueAsString(PdfNames.BM, StreamSet.ExitXmlFile(773));

                    if (blend == StreamSet.ExitXmlFile(788))
                    {
                        blend = StreamSet.ExitXmlFile(773);
                    }

                    // The first character is dropped and the rest is parsed case-insensitively
                    // into PdfBlendMode. Any failure, including a value that is not an enum name,
                    // is swallowed, so the blend mode keeps its earlier value and outputPosition
                    // is not called.
                    graphicsState.BlendMode = (PdfBlendMode)System.Enum.Parse(typeof(PdfBlendMode), blend.Substring(1), true);
                    outputPosition.Invoke(graphicsState as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading resource by name and builds it. A missing resource gives null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState graphicsState, PdfCosName patternName)
        {
            PdfCosDictionary patternObject = (context as PdfContentStreamContainer).GetShadingResource(patternName);

            return this.GetShading(graphicsState, patternObject);
            
        }

        /// <summary>
        /// Accepts either a pattern dictionary (it has PatternType), whose Matrix and Shading
        /// entries are read, or a shading dictionary used directly. It returns null when no shading
        /// dictionary results or PrintAssistant returns null.
        /// </summary>
        private GraphicShading GetShading(PdfGraphicsState graphicsState, PdfCosDictionary patternResource)
        {
            GraphicShading res = null;

            PdfMatrix patternMatrix = null;

            if (patternResource != null)
            {
                if (patternResource[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = patternResource[PdfNames.Matrix] as PdfCosArray;

                    if (matrix != null)
                    {
                        // The array is converted to doubles, and its first six values form the
                        // pattern matrix.
                        double[] matrixValue = FileResolver.ExitXmlFile(matrix);
                        patternMatrix = new PdfMatrix(matrixValue[0], matrixValue[1], matrixValue[2], matrixValue[3], matrixValue[4], matrixValue[5]);
                    }

                    // From here patternResource holds the pattern's Shading dictionary, or null
                    // when that entry is missing or not a dictionary.
                    patternResource = patternResource[PdfNames.Shading] as PdfCosDictionary;
                }

                if (patternResource != null)
                {
                    res = GraphicShading.PrintAssistant(patternResource, this.renderingParameter);
                }

            }

            //Set Pattern matrix
            if(res != null)
            {
                // With a pattern matrix, Matrix and CTM share that one instance. Without one,
                // Matrix is identity and CTM is a copy of the current CTM, so later cm operators
                // do not move an already built shading.
                if (patternMatrix != null)
                {
                    res.Matrix = patternMatrix;

                    res.CTM = patternMatrix;
                }
                else
                {
                    res.Matrix = new PdfMatrix(); //Identity

                    //pattern space is the nonstroke matrix, which is the same as the CTM at the time the scn operator was invoked
                    res.CTM = new PdfMatrix(graphicsState.CTM);

                }
            }

            return res;
        }

        /// <summary>
        /// Resolves a font resource to a font object and stores the resource dictionary in the
        /// state. The local cache is checked first, then the shared cache by object number;
        /// otherwise a font is built according to Subtype, CharProcs or DescendantFonts and cached
        /// in both. A missing resource is replaced by a synthetic default dictionary.
        /// </summary>
        private ToolbarLoader GetFont(PdfGraphicsState graphicsState, PdfCosName fontResourceName)
        {
            ToolbarLoader res = null;


            // The key depends only on the resource name. A missing font therefore caches its
            // fallback under that name, and later lookups in this scope reuse it without reporting
            // the error again.
            string fontKey = StreamSet.ExitXmlFile(895) + fontResourceName.Value;

            //Number object of the font to check the shared font cache
            long fontObjNumber = 0;

            //Get the font resource
            PdfCosDictionary resource = (context as PdfContentStreamContainer).GetFontResource(fontResourceName);

            //Use a default font if no font resource found 
            if (resource == null)
            {
                // ThrowExceptionForAnyErrors throws; the listed modes record an error, and only
                // IgnoreAllErrors then throws; otherwise the fallback font is used.
                string errorString = StreamSet.ExitXmlFile(900) + fontResourceName.Value + StreamSet.ExitXmlFile(911);
                switch (this.errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorString);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, errorString);
                        renderingErrors.Add(error);

                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(errorString);
                        }

                        break;
                }

                // The fallback dictionary has no object number, so it stays out of the shared
                // cache.
                resource = new PdfCosDictionaryContainer();

                resource[PdfNames.Type] = PdfNames.Font;
                resource[PdfNames.Subtype] = PdfNames.Type1;
                resource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                resource[PdfNames.BaseFont] = new PdfCosName(StreamSet.ExitXmlFile(944));
            }

            else
            {
                //Get object number to find in cache
                PdfCosDictionaryContainer container = resource as PdfCosDictionaryContainer;

                if (container != null)
                {
                    // A dictionary that is not a PdfCosDictionaryContainer keeps object number 0
                    // and is cached only locally.
                    fontObjNumber = container.OriginalObjectNumber;
                }
            }


            //Set font in gs
            graphicsState.FontDictionary = resource;

            //Check if the font resource has cached
            if (this.fontCache.ContainsKey(fontKey))
            {
                // The stored object is cast to ToolbarLoader; both caches hold only results of
                // this method.
                res = (ToolbarLoader)this.fontCache[fontKey];

            }
            //find font in the shared font cache if font is cacheable
            else if (fontObjNumber != 0 && this.sharedFontCache.ContainsKey(fontObjNumber))
            {
                // A font built by another scope is reused here but is not added to this scope's
                // local cache.
                res = (ToolbarLoader)this.sharedFontCache[fontObjNumber];
            }
            else
            {
                // The Subtype name takes priority. Only without it do CharProcs and then
                // DescendantFonts decide the builder, and TreeNodeCollection.BatchBuildLine is the
                // default.
                PdfCosName subtype = resource[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFont = resource[PdfNames.DescendantFonts];
                PdfCosObject charProcsObj = resource[PdfNames.CharProcs];

                if (subtype != null)
                {
                    // Subtypes are compared with StreamSet strings. One maps to
                    // TreeNodeCollection.ExitXmlFile, one to SelectPage, and every other value,
                    // matched or not, to BatchBuildLine.
                    if (subtype.Value == StreamSet.ExitXmlFile(965))
                    {
                        res = TreeNodeCollection.ExitXmlFile(resource, this.propStoreHeader);
                    }
                    else if (subtype.Value == StreamSet.ExitXmlFile(978))
                    {
                        res = TreeNodeCollection.BatchBuildLine(resource, this.propStoreHeader);
                    }
                    else if (subtype.Value == StreamSet.ExitXmlFile(991))
                    {
                        res = TreeNodeCollection.BatchBuildLine(resource, this.propStoreHeader);
                    }
                    else if (subtype.Value == StreamSet.ExitXmlFile(1008))
                    {
                        res = TreeNodeCollection.BatchBuildLine(resource, this.propStoreHeader);
                    }
                    else if (subtype.Value == StreamSet.ExitXmlFile(1027))
                    {
                        res = TreeNodeCollection.SelectPage(resource);
                    }
                    else
                    {
                        res = TreeNodeCollection.BatchBuildLine(resource, this.propStoreHeader);
                    }
                }
                else if (charProcsObj != null)
                {
                    //type3 font
                    res = TreeNodeCollection.SelectPage(resource);
                }
                else if (descendantFont != null)
                {
                    res = TreeNodeCollection.ExitXmlFile(resource, this.propStoreHeader);
                }
                else
                {
                    //Use TrueType for default
                    res = TreeNodeCollection.BatchBuildLine(resource, this.propStoreHeader);
                }

                //Cache the font
                if (res != null)
                {
                    // A null result is never cached, so the next lookup tries to build the font
                    // again.
                    this.fontCache[fontKey] = res;

                    //If font is cacheable, cache it in the shared font cache
                    if (fontObjNumber != 0)
                    {
                        this.sharedFontCache[fontObjNumber] = res;
                    }
                }  

            }

            return res;
        }


        /// <summary>
        /// Shows a string, or an array mixing strings and numeric adjustments, with the current
        /// font. Nothing is drawn when no font has been set. A new glyph list is created for each
        /// call, filled by ShowGlyph, and handed to previousFont at the end.
        /// </summary>
        private void ShowText(PdfCosObject drawingOperands)
        {
            PdfRenderingGraphicsState gs = (graphicsState.Peek() as PdfRenderingGraphicsState);

            //Not draw if fontdefinition does not exist.
            if (gs.DetachRegistry == null)
            {
                return;
            }

            // Each show operation starts an empty glyph list, which also makes ShowGlyph record
            // TestToolbar again from its first glyph.
            gs.ConnectForm = new List<GlyphDisplayContext>();
            if (drawingOperands.Type == PdfCosObjectType.Array)
            {

                PdfCosArray array = drawingOperands as PdfCosArray;

                // Numbers shift the position by -n × size / 1000. With size 12, -250 moves forward
                // 3 units and 250 moves back 3; horizontal fonts also apply HorizontalScaling.
                for (int index = 0; index < array.Length; index++)
                {
                    if (array[index].Type == PdfCosObjectType.String)
                    {
                        ShowString(gs, (PdfCosString)array[index]);
                    }
                    else if (array[index].Type == PdfCosObjectType.Number)
                    {
                        //Move the glyph
                        MoveTextPosition(gs, -((PdfCosNumber)array[index]).Value * gs.FontSize * 0.001);

                    }
                }
            }
            else if (drawingOperands.Type == PdfCosObjectType.String)
            {
                PdfCosString str = drawingOperands as PdfCosString;
                ShowString(gs, str);
            }

            // Called even when no glyph was added, for example for an empty string or an array
            // holding only numbers.
            previousFont(gs);
            // currentPath is passed to CheckBitmap for each glyph, so it is refreshed here after
            // the text is shown.
            currentPath.CopyEmulator();
        }

        /// <summary>
        /// Splits the string's bytes into character codes using the font's code reader, maps each
        /// to a glyph id and shows it. Codes that map to a negative id are skipped, but they still
        /// consume their bytes and can still trigger word spacing.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString str)
        {
            byte[] bytes = str.BinaryValue;
          
            int offset = 0;
            int charcode = 0;
            int codeLength = 0;
            int gid = -1;

            while (offset < bytes.Length)
            {
                // ReduceAspect returns the code at offset and sets codeLength to its byte count,
                // which decides how far offset moves.
                charcode = state.DetachRegistry.BatchBuildServer.ReduceAspect(bytes, offset, out codeLength);
                gid = state.DetachRegistry.BatchBuildServer.JoinSelection(charcode);
                
                //Not draw if the cid is negative
                if (gid >= 0)
                {
                    this.ShowGlyph(state, gid);
                }

                //Space
                //word spacing is only applied for single bytes char code of 32
                if (charcode == 32 && codeLength == 1)
                {
                    MoveTextPosition(state, state.WordSpacing);
                }

                //Move to next char
                offset += codeLength;
            }
        }

        /// <summary>
        /// Moves the glyph position by width along the writing direction. Horizontal fonts
        /// (ListCondition true) scale it by HorizontalScaling, so width 3 with scaling 0.5 moves
        /// 1.5; vertical fonts move along y unscaled.
        /// </summary>
        private void MoveTextPosition(PdfRenderingGraphicsState state, double width)
        {
            if (state.DetachRegistry.ListCondition == true)
            {
                state.ExitToolbar.Translate(width * state.HorizontalScaling, 0);
            }
            else
            {
                state.ExitToolbar.Translate(0, width);
            }
        }

        /// <summary>
        /// Records one glyph at its device-independent text position and advances the position. The
        /// record takes the glyph index and the translation of ExitToolbar × [size·scale, 0, 0,
        /// size, 0, rise]. Vertical fonts are offset by their origin displacement first, and a
        /// vector outline is attached unless the font's renderer kind or a special space case
        /// excludes it.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int gid)
        {
            // Text space scaling: font size times horizontal scaling on x, font size on y, and the
            // text rise as the y translation.
            PdfMatrix trans = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            int glyphIndex = state.DetachRegistry.SortPath(gid);

            //Insert point saved before the vertical displacement
            PdfMatrix m0 = null;
            PdfMatrix m1;

            // Vertical fonts save the position, then shift by the metrics in slots 3 and 4 scaled
            // by size/1000. With 500 and 880 at size 10, the shift is (-5, -8.8).
            if (state.DetachRegistry.ListCondition == false)
            {
                m0 = new PdfMatrix(state.ExitToolbar);
                state.DetachRegistry.ClearClient(gid, this.glyphMetrics);

                double tx = this.glyphMetrics[3] * 0.001;
                double ty = this.glyphMetrics[4] * 0.001;

                double vxTrans = tx * state.FontSize;
                double vyTrans = ty * state.FontSize;


                state.ExitToolbar.Translate(-vxTrans, -vyTrans);
            }

            m1 = new PdfMatrix(state.ExitToolbar);
            m1.Multiply(trans);

            // The first glyph of each show operation stores m1 without its translation in
            // TestToolbar.
            if (state.ConnectForm.Count == 0)
            {
                state.TestToolbar = new PdfMatrix(m1);
                state.TestToolbar.TX = 0;
                state.TestToolbar.TY = 0;
            }

            GlyphDisplayContext renderGlyph = new GlyphDisplayContext();

            renderGlyph.GlyphIndex = glyphIndex;
            
            renderGlyph.X = m1.TX;
            renderGlyph.Y = m1.TY;

            state.ConnectForm.Add(renderGlyph);

            // This fills glyphMetrics again, overwriting the values ClearClient wrote; slot 2 is
            // then taken as the glyph's width.
            state.DetachRegistry.DisableAspect(gid, this.glyphMetrics);


            double fontWidth = glyphMetrics[2];

            GlyphDefinition glyph;

            // Vector glyphs are built only when the font's renderer kind differs from
            // ToolboxAttribute.colorSet. A glyph id of 32 with glyph index 0 is also excluded when
            // FindDevice equals one StreamSet string.
            if (state.DetachRegistry.PublishServer.ToggleContext.ConnectAssistant != ToolboxAttribute.colorSet)
            {
                if (!(gid == 32 && glyphIndex == 0 && state.DetachRegistry.BatchBuildServer.FindDevice == StreamSet.ExitXmlFile(1040)))
                {
                    //Use the font program metrics for this base font.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == StreamSet.ExitXmlFile(1073))
                    {
                        // For one BaseFont, compared with a StreamSet string, CheckBitmap receives
                        // width 0 instead of the width from slot 2.
                        fontWidth = 0;
                    }

                    
                        currentPath.CopyEmulator();
                    

                    // Builds the outline for the glyph index using the current path and stores it
                    // in the glyph record.
                    glyph = state.DetachRegistry.PublishServer.ToggleContext.CheckBitmap(glyphIndex, state.DetachRegistry, fontWidth , currentPath);

                    renderGlyph.VectorGlyph = glyph;

                }
            }

            // Horizontal advance is (width·size/1000 + Tc)·Th. With width 500, size 12, Tc 0 and
            // Th 1, the position moves 6 units.
            if (state.DetachRegistry.ListCondition == true)
            {
                //Get the next Move point
               double x = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
               state.ExitToolbar.Translate(x, 0);
            }
            else
            {
                //Translate the the next insert point.
               state.DetachRegistry.ClearClient(gid, this.glyphMetrics);
               double y = this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

               state.ExitToolbar = m0;
               state.ExitToolbar.Translate(0, y);
            }

           
        }

        /// <summary>
        /// Decides whether content marked with an optional content dictionary is drawn. It returns
        /// true when no optional content properties were supplied or the dictionary's Type matches
        /// neither StreamSet string. One Type is checked as a single group; the other holds OCGs
        /// combined by a policy.
        /// </summary>
        internal bool ResolveDisk(PdfCosDictionary ocDict, PdfLayerRenderTarget menuTarget)
        {
            bool render = true;

            if (this.optionalContentProperties != null)
            {

                string type = ocDict.GetKeyValueAsString(PdfNames.Type, "");

                if (type == StreamSet.ExitXmlFile(1088))
                {
                    render = this.IsGroupVisible(ocDict, menuTarget);
                }
                else if (type == StreamSet.ExitXmlFile(1097))
                {
                    // OCGs may be an array or a single dictionary, which is wrapped in a
                    // one-element array. When it is neither, render stays true.
                    PdfCosArray ocgs = ocDict[PdfNames.OCGs] as PdfCosArray;

                    if (ocgs == null)
                    {
                        PdfCosDictionary ocg = ocDict[PdfNames.OCGs] as PdfCosDictionary;

                        if (ocg != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(ocg);
                        }
                    }

                    if (ocgs != null)
                    {

                        bool[] renders = new bool[ocgs.Length];

                        for (int index = 0; index < ocgs.Length; index++)
                        {
                            renders[index] = this.IsGroupVisible(ocgs[index] as PdfCosDictionary, menuTarget);
                        }

                        // The policy defaults to one StreamSet string, which selects the OR rule.
                        // For renders [true, false] the four rules give AND false, OR true, NOT OR
                        // false and NOT AND true; an unrecognised policy leaves render true.
                        string policy = ocDict.GetKeyValueAsString(PdfNames.P, StreamSet.ExitXmlFile(1108));

                        if (policy == StreamSet.ExitXmlFile(1121))
                        {
                            // AND over the groups: with no groups this yields true.
                            render = true;

                            for (int index = 0; index < renders.Length; index++)
                            {
                                render &= renders[index];
                            }
                        }
                        else if (policy == StreamSet.ExitXmlFile(1108))
                        {
                            // OR over the groups: with no groups this yields false.
                            render = false;

                            for (int index = 0; index < renders.Length; index++)
                            {
                                render |= renders[index];
                            }

                        }
                        else if (policy == StreamSet.ExitXmlFile(1134))
                        {
                            // OR, then negated: true only when no group is visible.
                            render = false;

                            for (int index = 0; index < renders.Length; index++)
                            {
                                render |= renders[index];
                            }

                            render = !render;
                        }
                        else if (policy == StreamSet.ExitXmlFile(1149))
                        {
                            // AND, then negated: true when at least one group is hidden.
                            render = true;

                            for (int index = 0; index < renders.Length; index++)
                            {
                                render &= renders[index];
                            }

                            render = !render;
                        }

                    }
                }
            }

            return render;
        }


        /// <summary>
        /// Resolves one optional content group for the target. The starting value comes from the
        /// group's custom ViewState entry and defaults to false when that entry is absent. The
        /// Usage View state then overrides it for every target, and the Print or Export state
        /// overrides that for its own target. Later matches win, and values matching neither
        /// StreamSet string change nothing.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary ocDict, PdfLayerRenderTarget menuTarget)
        {
            // With no layer target, every group counts as visible.
            if (menuTarget == PdfLayerRenderTarget.None)
            {
                return true;
            }

            bool render = ocDict.GetKeyValueAsString(PdfCustomNames.ViewState, "") == StreamSet.ExitXmlFile(1164);
            PdfCosDictionary usage = ocDict[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

                string state;

                // The View usage applies to all targets, including Print and Export, before the
                // target-specific entry is checked.
                if (view != null)
                {
                    state = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (state == StreamSet.ExitXmlFile(1164))
                    {
                        render = true;
                    }
                    else if (state == StreamSet.ExitXmlFile(1171))
                    {
                        render = false;
                    }

                }

                // Only the Print and Export targets consult their own usage entries; any other
                // target keeps the View result.
                switch (menuTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == StreamSet.ExitXmlFile(1164))
                            {
                                render = true;
                            }
                            else if (printState == StreamSet.ExitXmlFile(1171))
                            {
                                render = false;
                            }
                        }
                        break;
                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;

                        if (export != null)
                        {
                            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == StreamSet.ExitXmlFile(1164))
                            {
                                render = true;
                            }
                            else if (exportState == StreamSet.ExitXmlFile(1171))
                            {
                                render = false;
                            }
                        }

                        break;

                    default:
                        break;
                }
            }

            // No Usage dictionary means only the custom ViewState entry decides.
            return render;

        }

        #endregion
    }
}
