/*
 * Interprets a PDF page content stream one operator at a time. It keeps a stack of
 * PdfRenderingGraphicsState objects, the path being built and a pending clip, and passes finished
 * paths, clips, images, shadings, forms and glyph runs to delegate fields that its owner assigns.
 * HandleOperator is the single entry point; painting operators call the delegates first and then
 * rewind the path, while save and restore copy and recycle state objects through a pool.
 * Marked-content operators keep a visibility stack that gates every painting step, fonts are
 * resolved through a private name cache and a caller-supplied object-number cache, and text is
 * laid out glyph by glyph by moving a matrix held in the top state. Every problem is either
 * recorded in the shared error list, thrown, or both, depending on the error-handling mode.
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



namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ConfigInfo : PdfContentParser
	{
		/// <summary>
		/// Stamped on every PdfRenderingError this parser creates.
		/// </summary>
		private int pageNumber;
		/// <summary>
		/// Holds the states popped by a restore; AcquireGraphicsState reuses them, so a save that
		/// follows a restore gets back the same object instead of a new allocation.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Supplied by the caller and only ever appended to; an error stays in the list even when
		/// an exception is thrown right after it is added.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
	
		
		
		/// <summary>
		/// Decides in ResetPath whether each painting operator leaves behind a freshly allocated
		/// path or rewinds the same path object in place.
		/// </summary>
		private bool createNewPaths;
		/// <summary>
		/// Passed unchanged to GraphicSoftMask.SelectNode and GraphicShading.ExtractAddin.
		/// </summary>
		private int renderingFlags;
		/// <summary>
		/// When null, DeleteResource returns true for every property list, so marked content never
		/// hides anything.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// With NoRendering, the three marked-content operators are ignored and isContentVisible
		/// stays true; Print and Export choose which usage entry IsGroupVisible consults.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// Holds one entry per open marked-content section: the visibility in force inside it; the
		/// end operator pops an entry and takes visibility from the new top, or true when the stack
		/// is empty.
		/// </summary>
		private Stack<bool> markedContentVisibility;
		/// <summary>
		/// Gates every painting, image, shading and text-showing branch; path construction and
		/// state changes still run while it is false.
		/// </summary>
		private bool isContentVisible;
		/// <summary>
		/// A new GUID string, different for each instance.
		/// </summary>
		private string parserId;
		/// <summary>
		/// Scratch buffer that the font's metric calls fill in ShowGlyph; only entries 2, 3 and 4
		/// are read, and each call overwrites earlier values.
		/// </summary>
		private double[] glyphMetrics;
		
		/// <summary>
		/// The path the construction operators append to; Moveto and AppendRectangle overwrite the
		/// points of its DisableDevice item, instead of appending, when that item already has the
		/// move command 1.
		/// </summary>
		private MivaFen.Rendering.Core.GraphicPath currentPath;
		/// <summary>
		/// A move item with two zeroed coordinates that ResetPath reuses when createNewPaths is
		/// false; it makes a reset path report PointCount 2, which the clip operators treat as
		/// empty.
		/// </summary>
		private MivaFen.Rendering.Core.GraphicPathItem initialPathItem;
		
		
		
		/// <summary>
		/// Set by the clip operators, but it takes effect only when the next painting or end-path
		/// operator hands it to valuesHandle; a restore and ResetPath both drop it.
		/// </summary>
		private MivaFen.Rendering.Core.GraphicPath clippingPath;
		/// <summary>
		/// The fill rule recorded together with clippingPath and passed with it to valuesHandle.
		/// </summary>
		private PdfFillMode clippingFillMode;
		/// <summary>
		/// Exposed through DeleteForm; the second constructor starts it from
		/// initialState.ClipDepth.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Increased by each begin-text operator and written into the top state's ListStream; the
		/// second constructor continues from initialState.ListStream.
		/// </summary>
		private int textObjectCounter;
		
	
		
		/// <summary>
		/// Passed to every image decode, for both XObject and inline images.
		/// </summary>
		protected PdfImageDecoderContext imageDecoderContext;
		/// <summary>
		/// Both constructors start it at IgnorePageContentErrors. In that mode, bad operands, extra
		/// restores and unknown operators are recorded and then thrown, while missing XObjects,
		/// image data and fonts are only recorded.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;

			
        
        /// <summary>
        /// Passed to BookmarkLoader for every font load in LoadFont that takes a substitution
        /// argument.
        /// </summary>
        internal PdfFontSubstitution activeId;
        /// <summary>
        /// Invoked with the current path and top state for the stroke operators S and s.
        /// </summary>
        internal ResourceEditor nodeMap;
        /// <summary>
        /// Invoked for f, F and f*, with the fill rule chosen by the operator.
        /// </summary>
        internal ComponentManager lastName;
        /// <summary>
        /// Invoked for b, b*, B and B*, with Nonzero or EvenOdd depending on the operator.
        /// </summary>
        internal ContextInfo syncObjectID;
        /// <summary>
        /// Applies clips: it is called with the pending clippingPath after each painting or
        /// end-path operator, and from EndText with the state's ProcessOptions and a last argument
        /// of true.
        /// </summary>
        internal ComponentDictionary valuesHandle;
        /// <summary>
        /// Invoked with the newly pushed state after each save.
        /// </summary>
        internal TemplateTree previousAddress;
        /// <summary>
        /// Invoked with the state that becomes current after a restore pops one.
        /// </summary>
        internal MenuScope parentName;
        /// <summary>
        /// Receives the shading built for the paint-shading operator, together with the top state.
        /// </summary>
        internal ActionCollection lastValues;
        /// <summary>
        /// Invoked after an extended graphics state has been applied and its soft mask updated.
        /// </summary>
        internal IconCollection filterInstance;
        /// <summary>
        /// Invoked only when the blend mode in ApplyExtendedGraphicsState parses without an
        /// exception.
        /// </summary>
        internal PackageHelper activeReason;
        /// <summary>
        /// Receives images whose IsImageMask is false, from both XObjects and inline images.
        /// </summary>
        internal ProjectCollection idAvailable;
        /// <summary>
        /// Receives images whose IsImageMask is true.
        /// </summary>
        internal ProjectCollection urlCollection;
        /// <summary>
        /// Receives form XObject streams while their Parent entry is temporarily set.
        /// </summary>
        internal MenuItemToken propStoreInstance;
        /// <summary>
        /// Receives tiling patterns, with a last argument that is true for stroke and false for
        /// fill.
        /// </summary>
        internal DeploymentDesigner lastPath;
        /// <summary>
        /// Invoked once per text-showing operator, after ShowText has put every glyph of that
        /// operator into the state's AttachBitmap list.
        /// </summary>
        internal TextFileSerializer currentUserData;
		private Dictionary<string, PdfColorSpace> colorSpaceCache;
		/// <summary>
		/// A per-parser cache keyed by a prefix plus the font resource name; LoadFont checks it
		/// first.
		/// </summary>
		private Dictionary<string, object> fontsByName;
		/// <summary>
		/// A cache supplied by the caller and keyed by a font dictionary's original object number;
		/// every parser built with the same dictionary shares its entries.
		/// </summary>
		private Dictionary<long, object> fontsByObjectNumber;
		
		
		/// <summary>
		/// Builds a parser over raw content bytes with a new default state. The state the base
		/// constructor leaves on the stack is popped and replaced with a PdfRenderingGraphicsState,
		/// because the handlers cast the top of the stack to that type.
		/// </summary>
		internal ConfigInfo(Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderingFlags)
			:base(null, contentData)
		{
		    parserId = Guid.NewGuid().ToString();
		    graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			// The initial item is a move with two zeroed coordinates, so a new path counts as
			// empty for the clip test.
			initialPathItem = new GraphicPathItem();
			initialPathItem.ItemCommand = 1;
			initialPathItem.Points = new double[2];
			currentPath = new GraphicPath(initialPathItem);
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontsByName = new Dictionary<string, object>();
			// The dictionary object itself is kept, so fonts added here are seen by other parsers
			// holding the same cache.
			fontsByObjectNumber = fontCache;
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectCounter = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			markedContentVisibility = new Stack<bool>();
			isContentVisible = true;
			this.createNewPaths = createNewPaths;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderingFlags = renderingFlags;
		}
		
		/// <summary>
		/// Builds a parser that starts from an existing state; clip depth and the begin-text count
		/// continue from that state instead of starting at zero.
		/// </summary>
		internal ConfigInfo(PdfRenderingGraphicsState initialState, Dictionary<long, object> fontCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] contentData, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderingFlags)
			:base(null, initialState, contentData)
		{
			// Must be created before AcquireGraphicsState runs a few lines below, because that
			// method reads the pool's Count.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
		    parserId = Guid.NewGuid().ToString();
		    graphicsState.Pop();
			// The pushed state is a different object from initialState, filled in by
			// UpdateFromGraphicsState.
			graphicsState.Push(AcquireGraphicsState(initialState));
			initialPathItem = new GraphicPathItem();
			initialPathItem.ItemCommand = 1;
			initialPathItem.Points = new double[2];
			currentPath = new GraphicPath(initialPathItem);
			colorSpaceCache = new Dictionary<string, PdfColorSpace>();
			fontsByName = new Dictionary<string, object>();
			fontsByObjectNumber = fontCache;
			glyphMetrics = new double[64];
			clipDepth = initialState.ClipDepth;
			textObjectCounter = initialState.ListStream;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			markedContentVisibility = new Stack<bool>();
			this.isContentVisible = true;
			this.createNewPaths = createNewPaths;
			this.renderingFlags = renderingFlags;
		}
		
		/// <summary>
		/// Read-write access to clipDepth for the owner.
		/// </summary>
		internal int DeleteForm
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
		/// Read-write access to textObjectCounter, which counts begin-text operators, including any
		/// starting value taken from initialState.
		/// </summary>
		internal int DisposeConfig
		{
			get
			{
				return textObjectCounter;
			}
			set
			{
				textObjectCounter = value;
			}
		}
		
		
		/// <summary>
		/// Neither constructor assigns this context, so it stays null until set through this
		/// property.
		/// </summary>
		internal PdfImageDecoderContext CopyMenuItem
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
		
		
		/// <summary>
		/// Read on every error path, so a change made during parsing affects only the operators
		/// handled after it.
		/// </summary>
		internal PdfRenderingErrorHandling PublishToolbox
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
		/// Returns a state ready to push: a pooled object if one is available, otherwise a new one,
		/// and in both cases overwritten from source by UpdateFromGraphicsState.
		/// </summary>
		private PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState rgs;
			
			if (graphicsStatePool.Count == 0)
			{
				rgs = new PdfRenderingGraphicsState();
			}
			else
			{
				rgs = graphicsStatePool.Pop();
			}
			
			rgs.UpdateFromGraphicsState(source);
			
			return rgs;
		}
		
		/// <summary>
		/// Puts the current path back to a single moveto item. With createNewPaths the old path
		/// object is left untouched for whoever still holds it. Otherwise the same path object and
		/// initialPathItem are rewound in place, so a path passed to a callback must be finished
		/// with before this runs. Either way a clip still held in clippingPath is dropped.
		/// </summary>
		private void ResetPath()
		{
			clippingPath = null;
			if (createNewPaths)
			{
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 1;
				GraphicPathItem.Points = new double[2];
				currentPath = new GraphicPath(GraphicPathItem);
			}
			else
			{
				currentPath.Start = initialPathItem;
				currentPath.DisableDevice = initialPathItem;
				initialPathItem.Next = null;
				currentPath.PointCount = 2;
				currentPath.OperatorCount = 1;
				currentPath.InsertActivator();
			}
		}
		
		
		/// <summary>
		/// Dispatches one parsed operator. Numeric operands are read from index 1 onward and object
		/// operands from index 0. Operators that pass validation and are defined in the enum but
		/// match no branch below are ignored without any record.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// make sure we have the right number of operands
            // need to do this here otherwise we get exceptions trying to read operands
            if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				// The message is built from the operator, doubleOperands[0] and the object operand
				// count.
				string errorMsg = String.Format(PluginInfo.OpenPath(2065), op, doubleOperands[0], objectOperands.Count);
				
				// Both throw modes throw without recording. Every other mode records the error; of
				// those, only the two non-Continue ignore modes throw afterwards, so only the
				// Continue modes go on to the next operator.
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(errorMsg);
				}
				else
				{
					PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, errorMsg);

					renderingErrors.Add(renderingError);
					
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(renderingError.Message);
					}
				}
				
				return;
			}

			// Visibility for a property-list section is ANDed with the enclosing visibility, so a
			// section nested in a hidden one stays hidden even when its own layer is on.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentWithProperties)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoRendering)
				{
					bool display = true;
					
					// Needs both a tag and a property name. With fewer operands, or a tag that
					// differs from the looked-up string, display stays true and the section simply
					// inherits the enclosing visibility.
					if (objectOperands.Count > 1)
					{
						PdfCosName tag = objectOperands [0] as PdfCosName;
						
						if (tag != null)
						{
							if (tag.Value == PluginInfo.OpenPath(2275))
							{
								PdfCosName propertyName = objectOperands [1] as PdfCosName;
								
								if (propertyName != null)
								{
									// Only named property resources are resolved; an inline
									// dictionary operand fails the PdfCosName cast and leaves
									// display true.
									PdfCosDictionary propertyList = (context as PdfContentStreamContainer).GetPropertyResource(propertyName);
									
									if (propertyList != null)
									{
										display = DeleteResource(propertyList, layerRenderTarget);
									}
								}
							}
						}
					}
					
					// Example: an outer hidden section pushes false; an inner section whose layer
					// is on gives true && false, so false is pushed again and content stays hidden
					// until both sections end.
					isContentVisible = display && isContentVisible;
					markedContentVisibility.Push(isContentVisible);
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoRendering)
				{
					// A plain marked section copies the enclosing visibility, so its matching end
					// pops a balanced entry without changing what is visible.
					bool display = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
					
					markedContentVisibility.Push(display);
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (layerRenderTarget != PdfLayerRenderTarget.NoRendering)
				{
					// An end with an empty stack is tolerated and just resets visibility to true.
					if (markedContentVisibility.Count > 0)
					{
						bool display = markedContentVisibility.Pop();
					}
					
					// Example: with false and false on the stack, the first end leaves false on
					// top; the second end empties the stack and visibility returns to true.
					isContentVisible = markedContentVisibility.Count > 0 ? markedContentVisibility.Peek() : true;
				}
			}
			else if (op == PdfContentStreamOperatorType.GSave 
			       || op == PdfContentStreamOperatorType.GSave2)
			{
				// save the graphics state
				PdfGraphicsState GraphicsState = graphicsState.Peek();

				// Later operators change the new top object; the matching restore pops it and the
				// earlier object becomes current again.
				graphicsState.Push(AcquireGraphicsState(GraphicsState as PdfRenderingGraphicsState));
				
				previousAddress(graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.GRestore)
			{
				// reset the clipping path
				clippingPath = null;

				// The bottom state is never popped; a restore with only one state on the stack is
				// handled as an error instead.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState GraphicsState = graphicsState.Peek();
					
					PdfGraphicsState gs  = graphicsState.Pop();
					
					// The popped object goes back to the pool and may be handed out by the next
					// save, so no caller should keep a reference to it after the restore.
					this.graphicsStatePool.Push(GraphicsState as PdfRenderingGraphicsState);
					
					GraphicsState = graphicsState.Peek();

					parentName(GraphicsState as PdfRenderingGraphicsState);
				}
				else
				{
					// Throw modes throw at once; the other modes record the error, and the two
					// non-Continue ignore modes then throw as well.
					if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(PluginInfo.OpenPath(2282));
					}
					else
					{
						PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, PluginInfo.OpenPath(2282));

						renderingErrors.Add(renderingError);
						
						if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(renderingError.Message);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsStateFromResourceDictionary)
			{
				PdfCosName graphicsStateName = objectOperands[0] as PdfCosName;

				// Parameters from the named extended graphics state are written straight into the
				// current top state rather than into a new one.
				ApplyExtendedGraphicsState(graphicsStateName, graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				//[cs]CS name
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				
				// The stroke side of a colour space change; the fill side goes through
				// IncreaseXmlFile.
				JoinAssistant(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				//[cs]cs name
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

				IncreaseXmlFile(colorSpaceName);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// [c]SC c1 ... cn
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// The component count comes from the current stroke colour space, not from the
				// number of operands; for a three-component space, operands 1 to 3 become the
				// colour.
				double[] colorComponents = new double[GraphicsState.StrokeColorSpace.ColorComponentCount];
				
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorWithPattern)
			{
				// [p]SCN c1 ... cn name    (PDF 1.2 and greater)
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				if (GraphicsState.StrokeColorSpace != null)
				{
					if (GraphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// The pattern name is stored as the colour space ID before the resource
						// lookup, so it is set even when no such pattern resource exists.
						GraphicsState.StrokeColorSpaceID = objectOperands[0].ToString();

						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						
						if (pattern != null)
						{
							// PatternType defaults to 0, so a dictionary without it matches
							// neither branch and leaves the stroke paint unchanged.
							int patternType = (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							
							if (patternType == 1) //tilling pattern
							{
								// PaintType defaults to 1, so only an explicit 2 makes the numeric
								// operands become the colour.
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								
								if (paintType == 2) // uncoloured pattern
								{
									// Exactly four values are copied from index 1, whatever the
									// underlying colour space is.
									double[] complementaryColorComponents = new double[4];
									
									Array.Copy(doubleOperands, 1, complementaryColorComponents, 0, complementaryColorComponents.Length);
									
									GraphicsState.StrokeColor = complementaryColorComponents;
								}
								
								// Called for both paint types; for type 2 the colour is stored
								// first.
								lastPath(pattern, GraphicsState as PdfRenderingGraphicsState, true);
							}
							else if (patternType == 2) //shading pattern
							{
								(GraphicsState as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								
								(GraphicsState as PdfRenderingGraphicsState).StrokePattern.Shading = CreateShading(GraphicsState, pattern);
							} 
						}
					}
					else
					{
						// A non-pattern space gets the same treatment as the plain
						// set-stroke-colour operator.
						double[] colorComponents = new double[GraphicsState.StrokeColorSpace.ColorComponentCount];
						
						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						
						GraphicsState.StrokeColor = colorComponents;
					}
				
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				// [c]sc c1 ... cn
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// Same rule as the stroke side: the component count comes from the current fill
				// colour space.
				double[] colorComponents = new double[GraphicsState.FillColorSpace.ColorComponentCount];
								
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorWithPattern)
			{
				// [p]scn c1 ...cn name    (PDF 1.2 and greater)
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				if (GraphicsState.FillColorSpace != null)
				{
					if (GraphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// Mirrors the stroke branch, with FillColorSpaceID and FillColor in place
						// of the stroke fields.
						GraphicsState.FillColorSpaceID = objectOperands[0].ToString();
						
						PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						
						if (pattern != null)
						{
							int patternType = (int) pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							
							if (patternType == 1) //tilling pattern
							{
								int paintType = (int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								
								if (paintType == 2) // uncoloured pattern
								{
									double[] complementaryColorComponents = new double[4];
									
									Array.Copy(doubleOperands, 1, complementaryColorComponents, 0, complementaryColorComponents.Length);
									
									GraphicsState.FillColor = complementaryColorComponents;
								}
								
								
								
								// The false argument marks the pattern as a fill pattern for the
								// callback.
								lastPath(pattern, GraphicsState as PdfRenderingGraphicsState, false);
							}
							else if (patternType == 2) //shading pattern
							{
								(GraphicsState as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								
								(GraphicsState as PdfRenderingGraphicsState).FillPattern.Shading = CreateShading(GraphicsState, pattern);
							}
						}
					}
					else
					{
						double[] colorComponents = new double[GraphicsState.FillColorSpace.ColorComponentCount];
						
						Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
						
						GraphicsState.FillColor = colorComponents;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorRGB)
			{
				// RG  set RGB color for stroking operations
				// r g b  RG  
				
				JoinAssistant(PdfNames.DeviceRGB);
				// The colour space is switched first, so the component count read next belongs to
				// the device space just set and not to the previous one.
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				double[] colorComponents = new double[GraphicsState.StrokeColorSpace.ColorComponentCount];
				
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorRGB)
			{
				// rg r g b  RG  sc
				
				IncreaseXmlFile(PdfNames.DeviceRGB);
				
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// Counted after the switch to the RGB device space, so operands 1 to 3 become r, g
				// and b.
				double[] colorComponents = new double[GraphicsState.FillColorSpace.ColorComponentCount];
								
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorCMYK)
			{
				// K c m y k  K  set CMYK color for stroking
				// c m y k  K  scn

				JoinAssistant(PdfNames.DeviceCMYK);
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// After the switch to the four-component device space, operands 1 to 4 are copied.
				double[] colorComponents = new double[GraphicsState.StrokeColorSpace.ColorComponentCount];
				
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorCMYK)
			{
				// [k],c m y k  k  set CMYK color for nonstroking operations
				// c m y k  k  sc
				
				IncreaseXmlFile(PdfNames.DeviceCMYK);
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// Same order as the stroke side: switch space, then copy as many operands as it
				// has components.
				double[] colorComponents = new double[GraphicsState.FillColorSpace.ColorComponentCount];
								
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorGray)
			{
				// G gray  G  set gray level for stroking operations
				// gray  G  sc
				
				JoinAssistant(PdfNames.DeviceGray);
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// A single gray operand at index 1 is copied after the switch.
				double[] colorComponents = new double[GraphicsState.StrokeColorSpace.ColorComponentCount];
				
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.StrokeColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorGray)
			{
				// [G],gray  g  set gray level for nonstroking operations
				//gray  g  sc
				
				IncreaseXmlFile(PdfNames.DeviceGray);
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				// Fill gray follows the same pattern as stroke gray, with one component.
				double[] colorComponents = new double[GraphicsState.FillColorSpace.ColorComponentCount];
								
				Array.Copy(doubleOperands, 1, colorComponents, 0, colorComponents.Length);
				
				GraphicsState.FillColor = colorComponents;
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrixToCTM)
			{
				//[q,Q]a b c d e f cm
				PdfGraphicsState GraphicsState = graphicsState.Peek();

				// Operands 1 to 6 are taken as a, b, c, d, e, f in that order.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				GraphicsState.CTM.Multiply(matrix, false); // preppend the matrix for a group of coordinate system transformations
			}
			else if (op == PdfContentStreamOperatorType.Moveto)
			{
				// Consecutive moves collapse: when DisableDevice is already a move, its point is
				// replaced, so "10 10 m 20 20 m" leaves a single move to (20, 20).
				if (currentPath.DisableDevice.ItemCommand == 1)
				{
					currentPath.DisableDevice.Points = new double[]{doubleOperands[1], doubleOperands[2]};
				}
				else
				{
					GraphicPathItem GraphicPathItem = new GraphicPathItem();
					GraphicPathItem.ItemCommand = 1;
					GraphicPathItem.Points = new double[]{doubleOperands[1], doubleOperands[2]};
					
					currentPath.BuildDirectory(GraphicPathItem);
				}
			}
			else if (op == PdfContentStreamOperatorType.Lineto)
			{
				// Command 2 is used for straight segments, with one end point.
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 2;
				GraphicPathItem.Points = new double[]{doubleOperands[1], doubleOperands[2]};
				
				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.AppendRectangle)
			{
				// Example: x 10, y 20, width 30, height 40 gives a move to (10, 20), lines to (40,
				// 20), (40, 60) and (10, 60), a close, and a final move back to (10, 20).
				double x = doubleOperands[1];
				double y = doubleOperands[2];
				double width = doubleOperands[3];
				double height = doubleOperands[4];

				GraphicPathItem GraphicPathItem = null;

				// The same move collapse as Moveto, so a rectangle right after a reset or a move
				// reuses that move item.
				if (currentPath.DisableDevice.ItemCommand == 1)
				{
					currentPath.DisableDevice.Points = new double[]{x, y};
				}
				else
				{
					GraphicPathItem = new GraphicPathItem();
					GraphicPathItem.ItemCommand = 1;
					GraphicPathItem.Points = new double[]{x, y};
					
					currentPath.BuildDirectory(GraphicPathItem);
				}

				GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 2;
				GraphicPathItem.Points = new double[]{x + width, y};

				currentPath.BuildDirectory(GraphicPathItem);
				
				GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 2;
				GraphicPathItem.Points = new double[]{x + width, y + height};
				
				currentPath.BuildDirectory(GraphicPathItem);
				
				GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 2;
				GraphicPathItem.Points = new double[]{x, y + height};
				
				currentPath.BuildDirectory(GraphicPathItem);

				// Command 6 closes the subpath and carries no points.
				GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 6;
				GraphicPathItem.Points = new double[0];
				
				currentPath.BuildDirectory(GraphicPathItem);

				// The trailing move back to the corner starts a new subpath, so a following line
				// operator begins at (x, y).
				GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 1;
				GraphicPathItem.Points = new double[]{x, y};
				
				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo)
			{
				// Command 3 carries six numbers: two control points and the end point.
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 3;
				GraphicPathItem.Points = new double[]{doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]};

				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo1)
			{
				// Command 4 carries four numbers, two points, from operands 1 to 4.
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 4;
				GraphicPathItem.Points = new double[]{doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]};
				
				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.CurveTo2)
			{
				// Command 5 also carries four numbers, two points, read in the same order as
				// command 4.
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 5;
				GraphicPathItem.Points = new double[]{doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]};
				
				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.ClosePath)
			{
				GraphicPathItem GraphicPathItem = new GraphicPathItem();
				GraphicPathItem.ItemCommand = 6;
				GraphicPathItem.Points = new double[0];
				
				// A stand-alone close item with no points, the same item the close-and-paint
				// operators append.
				currentPath.BuildDirectory(GraphicPathItem);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				//n
				
				// reset path
			    if (clippingPath != null)
			    {
			        // With the end-path operator the clip is applied without painting anything,
			        // which is how a clip followed by end-path takes effect.
			        valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
			        
			        clippingPath = null;
			    }
				
				// ResetPath also clears clippingPath, so the assignment above only makes the order
				// explicit.
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				//j
				
				//0 = Miter Joint
				//1 = Round Joint
				//2 = Bevel Joint
				
				graphicsState.Peek().LineJoin = (PdfLineJoin) (int) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				//J
				
				//0 = Butt Cap
				//1 = Round Cap
				//2 = Square Cap
				
				graphicsState.Peek().LineCap = (PdfLineCap) (int) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetDash)
			{
				//d
				
				PdfGraphicsState GraphicsState = graphicsState.Peek();
				
				GraphicsState.DashPhase = doubleOperands[1];
				GraphicsState.DashPattern = TreeNodeContext.OpenPath(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.StrokePath)
			{
				//[W,n,N]S
				
				if (isContentVisible)
				{
					// Paint first, then clip: when paths are rewound in place, clippingPath and
					// currentPath are the same object, so both callbacks must run before
					// ResetPath.
					nodeMap(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
					
					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				// Runs even for hidden content, so a hidden painting operator still discards the
				// path and any pending clip.
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseAndStrokePath)
			{
				//[W,n,N]s
				
				if (isContentVisible)
				{
					// The close item is appended before stroking, so the outline returns to the
					// start of the subpath.
					GraphicPathItem GraphicPathItem = new GraphicPathItem();
					GraphicPathItem.ItemCommand = 6;
					GraphicPathItem.Points = new double[0];
					
					currentPath.BuildDirectory(GraphicPathItem);
					nodeMap(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);

					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillPath1 || op == PdfContentStreamOperatorType.FillPath2)
			{
				//[W,n,N]f and/or [W,n,N]F
				if (isContentVisible)
				{
					// Both f and F use the nonzero rule here.
					lastName(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);

					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				// The path is discarded after every fill, visible or not.
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillPathEvenOddRule)
			{
				//[W,n,N]f*
				if (isContentVisible)
				{
					lastName(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					
					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillPathNoWindingNumberRule)
			{
				//[W,n,N]b
				
				if (isContentVisible)
				{
					GraphicPathItem GraphicPathItem = new GraphicPathItem();
					GraphicPathItem.ItemCommand = 6;
					GraphicPathItem.Points = new double[0];
					
					currentPath.BuildDirectory(GraphicPathItem);
				
					// The close-then-fill-and-stroke operator appends a close item first; the
					// fill-and-stroke operators below pass the path as it is.
					syncObjectID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);

					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.CloseFillPathEvenOddRule)
			{
				//[W,n,N]b*
				
				if (isContentVisible)
				{
					GraphicPathItem GraphicPathItem = new GraphicPathItem();
					GraphicPathItem.ItemCommand = 6;
					GraphicPathItem.Points = new double[0];
					
					currentPath.BuildDirectory(GraphicPathItem);
					
					syncObjectID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					
					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillAndStrokePathNoWindingNumberRule)
			{
				//[W,n,N]B
				
				if (isContentVisible)
				{
					// No close item is added here, unlike the close-then-fill-and-stroke branches
					// above.
					syncObjectID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.Nonzero, false);
					
					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.FillAndStrokePathEvenOddRule)
			{
				//[W,n,N]B*
				if (isContentVisible)
				{
					syncObjectID(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
					
					if (clippingPath != null)
					{
						valuesHandle(clippingPath, (PdfRenderingGraphicsState)graphicsState.Peek(), clippingFillMode, false);
						
						clippingPath = null;
					}
				}
				
				ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.NonzeroClipIntersectPath)
			{
				
				// A path holding only the reset move (PointCount 2 with a move first) is ignored,
				// which keeps any earlier pending clip in place.
				if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == 1)
				{
					return;
				}
				// Only a reference is stored, so the clip takes in any segments added to
				// currentPath before the next painting operator runs.
				clippingPath = currentPath;
				clippingFillMode = PdfFillMode.Nonzero;
			}
			else if (op == PdfContentStreamOperatorType.EvenOddClipIntersectPath)
			{
				if (currentPath.PointCount == 2 && currentPath.Start.ItemCommand == 1)
				{
					return;
				}
				// Same as the nonzero clip, differing only in the recorded fill rule.
				clippingPath = currentPath;
				clippingFillMode = PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.PaintShading)
			{
				//sh
				
				if (isContentVisible)
				{
				    PdfCosName shadingName = objectOperands[0] as PdfCosName;
				    // A shading dictionary without PatternType takes a copy of the current CTM in
				    // CreateShading.
				    GraphicShading shader = CreateShading((PdfGraphicsState)graphicsState.Peek(), shadingName);
				
					lastValues(shader, (PdfRenderingGraphicsState)graphicsState.Peek());
				}
			}
			else if (op == PdfContentStreamOperatorType.PaintXObject)
			{
				if (isContentVisible)
				{
					PdfCosName objectName = objectOperands[0] as PdfCosName;
					
					// A name with no XObject resource is handled in the final else branch below.
					PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(objectName);
					
					if (xObject != null)
					{
						PdfCosStream xObjectStream = xObject as PdfCosStream;
						
						if (xObjectStream == null)
						{
							// For a non-stream object, the throw-for-any-errors mode throws
							// without recording; every other mode records, and only
							// IgnoreAllErrors throws after recording.
							switch (errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								{
									PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, PluginInfo.OpenPath(2412) + objectName.Value + PluginInfo.OpenPath(2429));

									renderingErrors.Add(renderingError);

									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}
									
								}
									break;
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(PluginInfo.OpenPath(2412) + objectName.Value + PluginInfo.OpenPath(2429));
							}
						}
						else
						{
							// An absent or empty stream body is recorded the same way, but
							// processing then still goes on to the subtype check below.
							if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
							{
								switch (errorHandling)
								{
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									{
										PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, PluginInfo.OpenPath(2476) + objectName.Value);

										renderingErrors.Add(renderingError);

										if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}
										
									}
										break;
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(PluginInfo.OpenPath(2476) + objectName.Value);
								}
							}
							
							// Without a Subtype name nothing is drawn and nothing is recorded.
							PdfCosName subType = (xObjectStream [PdfNames.Subtype]) as PdfCosName;
							
							if (subType == null)
							{
								return;
							}
							
							if (subType.Value == PluginInfo.OpenPath(2527))
							{
								// image file
								
								PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, imageDecoderContext);
								
					            // On success the image goes to urlCollection if it is a mask,
					            // otherwise to idAvailable, each wrapped in a GraphicImage over an
					            // ImageRenderingSurface whose flag matches IsImageMask.
					            if (image != null && image.ImageStream != null)
								{    
						            if (image.IsImageMask)
						            {
										urlCollection(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
						            }
						            else
						            {
										idAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
									}
					                return;
								}
								else
								{
									// A null image or null ImageStream is recorded as missing
									// image data under the same mode rules as the other XObject
									// errors.
									switch (errorHandling)
									{
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										{
											PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, PluginInfo.OpenPath(2540) + objectName.Value + PluginInfo.OpenPath(2575));

											renderingErrors.Add(renderingError);

											if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(renderingError.Message);
											}
											
										}
											break;
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(PluginInfo.OpenPath(2540) + objectName.Value + PluginInfo.OpenPath(2575));
									}
								}
					        }						
							else if (subType.Value == PluginInfo.OpenPath(2618))
							{
								// Parent is set only for the callback and cleared afterwards, so
								// the stream does not keep pointing at this container.
								xObjectStream[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;

								propStoreInstance(xObjectStream, (graphicsState.Peek() as PdfRenderingGraphicsState), false);
								
								xObjectStream[PdfNames.Parent] = null;
							}
						}
					}
					else
					{
						// A missing resource is recorded as a missing object under the same mode
						// rules.
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, PluginInfo.OpenPath(2412) + objectName.Value + PluginInfo.OpenPath(2629));

								renderingErrors.Add(renderingError);

								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								
							}
								break;
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(PluginInfo.OpenPath(2412) + objectName.Value + PluginInfo.OpenPath(2629));
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.InlineImageBegin)
			{
				//BI
			    // An inline image is decoded from the stream at the current read position,
			    // with the same mask and normal split as Do images.
			    PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, imageDecoderContext);
			    // The decode above runs before this test, so the image bytes are read even inside
			    // hidden content; only the drawing is skipped.
			    if (isContentVisible)
			    {
                    if (image != null && image.ImageStream != null)
		            {
		            	if (image.IsImageMask)
			            {
							urlCollection(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
			            }
			            else
			            {
							idAvailable(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
						}
		                return;
					}
					else
					{
						// no image data, must be an error
						switch (errorHandling)
						{
							// Handled like a failed XObject image decode, with its own message.
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							{
								PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, PluginInfo.OpenPath(2668));

								renderingErrors.Add(renderingError);

								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								
							}
								break;
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(PluginInfo.OpenPath(2668));
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				//BT	Begin text object; initialize the Tm and Tlm to the identity matrix
				
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// Example: the third begin-text operator in a fresh parser stores 3 in ListStream;
				// with the second constructor the count continues from initialState.ListStream.
				textObjectCounter++;
				
				GraphicsState.ListStream = textObjectCounter;
				
				// Tm and Tlm get the same identity object, so a later Td that translates Tlm also
				// moves Tm until Tm is replaced with a separate matrix.
				GraphicsState.Tm = new PdfMatrix();
				GraphicsState.Tlm = GraphicsState.Tm;
				
				// ProcessStore is a separate identity matrix, and it is the matrix that glyph
				// advances move.
				GraphicsState.ProcessStore = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// A text clip gathered during the text object is applied once, at the end-text
				// operator, and then cleared so it is not applied twice.
				if (GraphicsState.ProcessOptions != null)
				{
					valuesHandle(GraphicsState.ProcessOptions, GraphicsState, PdfFillMode.Nonzero, true);
					
					GraphicsState.ProcessOptions = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				//Tm	.	a b c d e f Tm

				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();
				
				// Tm and Tlm share the operand matrix, while ProcessStore gets its own copy, so
				// glyph advances leave the line matrix alone.
				GraphicsState.Tm = matrix;
				GraphicsState.Tlm = matrix;
				
				GraphicsState.ProcessStore = new PdfMatrix(matrix);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRenderingMode)
			{
				//Tr
				
				graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode) (int) doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetHorizontalScaling)
			{
				//Tz	scale (horizontal) factor

				graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100.0;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				//Ts	rise
				
				graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				//Tc	Character
				
				graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				//Tw	
				
				graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				//TL	Text Leading

				graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				//Td	Move
				
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// initial text matrix is the line matrix
				GraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]); // concatenate the new translation matrix

			    // set the text matrix to the line matrix
				GraphicsState.Tm = new PdfMatrix(GraphicsState.Tlm);

				
				// Tlm is translated in place, then Tm and ProcessStore become separate matrices
				// built from it; for example, "0 -12 Td" moves the line start 12 units down.
				GraphicsState.ProcessStore = new PdfMatrix(GraphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				//TD	Move
				
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// Same as Td, except that it sets the text leading parameter in the text state to the same as operand 2.
				// same as: - leftX TL leftX leftY Td
				GraphicsState.TextLeading = -doubleOperands[2];

				// initial text matrix is the line matrix
				GraphicsState.Tlm.Translate(doubleOperands[1], doubleOperands[2]); // concatenate the new translation matrix

			    // set the text matrix to the line matrix
				GraphicsState.Tm = new PdfMatrix(GraphicsState.Tlm);
				
				// The leading is the negated y operand, so "0 -14 TD" sets leading to 14 before
				// moving, and a later next-line operator moves down 14 again.
				GraphicsState.ProcessStore = new PdfMatrix(GraphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.MoveToNextLine)
			{
				// Moves down by the current leading; with leading 14 this is a translation of Tlm
				// by (0, -14).
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// reset the LineMatrix to the new coordinates starting at the beginning of the next line
				// same as: 0 -TL Td
				GraphicsState.Tlm.Translate(0, -GraphicsState.TextLeading); // concatenate the new translation matrix

				// set the text matrix to the line matrix
				GraphicsState.Tm = new PdfMatrix(GraphicsState.Tlm);

				
				GraphicsState.ProcessStore = new PdfMatrix(GraphicsState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.SetFont)
			{
				// Tf  font size
				
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				
				double fontSize = doubleOperands[1];
				
				PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();

				// The font is resolved before the size is stored; a null font makes ShowText skip
				// all output until another font is set.
				GraphicsState.BatchBuildWindow  = LoadFont(GraphicsState, fontName);

				GraphicsState.FontSize = fontSize;
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowTextWithKerning)
			{
			    if (isContentVisible)
			    {
					PdfCosObject textData = objectOperands[0];
				
					// Both single-string and array forms go through ShowText, which checks which
					// form the operand is.
					ShowText(textData);
			    }
			}
			else if (op == PdfContentStreamOperatorType.MoveToNextLineAndShowText)
			{
			    if (isContentVisible)
			    {
					PdfCosObject textData = objectOperands[0];
					
					PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// Moves to the next line by the leading, exactly as the next-line operator
					// does, and then shows the string.
					GraphicsState.Tlm.Translate(0, -GraphicsState.TextLeading); // concatenate the new translation matrix
					
					// set the text matrix to the line matrix
					GraphicsState.Tm = new PdfMatrix(GraphicsState.Tlm);
					
					
					GraphicsState.ProcessStore = new PdfMatrix(GraphicsState.Tlm);
					
					ShowText(textData);
			    }
			}
			else if (op == PdfContentStreamOperatorType.MoveToNextLineShowTextWithSpacing)
			{
			    if (isContentVisible)
			    {
					PdfCosObject textData = objectOperands[0];
					
					PdfRenderingGraphicsState GraphicsState = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// Word spacing is taken from index 1 and character spacing from index 2; both
					// are stored before the line move and stay in effect afterwards.
					GraphicsState.WordSpacing = doubleOperands[1];
					GraphicsState.CharacterSpacing = doubleOperands[2];
					
					GraphicsState.Tlm.Translate(0, -GraphicsState.TextLeading); // concatenate the new translation matrix
					
					// set the text matrix to the line matrix
					GraphicsState.Tm = new PdfMatrix(GraphicsState.Tlm);
					
					
					GraphicsState.ProcessStore = new PdfMatrix(GraphicsState.Tlm);
					
					ShowText(textData);
			    }
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// didn't find a matching operator type
				string errorMsg = PluginInfo.OpenPath(2753);

				// Both throw modes throw without recording; the ignore modes record, and the two
				// non-Continue ones then throw.
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentToken, errorMsg);

						renderingErrors.Add(renderingError);

						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(errorMsg);
						}
					}
						break;
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMsg);
				}
			}
		}
		
		public override void HandleEndParsing()
		{
			
		}
		
		private void ApplyExtendedGraphicsState(PdfCosName name, PdfGraphicsState state)
		{
			// A name without a matching extended graphics state resource leaves the state
			// untouched.
			PdfCosDictionary gSDicationary = (context as PdfContentStreamContainer).GetGraphicsStateResource(name);
			
			if (gSDicationary != null)
			{
				// Each key falls back to the current value, so absent keys keep what the state
				// already had; a dictionary with only a fill alpha entry changes only FillAlpha.
				state.LineWidth = gSDicationary.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap) (int) gSDicationary.GetKeyValueAsNumber(PdfNames.LC, (double) state.LineCap);
				state.LineJoin = (PdfLineJoin) (int) gSDicationary.GetKeyValueAsNumber(PdfNames.LJ, (double) state.LineJoin);
				state.MiterLimit = gSDicationary.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				
				state.FillAlpha = gSDicationary.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = gSDicationary.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				
				// The soft mask has three outcomes: a dictionary builds a new mask, a name equal
				// to the looked-up string clears it, and anything else leaves it unchanged.
				PdfCosDictionary sMask = gSDicationary [PdfNames.SMask] as PdfCosDictionary;
				
				if (sMask != null)
				{
					(state as PdfRenderingGraphicsState).RemoveTextFile = GraphicSoftMask.SelectNode(sMask, renderingFlags);
				}
				else
				{
					PdfCosName none = gSDicationary [PdfNames.SMask] as PdfCosName;
					
					if ((none != null) && (none.Value == PluginInfo.OpenPath(2826)))
					{
						(state as PdfRenderingGraphicsState).RemoveTextFile = null;
					}
				}
				
				filterInstance((state as PdfRenderingGraphicsState));
				
				try
				{
					// A missing blend mode key yields the looked-up default, and one other name is
					// mapped to that same default.
					string blendMode = gSDicationary.GetKeyValueAsString(PdfNames.BM, PluginInfo.OpenPath(2837));
					
					if (blendMode == PluginInfo.OpenPath(2852))
					{
						blendMode = PluginInfo.OpenPath(2837);
					}
					
					// Substring(1) drops the first character of the name before the
					// case-insensitive parse; any failure, such as a name with no PdfBlendMode
					// member, is swallowed, leaving BlendMode unchanged and activeReason uncalled.
					state.BlendMode = (PdfBlendMode) Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);

					activeReason((state as PdfRenderingGraphicsState));
				}
				catch
				{
				}
			}
		}
		
		/// <summary>
		/// Resolves a named shading resource and builds the shading from it; a missing resource
		/// gives a null dictionary, and so a null result.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			
			return CreateShading(state, shadingDictionary);
		}
		
		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary, told apart by whether a
		/// PatternType entry is present; the result is null when no shading can be built.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			
			PdfMatrix shadingPatternMatrix = null;
			
			if (shadingDictionary != null)
			{
				//shading pattern dictionary
				// need to get the shading dictionary from the pattern dictionary
				// Pattern  PatternType 2  Shading, Matrix
				if (shadingDictionary [PdfNames.PatternType] != null)
				{
					PdfCosArray shadingPatternMatrixArray = shadingDictionary [PdfNames.Matrix] as PdfCosArray;
					
					if (shadingPatternMatrixArray != null)
					{
						double[] shadingMatrixArray = TreeNodeContext.OpenPath(shadingPatternMatrixArray);
						
						// The pattern matrix takes the first six numbers of the Matrix array.
						shadingPatternMatrix = new PdfMatrix(shadingMatrixArray[0], shadingMatrixArray[1], shadingMatrixArray[2], shadingMatrixArray[3], shadingMatrixArray[4], shadingMatrixArray[5]);
					}

					// A pattern without a Shading dictionary leaves this null, so no shading is
					// built and null is returned.
					shadingDictionary = shadingDictionary [PdfNames.Shading] as PdfCosDictionary;
				}
				
				if (shadingDictionary != null)
				{
					shading = GraphicShading.ExtractAddin(shadingDictionary, renderingFlags);
				}
			}
			
			if (shading != null)
			{
				if (shadingPatternMatrix != null)
				{
					// With a pattern matrix, Matrix and CTM refer to the same object and the
					// state's CTM is ignored; without one, Matrix is identity and CTM is a new
					// matrix built from state.CTM.
					shading.Matrix = shadingPatternMatrix;
					shading.CTM = shadingPatternMatrix;
				}
				else
				{
					//The CTM (current transformation matrix)
					//The initial coordinate system at the time when the shading operator is applied
					
					shading.Matrix = new PdfMatrix();
					shading.CTM = new PdfMatrix(state.CTM);
				}
			}
			
			return shading;
		}
		
		/// <summary>
		/// Returns the font for a resource name and always sets state.FontDictionary. It looks in
		/// fontsByName, then in the shared object-number cache, and only then loads the font,
		/// storing a non-null result in the caches.
		/// </summary>
		private PartitionStream LoadFont(PdfGraphicsState state, PdfCosName fontResourceName)
		{
		    // font is in resource dictionary
			
			PartitionStream font = null;
			
			// The cache key joins a looked-up prefix with the resource name, so two resources with
			// different names are cached apart even if they point to the same font.
			string fontKey = PluginInfo.OpenPath(2959) + fontResourceName.Value;
			
			// first check for the name of this font in memory because we may have previously loaded this font already
			// if the font isn't there we'll attempt to create it and add it to the cache.
			long idf = 0;
			
			PdfCosDictionary options = (context as PdfContentStreamContainer).GetFontResource(fontResourceName);
			
			if (options == null)
			{
				// A missing font resource is recorded, or thrown in the throw-for-any-errors mode
				// and, after recording, in IgnoreAllErrors; otherwise a substitute dictionary is
				// built below.
				string errorMsg = PluginInfo.OpenPath(2964) + fontResourceName.Value + PluginInfo.OpenPath(2975);

				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
					{
						PdfRenderingError renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, errorMsg);

						renderingErrors.Add(renderingError);
						
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(errorMsg);
						}
					}
						break;
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(errorMsg);
				}
				
				//create a default font
				
				options = new PdfCosDictionaryContainer();
				
				// The substitute has no object number, so idf stays 0 and it is cached by name
				// only.
				options [PdfNames.Type] = PdfNames.Font;
				options [PdfNames.Subtype] = PdfNames.Type1;
				options [PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				options [PdfNames.BaseFont] = new PdfCosName(PluginInfo.OpenPath(3008));
			}
			else
			{
				PdfCosDictionaryContainer indirect = options as PdfCosDictionaryContainer;
				
				if (indirect != null)
				{
					// An original object number of 0 means the shared cache is neither read nor
					// written for this font.
					idf = indirect.OriginalObjectNumber;
				}
			}
			
			// Set before any cache lookup, so even a cached font updates FontDictionary, which
			// ShowGlyph reads for its BaseFont.
			state.FontDictionary = options;
			
			if (fontsByName.ContainsKey(fontKey))
			{
				font = (PartitionStream) fontsByName [fontKey];
			}
			else
			{
				//check for current font file added
				
				if (idf != 0)
				{
					// A hit here returns at once without filling fontsByName, so the next set-font
					// operator with the same name repeats this lookup.
					if (fontsByObjectNumber.ContainsKey(idf))
					{
						font = (PartitionStream) fontsByObjectNumber [idf];
						
						return font;
					}
				}
				
				
				PdfCosName fontSubtype = options [PdfNames.Subtype] as PdfCosName;
				
				PdfCosObject tables = options [PdfNames.DescendantFonts];
				
				PdfCosObject fontFile = options [PdfNames.CharProcs];
				
				
				// The Subtype string picks the loader: one value uses OpenPath, one uses
				// SelectNode, and the rest, including unknown values, use AddContext; without a
				// Subtype, CharProcs selects SelectNode, DescendantFonts selects OpenPath, and
				// otherwise AddContext is used.
				if (fontSubtype != null)
				{
					//Type 1 font, embedded or non-embedded
					if (fontSubtype.Value == PluginInfo.OpenPath(3029))
					{
						font = BookmarkLoader.OpenPath(options, activeId);
					}
					else if (fontSubtype.Value == PluginInfo.OpenPath(3042))
					{
						font = BookmarkLoader.AddContext(options, activeId); //truetype font
					}
					else if (fontSubtype.Value == PluginInfo.OpenPath(3055))
					{
						//MMType1 font
						
						font = BookmarkLoader.AddContext(options , activeId); 	
					}
					else if (fontSubtype.Value == PluginInfo.OpenPath(3072))
					{
						//Type3 font
						
						font = BookmarkLoader.AddContext(options, activeId);
					}
					else if (fontSubtype.Value == PluginInfo.OpenPath(3091))
					{
						font = BookmarkLoader.SelectNode(options);
					}
					else
					{
						font = BookmarkLoader.AddContext(options, activeId);
					}
				}
				else if (fontFile != null)
				{
					font = BookmarkLoader.SelectNode(options);
				}
				else if (tables != null)
				{
					font = BookmarkLoader.OpenPath(options, activeId);
				}
				else
				{
					font = BookmarkLoader.AddContext(options, activeId);
				}
				
				// A null result is not cached, so a font that fails to load is tried again on
				// every set-font operator that names it.
				if (font != null)
				{
					// save the font for future use so we don't have to load it again
					fontsByName [fontKey] = font;
					
					if (idf != 0)
					{
						fontsByObjectNumber [idf] = font;
					}
				}
			}
			
			return font;
		}
		
		
		/// <summary>
		/// Lays out one text-showing operand into a new glyph list in the top state and then passes
		/// the state to currentUserData.
		/// </summary>
		private void ShowText(PdfCosObject text)
		{
			PdfRenderingGraphicsState rgs = graphicsState.Peek() as PdfRenderingGraphicsState;

			// With no font set, nothing is laid out and currentUserData is not called.
			if (rgs.BatchBuildWindow == null)
			{
				return;
			}
			
			// A new list for each call; ShowGlyph treats an empty list as the sign of the first
			// glyph.
			rgs.AttachBitmap = new List<GlyphDisplayContext>();
			
			if (text.Type == PdfCosObjectType.PdfCosArray)
			{
				PdfCosArray textArray = (PdfCosArray) text;

				for (int i = 0; i < textArray.Length; i++)
				{
					if (textArray[i].Type == PdfCosObjectType.PdfCosString) 
					{
						ShowTextString(rgs, (PdfCosString) textArray[i]);
					}
					else if (textArray[i].Type == PdfCosObjectType.PdfCosNumber) 
					{
						// A number moves the position by its negated value in thousandths of the
						// font size: 250 at size 12 gives -3, passed to AdvanceTextPosition, which
						// applies horizontal scaling only in horizontal mode.
						AdvanceTextPosition(rgs, -((PdfCosNumber) textArray[i]).Value  * rgs.FontSize * 0.001);
					}
				}
			}
			else if (text.Type == PdfCosObjectType.PdfCosString)
			{
				PdfCosString textString = (PdfCosString) text;			
				
				ShowTextString(rgs, textString);
			}

			// Called even when the array held no strings, in which case the glyph list is empty.
			currentUserData(rgs);
		}
		
		/// <summary>
		/// Walks the string's bytes one character code at a time: each code is mapped to a CID,
		/// drawn when the CID is not negative, and followed by word spacing for a single-byte
		/// space.
		/// </summary>
		private void ShowTextString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte [] bytes = text.BinaryValue;			
			
			int offset = 0;
			
			int c = 0;
			
			int length = 0;
			
			int cid = -1;
			
			while (offset < bytes.Length)
			{
				// The font decodes one code starting at offset and reports its byte length; the
				// loop moves forward only by that length, so it needs a length of at least 1.
				c = state.BatchBuildWindow.CopyConnection.DetachTeltanex(bytes, offset, out length);
				
				cid = state.BatchBuildWindow.CopyConnection.DetachProcess(c);
				
				// A negative CID draws nothing, but its bytes are still consumed and the space
				// test below still applies.
				if (cid >= 0)
				{
					ShowGlyph(state, cid);
				}
				
				// Word spacing applies only to a single-byte code 32; a two-byte code with value
				// 32 gets no word spacing.
				if ((c == 0x20) && (length == 1)) // space is one byte
				{
					AdvanceTextPosition(state, state.WordSpacing);
				}
				
				offset += length;
			}
		}
		
		/// <summary>
		/// When CleanProject is true, the offset moves ProcessStore along x and is scaled by
		/// HorizontalScaling; otherwise it moves along y without scaling.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState state, double offset)
		{
		    if (state.BatchBuildWindow.CleanProject)
		    {
		        state.ProcessStore.Translate(offset *  state.HorizontalScaling, 0.0);
		    }
		    else
		    {
		       state.ProcessStore.Translate(0.0, offset);
		    }
		}
		
		/// <summary>
		/// Places one glyph: computes its position from ProcessStore and the glyph matrix, adds it
		/// to AttachBitmap with its outline when one is available, and then moves ProcessStore by
		/// the glyph's advance.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int cid)
		{
			// Example: size 10, horizontal scaling 0.9 and rise 2 give a, d = 9, 10 and a
			// translation of (0, 2).
			PdfMatrix glyphMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			
			// get the glyph from the font description
			int glyphIndex = state.BatchBuildWindow.ExitDatabase(cid);
			
			PdfMatrix originalProcessMatrix = null;
			PdfMatrix processMatrix;
			
			
			// When CleanProject is false, ProcessStore is saved and then shifted by the glyph's
			// metrics before the glyph is placed.
			if (!state.BatchBuildWindow.CleanProject)
			{
				originalProcessMatrix = new PdfMatrix(state.ProcessStore);
				
				//Vertical Writing
				// move the glyph origin by its position vector before the final transformation
				state.BatchBuildWindow.CleanWindow(cid, glyphMetrics);

				
				// Entries 3 and 4 are in thousandths of the font size; 880 at size 10 becomes a
				// shift of 8.8.
				double w0y = glyphMetrics[3] * 0.001;
				
				double v0x = glyphMetrics[4] * 0.001;
				
				// Translate our graphics.
				double dx = w0y * state.FontSize;
				double dy = v0x * state.FontSize;
				
				state.ProcessStore.Translate(-dx, -dy);
			}
			
			
			// The glyph's position is ProcessStore multiplied by the glyph matrix, so rise and
			// scaling are already part of TX and TY.
			processMatrix = new PdfMatrix(state.ProcessStore);
			
			processMatrix.Multiply(glyphMatrix);
			
			
			if (state.AttachBitmap.Count == 0)
			{
				// Only the first glyph of a run sets IncreaseAssistant: its matrix with the
				// translation cleared to zero.
				state.IncreaseAssistant = new PdfMatrix(processMatrix);
				state.IncreaseAssistant.TX = 0;
				state.IncreaseAssistant.TY = 0;
			}
			
			
			GlyphDisplayContext glyphDisplayHavount = new GlyphDisplayContext();
			
			glyphDisplayHavount.GlyphIndex = glyphIndex;
			// Positions are stored in the coordinates of ProcessStore after the glyph matrix is
			// applied.
			glyphDisplayHavount.X = processMatrix.TX;
			glyphDisplayHavount.Y = processMatrix.TY;
			
			state.AttachBitmap.Add(glyphDisplayHavount);

			
			// Retrieve our width
			
			double advanceWidthLoop = 0;
			// AllocateOptions fills glyphMetrics, and entry 2 is read as the advance width.
			bool hasWidth = state.BatchBuildWindow.AllocateOptions(cid, glyphMetrics);
			advanceWidthLoop = glyphMetrics[2];
			
			// Check to see if glyph is available
			if (state.BatchBuildWindow.ChangeFile.InsertActivator.OpenToolbar != ConnectionInvoker.messageToken)
			{
				// open type fonts have an issue with emiting a 32 and 32 missing form the cmap table so we need to make sure
				// a space without a glyph is skipped.
				if (!(cid == 32 && glyphIndex == 0 && state.BatchBuildWindow.CopyConnection.DisableDevice == PluginInfo.OpenPath(3104)))
				{
					string fontName = state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
					
					// For one BaseFont value, the width passed to ReduceToolbox is 0; the advance
					// below still uses glyphMetrics[2].
					if (fontName == PluginInfo.OpenPath(3137))
					{
						// used to get a character size and that will effect the widths positions therefore always set to 0
						advanceWidthLoop = 0;
					}
					
					GlyphDefinition glyph = state.BatchBuildWindow.ChangeFile.InsertActivator.ReduceToolbox(glyphIndex, state.BatchBuildWindow, advanceWidthLoop);
					
					glyphDisplayHavount.VectorGlyph = glyph;
					
				}
			}
			
			
			if (state.BatchBuildWindow.CleanProject)
			{
				// our translation values are always reseting to the original 0,0 position before
				// we execute any glyph translations. after each glyph translation we need to
				// update our original position to the new position.
				
				
				double glyphNewOffset = (glyphMetrics[2] * 0.001 * state.FontSize +  state.CharacterSpacing) * state.HorizontalScaling;
				// Example: width 500, size 10, character spacing 1 and scaling 1 give (0.5 × 10 +
				// 1) × 1 = 6 units along x.
				state.ProcessStore.Translate(glyphNewOffset, 0);
			}
			else
			{
				// CleanWindow fills the metrics again, so entry 2 here comes from it and not from
				// AllocateOptions.
				state.BatchBuildWindow.CleanWindow(cid, glyphMetrics);
				double glyphNewOffset = glyphMetrics[2] * 0.001 * state.FontSize +  state.CharacterSpacing;
				// The saved matrix replaces the shifted one before the advance, so the per-glyph
				// shift does not build up; width 1000 at size 10 with no spacing moves 10 units
				// along y.
				state.ProcessStore = originalProcessMatrix;
				state.ProcessStore.Translate(0, glyphNewOffset);
			}
		}
		
		/// <summary>
		/// Returns whether marked content with these properties is shown. It is always true when
		/// optionalContentProperties is null, or when the Type matches neither looked-up string.
		/// </summary>
		internal bool DeleteResource(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool value = true;
			
			if (optionalContentProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				
				// One Type value is checked as a single group; the other is checked as a
				// membership dictionary combining several groups.
				if (type == PluginInfo.OpenPath(3152))
				{
					value = IsGroupVisible(properties, target);
				}
				else if (type == PluginInfo.OpenPath(3161))
				{
					// OCGs may be an array or a single dictionary; the dictionary is wrapped in a
					// one-element array so both go through the same loop.
					PdfCosArray ocgs = properties [PdfNames.OCGs] as PdfCosArray;
					
					if (ocgs == null)
					{
						PdfCosDictionary ocg = properties [PdfNames.OCGs] as PdfCosDictionary;
						
						if (ocg != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(ocg);
						}
					}
					
					if (ocgs != null)
					{
						bool [] values = new bool[ocgs.Length];
						
						for (int i = 0; i < ocgs.Length; ++i)
						{
							values [i] = IsGroupVisible(ocgs [i] as PdfCosDictionary, target);
						}
						
						// The policy defaults to the string handled by the OR branch below.
						string policy = properties.GetKeyValueAsString(PdfNames.P, PluginInfo.OpenPath(3172));
						
						// Four policies: AND of all, OR of all, negated OR and negated AND; for
						// values [true, false] they give false, true, false and true. An unknown
						// policy leaves the result true.
						if (policy == PluginInfo.OpenPath(3185))
						{
							value = true;
							
							// With an empty OCGs array the AND loop leaves true and the OR loop
							// leaves false.
							for (int i = 0; i < values.Length; ++i)
							{
								value = value & values [i];
							}
						}
						else if (policy == PluginInfo.OpenPath(3172))
						{
							value = false;
							
							for (int i = 0; i < values.Length; ++i)
							{
								value = value | values [i];
							}
						}
						else if (policy == PluginInfo.OpenPath(3198))
						{
							value = false;
							
							for (int i = 0; i < values.Length; ++i)
							{
								value = value | values [i];
							}
							
							value = !value;
						}
						else if (policy == PluginInfo.OpenPath(3213))
						{
							value = true;
							
							for (int i = 0; i < values.Length; ++i)
							{
								value = value & values [i];
							}
							
							value = !value;
						}
					}
				}
			}
			
			return value;
			
		}
		
		/// <summary>
		/// Works out one group's visibility for a target. Later matching entries override earlier
		/// ones: first the ViewState key, then the usage View state, then the Print or Export state
		/// for those targets.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.NoRendering)
			{
				// DeleteResource is called only when the target is not NoRendering, but this guard
				// returns true for that case anyway.
				return true;
			}
			
			// The starting value is true only when the ViewState key equals the looked-up string;
			// a missing key gives "" and so false.
			bool display = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PluginInfo.OpenPath(3228);
			
			PdfCosDictionary usage = group [PdfNames.Usage] as PdfCosDictionary;
			
			if (usage != null)
			{
				PdfCosDictionary view = usage [PdfNames.View] as PdfCosDictionary;
				
				if (view != null)
				{

					string @default = view.GetKeyValueAsString(PdfNames.ViewState, "");

					// Only the two looked-up strings change the result; any other value keeps the
					// previous one.
					if (@default == PluginInfo.OpenPath(3228))
					{
						display = true;
					}
					else if (@default == PluginInfo.OpenPath(3235))
					{
						display = false;
					}
				}
				
				// Only Print and Export consult a further usage entry; any other target keeps the
				// result from View.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
					{
						PdfCosDictionary print = usage [PdfNames.Print] as PdfCosDictionary;
						
						if (print != null)
						{
							string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
							
							if (printState == PluginInfo.OpenPath(3228))
							{
								display = true;
							}
							else if (printState == PluginInfo.OpenPath(3235))
							{
								display = false;
							}
						}
						break;
					}
					case PdfLayerRenderTarget.Export:
					{
						PdfCosDictionary export = usage [PdfNames.Export] as PdfCosDictionary;
	
						if (export != null)
						{
							string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
							
							if (exportState == PluginInfo.OpenPath(3228))
							{
								display = true;
							}
							else if (exportState == PluginInfo.OpenPath(3235))
							{
								display = false;
							}
						}
						break;
					}
				}
			}
			
			return display;
		}	
	}
}
