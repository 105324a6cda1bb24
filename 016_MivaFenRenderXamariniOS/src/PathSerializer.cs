/*
 * Walks a PDF content stream operator by operator, keeping a stack of rendering graphics states
 * and one reusable path object, and passes each painted path, clip, image, shading, pattern and
 * glyph run to objects held in the internal fields through their Invoke methods. HandleOperator is
 * the entry point the base parser calls: it validates operands, updates optional-content
 * visibility, then applies the operator to the top graphics state or to the path. Path operators
 * only build geometry; a painting or EndPath operator emits the path, applies any clip recorded by
 * an earlier clip operator and resets the path. Text operators move the text matrices, LoadFont
 * resolves and caches fonts, and ShowString and ShowGlyph place glyphs one at a time.
 * ToggleNetwork and IsGroupVisible decide layer visibility from optional content dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using System.Collections;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Imaging;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PathSerializer : PdfContentParser
	{
		#region Private Variables
		/// <summary>
		/// A new GUID string per instance, created in both constructors.
		/// </summary>
		string instanceId;
		Dictionary<string, PdfColorSpace> colorsCache;
		/// <summary>
		/// Per-instance font cache keyed by a fixed prefix plus the font resource name; LoadFont
		/// checks it before the shared objectsCache.
		/// </summary>
		Dictionary<string, object> dictionary;
		int pageNumber;
		/// <summary>
		/// Supplied by the caller and held by reference, so fonts stored here are visible to
		/// whoever else holds the same dictionary; LoadFont keys entries by the font dictionary's
		/// original object number and uses it only when that number is nonzero.
		/// </summary>
		Dictionary<long, object> objectsCache;
		/// <summary>
		/// States popped by a restore are pushed here and taken back by CopyGraphicsState, so
		/// repeated save/restore pairs reuse objects instead of allocating new ones.
		/// </summary>
		Stack<PdfRenderingGraphicsState> statesPool;
		/// <summary>
		/// When this is None, every optional content operator is skipped, the stack below stays
		/// empty and contentVisible stays true.
		/// </summary>
		PdfLayerRenderTarget layerRenderTarget;
		List<PdfRenderingError> renderingErrors;
		/// <summary>
		/// One entry per open marked-content level while a layer target is set; the top holds the
		/// visibility that applies inside that level.
		/// </summary>
		Stack<bool> optionalContentStack;
		/// <summary>
		/// When null, ToggleNetwork reports every optional content dictionary as visible.
		/// </summary>
		PdfCosDictionary ocProperties;
		/// <summary>
		/// Passed through to soft mask and shading construction.
		/// </summary>
		int renderingDepth;
		/// <summary>
		/// Gates the painting operators: while false, paths are reset without drawing, and images,
		/// shadings and text are not drawn.
		/// </summary>
		bool contentVisible;
		bool visibilityFlag;
		/// <summary>
		/// Scratch array of 64 doubles reused by ShowGlyph for font metrics; indices 2, 3 and 4 are
		/// read after EditDevice or BatchBuildDeployment fill it.
		/// </summary>
		double[] doubleOprorandsArrayBuffered;
		/// <summary>
		/// The single path all path operators append to; FinishPath calls AddDatabase on it after
		/// each painting operator, and text display calls EditMethod on it.
		/// </summary>
		ExtensibleGraphicPath pathRenderingContextCurrentForm;
		/// <summary>
		/// Set by a clip operator to the same object as the current path, then applied and cleared
		/// by the next painting or EndPath operator; a restore and FinishPath also clear it.
		/// </summary>
		ExtensibleGraphicPath clipPath;
		/// <summary>
		/// Fill rule stored together with clipPath: Winding for the nonzero clip operator,
		/// Alternate for the even-odd one.
		/// </summary>
		PdfFillMode pathFillMode;
		int clipDepth;
		/// <summary>
		/// Text object counter, incremented at each BeginText and copied into the state's
		/// DisableDomain; the second constructor resumes it from the passed state.
		/// </summary>
		int textObjectIndex;
		/// <summary>
		/// Passed to image decoding for both XObject images and inline images.
		/// </summary>
		protected PdfImageDecoderContext imageDecoderContext;
		/// <summary>
		/// Starts as IgnorePageContentErrors in both constructors and can be changed through
		/// UpdateTreeNode; HandleOperator and LoadFont branch on it for every error they meet.
		/// </summary>
		PdfRenderingErrorHandling errorHandling;
		#endregion

		#region Internal Variables
		/// <summary>
		/// Passed to MenuItemSettings whenever a font is built from a font dictionary.
		/// </summary>
		internal PdfFontSubstitution parentWindow;
		/// <summary>
		/// Called with the current path and state by the two stroke operators.
		/// </summary>
		internal OptionsTable urlInitialized;
		/// <summary>
		/// Called by the two fill-only operators, with Winding or Alternate as the fill rule.
		/// </summary>
		internal ActivatorFactory keywordsHeader;
		/// <summary>
		/// Called by the four fill-and-stroke operators, with the fill rule matching the operator.
		/// </summary>
		internal TextFileResolver syncObjectID;
		/// <summary>
		/// Called with a pending clip path and its fill rule (last argument false), and at EndText
		/// with the state's SplitBookmark, Winding and true.
		/// </summary>
		internal ResourceDictionary childId;
		/// <summary>
		/// Called with the newly pushed state after every save operator.
		/// </summary>
		internal ImageSettings nameToken;
		/// <summary>
		/// Called with the state that becomes current after a successful restore.
		/// </summary>
		internal ConditionManager parentPropStore;
		/// <summary>
		/// Receives shadings painted by the ShadingModel operator.
		/// </summary>
		internal CommandEventArgs currentTimer;
		/// <summary>
		/// Called after a graphics state parameter dictionary has been applied, before its blend
		/// mode is parsed.
		/// </summary>
		internal MemorySerializer currentQuery;
		/// <summary>
		/// Called only when the blend mode name parses to a PdfBlendMode value.
		/// </summary>
		internal ToolboxProvider uriDisposed;
		/// <summary>
		/// Receives decoded images that are not image masks, from XObjects and inline images.
		/// </summary>
		internal StoreConverter uriHeader;
		/// <summary>
		/// Receives decoded images flagged as image masks.
		/// </summary>
		internal StoreConverter containerEnabled;
		/// <summary>
		/// Called for XObjects whose subtype matches the second subtype string checked in
		/// HandleOperator.
		/// </summary>
		internal AssemblyResolver versionHandle;
		/// <summary>
		/// Called for tiling patterns, with true from the stroke color operator and false from the
		/// fill color operator.
		/// </summary>
		internal TreeNodeTable rootManager;
		/// <summary>
		/// Called once at the end of every text-showing operator with the current state.
		/// </summary>
		internal ConnectionScope childCaption;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds an interpreter over raw content bytes with no parser context, starting from a
		/// default graphics state; clip depth and the text object counter start at zero.
		/// </summary>
		internal PathSerializer(Dictionary<long, object> objectsCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath pathRenderingContext, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool visibilityFlag, int renderingDepth)
			: base(null, content)
		{
			this.instanceId = Guid.NewGuid().ToString();
			// The base parser's initial state is replaced so the stack bottom is a
			// PdfRenderingGraphicsState; the casts throughout HandleOperator depend on every
			// stacked state being of that type.
			PdfGraphicsState tempState = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			if (pathRenderingContext == null)
				this.pathRenderingContextCurrentForm = new ExtensibleGraphicPath();
			else
			{
				// A supplied path is reused after EditMethod is called on it, so content parsed
				// here appends to the caller's path object.
				this.pathRenderingContextCurrentForm = pathRenderingContext;
				this.pathRenderingContextCurrentForm.EditMethod();
			}
			this.colorsCache = new Dictionary<string, PdfColorSpace>();
			this.dictionary = new Dictionary<string, object>();
			this.objectsCache = objectsCache;
			this.doubleOprorandsArrayBuffered = new double[64];
			this.clipDepth = 0;
			this.textObjectIndex = 0;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.ocProperties = ocProperties;
			this.optionalContentStack = new Stack<bool>();
			this.contentVisible = true;
			this.visibilityFlag = visibilityFlag;
			this.statesPool = new Stack<PdfRenderingGraphicsState>();
			this.renderingDepth = renderingDepth;
		}
		/// <summary>
		/// Same as the other constructor but starts from a state filled from gstate, so nested
		/// content inherits the caller's settings; clip depth and the text object counter continue
		/// from gstate.
		/// </summary>
		internal PathSerializer(PdfRenderingGraphicsState gstate, Dictionary<long, object> objectsCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath pathRenderingContext, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocProperties, bool visibilityFlag, int renderingDepth)
			: base(null, gstate, content)
		{
			// The pool must exist before CopyGraphicsState is called below, because that method
			// reads its Count.
			this.statesPool = new Stack<PdfRenderingGraphicsState>();
			this.instanceId = Guid.NewGuid().ToString();
			PdfGraphicsState tempState = this.graphicsState.Pop();
			// A separate state object filled from gstate is pushed, so the stack never holds
			// gstate itself.
			this.graphicsState.Push(CopyGraphicsState(gstate));
			if (pathRenderingContext == null)
				this.pathRenderingContextCurrentForm = new ExtensibleGraphicPath();
			else
			{
				this.pathRenderingContextCurrentForm = pathRenderingContext;
				this.pathRenderingContextCurrentForm.EditMethod();
			}
			this.colorsCache = new Dictionary<string, PdfColorSpace>();
			this.dictionary = new Dictionary<string, object>();
			this.objectsCache = objectsCache;
			this.doubleOprorandsArrayBuffered = new double[64];
			this.clipDepth = gstate.ClipDepth;
			this.textObjectIndex = gstate.DisableDomain;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.ocProperties = ocProperties;
			this.optionalContentStack = new Stack<bool>();
			this.contentVisible = true;
			this.visibilityFlag = visibilityFlag;
			this.renderingDepth = renderingDepth;
		}
		#endregion

		#region Internal Properties
		/// <summary>
		/// The four properties give the caller read and write access to clip depth, the text object
		/// counter, the image decoder context and the error handling mode.
		/// </summary>
		internal int TestFunction
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}
		internal int PublishSelection
		{
			get { return this.textObjectIndex; }
			set { this.textObjectIndex = value; }
		}
		internal PdfImageDecoderContext AddResource
		{
			get { return this.imageDecoderContext; }
			set { this.imageDecoderContext = value; }
		}
		internal PdfRenderingErrorHandling UpdateTreeNode
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}
		#endregion

		/// <summary>
		/// Takes a state from statesPool when one is available and allocates only when the pool is
		/// empty; since a pooled object may carry values from earlier use, everything it holds must
		/// be set by UpdateFromGraphicsState.
		/// </summary>
		private PdfRenderingGraphicsState CopyGraphicsState(PdfRenderingGraphicsState gstate)
		{
			PdfRenderingGraphicsState copy;
			if (this.statesPool.Count == 0)
				copy = new PdfRenderingGraphicsState();
			else
				copy = this.statesPool.Pop();
			copy.UpdateFromGraphicsState(gstate);
			return copy;
		}
		/// <summary>
		/// Runs after every painting operator and EndPath; clipPath refers to the same object as
		/// the current path, so it is dropped before AddDatabase is called on that path.
		/// </summary>
		void FinishPath()
		{
			this.clipPath = null;
			this.pathRenderingContextCurrentForm.AddDatabase();
		}
		/// <summary>
		/// Operand values are read from doubleOperands starting at index 1, while names, arrays and
		/// strings come from objectOperands. Two separate if chains run: the first adjusts
		/// optional-content visibility, the second performs the operator, so optional-content
		/// operators also reach the second chain's final branch, where as defined enum values they
		/// do nothing.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				// With ThrowException or ThrowExceptionForAnyErrors the exception is thrown
				// without recording; otherwise the error is recorded first, then thrown for
				// IgnorePageContentErrors and IgnoreAllErrors, and for any other mode the operator
				// is dropped by returning.
				string message = string.Format(CommandResolver.ShowVector(2199), op, doubleOperands[0], objectOperands.Count);
				if ((this.errorHandling == PdfRenderingErrorHandling.ThrowException) || (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
					throw new PdfInvalidPageContentException(message);
				else
				{
					PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
					this.renderingErrors.Add(error);
					if ((this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) || (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
						throw new PdfInvalidPageContentException(error.Message);
					else
						return;
				}
			}
			if (op == PdfContentStreamOperatorType.BeginOptionalContent)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// Stays visible when there are fewer than two operands, the tag does not
					// match, the second operand is not a name, or no property resource is found.
					bool beginOC = true;
					if (objectOperands.Count > 1)
					{
						PdfCosName tag = objectOperands[0] as PdfCosName;
						if (tag != null)
						{
							// The first operand is compared to a fixed name before the second is
							// looked up as a property resource.
							if (tag.Value == CommandResolver.ShowVector(2409))
							{
								PdfCosName propName = objectOperands[1] as PdfCosName;
								if (propName != null)
								{
									PdfCosDictionary propDict = (this.context as PdfContentStreamContainer).GetPropertyResource(propName);
									if (propDict != null)
										beginOC = this.ToggleNetwork(propDict, this.layerRenderTarget);
								}
							}
						}
					}
					// Visibility is ANDed with the enclosing level, so content in a visible group
					// inside a hidden one stays hidden. Example: a hidden outer group pushes
					// false; an inner visible group gives true && false = false and pushes false.
					this.contentVisible = beginOC && this.contentVisible;
					this.optionalContentStack.Push(this.contentVisible);
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentSequence)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// A plain marked-content sequence pushes its parent's value, so each end
					// operator pops exactly one entry whether it closes a group or a plain
					// sequence.
					bool beginOC = this.optionalContentStack.Count > 0 ? this.optionalContentStack.Peek() : true;
					this.optionalContentStack.Push(beginOC);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndOptionalContent)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// The pop is guarded so an unmatched end operator leaves an empty stack
					// instead of failing. Visibility then falls back to the new top, or to true
					// when the stack is empty: in the example above, after the inner end the top
					// is false, and after the outer end content is visible again.
					if (this.optionalContentStack.Count > 0)
					{
						bool endOC = this.optionalContentStack.Pop();
					}
					this.contentVisible = this.optionalContentStack.Count > 0 ? this.optionalContentStack.Peek() : true;
				}
			}
			if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.SaveGraphicsStateForms)
			{
				// The pushed state is a copy of the previous top, so changes made until the
				// matching restore can be discarded by popping it.
				PdfGraphicsState prevState = this.graphicsState.Peek();
				this.graphicsState.Push(this.CopyGraphicsState(prevState as PdfRenderingGraphicsState));
				this.nameToken.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// A clip recorded but not yet applied is discarded by a restore.
				this.clipPath = null;
				// The bottom state is never popped, which keeps every later Peek valid; a surplus
				// restore is reported instead, following the same error modes as operand
				// validation.
				if (this.graphicsState.Count > 1)
				{
					// Peek and Pop return the same object here; it goes back to statesPool for the
					// next save.
					PdfGraphicsState gstate = this.graphicsState.Peek();
					PdfGraphicsState OldState = this.graphicsState.Pop();
					this.statesPool.Push(gstate as PdfRenderingGraphicsState);
					gstate = this.graphicsState.Peek();
					this.parentPropStore.Invoke(gstate as PdfRenderingGraphicsState);
				}
				else
				{
					if ((this.errorHandling == PdfRenderingErrorHandling.ThrowException) || (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
						throw new PdfInvalidPageContentException(CommandResolver.ShowVector(2416));
					else
					{
						PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, CommandResolver.ShowVector(2416));
						this.renderingErrors.Add(error);
						if ((this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) || (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
							throw new PdfInvalidPageContentException(error.Message);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsStateParameters)
			{
				PdfCosName gsName = objectOperands[0] as PdfCosName;
				this.HandleGraphicsStateParameters(gsName, this.graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.SetColorSpace)
			{
				PdfCosName pName = objectOperands[0] as PdfCosName;
				this.GeneratePane(pName);
			}
			else if (op == PdfContentStreamOperatorType.SetColorSpaceNonStroking)
			{
				PdfCosName pName = objectOperands[0] as PdfCosName;
				this.LoadPackage(pName);
			}
			else if (op == PdfContentStreamOperatorType.SetColor)
			{
				var gstate = this.graphicsState.Peek();
				// The number of values copied comes from the current stroke color space, starting
				// at operand index 1; for a three-component space operands 1 to 3 become the
				// color.
				double[] color = new double[gstate.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorN)
			{
				PdfGraphicsState gstate = this.graphicsState.Peek();
				// When no stroke color space has been set the operator is ignored.
				if (gstate.StrokeColorSpace != null)
				{
					if (gstate.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pattern name is stored before the lookup, so it is kept even when
						// the pattern resource is missing.
						gstate.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							// A missing PatternType reads as 0 and matches neither branch; a
							// missing PaintType reads as 1. In PDF, pattern type 1 is tiling and
							// type 2 is shading, and paint type 2 marks an uncolored tiling
							// pattern whose color comes from the operands.
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									// Exactly four operand values are copied, whatever the color
									// space.
									double[] strokeColor = new double[4];
									Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
									gstate.StrokeColor = strokeColor;
								}
								this.rootManager.Invoke(pattern, gstate as PdfRenderingGraphicsState, true, ancestors);
							}
							else if (patternType == 2)
							{
								(gstate as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(gstate as PdfRenderingGraphicsState).StrokePattern.Shading = this.CreateShading(gstate, pattern);
							}
						}
					}
					else
					{
						// Any non-pattern space copies as many operands as the space has
						// components, as in the plain SetColor branch.
						double[] strokeColor = new double[gstate.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
						gstate.StrokeColor = strokeColor;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetColorNonStroking)
			{
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorNNonStroking)
			{
				PdfGraphicsState gstate = this.graphicsState.Peek();
				// Fill counterpart of the stroke branch above: a null fill color space ignores the
				// operator, and the tiling pattern handler gets false as its stroke flag.
				if (gstate.FillColorSpace != null)
				{
					if (gstate.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						gstate.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									double[] fillColor = new double[4];
									Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
									gstate.FillColor = fillColor;
								}
								this.rootManager.Invoke(pattern, gstate as PdfRenderingGraphicsState, false, ancestors);
							}
							else if (patternType == 2)
							{
								(gstate as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(gstate as PdfRenderingGraphicsState).FillPattern.Shading = this.CreateShading(gstate, pattern);
							}
						}
					}
					else
					{
						double[] fillColor = new double[gstate.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
						gstate.FillColor = fillColor;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetColorRgb)
			{
				// The device name is passed to GeneratePane before the component count is read
				// from StrokeColorSpace; the five device color operators below follow the same
				// order, with LoadPackage for the fill side.
				this.GeneratePane(PdfNames.DeviceRGB);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorRgbNonStroking)
			{
				this.LoadPackage(PdfNames.DeviceRGB);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorCmyk)
			{
				this.GeneratePane(PdfNames.DeviceCMYK);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorCmykNonStroking)
			{
				this.LoadPackage(PdfNames.DeviceCMYK);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorG)
			{
				this.GeneratePane(PdfNames.DeviceGray);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.StrokeColor = color;
			}
			else if (op == PdfContentStreamOperatorType.SetColorGNonStroking)
			{
				this.LoadPackage(PdfNames.DeviceGray);
				var gstate = this.graphicsState.Peek();
				double[] color = new double[gstate.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, color, 0, color.Length);
				gstate.FillColor = color;
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// The six operands form a matrix that is multiplied into the top state's CTM in
				// place, so the change lasts until that state is restored.
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
								 doubleOperands[5], doubleOperands[6]);

				this.graphicsState.Peek().CTM.Multiply(m, false);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo)
			{
				// Path construction operators only forward their operands to the shared path;
				// nothing is drawn until a painting operator.
				this.pathRenderingContextCurrentForm.FindMenuItem(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.LineTo)
			{
				this.pathRenderingContextCurrentForm.RebuildContext(doubleOperands[1], doubleOperands[2]);

			}
			else if (op == PdfContentStreamOperatorType.Re)
			{
				// The rectangle is expanded into a closed path. Example: x=10, y=20, width=30,
				// height=40 gives corners (10,20), (40,20), (40,60), (10,60), closed with
				// SearchClient, followed by DisconnectDialog at (10,20).
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];

				this.pathRenderingContextCurrentForm.FindMenuItem(x, y);
				this.pathRenderingContextCurrentForm.RebuildContext(x + width, y);
				this.pathRenderingContextCurrentForm.RebuildContext(x + width, y + height);
				this.pathRenderingContextCurrentForm.RebuildContext(x, y + height);
				this.pathRenderingContextCurrentForm.SearchClient();

				this.pathRenderingContextCurrentForm.DisconnectDialog(x, y);
			}
			else if (op == PdfContentStreamOperatorType.CubicBezierCurveTo)
			{
				this.pathRenderingContextCurrentForm.TestIcon(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
									 doubleOperands[5], doubleOperands[6]);

			}
			else if (op == PdfContentStreamOperatorType.CubicBezierCurveWithFirstPointTo)
			{
				this.pathRenderingContextCurrentForm.DisposeTextFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.CubicBezierCurveWithLastPointTo)
			{
				this.pathRenderingContextCurrentForm.QuoteContext(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.ClosePath)
			{
				this.pathRenderingContextCurrentForm.SearchClient();
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// EndPath paints nothing but still applies a pending clip, so a clip operator
				// followed by EndPath sets only a clip.
				if (this.clipPath != null)
				{
					this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
					this.clipPath = null;
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				this.graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				this.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				this.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineDash)
			{
				PdfGraphicsState gstate = this.graphicsState.Peek();
				gstate.DashPhase = doubleOperands[1];
				gstate.DashPattern = ProcessDesigner.ShowVector(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.StrokePath)
			{
				// The path is painted before the clip it carries is applied, as a PDF clip
				// operator takes effect after the painting operator that follows it. When content
				// is hidden neither happens, but FinishPath still runs, so both the geometry and
				// the pending clip are discarded.
				if (this.contentVisible)
				{
					this.urlInitialized.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
			{
				if (this.contentVisible)
				{
					// The close variants call SearchClient on the path before painting it.
					this.pathRenderingContextCurrentForm.SearchClient();
					this.urlInitialized.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.FillPathWithNonZero || op == PdfContentStreamOperatorType.FillPathWithNonZeroDeprecated)
			{
				if (this.contentVisible)
				{
					// Fill operators pass the rule fixed by the operator itself; pathFillMode
					// belongs only to the pending clip.
					this.keywordsHeader.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.FillPathWithEvenOdd)
			{
				if (this.contentVisible)
				{
					this.keywordsHeader.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathWithNonZero)
			{
				if (this.contentVisible)
				{
					this.pathRenderingContextCurrentForm.SearchClient();
					// Fill-and-stroke operators go to one handler with the operator's fill rule;
					// the two closing variants close the path first.
					this.syncObjectID.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillAndStrokePathWithEvenOdd)
			{
				if (this.contentVisible)
				{
					this.pathRenderingContextCurrentForm.SearchClient();
					this.syncObjectID.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.FillAndStrokePathWithNonZero)
			{
				if (this.contentVisible)
				{
					this.syncObjectID.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.FillAndStrokePathWithEvenOdd)
			{
				if (this.contentVisible)
				{
					this.syncObjectID.Invoke(this.pathRenderingContextCurrentForm, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false);
					if (this.clipPath != null)
					{
						this.childId.Invoke(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.pathFillMode, false);
						this.clipPath = null;
					}
				}

				this.FinishPath();
			}
			else if (op == PdfContentStreamOperatorType.ClipPathWithNonZero)
			{
				// A path of exactly two points whose first operator code is 0 is not recorded as a
				// clip, and any earlier pending clip stays in place.
				if (this.pathRenderingContextCurrentForm.PointsCount == 2 && this.pathRenderingContextCurrentForm.Operators[this.pathRenderingContextCurrentForm.OperatorsStart] == 0)
					return;
				// Only a reference is kept; the clip is applied at the next painting or EndPath
				// operator, before FinishPath resets the shared path.
				this.clipPath = this.pathRenderingContextCurrentForm;
				this.pathFillMode = PdfFillMode.Winding;
			}
			else if (op == PdfContentStreamOperatorType.ClipPathWithEvenOdd)
			{
				if (this.pathRenderingContextCurrentForm.PointsCount == 2 && this.pathRenderingContextCurrentForm.Operators[this.pathRenderingContextCurrentForm.OperatorsStart] == 0)
					return;
				this.clipPath = this.pathRenderingContextCurrentForm;
				this.pathFillMode = PdfFillMode.Alternate;
			}
			else if (op == PdfContentStreamOperatorType.ShadingModel)
			{
				if (this.contentVisible)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					// The shading is resolved by resource name and uses the current CTM, as no
					// pattern matrix is involved here.
					GraphicShading shading = this.CreateShading(this.graphicsState.Peek(), shadingName);
					this.currentTimer.Invoke(shading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.XObject)
			{
				if (this.contentVisible)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					// XObject errors follow their own policy: ThrowExceptionForAnyErrors throws at
					// once, otherwise the error is recorded and thrown only for IgnoreAllErrors.
					PdfCosObject obj = (this.context as PdfContentStreamContainer).GetXObjectResource(name);
					if (obj != null)
					{
						PdfCosStream pdfStream = obj as PdfCosStream;
						// A resource that is not a stream is reported and skipped.
						if (pdfStream == null)
						{
							if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
								throw new PdfInvalidDataException(CommandResolver.ShowVector(2546) + name.Value + CommandResolver.ShowVector(2563));
							PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidObjectType, CommandResolver.ShowVector(2546) + name.Value + CommandResolver.ShowVector(2563));
							this.renderingErrors.Add(error);
							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								throw new PdfInvalidDataException(error.Message);
							return;
						}

						// Missing or empty stream data is reported, but processing still continues
						// to the subtype check.
						if (pdfStream.InternalStream == null || pdfStream.InternalStream.Length == 0)
						{
							if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
								throw new PdfInvalidDataException(CommandResolver.ShowVector(2610) + name.Value);
							else
							{
								PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData, CommandResolver.ShowVector(2610) + name.Value);
								this.renderingErrors.Add(error);
								if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);
							}
						}

						PdfCosName type = (pdfStream as PdfCosDictionary)[PdfNames.Subtype] as PdfCosName;
						// An XObject without a Subtype name is ignored without any error.
						if (type == null) return;

						// The first subtype string selects image decoding; a decoded image is sent
						// to one of two handlers depending on its mask flag.
						if (type.Value == CommandResolver.ShowVector(2661))
						{
							PdfVisualImage image = PdfImageDecoder.Decode(pdfStream, true, true, false, this.imageDecoderContext);

							if (image != null && image.ImageStream != null)
							{
								if (image.IsImageMask)
									this.containerEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
								else
									this.uriHeader.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
									throw new PdfInvalidDataException(CommandResolver.ShowVector(2674) + name.Value + CommandResolver.ShowVector(2709));
								PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData, CommandResolver.ShowVector(2674) + name.Value + CommandResolver.ShowVector(2709));
								this.renderingErrors.Add(error);
								if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									throw new PdfInvalidDataException(error.Message);
							}
						}
						else if (type.Value == CommandResolver.ShowVector(2752))
						{
							(pdfStream as PdfCosDictionary)[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
							// Parent is pointed at the current container only for the duration of
							// the call and set back to null afterwards.
							this.versionHandle.Invoke(pdfStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
							(pdfStream as PdfCosDictionary)[PdfNames.Parent] = null;
						}
					}
					else
					{
						if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw new PdfInvalidDataException(CommandResolver.ShowVector(2546) + name.Value + CommandResolver.ShowVector(2763));
						else
						{
							PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject, CommandResolver.ShowVector(2546) + name.Value + CommandResolver.ShowVector(2763));
							this.renderingErrors.Add(error);
							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								throw new PdfInvalidDataException(error.Message);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginInlineImageObject)
			{
				// The inline image is handled before the visibility check, so this call runs
				// whether or not content is visible; only drawing and error reporting depend on
				// visibility.
				PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.imageDecoderContext);
				if (this.contentVisible)
				{
					if (image != null && image.ImageStream != null)
					{
						if (image.IsImageMask)
							this.containerEnabled.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
						else
							this.uriHeader.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
							throw new PdfInvalidDataException(CommandResolver.ShowVector(2802));
						else
						{
							PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingImageData, CommandResolver.ShowVector(2802));
							this.renderingErrors.Add(error);
							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								throw new PdfInvalidDataException(error.Message);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Each text object gets the next counter value and fresh identity matrices; Tm and
				// Tlm start as the same object.
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				this.textObjectIndex += 1;
				state.DisableDomain = this.textObjectIndex;
				state.Tm = new PdfMatrix();
				state.Tlm = state.Tm;
				state.UpdateEditor = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// A SplitBookmark gathered in the state is handed to the clip handler once at the
				// end of the text object and then cleared.
				if (state.SplitBookmark != null)
				{
					this.childId.Invoke(state.SplitBookmark, state, PdfFillMode.Winding, true);
					state.SplitBookmark = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
											 doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Tm and Tlm share m, while UpdateEditor gets its own copy because glyph advances
				// translate only UpdateEditor, leaving the line start in Tlm untouched.
				state.Tm = m;
				state.Tlm = m;
				state.UpdateEditor = new PdfMatrix(m);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
			{
				this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetHorizontalTextScaling)
			{
				// The operand is a percentage: 80 becomes a factor of 0.8.
				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				this.graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				this.graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				this.graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition1)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// The line matrix is moved in place, then copied into Tm and UpdateEditor so both
				// restart at the new line start.
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = new PdfMatrix(state.Tlm);
				state.UpdateEditor = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition2)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Leading is set to the negated vertical offset: an operand pair 0, -14 sets
				// leading to 14, so a later next-line operator moves down by 14.
				state.TextLeading = -doubleOperands[2];
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = new PdfMatrix(state.Tlm);
				state.UpdateEditor = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionStartOfNextLine)
			{
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Next line moves the line matrix by the negated leading, then resets Tm and
				// UpdateEditor from it.
				state.Tlm.Translate(0, -state.TextLeading);
				state.Tm = new PdfMatrix(state.Tlm);
				state.UpdateEditor = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// The resolved font may be null, in which case text-showing operators draw nothing
				// until another font is set.
				state.SortPartition = this.LoadFont(state, fontName);
				state.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextDeprecated)
			{
				// Hidden text is neither drawn nor advanced, so the text position stays where it
				// was.
				if (this.contentVisible)
					this.HandleShowTextOperator(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionStartOfNextLineAndShowText)
			{
				if (this.contentVisible)
				{
					// The line move sits inside the visibility check, so hidden content leaves the
					// text position unchanged.
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.UpdateEditor = new PdfMatrix(state.Tlm);

					this.HandleShowTextOperator(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetSpacingAndNewLineAndShowText)
			{
				if (this.contentVisible)
				{
					PdfRenderingGraphicsState state = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Word spacing comes from operand 1 and character spacing from operand 2; both
					// are set, like the line move, only when content is visible.
					state.WordSpacing = doubleOperands[1];
					state.CharacterSpacing = doubleOperands[2];
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.UpdateEditor = new PdfMatrix(state.Tlm);

					this.HandleShowTextOperator(objectOperands[0]);
				}
			}
			else
			{
				// An operator not handled above is reported only when it is not a defined enum
				// value, using the operand-validation error modes; defined but unhandled operators
				// are ignored.
				if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					string message = CommandResolver.ShowVector(2887);
					if ((this.errorHandling == PdfRenderingErrorHandling.ThrowException) || (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors))
						throw new PdfInvalidPageContentException(message);
					else
					{
						PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
						this.renderingErrors.Add(error);
						if ((this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors) || (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors))
							throw new PdfInvalidPageContentException(message);
					}
				}
			}
		}
		public override void HandleEndParsing()
		{

		}
		/// <summary>
		/// Applies an ExtGState resource to gstate; when the named resource is missing nothing
		/// changes. Each numeric entry falls back to the current value, so keys absent from the
		/// dictionary leave the state as it was.
		/// </summary>
		private void HandleGraphicsStateParameters(PdfCosName name, PdfGraphicsState gstate)
		{
			PdfCosDictionary state = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(name);
			if (state != null)
			{
				gstate.LineWidth = state.GetKeyValueAsNumber(PdfNames.LW, gstate.LineWidth);
				gstate.LineCap = (PdfLineCap)(int)state.GetKeyValueAsNumber(PdfNames.LC, (double)gstate.LineCap);
				gstate.LineJoin = (PdfLineJoin)(int)state.GetKeyValueAsNumber(PdfNames.LJ, (double)gstate.LineJoin);
				gstate.MiterLimit = state.GetKeyValueAsNumber(PdfNames.ML, gstate.MiterLimit);
				gstate.FillAlpha = state.GetKeyValueAsNumber(PdfNames.ca, gstate.FillAlpha);
				gstate.StrokeAlpha = state.GetKeyValueAsNumber(PdfNames.CA, gstate.StrokeAlpha);

				// A soft mask dictionary builds a new soft mask at the current rendering depth; a
				// name equal to a fixed string clears it, and any other value leaves it unchanged.
				PdfCosDictionary softMask = state[PdfNames.SMask] as PdfCosDictionary;
				if (softMask != null)
				{
					(gstate as PdfRenderingGraphicsState).ToggleGroup = GraphicSoftMask.PrintCondition(softMask, this.renderingDepth);
				}
				else
				{
					PdfCosName cn = state[PdfNames.SMask] as PdfCosName;
					if (cn != null)
					{
						if (cn.Value == CommandResolver.ShowVector(2960))
							(gstate as PdfRenderingGraphicsState).ToggleGroup = null;
					}
				}
				// Called for every resolved dictionary, whether or not it carries a blend mode.
				this.currentQuery.Invoke(gstate as PdfRenderingGraphicsState);

				try
				{
					// A missing BM entry uses a default string, and a second fixed string maps to
					// the same default. The name is parsed case-insensitively without its first
					// character; on a failed parse the previous blend mode stays and uriDisposed
					// is not called.
					string bm = state.GetKeyValueAsString(PdfNames.BM, CommandResolver.ShowVector(2971));
					if (bm == CommandResolver.ShowVector(2986))
						bm = CommandResolver.ShowVector(2971);
					gstate.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
					this.uriDisposed.Invoke(gstate as PdfRenderingGraphicsState);
				}
				catch
				{

				}
			}
		}
		/// <summary>
		/// Resolves the shading resource by name; a missing resource yields a null shading from the
		/// overload below.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState gstate, PdfCosName shadingName)
		{
			PdfCosDictionary shadingResource = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return this.CreateShading(gstate, shadingResource);
		}
		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary, told apart by a PatternType
		/// key, which leads to its Matrix and Shading entries. With a pattern matrix, Matrix and
		/// CTM are both set to that same instance; otherwise Matrix is identity and CTM a copy of
		/// the current CTM. Returns null when no shading dictionary is reached or SaveAspect
		/// returns null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState gstate, PdfCosDictionary shadingResource)
		{
			GraphicShading shading = null;
			PdfMatrix matrix = null;
			if (shadingResource != null)
			{
				if (shadingResource[PdfNames.PatternType] != null)
				{
					PdfCosArray ps = shadingResource[PdfNames.Matrix] as PdfCosArray;
					if (ps != null)
					{
						double[] elements = ProcessDesigner.ShowVector(ps);
						matrix = new PdfMatrix(elements[0], elements[1], elements[2], elements[3],
											elements[4], elements[5]);
					}
					shadingResource = shadingResource[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shadingResource != null)
					shading = GraphicShading.SaveAspect(shadingResource, this.renderingDepth);
			}
			if (shading != null)
			{
				if (matrix != null)
				{
					shading.Matrix = matrix;
					shading.CTM = matrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(gstate.CTM);
				}
			}
			return shading;
		}
		/// <summary>
		/// Looks the font up first in the per-instance name cache, then in the shared cache by
		/// object number, and only then builds it; a null result is not cached, so the same font
		/// name is tried again at the next font operator.
		/// </summary>
		private DriveCollection LoadFont(PdfGraphicsState gstate, PdfCosName name)
		{
			DriveCollection font = null;
			string fontDictNameKey = CommandResolver.ShowVector(3093) + name.Value;
			long fontDictObjNum = 0;
			PdfCosDictionary fontDict = (this.context as PdfContentStreamContainer).GetFontResource(name);
			if (fontDict == null)
			{
				// A missing font resource is reported by the error mode, then replaced with a
				// substitute Type1 dictionary using WinAnsiEncoding and a fixed BaseFont, so text
				// can still be shown; the substitute has object number 0 and is cached only under
				// its name.
				string message = CommandResolver.ShowVector(3098) + name.Value + CommandResolver.ShowVector(3109);
				if (this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					throw new PdfInvalidPageContentException(message);
				else
				{
					PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject, message);
					this.renderingErrors.Add(error);
					if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						throw new PdfInvalidPageContentException(message);
				}

				fontDict = new PdfCosDictionaryContainer();
				fontDict[PdfNames.Type] = PdfNames.Font;
				fontDict[PdfNames.Subtype] = PdfNames.Type1;
				fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDict[PdfNames.BaseFont] = new PdfCosName(CommandResolver.ShowVector(3142));
			}
			else
			{
				PdfCosDictionaryContainer d = fontDict as PdfCosDictionaryContainer;
				if (d != null)
				{
					// The original object number lets instances sharing objectsCache find the same
					// font built from the same dictionary.
					fontDictObjNum = d.OriginalObjectNumber;
				}
			}
			// The font dictionary is stored before the cache lookup, so ShowGlyph's BaseFont check
			// sees the current font even when the font object comes from a cache.
			gstate.FontDictionary = fontDict;

			if (this.dictionary.ContainsKey(fontDictNameKey))
				font = (DriveCollection)this.dictionary[fontDictNameKey];
			else if (fontDictObjNum != 0 && this.objectsCache.ContainsKey(fontDictObjNum))
				font = (DriveCollection)this.objectsCache[fontDictObjNum];
			else
			{
				PdfCosName subtype = fontDict[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendants = fontDict[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDict[PdfNames.CharProcs];

				if (subtype != null)
				{
					// Three subtype strings share ResolveVector, one selects ShowVector and one
					// UncheckPlugin; an unmatched subtype also falls back to ResolveVector.
					if (subtype.Value == CommandResolver.ShowVector(3163))
						font = MenuItemSettings.ShowVector(fontDict, this.parentWindow);
					else if (subtype.Value == CommandResolver.ShowVector(3176))
						font = MenuItemSettings.ResolveVector(fontDict, this.parentWindow);
					else if (subtype.Value == CommandResolver.ShowVector(3189))
						font = MenuItemSettings.ResolveVector(fontDict, this.parentWindow);
					else if (subtype.Value == CommandResolver.ShowVector(3206))
						font = MenuItemSettings.ResolveVector(fontDict, this.parentWindow);
					else if (subtype.Value == CommandResolver.ShowVector(3225))
						font = MenuItemSettings.UncheckPlugin(fontDict);
					else
						font = MenuItemSettings.ResolveVector(fontDict, this.parentWindow);
				}
				else if (charProcs != null)
					font = MenuItemSettings.UncheckPlugin(fontDict);
				else if (descendants != null)
					font = MenuItemSettings.ShowVector(fontDict, this.parentWindow);
				else
					font = MenuItemSettings.ResolveVector(fontDict, this.parentWindow);

				if (font != null)
				{
					// A built font is stored under its name and, when it has an object number, in
					// the shared cache as well.
					this.dictionary[fontDictNameKey] = font;
					if (fontDictObjNum != 0)
						this.objectsCache[fontDictObjNum] = font;
				}
			}
			return font;
		}
		/// <summary>
		/// With no font set, nothing is drawn and the position does not move. RegisterPane is
		/// replaced for each operator, so it collects only this operator's glyphs before
		/// childCaption receives them, and EditMethod is then called on the shared path.
		/// </summary>
		private void HandleShowTextOperator(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (graphicsState.SortPartition == null) return;

			graphicsState.RegisterPane = new List<GlyphDisplayContext>();

			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray textArray = textOperand as PdfCosArray;
				for (int i = 0; i < textArray.Length; ++i)
				{
					if (textArray[i].Type == PdfCosObjectType.String)
						this.ShowString(graphicsState, (PdfCosString)textArray[i]);
					else if (textArray[i].Type == PdfCosObjectType.Number)
						this.AdvanceTextPosition(graphicsState, -((PdfCosNumber)textArray[i]).Value * graphicsState.FontSize * 0.001);
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString text = textOperand as PdfCosString;
				this.ShowString(graphicsState, text);
			}
			this.childCaption.Invoke(graphicsState);
			this.pathRenderingContextCurrentForm.EditMethod();
		}
		/// <summary>
		/// CleanQueue reads one character code at idx and reports the bytes it used, and
		/// RebuildSymbol maps that code to a glyph index; a negative index draws nothing, but its
		/// bytes are still consumed and word spacing still applies.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState graphicsState, PdfCosString cosString)
		{
			byte[] bytes = cosString.BinaryValue;
			int idx = 0, codeLength = 0, bytesConsumed = 0, glyphIdx = -1;
			while (idx < bytes.Length)
			{
				codeLength = graphicsState.SortPartition.RegisterWindow.CleanQueue(bytes, idx, out bytesConsumed);
				glyphIdx = graphicsState.SortPartition.RegisterWindow.RebuildSymbol(codeLength);
				if (glyphIdx >= 0)
					this.ShowGlyph(graphicsState, glyphIdx);

				// Word spacing is added only for the single-byte code 32, so a multi-byte code
				// with value 32 gets none. Example: with word spacing 2, each single-byte space
				// moves a further 2 units after its own glyph advance.
				if (codeLength == 32 && bytesConsumed == 1)
					this.AdvanceTextPosition(graphicsState, graphicsState.WordSpacing);

				idx += bytesConsumed;
			}
		}
		/// <summary>
		/// With QuoteTextFile set the offset moves UpdateEditor along x, scaled by
		/// HorizontalScaling; otherwise it moves along y without scaling.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState graphicsState, double offset)
		{
			if (graphicsState.SortPartition.QuoteTextFile)
				graphicsState.UpdateEditor.Translate(offset * graphicsState.HorizontalScaling, 0.0);
			else
				graphicsState.UpdateEditor.Translate(0.0, offset);
		}
		/// <summary>
		/// Places one glyph: combines the font-size matrix with UpdateEditor, records the glyph's
		/// code and position in RegisterPane, may build its vector outline on the shared path, then
		/// advances UpdateEditor by the glyph width plus character spacing.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState graphicsState, int glyphIdx)
		{
			double[] widths = this.doubleOprorandsArrayBuffered;
			// The font-size matrix, e.g. size 12, scaling 0.8 and rise 2, gives (9.6, 0, 0, 12, 0,
			// 2).
			PdfMatrix textRenderingMatrix = new PdfMatrix(graphicsState.FontSize * graphicsState.HorizontalScaling,
													   0, 0, graphicsState.FontSize, 0, graphicsState.TextRise);
			int codepoint = graphicsState.SortPartition.InsertDockingPane(glyphIdx);
			PdfMatrix tempTm = null;
			if (!graphicsState.SortPartition.QuoteTextFile)
			{
				// Along y, UpdateEditor is shifted by the metrics in widths[3] and widths[4]
				// scaled to font size, e.g. 500 and 880 at size 10 shift by -5 and -8.8; tempTm
				// keeps the unshifted matrix to restore after the glyph.
				tempTm = new PdfMatrix(graphicsState.UpdateEditor);
				graphicsState.SortPartition.EditDevice(glyphIdx, widths);
				double tx = widths[3], ty = widths[4];
				double miTx = tx * 0.001, miTy = ty * 0.001;
				double actualTx = miTx * graphicsState.FontSize, actualTy = miTy * graphicsState.FontSize;
				graphicsState.UpdateEditor.Translate(-actualTx, -actualTy);
			}
			PdfMatrix textRenderingMatrix2 = new PdfMatrix(graphicsState.UpdateEditor);
			textRenderingMatrix2.Multiply(textRenderingMatrix);
			// The first glyph of a show operator fixes PublishProject as its combined matrix with
			// the translation zeroed, keeping only scale, rotation and skew.
			if (graphicsState.RegisterPane.Count == 0)
			{
				graphicsState.PublishProject = new PdfMatrix(textRenderingMatrix2);
				graphicsState.PublishProject.TX = 0;
				graphicsState.PublishProject.TY = 0;
			}

			GlyphDisplayContext gc = new GlyphDisplayContext();
			gc.GlyphIndex = codepoint;
			gc.X = textRenderingMatrix2.TX;
			gc.Y = textRenderingMatrix2.TY;
			graphicsState.RegisterPane.Add(gc);
			// BatchBuildDeployment refills the shared widths array; index 2 is the advance used
			// below.
			bool embedded = graphicsState.SortPartition.BatchBuildDeployment(glyphIdx, widths);
			double advance = widths[2];
			// An outline is built only when RemoveSolution differs from
			// AspectEventArgs.nextCategory, and skipped for glyph index 32 with codepoint 0 when
			// SearchClient equals a fixed string; a fixed BaseFont forces the advance passed to
			// ViewEditor to 0.
			if (graphicsState.SortPartition.QuoteContext.AddConnection.RemoveSolution != AspectEventArgs.nextCategory)
			{
				if (glyphIdx != 32 || codepoint != 0 || graphicsState.SortPartition.RegisterWindow.SearchClient != CommandResolver.ShowVector(3238))
				{
					if (graphicsState.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == CommandResolver.ShowVector(3271))
					{
						advance = 0.0;
					}
					this.pathRenderingContextCurrentForm.EditMethod();
					GlyphDefinition drawing = graphicsState.SortPartition.QuoteContext.AddConnection.ViewEditor(codepoint, graphicsState.SortPartition, advance, this.pathRenderingContextCurrentForm);
					gc.VectorGlyph = drawing;
				}
			}
			if (graphicsState.SortPartition.QuoteTextFile)
			{
				// The advance along x reads widths[2] directly, not the possibly zeroed advance:
				// width 600, size 10, character spacing 1 and scaling 0.9 give (6 + 1) * 0.9 =
				// 6.3.
				double num = ((widths[2] * 0.001 * graphicsState.FontSize) + graphicsState.CharacterSpacing) * graphicsState.HorizontalScaling;
				graphicsState.UpdateEditor.Translate(num, 0);
			}
			else
			{
				// EditDevice is called again because BatchBuildDeployment overwrote the array;
				// UpdateEditor goes back to tempTm, undoing the temporary shift, and then moves
				// along y by the width plus character spacing, without horizontal scaling.
				graphicsState.SortPartition.EditDevice(glyphIdx, widths);
				double num = ((widths[2] * 0.001 * graphicsState.FontSize) + graphicsState.CharacterSpacing);
				graphicsState.UpdateEditor = tempTm;
				graphicsState.UpdateEditor.Translate(0, num);
			}
		}
		/// <summary>
		/// Returns true unless ocProperties is set and the dictionary resolves to hidden. A
		/// dictionary whose Type matches the first string is one group; one matching the second is
		/// a membership dictionary combining several groups; any other Type is visible.
		/// </summary>
		internal bool ToggleNetwork(PdfCosDictionary ocDict, PdfLayerRenderTarget renderTarget)
		{
			bool result = true;
			if (this.ocProperties != null)
			{
				string oType = ocDict.GetKeyValueAsString(PdfNames.Type, "");
				if (oType == CommandResolver.ShowVector(3286))
					result = this.IsGroupVisible(ocDict, renderTarget);
				else if (oType == CommandResolver.ShowVector(3295))
				{
					PdfCosArray ocArray = ocDict[PdfNames.OCGs] as PdfCosArray;
					if (ocArray == null)
					{
						// A single group dictionary under OCGs is wrapped into a one-element array
						// so both forms go through the same loop.
						PdfCosDictionary ocgDict = ocDict[PdfNames.OCGs] as PdfCosDictionary;
						if (ocgDict != null)
						{
							ocArray = new PdfCosArray();
							ocArray.Add((PdfCosObject)ocgDict);
						}
					}
					if (ocArray != null)
					{
						bool[] results = new bool[ocArray.Length];
						for (int i = 0; i < ocArray.Length; ++i)
							results[i] = this.IsGroupVisible(ocArray[i] as PdfCosDictionary, renderTarget);

						// The policy defaults to the OR form. Example with results true and false:
						// the AND form gives false, OR true, NOR false and NAND true. With an
						// empty array AND gives true and OR false; an unrecognised policy keeps
						// true.
						string policy = ocDict.GetKeyValueAsString(PdfNames.P, CommandResolver.ShowVector(3306));
						if (policy == CommandResolver.ShowVector(3319))
						{
							result = true;
							for (int i = 0; i < results.Length; ++i)
								result = result && results[i];
						}
						else if (policy == CommandResolver.ShowVector(3306))
						{
							result = false;
							for (int i = 0; i < results.Length; ++i)
								result = result || results[i];
						}
						else if (policy == CommandResolver.ShowVector(3332))
						{
							result = false;
							for (int i = 0; i < results.Length; ++i)
								result = result || results[i];
							result = !result;
						}
						else if (policy == CommandResolver.ShowVector(3347))
						{
							result = true;
							for (int i = 0; i < results.Length; ++i)
								result = result && results[i];
							result = !result;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Any target but None starts from the group's custom view state matching a fixed string,
		/// then lets later entries override it in order: the Usage View state first, then for Print
		/// or Export the matching Print or Export state.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary ocgDict, PdfLayerRenderTarget renderTarget)
		{
			if (renderTarget == PdfLayerRenderTarget.None)
				return true;
			else
			{
				bool result = true;
				result = ocgDict.GetKeyValueAsString(PdfCustomNames.ViewState, "") == CommandResolver.ShowVector(3362);
				PdfCosDictionary usage = ocgDict[PdfNames.Usage] as PdfCosDictionary;
				if (usage != null)
				{
					// The View entry applies for every target; a state string matching neither
					// fixed value keeps the earlier result.
					PdfCosDictionary viewDict = usage[PdfNames.View] as PdfCosDictionary;
					if (viewDict != null)
					{
						string state = viewDict.GetKeyValueAsString(PdfNames.ViewState, "");
						if (state == CommandResolver.ShowVector(3362))
							result = true;
						else if (state == CommandResolver.ShowVector(3369))
							result = false;
					}

					// Only Print and Export have a further override; any other target keeps the
					// result from the View entry.
					switch (renderTarget)
					{
						case PdfLayerRenderTarget.Print:
							PdfCosDictionary printDict = usage[PdfNames.Print] as PdfCosDictionary;
							if (printDict != null)
							{
								string printState = printDict.GetKeyValueAsString(PdfNames.PrintState, "");
								if (printState == CommandResolver.ShowVector(3362))
									result = true;
								else if (printState == CommandResolver.ShowVector(3369))
									result = false;
							}
							break;

						case PdfLayerRenderTarget.Export:
							PdfCosDictionary exportDict = usage[PdfNames.Export] as PdfCosDictionary;
							if (exportDict != null)
							{
								string exportState = exportDict.GetKeyValueAsString(PdfNames.ExportState, "");
								if (exportState == CommandResolver.ShowVector(3362))
									result = true;
								else if (exportState == CommandResolver.ShowVector(3369))
									result = false;
							}
							break;
					}
				}
				return result;
			}
		}
	}
}
