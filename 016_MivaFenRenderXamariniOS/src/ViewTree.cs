/*
 * Interprets a PDF page content stream one operator at a time and turns it into calls on delegate
 * fields for stroking, filling, clipping, images, forms, shadings, text and graphics-state
 * changes. The PdfContentParser base calls HandleOperator for each operator. Path operators build
 * currentPath, and painting operators pass it to a delegate and then reset it. Text operators move
 * the text matrices and lay out glyphs through ShowString, AddTextFile and ShowGlyph. Graphics
 * states live on the base class stack, optional-content visibility on visibilityStack, and fonts
 * in a per-instance cache plus a dictionary shared by all instances. Depending on errorHandling,
 * errors are thrown or recorded in the caller's renderingErrors list.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ViewTree : PdfContentParser
	{
		#region Variable Declarations
		/// <summary>
		/// Each instance gets a distinct GUID string here. The graphics-state constructor
		/// overwrites it with another fresh GUID.
		/// </summary>
		private string HandleName = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Page number stamped into every PdfRenderingError this instance creates.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Pool of PdfRenderingGraphicsState objects popped by Q and reused by CloneGraphicsState.
        /// It is not the active state stack, which is the base class's graphicsState.
        /// </summary>
        private Stack<PdfRenderingGraphicsState> graphicsStateStack;

        /// <summary>
        /// Caller-owned list. Errors are appended to it, never removed, so several instances can
        /// report into one list.
        /// </summary>
        private List<PdfRenderingError> renderingErrors;

        private bool useClipOnAnyError;

        /// <summary>
        /// Passed unchanged to GraphicSoftMask.DisableOutline and GraphicShading.ChangeOutline.
        /// </summary>
        private int renderOptions;

        /// <summary>
        /// When null, IsVisible treats every optional-content node as visible.
        /// </summary>
        private PdfCosDictionary optionalContent;

        /// <summary>
        /// With NoTarget, BDC, BMC and EMC are ignored, contentVisible stays true and
        /// IsVisibleReference returns true.
        /// </summary>
        private PdfLayerRenderTarget renderingTarget;

        /// <summary>
        /// Holds one entry per open marked-content section while a target is set. Each entry is the
        /// effective visibility inside that section, already combined with the enclosing sections.
        /// </summary>
        private Stack<bool> visibilityStack;
        /// <summary>
        /// Gates every painting, image, shading and text-showing operator. It is recomputed from
        /// visibilityStack on BDC and EMC.
        /// </summary>
        private bool contentVisible;

        /// <summary>
        /// Scratch buffer of 64 doubles that the font methods fill. ShowGlyph reads entries 2, 3
        /// and 4, and the buffer is reused for every glyph.
        /// </summary>
        private double[] widths;

        /// <summary>
        /// Path under construction. AddCommand resets it after each painting operator and after n.
        /// </summary>
        private ExtensibleGraphicPath currentPath;
        /// <summary>
        /// Pending clip recorded by W or W*. It refers to the same object as currentPath, not a
        /// copy, so it is handed to clipPathAction before AddCommand resets that path.
        /// </summary>
        private ExtensibleGraphicPath clipPath;

        /// <summary>
        /// Fill rule that goes with clipPath: Winding for W, Alternate for W*.
        /// </summary>
        private PdfFillMode clipFillMode;

        /// <summary>
        /// Both counters start at zero for a page, or continue from the values carried in a parent
        /// graphics state. textObjectCount grows by one at each BT.
        /// </summary>
        private int clipDepth;
        private int textObjectCount;

        /// <summary>
        /// Passed to PdfImageDecoder.Decode and HandleInlineImage for every image this instance
        /// decodes.
        /// </summary>
        protected PdfImageDecoderContext imageContext;

        /// <summary>
        /// Both constructors default this to IgnorePageContentErrors. Under that mode a recorded
        /// error is still followed by an exception that stops the operator.
        /// </summary>
        private PdfRenderingErrorHandling errorHandling;

        /// <summary>
        /// Passed to the ProjectStack font loaders in LoadFont.
        /// </summary>
        internal PdfFontSubstitution FontSubstitution;

        /// <summary>
        /// Rendering callbacks. Each one is invoked with no null check, so every delegate used by
        /// the content must be assigned before parsing starts.
        /// </summary>
        internal ViewEditor strokePathAction;
        internal MenuEditor fillPathAction;
        internal DirectoryTree fillStrokePathAction;
        internal EditorCollection clipPathAction;
        internal FormTree saveStateAction;
        internal LineScope restoreStateAction;
        internal DeploymentDesigner shadingAction;
        internal TemplateHelper softMaskAction;
        internal IconTable blendModeAction;
        internal NodeLayout drawImageAction;
        internal NodeLayout drawImageMaskAction;
        internal BuilderConverter drawFormAction;
        internal ConnectionQueue tilingPatternAction;
        internal ProcessSet showTextAction;

        private Dictionary<string, PdfColorSpace> stockColorSpaces = new Dictionary<string, PdfColorSpace>();

        /// <summary>
        /// Per-instance font cache. The key is a fixed prefix plus the font resource name, so a
        /// font is looked up again only when a different name is used.
        /// </summary>
        private Dictionary<string, object> cachedFontsAndCIDMaps = new Dictionary<string, object>();
        /// <summary>
        /// Cache supplied by the caller and keyed by the font dictionary's original object number.
        /// A font built once is reused by other instances sharing this dictionary.
        /// </summary>
        private Dictionary<long, object> sharedFontsAndCIDMaps;
        #endregion

        #region Private Methods
        /// <summary>
        /// Constructor for a top-level page stream. The base pushes its own initial state; it is
        /// swapped for a PdfRenderingGraphicsState because every handler casts graphicsState.Peek()
        /// to that type.
        /// </summary>
        internal ViewTree(Dictionary<long, object> sharedFontsAndCIDMaps, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] pageContents, PdfLayerRenderTarget renderingTarget, PdfCosDictionary optionalContent, bool useClipOnAnyError, int renderOptions)
            :base((PdfContentStreamContainer)null, pageContents)
        {
            // Pop and push in this order keep exactly one state on the base stack.
            this.graphicsState.Pop();
            this.graphicsState.Push(new PdfRenderingGraphicsState());
            this.currentPath = new ExtensibleGraphicPath();

            this.sharedFontsAndCIDMaps = sharedFontsAndCIDMaps;
            // 64 entries gives room for every index the font methods write into.
            this.widths = new double[64];
            this.clipDepth = 0;
            this.textObjectCount = 0;
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.renderingTarget = renderingTarget;
            this.optionalContent = optionalContent;
            this.visibilityStack = new Stack<bool>();
            this.contentVisible = true;
            this.useClipOnAnyError = useClipOnAnyError;
            this.graphicsStateStack = new Stack<PdfRenderingGraphicsState>();
            this.renderOptions = renderOptions;
        }

        /// <summary>
        /// Constructor for content nested inside another stream. It starts from a separate state
        /// object filled from the given graphicsState, so Q in this stream never pops or replaces
        /// the caller's object.
        /// </summary>
        internal ViewTree(PdfRenderingGraphicsState graphicsState, Dictionary<long, object> sharedFontsAndCIDMaps, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] pageContents, PdfLayerRenderTarget renderingTarget, PdfCosDictionary optionalContent, bool useClipOnAnyError, int renderOptions) 
            : base((PdfContentStreamContainer)null, graphicsState, pageContents)
        {
            // Must be created before CloneGraphicsState runs two lines below, because that method
            // reads this pool. Being empty here, the pool makes the clone a newly allocated state.
            this.graphicsStateStack = new Stack<PdfRenderingGraphicsState>();
            HandleName = System.Guid.NewGuid().ToString();

            this.graphicsState.Pop();
            this.graphicsState.Push(CloneGraphicsState(graphicsState));
            this.currentPath = new ExtensibleGraphicPath();

            this.sharedFontsAndCIDMaps = sharedFontsAndCIDMaps;
            this.widths = new double[64];
            // The clip depth and text-object numbering continue from the parent state instead of
            // restarting at zero.
            this.clipDepth = graphicsState.ClipDepth;
            this.textObjectCount = graphicsState.OrderDrive;
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageIndex = pageIndex;
            this.renderingErrors = renderingErrors;
            this.renderingTarget = renderingTarget;
            this.optionalContent = optionalContent;
            this.visibilityStack = new Stack<bool>();
            this.contentVisible = true;
            this.useClipOnAnyError = useClipOnAnyError;
            this.renderOptions = renderOptions;
        }

		/// <summary>
		/// Exposes the counter seeded from the parent state. HandleOperator never changes it.
		/// </summary>
		internal int ClipDepth
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}

		/// <summary>
		/// Incremented by each BT. A nested instance starts from the OrderDrive of the state it was
		/// given.
		/// </summary>
		internal int TextObjectCount
		{
			get { return this.textObjectCount; }
			set { this.textObjectCount = value; }
		}

		/// <summary>
		/// Decoder context used for both XObject images and inline images.
		/// </summary>
		internal PdfImageDecoderContext ImageDecoderContext
		{
			get { return this.imageContext; }
			set { this.imageContext = value; }
		}

		/// <summary>
		/// Callers can change the error mode after construction. Each check reads the current value
		/// when the error occurs.
		/// </summary>
		internal PdfRenderingErrorHandling ErrorHandling
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}


        /// <summary>
        /// Copies a state by reusing a pooled object when one is available, otherwise allocating
        /// one. For example, after "q ... Q" the popped state sits in the pool, and the next q
        /// reuses it instead of allocating.
        /// </summary>
        private PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState graphicsState)
        {

	        PdfRenderingGraphicsState returnGState;

	        if (this.graphicsStateStack.Count == 0) {
		        returnGState = new PdfRenderingGraphicsState();
	        }
	        else {
		        returnGState = this.graphicsStateStack.Pop();
	        }

	        // Overwrites whatever the pooled object held with the contents of the source state.
	        returnGState.UpdateFromGraphicsState(graphicsState);

	        return returnGState;
        }

        /// <summary>
        /// Finishes a painting or n operator. It drops any pending clip so W applies only to the
        /// next painting operator, then calls ConnectDevice on the path.
        /// </summary>
        private void AddCommand()
		{
			this.clipPath = null;
			this.currentPath.ConnectDevice();
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from index 1 onward, and names,
		/// arrays and strings come from objectOperands. Invalid operands are reported before any
		/// state changes.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// For an invalid operator, the two Throw modes throw at once. Other modes record an
			// error. IgnorePageContentErrors and IgnoreAllErrors then throw, while the AndContinue
			// modes return and skip only this operator.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string objMsg = string.Format(ServerFactory.QuoteComponent(2199), op, doubleOperands[0], objectOperands.Count);

				if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(objMsg);
				}

				PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, objMsg);
				this.renderingErrors.Add(error);

				if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
				switch ((int) op) {
                    
                    // Opens a marked-content section. Visibility comes from the property resource
                    // only when there are at least two object operands, the first is a name equal
                    // to a stored constant, and the second names an existing property dictionary.
                    // Otherwise the section counts as visible.
                    case (int)PdfContentStreamOperatorType.BDC:
	                    if (this.renderingTarget != PdfLayerRenderTarget.NoTarget) {
		                    bool state = true;
		                    if (objectOperands.Count > 1) { 
			                    PdfCosName pname =  objectOperands[0] as PdfCosName;
			                    if (pname != null) {
				                    if (pname.Value == ServerFactory.QuoteComponent(2409)) {
					                    PdfCosName dname = objectOperands[1] as PdfCosName;
					                    if (dname != null) {
						                    PdfCosDictionary propertyDict = (this.context as PdfContentStreamContainer).GetPropertyResource(dname);
						                    if (propertyDict != null) {
							                    state = IsVisible(propertyDict, this.renderingTarget);
						                    }
					                    }
				                    }
			                    }
		                    }
		                    
		                    // ANDing with contentVisible keeps nested content hidden once an outer
		                    // section is hidden. For example, a hidden outer section around a
		                    // visible inner one pushes false.
		                    this.visibilityStack.Push(state && this.contentVisible);
		                    this.contentVisible = state && this.contentVisible;
	                    }
	                    break;
                    
                    // Pushes a copy of the enclosing visibility (true if none) so the matching EMC
                    // pops the right depth. contentVisible does not change.
                    case (int)PdfContentStreamOperatorType.BMC:
	                    if (this.renderingTarget != PdfLayerRenderTarget.NoTarget) {
		
		                    bool state = true;

		                    if (this.visibilityStack.Count > 0) {
			                    state = this.visibilityStack.Peek();
		                    }

		                    this.visibilityStack.Push(state);
	                    }
	                    break;
                    
                    // An EMC with nothing open is tolerated: the pop is skipped and visibility
                    // falls back to true.
                    case (int)PdfContentStreamOperatorType.EMC:
	                    if (this.renderingTarget != PdfLayerRenderTarget.NoTarget) {
		                    if (this.visibilityStack.Count > 0) {
			                    this.visibilityStack.Pop();
		                    }

		                    this.contentVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
	                    }
	                    break;
                    
                    // The new top is a copy of the current one, so changes made after q edit the
                    // copy and Q discards them. saveStateAction receives the new top.
                    case (int)PdfContentStreamOperatorType.q:
                    case (int)PdfContentStreamOperatorType.qq:
	                    PdfGraphicsState savedState = this.graphicsState.Peek();
	                    this.graphicsState.Push(CloneGraphicsState(savedState as PdfRenderingGraphicsState));
	                    this.saveStateAction(this.graphicsState.Peek() as PdfRenderingGraphicsState);
	                    break;
                    
                    // Clears any pending clip first, so W before Q is discarded.
                    case (int)PdfContentStreamOperatorType.Q:
	                    this.clipPath = null;
	                    // The bottom state is never popped. The popped state goes to the reuse
	                    // pool, and restoreStateAction gets the state that is now on top.
	                    if (this.graphicsState.Count > 1) {
		                    PdfGraphicsState gState2	= this.graphicsState.Peek();
		                    this.graphicsState.Pop();
                            this.graphicsStateStack.Push(gState2 as PdfRenderingGraphicsState);
		                    gState2 = this.graphicsState.Peek();
		                    this.restoreStateAction(gState2 as PdfRenderingGraphicsState);
	                    }
	                    else {

		                    // An unmatched Q is reported like an invalid operator: thrown,
		                    // recorded, or recorded and then thrown, depending on errorHandling.
		                    if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || this.errorHandling == PdfRenderingErrorHandling.ThrowException)
		                    {
			                    throw new PdfInvalidPageContentException(ServerFactory.QuoteComponent(2416));
		                    }

		                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, ServerFactory.QuoteComponent(2416));
		                    this.renderingErrors.Add(error);

		                    if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
		                    {
			                    throw new PdfInvalidPageContentException(error.Message);
		                    }
	                    }
	                    break;
                    
                    // Applies the named graphics-state resource to the current top state. A name
                    // that does not resolve changes nothing.
                    case (int)PdfContentStreamOperatorType.gs:
	                    PdfCosName dicName = objectOperands[0] as PdfCosName;
	                    SetGraphicsStateParameters(dicName, this.graphicsState.Peek());
	                    break;

                    case (int)PdfContentStreamOperatorType.CS:
	                    // The stroke color space name goes to DeleteControl. RG, K and G make the
	                    // same call with a fixed name.
	                    PdfCosName strokeCSName = objectOperands[0] as PdfCosName;
	                    DeleteControl(strokeCSName);
	                    break;

                    case (int)PdfContentStreamOperatorType.cs:
	                    // The fill color space name goes to DisableStream. rg, k and g make the
	                    // same call with a fixed name.
	                    PdfCosName nonStrokeCSName = objectOperands[0] as PdfCosName;
	                    DisableStream(nonStrokeCSName);

	                    break;

                    case (int)PdfContentStreamOperatorType.SC:
                    {
                        PdfGraphicsState gState2 = this.graphicsState.Peek();

                        // The array length follows the current stroke color space. For example, a
                        // three-component space copies operands 1 to 3.
                        double[] strokeColor = new double[gState2.StrokeColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                        gState2.StrokeColor = strokeColor;
                    }
	                    break;

                    // A null stroke color space makes SCN a no-op. A non-pattern space takes as
                    // many components as the space has.
                    case (int)PdfContentStreamOperatorType.SCN:

                    {
                        PdfGraphicsState gState2 = this.graphicsState.Peek();

                        if (gState2.StrokeColorSpace != null)
                        {
                            if (gState2.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                // The pattern resource name is stored as text whether or not the
                                // resource resolves.
                                gState2.StrokeColorSpaceID = objectOperands[0].ToString();
                                PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                                if (pattern != null)
                                {
                                    // PatternType defaults to 0 when absent, and then neither the
                                    // tiling nor the shading branch runs.
                                    int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                    if (patternType == 1)
                                    {
                                        // For PaintType 2, four components are copied as the
                                        // stroke color whatever the underlying space is. The
                                        // pattern is then passed to tilingPatternAction with true
                                        // for stroking.
                                        if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                        {
                                            double[] strokeColor = new double[4];
                                            Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);

                                            gState2.StrokeColor = strokeColor;
                                        }

                                        this.tilingPatternAction(pattern, gState2 as PdfRenderingGraphicsState, true);
                                    }
                                    else if (patternType == 2)
                                    {
                                        (gState2 as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
                                        ((gState2 as PdfRenderingGraphicsState).StrokePattern).Shading = LoadShadingPattern(gState2, pattern);
                                    }
                                }
                            }
                            else
                            {
                                double[] strokeColor = new double[gState2.StrokeColorSpace.ColorComponentCount];
                                Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
                                gState2.StrokeColor = strokeColor;
                            }
                        }
                    }
	                    break;

                    case (int)PdfContentStreamOperatorType.sc:
                    {
                        // Same rule as SC, but sized by the fill color space.
                        PdfGraphicsState gState2 = this.graphicsState.Peek();

                        double[] nonStrokeColor = new double[gState2.FillColorSpace.ColorComponentCount];
                        Array.Copy(doubleOperands, 1, nonStrokeColor, 0, nonStrokeColor.Length);
                        gState2.FillColor = nonStrokeColor;
                    }
                    
                    break;

                    // Fill counterpart of SCN. It sets FillColorSpaceID, FillColor and
                    // FillPattern, and passes false to tilingPatternAction.
                    case (int)PdfContentStreamOperatorType.scn:
                    {
                        PdfGraphicsState gState2 = this.graphicsState.Peek();

                        if (gState2.FillColorSpace != null)
                        {
                            if (gState2.FillColorSpace.Type == PdfColorSpaceType.Pattern)
                            {
                                gState2.FillColorSpaceID = objectOperands[0].ToString();
                                PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

                                if (pattern != null)
                                {
                                    int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

                                    if (patternType == 1)
                                    {
                                        if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
                                        {
                                            // PaintType 2 again copies a fixed four components,
                                            // this time into FillColor.
                                            double[] nonStrokeColor = new double[4];
                                            Array.Copy(doubleOperands, 1, nonStrokeColor, 0, nonStrokeColor.Length);

                                            gState2.FillColor = nonStrokeColor;
                                        }

                                        this.tilingPatternAction(pattern, gState2 as PdfRenderingGraphicsState, false);
                                    }
                                    else if (patternType == 2)
                                    {
                                        (gState2 as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
                                        ((gState2 as PdfRenderingGraphicsState).FillPattern).Shading = LoadShadingPattern(gState2, pattern);
                                    }
                                }
                            }
                            else
                            {
                                double[] nonStrokeColor = new double[gState2.FillColorSpace.ColorComponentCount];
                                Array.Copy(doubleOperands, 1, nonStrokeColor, 0, nonStrokeColor.Length);
                                gState2.FillColor = nonStrokeColor;
                            }
                        }
                    }
	                    break;

                    case (int)PdfContentStreamOperatorType.RG:
	                    // Sets the stroke space first, so StrokeColorSpace.ColorComponentCount
	                    // below is read from the space just set.
	                    DeleteControl(PdfNames.DeviceRGB);
	                    PdfGraphicsState gs1 = this.graphicsState.Peek();
			
	                    double[] rStrokeColor = new double[gs1.StrokeColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, rStrokeColor, 0, rStrokeColor.Length);
	                    gs1.StrokeColor = rStrokeColor;
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.rg:
	                    // Sets the fill space first, then sizes the fill color from it.
	                    DisableStream(PdfNames.DeviceRGB);
	                    PdfGraphicsState gs2 = this.graphicsState.Peek();
			
	                    double[] rFillColor = new double[gs2.FillColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, rFillColor, 0, rFillColor.Length);
	                    gs2.FillColor = rFillColor;
	                    break;

                    case (int)PdfContentStreamOperatorType.K:
	                    DeleteControl(PdfNames.DeviceCMYK);
	                    PdfGraphicsState gs3 = this.graphicsState.Peek();
			
	                    double[] kStrokeColor = new double[gs3.StrokeColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, kStrokeColor, 0, kStrokeColor.Length);
	                    gs3.StrokeColor = kStrokeColor;
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.k:
	                    DisableStream(PdfNames.DeviceCMYK);
	                    PdfGraphicsState gs4 = this.graphicsState.Peek();
			
	                    double[] kFillColor = new double[gs4.FillColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, kFillColor, 0, kFillColor.Length);
	                    gs4.FillColor = kFillColor;
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.G:
	                    DeleteControl(PdfNames.DeviceGray);
	                    PdfGraphicsState gs5 = this.graphicsState.Peek();
			
	                    double[] gStrokeColor = new double[gs5.StrokeColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, gStrokeColor, 0, gStrokeColor.Length);
	                    gs5.StrokeColor = gStrokeColor;
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.g:
	                    DisableStream(PdfNames.DeviceGray);
	                    PdfGraphicsState gs6 = this.graphicsState.Peek();
			
	                    double[] gFillColor = new double[gs6.FillColorSpace.ColorComponentCount];
	                    Array.Copy(doubleOperands, 1, gFillColor, 0, gFillColor.Length);
	                    gs6.FillColor = gFillColor;
	                    break;

                    case (int)PdfContentStreamOperatorType.cm:
	                    // The six operands form a matrix that is multiplied into the current CTM
	                    // in place. A later Q restores the CTM from the saved state.
	                    PdfMatrix tempMatrix2 = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
	                    this.graphicsState.Peek().CTM.Multiply(tempMatrix2, false);
	                    break;

	                    #region Paths
                    case (int)PdfContentStreamOperatorType.m:
	                    // Starts a new subpath at the point given by operands 1 and 2.
	                    this.currentPath.AttachDeployment(doubleOperands[1], doubleOperands[2]);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.l:
	                    this.currentPath.OpenIcon(doubleOperands[1], doubleOperands[2]);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.re:
	                    // The rectangle becomes four corners taken counter-clockwise from (x, y).
	                    // For example, "re 10 20 30 40" gives (10,20), (40,20), (40,60), (10,60).
	                    double reX = doubleOperands[1];
	                    double reY = doubleOperands[2];
	                    double reWidth = doubleOperands[3];
	                    double reHeight = doubleOperands[4];

	                    this.currentPath.AttachDeployment(reX, reY);
                        this.currentPath.OpenIcon(reX + reWidth, reY);
	                    this.currentPath.OpenIcon(reX + reWidth, reY + reHeight);
	                    this.currentPath.OpenIcon(reX, reY + reHeight);
                        // FormatImage is the call h makes. ShowEditor then receives the
                        // rectangle's origin.
                        this.currentPath.FormatImage();
                        this.currentPath.ShowEditor(reX, reY);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.c:
	                    // Six operands give two control points and an end point.
	                    this.currentPath.ConnectEditor(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.v:
                        // v and y carry four numbers each because the standard takes one control
                        // point from the current point (v) or the end point (y). SelectStub and
                        // InsertSolution receive only those four.
                        this.currentPath.SelectStub(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.y:
	                    this.currentPath.InsertSolution(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.h:
                        this.currentPath.FormatImage();
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.n:
	                    // n applies a pending clip even inside hidden marked content, unlike the
	                    // painting operators.
	                    if (this.clipPath != null)
	                    {
                            this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
		                    this.clipPath = null;
	                    }

	                    AddCommand();
	                    break;

                    case (int)PdfContentStreamOperatorType.w:
	                    this.graphicsState.Peek().LineWidth = doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.j:
	                    this.graphicsState.Peek().LineJoin = (PdfLineJoin) doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.J:
	                    this.graphicsState.Peek().LineCap = (PdfLineCap) doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.d:
                    {
	                    PdfGraphicsState gState2 = this.graphicsState.Peek();
	                    gState2.DashPhase = doubleOperands[1];
	                    gState2.DashPattern = CommandSite.QuoteComponent(objectOperands[0] as PdfCosArray);
                    }
	                    break;
                    
                        // stroke path
                    case (int)PdfContentStreamOperatorType.S:
	                    // When content is hidden, both the stroke and the pending clip are
	                    // skipped. AddCommand still runs, so the path and clip are discarded.
	                    if (this.contentVisible)
	                    {
                            this.strokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
		                    if (this.clipPath != null)
		                    {
                                // The clip is applied after painting, so it limits later drawing
                                // and not this stroke.
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.s:
	                    if (this.contentVisible)
	                    {
							// s differs from S only by calling FormatImage first, as h does.
							this.currentPath.FormatImage();
                            this.strokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.f:
                    case (int)PdfContentStreamOperatorType.F:
	                    if (this.contentVisible)
	                    {
                            // f and F fill with the Winding rule.
                            this.fillPathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.f_:
	                    if (this.contentVisible)
	                    {
                            // f* uses the Alternate rule. Otherwise it behaves like f.
                            this.fillPathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();

	                    break;
                    
                    case (int)PdfContentStreamOperatorType.b:
	                    if (this.contentVisible)
	                    {
		                    // b closes the path, then fills and strokes with Winding. b* below
		                    // does the same with Alternate.
		                    this.currentPath.FormatImage();
                            this.fillStrokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();

	                    break;
                    
                    case (int)PdfContentStreamOperatorType.b_:
	                    if (this.contentVisible)
	                    {
		                    this.currentPath.FormatImage();
                            this.fillStrokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();

	                    break;

                    case (int)PdfContentStreamOperatorType.B:
	                    if (this.contentVisible)
	                    {
                            // B fills and strokes without closing, with Winding. B* below uses
                            // Alternate.
                            this.fillStrokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();

	                    break;
                    
                    case (int)PdfContentStreamOperatorType.B_:
	                    if (this.contentVisible)
	                    {
                            this.fillStrokePathAction(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
		                    if (this.clipPath != null)
		                    {
                                this.clipPathAction(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
			                    this.clipPath = null;
		                    }
	                    }

	                    AddCommand();

	                    break;

                    case (int)PdfContentStreamOperatorType.W:
	                    // No clip is recorded when the path has exactly two points and the
	                    // operator code at OperatorsStart is zero.
	                    if (this.currentPath.PointsCount == 2 && this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
	                    {
		                    break;
	                    }

	                    // Only the path and fill rule are remembered. The clip takes effect at the
	                    // next painting operator or n.
	                    this.clipPath = this.currentPath;
	                    this.clipFillMode = PdfFillMode.Winding;
	                    break;

                    case (int)PdfContentStreamOperatorType.W_:
	                    if (this.currentPath.PointsCount == 2 && this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
	                    {
		                    break;
	                    }

	                    // Same as W but with the Alternate rule.
	                    this.clipPath = this.currentPath;
	                    this.clipFillMode = PdfFillMode.Alternate;
	                    break;

                    case (int)PdfContentStreamOperatorType.sh:
	                    if (this.contentVisible)
	                    {
		                    PdfCosName shname = objectOperands[0] as PdfCosName;
		                    // The shading is looked up by resource name. Its matrix setup is done
		                    // in LoadShadingPattern.
		                    GraphicShading shad = LoadShadingPattern(this.graphicsState.Peek(), shname);

                            this.shadingAction(shad, this.graphicsState.Peek() as PdfRenderingGraphicsState);
	                    }

	                    break;

                    case (int)PdfContentStreamOperatorType.Do:
	                    // Hidden content skips the resource lookup, so a missing XObject inside
	                    // hidden content is never reported.
	                    if (!this.contentVisible)
	                    {
		                    break;
	                    }

	                    PdfCosName resName2 = objectOperands[0] as PdfCosName;
	                    PdfCosObject xObjObj = (this.context as PdfContentStreamContainer).GetXObjectResource(resName2);

	                    if (xObjObj != null)
	                    {
		                    PdfCosStream xObj = xObjObj as PdfCosStream;

		                    if (xObj == null)
		                    {
			                    // A resource that is not a stream: ThrowExceptionForAnyErrors
			                    // throws without recording. IgnoreAllErrors records and then
			                    // throws. Every other mode records the error and skips the Do.
			                    switch (this.errorHandling)
			                    {
				                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					                    throw new PdfInvalidDataException(ServerFactory.QuoteComponent(2546) + resName2.Value + ServerFactory.QuoteComponent(2563));

				                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				                    case PdfRenderingErrorHandling.ThrowException:
				                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
				                    case PdfRenderingErrorHandling.IgnoreAllErrors:
					                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidObjectType, ServerFactory.QuoteComponent(2546) + resName2.Value + ServerFactory.QuoteComponent(2563));
					                    this.renderingErrors.Add(error);

					                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					                    {
						                    throw new PdfInvalidDataException(error.Message);
					                    }

					                    break;
			                    }

			                    break;
		                    }

		                    // An empty stream is reported the same way, but in non-throwing modes
		                    // execution goes on to the subtype check instead of stopping.
		                    if (xObj.InternalStream == null || xObj.InternalStream.Length == 0)
		                    {
			                    switch (this.errorHandling)
			                    {
				                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					                    throw new PdfInvalidDataException(ServerFactory.QuoteComponent(2610) + resName2.Value);

				                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				                    case PdfRenderingErrorHandling.ThrowException:
				                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
				                    case PdfRenderingErrorHandling.IgnoreAllErrors:
					                    PdfRenderingError error2 = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, ServerFactory.QuoteComponent(2610) + resName2.Value);
					                    this.renderingErrors.Add(error2);

					                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					                    {
						                    throw new PdfInvalidDataException(error2.Message);
					                    }

					                    break;
			                    }
		                    }

		                    PdfCosName subType = xObj[PdfNames.Subtype] as PdfCosName;

		                    // A stream with no Subtype name is skipped silently.
		                    if (subType == null)
		                    {
			                    break;
		                    }

		                    if (subType.Value == ServerFactory.QuoteComponent(2661))
		                    {
			                    // One subtype constant marks an image. Its decoded IsImageMask
			                    // flag picks drawImageMaskAction or drawImageAction.
			                    PdfVisualImage img = PdfImageDecoder.Decode(xObj, true, true, false, this.imageContext);

			                    if (img != null && img.ImageStream != null)
			                    {
				                    if (img.IsImageMask)
				                    {
                                        this.drawImageMaskAction(new GraphicImage(new ImageRenderingSurface(img, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
				                    }
				                    else
				                    {
                                        this.drawImageAction(new GraphicImage(new ImageRenderingSurface(img, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
				                    }

				                    break;
			                    }

			                    // Reached only when decoding gave no image or no image data. It is
			                    // reported as MissingImageData under the same mode rules.
			                    switch (this.errorHandling)
			                    {
				                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					                    throw new PdfInvalidDataException(ServerFactory.QuoteComponent(2674) + resName2.Value + ServerFactory.QuoteComponent(2709));

				                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				                    case PdfRenderingErrorHandling.ThrowException:
				                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
				                    case PdfRenderingErrorHandling.IgnoreAllErrors:
					                    PdfRenderingError error2 = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, ServerFactory.QuoteComponent(2674) + resName2.Value + ServerFactory.QuoteComponent(2709));
					                    this.renderingErrors.Add(error2);

					                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					                    {
						                    throw new PdfInvalidDataException(error2.Message);
					                    }

					                    break;
			                    }

			                    break;
		                    }

		                    if (subType.Value == ServerFactory.QuoteComponent(2752))
		                    {
			                    // Parent is set to the current container only while drawFormAction
			                    // runs, then set back to null.
			                    xObj[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
                                this.drawFormAction(xObj, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
			                    xObj[PdfNames.Parent] = null;
			                    break;
		                    }

		                    break;
	                    }

	                    // Reached when the XObject name does not resolve, and reported as
	                    // MissingObject.
	                    switch (this.errorHandling)
	                    {
		                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
			                    throw new PdfInvalidDataException(ServerFactory.QuoteComponent(2546) + resName2.Value + ServerFactory.QuoteComponent(2763));

		                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
		                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
		                    case PdfRenderingErrorHandling.ThrowException:
		                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
		                    case PdfRenderingErrorHandling.IgnoreAllErrors:
			                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, ServerFactory.QuoteComponent(2546) + resName2.Value + ServerFactory.QuoteComponent(2763));
			                    this.renderingErrors.Add(error);

			                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
			                    {
				                    throw new PdfInvalidDataException(error.Message);
			                    }

			                    break;
	                    }

	                    break;

                    case (int)PdfContentStreamOperatorType.BI:
	                    // The inline image data is read from the stream at this point, so for
	                    // hidden content the BI operator is skipped only after this call.
	                    PdfVisualImage pimg = HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.imageContext);
	                    if (!this.contentVisible)
	                    {
		                    break;
	                    }

	                    if (pimg != null && pimg.ImageStream != null)
	                    {
		                    // IsImageMask chooses the mask callback, as for XObject images.
		                    if (pimg.IsImageMask)
		                    {
                                this.drawImageMaskAction(new GraphicImage(new ImageRenderingSurface(pimg, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
		                    }
		                    else
		                    {
                                this.drawImageAction(new GraphicImage(new ImageRenderingSurface(pimg, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
		                    }
	                    }
	                    else
	                    {
		                    // An inline image that decodes to nothing is reported as
		                    // MissingImageData under the same rules as Do.
		                    switch (this.errorHandling)
		                    {
			                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
				                    throw new PdfInvalidDataException(ServerFactory.QuoteComponent(2802));

			                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
			                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
			                    case PdfRenderingErrorHandling.ThrowException:
			                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
			                    case PdfRenderingErrorHandling.IgnoreAllErrors:
				                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, ServerFactory.QuoteComponent(2802));
				                    this.renderingErrors.Add(error);

				                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				                    {
					                    throw new PdfInvalidDataException(error.Message);
				                    }

				                    break;
		                    }
	                    }

	                    break;

	                    #endregion

                    #region Text Operators

                    case (int)PdfContentStreamOperatorType.BT:
	                    // Each BT gets the next text-object number in OrderDrive. Tm and
	                    // DeployDirectory are reset to identity.
	                    PdfRenderingGraphicsState gState3 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    this.textObjectCount++;
	                    gState3.OrderDrive = this.textObjectCount;
	                    gState3.Tm = new PdfMatrix();
	                    gState3.Tlm = gState3.Tm;
	                    gState3.DeployDirectory = new PdfMatrix();
	                    break;

                    case (int)PdfContentStreamOperatorType.ET:
	                    PdfRenderingGraphicsState gState4 = this.graphicsState.Peek() as PdfRenderingGraphicsState;

	                    // A CopyProject left at the end of the text object is handed to
	                    // clipPathAction with Winding and true, then cleared so it is applied only
	                    // once.
	                    if (gState4.CopyProject != null)
	                    {
                            this.clipPathAction(gState4.CopyProject, gState4, PdfFillMode.Winding, true);
		                    gState4.CopyProject = null;
	                    }

	                    break;

                    case (int)PdfContentStreamOperatorType.Tm:

	                    // Tm and Tlm receive the new matrix. DeployDirectory gets its own copy
	                    // because glyph advances translate it.
	                    PdfMatrix tempMatrix4 = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
	                    PdfRenderingGraphicsState gState5 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    gState5.Tm = tempMatrix4;
	                    gState5.Tlm = tempMatrix4;
	                    gState5.DeployDirectory = new PdfMatrix(tempMatrix4);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Tr:
	                    this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode) doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Tz:
	                    // The operand is a percentage. For example, Tz 50 stores 0.5, which
	                    // ShowGlyph and UnregisterEmulator multiply into horizontal advances.
	                    this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Ts:
	                    this.graphicsState.Peek().TextRise = doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Tc:
	                    this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Tw:
	                    this.graphicsState.Peek().WordSpacing = doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.TL:
	                    this.graphicsState.Peek().TextLeading = doubleOperands[1];
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Td:
	                    PdfRenderingGraphicsState gState6 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    // Td moves the line matrix. Tm and DeployDirectory are rebuilt as copies,
	                    // so the advances of the previous line are discarded.
	                    gState6.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
	                    gState6.Tm = new PdfMatrix(gState6.Tlm);
	                    gState6.DeployDirectory = new PdfMatrix(gState6.Tlm);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.TD:
	                    PdfRenderingGraphicsState gState7 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    // TD also sets leading to minus ty. For example, "TD 0 -14" stores 14,
	                    // which T*, ' and " later use.
	                    gState7.TextLeading = -doubleOperands[2];
	                    gState7.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
	                    gState7.Tm = new PdfMatrix(gState7.Tlm);
	                    gState7.DeployDirectory = new PdfMatrix(gState7.Tlm);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.T_asterisk:
	                    PdfRenderingGraphicsState gState8 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    // Moves down one line by the current leading, then rebuilds the matrices
	                    // as Td does.
	                    gState8.Tlm.Translate(0, -gState8.TextLeading);
	                    gState8.Tm = new PdfMatrix(gState8.Tlm);
	                    gState8.DeployDirectory = new PdfMatrix(gState8.Tlm);
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.Tf:
	                    PdfCosName dName = objectOperands[0] as PdfCosName;
	                    double fSize = doubleOperands[1];

	                    PdfRenderingGraphicsState gState9 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
	                    // LoadFont may return null. ShowString then shows nothing until a usable
	                    // font is set.
	                    gState9.DeployTextFile = LoadFont(gState9, dName);
	                    gState9.FontSize = fSize;

	                    break;

                    case (int)PdfContentStreamOperatorType.Tj:
                    case (int)PdfContentStreamOperatorType.TJ:
	                    // Hidden text is not shown and DeployDirectory does not advance.
	                    if (this.contentVisible)
	                    {
		                    ShowString(objectOperands[0]);
	                    }

	                    break;
                    
                    case (int)PdfContentStreamOperatorType.SINGLE_QUOTE:
	                    if (this.contentVisible)
	                    {
		                    // ' moves to the next line and then shows the string. When hidden, the
		                    // line move is skipped too.
		                    PdfRenderingGraphicsState rgState12 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
		                    rgState12.Tlm.Translate(0, -rgState12.TextLeading);
		                    rgState12.Tm = new PdfMatrix(rgState12.Tlm);
		                    rgState12.DeployDirectory = new PdfMatrix(rgState12.Tlm);

		                    ShowString(objectOperands[0]);
	                    }
	                    break;
                    
                    case (int)PdfContentStreamOperatorType.DOUBLE_QUOTE:
	                    if (this.contentVisible)
	                    {
		                    PdfRenderingGraphicsState rgState13 = this.graphicsState.Peek() as PdfRenderingGraphicsState;
		                    // " sets word spacing from operand 1 and character spacing from
		                    // operand 2. When hidden, these settings are not applied.
		                    rgState13.WordSpacing = doubleOperands[1];
		                    rgState13.CharacterSpacing = doubleOperands[2]; 
		                    rgState13.Tlm.Translate(0, -rgState13.TextLeading);
		                    rgState13.Tm = new PdfMatrix(rgState13.Tlm);
		                    rgState13.DeployDirectory = new PdfMatrix(rgState13.Tlm);

		                    ShowString(objectOperands[0]);
	                    }
	                    break;
	                    #endregion
                    default:
	                    // Only operator values outside the enum are reported. Defined operators
	                    // without a case here are ignored silently.
	                    if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
	                    {

		                    string message = ServerFactory.QuoteComponent(2887);

		                    // Both Throw modes throw. IgnorePageContentErrors and IgnoreAllErrors
		                    // record and then throw. The AndContinue modes only record.
		                    switch (this.errorHandling)
		                    {
			                    case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
			                    case PdfRenderingErrorHandling.ThrowException:
				                    throw new PdfInvalidPageContentException(message);

			                    case PdfRenderingErrorHandling.IgnorePageContentErrors:
			                    case PdfRenderingErrorHandling.IgnoreAllErrors:
			                    case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
			                    case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

				                    PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentToken, message);
				                    this.renderingErrors.Add(error);

				                    if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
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
		/// Does nothing when the stream ends. No pending path or clip is flushed.
		/// </summary>
		public override void HandleEndParsing()
		{
		}
		#endregion

		#region Private Text Methods

		/// <summary>
		/// Applies an ExtGState dictionary to gState. Each numeric entry falls back to the current
		/// value, so absent keys leave that setting unchanged. A name that does not resolve changes
		/// nothing and calls no delegate.
		/// </summary>
		private void SetGraphicsStateParameters(PdfCosName graphicsStateName, PdfGraphicsState gState)
		{
            PdfCosDictionary dict = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(graphicsStateName);

			if (dict != null)
			{
				gState.LineWidth = dict.GetKeyValueAsNumber(PdfNames.LW, gState.LineWidth);
				gState.LineCap = (PdfLineCap)(int)dict.GetKeyValueAsNumber(PdfNames.LC, (int)gState.LineCap);
				gState.LineJoin = (PdfLineJoin)(int)dict.GetKeyValueAsNumber(PdfNames.LJ, (int)gState.LineJoin);
				gState.MiterLimit = dict.GetKeyValueAsNumber(PdfNames.ML, gState.MiterLimit);
				gState.FillAlpha = dict.GetKeyValueAsNumber(PdfNames.ca, gState.FillAlpha);
				gState.StrokeAlpha = dict.GetKeyValueAsNumber(PdfNames.CA, gState.StrokeAlpha);

				// A dictionary-valued SMask builds a new soft mask. A name equal to a stored
				// constant clears it. Any other value keeps the previous mask.
				PdfCosDictionary sMaskDict = dict[PdfNames.SMask] as PdfCosDictionary;

				if (sMaskDict != null)
				{
					(gState as PdfRenderingGraphicsState).DeleteSymbol = GraphicSoftMask.DisableOutline(sMaskDict, this.renderOptions);
				}
				else
				{
					PdfCosName sMaskName = dict[PdfNames.SMask] as PdfCosName;

					if (sMaskName != null)
					{
						if (sMaskName.Value == ServerFactory.QuoteComponent(2960)) 
						{
							(gState as PdfRenderingGraphicsState).DeleteSymbol = null;
						}
					}
				}

				// Called whenever the resource resolves, even if it has no SMask entry.
				this.softMaskAction(gState as PdfRenderingGraphicsState);

				try
				{
					// BM defaults to a stored constant, and a second constant is mapped to that
					// default. The first character is dropped before a case-insensitive
					// Enum.Parse.
					string blendModeString = dict.GetKeyValueAsString(PdfNames.BM, ServerFactory.QuoteComponent(2971));

					if (blendModeString == ServerFactory.QuoteComponent(2986))
					{
						blendModeString = ServerFactory.QuoteComponent(2971);
					}

					// A value that does not parse throws into the empty catch. BlendMode is then
					// left as it was and blendModeAction is not called.
					gState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeString.Substring(1), true);

                    this.blendModeAction(gState as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Resolves the shading resource by name. A missing resource gives null, and the dictionary
		/// overload returns null for it.
		/// </summary>
		private GraphicShading LoadShadingPattern(PdfGraphicsState gstate, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return LoadShadingPattern(gstate, shadingDict);
		}

		/// <summary>
		/// Accepts either a pattern dictionary or a bare shading dictionary. A PatternType entry
		/// means a pattern: its Matrix is read and its Shading entry replaces shadingDict.
		/// </summary>
		private GraphicShading LoadShadingPattern(PdfGraphicsState gstate, PdfCosDictionary shadingDict)
		{
			GraphicShading pattern = null;
			PdfMatrix pmatrix = null;

			if (shadingDict != null)
			{
				if (shadingDict[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArr = shadingDict[PdfNames.Matrix] as PdfCosArray;

					if (matrixArr != null)
					{
						double[] matrixValues = CommandSite.QuoteComponent(matrixArr);
						// The array must hold at least six numbers. They form the pattern matrix.
						pmatrix = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
					}

					shadingDict = shadingDict[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDict != null)
				{
					pattern = GraphicShading.ChangeOutline(shadingDict, this.renderOptions);
				}
			}

			if (pattern != null)
			{
				// A pattern matrix becomes both Matrix and CTM, so the current CTM is not combined
				// here. Without one, Matrix is identity and CTM is a copy of the current CTM.
				if (pmatrix != null)
				{
					pattern.Matrix = pmatrix;
					pattern.CTM = pmatrix;
				}
				else
				{
					pattern.Matrix = new PdfMatrix();
					pattern.CTM = new PdfMatrix(gstate.CTM);
				}
			}

			return pattern;
		}

		/// <summary>
		/// Returns the font object for a resource name, and sets gState.FontDictionary to the
		/// resolved or substitute dictionary. It looks first in the per-instance cache by name,
		/// then in the shared cache by object number, and only then builds the font.
		/// </summary>
		private ServerAttribute LoadFont(PdfGraphicsState gState, PdfCosName name)
		{
			ServerAttribute fontDef = null;

			string cacheKey = ServerFactory.QuoteComponent(3093) + name.Value;

			long objNumber = 0;
            PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(name);

			if (fontDict == null)
			{
				string missingObjectMsg = ServerFactory.QuoteComponent(3098) + name.Value + ServerFactory.QuoteComponent(3109);

				// A missing font resource: ThrowExceptionForAnyErrors throws without recording.
				// IgnoreAllErrors records and throws. Other modes record and fall through to a
				// substitute.
				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(missingObjectMsg);

					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:	
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
						PdfRenderingError error = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, missingObjectMsg);
						this.renderingErrors.Add(error);

						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(missingObjectMsg);
						}

						break;
				}

				// The substitute is a Type1 dictionary with WinAnsiEncoding and a base font name
				// taken from a stored constant. Its object number stays 0, so it is cached only by
				// name.
				fontDict = new PdfCosDictionaryContainer();
				fontDict[PdfNames.Type] = PdfNames.Font;
				fontDict[PdfNames.Subtype] = PdfNames.Type1;
				fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDict[PdfNames.BaseFont] = new PdfCosName(ServerFactory.QuoteComponent(3142));
			}
			else
			{
				PdfCosDictionaryContainer cosContDict = fontDict as PdfCosDictionaryContainer;

				if (cosContDict != null)
				{
					// Only PdfCosDictionaryContainer carries an object number. Other dictionary
					// types keep 0 and never enter the shared cache.
					objNumber = cosContDict.OriginalObjectNumber;
				}
			}

			// Set before the cache lookup, so FontDictionary always matches the current resource
			// even when the font object comes from a cache.
			gState.FontDictionary = fontDict;

			// The name cache comes first, so a name reused within this instance skips the
			// object-number lookup.
			if (this.cachedFontsAndCIDMaps.ContainsKey(cacheKey))
			{
				fontDef = (ServerAttribute)this.cachedFontsAndCIDMaps[cacheKey];
			}
			else if (objNumber != 0 && this.sharedFontsAndCIDMaps.ContainsKey(objNumber))
			{
				fontDef = (ServerAttribute)this.sharedFontsAndCIDMaps[objNumber];
			}
			else
			{
				PdfCosName fontSubtype = fontDict[PdfNames.Subtype] as PdfCosName;
				PdfCosObject ds = fontDict[PdfNames.DescendantFonts];
				PdfCosObject cp = fontDict[PdfNames.CharProcs];

				// Subtype constants choose the builder. One uses QuoteComponent and one uses
				// DisableOutline; three others and any unrecognised subtype use ShowClient.
				if (fontSubtype != null)
				{
					if (fontSubtype.Value == ServerFactory.QuoteComponent(3163))
					{
						fontDef = ProjectStack.QuoteComponent(fontDict, this.FontSubstitution);
					}
					else if (fontSubtype.Value == ServerFactory.QuoteComponent(3176))
					{
						fontDef = ProjectStack.ShowClient(fontDict, this.FontSubstitution);
					}
					else if (fontSubtype.Value == ServerFactory.QuoteComponent(3189))
					{
						fontDef = ProjectStack.ShowClient(fontDict, this.FontSubstitution);
					}
					else if (fontSubtype.Value == ServerFactory.QuoteComponent(3206))
					{
						fontDef = ProjectStack.ShowClient(fontDict, this.FontSubstitution);
					}
                    else if (fontSubtype.Value == ServerFactory.QuoteComponent(3225))
                    {
                        fontDef = ProjectStack.DisableOutline(fontDict);
                    }
                    else
					{
						fontDef = ProjectStack.ShowClient(fontDict, this.FontSubstitution);
					}
				}
				else if (cp != null)
				{
					fontDef = ProjectStack.DisableOutline(fontDict);
				}
				else if (ds != null)
				{
					fontDef = ProjectStack.QuoteComponent(fontDict, this.FontSubstitution);
				}
				else
				{
					fontDef = ProjectStack.ShowClient(fontDict, this.FontSubstitution);
				}

				// A null result is not cached, so the next Tf with the same name tries to build
				// the font again.
				if (fontDef != null)
				{
					this.cachedFontsAndCIDMaps[cacheKey] = fontDef;

					if (objNumber != 0)
					{
						this.sharedFontsAndCIDMaps[objNumber] = fontDef;
					}
				}
			}

			return fontDef;
		}

		/// <summary>
		/// Shows one Tj, TJ, ' or " operand. All glyphs go into a fresh ShowDirectory list, which
		/// is passed to showTextAction once at the end.
		/// </summary>
		private void ShowString(PdfCosObject operand)
		{
			PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

			// With no font loaded, nothing is shown and the text position stays where it was.
			if (gState.DeployTextFile == null)
			{
				return;
			}

			gState.ShowDirectory = new List<GlyphDisplayContext>();

			// shows each byte (character code) of the string. These are the 0-255 codes which then need to be mapped to font's encoding and glyphs
			if (operand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray strArray = operand as PdfCosArray;

				int index = 0;
				// In a TJ array, strings are shown and numbers move the position. Elements of any
				// other type are skipped.
				while (index < strArray.Length)
				{
					if (strArray[index].Type == PdfCosObjectType.String)
					{
                        AddTextFile(gState, (PdfCosString)strArray[index]);
					}
					else if (strArray[index].Type == PdfCosObjectType.Number)
					{
                        // Numbers are thousandths of text space, negated. For example, -250 at
                        // FontSize 12 gives 250 × 12 × 0.001 = 3 units of advance.
                        UnregisterEmulator(gState, -( (PdfCosNumber)strArray[index] ).Value * gState.FontSize * 0.001);
					}

					index++;
				}
			}
			else if (operand.Type == PdfCosObjectType.String)
			{
				PdfCosString strObj = operand as PdfCosString;
                AddTextFile(gState, strObj);
			}
            
			// Called even when the operand produced no glyphs, for example an empty string.
			this.showTextAction(gState);

			this.currentPath.CloneConnection();
		}

        /// <summary>
        /// Walks the string's bytes, decoding one character code at a time through the font's
        /// NavigateRegistry. Each code that maps to a glyph index is shown. Codes without a glyph
        /// still advance i, so later codes stay aligned.
        /// </summary>
        private void AddTextFile(PdfRenderingGraphicsState graphicsState, PdfCosString strObj)
        {
            byte[] str = strObj.BinaryValue;

            int i = 0;

            // length of the code - shall be 1 to 4
            int codeLength = 0;

            // the code - this is actually CID, char index in CFF font, etc...
            int charCode = 0;

            int glyphIndex = -1;

            while (i < str.Length)
            {
                // 1. Decode the next character code from the string
                charCode = graphicsState.DeployTextFile.NavigateRegistry.FormatStub(str, i, out codeLength);
                glyphIndex = graphicsState.DeployTextFile.NavigateRegistry.OpenAddin(charCode);

                // 2. If the character code not defined go to next code
                if (glyphIndex >= 0)
                {
                    // 3. Get glyph path and show it
                    ShowGlyph(graphicsState, glyphIndex);
                }

                // Only a single-byte code 32 gets word spacing. A two-byte code whose value is 32
                // does not.
                if (charCode == 32 && codeLength == 1)
                {
                    // 4. If the font is single-byte adjusting the spacing between words using Tw)
                    UnregisterEmulator(graphicsState, graphicsState.WordSpacing);
                }

                i += codeLength;
            }
        }

        /// <summary>
        /// Moves DeployDirectory by an advance. When the font's UncheckImage is true the move is
        /// along x and scaled by HorizontalScaling; otherwise it is along y and unscaled.
        /// </summary>
        private void UnregisterEmulator(PdfRenderingGraphicsState graphicsState, double advance)
        {
            if (graphicsState.DeployTextFile.UncheckImage)
            {
                graphicsState.DeployDirectory.Translate(advance * graphicsState.HorizontalScaling, 0);
            }
            else
            {
                graphicsState.DeployDirectory.Translate(0, advance);
            }
        }

        /// <summary>
        /// Places one glyph and advances the text position. Its device-independent position is
        /// DeployDirectory times a font-size matrix. For example, FontSize 10, HorizontalScaling 1
        /// and TextRise 2 give the matrix [10 0 0 10 0 2].
        /// </summary>
        private void ShowGlyph(PdfRenderingGraphicsState gState, int glyphIndex)
		{
			PdfMatrix textAdvanceMatrix = new PdfMatrix(gState.FontSize * gState.HorizontalScaling, 0, 0, gState.FontSize, 0, gState.TextRise);

			int glyphCode = gState.DeployTextFile.CloneGroup(glyphIndex);

            PdfMatrix tempMatrix = null;

            // When UncheckImage is false, the matrix is saved before shifting by the glyph origin
            // from widths[3] and widths[4]. For example, widths[3] = 500 at FontSize 10 shifts x
            // by -5. The saved copy is restored before advancing.
            if (!gState.DeployTextFile.UncheckImage)
			{
                tempMatrix = new PdfMatrix(gState.DeployDirectory);

				gState.DeployTextFile.FormatSolution(glyphIndex, widths);
				double vOrigin_x = widths[ 3 ] * 0.001;
				double vOrigin_y = widths[ 4 ] * 0.001;

				double vxs = vOrigin_x * gState.FontSize;
				double vys = vOrigin_y * gState.FontSize;

                gState.DeployDirectory.Translate(-vxs, -vys);
			}

            PdfMatrix trm = new PdfMatrix(gState.DeployDirectory);

			// calculate text rendering matrix
            trm.Multiply(textAdvanceMatrix);

            // The first glyph of each show stores its rendering matrix with translation zeroed in
            // ClearWindow, keeping only scale and rotation.
            if (gState.ShowDirectory.Count == 0)
            {
                gState.ClearWindow = new PdfMatrix(trm);
                gState.ClearWindow.TX = 0;
                gState.ClearWindow.TY = 0;
            }

			GlyphDisplayContext gctx = new GlyphDisplayContext();

			// The glyph records the code from CloneGroup, not the glyph index, plus the origin
			// taken from trm.
			gctx.GlyphIndex = glyphCode;
            gctx.X = trm.TX;
            gctx.Y = trm.TY;

			gState.ShowDirectory.Add(gctx);

            gState.DeployTextFile.EnableStream(glyphIndex, widths);
            double w0 = widths[2];
            
            // A vector outline is built only when PrintAction differs from
            // ResourceList.rootManager. A glyph with index 32, code 0 and a particular encoding
            // name is skipped.
            if (gState.DeployTextFile.BuildDatabase.IncreasePlugin.PrintAction != ResourceList.rootManager)
            {
                if (!(glyphIndex == 32 && glyphCode == 0 && gState.DeployTextFile.NavigateRegistry.FormatImage == ServerFactory.QuoteComponent(3238)))
                {
                    // For one particular BaseFont name, the width passed to SplitView is forced to
                    // 0.
                    if (gState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ServerFactory.QuoteComponent(3271))
                    {
                        w0 = 0;
                    }

                    this.currentPath.CloneConnection();

                    GlyphDefinition glyphDef = gState.DeployTextFile.BuildDatabase.IncreasePlugin.SplitView(glyphCode, gState.DeployTextFile, w0, this.currentPath);
                    gctx.VectorGlyph = glyphDef;
                }
            }

			if (gState.DeployTextFile.UncheckImage)
			{
				// The advance is (width/1000 × FontSize + CharacterSpacing) × HorizontalScaling.
				// For example, width 600, size 10, spacing 0.5 and scaling 1 give 6.5. Word
				// spacing is added separately by AddTextFile.
				double twAdvance = ((widths[2] * 0.001 * gState.FontSize) + gState.CharacterSpacing) * gState.HorizontalScaling;
                gState.DeployDirectory.Translate(twAdvance, 0);

				return;
			}

			// The shared widths buffer was passed to EnableStream, so FormatSolution fills it
			// again before widths[2] is read.
			gState.DeployTextFile.FormatSolution(glyphIndex, widths);
			double w1x = widths[2] * 0.001 * gState.FontSize + gState.CharacterSpacing;

            // Restores the matrix saved before the origin shift, then advances along y by width ×
            // FontSize / 1000 plus CharacterSpacing, without horizontal scaling.
            gState.DeployDirectory = tempMatrix;
            gState.DeployDirectory.Translate(0, w1x);
		}

        /// <summary>
        /// Decides whether an optional-content node is visible for a target. Any node is visible
        /// when optionalContent is null. Nodes whose Type matches neither stored constant are also
        /// treated as visible.
        /// </summary>
        internal bool IsVisible(PdfCosDictionary node, PdfLayerRenderTarget currentTarget)
        {
            if (this.optionalContent == null)
            {
                return true;
            }

            bool visible = true;

            string type = node.GetKeyValueAsString(PdfNames.Type, "");

            if (type == ServerFactory.QuoteComponent(3286))
            {
                visible = IsVisibleReference(node, currentTarget);
            }
            else if (type == ServerFactory.QuoteComponent(3295))
            {
                // OCGs may be an array or a single dictionary. A single dictionary is wrapped in a
                // one-element array so both forms go through one loop.
                PdfCosArray ocgs = node[PdfNames.OCGs] as PdfCosArray;

                if (ocgs == null)
                {
                    PdfCosDictionary d = node[PdfNames.OCGs] as PdfCosDictionary;

                    if (d != null)
                    {
                        ocgs = new PdfCosArray();
                        ocgs.Add(d);
                    }
                }

                if (ocgs != null)
                {
                    bool[] results = new bool[ocgs.Length];

                    for (int i = 0; i < ocgs.Length; i++)
                    {
                        results[i] = IsVisibleReference(ocgs[i] as PdfCosDictionary, currentTarget);
                    }

                    // The policy defaults to the any-visible rule. For results [true, false]: the
                    // AND rule gives false, OR gives true, negated OR gives false and negated AND
                    // gives true.
                    string p = node.GetKeyValueAsString(PdfNames.P, ServerFactory.QuoteComponent(3306));

                    if (p == ServerFactory.QuoteComponent(3319))
                    {
                        // With an empty OCGs array, the AND rule yields true and the OR rule
                        // yields false. An unrecognised policy leaves visible true.
                        visible = true;

                        for (int i = 0; i < results.Length; i++)
                        {
                            visible &= results[i];
                        }
                    }
                    else if (p == ServerFactory.QuoteComponent(3306))
                    {
                        visible = false;

                        for (int i = 0; i < results.Length; i++)
                        {
                            visible |= results[i];
                        }
                    }
                    else if (p == ServerFactory.QuoteComponent(3332))
                    {
                        visible = false;

                        for (int i = 0; i < results.Length; i++)
                        {
                            visible |= results[i];
                        }

                        visible = !visible;
                    }
                    else if (p == ServerFactory.QuoteComponent(3347))
                    {
                        visible = true;

                        for (int i = 0; i < results.Length; i++)
                        {
                            visible &= results[i];
                        }

                        visible = !visible;
                    }
                }
            }

            return visible;
        }

        /// <summary>
        /// Visibility of one group. It starts from the node's own ViewState entry, then lets the
        /// Usage View state override it. For the Print or Export target, that usage entry overrides
        /// again, so the later setting wins.
        /// </summary>
        private bool IsVisibleReference(PdfCosDictionary node, PdfLayerRenderTarget currentTarget)
        {
            if (currentTarget == PdfLayerRenderTarget.NoTarget)
            {
                return true;
            }

            // A missing or different ViewState starts the group as hidden.
            bool visible = node.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ServerFactory.QuoteComponent(3362);

            PdfCosDictionary usages = node[PdfNames.Usage] as PdfCosDictionary;

            if (usages != null)
            {
                PdfCosDictionary viewDict = usages[PdfNames.View] as PdfCosDictionary;

                if (viewDict != null)
                {
                    string viewState = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");

                    // Values equal to neither stored constant leave the earlier result unchanged.
                    // The same holds for print and export states.
                    if (viewState == ServerFactory.QuoteComponent(3362))
                    {
                        visible = true;
                    }
                    else if (viewState == ServerFactory.QuoteComponent(3369))
                    {
                        visible = false;
                    }
                }

                // Targets other than Print and Export are decided by the View entry alone.
                switch (currentTarget)
                {
                    case PdfLayerRenderTarget.Print:

                        PdfCosDictionary print = usages[PdfNames.Print] as PdfCosDictionary;

                        if (print != null)
                        {
                            string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

                            if (printState == ServerFactory.QuoteComponent(3362))
                            {
                                visible = true;
                            }
                            else if (printState == ServerFactory.QuoteComponent(3369))
                            {
                                visible = false;
                            }
                        }

                        break;

                    case PdfLayerRenderTarget.Export:

                        PdfCosDictionary exp = usages[PdfNames.Export] as PdfCosDictionary;

                        if (exp != null)
                        {
                            string expState = exp.GetKeyValueAsString(PdfNames.ExportState, "");

                            if (expState == ServerFactory.QuoteComponent(3362))
                            {
                                visible = true;
                            }
                            else if (expState == ServerFactory.QuoteComponent(3369))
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
    }

}
