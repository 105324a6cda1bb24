/*
 * Interprets a PDF content stream one operator at a time and turns each operator into changes to a
 * stack of rendering graphics states, a path under construction and a pending clip. Painting is
 * not done here: each drawing step is passed to one of the delegate fields (strokePath, fillPath,
 * clipPath, drawImage, drawText and others), which the owner assigns before parsing begins. The
 * base parser calls HandleOperator for every operator. Text operators go through ShowText, then
 * ShowString, then GlyphRenderPathCallbacks, which build a list of positioned glyphs for drawText.
 * Marked-content operators use ExecOC and TestViewStates to switch painting on or off. Loaded
 * fonts are cached per instance and also in a dictionary, keyed by object number, that the caller
 * can share between parsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Imaging;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The graphicsState stack and the context object come from PdfContentParser. Casts on them use
	/// `as`, so the top of the stack is expected to be a PdfRenderingGraphicsState and context a
	/// PdfContentStreamContainer.
	/// </summary>
	internal class FormEventArgs : PdfContentParser
	{
		/// <summary>
		/// Copied into every PdfRenderingError this parser adds to errors.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// Pool of graphics-state objects popped by RestoreGraphicsState. PublishGraphicsState
		/// takes from the pool before it allocates a new object, so a page with many save/restore
		/// pairs reuses a few objects.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatesCache;
		/// <summary>
		/// List supplied by the caller. Errors are only ever appended to it here.
		/// </summary>
		private List<PdfRenderingError> errors;
		private bool renderAnnots;
		/// <summary>
		/// Passed on unchanged to GraphicSoftMask.Create and GraphicShading.Create.
		/// </summary>
		private int recursionLevel;
		/// <summary>
		/// When null, ExecOC returns true for every dictionary, so marked content is always shown.
		/// </summary>
		private PdfCosDictionary ocProperties;
		/// <summary>
		/// When None, the marked-content operators neither touch groupLayerStates nor change
		/// renderContents.
		/// </summary>
		private PdfLayerRenderTarget renderTarget;
		/// <summary>
		/// One entry for each open marked-content section. The top entry is the visibility that
		/// renderContents returns to when an inner section ends.
		/// </summary>
		private Stack<bool> groupLayerStates;
		/// <summary>
		/// Controls painting operators and text showing only. Path construction, colours, matrices
		/// and text positioning still update while it is false.
		/// </summary>
		private bool renderContents;
		private string infoSyncRoot;
		/// <summary>
		/// Scratch array reused for font metrics. Index 2 holds the advance read after
		/// GetCharAdvance or GetCharMetrics, and indexes 3 and 4 hold vertical-writing offsets.
		/// </summary>
		private double[] filterPointsBuffer;
		/// <summary>
		/// Path built by the construction operators. ShowText and GlyphRenderPathCallbacks also
		/// reset it and use it as scratch space for glyph outlines.
		/// </summary>
		private ExtensibleGraphicPath path;
		/// <summary>
		/// Set by the clip operators to the same object as path, not a copy. It is handed to
		/// clipPath at the next painting or end-path operator and then cleared.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Winding after a Clip operator, Alternate after ClipEvenOdd.
		/// </summary>
		private PdfFillMode currentClippingFillMode;
		/// <summary>
		/// Starts at zero in the first constructor and is copied from the initial state in the
		/// second. Only the ClipDepth property changes it afterwards.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Raised by one at each BeginText and stamped into the current state, so every text object
		/// gets its own number.
		/// </summary>
		private int textObjectIndex;
		/// <summary>
		/// Passed to PdfImageDecoder.Decode and HandleInlineImage for both XObject and inline
		/// images.
		/// </summary>
		protected PdfImageDecoderContext imageDecoder;
		/// <summary>
		/// Decides whether a content problem throws, is recorded, or is recorded and then thrown.
		/// The switch statements below branch on it.
		/// </summary>
		private PdfRenderingErrorHandling renderingErrorHandling;
		/// <summary>
		/// Passed to the AspectLoader methods that load simple and composite fonts.
		/// </summary>
		internal PdfFontSubstitution fontSubstitution;
		/// <summary>
		/// Each delegate from here down is called with Invoke and no null check. Any delegate that
		/// the content stream reaches must therefore be assigned before parsing starts.
		/// </summary>
		internal ClientDesigner strokePath;
		internal AssistantResolver fillPath;
		internal RegistryDictionary fillStrokePath;
		internal QueueToken clipPath;
		internal EditorEventArgs saveGraphicsState;
		internal TreeNodeLoader restoreGraphicsState;
		internal FormSettings shadingFill;
		internal DockingPaneService setSoftMask;
		internal ImageScope setBlendMode;
		internal RegistryEditor drawImage;
		internal RegistryEditor drawImageMask;
		internal WindowContext drawFormXObject;
		internal ConnectionScope drawTilingPattern;
		internal TemplateTree drawText;
		/// <summary>
		/// Created in both constructors but not read by the code shown.
		/// </summary>
		private Dictionary<string, PdfColorSpace> colorSpacesResources;
		/// <summary>
		/// Font cache for this parser, keyed by a fixed prefix plus the font resource name. A
		/// fallback font built for a missing resource is cached here too.
		/// </summary>
		private Dictionary<string, object> extractedFonts;
		/// <summary>
		/// Font cache supplied by the caller and keyed by the font dictionary's object number.
		/// Parsers given the same dictionary share fonts this way.
		/// </summary>
		private Dictionary<long, object> fonts;

		/// <summary>
		/// Starts from a new default rendering state, with clip depth and text-object numbering at
		/// zero. The base parser receives null and the raw content bytes.
		/// </summary>
		internal FormEventArgs( Dictionary<long, object> fonts, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, 
			PdfLayerRenderTarget renderTarget, PdfCosDictionary ocProperties, bool renderAnnots, int recursionLevel ) : base( null, content )
		{
			infoSyncRoot = System.Guid.NewGuid().ToString();

			// Swaps the state the base pushed for a PdfRenderingGraphicsState, because every later
			// `as PdfRenderingGraphicsState` cast expects that type.
			graphicsState.Pop();
			graphicsState.Push( new PdfRenderingGraphicsState() );

			// A path passed in is reused after Reset. Otherwise a new one is created.
			if ( path == null )
			{
				this.path = new ExtensibleGraphicPath();
			}
			else
			{
				this.path = path;
				this.path.Reset();
			}

			colorSpacesResources = new Dictionary<string, PdfColorSpace>();
			extractedFonts = new Dictionary<string, object>();

			this.fonts = fonts;
			// Sixty-four doubles is the fixed size of the metrics scratch buffer. Only indexes 2
			// to 4 are read here.
			filterPointsBuffer = new double[ 64 ];
			clipDepth = 0;
			textObjectIndex = 0;

			// Default mode: errors are recorded, and the mode's branches below then throw for
			// them.
			renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageIndex = pageIndex;
			this.errors = errors;
			this.renderTarget = renderTarget;
			this.ocProperties = ocProperties;
			groupLayerStates = new Stack<bool>();
			renderContents = true;
			this.renderAnnots = renderAnnots;
			graphicsStatesCache = new Stack<PdfRenderingGraphicsState>();
			this.recursionLevel = recursionLevel;
		}

		/// <summary>
		/// Continues from a state supplied by the caller. The top of the stack is a pooled object
		/// filled from initialGraphicsState, and clip depth and text-object index carry on from it
		/// instead of restarting at zero.
		/// </summary>
		internal FormEventArgs( PdfRenderingGraphicsState initialGraphicsState, Dictionary<long, object> fonts, int pageIndex, List<PdfRenderingError> errors, byte[] content, ExtensibleGraphicPath path, 
			PdfLayerRenderTarget renderTarget, PdfCosDictionary ocProperties, bool renderAnnots, int recursionLevel ) : base( null, initialGraphicsState, content )
		{
			graphicsStatesCache = new Stack<PdfRenderingGraphicsState>();
			infoSyncRoot = System.Guid.NewGuid().ToString();

			graphicsState.Pop();
			// The pool is still empty here, so PublishGraphicsState creates a separate object and
			// fills it through UpdateFromGraphicsState, rather than pushing the caller's object
			// itself.
			graphicsState.Push( PublishGraphicsState( initialGraphicsState ) );

			if ( path == null )
			{
				this.path = new ExtensibleGraphicPath();
			}
			else
			{
				this.path = path;
				this.path.Reset();
			}

			colorSpacesResources = new Dictionary<string, PdfColorSpace>();
			extractedFonts = new Dictionary<string, object>();

			this.fonts = fonts;
			filterPointsBuffer = new double[ 64 ];
			// Taking these two values from the initial state makes text objects in this stream
			// number on from the caller's last index. For example, after 3 the next BeginText
			// gives 4.
			clipDepth = initialGraphicsState.ClipDepth;
			textObjectIndex = initialGraphicsState.TextObjectIndex;

			renderingErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageIndex = pageIndex;
			this.errors = errors;
			this.renderTarget = renderTarget;
			this.ocProperties = ocProperties;
			groupLayerStates = new Stack<bool>();
			renderContents = true;
			this.renderAnnots = renderAnnots;
			this.recursionLevel = recursionLevel;
		}

		internal int ClipDepth
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		/// <summary>
		/// BeginText raises the counter. The setter lets the owner move it forward or back.
		/// </summary>
		internal int TextObjectIndex
		{
			get { return textObjectIndex; }
			set { textObjectIndex = value; }
		}

		internal PdfImageDecoderContext ImageDecoder
		{
			get { return imageDecoder; }
			set { imageDecoder = value; }
		}

		internal PdfRenderingErrorHandling RenderingErrorHandling
		{
			get { return renderingErrorHandling; }
			set { renderingErrorHandling = value; }
		}

		/// <summary>
		/// Returns an object from graphicsStatesCache when one is available, otherwise a new one,
		/// and fills it from the given state. For the sequence q, Q, q, the second q reuses the
		/// object that Q returned to the pool.
		/// </summary>
		private PdfRenderingGraphicsState PublishGraphicsState( PdfRenderingGraphicsState graphicsState )
		{
			PdfRenderingGraphicsState result;

			if ( graphicsStatesCache.Count == 0 )
			{
				result = new PdfRenderingGraphicsState();
			}
			else
			{
				result = graphicsStatesCache.Pop();
			}

			result.UpdateFromGraphicsState( graphicsState );

			return result;
		}

		/// <summary>
		/// Applies any pending clip after the painting that came before it, then clears the path.
		/// Because of this order, a clip set by W or W* limits only later drawing, not the path
		/// painted by the same operator.
		/// </summary>
		private void EndPath()
		{
			if ( currentPath != null )
			{
				clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
				currentPath = null;
			}
			path.Clear();
		}

		/// <summary>
		/// Numeric operands start at index 1 of doubleOperands, and index 0 appears only in the
		/// invalid-operator message. Name, array and string operands are in objectOperands.
		/// Marked-content operators are handled first, in their own if chain. The large else-if
		/// chain below then handles everything else.
		/// </summary>
		public override void HandleOperator( PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors )
		{
			// For an invalid operator, the two Throw modes throw before anything is recorded.
			// Every other mode records the error first. IgnorePageContentErrors and
			// IgnoreAllErrors then throw, and the remaining modes return without running the
			// operator.
			if ( !IsValidOperator( op, doubleOperands, objectOperands ) )
			{
				string msg = string.Format( ToolbarService.NavigateProcess( 2199 ), op, doubleOperands[ 0 ], objectOperands.Count );

				if ( ( renderingErrorHandling == PdfRenderingErrorHandling.ThrowException ) || ( renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ) )
				{
					throw new PdfInvalidPageContentException( msg );
				}

				PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, msg );
				errors.Add( err );

				if ( ( renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ) || ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ) )
				{
					throw new PdfInvalidPageContentException( err.Message );
				}

				return;
			}

			// A section starting with properties is visible only if its own test and the enclosing
			// visibility both allow it. For example, inside a hidden section (renderContents
			// false) a child whose ExecOC returns true still pushes false. A tag other than the
			// looked-up name, or a property that cannot be resolved, leaves exec at true.
			if ( op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties )
			{
				if ( renderTarget != PdfLayerRenderTarget.None )
				{
					bool exec = true;

					if ( objectOperands.Count >= 2 )
					{
						PdfCosName tagName = objectOperands[ 0 ] as PdfCosName;

						if ( tagName != null )
						{
							if ( tagName.Value == ToolbarService.NavigateProcess( 2409 ) )
							{
								PdfCosName oDListResource = objectOperands[ 1 ] as PdfCosName;

								if ( oDListResource != null )
								{
									PdfCosDictionary ocDictionary = ( context as PdfContentStreamContainer ).GetPropertyResource( oDListResource );

									if ( ocDictionary != null )
									{
										exec = ExecOC( ocDictionary, renderTarget );
									}
								}
							}
						}
					}

					groupLayerStates.Push( exec & renderContents );
					renderContents = exec & renderContents;
				}
			}
			else if ( op == PdfContentStreamOperatorType.BeginMarkedContent )
			{
				// A section without properties takes on the visibility at the top of the stack, or
				// true when nothing is open. It pushes an entry so that the matching
				// EndMarkedContent pops the right level.
				if ( renderTarget != PdfLayerRenderTarget.None )
				{
					bool exec = groupLayerStates.Count > 0 ? groupLayerStates.Peek() : true;
					groupLayerStates.Push( exec );
				}
			}
			else if ( op == PdfContentStreamOperatorType.EndMarkedContent )
			{
				// An extra EndMarkedContent on an empty stack is allowed. renderContents then goes
				// back to true.
				if ( renderTarget != PdfLayerRenderTarget.None )
				{
					if ( groupLayerStates.Count > 0 )
					{
						groupLayerStates.Pop();
					}

					renderContents = groupLayerStates.Count > 0 ? groupLayerStates.Peek() : true;
				}
			}

			// Separate from the chain above, so marked-content operators also pass through here.
			// None of these branches match them, including the undefined-operator test at the end.
			if ( ( op == PdfContentStreamOperatorType.SaveGraphicsState ) || ( op == PdfContentStreamOperatorType.SaveGraphicsState2 ) )
			{
				// Pushes a pooled copy of the current state. The delegate receives the new top
				// state, so the caller's view matches the stack.
				PdfGraphicsState previous = graphicsState.Peek();
				graphicsState.Push( PublishGraphicsState( previous as PdfRenderingGraphicsState ) );
				saveGraphicsState.Invoke( graphicsState.Peek() as PdfRenderingGraphicsState );
			}
			else if ( op == PdfContentStreamOperatorType.RestoreGraphicsState )
			{
				// A pending clip is dropped, not applied, when the state is restored.
				currentPath = null;

				// The bottom state is never popped. A restore with only one state on the stack is
				// reported as TooManyGraphicsStateRestores, following the same mode rules as
				// invalid operators.
				if ( graphicsState.Count > 1 )
				{
					PdfGraphicsState previous = graphicsState.Peek();
					graphicsState.Pop();
					// The popped object goes back into the pool for the next save. The delegate is
					// then told which state is now on top.
					graphicsStatesCache.Push( previous as PdfRenderingGraphicsState );
					previous = graphicsState.Peek();
					restoreGraphicsState.Invoke( previous as PdfRenderingGraphicsState );
				}
				else
				{
					if ( ( renderingErrorHandling == PdfRenderingErrorHandling.ThrowException ) || ( renderingErrorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ) )
					{
						throw new PdfInvalidPageContentException( ToolbarService.NavigateProcess( 2416 ) );
					}

					PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, ToolbarService.NavigateProcess( 2416 ) );
					errors.Add( err );

					if ( ( renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ) || ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ) )
					{
						throw new PdfInvalidPageContentException( err.Message );
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.SetExtendedGraphicsState )
			{
				PdfCosName graphicsStateName = objectOperands[ 0 ] as PdfCosName;
				// Changes the current top state in place. Keys missing from the resource keep
				// their current values.
				ApplyGraphicsStateParameters( graphicsStateName, graphicsState.Peek() );
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColorSpace )
			{
				PdfCosName colorSpaceName = objectOperands[ 0 ] as PdfCosName;
				// Stroke colour spaces are set through ScanRemoveVector and fill colour spaces
				// through ReplaceCriterion. The RGB, CMYK and gray operators below use the same
				// two helpers.
				ScanRemoveVector( colorSpaceName );
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColorSpace )
			{
				PdfCosName colorSpaceName = objectOperands[ 0 ] as PdfCosName;
				ReplaceCriterion( colorSpaceName );
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColor )
			{
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				// Copies as many operands as the stroke colour space has components, starting at
				// operand 1. For a three-component space, operands 1 to 3 become StrokeColor.
				double[] colorOperands = new double[ currentGraphicsState.StrokeColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.StrokeColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColorExtended )
			{
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();

				// When no stroke colour space is set, the operator is ignored completely.
				if ( currentGraphicsState.StrokeColorSpace != null )
				{
					if ( currentGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern )
					{
						// The pattern's resource name is kept as the colour space ID before the
						// pattern dictionary is looked up.
						currentGraphicsState.StrokeColorSpaceID = objectOperands[ 0 ].ToString();

						PdfCosDictionary patternResource = ( context as PdfContentStreamContainer ).GetPatternResource( objectOperands[ 0 ] as PdfCosName );

						if ( patternResource != null )
						{
							// PatternType defaults to 0 when missing, so a pattern without it
							// matches neither branch and only the ID is changed.
							int patternType = ( int )patternResource.GetKeyValueAsNumber( PdfNames.PatternType, 0 );

							if ( patternType == 1 ) // tiling
							{
								// PaintType defaults to 1. Only PaintType 2 copies operands 1 to 4
								// into StrokeColor, whatever the colour space underneath. The
								// tiling delegate runs in both cases.
								if ( ( int )patternResource.GetKeyValueAsNumber( PdfNames.PaintType, 1 ) == 2 ) // uncolored
								{
									double[] colorOperands = new double[ 4 ];
									Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
									currentGraphicsState.StrokeColor = colorOperands;
								}

								// The boolean is true for stroke here and false in the fill branch
								// below, and the ancestor set is passed on unchanged.
								drawTilingPattern.Invoke( patternResource, currentGraphicsState as PdfRenderingGraphicsState, true, ancestors );
							}
							else if ( patternType == 2 ) // shading
							{
								( currentGraphicsState as PdfRenderingGraphicsState ).StrokePattern = new GraphicPattern();
								( currentGraphicsState as PdfRenderingGraphicsState ).StrokePattern.Shading = CreateShading( currentGraphicsState, patternResource );
							}
						}
					}
					else
					{
						// For a colour space that is not a pattern, this works exactly like
						// SetStrokeColor.
						double[] colorOperands = new double[ currentGraphicsState.StrokeColorSpace.ColorComponentCount ];
						Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
						currentGraphicsState.StrokeColor = colorOperands;
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColor )
			{
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.FillColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.FillColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColorExtended )
			{
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();

				if ( currentGraphicsState.FillColorSpace != null )
				{
					// Same steps as the stroke branch above, but it writes FillColorSpaceID,
					// FillColor and FillPattern and passes false to the tiling delegate.
					if ( currentGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern )
					{
						currentGraphicsState.FillColorSpaceID = objectOperands[ 0 ].ToString();
						PdfCosDictionary patternResource = ( context as PdfContentStreamContainer ).GetPatternResource( objectOperands[ 0 ] as PdfCosName );

						if ( patternResource != null )
						{
							int patternType = ( int )patternResource.GetKeyValueAsNumber( PdfNames.PatternType, 0 );

							if ( patternType == 1 ) // tiling
							{
								if ( ( int )patternResource.GetKeyValueAsNumber( PdfNames.PaintType, 1 ) == 2 ) // uncolored
								{
									double[] colorOperands = new double[ 4 ];
									Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
									currentGraphicsState.FillColor = colorOperands;
								}

								drawTilingPattern.Invoke( patternResource, currentGraphicsState as PdfRenderingGraphicsState, false, ancestors );
							}
							else if ( patternType == 2 ) // shading
							{
								( currentGraphicsState as PdfRenderingGraphicsState ).FillPattern = new GraphicPattern();
								( currentGraphicsState as PdfRenderingGraphicsState ).FillPattern.Shading = CreateShading( currentGraphicsState, patternResource );
							}
						}
					}
					else
					{
						// For a colour space that is not a pattern, this works exactly like
						// SetFillColor.
						double[] colorOperands = new double[ currentGraphicsState.FillColorSpace.ColorComponentCount ];
						Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
						currentGraphicsState.FillColor = colorOperands;
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColorRGB )
			{
				// The colour space is switched first so that ColorComponentCount on the next lines
				// is the device space's count. In the reverse order, the array size would come
				// from whatever space was set before.
				ScanRemoveVector( PdfNames.DeviceRGB );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.StrokeColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.StrokeColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColorRGB )
			{
				ReplaceCriterion( PdfNames.DeviceRGB );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.FillColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.FillColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColorCMYK )
			{
				// Same order as the RGB branch: set the colour space, then copy as many operands
				// as it has components.
				ScanRemoveVector( PdfNames.DeviceCMYK );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.StrokeColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.StrokeColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColorCMYK )
			{
				ReplaceCriterion( PdfNames.DeviceCMYK );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.FillColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.FillColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetStrokeColorGray )
			{
				// Same order for gray: the colour space is set first and then sizes the operand
				// copy.
				ScanRemoveVector( PdfNames.DeviceGray );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.StrokeColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.StrokeColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.SetFillColorGray )
			{
				ReplaceCriterion( PdfNames.DeviceGray );
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				double[] colorOperands = new double[ currentGraphicsState.FillColorSpace.ColorComponentCount ];
				Array.Copy( doubleOperands, 1, colorOperands, 0, colorOperands.Length );
				currentGraphicsState.FillColor = colorOperands;
			}
			else if ( op == PdfContentStreamOperatorType.ConcatenateMatrix )
			{
				// Builds a matrix from operands 1 to 6 and multiplies it into the current CTM in
				// place. This changes only the top state, so a later restore undoes it.
				PdfMatrix matrix = new PdfMatrix( doubleOperands[ 1 ], doubleOperands[ 2 ], doubleOperands[ 3 ], doubleOperands[ 4 ], doubleOperands[ 5 ], doubleOperands[ 6 ] );
				graphicsState.Peek().CTM.Multiply( matrix, false );
			}
			else if ( op == PdfContentStreamOperatorType.MoveTo )
			{
				// Path coordinates are stored as given. The CTM is not applied when building the
				// path.
				path.MoveToPoint( doubleOperands[ 1 ], doubleOperands[ 2 ] );
			}
			else if ( op == PdfContentStreamOperatorType.LineTo )
			{
				path.AddLineToPoint( doubleOperands[ 1 ], doubleOperands[ 2 ] );
			}
			else if ( op == PdfContentStreamOperatorType.Rectangle )
			{
				// Builds a closed four-sided figure and then sets the current point back to the
				// corner. For example, operands 10 20 30 40 give (10,20), (40,20), (40,60) and
				// (10,60), close the figure, and leave the current point at (10,20).
				double x = doubleOperands[ 1 ];
				double y = doubleOperands[ 2 ];

				double width = doubleOperands[ 3 ];
				double height = doubleOperands[ 4 ];

				path.MoveToPoint( x, y );
				path.AddLineToPoint( x + width, y );
				path.AddLineToPoint( x + width, y + height );
				path.AddLineToPoint( x, y + height );

				path.CloseFigure();

				path.SetCurrentPoint( x, y );
			}
			else if ( op == PdfContentStreamOperatorType.AppendCurve )
			{
				// The full curve form takes six operands. The two shorter forms below take four
				// each and map to AddCurveToPoint1 and AddCurveToPoint2.
				path.AddCurveToPoint( doubleOperands[ 1 ], doubleOperands[ 2 ], doubleOperands[ 3 ], doubleOperands[ 4 ], doubleOperands[ 5 ], doubleOperands[ 6 ] );
			}
			else if ( op == PdfContentStreamOperatorType.AppendCurve1 )
			{
				path.AddCurveToPoint1( doubleOperands[ 1 ], doubleOperands[ 2 ], doubleOperands[ 3 ], doubleOperands[ 4 ] );
			}
			else if ( op == PdfContentStreamOperatorType.AppendCurve2 )
			{
				path.AddCurveToPoint2( doubleOperands[ 1 ], doubleOperands[ 2 ], doubleOperands[ 3 ], doubleOperands[ 4 ] );
			}
			else if ( op == PdfContentStreamOperatorType.ClosePath )
			{
				path.CloseFigure();
			}
			else if ( op == PdfContentStreamOperatorType.EndPathWithoutPainting )
			{
				// Applies a pending clip without painting anything. Because currentPath is cleared
				// here, EndPath only clears the path and does not apply the clip a second time.
				if ( currentPath != null )
				{
					clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
					currentPath = null;
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.SetLineWidth )
			{
				graphicsState.Peek().LineWidth = doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetLineJoin )
			{
				// The operand is truncated to an int before the enum cast, so 1.0 becomes value 1.
				// Any number outside the enum's range is cast without a check.
				graphicsState.Peek().LineJoin = ( PdfLineJoin )( int )doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetLineCap )
			{
				graphicsState.Peek().LineCap = ( PdfLineCap )( int )doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetLineDashPattern )
			{
				PdfGraphicsState currentGraphicsState = graphicsState.Peek();
				currentGraphicsState.DashPhase = doubleOperands[ 1 ];
				currentGraphicsState.DashPattern = PartitionInfo.ToDoubleArray( objectOperands[ 0 ] as PdfCosArray );
			}
			else if ( op == PdfContentStreamOperatorType.Stroke )
			{
				// Every painting branch follows this pattern: paint only when renderContents is
				// true, then apply the pending clip. EndPath runs either way, so in hidden content
				// the path is still cleared, and EndPath still applies a pending clip.
				if ( renderContents )
				{	
					strokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.CloseContinueStroke )
			{
				if ( renderContents )
				{
					// The figure is closed only when painting. In hidden content EndPath discards
					// the path anyway.
					path.CloseFigure();
					strokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( ( op == PdfContentStreamOperatorType.FillPath ) || ( op == PdfContentStreamOperatorType.FillPath2 ) )
			{
				if ( renderContents )
				{
					// Both fill operators use the Winding rule. The even-odd branch below passes
					// Alternate.
					fillPath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.FillPathEvenOdd )
			{
				if ( renderContents )
				{
					fillPath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.CloseFillStrokePath )
			{
				if ( renderContents )
				{
					// Closes the figure, then fills and strokes it in one call using the Winding
					// rule. The even-odd variant below passes Alternate.
					path.CloseFigure();
					fillStrokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.CloseFillStrokePathEvenOdd )
			{
				if ( renderContents )
				{
					path.CloseFigure();
					fillStrokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.FillStrokePath )
			{
				if ( renderContents )
				{
					// Fills and strokes without closing the figure first. This is the only
					// difference from the close-fill-stroke branches above.
					fillStrokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.FillStrokePathEvenOdd )
			{
				if ( renderContents )
				{
					fillStrokePath.Invoke( path, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Alternate, false );

					if ( currentPath != null )
					{
						clipPath.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, currentClippingFillMode, false );
						currentPath = null;
					}
				}

				EndPath();
			}
			else if ( op == PdfContentStreamOperatorType.Clip )
			{
				// Special case for a path of one coordinate pair whose first operator code is 0. A
				// line back to that same point is added and the figure closed, so a zero-area
				// figure is used as the clip instead of a bare point.
				if ( path.PointsCount == 2 )
				{
					if ( path.Operators[ path.OperatorsStart ] == 0 )
					{
						path.AddLineToPoint( path.Points[ path.PointsStart ], path.Points[ path.PointsStart + 1 ] );
						path.CloseFigure();
					}
				}

				// The clip is not applied here. It waits for the next painting or end-path
				// operator, which hands currentPath (the same object as path) to clipPath before
				// clearing it.
				currentPath = path;
				currentClippingFillMode = PdfFillMode.Winding;
			}
			else if ( op == PdfContentStreamOperatorType.ClipEvenOdd )
			{
				// For the same one-point path, the even-odd clip returns at once, so no clip is
				// set and any earlier pending clip stays in place.
				if ( path.PointsCount == 2 )
				{
					if ( path.Operators[ path.OperatorsStart ] == 0 )
					{
						return;
					}
				}

				currentPath = path;
				currentClippingFillMode = PdfFillMode.Alternate;
			}
			else if ( op == PdfContentStreamOperatorType.ShadingFill )
			{
				if ( renderContents )
				{
					PdfCosName shadingName = objectOperands[ 0 ] as PdfCosName;

					// The shading is looked up by resource name. If the resource is missing,
					// CreateShading returns null, and that null is passed to shadingFill as it is.
					GraphicShading shading = CreateShading( graphicsState.Peek(), shadingName );
					shadingFill.Invoke( shading, graphicsState.Peek() as PdfRenderingGraphicsState );
				}
			}
			else if ( op == PdfContentStreamOperatorType.DrawImage )
			{
				if ( renderContents )
				{
					PdfCosName imageName = objectOperands[ 0 ] as PdfCosName;

					// The XObject resource is looked up even though its subtype is not yet known.
					// Form XObjects are handled further down in this branch.
					PdfCosObject xObjectResource = ( context as PdfContentStreamContainer ).GetXObjectResource( imageName );

					if ( xObjectResource != null )
					{
						PdfCosStream imageStream = xObjectResource as PdfCosStream;

						if ( imageStream == null )
						{
							// The error switches in this method follow one pattern.
							// ThrowExceptionForAnyErrors throws without recording. The listed
							// modes record the error, and of these only IgnoreAllErrors then
							// throws. Any other value returns quietly.
							switch ( renderingErrorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( ToolbarService.NavigateProcess( 2546 ) + imageName.Value + ToolbarService.NavigateProcess( 2563 ) );
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

									PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidObjectType, ToolbarService.NavigateProcess( 2546 ) + imageName.Value + ToolbarService.NavigateProcess( 2563 ) );
									errors.Add( err );

									if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									{
										throw new PdfInvalidDataException( err.Message );
									}
									return;

								default:
									return;
							}
						}

						// Missing or empty stream data is recorded, but `break` carries on to the
						// subtype check and decoding instead of returning.
						if ( ( imageStream.InternalStream == null ) || ( imageStream.InternalStream.Length == 0 ) )
						{
							switch ( renderingErrorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( ToolbarService.NavigateProcess( 2610 ) + imageName.Value );
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

									PdfRenderingError err_empty = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ToolbarService.NavigateProcess( 2610 ) + imageName.Value );
									errors.Add( err_empty );

									if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									{
										throw new PdfInvalidDataException( err_empty.Message );
									}
									break;
							}
						}

						PdfCosName subType = imageStream[ PdfNames.Subtype ] as PdfCosName;

						// An XObject with no Subtype name is skipped silently, without an error.
						if ( subType == null )
						{
							return;
						}

						if ( subType.Value == ToolbarService.NavigateProcess( 2661 ) )
						{
							// Image XObjects are decoded with the parser's image decoder context.
							// A decoded mask goes to drawImageMask and any other image to
							// drawImage, each wrapped in an ImageRenderingSurface.
							PdfVisualImage image = PdfImageDecoder.Decode( imageStream, true, true, false, imageDecoder );

							if ( image != null )
							{
								if ( image.ImageStream != null )
								{
									if ( image.IsImageMask )
									{
										drawImageMask.Invoke( new GraphicImage( new ImageRenderingSurface( image, true ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
										return;
									}
									else
									{
										drawImage.Invoke( new GraphicImage( new ImageRenderingSurface( image, false ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
										return;
									}
								}
							}

							// Reached only when decoding returned no image or an image with no
							// stream. It is reported as MissingImageData.
							switch ( renderingErrorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( ToolbarService.NavigateProcess( 2674 ) + imageName.Value + ToolbarService.NavigateProcess( 2709 ) );
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

									PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ToolbarService.NavigateProcess( 2674 ) + imageName.Value + ToolbarService.NavigateProcess( 2709 ) );
									errors.Add( err );

									if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									{
										throw new PdfInvalidDataException( err.Message );
									}
									break;

								default:
									return;
							}
						}
						else if ( subType.Value == ToolbarService.NavigateProcess( 2752 ) )
						{
							// Parent is set to the current container only while drawFormXObject
							// runs and is cleared when it returns. The ancestor set is passed on,
							// presumably so nested forms can be traced.
							imageStream[ PdfNames.Parent ] = ( context as PdfContentStreamContainer ).ContentStreamContainer;
							drawFormXObject.Invoke( imageStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors );
							imageStream[ PdfNames.Parent ] = null;
						}
					}
					else
					{
						// A name with no XObject resource behind it is reported as MissingObject.
						switch ( renderingErrorHandling )
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException( ToolbarService.NavigateProcess( 2546 ) + imageName.Value + ToolbarService.NavigateProcess( 2763 ) );
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

								PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingObject, ToolbarService.NavigateProcess( 2546 ) + imageName.Value + ToolbarService.NavigateProcess( 2763 ) );
								errors.Add( err );

								if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
								{
									throw new PdfInvalidDataException( err.Message );
								}
								break;

							default:
								return;
						}
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.DrawImageInline )
			{
				// The inline image is handled before renderContents is checked, so
				// HandleInlineImage runs even in hidden content. Only drawing is skipped.
				PdfVisualImage image = HandleInlineImage( context as PdfContentStreamContainer, null, true, imageDecoder );
				if ( renderContents )
				{
					if ( image != null )
					{
						if ( image.ImageStream != null )
						{
							if ( image.IsImageMask )
							{
								drawImageMask.Invoke( new GraphicImage( new ImageRenderingSurface( image, true ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
								return;
							}
							else
							{
								drawImage.Invoke( new GraphicImage( new ImageRenderingSurface( image, false ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
								return;
							}
						}
					}

					// A failed or empty inline image is reported under the same mode rules as
					// XObject images.
					switch ( renderingErrorHandling )
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException( ToolbarService.NavigateProcess( 2802 ) );
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

							PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ToolbarService.NavigateProcess( 2802 ) );
							errors.Add( err );

							if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
							{
								throw new PdfInvalidDataException( err.Message );
							}
							break;

						default:
							return;
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.BeginText )
			{
				// Each text object gets the next index. Tm and Tlm are set to the same new matrix
				// object, and glyph positioning starts from its own separate matrix.
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
				textObjectIndex++;
				currentGraphicsState.TextObjectIndex = textObjectIndex;

				// initialize new Tm and Td state
				currentGraphicsState.Tm = new PdfMatrix();
				currentGraphicsState.Tlm = currentGraphicsState.Tm;
				currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix();
			}
			else if ( op == PdfContentStreamOperatorType.EndText )
			{
				// A text clip built up during the text object is applied once, at the end of the
				// text object, using Winding with the text flag set to true, and then cleared.
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

				if ( currentGraphicsState.TextClipPath != null )
				{
					clipPath.Invoke( currentGraphicsState.TextClipPath, currentGraphicsState, PdfFillMode.Winding, true );
					currentGraphicsState.TextClipPath = null;
				}
			}
			else if ( op == PdfContentStreamOperatorType.SetTextMatrix )
			{
				// Tm and Tlm share this one matrix, while GlyphDisplayCtxTm gets a copy. Advancing
				// glyphs therefore moves only the copy, and the line start stays fixed.
				PdfMatrix matrix = new PdfMatrix( doubleOperands[ 1 ], doubleOperands[ 2 ], doubleOperands[ 3 ], doubleOperands[ 4 ], doubleOperands[ 5 ], doubleOperands[ 6 ] );
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

				currentGraphicsState.Tm = matrix;
				currentGraphicsState.Tlm = matrix;
				currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( matrix );
			}
			else if ( op == PdfContentStreamOperatorType.SetTextRenderingMode )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).TextRenderingMode = ( PdfTextRenderingMode )( int )doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetHorizontalScaling )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).HorizontalScaling = doubleOperands[ 1 ] / 100;
			}
			else if ( op == PdfContentStreamOperatorType.SetTextRise )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).TextRise = doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetCharacterSpacing )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).CharacterSpacing = doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetWordSpacing )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).WordSpacing = doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.SetTextLeading )
			{
				( graphicsState.Peek() as PdfRenderingGraphicsState ).TextLeading = doubleOperands[ 1 ];
			}
			else if ( op == PdfContentStreamOperatorType.MoveToTextNextLine )
			{
				// start new line
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

				// Tlm is moved in place. Tm and the glyph matrix are then replaced with copies, so
				// moves made while showing the previous line are thrown away.
				currentGraphicsState.Tlm.Translate( doubleOperands[ 1 ], doubleOperands[ 2 ] );
				currentGraphicsState.Tm = new PdfMatrix( currentGraphicsState.Tlm );
				currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( currentGraphicsState.Tlm );
			}
			else if ( op == PdfContentStreamOperatorType.MoveToTextNextLineAndSetTextLeading )
			{
				// start new line
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
				// Sets the leading to the negative of the vertical move before moving. For
				// example, operands 0 -14 make the leading 14.
				currentGraphicsState.TextLeading = -doubleOperands[ 2 ];
				currentGraphicsState.Tlm.Translate( doubleOperands[ 1 ], doubleOperands[ 2 ] );
				currentGraphicsState.Tm = new PdfMatrix( currentGraphicsState.Tlm );
				currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( currentGraphicsState.Tlm );
			}
			else if ( op == PdfContentStreamOperatorType.MoveToTextNewLine )
			{
				// start new line
				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

				// Moves down by the leading. A leading of 14 translates Tlm by (0, -14).
				currentGraphicsState.Tlm.Translate( 0d, -currentGraphicsState.TextLeading );
				currentGraphicsState.Tm = new PdfMatrix( currentGraphicsState.Tlm );
				currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( currentGraphicsState.Tlm );
			}
			else if ( op == PdfContentStreamOperatorType.SetTextFontAndSize )
			{
				// The font entry and the size are stored separately. An unresolved resource still
				// produces a fallback entry through GetFontEntry.
				PdfCosName fontName = objectOperands[ 0 ] as PdfCosName;
				double fontSize = doubleOperands[ 1 ];

				PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
				currentGraphicsState.FontEntry = GetFontEntry( currentGraphicsState, fontName );
				currentGraphicsState.FontSize = fontSize;
			}
			else if ( ( op == PdfContentStreamOperatorType.ShowText ) || ( op == PdfContentStreamOperatorType.ShowText2 ) )
			{
				if ( renderContents )
				{
					// Both show-text operators go through ShowText. In hidden content nothing is
					// shown and the glyph matrix does not advance.
					ShowText( objectOperands[ 0 ] );
				}
			}
			else if ( op == PdfContentStreamOperatorType.MoveNextLineAndShowText )
			{
				{
					// start new line
					PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

					// The line break happens even when renderContents is false, so text positions
					// after hidden content stay correct.
					currentGraphicsState.Tlm.Translate( 0d, -currentGraphicsState.TextLeading );
					currentGraphicsState.Tm = new PdfMatrix( currentGraphicsState.Tlm );
					currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( currentGraphicsState.Tlm );

					if ( renderContents )
					{
						ShowText( objectOperands[ 0 ] );
					}
				}
			}
			else if ( op == PdfContentStreamOperatorType.SetSpacingMoveNextLineShowText )
			{
				{
					PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					// Word spacing comes from operand 1 and character spacing from operand 2. Both
					// are stored before the line break and the text that follows.
					currentGraphicsState.WordSpacing = doubleOperands[ 1 ];
					currentGraphicsState.CharacterSpacing = doubleOperands[ 2 ];

					// start new line
					currentGraphicsState.Tlm.Translate( 0d, -currentGraphicsState.TextLeading );
					currentGraphicsState.Tm = new PdfMatrix( currentGraphicsState.Tlm );
					currentGraphicsState.GlyphDisplayCtxTm = new PdfMatrix( currentGraphicsState.Tlm );

					if ( renderContents )
					{
						ShowText( objectOperands[ 0 ] );
					}
				}
			}
			else if ( !Enum.IsDefined( typeof( PdfContentStreamOperatorType ), op ) )
			{
				// Reached only for operator values the enum does not define. Both Throw modes
				// throw at once. The listed modes record InvalidPageContentToken, and the two
				// non-Continue modes among them then throw.
				string msg = ToolbarService.NavigateProcess( 2887 );

				switch ( renderingErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
					case PdfRenderingErrorHandling.ThrowException:
						throw new PdfInvalidPageContentException( msg );
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

						PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidPageContentToken, msg );
						errors.Add( err );

						if ( ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ) || ( renderingErrorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ) )
						{
							throw new PdfInvalidPageContentException( msg );
						}

						break;

					default:
						return;
				}
			}
		}

		/// <summary>
		/// Nothing is finished when parsing ends. A path still being built or a clip still pending
		/// at that point is neither painted nor applied.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Copies line and alpha settings from a named graphics-state resource. Each key is read
		/// with the current value as its default, so missing keys change nothing. If the resource
		/// itself is missing, the method does nothing.
		/// </summary>
		private void ApplyGraphicsStateParameters( PdfCosName graphicsStateName, PdfGraphicsState graphicsState )
		{
			PdfCosDictionary graphicsStateResource = ( context as PdfContentStreamContainer ).GetGraphicsStateResource( graphicsStateName );

			if ( graphicsStateResource != null )
			{
				graphicsState.LineWidth = graphicsStateResource.GetKeyValueAsNumber( PdfNames.LW, graphicsState.LineWidth );
				graphicsState.LineCap = ( PdfLineCap )( int )graphicsStateResource.GetKeyValueAsNumber( PdfNames.LC, ( int )graphicsState.LineCap );
				graphicsState.LineJoin = ( PdfLineJoin )( int )graphicsStateResource.GetKeyValueAsNumber( PdfNames.LJ, ( int )graphicsState.LineJoin );
				graphicsState.MiterLimit = graphicsStateResource.GetKeyValueAsNumber( PdfNames.ML, graphicsState.MiterLimit );

				graphicsState.FillAlpha = graphicsStateResource.GetKeyValueAsNumber( PdfNames.ca, graphicsState.FillAlpha );
				graphicsState.StrokeAlpha = graphicsStateResource.GetKeyValueAsNumber( PdfNames.CA, graphicsState.StrokeAlpha );

				// A soft-mask dictionary builds a new GraphicSoftMask. A name equal to the
				// looked-up value clears the mask, and any other value keeps the current mask.
				PdfCosDictionary sMask = graphicsStateResource[ PdfNames.SMask ] as PdfCosDictionary;

				if ( sMask != null )
				{
					( graphicsState as PdfRenderingGraphicsState ).SoftMask = GraphicSoftMask.Create( sMask, recursionLevel );
				}
				else
				{
					PdfCosName sMaskTypeName = graphicsStateResource[ PdfNames.SMask ] as PdfCosName;
					if ( sMaskTypeName != null )
					{
						if ( sMaskTypeName.Value == ToolbarService.NavigateProcess( 2960 ) )
						{
							( graphicsState as PdfRenderingGraphicsState ).SoftMask = null;
						}
					}
				}

				// setSoftMask is called whenever the resource exists, even if the soft mask did
				// not change.
				setSoftMask.Invoke( graphicsState as PdfRenderingGraphicsState );

				try
				{
					// The blend mode name defaults to one value, and a second value is mapped to
					// that same default. The first character is then dropped and the rest parsed
					// into PdfBlendMode, ignoring case.
					string blendModeName = graphicsStateResource.GetKeyValueAsString( PdfNames.BM, ToolbarService.NavigateProcess( 2971 ) );

					if ( blendModeName == ToolbarService.NavigateProcess( 2986 ) )
					{
						blendModeName = ToolbarService.NavigateProcess( 2971 );
					}

					// Any failure while reading or parsing the blend mode is caught and ignored.
					// The state's BlendMode then stays as it was, and setBlendMode is not called.
					graphicsState.BlendMode = ( PdfBlendMode )Enum.Parse( typeof( PdfBlendMode ), blendModeName.Substring( 1 ), true );
					setBlendMode.Invoke( graphicsState as PdfRenderingGraphicsState );
				}
				catch { }
			}
		}

		/// <summary>
		/// Looks up a named shading resource and passes it, or null if missing, to the dictionary
		/// version of CreateShading.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState graphicsState, PdfCosName shadingName )
		{
			PdfCosDictionary shadingDictionary = ( context as PdfContentStreamContainer ).GetShadingResource( shadingName );

			return CreateShading( graphicsState, shadingDictionary );
		}

		/// <summary>
		/// Takes either a shading dictionary or a pattern dictionary, which is recognised by having
		/// a PatternType key. For a pattern, the Matrix and Shading entries are read. A missing
		/// Shading entry, or a null dictionary, gives a null result.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState graphicsState, PdfCosDictionary shadingDictionary )
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;

			if ( shadingDictionary != null )
			{
				if ( shadingDictionary[ PdfNames.PatternType ] != null )
				{
					PdfCosArray matrixArray = shadingDictionary[ PdfNames.Matrix ] as PdfCosArray;

					if ( matrixArray != null )
					{
						double[] M = PartitionInfo.ToDoubleArray( matrixArray );
						// Only the first six array entries are used, and the array must have at
						// least six.
						patternMatrix = new PdfMatrix( M[ 0 ], M[ 1 ], M[ 2 ], M[ 3 ], M[ 4 ], M[ 5 ] );
					}

					shadingDictionary = shadingDictionary[ PdfNames.Shading ] as PdfCosDictionary;
				}

				if ( shadingDictionary != null )
				{
					shading = GraphicShading.Create( shadingDictionary, recursionLevel );
				}
			}

			if ( shading != null )
			{
				// A pattern's own matrix becomes both Matrix and CTM. Without one, Matrix is a new
				// PdfMatrix and CTM is a copy of the current state's CTM, so the shading is placed
				// using the page transform at the time of the call.
				if ( patternMatrix != null )
				{
					shading.Matrix = patternMatrix;
					shading.CTM = patternMatrix;
				}
				else
				{
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix( graphicsState.CTM );
				}
			}

			return shading;
		}

		/// <summary>
		/// Looks up the font in this parser's cache by resource name first, then in the shared
		/// cache by object number, and only then loads it. A missing resource is reported and
		/// replaced by a synthesized font dictionary, so text can still be shown.
		/// </summary>
		private ConfigQueue GetFontEntry( PdfGraphicsState graphicsState, PdfCosName fontResourceKey )
		{
			ConfigQueue result = null;

			string key = ToolbarService.NavigateProcess( 3093 ) + fontResourceKey.Value;
			long originalObjectNumber = 0;

			PdfCosDictionary fontResource = ( context as PdfContentStreamContainer ).GetFontResource( fontResourceKey );

			if ( fontResource == null )
			{
				string msg = ToolbarService.NavigateProcess( 3098 ) + fontResourceKey.Value + ToolbarService.NavigateProcess( 3109 );

				switch ( renderingErrorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException( msg );
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:

						PdfRenderingError err = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingObject, msg );
						errors.Add( err );

						if ( renderingErrorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
						{
							throw new PdfInvalidPageContentException( msg );
						}

						break;

					default:
						break;
				}

				// The fallback dictionary has no object number, so it is cached only under this
				// parser's resource-name key and never in the shared cache.
				fontResource = new PdfCosDictionaryContainer();
				fontResource[ PdfNames.Type ] = PdfNames.Font;
				fontResource[ PdfNames.Subtype ] = PdfNames.Type1;
				fontResource[ PdfNames.Encoding ] = PdfNames.WinAnsiEncoding;
				fontResource[ PdfNames.BaseFont ] = new PdfCosName( ToolbarService.NavigateProcess( 3142 ) );
			}
			else
			{
				PdfCosDictionaryContainer container = fontResource as PdfCosDictionaryContainer;

				if ( container != null )
				{
					originalObjectNumber = container.OriginalObjectNumber;
				}
			}

			// Set before the cache lookups, so FontDictionary matches the chosen font even on a
			// cache hit. GlyphRenderPathCallbacks reads its BaseFont.
			graphicsState.FontDictionary = fontResource;

			if ( extractedFonts.ContainsKey( key ) )
			{
				result = ( ConfigQueue )extractedFonts[ key ];
			}
			else
			{
				// A hit in the shared cache returns at once without adding to the per-parser
				// cache, so each later selection of this font repeats the lookup.
				if ( originalObjectNumber != 0 )
				{
					if ( fonts.ContainsKey( originalObjectNumber ) )
					{
						result = ( ConfigQueue )fonts[ originalObjectNumber ];
						return result;
					}
				}

				PdfCosName subType = fontResource[ PdfNames.Subtype ] as PdfCosName;
				PdfCosObject descendantFonts = fontResource[ PdfNames.DescendantFonts ];
				PdfCosObject charProcs = fontResource[ PdfNames.CharProcs ];

				// Loader choice by subtype: one subtype loads a composite font, three others load
				// simple fonts, one loads through LoadType3Font, and any other subtype loads a
				// simple font. Without a Subtype, CharProcs or DescendantFonts decides the loader.
				if ( subType != null )
				{
					if ( subType.Value == ToolbarService.NavigateProcess( 3163 ) )
					{
						result = AspectLoader.LoadCompositeFont( fontResource, fontSubstitution );
					}
					else if ( subType.Value == ToolbarService.NavigateProcess( 3176 ) )
					{
						result = AspectLoader.LoadSimpleFont( fontResource, fontSubstitution );
					}
					else if ( subType.Value == ToolbarService.NavigateProcess( 3189 ) )
					{
						result = AspectLoader.LoadSimpleFont( fontResource, fontSubstitution );
					}
					else if ( subType.Value == ToolbarService.NavigateProcess( 3206 ) )
					{
						result = AspectLoader.LoadSimpleFont( fontResource, fontSubstitution );
					}
					else if ( subType.Value == ToolbarService.NavigateProcess( 3225 ) )
					{
						result = AspectLoader.LoadType3Font( fontResource );
					}
					else
					{
						result = AspectLoader.LoadSimpleFont( fontResource, fontSubstitution );
					}

				}
				else if ( charProcs != null )
				{
					result = AspectLoader.LoadType3Font( fontResource );
				}
				else if ( descendantFonts != null )
				{
					result = AspectLoader.LoadCompositeFont( fontResource, fontSubstitution );
				}
				else
				{
					result = AspectLoader.LoadSimpleFont( fontResource, fontSubstitution );
				}

				// A null load result is not cached, so the load is tried again the next time the
				// same font is selected.
				if ( result != null )
				{
					extractedFonts[ key ] = result;

					if ( originalObjectNumber != 0 )
					{
						fonts[ originalObjectNumber ] = result;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Shows text for one operator. With no current font entry it returns without changing any
		/// position. Otherwise it rebuilds CurrentText, calls drawText once with the whole list,
		/// and resets path, which glyph building used as scratch.
		/// </summary>
		private void ShowText( PdfCosObject cosObject )
		{
			PdfRenderingGraphicsState currentGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;

			if ( currentGraphicsState.FontEntry == null )
			{
				return;
			}

			currentGraphicsState.CurrentText = new List<GlyphDisplayContext>();

			if ( cosObject.Type == PdfCosObjectType.Array )
			{
				PdfCosArray array = cosObject as PdfCosArray;

				for ( int i = 0; i < array.Length; i++ )
				{
					if ( array[ i ].Type == PdfCosObjectType.String )
					{
						ShowString( currentGraphicsState, ( PdfCosString )array[ i ] );
					}
					else if ( array[ i ].Type == PdfCosObjectType.Number )
					{
						// A number in the array shifts the position by minus the number times the
						// font size divided by 1000. For example, 250 at size 12 gives -3, then
						// Move applies the horizontal scaling.
						Move( currentGraphicsState, -( ( PdfCosNumber )array[ i ] ).Value * currentGraphicsState.FontSize * 0.001 );
					}
				}
			}
			else if ( cosObject.Type == PdfCosObjectType.String )
			{
				PdfCosString cosString = cosObject as PdfCosString;
				ShowString( currentGraphicsState, cosString );
			}

			drawText.Invoke( currentGraphicsState );

			path.Reset();
		}

		/// <summary>
		/// Decodes character codes of varying length. DecodeNextGlyph reports how many bytes each
		/// code used. Codes with a negative outliner index are skipped, with no glyph and no
		/// advance.
		/// </summary>
		private void ShowString( PdfRenderingGraphicsState currentGraphicsState, PdfCosString cosString )
		{
			byte[] glyphIndexes = cosString.BinaryValue;
			int byteIndex = 0;
			int glyphIndex = 0;
			int totalBytesEncoded = 0;
			int outlinerIndex = -1;

			while ( byteIndex < glyphIndexes.Length )
			{
				glyphIndex = currentGraphicsState.FontEntry.CharacterMap.DecodeNextGlyph( glyphIndexes, byteIndex, out totalBytesEncoded );
				outlinerIndex = currentGraphicsState.FontEntry.CharacterMap.LookupCharOutlinerIndex( glyphIndex );

				if ( outlinerIndex >= 0 )
				{
					GlyphRenderPathCallbacks( currentGraphicsState, outlinerIndex );
				}

				// Word spacing is added only for code 32 encoded in a single byte, so a two-byte
				// code with value 32 gets none. It is applied after the glyph's own advance.
				if ( ( glyphIndex == 32 ) && ( totalBytesEncoded == 1 ) )
				{
					Move( currentGraphicsState, currentGraphicsState.WordSpacing );
				}

				byteIndex += totalBytesEncoded;
			}
		}

		/// <summary>
		/// In horizontal mode the amount is multiplied by HorizontalScaling and moves along x. In
		/// vertical mode it moves along y unscaled. Only GlyphDisplayCtxTm changes, not Tm.
		/// </summary>
		private void Move( PdfRenderingGraphicsState currentGraphicsState, double amt )
		{
			if ( currentGraphicsState.FontEntry.IsHorizontal )
			{
				currentGraphicsState.GlyphDisplayCtxTm.Translate( amt * currentGraphicsState.HorizontalScaling, 0 );
			}
			else
			{
				currentGraphicsState.GlyphDisplayCtxTm.Translate( 0, amt );
			}
		}

		/// <summary>
		/// Places one glyph. The glyph's position is the translation part of GlyphDisplayCtxTm
		/// multiplied by a matrix built from font size, horizontal scaling and rise. The glyph is
		/// added to CurrentText, a vector outline is built if possible, and the glyph matrix then
		/// advances.
		/// </summary>
		private void GlyphRenderPathCallbacks( PdfRenderingGraphicsState currentGraphicsState, int outlinerIndex )
		{
			PdfMatrix Trm = new PdfMatrix(
				currentGraphicsState.FontSize * currentGraphicsState.HorizontalScaling,
				0,
				0,
				currentGraphicsState.FontSize,
				0,
				currentGraphicsState.TextRise );

			int glyphIdToShow = currentGraphicsState.FontEntry.TranslateGlyphIndex( outlinerIndex );
			PdfMatrix savedTm = null;

			// For vertical fonts the glyph matrix is saved, then shifted by the offsets at buffer
			// indexes 3 and 4, which are scaled by 0.001 times the font size. The saved matrix is
			// restored before the vertical advance below.
			if ( !currentGraphicsState.FontEntry.IsHorizontal )
			{
				savedTm = new PdfMatrix( currentGraphicsState.GlyphDisplayCtxTm );
				currentGraphicsState.FontEntry.GetCharAdvance( outlinerIndex, filterPointsBuffer );
				double xmonotic = filterPointsBuffer[ 2 ];
				double xoffset_x = filterPointsBuffer[ 3 ] * 0.001;
				double xoffset_y = filterPointsBuffer[ 4 ] * 0.001;

				double xtmoffset_x = xoffset_x * currentGraphicsState.FontSize;
				double xtmoffset_y = xoffset_y * currentGraphicsState.FontSize;

				currentGraphicsState.GlyphDisplayCtxTm.Translate( -xtmoffset_x, -xtmoffset_y );
			}


			PdfMatrix Trm15 = new PdfMatrix( currentGraphicsState.GlyphDisplayCtxTm );
			Trm15.Multiply( Trm );

			// The first glyph of each operator records BaselineStartTm with its translation set to
			// zero, so it keeps only scale and orientation.
			if ( currentGraphicsState.CurrentText.Count == 0 )
			{
				currentGraphicsState.BaselineStartTm = new PdfMatrix( Trm15 );

				currentGraphicsState.BaselineStartTm.TX = 0;
				currentGraphicsState.BaselineStartTm.TY = 0;
			}

			GlyphDisplayContext ctx = new GlyphDisplayContext();
			ctx.GlyphIndex = glyphIdToShow;
			ctx.X = Trm15.TX;
			ctx.Y = Trm15.TY;
			currentGraphicsState.CurrentText.Add( ctx );

			double xadvance;
			// GetCharMetrics fills the buffer, and its index 2 value is the advance used for
			// building outlines.
			bool hasMetrics = currentGraphicsState.FontEntry.GetCharMetrics( outlinerIndex, filterPointsBuffer );
			xadvance = filterPointsBuffer[ 2 ];

			// An outline is built only when the font has an outliner other than
			// ProjectConverter.Empty. Even then it is skipped for outliner index 32 with glyph id
			// 0 in the character map with the looked-up name.
			if ( currentGraphicsState.FontEntry.GlyphSource.GlyphBuilder.Outliner != ProjectConverter.Empty )
			{
				if ( !( ( outlinerIndex == 32 ) && ( glyphIdToShow == 0 ) && ( currentGraphicsState.FontEntry.CharacterMap.Name == ToolbarService.NavigateProcess( 3238 ) ) ) )
				{
					// A matching base font builds its outline with a zero advance. This zero does
					// not reach the position advance below, which reads the buffer again.
					if ( currentGraphicsState.FontDictionary.GetKeyValueAsString( PdfNames.BaseFont, "" ) == ToolbarService.NavigateProcess( 3271 ) )
					{
						xadvance = 0;
					}

					path.Reset();

					GlyphDefinition glyph = currentGraphicsState.FontEntry.GlyphSource.GlyphBuilder.BuildGlyphVectors( glyphIdToShow, currentGraphicsState.FontEntry, xadvance, path );
					ctx.VectorGlyph = glyph;
				}
			}

			if ( currentGraphicsState.FontEntry.IsHorizontal )
			{
				// Horizontal advance is (width × 0.001 × size + character spacing) × horizontal
				// scaling. For example, width 500, size 12, spacing 1 and scaling 1 give (6 + 1) ×
				// 1 = 7.
				double xtmoffset_x = ( filterPointsBuffer[ 2 ] * 0.001 * currentGraphicsState.FontSize + currentGraphicsState.CharacterSpacing ) * currentGraphicsState.HorizontalScaling;
				currentGraphicsState.GlyphDisplayCtxTm.Translate( xtmoffset_x, 0 );
			}
			else
			{
				// The advance is read again into the buffer, then the matrix saved before the
				// offset shift is restored and moved down the y axis by the scaled advance plus
				// character spacing.
				currentGraphicsState.FontEntry.GetCharAdvance( outlinerIndex, filterPointsBuffer );
				double xtmoffset_y = filterPointsBuffer[ 2 ] * 0.001 * currentGraphicsState.FontSize + currentGraphicsState.CharacterSpacing;
				currentGraphicsState.GlyphDisplayCtxTm = savedTm;
				currentGraphicsState.GlyphDisplayCtxTm.Translate( 0, xtmoffset_y );
			}
		}

		/// <summary>
		/// Decides whether marked content is visible. It returns true when ocProperties is null or
		/// the dictionary's Type matches neither looked-up value. One type tests a single
		/// dictionary. The other combines the states of its OCGs entry, which may be an array or a
		/// single dictionary that gets wrapped in a one-element array.
		/// </summary>
		internal bool ExecOC( PdfCosDictionary ocDictionary, PdfLayerRenderTarget renderTarget )
		{
			bool execOC = true;

			if ( ocProperties != null )
			{
				string resourceType = ocDictionary.GetKeyValueAsString( PdfNames.Type, "" );
				if ( resourceType == ToolbarService.NavigateProcess( 3286 ) )
				{
					execOC = TestViewStates( ocDictionary, renderTarget );
				}
				else if ( resourceType == ToolbarService.NavigateProcess( 3295 ) )
				{
					PdfCosArray oCGs = ocDictionary[ PdfNames.OCGs ] as PdfCosArray;

					if ( oCGs == null )
					{
						PdfCosDictionary dict = ocDictionary[ PdfNames.OCGs ] as PdfCosDictionary;

						if ( dict != null )
						{
							oCGs = new PdfCosArray();
							oCGs.Add( dict );
						}
					}

					if ( oCGs != null )
					{
						bool[] oCGsExecOC = new bool[ oCGs.Length ];

						for ( int i = 0; i < oCGs.Length; i++ )
						{
							oCGsExecOC[ i ] = TestViewStates( oCGs[ i ] as PdfCosDictionary, renderTarget );
						}

						// The combining rule defaults to the value the comment below labels AnyOn.
						// An unrecognised rule leaves the result at true.
						string execRule = ocDictionary.GetKeyValueAsString( PdfNames.P, ToolbarService.NavigateProcess( 3306 ) );

						// The four rules are: all on, any on, none on (any on negated), and not
						// all on (all on negated). For group states [true, false] they give false,
						// true, false and true.
						if ( execRule == ToolbarService.NavigateProcess( 3319 ) ) // AllOn
						{
							execOC = true;
							for ( int i = 0; i < oCGsExecOC.Length; i++ )
							{
								execOC &= oCGsExecOC[ i ];
							}
						}
						else if ( execRule == ToolbarService.NavigateProcess( 3306 ) )// AnyOn
						{
							execOC = false;
							for ( int i = 0; i < oCGsExecOC.Length; i++ )
							{
								execOC |= oCGsExecOC[ i ];
							}
						}
						else if ( execRule == ToolbarService.NavigateProcess( 3332 ) )
						{
							// Starts as any-on and then negates it. With an empty OCGs array, the
							// result is true.
							execOC = false;
							for ( int i = 0; i < oCGsExecOC.Length; i++ )
							{
								execOC |= oCGsExecOC[ i ];
							}

							execOC = !execOC;
						}
						else if ( execRule == ToolbarService.NavigateProcess( 3347 ) )
						{
							// Starts as all-on and then negates it. With an empty OCGs array, the
							// all-on part is true, so the result is false.
							execOC = true;
							for ( int i = 0; i < oCGsExecOC.Length; i++ )
							{
								execOC &= oCGsExecOC[ i ];
							}

							execOC = !execOC;
						}
					}
				}
			}

			return execOC;
		}

		/// <summary>
		/// Works out one group's visibility. It starts from the custom ViewState key, then the
		/// Usage View state may override it, then the Print or Export state for the matching
		/// target. Each later check wins, and values other than the two looked-up ones keep the
		/// earlier result.
		/// </summary>
		private bool TestViewStates( PdfCosDictionary ocDictionary, PdfLayerRenderTarget renderTarget )
		{
			if ( renderTarget == PdfLayerRenderTarget.None )
			{
				return true;
			}

			bool execOC = ocDictionary.GetKeyValueAsString( PdfCustomNames.ViewState, "" ) == ToolbarService.NavigateProcess( 3362 ); // on
			PdfCosDictionary usage = ocDictionary[ PdfNames.Usage ] as PdfCosDictionary;

			if ( usage != null )
			{
				PdfCosDictionary viewUsage = usage[ PdfNames.View ] as PdfCosDictionary;

				if ( viewUsage != null )
				{
					string viewStateName = viewUsage.GetKeyValueAsString( PdfNames.ViewState, "" );

					if ( viewStateName == ToolbarService.NavigateProcess( 3362 ) ) // on
					{
						execOC = true;
					}
					else if ( viewStateName == ToolbarService.NavigateProcess( 3369 ) ) // off
					{
						execOC = false;
					}
				}

				// Only the Print and Export targets look further. Any other target keeps the
				// view-based result. For example, ViewState on, View usage off and Print usage on
				// with the Print target gives true.
				switch ( renderTarget )
				{
					case PdfLayerRenderTarget.Print:
						PdfCosDictionary printUsage = usage[ PdfNames.Print ] as PdfCosDictionary;

						if ( printUsage != null )
						{
							string printStateName = printUsage.GetKeyValueAsString( PdfNames.PrintState, "" );

							if ( printStateName == ToolbarService.NavigateProcess( 3362 ) ) // on
							{
								execOC = true;
							}
							else if ( printStateName == ToolbarService.NavigateProcess( 3369 ) ) // off
							{
								execOC = false;
							}
						}
						break;
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary exportUsage = usage[ PdfNames.Export ] as PdfCosDictionary;

						if ( exportUsage != null )
						{
							string exportStateName = exportUsage.GetKeyValueAsString( PdfNames.ExportState, "" );

							if ( exportStateName == ToolbarService.NavigateProcess( 3362 ) ) // on
							{
								execOC = true;
							}
							else if ( exportStateName == ToolbarService.NavigateProcess( 3369 ) ) // off
							{
								execOC = false;
							}
						}
						break;
				}

			}

			return execOC;
		}

	}
}
