/*
 * Draws vector paths, images and tiling patterns onto a PdfRenderingSurface. Each path operation
 * flattens a GraphicPath through shared buffers, rasterizes it against the current clip box, and
 * passes the result to a scanline renderer with a color, a blend-mode renderer and an optional
 * clipping mask. A stack of ConditionCollection states holds the clip box, clip mask, blend mode
 * and a name; SaveState and RestoreState push and pop it, while ClipPath and ClipRectangle narrow
 * its top entry. Drawing uses _currentCtm, which UpdateCtm derives from the matrix given to
 * SetCtm, while tiling patterns start from the matrix given to UpdateRootCtm. Mask surfaces come
 * from _maskPool in ClipPath and are returned to it in RestoreState.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds one graphics-state stack and one reusable rasterizing pipeline per target surface;
	/// FillTilingPattern builds a second instance for its temporary tile surface.
	/// </summary>
	internal class ProjectLayout
	{
		/// <summary>
		/// Passed to AttachPartition on every draw to get the renderer for the target surface.
		/// </summary>
		private int _rendererKind;
		/// <summary>
		/// Given to ExtractMethod on the main surface in the constructor and on each mask surface
		/// ClipPath allocates.
		/// </summary>
		private int _backgroundColor;
		/// <summary>
		/// Only stored and returned through GraphicsObject; nothing else here reads it.
		/// </summary>
		private object _graphicsObject;
		/// <summary>
		/// Matrix every drawing and clipping method transforms with; rebuilt by UpdateCtm from
		/// _ctm.
		/// </summary>
		private PdfMatrix _currentCtm;
		/// <summary>
		/// Base matrix set by SetCtm; drawing does not see a change here until UpdateCtm runs.
		/// </summary>
		private PdfMatrix _ctm;
		/// <summary>
		/// Starting matrix for tiling patterns, so tile placement does not depend on the current
		/// drawing matrix.
		/// </summary>
		private PdfMatrix _rootCtm;
		/// <summary>
		/// Never popped below its first entry, so Peek always has a state to return.
		/// </summary>
		private Stack<ConditionCollection> _stateStack;
		/// <summary>
		/// Indexed by the integer value of the top state's blend mode, so that value must fall in 0
		/// to 15.
		/// </summary>
		private AspectQueue[] _blendModeRenderers;
		/// <summary>
		/// Shared across calls; each draw overwrites its color, mask and smoothing fields before
		/// rendering.
		/// </summary>
		private ViewStack _fillParameters;
		/// <summary>
		/// Reused window onto the current clip mask, assigned to _fillParameters only while a mask
		/// exists.
		/// </summary>
		private StreamOptions _maskWindow;
		private ViewProvider _cellStorage;
		private StubHelper _cellBuilder;
		/// <summary>
		/// Shared with _pathFlattener, which receives it in the constructor.
		/// </summary>
		private AddinInvoker _curveBuffer;
		/// <summary>
		/// Receives the flattened output of every path operation.
		/// </summary>
		private QueueQueue _flattenedPath;
		private PathStream _pathFlattener;
		/// <summary>
		/// Built on _cellBuilder, which in turn wraps _cellStorage, so these three objects form one
		/// chain.
		/// </summary>
		private ControlTree _rasterizer;
		/// <summary>
		/// Created with the constructor's colorTable; its versionCache is passed on to tile
		/// layouts.
		/// </summary>
		private FormLoader _scanlineRenderer;
		/// <summary>
		/// Holds mask surfaces handed back by RestoreState so ClipPath can reuse them instead of
		/// allocating.
		/// </summary>
		private BookmarkInvoker _maskPool;
		private PdfRenderingSurface _renderingSurface;

		/// <summary>
		/// Builds the whole pipeline for one surface and seeds the stack with a base state whose
		/// clip box is the full surface bounds and which has no mask.
		/// </summary>
		internal ProjectLayout(PdfRenderingSurface renderingSurface, int rendererKind, int backgroundColor, int[] colorTable)
		{
			_renderingSurface = renderingSurface;
			_rendererKind = rendererKind;
			_backgroundColor = backgroundColor;
			_currentCtm = new PdfMatrix();
			_ctm = new PdfMatrix();
			_rootCtm = new PdfMatrix();
			_fillParameters = new ViewStack();
			_cellStorage = new ViewProvider();
			_cellBuilder = new StubHelper(_cellStorage);
			_curveBuffer = new AddinInvoker();
			_flattenedPath = new QueueQueue();
			// The flattener gets the curve buffer here; every operation then sets its
			// tolerance-like value through SearchView before flattening.
			_pathFlattener = new PathStream(1d, _curveBuffer);
			_rasterizer = new ControlTree(_cellBuilder);
			_scanlineRenderer = new FormLoader(colorTable);
			_maskWindow = new StreamOptions();
			_maskPool = new BookmarkInvoker();
			_stateStack = new Stack<ConditionCollection>();
			// Runs before the base state is built, on the same surface the clip boxes below are
			// taken from.
			renderingSurface.ExtractMethod(backgroundColor);
			// Both boxes start at the surface bounds; versionCache is the box every draw clips
			// against.
			ViewHelper clipInfo = new ViewHelper();
			clipInfo.cancelEnabled = new BoundingBox(renderingSurface.Bounds);
			clipInfo.versionCache = new BoundingBox(renderingSurface.Bounds);
			ConditionCollection initialState = new ConditionCollection();
			initialState.rootContainer = clipInfo;
			_stateStack.Push(initialState);
			// Four of the sixteen slots (0, 13, 14 and 15) hold a FormStream; the rest each get a
			// distinct renderer type.
			_blendModeRenderers = new AspectQueue[16];
			_blendModeRenderers[0] = new FormStream();
			_blendModeRenderers[1] = new NodeInvoker();
			_blendModeRenderers[2] = new PartitionLoader();
			_blendModeRenderers[3] = new Drive();
			_blendModeRenderers[4] = new ResourceType();
			_blendModeRenderers[5] = new DriveSettings();
			_blendModeRenderers[6] = new ToolboxTree();
			_blendModeRenderers[7] = new ImageLoader();
			_blendModeRenderers[8] = new ProjectService();
			_blendModeRenderers[9] = new StubSet();
			_blendModeRenderers[10] = new MemoryStream();
			_blendModeRenderers[11] = new Package();
			_blendModeRenderers[12] = new ConnectionFactory();
			_blendModeRenderers[13] = new FormStream();
			_blendModeRenderers[14] = new FormStream();
			_blendModeRenderers[15] = new FormStream();
		}

		/// <summary>
		/// Stored only for callers; no method here reads it.
		/// </summary>
		internal object GraphicsObject
		{
			get { return _graphicsObject; }
			set { _graphicsObject = value; }
		}

		/// <summary>
		/// Returns the base matrix set by SetCtm, not the combined matrix drawing uses.
		/// </summary>
		internal PdfMatrix Ctm
		{
			get { return _ctm; }
		}

		internal PdfRenderingSurface RenderingSurface
		{
			get { return _renderingSurface; }
		}

		/// <summary>
		/// Reads the mask of the top state, which is null until a clip has produced one.
		/// </summary>
		internal IMaskRenderingSurface GetClippingMask()
		{
			ConditionCollection state = _stateStack.Peek();
			return state.rootContainer.rootContainer;
		}

		/// <summary>
		/// Recomputes _currentCtm as _ctm combined with other, so it must run after SetCtm for
		/// drawing to use the new base.
		/// </summary>
		internal void UpdateCtm(PdfMatrix other)
		{
			_currentCtm.UpdateFrom(_ctm);
			_currentCtm.Multiply(other);
		}

		/// <summary>
		/// Replaces only the base; _currentCtm keeps its old value until UpdateCtm is called.
		/// </summary>
		internal void SetCtm(PdfMatrix ctm)
		{
			_ctm = new PdfMatrix(ctm);
		}

		/// <summary>
		/// Read only by the two tiling-pattern methods.
		/// </summary>
		internal void UpdateRootCtm(PdfMatrix ctm)
		{
			_rootCtm = new PdfMatrix(ctm);
		}

		/// <summary>
		/// Returns the top state's clip box as origin plus size; the box is the one every path and
		/// pattern draw is limited to.
		/// </summary>
		internal void GetClippingBounds(ref int x, ref int y, ref int width, ref int height)
		{
			ConditionCollection state = _stateStack.Peek();
			x = state.rootContainer.versionCache.X1;
			y = state.rootContainer.versionCache.Y1;
			width = state.rootContainer.versionCache.Width;
			height = state.rootContainer.versionCache.Height;
		}

		internal void ClearSurface(byte value1, byte value2, byte value3, byte value4)
		{
			_renderingSurface.Clear(value1, value2, value3, value4);
		}

		/// <summary>
		/// Pushes a copy of the top state tagged with stateName, so later clips and blend changes
		/// affect only the copy until RestoreState pops it.
		/// </summary>
		internal void SaveState(string stateName)
		{
			ConditionCollection state = new ConditionCollection(_stateStack.Peek());
			state.versionCache = stateName;
			_stateStack.Push(state);
		}

		/// <summary>
		/// Changes only the top state, so the mode reverts when that state is popped.
		/// </summary>
		internal void SetBlendMode(PdfBlendMode blendMode)
		{
			ConditionCollection state = _stateStack.Peek();
			state.containerCache = blendMode;
		}

		internal PdfBlendMode GetBlendMode()
		{
			ConditionCollection state = _stateStack.Peek();
			return state.containerCache;
		}

		/// <summary>
		/// Pops states but never the base one. With a name it pops until a popped state carries
		/// that name or only the base remains; for stack [base, A, B named "x", C],
		/// RestoreState("x") pops C then B and leaves [base, A]. With null it pops exactly one.
		/// </summary>
		internal void RestoreState(string stateName)
		{
			// With only the base state left the call does nothing.
			if (_stateStack.Count > 1)
			{
				ConditionCollection state;
				if (stateName != null)
				{
					state = _stateStack.Pop();
					while (state.versionCache != stateName && _stateStack.Count > 1)
					{
						state = _stateStack.Pop();
					}
				}
				else
				{
					state = _stateStack.Pop();
				}

				// The mask examined belongs to the last state popped; intermediate states popped
				// by a named restore are not checked here.
				if (state.rootContainer.containerCache != null)
				{
					// A mask surface is released only when it differs from the one the new top
					// state uses; the saved state copies the reference, so releasing a shared mask
					// would leave the parent state drawing through a cleared surface. The base state
					// is a parent too and may share the mask.
					if ((object)state.rootContainer.containerCache != (object)_stateStack.Peek().rootContainer.containerCache)
					{
						(state.rootContainer.containerCache as PdfRenderingSurface).Clear(0);
						_maskPool.NavigateMenuItem(state.rootContainer.containerCache);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with the given color; the stroke width work happens in the rasterizer via
		/// TestActivity, whose returned coverage scales the output.
		/// </summary>
		internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool smoothing, byte[] color)
		{
			// Each path operation starts with these four calls on the buffers and rasterizer that
			// all drawing methods share.
			_cellStorage.OrderMenuItem();
			_curveBuffer.OrderMenuItem();
			_flattenedPath.OrderMenuItem();
			_rasterizer.EditFunction();
			// The expansion is raised to at least 1 before it reaches the flattener; a matrix that
			// shrinks the path to a quarter, say 0.25, still uses 1.
			double expansion = _currentCtm.Expansion;
			if (expansion < 1d)
			{
				expansion = 1d;
			}
			_pathFlattener.SearchView(expansion);
			// The path is flattened without the matrix here; the matrix goes to TestActivity below
			// instead.
			_pathFlattener.NavigateDrive(path, false, _flattenedPath);
			ConditionCollection state = _stateStack.Peek();
			_rasterizer.RegisterTreeNode(state.rootContainer.versionCache.X1, state.rootContainer.versionCache.Y1,
				state.rootContainer.versionCache.X2, state.rootContainer.versionCache.Y2);
			// The returned coverage is passed to OpenNode in place of the fixed 1 that FillPath
			// uses.
			double coverage = _rasterizer.TestActivity(_pathFlattener, strokeContext, _currentCtm, 1d, false, smoothing);
			// Packs RGBA bytes as ARGB with color[3] as alpha: {255, 0, 0, 128} gives 0x80FF0000.
			// An alpha of 128 or more sets the sign bit, so the int is negative but the bits are
			// the same.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			StubSerializer renderer = _renderingSurface.AttachPartition(_rendererKind);
			_fillParameters.nextOptions = renderer.RemoveStream(argb);
			// Selects the blend renderer by the top state's mode; a mode value outside 0 to 15
			// would index past the table.
			renderer.activeCancel = _blendModeRenderers[(int)state.containerCache];
			// _fillParameters is a field reused by every draw, so the mask link is cleared when
			// there is no mask; otherwise the previous call's mask would still apply.
			if (state.rootContainer.rootContainer != null)
			{
				_maskWindow.RebuildToolbar(state.rootContainer.rootContainer, state.rootContainer.versionCache.X1,
					state.rootContainer.versionCache.Y1, state.rootContainer.versionCache.Width,
					state.rootContainer.versionCache.Height);
				_fillParameters.pathEnabled = _maskWindow;
			}
			else
			{
				_fillParameters.pathEnabled = null;
			}
			// The false argument and coverage go to the scanline renderer along with the
			// rasterized cells and the clip-limited renderer.
			_scanlineRenderer.OpenNode(_rasterizer, _fillParameters, renderer, false, coverage);
		}

		/// <summary>
		/// Fills path with the given fill rule and color; unlike StrokePath the matrix is applied
		/// while flattening and smoothing is passed through _fillParameters.
		/// </summary>
		internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool smoothing, byte[] color)
		{
			_cellStorage.OrderMenuItem();
			_curveBuffer.OrderMenuItem();
			_flattenedPath.OrderMenuItem();
			_rasterizer.EditFunction();
			_pathFlattener.SearchView(1d);
			// Flattens with _currentCtm applied, so the rasterizer works in device coordinates.
			_pathFlattener.RegisterTreeNode(path, _currentCtm, true, _flattenedPath);
			ConditionCollection state = _stateStack.Peek();
			_rasterizer.RegisterTreeNode(state.rootContainer.versionCache.X1, state.rootContainer.versionCache.Y1,
				state.rootContainer.versionCache.X2, state.rootContainer.versionCache.Y2);
			_rasterizer.DisposeIcon(_pathFlattener, 0);
			// The fill rule is set on the rasterizer after the cells are added and before
			// rendering.
			_rasterizer.SortCommand = fillMode;
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			StubSerializer renderer = _renderingSurface.AttachPartition(_rendererKind);
			_fillParameters.nextOptions = renderer.RemoveStream(argb);
			// Smoothing is set only for this render and reset to false afterwards, because
			// StrokePath does not set this field and would otherwise inherit it.
			_fillParameters.reasonHeader = smoothing;
			renderer.activeCancel = _blendModeRenderers[(int)state.containerCache];
			if (state.rootContainer.rootContainer != null)
			{
				_maskWindow.RebuildToolbar(state.rootContainer.rootContainer, state.rootContainer.versionCache.X1,
					state.rootContainer.versionCache.Y1, state.rootContainer.versionCache.Width,
					state.rootContainer.versionCache.Height);
				_fillParameters.pathEnabled = _maskWindow;
			}
			else
			{
				_fillParameters.pathEnabled = null;
			}
			_scanlineRenderer.OpenNode(_rasterizer, _fillParameters, renderer, false, 1d);
			_fillParameters.reasonHeader = false;
		}

		/// <summary>
		/// Turns path into a clip mask for the top state. With a strokeContext the stroke outline
		/// becomes the clip; otherwise the filled shape does, using fillMode. With accumulate and
		/// an unbounded state the rasterizer box is not limited to the current clip.
		/// </summary>
		internal void ClipPath(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool accumulate)
		{
			_cellStorage.OrderMenuItem();
			_curveBuffer.OrderMenuItem();
			_flattenedPath.OrderMenuItem();
			_rasterizer.EditFunction();
			_pathFlattener.SearchView(1d);
			// For strokes the path is flattened with a new PdfMatrix and the current matrix is
			// applied in TestActivity, as in StrokePath.
			if (strokeContext != null)
			{
				_pathFlattener.RegisterTreeNode(path, new PdfMatrix(), false, _flattenedPath);
			}
			else
			{
				_pathFlattener.RegisterTreeNode(path, _currentCtm, true, _flattenedPath);
			}

			ConditionCollection state = _stateStack.Peek();
			// A non-short-circuit & on two bools; the result is true only when the state's
			// activeCancel flag and accumulate are both set.
			bool unbounded = state.rootContainer.activeCancel & accumulate;
			if (unbounded)
			{
				// A box far larger than any surface, so the rasterizer keeps cells outside the
				// current clip.
				_rasterizer.RegisterTreeNode(-999999d, -999999d, 999999d, 999999d);
			}
			else
			{
				_rasterizer.RegisterTreeNode(state.rootContainer.versionCache.X1, state.rootContainer.versionCache.Y1,
					state.rootContainer.versionCache.X2, state.rootContainer.versionCache.Y2);
			}

			double coverage = 1d;
			if (strokeContext != null)
			{
				// Uses M11 as the scale and falls back to M12 when M11 is below 0.0001, including
				// negative values; under a 90-degree rotation M11 is 0 and the scale lives in M12.
				double scale = _currentCtm.M11;
				if (scale < 0.0001)
				{
					scale = _currentCtm.M12;
				}
				coverage = _rasterizer.TestActivity(_pathFlattener, strokeContext, _currentCtm, scale, false, false);
			}
			else
			{
				_rasterizer.DisposeIcon(_pathFlattener, 0);
				_rasterizer.SortCommand = fillMode;
			}

			IMaskRenderingSurface clippingMask = null;
			// When the rasterizer reports covered cells, the box spans from the first two extents
			// to one past the last two, the same exclusive form ClipRectangle builds with x +
			// width; otherwise the box is empty.
			BoundingBox maskBounds = _rasterizer.namePosition.OpenTreeNode
				? new BoundingBox(_rasterizer.namePosition.outputList, _rasterizer.namePosition.activeCancel,
					_rasterizer.namePosition.optionsMap + 1, _rasterizer.namePosition.reasonHeader + 1)
				: new BoundingBox();

			// Only the right and bottom edges are clamped to the current clip, and only when the
			// operation is bounded.
			if (!unbounded)
			{
				if (maskBounds.X2 > state.rootContainer.versionCache.X2)
				{
					maskBounds.X2 = state.rootContainer.versionCache.X2;
				}
				if (maskBounds.Y2 > state.rootContainer.versionCache.Y2)
				{
					maskBounds.Y2 = state.rootContainer.versionCache.Y2;
				}
			}

			// An empty or inverted box skips rendering, and EnableMenu then receives a null mask.
			if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1)
			{
				// A pooled mask of matching size is tried first; null from the pool means a new
				// surface must be allocated.
				clippingMask = _maskPool.OpenNode(maskBounds.Width, maskBounds.Height);
				if (clippingMask == null)
				{
					// A fresh mask surface is allocated at the box position and has ExtractMethod
					// run with the background color, as the constructor does for the main surface.
					clippingMask = _renderingSurface.AllocateDevice(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
					(clippingMask as PdfRenderingSurface).ExtractMethod(_backgroundColor);
				}
				else
				{
					// A reused mask keeps its pixels from the pool but gets its bounds moved to
					// the new box.
					clippingMask.MaskBounds.X1 = maskBounds.X1;
					clippingMask.MaskBounds.Y1 = maskBounds.Y1;
					clippingMask.MaskBounds.X2 = maskBounds.X2;
					clippingMask.MaskBounds.Y2 = maskBounds.Y2;
				}

				// The shape is rendered into the mask's own renderer, not onto the main surface,
				// and no blend renderer is set.
				StubSerializer renderer = clippingMask.GetMaskRenderer() as StubSerializer;
				// An existing mask limits the new one only for bounded operations, so an unbounded
				// accumulation is not cut by the old mask.
				if (state.rootContainer.rootContainer != null && !unbounded)
				{
					_maskWindow.RebuildToolbar(state.rootContainer.rootContainer, state.rootContainer.versionCache.X1,
						state.rootContainer.versionCache.Y1, state.rootContainer.versionCache.Width,
						state.rootContainer.versionCache.Height);
					_fillParameters.pathEnabled = _maskWindow;
				}
				else
				{
					_fillParameters.pathEnabled = null;
				}
				_scanlineRenderer.OpenNode(_rasterizer, _fillParameters, renderer, false, coverage);
			}

			// Hands the new mask (or null) and its box to the top state; accumulate is passed on
			// unchanged.
			state.rootContainer.EnableMenu(clippingMask, maskBounds, accumulate);
		}

		/// <summary>
		/// Narrows the clip to a rectangle without rasterizing; width and height are added to x and
		/// y to form the box's far edges.
		/// </summary>
		internal void ClipRectangle(int x, int y, int width, int height)
		{
			ConditionCollection state = _stateStack.Peek();
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			// A rectangle partly outside the current clip keeps only the overlap, so a clip can
			// never grow through this method.
			bounds = BoundingBox.Intersect(bounds, state.rootContainer.versionCache);
			IMaskRenderingSurface clippingMask = null;
			if (state.rootContainer.containerCache != null)
			{
				// With an existing mask, Extract is given the narrowed box; without one the state
				// gets a null mask.
				clippingMask = state.rootContainer.containerCache.Extract(bounds);
			}
			state.rootContainer.EnableMenu(clippingMask, bounds, false);
		}

		/// <summary>
		/// Passes mask to the top state's RebuildToolbar, so it is dropped again when that state is
		/// popped.
		/// </summary>
		internal void ApplyMask(IMaskRenderingSurface mask)
		{
			ConditionCollection state = _stateStack.Peek();
			state.rootContainer.RebuildToolbar(mask);
		}

		/// <summary>
		/// Renders an image source through a unit square mapped by _currentCtm; every image method
		/// here ends in this call.
		/// </summary>
		internal void DrawImageSource(VectorToken imageSource, VectorToken maskSource, bool smoothing)
		{
			PdfMatrix imageMatrix = new PdfMatrix(_currentCtm);
			// Scales the unit square to the image's pixel size and inverts, giving a map from
			// device pixels to image pixels: a 200 by 100 image uses scale 1/200 and 1/100 before
			// inversion.
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / imageSource.SearchAction.Width, 1d / imageSource.SearchAction.Height));
			imageMatrix.Invert();
			imageSource.IncreaseDeployment = new TeltanexType(imageMatrix);

			if (maskSource != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(_currentCtm);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / maskSource.SearchAction.Width, 1d / maskSource.SearchAction.Height));
				maskMatrix.Invert();
				maskSource.IncreaseDeployment = new TeltanexType(maskMatrix);
				// The mask source gets the same inverse mapping from its own size and is prepared
				// before the image source reads it.
				maskSource.BatchBuildTreeNode();
			}

			_cellStorage.OrderMenuItem();
			_curveBuffer.OrderMenuItem();
			_flattenedPath.OrderMenuItem();
			_rasterizer.EditFunction();
			_pathFlattener.SearchView(1d);
			// The rectangle 0,0 to 1,1 in image space, covering the whole image after _currentCtm
			// is applied.
			GraphicPath unitSquare = new AddinQueue(new double[] { 0d, 0d, 1d, 1d });
			_pathFlattener.RegisterTreeNode(unitSquare, _currentCtm, false, _flattenedPath);
			ConditionCollection state = _stateStack.Peek();
			_rasterizer.RegisterTreeNode(state.rootContainer.versionCache.X1, state.rootContainer.versionCache.Y1,
				state.rootContainer.versionCache.X2, state.rootContainer.versionCache.Y2);
			_rasterizer.DisposeIcon(_pathFlattener, 0);
			StubSerializer renderer = _renderingSurface.AttachPartition(_rendererKind);
			// Color 0 is passed because the pixel colors come from the image source rather than a
			// solid color.
			_fillParameters.nextOptions = renderer.RemoveStream(0);
			renderer.activeCancel = _blendModeRenderers[(int)state.containerCache];
			if (state.rootContainer.rootContainer != null)
			{
				_maskWindow.RebuildToolbar(state.rootContainer.rootContainer, state.rootContainer.versionCache.X1,
					state.rootContainer.versionCache.Y1, state.rootContainer.versionCache.Width,
					state.rootContainer.versionCache.Height);
				_fillParameters.pathEnabled = _maskWindow;
			}
			else
			{
				_fillParameters.pathEnabled = null;
			}

			// For a 1 by 1 target with a BuilderEditor source, every RGB triple in the first strip
			// is replaced by the strip's average color. Pixels (10,20,30) and (30,40,50) both
			// become (20,30,40). The strip is changed in place and read as 3 bytes per pixel.
			if (_renderingSurface.Width == 1 && _renderingSurface.Height == 1 && imageSource is BuilderEditor)
			{
				PdfVisualImage visualImage = imageSource.SearchAction;
				byte[] pixels = (visualImage.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				// Integer division truncates each channel average toward zero.
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (int i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}

			// As in FillPath, smoothing is on only for this render.
			_fillParameters.reasonHeader = smoothing;
			_scanlineRenderer.NavigateMenuItem(_rasterizer, _fillParameters, renderer, imageSource);
			_fillParameters.reasonHeader = false;
		}

		/// <summary>
		/// Measures the image's device size from the images of the unit square's corners: width is
		/// the length of edge (0,0)-(1,0), height of edge (1,0)-(1,1), each rounded to the nearest
		/// integer. A matrix scaling by 200 and 100 gives 200 by 100.
		/// </summary>
		private void GetDeviceImageSize(out int width, out int height)
		{
			double x0 = 0, y0 = 0;
			_currentCtm.TransformPoint(0d, 0d, ref x0, ref y0);
			double x1 = 0, y1 = 0;
			_currentCtm.TransformPoint(1d, 0d, ref x1, ref y1);
			double x2 = 0, y2 = 0;
			_currentCtm.TransformPoint(1d, 1d, ref x2, ref y2);
			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an image without a mask, picking a sampling source by the opaque scaling mode
		/// options.
		/// </summary>
		internal void DrawOpaqueImage(PdfVisualImage image, double opacity, bool smoothing, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			VectorToken imageSource = null;
			PdfRendererImageScalingMode scalingMode;
			// Downscaling applies only when the device size fits within the image in both
			// directions: a 400 by 300 image drawn at 200 by 150 downscales, at 500 by 150 it
			// upscales.
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			// Converts opacity to a byte with rounding: 0.5 gives 128, 1 gives 255.
			byte alpha = (byte)(opacity * 255d + 0.5);
			// Bicubic differs from the other cases by building a ToolbarScope filter over a
			// DeploymentToken and passing it to the source.
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageSource = new TeltanexService(image, null, alpha);
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageSource = new BuilderEditor(image, null, alpha);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ToolbarScope filter = new ToolbarScope();
					filter.OpenReference(new DeploymentToken(), true);
					imageSource = new BookmarkQueue(image, null, filter, alpha);
					break;
			}
			DrawImageSource(imageSource, null, smoothing);
		}

		/// <summary>
		/// Draws an image with its optional soft or stencil mask, choosing the mask source by bit
		/// depth and the image source by the transparent scaling mode options.
		/// </summary>
		internal void DrawTransparentImage(PdfVisualImage image, double opacity, bool smoothing, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			VectorToken imageSource = null;
			VectorToken maskSource = null;
			byte alpha = (byte)(opacity * 255d + 0.5);

			// Only masks with 1 or 8 bits per component get a mask source; any other depth, or no
			// mask, leaves maskSource null.
			if (image.Mask != null)
			{
				int bitsPerComponent = image.Mask.BitsPerComponent;
				if (bitsPerComponent == 1)
				{
					byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
					// The filtered mask source is used when the mask is reduced on screen or asks
					// for interpolation; otherwise the unfiltered one is used.
					if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate)
					{
						ToolbarScope maskFilter = new ToolbarScope();
						maskFilter.OpenReference(new DeploymentToken(), true);
						maskSource = new CommandQueue(image.Mask, null, maskFilter, palette, alpha);
					}
					else
					{
						maskSource = new DriveSet(image.Mask, null, palette, alpha);
					}
				}
				else if (bitsPerComponent == 8)
				{
					if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate)
					{
						ToolbarScope maskFilter = new ToolbarScope();
						maskFilter.OpenReference(new DeploymentToken(), true);
						maskSource = new BitmapScope(image.Mask, null, maskFilter, alpha);
					}
					else
					{
						maskSource = new NetworkManager(image.Mask, null, alpha);
					}
				}
			}

			// The image's own size, not the mask's, decides the scaling mode below.
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// This source is built without maskSource, while the bilinear and bicubic
					// sources receive it.
					imageSource = new MethodSet(image, null, alpha);
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageSource = new PluginTable(image, null, alpha, maskSource);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ToolbarScope filter = new ToolbarScope();
					filter.OpenReference(new DeploymentToken(), true);
					imageSource = new TreeNodeToken(image, null, filter, alpha, maskSource);
					break;
			}
			// maskSource also goes to DrawImageSource, which sets its device mapping before
			// rendering.
			DrawImageSource(imageSource, maskSource, smoothing);
		}

		/// <summary>
		/// Draws an image without a palette using the indexed scaling mode options and alpha from
		/// opacity.
		/// </summary>
		internal void DrawIndexedImage(PdfVisualImage image, double opacity, bool smoothing, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			VectorToken imageSource = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255d + 0.5);
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageSource = new NetworkManager(image, null, alpha);
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageSource = new ConnectionTable(image, null, alpha);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ToolbarScope filter = new ToolbarScope();
					filter.OpenReference(new DeploymentToken(), true);
					imageSource = new BitmapScope(image, null, filter, alpha);
					break;
			}
			DrawImageSource(imageSource, null, smoothing);
		}

		/// <summary>
		/// Draws an image through palette, using the same indexed scaling mode options as
		/// DrawIndexedImage.
		/// </summary>
		internal void DrawPaletteImage(PdfVisualImage image, byte[] palette, double opacity, bool smoothing, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			VectorToken imageSource = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				scalingMode = options.IndexedImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255d + 0.5);
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageSource = new DriveSet(image, null, palette, alpha);
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageSource = new ReferenceEventArgs(image, null, palette, alpha);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ToolbarScope filter = new ToolbarScope();
					filter.OpenReference(new DeploymentToken(), true);
					imageSource = new CommandQueue(image, null, filter, palette, alpha);
					break;
			}
			DrawImageSource(imageSource, null, smoothing);
		}

		/// <summary>
		/// Same flow as DrawPaletteImage but with the black-and-white scaling mode options and
		/// ComponentSet for bicubic sampling.
		/// </summary>
		internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double opacity, bool smoothing, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			VectorToken imageSource = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
			{
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			byte alpha = (byte)(opacity * 255d + 0.5);
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					imageSource = new DriveSet(image, null, palette, alpha);
					break;
				case PdfRendererImageScalingMode.Bilinear:
					imageSource = new ReferenceEventArgs(image, null, palette, alpha);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ToolbarScope filter = new ToolbarScope();
					filter.OpenReference(new DeploymentToken(), true);
					imageSource = new ComponentSet(image, null, filter, palette, alpha);
					break;
			}
			DrawImageSource(imageSource, null, smoothing);
		}

		/// <summary>
		/// Copies the whole of surface, starting at its own bounds origin, to x and y with no mask.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface surface, int x, int y)
		{
			DrawSurface(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.Width, surface.Height, x, y, null, 0);
		}

		/// <summary>
		/// Copies a region of surface to the destination through the renderer of the target, using
		/// the top state's blend mode, mask and flags; the path pipeline is not used.
		/// </summary>
		internal void DrawSurface(PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height,
			int destinationX, int destinationY, IMaskRenderingSurface mask, int flags)
		{
			StubSerializer renderer = _renderingSurface.AttachPartition(_rendererKind);
			ConditionCollection state = _stateStack.Peek();
			renderer.activeCancel = _blendModeRenderers[(int)state.containerCache];
			renderer.NavigateRegistry(surface, sourceX, sourceY, width, height, destinationX, destinationY, mask, flags);
		}

		/// <summary>
		/// Fills the current clip box with a tiling pattern: tiles are copied into a temporary
		/// surface the size of the clip, which is then composited onto the target through the clip
		/// mask. Tiles are placed with integer steps when the pattern is axis-aligned and by
		/// transforming each tile origin otherwise.
		/// </summary>
		internal void FillTilingPattern(GraphicPattern pattern, double alpha)
		{
			ConditionCollection state = _stateStack.Peek();
			// An empty clip leaves nothing to fill, and also keeps the temporary surface from
			// having zero size.
			if (state.rootContainer.versionCache.Width == 0 || state.rootContainer.versionCache.Height == 0)
			{
				return;
			}

			BoundingBox clipBounds = state.rootContainer.versionCache;
			PdfRenderingSurface tile = pattern.Tile;
			// Pattern space to device space, based on the root matrix so the pattern stays fixed
			// while the drawing matrix changes.
			PdfMatrix patternMatrix = new PdfMatrix(_rootCtm);
			patternMatrix.Multiply(pattern.Matrix);
			// Aligned means the tile box starts at the origin, equals the step size, and the
			// matrix is a pure scale or a 90-degree rotation, so neighbouring tiles meet edge to
			// edge on the device grid.
			bool isAligned = pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

			// Device width and height of one tile box.
			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			// Steps are truncated and raised to at least 1 because they divide below; a tile 0.6
			// pixels wide would otherwise give a step of 0.
			int stepX = (int)tileWidth;
			int stepY = (int)tileHeight;
			if (stepX == 0)
			{
				stepX = 1;
			}
			if (stepY == 0)
			{
				stepY = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();
			double[] patternRect = inverseMatrix.TransformRectangle((double)clipBounds.X1, (double)clipBounds.Y1,
				(double)clipBounds.X2, (double)clipBounds.Y2);
			// Maps the clip box to pattern space and takes every column and row whose tile could
			// overlap it. With x from 0 to 100, a box from 0 to 10 and XStep 10, columns run from
			// floor(-10/10) = -1 to ceil(100/10) = 10.
			int firstColumn = (int)Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep);

			// For aligned patterns the range is widened using integer device steps, which covers
			// tiles the floating range misses through rounding.
			if (isAligned)
			{
				int originX = (int)(patternMatrix.TX + 0.5);
				int originY = (int)(patternMatrix.TY + 0.5);
				// C# division truncates toward zero, so a negative offset is stepped down one: X1
				// 5, origin 20, step 10 gives (5-20)/10 = -1, then -2.
				int startColumn = (clipBounds.X1 - originX) / stepX;
				if (clipBounds.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				// The end test uses <= so a clip edge exactly at the origin also steps back one
				// column.
				int endColumn = (clipBounds.X2 - originX) / stepX;
				if (clipBounds.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clipBounds.Y1 - originY) / stepY;
				if (clipBounds.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clipBounds.Y2 - originY) / stepY;
				if (clipBounds.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}

			// Offset of the tile box corner from the pattern translation, used to position
			// non-aligned tiles.
			double offsetX = tileRect[0] - patternMatrix.TX;
			double offsetY = tileRect[1] - patternMatrix.TY;
			// The temporary surface covers only the clip box, so tile positions below are made
			// relative to clipBounds.X1 and Y1.
			PdfRenderingSurface tileSurface = _renderingSurface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
			ProjectLayout tileLayout = new ProjectLayout(tileSurface, _rendererKind, _backgroundColor, _scanlineRenderer.versionCache);
			// A nonzero ArgbFill recolors the pattern's own tile surface before copying.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first column starts inside the clip, one more column to its left is added.
			int x = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - clipBounds.X1;
			if (x > 0)
			{
				firstColumn--;
			}
			int y = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - clipBounds.Y1;
			if (y > 0)
			{
				firstRow--;
			}

			IMaskRenderingSurface clippingMask = state.rootContainer.rootContainer;
			int sourceX, sourceY, destinationX, destinationY, width, height;
			// In the aligned loop each column's crop is computed once and reused for every row.
			if (isAligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					x = (int)(patternMatrix.TX + column * tileWidth + 0.5) - clipBounds.X1;
					// Tiles wholly left of or right of the clip are skipped.
					if (x + tile.Bounds.Width >= 0 && x < clipBounds.Width)
					{
						// A tile starting left of the clip is cropped: at x = -3 with a 10-pixel
						// tile, the copy starts 3 pixels into the tile, at destination 0, 7 pixels
						// wide.
						if (x < 0)
						{
							sourceX = -x;
							destinationX = 0;
							width = tile.Bounds.Width + x;
						}
						else
						{
							sourceX = 0;
							destinationX = x;
							width = tile.Bounds.Width;
						}
						// Also crops the right edge so the copy never runs past the temporary
						// surface.
						if (destinationX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destinationX;
						}

						for (int row = firstRow; row <= lastRow; row++)
						{
							y = (int)(patternMatrix.TY + row * tileHeight + 0.5) - clipBounds.Y1;
							if (y + tile.Bounds.Height >= 0 && y < clipBounds.Height)
							{
								if (y < 0)
								{
									sourceY = -y;
									destinationY = 0;
									height = tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = y;
									height = tile.Bounds.Height;
								}
								if (destinationY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destinationY;
								}
								tileLayout.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				// Non-aligned tiles are placed by transforming each tile's pattern-space origin
				// and cropping both axes per tile.
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						// The tile's lower-left in pattern space is column and row times the step
						// sizes, before the matrix and bbox offset are applied.
						double pointX = column * pattern.XStep;
						double pointY = row * pattern.YStep;
						patternMatrix.TransformPoint(ref pointX, ref pointY);
						// Rounded to the nearest pixel and made relative to the temporary surface.
						x = (int)(pointX + offsetX + 0.5) - clipBounds.X1;
						if (x + tile.Width >= 0 && x < clipBounds.Width)
						{
							y = (int)(pointY + offsetY + 0.5) - clipBounds.Y1;
							if (y + tile.Height >= 0 && y < clipBounds.Height)
							{
								if (x < 0)
								{
									sourceX = -x;
									destinationX = 0;
									width = tile.Width + x;
								}
								else
								{
									sourceX = 0;
									destinationX = x;
									width = tile.Width;
								}
								if (destinationX + width > clipBounds.Width)
								{
									width = clipBounds.Width - destinationX;
								}
								if (y < 0)
								{
									sourceY = -y;
									destinationY = 0;
									height = tile.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = y;
									height = tile.Height;
								}
								if (destinationY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destinationY;
								}
								tileLayout.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}

			// The current clip mask is adjusted with the pattern alpha scaled to a byte, for
			// example 0.5 gives 128, before it is used for compositing.
			if (clippingMask != null)
			{
				clippingMask.Adjust((byte)(255d * alpha + 0.5));
			}
			// Composites the filled temporary surface back at the clip box origin through the clip
			// mask.
			DrawSurface(tileSurface, 0, 0, tileSurface.Width, tileSurface.Height, clipBounds.X1, clipBounds.Y1, clippingMask, 0);
		}

		/// <summary>
		/// Same flow as FillTilingPattern, except that the column and row range is taken from the
		/// surface origin to the clip's far corner and aligned tile positions are not shifted by
		/// the clip origin.
		/// </summary>
		internal void FillTilingPatternFromOrigin(GraphicPattern pattern, double alpha)
		{
			ConditionCollection state = _stateStack.Peek();
			if (state.rootContainer.versionCache.Width == 0 || state.rootContainer.versionCache.Height == 0)
			{
				return;
			}

			BoundingBox clipBounds = state.rootContainer.versionCache;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(_rootCtm);
			patternMatrix.Multiply(pattern.Matrix);
			bool isAligned = pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
				pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

			double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int stepX = (int)tileWidth;
			int stepY = (int)tileHeight;
			if (stepX == 0)
			{
				stepX = 1;
			}
			if (stepY == 0)
			{
				stepY = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();
			// The rectangle passed to the inverse runs from 0,0 instead of the clip box's near
			// corner.
			double[] patternRect = inverseMatrix.TransformRectangle(0d, 0d, (double)clipBounds.X2, (double)clipBounds.Y2);
			int firstColumn = (int)Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep);

			if (isAligned)
			{
				int originX = (int)(patternMatrix.TX + 0.5);
				int originY = (int)(patternMatrix.TY + 0.5);
				int startColumn = (clipBounds.X1 - originX) / stepX;
				if (clipBounds.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				int endColumn = (clipBounds.X2 - originX) / stepX;
				if (clipBounds.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clipBounds.Y1 - originY) / stepY;
				if (clipBounds.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clipBounds.Y2 - originY) / stepY;
				if (clipBounds.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}

			double offsetX = tileRect[0] - patternMatrix.TX;
			double offsetY = tileRect[1] - patternMatrix.TY;
			PdfRenderingSurface tileSurface = _renderingSurface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
			ProjectLayout tileLayout = new ProjectLayout(tileSurface, _rendererKind, _backgroundColor, _scanlineRenderer.versionCache);
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// Aligned positions here are absolute device offsets, while the non-aligned loop below
			// still subtracts clipBounds.X1 and Y1.
			int x = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5);
			if (x > 0)
			{
				firstColumn--;
			}
			int y = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5);
			if (y > 0)
			{
				firstRow--;
			}

			IMaskRenderingSurface clippingMask = state.rootContainer.rootContainer;
			int sourceX, sourceY, destinationX, destinationY, width, height;
			if (isAligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					x = (int)(patternMatrix.TX + column * tileWidth + 0.5);
					if (x + tile.Bounds.Width >= 0 && x < clipBounds.Width)
					{
						if (x < 0)
						{
							sourceX = -x;
							destinationX = 0;
							width = tile.Bounds.Width + x;
						}
						else
						{
							sourceX = 0;
							destinationX = x;
							width = tile.Bounds.Width;
						}
						if (destinationX + width > clipBounds.Width)
						{
							width = clipBounds.Width - destinationX;
						}

						for (int row = firstRow; row <= lastRow; row++)
						{
							y = (int)(patternMatrix.TY + row * tileHeight + 0.5);
							if (y + tile.Bounds.Height >= 0 && y < clipBounds.Height)
							{
								if (y < 0)
								{
									sourceY = -y;
									destinationY = 0;
									height = tile.Bounds.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = y;
									height = tile.Bounds.Height;
								}
								if (destinationY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destinationY;
								}
								tileLayout.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double pointX = column * pattern.XStep;
						double pointY = row * pattern.YStep;
						patternMatrix.TransformPoint(ref pointX, ref pointY);
						// Same positioning as the non-aligned loop of FillTilingPattern.
						x = (int)(pointX + offsetX + 0.5) - clipBounds.X1;
						if (x + tile.Width >= 0 && x < clipBounds.Width)
						{
							y = (int)(pointY + offsetY + 0.5) - clipBounds.Y1;
							if (y + tile.Height >= 0 && y < clipBounds.Height)
							{
								if (x < 0)
								{
									sourceX = -x;
									destinationX = 0;
									width = tile.Width + x;
								}
								else
								{
									sourceX = 0;
									destinationX = x;
									width = tile.Width;
								}
								if (destinationX + width > clipBounds.Width)
								{
									width = clipBounds.Width - destinationX;
								}
								if (y < 0)
								{
									sourceY = -y;
									destinationY = 0;
									height = tile.Height - sourceY;
								}
								else
								{
									sourceY = 0;
									destinationY = y;
									height = tile.Height;
								}
								if (destinationY + height > clipBounds.Height)
								{
									height = clipBounds.Height - destinationY;
								}
								tileLayout.DrawSurface(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
							}
						}
					}
				}
			}

			// The pattern alpha scales the current clip mask before the final copy, as in
			// FillTilingPattern.
			if (clippingMask != null)
			{
				clippingMask.Adjust((byte)(255d * alpha + 0.5));
			}
			// Composites the temporary surface at the clip box origin through the clip mask.
			DrawSurface(tileSurface, 0, 0, tileSurface.Width, tileSurface.Height, clipBounds.X1, clipBounds.Y1, clippingMask, 0);
		}
	}
}
