/*
 * Interprets a PDF content stream one operator at a time, keeping a stack of rendering graphics
 * states and one path under construction, and hands each finished drawing action to callback
 * fields that this class invokes but never assigns. The base parser calls HandleOperator for every
 * operator. Path operators add to the shared path; painting operators consume it and then apply
 * any clip recorded by an earlier clip operator; text-show operators turn character codes into
 * positioned glyph records on the top state. Marked-content sections are tracked on a visibility
 * stack, so hidden content is skipped while its state changes still apply. Fonts are cached per
 * converter by resource name and across converters by object number, and errors are thrown or
 * appended to the shared error list according to the current error-handling mode.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;

namespace SeldaZo
{
	internal partial class DirectoryConverter : PdfContentParser
	{
		/// <summary>
		/// Page number stamped on every PdfRenderingError this converter records.
		/// </summary>
		private int previousName;
		/// <summary>
		/// Pool of graphics state objects popped by restore operators; UnregisterDrive takes one
		/// from here before it allocates a new one.
		/// </summary>
		private Stack <PdfRenderingGraphicsState> nextLog;
		/// <summary>
		/// Error list owned by the caller; recoverable errors are appended here instead of thrown,
		/// depending on nextPath.
		/// </summary>
		private List <PdfRenderingError> versionList;
		private bool lockAvailable;
		/// <summary>
		/// Level passed through to soft mask and shading construction.
		/// </summary>
		private int lockInstance;
		/// <summary>
		/// When null, ReplaceClient treats every marked-content section as visible.
		/// </summary>
		private PdfCosDictionary rootValues;
		/// <summary>
		/// Layer render target; when it is All, marked-content visibility tracking is skipped
		/// entirely and outputDisposed stays true.
		/// </summary>
		private PdfLayerRenderTarget outputLength;
		/// <summary>
		/// One entry per open marked-content section, holding the effective visibility inside it,
		/// already combined with the enclosing sections.
		/// </summary>
		private Stack <bool> wrapperMap;
		/// <summary>
		/// Effective visibility of the current content; painting, shading, XObject and text-show
		/// operators do nothing while it is false.
		/// </summary>
		private bool outputDisposed;
		private string fontCollection;
		/// <summary>
		/// Scratch buffer of 64 values that the font's RemoveStore and ListPackage fill with
		/// per-glyph metrics; each call overwrites it, so a value must be read before the next
		/// call.
		/// </summary>
		private double[] queryInitialized;
		/// <summary>
		/// Path built by the path construction operators; it is also lent to glyph outline
		/// generation in BatchBuildActivator.
		/// </summary>
		private ExtensibleGraphicPath keywordsSet;
		/// <summary>
		/// Path captured by a clip operator and waiting for the next path-ending operator; null
		/// when no clip is pending.
		/// </summary>
		private ExtensibleGraphicPath colorEnabled;
		/// <summary>
		/// Fill rule to use for the pending clip held in colorEnabled.
		/// </summary>
		private PdfFillMode currentNode;
		/// <summary>
		/// Exposed as RebuildConfig; the nested constructor seeds it from the parent state's
		/// ClipDepth.
		/// </summary>
		private int idList;
		/// <summary>
		/// Counter incremented on each BeginText and stored into the state's ConnectOutline; the
		/// nested constructor continues from the parent's value.
		/// </summary>
		private int fontMap;
		protected PdfImageDecoderContext userDataDisposed;
		/// <summary>
		/// Error-handling mode; both constructors default it to IgnorePageContentErrors.
		/// </summary>
		private PdfRenderingErrorHandling nextPath;
		/// <summary>
		/// Font substitution passed to the font factories in CheckComponent.
		/// </summary>
		internal PdfFontSubstitution childWrapper;
		/// <summary>
		/// Callback for stroked paths; it and the callbacks below must be set before parsing
		/// reaches the operators that invoke them.
		/// </summary>
		internal PageStack managerSet;
		/// <summary>
		/// Callback for filled paths, given the fill rule.
		/// </summary>
		internal CommandResolver addressSet;
		/// <summary>
		/// Callback for fill-and-stroke paths, given the fill rule.
		/// </summary>
		internal WindowEditor parentCancel;
		/// <summary>
		/// Callback for clip paths: the pending clip after a path-ending operator, and the
		/// DisconnectProject path at EndText.
		/// </summary>
		internal ProjectSite fontAvailable;
		/// <summary>
		/// Callback given the new top state after a save operator.
		/// </summary>
		internal ActionTree firstOptions;
		/// <summary>
		/// Callback given the state that becomes current after a restore.
		/// </summary>
		internal FileOptions valuesPosition;
		/// <summary>
		/// Callback for shading fills produced by the Shade operator.
		/// </summary>
		internal DirectorySet querySet;
		/// <summary>
		/// Callback invoked after an extended graphics state has set or cleared the soft mask.
		/// </summary>
		internal FunctionScope handlerEnabled;
		/// <summary>
		/// Callback invoked only when the blend mode was parsed successfully.
		/// </summary>
		internal PartitionInfo idHandle;
		/// <summary>
		/// Callback for ordinary images.
		/// </summary>
		internal StreamStream nodeMap;
		/// <summary>
		/// Callback for images flagged IsImageMask.
		/// </summary>
		internal StreamStream windowHandle;
		/// <summary>
		/// Callback for XObjects of the second recognised subtype.
		/// </summary>
		internal Bookmark colorToken;
		/// <summary>
		/// Callback for tiling patterns; its third argument is true for stroke and false for fill.
		/// </summary>
		internal ConnectionAttribute nodeLength;
		/// <summary>
		/// Callback given the state after each text-show operator has placed its glyphs.
		/// </summary>
		internal PathOptions pathInstance;
		Dictionary <string, PdfColorSpace > urlEnabled;
		/// <summary>
		/// Fonts loaded by this converter, keyed by a fixed prefix plus the font resource name.
		/// </summary>
		Dictionary <string, object > previousWrapper;
		/// <summary>
		/// Caller-owned font cache keyed by font object number, shared with any other converter
		/// given the same dictionary.
		/// </summary>
		Dictionary <long, object > rootLock;

		/// <summary>
		/// Builds a top-level converter. A supplied path is reused after ShowConnection is called
		/// on it; otherwise a new path is made. Counters start at zero and content starts visible.
		/// </summary>
		internal DirectoryConverter(Dictionary <long, object > fontCache, int pageNumber, List <PdfRenderingError > renderingErrors, byte[] contentData, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool renderFlag, int renderLevel)
			:base(null, contentData)
		{
			fontCollection = Guid.NewGuid().ToString();
			// The state the base parser created is discarded and replaced by a
			// PdfRenderingGraphicsState, because HandleOperator casts the top state to that type
			// throughout.
			var graphicsState  =   this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());
			if (graphicPath  ==   null)
			{
				keywordsSet  =   new ExtensibleGraphicPath();
			}
			else
			{
				keywordsSet  =   graphicPath;
				keywordsSet.ShowConnection();
			}

			urlEnabled  =  new Dictionary <string, PdfColorSpace >();
			previousWrapper  =  new Dictionary<string, object >();
			rootLock  =  fontCache;

			// Allocated per converter, so glyph metrics written by one converter never overwrite
			// another's.
			queryInitialized  =  new double[64];
			idList = 0;
			fontMap = 0;
			nextPath  =  PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.previousName = pageNumber;
			this.versionList = renderingErrors;
			this.outputLength = layerTarget;
			this.rootValues = ocProperties;
			this.wrapperMap = new Stack <bool >();
			this.outputDisposed  =  true;
			this.lockAvailable  =  renderFlag;
			this.nextLog = new Stack<PdfRenderingGraphicsState >();
			this.lockInstance = renderLevel;
		}

		/// <summary>
		/// Builds a converter for nested content that starts from a copy of parentState. It
		/// continues the parent's ClipDepth and ConnectOutline counters, so BeginText numbering
		/// keeps increasing across the nesting.
		/// </summary>
		internal DirectoryConverter(PdfRenderingGraphicsState parentState, Dictionary <long, object > fontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget layerTarget, PdfCosDictionary ocProperties, bool renderFlag, int renderLevel)
			:base(null, parentState, contentData)
		{
			// Created first because UnregisterDrive below reads nextLog.Count; the other
			// constructor can create it last because it never calls UnregisterDrive.
			this.nextLog = new Stack <PdfRenderingGraphicsState >();
			this.fontCollection  =  Guid.NewGuid().ToString();
			var graphicsState  =   this.graphicsState.Pop();
			// The top state is a separate object filled from parentState by
			// UpdateFromGraphicsState, not parentState itself.
			this.graphicsState.Push(UnregisterDrive(parentState));
			if (graphicPath  ==   null)
			{
				keywordsSet  =   new ExtensibleGraphicPath();
			}
			else
			{
				keywordsSet  =   graphicPath;
				keywordsSet.ShowConnection();
			}

			urlEnabled = new Dictionary<string, PdfColorSpace>();
			previousWrapper = new Dictionary<string, object>();
			rootLock = fontCache;

			queryInitialized = new double[64];

			idList = parentState.ClipDepth;
			fontMap = parentState.ConnectOutline;

			nextPath  =  PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.previousName = pageNumber;
			this.versionList = renderingErrors;
			this.outputLength = layerTarget;
			this.rootValues = ocProperties;
			this.wrapperMap = new Stack<bool>();
			this.outputDisposed  =  true;
			this.lockAvailable  =  renderFlag;
			this.lockInstance = renderLevel;
		}

		#region Internal Properties

		internal int RebuildConfig
		{
			get
			{
				return idList;
			}
			set
			{
				idList  =   value;
			}
		}

		/// <summary>
		/// BeginText increments this through the property before storing the new value into
		/// ConnectOutline.
		/// </summary>
		internal int RebuildGroup
		{
			get
			{
				return fontMap;
			}
			set
			{
				fontMap = value;
			}
		}

		/// <summary>
		/// Decoder context handed to PdfImageDecoder.Decode and HandleInlineImage.
		/// </summary>
		internal PdfImageDecoderContext CleanQueue
		{
			get
			{
				return userDataDisposed;
			}
			set
			{
				userDataDisposed = value;
			}
		}

		/// <summary>
		/// Error-handling mode read by every error branch; HandleOperator shows how each mode
		/// behaves.
		/// </summary>
		internal PdfRenderingErrorHandling AddWindow
		{
			get
			{
				return nextPath;
			}
			set
			{
				nextPath  =  value;
			}
		}

		#endregion Internal Properties

		/// <summary>
		/// Returns a state filled from sourceState, reusing an object from the nextLog pool when
		/// one is available. Pooled objects are states popped by earlier restores, so
		/// UpdateFromGraphicsState overwrites their old contents.
		/// </summary>
		private PdfRenderingGraphicsState UnregisterDrive(PdfRenderingGraphicsState sourceState)
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState;
			if (nextLog.Count == 0)
			{
				pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
			}
			else
			{
				pdfRenderingGraphicsState = nextLog.Pop();
			}
			pdfRenderingGraphicsState.UpdateFromGraphicsState(sourceState);
			return pdfRenderingGraphicsState;
		}

		/// <summary>
		/// Ends the current path by dropping any pending clip and calling ReplacePlugin on the
		/// path. Every path-ending operator calls this even while content is hidden, so a hidden
		/// path is not carried into the next one.
		/// </summary>
		private void SplitAssistant()
		{
			colorEnabled = null;
			keywordsSet.ReplacePlugin();
		}

		/// <summary>
		/// Dispatches one operator. Numeric operand values are read from doubleOperands index 1
		/// onward. Marked-content operators are handled in a first block and then reach the main
		/// chain, which changes state, builds paths or emits drawing actions.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List <PdfCosObject > objectOperands)
		{
			// For invalid operands, the two Throw modes throw at once. IgnorePageContentErrors and
			// IgnoreAllErrors record the error and then throw. The two AndContinue modes record it
			// and skip the operator.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				// The message is formatted with the operator, doubleOperands[0] and the object
				// operand count.
				var errorMessage  =  string.Format(ReferenceAttribute.CopyFunction(2199), op, doubleOperands[0], objectOperands.Count);
				switch (nextPath)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMessage);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
						versionList.Add(renderingError);
						if (nextPath == PdfRenderingErrorHandling.IgnorePageContentErrors || nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(renderingError.Message);
						}
						break;
				}
				return;
			}

			// Only a BeginMarkedContent with at least two operands can hide content: the first
			// operand must be a name equal to a fixed value, and the second must name a property
			// resource. Any other form is visible on its own.
			if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (outputLength != PdfLayerRenderTarget.All)
				{
					var viewState  =   true;
					if (objectOperands.Count > 1)
					{
						var propertyTag  =   objectOperands[0] as PdfCosName;
						if (propertyTag != null)
						{
							if (propertyTag.Value == ReferenceAttribute.CopyFunction(2409))
							{
								var propertyDictName  =   objectOperands[1] as PdfCosName;
								if (propertyDictName != null)
								{
									var propertyDict  =   (context as PdfContentStreamContainer).GetPropertyResource(propertyDictName);
									if (propertyDict != null)
									{
										viewState  =   ReplaceClient(propertyDict, outputLength);
									}
								}
							}
						}
					}
					// The pushed value is ANDed with the enclosing visibility, so a visible
					// section inside a hidden one stays hidden: outer false with inner true pushes
					// false.
					wrapperMap.Push(viewState  &  outputDisposed);
					outputDisposed  =  viewState  &  outputDisposed;
				}
			}
			else if (op == PdfContentStreamOperatorType.MarkedContentPoint)
			{
				if (outputLength != PdfLayerRenderTarget.All)
				{
					// Pushes a copy of the current top, or true on an empty stack, so the depth
					// grows by one while visibility stays unchanged.
					var viewState  =   wrapperMap.Count > 0 ? wrapperMap.Peek() : true;
					wrapperMap.Push(viewState);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (outputLength != PdfLayerRenderTarget.All)
				{
					// Pops one section and restores visibility from the new top, or true once
					// every section is closed. An end with nothing open just leaves visibility
					// true.
					if (wrapperMap.Count > 0)
					{
						var viewState  =   wrapperMap.Pop();
					}
					outputDisposed  =  wrapperMap.Count > 0 ? wrapperMap.Peek() : true;
				}
			}

			if (op == PdfContentStreamOperatorType.ExtendedGraphicsStateOperation || op == PdfContentStreamOperatorType.PdfGraphicsStateOperation)
			{
				// Save pushes a separate copy of the current top state and then passes the new top
				// to firstOptions.
				var graphicsState  =   this.graphicsState.Peek();
				this.graphicsState.Push(UnregisterDrive(graphicsState as PdfRenderingGraphicsState));
				firstOptions.Invoke(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.GraphicsStateRestore)
			{
				// A restore discards any clip that no path-ending operator has applied yet.
				colorEnabled  =  null;
				// The bottom state is never popped. A restore with only one state left is reported
				// under the same mode rules as invalid operands.
				if (graphicsState.Count > 1)
				{
					var graphicsState  =   this.graphicsState.Peek();
					var graphicsStateOld  =   this.graphicsState.Pop();
					// The popped object returns to the pool for reuse by the next save.
					nextLog.Push(graphicsState as PdfRenderingGraphicsState);
					graphicsState  =   this.graphicsState.Peek();
					valuesPosition.Invoke(graphicsState as PdfRenderingGraphicsState);
				}
				else
				{
					switch (nextPath)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(ReferenceAttribute.CopyFunction(2416));
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.TooManyGraphicsStateRestores, ReferenceAttribute.CopyFunction(2416));
							versionList.Add(renderingError);
							if (nextPath == PdfRenderingErrorHandling.IgnorePageContentErrors || nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(renderingError.Message);
							}
							break;
					}
				}
			}

			else if (op == PdfContentStreamOperatorType.Set_Graphics_State)
			{
				// Applies the named extended graphics state resource to the current top state.
				var parameters  =   objectOperands[0] as PdfCosName;
				FreeServer(parameters, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.Set_ColorSpace_Fill)
			{
				var colorSpace  =   objectOperands[0] as PdfCosName;
				ProcessResource(colorSpace);
			}
			else if (op == PdfContentStreamOperatorType.Set_ColorSpace_Stroke)
			{
				var colorSpace  =   objectOperands[0] as PdfCosName;
				TestOutline(colorSpace);
			}
			else if (op == PdfContentStreamOperatorType.Set_Stroking_ColorN)
			{
				var graphicsState  =   this.graphicsState.Peek();
				// The array length comes from the stroke colour space's component count, and
				// values are copied from operand index 1: three components take doubleOperands[1]
				// to [3].
				var colorValues  =   new double[graphicsState.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.StrokeColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Stroking_ColorN_WithPattern)
			{
				var graphicsState  =   this.graphicsState.Peek();
				// Nothing happens when no stroke colour space is set.
				if (graphicsState.StrokeColorSpace != null)
				{
					if (graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						graphicsState.StrokeColorSpaceID  =   objectOperands[0].ToString();
						var pattern  =   (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							// PatternType 1 is a tiling pattern, and PaintType 2 (uncoloured) also
							// carries a colour, read here as four fixed components. Missing keys
							// default to 0 and 1, so a dictionary without PatternType matches
							// neither branch, and one without PaintType skips the colour copy.
							// PatternType 2 wraps the shading built by DeleteIcon in a new
							// GraphicPattern.
							var patternType  =   (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								var paintType  =   (int) pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									var colorValues  =   new double[4];
									Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
									graphicsState.StrokeColor  =   colorValues;
								}

								nodeLength(pattern, graphicsState as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(graphicsState as PdfRenderingGraphicsState).StrokePattern  =  new GraphicPattern();
								(graphicsState as PdfRenderingGraphicsState).StrokePattern.Shading  =   DeleteIcon(graphicsState, pattern);
							}
						}
					}
					else
					{
						// A non-pattern space takes plain components, as Set_Stroking_ColorN does.
						var colorValues  =   new double[graphicsState.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
						graphicsState.StrokeColor  =   colorValues;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.Set_Nonstroking_ColorN)
			{
				var graphicsState  =   this.graphicsState.Peek();
				// Same as the stroke case, but using the fill colour space and FillColor.
				var colorValues  =   new double[graphicsState.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.FillColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Nonstroking_ColorN_WithPattern)
			{
				var graphicsState  =   this.graphicsState.Peek();
				if (graphicsState.FillColorSpace != null)
				{
					// Mirrors the stroke pattern branch, writing FillColorSpaceID, FillColor and
					// FillPattern and passing false to nodeLength.
					if (graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						graphicsState.FillColorSpaceID  =   objectOperands[0].ToString();
						var pattern  =   (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							var patternType  =   (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								var paintType  =   (int) pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									var colorValues  =   new double[4];
									Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
									graphicsState.FillColor  =   colorValues;
								}

								nodeLength(pattern, graphicsState as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(graphicsState as PdfRenderingGraphicsState).FillPattern  =  new GraphicPattern();
								(graphicsState as PdfRenderingGraphicsState).FillPattern.Shading  =   DeleteIcon(graphicsState, pattern);
							}
						}
					}
					else
					{
						var colorValues  =   new double[graphicsState.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
						graphicsState.FillColor  =   colorValues;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.Set_Stroking_Color_RGB)
			{
				// Each device colour operator first calls ProcessResource or TestOutline with the
				// device space name, as paired in each branch, and then sizes the colour array
				// from the current stroke or fill space.
				ProcessResource(PdfNames.DeviceRGB);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.StrokeColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Nonstroking_Color_RGB)
			{
				TestOutline(PdfNames.DeviceRGB);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.FillColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Stroking_Color_CMYK)
			{
				ProcessResource(PdfNames.DeviceCMYK);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.StrokeColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Nonstroking_Color_CMYK)
			{
				TestOutline(PdfNames.DeviceCMYK);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.FillColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Stroking_Color_Gray)
			{
				ProcessResource(PdfNames.DeviceGray);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.StrokeColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.Set_Nonstroking_Color_Gray)
			{
				TestOutline(PdfNames.DeviceGray);
				var graphicsState  =   this.graphicsState.Peek();
				var colorValues  =   new double[graphicsState.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, colorValues, 0, colorValues.Length);
				graphicsState.FillColor  =   colorValues;
			}
			else if (op == PdfContentStreamOperatorType.ConcatMatrix)
			{
				// The six operands form a PdfMatrix that is multiplied into the top state's CTM in
				// place, with false as the second argument.
				var matrix     =   new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				var graphicsState  =   this.graphicsState.Peek();
				graphicsState.CTM.Multiply(matrix, false);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo)
			{
				// MoveTo and LineTo append to keywordsSet through OpenXmlFile and AllocateBitmap.
				keywordsSet.OpenXmlFile(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.LineTo)
			{
				keywordsSet.AllocateBitmap(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.RectangleAppend)
			{
				// Expands the rectangle into four points and a close: x=10, y=20, width=30,
				// height=40 gives 10,20 then 40,20 then 40,60 then 10,60. FindStub (the call
				// ClosePath uses) follows, then SaveSolution back at 10,20.
				var x  =   doubleOperands[1];
				var y  =   doubleOperands[2];
				var width  =   doubleOperands[3];
				var height  =   doubleOperands[4];
				keywordsSet.OpenXmlFile(x, y);
				keywordsSet.AllocateBitmap(x + width, y);
				keywordsSet.AllocateBitmap(x + width, y + height);
				keywordsSet.AllocateBitmap(x, y + height);
				keywordsSet.FindStub();
				keywordsSet.SaveSolution(x, y);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo)
			{
				// CurveTo passes six coordinates to ResolveTemplate; the two shorter variants pass
				// four to EditStore and CloneStore.
				keywordsSet.ResolveTemplate(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo1)
			{
				keywordsSet.EditStore(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo2)
			{
				keywordsSet.CloneStore(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.ClosePath)
			{
				keywordsSet.FindStub();
			}
			else if (op == PdfContentStreamOperatorType.NoOp)
			{
				// The end-path operator paints nothing but still applies a pending clip, even
				// while content is hidden, and then resets the path.
				if (colorEnabled != null)
				{
					fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
					colorEnabled  =  null;
				}
				SplitAssistant();
			}

			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				graphicsState.Peek().LineWidth  =   doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				// Join and cap are cast from the operand value, so 1 becomes the enum member whose
				// value is 1.
				graphicsState.Peek().LineJoin  =   (PdfLineJoin) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				graphicsState.Peek().LineCap  =   (PdfLineCap) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineDash)
			{
				var graphicsState  =   this.graphicsState.Peek();
				graphicsState.DashPhase  =   doubleOperands[1];
				// Dash phase is operand 1; the dash array is the first object operand, converted
				// by StreamInvoker.CopyFunction.
				graphicsState.DashPattern  =   StreamInvoker.CopyFunction(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.StrokePath)
			{
				// Painting happens only while content is visible. The pending clip reaches
				// fontAvailable only after the path itself has gone to its paint callback. While
				// content is hidden, SplitAssistant drops both the path and the pending clip.
				if (outputDisposed)
				{
					managerSet.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.CloseStrokePath)
			{
				if (outputDisposed)
				{
					// The closing stroke variant closes the subpath with FindStub before stroking.
					keywordsSet.FindStub();
					managerSet.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}

			else if (op == PdfContentStreamOperatorType.FillPath || op == PdfContentStreamOperatorType.FillPathNZ)
			{
				if (outputDisposed)
				{
					// FillPath and FillPathNZ share the nonzero rule; FillPathEO differs only in
					// passing EvenOdd.
					addressSet.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.FillPathEO)
			{
				if (outputDisposed)
				{
					addressSet.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.FillStrokePath)
			{
				if (outputDisposed)
				{
					// Fill-and-stroke closes the subpath and then goes to parentCancel with the
					// fill rule.
					keywordsSet.FindStub();
					parentCancel.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.FillStrokePathEO)
			{
				if (outputDisposed)
				{
					keywordsSet.FindStub();
					parentCancel.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillStrokePath)
			{
				if (outputDisposed)
				{
					parentCancel.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillStrokePathEO)
			{
				if (outputDisposed)
				{
					parentCancel.Invoke(keywordsSet, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					if (colorEnabled != null)
					{
						fontAvailable.Invoke(colorEnabled, (PdfRenderingGraphicsState) graphicsState.Peek(), currentNode, false);
						colorEnabled  =  null;
					}
				}
				SplitAssistant();
			}
			else if (op == PdfContentStreamOperatorType.ClipPath)
			{
				// A clip operator does not consume the path; it records the path and its rule for
				// the next path-ending operator. A path of exactly two points whose first recorded
				// operator is AppendControlPoints is ignored, and any earlier pending clip stays
				// in place.
				if (keywordsSet.PointsCount == 2)
				{
					if (keywordsSet.Operators[keywordsSet.OperatorsStart] == (byte) PdfGraphicPathOperation.AppendControlPoints)
					{
						return;
					}
				}
				colorEnabled  =  keywordsSet;
				currentNode  =  PdfFillMode.NonZero;
			}
			else if (op == PdfContentStreamOperatorType.ClipPathEO)
			{
				if (keywordsSet.PointsCount == 2)
				{
					if (keywordsSet.Operators[keywordsSet.OperatorsStart] == (byte) PdfGraphicPathOperation.AppendControlPoints)
					{
						return;
					}
				}
				// Same as ClipPath, but with the even-odd rule.
				colorEnabled  =  keywordsSet;
				currentNode  =  PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.Shade)
			{
				// The named shading resource is built against the current CTM and passed to
				// querySet; it is skipped while content is hidden.
				if (outputDisposed)
				{
					var parameter  =   objectOperands[0] as PdfCosName;
					var graphicShading  =   DeleteIcon(graphicsState.Peek(), parameter);
					querySet.Invoke(graphicShading, graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.XObject)
			{
				// Hidden XObjects are not resolved at all, so no missing-resource errors are
				// recorded for them.
				if (!outputDisposed)
				{
					return;
				}

				var xObjectName  =   objectOperands[0] as PdfCosName;
				var xObjectResource  =   (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
				if (xObjectResource != null)
				{
					var xObjectStream  =   xObjectResource as PdfCosStream;
					if (xObjectStream == null)
					{
						// XObject errors use other rules than page-content errors: only
						// ThrowExceptionForAnyErrors throws before recording, ThrowException just
						// records, and IgnoreAllErrors records and then throws
						// PdfInvalidDataException.
						switch (nextPath)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ReferenceAttribute.CopyFunction(2546) + xObjectName.Value  +  ReferenceAttribute.CopyFunction(2563));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.InvalidObjectType, ReferenceAttribute.CopyFunction(2546) + xObjectName.Value + ReferenceAttribute.CopyFunction(2563));
								versionList.Add(renderingError);
								if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
						return;
					}
					// A missing or empty stream records MissingImageData but does not return, so
					// processing goes on to the subtype check.
					if (xObjectStream.InternalStream == null  ||  xObjectStream.InternalStream.Length == 0)
					{
						switch (nextPath)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ReferenceAttribute.CopyFunction(2610) + xObjectName.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.MissingImageData, ReferenceAttribute.CopyFunction(2610) + xObjectName.Value);
								versionList.Add(renderingError);
								if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
					}
					var objectSubtype  =   (xObjectStream[PdfNames.Subtype] as PdfCosName);
					// An XObject with no Subtype name is skipped silently.
					if (objectSubtype == null)
					{
						return;
					}
					if (objectSubtype.Value == ReferenceAttribute.CopyFunction(2661))
					{
						// Images are decoded with the CleanQueue context. Masks go to windowHandle
						// and other images to nodeMap. A decode that gives no image or no
						// ImageStream falls through to the error switch.
						var image  =   PdfImageDecoder.Decode(xObjectStream, true, true, false, userDataDisposed);
						if (image != null)
						{
							if (image.ImageStream != null)
							{
								if (image.IsImageMask)
								{
									windowHandle.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								else
								{
									nodeMap.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
								}
								return;
							}
						}
						switch (nextPath)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(ReferenceAttribute.CopyFunction(2674) + xObjectName.Value + ReferenceAttribute.CopyFunction(2709));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.MissingImageData, ReferenceAttribute.CopyFunction(2674) + xObjectName.Value  +  ReferenceAttribute.CopyFunction(2709));
								versionList.Add(renderingError);
								if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
					}
					else if (objectSubtype.Value == ReferenceAttribute.CopyFunction(2752))
					{
						// Parent points at the current container only for the colorToken call and
						// is cleared afterwards, so the XObject dictionary keeps no link once
						// drawing returns.
						xObjectStream[PdfNames.Parent]  =   (context as PdfContentStreamContainer).ContentStreamContainer;
						colorToken(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
						xObjectStream[PdfNames.Parent]  =   null;
					}
				}
				else
				{
					// The name has no XObject resource, so a MissingObject error is handled under
					// the same XObject rules.
					switch (nextPath)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(ReferenceAttribute.CopyFunction(2546) + xObjectName.Value  +  ReferenceAttribute.CopyFunction(2763));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.MissingObject, ReferenceAttribute.CopyFunction(2546) + xObjectName.Value + ReferenceAttribute.CopyFunction(2763));
							versionList.Add(renderingError);
							if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(renderingError.Message);
							}
							break;
					}
				}
			}

			else if (op == PdfContentStreamOperatorType.InlineImage)
			{
				// The inline image is read before the visibility check, so it is processed even
				// inside hidden content; only drawing is skipped.
				var image  =   HandleInlineImage(context as PdfContentStreamContainer, null, true, userDataDisposed);
				if (!outputDisposed)
				{
					return;
				}
				if (image != null)
				{
					if (image.ImageStream != null)
					{
						if (image.IsImageMask)
						{
							windowHandle.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						else
						{
							nodeMap.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
						}
						return;
					}
				}
				// Reached when decoding gave no image or no ImageStream.
				switch (nextPath)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(ReferenceAttribute.CopyFunction(2802));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.MissingImageData, ReferenceAttribute.CopyFunction(2802));
						versionList.Add(renderingError);
						if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(renderingError.Message);
						}
						break;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Each text object gets the next RebuildGroup value in ConnectOutline. Tm and Tlm
				// receive the same identity PdfMatrix instance, while GenerateAspect gets its own,
				// so glyph advances never move Tm or Tlm.
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				++RebuildGroup;
				graphicsState.ConnectOutline  =   RebuildGroup;
				graphicsState.Tm  =   new PdfMatrix();
				graphicsState.Tlm  =   graphicsState.Tm;
				graphicsState.GenerateAspect  =   new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// A path held in DisconnectProject is passed to fontAvailable with true as the
				// last argument and then cleared.
				if (graphicsState.DisconnectProject != null)
				{
					fontAvailable.Invoke(graphicsState.DisconnectProject, graphicsState, PdfFillMode.NonZero, true);
					graphicsState.DisconnectProject  =   null;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				// Tm and Tlm share the new matrix; GenerateAspect is a separate copy that glyph
				// placement advances.
				var textMatrix  =   new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				graphicsState.Tm  =   textMatrix;
				graphicsState.Tlm  =   textMatrix;
				graphicsState.GenerateAspect  =   new PdfMatrix(textMatrix);
			}
			else if (op == PdfContentStreamOperatorType.Set_TextRenderingMode)
			{
				graphicsState.Peek().TextRenderingMode  =   (PdfTextRenderingMode) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Set_Horizontal_Scaling)
			{
				// The operand is a percentage, so 50 becomes 0.5; this later scales glyph width
				// and horizontal advance.
				graphicsState.Peek().HorizontalScaling  =   doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.Set_TextRise)
			{
				graphicsState.Peek().TextRise  =   doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Set_CharacterSpacing)
			{
				graphicsState.Peek().CharacterSpacing  =   doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Set_WordSpacing)
			{
				graphicsState.Peek().WordSpacing  =   doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Set_Leading)
			{
				graphicsState.Peek().TextLeading  =   doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Move_Text)
			{
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Translates Tlm in place. Because Tm may be the same instance, Tm is replaced
				// with a copy right after, and GenerateAspect restarts from the new line position.
				graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				graphicsState.Tm  =   new PdfMatrix(graphicsState.Tlm);
				graphicsState.GenerateAspect  =   new PdfMatrix(graphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Move_Text_And_SetLeading)
			{
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// The leading becomes the negated vertical operand: operand 2 of -14 sets
				// TextLeading to 14, which later line moves reuse.
				graphicsState.TextLeading  =   -doubleOperands[2];
				graphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				graphicsState.Tm  =   new PdfMatrix(graphicsState.Tlm);
				graphicsState.GenerateAspect  =  new PdfMatrix(graphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Move_TextLine)
			{
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Moves to the next line by translating Tlm down by TextLeading, so a leading of
				// 14 moves it by 0,-14.
				graphicsState.Tlm.Translate(0, - graphicsState.TextLeading);
				graphicsState.Tm  =   new PdfMatrix(graphicsState.Tlm);
				graphicsState.GenerateAspect  =   new PdfMatrix(graphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Set_TextFont)
			{
				var font  =   objectOperands[0] as PdfCosName;
				var size  =   doubleOperands[1];
				var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// CheckComponent resolves or loads the font and also sets FontDictionary; the size
				// is operand 1.
				graphicsState.ExtractConnection  =   CheckComponent(graphicsState, font);
				graphicsState.FontSize  =   size;
			}
			else if (op == PdfContentStreamOperatorType.Show_TextString || op == PdfContentStreamOperatorType.Show_TextString_1)
			{
				if (outputDisposed)
				{
					// Both single-string operators place glyphs from the first object operand.
					BatchBuildSymbol(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.Show_TextString_2)
			{
				if (outputDisposed)
				{
					// Moves to the next line exactly as Move_TextLine does, then shows the string.
					var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
					graphicsState.Tlm.Translate(0, -graphicsState.TextLeading);
					graphicsState.Tm  =   new PdfMatrix(graphicsState.Tlm);
					graphicsState.GenerateAspect  =   new PdfMatrix(graphicsState.Tlm);
					BatchBuildSymbol(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.Show_TextString_3)
			{
				if (outputDisposed)
				{
					var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Word spacing is operand 1 and character spacing operand 2; both are set
					// before the line move and stay in the state afterwards.
					graphicsState.WordSpacing  =   doubleOperands[1];
					graphicsState.CharacterSpacing  =   doubleOperands[2];
					graphicsState.Tlm.Translate(0, - graphicsState.TextLeading);
					graphicsState.Tm  =   new PdfMatrix(graphicsState.Tlm);
					graphicsState.GenerateAspect  =   new PdfMatrix(graphicsState.Tlm);
					BatchBuildSymbol(objectOperands[0]);
				}
			}
			else if (Enum.IsDefined(typeof(PdfContentStreamOperatorType), op) == false)
			{
				// An operator value outside the enum is reported as InvalidPageContentToken, with
				// the same mode handling as invalid operands.
				var errorMessage  =   ReferenceAttribute.CopyFunction(2887);
				switch (nextPath)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException(errorMessage);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var renderingError  =   new PdfRenderingError(previousName, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
						versionList.Add(renderingError);
						if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors || nextPath == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						break;
				}
			}
		}

		/// <summary>
		/// No work is done at the end of parsing; all output happens per operator.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies an extended graphics state resource to the state. Each numeric entry is read
		/// with the state's current value as its default, so absent keys leave the state unchanged.
		/// A dictionary SMask builds a soft mask, one particular name clears it, and any other
		/// value leaves it. handlerEnabled is then notified. A missing resource changes nothing.
		/// </summary>
		private void FreeServer(PdfCosName resourceName, PdfGraphicsState state)
		{
			var graphicsStateDictionary  =   (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
			if (graphicsStateDictionary != null)
			{
				state.LineWidth  =   graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap  =   (PdfLineCap) graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int) state.LineCap);
				state.LineJoin  =   (PdfLineJoin) graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int) state.LineJoin);
				state.MiterLimit  =   graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha  =   graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha  =   graphicsStateDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				var smaskDict  =   graphicsStateDictionary[PdfNames.SMask] as PdfCosDictionary;
				if (smaskDict != null)
				{
					(state as PdfRenderingGraphicsState).InsertComponent = GraphicSoftMask.DeployTextFile(smaskDict, lockInstance);
				}
				else
				{
					var smaskName  =   graphicsStateDictionary[PdfNames.SMask] as PdfCosName;
					if (smaskName != null)
					{
						if (smaskName.Value == ReferenceAttribute.CopyFunction(2960))
						{
							(state as PdfRenderingGraphicsState).InsertComponent  =  null;
						}
					}
				}
				handlerEnabled.Invoke(state as PdfRenderingGraphicsState);
				// The blend mode name loses its first character and is then parsed
				// case-insensitively into the enum; one particular name is first mapped to the
				// default. Any failure, such as an unknown name, is swallowed, leaving BlendMode
				// as it was and skipping idHandle.
				try
				{
					var blendMode  =   graphicsStateDictionary.GetKeyValueAsString(PdfNames.BM, ReferenceAttribute.CopyFunction(2971));
					if (blendMode == ReferenceAttribute.CopyFunction(2986))
					{
						blendMode  =   ReferenceAttribute.CopyFunction(2971);
					}
					state.BlendMode  =   (PdfBlendMode) Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					idHandle.Invoke(state as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Looks up the shading resource by name and builds it through the overload below; a null
		/// lookup result gives null.
		/// </summary>
		private GraphicShading DeleteIcon(PdfGraphicsState state, PdfCosName shadingName)
		{
			var shadingDict  =   (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return DeleteIcon(state, shadingDict);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary, recognised by its
		/// PatternType entry. For a pattern, a Matrix array is read and the shading comes from its
		/// Shading entry. With a pattern matrix, the result's Matrix and CTM are both that same
		/// instance; otherwise Matrix is identity and CTM is a copy of the state's CTM. Null input,
		/// or a pattern with no Shading, gives null.
		/// </summary>
		private GraphicShading DeleteIcon(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading graphicShading  =   null;
			PdfMatrix patternMatrix  =   null;

			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					var matrixArray  =   shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					if (matrixArray != null)
					{
						var matrixValues  =   StreamInvoker.CopyFunction(matrixArray);
						// Only the first six values are used.
						patternMatrix  =   new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
					}
					shadingDictionary  =   shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}

				if (shadingDictionary != null)
				{
					graphicShading  =   GraphicShading.ShowOptions(shadingDictionary, lockInstance);
				}
			}

			if (graphicShading != null)
			{
				if (patternMatrix != null)
				{
					graphicShading.Matrix  =   patternMatrix;
					graphicShading.CTM  =   patternMatrix;
				}
				else
				{
					graphicShading.Matrix  =   new PdfMatrix();
					graphicShading.CTM  =   new PdfMatrix(state.CTM);
				}
			}
			return graphicShading;
		}

		/// <summary>
		/// Resolves the named font for the current state. Lookups go in this order: this
		/// converter's cache by resource name, the shared cache by object number, then a new font
		/// chosen by Subtype. A new font that isn't null goes into both caches, into the shared one
		/// only when its object number is nonzero.
		/// </summary>
		private DomainSerializer CheckComponent(PdfGraphicsState state, PdfCosName fontName)
		{
			DomainSerializer graphicFont  =   null;
			var fontKey  =   ReferenceAttribute.CopyFunction(3093) + fontName.Value;
			long fontObjectNumber  =   0;

			var fontResourceDictionary  =   (context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font resource is reported (only ThrowExceptionForAnyErrors throws before
			// recording; IgnoreAllErrors records and then throws). It is replaced by a synthetic
			// Type1 WinAnsiEncoding dictionary with a fixed BaseFont name. Its object number stays
			// 0, so it is cached only under its resource name.
			if (fontResourceDictionary == null)
			{
				var message  =   ReferenceAttribute.CopyFunction(3098) + fontName.Value + ReferenceAttribute.CopyFunction(3109);
				switch (nextPath)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var renderingError  =   new PdfRenderingError(this.previousName, PdfRenderingErrorType.MissingObject, message);
						versionList.Add(renderingError);
						if (nextPath == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}
				fontResourceDictionary  =   new PdfCosDictionaryContainer();
				fontResourceDictionary[PdfNames.Type]  =   PdfNames.Font;
				fontResourceDictionary[PdfNames.Subtype]  =   PdfNames.Type1;
				fontResourceDictionary[PdfNames.Encoding]  =   PdfNames.WinAnsiEncoding;
				fontResourceDictionary[PdfNames.BaseFont]  =   new PdfCosName(ReferenceAttribute.CopyFunction(3142));
			}
			else
			{
				var pdfContainer  =   fontResourceDictionary as PdfCosDictionaryContainer;
				if (pdfContainer != null)
				{
					fontObjectNumber  =   pdfContainer.OriginalObjectNumber;
				}
			}

			// FontDictionary is set before the cache lookups, so it holds the resource dictionary
			// or the substitute even when a cached font is returned.
			state.FontDictionary  =   fontResourceDictionary;

			if (previousWrapper.ContainsKey(fontKey))
			{
				// Cached entries are cast back to DomainSerializer; rootLock is caller-owned, so
				// entries stored there by other converters must be of that type.
				graphicFont  =   (DomainSerializer) previousWrapper[fontKey];
			}
			else if (fontObjectNumber != 0 && rootLock.ContainsKey(fontObjectNumber))
			{
				graphicFont  =   (DomainSerializer) rootLock[fontObjectNumber];
			}
			else
			{
				// Without a Subtype, CharProcs and then DescendantFonts choose the factory, and
				// InsertAssistant is the last fallback; every subtype not listed also uses
				// InsertAssistant.
				var fontType  =   fontResourceDictionary[PdfNames.Subtype] as PdfCosName;
				var descendenFonts  =   fontResourceDictionary[PdfNames.DescendantFonts];
				var charProcs  =   fontResourceDictionary[PdfNames.CharProcs];
				if (fontType != null)
				{
					if (fontType.Value == ReferenceAttribute.CopyFunction(3163))
					{
						graphicFont  =   DatabaseAttribute.CopyFunction(fontResourceDictionary, childWrapper);
					}
					else if (fontType.Value == ReferenceAttribute.CopyFunction(3176))
					{
						graphicFont  =   DatabaseAttribute.InsertAssistant(fontResourceDictionary, childWrapper);
					}
					else if (fontType.Value == ReferenceAttribute.CopyFunction(3189))
					{
						graphicFont  =   DatabaseAttribute.InsertAssistant(fontResourceDictionary, childWrapper);
					}
					else if (fontType.Value == ReferenceAttribute.CopyFunction(3206))
					{
						graphicFont  =   DatabaseAttribute.InsertAssistant(fontResourceDictionary, childWrapper);
					}
					else if (fontType.Value == ReferenceAttribute.CopyFunction(3225))
					{
						graphicFont  =   DatabaseAttribute.LoadEditor(fontResourceDictionary);
					}
					else
					{
						graphicFont  =   DatabaseAttribute.InsertAssistant(fontResourceDictionary, childWrapper);
					}
				}
				else if (charProcs != null)
				{
					graphicFont  =   DatabaseAttribute.LoadEditor(fontResourceDictionary);
				}
				else if (descendenFonts != null)
				{
					graphicFont  =   DatabaseAttribute.CopyFunction(fontResourceDictionary, childWrapper);
				}
				else
				{
					graphicFont  =   DatabaseAttribute.InsertAssistant(fontResourceDictionary, childWrapper);
				}
				if (graphicFont != null)
				{
					previousWrapper[fontKey]  =   graphicFont;
					if (fontObjectNumber != 0)
					{
						rootLock[fontObjectNumber]  =   graphicFont;
					}
				}
			}
			return graphicFont;
		}

		/// <summary>
		/// Places glyphs for one text-show operand and does nothing when no font is set. Array
		/// operands mix strings with numeric adjustments; any other element type is ignored.
		/// Afterwards pathInstance receives the state and ShowConnection is called on the shared
		/// path.
		/// </summary>
		private void BatchBuildSymbol(PdfCosObject textOperand)
		{
			var graphicsState  =   this.graphicsState.Peek() as PdfRenderingGraphicsState;
			if (graphicsState.ExtractConnection == null)
			{
				return;
			}
			// A fresh list per operator makes the first glyph of this operator set DeployDrive.
			graphicsState.FormatTextFile  =   new List <GlyphDisplayContext >();
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				var buffer  =   textOperand as PdfCosArray;
				for (var bufferReadPointer = 0; bufferReadPointer < buffer.Length; ++bufferReadPointer)
				{
					if (buffer[bufferReadPointer].Type == PdfCosObjectType.String)
					{
						OrderProcess(graphicsState, (PdfCosString) buffer[bufferReadPointer]);
					}
					else if (buffer[bufferReadPointer].Type == PdfCosObjectType.Number)
					{
						// Adjustments are in thousandths and are subtracted: -250 at size 12 gives
						// -(-250)*12*0.001 = 3, a forward move of 3, scaled by HorizontalScaling
						// in the x case.
						ProcessSymbol(graphicsState, -((PdfCosNumber) buffer[bufferReadPointer]).Value * graphicsState.FontSize * (0.001));
					}
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				var buffer  =   textOperand as PdfCosString;
				OrderProcess(graphicsState, buffer);
			}
			pathInstance(graphicsState);
			keywordsSet.ShowConnection();
		}

		/// <summary>
		/// Walks the string bytes. SortStub decodes one code and its byte length, and ChangePage
		/// maps the code to a glyph index. Codes with a negative index are not placed, but the read
		/// position still advances.
		/// </summary>
		private void OrderProcess(PdfRenderingGraphicsState state, PdfCosString text)
		{
			var c  =   text.BinaryValue;
			var index  =   0;
			int charCode, length, glyphIndex  =   -1;
			while (index < c.Length)
			{
				charCode  =   state.ExtractConnection.AttachNode.SortStub(c, index, out length);
				glyphIndex  =   state.ExtractConnection.AttachNode.ChangePage(charCode);
				if (glyphIndex >= 0)
				{
					BatchBuildActivator(state, glyphIndex);
				}
				// Word spacing applies only to a single-byte code 32: in a two-byte encoding,
				// bytes 00 20 decode to 32 with length 2 and get no word spacing.
				if (charCode == 32  &&  length == 1)
				{
					ProcessSymbol(state, state.WordSpacing);
				}
				index += length;
			}
		}

		/// <summary>
		/// Moves the glyph position by offset. When PublishAssembly is true it moves along x,
		/// scaled by HorizontalScaling; otherwise it moves along y, unscaled. Offset 3 with scaling
		/// 0.5 moves 1.5 along x.
		/// </summary>
		private void ProcessSymbol(PdfRenderingGraphicsState state, double offset)
		{
			if (state.ExtractConnection.PublishAssembly)
			{
				state.GenerateAspect.Translate(offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.GenerateAspect.Translate(0, offset);
			}
		}

		/// <summary>
		/// Records one glyph at the current GenerateAspect position and then advances that
		/// position. The placement matrix is GenerateAspect times a font-size matrix: size 12,
		/// scaling 0.5 and rise 2 give (6, 0, 0, 12, 0, 2).
		/// </summary>
		private void BatchBuildActivator(PdfRenderingGraphicsState state, int glyphCode)
		{
			var textTransformMatrix  =   new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			var glyphIndex  =   state.ExtractConnection.AttachIcon(glyphCode);
			PdfMatrix originalTextPosMatrix  =   null;
			// When PublishAssembly is false, the position is saved and then shifted back by
			// queryInitialized[3] and [4] times 0.001*FontSize. Values 500 and 880 at size 10 move
			// it by -5 and -8.8; index 3 feeds the first Translate argument. The saved position is
			// restored at the end.
			if (!state.ExtractConnection.PublishAssembly)
			{
				originalTextPosMatrix  =   new PdfMatrix(state.GenerateAspect);
				state.ExtractConnection.RemoveStore(glyphCode, queryInitialized);
				var ty  =   queryInitialized[3] * 0.001;
				var tyy  =   queryInitialized[4] * 0.001;
				var transY  =   ty * state.FontSize;
				var transX  =   tyy * state.FontSize;
				state.GenerateAspect.Translate(-transY, -transX);
			}
			var textMatrix  =   new PdfMatrix(state.GenerateAspect);
			textMatrix.Multiply(textTransformMatrix);
			// The first glyph of a show operator sets DeployDrive to a copy of its placement
			// matrix with TX and TY set to zero.
			if (state.FormatTextFile.Count == 0)
			{
				state.DeployDrive  =   new PdfMatrix(textMatrix);
				state.DeployDrive.TX  =   0;
				state.DeployDrive.TY  =   0;
			}
			var glyphDisplayContext  =   new GlyphDisplayContext();
			glyphDisplayContext.GlyphIndex  =   glyphIndex;
			glyphDisplayContext.X  =   textMatrix.TX;
			glyphDisplayContext.Y  =   textMatrix.TY;
			state.FormatTextFile.Add(glyphDisplayContext);
			// ListPackage refills queryInitialized, and entry 2 is taken as the glyph width for
			// the outline.
			state.ExtractConnection.ListPackage(glyphCode, queryInitialized);
			var tmpGlyphWidth  =   queryInitialized[2];
			// Outlines are built only when the font's EnableCondition differs from
			// PaneHelper.lockInstance. Code 32 mapped to glyph 0 is skipped when
			// AttachNode.FindStub equals a particular value, and one particular BaseFont gets
			// width 0.
			if (state.ExtractConnection.BuildProject.LoadEditor.EnableCondition  !=  PaneHelper.lockInstance)
			{
				var renderGlyph  =   !((glyphCode == 32 && glyphIndex == 0) && (state.ExtractConnection.AttachNode.FindStub == ReferenceAttribute.CopyFunction(3238)));
				if (renderGlyph)
				{
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == ReferenceAttribute.CopyFunction(3271))
					{
						tmpGlyphWidth  =   0;
					}
					// The shared path object is handed to RemoveTeltanex after ShowConnection is
					// called on it.
					keywordsSet.ShowConnection();
					var glyphDefinition  =   state.ExtractConnection.BuildProject.LoadEditor.RemoveTeltanex(glyphIndex, state.ExtractConnection, tmpGlyphWidth, keywordsSet);
					glyphDisplayContext.VectorGlyph  =   glyphDefinition;
				}
			}
			double shift;
			// The horizontal advance is (width*0.001*size + CharacterSpacing)*HorizontalScaling;
			// width 500, size 12, spacing 1 and scaling 1 give 7.
			if (state.ExtractConnection.PublishAssembly)
			{
				shift  =   ((queryInitialized[2] * 0.001 * state.FontSize) + state.CharacterSpacing) * state.HorizontalScaling;
				state.GenerateAspect.Translate(shift, 0);
			}
			else
			{
				// The vertical case calls RemoveStore again, so entry 2 here comes from
				// RemoveStore rather than ListPackage. The saved position is then restored and
				// moved along y by the shift.
				state.ExtractConnection.RemoveStore(glyphCode, queryInitialized);
				shift  =   ((queryInitialized[2] * 0.001 * state.FontSize) + state.CharacterSpacing);

				state.GenerateAspect  =   originalTextPosMatrix;
				state.GenerateAspect.Translate(0, shift);
			}
		}

		/// <summary>
		/// Decides whether a marked-content property dictionary is visible for target; without
		/// rootValues everything is visible. One Type is a single group passed to
		/// BatchBuildPartition. Another Type is a membership whose OCGs entry is evaluated group by
		/// group and combined by its P policy. Any other Type is visible.
		/// </summary>
		internal bool ReplaceClient(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			var visible  =   true;
			if (rootValues != null)
			{
				var type  =   properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == ReferenceAttribute.CopyFunction(3286))
				{
					visible = BatchBuildPartition(properties, target);
				}
				else if (type == ReferenceAttribute.CopyFunction(3295))
				{
					// OCGs may be an array or a single dictionary, which is wrapped into a
					// one-element array.
					var ocgsArray  =   properties[PdfNames.OCGs] as PdfCosArray;
					if (ocgsArray == null)
					{
						var ocgsDictionary  =   properties[PdfNames.OCGs] as PdfCosDictionary;
						if (ocgsDictionary != null)
						{
							ocgsArray  =   new PdfCosArray();
							ocgsArray.Add(ocgsDictionary);
						}
					}
					if (ocgsArray != null)
					{
						var visibilityMap  =   new bool[ocgsArray.Length];
						for (var i = 0; i < ocgsArray.Length; ++i)
						{
							visibilityMap[i] = BatchBuildPartition(ocgsArray[i] as PdfCosDictionary, target);
						}

						// One policy requires every group visible, the default needs any group
						// visible, and the other two negate those. For [true, false] they give
						// false, true, false and true. An empty array gives true under the
						// all-policy and false under the any-policy. An unknown policy leaves
						// visible true.
						var visiblePolicy  =   properties.GetKeyValueAsString(PdfNames.P, ReferenceAttribute.CopyFunction(3306));

						if (visiblePolicy == ReferenceAttribute.CopyFunction(3319))
						{
							visible  =   true;
							for (var i = 0; i < visibilityMap.Length; ++i)
							{
								visible  &=  visibilityMap[i];
							}
						}
						else if(visiblePolicy == ReferenceAttribute.CopyFunction(3306))
						{
							visible  =   false;
							for (var i = 0; i < visibilityMap.Length; ++i)
							{
								visible  |=  visibilityMap[i];
							}
						}
						else if (visiblePolicy == ReferenceAttribute.CopyFunction(3332))
						{
							visible  =   false;
							for (var i = 0; i < visibilityMap.Length; ++i)
							{
								visible  |=  visibilityMap[i];
							}
							visible  =   !visible;
						}
						else if (visiblePolicy == ReferenceAttribute.CopyFunction(3347))
						{
							visible  =   true;
							for (var i = 0; i < visibilityMap.Length; ++i)
							{
								visible  &=  visibilityMap[i];
							}
							visible  =   !visible;
						}
					}
				}
			}
			return visible;
		}

		/// <summary>
		/// Computes one group's visibility; target All returns true immediately. Later sources
		/// override earlier ones: the custom ViewState key first, then the ViewState in Usage's
		/// View entry, then the matching usage entry for Print or Export targets. Each override
		/// applies only when its value equals one of two fixed names; any other value keeps the
		/// previous result.
		/// </summary>
		private bool BatchBuildPartition(PdfCosDictionary ocg, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.All)
			{
				return true;
			}
			var viewState  =   ocg.GetKeyValueAsString(PdfCustomNames.ViewState, "") == ReferenceAttribute.CopyFunction(3362);
			var usageDictionary  =   ocg[PdfNames.Usage] as PdfCosDictionary;
			if (usageDictionary != null)
			{
				var viewDictioanry  =   usageDictionary[PdfNames.View] as PdfCosDictionary;
				if (viewDictioanry != null)
				{
					var viewDictioanryState  =   viewDictioanry.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewDictioanryState == ReferenceAttribute.CopyFunction(3362))
					{
						viewState  =   true;
					}
					else if (viewDictioanryState == ReferenceAttribute.CopyFunction(3369))
					{
						viewState  =   false;
					}
				}
				// Print and Export targets read their own usage entry after View; other targets
				// stop at View.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						var printDictionary  =   usageDictionary[PdfNames.Print] as PdfCosDictionary;
						if (printDictionary != null)
						{
							var printState  =   printDictionary.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == ReferenceAttribute.CopyFunction(3362))
							{
								viewState  =   true;
							}
							else if(printState == ReferenceAttribute.CopyFunction(3369))
							{
								viewState  =   false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						var exportDictionary  =   usageDictionary[PdfNames.Export] as PdfCosDictionary;
						if (exportDictionary != null)
						{
							var exportState  =   exportDictionary.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == ReferenceAttribute.CopyFunction(3362))
							{
								viewState  =   true;
							}
							else if(exportState == ReferenceAttribute.CopyFunction(3369))
							{
								viewState  =   false;
							}
						}
						break;
				}
			}
			return viewState;
		}
	}
}
