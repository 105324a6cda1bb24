/*
 * Turns a PDF content stream into rendering calls. It receives one parsed operator at a time
 * through HandleOperator and keeps a stack of PdfRenderingGraphicsState objects up to date. Path
 * operators build geometry in a shared ExtensibleGraphicPath, and painting operators pass it to
 * the assigned handler fields. A pending clip waits in _currentPath until the next painting or n
 * operator. Marked-content operators keep a visibility stack, and _pageContent gates painting,
 * images, shadings and text while a hidden optional-content section is open. Text operators move
 * the text matrices and resolve fonts through two caches, then lay out glyphs through _showString
 * and _showGlyph before TextHandler receives the state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Imaging;


namespace MivaFen.Render.Mono
{
	internal partial class ResourceLoader : PdfContentParser
	{
		/// <summary>
		/// Stored in every PdfRenderingError this loader creates.
		/// </summary>
		private int _pageNumber;
		/// <summary>
		/// Pool of graphics states popped by Q. CopyGraphicsState takes from it before allocating,
		/// so q/Q pairs reuse objects instead of creating new ones.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _backupGraphicsStates;
		private List<PdfRenderingError> _errors;
		private bool _cancel;
		private int _hashCode;
		private PdfCosDictionary _optionalContentProperties;
		private PdfLayerRenderTarget _layerRenderTarget;
		/// <summary>
		/// One entry per open BMC/BDC section while a layer render target is set. Each entry holds
		/// that section's visibility combined with all enclosing sections.
		/// </summary>
		private Stack<bool> _visibleContent;
		/// <summary>
		/// True while the current content is visible. Painting, shading, XObject and text-show
		/// operators check it before drawing. Path building and state changes run regardless.
		/// </summary>
		private bool _pageContent;
		private string _identifier;
		/// <summary>
		/// Scratch buffer of 64 doubles. The font methods fill it in _showGlyph, which then reads
		/// indices 2, 3 and 4.
		/// </summary>
		private Double[] _dashArray;
		/// <summary>
		/// Path under construction. m, l, re, c, v, y and h add to it, and every painting operator
		/// ends with ResetPath on this same object.
		/// </summary>
		private ExtensibleGraphicPath _gContext;
		/// <summary>
		/// Clip path set by W or W*. It points at _gContext itself, not a copy, and is applied
		/// after the next painting operator or n, then cleared.
		/// </summary>
		private ExtensibleGraphicPath _currentPath;
		private PdfFillMode _currentFillMode;
		/// <summary>
		/// Starts at 0 for page content, or at the ClipDepth of the state passed to the second
		/// constructor. It is read and written through the ClipDepth property.
		/// </summary>
		private int _clipDepth;
		/// <summary>
		/// Counts BT operators. The count is stamped into the state's FreeConfig at each BT and is
		/// exposed as TextObjectCount.
		/// </summary>
		private int _freeConfig;
		protected PdfImageDecoderContext _imageDecoderContext;
		private PdfRenderingErrorHandling _errorHandling;
		internal PdfFontSubstitution FontSubstitution;
		/// <summary>
		/// Handler fields are assigned by the owner. HandleOperator and its helpers invoke them
		/// with no null check, so each handler an operator needs must be set before parsing.
		/// </summary>
		internal DialogScope StrokePathHandler;
		internal VectorEditor FillPathHandler;
		internal BuilderSet FillStrokePathHandler;
		internal AssistantTable ClipPathHandler;
		internal OptionsOptions SaveStateHandler;
		internal ComponentResolver RestoreStateHandler;
		internal EditorTable ShadingHandler;
		internal ToolboxLoader SoftMaskHandler;
		internal ActivatorDesigner BlendModeHandler;
		internal SelectionFactory ImageHandler;
		internal SelectionFactory ImageMaskHandler;
		internal DirectoryToken FormHandler;
		internal Server TilingPatternHandler;
		internal FunctionDesigner TextHandler;
		private Dictionary<string, PdfColorSpace> _fontMappings;
		/// <summary>
		/// Despite its name, this caches fonts for this loader only, keyed by a prefix plus the
		/// font resource name. It is filled in loadGlyph.
		/// </summary>
		private Dictionary<string, object> _patterns;
		/// <summary>
		/// Font cache passed in by the caller and keyed by the font dictionary's object number, so
		/// several loaders that get the same dictionary can share fonts.
		/// </summary>
		private Dictionary<long, object> _fontsMap;

		/// <summary>
		/// Constructor for top-level content. It starts from a fresh graphics state with clip depth
		/// and BT counter at zero.
		/// </summary>
		internal ResourceLoader(Dictionary<long, object> fontsMap, int pageNumber, List<PdfRenderingError> errors, byte[] contentBytes, ExtensibleGraphicPath gContext,
		                                        PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool description, int xfaCharsPosition)
            : base(null, contentBytes)
		{
			_identifier = Guid.NewGuid().ToString();
			// Replaces the base parser's initial state with a PdfRenderingGraphicsState. The casts
			// to that type throughout this class depend on this.
			graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());

			// A new path is made when none is supplied. A supplied path is reused after
			// BatchBuildClient is called on it.
			if (gContext == null)
			{
				_gContext = new ExtensibleGraphicPath();
			}
			else
			{
				_gContext = gContext;
                _gContext.BatchBuildClient();
			}

			_fontMappings = new Dictionary<string, PdfColorSpace>();
			_patterns = new Dictionary<string, object>();
			_fontsMap = fontsMap;

			_dashArray = new Double[64];

			_clipDepth = 0;
			_freeConfig = 0;
            _pageNumber = pageNumber;
			// Default mode. Under this mode, an invalid operator or an unbalanced Q is recorded
			// and then thrown. Callers can change it through ErrorHandling.
			_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			_errors = errors;
			_layerRenderTarget = layerRenderTarget;
			_optionalContentProperties = optionalContentProperties;
            _visibleContent = new Stack<bool>();
            _pageContent = true;
            _cancel = description;
            _backupGraphicsStates = new Stack<PdfRenderingGraphicsState>();
            _hashCode = xfaCharsPosition;
		}

        /// <summary>
        /// Constructor for nested content that continues from an existing graphics state. It copies
        /// that state and carries over its clip depth and BT counter.
        /// </summary>
        internal ResourceLoader(PdfRenderingGraphicsState gs, Dictionary<long, object> fontsMap, int pageNumber, List<PdfRenderingError> errors,
            byte[] contentBytes, ExtensibleGraphicPath gContext, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool description, int keywordsPosition)
			: base(null, gs, contentBytes)
		{
            // Must run before CopyGraphicsState below, which reads _backupGraphicsStates.Count.
            // Without it, that call would dereference a null stack.
            _backupGraphicsStates = new Stack<PdfRenderingGraphicsState>();
			_identifier = Guid.NewGuid().ToString();
			graphicsState.Pop();
			// The top of the stack is a copy, so changes made by this content's operators do not
			// reach gs itself.
			graphicsState.Push(CopyGraphicsState(gs));

			if (gContext == null)
			{
				_gContext = new ExtensibleGraphicPath();
			}
			else
			{
				_gContext = gContext;
                _gContext.BatchBuildClient();
			}

			_fontMappings = new Dictionary<string, PdfColorSpace>();
			_patterns = new Dictionary<string, object>();
			_fontsMap = fontsMap;

			// Continuing from gs.ClipDepth and gs.FreeConfig keeps clip depth and BT numbering
			// consistent with the content that contains this stream.
			_clipDepth = gs.ClipDepth;
			_dashArray = new Double[64];
			_freeConfig = gs.FreeConfig;

			_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			_errors = errors;
			_layerRenderTarget = layerRenderTarget;
			_optionalContentProperties = optionalContentProperties;
			_visibleContent = new Stack<bool>();
            _pageContent = true;
            _cancel = description;
            _pageNumber = pageNumber;
            _hashCode = keywordsPosition;
		}

		internal int ClipDepth { get { return _clipDepth; } set { _clipDepth = value; } }
        /// <summary>
        /// Gives the BT counter a readable name outside the class. Setting it changes the next
        /// number BT assigns.
        /// </summary>
        internal int TextObjectCount { get { return _freeConfig; } set { _freeConfig = value; } }
        internal PdfImageDecoderContext ImageDecoderContext { get { return _imageDecoderContext; } set { _imageDecoderContext = value; } }

        internal PdfRenderingErrorHandling ErrorHandling { get { return _errorHandling; } set { _errorHandling = value; } }

        /// <summary>
        /// Returns a state refreshed from gs through UpdateFromGraphicsState. The object comes from
        /// the pool when one is available, otherwise it is new.
        /// </summary>
        private PdfRenderingGraphicsState CopyGraphicsState(PdfRenderingGraphicsState gs)
        {
            PdfRenderingGraphicsState pgs;
            if (_backupGraphicsStates.Count == 0)
            {
                pgs = new PdfRenderingGraphicsState();
            }
            else
            {
                pgs = _backupGraphicsStates.Pop();
            }
            pgs.UpdateFromGraphicsState(gs);
            return pgs;
        }


        /// <summary>
        /// Drops any pending clip and calls BatchBuildDrive on the shared path. Every painting
        /// operator and n ends with this call, so the next path starts empty even when painting was
        /// skipped for hidden content.
        /// </summary>
        private void ResetPath()
		{
			_currentPath = null;
			_gContext.BatchBuildDrive();
        }


		/// <summary>
		/// Dispatches a single operator. Numeric operands are read from index 1 upward, and index 0
		/// appears only in the error message below. Object operands start at index 0. The
		/// marked-content block runs first, then one state, path or text branch is chosen.
		/// </summary>
		public override void HandleOperator(Graphics.Operators.PdfContentStreamOperatorType op, Double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Modes ThrowExceptionForAnyErrors and ThrowException throw without recording. All
			// others record a PdfRenderingError. Of those, IgnorePageContentErrors and
			// IgnoreAllErrors then throw, and any other mode continues with the next operator.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				string message = string.Format(GroupDictionary.PrintGroup(1), op, doubleOperands[0], objectOperands.Count);

				if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || _errorHandling == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(message);
				}
				PdfRenderingError error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
				_errors.Add(error);
				if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
				{
					throw new PdfInvalidPageContentException(error.Message);
				}
			}
			else
			{
                // Marked-content tracking runs only when a layer render target is set. With
                // PdfLayerRenderTarget.None, nothing is pushed and _pageContent stays true.
                if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentWithProperties) // BDC
                {
                    if (_layerRenderTarget != PdfLayerRenderTarget.None)
                    {

                        bool visible = true;

                        // Visibility is looked up only when there are at least two operands and
                        // the tag name matches. Any other BDC keeps the enclosing visibility, so its
                        // EMC pops a matching entry.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosName tag = objectOperands[0] as PdfCosName;
                            if (tag != null)
                            {
                                if (tag.Value == GroupDictionary.PrintGroup(211))
                                {
                                    PdfCosName propName = objectOperands[1] as PdfCosName;
                                    if (propName != null)
                                    {
                                        // The property name is resolved through the current
                                        // container's properties resource. An unknown name leaves
                                        // visible at true.
                                        PdfCosDictionary properties = ((PdfContentStreamContainer)context).GetPropertyResource(propName);
                                        if (properties != null)
                                        {
                                            visible = IsMarkedContentVisible(properties, _layerRenderTarget);
                                        }
                                    }
                                }
                            }
                        }
                        // Nesting example: a hidden BDC pushes false and sets _pageContent false.
                        // A BMC inside it pushes false too. The first EMC restores false, and the
                        // second restores true.
                        _visibleContent.Push(visible && _pageContent);
                        _pageContent = visible && _pageContent;
                    }
                }
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent) // BMC
                {
                    if (_layerRenderTarget != PdfLayerRenderTarget.None)
                    {
                        // A BMC has no properties of its own, so it repeats the enclosing
                        // visibility. This keeps one stack entry per section so that the matching
                        // EMC pops correctly.
                        bool visible = _visibleContent.Count > 0 ? _visibleContent.Peek() : true;
                        _visibleContent.Push(visible);
                    }
                }
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent) // EMC
                {
                    if (_layerRenderTarget != PdfLayerRenderTarget.None)
                    {
                        if (_visibleContent.Count > 0)
                        {
                            bool visible = _visibleContent.Pop();
                        }
                        // After the pop, visibility returns to the enclosing section's value, or
                        // to true at the outermost level. Each entry holds the section's visibility
                        // combined with all enclosing sections, so content inside a hidden parent
                        // stays hidden after a nested section closes.
                        _pageContent = _visibleContent.Count > 0 ? _visibleContent.Peek() : true;
                    }
                }


				// Both q forms push a copy of the current top state. SaveStateHandler then
				// receives the new top, not the one saved below it.
				if (op == Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState || op == Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsStateAlternate) // q, qq
				{
					var gs = graphicsState.Peek();
					graphicsState.Push(CopyGraphicsState(gs as PdfRenderingGraphicsState));
                    SaveStateHandler.Invoke(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState) // Q
                {
                    // A pending clip is dropped even when the restore then fails.
                    _currentPath = null;
                    // The bottom state is never popped. A Q with nothing to restore is reported as
                    // TooManyGraphicsStateRestores under the same mode rules as an invalid
                    // operator.
                    if (graphicsState.Count > 1)
					{
						var psg1 = graphicsState.Peek();
						var rgs = graphicsState.Pop();
						// The popped state goes to the pool for CopyGraphicsState to reuse, and
						// RestoreStateHandler receives the state now on top.
						_backupGraphicsStates.Push(psg1 as PdfRenderingGraphicsState);
						psg1 = graphicsState.Peek();
						RestoreStateHandler.Invoke(psg1 as PdfRenderingGraphicsState);
					}
					else
					{
						if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || _errorHandling == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(GroupDictionary.PrintGroup(218));
						}
						else
						{
							PdfRenderingError error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, GroupDictionary.PrintGroup(218));
							_errors.Add(error);
							if (_errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(error.Message);
							}
						}
					}
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetGraphicsStateParametersFromDictionary) // gs
				{
					// Applies the named ExtGState dictionary to the current top state. An unknown
					// name changes nothing.
					PdfCosName dictionaryName = objectOperands[0] as PdfCosName;
					_setGraphicsStateParameters(dictionaryName, graphicsState.Peek());
				}
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColour) // CS
                {
                    // Sets the stroke color space from its name. RG, K and G below use the same
                    // call with a device space.
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    ConnectConnection(colorSpaceName);
                }
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColour) // cs
                {
                    PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                    QuoteDevice(colorSpaceName);
                }
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetStrokingColour) // SC
				{
					PdfGraphicsState psg1 = graphicsState.Peek();
					// The component count of the current stroke color space decides how many
					// operands are copied, starting at index 1.
					Double[] st = new Double[psg1.StrokeColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.StrokeColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetStrokingColourSpecial) // SCN
				{
					// SCN does nothing until a stroke color space is set.
					PdfGraphicsState pgs = graphicsState.Peek();

					if (pgs.StrokeColorSpace != null)
					{

						if (pgs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// For pattern color spaces the operand is a pattern name. It is stored
							// as text, and the pattern dictionary is fetched from the container's
							// resources.
							pgs.StrokeColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								// The default PatternType of 0 matches neither branch, so only
								// types 1 and 2 have any effect.
								if (patternType == 1) // Tiling Pattern
								{
									// For PaintType 2, four numeric operands starting at index 1
									// are copied as the stroke color before TilingPatternHandler
									// is called. The default PaintType is 1.
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // Uncolored tiling pattern
									{
										Double[] strokeColor = new Double[4];
										System.Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
										pgs.StrokeColor = strokeColor;
									}
									// The final true tells the handler this is the stroke side.
									// The fill branch of scn passes false.
									TilingPatternHandler.Invoke(pattern, pgs as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2) // Shading Pattern
								{
									(pgs as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(pgs as PdfRenderingGraphicsState).StrokePattern.Shading = this.LoadShading(pgs, pattern);
								}

							}
						}
						else
						{
							// For a non-pattern space this works like SC: the space's component
							// count sizes the copy.
							Double[] strokeColor = new Double[pgs.StrokeColorSpace.ColorComponentCount];
							System.Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
							pgs.StrokeColor = strokeColor;
						}
					}
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetFillingColour) // sc
				{
					// Fill-side counterpart of SC. FillColorSpace's component count sizes the copy
					// taken from index 1.
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.FillColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.FillColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetFillingColourSpecial) // scn
				{
					// Fill-side counterpart of SCN. It has the same pattern lookup and PaintType
					// rule, but sets FillColor and FillPattern, and passes false to
					// TilingPatternHandler.
					PdfGraphicsState pgs = graphicsState.Peek();

					if (pgs.FillColorSpace != null)
					{

						if (pgs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							pgs.FillColorSpaceID = objectOperands[0].ToString();
							PdfCosDictionary pattern = ((PdfContentStreamContainer)context).GetPatternResource(objectOperands[0] as PdfCosName);
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								if (patternType == 1) // Tiling Pattern
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2) // Uncolored tiling pattern
									{
										Double[] strokeColor = new Double[4];
										System.Array.Copy(doubleOperands, 1, strokeColor, 0, strokeColor.Length);
										pgs.FillColor = strokeColor;
									}
									TilingPatternHandler.Invoke(pattern, pgs as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2) // Shading Pattern
								{
									(pgs as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(pgs as PdfRenderingGraphicsState).FillPattern.Shading = this.LoadShading(pgs, pattern);
								}
							}
						}
						else
						{
							Double[] fillColor = new Double[pgs.FillColorSpace.ColorComponentCount];
							System.Array.Copy(doubleOperands, 1, fillColor, 0, fillColor.Length);
							pgs.FillColor = fillColor;
						}
					}
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColourRGB) // RG
				{
					// The color space is set first, so the component count read next belongs to
					// the device space just chosen. Example: "1 0 0 RG" copies three operands into
					// StrokeColor.
					ConnectConnection(PdfNames.DeviceRGB as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.StrokeColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.StrokeColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColourRGB) // rg
				{
					// Same ordering as RG, on the fill side.
					QuoteDevice(PdfNames.DeviceRGB as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.FillColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.FillColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColourCMYK) // K
				{
					// The CMYK space is set first, so four operands are copied.
					ConnectConnection(PdfNames.DeviceCMYK as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.StrokeColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.StrokeColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColourCMYK) // k
				{
					QuoteDevice(PdfNames.DeviceCMYK as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.FillColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.FillColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokeColourGray) // G
				{
					// The gray space is set first, so one operand is copied.
					ConnectConnection(PdfNames.DeviceGray as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.StrokeColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.StrokeColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillColourGray) // g
				{
					QuoteDevice(PdfNames.DeviceGray as PdfCosName);
					PdfGraphicsState psg1 = graphicsState.Peek();
					Double[] st = new Double[psg1.FillColorSpace.ColorComponentCount];
					System.Array.Copy(doubleOperands, 1, st, 0, st.Length);
					psg1.FillColor = st;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ConcatMatrix) // cm
				{
					// The six operands starting at index 1 form the matrix, which is combined into
					// the current state's CTM in place.
					PdfMatrix m1 = new PdfMatrix(doubleOperands[1], doubleOperands[2],
						doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					graphicsState.Peek().CTM.Multiply(m1, false);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.MoveCurrentPixel) // m
				{
					_gContext.GenerateVector(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.LineDraw) // l
				{
					_gContext.ReduceMethod(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.AddRect) // re
				{
					// Example: "10 20 30 40 re" adds (10,20), (40,20), (40,60) and (10,60), closes
					// the subpath, then calls UncheckImage at (10,20).
					Double x = doubleOperands[1], y = doubleOperands[2], w = doubleOperands[3], h = doubleOperands[4];
					_gContext.GenerateVector(x, y);
					_gContext.ReduceMethod(x + w, y);
					_gContext.ReduceMethod(x + w, y + h);
					_gContext.ReduceMethod(x, y + h);
					_gContext.ViewImage();
					_gContext.UncheckImage(x, y);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.CurveDraw) // c
				{
					_gContext.SelectMemory(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5],
						doubleOperands[6]);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ViewFirstCurve) // v
				{
					_gContext.PublishDatabase(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.Curve2) // y
				{
					_gContext.DeletePackage(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ClosePath) // h
				{
					_gContext.ViewImage();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.EndPath) // n
				{
                    // n paints nothing, but a pending clip is still applied here, whether or not
                    // the section is visible.
                    if (_currentPath != null)
                    {
                        ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                        _currentPath = null;
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth) // w
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetStrokingLineJoin) // j
				{
					graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetStrokingLineCap) // J
				{
					graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];

				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetStrokingDashArray) // d
				{
					PdfGraphicsState psg1 = graphicsState.Peek();
					psg1.DashPhase = doubleOperands[1];
					psg1.DashPattern = DialogSettings.PrintGroup(objectOperands[0] as PdfCosArray);
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.StrokePath) // S
				{
                    // Painting runs only in visible content. The order is paint, then apply the
                    // pending clip, so the clip does not cut the path being painted by this
                    // operator.
                    if (_pageContent)
					{
						StrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, false);

                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
					}
					// Runs even for hidden content, so a hidden section's path and pending clip
					// are both thrown away.
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.CloseANDStrokePath) // s
				{
					if (_pageContent)
					{
						// s, b and b* close the subpath with ViewImage before painting. S, f, f*,
						// B and B* do not.
						_gContext.ViewImage();
                        StrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillPath || op == Graphics.Operators.PdfContentStreamOperatorType.FillPathOld) // f, F
				{
					if (_pageContent)
					{
						// f and F both fill with the nonzero winding rule. f* uses even-odd.
						FillPathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillPathAlternate) // f*
				{
					if (_pageContent)
					{
						FillPathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillStrokePath) // B
				{
					if (_pageContent)
					{
						// B fills and strokes with winding, B* with even-odd. Both go to
						// FillStrokePathHandler as one call.
						FillStrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.FillStrokePathAlternate) // B*
				{
					if (_pageContent)
					{
						FillStrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.CloseAndFillStrokePath) // b
				{
					if (_pageContent)
					{
						_gContext.ViewImage();
						FillStrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.CloseAndFillStrokePathAlternate) // b*
				{
					if (_pageContent)
					{
						_gContext.ViewImage();
						FillStrokePathHandler.Invoke(_gContext, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
                        if (_currentPath != null)
                        {
                            ClipPathHandler.Invoke(_currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, _currentFillMode, false);
                            _currentPath = null;
                        }
                    }
					ResetPath();
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ClipWinding) // W
				{
					// When the path holds exactly two points and its first operator code is 0, the
					// clip request is ignored. Any earlier pending clip stays in place.
					if (_gContext.PointsCount == 2 && _gContext.Operators[_gContext.OperatorsStart] == 0)
					{
						return;
					}
                    // Only records the clip. The painting operator or n that follows applies it
                    // and clears it.
                    _currentPath = _gContext;
                    _currentFillMode = PdfFillMode.Winding;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.ClipEvenOdd) // W*
				{
					if (_gContext.PointsCount == 2 && _gContext.Operators[_gContext.OperatorsStart] == 0)
					{
						return;
					}
                    _currentPath = _gContext;
                    _currentFillMode = PdfFillMode.EvenOdd;
				}
				else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetNamedShading) // sh
				{
                    // sh paints straight through ShadingHandler, using the shading resolved by
                    // name and the current state's CTM.
                    if (_pageContent)
                    {
                        PdfCosName shadingName = objectOperands[0] as PdfCosName;

                        GraphicShading shading = LoadShading(graphicsState.Peek(), shadingName);
                        ShadingHandler.Invoke(shading, graphicsState.Peek() as PdfRenderingGraphicsState);
                    }
				}
				else
				{
					if (op == Graphics.Operators.PdfContentStreamOperatorType.InvokeXObject) // Do
					{
                        // A hidden section skips the XObject before any lookup, so no errors are
                        // recorded for it.
                        if (!_pageContent)
                        {
                            return;
                        }

						PdfCosName xObjectName = objectOperands[0] as PdfCosName;
						PdfCosObject xObject = ((PdfContentStreamContainer)context).GetXObjectResource(xObjectName);
						if (xObject != null)
						{
							PdfCosStream xObjectStream = xObject as PdfCosStream;
							// The name resolved to something other than a stream. Under
							// ThrowExceptionForAnyErrors this throws. The five listed modes record
							// InvalidObjectType, and IgnoreAllErrors then throws. Every mode that
							// does not throw returns.
							if (xObjectStream == null)
							{
                                PdfRenderingError error = null;
                                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors) 
                                {
								    throw new PdfInvalidDataException(GroupDictionary.PrintGroup(348) + xObjectName.Value + GroupDictionary.PrintGroup(365));
							    }
                                else if (_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue) 
                                {
                                    error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidObjectType, GroupDictionary.PrintGroup(348) + xObjectName.Value + GroupDictionary.PrintGroup(365));
                                    _errors.Add(error);
                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                }
                                return;
							}
							// Stream data is null or empty. The error is recorded the same way,
							// but with no return, so subtype handling still runs afterwards.
							if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
							{
                                PdfRenderingError error = null;
                                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                                {
                                    throw new PdfInvalidDataException(GroupDictionary.PrintGroup(412) + xObjectName.Value);
                                }
                                else if (_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                                {
                                    error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, GroupDictionary.PrintGroup(412) + xObjectName.Value);
                                    _errors.Add(error);
                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                }
                            }


							// A stream without a Subtype name is skipped with no error.
							PdfCosName subtype = xObjectStream[PdfNames.Subtype] as PdfCosName;
							if (subtype == null)
							{
								return;
							}

							if (subtype.Value == GroupDictionary.PrintGroup(463))
							{
								// When decoding produces an ImageStream, the image goes to
								// ImageMaskHandler or ImageHandler and the method returns. A null
								// image or null stream falls through to the MissingImageData
								// handling below.
								PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, _imageDecoderContext);
								if (image != null)
								{
                                    if (image.ImageStream != null) // image was decoded
                                    {
                                        if (image.IsImageMask)
										{
											ImageMaskHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
										}
										else
										{
											ImageHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
										}
                                        return;
									}
								}

                                PdfRenderingError error = null;
                                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                                {
                                    throw new PdfInvalidDataException(GroupDictionary.PrintGroup(476) + xObjectName.Value + GroupDictionary.PrintGroup(511));
                                }
                                else if (_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
                                         _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                                {
                                    error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, GroupDictionary.PrintGroup(476) + xObjectName.Value + GroupDictionary.PrintGroup(511));
                                    _errors.Add(error);
                                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                    {
                                        throw new PdfInvalidDataException(error.Message);
                                    }
                                    return;
                                }
							}
							else if (subtype.Value == GroupDictionary.PrintGroup(554))
							{
                                // While FormHandler runs, the form stream's Parent entry points to
                                // the current container. Afterwards it is set to null, not to any
                                // earlier value.
                                xObjectStream[PdfNames.Parent] = ((PdfContentStreamContainer)context).ContentStreamContainer;
                                FormHandler.Invoke(xObjectStream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
                                xObjectStream[PdfNames.Parent] = null;
							}
						}
                        else
                        {
                            // The resource name did not resolve, so the error is recorded as
                            // MissingObject under the same mode rules.
                            PdfRenderingError error = null;
                            if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            {
                                throw new PdfInvalidDataException(GroupDictionary.PrintGroup(348) + xObjectName.Value + GroupDictionary.PrintGroup(565));
                            }
                            else if (_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                            {
                                error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingObject, GroupDictionary.PrintGroup(348) + xObjectName.Value + GroupDictionary.PrintGroup(565));
                                _errors.Add(error);
                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                        }
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginInlineImage) // BI
					{
						// The inline image is read through the base parser, which consumes the
						// image data from the stream. A hidden section returns after this call.
						PdfVisualImage image = base.HandleInlineImage(context as PdfContentStreamContainer, null, true, _imageDecoderContext);
						// After the inline image is consumed, a decoded image goes to the mask or
						// image handler, and a failed decode is reported as MissingImageData.
						if (!_pageContent)
						{
							return;
						}
						if (image != null)
						{
                            if (image.ImageStream != null) // image was decoded
                            {
                                if (image.IsImageMask)
								    ImageMaskHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), graphicsState.Peek() as PdfRenderingGraphicsState);
								else
								    ImageHandler.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), graphicsState.Peek() as PdfRenderingGraphicsState);
                                return; 
							}
						}

                        {
                            PdfRenderingError error = null;
                            if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                            {
                                throw new PdfInvalidDataException(GroupDictionary.PrintGroup(604));
                            }
                            else if (_errorHandling == PdfRenderingErrorHandling.ThrowException ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue ||
                                     _errorHandling == PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue)
                            {
                                error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingImageData, GroupDictionary.PrintGroup(604));
                                _errors.Add(error);
                                if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                                {
                                    throw new PdfInvalidDataException(error.Message);
                                }
                            }
                        }
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginText) // BT
					{
						// Each BT takes the next counter value. Tm and Tlm become the same new
						// identity matrix, and UnregisterAction gets its own separate identity
						// matrix.
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						_freeConfig++;
						state.FreeConfig = _freeConfig;
						state.Tm = new PdfMatrix();
                        state.Tlm = state.Tm;
						state.UnregisterAction = new PdfMatrix();
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.EndText) // ET
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// A pending RegisterTeltanex path is passed to ClipPathHandler with
						// winding fill and the final argument true, then cleared, so it is applied
						// only once.
						if (state.RegisterTeltanex != null)
						{
						    ClipPathHandler.Invoke(state.RegisterTeltanex, state, PdfFillMode.Winding, true);
						    state.RegisterTeltanex = null;
						}
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextMatrix) // Tm
					{
						// Tm and Tlm share one matrix object here. UnregisterAction is a separate
						// copy, so glyph advances do not move Tlm.
						PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						state.Tm = matrix;
                        state.Tlm = matrix;
						state.UnregisterAction = new PdfMatrix(matrix);
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextRenderingMode) // Tr
					{
						graphicsState.Peek().TextRenderingMode = (Graphics.Text.PdfTextRenderingMode)doubleOperands[1];
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextHorizontalScaling) // Tz
					{
						// The operand is a percentage: "150 Tz" stores 1.5, which later multiplies
						// glyph width and horizontal advances.
						graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextRise) // Ts
					{
						graphicsState.Peek().TextRise = doubleOperands[1];
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextCharacterSpacing) // Tc
					{
						graphicsState.Peek().CharacterSpacing = doubleOperands[1];
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextWordSpacing) // Tw
					{
						graphicsState.Peek().WordSpacing = doubleOperands[1];
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextLeading) // TL
					{
						graphicsState.Peek().TextLeading = doubleOperands[1];
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextMove) // Td
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Td translates Tlm in place, then gives Tm and UnregisterAction fresh
						// copies of it. After Tm, Tlm and Tm are the same object, so the translate
						// reaches both before Tm is replaced.
						state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
						state.Tm = new PdfMatrix(state.Tlm);
						state.UnregisterAction = new PdfMatrix(state.Tlm);
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextMoveSetLeading) // TD
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// TD also sets the leading to the negated y offset: "0 -14 TD" stores 14,
						// so a later T* moves down by 14.
						state.TextLeading = -doubleOperands[2];
						state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
						state.Tm = new PdfMatrix(state.Tlm);
						state.UnregisterAction = new PdfMatrix(state.Tlm);
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextMoveToStartOfNextLine) // T*
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// T* moves by the stored leading without reading any operand.
						state.Tlm.Translate(0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.UnregisterAction = new PdfMatrix(state.Tlm);
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextFont) // Tf
					{
						PdfCosName typeface = objectOperands[0] as PdfCosName;
						Double fontSize = doubleOperands[1];

						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						// Resolves the named font through the caches in loadGlyph. A missing font
						// resource still yields a fallback font dictionary rather than null.
						state.DetachBuilder = loadGlyph(state, typeface);
						state.FontSize = fontSize;
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShow || op == Graphics.Operators.PdfContentStreamOperatorType.TextShowSpecial) // Tj, TJ
					{
                        // Tj takes a string and TJ takes an array. _showTextString handles both,
                        // so one branch covers the two operators.
                        if (_pageContent)
                        {
                            _showTextString(objectOperands[0]);
                        }
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShowMoveNextLine) // '
					{
						if (_pageContent)
						{
							// move text position
							PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
							// The ' operator moves to the next line like T* and then shows the
							// string. It is skipped as a whole in hidden content, so the line move
							// does not happen there either.
							state.Tlm.Translate(0, -state.TextLeading);
							state.Tm = new PdfMatrix(state.Tlm);
							state.UnregisterAction = new PdfMatrix(state.Tlm);

							_showTextString(objectOperands[0]);
						}
					}
					else if (op == Graphics.Operators.PdfContentStreamOperatorType.TextShowMoveNextLine2) // "
					{
						if (_pageContent)
						{
							// move text position
							PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
							// " sets word spacing from operand 1 and character spacing from
							// operand 2 before moving and showing. In hidden content these
							// settings are skipped too.
							state.WordSpacing = doubleOperands[1];
							state.CharacterSpacing = doubleOperands[2];
							state.Tlm.Translate(0, -state.TextLeading);
							state.Tm = new PdfMatrix(state.Tlm);
							state.UnregisterAction = new PdfMatrix(state.Tlm);

							_showTextString(objectOperands[0]);
						}
					}
					else if (!Enum.IsDefined(typeof(Graphics.Operators.PdfContentStreamOperatorType), op))
					{
						// Stream has an invalid operator
						string message = GroupDictionary.PrintGroup(689);

						// An operator value outside the enum is reported as
						// InvalidPageContentToken under the same mode rules as an invalid
						// operator.
						if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || _errorHandling == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(message);
						}
						else
						{
							PdfRenderingError error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.InvalidPageContentToken, message);
							_errors.Add(error);
							if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || _errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
							{
								throw new PdfInvalidPageContentException(message);
							}
						}
					}
				}
			}
		}

        public override void HandleEndParsing()
        {
        }

        /// <summary>
        /// Reads the named ExtGState into pgs. Each numeric key defaults to the state's current
        /// value, so a key that is absent leaves that field unchanged.
        /// </summary>
        private void _setGraphicsStateParameters(PdfCosName dictionaryName, PdfGraphicsState pgs)
        {
            PdfCosDictionary gsDictionary = ((PdfContentStreamContainer)context).GetGraphicsStateResource(dictionaryName);
            if (gsDictionary != null)
            {
                pgs.LineWidth = gsDictionary.GetKeyValueAsNumber(PdfNames.LW, pgs.LineWidth);
                pgs.LineCap = (PdfLineCap)gsDictionary.GetKeyValueAsNumber(PdfNames.LC, (int)pgs.LineCap);
                pgs.LineJoin = (PdfLineJoin)gsDictionary.GetKeyValueAsNumber(PdfNames.LJ, (int)pgs.LineJoin);
                pgs.MiterLimit = gsDictionary.GetKeyValueAsNumber(PdfNames.ML, pgs.MiterLimit);
                pgs.FillAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.ca, pgs.FillAlpha);
                pgs.StrokeAlpha = gsDictionary.GetKeyValueAsNumber(PdfNames.CA, pgs.StrokeAlpha);

                // An SMask dictionary builds a new soft mask with _hashCode. A name equal to the
                // compared string clears it. Any other value keeps the current mask.
                PdfCosDictionary sMask = gsDictionary[PdfNames.SMask] as PdfCosDictionary;
                if (sMask != null)
                {
                    (pgs as PdfRenderingGraphicsState).CloneImage = GraphicSoftMask.DisableAddin(sMask, _hashCode);
                }
                else
                {
                    PdfCosName nameValue = gsDictionary[PdfNames.SMask] as PdfCosName;
                    if (nameValue != null)
                    {
                        if (nameValue.Value == GroupDictionary.PrintGroup(762))
                        {
                            (pgs as PdfRenderingGraphicsState).CloneImage = null;
                        }
                    }
                }

                // SoftMaskHandler runs whenever the ExtGState resolves, even if it had no SMask
                // key.
                SoftMaskHandler.Invoke(pgs as PdfRenderingGraphicsState);

                try
                {
                    // A missing BM uses the default string, and one specific value is mapped to
                    // that same default before parsing.
                    string blendModeString = gsDictionary.GetKeyValueAsString(PdfNames.BM, GroupDictionary.PrintGroup(773));
                    if (blendModeString == GroupDictionary.PrintGroup(788))
                    {
                        blendModeString = GroupDictionary.PrintGroup(773);
                    }
                    // The first character is dropped and the rest is parsed case-insensitively as
                    // a PdfBlendMode. If parsing fails, the catch leaves BlendMode unchanged and
                    // BlendModeHandler is not called.
                    pgs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeString.Substring(1), true);
                    BlendModeHandler.Invoke(pgs as PdfRenderingGraphicsState);
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Resolves a shading resource by name. An unknown name gives null, and the dictionary
        /// overload then returns null.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState pgs, PdfCosName shadingName)
		{
			PdfCosDictionary shadingResource = ((PdfContentStreamContainer)context).GetShadingResource(shadingName);
            return LoadShading(pgs, shadingResource);
		}
        /// <summary>
        /// Accepts either a shading dictionary or a shading pattern dictionary. A pattern is
        /// recognized by having a PatternType entry.
        /// </summary>
        private GraphicShading LoadShading(PdfGraphicsState pgs, PdfCosDictionary shadingResource)
        {
            GraphicShading shading = null;
            PdfMatrix shadMatrix = null;
            if (shadingResource != null)
            {
                if (shadingResource[PdfNames.PatternType] != null) // pattern
                {
                    PdfCosArray matrixArray = shadingResource[PdfNames.Matrix] as PdfCosArray;
                    if (matrixArray != null)
                    {
                        // The pattern Matrix array is converted to doubles, and its first six
                        // values form the matrix.
                        Double[] shadMatrixArray = DialogSettings.PrintGroup(matrixArray);
                        shadMatrix = new PdfMatrix(shadMatrixArray[0], shadMatrixArray[1],
                                                                       shadMatrixArray[2],
                                                                       shadMatrixArray[3],
                                                                       shadMatrixArray[4],
                                                                       shadMatrixArray[5]);
                    }
                    // The pattern's Shading entry replaces the dictionary. If that entry is not a
                    // dictionary, no shading is built and null is returned.
                    shadingResource = shadingResource[PdfNames.Shading] as PdfCosDictionary;
                }
                if (shadingResource != null)
                {
                    shading = GraphicShading.PrintClient(shadingResource, _hashCode);
                }
            }
            if (shading != null)
            {
                // With a pattern matrix, Matrix and CTM are the same object. Without one, Matrix
                // is identity and CTM is a copy of the current CTM, so later cm operators do not
                // change an already loaded shading.
                if (shadMatrix != null)
                {
                    shading.Matrix = shadMatrix;
                    shading.CTM = shadMatrix;
                }
                else
                {
                    shading.Matrix = new PdfMatrix();
                    shading.CTM = new PdfMatrix(pgs.CTM);
                }
            }

            return shading;
        }

        /// <summary>
        /// Loads the font of a font resource (may use cached fonts).
        /// </summary>
        private PageType loadGlyph(PdfGraphicsState pgs, PdfCosName typeface)
        {
            PageType tf = null;
            // Cache key for _patterns. It depends only on the resource name, so a name reused
            // within this loader maps to one font.
            string fontResourceId = GroupDictionary.PrintGroup(895) + typeface.Value;
            Int64 fontObjectNumber = 0;

            PdfCosDictionary fontDictionary = ((PdfContentStreamContainer)context).GetFontResource(typeface);

            // A missing font dictionary throws only under ThrowExceptionForAnyErrors. Every other
            // mode records MissingObject, and IgnoreAllErrors then throws. Any mode that continues
            // gets the fallback dictionary built below.
            if (fontDictionary == null)
            {
                string message = GroupDictionary.PrintGroup(900) + typeface.Value + GroupDictionary.PrintGroup(911);

                if (_errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
                {
                    throw new PdfInvalidPageContentException(message);
                }
                else
                {
                    PdfRenderingError error = new PdfRenderingError(_pageNumber, PdfRenderingErrorType.MissingObject, message);
                    _errors.Add(error);
                    if (_errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
                    {
                        throw new PdfInvalidPageContentException(message);
                    }
                }

                // Font missing, use a default Type1 font
                fontDictionary = new PdfCosDictionaryContainer();
                // The fallback has no object number, so it is cached only under its resource name
                // and never in the shared map.
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(GroupDictionary.PrintGroup(944));
            }
            else
            {
                PdfCosDictionaryContainer fd = fontDictionary as PdfCosDictionaryContainer;
                if (fd != null)
                {
                    // Only a PdfCosDictionaryContainer supplies an object number. Any other
                    // dictionary type keeps 0 and is not cached by number.
                    fontObjectNumber = fd.OriginalObjectNumber;
                }
            }

            // The dictionary is stored on the state before the cache lookup, so _showGlyph can
            // read BaseFont even when the font comes from a cache.
            pgs.FontDictionary = fontDictionary;
            if (_patterns.ContainsKey(fontResourceId))
            {
                tf = (PageType)_patterns[fontResourceId];
            }
            else
            {
                // Check for font caching through object number
                if (fontObjectNumber != 0)
                {
                    // A hit in the shared map returns at once without adding to _patterns, so each
                    // later Tf with this name repeats this lookup.
                    if (_fontsMap.ContainsKey(fontObjectNumber))
                    {
                        tf = (PageType)_fontsMap[fontObjectNumber];
                        return tf;
                    }
                }

                // The font builder is chosen by Subtype. When Subtype is absent, CharProcs picks
                // the DisableAddin path and DescendantFonts picks the PrintGroup path. Anything
                // else goes to PublishDisk.
                PdfCosName subtypeName = fontDictionary[PdfNames.Subtype] as PdfCosName;
                PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
                PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
                if (subtypeName != null)
                {
                    // One compared subtype goes to PrintGroup and another to DisableAddin. Three
                    // named subtypes, and every unmatched one, go to PublishDisk with
                    // FontSubstitution.
                    if (subtypeName.Value == GroupDictionary.PrintGroup(965))
                    {
                        tf = ToolbarAttribute.PrintGroup(fontDictionary, FontSubstitution);
                    }
                    else if (subtypeName.Value == GroupDictionary.PrintGroup(978))
                    {
                        tf = ToolbarAttribute.PublishDisk(fontDictionary, FontSubstitution);
                    }
                    else if (subtypeName.Value == GroupDictionary.PrintGroup(991))
                    {
                        tf = ToolbarAttribute.PublishDisk(fontDictionary, FontSubstitution);
                    }
                    else if (subtypeName.Value == GroupDictionary.PrintGroup(1008))
                    {
                        tf = ToolbarAttribute.PublishDisk(fontDictionary, FontSubstitution);
                    }
                    else if (subtypeName.Value == GroupDictionary.PrintGroup(1027))
                    {
                        tf = ToolbarAttribute.DisableAddin(fontDictionary);
                    }
                    else
                    {
                        tf = ToolbarAttribute.PublishDisk(fontDictionary, FontSubstitution);
                    }
                }
                else if (charProcs != null)
                {
                    // This is a Type3 font missing Subtype declaration
                    tf = ToolbarAttribute.DisableAddin(fontDictionary);
                }
                else if (descendantFonts != null)
                {
                    // This is a Type0 font missing Subtype declaration
                    tf = ToolbarAttribute.PrintGroup(fontDictionary, FontSubstitution);
                }
                else
                {
                    tf = ToolbarAttribute.PublishDisk(fontDictionary, FontSubstitution);
                }

                // A null result is not cached, so the next Tf with this name tries to build the
                // font again.
                if (tf != null)
                {
                    _patterns[fontResourceId] = tf;
                    if (fontObjectNumber != 0)
                    {
                        _fontsMap[fontObjectNumber] = tf;
                    }
                }
            }
            return tf;
        }

        /// <summary>
        /// Lays out one Tj/TJ string or array, then passes the state to TextHandler. With no font
        /// set by Tf, nothing happens and TextHandler is not called.
        /// </summary>
        private void _showTextString(PdfCosObject text)
        {
            PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
            if (state.DetachBuilder == null)
            {
                return;
            }
            // A fresh glyph list per show operator. _showGlyph sets ConnectPlugin from the first
            // glyph added to it.
            state.DisposeImage = new List<GlyphDisplayContext>();

            PdfCosArray textArray = text as PdfCosArray;
            if (textArray != null)
            {
                // TJ arrays mix strings and numbers. Any other item type is skipped.
                for (int i = 0; i < textArray.Length; i++)
                {
                    PdfCosString textItem = textArray[i] as PdfCosString;
                    if (textItem != null)
                    {
                        _showString(state, textItem);
                    }
                    else
                    {
                        PdfCosNumber adjustment = textArray[i] as PdfCosNumber;
                        if (adjustment != null)
                        {
                            // Numbers are in thousandths of the font size and move against the
                            // text direction. Example: -250 at size 12 gives -(-250)×12×0.001 =
                            // +3.
                            _advanceText(state, -adjustment.Value * state.FontSize * 0.001);
                        }
                    }
                }
            }
            else
            {
                PdfCosString textString = text as PdfCosString;
                if (textString != null)
                {
                    _showString(state, textString);
                }
            }
            // BatchBuildClient is called on the shared path after the handler returns, as
            // _showGlyph also does before building each glyph outline.
            TextHandler.Invoke(state);
            _gContext.BatchBuildClient();
        }

        /// <summary>
        /// Walks the string's bytes as character codes of variable length, decoded by the font's
        /// SortPlugin.
        /// </summary>
        private void _showString(PdfRenderingGraphicsState state, PdfCosString text)
        {
            byte[] bytes = text.BinaryValue;
            int position = 0;
            int code = 0;
            int codeLength = 0;
            int glyph = -1;
            while (position < bytes.Length)
            {
                // ExtractPackage returns the code and its byte length, and the loop advances by
                // that length.
                code = state.DetachBuilder.SortPlugin.ExtractPackage(bytes, position, out codeLength);
                glyph = state.DetachBuilder.SortPlugin.HideStub(code);
                // A negative glyph number from HideStub draws nothing. The position still
                // advances, and word spacing still applies to a one-byte 32.
                if (glyph >= 0)
                {
                    _showGlyph(state, glyph);
                }
                // single byte space gets the word spacing
                if (code == 32 && codeLength == 1)
                {
                    // Word spacing is added after the glyph's own advance. A multi-byte code with
                    // value 32 does not get it.
                    _advanceText(state, state.WordSpacing);
                }
                position += codeLength;
            }
        }

        /// <summary>
        /// Moves the glyph position. When CheckStream is true, the move is along x and scaled
        /// horizontally. Otherwise it is along y with no scaling.
        /// </summary>
        private void _advanceText(PdfRenderingGraphicsState state, Double amount)
        {
            if (state.DetachBuilder.CheckStream)
            {
                state.UnregisterAction.Translate(amount * state.HorizontalScaling, 0);
                return;
            }
            state.UnregisterAction.Translate(0, amount);
        }

        /// <summary>
        /// Records one glyph's position and outline in state.DisposeImage, then advances
        /// UnregisterAction by the glyph's width plus character spacing.
        /// </summary>
        private void _showGlyph(PdfRenderingGraphicsState state, int code)
        {
            // Font size and horizontal scaling on the diagonal, with TextRise as the y offset.
            // Example: size 12, scaling 1.5, rise 2 gives (18,0,0,12,0,2).
            PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
            int glyphIndex = state.DetachBuilder.EnableBookmark(code);
            PdfMatrix lineMatrix = null;

            // When CheckStream is false, the current position is saved in lineMatrix. The position
            // is then shifted back by the glyph origin read from indices 3 and 4, in thousandths
            // of the font size.
            if (!state.DetachBuilder.CheckStream)
            {
                lineMatrix = new PdfMatrix(state.UnregisterAction);
                state.DetachBuilder.BuildTextFile(code, _dashArray);
                Double originX = _dashArray[3] * 0.001 * state.FontSize;
                Double originY = _dashArray[4] * 0.001 * state.FontSize;
                state.UnregisterAction.Translate(-originX, -originY);
            }

            // A copy of UnregisterAction combined with the font matrix. Its TX and TY become the
            // glyph's recorded X and Y.
            PdfMatrix glyphMatrix = new PdfMatrix(state.UnregisterAction);
            glyphMatrix.Multiply(fontMatrix);
            // Only the first glyph of a show operator sets ConnectPlugin. The translation is
            // zeroed, leaving only the linear part of that glyph's matrix.
            if (state.DisposeImage.Count == 0)
            {
                state.ConnectPlugin = new PdfMatrix(glyphMatrix);
                state.ConnectPlugin.TX = 0;
                state.ConnectPlugin.TY = 0;
            }

            GlyphDisplayContext glyphContext = new GlyphDisplayContext();
            glyphContext.GlyphIndex = glyphIndex;
            glyphContext.X = glyphMatrix.TX;
            glyphContext.Y = glyphMatrix.TY;
            state.DisposeImage.Add(glyphContext);

            // SortBuilder refills the scratch buffer. Index 2 then gives the width handed to
            // QuoteContext and the horizontal advance.
            state.DetachBuilder.SortBuilder(code, _dashArray);
            Double glyphWidth = _dashArray[2];
            // No outline is built when LoadEditor equals ResourceList.childSyncObject. The glyph
            // is still recorded and still advances.
            if (state.DetachBuilder.SearchPartition.ToggleGroup.LoadEditor != ResourceList.childSyncObject)
            {
                // Code 32 with glyph index 0 skips the outline when SortPlugin.ViewImage equals
                // the compared string.
                bool skipGlyph = code == 32 && glyphIndex == 0 &&
                    state.DetachBuilder.SortPlugin.ViewImage == GroupDictionary.PrintGroup(1040);
                if (!skipGlyph)
                {
                    // Fonts whose BaseFont equals the compared name get a width of 0 for outline
                    // building. The advance below still uses the buffer value.
                    if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == GroupDictionary.PrintGroup(1073))
                    {
                        glyphWidth = 0;
                    }
                    _gContext.BatchBuildClient();
                    GlyphDefinition vectorGlyph = state.DetachBuilder.SearchPartition.ToggleGroup.QuoteContext(glyphIndex, state.DetachBuilder, glyphWidth, _gContext);
                    glyphContext.VectorGlyph = vectorGlyph;
                }
            }

            if (state.DetachBuilder.CheckStream)
            {
                // Example: width 500 at size 12, character spacing 1 and scaling 1 gives
                // (500×0.001×12 + 1)×1 = 7 units along x.
                Double horizontalAdvance = (_dashArray[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
                state.UnregisterAction.Translate(horizontalAdvance, 0);
                return;
            }

            // BuildTextFile refills the buffer, so index 2 holds its value for the vertical
            // advance rather than the one SortBuilder left.
            state.DetachBuilder.BuildTextFile(code, _dashArray);
            Double verticalAdvance = _dashArray[2] * 0.001 * state.FontSize + state.CharacterSpacing;
            // The position returns to lineMatrix, saved before the origin shift, and then moves
            // along y. So the origin shift applies to this glyph only.
            state.UnregisterAction = lineMatrix;
            state.UnregisterAction.Translate(0, verticalAdvance);
        }

        /// <summary>
        /// Decides whether a BDC properties dictionary is visible. Without optional-content
        /// properties, or when its Type matches neither compared string, the answer is true.
        /// </summary>
        internal bool IsMarkedContentVisible(PdfCosDictionary markedContentProperties, PdfLayerRenderTarget renderTarget)
        {
            bool visible = true;

            PdfCosObject optionalContentGroupsObj;
            PdfCosDictionary optionalContentGroupDict;
            PdfCosArray optionalContentGroups;

            string policy;

            if (_optionalContentProperties != null)
            {
                string type = markedContentProperties.GetKeyValueAsString(PdfNames.Type, "");

                // One Type string means the dictionary is a single group, checked directly. The
                // other means it lists groups under OCGs, combined by a policy.
                if (type == GroupDictionary.PrintGroup(1088))
                {
                    visible = _isVisibleGroup(markedContentProperties, renderTarget);
                }
                else if (type == GroupDictionary.PrintGroup(1097))
                {
                    optionalContentGroupsObj = markedContentProperties[PdfNames.OCGs];
                    optionalContentGroups = optionalContentGroupsObj as PdfCosArray;
                    // OCGs may be one dictionary instead of an array. It is wrapped in an array so
                    // the same loop handles both forms.
                    if (optionalContentGroups == null)
                    {
                        optionalContentGroupDict = optionalContentGroupsObj as PdfCosDictionary;
                        if (optionalContentGroupDict != null)
                        {
                            optionalContentGroups = new PdfCosArray();
                            optionalContentGroups.Add(optionalContentGroupDict);
                        }
                    }
                    bool[] wasDisplayed;
                    // When OCGs is neither an array nor a dictionary, no policy is applied and the
                    // section stays visible.
                    if (optionalContentGroups != null)
                    {
                        wasDisplayed = new bool[optionalContentGroups.Length];
                        for (int i = 0; i < optionalContentGroups.Length; i++)
                        {
                            wasDisplayed[i] = _isVisibleGroup(optionalContentGroups[i] as PdfCosDictionary, renderTarget);
                        }
                        // A missing policy key uses the string of the second branch below, which
                        // is the any-visible rule.
                        policy = markedContentProperties.GetKeyValueAsString(PdfNames.P, GroupDictionary.PrintGroup(1108));

                        // Example for groups [true,false]: the all-visible rule gives false,
                        // any-visible gives true, not-any-visible gives false, and not-all-visible
                        // gives true. An unknown policy leaves visible at true.
                        if (policy == GroupDictionary.PrintGroup(1121))
                        {
                            visible = true;
                            for (int i = 0; i < wasDisplayed.Length; i++)
                            {
                                visible = visible && wasDisplayed[i];
                            }
                        }
                        else if (policy == GroupDictionary.PrintGroup(1108))
                        {
                            visible = false;
                            for (int i = 0; i < wasDisplayed.Length; i++)
                            {
                                visible = visible || wasDisplayed[i];
                            }
                        }
                        else if (policy == GroupDictionary.PrintGroup(1134))
                        {
                            visible = false;
                            for (int i = 0; i < wasDisplayed.Length; i++)
                            {
                                visible = visible || wasDisplayed[i];
                            }
                            visible = !visible;
                        }
                        else if (policy == GroupDictionary.PrintGroup(1149))
                        {
                            visible = true;
                            for (int i = 0; i < wasDisplayed.Length; i++)
                            {
                                visible = visible && wasDisplayed[i];
                            }
                            visible = !visible;
                        }
                    }
                }
            }

            return visible;
        }
        /// <summary>
        /// Works out one group's visibility in layers. The custom ViewState sets the start value,
        /// and Usage/View overrides it. For Print or Export targets, the matching Usage entry
        /// overrides it again. Each override applies only when its state equals one of the two
        /// compared strings.
        /// </summary>
        private bool _isVisibleGroup(PdfCosDictionary optionalContentGroup, PdfLayerRenderTarget renderTarget)
        {
            if (renderTarget == PdfLayerRenderTarget.None)
            {
                return true;
            }

            // This start value is true only when the custom ViewState equals the compared string.
            // Any other value starts as hidden.
            bool visible = optionalContentGroup.GetKeyValueAsString(PdfCustomNames.ViewState, "") == GroupDictionary.PrintGroup(1164);
            PdfCosDictionary usage = optionalContentGroup[PdfNames.Usage] as PdfCosDictionary;

            if (usage != null)
            {
                var view = usage[PdfNames.View] as PdfCosDictionary;
                if (view != null)
                {
                    string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
                    if (viewState == GroupDictionary.PrintGroup(1164))
                    {
                        visible = true;
                    }
                    else if (viewState == GroupDictionary.PrintGroup(1171))
                    {
                        visible = false;
                    }
                }

                // Example: start hidden, Usage/View gives visible, and target Print with a
                // PrintState equal to the second compared string gives hidden. The last matching
                // layer wins.
                switch (renderTarget)
                {
                    case PdfLayerRenderTarget.Print:
                        {
                            var print = usage[PdfNames.Print] as PdfCosDictionary;
                            if (print != null)
                            {
                                string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
                                if (printState == GroupDictionary.PrintGroup(1164))
                                {
                                    visible = true;
                                }
                                else if (printState == GroupDictionary.PrintGroup(1171))
                                {
                                    visible = false;
                                }
                            }
                            break;
                        }
                    case PdfLayerRenderTarget.Export:
                        {
                            var export = usage[PdfNames.Export] as PdfCosDictionary;
                            if (export != null)
                            {
                                string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
                                if (exportState == GroupDictionary.PrintGroup(1164))
                                {
                                    visible = true;
                                }
                                else if (exportState == GroupDictionary.PrintGroup(1171))
                                {
                                    visible = false;
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            // Without a Usage dictionary, the custom ViewState alone decides.
            return visible;
        }
	}
}
