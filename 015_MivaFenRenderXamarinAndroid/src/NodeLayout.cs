/*
 * Interprets a PDF content stream one operator at a time and turns it into calls on callback
 * fields that a renderer supplies, for stroking, filling, clipping, shading, images, forms, state
 * changes and glyphs. HandleOperator is the single entry point. It updates a stack of graphics
 * states, builds the current path in one reusable path object, and tracks marked-content
 * visibility so painting is skipped inside hidden optional content. Text operators keep text
 * matrices in the top state and lay out glyph positions through ShowText, ShowString and
 * DrawGlyph, which share a scratch metrics array. Fonts are loaded once per resource name and can
 * also be shared across instances through a caller-supplied cache keyed by object number. Errors
 * are appended to a caller-owned list or thrown, depending on the ErrorHandling mode.
 */
using System;
using System.Collections.Generic;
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
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.Android
{
		internal partial class NodeLayout : PdfContentParser
	{
		/// <summary>
		/// Integer handed as the first argument to every PdfRenderingError this class records, so
		/// all errors from one instance carry the same value.
		/// </summary>
		private int _renderingError;
		/// <summary>
		/// Pool of graphics states popped by Q. CreateGraphicsState takes from here before
		/// allocating, so long q/Q sequences reuse objects instead of creating one per save.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _unusedGraphicsStates;
		/// <summary>
		/// Caller-owned list. Errors are only appended to it here, never cleared, so one list can
		/// collect errors from several instances.
		/// </summary>
		private List<PdfRenderingError> _renderingErrors;
		private bool _ocgsEnabled;
		/// <summary>
		/// Passed unchanged to soft-mask and shading construction.
		/// </summary>
		private int _clipDepth;
		private PdfCosDictionary _layerConfigurations;
		private PdfLayerRenderTarget _renderFor;
		/// <summary>
		/// One entry per open marked-content sequence (BDC or BMC) while a layer render target is
		/// set. Each entry is the effective visibility inside that sequence, so an EMC can restore
		/// the enclosing value.
		/// </summary>
		private Stack<bool> _ocmd_states;
		/// <summary>
		/// Gate checked by the painting, shading, image and text-showing operators. Path
		/// construction and state operators run regardless, so the graphics state stays consistent
		/// across hidden content.
		/// </summary>
		private bool _renderingEnabled;
		private string _uniqueRenderingId;
		/// <summary>
		/// Scratch buffer filled by the font's metric calls in DrawGlyph. Indices 2, 3 and 4 are
		/// read right after each call, so each value must be used before the next call overwrites
		/// the buffer.
		/// </summary>
		private double[] _areas;
		/// <summary>
		/// Single path object reused for the whole stream. Path operators append to it, and
		/// ResetPath clears it after each painting operator or n.
		/// </summary>
		private ExtensibleGraphicPath _path;
		/// <summary>
		/// Pending clip set by W or W*. It refers to the same object as _path and is applied by the
		/// next painting operator or n, then dropped.
		/// </summary>
		private ExtensibleGraphicPath _negativeArea;
		private PdfFillMode _negativeFillMode;
		private int _clipLevel;
		/// <summary>
		/// Counter of BT operators, stamped into each state's ProcessPath. The second constructor
		/// seeds it from the parent state, so nested content keeps counting from there.
		/// </summary>
		private int _textObjectCount;
		protected PdfImageDecoderContext _imageDecoderContext;
		private PdfRenderingErrorHandling _errorHandling;
		internal PdfFontSubstitution FontSubstitution;
		/// <summary>
		/// Renderer callbacks. They are invoked without null checks, so each must be assigned
		/// before HandleOperator reaches an operator that uses it; otherwise a
		/// NullReferenceException follows.
		/// </summary>
		internal MemoryEditor OnStrokePath;
		internal XmlFileDictionary OnFillPath;
		internal PluginDictionary OnFillStrokePath;
		internal AssistantDictionary OnClipPath;
		internal DeploymentSite OnSaveGraphicsState;
		internal FormOptions OnRestoreGraphicsState;
		internal DeviceScope OnShadePath;
		internal PaneStream OnApplyExtendedGraphicsState;
		internal ToolboxFactory OnSetBlendMode;
		internal SolutionSite OnDrawImage;
		internal SolutionSite OnMaskImage;
		internal DomainAttribute OnDrawForm;
		internal ServerManager LoadPattern;
		internal ConfigOptions OnProcessGlyphs;
		private Dictionary<string, PdfColorSpace> _predefinedColorSpaces;
		/// <summary>
		/// Fonts loaded by this instance, keyed by a fixed prefix plus the font resource name, so a
		/// repeated Tf with the same name reuses the loaded font.
		/// </summary>
		private Dictionary<string, object> _simpleFonts;
		/// <summary>
		/// Caller-supplied font cache keyed by the font dictionary's object number. LoadFont both
		/// reads and writes it, so instances given the same dictionary can share fonts.
		/// </summary>
		private Dictionary<long, object> _cachedFonts;
		/// <summary>
		/// Builds a parser with a fresh top graphics state. The top entry left by the base
		/// constructor is popped and replaced with a PdfRenderingGraphicsState, because the
		/// handlers cast Peek() to that type and would otherwise get null. Error handling starts as
		/// IgnorePageContentErrors until ErrorHandling is set.
		/// </summary>
		internal NodeLayout(Dictionary<long, object> cachedFonts, int renderingError, List<PdfRenderingError> renderingErrors, byte[] contents, PdfLayerRenderTarget renderFor, PdfCosDictionary layerConfigurations, bool ocgsEnabled, int clipDepth) : base((PdfContentStreamContainer)null, contents)
		{
			_uniqueRenderingId = Guid.NewGuid().ToString();
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			_path = new ExtensibleGraphicPath();
			_predefinedColorSpaces = new Dictionary<string, PdfColorSpace>();
			_simpleFonts = new Dictionary<string, object>();
			_cachedFonts = cachedFonts;
			// Fixed-size metric scratch buffer; DrawGlyph reads only indices 2 to 4.
			_areas = new double[64];
			_clipLevel = 0;
			_textObjectCount = 0;
			_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			_renderingError = renderingError;
			_renderingErrors = renderingErrors;
			_renderFor = renderFor;
			_layerConfigurations = layerConfigurations;
			_ocmd_states = new Stack<bool>();
			_renderingEnabled = true;
			_ocgsEnabled = ocgsEnabled;
			_unusedGraphicsStates = new Stack<PdfRenderingGraphicsState>();
			_clipDepth = clipDepth;
		}
		/// <summary>
		/// Builds a parser that continues from an existing rendering state. The pool is created
		/// first because CreateGraphicsState reads it. The new top state is therefore a separate
		/// object, filled from renderingState by UpdateFromGraphicsState.
		/// </summary>
		internal NodeLayout(PdfRenderingGraphicsState renderingState, Dictionary<long, object> cachedFonts, int renderingError, List<PdfRenderingError> renderingErrors, byte[] contents, PdfLayerRenderTarget renderFor, PdfCosDictionary layerConfigurations, bool ocgsEnabled, int clipDepth) : base((PdfContentStreamContainer)null, (PdfGraphicsState)renderingState, contents)
		{
			_unusedGraphicsStates = new Stack<PdfRenderingGraphicsState>();
			_uniqueRenderingId = Guid.NewGuid().ToString();
			graphicsState.Pop();
			graphicsState.Push((PdfGraphicsState)CreateGraphicsState(renderingState));
			_path = new ExtensibleGraphicPath();
			_predefinedColorSpaces = new Dictionary<string, PdfColorSpace>();
			_simpleFonts = new Dictionary<string, object>();
			_cachedFonts = cachedFonts;
			_areas = new double[64];
			// Clip level and text object count carry over from the parent state, so both continue
			// from the parent's values instead of restarting at zero.
			_clipLevel = renderingState.ClipDepth;
			_textObjectCount = renderingState.ProcessPath;
			_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			_renderingError = renderingError;
			_renderingErrors = renderingErrors;
			_renderFor = renderFor;
			_layerConfigurations = layerConfigurations;
			_ocmd_states = new Stack<bool>();
			_renderingEnabled = true;
			_ocgsEnabled = ocgsEnabled;
			_clipDepth = clipDepth;
		}
		internal int ClipLevel
		{
			get { return _clipLevel; }
			set { _clipLevel = value; }
		}
		internal int TextObjectCount
		{
			get { return _textObjectCount; }
			set { _textObjectCount = value; }
		}
		internal PdfImageDecoderContext ImageDecoderContext
		{
			get { return _imageDecoderContext; }
			set { _imageDecoderContext = value; }
		}
		internal PdfRenderingErrorHandling ErrorHandling
		{
			get { return _errorHandling; }
			set { _errorHandling = value; }
		}
		/// <summary>
		/// Supplies a state for q or for seeding a constructor: a pooled state if one exists,
		/// otherwise a new one. Either way UpdateFromGraphicsState fills it from renderingState
		/// before it is returned.
		/// </summary>
		private PdfRenderingGraphicsState CreateGraphicsState(PdfRenderingGraphicsState renderingState)
		{
			PdfRenderingGraphicsState state;
			if (_unusedGraphicsStates.Count == 0)
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = _unusedGraphicsStates.Pop();
			}
			state.UpdateFromGraphicsState(renderingState);
			return state;
		}
		/// <summary>
		/// Clears the current path after painting or n and drops any pending clip, so the next path
		/// starts empty.
		/// </summary>
		private void ResetPath()
		{
			_negativeArea = null;
			_path.DisableDomain();
		}
		/// <summary>
		/// Central dispatcher. It validates the operands, updates marked-content visibility, then
		/// handles the operator in one if-else chain. Numeric operands are read from index 1 upward
		/// throughout, and names or arrays from objectOperands[0].
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Invalid operand sets are reported according to ErrorHandling. The two throw modes
			// throw at once. The other modes first record an InvalidPageContentOperator error;
			// IgnorePageContentErrors and IgnoreAllErrors then throw, and the remaining modes
			// return without handling the operator.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errorMessage = String.Format(OutlineScope.UnregisterTextFile(2510), op, doubleOperands[0], objectOperands.Count);
				if (_errorHandling == PdfRenderingErrorHandling.ThrowException || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(errorMessage);
				}
				PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
				_renderingErrors.Add(renderingError);
				if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(renderingError.Message);
				}
				return;
			}
			// Marked-content tracking runs only when a layer render target is set. It happens
			// before the main chain, which BDC, BMC and EMC otherwise fall through.
			if (op == PdfContentStreamOperatorType.BDC)
			{
				if (_renderFor != PdfLayerRenderTarget.Unknown)
				{
					// A BDC is judged only when its tag equals a fixed name and its second operand
					// is a name found in the Properties resources; any other shape counts as
					// visible. The result is ANDed with the current gate. For example, a visible
					// sequence nested in a hidden one still pushes false.
					bool render = true;
					if (objectOperands.Count > 1)
					{
						PdfCosName tagName = objectOperands[0] as PdfCosName;
						if (tagName != null)
						{
							if (tagName.Value == OutlineScope.UnregisterTextFile(2720))
							{
								PdfCosName resourceName = objectOperands[1] as PdfCosName;
								if (resourceName != null)
								{
									PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(resourceName);
									if (properties != null)
									{
										render = this.IsContentVisible(properties, _renderFor);
									}
								}
							}
						}
					}
					_ocmd_states.Push(render && _renderingEnabled);
					_renderingEnabled = render && _renderingEnabled;
				}
			}
			else if (op == PdfContentStreamOperatorType.BMC)
			{
				if (_renderFor != PdfLayerRenderTarget.Unknown)
				{
					// BMC carries no properties, so it inherits the enclosing value, or true at
					// top level. Pushing that value keeps BMC/EMC pairs balanced on the stack.
					bool render = _ocmd_states.Count > 0 ? _ocmd_states.Peek() : true;
					_ocmd_states.Push(render);
				}
			}
			else if (op == PdfContentStreamOperatorType.EMC)
			{
				if (_renderFor != PdfLayerRenderTarget.Unknown)
				{
					// The count check tolerates an EMC without an opener. The gate then becomes
					// the enclosing sequence's value, or true when none is open.
					if (_ocmd_states.Count > 0)
					{
						_ocmd_states.Pop();
					}
					_renderingEnabled = _ocmd_states.Count > 0 ? _ocmd_states.Peek() : true;
				}
			}
			// graphics state
			if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.QT)
			{
				// q pushes a copy of the current state so that Q can undo later changes. The
				// renderer is told through OnSaveGraphicsState, which receives the new top state.
				PdfGraphicsState state = graphicsState.Peek();
				graphicsState.Push(CreateGraphicsState(state as PdfRenderingGraphicsState));
				OnSaveGraphicsState(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				// Any pending clip from W is discarded on restore. The bottom state is never
				// popped: with one state left, Q is reported as TooManyGraphicsStateRestores
				// instead.
				_negativeArea = null;
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState state = graphicsState.Peek();
					graphicsState.Pop();
					// The popped state goes to the pool, where a later q reuses it.
					_unusedGraphicsStates.Push(state as PdfRenderingGraphicsState);
					state = graphicsState.Peek();
					OnRestoreGraphicsState(state as PdfRenderingGraphicsState);
				}
				else
				{
					if (_errorHandling == PdfRenderingErrorHandling.ThrowException || _errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(OutlineScope.UnregisterTextFile(2727));
					}
					else
					{
						PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.TooManyGraphicsStateRestores, OutlineScope.UnregisterTextFile(2727));
						_renderingErrors.Add(renderingError);
						if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(renderingError.Message);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.gs)
			{
				// gs applies a named ExtGState resource to the current top state.
				PdfCosName gsStateName = objectOperands[0] as PdfCosName;
				ApplyGraphicsStateResource(gsStateName, graphicsState.Peek());
			}
			// color
			else if (op == PdfContentStreamOperatorType.CS)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				// CS hands the named stroking colour space to CleanResource; cs below passes the
				// fill colour space to ConnectPane.
				CleanResource(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				ConnectPane(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.SC)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// The number of values taken comes from the current colour space, copied from
				// operand 1 onward. For example, with three components, operands 1 to 3 become the
				// new stroke colour.
				double[] newColors = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.StrokeColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.SCN)
			{
				PdfGraphicsState state = graphicsState.Peek();
				if (state.StrokeColorSpace != null)
				{
					// Pattern colour. The operand names a pattern resource and is recorded as the
					// colour space ID. Type 1 (tiling) patterns go to LoadPattern, and those with
					// PaintType 2 also take colour values. Type 2 (shading) patterns get a
					// GraphicPattern wrapping the loaded shading. A missing PatternType reads as 0
					// and matches neither branch.
					if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternDictionary != null)
						{
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									double[] newColors = new double[4];
									Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
									state.StrokeColor = newColors;
								}
								LoadPattern(patternDictionary, state as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).StrokePattern.Shading = LoadShading(state, patternDictionary);
							}
						}
					}
					else
					{
						// Non-pattern colour: as with SC, the stroke colour space's component
						// count decides how many operands are copied.
						double[] newColors = new double[state.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
						state.StrokeColor = newColors;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.sc)
			{
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.FillColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.scn)
			{
				PdfGraphicsState state = graphicsState.Peek();
				if (state.FillColorSpace != null)
				{
					// Same handling as SCN, applied to the fill colour, the fill colour space ID
					// and FillPattern. LoadPattern receives false here, where SCN passes true.
					if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						state.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary patternDictionary = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (patternDictionary != null)
						{
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (patternType == 1)
							{
								int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								if (paintType == 2)
								{
									double[] newColors = new double[4];
									Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
									state.FillColor = newColors;
								}
								LoadPattern(patternDictionary, state as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2)
							{
								(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(state as PdfRenderingGraphicsState).FillPattern.Shading = LoadShading(state, patternDictionary);
							}
						}
					}
					else
					{
						double[] newColors = new double[state.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
						state.FillColor = newColors;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.RG)
			{
				// CleanResource runs first, as for CS, and the component count is read after it.
				// RG, K and G differ only in the device space name.
				CleanResource(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.StrokeColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.rg)
			{
				// Fill counterpart of RG, using ConnectPane as cs does; k and g follow the same
				// pattern.
				ConnectPane(PdfNames.DeviceRGB);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.FillColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				CleanResource(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.StrokeColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				ConnectPane(PdfNames.DeviceCMYK);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.FillColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				CleanResource(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.StrokeColor = newColors;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				this.ConnectPane(PdfNames.DeviceGray);
				PdfGraphicsState state = graphicsState.Peek();
				double[] newColors = new double[state.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, newColors, 0, newColors.Length);
				state.FillColor = newColors;
			}
			// matrix
			else if (op == PdfContentStreamOperatorType.cm)
			{
				// cm multiplies the six operands into the top state's current transformation
				// matrix, so the next Q undoes it.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfGraphicsState state = graphicsState.Peek();
				state.CTM.Multiply(matrix, false);
			}
			// path
			else if (op == PdfContentStreamOperatorType.m)
			{
				// Path operators always append to _path; only the painting operators check the
				// rendering gate.
				_path.RebuildDomain(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				_path.FindSolution(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.re)
			{
				// re is emitted as a closed four-corner subpath. Example: x 10, y 20, w 30, h 40
				// gives corners (10,20), (40,20), (40,60) and (10,60), followed by CheckPartition
				// and by RegisterOptions with the start point.
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double w = doubleOperands[3];
				double h = doubleOperands[4];
				_path.RebuildDomain(x, y);
				_path.FindSolution(x + w, y);
				_path.FindSolution(x + w, y + h);
				_path.FindSolution(x, y + h);
				_path.CheckPartition();
				_path.RegisterOptions(x, y);
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				_path.RebuildXmlFile(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				_path.CopyMemory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				_path.ClearPlugin(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				_path.CheckPartition();
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// n paints nothing but still applies a pending W/W* clip, then clears the path.
				if (_negativeArea != null)
				{
					OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
					_negativeArea = null;
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.j)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineJoin = (PdfLineJoin)((int)(doubleOperands[1]));
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.LineCap = (PdfLineCap)((int)(doubleOperands[1]));
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				state.DashPattern = ConfigStack.UnregisterTextFile(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				// Strokes only when visible. A pending clip is applied after painting, because in
				// PDF a W clip takes effect after the painting operator. ResetPath runs in either
				// case, so a hidden path does not carry into the next one.
				if (_renderingEnabled)
				{
					OnStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				if (_renderingEnabled)
				{
					// s first runs CheckPartition, as h does, before stroking. b and b* below do
					// the same before fill-and-stroke.
					_path.CheckPartition();
					OnStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				// f and F fill with nonzero winding and f* below with even-odd; B and B* use the
				// same two rules for fill-and-stroke.
				if (_renderingEnabled)
				{
					OnFillPath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f_)
			{
				if (_renderingEnabled)
				{
					OnFillPath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				if (_renderingEnabled)
				{
					OnFillStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B_)
			{
				if (_renderingEnabled)
				{
					OnFillStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				if (_renderingEnabled)
				{
					_path.CheckPartition();
					OnFillStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.Winding, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b_)
			{
				if (_renderingEnabled)
				{
					_path.CheckPartition();
					OnFillStrokePath(_path, (graphicsState.Peek() as PdfRenderingGraphicsState), PdfFillMode.EvenOdd, false);
					if (_negativeArea != null)
					{
						OnClipPath(_negativeArea, (graphicsState.Peek() as PdfRenderingGraphicsState), _negativeFillMode, false);
						_negativeArea = null;
					}
				}
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// A path of exactly two points that starts with operator code 0 sets no clip and
				// leaves any earlier pending clip in place.
				if (_path.PointsCount == 2 && _path.Operators[_path.OperatorsStart] == 0)
				{
					return;
				}
				// The clip refers to the live path object. The next painting operator or n
				// consumes it, and ResetPath or Q drops it.
				_negativeArea = _path;
				_negativeFillMode = PdfFillMode.Winding;
			}
			else if (op == PdfContentStreamOperatorType.W_)
			{
				if (_path.PointsCount == 2 && _path.Operators[_path.OperatorsStart] == 0)
				{
					return;
				}
				_negativeArea = _path;
				_negativeFillMode = PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.sh)
			{
				// sh paints a named shading directly. The shading uses the current CTM when the
				// resource has no pattern matrix.
				if (_renderingEnabled)
				{
					PdfCosName shaderName = (objectOperands[0] as PdfCosName);
					GraphicShading shader = LoadShading(graphicsState.Peek(), shaderName);
					OnShadePath(shader, (graphicsState.Peek() as PdfRenderingGraphicsState));
				}
			}
			else if (op == PdfContentStreamOperatorType.Do)
			{
				// Do resolves an XObject by name. Non-stream objects, missing objects and
				// undecodable images are reported according to ErrorHandling:
				// ThrowExceptionForAnyErrors throws at once, every other listed mode records an
				// error, and IgnoreAllErrors also throws after recording.
				if ( !_renderingEnabled) { return; }
				PdfCosName resourceName = (objectOperands[0] as PdfCosName);
				PdfCosObject _do = (context as PdfContentStreamContainer).GetXObjectResource(resourceName);
				if (_do != null)
				{
					PdfCosStream imageStream = _do as PdfCosStream;
					if (imageStream == null)
					{
						switch (_errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(OutlineScope.UnregisterTextFile(2857) + resourceName.Value + OutlineScope.UnregisterTextFile(2874));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.InvalidObjectType, OutlineScope.UnregisterTextFile(2857) + resourceName.Value + OutlineScope.UnregisterTextFile(2874));
								_renderingErrors.Add(renderingError);
								if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
						return;
					}
					// An empty or absent stream body is recorded as MissingImageData, and
					// processing then goes on to the subtype check.
					if (imageStream.InternalStream == null || imageStream.InternalStream.Length == 0)
					{
						switch (_errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(OutlineScope.UnregisterTextFile(2921) + resourceName.Value);
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.MissingImageData, OutlineScope.UnregisterTextFile(2921) + resourceName.Value);
								_renderingErrors.Add(renderingError);
								if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
					}
					PdfCosName doSubtype = imageStream[PdfNames.Subtype] as PdfCosName;
					if (doSubtype != null)
					{
						// Image XObject: decoded with the image decoder context. Masks go to
						// OnMaskImage and other images to OnDrawImage, each wrapped in an
						// ImageRenderingSurface whose flag follows IsImageMask.
						if (doSubtype.Value == OutlineScope.UnregisterTextFile(2972))
						{
							PdfVisualImage img = PdfImageDecoder.Decode(imageStream, true, true, false, _imageDecoderContext);
							if( img != null && img.ImageStream != null)
							{
								if (img.IsImageMask)
								{
									OnMaskImage(new GraphicImage(new Rendering.RenderingSurfaces.ImageRenderingSurface(img, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
								}
								else
								{
									OnDrawImage(new GraphicImage(new Rendering.RenderingSurfaces.ImageRenderingSurface(img, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
								}
								return;
							}
							else
							{
								switch (_errorHandling)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(OutlineScope.UnregisterTextFile(2985) + resourceName.Value + OutlineScope.UnregisterTextFile(3020));
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.MissingImageData, OutlineScope.UnregisterTextFile(2985) + resourceName.Value + OutlineScope.UnregisterTextFile(3020));
										_renderingErrors.Add(renderingError);
										if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}
										break;
								}
							}
						}
						else if (doSubtype.Value == OutlineScope.UnregisterTextFile(3063))
						{ // form
							// Form XObject: its Parent entry is set to the current container only
							// while OnDrawForm runs, and cleared afterwards.
							imageStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
							this.OnDrawForm(imageStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
							imageStream[PdfNames.Parent] = null;
						}
					}
				}
				else
				{
					switch (_errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(OutlineScope.UnregisterTextFile(2857) + resourceName.Value + OutlineScope.UnregisterTextFile(3074));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.MissingObject, OutlineScope.UnregisterTextFile(2857) + resourceName.Value + OutlineScope.UnregisterTextFile(3074));
							_renderingErrors.Add(renderingError);
							if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(renderingError.Message);
							}
							break;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BI)
			{
				// The inline image is handled before the visibility check, so it is processed even
				// when drawing is skipped. A null image, or one without ImageStream, falls through
				// to the MissingImageData report.
				PdfVisualImage img = HandleInlineImage(context as PdfContentStreamContainer, null, true, _imageDecoderContext);
				if ( !_renderingEnabled) { return; }
				if (img != null)
				{
					if (img.ImageStream != null)
					{
						if (img.IsImageMask)
						{
							OnMaskImage(new GraphicImage(new Rendering.RenderingSurfaces.ImageRenderingSurface(img, true)), (graphicsState.Peek() as PdfRenderingGraphicsState));
						}
						else
						{
							OnDrawImage(new GraphicImage(new Rendering.RenderingSurfaces.ImageRenderingSurface(img, false)), (graphicsState.Peek() as PdfRenderingGraphicsState));
						}
						return;
					}
				}
				switch (_errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException(OutlineScope.UnregisterTextFile(3113));
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.MissingImageData, OutlineScope.UnregisterTextFile(3113));
						_renderingErrors.Add(renderingError);
						if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidDataException(renderingError.Message);
						}
						break;
				}
			}
			else if (op == PdfContentStreamOperatorType.BT)
			{
				// BT numbers the text object in the state and resets Tm, Tlm and DetachDomain to
				// identity. Tm and Tlm share one matrix instance until the next Td, TD or T*
				// replaces Tm with a copy.
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				_textObjectCount++;
				state.ProcessPath = _textObjectCount;
				state.Tm = new PdfMatrix();
				state.Tlm = state.Tm;
				state.DetachDomain = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.ET)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// ET applies the clip held in FormatCommand, if one was set, with the last
				// argument true, then clears it.
				if (state.FormatCommand != null)
				{
					OnClipPath(state.FormatCommand, state, PdfFillMode.Winding, true);
					state.FormatCommand = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Tm and Tlm receive the same matrix instance. DetachDomain gets a separate copy,
				// which glyph layout moves as it draws.
				state.Tm = matrix;
				state.Tlm = matrix;
				state.DetachDomain = new PdfMatrix( matrix);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextRenderingMode = (PdfTextRenderingMode)((int)doubleOperands[1]);
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				PdfGraphicsState state = graphicsState.Peek();
				// Tz is a percentage: 100 becomes a factor of 1.0, and 50 becomes 0.5.
				state.HorizontalScaling = doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TL)
			{
				PdfGraphicsState state = graphicsState.Peek();
				state.TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Td)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// Td moves the line matrix in place, then restarts Tm and DetachDomain as copies
				// of it, so glyph advances never disturb Tlm.
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = new PdfMatrix(state.Tlm);
				state.DetachDomain = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// TD also sets the leading to minus ty. For example, TD 0 -14 sets a leading of 14
				// before moving down by 14.
				state.TextLeading = -doubleOperands[2];
				state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				state.Tm = new PdfMatrix(state.Tlm);
				state.DetachDomain = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TStar)
			{
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// T* moves down by one leading: with leading 14, the line matrix is translated by
				// (0, -14).
				state.Tlm.Translate(0, -state.TextLeading);
				state.Tm = new PdfMatrix(state.Tlm);
				state.DetachDomain = new PdfMatrix(state.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// LoadFont may return null, in which case ShowText draws nothing until another
				// font is set.
				state.DeployServer = LoadFont(state, fontName);
				state.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				// Text showing is skipped while hidden, so neither glyphs nor DetachDomain
				// advance.
				if ( !_renderingEnabled) { return; }
				ShowText(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.Quote)
			{
				if ( !_renderingEnabled) { return; }
				// The ' operator is T* followed by showing the string.
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				state.Tlm.Translate(0, -state.TextLeading);
				state.Tm = new PdfMatrix(state.Tlm);
				state.DetachDomain = new PdfMatrix(state.Tlm);
				ShowText(objectOperands[0]);
			}
			else if (op == PdfContentStreamOperatorType.DoubleQuote)
			{
				if ( !_renderingEnabled) { return; }
				PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
				// The " operator sets word spacing from operand 1 and character spacing from
				// operand 2, then moves to the next line and shows the string.
				state.WordSpacing = doubleOperands[1];
				state.CharacterSpacing = doubleOperands[2];
				state.Tlm.Translate(0, -state.TextLeading);
				state.Tm = new PdfMatrix(state.Tlm);
				state.DetachDomain = new PdfMatrix(state.Tlm);
				ShowText(objectOperands[0]);
			}
			else
			{
				// Only operators outside the enum are reported here; known operators without a
				// branch are passed over without a report. The ignore modes record
				// InvalidPageContentToken, and IgnoreAllErrors and IgnorePageContentErrors then
				// throw.
				if (!Enum.IsDefined((typeof(PdfContentStreamOperatorType)), (int)op))
				{
					string errorMessage = OutlineScope.UnregisterTextFile(3198);
					switch (_errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException(errorMessage);
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
							_renderingErrors.Add(renderingError);
							if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(errorMessage);
							}
							else
							{
								break;
							}
						case PdfRenderingErrorHandling.StopRendering:
							break;
						default:
							break;
					}
				}
			}
		}
		/// <summary>
		/// Nothing is flushed at the end; painting happens per operator.
		/// </summary>
		public override void HandleEndParsing()
		{
			// no more actions needed
		}
		/// <summary>
		/// Each parameter defaults to the state's current value, so keys missing from the ExtGState
		/// leave that parameter unchanged. A SMask dictionary builds a soft mask, and a SMask name
		/// equal to a fixed string clears it. Any other SMask value keeps the current mask.
		/// </summary>
		private void ApplyGraphicsStateResource(PdfCosName stateName, PdfGraphicsState state)
		{
			PdfCosDictionary extGStateDictionary = (context as PdfContentStreamContainer).GetGraphicsStateResource(stateName);
			if (extGStateDictionary != null)
			{
				state.LineWidth = extGStateDictionary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)((int)extGStateDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap));
				state.LineJoin = (PdfLineJoin)((int)extGStateDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin));
				state.MiterLimit = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = extGStateDictionary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				PdfCosDictionary smaskDict = extGStateDictionary[PdfNames.SMask] as PdfCosDictionary;
				if (smaskDict != null)
				{
					(state as PdfRenderingGraphicsState).EnableServer = Rendering.Core.GraphicSoftMask.BuildNetwork(smaskDict, _clipDepth);
				}
				else
				{
					PdfCosName smaskName = extGStateDictionary[PdfNames.SMask] as PdfCosName;
					if (smaskName != null)
					{
						if (smaskName.Value == OutlineScope.UnregisterTextFile(3271))
						{
							(state as PdfRenderingGraphicsState).EnableServer = null;
						}
					}
				}
				// The renderer is notified before the blend mode is parsed, so it sees the new
				// line, alpha and mask values.
				OnApplyExtendedGraphicsState(state as PdfRenderingGraphicsState);
				try
				{
					// A missing BM yields a fixed default name, and one other fixed name is mapped
					// to that default. The first character is dropped before a case-insensitive
					// enum parse. A failing parse leaves BlendMode unchanged and skips
					// OnSetBlendMode. Exceptions from OnSetBlendMode are also swallowed.
					string blendMode = extGStateDictionary.GetKeyValueAsString(PdfNames.BM, OutlineScope.UnregisterTextFile(3282));
					if (blendMode == OutlineScope.UnregisterTextFile(3297))
					{
						blendMode = OutlineScope.UnregisterTextFile(3282);
					}
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					OnSetBlendMode(state as PdfRenderingGraphicsState);
				}
				catch
				{
					// ignore parsing error
				}
			}
		}
		/// <summary>
		/// Looks up a shading by name in the Shading resources; a name that is not found yields
		/// null through the overload below.
		/// </summary>
		private GraphicShading LoadShading(PdfGraphicsState state, PdfCosName patternResource)
		{
			PdfCosDictionary shaderResource = (context as PdfContentStreamContainer).GetShadingResource(patternResource);
			return LoadShading(state, shaderResource);
		}
		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary. A dictionary with a
		/// PatternType entry contributes its Matrix and passes its Shading subdictionary on.
		/// Returns null when nothing resolves.
		/// </summary>
		private GraphicShading LoadShading(PdfGraphicsState state, PdfCosDictionary shaderResource)
		{
			GraphicShading shader = null;
			PdfMatrix patternMatrix = null;
			if (shaderResource != null)
			{
				if (shaderResource[PdfNames.PatternType] != null)
				{
					PdfCosArray matrix = shaderResource[PdfNames.Matrix] as PdfCosArray;
					if (matrix != null)
					{
						double[] entries = ConfigStack.UnregisterTextFile(matrix);
						patternMatrix = new PdfMatrix(entries[0], entries[1], entries[2], entries[3], entries[4], entries[5]);
					}
					shaderResource = shaderResource[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shaderResource != null)
				{
					shader = GraphicShading.ShowControl(shaderResource, _clipDepth);
				}
			}
			if (shader != null)
			{
				// A pattern matrix becomes both the Matrix and the CTM of the shader. Otherwise
				// Matrix is identity and CTM is a copy of the current CTM, so later cm operators
				// do not move a shader that is already built.
				if (patternMatrix != null)
				{
					shader.Matrix = patternMatrix;
					shader.CTM = patternMatrix;
				}
				else
				{
					shader.Matrix = new PdfMatrix();
					shader.CTM = new PdfMatrix(state.CTM);
				}
			}
			return shader;
		}
		/// <summary>
		/// Resolves a font resource and returns its loaded font. The per-instance name cache is
		/// checked first and the shared object-number cache second; the font is loaded by subtype
		/// only when both miss.
		/// </summary>
		private ConditionStack LoadFont(PdfGraphicsState state, PdfCosName fontResourceName)
		{
			ConditionStack font = null;
			string simpleFontKey = OutlineScope.UnregisterTextFile(3337) + fontResourceName.Value;
			long fontKeyNumber = 0;
			PdfCosDictionary fontResource = (context as PdfContentStreamContainer).GetFontResource(fontResourceName);
			// A missing resource is reported according to ErrorHandling, then replaced by a
			// built-in Type1 dictionary with WinAnsiEncoding and a fixed base font, so text can
			// still be drawn.
			if (fontResource == null)
			{
				string errorMessage = OutlineScope.UnregisterTextFile(3342) + fontResourceName.Value + OutlineScope.UnregisterTextFile(3353);
				switch (ErrorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMessage);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(_renderingError, PdfRenderingErrorType.MissingObject, errorMessage);
						_renderingErrors.Add(renderingError);
						if (ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errorMessage);
						}
						else
						{
							break;
						}
					default:
						break;
				}
				// The replacement dictionary has no object number, so it is cached only by name.
				fontResource = new PdfCosDictionaryContainer();
				fontResource[PdfNames.Type] = PdfNames.Font;
				fontResource[PdfNames.Subtype] = PdfNames.Type1;
				fontResource[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontResource[PdfNames.BaseFont] = new PdfCosName(OutlineScope.UnregisterTextFile(3386));
			}
			else
			{
				// Only a PdfCosDictionaryContainer supplies an object number. Other dictionaries
				// leave it at 0, which keeps them out of the shared cache.
				if (fontResource is PdfCosDictionaryContainer)
				{
					fontKeyNumber = (fontResource as PdfCosDictionaryContainer).OriginalObjectNumber;
				}
			}
			// FontDictionary is set even on a cache hit, because DrawGlyph reads BaseFont from it.
			state.FontDictionary = fontResource;
			if (_simpleFonts.ContainsKey(simpleFontKey))
			{
				font = (ConditionStack)_simpleFonts[simpleFontKey];
			}
			else if (fontKeyNumber != 0 && _cachedFonts.ContainsKey(fontKeyNumber))
			{
				// cached renderer instance, passed by external call from client application to handle
				// font caching and sharing objects in more than one page rendering events
				font = (ConditionStack)_cachedFonts[fontKeyNumber];
			}
			else
			{
				PdfCosName fontSubtype = fontResource[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontResource[PdfNames.DescendantFonts];
				PdfCosObject charProcDict = fontResource[PdfNames.CharProcs];
				// Subtype is compared against fixed names. The first name goes to
				// DriveOptions.UnregisterTextFile and one goes to BuildNetwork; the others, and
				// unknown subtypes, go to PublishEditor. Without a Subtype, a CharProcs entry
				// selects BuildNetwork and a DescendantFonts entry selects UnregisterTextFile.
				if (fontSubtype != null)
				{
					if (fontSubtype.Value == OutlineScope.UnregisterTextFile(3407))
					{
						font = DriveOptions.UnregisterTextFile(fontResource, FontSubstitution);
					}
					else if (fontSubtype.Value == OutlineScope.UnregisterTextFile(3420))
					{
						font = DriveOptions.PublishEditor(fontResource, FontSubstitution);
					}
					else if (fontSubtype.Value == OutlineScope.UnregisterTextFile(3433))
					{
						font = DriveOptions.PublishEditor(fontResource, FontSubstitution);
					}
					else if (fontSubtype.Value == OutlineScope.UnregisterTextFile(3450))
					{
						font = DriveOptions.PublishEditor(fontResource, FontSubstitution);
					}
					else if (fontSubtype.Value == OutlineScope.UnregisterTextFile(3469))
					{
						font = DriveOptions.BuildNetwork(fontResource);
					}
					else
					{
						font = DriveOptions.PublishEditor(fontResource, FontSubstitution);
					}
				}
				else if (charProcDict != null)
				{ // no subtype defined - so it can be Type3 as well
					font = DriveOptions.BuildNetwork(fontResource);
				}
				else if (descendantFonts != null)
				{ // no subtype defined for Type0 font (not spec valid)
					font = DriveOptions.UnregisterTextFile(fontResource, FontSubstitution);
				}
				else
				{
					font = DriveOptions.PublishEditor(fontResource, FontSubstitution);
				}
				// Null results are not cached, so a font that fails to load is tried again at the
				// next Tf with that name.
				if (font != null)
				{
					_simpleFonts[simpleFontKey] = font;
					if (fontKeyNumber != 0)
					{
						_cachedFonts[fontKeyNumber] = font;
					}
				}
			}
			return font;
		}
		/// <summary>
		/// Shows one Tj or TJ operand. The state's glyph list is replaced first, so OnProcessGlyphs
		/// receives only this operand's glyphs. With no font set, nothing is drawn and the list is
		/// left as it was.
		/// </summary>
		private void ShowText(PdfCosObject operand)
		{
			PdfRenderingGraphicsState state = (graphicsState.Peek() as PdfRenderingGraphicsState);
			if (state.DeployServer == null)
			{
				return;
			}
			state.ViewContext = new List<GlyphDisplayContext>();
			if (operand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray arr = operand as PdfCosArray;
				for (int i = 0; i < arr.Length; i++)
				{
					if (arr[i].Type == PdfCosObjectType.String)
					{
						ShowString(state, (arr[i] as PdfCosString));
					}
					else if (arr[i].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are in thousandths of the font size and are subtracted from
						// the position. For example, 250 at font size 12 gives a delta of -3,
						// moving the next glyph back by 3 units.
						OnUpdateGlyphPosition(state, (-(arr[i] as PdfCosNumber).Value * state.FontSize * 0.001));
					}
				}
			}
			else if (operand.Type == PdfCosObjectType.String)
			{
				PdfCosString str = operand as PdfCosString;
				ShowString(state, str);
			}
			// BatchBuildPlugin is called on the shared path object after the renderer has received
			// the glyph list.
			OnProcessGlyphs(state);
			_path.BatchBuildPlugin();
		}
		/// <summary>
		/// Walks the bytes through the font. NavigatePane returns a raw code and the number of
		/// bytes it used, and UpdateDirectory maps that raw code to a glyph code. Negative codes
		/// draw nothing but still consume their bytes.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString str)
		{
			byte[] buffer = str.BinaryValue;
			int index = 0;
			int rawCode = 0;
			int pos = 0;
			int code = -1;
			while (index < buffer.Length)
			{
				rawCode = state.DeployServer.AllocateFunction.NavigatePane(buffer, index, out pos);
				code = state.DeployServer.AllocateFunction.UpdateDirectory(rawCode);
				if (code >= 0)
				{
					DrawGlyph(state, code);
				}
				// Word spacing applies only to a single-byte code 32, as in PDF; a two-byte code
				// with value 32 gets none.
				if (rawCode == 32 && pos == 1)
				{
					OnUpdateGlyphPosition(state, state.WordSpacing);
				}
				index += pos;
			}
		}
		/// <summary>
		/// Moves the glyph origin by delta. When DisableDockingPane is set, the move is horizontal
		/// and scaled by HorizontalScaling; otherwise it is vertical and unscaled. Example: delta 3
		/// with scaling 0.5 moves 1.5 to the right in the first case.
		/// </summary>
		private void OnUpdateGlyphPosition(PdfRenderingGraphicsState state, double delta)
		{
			if (state.DeployServer.DisableDockingPane)
			{
				state.DetachDomain.Translate(delta * state.HorizontalScaling, 0);
			}
			else
			{
				state.DetachDomain.Translate(0, delta);
			}
		}
		/// <summary>
		/// Records one glyph and advances the origin. The font matrix scales by size times
		/// horizontal scaling across and by size upward, with text rise as the vertical offset. The
		/// glyph position is the translation of DetachDomain times that matrix.
		/// </summary>
		private void DrawGlyph(PdfRenderingGraphicsState state, int code)
		{
			PdfMatrix matrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			int index = state.DeployServer.ExtractControl(code);
			PdfMatrix pathMatrixStatic = null;
			// When DisableDockingPane is not set, the origin is saved and then shifted by
			// _areas[3] and [4], in thousandths of the font size; for example, 500 at size 10
			// shifts by 5. The saved copy is restored before the advance below.
			if (!state.DeployServer.DisableDockingPane)
			{
				pathMatrixStatic = new PdfMatrix(state.DetachDomain);
				state.DeployServer.IncreaseActivity(code, _areas);
				double dy = _areas[3] * 0.001;
				double dz = _areas[4] * 0.001;
				double vecX = dy * state.FontSize;
				double vecY = dz * state.FontSize;
				state.DetachDomain.Translate(-vecX, -vecY);
			}
			PdfMatrix pathMatrix = new PdfMatrix(state.DetachDomain);
			pathMatrix.Multiply(matrix);
			// The first glyph of an operand stores its glyph matrix in DisconnectEditor, with the
			// translation zeroed.
			if (state.ViewContext.Count == 0)
			{
				state.DisconnectEditor = new PdfMatrix(pathMatrix);
				state.DisconnectEditor.TX = 0;
				state.DisconnectEditor.TY = 0;
			}
			GlyphDisplayContext displayContext = new GlyphDisplayContext();
			displayContext.GlyphIndex = index;
			displayContext.X = pathMatrix.TX;
			displayContext.Y = pathMatrix.TY;
			state.ViewContext.Add(displayContext);
			// PublishProcess refills _areas. Index 2 is the width used for the vector glyph and,
			// when DisableDockingPane is set, for the advance.
			state.DeployServer.PublishProcess(code, _areas);
			double dw = _areas[2];
			// Vector outlines are built only when ExtractVector differs from
			// PathService.timerDisposed. A code 32 mapped to glyph index 0 is skipped when the
			// font's CheckPartition equals a fixed string, and one fixed BaseFont gets a width of
			// 0.
			if (state.DeployServer.CloneMenu.AttachSolution.ExtractVector != PathService.timerDisposed)
			{
				bool skipThis = code == 32 && index == 0 && state.DeployServer.AllocateFunction.CheckPartition == OutlineScope.UnregisterTextFile(3482);

				if (!skipThis)
				{
					string baseFont = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					if (baseFont == OutlineScope.UnregisterTextFile(3515))
					{
						dw = 0;
					}
					_path.BatchBuildPlugin();
					GlyphDefinition definition = state.DeployServer.CloneMenu.AttachSolution.LoadStream(index, state.DeployServer, dw, _path);
					displayContext.VectorGlyph = definition;
				}
			}
			// The advance is (width × 0.001 × size + Tc) × Th across; for example, width 500, size
			// 10, Tc 1 and Th 1 give 6. The other layout re-reads the metrics with
			// IncreaseActivity, restores the saved origin, and moves along y by width × 0.001 ×
			// size + Tc.
			if (state.DeployServer.DisableDockingPane)
			{
				double advanceWidth = (_areas[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.DetachDomain.Translate(advanceWidth, 0);
			}
			else
			{
				state.DeployServer.IncreaseActivity(code, _areas);
				double dx = _areas[2] * 0.001;
				double yAdvance = dx * state.FontSize + state.CharacterSpacing;
				state.DetachDomain = pathMatrixStatic;
				state.DetachDomain.Translate(0, yAdvance);
			}
		}
		/// <summary>
		/// Decides visibility for a marked-content properties dictionary; with no layer
		/// configurations, everything is visible. A type equal to one fixed name is judged as a
		/// single layer. Another fixed name marks a membership dictionary, whose OCGs are combined
		/// according to its policy.
		/// </summary>
		internal bool IsContentVisible(PdfCosDictionary properties, PdfLayerRenderTarget renderFor)
		{
			bool render = true;
			if (_layerConfigurations != null)
			{
				string ocproptype = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (ocproptype == OutlineScope.UnregisterTextFile(3530))
				{
					render = IsLayerVisible(properties, renderFor);
				}
				else if (ocproptype == OutlineScope.UnregisterTextFile(3539))
				{
					PdfCosArray ocgArray = properties[PdfNames.OCGs] as PdfCosArray;
					if (ocgArray == null)
					{
						// A single OCG dictionary is wrapped in a one-element array, so both forms
						// share the loop.
						PdfCosDictionary ocgSingle = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (ocgSingle != null)
						{
							ocgArray = new PdfCosArray();
							ocgArray.Add(ocgSingle);
						}
					}
					if (ocgArray != null)
					{
						bool[] ocgratio = new bool[ocgArray.Length];
						for (int i = 0; i < ocgArray.Length; i++)
						{
							ocgratio[i] = IsLayerVisible(ocgArray[i] as PdfCosDictionary, renderFor);
						}
						// The policy defaults to the name tested by the OR branch. The four
						// branches give AND, OR, NOT-OR and NOT-AND of the layer results. Example:
						// results {true, false} give false, true, false and true. With an empty
						// OCG array, AND gives true and OR gives false. An unknown policy leaves
						// render true.
						string policy = properties.GetKeyValueAsString(PdfNames.P, OutlineScope.UnregisterTextFile(3550));
						if (policy == OutlineScope.UnregisterTextFile(3563))
						{
							render = true;
							for (int i = 0; i < ocgratio.Length; i++)
							{
								render &= ocgratio[i];
							}
						}
						else if (policy == OutlineScope.UnregisterTextFile(3550))
						{
							render = false;
							for (int i = 0; i < ocgratio.Length; i++)
							{
								render |= ocgratio[i];
							}
						}
						else if (policy == OutlineScope.UnregisterTextFile(3576))
						{
							render = false;
							for (int i = 0; i < ocgratio.Length; i++)
							{
								render |= ocgratio[i];
							}
							render = !render;
						}
						else if (policy == OutlineScope.UnregisterTextFile(3591))
						{
							render = true;
							for (int i = 0; i < ocgratio.Length; i++)
							{
								render &= ocgratio[i];
							}
							render = !render;
						}
					}
				}
			}
			return render;
		}
		/// <summary>
		/// Computes one layer's visibility for the target. The starting value comes from a custom
		/// view-state key, Usage/View can then override it, and for Print or Export the matching
		/// usage entry overrides again, so the most specific setting wins. Values other than the
		/// two fixed names keep the earlier result, and an unknown target means visible.
		/// </summary>
		private bool IsLayerVisible(PdfCosDictionary ocgProperty, PdfLayerRenderTarget renderFor)
		{
			if (renderFor == PdfLayerRenderTarget.Unknown)
			{
				return true;
			}
			// Without a matching view-state value, the layer starts hidden.
			string initialState = ocgProperty.GetKeyValueAsString(PdfCustomNames.ViewState, "");
			bool renderForView = initialState == OutlineScope.UnregisterTextFile(3606);
			PdfCosDictionary usage = ocgProperty[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == OutlineScope.UnregisterTextFile(3606))
					{
						renderForView = true;
					}
					else if (viewState == OutlineScope.UnregisterTextFile(3613))
					{
						renderForView = false;
					}
				}
				switch (renderFor)
				{
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
						if (print != null)
						{
							string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == OutlineScope.UnregisterTextFile(3606))
							{
								renderForView = true;
							}
							else if (printState == OutlineScope.UnregisterTextFile(3613))
							{
								renderForView = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
						if (export != null)
						{
							string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == OutlineScope.UnregisterTextFile(3606))
							{
								renderForView = true;
							}
							else if (exportState == OutlineScope.UnregisterTextFile(3613))
							{
								renderForView = false;
							}
						}
						break;
				}
			}
			return renderForView;
		}
	}
}
