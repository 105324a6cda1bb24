using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Imaging;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal partial class AssistantCollection : PdfContentParser
	{
		/// <summary>
		/// HandleOperator tests for this value together with q, so it pushes and announces a new
		/// graphics state exactly as q does.
		/// </summary>
		private const PdfContentStreamOperatorType DoubleSaveStateOperator = (PdfContentStreamOperatorType)0x7171;

		/// <summary>
		/// Read and written through ReduceIcon; it starts at 0, or at initialState.ClipDepth when
		/// the second constructor continues from an existing state.
		/// </summary>
		int clipDepth;

		/// <summary>
		/// Incremented by each BT and copied into the state's TestPage, so successive text objects
		/// get increasing numbers; the second constructor resumes counting from
		/// initialState.TestPage.
		/// </summary>
		int textObjectCounter;

		/// <summary>
		/// Handed to PdfImageDecoder.Decode for Do images and to HandleInlineImage for BI; callers
		/// set it through the Delete property.
		/// </summary>
		protected PdfImageDecoderContext sessionSet;

		/// <summary>
		/// For data problems (bad XObject, undecodable image, missing font),
		/// ThrowExceptionForAnyErrors throws without recording, the other modes record, and
		/// IgnoreAllErrors then also throws. For content problems (bad operator, excess Q, unknown
		/// token), both Throw modes throw without recording, the other modes record, and
		/// IgnorePageContentErrors and IgnoreAllErrors then also throw. The AndContinue modes only
		/// record.
		/// </summary>
		PdfRenderingErrorHandling errorHandling;

		string instanceId;

		int pageNumber;

		/// <summary>
		/// Supplied by the caller; each recorded error is appended here, including errors that are
		/// followed by a throw, so the list also holds the cause of an aborted page.
		/// </summary>
		List<PdfRenderingError> renderingErrors;

		/// <summary>
		/// Holds states removed by Q so that AcquireGraphicsState can refill them instead of
		/// allocating; it has no size limit and grows to the deepest q nesting seen.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;

		/// <summary>
		/// When this is None, the BDC, BMC and EMC branches do nothing, visibilityStack stays empty
		/// and isContentVisible stays true for the whole page.
		/// </summary>
		PdfLayerRenderTarget layerRenderTarget;

		/// <summary>
		/// ShowResource only tests this for null; when it is null, every marked-content property
		/// set counts as visible.
		/// </summary>
		PdfCosDictionary optionalContentProperties;

		bool optionFlag;

		/// <summary>
		/// Passed to GraphicSoftMask.AddProcess and GraphicShading.CloneQueue when soft masks and
		/// shadings are built.
		/// </summary>
		int renderingOptions;

		/// <summary>
		/// Holds one entry per open BDC or BMC block while layer filtering is on; the top entry is
		/// the visibility of the innermost block.
		/// </summary>
		Stack<bool> visibilityStack;

		/// <summary>
		/// Gates painting, shading, XObjects, inline-image drawing and text drawing. Path building,
		/// clipping and state changes run whatever its value is.
		/// </summary>
		bool isContentVisible;

		/// <summary>
		/// Passed to the BookmarkInfo font builders in LoadFont, except to AddProcess.
		/// </summary>
		internal PdfFontSubstitution namesAvailable;

		/// <summary>
		/// Invoked with the current path and state by S and s.
		/// </summary>
		internal ToolboxInvoker wrapperLength;

		/// <summary>
		/// Invoked with the current path and a fill mode by f, F (Winding) and f* (EvenOdd).
		/// </summary>
		internal AspectToken lockInitialized;

		/// <summary>
		/// Invoked by b, b*, B and B*, with Winding for b and B and EvenOdd for the starred forms.
		/// </summary>
		internal SelectionList fontCollection;

		/// <summary>
		/// Receives pending clip paths, from ResetCurrentPath, from n and after each painting
		/// operator, and also receives the state's SplitDirectory path at ET with its last argument
		/// set to true.
		/// </summary>
		internal SelectionStream nextPath;

		/// <summary>
		/// Invoked with the freshly pushed top state after each q.
		/// </summary>
		internal QueueToken nextFont;

		/// <summary>
		/// Invoked with the newly exposed top state after each successful Q.
		/// </summary>
		internal SymbolService nextManager;

		/// <summary>
		/// Invoked with the shading built for an sh operator.
		/// </summary>
		internal PluginOptions currentUrl;

		/// <summary>
		/// Invoked after an ExtGState's line, alpha and soft-mask values have been copied into the
		/// state.
		/// </summary>
		internal NodeService addressHeader;

		/// <summary>
		/// Invoked only when the blend mode parses; it is skipped when parsing fails.
		/// </summary>
		internal CommandSet parentReason;

		/// <summary>
		/// Receives images that are not masks, from Do and from BI.
		/// </summary>
		internal StubConverter userDataCollection;

		/// <summary>
		/// Receives image masks, from Do and from BI.
		/// </summary>
		internal StubConverter addressHandle;

		/// <summary>
		/// Invoked for Form XObjects while the stream's Parent entry points at the current
		/// container.
		/// </summary>
		internal MemoryType namesInstance;

		/// <summary>
		/// Invoked for PatternType 1 patterns from SCN (last argument true) and from scn (false).
		/// </summary>
		internal PackageProvider node;

		/// <summary>
		/// Invoked with the state at the end of each ShowText, after its glyph list is complete.
		/// </summary>
		internal XmlFileStream lastMessage;

		/// <summary>
		/// Reused buffer that ExitWindow and SaveEmulator fill. Each call overwrites it, so
		/// ShowGlyph reads the values it needs right after the call that produced them.
		/// </summary>
		double[] glyphMetrics;

		Dictionary<string, PdfColorSpace> colorSpaceCache;

		/// <summary>
		/// Keyed by "F:" plus the font resource name, for example "F:/F1"; it lives only as long as
		/// this parser.
		/// </summary>
		Dictionary<string, object> fontCache;

		/// <summary>
		/// Supplied by the caller and keyed by the font dictionary's object number, so fonts loaded
		/// by one parser can be reused by another that shares this dictionary; object number 0 is
		/// never stored.
		/// </summary>
		Dictionary<long, object> renderingFontCache;

		/// <summary>
		/// A single path object that is reused for the whole stream; ResetCurrentPath clears it
		/// with HideControl instead of replacing it.
		/// </summary>
		ExtensibleGraphicPath currentPath;

		/// <summary>
		/// Set by W or W* to the same object as currentPath, not to a copy. It must therefore be
		/// passed to nextPath before HideControl clears currentPath.
		/// </summary>
		ExtensibleGraphicPath clipPath;

		/// <summary>
		/// Fill mode recorded by the last W (Winding) or W* (EvenOdd), used when clipPath is
		/// applied.
		/// </summary>
		PdfFillMode clipFillMode;

		/// <summary>
		/// Builds a parser for a page with default graphics state; counters start at zero and
		/// errorHandling starts as IgnorePageContentErrors until CleanClient changes it.
		/// </summary>
		internal AssistantCollection(Dictionary<long, object> renderingFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderingOptions) : base(null, content)
		{
			this.instanceId = Guid.NewGuid().ToString();
			// The base constructor leaves one entry on graphicsState. It is replaced so that every
			// stacked state is a PdfRenderingGraphicsState, which the many "as
			// PdfRenderingGraphicsState" casts in HandleOperator rely on.
			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());

			currentPath = new ExtensibleGraphicPath();
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			this.renderingFontCache = renderingFontCache;
			this.glyphMetrics = new double[64];
			this.clipDepth = 0;
			this.textObjectCounter = 0;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isContentVisible = true;
			this.optionFlag = optionFlag;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderingOptions = renderingOptions;
		}

		/// <summary>
		/// Builds a parser that continues from an existing state, taking the clip depth and
		/// text-object count from initialState so that numbering does not restart.
		/// </summary>
		internal AssistantCollection(PdfRenderingGraphicsState initialState, Dictionary<long, object> renderingFontCache, int pageNumber, List<PdfRenderingError> renderingErrors,
			byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderingOptions):base(null, initialState, content)
		{
			// The pool must exist before the next lines call AcquireGraphicsState, which reads
			// graphicsStatePool.Count.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.instanceId = Guid.NewGuid().ToString();
			this.graphicsState.Pop();
			// The stacked state is a pooled copy filled from initialState, so later changes on
			// this stack do not alter the caller's object through this entry.
			this.graphicsState.Push(AcquireGraphicsState(initialState));

			currentPath = new ExtensibleGraphicPath();
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			this.renderingFontCache = renderingFontCache;
			this.glyphMetrics = new double[64];
			this.clipDepth = initialState.ClipDepth;
			this.textObjectCounter = initialState.TestPage;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isContentVisible = true;
			this.optionFlag = optionFlag;
			this.renderingOptions = renderingOptions;
		}

		internal int ReduceIcon
		{
			get => this.clipDepth;
            set => this.clipDepth = value;
        }

		internal int JoinLine
		{
			get => this.textObjectCounter;
            set => this.textObjectCounter = value;
        }

		internal PdfImageDecoderContext Delete
		{
			get => this.sessionSet;
            set => this.sessionSet = value;
        }

		internal PdfRenderingErrorHandling CleanClient
		{
			get => this.errorHandling;
			set => this.errorHandling = value;
		}

		/// <summary>
		/// Returns a state whose values are copied from source by UpdateFromGraphicsState. The
		/// object comes from graphicsStatePool when the pool has one and is new otherwise, so a
		/// pooled object keeps nothing from its earlier use except what UpdateFromGraphicsState
		/// leaves.
		/// </summary>
		PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState status;
			if (this.graphicsStatePool.Count == 0)
			{
				status = new PdfRenderingGraphicsState();
			}
			else
			{
				status = this.graphicsStatePool.Pop();
			}

			status.UpdateFromGraphicsState(source);

			return status;
		}

		/// <summary>
		/// Ends the current path. A pending clip goes to nextPath first, because clipPath is the
		/// same object as currentPath and HideControl would otherwise clear it before it is used;
		/// the clip is then dropped, so it is applied at most once.
		/// </summary>
		void ResetCurrentPath()
		{
			if (this.clipPath != null)
			{
				this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
				this.clipPath = null;
			}
			this.currentPath.HideControl();
		}

		/// <summary>
		/// Dispatches one parsed operator. Numeric operands are read from index 1 onward (for
		/// example, w reads its width from doubleOperands[1]); index 0 is only used in the
		/// invalid-operator message. The marked-content operators are handled in a first if chain,
		/// and every other operator goes through the second chain.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// When IsValidOperator rejects the call, none of the operator's effects are applied,
			// whichever error mode is set.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				var message = string.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}",
					op, doubleOperands[0], objectOperands.Count);
				if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(message);
				}

				var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
				this.renderingErrors.Add(error);

				// With the default IgnorePageContentErrors mode, a rejected operator is recorded
				// and then also thrown.
				if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
				// BDC, BMC and EMC form their own if chain; they match none of the later branches,
				// and because they are named enum members the final undefined-value check never
				// reports them.
				if (op == PdfContentStreamOperatorType.BDC)
				{
					if (this.layerRenderTarget != PdfLayerRenderTarget.None)
					{
						var isVisible = true;
						// Only a BDC whose first operand is the name /OC and whose second is a
						// name found in the property resources is tested; any other BDC keeps
						// isVisible true before it is combined below.
						if (objectOperands.Count > 1)
						{
							var tag = objectOperands[0] as PdfCosName;
							if (tag != null)
							{
								if (tag.Value == "/OC")
								{
									var propertyName = objectOperands[1] as PdfCosName;
									if (propertyName != null)
									{
										var properties = (this.context as PdfContentStreamContainer).GetPropertyResource(propertyName);
										if (properties != null)
										{
											isVisible = ShowResource(properties, this.layerRenderTarget);
										}
									}
								}
							}
						}
						// ANDing with the enclosing visibility keeps nested content hidden. A
						// visible group inside a hidden one gives true & false = false.
						isVisible &= this.isContentVisible;
						this.visibilityStack.Push(isVisible);
						this.isContentVisible = isVisible;
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (this.layerRenderTarget != PdfLayerRenderTarget.None)
					{
						// BMC pushes a copy of the current top, or true when the stack is empty,
						// so its matching EMC pops it without changing visibility;
						// isContentVisible itself is left unchanged here.
						var isVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
						this.visibilityStack.Push(isVisible);
					}
				}
				else if (op == PdfContentStreamOperatorType.EMC)
				{
					if (this.layerRenderTarget != PdfLayerRenderTarget.None)
					{
						// An unmatched EMC finds an empty stack and pops nothing; visibility then
						// falls back to true.
						if (this.visibilityStack.Count > 0)
						{
							this.visibilityStack.Pop();
						}
						this.isContentVisible = this.visibilityStack.Count > 0 ? this.visibilityStack.Peek() : true;
					}
				}

				// The new top is a pooled copy of the previous top, so changes made after q leave
				// the saved state untouched until Q restores it.
				if (op == PdfContentStreamOperatorType.q || op == DoubleSaveStateOperator)
				{
					var currentState = this.graphicsState.Peek();
					this.graphicsState.Push(AcquireGraphicsState(currentState as PdfRenderingGraphicsState));

					this.nextFont.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// A pending clip that has not been applied is discarded by Q rather than
					// applied.
					this.clipPath = null;

					// The bottom state is never popped. With one state on the stack, Q is reported
					// as too many restores according to errorHandling; the popped object goes back
					// to the pool for the next q.
					if (this.graphicsState.Count > 1)
					{
						var currentState = this.graphicsState.Peek();
						this.graphicsState.Pop();
						this.graphicsStatePool.Push(currentState as PdfRenderingGraphicsState);

						currentState = this.graphicsState.Peek();
						this.nextManager.Invoke(currentState as PdfRenderingGraphicsState);
					}
					else
					{
						if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
						}

						var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores,
							"Invalid page content. Too many restore graphics state operations");
						this.renderingErrors.Add(error);

						if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.gs)
				{
					// The named ExtGState is applied to the current top state; when the resource
					// cannot be found, ApplyGraphicsStateResource changes nothing.
					var name = (objectOperands[0] as PdfCosName);
					ApplyGraphicsStateResource(name, this.graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.CS)
				{
					var name = (objectOperands[0] as PdfCosName);
					UnregisterSelection(name);
				}
				else if (op == PdfContentStreamOperatorType.cs)
				{
					var name = (objectOperands[0] as PdfCosName);
					DisableStub(name);
				}
				else if (op == PdfContentStreamOperatorType.SC)
				{
					// The array length comes from the current stroke color space, and values are
					// copied from index 1. A space reporting 3 components copies
					// doubleOperands[1..3].
					var state = this.graphicsState.Peek();
					var color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					var state = this.graphicsState.Peek();
					// When no stroke color space has been set, SCN is ignored.
					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern's name string is stored even if the pattern resource
							// lookup then fails.
							state.StrokeColorSpaceID = objectOperands[0].ToString();
							var pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								// A missing PatternType reads as 0 and matches neither branch, so
								// only the name above is recorded.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (patternType == 1)
								{
									// For PaintType 2, four values are copied starting at index 1,
									// whatever the color space's component count is; a missing
									// PaintType reads as 1 and skips this copy.
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										var color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.StrokeColor = color;
									}

									// The node handler runs for every PatternType 1 pattern, with
									// true marking the stroke side.
									this.node.Invoke(pattern, state as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(state, pattern);
								}
							}
						}
						else
						{
							// A non-pattern space copies as many values as the space reports
							// components, as SC does.
							var color = new double[state.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.StrokeColor = color;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.sc)
				{
					var state = this.graphicsState.Peek();
					var color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.scn)
				{
					// Mirrors SCN for the fill side; scn passes false to node where SCN passes
					// true.
					var state = this.graphicsState.Peek();
					if (state.FillColorSpace != null)
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							state.FillColorSpaceID = objectOperands[0].ToString();
							var pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (patternType == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										var color = new double[4];
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.FillColor = color;
									}

									this.node.Invoke(pattern, state as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(state, pattern);
								}
							}
						}
						else
						{
							var color = new double[state.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.FillColor = color;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// The color space is switched first, so the component count read next comes
					// from the newly selected device space and not the previous one.
					UnregisterSelection(PdfNames.DeviceRGB);

					var state = this.graphicsState.Peek();
					var color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.rg)
				{
					// Same order as RG, on the fill side.
					DisableStub(PdfNames.DeviceRGB);

					var state = this.graphicsState.Peek();
					var color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					UnregisterSelection(PdfNames.DeviceCMYK);

					var state = this.graphicsState.Peek();
					var color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					DisableStub(PdfNames.DeviceCMYK);

					var state = this.graphicsState.Peek();
					var color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					UnregisterSelection(PdfNames.DeviceGray);

					var state = this.graphicsState.Peek();
					var color = new double[state.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					DisableStub(PdfNames.DeviceGray);

					var state = this.graphicsState.Peek();
					var color = new double[state.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.cm)
				{
					// The six operands build a matrix that Multiply combines into the top state's
					// CTM in place, so the change lasts until the Q that pops this state.
					var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					this.graphicsState.Peek().CTM.Multiply(matrix, false);
				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					this.currentPath.BuildDockingPane(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					this.currentPath.RegisterClient(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					// The rectangle becomes a closed four-point subpath. For example, x=10, y=20,
					// width=30, height=40 gives corners (10,20), (40,20), (40,60) and (10,60).
					var x = doubleOperands[1];
					var y = doubleOperands[2];
					var width = doubleOperands[3];
					var height = doubleOperands[4];

					this.currentPath.BuildDockingPane(x, y);
					this.currentPath.RegisterClient(x + width, y);
					this.currentPath.RegisterClient(x + width, y + height);
					this.currentPath.RegisterClient(x, y + height);
					this.currentPath.JoinDomain();

					// SelectFile receives (x,y) again after JoinDomain; it is called with the
					// rectangle's starting corner.
					this.currentPath.SelectFile(x, y);
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					this.currentPath.PrintPage(doubleOperands[1], doubleOperands[2], doubleOperands[3],
						doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					this.currentPath.ShowDirectory(doubleOperands[1], doubleOperands[2], doubleOperands[3],
						doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					this.currentPath.BuildPartition(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					this.currentPath.JoinDomain();
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// The clip is passed on and cleared here, so the ResetCurrentPath that follows
					// finds clipPath null and only clears the path.
					if (this.clipPath != null)
					{
						this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}

					ResetCurrentPath();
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
					var state = this.graphicsState.Peek();
					state.DashPhase = doubleOperands[1];
					state.DashPattern = IconInfo.ShowSymbol(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// When content is visible, the path is painted first and any pending clip is
					// applied afterwards. When content is hidden, the path is not painted, and
					// ResetCurrentPath still applies the pending clip.
					if (this.isContentVisible)
					{
						this.wrapperLength.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					if (this.isContentVisible)
					{
						// JoinDomain runs before the path is handed to wrapperLength, as the h
						// branch does; S does the same work without this call.
						this.currentPath.JoinDomain();
						this.wrapperLength.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if ((op == PdfContentStreamOperatorType.f) || (op == PdfContentStreamOperatorType.F))
				{
					if (this.isContentVisible)
					{
						// f and F share one branch and both pass Winding; f* differs only in
						// passing EvenOdd.
						this.lockInitialized.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.f_star)
				{
					if (this.isContentVisible)
					{
						this.lockInitialized.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					if (this.isContentVisible)
					{
						// b and b* call JoinDomain first; B and B* pass the path as built.
						this.currentPath.JoinDomain();
						this.fontCollection.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.b_star)
				{
					if (this.isContentVisible)
					{
						this.currentPath.JoinDomain();
						this.fontCollection.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (this.isContentVisible)
					{
						this.fontCollection.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.B_star)
				{
					if (this.isContentVisible)
					{
						this.fontCollection.Invoke(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

						if (this.clipPath != null)
						{
							this.nextPath.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
							this.clipPath = null;
						}
					}

					ResetCurrentPath();
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// A two-point path whose first recorded operator is 0 is not made a clip, and
					// any previously pending clip stays in place.
					if (this.currentPath.PointsCount == 2)
					{
						if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}

					// Only a reference is stored. The clip takes effect when the next painting
					// operator or n calls ResetCurrentPath, not here.
					this.clipPath = this.currentPath;
					this.clipFillMode = PdfFillMode.Winding;
				}
				else if (op == PdfContentStreamOperatorType.W_star)
				{
					if (this.currentPath.PointsCount == 2)
					{
						if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
						{
							return;
						}
					}

					this.clipPath = this.currentPath;
					this.clipFillMode = PdfFillMode.EvenOdd;
				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					// When content is hidden, no shading is built at all.
					if (this.isContentVisible)
					{
						var name = objectOperands[0] as PdfCosName;
						var shading = CreateShading(this.graphicsState.Peek(), name);
						this.currentUrl.Invoke(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// Hidden content skips the whole XObject, including the error checks below.
					if (!this.isContentVisible)
					{
						return;
					}

					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);
					if (xObject != null)
					{
						var stream = xObject as PdfCosStream;
						if (stream == null)
						{
							// An XObject that is not a stream is never drawn, even in the modes
							// that only record the error.
							switch (this.errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("XObject " + name.Value + " is not a stream object");
								case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidObjectType,
										"XObject " + name.Value + " is not a stream object");
									this.renderingErrors.Add(error);

									if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}

									break;
							}

							return;
						}

						// Empty or missing data is recorded but does not end the branch; the
						// subtype is still checked and decoding is still tried.
						if (stream.InternalStream == null || stream.InternalStream.Length == 0)
						{
							switch (this.errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("Missing data for XObject " + name.Value);
								case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData,
										"Missing data for XObject " + name.Value);
									this.renderingErrors.Add(error);

									if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}

									break;
							}
						}

						// An XObject without a Subtype name is skipped without any error.
						var subtype = (stream[PdfNames.Subtype] as PdfCosName);
						if (subtype == null)
						{
							return;
						}

						if (subtype.Value == "/Image")
						{
							// When decoding returns null or an image with no ImageStream, control
							// falls through to the error switch below.
							var image = PdfImageDecoder.Decode(stream, true, true, false, this.sessionSet);
							if (image != null)
							{
								if (image.ImageStream != null)
								{
									if (image.IsImageMask)
									{
										this.addressHandle.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									else
									{
										this.userDataCollection.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
									}
									return;
								}
							}

							switch (this.errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("Data for XObject " + name.Value + " could not be decoded");
								case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData, "Data for XObject " + name.Value + " could not be decoded");
									this.renderingErrors.Add(error);

									if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}

									break;
							}
						}
						else if (subtype.Value == "/Form")
						{
							// Parent is set only for the duration of the namesInstance call and
							// then cleared, which leaves the stream's entry empty afterwards.
							stream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
							this.namesInstance.Invoke(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
							stream[PdfNames.Parent] = null;
							return;
						}
					}
					else
					{
						// A name missing from the XObject resources is handled by mode, as the
						// other data errors are.
						switch (this.errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("XObject " + name.Value + " could not be found");
							case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject,
									"XObject " + name.Value + " could not be found");
								this.renderingErrors.Add(error);

								if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}

								break;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// HandleInlineImage runs before the visibility check, so it is called even for
					// hidden content; only the drawing is skipped.
					var image = base.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.sessionSet);
					if (!this.isContentVisible)
					{
						return;
					}
					if (image != null)
					{
						if (image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								this.addressHandle.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								this.userDataCollection.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							return;
						}
					}

					switch (this.errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("Data for inline image could not be decoded");
						case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
							this.renderingErrors.Add(error);

							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}

							break;
					}
				}
				else if (op == PdfContentStreamOperatorType.BT)
				{
					// The counter grows even when nothing in the text object is drawn, so the
					// TestPage numbers stay in step with BT operators.
					var state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					this.textObjectCounter++;

					state.TestPage = this.textObjectCounter;

					// Tm and Tlm refer to the same new matrix here, while FindOptions gets its
					// own; the later branches write the text position through FindOptions.
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.FindOptions = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.ET)
				{
					// A SplitDirectory path that was gathered on the state is passed to nextPath
					// with Winding and true, then cleared so that the next ET does not send it
					// again.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					if (state.SplitDirectory != null)
					{
						this.nextPath.Invoke(state.SplitDirectory, state, PdfFillMode.Winding, true);
						state.SplitDirectory = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
						doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

					// As in BT, Tm and Tlm share one matrix object, and FindOptions is a separate
					// copy.
					state.Tm = matrix;

					state.Tlm = matrix;
					state.FindOptions = new PdfMatrix(matrix);
				}
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					// The operand is a percentage, so Tz 50 stores 0.5.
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
					this.graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Td)
				{
					var state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Tlm is translated in place, and Tm and FindOptions are then given separate
					// copies of it.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					state.Tm = new PdfMatrix(state.Tlm);
					state.FindOptions = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// The leading is set to the negated y offset; TD 0 -14 stores 14 and then
					// moves the line start down by 14.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					state.Tm = new PdfMatrix(state.Tlm);
					state.FindOptions = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.T_star)
				{
					var state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Moves down by TextLeading; with a leading of 14, Tlm is translated by (0,
					// -14).
					state.Tlm.Translate(0, -state.TextLeading);

					state.Tm = new PdfMatrix(state.Tlm);
					state.FindOptions = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					var fontName = objectOperands[0] as PdfCosName;
					var fontSize = doubleOperands[1];
					var state = (this.graphicsState.Peek() as PdfRenderingGraphicsState);

					// The loaded font replaces NavigateCondition even when LoadFont returns null,
					// and ShowText then draws nothing until another Tf.
					state.NavigateCondition = LoadFont(state, fontName);
					state.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
				{
					// Tj and TJ share ShowText, which accepts either a single string or an array
					// of strings and numbers.
					if (this.isContentVisible)
					{
						this.ShowText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.Quote)
				{
					if (this.isContentVisible)
					{
						// Performs the same line move as T* and then shows the string, but only
						// when content is visible; a hidden quote does not move the line.
						PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						
						state.Tlm.Translate(0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.FindOptions = new PdfMatrix(state.Tlm);
						this.ShowText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.DoubleQuote)
				{
					if (this.isContentVisible)
					{
						PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
						// Both spacings are stored before ShowText so that they apply to this
						// string; as with the quote, hidden content skips the spacing changes too.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];

						state.Tlm.Translate(0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.FindOptions = new PdfMatrix(state.Tlm);
						this.ShowText(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					var message = "Invalid token in page content stream";
					switch (this.errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(message);
						case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
							this.renderingErrors.Add(error);

							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(message);
							}

							break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is flushed at the end; a clip still pending when the stream ends is not applied.
		/// </summary>
		public override void HandleEndParsing() { }

		/// <summary>
		/// Copies the values of a named ExtGState into state. A missing resource leaves state
		/// unchanged, and each key that is absent keeps its current value, because the current
		/// value is passed as the default.
		/// </summary>
		private void ApplyGraphicsStateResource(PdfCosName name, PdfGraphicsState state)
		{
			var extGState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);
			if (extGState != null)
			{
				state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)state.LineJoin);
				state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// A dictionary SMask installs a new soft mask, the name /None removes it, and any
				// other value leaves the existing mask in place.
				var softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
				if (softMask != null)
				{
					(state as PdfRenderingGraphicsState).FreeDockingPane = GraphicSoftMask.AddProcess(softMask, this.renderingOptions);
				}
				else
				{
					var softMaskName = extGState[PdfNames.SMask] as PdfCosName;
					if (softMaskName != null)
					{
						if (softMaskName.Value == "/None")
						{
							(state as PdfRenderingGraphicsState).FreeDockingPane = null;
						}
					}
				}

				this.addressHeader.Invoke(state as PdfRenderingGraphicsState);

				// Any failure while reading or parsing the blend mode is swallowed; BlendMode then
				// keeps its earlier value and parentReason is not invoked.
				try
				{
					var blendMode = extGState.GetKeyValueAsString(PdfNames.BM, "/Normal");
					if (blendMode == "/Compatible")
					{
						blendMode = "/Normal";
					}

					// Substring(1) drops the leading slash, so "/Multiply" is parsed as
					// "Multiply", case-insensitively.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					this.parentReason.Invoke(state as PdfRenderingGraphicsState);
				}
				catch { }
			}
		}

		/// <summary>
		/// Looks up the shading by name and hands it to the dictionary overload; an unknown name
		/// reaches that overload as null and yields null.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosName name)
		{
			var shadingDictionary = (this.context as PdfContentStreamContainer).GetShadingResource(name);

			return CreateShading(state, shadingDictionary);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary (one with PatternType), from
		/// which it takes the Matrix and the nested Shading. Returns null when no shading
		/// dictionary is found.
		/// </summary>
		GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;

			if (shadingDictionary != null)
			{
				// For a pattern without a Shading entry, shadingDictionary becomes null and no
				// shading is created.
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					var matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						var values = IconInfo.ShowSymbol(matrixArray);
						patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}

					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					shading = GraphicShading.CloneQueue(shadingDictionary, this.renderingOptions);
				}
			}

			// A pattern matrix becomes both Matrix and CTM. Without one, Matrix is identity and
			// CTM is a copy of the state's current CTM, so later cm operators do not alter this
			// shading.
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
		/// Returns the font for a resource name and stores the font dictionary on state. Lookup
		/// runs through the per-instance cache by name, then the shared cache by object number,
		/// then builds the font; a missing resource falls back to a built-in dictionary.
		/// </summary>
		ToolbarLoader LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			ToolbarLoader font = null;

			var fontKey = "F:" + fontName.Value;
			long fontNumber = 0;

			var fontDictionary = (this.context as PdfContentStreamContainer).GetFontResource(fontName);
			// A missing font is reported by mode; unless that throws, a substitute dictionary is
			// built so that text can still be shown.
			if (fontDictionary == null)
			{
				var message = "Font " + fontName.Value + " cannot be found";
				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException: case PdfRenderingErrorHandling.IgnorePageContentErrors: case PdfRenderingErrorHandling.IgnoreAllErrors: case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue: case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject, message);
						this.renderingErrors.Add(error);

						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}

						break;
				}

				// The substitute is not a resource object, so fontNumber stays 0 and the font is
				// never placed in the shared cache.
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				var container = fontDictionary as PdfCosDictionaryContainer;
				if (container != null)
				{
					fontNumber = container.OriginalObjectNumber;
				}
			}

			state.FontDictionary = fontDictionary;

			// The name cache is checked first. A name seen earlier in this parser reuses that font
			// even though state.FontDictionary was just set from the current lookup.
			if (this.fontCache.ContainsKey(fontKey))
			{
				font = (ToolbarLoader)this.fontCache[fontKey];
			}
			else if (fontNumber != 0 && this.renderingFontCache.ContainsKey(fontNumber))
			{
				font = (ToolbarLoader)this.renderingFontCache[fontNumber];
			}
			else
			{
				var subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				var descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				var charProcs = fontDictionary[PdfNames.CharProcs];

				// Type0 goes to ShowSymbol, Type3 to AddProcess, and every other subtype to
				// SelectNode. Without a subtype, CharProcs selects AddProcess, DescendantFonts
				// selects ShowSymbol, and SelectNode is the default.
				if (subtype != null)
				{
					if (subtype.Value == "/Type0")
					{
						font = BookmarkInfo.ShowSymbol(fontDictionary, this.namesAvailable);
					}
					else if (subtype.Value == "/Type1")
					{
						font = BookmarkInfo.SelectNode(fontDictionary, this.namesAvailable);
					}
					else if (subtype.Value == "/MMType1")
					{
						font = BookmarkInfo.SelectNode(fontDictionary, this.namesAvailable);
					}
					else if (subtype.Value == "/TrueType")
					{
						font = BookmarkInfo.SelectNode(fontDictionary, this.namesAvailable);
					}
					else if (subtype.Value == "/Type3")
					{
                        font = BookmarkInfo.AddProcess(fontDictionary);
                    }
					else
					{
						font = BookmarkInfo.SelectNode(fontDictionary, this.namesAvailable);
					}
				}
				else if (charProcs != null)
				{
					font = BookmarkInfo.AddProcess(fontDictionary);
				}
				else if (descendantFonts != null)
				{
					font = BookmarkInfo.ShowSymbol(fontDictionary, this.namesAvailable);
				}
				else
				{
					font = BookmarkInfo.SelectNode(fontDictionary, this.namesAvailable);
				}

				// A null font is not cached, so the next Tf with the same name builds it again.
				if (font != null)
				{
					this.fontCache[fontKey] = font;
					if (fontNumber != 0)
					{
						this.renderingFontCache[fontNumber] = font;
					}
				}
			}

			return font;
		}

		/// <summary>
		/// Shows a string or an array of strings and numbers with the current font. It does nothing
		/// when no font is set, starts a new glyph list for each call, and hands the finished state
		/// to lastMessage.
		/// </summary>
		void ShowText(PdfCosObject text)
		{
			var state = this.graphicsState.Peek() as PdfRenderingGraphicsState;

			if (state.NavigateCondition == null)
			{
				return;
			}

			// The list is new for each call, which lets ShowGlyph recognise the first glyph by a
			// count of 0.
			state.HideDialog = new List<GlyphDisplayContext>();
			if (text.Type == PdfCosObjectType.Array)
			{
				var items = text as PdfCosArray;
				for (var i = 0; i < items.Length; i++)
				{
					if (items[i].Type == PdfCosObjectType.String)
					{
						this.ShowString(state, (PdfCosString)items[i]);
					}
					else if (items[i].Type == PdfCosObjectType.Number)
					{
						// Array numbers move the position backwards in thousandths of the font
						// size. A value of 250 at FontSize 12 gives an offset of -3.
						this.AdvanceTextPosition(state, -((PdfCosNumber)items[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (text.Type == PdfCosObjectType.String)
			{
				var textString = text as PdfCosString;
				this.ShowString(state, textString);
			}

			this.lastMessage.Invoke(state);
			this.currentPath.EnableStub();
		}

		/// <summary>
		/// Walks the string's bytes one character code at a time. The font's SortCommand decides
		/// how many bytes each code uses and maps the code to a glyph code.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			var bytes = text.BinaryValue;
			var position = 0;
			var charCode = 0;
			var byteCount = 0;

			var glyphCode = -1;

			while (position < bytes.Length)
			{
				charCode = state.NavigateCondition.SortCommand.DisposeContext(bytes, position, out byteCount);
				glyphCode = state.NavigateCondition.SortCommand.RegisterComponent(charCode);

				// A negative glyph code draws nothing and does not advance by a glyph width,
				// though the word-spacing check below still runs.
				if (glyphCode >= 0)
				{
					ShowGlyph(state, glyphCode);
				}

				// Word spacing is added only for code 32 read from a single byte, so a two-byte
				// code with value 32 gets none.
				if ((charCode == 32) && (byteCount == 1))
				{
					this.AdvanceTextPosition(state, state.WordSpacing);
				}

				position += byteCount;
			}
		}

		/// <summary>
		/// When PrintLine is true, the offset moves along x scaled by HorizontalScaling (offset 3
		/// at scaling 0.5 moves 1.5); otherwise it moves along y unscaled.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState state, double offset)
		{
			if (state.NavigateCondition.PrintLine)
			{
				state.FindOptions.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.FindOptions.Translate(0, offset);
			}
		}

		/// <summary>
		/// Records one glyph's index and position in state.HideDialog, sets VectorGlyph when a path
		/// is built for it, and advances the text position by the glyph's width plus character
		/// spacing.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			// Scales by font size, horizontally also by HorizontalScaling, and lifts by TextRise;
			// FontSize 10 with scaling 0.5 gives (5, 0, 0, 10, 0, rise).
			var fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0,
				0, state.FontSize, 0, state.TextRise);
			var glyphIndex = state.NavigateCondition.UncheckEditor(code);

			PdfMatrix savedMatrix = null;
			PdfMatrix glyphMatrix;
			GlyphDisplayContext glyphContext;

			// When PrintLine is false, the position is saved and shifted by the glyph origin from
			// glyphMetrics[3] and [4] in thousandths of the font size; an origin x of 500 at
			// FontSize 10 shifts left by 5.
			if (!state.NavigateCondition.PrintLine)
			{
				savedMatrix = new PdfMatrix(state.FindOptions);

				state.NavigateCondition.ExitWindow(code, this.glyphMetrics);
				var originX = this.glyphMetrics[3] * 0.001;
				var originY = this.glyphMetrics[4] * 0.001;

				var offsetX = originX * state.FontSize;
				var offsetY = originY * state.FontSize;

				state.FindOptions.Translate(-offsetX, -offsetY);
			}

			// The glyph's placement combines the current text position with the font matrix; its
			// TX and TY become the stored X and Y.
			glyphMatrix = new PdfMatrix(state.FindOptions);
			glyphMatrix.Multiply(fontMatrix);

			// Only the first glyph of a ShowText call sets DisableAspect, which is the glyph
			// matrix with its translation set to zero.
			if (state.HideDialog.Count == 0)
			{
				state.DisableAspect = new PdfMatrix(glyphMatrix);
				state.DisableAspect.TX = 0;
				state.DisableAspect.TY = 0;
			}

			glyphContext = new GlyphDisplayContext();
			glyphContext.GlyphIndex = glyphIndex;
			glyphContext.X = glyphMatrix.TX;
			glyphContext.Y = glyphMatrix.TY;
			state.HideDialog.Add(glyphContext);

			// glyphMetrics[2] from SaveEmulator is the width passed on when a path is built for
			// the glyph.
			state.NavigateCondition.SaveEmulator(code, this.glyphMetrics);
			var glyphWidth = this.glyphMetrics[2];

			// No path is built when the font reports ServerOptions.parentColor here; the position
			// still advances below.
			if (state.NavigateCondition.FormatPartition.ExtractDrive.AttachClient != ServerOptions.parentColor)
			{
				// A space (code 32) mapped to glyph index 0 under WinAnsiEncoding gets no path.
				if (!((code == 32) && (glyphIndex == 0) &&
					(state.NavigateCondition.SortCommand.JoinDomain == "/WinAnsiEncoding")))
				{
					// Fonts whose BaseFont is /Symbol have a width of 0 passed on for their paths,
					// while the advance below still uses glyphMetrics[2].
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
					{
						glyphWidth = 0;
					}

					// currentPath serves as scratch space for DeployQueue, so any path under
					// construction is reset by EnableStub at this point.
					this.currentPath.EnableStub();
					var vectorGlyph = state.NavigateCondition.FormatPartition.ExtractDrive.DeployQueue(glyphIndex,
						state.NavigateCondition, glyphWidth, this.currentPath);
					glyphContext.VectorGlyph = vectorGlyph;
				}
			}

			// Advance is (width × 0.001 × FontSize + CharacterSpacing) × HorizontalScaling. Width
			// 500, size 10, spacing 1 and scaling 1 give 6.
			if (state.NavigateCondition.PrintLine)
			{
				var advance = ((this.glyphMetrics[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;

				state.FindOptions.Translate(advance, 0);
			}
			else
			{
				// ExitWindow is called again because SaveEmulator overwrote glyphMetrics. The
				// saved position is restored and moved along y without horizontal scaling.
				state.NavigateCondition.ExitWindow(code, this.glyphMetrics);
				var advance = (this.glyphMetrics[2] * 0.001 * state.FontSize) + state.CharacterSpacing;

				state.FindOptions = savedMatrix;
				state.FindOptions.Translate(0, advance);
			}
		}

		/// <summary>
		/// Decides whether a marked-content property dictionary is visible. It returns true when no
		/// optional-content properties were given, when the type is neither /OCG nor /OCMD, or when
		/// an /OCMD has no usable OCGs.
		/// </summary>
		internal bool ShowResource(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			var done = true;
			if (this.optionalContentProperties != null)
			{
				var type = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == "/OCG")
				{
					done = IsLayerVisible(properties, target);
				}
				else if (type == "/OCMD")
				{
					// OCGs may be a single dictionary; it is wrapped in a one-element array so
					// that one loop handles both forms.
					var groups = properties[PdfNames.OCGs] as PdfCosArray;
					if (groups == null)
					{
						var group = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (group != null)
						{
							groups = new PdfCosArray();
							groups.Add(group);
						}
					}

					if (groups != null)
					{
						var visibility = new bool[groups.Length];
						string policy;
						for (var i = 0; i < groups.Length; i++)
						{
							visibility[i] = IsLayerVisible(groups[i] as PdfCosDictionary, target);
						}

						// The P policy defaults to /AnyOn. With an empty group list, /AllOn and
						// /AllOff give true while /AnyOn and /AnyOff give false. An unknown policy
						// leaves done at its initial true.
						policy = properties.GetKeyValueAsString(PdfNames.P, "/AnyOn");
						switch (policy)
						{
							case "/AllOn":
								{
									done = true;
									for (var i = 0; i < visibility.Length; i++)
									{
										done &= visibility[i];
									}

									break;
								}
							case "/AnyOn":
								{
									done = false;
									for (var i = 0; i < visibility.Length; i++)
									{
										done |= visibility[i];
									}

									break;
								}
							case "/AllOff":
								{
									done = false;
									for (var i = 0; i < visibility.Length; i++)
									{
										done |= visibility[i];
									}

									done = !done;
									break;
								}
							case "/AnyOff":
								{
									done = true;
									for (var i = 0; i < visibility.Length; i++)
									{
										done &= visibility[i];
									}

									done = !done;
									break;
								}
						}
					}
				}
			}

			return done;
		}

		/// <summary>
		/// Starts from the layer's ViewState being /ON. The View usage entry can override that for
		/// every target, and the Print or Export entry then overrides again for that target; a
		/// later /ON or /OFF beats an earlier one.
		/// </summary>
		bool IsLayerVisible(PdfCosDictionary layer, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}

			// This reads PdfCustomNames.ViewState from the layer itself, while the View usage
			// below reads PdfNames.ViewState; a layer without the key starts as hidden.
			var done = layer.GetKeyValueAsString(PdfCustomNames.ViewState, "") == "/ON";

			var usage = layer[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				// The View usage applies whatever the target is; values other than /ON or /OFF
				// leave the earlier result.
				PdfCosDictionary usageEntry = usage[PdfNames.View] as PdfCosDictionary;

				if (usageEntry != null)
				{
					string usageState = usageEntry.GetKeyValueAsString(PdfNames.ViewState, "");
					if (usageState == "/ON")
					{
						done = true;
					}
					else if (usageState == "/OFF")
					{
						done = false;
					}
				}

				// Only Print and Export have their own usage entries; any other target keeps the
				// result of the View check.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:

						{
							usageEntry = usage[PdfNames.Print] as PdfCosDictionary;
							
							if (usageEntry != null)
							{
								string usageState = usageEntry.GetKeyValueAsString(PdfNames.PrintState, "");
								if (usageState == "/ON")
								{
									done = true;
								}
								else if (usageState == "/OFF")
								{
									done = false;
								}
							}
							
							break;
						}
					case PdfLayerRenderTarget.Export:

						{
							usageEntry = usage[PdfNames.Export] as PdfCosDictionary;
							
							if (usageEntry != null)
							{
								string usageState = usageEntry.GetKeyValueAsString(PdfNames.ExportState, "");
								if (usageState == "/ON")
								{
									done = true;
								}
								else if (usageState == "/OFF")
								{
									done = false;
								}
							}
							
							break;
						}
				}
			}

			return done;
		}
	}
}
