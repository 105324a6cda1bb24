/*
 * Walks a PDF page content stream one operator at a time. It keeps a stack of rendering graphics
 * states, a current path, a pending clip and a stack of optional-content visibility flags, and it
 * hands finished work to delegate fields that the caller assigns. HandleOperator is the single
 * entry point: it validates the operator, updates visibility for marked content, and then
 * dispatches through one long if/else chain that either changes state or invokes a delegate with
 * the top graphics state. Invoking an unassigned delegate field throws, so the delegates used by a
 * stream must be set before parsing starts. Fonts are resolved in LoadFont and cached both per
 * instance and across instances by object number; text is laid out glyph by glyph in ShowString
 * and ShowGlyph. Errors are thrown or appended to the shared error list according to the mode held
 * in reasonCount.
 */
using System.Collections.Generic;

using System;

namespace SeldaZo
{
	/// <summary>
	/// Class that parses the drawing operators.
	/// </summary>
	internal partial class DatabaseTree
		: 
			Content.PdfContentParser
	{

		#region Members

		/// <summary>
		/// Page index stamped on every PdfRenderingError this parser records.
		/// </summary>
		private int uriInitialized;
		/// <summary>
		/// Pool of graphics states released by Q; CreateGraphicsState pops from it before
		/// allocating, so repeated q/Q pairs reuse the same objects.
		/// </summary>
		private Stack<Rendering.PdfRenderingGraphicsState> disposedGraphicsStates;
		/// <summary>
		/// The caller's error list itself is stored and appended to, so any other parser given the
		/// same list writes into it too.
		/// </summary>
		private List<Rendering.PdfRenderingError> childVersion; //errors
		private bool previousCaption;
		internal Rendering.PdfFontSubstitution nameAvailable; //fontSubst
		/// <summary>
		/// Rendering context passed on when soft masks (ApplyExtGState) and shadings (GetShading)
		/// are built.
		/// </summary>
		private int activeSession;
		/// <summary>
		/// Optional-content properties; when null, OrderRegistry reports every marked-content group
		/// as visible.
		/// </summary>
		private Core.Cos.PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// Layer target (print, export and so on); the marked-content branches of HandleOperator
		/// only run when it is not None.
		/// </summary>
		private Rendering.PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open BDC or BMC, each already the AND of its own visibility and every
		/// enclosing level, so the top entry alone gives the current visibility.
		/// </summary>
		private Stack<bool> visibilityStack;
		/// <summary>
		/// Gates painting, shading, XObject and text-showing operators only; path construction and
		/// state operators still run while it is false.
		/// </summary>
		private bool isVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer reused by the font metric calls in ShowGlyph. Index 2 is read as the
		/// advance and indices 3 and 4 as origin offsets, each scaled by 0.001 and the font size.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Path under construction; path operators append to it, and every painting operator and n
		/// end with ResetPath.
		/// </summary>
		private Rendering.Core.ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Clip recorded by W or W*, applied through nodeHandle only at the next painting operator
		/// or n; Q and ResetPath drop it.
		/// </summary>
		private Rendering.Core.ExtensibleGraphicPath clipPath;
		private Graphics.PdfFillMode clipFillMode;
		/// <summary>
		/// Clip nesting depth, inherited from parentState in the nested-stream constructor and
		/// exposed as BuildStream.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Running count of BT operators, continued from parentState for nested streams; each BT
		/// stamps the new value into the state's DisposeOptions.
		/// </summary>
		private int textObjectCount;
		/// <summary>
		/// Delegates invoked by HandleOperator and the text methods. sessionEnabled strokes,
		/// lineToken fills, generator fills and strokes, and nodeHandle receives clip paths. The
		/// remaining delegates receive the top state after q, Q or gs, shadings, images, forms,
		/// patterns and shown text.
		/// </summary>
		internal QueueProvider sessionEnabled;
		internal ActivatorOptions lineToken;
		internal ReferenceProvider generator;
		internal Disk nodeHandle;
		internal DockingPaneProvider uriLength;
		internal NetworkSettings colorMap;
		internal AssemblyToken nodeHeader;
		internal ToolboxInvoker categoryInstance;
		internal StubContext managerPosition;
		internal StubContext firstVersion;
		internal BitmapLayout childLog;
		internal VectorEventArgs lastId;
		internal DeploymentLayout nextLock;
		/// <summary>
		/// Decoder context passed to every image decode, for both XObjects and inline images;
		/// exposed as SaveForm.
		/// </summary>
		protected Imaging.PdfImageDecoderContext nodeCount;
		private Dictionary<string, Graphics.PdfColorSpace> lastReason;
		/// <summary>
		/// Fonts loaded by this parser, keyed by "##FUNC_" plus the font resource name.
		/// </summary>
		private Dictionary<string, object> fontCache;
		/// <summary>
		/// Fonts keyed by PDF object number; the caller supplies the dictionary, so parsers created
		/// with the same one share loaded fonts.
		/// </summary>
		private Dictionary<long, object> sharedFontCache;
		internal SolutionType nextColor;
		/// <summary>
		/// Error-handling mode; every constructor sets it to IgnorePageContentErrors, and
		/// TestDatabase can change it before parsing.
		/// </summary>
		private Rendering.PdfRenderingErrorHandling reasonCount;

		#endregion

		#region Internal Member

		/// <summary>
		/// Builds a parser for a top-level stream. The existing bottom state is replaced by a fresh
		/// rendering state, and clip depth and text-object count start at zero. A supplied path is
		/// reused after UncheckPage is called on it; otherwise a new path is created.
		/// </summary>
		internal DatabaseTree(Dictionary<long, Object> sharedFonts, int pageIndex, List<Rendering.PdfRenderingError> errors, byte[] content, Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfLayerRenderTarget layerTarget, Core.Cos.PdfCosDictionary ocProperties, bool isDevicePrimitive, int renderingContext)
			: base(null,content)
		{
			#region DatabaseTree: Define fixed Pdf context
			instanceId = Guid.NewGuid().ToString();
			// The stack already holds one state. It is popped and discarded so that the bottom
			// entry is a PdfRenderingGraphicsState, which the casts throughout HandleOperator rely
			// on.
			Graphics.PdfGraphicsState e = graphicsState.Pop();
			graphicsState.Push(new Rendering.PdfRenderingGraphicsState());
			if(path == null)
			{
				currentPath = new Rendering.Core.ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				currentPath.UncheckPage();
			}
			lastReason = new Dictionary<string, Graphics.PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			sharedFontCache = sharedFonts;
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectCount = 0;
			// Default mode: errors are recorded and then thrown, as the branches of HandleOperator
			// show.
			reasonCount = Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
			#endregion

			this.uriInitialized = pageIndex;
			this.childVersion = errors;
			this.layerRenderTarget = layerTarget;
			this.optionalContentProperties = ocProperties;
			visibilityStack = new Stack<bool>();
			isVisible = true;
			this.previousCaption = isDevicePrimitive;
			// Created after the first push here, because that push builds its state directly
			// instead of going through CreateGraphicsState.
			this.disposedGraphicsStates = new Stack<Rendering.PdfRenderingGraphicsState>();
			this.activeSession = renderingContext;
		}

		/// <summary>
		/// Builds a parser for a nested stream such as a form XObject. It starts from a copy of
		/// parentState and continues that state's clip depth and text-object count, so BT numbering
		/// and clip nesting carry on across the nesting.
		/// </summary>
		internal DatabaseTree(Rendering.PdfRenderingGraphicsState parentState, Dictionary<long, Object> sharedFonts, int pageIndex, List<Rendering.PdfRenderingError> errors, byte[] content, Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfLayerRenderTarget layerTarget, Core.Cos.PdfCosDictionary ocProperties, bool isDevicePrimitive, int renderingContext)
			:
				base(null,parentState,content)
		{
			#region DatabaseTree: Define fixed Pdf context
			// Must exist before CreateGraphicsState runs two lines below, because that method
			// reads and pops this pool.
			disposedGraphicsStates = new Stack<Rendering.PdfRenderingGraphicsState>();
			instanceId = Guid.NewGuid().ToString();
			Graphics.PdfGraphicsState e = graphicsState.Pop();
			// Copies parentState into a new or pooled state, so changes made while parsing the
			// nested stream do not touch the parent's state object.
			graphicsState.Push(CreateGraphicsState(parentState));
			if(path == null)
			{
				currentPath = new Rendering.Core.ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				// The caller's path is reused rather than copied; UncheckPage is called on it
				// before any operator runs.
				currentPath.UncheckPage();
			}
			lastReason = new Dictionary<string, Graphics.PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			sharedFontCache = sharedFonts;
			glyphMetrics = new double[64];
			// Clip depth and text-object count come from the parent so that numbering continues
			// instead of restarting at zero.
			clipDepth = parentState.ClipDepth;
			textObjectCount = parentState.DisposeOptions;
			reasonCount = Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors;
			#endregion

			this.uriInitialized = pageIndex;
			this.childVersion = errors;
			this.layerRenderTarget = layerTarget;
			this.optionalContentProperties = ocProperties;
			visibilityStack = new Stack<bool>();
			isVisible = true;
			this.previousCaption = isDevicePrimitive;
			this.activeSession = renderingContext;
		}

		/// <summary>
		/// Exposes clipDepth for callers that track clip nesting.
		/// </summary>
		internal int BuildStream
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		/// <summary>
		/// Exposes textObjectCount; the nested-stream constructor seeds it from
		/// parentState.DisposeOptions.
		/// </summary>
		internal int CleanFile
		{
			get { return textObjectCount; }
			set { textObjectCount = value; }
		}

		/// <summary>
		/// Exposes the image decoder context that image decoding in HandleOperator passes on.
		/// </summary>
		internal Imaging.PdfImageDecoderContext SaveForm
		{
			get { return nodeCount; }
			set { nodeCount = value; }
		}

		/// <summary>
		/// Exposes the error-handling mode read by every error branch.
		/// </summary>
		internal Rendering.PdfRenderingErrorHandling TestDatabase
		{
			get { return reasonCount; }
			set { reasonCount = value; }
		}

		#endregion

		#region Private

		/// <summary>
		/// Takes a pooled state when one is available and allocates one otherwise, then fills it
		/// from source with UpdateFromGraphicsState. The caller gets a state initialised from
		/// source whether or not it was reused.
		/// </summary>
		private Rendering.PdfRenderingGraphicsState CreateGraphicsState(Rendering.PdfRenderingGraphicsState source)
		{
			Rendering.PdfRenderingGraphicsState result;
			if(disposedGraphicsStates.Count == 0)
			{
				result = new Rendering.PdfRenderingGraphicsState();
			}
			else
			{
				result = disposedGraphicsStates.Pop();
			}
			result.UpdateFromGraphicsState(source);
			return result;
		}
			
		/// <summary>
		/// Ends the current path: any pending clip is dropped and CloneView is called on
		/// currentPath. Every painting operator and n call it last, whether or not anything was
		/// drawn.
		/// </summary>
		private void ResetPath()
		{
			clipPath = null;
			currentPath.CloneView();
		}

		#endregion

		#region Method

		/// <summary>
		/// Dispatches one parsed operator. Numeric operands are read from doubleOperands starting
		/// at index 1; names, arrays and strings come from objectOperands. The marked-content block
		/// is a separate if chain that runs before the main chain, and every other operator matches
		/// at most one branch. Operators that exist in the enum but have no branch are ignored
		/// without any error.
		/// </summary>
		public override void HandleOperator(Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
		{
			if (! IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message =
					string.Format(
						"Invalid operator [{0}], doubleOperand [{1}] or objectOperand-Count [{2}]",
						op,
						doubleOperands[0],
						objectOperands.Count);

				// Both Throw modes throw before anything is recorded. The other modes add the
				// error, and IgnorePageContentErrors and IgnoreAllErrors then throw too, so only
				// the two AndContinue modes let parsing go on.
				if (reasonCount == Rendering.PdfRenderingErrorHandling.ThrowException || reasonCount == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new Core.Exceptions.PdfInvalidPageContentException(message);
				}
				//add to errors
				Rendering.PdfRenderingError err = new Rendering.PdfRenderingError(uriInitialized, Rendering.PdfRenderingErrorType.InvalidPageContentOperator, message);
				childVersion.Add(err);
				if (reasonCount == Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new Core.Exceptions.PdfInvalidPageContentException(err.Message);
				}
			}

			else
			{

				#region fLayers
				
				
				#region BMC/BDC
				// BDC with an /OC tag looks up the named property list and asks OrderRegistry
				// whether it is visible. Any other tag, a missing name or an unknown property
				// leaves b true.
				if(op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentWithProperties
				   && layerRenderTarget != Rendering.PdfLayerRenderTarget.None)
				{
					bool b = true;
					//gets propName from objectOperands[0]
					if(objectOperands.Count > 1)
					{
						Core.Cos.PdfCosName tag = objectOperands[0] as Core.Cos.PdfCosName;
						if(tag != null)
						{//gets PropertType
							if(tag.Value == "OC") //Optional content
							{
								Core.Cos.PdfCosName pname = objectOperands[1] as Core.Cos.PdfCosName;
								if(pname != null)
								{
									//Gets PropertyList from object name
									Core.Cos.PdfCosDictionary pList = 
										(context as PdfContentStreamContainer).GetPropertyResource(pname);
									//gets OCPropertyState
									if(pList != null)
									{
										// Visibility for this layer alone; the AND with the
										// enclosing levels happens when the entry is pushed.
										b = OrderRegistry(pList,layerRenderTarget);									
									}
								}
							}
						}
					}
					
					// Example: a hidden layer inside a visible one pushes false; a visible layer
					// inside a hidden one also pushes false, because b is ANDed with isVisible.
					visibilityStack.Push(b && isVisible);
					isVisible = b && isVisible;//combine
				}
				else if(op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent 
				        && layerRenderTarget != 0)
				{
					//push one more object inside the OCGList
					bool b = 
					visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
					
					// BMC has no visibility of its own. It repeats the current top so that its
					// matching EMC pops an entry without changing visibility; on an empty stack it
					// pushes true.
					visibilityStack.Push(b);
				}
				else if(op == Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent 
				        && layerRenderTarget != 0)
				{
					//pop one from OCGList
					if(visibilityStack.Count > 0)
					{
						// Popping only when an entry exists keeps an unmatched EMC from throwing.
						bool tdb = visibilityStack.Pop();
					}
					
					// After the pop, visibility comes from the new top entry, which already holds the
					// AND across all levels. An empty stack, including an EMC with no matching begin,
					// means visible.
					isVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
				}
				#endregion
				#endregion
				
				#region fGraphicsState
				// Both save operators push a state built from the current top and then pass the
				// new top to nextColor.
				if (op == Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateSave || op == Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateSaveEx)
				{
					//All attributes are copied (Deep copy). PatternState, SoftMask are not deep-copied.
					Graphics.PdfGraphicsState graphicsState2 = graphicsState.Peek();;
					// The pushed state comes from the pool or is newly allocated; either way it is
					// initialised from the state below.
					graphicsState.Push(CreateGraphicsState(graphicsState2 as Rendering.PdfRenderingGraphicsState));
					nextColor(graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
				}
				else if (op == (Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateRestore))
				{
					// Q drops any pending clip first. The bottom state is never popped: with only
					// one state left, the error branch runs instead. Example: q q Q Q Q pops
					// twice, and the third Q reports too many restores.
					clipPath = null;
					if (graphicsState.Count > 1)
					{
						Graphics.PdfGraphicsState t = graphicsState.Peek();
						
						// The peeked and popped states are the same object; that object is
						// returned to the pool, and uriLength then receives the state now on top.
						Graphics.PdfGraphicsState cf = graphicsState.Pop();
						disposedGraphicsStates.Push(t as Rendering.PdfRenderingGraphicsState);
						t = graphicsState.Peek();
						uriLength(t as Rendering.PdfRenderingGraphicsState);
					}
					else
					{
						// Same handling as an invalid operator: Throw modes throw, the others
						// record, and the two non-Continue Ignore modes then throw.
						if (reasonCount == Rendering.PdfRenderingErrorHandling.ThrowException || reasonCount == Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new Core.Exceptions.PdfInvalidPageContentException("Too many GraphicsStateRestores (q)");
						}
						//add to errors
						Rendering.PdfRenderingError err = new Rendering.PdfRenderingError(uriInitialized, Rendering.PdfRenderingErrorType.TooManyGraphicsStateRestores, "Too many GraphicsStateRestores (q)");
						childVersion.Add(err);
						if (reasonCount == Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors || reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new Core.Exceptions.PdfInvalidPageContentException(err.Message);
						}
					}
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.GraphicsStateSet)
				{
					// gs applies the named ExtGState resource to the top state; a name that does
					// not resolve changes nothing.
					Core.Cos.PdfCosName tsss =
						objectOperands[0] as Core.Cos.PdfCosName;
					ApplyExtGState(tsss, graphicsState.Peek());
				}
				#endregion
				
				
				#region Colors
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColorSpace)
				{
					// CS and cs pass the resource name on, DisableGroup for stroke and PrintBitmap
					// for fill. The RG, rg, K, k, G and g branches below call the same pair with
					// device colour-space names.
					Core.Cos.PdfCosName tt =
						objectOperands[0] as Core.Cos.PdfCosName;
					DisableGroup(tt);
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColorSpace)
				{
					Core.Cos.PdfCosName tf =
						objectOperands[0] as Core.Cos.PdfCosName;
					PrintBitmap(tf);
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColor)
				{
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					// SC copies as many operands as the stroke space has components, starting at
					// doubleOperands[1]. For DeviceRGB that is indices 1 to 3.
					double[] mm = new double[fg.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.StrokeColor = mm;
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColorExtended)
				{
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					// SCN in a Pattern space records the pattern name as the colour-space id and
					// resolves the pattern resource; a pattern that does not resolve leaves only
					// the id changed.
					if (fg.StrokeColorSpace != null && fg.StrokeColorSpace.Type == Graphics.PdfColorSpaceType.Pattern)
					{
						fg.StrokeColorSpaceID = objectOperands[0].ToString();
						
						Core.Cos.PdfCosDictionary df = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as Core.Cos.PdfCosName);
						if (df != null)
						{
							// A missing PatternType reads as 0 and matches neither branch.
							int patternType = (int)df.GetKeyValueAsNumber(Core.PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								// PaintType defaults to 1. With PaintType 2 (an uncolored tiling
								// pattern) the colour comes from the operands, and a fixed four
								// values are copied.
								int ty = (int)df.GetKeyValueAsNumber(Core.PdfNames.PaintType, 1);
								if (ty == 2)
								{
									double[] hj = new double[4];
									Array.Copy(doubleOperands, 1, hj, 0, hj.Length);
									fg.StrokeColor = hj;
								}
								// lastId receives the pattern dictionary with true for the stroke
								// side; the fill branch below passes false.
								lastId(df, fg as Rendering.PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(fg as Rendering.PdfRenderingGraphicsState).StrokePattern = new Rendering.Core.GraphicPattern();
								(fg as Rendering.PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(fg, df);
							}
						}
					}
					else if (fg.StrokeColorSpace != null)
					{
						// For a space other than Pattern, the colour is copied as in SC; a null
						// stroke space leaves the colour unchanged.
						double[] ti = new double[fg.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, ti, 0, ti.Length);
						fg.StrokeColor = ti;
					}
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColor)
				{
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					// sc mirrors SC using the fill space's component count.
					double[] mm = new double[fg.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.FillColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColorExtended)
				{
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					// scn mirrors the stroke branch on the fill side: FillColorSpaceID, FillColor
					// and FillPattern, with false passed to lastId.
					if (fg.FillColorSpace != null && fg.FillColorSpace.Type == Graphics.PdfColorSpaceType.Pattern)
					{
						fg.FillColorSpaceID = objectOperands[0].ToString();
						
						Core.Cos.PdfCosDictionary df = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as Core.Cos.PdfCosName);
						if (df != null)
						{
							int patternType = (int)df.GetKeyValueAsNumber(Core.PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int tg = (int)df.GetKeyValueAsNumber(Core.PdfNames.PaintType, 1);
								if (tg == 2)
								{
									double[] hj = new double[4];
									Array.Copy(doubleOperands, 1, hj, 0, hj.Length);
									fg.FillColor = hj;
								}
								lastId(df, fg as Rendering.PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(fg as Rendering.PdfRenderingGraphicsState).FillPattern = new Rendering.Core.GraphicPattern();
								(fg as Rendering.PdfRenderingGraphicsState).FillPattern.Shading = GetShading(fg, df);
							}
						}
					}
					else if (fg.FillColorSpace != null)
					{
						// For a space other than Pattern, the colour is copied as in sc; a null
						// fill space leaves the colour unchanged.
						double[] ti = new double[fg.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, ti, 0, ti.Length);
						fg.FillColor = ti;
					}
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeRGB)
				{
					// DisableGroup is called with DeviceRGB before
					// StrokeColorSpace.ColorComponentCount is read on the next lines, so the count
					// is taken after that call.
					DisableGroup(Core.PdfNames.DeviceRGB);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.StrokeColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillRGB)
				{
					// PrintBitmap receives DeviceRGB before FillColorSpace.ColorComponentCount is
					// read.
					PrintBitmap(Core.PdfNames.DeviceRGB);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.FillColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeCMYK)
				{
					// Same order as RG, with DeviceCMYK passed to DisableGroup before the
					// component count is read.
					DisableGroup(Core.PdfNames.DeviceCMYK);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.StrokeColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillCMYK)
				{
					// Same order as rg, with DeviceCMYK passed to PrintBitmap.
					PrintBitmap(Core.PdfNames.DeviceCMYK);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.FillColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeGray)
				{
					// Same order as RG, with DeviceGray passed to DisableGroup.
					DisableGroup(Core.PdfNames.DeviceGray);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.StrokeColor = mm;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillGray)
				{
					// Same order as rg, with DeviceGray passed to PrintBitmap.
					PrintBitmap(Core.PdfNames.DeviceGray);
					
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					double[] mm = new double[fg.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, mm, 0, mm.Length);
					fg.FillColor = mm;
				}
				#endregion
				
				
				#region Transform
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ModifyTransformMatrix)
				{
					// cm reads six operands from indices 1 to 6 and multiplies them into the CTM
					// of the top state in place.
					Graphics.PdfMatrix ymff = new Graphics.PdfMatrix(
						doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4],
						doubleOperands[5],
						doubleOperands[6]);
					
					graphicsState.Peek().CTM.Multiply(ymff,false);
				}
				#endregion
				
				#region Shapes
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathNewSubPath) //IDM_MoveTo
				{
					// m starts a subpath at operands 1 and 2; l below adds a line to operands 1
					// and 2 with UncheckAssembly.
					currentPath.GenerateBuilder(doubleOperands[1], doubleOperands[2]);
				}
						
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathLineTo) //IDM_LineTo
				{
					currentPath.UncheckAssembly(doubleOperands[1], doubleOperands[2]);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathRectangle)
				{
					// re expands to four points. Example: re 10 20 100 50 visits (10,20),
					// (110,20), (110,70) and (10,70), closes, and then calls InsertToolbox at
					// (10,20).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double w = doubleOperands[3];
					double h = doubleOperands[4];
						
					currentPath.GenerateBuilder(x, y);
					currentPath.UncheckAssembly(x + w, y);
					currentPath.UncheckAssembly(x + w, y + h);
					currentPath.UncheckAssembly(x, y + h);
					currentPath.PublishPartition();
					currentPath.InsertToolbox(x, y);//close
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathBezierCurve)
				{
					//x1, y1, x2, y2, x3, y3
					currentPath.ShowGroup(doubleOperands[1],
					                                doubleOperands[2],
					                                doubleOperands[3],
					                                doubleOperands[4],
					                                doubleOperands[5],
					                                doubleOperands[6]);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathBezierCurveV)
				{
					// v takes four operands, passed unchanged to EditRegistry; y below passes its
					// four to TestReference.
					currentPath.EditRegistry(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathBezierCurveY)
				{
					currentPath.TestReference(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathClose) //IDM_ClosePath
				{
					// h closes the current subpath without painting or ending the path.
					currentPath.PublishPartition();
				}
				#endregion
				
				#region Paths
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathNoOp) //IDM_EndPath
				{
					// n paints nothing; it applies a pending clip and resets the path. Unlike the
					// painting operators, it applies the clip even when isVisible is false.
					if(clipPath != null)
					{
						nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
					ResetPath();
				}
				#endregion
				
				#region Paths-Attributes
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth)
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetLineJoinStyle)
				{
					graphicsState.Peek().LineJoin = (Graphics.PdfLineJoin)doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetLineCapStyle)
				{
					graphicsState.Peek().LineCap = (Graphics.PdfLineCap)doubleOperands[1];
				}
				
				else if(op == Graphics.Operators.PdfContentStreamOperatorType.SetDashPattern)
				{
					Graphics.PdfGraphicsState fg = graphicsState.Peek();
					
					fg.DashPhase = doubleOperands[1];
					fg.DashPattern = StubEventArgs.RegisterTemplate(objectOperands[0] as Core.Cos.PdfCosArray);
				}
				#endregion
				
				#region Paths-PaintOperations
				//stroke
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokePath) //IDM_DrawStroke
				{
					// S strokes and then applies any pending clip, both only when visible, so the
					// clip takes effect after the path is painted. ResetPath runs either way,
					// which also discards a clip recorded while hidden.
					if(isVisible)
					{
						sessionEnabled(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();				
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokePathCloseSubPath) //IDM_ClosePathAndDrawStroke
				{
					if(isVisible)
					{
						// s closes the subpath before stroking; when hidden, the close is skipped
						// along with the stroke.
						currentPath.PublishPartition(); //close
						sessionEnabled(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillPathEx1 || op == Graphics.Operators.PdfContentStreamOperatorType.FillPathEx2) //IDM_DrawFill
				{
					if(isVisible)
					{
						// f and F fill with the nonzero rule through lineToken, then apply a
						// pending clip.
						lineToken(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Nonzero, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillPathEvenOdd) //IDM_DrawEOFill
				{
					if(isVisible)
					{
						// f* is the same with the even-odd rule.
						lineToken(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Evenodd, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeFillPathEx) //IDM_DrawFillStroke
				{
					if(isVisible)
					{
						// This variant closes the path and then fills and strokes through
						// generator with the nonzero rule.
						currentPath.PublishPartition(); //close
						generator(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Nonzero, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeFillPathEvenOdd) //IDM_ClosePathDrawEOFillStroke
				{
					if(isVisible)
					{
						// Closes and then fills and strokes with the even-odd rule.
						currentPath.PublishPartition(); //close
						generator(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Evenodd, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillStrokePath) //IDM_DrawFillStroke
				{
					if(isVisible)
					{
						// Fills and strokes without closing, nonzero rule.
						generator(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Nonzero, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillStrokePathEvenOdd) //IDM_DrawEOFillStroke
				{
					if(isVisible)
					{
						// Fills and strokes without closing, even-odd rule.
						generator(currentPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, Graphics.PdfFillMode.Evenodd, false);
						if(clipPath != null)
						{
							nodeHandle(clipPath, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, clipFillMode, false);
							clipPath = null;
						}
					}
					ResetPath();
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathClip) //fEndPath + IDM_SetClipPath; fill: NonZero
				{
					// A two-point path whose first operator code is 0 is ignored, and no clip is
					// recorded for it.
					if(currentPath.PointsCount == 2)
					{
						if(currentPath.Operators[currentPath.OperatorsStart] == ((byte)0))
						{
							return;
						}
					}
					// clipPath refers to the same object as currentPath, so anything appended
					// before the painting operator also becomes part of the clip. The fill rule is
					// kept separately for nodeHandle.
					clipPath = currentPath;
					clipFillMode = Graphics.PdfFillMode.Nonzero;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.PathClipEvenOdd) //fEndPath + IDM_SetClipPath; fill: EvenOdd
				{
					// W* follows the same rule as W, but records the even-odd fill mode.
					if(currentPath.PointsCount == 2)
					{
						if(currentPath.Operators[currentPath.OperatorsStart] == ((byte)0))
						{
							return;
						}
					}
					clipPath = currentPath;
					clipFillMode = Graphics.PdfFillMode.Evenodd;
				}
				#endregion
				
				#region ColorShading
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetPaintShading)
				{
					// sh resolves the named shading with the top state's CTM and passes it to
					// colorMap. When hidden, the resource is not even looked up.
					if(isVisible)
					{
						Core.Cos.PdfCosName hu = objectOperands[0] as Core.Cos.PdfCosName;
						Rendering.Core.GraphicShading shd = GetShading(graphicsState.Peek(), hu);
						colorMap(shd,
						                                  graphicsState.Peek()as Rendering.PdfRenderingGraphicsState);
					}
				}
				#endregion
				
				#region Images
				else if(op == Graphics.Operators.PdfContentStreamOperatorType.InvokeXObject)
				{
					// Hidden XObjects return before their resource is resolved, so no
					// missing-resource error is reported for them.
					if(! isVisible) return;
					
					Core.Cos.PdfCosName name =
						objectOperands[0] as Core.Cos.PdfCosName;
					Core.Cos.PdfCosObject obj =
						(context as PdfContentStreamContainer).GetXObjectResource(name);
					// A name that does not resolve falls to the last else branch, which reports a
					// missing object.
					if(obj != null)
					{
						Core.Cos.PdfCosStream str =
							obj as Core.Cos.PdfCosStream;
						
						// In every mode a non-stream object draws nothing.
						// ThrowExceptionForAnyErrors throws at once, and IgnoreAllErrors throws
						// after recording.
						if(str == null)
						{
							switch(reasonCount)
							{
								case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new Core.Exceptions.PdfInvalidDataException(
										"Object named '" + name.Value + "' is not valid image stream.");
								
								case Rendering.PdfRenderingErrorHandling.ThrowException:
								case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
								case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
								case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									Rendering.PdfRenderingError err2 = 
										new Rendering.PdfRenderingError(uriInitialized, 
										                                 Rendering.PdfRenderingErrorType.InvalidObjectType,
										                                 "Object named '" + name.Value + "' is not valid image stream.");
									childVersion.Add(err2);
									if(reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new Core.Exceptions.PdfInvalidDataException(err2.Message);
									}
									break;
							}
							return;
						}
						// An empty or missing stream body is reported, but processing still
						// continues to the Subtype check and the decode.
						if(str.InternalStream == null || str.InternalStream.Length == 0)
						{
							switch(reasonCount)
							{
								case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new Core.Exceptions.PdfInvalidDataException(
										"Referenced to empty image stream. Object Name: " + name.Value);
								
								case Rendering.PdfRenderingErrorHandling.ThrowException:
								case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
								case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
								case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									Rendering.PdfRenderingError err2 = 
										new Rendering.PdfRenderingError(uriInitialized, 
										                                 Rendering.PdfRenderingErrorType.MissingImageData,
										                                 "Referenced to empty image stream. Object Name: " + name.Value);
									childVersion.Add(err2);
									if(reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new Core.Exceptions.PdfInvalidDataException(err2.Message);
									}
									break;
							}
						}
						
						Core.Cos.PdfCosName subtype =
							str[Core.PdfNames.Subtype] as Core.Cos.PdfCosName;
						
						// An XObject without a Subtype name is skipped with no error.
						if(subtype == null) return;
						
						if(subtype.Value == "Image")
						{
							// The decoded image goes to one of two delegates: firstVersion for
							// stencil masks and managerPosition for ordinary images.
							Content.PdfVisualImage renderingImage = Imaging.PdfImageDecoder.Decode(str, true, true, false, nodeCount);
							
							if(renderingImage != null && renderingImage.ImageStream != null)
							{
								if(renderingImage.IsImageMask) // is a stencil
								{
									firstVersion(new Rendering.Core.GraphicImage 
									                        (new Rendering.RenderingSurfaces.ImageRenderingSurface(renderingImage, true)),
									                       graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
								}
								else
								{
									managerPosition(new Rendering.Core.GraphicImage 
									                         (new Rendering.RenderingSurfaces.ImageRenderingSurface(renderingImage, false)),
									                        graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
								}
							}
							else
							{
								// A null result or a missing ImageStream is reported as missing
								// image data, with the same per-mode rules as above.
								switch(reasonCount)
								{
									case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new Core.Exceptions.PdfInvalidDataException(
											"Referenced to empty image stream, unsupported format or color space not supported for Object Name: " + name.Value + ".");
									
									case Rendering.PdfRenderingErrorHandling.ThrowException:
									case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
									case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
									case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										Rendering.PdfRenderingError err2 = 
											new Rendering.PdfRenderingError(uriInitialized, 
											                                 Rendering.PdfRenderingErrorType.MissingImageData,
											                                 "Referenced to empty image stream, unsupported format or color space not supported for Object Name: " + name.Value + ".");
										childVersion.Add(err2);
										if(reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new Core.Exceptions.PdfInvalidDataException(err2.Message);
										}
										break;
								}
							}
						}
						else if(subtype.Value == "Form")
						{
							//Provide Parent so that group inheritance works (and Resource property)
							str[Core.PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
							
							// Parent is set only for the duration of the childLog call, which
							// receives the form stream with the top state, and is cleared
							// afterwards.
							childLog(str, graphicsState.Peek() as Rendering.PdfRenderingGraphicsState, false);
							
							str[Core.PdfNames.Parent] = null;
						}
					}
					else
					{
						// Missing XObject: ThrowExceptionForAnyErrors throws; the other modes
						// record a MissingObject error, and IgnoreAllErrors then throws.
						switch(reasonCount)
						{
							case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new Core.Exceptions.PdfInvalidDataException(
									"Object named '" + name.Value + "' does not exist.");
							
							case Rendering.PdfRenderingErrorHandling.ThrowException:
							case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
							case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
							case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								Rendering.PdfRenderingError err2 = 
									new Rendering.PdfRenderingError(uriInitialized, 
									                                 Rendering.PdfRenderingErrorType.MissingObject,
									                                 "Object named '" + name.Value + "' does not exist.");
								childVersion.Add(err2);
								if(reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new Core.Exceptions.PdfInvalidDataException(err2.Message);
								}
								break;
						}
					}
				}
					
				else if(op == Graphics.Operators.PdfContentStreamOperatorType.InlineImageBegin)
				{
					// The inline image is decoded before the visibility test, so it is processed
					// even when it will not be drawn.
					Content.PdfVisualImage renderingImage = 
						base.HandleInlineImage(context as PdfContentStreamContainer, null, true, nodeCount);
					if(! isVisible) return;
					if(renderingImage != null && renderingImage.ImageStream != null)
					{
						if(renderingImage.IsImageMask) // is a stencil
						{
							firstVersion(new Rendering.Core.GraphicImage 
							                        (new Rendering.RenderingSurfaces.ImageRenderingSurface(renderingImage, true)),
							                       graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
						}
						else
						{
							managerPosition(new Rendering.Core.GraphicImage 
							                         (new Rendering.RenderingSurfaces.ImageRenderingSurface(renderingImage, false)),
							                        graphicsState.Peek() as Rendering.PdfRenderingGraphicsState);
						}
					}
					else
					{
						// Inline-image failures follow the same per-mode rules as XObject images.
						switch(reasonCount)
						{
							case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new Core.Exceptions.PdfInvalidDataException(
									"Referenced to empty inline image stream or unsupported format or color space not supported for inline image.");
							
							case Rendering.PdfRenderingErrorHandling.ThrowException:
							case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
							case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
							case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								Rendering.PdfRenderingError err2 = 
									new Rendering.PdfRenderingError(uriInitialized, 
									                                 Rendering.PdfRenderingErrorType.MissingImageData,
									                                 "Referenced to empty inline image stream or unsupported format or color space not supported for inline image.");
								childVersion.Add(err2);
								if(reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new Core.Exceptions.PdfInvalidDataException(err2.Message);
								}
								break;
						}
					}	
				}
				#endregion
				
				#region Texts
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextBegin) //IDM_BeginText
				{
					// Each BT raises the counter and stores it in the state. Tm and Tlm become the
					// same identity matrix object, and OrderReference gets its own, which glyph
					// placement advances.
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					++textObjectCount;
					fg.DisposeOptions = textObjectCount;
					fg.Tm = new Graphics.PdfMatrix();
					fg.Tlm = fg.Tm;
					fg.OrderReference = new Graphics.PdfMatrix();
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextEnd) //IDM_EndText
				{
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// A clip held in AttachFunction is applied at ET through nodeHandle with true
					// as its last argument, then cleared so that it is applied only once.
					if(fg.AttachFunction != null)
					{
						nodeHandle(fg.AttachFunction, fg, Graphics.PdfFillMode.Nonzero, true);
						fg.AttachFunction = null;
					}
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextPositionAndMatrix) //IDM_SetTextMatrix
				{
					// Tm sets both matrices to the operand matrix and gives OrderReference a
					// separate copy, so glyph advances do not move the line matrix.
					Graphics.PdfMatrix fg = new Graphics.PdfMatrix(
						doubleOperands[1],
						doubleOperands[2],
						doubleOperands[3],
						doubleOperands[4],
						doubleOperands[5],
						doubleOperands[6]);
					
					Rendering.PdfRenderingGraphicsState gs = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					gs.Tm = fg;
					gs.Tlm = fg;
					gs.OrderReference = new Graphics.PdfMatrix(fg);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextRenderingMode)
				{
					graphicsState.Peek().TextRenderingMode = (Graphics.Text.PdfTextRenderingMode)doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextHorizontalScaling)
				{
					// Stored as a factor: Tz 150 gives 1.5 and Tz 100 gives 1.0.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextRise)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextCharacterSpacing)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextWordSpacing)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextLeading)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextPositionNext) //IDM_FormTextNextLine
				{
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// Td translates Tlm in place; Tm and OrderReference then get fresh copies of
					// it.
					fg.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					fg.Tm = new Graphics.PdfMatrix(fg.Tlm);
					fg.OrderReference = new Graphics.PdfMatrix(fg.Tlm);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextPositionAndSetLeading) //IDM_FormTextNextLine
				{
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// TD also sets the leading to minus ty: TD 0 -14 gives a leading of 14, which
					// T* later uses to move down 14 units.
					fg.TextLeading = -doubleOperands[2];
					fg.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					fg.Tm = new Graphics.PdfMatrix(fg.Tlm);
					fg.OrderReference = new Graphics.PdfMatrix(fg.Tlm);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextPositionNextLine) //IDM_FormTextNextLine
				{
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// T* moves to the next line by the current leading, then copies Tlm into Tm
					// and OrderReference as Td does.
					fg.Tlm.Translate(0, -fg.TextLeading);
					fg.Tm = new Graphics.PdfMatrix(fg.Tlm);
					fg.OrderReference = new Graphics.PdfMatrix(fg.Tlm);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextFontAndSize)
				{
					Core.Cos.PdfCosName font = objectOperands[0]as Core.Cos.PdfCosName;
					double size = doubleOperands[1];
					
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// LoadFont also sets the state's FontDictionary; a font that fails to load
					// leaves CloneStub null, and ShowText then draws nothing.
					fg.CloneStub = LoadFont(fg, font);
					fg.FontSize = size;
				}

				//text showing
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShow) //IDM_CallFormProc
				{
					// Hidden text returns before ShowText, so OrderReference does not advance for
					// it.
					if(! isVisible) return;
					
					ShowText(objectOperands[0]);

				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShowArray) //IDM_CallFormProc
				{
					if(! isVisible) return;

					// TJ passes its array unchanged; ShowText separates strings from position
					// adjustments.
					ShowText(objectOperands[0]);
				}
										
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShowPositionNextLine) //IDM_FormTextNextLineAndShow
				{
					if(! isVisible) return;

					// ' moves to the next line by the leading and then shows the string; when
					// hidden, the line move is skipped too.
					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					fg.Tlm.Translate(0, -fg.TextLeading);
					fg.Tm = new Graphics.PdfMatrix(fg.Tlm);
					fg.OrderReference = new Graphics.PdfMatrix(fg.Tlm);
					ShowText(objectOperands[0]);
				}
					
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShowFormatted) //IDM_FormTextNextLineAndShow
				{
					if(! isVisible) return;

					Rendering.PdfRenderingGraphicsState fg = graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
					// Operand 1 is word spacing and operand 2 is character spacing; both are set
					// before the line move and stay in effect afterwards.
					fg.WordSpacing = doubleOperands[1];
					fg.CharacterSpacing = doubleOperands[2];
					fg.Tlm.Translate(0, -fg.TextLeading);
					fg.Tm = new Graphics.PdfMatrix(fg.Tlm);
					fg.OrderReference = new Graphics.PdfMatrix(fg.Tlm);
					ShowText(objectOperands[0]);
				}
					
				else if (! Enum.IsDefined(typeof(Graphics.Operators.PdfContentStreamOperatorType), op))
				{
					// Reached only for values outside the operator enum. ThrowException throws
					// here as well, and the two non-Continue Ignore modes record the error and
					// then throw.
					string message = "Unsupported operator";
					switch (reasonCount)
					{
						case Rendering.PdfRenderingErrorHandling.ThrowException:
						case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new Core.Exceptions.PdfInvalidPageContentException(message);

						case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
						case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
						case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							Rendering.PdfRenderingError err2 = 
									new Rendering.PdfRenderingError(uriInitialized, 
									                                 Rendering.PdfRenderingErrorType.InvalidPageContentToken,
									                                 message);
							childVersion.Add(err2);
							if (reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors || reasonCount == Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new Core.Exceptions.PdfInvalidPageContentException(message);
							}
							break;
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Nothing is buffered until the end; each operator takes effect as it is handled.
		/// </summary>
		public override void HandleEndParsing()
		{
		}
		#endregion

		#region Graphics State Parameter

		/// <summary>
		/// Copies entries of the named ExtGState dictionary onto state; a name that does not
		/// resolve leaves the state unchanged.
		/// </summary>
		private void ApplyExtGState(Core.Cos.PdfCosName resourceName, Graphics.PdfGraphicsState state)
		{
			Core.Cos.PdfCosDictionary evstate = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
			if(evstate != null)
			{
				// Each key falls back to the state's current value, so keys absent from the
				// dictionary leave those fields as they are.
				state.LineWidth = 
					evstate.GetKeyValueAsNumber(Core.PdfNames.LW, state.LineWidth);
				state.LineCap = 
					(Graphics.PdfLineCap)(int)evstate.GetKeyValueAsNumber(Core.PdfNames.LC, (int)state.LineCap);
				state.LineJoin = 
					(Graphics.PdfLineJoin)(int)evstate.GetKeyValueAsNumber(Core.PdfNames.LJ, (int)state.LineJoin);
				state.MiterLimit = 
					evstate.GetKeyValueAsNumber(Core.PdfNames.ML, state.MiterLimit);
				state.FillAlpha = 
					evstate.GetKeyValueAsNumber(Core.PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = 
					evstate.GetKeyValueAsNumber(Core.PdfNames.CA, state.StrokeAlpha);
				
				// An SMask dictionary builds a soft mask with activeSession; the name None clears
				// it; any other value leaves the current mask.
				Core.Cos.PdfCosDictionary smask =
					evstate[Core.PdfNames.SMask] as Core.Cos.PdfCosDictionary;
				if(smask != null)
				{
					(state as Rendering.PdfRenderingGraphicsState).IncreaseView = Rendering.Core.GraphicSoftMask.AddPackage(smask, activeSession);
				}
				else 
				{
					Core.Cos.PdfCosName name =
						evstate[Core.PdfNames.SMask] as Core.Cos.PdfCosName;
					if(name != null)
					{
						if(name.Value == "None")
						{
							(state as Rendering.PdfRenderingGraphicsState).IncreaseView = null;
						}
					}
				}
				// nodeHeader is called after line, alpha and mask settings are applied and before
				// the blend mode is read.
				nodeHeader(state as Rendering.PdfRenderingGraphicsState);

				// A BM value that Enum.Parse cannot map throws inside this try, and the empty
				// catch skips both the assignment and the categoryInstance call, leaving the
				// previous blend mode.
				try
				{
					string blendModeStr = evstate.GetKeyValueAsString(Core.PdfNames.BM, "Normal");
					
					if(blendModeStr == "Compatible") blendModeStr = "Normal";
					
					state.BlendMode = (Graphics.PdfBlendMode)Enum.Parse(typeof(Graphics.PdfBlendMode), blendModeStr.Substring(1), true);
					categoryInstance(state as Rendering.PdfRenderingGraphicsState);
				}
					
				catch{}
			}
		}
		
		/// <summary>
		/// Resolves the shading resource by name; an unknown name gives null, and the overload
		/// below then returns null.
		/// </summary>
		private Rendering.Core.GraphicShading GetShading(Graphics.PdfGraphicsState state, Core.Cos.PdfCosName shadingName)
		{
			Core.Cos.PdfCosDictionary shdnames = 
				(context as PdfContentStreamContainer).GetShadingResource(shadingName);
			
			return GetShading(state, shdnames);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary, detected by the presence of
		/// PatternType. For a pattern, its Matrix is kept and its Shading entry is used.
		/// </summary>
		private Rendering.Core.GraphicShading GetShading(Graphics.PdfGraphicsState state, Core.Cos.PdfCosDictionary shading)
		{
			Rendering.Core.GraphicShading shd = null;
			Graphics.PdfMatrix matrix = null;
			if(shading != null)
			{
				//Test for Pattern Dictionary
				if(shading[Core.PdfNames.PatternType] != null)
				{
					Core.Cos.PdfCosArray mat =
						shading[Core.PdfNames.Matrix] as Core.Cos.PdfCosArray;
					
					if(mat != null)
					{
						double[] f = StubEventArgs.RegisterTemplate(mat);
						// A Matrix entry with fewer than six numbers is ignored, and the CTM
						// branch below is used instead.
						if(f != null && f.Length >= 6)
						{
							matrix = new Graphics.PdfMatrix(f[0], f[1], f[2], f[3], f[4], f[5]);
						}
					}
					shading = shading[Core.PdfNames.Shading] as Core.Cos.PdfCosDictionary;
				}
				
				if(shading != null)
				{
					// Built with activeSession; the matrices below are set only when a shading was
					// produced.
					shd = Rendering.Core.GraphicShading.UnregisterMethod(shading, activeSession);
				}
			}
			if(shd != null)
			{
				// With a pattern matrix, Matrix and CTM are the same object. Otherwise Matrix is
				// the identity and CTM is a copy of the state's CTM, so later cm operators do not
				// move an already created shading.
				if(matrix != null)
				{
					shd.Matrix 	= matrix;
					shd.CTM 	= matrix;
				}
				else
				{
					shd.Matrix 	= new Graphics.PdfMatrix();
					shd.CTM 	= new Graphics.PdfMatrix(state.CTM);
				}
			}
			
			return shd;
		}
		#endregion

		#region Text

		/// <summary>
		/// Returns the font for a resource name, using the per-instance cache first, then the
		/// shared cache by object number, and otherwise building a font from the dictionary by
		/// Subtype. A missing resource is replaced by a built-in Type1 dictionary after the error
		/// is handled.
		/// </summary>
		private DeviceDesigner LoadFont(Graphics.PdfGraphicsState state, Core.Cos.PdfCosName fontName)
		{
			DeviceDesigner fnt = null;
			
			// The key uses only the resource name, so within one parser the same name always
			// returns the first font loaded for it.
			string functionKey = "##FUNC_" + fontName.Value;
			long objNum = 0;
			
			Core.Cos.PdfCosDictionary fontR = (context as PdfContentStreamContainer).GetFontResource(fontName);
			// ThrowExceptionForAnyErrors throws; the other modes record the error and continue
			// with the substitute font, except IgnoreAllErrors, which throws after recording.
			if(fontR == null)
			{
				string message = "Font with Name '" + fontName.Value + "' not found. Using default font instead.";
				
				switch (reasonCount)
				{
					case Rendering.PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new Core.Exceptions.PdfInvalidPageContentException(message);

					case Rendering.PdfRenderingErrorHandling.ThrowException:
					case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrors:
					case Rendering.PdfRenderingErrorHandling.IgnoreAllErrors:
					case Rendering.PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case Rendering.PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						Rendering.PdfRenderingError err = new Rendering.PdfRenderingError(uriInitialized, Rendering.PdfRenderingErrorType.MissingObject, message);
						childVersion.Add(err);
						if (reasonCount == Rendering.PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new Core.Exceptions.PdfInvalidPageContentException(message);
						}
						break;
				}
				fontR = new Core.Cos.PdfCosDictionaryContainer();
				fontR[Core.PdfNames.Type] = Core.PdfNames.Font;
				fontR[Core.PdfNames.Subtype] = Core.PdfNames.Type1;
				fontR[Core.PdfNames.Encoding] = Core.PdfNames.WinAnsiEncoding;
				fontR[Core.PdfNames.BaseFont] = new Core.Cos.PdfCosName(StubSettings.RegisterTemplate(3142));
			}
			else
			{
				// Only container dictionaries carry an object number; for others objNum stays 0
				// and the shared cache is never used.
				Core.Cos.PdfCosDictionaryContainer fcont = fontR as Core.Cos.PdfCosDictionaryContainer;
				if(fcont != null)
				{
					objNum = fcont.OriginalObjectNumber;
				}
			}
			
			// Set before any cache lookup, so the state reflects the current resource even on a
			// cache hit.
			state.FontDictionary = fontR;
			
			if(fontCache.ContainsKey(functionKey))
			{
				fnt = (DeviceDesigner)fontCache[functionKey];
			}
			else
			{
				if(objNum != 0)
				{
					// A shared hit returns without filling fontCache, so the next Tf with this
					// name checks the shared cache again.
					if(sharedFontCache.ContainsKey(objNum))
					{
						fnt = (DeviceDesigner)sharedFontCache[objNum];
						return fnt;
					}
				}
				
				Core.Cos.PdfCosName subtype = fontR[Core.PdfNames.Subtype] as Core.Cos.PdfCosName;
				Core.Cos.PdfCosObject children = fontR[Core.PdfNames.DescendantFonts];
				Core.Cos.PdfCosObject procs = fontR[Core.PdfNames.CharProcs];
				// By Subtype: Type1 goes to RegisterTemplate and Type0 to AddPackage; MMType1,
				// Type3, TrueType and any other value go to AllocatePlugin.
				if(subtype != null)
				{
					if(subtype.Value == "Type1")
					{
						fnt = LineResolver.RegisterTemplate(fontR, nameAvailable);
					}
					else if(subtype.Value == "MMType1") //acrobat: multiple master
					{
						fnt = LineResolver.AllocatePlugin(fontR, nameAvailable);
					}
					else if(subtype.Value == "Type3")
					{
						fnt = LineResolver.AllocatePlugin(fontR, nameAvailable);
					}
					else if(subtype.Value == "TrueType")
					{
						fnt = LineResolver.AllocatePlugin(fontR, nameAvailable);
					}
					else if(subtype.Value == "Type0")
					{
						fnt = LineResolver.AddPackage(fontR);
					}
					else
					{
						fnt = LineResolver.AllocatePlugin(fontR, nameAvailable);
					}
				}
				else
				{
					//Wrongly defined. Missing Type Key or Font Key does not have alphabetical order.
					if (procs != null)
					{
						fnt = LineResolver.AddPackage(fontR);
					}
					else if(children != null)
					{
						fnt = LineResolver.RegisterTemplate(fontR, nameAvailable);
					}
					else
					{
						fnt = LineResolver.AllocatePlugin(fontR, nameAvailable);
					}
				}
				
				// A null font is not cached, so every later Tf with this name attempts the load
				// again.
				if(fnt != null)
				{
					fontCache[functionKey] = fnt;
					if(objNum != 0)
					{
						sharedFontCache[objNum] = fnt;
					}
				}
			}
			
			return fnt;
		}

		/// <summary>
		/// Shows a Tj string or a TJ array with the top state. Without a font nothing happens;
		/// afterwards nextLock receives the state and UncheckPage is called on currentPath.
		/// </summary>
		private void ShowText(Core.Cos.PdfCosObject operand)
		{
			Rendering.PdfRenderingGraphicsState fg =
					graphicsState.Peek() as Rendering.PdfRenderingGraphicsState;
			if(fg.CloneStub == null)
			{
				return;
			}

			// A new list per show operator lets ShowGlyph detect its first glyph through Count ==
			// 0.
			fg.DisposeWindow = new List<Rendering.Core.Fonts.GlyphDisplayContext>();
			
			if(operand.Type == Core.Cos.PdfCosObjectType.Array)
			{
				Core.Cos.PdfCosArray arr =
						operand as Core.Cos.PdfCosArray;
				for(int i = 0; i < arr.Length;++i)
				{
					if(arr[i].Type == Core.Cos.PdfCosObjectType.String)
					{
						ShowString(fg, (Core.Cos.PdfCosString)arr[i]);
					}
					else if(arr[i].Type == Core.Cos.PdfCosObjectType.Number)
					{
						// TJ numbers are in thousandths of text space and move against the writing
						// direction. Example: 250 at font size 12 gives -3, which MoveTextPosition
						// scales by the horizontal scaling in horizontal mode.
						MoveTextPosition(fg, -((Core.Cos.PdfCosNumber)arr[i]).Value * fg.FontSize * 0.001);
					}
				}
			}
			else if(operand.Type == Core.Cos.PdfCosObjectType.String)
			{
				Core.Cos.PdfCosString str =
						operand as Core.Cos.PdfCosString;
				ShowString(fg, str);
			}
			nextLock(fg);
			currentPath.UncheckPage();
		}

		/// <summary>
		/// Walks the byte string code by code. JoinToolbar reads the code at position i and reports
		/// how many bytes it used in charCount; UnregisterTemplate maps the code to a glyph index,
		/// and a negative index is not drawn.
		/// </summary>
		private void ShowString(Rendering.PdfRenderingGraphicsState state, Core.Cos.PdfCosString text)
		{
			//Code-mapping:
			//convert a byte-string to a array of integer-codes
			byte[] colortext = text.BinaryValue;
			int i = 0;
			int count = 0;
			int charCount = 0;
			int glyphIndex = -1;
			while(i < colortext.Length)
			{
				count = state.CloneStub.UncheckClient.JoinToolbar(colortext, i, out charCount);
				glyphIndex = state.CloneStub.UncheckClient.UnregisterTemplate(count);

				if(glyphIndex >= 0)
				{
					ShowGlyph(state, glyphIndex);
				}

				// Word spacing applies only to the single-byte code 32, so a two-byte code 32 in a
				// multi-byte encoding gets none. It is added after the glyph's own advance.
				if(count == 32 && charCount == 1)
				{
					MoveTextPosition(state, state.WordSpacing);
				}
				// The loop advances by charCount, so each call must report at least one byte for
				// it to finish.
				i += charCount;
			}
		}

		/// <summary>
		/// With AllocateStream true, text runs horizontally and the offset is scaled by the
		/// horizontal scaling along x; otherwise it is applied unscaled along y.
		/// </summary>
		private void MoveTextPosition(Rendering.PdfRenderingGraphicsState state, double offset)
		{
			if(state.CloneStub.AllocateStream)
			{
				state.OrderReference.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.OrderReference.Translate(0, offset);
			}
		}

		/// <summary>
		/// Places one glyph. It combines the glyph scale with OrderReference, records the glyph
		/// index and device position in DisposeWindow, attaches a vector glyph when the condition
		/// below holds, and then advances OrderReference by the glyph width plus character spacing.
		/// </summary>
		private void ShowGlyph(Rendering.PdfRenderingGraphicsState state, int glyphCode)
		{
			// Example: font size 12, horizontal scaling 1.0 and rise 0 give the scale [12 0 0 12 0
			// 0]; a rise of 3 moves the glyph up 3 units.
			Graphics.PdfMatrix ts = new Graphics.PdfMatrix(
				state.FontSize * state.HorizontalScaling,
				0,0,
				state.FontSize, 0, state.TextRise);
			
			int glyphAt = state.CloneStub.PrintMenuItem(glyphCode);
			Graphics.PdfMatrix oldOrderReference = null;
			
			//if vertical writing keep the original box origin
			if(state.CloneStub.AllocateStream == false)
			{
				//keep the origin of the matrix, because we need it to calculate the
				//position of the next glyph
				oldOrderReference = 
					new Graphics.PdfMatrix(state.OrderReference);
				
				//take glyphs origin into account
				state.CloneStub.SortMethod(glyphCode, glyphMetrics);
				// The origin offsets in indices 3 and 4 are scaled to text space: 500 at size 12
				// gives 6.
				double m = glyphMetrics[3] * 0.001;
				double n = glyphMetrics[4] * 0.001;
				
				double x3 = m * state.FontSize;
				double y3 = n * state.FontSize;
				
				state.OrderReference.Translate(-x3, -y3);//deduct glyfs-origin
			}
			
			
			// OrderReference is copied before the multiply, so the scale is not folded into the
			// running position.
			Graphics.PdfMatrix s6 = new Graphics.PdfMatrix(state.OrderReference);
			s6.Multiply(ts);
			
			// The first glyph of a show operator sets BatchBuildProject to its matrix with
			// translation zeroed.
			if(state.DisposeWindow.Count == 0)
			{
				state.BatchBuildProject = new Graphics.PdfMatrix(s6);
				state.BatchBuildProject.TX = 0;
				state.BatchBuildProject.TY = 0;
			}
			
			//Draw char and add coordinate to matrix
			Rendering.Core.Fonts.GlyphDisplayContext p = 
				new Rendering.Core.Fonts.GlyphDisplayContext();
			p.GlyphIndex = glyphAt;
			p.X = s6.TX;
			p.Y = s6.TY;
			
			//add to batch-operation, when font is rendered:
			state.DisposeWindow.Add(p);

			// ToggleBuilder refills glyphMetrics, and index 2 is then used as the width handed to
			// RegisterPage.
			bool isnotdef = state.CloneStub.ToggleBuilder(glyphCode, glyphMetrics);
			
			double wx = glyphMetrics[2];
			
			// No vector glyph is built when the condition fails, or for a space code 32 that maps
			// to glyph 0 in a font whose encoding name is SymbolEncoding.
			if((state.CloneStub.IncreaseCommand.ClearView.BuildView != ConfigList.activeSession) &&
			   !(glyphCode == (int)' ' && glyphAt == 0 &&
			     state.CloneStub.UncheckClient.PublishPartition == "SymbolEncoding"))
			{
				// For a BaseFont exactly named Courier, the width handed to RegisterPage is 0; the
				// advance below still uses glyphMetrics[2].
				if(state.FontDictionary.GetKeyValueAsString(Core.PdfNames.BaseFont, "") == "Courier")
				{
					wx = 0;
				}
				
				currentPath.UncheckPage();
				Rendering.Core.Fonts.GlyphDefinition glyph = 
					state.CloneStub.IncreaseCommand.ClearView.RegisterPage(glyphAt, state.CloneStub, wx, this.currentPath);
				
				p.VectorGlyph = glyph;
			}
			
			if(state.CloneStub.AllocateStream)
			{
				// Horizontal advance: width 500 at size 12 with character spacing 0.5 and scaling
				// 1.0 gives (6 + 0.5) × 1.0 = 6.5.
				double q6 = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.OrderReference.Translate(q6, 0);
			}
			else
			{
				// Vertical advance: the metrics are read again, the saved matrix from before the
				// origin shift is restored, and the position moves along y by width × size × 0.001
				// plus character spacing.
				state.CloneStub.SortMethod(glyphCode, glyphMetrics);
				double tz = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				state.OrderReference = oldOrderReference;
				
				state.OrderReference.Translate(0, tz);
			}
		}

		
		#endregion
		
		#region Layer
		
		/// <summary>
		/// Check whether to render this or not, determined based on current rendering-target (Print, Export, Default).
		/// </summary>
		/// <param name="properties">The optional content group or membership dictionary.</param>
		/// <param name="target">The current rendering target.</param>
		/// <returns>Should this object be rendered in given <paramref name="target"/>.</returns>
		internal bool OrderRegistry(Core.Cos.PdfCosDictionary properties, Rendering.PdfLayerRenderTarget target)
		{
			bool b = true;
			
			// Without optional-content properties, and for dictionaries whose Type is neither OCG
			// nor OCMD, the result stays true.
			if(optionalContentProperties != null)
			{
				//Get the whether rendering should be affected by Optional content (based on context of view)
				string type = properties.GetKeyValueAsString(Core.PdfNames.Type, "");
				if(type == "OCG")
				{
					b = IsGroupVisible(properties, target);
				}
				else if(type == "OCMD")
				{
					// OCGs may be a single dictionary instead of an array; it is wrapped into a
					// one-element array so the loop handles both forms.
					Core.Cos.PdfCosArray oCGs = properties[Core.PdfNames.OCGs] as Core.Cos.PdfCosArray;
					if(oCGs == null)
					{
						Core.Cos.PdfCosDictionary cg = properties[Core.PdfNames.OCGs] as Core.Cos.PdfCosDictionary;
						if(cg != null)
						{
							oCGs = new Core.Cos.PdfCosArray();
							oCGs.Add(cg);
						}
					}
					if(oCGs != null)
					{
						bool[] test = new bool[oCGs.Length];
						for(int i=0; i < oCGs.Length; ++i)
						{
							test[i] = IsGroupVisible(oCGs[i] as Core.Cos.PdfCosDictionary, target);
						}
						// The policy defaults to AnyOn. AllOn needs every group visible and AnyOn
						// needs at least one. With zero groups, AllOn gives true and AnyOn gives
						// false; an unknown policy leaves b true.
						string policy = properties.GetKeyValueAsString(Core.PdfNames.P, "AnyOn");
						if(policy  == "AllOn")
						{
							b = true;
							for(int i=0; i < test.Length; ++i) {b = b && test[i];}
						}
						else if(policy == "AnyOn")
						{
							b = false;
							for(int i=0; i < test.Length; ++i) {b = b || test[i];}
						}
						else if(policy == "AnyOff")
						{
							b = false;
							for(int i=0; i < test.Length; ++i) {b = b || test[i];}
							b = !b;
						}
						else if(policy == "AllOff")
						{
							b = true;
							for(int i=0; i < test.Length; ++i) {b = b && test[i];}
							b = !b;
						}
					}
				}
			}
			
			return b;
		}
		
		/// <summary>
		/// Decides one group's visibility. The target None shows everything; otherwise the group's
		/// own ViewState is the default, Usage/View overrides it, and for Print or Export the
		/// matching Usage entry overrides again. Example: a group with ViewState OFF whose Usage
		/// Print state is ON is visible when printing but hidden on screen.
		/// </summary>
		private bool IsGroupVisible(Core.Cos.PdfCosDictionary group, Rendering.PdfLayerRenderTarget target)
		{
			//Ignore optional content
			if(target == Rendering.PdfLayerRenderTarget.None) {return true;}
			
			//Test whether ohbject must be displayed or not (via ocg-2)
			//Get Default State
			bool result = group.GetKeyValueAsString(Core.PdfCustomNames.ViewState, "") == "ON";
			
			//check Usage Dictionary (has priority over ocg-2)
			Core.Cos.PdfCosDictionary usage = group[Core.PdfNames.Usage] as Core.Cos.PdfCosDictionary;
			// Without a Usage dictionary, only the group's own ViewState decides the result.
			if(usage != null)
			{
				Core.Cos.PdfCosDictionary views = usage[Core.PdfNames.View] as Core.Cos.PdfCosDictionary;
				if(views != null)
				{
					// Only the exact values ON and OFF override; any other value leaves the
					// earlier result.
					string state = views.GetKeyValueAsString(Core.PdfNames.ViewState, "");
					if(state == "ON")
					{
						result = true;
					}
					else if(state == "OFF")
					{
						result = false;
					}
				}
				
				//check target
				switch(target)
				{
					// The Print entry is consulted only for the Print target, and the Export entry
					// only for Export; any other target keeps the View result.
					case Rendering.PdfLayerRenderTarget.Print:
						Core.Cos.PdfCosDictionary pint = usage[Core.PdfNames.Print] as Core.Cos.PdfCosDictionary;
						if(pint != null)
						{
							string state = pint.GetKeyValueAsString(Core.PdfNames.PrintState, "");
							if(state == "ON")
							{
								result = true;
							}
							else if(state == "OFF")
							{
								result = false;
							}
						}
						break;
						
					case Rendering.PdfLayerRenderTarget.Export:
						Core.Cos.PdfCosDictionary export = usage[Core.PdfNames.Export] as Core.Cos.PdfCosDictionary;
						if(export != null)
						{
							string state = export.GetKeyValueAsString(Core.PdfNames.ExportState, "");
							if(state == "ON")
							{
								result = true;
							}
							else if(state == "OFF")
							{
								result = false;
							}
						}
						break;
				}
			}
			
			return result;
		}
		
		#endregion
	}
}
