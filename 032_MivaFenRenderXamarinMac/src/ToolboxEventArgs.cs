/*
 * Interprets PDF page content operators for rendering: the base PdfContentParser passes each
 * operator and its operands to HandleOperator, which updates the top of a stack of
 * PdfRenderingGraphicsState objects, builds the current path, and hands paths, clips, images,
 * shadings, patterns and text to callback fields. States removed by restores are pooled for reuse.
 * A visibility stack tracks optional content so that painting is skipped inside hidden sections.
 * Fonts are cached per instance and, by object number, in a cache shared between instances.
 * Depending on the error handling mode, problems are thrown or recorded in a caller-owned error
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Operators;

using PdfImageDecoderContext = MivaFen.Imaging.PdfImageDecoderContext;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ToolboxEventArgs : PdfContentParser
	{
		/// <summary>
		/// Page number stamped into every PdfRenderingError this instance records.
		/// </summary>
		private int pageIndex;
		/// <summary>
		/// Graphics states released by the restore operator. AcquireGraphicsState pops from here
		/// before it allocates, so a restore followed by a save reuses an object instead of
		/// creating one.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Error list supplied by the caller and shared with it. Errors are only ever appended
		/// here, never removed.
		/// </summary>
		private List<PdfRenderingError> renderingErrors;
		private bool renderingFlag;
		private int renderingLevel;
		/// <summary>
		/// When null, ReduceMenu skips every check and reports content as shown.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// PdfLayerRenderTarget.None turns off marked-content tracking: BDC, BMC and EMC return
		/// without touching visibilityStack, and contentVisible stays true.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open marked-content section, holding the combined visibility in effect
		/// inside that section.
		/// </summary>
		private Stack<bool> visibilityStack;
		/// <summary>
		/// Checked by the painting, image, shading and text-showing branches. State-changing
		/// operators run regardless, so content that becomes visible later still sees correct
		/// state.
		/// </summary>
		private bool contentVisible;
		private string instanceId;
		/// <summary>
		/// Scratch buffer of 64 doubles reused for every glyph. PublishStore and ViewMemory
		/// overwrite it, so a value must be read right after the call that filled it.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Path under construction. Path operators append to it, and painting operators hand it on
		/// and then reset it through ResetPath.
		/// </summary>
		private ExtensibleGraphicPath graphicPath;
		/// <summary>
		/// Pending clip set by W or W*. It refers to the same object as graphicPath, so it must
		/// reach lastAddress before ResetPath clears the path.
		/// </summary>
		private ExtensibleGraphicPath clippingPath;
		private PdfFillMode clippingFillMode;
		/// <summary>
		/// Exposed through DisconnectWindow and seeded from the initial state's ClipDepth in the
		/// second constructor; no operator handled here changes it.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counter of BT operators, stamped into the state's FreeAddin. The second constructor
		/// starts it from initialState.FreeAddin, so numbering continues across nested content.
		/// </summary>
		private int textObjectCount;
		protected PdfImageDecoderContext imageDecoderContext;
		/// <summary>
		/// Chooses between throwing and recording errors. It defaults to IgnorePageContentErrors
		/// and can be changed through ChangeSolution.
		/// </summary>
		private PdfRenderingErrorHandling errorHandling;
		/// <summary>
		/// These internal fields are supplied from outside. handlerPosition is passed to the
		/// ViewContext font loaders; each of the others is invoked as a delegate where output is
		/// produced, so it must be set before parsing content that reaches that operator, or the
		/// call throws.
		/// </summary>
		internal PdfFontSubstitution handlerPosition;
		internal IconCollection firstAddress;
		internal ServerTree currentWrapper;
		internal RegistryResolver nameHeader;
		internal FormService lastAddress;
		internal StoreSite currentAddress;
		internal IconService colorHeader;
		internal DockingPaneProvider nextTimer;
		internal StoreSerializer logInitialized;
		internal DomainContext pathLength;
		internal DomainEventArgs idDisposed;
		internal DomainEventArgs activeLock;
		internal FormTree nextFont;
		internal ComponentManager nameDisposed;
		internal ResourceDesigner optionsHeader;
		private Dictionary<string, PdfColorSpace> dataCache;
		/// <summary>
		/// Fonts loaded by this instance, keyed by a fixed prefix plus the font resource name.
		/// </summary>
		private Dictionary<string, object> fontCache;
		/// <summary>
		/// Fonts keyed by the font dictionary's original object number. The caller passes this
		/// cache in so that several instances can reuse each other's fonts; object number 0 is
		/// never stored.
		/// </summary>
		private Dictionary<long, object> sharedFontCache;

		/// <summary>
		/// Builds an instance with a fresh default rendering state. The state left on the stack by
		/// the base constructor is replaced, so every entry on graphicsState is a
		/// PdfRenderingGraphicsState, which the casts in HandleOperator rely on. A caller-supplied
		/// path is reused after PrintXmlFile is called on it; otherwise a new path is created.
		/// </summary>
		internal ToolboxEventArgs(Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderingFlag, int renderingLevel)
			: base(null, contentData)
		{
			this.instanceId = Guid.NewGuid().ToString();
			
			// Discards the state the base constructor pushed; the popped value is not used.
			PdfGraphicsState gs = this.graphicsState.Pop();
			
			this.graphicsState.Push (new PdfRenderingGraphicsState ());
			
			if (graphicPath == null) {
				this.graphicPath = new ExtensibleGraphicPath();
			} else {
				this.graphicPath = graphicPath;
				this.graphicPath.PrintXmlFile();
			}
				
			this.dataCache = new Dictionary<string, PdfColorSpace>();
			this.fontCache = new Dictionary<string, object>();
			this.sharedFontCache = sharedFontCache;
		
			this.glyphMetrics = new double [64];
			this.clipDepth = 0;
			this.textObjectCount = 0;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;

			this.visibilityStack = new Stack<bool>();
			this.contentVisible = true;
			this.renderingFlag = renderingFlag;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderingLevel = renderingLevel;
		}
		
		/// <summary>
		/// Builds an instance whose starting state is filled from initialState and which continues
		/// that state's clip depth and text object count, so content parsed here picks up where the
		/// caller's state left off. initialState itself is not pushed; a pooled or new object
		/// receives its values.
		/// </summary>
		internal ToolboxEventArgs(PdfRenderingGraphicsState initialState, Dictionary<long, object> sharedFontCache, int pageIndex, List<PdfRenderingError> renderingErrors, byte[] contentData, ExtensibleGraphicPath graphicPath, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool renderingFlag, int renderingLevel)
			: base(null, initialState, contentData)
		{
			// Must be created before AcquireGraphicsState runs below, because that method reads
			// the pool's Count.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.instanceId = Guid.NewGuid().ToString();
			
			PdfGraphicsState gs = this.graphicsState.Pop();
			this.graphicsState.Push(AcquireGraphicsState(initialState));
			
			if (graphicPath == null) {
				this.graphicPath = new ExtensibleGraphicPath();
			} else {
				this.graphicPath = graphicPath;
				this.graphicPath.PrintXmlFile();
			}

			this.dataCache = new Dictionary<string, PdfColorSpace>();
			this.fontCache = new Dictionary<string, object>();
			this.sharedFontCache = sharedFontCache;

			this.glyphMetrics = new double [64];
			// Carried over from the caller's state, so initialState must not be null here.
			this.clipDepth = initialState.ClipDepth;
			this.textObjectCount = initialState.FreeAddin;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			
			this.pageIndex = pageIndex;
			this.renderingErrors = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.visibilityStack = new Stack<bool>();			
			this.contentVisible = true;
			
			this.renderingFlag = renderingFlag;
			this.renderingLevel = renderingLevel;
		}
		
		internal int DisconnectWindow
		{
			get { return this.clipDepth; }
			set { this.clipDepth = value; }
		}

		/// <summary>
		/// BT increments this value. Callers can read the count after parsing, or set it to change
		/// where BT numbering continues.
		/// </summary>
		internal int NavigateImage
		{
			get { return this.textObjectCount; }
			set { this.textObjectCount = value; }
		}

		internal PdfImageDecoderContext UpdateBookmark
		{
			get { return this.imageDecoderContext; }
			set { this.imageDecoderContext = value; }
		}

		internal PdfRenderingErrorHandling ChangeSolution
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}

		
		/// <summary>
		/// Returns a state filled from source through UpdateFromGraphicsState, reusing a pooled
		/// object when one exists. For example, after two Q operators the pool holds two objects,
		/// so the next two q operators allocate nothing.
		/// </summary>
		private PdfRenderingGraphicsState AcquireGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState gs;
			
			if (this.graphicsStatePool.Count == 0) {
				gs = new PdfRenderingGraphicsState();
			} else {
				gs = this.graphicsStatePool.Pop();
			}
			
			gs.UpdateFromGraphicsState(source);
			
			return gs;
		}
		
		
		/// <summary>
		/// Ends the current path: it drops any pending clip reference and calls InsertXmlFile on
		/// graphicPath. Every painting operator and n do this after handing the path on.
		/// </summary>
		private  void ResetPath()
		{
			this.clippingPath = null;
			this.graphicPath.InsertXmlFile();
		}


		/// <summary>
		/// Handles one parsed operator. Numeric operands are read from index 1 upward; index 0 of
		/// doubleOperands appears only in the validation message. ancestors is passed through to
		/// the pattern and XObject callbacks. Branches that do not return fall through to the final
		/// unknown-operator check.
		/// </summary>
		public override void HandleOperator (PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// For invalid operands, ThrowException and ThrowExceptionForAnyErrors throw at once.
			// Other modes record an InvalidPageContentOperator error, and IgnorePageContentErrors
			// and IgnoreAllErrors then throw as well, so only the two Continue modes skip the
			// operator quietly.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				string errorMessage = string.Format (PathSite.ClearVector(2199), op, (doubleOperands[0]), (objectOperands.Count)); 
					
				if (errorHandling == PdfRenderingErrorHandling.ThrowException || errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException (errorMessage);
				}
				else
				{
					PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentOperator, errorMessage);
					this.renderingErrors.Add(renderingError);

					if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException (renderingError.Message);
					}
				}
				
				return;
			}
			
			// For a section with properties, ReduceMenu decides visibility only when the first
			// operand is a name equal to a fixed value and the second names a property resource.
			// Any other operand shape leaves show true.
			if (op == PdfContentStreamOperatorType.BDC)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					bool show = true;
					
					if (objectOperands.Count > 1)
					{
						PdfCosName mc = objectOperands[0] as PdfCosName;
						
						if (mc != null )
						{
							if (mc.Value == PathSite.ClearVector(2409))
							{
								PdfCosName propertyName = objectOperands[1] as PdfCosName;
								
								if (propertyName != null)
								{
									PdfCosDictionary propertyResource = ((PdfContentStreamContainer)this.context).GetPropertyResource(propertyName);
									if (propertyResource != null)
									{
										show = ReduceMenu(propertyResource, this.layerRenderTarget);
									}
								}
							}
						}
					}
					
					// The pushed value is this section's visibility ANDed with contentVisible, so
					// a hidden outer section keeps inner content hidden.
					this.contentVisible &= show;
					this.visibilityStack.Push(this.contentVisible);
				}
				return;
			}
			
			// A section without properties inherits the enclosing section's visibility, or true at
			// top level, so the matching EMC pops an entry of its own.
			if (op == PdfContentStreamOperatorType.BMC)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					bool show = (this.visibilityStack.Count > 0)?this.visibilityStack.Peek():true;
					this.visibilityStack.Push(show);
				}
				return;
			}

			// Closes the innermost section and restores contentVisible from the new top. Example:
			// BDC hidden, BMC, EMC, EMC gives stacks [false], [false,false], [false], [] and
			// contentVisible false, false, false, true. An unmatched EMC on an empty stack just
			// sets contentVisible to true.
			if (op == PdfContentStreamOperatorType.EMC)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					if (this.visibilityStack.Count > 0)
					{
						bool show = this.visibilityStack.Pop();
					}
					
					this.contentVisible = (this.visibilityStack.Count > 0)?this.visibilityStack.Peek():true;
				}
				return;
			}

			// save graphics state
			if (op == PdfContentStreamOperatorType.QuoteParen || op == PdfContentStreamOperatorType.q)
			{
				// push a copy of the current graphics state
				PdfGraphicsState gs = this.graphicsState.Peek();
				// The new top is a copy of the old one, so a matching Q only needs to pop it. The
				// currentAddress delegate then receives the new top state.
				this.graphicsState.Push(AcquireGraphicsState(gs as PdfRenderingGraphicsState));
				this.currentAddress(this.graphicsState.Peek() as PdfRenderingGraphicsState);
				return;
			}

			if (op == PdfContentStreamOperatorType.Q)
			{
				// restore last graphics state
				this.clippingPath = null;

				// there must always be at least one graphics state on the stack (the initial one)
				if (this.graphicsState.Count > 1)
				{
					// pop the current state goes back to last save state.
					PdfGraphicsState graphicsState = this.graphicsState.Peek();
					// Before this branch, any pending clip is dropped. The popped state goes to
					// the pool for AcquireGraphicsState, and colorHeader receives the state that
					// is now current.
					PdfGraphicsState unused = this.graphicsState.Pop();
					
					this.graphicsStatePool.Push(graphicsState as PdfRenderingGraphicsState);
					
					graphicsState = this.graphicsState.Peek();
					
					this.colorHeader(graphicsState as PdfRenderingGraphicsState);
				}
				else
				{
					// A restore with only the initial state left follows the same throw-or-record
					// rule as operand validation, using the TooManyGraphicsStateRestores error
					// type. The initial state is never popped.
					if (this.errorHandling == PdfRenderingErrorHandling.ThrowException || this.errorHandling == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException (PathSite.ClearVector(2416));
					}
					else
					{
						PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.TooManyGraphicsStateRestores, PathSite.ClearVector(2416));
						this.renderingErrors.Add(renderingError);
						
						if (this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors || this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException (renderingError.Message);
						}
					}
				}

				return;
			}
			
			if (op == PdfContentStreamOperatorType.gs)
			{
				// Applies the named ExtGState resource directly to the current top state, so a
				// later Q discards it along with that state.
				PdfCosName extGStateName = objectOperands[0] as PdfCosName;

				this.ApplyExtGState(extGStateName, this.graphicsState.Peek());
				return;
			}
			
			if (op == PdfContentStreamOperatorType.CS)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

				// Sets the stroke color space by name through ExitProcess; the cs branch below
				// uses UnregisterMethod for the fill side.
				this.ExitProcess(colorSpaceName);
				return;
			}

			if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				this.UnregisterMethod(colorSpaceName);
				return;
			}

			if (op == PdfContentStreamOperatorType.SC)
			{
				// set stroking color
				PdfGraphicsState gs = this.graphicsState.Peek();

				// Takes as many operands as the current stroke color space has components,
				// starting at index 1. Example: with three components and operands [x, 0.1, 0.2,
				// 0.3], the color becomes {0.1, 0.2, 0.3}.
				double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.StrokeColor = color;

				return;
			}

			// A pattern color space takes a name operand instead of numbers; other spaces behave
			// like SC. Nothing happens when no stroke color space is set.
			if (op == PdfContentStreamOperatorType.SCN)
			{
				// Pattern colorspace?
				
				PdfGraphicsState gs = this.graphicsState.Peek();

				if (gs.StrokeColorSpace != null)
				{
					if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// Pattern
						gs.StrokeColorSpaceID = objectOperands[0].ToString();
						// The pattern name is kept as the color space ID before the resource
						// lookup, so an unknown pattern name changes only the ID.
						PdfCosDictionary patternDictionary = ((PdfContentStreamContainer)this.context).GetPatternResource(objectOperands[0] as PdfCosName);
						
						if (patternDictionary != null)
						{
							// PatternType defaults to 0, which matches neither branch, so a
							// dictionary without that key sets no pattern.
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							
							// Tiling pattern
							if (patternType == 1)
							{
								int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								
								// Uncolored pattern
								if (paintType == 2)
								{
									// For an uncolored tiling pattern the color comes from the
									// operands. Four values are always copied from index 1,
									// whatever the underlying space.
									double[] color = new double[4];
									
									Array.Copy(doubleOperands, 1, color, 0, color.Length);

									gs.StrokeColor = color;
								}
								
								// The tiling pattern goes to nameDisposed with true for the stroke
								// side; the scn branch passes false.
								this.nameDisposed(patternDictionary, gs as PdfRenderingGraphicsState, true, ancestors);
							}
							// Shading pattern
							else if (patternType == 2)
							{
								((PdfRenderingGraphicsState)gs).StrokePattern = new GraphicPattern();
								((PdfRenderingGraphicsState)gs).StrokePattern.Shading = this.CreateShading(gs, patternDictionary);
							}
						}
						
						return;
						
					}
					else
					{
						// Could be DeviceN with Pattern alternate colorspace.

						double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];

						Array.Copy(doubleOperands, 1, color, 0, color.Length);

						gs.StrokeColor = color;
					}
				}
				return;
			}
			
			if (op == PdfContentStreamOperatorType.sc)
			{
				// set non-stroking color
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.FillColor = color;

				return;
			}

			if (op == PdfContentStreamOperatorType.scn)
			{
				// set non-stroking color
				
				PdfGraphicsState gs = this.graphicsState.Peek();
				
				if (gs.FillColorSpace != null)
				{
					if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// Pattern
						gs.FillColorSpaceID = objectOperands[0].ToString();
						// Same steps as SCN, applied to FillColor and FillPattern instead.
						PdfCosDictionary patternDictionary = ((PdfContentStreamContainer)this.context).GetPatternResource(objectOperands[0] as PdfCosName);

						if (patternDictionary != null)
						{
							int patternType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							
							// Tiling pattern
							if (patternType == 1)
							{
								int paintType = (int)patternDictionary.GetKeyValueAsNumber(PdfNames.PaintType, 1);
								
								// Uncolored pattern
								if (paintType == 2)
								{
									double[] color = new double[4];
									
									Array.Copy(doubleOperands, 1, color, 0, color.Length);
									
									gs.FillColor = color;
								}
								
								this.nameDisposed(patternDictionary, gs as PdfRenderingGraphicsState, false, ancestors);
							}
							// Shading pattern
							else if (patternType == 2)
							{
								((PdfRenderingGraphicsState)gs).FillPattern = new GraphicPattern();
								((PdfRenderingGraphicsState)gs).FillPattern.Shading = this.CreateShading(gs, patternDictionary);
							}
						}
						
						return;
						
					}
					else
					{
						// Could be DeviceN with Pattern alternate colorspace.

						double[] color = new double[gs.FillColorSpace.ColorComponentCount];

						Array.Copy(doubleOperands, 1, color, 0, color.Length);

						gs.FillColor = color;

					}
				}
				
				return;
			}

			if (op == PdfContentStreamOperatorType.RG)
			{
				// The color space is switched first, so the component count read next is that of
				// the new space. With DeviceRGB's three components, operands [x, 1, 0, 0] give {1,
				// 0, 0}.
				this.ExitProcess(PdfNames.DeviceRGB);

				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.StrokeColor = color;

				return;
			}
			
			if (op == PdfContentStreamOperatorType.rg)
			{
				// Same as RG for the fill side, through UnregisterMethod and FillColor.
				this.UnregisterMethod(PdfNames.DeviceRGB);
				
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.FillColor = color;

				return;
			}

			if (op == PdfContentStreamOperatorType.K)
			{
				// Same order as RG. DeviceCMYK has four components, so operands 1 to 4 are copied.
				this.ExitProcess(PdfNames.DeviceCMYK);
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.StrokeColor = color;

				return;
			}
			
			if (op == PdfContentStreamOperatorType.k)
			{
				this.UnregisterMethod(PdfNames.DeviceCMYK);
				
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.FillColor = color;

				return;
			}
			
			if (op == PdfContentStreamOperatorType.G)
			{
				// DeviceGray has one component, so only doubleOperands[1] is copied.
				this.ExitProcess(PdfNames.DeviceGray);
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.StrokeColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.StrokeColor = color;

				return;
			}
			
			if (op == PdfContentStreamOperatorType.g)
			{
				this.UnregisterMethod(PdfNames.DeviceGray);
				
				PdfGraphicsState gs = this.graphicsState.Peek();

				double[] color = new double[gs.FillColorSpace.ColorComponentCount];

				Array.Copy(doubleOperands, 1, color, 0, color.Length);

				gs.FillColor = color;

				return;
			}

			// The new matrix is multiplied in place into the top state's CTM. Like the path
			// operators below, this branch falls through to the text chain, which matches none of
			// them.
			if (op == PdfContentStreamOperatorType.cm)
			{
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				this.graphicsState.Peek().CTM.Multiply(matrix, false);
			}
			else
			{
				if (op == PdfContentStreamOperatorType.m)
				{
					this.graphicPath.UncheckEmulator(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.l)
				{
					this.graphicPath.ExtractFile(doubleOperands[1], doubleOperands[2]);
				}
				else if (op == PdfContentStreamOperatorType.re)
				{
					// A rectangle becomes four points and a close. Example: x=10, y=20, w=30, h=40
					// gives (10,20), (40,20), (40,60), (10,60), then BuildAspect, then
					// AddStub(10,20) at the start corner.
					double x = doubleOperands[1];
					double y = doubleOperands[2];
					double w = doubleOperands[3];
					double h = doubleOperands[4];
					this.graphicPath.UncheckEmulator (x, y);
					this.graphicPath.ExtractFile (x + w, y);
					this.graphicPath.ExtractFile (x + w, y + h);
					this.graphicPath.ExtractFile (x, y + h);
					graphicPath.BuildAspect();
					
					graphicPath.AddStub(x, y);
				}
				else if (op == PdfContentStreamOperatorType.c)
				{
					// c takes two control points and an end point; v and y below take four values
					// each.
					this.graphicPath.UnregisterAddin (doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				}
				else if (op == PdfContentStreamOperatorType.v)
				{
					this.graphicPath.DeleteQueue (doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.y)
				{
					this.graphicPath.UnregisterOptions (doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
				}
				else if (op == PdfContentStreamOperatorType.h)
				{
					this.graphicPath.BuildAspect();
				}
				else if (op == PdfContentStreamOperatorType.n)
				{
					// n paints nothing. It delivers any pending clip, with false as the last
					// argument, and then resets the path. Unlike the painting branches it does not
					// check contentVisible, so the clip is delivered even inside hidden content.
					if (this.clippingPath != null)
					{
						this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
						this.clippingPath = null;
					}

					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.w)
				{
					this.graphicsState.Peek().LineWidth = doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.j)
				{
					this.graphicsState.Peek().LineJoin = (PdfLineJoin) doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.J)
				{
					this.graphicsState.Peek().LineCap = (PdfLineCap) doubleOperands[1];
				}
				else if (op == PdfContentStreamOperatorType.d)
				{
					// The phase comes from the number operand and the dash pattern from the array
					// operand, through SolutionLayout.ClearVector.
					PdfGraphicsState gs = this.graphicsState.Peek();
					
					gs.DashPhase = doubleOperands[1];
					gs.DashPattern = SolutionLayout.ClearVector(objectOperands[0] as PdfCosArray);
				}
				else if (op == PdfContentStreamOperatorType.S)
				{
					// The stroke goes to firstAddress, and only then is a pending clip delivered
					// to lastAddress. When content is hidden both are skipped, but ResetPath still
					// discards the path and the clip.
					if (this.contentVisible)
					{
						this.firstAddress(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.s)
				{
					// Closes the path with BuildAspect, as h does, before stroking.
					if (this.contentVisible)
					{
						this.graphicPath.BuildAspect();
						this.firstAddress(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
				{
					// f and F share this branch; both use the winding rule through currentWrapper.
					if (this.contentVisible)
					{
						this.currentWrapper(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.f_asterisk)
				{
					// Even-odd counterpart of the branch above.
					if (this.contentVisible)
					{
						this.currentWrapper(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.b)
				{
					// Closes the path, then hands it to nameHeader with the winding rule. B below
					// does the same without closing.
					if (this.contentVisible)
					{
						this.graphicPath.BuildAspect();
						this.nameHeader(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.b_asterisk)
				{
					if (this.contentVisible)
					{
						this.graphicPath.BuildAspect();
						this.nameHeader(this.graphicPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.B)
				{
					if (this.contentVisible)
					{
						this.nameHeader(this.graphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.Winding, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.B_asterisk)
				{
					if (this.contentVisible)
					{
						this.nameHeader(this.graphicPath, (PdfRenderingGraphicsState)this.graphicsState.Peek(), PdfFillMode.EvenOdd, false);
						if (this.clippingPath != null)
						{
							this.lastAddress(this.clippingPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clippingFillMode, false);
							this.clippingPath = null;
						}
					}
					this.ResetPath();
				}
				else if (op == PdfContentStreamOperatorType.W)
				{
					// When the path has a PointsCount of 2 and starts with operator code 0, a line
					// to that same coordinate pair and a close are appended. The clip is applied
					// later, by the next painting operator or n.
					if (graphicPath.PointsCount == 2)
					{
						if (graphicPath.Operators[graphicPath.OperatorsStart] == 0)//m
						{
							graphicPath.ExtractFile(graphicPath.Points[graphicPath.PointsStart],
							                     graphicPath.Points[graphicPath.PointsStart + 1]);
							this.graphicPath.BuildAspect();
						}
					}
					// Stores a reference, not a copy, so path operators between W and the painting
					// operator still change the clip shape.
					this.clippingPath = this.graphicPath;
					this.clippingFillMode = PdfFillMode.Winding;
				}
				else if (op == PdfContentStreamOperatorType.W_asterisk)
				{
					// For the same single-point path, W* returns without setting a clip, so any
					// earlier pending clip and its fill mode remain.
					if (graphicPath.PointsCount == 2)
					{
						if (graphicPath.Operators[graphicPath.OperatorsStart] == 0)//m
						{
							return;
						}
					}
					this.clippingPath = this.graphicPath;
					this.clippingFillMode = PdfFillMode.EvenOdd;
				}
				else if (op == PdfContentStreamOperatorType.sh)
				{
					if (this.contentVisible)
					{
						// Builds a shading from the named resource and hands it to nextTimer with
						// the current state; the current path is left untouched.
						PdfCosName shadingName = objectOperands[0] as PdfCosName;
						
						GraphicShading gs = this.CreateShading(this.graphicsState.Peek(), shadingName);
			
						this.nextTimer(gs, this.graphicsState.Peek() as PdfRenderingGraphicsState);
					}
				}
				// paint external object
				else if (op == PdfContentStreamOperatorType.Do)
				{
					if (this.contentVisible)
					{
						// Resolves the XObject by name. Each error case below follows one rule:
						// ThrowExceptionForAnyErrors throws, every other mode records the error,
						// and IgnoreAllErrors throws after recording.
						PdfCosName name = objectOperands[0] as PdfCosName;

						PdfCosObject xobjectResource = ((PdfContentStreamContainer)this.context).GetXObjectResource(name);

						if (xobjectResource != null)
						{
							PdfCosStream xobject = xobjectResource as PdfCosStream;

							if (xobject == null)
							{
								switch (this.errorHandling)
								{
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidObjectType, PathSite.ClearVector(2546) + name.Value + PathSite.ClearVector(2563));
										this.renderingErrors.Add(renderingError);
										if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException (renderingError.Message);
										}
										break;

									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException (PathSite.ClearVector(2546) + name.Value + PathSite.ClearVector(2563));
								}
							}
							else
							{
								// An empty or missing stream is recorded as MissingImageData, but
								// execution then goes on to the subtype check rather than
								// returning.
								if (xobject.InternalStream == null || xobject.InternalStream.Length == 0)
								{
									switch (this.errorHandling)
									{
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, PathSite.ClearVector(2610) + name.Value);
											this.renderingErrors.Add(renderingError);
											if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException (renderingError.Message);
											}
											break;

										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException (PathSite.ClearVector(2610) + name.Value);
									}
								}

								// An XObject without a Subtype name is skipped without recording
								// an error.
								PdfCosName subtype = xobject[PdfNames.Subtype] as PdfCosName;

								if (subtype == null)
								{
									return;
								}
								
								if (subtype.Value == PathSite.ClearVector(2661))
								{
									// Decoded images are routed by IsImageMask: masks go to
									// activeLock and other images to idDisposed, each wrapped in
									// an ImageRenderingSurface with the matching flag.
									PdfVisualImage image = Imaging.PdfImageDecoder.Decode (xobject, true, true, false, this.imageDecoderContext);

									if (image != null)
									{
										if (image.ImageStream != null)
										{
											if (image.IsImageMask)
											{
												this.activeLock(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
											}
											else
											{
												this.idDisposed(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
											}
											return;
										}
									}
									
									// Reached when decoding returned no image or an image without
									// an ImageStream.
									switch (this.errorHandling)
									{
										case PdfRenderingErrorHandling.ThrowException:
										case PdfRenderingErrorHandling.IgnorePageContentErrors:
										case PdfRenderingErrorHandling.IgnoreAllErrors:
										case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
										case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
											PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, PathSite.ClearVector(2674) + name.Value + PathSite.ClearVector(2709));
											this.renderingErrors.Add(renderingError);
											if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
											{
												throw new PdfInvalidDataException (renderingError.Message);
											}
											break;
										case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
											throw new PdfInvalidDataException (PathSite.ClearVector(2674) + name.Value + PathSite.ClearVector(2709));
									}
								}
								else if (subtype.Value == PathSite.ClearVector(2752))
								{
									// Parent is set to the enclosing container only while nextFont
									// processes the XObject, and reset to null afterwards.
									// nextFont also receives the ancestors set passed into
									// HandleOperator.
									xobject[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
									this.nextFont(xobject, (this.graphicsState.Peek() as PdfRenderingGraphicsState), false, ancestors);
									xobject[PdfNames.Parent] = null;
									return;
								}
							}
						}
						else
						{
							// The name has no XObject resource; this is recorded as MissingObject
							// under the same rule.
							switch (this.errorHandling)
							{
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, PathSite.ClearVector(2546) + name.Value + PathSite.ClearVector(2763));
									this.renderingErrors.Add(renderingError);
									if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException (renderingError.Message);
									}
									break;
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException (PathSite.ClearVector(2546) + name.Value + PathSite.ClearVector(2763));
							}
						}
					} // if (this.contentVisible)
					return;
				}
			}

			// inline image
			if (op == PdfContentStreamOperatorType.BI)
			{
				// Inline images are parsed by HandleInlineImage on the current container and
				// routed like XObject images. A failed decode is recorded under the Do error rule.
				if (this.contentVisible)
				{
					PdfVisualImage image = this.HandleInlineImage ((PdfContentStreamContainer)this.context, null, true, this.imageDecoderContext);
					
					if (image != null)
					{
						if (image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								this.activeLock(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								this.idDisposed(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							return;
						}
					}
					
					switch (this.errorHandling)
					{
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingImageData, PathSite.ClearVector(2802));
							this.renderingErrors.Add(renderingError);
							if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException (renderingError.Message);
							}
							break;
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException (PathSite.ClearVector(2802));
					}
					
					return;
				}
			}

			// begin a text object
			else if (op == PdfContentStreamOperatorType.BT)
			{
				// Counts the text object and stamps its number into the state's FreeAddin. Tm
				// becomes an identity matrix and Tlm refers to that same object, while
				// UnregisterDevice gets a separate identity matrix.
				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				this.textObjectCount++;
				gs.FreeAddin = this.textObjectCount;

				gs.Tm = new PdfMatrix();
				gs.Tlm = gs.Tm;
				gs.UnregisterDevice = new PdfMatrix();
			}

			// end a text object
			else if (op == PdfContentStreamOperatorType.ET)
			{
				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				// A pending LoadSelection path goes to lastAddress with the winding rule and true
				// as the last argument. It is then cleared, so the next text object starts without
				// it.
				if (gs.LoadSelection != null)
				{
					lastAddress (gs.LoadSelection, gs, PdfFillMode.Winding, true);
					
					gs.LoadSelection = null;
				}
			}

			// set text transformation matrix
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				// Tm and Tlm both refer to the new matrix, while UnregisterDevice gets its own
				// copy, so glyph advances that translate UnregisterDevice leave Tm unchanged.
				PdfMatrix tm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);

				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				gs.Tm = tm;
				gs.Tlm = tm;
				gs.UnregisterDevice = new PdfMatrix (tm);
			}

			// set text rendering mode
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)doubleOperands[1];
			}

			// set horizontal scaling
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				// The operand is a percentage: 150 becomes 1.5.
				graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
			}

			// set text rise
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				graphicsState.Peek().TextRise = doubleOperands[1];
			}

			// set character spacing
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}

			// set word spacing
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				graphicsState.Peek().WordSpacing = doubleOperands[1];
			}

			// set text leading
			else if (op == PdfContentStreamOperatorType.TL)
			{
				graphicsState.Peek().TextLeading = doubleOperands[1];
			}

			// move to start of next text line
			else if (op == PdfContentStreamOperatorType.Td)
			{
				// Translates Tlm in place, then gives Tm and UnregisterDevice separate copies of
				// it. If Tlm and Tm were still one object from BT or Tm, the old Tm moved too
				// before being replaced.
				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.UnregisterDevice = new PdfMatrix(gs.Tlm);
			}

			// move to start of next text line and set the text leading
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				// The leading is the negated vertical offset. Example: TD 0 -14 sets TextLeading
				// to 14, so a later T* moves by (0, -14).
				gs.TextLeading = -doubleOperands[2];

				gs.Tlm.Translate(doubleOperands[1], doubleOperands[2]);

				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.UnregisterDevice = new PdfMatrix(gs.Tlm);
			}

			// move to start of next text line
			else if (op == PdfContentStreamOperatorType.T_asterisk)
			{
				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				// Moves down by TextLeading from the line start held in Tlm, not from the last
				// glyph position.
				gs.Tlm.Translate(0, -gs.TextLeading);

				gs.Tm = new PdfMatrix(gs.Tlm);
				gs.UnregisterDevice = new PdfMatrix(gs.Tlm);
			}

			// set text font
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				double fontSize = doubleOperands[1];

				PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();

				// LoadFont can return null; ShowText then returns without drawing anything.
				gs.CloseToolbox = this.LoadFont(gs, fontName);
				gs.FontSize = fontSize;
			}
			
			// Tj show text
			// TJ show text
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				// Tj strings and TJ arrays both go through ShowText, which tells them apart by the
				// operand's type.
				if (this.contentVisible)
				{
					this.ShowText(objectOperands[0]);
				}
			}
			
			// Quote show text
			else if (op == PdfContentStreamOperatorType.SingleQuote)
			{
				if (this.contentVisible)
				{
					// Moves to the next line as T* does, then shows the text. The line move sits
					// inside the visibility check, so it is skipped while content is hidden.
					PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();
					gs.Tlm.Translate(0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.UnregisterDevice = new PdfMatrix(gs.Tlm);
					
					this.ShowText(objectOperands[0]);
				}
			}

			// Double quote show text
			else if (op == PdfContentStreamOperatorType.DoubleQuote)
			{
				if (this.contentVisible)
				{
					PdfRenderingGraphicsState gs = (PdfRenderingGraphicsState)graphicsState.Peek();
					// Word and character spacing are taken from the first two numeric operands
					// before the line move and the show.
					gs.WordSpacing = doubleOperands[1];
					gs.CharacterSpacing = doubleOperands[2];
					
					gs.Tlm.Translate(0, -gs.TextLeading);
					gs.Tm = new PdfMatrix(gs.Tlm);
					gs.UnregisterDevice = new PdfMatrix(gs.Tlm);
					
					this.ShowText(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// For an operator value outside the enum, ThrowException and
				// ThrowExceptionForAnyErrors throw. Other modes record InvalidPageContentToken,
				// and IgnoreAllErrors and IgnorePageContentErrors then throw as well.
				string errorMessage = PathSite.ClearVector(2887);

				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException (errorMessage);

					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.InvalidPageContentToken, errorMessage);
						this.renderingErrors.Add(renderingError);
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors || this.errorHandling == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException (errorMessage);
						}
						break;
				}
			}
		}


		/// <summary>
		/// Does nothing when parsing ends.
		/// </summary>
		public override void HandleEndParsing ()
		{
			return;
		}


		/// <summary>
		/// Copies entries from the named ExtGState resource into state, using each current value as
		/// the default, so absent keys leave the state unchanged; a missing resource changes
		/// nothing. Example: an ExtGState holding only ca at 0.5 changes FillAlpha to 0.5 and keeps
		/// the line width, cap, join, miter limit and stroke alpha.
		/// </summary>
		void ApplyExtGState(PdfCosName extGStateName, PdfGraphicsState state)
		{
			PdfCosDictionary extGState = ((PdfContentStreamContainer)this.context).GetGraphicsStateResource(extGStateName);

			// if extgstate is available
			if (extGState != null)
			{
				state.LineWidth = extGState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				state.LineCap = (PdfLineCap)extGState.GetKeyValueAsNumber(PdfNames.LC, (double)state.LineCap);
				state.LineJoin = (PdfLineJoin)extGState.GetKeyValueAsNumber(PdfNames.LJ, (double)state.LineJoin);
				state.MiterLimit = extGState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = extGState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = extGState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// direct dictionary object
				PdfCosDictionary smask = extGState[PdfNames.SMask] as PdfCosDictionary;

				// A soft mask dictionary is built with the current rendering level. A name equal
				// to one fixed value clears the mask, and any other name leaves the current mask
				// in place.
				if (smask != null)
				{
					((PdfRenderingGraphicsState)state).HideNode = GraphicSoftMask.FindPane(smask, this.renderingLevel);
				}
				else
				{
					PdfCosName smaskName = extGState[PdfNames.SMask] as PdfCosName;

					if (smaskName != null)
					{
						if (smaskName.Value == PathSite.ClearVector(2960))
						{
							((PdfRenderingGraphicsState)state).HideNode = null;
						}
					}
				}

				// logInitialized runs after the alpha and mask updates and before blend mode
				// parsing, so it sees the new values even if parsing the blend mode fails.
				this.logInitialized((PdfRenderingGraphicsState)state);

				try
				{
					// The blend mode string defaults to a fixed name, and one other fixed name is
					// mapped to that default. The first character is dropped and the rest is
					// parsed case-insensitively into PdfBlendMode. Any failure, including an
					// unknown name, is caught by the empty catch, which leaves BlendMode as it was
					// and skips pathLength.
					string blendModeName = extGState.GetKeyValueAsString(PdfNames.BM, PathSite.ClearVector(2971));

					if (blendModeName == PathSite.ClearVector(2986))
					{
						blendModeName = PathSite.ClearVector(2971);
					}
					
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendModeName.Substring(1), true);
					this.pathLength((PdfRenderingGraphicsState)state);
				}
				catch
				{ }
			}
			return;
		}


		/// <summary>
		/// Looks up the shading resource by name and passes it on; when no resource is found, the
		/// overload below returns null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary shading = ((PdfContentStreamContainer)this.context).GetShadingResource(shadingName);
			
			return this.CreateShading(state, shading);
		}

		/// <summary>
		/// Accepts either a shading dictionary or a pattern dictionary. A PatternType key marks a
		/// pattern: its optional Matrix is read and its Shading entry replaces the dictionary. With
		/// a pattern Matrix, that one matrix object becomes both Matrix and CTM; otherwise Matrix
		/// is identity and CTM is a copy of the state's CTM. Returns null when no shading
		/// dictionary is found or ClearBookmark returns none.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shadingDictionary)
		{
			GraphicShading backingShading = null;
			
			PdfMatrix shadingMatrix = null;
			
			if (shadingDictionary != null)
			{
				if (shadingDictionary[PdfNames.PatternType] != null)
				{
					PdfCosArray matrixValue = (shadingDictionary[PdfNames.Matrix] as PdfCosArray);
					
					if (matrixValue != null)
					{
						// The first six array values fill the matrix in array order.
						double[] matrixElements = SolutionLayout.ClearVector(matrixValue);
						
						shadingMatrix = new PdfMatrix (matrixElements[0], matrixElements[1], matrixElements[2], matrixElements[3], matrixElements[4], matrixElements[5]);
					}

					shadingDictionary = (shadingDictionary[PdfNames.Shading] as PdfCosDictionary);
				}
				
				if (shadingDictionary != null)
				{
					backingShading = GraphicShading.ClearBookmark(shadingDictionary, this.renderingLevel);
				}
			}
			
			if (backingShading != null)
			{
				if (shadingMatrix != null)
				{
					backingShading.Matrix = shadingMatrix;
					backingShading.CTM = shadingMatrix;
				}
				else
				{
					backingShading.Matrix = new PdfMatrix();
					backingShading.CTM = new PdfMatrix(state.CTM);
				}
			}
			
			return backingShading;
		}
		
		
		/// <summary>
		/// Resolves the font named by the Tf operand. The font dictionary is stored on state before
		/// any cache lookup, so it always matches the current resource. Lookup order: this
		/// instance's cache by prefixed name, then the shared cache by original object number, then
		/// loading through ViewContext by Subtype.
		/// </summary>
		private TemplateQueue LoadFont(PdfGraphicsState state, PdfCosName fontResourceName)
		{
			TemplateQueue font = null;

			string fontName = PathSite.ClearVector(3093) + fontResourceName.Value;

			long objectNumber = 0;

			PdfCosDictionary fontDictionary = ((PdfContentStreamContainer)this.context).GetFontResource(fontResourceName);

			// For a missing resource, ThrowExceptionForAnyErrors throws; other modes record
			// MissingObject, and IgnoreAllErrors then throws. Otherwise a fallback Type1
			// WinAnsiEncoding dictionary with a fixed base font is used, so the text still gets a
			// font.
			if (fontDictionary == null)
			{
				string errorMessage = PathSite.ClearVector(3098) + fontResourceName.Value + PathSite.ClearVector(3109); 
				
				switch (this.errorHandling)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException (errorMessage);

					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.MissingObject, errorMessage);
						this.renderingErrors.Add(renderingError);
						if (this.errorHandling == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException (errorMessage);
						}
						break;
				}

				fontDictionary = new PdfCosDictionaryContainer();
				fontDictionary[PdfNames.Type] = PdfNames.Font;
				fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
				fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				fontDictionary[PdfNames.BaseFont] = new PdfCosName (PathSite.ClearVector(3142));
			}
			else
			{
				PdfCosDictionaryContainer container = fontDictionary as PdfCosDictionaryContainer;

				if (container != null)
				{
					// Only a PdfCosDictionaryContainer carries an object number. Other
					// dictionaries, and the fallback, keep 0, which leaves the shared cache out of
					// both lookup and storage.
					objectNumber = container.OriginalObjectNumber;
				}
			}

			state.FontDictionary = fontDictionary;

			if (this.fontCache.ContainsKey(fontName))
			{
				font = (TemplateQueue)this.fontCache[fontName];
			}
			else
			{
				if (objectNumber != 0)
				{
					// A shared-cache hit returns at once without filling fontCache, so the next Tf
					// with this name checks the shared cache again.
					if (this.sharedFontCache.ContainsKey(objectNumber))
					{
						font = (TemplateQueue)this.sharedFontCache[objectNumber];
						return font;
					}
				}

				PdfCosName subtype = (fontDictionary[PdfNames.Subtype] as PdfCosName);
				
				PdfCosObject descendantFonts = fontDictionary[PdfNames.DescendantFonts];
				PdfCosObject charProcs = fontDictionary[PdfNames.CharProcs];

				// Each matched Subtype value picks a ViewContext loader: ClearVector, FindPane or
				// OrderNetwork. Unmatched values fall back to OrderNetwork.
				if (subtype != null)
				{
					if (subtype.Value == PathSite.ClearVector(3163))
					{
						font = ViewContext.ClearVector(fontDictionary, this.handlerPosition);
					}
					else if (subtype.Value == PathSite.ClearVector(3176))
					{
						font = ViewContext.OrderNetwork(fontDictionary, this.handlerPosition);
					}
					else if (subtype.Value == PathSite.ClearVector(3189))
					{
						font = ViewContext.OrderNetwork(fontDictionary, this.handlerPosition);
					}
					else if (subtype.Value == PathSite.ClearVector(3206))
					{
						font = ViewContext.OrderNetwork(fontDictionary, this.handlerPosition);
					}
					else if (subtype.Value == PathSite.ClearVector(3225))
					{
						font = ViewContext.FindPane(fontDictionary);
					}
					else
					{
						// Unknown font subtype! Try to do something with this font. Let's assume simple font.
						font = ViewContext.OrderNetwork(fontDictionary, this.handlerPosition);
					}
				}
				else
				{
					// No font subtype
					if (charProcs != null)
					{
						// Without a Subtype, CharProcs selects FindPane and DescendantFonts
						// selects ClearVector, matching the loaders chosen for those subtypes
						// above; otherwise OrderNetwork is used.
						font = ViewContext.FindPane(fontDictionary);
					}
					// this is pretty ugly, but a lot of pdf creators just don't care about specifications.
					else if (descendantFonts != null)
					{
						font = ViewContext.ClearVector(fontDictionary, this.handlerPosition);
					}
					else
					{
						// no ideas, interpret the font as simple font
						font = ViewContext.OrderNetwork(fontDictionary, this.handlerPosition);
					}
				}
				
				// A null result is not cached, so a later Tf with the same name tries to load the
				// font again.
				if (font != null)
				{
					this.fontCache[fontName] = font;
					
					if (objectNumber != 0)
					{
						this.sharedFontCache[objectNumber] = font;
					}
				}
			}
			
			return font;
		}
				
		/// <summary>
		/// Shows a Tj string or a TJ array using the current state's font, and returns at once when
		/// there is no font. A fresh SearchMemory list collects the glyphs of this one operator;
		/// optionsHeader then receives the state, and PrintXmlFile is called on graphicPath. An
		/// operand that is neither a string nor an array leaves the list empty but still reaches
		/// optionsHeader.
		/// </summary>
		private void ShowText(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState gs = this.graphicsState.Peek() as PdfRenderingGraphicsState;
			
			if (gs.CloseToolbox == null)
			{
				return;
			}
			
			gs.SearchMemory = new List<GlyphDisplayContext>();
			
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray tjArray = textOperand as PdfCosArray;

				for (int i = 0; i < tjArray.Length; i++)
				{
					if (tjArray[i].Type == PdfCosObjectType.String)
					{
						this.ShowString(gs, (PdfCosString)tjArray[i]);
					}
					else if (tjArray[i].Type == PdfCosObjectType.Number)
					{
						// A number in a TJ array shifts the position by thousandths of the font
						// size, against its sign. Example: -250 at size 12 gives an offset of 250
						// × 12 × 0.001 = 3, which horizontal mode then multiplies by the
						// horizontal scaling.
						this.AdvanceText(gs, -((PdfCosNumber)tjArray[i]).Value * gs.FontSize * 0.001);
					}
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString tjString = textOperand as PdfCosString;
				
				this.ShowString(gs, tjString);
			}

			
			this.optionsHeader(gs);

			this.graphicPath.PrintXmlFile();
		}

		
		/// <summary>
		/// Walks the string's bytes with the font's CheckDomain, which returns a code and its byte
		/// length, so multi-byte codes move pos forward by more than one. ClearMenu maps each code
		/// to a glyph; negative results are not drawn but still advance pos. Word spacing is added
		/// only for a one-byte code 32. Example: bytes 65, 32, 66 with one-byte codes show up to
		/// three glyphs and add WordSpacing after the second.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state,  PdfCosString text)
		{
			byte[] decoded = text.BinaryValue;

			int pos = 0;
			int code = 0, length = 0, glyphCode = -1;
			
			while (pos < decoded.Length)
			{
				code = state.CloseToolbox.PublishCommand.CheckDomain(decoded, pos, out length);
				
				glyphCode = state.CloseToolbox.PublishCommand.ClearMenu(code);

				if (glyphCode >= 0)
				{
					this.ShowGlyph(state, glyphCode);
				}
				
				if (code == 32 && length == 1)
				{
					this.AdvanceText (state, state.WordSpacing);
				}
				
				pos += length;
			}
		}


		/// <summary>
		/// When SavePane is true the position moves along x, scaled by HorizontalScaling; when
		/// false it moves along y, unscaled. Example: offset 3 with scaling 0.5 moves x by 1.5.
		/// </summary>
		private void AdvanceText(PdfRenderingGraphicsState state,  double offset)
		{
			if (state.CloseToolbox.SavePane)
			{
				state.UnregisterDevice.Translate (offset * state.HorizontalScaling, 0);
			}
			else
			{
				state.UnregisterDevice.Translate (0, offset);
			}
		}
		
		
		/// <summary>
		/// Records one glyph at the current UnregisterDevice position and then advances that
		/// position. The glyph matrix is UnregisterDevice times a font matrix built from font size
		/// × horizontal scaling, font size and text rise. The first glyph of a show also sets
		/// GenerateRegistry to that matrix with its translation zeroed.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state,  int charCode)
		{
			PdfMatrix fontMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);
			
			int index = state.CloseToolbox.FindRegistry(charCode);

			double glyphWidth, verticalOffset, horizontalOffset;

			PdfMatrix textBoundsMatrix = null;
			
			// vertical writing mode
			if (!state.CloseToolbox.SavePane)
			{
				// In vertical mode the position is saved before it is shifted by the glyph origin
				// from metrics 3 and 4. After the glyph, the saved position is restored, so the
				// advance starts from the unshifted point.
				textBoundsMatrix = new PdfMatrix(state.UnregisterDevice);

				state.CloseToolbox.ViewMemory(charCode, this.glyphMetrics);
				
				// Example: metric 3 = 500 at font size 10 gives originX = 500 × 0.001 × 10 = 5.
				double originX = this.glyphMetrics[3] * 0.001 * state.FontSize;
				double originY = this.glyphMetrics[4] * 0.001 * state.FontSize;

				state.UnregisterDevice.Translate(-originX, -originY);
			}

			PdfMatrix glyphMatrix = new PdfMatrix(state.UnregisterDevice);
			glyphMatrix.Multiply(fontMatrix);

			if (state.SearchMemory.Count == 0)
			{
				state.GenerateRegistry = new PdfMatrix(glyphMatrix);
				state.GenerateRegistry.TX = 0;
				state.GenerateRegistry.TY = 0;
			}

			GlyphDisplayContext glyph = new GlyphDisplayContext();
			glyph.GlyphIndex = index;
			glyph.X = glyphMatrix.TX;
			glyph.Y = glyphMatrix.TY;
			state.SearchMemory.Add(glyph);

			// PublishStore overwrites the shared glyphMetrics buffer. Entry 2 gives the width
			// passed to QuoteNode and used for the horizontal advance.
			state.CloseToolbox.PublishStore(charCode, this.glyphMetrics);
			
			glyphWidth = this.glyphMetrics[2];

			GlyphDefinition vectorGlyph;

			// A vector outline is built unless NavigateGroup.SelectEmulator equals
			// ResourceType.versionPosition, or the glyph is code 32 at index 0 while
			// PublishCommand.BuildAspect equals a fixed string. For one fixed BaseFont name, a
			// width of 0 is passed to QuoteNode.
			if (state.CloseToolbox.OpenTreeNode.NavigateGroup.SelectEmulator != ResourceType.versionPosition)
			{
				if (!(charCode == 32 && index == 0 && state.CloseToolbox.PublishCommand.BuildAspect == PathSite.ClearVector(3238)))
				{
					if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == PathSite.ClearVector(3271))
					{
						glyphWidth = 0;
					}
					this.graphicPath.PrintXmlFile();
					vectorGlyph = state.CloseToolbox.OpenTreeNode.NavigateGroup.QuoteNode(index, state.CloseToolbox, glyphWidth, this.graphicPath);
					glyph.VectorGlyph = vectorGlyph;
				}
			}

			if (state.CloseToolbox.SavePane)
			{
				// Example: width 600, size 12, character spacing 0.5 and scaling 1 give (7.2 +
				// 0.5) × 1 = 7.7.
				horizontalOffset = (this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;

				state.UnregisterDevice.Translate(horizontalOffset, 0);
			}
			else
			{
				// The metrics are read again because PublishStore overwrote the buffer. Entry 2
				// from ViewMemory gives the vertical advance, which is applied to the position
				// saved before the origin shift.
				state.CloseToolbox.ViewMemory(charCode, this.glyphMetrics);
				
				verticalOffset = this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

				state.UnregisterDevice = textBoundsMatrix;
				state.UnregisterDevice.Translate(0, verticalOffset);
			}
		}


		/// <summary>
		/// Decides whether a BDC property dictionary leaves content visible; with no
		/// optionalContentProperties everything shows. A dictionary whose Type equals one fixed
		/// value is checked by IsGroupVisible. One whose Type equals another fixed value lists
		/// groups in OCGs, as an array or a single dictionary, and combines them by its P policy.
		/// Any other Type shows.
		/// </summary>
		internal bool ReduceMenu(PdfCosDictionary propertyList, PdfLayerRenderTarget renderTarget)
		{
			bool show = true;
			
			if (this.optionalContentProperties != null)
			{
				string propertyType = propertyList.GetKeyValueAsString(PdfNames.Type, "");
				
				if (propertyType == PathSite.ClearVector(3286))
				{
					// The dictionary is an optional content group
					show = this.IsGroupVisible(propertyList, renderTarget);
				}
				else if (propertyType == PathSite.ClearVector(3295))
				{
					// The dictionary is an optional membership dictionary

					PdfCosArray ocgArray = propertyList[PdfNames.OCGs] as PdfCosArray;
					
					if (ocgArray == null)
					{
						PdfCosDictionary ocgDictionary = propertyList[PdfNames.OCGs] as PdfCosDictionary;
						
						if (ocgDictionary != null)
						{
							// A single dictionary is wrapped in a one-element array, so both forms
							// go through the same loop.
							ocgArray = new PdfCosArray();
							ocgArray.Add(ocgDictionary);
						}
					}
					
					if (ocgArray != null)
					{
						// read visibility for each layer
						List<bool> groupShows = new List<bool>();
						
						for (int i = 0; i < ocgArray.Length; i++)
						{
							// Entries that are not dictionaries are skipped rather than counted as
							// hidden.
							PdfCosDictionary ocgEntry = ocgArray[i] as PdfCosDictionary;
							if (ocgEntry != null)
							{
								groupShows.Add(this.IsGroupVisible(ocgEntry, renderTarget));
							}
						}
						bool[] shows = groupShows.ToArray();
						
						// the visibility policy combines the states of the individual layers
						string policy = propertyList.GetKeyValueAsString(PdfNames.P, PathSite.ClearVector(3306));
						
						// P defaults to the value handled by the OR branch below. Example with
						// groups [visible, hidden]: the AND branch gives false, OR gives true,
						// negated OR gives false and negated AND gives true. With no groups, AND
						// gives true and OR gives false. An unrecognised policy keeps true.
						if (policy == PathSite.ClearVector(3319))
						{
							show = true;
							for (int i = 0; i < shows.Length; i++)
							{
								show &= shows[i];
							}
						}
						else if (policy == PathSite.ClearVector(3306))
						{
							show = false;
							for (int i = 0; i < shows.Length; i++)
							{
								show |= shows[i];
							}
						}
						else if (policy == PathSite.ClearVector(3332))
						{
							show = false;
							for (int i = 0; i < shows.Length; i++)
							{
								show |= shows[i];
							}
							show = !show;
						}
						else if (policy == PathSite.ClearVector(3347))
						{
							show = true;
							for (int i = 0; i < shows.Length; i++)
							{
								show &= shows[i];
							}
							show = !show;
						}
					} // if (ocgArray != null)
				} // The dictionary is an optional membership dictionary
			} // if (this.optionalContentProperties != null)
			
			return show;
		}
		
		
		/// <summary>
		/// Computes one group's visibility; each later source overrides the earlier ones. It starts
		/// from the group's custom ViewState, then applies Usage/View's ViewState, then, for a
		/// Print or Export target, the matching print or export state. Only values equal to the
		/// fixed true value or the fixed false value change the result. Example: View true then
		/// Print false, with target Print, gives false.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget renderTarget)
		{
			if (renderTarget == PdfLayerRenderTarget.None)
			{
				return true;
			}
			
			bool show = (group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == PathSite.ClearVector(3362));

			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;

			if (usage != null)
			{
				PdfCosDictionary view = usage[PdfNames.View] as PdfCosDictionary;
				string viewState;

				if (view != null)
				{
					viewState = view.GetKeyValueAsString(PdfNames.ViewState, "");

					if (viewState == PathSite.ClearVector(3362))
					{
						show = true;
					}
					else if (viewState == PathSite.ClearVector(3369))
					{
						show = false;
					}
				}
				
				PdfCosDictionary print;
				PdfCosDictionary export;

				switch (renderTarget)
				{
					case PdfLayerRenderTarget.Print:
						
						print = (usage[PdfNames.Print] as PdfCosDictionary);

						if (print != null)
						{
							string printState = print.GetKeyValueAsString(PdfNames.PrintState, "");

							if (printState == PathSite.ClearVector(3362))
							{
								show = true;
							}
							else if (printState == PathSite.ClearVector(3369))
							{
								show = false;
							}
						}
						
						break;
						
					case PdfLayerRenderTarget.Export:
					
						export = (usage[PdfNames.Export] as PdfCosDictionary);
						
						if (export != null)
						{
							string exportState = export.GetKeyValueAsString(PdfNames.ExportState, "");

							if (exportState == PathSite.ClearVector(3362))
							{
								show = true;
							}
							else if (exportState == PathSite.ClearVector(3369))
							{
								show = false;
							}
						}
						
						break;
				}
			}
			
			return show;
		}
		
	}
}
