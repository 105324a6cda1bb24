/*
 * Draws PDF paths, images and tiling patterns onto a PdfRenderingSurface, and builds the clip
 * masks that limit later drawing. A stack of DockingPaneList states holds the current clip: a
 * rectangle in activeTimer.valuesDisposed and a mask in activeTimer.activeTimer. Each state also
 * holds a blend mode in currentContainer. The constructor seeds the stack with a state whose clip
 * is the whole surface; CheckXmlFile pushes a named copy and ListToolbox pops back to it. Each
 * path or image draw first clears the shared cell, vertex and segment buffers and the rasterizer,
 * converts the path, clips it to the top state's rectangle and hands it to the scanline renderer.
 * The current matrix is rebuilt by EnableDisk from the matrix set through BatchBuild, while
 * RebuildMenu sets a separate matrix used only for pattern tiling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One rendering context per surface; ClearPath and RegisterAddin create a second instance over
	/// a temporary surface to lay out pattern tiles.
	/// </summary>
	internal class ToolbarQueue
	{
		/// <summary>
		/// Passed to surface.DeleteAddin to get the renderer for every draw, and passed on to the
		/// nested instances built for pattern tiles.
		/// </summary>
		private int rendererMode;

		/// <summary>
		/// Applied to the main surface in the constructor and to each new mask surface created in
		/// BuildStub.
		/// </summary>
		private int surfaceMode;

		private object userState;

		/// <summary>
		/// Matrix applied to paths and images; EnableDisk rebuilds it from baseMatrix and the
		/// per-call matrix.
		/// </summary>
		private PdfMatrix currentMatrix;

		/// <summary>
		/// BatchBuild assigns a new PdfMatrix here rather than changing the current instance, so an
		/// instance read earlier through AllocateDomain is left as it was.
		/// </summary>
		private PdfMatrix baseMatrix;

		/// <summary>
		/// Starting matrix for pattern tiling in ClearPath and RegisterAddin, where it is combined
		/// with each pattern's own matrix.
		/// </summary>
		private PdfMatrix patternMatrix;

		/// <summary>
		/// Never empty: the constructor pushes one state and ListToolbox stops popping when one
		/// state is left, so every Peek here has a state to return.
		/// </summary>
		private Stack<DockingPaneList> stateStack;

		/// <summary>
		/// Indexed by the integer value of the top state's PdfBlendMode, so that value has to be in
		/// 0..15.
		/// </summary>
		private GroupStack[] blendRenderers;

		/// <summary>
		/// Shared by all draws: each draw rewrites previousNames and previousNode, and
		/// colorInitialized is set for a single call and reset to false after it.
		/// </summary>
		private OptionsSettings fillOptions;

		/// <summary>
		/// Reused for every draw that has a clip mask; it is reloaded with that mask and the clip
		/// rectangle before being assigned to fillOptions.previousNode.
		/// </summary>
		private WindowService maskAdapter;

		/// <summary>
		/// Rasterizer cell storage, reached through cellStore; cleared with AttachStub at the start
		/// of every draw.
		/// </summary>
		private ControlToken cellBuffer;

		private StoreInvoker cellStore;

		private ToolbarStack vertexBuffer;

		private AssemblyInfo segmentBuffer;

		/// <summary>
		/// Built over vertexBuffer with 1.0; IncreaseConnection sets that value again before each
		/// conversion, using the matrix Expansion for strokes in ReplaceActivator.
		/// </summary>
		private ReferenceCollection pathConverter;

		/// <summary>
		/// Reset with DisposeControl and bounded with CheckSymbol before each path goes in;
		/// BuildStub reads its childUserData afterwards to size the mask.
		/// </summary>
		private RegistryFactory rasterizer;

		/// <summary>
		/// Built from the constructor's lookupTable; its valuesDisposed is passed as the lookup
		/// table to the nested instances used for patterns.
		/// </summary>
		private OptionsTable scanlineRenderer;

		/// <summary>
		/// Pool of mask surfaces: ListToolbox hands group surfaces back to it, and BuildStub asks
		/// it for one before creating a new surface.
		/// </summary>
		private ComponentLoader maskPool;

		private PdfRenderingSurface surface;

		/// <summary>
		/// Caller-owned object stored as given; nothing in this class reads it.
		/// </summary>
		internal object UnregisterRegistry
		{
			get
			{
				return userState;
			}
			set
			{
				userState = value;
			}
		}

		/// <summary>
		/// Returns whichever base matrix instance is held now; after BatchBuild this is the new
		/// instance.
		/// </summary>
		internal PdfMatrix AllocateDomain => baseMatrix;

		internal PdfRenderingSurface DisposeControl => surface;

		/// <summary>
		/// lookupTable goes only to the scanline renderer. All buffers, matrices and the state
		/// stack are created here, so an instance is ready to draw as soon as it is built.
		/// </summary>
		internal ToolbarQueue(PdfRenderingSurface surface, int rendererMode, int surfaceMode, int[] lookupTable)
		{
			this.surface = surface;
			this.rendererMode = rendererMode;
			this.surfaceMode = surfaceMode;
			currentMatrix = new PdfMatrix();
			baseMatrix = new PdfMatrix();
			patternMatrix = new PdfMatrix();
			fillOptions = new OptionsSettings();
			cellBuffer = new ControlToken();
			cellStore = new StoreInvoker(cellBuffer);
			vertexBuffer = new ToolbarStack();
			segmentBuffer = new AssemblyInfo();
			pathConverter = new ReferenceCollection(1.0, vertexBuffer);
			rasterizer = new RegistryFactory(cellStore);
			scanlineRenderer = new OptionsTable(lookupTable);
			maskAdapter = new WindowService();
			maskPool = new ComponentLoader();
			stateStack = new Stack<DockingPaneList>();
			// The surface is given surfaceMode before its Bounds are read for the initial clip.
			surface.CheckTeltanex(surfaceMode);
			ActivatorTree initialClip = new ActivatorTree();
			// Both boxes of the first clip start as the full surface bounds; valuesDisposed is the
			// rectangle that every later draw clips against.
			initialClip.previousReason = new BoundingBox(surface.Bounds);
			initialClip.valuesDisposed = new BoundingBox(surface.Bounds);
			DockingPaneList initialState = new DockingPaneList
			{
				activeTimer = initialClip
			};
			// This bottom state is never popped, because ListToolbox stops at one state.
			stateStack.Push(initialState);
			// One slot per blend mode value; slots 12 to 15 use the same renderer type as slot 0.
			blendRenderers = new GroupStack[16];
			blendRenderers[0] = new TextFileProvider();
			blendRenderers[1] = new ActivityFactory();
			blendRenderers[2] = new ActivityDesigner();
			blendRenderers[3] = new ProcessType();
			blendRenderers[4] = new BitmapFactory();
			blendRenderers[5] = new ControlManager();
			blendRenderers[6] = new MenuToken();
			blendRenderers[7] = new BuilderType();
			blendRenderers[8] = new WindowList();
			blendRenderers[9] = new ConditionFactory();
			blendRenderers[10] = new QueueSet();
			blendRenderers[11] = new FunctionToken();
			blendRenderers[12] = new TextFileProvider();
			blendRenderers[13] = new TextFileProvider();
			blendRenderers[14] = new TextFileProvider();
			blendRenderers[15] = new TextFileProvider();
		}

		/// <summary>
		/// Returns the top state's clip mask; callers elsewhere in this class treat null as no
		/// mask.
		/// </summary>
		internal IMaskRenderingSurface CheckSymbol()
		{
			return stateStack.Peek().activeTimer.activeTimer;
		}

		/// <summary>
		/// Starts again from baseMatrix each time, so successive calls replace each other and do
		/// not build up.
		/// </summary>
		internal void EnableDisk(PdfMatrix matrix)
		{
			currentMatrix.UpdateFrom(baseMatrix);
			currentMatrix.Multiply(matrix);
		}

		internal void BatchBuild(PdfMatrix matrix)
		{
			baseMatrix = new PdfMatrix(matrix);
		}

		internal void RebuildMenu(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Copies the top state's clip rectangle into the four refs, with width and height taken
		/// from the box's Width and Height.
		/// </summary>
		internal void SearchStore(ref int x, ref int y, ref int width, ref int height)
		{
			DockingPaneList state = stateStack.Peek();
			x = state.activeTimer.valuesDisposed.X1;
			y = state.activeTimer.valuesDisposed.Y1;
			width = state.activeTimer.valuesDisposed.Width;
			height = state.activeTimer.valuesDisposed.Height;
		}

		internal void CleanTeltanex(byte channel1, byte channel2, byte channel3, byte channel4)
		{
			surface.Clear(channel1, channel2, channel3, channel4);
		}

		/// <summary>
		/// Pushes a copy of the top state tagged with name; blend-mode changes made through
		/// DisposeTemplate after this land on the copy.
		/// </summary>
		internal void CheckXmlFile(string name)
		{
			DockingPaneList state = new DockingPaneList(stateStack.Peek());
			state.valuesDisposed = name;
			stateStack.Push(state);
		}

		/// <summary>
		/// Changes only the top state; the value is later used as an index into blendRenderers.
		/// </summary>
		internal void DisposeTemplate(PdfBlendMode blendMode)
		{
			stateStack.Peek().currentContainer = blendMode;
		}

		internal PdfBlendMode ExtractAssistant()
		{
			return stateStack.Peek().currentContainer;
		}

		/// <summary>
		/// With a name, pops until the state tagged with that name has been removed, stopping early
		/// if only the bottom state would remain; with null, pops exactly one. Example: stack
		/// [base, A, B] with name A pops B, then A, leaving [base]. With one state on the stack
		/// nothing happens.
		/// </summary>
		internal void ListToolbox(string name)
		{
			if (stateStack.Count <= 1)
			{
				return;
			}
			DockingPaneList state;
			if (name != null)
			{
				state = stateStack.Pop();
				while (state.valuesDisposed != name && stateStack.Count > 1)
				{
					state = stateStack.Pop();
				}
			}
			else
			{
				state = stateStack.Pop();
			}
			// A group surface is cleared and handed back to the pool only when the parent state
			// does not share it; a shared surface is kept because the parent still draws on it,
			// the bottom state included.
			if (state.activeTimer.currentContainer != null && state.activeTimer.currentContainer != stateStack.Peek().activeTimer.currentContainer)
			{
				(state.activeTimer.currentContainer as PdfRenderingSurface).Clear(0);
				maskPool.ProcessImage(state.activeTimer.currentContainer);
			}
		}

		/// <summary>
		/// Strokes path into the main surface. BatchBuild converts the path without a matrix;
		/// currentMatrix goes to the rasterizer's stroke call instead, with a width scale of 1.0
		/// and option as the last argument.
		/// </summary>
		internal void ReplaceActivator(GraphicPath path, StrokeContext stroke, bool option, byte[] color)
		{
			// Buffers and rasterizer are cleared first, so nothing from the previous draw is
			// rasterized again.
			cellBuffer.AttachStub();
			vertexBuffer.AttachStub();
			segmentBuffer.AttachStub();
			rasterizer.DisposeControl();
			// Expansion is raised to at least 1.0; for example, a matrix with Expansion 0.5 still
			// uses 1.0.
			double expansion = currentMatrix.Expansion;
			if (expansion < 1.0)
			{
				expansion = 1.0;
			}
			pathConverter.IncreaseConnection(expansion);
			pathConverter.BatchBuild(path, false, segmentBuffer);
			DockingPaneList state = stateStack.Peek();
			// Rasterization is bounded by the top state's clip rectangle.
			rasterizer.CheckSymbol(state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.X2, state.activeTimer.valuesDisposed.Y2);
			rasterizer.FindControl(pathConverter, stroke, currentMatrix, 1.0, false, option);
			// color is read as R, G, B, A and packed as ARGB; {255, 0, 0, 128} gives 0x80FF0000.
			// An alpha of 128 or more lands in the sign bit, so argb is then negative.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			int blendMode = (int)state.currentContainer;
			// The renderer is fetched for rendererMode on every draw, and its blend renderer is
			// set again each time from the top state's blend mode.
			PaneDictionary renderer = surface.DeleteAddin(rendererMode);
			fillOptions.previousNames = renderer.ListTemplate(argb);
			renderer.generatorCount = blendRenderers[blendMode];
			// With a clip mask, maskAdapter is loaded with it and the clip rectangle; otherwise
			// previousNode is cleared so that a mask from an earlier draw is not applied.
			if (state.activeTimer.activeTimer != null)
			{
				maskAdapter.ExtractPath(state.activeTimer.activeTimer, state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.Width, state.activeTimer.valuesDisposed.Height);
				fillOptions.previousNode = maskAdapter;
			}
			else
			{
				fillOptions.previousNode = null;
			}
			scanlineRenderer.DetachMethod(rasterizer, fillOptions, renderer, false);
		}

		/// <summary>
		/// Fills path under fillMode. Unlike the stroke, the path is converted with currentMatrix
		/// and the converter value stays 1.0. option is placed in fillOptions.colorInitialized for
		/// this call only.
		/// </summary>
		internal void DeleteAddin(GraphicPath path, PdfFillMode fillMode, bool option, byte[] color)
		{
			cellBuffer.AttachStub();
			vertexBuffer.AttachStub();
			segmentBuffer.AttachStub();
			rasterizer.DisposeControl();
			pathConverter.IncreaseConnection(1.0);
			pathConverter.EnableDisk(path, currentMatrix, true, segmentBuffer);
			DockingPaneList state = stateStack.Peek();
			rasterizer.CheckSymbol(state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.X2, state.activeTimer.valuesDisposed.Y2);
			rasterizer.ExtractAssistant(pathConverter, 0);
			// The fill mode is handed to the rasterizer after the path has been added.
			rasterizer.AllocateDomain(fillMode);
			int blendMode = (int)state.currentContainer;
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			PaneDictionary renderer = surface.DeleteAddin(rendererMode);
			fillOptions.previousNames = renderer.ListTemplate(argb);
			fillOptions.colorInitialized = option;
			renderer.generatorCount = blendRenderers[blendMode];
			if (state.activeTimer.activeTimer != null)
			{
				maskAdapter.ExtractPath(state.activeTimer.activeTimer, state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.Width, state.activeTimer.valuesDisposed.Height);
				fillOptions.previousNode = maskAdapter;
			}
			else
			{
				fillOptions.previousNode = null;
			}
			scanlineRenderer.DetachMethod(rasterizer, fillOptions, renderer, false);
			// Reset because fillOptions is shared, so the next draw starts with colorInitialized
			// false.
			fillOptions.colorInitialized = false;
		}

		/// <summary>
		/// Builds a clip mask from path, as a fill or, when stroke is set, as a stroke. It
		/// rasterizes into a mask surface sized to the covered area and passes the mask and area to
		/// the top state's UpdateAspect. Strokes are converted with a new default PdfMatrix, and
		/// currentMatrix reaches the stroke call instead.
		/// </summary>
		internal void BuildStub(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool option)
		{
			cellBuffer.AttachStub();
			vertexBuffer.AttachStub();
			segmentBuffer.AttachStub();
			rasterizer.DisposeControl();
			pathConverter.IncreaseConnection(1.0);
			if (stroke != null)
			{
				pathConverter.EnableDisk(path, new PdfMatrix(), false, segmentBuffer);
			}
			else
			{
				pathConverter.EnableDisk(path, currentMatrix, true, segmentBuffer);
			}
			DockingPaneList state = stateStack.Peek();
			// When the state's generatorCount flag and option are both true, the rasterizer gets a
			// ±999999 box in place of the clip rectangle.
			if (state.activeTimer.generatorCount && option)
			{
				rasterizer.CheckSymbol(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				rasterizer.CheckSymbol(state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.X2, state.activeTimer.valuesDisposed.Y2);
			}
			if (stroke != null)
			{
				// Line widths are scaled by M11. When M11 is close to zero, as with a 90-degree
				// rotation, M12 is used in its place. Signs are ignored.
				double scale = Math.Abs(currentMatrix.M11);
				if (scale < 0.0001)
				{
					scale = Math.Abs(currentMatrix.M12);
				}
				rasterizer.FindControl(pathConverter, stroke, currentMatrix, scale, false, false);
			}
			else
			{
				rasterizer.ExtractAssistant(pathConverter, 0);
				rasterizer.AllocateDomain(fillMode);
			}
			IMaskRenderingSurface mask = null;
			// When JoinActivity is true, the area comes from four childUserData values, with 1
			// added to the last two. For example, 10, 5, 19, 14 gives X1 10, Y1 5, X2 20, Y2 15.
			// Otherwise the area is an empty BoundingBox.
			BoundingBox bounds = rasterizer.childUserData.JoinActivity ? new BoundingBox(rasterizer.childUserData.timerCollection, rasterizer.childUserData.generatorCount, rasterizer.childUserData.rootData + 1, rasterizer.childUserData.colorInitialized + 1) : new BoundingBox();
			// Outside the unbounded case, only the right and bottom edges are cut back to the clip
			// rectangle.
			if (!(state.activeTimer.generatorCount && option))
			{
				if (bounds.X2 > state.activeTimer.valuesDisposed.X2)
				{
					bounds.X2 = state.activeTimer.valuesDisposed.X2;
				}
				if (bounds.Y2 > state.activeTimer.valuesDisposed.Y2)
				{
					bounds.Y2 = state.activeTimer.valuesDisposed.Y2;
				}
			}
			// A mask is produced only for a non-empty area; otherwise mask stays null and
			// UpdateAspect still receives the bounds.
			if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1)
			{
				// The pool is asked for a mask of the area's width and height first; a new surface
				// is made only when it returns null.
				mask = maskPool.DetachMethod(bounds.Width, bounds.Height);
				if (mask == null)
				{
					// A new mask is created from the main surface at the area's position and given
					// the same surfaceMode.
					mask = surface.CleanTeltanex(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
					(mask as PdfRenderingSurface).CheckTeltanex(surfaceMode);
				}
				else
				{
					(mask as PdfRenderingSurface).rootData = bounds.Width;
					(mask as PdfRenderingSurface).colorInitialized = bounds.Height;
					// A pooled mask is moved to this area: its size fields were set just above,
					// and its MaskBounds are overwritten here.
					mask.MaskBounds.X1 = bounds.X1;
					mask.MaskBounds.Y1 = bounds.Y1;
					mask.MaskBounds.X2 = bounds.X2;
					mask.MaskBounds.Y2 = bounds.Y2;
				}
				PaneDictionary maskRenderer = mask.GetMaskRenderer() as PaneDictionary;
				// The existing clip mask limits this rasterization unless the unbounded case
				// chosen above applies.
				if (state.activeTimer.activeTimer != null && (!state.activeTimer.generatorCount || !option))
				{
					maskAdapter.ExtractPath(state.activeTimer.activeTimer, state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.Width, state.activeTimer.valuesDisposed.Height);
					fillOptions.previousNode = maskAdapter;
				}
				else
				{
					fillOptions.previousNode = null;
				}
				scanlineRenderer.DetachMethod(rasterizer, fillOptions, maskRenderer, false);
			}
			// Called even when mask is null, with option passed through.
			state.activeTimer.UpdateAspect(mask, bounds, option);
		}

		/// <summary>
		/// Narrows the clip to a rectangle: the given box is intersected with the current clip.
		/// When the state holds a group surface in activeTimer.currentContainer, a mask for that
		/// area is extracted from it; otherwise null is passed.
		/// </summary>
		internal void ExtractView(int x, int y, int width, int height)
		{
			DockingPaneList state = stateStack.Peek();
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, state.activeTimer.valuesDisposed);
			IMaskRenderingSurface otherMask = null;
			if (state.activeTimer.currentContainer != null)
			{
				otherMask = state.activeTimer.currentContainer.Extract(bounds);
			}
			state.activeTimer.UpdateAspect(otherMask, bounds, false);
		}

		/// <summary>
		/// Passes mask to the top state's activeTimer.ExtractPath; lower states are not touched.
		/// </summary>
		internal void FreeControl(IMaskRenderingSurface mask)
		{
			stateStack.Peek().activeTimer.ExtractPath(mask);
		}

		/// <summary>
		/// Draws an image sampler over the unit square placed by currentMatrix. Each sampler gets
		/// the inverse of currentMatrix combined with a scale by 1 over its image width and height;
		/// a 200×100 image scales by 0.005 and 0.01 before the inversion. option goes into
		/// fillOptions.colorInitialized for this call only.
		/// </summary>
		internal void RegisterTemplate(ProjectStream image, ProjectStream mask, bool option)
		{
			PdfMatrix imageMatrix = new PdfMatrix(currentMatrix);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)image.ExtractView.Width, 1.0 / (double)image.ExtractView.Height));
			imageMatrix.Invert();
			image.BuildStub = new DirectoryFactory(imageMatrix);
			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)mask.ExtractView.Width, 1.0 / (double)mask.ExtractView.Height));
				maskMatrix.Invert();
				mask.BuildStub = new DirectoryFactory(maskMatrix);
				// The mask sampler gets its matrix before DeleteAddin is called on it.
				mask.DeleteAddin();
			}
			cellBuffer.AttachStub();
			vertexBuffer.AttachStub();
			segmentBuffer.AttachStub();
			rasterizer.DisposeControl();
			pathConverter.IncreaseConnection(1.0);
			// The rectangle 0, 0, 1, 1 is the path; currentMatrix maps it onto the page in the
			// call below.
			GraphicPath unitSquare = new PageInvoker(new double[4]
			{
				0.0,
				0.0,
				1.0,
				1.0
			});
			pathConverter.EnableDisk(unitSquare, currentMatrix, false, segmentBuffer);
			DockingPaneList state = stateStack.Peek();
			rasterizer.CheckSymbol(state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.X2, state.activeTimer.valuesDisposed.Y2);
			rasterizer.ExtractAssistant(pathConverter, 0);
			int blendMode = (int)state.currentContainer;
			// No fill color is used for images; argb stays 0 and the sampler supplies the pixels.
			int argb = 0;
			PaneDictionary renderer = surface.DeleteAddin(rendererMode);
			fillOptions.previousNames = renderer.ListTemplate(argb);
			renderer.generatorCount = blendRenderers[blendMode];
			if (state.activeTimer.activeTimer != null)
			{
				maskAdapter.ExtractPath(state.activeTimer.activeTimer, state.activeTimer.valuesDisposed.X1, state.activeTimer.valuesDisposed.Y1, state.activeTimer.valuesDisposed.Width, state.activeTimer.valuesDisposed.Height);
				fillOptions.previousNode = maskAdapter;
			}
			else
			{
				fillOptions.previousNode = null;
			}
			// For a 1×1 target and an OutlineType sampler, the first strip is overwritten in place
			// with its average color. Bytes are read as groups of three, and integer division
			// truncates. For example, 10,20,30,30,40,50 becomes 20,30,40 twice.
			if (surface.Width == 1 && surface.Height == 1 && image is OutlineType)
			{
				byte[] pixels = (image.ExtractView.ImageStream as PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				int i;
				for (i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (i = 0; i < pixels.Length; i += 3)
				{
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}
			fillOptions.colorInitialized = option;
			// The image is composited through ProcessImage rather than the solid-fill path used by
			// the other draws.
			scanlineRenderer.ProcessImage(rasterizer, fillOptions, renderer, image);
			fillOptions.colorInitialized = false;
		}

		/// <summary>
		/// Measures the device size of the unit square under currentMatrix. Width is the length of
		/// the transformed edge from (0,0) to (1,0), and height that of (1,0) to (1,1), each
		/// rounded to the nearest integer. A matrix scaling by 300 and 150 gives 300 and 150.
		/// </summary>
		private void GetDeviceImageSize(out int width, out int height)
		{
			currentMatrix.TransformPoint(0.0, 0.0, out var x0, out var y0);
			currentMatrix.TransformPoint(1.0, 0.0, out var x1, out var y1);
			currentMatrix.TransformPoint(1.0, 1.0, out var x2, out var y2);
			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling option applies when the device size fits the
		/// image in both directions, and the upscaling option otherwise. A 400×300 image drawn at
		/// 200×300 downscales, but at 500×200 it upscales because the width is larger. Opacity
		/// becomes an alpha byte, so 0.5 gives 128.
		/// </summary>
		internal void OpenXmlFile(PdfVisualImage image, double opacity, bool option, PdfRendererImageOptions options)
		{
			GetDeviceImageSize(out var targetWidth, out var targetHeight);
			ProjectStream sampler = null;
			PdfRendererImageScalingMode scalingMode = (targetWidth <= image.Width && targetHeight <= image.Height) ? options.OpaqueImageDownscalingMode : options.OpaqueImageUpscalingMode;
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new FunctionLayout(image, null, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new OutlineType(image, null, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				ActivityInfo filter = new ActivityInfo();
				filter.CheckTeltanex(new RegistrySerializer(), true);
				sampler = new ActivityStack(image, null, filter, (byte)(255.0 * opacity + 0.5));
				break;
			}
			}
			RegisterTemplate(sampler, null, option);
		}

		/// <summary>
		/// Draws an image with a mask. The mask sampler is picked by the mask's bits per component,
		/// 1 or 8; other depths leave it null. It goes to the bilinear and bicubic image samplers
		/// and to RegisterTemplate, while the nearest-neighbour sampler gets no mask argument.
		/// </summary>
		internal void RegisterPane(PdfVisualImage image, double opacity, bool option, PdfRendererImageOptions options)
		{
			GetDeviceImageSize(out var targetWidth, out var targetHeight);
			ProjectStream sampler = null;
			ProjectStream maskSampler = null;
			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
				case 1:
				{
					byte[] maskPalette = new byte[8]
					{
						0,
						0,
						0,
						byte.MaxValue,
						byte.MaxValue,
						byte.MaxValue,
						byte.MaxValue,
						byte.MaxValue
					};
					// The filtered mask sampler is used when the device size fits the mask or the
					// mask asks for interpolation. This check uses the mask's size, not the
					// image's.
					if ((targetWidth <= image.Mask.Width && targetHeight <= image.Mask.Height) || image.Mask.Interpolate)
					{
						ActivityInfo maskFilter = new ActivityInfo();
						maskFilter.CheckTeltanex(new RegistrySerializer(), true);
						maskSampler = new CommandDictionary(image.Mask, null, maskFilter, maskPalette, (byte)(255.0 * opacity + 0.5));
						break;
					}
					maskSampler = new DeploymentConverter(image.Mask, null, maskPalette, (byte)(255.0 * opacity + 0.5));
					break;
				}
				case 8:
					if ((targetWidth <= image.Mask.Width && targetHeight <= image.Mask.Height) || image.Mask.Interpolate)
					{
						ActivityInfo maskFilter = new ActivityInfo();
						maskFilter.CheckTeltanex(new RegistrySerializer(), true);
						maskSampler = new SolutionSet(image.Mask, null, maskFilter, (byte)(255.0 * opacity + 0.5));
					}
					else
					{
						maskSampler = new StreamStream(image.Mask, null, (byte)(255.0 * opacity + 0.5));
					}
					break;
				}
			}
			// The image sampler is chosen with the transparent-image options, by the same fit test
			// applied to the image's own size.
			PdfRendererImageScalingMode scalingMode = (targetWidth <= image.Width && targetHeight <= image.Height) ? options.TransparentImageDownscalingMode : options.TransparentImageUpscalingMode;
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new ResourceSet(image, null, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new AssemblySettings(image, null, (byte)(255.0 * opacity + 0.5), maskSampler);
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				ActivityInfo filter = new ActivityInfo();
				filter.CheckTeltanex(new RegistrySerializer(), true);
				sampler = new NodeManager(image, null, filter, (byte)(255.0 * opacity + 0.5), maskSampler);
				break;
			}
			}
			RegisterTemplate(sampler, maskSampler, option);
		}

		/// <summary>
		/// Same choice as OpenXmlFile, driven by the indexed-image options and without a palette.
		/// </summary>
		internal void CopyMenuItem(PdfVisualImage image, double opacity, bool option, PdfRendererImageOptions options)
		{
			GetDeviceImageSize(out var targetWidth, out var targetHeight);
			ProjectStream sampler = null;
			PdfRendererImageScalingMode scalingMode = (targetWidth <= image.Width && targetHeight <= image.Height) ? options.IndexedImageDownscalingMode : options.IndexedImageUpscalingMode;
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new StreamStream(image, null, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new TeltanexSet(image, null, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				ActivityInfo filter = new ActivityInfo();
				filter.CheckTeltanex(new RegistrySerializer(), true);
				sampler = new SolutionSet(image, null, filter, (byte)(255.0 * opacity + 0.5));
				break;
			}
			}
			RegisterTemplate(sampler, null, option);
		}

		/// <summary>
		/// Draws with an explicit palette, which is passed to every sampler; the mode comes from
		/// the indexed-image options.
		/// </summary>
		internal void CheckPlugin(PdfVisualImage image, byte[] palette, double opacity, bool option, PdfRendererImageOptions options)
		{
			GetDeviceImageSize(out var targetWidth, out var targetHeight);
			ProjectStream sampler = null;
			PdfRendererImageScalingMode scalingMode = (targetWidth <= image.Width && targetHeight <= image.Height) ? options.IndexedImageDownscalingMode : options.IndexedImageUpscalingMode;
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new DeploymentConverter(image, null, palette, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new ConfigOptions(image, null, palette, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				ActivityInfo filter = new ActivityInfo();
				filter.CheckTeltanex(new RegistrySerializer(), true);
				sampler = new CommandDictionary(image, null, filter, palette, (byte)(255.0 * opacity + 0.5));
				break;
			}
			}
			RegisterTemplate(sampler, null, option);
		}

		/// <summary>
		/// Same as CheckPlugin but chosen by the black-and-white options, with ConnectionEventArgs
		/// as the bicubic sampler.
		/// </summary>
		internal void UncheckDialog(PdfVisualImage image, byte[] palette, double opacity, bool option, PdfRendererImageOptions options)
		{
			GetDeviceImageSize(out var targetWidth, out var targetHeight);
			ProjectStream sampler = null;
			PdfRendererImageScalingMode scalingMode = (targetWidth <= image.Width && targetHeight <= image.Height) ? options.BlackWhiteImageDownscalingMode : options.BlackWhiteImageUpscalingMode;
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				sampler = new DeploymentConverter(image, null, palette, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				sampler = new ConfigOptions(image, null, palette, (byte)(255.0 * opacity + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				ActivityInfo filter = new ActivityInfo();
				filter.CheckTeltanex(new RegistrySerializer(), true);
				sampler = new ConnectionEventArgs(image, null, filter, palette, (byte)(255.0 * opacity + 0.5));
				break;
			}
			}
			RegisterTemplate(sampler, null, option);
		}

		/// <summary>
		/// Copies the whole source, from its Bounds origin with size rootData × colorInitialized,
		/// to destX, destY with no mask and mode 0.
		/// </summary>
		internal void DeployContext(PdfRenderingSurface source, int destX, int destY)
		{
			DeployContext(source, source.Bounds.X1, source.Bounds.Y1, source.rootData, source.colorInitialized, destX, destY, null, 0);
		}

		/// <summary>
		/// Composites a region of source onto this instance's surface through the top state's blend
		/// renderer. Apart from mask, no clip is passed here.
		/// </summary>
		internal void DeployContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int mode)
		{
			PaneDictionary renderer = surface.DeleteAddin(rendererMode);
			DockingPaneList state = stateStack.Peek();
			renderer.generatorCount = blendRenderers[(int)state.currentContainer];
			renderer.Join(source, sourceX, sourceY, width, height, destX, destY, mask, mode);
		}

		/// <summary>
		/// Fills the current clip rectangle with a tiling pattern. Tiles are copied through a
		/// nested ToolbarQueue into a temporary surface the size of the clip. That surface is then
		/// composited at the clip origin with an opacity-scaled copy of the clip mask. If the clip
		/// is empty in either direction, the method returns at once.
		/// </summary>
		internal void ClearPath(GraphicPattern pattern, double opacity)
		{
			DockingPaneList state = stateStack.Peek();
			if (state.activeTimer.valuesDisposed.Width == 0 || state.activeTimer.valuesDisposed.Height == 0)
			{
				return;
			}
			BoundingBox clip = state.activeTimer.valuesDisposed;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix matrix = new PdfMatrix(patternMatrix);
			matrix.Multiply(pattern.Matrix);
			// The tiling is aligned when the tile box starts at 0,0, spans exactly one step, and
			// the matrix is a scale or a 90-degree rotation. Tiles are then placed at the rounded
			// TX plus column times tile width.
			bool aligned = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
			double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			// Pixel sizes are truncated and kept at least 1, so the divisions below cannot divide
			// by zero; 0.7 becomes 1.
			int tileWidthPixels = (int)tileWidth;
			int tileHeightPixels = (int)tileHeight;
			if (tileWidthPixels == 0)
			{
				tileWidthPixels = 1;
			}
			if (tileHeightPixels == 0)
			{
				tileHeightPixels = 1;
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// The clip mapped back into pattern space bounds the columns and rows whose tiles can
			// touch it. For example, x from 25 to 75 with box 0..10 and XStep 10 gives columns
			// floor(1.5)=1 to ceil(7.5)=8.
			double[] area = inverse.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
			int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (aligned)
			{
				// The aligned case also computes the range in device pixels from the rounded
				// origin and widens it when that gives more. The decrement turns division toward
				// zero into floor: clip.X1 5, origin 20, width 10 gives -15/10 = -1, then -2.
				int originX = (int)(matrix.TX + 0.5);
				int originY = (int)(matrix.TY + 0.5);
				int startColumn = (clip.X1 - originX) / tileWidthPixels;
				if (clip.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				int endColumn = (clip.X2 - originX) / tileWidthPixels;
				if (clip.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clip.Y1 - originY) / tileHeightPixels;
				if (clip.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clip.Y2 - originY) / tileHeightPixels;
				if (clip.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}
			// Offset from the matrix translation to the transformed tile box corner, added to each
			// tile position in the non-aligned case.
			double offsetX = tileRect[0] - matrix.TX;
			double offsetY = tileRect[1] - matrix.TY;
			// Tile positions below are relative to clip.X1 and clip.Y1, because this surface
			// starts at the clip's corner.
			PdfRenderingSurface target = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			// Nested instance with its own state stack and fresh matrices, sharing the renderer
			// mode, surface mode and lookup table.
			ToolbarQueue tileRenderer = new ToolbarQueue(target, rendererMode, surfaceMode, scanlineRenderer.valuesDisposed);
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			// If the first column's tile starts right of the clip's left edge, one more column is
			// taken on the left; rows get the same treatment below.
			int tileX = (int)(matrix.TX + (double)firstColumn * tileWidth + 0.5) - clip.X1;
			if (tileX > 0)
			{
				firstColumn--;
			}
			int tileY = (int)(matrix.TY + (double)firstRow * tileHeight + 0.5) - clip.Y1;
			if (tileY > 0)
			{
				firstRow--;
			}
			// The mask is read now; the opacity-scaled copy made at the end is taken from it.
			IMaskRenderingSurface mask = state.activeTimer.activeTimer;
			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					// Each visible tile is cut to the target. A tile hanging off the left starts
					// copying at -tileX in the source and loses that much width, and one running
					// past the right edge is shortened. For example, tileX -3 with tile width 10
					// gives source x 3, dest x 0, width 7.
					tileX = (int)(matrix.TX + (double)column * tileWidth + 0.5) - clip.X1;
					if (tileX + pattern.Tile.Bounds.Width < 0 || tileX >= clip.Width)
					{
						continue;
					}
					int sourceX;
					int destX;
					int width;
					if (tileX < 0)
					{
						sourceX = -tileX;
						destX = 0;
						width = pattern.Tile.Bounds.Width + tileX;
					}
					else
					{
						sourceX = 0;
						destX = tileX;
						width = pattern.Tile.Bounds.Width;
					}
					if (destX + width > clip.Width)
					{
						width = clip.Width - destX;
					}
					for (int row = firstRow; row <= lastRow; row++)
					{
						// Rows follow the same cutting as columns, using the tile's Bounds height.
						tileY = (int)(matrix.TY + (double)row * tileHeight + 0.5) - clip.Y1;
						if (tileY + pattern.Tile.Bounds.Height < 0 || tileY >= clip.Height)
						{
							continue;
						}
						int sourceY;
						int destY;
						int height;
						if (tileY < 0)
						{
							sourceY = -tileY;
							destY = 0;
							height = pattern.Tile.Bounds.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = tileY;
							height = pattern.Tile.Bounds.Height;
						}
						if (destY + height > clip.Height)
						{
							height = clip.Height - destY;
						}
						tileRenderer.DeployContext(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}
			else
			{
				// Without alignment, every column and row pair is placed on its own rather than
				// sharing a column's horizontal cut.
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double pointX = (double)column * pattern.XStep;
						double pointY = (double)row * pattern.YStep;
						matrix.TransformPoint(ref pointX, ref pointY);
						// Each tile position is the lattice point column*XStep, row*YStep
						// transformed by the matrix, plus the box offset, rounded and taken
						// relative to the clip. Sizes here come from the tile's rootData and
						// colorInitialized.
						tileX = (int)(pointX + offsetX + 0.5) - clip.X1;
						if (tileX + pattern.Tile.rootData < 0 || tileX >= clip.Width)
						{
							continue;
						}
						tileY = (int)(pointY + offsetY + 0.5) - clip.Y1;
						if (tileY + pattern.Tile.colorInitialized < 0 || tileY >= clip.Height)
						{
							continue;
						}
						int sourceX;
						int destX;
						int width;
						if (tileX < 0)
						{
							sourceX = -tileX;
							destX = 0;
							width = pattern.Tile.rootData + tileX;
						}
						else
						{
							sourceX = 0;
							destX = tileX;
							width = pattern.Tile.rootData;
						}
						if (destX + width > clip.Width)
						{
							width = clip.Width - destX;
						}
						int sourceY;
						int destY;
						int height;
						if (tileY < 0)
						{
							sourceY = -tileY;
							destY = 0;
							height = pattern.Tile.colorInitialized - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = tileY;
							height = pattern.Tile.colorInitialized;
						}
						if (destY + height > clip.Height)
						{
							height = clip.Height - destY;
						}
						tileRenderer.DeployContext(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}
			// A copy of the clip mask is scaled by the opacity before the composite. The mask
			// held by the state is not changed.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}
			// The tile surface is composited onto the main surface at the clip's corner through
			// the top state's blend renderer.
			DeployContext(target, 0, 0, target.rootData, target.colorInitialized, clip.X1, clip.Y1, mask, 0);
		}

		/// <summary>
		/// Same tiling as ClearPath, except that the pattern-space range is taken from the
		/// rectangle between 0,0 and the clip's far corner instead of the clip's own origin.
		/// </summary>
		internal void RegisterAddin(GraphicPattern pattern, double opacity)
		{
			DockingPaneList state = stateStack.Peek();
			if (state.activeTimer.valuesDisposed.Width == 0 || state.activeTimer.valuesDisposed.Height == 0)
			{
				return;
			}
			BoundingBox clip = state.activeTimer.valuesDisposed;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix matrix = new PdfMatrix(patternMatrix);
			matrix.Multiply(pattern.Matrix);
			bool aligned = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
			double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int tileWidthPixels = (int)tileWidth;
			int tileHeightPixels = (int)tileHeight;
			if (tileWidthPixels == 0)
			{
				tileWidthPixels = 1;
			}
			if (tileHeightPixels == 0)
			{
				tileHeightPixels = 1;
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			// Mapping from 0,0 keeps every column and row between the page origin and the clip in
			// the range; tiles outside the clip are skipped in the loops.
			double[] area = inverse.TransformRectangle(0.0, 0.0, clip.X2, clip.Y2);
			int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (aligned)
			{
				int originX = (int)(matrix.TX + 0.5);
				int originY = (int)(matrix.TY + 0.5);
				int startColumn = (clip.X1 - originX) / tileWidthPixels;
				if (clip.X1 < originX)
				{
					startColumn--;
				}
				if (startColumn < firstColumn)
				{
					firstColumn = startColumn;
				}
				int endColumn = (clip.X2 - originX) / tileWidthPixels;
				if (clip.X2 <= originX)
				{
					endColumn--;
				}
				if (endColumn > lastColumn)
				{
					lastColumn = endColumn;
				}
				int startRow = (clip.Y1 - originY) / tileHeightPixels;
				if (clip.Y1 < originY)
				{
					startRow--;
				}
				if (startRow < firstRow)
				{
					firstRow = startRow;
				}
				int endRow = (clip.Y2 - originY) / tileHeightPixels;
				if (clip.Y2 <= originY)
				{
					endRow--;
				}
				if (endRow > lastRow)
				{
					lastRow = endRow;
				}
			}
			double offsetX = tileRect[0] - matrix.TX;
			double offsetY = tileRect[1] - matrix.TY;
			// As in ClearPath, tiles go to a clip-sized surface through a nested instance.
			PdfRenderingSurface target = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			ToolbarQueue tileRenderer = new ToolbarQueue(target, rendererMode, surfaceMode, scanlineRenderer.valuesDisposed);
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			int tileX = (int)(matrix.TX + (double)firstColumn * tileWidth + 0.5) - clip.X1;
			if (tileX > 0)
			{
				firstColumn--;
			}
			int tileY = (int)(matrix.TY + (double)firstRow * tileHeight + 0.5) - clip.Y1;
			if (tileY > 0)
			{
				firstRow--;
			}
			IMaskRenderingSurface mask = state.activeTimer.activeTimer;
			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					tileX = (int)(matrix.TX + (double)column * tileWidth + 0.5) - clip.X1;
					if (tileX + pattern.Tile.Bounds.Width < 0 || tileX >= clip.Width)
					{
						continue;
					}
					int sourceX;
					int destX;
					int width;
					if (tileX < 0)
					{
						sourceX = -tileX;
						destX = 0;
						width = pattern.Tile.Bounds.Width + tileX;
					}
					else
					{
						sourceX = 0;
						destX = tileX;
						width = pattern.Tile.Bounds.Width;
					}
					if (destX + width > clip.Width)
					{
						width = clip.Width - destX;
					}
					for (int row = firstRow; row <= lastRow; row++)
					{
						tileY = (int)(matrix.TY + (double)row * tileHeight + 0.5) - clip.Y1;
						if (tileY + pattern.Tile.Bounds.Height < 0 || tileY >= clip.Height)
						{
							continue;
						}
						int sourceY;
						int destY;
						int height;
						if (tileY < 0)
						{
							sourceY = -tileY;
							destY = 0;
							height = pattern.Tile.Bounds.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = tileY;
							height = pattern.Tile.Bounds.Height;
						}
						if (destY + height > clip.Height)
						{
							height = clip.Height - destY;
						}
						tileRenderer.DeployContext(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}
			else
			{
				// Non-aligned placement, cut in the same way as in ClearPath.
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double pointX = (double)column * pattern.XStep;
						double pointY = (double)row * pattern.YStep;
						matrix.TransformPoint(ref pointX, ref pointY);
						tileX = (int)(pointX + offsetX + 0.5) - clip.X1;
						if (tileX + pattern.Tile.rootData < 0 || tileX >= clip.Width)
						{
							continue;
						}
						tileY = (int)(pointY + offsetY + 0.5) - clip.Y1;
						if (tileY + pattern.Tile.colorInitialized < 0 || tileY >= clip.Height)
						{
							continue;
						}
						int sourceX;
						int destX;
						int width;
						if (tileX < 0)
						{
							sourceX = -tileX;
							destX = 0;
							width = pattern.Tile.rootData + tileX;
						}
						else
						{
							sourceX = 0;
							destX = tileX;
							width = pattern.Tile.rootData;
						}
						if (destX + width > clip.Width)
						{
							width = clip.Width - destX;
						}
						int sourceY;
						int destY;
						int height;
						if (tileY < 0)
						{
							sourceY = -tileY;
							destY = 0;
							height = pattern.Tile.colorInitialized - sourceY;
						}
						else
						{
							sourceY = 0;
							destY = tileY;
							height = pattern.Tile.colorInitialized;
						}
						if (destY + height > clip.Height)
						{
							height = clip.Height - destY;
						}
						tileRenderer.DeployContext(tile, sourceX, sourceY, width, height, destX, destY, null, 0);
					}
				}
			}
			// As in ClearPath, a scaled copy of the clip mask is composited and the state's own
			// mask is left as it was.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}
			// Composited at clip.X1, clip.Y1, so position 0 in the tile surface lands on the
			// clip's left and top edges.
			DeployContext(target, 0, 0, target.rootData, target.colorInitialized, clip.X1, clip.Y1, mask, 0);
		}
	}
}
