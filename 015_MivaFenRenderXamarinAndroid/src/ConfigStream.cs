/*
 * Interprets one PDF content stream for rendering. The base parser feeds each operator and its
 * operands into HandleOperator, which updates the graphics state stack inherited from
 * PdfContentParser, builds paths in currentPath and tracks text matrices and glyph positions.
 * Finished paths, images, shadings, forms and glyph runs go to internal callback fields such as
 * rootColor, firstLine, reasonLength and generatorCache; this class never assigns them, so the
 * owner must set each one a stream can reach before parsing starts. States popped by Q are
 * recycled through statePool for the next q. Problems are thrown or appended to the caller's
 * renderingErrors list depending on errorHandling, and fonts are cached per instance by resource
 * name and across instances by object number.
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

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ConfigStream : PdfContentParser
    {
        /// <summary>
        /// Page index stamped into every PdfRenderingError this parser creates; it is not used for
        /// anything else here.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Graphics state objects released by Q; CopyGraphicsState pops one from here before
        /// allocating, so a long run of q/Q pairs reuses the same few objects.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> statePool;
        /// <summary>
        /// List supplied by the caller and appended to in place; it is never cleared here, so
        /// errors accumulate across every parser given the same list.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;
        private bool renderFlag;
        /// <summary>
        /// Passed unchanged to GraphicSoftMask.HidePackage and GraphicShading.CloneClient when soft
        /// masks and shadings are built.
        /// </summary>
        private int renderLevel;
        /// <summary>
        /// When null, CloseTemplate reports every marked-content group as visible without reading
        /// it.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
        /// <summary>
        /// Selects which usage state IsGroupVisible consults; when it is Default, BDC, BMC and EMC
        /// do no visibility tracking at all and isContentVisible stays true.
        /// </summary>
        private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// One entry per open BDC or BMC while tracking is on; the top holds the visibility in
        /// force inside the innermost open section, and EMC pops it.
        /// </summary>
        private Stack<bool> markedContentVisibility;
        /// <summary>
        /// Gate checked by the painting, text, shading, Do and BI operators; when false they skip
        /// drawing, but painting operators still reset the path.
        /// </summary>
        private bool isContentVisible;
        private string instanceId = Guid.NewGuid().ToString();
        /// <summary>
        /// Scratch buffer handed to SortEmulator and UncheckSolution; ShowGlyph reads entries 2, 3
        /// and 4 straight after each call, so its contents are only meaningful immediately after
        /// the call that filled them.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// Path being built by m, l, re, c, v, y and h; painting operators hand it to a callback
        /// and then ResetPath clears it. It may be an object supplied by the constructor's caller.
        /// </summary>
        private ExtensibleGraphicPath currentPath;
        /// <summary>
        /// Pending clip set by W or W*; it references the same object as currentPath and is applied
        /// by the next painting operator or n, then cleared. Q also clears it.
        /// </summary>
        private ExtensibleGraphicPath clipPath;
        /// <summary>
        /// Fill rule recorded with clipPath and passed to generatorCache when the clip is applied.
        /// </summary>
        private PdfFillMode clipFillMode;
        /// <summary>
        /// Counter exposed through AddIcon; the nested constructor starts it from the parent
        /// state's ClipDepth, and nothing in this file changes it afterwards.
        /// </summary>
        private int clipDepth;
        /// <summary>
        /// Running count of BT operators, exposed through AddNode; each BT increments it and writes
        /// the new value into the current state's ProcessAction, and the nested constructor resumes
        /// from the parent's ProcessAction.
        /// </summary>
        private int textObjectCount;
        /// <summary>
        /// Passed to PdfImageDecoder.Decode and HandleInlineImage for every image this parser
        /// decodes; it stays null unless set through TestCommand.
        /// </summary>
        protected PdfImageDecoderContext imageDecoderContext;
        /// <summary>
        /// Chooses between throwing and recording for each problem found; set through Change before
        /// parsing to replace the mode both constructors pick.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Passed to GroupManager.OpenDisk and GroupManager.DisableClient whenever GetFont has to
        /// build a font.
        /// </summary>
        internal PdfFontSubstitution lineMap;
        /// <summary>
        /// Invoked by S and s with the current path and state, only while content is visible.
        /// </summary>
        internal DockingPaneList rootColor;
        /// <summary>
        /// Invoked by f, F and f* with the path, the state and the operator's fill rule.
        /// </summary>
        internal PathSite firstLine;
        /// <summary>
        /// Invoked by b, b*, B and B* with the path, the state and the fill rule.
        /// </summary>
        internal BookmarkLoader reasonLength;
        /// <summary>
        /// Applies clips: invoked with clipPath after painting or n, and by ET with the state's
        /// DisposeMenu path and a true final argument.
        /// </summary>
        internal ContextType generatorCache;
        /// <summary>
        /// Invoked by q with the newly pushed copy of the state.
        /// </summary>
        internal AspectEventArgs handlerDisposed;
        /// <summary>
        /// Invoked by Q with the state that becomes current after the pop.
        /// </summary>
        internal ToolboxInvoker nameAvailable;
        /// <summary>
        /// Invoked by sh with the resolved shading and the current state.
        /// </summary>
        internal SolutionSerializer managerSet;
        /// <summary>
        /// Invoked after gs has applied line, alpha and soft mask settings, before the blend mode
        /// is parsed.
        /// </summary>
        internal RegistryService lineLength;
        /// <summary>
        /// Invoked by gs only when the blend mode string parses into PdfBlendMode.
        /// </summary>
        internal OptionsEditor nextUserData;
        /// <summary>
        /// Receives decoded images that are not image masks, from both Do and BI.
        /// </summary>
        internal MenuConverter currentName;
        /// <summary>
        /// Receives decoded images flagged as image masks, from both Do and BI.
        /// </summary>
        internal MenuConverter namesHeader;
        /// <summary>
        /// Invoked by Do for the second handled XObject subtype while the stream's Parent entry
        /// points at the current container.
        /// </summary>
        internal TextFileInfo uriList;
        /// <summary>
        /// Invoked by SCN and scn for PatternType 1 patterns; its last argument is true for
        /// stroking and false for filling.
        /// </summary>
        internal DiskFactory dataLength;
        /// <summary>
        /// Invoked once per Tj, TJ, ' or " after all glyphs of that operator have been positioned
        /// in the state's ProcessOutline list.
        /// </summary>
        internal IconDesigner propStoreInstance;
        private Dictionary<string, PdfColorSpace> handlerInstance;
        /// <summary>
        /// Per-instance font cache keyed by a fixed prefix plus the font resource name; it is
        /// consulted before the shared cache.
        /// </summary>
        private Dictionary<string, Object> fontCacheByName;
        /// <summary>
        /// Shared cache passed in by the caller and keyed by the font dictionary's original object
        /// number; parsers given the same dictionary reuse each other's fonts.
        /// </summary>
        private Dictionary<long, Object> fontCacheByObjectNumber;

        /// <summary>
        /// Builds a parser for a top-level stream: the base parser gets no container and the raw
        /// content bytes, the inherited state stack is reset to a fresh PdfRenderingGraphicsState,
        /// and the clip depth and text object counter start at zero. A non-null path is reused and
        /// stays the object the painting callbacks receive.
        /// </summary>
        internal ConfigStream(Dictionary<long, Object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderLevel)
            : base((PdfContentStreamContainer)null, content)
        {
            // The base constructor pushes a plain state; replacing it here makes every later cast
            // of graphicsState.Peek() to PdfRenderingGraphicsState succeed.
            PdfGraphicsState state = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            // With no path supplied a new one is made; a supplied path is reused after
            // EnablePackage, so it is shared with the caller rather than copied.
            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.EnablePackage();
            }
            handlerInstance = new Dictionary<string, PdfColorSpace>();
            fontCacheByName = new Dictionary<string, Object>();
            // Stores the caller's dictionary itself, so fonts this parser adds become visible to
            // every other parser holding the same dictionary.
            fontCacheByObjectNumber = fontCache;
            glyphMetrics = new double[64];
            clipDepth = 0;
            textObjectCount = 0;
            // Starting mode; a caller wanting another mode assigns Change after construction and
            // before parsing.
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;
            this.markedContentVisibility = new Stack<bool>();
            this.isContentVisible = true;
            this.renderFlag = renderFlag;
            this.statePool = new Stack<PdfRenderingGraphicsState>();
            this.renderLevel = renderLevel;
        }

        /// <summary>
        /// Builds a parser that starts from an existing state. That state is copied, so changes
        /// made inside this stream leave parentState untouched, and the clip depth and BT counter
        /// continue from parentState so numbering keeps rising. Example: a parent whose
        /// ProcessAction is 3 gives the first BT here the value 4.
        /// </summary>
        internal ConfigStream(PdfRenderingGraphicsState parentState, Dictionary<long, Object> fontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderLevel)
            : base((PdfContentStreamContainer)null, parentState, content)
        {
            // Must be created before CopyGraphicsState runs two lines below, because that method
            // reads statePool.Count.
            this.statePool = new Stack<PdfRenderingGraphicsState>();
            PdfGraphicsState state = graphicsState.Pop();
            // Replaces the base parser's initial state with a new copy of parentState; the pool is
            // still empty at this point.
            graphicsState.Push(CopyGraphicsState(parentState));
            if (path == null)
            {
                currentPath = new ExtensibleGraphicPath();
            }
            else
            {
                currentPath = path;
                currentPath.EnablePackage();
            }
            handlerInstance = new Dictionary<string, PdfColorSpace>();
            fontCacheByName = new Dictionary<string, Object>();
            fontCacheByObjectNumber = fontCache;
            glyphMetrics = new double[64];
            clipDepth = parentState.ClipDepth;
            textObjectCount = parentState.ProcessAction;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;
            this.markedContentVisibility = new Stack<bool>();
            this.isContentVisible = true;
            this.renderFlag = renderFlag;
            this.renderLevel = renderLevel;
        }


        /// <summary>
        /// Reads or overrides clipDepth, letting a caller seed it before parsing or read it back
        /// afterwards.
        /// </summary>
        internal int AddIcon
        {
            get { return clipDepth; }
            set { clipDepth = value; }
        }

        /// <summary>
        /// Reads or overrides the BT counter that each BT increments and writes into ProcessAction.
        /// </summary>
        internal int AddNode
        {
            get { return textObjectCount; }
            set { textObjectCount = value; }
        }

        /// <summary>
        /// Decoder context for Do and BI images; assign before parsing so every image this parser
        /// decodes receives it.
        /// </summary>
        internal PdfImageDecoderContext TestCommand
        {
            get { return imageDecoderContext; }
            set { imageDecoderContext = value; }
        }

        /// <summary>
        /// Error handling mode read by HandleOperator and GetFont each time a problem is found.
        /// </summary>
        internal PdfRenderingErrorHandling Change
        {
            get { return errorHandling; }
            set { errorHandling = value; }
        }

        /// <summary>
        /// Returns a state holding whatever UpdateFromGraphicsState copies from source, reusing an
        /// object released by Q when one is pooled. A pooled object still carries its old values
        /// until the update runs, so the update is needed on both paths.
        /// </summary>
        private PdfRenderingGraphicsState CopyGraphicsState(PdfRenderingGraphicsState source)
        {
            PdfRenderingGraphicsState state;

            if (this.statePool.Count == 0)
            {
                state = new PdfRenderingGraphicsState();
            }
            else
            {
                state = this.statePool.Pop(); //reuse the PdfRenderingGraphicsState object
            }
            state.UpdateFromGraphicsState(source);
            return state;
        }

        /// <summary>
        /// Called after every painting operator and n: drops any pending clip and empties
        /// currentPath so the next m starts a new path. Because clipPath and currentPath are the
        /// same object after W, the clip must be applied before this runs.
        /// </summary>
        private void ResetPath()
        {
            clipPath = null;
            //reset path
            currentPath.InsertDatabase();
        }

        /// <summary>
        /// Handles one operator. Invalid operand sets are reported first; otherwise marked-content
        /// operators update visibility, and then one branch of the chain below acts on the
        /// operator. Numeric operands are read from index 1 onward, so the first operand of any
        /// operator is doubleOperands[1]. Defined operators without a branch fall through and are
        /// ignored; values outside the enum are reported as unknown.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Check operands.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message shows the operator, doubleOperands[0] and the object operand count;
                // in the two Throw modes it is thrown without being added to renderingErrors.
                string error = String.Format(TextFileSerializer.OpenDisk(2510), op, doubleOperands[0], objectOperands.Count);
                if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(error);
                }
                else
                {
                    // In every other mode the problem is recorded in renderingErrors first.
                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, error);
                    renderingErrors.Add(renderingError);
                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(renderingError.Message);
                    }
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    // Marked content with properties may belong to an optional content group.
                    if (layerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        // Content stays visible unless a BDC with both a tag name and a property
                        // name resolves to a property dictionary that CloseTemplate judges hidden.
                        bool childVisible = true;
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tagName = objectOperands[0] as PdfCosName;
                            if (tagName != null)
                            {
                                // Only a tag equal to this looked-up string is treated as optional
                                // content; other tags keep childVisible true.
                                if (tagName.Value == TextFileSerializer.OpenDisk(2720))
                                {
                                    PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                    if (propertyName != null)
                                    {
                                        // Looks the property name up in the current container's
                                        // property resources; a missing entry leaves the content
                                        // visible.
                                        PdfCosDictionary resourceDictionary = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                        if (resourceDictionary != null)
                                        {
                                            childVisible = CloseTemplate(resourceDictionary, layerRenderTarget);
                                        }
                                    }
                                }
                            }
                        }
                        // Combines with the enclosing visibility so nothing inside hidden content
                        // can become visible. Example: outer section hidden (false), inner group
                        // visible (true); false AND true gives false.
                        isContentVisible = childVisible && isContentVisible;
                        markedContentVisibility.Push(isContentVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    // Marked content without properties inherits the current visibility.
                    if (layerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        // Pushes the current top so the matching EMC has something to pop;
                        // isContentVisible itself is left as it is.
                        bool childVisible = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
                        markedContentVisibility.Push(childVisible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    // End of marked content restores the previous visibility.
                    if (layerRenderTarget != PdfLayerRenderTarget.Default)
                    {
                        // An unbalanced EMC with an empty stack is ignored instead of throwing.
                        if (markedContentVisibility.Count > 0)
                        {
                            markedContentVisibility.Pop();
                        }
                        // Visibility returns to the enclosing section, or to true when none is
                        // open. Example: a hidden BDC pushes false; its EMC pops it, the stack is
                        // empty, so content becomes visible again.
                        isContentVisible = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
                    }
                }
                // Save graphics state.
                if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
                {
                    // Pushes a copy rather than the same object, so changes made until the
                    // matching Q do not alter the saved state.
                    PdfGraphicsState state = graphicsState.Peek();
                    graphicsState.Push(CopyGraphicsState(state as PdfRenderingGraphicsState));

                    // Called after the push, so the callback sees the new current state.
                    handlerDisposed.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.Q)
                // Restore graphics state.
                {
                    // A clip recorded by W but not yet applied is discarded on restore.
                    clipPath = null;

                    // The bottom state is never popped; a Q with only one state left is reported
                    // as too many restores.
                    if (graphicsState.Count > 1)
                    {
                        PdfGraphicsState state = graphicsState.Peek();
                        graphicsState.Pop();

                        // The popped object goes back to the pool and will be overwritten by a
                        // later q, so no reference to it should be kept after Q.
                        statePool.Push(state as PdfRenderingGraphicsState); //Reuse the object

                        state = graphicsState.Peek();
                        // Called with the restored state once the pop is done.
                        nameAvailable.Invoke(state as PdfRenderingGraphicsState);
                    }
                    else
                    {
                        if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(TextFileSerializer.OpenDisk(2727));
                        }
                        else
                        {
                            PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, TextFileSerializer.OpenDisk(2727));
                            renderingErrors.Add(renderingError);
                            if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(renderingError.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.gs)
                // Set graphics state parameters from parameter dictionary.   
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    // Applies the named ExtGState resource to the current state in place; see
                    // SetGraphicsStateParameters.
                    this.SetGraphicsStateParameters(name, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.CS)
                // Stroking color space.
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.BatchBuildAssistant(name);
                }
                else if (op == PdfContentStreamOperatorType.cs)
                // Nonstroking color space.
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    this.ConnectDisk(name);

                }
                else if (op == PdfContentStreamOperatorType.SC)
                // Set stroking color.
                {
                    // The color array is sized by the current stroking color space, so CS must
                    // have set it. Example: with a three-component space, doubleOperands[1] to [3]
                    // become the color.
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.StrokeColor = color;
                }
                else if (op == PdfContentStreamOperatorType.SCN)
                // Set stroking color supports pattern and separation color spaces. 
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // With no stroking color space set, SCN changes nothing.
                    if (state.StrokeColorSpace != null)
                    {
                        if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            // Records the pattern resource name on the state before the lookup,
                            // even if the lookup then fails.
                            state.StrokeColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                // A missing PatternType reads as 0 and matches neither branch, so
                                // the pattern is ignored.
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (type == 1)
                                {
                                    // A missing PaintType reads as 1; only PaintType 2 takes a
                                    // color from the operands, and exactly four values are copied
                                    // from index 1.
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        state.StrokeColor = color;
                                    }
                                    // Called for every PatternType 1 pattern after any color has
                                    // been stored, so the callback sees the new StrokeColor.
                                    dataLength.Invoke(pattern, state as PdfRenderingGraphicsState, true);
                                }
                                else if (type == 2)
                                {
                                    (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).StrokePattern.Shading = GetPatternShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            // Non-pattern spaces are handled exactly as SC.
                            double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            state.StrokeColor = color;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.sc)
                // Set fill color.
                {
                    // Like SC but sized by the fill color space, which cs must have set.
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.FillColor = color;
                }
                else if (op == PdfContentStreamOperatorType.scn)
                // Set fill color supports pattern and separation color spaces.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // Mirrors the SCN branch for the fill side, storing FillColorSpaceID,
                    // FillColor or FillPattern instead.
                    if (state.FillColorSpace != null)
                    {
                        if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                        {
                            state.FillColorSpaceID = objectOperands[0].ToString();
                            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
                            if (pattern != null)
                            {
                                int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
                                if (type == 1)
                                {
                                    int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
                                    if (paintType == 2)
                                    {
                                        double[] color = new double[4];
                                        Array.Copy(doubleOperands, 1, color, 0, color.Length);
                                        state.FillColor = color;
                                    }
                                    // Passes false here where the stroking branch passes true.
                                    dataLength.Invoke(pattern, state as PdfRenderingGraphicsState, false);
                                }
                                else if (type == 2)
                                {
                                    (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                    (state as PdfRenderingGraphicsState).FillPattern.Shading = GetPatternShading(state, pattern);
                                }
                            }
                        }
                        else
                        {
                            double[] color = new double[state.FillColorSpace.ColorComponentCount];
                            Array.Copy(doubleOperands, 1, color, 0, color.Length);
                            state.FillColor = color;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.RG)
                // Set stroke color in RGB.
                {
                    // The color space is switched first so ColorComponentCount below is read from
                    // DeviceRGB; swapping these lines would size the array from the previous
                    // space.
                    this.BatchBuildAssistant(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.StrokeColor = color;
                }
                else if (op == PdfContentStreamOperatorType.rg)
                // Set fill color in RGB.
                {
                    // Same order as RG: select DeviceRGB for filling, then size and copy the
                    // color.
                    this.ConnectDisk(PdfNames.DeviceRGB);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.FillColor = color;
                }
                else if (op == PdfContentStreamOperatorType.K)
                // Set stroke color in CMYK.
                {
                    // Selects DeviceCMYK before the component count is read, so four operands are
                    // copied.
                    this.BatchBuildAssistant(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.StrokeColor = color;
                }
                else if (op == PdfContentStreamOperatorType.k)
                // Set fill color in CMYK.
                {
                    this.ConnectDisk(PdfNames.DeviceCMYK);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.FillColor = color;

                }
                else if (op == PdfContentStreamOperatorType.G)
                // Set stroke color in gray.
                {
                    // Gray uses the same set-space-then-copy order, copying a single operand.
                    this.BatchBuildAssistant(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.StrokeColor = color;
                }
                else if (op == PdfContentStreamOperatorType.g)
                // Set fill color in gray.
                {

                    this.ConnectDisk(PdfNames.DeviceGray);
                    PdfGraphicsState state = graphicsState.Peek();
                    double[] color = new double[state.FillColorSpace.ColorComponentCount];
                    Array.Copy(doubleOperands, 1, color, 0, color.Length);
                    state.FillColor = color;
                }
                else if (op == PdfContentStreamOperatorType.cm)
                // Set current transform matrix.
                {
                    // The six operands a b c d e f are taken from indices 1 to 6 and multiplied
                    // into the current state's CTM in place, so the change lasts until the Q that
                    // restores an earlier state.
                    PdfMatrix cm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfGraphicsState state = graphicsState.Peek();
                    state.CTM.Multiply(cm, false);
                }
                else if (op == PdfContentStreamOperatorType.m)
                // Begin a new subpath at the specified point.                
                {
                    currentPath.ExtractBuilder(doubleOperands[1], doubleOperands[2]);

                }
                else if (op == PdfContentStreamOperatorType.l)
                // Append a straight line segment to the specified point.
                {
                    currentPath.BatchBuildTemplate(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.re)
                // Append a rectangle as a closed subpath.
                {
                    // Example: x=10, y=20, width=30, height=40 gives corners (10,20), (40,20),
                    // (40,60) and (10,60); the subpath is closed and DisconnectNode then receives
                    // the starting corner.
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    currentPath.ExtractBuilder(x, y);
                    currentPath.BatchBuildTemplate(x + width, y);
                    currentPath.BatchBuildTemplate(x + width, y + height);
                    currentPath.BatchBuildTemplate(x, y + height);
                    currentPath.GenerateResource();
                    currentPath.DisconnectNode(x, y);
                }

                else if (op == PdfContentStreamOperatorType.c)
                // Append a cubic Bezier curve.
                {
                    // Six operands: two control points and the end point.
                    currentPath.InsertClient(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                // Append a cubic Bezier curve using the current point as first control point.
                {
                    // Four operands: the second control point and the end point.
                    currentPath.QuoteStore(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.y)
                // Append a cubic Bezier curve using the end point as second control point.
                {
                    // Four operands: the first control point and the end point.
                    currentPath.AddCommand(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.h)
                // Close subpath in the current path.
                {
                    currentPath.GenerateResource();
                }
                else if (op == PdfContentStreamOperatorType.n)
                // End path without filling or stroking.
                {
                    // n applies a pending clip without painting; unlike the painting operators it
                    // does not check isContentVisible, so a clip still takes effect inside hidden
                    // content.
                    if (clipPath != null)
                    {
                        generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.w)
                // Set line width.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The operand is stored as given; no range check is made here.
                    state.LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                // Set line join.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The operand is truncated to int before the cast, so 1.7 becomes join 1.
                    state.LineJoin = (PdfLineJoin)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                // Set line cap.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.LineCap = (PdfLineCap)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                // Set dash pattern.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The phase is the numeric operand and the dash array comes from the first
                    // object operand via OutlineQueue.OpenDisk.
                    state.DashPhase = doubleOperands[1];
                    state.DashPattern = OutlineQueue.OpenDisk(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.S)
                // Stroke path.
                {
                    // Painting happens before the pending clip is applied, so a path used with W
                    // and then S is drawn without its own clip. When hidden, nothing is drawn and
                    // ResetPath discards the pending clip.
                    if (isContentVisible)
                    {
                        rootColor.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.s)
                // Close and stroke path.
                {
                    if (isContentVisible)
                    {
                        // Closes the subpath before stroking; when hidden the path is reset
                        // without being closed.
                        currentPath.GenerateResource();
                        rootColor.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                // Fill path with nonzero winding rule.
                {
                    if (isContentVisible)
                    {
                        // F is treated exactly like f.
                        firstLine.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.fStar)
                // Fill path with even/odd rule.
                {
                    if (isContentVisible)
                    {
                        // Same as f but passes the Alternate fill rule.
                        firstLine.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.b)
                // Close, fill and stroke path with nonzero winding rule.
                {
                    if (isContentVisible)
                    {
                        // Closes first, then fills and strokes through one reasonLength call.
                        currentPath.GenerateResource();
                        reasonLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.bStar)
                // Close, fill and stroke path with even/odd rule.
                {
                    if (isContentVisible)
                    {
                        currentPath.GenerateResource();
                        reasonLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.B)
                // Fill and stroke path with nonzero winding rule.
                {
                    if (isContentVisible)
                    {
                        // Like b but without closing the subpath first.
                        reasonLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.BStar)
                // Fill and stroke path with even/odd rule.
                {
                    if (isContentVisible)
                    {
                        reasonLength.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);
                        // Apply pending clipping path.
                        if (clipPath != null)
                        {
                            generatorCache.Invoke(clipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                            clipPath = null;
                        }
                    }
                    ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.W)
                // Set clipping path with nonzero winding rule.
                {
                    // Skip clipping with an empty path, e.g. q W n Q.
                    if (currentPath.PointsCount == 2)
                        if (currentPath.Operators[currentPath.OperatorsStart] == 0)
                            return;
                    // Stores a reference to currentPath, not a copy, so the clip includes any
                    // segments added before the painting operator that ends the path.
                    clipPath = currentPath;
                    clipFillMode = PdfFillMode.Winding;
                }
                else if (op == PdfContentStreamOperatorType.WStar)
                // Set clipping path with even/odd rule.
                {
                    // Skip clipping with an empty path, e.g. q W* n Q.
                    if (currentPath.PointsCount == 2)
                        if (currentPath.Operators[currentPath.OperatorsStart] == 0)
                            return;
                    // Same as W but with the Alternate fill rule.
                    clipPath = currentPath;
                    clipFillMode = PdfFillMode.Alternate;
                }
                else if (op == PdfContentStreamOperatorType.sh)
                // Shading.
                {
                    if (isContentVisible)
                    {
                        PdfCosName nameKey = objectOperands[0] as PdfCosName;
                        // Looks the name up in the shading resources; with no pattern matrix the
                        // shading takes a copy of the current CTM.
                        GraphicShading shading = GetPatternShading(graphicsState.Peek(), nameKey);
                        managerSet.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
                    }
                }
                else if (op == PdfContentStreamOperatorType.Do)
                // Invoke stream object.
                {
                    // Hidden content skips the XObject before the resource is looked up, so no
                    // error is recorded for it.
                    if (!isContentVisible) return;
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosObject resource = (this.context as PdfContentStreamContainer).GetXObjectResource(name);
                    if (resource != null)
                    {
                        PdfCosStream stream = resource as PdfCosStream;
                        // A resource that is not a stream cannot be drawn;
                        // ThrowExceptionForAnyErrors throws, and every other listed mode records
                        // an InvalidObjectType error.
                        if (stream == null)
                        {
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(TextFileSerializer.OpenDisk(2857) + name.Value + TextFileSerializer.OpenDisk(2874));
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, TextFileSerializer.OpenDisk(2857) + name.Value + TextFileSerializer.OpenDisk(2874));
                                    renderingErrors.Add(renderingError);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(renderingError.Message);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // An empty or missing stream body is recorded as MissingImageData, but
                            // processing continues to the subtype check below.
                            if (stream.InternalStream == null || stream.InternalStream.Length == 0)
                            {
                                switch (errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(TextFileSerializer.OpenDisk(2921) + name.Value);
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, TextFileSerializer.OpenDisk(2921) + name.Value);
                                        renderingErrors.Add(renderingError);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                        break;
                                }
                            }
                            PdfCosName subtype = stream[PdfNames.Subtype] as PdfCosName;
                            // Without a Subtype name the XObject is silently skipped.
                            if (subtype == null) return;
                            // First handled subtype, decoded as an image. On success it goes to
                            // namesHeader or currentName and the method returns, so the error
                            // below runs only when decoding gave no image or no ImageStream.
                            if (subtype.Value == TextFileSerializer.OpenDisk(2972))
                            {
                                PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, imageDecoderContext);
                                if (image != null)
                                {
                                    if (image.ImageStream != null)
                                    {
                                        if (image.IsImageMask)
                                        {
                                            namesHeader.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                        }
                                        else
                                        {
                                            currentName.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                                        }
                                        return;
                                    }
                                }

                                switch (errorHandling)
                                {
                                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                        throw new PdfInvalidDataException(TextFileSerializer.OpenDisk(2985) + name.Value + TextFileSerializer.OpenDisk(3020));
                                    case PdfRenderingErrorHandling.ThrowException:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                        PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, TextFileSerializer.OpenDisk(2985) + name.Value + TextFileSerializer.OpenDisk(3020));
                                        renderingErrors.Add(renderingError);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(renderingError.Message);
                                        }
                                        break;
                                }
                            }
                            else if (subtype.Value == TextFileSerializer.OpenDisk(3063))
                            {
                                // Parent is pointed at the current container only for the uriList
                                // call and set back to null afterwards, so the stream dictionary
                                // is left without a Parent entry once it has been drawn.
                                stream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                uriList.Invoke(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                stream[PdfNames.Parent] = null;
                            }
                        }
                    }
                    else
                    {
                        // The name has no XObject resource: thrown in ThrowExceptionForAnyErrors,
                        // recorded as MissingObject in the other listed modes.
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(TextFileSerializer.OpenDisk(2857) + name.Value + TextFileSerializer.OpenDisk(3074));
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, TextFileSerializer.OpenDisk(2857) + name.Value + TextFileSerializer.OpenDisk(3074));
                                renderingErrors.Add(renderingError);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(renderingError.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BI)
                // Inline image.
                {
                    // The inline image is read before the visibility test, so its data is consumed
                    // from the content even when the image is not drawn.
                    PdfVisualImage image = this.HandleInlineImage((this.context as PdfContentStreamContainer), null, true, imageDecoderContext);
                    if (!isContentVisible) return;
                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                namesHeader.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }
                            else
                            {
                                currentName.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }
                            return;
                        }
                    }

                    // Reached when decoding returned null or an image without ImageStream.
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(TextFileSerializer.OpenDisk(3113));
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, TextFileSerializer.OpenDisk(3113));
                            renderingErrors.Add(renderingError);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(renderingError.Message);
                            }
                            break;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BT)
                // Begin text
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // Each BT takes the next counter value; example: a counter of 4 before BT
                    // gives ProcessAction 5 on the current state.
                    textObjectCount++;
                    state.ProcessAction = textObjectCount;

                    // Tm and Tlm start as the same identity matrix object; AttachXmlFile is a
                    // separate identity matrix that glyph drawing advances.
                    state.Tm = new PdfMatrix();
                    state.Tlm = state.Tm;
                    state.AttachXmlFile = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.ET)
                // End text
                {
                    // A DisposeMenu path set during the text object is applied through
                    // generatorCache with the Winding rule and a true final argument, then cleared
                    // so a later ET does not apply it twice.
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    if (state.DisposeMenu != null)
                    {
                        generatorCache.Invoke(state.DisposeMenu, state, PdfFillMode.Winding, true);
                        state.DisposeMenu = null;
                    }
                }
                else if (op == PdfContentStreamOperatorType.Tm)
                // Set text matrix and text line matrix.
                {
                    PdfMatrix Tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // Tm and Tlm share the new matrix, while AttachXmlFile gets its own copy so
                    // glyph advances leave both untouched.
                    state.Tm = Tm;
                    state.Tlm = Tm;
                    state.AttachXmlFile = new PdfMatrix(Tm);
                }
                else if (op == PdfContentStreamOperatorType.Tr)
                // Set text rendering mode.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // Truncated to int before the cast, as for j and J.
                    state.TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tz)
                // Set horizontal scalling.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    // The operand is a percentage, stored as a factor: 100 gives 1.0, 50 gives
                    // 0.5.
                    state.HorizontalScaling = doubleOperands[1] / 100.0;
                }
                else if (op == PdfContentStreamOperatorType.Ts)
                // Set text rise.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tc)
                // Set character spacing.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tw)
                // Set word spacing.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TL)
                // Set text leading.
                {
                    PdfGraphicsState state = graphicsState.Peek();
                    state.TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Td)
                // Move to the start of the next line offset by tx, ty.
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // Tlm is moved in place, then copied into Tm and AttachXmlFile so the three no
                    // longer share an object. Because BT and Tm leave Tm and Tlm as one object,
                    // translating Tlm also moves Tm before it is replaced.
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.AttachXmlFile = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TD)
                // Move to the start of the next line offset by tx, ty. TL = -ty;
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // Leading is the negated ty: a move with ty = -14 sets TextLeading to 14.
                    state.TextLeading = -doubleOperands[2];
                    state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.AttachXmlFile = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TStar)
                // Move to start of next text line.
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    // Moves down by the leading: with TextLeading 14 the line matrix is translated
                    // by (0, -14).
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.AttachXmlFile = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.Tf)
                // Set text font.
                {
                    // GetFont also stores the font dictionary on the state; the resolved font goes
                    // into DisableOutline and the size operand into FontSize.
                    PdfCosName nameKey = objectOperands[0] as PdfCosName;
                    double sizeKey = doubleOperands[1];
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    state.DisableOutline = GetFont(state, nameKey);
                    state.FontSize = sizeKey;
                }
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                // Show text.
                {
                    // Tj passes a string and TJ an array; ShowEncodedText handles both forms.
                    if (isContentVisible)
                        ShowEncodedText(objectOperands[0]);
                }
                else if (op == PdfContentStreamOperatorType.Quote)
                // Move to the next line and show text.
                {
                    if (isContentVisible)
                    {
                        PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();

                        // Same line advance as T* before the text is shown.
                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.AttachXmlFile = new PdfMatrix(state.Tlm);

                        ShowEncodedText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                // Move to the next line, set spacing and show text.
                {
                    if (isContentVisible)
                    {
                        PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                        // Operand order is word spacing first, then character spacing; both stay
                        // in the state after the text is shown.
                        state.WordSpacing = doubleOperands[1];
                        state.CharacterSpacing = doubleOperands[2];

                        state.Tlm.Translate(0, -state.TextLeading);
                        state.Tm = new PdfMatrix(state.Tlm);
                        state.AttachXmlFile = new PdfMatrix(state.Tlm);

                        ShowEncodedText(objectOperands[0]);
                    }
                }
                // Unknown operator.
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // ThrowException and ThrowExceptionForAnyErrors throw; the other listed modes
                    // record an InvalidPageContentToken error.
                    string error = TextFileSerializer.OpenDisk(3198);
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidPageContentException(error);
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, error);
                            renderingErrors.Add(renderingError);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(error);
                            }
                            break;
                    }
                }
            }
        }

        public override void HandleEndParsing()
        {
        }

        #region Render operators methods
        /// <summary>
        /// Applies an ExtGState resource to the state in place. Each numeric key falls back to the
        /// state's current value, so keys missing from the dictionary leave that setting unchanged;
        /// a missing resource changes nothing and records no error.
        /// </summary>
        private void SetGraphicsStateParameters(PdfCosName nameKey, PdfGraphicsState state)
        {
            PdfCosDictionary gsDictionary = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(nameKey);
            if (gsDictionary != null)
            {
                state.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                // Line cap and join pass through double and are truncated back to int.
                state.LineCap = (PdfLineCap)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)state.LineCap);
                state.LineJoin = (PdfLineJoin)(int)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)state.LineJoin);
                state.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
                // A soft mask dictionary builds a new soft mask, a name equal to the looked-up
                // string clears it, and any other value leaves the existing soft mask in place.
                PdfCosDictionary sMaskDictionary = gsDictionary[PdfNames.SMask] as PdfCosDictionary;
                if (sMaskDictionary != null)
                {
                    (state as PdfRenderingGraphicsState).CopyServer = GraphicSoftMask.HidePackage(sMaskDictionary, renderLevel);
                }
                else
                {
                    PdfCosName SMaskName = gsDictionary[PdfNames.SMask] as PdfCosName;
                    if (SMaskName != null)
                    {
                        if (SMaskName.Value == TextFileSerializer.OpenDisk(3271))
                        {
                            (state as PdfRenderingGraphicsState).CopyServer = null;
                        }
                    }
                }
                // Notified after line, alpha and soft mask values are in place, even if the blend
                // mode below then fails to parse.
                lineLength.Invoke(state as PdfRenderingGraphicsState);
                try
                {
                    // A missing BM uses the looked-up default, and one other looked-up value is
                    // mapped onto that same default.
                    string blendMode = gsDictionary.GetKeyValueAsString(PdfNames.BM, TextFileSerializer.OpenDisk(3282));
                    if (blendMode == TextFileSerializer.OpenDisk(3297))
                    {
                        blendMode = TextFileSerializer.OpenDisk(3282);
                    }
                    // Drops the first character and parses the rest case-insensitively into
                    // PdfBlendMode. An unknown name makes Enum.Parse throw; the empty catch then
                    // leaves BlendMode as it was and skips nextUserData.
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true); //Skip the leading character of the PDF name.
                    nextUserData.Invoke(state as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Resolves a name from the shading resources, then builds the shading; a missing resource
        /// yields null.
        /// </summary>
        private GraphicShading GetPatternShading(PdfGraphicsState state, PdfCosName nameKey)
        {
            PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetShadingResource(nameKey);

            return GetPatternShading(state, pattern);
        }

        /// <summary>
        /// Accepts either a pattern dictionary, recognised by a PatternType entry, whose Shading
        /// entry holds the shading, or a bare shading dictionary. A pattern Matrix becomes both
        /// Matrix and CTM of the shading; otherwise Matrix is identity and CTM is a copy of the
        /// state's CTM, so a later cm does not move a shading already built. Returns null when the
        /// dictionary or the pattern's Shading entry is missing.
        /// </summary>
        private GraphicShading GetPatternShading(PdfGraphicsState state, PdfCosDictionary pattern)
        {
            GraphicShading shading = null;
            PdfMatrix patternMatrix = null;
            if (pattern != null)
            {
                if (pattern[PdfNames.PatternType] != null) //Pattern dictionary wrapping a shading.
                {
                    PdfCosArray matrixArray = pattern[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        double[] values = OutlineQueue.OpenDisk(matrixArray);
                        // Needs six numbers; values[0] to values[5] become a to f.
                        patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }
                    pattern = pattern[PdfNames.Shading] as PdfCosDictionary;
                }
                if (pattern != null)
                {
                    shading = GraphicShading.CloneClient(pattern, renderLevel);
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
        /// Returns the font for a resource name and records its dictionary on the state. Lookup
        /// order is the per-instance name cache, then the shared cache by object number, then
        /// building a new font from the dictionary's Subtype, CharProcs or DescendantFonts; only
        /// non-null results are cached. A missing resource is reported and replaced by a synthetic
        /// Type1 WinAnsi font dictionary.
        /// </summary>
        private FunctionService GetFont(PdfGraphicsState state, PdfCosName nameKey)
        {
            FunctionService font = null;
            // Cache key: a fixed prefix plus the resource name, so two resource names for one font
            // make two name-cache entries.
            string nameHash = TextFileSerializer.OpenDisk(3337) + nameKey.Value;
            // Zero means no object number is known; such fonts are never looked up in or added to
            // the shared cache.
            long objectNumber = 0;
            PdfCosDictionary fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(nameKey);
            if (fontDictionary == null)
            {
                string error = TextFileSerializer.OpenDisk(3342) + nameKey.Value + TextFileSerializer.OpenDisk(3353);
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(error);
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, error);
                        renderingErrors.Add(renderingError);
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                        {
                            throw new PdfInvalidPageContentException(error);
                        }
                        break;
                }
                // The substitute dictionary has no object number, so the font built from it is
                // cached only under its resource name.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(TextFileSerializer.OpenDisk(3386));
            }

            else
            {
                PdfCosDictionaryContainer fontDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
                if (fontDictionaryContainer != null)
                {
                    // Only dictionaries of type PdfCosDictionaryContainer supply an
                    // OriginalObjectNumber; other dictionary types keep objectNumber at 0.
                    objectNumber = fontDictionaryContainer.OriginalObjectNumber;
                }
            }

            // Set before the cache lookup, so the state gets this resource's dictionary even when
            // a cached font object is returned.
            state.FontDictionary = fontDictionary;
            // Example: resources F1 and F2 both point at object 12; F1 builds the font and stores
            // it under both keys, and F2 misses the name cache but finds it by object number.
            if (fontCacheByName.ContainsKey(nameHash))
            {
                font = (FunctionService)fontCacheByName[nameHash];
            }
            else if (objectNumber != 0 && fontCacheByObjectNumber.ContainsKey(objectNumber))
            {
                font = (FunctionService)fontCacheByObjectNumber[objectNumber];
            }
            else
            {
                // Without a Subtype, CharProcs selects HidePackage, then DescendantFonts selects
                // OpenDisk, and anything else falls back to DisableClient.
                PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendentFont = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
                // A Subtype name picks the builder: the first match uses OpenDisk, one uses
                // HidePackage, and the rest, including unrecognised subtypes, use DisableClient.
                if (subtype != null)
                {
                    if (subtype.Value == TextFileSerializer.OpenDisk(3407))
                    {
                        font = GroupManager.OpenDisk(fontDictionary, lineMap);
                    }
                    else if (subtype.Value == TextFileSerializer.OpenDisk(3420))
                    {
                        font = GroupManager.DisableClient(fontDictionary, lineMap);
                    }

                    else if (subtype.Value == TextFileSerializer.OpenDisk(3433))
                    {
                        font = GroupManager.DisableClient(fontDictionary, lineMap);
                    }
                    else if (subtype.Value == TextFileSerializer.OpenDisk(3450))
                    {
                        font = GroupManager.DisableClient(fontDictionary, lineMap);
                    }
                    else if (subtype.Value == TextFileSerializer.OpenDisk(3469))
                    {
                        font = GroupManager.HidePackage(fontDictionary);
                    }
                    else
                    {
                        font = GroupManager.DisableClient(fontDictionary, lineMap);
                    }
                }
                else if (charProcs != null)
                {
                    font = GroupManager.HidePackage(fontDictionary);
                }
                else if (descendentFont != null)
                {
                    font = GroupManager.OpenDisk(fontDictionary, lineMap);
                }

                else
                {
                    font = GroupManager.DisableClient(fontDictionary, lineMap);
                }

                // A null font is not cached, so the next Tf with the same name tries to build it
                // again.
                if (font != null)
                {
                    fontCacheByName[nameHash] = font;
                    if (objectNumber != 0)
                    {
                        fontCacheByObjectNumber[objectNumber] = font;
                    }
                }
            }
            return font;
        }

        /// <summary>
        /// Positions every glyph of one Tj, TJ, ' or " operand. A state without a font shows
        /// nothing; otherwise ProcessOutline is started afresh, strings are laid out glyph by glyph
        /// and numbers move the position, then propStoreInstance receives the state and currentPath
        /// is re-enabled for later path building.
        /// </summary>
        private void ShowEncodedText(PdfCosObject encodedText)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (state.DisableOutline == null)
                return;

            // A new list per operator; ShowGlyph treats an empty list as the sign that it is
            // placing the first glyph.
            state.ProcessOutline = new List<GlyphDisplayContext>();
            if (encodedText.Type == PdfCosObjectType.Array)
            {
                PdfCosArray text = encodedText as PdfCosArray;

                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i].Type == PdfCosObjectType.String)
                    {
                        ShowTextString(state, (PdfCosString)text[i]);
                    }
                    else if (text[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of text space and move against the text
                        // direction. Example: -250 at font size 12 gives a step of 250 × 12 ×
                        // 0.001 = 3.0 forward, before horizontal scaling. Elements that are
                        // neither strings nor numbers are skipped.
                        AdvanceTextPosition(state, -((PdfCosNumber)text[i]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (encodedText.Type == PdfCosObjectType.String)
            {
                PdfCosString text = encodedText as PdfCosString;
                ShowTextString(state, text);
            }

            propStoreInstance.Invoke(state);
            currentPath.EnablePackage();
        }

        private void ShowTextString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            // Walks the raw bytes; GenerateOptions decodes one character code at pos and reports
            // through bitesCount how many bytes it used.
            byte[] textBinary = text.BinaryValue;
            int pos = 0;
            int count = 0;
            int bitesCount = 0;
            int glyphIndex = -1;
            while (pos < textBinary.Length)
            {
                count = state.DisableOutline.SplitResource.GenerateOptions(textBinary, pos, out bitesCount);
                glyphIndex = state.DisableOutline.SplitResource.ResolveDirectory(count);
                // For a negative glyph index no glyph is drawn and no width advance is made,
                // though the bytes are consumed and word spacing below still applies.
                if (glyphIndex >= 0)
                {
                    ShowGlyph(state, glyphIndex);
                }
                // Word spacing is added only for a one-byte code 32; a two-byte code with the same
                // value, such as 00 20, gets none.
                if (count == 32 && bitesCount == 1) //Double-Byte character codes with 32 = 00100000 bytearray with length 2 not represent Space.
                {
                    // Added after ShowGlyph has already advanced by the glyph width and character
                    // spacing.
                    AdvanceTextPosition(state, state.WordSpacing);
                }

                pos += bitesCount;
            }
        }

        /// <summary>
        /// Moves only AttachXmlFile, leaving Tm and Tlm alone. When the font's UncheckWindow is
        /// true the step is horizontal and scaled by HorizontalScaling; otherwise it is vertical
        /// and unscaled. Example: a step of 3.0 with scaling 0.5 moves 1.5 horizontally.
        /// </summary>
        private void AdvanceTextPosition(PdfRenderingGraphicsState state, double step)
        {
            if (state.DisableOutline.UncheckWindow)
            {
                state.AttachXmlFile.Translate(step * state.HorizontalScaling, 0);
            }
            else
            {
                state.AttachXmlFile.Translate(0, step);
            }
        }

        /// <summary>
        /// Places one glyph: builds the font matrix, shifts the position for vertical fonts,
        /// records the glyph origin in ProcessOutline, optionally attaches a vector outline and
        /// advances AttachXmlFile. Example font matrix: size 12, horizontal scaling 0.5 and rise 2
        /// give (6, 0, 0, 12, 0, 2).
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int code)
        {
            PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

            // Maps the character code to the glyph index stored in the context; the code itself is
            // still used for the metrics calls.
            int glyphIndex = state.DisableOutline.SelectDockingPane(code);

            PdfMatrix pointMatrix = null;
            if (!state.DisableOutline.UncheckWindow)
            {
                // Keeps the unshifted position so the vertical advance below can start from it and
                // undo the origin shift.
                pointMatrix = new PdfMatrix(state.AttachXmlFile);
                state.DisableOutline.SortEmulator(code, glyphMetrics);

                // Entries 3 and 4 are in thousandths of text space. Example: 500 at font size 10
                // gives a shift of 5 units.
                double xOffset = glyphMetrics[3] * 0.001;
                double yOffset = glyphMetrics[4] * 0.001;

                double xOffsetUser = xOffset * state.FontSize;
                double yOffsetUser = yOffset * state.FontSize;

                //Vertical glyphs are positioned by their origin offsets.
                state.AttachXmlFile.Translate(-xOffsetUser, -yOffsetUser);
            }

            // Copy of the position multiplied by the font matrix; its translation is the glyph
            // origin stored in the context.
            PdfMatrix drawingMatrix = new PdfMatrix(state.AttachXmlFile);
            drawingMatrix.Multiply(fontMatrix);

            // For the first glyph of an operator the scale and rotation part of the drawing matrix
            // is kept in AddAspect with its translation zeroed.
            if (state.ProcessOutline.Count == 0)
            {
                state.AddAspect = new PdfMatrix(drawingMatrix);
                state.AddAspect.TX = 0.0;
                state.AddAspect.TY = 0.0;
            }

            GlyphDisplayContext context = new GlyphDisplayContext();
            context.GlyphIndex = glyphIndex;
            context.X = drawingMatrix.TX;
            context.Y = drawingMatrix.TY;

            state.ProcessOutline.Add(context);

            // Fills glyphMetrics again; entry 2 is the width used both for the outline and for the
            // horizontal advance.
            bool cachedGlyph = state.DisableOutline.UncheckSolution(code, glyphMetrics);
            double width = glyphMetrics[2];

            // Vector outlines are built only when ReduceBitmap differs from
            // DialogEventArgs.queryInitialized; otherwise the context keeps just the index and
            // position.
            if (state.DisableOutline.ChangeDrive.OpenTextFile.ReduceBitmap != DialogEventArgs.queryInitialized)
            {
                // Code 32 mapped to glyph 0 is skipped when the encoding string matches the
                // looked-up value.
                bool skipGlyph = code == 32 && glyphIndex == 0 && state.DisableOutline.SplitResource.GenerateResource == TextFileSerializer.OpenDisk(3482);
                if (!skipGlyph)
                {
                    string baseFont = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                    // For a base font equal to this looked-up name the width given to QuoteBuilder
                    // is zero; the advance below still uses glyphMetrics[2].
                    if (baseFont == TextFileSerializer.OpenDisk(3515))
                    {
                        width = 0.0;
                    }

                    // Re-enables currentPath before QuoteBuilder, which receives it alongside the
                    // glyph index, font and width.
                    currentPath.EnablePackage();

                    GlyphDefinition glyph = state.DisableOutline.ChangeDrive.OpenTextFile.QuoteBuilder(glyphIndex, state.DisableOutline, width, currentPath);

                    context.VectorGlyph = glyph;
                }
            }

            if (state.DisableOutline.UncheckWindow) //Advance horizontally by glyph width and character spacing.
            {
                // Horizontal advance: (width × 0.001 × size + character spacing) × horizontal
                // scaling. Example: width 600, size 10, spacing 1 and scaling 1 give 7.
                double xAdvance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

                xAdvance *= state.HorizontalScaling;

                state.AttachXmlFile.Translate(xAdvance, 0.0);
            }
            else //Advance vertically from the original position.
            {
                // Metrics are refilled because UncheckSolution overwrote the buffer; entry 2 now
                // holds the vertical displacement.
                state.DisableOutline.SortEmulator(code, glyphMetrics);
                double yDisplacement = glyphMetrics[2] * 0.001;

                double stepy = yDisplacement * state.FontSize + state.CharacterSpacing;

                // The position is reset to the copy taken before the origin shift, then moved by
                // displacement × 0.001 × size + character spacing. Example: displacement -1000 at
                // size 10 with no spacing moves 10 units down.
                state.AttachXmlFile = pointMatrix;
                state.AttachXmlFile.Translate(0.0, stepy);
            }
        }

        #endregion

        #region Marked content method
        /// <summary>
        /// Decides whether a BDC property dictionary leaves its content visible. With no
        /// optionalContentProperties, or a Type matching neither looked-up string, the answer is
        /// true. One Type is a single group checked by IsGroupVisible; the other is a membership
        /// dictionary whose OCGs entry, an array or one dictionary, lists groups combined by its P
        /// policy.
        /// </summary>
        internal bool CloseTemplate(PdfCosDictionary optionalContentGroupDictionary, PdfLayerRenderTarget renderTarget)
        {
            bool isVisible = true;
            if (optionalContentProperties != null)
            {
                string type = optionalContentGroupDictionary.GetKeyValueAsString(PdfNames.Type, "");
                if (type == TextFileSerializer.OpenDisk(3530))
                {
                    isVisible = IsGroupVisible(optionalContentGroupDictionary, renderTarget);
                }
                else if (type == TextFileSerializer.OpenDisk(3539))
                {
                    PdfCosArray ocgArray = optionalContentGroupDictionary[PdfNames.OCGs] as PdfCosArray;
                    if (ocgArray == null)
                    {
                        PdfCosDictionary ocgDictionary = optionalContentGroupDictionary[PdfNames.OCGs] as PdfCosDictionary;
                        if (ocgDictionary != null)
                        {
                            // A single dictionary is wrapped in a one-element array so both forms
                            // share the loop below.
                            ocgArray = new PdfCosArray();
                            ocgArray.Add(ocgDictionary);
                        }
                    }
                    if (ocgArray != null)
                    {
                        // One visibility flag per listed group, in array order.
                        bool[] ocgState = new bool[ocgArray.Length];
                        for (int i = 0; i < ocgArray.Length; i++)
                        {
                            ocgState[i] = IsGroupVisible(ocgArray[i] as PdfCosDictionary, renderTarget);
                        }

                        // A missing P uses the looked-up default, which is the policy handled by
                        // the OR branch below; a P matching none of the four branches leaves
                        // isVisible true.
                        string visibilityPolicy = optionalContentGroupDictionary.GetKeyValueAsString(PdfNames.P, TextFileSerializer.OpenDisk(3550));
                        // Visible only if every group is visible. Example: flags [true, false]
                        // give false; an empty array gives true.
                        if (visibilityPolicy == TextFileSerializer.OpenDisk(3563))
                        {
                            isVisible = true;
                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible &= ocgState[i];
                            }
                        }
                        else if (visibilityPolicy == TextFileSerializer.OpenDisk(3550))
                        {
                            // Visible if any group is visible: [true, false] gives true; an empty
                            // array gives false.
                            isVisible = false;
                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible |= ocgState[i];
                            }
                        }
                        else if (visibilityPolicy == TextFileSerializer.OpenDisk(3576))
                        {
                            // Negated OR: visible only when no group is visible; [true, false]
                            // gives false.
                            isVisible = false;
                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible |= ocgState[i];
                            }
                            isVisible = !isVisible;
                        }
                        else if (visibilityPolicy == TextFileSerializer.OpenDisk(3591))
                        {
                            // Negated AND: visible unless every group is visible; [true, false]
                            // gives true.
                            isVisible = true;
                            for (int i = 0; i < ocgState.Length; i++)
                            {
                                isVisible &= ocgState[i];
                            }
                            isVisible = !isVisible;
                        }
                    }
                }
            }
            return isVisible;
        }

        /// <summary>
        /// Works out one group's on or off state; the Default target returns visible at once. The
        /// custom ViewState key sets the starting value, on only when it equals the looked-up
        /// string. A Usage dictionary can override it through View and then, for Print or Export
        /// targets, through the matching Print or Export state. A state value matching neither
        /// string leaves the earlier decision in place.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary optionalContentGroupDictionary, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.Default)
                return true;

            string viewState = optionalContentGroupDictionary.GetKeyValueAsString(PdfCustomNames.ViewState, "");
            bool turnedOn = viewState == TextFileSerializer.OpenDisk(3606);
            PdfCosDictionary usageDictionary = optionalContentGroupDictionary[PdfNames.Usage] as PdfCosDictionary;

            if (usageDictionary != null)
            {
                PdfCosDictionary viewStateDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;

                if (viewStateDictionary != null)
                {
                    viewState = viewStateDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == TextFileSerializer.OpenDisk(3606))
                    {
                        turnedOn = true;
                    }
                    else if (viewState == TextFileSerializer.OpenDisk(3613))
                    {
                        turnedOn = false;
                    }
                }

                // Example: custom state on, Usage View off and target Print with PrintState on
                // gives on, because the print entry is checked last. Any other target keeps the
                // view result.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        PdfCosDictionary printStateDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
                        if (printStateDictionary != null)
                        {
                            string printState = printStateDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
                            if (printState == TextFileSerializer.OpenDisk(3606))
                            {
                                turnedOn = true;
                            }
                            else if (printState == TextFileSerializer.OpenDisk(3613))
                            {
                                turnedOn = false;
                            }
                        }
                        break;

                    case PdfLayerRenderTarget.Export:
                        PdfCosDictionary exportStateDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
                        if (exportStateDictionary != null)
                        {
                            string exportState = exportStateDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
                            if (exportState == TextFileSerializer.OpenDisk(3606))
                            {
                                turnedOn = true;
                            }
                            else if (exportState == TextFileSerializer.OpenDisk(3613))
                            {
                                turnedOn = false;
                            }
                        }
                        break;
                }
            }
            return turnedOn;
        }
        #endregion
    }
}
