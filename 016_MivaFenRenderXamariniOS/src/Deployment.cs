/*
 * Interprets a parsed page content stream one operator at a time and turns it into calls on
 * drawing delegates, while keeping the rendering state those calls need. A stack of
 * PdfRenderingGraphicsState objects, inherited as graphicsState, holds colours, line settings,
 * matrices and the current font; states popped by Q are recycled through statePool. A linked
 * GraphicPath collects path items until a painting operator hands it to a delegate and resets it.
 * Marked-content operators maintain a visibility stack fed by optional-content dictionaries, and
 * painting, images, shadings and text are skipped while content is hidden. The delegate fields are
 * invoked without null checks, so each must be assigned before an operator that uses it is parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class Deployment : PdfContentParser
	{

	    /// <summary>
	    /// Page number written into every PdfRenderingError this parser records.
	    /// </summary>
	    private int pageIndex;
	    /// <summary>
	    /// States released by Q are pushed here and handed out again by CreateRenderingState, so a
	    /// balanced q/Q sequence reuses the same objects instead of allocating one per q.
	    /// </summary>
	    private Stack<PdfRenderingGraphicsState> statePool;
	    /// <summary>
	    /// Caller-owned list that receives every recorded rendering error; this class only appends
	    /// to it.
	    /// </summary>
	    private List<PdfRenderingError> renderingErrors;
	    private bool recreatePathOnReset;
	    /// <summary>
	    /// Passed unchanged into soft-mask and shading construction; this class does not interpret
	    /// it.
	    /// </summary>
	    private int renderingOptions;
        /// <summary>
        /// When null, DetachCondition reports every marked-content section as visible, whatever its
        /// properties say.
        /// </summary>
        private PdfCosDictionary optionalContentProperties;
	    /// <summary>
	    /// With PdfLayerRenderTarget.None the BDC, BMC and EMC handlers return without touching
	    /// visibilityStack, so isContentVisible stays true for the whole stream.
	    /// </summary>
	    private PdfLayerRenderTarget layerRenderTarget;
        /// <summary>
        /// Holds one entry per open BDC or BMC section. isContentVisible is kept equal to its top
        /// entry, or true when it is empty, and EMC restores the enclosing section's value from it.
        /// </summary>
        private Stack<bool> visibilityStack;
	    /// <summary>
	    /// Checked before painting, shading, XObject, inline image and text output. Painting
	    /// operators still reset the path when it is false, so later operators start from an empty
	    /// path.
	    /// </summary>
	    private bool isContentVisible;
	    /// <summary>
	    /// Exposed through FreeTextFile. The second constructor seeds it from initialState, so a
	    /// nested parser starts from the depth it inherited.
	    /// </summary>
	    private int clipDepth;
	    /// <summary>
	    /// Incremented by each BT and copied into the state's DisableEmulator, so each text object
	    /// gets a distinct number. The second constructor continues from
	    /// initialState.DisableEmulator instead of zero.
	    /// </summary>
	    private int textObjectCount;
	    /// <summary>
	    /// Cache supplied by the caller and keyed by a font dictionary's original object number.
	    /// Entries written here are seen by any other parser given the same dictionary; fonts with
	    /// object number zero are never stored in it.
	    /// </summary>
	    private Dictionary<long, object> sharedFontCache;
        private Dictionary<string, PdfColorSpace> colorSpaceCache;
        /// <summary>
        /// Per-parser cache keyed by a looked-up prefix plus the font resource name; it is checked
        /// before sharedFontCache.
        /// </summary>
        private Dictionary<string, object> fontCache;
        
        private string parserId;
        /// <summary>
        /// Scratch buffer filled in place by the font's BuildFile and ClearActivity calls.
        /// ShowGlyph reads slots 2, 3 and 4, and because both calls overwrite the buffer, each read
        /// must come right after the fill it depends on.
        /// </summary>
        private double[] glyphMetrics;
        /// <summary>
        /// Path under construction. It starts with a moveto item, and the m and re handlers
        /// overwrite that item's point while it is still the last item instead of appending a
        /// second moveto.
        /// </summary>
        private GraphicPath currentPath;
        /// <summary>
        /// Head item reused by ResetPath when recreatePathOnReset is false.
        /// </summary>
        private GraphicPathItem initialMoveTo;
        /// <summary>
        /// Path marked by W or W*; it is the currentPath object as it was at that moment. The next
        /// visible painting operator, or n, applies it through currentNames before the path is
        /// reset, and Q discards it.
        /// </summary>
        private GraphicPath clipPath;
        /// <summary>
        /// Fill rule recorded alongside clipPath and passed with it to currentNames.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Forwarded to image decoding for both XObject and inline images; exposed through
        /// DisposeEmulator.
        /// </summary>
        protected PdfImageDecoderContext nextValues;
        /// <summary>
        /// Selects whether failures are recorded, skipped or thrown. The error sites below map the
        /// modes slightly differently, so check each switch before relying on a mode.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;
        /// <summary>
        /// Passed to font construction in LoadFont.
        /// </summary>
        internal PdfFontSubstitution syncObjectHandle;
        /// <summary>
        /// Delegate invoked to stroke the current path for S and s.
        /// </summary>
        internal MenuConverter addressCollection;
        /// <summary>
        /// Delegate invoked to fill the current path for f, F and f_, with the fill rule as an
        /// argument.
        /// </summary>
        internal ActivatorList windowToken;
        /// <summary>
        /// Delegate invoked for b, b_, B and B_; the lowercase forms close the path before calling
        /// it.
        /// </summary>
        internal DeploymentInfo lastCategory;
        /// <summary>
        /// Delegate that applies a clip path with its fill rule. It is also called at ET with
        /// state.CheckNode and a true final argument.
        /// </summary>
        internal TextFileScope currentNames;
        /// <summary>
        /// Delegate called after q with the newly pushed state.
        /// </summary>
        internal ActivityOptions currentNode;
        /// <summary>
        /// Delegate called after a successful Q with the state that is now on top.
        /// </summary>
        internal DiskLoader parentAddress;
        /// <summary>
        /// Delegate called by sh with the loaded shading and the current state.
        /// </summary>
        internal DatabaseManager previousKeywords;
        /// <summary>
        /// Delegate called after an ExtGState has updated the line, alpha and soft-mask settings.
        /// </summary>
        internal StoreSerializer fontHandle;
        /// <summary>
        /// Delegate called only when an ExtGState blend mode was parsed without an exception.
        /// </summary>
        internal DialogService lastValues;
        /// <summary>
        /// Delegate that draws a decoded image that is not a mask.
        /// </summary>
        internal ClientManager userDataMap;
        /// <summary>
        /// Delegate that draws a decoded image flagged IsImageMask.
        /// </summary>
        internal ClientManager keywordsList;
        /// <summary>
        /// Delegate that renders a form XObject stream with the current state.
        /// </summary>
        internal ToolboxStream addressPosition;
        /// <summary>
        /// Delegate for tiling patterns; its bool argument is true for stroke (SCN) and false for
        /// fill (scn).
        /// </summary>
        internal ClientList handlerPosition;
        /// <summary>
        /// Delegate called after each Tj, TJ, ' or " with the state whose ProcessImage list holds
        /// the positioned glyphs.
        /// </summary>
        internal NodeConverter uriHeader;


        /// <summary>
        /// Builds a parser with a default rendering state, clip depth and text-object count of
        /// zero, and error mode IgnorePageContentErrors.
        /// </summary>
        internal Deployment(Dictionary<long, object> sharedFonts, int pageIndex,
            List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget,
            PdfCosDictionary optionalContentProperties, bool recreatePathOnReset, int renderingOptions)
		    : base((PdfContentStreamContainer)null, content)
        {
            parserId = Guid.NewGuid().ToString();
            //clear graphics state and push default to do path
            PdfGraphicsState state = graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
            
            // The moveto keeps its default zero coordinates until an m or re replaces them.
            initialMoveTo = new GraphicPathItem();
            initialMoveTo.ItemCommand = 1; //moveto
            initialMoveTo.Points = new double[2];//0,0
            currentPath = new GraphicPath(initialMoveTo);

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            sharedFontCache = sharedFonts;
            glyphMetrics = new double[64];
            clipDepth = 0;
            textObjectCount = 0;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;
            this.visibilityStack = new Stack<bool>();
            this.isContentVisible = true;
            this.recreatePathOnReset = recreatePathOnReset;
            this.statePool = new Stack<PdfRenderingGraphicsState>();
            this.renderingOptions = renderingOptions;
        }

        /// <summary>
        /// Starts a parser from an existing rendering state and carries over its clip depth and
        /// text-object number.
        /// </summary>
        internal Deployment(PdfRenderingGraphicsState initialState, Dictionary<long, object> sharedFonts,
            int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content,
            PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool recreatePathOnReset, int renderingOptions)
		    : base((PdfContentStreamContainer)null, initialState, content)
        {
	        // Created before the CreateRenderingState call below, which reads the pool.
	        this.statePool = new Stack<PdfRenderingGraphicsState>();

            parserId = Guid.NewGuid().ToString();
            //clear graphics state and push default to do path
            PdfGraphicsState state = graphicsState.Pop();
            // The pool is still empty here, so this always builds a new instance; edits made
            // during this parse go to that object rather than to initialState itself.
            PdfRenderingGraphicsState newRenderingState = CreateRenderingState(initialState);
            graphicsState.Push(newRenderingState);

            initialMoveTo = new GraphicPathItem();
            initialMoveTo.ItemCommand = 1; //moveto
            initialMoveTo.Points = new double[2];//0,0
            currentPath = new GraphicPath(initialMoveTo);

            colorSpaceCache = new Dictionary<string, PdfColorSpace>();
            fontCache = new Dictionary<string, object>();
            sharedFontCache = sharedFonts;
            glyphMetrics = new double[64];
            clipDepth = initialState.ClipDepth;
            textObjectCount = initialState.DisableEmulator;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.layerRenderTarget = layerRenderTarget;
            this.optionalContentProperties = optionalContentProperties;
            this.visibilityStack = new Stack<bool>();
            this.isContentVisible = true;
            this.recreatePathOnReset = recreatePathOnReset;
            this.renderingOptions = renderingOptions;
        }

        #region properties

        /// <summary>
        /// Read and write access to clipDepth; apart from this setter, only the constructors change
        /// it.
        /// </summary>
        internal int FreeTextFile
        {
            get { return clipDepth; }
            set { clipDepth = value; }
        }

        /// <summary>
        /// Read and write access to the text-object counter that BT increments.
        /// </summary>
        internal int OpenComponent
        {
            get { return textObjectCount; }
            set { textObjectCount = value; }
        }

        /// <summary>
        /// Image decoding context forwarded to PdfImageDecoder.Decode and HandleInlineImage.
        /// </summary>
        internal PdfImageDecoderContext DisposeEmulator
        {
            get { return nextValues; }
            set { nextValues = value; }
        }

        /// <summary>
        /// Error mode consulted by every error site in the parser.
        /// </summary>
        internal PdfRenderingErrorHandling PrintToolbox
        {
            get { return errorHandling; }
            set { errorHandling = value; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns a state initialised from sourceState, reusing an instance from statePool when
        /// one is available. After q, Q, q, for example, the second q receives the object the Q
        /// released, refreshed through UpdateFromGraphicsState.
        /// </summary>
        private PdfRenderingGraphicsState CreateRenderingState(PdfRenderingGraphicsState sourceState)
        {
            PdfRenderingGraphicsState newRenderingState;
            if (statePool.Count == 0)
            {
                newRenderingState = new PdfRenderingGraphicsState();
            }
            else
            {
                newRenderingState = statePool.Pop();
            }
            newRenderingState.UpdateFromGraphicsState(sourceState);
            return newRenderingState;
        }

        /// <summary>
        /// Returns currentPath to a lone moveto after painting or n. Rewinding changes the same
        /// GraphicPath object that was just passed to a drawing delegate, so a delegate that keeps
        /// it would see it emptied; the recreate option gives each painted path its own object
        /// instead.
        /// </summary>
        private void ResetPath()
        {
            if (recreatePathOnReset)
            {
                //reset path                
                GraphicPathItem moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 1; //moveto
                moveToItem.Points = new double[2];//0,0
                currentPath = new GraphicPath(moveToItem);
            }
            else
            {
                // Rewind: the head and the last item both become initialMoveTo, its Next link is
                // cut so the old items drop off, and the counts are set to match one moveto with
                // two coordinates.
                currentPath.Start = initialMoveTo;
                currentPath.UpdateMenuItem = initialMoveTo;
                initialMoveTo.Next = null;
                currentPath.PointCount = 2;
                currentPath.OperatorCount = 1;
                currentPath.FormatDirectory();
            }
        }

        #endregion

        /// <summary>
        /// Applies one operator: it validates the operands, then runs the single matching branch,
        /// and each branch returns. Number operands are read from index 1 onward, so a
        /// three-component colour comes from doubleOperands[1] to [3]; object operands start at
        /// index 0.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Invalid operands: the two Throw modes throw without recording; the two Continue
            // modes record the error and skip the operator; any other mode, including the default
            // IgnorePageContentErrors, records the error and then throws.
            if (!base.IsValidOperator(op, doubleOperands, objectOperands))
            {
                string errorMessage = string.Format(AssemblyCollection.ShowControl(2065), op, doubleOperands[0], objectOperands.Count);
                if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
                {
                    throw new PdfInvalidPageContentException(errorMessage);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
                    renderingErrors.Add(error);
                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                    {
                        return;
                    }
                    else
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }

            // BDC takes its visibility from a property dictionary only when there are at least two
            // operands, the first is a name equal to the looked-up tag, and the second names a
            // property resource. Otherwise the section counts as visible.
            if (op == PdfContentStreamOperatorType.BDC)
            {
                if (layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool visible = true;
                    if (objectOperands.Count > 1)
                    {
                        PdfCosName tag = objectOperands[0] as PdfCosName;
                        if (tag != null)
                        {
                            if (tag.Value == AssemblyCollection.ShowControl(2275))
                            {
                                PdfCosName propertyName = objectOperands[1] as PdfCosName;
                                if (propertyName != null)
                                {
                                    PdfCosDictionary attributes = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
                                    if (attributes != null)
                                    {
                                        visible = DetachCondition(attributes, layerRenderTarget);

                                    }
                                }

                            }
                        }

                    }

                    // ANDing with the enclosing value keeps hidden content hidden. An inner
                    // section that is visible but sits inside a hidden one stays hidden, because
                    // true && false is false.
                    isContentVisible = visible && isContentVisible;
                    visibilityStack.Push(isContentVisible);
                }
                return;
            }

            // BMC carries no properties, so it repeats the enclosing visibility. This keeps its
            // push balanced with the pop in EMC.
            if (op == PdfContentStreamOperatorType.BMC)
            {
                if (layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    bool visible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                    visibilityStack.Push(visible);
                    
                }
                return;
            }

            // EMC pops one section and restores the enclosing value. An EMC with nothing open is
            // tolerated and leaves visibility true.
            if (op == PdfContentStreamOperatorType.EMC)
            {

                if (layerRenderTarget != PdfLayerRenderTarget.None)
                {
                    if (visibilityStack.Count > 0)
                    {
                        visibilityStack.Pop();
                    }

                    isContentVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;

                }
                return;

            }

            // q and qq push a copy of the top state, so changes made before the matching Q affect
            // only the copy.
            if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
            {
                PdfGraphicsState topState = graphicsState.Peek();
                graphicsState.Push(CreateRenderingState(topState as PdfRenderingGraphicsState));

                currentNode(graphicsState.Peek() as PdfRenderingGraphicsState);

                return;

            }

            // Q drops any pending clip path first, even when the restore itself fails.
            if (op == PdfContentStreamOperatorType.Q)
            {
                clipPath = null;
                // The bottom state is never popped. The removed state goes back to statePool, and
                // the state beneath it is reported to parentAddress.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState topState = graphicsState.Peek();
                    PdfGraphicsState poppedState = graphicsState.Pop();
                    statePool.Push(topState as PdfRenderingGraphicsState);
                    topState = graphicsState.Peek();
                    parentAddress(topState as PdfRenderingGraphicsState);

                }
                else
                {
                    // Too many Q operators use the same mode mapping as invalid operands: Throw
                    // modes throw, Continue modes record and skip, and the rest record and then
                    // throw.
                    if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
                    {
                        throw new PdfInvalidPageContentException(AssemblyCollection.ShowControl(2282));
                    }
                    else
                    {
                        PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, AssemblyCollection.ShowControl(2282));
                        renderingErrors.Add(error);
                        if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                        {
                            return;
                        }
                        else
                        {
                            throw new PdfInvalidPageContentException(error.Message);
                        }
                    }
                }

                return;
            }

            // gs edits the current top state in place from the named ExtGState resource.
            if (op == PdfContentStreamOperatorType.gs)
            {
                PdfCosName gsName = objectOperands[0] as PdfCosName;
                ApplyExtGState(gsName, graphicsState.Peek());

                return;
            }

            // The uppercase colour-space and colour operators go through UpdateIcon and the
            // lowercase ones through ExitDirectory. The colour operators then read the stroke or
            // fill colour space from the top state.
            if (op == PdfContentStreamOperatorType.CS)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;
                UpdateIcon(csName);

                return;
            }

            if (op == PdfContentStreamOperatorType.cs)
            {
                PdfCosName csName = objectOperands[0] as PdfCosName;
                ExitDirectory(csName);

                return;
            }

            // SC copies exactly as many operands as the stroke colour space has components. With
            // three components and operands 1 to 3 being 0.2, 0.4 and 0.6, the colour becomes
            // {0.2, 0.4, 0.6}, and any extra operands are ignored.
            if (op == PdfContentStreamOperatorType.SC)
            {
                PdfGraphicsState state = graphicsState.Peek();
                double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                state.StrokeColor = strokeColor;
                return;
            }

            // SCN with a pattern colour space records the pattern name as StrokeColorSpaceID. A
            // tiling pattern (type 1) goes to handlerPosition, and a shading pattern (type 2)
            // becomes a GraphicPattern whose shading comes from LoadShading. Other pattern types
            // and a missing pattern resource set only the ID, and a null stroke colour space
            // leaves the state untouched.
            if (op == PdfContentStreamOperatorType.SCN)
            {
                //allow pattern colors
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

                            if (patternType == 1) //tilling pattern
                            {
                                // PaintType defaults to 1 when absent. Only PaintType 2 takes a
                                // colour from the operands, and then exactly four values are
                                // copied whatever the underlying space is.
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] strokeColor = new double[4];
                                    Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                                    state.StrokeColor = strokeColor;
                                }
                                handlerPosition(pattern, state as PdfRenderingGraphicsState, true);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).StrokePattern.Shading = LoadShading(state, pattern);
                            }
                        }

                    }
                    else
                    {
                        double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                        state.StrokeColor = strokeColor;
                    }
                }
                return;
            }

            // Fill counterpart of SC, sized by the fill colour space.
            if (op == PdfContentStreamOperatorType.sc)
            {
                PdfGraphicsState state = graphicsState.Peek();
                double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                state.FillColor = fillColor;
                return;
            }

            // Fill counterpart of SCN: the same pattern handling, written to FillColorSpaceID and
            // FillPattern, with false passed to handlerPosition.
            if (op == PdfContentStreamOperatorType.scn)
            {
                //allow pattern colors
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

                            if (patternType == 1) //tilling pattern
                            {
                                if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                {
                                    double[] fillColor = new double[4];
                                    Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                                    state.FillColor = fillColor;
                                }
                                handlerPosition(pattern, state as PdfRenderingGraphicsState, false);
                            }
                            else if (patternType == 2)
                            {
                                (state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                (state as PdfRenderingGraphicsState).FillPattern.Shading = LoadShading(state, pattern);
                            }
                        }

                    }
                    else
                    {
                        double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                        state.FillColor = fillColor;
                    }

                }

                return;
            }

            // RG, K and G, and the fill forms rg, k and g below, select the device colour space
            // first and only then read ColorComponentCount from the state. The copy length is
            // therefore taken after that call has run.
            if (op == PdfContentStreamOperatorType.RG)
            {
                UpdateIcon(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();
                double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                state.StrokeColor = strokeColor;

                return;
            }

            if (op == PdfContentStreamOperatorType.rg)
            {
                ExitDirectory(PdfNames.DeviceRGB);

                PdfGraphicsState state = graphicsState.Peek();
                double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                state.FillColor = fillColor;

                return;
            }

            if (op == PdfContentStreamOperatorType.K)
            {
                UpdateIcon(PdfNames.DeviceCMYK);

                PdfGraphicsState state = graphicsState.Peek();
                double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                state.StrokeColor = strokeColor;

                return;
            }

            if (op == PdfContentStreamOperatorType.k)
            {
                ExitDirectory(PdfNames.DeviceCMYK);

                PdfGraphicsState state = graphicsState.Peek();
                double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                state.FillColor = fillColor;

                return;
            }

            if (op == PdfContentStreamOperatorType.G)
            {
                UpdateIcon(PdfNames.DeviceGray);

                PdfGraphicsState state = graphicsState.Peek();
                double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                state.StrokeColor = strokeColor;

                return;
            }

            if (op == PdfContentStreamOperatorType.g)
            {
                ExitDirectory(PdfNames.DeviceGray);

                PdfGraphicsState state = graphicsState.Peek();
                double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
                Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
                state.FillColor = fillColor;

                return;
            }

            // cm builds a matrix from operands 1 to 6 and multiplies it into the top state's CTM
            // in place, passing false as Multiply's flag.
            if (op == PdfContentStreamOperatorType.cm)
            {
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(matrix, false);

                return;
            }

            // Consecutive movetos collapse: when the last item is already a moveto, its point is
            // replaced. "10 10 m 20 20 m" therefore leaves a single moveto at (20, 20).
            if (op == PdfContentStreamOperatorType.m)
            {
                if (currentPath.UpdateMenuItem.ItemCommand == 1)
                {
                    currentPath.UpdateMenuItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                }
                else
                {
                    GraphicPathItem pathItem = new GraphicPathItem();
                    pathItem.ItemCommand = 1; //moveto
                    pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };
                    currentPath.OrderContext(pathItem);
                }

                return;
            }

            // l adds one lineto item through OrderContext.
            if (op == PdfContentStreamOperatorType.l)
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 2; //lineto
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2] };

                currentPath.OrderContext(pathItem);

                return;
            }

            // re expands into a moveto (reusing a trailing moveto), three linetos, a close and a
            // final moveto back to the corner. "0 0 100 50 re" gives (0,0), (100,0), (100,50),
            // (0,50), close, moveto (0,0); the final moveto means a following m or re overwrites
            // it instead of adding another.
            if (op == PdfContentStreamOperatorType.re)
            {
                double x = doubleOperands[1];
                double y = doubleOperands[2];
                double width = doubleOperands[3];
                double height = doubleOperands[4];

                GraphicPathItem moveToItem = null;
                if (currentPath.UpdateMenuItem.ItemCommand == 1)
                {
                    currentPath.UpdateMenuItem.Points = new double[] { x, y };

                }
                else
                {
                    moveToItem = new GraphicPathItem();
                    moveToItem.ItemCommand = 1; //moveto
                    moveToItem.Points = new double[] { x, y };
                    currentPath.OrderContext(moveToItem);
                }

                moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 2; //lineto
                moveToItem.Points = new double[] { x + width, y };

                currentPath.OrderContext(moveToItem);

                moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 2; //lineto
                moveToItem.Points = new double[] { x + width, y + height };

                currentPath.OrderContext(moveToItem);

                moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 2; //lineto
                moveToItem.Points = new double[] { x, y + height };

                currentPath.OrderContext(moveToItem);

                moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 6; //close
                moveToItem.Points = new double[0];

                currentPath.OrderContext(moveToItem);

                moveToItem = new GraphicPathItem();
                moveToItem.ItemCommand = 1; //moveto
                moveToItem.Points = new double[] { x, y };

                currentPath.OrderContext(moveToItem);

                return;
            }

            // c stores both control points and the end point, six values in all.
            if (op == PdfContentStreamOperatorType.c)
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 3; //curveto
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] };

                currentPath.OrderContext(pathItem);

                return;
            }

            // v and y store only four values; their item commands tell the consumer which control
            // point is taken from a neighbouring point.
            if (op == PdfContentStreamOperatorType.v)
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 4; //curvetoFirstPointDuplicated
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

                currentPath.OrderContext(pathItem);

                return;
            }

            if (op == PdfContentStreamOperatorType.y)
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 5; //curvetoFinalPointDuplicated
                pathItem.Points = new double[] { doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] };

                currentPath.OrderContext(pathItem);

                return;
            }

            // h adds a close item with no coordinates.
            if (op == PdfContentStreamOperatorType.h)
            {
                GraphicPathItem pathItem = new GraphicPathItem();
                pathItem.ItemCommand = 6; //closepath
                pathItem.Points = new double[0];

                currentPath.OrderContext(pathItem);

                return;
            }

            // n paints nothing but still applies a pending clip before clearing the path.
            if (op == PdfContentStreamOperatorType.n)
            {
                if (clipPath != null)
                {
                    currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                    clipPath = null;
                }
                ResetPath();

                return;
            }

            if (op == PdfContentStreamOperatorType.w)
            {
                graphicsState.Peek().LineWidth = doubleOperands[1];

                return;
            }

            if (op == PdfContentStreamOperatorType.j)
            {
                graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];

                return;
            }

            if (op == PdfContentStreamOperatorType.J)
            {
                graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];

                return;
            }

            if (op == PdfContentStreamOperatorType.d)
            {
                PdfGraphicsState state = graphicsState.Peek();
                state.DashPhase = doubleOperands[1];
                state.DashPattern = ActivatorService.ShowControl(objectOperands[0] as PdfCosArray);
                return;
            }

            // Painting operators draw only while content is visible, and every case resets the
            // path afterwards. A pending clip is applied and cleared only on the visible branch,
            // so after hidden painting it stays pending for the next painting operator or n.
            if (op == PdfContentStreamOperatorType.S)
            {
                if (isContentVisible)
                {
                    addressCollection((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();

                return;
            }

            // s closes the path before stroking. When content is hidden the close is skipped and
            // the path is reset anyway.
            if (op == PdfContentStreamOperatorType.s)
            {
                if (isContentVisible)
                {
                    GraphicPathItem closeItem = new GraphicPathItem();
                    closeItem.ItemCommand = 6; //close
                    closeItem.Points = new double[0];
                    currentPath.OrderContext(closeItem);

                    addressCollection((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();
                return;
            }

            // f and F fill with the winding rule; f_ below uses even-odd.
            if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
            {
                if (isContentVisible)
                {
                    windowToken((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }
                }
                ResetPath();
                return;
            }

            if (op == PdfContentStreamOperatorType.f_)
            {
                if (isContentVisible)
                {
                    windowToken((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();

                return;
            }

            // b and b_ close the path and then fill and stroke; they differ only in fill rule.
            if (op == PdfContentStreamOperatorType.b)
            {
                if (isContentVisible)
                {
                    GraphicPathItem closeItem = new GraphicPathItem();
                    closeItem.ItemCommand = 6; //close
                    closeItem.Points = new double[0];
                    currentPath.OrderContext(closeItem);

                    lastCategory((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();
                return;
            }

            if (op == PdfContentStreamOperatorType.b_)
            {
                if (isContentVisible)
                {
                    GraphicPathItem closeItem = new GraphicPathItem();
                    closeItem.ItemCommand = 6; //close
                    closeItem.Points = new double[0];
                    currentPath.OrderContext(closeItem);

                    lastCategory((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();

                return;
            }

            // B and B_ fill and stroke without closing the path first.
            if (op == PdfContentStreamOperatorType.B)
            {
                if (isContentVisible)
                {
                    lastCategory((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();

                return;
            }

            if (op == PdfContentStreamOperatorType.B_)
            {
                if (isContentVisible)
                {
                    lastCategory((currentPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
                    if (clipPath != null)
                    {
                        currentNames((clipPath as GraphicPath), (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
                        clipPath = null;
                    }

                }
                ResetPath();

                return;
            }

            // W marks the current path as the clip unless it is still only the initial moveto (two
            // points, starting with a moveto), so "W n" with no segments sets no clip. The clip is
            // applied only after the path has been painted.
            if (op == PdfContentStreamOperatorType.W)
            {
                if (currentPath.PointCount != 2 || currentPath.Start.ItemCommand != 1)
                {
                    clipPath = currentPath;
                    clipFillMode = PdfFillMode.Winding;
                }

                return;
            }

            // Same as W, with the even-odd rule.
            if (op == PdfContentStreamOperatorType.W_)
            {
                if (currentPath.PointCount != 2 || currentPath.Start.ItemCommand != 1)
                {
                    clipPath = currentPath;
                    clipFillMode = PdfFillMode.EvenOdd;
                }

                return;
            }

            // sh paints the named shading resource directly, with no path.
            if (op == PdfContentStreamOperatorType.sh)
            {
                if (isContentVisible)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    GraphicShading shading = LoadShading(graphicsState.Peek(), shadingName);
                    previousKeywords(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
                }
                return;
            }

            // Do resolves the named XObject resource. Hidden content returns before the lookup.
            if (op == PdfContentStreamOperatorType.Do)
            {

                if (!isContentVisible)
                    return;

                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
                if (xObject != null)
                {
                    // For a resource that is not a stream, the five listed modes record
                    // InvalidObjectType and IgnoreAllErrors then throws;
                    // ThrowExceptionForAnyErrors throws without recording. The operator is skipped
                    // in either case.
                    PdfCosStream xObjectStream = xObject as PdfCosStream;
                    if (xObjectStream == null)
                    {
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, AssemblyCollection.ShowControl(2412) + xObjectName.Value + AssemblyCollection.ShowControl(2429));
                                    renderingErrors.Add(err);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(err.Message);
                                    }
                                }
                                break;
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssemblyCollection.ShowControl(2412) + xObjectName.Value + AssemblyCollection.ShowControl(2429));
                        }

                        return;
                    }

                    PdfCosName subType;
                    // A stream with no data is recorded as MissingImageData under the same mode
                    // mapping, but processing continues to the subtype check.
                    if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
                    {
                        switch (errorHandling)
                        {
                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                {
                                    PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, AssemblyCollection.ShowControl(2476) + xObjectName.Value);
                                    renderingErrors.Add(err);
                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(err.Message);
                                    }
                                }
                                break;

                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AssemblyCollection.ShowControl(2476) + xObjectName.Value);
                        }
                    }

                    // A stream with no Subtype name is skipped without any error.
                    subType = (xObjectStream[PdfNames.Subtype] as PdfCosName);
                    if (subType == null)
                    {
                        return;
                    }

                    // Image XObject: it is decoded, then drawn through keywordsList when it is a
                    // mask and through userDataMap otherwise. A null image or image stream is
                    // recorded as MissingImageData.
                    if (subType.Value == AssemblyCollection.ShowControl(2527))
                    {
                        //Image
                        PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, nextValues);
                        if (image != null && image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                keywordsList(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }
                            else
                            {
                                userDataMap(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                            }
                        }
                        else
                        {
                            switch (errorHandling)
                            {
                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    {
                                        PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, AssemblyCollection.ShowControl(2540) + xObjectName.Value + AssemblyCollection.ShowControl(2575));
                                        renderingErrors.Add(err);
                                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                        {
                                            throw new PdfInvalidDataException(err.Message);
                                        }
                                    }
                                    break;
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(AssemblyCollection.ShowControl(2540) + xObjectName.Value + AssemblyCollection.ShowControl(2575));
                            }
                        }

                        return;
                    }

                    // Form XObject: the stream's Parent entry points at this container only while
                    // addressPosition runs and is removed afterwards. Other subtypes fall through
                    // and are ignored.
                    if (subType.Value == AssemblyCollection.ShowControl(2618))
                    {
                        //Form
                        xObjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                        addressPosition(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        xObjectStream[PdfNames.Parent] = null;
                        return;
                    }

                }
                else
                {
                    // An unknown XObject name is recorded as MissingObject under the same mode
                    // mapping.
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, AssemblyCollection.ShowControl(2412) + xObjectName.Value + AssemblyCollection.ShowControl(2629));
                                renderingErrors.Add(err);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(err.Message);
                                }
                            }
                            break;
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(AssemblyCollection.ShowControl(2412) + xObjectName.Value + AssemblyCollection.ShowControl(2629));
                    }
                }

                return;
            }

            if (op == PdfContentStreamOperatorType.BI)
            {
                // The inline image is read before the visibility check, so its data is parsed even
                // when it will not be drawn.
                PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, nextValues);
                if (!isContentVisible)
                {
                    return;
                }
                if (image != null && image.ImageStream != null)
                {
                    if (image.IsImageMask)
                    {
                        keywordsList(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
                    }
                    else
                    {
                        userDataMap(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
                    }
                }
                else
                {
                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            {
                                PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, AssemblyCollection.ShowControl(2668));
                                renderingErrors.Add(err);
                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(err.Message);
                                }
                            }
                            break;
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(AssemblyCollection.ShowControl(2668));
                    }
                }

                return;
            }

            // BT numbers the text object and starts fresh matrices. Tm and Tlm receive the same
            // instance, while DisableMenu gets its own, so the glyph advances applied to
            // DisableMenu never move Tlm.
            if (op == PdfContentStreamOperatorType.BT)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                textObjectCount++;
                state.DisableEmulator = textObjectCount;
                state.Tm = new PdfMatrix();
                state.Tlm = state.Tm;
                state.DisableMenu = new PdfMatrix();

                return;
            }

            // ET applies any clip collected in state.CheckNode through currentNames with a true
            // final argument, then clears it.
            if (op == PdfContentStreamOperatorType.ET)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                if (state.CheckNode != null)
                {
                    currentNames(state.CheckNode, state, PdfFillMode.Winding, true);
                    state.CheckNode = null;
                }

                return;
            }

            // The Tm operator turns operands 1 to 6 into the new matrix for both Tm and Tlm, and
            // DisableMenu starts from a copy of it.
            if (op == PdfContentStreamOperatorType.Tm)
            {
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tm = matrix;
                state.Tlm = matrix;
                state.DisableMenu = new PdfMatrix(matrix);
                return;
            }

            // Tr casts the operand to int before converting it to the enum, so 2.0 selects value
            // 2.
            if (op == PdfContentStreamOperatorType.Tr)
            {
                graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
                return;
            }

            // Tz is given in percent and stored as a fraction: 150 becomes 1.5.
            if (op == PdfContentStreamOperatorType.Tz)
            {
                graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
                return;
            }

            if (op == PdfContentStreamOperatorType.Ts)
            {
                graphicsState.Peek().TextRise = doubleOperands[1];
                return;
            }

            if (op == PdfContentStreamOperatorType.Tc)
            {
                graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                return;
            }

            if (op == PdfContentStreamOperatorType.Tw)
            {
                graphicsState.Peek().WordSpacing = doubleOperands[1];
                return;
            }

            if (op == PdfContentStreamOperatorType.TL)
            {
                graphicsState.Peek().TextLeading = doubleOperands[1];
                return;
            }

            // Td moves Tlm in place by the operands; Tm and DisableMenu then each get a copy of
            // the result.
            if (op == PdfContentStreamOperatorType.Td)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.DisableMenu = new PdfMatrix(state.Tlm);

                return;
            }

            // TD first sets the leading to the negated y offset. "0 -14 TD" stores 14, which a
            // later T* uses to move down by 14.
            if (op == PdfContentStreamOperatorType.TD)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.TextLeading = -doubleOperands[2];
                state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
                state.Tm = new PdfMatrix(state.Tlm);
                state.DisableMenu = new PdfMatrix(state.Tlm);
                return;
            }

            // T* translates Tlm by (0, -TextLeading); with a leading of 14 that is a move of -14
            // in y.
            if (op == PdfContentStreamOperatorType.T_asterix)
            {
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.Tlm.Translate(0, -state.TextLeading);
                state.Tm = new PdfMatrix(state.Tlm);
                state.DisableMenu = new PdfMatrix(state.Tlm);

                return;
            }

            // Tf resolves the font through the caches and stores the size as given.
            if (op == PdfContentStreamOperatorType.Tf)
            {
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                double fontSize = doubleOperands[1];
                PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                state.ResolveBuilder = LoadFont(state, fontName);
                state.FontSize = fontSize;

                return;
            }

            // Tj and TJ share one path; ShowText tells them apart by the operand's type.
            if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
            {
                if (isContentVisible)
                {
                    ShowText(objectOperands[0]);
                }

                return;
            }

            // ' advances a line and shows the string only while content is visible, so hidden
            // content neither draws nor moves the line.
            if (op == PdfContentStreamOperatorType.Apos)
            {
                if (isContentVisible)
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.DisableMenu = new PdfMatrix(state.Tlm);
                    ShowText(objectOperands[0]);
                }

                return;
            }

            // " sets word spacing from operand 1 and character spacing from operand 2 before the
            // line advance. Like ', it does nothing while content is hidden.
            if (op == PdfContentStreamOperatorType.Quote)
            {
                if (isContentVisible)
                {
                    PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
                    state.WordSpacing = doubleOperands[1];
                    state.CharacterSpacing = doubleOperands[2];
                    state.Tlm.Translate(0, -state.TextLeading);
                    state.Tm = new PdfMatrix(state.Tlm);
                    state.DisableMenu = new PdfMatrix(state.Tlm);
                    ShowText(objectOperands[0]);
                }

                return;
            }

            // Only operators outside the enum reach this check; defined operators with no branch
            // above are ignored. The four Ignore modes record InvalidPageContentToken,
            // IgnoreAllErrors and IgnorePageContentErrors then throw, and the two Throw modes
            // throw without recording.
            if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
            {
                string errorMessage = AssemblyCollection.ShowControl(2753);
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
                        renderingErrors.Add(err);
                        if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                        {
                            throw new PdfInvalidPageContentException(errorMessage);
                        }

                        break;
                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(errorMessage);
                }
                return;
            }
        }

        /// <summary>
        /// No end-of-stream work is done. Unbalanced q or marked-content sections are left as they
        /// are.
        /// </summary>
        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Copies an ExtGState dictionary onto state. Each key is read with the current value as
        /// its default, so a dictionary holding only LW 2 sets the line width to 2 and keeps
        /// everything else. A missing resource changes nothing and skips both delegate calls.
        /// </summary>
        private void ApplyExtGState(PdfCosName gsName, PdfGraphicsState state)
        {
            PdfCosDictionary dictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(gsName);
            if (dictionary != null)
            {
                state.LineWidth = dictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
                state.LineCap = (PdfLineCap)(int)dictionary.GetKeyValueAsNumber(PdfNames.LC, (double)((int)(state.LineCap)));
                state.LineJoin = (PdfLineJoin)(int)dictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)((int)(state.LineJoin)));
                state.MiterLimit = dictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
                state.FillAlpha = dictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
                state.StrokeAlpha = dictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

                // A soft-mask dictionary installs a new mask. A soft-mask name clears the mask
                // only when it equals the looked-up value; any other name leaves the current mask.
                PdfCosDictionary smask = dictionary[PdfNames.SMask] as PdfCosDictionary;
                if (smask != null)
                {
                    (state as PdfRenderingGraphicsState).JoinTreeNode = GraphicSoftMask.ConnectAspect(smask, renderingOptions);
                }
                else
                {
                    PdfCosName smaskName = dictionary[PdfNames.SMask] as PdfCosName;
                    if (smaskName != null)
                    {
                        if (smaskName.Value == AssemblyCollection.ShowControl(2826))
                        {
                            (state as PdfRenderingGraphicsState).JoinTreeNode = null;
                        }
                    }
                }

                // fontHandle sees the state after the line, alpha and mask updates but before the
                // blend mode is set.
                fontHandle((state as PdfRenderingGraphicsState));

                try
                {
                    // The blend mode name falls back to a looked-up default when BM is absent, so
                    // a gs without BM still overwrites BlendMode with that default. One specific
                    // name is mapped to the default, the first character is dropped and the rest
                    // is parsed case-insensitively. Any failure is swallowed, which leaves
                    // BlendMode unchanged and skips lastValues.
                    String bm = dictionary.GetKeyValueAsString(PdfNames.BM, AssemblyCollection.ShowControl(2837));
                    if (bm == AssemblyCollection.ShowControl(2852))
                    {
                        bm = AssemblyCollection.ShowControl(2837);
                    }
                    state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
                    lastValues((state as PdfRenderingGraphicsState));
                }
                catch
                {
                }

            }

        }

        /// <summary>
        /// Resolves a shading by resource name; a missing resource yields null.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState state, PdfCosName shadingName)
        {
            PdfCosDictionary shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return LoadShading(state, shading);
        }

        /// <summary>
        /// Builds a shading from either a shading dictionary or a pattern dictionary, told apart by
        /// a PatternType key. For a pattern, its Matrix and inner Shading entry are used, and that
        /// Matrix becomes both shading.Matrix and shading.CTM, replacing the current CTM. Otherwise
        /// Matrix is identity and CTM is a copy of state.CTM.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
        {
            GraphicShading shading = null;
            PdfMatrix shadingMatrix = null;
            if (shadingDictionary != null)
            {
                if (shadingDictionary[PdfNames.PatternType] != null)
                {
                    PdfCosArray matrix = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
                    if (matrix != null)
                    {
                        // Array entries 0 to 5 become the matrix components in order.
                        double[] values = ActivatorService.ShowControl(matrix);
                        shadingMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                    }
                    shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
                }

                if (shadingDictionary != null)
                {
                    shading = GraphicShading.JoinReference(shadingDictionary, renderingOptions);
                }

            }

            if (shading != null)
            {
                if (shadingMatrix != null)
                {
                    shading.Matrix = shadingMatrix;
                    shading.CTM = shadingMatrix;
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
        /// Resolves the font for a resource name and records its dictionary on state. The lookup
        /// order is the per-parser cache, then the shared cache by object number, then
        /// construction, and only a non-null result is cached.
        /// </summary>
        private OutlineTable LoadFont(PdfGraphicsState state, PdfCosName fontName)
        {
            OutlineTable fontManager = null;

            string fontResourceKey = AssemblyCollection.ShowControl(2959) + fontName.Value;
            long objectNumber = 0;
            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
            // A missing font resource is reported under the error mode. It is then replaced by a
            // minimal Type1 dictionary with WinAnsiEncoding and a looked-up base font, so text
            // still has a font.
            if (fontDictionary == null)
            {
                string message = AssemblyCollection.ShowControl(2964) + fontName.Value + AssemblyCollection.ShowControl(2975);
                switch (errorHandling)
                {
                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        throw new PdfInvalidPageContentException(message);

                    case PdfRenderingErrorHandling.ThrowException:
                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
                    case PdfRenderingErrorHandling.IgnoreAllErrors:
                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        {
                            PdfRenderingError err = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, message);
                            renderingErrors.Add(err);
                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(message);
                            }
                        }
                        break;
                }

                // The substitute keeps object number zero, so it is cached only in this parser,
                // under this resource name.
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(AssemblyCollection.ShowControl(3008));
            }
            else
            {
                PdfCosDictionaryContainer fontDic = fontDictionary as PdfCosDictionaryContainer;
                if (fontDic != null)
                {
                    // Object number zero turns off the shared cache for this font.
                    objectNumber = fontDic.OriginalObjectNumber;
                }
            }

            state.FontDictionary = fontDictionary;

            // A hit here returns the cached font, but state.FontDictionary has already been
            // updated from this lookup.
            if (fontCache.ContainsKey(fontResourceKey))
            {
                fontManager = (OutlineTable)fontCache[fontResourceKey];
            }
            else
            {
                // Two resource names that refer to the same object number share one font object
                // through this cache.
                if (objectNumber != 0 && sharedFontCache.ContainsKey(objectNumber))
                {
                    fontManager = (OutlineTable)sharedFontCache[objectNumber];
                }
                else
                {
                    PdfCosName subType = (fontDictionary[PdfNames.Subtype] as PdfCosName);
                    PdfCosObject kids = fontDictionary[PdfNames.DescendantFonts];
                    PdfCosObject charPorcesDic = fontDictionary[PdfNames.CharProcs];

                    // Subtype picks the builder: one looked-up name uses ShowControl, one uses
                    // ConnectAspect, and the remaining names use DisconnectGroup, as an unknown
                    // subtype does. Without a Subtype, CharProcs is checked first and then
                    // DescendantFonts.
                    if (subType != null)
                    {
                        if (subType.Value == AssemblyCollection.ShowControl(3029))
                        {
                            fontManager = StreamCollection.ShowControl(fontDictionary, syncObjectHandle);
                        }
                        else if (subType.Value == AssemblyCollection.ShowControl(3042))
                        {
                            fontManager = StreamCollection.DisconnectGroup(fontDictionary, syncObjectHandle);
                        }
                        else if (subType.Value == AssemblyCollection.ShowControl(3055))
                        {
                            fontManager = StreamCollection.DisconnectGroup(fontDictionary, syncObjectHandle);
                        }
                        else if (subType.Value == AssemblyCollection.ShowControl(3072))
                        {
                            fontManager = StreamCollection.DisconnectGroup(fontDictionary, syncObjectHandle);
                        }
                        else if (subType.Value == AssemblyCollection.ShowControl(3091))
                        {
                            fontManager = StreamCollection.ConnectAspect(fontDictionary);
                        }
                        else
                        {
                            fontManager = StreamCollection.DisconnectGroup(fontDictionary, syncObjectHandle);
                        }
                    }
                    else if (charPorcesDic != null)
                    {
                        fontManager = StreamCollection.ConnectAspect(fontDictionary);
                    }
                    else if (kids != null)
                    {
                        fontManager = StreamCollection.ShowControl(fontDictionary, syncObjectHandle);
                    }
                    else
                    {
                        fontManager = StreamCollection.DisconnectGroup(fontDictionary, syncObjectHandle);
                    }

                    if (fontManager != null)
                    {
                        fontCache[fontResourceKey] = fontManager;

                        if (objectNumber != 0)
                        {
                            sharedFontCache[objectNumber] = fontManager;
                        }
                    }
                }
            }

            return fontManager;
        }

        /// <summary>
        /// Shows a Tj or TJ operand. A fresh ProcessImage list collects the glyphs of this call,
        /// and uriHeader receives it even when nothing was added. Without a resolved font nothing
        /// happens, and uriHeader is not called.
        /// </summary>
        private void ShowText(PdfCosObject textOperand)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

            if (state.ResolveBuilder == null)
                return;

            state.ProcessImage = new List<GlyphDisplayContext>();

            if (textOperand.Type == PdfCosObjectType.Array)
            {
                PdfCosArray array = textOperand as PdfCosArray;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i].Type == PdfCosObjectType.String)
                    {
                        ShowString(state, (PdfCosString)array[i]);
                    }
                    else if (array[i].Type == PdfCosObjectType.Number)
                    {
                        // TJ numbers are thousandths of the font size and move against their sign:
                        // -250 at size 12 gives +3. For horizontal fonts this is scaled further by
                        // horizontal scaling. Elements other than strings and numbers are ignored.
                        MoveTextPosition(state, -((PdfCosNumber)array[i]).Value * state.FontSize * 0.001);
                    }
                }
            }
            else if (textOperand.Type == PdfCosObjectType.String)
            {
                PdfCosString stringValue = textOperand as PdfCosString;
                ShowString(state, stringValue);
            }
            uriHeader(state);
        }

        /// <summary>
        /// Walks the string's bytes as variable-length codes. SearchStream returns each code and
        /// its length, DeployTreeNode maps the code to a glyph id, and a negative id draws nothing.
        /// </summary>
        private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;
            int i = 0;
            int byteCode = 0;
            int codeLength = 0;
            int glyphID = -1;
            while (i < bytes.Length)
            {
                byteCode = state.ResolveBuilder.CloseFunction.SearchStream(bytes, i, out codeLength);
                glyphID = state.ResolveBuilder.CloseFunction.DeployTreeNode(byteCode);
                if (glyphID >= 0)
                {
                    ShowGlyph(state, glyphID);
                }

                // Word spacing applies only to a single-byte code 32, even when that code maps to
                // no glyph; a two-byte code 32 gets none.
                if (byteCode == 32 && codeLength == 1)
                {
                    MoveTextPosition(state, state.WordSpacing);
                }

                i += codeLength;
            }
        }

        /// <summary>
        /// Shifts the glyph position. When ResolveBuilder.ToggleBitmap is true the shift is
        /// horizontal and scaled by horizontal scaling; otherwise it is vertical and unscaled.
        /// </summary>
        private void MoveTextPosition(PdfRenderingGraphicsState state, double offset)
        {
            if (state.ResolveBuilder.ToggleBitmap)
            {
                state.DisableMenu.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.DisableMenu.Translate(0, offset);
            }
        }

        /// <summary>
        /// Positions one glyph and advances DisableMenu. The drawing matrix is DisableMenu
        /// multiplied by [size × scaling, 0, 0, size, 0, rise], and its translation gives the
        /// glyph's X and Y.
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState state, int glyphID)
        {
            PdfMatrix textStateMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int vectorID = state.ResolveBuilder.ViewServer(glyphID);
            PdfMatrix prevMatrixTm = null;

            // When ToggleBitmap is false, the position is saved and then shifted back by the
            // origin metrics scaled to the font size: a slot 3 value of 500 at size 10 moves x by
            // -5.
            if (!state.ResolveBuilder.ToggleBitmap)
            {
                prevMatrixTm = new PdfMatrix(state.DisableMenu);


                state.ResolveBuilder.BuildFile(glyphID, glyphMetrics);
                double originX = glyphMetrics[3] * 0.001;
                double originY = glyphMetrics[4] * 0.001;
                double u = originX * state.FontSize;
                double vv = originY * state.FontSize;
                state.DisableMenu.Translate(-u, -vv);
            }


            PdfMatrix drawingMatrix = new PdfMatrix(state.DisableMenu);
            drawingMatrix.Multiply(textStateMatrix);

            // The first glyph of a ProcessImage list records the drawing matrix, minus its
            // translation, in ClearAssembly.
            if (state.ProcessImage.Count == 0)
            {
                state.ClearAssembly = new PdfMatrix(drawingMatrix);
                state.ClearAssembly.TX = 0;
                state.ClearAssembly.TY = 0;
            }

            GlyphDisplayContext glyphContainer = new GlyphDisplayContext();
            glyphContainer.GlyphIndex = vectorID;
            glyphContainer.X = drawingMatrix.TX;
            glyphContainer.Y = drawingMatrix.TY;
            state.ProcessImage.Add(glyphContainer);

            // ClearActivity overwrites glyphMetrics. Its slot 2 feeds both the glyph definition
            // and the horizontal advance below.
            state.ResolveBuilder.ClearActivity(glyphID, glyphMetrics);
            double advanceX = glyphMetrics[2];

            // No vector glyph is built when FormatDirectory.InsertNetwork equals
            // DiskService.firstHandler, nor for glyph 32 mapped to vector 0 under one looked-up
            // CloseFunction.UpdateMenuItem value. For one looked-up base font the advance passed
            // to the definition is zero, but the positioning below still reads glyphMetrics
            // directly.
            if (!(state.ResolveBuilder.LoadBookmark.FormatDirectory.InsertNetwork == DiskService.firstHandler))
            {
                if (!(glyphID == 32 && vectorID == 0 && state.ResolveBuilder.CloseFunction.UpdateMenuItem == AssemblyCollection.ShowControl(3104)))
                {
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == AssemblyCollection.ShowControl(3137))
                    {
                        advanceX = 0;
                    }
                    GlyphDefinition glyphDefinition = state.ResolveBuilder.LoadBookmark.FormatDirectory.ListDeployment(vectorID, state.ResolveBuilder, advanceX);
                    glyphContainer.VectorGlyph = glyphDefinition;
                }
            }
	     
            // Horizontal advance = (width × 0.001 × size + character spacing) × horizontal
            // scaling. Width 600, size 12, spacing 0 and scaling 1 give 7.2.
            if (state.ResolveBuilder.ToggleBitmap)
            {
                double moveX = ((glyphMetrics[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
                state.DisableMenu.Translate(moveX, 0);
            }
            else
            {
                // The vertical branch calls BuildFile again because ClearActivity overwrote the
                // buffer. It restores the position saved before the origin shift, then advances
                // along y by the same width-plus-spacing formula without horizontal scaling.
                state.ResolveBuilder.BuildFile(glyphID, glyphMetrics);
                double moveX = ((glyphMetrics[2] * 0.001 * state.FontSize) + state.CharacterSpacing);
                state.DisableMenu = prevMatrixTm;
                state.DisableMenu.Translate(0, moveX);
            }
        }

        /// <summary>
        /// Computes visibility for marked-content properties. Without optionalContentProperties, or
        /// for a Type matching neither looked-up name, the result is true. One Type is a single
        /// group; the other is a membership whose OCGs entry may be an array or a single
        /// dictionary, which is wrapped into a one-item array.
        /// </summary>
        internal bool DetachCondition(PdfCosDictionary properties, PdfLayerRenderTarget target)
        {
            bool visible = true;

            if (optionalContentProperties != null)
            {
                String type = properties.GetKeyValueAsString(PdfNames.Type, "");
                if (type == AssemblyCollection.ShowControl(3152))
                {
                    visible = IsGroupVisible(properties, target);
                }
                else if (type == AssemblyCollection.ShowControl(3161))
                {
                    PdfCosArray OCGs = properties[PdfNames.OCGs] as PdfCosArray;
                    if (OCGs == null)
                    {
                        PdfCosDictionary OCG = properties[PdfNames.OCGs] as PdfCosDictionary;
                        if (OCG != null)
                        {
                            OCGs = new PdfCosArray();
                            OCGs.Add(OCG);
                        }
                    }

                    if (OCGs != null)
                    {
                        bool[] visibility = new bool[OCGs.Length];
                        for (int i = 0; i < OCGs.Length; i++)
                        {
                            visibility[i] = IsGroupVisible(OCGs[i] as PdfCosDictionary, target);
                        }

                        // The policy defaults to one looked-up name, which ORs the group results;
                        // the other policies AND them, negate the OR, or negate the AND. For
                        // [true, false] these give true, false, false and true. An unrecognised
                        // policy leaves the result true, and an empty array gives false for OR and
                        // true for AND.
                        String policy = properties.GetKeyValueAsString(PdfNames.P, AssemblyCollection.ShowControl(3172));
                        if (policy == AssemblyCollection.ShowControl(3185))
                        {
                            visible = true;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible &= visibility[i];
                            }
                        }
                        else if (policy == AssemblyCollection.ShowControl(3172))
                        {
                            visible = false;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible |= visibility[i];
                            }
                        }
                        else if (policy == AssemblyCollection.ShowControl(3198))
                        {
                            visible = false;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible |= visibility[i];
                            }

                            visible = !visible;
                        }
                        else if (policy == AssemblyCollection.ShowControl(3213))
                        {
                            visible = true;
                            for (int i = 0; i < visibility.Length; i++)
                            {
                                visible &= visibility[i];
                            }

                            visible = !visible;
                        }


                    }
                }


            }

            return visible;
        }

        /// <summary>
        /// Decides one group's visibility, which is always true for target None. The base value
        /// comes from the group's custom ViewState entry. Usage/View can then override it, and
        /// after that the Print or Export usage for those targets. Each override applies only when
        /// its state equals the looked-up value that shows or the one that hides; other values keep
        /// the earlier result.
        /// </summary>
        private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
        {
            if (target == PdfLayerRenderTarget.None)
            {
                return true;
            }

            bool visible = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == AssemblyCollection.ShowControl(3228);
            
            {
                PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
                if (usage != null)
                {
                    PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
                    if (view != null)
                    {
                        string state = view.GetKeyValueAsString(PdfNames.ViewState, "");
                        if (state == AssemblyCollection.ShowControl(3228))
                        {
                            visible = true;
                        }
                        else if (state == AssemblyCollection.ShowControl(3235))
                        {
                            visible = false;
                        }

                    }

                    // For target Print, a group whose view state hides but whose print state shows
                    // ends up visible, because the target-specific check runs last.
                    switch (target)
                    {
                        case PdfLayerRenderTarget.Print:
                            {
                                PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
                                if (print != null)
                                {
                                    string state = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                    if (state == AssemblyCollection.ShowControl(3228))
                                    {
                                        visible = true;
                                    }
                                    else if (state == AssemblyCollection.ShowControl(3235))
                                    {
                                        visible = false;
                                    }
                                }
                            }
                            break;
                        case PdfLayerRenderTarget.Export:
                            {
                                PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
                                if (export != null)
                                {
                                    string state = export.GetKeyValueAsString(PdfNames.ExportState, "");
                                    if (state == AssemblyCollection.ShowControl(3228))
                                    {
                                        visible = true;
                                    }
                                    else if (state == AssemblyCollection.ShowControl(3235))
                                    {
                                        visible = false;
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            return visible;
        }
	}
}
