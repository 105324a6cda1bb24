/*
 * Interprets a page content stream one operator at a time on top of PdfContentParser. It keeps a
 * stack of PdfRenderingGraphicsState objects, a path under construction and a pending clip, and
 * hands stroke, fill, clip, shading, image, form and text results to delegate fields that the
 * owner assigns. HandleOperator is the single entry point: state operators change the top of
 * graphicsState, path operators build currentPath, and painting operators pass currentPath to a
 * callback, apply any pending clip, then reset the path. Marked-content operators drive a
 * visibility stack, and DisposeFunction and IsGroupVisible decide whether a property list is shown
 * for the chosen PdfLayerRenderTarget. Fonts come from LoadFont through a per-instance cache and a
 * shared cache, and text showing runs RenderText, ShowGlyphs and RenderGlyph to collect positioned
 * glyphs per operator.
 */
using System;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	//! \cond INTERNAL
	/// <exlude/>
	internal partial class ConditionSerializer : PdfContentParser
	{

		/// <summary>
		/// Page number stamped into each PdfRenderingError this instance records.
		/// </summary>
		private int pageIndex;

		/// <summary>
		/// Recycled states: a Q pushes the popped state here and CreateGraphicsState pops from here
		/// before allocating, so repeated q/Q pairs reuse the same objects instead of creating new
		/// ones.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;

		/// <summary>
		/// The list is owned by the caller and shared with it; this class only appends to it.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;

		private bool renderFlag;

		private int renderOptions;

		/// <summary>
		/// When null, DisposeFunction reports every property list as visible, whatever the layer
		/// target.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;

		/// <summary>
		/// Undefined switches marked-content visibility tracking off, so BDC, BMC and EMC change
		/// nothing. Print and Export select which usage state IsGroupVisible consults.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;

		/// <summary>
		/// Holds one entry per open marked-content span while a layer target is set; the top entry
		/// is the effective visibility inside that span.
		/// </summary>
		private Stack<bool> visibilityStack;

		/// <summary>
		/// Gates the painting, image, shading, XObject and text-showing branches. BDC combines it
		/// by AND, so content nested in a hidden span stays hidden even when an inner group is on.
		/// </summary>
		private bool isVisible;

		private string instanceId;

		/// <summary>
		/// Scratch buffer shared by all glyphs: ChangeStream and GenerateLine write into it, and
		/// RenderGlyph reads indices 2, 3 and 4 right after each call, so no value is expected to
		/// survive to a later call.
		/// </summary>
		private double[] glyphMetrics;

		/// <summary>
		/// One path object is reused for the whole stream; ResetPath clears it after each painting
		/// or n operator instead of allocating a new one.
		/// </summary>
		private ExtensibleGraphicPath currentPath;

		/// <summary>
		/// Set by W or W* and consumed by the next painting or n operator; null means no clip is
		/// waiting. It refers to currentPath itself, not to a separate path.
		/// </summary>
		private ExtensibleGraphicPath pendingClipPath;

		/// <summary>
		/// Fill rule that goes with pendingClipPath: Winding for W, Alternate for W*.
		/// </summary>
		private PdfFillMode pendingClipFillMode;

		/// <summary>
		/// Exposed through OpenToolbox; the nested constructor seeds it from parentState.ClipDepth.
		/// </summary>
		private int clipDepth;

		/// <summary>
		/// Incremented at each BT and written into the state's UnregisterVector, giving each text
		/// object a running number; exposed through ClearFunction.
		/// </summary>
		private int textObjectCount;

		/// <summary>
		/// Passed to PdfImageDecoder.Decode for image XObjects and to HandleInlineImage for inline
		/// images; set through CheckMenuItem.
		/// </summary>
		protected PdfImageDecoderContext imageDecoder;

		/// <summary>
		/// Both constructors start at IgnorePageContentErrors; EditDirectory changes it. Every
		/// error path in this class branches on this value to choose between throwing and
		/// recording.
		/// </summary>
		private PdfRenderingErrorHandling renderingErrorHandling;

		/// <summary>
		/// Per-instance cache of color spaces keyed by string.
		/// </summary>
		private Dictionary<string, PdfColorSpace> colorSpaceCache;

		/// <summary>
		/// Per-instance font cache keyed by "/" plus the font resource name, so it is consulted
		/// only after the resource lookup in LoadFont.
		/// </summary>
		private Dictionary<string, object> fontCache;

		/// <summary>
		/// Supplied by the caller and keyed by the font dictionary's original object number, so
		/// parsers sharing it reuse one font object for the same indirect font.
		/// </summary>
		private Dictionary<long, object> sharedFontCache;

		//! \endcond

		/// <exlude/>
		internal ConditionSerializer(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderOptions) : base(null, content)
		{
			instanceId = Guid.NewGuid().ToString();

            // The base constructor leaves one state on graphicsState; swapping it for a
            // PdfRenderingGraphicsState lets the later casts with `as PdfRenderingGraphicsState`
            // return a usable object. Pop on an empty stack would throw, so this relies on that
            // base state being present.
            graphicsState.Pop();
            graphicsState.Push(new PdfRenderingGraphicsState());
			currentPath = new ExtensibleGraphicPath();
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();

			this.sharedFontCache = sharedFontCache;
			// Sized to 64 for the font metric calls that fill it; this class reads only indices 2
			// to 4.
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectCount = 0;
			renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			// Visibility starts with no open span and everything visible.
			this.visibilityStack = new Stack<bool>();
			isVisible = true;
			this.renderFlag = renderFlag;
			// Created after the push above; this constructor does not go through
			// CreateGraphicsState, so the pool is not needed earlier.
			graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderOptions = renderOptions;
		}

		/// <exlude/>
        internal ConditionSerializer(PdfRenderingGraphicsState parentState, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderOptions) : base(null, parentState, content)
		{
            // Must come before the CreateGraphicsState call below, which reads graphicsStatePool
            // and would throw on a null pool.
            graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			instanceId = Guid.NewGuid().ToString();

            graphicsState.Pop();
            // The nested parser starts from a state filled from parentState by
            // UpdateFromGraphicsState, rather than from the defaults the other constructor uses.
            graphicsState.Push(CreateGraphicsState(parentState));

			currentPath = new ExtensibleGraphicPath();
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();

			this.sharedFontCache = sharedFontCache;
			glyphMetrics = new double[64];
			// Clip depth and text object numbering continue from the parent state, so BT inside
			// nested content keeps counting from the parent's UnregisterVector.
			clipDepth = parentState.ClipDepth;
			textObjectCount = parentState.UnregisterVector;
			renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			visibilityStack = new Stack<bool>();
			isVisible = true;
			this.renderFlag = renderFlag;
			this.renderOptions = renderOptions;
		}

		/// <exlude/>
        internal int OpenToolbox
        {
            get { return clipDepth; }
            set { clipDepth = value; }
        }
		/// <exlude/>
		internal int ClearFunction
		{
			get { return textObjectCount; }
			set { textObjectCount = value; }
		}
		/// <exlude/>
		internal PdfImageDecoderContext CheckMenuItem
		{
			get { return imageDecoder; }
			set { imageDecoder = value; }
		}
		/// <exlude/>
        internal PdfRenderingErrorHandling EditDirectory
        {
			get { return renderingErrorHandling; }
            set { renderingErrorHandling = value; }
        }
		/// <exlude/>
		internal PdfFontSubstitution childVariable;
		/// <exlude/>
		internal DiskDictionary @lock;
		/// <exlude/>
		internal DeviceScope nextLock;
		/// <exlude/>
		internal DeploymentSet urlToken;
		/// <exlude/>
		internal ToolboxDesigner handlerID;
		/// <exlude/>
		internal TextFileSerializer nextFilter;
		/// <exlude/>
		internal AssistantEditor idCache;
		/// <exlude/>
		internal AspectLayout containerList;
		/// <exlude/>
		internal WindowToken lineLength;
		/// <exlude/>
		internal VectorContext categoryPosition;
		/// <exlude/>
		internal PathScope lockAvailable;
		/// <exlude/>
		internal PathScope generatorInitialized;
		/// <exlude/>
		internal DockingPaneEventArgs timerHandle;
		/// <exlude/>
		internal AssistantHelper captionDisposed;
		/// <exlude/>
		internal ToolbarInfo wrapperCount;

        /// <summary>
        /// Returns a state filled from source, reusing a pooled object when one is available.
        /// Pooled objects are states popped by an earlier Q, so any reference kept to a state after
        /// its Q will see that object refilled when a later q reuses it.
        /// </summary>
        private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState source)
        {
			PdfRenderingGraphicsState result;

            if (this.graphicsStatePool.Count == 0)
            {
                result = new PdfRenderingGraphicsState();
            }
            else
            {
                result = this.graphicsStatePool.Pop();
            }

            // Runs for both fresh and pooled objects, so a reused state is refilled from source
            // before it is pushed.
            result.UpdateFromGraphicsState(source);

            return result;
        }

		/// <summary>
		/// Called after every painting and n operator. It clears pendingClipPath together with the
		/// path geometry, so an unconsumed clip never carries over to the next path.
		/// </summary>
		private void ResetPath()
		{
			pendingClipPath = null;
			currentPath.BuildProject();
		}

		/// <summary>
		/// Operand slot 0 is skipped; real operands start at index 1, as in every operator branch
		/// here. Count is trimmed to whichever side is shorter: with 3 operands plus slot 0 (length
		/// 4) and a 3-slot target, indices 1..3 are copied. With 2 operands and a 4-slot target,
		/// only 2 are copied and the rest stay 0. With only slot 0, nothing is copied.
		/// </summary>
		private static void CopyColorOperands(double[] source, double[] target)
		{
			int count = Math.Min(target.Length, source.Length - 1);
			if (count > 0)
			{
				Array.Copy(source, 1, target, 0, count);
			}
		}

		//! \cond INTERNAL
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// IsValidOperator comes from the base parser. On failure the operator is never
			// dispatched, because all dispatch lives in the else branch; renderingErrorHandling
			// only decides whether an error is recorded, thrown, or both.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
                string errorMessage = string.Format(Resources.GetString(Resources.Strings.Rendering_InvalidPageContentStreamOperatorWithOperands), op, doubleOperands[0], objectOperands.Count);

				if (renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || renderingErrorHandling == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(errorMessage);
				}
				else
				{
					PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
					renderingErrors.Add(renderingError);
					if (renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(renderingError.Message);
					}
				}
			}
			else
			{
				// Marked-content bookkeeping is its own if-chain. These operators also fall into
				// the second chain below, where, as defined enum values without a branch, they
				// match nothing.
				if (op == PdfContentStreamOperatorType.BeginMarkedContent)
				{
					if (layerRenderTarget != PdfLayerRenderTarget.Undefined)
					{
						// Stays true unless the BDC is tagged with the optional-content name and
						// its second operand is a name with a property resource. Any other BDC
						// keeps the current visibility but still pushes an entry for its EMC.
						bool visited = true;
						if (objectOperands.Count > 1)
						{
							PdfCosName type = objectOperands[0] as PdfCosName;
							if (type != null)
							{
								if (type.Value == Resources.GetString(Resources.Strings.Rendering_OptionalContentsProperty))
								{
									PdfCosName propertyList = objectOperands[1] as PdfCosName;
									if (propertyList != null)
                                    {
                                        PdfCosDictionary propertyListResource = (context as PdfContentStreamContainer).GetPropertyResource(propertyList);
										if (propertyListResource != null)
										{
											visited = DisposeFunction(propertyListResource, layerRenderTarget);
										}
									}
								}
							}
						}
						// AND with the enclosing visibility: an outer hidden span (false) with an
						// inner visible group (true) gives false, so nesting can hide but never
						// reveal.
						isVisible &= visited;
						visibilityStack.Push(isVisible);
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
				{
					if (layerRenderTarget != PdfLayerRenderTarget.Undefined)
					{
						// BMC pushes the enclosing visibility, or true when no span is open, so
						// the matching EMC has an entry to pop; isVisible itself is left as it is.
						bool visited = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
						visibilityStack.Push(visited);
					}
				}
				else if (op == PdfContentStreamOperatorType.EndMarkedContent)
				{
					if (layerRenderTarget != PdfLayerRenderTarget.Undefined)
					{
						// An EMC with nothing to pop is tolerated and leaves the stack empty.
						if (visibilityStack.Count > 0)
                        {
                            visibilityStack.Pop();
						}
						// After popping, visibility reverts to the enclosing span's value, or true
						// once every span is closed.
						isVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
					}
				}

				// The text-level save is handled exactly like q. A copy of the current top is
				// pushed, and nextFilter receives the new top after the push.
				if ((op == PdfContentStreamOperatorType.SaveGraphicsState) || (op == PdfContentStreamOperatorType.TextSaveGraphicsState))
				{
					var oldGraphicsState = graphicsState.Peek();
					graphicsState.Push(CreateGraphicsState(oldGraphicsState as PdfRenderingGraphicsState));
					nextFilter(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
                {
					// A Q discards a W clip that no painting or n operator has consumed yet.
					pendingClipPath = null;
					// The bottom state is never popped; a Q with only one state on the stack is
					// reported as too many restores.
					if (graphicsState.Count > 1)
					{
						var current = graphicsState.Peek();
						graphicsState.Pop();
						// The popped state goes to the pool for reuse, and idCache is called with
						// the state that becomes current.
						graphicsStatePool.Push(current as PdfRenderingGraphicsState);
						current = graphicsState.Peek();
						idCache(current as PdfRenderingGraphicsState);
					}
					else
					{
                        if (renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || renderingErrorHandling == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(Resources.GetString(Resources.Strings.Rendering_InvalidPageContentCannotPerformGraphicsStateRestore));
						}
						else
						{
							PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, Resources.GetString(Resources.Strings.Rendering_InvalidPageContentCannotPerformGraphicsStateRestore));
							renderingErrors.Add(renderingError);
							if (renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(renderingError.Message);
							}
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetGraphicsStateParams)
				{
					// When the ExtGState name has no resource, ApplyGraphicsStateParameters
					// changes nothing.
					PdfCosName graphicsStateName = objectOperands[0] as PdfCosName;

					ApplyGraphicsStateParameters(graphicsStateName, graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.SetColorSpaceStroking)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					RebuildCommand(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SetColorSpaceNonStroking)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					ClearPartition(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokingColor)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// The array is sized by the current stroke space's component count, not by the
					// operand count. For DeviceCMYK that is 4 slots, and CopyColorOperands trims
					// or zero-fills to fit.
					double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
					gs.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokingColorExtended)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// With no stroke color space set, SCN changes nothing.
					if (gs.StrokeColorSpace != null)
					{
						if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							gs.StrokeColorSpaceID = objectOperands[0].ToString();
							var patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								// A missing PatternType reads as 0, so neither branch runs and
								// only the ID is recorded. A missing PaintType reads as 1, so
								// color operands are copied only when PaintType is explicitly 2.
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (patternType == 1)
								{
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										// Four slots whatever the pattern's underlying space, so
										// up to four operands after slot 0 are kept.
										double[] operands = new double[4];

										CopyColorOperands(doubleOperands, operands);
                                        gs.StrokeColor = operands;
									}
									// The flag is true for stroking here; the fill branch passes
									// false to the same callback.
									captionDisposed(patternResource, gs, true);
								}
								else if (patternType == 2)
								{
									// For pattern type 2, CreateShading receives the pattern
									// dictionary itself and takes its Matrix and Shading entries
									// from it.
									gs.StrokePattern = new GraphicPattern();
									gs.StrokePattern.Shading = CreateShading(gs, patternResource);
								}
							}
						}
                        else
                        {
                            // A non-pattern space takes operands exactly as SC does.
                            double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];

                            CopyColorOperands(doubleOperands, operands);
                            gs.StrokeColor = operands;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetNonStrokingColor)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.FillColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
					gs.FillColor = operands;
                }
				else if (op == PdfContentStreamOperatorType.SetNonStrokingColorExtended)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// Fill-side mirror of SCN above: a null fill space makes scn change nothing,
					// and pattern handling matches the stroke branch with FillColor, FillPattern
					// and the false flag.
					if (gs.FillColorSpace != null)
					{
						if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							gs.FillColorSpaceID = objectOperands[0].ToString();
							var patternResource = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (patternResource != null)
							{
								int patternType = (int)patternResource.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (patternType == 1)
								{
									if ((int)patternResource.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] operands = new double[4];

										CopyColorOperands(doubleOperands, operands);
                                        gs.FillColor = operands;
									}
									captionDisposed(patternResource, gs as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(gs as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(gs, patternResource);
								}
							}
						}
                        else
                        {
                            double[] operands = new double[gs.FillColorSpace.ColorComponentCount];

                            CopyColorOperands(doubleOperands, operands);
                            gs.FillColor = operands;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetStrokingColorRGB)
				{
					// The color space is switched before ColorComponentCount is read, so the array
					// is sized by whatever stroke space RebuildCommand leaves in place. For "0.2
					// 0.4 0.6 RG" that gives three slots.
					RebuildCommand(PdfNames.DeviceRGB);
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
                    gs.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetNonStrokingColorRGB)
				{
					// Same order as RG, using ClearPartition for the fill side.
					ClearPartition(PdfNames.DeviceRGB);
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.FillColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
					gs.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokingColorCMYK)
				{
                    // CMYK setters follow the RG pattern: the space is set first, then the
                    // operands are copied.
                    RebuildCommand(PdfNames.DeviceCMYK);
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
                    gs.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetNonStrokingColorCMYK)
				{
					ClearPartition(PdfNames.DeviceCMYK);
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.FillColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
					gs.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetStrokingColorGray)
				{
					// Gray setters follow the same pattern with DeviceGray.
					RebuildCommand(PdfNames.DeviceGray);
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.StrokeColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
                    gs.StrokeColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.SetNonStrokingColorGray)
				{
                    ClearPartition(PdfNames.DeviceGray);
                    PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					double[] operands = new double[gs.FillColorSpace.ColorComponentCount];

					CopyColorOperands(doubleOperands, operands);
					gs.FillColor = operands;
				}
				else if (op == PdfContentStreamOperatorType.Concat)
				{
					// Operands 1 to 6 are the six matrix numbers a to f of the cm operator.
					PdfMatrix newCtm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					// The CTM is multiplied in place on the top state. Each q pushes a separate
					// state, so a later Q returns to the CTM from before this cm.
					graphicsState.Peek().CTM.Multiply(newCtm, false);
				}
				else if (op == PdfContentStreamOperatorType.MoveTo)
				{
					currentPath.AddFunction(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.LineTo)
				{
					currentPath.LoadTextFile(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.AppendRectangle)
				{
					// For "10 20 100 50 re" the corners are (10,20), (110,20), (110,70) and
					// (10,70).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];

					currentPath.AddFunction(x, y);
					currentPath.LoadTextFile(x + width, y);
					currentPath.LoadTextFile(x + width, y + height);
					currentPath.LoadTextFile(x, y + height);
					// ClearImage is the same call the h operator makes; DisableActivator then
					// receives the rectangle's start point.
					currentPath.ClearImage();
					currentPath.DisableActivator(x, y);
				}
				else if (op == PdfContentStreamOperatorType.CurveTo)
				{
					// c takes three points, while v and y below take two each and go to
					// DeleteRegistry and EditAspect respectively.
					currentPath.CleanXmlFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.CurveToV)
				{
					currentPath.DeleteRegistry(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.CurveToY)
				{
					currentPath.EditAspect(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.ClosePath)
				{
					currentPath.ClearImage();
				}
				else if (op == PdfContentStreamOperatorType.EndPath)
				{
                    // n paints nothing but still applies a pending clip, and it does so whether or
                    // not the content is visible.
                    if (pendingClipPath != null)
                    {
                        handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
                        pendingClipPath = null;
                    }
                    ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.SetLineWidth)
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLineJoin)
				{
					graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetLineCap)
				{
					graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.SetDashPattern)
				{
					PdfGraphicsState gs = graphicsState.Peek();
					gs.DashPhase = doubleOperands[1];
					gs.DashPattern = StubSite.QuoteXmlFile(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.StrokePath)
				{
					// Painting comes before the pending clip is applied, so a W issued before S
					// does not clip this stroke. PDF likewise has the clipping path change take
					// effect only after the painting operator.
					if (isVisible)
					{
						@lock(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						// The pending clip is applied only inside the visible branch, so a W n
						// pair inside a hidden layer still clips through EndPath, while W f in a
						// hidden layer drops the clip in ResetPath.
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
                {
					if (isVisible)
					{
						// s closes the current subpath before stroking, the same way h does.
						currentPath.ClearImage();
						@lock(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if ((op == PdfContentStreamOperatorType.FillPathNonZero) || (op == PdfContentStreamOperatorType.FillPathNonZeroCompat))
				{
					if (isVisible)
					{
						// Winding is the nonzero rule used by f and F; f* below uses Alternate for
						// even-odd.
						nextLock(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.FillPathEvenOdd)
                {
					if (isVisible)
					{
						nextLock(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathNonZero)
				{
					if (isVisible)
                    {
						// b and b* close first, then send the path to the fill-and-stroke callback
						// with Winding or Alternate; B and B* skip the close.
						currentPath.ClearImage();
						urlToken(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathEvenOdd)
                {
					if (isVisible)
                    {
						currentPath.ClearImage();
						urlToken(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.FillAndStrokePathNonZero)
                {
					if (isVisible)
					{
						urlToken(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.FillAndStrokePathEvenOdd)
				{
					if (isVisible)
                    {
						urlToken(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
						if (pendingClipPath != null)
						{
							handlerID(pendingClipPath, graphicsState.Peek() as PdfRenderingGraphicsState, pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.ModifyCurrentClippingPath)
				{
					// A path of exactly two points whose first operator code is 0 leaves any
					// earlier clip request as it was and returns without setting a new one.
					if (currentPath.PointsCount == 2)
					{
						if (currentPath.Operators[currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}
					// The clip stores a reference to the current path object, not a copy. A painting
					// operator consumes it first; in hidden content ResetPath drops it.
					pendingClipPath = currentPath;
					// W selects the nonzero rule; W* below selects Alternate.
					pendingClipFillMode = PdfFillMode.Winding;
				}
				else if (op == PdfContentStreamOperatorType.ModifyCurrentClippingPathEvenOdd)
                {
					if (currentPath.PointsCount == 2)
					{
						if (currentPath.Operators[currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}
					pendingClipPath = currentPath;
					pendingClipFillMode = PdfFillMode.Alternate;
				}
				else if (op == PdfContentStreamOperatorType.PaintShading)
				{
					if (isVisible)
					{
						// CreateShading looks the name up as a shading resource. Without a
						// PatternType entry, the shading gets an identity Matrix and a CTM made
						// from the current one.
						PdfCosName name = objectOperands[0] as PdfCosName;

						GraphicShading shading = CreateShading(graphicsState.Peek(), name);
						containerList(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
				}
				else if (op == PdfContentStreamOperatorType.XObjectInvoke)
				{
					// A hidden Do returns before the resource lookup, so a missing or broken
					// XObject in hidden content records no error.
					if (!isVisible)
					{
						return;
					}
					PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosObject xobject = (context as PdfContentStreamContainer).GetXObjectResource(name);
					if (xobject != null)
					{
						PdfCosStream xobjectStream = xobject as PdfCosStream;
						if (xobjectStream == null)
						{
							// A resource that is not a stream cannot be drawn. Depending on
							// renderingErrorHandling, an InvalidObjectType error is thrown or
							// recorded, and the operator then returns.
							switch (renderingErrorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(Resources.GetString(Resources.Strings.Rendering_InvalidXObjectType, name.Value));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, Resources.GetString(Resources.Strings.Rendering_InvalidXObjectType, name.Value));
									renderingErrors.Add(renderingError);
									if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}
									return;
								default:
									return;
							}
						}
						// Unlike the check above, the recording cases here break out of the
						// switch, so processing continues to the Subtype test with the empty
						// stream.
						if (xobjectStream.InternalStream == null || xobjectStream.InternalStream.Length == 0)
						{
							switch (renderingErrorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(Resources.GetString(Resources.Strings.Rendering_InvalidXObjectData, name.Value));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, Resources.GetString(Resources.Strings.Rendering_InvalidXObjectData, name.Value));
									renderingErrors.Add(renderingError);
									if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}
									break;
							}
						}
                        // An XObject without a name-valued Subtype is skipped silently, with no
                        // error recorded.
                        PdfCosName subtype = xobjectStream[PdfNames.Subtype] as PdfCosName;
						if (subtype == null)
						{
							return;
						}
						if (subtype.Value == Resources.GetString(Resources.Strings.Rendering_ImageProperty))
						{
							PdfVisualImage image = PdfImageDecoder.Decode(xobjectStream, true, true, false, imageDecoder);
							if (image != null)
							{
                                if (image.ImageStream != null)
                                {
                                    // Image masks go to generatorInitialized and other images to
                                    // lockAvailable. Each is wrapped in an ImageRenderingSurface
                                    // whose flag repeats IsImageMask.
                                    if (image.IsImageMask)
                                    {
                                        generatorInitialized(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                        return;
                                    }
                                    else
                                    {
										lockAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
										return;
                                    }
                                }
							}
							// Reached only when decoding returned null or an image with no
							// ImageStream.
							switch (renderingErrorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(Resources.GetString(Resources.Strings.Rendering_InvalidXObjectDataUnsupportedFormat, name.Value));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, Resources.GetString(Resources.Strings.Rendering_InvalidXObjectDataUnsupportedFormat, name.Value));
									renderingErrors.Add(renderingError);
									if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}
									break;
							}
						}
						else if (subtype.Value == Resources.GetString(Resources.Strings.Rendering_FormProperty))
						{
                            // Parent is set only for the duration of the form callback and then
                            // nulled, overwriting any Parent entry the stream had before.
                            xobjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
							timerHandle(xobjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                            xobjectStream[PdfNames.Parent] = null;
						}
					}
					else
					{
						// The name has no XObject resource; a MissingObject error is thrown or
						// recorded depending on renderingErrorHandling.
						switch (renderingErrorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(Resources.GetString(Resources.Strings.Rendering_InvalidPageContentXObjectMissing, name.Value));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, Resources.GetString(Resources.Strings.Rendering_InvalidPageContentXObjectMissing, name.Value));
								renderingErrors.Add(renderingError);
								if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginInlineImage)
				{
					// HandleInlineImage runs before the visibility test, so hidden inline images
					// still go through it; only the drawing is skipped.
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, imageDecoder);
					if (!isVisible)
					{
						return;
					}
					if (image != null)
					{
                        if (image.ImageStream != null)
                        {
                            if (image.IsImageMask)
                            {
                                generatorInitialized(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                return;
                            }
                            else
                            {
								lockAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
								return;
							}
                        }
					}
					switch (renderingErrorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(Resources.GetString(Resources.Strings.Rendering_InvalidXObjectDataInlineNotSupported));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, Resources.GetString(Resources.Strings.Rendering_InvalidXObjectDataInlineNotSupported));
							renderingErrors.Add(renderingError);
							if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(renderingError.Message);
							}
							break;
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
                {
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// On a fresh top-level instance the first BT stamps 1; a nested instance
					// continues from its parent's count.
					++textObjectCount;
					gs.UnregisterVector = textObjectCount;
					// Tm and Tlm share one matrix object after BT. Td, TD and T* later translate
					// Tlm in place and assign Tm a new matrix built from it, which separates the
					// two at the first line move.
					gs.Tm = new PdfMatrix();
					gs.Tlm = gs.Tm;
					// ChangeView is the matrix glyphs advance along; Tm and Tlm stay at the start
					// of the line.
					gs.ChangeView = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.EndText)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// A pending EditView path is sent to handlerID once, with Winding and the flag
					// true, and then cleared so a later ET does not apply it again.
					if (gs.EditView != null)
					{
						handlerID(gs.EditView, gs, PdfFillMode.Winding, true);
						gs.EditView = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.TextPosition)
				{
					// Tm sets both Tm and Tlm to the same new matrix, and ChangeView to a separate
					// one built from it.
					PdfMatrix tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					gs.Tm = tm;
					gs.Tlm = tm;
					gs.ChangeView = new PdfMatrix(tm);
                }
				else if (op == PdfContentStreamOperatorType.TextSetRenderMode)
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				}
                else if (op == PdfContentStreamOperatorType.TextSetHorizontalScaling)
                {
					// Tz is a percentage: 100 gives 1.0 and 50 gives 0.5, which RenderGlyph and
					// AdvanceTextPosition multiply into x distances.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
                else if (op == PdfContentStreamOperatorType.TextRise)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
                }
				else if (op == PdfContentStreamOperatorType.TextSetCharacterSpacing)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.TextSetWordSpacing)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
                }
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
                } 
				else if (op == PdfContentStreamOperatorType.Move)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // Td moves the line matrix in place; both Tm and ChangeView restart from the
                    // new line start.
                    gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.ChangeView = new PdfMatrix(gs.Tlm);
                }
				else if (op == PdfContentStreamOperatorType.MoveAndSetLead)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// TD also sets leading to the negated y offset: "0 -14 TD" makes TextLeading
					// 14, so later T* moves down 14 units.
					gs.TextLeading = -doubleOperands[2];
					gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.ChangeView = new PdfMatrix(gs.Tlm);
				} 
				else if (op == PdfContentStreamOperatorType.MoveToNextLine)
				{
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
					// Moves down by the current leading: with TextLeading 14, the line start drops
					// by 14.
					gs.Tlm.Translate(0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.ChangeView = new PdfMatrix(gs.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
                    // LoadFont also sets gs.FontDictionary. If it returns null, QuoteIcon is null
                    // and RenderText shows nothing for this state.
                    gs.QuoteIcon = LoadFont(gs, fontName);
					gs.FontSize = fontSize;
				}
				else if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowTextWithPositioning))
				{
					if (isVisible)
					{
						// Tj and TJ share RenderText, which tells a string from an array by the
						// operand's object type.
						RenderText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.MoveToNextLineShowText)
				{
					if (isVisible)
					{
						PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

						gs.Tlm.Translate(0, -gs.TextLeading);
						gs.Tm = new PdfMatrix(gs.Tlm);
						gs.ChangeView = new PdfMatrix(gs.Tlm);

						RenderText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.SetSpacingAndMoveToNextLineShowText)
				{
					if (isVisible)
					{
						PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;
						// Operand 1 is word spacing and operand 2 is character spacing; both are
						// stored before the line move and the text is shown.
						gs.WordSpacing = doubleOperands[1];
						gs.CharacterSpacing = doubleOperands[2];
						gs.Tlm.Translate(0, -gs.TextLeading);
						gs.Tm = new PdfMatrix(gs.Tlm);
						gs.ChangeView = new PdfMatrix(gs.Tlm);

						RenderText(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, Resources.GetString(Resources.Strings.Rendering_InvalidPageContentUnknownToken));
					switch (renderingErrorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						case PdfRenderingErrorHandling.ThrowException:
							throw new PdfInvalidPageContentException(Resources.GetString(Resources.Strings.Rendering_InvalidPageContentUnknownToken));
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							renderingErrors.Add(renderingError);

							if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(Resources.GetString(Resources.Strings.Rendering_InvalidPageContentUnknownToken));
							}
							break;
					}
				}
			}
		}

		public override void HandleEndParsing()
		{
		}
		//! \endcond

		private void ApplyGraphicsStateParameters(PdfCosName name, PdfGraphicsState gs)
		{
			// Each numeric key is read with the state's current value as its default, so an
			// ExtGState that omits LW, LC, LJ, ML, ca or CA leaves that setting unchanged.
			PdfCosDictionary graphicsState = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);
			if (graphicsState != null)
			{
				gs.LineWidth = graphicsState.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
				// The cast truncates toward zero, so a stored 1.7 becomes line cap 1.
				gs.LineCap = (PdfLineCap)graphicsState.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap);
				gs.LineJoin = (PdfLineJoin)graphicsState.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin);
				gs.MiterLimit = graphicsState.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);

				gs.FillAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
				gs.StrokeAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

				// A dictionary SMask is resolved into DetachDomain. A name SMask clears it only
				// when it matches the None resource string; any other name leaves the existing
				// mask.
				PdfCosDictionary softMask = graphicsState[PdfNames.SMask] as PdfCosDictionary;
				if (softMask != null)
				{
                    (gs as PdfRenderingGraphicsState).DetachDomain = GraphicSoftMask.ResolveProcess(softMask, renderOptions);
                }
				else
				{
					PdfCosName smaskName = graphicsState[PdfNames.SMask] as PdfCosName;
					if (smaskName != null)
					{
						if (smaskName.Value == Resources.GetString(Resources.Strings.Rendering_NoneProperty))
						{
							(gs as PdfRenderingGraphicsState).DetachDomain = null;
						}
					}
				}
                // lineLength is called after every ExtGState that resolves, whether or not any key
                // changed.
                lineLength.Invoke(gs as PdfRenderingGraphicsState);

                // Any failure here, such as a value that no PdfBlendMode member matches, is
                // swallowed. BlendMode then stays unchanged and categoryPosition is not called.
                try
				{
					string bm = graphicsState.GetKeyValueAsString(PdfNames.BM, Resources.GetString(Resources.Strings.Rendering_BlendModeProperty));
					// The Normal blend mode value is mapped to the default resource string before
					// parsing.
					if (bm == Resources.GetString(Resources.Strings.Rendering_BlendModeNormalProperty))
					{
						bm = Resources.GetString(Resources.Strings.Rendering_BlendModeProperty);
					}
					// The first character is dropped and the rest is parsed case-insensitively as
					// a PdfBlendMode member.
					gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
                    categoryPosition(gs as PdfRenderingGraphicsState);
                }
				catch
				{

				}
			}
		}

		private GraphicShading CreateShading(PdfGraphicsState gs, PdfCosName name)
		{

			// Resolves the name through the shading resources; a missing resource yields a null
			// shading.
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(name);
			return CreateShading(gs, shadingDictionary);
		}

		private GraphicShading CreateShading(PdfGraphicsState gs, PdfCosDictionary shadingDictionary)
		{
			// Accepts either a shading dictionary or a shading pattern dictionary, telling them
			// apart by a PatternType entry. Returns null when the dictionary or its Shading entry
			// is missing, or when SearchRegistry returns null.
			GraphicShading shading = null;
			PdfMatrix matrix = null;
			if (shadingDictionary != null)
			{
                // check for pattern
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					// The pattern Matrix is used only when the array converts to at least six
					// numbers; a shorter array is ignored and the current CTM is used instead.
					PdfCosArray arr = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (arr != null)
					{
						double[] m = StubSite.QuoteXmlFile(arr);
						if (m != null && m.Length >= 6)
						{
							matrix = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
						}
					}
					// From here on the pattern's Shading subdictionary is what gets built; if that
					// entry is missing, the result is null.
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shadingDictionary != null)
				{
                    shading = GraphicShading.SearchRegistry(shadingDictionary, renderOptions);

				}
			}
			if (shading != null)
			{
				if (matrix != null)
				{
                    // With a pattern matrix, Matrix and CTM both refer to that one PdfMatrix, and
                    // the graphics state's CTM is not used.
                    shading.Matrix = matrix;
                    shading.CTM = matrix;
				}
				else
				{
                    // Without a pattern matrix, the shading uses an identity Matrix and a CTM
                    // built from the current state's CTM.
                    shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(gs.CTM);
				}
			}
			return shading;
        }

		/// <summary>
		/// Resolves a font resource to a ContextConverter by checking the per-instance cache, then
		/// the shared cache by object number, and otherwise building one through RegistrySet
		/// according to Subtype. Non-null results are stored in both caches where a key exists.
		/// </summary>
		private ContextConverter LoadFont(PdfGraphicsState gs, PdfCosName fontName)
		{
			ContextConverter result = null;
            string path;
			long fontObjectNumber = 0;

			// The cache key is the resource name with a leading slash: resource F1 becomes "/F1".
			path = "/" + fontName.Value;
			// The resource lookup runs before the cache check, so a missing font is reported again
			// on each Tf that names it.
			PdfCosDictionary font = (context as PdfContentStreamContainer).GetFontResource(fontName);
			if (font == null)
			{
				string errorMessage = Resources.GetString(Resources.Strings.Rendering_InvalidPageContentFontMissing, fontName.Value);
				switch (renderingErrorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMessage);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, errorMessage);
						renderingErrors.Add(renderingError);
						if (renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						break;
				}

				// The fallback is an in-memory Type1 Helvetica dictionary with WinAnsiEncoding.
				// Its object number stays 0, so it is cached only per instance under the resource
				// name, never in the shared cache.
				font = new PdfCosDictionaryContainer();
				font[PdfNames.Type] = PdfNames.Font;
				font[PdfNames.Subtype] = PdfNames.Type1;
				font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				font[PdfNames.BaseFont] = new PdfCosName("Helvetica");
			}
			else
			{
				PdfCosDictionaryContainer container = font as PdfCosDictionaryContainer;
				if (container != null)
				{
					// Only PdfCosDictionaryContainer carries an object number; any other
					// dictionary type keeps 0 and bypasses the shared cache.
					fontObjectNumber = container.OriginalObjectNumber;
				}
			}
			gs.FontDictionary = font;
			// The per-instance cache wins over the shared cache. The same resource name always
			// maps to the first font built under it in this instance.
			if (fontCache.ContainsKey(path))
			{
				result = (ContextConverter)fontCache[path];
			}
			else if ((fontObjectNumber != 0) && sharedFontCache.ContainsKey(fontObjectNumber))
			{
				result = (ContextConverter)sharedFontCache[fontObjectNumber];
			}
			else
			{
                PdfCosName fontType = font[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFontsObject = font[PdfNames.DescendantFonts];
                PdfCosObject charProcsObject = font[PdfNames.CharProcs];
                if (fontType != null)
				{
					// Type3 goes to QuoteXmlFile and CIDFontType0 to ResolveProcess; Type0,
					// MMType, CIDFontType2 and any other subtype go to GenerateContext with
					// childVariable.
					if (fontType.Value == Resources.GetString(Resources.Strings.Rendering_Type3Property))
					{
						result = RegistrySet.QuoteXmlFile(font, childVariable);
					}
					else if (fontType.Value == Resources.GetString(Resources.Strings.Rendering_Type0Property))
					{
						result = RegistrySet.GenerateContext(font, childVariable);
					}
					else if (fontType.Value == Resources.GetString(Resources.Strings.Rendering_MMTypeProperty))
					{
						result = RegistrySet.GenerateContext(font, childVariable);
					}
					else if (fontType.Value == Resources.GetString(Resources.Strings.Rendering_CIDFontType2Property))
					{
						result = RegistrySet.GenerateContext(font, childVariable);
					}
                    else if (fontType.Value == Resources.GetString(Resources.Strings.Rendering_CIDFontType0Property))
                    {
                        result = RegistrySet.ResolveProcess(font);
                    }
					else
					{
						result = RegistrySet.GenerateContext(font, childVariable);
					}
				}
				else if (charProcsObject != null)
				{
					// Without a Subtype, CharProcs selects ResolveProcess and DescendantFonts
					// selects QuoteXmlFile; otherwise GenerateContext is used.
					result = RegistrySet.ResolveProcess(font);
				}
				else if (descendantFontsObject != null)
				{
					result = RegistrySet.QuoteXmlFile(font, childVariable);
				}
				else
				{
					result = RegistrySet.GenerateContext(font, childVariable);
				}
				// A null result is not cached, so the next Tf with the same name tries to build
				// the font again.
				if (result != null)
                {
					fontCache[path] = result;
					if (fontObjectNumber != 0)
					{
						sharedFontCache[fontObjectNumber] = result;
					}
				}
            }
			return result;
        }

        /// <summary>
        /// Shows one Tj or TJ operand. Glyphs collected on the state's ProcessDialog list are
        /// passed to wrapperCount once the whole operand is processed.
        /// </summary>
        private void RenderText(PdfCosObject textOperator)
        {
			PdfRenderingGraphicsState gs = graphicsState.Peek() as PdfRenderingGraphicsState;

            // Without a font nothing is drawn, and the text position does not move either.
            if (gs.QuoteIcon == null)
            {
                return;
            }

            // A new list per show operator; RenderGlyph treats an empty list as the first glyph of
            // the run.
            gs.ProcessDialog = new List<GlyphDisplayContext>();

            if (textOperator.Type == PdfCosObjectType.Array)
            {
                PdfCosArray arr = textOperator as PdfCosArray;
                for (int i = 0; i < arr.Length; i++)
				{
                    if (arr[i].Type == PdfCosObjectType.String)
					{
						ShowGlyphs(gs, arr[i] as PdfCosString);
					}
                    else if (arr[i].Type == PdfCosObjectType.Numeric)
					{
                        // TJ numbers are thousandths of the font size and move against the text
                        // direction: 250 at size 12 gives an offset of -3.
                        AdvanceTextPosition(gs, -(arr[i] as PdfCosNumber).Value * gs.FontSize * 0.001);
					}
				}
            }
            else if (textOperator.Type == PdfCosObjectType.String)
            {
                PdfCosString str = textOperator as PdfCosString;
                ShowGlyphs(gs, str);
            }
			wrapperCount(gs);
			// Called once the glyphs of this operand are done.
			currentPath.SearchRegistry();
        }

        /// <summary>
        /// Splits the string into character codes with the font's decoder, renders each code that
        /// maps to a non-negative value, and adds word spacing after single-byte code 32.
        /// </summary>
        private void ShowGlyphs(PdfRenderingGraphicsState gs, PdfCosString str)
        {
            byte[] data = str.BinaryValue;
            int i = 0;
            int code = 0;
            int ni = 0;
            int cidAsUnicode = -1;

            while (i < data.Length)
            {
                // Returns one character code and reports in ni how many bytes it used.
                code = gs.QuoteIcon.DisableStub.NavigateAssembly(data, i, out ni);
                cidAsUnicode = gs.QuoteIcon.DisableStub.SaveFile(code);
                // A negative mapping draws nothing, but its bytes are still consumed, and word
                // spacing still applies if it was a single-byte 32.
                if (cidAsUnicode >= 0)
                {
                    RenderGlyph(gs, cidAsUnicode);
                }
                // Multi-byte codes equal to 32 get no word spacing; only a one-byte code 32 does.
                if (code == 32 && ni == 1)
                {
                    AdvanceTextPosition(gs, gs.WordSpacing);
                }

                // The loop advances only by ni, so the decoder must report at least one byte per
                // call or the loop never ends.
                i += ni;
            }
        }

        /// <summary>
        /// When QuoteIcon.DisconnectProcess is true the offset moves along x scaled by
        /// HorizontalScaling; otherwise it moves along y without scaling.
        /// </summary>
        private void AdvanceTextPosition(PdfRenderingGraphicsState gs, double offset)
        {
            if (gs.QuoteIcon.DisconnectProcess)
            {
                gs.ChangeView.Translate(offset * gs.HorizontalScaling, 0);
            }
            else
            {
                gs.ChangeView.Translate(0, offset);
            }
        }

        /// <summary>
        /// Places one glyph. The matrix from ChangeView and the font size is computed, its
        /// translation recorded as the glyph's position, the vector glyph built where the font
        /// allows it, and then ChangeView is advanced by the glyph's width plus character spacing.
        /// </summary>
        private void RenderGlyph(PdfRenderingGraphicsState gs, int cidAsUnicode)
        {
            // With size 12, scaling 1.0 and rise 2, the matrix is [12 0 0 12 0 2].
            PdfMatrix prm = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);
            int renderId = gs.QuoteIcon.HideStream(cidAsUnicode);
            PdfMatrix oldTextLineMatrix = null;

			// In the non-DisconnectProcess branch, ChangeView is saved and then shifted back by
			// metrics 3 and 4, scaled by the font size. For metric 3 = -500 at size 12, width is
			// -6, so the shift is +6 along x.
			if (!gs.QuoteIcon.DisconnectProcess)
			{
                oldTextLineMatrix = new PdfMatrix(gs.ChangeView);
				gs.QuoteIcon.ChangeStream(cidAsUnicode, glyphMetrics);

                double g = glyphMetrics[3] * 0.001;
                double x = glyphMetrics[4] * 0.001;

                double width = g * gs.FontSize;
                double height = x * gs.FontSize;

                gs.ChangeView.Translate(-width, -height);
            }

			PdfMatrix fontMatrix = new PdfMatrix(gs.ChangeView);
			fontMatrix.Multiply(prm);
			// The first glyph of a run stores its font matrix with the translation zeroed in
			// AllocateCondition, keeping only scale and rotation for the whole run.
			if (gs.ProcessDialog.Count == 0)
			{
				gs.AllocateCondition = new PdfMatrix(fontMatrix);
				gs.AllocateCondition.TX = 0;
				gs.AllocateCondition.TY = 0;
			}

			GlyphDisplayContext glyphInfo = new GlyphDisplayContext();
			glyphInfo.GlyphIndex = renderId;
			// Each glyph's position is the translation part of its own font matrix.
			glyphInfo.X = fontMatrix.TX;
			glyphInfo.Y = fontMatrix.TY;

			gs.ProcessDialog.Add(glyphInfo);

            // GenerateLine overwrites glyphMetrics; index 2 is taken as the glyph width in
            // thousandths of the font size.
            gs.QuoteIcon.GenerateLine(cidAsUnicode, glyphMetrics);
            double glyphWidth = glyphMetrics[2];

			// A vector glyph is built only when the font's TestActivator.InsertNode differs from
			// ClientQueue.idInstance.
			if (gs.QuoteIcon.EditAspect.TestActivator.InsertNode != ClientQueue.idInstance)
			{
                // Skipped only when all three hold at once: the code maps to 32, the render id is
                // 0, and the decoder's ClearImage equals the resource string.
                if (cidAsUnicode != 32 || renderId != 0 || gs.QuoteIcon.DisableStub.ClearImage != Resources.GetString(Resources.Strings.Rendering_European_LatinTen))
				{
					// ZapfDingbats glyphs are built with width 0.
					if (gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == Resources.GetString(Resources.Strings.Rendering_ZapfDingbats))
					{
						glyphWidth = 0;
					}

                    currentPath.SearchRegistry();

                    GlyphDefinition glyph = gs.QuoteIcon.EditAspect.TestActivator.BuildStore(renderId, gs.QuoteIcon, glyphWidth, currentPath);

					glyphInfo.VectorGlyph = glyph;

				}
			}

			if (gs.QuoteIcon.DisconnectProcess)
			{
				// With width 500, size 12, character spacing 1 and scaling 1.0, tx = (6 + 1) * 1 =
				// 7.
				double tx = (glyphMetrics[2] * 0.001 * gs.FontSize + gs.CharacterSpacing) * gs.HorizontalScaling;
				gs.ChangeView.Translate(tx, 0);
			}
			else
			{
                // glyphMetrics was overwritten by GenerateLine, so ChangeStream refills it before
                // index 2 is read.
                gs.QuoteIcon.ChangeStream(cidAsUnicode, glyphMetrics);
                double ty = glyphMetrics[2] * 0.001 * gs.FontSize + gs.CharacterSpacing;
                // The saved pre-shift matrix is restored, then moved by the glyph advance along y;
                // horizontal scaling is not applied in this branch.
                gs.ChangeView = oldTextLineMatrix;
                gs.ChangeView.Translate(0, ty);
			}
        }

		//! \cond INTERNAL
		internal bool DisposeFunction(PdfCosDictionary dict, PdfLayerRenderTarget usage)
		{
			bool visited = true;
			if (optionalContentProperties != null)
			{
				string type = dict.GetKeyValueAsString(PdfNames.Type, "");
				if (type == Resources.GetString(Resources.Strings.Rendering_OptionalContentGroupProperty))
				{
					visited = IsGroupVisible(dict, usage);
				}
				else if (type == Resources.GetString(Resources.Strings.Rendering_OptionalContentMembershipProperty))
				{
					#region Optional Membership
					// OCGs may be an array or a single dictionary; a single dictionary is wrapped
					// in a one-element array so the loop below treats both alike.
					PdfCosArray OCGs = dict[PdfNames.OCGs] as PdfCosArray;
					if (OCGs == null)
					{
						PdfCosDictionary OCG = dict[PdfNames.OCGs] as PdfCosDictionary;
						if (OCG != null)
						{
							OCGs = new PdfCosArray();
							OCGs.Add(OCG);
						}
					}
					if (OCGs != null)
					{
						// Each group's flag is computed first, and then the recognised P value
						// reduces them by AND or OR, optionally negated. For flags [true, false]:
						// AND gives false, OR true, negated OR false, negated AND true. An empty
						// array gives true for AND and false for OR.
						bool[] visibility = new bool[OCGs.Length];
						for (int i = 0; i < OCGs.Length; i++)
						{
							visibility[i] = IsGroupVisible(OCGs[i] as PdfCosDictionary, usage);
						}
						// A missing P falls back to the PProperty resource value, which selects
						// the OR reduction. A P matching none of the four leaves visited true.
						string p = dict.GetKeyValueAsString(PdfNames.P, Resources.GetString(Resources.Strings.Rendering_PProperty));
						if (p == Resources.GetString(Resources.Strings.Rendering_AnyOnProperty))
						{
							visited = true;
							for (int i = 0; i < visibility.Length; i++)
							{
								visited = visited && visibility[i];
							}
						}
						else if (p == Resources.GetString(Resources.Strings.Rendering_PProperty))
						{
							visited = false;
							for (int i = 0; i < visibility.Length; i++)
							{
								visited = visited || visibility[i];
							}
						}
						else if (p == Resources.GetString(Resources.Strings.Rendering_AllOffProperty))
						{
							visited = false;
							for (int i = 0; i < visibility.Length; i++)
							{
								visited = visited || visibility[i];
							}
							visited = !visited;
						}
						else if (p == Resources.GetString(Resources.Strings.Rendering_AnyOffProperty))
						{
							visited = true;
							for (int i = 0; i < visibility.Length; i++)
							{
								visited = visited && visibility[i];
							}
							visited = !visited;
						}
					}

					#endregion
				}
			}
			return visited;
		}

		/// <summary>
		/// Starts from the group's ViewState entry (on only when it equals the On resource string;
		/// missing means off). A Usage View state then overrides it, and for Print or Export that
		/// usage's own state has the last word. Undefined returns true without reading the
		/// dictionary.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary dict, PdfLayerRenderTarget usage)
		{
			if (usage == PdfLayerRenderTarget.Undefined)
			{
				return true;
			}

			bool visited = dict.GetKeyValueAsString(PdfCustomNames.ViewState, "") == Resources.GetString(Resources.Strings.Rendering_OnProperty_2);

			PdfCosDictionary usageDictionary = dict[PdfNames.Usage] as PdfCosDictionary;
			if (usageDictionary != null)
			{
				// The View state applies to every usage target, before any Print or Export
				// override.
				PdfCosDictionary viewDictionary = usageDictionary[PdfNames.View] as PdfCosDictionary;
				if (viewDictionary != null)
				{
					string state = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
					if (state == Resources.GetString(Resources.Strings.Rendering_OnProperty_2))
					{
						visited = true;
					}
					else if (state == Resources.GetString(Resources.Strings.Rendering_OffProperty_2))
					{
						visited = false;
					}
				}

				// For ViewState on with Usage Print state off, a Print target gives false, while
				// an Export target without an Export entry keeps true.
				switch (usage)
				{
					default:
					case PdfLayerRenderTarget.Undefined:
						break;
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary printDictionary = usageDictionary[PdfNames.Print] as PdfCosDictionary;
						// A state string other than On or Off leaves the earlier value in place;
						// the Export branch below follows the same rule.
						if (printDictionary != null)
						{
							string state = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
							if (state == Resources.GetString(Resources.Strings.Rendering_OnProperty_2))
							{
								visited = true;
							}
							else if (state == Resources.GetString(Resources.Strings.Rendering_OffProperty_2))
							{
								visited = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary exportDictionary = usageDictionary[PdfNames.Export] as PdfCosDictionary;
						if (exportDictionary != null)
						{
							string state = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
							if (state == Resources.GetString(Resources.Strings.Rendering_OnProperty_2))
							{
								visited = true;
							}
							else if (state == Resources.GetString(Resources.Strings.Rendering_OffProperty_2))
							{
								visited = false;
							}
						}
						break;
				}
			}
			return visited;
		}
		//! \endcond
	}
	//! \endcond
}
