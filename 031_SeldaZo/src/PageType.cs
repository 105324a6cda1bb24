/*
 * Runs each operator of a page content stream in turn, keeping a stack of rendering graphics
 * states, a path under construction and a marked-content visibility flag. Drawing itself is handed
 * to the delegate fields, which HandleOperator calls without a null check, so every delegate an
 * operator can reach must be assigned before parsing starts. A clip set by W or W* waits in
 * _cachedShape and is passed to _generateController by the next painting operator or n. States
 * removed by Q go into _pageGraphicStates and are reused by the next q. Each problem is thrown or
 * recorded in _errors, depending on _handlingMode.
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

namespace SeldaZo
{
	internal partial class PageType : PdfContentParser
	{
		#region Fields.

		/// <summary>
		/// Page number put into every PdfRenderingError this parser records.
		/// </summary>
		private int _currentPage;
		/// <summary>
		/// Pool of graphics state objects popped by Q; CopyFromCurrentState takes from it before it
		/// allocates a new one.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _pageGraphicStates;
		private List<PdfRenderingError> _errors;
		private bool _ocgEnabled;
		private int _currentContent;
		private PdfCosDictionary ocgs;
		private PdfLayerRenderTarget _ocgTarget;
		/// <summary>
		/// One entry per open BDC or BMC section. Each entry is the visibility in force inside that
		/// section, outer sections already ANDed in.
		/// </summary>
		private Stack<bool> _ocgStack;
		/// <summary>
		/// Visibility of the current content. Painting, shading, XObject, inline image and
		/// text-showing operators only draw while this is true.
		/// </summary>
		private bool _ocgState;
		private string _cacheKey;
		/// <summary>
		/// Scratch buffer of 64 doubles shared by the font code in this class.
		/// RebuildStub.ViewTreeNode and CopyBookmark write into it, and ShowOptions reads indices
		/// 2, 3 and 4, so its contents only hold until the next such call.
		/// </summary>
		private double[] _operatorResult;
		/// <summary>
		/// The single path object that the path operators build on. Painting hands it to the
		/// handlers and DisposeSolution empties it afterwards.
		/// </summary>
		private ExtensibleGraphicPath _extensiblePath;
		/// <summary>
		/// Reference to the path marked by W or W*. It is null when no clip is pending, and is
		/// cleared after it is passed on, on Q and in DisposeSolution.
		/// </summary>
		private ExtensibleGraphicPath _cachedShape;
		/// <summary>
		/// Fill rule set by the last W (Winding) or W* (Alternate), passed along with _cachedShape.
		/// </summary>
		private PdfFillMode _fillChanges;
		/// <summary>
		/// Read and written through DisableGroup. The nested-parser constructor seeds it from
		/// ClipDepth of the incoming state.
		/// </summary>
		private int _clippingDepth;
		/// <summary>
		/// Counter raised by one at each BT, and the new value is stored in the state's
		/// DisableRegistry. The nested-parser constructor continues from the incoming state's
		/// DisableRegistry.
		/// </summary>
		private int _disableLayer;
		protected PdfImageDecoderContext _imageDecoderContext;
		/// <summary>
		/// Both constructors set IgnorePageContentErrors. Under that mode the error is recorded and
		/// still thrown in several branches, so callers wanting to continue past errors must assign
		/// UncheckPlugin after construction.
		/// </summary>
		private PdfRenderingErrorHandling _handlingMode;
		internal PdfFontSubstitution _fontSubstitution;
		internal ToolboxContext _strokePathHandler;
		internal TemplateLoader _fillPathHandler;
		internal AddinSite _fillStrokePathHandler;
		internal SelectionService _generateController;
		internal ActivityResolver _saveStateHandler;
		internal DeploymentTree _restoreStateHandler;
		internal SymbolContext _shadingHandler;
		internal PathStream _extGStateHandler;
		internal XmlFileSerializer _blendModeHandler;
		internal IconEventArgs _imageModeHandler;
		internal IconEventArgs _imageModeController;
		internal ServerHelper _objectHandler;
		internal PathScope _tilingPatternHandler;
		internal ToolboxTable _textHandler;
		private Dictionary<string, PdfColorSpace> _colorSpaceCache;
		/// <summary>
		/// Font objects built by HideCondition, keyed by a prefix joined to the font resource name.
		/// Created fresh for each parser, so names are only reused within one content stream.
		/// </summary>
		private Dictionary<string, object> _fontCache;
		/// <summary>
		/// Fonts keyed by the font dictionary's object number. The caller's dictionary is stored by
		/// reference, so entries added here are seen by every parser given the same dictionary.
		/// </summary>
		private Dictionary<long, object> _objectGCache;

		#endregion //Fields.

		#region Constructors.
		
		/// <summary>
		/// Builds a parser for top-level content with a fresh rendering state. The state created by
		/// the base class is popped and replaced by a PdfRenderingGraphicsState, because the
		/// operators below cast the top state to that type.
		/// </summary>
		internal PageType(Dictionary<long, object> fontCache, int currentPage, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget ocgTarget, PdfCosDictionary ocgs, bool ocgEnabled, int currentContent)
			: base(null, content)
		{
			_cacheKey = Guid.NewGuid().ToString();
			PdfGraphicsState currentSourceState = graphicsState.Pop();

			graphicsState.Push(new PdfRenderingGraphicsState());

			_extensiblePath = new ExtensibleGraphicPath();

			_colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			_fontCache = new Dictionary<string, object>();
			// Only the object-number cache comes from outside; _fontCache and _colorSpaceCache
			// start empty for this parser.
			_objectGCache = fontCache;
			// Sized well above the largest index read from it here, which is 4.
			_operatorResult = new double[64];

			this._clippingDepth = 0;
			this._disableLayer = 0;
			this._handlingMode = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this._currentPage = currentPage;
			this._errors = errors;
			this._ocgTarget = ocgTarget;
			this.ocgs = ocgs;
			this._ocgStack = new Stack<bool>();
			// Content starts visible; only a BDC can turn it off.
			_ocgState = true;
			this._ocgEnabled = ocgEnabled;

			this._pageGraphicStates = new Stack<PdfRenderingGraphicsState>();

			this._currentContent = currentContent;
		}

		/// <summary>
		/// Builds a parser that starts from a copy of an existing rendering state, so its text,
		/// color and matrix settings carry into this content. The state is copied, not shared, so
		/// changes made here do not reach the caller's object.
		/// </summary>
		internal PageType(PdfRenderingGraphicsState currentState, Dictionary<long, object> cache, int currentPage, List<PdfRenderingError> errors, byte[] content, PdfLayerRenderTarget ocgTarget, PdfCosDictionary ocgs, bool ocgEnabled, int currentContent)
			: base(null, currentState, content)
		{
			// Must be created before CopyFromCurrentState runs, because that method reads
			// _pageGraphicStates.Count.
			this._pageGraphicStates = new Stack<PdfRenderingGraphicsState>();

			_cacheKey = Guid.NewGuid().ToString();
			PdfGraphicsState currentSourceState = graphicsState.Pop();

			graphicsState.Push(this.CopyFromCurrentState(currentState));

			_extensiblePath = new ExtensibleGraphicPath();

			_colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			_fontCache = new Dictionary<string, object>();
			_objectGCache = cache;
			_operatorResult = new double[64];

			// Inherit both counters from the incoming state so the numbering continues rather than
			// restarting at zero.
			this._clippingDepth = currentState.ClipDepth;
			this._disableLayer = currentState.DisableRegistry;

			this._handlingMode = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this._currentPage = currentPage;
			this._errors = errors;
			this._ocgTarget = ocgTarget;
			this.ocgs = ocgs;
			this._ocgStack = new Stack<bool>();
			_ocgState = true;
			this._ocgEnabled = ocgEnabled;

			this._currentContent = currentContent;
		}
		#endregion //Constructors.

		#region internal Properties.

		/// <summary>
		/// Exposes _clippingDepth.
		/// </summary>
		internal int DisableGroup
		{
			get
			{
				return _clippingDepth;
			}
			set
			{
				_clippingDepth = value;
			}
		}

		/// <summary>
		/// Exposes _disableLayer, the counter that BT raises.
		/// </summary>
		internal int GenerateDevice
		{
			get
			{
				return _disableLayer;
			}
			set
			{
				_disableLayer = value;
			}
		}

		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode for Do and to HandleInlineImage for BI.
		/// </summary>
		internal PdfImageDecoderContext DeployAddin
		{
			get
			{
				return _imageDecoderContext;
			}
			set
			{
				_imageDecoderContext = value;
			}
		}

		/// <summary>
		/// Error-handling mode consulted by every error branch in this class.
		/// </summary>
		internal PdfRenderingErrorHandling UncheckPlugin
		{
			get
			{
				return _handlingMode;
			}
			set
			{
				_handlingMode = value;
			}
		}

		#endregion //internal Properties.

		#region Private Methods.
		/// <summary>
		/// Returns a state holding the same field values as currentState. It reuses an object from
		/// the Q pool when one is there, so a state object that a handler kept from an earlier q
		/// may later have its fields overwritten by a new q.
		/// </summary>
		private PdfRenderingGraphicsState CopyFromCurrentState(PdfRenderingGraphicsState currentState)
		{
			PdfRenderingGraphicsState newState;

			if (_pageGraphicStates.Count == 0)
			{
				newState = new PdfRenderingGraphicsState();
			}
			else
			{
				newState = _pageGraphicStates.Pop();
			}

			//чтобы не задавать много параметров, скопируем состояние по полям
			newState.UpdateFromGraphicsState(currentState);

			return newState;
		}

		/// <summary>
		/// Clears the current path and drops any pending clip; every painting operator and n call
		/// this after drawing so the next path starts empty.
		/// </summary>
		private void DisposeSolution()
		{
			_extensiblePath.JoinDialog();
			_cachedShape = null;
		}

		#endregion //Private Methods.

		#region PdfContentParser Overridden Methods.

		//выполняет PDF операторы, считанные и обработанные PdfContentParser фактически здесь мы и отображаем все,
		//что получили из тела страницы.
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operand values are read from index 1 onward throughout this method; index 0 appears
			// only in this message. ThrowException and ThrowExceptionForAnyErrors throw without
			// recording. IgnorePageContentErrors and IgnoreAllErrors record the error and then
			// throw. The two AndContinue modes record it, and the operator is skipped.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errorMessage = string.Format(AspectStack.SelectPage(2199), op, doubleOperands[0], objectOperands.Count);

				if (_handlingMode == PdfRenderingErrorHandling.ThrowException ||
					_handlingMode == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(errorMessage);
				}
				else
				{
					PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
					_errors.Add(renderingError);

					if (_handlingMode == PdfRenderingErrorHandling.IgnorePageContentErrors ||
						_handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(renderingError.Message);
					}
				}
			}
			else
			{
				//начало помеченного содержимого
				if (op == PdfContentStreamOperatorType.BDC)
				{
					// Visibility is only tracked when a render target is set. With None, the stack
					// stays empty and _ocgState stays true.
					if (_ocgTarget != PdfLayerRenderTarget.None)
					{
						bool resultState = true;

						// The section stays visible unless the tag matches SelectPage(2409) and
						// the second operand names a property resource that exists. A missing
						// resource therefore shows its content.
						if (objectOperands.Count > 1)
						{
							PdfCosName propertyName = objectOperands[0] as PdfCosName;

							if (propertyName != null)
							{
								if (propertyName.Value == AspectStack.SelectPage(2409))
								{
									PdfCosName propertyResourceName = objectOperands[1] as PdfCosName;

									if (propertyResourceName != null)
									{
										PdfCosDictionary propertyResource = (context as PdfContentStreamContainer).GetPropertyResource(propertyResourceName);

										if (propertyResource != null)
										{
											resultState = ChangeLine(propertyResource, this._ocgTarget);
										}
									}
								}
							}
						}

						// ANDing keeps hidden outer content hidden. With the outer state false and
						// ChangeLine true, false is pushed and content stays hidden until the
						// matching EMC.
						this._ocgState = resultState && this._ocgState;
						_ocgStack.Push(this._ocgState);
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (_ocgTarget != PdfLayerRenderTarget.None)
					{
						// BMC does not change visibility, but pushes the current top so that its
						// EMC pops an entry of its own and leaves the outer BDC entry in place.
						bool resultState = _ocgStack.Count > 0 ? _ocgStack.Peek() : true;
						_ocgStack.Push(resultState);
					}
				}
				else if (op == PdfContentStreamOperatorType.EMC)
				{
					if (_ocgTarget != PdfLayerRenderTarget.None)
					{
						if (_ocgStack.Count > 0)
						{
							// An EMC with nothing open is tolerated, and visibility falls back to
							// true.
							_ocgStack.Pop();
						}

						// Visibility becomes the top entry's value, which already includes the
						// outer entries; an empty stack means visible.
						this._ocgState = _ocgStack.Count > 0 ? _ocgStack.Peek() : true;
					}
				}

				//сохранение состояния - начало группы 
				if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.GQ)
				{
					// The new top is a copy, so later changes can be undone by Q popping it.
					PdfGraphicsState currentState = graphicsState.Peek();

					graphicsState.Push(CopyFromCurrentState(currentState as PdfRenderingGraphicsState));

					//зададим в таблице обработчиков, состояние графики, для будущего использования
					_saveStateHandler(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				//восстанавливаем состояние - конец группы
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// A pending clip never outlives Q, even when the pop below fails.
					_cachedShape = null;

					// The bottom state is never popped. A Q with only one state on the stack takes
					// the error branch instead.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState tempState = graphicsState.Peek();
						PdfGraphicsState tempState2 = graphicsState.Pop();

						// The popped object goes to the pool for reuse by the next q. The handler
						// then receives the state that is now on top.
						_pageGraphicStates.Push(tempState as PdfRenderingGraphicsState);

						tempState = graphicsState.Peek();

						//зададим в таблице обработчиков, состояние графики, для будущего использования
						_restoreStateHandler(tempState as PdfRenderingGraphicsState);
					}
					else
					{
						if (_handlingMode == PdfRenderingErrorHandling.ThrowException ||
							_handlingMode == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
						{
							throw new PdfInvalidPageContentException(AspectStack.SelectPage(2416));
						}
						else
						{
							PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.TooManyGraphicsStateRestores, AspectStack.SelectPage(2416));
							_errors.Add(renderingError);

							if (_handlingMode == PdfRenderingErrorHandling.IgnorePageContentErrors ||
								_handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(renderingError.Message);
							}
						}
					}
				}
				//модификация текущей графики
				else if (op == PdfContentStreamOperatorType.gs)
				{
					// The named ExtGState values are written into the current top state, so a
					// later Q drops them.
					PdfCosName gfxName = objectOperands[0] as PdfCosName;

					AllocateCondition(gfxName, graphicsState.Peek());
				}
				//выбор цветового пространства для обводки
				else if (op == PdfContentStreamOperatorType.CS)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

					SplitMethod(colorSpaceName);
				}
				//выбор цветового пространства для заливки
				else if (op == PdfContentStreamOperatorType.cs)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

					CloseDeployment(colorSpaceName);
				}
					//задает цвет обводки для текущего пути 
				else if (op == PdfContentStreamOperatorType.SC)
				{
					PdfGraphicsState gfxState = graphicsState.Peek();

					// The number of values copied follows the current stroke color space. With
					// three components, doubleOperands[1..3] become the color.
					double[] colorComponents = new double[gfxState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.StrokeColor = colorComponents;
				}
				//задает цвет обводки для текущего пути
				//в отличии от SC в данном случае может задавать например
				//цвет паттерна (ссылку на него), а также
				//он задает цвет для цветового пространства, установленного последней
				//командой CS
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					PdfGraphicsState gfxState = graphicsState.Peek();

					//если исп-ся цветовое пространство отличное от стандартного
					if (gfxState.StrokeColorSpace != null)
					{
						//если текущее цвет. простр-во паттерн, то тогда 
						//получим список настроек, указывающих конкретный паттерн
						//и установим ссылку на цветовое пространство нового паттерна
						if (gfxState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern name is stored as text, and the pattern dictionary is
							// looked up from the same operand.
							gfxState.StrokeColorSpaceID = objectOperands[0].ToString();

							//получим настройки паттерна
							PdfCosDictionary gfxPattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

							if (gfxPattern != null)
							{
								int gfxPatternType = (int)gfxPattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								//если паттерн tiling то 
								if (gfxPatternType == 1)
								{
									// PaintType 2 copies exactly four numbers from index 1,
									// whatever the pattern's own color space is. The tiling
									// handler is then told this is stroking through its last
									// argument, true.
									if ((int)gfxPattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] colorComponents = new double[4];
										Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

										gfxState.StrokeColor = colorComponents;
									}

									// A PatternType other than 1 or 2, including the default 0
									// when the key is missing, leaves the stroke untouched.
									_tilingPatternHandler(gfxPattern, gfxState as PdfRenderingGraphicsState, true);
								}
									//паттерн shading - то просто зададим 
								else if (gfxPatternType == 2)
								{
									(gfxState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(gfxState as PdfRenderingGraphicsState).StrokePattern.Shading = FormatMenu(gfxState, gfxPattern);
								}
							}
						}
						//если текущее цвет простр-во не паттерн, то просто зададим набор весов и получим цвет
						else
						{
							double[] colorComponents = new double[gfxState.StrokeColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

							gfxState.StrokeColor = colorComponents;
						}
					}
				}
				//задает цвет заливки для текущего пути 
				else if (op == PdfContentStreamOperatorType.sc)
				{
					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.FillColor = colorComponents;
				}
				//задает цвет заливки для текущего пути
				//в отличии от sc в данном случае может не только устанавливать компоненты цвета
				//например, он может задавать паттерн, или цвет в индексированном цвет. простр-ве
				else if (op == PdfContentStreamOperatorType.scn)
				{
					PdfGraphicsState gfxState = graphicsState.Peek();

					//если используется цветовое пространство отличное от стандартного
					if (gfxState.FillColorSpace != null)
					{
						//если текущее цвет. простр-во паттерн, то тогда 
						//получим список настроек, указывающих конкретный паттерн
						//и установим ссылку на цветовое пространство нового паттерна
						if (gfxState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// Fill counterpart of the SCN branch above. It uses the fill color
							// space and fill pattern, and passes false to the tiling handler.
							gfxState.FillColorSpaceID = objectOperands[0].ToString();

							//получим настройки паттерна
							PdfCosDictionary gfxPattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);

							if (gfxPattern != null)
							{
								int gfxPatternType = (int)gfxPattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);

								//если паттерн tiling то 
								if (gfxPatternType == 1)
								{
									if ((int)gfxPattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] colorComponents = new double[4];
										Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

										gfxState.FillColor = colorComponents;
									}

									_tilingPatternHandler(gfxPattern, gfxState as PdfRenderingGraphicsState, false);
								}
									//паттерн shading - то просто зададим 
								else if (gfxPatternType == 2)
								{
									(gfxState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(gfxState as PdfRenderingGraphicsState).FillPattern.Shading = FormatMenu(gfxState, gfxPattern);
								}
							}
						}
						//если текущее цвет простр-во не паттерн, то просто зададим набор весов и получим цвет
						else
						{
							double[] colorComponents = new double[gfxState.FillColorSpace.ColorComponentCount];
							Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

							gfxState.FillColor = colorComponents;
						}
					}
				}
					//выбор цветового пространства RGB для обводки
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// SplitMethod runs first, and the component count is then read from
					// StrokeColorSpace. The RG, K and G branches differ only in the space name
					// passed.
					SplitMethod(PdfNames.DeviceRGB);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.StrokeColor = colorComponents;
				}
				//выбор цветового пространства RGB для заливки
				else if (op == PdfContentStreamOperatorType.rg)
				{
					// Fill counterpart of RG: CloseDeployment runs first, then the count is taken
					// from FillColorSpace.
					CloseDeployment(PdfNames.DeviceRGB);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.FillColor = colorComponents;
				}
				//выбор цветового пространства CMYK для обводки
				else if (op == PdfContentStreamOperatorType.K)
				{
					SplitMethod(PdfNames.DeviceCMYK);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.StrokeColor = colorComponents;
				}
				//выбор цветового пространства CMYK для заливки
				else if (op == PdfContentStreamOperatorType.k)
				{
					CloseDeployment(PdfNames.DeviceCMYK);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.FillColor = colorComponents;
				}
					//выбор цветового пространства Gray для обводки
				else if (op == PdfContentStreamOperatorType.G)
				{
					SplitMethod(PdfNames.DeviceGray);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.StrokeColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.StrokeColor = colorComponents;
				}
				//выбор цветового пространства Gray для заливки
				else if (op == PdfContentStreamOperatorType.g)
				{
					CloseDeployment(PdfNames.DeviceGray);

					PdfGraphicsState gfxState = graphicsState.Peek();

					double[] colorComponents = new double[gfxState.FillColorSpace.ColorComponentCount];
					Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);

					gfxState.FillColor = colorComponents;
				}
					// Modify Current Transformation matrix 
				else if (op == PdfContentStreamOperatorType.cm)
				{
					// The six operands are taken in stream order and multiplied into the top
					// state's CTM in place, so the change lasts until the Q that pops this state.
					PdfMatrix tempMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2],
														 doubleOperands[3], doubleOperands[4],
														 doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(tempMatrix, false);
				}
				//начать новую фигуру
				else if (op == PdfContentStreamOperatorType.m)
				{
					_extensiblePath.OrderContext(doubleOperands[1], doubleOperands[2]);
				}
				//задать прямую линию до...
				else if (op == PdfContentStreamOperatorType.l)
				{
					_extensiblePath.ReplaceBitmap(doubleOperands[1], doubleOperands[2]);
				}
				//задать прямоугольник
				else if (op == PdfContentStreamOperatorType.re)
				{
					double x = doubleOperands[1];
					double y = doubleOperands[2];

					double width = doubleOperands[3];
					double height = doubleOperands[4];

					// The rectangle is built as a closed four-corner figure, followed by a final
					// call at the start corner. For re 10 20 30 40 the corners visited are
					// (10,20), (40,20), (40,60) and (10,60).
					_extensiblePath.OrderContext(x, y);
					_extensiblePath.ReplaceBitmap(x + width, y);
					_extensiblePath.ReplaceBitmap(x + width, y + height);
					_extensiblePath.ReplaceBitmap(x, y + height);
					_extensiblePath.HideStub();
					_extensiblePath.NavigateConnection(x, y);
				}
				//задать кубического вида кривую линию до...
				else if (op == PdfContentStreamOperatorType.c)
				{
					_extensiblePath.AddImage(doubleOperands[1], doubleOperands[2],
											 doubleOperands[3], doubleOperands[4],
											 doubleOperands[5], doubleOperands[6]);
				}
				//задать кубического вида кривую линию - Control Point Variation ...
				else if (op == PdfContentStreamOperatorType.v)
				{
					_extensiblePath.GenerateFunction(doubleOperands[1], doubleOperands[2],
													 doubleOperands[3], doubleOperands[4]);
				}
				//задать кубического вида кривую линию - Control Point Variation ...
				else if (op == PdfContentStreamOperatorType.y)
				{
					_extensiblePath.EnablePartition(doubleOperands[1], doubleOperands[2],
													doubleOperands[3], doubleOperands[4]);
				}
				//закрыть фигуру
				else if (op == PdfContentStreamOperatorType.h)
				{
					_extensiblePath.HideStub();
				}
				//конец формирования группы точек (путь определен) 
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing. Its only effect is to pass on a pending clip and then
					// empty the path.
					if (_cachedShape != null)
					{
						_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
						_cachedShape = null;
					}

					DisposeSolution();
				}
					//установка толщины линии
				else if (op == PdfContentStreamOperatorType.w)
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				//установка формы соединения линии
				else if (op == PdfContentStreamOperatorType.j)
				{
					graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
				}
				//установка формы завершения линии
				else if (op == PdfContentStreamOperatorType.J)
				{
					graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
				}
				//установка пунктира
				else if (op == PdfContentStreamOperatorType.d)
				{
					PdfGraphicsState tempState = graphicsState.Peek();

					tempState.DashPhase = doubleOperands[1];
					tempState.DashPattern = MenuItemTable.SelectPage(objectOperands[0] as PdfCosArray);
				}
					// Path Painting and Clipping
					//выполнить обводку
				else if (op == PdfContentStreamOperatorType.S)
				{
					// Hidden content skips both the paint and the clip handoff. DisposeSolution
					// still runs, so the path and any pending clip are dropped without being
					// passed on.
					if (_ocgState)
					{
						_strokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

						// The pending clip is passed on after the paint handler has received the
						// path. This same sequence repeats in every painting branch below.
						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
					//закрыть фигуру и выполнить обводку
				else if (op == PdfContentStreamOperatorType.s)
				{
					if (_ocgState)
					{
						// s, b and b* close the figure before handing it over; S, B and B* pass it
						// as built.
						_extensiblePath.HideStub();

						_strokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
					//заливка - NonZero
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					if (_ocgState)
					{
						// f and F use the Winding fill rule and f* uses Alternate. The same
						// pairing holds for b/b* and B/B*.
						_fillPathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
					//заливка - EvenOdd
				else if (op == PdfContentStreamOperatorType.f_star)
				{
					if (_ocgState)
					{
						_fillPathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
					//закрыть фигуру, выполнить заливку (NonZero) и обводку
				else if (op == PdfContentStreamOperatorType.b)
				{
					if (_ocgState)
					{
						_extensiblePath.HideStub();

						_fillStrokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}

				//закрыть фигуру, выполнить заливку (EvenOdd) и обводку
				else if (op == PdfContentStreamOperatorType.b_star)
				{
					if (_ocgState)
					{
						_extensiblePath.HideStub();

						_fillStrokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
				//выполнить заливку (NonZero) и обводку
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (_ocgState)
					{
						_fillStrokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Winding, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
				//выполнить заливку (EvenOdd) и обводку
				else if (op == PdfContentStreamOperatorType.B_star)
				{
					if (_ocgState)
					{
						_fillStrokePathHandler(_extensiblePath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Alternate, false);

						if (_cachedShape != null)
						{
							_generateController(_cachedShape, (PdfRenderingGraphicsState)graphicsState.Peek(), _fillChanges, false);
							_cachedShape = null;
						}
					}

					DisposeSolution();
				}
				//текущая фигура станет областью отсечения (NonZero)
				else if (op == PdfContentStreamOperatorType.W)
				{
					// A path with exactly two points whose operator at OperatorsStart equals 0
					// sets no clip. Any earlier pending clip is kept.
					if (_extensiblePath.PointsCount == 2)
					{
						if (_extensiblePath.Operators[_extensiblePath.OperatorsStart] == 0)
						{
							return;
						}
					}

					// _cachedShape holds a reference to the live path object, not a copy. The
					// handler therefore gets the path as it stands when the next painting operator
					// or n runs.
					_cachedShape = _extensiblePath;
					_fillChanges = PdfFillMode.Winding;
				}
				//текущая фигура станет областью отсечения (EvenOdd)
				else if (op == PdfContentStreamOperatorType.W_star)
				{
					if (_extensiblePath.PointsCount == 2)
					{
						if (_extensiblePath.Operators[_extensiblePath.OperatorsStart] == 0)
						{
							return;
						}
					}

					_cachedShape = _extensiblePath;
					_fillChanges = PdfFillMode.Alternate;
				}
				//вывести градиентную заливку
				else if (op == PdfContentStreamOperatorType.sh)
				{
					if (_ocgState)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						// FormatMenu returns null for an unknown shading name, and that result is
						// handed to the shading handler as is.
						GraphicShading shading = FormatMenu(graphicsState.Peek(), shadingName);

						_shadingHandler(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}
				}

					//вывести изображение
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// The XObject lookup and every error check below happen only for visible
					// content; a hidden Do is skipped entirely.
					if (_ocgState)
					{
						PdfCosName imageName = objectOperands[0] as PdfCosName;
						PdfCosObject imageObject = (context as PdfContentStreamContainer).GetXObjectResource(imageName);

						if (imageObject != null)
						{
							PdfCosStream imageStream = imageObject as PdfCosStream;

							if (imageStream == null)
							{
								// In the three error switches of this branch, ThrowException only
								// records the error, unlike the invalid-operator case where it
								// throws. Only IgnoreAllErrors records and throws, and
								// ThrowExceptionForAnyErrors throws without recording.
								switch (this._handlingMode)
								{
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

										PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.InvalidObjectType, AspectStack.SelectPage(2546) + imageName.Value + AspectStack.SelectPage(2563));
										_errors.Add(renderingError);

										if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}

										break;

									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

										throw new PdfInvalidDataException(AspectStack.SelectPage(2546) + imageName.Value + AspectStack.SelectPage(2563));
								}
							}
							else
							{
								// An empty stream is recorded, but processing continues to the
								// subtype check below and may still reach the decoder.
								if (imageStream.InternalStream == null || imageStream.InternalStream.Length == 0)
								{
									switch (this._handlingMode)
									{
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

											PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.MissingImageData, AspectStack.SelectPage(2610) + imageName.Value);
											_errors.Add(renderingError);

											if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(renderingError.Message);
											}

											break;

										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

											throw new PdfInvalidDataException(AspectStack.SelectPage(2610) + imageName.Value);
									}
								}

								PdfCosName subType = imageStream[PdfNames.Subtype] as PdfCosName;

								//если Image
								if (subType != null && subType.Value == AspectStack.SelectPage(2661))
								{
									PdfVisualImage image = PdfImageDecoder.Decode(imageStream, true, true, false, _imageDecoderContext);

									if (image != null && image.ImageStream != null)
									{
										// Image masks and ordinary images go to separate handlers,
										// and the ImageRenderingSurface flag is set to match.
										if (image.IsImageMask)
										{
											_imageModeController(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
										}
										else
										{
											_imageModeHandler(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
										}
									}
									else
									{
										switch (this._handlingMode)
										{
											case PdfRenderingErrorHandling.ThrowException:
											case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
											case PdfRenderingErrorHandling.IgnorePageContentErrors:
											case PdfRenderingErrorHandling.IgnoreAllErrors:
											case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

												PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.MissingImageData, AspectStack.SelectPage(2674) + imageName.Value + AspectStack.SelectPage(2709));
												_errors.Add(renderingError);

												if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
												{
													throw new PdfInvalidDataException(renderingError.Message);
												}

												break;

											case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

												throw new PdfInvalidDataException(AspectStack.SelectPage(2674) + imageName.Value + AspectStack.SelectPage(2709));
										}
									}
								}
								//если Form XObject
								else if (subType != null && subType.Value == AspectStack.SelectPage(2752))
								{
									// The form stream gets Parent set to the current container for
									// the duration of the handler call, and the entry is set back
									// to null when the call returns.
									imageStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

									_objectHandler(imageStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);

									imageStream[PdfNames.Parent] = null;
								}
							}
						}
						else
						{
							switch (this._handlingMode)
							{
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

									PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.MissingObject, AspectStack.SelectPage(2546) + imageName.Value + AspectStack.SelectPage(2763));
									_errors.Add(renderingError);

									if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}

									break;

								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

									throw new PdfInvalidDataException(AspectStack.SelectPage(2546) + imageName.Value + AspectStack.SelectPage(2763));
							}
						}
					}
				}
					//вывести встроенное изображение
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// The inline image is read before the visibility check, so it is consumed from
					// the stream even when hidden content does not draw it.
					PdfVisualImage image = HandleInlineImage((context as PdfContentStreamContainer), null, true, _imageDecoderContext);
					if (_ocgState)
					{
						if (image != null)
						{
							if (image.ImageStream != null)
							{
								if (image.IsImageMask)
								{
									_imageModeController(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}
								else
								{
									_imageModeHandler(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
								}

								// A drawn image returns here. Falling out of the null checks means
								// no usable image data, which leads to the error below.
								return;
							}
						}

						switch (this._handlingMode)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

								PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.MissingImageData, AspectStack.SelectPage(2802));
								_errors.Add(renderingError);

								if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}

								break;

							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

								throw new PdfInvalidDataException(AspectStack.SelectPage(2802));
						}
					}
				}
				//текстовые операторы

				//начало текстового объекта
				else if (op == PdfContentStreamOperatorType.BT)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Each BT gets the next number, and the state stores it. For example, a third
					// text object on a fresh page stores 3.
					_disableLayer = _disableLayer + 1;
					tempState.DisableRegistry = _disableLayer;
					// Tm and Tlm start as one shared identity object. IncreaseView, the glyph
					// position that ShowOptions and SaveDirectory move, is a separate identity
					// matrix.
					tempState.Tm = new PdfMatrix();
					tempState.Tlm = tempState.Tm;
					tempState.IncreaseView = new PdfMatrix();
				}
				//конец текстового объекта
				else if (op == PdfContentStreamOperatorType.ET)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					if (tempState.QuoteCondition != null)
					{
						// A text clip collected during this text object is passed on with Winding
						// and true, then cleared so it is used only once.
						_generateController(tempState.QuoteCondition, tempState, PdfFillMode.Winding, true);
						tempState.QuoteCondition = null;
					}
				}
					//установка текстовой матрицы
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					PdfMatrix tempMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					// Tm and Tlm share the new matrix, while IncreaseView gets a copy. Glyph
					// advances therefore move only IncreaseView, and the line start stays in Tlm
					// for Td and T*.
					tempState.Tm = tempMatrix;
					tempState.Tlm = tempMatrix;
					tempState.IncreaseView = new PdfMatrix(tempMatrix);
				}
				//установка режима текста
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				//установка горизонтального масштабирования текста
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					// Stored as a fraction; Tz 50 becomes 0.5. It scales the horizontal advances
					// and the text matrix built in ShowOptions.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
					//установка поднятия текста
				else if (op == PdfContentStreamOperatorType.Ts)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
					//установка расстояния между буквами
				else if (op == PdfContentStreamOperatorType.Tc)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
					//установка расстояния между словами
				else if (op == PdfContentStreamOperatorType.Tw)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
					//устанавливает межстрочное расстояние для заданного шрифта
				else if (op == PdfContentStreamOperatorType.TL)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				//переход на новую строку в тексте
				//на входе: x,y
				//координаты смещения новой строки от начала текущей.
				else if (op == PdfContentStreamOperatorType.Td)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					//новая текстовая матрица - смещение начала текущей строки
					tempState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					//текущая текстовая пермещается в соответствии с новой текстовой
					tempState.Tm = new PdfMatrix(tempState.Tlm);
					tempState.IncreaseView = new PdfMatrix(tempState.Tlm);
				}
				//работает аналогично Td за исключением того, что эта команда дополнительно
				//задает значение параметра Leading
				//на входе: x,y
				//координаты смещения новой строки от начала текущей.
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					//задаем параметр Leading
					tempState.TextLeading = -doubleOperands[2];

					//новая текстовая матрица - смещение начала текущей строки
					tempState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

					//текущая текстовая пермещается в соответствии с новой текстовой
					tempState.Tm = new PdfMatrix(tempState.Tlm);
					tempState.IncreaseView = new PdfMatrix(tempState.Tlm);
				}
					//переход к следующей строке
				else if (op == PdfContentStreamOperatorType.T_star)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					// Moves down by TextLeading from the current line start, then restarts the
					// glyph position there.
					tempState.Tlm.Translate(0, -tempState.TextLeading);

					//текущая текстовая пермещается в соответствии с новой текстовой
					tempState.Tm = new PdfMatrix(tempState.Tlm);
					tempState.IncreaseView = new PdfMatrix(tempState.Tlm);
				}
					//задает шрифт и размер
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					PdfCosName fontRef = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];

					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();
					// HideCondition also stores the font dictionary in the state; the size is set
					// separately from the operand.
					tempState.RebuildStub = HideCondition(tempState, fontRef);
					tempState.FontSize = fontSize;
				}
					//вывод текста
				else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
				{
					if (_ocgState)
					{
						// A string or an array operand is handled by EditXmlFile. Any other
						// operand type shows nothing, but the text handler is still called.
						EditXmlFile(objectOperands[0]);
					}
				}
					//переход на следующую строку и вывод текста
				else if (op == PdfContentStreamOperatorType.Apostrophe)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					// The line move happens whatever the visibility, so text following hidden
					// content still starts on the right line.
					tempState.Tlm.Translate(0, -tempState.TextLeading);

					//текущая текстовая пермещается в соответствии с новой текстовой
					tempState.Tm = new PdfMatrix(tempState.Tlm);
					tempState.IncreaseView = new PdfMatrix(tempState.Tlm);

					if (_ocgState)
					{
						EditXmlFile(objectOperands[0]);
					}
				}
					//установка интервалов и вывод текста на новой строке
				else if (op == PdfContentStreamOperatorType.DoubleApostrophe)
				{
					PdfRenderingGraphicsState tempState = (PdfRenderingGraphicsState)graphicsState.Peek();

					// Word and character spacing are set before the line move and the show, so
					// they already apply to this string.
					tempState.WordSpacing = doubleOperands[1];
					tempState.CharacterSpacing = doubleOperands[2];

					tempState.Tlm.Translate(0, -tempState.TextLeading);

					tempState.Tm = new PdfMatrix(tempState.Tlm);
					tempState.IncreaseView = new PdfMatrix(tempState.Tlm);

					if (_ocgState)
					{
						EditXmlFile(objectOperands[0]);
					}
				}
				//если ничего не подошло, то 
				else if (!(Enum.IsDefined(typeof(PdfContentStreamOperatorType), op)))
				{
					// Reached only for values outside the operator enum. A defined operator not
					// handled above is silently ignored. Both throw modes throw; IgnoreAllErrors
					// and IgnorePageContentErrors record and throw; the AndContinue modes only
					// record.
					string errorMessage = AspectStack.SelectPage(2887);

					switch (this._handlingMode)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:

							throw new PdfInvalidPageContentException(errorMessage);


						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

							PdfRenderingError renderingError = new PdfRenderingError(_currentPage, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
							_errors.Add(renderingError);

							if (this._handlingMode == PdfRenderingErrorHandling.IgnoreAllErrors ||
								this._handlingMode == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(errorMessage);
							}

							break;
					}
				}
			}
		}

		/// <summary>
		/// Nothing is done at the end of the stream. A pending clip, open sections or unpopped
		/// states are left as they are.
		/// </summary>
		public override void HandleEndParsing()
		{
		}
		#endregion //PdfContentParser Overridden Methods.
	}
}
