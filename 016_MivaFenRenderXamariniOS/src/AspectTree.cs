/*
 * Interprets a parsed content stream for drawing. The base parser passes each operator to
 * HandleOperator, which keeps a stack of rendering graphics states, builds the current path,
 * tracks text matrices and optional-content visibility, and passes finished paths, clips, images,
 * shadings and glyph runs to delegate fields that the owner assigns. Path operators add to
 * currentPath until a painting operator or n passes the path on and ResetPath starts a new one; a
 * W or W* clip waits in pendingClipPath until that point. Fonts, shadings and soft masks are
 * resolved from the container's resources. Fonts are cached by name per instance and by object
 * number in a dictionary shared with the caller. Every error goes through the policy in
 * errorHandling, which decides whether to throw, to record a PdfRenderingError, or to do both.
 */
using System;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AspectTree : PdfContentParser
	{
		/// <summary>
		/// Stamped on every PdfRenderingError this instance records.
		/// </summary>
		private int pageNumber;
		/// <summary>
		/// Q puts each popped state here and AcquireGraphicsState takes from here before
		/// allocating, so repeated q/Q pairs reuse state objects.
		/// </summary>
		private System.Collections.Generic.Stack <PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Caller-owned list that errors are appended to. Nothing here removes entries.
		/// </summary>
		private System.Collections.Generic.List <PdfRenderingError> renderingErrors;
		/// <summary>
		/// Chooses whether ResetPath builds a new GraphicPath or rewinds the existing one. When
		/// false, a path handed to a callback is the same object that the next reset truncates.
		/// </summary>
		private bool createNewPaths;
		/// <summary>
		/// Passed unchanged to GraphicSoftMask.ConnectActivity and
		/// GraphicShading.IncreaseComponent.
		/// </summary>
		private int renderingLevel;
		/// <summary>
		/// When null, AddMenuItem treats every marked-content section as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// NoLayers turns off all BDC/BMC/EMC tracking. Print and Export pick the matching usage
		/// entry in IsLayerVisible.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open BDC or BMC while layers are tracked. EMC pops an entry and restores
		/// isContentVisible from the new top.
		/// </summary>
		private System.Collections.Generic.Stack <bool> visibilityStack;
		/// <summary>
		/// Painting, shading, XObject, inline-image and text-showing operators do nothing while
		/// this is false. It is true when the stack is empty.
		/// </summary>
		private bool isContentVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer that EnableSolution and ToggleWindow overwrite. Read slots 2, 3 and 4
		/// right after the call that fills them.
		/// </summary>
		private double[] glyphMetrics;
		private GraphicPath currentPath;
		/// <summary>
		/// Start item that ResetPath reuses when createNewPaths is false.
		/// </summary>
		private GraphicPathItem initialPathItem;
		/// <summary>
		/// Refers to the same object as currentPath once W or W* runs. The next painting operator
		/// or n applies it after painting.
		/// </summary>
		private GraphicPath pendingClipPath;
		private PdfFillMode pendingClipFillMode;
		/// <summary>
		/// Passed to DeploymentCollection when LoadFont builds a font.
		/// </summary>
		internal PdfFontSubstitution propStoreCollection;
		/// <summary>
		/// Delegate fields, assigned by the owner and invoked directly from HandleOperator. They
		/// must be set before an operator that uses them arrives. This one receives stroked paths
		/// from S and s.
		/// </summary>
		internal SymbolSerializer generatorList;
		/// <summary>
		/// Receives filled paths from f, F and f*, with the fill rule.
		/// </summary>
		internal OutlineLayout lockLength;
		/// <summary>
		/// Receives paths that are both filled and stroked from b, b*, B and B*.
		/// </summary>
		internal ReferenceStack activeSession;
		/// <summary>
		/// Receives each pending clip path with its fill rule, and also the DeployIcon path at ET,
		/// where the last flag is true.
		/// </summary>
		internal SelectionList versionHeader;
		/// <summary>
		/// Called after q with the newly pushed state.
		/// </summary>
		internal NetworkTable parentFont;
		/// <summary>
		/// Called after Q with the state that is now on top.
		/// </summary>
		internal BitmapToken nodeDisposed;
		/// <summary>
		/// Receives the shading painted by sh.
		/// </summary>
		internal ControlQueue lineCollection;
		/// <summary>
		/// Called at the end of each gs soft-mask step with the updated state.
		/// </summary>
		internal ActivityStream wrapperInitialized;
		/// <summary>
		/// Called only when a gs blend mode parses successfully.
		/// </summary>
		internal ImageTable outputCache;
		/// <summary>
		/// Receives non-mask images from Do and BI.
		/// </summary>
		internal AssemblyHelper parentOutput;
		/// <summary>
		/// Receives image masks from Do and BI.
		/// </summary>
		internal AssemblyHelper nameHandle;
		/// <summary>
		/// Invoked for Do XObjects whose subtype matches the second string checked there. The
		/// stream's Parent entry is set while this runs.
		/// </summary>
		internal WindowType logEnabled;
		/// <summary>
		/// Receives type 1 patterns from SCN and scn. The flag is true for stroke and false for
		/// fill.
		/// </summary>
		internal VectorSettings nextContainer;
		/// <summary>
		/// Called after each text-showing operator with the state that holds the collected glyphs.
		/// </summary>
		internal TeltanexInfo nameLength;
		private System.Collections.Generic.Dictionary <string, PdfColorSpace> colorSpaceCache;
		/// <summary>
		/// Per-instance font cache keyed by a fixed prefix plus the font resource name.
		/// </summary>
		private System.Collections.Generic.Dictionary <string, object> fontCacheByName;
		/// <summary>
		/// Cache keyed by the font's original object number. It is the dictionary the caller passed
		/// in, so fonts loaded here are reused by any instance given the same dictionary.
		/// </summary>
		private System.Collections.Generic.Dictionary <long, object> fontCacheByObjectNumber;
		
		/// <summary>
		/// Exposes clipDepth. The nested-content constructor seeds it from the parent state's
		/// ClipDepth.
		/// </summary>
		internal int JoinServer {
			get { return clipDepth; }
			set { clipDepth = value; }
		}
		
		/// <summary>
		/// Exposes the BT counter. Each text object stamps the new value into its state's
		/// AllocatePane.
		/// </summary>
		internal int RemovePane {
			get { return textObjectCount; }
			set { textObjectCount = value; }
		}
		
		private int clipDepth;
		private int textObjectCount;
		protected PdfImageDecoderContext childReason;
		private PdfRenderingErrorHandling errorHandling;
		
		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage.
		/// </summary>
		internal PdfImageDecoderContext ReplaceToolbar {
			get { return childReason; }
			set { childReason = value; }
		}
		
		/// <summary>
		/// Error policy used by every error path here. Both constructors default it to
		/// IgnorePageContentErrors.
		/// </summary>
		internal PdfRenderingErrorHandling QuoteAssembly {
			get { return errorHandling; }
			set { errorHandling = value; }
		}
		
		/// <summary>
		/// Builds a parser for top-level content with no parent state. The base passes a null
		/// container.
		/// </summary>
		internal AspectTree(System.Collections.Generic.Dictionary <long, object> fontCache, int pageNumber, System.Collections.Generic.List <PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderingLevel) : base((PdfContentStreamContainer)null, content)
		{
			instanceId = Guid.NewGuid().ToString();
			// The state the base created is popped and replaced with a PdfRenderingGraphicsState.
			// The casts throughout HandleOperator rely on every stacked state being that subclass.
			PdfGraphicsState initialState = graphicsState.Pop();
			graphicsState.Push(new PdfRenderingGraphicsState());
			// Placeholder start item with command 1 (the command m produces) and two zero
			// coordinates. ResetPath returns the path to this shape, and W/W* treat a path of only
			// this item as empty.
			initialPathItem = new GraphicPathItem();
			initialPathItem.ItemCommand = 1;
			initialPathItem.Points = new double[2];
			currentPath = new GraphicPath (initialPathItem);
			colorSpaceCache = new System.Collections.Generic.Dictionary <string, PdfColorSpace>();
			fontCacheByName = new System.Collections.Generic.Dictionary <string, object>();
			fontCacheByObjectNumber = fontCache;
			// Sized generously so that EnableSolution and ToggleWindow can write their metrics
			// into it.
			glyphMetrics = new double[64];
			clipDepth = 0;
			textObjectCount = 0;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new System.Collections.Generic.Stack <bool>();
			isContentVisible = true;
			this.createNewPaths = createNewPaths;
			this.graphicsStatePool = new System.Collections.Generic.Stack <PdfRenderingGraphicsState>();
			this.renderingLevel = renderingLevel;
		}
		
		/// <summary>
		/// Builds a parser for nested content that starts from parentState. The bottom of the stack
		/// is a separate state object filled from the parent.
		/// </summary>
		internal AspectTree(PdfRenderingGraphicsState parentState, System.Collections.Generic.Dictionary <long, object> fontCache, int pageNumber, System.Collections.Generic.List <PdfRenderingError> renderingErrors, byte[] content, PdfLayerRenderTarget layerRenderTarget, MivaFen.Core.Cos.PdfCosDictionary optionalContentProperties, bool createNewPaths, int renderingLevel) : base ((PdfContentStreamContainer)null, (PdfGraphicsState)parentState, content)
		{
			// Created first because AcquireGraphicsState, called a few lines below, reads the
			// pool.
			this.graphicsStatePool = new System.Collections.Generic.Stack <PdfRenderingGraphicsState>();
			instanceId = Guid.NewGuid().ToString();
			PdfGraphicsState initialState = graphicsState.Pop();
			// With the pool still empty, AcquireGraphicsState allocates a new state and fills it
			// from parentState through UpdateFromGraphicsState.
			graphicsState.Push (AcquireGraphicsState (parentState));
			initialPathItem = new GraphicPathItem();
			initialPathItem.ItemCommand = 1;
			initialPathItem.Points = new double[2];
			currentPath = new GraphicPath (initialPathItem);
			colorSpaceCache = new System.Collections.Generic.Dictionary <string, PdfColorSpace>();
			fontCacheByName = new System.Collections.Generic.Dictionary <string, object>();
			fontCacheByObjectNumber = fontCache;
			glyphMetrics = new double[64];
			// The clip depth and BT counter continue from the parent. For example, a parent at
			// AllocatePane 3 makes the first BT here stamp 4.
			clipDepth = parentState.ClipDepth;
			textObjectCount = parentState.AllocatePane;
			errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.pageNumber = pageNumber;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new System.Collections.Generic.Stack <bool>();
			this.isContentVisible = true;
			this.createNewPaths = createNewPaths;
			this.renderingLevel = renderingLevel;
		}
		
		/// <summary>
		/// Returns a state filled from source, taking a pooled object when one exists and
		/// allocating otherwise. Q feeds the pool, so the result may be an object that was on the
		/// stack before.
		/// </summary>
		private PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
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
		/// Clears the current path after every painting operator and n. Any clip that the painting
		/// operator did not apply (because content was hidden) is dropped here.
		/// </summary>
		private void ResetPath()
		{
			pendingClipPath = null;
			if (createNewPaths)
			{
				GraphicPathItem startItem = new GraphicPathItem();
				
				startItem.ItemCommand = 1;
				startItem.Points = new double[2];
				currentPath = new GraphicPath(startItem);
				return;
			}
			
			// Rewinds in place: the placeholder becomes both Start and the latest item
			// (CopyOptions), its chain is cut, and the counts go back to one operator and two
			// points, the same counts W and W* test for emptiness.
			currentPath.Start = initialPathItem;
			currentPath.CopyOptions = initialPathItem;
			initialPathItem.Next = null;
			currentPath.PointCount = 2;
			currentPath.OperatorCount = 1;
			currentPath.CloseEmulator();
		}
		
		/// <summary>
		/// Executes one operator. When validation fails, the operator is not executed. BDC/BMC/EMC
		/// are handled first, and the same operator then goes through the main chain. Operand
		/// values are read from index 1 of doubleOperands, and object operands from index 0 of
		/// objectOperands.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List <PdfCosObject> objectOperands)
		{
			if (IsValidOperator(op, doubleOperands, objectOperands) == false)
			{
				// The message is built from a string table entry, the operator, doubleOperands[0]
				// and the object operand count.
				string message = String.Format(EmulatorTree.FindAction (2065), op, doubleOperands[0], objectOperands.Count);
				
				// The two Throw modes throw at once without recording anything.
				if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
				{
					throw new PdfInvalidPageContentException(message);
				}
				else
				{
					PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidPageContentOperator, message);
					
					renderingErrors.Add(error);
					
					// The other modes record the error first. IgnorePageContentErrors and
					// IgnoreAllErrors then throw as well, so only the Continue modes carry on past
					// a bad operator.
					if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(error.Message);
					}
				}
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BDC)
				{
					// When layers are not tracked, BDC, BMC and EMC change nothing.
					if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
					{
						bool isVisible = true;
						
						// At least a tag and a properties name are needed. Otherwise the section
						// counts as visible.
						if (objectOperands.Count > 1)
						{
							PdfCosName tagName = objectOperands[0] as PdfCosName;
							
							if (tagName != null)
							{
								// Only a tag equal to this table string has its properties looked
								// up in the container's property resources and tested by
								// AddMenuItem.
								if (tagName.Value == EmulatorTree.FindAction (2275))
								{
									PdfCosName propertiesName = objectOperands[1] as PdfCosName;
									
									if (propertiesName != null)
									{
										PdfCosDictionary properties = (context as PdfContentStreamContainer).GetPropertyResource(propertiesName);
										
										if (properties != null)
										{
											isVisible = AddMenuItem(properties, layerRenderTarget);
										}
									}
								}
							}
						}
						
						// A section is visible only if it and every enclosing section are visible.
						// For example, a hidden BDC inside a visible one pushes false and hides
						// content until its EMC.
						visibilityStack.Push(isVisible && isContentVisible);
						isContentVisible = isVisible && isContentVisible;
					}
				}
				else if (op == PdfContentStreamOperatorType.BMC)
				{
					if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
					{
						bool parentVisible;
						
						if (visibilityStack.Count > 0)
						{
							parentVisible = visibilityStack.Peek();
						}
						else
						{
							parentVisible = true;
						}
						
						visibilityStack.Push(parentVisible);
					}
				}
				else if (op == PdfContentStreamOperatorType.EMC)
				{
					// After the pop, the new top decides visibility. An unbalanced EMC on an empty
					// stack leaves content visible.
					if (layerRenderTarget != PdfLayerRenderTarget.NoLayers)
					{
						if (visibilityStack.Count > 0)
						{
							visibilityStack.Pop();
						}
						
						if (visibilityStack.Count > 0)
						{
							isContentVisible = visibilityStack.Peek();
						}
						else
						{
							isContentVisible = true;
						}
					}
				}
				
				// q pushes a state filled from the current top. The operator cast from 29041 takes
				// the same path.
				if (op == PdfContentStreamOperatorType.q || op == (PdfContentStreamOperatorType)29041)
				{
					PdfGraphicsState currentState = graphicsState.Peek();
					
					graphicsState.Push(AcquireGraphicsState(currentState as PdfRenderingGraphicsState));
					parentFont(graphicsState.Peek() as PdfRenderingGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.Q)
				{
					// A pending clip does not survive a restore.
					pendingClipPath = null;
					
					// The bottom state is never popped. A Q at depth one goes through the
					// TooManyGraphicsStateRestores policy instead.
					if (graphicsState.Count > 1)
					{
						PdfGraphicsState topState = graphicsState.Peek();
						graphicsState.Pop();
						
						// The popped state goes to the pool for reuse by the next q.
						graphicsStatePool.Push(topState as PdfRenderingGraphicsState);
						topState = graphicsState.Peek();
						nodeDisposed(topState as PdfRenderingGraphicsState);
					}
					else
					{
						// Same policy as for invalid operators: the Throw modes throw, the Ignore
						// modes record and then throw, and the Continue modes only record.
						if (errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors || errorHandling == PdfRenderingErrorHandling.ThrowException)
						{
							throw new PdfInvalidPageContentException(EmulatorTree.FindAction (2282));
						}
						else
						{
							PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.TooManyGraphicsStateRestores, EmulatorTree.FindAction (2282));
							
							renderingErrors.Add(error);
							
							if (errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidPageContentException(error.Message);
							}
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.gs)
				{
					PdfCosName extGStateName = objectOperands[0] as PdfCosName;
					
					// The ExtGState is merged into the current top state.
					ApplyGraphicsStateResource(extGStateName, graphicsState.Peek());
				}
				else if (op == PdfContentStreamOperatorType.CS)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					
					// CS with its operand name. The RG, K and G operators make the same call with
					// fixed device names.
					DisconnectVector(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.cs)
				{
					PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
					
					// Fill-side counterpart of CS, also used by rg, k and g.
					BatchBuildDomain(colorSpaceName);
				}
				else if (op == PdfContentStreamOperatorType.SC)
				{
					// The color array length comes from the current stroke space. For a
					// three-component space, operands 1 to 3 are copied.
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.SCN)
				{
					PdfGraphicsState state = graphicsState.Peek();
					
					// SCN is ignored while no stroke color space is set.
					if (state.StrokeColorSpace != null)
					{
						if (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							// The pattern operand's text becomes the stroke color space ID before
							// the pattern resource is looked up.
							state.StrokeColorSpaceID = (objectOperands[0]).ToString();
							PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							
							if (pattern != null)
							{
								// A missing PatternType reads as 0, which matches neither branch
								// and leaves the stroke paint unchanged.
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								
								if (patternType == 1)
								{
									// When PaintType is 2, exactly four operand values are copied
									// as the color, whatever the underlying space is. PaintType
									// defaults to 1.
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] color = new double[4];
										
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.StrokeColor = color;
									}
									
									// Type 1 patterns go to the pattern callback. The flag is true
									// here and false in scn.
									nextContainer(pattern, state as PdfRenderingGraphicsState, true);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).StrokePattern.Shading = LoadShading(state, pattern);
								}
							}
						}
						else
						{
							// For a non-pattern space, SCN copies components just as SC does.
							double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
							
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.StrokeColor = color;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.sc)
				{
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.scn)
				{
					// Mirrors SCN for the fill side, writing FillColorSpaceID, FillColor and
					// FillPattern.
					PdfGraphicsState state = graphicsState.Peek();
					
					if (state.FillColorSpace != null)
					{
						if (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
						{
							state.FillColorSpaceID = (objectOperands[0]).ToString();
							PdfCosDictionary pattern = (context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
							
							if (pattern != null)
							{
								int patternType = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
								
								if (patternType == 1)
								{
									if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
									{
										double[] color = new double[4];
										
										Array.Copy(doubleOperands, 1, color, 0, color.Length);
										state.FillColor = color;
									}
									
									nextContainer(pattern, state as PdfRenderingGraphicsState, false);
								}
								else if (patternType == 2)
								{
									(state as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
									(state as PdfRenderingGraphicsState).FillPattern.Shading = LoadShading(state, pattern);
								}
							}
						}
						else
						{
							double[] color = new double[state.FillColorSpace.ColorComponentCount];
							
							Array.Copy(doubleOperands, 1, color, 0, color.Length);
							state.FillColor = color;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.RG)
				{
					// The space is set before the array is sized, so the component count comes
					// from the device space just chosen. The same order holds for rg, K, k, G and
					// g.
					DisconnectVector(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.rg)
				{
					BatchBuildDomain(PdfNames.DeviceRGB);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.K)
				{
					DisconnectVector(PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double [state.StrokeColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.k)
				{
					BatchBuildDomain (PdfNames.DeviceCMYK);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.G)
				{
					DisconnectVector(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.StrokeColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.StrokeColor = color;
				}
				else if (op == PdfContentStreamOperatorType.g)
				{
					BatchBuildDomain(PdfNames.DeviceGray);
					PdfGraphicsState state = graphicsState.Peek();
					double[] color = new double[state.FillColorSpace.ColorComponentCount];
					
					Array.Copy(doubleOperands, 1, color, 0, color.Length);
					state.FillColor = color;
				}
				else if (op == PdfContentStreamOperatorType.cm)
				{
					PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					
					// Composes the operand matrix into the current CTM, in the order selected by
					// the false argument.
					graphicsState.Peek().CTM.Multiply(matrix, false);
				}
				else if (op == PdfContentStreamOperatorType.m)
				{
					// When the latest item already has command 1, its point is replaced rather
					// than a new item appended. Consecutive m operators, and the first m after a
					// reset, therefore leave a single command-1 item.
					if (currentPath.CopyOptions.ItemCommand == 1)
					{
						currentPath.CopyOptions.Points = new double[] {doubleOperands[1], doubleOperands[2]};
					}
					else
					{
						GraphicPathItem item = new GraphicPathItem();
						
						item.ItemCommand = 1;
						item.Points = new double[] {doubleOperands[1], doubleOperands[2]};
						currentPath.UnregisterBitmap(item);
					}
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					// Line items use command 2 with one point.
					GraphicPathItem item = new GraphicPathItem();
					
					item.ItemCommand = 2;
					item.Points = new double[] {doubleOperands[1], doubleOperands[2]};
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					// Expands to a closed rectangle and then a new start at the corner. For
					// example, x=10, y=20, width=30, height=40 gives (10,20), (40,20), (40,60),
					// (10,60), a command-6 close, and a command-1 item at (10,20).
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double width = doubleOperands[3];
					double height = doubleOperands[4];
					GraphicPathItem item = null;
					
					if (currentPath.CopyOptions.ItemCommand == 1)
					{
						currentPath.CopyOptions.Points = new double[] {x, y};
					}
					else
					{
						item = new GraphicPathItem();
						item.ItemCommand = 1;
						item.Points = new double[] {x, y};
						currentPath.UnregisterBitmap(item);
					}
					
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[] {x + width, y};
					currentPath.UnregisterBitmap(item);
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[] {x + width, y + height};
					currentPath.UnregisterBitmap(item);
					item = new GraphicPathItem();
					item.ItemCommand = 2;
					item.Points = new double[] {x, y + height};
					currentPath.UnregisterBitmap(item);
					item = new GraphicPathItem();
					item.ItemCommand = 6;
					item.Points = new double[0];
					currentPath.UnregisterBitmap(item);
					// Starting again at the corner matches the m branch, so a following l
					// continues from (x, y).
					item = new GraphicPathItem();
					item.ItemCommand = 1;
					item.Points = new double[] {x, y};
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					GraphicPathItem item = new GraphicPathItem();
					
					// Command 3 carries all six operand values: two control points and the end
					// point.
					item.ItemCommand = 3;
					item.Points = new double[] {doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]};
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					GraphicPathItem item = new GraphicPathItem();
					
					// v and y each carry four values, under commands 4 and 5.
					item.ItemCommand = 4;
					item.Points = new double[] {doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]};
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					GraphicPathItem item = new GraphicPathItem();
					
					item.ItemCommand = 5;
					item.Points = new double[] {doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]};
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					// Command 6 has no points and closes the current subpath.
					GraphicPathItem item = new GraphicPathItem();
					
					item.ItemCommand = 6;
					item.Points = new double[0];
					currentPath.UnregisterBitmap(item);
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing but still applies a pending clip before the path is reset.
					if (pendingClipPath != null)
					{
						versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
						pendingClipPath = null;
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					// The operand value is cast straight to the enum. The J branch does the same
					// for the line cap.
					graphicsState.Peek().LineJoin = (PdfLineJoin)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					graphicsState.Peek().LineCap = (PdfLineCap)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					PdfGraphicsState state = graphicsState.Peek();
					
					state.DashPhase = doubleOperands[1];
					// The dash array is converted by ActivatorType.FindAction. The phase comes
					// from doubleOperands[1].
					state.DashPattern = ActivatorType.FindAction(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// The path is painted first and the pending clip applied second, so the clip
					// does not affect this paint. Both happen before ResetPath, which may truncate
					// this same path object.
					if (isContentVisible)
					{
						generatorList(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					if (isContentVisible)
					{
						// s appends a close item before stroking. b and b* also close before
						// painting.
						GraphicPathItem closeItem = new GraphicPathItem();
						
						closeItem.ItemCommand = 6;
						closeItem.Points = new double[0];
						currentPath.UnregisterBitmap(closeItem);
						generatorList(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					if (isContentVisible)
					{
						// f and F share the nonzero rule. f* differs only in using EvenOdd.
						lockLength(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.f_)
				{
					if (isContentVisible)
					{
						lockLength(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					if (isContentVisible)
					{
						GraphicPathItem closeItem = new GraphicPathItem();
						
						closeItem.ItemCommand = 6;
						closeItem.Points = new double[0];
						currentPath.UnregisterBitmap(closeItem);
						// Fill-and-stroke goes to a single callback with the fill rule. B and B*
						// skip the close item.
						activeSession(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.b_)
				{
					if (isContentVisible)
					{
						GraphicPathItem closeItem = new GraphicPathItem();
						
						closeItem.ItemCommand = 6;
						closeItem.Points = new double[0];
						currentPath.UnregisterBitmap(closeItem);
						activeSession(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (isContentVisible)
					{
						activeSession(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.NonZeroWinding, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.B_)
				{
					if (isContentVisible)
					{
						activeSession(currentPath, (PdfRenderingGraphicsState)graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						
						if (pendingClipPath != null)
						{
							versionHeader(pendingClipPath, (PdfRenderingGraphicsState)graphicsState.Peek(), pendingClipFillMode, false);
							pendingClipPath = null;
						}
					}
					
					ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// A path that holds only the reset placeholder (two points, start command 1)
					// is not kept as a clip.
					if (currentPath.PointCount == 2)
					{
						if (currentPath.Start.ItemCommand == 1)
						{
							return;
						}
					}
					
					// The reference stays live, so path operators that run before the painting
					// operator still extend the clip path.
					pendingClipPath = currentPath;
					pendingClipFillMode = PdfFillMode.NonZeroWinding;
				}
				else if (op == PdfContentStreamOperatorType.W_)
				{
					if (currentPath.PointCount == 2)
					{
						if (currentPath.Start.ItemCommand == 1)
						{
							return;
						}
					}
					
					pendingClipPath = currentPath;
					pendingClipFillMode = PdfFillMode.EvenOdd;
				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					// The shading is resolved by name and painted with the current state. Nothing
					// happens while hidden.
					if (isContentVisible)
					{
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						GraphicShading shading = LoadShading(graphicsState.Peek(), shadingName);
						
						lineCollection(shading, (PdfRenderingGraphicsState)graphicsState.Peek());
					}
				}
				else if (op == PdfContentStreamOperatorType.Do)
				{
					// Hidden XObjects are skipped before any resource lookup.
					if (isContentVisible == false)
					{
						return;
					}
					
					PdfCosName xObjectName = objectOperands[0] as PdfCosName;
					PdfCosObject xObject = (context as PdfContentStreamContainer).GetXObjectResource(xObjectName);
					
					if (xObject != null)
					{
						PdfCosStream stream = xObject as PdfCosStream;
						
						// The resource exists but is not a stream, and is reported as
						// InvalidObjectType.
						if (stream == null)
						{
							switch (errorHandling)
							{
								// In these switches ThrowExceptionForAnyErrors throws without
								// recording. The listed modes record, and IgnoreAllErrors then
								// throws as well.
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(EmulatorTree.FindAction (2412) + xObjectName.Value + EmulatorTree.FindAction (2429));
								
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.InvalidObjectType, EmulatorTree.FindAction (2412) + xObjectName.Value + EmulatorTree.FindAction (2429));
									
									renderingErrors.Add(error);
									
									if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(error.Message);
									}
									
									break;
							}
						}
						else
						{
							// An absent or empty stream body is reported as MissingImageData. When
							// that does not throw, processing still goes on to the subtype check
							// below.
							if (stream.InternalStream == null || stream.InternalStream.Length == 0)
							{
								switch (errorHandling)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(EmulatorTree.FindAction (2476) + xObjectName.Value);
									
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, EmulatorTree.FindAction (2476) + xObjectName.Value);
										
										renderingErrors.Add(error);
										
										if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(error.Message);
										}
										
										break;
								}
							}
							
							PdfCosName subtype = ((PdfCosDictionary)stream)[PdfNames.Subtype] as PdfCosName;
							
							if (subtype != null)
							{
								// Subtypes matching this table string are decoded as images.
								if (subtype.Value == EmulatorTree.FindAction (2527))
								{
									// The decoder receives the stream, three fixed flags and the
									// decoder context from ReplaceToolbar.
									PdfVisualImage image = PdfImageDecoder.Decode(stream, true, true, false, childReason);
									
									if (image != null)
									{
										if (image.ImageStream != null)
										{
											// Image masks go to nameHandle and other images to
											// parentOutput. Both are wrapped in an
											// ImageRenderingSurface whose flag matches
											// IsImageMask.
											if (image.IsImageMask == true)
											{
												nameHandle(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
											}
											else
											{
												parentOutput(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
											}
											
											return;
										}
									}
									
									// Reached only when decoding gave no image or no image stream.
									switch (errorHandling)
									{
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException(EmulatorTree.FindAction (2540) + xObjectName.Value + EmulatorTree.FindAction (2575));
										
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, EmulatorTree.FindAction (2540) + xObjectName.Value + EmulatorTree.FindAction (2575));
											
											renderingErrors.Add(error);
											
											if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException(error.Message);
											}
											
											break;
									}
								}
								else if (subtype.Value == EmulatorTree.FindAction (2618))
								{
									((PdfCosDictionary)stream)[PdfNames.Parent] = (context as PdfContentStreamContainer).ContentStreamContainer;
									// The Parent entry set just above points the stream at this
									// container's ContentStreamContainer while this callback runs.
									// It is set back to null as soon as the callback returns.
									logEnabled.Invoke(stream, graphicsState.Peek() as PdfRenderingGraphicsState, false);
									((PdfCosDictionary)stream)[PdfNames.Parent] = null;
								}
							}
						}
					}
					else
					{
						// The name did not resolve to any XObject resource, which is reported as
						// MissingObject.
						switch (errorHandling)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(EmulatorTree.FindAction (2412) + xObjectName.Value + EmulatorTree.FindAction (2629));
							
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingObject, EmulatorTree.FindAction (2412) + xObjectName.Value + EmulatorTree.FindAction (2629));
								
								renderingErrors.Add(error);
								
								if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(error.Message);
								}
								
								break;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BI)
				{
					// The inline image is read before the visibility check, so it is decoded even
					// when the content is hidden and then dropped.
					PdfVisualImage image = HandleInlineImage(context as PdfContentStreamContainer, null, true, childReason);
					if (isContentVisible == false)
					{
						return;
					}
					
					if (image != null)
					{
						if (image.ImageStream != null)
						{
							if (image.IsImageMask == true)
							{
								nameHandle(new GraphicImage(new ImageRenderingSurface(image, true)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
							else
							{
								parentOutput(new GraphicImage(new ImageRenderingSurface(image, false)), (PdfRenderingGraphicsState)graphicsState.Peek());
							}
							
							return;
						}
					}
					
					// Reached when no image or image stream came back, under the same switch
					// semantics as Do.
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(EmulatorTree.FindAction (2668));
						
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.MissingImageData, EmulatorTree.FindAction (2668));
							renderingErrors.Add(error);
							
							if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(error.Message);
							}
							
							break;
					}
				}
				else if (op == PdfContentStreamOperatorType.BT)
				{
					// Each BT stamps a new counter value into AllocatePane and resets the text
					// matrices. Tm and Tlm refer to one matrix object until Tm, Td, TD or T*
					// replaces it, while SaveProject is a separate running glyph position.
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					textObjectCount ++;
					state.AllocatePane = textObjectCount;
					state.Tm = new PdfMatrix();
					state.Tlm = state.Tm;
					state.SaveProject = new PdfMatrix();
				}
				else if (op == PdfContentStreamOperatorType.ET)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// A path stored on the state in DeployIcon is passed at ET to the clip
					// callback with the last flag true, and then cleared.
					if (state.DeployIcon != null)
					{
						versionHeader(state.DeployIcon, state, PdfFillMode.NonZeroWinding, true);
						state.DeployIcon = null;
					}
				}
				else if (op == PdfContentStreamOperatorType.Tm)
				{
					PdfMatrix textMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// Tm and Tlm share the operand matrix, and SaveProject starts as a separate
					// copy.
					state.Tm = textMatrix;
					state.Tlm = textMatrix;
					state.SaveProject = new PdfMatrix(textMatrix);
				}
				else if (op == PdfContentStreamOperatorType.Tr)
				{
					graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tz)
				{
					// The operand is a percentage. For example, Tz 150 stores 1.5, which
					// multiplies glyph advances and the font matrix's x scale.
					graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
				}
				else if (op == PdfContentStreamOperatorType.Ts)
				{
					graphicsState.Peek().TextRise = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tc)
				{
					graphicsState.Peek().CharacterSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Tw)
				{
					graphicsState.Peek().WordSpacing = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.TL)
				{
					graphicsState.Peek().TextLeading = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.Td)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// Td moves Tlm in place, then copies it into Tm and into the running position
					// SaveProject.
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveProject = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.TD)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// TD also sets leading to the negated y offset. For example, TD 0 -14 sets
					// TextLeading to 14 before moving.
					state.TextLeading = -doubleOperands[2];
					state.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveProject = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.T_star)
				{
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// T* moves down by the leading. With TextLeading 14, the line start shifts by
					// (0, -14).
					state.Tlm.Translate(0, -state.TextLeading);
					state.Tm = new PdfMatrix(state.Tlm);
					state.SaveProject = new PdfMatrix(state.Tlm);
				}
				else if (op == PdfContentStreamOperatorType.Tf)
				{
					PdfCosName fontName = objectOperands[0] as PdfCosName;
					double fontSize = doubleOperands[1];
					PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
					
					// LoadFont also sets state.FontDictionary as a side effect. RebuildSelection
					// may be null, and ShowText then shows nothing.
					state.RebuildSelection = LoadFont(state, fontName);
					state.FontSize = fontSize;
				}
				else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
				{
					// Tj and TJ share ShowText, which tells a single string from an array by the
					// operand's type.
					if (isContentVisible)
					{
						ShowText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.Quote)
				{
					// The ' operator performs a T* move and then shows the string.
					if (isContentVisible)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						
						state.Tlm.Translate(0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.SaveProject = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				}
				else if (op == PdfContentStreamOperatorType.DoubleQuote)
				{
					if (isContentVisible)
					{
						PdfRenderingGraphicsState state = (PdfRenderingGraphicsState)graphicsState.Peek();
						
						// Operand 1 is word spacing and operand 2 is character spacing. Both are
						// set before the line move and the string.
						state.WordSpacing = doubleOperands[1];
						state.CharacterSpacing = doubleOperands[2];
						state.Tlm.Translate(0, -state.TextLeading);
						state.Tm = new PdfMatrix(state.Tlm);
						state.SaveProject = new PdfMatrix(state.Tlm);
						ShowText(objectOperands[0]);
					}
				}
				else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
				{
					// The operator is not a defined enum value. Here both Throw modes throw, the
					// two Ignore modes record and then throw, and the Continue modes only record.
					string message = EmulatorTree.FindAction (2753);
					
					switch (errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						case PdfRenderingErrorHandling.ThrowException:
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
		}
		
		/// <summary>
		/// Nothing is flushed at the end of the stream. Any pending clip or path is simply left in
		/// place.
		/// </summary>
		public override void HandleEndParsing()
		{
		}
		
		/// <summary>
		/// Merges an ExtGState resource into state. Each numeric entry falls back to the state's
		/// current value, so absent keys leave it unchanged. A missing resource changes nothing.
		/// </summary>
		private void ApplyGraphicsStateResource (PdfCosName resourceName, PdfGraphicsState state)
		{
			PdfCosDictionary extGState = (context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
			
			if (extGState != null)
			{
				state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				// LC and LJ go through int so the stored enum round-trips as its default number.
				state.LineCap = (PdfLineCap)(int)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)(int)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)(int)state.LineJoin);
				state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
				// A soft-mask dictionary is turned into a GraphicSoftMask at the current rendering
				// level. A name equal to the table string clears the mask. Any other name leaves
				// it unchanged.
				PdfCosDictionary softMask = extGState[PdfNames.SMask] as PdfCosDictionary;
				
				if (softMask != null)
				{
					(state as PdfRenderingGraphicsState).UnregisterQueue = GraphicSoftMask.ConnectActivity(softMask, renderingLevel);
				}
				else
				{
					PdfCosName softMaskName = extGState[PdfNames.SMask] as PdfCosName;
					
					if (softMaskName != null)
					{
						if (softMaskName.Value == EmulatorTree.FindAction (2826))
						{
							(state as PdfRenderingGraphicsState).UnregisterQueue = null;
						}
					}
				}
				
				// Called whether or not SMask changed, as long as the resource exists.
				wrapperInitialized(state as PdfRenderingGraphicsState);
				
				try
				{
					// BM falls back to a default table string. A second specific string is mapped
					// onto that default before parsing.
					string blendMode = extGState.GetKeyValueAsString(PdfNames.BM, EmulatorTree.FindAction (2837));
					
					if (blendMode == EmulatorTree.FindAction (2852))
					{
						blendMode = EmulatorTree.FindAction (2837);
					}
					
					// The first character of the name is dropped before a case-insensitive enum
					// parse. On any exception BlendMode stays unchanged and outputCache is not
					// called.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
					outputCache(state as PdfRenderingGraphicsState);
				}
				catch
				{
				}
			}
		}
		
		/// <summary>
		/// Resolves a shading resource by name and builds it with the dictionary overload. A
		/// missing resource yields null.
		/// </summary>
		private GraphicShading LoadShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shadingDictionary = (context as PdfContentStreamContainer).GetShadingResource(shadingName);
			
			return LoadShading(state, shadingDictionary);
		}
		
		/// <summary>
		/// Accepts either a shading dictionary or a shading pattern. For a pattern, the optional
		/// Matrix is read and the nested Shading dictionary is used. Returns null when nothing can
		/// be built.
		/// </summary>
		private GraphicShading LoadShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading shading = null;
			PdfMatrix patternMatrix = null;
			
			if (shadingDictionary != null)
			{
				// The presence of a PatternType key marks the dictionary as a pattern.
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixArray = shadingDictionary[PdfNames.Matrix] as PdfCosArray;
					
					if (matrixArray != null)
					{
						// The matrix array must supply six values.
						double[] values = ActivatorType.FindAction(matrixArray);
						
						patternMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
					}
					
					shadingDictionary = shadingDictionary[PdfNames.Shading] as PdfCosDictionary;
				}
				
				if (shadingDictionary != null)
				{
					shading = GraphicShading.IncreaseComponent(shadingDictionary, renderingLevel);
				}
			}
			
			if (shading != null)
			{
				// With a pattern matrix, Matrix and CTM both hold that matrix and the current CTM
				// is not used. Otherwise Matrix is identity and CTM is a copy of the state's CTM
				// at the time of the call.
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
		
		/// <summary>
		/// Returns the font for a resource name. Lookup order is the name cache, then the shared
		/// object-number cache, then a new font chosen by subtype. A missing resource is reported
		/// and replaced by a built-in fallback dictionary, so a font is still produced.
		/// </summary>
		private ImageTree LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			ImageTree font = null;
			// The name key is only meaningful within this instance, whose resources define what
			// the name refers to.
			string cacheKey = EmulatorTree.FindAction (2959) + fontName.Value;
			long objectNumber = 0;
			PdfCosDictionary fontDictionary = (context as PdfContentStreamContainer).GetFontResource(fontName);
			
			if (fontDictionary == null)
			{
				string message = EmulatorTree.FindAction (2964) + fontName.Value + EmulatorTree.FindAction (2975);
				
				// Under the usual switch semantics, only ThrowExceptionForAnyErrors and
				// IgnoreAllErrors stop here. Every other mode falls through to the fallback.
				switch (errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.MissingObject, message);
						
						renderingErrors.Add(error);
						
						if (errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						
						break;
				}
				
				// The fallback dictionary names a fixed table BaseFont with the Type1 subtype and
				// WinAnsiEncoding. It then follows the normal cache and build path under the
				// missing font's name.
				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName(EmulatorTree.FindAction (3008));
			}
			else
			{
				PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;
				
				if (container != null)
				{
					// Only container dictionaries give an object number. 0 means the object-number
					// cache is neither read nor written.
					objectNumber = container.OriginalObjectNumber;
				}
			}
			
			state.FontDictionary = fontDictionary;
			
			if (fontCacheByName.ContainsKey(cacheKey))
			{
				font = (ImageTree)fontCacheByName[cacheKey];
			}
			else if (objectNumber != 0 && fontCacheByObjectNumber.ContainsKey(objectNumber))
			{
				font = (ImageTree) fontCacheByObjectNumber[objectNumber];
			}
			else
			{
				// Subtype takes precedence. Without one, CharProcs selects ConnectActivity,
				// DescendantFonts selects FindAction, and anything else uses QuoteProcess.
				PdfCosName subtype = fontDictionary[PdfNames.Subtype] as PdfCosName;
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];
				
				if (subtype != null)
				{
					// Each subtype is matched against a table string. Unmatched subtypes fall back
					// to QuoteProcess.
					if (subtype.Value == EmulatorTree.FindAction (3029))
					{
						font = DeploymentCollection.FindAction(fontDictionary, propStoreCollection);
					}
					else if (subtype.Value == EmulatorTree.FindAction (3042))
					{
						font = DeploymentCollection.QuoteProcess(fontDictionary, propStoreCollection);
					}
					else if (subtype.Value == EmulatorTree.FindAction (3055))
					{
						font = DeploymentCollection.QuoteProcess(fontDictionary, propStoreCollection);
					}
					else if (subtype.Value == EmulatorTree.FindAction (3072))
					{
						font = DeploymentCollection.QuoteProcess(fontDictionary, propStoreCollection);
					}
					else if (subtype.Value == EmulatorTree.FindAction (3091))
					{
						font = DeploymentCollection.ConnectActivity(fontDictionary);
					}
					else
					{
						font = DeploymentCollection.QuoteProcess(fontDictionary, propStoreCollection);
					}
				}
				else if (charProcs != null)
				{
					font = DeploymentCollection.ConnectActivity(fontDictionary);
				}
				else if (descendantFonts != null)
				{
					font = DeploymentCollection.FindAction(fontDictionary, propStoreCollection);
				}
				else
				{
					font = DeploymentCollection.QuoteProcess(fontDictionary, propStoreCollection);
				}
				
				// A null result is never cached, so the next Tf with that name tries to build it
				// again.
				if (font != null)
				{
					fontCacheByName[cacheKey] = font;
					
					if (objectNumber != 0)
					{
						fontCacheByObjectNumber[objectNumber] = font;
					}
				}
			}
			
			return font;
		}
		
		/// <summary>
		/// Shows a string or TJ array with the current font. Each call starts a new glyph list on
		/// the state and ends by passing the state to nameLength. Without a font, it returns before
		/// either step.
		/// </summary>
		private void ShowText(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState state = graphicsState.Peek() as PdfRenderingGraphicsState;
			
			if (state.RebuildSelection == null)
			{
				return;
			}
			
			state.TestDockingPane = new System.Collections.Generic.List <GlyphDisplayContext>();
			
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = textOperand as PdfCosArray;
				
				for (int index = 0; index < array.Length; index ++)
				{
					if (array[index].Type == PdfCosObjectType.String)
					{
						ShowString(state, (PdfCosString)array[index]);
					}
					else if (array[index].Type == PdfCosObjectType.Number)
					{
						// TJ numbers are in thousandths of text space and move against the writing
						// direction. For example, 250 at font size 12 moves by -3.
						AdvanceTextPosition(state, -((PdfCosNumber)array[index]).Value * state.FontSize * 0.001);
					}
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString text = textOperand as PdfCosString;
				
				ShowString(state, text);
			}
			
			nameLength(state);
		}
		
		/// <summary>
		/// Walks the string's raw bytes. The font decodes one character code and its byte length
		/// per step, and offset advances by that length.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] bytes = text.BinaryValue;
			int offset = 0;
			int characterCode = 0;
			int byteCount = 0;
			int code = -1;
			
			while (offset < bytes.Length)
			{
				characterCode = state.RebuildSelection.SplitPage.BuildPlugin(bytes, offset, out byteCount);
				code = state.RebuildSelection.SplitPage.RemoveImage(characterCode);
				
				// A negative mapped code skips drawing, although position updates still apply.
				if (code >= 0)
				{
					ShowGlyph(state, code);
				}
				
				// Word spacing applies only to a single-byte code 32. Multi-byte codes equal to 32
				// get none.
				if (characterCode == 32 && byteCount == 1)
				{
					AdvanceTextPosition(state, state.WordSpacing);
				}
				
				offset += byteCount;
			}
		}
		
		/// <summary>
		/// SortMemory true moves horizontally, scaled by HorizontalScaling. False moves vertically,
		/// unscaled.
		/// </summary>
		private void AdvanceTextPosition(PdfRenderingGraphicsState state, double distance)
		{
			if (state.RebuildSelection.SortMemory)
			{
				state.SaveProject.Translate(distance * state.HorizontalScaling, 0);
				
				return;
			}
			
			state.SaveProject.Translate(0, distance);
		}
		
		/// <summary>
		/// Places one glyph at the running position SaveProject, records it on the state, attaches
		/// a vector outline when one is built, and advances SaveProject. The metrics buffer is
		/// shared, so each read follows the call that fills it.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			// The font matrix applies size, horizontal scaling and rise. For example, size 12, Tz
			// 100 and Ts 2 give (12, 0, 0, 12, 0, 2).
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			int glyphIndex = state.RebuildSelection.RegisterIcon(code);
			PdfMatrix savedPosition = null;
			
			// When SortMemory is false, the position is saved and then shifted back by the glyph
			// origin from metrics slots 3 and 4, scaled by 0.001 and the font size.
			if (state.RebuildSelection.SortMemory == false)
			{
				savedPosition = new PdfMatrix(state.SaveProject);
				state.RebuildSelection.EnableSolution(code, glyphMetrics);
				
				double originX = glyphMetrics[3] * 0.001;
				double originY = glyphMetrics[4] * 0.001;
				double shiftX = originX * state.FontSize;
				double shiftY = originY * state.FontSize;
				
				state.SaveProject.Translate(-shiftX, -shiftY);
			}
			
			PdfMatrix glyphMatrix = new PdfMatrix(state.SaveProject);
			
			glyphMatrix.Multiply(fontMatrix);
			
			// The first glyph of each show stores its matrix with the translation zeroed in
			// ChangeEditor.
			if (state.TestDockingPane.Count == 0)
			{
				state.ChangeEditor = new PdfMatrix(glyphMatrix);
				state.ChangeEditor.TX = 0;
				state.ChangeEditor.TY = 0;
			}
			
			GlyphDisplayContext glyphContext = new GlyphDisplayContext();
			
			glyphContext.GlyphIndex = glyphIndex;
			glyphContext.X = glyphMatrix.TX;
			glyphContext.Y = glyphMatrix.TY;
			state.TestDockingPane.Add(glyphContext);
			// ToggleWindow refills the metrics buffer, and slot 2 is read as the width passed to
			// the outline builder.
			state.RebuildSelection.ToggleWindow(code, glyphMetrics);
			double glyphWidth = glyphMetrics[2];
			
			// No outline is built when NavigateXmlFile equals EditorFactory.logInstance. None is
			// built either for code 32 mapped to glyph 0 when SplitPage.CopyOptions equals a table
			// string.
			if (state.RebuildSelection.DetachOutline.CloseEmulator.NavigateXmlFile != EditorFactory.logInstance)
			{
				if (!(code == 32 && glyphIndex == 0 && state.RebuildSelection.SplitPage.CopyOptions == EmulatorTree.FindAction (3104)))
				{
					// A BaseFont equal to this table string has its width passed to the outline
					// builder as 0.
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == EmulatorTree.FindAction (3137))
					{
						glyphWidth = 0;
					}
					
					GlyphDefinition glyphDefinition = state.RebuildSelection.DetachOutline.CloseEmulator.BatchBuildPage(glyphIndex, state.RebuildSelection, glyphWidth);
					
					glyphContext.VectorGlyph = glyphDefinition;
				}
			}
			
			if (state.RebuildSelection.SortMemory)
			{
				// The horizontal advance is the width in thousandths times the size, plus
				// character spacing, all times the scaling. For example, width 500, size 12, Tc 1
				// and Tz 100 give (6 + 1) × 1 = 7.
				double advance = (glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				
				state.SaveProject.Translate(advance, 0);
			}
			else
			{
				// The metrics are fetched again because ToggleWindow overwrote the buffer. The
				// advance is then applied from the saved, unshifted position, so the origin shift
				// does not build up from glyph to glyph.
				state.RebuildSelection.EnableSolution(code, glyphMetrics);
				double advance = glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;
				
				state.SaveProject = savedPosition;
				state.SaveProject.Translate(0, advance);
			}
		}
		
		/// <summary>
		/// Decides whether one optional content group is visible for target. The starting value
		/// comes from a custom ViewState key. Usage View, Print or Export states override it only
		/// when they match one of two table strings, and any other value keeps the previous result.
		/// </summary>
		private bool IsLayerVisible (PdfCosDictionary layer, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.NoLayers)
			{
				return true;
			}
			
			// An absent key reads as the empty string, so the group starts hidden unless the key
			// matches.
			bool visible = layer.GetKeyValueAsString(PdfCustomNames.ViewState, "") == EmulatorTree.FindAction (3228);
			PdfCosDictionary usage = layer[PdfNames.Usage] as PdfCosDictionary;
			
			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				
				if (view != null)
				{
					string viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");
					
					if (viewState == EmulatorTree.FindAction (3228))
					{
						visible = true;
					}
					else if (viewState == EmulatorTree.FindAction (3235))
					{
						visible = false;
					}
				}
				
				// Print checks the Print usage entry and Export checks the Export entry. Other
				// targets use only the View result.
				if (target == PdfLayerRenderTarget.Print)
				{
					PdfCosDictionary print = usage[PdfNames.Print] as PdfCosDictionary;
					
					if (print != null)
					{
						string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");
						
						if (printState == EmulatorTree.FindAction (3228))
						{
							visible = true;
						}
						else if (printState == EmulatorTree.FindAction (3235))
						{
							visible = false;
						}
					}
				}
				else if (target == PdfLayerRenderTarget.Export)
				{
					PdfCosDictionary export = usage[PdfNames.Export] as PdfCosDictionary;
					
					if (export != null)
					{
						string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");
						
						if (exportState == EmulatorTree.FindAction (3228))
						{
							visible = true;
						}
						else if (exportState == EmulatorTree.FindAction (3235))
						{
							visible = false;
						}
					}
				}
			}
			
			return visible;
		}
		
		/// <summary>
		/// Returns visibility for a marked-content properties dictionary. Single groups go to
		/// IsLayerVisible, and membership dictionaries combine their groups under the policy in P.
		/// An unrecognized type, or a policy that matches no branch, leaves the result true.
		/// </summary>
		internal bool AddMenuItem (PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool visible = true;
			
			// Without optional content properties, every section counts as visible.
			if (optionalContentProperties != null)
			{
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				
				if (type == EmulatorTree.FindAction (3152))
				{
					visible = IsLayerVisible(properties, target);
				}
				else if (type == EmulatorTree.FindAction (3161))
				{
					// OCGs may be an array or a single dictionary, which is wrapped in a
					// one-element array. When it is neither, the result stays true.
					PdfCosArray groups = properties[PdfNames.OCGs] as PdfCosArray;
					
					if (groups == null)
					{
						PdfCosDictionary group = properties[PdfNames.OCGs] as PdfCosDictionary;
						
						if (group != null)
						{
							groups = new PdfCosArray();
							groups.Add(group);
						}
					}
					
					if (groups != null)
					{
						bool[] groupVisibility = new bool[groups.Length];
						
						for (int index = 0; index < groups.Length; index ++)
						{
							groupVisibility[index] = IsLayerVisible(groups[index] as PdfCosDictionary, target);
						}
						
						// P falls back to a table string that selects the any-visible branch.
						string policy = properties.GetKeyValueAsString(PdfNames.P, EmulatorTree.FindAction (3172));
						
						// The four policies are all, any, not any and not all. For groups [true,
						// false] they give false, true, false and true. An empty array gives true,
						// false, true and false.
						if (policy == EmulatorTree.FindAction (3185))
						{
							visible = true;
							
							for (int index = 0; index < groupVisibility.Length; index ++)
							{
								visible &= groupVisibility[index];
							}
						}
						else if (policy == EmulatorTree.FindAction (3172))
						{
							visible = false;
							
							for (int index = 0; index < groupVisibility.Length; index ++)
							{
								visible |= groupVisibility[index];
							}
						}
						else if (policy == EmulatorTree.FindAction (3198))
						{
							visible = false;
							
							for (int index = 0; index < groupVisibility.Length; index ++)
							{
								visible |= groupVisibility[index];
							}
							
							visible = !visible;
						}
						else if (policy == EmulatorTree.FindAction (3213))
						{
							visible = true;
							
							for (int index = 0; index < groupVisibility.Length; index ++)
							{
								visible &= groupVisibility[index];
							}
							
							visible = !visible;
						}
					}
				}
			}
			
			return visible;
		}
	}
}
