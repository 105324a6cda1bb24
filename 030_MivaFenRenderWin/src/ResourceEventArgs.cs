/*
 * Interprets a PDF page content stream for rendering. The base parser calls HandleOperator once
 * per operator, and each call does one of three things: it updates the PdfRenderingGraphicsState
 * on top of the inherited graphicsState stack, it extends the shared path in clippingPath, or it
 * passes finished work to the delegate fields (Stroke, FillPath, DrawImage, Render and the rest),
 * which the owner must assign first. Marked-content operators keep a visibility stack;
 * EnableToolbox and AttachResource evaluate optional-content dictionaries for it, and the result
 * gates most drawing through renderEnabled. For text, the operators maintain the text matrices,
 * and PrintCommand, DisplyText and DrawGlyph turn string bytes into positioned GlyphDisplayContext
 * entries before Render is invoked. Fonts, shadings, soft masks and XObjects are looked up through
 * the context's resource accessors, and each failure is either thrown or appended to the shared
 * errors list, depending on errorHandling.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Exceptions;
using FillMode = MivaFen.Graphics.PdfFillMode;

using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal partial class ResourceEventArgs:PdfContentParser
    {
        #region .ctor

        /// <summary>
        /// Builds a handler that starts from a default state. Whatever state the base constructor
        /// left on top is popped and replaced by a new PdfRenderingGraphicsState, because the
        /// operator handlers cast the top state to that type with "as" and then use it.
        /// </summary>
        internal ResourceEventArgs(Dictionary<long, object> fontDictionaryCacheIn, int clippingDepthIn, List<PdfRenderingError> errorsIn,
            byte[] pageContentIn, ExtensibleGraphicPath clippingPathIn, PdfLayerRenderTarget renderTargetIn, PdfCosDictionary renderAnnotationIn,
            bool rebuildingPagePatternIn, int patternDepthIn)
            : base((PdfContentStreamContainer)null, pageContentIn)
        {
            // Each instance gets its own random identifier string.
            resourceId = Guid.NewGuid().ToString(); 
            PdfGraphicsState currentGraphicsState = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // A null clipping path starts the handler with an empty path. A supplied path is
            // shared with the caller as the same object, and CheckWindow is called on it before
            // any operator runs.
            if (clippingPathIn == null)
            {
                clippingPath = new ExtensibleGraphicPath();
            }
            else
            {
                clippingPath = clippingPathIn;
                clippingPath.CheckWindow();
            }

            ColorSpaceCacheSnap = new Dictionary<string, PdfColorSpace>();
            MainCache = new Dictionary<string, object>();
            fontDictionaryCache = fontDictionaryCacheIn;
            opsPoints = new double[64];
            // This constructor starts the clip depth and the text-block counter at zero, unlike
            // the state-copying constructor, which continues both from the supplied state.
            clippingDepth = 0;
            batchBuild = 0;
            // Callers can change this through ErrorHandling. Under this default, several branches
            // of HandleOperator record an error and then throw it as well.
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

            // The value passed as clippingDepthIn is kept in cancellationToken and becomes the
            // first argument of every PdfRenderingError this class records.
            cancellationToken = clippingDepthIn;
            // errors is the caller's list; this class only appends to it, so entries from one run
            // stay visible to the caller.
            errors = errorsIn;
            clippingRenderTarget = renderTargetIn;
            renderAnnotation = renderAnnotationIn;
            // The visibility stack starts empty with rendering enabled, so content outside any
            // marked section is drawn.
            isVisible = new Stack<bool>();
            renderEnabled = true;
            rebuildingPagePattern = rebuildingPagePatternIn;
            subGraphicsState = new Stack<PdfRenderingGraphicsState>();
            patternDepth = patternDepthIn;
        }

        /// <summary>
        /// Builds a handler whose top state is a separate PdfRenderingGraphicsState filled from
        /// graphicsStateIn by UpdateFromGraphicsState, instead of a default state.
        /// </summary>
        internal ResourceEventArgs(PdfRenderingGraphicsState graphicsStateIn, Dictionary<long, object> fontDictionaryCacheIn,
            int clippingDepthIn, List<PdfRenderingError> errorsIn,
            byte[] pageContentIn, ExtensibleGraphicPath clippingPathIn, PdfLayerRenderTarget renderTargetIn, PdfCosDictionary renderAnnotationIn,
            bool rebuildingPagePatternIn, int patternDepthIn)
            : base((PdfContentStreamContainer)null, graphicsStateIn, pageContentIn)
        {
            // The reuse pool must exist before CloneGraphicsState runs two lines below, because
            // that method reads its Count.
            subGraphicsState = new Stack<PdfRenderingGraphicsState>();
            resourceId = Guid.NewGuid().ToString();

            graphicsState.Pop();
            // The state the base constructor left on top is swapped for the filled object, so the
            // operators below set fields on that object and not on the graphicsStateIn reference
            // itself.
            graphicsState.Push(CloneGraphicsState(graphicsStateIn));
            if (clippingPathIn == null)
            {
                clippingPath = new ExtensibleGraphicPath();
            }
            else
            {
                clippingPath = clippingPathIn;
                clippingPath.CheckWindow();
            }

            ColorSpaceCacheSnap = new Dictionary<string, PdfColorSpace>();
            MainCache = new Dictionary<string, object>();
            fontDictionaryCache = fontDictionaryCacheIn;
            opsPoints = new double[64];
            // Clip depth and the BT counter carry over from the supplied state. For example, if
            // BatchBuildConfig is 3, the next BT in this handler stamps 4.
            clippingDepth = graphicsStateIn.ClipDepth;
            batchBuild = graphicsStateIn.BatchBuildConfig;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            cancellationToken = clippingDepthIn;
            errors = errorsIn;
            clippingRenderTarget = renderTargetIn;
            renderAnnotation = renderAnnotationIn;
            isVisible = new Stack<bool>();
            renderEnabled = true;
            rebuildingPagePattern = rebuildingPagePatternIn;
            patternDepth = patternDepthIn;
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Returns a PdfRenderingGraphicsState filled from graphicsStateIn. It reuses a state that
        /// an earlier Q pushed into subGraphicsState when the pool holds any, and allocates only
        /// when the pool is empty. Any field that UpdateFromGraphicsState leaves untouched keeps
        /// its value from the reused object's earlier use.
        /// </summary>
        private PdfRenderingGraphicsState  CloneGraphicsState(PdfRenderingGraphicsState graphicsStateIn)
        {
            PdfRenderingGraphicsState result;
            if (subGraphicsState.Count == 0)
            {
                result = new PdfRenderingGraphicsState();

            }
            else
            {
                result = subGraphicsState.Pop();
            }
                
            result.UpdateFromGraphicsState(graphicsStateIn);
            return result;
        }

        /// <summary>
        /// Finishes a path-painting or n operator: it drops the pending clip reference and calls
        /// ListAssembly on the shared path. Callers must hand any pending clip to AddClippingPath
        /// before calling this, because clippingPaths refers to the same object as clippingPath.
        /// </summary>
        private void FormatPath()
        {
            clippingPaths = null;
            clippingPath.ListAssembly();
        }

        #endregion

        #region private fields

        private int cancellationToken;
        /// <summary>
        /// Pool of states popped by Q, so a q that follows a Q reuses an object instead of
        /// allocating a new one.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> subGraphicsState;
        private List<PdfRenderingError> errors;
        /// <summary>
        /// Depth value passed on to GraphicSoftMask.BuildReference and
        /// GraphicShading.IncreaseXmlFile.
        /// </summary>
        private int patternDepth;
        private Dictionary<string, PdfColorSpace> ColorSpaceCacheSnap;
        /// <summary>
        /// Per-handler font cache keyed by a fixed prefix plus the font resource name. CreateFont
        /// checks it before the shared cache.
        /// </summary>
        private Dictionary<string, object> MainCache;
        /// <summary>
        /// Cache shared with the caller, keyed by the font dictionary's original object number.
        /// Entries are added only for numbers other than zero.
        /// </summary>
        private Dictionary<long, object> fontDictionaryCache;
        /// <summary>
        /// Layer target for optional content. When it is Ignore, the marked-content operators leave
        /// both the visibility stack and renderEnabled untouched.
        /// </summary>
        private PdfLayerRenderTarget clippingRenderTarget;
        /// <summary>
        /// Holds one entry per open BDC or BMC section. Each entry is the effective visibility at
        /// that depth, with the outer sections already folded in.
        /// </summary>
        private Stack<bool> isVisible;
        /// <summary>
        /// Gate checked by the drawing operators; it is false while inside a hidden
        /// optional-content section.
        /// </summary>
        private bool renderEnabled;
        /// <summary>
        /// When this is null, EnableToolbox treats all optional content as visible.
        /// </summary>
        private PdfCosDictionary renderAnnotation;
        private bool rebuildingPagePattern;
        private string resourceId;
        /// <summary>
        /// Scratch buffer of 64 values that the font metric calls (DisconnectAspect, AllocateStore)
        /// write into. Each call overwrites it, so a value must be read before the next such call.
        /// </summary>
        private double[] opsPoints;
        /// <summary>
        /// The path being built by the construction operators. It is passed to the paint and clip
        /// delegates and also handed to glyph outline building in DrawGlyph.
        /// </summary>
        private ExtensibleGraphicPath clippingPath;
        /// <summary>
        /// Pending clip set by W or W*. It refers to clippingPath itself and is applied with
        /// clippingPathsFillMode by the next painting operator or n, then cleared. Q also clears
        /// it.
        /// </summary>
        private ExtensibleGraphicPath clippingPaths;
        private FillMode clippingPathsFillMode;
        private int clippingDepth;
        /// <summary>
        /// Counter that each BT increments; its value is stamped into the state's BatchBuildConfig.
        /// </summary>
        private int batchBuild;
        /// <summary>
        /// Decoder context passed to PdfImageDecoder for XObject images and to HandleInlineImage.
        /// The constructors do not set it; it is assigned through DataContext.
        /// </summary>
        protected PdfImageDecoderContext dataContext;
        private PdfRenderingErrorHandling errorHandling;

        #endregion

        #region internal callbacks

        /// <summary>
        /// Font substitution object that CreateFont hands to EditorProvider when it builds a new
        /// font.
        /// </summary>
        internal PdfFontSubstitution FontSubstitution;
        /// <summary>
        /// The delegate fields below are invoked directly by HandleOperator with no null checks, so
        /// each one the content uses must be assigned before parsing starts. The last boolean
        /// passed to Stroke, FillPath, FillStrokePath and AddClippingPath is false in every call
        /// except the text clip applied at ET.
        /// </summary>
        internal TeltanexToken Stroke;
        internal BitmapLoader FillPath;
        internal ProcessTable FillStrokePath;
        internal MemoryScope AddClippingPath;
        internal DeploymentSet OnSavedGraphicsState;
        internal ClientDictionary OnRestoredGraphicsState;
        internal EmulatorSite RenderShading;
        internal CommandSet OnLoadedGraphicsState;
        internal ActivatorLoader OnUpdatedGraphicsState;
        internal CommandService DrawImage;
        internal CommandService DrawImageMask;
        internal ActionOptions RenderFormXObject;
        /// <summary>
        /// Called for tiling patterns from both SCN and scn. The boolean is true for the stroking
        /// side and false for the fill side.
        /// </summary>
        internal ToolbarManager SetupStrokePatternIn;
        /// <summary>
        /// Invoked once per text-showing operator, after the glyph list in EnableDatabase has been
        /// built.
        /// </summary>
        internal GroupSerializer Render;

        #endregion

        #region internal properties

        internal int ClippingDepth
        {
            get { return clippingDepth; }
            set { clippingDepth = value; }
        }

        internal int BatchBuild
        {
            get { return batchBuild; }
            set { batchBuild = value; }
        }

        internal PdfImageDecoderContext DataContext
        {
            get { return dataContext; }
            set { dataContext = value; }
        }

        /// <summary>
        /// The mode is read at the moment each failure occurs, so a change takes effect from the
        /// next operator onward.
        /// </summary>
        internal PdfRenderingErrorHandling ErrorHandling
        {
            get { return errorHandling; }
            set { errorHandling = value; }
        }

        #endregion

        /// <summary>
        /// Interprets one operator against the state on top of graphicsState. Numeric operands are
        /// read from doubleOperands starting at index 1; names, arrays and strings are read from
        /// objectOperands starting at index 0. Marked-content bookkeeping runs first, in its own
        /// if-chain, and then a second chain dispatches every operator. Drawing branches check
        /// renderEnabled, but path construction, state changes and path resets run regardless.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // An operator rejected by IsValidOperator throws at once under the two Throw modes.
            // Otherwise an InvalidPageContentOperator error is recorded; IgnorePageContentErrors
            // and IgnoreAllErrors then throw that message too, while the AndContinue modes return
            // after recording.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message puts the operator, the first numeric slot and the object operand
                // count into a fixed template, so doubleOperands must hold at least one element
                // even here.
                string message = string.Format(PathAttribute.UpdateGroup(27691), op, doubleOperands[0], objectOperands.Count);


                if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                    errorHandling == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new PdfInvalidPageContentException(message);
                }
                
                PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.InvalidPageContentOperator, message);

                
                errors.Add(error);

                if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                    errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                {
                    throw new PdfInvalidPageContentException(error.Message);
                }
            }
            else
            {
                //marked content
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    // With target Ignore no section is tracked, so BDC, BMC and EMC have no effect
                    // on visibility.
                    if (clippingRenderTarget != PdfLayerRenderTarget.Ignore)
                    {
                        bool visibleContext = true;
                        // Optional content is checked only when BDC has at least two object
                        // operands, the first a name equal to one fixed tag and the second a name
                        // that resolves to a property resource of the current container. In any
                        // other form visibleContext stays true.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName policy = objectOperands[0] as PdfCosName;
                            if (policy is PdfCosName)
                            {
                                if (policy.Value == PathAttribute.UpdateGroup(27901))
                                {
                                    PdfCosName rdataResourceID = objectOperands[1] as PdfCosName;
                                    if (rdataResourceID is PdfCosName)
                                    {
                                        PdfCosDictionary prop = (context as PdfContentStreamContainer).GetPropertyResource(rdataResourceID);
                                        if (prop != null)
                                        {
                                            visibleContext = EnableToolbox(prop, clippingRenderTarget);
                                        }
                                    }
                                }
                            }
                        }

                        // Combining with AND keeps a visible section hidden when it is nested
                        // inside a hidden one. For example, a hidden outer BDC sets renderEnabled
                        // to false, and an inner visible BDC then pushes false again.
                        renderEnabled = visibleContext && renderEnabled;
                        isVisible.Push(renderEnabled);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    if (clippingRenderTarget != PdfLayerRenderTarget.Ignore)
                    {
                        // BMC carries no optional content, so it repeats the enclosing value (true
                        // at top level). This keeps each BDC or BMC push matched by the pop at
                        // EMC.
                        bool visibleContext = isVisible.Count > 0 ? isVisible.Peek() : true;
                        isVisible.Push(visibleContext);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    if (clippingRenderTarget != PdfLayerRenderTarget.Ignore)
                    {
                        bool visihbleContext;
                        // An EMC with no open section is tolerated; the pop is skipped.
                        if (isVisible.Count > 0)
                        {
                            visihbleContext = isVisible.Pop();
                        }
                        // After leaving a section, rendering follows the value stored for the
                        // enclosing section, or is enabled when none remains. The stored value
                        // already includes the outer sections.
                        renderEnabled = isVisible.Count > 0 ? isVisible.Peek() : true;
                    }
                }

                //save graphics state
                if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
                {
                    // q pushes a filled copy of the current state, so later changes stay on that
                    // copy until the matching Q. OnSavedGraphicsState receives the new top.
                    PdfGraphicsState currentState = graphicsState.Peek();
                    graphicsState.Push(CloneGraphicsState(currentState as PdfRenderingGraphicsState));
                    OnSavedGraphicsState(graphicsState.Peek() as PdfRenderingGraphicsState);
                }

                //restore graphics state
                else if (op == PdfContentStreamOperatorType.Q)
                {
                    // A W or W* that has not yet been applied is dropped before the state is
                    // restored.
                    clippingPaths = null;
                    // Q pops only while more than one state remains. An extra Q is reported as
                    // TooManyGraphicsStateRestores, using the same throw-or-record rules as an
                    // invalid operator.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState poppedState = graphicsState.Peek();
                        PdfGraphicsState ps = graphicsState.Pop();
                        // The popped state goes into the pool for the next q, and
                        // OnRestoredGraphicsState receives the state that is now on top.
                        subGraphicsState.Push(poppedState as PdfRenderingGraphicsState);
                        poppedState = graphicsState.Peek();
                        OnRestoredGraphicsState(poppedState as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
                           errorHandling == PdfRenderingErrorHandling.ThrowException)
                        {
                            throw new PdfInvalidPageContentException(PathAttribute.UpdateGroup(27908));
                        }

                        PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.TooManyGraphicsStateRestores,
                            PathAttribute.UpdateGroup(27908));
                        errors.Add(error);

                        if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                            errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }
                //update graphics state
                else if (op == PdfContentStreamOperatorType.gs)
                {
                    // The gs name is resolved and applied to the current top state by
                    // UpdateFunction. When the lookup returns null, the state is unchanged.
                    PdfCosName ftresourceID = objectOperands[0] as PdfCosName;
                    UpdateFunction(ftresourceID, graphicsState.Peek());
                }

                //set the stroking color space
                else if (op == PdfContentStreamOperatorType.CS)
                {
                    PdfCosName resourceID = objectOperands[0] as PdfCosName;
                    // CS goes through SplitBuilder and cs through AddMenuItem. The RG, K and G
                    // branches below call the same two methods with a device space name before
                    // setting the color.
                    SplitBuilder(resourceID);
                }

                //set the fill color space
                else if (op == PdfContentStreamOperatorType.cs)
                {
                    PdfCosName resourceID = objectOperands[0] as PdfCosName;
                    AddMenuItem(resourceID);
                }

                //set the stroking color
                else if (op == PdfContentStreamOperatorType.SC)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    // Exactly ColorComponentCount values are copied, starting at
                    // doubleOperands[1]. For example, a space with 3 components takes
                    // doubleOperands[1] through [3]. A stroke color space must already be set.
                    double[] color = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.StrokeColor = color;
                }

                //extended set the stroking color   
                else if (op == PdfContentStreamOperatorType.SCN)
                {

                    // With a null stroke color space, SCN changes nothing. For a Pattern space the
                    // operand name is stored as StrokeColorSpaceID, and the pattern's PatternType
                    // picks the branch; it reads 0 when absent, which matches neither branch.
                    PdfGraphicsState currentState = graphicsState.Peek();
                    if (currentState.StrokeColorSpace != null)
                    {
                        if (currentState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            currentState.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                // Type 2 patterns become a GraphicPattern whose shading comes from
                                // the pattern dictionary itself, so CreateShading uses the
                                // pattern's Matrix when one is present.
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (type == 1)
                                {
                                    // PaintType 2 (default 1) also takes color operands. Four
                                    // values are copied whatever the component count, for example
                                    // doubleOperands[1] through [4], so doubleOperands needs at
                                    // least five slots here.
                                    if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        currentState.StrokeColor = color;

                                    }
                                    // Type 1 patterns are handed to the delegate, with true
                                    // marking the stroking side.
                                    SetupStrokePatternIn(pattern, currentState as PdfRenderingGraphicsState, true);

                                }
                                else if (type == 2)
                                {
                                    (currentState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (currentState as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(currentState, pattern);

                                }
                            }
                        }
                        else
                        {

                            // A non-pattern space takes ColorComponentCount operands, just as SC
                            // does.
                            double[] color = new double[currentState.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            currentState.StrokeColor = color;
                        }
                    }
                }

                //set fill color
                else if (op == PdfContentStreamOperatorType.sc)
                {
                    // Same copy rule as SC, applied to FillColor sized by FillColorSpace.
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.FillColor = color;
                }
                //extended set fill color    
                else if (op == PdfContentStreamOperatorType.scn)
                {
                    // Mirrors SCN for the fill side. Tiling patterns still go through
                    // SetupStrokePatternIn, with false selecting the fill.
                    PdfGraphicsState currentState = graphicsState.Peek();
                    if (currentState.FillColorSpace != null)
                    {
                        if (currentState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            currentState.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                if (type == 1)
                                {
                                    if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        currentState.FillColor = color;
                                    }
                                    SetupStrokePatternIn(pattern, currentState as PdfRenderingGraphicsState, false);

                                }
                                else if (type == 2)
                                {
                                    (currentState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (currentState as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(currentState, pattern);

                                }
                            }
                        }
                        else
                        {
                            double[] color = new double[currentState.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            currentState.FillColor = color;
                        }
                    }

                }
                //set stroking color space devicergb
                else if (op == PdfContentStreamOperatorType.RG)
                {
                    // The space is switched first, so ColorComponentCount below is read from the
                    // device space just set rather than from the previous one.
                    SplitBuilder(PdfNames.DeviceRGB);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.StrokeColor = color;
                }
                //set fill color space devicergb
                else if (op == PdfContentStreamOperatorType.rg)
                {
                    AddMenuItem(PdfNames.DeviceRGB);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.FillColor = color;
                }
                //set stroking color space devicecmyk
                else if (op == PdfContentStreamOperatorType.K)
                {
                    SplitBuilder(PdfNames.DeviceCMYK);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.StrokeColor = color;
                }
                //set fill color space devicecmyk
                else if (op == PdfContentStreamOperatorType.k)
                {
                    AddMenuItem(PdfNames.DeviceCMYK);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.FillColor = color;
                }
                //set stroking color space devicegray
                else if (op == PdfContentStreamOperatorType.G)
                {
                    SplitBuilder(PdfNames.DeviceGray);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.StrokeColor = color;
                }
                //set fill color space devicegray
                else if (op == PdfContentStreamOperatorType.g)
                {
                    AddMenuItem(PdfNames.DeviceGray);
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    double[] color = new double[graphicsState.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    graphicsState.FillColor = color;
                }
                //concatenate transformation matrix to current graphics state
                else if (op == PdfContentStreamOperatorType.cm)
                {
                    // The six operands build a PdfMatrix that is combined into the current CTM in
                    // place through Multiply, with false as the second argument. The change lasts
                    // until the enclosing Q.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                        doubleOperands[5], doubleOperands[6]);
                    graphicsState.Peek().CTM.Multiply(m, false);
                }

                //move to point on path
                else if (op == PdfContentStreamOperatorType.m)
                {
                    // Path construction is not gated by renderEnabled, so the path grows even
                    // inside hidden sections.
                    clippingPath.JoinActivator(doubleOperands[1], doubleOperands[2]);
                }

                //line to point on path
                else if (op == PdfContentStreamOperatorType.l)
                {
                    clippingPath.OrderReference(doubleOperands[1], doubleOperands[2]);
                }

                //add rectangle to path
                else if (op == PdfContentStreamOperatorType.re)
                {
                    // re adds a closed four-point outline. For x=10, y=20, w=30, h=40 the points
                    // are (10,20), (40,20), (40,60) and (10,60); EditMethod then closes the
                    // figure, and UncheckTextFile is called with the starting corner (10,20).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double w = doubleOperands[3];
                    double h = doubleOperands[4];

                    clippingPath.JoinActivator(x, y);
                    clippingPath.OrderReference(x + w, y);
                    clippingPath.OrderReference(x + w, y + h);
                    clippingPath.OrderReference(x, y + h);
                    clippingPath.EditMethod();
                    clippingPath.UncheckTextFile(x, y);

                }

                //add bezier curve to path
                else if (op == PdfContentStreamOperatorType.c)
                {
                    // c passes all six operands, while v and y below pass four each to different
                    // path methods.
                    clippingPath.ViewStore(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                        doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                {
                    clippingPath.SaveForm(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                //add bezier curve with the final point as control point to path
                else if (op == PdfContentStreamOperatorType.y)
                {
                    clippingPath.DisablePartition(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                //close path
                else if (op == PdfContentStreamOperatorType.h)
                {
                    clippingPath.EditMethod();
                }
                //end path without filling or stroking
                else if (op == PdfContentStreamOperatorType.n)
                {
                    // n paints nothing but still applies a pending W or W* clip, whatever the
                    // value of renderEnabled.
                    if (clippingPaths != null)
                    {
                        AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                        clippingPaths = null;
                    }

                    FormatPath();
                }

                //set path line width
                else if (op == PdfContentStreamOperatorType.w)
                {
                    graphicsState.Peek().LineWidth = doubleOperands[1];
                }

                //set path line join
                else if (op == PdfContentStreamOperatorType.j)
                {

                    // The operand is truncated to an integer and cast to the enum.
                    graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }

                //set path line cap
                else if (op == PdfContentStreamOperatorType.J)
                {
                    graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
                }

                //set path line dash pattern
                else if (op == PdfContentStreamOperatorType.d)
                {
                    // The phase comes from doubleOperands[1], and the dash array from the first
                    // object operand through PaneProvider.UpdateGroup.
                    PdfGraphicsState currentState = graphicsState.Peek();
                    currentState.DashPhase = doubleOperands[1];
                    currentState.DashPattern = PaneProvider.UpdateGroup(objectOperands[0] as PdfCosArray);
                }

                //stroke path
                else if (op == PdfContentStreamOperatorType.S)
                {
                    // When the marked content is hidden, nothing is drawn and the pending clip is
                    // not applied, but the path is still reset below, which drops the clip.
                    if (renderEnabled)
                    {
                        // The order is paint first, then clip: Stroke receives the path before the
                        // pending clip is handed to AddClippingPath with the recorded fill mode.
                        Stroke(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }
                    FormatPath();
                }

                //close and stroke path
                else if (op == PdfContentStreamOperatorType.s)
                {
                    if (renderEnabled)
                    {
                        // s closes the figure with EditMethod before stroking. The closing happens
                        // inside the renderEnabled check, and FormatPath afterward handles the
                        // path either way.
                        clippingPath.EditMethod();
                        Stroke(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //fill path using the nonzero winding number rule
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                {
                    // f and F are handled the same way, with the Winding rule.
                    if (renderEnabled)
                    {
                        FillPath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //fill path using the even odd rule
                else if (op == PdfContentStreamOperatorType.fStar)
                {
                    if (renderEnabled)
                    {
                        FillPath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //close, then fill and stroke path using the nonzero winding number rule
                else if (op == PdfContentStreamOperatorType.b)
                {
                    // b closes the figure first and uses Winding; b* below is the same with
                    // EvenOdd, while B and B* paint without closing.
                    if (renderEnabled)
                    {
                        clippingPath.EditMethod();
                        FillStrokePath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }
                    FormatPath();
                }

                //close, then fill and stroke path using the even odd rule
                else if (op == PdfContentStreamOperatorType.bStar)
                {
                    if (renderEnabled)
                    {
                        clippingPath.EditMethod();
                        FillStrokePath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //fill and stroke path using the nonzero winding rule
                else if (op == PdfContentStreamOperatorType.B)
                {
                    if (renderEnabled)
                    {
                        FillStrokePath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //fill and stroke path using the even odd rule
                else if (op == PdfContentStreamOperatorType.BStar)
                {
                    if (renderEnabled)
                    {
                        FillStrokePath(clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (clippingPaths != null)
                        {
                            AddClippingPath(clippingPaths, graphicsState.Peek() as PdfRenderingGraphicsState, clippingPathsFillMode, false);
                            clippingPaths = null;
                        }
                    }

                    FormatPath();
                }

                //modify current cliping path using path with the nonzero winding number rule
                else if (op == PdfContentStreamOperatorType.W)
                {
                    // A path with two points whose operator at OperatorsStart is 0 is not taken as
                    // a clip; the method returns without changing clippingPaths.
                    if (clippingPath.PointsCount == 2)
                    {
                        if (clippingPath.Operators[clippingPath.OperatorsStart] == 0)
                        {
                            return;
                        }
                    }
                    // Only a reference is stored. The clip takes effect at the next painting
                    // operator or n, using the path as it is at that moment.
                    clippingPaths = clippingPath;
                    clippingPathsFillMode = FillMode.Winding;
                }

                //modify current cliping path using path with the even odd rule
                else if (op == PdfContentStreamOperatorType.WStar)
                {
                    if (clippingPath.PointsCount == 2)
                    {
                        if (clippingPath.Operators[clippingPath.OperatorsStart] == 0)
                        {
                            return;
                        }
                    }
                    clippingPaths = clippingPath;
                    clippingPathsFillMode = FillMode.EvenOdd;
                }

                //paint shape and color using shading pattern
                else if (op == PdfContentStreamOperatorType.sh)
                {
                    // sh looks up a shading resource by name. When that resource has no
                    // PatternType, CreateShading positions the shading with a copy of the current
                    // CTM.
                    if (renderEnabled)
                    {
                        PdfCosName patternResourceID = objectOperands[0] as PdfCosName;
                        GraphicShading shading = CreateShading(graphicsState.Peek(), patternResourceID);
                        RenderShading(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
                }
                
                //invoke xobject
                else if (op == PdfContentStreamOperatorType.Do)
                {
                    // Do resolves the XObject by name and checks three failure cases in turn: a
                    // non-stream object, a stream with no data, and a missing resource. In each,
                    // ThrowExceptionForAnyErrors throws before recording and IgnoreAllErrors
                    // throws after recording, while the other modes record and go on.
                    if (renderEnabled)
                    {
                        PdfCosName resourceID = objectOperands[0] as PdfCosName;

                        PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(resourceID);

                        if (xobject != null)
                        {

                            PdfCosStream stream = xobject as PdfCosStream;
                            if (stream == null)
                            {
                                switch (errorHandling)
                                {

                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(PathAttribute.UpdateGroup(28038) + resourceID.Value + PathAttribute.UpdateGroup(28055));

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        // report, store and if appropriate, throw the exception
                                        PdfRenderingError error = new PdfRenderingError(cancellationToken,
                                            PdfRenderingErrorType.InvalidObjectType,
                                            PathAttribute.UpdateGroup(28038) + resourceID.Value + PathAttribute.UpdateGroup(28055));

                                        errors.Add(error);

                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                                return;
                            }

                            // A stream with empty data is recorded as MissingImageData. Unless a
                            // throw occurs, this case does not return, and processing continues to
                            // the subtype check below.
                            if (stream.InternalStream == null || stream.InternalStream.Length == 0)
                            {
                                switch (errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(PathAttribute.UpdateGroup(28102) + resourceID.Value);

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        // report, store and if appropriate, throw the exception
                                        PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.MissingImageData,
                                            PathAttribute.UpdateGroup(28102) + resourceID.Value);

                                        errors.Add(error);

                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }
                                        break;
                                }
                            }

                            PdfCosName subType = stream[PdfNames.Subtype] as PdfCosName;
                            // A stream without a subtype name is skipped without recording any
                            // error.
                            if (subType == null)
                            {
                                return;
                            }
                            else if (subType.Value == PathAttribute.UpdateGroup(28153))
                            {
                                // The first subtype compared is decoded with PdfImageDecoder and
                                // drawn as a mask or as an image according to IsImageMask. A null
                                // image, or one without an ImageStream, falls through to a
                                // MissingImageData error.
                                PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, dataContext);
                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            DrawImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        else
                                        {
                                            DrawImage(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        }
                                        return;
                                    }
                                }
                                switch (errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(PathAttribute.UpdateGroup(28166) + resourceID.Value + PathAttribute.UpdateGroup(28201));

                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        // report, store and if appropriate, throw the exception
                                        PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.MissingImageData,
                                            PathAttribute.UpdateGroup(28166) + resourceID.Value + PathAttribute.UpdateGroup(28201));

                                        errors.Add(error);

                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(error.Message);
                                        }

                                        break;
                                }
                            }
                            else if (subType.Value == PathAttribute.UpdateGroup(28244))
                            {
                                // The second subtype is rendered as a form. Its Parent entry
                                // points at this container only while RenderFormXObject runs and
                                // is set back to null afterward. Any other subtype is ignored.
                                stream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                                RenderFormXObject(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                stream[PdfNames.Parent] = null;
                            }
                            return;
                        }

                        // Reached only when GetXObjectResource returned null.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PathAttribute.UpdateGroup(28038) + resourceID.Value + PathAttribute.UpdateGroup(28255));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.MissingObject,
                                   PathAttribute.UpdateGroup(28038) + resourceID.Value + PathAttribute.UpdateGroup(28255));

                                errors.Add(error);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }

                //invoke inline image
                else if (op == PdfContentStreamOperatorType.BI)
                {
                    // HandleInlineImage runs before the visibility check, so the inline image is
                    // read even when it will not be drawn.
                    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, dataContext);
                    if (renderEnabled)
                    {
                        if (image != null && image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                DrawImageMask(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                DrawImage(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                            }

                            return;
                        }

                        // A null decoded image, or one without an ImageStream, follows the same
                        // error rules as an image XObject.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(PathAttribute.UpdateGroup(28294));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                // report, store and if appropriate, throw the exception
                                PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.MissingImageData,
                                    PathAttribute.UpdateGroup(28294));

                                errors.Add(error);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }
                    
                
                //begin text block
                else if (op == PdfContentStreamOperatorType.BT)
                {
                    // BT numbers the text block: batchBuild is incremented and stored in the
                    // state, so the third BT in a handler built with the first constructor stores
                    // 3. Tm and Tlm are then given the same new matrix, and RegisterResource a
                    // separate new one.
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    batchBuild += 1;

                    graphicsState.BatchBuildConfig = batchBuild;

                    graphicsState.Tm = new PdfMatrix();
                    graphicsState.Tlm = graphicsState.Tm;
                    graphicsState.RegisterResource = new PdfMatrix();
                }

                //end text block
                else if (op == PdfContentStreamOperatorType.ET)
                {
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // A clip left in CloneNode is applied at ET with Winding and true as the last
                    // argument, then cleared so the same clip is not applied again.
                    if (graphicsState.CloneNode != null)
                    {
                        AddClippingPath(graphicsState.CloneNode, graphicsState, FillMode.Winding, true);
                        graphicsState.CloneNode = null;
                    }
                }

                //set text transformation matrix
                else if (op == PdfContentStreamOperatorType.Tm)
                {
                    // Tm and Tlm receive the same matrix object, and RegisterResource receives a
                    // separate copy. Glyph drawing advances only RegisterResource, which leaves
                    // Tlm as the line start for Td, TD and T*.
                    PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                        doubleOperands[5], doubleOperands[6]);

                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    graphicsState.Tm = m;
                    graphicsState.Tlm = m;
                    graphicsState.RegisterResource = new PdfMatrix(m);

                }

                //set text rendering mode
                else if (op == PdfContentStreamOperatorType.Tr)
                {
                    graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }

                //set horizontal scaling
                else if (op == PdfContentStreamOperatorType.Tz)
                {
                    // The percentage operand becomes a factor; for example, Tz 80 stores 0.8.
                    graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
                }

                //set text rise
                else if (op == PdfContentStreamOperatorType.Ts)
                {
                    graphicsState.Peek().TextRise = doubleOperands[1];
                }

                //set character spacing
                else if (op == PdfContentStreamOperatorType.Tc)
                {
                    graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }

                //set word spacing
                else if (op == PdfContentStreamOperatorType.Tw)
                {
                    graphicsState.Peek().WordSpacing = doubleOperands[1];
                }

                //set text leading
                else if (op == PdfContentStreamOperatorType.TL)
                {
                    graphicsState.Peek().TextLeading = doubleOperands[1];
                }

                //move text without leading
                else if (op == PdfContentStreamOperatorType.Td)
                {
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // Td moves Tlm by the operands, then restarts both Tm and RegisterResource
                    // from copies of the moved line matrix.
                    graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.RegisterResource = new PdfMatrix(graphicsState.Tlm);
                }

                //move text with leading
                else if (op == PdfContentStreamOperatorType.TD)
                {
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // TD also sets the leading to the negated y offset. TD 0 -14 stores a leading
                    // of 14, which a later T* uses to move by (0, -14).
                    graphicsState.TextLeading = -doubleOperands[2];

                    graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.RegisterResource = new PdfMatrix(graphicsState.Tlm);
                }

                //move to next line
                else if (op == PdfContentStreamOperatorType.TStar)
                {
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                    graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                    graphicsState.RegisterResource = new PdfMatrix(graphicsState.Tlm);
                }

                //set text font and size
                else if (op == PdfContentStreamOperatorType.Tf)
                {
                    PdfCosName resourceID = objectOperands[0] as PdfCosName;
                    double size = doubleOperands[1];
                    PdfRenderingGraphicsState graphicsState =
                        this.graphicsState.Peek() as PdfRenderingGraphicsState;

                    // The font built or cached by CreateFont is stored in RebuildSymbol. If it
                    // comes back null, text-showing operators draw nothing until the next Tf.
                    graphicsState.RebuildSymbol = CreateFont(graphicsState, resourceID);
                    graphicsState.FontSize = size;
                }

                //show text
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                {
                    // Text is shown only while rendering is enabled, so hidden text does not
                    // advance RegisterResource.
                    if (renderEnabled)
                    {
                        PrintCommand(objectOperands[0]);
                    }
                }

                //move text with leading and show text
                else if (op == PdfContentStreamOperatorType.Quote)
                {
                    // The quote operator moves to the next line by the leading, then shows the
                    // first object operand. The line move sits inside the renderEnabled check
                    // together with the drawing.
                    if (renderEnabled)
                    {
                        PdfRenderingGraphicsState graphicsState =
                            this.graphicsState.Peek() as PdfRenderingGraphicsState;

                        graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                        graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                        graphicsState.RegisterResource = new PdfMatrix(graphicsState.Tlm);

                        PrintCommand(objectOperands[0]);
                    }
                }

                //set word spacing, character spacing, move to next line and show text
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                {
                    // The double-quote operator sets word spacing from doubleOperands[1] and
                    // character spacing from doubleOperands[2], then moves to the next line and
                    // shows the first object operand. All of this happens inside the renderEnabled
                    // check.
                    if (renderEnabled)
                    {
                        PdfRenderingGraphicsState graphicsState =
                            this.graphicsState.Peek() as PdfRenderingGraphicsState;

                        graphicsState.WordSpacing = doubleOperands[1];
                        graphicsState.CharacterSpacing = doubleOperands[2];

                        graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
                        graphicsState.Tm = new PdfMatrix(graphicsState.Tlm);
                        graphicsState.RegisterResource = new PdfMatrix(graphicsState.Tlm);

                        PrintCommand(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // unknown operator                        
                    string message = PathAttribute.UpdateGroup(28379);

                    // Only values outside PdfContentStreamOperatorType reach this point; a defined
                    // operator with no branch in this chain, such as BDC, is ignored silently. The
                    // Throw modes throw without recording, IgnorePageContentErrors and
                    // IgnoreAllErrors record and then throw, and the AndContinue modes only
                    // record.
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        case PdfRenderingErrorHandling.ThrowException:

                            throw new PdfInvalidPageContentException(message);

                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(cancellationToken, PdfRenderingErrorType.InvalidPageContentToken, message);

                            errors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        ///  method called at the end of the parsing process
        /// </summary>
        public override void HandleEndParsing()
        {
        }


        /// <summary>
        /// 绑定渲染设置
        /// </summary>
        private void UpdateFunction(PdfCosName gsResource, PdfGraphicsState pdfGraphicsState)
        {
            // Copies entries of the named graphics-state dictionary into pdfGraphicsState. Each
            // numeric key falls back to the state's current value, so absent keys leave that
            // setting as it was.
            PdfCosDictionary gs = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsResource);

            if (gs != null)
            {
                pdfGraphicsState.LineWidth = gs.GetKeyValueAsNumber(PdfNames.LW, pdfGraphicsState.LineWidth);
                pdfGraphicsState.LineCap = (PdfLineCap)(int)gs.GetKeyValueAsNumber(PdfNames.LC, (int)pdfGraphicsState.LineCap);
                pdfGraphicsState.LineJoin = (PdfLineJoin)(int)gs.GetKeyValueAsNumber(PdfNames.LJ, (int)pdfGraphicsState.LineJoin);

                pdfGraphicsState.MiterLimit = gs.GetKeyValueAsNumber(PdfNames.ML, pdfGraphicsState.MiterLimit);

                pdfGraphicsState.FillAlpha = gs.GetKeyValueAsNumber(PdfNames.ca, pdfGraphicsState.FillAlpha);
                pdfGraphicsState.StrokeAlpha = gs.GetKeyValueAsNumber(PdfNames.CA, pdfGraphicsState.StrokeAlpha);

                // An SMask dictionary builds a soft mask using the current patternDepth. An SMask
                // name clears the mask only when it equals one fixed name; any other name leaves
                // the mask unchanged.
                PdfCosDictionary sMask = gs[PdfNames.SMask] as PdfCosDictionary;

                if (sMask != null)
                {
                    (pdfGraphicsState as PdfRenderingGraphicsState).AttachBuilder =
                        GraphicSoftMask.BuildReference(sMask, patternDepth);
                }
                else
                {
                    PdfCosName soft = gs[PdfNames.SMask] as PdfCosName;
                    if (soft is PdfCosName)
                    {
                        if (soft.Value == PathAttribute.UpdateGroup(28452))
                        {
                            (pdfGraphicsState as PdfRenderingGraphicsState).AttachBuilder = null;
                        }
                    }
                }

                // OnLoadedGraphicsState runs after line width, line style, alpha and mask are set,
                // but before the blend mode is parsed.
                OnLoadedGraphicsState(pdfGraphicsState as PdfRenderingGraphicsState);

                try
                {
                    // The blend mode defaults to a fixed name, and one other fixed name is mapped
                    // to that default. The first character is dropped before a case-insensitive
                    // Enum.Parse. A failure is swallowed by the catch, which leaves BlendMode
                    // unchanged and skips OnUpdatedGraphicsState.
                    string blendMode = gs.GetKeyValueAsString(PdfNames.BM, PathAttribute.UpdateGroup(28463));

                    if (blendMode == PathAttribute.UpdateGroup(28478))
                    {
                        blendMode = PathAttribute.UpdateGroup(28463);
                    }
                    pdfGraphicsState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

                    OnUpdatedGraphicsState(pdfGraphicsState as PdfRenderingGraphicsState);
                }
                catch(Exception )
                {
                }
            }
        }

        /// <summary>
        /// Resolves a shading by resource name and builds it with the dictionary overload; a null
        /// lookup yields a null shading.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState pdfGraphicsState, PdfCosName shadingResourceID)
        {
            PdfCosDictionary ShadingDict = (context as PdfContentStreamContainer).GetShadingResource(shadingResourceID);
            return CreateShading(pdfGraphicsState, ShadingDict);
        }

        /// <summary>
        /// Accepts either a shading dictionary or a pattern dictionary; one with PatternType is
        /// read as a pattern, taking its Matrix and then its Shading entry. When a pattern Matrix
        /// exists, Matrix and CTM are both set to that one object. Otherwise Matrix is a new
        /// default matrix and CTM is a copy of the state's CTM.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState pdfGraphicsState, PdfCosDictionary ShadingDict)
        {
            GraphicShading shading = null;
            PdfMatrix mtx = null;
            if (ShadingDict != null)
            {
                if (ShadingDict[PdfNames.PatternType] != null)
                {
                    PdfCosArray arrMatrix = ShadingDict[PdfNames.Matrix] as PdfCosArray;
                    if (arrMatrix is PdfCosArray)
                    {
                        // The array must hold at least six numbers, which are taken in order as
                        // the six matrix entries.
                        double[] mt = PaneProvider.UpdateGroup(arrMatrix);
                        mtx = new PdfMatrix(mt[0], mt[1], mt[2], mt[3], mt[4], mt[5]);
                    }
                    // If the pattern has no Shading dictionary, ShadingDict becomes null and the
                    // method returns null.
                    ShadingDict = ShadingDict[PdfNames.Shading] as PdfCosDictionary;
                }
            }

            if (ShadingDict != null)
            {
                // The shading object itself is built by GraphicShading.IncreaseXmlFile with the
                // current patternDepth.
                shading = GraphicShading.IncreaseXmlFile(ShadingDict, patternDepth);
            }

            if (shading != null)
            {
                if (mtx != null)
                {
                    shading.Matrix = mtx;
                    shading.CTM = mtx;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(pdfGraphicsState.CTM);
                }
            }
            return shading;
        }

        /// <summary>
        /// Finds or builds the font for a Tf resource name and records the font dictionary on the
        /// state. It looks first in MainCache by name key, then in the shared fontDictionaryCache
        /// by original object number, and only then builds a new font chosen by Subtype.
        /// </summary>
        private ConditionSettings CreateFont(PdfGraphicsState pdfGraphicsState, PdfCosName fontResourceId)
        {
            ConditionSettings graphicFont = null;
            string fontKey = PathAttribute.UpdateGroup(28518) + fontResourceId.Value;
            long font_object_number = 0;
            
            PdfCosDictionary fd = (context as PdfContentStreamContainer).GetFontResource(fontResourceId);
            // A missing font is recorded as MissingObject; ThrowExceptionForAnyErrors throws first
            // and IgnoreAllErrors throws after recording. When no exception escapes, a synthesized
            // Type1 dictionary with WinAnsiEncoding and a fixed BaseFont name takes its place.
            if(fd == null)
            {
                string message = PathAttribute.UpdateGroup(28523) + fontResourceId.Value + PathAttribute.UpdateGroup(28534);

                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors: throw new PdfInvalidPageContentException(message);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError e = new PdfRenderingError(this.cancellationToken, PdfRenderingErrorType.MissingObject, message);
                        errors.Add(e); if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors) throw new PdfInvalidPageContentException(message);
                        break;
                }
                fd = new PdfCosDictionaryContainer();
                fd[PdfNames.Type] = PdfNames.Font;
                fd[PdfNames.Subtype] = PdfNames.Type1;
                fd[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fd[PdfNames.BaseFont] = new PdfCosName(PathAttribute.UpdateGroup(28567));                
            }
            else
            {
                PdfCosDictionaryContainer fdc = fd as PdfCosDictionaryContainer;
                if (fdc != null)
                {
                    // Only a PdfCosDictionaryContainer contributes an object number. The
                    // synthesized fallback and other dictionary types keep 0 and are cached only
                    // in MainCache.
                    font_object_number = fdc.OriginalObjectNumber;
                }
            }


            // FontDictionary is set before the cache lookups, so it reflects the current resource
            // even when a cached font object is returned.
            pdfGraphicsState.FontDictionary = fd;

            if (MainCache.ContainsKey(fontKey))
            {
                graphicFont = (ConditionSettings)MainCache[fontKey];
            }
            else if (font_object_number != 0 && fontDictionaryCache.ContainsKey(font_object_number))
            {
                graphicFont = (ConditionSettings)fontDictionaryCache[font_object_number];
            }
            else
            {
                PdfCosName subtype = fd[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fd[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fd[PdfNames.CharProcs];

                // Fonts are dispatched on five fixed subtype names: one uses
                // EditorProvider.UpdateGroup, one uses DisposeDrive, and the rest, including
                // unknown subtypes, use JoinMemory. Without a Subtype, CharProcs selects
                // DisposeDrive, DescendantFonts selects UpdateGroup, and anything else uses
                // JoinMemory.
                if (subtype != null)
                {
                    if (subtype.Value == PathAttribute.UpdateGroup(28588))
                    {
                        graphicFont = EditorProvider.UpdateGroup(fd, FontSubstitution);
                    }
                    else if (subtype.Value == PathAttribute.UpdateGroup(28601))
                    {
                        graphicFont = EditorProvider.JoinMemory(fd, FontSubstitution);
                    }
                    else if (subtype.Value == PathAttribute.UpdateGroup(28614))
                    {
                        graphicFont = EditorProvider.JoinMemory(fd, FontSubstitution);
                    }
                    else if (subtype.Value == PathAttribute.UpdateGroup(28631))
                    {
                        graphicFont = EditorProvider.JoinMemory(fd, FontSubstitution);
                    }
                    else if (subtype.Value == PathAttribute.UpdateGroup(28650))
                    {
                        graphicFont = EditorProvider.DisposeDrive(fd);
                    }
                    else
                    {
                        graphicFont = EditorProvider.JoinMemory(fd, FontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    graphicFont = EditorProvider.DisposeDrive(fd);
                }
                else if (descendantFonts != null)
                {
                    graphicFont = EditorProvider.UpdateGroup(fd, FontSubstitution);
                }
                else
                {
                    graphicFont = EditorProvider.JoinMemory(fd, FontSubstitution);
                }

                // A null font is not cached, so the next Tf with the same name tries to build it
                // again.
                if (graphicFont != null)
                {
                    MainCache[fontKey] = graphicFont;
                    if (font_object_number != 0)
                    {
                        fontDictionaryCache[font_object_number] = graphicFont;
                    }
                }
            }
            return graphicFont;
        }

        /// <summary>
        /// Shows a text operand. It starts a new glyph list in EnableDatabase, lets DisplyText and
        /// DrawGlyph add entries while advancing RegisterResource, then calls Render once and
        /// CheckWindow on the shared path. Without a font it returns before anything is built.
        /// </summary>
        private void PrintCommand(PdfCosObject dataObject)
        {

            PdfRenderingGraphicsState renderGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

            if (renderGraphicsState.RebuildSymbol == null)
            {
                return;
            }
            renderGraphicsState.EnableDatabase = new List<GlyphDisplayContext>();

            if (dataObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray ta = dataObject as PdfCosArray;

                for (int i = 0; i < ta.Length; i++)
                {
                    if (ta[i].Type == PdfCosObjectType.String)
                    {
                        DisplyText(renderGraphicsState, ta[i] as PdfCosString);
                    }
                    else if (ta[i].Type == PdfCosObjectType.Number)
                    {
                        // Array numbers are adjustments in thousandths of the font size, negated.
                        // For example, 250 at size 12 gives -3, which moves the position back by
                        // 3, multiplied by HorizontalScaling when SplitMenu is true.
                        double d = -((PdfCosNumber)ta[i]).Value * renderGraphicsState.FontSize * 0.001;
                        DisplyTextSpacing(renderGraphicsState, d);
                    }
                }

            }
            else if (dataObject.Type == PdfCosObjectType.String)
            {
                // Operand types other than array and string add no glyphs, but Render is still
                // called with the empty list.
                PdfCosString t = dataObject as PdfCosString;
                DisplyText(renderGraphicsState as PdfRenderingGraphicsState, t);
            }

            Render(renderGraphicsState as PdfRenderingGraphicsState);
            clippingPath.CheckWindow();
        }

        /// <summary>
        /// Walks the string bytes through the font's ClearDirectory. TestToolbar returns a code and
        /// how many bytes it used, RegisterOutline maps that code to a character index, and a
        /// negative index is skipped without drawing while index still advances by char_size.
        /// </summary>
        private void DisplyText(PdfRenderingGraphicsState renderGraphicsState, PdfCosString t)
        {
            byte[] data = t.BinaryValue;


            int index = 0;
            int char_code = 0;
            int char_size = 0;

            int char_index;

            
            while (index < data.Length)
            {
                char_code = renderGraphicsState.RebuildSymbol.ClearDirectory.TestToolbar(data, index, out char_size);
                char_index = renderGraphicsState.RebuildSymbol.ClearDirectory.RegisterOutline(char_code);
                if (char_index >= 0)
                {
                    DrawGlyph(renderGraphicsState, char_index);
                }
                // Word spacing is added only for a one-byte code 32, so a multi-byte code with
                // value 32 gets none. With Tw 2, each such space adds 2, multiplied by
                // HorizontalScaling when SplitMenu is true.
                if (char_code == 32 && char_size == 1)
                {
                    DisplyTextSpacing(renderGraphicsState, renderGraphicsState.WordSpacing);
                }
                index += char_size;
            }
        }

        /// <summary>
        /// Moves RegisterResource by an offset: along x, multiplied by HorizontalScaling, when
        /// SplitMenu is true; otherwise along y, unscaled.
        /// </summary>
        private void DisplyTextSpacing(PdfRenderingGraphicsState renderGraphicsState, double textSpacing)
        {
            if (renderGraphicsState.RebuildSymbol.SplitMenu == true)
            {
                renderGraphicsState.RegisterResource.Translate(textSpacing * renderGraphicsState.HorizontalScaling, 0);
            }
            else
            {
                renderGraphicsState.RegisterResource.Translate(0, textSpacing);
            }
        }

        /// <summary>
        /// Records one glyph at the current RegisterResource position and then advances that
        /// position. The glyph's placement is RegisterResource multiplied by a font matrix built
        /// from size, horizontal scaling and rise.
        /// </summary>
        private void DrawGlyph(PdfRenderingGraphicsState renderGraphicsState, int char_index)
        {
            // Example: FontSize 12, HorizontalScaling 0.8 and TextRise 2 give the matrix (9.6, 0,
            // 0, 12, 0, 2).
            PdfMatrix fontMatrix = new PdfMatrix(renderGraphicsState.FontSize * renderGraphicsState.HorizontalScaling,
                0, 0, renderGraphicsState.FontSize, 0, renderGraphicsState.TextRise);

            int glyphIndex = renderGraphicsState.RebuildSymbol.FreePackage(char_index);

            //glyph space
            PdfMatrix trmVer = null;
            PdfMatrix trmHor;
            // When SplitMenu is false, the position before the shift is saved in trmVer. The
            // position is then shifted back by the values DisconnectAspect writes to opsPoints[3]
            // and [4], in thousandths times size: 500 and 880 at size 10 give a shift of (-5,
            // -8.8).
            if (renderGraphicsState.RebuildSymbol.SplitMenu == false)
            {
                trmVer = new PdfMatrix(renderGraphicsState.RegisterResource);
                renderGraphicsState.RebuildSymbol.DisconnectAspect(char_index, opsPoints);
                double vx = opsPoints[3] * 0.001;
                double vy = opsPoints[4] * 0.001;
                double tdx = vx * renderGraphicsState.FontSize;
                double tdy = vy * renderGraphicsState.FontSize;
                renderGraphicsState.RegisterResource.Translate(-tdx, -tdy);
            }
            trmHor = new PdfMatrix(renderGraphicsState.RegisterResource);
            trmHor.Multiply(fontMatrix);

            // For the first glyph of a show operation, OpenXmlFile keeps trmHor with its
            // translation zeroed, leaving only the linear part.
            if (renderGraphicsState.EnableDatabase.Count == 0)
            {
                renderGraphicsState.OpenXmlFile = new PdfMatrix(trmHor);
                renderGraphicsState.OpenXmlFile.TX = 0;
                renderGraphicsState.OpenXmlFile.TY = 0;
            }

            //store glyph info
            GlyphDisplayContext gi = new GlyphDisplayContext();
            gi.GlyphIndex = glyphIndex;
            gi.X = trmHor.TX;
            gi.Y = trmHor.TY;
            renderGraphicsState.EnableDatabase.Add(gi);

            // AllocateStore overwrites opsPoints. Its slot 2 is the width used for the outline
            // call and for the horizontal advance below.
            bool s = renderGraphicsState.RebuildSymbol.AllocateStore(char_index, opsPoints);
            double ax1 = opsPoints[2];

            // An outline is built only when the font's CloneEmulator differs from
            // DeviceDesigner.parentWrapper, and not for character index 32 with glyph 0 when
            // ClearDirectory.EditMethod equals a fixed name. Otherwise the entry is stored without
            // VectorGlyph.
            if (renderGraphicsState.RebuildSymbol.InsertClient.DisposeDrive.CloneEmulator != DeviceDesigner.parentWrapper)
            {
                if (!(char_index == 32 && glyphIndex == 0 && renderGraphicsState.RebuildSymbol.ClearDirectory.EditMethod == PathAttribute.UpdateGroup(28663)))
                {

                    // For one fixed BaseFont name, the width passed to EditToolbar is forced to 0;
                    // the advance below still reads opsPoints[2].
                    if (renderGraphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PathAttribute.UpdateGroup(28696))
                    {
                        ax1 = 0;
                    }
                    // CheckWindow is called on the shared path right before that path is handed to
                    // EditToolbar.
                    clippingPath.CheckWindow();
                    GlyphDefinition path = renderGraphicsState.RebuildSymbol.InsertClient.DisposeDrive.EditToolbar(glyphIndex,
                        renderGraphicsState.RebuildSymbol, ax1, clippingPath);                    
                    gi.VectorGlyph = path;                    
                }
            }

            //translate text space
            if (renderGraphicsState.RebuildSymbol.SplitMenu)
            {
                // Horizontal advance is (width/1000 × size + CharacterSpacing) ×
                // HorizontalScaling; for example, width 600, size 10, Tc 1 and scaling 1 move the
                // position by 7.
                double translateX = (opsPoints[2] * 0.001 * renderGraphicsState.FontSize +
                    renderGraphicsState.CharacterSpacing) * renderGraphicsState.HorizontalScaling;
                renderGraphicsState.RegisterResource.Translate(translateX, 0);
            }
            else
            {
                // DisconnectAspect is called again because AllocateStore replaced the buffer. The
                // position is then set back to trmVer, which undoes the earlier shift, and moved
                // along y by width/1000 × size + CharacterSpacing, with no horizontal scaling.
                renderGraphicsState.RebuildSymbol.DisconnectAspect(char_index, opsPoints);
                double ay = opsPoints[2] * 0.001 * renderGraphicsState.FontSize + renderGraphicsState.CharacterSpacing;
                renderGraphicsState.RegisterResource = trmVer;
                renderGraphicsState.RegisterResource.Translate(0, ay);
            }
        }
        #region Additional

        #region ocp processing

        /// <summary>
        /// Decides whether an optional-content dictionary from BDC is visible for renderTarget;
        /// without renderAnnotation the answer is true. One fixed Type value marks a single group,
        /// checked by AttachResource. Another marks a membership dictionary whose groups are
        /// combined by a policy.
        /// </summary>
        internal bool EnableToolbox(PdfCosDictionary optionalContent, PdfLayerRenderTarget renderTarget)
        {
            bool visible = true;

            if (renderAnnotation != null)
            {
                string type = optionalContent.GetKeyValueAsString(PdfNames.Type, "");
                
                if (type == PathAttribute.UpdateGroup(28711))
                {
                    visible = AttachResource(optionalContent, renderTarget);
                }
                else if (type == PathAttribute.UpdateGroup(28720))
                {
                    // OCGs may be an array or a single dictionary; a single dictionary is wrapped
                    // into a one-element array.
                    PdfCosArray ocgs = optionalContent[PdfNames.OCGs] as PdfCosArray;
                    if (ocgs == null)
                    {
                        PdfCosDictionary d = optionalContent[PdfNames.OCGs] as PdfCosDictionary;
                        if (d != null)
                        {
                            ocgs = new PdfCosArray();
                            ocgs.Add(d);
                        }
                    }

                    if (ocgs != null)
                    {
                        bool[] viz = new bool[ocgs.Length];

                        for (int i = 0; i < ocgs.Length; i++)
                        {
                            viz[i] = AttachResource(ocgs[i] as PdfCosDictionary, renderTarget);
                        }

                        // The policy defaults to the name that selects the OR rule below. The four
                        // rules are AND, OR, NOT OR and NOT AND; for example, groups {true, false}
                        // give false, true, false and true. An unrecognized policy leaves visible
                        // true, and an empty group list gives true under AND and false under OR.
                        string s = optionalContent.GetKeyValueAsString(PdfNames.P, PathAttribute.UpdateGroup(28731));

                        if (s == PathAttribute.UpdateGroup(28744))
                        {
                            visible = true;

                            for (int i = 0; i < viz.Length; i++)
                            {
                                visible = visible && viz[i];
                            }
                        }
                        else if (s == PathAttribute.UpdateGroup(28731))
                        {
                            visible = false;

                            for (int i = 0; i < viz.Length; i++)
                            {
                                visible = visible || viz[i];
                            }
                        }
                        else if (s == PathAttribute.UpdateGroup(28757))
                        {
                            visible = false;

                            for (int i = 0; i < viz.Length; i++)
                            {
                                visible = visible || viz[i];
                            }

                            visible = !visible;
                        }
                        else if (s == PathAttribute.UpdateGroup(28772))
                        {
                            visible = true;

                            for (int i = 0; i < viz.Length; i++)
                            {
                                visible = visible && viz[i];
                            }

                            visible = !visible;
                        }
                    }
                }
            }
            return visible;
        }

        /// <summary>
        /// Visibility of one group for the target; with target Ignore the group is visible. The
        /// starting value is true only when the custom ViewState entry equals one fixed name. A
        /// Usage dictionary can then override it: first View, then the Print or Export entry
        /// matching the target, with each later check winning, where one fixed name sets true and
        /// another sets false.
        /// </summary>
        private bool AttachResource(PdfCosDictionary container, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.Ignore)
                return true;

            bool visible = container.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PathAttribute.UpdateGroup(28787);

            PdfCosDictionary rd = container[PdfNames.Usage] as PdfCosDictionary;

            if (rd != null)
            {
                PdfCosDictionary view = rd[PdfNames.View] as PdfCosDictionary;

                if (view != null)
                {
                    string state = view.GetKeyValueAsString(PdfNames.ViewState, "");

                    if (state == PathAttribute.UpdateGroup(28787))
                    {
                        visible = true;
                    }
                    else if (state == PathAttribute.UpdateGroup(28794))
                    {
                        visible = false;
                    }
                }

                // Only Print and Export have target-specific entries, and for other targets the
                // View result stands. For example, View on but Print off gives hidden when the
                // target is Print.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:

                        PdfCosDictionary print = rd[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printState == PathAttribute.UpdateGroup(28787))
                            {
                                visible = true;
                            }
                            else if (printState == PathAttribute.UpdateGroup(28794))
                            {
                                visible = false;
                            }
                        }

                        break;
                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary export = rd[PdfNames.Export] as PdfCosDictionary;

                        if (export != null)
                        {
                            string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (exportState == PathAttribute.UpdateGroup(28787))
                            {
                                visible = true;
                            }
                            else if (exportState == PathAttribute.UpdateGroup(28794))
                            {
                                visible = false;
                            }
                        }
                        break;
                }
            }
            return visible;
        }

        #endregion

        #endregion

    }
}
