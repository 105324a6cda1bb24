/*
 * Interprets a PDF page content stream for rendering, one operator at a time. HandleOperator
 * overrides the PdfContentParser hook and receives each operator with its operands. It updates a
 * stack of PdfRenderingGraphicsState objects, builds paths in currentPath, and passes finished
 * paths, clips, shadings, images, forms and text to callback fields, which must be assigned before
 * parsing. Marked-content operators keep a visibility stack based on the optional-content tests in
 * CloseFunction and IsGroupVisible, and most painting is skipped while content is hidden. Text
 * operators keep the text matrices and turn strings into positioned glyph records through
 * LoadFont, ShowText, ShowString and ShowGlyph. Each problem is either thrown or added to a shared
 * error list, depending on the error-handling mode.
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
	internal partial class DialogSet : PdfContentParser
	{
		/// <summary>
		/// Page number written into every PdfRenderingError this instance records.
		/// </summary>
		private int nodePosition;
		/// <summary>
		/// Graphics states dropped by Q are kept here and handed out again by CloneGraphicsState. A
		/// state object that has been popped can therefore be overwritten later, so no reference to
		/// it should be kept.
		/// </summary>
		private Stack<PdfRenderingGraphicsState> graphicsStatePool;
		/// <summary>
		/// Error list supplied by the caller. Errors are appended to it, so several parsers can
		/// share one list.
		/// </summary>
		private List<PdfRenderingError> childMessage;
		private bool optionFlag;
		private int renderLevel;
		/// <summary>
		/// Optional-content configuration. When it is null, CloseFunction treats every
		/// marked-content group as visible.
		/// </summary>
		private PdfCosDictionary optionalContentProperties;
		/// <summary>
		/// Selects which usage entries IsGroupVisible consults. None turns off all marked-content
		/// visibility tracking in HandleOperator.
		/// </summary>
		private PdfLayerRenderTarget layerRenderTarget;
		/// <summary>
		/// One entry per open BDC or BMC. EMC pops an entry and restores isVisible from the new
		/// top.
		/// </summary>
		private Stack<bool> layerVisibility;
		/// <summary>
		/// When false, path painting, shading, XObject, inline image and text operators draw
		/// nothing. Path construction and state operators still run.
		/// </summary>
		private bool isVisible;

		private string instanceId = Guid.NewGuid().ToString();

		/// <summary>
		/// Scratch buffer that the font fills with per-glyph metrics. ShowGlyph reads indices 2, 3
		/// and 4, and each font call overwrites earlier values.
		/// </summary>
		private double[] glyphMetrics;
		/// <summary>
		/// Path built by the path-construction operators. The same object is cleared and reused
		/// after each painting operator, and glyph outlines are also built into it.
		/// </summary>
		private ExtensibleGraphicPath currentPath;
		/// <summary>
		/// Path marked by W or W*. It is only handed on at the next painting operator or n, then
		/// cleared.
		/// </summary>
		private ExtensibleGraphicPath clipPath;
		private PdfFillMode clipFillMode;
		/// <summary>
		/// Clip depth taken from the parent state in the nested constructor. It is readable and
		/// writable through RebuildActivator.
		/// </summary>
		private int clipDepth;
		/// <summary>
		/// Counts BT operators. Each new text object is stamped with the incremented value, and the
		/// nested constructor continues from the parent's count.
		/// </summary>
		private int textObjectCounter;
		/// <summary>
		/// Decoder context passed to PdfImageDecoder.Decode and HandleInlineImage for every image.
		/// </summary>
		protected PdfImageDecoderContext cancelSet;
		/// <summary>
		/// Error-handling mode checked at every error site. Both constructors start it at
		/// IgnorePageContentErrors, and CheckBitmap can change it.
		/// </summary>
		private PdfRenderingErrorHandling nodeHeader;
		/// <summary>
		/// Font substitution settings passed to the FunctionInfo font loaders in LoadFont.
		/// </summary>
		internal PdfFontSubstitution nodeID;
		/// <summary>
		/// Called for S and s with the current path. This and the other callback fields down to
		/// nextUri are invoked without null checks, so each must be set before its operator is
		/// reached.
		/// </summary>
		internal OutlineEventArgs nameInstance;
		/// <summary>
		/// Called for f, F and f* with the current path and a fill mode.
		/// </summary>
		internal DriveSet activeValues;
		/// <summary>
		/// Called for b, b*, B and B* with the current path and a fill mode.
		/// </summary>
		internal BookmarkTree reasonCache;
		/// <summary>
		/// Receives the pending clip path at each painting operator and n. At ET it also receives a
		/// path stored on the graphics state, with true as the last argument.
		/// </summary>
		internal TeltanexProvider rootKeywords;
		/// <summary>
		/// Called with the newly pushed state after q.
		/// </summary>
		internal ServerEventArgs cancelToken;
		/// <summary>
		/// Called with the state that becomes current after a successful Q.
		/// </summary>
		internal PluginCollection lastWrapper;
		/// <summary>
		/// Called by sh with the shading built from the named resource.
		/// </summary>
		internal IconTable uriCache;
		/// <summary>
		/// Called after a gs operator has processed its SMask entry.
		/// </summary>
		internal DialogTree syncObjectInstance;
		/// <summary>
		/// Called after a blend mode parses successfully in a gs operator.
		/// </summary>
		internal MenuSettings cancelID;
		/// <summary>
		/// Receives images that are not masks, from both Do and BI.
		/// </summary>
		internal ControlInvoker parentWrapper;
		/// <summary>
		/// Receives images flagged IsImageMask, from both Do and BI.
		/// </summary>
		internal ControlInvoker userDataMap;
		/// <summary>
		/// Called with a form XObject stream while its Parent entry temporarily points at the
		/// current container.
		/// </summary>
		internal AssemblyProvider captionDisposed;
		/// <summary>
		/// Called for tiling patterns (PatternType 1) set by SCN or scn. The last argument is true
		/// for stroke and false for fill.
		/// </summary>
		internal SolutionProvider parentOptions;
		/// <summary>
		/// Called at the end of ShowText with the graphics state that holds the glyph records just
		/// built.
		/// </summary>
		internal OutlineQueue nextUri;
		private Dictionary<string, PdfColorSpace> nextContainer;
		/// <summary>
		/// Fonts cached by resource name, per instance.
		/// </summary>
		private Dictionary<string, object> namedFontCache;
		/// <summary>
		/// Fonts cached by object number. The dictionary comes from the constructor, so it can be
		/// shared by every parser that receives it.
		/// </summary>
		private Dictionary<long, object> fontObjectCache;

		#region Constructor

		/// <summary>
		/// Creates a top-level parser. The caller passes the font cache and error list to share,
		/// and optionally a path object to reuse.
		/// </summary>
		internal DialogSet(Dictionary<long, object> fontObjectCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderLevel)
			: base(null, content)
		{
			// The base parser's initial state is replaced by a PdfRenderingGraphicsState, because
			// later code casts the top of the stack to that type.
			PdfGraphicsState gs = this.graphicsState.Pop();
			this.graphicsState.Push(new PdfRenderingGraphicsState());

			// A supplied path is reused but cleared first through RegisterToolbar, so no earlier
			// segments carry over.
			if (path == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				currentPath.RegisterToolbar();
			}

			nextContainer = new Dictionary<string, PdfColorSpace>();
			namedFontCache = new Dictionary<string, object>();
			this.fontObjectCache = fontObjectCache;

			// 64 slots are allocated once and reused for every glyph, so each glyph does not need
			// its own array.
			glyphMetrics = new double[64];

			clipDepth = 0;
			textObjectCounter = 0;
			// With this default, recorded content errors are also thrown, as the checks in
			// HandleOperator show.
			nodeHeader = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.nodePosition = pageNumber;
			this.childMessage = renderingErrors;
			this.optionalContentProperties = optionalContentProperties;
			this.layerRenderTarget = layerRenderTarget;
			this.layerVisibility = new Stack<bool>();
			this.isVisible = true;
			this.optionFlag = optionFlag;
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.renderLevel = renderLevel;
		}

		/// <summary>
		/// Creates a nested parser that starts from a copy of parentState and carries on its clip
		/// depth and text object count.
		/// </summary>
		internal DialogSet(PdfRenderingGraphicsState parentState, Dictionary<long, object> fontObjectCache, int pageNumber, List<PdfRenderingError> renderingErrors, byte[] content, ExtensibleGraphicPath path, PdfLayerRenderTarget layerRenderTarget, PdfCosDictionary optionalContentProperties, bool optionFlag, int renderLevel)
			: base(null, parentState, content)
		{
			// The pool must exist before CloneGraphicsState below, because that method reads its
			// Count.
			this.graphicsStatePool = new Stack<PdfRenderingGraphicsState>();
			this.instanceId = Guid.NewGuid().ToString();

			PdfGraphicsState gs = this.graphicsState.Pop();
			// The pool is still empty here, so the clone is a new object filled from parentState.
			this.graphicsState.Push(this.CloneGraphicsState(parentState));

			if (path == null)
			{
				currentPath = new ExtensibleGraphicPath();
			}
			else
			{
				currentPath = path;
				currentPath.RegisterToolbar();
			}

			nextContainer = new Dictionary<string, PdfColorSpace>();
			namedFontCache = new Dictionary<string, object>();
			this.fontObjectCache = fontObjectCache;

			glyphMetrics = new double[64];

			clipDepth = parentState.ClipDepth;
			// The text object count continues from the parent's CloneNode, so the next BT here
			// takes the following number.
			textObjectCounter = parentState.CloneNode;
			nodeHeader = PdfRenderingErrorHandling.IgnorePageContentErrors;
			this.nodePosition = pageNumber;
			this.childMessage = renderingErrors;
			this.layerRenderTarget = layerRenderTarget;
			this.optionalContentProperties = optionalContentProperties;
			this.layerVisibility = new Stack<bool>();
			this.isVisible = true;
			this.optionFlag = optionFlag;
			this.renderLevel = renderLevel;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Exposes clipDepth for reading and writing.
		/// </summary>
		internal int RebuildActivator
		{
			get { return clipDepth; }
			set { clipDepth = value; }
		}

		/// <summary>
		/// Exposes the BT counter, so callers can read it after parsing or seed it before.
		/// </summary>
		internal int SearchSolution
		{
			get { return textObjectCounter; }
			set { textObjectCounter = value; }
		}

		/// <summary>
		/// Image decoder context used by Do and BI.
		/// </summary>
		internal PdfImageDecoderContext ResolveView
		{
			get { return cancelSet; }
			set { cancelSet = value; }
		}

		/// <summary>
		/// Error-handling mode. Changing it affects every later error site in HandleOperator and
		/// LoadFont.
		/// </summary>
		internal PdfRenderingErrorHandling CheckBitmap
		{
			get { return nodeHeader; }
			set { nodeHeader = value; }
		}

		#endregion

		/// <summary>
		/// Returns a state filled from source, reusing a pooled object when one is available. The
		/// object's earlier contents are replaced by UpdateFromGraphicsState.
		/// </summary>
		private PdfRenderingGraphicsState CloneGraphicsState(PdfRenderingGraphicsState source)
		{
			PdfRenderingGraphicsState cloned;

			if (graphicsStatePool.Count == 0)
			{
				cloned = new PdfRenderingGraphicsState();
			}
			else
			{
				cloned = graphicsStatePool.Pop();
			}
			cloned.UpdateFromGraphicsState(source);
			return cloned;
		}

		// resets graphical path
		private void ResetPath()
		{
			// Called after every painting operator and n, so a clip set by W or W* lasts only
			// until the next operator that ends the path.
			this.clipPath = null;
			this.currentPath.UnregisterStub();
		}

		/// <summary>
		/// Runs in this order: operand validation, then marked-content visibility bookkeeping for
		/// BDC, BMC and EMC, then one if/else chain that handles each remaining operator. Numeric
		/// operands are read from index 1 upward in every branch, and index 0 only appears in the
		/// validation message.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// if incorrect operator found
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				// Message about incorrect operands.
				string message = string.Format(DomainSettings.ListControl(2199), op, doubleOperands[0], objectOperands.Count);
				// Both throw modes stop at once. Every other mode records the error first, and
				// then either throws or returns without handling the operator.
				if (this.nodeHeader == PdfRenderingErrorHandling.ThrowException || this.nodeHeader == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
				{
					throw new PdfInvalidPageContentException(message);
				}
				else
				{
					PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.InvalidPageContentOperator, message);
					this.childMessage.Add(renderingError);
					// In the two modes without "AndContinue", the recorded error is also thrown.
					// Otherwise the method returns and parsing goes on with the next operator.
					if (this.nodeHeader == PdfRenderingErrorHandling.IgnorePageContentErrors || this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
					{
						throw new PdfInvalidPageContentException(renderingError.Message);
					}
				}
				return;
			}

			// update when rendering layers
			if (op == PdfContentStreamOperatorType.BDC)
			{
				// Visibility is tracked only when a render target is set. With None, the stack is
				// never touched and isVisible stays true.
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// A BDC whose tag or property name does not match, or whose property resource
					// is missing, counts as visible.
					bool value = true;
					if (objectOperands.Count > 1)
					{
						PdfCosName layer = objectOperands[0] as PdfCosName;
						if (layer != null)
						{
							if (layer.Value == DomainSettings.ListControl(2409))
							{
								PdfCosName name = objectOperands[1] as PdfCosName;
								if (name != null)
								{
									var dict = (this.context as PdfContentStreamContainer).GetPropertyResource(name);
									if (dict != null)
									{
										value = this.CloseFunction(dict, this.layerRenderTarget);
									}
								}
							}
						}
					}
					// A group is visible only if its enclosing content is too. For example, a
					// visible group inside hidden content pushes false and keeps isVisible false.
					this.layerVisibility.Push(value & this.isVisible);
					this.isVisible = value & this.isVisible;
				}
			}
			else if (op == PdfContentStreamOperatorType.BMC)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// BMC has no group of its own. It repeats the current top, so the matching EMC
					// pops a balanced entry without changing visibility.
					bool value = this.layerVisibility.Count > 0 ? this.layerVisibility.Peek() : true;
					this.layerVisibility.Push(value);
				}
			}
			else if (op == PdfContentStreamOperatorType.EMC)
			{
				if (this.layerRenderTarget != PdfLayerRenderTarget.None)
				{
					// An unbalanced EMC, met with an empty stack, is ignored. The next line then
					// resets isVisible to true.
					if (this.layerVisibility.Count > 0)
					{
						bool value = this.layerVisibility.Pop();
					}
					this.isVisible = this.layerVisibility.Count > 0 ? this.layerVisibility.Peek() : true;
				}
			}

			#region select operator

			// GRAVE is handled like q: the current state is copied and pushed, so later changes
			// affect only the copy until Q.
			if (op == PdfContentStreamOperatorType.q || op == PdfContentStreamOperatorType.GRAVE)
			{
				PdfGraphicsState graphics = this.graphicsState.Peek();
				this.graphicsState.Push(this.CloneGraphicsState(graphics as PdfRenderingGraphicsState));

				this.cancelToken(this.graphicsState.Peek() as PdfRenderingGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.Q)
			{
				// reset selected graphic path
				this.clipPath = null;
				PdfGraphicsState graphics;
				// The bottom state is never popped. An extra Q is reported as a
				// TooManyGraphicsStateRestores error instead.
				if (this.graphicsState.Count > 1)
				{
					graphics = this.graphicsState.Peek();
					this.graphicsState.Pop();
					// The discarded state goes back to the pool, so the next q can reuse it
					// instead of allocating.
					this.graphicsStatePool.Push(graphics as PdfRenderingGraphicsState);

					graphics = this.graphicsState.Peek();
					// The restored state is passed to the callback so that dependent rendering
					// state can follow it.
					this.lastWrapper(graphics as PdfRenderingGraphicsState);
				}
				else
				{
					// The same mode rules as operand validation apply: the throw modes throw at
					// once, and the others record the error and throw only in the two modes
					// without "AndContinue".
					if (this.nodeHeader == PdfRenderingErrorHandling.ThrowException || this.nodeHeader == PdfRenderingErrorHandling.ThrowExceptionForAnyErrors)
					{
						throw new PdfInvalidPageContentException(DomainSettings.ListControl(2416));
					}
					else
					{
						PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.TooManyGraphicsStateRestores, DomainSettings.ListControl(2416));
						this.childMessage.Add(renderingError);
						if (this.nodeHeader == PdfRenderingErrorHandling.IgnorePageContentErrors || this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(renderingError.Message);
						}
					}
				}
			}
			#endregion

			else if (op == PdfContentStreamOperatorType.gs)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				this.ApplyGraphicsStateParameters(name, this.graphicsState.Peek());
			}
			else if (op == PdfContentStreamOperatorType.CS)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				this.SelectFunction(name);
			}
			else if (op == PdfContentStreamOperatorType.cs)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				this.FreeVector(name);
			}
			else if (op == PdfContentStreamOperatorType.SC)
			{
				// The number of components copied follows the current stroke color space. For
				// example, DeviceCMYK copies operands 1 to 4.
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] cl = new double[graphics.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, cl, 0, cl.Length);
				graphics.StrokeColor = cl;
			}
			else if (op == PdfContentStreamOperatorType.SCN)
			{
				PdfGraphicsState graphics = this.graphicsState.Peek();
				if (graphics.StrokeColorSpace != null)
				{

					//if graphic State from pattern space

					if (graphics.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// In a pattern color space, operand 0 is the pattern name. Its string form
						// is stored as the stroke color space ID.
						graphics.StrokeColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							// A pattern without PatternType reads as 0 and matches neither branch,
							// so only the ID above changes.
							int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (type == 1)
							{
								// PaintType defaults to 1. Only PaintType 2 takes a color from the
								// operands, and it always copies four values.
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
								{
									double[] cr = new double[4];
									Array.Copy(doubleOperands, 1, cr, 0, cr.Length);
									graphics.StrokeColor = cr;
								}
								this.parentOptions(pattern, graphics as PdfRenderingGraphicsState, true);
							}
							else if (type == 2)
							{
								(graphics as PdfRenderingGraphicsState).StrokePattern = new GraphicPattern();
								(graphics as PdfRenderingGraphicsState).StrokePattern.Shading = this.CreateShading(graphics, pattern);
							}
						}
					}
					else
					{
						// For a color space that is not a pattern, component values are copied as
						// with SC.
						double[] component = new double[graphics.StrokeColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, component, 0, component.Length);
						graphics.StrokeColor = component;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.sc)
			{
				// Same as SC, applied to the fill color space and fill color.
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.FillColor = component;
			}
			else if (op == PdfContentStreamOperatorType.scn)
			{
				PdfGraphicsState graphics = this.graphicsState.Peek();
				if (graphics.FillColorSpace != null)
				{
					//if graphic State from pattern space
					if (graphics.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						// Mirrors the stroke pattern logic above for fill, with false passed to
						// the tiling callback.
						graphics.FillColorSpaceID = objectOperands[0].ToString();
						PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetPatternResource(objectOperands[0] as PdfCosName);
						if (pattern != null)
						{
							int type = (int)pattern.GetKeyValueAsNumber(PdfNames.PatternType, 0);
							if (type == 1)
							{
								if ((int)pattern.GetKeyValueAsNumber(PdfNames.PaintType, 1) == 2)
								{
									double[] cr = new double[4];
									Array.Copy(doubleOperands, 1, cr, 0, cr.Length);
									graphics.FillColor = cr;
								}
								this.parentOptions(pattern, graphics as PdfRenderingGraphicsState, false);
							}
							else if (type == 2)
							{
								(graphics as PdfRenderingGraphicsState).FillPattern = new GraphicPattern();
								(graphics as PdfRenderingGraphicsState).FillPattern.Shading = this.CreateShading(graphics, pattern);
							}
						}
					}
					else
					{
						double[] component = new double[graphics.FillColorSpace.ColorComponentCount];
						Array.Copy(doubleOperands, 1, component, 0, component.Length);
						graphics.FillColor = component;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.RG)
			{
				// RG sets DeviceRGB through SelectFunction, the same route CS uses, and then reads
				// the stroke space's component count for the copy.
				this.SelectFunction(PdfNames.DeviceRGB);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.StrokeColor = component;
			}
			else if (op == PdfContentStreamOperatorType.rg)
			{
				// The fill operators rg, k and g go through FreeVector, the route cs uses, before
				// filling FillColor.
				this.FreeVector(PdfNames.DeviceRGB);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.FillColor = component;
			}
			else if (op == PdfContentStreamOperatorType.K)
			{
				this.SelectFunction(PdfNames.DeviceCMYK);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.StrokeColor = component;
			}
			else if (op == PdfContentStreamOperatorType.k)
			{
				this.FreeVector(PdfNames.DeviceCMYK);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.FillColor = component;
			}
			else if (op == PdfContentStreamOperatorType.G)
			{
				this.SelectFunction(PdfNames.DeviceGray);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.StrokeColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.StrokeColor = component;
			}
			else if (op == PdfContentStreamOperatorType.g)
			{
				this.FreeVector(PdfNames.DeviceGray);
				PdfGraphicsState graphics = this.graphicsState.Peek();
				double[] component = new double[graphics.FillColorSpace.ColorComponentCount];
				Array.Copy(doubleOperands, 1, component, 0, component.Length);
				graphics.FillColor = component;
			}
			else if (op == PdfContentStreamOperatorType.cm)
			{
				// The six operands form a matrix that is multiplied into the current state's CTM
				// in place, so the change lasts until Q restores an earlier state.
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				this.graphicsState.Peek().CTM.Multiply(matrix, false);
			}
			else if (op == PdfContentStreamOperatorType.m)
			{
				// m, l, c, v and y map one to one onto ExtensibleGraphicPath calls, with
				// coordinates taken from operands 1 onward.
				this.currentPath.GenerateComponent(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.l)
			{
				this.currentPath.CleanToolbox(doubleOperands[1], doubleOperands[2]);
			}
			else if (op == PdfContentStreamOperatorType.re)
			{
				// For example, x=10, y=20, width=100, height=50 gives corners (10,20), (110,20),
				// (110,70) and (10,70). The path is closed, and a final call at (10,20) follows.
				double x = doubleOperands[1], y = doubleOperands[2], width = doubleOperands[3], height = doubleOperands[4];
				this.currentPath.GenerateComponent(x, y);
				this.currentPath.CleanToolbox(x + width, y);
				this.currentPath.CleanToolbox(x + width, y + height);
				this.currentPath.CleanToolbox(x, y + height);
				this.currentPath.DisconnectForm();
				this.currentPath.RemoveOutline(x, y);
			}
			else if (op == PdfContentStreamOperatorType.c)
			{
				this.currentPath.ListIcon(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			}
			else if (op == PdfContentStreamOperatorType.v)
			{
				this.currentPath.DisposeClient(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.y)
			{
				this.currentPath.ClearActivator(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4]);
			}
			else if (op == PdfContentStreamOperatorType.h)
			{
				this.currentPath.DisconnectForm();
			}
			else if (op == PdfContentStreamOperatorType.n)
			{
				// n paints nothing but still applies a pending clip before clearing the path.
				if (this.clipPath != null)
				{
					this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
					this.clipPath = null;
				}
				// ResetPath runs whether or not content is visible, so hidden paths never leak
				// into the next one.
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.w)
			{
				// Line width, join and cap are written to the current state only, so Q undoes
				// them.
				this.graphicsState.Peek().LineWidth = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.j)
			{
				// The operand is truncated to int before casting to PdfLineJoin, so 1.7 becomes 1.
				this.graphicsState.Peek().LineJoin = (PdfLineJoin)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.J)
			{
				this.graphicsState.Peek().LineCap = (PdfLineCap)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.d)
			{
				PdfGraphicsState gState = this.graphicsState.Peek();
				gState.DashPhase = doubleOperands[1];
				// The dash array is converted by DriveEditor.ListControl. The phase comes from
				// operand 1.
				gState.DashPattern = DriveEditor.ListControl(objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.S)
			{
				// Stroke first, then the pending clip, so the clip does not affect the stroke it
				// was set with.
				if (this.isVisible)
				{
					this.nameInstance(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.s)
			{
				if (this.isVisible)
				{
					// s closes the path first and then strokes it like S.
					this.currentPath.DisconnectForm();
					this.nameInstance(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f || op == PdfContentStreamOperatorType.F)
			{
				if (this.isVisible)
				{
					// f and F share the nonzero winding rule. f* below uses even-odd.
					this.activeValues(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					// end graphic path

					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.f_)
			{
				if (this.isVisible)
				{
					this.activeValues(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					// end graphic path

					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b)
			{
				if (this.isVisible)
				{
					// b and b* close the path before the fill-and-stroke callback. B and B* pass
					// it on as it is.
					this.currentPath.DisconnectForm();
					this.reasonCache(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.b_)
			{
				if (this.isVisible)
				{
					this.currentPath.DisconnectForm();
					this.reasonCache(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B)
			{
				if (this.isVisible)
				{
					this.reasonCache(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.Winding, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.B_)
			{
				if (this.isVisible)
				{
					this.reasonCache(this.currentPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, PdfFillMode.EvenOdd, false);
					// end graphic path
					if (this.clipPath != null)
					{
						this.rootKeywords(this.clipPath, this.graphicsState.Peek() as PdfRenderingGraphicsState, this.clipFillMode, false);
						this.clipPath = null;
					}
				}
				this.ResetPath();
			}
			else if (op == PdfContentStreamOperatorType.W)
			{
				// if shape to clip has one line throwing exception
				if (this.currentPath.PointsCount == 2)
				{
					// A two-point path whose first operator code is 0 is not taken as a clip. The
					// method returns and leaves any earlier clip path in place.
					if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}
				// The clip only takes effect at the next painting operator or n. The path object
				// is shared, so it is handed on before ResetPath clears it.
				this.clipPath = this.currentPath;
				this.clipFillMode = PdfFillMode.Winding;
			}
			else if (op == PdfContentStreamOperatorType.W_)
			{
				// if shape to clip has one line throwing exception
				if (this.currentPath.PointsCount == 2)
				{
					if (this.currentPath.Operators[this.currentPath.OperatorsStart] == 0)
					{
						return;
					}
				}
				this.clipPath = this.currentPath;
				this.clipFillMode = PdfFillMode.EvenOdd;
			}
			else if (op == PdfContentStreamOperatorType.sh)
			{
				// The named shading resource is built with the current CTM. If it is missing, the
				// callback receives null.
				if (this.isVisible)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					GraphicShading gShading = this.CreateShading(this.graphicsState.Peek(), name);
					this.uriCache(gShading, this.graphicsState.Peek() as PdfRenderingGraphicsState);
				}
			}
			else if (op == PdfContentStreamOperatorType.Do)
			{
				if (this.isVisible)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					// Do resolves the name and checks three things in turn: the resource exists,
					// it is a stream, and it has a subtype.
					PdfCosObject xObject = (this.context as PdfContentStreamContainer).GetXObjectResource(name);

					if (xObject != null)
					{
						PdfCosStream xObjectStream = xObject as PdfCosStream;
						// A non-stream entry throws only in ThrowExceptionForAnyErrors and
						// IgnoreAllErrors. Every other mode just records InvalidObjectType and
						// draws nothing.
						if (xObjectStream == null)
						{
							switch (this.nodeHeader)
							{
								case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
									throw new PdfInvalidDataException(DomainSettings.ListControl(2546) + name.Value + DomainSettings.ListControl(2563));
								case PdfRenderingErrorHandling.ThrowException:
								case PdfRenderingErrorHandling.IgnorePageContentErrors:
								case PdfRenderingErrorHandling.IgnoreAllErrors:
								case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
								case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
									PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.InvalidObjectType, DomainSettings.ListControl(2546) + name.Value + DomainSettings.ListControl(2563));
									this.childMessage.Add(renderingError);
									if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
									{
										throw new PdfInvalidDataException(renderingError.Message);
									}
									break;
							}
						}
						else
						{
							// An empty or missing stream body is recorded as MissingImageData but
							// does not stop processing. The subtype check below still runs.
							if (xObjectStream.InternalStream == null || xObjectStream.InternalStream.Length == 0)
							{
								switch (this.nodeHeader)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(DomainSettings.ListControl(2610) + name.Value);
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.MissingImageData, DomainSettings.ListControl(2610) + name.Value);
										this.childMessage.Add(renderingError);
										if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}
										break;
								}
							}

							// A stream with no subtype name is skipped silently.
							PdfCosName subtype = xObjectStream[PdfNames.Subtype] as PdfCosName;
							if (subtype == null)
							{
								return;
							}

							// image
							if (subtype.Value == DomainSettings.ListControl(2661))
							{
								// If decoding returns null or no ImageStream, control falls
								// through to the MissingImageData handling below.
								PdfVisualImage image = PdfImageDecoder.Decode(xObjectStream, true, true, false, this.cancelSet);

								if (image != null)
								{
									if (image.ImageStream != null)
									{
										// Mask images go to userDataMap, other images to
										// parentWrapper. Both get a surface built with the
										// matching mask flag.
										if (image.IsImageMask)
										{
											this.userDataMap(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
										}
										else
										{
											this.parentWrapper(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
										}
										return;
									}
								}

								// Here ThrowException only records the error. An immediate throw
								// happens only in ThrowExceptionForAnyErrors.
								switch (this.nodeHeader)
								{
									case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
										throw new PdfInvalidDataException(DomainSettings.ListControl(2674) + name.Value + DomainSettings.ListControl(2709));
									case PdfRenderingErrorHandling.ThrowException:
									case PdfRenderingErrorHandling.IgnorePageContentErrors:
									case PdfRenderingErrorHandling.IgnoreAllErrors:
									case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
									case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
										PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.MissingImageData, DomainSettings.ListControl(2674) + name.Value + DomainSettings.ListControl(2709));
										this.childMessage.Add(renderingError);
										if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
										{
											throw new PdfInvalidDataException(renderingError.Message);
										}
										break;
								}
							}
							// form
							else if (subtype.Value == DomainSettings.ListControl(2752))
							{
								// Parent is set only for this call, so the form can reach this
								// container's resources. It is then cleared so the XObject does
								// not keep the link.
								xObjectStream[PdfNames.Parent] = (this.context as PdfContentStreamContainer).ContentStreamContainer;
								this.captionDisposed(xObjectStream, this.graphicsState.Peek() as PdfRenderingGraphicsState, false);
								xObjectStream[PdfNames.Parent] = null;
							}
						}
					}
					else
					{
						// A name with no XObject resource is recorded as MissingObject under the
						// same mode rules as the other Do errors.
						switch (this.nodeHeader)
						{
							case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
								throw new PdfInvalidDataException(DomainSettings.ListControl(2546) + name.Value + DomainSettings.ListControl(2763));
							case PdfRenderingErrorHandling.ThrowException:
							case PdfRenderingErrorHandling.IgnorePageContentErrors:
							case PdfRenderingErrorHandling.IgnoreAllErrors:
							case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
							case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
								PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.MissingObject, DomainSettings.ListControl(2546) + name.Value + DomainSettings.ListControl(2763));
								this.childMessage.Add(renderingError);
								if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
								{
									throw new PdfInvalidDataException(renderingError.Message);
								}
								break;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BI)
			{
				// The inline image is decoded before the visibility test, so decoding runs for
				// hidden content too.
				PdfVisualImage image = this.HandleInlineImage(this.context as PdfContentStreamContainer, null, true, this.cancelSet);
				if (this.isVisible)
				{
					if (image != null)
					{
						if (image.ImageStream != null)
						{
							if (image.IsImageMask)
							{
								this.userDataMap(new GraphicImage(new ImageRenderingSurface(image, true)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							else
							{
								this.parentWrapper(new GraphicImage(new ImageRenderingSurface(image, false)), this.graphicsState.Peek() as PdfRenderingGraphicsState);
							}
							return;
						}
					}

					switch (this.nodeHeader)
					{
						case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
							throw new PdfInvalidDataException(DomainSettings.ListControl(2802));
						case PdfRenderingErrorHandling.ThrowException:
						case PdfRenderingErrorHandling.IgnorePageContentErrors:
						case PdfRenderingErrorHandling.IgnoreAllErrors:
						case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
						case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
							PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.MissingImageData, DomainSettings.ListControl(2802));
							this.childMessage.Add(renderingError);
							if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
							{
								throw new PdfInvalidDataException(renderingError.Message);
							}
							break;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BT)
			{
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;

				// Each BT gets a new number. For example, with a count of 4 inherited from the
				// parent, the first BT here stamps 5.
				this.textObjectCounter = this.textObjectCounter + 1;
				gState.CloneNode = this.textObjectCounter;
				gState.Tm = new PdfMatrix();
				// Tm and Tlm now refer to the same matrix object, while CleanDialog gets a
				// separate identity matrix.
				gState.Tlm = gState.Tm;
				gState.CleanDialog = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.ET)
			{
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// A path stored on the state during the text object is passed on as a clip at ET,
				// and then cleared.
				if (gState.DisableEditor != null)
				{
					this.rootKeywords(gState.DisableEditor, gState, PdfFillMode.Winding, true);
					gState.DisableEditor = null;
				}
			}
			else if (op == PdfContentStreamOperatorType.Tm)
			{
				PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// As in BT, Tm and Tlm share one object, while CleanDialog is a separate copy.
				gState.Tm = matrix;
				gState.Tlm = matrix;
				gState.CleanDialog = new PdfMatrix(matrix);
			}
			else if (op == PdfContentStreamOperatorType.Tr)
			{
				this.graphicsState.Peek().TextRenderingMode = (PdfTextRenderingMode)(int)doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tz)
			{
				// Tz is given in percent. For example, 110 becomes a factor of 1.1 in
				// HorizontalScaling.
				this.graphicsState.Peek().HorizontalScaling = doubleOperands[1] / 100;
			}
			else if (op == PdfContentStreamOperatorType.Ts)
			{
				this.graphicsState.Peek().TextRise = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tc)
			{
				this.graphicsState.Peek().CharacterSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Tw)
			{
				this.graphicsState.Peek().WordSpacing = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.TL)
			{
				this.graphicsState.Peek().TextLeading = doubleOperands[1];
			}
			else if (op == PdfContentStreamOperatorType.Td)
			{
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Tlm is moved in place, and then Tm and CleanDialog each get an independent copy
				// of it.
				gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gState.Tm = new PdfMatrix(gState.Tlm);
				gState.CleanDialog = new PdfMatrix(gState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.TD)
			{
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// TD also sets the leading to minus the y offset. For example, TD 0 -14 sets
				// TextLeading to 14 before moving the line.
				gState.TextLeading = -doubleOperands[2];
				gState.Tlm.Translate(doubleOperands[1], doubleOperands[2]);
				gState.Tm = new PdfMatrix(gState.Tlm);
				gState.CleanDialog = new PdfMatrix(gState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.T_)
			{
				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// Moves to the next line by minus TextLeading along y. With a leading of 14, the
				// line matrix moves down by 14.
				gState.Tlm.Translate(0, -gState.TextLeading);
				gState.Tm = new PdfMatrix(gState.Tlm);
				gState.CleanDialog = new PdfMatrix(gState.Tlm);
			}
			else if (op == PdfContentStreamOperatorType.Tf)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				double size = doubleOperands[1];

				PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
				// The loaded font and size go onto the current state, so q and Q save and restore
				// them.
				gState.TestDevice = this.LoadFont(gState, name);
				gState.FontSize = size;
			}
			else if (op == PdfContentStreamOperatorType.Tj || op == PdfContentStreamOperatorType.TJ)
			{
				if (this.isVisible)
				{
					this.ShowText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.TSTAR)
			{
				if (this.isVisible)
				{
					// TSTAR moves to the next line like T_, then shows operand 0. The move happens
					// only while visible.
					PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					gState.Tlm.Translate(0, -gState.TextLeading);
					gState.Tm = new PdfMatrix(gState.Tlm);
					gState.CleanDialog = new PdfMatrix(gState.Tlm);

					this.ShowText(objectOperands[0]);
				}
			}
			else if (op == PdfContentStreamOperatorType.QUOTE)
			{
				if (this.isVisible)
				{
					PdfRenderingGraphicsState gState = this.graphicsState.Peek() as PdfRenderingGraphicsState;
					// Operand 1 is used as word spacing and operand 2 as character spacing. Both
					// are set before the line move and the text shown.
					gState.WordSpacing = doubleOperands[1];
					gState.CharacterSpacing = doubleOperands[2];
					gState.Tlm.Translate(0, -gState.TextLeading);
					gState.Tm = new PdfMatrix(gState.Tlm);
					gState.CleanDialog = new PdfMatrix(gState.Tlm);

					this.ShowText(objectOperands[0]);
				}
			}
			else if (!Enum.IsDefined(typeof(PdfContentStreamOperatorType), op))
			{
				// unknown PDF content token
				string message = DomainSettings.ListControl(2887);
				// Only operator values outside the enum reach this branch. Defined operators with
				// no handler fall through without any error.
				switch (this.nodeHeader)
				{
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.InvalidPageContentToken, message);
						this.childMessage.Add(renderingError);
						// As in the other content-error sites, the two modes without "AndContinue"
						// throw after recording.
						if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors || this.nodeHeader == PdfRenderingErrorHandling.IgnorePageContentErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Nothing is flushed at the end. All output has already been sent through the callbacks
		/// during HandleOperator.
		/// </summary>
		public override void HandleEndParsing()
		{
		}

		/// <summary>
		/// Applies a named ExtGState resource to state. Each key read uses the state's current
		/// value as its default, so absent keys leave settings unchanged, and a missing resource
		/// changes nothing.
		/// </summary>
		private void ApplyGraphicsStateParameters(PdfCosName resourceName, PdfGraphicsState state)
		{
			PdfCosDictionary graphicsState = (this.context as PdfContentStreamContainer).GetGraphicsStateResource(resourceName);
			if (graphicsState != null)
			{
				// process ExtGState parameters
				state.LineWidth = graphicsState.GetKeyValueAsNumber(PdfNames.LW, state.LineWidth);
				// LC and LJ are read as numbers and truncated to int before the enum casts.
				state.LineCap = (PdfLineCap)(int)graphicsState.GetKeyValueAsNumber(PdfNames.LC, (int)state.LineCap);
				state.LineJoin = (PdfLineJoin)(int)graphicsState.GetKeyValueAsNumber(PdfNames.LJ, (int)state.LineJoin);
				state.MiterLimit = graphicsState.GetKeyValueAsNumber(PdfNames.ML, state.MiterLimit);
				state.FillAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
				state.StrokeAlpha = graphicsState.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);

				// SMask can be Name (none) or Dictionary (soft mask)
				PdfCosDictionary smaskD = graphicsState[PdfNames.SMask] as PdfCosDictionary;
				// A dictionary SMask builds a soft mask at the current render level. A name SMask
				// clears it only if it equals one specific string, and any other name leaves it as
				// it was.
				if (smaskD != null)
				{
					(state as PdfRenderingGraphicsState).ClosePlugin = GraphicSoftMask.AllocateToolbox(smaskD, this.renderLevel);
				}
				else
				{
					PdfCosName smaskN = graphicsState[PdfNames.SMask] as PdfCosName;
					if (smaskN != null)
					{
						if (smaskN.Value == DomainSettings.ListControl(2960))
						{
							(state as PdfRenderingGraphicsState).ClosePlugin = null;
						}
					}
				}

				// Called even when the resource has no SMask, so the callback runs for every
				// resolved gs.
				this.syncObjectInstance((state as PdfRenderingGraphicsState));

				try
				{
					// BlendMode name
					string bm = graphicsState.GetKeyValueAsString(PdfNames.BM, DomainSettings.ListControl(2971));
					// One specific name is mapped to the default before parsing.
					if (bm == DomainSettings.ListControl(2986))
					{
						bm = DomainSettings.ListControl(2971);
					}
					// The first character is dropped before a case-insensitive enum parse. Any
					// failure, including an unknown name, is caught below, leaving BlendMode
					// unchanged and skipping cancelID.
					state.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), bm.Substring(1), true);
					this.cancelID((state as PdfRenderingGraphicsState));
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Resolves a shading resource by name, then builds it with the dictionary overload. A
		/// missing resource yields null.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosName shadingName)
		{
			PdfCosDictionary pattern = (this.context as PdfContentStreamContainer).GetShadingResource(shadingName);
			return this.CreateShading(state, pattern);
		}


		/// <summary>
		/// Accepts either a shading dictionary or a shading pattern, which is recognized by having
		/// PatternType. A pattern contributes its Matrix and its nested Shading dictionary.
		/// </summary>
		private GraphicShading CreateShading(PdfGraphicsState state, PdfCosDictionary shading)
		{
			GraphicShading result = null;
			PdfMatrix maseu = null;
			if (shading != null)
			{
				// For patterns, the matrix is read before shading is replaced by the nested
				// dictionary, because the Matrix key belongs to the pattern.
				if (shading[PdfNames.PatternType] != null)
				{
					PdfCosArray maseuCosMatrix = shading[PdfNames.Matrix] as PdfCosArray;
					if (maseuCosMatrix != null)
					{
						double[] maseuMatrix = DriveEditor.ListControl(maseuCosMatrix);
						maseu = new PdfMatrix(maseuMatrix[0], maseuMatrix[1], maseuMatrix[2], maseuMatrix[3], maseuMatrix[4], maseuMatrix[5]);
					}
					shading = shading[PdfNames.Shading] as PdfCosDictionary;
				}
				if (shading != null)
				{
					// A missing nested Shading, or a null input, leaves result null, and the
					// method returns null.
					result = GraphicShading.DisposeMenu(shading, this.renderLevel);
				}
			}
			if (result != null)
			{
				// With a pattern matrix, Matrix and CTM are both set to the same matrix object.
				// Otherwise Matrix is identity and CTM is a copy of the current CTM, so later cm
				// operators do not change it.
				if (maseu != null)
				{
					result.Matrix = maseu;
					result.CTM = maseu;
				}
				else
				{
					result.Matrix = new PdfMatrix();
					result.CTM = new PdfMatrix(state.CTM);
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves a font resource name to a loaded font. It tries the per-instance name cache,
		/// then the shared object-number cache, and only then builds the font. A missing resource
		/// is reported and replaced by a substitute Type1 dictionary.
		/// </summary>
		private BitmapScope LoadFont(PdfGraphicsState state, PdfCosName fontName)
		{
			BitmapScope fResult = null;

			// The cache key is a fixed prefix followed by the resource name, so the same name
			// always hits the same entry within this instance.
			string fontKey = DomainSettings.ListControl(3093) + fontName.Value;
			long fontObjectNumber = 0;

			// The object number stays 0 when the font is missing or not a
			// PdfCosDictionaryContainer. A value of 0 turns off the shared cache for that font.
			PdfCosDictionary cosFont = (this.context as PdfContentStreamContainer).GetFontResource(fontName);

			// A missing font throws immediately only in ThrowExceptionForAnyErrors. In
			// IgnoreAllErrors the error is recorded and then thrown. In the other modes, rendering
			// continues with the substitute.
			if (cosFont == null)
			{
				string message = DomainSettings.ListControl(3098) + fontName.Value + DomainSettings.ListControl(3109);
				switch (this.nodeHeader)
				{
					case PdfRenderingErrorHandling.ThrowExceptionForAnyErrors:
						throw new PdfInvalidPageContentException(message);
					case PdfRenderingErrorHandling.ThrowException:
					case PdfRenderingErrorHandling.IgnorePageContentErrors:
					case PdfRenderingErrorHandling.IgnoreAllErrors:
					case PdfRenderingErrorHandling.IgnorePageContentErrorsAndContinue:
					case PdfRenderingErrorHandling.IgnoreAllErrorsAndContinue:
						PdfRenderingError renderingError = new PdfRenderingError(this.nodePosition, PdfRenderingErrorType.MissingObject, message);
						this.childMessage.Add(renderingError);
						if (this.nodeHeader == PdfRenderingErrorHandling.IgnoreAllErrors)
						{
							throw new PdfInvalidPageContentException(message);
						}
						break;
				}
				// replace with dummy dictionary
				cosFont = new PdfCosDictionaryContainer();
				// The substitute keeps text operators working. It is not cached by object number,
				// because fontObjectNumber stays 0.
				cosFont[PdfNames.Type] = PdfNames.Font;
				cosFont[PdfNames.Subtype] = PdfNames.Type1;
				cosFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
				cosFont[PdfNames.BaseFont] = new PdfCosName(DomainSettings.ListControl(3142));
			}
			else
			{
				// OriginalObjectNumber lets fonts shared by different resource names hit the same
				// entry in the shared cache.
				if (cosFont is PdfCosDictionaryContainer)
				{
					fontObjectNumber = (cosFont as PdfCosDictionaryContainer).OriginalObjectNumber;
				}
			}

			// FontDictionary is set before any cache lookup, so it always matches the resource
			// just named, even when the font object comes from a cache.
			state.FontDictionary = cosFont;

			// "named" font caching
			if (this.namedFontCache.ContainsKey(fontKey))
			{
				// A name hit skips the object-number check. Within this instance, a name is bound
				// to the first font loaded for it.
				fResult = (BitmapScope)this.namedFontCache[fontKey];
			}
			else
			{
				// Known fonts by ObjID caching
				if (fontObjectNumber != 0 && this.fontObjectCache.ContainsKey(fontObjectNumber))
				{
					// A shared-cache hit is not copied into namedFontCache, so later Tf calls with
					// this name check the shared cache again.
					fResult = (BitmapScope)this.fontObjectCache[fontObjectNumber];
				}
				else
				{
					// The loader is chosen by the Subtype name. One subtype uses ListControl, one
					// uses AllocateToolbox, and every other named subtype uses AttachStore.
					PdfCosName subtype = cosFont[PdfNames.Subtype] as PdfCosName;
					PdfCosObject descendantFont = cosFont[PdfNames.DescendantFonts];
					PdfCosObject charProcs = cosFont[PdfNames.CharProcs];

					// Without a Subtype, CharProcs is checked before DescendantFonts. A font with
					// both is therefore loaded by AllocateToolbox.
					if (subtype != null)
					{
						if (subtype.Value == DomainSettings.ListControl(3163))
						{
							fResult = FunctionInfo.ListControl(cosFont, this.nodeID);
						}
						else if (subtype.Value == DomainSettings.ListControl(3176))
						{
							fResult = FunctionInfo.AttachStore(cosFont, this.nodeID);
						}
						else if (subtype.Value == DomainSettings.ListControl(3189))
						{
							fResult = FunctionInfo.AttachStore(cosFont, this.nodeID);
						}
						else if (subtype.Value == DomainSettings.ListControl(3206))
						{
							fResult = FunctionInfo.AttachStore(cosFont, this.nodeID);
						}
						else if (subtype.Value == DomainSettings.ListControl(3225))
						{
							fResult = FunctionInfo.AllocateToolbox(cosFont);
						}
						else
						{
							fResult = FunctionInfo.AttachStore(cosFont, this.nodeID);
						}
					}
					else if (charProcs != null)
					{
						fResult = FunctionInfo.AllocateToolbox(cosFont);
					}
					else if (descendantFont != null)
					{
						fResult = FunctionInfo.ListControl(cosFont, this.nodeID);
					}
					else
					{
						fResult = FunctionInfo.AttachStore(cosFont, this.nodeID);
					}

					// A null result is not cached, so the next Tf with this name retries loading.
					if (fResult != null)
					{
						this.namedFontCache[fontKey] = fResult;
						// Only fonts with a real object number go into the shared cache.
						if (fontObjectNumber != 0)
						{
							this.fontObjectCache[fontObjectNumber] = fResult;
						}
					}
				}
			}

			return fResult;
		}

		/// <summary>
		/// Shows a Tj or TJ operand. Each string is shown, and each number in an array moves the
		/// text position. Glyphs are collected in a new list, and nextUri receives the state at the
		/// end.
		/// </summary>
		private void ShowText(PdfCosObject textOperand)
		{
			PdfRenderingGraphicsState gState = (this.graphicsState.Peek() as PdfRenderingGraphicsState);

			// With no font set by Tf, nothing is collected and the callbacks are not called.
			if (gState.TestDevice == null)
			{
				// no font
				return;
			}

			// A new list for every show operator, so each call to nextUri sees only this
			// operator's glyphs.
			gState.SelectOptions = new List<GlyphDisplayContext>();

			// Array elements that are neither strings nor numbers are skipped.
			if (textOperand.Type == PdfCosObjectType.Array)
			{
				PdfCosArray array = textOperand as PdfCosArray;

				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Type == PdfCosObjectType.String)
					{
						this.ShowString(gState, (array[i] as PdfCosString));
					}
					else if (array[i].Type == PdfCosObjectType.Number)
					{
						// Numbers are in thousandths of text space and are subtracted. For
						// example, -250 at font size 12 gives -(-250)*12*0.001 = 3.0, which
						// MoveTextPosition then applies.
						double trm = -(array[i] as PdfCosNumber).Value * gState.FontSize * 0.001;
						// MoveTextPosition applies horizontal scaling to horizontal moves, so the
						// 3.0 above becomes 3.3 at a scaling of 1.1.
						this.MoveTextPosition(gState, trm);
					}
				}
			}
			else if (textOperand.Type == PdfCosObjectType.String)
			{
				PdfCosString text = textOperand as PdfCosString;
				this.ShowString(gState, text);
			}

			// end text
			this.nextUri(gState);

			// reset current path
			this.currentPath.RegisterToolbar();
		}

		/// <summary>
		/// Walks the string bytes, letting the font's decoder split them into codes of varying byte
		/// length. Each code that maps to an index of 0 or more is drawn.
		/// </summary>
		private void ShowString(PdfRenderingGraphicsState state, PdfCosString text)
		{
			byte[] textBytes = text.BinaryValue;

			int i = 0;
			int code = 0;
			int length = 0;

			int index = -1;

			while (i < textBytes.Length)
			{
				// ResolveImage returns the code starting at byte i and, through length, how many
				// bytes it used. The loop advances by that length.
				code = state.TestDevice.ToggleTreeNode.ResolveImage(textBytes, i, out length);

				index = state.TestDevice.ToggleTreeNode.UpdateCommand(code);

				// A negative index means the code has no glyph. It is skipped, but its bytes are
				// still consumed.
				if (index >= 0)
				{
					this.ShowGlyph(state, index);
				}

				// Word spacing applies only to a single-byte code 32, after that glyph's own
				// advance. A two-byte code with value 32 gets no word spacing.
				if (code == 32 && length == 1)
				{
					this.MoveTextPosition(state, state.WordSpacing);
				}

				i = i + length;
			}
		}

		/// <summary>
		/// Moves the current glyph position. When the font's BuildTemplate is true it moves along
		/// x, scaled by HorizontalScaling. Otherwise it moves the unscaled offset along y.
		/// </summary>
		private void MoveTextPosition(PdfRenderingGraphicsState state, double offset)
		{
			// For example, an offset of 3.0 with HorizontalScaling 1.1 moves x by 3.3 in the first
			// branch, but y by 3.0 in the second.
			if (state.TestDevice.BuildTemplate)
			{
				state.CleanDialog.Translate((offset) * state.HorizontalScaling, 0);
			}
			else
			{
				state.CleanDialog.Translate(0, offset);
			}
		}

		/// <summary>
		/// Records one glyph at the current position in CleanDialog, builds its outline when the
		/// font supports it, and advances the position by the glyph width plus character spacing.
		/// </summary>
		private void ShowGlyph(PdfRenderingGraphicsState state, int code)
		{
			// Maps glyph space to text space: font size times horizontal scaling along x, font
			// size along y, and text rise as the y translation.
			PdfMatrix scalingMatrix = new PdfMatrix(state.FontSize * state.HorizontalScaling, 0, 0, state.FontSize, 0, state.TextRise);

			int glyphIndex = state.TestDevice.UnregisterAction(code);

			PdfMatrix oldTrm = null;

			// When BuildTemplate is false, the position is first shifted by the glyph's offsets.
			// The position is saved before the shift, so it can be restored before advancing.
			if (!state.TestDevice.BuildTemplate)
			{
				oldTrm = new PdfMatrix(state.CleanDialog);

				state.TestDevice.UncheckXmlFile(code, this.glyphMetrics);

				// Metric values are in thousandths. For example, [3]=500 and [4]=880 at font size
				// 10 shift the position by (-5, -8.8).
				double glyphX1 = this.glyphMetrics[3] * 0.001;
				double glyphY0 = this.glyphMetrics[4] * 0.001;

				double xOffset = glyphX1 * state.FontSize;
				double yOffset = glyphY0 * state.FontSize;

				state.CleanDialog.Translate(-xOffset, -yOffset);
			}

			// build the display glyph and save it for later rendering
			PdfMatrix trm = new PdfMatrix(state.CleanDialog);
			// trm is the glyph's full placement matrix. Only its translation is stored per glyph.
			trm.Multiply(scalingMatrix);

			// For the first glyph of a show, SortServer holds the glyph matrix with its
			// translation zeroed. That linear part applies to the whole run.
			if (state.SelectOptions.Count == 0)
			{
				state.SortServer = new PdfMatrix(trm);
				state.SortServer.TX = 0;
				state.SortServer.TY = 0;
			}

			GlyphDisplayContext displayGlyph = new GlyphDisplayContext();
			displayGlyph.GlyphIndex = glyphIndex;
			displayGlyph.X = trm.TX;
			displayGlyph.Y = trm.TY;
			state.SelectOptions.Add(displayGlyph);

			// add the glyph
			state.TestDevice.PrintConnection(code, this.glyphMetrics);

			// glyphMetrics[2] is read after PrintConnection has refilled the buffer, so the width
			// is for this code.
			double glyphWidth = this.glyphMetrics[2];

			// An outline is built unless the font's ReplaceBuilder equals QueueDesigner.urlCount,
			// or the glyph is a code-32 space at index 0 and the decoder's DisconnectForm equals
			// one specific string.
			if (state.TestDevice.RebuildProject.OpenVector.ReplaceBuilder != QueueDesigner.urlCount && !(code == 32 && glyphIndex == 0 && state.TestDevice.ToggleTreeNode.DisconnectForm == DomainSettings.ListControl(3238)))
			{
				// Fonts whose BaseFont equals one specific name are given zero width for the
				// outline build.
				if (state.FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "") == DomainSettings.ListControl(3271))
				{
					glyphWidth = 0;
				}

				// currentPath is cleared before the outline is built into it, so leftover page
				// path data cannot mix into the glyph.
				this.currentPath.RegisterToolbar();
				GlyphDefinition vectorGlyph = state.TestDevice.RebuildProject.OpenVector.UnregisterAssistant(glyphIndex, state.TestDevice, glyphWidth, this.currentPath);
				displayGlyph.VectorGlyph = vectorGlyph;
			}

			double advanceWidth;
			// For example, a width of 500 at size 10 with Tc 0.5 and scaling 1 gives (0.5*10... )
			// = (500*0.001*10 + 0.5)*1 = 5.5, applied along x.
			if (state.TestDevice.BuildTemplate)
			{
				advanceWidth = (this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing) * state.HorizontalScaling;
				state.CleanDialog.Translate(advanceWidth, 0);
			}
			else
			{
				// The metrics are fetched again because PrintConnection overwrote the shared
				// buffer.
				state.TestDevice.UncheckXmlFile(code, this.glyphMetrics);

				advanceWidth = this.glyphMetrics[2] * 0.001 * state.FontSize + state.CharacterSpacing;

				// Restoring the saved position undoes the offset shift, so the y advance starts
				// from the unshifted point.
				state.CleanDialog = oldTrm;
				state.CleanDialog.Translate(0, advanceWidth);
			}
		}

		#region Methods



		/// <summary>
		/// Decides whether a BDC property dictionary is visible for the target. It returns true
		/// when there is no optional-content configuration, when the type matches neither known
		/// value, or when the visibility policy is unknown.
		/// </summary>
		internal bool CloseFunction(PdfCosDictionary properties, PdfLayerRenderTarget target)
		{
			bool result = true;
			// Without optional-content properties every group counts as visible, whatever the
			// dictionary says.
			if (this.optionalContentProperties != null)
			{
				// One Type value is tested as a single group. The other is treated as a membership
				// dictionary whose OCGs are combined under a policy.
				string type = properties.GetKeyValueAsString(PdfNames.Type, "");
				if (type == DomainSettings.ListControl(3286))
				{
					result = this.IsGroupVisible(properties, target);
				}
				else if (type == DomainSettings.ListControl(3295))
				{
					// OCGs may be an array or one dictionary. A single dictionary is wrapped in a
					// one-element array so both forms use the same loop.
					PdfCosArray ocgs = properties[PdfNames.OCGs] as PdfCosArray;
					if (ocgs == null)
					{
						PdfCosDictionary dic = properties[PdfNames.OCGs] as PdfCosDictionary;
						if (dic != null)
						{
							ocgs = new PdfCosArray();
							ocgs.Add(dic);
						}
					}
					// A membership dictionary with neither form of OCGs keeps the default result
					// of true.
					if (ocgs != null)
					{
						bool[] resultOCG = new bool[ocgs.Length];
						for (int i = 0; i < ocgs.Length; i++)
						{
							resultOCG[i] = this.IsGroupVisible(ocgs[i] as PdfCosDictionary, target);
						}
						// When P is absent, the default is the policy handled by the second
						// branch, which is true if any group is visible.
						string visibilityPolicy = properties.GetKeyValueAsString(PdfNames.P, DomainSettings.ListControl(3306));
						// The four policies work out as: all visible, any visible, none visible,
						// not all visible. For [true, false], they give false, true, false and
						// true in that order.
						if (visibilityPolicy == DomainSettings.ListControl(3319))
						{
							result = true;
							for (int i = 0; i < resultOCG.Length; i++)
							{
								result = result && resultOCG[i];
							}
						}
						else if (visibilityPolicy == DomainSettings.ListControl(3306))
						{
							// With an empty OCGs array, this any-visible test gives false, while
							// the all-visible branch above gives true.
							result = false;
							for (int i = 0; i < resultOCG.Length; i++)
							{
								result = result || resultOCG[i];
							}
						}
						else if (visibilityPolicy == DomainSettings.ListControl(3332))
						{
							result = false;
							for (int i = 0; i < resultOCG.Length; i++)
							{
								result = result || resultOCG[i];
							}
							result = !result;
						}
						else if (visibilityPolicy == DomainSettings.ListControl(3347))
						{
							result = true;
							for (int i = 0; i < resultOCG.Length; i++)
							{
								result = result && resultOCG[i];
							}
							result = !result;
						}
					}
				}

			}
			// This result is combined with the enclosing visibility by the BDC handling in
			// HandleOperator.
			return result;
		}

		/// <summary>
		/// Computes one group's visibility. The custom ViewState sets the starting value, the Usage
		/// View state overrides it, and then the Print or Export usage state overrides again for
		/// those targets.
		/// </summary>
		private bool IsGroupVisible(PdfCosDictionary group, PdfLayerRenderTarget target)
		{
			if (target == PdfLayerRenderTarget.None)
			{
				return true;
			}
			// The starting value is true only when the custom ViewState equals the
			// ListControl(3362) value. Without a Usage dictionary, this is the result.
			bool result = group.GetKeyValueAsString(PdfCustomNames.ViewState, "") == DomainSettings.ListControl(3362);
			// Each usage state overrides only when it equals one of two specific values. Any other
			// value leaves the earlier result in place.
			PdfCosDictionary usage = group[PdfNames.Usage] as PdfCosDictionary;
			if (usage != null)
			{
				string viewState;
				// The View usage is consulted for every target other than None, before the
				// target-specific entry below.
				PdfCosDictionary usageView = usage[PdfNames.View] as PdfCosDictionary;
				if (usageView != null)
				{
					viewState = usageView.GetKeyValueAsString(PdfNames.ViewState, "");
					if (viewState == DomainSettings.ListControl(3362))
					{
						result = true;
					}
					else if (viewState == DomainSettings.ListControl(3369))
					{
						result = false;
					}
				}

				// Print and Export targets check their own usage dictionary last, so that state
				// wins over the View state. Other targets stop after View.
				switch (target)
				{
					case PdfLayerRenderTarget.Print:
						// For example, a group with View usage ListControl(3362) and Print usage
						// ListControl(3369) is visible for View rendering, but hidden when the
						// target is Print.
						PdfCosDictionary usagePrint = usage[PdfNames.Print] as PdfCosDictionary;
						if (usagePrint != null)
						{
							string printState = usagePrint.GetKeyValueAsString(PdfNames.PrintState, "");
							if (printState == DomainSettings.ListControl(3362))
							{
								result = true;
							}
							else if (printState == DomainSettings.ListControl(3369))
							{
								result = false;
							}
						}
						break;
					// Export follows the same override pattern as Print, using ExportState.
					case PdfLayerRenderTarget.Export:
						PdfCosDictionary usageExport = usage[PdfNames.Export] as PdfCosDictionary;
						if (usageExport != null)
						{
							string exportState = usageExport.GetKeyValueAsString(PdfNames.ExportState, "");
							if (exportState == DomainSettings.ListControl(3362))
							{
								result = true;
							}
							else if (exportState == DomainSettings.ListControl(3369))
							{
								result = false;
							}
						}
						break;
				}
			}
			// A group with no usage entries and no matching custom ViewState is reported as
			// hidden.
			return result;
		}
		#endregion

	}
}
