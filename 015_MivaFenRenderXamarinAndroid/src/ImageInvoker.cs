/*
 * Interprets a parsed PDF content stream one operator at a time. It keeps the current graphics
 * state on the base class's graphicsState stack, builds path geometry in clippingPathCache, and
 * passes finished paths, clips, images, shadings, patterns, forms and glyph runs to the Handle*
 * delegate fields, each with the top state. Marked-content operators keep a visibility stack
 * computed through ShowPath and VisibilityStateFor, and painting operators draw nothing while
 * content is hidden. Fonts are cached per instance by resource name and across instances by object
 * number. The Handle* fields are called without null checks, so they must be assigned before
 * parsing starts.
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
	/// <summary>
	/// Class that implements invoking of different PDF content instructions.
	/// </summary>
	internal partial class ImageInvoker : PdfContentParser
	{
		#region Fields
		/// <summary>
		/// Each instance gets its own GUID string; the second constructor assigns a fresh one
		/// again.
		/// </summary>
		string strId = System.Guid.NewGuid().ToString();
		/// <summary>
		/// Tag written into every PdfRenderingError this instance records, so the caller can tell
		/// which content the error came from.
		/// </summary>
		int marker;
		/// <summary>
		/// Pool of graphics states released by Q; CloneGraphicsState takes from it before
		/// allocating a new state.
		/// </summary>
		Stack<PdfRenderingGraphicsState> graphicStateStack;
		/// <summary>
		/// List owned by the caller; errors are appended to it and never removed.
		/// </summary>
		List<PdfRenderingError> errors;
		bool show;
		/// <summary>
		/// Passed on to GraphicSoftMask.UpdateMethod and GraphicShading.ReplaceTeltanex.
		/// </summary>
		int show2;
		/// <summary>
		/// When null, ShowPath treats every optional-content dictionary as visible.
		/// </summary>
		PdfCosDictionary resources;
		/// <summary>
		/// Selects which usage entry (view, print or export) decides layer visibility; Ignore turns
		/// off all BDC/BMC/EMC tracking.
		/// </summary>
		PdfLayerRenderTarget target;
		/// <summary>
		/// One entry per open BDC or BMC; the top entry is the visibility restored after the
		/// matching EMC.
		/// </summary>
		Stack<bool> optionalContentVisibilityState;
		/// <summary>
		/// When false, painting, shading, XObject, inline-image and text operators produce no
		/// output.
		/// </summary>
		bool contentVisibility;
		/// <summary>
		/// Scratch buffer of 64 doubles that EnableNode and SelectTextFile fill; only indices 2, 3
		/// and 4 are read, and each read must come before the next fill overwrites them.
		/// </summary>
		double[] matrixCache;
		/// <summary>
		/// Path under construction, shared by all path operators and by glyph outline building;
		/// painting operators and n reset it through ResetPath.
		/// </summary>
		ExtensibleGraphicPath clippingPathCache;
		/// <summary>
		/// Pending clip set by W or W*; it refers to the same object as clippingPathCache and is
		/// applied after the next painting operator or n, then cleared; Q also clears it.
		/// </summary>
		ExtensibleGraphicPath useTextClippingPath;
		/// <summary>
		/// Fill rule recorded by W (nonzero) or W* (even-odd) for the pending clip.
		/// </summary>
		PdfFillMode clippingFillMode;
		/// <summary>
		/// Zero for the first constructor; the second copies it from the incoming state's
		/// ClipDepth.
		/// </summary>
		int clipDepth;
		/// <summary>
		/// Count of BT operators; each BT increments it and stamps the new value into the state's
		/// OrderMemory.
		/// </summary>
		int objectNumber;
		/// <summary>
		/// Handed to PdfImageDecoder.Decode and HandleInlineImage for XObject and inline images.
		/// </summary>
		protected PdfImageDecoderContext decoderContext;
		/// <summary>
		/// Read at the moment each error occurs; the constructors set it to
		/// IgnorePageContentErrors.
		/// </summary>
		PdfRenderingErrorHandling errorHandling;

		/// <summary>
		/// Passed to NodeCollection when a font family is built in LoadFontFamily.
		/// </summary>
		internal PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Callback fields invoked from HandleOperator; every one receives the current top state
		/// cast to PdfRenderingGraphicsState.
		/// </summary>
		internal ContextManager HandleStrokePath;
		internal PathToken HandleFillPath;
		internal ConnectionContext HandleFillStrokePath;
		internal FileCollection HandleClippingPathElement;
		internal DeploymentCollection HandleSaveGraphicsState;
		internal PartitionDictionary HandleRestoreGraphicsState;
		internal ComponentOptions HandleShading;
		internal PaneConverter HandleSoftMask;
		internal PartitionDesigner HandleBlendMode;
		internal ConditionAttribute HandleImageElement;
		internal ConditionAttribute HandleImageMaskElement;
		internal ContextOptions HandleForm;
		internal OptionsConverter HandlePattern;
		internal MenuSettings HandleShowTextElement;

		Dictionary<string, PdfColorSpace> colorSpaces;
		/// <summary>
		/// Per-instance font cache keyed by "cachedFont" plus the font resource name.
		/// </summary>
		Dictionary<string, object> cachedFonts;
		/// <summary>
		/// Caller-supplied cache keyed by font object number, so other invokers sharing the same
		/// dictionary reuse families loaded here.
		/// </summary>
		Dictionary<long, object> cacheFonts;

		#endregion

		/// <summary>
		/// Builds an invoker that starts from a default state, with clip depth and text-object
		/// counter at zero.
		/// </summary>
		internal ImageInvoker(Dictionary<long, object> cache, int marker, List<PdfRenderingError> errors, byte[] instructions, ExtensibleGraphicPath clippingPath, PdfLayerRenderTarget target, PdfCosDictionary resources, bool show, int show2)
			: base((PdfContentStreamContainer)null, instructions)
		{
			// The state pushed by the base constructor is replaced with a
			// PdfRenderingGraphicsState, because every handler casts the top of graphicsState to
			// that type.
			var gs = this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState { });

			// A null path gives an empty new path. Otherwise the caller's path object itself is
			// kept, so later path operators change that same object.
			if (clippingPath == null)
			{
				this.clippingPathCache = new ExtensibleGraphicPath();
			}
			else
			{
				this.clippingPathCache = clippingPath;
				this.clippingPathCache.RemoveCommand();
			}

			this.colorSpaces = new Dictionary<string, PdfColorSpace>();
			this.cachedFonts = new Dictionary<string, object>();
			this.cacheFonts = cache;

			// Fixed scratch size; see the matrixCache field.
			this.matrixCache = new double[64];

			this.clipDepth = 0;
			this.objectNumber = 0;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.marker = marker;
			this.errors = errors;
			this.target = target;
			this.resources = resources;

			this.optionalContentVisibilityState = new Stack<bool>();
			// Content starts visible until a BDC marks it otherwise.
			this.contentVisibility = true;

			this.show = show;
			this.graphicStateStack = new Stack<PdfRenderingGraphicsState>();
			this.show2 = show2;
			
		}

		/// <summary>
		/// Builds an invoker that continues from a given rendering state: the top state becomes a
		/// copy of it, and the clip depth and BT counter carry on from its ClipDepth and
		/// OrderMemory.
		/// </summary>
		internal ImageInvoker(PdfRenderingGraphicsState renderingGraphicsState, Dictionary<long, object> cache, int marker, List<PdfRenderingError> errors, byte[] instructions, ExtensibleGraphicPath clippingPath, PdfLayerRenderTarget target, PdfCosDictionary resources, bool show, int show2)
			: base((PdfContentStreamContainer)null, renderingGraphicsState, instructions)
		{
			// Must be created before CloneGraphicsState runs below, because that method reads the
			// pool's Count.
			this.graphicStateStack = new Stack<PdfRenderingGraphicsState>();

			this.strId = System.Guid.NewGuid().ToString();

			// The base constructor's state is dropped so the stack holds only the copy pushed
			// next.
			this.graphicsState.Pop();

			//clone object
			this.graphicsState.Push(CloneGraphicsState(renderingGraphicsState));

			// Same path handling as the first constructor: the caller's path instance is reused
			// after RemoveCommand.
			if (clippingPath == null)
			{
				this.clippingPathCache = new ExtensibleGraphicPath();
			}
			else
			{
				this.clippingPathCache = clippingPath;
				this.clippingPathCache.RemoveCommand();
			}

			this.colorSpaces = new Dictionary<string, PdfColorSpace>();
			this.cachedFonts = new Dictionary<string, object>();
			this.cacheFonts = cache;

			this.matrixCache = new double[64];

			// Continuing from the incoming state keeps OrderMemory numbering increasing across
			// nested invokers that share that state.
			this.clipDepth = renderingGraphicsState.ClipDepth;
			this.objectNumber = renderingGraphicsState.OrderMemory;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.marker = marker;
			this.errors = errors;
			this.target = target;
			this.resources = resources;

			this.optionalContentVisibilityState = new Stack<bool>();
			this.contentVisibility = true;

			this.show = show;

			this.show2 = show2;
		}

		#region Properties

		internal int ClipDepth
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}

		internal int ObjectNumber
		{
			get { return this.objectNumber; }
			set { this.objectNumber = value; }
		}

		internal PdfImageDecoderContext DecoderContext
		{
			get { return this.decoderContext; }
			set { this.decoderContext = value; }
		}

		/// <summary>
		/// Can be changed after construction; every error branch reads the current value when the
		/// error occurs.
		/// </summary>
		internal PdfRenderingErrorHandling ErrorHandling
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}
		
		#endregion

		/// <summary>
		/// Returns a state filled from renderingGraphicsState. It reuses a state released by an
		/// earlier Q when the pool has one, so a run of q/Q pairs allocates only once.
		/// </summary>
		PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState renderingGraphicsState)
		{
			PdfRenderingGraphicsState rg;

			// An empty pool falls back to a new state.
			if (this.graphicStateStack.Count == 0)
			{
				rg = new PdfRenderingGraphicsState();
			}
			else
			{
				rg = this.graphicStateStack.Pop();
			}

			// Copies the source's values over whatever the reused state held before.
			rg.UpdateFromGraphicsState(renderingGraphicsState);
			return rg;
		}

		/// <summary>
		/// Called after every painting operator and after n, so each path starts empty and no
		/// pending clip carries over.
		/// </summary>
		private void ResetPath()
		{
			this.useTextClippingPath = null;
			// The pending clip reference is dropped first; clearing the shared path object after
			// that leaves no clip pointing at a reset path.
			this.clippingPathCache.BuildPlugin();
		}

		/// <summary>
		/// Called by the base parser once per operator. Numeric operands are read from index 1 of
		/// doubleOperands, and object operands from index 0 of objectOperands. Marked-content
		/// operators go through the switch, and everything else goes through the if-chain that
		/// follows.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operands that fail validation stop the operator; ThrowException and
			// ThrowExceptionForAnyErrors throw before anything is recorded.
			if (IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				// The message reads doubleOperands[0], so that array must have at least one entry
				// even here.
				var errorMessage = string.Format("Invalid content operator arguments: {0} {1} {2}", op, doubleOperands[0], objectOperands.Count);
				if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(errorMessage);
				}
				// The error is recorded in the shared list before any further throw.
				PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
				this.errors.Add(pe);
				if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(pe.Message);
				}
				// In the AndContinue modes the operator is skipped and parsing goes on.
				return;
			}
			// BDC, BMC and EMC also pass through the if-chain below; being defined enum values,
			// they match no branch there.
			switch (op)
			{
				case PdfContentStreamOperatorType.BDC:
					if (this.target != PdfLayerRenderTarget.Ignore)
					{
						// Visibility defaults to true. It is computed only when the tag is /OC,
						// the second operand is a name, and the property resource resolves to a
						// dictionary.
						bool visibilityState = true;

						// At least two operands are needed: the tag and the property name.
						if (objectOperands.Count > 1)
						{
							PdfCosName tag = objectOperands[0] as PdfCosName;

							if (tag != null)
							{
								if (tag.Value == PdfNames.OC)
								{
									PdfCosName name = objectOperands[1] as PdfCosName;

									if (name != null)
									{
										PdfCosDictionary cosDictionary = (this.context as PdfContentStreamContainer).GetPropertyResource(name);
										if (cosDictionary != null)
										{
											//process OCG or OCMD							
											visibilityState = ShowPath(cosDictionary, this.target);
										}
									}
								}
							}
						}

						// ANDing with the current value makes nested content hidden whenever any
						// enclosing layer is hidden; for example, an outer false with an inner
						// true stays false.
						this.contentVisibility = visibilityState && this.contentVisibility;
						this.optionalContentVisibilityState.Push(this.contentVisibility);
					}
					break;
				// BMC carries no layer information but still pushes an entry, so its EMC pops the
				// right one; contentVisibility is left unchanged.
				case PdfContentStreamOperatorType.BMC:
					if (this.target != PdfLayerRenderTarget.Ignore)
					{
						// With nothing open, the pushed value is true.
						bool visibilityState = this.optionalContentVisibilityState.Count > 0 ? this.optionalContentVisibilityState.Peek() : true;
						this.optionalContentVisibilityState.Push(visibilityState);
					}
					break;
				// An EMC with nothing open is ignored. Otherwise visibility returns to the
				// enclosing entry, or to true at top level.
				case PdfContentStreamOperatorType.EMC:
					if (this.target != PdfLayerRenderTarget.Ignore)
					{
						if (this.optionalContentVisibilityState.Count > 0) this.optionalContentVisibilityState.Pop();
						this.contentVisibility = this.optionalContentVisibilityState.Count > 0 ? this.optionalContentVisibilityState.Peek() : true;
					}
					break;
			}


			// The saved state is a clone pushed on top, so later changes affect only the clone
			// until Q discards it.
			if (op == PdfContentStreamOperatorType.q ||
				op == PdfContentStreamOperatorType.gsave)
			{
				//save graphics state
				PdfGraphicsState gs = this.graphicsState.Peek();
				// The cloned state may be a pooled object from an earlier Q.
				this.graphicsState.Push(CloneGraphicsState(gs as PdfRenderingGraphicsState));

				// The handler sees the new top, which for now equals the saved state.
				this.HandleSaveGraphicsState(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				this.useTextClippingPath = null;
				// The bottom state is never popped, so the stack always keeps at least one state.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState gs = this.graphicsState.Peek();
					PdfGraphicsState g = this.graphicsState.Pop();
					// gs and g are the same object; it goes back to the pool for reuse by the next
					// q.
					this.graphicStateStack.Push(gs as PdfRenderingGraphicsState);

					gs = this.graphicsState.Peek();
					// The handler receives the restored state now on top.
					this.HandleRestoreGraphicsState(gs as PdfRenderingGraphicsState);
				}
				else
				{
					// A Q with only the base state left is reported as
					// TooManyGraphicsStateRestores.
					if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException("Invalid content, too many gsave/grestore operators.");
					}
					PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid content, too many gsave/grestore operators.");
					this.errors.Add(pe);
					if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(pe.Message);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.gs)
			{
				// Applies the named ExtGState resource to the top state in place.
				PdfCosName name = objectOperands[0] as PdfCosName;
				SetGraphicsState(name, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.CS)
			{
				// Stroke color space selection goes through ReplaceServer and fill selection
				// through IncreaseMemory, the same pairing RG/rg, K/k and G/g use before they read
				// StrokeColorSpace or FillColorSpace.
				PdfCosName name = objectOperands[0] as PdfCosName;
				ReplaceServer(name);
			}
			else if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				IncreaseMemory(name);
			}
			else if (op == PdfContentStreamOperatorType.SC)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				// The component count comes from the current stroke space; for a three-component
				// space, operands 1 to 3 become the color.
				double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

				gs.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SCN)//SCN color and pattern
			{
				PdfGraphicsState gs = this.graphicsState.Peek();

				// With no stroke color space set, SCN changes nothing.
				if (gs.StrokeColorSpace != null)
				{
					if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// In a Pattern space, the pattern name operand is kept as the color space
						// ID.
						gs.StrokeColorSpaceID = objectOperands[0].ToString();

						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

						if (pattern != null)
						{
							// A missing PatternType reads as 0, which matches neither branch, so
							// only the ID is recorded. In PDF, type 1 is a tiling pattern and type
							// 2 a shading pattern.
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								// PaintType defaults to 1; value 2 is an uncolored tiling pattern
								// whose color comes from the operands.
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

								if (paintType == 2)
								{
									// Exactly four components are copied whatever the underlying
									// space, so doubleOperands must hold at least five entries or
									// Array.Copy throws.
									double[] colorComponents = new double[4];
									Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
									gs.StrokeColor = colorComponents;
								}

								// The final argument is true for the stroke side here and false in
								// the scn branch.
								HandlePattern(pattern, gs as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(gs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(gs as PdfRenderingGraphicsState).StrokePattern.Shading = OpenShading(gs, pattern);
							}
						}
					}
					else
					{
						// Ordinary color spaces take as many operands as the space has components.
						double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];

						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						gs.StrokeColor = colorComponents;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.sc)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				// Same as SC, but for the fill color space and fill color.
				double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

				gs.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.scn)//scn color and pattern
			{
				// Mirrors SCN for fill: pattern name, tiling or shading pattern, or plain
				// components.
				PdfGraphicsState gs = this.graphicsState.Peek();

				if (gs.FillColorSpace != null)
				{
					if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						gs.FillColorSpaceID = objectOperands[0].ToString();

						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);

								if (paintType == 2)
								{
									double[] colorComponents = new double[4];
									Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
									gs.FillColor = colorComponents;
								}

								HandlePattern(pattern, gs as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(gs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(gs as PdfRenderingGraphicsState).FillPattern.Shading = OpenShading(gs, pattern);
							}
						}
					}
					else
					{
						double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];

						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						gs.FillColor = colorComponents;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.RG)
			{
				// After DeviceRGB is selected, the component count is three, so operands 1 to 3
				// are copied.
				this.ReplaceServer(PdfNames.DeviceRGB);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.rg)
			{
				// Fill counterpart of RG, with three components.
				this.IncreaseMemory(PdfNames.DeviceRGB);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				// DeviceCMYK gives four components, read from operands 1 to 4.
				this.ReplaceServer(PdfNames.DeviceCMYK);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				this.IncreaseMemory(PdfNames.DeviceCMYK);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				// DeviceGray gives one component, read from operand 1.
				this.ReplaceServer(PdfNames.DeviceGray);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				this.IncreaseMemory(PdfNames.DeviceGray);
				PdfGraphicsState gs = this.graphicsState.Peek();
				double[] colorComponents = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				gs.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.cm)
			{
				// Operands 1 to 6 form the matrix in a b c d e f order.
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfGraphicsState gs = this.graphicsState.Peek();
				// The CTM is changed in place on the top state, so Q undoes it by discarding that
				// state.
				gs.CTM.Multiply(m, false);
			}
			else if (op == PdfContentStreamOperatorType.m)
			{
				// m passes its point to QuoteMemory and l to SaveTextFile; both add to the shared
				// path.
				this.clippingPathCache.QuoteMemory(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				this.clippingPathCache.SaveTextFile(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.re)
			{
				// The rectangle is added as four corners. For x=10, y=20, w=30, h=40 the corners
				// are (10,20), (40,20), (40,60) and (10,60).
				var x = doubleOperands[1];
				var y = doubleOperands[2];

				var w = doubleOperands[3];
				var h = doubleOperands[4];

				this.clippingPathCache.QuoteMemory(x, y);
                this.clippingPathCache.SaveTextFile(x + w, y);
                this.clippingPathCache.SaveTextFile(x + w, y + h);
                this.clippingPathCache.SaveTextFile(x, y + h);
				// The same call h makes, followed by EnableBuilder at the starting corner.
				this.clippingPathCache.DisableBitmap();
				this.clippingPathCache.EnableBuilder(x, y);
			
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				// c takes six coordinates, while v and y each take four.
				this.clippingPathCache.ViewAction(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				this.clippingPathCache.UnregisterDockingPane(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				this.clippingPathCache.BatchBuildGroup(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				//close clipping path
				this.clippingPathCache.DisableBitmap();
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// n paints nothing; it only applies a pending W/W* clip, then clears the path.
				if (this.useTextClippingPath != null)
				{
					this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
					this.useTextClippingPath = null;
				}
				// Reset happens whether or not a clip was pending.
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				gs.LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.j)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				// Numeric operands are cast straight to the enum values.
				gs.LineJoin = (PdfLineJoin)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				gs.LineCap = (PdfLineCap)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState gs = this.graphicsState.Peek();
				gs.DashPhase = doubleOperands[1];
				// The dash array comes from the array operand; the phase comes from the numeric
				// operand.
				gs.DashPattern = SymbolStack.ListDevice(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				if (this.contentVisibility == true)
				{
					// The pending clip is applied after painting, so this path is painted with the
					// clip that was active before it.
					HandleStrokePath(this.clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				// The path is reset even when hidden, so hidden geometry does not leak into the
				// next path.
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				if (this.contentVisibility == true)
				{
					// s makes the same DisableBitmap call as h before stroking.
					clippingPathCache.DisableBitmap();	
					HandleStrokePath(this.clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				if (this.contentVisibility == true)
				{
					// f and F both fill with the nonzero winding rule; f8 below uses even-odd.
					this.HandleFillPath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZeroWindingNumberRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f8)
			{
				if (this.contentVisibility == true)
				{
					// Even-odd fill; otherwise the same as f, including the clip and reset order.
					this.HandleFillPath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				if (this.contentVisibility == true)
				{
					// B fills and strokes with the nonzero rule without the closing call; B8 is
					// its even-odd form.
					this.HandleFillStrokePath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZeroWindingNumberRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				if (this.contentVisibility == true)
				{
					// b first makes the closing call, then fills and strokes with the nonzero
					// rule; b8 below does the same with even-odd.
					clippingPathCache.DisableBitmap();
					this.HandleFillStrokePath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.NonZeroWindingNumberRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b8)
			{
				if (this.contentVisibility == true)
				{
					clippingPathCache.DisableBitmap();
					// Closing call plus even-odd fill and stroke.
					this.HandleFillStrokePath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B8)
			{
				if (this.contentVisibility == true)
				{
					// Even-odd fill and stroke without the closing call.
					this.HandleFillStrokePath(clippingPathCache, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOddRule, false);
					if (this.useTextClippingPath != null)
					{
						this.HandleClippingPathElement(this.useTextClippingPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), this.clippingFillMode, false);
						this.useTextClippingPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// A path holding exactly two points whose first recorded operator is 0 does not
				// become a clip, and the W is ignored.
				if (this.clippingPathCache.PointsCount == 2 && this.clippingPathCache.Operators[this.clippingPathCache.OperatorsStart] == 0)
				{
					return;
				}
				// Only a reference is stored. The painting operator or n that follows must pass it
				// to HandleClippingPathElement before ResetPath clears the shared path.
				this.useTextClippingPath = this.clippingPathCache;
				this.clippingFillMode = PdfFillMode.NonZeroWindingNumberRule;
			}
			else if (op == PdfContentStreamOperatorType.W8)
			{
				if (this.clippingPathCache.PointsCount == 2 && this.clippingPathCache.Operators[this.clippingPathCache.OperatorsStart] == 0)
				{
					return;
				}
				// Same as W, but the clip uses the even-odd rule.
				this.useTextClippingPath = this.clippingPathCache;
				this.clippingFillMode = PdfFillMode.EvenOddRule;
			}
			else if (op == PdfContentStreamOperatorType.sh)
			{
				if (this.contentVisibility == true)
				{
					// The shading is resolved by resource name. When nothing is found, OpenShading
					// returns null and the handler receives null.
					PdfCosName name = objectOperands[0] as PdfCosName;
					GraphicShading shading = OpenShading(graphicsState.Peek(), name);

					// The handler gets the state as it is, with no path or clip set up here.
					HandleShading(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
				}
			}
			else if (op == PdfContentStreamOperatorType.Do)
			{
				// A hidden Do returns before the resource lookup, so missing resources are not
				// reported for hidden content.
				if (this.contentVisibility == false) return;
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;
				PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(xObjectName);

				if (xObject != null)
				{
					PdfCosStream stream = xObject as PdfCosStream;
					// A resource that is not a stream is reported as InvalidObjectType and
					// skipped.
					if (stream == null)
					{
						switch (this.errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Invalid object type found in resources. Object with name " + xObjectName.Value + " must be PdfCosStream");

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.InvalidObjectType, "Invalid object type found in resources. Object with name " + xObjectName.Value + " must be PdfCosStream");
								this.errors.Add(pe);
								if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(pe.Message);
								}
								break;
						}
						// Reached in every mode that does not throw, so nothing is drawn for a
						// non-stream resource.
						return;
					}

					// An empty or absent stream body is recorded as MissingImageData, but
					// processing continues to the Subtype check below.
					if (stream.InternalStream == null || stream.InternalStream.Length == 0)
					{
						switch (this.errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException("Invalid data found in stream with name " + xObjectName.Value);

							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.MissingImageData, "Invalid data found in stream with name " + xObjectName.Value);
								this.errors.Add(pe);
								if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(pe.Message);
								}
								break;
						}
					}


					// An XObject without a Subtype name is skipped with no error recorded.
					PdfCosName xObjectType = stream[PdfNames.Subtype] as PdfCosName;
					if (xObjectType == null)
					{
						return;
					}

					if (xObjectType.Value == PdfNames.Image)
					{
						// A result without an ImageStream counts as a decode failure, the same as
						// null.
						PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, decoderContext);
						if (image != null && image.ImageStream != null)
						{
							// Mask images get a surface built with true and go to
							// HandleImageMaskElement; other images use false and
							// HandleImageElement.
							if (image.IsImageMask)
							{
								HandleImageMaskElement(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
							else
							{
								HandleImageElement(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
						}
						else
						{
							switch (this.errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException("Image data has been decoded. " + xObjectName.Value + " might contain unsupported Filter or it might be empty.");

								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.MissingImageData, "Image data has been decoded. " + xObjectName.Value + " might contain unsupported Filter or it might be empty.");
									this.errors.Add(pe);
									if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(pe.Message);
									}
									break;
							}
						}
					}
					else if (xObjectType.Value == PdfNames.Form)
					{
						// The Parent entry links the form stream to the current container only
						// while HandleForm runs, and is cleared again afterward.
						stream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
						HandleForm(stream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						// Setting Parent to null after the call leaves the form stream as it was
						// before this Do.
						stream[PdfNames.Parent] = null;
					}

				}
				else
				{
					// The name did not resolve to any resource, so MissingObject is reported.
					switch (this.errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException("Missing object found in resources. Object with name " + xObjectName.Value + " could not be found");

						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.MissingObject, "Missing object found in resources. Object with name " + xObjectName.Value + " could not be found");
							this.errors.Add(pe);
							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(pe.Message);
							}
							break;
					}
				}

			}
			else if (op == PdfContentStreamOperatorType.BI)
			{
				// The inline image is read before the visibility check, so it is decoded even when
				// hidden.
				PdfVisualImage image = HandleInlineImage(this.context as PdfContentStreamContainer, null, true, decoderContext);
				// A hidden inline image returns silently, with no error recorded.
				if (this.contentVisibility == false) return;

				if (image != null)
				{
					if (image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							HandleImageMaskElement(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
						else
						{
							HandleImageElement(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}

						return;
					}
				}

				// Reached only when decoding gave no image or no image stream.
				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("Image data has been decoded.");

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError peError = new PdfRenderingError(this.marker, PdfRenderingErrorType.MissingImageData, "Image data has been decoded.");
						this.errors.Add(peError);
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(peError.Message);
						}
						break;
				}
			}
			else if (op == PdfContentStreamOperatorType.BT)
			{
				// BT starts a text object: it gives it the next order number and resets the text
				// matrices to identity.
				PdfRenderingGraphicsState g = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Numbering continues across BT operators in this invoker; the second constructor
				// starts it from OrderMemory.
				objectNumber++;
				g.OrderMemory = objectNumber;
				g.Tm = new PdfMatrix();
				// Tlm and Tm are the same instance here until Td, TD, T*, Tm or a quote operator
				// replaces Tm.
				g.Tlm = g.Tm;
				// RebuildGroup is the per-glyph position that ShowText advances; it is kept
				// separate so Tlm stays at the start of the line.
				g.RebuildGroup = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.ET)
			{
				PdfRenderingGraphicsState g = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// Glyph clip geometry collected during the text object is applied once at ET, with
				// the last flag set to true, then cleared.
				if (g.CleanProcess != null)
				{
					this.HandleClippingPathElement(g.CleanProcess, g, PdfFillMode.NonZeroWindingNumberRule, true);
					g.CleanProcess = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfRenderingGraphicsState g = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Tm and Tlm share one matrix; RebuildGroup gets a copy, so glyph advances do not
				// move the line matrix.
				g.Tm = m;
				g.Tlm = m;
				// Copying here is what lets Td later translate Tlm from the start of the line.
				g.RebuildGroup = new PdfMatrix(m);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				var gs = this.graphicsState.Peek();
				gs.TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				var gs = this.graphicsState.Peek();
				// Tz gives a percentage: 100 becomes 1.0 and 50 becomes 0.5.
				gs.HorizontalScaling = doubleOperands[1] / 100.0;
			}
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				var gs = this.graphicsState.Peek();
				gs.TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				var gs = this.graphicsState.Peek();
				gs.CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				var gs = this.graphicsState.Peek();
				gs.WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TL)
			{
				var gs = this.graphicsState.Peek();
				gs.TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Td)
			{
				PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// Tlm is translated in place; Tm and RebuildGroup become fresh copies of the moved
				// line matrix.
				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.RebuildGroup = new PdfMatrix(gs.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// TD also sets the leading to minus ty; TD 0 -14 gives a leading of 14.
				gs.TextLeading = -doubleOperands[2];
				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.RebuildGroup = new PdfMatrix(gs.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.T8)
			{
				PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// T* moves down by the current leading, the same as Td 0 -TL.
				gs.Tlm.Translate(0, -gs.TextLeading);
				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.RebuildGroup = new PdfMatrix(gs.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];

				PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;


				// The family may be null; ShowText then does nothing for this font.
				gs.EnableLine = LoadFontFamily(gs, name);
				gs.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				if (this.contentVisibility == true)
				{
					// Tj passes a string and TJ passes an array; ShowText handles both.
					ShowText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.SingleQuote)
			{
				if (this.contentVisibility == true)
				{
					PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					gs.Tlm.Translate(0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.RebuildGroup = new PdfMatrix(gs.Tlm);
					ShowText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.DoubleQuote)
			{
				if (this.contentVisibility == true)
				{
					PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// The " operator sets word and character spacing before moving to the next
					// line and showing the string.
					gs.WordSpacing = doubleOperands[1];
					gs.CharacterSpacing = doubleOperands[2];
					gs.Tlm.Translate(0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.RebuildGroup = new PdfMatrix(gs.Tlm);

					ShowText(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				string errorMessage = "Unknown content operator";
				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException(errorMessage);

					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

						PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
						this.errors.Add(pe);
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						break;
				}
			}

		}

		/// <summary>
		/// Nothing to finish when parsing ends.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies an ExtGState resource to gs. Each value read falls back to the state's current
		/// value, so absent keys leave it unchanged. A name that does not resolve changes nothing.
		/// </summary>
		void SetGraphicsState(PdfCosName gsName, PdfGraphicsState gs)
		{
			PdfCosDictionary gsDict = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(gsName);
			if (gsDict != null)
			{
				gs.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
				gs.LineCap = (PdfLineCap)gsDict.GetKeyValueAsNumber(PdfNames.LC, (double)gs.LineCap);
				gs.LineJoin = (PdfLineJoin)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (double)gs.LineJoin);
				gs.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);

				gs.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
				gs.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);

				//update soft mask
				PdfCosDictionary softMaskDict = gsDict[PdfNames.SMask] as PdfCosDictionary;

				// A soft-mask dictionary builds a new ClearClient; the name None clears it; any
				// other value leaves it as it was.
				if (softMaskDict != null)
				{
					(gs as PdfRenderingGraphicsState).ClearClient = GraphicSoftMask.UpdateMethod(softMaskDict, show2);
				}
				else
				{
					{
						PdfCosName softMaska = gsDict[PdfNames.SMask] as PdfCosName;
						if (softMaska != null)
						{
							if (softMaska.Value == PdfCustomNames.None)
							{
								(gs as PdfRenderingGraphicsState).ClearClient = null;
							}
						}
					}
				}

				// The handler runs on every gs, whether or not the soft mask changed.
				HandleSoftMask(gs as PdfRenderingGraphicsState);

				try
				{
					// Compatible is treated as Normal before parsing.
					string blendMode = gsDict.GetKeyValueAsString(PdfNames.BM, PdfNames.Normal);
					if (blendMode == PdfNames.Compatible)
					{
						blendMode = PdfNames.Normal;
					}
					// The first character of the name is dropped, then it is parsed
					// case-insensitively into PdfBlendMode. If parsing fails, the catch leaves
					// BlendMode unchanged and HandleBlendMode is not called.
					gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					HandleBlendMode(gs as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Resolves the shading resource by name and delegates; a missing resource yields null.
		/// </summary>
		GraphicShading OpenShading(PdfGraphicsState gs, PdfCosName name)
		{
			PdfCosDictionary shadingDict = (this.context as PdfContentStreamContainer).GetShadingResource(name);
			return OpenShading(gs, shadingDict);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a shading pattern dictionary. A dictionary with
		/// PatternType is unwrapped to its Shading entry, and its Matrix is kept. Returns null when
		/// there is no dictionary, the pattern has no Shading dictionary, or ReplaceTeltanex
		/// returns null.
		/// </summary>
		GraphicShading OpenShading(PdfGraphicsState gs, PdfCosDictionary shadingDict)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = null;

			if (shadingDict != null)
			{
				// PatternType only marks the pattern wrapper; its value is not checked here.
				if (shadingDict[PdfNames.PatternType] != null)
				{
					PdfCosArray m = shadingDict[PdfNames.Matrix] as PdfCosArray;
					if (m != null)
					{
						double[] mv = SymbolStack.ListDevice(m);
						matrix = new PdfMatrix(mv[0], mv[1], mv[2], mv[3], mv[4], mv[5]);
					}
					// The Shading entry replaces the pattern dictionary, so the code below works
					// on the shading itself.
					shadingDict = shadingDict[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDict != null)
				{
					shading = GraphicShading.ReplaceTeltanex(shadingDict, show2);
				}
			}

			if (shading != null)
			{
				// With a pattern matrix, Matrix and CTM get the same instance, and the current CTM
				// is not used.
				if (matrix != null)
				{
					shading.Matrix = matrix;
					shading.CTM = matrix;
				}
				else
				{
					// Without one, Matrix is identity and CTM is a copy of the state's CTM, so
					// later cm operators do not change the shading.
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(gs.CTM);
				}
			}

			return shading;
		}

		/// <summary>
		/// Resolves the font resource name to a family in three steps: the per-instance name cache,
		/// then the shared object-number cache, then a family built by subtype. A missing font is
		/// reported and replaced by a Times-Roman Type1 dictionary.
		/// </summary>
		private TemplateList LoadFontFamily(PdfGraphicsState gs, PdfCosName name)
		{
			TemplateList family = null;

			// Because the key uses only the resource name, a name resolves to the first family
			// loaded for it in this invoker.
			string key = "cachedFont" + name.Value;
			long cosObjectNumber = 0;

			PdfCosDictionary font = (this.context as PdfContentStreamContainer).GetFontResource(name);
			// A missing font records MissingObject and continues with the substitute dictionary
			// unless the mode throws.
			if (font == null)
			{
				string errorMessage = "Missing font found in resources. Font with name " + name.Value + " could not be found";

				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMessage);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError pe = new PdfRenderingError(this.marker, PdfRenderingErrorType.MissingObject, errorMessage);
						this.errors.Add(pe);
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						break;
				}

				//missing font create default font

				font = new PdfCosDictionaryContainer();
				// The substitute is not a loaded object, so cosObjectNumber stays 0 and it is
				// cached only by name.
				font[PdfNames.Type] = PdfNames.Font;
				font[PdfNames.Subtype] = PdfNames.Type1;
				font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				font[PdfNames.BaseFont] = new PdfCosName("Times-Roman");
			}
			else
			{
				// Only dictionaries of type PdfCosDictionaryContainer give an object number for
				// the shared cache.
				PdfCosDictionaryContainer fontContainer = font as PdfCosDictionaryContainer;
				if (fontContainer != null)
				{
					cosObjectNumber = fontContainer.OriginalObjectNumber;
				}
			}


			// Set before any cache check, so the state always refers to the current dictionary,
			// even on a cache hit.
			gs.FontDictionary = font;

			// A per-instance hit skips every lookup below.
			if (cachedFonts.ContainsKey(key))
			{
				family = cachedFonts[key] as TemplateList;
			}
			else
			{

				// Object number 0 means no shared caching.
				if (cosObjectNumber != 0)
				{
					if (cacheFonts.ContainsKey(cosObjectNumber))
					{
						family = cacheFonts[cosObjectNumber] as TemplateList;
						// A shared-cache hit returns at once without adding the family to the
						// per-instance name cache.
						return family;
					}
				}

				PdfCosName subType = font[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = font[PdfNames.DescendantFonts];
				PdfCosObject charProcs = font[PdfNames.CharProcs];

				// A Subtype name decides the builder: Type0 uses ListDevice, Type3 uses
				// UpdateMethod, and every other subtype uses AllocateProcess.
				if (subType != null)
				{
					if (subType.Value == PdfNames.Type0)
					{
						//composite font
						family = NodeCollection.ListDevice(font, this.fontSubstitution);
					}
					else if (subType.Value == PdfNames.Type1)
					{
						family = NodeCollection.AllocateProcess(font, this.fontSubstitution);
					}
					else if (subType.Value == PdfNames.TrueType)
					{
						family = NodeCollection.AllocateProcess(font, this.fontSubstitution);
					}
					else if (subType.Value == PdfNames.MMType1)
					{
						family = NodeCollection.AllocateProcess(font, this.fontSubstitution);
					}
					else if (subType.Value == PdfNames.Type3)
					{
						// type 3 font
						family = NodeCollection.UpdateMethod(font);
					}
					else
					{
						// Unrecognized subtypes still get a family from AllocateProcess.
						family = NodeCollection.AllocateProcess(font, this.fontSubstitution);
					}
				}
				else if (charProcs != null)
				{
					// type 3 font
					family = NodeCollection.UpdateMethod(font);
				}
				else if (descendantFonts != null)
				{
					//composite font
					family = NodeCollection.ListDevice(font, this.fontSubstitution);
				}
				else
				{
					// With no Subtype, CharProcs or DescendantFonts, AllocateProcess is used.
					family = NodeCollection.AllocateProcess(font, this.fontSubstitution);
				}

				// A null family is not cached, so the next Tf with the same name tries again.
				if (family != null)
				{
					cachedFonts[key] = family;
					if (cosObjectNumber != 0)
					{
						cacheFonts[cosObjectNumber] = family;
					}
				}
			}
			return family;
		}

		/// <summary>
		/// Lays out one Tj, TJ, ' or " operand into a new glyph list on the state, then passes the
		/// whole run to HandleShowTextElement.
		/// </summary>
		void ShowText(PdfCosObject showTextObjects)
		{
            var g = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			// Without a font family nothing is shown, and the handler is not called.
			if (g.EnableLine == null) return;
			// Each show operator starts a new list; HandleCharacter uses an empty list to detect
			// the run's first glyph.
			g.DetachLine = new List<GlyphDisplayContext>();

			// Strings in the array are shown, and numbers adjust the position. A number of 250 at
			// font size 12 moves by -3 units, scaled again by HorizontalScaling when horizontal.
			if (showTextObjects.Type == PdfCosObjectType.Array)
			{
				PdfCosArray showTextArray = showTextObjects as PdfCosArray;
				for (int j = 0; j < showTextArray.Length; j++)
				{
					if (showTextArray[j].Type == PdfCosObjectType.String)
					{
						HandleText(g, (PdfCosString)showTextArray[j]);
					}
					else if (showTextArray[j].Type == PdfCosObjectType.Number)
					{
						//decrease the spacing
						Translate(g, -((PdfCosNumber)showTextArray[j]).Value * g.FontSize * 0.001);
					}
				}
			}
			else if (showTextObjects.Type == PdfCosObjectType.String)
			{
				PdfCosString showTextString = showTextObjects as PdfCosString;
				HandleText(g, showTextString);
			}

			// Called even when the operand held no glyphs.
			HandleShowTextElement(g);

			// Clears geometry that glyph outline building left in the shared path.
			this.clippingPathCache.RemoveCommand();
		}

		/// <summary>
		/// Walks the string's bytes code by code. ClearSelection reads one code starting at br and
		/// reports its byte length, and RebuildActivator maps the code to a character. A negative
		/// result is skipped.
		/// </summary>
		void HandleText(PdfRenderingGraphicsState gs, PdfCosString str)
		{
			var bytes = str.BinaryValue;
			var br = 0;
			var bl = 0;
			var gl = 0;
			var ss = -1;
			// The loop advances by bl, so ClearSelection must report at least one byte for each
			// code.
			while (br < bytes.Length)
			{
				// Multi-byte encodings give bl greater than 1 here.
				gl = gs.EnableLine.CopyToolbox.ClearSelection(bytes, br, out bl);
				ss = gs.EnableLine.CopyToolbox.RebuildActivator(gl);
				if (ss >= 0)
				{
					HandleCharacter(gs, ss);
				}

				// Word spacing applies only to a one-byte code 32, so the two-byte code 32 of a
				// composite font gets none.
				if (gl == 32 && bl == 1)
				{
					Translate(gs, gs.WordSpacing);
				}

				// The advance happens after the character's own width is applied in
				// HandleCharacter.
				br += bl;
			}
		}

		/// <summary>
		/// Moves the glyph position by value in text space.
		/// </summary>
		void Translate(PdfRenderingGraphicsState gs, double value)
		{
			// When DisableXmlFile is true the move is horizontal and scaled, so 3 at 50% scaling
			// moves 1.5. Otherwise the value is applied along y, unscaled.
			if (gs.EnableLine.DisableXmlFile == true)
			{
				gs.RebuildGroup.Translate(value * gs.HorizontalScaling, 0);
			}
			else
			{
				gs.RebuildGroup.Translate(0, value);
			}
		}

		/// <summary>
		/// Places one character. Its device position is RebuildGroup times the font matrix; a glyph
		/// record and, when allowed, a vector outline are added; then RebuildGroup advances by the
		/// glyph width plus character spacing.
		/// </summary>
		void HandleCharacter(PdfRenderingGraphicsState gs, int character)
		{
			// Font matrix [size*Th, 0, 0, size, 0, rise]; size 12, scaling 1 and rise 2 give [12,
			// 0, 0, 12, 0, 2].
			PdfMatrix Tfm = new PdfMatrix(gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise);
            int glyphIndex = gs.EnableLine.LoadActivity(character);
			PdfMatrix posiblyCharacterMovementOld = null;

			// For the non-horizontal case, the position is saved, shifted by the metrics in
			// matrixCache[3] and [4] (in thousandths of the font size) to place the glyph, and
			// restored afterward.
			if (gs.EnableLine.DisableXmlFile == false)
			{
				posiblyCharacterMovementOld = new PdfMatrix(gs.RebuildGroup);
				gs.EnableLine.EnableNode(character, this.matrixCache);
				double xmlWidth = this.matrixCache[2] * 0.001;

				// matrixCache[3] and [4] are read right after EnableNode fills them, before
				// SelectTextFile below overwrites the buffer.
				double yMovementCorrection = this.matrixCache[3] * 0.001;
				double xMovementCorrection = this.matrixCache[4] * 0.001;

				double yMovementCorrection2 = yMovementCorrection * gs.FontSize;
				double xMovementCorrection2 = xMovementCorrection * gs.FontSize;


				// The two corrections are applied as (-y, -x), in that order.
				gs.RebuildGroup.Translate(-yMovementCorrection2, -xMovementCorrection2);
			}

			// A copy, so multiplying by the font matrix does not change RebuildGroup.
			PdfMatrix trstCharacterPointDestination = new PdfMatrix(gs.RebuildGroup);
			trstCharacterPointDestination.Multiply(Tfm);
			// The run's first glyph sets CloneMenu to its full matrix with the translation
			// cleared, so only scale, rotation and skew remain.
			if (gs.DetachLine.Count == 0)
			{
				gs.CloneMenu = new PdfMatrix(trstCharacterPointDestination);
				gs.CloneMenu.TX = 0;
				gs.CloneMenu.TY = 0;
			}

			// X and Y are the translation part of the glyph's text-to-page matrix.
			var gcharacter = new GlyphDisplayContext();
			gcharacter.GlyphIndex = glyphIndex;
			gcharacter.X = trstCharacterPointDestination.TX;
			gcharacter.Y = trstCharacterPointDestination.TY;
			gs.DetachLine.Add(gcharacter);

			// SelectTextFile refills matrixCache; index 2 is then the width used for the outline
			// and the horizontal advance.
			var ssmidth = gs.EnableLine.SelectTextFile(character, this.matrixCache);

			double sw = this.matrixCache[2];

			// A vector outline is built unless PublishBitmap equals namesPosition.
			if (gs.EnableLine.SaveResource.RemoveAssistant.PublishBitmap != PackageStack.namesPosition)
			{
				var ddd = character == 32 && glyphIndex == 0 && gs.EnableLine.CopyToolbox.DisableBitmap == PaneStream.ListDevice(3482); // we move it allready in the handle text method - we move too much

				if (!ddd)
				{
					// For a BaseFont equal to Tms_r, the width passed to ReduceDrive is 0.
					string fontbs = gs.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					if (fontbs == PdfCustomNames.Tms_r)
					{
						sw = 0;
					}

					// The shared path is cleared before ReduceDrive, which receives it and builds
					// the glyph outline in it.
					this.clippingPathCache.RemoveCommand();

					// The outline is attached to the glyph record already in DetachLine.
					GlyphDefinition gd = gs.EnableLine.SaveResource.RemoveAssistant.ReduceDrive(glyphIndex, gs.EnableLine, sw, this.clippingPathCache);

					gcharacter.VectorGlyph = gd;
				}
			}

			// Horizontal advance is (w * 0.001 * size + Tc) * Th; w=500, size 12, Tc 0 and Th 1
			// advance 6 units.
			if (gs.EnableLine.DisableXmlFile == true)
			{
				double MovementCorrection = (this.matrixCache[2] * 0.001 * gs.FontSize + gs.CharacterSpacing) * gs.HorizontalScaling;
				gs.RebuildGroup.Translate(MovementCorrection, 0);
			}
			else
			{
				// EnableNode runs again, because SelectTextFile overwrote matrixCache since the
				// first call.
				gs.EnableLine.EnableNode(character, this.matrixCache);
				double width1 = this.matrixCache[2] * 0.001;
				double MovementCorrection = width1 * gs.FontSize + gs.CharacterSpacing;

				// Restoring the saved matrix undoes the placement shift; the advance then moves
				// along y by width * size + Tc.
				gs.RebuildGroup = posiblyCharacterMovementOld;
				gs.RebuildGroup.Translate(0, MovementCorrection);
			}

		}

		/// <summary>
		/// Decides whether an OCG or OCMD dictionary is visible for the target. The result is true
		/// when resources is null or the Type is neither OCG nor OCMD.
		/// </summary>
		internal bool ShowPath(PdfCosDictionary ocDict, PdfLayerRenderTarget target)
		{
			bool show = true;
			// A null resources field leaves every optional-content dictionary visible.
			if (this.resources != null)
			{
				string type = ocDict.GetKeyValueAsString(PdfNames.Type, "");

				// A single group is decided by its own state.
				if (type == PdfNames.OCG)
				{
					show = VisibilityStateFor(ocDict, target);
				}

				if (type == PdfNames.OCMD)
				{
					// OCGs may be an array or a single dictionary; a single dictionary is wrapped
					// in a one-element array so both cases share the loop.
					PdfCosArray OCGS = ocDict[PdfNames.OCGs] as PdfCosArray;
					if (OCGS == null)
					{
						PdfCosDictionary dict = ocDict[PdfNames.OCGs] as PdfCosDictionary;
						if (dict != null)
						{
							OCGS = new PdfCosArray();
							OCGS.Add(dict);
						}
					}

					if (OCGS != null)
					{
						bool[] subShow = new bool[OCGS.Length];
						for (int i = 0; i < OCGS.Length; i++)
						{
							subShow[i] = VisibilityStateFor(OCGS[i] as PdfCosDictionary, target);
						}

						// The policy defaults to AnyOn; an unknown policy leaves show at true.
						string policyType = ocDict.GetKeyValueAsString(PdfNames.P, PdfNames.AnyOn);
						// For members [true, false], the results are: AllOn false, AnyOn true,
						// AnyOff true, AllOff false.
						if (policyType == PdfNames.AllOn)
						{
							show = true;
							for (int i = 0; i < subShow.Length; i++)
							{
								show &= subShow[i];
							}
						}
						else if (policyType == PdfNames.AnyOn)
						{
							show = false;
							for (int i = 0; i < subShow.Length; i++)
							{
								show |= subShow[i];
							}
						}
						else if (policyType == PdfNames.AnyOff)
						{
							// AnyOff is the negation of "all on", so one hidden member makes the
							// content visible.
							show = true;
							for (int i = 0; i < subShow.Length; i++)
							{
								show &= subShow[i];
							}
							show = !show;
						}
						else if (policyType == PdfNames.AllOff)
						{
							// AllOff is the negation of "any on"; an empty member list gives true
							// here but false for AnyOn.
							show = false;
							for (int i = 0; i < subShow.Length; i++)
							{
								show |= subShow[i];
							}
							show = !show;
						}
					}
				}
			}

			return show;
		}

		/// <summary>
		/// Computes one group's visibility. It starts from ViewState, lets Usage/View override it,
		/// then lets the Print or Export usage override that for the matching target.
		/// </summary>
		bool VisibilityStateFor(PdfCosDictionary ocg, PdfLayerRenderTarget target)
		{
			// Ignore makes every group visible without reading the dictionary.
			if (target == PdfLayerRenderTarget.Ignore)
			{
				return true;
			}

			// Only the value ON makes the group start as visible; a missing or other value starts
			// it hidden.
			string state = ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			bool show = state == PdfNames.ON;
			PdfCosDictionary usage = ocg[PdfNames.Usage] as PdfCosDictionary;
			// Without a Usage dictionary, the ViewState result stands.
			if (usage != null)
			{
				PdfCosDictionary viewDict = usage[PdfNames.View] as PdfCosDictionary;
				if (viewDict != null)
				{
					string viewState = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == PdfNames.ON)
					{
						show = true;
					}
					else if (viewState == PdfNames.OFF)
					{
						show = false;
					}
				}

				// View usage applies to every target; Print and Export usage then apply only to
				// their own targets, and any other target adds nothing more.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary printDict = usage[PdfNames.Print] as PdfCosDictionary;
						if (printDict != null)
						{
							string printState = printDict.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == PdfNames.ON)
							{
								show = true;
							}
							else if (printState == PdfNames.OFF)
							{
								show = false;
							}
						}

						break;
					// For example, View OFF followed by Export ON gives true when the target is
					// Export.
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary exportDict = usage[PdfNames.Export] as PdfCosDictionary;
						if (exportDict != null)
						{
							string exportState = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == PdfNames.ON)
							{
								show = true;
							}
							else if (exportState == PdfNames.OFF)
							{
								show = false;
							}
						}

						break;

				}

			}

			return show;
		}

	}
}
