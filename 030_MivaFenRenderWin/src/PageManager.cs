/*
 * Interprets a page content stream one operator at a time and turns it into calls on the internal
 * callback fields, which receive paths, clips, shadings, images, forms, glyph runs and state
 * changes. HandleOperator receives each operator with its operands. It keeps a stack of
 * PdfRenderingGraphicsState objects, with popped ones pooled for reuse. It also keeps a current
 * path that path operators build and painting operators consume, a pending clip, and a
 * marked-content visibility stack that gates drawing. Text operators maintain the text matrices;
 * LoadFont resolves and caches font programs; ShowTextOperand, ShowString and ShowGlyph place
 * glyphs. The callback fields must be assigned before parsing starts, because every handler calls
 * Invoke on them without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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

namespace MivaFen.Render.Win
{
	internal partial class PageManager : PdfContentParser
	{
		/// <summary>
		/// Page index stamped on every PdfRenderingError this instance adds to renderingErrorList.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// States popped by PopGraphicsState wait here and are handed out again by
		/// AcquireGraphicsState, so a push reuses an old object instead of allocating. Any outside
		/// reference to a popped state sees it overwritten once it is reused.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Supplied by the caller and only appended to. Every recorded error lands here first,
		/// whatever errorHandling does next.
		/// </summary>
		private List<PdfRenderingError> renderingErrorList;
		private bool colorIndexAvailable;
		/// <summary>
		/// Passed unchanged to GraphicSoftMask.DisconnectControl and GraphicShading.UpdateBitmap.
		/// </summary>
		private int renderingOptions;
		/// <summary>
		/// When null, AttachDockingPane treats every marked-content property as visible.
		/// </summary>
		private PdfCosDictionary optionalContentConfig;
		/// <summary>
		/// None switches off all marked-content visibility tracking in HandleOperator and makes
		/// IsLayerVisible return true.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// Holds one entry per open marked-content sequence while layerRenderTarget is not None.
		/// The top entry is the effective visibility inside the innermost open sequence.
		/// </summary>
		private Stack<bool> visibilityStack;
		/// <summary>
		/// Gates painting, shadings, XObjects, inline images and text. It is the AND of every
		/// enclosing BDC visibility, and after EMC it drops back to the stack top, or to true.
		/// </summary>
		private bool contentVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer of 64 values filled by ChangeToolbox and AllocateResource. Only indices
		/// 2, 3 and 4 are read; they hold thousandths of text space units and keep their contents
		/// from one glyph to the next.
		/// </summary>
		private double[] widths;
		/// <summary>
		/// The path under construction. Path operators append to it, and every painting or end-path
		/// operator clears it through ResetCurrentPath. ShowGlyph also hands this same object to
		/// RegisterDialog.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Set by W and W* to the very same object as currentPath, so a clip must be applied before
		/// ResetCurrentPath clears that object. Null means no clip is pending.
		/// </summary>
		private ExtensibleGraphicPath clippingPath;
		private PdfFillMode clippingFillMode;
		/// <summary>
		/// Only read and written through DeleteDialog in this class. The second constructor seeds
		/// it from the inherited state's ClipDepth.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counts BeginText operators; each new text object stores the new count in RegisterWindow.
		/// The second constructor starts from the inherited RegisterWindow, so numbering continues
		/// where the outer stream left off.
		/// </summary>
		private int textObjectCount;
		/// <summary>
		/// Passed to every image decode, for XObjects and inline images alike; exposed through
		/// CloneBookmark.
		/// </summary>
		protected PdfImageDecoderContext decoderContext;
		/// <summary>
		/// Chooses, for every error path in this class, whether to throw, to record in
		/// renderingErrorList, or both.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// lockHeader is not invoked here but is handed to ImageScope when a font program is built.
		/// The remaining internal fields down to valuesToken are invoked as operators are handled,
		/// each with the top graphics state and whatever path, image, pattern or stream the
		/// operator supplies.
		/// </summary>
		internal PdfFontSubstitution lockHeader;
		internal TemplateSet dataCount;
		internal StreamLayout versionHeader;
		internal ReferenceSet generatorAvailable;
		internal DriveConverter propStoreInitialized;
		internal MenuItemFactory previousColor;
		internal ProjectDictionary idCache;
		internal VectorHelper uriCount;
		internal ProcessSettings parentUri;
		internal ImageQueue rootMessage;
		internal AspectResolver queryToken;
		internal AspectResolver logMap;
		internal ImageDesigner messageAvailable;
		internal XmlFileDesigner nextUrl;
		internal DeploymentManager valuesToken;
		private Dictionary<string, PdfColorSpace> colorSpaceDict;
		/// <summary>
		/// Font programs keyed by a fixed prefix plus the font resource name; private to this
		/// instance, so the same resource name always yields the first program built for it here.
		/// </summary>
		private Dictionary<string, object> fontCache;
		/// <summary>
		/// Shared by reference with the caller and keyed by the font dictionary's original object
		/// number, so other instances handed the same dictionary reuse its program.
		/// </summary>
		private Dictionary<long, object> fontObjectCache;
		
		/// <summary>
		/// Builds a parser for a stream that starts from a fresh rendering state with zero clip
		/// depth and text count. A supplied path is reused after ProcessTeltanex is called on it;
		/// otherwise a new path is created.
		/// </summary>
		internal PageManager( Dictionary<long, object> fontObjects, int pageIndex, List<PdfRenderingError> renderingErrorList, byte[] data, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentConfig, bool colorIndexAvailable, int renderingOptions )
			: base( null, data )
		{
			instanceId = System.Guid.NewGuid().ToString();
			// Replaces the inherited top state with a PdfRenderingGraphicsState, because handlers
			// cast graphicsState.Peek() with as and would get null from a plain PdfGraphicsState.
			graphicsState.Pop();
			graphicsState.Push( new PdfRenderingGraphicsState() );
			
			if ( path == null )
				this.currentPath = new ExtensibleGraphicPath();
			else
			{
				this.currentPath = path;
				this.currentPath.ProcessTeltanex();
			}
			
			colorSpaceDict = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			fontObjectCache = fontObjects;
			widths = new double[64];
			clipDepth = 0;
			textObjectCount = 0;
			// Default mode: errors about operators and graphics-state restores are recorded and
			// then thrown, while missing XObjects, image data and fonts are only recorded.
			// TestComponent can change the mode before parsing.
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			
			this.pageIndex = pageIndex;
			this.renderingErrorList = renderingErrorList;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentConfig = optionalContentConfig;
			// An empty stack with contentVisible true means content outside any marked-content
			// sequence is drawn.
			this.visibilityStack = new Stack<bool>();
			this.contentVisible = true;
			this.colorIndexAvailable = colorIndexAvailable;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderingOptions = renderingOptions;
		}
		
		/// <summary>
		/// Builds a parser that continues from an existing state. The top state comes from
		/// AcquireGraphicsState, updated from graphicsStateElement, and clip depth and text object
		/// count carry over from that element.
		/// </summary>
		internal PageManager( PdfRenderingGraphicsState graphicsStateElement, Dictionary<long, object> fontObjects, int pageIndex, List<PdfRenderingError> renderingErrorList, byte[] data, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentConfig, bool colorIndexAvailable, int renderingOptions )
			: base( null, graphicsStateElement, data )
		{
			// Must be created before AcquireGraphicsState is called below, because that method
			// reads graphicsStatePool.Count and would throw on null.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			instanceId = System.Guid.NewGuid().ToString();
			graphicsState.Pop();
			// Swaps the base class's initial top state for a PdfRenderingGraphicsState derived
			// from graphicsStateElement, so handler casts succeed.
			graphicsState.Push( AcquireGraphicsState( graphicsStateElement ) );
			
			if ( path == null )
				this.currentPath = new ExtensibleGraphicPath();
			else
			{
				this.currentPath = path;
				this.currentPath.ProcessTeltanex();
			}
			colorSpaceDict = new Dictionary<string, PdfColorSpace>();
			fontCache = new Dictionary<string, object>();
			fontObjectCache = fontObjects;
			widths = new double[64];
			clipDepth = graphicsStateElement.ClipDepth;
			textObjectCount = graphicsStateElement.RegisterWindow;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			
			this.pageIndex = pageIndex;
			this.renderingErrorList = renderingErrorList;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentConfig = optionalContentConfig;
			this.visibilityStack = new Stack<bool>();
			this.contentVisible = true;
			this.colorIndexAvailable = colorIndexAvailable;
			this.renderingOptions = renderingOptions;
		}

		/// <summary>
		/// Lets the caller read or set clipDepth around parsing.
		/// </summary>
		internal int DeleteDialog
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		/// <summary>
		/// Exposes the running BeginText count, so a caller can hand it on to the next parser.
		/// </summary>
		internal int FormatEditor
		{
			get { return textObjectCount; }
			set { textObjectCount = value; }
		}

		/// <summary>
		/// Lets the caller set the context that every image decode in this class uses.
		/// </summary>
		internal PdfImageDecoderContext CloneBookmark
		{
			get { return decoderContext; }
			set { decoderContext = value; }
		}

		/// <summary>
		/// Sets errorHandling; changing it mid-stream affects only errors raised afterwards.
		/// </summary>
		internal PdfRenderingErrorHandling TestComponent
		{
			get { return errorHandling; }
			set { errorHandling = value; }
		}
		
		/// <summary>
		/// Returns a state for a push. When the pool is non-empty it reuses the most recently
		/// pooled object; otherwise it allocates a new one. In both cases it calls
		/// UpdateFromGraphicsState with the source before returning. Because each PopGraphicsState
		/// refills the pool, a long run of save/restore pairs keeps cycling a few objects.
		/// </summary>
		private PdfRenderingGraphicsState AcquireGraphicsState( PdfRenderingGraphicsState graphicsStateElement )
		{
			PdfRenderingGraphicsState pdfRenderingGraphicsState;
			
			if ( graphicsStatePool.Count == 0 )
				pdfRenderingGraphicsState = new PdfRenderingGraphicsState();
			else
				pdfRenderingGraphicsState = graphicsStatePool.Pop();
			
			pdfRenderingGraphicsState.UpdateFromGraphicsState( graphicsStateElement );
			
			return pdfRenderingGraphicsState;
		}
		
		/// <summary>
		/// Ends the current path: drops any pending clip, then calls ViewFunction on currentPath.
		/// Since clippingPath is the same object as currentPath, painting handlers apply the clip
		/// first and call this last.
		/// </summary>
		private void ResetCurrentPath()
		{
			clippingPath = null;
			currentPath.ViewFunction();
		}
		
		/// <summary>
		/// Numeric operands are read from doubleOperands index 1 upward; index 0 appears only in
		/// the invalid-operator message. An invalid operator takes only the error path. Otherwise
		/// the marked-content switch runs first and then the if-chain, so marked-content operators
		/// also pass through the chain without matching anything.
		/// </summary>
		public override void HandleOperator( PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors )
		{
			if ( !IsValidOperator( op, doubleOperands, objectOperands ) )
			{
				// The message is built from the operator, its first numeric slot and the count of
				// object operands.
				string str = string.Format( ProjectOptions.HideConnection( 27691 ), op, doubleOperands[0], objectOperands.Count );
				
				// The two Throw modes raise at once without recording. Every other mode records
				// the error first. The two Ignore modes without Continue then throw the recorded
				// message, while the AndContinue modes return normally.
				if ( errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
					errorHandling == PdfRenderingErrorHandling.ThrowException )
				{
					throw new PdfInvalidPageContentException( str );
				}
				
				var invalidOperatorRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, str );
				
				renderingErrorList.Add( invalidOperatorRenderingError );
				
				if ( errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
					errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
				{
					throw new PdfInvalidPageContentException( invalidOperatorRenderingError.Message );
				}
			}
			else
			{
				switch ( op )
				{
					case PdfContentStreamOperatorType.BeginMarkedContentWithPropertyList:
						// Only a BDC whose tag name equals a fixed string and whose second operand
						// names a property resource can hide content. Any other form, such as an
						// inline property dictionary or a missing resource, counts as visible.
						if ( layerRenderTarget != PdfLayerRenderTarget.None )
						{
							bool visible = true;
							
							if ( objectOperands.Count > 1 )
							{
								PdfCosName firstToken = objectOperands[0] as PdfCosName;
								
								if ( firstToken != null )
								{
									if ( firstToken.Value == ProjectOptions.HideConnection( 27901 ) )
									{
										PdfCosName propToken = objectOperands[1] as PdfCosName;
										
										if ( propToken != null )
										{
											var optionalContentProperties = ( context as PdfContentStreamContainer ).GetPropertyResource( propToken );
											
											if ( optionalContentProperties != null )
											{
												visible = AttachDockingPane( optionalContentProperties, layerRenderTarget );
											}
										}
									}
								}
							}
							
							// Visibility can only narrow inside nesting. If an outer sequence is
							// hidden, contentVisible is false, and an inner BDC whose group is
							// visible computes true && false, so its content stays hidden.
							contentVisible = visible && contentVisible;
							visibilityStack.Push( contentVisible );
						}
						break;
					
					case PdfContentStreamOperatorType.BeginMarkedContent:
						if ( layerRenderTarget != PdfLayerRenderTarget.None )
						{
							// A BMC carries no properties, so it repeats the enclosing visibility
							// and leaves contentVisible unchanged. Its entry keeps the stack in
							// step with the matching EMC.
							bool visible = ( visibilityStack.Count > 0 ) ? visibilityStack.Peek() : true;
							
							visibilityStack.Push( visible );
						}
						break;
					
					case PdfContentStreamOperatorType.EndMarkedContent:
						if ( layerRenderTarget != PdfLayerRenderTarget.None )
						{
							// An EMC with an empty stack is tolerated. Afterwards visibility comes
							// from the new top, or becomes true once no sequence remains open.
							if ( visibilityStack.Count > 0 )
							{
								bool popped = visibilityStack.Pop();
							}
							
							contentVisible = ( visibilityStack.Count > 0 ) ? visibilityStack.Peek() : true;
						}
						break;
						
					default:
						break;
				}
				
				// A save pushes a new state derived from the current top and then passes that new
				// top to previousColor.
				if ( op == PdfContentStreamOperatorType.PushGraphicsState ||
					op == PdfContentStreamOperatorType.PushGraphicsStateIfRequired )
				{
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					graphicsState.Push( AcquireGraphicsState( pdfGraphicsState as PdfRenderingGraphicsState ) );
					
					previousColor.Invoke( graphicsState.Peek() as PdfRenderingGraphicsState );
				}
				else if ( op == PdfContentStreamOperatorType.PopGraphicsState )
				{
					// Any clip set by W or W* but not yet applied by a painting operator is
					// discarded on restore, even when the restore itself fails.
					clippingPath = null;
					
					// The bottom state is never popped. A restore with only one state left is
					// handled like an invalid operator: the Throw modes raise at once, and the
					// other modes record the error, with the two non-continue Ignore modes then
					// throwing.
					if ( graphicsState.Count > 1 )
					{
						PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
						
						// The popped object goes to the pool for the next push, and the newly
						// exposed top is passed to idCache.
						PdfGraphicsState popped = graphicsState.Pop();
						graphicsStatePool.Push( pdfGraphicsState as PdfRenderingGraphicsState );
						
						pdfGraphicsState = graphicsState.Peek();
						idCache.Invoke( pdfGraphicsState as PdfRenderingGraphicsState );
					}
					else
					{
						if ( errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors ||
							errorHandling == PdfRenderingErrorHandling.ThrowException )
						{
							throw new PdfInvalidPageContentException( ProjectOptions.HideConnection( 27908 ) );
						}
						
						var stackUnderflowRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, ProjectOptions.HideConnection( 27908 ) );
						
						renderingErrorList.Add( stackUnderflowRenderingError );
						
						if ( errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors ||
							errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
						{
							throw new PdfInvalidPageContentException( stackUnderflowRenderingError.Message );
						}
					}
				}
				else if ( op == PdfContentStreamOperatorType.SetGraphicsStateParameters )
				{
					// Operand 0 names a graphics state parameter resource, which is merged into
					// the top state.
					var tag = objectOperands[0] as PdfCosName;
					
					ApplyGraphicsStateParameters( tag, graphicsState.Peek() );
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColorSpace )
				{
					var tag = objectOperands[0] as PdfCosName;
					
					// SaveBookmark receives the stroking color space name; the fill side below
					// uses ConnectNode.
					SaveBookmark( tag );
				}
				else if ( op == PdfContentStreamOperatorType.SetFillingColorSpace )
				{
					var tag = objectOperands[0] as PdfCosName;
					
					ConnectNode( tag );
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColor )
				{
					// Copies as many numbers as the stroke color space has components, starting at
					// slot 1. For example, with three components doubleOperands[1], [2] and [3]
					// become a freshly allocated StrokeColor.
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.StrokeColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColorOrPattern )
				{
					// With no stroke color space set, this operator changes nothing.
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					if ( pdfGraphicsState.StrokeColorSpace != null )
					{
						// In a pattern color space, object operand 0 names the pattern resource,
						// and its string form is stored as StrokeColorSpaceID before the lookup.
						if ( pdfGraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern )
						{
							( pdfGraphicsState as PdfRenderingGraphicsState ).StrokeColorSpaceID = objectOperands[0].ToString();
							
							PdfCosDictionary patternResource = ( context as PdfContentStreamContainer ).GetPatternResource( objectOperands[0] as PdfCosName );
							
							if ( patternResource != null )
							{
								// PatternType defaults to 0 when absent; 0 matches neither branch,
								// so only the ID is set.
								int patternType = (int)patternResource.GetKeyValueAsNumber( PdfNames.PatternType, 0 );
								
								if ( patternType == 1 )		// tiling pattern
								{
									// PaintType defaults to 1. Only PaintType 2 takes color
									// components, and exactly four are copied from slot 1.
									if ( (int)patternResource.GetKeyValueAsNumber( PdfNames.PaintType, 1 ) == 2 )
									{
										double[] components = new double[4];
										Array.Copy( doubleOperands, 1, components, 0, components.Length );
										
										pdfGraphicsState.StrokeColor = components;
									}
									
									// nextUrl receives the pattern, the state, true for stroking
									// and the ancestor set.
									nextUrl.Invoke( patternResource, pdfGraphicsState as PdfRenderingGraphicsState, true, ancestors );
								}
								else if ( patternType == 2 )	// shading pattern
								{
									( pdfGraphicsState as PdfRenderingGraphicsState ).StrokePattern = new GraphicPattern();
									( pdfGraphicsState as PdfRenderingGraphicsState ).StrokePattern.Shading = CreateShading( pdfGraphicsState, patternResource );
								}
							}
						}
						else
						{
							// A plain color space takes the same component copy as
							// SetStrokingColor.
							double[] components = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
							Array.Copy( doubleOperands, 1, components, 0, components.Length );
							
							pdfGraphicsState.StrokeColor = components;
						}
					}
				}
				else if ( op == PdfContentStreamOperatorType.SetFillColor )
				{
					// Fill counterpart of SetStrokingColor: the component count comes from
					// FillColorSpace.
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.FillColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetFillColorOrPattern )
				{
					// Mirrors the stroking pattern case above, but writes FillColorSpaceID,
					// FillColor and FillPattern and passes false to nextUrl.
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					if ( pdfGraphicsState.FillColorSpace != null )
					{
						if ( pdfGraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern )
						{
							( pdfGraphicsState as PdfRenderingGraphicsState ).FillColorSpaceID = objectOperands[0].ToString();
							
							PdfCosDictionary patternResource = ( context as PdfContentStreamContainer ).GetPatternResource( objectOperands[0] as PdfCosName );
							
							if ( patternResource != null )
							{
								int patternType = (int)patternResource.GetKeyValueAsNumber( PdfNames.PatternType, 0 );
								
								if ( patternType == 1 )		// tiling pattern
								{
									if ( (int)patternResource.GetKeyValueAsNumber( PdfNames.PaintType, 1 ) == 2 )
									{
										double[] components = new double[4];
										Array.Copy( doubleOperands, 1, components, 0, components.Length );
										
										pdfGraphicsState.FillColor = components;
									}
									
									nextUrl.Invoke( patternResource, pdfGraphicsState as PdfRenderingGraphicsState, false, ancestors );
								}
								else if ( patternType == 2 )	// shading pattern
								{
									( pdfGraphicsState as PdfRenderingGraphicsState ).FillPattern = new GraphicPattern();
									( pdfGraphicsState as PdfRenderingGraphicsState ).FillPattern.Shading = CreateShading( pdfGraphicsState, patternResource );
								}
							}
						}
						else
						{
							double[] components = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
							Array.Copy( doubleOperands, 1, components, 0, components.Length );
							
							pdfGraphicsState.FillColor = components;
						}
					}
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColorSpaceRGB )
				{
					// The color space is switched first, so ColorComponentCount below is read from
					// whatever space SaveBookmark leaves on the state rather than from the
					// previous one.
					SaveBookmark( PdfNames.DeviceRGB );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.StrokeColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetFillingColorSpaceRGB )
				{
					// Same ordering as the stroking RGB case, with ConnectNode setting the fill
					// space.
					ConnectNode( PdfNames.DeviceRGB );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.FillColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColorSpaceCMYK )
				{
					// CMYK stroking follows the RGB pattern: switch space, then copy the
					// components.
					SaveBookmark( PdfNames.DeviceCMYK );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.StrokeColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetFillingColorSpaceCMYK )
				{
					// CMYK fill follows the same switch-then-copy order.
					ConnectNode( PdfNames.DeviceCMYK );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.FillColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetStrokingColorSpaceGray )
				{
					// Gray stroking, again switching the space before reading its component count.
					SaveBookmark( PdfNames.DeviceGray );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.StrokeColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.StrokeColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.SetFillingColorSpaceGray )
				{
					// Gray fill, switching the space before reading its component count.
					ConnectNode( PdfNames.DeviceGray );
					
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					double[] components = new double[pdfGraphicsState.FillColorSpace.ColorComponentCount];
					Array.Copy( doubleOperands, 1, components, 0, components.Length );
					
					pdfGraphicsState.FillColor = components;
				}
				else if ( op == PdfContentStreamOperatorType.ModifyCTM )
				{
					// The six operands form a matrix that is multiplied into the top state's CTM
					// in place, with flag false. Because the result lives on the top state, a
					// later restore discards it.
					PdfMatrix modifyMatrix = new PdfMatrix( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
					
					graphicsState.Peek().CTM.Multiply( modifyMatrix, false );
				}
				else if ( op == PdfContentStreamOperatorType.MoveTo )
				{
					// ResolveSelection takes the moveto point; ListMethod, used for lineto below,
					// takes each further point.
					currentPath.ResolveSelection( doubleOperands[1],doubleOperands[2] );
				}
				else if ( op == PdfContentStreamOperatorType.LineTo )
				{
					currentPath.ListMethod( doubleOperands[1], doubleOperands[2] );
				}
				else if ( op == PdfContentStreamOperatorType.AppendRectangle )
				{
					// Traced for x 10, y 20, width 100, height 50: the corners are (10,20),
					// (110,20), (110,70) and (10,70). FindFunction then closes the subpath, and
					// DisposeAddin is called with the start point (10,20).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					
					currentPath.ResolveSelection( x, y );
					currentPath.ListMethod( x + width, y );
					currentPath.ListMethod( x + width, y + height );
					currentPath.ListMethod( x, y + height );
					currentPath.FindFunction();
					currentPath.DisposeAddin( x, y );
				}
				else if ( op == PdfContentStreamOperatorType.Curveto )
				{
					// Six operands, two control points and an end point, are passed to
					// SaveSolution in order.
					currentPath.SaveSolution( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
				}
				else if ( op == PdfContentStreamOperatorType.CurvetoReplicateInitialPoint )
				{
					// Four operands are passed to InsertTemplate; the final-point variant below
					// uses AttachSolution.
					currentPath.InsertTemplate( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] );
				}
				else if ( op == PdfContentStreamOperatorType.CurvetoReplicateFinalPoint )
				{
					currentPath.AttachSolution( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4] );
				}
				else if ( op == PdfContentStreamOperatorType.ClosePath )
				{
					// FindFunction is the same call the close-and-paint operators make before
					// painting.
					currentPath.FindFunction();
				}
				else if ( op == PdfContentStreamOperatorType.PathPaintEndNoop )
				{
					// This operator paints nothing, but it applies a pending clip through
					// propStoreInitialized with flag false. Unlike the painting operators, it does
					// so without checking contentVisible.
					if ( clippingPath != null )
					{
						propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
						clippingPath = null;
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.SetLineWidth )
				{
					// Line width is stored as given; no range is enforced here.
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetLineJoinStyle )
				{
					// The operand is truncated to int and cast to the enum, so values outside the
					// enum are stored as they are.
					graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetLineCapStyle )
				{
					// Line cap is truncated and cast in the same way as line join above.
					graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetLineDashPattern )
				{
					PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
					
					pdfGraphicsState.DashPhase = doubleOperands[1];
					// Slot 1 is the phase, and object operand 0 is the dash array, converted to
					// doubles by TemplateToken.GenerateActivity.
					pdfGraphicsState.DashPattern = TemplateToken.GenerateActivity( objectOperands[0] as PdfCosArray );
				}
				else if ( op == PdfContentStreamOperatorType.StrokePath )
				{
					// The path is stroked by dataCount before the pending clip is applied. When
					// content is hidden, both steps are skipped, but ResetCurrentPath still runs,
					// so the path and any pending clip are discarded either way.
					if ( contentVisible )
					{
						dataCount.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.CloseAndStrokePath )
				{
					if ( contentVisible )
					{
						// Closes the subpath before stroking; when hidden, the close is skipped
						// together with the stroke.
						currentPath.FindFunction();
						dataCount.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.FillPathNonZeroWinding )
				{
					if ( contentVisible )
					{
						// versionHeader fills with the given rule; the fill-and-stroke operators
						// below use generatorAvailable instead.
						versionHeader.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.FillPathEvenOddRule )
				{
					if ( contentVisible )
					{
						// Even-odd counterpart of the nonzero fill above.
						versionHeader.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.CloseFillAndStrokePathNonZeroWinding )
				{
					if ( contentVisible )
					{
						// Closes the subpath, then fills and strokes with nonzero winding in one
						// generatorAvailable call.
						currentPath.FindFunction();
						generatorAvailable.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.CloseFillAndStrokePathEvenOddRule )
				{
					if ( contentVisible )
					{
						// Closes the subpath, then fills and strokes with the even-odd rule.
						currentPath.FindFunction();
						generatorAvailable.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.FillAndStrokePathNonZeroWinding )
				{
					if ( contentVisible )
					{
						// Fill and stroke without closing, using nonzero winding.
						generatorAvailable.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.FillAndStrokePathEvenOddRule )
				{
					if ( contentVisible )
					{
						// Fill and stroke without closing, using the even-odd rule.
						generatorAvailable.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.FillPathNonZeroWindingObsolete )
				{
					if ( contentVisible )
					{
						// Handled exactly like the current nonzero fill operator.
						versionHeader.Invoke( currentPath, graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.NonZeroWinding, false );
						
						if ( clippingPath != null )
						{
							propStoreInitialized.Invoke( clippingPath, graphicsState.Peek() as PdfRenderingGraphicsState, clippingFillMode, false );
							clippingPath = null;
						}
					}
					ResetCurrentPath();
				}
				else if ( op == PdfContentStreamOperatorType.SetClippingPathNonZeroWinding )
				{
					// A path of exactly two points whose operator at OperatorsStart is 0 returns
					// without touching any pending clip. Otherwise the current path becomes the
					// pending clip, applied at the next painting or end-path operator.
					if ( currentPath.PointsCount == 2 )
					{
						if ( currentPath.Operators[currentPath.OperatorsStart] == 0 )
							return;
					}
					
					clippingPath = currentPath;
					clippingFillMode = PdfFillMode.NonZeroWinding;
				}
				else if ( op == PdfContentStreamOperatorType.SetClippingPathEvenOddRule )
				{
					// Same two-point test as the nonzero clip, recording even-odd as the fill mode
					// instead.
					if ( currentPath.PointsCount == 2 )
					{
						if ( currentPath.Operators[currentPath.OperatorsStart] == 0 )
							return;
					}
					
					clippingPath = currentPath;
					clippingFillMode = PdfFillMode.EvenOdd;
				}
				else if ( op == PdfContentStreamOperatorType.PaintShading )
				{
					// Object operand 0 names a shading resource; through CreateShading, a plain
					// shading captures the current CTM.
					if ( contentVisible )
					{
						PdfCosName tag = objectOperands[0] as PdfCosName;
						GraphicShading graphicShading = CreateShading( graphicsState.Peek(), tag );
						
						uriCount.Invoke( graphicShading, graphicsState.Peek() as PdfRenderingGraphicsState );
					}
				}
				else if ( op == PdfContentStreamOperatorType.InvokeXObject )
				{
					// Hidden XObjects return before any resource lookup, so they produce no errors
					// either.
					if ( !contentVisible )
						return;
					
					PdfCosName tag = objectOperands[0] as PdfCosName;
					PdfCosObject nameObject = ( context as PdfContentStreamContainer ).GetXObjectResource( tag );
					
					if ( nameObject != null )
					{
						// A resource that is not a stream is thrown or recorded according to
						// errorHandling, and the XObject is then skipped.
						PdfCosStream pdfCosStream = nameObject as PdfCosStream;
						
						if ( pdfCosStream == null )
						{
							switch ( errorHandling )
							{
								// ThrowExceptionForAnyErrors throws. Every other listed mode
								// records the error, and only IgnoreAllErrors then throws as well.
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( ProjectOptions.HideConnection( 28038 ) + tag.Value + ProjectOptions.HideConnection( 28055 ) );
								
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var invalidObjectRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidObjectType, ProjectOptions.HideConnection( 28038 ) + tag.Value + ProjectOptions.HideConnection( 28055 ) );
									
									renderingErrorList.Add( invalidObjectRenderingError );
									
									if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
										throw new PdfInvalidDataException( invalidObjectRenderingError.Message );
									
									break;
							}
							
							return;
						}
						
						// An absent or empty stream body is reported, but processing continues to
						// the subtype check below.
						if ( pdfCosStream.InternalStream == null || pdfCosStream.InternalStream.Length == 0 )
						{
							switch ( errorHandling )
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException( ProjectOptions.HideConnection( 28102 ) + tag.Value );
								
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									var missingDataRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ProjectOptions.HideConnection( 28102 ) + tag.Value );
									
									renderingErrorList.Add( missingDataRenderingError );
									
									if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
										throw new PdfInvalidDataException( missingDataRenderingError.Message );
									
									break;
							}
						}
						
						PdfCosName subType = pdfCosStream[PdfNames.Subtype] as PdfCosName;
						
						// Without a Subtype name, the XObject is ignored without any error.
						if (subType == null)
							return;
						
						if ( subType.Value == ProjectOptions.HideConnection( 28153 ) )
						{
							// The subtype matched here is decoded with decoderContext. Image masks
							// go to logMap on a surface built with true; all other images go to
							// queryToken.
							PdfVisualImage pdfImage = PdfImageDecoder.Decode( pdfCosStream, true, true, false, decoderContext );
							
							if ( pdfImage != null && pdfImage.ImageStream != null )
							{
								if (pdfImage.IsImageMask == true)
									logMap.Invoke( new GraphicImage( new ImageRenderingSurface( pdfImage, true ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
								else
									queryToken.Invoke( new GraphicImage( new ImageRenderingSurface( pdfImage, false ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
							}
							else
							{
								// A failed or empty decode is reported with the same mode rules as
								// a missing object.
								switch ( errorHandling )
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException( ProjectOptions.HideConnection( 28166 ) + tag.Value + ProjectOptions.HideConnection( 28201 ) );
									
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										var missingDataRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ProjectOptions.HideConnection( 28166 ) + tag.Value + ProjectOptions.HideConnection( 28201 ) );
										
										renderingErrorList.Add( missingDataRenderingError );
										
										if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
											throw new PdfInvalidDataException( missingDataRenderingError.Message );
										
										break;
								}
							}
						}
						else if (subType.Value == ProjectOptions.HideConnection( 28244 ) )
						{
							// parent is required below for inherited resources
							pdfCosStream[PdfNames.Parent] = ( context as PdfContentStreamContainer ).ContentStreamContainer;
							
							// messageAvailable receives the form stream, the current state, false
							// and the ancestor set. Parent is set just before the call and removed
							// just after it, so the stream dictionary is left as it was.
							messageAvailable.Invoke( pdfCosStream, graphicsState.Peek() as PdfRenderingGraphicsState, false, ancestors );
							
							pdfCosStream[PdfNames.Parent] = null; // remove parent
						}
					}
					else
					{
						// A name with no XObject resource is reported under the same mode rules as
						// the other XObject errors.
						switch ( errorHandling )
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException( ProjectOptions.HideConnection( 28038 ) + tag.Value + ProjectOptions.HideConnection( 28255 ) );
							
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var missingObjectRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingObject, ProjectOptions.HideConnection( 28038 ) + tag.Value + ProjectOptions.HideConnection( 28255 ) );
								
								renderingErrorList.Add( missingObjectRenderingError );
								
								if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									throw new PdfInvalidDataException( missingObjectRenderingError.Message );
								
								break;
						}
					}
				}
				else if ( op == PdfContentStreamOperatorType.BeginInlineImage )
				{
					// The inline image is read and decoded before the visibility test, so a hidden
					// inline image is decoded but not drawn.
					PdfVisualImage pdfImage = HandleInlineImage( context as PdfContentStreamContainer, null, true, decoderContext );
					if ( !contentVisible )
						return;
					
					if ( pdfImage != null && pdfImage.ImageStream != null )
					{
						if (pdfImage.IsImageMask == true)
							logMap.Invoke( new GraphicImage( new ImageRenderingSurface( pdfImage, true ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
						else
							queryToken.Invoke( new GraphicImage( new ImageRenderingSurface( pdfImage, false ) ), graphicsState.Peek() as PdfRenderingGraphicsState );
					}
					else
					{
						// A failed inline decode is reported with the same mode rules as a failed
						// XObject image.
						switch ( errorHandling )
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException( ProjectOptions.HideConnection( 28294 ) );
							
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								var missingDataRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingImageData, ProjectOptions.HideConnection( 28294 ) );
								
								renderingErrorList.Add( missingDataRenderingError );
								
								if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors )
									throw new PdfInvalidDataException( missingDataRenderingError.Message );
								
								break;
						}
					}
				}
				else if ( op == PdfContentStreamOperatorType.BeginText )
				{
					// Starts a text object. The counter increments and is stored on the state; Tm
					// and Tlm become one shared identity matrix, and JoinSelection, the running
					// glyph position, becomes a separate identity matrix.
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					textObjectCount++;
					pdfGraphicsState.RegisterWindow = textObjectCount;
					pdfGraphicsState.Tm = new PdfMatrix();
					pdfGraphicsState.Tlm = pdfGraphicsState.Tm;
					pdfGraphicsState.JoinSelection = new PdfMatrix();
				}
				else if ( op == PdfContentStreamOperatorType.EndText )
				{
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					
					// A text clip gathered in RebuildDomain during the text object is applied here
					// with nonzero winding and flag true, then cleared.
					if ( pdfGraphicsState.RebuildDomain != null )
					{
						propStoreInitialized.Invoke( pdfGraphicsState.RebuildDomain, pdfGraphicsState, PdfFillMode.NonZeroWinding, true );
						pdfGraphicsState.RebuildDomain = null;
					}
				}
				else if ( op == PdfContentStreamOperatorType.ModifyTextMatrix )
				{
					// Tm and Tlm receive the same new matrix object, while JoinSelection gets its
					// own copy, so glyph advances do not move the line start.
					PdfMatrix pdfMatrix = new PdfMatrix( doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6] );
					
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					
					pdfGraphicsState.Tm = pdfMatrix;
					pdfGraphicsState.Tlm = pdfMatrix;
					pdfGraphicsState.JoinSelection = new PdfMatrix( pdfMatrix );
				}
				else if ( op == PdfContentStreamOperatorType.SetRenderingMode )
				{
					// The mode operand is truncated and cast to the enum without a range check.
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetHorizontalScaling )
				{
					// Converts percent to a factor: an operand of 150 stores 1.5, which scales
					// glyph widths and horizontal advances.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
				else if ( op == PdfContentStreamOperatorType.SetTextRise )
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetCharacterSpacing )
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetWordSpacing )
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.SetLeading )
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if ( op == PdfContentStreamOperatorType.MoveTextPosition )
				{
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					
					// Tlm is translated in place, then Tm and JoinSelection each get fresh copies,
					// so later glyph advances leave Tlm at the line start.
					pdfGraphicsState.Tlm.Translate( doubleOperands[1], doubleOperands[2] );
					pdfGraphicsState.Tm = new PdfMatrix( pdfGraphicsState.Tlm );
					
					pdfGraphicsState.JoinSelection = new PdfMatrix( pdfGraphicsState.Tlm );
				}
				else if ( op == PdfContentStreamOperatorType.MoveTextPositionAndSetLeading )
				{
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					
					// Leading is set to the negated vertical offset before moving. For example, an
					// offset of 0, -14 stores 14, so a later next-line operator moves down by 14.
					pdfGraphicsState.TextLeading = -doubleOperands[2];
					pdfGraphicsState.Tlm.Translate( doubleOperands[1], doubleOperands[2] );
					pdfGraphicsState.Tm = new PdfMatrix( pdfGraphicsState.Tlm );
					
					pdfGraphicsState.JoinSelection = new PdfMatrix( pdfGraphicsState.Tlm );
				}
				else if ( op == PdfContentStreamOperatorType.MoveToStartOfNextLine )
				{
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					
					// Moves the line start down by the current leading; a negative leading moves
					// it up.
					pdfGraphicsState.Tlm.Translate( 0, -pdfGraphicsState.TextLeading );
					pdfGraphicsState.Tm = new PdfMatrix( pdfGraphicsState.Tlm );
					
					pdfGraphicsState.JoinSelection = new PdfMatrix( pdfGraphicsState.Tlm );
				}
				else if ( op == PdfContentStreamOperatorType.SetTextFontAndSize )
				{
					// LoadFont may return null. The state then has no font program, and
					// ShowTextOperand draws nothing until another font is selected.
					PdfCosName tag = objectOperands[0] as PdfCosName;
					double doubleValue = doubleOperands[1];
					
					PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
					pdfGraphicsState.HideBookmark = LoadFont( pdfGraphicsState, tag );
					pdfGraphicsState.FontSize = doubleValue;
				}
				else if ( op == PdfContentStreamOperatorType.ShowText ||
					op == PdfContentStreamOperatorType.ShowTextWithGlyphPositioning )
				{
					// Both single-string and array operands go through ShowTextOperand, which
					// tells them apart by object type.
					if ( contentVisible )
						ShowTextOperand( objectOperands[0] );
				}
				else if ( op == PdfContentStreamOperatorType.MoveNextLineAndShowText )
				{
					if ( contentVisible )
					{
						// Moves to the next line exactly as the next-line operator does, then
						// shows operand 0 from the new line start.
						PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
						
						pdfGraphicsState.Tlm.Translate( 0, -pdfGraphicsState.TextLeading );
						pdfGraphicsState.Tm = new PdfMatrix( pdfGraphicsState.Tlm );
						
						pdfGraphicsState.JoinSelection = new PdfMatrix( pdfGraphicsState.Tlm );
						
						ShowTextOperand( objectOperands[0] );
					}
				}
				else if ( op == PdfContentStreamOperatorType.MoveNextLineAndShowTextUsingWordAndCharacterSpacing )
				{
					if ( contentVisible )
					{
						PdfRenderingGraphicsState pdfGraphicsState = graphicsState.Peek() as PdfRenderingGraphicsState;
						
						// Slot 1 sets word spacing and slot 2 sets character spacing; both stay on
						// the state after this operator.
						pdfGraphicsState.WordSpacing = doubleOperands[1];
						pdfGraphicsState.CharacterSpacing = doubleOperands[2];
						
						pdfGraphicsState.Tlm.Translate( 0, -pdfGraphicsState.TextLeading );
						pdfGraphicsState.Tm = new PdfMatrix( pdfGraphicsState.Tlm );
						
						pdfGraphicsState.JoinSelection = new PdfMatrix( pdfGraphicsState.Tlm );
						
						ShowTextOperand( objectOperands[0] );
					}
				}
				else if ( Enum.IsDefined( typeof( PdfContentStreamOperatorType ), op ) == false )
				{
					string invalidPageContentToken = ProjectOptions.HideConnection( 28379 );
					
					switch ( errorHandling )
					{

						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						case PdfRenderingErrorHandling.ThrowException:
							throw new PdfInvalidPageContentException( invalidPageContentToken );
						
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							var invalidPageContentTokenRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.InvalidPageContentToken, invalidPageContentToken );
							
							renderingErrorList.Add( invalidPageContentTokenRenderingError );
							
							// The two non-continue Ignore modes throw after recording; the
							// AndContinue modes keep parsing.
							if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors )
								throw new PdfInvalidPageContentException( invalidPageContentToken );
							
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Nothing is held back for the end of parsing, because every operator's output has already
		/// been passed to the callbacks.
		/// </summary>
		public override void HandleEndParsing()
		{
		}
		
		/// <summary>
		/// Merges a named parameter dictionary into the given state. If the resource is missing,
		/// nothing changes.
		/// </summary>
		private void ApplyGraphicsStateParameters( PdfCosName tag, PdfGraphicsState graphicsState )
		{
			PdfCosDictionary pdfCosDictionary = ( context as PdfContentStreamContainer).GetGraphicsStateResource( tag );
			
			if ( pdfCosDictionary != null )
			{
				// Each key falls back to the state's current value, so keys absent from the
				// dictionary leave those settings as they were.
				graphicsState.LineWidth = pdfCosDictionary.GetKeyValueAsNumber( PdfNames.LW, graphicsState.LineWidth );
				
				graphicsState.LineCap = (PdfLineCap)(int)pdfCosDictionary.GetKeyValueAsNumber( PdfNames.LC, (int)graphicsState.LineCap );
				graphicsState.LineJoin = (PdfLineJoin)(int)pdfCosDictionary.GetKeyValueAsNumber( PdfNames.LJ, (int)graphicsState.LineJoin );
				
				graphicsState.MiterLimit = pdfCosDictionary.GetKeyValueAsNumber( PdfNames.ML, graphicsState.MiterLimit );
				
				graphicsState.FillAlpha = pdfCosDictionary.GetKeyValueAsNumber( PdfNames.ca, graphicsState.FillAlpha );
				graphicsState.StrokeAlpha = pdfCosDictionary.GetKeyValueAsNumber( PdfNames.CA, graphicsState.StrokeAlpha );
				
				// A soft mask dictionary is turned into UpdateProject with renderingOptions.
				PdfCosDictionary softMaskDict = pdfCosDictionary[PdfNames.SMask] as PdfCosDictionary;
				
				if ( softMaskDict != null )
				{
					( graphicsState as PdfRenderingGraphicsState ).UpdateProject = GraphicSoftMask.DisconnectControl( softMaskDict, renderingOptions );
				}
				else
				{
					// A name-valued SMask equal to a fixed string clears the soft mask; any other
					// name leaves it unchanged.
					PdfCosName softMaskName = pdfCosDictionary[PdfNames.SMask] as PdfCosName;
					
					if ( softMaskName != null )
					{
						if (softMaskName.Value == ProjectOptions.HideConnection( 28452 ))
						{
							( graphicsState as PdfRenderingGraphicsState ).UpdateProject = null;
						}
					}
				}

				// parentUri sees the state after the line, alpha and mask updates but before the
				// blend mode is parsed.
				parentUri.Invoke( graphicsState as PdfRenderingGraphicsState );
				
				try
				{
					// A missing BM yields a default string, and one other specific value is mapped
					// to that same default. The first character is then dropped and the rest is
					// parsed case-insensitively as a PdfBlendMode. Any parse failure is swallowed,
					// which keeps the previous BlendMode and skips rootMessage.
					string blendModeString = pdfCosDictionary.GetKeyValueAsString( PdfNames.BM, ProjectOptions.HideConnection( 28463 ) );
					
					if ( blendModeString == ProjectOptions.HideConnection( 28478 ) )
						blendModeString = ProjectOptions.HideConnection( 28463 );
					
					graphicsState.BlendMode = (PdfBlendMode)Enum.Parse( typeof( PdfBlendMode ), blendModeString.Substring( 1 ), true );
					rootMessage.Invoke( graphicsState as PdfRenderingGraphicsState );
				}
				catch
				{
				}
			}
		}
		
		/// <summary>
		/// Looks up the named shading resource; a name with no resource gives null from the
		/// overload below.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState graphicsState, PdfCosName colorSpaceName )
		{
			PdfCosDictionary pdfShadingDictionary = ( context as PdfContentStreamContainer ).GetShadingResource( colorSpaceName );
			
			return CreateShading( graphicsState, pdfShadingDictionary );
		}
		
		/// <summary>
		/// Accepts either a shading dictionary or a shading pattern dictionary, telling them apart
		/// by whether PatternType is present.
		/// </summary>
		private GraphicShading CreateShading( PdfGraphicsState graphicsState, PdfCosDictionary pdfShadingDictionary )
		{
			GraphicShading graphicShading = null;
			
			PdfMatrix patternMatrix = null;
			
			if (pdfShadingDictionary != null)
			{
				if ( pdfShadingDictionary[PdfNames.PatternType] != null )
				{
					PdfCosArray matrixArray = pdfShadingDictionary[PdfNames.Matrix] as PdfCosArray;
					
					if ( matrixArray != null )
					{
						// The Matrix array must yield at least six numbers to fill the pattern
						// matrix.
						double[] components = TemplateToken.GenerateActivity( matrixArray );
						patternMatrix = new PdfMatrix( components[0], components[1], components[2], components[3], components[4], components[5] );
					}
					
					// From here on, the pattern's Shading entry is used; a pattern without one
					// returns null.
					pdfShadingDictionary = pdfShadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}
					
				if ( pdfShadingDictionary != null )
				{
					// UpdateBitmap builds the shading with renderingOptions; a null result is
					// returned as is.
					graphicShading = GraphicShading.UpdateBitmap( pdfShadingDictionary, renderingOptions );
				}
			}
			
			if ( graphicShading != null )
			{
				// With a pattern matrix, Matrix and CTM both refer to that one matrix object, and
				// the page CTM is ignored. A plain shading gets an identity Matrix and a copy of
				// the current CTM, so later CTM changes do not alter it.
				if ( patternMatrix != null )
				{
					// pattern shading
					graphicShading.Matrix = patternMatrix;
					graphicShading.CTM = patternMatrix;
				}
				else
				{
					graphicShading.Matrix = new PdfMatrix();
					graphicShading.CTM = new PdfMatrix( graphicsState.CTM );
				}
			}
			
			return graphicShading;
		}
		
		/// <summary>
		/// Resolves a font resource name to a font program. It looks first in the per-instance name
		/// cache, then in the shared object-number cache, and otherwise builds a program chosen by
		/// Subtype, CharProcs or DescendantFonts. A missing resource is reported and replaced by a
		/// substitute dictionary, so text can still be laid out.
		/// </summary>
		private ServerConverter LoadFont( PdfGraphicsState graphicsState, PdfCosName fontResourceName )
		{
			string cacheKey = ProjectOptions.HideConnection( 28518 ) + fontResourceName.Value;
			long uniqueGeneratorFontObjectNumber = 0;
			
			PdfCosDictionary fontDictionary 
				= ( context as PdfContentStreamContainer ).GetFontResource( fontResourceName );
			
			if ( fontDictionary == null )
			{
				// Missing fonts follow the same mode rules as missing XObjects: only
				// ThrowExceptionForAnyErrors and IgnoreAllErrors throw.
				string message = ProjectOptions.HideConnection( 28523 ) + fontResourceName.Value
					+ ProjectOptions.HideConnection( 28534 );

				switch ( errorHandling )
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException( message );
					
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						var missingObjectRenderingError = new PdfRenderingError( pageIndex, PdfRenderingErrorType.MissingObject, message );
						
						renderingErrorList.Add( missingObjectRenderingError );
						
						if ( errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors ) 
							throw new PdfInvalidPageContentException( message );
						
						break;
				}
				
				// Builds a substitute Type1 dictionary with WinAnsiEncoding and a fixed BaseFont
				// name. Its object number stays 0, so it is cached only under the resource name.
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				
				fontDictionary[PdfNames.BaseFont] = new PdfCosName( ProjectOptions.HideConnection( 28567 ) );
			}
			else
			{
				// Only a PdfCosDictionaryContainer carries OriginalObjectNumber; any other
				// dictionary type leaves the number at 0 and skips the shared cache.
				PdfCosDictionaryContainer pdfDictionaryContainer = fontDictionary as PdfCosDictionaryContainer;
				
				if ( pdfDictionaryContainer != null )
					uniqueGeneratorFontObjectNumber = pdfDictionaryContainer.OriginalObjectNumber;
			}
			
			// Set before the cache lookup, so even a cached program leaves FontDictionary matching
			// the current resource; ShowGlyph reads BaseFont from it.
			graphicsState.FontDictionary = fontDictionary;
			
			ServerConverter pdfFontProgram = null;
			
			if ( fontCache.ContainsKey( cacheKey ) )
			{
				pdfFontProgram = (ServerConverter)fontCache[cacheKey];
			}
			else
			{
				// The shared cache is consulted only for a nonzero object number, since 0 marks a
				// dictionary without one.
				if ( uniqueGeneratorFontObjectNumber != 0 && fontObjectCache.ContainsKey( uniqueGeneratorFontObjectNumber ) )
				{
					pdfFontProgram = (ServerConverter)fontObjectCache[uniqueGeneratorFontObjectNumber];
				}
				else
				{
					// Five specific Subtype strings are checked. The first uses GenerateActivity
					// with lockHeader, the fifth uses ConnectToolbox without it, and the three in
					// between, as well as any unmatched subtype, use CleanFunction.
					PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
					PdfCosObject descendantFontsObject = fontDictionary[PdfNames.DescendantFonts];
					PdfCosObject charProcsObject = fontDictionary[PdfNames.CharProcs];
					
					if ( subtype != null )
					{
						if ( subtype.Value == ProjectOptions.HideConnection( 28588 ) )
						{
							pdfFontProgram = ImageScope.GenerateActivity( fontDictionary, lockHeader );
						}
						else if ( subtype.Value == ProjectOptions.HideConnection( 28601 ) )
						{
							pdfFontProgram = ImageScope.CleanFunction( fontDictionary, lockHeader );
						}
						else if ( subtype.Value == ProjectOptions.HideConnection( 28614 ) )
						{
							pdfFontProgram = ImageScope.CleanFunction( fontDictionary, lockHeader );
						}
						else if ( subtype.Value == ProjectOptions.HideConnection( 28631 ) )
						{
							pdfFontProgram = ImageScope.CleanFunction( fontDictionary, lockHeader );
						}
						else if ( subtype.Value == ProjectOptions.HideConnection( 28650 ) )
						{
							pdfFontProgram = ImageScope.ConnectToolbox( fontDictionary );
						}
						else
						{
							pdfFontProgram = ImageScope.CleanFunction( fontDictionary, lockHeader );
						}
					}
					else if ( charProcsObject != null )
					{
						pdfFontProgram = ImageScope.ConnectToolbox( fontDictionary );
					}
					else if ( descendantFontsObject != null )
					{
						pdfFontProgram = ImageScope.GenerateActivity( fontDictionary, lockHeader );
					}
					else
					{
						pdfFontProgram = ImageScope.CleanFunction( fontDictionary, lockHeader );
					}
					
					// Null results are not cached, so a font that fails to build is tried again
					// each time it is selected.
					if ( pdfFontProgram != null )
					{
						fontCache[cacheKey] = pdfFontProgram;
						
						if ( uniqueGeneratorFontObjectNumber != 0 )
							fontObjectCache[uniqueGeneratorFontObjectNumber] = pdfFontProgram;
					}
				}
			}
			
			return pdfFontProgram;
		}
		
		/// <summary>
		/// Lays out one show operand into a new glyph list on the state and hands the state to
		/// valuesToken. Without a font program it returns before touching the list, so the previous
		/// list stays on the state.
		/// </summary>
		private void ShowTextOperand( PdfCosObject textOperand )
		{
			PdfRenderingGraphicsState graphicsState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			
			if ( graphicsState.HideBookmark == null )
				return;
			
			graphicsState.TestImage = new List<GlyphDisplayContext>();
			
			if ( textOperand.Type == PdfCosObjectType.Array )
			{
				PdfCosArray pdfArray = textOperand as PdfCosArray;
				
				for ( int ix = 0; ix < pdfArray.Length; ix++ )
				{
					if ( pdfArray[ix].Type == PdfCosObjectType.String )
					{
						ShowString( graphicsState, ( pdfArray[ix] as PdfCosString ) );
					}
					else if ( pdfArray[ix].Type == PdfCosObjectType.Number )
					{
						// Array numbers are thousandths of text space units and move against the
						// writing direction. For example, 250 at font size 12 gives an offset of
						// -3, which AdvanceGlyphPosition then applies.
						AdvanceGlyphPosition( graphicsState, -( ( pdfArray[ix] as PdfCosNumber ).Value * graphicsState.FontSize * 0.001 ) );
					}
				}
			}
			else if ( textOperand.Type == PdfCosObjectType.String )
			{
				PdfCosString pdfString = textOperand as PdfCosString;
				
				ShowString( graphicsState, pdfString );
			}
			
			// valuesToken receives the state with the finished glyph list, and ProcessTeltanex is
			// then called on currentPath, the object ShowGlyph hands to RegisterDialog. Any other
			// operand type yields an empty list that is still passed on.
			valuesToken.Invoke( graphicsState );
			currentPath.ProcessTeltanex();
		}
		
		/// <summary>
		/// Walks the string's bytes one character code at a time, placing a glyph for each code
		/// that maps to a non-negative value and adding word spacing after a single-byte space.
		/// </summary>
		private void ShowString( PdfRenderingGraphicsState graphicsState, PdfCosString text )
		{
			byte[] bytes = text.BinaryValue;
			
			int charOffset = 0;
			int charLength = 0;
			int returned = 0;
			
			int fontGlyphIndex = -1;
			
			while ( charOffset < bytes.Length )
			{
				// DisableEditor decodes one code at charOffset and reports the bytes it consumed
				// through returned. PrintToolbar maps that code to the value ShowGlyph receives as
				// charCode.
				charLength = graphicsState.HideBookmark.DeleteDeployment.DisableEditor( bytes, charOffset, out returned);
				
				fontGlyphIndex = graphicsState.HideBookmark.DeleteDeployment.PrintToolbar( charLength );
				
				// A negative value skips the glyph and its advance, but word spacing below can
				// still apply.
				if (fontGlyphIndex >= 0 ) // should be - 1 if not defined
				{
					ShowGlyph( graphicsState, fontGlyphIndex );
				}

				// Word spacing applies only to a one-byte code 32, so a multi-byte code equal to
				// 32 gets none. It is added after the glyph's own advance.
				if ( charLength == 32 && returned == 1 ) // The single-byte code 32 is, by special dispensation, the standard space character
				{
					AdvanceGlyphPosition( graphicsState, graphicsState.WordSpacing );
				}
				
				// The loop advances by returned, so it ends only if DisableEditor reports at least
				// one byte per code.
				charOffset = charOffset + returned;
			}
		}
		
		/// <summary>
		/// Moves the running glyph position by offset: along x, scaled by HorizontalScaling, when
		/// BatchBuildAction is true, and along y, unscaled, otherwise. For example, an offset of -3
		/// with scaling 1.5 moves x by -4.5.
		/// </summary>
		private void AdvanceGlyphPosition( PdfRenderingGraphicsState graphicsState, double offset )
		{
			if (graphicsState.HideBookmark.BatchBuildAction == true)
			{
				graphicsState.JoinSelection.Translate( offset * graphicsState.HorizontalScaling, 0 );
			}
			else
			{
				graphicsState.JoinSelection.Translate( 0, offset );
			}
		}
		
		/// <summary>
		/// Places one glyph at the running position JoinSelection, appends it to the state's glyph
		/// list with its vector outline when one is built, and then advances JoinSelection by the
		/// glyph width plus character spacing.
		/// </summary>
		private void ShowGlyph( PdfRenderingGraphicsState graphicsState, int charCode )
		{
			// The effect is that of a temporary concatenation of the text matrix (Tm) 
			// with a text space transformation matrix.
			
			// (Section 5.3.3 Text Space Details)
			
			PdfMatrix Trise = new PdfMatrix( graphicsState.FontSize * graphicsState.HorizontalScaling, 0, 0, graphicsState.FontSize, 0, graphicsState.TextRise );
			
			// SaveXmlFile turns the incoming code into the glyph index stored on the display
			// context and passed to RegisterDialog.
			int fontGlyphIndex = graphicsState.HideBookmark.SaveXmlFile( charCode );

			PdfMatrix glyphBreakOffsetMatrix = null;
			
			// When BatchBuildAction is false, the position before the origin shift is saved, and
			// JoinSelection moves back by the origin read from widths[3] and widths[4]. Those
			// values are in thousandths and multiplied by the font size: an origin of 500, 880 at
			// size 10 shifts by -5, -8.8.
			if ( graphicsState.HideBookmark.BatchBuildAction == false )
			{
				glyphBreakOffsetMatrix = new PdfMatrix( graphicsState.JoinSelection );
				
				graphicsState.HideBookmark.ChangeToolbox( charCode, this.widths );
				
				double hOrigin = this.widths[3] * 0.001;
				double vOrigin = this.widths[4] * 0.001;
				
				double originX = hOrigin * graphicsState.FontSize;
				double originY = vOrigin * graphicsState.FontSize;
				
				graphicsState.JoinSelection.Translate( -originX, -originY );
			}
			
			// A copy of the shifted position is multiplied by Trise; the translation of the result
			// is where this glyph is placed.
			PdfMatrix glyphOffsetMatrix = new PdfMatrix( graphicsState.JoinSelection );
			
			glyphOffsetMatrix.Multiply( Trise );
			
			// The first glyph of each show operand sets SplitToolbox to its matrix with the
			// translation zeroed, leaving the scale and rotation shared by the run.
			if ( graphicsState.TestImage.Count == 0 )
			{
				graphicsState.SplitToolbox = new PdfMatrix( glyphOffsetMatrix );
				graphicsState.SplitToolbox.TX = 0;
				graphicsState.SplitToolbox.TY = 0;
			}
			
			GlyphDisplayContext pdfGlyphWithPosition = new GlyphDisplayContext();
			pdfGlyphWithPosition.GlyphIndex = fontGlyphIndex;
			pdfGlyphWithPosition.X = glyphOffsetMatrix.TX;
			pdfGlyphWithPosition.Y = glyphOffsetMatrix.TY;
			
			graphicsState.TestImage.Add( pdfGlyphWithPosition );
			
			// AllocateResource refills widths. widths[2] is the width handed to RegisterDialog
			// and, in the horizontal case, the advance below.
			bool widthsFound = graphicsState.HideBookmark.AllocateResource( charCode, this.widths );
			
			double glyphWidth = this.widths[2];
			
			GlyphDefinition pdfGlyph;
			
			// A vector glyph is built unless the font's ConnectToolbox kind equals
			// SymbolStack.colorAvailable, or the code is 32 mapped to index 0 in an encoding whose
			// FindFunction equals a fixed string. Skipped glyphs get no VectorGlyph but still
			// advance.
			if ( graphicsState.HideBookmark.OrderConnection.ConnectToolbox.BatchBuildToolbox != SymbolStack.colorAvailable
				&& !( charCode == 32 && fontGlyphIndex == 0
					&& graphicsState.HideBookmark.DeleteDeployment.FindFunction == ProjectOptions.HideConnection( 28663 ) ) )
			{
				// For one specific BaseFont, the width passed to RegisterDialog is forced to 0,
				// while the advance below still uses widths[2].
				if ( graphicsState.FontDictionary.GetKeyValueAsString( PdfNames.BaseFont, "" ) == ProjectOptions.HideConnection( 28696 ) )
				{
					glyphWidth = 0;
				}
				
				currentPath.ProcessTeltanex();
				
				pdfGlyph = graphicsState.HideBookmark.OrderConnection.ConnectToolbox.RegisterDialog( fontGlyphIndex, graphicsState.HideBookmark, glyphWidth, currentPath );
				
				pdfGlyphWithPosition.VectorGlyph = pdfGlyph;
			}

			// glyph displacement
			
			if ( graphicsState.HideBookmark.BatchBuildAction == true )
			{
				// Horizontal advance: the width in thousandths times the size, plus character
				// spacing, all times the scaling factor. For example, width 500, size 12, spacing
				// 0.5 and scaling 1 give 6.5.
				double RhX = ( this.widths[2] * 0.001 * graphicsState.FontSize + graphicsState.CharacterSpacing ) * graphicsState.HorizontalScaling;

				graphicsState.JoinSelection.Translate( RhX, 0 );
			}
			else
			{
				// ChangeToolbox refills widths first, so widths[2] here is its value.
				// JoinSelection is set back to the position saved before the origin shift and
				// moved along y by width times size plus character spacing, without horizontal
				// scaling.
				graphicsState.HideBookmark.ChangeToolbox( charCode, this.widths );
				
				double RhY = this.widths[2] * 0.001 * graphicsState.FontSize + graphicsState.CharacterSpacing;

				graphicsState.JoinSelection = glyphBreakOffsetMatrix;

				graphicsState.JoinSelection.Translate( 0, RhY );
			}
		}
		
		/// <summary>
		/// Decides whether a marked-content property resource is visible for the given target. With
		/// no optional content configuration, or a Type matching neither fixed string, the result
		/// is true.
		/// </summary>
		internal bool AttachDockingPane( PdfCosDictionary pdfPropertyResource, PdfLayerRenderTarget whereToRender )
		{
			bool visible = true;
			
			// without optional content configuration the content is visible
			
			if ( optionalContentConfig != null )
			{
				string typeString = pdfPropertyResource.GetKeyValueAsString( PdfNames.Type, "" );
				
				// A Type equal to the first fixed string is a single group, decided by
				// IsLayerVisible.
				if ( typeString == ProjectOptions.HideConnection( 28711 ) )
				{
					visible = IsLayerVisible( pdfPropertyResource, whereToRender );
				}
				else if ( typeString == ProjectOptions.HideConnection( 28720 ) )
				{
					// Otherwise the resource is a membership dictionary whose OCGs entry lists the
					// groups to combine.
					PdfCosArray optionalContent = pdfPropertyResource[PdfNames.OCGs] as PdfCosArray;
					
					if (optionalContent == null)
					{
						// A single dictionary under OCGs is wrapped in a one-element array, so
						// both forms share the loop below.
						PdfCosDictionary optionalContentDict = pdfPropertyResource[PdfNames.OCGs] as PdfCosDictionary;
						
						if ( optionalContentDict != null )
						{
							optionalContent = new PdfCosArray();
							optionalContent.Add( optionalContentDict );
						}
					}
					
					// Without OCGs in either form, the content stays visible.
					if (optionalContent != null)
					{
						bool[] visibles = new bool[optionalContent.Length];
						
						for ( int iy = 0; iy < optionalContent.Length; iy++ )
						{
							visibles[iy] = IsLayerVisible( optionalContent[iy] as PdfCosDictionary, whereToRender );
						}
						
						// The policy key defaults to the second branch's string, so a membership
						// dictionary without one is visible when any group is. The branches, in
						// order, mean all visible, any visible, none visible and not all visible.
						// Groups that are visible and hidden give false, true, false and true; an
						// empty list gives true, false, true and false. Any other policy string
						// leaves visible true.
						string visibilityPolicy = pdfPropertyResource.GetKeyValueAsString( PdfNames.P, ProjectOptions.HideConnection( 28731 ) );
						
						if ( visibilityPolicy == ProjectOptions.HideConnection( 28744 ) )
						{
							visible = true;
							
							for ( int iy = 0; iy < visibles.Length; iy++ )
							{
								visible &= visibles[iy];
							}
						}
						else if ( visibilityPolicy == ProjectOptions.HideConnection( 28731 ) )
						{
							visible = false;
							
							for ( int iy = 0; iy < visibles.Length; iy++ )
							{
								visible |= visibles[iy];
							}
						}
						else if ( visibilityPolicy == ProjectOptions.HideConnection( 28757 ) )
						{
							visible = false;
							
							for ( int iy = 0; iy < visibles.Length; iy++ )
							{
								visible |= visibles[iy];
							}
							
							visible = !visible;
						}
						else if ( visibilityPolicy == ProjectOptions.HideConnection( 28772 ) )
						{
							visible = true;
							
							for ( int iy = 0; iy < visibles.Length; iy++ )
							{
								visible &= visibles[iy];
							}
							
							visible = !visible;
						}
					}
				}
			}
			
			return visible;
		}
		
		/// <summary>
		/// Works out one group's visibility from a custom start value, then the usage view state,
		/// then the usage entry for the target, each later one overriding the earlier when it holds
		/// one of two fixed strings.
		/// </summary>
		private bool IsLayerVisible( PdfCosDictionary optionalContentGroup, PdfLayerRenderTarget layerRenderTarget )
		{
			if (layerRenderTarget == PdfLayerRenderTarget.None)
				return true;
			
			// Starts visible only when the custom ViewState key equals a fixed string; otherwise
			// the group is hidden unless a usage entry overrides it.
			bool visible = optionalContentGroup.GetKeyValueAsString( PdfCustomNames.ViewState, "" ) == ProjectOptions.HideConnection( 28787 );
			
			PdfCosDictionary optionalContentUsageDict = optionalContentGroup[PdfNames.Usage] as PdfCosDictionary;
			
			if ( optionalContentUsageDict != null )
			{
				PdfCosDictionary optionalContentUsageviewDict = optionalContentUsageDict[PdfNames.View] as PdfCosDictionary;
				
				if ( optionalContentUsageviewDict != null )
				{
					// Only two fixed values override the start value; any other view state leaves
					// it unchanged.
					string viewState = optionalContentUsageviewDict.GetKeyValueAsString( PdfNames.ViewState, "" );
					
					if ( viewState == ProjectOptions.HideConnection( 28787 ) )
					{
						visible = true;
					}
					else if ( viewState == ProjectOptions.HideConnection( 28794 ) )
					{
						visible = false;
					}
				}
				
				
				// For Print and Export, the matching usage entry overrides the view state, so the
				// target-specific setting wins.
				switch ( layerRenderTarget )
				{
					case PdfLayerRenderTarget.Print:
						
						PdfCosDictionary optionalContentUsagePrintDict = optionalContentUsageDict[PdfNames.Print] as PdfCosDictionary;
						
						if ( optionalContentUsagePrintDict != null )
						{
							string printState = optionalContentUsagePrintDict.GetKeyValueAsString( PdfNames.PrintState, "" );
							
							if ( printState == ProjectOptions.HideConnection( 28787 ) )
							{
								visible = true;
							}
							else if ( printState == ProjectOptions.HideConnection( 28794 ) )
							{
								visible = false;
							}
						}
						
						break;
					
					case PdfLayerRenderTarget.Export:
						
						PdfCosDictionary optionalContentUsageExportDict = optionalContentUsageDict[PdfNames.Export] as PdfCosDictionary;
						
						if ( optionalContentUsageExportDict != null )
						{
							string exportState = optionalContentUsageExportDict.GetKeyValueAsString( PdfNames.ExportState, "" );
			
							if ( exportState == ProjectOptions.HideConnection( 28787 ) )
							{
								visible = true;
							}
							else if ( exportState == ProjectOptions.HideConnection( 28794 ) )
							{
								visible = false;
							}
						}
						
						break;
						
					// Any other target uses only the start value and the view state.
					default:
						break;
				}
			}
			
			return visible;
		}
	}
}
