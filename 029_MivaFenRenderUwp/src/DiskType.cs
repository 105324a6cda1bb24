/*
 * Draws paths, clip masks, images and tiled patterns onto one rendering surface while keeping a
 * stack of graphics states above it. Every path or image draw follows the same steps: reset the
 * shared edge and segment buffers, flatten the path (an image is the unit square) into them, bound
 * the rasterizer by the top state's clip box, choose a blender from the top state's blend mode,
 * attach the top state's clip mask if there is one, and hand the result to the filler. The current
 * transform is rebuilt from the base transform on each SaveTextFile call, so SelectAssistant must
 * come before SaveTextFile for a new base to take effect. Clip masks are made by BatchBuildForm
 * and drawn from a pool; Attach returns them to the pool. Patterns are drawn tile by tile onto an
 * offscreen surface by a second instance of this class, then copied back through the clip mask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Keeps a bottom state that covers the whole surface and is never popped, so states.Peek()
	/// always has a state to return.
	/// </summary>
	class DiskType {

		/// <summary>
		/// Builds the pipeline objects once and reuses them on every draw: edgeScope wraps
		/// edgeList, the flattener writes into segments, the rasterizer reads through edgeScope,
		/// and the filler works in the caller's scanlineBuffer. The bottom state's two boxes each
		/// get their own BoundingBox built from the surface bounds.
		/// </summary>
		internal DiskType(PdfRenderingSurface surface, int rendererKind, int pageIndex, int[] scanlineBuffer) {
			this.surface = surface;
			this.rendererKind = rendererKind;
			this.pageIndex = pageIndex;
			transform = new PdfMatrix();
			baseTransform = new PdfMatrix();
			patternTransform = new PdfMatrix();
			fillContext = new WindowProvider();
			edgeList = new SelectionCollection();
			edgeScope = new FileScope(edgeList);
			segments = new XmlFileOptions();
			edges = new WindowQueue();
			flattener = new FileEventArgs(1.0, segments);
			rasterizer = new DiskCollection(edgeScope);
			filler = new ProjectProvider(scanlineBuffer);
			clipMask = new ClientService();
			maskPool = new OutlineManager();
			states = new Stack<VectorService>();
			// Binds the surface to the page before any state or drawing refers to it.
			surface.ResolvePage(pageIndex);
			DatabaseDesigner clipState = new DatabaseDesigner();
			clipState.wrapperCache = new BoundingBox(surface.Bounds);
			clipState.captionPosition = new BoundingBox(surface.Bounds);
			VectorService state = new VectorService();
			state.syncObject = clipState;
			states.Push(state);
			// Indexed by (int)PdfBlendMode in every draw call, so blend mode values must lie in 0
			// to 15. Slots 13, 14 and 15 use the same blender type as slot 0.
			blenders = new BookmarkDesigner[16];
			blenders[0] = new PartitionSerializer();
			blenders[1] = new NodeConverter();
			blenders[2] = new ServerLoader();
			blenders[3] = new AssemblyDesigner();
			blenders[4] = new DomainDesigner();
			blenders[5] = new ServerToken();
			blenders[6] = new DirectorySettings();
			blenders[7] = new PluginList();
			blenders[8] = new NodeDesigner();
			blenders[9] = new ControlTable();
			blenders[10] = new PathLoader();
			blenders[11] = new MenuType();
			blenders[12] = new VectorTree();
			blenders[13] = new PartitionSerializer();
			blenders[14] = new PartitionSerializer();
			blenders[15] = new PartitionSerializer();
		}

		/// <summary>
		/// Holds any object for the caller; nothing in this class reads it.
		/// </summary>
		internal object OpenDockingPane {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}

		/// <summary>
		/// Returns the field itself. SelectAssistant replaces the field with a new matrix, so a
		/// reference taken before that call keeps the old base.
		/// </summary>
		internal PdfMatrix ResolveNetwork {
			get {
				return baseTransform;
			}
		}

		internal PdfRenderingSurface DisconnectFunction {
			get {
				return surface;
			}
		}

		/// <summary>
		/// The clip mask of the top state, the same one the draw methods attach through clipMask.
		/// </summary>
		internal IMaskRenderingSurface ChangeContext() {
			return states.Peek().syncObject.syncObject;
		}

		/// <summary>
		/// Starts again from the base each call, so calling this twice with two matrices does not
		/// stack them: the transform ends up as the base combined with the last matrix only.
		/// </summary>
		internal void SaveTextFile(PdfMatrix matrix) {
			transform.UpdateFrom(baseTransform);
			transform.Multiply(matrix);
		}

		/// <summary>
		/// Affects drawing only after the next SaveTextFile, because the draw methods read
		/// transform, not baseTransform.
		/// </summary>
		internal void SelectAssistant(PdfMatrix matrix) {
			baseTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Only the two pattern methods read this matrix; paths and images use transform.
		/// </summary>
		internal void SelectVector(PdfMatrix matrix) {
			patternTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip box as its corner plus its size.
		/// </summary>
		internal void DisconnectAspect(ref int x, ref int y, ref int width, ref int height) {
			VectorService state = states.Peek();
			x = state.syncObject.captionPosition.X1;
			y = state.syncObject.captionPosition.Y1;
			width = state.syncObject.captionPosition.Width;
			height = state.syncObject.captionPosition.Height;
		}

		internal void FreeProcess(byte component0, byte component1, byte component2, byte component3) {
			surface.Clear(component0, component1, component2, component3);
		}

		/// <summary>
		/// Copies the current top state and tags the copy with name, so Attach(name) can later
		/// unwind to it.
		/// </summary>
		internal void DeployEditor(string name) {
			VectorService state = new VectorService(states.Peek());
			state.captionPosition = name;
			states.Push(state);
		}

		/// <summary>
		/// The mode is stored on the top state only, so it is dropped when that state is popped.
		/// </summary>
		internal void LoadCommand(PdfBlendMode blendMode) {
			states.Peek().nextTimer = blendMode;
		}

		internal PdfBlendMode TogglePlugin() {
			return states.Peek().nextTimer;
		}

		/// <summary>
		/// With a null name one state is popped. With a name, states are popped until the state
		/// carrying that name has been removed, or until only the bottom state is left. Example:
		/// stack bottom, A, B, C and Attach("A") pops C, B and then A, leaving only the bottom.
		/// Only the state popped last goes through the mask check below.
		/// </summary>
		internal void Attach(string name) {
			// The bottom state is never popped.
			if (states.Count <= 1) {
				return;
			}
			VectorService state;
			if (name != null) {
				state = states.Pop();
				while (state.captionPosition != name && states.Count > 1) {
					state = states.Pop();
				}
			}
			else {
				state = states.Pop();
			}
			// The popped clip's mask is cleared and handed back to the pool only when no parent
			// still refers to it, that is when the new top, the bottom state included, holds a
			// different mask.
			if (state.syncObject.nextTimer != null && state.syncObject.nextTimer != states.Peek().syncObject.nextTimer) {
				(state.syncObject.nextTimer as PdfRenderingSurface).Clear(0);
				maskPool.BuildStub(state.syncObject.nextTimer);
			}
		}

		/// <summary>
		/// Strokes path with the current transform. The path is flattened without the transform,
		/// and the transform is given to the rasterizer's stroke step, which returns a coverage
		/// factor that the filler then uses.
		/// </summary>
		internal void ToggleTemplate(GraphicPath path, StrokeContext stroke, bool flag, byte[] color) {
			// These buffers are shared by every draw call on this instance, so they are emptied
			// before the flattener refills them.
			edgeList.CleanActivator();
			segments.CleanActivator();
			edges.CleanActivator();
			rasterizer.DisconnectFunction();
			// The flattening tolerance follows the transform's expansion but never drops below
			// 1.0. Example: expansion 0.5 gives 1.0, and expansion 3.0 stays 3.0.
			double expansion = transform.Expansion;
			if (expansion < 1.0) {
				expansion = 1.0;
			}
			flattener.SelectCommand(expansion);
			flattener.SaveTextFile(path, false, edges);
			VectorService state = states.Peek();
			BoundingBox bounds = state.syncObject.captionPosition;
			// The rasterizer's bounds are set to the top state's clip box, so nothing outside that
			// box is produced.
			rasterizer.ChangeContext(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			double coverage = rasterizer.ResolveGroup(flattener, stroke, transform, 1.0, false, flag);
			// Packs color[3] into the top byte and color[0], color[1], color[2] below it. Example:
			// {255, 128, 0, 255} gives the bit pattern 0xFFFF8000. Shifting into bit 31 makes the
			// int negative, but the bits stay the same.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			AssistantEventArgs renderer = surface.Attach(rendererKind);
			fillContext.currentVersion = renderer.ProcessXmlFile(argb);
			renderer.uriList = blenders[(int)state.nextTimer];
			// fillContext is shared between calls, so versionInstance is set in both branches.
			// Otherwise a mask left over from an earlier draw would still apply.
			if (state.syncObject.syncObject != null) {
				clipMask.ConnectEditor(state.syncObject.syncObject, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				fillContext.versionInstance = clipMask;
			}
			else {
				fillContext.versionInstance = null;
			}
			filler.ChangePartition(rasterizer, fillContext, renderer, false, coverage);
		}

		/// <summary>
		/// Fills path: the transform is applied while flattening, and fillMode sets the
		/// rasterizer's winding rule.
		/// </summary>
		internal void ReduceDrive(GraphicPath path, PdfFillMode fillMode, bool flag, byte[] color) {
			edgeList.CleanActivator();
			segments.CleanActivator();
			edges.CleanActivator();
			rasterizer.DisconnectFunction();
			flattener.SelectCommand(1.0);
			flattener.ChangeContext(path, transform, true, edges);
			VectorService state = states.Peek();
			BoundingBox bounds = state.syncObject.captionPosition;
			rasterizer.ChangeContext(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			rasterizer.TogglePlugin(flattener, 0);
			rasterizer.ResolveNetwork = fillMode;
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
			AssistantEventArgs renderer = surface.Attach(rendererKind);
			fillContext.currentVersion = renderer.ProcessXmlFile(argb);
			// flag is kept in the shared fillContext only for this fill. It is reset after the
			// filler runs, so later draws do not inherit it.
			fillContext.currentOutput = flag;
			renderer.uriList = blenders[(int)state.nextTimer];
			if (state.syncObject.syncObject != null) {
				clipMask.ConnectEditor(state.syncObject.syncObject, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				fillContext.versionInstance = clipMask;
			}
			else {
				fillContext.versionInstance = null;
			}
			filler.ChangePartition(rasterizer, fillContext, renderer, false, 1.0);
			fillContext.currentOutput = false;
		}

		/// <summary>
		/// Builds a clip from a stroked or filled path. The path is rendered into a mask surface
		/// sized to its covered area, and the mask and box are handed to the top state.
		/// </summary>
		internal void BatchBuildForm(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool combine) {
			edgeList.CleanActivator();
			segments.CleanActivator();
			edges.CleanActivator();
			rasterizer.DisconnectFunction();
			flattener.SelectCommand(1.0);
			// A stroke is flattened with the identity matrix and the transform is applied in the
			// stroke step. A fill is flattened with the transform already applied.
			if (stroke != null) {
				flattener.ChangeContext(path, new PdfMatrix(), false, edges);
			}
			else {
				flattener.ChangeContext(path, transform, true, edges);
			}
			VectorService state = states.Peek();
			BoundingBox bounds = state.syncObject.captionPosition;
			// The clip is unbounded only when the state's flag and combine are both true. In that
			// case the rasterizer bounds are set to plus and minus 999999 instead of the clip box,
			// and the current mask is not applied.
			bool unbounded = state.syncObject.uriList & combine;
			if (unbounded) {
				rasterizer.ChangeContext(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else {
				rasterizer.ChangeContext(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			}
			double coverage = 1.0;
			if (stroke != null) {
				// The stroke scale is |M11|, or |M12| when M11 is near zero. Example: a 90 degree
				// rotation with scale 2 has M11 of 0 and M12 of plus or minus 2, which gives a
				// scale of 2.
				double scale = Math.Abs(transform.M11);
				if (scale < 0.0001) {
					scale = Math.Abs(transform.M12);
				}
				coverage = rasterizer.ResolveGroup(flattener, stroke, transform, scale, false, false);
			}
			else {
				rasterizer.TogglePlugin(flattener, 0);
				rasterizer.ResolveNetwork = fillMode;
			}
			IMaskRenderingSurface mask = null;
			// When the rasterizer reports covered pixels, the mask box is built from its extent,
			// with 1 added to the far coordinates. Otherwise the box is empty.
			BoundingBox maskBounds = rasterizer.firstFont.DisposeTextFile
				? new BoundingBox(rasterizer.firstFont.filterCache, rasterizer.firstFont.uriList, rasterizer.firstFont.activeQuery + 1, rasterizer.firstFont.currentOutput + 1)
				: new BoundingBox();
			if (!unbounded) {
				// Only the far edges are clamped to the clip box; the near edges keep the
				// rasterizer's values.
				if (maskBounds.X2 > bounds.X2) {
					maskBounds.X2 = bounds.X2;
				}
				if (maskBounds.Y2 > bounds.Y2) {
					maskBounds.Y2 = bounds.Y2;
				}
			}
			// A box with zero or negative width or height renders nothing. The mask stays null,
			// and the empty box is still passed to the state below.
			if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1) {
				// Takes a pooled mask of matching size, or creates a new one from the surface when
				// the pool has none.
				mask = maskPool.ChangePartition(maskBounds.Width, maskBounds.Height);
				if (mask == null) {
					mask = surface.SelectVector(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
					(mask as PdfRenderingSurface).ResolvePage(pageIndex);
				}
				else {
					// A pooled mask may belong to an earlier position, so it is moved to the new
					// box.
					mask.MaskBounds.X1 = maskBounds.X1;
					mask.MaskBounds.Y1 = maskBounds.Y1;
					mask.MaskBounds.X2 = maskBounds.X2;
					mask.MaskBounds.Y2 = maskBounds.Y2;
				}
				AssistantEventArgs renderer = mask.GetMaskRenderer() as AssistantEventArgs;
				if (state.syncObject.syncObject != null && !unbounded) {
					clipMask.ConnectEditor(state.syncObject.syncObject, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
					fillContext.versionInstance = clipMask;
				}
				else {
					fillContext.versionInstance = null;
				}
				filler.ChangePartition(rasterizer, fillContext, renderer, false, coverage);
			}
			state.syncObject.ToggleControl(mask, maskBounds, combine);
		}

		/// <summary>
		/// Sets a rectangular clip: the requested rectangle is intersected with the current clip
		/// box. When the state has a mask, the part of it inside that area becomes the new mask;
		/// otherwise the mask is null.
		/// </summary>
		internal void ToggleGroup(int x, int y, int width, int height) {
			VectorService state = states.Peek();
			BoundingBox clip = new BoundingBox(x, y, x + width, y + height);
			clip = BoundingBox.Intersect(clip, state.syncObject.captionPosition);
			IMaskRenderingSurface mask = null;
			if (state.syncObject.nextTimer != null) {
				mask = state.syncObject.nextTimer.Extract(clip);
			}
			state.syncObject.ToggleControl(mask, clip, false);
		}

		internal void PrintMemory(IMaskRenderingSurface mask) {
			states.Peek().syncObject.ConnectEditor(mask);
		}

		/// <summary>
		/// Draws an image source as the unit square under the current transform. Each sampler gets
		/// the inverse of the transform combined with a scale of 1/width by 1/height. Example: a
		/// 200 by 100 image uses a scale of 0.005 by 0.01.
		/// </summary>
		internal void RegisterWindow(WindowTable image, WindowTable mask, bool flag) {
			PdfMatrix imageMatrix = new PdfMatrix(transform);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.BatchBuildForm.Width, 1.0 / image.BatchBuildForm.Height));
			imageMatrix.Invert();
			image.ReduceDrive = new ControlLoader(imageMatrix);
			if (mask != null) {
				PdfMatrix maskMatrix = new PdfMatrix(transform);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.BatchBuildForm.Width, 1.0 / mask.BatchBuildForm.Height));
				maskMatrix.Invert();
				mask.ReduceDrive = new ControlLoader(maskMatrix);
				mask.ToggleTemplate();
			}
			edgeList.CleanActivator();
			segments.CleanActivator();
			edges.CleanActivator();
			rasterizer.DisconnectFunction();
			flattener.SelectCommand(1.0);
			// The image occupies the unit square in user space, so the transform alone decides
			// where it lands on the device.
			GraphicPath unitSquare = new SelectionSite(new double[] { 0.0, 0.0, 1.0, 1.0 });
			flattener.ChangeContext(unitSquare, transform, false, edges);
			VectorService state = states.Peek();
			BoundingBox bounds = state.syncObject.captionPosition;
			rasterizer.ChangeContext(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			rasterizer.TogglePlugin(flattener, 0);
			AssistantEventArgs renderer = surface.Attach(rendererKind);
			// The colour comes from the image source, so the solid colour passed here is 0.
			fillContext.currentVersion = renderer.ProcessXmlFile(0);
			renderer.uriList = blenders[(int)state.nextTimer];
			if (state.syncObject.syncObject != null) {
				clipMask.ConnectEditor(state.syncObject.syncObject, bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
				fillContext.versionInstance = clipMask;
			}
			else {
				fillContext.versionInstance = null;
			}
			// On a 1 by 1 surface with the bilinear opaque sampler, every RGB triple in the first
			// strip is overwritten with the strip's average. Example: pixels (0,0,0) and
			// (255,255,255) both become (127,127,127). This changes the image data itself and
			// expects the strip to hold at least one whole triple.
			if (surface.Width == 1 && surface.Height == 1 && image is SolutionDesigner) {
				byte[] pixels = (image.BatchBuildForm.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
				int red = 0;
				int green = 0;
				int blue = 0;
				for (int i = 0; i < pixels.Length; i += 3) {
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}
				red /= pixels.Length / 3;
				green /= pixels.Length / 3;
				blue /= pixels.Length / 3;
				for (int i = 0; i < pixels.Length; i += 3) {
					pixels[i] = (byte)red;
					pixels[i + 1] = (byte)green;
					pixels[i + 2] = (byte)blue;
				}
			}
			// As in ReduceDrive, flag applies only to this one filler call.
			fillContext.currentOutput = flag;
			filler.BuildStub(rasterizer, fillContext, renderer, image);
			fillContext.currentOutput = false;
		}

		/// <summary>
		/// Measures the transformed unit square's bottom edge and right edge in device pixels and
		/// rounds them. Example: a transform that scales x by 300 and y by 200 maps (1,0) to
		/// (300,0) and (1,1) to (300,200), which gives 300 by 200. The edge lengths do not change
		/// under rotation.
		/// </summary>
		void GetDeviceImageSize(out int deviceWidth, out int deviceHeight) {
			double x0, y0;
			transform.TransformPoint(0.0, 0.0, out x0, out y0);
			double x1, y1;
			transform.TransformPoint(1.0, 0.0, out x1, out y1);
			double x2, y2;
			transform.TransformPoint(1.0, 1.0, out x2, out y2);
			deviceWidth = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			deviceHeight = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode is used only when the device size is no
		/// larger than the image in both directions. Example: a 300 by 200 image drawn at 150 by
		/// 100 downscales; drawn at 300 by 250 it upscales, because the height grows.
		/// </summary>
		internal void ProcessStream(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options) {
			int deviceWidth;
			int deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			WindowTable source = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height) {
				scalingMode = options.OpaqueImageDownscalingMode;
			}
			else {
				scalingMode = options.OpaqueImageUpscalingMode;
			}
			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				// Opacity becomes a byte rounded half up. Example: 0.5 gives 127.5 + 0.5 = 128,
				// and 1.0 gives 255.
				source = new TextFileManager(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				// This is the sampler type that triggers the 1 by 1 colour averaging in
				// RegisterWindow.
				source = new SolutionDesigner(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				MethodManager filter = new MethodManager();
				filter.ShowDeployment(new AddinSite(), true);
				source = new TeltanexDictionary(image, null, filter, (byte)(opacity * 255.0 + 0.5));
				break;
			}
			}
			RegisterWindow(source, null, flag);
		}

		/// <summary>
		/// Draws an image with a soft mask. The mask sampler depends on the mask's bit depth; a
		/// depth other than 1 or 8 leaves maskSource null.
		/// </summary>
		internal void DisableProject(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options) {
			int deviceWidth;
			int deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			WindowTable source = null;
			WindowTable maskSource = null;
			if (image.Mask != null) {
				switch (image.Mask.BitsPerComponent) {
				case 1:
				{
					byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
					// The mask is filtered when it is not upscaled or when it asks for
					// interpolation. Otherwise it is sampled by nearest neighbour.
					if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate) {
						MethodManager filter = new MethodManager();
						filter.ShowDeployment(new AddinSite(), true);
						maskSource = new ContextSettings(image.Mask, null, filter, palette, (byte)(opacity * 255.0 + 0.5));
					}
					else {
						maskSource = new TreeNodeEventArgs(image.Mask, null, palette, (byte)(opacity * 255.0 + 0.5));
					}
					break;
				}
				case 8:
					if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate) {
						MethodManager filter = new MethodManager();
						filter.ShowDeployment(new AddinSite(), true);
						maskSource = new PluginFactory(image.Mask, null, filter, (byte)(opacity * 255.0 + 0.5));
					}
					else {
						maskSource = new NetworkScope(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
					}
					break;
				}
			}
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height) {
				scalingMode = options.TransparentImageDownscalingMode;
			}
			else {
				scalingMode = options.TransparentImageUpscalingMode;
			}
			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				// The nearest-neighbour sampler is built without maskSource. maskSource is still
				// passed to RegisterWindow below, which sets its matrix.
				source = new VectorAttribute(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new RegistryLayout(image, null, (byte)(opacity * 255.0 + 0.5), maskSource);
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				MethodManager filter = new MethodManager();
				filter.ShowDeployment(new AddinSite(), true);
				source = new DeploymentQueue(image, null, filter, (byte)(opacity * 255.0 + 0.5), maskSource);
				break;
			}
			}
			RegisterWindow(source, maskSource, flag);
		}

		/// <summary>
		/// Draws an image with the indexed-image scaling options and no palette.
		/// </summary>
		internal void ListMenuItem(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options) {
			int deviceWidth;
			int deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			WindowTable source = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height) {
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else {
				scalingMode = options.IndexedImageUpscalingMode;
			}
			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new NetworkScope(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new ContextTable(image, null, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				MethodManager filter = new MethodManager();
				filter.ShowDeployment(new AddinSite(), true);
				source = new PluginFactory(image, null, filter, (byte)(opacity * 255.0 + 0.5));
				break;
			}
			}
			RegisterWindow(source, null, flag);
		}

		/// <summary>
		/// Same choice as ListMenuItem, but every sampler is given the caller's palette.
		/// </summary>
		internal void ChangeMenuItem(PdfVisualImage image, byte[] palette, double opacity, bool flag, PdfRendererImageOptions options) {
			int deviceWidth;
			int deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			WindowTable source = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height) {
				scalingMode = options.IndexedImageDownscalingMode;
			}
			else {
				scalingMode = options.IndexedImageUpscalingMode;
			}
			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new TreeNodeEventArgs(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new MethodDictionary(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				MethodManager filter = new MethodManager();
				filter.ShowDeployment(new AddinSite(), true);
				source = new ContextSettings(image, null, filter, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			}
			}
			RegisterWindow(source, null, flag);
		}

		/// <summary>
		/// Uses the black-and-white scaling options. The nearest and bilinear cases use the same
		/// sampler types as ChangeMenuItem; only the bicubic case differs.
		/// </summary>
		internal void FindAddin(PdfVisualImage image, byte[] palette, double opacity, bool flag, PdfRendererImageOptions options) {
			int deviceWidth;
			int deviceHeight;
			GetDeviceImageSize(out deviceWidth, out deviceHeight);
			WindowTable source = null;
			PdfRendererImageScalingMode scalingMode;
			if (deviceWidth <= image.Width && deviceHeight <= image.Height) {
				scalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else {
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}
			switch (scalingMode) {
			case PdfRendererImageScalingMode.NearestNeighbour:
				source = new TreeNodeEventArgs(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				source = new MethodDictionary(image, null, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				MethodManager filter = new MethodManager();
				filter.ShowDeployment(new AddinSite(), true);
				source = new TextFileTree(image, null, filter, palette, (byte)(opacity * 255.0 + 0.5));
				break;
			}
			}
			RegisterWindow(source, null, flag);
		}

		/// <summary>
		/// Copies the whole source surface, starting from its bounds corner, to the given position
		/// with no mask.
		/// </summary>
		internal void CopyCommand(PdfRenderingSurface source, int destX, int destY) {
			CopyCommand(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Only the top state's blend mode is applied. The clip box and clip mask are not; the only
		/// mask used is the one passed in.
		/// </summary>
		internal void CopyCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int option) {
			AssistantEventArgs renderer = surface.Attach(rendererKind);
			VectorService state = states.Peek();
			renderer.uriList = blenders[(int)state.nextTimer];
			renderer.PublishFunction(source, sourceX, sourceY, width, height, destX, destY, mask, option);
		}

		/// <summary>
		/// Fills the top state's clip box with a tiling pattern. Tiles are copied onto an offscreen
		/// surface the size of the clip box, which is then copied back through the clip mask scaled
		/// by opacity. An empty clip box draws nothing.
		/// </summary>
		internal void FormatBuilder(GraphicPattern pattern, double opacity) {
			VectorService state = states.Peek();
			if (state.syncObject.captionPosition.Width == 0 || state.syncObject.captionPosition.Height == 0) {
				return;
			}
			BoundingBox bounds = state.syncObject.captionPosition;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix matrix = new PdfMatrix(patternTransform);
			matrix.Multiply(pattern.Matrix);
			// Tiles can be placed on an integer pixel grid only when the tile's box starts at the
			// origin, matches the step exactly, and the matrix is a pure scale or a 90 degree
			// rotation.
			bool integerGrid = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
			double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int stepX = (int)tileWidth;
			int stepY = (int)tileHeight;
			// A tile less than one pixel across would give a step of zero, and that step is used
			// as a divisor below.
			if (stepX == 0) {
				stepX = 1;
			}
			if (stepY == 0) {
				stepY = 1;
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			double[] area = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			// Maps the clip box back into pattern space and takes every cell that could overlap
			// it. Example: x from 0 to 100, a tile box from 0 to 10 and a step of 10 give columns
			// floor(-10/10) = -1 through ceil(100/10) = 10.
			int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (integerGrid) {
				int originX = (int)(matrix.TX + 0.5);
				int originY = (int)(matrix.TY + 0.5);
				// Integer division truncates toward zero, so one is subtracted when the edge lies
				// before the origin. Example: X1 = 5, origin 20, step 10 gives -15/10 = -1,
				// corrected to -2. An exact multiple gains one extra column, which the loop skips
				// as off-screen.
				int minColumn = (bounds.X1 - originX) / stepX;
				if (bounds.X1 < originX) {
					minColumn--;
				}
				if (minColumn < firstColumn) {
					firstColumn = minColumn;
				}
				int maxColumn = (bounds.X2 - originX) / stepX;
				if (bounds.X2 <= originX) {
					maxColumn--;
				}
				if (maxColumn > lastColumn) {
					lastColumn = maxColumn;
				}
				int minRow = (bounds.Y1 - originY) / stepY;
				if (bounds.Y1 < originY) {
					minRow--;
				}
				if (minRow < firstRow) {
					firstRow = minRow;
				}
				int maxRow = (bounds.Y2 - originY) / stepY;
				if (bounds.Y2 <= originY) {
					maxRow--;
				}
				if (maxRow > lastRow) {
					lastRow = maxRow;
				}
			}
			// The distance from the matrix origin to the transformed tile corner; the general loop
			// adds it to each cell's mapped origin.
			double offsetX = tileRect[0] - matrix.TX;
			double offsetY = tileRect[1] - matrix.TY;
			PdfRenderingSurface target = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
			// Draws onto the offscreen surface, reusing this filler's scanline buffer.
			DiskType tileDraw = new DiskType(target, rendererKind, pageIndex, filler.captionPosition);
			// The fill colour is set on the pattern's own tile surface, not on a copy.
			if (pattern.ArgbFill != 0) {
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			// If the first column's tile starts to the right of the clip box's left edge, one more
			// column is added before it so that gap is covered. Rows are handled the same way.
			int left = (int)(matrix.TX + firstColumn * tileWidth + 0.5) - bounds.X1;
			if (left > 0) {
				firstColumn--;
			}
			int top = (int)(matrix.TY + firstRow * tileHeight + 0.5) - bounds.Y1;
			if (top > 0) {
				firstRow--;
			}
			IMaskRenderingSurface mask = state.syncObject.syncObject;
			if (integerGrid) {
				for (int column = firstColumn; column <= lastColumn; column++) {
					// Each tile's position comes from its column times the tile width, rounded. A
					// tile lying wholly outside the box is skipped.
					left = (int)(matrix.TX + column * tileWidth + 0.5) - bounds.X1;
					if (left + tile.Bounds.Width < 0 || left >= bounds.Width) {
						continue;
					}
					int sourceX;
					int destX;
					int copyWidth;
					// A tile partly to the left is cut. Example: tile width 32 and left = -10 give
					// sourceX 10, destX 0 and copyWidth 22, which is then trimmed at the right
					// edge.
					if (left < 0) {
						sourceX = -left;
						destX = 0;
						copyWidth = tile.Bounds.Width + left;
					}
					else {
						sourceX = 0;
						destX = left;
						copyWidth = tile.Bounds.Width;
					}
					if (destX + copyWidth > bounds.Width) {
						copyWidth = bounds.Width - destX;
					}
					for (int row = firstRow; row <= lastRow; row++) {
						top = (int)(matrix.TY + row * tileHeight + 0.5) - bounds.Y1;
						if (top + tile.Bounds.Height < 0 || top >= bounds.Height) {
							continue;
						}
						int sourceY;
						int destY;
						int copyHeight;
						if (top < 0) {
							sourceY = -top;
							destY = 0;
							copyHeight = tile.Bounds.Height - sourceY;
						}
						else {
							sourceY = 0;
							destY = top;
							copyHeight = tile.Bounds.Height;
						}
						if (destY + copyHeight > bounds.Height) {
							copyHeight = bounds.Height - destY;
						}
						tileDraw.CopyCommand(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
					}
				}
			}
			else {
				// Each cell's origin is mapped through the matrix and shifted by the tile-corner
				// offset, then clipped the same way as in the integer grid loop.
				for (int column = firstColumn; column <= lastColumn; column++) {
					for (int row = firstRow; row <= lastRow; row++) {
						double x = column * pattern.XStep;
						double y = row * pattern.YStep;
						matrix.TransformPoint(ref x, ref y);
						left = (int)(x + offsetX + 0.5) - bounds.X1;
						if (left + tile.Width < 0 || left >= bounds.Width) {
							continue;
						}
						top = (int)(y + offsetY + 0.5) - bounds.Y1;
						if (top + tile.Height < 0 || top >= bounds.Height) {
							continue;
						}
						int sourceX;
						int destX;
						int copyWidth;
						if (left < 0) {
							sourceX = -left;
							destX = 0;
							copyWidth = tile.Width + left;
						}
						else {
							sourceX = 0;
							destX = left;
							copyWidth = tile.Width;
						}
						if (destX + copyWidth > bounds.Width) {
							copyWidth = bounds.Width - destX;
						}
						int sourceY;
						int destY;
						int copyHeight;
						if (top < 0) {
							sourceY = -top;
							destY = 0;
							copyHeight = tile.Height - sourceY;
						}
						else {
							sourceY = 0;
							destY = top;
							copyHeight = tile.Height;
						}
						if (destY + copyHeight > bounds.Height) {
							copyHeight = bounds.Height - destY;
						}
						tileDraw.CopyCommand(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
					}
				}
			}
			// Opacity is applied by scaling a merged copy of the clip mask. With no clip mask, the
			// copy below uses no mask at all.
			if (mask != null) {
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}
			// The offscreen result goes back at the clip box's corner, because the target surface
			// starts at 0,0.
			CopyCommand(target, 0, 0, target.Width, target.Height, bounds.X1, bounds.Y1, mask, 0);
		}

		/// <summary>
		/// Follows the same steps as FormatBuilder, except that the cell range is found by mapping
		/// the area from the device origin to the clip box's far corner, not the clip box alone.
		/// </summary>
		internal void HideRegistry(GraphicPattern pattern, double opacity) {
			VectorService state = states.Peek();
			if (state.syncObject.captionPosition.Width == 0 || state.syncObject.captionPosition.Height == 0) {
				return;
			}
			BoundingBox bounds = state.syncObject.captionPosition;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix matrix = new PdfMatrix(patternTransform);
			matrix.Multiply(pattern.Matrix);
			bool integerGrid = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
			double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];
			int stepX = (int)tileWidth;
			int stepY = (int)tileHeight;
			if (stepX == 0) {
				stepX = 1;
			}
			if (stepY == 0) {
				stepY = 1;
			}
			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();
			double[] area = inverse.TransformRectangle(0.0, 0.0, bounds.X2, bounds.Y2);
			int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
			int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
			int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
			int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
			if (integerGrid) {
				int originX = (int)(matrix.TX + 0.5);
				int originY = (int)(matrix.TY + 0.5);
				int minColumn = (bounds.X1 - originX) / stepX;
				if (bounds.X1 < originX) {
					minColumn--;
				}
				if (minColumn < firstColumn) {
					firstColumn = minColumn;
				}
				int maxColumn = (bounds.X2 - originX) / stepX;
				if (bounds.X2 <= originX) {
					maxColumn--;
				}
				if (maxColumn > lastColumn) {
					lastColumn = maxColumn;
				}
				int minRow = (bounds.Y1 - originY) / stepY;
				if (bounds.Y1 < originY) {
					minRow--;
				}
				if (minRow < firstRow) {
					firstRow = minRow;
				}
				int maxRow = (bounds.Y2 - originY) / stepY;
				if (bounds.Y2 <= originY) {
					maxRow--;
				}
				if (maxRow > lastRow) {
					lastRow = maxRow;
				}
			}
			double offsetX = tileRect[0] - matrix.TX;
			double offsetY = tileRect[1] - matrix.TY;
			PdfRenderingSurface target = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
			DiskType tileDraw = new DiskType(target, rendererKind, pageIndex, filler.captionPosition);
			if (pattern.ArgbFill != 0) {
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			int left = (int)(matrix.TX + firstColumn * tileWidth + 0.5) - bounds.X1;
			if (left > 0) {
				firstColumn--;
			}
			int top = (int)(matrix.TY + firstRow * tileHeight + 0.5) - bounds.Y1;
			if (top > 0) {
				firstRow--;
			}
			IMaskRenderingSurface mask = state.syncObject.syncObject;
			if (integerGrid) {
				for (int column = firstColumn; column <= lastColumn; column++) {
					left = (int)(matrix.TX + column * tileWidth + 0.5) - bounds.X1;
					if (left + tile.Bounds.Width < 0 || left >= bounds.Width) {
						continue;
					}
					int sourceX;
					int destX;
					int copyWidth;
					if (left < 0) {
						sourceX = -left;
						destX = 0;
						copyWidth = tile.Bounds.Width + left;
					}
					else {
						sourceX = 0;
						destX = left;
						copyWidth = tile.Bounds.Width;
					}
					if (destX + copyWidth > bounds.Width) {
						copyWidth = bounds.Width - destX;
					}
					for (int row = firstRow; row <= lastRow; row++) {
						top = (int)(matrix.TY + row * tileHeight + 0.5) - bounds.Y1;
						if (top + tile.Bounds.Height < 0 || top >= bounds.Height) {
							continue;
						}
						int sourceY;
						int destY;
						int copyHeight;
						if (top < 0) {
							sourceY = -top;
							destY = 0;
							copyHeight = tile.Bounds.Height - sourceY;
						}
						else {
							sourceY = 0;
							destY = top;
							copyHeight = tile.Bounds.Height;
						}
						if (destY + copyHeight > bounds.Height) {
							copyHeight = bounds.Height - destY;
						}
						tileDraw.CopyCommand(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
					}
				}
			}
			else {
				for (int column = firstColumn; column <= lastColumn; column++) {
					for (int row = firstRow; row <= lastRow; row++) {
						double x = column * pattern.XStep;
						double y = row * pattern.YStep;
						matrix.TransformPoint(ref x, ref y);
						left = (int)(x + offsetX + 0.5) - bounds.X1;
						if (left + tile.Width < 0 || left >= bounds.Width) {
							continue;
						}
						top = (int)(y + offsetY + 0.5) - bounds.Y1;
						if (top + tile.Height < 0 || top >= bounds.Height) {
							continue;
						}
						int sourceX;
						int destX;
						int copyWidth;
						if (left < 0) {
							sourceX = -left;
							destX = 0;
							copyWidth = tile.Width + left;
						}
						else {
							sourceX = 0;
							destX = left;
							copyWidth = tile.Width;
						}
						if (destX + copyWidth > bounds.Width) {
							copyWidth = bounds.Width - destX;
						}
						int sourceY;
						int destY;
						int copyHeight;
						if (top < 0) {
							sourceY = -top;
							destY = 0;
							copyHeight = tile.Height - sourceY;
						}
						else {
							sourceY = 0;
							destY = top;
							copyHeight = tile.Height;
						}
						if (destY + copyHeight > bounds.Height) {
							copyHeight = bounds.Height - destY;
						}
						tileDraw.CopyCommand(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
					}
				}
			}
			if (mask != null) {
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}
			CopyCommand(target, 0, 0, target.Width, target.Height, bounds.X1, bounds.Y1, mask, 0);
		}

		/// <summary>
		/// Passed to surface.Attach on each draw call to get the renderer.
		/// </summary>
		private int rendererKind;

		/// <summary>
		/// Each newly created mask surface is bound to this page.
		/// </summary>
		private int pageIndex;

		private object tag;

		/// <summary>
		/// The transform read by path and image drawing; it is rebuilt from baseTransform by
		/// SaveTextFile.
		/// </summary>
		private PdfMatrix transform;

		private PdfMatrix baseTransform;

		private PdfMatrix patternTransform;

		/// <summary>
		/// Never empty: the constructor pushes the bottom state, and Attach never pops it.
		/// </summary>
		private Stack<VectorService> states;

		private BookmarkDesigner[] blenders;

		/// <summary>
		/// Settings for each filler call, shared across calls; the draw methods set or reset each
		/// field they use.
		/// </summary>
		private WindowProvider fillContext;

		private ClientService clipMask;

		private SelectionCollection edgeList;

		private FileScope edgeScope;

		private XmlFileOptions segments;

		private WindowQueue edges;

		private FileEventArgs flattener;

		private DiskCollection rasterizer;

		private ProjectProvider filler;

		/// <summary>
		/// Mask surfaces grouped by size: Attach returns masks to it, and BatchBuildForm takes them
		/// back out.
		/// </summary>
		private OutlineManager maskPool;

		private PdfRenderingSurface surface;
	}
}
