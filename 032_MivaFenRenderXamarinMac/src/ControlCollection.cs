using System;
using System.Collections.Generic;
using MivaFen;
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

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// This is the internal parser for the content stream. It processes the content stream operators
	/// and forwards the painting operations to the rendering handlers.
	/// </summary>
	internal partial class ControlCollection : MivaFen.Content.PdfContentParser
	{
		#region fields

		/// <summary>
		/// Page number stamped on every PdfRenderingError this parser records.
		/// </summary>
		private int _pageNumber;
		/// <summary>
		/// Pool of states popped by the restore operator; RemoveGraphicsState takes from it before
		/// allocating, so matched save and restore pairs reuse the same state objects instead of
		/// creating new ones each time.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> _statePool;
		/// <summary>
		/// Error list supplied by the caller; this class only appends to it and never clears or
		/// reads it.
		/// </summary>
		private List<PdfRenderingError> _errors;
		private bool _layerVisible;
		private int _uniqueID;
		private PdfCosDictionary _ocConfig;
		private PdfLayerRenderTarget _layerRenderTarget;
		/// <summary>
		/// One entry per open marked-content section while layer filtering is on; the top entry
		/// holds the visibility in effect inside the innermost section.
		/// </summary>
		private Stack<bool> _ocConfigStack;
		/// <summary>
		/// Visibility consulted by the painting, shading, image and text-show operators; it starts
		/// true and is recomputed from _ocConfigStack whenever marked content begins with a
		/// property list or ends.
		/// </summary>
		private bool _currLayerVisible;
		private string _instanceID;
		/// <summary>
		/// Scratch buffer of 64 values filled by QuoteForm and RebuildXmlFile in ShowGlyph; only
		/// indices 2, 3 and 4 are read, and each call overwrites what the previous call left there.
		/// </summary>
		private double[] _lineTokens;
		/// <summary>
		/// Current path built by the path-construction operators; the same object is also handed to
		/// glyph outline building in ShowGlyph and is cleared by EmitPage after each painting
		/// operator.
		/// </summary>
		private ExtensibleGraphicPath _path;
		/// <summary>
		/// Pending clip: the clip operators point it at _path and set _clipFillMode, and the next
		/// painting operator or end-path applies it and sets it back to null.
		/// </summary>
		private ExtensibleGraphicPath _clipTogglePath;
		private PdfFillMode _clipFillMode;
		/// <summary>
		/// Seeded from the root state's ClipDepth by the second constructor and exposed through
		/// ClipDepth; no operator handled here changes it.
		/// </summary>
		private int _clipDepth;
		/// <summary>
		/// Running count of text objects for this parser; each text-begin increments it and stamps
		/// the new value into the top state's ProcessResource.
		/// </summary>
		private int _textObjectCount;
		protected PdfImageDecoderContext _decoderContext;

		/// <summary>
		/// The handler fields below are invoked without null checks, so every handler whose
		/// operator occurs in the stream must be assigned before parsing starts.
		/// </summary>
		internal PdfFontSubstitution FontSubstitution;
		internal DatabaseDesigner StrokeHandler;
		internal StoreDesigner FillHandler;
		internal FileSet FillStrokeHandler;
		internal VectorType ClipHandler;
		internal EmulatorFactory SaveStateHandler;
		internal MenuContext RestoreStateHandler;
		internal Project ShadingHandler;
		internal MemoryEditor GraphicsStateHandler;
		internal AssistantManager BlendModeHandler;
		internal StreamFactory ImageHandler;
		internal StreamFactory ImageMaskHandler;
		internal PartitionDesigner FormHandler;
		internal MenuTree TilingPatternHandler;
		internal ReferenceOptions TextHandler;

		private Dictionary<string, PdfColorSpace> _colorSpaces;
		/// <summary>
		/// _resources caches fonts for this instance under a key made of a fixed prefix and the
		/// font resource name; _objects comes from the caller and caches fonts by object number, so
		/// parsers given the same dictionary share the fonts already loaded.
		/// </summary>
		private Dictionary<string, object> _resources;
		private Dictionary<long, object> _objects;

		#endregion

		/// <summary>
		/// Builds a parser for a stream with no inherited state: the base default state is replaced
		/// with a fresh PdfRenderingGraphicsState, clip depth and text-object count start at zero,
		/// and error handling starts as IgnorePageContentErrors.
		/// </summary>
		internal ControlCollection( Dictionary<long, object> objects, int pageNumber, List<PdfRenderingError> errors, byte[] content,
			ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocConfig, bool layerVisible, int uniqueID )
			: base( null, content )
		{
			this._instanceID = System.Guid.NewGuid().ToString();

			PdfGraphicsState firstGraphicsState = base.graphicsState.Pop(); // pop the default graphics state set in the constructor
			base.graphicsState.Push( new PdfRenderingGraphicsState() ); // add new default state with rendering extensions

			if( path == null )
			{
				this._path = new ExtensibleGraphicPath();
			}
			else
			{
				this._path = path;
				this._path.LoadDevice();
			}

			this._colorSpaces = new Dictionary<string, PdfColorSpace>();
			this._resources = new Dictionary<string, object>();
			this._objects = objects;
			this._lineTokens = new double[64];
			this._clipDepth = 0;
			this._textObjectCount = 0;

			ErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this._pageNumber = pageNumber;

			this._errors = errors;
			this._layerRenderTarget = layerRenderTarget;
			this._ocConfig = ocConfig;
			this._ocConfigStack = new Stack<bool>();
			this._currLayerVisible = true;
			this._layerVisible = layerVisible;

			this._statePool = new Stack<PdfRenderingGraphicsState>();
			this._uniqueID = uniqueID;
		}

		/// <summary>
		/// Builds a parser that continues from an existing rendering state: the root state is
		/// copied into the new bottom state, and its ClipDepth and ProcessResource seed the
		/// counters, so text-object numbering continues; a root ProcessResource of 5 makes the next
		/// text-begin stamp 6.
		/// </summary>
		internal ControlCollection( PdfRenderingGraphicsState rootGraphicsState, Dictionary<long, object> objects, int pageNumber, List<PdfRenderingError> errors,
			byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary ocConfig, bool layerVisible, int uniqueID )
			: base( null, rootGraphicsState, content )
		{
			// The pool is created before anything else because RemoveGraphicsState reads it a few
			// lines below; in the first constructor it is only created at the end because nothing
			// there uses it.
			this._statePool = new Stack<PdfRenderingGraphicsState>();
			this._instanceID = System.Guid.NewGuid().ToString();

			PdfGraphicsState firstGraphicsState = base.graphicsState.Pop();    // pop the default graphics state set in the constructor
			base.graphicsState.Push( RemoveGraphicsState( rootGraphicsState ) );   // add new default state with rendering extensions

			if( path == null )
			{
				this._path = new ExtensibleGraphicPath();
			}
			else
			{
				this._path = path;
				this._path.LoadDevice();
			}

			this._colorSpaces = new Dictionary<string, PdfColorSpace>();
			this._resources = new Dictionary<string, object>();
			this._objects = objects;
			this._lineTokens = new double[64];

			this._clipDepth = rootGraphicsState.ClipDepth;
			this._textObjectCount = rootGraphicsState.ProcessResource;

			ErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this._pageNumber = pageNumber;

			this._errors = errors;
			this._layerRenderTarget = layerRenderTarget;
			this._ocConfig = ocConfig;
			this._ocConfigStack = new Stack<bool>();
			this._currLayerVisible = true;
			this._layerVisible = layerVisible;
			this._uniqueID = uniqueID;
		}
		internal int ClipDepth
		{
			get { return this._clipDepth; }
			set { this._clipDepth = value; }
		}

		internal int TextObjectCount
		{
			get { return this._textObjectCount; }
			set { this._textObjectCount = value; }
		}

		internal PdfImageDecoderContext DecoderContext
		{
			get { return this._decoderContext; }
			set { this._decoderContext = value; }
		}

		/// <summary>
		/// Selects how each error branch reacts: record a PdfRenderingError in _errors, throw, or
		/// record and then throw; the constructors set IgnorePageContentErrors.
		/// </summary>
		internal PdfRenderingErrorHandling ErrorHandling { get; set; }

		/// <summary>
		/// Returns a recycled or a new rendering state initialized from the given state.
		/// </summary>
		private PdfRenderingGraphicsState RemoveGraphicsState( PdfRenderingGraphicsState previousState )
		{
			PdfRenderingGraphicsState state;

			// The pool is always empty in the second constructor, so a new state is allocated
			// there; later calls from the save operator reuse states returned by restores, and
			// UpdateFromGraphicsState overwrites whatever the reused state held.
			if( this._statePool.Count == 0 )
			{
				state = new PdfRenderingGraphicsState();
			}
			else
			{
				state = this._statePool.Pop();
			}

			state.UpdateFromGraphicsState( previousState );
			return state;
		}

		#region methods

		/// <summary>
		/// Ends the current path after a painting operator or end-path by dropping any pending clip
		/// and clearing _path with DeleteOptions. Every caller invokes ClipHandler first, because
		/// _clipTogglePath refers to the same path object that this call clears.
		/// </summary>
		private void EmitPage()
		{
			this._clipTogglePath = null;
			this._path.DeleteOptions();
		}

		#endregion

		#region IPdfOperatorHandler members

		/// <summary>
		/// Dispatches one operator. Numeric operands are read from index 1 of doubleOperands onward
		/// and names, arrays and strings from objectOperands. Layer bookkeeping runs first in its
		/// own if-chain, then one long else-if chain handles the operator; marked-content operators
		/// match nothing in that second chain and, being defined enum values, raise no error there.
		/// </summary>
		public override void HandleOperator( PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors )
		{
			// An operator whose operands fail IsValidOperator is not executed. Both throw modes
			// raise PdfInvalidPageContentException at once; otherwise the error is recorded, and
			// IgnorePageContentErrors or IgnoreAllErrors then also throw with its message, while
			// the remaining modes just return.
			if( this.IsValidOperator( op, doubleOperands, objectOperands ) == false )
			{
				var strError = string.Format( FunctionLayout.RegisterOutline( 2199 ),
				                              op, doubleOperands[0], objectOperands.Count );

				switch( this.ErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException( strError );
					default:
						PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, strError );
						this._errors.Add( error );

						if( this.ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
						{
							throw new PdfInvalidPageContentException( error.Message );
						}

						break;
				}

				return;
			}

			// **************************
			// Layer Content Filtering
			// **************************
			#region Layer Content Filter

			// skip content if it is not part of the the layer.

			// BMC & BDC may be unpaired in the content stream and
			// a valid for the input layer can be enclosed in one returning a false.

			if( op == PdfContentStreamOperatorType.BeginMarkedContentWithPropertyList )
			{
				// Filtering runs only with a render target; with None the stack stays empty and
				// _currLayerVisible keeps its initial true.
				if( this._layerRenderTarget != PdfLayerRenderTarget.None )
				{
					// first operand is a name which is the mark tag and the second is the name of a property list resource
					bool val = true;

					// Visibility stays true unless the tag equals the RegisterOutline(2409) string
					// and the second operand names a property resource the container can find;
					// only then is IsOptionalContentVisible asked.
					if( objectOperands.Count > 1 )
					{
						if( objectOperands[0] is PdfCosName child )
						{
							if( child.Value == FunctionLayout.RegisterOutline( 2409 ) )
							{
								if( objectOperands[1] is PdfCosName keyVal )
								{
									PdfCosDictionary ocDict = ( this.context as PdfContentStreamContainer ).GetPropertyResource( keyVal );

									if( ocDict != null )
									{
										val = this.IsOptionalContentVisible( ocDict, this._layerRenderTarget );
									}
								}
							}
						}
					}

					// ANDing with the enclosing visibility means a nested section can hide content
					// but never show what an outer section hid; an outer false with an inner true
					// gives false.
					this._currLayerVisible = val & this._currLayerVisible;
					this._ocConfigStack.Push( this._currLayerVisible );
				}
			}
			else if( op == PdfContentStreamOperatorType.BeginMarkedContent )
			{
				if( this._layerRenderTarget != PdfLayerRenderTarget.None )
				{
					// A section without a layer repeats the enclosing value, or true at top level,
					// so that its matching end pops the right entry; _currLayerVisible itself is
					// not changed.
					bool val = this._ocConfigStack.Count > 0 ? this._ocConfigStack.Peek() : true;
					this._ocConfigStack.Push( val );
				}
			}
			else if( op == PdfContentStreamOperatorType.EndMarkedContent )
			{
				if( this._layerRenderTarget != PdfLayerRenderTarget.None )
				{
					// An end with an empty stack pops nothing. Example: a hidden layer section
					// pushes false, an inner plain section pushes false, the first end leaves
					// false and the second end restores true.
					if( this._ocConfigStack.Count > 0 )
					{
						this._ocConfigStack.Pop();
					}

					this._currLayerVisible = this._ocConfigStack.Count > 0 ? this._ocConfigStack.Peek() : true;
				}
			}

			#endregion

			// **************************
			// GraphicsState handling
			// **************************
			#region GraphicsState Handling

			if( op == PdfContentStreamOperatorType.SaveGraphicsState || op == PdfContentStreamOperatorType.PushGraphicsState )
			{
				// The new top is a copy of the current top, so later changes affect only the new
				// state until it is popped; SaveStateHandler receives that new state.
				PdfGraphicsState state = graphicsState.Peek();

				this.graphicsState.Push( this.RemoveGraphicsState( state as PdfRenderingGraphicsState ) );

				this.SaveStateHandler.Invoke( this.graphicsState.Peek() as PdfRenderingGraphicsState );
			}
			else if( op == PdfContentStreamOperatorType.RestoreGraphicsState )
			{
				// A restore discards any pending clip. The bottom state is never popped: with only
				// one state left the restore is reported as TooManyGraphicsStateRestores instead.
				this._clipTogglePath = null;

				if( this.graphicsState.Count > 1 )
				{
					// need to return previous state structure when the state is 'popped'.
					PdfGraphicsState state = this.graphicsState.Peek();
					PdfGraphicsState state1 = this.graphicsState.Pop();

					// The popped state goes back to the pool for the next save, and
					// RestoreStateHandler receives the state that is now on top.
					this._statePool.Push( state as PdfRenderingGraphicsState );

					state = this.graphicsState.Peek();

					this.RestoreStateHandler.Invoke( state as PdfRenderingGraphicsState );
				}
				else
				{
					// Both throw modes throw; otherwise the error is recorded, and
					// IgnorePageContentErrors or IgnoreAllErrors then throw with the same message.
					switch( this.ErrorHandling )
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidPageContentException( FunctionLayout.RegisterOutline( 2416 ) );
						default:
							PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, FunctionLayout.RegisterOutline( 2416 ) );
							this._errors.Add( error );

							if( this.ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
							{
								throw new PdfInvalidPageContentException( error.Message );
							}

							break;
					}
				}
			}
			else if( op == PdfContentStreamOperatorType.SetGraphicsStateFromDictionary )
			{
				// The top state is changed in place, not copied, so the dictionary's values last
				// until the enclosing restore.
				PdfCosName resourceName = objectOperands[0] as PdfCosName;
				this.ApplyGraphicsStateResource( resourceName, this.graphicsState.Peek() );
			}
			#endregion

			// **************************
			// General graphics state
			// **************************
			#region General Graphics State Operators

			else if( op == PdfContentStreamOperatorType.SetStrokeColorSpace )
			{
				PdfCosName csName = objectOperands[0] as PdfCosName;
				// PrintOutline handles the stroke color space and ClearServer the fill one; the
				// device-color operators further down call the same pair with fixed names.
				this.PrintOutline( csName );
			}
			else if( op == PdfContentStreamOperatorType.SetFillColorSpace )
			{
				PdfCosName csName = objectOperands[0] as PdfCosName;
				this.ClearServer( csName );
			}
			else if( op == PdfContentStreamOperatorType.SetStrokeColor )
			{
				// Copies exactly ColorComponentCount operands starting at index 1 into a new
				// array; with a count of 3, operands 1 to 3 become the stroke color.
				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.StrokeColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetStrokeColorAdvanced )
			{
				PdfGraphicsState state = this.graphicsState.Peek();

				// With no stroke color space set, the operator has no effect.
				if( state.StrokeColorSpace != null )
				{
					if( state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern )
					{
						// The pattern name is stored as the color space ID whether or not the
						// pattern resource is then found.
						state.StrokeColorSpaceID = objectOperands[0].ToString();

						// pattern case
						PdfCosDictionary patDict = ( ( PdfContentStreamContainer )this.context ).GetPatternResource( objectOperands[0] as PdfCosName );
						if( patDict != null )
						{
							// PatternType defaults to 0, so a dictionary without it matches
							// neither branch and only the ID above changes.
							int type = ( int )patDict.GetKeyValueAsNumber( PdfNames.PatternType, 0 );

							if( type == 1 )
							{
								// only uncolored tiling patterns have colors, but we do not know yet the pattern.
								int paintType = ( int )patDict.GetKeyValueAsNumber( PdfNames.PaintType, 1 );

								// PaintType defaults to 1, so only a PaintType of 2 copies four
								// operands from index 1 into the stroke color before the tiling
								// handler runs.
								if( paintType == 2 )
								{
									double[] colorComponents = new double[4];
									System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
									state.StrokeColor = colorComponents;
								}

								// The true argument marks the stroke side; the fill operator
								// passes false to the same handler.
								this.TilingPatternHandler.Invoke( patDict, state as PdfRenderingGraphicsState, true, ancestors );
							}
							else if( type == 2 )
							{
								( state as PdfRenderingGraphicsState ).StrokePattern = new GraphicPattern();
								( state as PdfRenderingGraphicsState ).StrokePattern.Shading = this.CreateShading( state, patDict );
							}
						}
					}
					else
					{
						// Ordinary color spaces copy ColorComponentCount operands exactly as the
						// plain stroke color operator does.
						double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
						System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
						state.StrokeColor = colorComponents;
					}
				}
			}
			else if( op == PdfContentStreamOperatorType.SetFillColor )
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.FillColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetFillColorAdvanced )
			{
				PdfGraphicsState state = this.graphicsState.Peek();

				if( state.FillColorSpace != null )
				{
					if( state.FillColorSpace.Type == PdfColorSpaceType.Pattern )
					{
						state.FillColorSpaceID = objectOperands[0].ToString();

						// pattern case
						PdfCosDictionary patDict = ( ( PdfContentStreamContainer )this.context ).GetPatternResource( objectOperands[0] as PdfCosName );
						if( patDict != null )
						{
							// 1 tiling pattern with content stream
							// 2 shading pattern

							int type = ( int )patDict.GetKeyValueAsNumber( PdfNames.PatternType, 0 );

							if( type == 1 )
							{
								// only uncolored tiling patterns have colors, but we do not know yet the pattern.
								int paintType = ( int )patDict.GetKeyValueAsNumber( PdfNames.PaintType, 1 );

								if( paintType == 2 )
								{
									double[] colorComponents = new double[4];
									System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
									state.FillColor = colorComponents;
								}

								// Same resolution as the stroke pattern path above, with false
								// selecting the fill side and FillPattern receiving shading
								// patterns.
								this.TilingPatternHandler.Invoke( patDict, state as PdfRenderingGraphicsState, false, ancestors );
							}
							else if( type == 2 )
							{
								( state as PdfRenderingGraphicsState ).FillPattern = new GraphicPattern();
								( state as PdfRenderingGraphicsState ).FillPattern.Shading = this.CreateShading( state, patDict );
							}
						}
					}
					else
					{
						double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
						System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
						state.FillColor = colorComponents;
					}
				}
			}
			else if( op == PdfContentStreamOperatorType.SetStrokeRGBColor )
			{
				// The device color space is set first and the component count is read from the
				// state afterwards, so the number of operands copied follows the space that call
				// leaves in place.
				this.PrintOutline( PdfNames.DeviceRGB );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.StrokeColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetFillRGBColor )
			{
				this.ClearServer( PdfNames.DeviceRGB );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.FillColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetStrokeCMYKColor )
			{
				this.PrintOutline( PdfNames.DeviceCMYK );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.StrokeColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetFillCMYKColor )
			{
				this.ClearServer( PdfNames.DeviceCMYK );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.FillColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetStrokeGrayColor )
			{
				this.PrintOutline( PdfNames.DeviceGray );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.StrokeColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.StrokeColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.SetFillGrayColor )
			{
				this.ClearServer( PdfNames.DeviceGray );

				PdfGraphicsState state = this.graphicsState.Peek();
				double[] colorComponents = new double[state.FillColorSpace.ColorComponentCount];
				System.Array.Copy( doubleOperands, 1, colorComponents, 0, colorComponents.Length );
				state.FillColor = colorComponents;
			}
			else if( op == PdfContentStreamOperatorType.ConcatenateMatrix )
			{
				// Operands 1 to 6 form the matrix, which is multiplied into the top state's CTM in
				// place; only restoring an earlier state undoes it.
				PdfMatrix matrix = new PdfMatrix( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
				this.graphicsState.Peek().CTM.Multiply( matrix, false );
			}

			#endregion

			// **************************
			// Path construction operators
			// **************************
			#region Path construction operators

			else if( op == PdfContentStreamOperatorType.MoveToPoint )
			{
				// Coordinates go to the path exactly as given; no CTM is applied while the path is
				// built.
				this._path.ListTeltanex( doubleOperands[1], doubleOperands[2] );
			}
			else if( op == PdfContentStreamOperatorType.LineToPoint )
			{
				this._path.BatchBuildDatabase( doubleOperands[1], doubleOperands[2] );
			}
			else if( op == PdfContentStreamOperatorType.RectanglePath )
			{
				// moveto, lineto, lineto, lineto, closepath
				double x = doubleOperands[1];
				// Example: x 10, y 20, width 30, height 40 gives the corners (10,20), (40,20),
				// (40,60) and (10,60); the subpath is then closed and PublishVector receives the
				// start point (10,20).
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];

				this._path.ListTeltanex( x, y );
				this._path.BatchBuildDatabase( x + width, y );
				this._path.BatchBuildDatabase( x + width, y + height );
				this._path.BatchBuildDatabase( x, y + height );
				this._path.ReplaceDockingPane();

				this._path.PublishVector( x, y );
			}
			else if( op == PdfContentStreamOperatorType.CurveToPointByPointsStart )
			{
				// The three curve variants take six, four and four operands and forward them
				// unchanged from index 1.
				this._path.PrintMemory( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
			}
			else if( op == PdfContentStreamOperatorType.CurveToPointByPointsMiddle )
			{
				this._path.ReduceMemory( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] );
			}
			else if( op == PdfContentStreamOperatorType.CurveToPointByPointsEnd )
			{
				this._path.OpenDatabase( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] );
			}
			else if( op == PdfContentStreamOperatorType.PathClosePath )
			{
				this._path.ReplaceDockingPane();
			}

			#endregion

			// **************************
			// Path painting operators
			// **************************
			#region Path painting operators
			else if( op == PdfContentStreamOperatorType.PathEnd )
			{
				// if clipping path then it is applied now.

				if( this._clipTogglePath != null )
				{
					// End-path paints nothing and does not check layer visibility; it only applies
					// a pending clip, with false as the last argument, before EmitPage clears the
					// path.
					this.ClipHandler.Invoke( this._clipTogglePath, ( PdfRenderingGraphicsState )this.graphicsState.Peek(), this._clipFillMode, false );
					this._clipTogglePath = null;
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.SetLineWidth )
			{
				this.graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.SetLineJoin )
			{
				this.graphicsState.Peek().LineJoin = ( PdfLineJoin )( int )doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.SetLineCap )
			{
				this.graphicsState.Peek().LineCap = ( PdfLineCap )( int )doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.SetDashPattern )
			{
				PdfGraphicsState state = this.graphicsState.Peek();
				state.DashPhase = doubleOperands[1];
				// The dash array is converted from objectOperands[0] by
				// ProcessOptions.RegisterOutline and the phase comes from the first numeric
				// operand.
				state.DashPattern = ProcessOptions.RegisterOutline( objectOperands[0] as PdfCosArray );
			}
			else if( op == PdfContentStreamOperatorType.StrokePath )
			{
				// we check the layer content to determine whether the content will be rendered

				if( this._currLayerVisible )
				{
					// Painting and the pending clip happen only on visible layers, while EmitPage
					// runs in every case; on a hidden layer a pending clip is therefore dropped
					// along with the path.
					this.StrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.CloseStrokePath )
			{
				// we check the layer content to determine whether the content will be rendered

				if( this._currLayerVisible )
				{
					// The path is closed with ReplaceDockingPane, the same call the close-path
					// operator uses, before it is stroked.
					this._path.ReplaceDockingPane();
					this.StrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.FillPath || op == PdfContentStreamOperatorType.FillPathDeprecated )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					// Fill operators pass the winding rule explicitly: NonZero here and EvenOdd in
					// the even-odd variant below.
					this.FillHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.FillPathEvenOdd )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					this.FillHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.CloseFillPathStroke )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					this._path.ReplaceDockingPane();
					// FillStrokeHandler receives fill and stroke in one call; the close variants
					// close the subpath first, the others paint the path as built.
					this.FillStrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.CloseFillPathStrokeEvenOdd )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					this._path.ReplaceDockingPane();
					this.FillStrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.FillPathStroke )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					this.FillStrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZero, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.FillPathStrokeEvenOdd )
			{
				// we check the layer content to determine whether the content will be rendered
				if( this._currLayerVisible )
				{
					this.FillStrokeHandler.Invoke( this._path, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );

					if( this._clipTogglePath != null )
					{
						this.ClipHandler.Invoke( this._clipTogglePath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this._clipFillMode, false );
						this._clipTogglePath = null;
					}
				}

				this.EmitPage();
			}
			else if( op == PdfContentStreamOperatorType.ClipPathNonZero )
			{
				// A path of a single MoveTo holds two coordinates, so PointsCount is 2; read as x
				// at PointsStart and y at PointsStart + 1, a line back to that point is added and
				// the subpath closed before it becomes the pending clip.
				if( this._path.PointsCount == 2 )
				{
					if( this._path.Operators[this._path.OperatorsStart] == OperatorPath.MoveTo )
					{
						// probably a closePath operator was not used when it should have been
						this._path.BatchBuildDatabase( this._path.Points[this._path.PointsStart], this._path.Points[this._path.PointsStart + 1] );
						this._path.ReplaceDockingPane();
					}
				}

				// The clip is only recorded; the path stays in _path, so a following painting
				// operator still paints it and the clip is applied after that painting.
				this._clipTogglePath = this._path;
				this._clipFillMode = PdfFillMode.NonZero;
			}
			else if( op == PdfContentStreamOperatorType.ClipPathEvenOdd )
			{
				if( this._path.PointsCount == 2 )
				{
					// Unlike the nonzero variant, no clip is recorded for such a path and the
					// operator ends here.
					if( this._path.Operators[this._path.OperatorsStart] == OperatorPath.MoveTo )
					{
						// an empty path is equivalent to an empty set so we do not need to clip
						return;
					}
				}

				this._clipTogglePath = this._path;
				this._clipFillMode = PdfFillMode.EvenOdd;
			}
			#endregion

			// **************************
			// Shading pattern operators
			// **************************
			#region Shading pattern operators

			else if( op == PdfContentStreamOperatorType.PaintShading )
			{
				// CreateShading resolves the name in the shading resources, and its result, null
				// included, goes to ShadingHandler together with the top state.
				if( this._currLayerVisible )
				{
					PdfCosName shdKey = objectOperands[0] as PdfCosName;
					GraphicShading shd = this.CreateShading( this.graphicsState.Peek(), shdKey );

					this.ShadingHandler.Invoke( shd, this.graphicsState.Peek() as PdfRenderingGraphicsState );
				}
			}

			#endregion

			// **************************
			// Inline image operators
			// **************************
			#region Inline image operators

			else if( op == PdfContentStreamOperatorType.DrawImage ) // do image
			{
				// A hidden layer skips the whole lookup, so a missing or broken XObject on a
				// hidden layer is not reported.
				if( this._currLayerVisible == false )
				{
					return;
				}

				PdfCosName imageName = objectOperands[0] as PdfCosName;
				PdfCosObject imgDict = ( ( PdfContentStreamContainer )this.context ).GetXObjectResource( imageName );

				// Errors in this operator follow one pattern: ThrowExceptionForAnyErrors throws
				// PdfInvalidDataException, every other mode records the error, and IgnoreAllErrors
				// then throws as well.
				if( imgDict != null )
				{
					PdfCosStream imgDictXobject = imgDict as PdfCosStream;

					if( imgDictXobject == null )
					{
						switch( this.ErrorHandling )
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException( FunctionLayout.RegisterOutline( 2546 ) + imageName.Value + FunctionLayout.RegisterOutline( 2563 ) );
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.InvalidObjectType, FunctionLayout.RegisterOutline( 2546 ) + imageName.Value + FunctionLayout.RegisterOutline( 2563 ) );
								this._errors.Add( error );

								if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
								{
									throw new PdfInvalidDataException( error.Message );
								}

								break;
						}
					}
					else
					{
						// A missing or zero-length stream is recorded but does not end processing;
						// the subtype check below still runs.
						if( imgDictXobject.InternalStream == null || imgDictXobject.InternalStream.Length == 0 )
						{
							switch( this.ErrorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( FunctionLayout.RegisterOutline( 2610 ) + imageName.Value );
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.MissingImageData, FunctionLayout.RegisterOutline( 2610 ) + imageName.Value );
									this._errors.Add( error );

									if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									{
										throw new PdfInvalidDataException( error.Message );
									}

									break;
							}
						}

						PdfCosName cosSubtype = imgDictXobject[PdfNames.Subtype] as PdfCosName;

						if( cosSubtype == null )
						{
							return; // probably the case of a corrupted file
						}

						// XObjects whose subtype equals the RegisterOutline(2661) string are
						// decoded with the shared decoder context; a mask is wrapped with true and
						// an ordinary image with false, and each returns right after its handler.
						if( cosSubtype.Value == FunctionLayout.RegisterOutline( 2661 ) )
						{
							PdfVisualImage image = PdfImageDecoder.Decode( imgDictXobject, true, true, false, this._decoderContext );

							if( image != null )
							{
								if( image.ImageStream != null )
								{
									if( image.IsImageMask )
									{
										this.ImageMaskHandler.Invoke( new GraphicImage( new ImageRenderingSurface( image, true ) ), this.graphicsState.Peek() as PdfRenderingGraphicsState );
										return;
									}
									else
									{
										this.ImageHandler.Invoke( new GraphicImage( new ImageRenderingSurface( image, false ) ), this.graphicsState.Peek() as PdfRenderingGraphicsState );
										return;
									}
								}
							}

							// Reached only when decoding gave no image or an image without an
							// ImageStream.
							switch( this.ErrorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( FunctionLayout.RegisterOutline( 2674 ) + imageName.Value + FunctionLayout.RegisterOutline( 2709 ) );
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.MissingImageData, FunctionLayout.RegisterOutline( 2674 ) + imageName.Value + FunctionLayout.RegisterOutline( 2709 ) );
									this._errors.Add( error );

									if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									{
										throw new PdfInvalidDataException( error.Message );
									}

									break;
							}
						}
						else if( cosSubtype.Value == FunctionLayout.RegisterOutline( 2752 ) )
						{
							// Parent is set to the current container only for the duration of
							// FormHandler and set back to null afterwards, so the XObject
							// dictionary holds no link to this container once the call returns.
							imgDictXobject[PdfNames.Parent] = ( this.context as PdfContentStreamContainer ).ContentStreamContainer;

							this.FormHandler.Invoke( imgDictXobject, this.graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors );

							imgDictXobject[PdfNames.Parent] = null;
						}
					}
				}
				else
				{
					switch( this.ErrorHandling )
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException( FunctionLayout.RegisterOutline( 2546 ) + imageName.Value + FunctionLayout.RegisterOutline( 2763 ) );
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.MissingObject, FunctionLayout.RegisterOutline( 2546 ) + imageName.Value + FunctionLayout.RegisterOutline( 2763 ) );
							this._errors.Add( error );

							if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
							{
								throw new PdfInvalidDataException( error.Message );
							}

							break;
					}
				}
			}
			else if( op == PdfContentStreamOperatorType.DrawInlineImage ) // inline image
			{
				// The inline image is read before the visibility check, so it is decoded even on a
				// hidden layer and then discarded.
				PdfVisualImage image = this.HandleInlineImage( this.context as PdfContentStreamContainer, null, true, this._decoderContext );
				if( this._currLayerVisible == false )
				{
					return;
				}
				if( image != null )
				{
					if( image.ImageStream != null )
					{
						if( image.IsImageMask )
						{
							this.ImageMaskHandler.Invoke( new GraphicImage( new ImageRenderingSurface( image, true ) ), this.graphicsState.Peek() as PdfRenderingGraphicsState );
							return;
						}
						else
						{
							this.ImageHandler.Invoke( new GraphicImage( new ImageRenderingSurface( image, false ) ), this.graphicsState.Peek() as PdfRenderingGraphicsState );
							return;
						}
					}
				}

				// A failed inline image follows the same pattern: ThrowExceptionForAnyErrors
				// throws, the other modes record MissingImageData, and IgnoreAllErrors then
				// throws.
				switch( this.ErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidDataException( FunctionLayout.RegisterOutline( 2802 ) );
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.MissingImageData, FunctionLayout.RegisterOutline( 2802 ) );
						this._errors.Add( error );

						if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
						{
							throw new PdfInvalidDataException( error.Message );
						}

						break;
				}
			}

			#endregion

			// **************************
			// Text operators
			// **************************
			#region Text operators

			else if( op == PdfContentStreamOperatorType.TextBegin )
			{
				// reset text matrix
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();

				// The counter is incremented before it is stamped, so the first text object on a
				// fresh parser gets 1. Tm and Tlm share one new matrix, while ListDeployment gets
				// its own.
				this._textObjectCount++;
				gs.ProcessResource = this._textObjectCount;
				gs.Tm = new PdfMatrix();
				gs.Tlm = gs.Tm;
				gs.ListDeployment = new PdfMatrix();
			}
			else if( op == PdfContentStreamOperatorType.TextEnd )
			{
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();

				// A pending text clip left in EnableActivator is applied with NonZero and a final
				// true argument when the text object ends, then cleared.
				if( gs.EnableActivator != null )
				{
					this.ClipHandler.Invoke( gs.EnableActivator, gs, PdfFillMode.NonZero, true );
					gs.EnableActivator = null;
				}
			}
			else if( op == PdfContentStreamOperatorType.TextSetMatrix )
			{
				PdfMatrix matrix = new PdfMatrix( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
				// Tm and Tlm get the same matrix instance and ListDeployment a copy, because glyph
				// placement translates ListDeployment in place and must not move the other two.
				gs.Tm = matrix;
				gs.Tlm = matrix;
				gs.ListDeployment = new PdfMatrix( matrix );
			}
			else if( op == PdfContentStreamOperatorType.TextSetTextRenderingMode )
			{
				this.graphicsState.Peek().TextRenderingMode = ( PdfTextRenderingMode )( int )doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.TextSetHorizontalScale )
			{
				// The operand is a percentage: 100 gives 1.0 and 50 gives 0.5, which AdvanceText
				// and ShowGlyph then multiply into widths and offsets.
				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
			}
			else if( op == PdfContentStreamOperatorType.TextSetRise )
			{
				this.graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.TextSetCharacterSpacing )
			{
				this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.TextSetWordSpacing )
			{
				this.graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.TextSetLeading )
			{
				this.graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if( op == PdfContentStreamOperatorType.TextMoveLine )
			{
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
				// Tlm is translated in place; Tm and ListDeployment are then replaced with copies
				// so later glyph advances do not move the line start.
				gs.Tlm.Translate( doubleOperands[1], doubleOperands[2] );
				gs.Tm = new PdfMatrix( gs.Tlm );
				gs.ListDeployment = new PdfMatrix( gs.Tlm );
			}
			else if( op == PdfContentStreamOperatorType.TextMoveLineAndSetLeading )
			{
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
				// Leading is stored as the negated y operand: a y of -14 sets leading to 14, which
				// the next-line operators later move down by.
				gs.TextLeading = -doubleOperands[2];
				gs.Tlm.Translate( doubleOperands[1], doubleOperands[2] );
				gs.Tm = new PdfMatrix( gs.Tlm );
				gs.ListDeployment = new PdfMatrix( gs.Tlm );
			}
			else if( op == PdfContentStreamOperatorType.TextMoveToNextLine )
			{
				PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
				// With leading 14, Tlm is translated by (0, -14) and the two copies are rebuilt
				// from it.
				gs.Tlm.Translate( 0, -gs.TextLeading );
				gs.Tm = new PdfMatrix( gs.Tlm );
				gs.ListDeployment = new PdfMatrix( gs.Tlm );
			}
			else if( op == PdfContentStreamOperatorType.TextSetFontAndSize )
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];
				PdfRenderingGraphicsState temp = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
				// LoadFont also sets FontDictionary on the state; a null result leaves OpenStub
				// null, and ShowText then draws nothing until another font is selected.
				temp.OpenStub = this.LoadFont( temp, fontName );
				temp.FontSize = fontSize;
			}
			else if( op == PdfContentStreamOperatorType.TextShowString || op == PdfContentStreamOperatorType.TextShowStringArray )
			{
				if( this._currLayerVisible )
				{
					this.ShowText( objectOperands[0] );
				}
			}
			else if( op == PdfContentStreamOperatorType.TextShowStringAndNextLine )
			{
				if( this._currLayerVisible )
				{
					PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
					gs.Tlm.Translate( 0, -gs.TextLeading );
					gs.Tm = new PdfMatrix( gs.Tlm );
					gs.ListDeployment = new PdfMatrix( gs.Tlm );

					this.ShowText( objectOperands[0] );
				}
			}
			else if( op == PdfContentStreamOperatorType.TextShowStringAndNextLine2 )
			{
				if( this._currLayerVisible )
				{
					PdfRenderingGraphicsState gs = ( PdfRenderingGraphicsState )this.graphicsState.Peek();
					// Word and character spacing are written to the state, so they persist after
					// this operator, not just for this string.
					gs.WordSpacing = doubleOperands[1];
					gs.CharacterSpacing = doubleOperands[2];
					gs.Tlm.Translate( 0, -gs.TextLeading );
					gs.Tm = new PdfMatrix( gs.Tlm );
					gs.ListDeployment = new PdfMatrix( gs.Tlm );

					this.ShowText( objectOperands[0] );
				}
			}

			#endregion

			// **************************
			// Unknown operators
			// **************************
			#region Unknown operators

			else if( Enum.IsDefined( typeof( PdfContentStreamOperatorType ), op ) == false )
			{
				// Operators outside the enum: both throw modes throw, otherwise the error is
				// recorded as InvalidPageContentToken, and IgnoreAllErrors or
				// IgnorePageContentErrors then throw too.
				string strError = FunctionLayout.RegisterOutline( 2887 );

				switch( this.ErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException( strError );
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.InvalidPageContentToken, strError );
						this._errors.Add( error );

						if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.ErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors )
						{
							throw new PdfInvalidPageContentException( strError );
						}

						break;
				}
			}
			#endregion
		}

		/// <summary>
		/// No work is done at the end of the stream; a clip still pending or states still on the
		/// stack are left as they are.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		#endregion

		#region resources

		/// <summary>
		/// Each value is read with the current state value as its default, so keys absent from the
		/// dictionary leave the state unchanged; a missing dictionary changes nothing and calls no
		/// handler.
		/// </summary>
		private void ApplyGraphicsStateResource( PdfCosName resourceName, PdfGraphicsState state )
		{
			PdfCosDictionary gsDict = ( this.context as PdfContentStreamContainer ).GetGraphicsStateResource( resourceName );

			if( gsDict != null )
			{
				state.LineWidth = gsDict.GetKeyValueAsNumber( PdfNames.LW, state.LineWidth );
				state.LineCap = ( PdfLineCap )( int )gsDict.GetKeyValueAsNumber( PdfNames.LC, ( int )state.LineCap );
				state.LineJoin = ( PdfLineJoin )( int )gsDict.GetKeyValueAsNumber( PdfNames.LJ, ( int )state.LineJoin );
				state.MiterLimit = gsDict.GetKeyValueAsNumber( PdfNames.ML, state.MiterLimit );
				state.FillAlpha = gsDict.GetKeyValueAsNumber( PdfNames.ca, state.FillAlpha );
				state.StrokeAlpha = gsDict.GetKeyValueAsNumber( PdfNames.CA, state.StrokeAlpha );

				// A soft-mask dictionary builds a new mask tagged with _uniqueID, a name equal to
				// the RegisterOutline(2960) string clears the mask, and any other value keeps the
				// current one.
				PdfCosDictionary softMaskDict = gsDict[PdfNames.SMask] as PdfCosDictionary;
				if( softMaskDict != null )
				{
					( state as PdfRenderingGraphicsState ).DeployStub = GraphicSoftMask.ToggleNode( softMaskDict, this._uniqueID );
				}
				else
				{
					PdfCosName softMaskName = gsDict[PdfNames.SMask] as PdfCosName;
					if( softMaskName != null )
					{
						if( softMaskName.Value == FunctionLayout.RegisterOutline( 2960 ) )
						{
							( state as PdfRenderingGraphicsState ).DeployStub = null;
						}
					}
				}

				// GraphicsStateHandler runs after line, alpha and soft-mask values are set but
				// before the blend mode, so it does not see a blend change made by this
				// dictionary.
				this.GraphicsStateHandler.Invoke( state as PdfRenderingGraphicsState );

				try
				{
					// A value equal to the RegisterOutline(2986) string is mapped to the default.
					// The first character is dropped and the rest parsed case-insensitively; an
					// empty or unknown value throws inside the try, leaving BlendMode unchanged
					// and BlendModeHandler uncalled.
					string blendMode = gsDict.GetKeyValueAsString( PdfNames.BM, FunctionLayout.RegisterOutline( 2971 ) );
					if( blendMode == FunctionLayout.RegisterOutline( 2986 ) )
					{
						blendMode = FunctionLayout.RegisterOutline( 2971 );
					}

					state.BlendMode = ( PdfBlendMode )Enum.Parse( typeof( PdfBlendMode ), blendMode.Substring( 1 ), true );
					this.BlendModeHandler.Invoke( state as PdfRenderingGraphicsState );
				}
				catch
				{
					// unknown blend modes are ignored
				}
			}
		}

		/// <summary>
		/// A name not found in the shading resources gives a null dictionary and therefore a null
		/// shading.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState state, PdfCosName shadingName )
		{
			PdfCosDictionary shadingDict = ( this.context as PdfContentStreamContainer ).GetShadingResource( shadingName );
			return this.CreateShading( state, shadingDict );
		}

		/// <summary>
		/// Accepts a shading dictionary or a pattern dictionary that wraps one; for a pattern, its
		/// Matrix is read and its Shading entry replaces the dictionary before the shading is built
		/// with _uniqueID.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState state, PdfCosDictionary shadingDict )
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;

			if( shadingDict != null )
			{
				// a shading pattern holds its own matrix and the shading dictionary
				if( shadingDict[PdfNames.PatternType] != null )
				{
					PdfCosArray matrixArray = shadingDict[PdfNames.Matrix] as PdfCosArray;
					if( matrixArray != null )
					{
						double[] values = ProcessOptions.RegisterOutline( matrixArray );
						patternMatrix = new PdfMatrix( values[0], values[1], values[2], values[3], values[4], values[5] );
					}

					shadingDict = shadingDict[PdfNames.Shading] as PdfCosDictionary;
				}

				if( shadingDict != null )
				{
					shading = GraphicShading.DeleteFile( shadingDict, this._uniqueID );
				}
			}

			if( shading != null )
			{
				// With a pattern matrix, Matrix and CTM refer to that one matrix object and the
				// state CTM is not used; otherwise Matrix is identity and CTM a copy of the state
				// CTM, so later CTM changes do not move the shading.
				if( patternMatrix != null )
				{
					shading.Matrix = patternMatrix;
					shading.CTM = patternMatrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix( state.CTM );
				}
			}

			return shading;
		}

		/// <summary>
		/// Resolves a font resource name to a font object. A missing resource is reported and
		/// replaced by a generated Type1 dictionary with WinAnsiEncoding; its object number stays
		/// 0, so the result is cached only under the resource key.
		/// </summary>
		private ViewAttribute LoadFont( PdfGraphicsState state, PdfCosName fontName )
		{
			ViewAttribute font = null;
			string fontKey = FunctionLayout.RegisterOutline( 3093 ) + fontName.Value;
			long objectNumber = 0;

			PdfCosDictionary fontDict = ( this.context as PdfContentStreamContainer ).GetFontResource( fontName );
			if( fontDict == null )
			{
				string strError = FunctionLayout.RegisterOutline( 3098 ) + fontName.Value + FunctionLayout.RegisterOutline( 3109 );

				switch( this.ErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException( strError );
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError( this._pageNumber, PdfRenderingErrorType.MissingObject, strError );
						this._errors.Add( error );

						if( this.ErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
						{
							throw new PdfInvalidPageContentException( strError );
						}

						break;
				}

				// the missing font is replaced with a standard font
				fontDict = new PdfCosDictionaryContainer();
				fontDict[PdfNames.Type] = PdfNames.Font;
				fontDict[PdfNames.Subtype] = PdfNames.Type1;
				fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDict[PdfNames.BaseFont] = new PdfCosName( FunctionLayout.RegisterOutline( 3142 ) );
			}
			else
			{
				PdfCosDictionaryContainer fontContainer = fontDict as PdfCosDictionaryContainer;
				if( fontContainer != null )
				{
					// Only container dictionaries carry an object number; any other dictionary
					// keeps 0 and bypasses the object-number cache.
					objectNumber = fontContainer.OriginalObjectNumber;
				}
			}

			// FontDictionary is set before the cache lookup, so it changes even when a cached font
			// is returned.
			state.FontDictionary = fontDict;

			// The per-instance key cache is consulted before the shared object-number cache.
			if( this._resources.ContainsKey( fontKey ) )
			{
				font = ( ViewAttribute )this._resources[fontKey];
			}
			else if( objectNumber != 0 && this._objects.ContainsKey( objectNumber ) )
			{
				font = ( ViewAttribute )this._objects[objectNumber];
			}
			else
			{
				PdfCosName subtype = fontDict[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDict[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDict[PdfNames.CharProcs];

				// Subtype strings from RegisterOutline select the loader, and an unrecognised
				// subtype falls back to ReplaceSelection. Without a Subtype, CharProcs and then
				// DescendantFonts decide, with ReplaceSelection as the last choice.
				if( subtype != null )
				{
					if( subtype.Value == FunctionLayout.RegisterOutline( 3163 ) )
					{
						font = ProcessList.RegisterOutline( fontDict, this.FontSubstitution );
					}
					else if( subtype.Value == FunctionLayout.RegisterOutline( 3176 ) )
					{
						font = ProcessList.ReplaceSelection( fontDict, this.FontSubstitution );
					}
					else if( subtype.Value == FunctionLayout.RegisterOutline( 3189 ) )
					{
						font = ProcessList.ReplaceSelection( fontDict, this.FontSubstitution );
					}
					else if( subtype.Value == FunctionLayout.RegisterOutline( 3206 ) )
					{
						font = ProcessList.ReplaceSelection( fontDict, this.FontSubstitution );
					}
					else if( subtype.Value == FunctionLayout.RegisterOutline( 3225 ) )
					{
						font = ProcessList.DeleteProcess( fontDict );
					}
					else
					{
						font = ProcessList.ReplaceSelection( fontDict, this.FontSubstitution );
					}
				}
				else if( charProcs != null )
				{
					font = ProcessList.DeleteProcess( fontDict );
				}
				else if( descendantFonts != null )
				{
					font = ProcessList.RegisterOutline( fontDict, this.FontSubstitution );
				}
				else
				{
					font = ProcessList.ReplaceSelection( fontDict, this.FontSubstitution );
				}

				// A null font is not cached, so the same resource is loaded again the next time it
				// is selected.
				if( font != null )
				{
					this._resources[fontKey] = font;
					if( objectNumber != 0 )
					{
						this._objects[objectNumber] = font;
					}
				}
			}

			return font;
		}

		#endregion

		#region text

		/// <summary>
		/// Shows one string or string array with the top state's font, returning at once if none is
		/// loaded. Each call starts a fresh glyph list in SavePartition, filled by ShowString
		/// through ShowGlyph and passed to TextHandler once the whole operand is done.
		/// </summary>
		private void ShowText( PdfCosObject text )
		{
			PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;

			if( gs.OpenStub == null )
			{
				return;
			}

			gs.SavePartition = new List<GlyphDisplayContext>();

			if( text.Type == PdfCosObjectType.Array )
			{
				PdfCosArray items = text as PdfCosArray;
				for( int i = 0; i < items.Length; i++ )
				{
					// Items that are neither strings nor numbers are skipped. A number of -250 at
					// size 12 gives -(-250) * 12 * 0.001 = 3 and moves the position forward by 3;
					// a positive 250 moves it back by 3.
					if( items[i].Type == PdfCosObjectType.String )
					{
						this.ShowString( gs, ( PdfCosString )items[i] );
					}
					else if( items[i].Type == PdfCosObjectType.Number )
					{
						// numbers in the array are offsets in thousandths of text space units
						this.AdvanceText( gs, -( ( PdfCosNumber )items[i] ).Value * gs.FontSize * 0.001 );
					}
				}
			}
			else if( text.Type == PdfCosObjectType.String )
			{
				PdfCosString str = text as PdfCosString;
				this.ShowString( gs, str );
			}

			// TextHandler receives the state with its glyph list; LoadDevice is then called on
			// _path, which ShowGlyph used for the glyph outlines.
			this.TextHandler.Invoke( gs );
			this._path.LoadDevice();
		}

		/// <summary>
		/// Walks the string code by code: SortToolbar reads one code and reports its byte length,
		/// ListTemplate maps the code to a character code, and the loop advances by that length, so
		/// it relies on a positive length to make progress.
		/// </summary>
		private void ShowString( PdfRenderingGraphicsState gs, PdfCosString str )
		{
			byte[] data = str.BinaryValue;
			int position = 0;
			int code = 0;
			int codeLength = 0;
			int charCode = -1;

			while( position < data.Length )
			{
				code = gs.OpenStub.AddPackage.SortToolbar( data, position, out codeLength );
				charCode = gs.OpenStub.AddPackage.ListTemplate( code );

				// A negative character code is neither drawn nor advanced; only word spacing can
				// still move the position for it.
				if( charCode >= 0 )
				{
					this.ShowGlyph( gs, charCode );
				}

				// word spacing applies to single byte code 32
				if( code == 32 && codeLength == 1 )
				{
					// Example: in a font that reads two-byte codes, a code of 32 gets no extra
					// spacing, while a single byte with value 32 does.
					this.AdvanceText( gs, gs.WordSpacing );
				}

				position += codeLength;
			}
		}

		/// <summary>
		/// Moves ListDeployment by offset: along x scaled by HorizontalScaling when ListVector is
		/// set, otherwise along y unscaled. An offset of 3 with scaling 0.5 moves 1.5 along x.
		/// </summary>
		private void AdvanceText( PdfRenderingGraphicsState gs, double offset )
		{
			if( gs.OpenStub.ListVector )
			{
				gs.ListDeployment.Translate( offset * gs.HorizontalScaling, 0 );
				return;
			}

			gs.ListDeployment.Translate( 0, offset );
		}

		/// <summary>
		/// Places one glyph: builds its matrix from ListDeployment and a font matrix, appends a
		/// GlyphDisplayContext with index and position to SavePartition, optionally builds an
		/// outline into _path, then advances ListDeployment by the glyph width.
		/// </summary>
		private void ShowGlyph( PdfRenderingGraphicsState gs, int charCode )
		{
			// Example: size 12, horizontal scaling 0.5 and rise 2 give the matrix (6, 0, 0, 12, 0,
			// 2).
			PdfMatrix fontMatrix = new PdfMatrix( gs.FontSize * gs.HorizontalScaling, 0, 0, gs.FontSize, 0, gs.TextRise );
			int glyphIndex = gs.OpenStub.ClearOptions( charCode );
			PdfMatrix savedMatrix = null;

			if( !gs.OpenStub.ListVector )
			{
				// vertical writing: move to the glyph origin
				savedMatrix = new PdfMatrix( gs.ListDeployment );
				// Tokens 3 and 4 are in thousandths of the font size; values of 500 and 880 at
				// size 10 shift the position by (-5, -8.8).
				gs.OpenStub.QuoteForm( charCode, this._lineTokens );
				double originX = this._lineTokens[3] * 0.001;
				double originY = this._lineTokens[4] * 0.001;
				gs.ListDeployment.Translate( -originX * gs.FontSize, -originY * gs.FontSize );
			}

			PdfMatrix glyphMatrix = new PdfMatrix( gs.ListDeployment );
			glyphMatrix.Multiply( fontMatrix );

			// The first glyph of each show sets RebuildPath to its matrix with the translation
			// zeroed; later glyphs leave it alone.
			if( gs.SavePartition.Count == 0 )
			{
				gs.RebuildPath = new PdfMatrix( glyphMatrix );
				gs.RebuildPath.TX = 0;
				gs.RebuildPath.TY = 0;
			}

			GlyphDisplayContext glyph = new GlyphDisplayContext();
			glyph.GlyphIndex = glyphIndex;
			glyph.X = glyphMatrix.TX;
			glyph.Y = glyphMatrix.TY;
			gs.SavePartition.Add( glyph );

			// RebuildXmlFile refills the shared buffer, and its index 2 is taken as the glyph
			// width.
			gs.OpenStub.RebuildXmlFile( charCode, this._lineTokens );
			double glyphWidth = this._lineTokens[2];

			if( gs.OpenStub.SplitToolbar.DeleteProcess.FormatXmlFile != AspectScope.nextOptions )
			{
				// Outline building is skipped for code 32 with glyph index 0 when the AddPackage
				// property equals the RegisterOutline(3238) string; the glyph entry itself is
				// still recorded.
				bool skipGlyph = charCode == 32 && glyphIndex == 0 && gs.OpenStub.AddPackage.ReplaceDockingPane == FunctionLayout.RegisterOutline( 3238 );

				if( !skipGlyph )
				{
					// For a base font matching the RegisterOutline(3271) string a zero width is
					// passed to EditGroup only; the advance below reads _lineTokens[2] rather than
					// glyphWidth.
					if( gs.FontDictionary.GetKeyValueAsString( PdfNames.BaseFont, "" ) == FunctionLayout.RegisterOutline( 3271 ) )
					{
						glyphWidth = 0;
					}

					// LoadDevice is called on _path before EditGroup builds the outline into it,
					// and the returned definition is attached to the glyph entry.
					this._path.LoadDevice();
					GlyphDefinition vectorGlyph = gs.OpenStub.SplitToolbar.DeleteProcess.EditGroup( glyphIndex, gs.OpenStub, glyphWidth, this._path );
					glyph.VectorGlyph = vectorGlyph;
				}
			}

			if( gs.OpenStub.ListVector )
			{
				// Example: width 500, size 12, character spacing 1 and scaling 1 give (6 + 1) * 1
				// = 7 along x.
				double advance = ( this._lineTokens[2] * 0.001 * gs.FontSize + gs.CharacterSpacing ) * gs.HorizontalScaling;
				gs.ListDeployment.Translate( advance, 0 );
				return;
			}

			// QuoteForm is called again because RebuildXmlFile reused the buffer. ListDeployment
			// is reset to the copy saved before the origin shift, so that shift is not carried
			// into the next glyph, and it then moves along y by index 2 times 0.001 times size
			// plus character spacing.
			gs.OpenStub.QuoteForm( charCode, this._lineTokens );
			double verticalAdvance = this._lineTokens[2] * 0.001 * gs.FontSize + gs.CharacterSpacing;
			gs.ListDeployment = savedMatrix;
			gs.ListDeployment.Translate( 0, verticalAdvance );
		}

		#endregion

		#region optional content

		/// <summary>
		/// With no _ocConfig everything is visible. A dictionary whose Type equals the
		/// RegisterOutline(3286) string is judged as one layer; one equal to the 3295 string
		/// combines its OCGs under a policy; any other Type is visible.
		/// </summary>
		internal bool IsOptionalContentVisible( PdfCosDictionary ocDict, PdfLayerRenderTarget renderTarget )
		{
			bool visible = true;

			if( this._ocConfig != null )
			{
				string type = ocDict.GetKeyValueAsString( PdfNames.Type, "" );

				if( type == FunctionLayout.RegisterOutline( 3286 ) )
				{
					visible = this.IsLayerVisible( ocDict, renderTarget );
				}
				else if( type == FunctionLayout.RegisterOutline( 3295 ) )
				{
					// OCGs may be an array or a single dictionary, which is wrapped in a
					// one-element array so both forms share the loop; with neither, visibility
					// stays true.
					PdfCosArray layers = ocDict[PdfNames.OCGs] as PdfCosArray;
					if( layers == null )
					{
						PdfCosDictionary layer = ocDict[PdfNames.OCGs] as PdfCosDictionary;
						if( layer != null )
						{
							layers = new PdfCosArray();
							layers.Add( layer );
						}
					}

					if( layers != null )
					{
						bool[] layerStates = new bool[layers.Length];
						for( int i = 0; i < layers.Length; i++ )
						{
							layerStates[i] = this.IsLayerVisible( layers[i] as PdfCosDictionary, renderTarget );
						}

						// Policy defaults to the RegisterOutline(3306) string. With states true
						// and false, the 3319 policy gives false, 3306 gives true, 3332 gives
						// false and 3347 gives true; an empty OCGs array gives true, false, true
						// and false; an unrecognised policy leaves true.
						string policy = ocDict.GetKeyValueAsString( PdfNames.P, FunctionLayout.RegisterOutline( 3306 ) );

						if( policy == FunctionLayout.RegisterOutline( 3319 ) )
						{
							visible = true;
							for( int i = 0; i < layerStates.Length; i++ )
							{
								visible &= layerStates[i];
							}
						}
						else if( policy == FunctionLayout.RegisterOutline( 3306 ) )
						{
							visible = false;
							for( int i = 0; i < layerStates.Length; i++ )
							{
								visible |= layerStates[i];
							}
						}
						else if( policy == FunctionLayout.RegisterOutline( 3332 ) )
						{
							visible = false;
							for( int i = 0; i < layerStates.Length; i++ )
							{
								visible |= layerStates[i];
							}
							visible = !visible;
						}
						else if( policy == FunctionLayout.RegisterOutline( 3347 ) )
						{
							visible = true;
							for( int i = 0; i < layerStates.Length; i++ )
							{
								visible &= layerStates[i];
							}
							visible = !visible;
						}
					}
				}
			}

			return visible;
		}

		/// <summary>
		/// Later sources override earlier ones: the PdfCustomNames.ViewState entry first, then
		/// Usage View, then Usage Print or Export for those targets. Each override applies only
		/// when the value equals one of the two RegisterOutline strings; any other value keeps the
		/// previous result.
		/// </summary>
		private bool IsLayerVisible( PdfCosDictionary layerDict, PdfLayerRenderTarget renderTarget )
		{
			if( renderTarget == PdfLayerRenderTarget.None )
			{
				return true;
			}

			// Without a matching custom entry a layer starts hidden, so a layer dictionary with no
			// entries at all is hidden for every target except None.
			bool visible = layerDict.GetKeyValueAsString( PdfCustomNames.ViewState, "" ) == FunctionLayout.RegisterOutline( 3362 );

			PdfCosDictionary usage = layerDict[PdfNames.Usage] as PdfCosDictionary;
			if( usage != null )
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				if( view != null )
				{
					string viewState = view.GetKeyValueAsString( PdfNames.ViewState, "" );
					if( viewState == FunctionLayout.RegisterOutline( 3362 ) )
					{
						visible = true;
					}
					else if( viewState == FunctionLayout.RegisterOutline( 3369 ) )
					{
						visible = false;
					}
				}

				// Print and Export states override View only for their own target; for any other
				// target View alone decides.
				if( renderTarget == PdfLayerRenderTarget.Print )
				{
					PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
					if( print != null )
					{
						string printState = print.GetKeyValueAsString( PdfNames.PrintState, "" );
						if( printState == FunctionLayout.RegisterOutline( 3362 ) )
						{
							visible = true;
						}
						else if( printState == FunctionLayout.RegisterOutline( 3369 ) )
						{
							visible = false;
						}
					}
				}
				else if( renderTarget == PdfLayerRenderTarget.Export )
				{
					PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
					if( export != null )
					{
						string exportState = export.GetKeyValueAsString( PdfNames.ExportState, "" );
						if( exportState == FunctionLayout.RegisterOutline( 3362 ) )
						{
							visible = true;
						}
						else if( exportState == FunctionLayout.RegisterOutline( 3369 ) )
						{
							visible = false;
						}
					}
				}
			}

			return visible;
		}

		#endregion
	}
}
