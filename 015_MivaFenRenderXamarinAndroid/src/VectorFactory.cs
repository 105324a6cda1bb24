/*
 * Turns a PDF content stream into drawing calls. The base parser hands each operator to
 * HandleOperator, which keeps a stack of PdfRenderingGraphicsState objects and builds paths in
 * currentPath. Finished paths, clips, images, shadings, forms and glyphs go to objects held in
 * internal fields through their Invoke methods. Save and restore push and pop states, and popped
 * states are recycled through statePool. Marked-content operators maintain optionalContentStack
 * and isContentVisible so that hidden layers skip painting while state changes still apply. Fonts
 * are cached per instance by resource name and, by object number, in the caller-supplied
 * sharedFontCache, and every failure is routed through errorHandling.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents internal class used to handle PDF instructions and produce vector-based figures.
	/// </summary>
	internal class VectorFactory : PdfContentParser
	{
		/// <summary>
		/// Page number stamped on every PdfRenderingError this instance records.
		/// </summary>
		private int pageNumber;
		/// <summary>
		/// Graphics states popped by restore operators are kept here so that a later save can reuse
		/// them instead of allocating a new one.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> statePool;
		/// <summary>
		/// Caller-owned list that recorded errors are appended to. Which error modes append depends
		/// on the operator branch.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		private bool renderFlag;
		/// <summary>
		/// Passed on unchanged to GraphicSoftMask.ShowForm and GraphicShading.NavigateDomain.
		/// </summary>
		private int renderingOptions;
		/// <summary>
		/// When this is null, ReplaceLine treats all optional content as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// When this is All, marked-content operators leave optionalContentStack alone and
		/// isContentVisible stays true.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// Holds one entry per open marked-content sequence, each entry being the combined
		/// visibility inside it. While the stack is non-empty, its top equals isContentVisible.
		/// </summary>
		private Stack<bool> optionalContentStack;
		/// <summary>
		/// Gates every painting operator. State-changing operators still run while it is false.
		/// </summary>
		private bool isContentVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer that ExtractSelection and EditBookmark fill for each glyph. DrawGlyph
		/// reads entries 2, 3 and 4, and each fill overwrites the one before it.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Path built by the path operators. ResetPath clears it after each painting operator and
		/// after n.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// W and W* set this to the same object as currentPath, not a copy. It is applied through
		/// filterPosition at the next painting operator or n, then cleared.
		/// </summary>
		private ExtensibleGraphicPath clipPath;
		/// <summary>
		/// Fill rule recorded with clipPath: Fill for W, EvenOdd for W*.
		/// </summary>
		private PdfFillMode clipFillMode;
		/// <summary>
		/// Exposed through ChangeBitmap. The form constructor starts it from the caller state's
		/// ClipDepth.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Incremented at each BT and stored in the state's ReduceBookmark, so every text object
		/// gets a new id.
		/// </summary>
		private int textObjectId;
		protected PdfImageDecoderContext lastManager;
		/// <summary>
		/// Both constructors default this to IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Handed to TemplateToken whenever GetFont builds a font.
		/// </summary>
		internal PdfFontSubstitution windowCollection;
		/// <summary>
		/// The fields from here down receive all drawing work. HandleOperator calls their Invoke
		/// methods without null checks, so every field an operator reaches must be set before
		/// parsing starts. This one is invoked with currentPath by the stroking operators.
		/// </summary>
		internal FunctionLoader versionInstance;
		/// <summary>
		/// Invoked by f, F and f* with the fill rule each one selects.
		/// </summary>
		internal PathTable rootId;
		/// <summary>
		/// Invoked by the fill-and-stroke operators B, B*, b and b*.
		/// </summary>
		internal DockingPaneLayout valuesMap;
		/// <summary>
		/// Receives every pending clip path. It also receives the pending OpenOptions at ET, with a
		/// true final argument.
		/// </summary>
		internal OutlineInvoker filterPosition;
		/// <summary>
		/// Receives the newly pushed state after each save.
		/// </summary>
		internal FunctionSettings timerInitialized;
		/// <summary>
		/// Receives the state that becomes the top after each restore.
		/// </summary>
		internal FormDictionary colorEnabled;
		/// <summary>
		/// Receives the shading built for the sh operator.
		/// </summary>
		internal DriveConverter logLength;
		/// <summary>
		/// Invoked after every graphics-state resource is applied, whether or not that resource had
		/// an SMask entry.
		/// </summary>
		internal StoreSite nextLock;
		/// <summary>
		/// Invoked only after a blend mode has been parsed successfully.
		/// </summary>
		internal VectorCollection currentHandler;
		/// <summary>
		/// Receives images whose IsImageMask is false, both XObject and inline.
		/// </summary>
		internal OptionsAttribute generatorPosition;
		/// <summary>
		/// Receives images whose IsImageMask is true, both XObject and inline.
		/// </summary>
		internal OptionsAttribute currentFilter;
		/// <summary>
		/// Receives form XObject streams while their Parent entry is temporarily set.
		/// </summary>
		internal NetworkToken colorPosition;
		/// <summary>
		/// Receives type 1 pattern dictionaries with a flag that is true for stroke and false for
		/// fill.
		/// </summary>
		internal AspectLayout idAvailable;
		/// <summary>
		/// Invoked with the state after every text-showing call.
		/// </summary>
		internal ViewEventArgs userDataDisposed;
		private Dictionary<string, PdfColorSpace> colorSpaces;
		/// <summary>
		/// Per-instance font cache, keyed by a fixed prefix followed by the font resource name.
		/// </summary>
		private Dictionary<string, object> fontCache;
		/// <summary>
		/// Caller-supplied cache keyed by font object number. GetFont reads and writes it only for
		/// non-zero numbers, so fonts can be shared with other instances that receive the same
		/// dictionary.
		/// </summary>
		private Dictionary<long, object> sharedFontCache;

		/// <summary>
		/// Gets or sets the clipping depth.
		/// </summary>
		internal int ChangeBitmap
		{
			get
			{
				return clipDepth;
			}
			set
			{
				clipDepth = value;
			}
		}

		/// <summary>
		/// Gets or sets id of last processed text.
		/// </summary>
		internal int HideTreeNode
		{
			get
			{
				return textObjectId;
			}
			set
			{
				textObjectId = value;
			}
		}

		/// <summary>
		/// Gets or sets context used for image decoding.
		/// </summary>
		internal PdfImageDecoderContext RebuildAspect
		{
			get
			{
				return lastManager;
			}
			set
			{
				lastManager = value;
			}
		}

		/// <summary>
		/// Gets or sets error handling type that is used to handle PDF errors.
		/// </summary>
		internal PdfRenderingErrorHandling DisconnectComponent
		{
			get
			{
				return errorHandling;
			}
			set
			{
				errorHandling = value;
			}
		}

		/// <summary>
		/// Create vector factory instance.
		/// </summary>
		/// <param name="sharedFontCache">Cache of fonts keyed by object number.</param>
		/// <param name="pageNumber">Rendering page number.</param>
		/// <param name="renderingErrors">Collection of PDF errors.</param>
		/// <param name="contentStream">PDF page content stream.</param>
		/// <param name="path">Path object to reuse.</param>
		/// <param name="layerRenderTarget">Target for which optional content is rendered.</param>
		/// <param name="optionalContentProperties">Optional content properties dictionary.</param>
		/// <param name="renderFlag">Rendering flag.</param>
		/// <param name="renderingOptions">Rendering options passed to soft masks and shadings.</param>
		internal VectorFactory(Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentStream, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderingOptions)
			: base(null, contentStream)
		{
			// Each instance gets a fresh GUID string.
			instanceId = Guid.NewGuid().ToString();

			// The base constructor leaves one state on the stack. It is swapped for a
			// PdfRenderingGraphicsState because the operator handlers cast the top state to that
			// type.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path is reused after EnableActivator is called on it; otherwise a new
			// path is created.
			if (path == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				currentPath.EnableActivator();
			}

			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();

			this.sharedFontCache = sharedFontCache;
			// Sized at 64 slots for the metrics that the font calls write; see DrawGlyph.
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectId = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.optionalContentStack = new Stack<bool>();
			this.isContentVisible = true;
			this.renderFlag = renderFlag;

			// statePool starts empty, so the first saves allocate new states.
			statePool = new Stack<PdfRenderingGraphicsState>();

			this.renderingOptions = renderingOptions;
		}

		/// <summary>
		/// Used to process Form XObjects in page contents.
		/// </summary>
		internal VectorFactory(PdfRenderingGraphicsState state, Dictionary<long, object> sharedFontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentStream, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderFlag, int renderingOptions)
			: base(null, state, contentStream)
		{
			// statePool must exist before the CreateGraphicsState call below, because that call
			// reads statePool.Count.
			statePool = new Stack<PdfRenderingGraphicsState>();
			instanceId = Guid.NewGuid().ToString();

			graphicsState.Pop();
			// The top state becomes a new or pooled state filled by UpdateFromGraphicsState from
			// the caller's state. The caller's own object is not used.
			graphicsState.Push(CreateGraphicsState(state));

			if (path == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				currentPath.EnableActivator();
			}

			colorSpaces = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();

			this.sharedFontCache = sharedFontCache;
			glyphMetrics = new double[64];
			// Clip depth and the text object counter continue from the caller's state, so text ids
			// handed out inside the form follow on from the parent's.
			clipDepth = state.ClipDepth;
			textObjectId = state.ReduceBookmark;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.optionalContentStack = new Stack<bool>();
			this.isContentVisible = true;
			this.renderFlag = renderFlag;

			this.renderingOptions = renderingOptions;
		}

		/// <summary>
		/// Creates instance of rendering graphics state.
		/// </summary>
		/// <param name="state">Graphics state object that has to be copied.</param>
		/// <returns>Created rendering graphics state.</returns>
		private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState state)
		{
			PdfRenderingGraphicsState newState;

			// A state returned by an earlier restore is reused when one is pooled; otherwise a new
			// one is allocated. In both cases UpdateFromGraphicsState then fills it from the given
			// state.
			if (statePool.Count == 0)
			{
				newState = new PdfRenderingGraphicsState();
			}
			else
			{
				newState = statePool.Pop();
			}

			newState.UpdateFromGraphicsState(state);

			return newState;
		}

		private void ResetPath()
		{
			// Clears the path through RemoveClient and drops any pending clip. Because clipPath
			// may be currentPath itself, callers apply the clip before calling this.
			currentPath.RemoveClient();
			clipPath = null;
		}

		/// <summary>
		/// Handles PDF instruction.
		/// </summary>
		/// <param name="op">Operator type.</param>
		/// <param name="doubleOperands">Operator operands of double type.</param>
		/// <param name="objectOperands">Operator operands.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operand validation runs first. Throughout this method, operand values are read from
			// doubleOperands starting at index 1.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = string.Format(AspectCollection.DetachAction(2510), op, doubleOperands[0], objectOperands.Count);

				// ThrowException and ThrowExceptionForAnyErrors throw without recording anything.
				// The other modes record the error; IgnorePageContentErrors and IgnoreAllErrors
				// then still throw, while the two AndContinue modes return and skip this operator.
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(message);
				}
				else
				{
					PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
					renderingErrors.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
					else
					{
						return;
					}
				}
			}

			// Visibility tracking runs only for a layer target other than All. Each BDC pushes its
			// own visibility ANDed with the enclosing visibility, so a hidden outer sequence hides
			// everything nested inside it.
			if (op == PdfContentStreamOperatorType.BeginOptionalContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.All)
				{
					bool value = true;

					// Only a tag followed by a properties name can switch visibility; any other
					// marked-content sequence keeps the enclosing visibility so the matching end
					// still pops one entry.
					if (objectOperands.Count > 1)
					{
						PdfCosName tag = objectOperands[0] as PdfCosName;
						if (tag != null && tag.Value == AspectCollection.DetachAction(2720))
						{
							PdfCosName propertiesName = objectOperands[1] as PdfCosName;
							if (propertiesName != null)
							{
								PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertiesName);
								if (properties != null)
								{
									// The properties resource is resolved from the name in the
									// second operand. A missing resource leaves value at true.
									value = ReplaceLine(properties, layerRenderTarget);
								}
							}
						}
					}

					// Example: an outer BDC that resolves to false pushes false. An inner BDC that
					// resolves to true then pushes true && false = false, so its content stays
					// hidden.
					optionalContentStack.Push(value && isContentVisible);

					isContentVisible = value && isContentVisible;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.All)
				{
					// BMC cannot change visibility, so it repeats the enclosing value, or true
					// when there is none. This keeps the pushes paired with EMC pops.
					bool value = true;
					if (optionalContentStack.Count > 0)
					{
						value = optionalContentStack.Peek();
					}
					optionalContentStack.Push(value);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.All)
				{
					// Pops one entry and restores visibility from the new top, or sets it to true
					// when no sequence remains. An extra EMC on an empty stack only resets
					// visibility to true. Example: BDC hidden, then BMC, then EMC leaves
					// visibility false; a second EMC makes it true.
					if (optionalContentStack.Count > 0)
					{
						optionalContentStack.Pop();
					}
					if (optionalContentStack.Count > 0)
					{
						isContentVisible = optionalContentStack.Peek();
					}
					else
					{
						isContentVisible = true;
					}
				}
			}

			// The marked-content chain above is separate, so this chain also runs for those
			// operators. None of its cases match them, and Enum.IsDefined is true for them, so
			// nothing more happens.
			if (op == PdfContentStreamOperatorType.GraphicsSaveGS || op == PdfContentStreamOperatorType.GraphicsSaveGSAlt)
			{
				// Save pushes a state built from the current top, taken from statePool when
				// possible, and then hands the new top to timerInitialized.
				PdfGraphicsState copyState = graphicsState.Peek();
				graphicsState.Push(CreateGraphicsState(copyState as PdfRenderingGraphicsState));
				timerInitialized.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.GraphicsRestoreGS)
			{
				// Restore always drops any pending clip. It pops only while more than the base
				// state remains.
				clipPath = null;

				if (graphicsState.Count > 1)
				{
					// The popped state goes into statePool for reuse, and colorEnabled receives
					// the state that is now on top.
					PdfGraphicsState lastState = graphicsState.Peek();
					graphicsState.Pop();
					statePool.Push(lastState as PdfRenderingGraphicsState);

					lastState = graphicsState.Peek();
					colorEnabled.Invoke(lastState as PdfRenderingGraphicsState);
				}
				else
				{
					// An unmatched restore throws in the two Throw modes. Otherwise it is
					// recorded; IgnorePageContentErrors and IgnoreAllErrors then throw, while the
					// AndContinue modes return.
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(AspectCollection.DetachAction(2727));
					}
					else
					{
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, AspectCollection.DetachAction(2727));
						renderingErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(error.Message);
						}
						else
						{
							return;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.GraphicsSetGSFromDictionary)
			{
				// The named graphics-state resource is applied to the current top state in place.
				PdfCosName gsState = objectOperands[0] as PdfCosName;
				ApplyGraphicsStateResource(gsState, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				AllocateReference(name);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				ResolvePage(name);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				PdfGraphicsState state = graphicsState.Peek();

				// The component count of the current stroke color space decides how many operands
				// are copied, starting at index 1. For example, with a three-component space,
				// doubleOperands[1..3] become the color.
				double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				state.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				PdfGraphicsState state = graphicsState.Peek();

				// Without a stroke color space nothing changes. Only a Pattern space reads a
				// pattern resource, and in that case the operand name is kept as
				// StrokeColorSpaceID.
				if (state.StrokeColorSpace != null)
				{
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							// PatternType defaults to 0 and PaintType to 1 when absent. A
							// dictionary without PatternType therefore matches no branch, and one
							// without PaintType takes the tiling path without copying a color.
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								// Paint type 2 copies four operands as the color before the tiling
								// pattern goes to idAvailable.
								if (paintType == 2)
								{
									double[] strokeColor = new double[4];
									Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
									state.StrokeColor = strokeColor;
								}
								idAvailable.Invoke(pattern, state as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								// A type 2 pattern becomes a GraphicPattern wrapping a shading.
								// Passing the pattern dictionary makes GetShading read its Matrix
								// and Shading entries.
								PdfRenderingGraphicsState renderingState = state as PdfRenderingGraphicsState;
								renderingState.StrokePattern = new GraphicPattern();
								renderingState.StrokePattern.Shading = GetShading(state, pattern);
							}
						}
					}
					else
					{
						// For any other color space, the operand count follows that space's
						// component count.
						double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
						state.StrokeColor = strokeColor;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				PdfGraphicsState state = graphicsState.Peek();

				// Same sizing rule as SC, using the fill color space.
				double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				state.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Same steps as SCN, writing the fill side and passing false to idAvailable.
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
							if (patternType == 1)
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									double[] fillColor = new double[4];
									Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
									state.FillColor = fillColor;
								}
								idAvailable.Invoke(pattern, state as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								PdfRenderingGraphicsState renderingState = state as PdfRenderingGraphicsState;
								renderingState.FillPattern = new GraphicPattern();
								renderingState.FillPattern.Shading = GetShading(state, pattern);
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
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorRGB)
			{
				// The stroke space is set to DeviceRGB before the state is read, so the component
				// count used below is the one in effect after that call.
				AllocateReference(PdfNames.DeviceRGB);

				PdfGraphicsState state = graphicsState.Peek();

				double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				state.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorRGB)
			{
				// Same order for fill: DeviceRGB is set first, then the operands are copied by the
				// fill space's component count.
				ResolvePage(PdfNames.DeviceRGB);

				PdfGraphicsState state = graphicsState.Peek();

				double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				state.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorCMYK)
			{
				// Same order with DeviceCMYK for stroking.
				AllocateReference(PdfNames.DeviceCMYK);

				PdfGraphicsState state = graphicsState.Peek();

				double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				state.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorCMYK)
			{
				// Same order with DeviceCMYK for filling.
				ResolvePage(PdfNames.DeviceCMYK);

				PdfGraphicsState state = graphicsState.Peek();

				double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				state.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorGray)
			{
				// Same order with DeviceGray for stroking.
				AllocateReference(PdfNames.DeviceGray);

				PdfGraphicsState state = graphicsState.Peek();

				double[] strokeColor = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
				state.StrokeColor = strokeColor;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorGray)
			{
				// Same order with DeviceGray for filling.
				ResolvePage(PdfNames.DeviceGray);

				PdfGraphicsState state = graphicsState.Peek();

				double[] fillColor = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
				state.FillColor = fillColor;
			}
			else if (op == PdfContentStreamOperatorType.GraphicsConcatMatrix)
			{
				// The six operands form a matrix that is combined into the current state's CTM in
				// place through Multiply with false.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfGraphicsState state = graphicsState.Peek();
				state.CTM.Multiply(matrix, false);
			}
			else if (op == PdfContentStreamOperatorType.PathBeginSubpath)
			{
				// The m operator starts a subpath at operands 1 and 2.
				currentPath.SaveDisk(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.PathAppendLine)
			{
				currentPath.RegisterDisk(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.PathAppendRectangle)
			{
				// The re operator expands into a closed four-point subpath built from a corner and
				// a width and height. Example: 10 20 30 40 gives the points (10,20), (40,20),
				// (40,60) and (10,60), then a close and SearchTreeNode at the starting corner.
				double c1x = doubleOperands[1];
				double c1y = doubleOperands[2];
				double c2x = doubleOperands[3];
				double c2y = doubleOperands[4];

				currentPath.SaveDisk(c1x, c1y);
				currentPath.RegisterDisk(c1x + c2x, c1y);
				currentPath.RegisterDisk(c1x + c2x, c1y + c2y);
				currentPath.RegisterDisk(c1x, c1y + c2y);
				currentPath.ResolveDialog();
				currentPath.SearchTreeNode(c1x, c1y);
			}
			else if (op == PdfContentStreamOperatorType.PathAppendBezierCurve)
			{
				// The c, v and y operators map to three different path methods, taking six or four
				// operands.
				currentPath.SortAddin(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.PathAppendBezierCurve2)
			{
				currentPath.UpdateDockingPane(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.PathAppendBezierCurve3)
			{
				currentPath.ClearDomain(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.PathClosePath)
			{
				currentPath.ResolveDialog();
			}
			else if (op == PdfContentStreamOperatorType.PathEndPath) // n operator
			{
				// The n operator paints nothing but still applies a pending clip, whatever the
				// visibility, and then clears the path.
				if (clipPath != null)
				{
					filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
					clipPath = null;
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.GraphicsSetLineWidth)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.GraphicsSetLineJoin)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineJoin = (PdfLineJoin)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.GraphicsSetLineCap)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineCap = (PdfLineCap)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.GraphicsSetDashPattern)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				state.DashPattern = BitmapAttribute.DetachAction(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.PathStroke)
			{
				// Painting and applying the pending clip both depend on visibility, but the path
				// is reset either way. A clip set for hidden content is therefore dropped without
				// being applied.
				if (isContentVisible)
				{
					// The paint call comes first and the clip call second. Both must run before
					// ResetPath, because clipPath and currentPath can be the same object.
					versionInstance.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathStrokeAndClose)
			{
				if (isContentVisible)
				{
					// The s operator closes the subpath before stroking, unlike S.
					currentPath.ResolveDialog();
					versionInstance.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFill || op == PdfContentStreamOperatorType.PathFillIso1)
			{
				if (isContentVisible)
				{
					// The f and F operators fill with the Fill rule.
					rootId.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFillEO)
			{
				if (isContentVisible)
				{
					// The f* operator fills with the EvenOdd rule.
					rootId.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFillStrokeAndClose)
			{
				if (isContentVisible)
				{
					// The b operator closes the subpath, then fills with the Fill rule and
					// strokes.
					currentPath.ResolveDialog();
					valuesMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFillStrokeAndCloseEO)
			{
				if (isContentVisible)
				{
					// The b* operator closes the subpath, then fills with the EvenOdd rule and
					// strokes.
					currentPath.ResolveDialog();
					valuesMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFillStroke)
			{
				if (isContentVisible)
				{
					// The B operator fills with the Fill rule and strokes without closing the
					// subpath.
					valuesMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Fill, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathFillStrokeEO)
			{
				if (isContentVisible)
				{
					// The B* operator fills with the EvenOdd rule and strokes without closing the
					// subpath.
					valuesMap.Invoke(currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);

					if (clipPath != null)
					{
						filterPosition.Invoke(clipPath, graphicsState.Peek() as PdfRenderingGraphicsState, clipFillMode, false);
						clipPath = null;
					}
				}

				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.PathClipNonZeroWinding) // W operator
			{
				// A path of exactly two points whose operator code at OperatorsStart is 0 is
				// ignored as a clip. Otherwise the path object itself is remembered, so it must be
				// applied before the next ResetPath.
				if (currentPath.PointsCount == 2)
				{
					if (currentPath.Operators[currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}

				clipPath = currentPath;
				clipFillMode = PdfFillMode.Fill;
			}
			else if (op == PdfContentStreamOperatorType.PathClipEvenOdd) // W* operator
			{
				// Same check as for W, but the fill rule recorded is EvenOdd.
				if (currentPath.PointsCount == 2)
				{
					if (currentPath.Operators[currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}

				clipPath = currentPath;
				clipFillMode = PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.ShadingFill)
			{
				if (isContentVisible)
				{
					// The sh operator builds a shading from the named resource and current CTM and
					// hands it to logLength. Hidden content builds nothing.
					PdfCosName gsState = objectOperands[0] as PdfCosName;
					GraphicShading shading = GetShading(graphicsState.Peek(), gsState);

					logLength.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.XObjectInvoke) // Do operator
			{
				// Hidden content skips the resource lookup entirely.
				if (!isContentVisible)
				{
					return;
				}

				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(name);

				if (xObject != null)
				{
					PdfCosStream streamXObject = xObject as PdfCosStream;
					// A resource that is not a stream is reported as an invalid object type.
					// ThrowExceptionForAnyErrors throws at once; the other modes record it, and
					// only IgnoreAllErrors then throws.
					if (streamXObject == null)
					{
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(AspectCollection.DetachAction(2857) + name.Value + AspectCollection.DetachAction(2874));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, AspectCollection.DetachAction(2857) + name.Value + AspectCollection.DetachAction(2874));
								renderingErrors.Add(error);
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								else
								{
									break;
								}
						}
					}
					else
					{
						// A missing or empty stream body is recorded. Unless an exception is
						// thrown, processing still continues to the subtype check below.
						if (streamXObject.InternalStream == null || streamXObject.InternalStream.Length == 0)
						{
							switch (errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(AspectCollection.DetachAction(2921) + name.Value);
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AspectCollection.DetachAction(2921) + name.Value);
									renderingErrors.Add(error);
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									break;
							}
						}

						PdfCosName xObjectSubtype = streamXObject[PdfNames.Subtype] as PdfCosName;

						// Without a Subtype name, nothing is drawn and no error is recorded.
						if (xObjectSubtype == null)
						{
							return;
						}

						if (xObjectSubtype.Value == AspectCollection.DetachAction(2972))
						{
							// Decoded images go to currentFilter when IsImageMask is set and to
							// generatorPosition otherwise. A failed decode falls through to the
							// error switch.
							PdfVisualImage visualImage = PdfImageDecoder.Decode(streamXObject, true, true, false, lastManager);

							if (visualImage != null && visualImage.ImageStream != null)
							{
								if (visualImage.IsImageMask)
								{
									currentFilter.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									generatorPosition.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
								}

								return;
							}

							// A missing decoded image is recorded. Here the non-throwing modes
							// return instead of breaking.
							switch (errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(AspectCollection.DetachAction(2985) + name.Value + AspectCollection.DetachAction(3020));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AspectCollection.DetachAction(2985) + name.Value + AspectCollection.DetachAction(3020));
									renderingErrors.Add(error);
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									else
									{
										return;
									}
							}
						}
						else if (xObjectSubtype.Value == AspectCollection.DetachAction(3063))
						{
							// Parent is set to the container only while colorPosition runs and is
							// set back to null afterwards, so the stream dictionary does not keep
							// that entry.
							streamXObject[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
							colorPosition.Invoke(streamXObject, graphicsState.Peek() as PdfRenderingGraphicsState, false);
							streamXObject[PdfNames.Parent] = null;
						}
					}
				}
				else
				{
					// A name with no resource behind it is reported as a missing object, using the
					// same per-mode rules as the other Do errors.
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(AspectCollection.DetachAction(2857) + name.Value + AspectCollection.DetachAction(3074));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, AspectCollection.DetachAction(2857) + name.Value + AspectCollection.DetachAction(3074));
							renderingErrors.Add(error);
							if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							else
							{
								break;
							}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.InlineImageBegin)
			{
				// The inline image is read before the visibility check, so HandleInlineImage runs
				// for hidden content too; only the drawing is skipped.
				PdfVisualImage visualImage = HandleInlineImage(context as PdfContentStreamContainer, null, true, lastManager);
				if (!isContentVisible)
				{
					return;
				}

				if (visualImage != null && visualImage.ImageStream != null)
				{
					if (visualImage.IsImageMask)
					{
						currentFilter.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					else
					{
						generatorPosition.Invoke(new GraphicImage(new ImageRenderingSurface(visualImage, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
					}
					return;
				}

				// An inline image that yields no stream is recorded as missing data. Only
				// ThrowExceptionForAnyErrors and IgnoreAllErrors throw.
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(AspectCollection.DetachAction(3113));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, AspectCollection.DetachAction(3113));
						renderingErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(error.Message);
						}
						else
						{
							return;
						}
				}
			}
			else if (op == PdfContentStreamOperatorType.TextBeginObject)
			{
				// Each BT takes the next text object id and resets Tm and ChangeDisk to new
				// matrices. Tlm is assigned the same object as Tm, not a copy.
				PdfRenderingGraphicsState psi = graphicsState.Peek() as PdfRenderingGraphicsState;
				textObjectId++;
				psi.ReduceBookmark = textObjectId;

				psi.Tm = new PdfMatrix();
				psi.Tlm = psi.Tm;
				psi.ChangeDisk = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.TextEndObject)
			{
				PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

				// Pending OpenOptions left by the text object go to filterPosition with Fill and
				// true, then are cleared so a later ET does not apply them again.
				if (csi.OpenOptions != null)
				{
					filterPosition.Invoke(csi.OpenOptions, csi, PdfFillMode.Fill, true);
					csi.OpenOptions = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.TextSetTextMat)
			{
				// Tm and Tlm both take the new matrix object, while ChangeDisk gets its own copy,
				// so glyph advances applied to ChangeDisk do not shift Tlm.
				PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

				state.Tm = textMatrix;
				state.Tlm = textMatrix;
				state.ChangeDisk = new PdfMatrix(textMatrix);
			}
			else if (op == PdfContentStreamOperatorType.TextSetRenderingMode)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.TextSetHorizontalScaling)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// The operand is a percentage: 100 gives 1.0 and 50 gives 0.5.
				state.HorizontalScaling = doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.TextSetRise)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TextSetCharacterSpacing)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TextSetWordSpacing)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TextSetLeading)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TextTranslate)
			{
				PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

				// Tlm is translated in place, then Tm and ChangeDisk are rebuilt as separate
				// copies of it. Because BT and Tm make Tm and Tlm one object, the translate also
				// moves the old Tm just before it is replaced.
				csi.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				csi.Tm = new PdfMatrix(csi.Tlm);
				csi.ChangeDisk = new PdfMatrix(csi.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TextSetLeadingAndTranslate)
			{
				PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

				// TD also sets the leading to the negative of its y operand. For example, 0 -14
				// sets TextLeading to 14, so a later T* moves down 14.
				csi.TextLeading = -doubleOperands[2];
				csi.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				csi.Tm = new PdfMatrix(csi.Tlm);
				csi.ChangeDisk = new PdfMatrix(csi.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TextMoveToNextLine)
			{
				PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

				// T* moves Tlm down by TextLeading; for example, a leading of 14 translates by (0,
				// -14).
				csi.Tlm.Translate(0, -csi.TextLeading);
				csi.Tm = new PdfMatrix(csi.Tlm);
				csi.ChangeDisk = new PdfMatrix(csi.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TextSetFont)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];

				PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

				// The font is resolved through GetFont, which also sets FontDictionary on the
				// state, before the size is stored.
				csi.CheckEditor = GetFont(csi, fontName);
				csi.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.TextDraw1 || op == PdfContentStreamOperatorType.TextDraw1Spaced)
			{
				if (isContentVisible)
				{
					// Tj and TJ draw at the current ChangeDisk position without moving to a new
					// line.
					DrawText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.TextJumpToNewLine)
			{
				if (isContentVisible)
				{
					// The line move sits inside the visibility check, so a hidden ' leaves Tlm
					// where it was.
					PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

					csi.Tlm.Translate(0, -csi.TextLeading);
					csi.Tm = new PdfMatrix(csi.Tlm);
					csi.ChangeDisk = new PdfMatrix(csi.Tlm);

					DrawText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.TextDraw2)
			{
				if (isContentVisible)
				{
					PdfRenderingGraphicsState csi = graphicsState.Peek() as PdfRenderingGraphicsState;

					// Operands 1 and 2 set word and character spacing before the line move and the
					// text draw.
					csi.WordSpacing = doubleOperands[1];
					csi.CharacterSpacing = doubleOperands[2];

					csi.Tlm.Translate(0, -csi.TextLeading);
					csi.Tm = new PdfMatrix(csi.Tlm);
					csi.ChangeDisk = new PdfMatrix(csi.Tlm);

					DrawText(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// Undefined operator values are handled like the invalid-operator case: the two
				// Throw modes throw, IgnorePageContentErrors and IgnoreAllErrors record and then
				// throw, and the AndContinue modes record and continue.
				string message = AspectCollection.DetachAction(3198);

				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
						renderingErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}
			}
		}

		private void ApplyGraphicsStateResource(PdfCosName name, PdfGraphicsState state)
		{
			// A missing resource leaves the state untouched.
			PdfCosDictionary graphicsStateDictionary = ((PdfContentStreamContainer)context).GetGraphicsStateResource(name);

			if (graphicsStateDictionary != null)
			{
				// Each numeric entry defaults to the state's current value, so only keys actually
				// present in the dictionary change anything.
				state.LineWidth = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)((int)graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap));
				state.LineJoin = (PdfLineJoin)((int)graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin));
				state.MiterLimit = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);

				state.FillAlpha = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// An SMask dictionary builds a soft mask using renderingOptions. An SMask name
				// equal to the compared string clears the mask, and any other value keeps the
				// current one.
				PdfCosDictionary smask = graphicsStateDictionary[PdfNames.SMask] as PdfCosDictionary;

				if (smask != null)
				{
					(state as PdfRenderingGraphicsState).CloneTreeNode = GraphicSoftMask.ShowForm(smask, renderingOptions);
				}
				else
				{
					PdfCosName value = graphicsStateDictionary[PdfNames.SMask] as PdfCosName;
					if (value != null && value.Value == AspectCollection.DetachAction(3271))
					{
						(state as PdfRenderingGraphicsState).CloneTreeNode = null;
					}
				}

				// nextLock runs after the SMask step whether or not the dictionary had an SMask
				// entry.
				nextLock.Invoke(state as PdfRenderingGraphicsState);

				// The blend mode name has its first character removed and is parsed
				// case-insensitively into PdfBlendMode; one specific name is first mapped to the
				// default. Any failure, such as a name with no matching enum value, leaves
				// BlendMode unchanged and skips currentHandler.
				try
				{
					string blendModeName = graphicsStateDictionary.GetKeyValueAsString(PdfNames.BM, AspectCollection.DetachAction(3282));
					if (blendModeName == AspectCollection.DetachAction(3297))
					{
						blendModeName = AspectCollection.DetachAction(3282);
					}

					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);

					currentHandler.Invoke(state as PdfRenderingGraphicsState);
				}
				catch
				{

				}
			}
		}

		private GraphicShading GetShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			// Resolves the named shading resource. When none is found, the dictionary overload
			// returns null.
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);

			return GetShading(state, shadingDictionary);
		}

		private GraphicShading GetShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix m = null;

			if (shadingDictionary != null)
			{
				// A dictionary that carries PatternType is a pattern: its optional Matrix is read,
				// and the search moves on to its Shading entry. A plain shading dictionary skips
				// this step.
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						// The matrix array must yield at least six numbers; entries 0 to 5 build
						// the matrix.
						double[] matrixArrayValues = BitmapAttribute.DetachAction(matrixArray);
						m = new PdfMatrix(matrixArrayValues[0], matrixArrayValues[1], matrixArrayValues[2], matrixArrayValues[3], matrixArrayValues[4], matrixArrayValues[5]);
					}

					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					shading = GraphicShading.NavigateDomain(shadingDictionary, renderingOptions);
				}
			}

			if (shading != null)
			{
				// A pattern matrix becomes both Matrix and CTM, as the same object. Without one,
				// Matrix is identity and CTM is a new matrix built from the state's CTM rather
				// than that CTM object.
				if (m != null)
				{
					shading.Matrix = m;
					shading.CTM = m;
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
		/// Insert current font stream into current element.
		/// </summary>
		/// <param name="state">Rendering graphics state.</param>
		/// <param name="fontName">Name of font resource.</param>
		/// <returns>Elemental stream.</returns>
		private VectorToken GetFont(PdfGraphicsState state, PdfCosName fontName)
		{
			VectorToken stream = null;
			// The identifier joins a fixed prefix with the resource name and is the key into
			// fontCache.
			string identifier = AspectCollection.DetachAction(3337) + fontName.Value;

			long fontObjectNumber = 0;
			PdfCosDictionary font = (context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font is reported, but only ThrowExceptionForAnyErrors and IgnoreAllErrors
			// throw. In ThrowException mode, rendering continues with the fallback below.
			if (font == null)
			{
				string message = AspectCollection.DetachAction(3342) + fontName.Value + AspectCollection.DetachAction(3353);

				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, message);
						renderingErrors.Add(error);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}

				// The fallback is a Type1 dictionary with WinAnsiEncoding and a fixed BaseFont.
				// Its object number stays 0, so it is cached by name only and never in
				// sharedFontCache.
				font = new PdfCosDictionaryContainer();
				font[PdfNames.Type] = PdfNames.Font;
				font[PdfNames.Subtype] = PdfNames.Type1;
				font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				font[PdfNames.BaseFont] = new PdfCosName(AspectCollection.DetachAction(3386));
			}
			else
			{
				PdfCosDictionaryContainer fontDictionaryContainer = font as PdfCosDictionaryContainer;

				if (fontDictionaryContainer != null)
				{
					// Only PdfCosDictionaryContainer fonts carry an object number; any other
					// dictionary keeps 0.
					fontObjectNumber = fontDictionaryContainer.OriginalObjectNumber;
				}
			}

			// FontDictionary is set before the cache lookup, so it is updated on cache hits as
			// well.
			state.FontDictionary = font;

			// Lookup order: this instance's name cache first, then the shared cache by non-zero
			// object number, then a fresh build.
			if (fontCache.ContainsKey(identifier))
			{
				stream = (VectorToken)fontCache[identifier];
			}
			else if (fontObjectNumber != 0 && sharedFontCache.ContainsKey(fontObjectNumber))
			{
				stream = (VectorToken)sharedFontCache[fontObjectNumber];
			}
			else
			{
				PdfCosName subtype = font[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFont = font[PdfNames.DescendantFonts];
				PdfCosObject glyphDatabase = font[PdfNames.CharProcs];

				// When a Subtype exists, the first compared value builds through
				// TemplateToken.DetachAction and the fifth through ShowForm. All others, including
				// unknown subtypes, use ListPath.
				if (subtype != null)
				{
					if (subtype.Value == AspectCollection.DetachAction(3407))
					{
						stream = TemplateToken.DetachAction(font, windowCollection);
					}
					else if (subtype.Value == AspectCollection.DetachAction(3420))
					{
						stream = TemplateToken.ListPath(font, windowCollection);
					}
					else if (subtype.Value == AspectCollection.DetachAction(3433))
					{
						stream = TemplateToken.ListPath(font, windowCollection);
					}
					else if (subtype.Value == AspectCollection.DetachAction(3450))
					{
						stream = TemplateToken.ListPath(font, windowCollection);
					}
					else if (subtype.Value == AspectCollection.DetachAction(3469))
					{
						stream = TemplateToken.ShowForm(font);
					}
					else
					{
						stream = TemplateToken.ListPath(font, windowCollection);
					}
				}
				else if (glyphDatabase != null)
				{
					// Without a Subtype, CharProcs selects ShowForm and DescendantFonts selects
					// DetachAction, checked in that order.
					stream = TemplateToken.ShowForm(font);
				}
				else if (descendantFont != null)
				{
					stream = TemplateToken.DetachAction(font, windowCollection);
				}
				else
				{
					stream = TemplateToken.ListPath(font, windowCollection);
				}

				// Null results are not cached, so a failed build is retried at the next Tf with
				// that name.
				if (stream != null)
				{
					fontCache[identifier] = stream;
					if (fontObjectNumber != 0)
					{
						sharedFontCache[fontObjectNumber] = stream;
					}
				}
			}

			return stream;
		}

		/// <summary>
		/// No work is done when parsing ends.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		private void DrawText(PdfCosObject text)
		{
			PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;

			// With no current font, nothing is drawn and no callback runs.
			if (state.CheckEditor == null)
			{
				return;
			}

			// Each show call starts a new glyph list, so userDataDisposed sees only the glyphs
			// from this call.
			state.QuoteToolbar = new List<GlyphDisplayContext>();

			if (text.Type == PdfCosObjectType.Array)
			{
				PdfCosArray textData = text as PdfCosArray;

				for (int i = 0; i < textData.Length; i++)
				{
					if (textData[i].Type == PdfCosObjectType.String)
					{
						DrawTextString(state, (PdfCosString)textData[i]);
					}
					else if (textData[i].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are thousandths of the font size and are subtracted. A value
						// of 250 at size 12 gives an offset of -3, moving the next glyph back 3
						// units (multiplied by HorizontalScaling when horizontal).
						MoveTextPosition(state, -((PdfCosNumber)textData[i]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (text.Type == PdfCosObjectType.String)
			{
				PdfCosString textString = text as PdfCosString;
				DrawTextString(state, textString);
			}

			// Called even when the list stays empty, for example when no code maps to a glyph.
			userDataDisposed.Invoke(state);

			// currentPath, which DrawGlyph passes to ExitImage, gets EnableActivator again after
			// the show.
			currentPath.EnableActivator();
		}

		private void DrawTextString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] textBytes = text.BinaryValue;
			int textBytesCount = 0;
			int codeValue = 0;
			int codeValueSize = 0;
			int bitmapIndex = -1;

			while (textBytesCount < textBytes.Length)
			{
				// The font decodes one code starting at textBytesCount and reports how many bytes
				// it used. The loop advances by that count, so multi-byte codes are stepped
				// through whole.
				codeValue = state.CheckEditor.CopyDatabase.FreeTreeNode(textBytes, textBytesCount, out codeValueSize);
				bitmapIndex = state.CheckEditor.CopyDatabase.UnregisterBitmap(codeValue);
				// A code that maps to a negative index draws nothing but still advances the byte
				// position.
				if (bitmapIndex >= 0)
				{
					DrawGlyph(state, bitmapIndex);
				}

				// Word spacing applies only to a one-byte code 32, so a two-byte code with value
				// 32 gets none.
				if (codeValue == ' ' && codeValueSize == 1)
				{
					MoveTextPosition(state, state.WordSpacing);
				}

				textBytesCount = textBytesCount + codeValueSize;
			}
		}

		private void MoveTextPosition(PdfRenderingGraphicsState state, double offset)
		{
			// When AddMemory is true the move is along x, scaled by HorizontalScaling; otherwise
			// it is along y, unscaled.
			if (state.CheckEditor.AddMemory)
			{
				state.ChangeDisk.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.ChangeDisk.Translate(0, offset);
			}
		}

		private void DrawGlyph(PdfRenderingGraphicsState state, int characterCode)
		{
			// The font matrix puts size times horizontal scaling on x, size on y, and the rise as
			// the y offset. Size 12, scaling 1 and rise 2 give (12, 0, 0, 12, 0, 2).
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

			int glyphIndex = state.CheckEditor.PublishDialog(characterCode);

			PdfMatrix savedPosition = null;
			// When AddMemory is false, the position is saved so that the origin shift below can be
			// undone before advancing.
			if (!state.CheckEditor.AddMemory)
			{
				savedPosition = new PdfMatrix(state.ChangeDisk);
			}

			PdfMatrix glyphMatrix;
			if (!state.CheckEditor.AddMemory)
			{
				// Metric entries 3 and 4 are in thousandths and are scaled by the font size. For
				// example, 500 at size 10 shifts the position by -5.
				state.CheckEditor.ExtractSelection(characterCode, glyphMetrics);
				double originX = glyphMetrics[3] * 0.001;
				double originY = glyphMetrics[4] * 0.001;
				double translateX = originX * state.FontSize;
				double translateY = originY * state.FontSize;
				state.ChangeDisk.Translate(-translateX, -translateY);
			}

			// The glyph placement is a copy of ChangeDisk multiplied by the font matrix. Its TX
			// and TY become the glyph position.
			glyphMatrix = new PdfMatrix(state.ChangeDisk);

			glyphMatrix.Multiply(fontMatrix);

			// The first glyph of a show call stores its matrix in ClearStore with the translation
			// zeroed.
			if (state.QuoteToolbar.Count == 0)
			{
				state.ClearStore = new PdfMatrix(glyphMatrix);
				state.ClearStore.TX = 0;
				state.ClearStore.TY = 0;
			}

			GlyphDisplayContext glyphContext = new GlyphDisplayContext();
			glyphContext.GlyphIndex = glyphIndex;
			glyphContext.X = glyphMatrix.TX;
			glyphContext.Y = glyphMatrix.TY;

			state.QuoteToolbar.Add(glyphContext);

			// EditBookmark overwrites glyphMetrics. Its entry 2 is passed to ExitImage as the
			// spacing value and also drives the horizontal advance.
			state.CheckEditor.EditBookmark(characterCode, glyphMetrics);

			double characterSpacing = glyphMetrics[2];

			// An outline is built into currentPath unless InsertGroup equals
			// TreeNodeConverter.variableCollection, or the glyph is code 32 with glyph index 0
			// under the compared encoding string. A skipped glyph keeps a null VectorGlyph but
			// still advances.
			if (state.CheckEditor.ExtractConnection.TestToolbar.InsertGroup != TreeNodeConverter.variableCollection)
			{
				if (!(characterCode == ' ' && glyphIndex == 0 && state.CheckEditor.CopyDatabase.ResolveDialog == AspectCollection.DetachAction(3482)))
				{
					string fontBaseFont = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

					// For one specific BaseFont, the spacing value passed to ExitImage is zero.
					// The advance below still uses the metric.
					if (fontBaseFont == AspectCollection.DetachAction(3515))
					{
						characterSpacing = 0;
					}

					currentPath.EnableActivator();

					GlyphDefinition glyphDefinition = state.CheckEditor.ExtractConnection.TestToolbar.ExitImage(glyphIndex, state.CheckEditor, characterSpacing, currentPath);
					glyphContext.VectorGlyph = glyphDefinition;
				}
			}

			if (state.CheckEditor.AddMemory)
			{
				// Horizontal advance is (width / 1000 * size + CharacterSpacing) *
				// HorizontalScaling. Width 600, size 10, spacing 1 and scaling 1 give 7.
				double textDisplacementX = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.ChangeDisk.Translate(textDisplacementX, 0);
			}
			else
			{
				// Vertical mode refills glyphMetrics because EditBookmark overwrote them. It
				// restores the saved position and then moves along y by entry 2 / 1000 * size +
				// CharacterSpacing, without horizontal scaling.
				state.CheckEditor.ExtractSelection(characterCode, glyphMetrics);
				double advance = glyphMetrics[2] * 0.001;
				double textDisplacementY = advance * state.FontSize + state.CharacterSpacing;
				state.ChangeDisk = savedPosition;
				state.ChangeDisk.Translate(0, textDisplacementY);
			}
		}

		internal bool ReplaceLine(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			// Content is visible unless optionalContentProperties is set and the properties
			// dictionary rules otherwise. Unknown Type values stay visible.
			bool display = true;

			if (optionalContentProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");

				// The first compared Type value is a single group, checked by IsGroupVisible. The
				// second is a membership dictionary that combines several groups.
				if (type == AspectCollection.DetachAction(3530))
				{
					display = IsGroupVisible(properties, target);
				}
				else if (type == AspectCollection.DetachAction(3539))
				{
					PdfCosArray ocgs = properties[PdfNames.OCGs] as PdfCosArray;

					// OCGs may be a single dictionary, which is wrapped in a one-element array.
					if (ocgs == null)
					{
						PdfCosDictionary ocgDictionary = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (ocgDictionary != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(ocgDictionary);
						}
					}

					if (ocgs != null)
					{
						bool[] displays = new bool[ocgs.Length];
						for (int i = 0; i < ocgs.Length; i++)
						{
							displays[i] = IsGroupVisible(ocgs[i] as PdfCosDictionary, target);
						}

						// The policy defaults to the any-visible rule. The four rules are all
						// visible, any visible, none visible and not all visible. For [true,
						// false] they give false, true, false and true; an empty array gives true,
						// false, true and false; an unmatched policy keeps true.
						string policy = properties.GetKeyValueAsString(PdfNames.P, AspectCollection.DetachAction(3550));
						if (policy == AspectCollection.DetachAction(3563))
						{
							display = true;
							for (int i = 0; i < displays.Length; i++)
							{
								display = display && displays[i];
							}
						}
						else if (policy == AspectCollection.DetachAction(3550))
						{
							display = false;
							for (int i = 0; i < displays.Length; i++)
							{
								display = display || displays[i];
							}
						}
						else if (policy == AspectCollection.DetachAction(3576))
						{
							display = false;
							for (int i = 0; i < displays.Length; i++)
							{
								display = display || displays[i];
							}
							display = !display;
						}
						else if (policy == AspectCollection.DetachAction(3591))
						{
							display = true;
							for (int i = 0; i < displays.Length; i++)
							{
								display = display && displays[i];
							}
							display = !display;
						}
					}
				}
			}

			return display;
		}

		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			// The All target makes every group visible.
			if (target == PdfLayerRenderTarget.All)
			{
				return true;
			}

			// The starting value comes from the custom ViewState key. Any value other than the
			// first compared string gives false, including a missing key.
			string defaultViewAction = group.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			bool display = defaultViewAction == AspectCollection.DetachAction(3606);

			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

			if (usage != null)
			{
				// Usage/View can override the starting value: the first compared string sets true,
				// the second sets false, and anything else keeps the current value.
				PdfCosDictionary viewDictionary = usage[PdfNames.View] as PdfCosDictionary;
				if (viewDictionary != null)
				{
					string viewState = viewDictionary.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == AspectCollection.DetachAction(3606))
					{
						display = true;
					}
					else if (viewState == AspectCollection.DetachAction(3613))
					{
						display = false;
					}
				}

				// For Print and Export targets, the matching usage entry then overrides the view
				// result using the same two strings. Other targets stop at the view result, and a
				// group without Usage keeps its starting value.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary printDictionary = usage[PdfNames.Print] as PdfCosDictionary;
						if (printDictionary != null)
						{
							string printState = printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == AspectCollection.DetachAction(3606))
							{
								display = true;
							}
							else if (printState == AspectCollection.DetachAction(3613))
							{
								display = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary exportDictionary = usage[PdfNames.Export] as PdfCosDictionary;
						if (exportDictionary != null)
						{
							string exportState = exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == AspectCollection.DetachAction(3606))
							{
								display = true;
							}
							else if (exportState == AspectCollection.DetachAction(3613))
							{
								display = false;
							}
						}
						break;
				}
			}

			return display;
		}
	}
}
