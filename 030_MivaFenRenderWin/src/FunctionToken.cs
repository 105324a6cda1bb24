using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents an object that controls rendering of a one page to the
	/// <see cref="PdfRenderingSurface"/> surface object.
	/// </summary>
	internal class FunctionToken
	{
		private int _nodeContext;
		private int _lockContext;
		private object _syncRoot;
		private PdfMatrix _nextMatrix;
		private PdfMatrix _currentMatrix;
		private PdfMatrix _variableMatrix;
		private Stack<ProcessStack> _scopeStack;
		private ResourceProvider[] _operators;
		private NetworkEventArgs _nextContext;
		private WindowType _maskContext;
		private AssistantHelper _nextManager;
		private DatabaseStream _nextIndex;
		private ConditionStack _nextSolution;
		private TextFileType _currentProvider;
		private ToolbarTable _tBuilder;
		private SymbolConverter _rasterizer;
		private DockingPaneLayout _nextDialog;
		private GroupDictionary _tracker;
		private PdfRenderingSurface _surface;

		/// <summary>
		/// Creates a new instance of the <see cref="FunctionToken"/> class
		/// for the specified rendering surface.
		/// </summary>
		/// <param name="surface">Rendering surface, content is rendered upon.</param>
		/// <param name="format">Graphic format of the primary rendering surface.</param>
		/// <param name="nodeContext">Graphic rendering context.</param>
		/// <param name="lockView">Additional rendering data passed to the fill helper.</param>
		internal FunctionToken(PdfRenderingSurface surface, int format, int nodeContext, int[] lockView)
		{
			_surface = surface;

			_nodeContext = format;
			_lockContext = nodeContext;

			_nextMatrix = new PdfMatrix();
			_currentMatrix = new PdfMatrix();
			_variableMatrix = new PdfMatrix();

			_nextContext = new NetworkEventArgs();
			_nextManager = new AssistantHelper();
			_nextIndex = new DatabaseStream(_nextManager);
			_nextSolution = new ConditionStack();
			_currentProvider = new TextFileType();

			_tBuilder = new ToolbarTable(1, _nextSolution);

			_rasterizer = new SymbolConverter(_nextIndex);

			_nextDialog = new DockingPaneLayout(lockView);

			_maskContext = new WindowType();
			_tracker = new GroupDictionary();

			_scopeStack = new Stack<ProcessStack>();

			// The rendering context is applied to the surface before any frame or operator is set
			// up.
			surface.NavigateToolbox(nodeContext);

			ServerProvider firstState = new ServerProvider();
			firstState.nextLog = new BoundingBox(surface.Bounds);
			firstState.nodeDisposed = new BoundingBox(surface.Bounds);

			ProcessStack firstFrame = new ProcessStack();
			firstFrame.rootVariable = firstState;
			// This base frame covers the whole surface. SplitPartition never pops it, so Peek()
			// always has a frame to return.
			_scopeStack.Push(firstFrame);

			// Indexed by (int)PdfBlendMode in every draw call, so each blend mode value must be
			// below 16. Slots 0, 13, 14 and 15 hold the same operator type.
			_operators = new ResourceProvider[16];
			_operators[0] = new ControlInvoker();
			_operators[1] = new SolutionHelper();
			_operators[2] = new SelectionTree();
			_operators[3] = new PaneSerializer();
			_operators[4] = new SelectionResolver();
			_operators[5] = new ActionConverter();
			_operators[6] = new DirectoryInvoker();
			_operators[7] = new ComponentDesigner();
			_operators[8] = new ConnectionCollection();
			_operators[9] = new BuilderToken();
			_operators[10] = new QueueDesigner();
			_operators[11] = new ComponentEventArgs();
			_operators[12] = new ReferenceSettings();
			_operators[13] = new ControlInvoker();
			_operators[14] = new ControlInvoker();
			_operators[15] = new ControlInvoker();
		}

		/// <summary>
		/// Gets or sets an arbitrary object attached to this instance.
		/// </summary>
		internal object DetachCondition
		{
			get { return _syncRoot; }
			set { _syncRoot = value; }
		}

		/// <summary>
		/// Gets the current matrix.
		/// </summary>
		internal PdfMatrix UnregisterEditor
		{
			get { return _currentMatrix; }
		}

		/// <summary>
		/// Gets the instance of the <see cref="PdfRenderingSurface"/> object used for rendering.
		/// </summary>
		internal PdfRenderingSurface ShowTextFile
		{
			get { return _surface; }
		}

		/// <summary>
		/// Gets current rendering surface masking surface.
		/// Returns null in surface is not masked.
		/// </summary>
		internal IMaskRenderingSurface ChangeImage()
		{
			return _scopeStack.Peek().rootVariable.rootVariable;
		}

		/// <summary>
		/// Computes the effective matrix as the current matrix multiplied with specified matrix argument.
		/// </summary>
		/// <param name="matrix">Matrix to multiply with.</param>
		internal void LoadDomain(PdfMatrix matrix)
		{
			// Every draw call reads _nextMatrix, so this must run after the current matrix changes
			// and before the path or image is drawn.
			_nextMatrix.UpdateFrom(_currentMatrix);
			_nextMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Sets current matrix to the specified matrix argument.
		/// </summary>
		/// <param name="matrix">Matrix object to be used.</param>
		internal void ResolveResource(PdfMatrix matrix)
		{
			_currentMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Sets the initial matrix argument.
		/// </summary>
		/// <param name="matrix">Matrix object to be used.</param>
		internal void ClearAspect(PdfMatrix matrix)
		{
			_variableMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Returns rectangle of the current clipping shape.
		/// </summary>
		/// <param name="x">X-coordinate of the clipping shape rectangle.</param>
		/// <param name="y">Y-coordinate of the clipping shape rectangle.</param>
		/// <param name="width">Clipping shape rectangle width.</param>
		/// <param name="height">Clipping shape rectangle height.</param>
		internal void OrderDirectory(ref int x, ref int y, ref int width, ref int height)
		{
			ProcessStack currentState = _scopeStack.Peek();

			x = currentState.rootVariable.nodeDisposed.X1;
			y = currentState.rootVariable.nodeDisposed.Y1;
			width = currentState.rootVariable.nodeDisposed.Width;
			height = currentState.rootVariable.nodeDisposed.Height;
		}

		/// <summary>
		/// Fills primary rendering surface with specified color.
		/// </summary>
		/// <param name="red">Red component of the fill color.</param>
		/// <param name="green">Green component of the fill color.</param>
		/// <param name="blue">Blue component of the fill color.</param>
		/// <param name="alpha">Alpha component of the fill color.</param>
		internal void CopySymbol(byte red, byte green, byte blue, byte alpha)
		{
			_surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Toggles new rendering object onto stack.
		/// </summary>
		/// <param name="mark">Name of the group. Used in rendering optimization.</param>
		internal void TogglePlugin(string mark)
		{
			// The new frame starts as a copy of the top frame. The mark is stored so that
			// SplitPartition can later unwind back to this frame by name.
			ProcessStack newState = new ProcessStack(_scopeStack.Peek());
			newState.nodeDisposed = mark;
			_scopeStack.Push(newState);
		}

		/// <summary>
		/// Sets blending mode for the current rendering object.
		/// </summary>
		/// <param name="mode">Blending mode to use.</param>
		internal void UnregisterCondition(PdfBlendMode mode)
		{
			_scopeStack.Peek().lockEnabled = mode;
		}

		/// <summary>
		/// Gets current blending mode for the current rendering object.
		/// </summary>
		internal PdfBlendMode DisposeNode()
		{
			return _scopeStack.Peek().lockEnabled;
		}

		/// <summary>
		/// Destroys a current rendering object from a stack along with all objects created after it.
		/// </summary>
		/// <param name="mark">Key name of the rendering object.</param>
		internal void SplitPartition(string mark)
		{
			// The base frame is never removed, so with only one frame left this does nothing.
			if (_scopeStack.Count > 1)
			{
				ProcessStack state;
				// find rendering object by name
				if (mark != null)
				{
					// pop first member out anyway, so that we can assure that loop would be ran at least one time
					state = _scopeStack.Pop();

					// Pops frames until the named frame has been removed. If no frame matches, it
					// stops with only the base frame left, and the last frame popped is then used
					// below.
					while (state.nodeDisposed != mark && _scopeStack.Count > 1)
					{
						state = _scopeStack.Pop();
					}
				}
				// just destroy latest rendering object
				else
				{
					state = _scopeStack.Pop();
				}

				if (state.rootVariable.lockEnabled != null)
				{
					// if object was only push onto stack and did not have any matching pop member then it was the last object on stack
					// and should not be destroyed
					if (_scopeStack.Count == 1 || (object)state.rootVariable.lockEnabled != (object)_scopeStack.Peek().rootVariable.lockEnabled)
					{
						(state.rootVariable.lockEnabled as PdfRenderingSurface).Clear(0);

						// Hands the cleared layer back to the tracker, which can later return it
						// from SplitSolution for reuse.
						_tracker.SaveOptions(state.rootVariable.lockEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Renders specified path.
		/// </summary>
		/// <param name="path">Path to be rendered.</param>
		/// <param name="penInfo">Contains pen information used to draw the path.</param>
		/// <param name="antialias">Specifies whether antialiasing should be used.</param>
		/// <param name="stencilPixels">Color bytes (red, green, blue, alpha) used to draw the path.</param>
		internal void UpdateVector(GraphicPath path, StrokeContext penInfo, bool antialias, byte[] stencilPixels)
		{
			// The path builders and rasterizer keep state between calls, so they are reset before
			// every path.
			_nextManager.BuildProcess();
			_nextSolution.BuildProcess();
			_currentProvider.BuildProcess();
			_rasterizer.ShowTextFile();

			double penWidth = _nextMatrix.Expansion;
			// The pen width is kept at least one pixel. For example, an expansion of 0.3 is drawn
			// as 1.
			if (penWidth < 1)
				penWidth = 1;

			_tBuilder.ConnectActivator(penWidth);
			_tBuilder.ChangeImage(path, false, _currentProvider);

			ProcessStack scopeInfo = _scopeStack.Peek();
			_rasterizer.ChangeImage(scopeInfo.rootVariable.nodeDisposed.X1,
				scopeInfo.rootVariable.nodeDisposed.Y1,
				scopeInfo.rootVariable.nodeDisposed.X2,
				scopeInfo.rootVariable.nodeDisposed.Y2);
			
			double strokeAlpha = _rasterizer.ReduceProcess(_tBuilder, penInfo, _nextMatrix, 1.0, false, antialias);

			// Packs the RGBA bytes as ARGB. For example, {255, 0, 0, 128} becomes 0x80FF0000. An
			// alpha of 128 or more makes the int negative, but only the bit pattern is used.
			int alpha = (stencilPixels[3] << 24) + (stencilPixels[0] << 16) + (stencilPixels[1] << 8) + stencilPixels[2];

			DeviceSettings renderer = _surface.DisposeNode(_nodeContext);
			_nextContext.generator = renderer.HideGroup(alpha);
			// The operator is picked by the blend mode of the top frame.
			renderer.variableCount = _operators[(int)scopeInfo.lockEnabled];
			// When the frame has a mask, the drawing is clipped through it over the frame's clip
			// rectangle.
			if (scopeInfo.rootVariable.rootVariable != null)
			{
				_maskContext.DisconnectSolution(scopeInfo.rootVariable.rootVariable,
					scopeInfo.rootVariable.nodeDisposed.X1,
					scopeInfo.rootVariable.nodeDisposed.Y1,
					scopeInfo.rootVariable.nodeDisposed.Width,
					scopeInfo.rootVariable.nodeDisposed.Height);
				_nextContext.logCollection = _maskContext;
			}
			else
				_nextContext.logCollection = null;
			//fill polygon with selected mode
			_nextDialog.SplitSolution(_rasterizer, _nextContext, renderer, false, strokeAlpha);
		}

		/// <summary>
		/// Fills specified path with current brush.
		/// </summary>
		/// <param name="path">Path to be filled.</param>
		/// <param name="fillMode">Path fill mode.</param>
		/// <param name="antialias">Specifies whether antialiasing should be used.</param>
		/// <param name="stencilPixels">Color bytes (red, green, blue, alpha) used to fill the path.</param>
		internal void ViewDeployment(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] stencilPixels)
		{
			_nextManager.BuildProcess();
			_nextSolution.BuildProcess();
			_currentProvider.BuildProcess();
			_rasterizer.ShowTextFile();

			_tBuilder.ConnectActivator(1);
			_tBuilder.ShowTextFile(path, _nextMatrix, true, _currentProvider);
			//get current clipping region
			ProcessStack scopeInfo = _scopeStack.Peek();
			_rasterizer.ChangeImage(scopeInfo.rootVariable.nodeDisposed.X1,
				scopeInfo.rootVariable.nodeDisposed.Y1,
				scopeInfo.rootVariable.nodeDisposed.X2,
				scopeInfo.rootVariable.nodeDisposed.Y2);

			_rasterizer.DisposeNode(_tBuilder, 0);
			// The fill mode is set after the path is added to the rasterizer and before the fill.
			_rasterizer.UnregisterEditor = fillMode;

			int alpha = (stencilPixels[3] << 24) + (stencilPixels[0] << 16) + (stencilPixels[1] << 8) + stencilPixels[2];

			DeviceSettings renderer = _surface.DisposeNode(_nodeContext);
			_nextContext.generator = renderer.HideGroup(alpha);
			// This flag is set only for this fill and is cleared afterwards. UpdateVector never
			// sets it, so strokes must not inherit it.
			_nextContext.firstFont = antialias;
			renderer.variableCount = _operators[(int)scopeInfo.lockEnabled];
			if (scopeInfo.rootVariable.rootVariable != null)
			{
				_maskContext.DisconnectSolution(scopeInfo.rootVariable.rootVariable,
					scopeInfo.rootVariable.nodeDisposed.X1,
					scopeInfo.rootVariable.nodeDisposed.Y1,
					scopeInfo.rootVariable.nodeDisposed.Width,
					scopeInfo.rootVariable.nodeDisposed.Height);
				_nextContext.logCollection = _maskContext;
			}
			else
				_nextContext.logCollection = null;
			//fill polygon with selected mode
			_nextDialog.SplitSolution(_rasterizer, _nextContext, renderer, false, 1);
			// Clears the antialias flag so the next stroke is not affected.
			_nextContext.firstFont = false;
		}

		/// <summary>
		/// Applies specified path as clipping path to the current rendering object.
		/// </summary>
		/// <param name="path">Path to be used for clipping.</param>
		/// <param name="line">Stroke context used for clipping path.</param>
		/// <param name="fillMode">Path fill mode.</param>
		/// <param name="antialias">Specifies whether antialiasing should be used.</param>
		internal void BatchBuildAspect(GraphicPath path, StrokeContext line, PdfFillMode fillMode, bool antialias)
		{
			_nextManager.BuildProcess();
			_nextSolution.BuildProcess();
			_currentProvider.BuildProcess();
			_rasterizer.ShowTextFile();
			//rasterize path, translate and scale it to int values
			_tBuilder.ConnectActivator(1);
			// A stroked clip path is built untransformed, and the matrix is applied when the
			// stroke is rasterized. A filled clip path is built with the matrix applied.
			if (line != null)
				_tBuilder.ShowTextFile(path, new PdfMatrix(), false, _currentProvider);
			else
				_tBuilder.ShowTextFile(path, _nextMatrix, true, _currentProvider);

			ProcessStack scopeInfo = _scopeStack.Peek();
			// For an antialiased clip on a frame with variableCount set, the rasterizer is left
			// nearly unbounded. The mask then keeps the edges outside the current clip rectangle.
			if (scopeInfo.rootVariable.variableCount && antialias)
				_rasterizer.ChangeImage(-999999, -999999, 999999, 999999);
			else
				_rasterizer.ChangeImage(scopeInfo.rootVariable.nodeDisposed.X1,
					scopeInfo.rootVariable.nodeDisposed.Y1,
					scopeInfo.rootVariable.nodeDisposed.X2,
					scopeInfo.rootVariable.nodeDisposed.Y2);

			double strokeAlpha = 1;
			if (line != null)
			{
				// calculate anti-aliasing because we are rendering the path with stroke
				double strokeAdjust = _nextMatrix.M11;
				// When M11 is near zero, as in a 90-degree rotation, M12 carries the scale
				// instead.
				if (strokeAdjust < 0.0001)
					strokeAdjust = _nextMatrix.M12;

				strokeAlpha = _rasterizer.ReduceProcess(_tBuilder, line, _nextMatrix, strokeAdjust, false, false);
			}
			else
			{
				_rasterizer.DisposeNode(_tBuilder, 0);
				_rasterizer.UnregisterEditor = fillMode;
			}

			IMaskRenderingSurface mask = null;
			// When the rasterizer reports no extent, the box is empty and no mask surface is
			// created.
			BoundingBox bbox = (_rasterizer.nodeHandle.NavigateToolbox) ? new BoundingBox(_rasterizer.nodeHandle.childGenerator,
				_rasterizer.nodeHandle.variableCount,
				_rasterizer.nodeHandle.captionCache + 1,
				_rasterizer.nodeHandle.firstFont + 1) : new BoundingBox();
			//limit the rendered bounds to area defined by PdfRenderingSurface over the original
			//clipping path, because currently we don't have antialiasing for polygon filling
			if (!scopeInfo.rootVariable.variableCount || !antialias)
			{
				if (bbox.X2 > scopeInfo.rootVariable.nodeDisposed.X2)
					bbox.X2 = scopeInfo.rootVariable.nodeDisposed.X2;
				if (bbox.Y2 > scopeInfo.rootVariable.nodeDisposed.Y2)
					bbox.Y2 = scopeInfo.rootVariable.nodeDisposed.Y2;
			}
			// An empty box leaves the mask null, but HideTreeNode below is still called with it.
			if (bbox.X2 > bbox.X1 && bbox.Y2 > bbox.Y1)
			{
				// A pooled mask of the same size is reused when the tracker has one. Otherwise a
				// new mask is created from the surface and given the second rendering context.
				mask = _tracker.SplitSolution(bbox.Width, bbox.Height);
				if (mask == null)
				{
					mask = _surface.ResolveResource(bbox.X1, bbox.Y1, bbox.Width, bbox.Height);
					(mask as PdfRenderingSurface).NavigateToolbox(_lockContext);
				}
				else
				{
					// A reused mask keeps its size but must be moved to this box.
					mask.MaskBounds.X1 = bbox.X1;
					mask.MaskBounds.Y1 = bbox.Y1;
					mask.MaskBounds.X2 = bbox.X2;
					mask.MaskBounds.Y2 = bbox.Y2;
				}
				DeviceSettings renderer = mask.GetMaskRenderer() as DeviceSettings;

				if (scopeInfo.rootVariable.rootVariable != null)
				{
					// When the clip is antialiased and the frame has variableCount set, the new
					// mask is drawn without the old mask. HideTreeNode then combines them.
					if (scopeInfo.rootVariable.variableCount && antialias)
						_nextContext.logCollection = null;
					else
					{
						_maskContext.DisconnectSolution(scopeInfo.rootVariable.rootVariable,
							scopeInfo.rootVariable.nodeDisposed.X1,
							scopeInfo.rootVariable.nodeDisposed.Y1,
							scopeInfo.rootVariable.nodeDisposed.Width,
							scopeInfo.rootVariable.nodeDisposed.Height);
						_nextContext.logCollection = _maskContext;
					}
				}
				else
					_nextContext.logCollection = null;
				//fill polygon
				_nextDialog.SplitSolution(_rasterizer, _nextContext, renderer, false, strokeAlpha);
			}

			// The clip is always updated, even when the mask is null.
			scopeInfo.rootVariable.HideTreeNode(mask, bbox, antialias);
		}

		/// <summary>
		/// Clears specified rectangle area with transparent color.
		/// </summary>
		/// <param name="x">X-coordinate of clipping rectangle.</param>
		/// <param name="y">Y-coordinate of clipping rectangle.</param>
		/// <param name="width">Width of clipping rectangle.</param>
		/// <param name="height">Height of clipping rectangle.</param>
		internal void DisposeQueue(int x, int y, int width, int height)
		{
			ProcessStack scopeInfo = _scopeStack.Peek();

			//compare passed clipping rectangle dimensions and origin with surfaces dimensions
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);

			// no need to track rectangle outside of the dye surface that is masking
			bounds = BoundingBox.Intersect(bounds, scopeInfo.rootVariable.nodeDisposed);

			IMaskRenderingSurface mask = null;

			// Without a layer surface the clip becomes the rectangle alone, with no mask.
			if (scopeInfo.rootVariable.lockEnabled != null)
			{
				//create new mask
				mask = scopeInfo.rootVariable.lockEnabled.Extract(bounds);
			}

			scopeInfo.rootVariable.HideTreeNode(mask, bounds, false);
		}

		internal void FormatImage(IMaskRenderingSurface mask)
		{
			_scopeStack.Peek().rootVariable.DisconnectSolution(mask);
		}

		internal void TestLine(FunctionScope dataShader, FunctionScope softMaskDataShader, bool antialias)
		{
			//pattern data only scaling matrix, which scales 0-1 data to pixel dimensions.
			PdfMatrix dataMatrix = new PdfMatrix(_nextMatrix);
			// Maps the 0-1 image square through the CTM. After inversion the matrix takes device
			// pixels back to image pixels. For example, a 200x100 image drawn under scale(2, 2)
			// gives a data step of 0.5 image pixels per device pixel.
			dataMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / dataShader.FormatImage.Width,
				1.0 / dataShader.FormatImage.Height));

			//pattern fill transform matrix is an inverted (CTM x pattern matrix), and pattern vectors should be transformed
			//with it
			dataMatrix.Invert();

			dataShader.DisposeQueue = new Builder(dataMatrix);

			if (softMaskDataShader != null)
			{
				// apply scaling, so that size of the image data matches untranslated user space of the CTM
				PdfMatrix maskDataMatrix = new PdfMatrix(_nextMatrix);
				maskDataMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / softMaskDataShader.FormatImage.Width,
					1.0 / softMaskDataShader.FormatImage.Height));

				maskDataMatrix.Invert();
				softMaskDataShader.DisposeQueue = new Builder(maskDataMatrix);
				//render mask dataShader onto separate image
				softMaskDataShader.BatchBuildAspect();
			}

			_nextManager.BuildProcess();
			_nextSolution.BuildProcess();
			_currentProvider.BuildProcess();
			_rasterizer.ShowTextFile();

			_tBuilder.ConnectActivator(1);

			// The unit square mapped by _nextMatrix is exactly the area the image covers on the
			// page.
			GraphicPath fillPath = new FunctionFactory(new double[] {
				0,
				0,
				1.0,//image width & height should both be 1, cause this is an inverted matrix
				1.0
 });
			_tBuilder.ShowTextFile(fillPath, _nextMatrix, false, _currentProvider);

			ProcessStack scopeInfo = _scopeStack.Peek();
			_rasterizer.ChangeImage(scopeInfo.rootVariable.nodeDisposed.X1,
				scopeInfo.rootVariable.nodeDisposed.Y1,
				scopeInfo.rootVariable.nodeDisposed.X2,
				scopeInfo.rootVariable.nodeDisposed.Y2);

			_rasterizer.DisposeNode(_tBuilder, 0);

			DeviceSettings renderer = _surface.DisposeNode(_nodeContext);
			// The color is zero because the shader supplies the pixels.
			_nextContext.generator = renderer.HideGroup(0);
			renderer.variableCount = _operators[(int)scopeInfo.lockEnabled];
			if (scopeInfo.rootVariable.rootVariable != null)
			{
				_maskContext.DisconnectSolution(scopeInfo.rootVariable.rootVariable,
					scopeInfo.rootVariable.nodeDisposed.X1,
					scopeInfo.rootVariable.nodeDisposed.Y1,
					scopeInfo.rootVariable.nodeDisposed.Width,
					scopeInfo.rootVariable.nodeDisposed.Height);
				_nextContext.logCollection = _maskContext;
			}
			else
				_nextContext.logCollection = null;

			// When the target is a single pixel and the shader is AddinTable, every RGB triple in
			// the first strip is replaced by the average. This edits the image data in place. For
			// example, {10, 20, 30, 30, 40, 50} becomes {20, 30, 40, 20, 30, 40}.
			if (_surface.Width == 1)
			{
				if (_surface.Height == 1 && dataShader is AddinTable)
				{
					byte[] strip = (dataShader.FormatImage.ImageStream as PdfImageStream).Strips[0];
					int r = 0, g = 0, b = 0;
					// The strip is read as 3 bytes per pixel.
					for (int i = 0; i < strip.Length; i += 3)
					{
						r += strip[i];
						g += strip[i + 1];
						b += strip[i + 2];
					}
					r /= (strip.Length / 3);
					g /= (strip.Length / 3);
					b /= (strip.Length / 3);

					for (int i = 0; i < strip.Length; i += 3)
					{
						strip[i] = (byte)r;
						strip[i + 1] = (byte)g;
						strip[i + 2] = (byte)b;
					}
				}
			}

			// Set only for this fill and cleared after it, as in ViewDeployment.
			_nextContext.firstFont = antialias;

			//fill polygon with shading dataShader
			_nextDialog.SaveOptions(_rasterizer, _nextContext, renderer, dataShader);

			_nextContext.firstFont = false;
		}

		/// <summary>
		/// Target size is the length of the unit square's edges after the transform, rounded to
		/// nearest. For example, scale(2, 3) maps (1,0) to (2,0) and (1,1) to (2,3), giving a width
		/// of 2 and a height of 3.
		/// </summary>
		private void ReduceProcess(out int width, out int height)
		{
			//find width and height of the mapped target image.
			double x0, y0, x1, y1, x2, y2;

			_nextMatrix.TransformPoint(0, 0, out x0, out y0);
			_nextMatrix.TransformPoint(1, 0, out x1, out y1);
			_nextMatrix.TransformPoint(1, 1, out x2, out y2);

			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		internal void ReduceDisk(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions fillImageOptions)
		{
			ReduceProcess(out int width, out int height);

			FunctionScope dataShader = null;

			PdfRendererImageScalingMode downscaling;

			// The downscaling options apply only when the target is no larger than the source in
			// both directions. Otherwise the upscaling options apply.
			if (width <= image.Width && height <= image.Height)
				downscaling = fillImageOptions.OpaqueImageDownscalingMode;
			else
				downscaling = fillImageOptions.OpaqueImageUpscalingMode;

			switch (downscaling)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					//draw opaque image
					dataShader = new GroupSettings(image, null, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					//draw opaque image
					dataShader = new AddinTable(image, null, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					//draw opaque image
					DatabaseFactory factory3 = new DatabaseFactory();
					factory3.RemoveComponent(new SelectionContext(), true);
					dataShader = new PackageContext(image, null, factory3, (byte)((opacity * 255) + 0.5));
					break;
			}

			TestLine(dataShader, null, antialias);
		}

		internal void CopyDatabase(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			//find width and height of the mapped target image.
			ReduceProcess(out int width, out int height);

			FunctionScope dataShader = null;
			FunctionScope softMaskDataShader = null;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						byte[] maskPal = new byte[] {
							0, 0, 0, 255, 255, 255, 255, 255 };
						// An interpolated mask is smoothed even when it is enlarged.
						if ((width <= image.Mask.Width && height <= image.Mask.Height)
							|| image.Mask.Interpolate)
						{
							DatabaseFactory factory = new DatabaseFactory();
							factory.RemoveComponent(new SelectionContext(), true);
							softMaskDataShader = new ControlStack(image.Mask, null, factory, maskPal, (byte)((opacity * 255) + 0.5));
						}
						else
						{
							softMaskDataShader = new ComponentCollection(image.Mask, null, maskPal, (byte)((opacity * 255) + 0.5));
						}

						break;

					case 8:
						if ((width <= image.Mask.Width && height <= image.Mask.Height)
							|| image.Mask.Interpolate)
						{
							//interpolate image if possible
							DatabaseFactory factory = new DatabaseFactory();
							factory.RemoveComponent(new SelectionContext(), true);
							softMaskDataShader = new ImageToken(image.Mask, null, factory, (byte)((opacity * 255) + 0.5));
						}
						else
						{
							//just scale without interpolation
							softMaskDataShader = new ImageService(image.Mask, null, (byte)((opacity * 255) + 0.5));
						}

						break;

					default: //unsupported mask type, render as image
						break;
				}
			}

			PdfRendererImageScalingMode downscaling;

			if (width <= image.Width && height <= image.Height)
				downscaling = imageOptions.TransparentImageDownscalingMode;
			else
				downscaling = imageOptions.TransparentImageUpscalingMode;

			switch (downscaling)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					dataShader = new PackageCollection(image, null, (byte)((opacity * 255) + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					dataShader = new EditorLoader(image, null, (byte)((opacity * 255) + 0.5), softMaskDataShader);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					DatabaseFactory factory3 = new DatabaseFactory();
					factory3.RemoveComponent(new SelectionContext(), true);
					dataShader = new DeviceProvider(image, null, factory3, (byte)((opacity * 255) + 0.5), softMaskDataShader);
					break;
			}

			// The soft mask is passed to TestLine so that it is rendered before the image.
			TestLine(dataShader, softMaskDataShader, antialias);
		}

		internal void DeleteCommand(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			//find width and height of the mapped target image.
			ReduceProcess(out int width, out int height);

			FunctionScope dataShader = null;
			PdfRendererImageScalingMode downscaling;

			if (width <= image.Width && height <= image.Height)
				downscaling = imageOptions.IndexedImageDownscalingMode;
			else
				downscaling = imageOptions.IndexedImageUpscalingMode;

			switch (downscaling)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					//default image dataShader
					dataShader = new ImageService(image, null, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					dataShader = new IconHelper(image, null, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					DatabaseFactory factory3 = new DatabaseFactory();
					factory3.RemoveComponent(new SelectionContext(), true);
					dataShader = new ImageToken(image, null, factory3, (byte)((opacity * 255) + 0.5));
					break;
			}

			TestLine(dataShader, null, antialias);
		}

		internal void FindOptions(MivaFen.Content.PdfVisualImage image, byte[] fillColor, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			//find width and height of the mapped target image.
			ReduceProcess(out int width, out int height);

			FunctionScope dataShader = null;
			PdfRendererImageScalingMode downscaling;

			if (width <= image.Width && height <= image.Height)
				downscaling = imageOptions.IndexedImageDownscalingMode;
			else
				downscaling = imageOptions.IndexedImageUpscalingMode;

			switch (downscaling)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					dataShader = new ComponentCollection(image, null, fillColor, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					dataShader = new DriveDesigner(image, null, fillColor, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					DatabaseFactory factory3 = new DatabaseFactory();
					factory3.RemoveComponent(new SelectionContext(), true);
					dataShader = new ControlStack(image, null, factory3, fillColor, (byte)((opacity * 255) + 0.5));
					break;
			}

			TestLine(dataShader, null, antialias);
		}

		internal void ProcessBuilder(MivaFen.Content.PdfVisualImage image, byte[] fillColor, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			ReduceProcess(out int width, out int height);

			FunctionScope dataShader = null;
			PdfRendererImageScalingMode downscaling;

			if (width <= image.Width && height <= image.Height)
				downscaling = imageOptions.BlackWhiteImageDownscalingMode;
			else
				downscaling = imageOptions.BlackWhiteImageUpscalingMode;

			switch (downscaling)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					dataShader = new ComponentCollection(image, null, fillColor, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bilinear:
					dataShader = new DriveDesigner(image, null, fillColor, (byte)((opacity * 255) + 0.5));
					break;

				case PdfRendererImageScalingMode.Bicubic:
					DatabaseFactory factory3 = new DatabaseFactory();
					factory3.RemoveComponent(new SelectionContext(), true);
					dataShader = new AspectService(image, null, factory3, fillColor, (byte)((opacity * 255) + 0.5));
					break;
			}

			TestLine(dataShader, null, antialias);
		}

		/// <summary>
		/// Renders new surface on top of old one, using copy mode
		/// </summary>
		/// <param name="fore">Surface to draw.</param>
		internal void FindControl(PdfRenderingSurface fore, int alpha, int smoothing)
		{
			FindControl(fore,
				fore.Bounds.X1,
				fore.Bounds.Y1,
				fore.Width,
				fore.Height,
				alpha,
				smoothing,
				null,
				0);
		}

		/// <summary>
		/// Renders a region of the new surface on top of old one, using copy mode
		/// </summary>
		/// <param name="fore">Surface to draw.</param>
		internal void FindControl(PdfRenderingSurface fore, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOption)
		{
			DeviceSettings renderer = _surface.DisposeNode(_nodeContext);
			ProcessStack scopeInfo = _scopeStack.Peek();
			renderer.variableCount = _operators[(int)scopeInfo.lockEnabled];
			renderer.EnableNetwork(fore, srcX, srcY, width, height, destX, destY, mask, maskOption);
		}

		internal void GenerateView(MivaFen.Rendering.Core.GraphicPattern pattern, double beta)
		{
			ProcessStack scopeInfo = _scopeStack.Peek();

			// An empty clip means nothing can be visible, so no temporary surface is made.
			if (scopeInfo.rootVariable.nodeDisposed.Width == 0 || scopeInfo.rootVariable.nodeDisposed.Height == 0)
				return;

			BoundingBox bounds = scopeInfo.rootVariable.nodeDisposed;
			PdfRenderingSurface image = pattern.Tile;

			//calculate pattern matrix
			PdfMatrix ctm2 = new PdfMatrix(_variableMatrix);
			// Patterns are placed with the initial matrix from ClearAspect, not the current one.
			ctm2.Multiply(pattern.Matrix);

			bool simPattern;
			//check if the dataShader uses the most of resources, which is when width/height are not scaled
			//or pattern matrix is not scaled and does not have any fractional component - it does not need to take
			//intoa account fractional clipping.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0
				&& pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
					&& (ctm2.IsScaled() || ctm2.Is90Rotated()))
				simPattern = true;
			else
				simPattern = false;

			double[] dataBox = ctm2.TransformRectangle(
				  pattern.Bbox[0],
				  pattern.Bbox[1],
				  pattern.Bbox[2],
				  pattern.Bbox[3]
			);

			double twid = dataBox[2] - dataBox[0];
			double thei = dataBox[3] - dataBox[1];

			// Truncated tile sizes are kept at least 1, because they are used as divisors below.
			int iwid = (int)twid;
			int ihei = (int)thei;

			if (iwid == 0)
				iwid = 1;

			if (ihei == 0)
				ihei = 1;

			PdfMatrix ictm2 = new PdfMatrix(ctm2);
			ictm2.Invert();
			// The clip rectangle is brought back into pattern space to find which tile indices can
			// reach it.
			double[] tagVar = ictm2.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

			// One bbox extent is subtracted from each side so that tiles only partly overlapping
			// the clip are included. For example, with clip x from 0 to 100, step 10 and bbox
			// width 10, i runs from -1 to 10.
			int startI = (int)Math.Floor((tagVar[0] - pattern.Bbox[2]) / pattern.XStep);
			int endI = (int)Math.Ceiling((tagVar[2] - pattern.Bbox[0]) / pattern.XStep);
			int startJ = (int)Math.Floor((tagVar[1] - pattern.Bbox[3]) / pattern.YStep);
			int endJ = (int)Math.Ceiling((tagVar[3] - pattern.Bbox[1]) / pattern.YStep);

			//in case both pattern matrix and ctm are fully scaled
			//we should take into account resulting rounding
			if (simPattern)
			{
				int txi = (int)((ctm2.TX) + 0.5);
				int tyi = (int)((ctm2.TY) + 0.5);

				//adjust x start
				int v = (bounds.X1 - txi) / iwid;
				//prevent huge number of redundant iterations
				if (bounds.X1 < txi)
					v--;
				// These only widen the range found in pattern space, never narrow it.
				if (v < startI)
					startI = v;

				//adjust x end
				v = (bounds.X2 - txi) / iwid;
				//prevent huge number of redundant iterations
				if (bounds.X2 <= txi)
					v--;
				if (v > endI)
					endI = v;

				//adjust y start
				v = (bounds.Y1 - tyi) / ihei;
				//prevent huge number of redundant iterations
				if (bounds.Y1 < tyi)
					v--;
				if (v < startJ)
					startJ = v;

				//adjust y end
				v = (bounds.Y2 - tyi) / ihei;
				//prevent huge number of redundant iterations
				if (bounds.Y2 <= tyi)
					v--;
				if (v > endJ)
					endJ = v;
			}

			// This is the offset from the tile origin to the corner of its transformed bounding
			// box. The non-scaled loop adds it to each tile position.
			double xOffset = dataBox[0] - ctm2.TX;
			double yOffset = dataBox[1] - ctm2.TY;

			//create temporary surface for rendering pattern
			PdfRenderingSurface patternImage = _surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

			//Create renderer for the destination surface
			FunctionToken renderer = new FunctionToken(patternImage, _nodeContext, _lockContext, _nextDialog.nodeDisposed);

			//overwrite background
			if (pattern.ArgbFill != 0)
				image.SetColorForOpaquePixels(pattern.ArgbFill);

			// If the first tile would start right of the left clip edge, one more tile to the left
			// is added so that no gap is left.
			int xPixels = (int)(ctm2.TX + startI * twid + 0.5) - bounds.X1;
			if (xPixels > 0)
				startI--;
			int yPixels = (int)(ctm2.TY + startJ * thei + 0.5) - bounds.Y1;
			if (yPixels > 0)
				startJ--;

			IMaskRenderingSurface mask = scopeInfo.rootVariable.rootVariable;

			if (simPattern)
			{
				for (int i = startI; i <= endI; i++)
				{
					xPixels = (int)(ctm2.TX + i * twid + 0.5) - bounds.X1;
					//if pattern is not visible yet
					if (xPixels + pattern.Tile.Bounds.Width < 0)
						continue;
					// if pattern beyond clip rectangle
					if (xPixels >= bounds.Width)
						continue;

					int srcX;
					int dataX;
					int copyWidth;

					// For a tile starting left of the clip, its left part is cut off. For example,
					// with xPixels = -3 and tile width 10, the copy starts at srcX 3, lands at
					// dataX 0 and is 7 wide.
					if (xPixels < 0)
					{
						srcX = -xPixels;
						dataX = 0;
						copyWidth = pattern.Tile.Bounds.Width + xPixels;
					}
					else
					{
						srcX = 0;
						dataX = xPixels;
						copyWidth = pattern.Tile.Bounds.Width;
					}

					//control right border boundary
					if (dataX + copyWidth > bounds.Width)
						copyWidth = bounds.Width - dataX; ;

					for (int j = startJ; j <= endJ; j++)
					{
						yPixels = (int)(ctm2.TY + j * thei + 0.5) - bounds.Y1;
						//if pattern is not visible yet
						if (yPixels + pattern.Tile.Bounds.Height < 0)
							continue;
						// if pattern beyond clip rectangle
						if (yPixels >= bounds.Height)
							continue;

						int srcY;
						int dataY;
						int copyHeight;
						if (yPixels < 0)
						{
							srcY = -yPixels;
							dataY = 0;
							copyHeight = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;
							dataY = yPixels;
							copyHeight = pattern.Tile.Bounds.Height;
						}

						//control bottom border cutoff
						if (dataY + copyHeight > bounds.Height)
							copyHeight = bounds.Height - dataY;

						renderer.FindControl(image, srcX, srcY, copyWidth, copyHeight, dataX, dataY, null, 0);
					}
				}
			}
			else
			{
				//draw surfaces
				for (int i = startI; i <= endI; i++)
					for (int j = startJ; j <= endJ; j++)
					{
						// Each tile origin is computed separately here, so fractional placement is
						// kept rather than stepping by whole pixels.
						double x = i * pattern.XStep;
						double y = j * pattern.YStep;
						ctm2.TransformPoint(ref x, ref y);

						xPixels = (int)(x + xOffset + 0.5) - bounds.X1;

						//if pattern is not visible yet
						if (xPixels + pattern.Tile.Width < 0)
							continue;
						// if pattern beyond clip rectangle
						if (xPixels >= bounds.Width)
							continue;

						int srcX;
						int dataX;
						int copyWidth;

						if (xPixels < 0)
						{
							srcX = -xPixels;
							dataX = 0;
							copyWidth = pattern.Tile.Width + xPixels;
						}
						else
						{
							srcX = 0;
							dataX = xPixels;
							copyWidth = pattern.Tile.Width;
						}

						//control right border boundary
						if (dataX + copyWidth > bounds.Width)
							copyWidth = bounds.Width - dataX; ;

						yPixels = (int)(y + yOffset + 0.5) - bounds.Y1;

						//if pattern is not visible yet
						if (yPixels + pattern.Tile.Height < 0)
							continue;
						// if pattern beyond clip rectangle
						if (yPixels >= bounds.Height)
							continue;

						int srcY;
						int dataY;
						int copyHeight;
						if (yPixels < 0)
						{
							srcY = -yPixels;
							dataY = 0;
							copyHeight = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;
							dataY = yPixels;
							copyHeight = pattern.Tile.Height;
						}

						//control bottom border cutoff
						if (dataY + copyHeight > bounds.Height)
							copyHeight = bounds.Height - dataY;

						renderer.FindControl(image, srcX, srcY, copyWidth, copyHeight, dataX, dataY, null, 0);
					}
			}

			// The clip mask's alpha is scaled to the pattern opacity in place. For example, beta
			// 0.5 gives 128.
			if (mask != null)
				mask.Adjust((byte)(255 * beta + 0.5));

			// Composites the tiled clip area onto this surface at the clip origin, through the
			// mask.
			FindControl(patternImage, 0, 0, patternImage.Width, patternImage.Height, bounds.X1, bounds.Y1, mask, 0);
		}

		internal void CloseQueue(MivaFen.Rendering.Core.GraphicPattern pattern, double beta)
		{
			ProcessStack scopeInfo = _scopeStack.Peek();

			if (scopeInfo.rootVariable.nodeDisposed.Width == 0 || scopeInfo.rootVariable.nodeDisposed.Height == 0)
				return;

			BoundingBox bounds = scopeInfo.rootVariable.nodeDisposed;
			PdfRenderingSurface image = pattern.Tile;

			//calculate pattern matrix
			PdfMatrix ctm2 = new PdfMatrix(_variableMatrix);
			ctm2.Multiply(pattern.Matrix);

			bool simPattern;
			//check if the dataShader uses the most of resources, which is when width/height are not scaled
			//or pattern matrix is not scaled and does not have any fractional component - it does not need to take
			//intoa account fractional clipping.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0
				&& pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
					&& (ctm2.IsScaled() || ctm2.Is90Rotated()))
				simPattern = true;
			else
				simPattern = false;

			double[] dataBox = ctm2.TransformRectangle(
				pattern.Bbox[0],
				pattern.Bbox[1],
				pattern.Bbox[2],
				pattern.Bbox[3]
			);

			double twid = dataBox[2] - dataBox[0];
			double thei = dataBox[3] - dataBox[1];

			int iwid = (int)twid;
			int ihei = (int)thei;

			if (iwid == 0)
				iwid = 1;

			if (ihei == 0)
				ihei = 1;

			//inverse ctm so that we can find bounds in pattern space
			PdfMatrix ictm2 = new PdfMatrix(ctm2);
			ictm2.Invert();
			// Unlike GenerateView, the clip is taken from the origin to X2, Y2 in pattern space.
			double[] tagVar = ictm2.TransformRectangle(0, 0, bounds.X2, bounds.Y2);

			int startI = (int)Math.Floor((tagVar[0] - pattern.Bbox[2]) / pattern.XStep);
			int endI = (int)Math.Ceiling((tagVar[2] - pattern.Bbox[0]) / pattern.XStep);
			int startJ = (int)Math.Floor((tagVar[1] - pattern.Bbox[3]) / pattern.YStep);
			int endJ = (int)Math.Ceiling((tagVar[3] - pattern.Bbox[1]) / pattern.YStep);

			// in case both pattern matrix and ctm are fully scaled
			// we should take into account resulting rounding
			if (simPattern)
			{
				int txi = (int)((ctm2.TX) + 0.5);
				int tyi = (int)((ctm2.TY) + 0.5);

				//adjust x start
				int v = (bounds.X1 - txi) / iwid;
				//prevent huge number of redundant iterations
				if (bounds.X1 < txi)
					v--;
				if (v < startI)
					startI = v;

				//adjust x end
				v = (bounds.X2 - txi) / iwid;
				//prevent huge number of redundant iterations
				if (bounds.X2 <= txi)
					v--;
				if (v > endI)
					endI = v;

				//adjust y start
				v = (bounds.Y1 - tyi) / ihei;
				//prevent huge number of redundant iterations
				if (bounds.Y1 < tyi)
					v--;
				if (v < startJ)
					startJ = v;

				//adjust y end
				v = (bounds.Y2 - tyi) / ihei;
				//prevent huge number of redundant iterations
				if (bounds.Y2 <= tyi)
					v--;
				if (v > endJ)
					endJ = v;
			}

			double xOffset = dataBox[0] - ctm2.TX;
			double yOffset = dataBox[1] - ctm2.TY;

			//create temporary surface for rendering pattern
			PdfRenderingSurface patternImage = _surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

			//Create renderer for the destination surface
			FunctionToken renderer = new FunctionToken(patternImage, _nodeContext, _lockContext, _nextDialog.nodeDisposed);

			//overwrite background
			if (pattern.ArgbFill != 0)
				image.SetColorForOpaquePixels(pattern.ArgbFill);

			// Unlike GenerateView, positions in the scaled branch are not shifted by bounds.X1 or
			// bounds.Y1.
			int xPixels = (int)(ctm2.TX + startI * twid - 0 + 0.5);
			if (xPixels > 0)
				startI--;
			int yPixels = (int)(ctm2.TY + startJ * thei - 0 + 0.5);
			if (yPixels > 0)
				startJ--;

			IMaskRenderingSurface mask = scopeInfo.rootVariable.rootVariable;

			if (simPattern)
			{
				for (int i = startI; i <= endI; i++)
				{
					xPixels = (int)(ctm2.TX + i * twid - 0 + 0.5);
					//if pattern is not visible yet
					if (xPixels + pattern.Tile.Bounds.Width < 0)
						continue;
					// if pattern beyond clip rectangle
					if (xPixels >= bounds.Width)
						continue;

					int srcX;
					int dataX;
					int copyWidth;

					if (xPixels < 0)
					{
						srcX = -xPixels;
						dataX = 0;
						copyWidth = pattern.Tile.Bounds.Width + xPixels;
					}
					else
					{
						srcX = 0;
						dataX = xPixels;
						copyWidth = pattern.Tile.Bounds.Width;
					}

					//control right border boundary
					if (dataX + copyWidth > bounds.Width)
						copyWidth = bounds.Width - dataX; ;

					for (int j = startJ; j <= endJ; j++)
					{
						yPixels = (int)(ctm2.TY + j * thei - 0 + 0.5);
						//if pattern is not visible yet
						if (yPixels + pattern.Tile.Bounds.Height < 0)
							continue;
						// if pattern beyond clip rectangle
						if (yPixels >= bounds.Height)
							continue;

						int srcY;
						int dataY;
						int copyHeight;
						if (yPixels < 0)
						{
							srcY = -yPixels;
							dataY = 0;
							copyHeight = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;
							dataY = yPixels;
							copyHeight = pattern.Tile.Bounds.Height;
						}

						//control bottom border cutoff
						if (dataY + copyHeight > bounds.Height)
							copyHeight = bounds.Height - dataY;

						renderer.FindControl(image, srcX, srcY, copyWidth, copyHeight, dataX, dataY, null, 0);
					}
				}
			}
			else
			{
				//draw surfaces
				for (int i = startI; i <= endI; i++)
					for (int j = startJ; j <= endJ; j++)
					{
						double x = i * pattern.XStep - 0;
						double y = j * pattern.YStep - 0;
						ctm2.TransformPoint(ref x, ref y);

						// if pattern independent of other patterns
						// we can directly go to its bounds
						x += xOffset;
						xPixels = (int)(x + 0.5) - bounds.X1;

						//if pattern is not visible yet
						if (xPixels + pattern.Tile.Width < 0)
							continue;
						// if pattern beyond clip rectangle
						if (xPixels >= bounds.Width)
						{
							continue;
						}

						int srcX;
						int dataX;
						int copyWidth;

						if (xPixels < 0)
						{
							srcX = -xPixels;
							dataX = 0;
							copyWidth = pattern.Tile.Width + xPixels;
						}
						else
						{
							srcX = 0;
							dataX = xPixels;
							copyWidth = pattern.Tile.Width;
						}

						//control right border boundary
						if (dataX + copyWidth > bounds.Width)
							copyWidth = bounds.Width - dataX; ;

						y += yOffset;
						yPixels = (int)(y + 0.5) - bounds.Y1;

						//if pattern is not visible yet
						if (yPixels + pattern.Tile.Height < 0)
							continue;
						// if pattern beyond clip rectangle
						if (yPixels >= bounds.Height)
						{
							continue;
						}

						int srcY;
						int dataY;
						int copyHeight;
						if (yPixels < 0)
						{
							srcY = -yPixels;
							dataY = 0;
							copyHeight = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;
							dataY = yPixels;
							copyHeight = pattern.Tile.Height;
						}

						//control bottom border cutoff
						if (dataY + copyHeight > bounds.Height)
							copyHeight = bounds.Height - dataY;

						renderer.FindControl(image, srcX, srcY, copyWidth, copyHeight, dataX, dataY, null, 0);
					}
			}

			if (mask != null)
				mask.Adjust((byte)(255 * beta + 0.5));

			FindControl(patternImage, 0, 0, patternImage.Width, patternImage.Height, bounds.X1, bounds.Y1, mask, 0);
		}
	}
}
