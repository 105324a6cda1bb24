/*
 * Interprets a page content stream one operator at a time on top of PdfContentParser and turns
 * drawing operators into calls on handler fields, such as sessionInitialized for strokes,
 * colorInitialized for fills and variableHeader for clips. HandleOperator keeps the graphics state
 * stack, recycling popped states through stateCache. It builds the current path in currentPath and
 * holds a W or W* clip as pending until the next painting or n operator. Marked-content operators
 * maintain visibilityStack and isVisible from optional content dictionaries when a layer target is
 * set, and hidden content skips painting. Text operators keep the text matrices in the top state,
 * resolve fonts through two caches and lay out glyphs one by one into the state's glyph list,
 * while problems are recorded in the shared renderingErrors list and, depending on errorHandling,
 * also thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Imaging;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PartitionCollection : PdfContentParser
    {
		/// <summary>
		/// Page number stamped on each PdfRenderingError this parser adds to renderingErrors.
		/// </summary>
		private int pageNumber;
		/// <summary>
		/// Pool of graphics states popped by Q. CreateGraphicsState takes from it before
		/// allocating, so repeated q/Q pairs reuse objects instead of creating one per save.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> stateCache;
		/// <summary>
		/// Shared with the caller. Errors are appended here even in the modes that then throw, so
		/// the caller still has the record of the failure that stopped parsing.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		private bool renderFlag;
		/// <summary>
		/// Passed unchanged to the soft mask builder in ApplyExtGState and the shading builder in
		/// CreateShading.
		/// </summary>
		private int renderOptions;
		/// <summary>
		/// DeleteQueue treats a null value as having no optional content at all and then reports
		/// every marked group as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// None turns off all marked-content tracking: BDC, BMC and EMC then leave visibilityStack
		/// and isVisible untouched, so nothing is hidden.
		/// </summary>
		private PdfLayerRenderTarget layerTarget;
		/// <summary>
		/// One entry per open BDC or BMC while a layer target is set; EMC pops one entry and
		/// recomputes isVisible from the entries that remain.
		/// </summary>
		private Stack<bool> visibilityStack;
		/// <summary>
		/// Combined AND of the visibility entries in effect. The painting, shading, text and
		/// XObject operators check it before drawing.
		/// </summary>
		private bool isVisible;
		private string parserId;
		/// <summary>
		/// Scratch buffer of 64 values filled by the font's FindForm and DisconnectWindow calls in
		/// ShowGlyph. Only entries 2, 3 and 4 are read here, and each call overwrites the values
		/// left by the previous glyph.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Path under construction. It may be a path handed in by the caller, and ResetPath clears
		/// it after each painting operator or n.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Pending clip set by W or W*. It refers to the same object as currentPath, so it has to
		/// be handed to variableHeader before ResetPath clears that path.
		/// </summary>
		private ExtensibleGraphicPath clipPath;
		private PdfFillMode clipFillMode;
		/// <summary>
		/// Copied from the initial state by the second constructor and exposed through
		/// DisposeDrive; no operator in HandleOperator changes it.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counter raised by every BT and written into the state's AllocateComponent, so each text
		/// object gets a distinct number; the second constructor continues from the initial state's
		/// value.
		/// </summary>
		private int textObjectIndex;
		/// <summary>
		/// Decoder context handed to PdfImageDecoder.Decode for Do images and to HandleInlineImage
		/// for BI images.
		/// </summary>
		protected PdfImageDecoderContext nameAvailable;
		/// <summary>
		/// Chooses, per failure, whether to throw, to record, or to record and then throw. Both
		/// constructors start with IgnorePageContentErrors, and BuildRegistry changes it.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Substitution settings passed to the ReferenceResolver font builders in LoadFont.
		/// </summary>
		internal PdfFontSubstitution firstUserData;
		/// <summary>
		/// Called for S and s with the current path and the top state.
		/// </summary>
		internal FileOptions sessionInitialized;
		/// <summary>
		/// Called for f, F and f* with the fill rule that each of these operators selects.
		/// </summary>
		internal ReferenceScope colorInitialized;
		/// <summary>
		/// Called for b, b*, B and B* with the fill rule that each of these operators selects.
		/// </summary>
		internal ActionTable nextFont;
		/// <summary>
		/// Called to apply a clip: with the pending clipPath after painting or n, and at ET with
		/// the state's AddBitmap, where the last argument is true.
		/// </summary>
		internal ToolbarSet variableHeader;
		/// <summary>
		/// Called after q with the newly pushed top state.
		/// </summary>
		internal ActivityProvider previousAddress;
		/// <summary>
		/// Called after Q with the state that becomes current.
		/// </summary>
		internal StubQueue windowMap;
		/// <summary>
		/// Called by sh with the built shading and the top state.
		/// </summary>
		internal AddinToken previousFont;
		/// <summary>
		/// Called by ApplyExtGState once the line, alpha and soft mask values have been applied.
		/// </summary>
		internal RegistryManager logCache;
		/// <summary>
		/// Called by ApplyExtGState only when the blend mode parses without an exception.
		/// </summary>
		internal LineQueue parentReason;
		/// <summary>
		/// Receives Do and BI images that are not image masks.
		/// </summary>
		internal ProjectOptions propStorePosition;
		/// <summary>
		/// Receives Do and BI images that are image masks.
		/// </summary>
		internal ProjectOptions outputInstance;
		/// <summary>
		/// Called for form XObjects with the stream, the top state, false and the ancestor set.
		/// </summary>
		internal DirectoryDesigner pathLength;
		/// <summary>
		/// Called for tiling patterns set by SCN or scn. The boolean argument is true for stroking
		/// and false for filling.
		/// </summary>
		internal XmlFileToken optionsAvailable;
		/// <summary>
		/// Called at the end of ShowText with the state that holds the glyphs just laid out.
		/// </summary>
		internal DomainOptions previousSyncObject;
		private Dictionary<string, PdfColorSpace> colorSpaceCache;
		/// <summary>
		/// Per-parser font cache keyed by a fixed prefix plus the resource name, so each name is
		/// resolved once per content stream.
		/// </summary>
		private Dictionary<string, object> fontCache;
		/// <summary>
		/// Cache shared with the caller and keyed by the font dictionary's object number. A font
		/// object referenced under different names, or from other content streams using the same
		/// dictionary, is built once.
		/// </summary>
		private Dictionary<long, object> fontObjectCache;

        /// <summary>
        /// Builds a parser for contentData that starts from a fresh graphics state, with a clip
        /// depth and text object count of zero and IgnorePageContentErrors handling.
        /// </summary>
        internal PartitionCollection(Dictionary<long, object> fontObjectCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderOptions) :
			base ((PdfContentStreamContainer)null, contentData)
		{
            parserId = Guid.NewGuid().ToString();
			// Stack.Pop would throw on an empty stack, so the base has already pushed a state.
			// That state is swapped for a PdfRenderingGraphicsState because the operators below
			// cast the top state to that type.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path is used as it is, so the caller and this parser share one path
			// object; AttachConfig is called on it before any operator runs.
			if (path == null)
			{
				this.currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				this.currentPath = path;
				this.currentPath.AttachConfig();
			}

			this.colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			this.fontCache = new Dictionary<string, object>();
			this.fontObjectCache = fontObjectCache;

			this.glyphMetrics = new double[64];

			clipDepth = 0;
			textObjectIndex = 0;
            // With this default, invalid operators and unmatched Q are recorded and then thrown,
            // while XObject, image and font problems are only recorded.
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.pageNumber = pageNumber;
            this.renderingErrors = renderingErrors;
			this.layerTarget = layerTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isVisible = true;
			this.renderFlag = renderFlag;
			this.stateCache = new Stack<PdfRenderingGraphicsState>();
			this.renderOptions = renderOptions;
		}

		/// <summary>
		/// Continues from a caller-supplied state. The top state is filled from initialState, and
		/// the clip depth and text object count carry on from that state's ClipDepth and
		/// AllocateComponent.
		/// </summary>
		internal PartitionCollection(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontObjectCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderOptions) :
			base ((PdfContentStreamContainer)null, initialState, contentData)
		{
            // Created before CreateGraphicsState runs a few lines below, because that method reads
            // stateCache.Count and needs a non-null field.
            this.stateCache = new Stack<PdfRenderingGraphicsState>();
            this.parserId = Guid.NewGuid().ToString();
			graphicsState.Pop();
			// A separate state object, filled from initialState by UpdateFromGraphicsState,
			// becomes the top state instead of initialState itself.
			graphicsState.Push(CreateGraphicsState(initialState));

			if (path == null)
			{
				this.currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				this.currentPath = path;
				this.currentPath.AttachConfig();
			}

			this.colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			this.fontCache = new Dictionary<string, object>();
			this.fontObjectCache = fontObjectCache;

			this.glyphMetrics = new double[64];

			clipDepth = initialState.ClipDepth;
			textObjectIndex = initialState.AllocateComponent;
            errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerTarget = layerTarget;
            this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isVisible = true;
			this.renderFlag = renderFlag;
			this.renderOptions = renderOptions;
		}

		/// <summary>
		/// Exposes the clip depth taken from the initial state.
		/// </summary>
		internal int DisposeDrive
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		/// <summary>
		/// Exposes the BT counter, so the owner can read the last text object number or seed the
		/// next one.
		/// </summary>
		internal int DeployPage
		{
			get { return textObjectIndex; }
			set { textObjectIndex = value; }
		}

		internal PdfImageDecoderContext DeleteDevice
		{
			get { return nameAvailable; }
			set { nameAvailable = value; }
		}

		/// <summary>
		/// Exposes errorHandling; a new value takes effect from the next operator handled.
		/// </summary>
		internal PdfRenderingErrorHandling BuildRegistry
		{
			get { return errorHandling; }
			set { errorHandling = value; }
		}

		/// <summary>
		/// Returns a state filled from source by UpdateFromGraphicsState. It takes the most
		/// recently recycled state from stateCache when one is available and allocates only when
		/// the pool is empty.
		/// </summary>
		private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState source)
		{
            PdfRenderingGraphicsState state;
			if (stateCache.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = stateCache.Pop();
			}

			state.UpdateFromGraphicsState(source);
			return state;
		}

		/// <summary>
		/// Ends the current path after painting or n by dropping any pending clip and calling
		/// ResolveReference on currentPath. Hidden content also reaches this method without
		/// painting, so a clip set inside hidden content is discarded.
		/// </summary>
		private void ResetPath()
		{
			clipPath = null;
			currentPath.ResolveReference();
		}

        /// <summary>
        /// Handles one parsed operator. Numeric operands are read from index 1 of doubleOperands,
        /// and names, strings and arrays from objectOperands. After validation, marked-content
        /// operators update visibility, and a separate chain dispatches every other operator; BDC,
        /// BMC and EMC pass through that chain without matching any branch.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
            // When validation fails, ThrowException and ThrowExceptionForAnyErrors throw at once.
            // The other modes record an InvalidPageContentOperator error, and
            // IgnorePageContentErrors and IgnoreAllErrors then throw as well, while the
            // AndContinue modes skip the operator and keep parsing.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                // The message is built from the operator, the first entry of doubleOperands and
                // the object operand count.
                string exceptionMessage = string.Format(AddinLayout.EditConnection(2199), op, doubleOperands[0], objectOperands.Count);

                if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(exceptionMessage);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, exceptionMessage);
                    renderingErrors.Add(error);

                    if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(error.Message);
                    }
                }
            }
            else
            {
                // BDC with a layer target defaults to visible. It becomes hidden only through
                // DeleteQueue, and only when the tag matches the expected value and is followed by
                // a name that resolves to a properties resource.
                if (op == PdfContentStreamOperatorType.BDC)
                {
                    if (layerTarget != PdfLayerRenderTarget.None)
                    {
                        bool visible = true;

                        // At least two object operands are needed: the tag and the property name.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;

                            if (tag != null && tag.Value == AddinLayout.EditConnection(2409))
                            {
                                PdfCosName name = objectOperands[1] as PdfCosName;

                                if (name != null)
                                {
                                    PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(name);

                                    if (properties != null)
                                    {
                                        visible = DeleteQueue(properties, layerTarget);
                                    }
                                }
                            }
                        }

                        // The new entry is ANDed into isVisible, so content inside a hidden group
                        // stays hidden even when an inner group is visible. Example: an outer
                        // false and an inner true give isVisible false.
                        visibilityStack.Push(visible);
                        isVisible &= visible;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BMC)
                {
                    if (layerTarget != PdfLayerRenderTarget.None)
                    {
                        // BMC has no properties. It pushes a copy of the innermost entry, or true
                        // when none is open, and leaves isVisible unchanged; the push keeps the
                        // stack balanced for the matching EMC.
                        bool visible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
                        visibilityStack.Push(visible);
                    }
                }
                else if (op == PdfContentStreamOperatorType.EMC)
                {
                    if (layerTarget != PdfLayerRenderTarget.None)
                    {
                        if (visibilityStack.Count > 0)
                        {
                            visibilityStack.Pop();
                        }

                        // After the pop, visibility is the AND over every remaining enclosing
                        // entry. An extra EMC on an empty stack simply yields visible.
                        isVisible = visibilityStack.All(v => v);
                    }
                }

                // q and qq push a state filled from the current top, so later changes apply to
                // that copy; previousAddress is then told about the new top.
                if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.qq)
                {
                    PdfGraphicsState currentState = this.graphicsState.Peek();
                    this.graphicsState.Push(this.CreateGraphicsState(currentState as PdfRenderingGraphicsState));
					previousAddress((this.graphicsState.Peek() as PdfRenderingGraphicsState));
                }
                else if (op == PdfContentStreamOperatorType.Q)
                {
					// A pending clip is dropped on restore, not applied to the state being popped.
					clipPath = null;

                    // The bottom state is never popped. The popped state goes back to stateCache
                    // for reuse, and windowMap receives the state now on top. Example: starting
                    // from one state, q q Q leaves two states on the stack and one in the pool.
                    if (this.graphicsState.Count > 1)
                    {
						PdfGraphicsState state = this.graphicsState.Peek();
                        this.graphicsState.Pop();
                        this.stateCache.Push(state as PdfRenderingGraphicsState);
						state = this.graphicsState.Peek();
                        windowMap((state as PdfRenderingGraphicsState));
                    }
                    else
                    {
                        // An unmatched Q is a TooManyGraphicsStateRestores error. The two Throw
                        // modes throw, the other modes record it, and IgnorePageContentErrors and
                        // IgnoreAllErrors throw after recording.
                        if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                        {
                            throw new PdfInvalidPageContentException(AddinLayout.EditConnection(2416));
                        }
                        else
                        {
                            PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, AddinLayout.EditConnection(2416));
                            renderingErrors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidPageContentException(error.Message);
                            }
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.gs)
                {
					// gs merges the named ExtGState resource into the top state; a name with no
					// resource changes nothing.
					PdfCosName resourceName = objectOperands[0] as PdfCosName;
					this.ApplyExtGState(resourceName, graphicsState.Peek());
                }
                else if (op == PdfContentStreamOperatorType.CS)
                {
					// CS, RG, K and G go through AddToolbox and then size their colours from
					// StrokeColorSpace. The lower-case forms go through ReducePartition and
					// FillColorSpace.
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					this.AddToolbox(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.cs)
                {
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					this.ReducePartition(colorSpaceName);
                }
                else if (op == PdfContentStreamOperatorType.SC)
                {
					// The component count of the current stroke colour space decides how many
					// operands are copied, starting at operand index 1. Example: a three-component
					// space with operands 0.2 0.4 0.6 gives StrokeColor {0.2, 0.4, 0.6}.
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.StrokeColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.SCN)
                {
					// SCN does nothing when no stroke colour space is set. For a Pattern space,
					// the pattern name is kept as StrokeColorSpaceID and the pattern resource
					// decides what follows; for any other space it behaves like SC.
					PdfGraphicsState state = this.graphicsState.Peek();

					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							state.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

							if (pattern != null)
							{
								// PatternType defaults to 0 when absent, which matches neither
								// branch, so only the name is recorded. Type 1 is a tiling pattern
								// and type 2 is a shading pattern.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								if (patternType == 1)
								{
									// PaintType 2 takes its colour from the operator, so the
									// colour operands are stored before the pattern is passed on.
									// Four values are copied whatever the underlying space is.
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] colorComps = new double[4];
										Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);
										state.StrokeColor = colorComps;
									}

									// The tiling pattern is passed on with true, which marks it as
									// the stroke pattern.
									this.optionsAvailable(pattern, (state as PdfRenderingGraphicsState), true, ancestors);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = this.CreateShading(state, pattern);
								}
							}
						}
						else
						{
							double[] colorComps = new double[state.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

							state.StrokeColor = colorComps;
						}
					}
                }
                else if (op == PdfContentStreamOperatorType.sc)
                {
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.FillColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.scn)
                {
					// Fill counterpart of SCN: the pattern name goes to FillColorSpaceID, and
					// tiling patterns are passed on with false.
					PdfGraphicsState state = this.graphicsState.Peek();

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
										double[] colorComps = new double[4];
										Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);
										state.FillColor = colorComps;
									}

									this.optionsAvailable(pattern, (state as PdfRenderingGraphicsState), false, ancestors);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = this.CreateShading(state, pattern);
								}
							}
						}
						else
						{
							double[] colorComps = new double[state.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

							state.FillColor = colorComps;
						}
					}
                }
                else if (op == PdfContentStreamOperatorType.RG)
                {
					// DeviceRGB is selected before the state is read, so its component count sizes
					// the copy and operands 1 to 3 become the stroke colour.
					this.AddToolbox(PdfNames.DeviceRGB);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.StrokeColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.rg)
                {
					this.ReducePartition(PdfNames.DeviceRGB);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.FillColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.K)
                {
					// Same scheme as RG with DeviceCMYK, which takes four operands.
					this.AddToolbox(PdfNames.DeviceCMYK);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.StrokeColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.k)
                {
					this.ReducePartition(PdfNames.DeviceCMYK);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.FillColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.G)
                {
					// Same scheme as RG with DeviceGray, which takes one operand.
					this.AddToolbox(PdfNames.DeviceGray);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.StrokeColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.g)
                {
					this.ReducePartition(PdfNames.DeviceGray);
					PdfGraphicsState state = this.graphicsState.Peek();
					double[] colorComps = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComps, 0, colorComps.Length);

					state.FillColor = colorComps;
                }
                else if (op == PdfContentStreamOperatorType.cm)
                {
					// cm builds a matrix from six operands and multiplies it into the top state's
					// CTM in place, so the change lasts until the Q that pops this state.
					PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					this.graphicsState.Peek().CTM.Multiply(m, false);
                }
                else if (op == PdfContentStreamOperatorType.m)
                {
                    // Path construction: m starts a subpath, l adds a line and c adds a curve with
                    // two control points. v and y take four operands each because one control
                    // point coincides with an end point.
                    this.currentPath.CopyDevice(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.l)
                {
                    this.currentPath.OrderTemplate(doubleOperands[1], doubleOperands[2]);
                }
                else if (op == PdfContentStreamOperatorType.re)
                {
                    // re is expanded into a closed four-corner subpath, and then LoadNetwork is
                    // called with the origin corner. Example: 10 20 30 40 gives the corners
                    // (10,20), (40,20), (40,60) and (10,60).
                    double x = doubleOperands[1];
                    double y = doubleOperands[2];
                    double width = doubleOperands[3];
                    double height = doubleOperands[4];

                    this.currentPath.CopyDevice(x, y);
                    this.currentPath.OrderTemplate(x + width, y);
                    this.currentPath.OrderTemplate(x + width, y + height);
                    this.currentPath.OrderTemplate(x, y + height);
                    this.currentPath.ShowQueue();

                    this.currentPath.LoadNetwork(x, y);
                }
                else if (op == PdfContentStreamOperatorType.c)
                {
                    this.currentPath.RemoveBitmap(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                }
                else if (op == PdfContentStreamOperatorType.v)
                {
                    this.currentPath.DisconnectCondition(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.y)
                {
                    this.currentPath.InsertCommand(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
                }
                else if (op == PdfContentStreamOperatorType.h)
                {
                    // h closes the subpath through ShowQueue, the same call that closes the
                    // rectangle in re and the path in s, b and b*.
                    this.currentPath.ShowQueue();
                }
                else if (op == PdfContentStreamOperatorType.n)
                {
					// n paints nothing: it applies a pending clip and ends the path. Unlike the
					// painting operators, it does this even when the content is hidden.
					if (clipPath != null)
					{
						variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
						clipPath = null;
					}

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.w)
                {
                    this.graphicsState.Peek().LineWidth = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.j)
                {
                    this.graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.J)
                {
                    this.graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.d)
                {
					// d takes the phase as a number and the dash array as an object operand, which
					// ActivatorSettings.EditConnection converts to doubles.
					PdfGraphicsState state = this.graphicsState.Peek();
					state.DashPhase = doubleOperands[1];
					state.DashPattern = ActivatorSettings.EditConnection(objectOperands[0] as PdfCosArray);
                }
                else if (op == PdfContentStreamOperatorType.S)
                {
                    // Every painting operator follows the same order: when visible, paint first
                    // and then hand any pending clip to variableHeader. ResetPath then runs
                    // whether or not anything was drawn.
                    if (this.isVisible)
                    {
                        this.sessionInitialized(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.s)
                {
                    if (this.isVisible)
                    {
                        // s closes the subpath before stroking, while S strokes it as it is.
                        this.currentPath.ShowQueue();
                        this.sessionInitialized(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
                {
                    if (this.isVisible)
                    {
                        // f and F use the nonzero winding rule; f* below uses even-odd.
                        this.colorInitialized(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

						if (this.clipPath != null)
						{
							this.variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							this.clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.fStar)
                {
                    if (this.isVisible)
                    {
                        this.colorInitialized(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (this.clipPath != null)
						{
							this.variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							this.clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.b)
                {
                    if (this.isVisible)
                    {
                        // b and b* close the subpath before the fill-and-stroke call; B and B* do
                        // not.
                        this.currentPath.ShowQueue();
                        this.nextFont(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.bStar)
                {
                    if (this.isVisible)
                    {
                        this.currentPath.ShowQueue();
                        this.nextFont(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.B)
                {
                    if (this.isVisible)
                    {
                        this.nextFont(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.BStar)
                {
                    if (this.isVisible)
                    {
                        this.nextFont(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (clipPath != null)
						{
							variableHeader(clipPath, (this.graphicsState.Peek() as PdfRenderingGraphicsState), clipFillMode, false);
							clipPath = null;
						}
                    }

                    this.ResetPath();
                }
                else if (op == PdfContentStreamOperatorType.W)
                {
					// A path of exactly two points that starts with a line is ignored as a clip,
					// which leaves any earlier pending clip in place. Otherwise the current path
					// object itself becomes the pending clip with the nonzero rule, to be used by
					// the next painting operator or n.
					if (this.currentPath.PointsCount == 2)
					{
						if (this.currentPath.Operators[this.currentPath.OperatorsStart] == GraphicPathOperator.Line)
						{
							return;
						}
					}

					clipPath = currentPath;
					clipFillMode = PdfFillMode.NonZeroWinding;
                }
                else if (op == PdfContentStreamOperatorType.WStar)
                {
					// Same test as W, with even-odd as the clip rule.
					if ((this.currentPath.PointsCount == 2) && (this.currentPath.Operators[this.currentPath.OperatorsStart] == GraphicPathOperator.Line))
					{
						return;
					}

					clipPath = currentPath;
					clipFillMode = PdfFillMode.EvenOdd;
                }
                else if (op == PdfContentStreamOperatorType.sh)
                {
                    // sh paints a named shading resource directly. CreateShading returns null for
                    // a name with no resource, and the result goes to previousFont either way.
                    if (this.isVisible)
                    {
                        PdfCosName name = objectOperands[0] as PdfCosName;
                        GraphicShading shading = this.CreateShading(graphicsState.Peek(), name);
						this.previousFont(shading, (this.graphicsState.Peek() as PdfRenderingGraphicsState));
                    }
                }
                else if (op == PdfContentStreamOperatorType.Do)
                {
                    // Hidden XObjects are skipped before any lookup, so no error is recorded for
                    // them.
                    if (this.isVisible == false)
                    {
                        return;
                    }

                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosObject resource = (context as PdfContentStreamContainer).GetXObjectResource(name);

                    if (resource != null)
                    {
                        // A resource that is not a stream is an InvalidObjectType error and is
                        // skipped in the modes that do not throw.
                        PdfCosStream stream = resource as PdfCosStream;

                        if (stream == null)
                        {
                            // ThrowExceptionForAnyErrors throws; every other listed mode records
                            // the error, and IgnoreAllErrors then throws. The same scheme is used
                            // for each XObject, inline image and font failure below.
                            PdfRenderingErrorHandling setting = this.errorHandling;

                            switch (setting)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(AddinLayout.EditConnection(2546) + name.Value + AddinLayout.EditConnection(2563));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, AddinLayout.EditConnection(2546) + name.Value + AddinLayout.EditConnection(2563));
                                    renderingErrors.Add(error);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                            }

                            return;
                        }

                        // A missing or empty stream body is recorded as MissingImageData but not
                        // skipped, so processing goes on to the subtype check.
                        if ((stream.InternalStream == null) || (stream.InternalStream.Length == 0))
                        {
                            PdfRenderingErrorHandling setting = this.errorHandling;

                            switch (setting)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(AddinLayout.EditConnection(2610) + name.Value);

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AddinLayout.EditConnection(2610) + name.Value);
                                    renderingErrors.Add(error);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                            }
                        }

                        // Without a Subtype name, the XObject is skipped without an error.
                        PdfCosName subtype = (stream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;

                        if (subtype == null)
                        {
                            return;
                        }

                        // This subtype is decoded through PdfImageDecoder with the decoder
                        // context. Image masks go to outputInstance and other images to
                        // propStorePosition, each wrapped in an ImageRenderingSurface whose flag
                        // tells which kind it is.
                        if (subtype.Value == AddinLayout.EditConnection(2661))
                        {
                            PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, this.nameAvailable);

                            if ((image != null) && (image.ImageStream != null))
                            {
                                if (image.IsImageMask)
                                {
                                    this.outputInstance(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                }
                                else
                                {
                                    this.propStorePosition(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                                }

                                return;
                            }

                            // Reached only when decoding gave no image or no image stream; this is
                            // recorded as MissingImageData.
                            PdfRenderingErrorHandling setting = this.errorHandling;

                            switch (setting)
                            {
                                case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                    throw new PdfInvalidDataException(AddinLayout.EditConnection(2674) + name.Value + AddinLayout.EditConnection(2709));

                                case PdfRenderingErrorHandling.ThrowException:
                                case PdfRenderingErrorHandling.IgnorePageContentErrors:
                                case PdfRenderingErrorHandling.IgnoreAllErrors:
                                case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                                case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                    PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AddinLayout.EditConnection(2674) + name.Value + AddinLayout.EditConnection(2709));
                                    renderingErrors.Add(error);

                                    if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    break;
                            }
                        }
                        else if (subtype.Value == AddinLayout.EditConnection(2752))
                        {
                            (stream as PdfCosDictionary)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
                            // Parent is set to the enclosing container just before this call and
                            // back to null right after it, so the stream holds that link only
                            // while the form is processed; ancestors is passed along unchanged.
                            this.pathLength(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
                            (stream as PdfCosDictionary)[PdfNames.Parent] = null;
                        }
                    }
                    else
                    {
                        // A name with no XObject resource is a MissingObject error.
                        PdfRenderingErrorHandling setting = this.errorHandling;

                        switch (setting)
                        {
                            case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                                throw new PdfInvalidDataException(AddinLayout.EditConnection(2546) + name.Value + AddinLayout.EditConnection(2763));

                            case PdfRenderingErrorHandling.ThrowException:
                            case PdfRenderingErrorHandling.IgnorePageContentErrors:
                            case PdfRenderingErrorHandling.IgnoreAllErrors:
                            case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                            case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                                PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, AddinLayout.EditConnection(2546) + name.Value + AddinLayout.EditConnection(2763));
                                renderingErrors.Add(error);

                                if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                                break;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BI)
                {
                    // The inline image is read through the base class before the visibility check,
                    // so it is decoded even when hidden, and a hidden inline image then ends here
                    // with no drawing and no error.
                    PdfVisualImage image = base.HandleInlineImage((context as PdfContentStreamContainer), (PdfCosDictionary)null, true, this.nameAvailable);
                    if (this.isVisible == false)
                    {
                        return;
                    }

                    if (image != null)
                    {
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                this.outputInstance(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }
                            else
                            {
                                this.propStorePosition(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
                            }

                            return;
                        }
                    }

                    // No image, or an image without an image stream, is recorded as
                    // MissingImageData.
                    PdfRenderingErrorHandling setting = this.errorHandling;

                    switch (setting)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                            throw new PdfInvalidDataException(AddinLayout.EditConnection(2802));

                        case PdfRenderingErrorHandling.ThrowException:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                            PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AddinLayout.EditConnection(2802));
                            renderingErrors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                            {
                                throw new PdfInvalidDataException(error.Message);
                            }
                            break;
                    }
                }
                else if (op == PdfContentStreamOperatorType.BT)
                {
					// BT numbers the text object and resets the text matrices to identity.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					this.textObjectIndex += 1;

					state.AllocateComponent = this.textObjectIndex;
					state.Tm = new PdfMatrix();
					// Tm and Tlm point to the same matrix object here. AddTeltanex is a separate
					// matrix that moves as glyphs are shown.
					state.Tlm = state.Tm;
					state.AddTeltanex = new PdfMatrix();
                }
                else if (op == PdfContentStreamOperatorType.ET)
                {
					// A text clip collected in the state's AddBitmap is applied once at ET, with
					// the nonzero rule and the text flag set, and is then cleared so it is not
					// applied again.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					if (state.AddBitmap != null)
					{
						variableHeader(state.AddBitmap, state, PdfFillMode.NonZeroWinding, true);
						state.AddBitmap = null;
					}
                }
                else if (op == PdfContentStreamOperatorType.Tm)
                {
					// Tm replaces the text matrices instead of multiplying into them.
					PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.Tm = m;
					// Tm and Tlm share m, while AddTeltanex gets its own copy, so glyph advances
					// never move the line start.
					state.Tlm = m;
					state.AddTeltanex = new PdfMatrix(m);
                }
                else if (op == PdfContentStreamOperatorType.Tr)
                {
                    this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tz)
                {
                    // Tz is given in percent and stored as a factor. Example: 50 becomes 0.5,
                    // which halves glyph widths and advances in ShowGlyph and horizontal TJ
                    // adjustments in AdvanceText.
                    this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
                }
                else if (op == PdfContentStreamOperatorType.Ts)
                {
                    this.graphicsState.Peek().TextRise = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tc)
                {
                    this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Tw)
                {
                    this.graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.TL)
                {
                    // The leading is used by T*, ' and " to move down one line.
                    this.graphicsState.Peek().TextLeading = doubleOperands[1];
                }
                else if (op == PdfContentStreamOperatorType.Td)
                {
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Tlm is moved in place. Tm and AddTeltanex are then rebuilt as copies of it,
					// so the text position goes back to the new line start.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					state.Tm = new PdfMatrix(state.Tlm);
					state.AddTeltanex = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TD)
                {
					// TD also sets the leading to the negated vertical offset. Example: 0 -14 TD
					// sets TextLeading to 14, so a later T* moves down by 14 units.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					state.Tm = new PdfMatrix(state.Tlm);
					state.AddTeltanex = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.TStar)
                {
					// Moves the line start down by the leading, then restarts Tm and AddTeltanex
					// from it.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.Tlm.Translate(0, -state.TextLeading);

					state.Tm = new PdfMatrix(state.Tlm);
					state.AddTeltanex = new PdfMatrix(state.Tlm);
                }
                else if (op == PdfContentStreamOperatorType.Tf)
                {
					// Tf resolves the font through LoadFont. CheckDevice may end up null, and
					// ShowText then shows nothing until another Tf.
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];

					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.CheckDevice = this.LoadFont(state, fontName);
					state.FontSize = fontSize;
                }
                else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
                {
                    // Tj passes a string and TJ an array; ShowText handles both shapes.
                    if (this.isVisible)
                    {
						this.ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.SingleQuote)
                {
                    if (this.isVisible)
                    {
						// ' acts as a T* followed by Tj.
						PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						state.Tlm.Translate(0, -state.TextLeading);

						state.Tm = new PdfMatrix(state.Tlm);
						state.AddTeltanex = new PdfMatrix(state.Tlm);

						this.ShowText(objectOperands[0]);
                    }
                }
                else if (op == PdfContentStreamOperatorType.DoubleQuote)
                {
                    if (this.isVisible)
                    {
						// " sets word spacing from operand 1 and character spacing from operand 2,
						// then acts like '.
						PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0, -state.TextLeading);

						state.Tm = new PdfMatrix(state.Tlm);
						state.AddTeltanex = new PdfMatrix(state.Tlm);

						this.ShowText(objectOperands[0]);
                    }
                }
                else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
                {
                    // Reached only for values outside PdfContentStreamOperatorType; defined
                    // operators with no branch here are ignored. Both Throw modes throw at once,
                    // the Ignore modes record an InvalidPageContentToken error, and
                    // IgnorePageContentErrors and IgnoreAllErrors then throw too.
                    string exceptionMessage = AddinLayout.EditConnection(2887);

                    switch (errorHandling)
                    {
                        case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
                        case PdfRenderingErrorHandling.ThrowException:
                            throw new PdfInvalidPageContentException(exceptionMessage);

                        case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
                        case PdfRenderingErrorHandling.IgnorePageContentErrors:
                        case PdfRenderingErrorHandling.IgnoreAllErrors:
                            PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, exceptionMessage);
                            renderingErrors.Add(error);

                            if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
                            {
                                throw new PdfInvalidPageContentException(exceptionMessage);
                            }
                            break;
                    }
                }
            }
		}

		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Merges an ExtGState dictionary into the given state. Each number key falls back to the
		/// state's current value, so absent keys leave it unchanged. Example: a dictionary with
		/// only ca 0.5 changes FillAlpha and keeps LineWidth.
		/// </summary>
		private void ApplyExtGState(PdfCosName resourceName, PdfGraphicsState graphicState)
		{
			PdfCosDictionary state = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);

			if (state != null)
			{
				graphicState.LineWidth = state.GetKeyValueAsNumber(PdfNames.LW, graphicState.LineWidth);
				graphicState.LineCap = (PdfLineCap)state.GetKeyValueAsNumber(PdfNames.LC, (int)graphicState.LineCap);
				graphicState.LineJoin = (PdfLineJoin)state.GetKeyValueAsNumber(PdfNames.LJ, (int)graphicState.LineJoin);
				graphicState.MiterLimit = state.GetKeyValueAsNumber(PdfNames.ML, graphicState.MiterLimit);
				graphicState.FillAlpha = state.GetKeyValueAsNumber(PdfNames.ca, graphicState.FillAlpha);
				graphicState.StrokeAlpha = state.GetKeyValueAsNumber(PdfNames.CA, graphicState.StrokeAlpha);

				// A soft mask dictionary replaces the state's mask, and a name matching the
				// expected value clears it. Any other form leaves the mask as it was.
				PdfCosDictionary sMask = state[PdfNames.SMask] as PdfCosDictionary;

				if (sMask != null)
				{
					(graphicState as PdfRenderingGraphicsState).EnablePlugin = GraphicSoftMask.RegisterAssembly(sMask, this.renderOptions);
				}
				else
				{
					PdfCosName name = state[PdfNames.SMask] as PdfCosName;

					if (name != null)
					{
						if (name.Value == AddinLayout.EditConnection(2960))
						{
							(graphicState as PdfRenderingGraphicsState).EnablePlugin = null;
						}
					}
				}

				// logCache is notified before the blend mode is read, so it sees the new line,
				// alpha and mask values together with the old blend mode.
				this.logCache(graphicState as PdfRenderingGraphicsState);

				try
				{
					// BM falls back to a default name, and one other value is mapped to that
					// default. The first character is removed and the rest is parsed
					// case-insensitively against PdfBlendMode; if that throws, the catch keeps the
					// old BlendMode and parentReason is not called.
					string blendModeValue = state.GetKeyValueAsString(PdfNames.BM, AddinLayout.EditConnection(2971));

					if (blendModeValue == AddinLayout.EditConnection(2986))
					{
						blendModeValue = AddinLayout.EditConnection(2971);
					}

					graphicState.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeValue.Substring(1), true);
					parentReason(graphicState as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

        /// <summary>
        /// Resolves a shading resource by name and builds it with the dictionary overload; a name
        /// with no resource yields null.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicState, PdfCosName shadingName)
		{
			PdfCosDictionary shading = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
            return this.CreateShading(graphicState, shading);
		}

        /// <summary>
        /// Accepts a shading dictionary or a pattern dictionary, told apart by the PatternType key;
        /// for a pattern, its Matrix is read and its Shading subdictionary is used. With a pattern
        /// matrix, the result's Matrix and CTM are that same object. Otherwise Matrix is identity
        /// and CTM is a copy of the current CTM, so later cm operators do not move the shading.
        /// </summary>
        private GraphicShading CreateShading(PdfGraphicsState graphicState, PdfCosDictionary shadingDictionary)
		{
			GraphicShading gs = null;
			PdfMatrix m = null;

			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrix = shadingDictionary[PdfNames.Matrix] as PdfCosArray;

					if (matrix != null)
					{
						double[] mValues = ActivatorSettings.EditConnection(matrix);
						// The array must hold at least six numbers; entries 0 to 5 become the six
						// matrix constructor arguments in order.
						m = new PdfMatrix(mValues[0], mValues[1], mValues[2], mValues[3], mValues[4], mValues[5]);
					}

					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					gs = GraphicShading.DetachMenuItem(shadingDictionary, this.renderOptions);
				}
			}

			if (gs != null)
			{
				if (m != null)
				{
					gs.Matrix = m;
					gs.CTM = m;
				}
				else
				{
					gs.Matrix = new PdfMatrix();
					gs.CTM = new PdfMatrix(graphicState.CTM);
				}
			}

			return gs;
		}

		/// <summary>
		/// Finds or builds the font for a resource name and records its dictionary in the state. It
		/// looks first in the per-parser name cache, then in the shared object-number cache, and
		/// otherwise builds a new font chosen by Subtype, CharProcs or DescendantFonts. A new font
		/// goes into the name cache, and into the object-number cache only when its dictionary has
		/// a nonzero object number.
		/// </summary>
		private CommandStream LoadFont(PdfGraphicsState graphicState, PdfCosName fontName)
		{
			CommandStream currentFont = null;

			// Two resources with different names never share an entry here, even when they point
			// at the same font object; the object-number cache covers that case.
			string uniqueKey = AddinLayout.EditConnection(3093) + fontName.Value;

			long objectNum = 0;

            PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font resource is reported with the usual scheme. It is then replaced by a
			// Type1 WinAnsiEncoding dictionary with a fixed base font name, which has no object
			// number and is cached by name only.
			if (fontDictionary == null)
			{
				string exceptionMessage = AddinLayout.EditConnection(3098) + fontName.Value + AddinLayout.EditConnection(3109);

				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(exceptionMessage);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject, exceptionMessage);
						renderingErrors.Add(error);

						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(exceptionMessage);
						}
						break;
				}

				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName(AddinLayout.EditConnection(3142));
			}
			else
			{
				PdfCosDictionaryContainer cosDictContainer = fontDictionary as PdfCosDictionaryContainer;

				if (cosDictContainer != null)
				{
					objectNum = cosDictContainer.OriginalObjectNumber;
				}
			}

			// The dictionary is stored before the cache checks, so ShowGlyph reads BaseFont from
			// the dictionary of this Tf even when the font object comes from a cache.
			graphicState.FontDictionary = fontDictionary;

			if (this.fontCache.ContainsKey(uniqueKey))
			{
				currentFont = (CommandStream)this.fontCache[uniqueKey];
			}
			else
			{
				if (objectNum != 0)
				{
					// A hit in the shared cache returns at once without writing fontCache, so
					// later Tf calls with this name check the shared cache again.
					if (this.fontObjectCache.ContainsKey(objectNum))
					{
						return (CommandStream)this.fontObjectCache[objectNum];
					}
				}

			    PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFontsEntry = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcsEntry = fontDictionary[PdfNames.CharProcs];

				// With a Subtype, the first matched value uses the same builder as dictionaries
				// with DescendantFonts, and the fifth uses the CharProcs builder. Every other
				// value, listed or not, uses FindView. Without a Subtype, CharProcs is checked
				// before DescendantFonts.
				if (subtype != null)
				{
					if (subtype.Value == AddinLayout.EditConnection(3163))
					{
						currentFont = ReferenceResolver.EditConnection(fontDictionary, this.firstUserData);
					}
					else if (subtype.Value == AddinLayout.EditConnection(3176))
					{
						currentFont = ReferenceResolver.FindView(fontDictionary, this.firstUserData);
					}
					else if (subtype.Value == AddinLayout.EditConnection(3189))
					{
						currentFont = ReferenceResolver.FindView(fontDictionary, this.firstUserData);
					}
					else if (subtype.Value == AddinLayout.EditConnection(3206))
					{
						currentFont = ReferenceResolver.FindView(fontDictionary, this.firstUserData);
					}
					else if (subtype.Value == AddinLayout.EditConnection(3225))
					{
						currentFont = ReferenceResolver.RegisterAssembly(fontDictionary);
					}
					else
					{
						currentFont = ReferenceResolver.FindView(fontDictionary, this.firstUserData);
					}
				}
				else if (charProcsEntry != null)
				{
					currentFont = ReferenceResolver.RegisterAssembly(fontDictionary);
				}
				else if (descendantFontsEntry != null)
				{
					currentFont = ReferenceResolver.EditConnection(fontDictionary, this.firstUserData);
				}
				else
				{
					currentFont = ReferenceResolver.FindView(fontDictionary, this.firstUserData);
				}

				// A null result is not cached, so the same name is tried again on the next Tf.
				if (currentFont != null)
				{
					this.fontCache[uniqueKey] = currentFont;

					if (objectNum != 0)
					{
						this.fontObjectCache[objectNum] = currentFont;
					}
				}
			}

			return currentFont;
		}

        /// <summary>
        /// Lays out a Tj string or a TJ array into a new glyph list on the top state, then hands
        /// the state to previousSyncObject. Without a font nothing happens, not even a new list,
        /// and array entries other than strings and numbers are skipped.
        /// </summary>
        private void ShowText(PdfCosObject textObject)
		{
			PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

            if (state.CheckDevice == null)
            {
                return;
            }

			// A fresh list for each Tj or TJ, so previousSyncObject receives only the glyphs of
			// this show; ShowGlyph also uses an empty list to detect the first glyph.
			state.TestDevice = new List<GlyphDisplayContext>();

            if (textObject.Type == PdfCosObjectType.Array)
            {
                PdfCosArray textArray = textObject as PdfCosArray;

                for (int i = 0; i < textArray.Length; i++)
                {
                    if (textArray[i].Type == PdfCosObjectType.String)
                    {
						this.ShowString(state, (PdfCosString)textArray[i]);
                    }
					else if (textArray[i].Type == PdfCosObjectType.Number)
					{
						// A number adjusts the position by thousandths of the font size. Example:
						// -250 with FontSize 12 gives +3, which moves the next glyph 3 units along
						// the writing direction, while 250 gives -3.
						PdfCosNumber n = (PdfCosNumber)textArray[i];

						//the negative sign is so that positive number moves the text left
						//and negative numbers move the text right. This is a 
						//normalization process.
						this.AdvanceText(state, -n.Value * state.FontSize * 0.001);
					}
                }
            }
            else if (textObject.Type == PdfCosObjectType.String)
            {
                PdfCosString sString = textObject as PdfCosString;
				this.ShowString(state, sString);
            }

			this.previousSyncObject(state);
			this.currentPath.AttachConfig();
		}

		/// <summary>
		/// Walks the string's raw bytes one character code at a time. The font's NavigateDrive
		/// decodes a code and its byte length at each offset and maps it to a glyph value. Codes
		/// that map to a negative result draw nothing and add no glyph advance, but a single-byte
		/// code 32 still adds word spacing. Example: the bytes a, space, b in a one-byte encoding
		/// take three steps, and WordSpacing is added after the second.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] rawData = text.BinaryValue;

			int firstCharByteIndex = 0;
			int firstCharCode;
			int firstCharCodeLength;
			int searchResult = -1;

			while (firstCharByteIndex < rawData.Length)
			{
				firstCharCode = state.CheckDevice.NavigateDrive.HideReference(rawData, firstCharByteIndex, out firstCharCodeLength);
				searchResult = state.CheckDevice.NavigateDrive.ShowDatabase(firstCharCode);

				if (searchResult >= 0)
				{
					ShowGlyph(state, searchResult);
				}

				if ((firstCharCode == 32) && (firstCharCodeLength == 1))
				{
					this.AdvanceText(state, state.WordSpacing);
				}

				// Progress depends on HideReference returning a positive length for each code.
				firstCharByteIndex += firstCharCodeLength;
			}
		}

        /// <summary>
        /// With ClosePane set, the shift is along x and multiplied by HorizontalScaling; otherwise
        /// it is along y and unscaled. Only AddTeltanex moves, so Tlm and the line start stay where
        /// they are. Example: offset 3 with scaling 0.5 moves x by 1.5.
        /// </summary>
        private void AdvanceText(PdfRenderingGraphicsState state, double offset)
        {
            if (state.CheckDevice.ClosePane)
            {
                state.AddTeltanex.Translate(offset * state.HorizontalScaling, 0);
            }
            else
            {
                state.AddTeltanex.Translate(0, offset);
            }
        }

		/// <summary>
		/// Places one glyph at the text position held in AddTeltanex, adds it to the state's glyph
		/// list, builds its outline when the font allows it, and advances AddTeltanex by the glyph
		/// width plus character spacing. For fonts without ClosePane, the position is first shifted
		/// by a metric offset and later restored from a saved copy before the vertical advance, so
		/// the offset never accumulates.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int charCode)
		{
			//multiple font size times scaling factor
			PdfMatrix textMatrix = new PdfMatrix(
				state.FontSize * state.HorizontalScaling, 0,
				0, state.FontSize, 0, state.TextRise);

			// SelectDeployment's result is what is stored as the glyph index and handed to the
			// outline builder.
			int currWidthValue = state.CheckDevice.SelectDeployment(charCode);

			PdfMatrix charPattern = null;

			// Without ClosePane, metric entries 3 and 4 are per-thousand offsets scaled by the
			// font size. Example: 500 and 880 at size 10 shift the position by -5 and -8.8.
			if (!state.CheckDevice.ClosePane)
			{
				charPattern = new PdfMatrix(state.AddTeltanex);
				state.CheckDevice.DisconnectWindow(charCode, this.glyphMetrics);

				double xoffset = this.glyphMetrics[3] * 0.001;
				double yoffset = this.glyphMetrics[4] * 0.001;

				//must include font size
				double xoffsetf = xoffset * state.FontSize;
				double yoffsetf = yoffset * state.FontSize;

				state.AddTeltanex.Translate(-xoffsetf, -yoffsetf);
			}

			// textToUserMatrix combines the current text position with the size, scaling and rise
			// matrix; its translation gives the glyph's X and Y.
			PdfMatrix textToUserMatrix = new PdfMatrix(state.AddTeltanex);
			textToUserMatrix.Multiply(textMatrix);

            // The first glyph of a show keeps the linear part of that matrix in DisposeTextFile,
            // with the translation zeroed; later glyphs only record their positions.
            if (state.TestDevice.Count == 0)
            {
                state.DisposeTextFile = new PdfMatrix(textToUserMatrix);
                state.DisposeTextFile.TX = 0;
                state.DisposeTextFile.TY = 0;
            }

			GlyphDisplayContext glyphContext = new GlyphDisplayContext();
			glyphContext.GlyphIndex = currWidthValue;
			glyphContext.X = textToUserMatrix.TX;
			glyphContext.Y = textToUserMatrix.TY;

			state.TestDevice.Add(glyphContext);

			// FindForm refills glyphMetrics, and entry 2 is taken as the glyph width in glyph
			// space.
			bool found = state.CheckDevice.FindForm(charCode, this.glyphMetrics);
            double wx = this.glyphMetrics[2];//width in terms of glyph space

            // No outline is built when the font's RebuildTextFile reports rootSession, nor for
            // code 32 with glyph value 0 when NavigateDrive.ShowQueue equals the expected name. A
            // font whose BaseFont equals a fixed name gets width 0 for the outline call.
            if (state.CheckDevice.EditIcon.RebuildTextFile.SaveNetwork != TextFileResolver.rootSession)
            {
				if (!(charCode == 32 && currWidthValue == 0 && state.CheckDevice.NavigateDrive.ShowQueue == AddinLayout.EditConnection(3238)))
				{
					string fontBaseName = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

					if (fontBaseName == AddinLayout.EditConnection(3271))
					{
						wx = 0;
					}

					this.currentPath.AttachConfig();
					GlyphDefinition vg = state.CheckDevice.EditIcon.RebuildTextFile.IncreaseMethod(currWidthValue, state.CheckDevice, wx, this.currentPath);
					glyphContext.VectorGlyph = vg;
				}
            }

			// The horizontal advance is (width × 0.001 × size + character spacing) × horizontal
			// scaling, and ShowString adds word spacing separately. It reads glyphMetrics[2]
			// directly, so a width zeroed for the outline does not change the advance. Example:
			// width 500, size 12, spacing 1 and scaling 1 move x by 7.
			if (state.CheckDevice.ClosePane)
			{
				double wordSpacingHeight = 0;

				double dxHeight = (this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.AddTeltanex.Translate(dxHeight, wordSpacingHeight);
			}
			else
			{
				// DisconnectWindow refills glyphMetrics, so entry 2 here comes from that call, not
				// from FindForm. The saved position is restored before moving along y by width ×
				// 0.001 × size + character spacing, without horizontal scaling.
				state.CheckDevice.DisconnectWindow(charCode, this.glyphMetrics);

				double dyHeight = (this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing);
				state.AddTeltanex = charPattern;
				state.AddTeltanex.Translate(0, dyHeight);
			}
		}

		/// <summary>
		/// Decides visibility for the properties dictionary of one BDC, and everything is visible
		/// when there is no optional content configuration. A Type matching the first expected
		/// value is checked as one group. A Type matching the second is a membership dictionary
		/// whose OCGs may be an array or a single dictionary, combined by its P policy; any other
		/// Type is visible.
		/// </summary>
		internal bool DeleteQueue(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool visible = true;

			if (this.optionalContentProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");

				if (type == AddinLayout.EditConnection(3286))
				{
					visible = this.IsGroupVisible(properties, target);
				}
				else if (type == AddinLayout.EditConnection(3295))
				{
					PdfCosArray arrayOcg = properties[PdfNames.OCGs] as PdfCosArray;

					if (arrayOcg == null)
					{
						PdfCosDictionary dictOcg = properties[PdfNames.OCGs] as PdfCosDictionary;

						if (dictOcg != null)
						{
							arrayOcg = new PdfCosArray();
							arrayOcg.Add(dictOcg);
						}
					}

					if (arrayOcg != null)
					{
						// An empty OCGs array gives true for the AND-based policies and false for
						// the OR-based ones, before any negation.
						bool[] oCGVisible = new bool[arrayOcg.Length];

						for (int i = 0; i < arrayOcg.Length; i++)
						{
							oCGVisible[i] = this.IsGroupVisible(arrayOcg[i] as PdfCosDictionary, target);
						}

						// When P is absent, its default equals the value of the any-visible
						// branch. For groups [true, false], the four branches give: all visible
						// false, any visible true, none visible false, not all visible true. An
						// unrecognised P leaves visible true.
						string policy = properties.GetKeyValueAsString(PdfNames.P, AddinLayout.EditConnection(3306));

						if (policy == AddinLayout.EditConnection(3319))
						{
							visible = true;

							for (int i = 0; i < oCGVisible.Length; i++)
							{
								visible &= oCGVisible[i];
							}
						}
						else if (policy == AddinLayout.EditConnection(3306))
						{
							visible = false;

							for (int i = 0; i < oCGVisible.Length; i++)
							{
								visible |= oCGVisible[i];
							}
						}
						else if (policy == AddinLayout.EditConnection(3332))
						{
							visible = false;

							for (int i = 0; i < oCGVisible.Length; i++)
							{
								visible |= oCGVisible[i];
							}

							visible = !visible;
						}
						else if (policy == AddinLayout.EditConnection(3347))
						{
							visible = true;

							for (int i = 0; i < oCGVisible.Length; i++)
							{
								visible &= oCGVisible[i];
							}

							visible = !visible;
						}
					}
				}
			}

			return visible;
		}

		/// <summary>
		/// Computes one group's visibility in steps, each later source overriding the earlier ones:
		/// the group's own ViewState key, which can only turn it on, then Usage View, then Usage
		/// Print or Export for those targets. Each source changes the result only when its state
		/// string matches one of two expected values, and with no match anywhere the group is
		/// hidden. Example: a group whose View entry makes it visible and whose Print entry hides
		/// it is hidden for Print and, with no Export entry, visible for Export.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			// Target None shows every group, whatever its entries say.
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}

			bool visible = false;
			string state = group.GetKeyValueAsString(PdfCustomNames.ViewState, "");

			if (state == AddinLayout.EditConnection(3362))
			{
				visible = true;
			}

			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;

				if (view != null)
				{
					state = view.GetKeyValueAsString(PdfNames.ViewState, "");

					if (state == AddinLayout.EditConnection(3362))
					{
						visible = true;
					}
					else if (state == AddinLayout.EditConnection(3369))
					{
						visible = false;
					}
				}

				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;

						if (print != null)
						{
							state = print.GetKeyValueAsString(PdfNames.PrintState, "");

							if (state == AddinLayout.EditConnection(3362))
							{
								visible = true;
							}
							else if (state == AddinLayout.EditConnection(3369))
							{
								visible = false;
							}
						}
						break;

					case PdfLayerRenderTarget.Export:
						PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;

						if (export != null)
						{
							state = export.GetKeyValueAsString(PdfNames.ExportState, "");

							if (state == AddinLayout.EditConnection(3362))
							{
								visible = true;
							}
							else if (state == AddinLayout.EditConnection(3369))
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
