/*
 * Interprets a page or form content stream for drawing. HandleOperator is called once per operator
 * and keeps a stack of PdfRenderingGraphicsState objects, builds paths in one shared
 * ExtensibleGraphicPath, and passes each painting, clipping, shading, image, form and text step to
 * the callback delegates the owner assigns. Marked-content operators keep a visibility stack
 * checked against optional content groups: hidden content still updates state and text position
 * but is not drawn. Fonts are resolved through a per-parser name cache and a shared cache keyed by
 * object number. Text is placed glyph by glyph into a list that drawText reads. Problems are
 * either added to the shared error list or thrown, depending on ErrorHandling.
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

namespace MivaFen.Render.Uwp
{
	internal partial class RenderingContentParser : PdfContentParser
	{
		/// <summary>
		/// Index of the page, copied into every PdfRenderingError this parser records.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// States popped by Q are kept here so RentGraphicsState can reuse them on the next q
		/// instead of allocating new ones.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Error list owned by the caller and shared with it. Recorded errors are appended, and the
		/// list is never cleared here.
		/// </summary>
		private List<PdfRenderingError> errors;
		private bool concurrentRendering;
		private int threadCount;
		/// <summary>
		/// Optional content configuration. When it is null, IsOptionalContentVisible treats every
		/// layer as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// Selects which usage (view, print or export) decides layer visibility. With AllContent,
		/// marked-content operators skip layer tracking entirely.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open BDC or BMC, each holding the combined visibility at that nesting
		/// level. EMC pops one entry.
		/// </summary>
		private Stack<bool> visibilityStack;
		/// <summary>
		/// Checked by every painting, shading, image and text draw. Text and path state are still
		/// updated while it is false.
		/// </summary>
		private bool isVisible;
		private string uniqueIdentifier;
		/// <summary>
		/// Scratch buffer of 64 values reused by GetWidth and GetVerticalMetrics. Each call
		/// overwrites it, so a value must be read before the next call.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Single path buffer used for the path under construction and for glyph outlines during
		/// text showing. Painting operators reset it, and ShowText clears it afterwards.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Path named by W or W*. It is applied as a clip only by the next painting operator or n,
		/// after any painting, and is dropped by Q.
		/// </summary>
		private ExtensibleGraphicPath pendingClipPath;
		private PdfFillMode clipFillMode;
		/// <summary>
		/// Carried over from the initial state in the second constructor, so nested content
		/// continues the count of its parent.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Running count of BT operators. Each text object stamps its number on the current state.
		/// </summary>
		private int textObjectCount;
		protected PdfImageDecoderContext imageDecoderContext;
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// Passed to the FontLoader calls in LoadFont.
		/// </summary>
		internal PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// The callback delegates below are invoked without a null check, so each one that the
		/// content reaches must be assigned before parsing starts.
		/// </summary>
		internal StrokePathCallback strokePath;
		internal FillPathCallback fillPath;
		internal FillStrokePathCallback fillStrokePath;
		internal ClipPathCallback clipPath;
		internal SaveGraphicsStateCallback saveGraphicsState;
		internal RestoreGraphicsStateCallback restoreGraphicsState;
		internal ShadingRenderHandler paintShading;
		internal SoftMaskCallback applySoftMask;
		internal UpdateGraphicsStateCallback updateGraphicsState;
		internal ImageCallback drawImage;
		internal ImageCallback drawImageMask;
		internal FormXObjectCallback drawForm;
		internal PatternCallback setTilingPattern;
		internal GraphicsStateHandler drawText;
		private Dictionary<string, PdfColorSpace> colorSpaces;
		/// <summary>
		/// Fonts loaded by this parser, keyed by "F:" plus the resource name.
		/// </summary>
		private Dictionary<string, object> fontReferences;
		/// <summary>
		/// Shared with the caller and keyed by the font dictionary's object number, so other
		/// parsers can reuse a loaded font. Fonts with object number 0 are never stored here.
		/// </summary>
		private Dictionary<long, object> fontCache;

		/// <summary>
		/// Starts from a fresh default state. The base class's initial state is popped and replaced
		/// by a PdfRenderingGraphicsState, because the rest of this class casts the top state to
		/// that type.
		/// </summary>
		internal RenderingContentParser(Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool concurrentRendering, int threadCount) : base((PdfContentStreamContainer)null, content)
		{
			this.uniqueIdentifier = Guid.NewGuid().ToString();
			this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());
			// A path passed in is reused after clearing, which lets a caller hand one buffer to
			// successive parsers. Otherwise a new path is made.
			if (path == null)
			{
				this.currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				this.currentPath = path;
				this.currentPath.Clear();
			}
			this.colorSpaces = new Dictionary<string, PdfColorSpace>();
			this.fontReferences = new Dictionary<string, object>();
			this.fontCache = fontCache;
			this.glyphMetrics = new double[64];
			this.clipDepth = 0;
			this.textObjectCount = 0;
			// Default mode. The owner can change it through ErrorHandling before parsing.
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageIndex = pageIndex;
			this.errors = errors;
			this.layerRenderTarget = layerTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isVisible = true;
			this.concurrentRendering = concurrentRendering;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.threadCount = threadCount;
		}

		/// <summary>
		/// Starts nested parsing from an existing state. The state stays on the caller's side: a
		/// pooled copy filled from it goes on the stack, so changes made here do not reach the
		/// caller's object.
		/// </summary>
		internal RenderingContentParser(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerTarget, PdfCosDictionary optionalContentProperties, bool concurrentRendering, int threadCount) : base((PdfContentStreamContainer)null, initialState, content)
		{
			// The pool is created first because RentGraphicsState is called with it a few lines
			// later.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.uniqueIdentifier = Guid.NewGuid().ToString();
			graphicsState.Pop();
			graphicsState.Push(RentGraphicsState(initialState));
			if (path == null)
			{
				this.currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				this.currentPath = path;
				this.currentPath.Clear();
			}
			this.colorSpaces = new Dictionary<string, PdfColorSpace>();
			this.fontReferences = new Dictionary<string, object>();
			this.fontCache = fontCache;
			this.glyphMetrics = new double[64];
			// Clip depth and text object numbering continue from the parent's state instead of
			// starting again at zero.
			this.clipDepth = initialState.ClipDepth;
			this.textObjectCount = initialState.TextObjectNumber;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageIndex = pageIndex;
			this.errors = errors;
			this.layerRenderTarget = layerTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();
			this.isVisible = true;
			this.concurrentRendering = concurrentRendering;
			this.threadCount = threadCount;
		}

		/// <summary>
		/// Exposed so a caller can read or carry the depth across nested parsers.
		/// </summary>
		internal int ClipDepth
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
		/// Lets a caller carry text object numbering on after this parser finishes.
		/// </summary>
		internal int TextObjectCount
		{
			get
			{
				return textObjectCount;
			}
			set
			{
				textObjectCount = value;
			}
		}

		/// <summary>
		/// Passed to PdfImageDecoder.Decode and HandleInlineImage for every image this parser
		/// decodes.
		/// </summary>
		internal PdfImageDecoderContext ImageDecoderContext
		{
			get
			{
				return imageDecoderContext;
			}
			set
			{
				imageDecoderContext = value;
			}
		}

		internal PdfRenderingErrorHandling ErrorHandling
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
		/// Returns a state copied from source, either a pooled object or a new one.
		/// UpdateFromGraphicsState overwrites the reused object, so no values from its earlier use
		/// are left visible.
		/// </summary>
		private PdfRenderingGraphicsState RentGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState state;
			if (graphicsStatePool.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = graphicsStatePool.Pop();
			}
			state.UpdateFromGraphicsState(source);
			return state;
		}

		/// <summary>
		/// Called after every painting operator and n. It also drops any pending clip.
		/// </summary>
		private void ResetPath()
		{
			currentPath.Reset();
			pendingClipPath = null;
		}

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from index 1 onward, so an operator
		/// with two numbers uses indexes 1 and 2. Marked-content visibility is updated first, then
		/// the operator's own branch runs. Painting branches test isVisible, while state-changing
		/// branches always run.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Operators whose operand shape fails IsValidOperator are handled here and never reach
			// the branches below. The error is recorded before the mode decides whether to throw.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string text = string.Format("Invalid page content. Incorrect operator definition. Op: {0}; Double operands: {1}; Object operands: {2}", op, doubleOperands[0], objectOperands.Count);
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(text);
				}
				PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, text);
				errors.Add(error);
				if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
				return;
			}
			// Marked content is handled in its own if chain, so BDC, BMC and EMC also fall through
			// to the second chain below. They match none of its branches and cause nothing
			// further.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Layer tracking runs only when a render target is set. Otherwise isVisible
				// stays true and everything is drawn.
				if (layerRenderTarget != PdfLayerRenderTarget.AllContent)
				{
					bool layerVisible = true;
					// Only "/OC <name>" sequences are checked against layers. Any other BDC keeps
					// the enclosing visibility, so the matching EMC still pops a value that pairs
					// with this one.
					if (objectOperands.Count > 1)
					{
						PdfCosName tagName = objectOperands[0] as PdfCosName;
						if (tagName != null && tagName.Value == "/OC")
						{
							PdfCosName propertyName = objectOperands[1] as PdfCosName;
							if (propertyName != null)
							{
								// The property name is resolved through the current container's
								// resources. An unknown name leaves layerVisible true.
								PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
								if (properties != null)
								{
									layerVisible = IsOptionalContentVisible(properties, layerRenderTarget);
								}
							}
						}
					}
					// Visibility combines with the enclosing level, so a visible layer inside a
					// hidden one stays hidden. The combined value is pushed.
					isVisible = layerVisible & isVisible;
					visibilityStack.Push(isVisible);
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC carries no layer, so it pushes the enclosing value unchanged. This keeps the
				// stack paired with its EMC. isVisible is not changed.
				if (layerRenderTarget != PdfLayerRenderTarget.AllContent)
				{
					// An empty stack counts as visible.
					visibilityStack.Push(visibilityStack.Count > 0 ? visibilityStack.Peek() : true);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent && layerRenderTarget != PdfLayerRenderTarget.AllContent)
			{
				// An extra EMC on an empty stack is ignored, and visibility then falls back to
				// true.
				if (visibilityStack.Count > 0)
				{
					visibilityStack.Pop();
				}
				// After EMC, visibility is taken from the top entry, which already includes the
				// enclosing levels.
				isVisible = visibilityStack.Count > 0 ? visibilityStack.Peek() : true;
			}
			// q pushes a pooled copy of the current state. The saveGraphicsState callback receives
			// the new top, which starts equal to the saved one.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.SaveGraphicsState2)
			{
				PdfGraphicsState current = graphicsState.Peek();
				graphicsState.Push(RentGraphicsState(current as PdfRenderingGraphicsState));
				saveGraphicsState.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// A clip set by W but not yet applied does not survive a restore.
				pendingClipPath = null;
				// The bottom state is never popped. An unmatched Q is an error instead.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState restored = graphicsState.Peek();
					graphicsState.Pop();
					// Popped states go to graphicsStatePool so that RentGraphicsState can reuse them
					// on the next q instead of allocating new ones.
					graphicsStatePool.Push(restored as PdfRenderingGraphicsState);
					restored = graphicsState.Peek();
					// The callback receives the state that is current after the restore.
					restoreGraphicsState.Invoke(restored as PdfRenderingGraphicsState);
				}
				else
				{
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException("Invalid page content. Too many restore graphics state operations");
					}
					PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, "Invalid page content. Too many restore graphics state operations");
					errors.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// Parameters are written into the current state, so a later Q undoes them.
				PdfCosName stateName = objectOperands[0] as PdfCosName;
				ApplyExtendedGraphicsState(stateName, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				SetStrokeColorSpace(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				SetFillColorSpace(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// The array length follows the current color space, so a color space must already
				// be set. For example, with DeviceRGB three operands are copied from index 1.
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.StrokeColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				PdfGraphicsState state = graphicsState.Peek();
				if (state.StrokeColorSpace != null)
				{
					// With a Pattern color space the operand names a pattern resource. Its name is
					// stored as the color space ID, and the pattern type selects tiling or shading
					// handling.
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
							if (patternType == 1)
							{
								// Paint type 2 patterns take their color from the operands. Four
								// values are copied whatever the underlying space is.
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2)
								{
									double[] array = new double[4];
									Array.Copy(doubleOperands, 1, array, 0, array.Length);
									state.StrokeColor = array;
								}
								// The true argument marks this as the stroke side. The fill branch
								// below passes false.
								setTilingPattern.Invoke(pattern, state as PdfRenderingGraphicsState, true, ancestors);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).StrokePattern.Shading = GetShading(state, pattern);
							}
						}
					}
					else
					{
						// When no color space is set, this branch is not reached because of the
						// null check above, and SCN is ignored.
						double[] array = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, array, 0, array.Length);
						state.StrokeColor = array;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.FillColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				PdfGraphicsState state = graphicsState.Peek();
				if (state.FillColorSpace != null)
				{
					// Mirrors the stroke branch above, but for the fill color and FillPattern.
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0d);
							if (patternType == 1)
							{
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1d) == 2)
								{
									double[] array = new double[4];
									Array.Copy(doubleOperands, 1, array, 0, array.Length);
									state.FillColor = array;
								}
								setTilingPattern.Invoke(pattern, state as PdfRenderingGraphicsState, false, ancestors);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).FillPattern.Shading = GetShading(state, pattern);
							}
						}
					}
					else
					{
						double[] array = new double[state.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, array, 0, array.Length);
						state.FillColor = array;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				// The device color space is set first so the component count used below is 3 for
				// RGB. The CMYK and gray branches use 4 and 1 the same way.
				SetStrokeColorSpace(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.StrokeColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				SetFillColorSpace(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.FillColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				SetStrokeColorSpace(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.StrokeColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				SetFillColorSpace(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.FillColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				SetStrokeColorSpace(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.StrokeColor = array;
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				SetFillColorSpace(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] array = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, array, 0, array.Length);
				state.FillColor = array;
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// The six operands form a matrix that is multiplied into the current state's CTM
				// in place. Later q/Q copies preserve the earlier value.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				graphicsState.Peek().CTM.Multiply(matrix, false);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo)
			{
				// MoveToOrReplace is used for m and for the rectangle start.
				currentPath.MoveToOrReplace(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.LineTo)
			{
				currentPath.LineTo(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				// For x 10, y 20, width 30 and height 40, the corners are (10,20), (40,20),
				// (40,60) and (10,60). The subpath is closed, and the pen returns to (10,20) for
				// any following segment.
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];
				currentPath.MoveToOrReplace(x, y);
				currentPath.LineTo(x + width, y);
				currentPath.LineTo(x + width, y + height);
				currentPath.LineTo(x, y + height);
				currentPath.ClosePath();
				currentPath.MoveTo(x, y);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				currentPath.CurveTo(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo)
			{
				currentPath.CurveToV(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.YCurveTo)
			{
				currentPath.CurveToY(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				currentPath.ClosePath();
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// n paints nothing but still applies a pending W or W* clip.
				if (pendingClipPath != null)
				{
					clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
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
				graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				state.DashPattern = CosArrayConverter.ToDoubleArray(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				// The pending clip is applied after the stroke, so the clip limits later drawing
				// and not this stroke. When hidden, ResetPath drops the pending clip without
				// applying it. The other painting branches below follow the same pattern.
				if (isVisible)
				{
					strokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				if (isVisible)
				{
					// s closes the path before stroking, and only when visible. A hidden path is
					// discarded either way.
					currentPath.ClosePath();
					strokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2)
			{
				if (isVisible)
				{
					// f and F both fill with the nonzero winding rule.
					fillPath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillOddEven)
			{
				if (isVisible)
				{
					// f* fills with the even-odd rule.
					fillPath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke)
			{
				if (isVisible)
				{
					// b closes the path before the combined fill and stroke with nonzero winding.
					currentPath.ClosePath();
					fillStrokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				if (isVisible)
				{
					// b* closes the path before the combined fill and stroke with even-odd
					// filling.
					currentPath.ClosePath();
					fillStrokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke)
			{
				if (isVisible)
				{
					// B fills with nonzero winding and strokes without closing.
					fillStrokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				if (isVisible)
				{
					// B* fills with even-odd and strokes without closing.
					fillStrokePath.Invoke(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					if (pendingClipPath != null)
					{
						clipPath.Invoke(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clipFillMode, false);
						pendingClipPath = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero)
			{
				// When the path is a single coordinate pair whose first operator code is 0, a line
				// back to that point is added and the path closed, giving a closed degenerate path
				// to clip with.
				if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
				{
					currentPath.LineTo(currentPath.Points[currentPath.PointsStart], currentPath.Points[currentPath.PointsStart + 1]);
					currentPath.ClosePath();
				}
				// The path is only recorded. The clip takes effect when the following painting
				// operator or n runs.
				pendingClipPath = currentPath;
				clipFillMode = PdfFillMode.NonZeroWinding;
			}
			else if (op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// The same single-point case under W* returns without changing the pending clip or
				// fill mode.
				if (currentPath.PointsCount == 2 && currentPath.Operators[currentPath.OperatorsStart] == 0)
				{
					return;
				}
				pendingClipPath = currentPath;
				clipFillMode = PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (isVisible)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					// Resolves the named shading with the current CTM and passes it to
					// paintShading.
					GraphicShading shading = GetShading(graphicsState.Peek(), shadingName);
					paintShading.Invoke(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
				}
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Hidden XObjects are skipped before any lookup, so no missing-object errors are
				// recorded for them.
				if (!isVisible)
				{
					return;
				}
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;
				PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
				if (xObject == null)
				{
					// In the Ignore and Continue modes the error is recorded and drawing of this
					// XObject stops.
					switch (errorHandling)
					{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("XObject " + xObjectName.Value + " could not be found");
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError missingError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, "XObject " + xObjectName.Value + " could not be found");
						errors.Add(missingError);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(missingError.Message);
						}
						break;
					}
					return;
				}
				// The resource must be a stream. A dictionary or other object is reported and
				// skipped.
				PdfCosStream xObjectStream = xObject as PdfCosStream;
				if (xObjectStream == null)
				{
					switch (errorHandling)
					{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("XObject " + xObjectName.Value + " is not a stream object");
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError typeError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidObjectType, "XObject " + xObjectName.Value + " is not a stream object");
						errors.Add(typeError);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(typeError.Message);
						}
						break;
					}
					return;
				}
				// Empty stream data is reported. Processing then continues to the subtype check
				// below.
				if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0L)
				{
					switch (errorHandling)
					{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("Missing data for XObject " + xObjectName.Value);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError dataError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, "Missing data for XObject " + xObjectName.Value);
						errors.Add(dataError);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(dataError.Message);
						}
						break;
					}
				}
				// XObjects without a Subtype name, or with a subtype other than Image or Form,
				// draw nothing.
				PdfCosName subtype = xObjectStream[PdfNames.Subtype] as PdfCosName;
				if (subtype == null)
				{
					return;
				}
				if (subtype.Value == "/Image")
				{
					PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, false, imageDecoderContext);
					if (image != null && image.ImageStream != null)
					{
						// Image masks use drawImageMask, with true passed to the surface. Ordinary
						// images use drawImage with false.
						if (image.IsImageMask)
						{
							drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							return;
						}
						drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						return;
					}
					// Reached when decoding returned null or no image stream.
					switch (errorHandling)
					{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException("Data for XObject " + xObjectName.Value + " could not be decoded");
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError decodeError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, "Data for XObject " + xObjectName.Value + " could not be decoded");
						errors.Add(decodeError);
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(decodeError.Message);
						}
						break;
					}
					return;
				}
				if (subtype.Value == "/Form")
				{
					// The form's Parent entry is set to this content's container only for the
					// drawForm call and then cleared to null. The ancestors set is passed through
					// with it.
					xObjectStream[PdfNames.Parent] = (PdfCosObject)(context as PdfContentStreamContainer).ContentStreamContainer;
					drawForm.Invoke(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors);
					xObjectStream[PdfNames.Parent] = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The image data is read from the content stream itself, so this runs even when
				// the image is not drawn.
				PdfVisualImage inlineImage = HandleInlineImage(context as PdfContentStreamContainer, (PdfCosDictionary)null, true, imageDecoderContext);
				if (!isVisible)
				{
					return;
				}
				// The same mask and decode-failure handling as for image XObjects.
				if (inlineImage != null && inlineImage.ImageStream != null)
				{
					if (inlineImage.IsImageMask)
					{
						drawImageMask.Invoke(new GraphicImage(new ImageRenderingSurface(inlineImage, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
						return;
					}
					drawImage.Invoke(new GraphicImage(new ImageRenderingSurface(inlineImage, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
					return;
				}
				switch (errorHandling)
				{
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidDataException("Data for inline image could not be decoded");
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					PdfRenderingError inlineError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingImageData, "Data for inline image could not be decoded");
					errors.Add(inlineError);
					if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidDataException(inlineError.Message);
					}
					break;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// BT numbers the text object and resets the text matrices to identity. Tm and Tlm
				// refer to the same matrix object afterwards.
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				textObjectCount++;
				textState.TextObjectNumber = textObjectCount;
				textState.Tm = new PdfMatrix();
				textState.Tlm = textState.Tm;
				textState.CumulativeMatrix = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// Glyph outlines gathered for clipping text modes are applied as one nonzero clip
				// at ET. The final true marks it as a text clip. The outline is then cleared so it
				// is not applied twice.
				if (textState.TextMaskGlyphsOutline != null)
				{
					clipPath.Invoke(textState.TextMaskGlyphsOutline, textState, PdfFillMode.NonZeroWinding, true);
					textState.TextMaskGlyphsOutline = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				// Tm and Tlm share the new matrix, while CumulativeMatrix gets a copy. Glyph
				// advances move only the copy, so the line start is kept.
				PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				textState.Tm = textMatrix;
				textState.Tlm = textMatrix;
				textState.CumulativeMatrix = new PdfMatrix(textMatrix);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				// Tz is given as a percentage and stored as a factor. For example, 150 becomes
				// 1.5.
				graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// Td translates the line matrix in place, then both Tm and CumulativeMatrix get
				// copies of it. Advances made during text showing never move Tlm.
				textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				textState.Tm = new PdfMatrix(textState.Tlm);
				textState.CumulativeMatrix = new PdfMatrix(textState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// TD also sets leading to the negated y offset. For example, an offset of -14
				// stores a leading of 14, so a later T* moves down 14.
				textState.TextLeading = -doubleOperands[2];
				textState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				textState.Tm = new PdfMatrix(textState.Tlm);
				textState.CumulativeMatrix = new PdfMatrix(textState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// T* moves to the next line by the current leading.
				textState.Tlm.Translate(0.0, -textState.TextLeading);
				textState.Tm = new PdfMatrix(textState.Tlm);
				textState.CumulativeMatrix = new PdfMatrix(textState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// The font is resolved before the size is stored. A font that cannot be resolved
				// leaves Font null, and text shows then do nothing.
				textState.Font = LoadFont(textState, fontName);
				textState.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2)
			{
				ShowText(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// The ' operator starts a new line exactly as T* does before showing its string.
				textState.Tlm.Translate(0.0, -textState.TextLeading);
				textState.Tm = new PdfMatrix(textState.Tlm);
				textState.CumulativeMatrix = new PdfMatrix(textState.Tlm);
				ShowText(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				PdfRenderingGraphicsState textState = (PdfRenderingGraphicsState)graphicsState.Peek();
				// The " operator takes word spacing from operand 1 and character spacing from
				// operand 2, moves to the next line, then shows the string.
				textState.WordSpacing = doubleOperands[1];
				textState.CharacterSpacing = doubleOperands[2];
				textState.Tlm.Translate(0.0, -textState.TextLeading);
				textState.Tm = new PdfMatrix(textState.Tlm);
				textState.CumulativeMatrix = new PdfMatrix(textState.Tlm);
				ShowText(objectOperands[0]);
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				string text = "Invalid token in page content stream";
				switch (errorHandling)
				{
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(text);
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
				{
					PdfRenderingError tokenError = new PdfRenderingError(pageIndex, PdfRenderingErrorType.InvalidPageContentToken, text);
					errors.Add(tokenError);
					if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
					{
						throw new PdfInvalidPageContentException(text);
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
		/// Resolves the color space name against the container's resources and updates the current
		/// state through the base class helper.
		/// </summary>
		private void SetStrokeColorSpace(PdfCosName colorSpaceName)
		{
			HandleSetStrokeColorSpace(graphicsState.Peek(), (context as PdfContentStreamContainer).ContentStreamContainer, colorSpaceName);
		}

		private void SetFillColorSpace(PdfCosName colorSpaceName)
		{
			HandleSetFillColorSpace(graphicsState.Peek(), (context as PdfContentStreamContainer).ContentStreamContainer, colorSpaceName);
		}

		/// <summary>
		/// Applies a named ExtGState resource to the given state. Every numeric key falls back to
		/// the state's current value, so absent keys leave fields unchanged. An unknown name
		/// changes nothing.
		/// </summary>
		private void ApplyExtendedGraphicsState(PdfCosName stateName, PdfGraphicsState state)
		{
			PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
			if (extGState == null)
			{
				return;
			}
			state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
			state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
			state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
			state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
			state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
			state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
			// An SMask dictionary builds a new soft mask. The name /None clears it. Any other
			// value leaves the existing mask in place.
			PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
			if (softMask != null)
			{
				(state as PdfRenderingGraphicsState).SoftMask = GraphicSoftMask.CreateFromCosDictionary(softMask, threadCount);
			}
			else
			{
				PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
				if (softMaskName != null && softMaskName.Value == "/None")
				{
					(state as PdfRenderingGraphicsState).SoftMask = null;
				}
			}
			// applySoftMask is called after every resolved ExtGState, whether or not SMask was
			// present.
			applySoftMask.Invoke(state as PdfRenderingGraphicsState);
			try
			{
				// The default is the current blend mode as a name, so a missing BM key parses back
				// to the same mode. /Compatible is treated as /Normal.
				string text = extGState.GetKeyValueAsString(PdfNames.BM, "/" + state.BlendMode.ToString());
				if (text == "/Compatible")
				{
					text = "/Normal";
				}
				// The leading slash is removed and the name parsed case-insensitively. An unknown
				// name throws into the empty catch, and then updateGraphicsState is not called for
				// this ExtGState.
				state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), text.Substring(1), true);
				updateGraphicsState.Invoke(state as PdfRenderingGraphicsState);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Resolves a shading resource by name. An unknown name gives a null dictionary and so a
		/// null shading.
		/// </summary>
		private GraphicShading GetShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return GetShading(state, shadingDictionary);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a shading pattern. A dictionary with a
		/// PatternType key is treated as a pattern: its Matrix is read, and its nested Shading is
		/// used. Returns null when no shading dictionary is found or creation fails.
		/// </summary>
		private GraphicShading GetShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						double[] values = CosArrayConverter.ToDoubleArray(matrixArray);
						// The first six numbers of the Matrix array are used. Any further entries
						// are ignored.
						patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shadingDictionary != null)
				{
					shading = GraphicShading.CreateFromCosShading(shadingDictionary, threadCount);
				}
			}
			if (shading != null)
			{
				// A pattern matrix becomes both Matrix and CTM of the shading. Without one, the
				// shading gets an identity Matrix and a copy of the current CTM, so later cm
				// operators do not change it.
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

		private LoadedFont LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			LoadedFont font = null;
			string fontKey = "F:" + fontName.Value;
			long objectNumber = 0L;
			PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
			// A missing font resource is recorded according to the mode, then replaced by a
			// built-in Helvetica Type1 dictionary with WinAnsi encoding so text can still be
			// drawn.
			if (fontDictionary == null)
			{
				string text = "Font " + fontName.Value + " cannot be found";
				switch (errorHandling)
				{
				case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					throw new PdfInvalidPageContentException(text);
				case PdfRenderingErrorHandling.ThrowException:
				case PdfRenderingErrorHandling.IgnorePageContentErrors:
				case PdfRenderingErrorHandling.IgnoreAllErrors:
				case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
				case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					PdfRenderingError error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.MissingObject, text);
					errors.Add(error);
					if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(text);
					}
					break;
				}
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
			}
			else
			{
				// Only dictionaries that are PdfCosDictionaryContainer carry an object number.
				// Others keep 0, which keeps them out of the shared cache.
				PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
				if (container != null)
				{
					objectNumber = container.OriginalObjectNumber;
				}
			}
			state.FontDictionary = fontDictionary;
			// Lookup order: this parser's cache by resource name, then the shared cache by object
			// number, then a fresh load.
			if (fontReferences.ContainsKey(fontKey))
			{
				font = (LoadedFont)fontReferences[fontKey];
			}
			else if (objectNumber != 0L && fontCache.ContainsKey(objectNumber))
			{
				font = (LoadedFont)fontCache[objectNumber];
			}
			else
			{
				PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
				// The subtype chooses the loader. Type0 loads as a composite font and Type3 as a
				// Type3 font. Type1, MMType1, TrueType and any other subtype load as simple fonts.
				if (subtype != null)
				{
					if (subtype.Value == "/Type0")
					{
						font = FontLoader.LoadCompositeFont(fontDictionary, fontSubstitution);
					}
					else if (subtype.Value == "/Type1")
					{
						font = FontLoader.LoadSimpleFont(fontDictionary, fontSubstitution);
					}
					else if (subtype.Value == "/MMType1")
					{
						font = FontLoader.LoadSimpleFont(fontDictionary, fontSubstitution);
					}
					else if (subtype.Value == "/TrueType")
					{
						font = FontLoader.LoadSimpleFont(fontDictionary, fontSubstitution);
					}
					else if (subtype.Value == "/Type3")
					{
						font = FontLoader.LoadType3Font(fontDictionary);
					}
					else
					{
						font = FontLoader.LoadSimpleFont(fontDictionary, fontSubstitution);
					}
				}
				else if (charProcs != null)
				{
					font = FontLoader.LoadType3Font(fontDictionary);
				}
				else if (descendantFonts != null)
				{
					font = FontLoader.LoadCompositeFont(fontDictionary, fontSubstitution);
				}
				else
				{
					font = FontLoader.LoadSimpleFont(fontDictionary, fontSubstitution);
				}
				// A null result is not cached, so the next Tf with the same name tries to load
				// again.
				if (font != null)
				{
					fontReferences[fontKey] = font;
					if (objectNumber != 0L)
					{
						fontCache[objectNumber] = font;
					}
				}
			}
			return font;
		}

		/// <summary>
		/// Shows a Tj string or a TJ array using the current font. With no font it does nothing,
		/// and the text position is not moved.
		/// </summary>
		private void ShowText(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
			if (state.Font == null)
			{
				return;
			}
			// Each show operation starts a new glyph list. drawText reads it after all strings
			// are placed.
			state.TextMaskGlyphs = new List<GlyphDisplayContext>();
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray items = textOperand as PdfCosArray;
				int index = 0;
				while (index < items.Length)
				{
					// TJ items other than strings and numbers are skipped.
					if (items[index].Type == PdfCosObjectType.String)
					{
						ShowString(state, (PdfCosString)items[index]);
					}
					else if (items[index].Type == PdfCosObjectType.Number)
					{
						// A TJ number is in thousandths of the font size and moves backward. For
						// example, 250 at size 12 gives an offset of -3, before horizontal
						// scaling.
						AdvanceText(state, -((PdfCosNumber)items[index]).Value * state.FontSize * 0.001);
					}
					index++;
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString text = textOperand as PdfCosString;
				ShowString(state, text);
			}
			// Hidden text moves the text position like shown text but is not drawn.
			if (isVisible)
			{
				drawText.Invoke(state);
			}
			// Glyph outlines were built into currentPath, so it is cleared so that the next path
			// operator starts from an empty path.
			currentPath.Clear();
		}

		/// <summary>
		/// Splits the string into character codes using the font's encoding. Codes are one or more
		/// bytes, and position advances by the length each read reports.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] bytes = text.BinaryValue;
			int position = 0;
			int charCode = 0;
			int byteCount = 0;
			int glyphCode = -1;
			while (position < bytes.Length)
			{
				charCode = state.Font.Encoding.ReadCode(bytes, position, out byteCount);
				glyphCode = state.Font.Encoding.Lookup(charCode);
				// A negative lookup result means no glyph. Nothing is shown, but the bytes are
				// still consumed.
				if (glyphCode >= 0)
				{
					ShowGlyph(state, glyphCode);
				}
				// Word spacing is added only for the single-byte code 32. A multi-byte code 32
				// gets no word spacing.
				if (charCode == 32 && byteCount == 1)
				{
					AdvanceText(state, state.WordSpacing);
				}
				position += byteCount;
			}
		}

		/// <summary>
		/// Horizontal fonts move along x with horizontal scaling applied. Vertical fonts move along
		/// y without scaling.
		/// </summary>
		private void AdvanceText(PdfRenderingGraphicsState state, double offset)
		{
			if (state.Font.IsHorizontal)
			{
				state.CumulativeMatrix.Translate(offset * state.HorizontalScaling, 0.0);
				return;
			}
			state.CumulativeMatrix.Translate(0.0, offset);
		}

		/// <summary>
		/// Places one glyph and advances CumulativeMatrix past it. The glyph's position is taken
		/// from the translation of CumulativeMatrix times the font matrix.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			// The font matrix scales by size, applies horizontal scaling on x and text rise on y.
			// For size 12, scaling 1 and rise 2 it is [12 0 0 12 0 2].
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0.0, 0.0, state.FontSize, 0.0, state.TextRise);
			int glyphIndex = state.Font.MapToGlyph(code);
			PdfMatrix savedMatrix = null;
			// When IsHorizontal is false, glyphs are placed relative to a vertical origin. The position
			// is saved, moved back by that origin, and restored after the glyph so the origin
			// shift does not build up from one glyph to the next.
			if (!state.Font.IsHorizontal)
			{
				savedMatrix = new PdfMatrix(state.CumulativeMatrix);
				state.Font.GetVerticalMetrics(code, glyphMetrics);
				// Metric entries 3 and 4 are in thousandths of the font size. For example, a value
				// of 500 at size 12 gives an offset of 6.
				double originX = glyphMetrics[3] * 0.001;
				double originY = glyphMetrics[4] * 0.001;
				double offsetX = originX * state.FontSize;
				double offsetY = originY * state.FontSize;
				state.CumulativeMatrix.Translate(-offsetX, -offsetY);
			}
			PdfMatrix glyphMatrix = new PdfMatrix(state.CumulativeMatrix);
			glyphMatrix.Multiply(fontMatrix);
			// Only the first glyph of a show operation sets TextRenderingMatrix. Its translation is
			// zeroed so that only the rotation, scale and skew of the run are kept.
			if (state.TextMaskGlyphs.Count == 0)
			{
				state.TextRenderingMatrix = new PdfMatrix(glyphMatrix);
				state.TextRenderingMatrix.TX = 0.0;
				state.TextRenderingMatrix.TY = 0.0;
			}
			// Every glyph is recorded with its glyph index and device position, including glyphs
			// that get no outline.
			GlyphDisplayContext glyphContext = new GlyphDisplayContext();
			glyphContext.GlyphIndex = glyphIndex;
			glyphContext.X = glyphMatrix.TX;
			glyphContext.Y = glyphMatrix.TY;
			state.TextMaskGlyphs.Add(glyphContext);
			// glyphMetrics[2] holds the width in thousandths after GetWidth.
			state.Font.GetWidth(code, glyphMetrics);
			double glyphWidth = glyphMetrics[2];
			// Type3 glyphs get no outline here. For other fonts, a code 32 that maps to glyph
			// index 0 in WinAnsiEncoding is also skipped, so spaces do not produce an outline.
			if (state.Font.FontInfo.FontProgram.ProgramType != FontProgramType.Type3)
			{
				if (code != 32 || glyphIndex != 0 || state.Font.Encoding.Name != "/WinAnsiEncoding")
				{
					// For the Symbol base font, the width passed to GetGlyph is 0. The advance
					// below still uses the metric width.
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == "/Symbol")
					{
						glyphWidth = 0.0;
					}
					// The shared path is reset before GetGlyph because the outline is built
					// into currentPath.
					currentPath.Clear();
					GlyphDefinition glyph = state.Font.FontInfo.FontProgram.GetGlyph(glyphIndex, state.Font, glyphWidth, currentPath);
					glyphContext.VectorGlyph = glyph;
				}
			}
			if (state.Font.IsHorizontal)
			{
				// For width 500, size 10, character spacing 1 and scaling 1, the advance is (5 +
				// 1) * 1 = 6.
				double advance = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.CumulativeMatrix.Translate(advance, 0.0);
				return;
			}
			state.Font.GetVerticalMetrics(code, glyphMetrics);
			// The vertical advance uses a freshly fetched metric because GetWidth may have
			// overwritten the buffer. Horizontal scaling is not applied to it.
			double verticalAdvance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;
			// The matrix saved before the origin shift is restored, so only the vertical advance
			// remains from this glyph.
			state.CumulativeMatrix = savedMatrix;
			state.CumulativeMatrix.Translate(0.0, verticalAdvance);
		}

		/// <summary>
		/// Decides whether an OCG or OCMD dictionary is visible for the target. Dictionaries of any
		/// other type, and all content when no optional content configuration is set, count as
		/// visible.
		/// </summary>
		internal bool IsOptionalContentVisible(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool result = true;
			if (optionalContentProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == "/OCG")
				{
					result = IsGroupVisible(properties, target);
				}
				else if (type == "/OCMD")
				{
					// OCGs may be a single dictionary instead of an array. It is wrapped in a
					// one-element array so both forms take the same path.
					PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
					if (groups == null)
					{
						PdfCosDictionary singleGroup = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (singleGroup != null)
						{
							groups = new PdfCosArray();
							groups.Add(singleGroup);
						}
					}
					if (groups != null)
					{
						List<bool> states = new List<bool>();
						for (int i = 0; i < groups.Length; i++)
						{
							// An entry that is not a dictionary is skipped.
							PdfCosDictionary group = groups[i] as PdfCosDictionary;
							if (group != null)
							{
								states.Add(IsGroupVisible(group, target));
							}
						}
						bool[] array = states.ToArray();
						// The policy defaults to /AnyOn. With groups on and off, AllOn gives
						// false, AnyOn true, AllOff false and AnyOff true. With no groups, AllOn
						// and AllOff give true while AnyOn and AnyOff give false. An unknown
						// policy leaves the result true.
						string policy = properties.GetKeyValueAsString(PdfNames.P, "/AnyOn");
						if (policy == "/AllOn")
						{
							result = true;
							for (int j = 0; j < array.Length; j++)
							{
								result &= array[j];
							}
						}
						else if (policy == "/AnyOn")
						{
							result = false;
							for (int k = 0; k < array.Length; k++)
							{
								result |= array[k];
							}
						}
						else if (policy == "/AllOff")
						{
							result = false;
							for (int l = 0; l < array.Length; l++)
							{
								result |= array[l];
							}
							result = !result;
						}
						else if (policy == "/AnyOff")
						{
							result = true;
							for (int m = 0; m < array.Length; m++)
							{
								result &= array[m];
							}
							result = !result;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Starts from the group's own ViewState entry, where only /ON counts as visible. The View
		/// usage entry then overrides it. For the Print and Export targets, their usage entry
		/// overrides last. Any value other than /ON or /OFF leaves the earlier result.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			// AllContent shows every group without reading any entries.
			if (target == PdfLayerRenderTarget.AllContent)
			{
				return true;
			}
			bool result = group.GetKeyValueAsString(PdfNames.ViewState, "") == "/ON";
			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == "/ON")
					{
						result = true;
					}
					else if (viewState == "/OFF")
					{
						result = false;
					}
				}
				// Targets other than Print and Export use only the view setting.
				switch (target)
				{
				case PdfLayerRenderTarget.Print:
				{
					PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
					if (print != null)
					{
						string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
						if (printState == "/ON")
						{
							result = true;
						}
						else if (printState == "/OFF")
						{
							result = false;
						}
					}
					break;
				}
				case PdfLayerRenderTarget.Export:
				{
					PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
					if (export != null)
					{
						string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
						if (exportState == "/ON")
						{
							result = true;
						}
						else if (exportState == "/OFF")
						{
							result = false;
						}
					}
					break;
				}
				}
			}
			return result;
		}
	}
}
