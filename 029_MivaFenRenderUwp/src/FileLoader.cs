/*
 * Rasterises paths, clip masks, images and tiled patterns onto a `PdfRenderingSurface` and keeps a
 * stack of graphics states around those draws. The constructor builds one shared pipeline of
 * storages, a path builder, a rasterizer and a scanline renderer. Every drawing method reuses that
 * pipeline and the shared `paintSettings`, so calls must not interleave. Each draw reads the top
 * of `stateStack` for its clip bounds, its clip mask and the blend-mode index into `blendModes`.
 * Pattern tiling builds a second `FileLoader` over a scratch surface, copies tiles into it, then
 * composites the result back through `DisposePath`.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class FileLoader
	{
		#region  Private Props

		/// <summary>
		/// Passed to `surface.ListVector` whenever a draw asks the surface for its pixel pool.
		/// </summary>
		private int rendererMode;
		/// <summary>
		/// Passed to `BuildTemplate` for the main surface, for each newly created mask layer and
		/// for nested pattern loaders.
		/// </summary>
		private int surfaceMode;
		private object tag;
		/// <summary>
		/// The composed transform used by strokes, fills and images. It is rebuilt only by
		/// `ViewRegistry`, so changing `pageTransform` has no effect until `ViewRegistry` is called
		/// again.
		/// </summary>
		private PdfMatrix currentTransform;
		private PdfMatrix pageTransform;
		/// <summary>
		/// Used only as the base of the tiling transform in `SaveDirectory` and `FindXmlFile`.
		/// </summary>
		private PdfMatrix patternTransform;
		/// <summary>
		/// Graphics-state stack. The bottom entry is pushed by the constructor and `ListVector`
		/// never pops it, so `Peek` always has an entry.
		/// </summary>
		private Stack<BookmarkTable> stateStack;
		/// <summary>
		/// Indexed by `(int)` of the top state's `PdfBlendMode`, so that enum value must lie in
		/// 0..15.
		/// </summary>
		private RegistryLayout[] blendModes;

		/// <summary>
		/// One settings object shared by all draws. Each draw overwrites `filterHeader` and
		/// `lineID`, and the image and fill paths reset `managerCollection` to false after use so
		/// later draws do not inherit it.
		/// </summary>
		private DeploymentEventArgs paintSettings;
		private ReferenceSettings maskAdapter;
		private DeploymentOptions cellStorage;
		private PackageService scanlineStorage;
		private AspectScope vertexStorage;
		private ActivatorStack pathStorage;
		private DirectorySite pathBuilder;
		private DatabaseResolver rasterizer;
		private FunctionSite scanlineRenderer;
		/// <summary>
		/// Holds group and mask surfaces: `ListStream` requests layers from it by size, and
		/// `ListVector` hands popped group surfaces back through `CloseEmulator`.
		/// </summary>
		private DirectoryStream maskPool;

		private PdfRenderingSurface surface;
		#endregion

		#region Constructor

		/// <summary>
		/// Wires the pipeline in dependency order: `cellStorage` feeds `scanlineStorage`, which
		/// feeds `rasterizer`, and `vertexStorage` feeds `pathBuilder`. `lookupTable` goes only to
		/// the scanline renderer.
		/// </summary>
		internal FileLoader(PdfRenderingSurface surface, int rendererMode, int surfaceMode, int[] lookupTable)
		{
			this.surface = surface;
			this.rendererMode = rendererMode;
			this.surfaceMode = surfaceMode;

			currentTransform = new PdfMatrix();
			pageTransform = new PdfMatrix();
			patternTransform = new PdfMatrix();

			paintSettings = new DeploymentEventArgs();
			cellStorage = new DeploymentOptions();
			scanlineStorage = new PackageService(cellStorage);
			vertexStorage = new AspectScope();
			pathStorage = new ActivatorStack();
			pathBuilder = new DirectorySite(1.0, vertexStorage);
			rasterizer = new DatabaseResolver(scanlineStorage);
			scanlineRenderer = new FunctionSite(lookupTable);
			maskAdapter = new ReferenceSettings();
			maskPool = new DirectoryStream();

			stateStack = new Stack<BookmarkTable>();

			surface.BuildTemplate(surfaceMode);

			// The initial clip takes the full surface bounds for both its boxes, so an unclipped
			// draw is limited only by the surface.
			var clip = new EditorDesigner();
			clip.filterSet = new BoundingBox(surface.Bounds);
			clip.parentLine = new BoundingBox(surface.Bounds);

			var laneData = new BookmarkTable();
			laneData.childLock = clip;

			stateStack.Push(laneData);

			// Slots 13, 14 and 15 hold the same type as slot 0.
			blendModes = new RegistryLayout[16];

			blendModes[0] = new StoreFactory();
			blendModes[1] = new PluginToken();
			blendModes[2] = new Dialog();
			blendModes[3] = new OutlineResolver();
			blendModes[4] = new TextFileQueue();
			blendModes[5] = new CommandAttribute();
			blendModes[6] = new SolutionEditor();
			blendModes[7] = new ConditionScope();
			blendModes[8] = new DriveProvider();
			blendModes[9] = new ResourceConverter();
			blendModes[10] = new StoreQueue();
			blendModes[11] = new StreamFactory();
			blendModes[12] = new XmlFileScope();
			blendModes[13] = new StoreFactory();
			blendModes[14] = new StoreFactory();
			blendModes[15] = new StoreFactory();
		}

		#endregion

		#region  Public Props

		internal object CleanXmlFile
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		internal PdfMatrix GenerateAddin
		{
			get
			{
				return pageTransform;
			}
		}

		internal PdfRenderingSurface RegisterAssistant
		{
			get
			{
				return surface;
			}
		}
		#endregion

		#region  Methods

		/// <summary>
		/// Returns the clip mask of the current state. It is null when no clip mask is active,
		/// which the draw methods test before attaching `maskAdapter`.
		/// </summary>
		internal IMaskRenderingSurface CheckNode()
		{
			var laneData = stateStack.Peek();
			return laneData.childLock.childLock;
		}

		/// <summary>
		/// Rebuilds `currentTransform` in place from `pageTransform` combined with `t`. Because the
		/// object is updated in place, anything already holding `currentTransform` sees the new
		/// value.
		/// </summary>
		internal void ViewRegistry(PdfMatrix t)
		{
			currentTransform.UpdateFrom(pageTransform);
			currentTransform.Multiply(t);
		}

		/// <summary>
		/// Copies `t`, so later changes to the caller's matrix do not affect the page transform.
		/// </summary>
		internal void ViewPartition(PdfMatrix t)
		{
			pageTransform = new PdfMatrix(t);
		}

		internal void JoinTextFile(PdfMatrix t)
		{
			patternTransform = new PdfMatrix(t);
		}

		/// <summary>
		/// Writes the left and top of the current clip into `x0` and `y0`, but its width and height
		/// into `x1` and `y1`.
		/// </summary>
		internal void DisableActivator(ref int x0, ref int y0, ref int x1, ref int y1)
		{
			var laneData = stateStack.Peek();

			x0 = laneData.childLock.parentLine.X1;
			y0 = laneData.childLock.parentLine.Y1;
			x1 = laneData.childLock.parentLine.Width;
			y1 = laneData.childLock.parentLine.Height;
		}

		internal void InsertBitmap(byte r, byte g, byte b, byte a)
		{
			surface.Clear(r, g, b, a);
		}

		/// <summary>
		/// Pushes a copy of the current state tagged with `arg`, so a later `ListVector(arg)` can
		/// unwind back to this point.
		/// </summary>
		internal void AddEmulator(string arg)
		{
			var newData = new BookmarkTable(stateStack.Peek());
			newData.parentLine = arg;

			stateStack.Push(newData);
		}

		/// <summary>
		/// The blend mode is stored per state entry, so it is restored automatically when the state
		/// is popped.
		/// </summary>
		internal void JoinImage(PdfBlendMode mode)
		{
			var laneData = stateStack.Peek();

			laneData.currentUrl = mode;
		}

		internal PdfBlendMode FreeTemplate()
		{
			var laneData = stateStack.Peek();

			return laneData.currentUrl;
		}

		/// <summary>
		/// Restores graphics state. With a tag, it pops until it has popped an entry whose tag
		/// equals `arg` or only the base entry remains. Without a tag, it pops one entry. Nothing
		/// is popped when only the base entry exists.
		/// </summary>
		internal void ListVector(string arg)
		{
			if (stateStack.Count > 1)
			{
				BookmarkTable laneData;

				if (arg != null)
				{
					laneData = stateStack.Pop();

					// Tags are compared with string equality. If no entry matches, the loop stops
					// with the base entry still on the stack, and the last popped entry is the one
					// inspected below.
					while (laneData.parentLine != arg && stateStack.Count > 1)
					{
						laneData = stateStack.Pop();
					}
				}
				else
				{
					laneData = stateStack.Pop();
				}

				if (laneData.childLock.currentUrl != null)
				{
					// Reference comparison: the group surface is released only when the popped
					// state owns a different surface object from the state now on top, so a
					// surface shared with the parent stays alive.
					if ((object) laneData.childLock.currentUrl != (object) stateStack.Peek().childLock.currentUrl)
					{
						var groupSurface = laneData.childLock.currentUrl as PdfRenderingSurface;

						groupSurface.Clear(0);

						maskPool.CloseEmulator(laneData.childLock.currentUrl);
					}
				}

			}
		}

		/// <summary>
		/// Strokes `path` with the current colour. The path is built untransformed and
		/// `currentTransform` is handed to the rasterizer together with the stroke description, so
		/// the stroke width scales with the transform.
		/// </summary>
		internal void AddDomain(GraphicPath path, StrokeContext fill, bool strokeAdjustment, byte[] rgba)
		{
			// Every drawing method begins with these same four calls on the shared storages and
			// rasterizer, because those objects are fields reused by every draw.
			cellStorage.QuotePlugin();
			vertexStorage.QuotePlugin();
			pathStorage.QuotePlugin();
			rasterizer.RegisterAssistant();

			// The transform's expansion is clamped to at least 1.0 before being passed to
			// `SplitCondition`, so a shrinking transform is treated like an unscaled one.
			var scale = currentTransform.Expansion;

			if (scale < 1.0)
			{
				scale = 1.0;
			}

			pathBuilder.SplitCondition(scale);
			pathBuilder.ViewRegistry(path, false, pathStorage);

			var laneData = stateStack.Peek();

			rasterizer.CheckNode(laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.X2, laneData.childLock.parentLine.Y2);
			// The value returned here is kept as `opacity` and later passed to `ConnectView`.
			var opacity = rasterizer.LoadPackage(pathBuilder, fill, currentTransform, 1.0, false, strokeAdjustment);

			// Packs the RGBA bytes as ARGB in an int. For example, {255, 0, 0, 128} gives
			// 0x80FF0000. Any alpha of 128 or more makes the int negative, with the same bit
			// pattern.
			var color = (rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];

			var pool = surface.ListVector(rendererMode);

			paintSettings.filterHeader = pool.IncreaseStub(color);
			// The pool takes the blend-mode object for the current state, so the pool must be
			// fetched again for each draw rather than cached with an earlier mode.
			pool.nextReason = blendModes[(int) laneData.currentUrl];

			// When the clip has a mask, `maskAdapter` is bound to it at the clip's origin and
			// size. Otherwise `lineID` is cleared so a mask from an earlier draw is not reused.
			if (laneData.childLock.childLock != null)
			{
				maskAdapter.RegisterConnection(laneData.childLock.childLock, laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.Width, laneData.childLock.parentLine.Height);
				paintSettings.lineID = maskAdapter;
			}
			else
			{
				paintSettings.lineID = null;
			}

			scanlineRenderer.ConnectView(rasterizer, paintSettings, pool, false, opacity);
		}

		/// <summary>
		/// Fills `path` using `mode` as the fill rule. Here the path is transformed by
		/// `currentTransform` while it is built, and the rasterizer receives no separate transform.
		/// </summary>
		internal void DeployIcon(GraphicPath path, PdfFillMode mode, bool hasCompositing, byte[] rgba)
		{
			cellStorage.QuotePlugin();
			vertexStorage.QuotePlugin();
			pathStorage.QuotePlugin();
			rasterizer.RegisterAssistant();

			pathBuilder.SplitCondition(1.0);
			pathBuilder.CheckNode(path, currentTransform, true, pathStorage);

			var laneData = stateStack.Peek();
			rasterizer.CheckNode(laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.X2, laneData.childLock.parentLine.Y2);

			rasterizer.FreeTemplate(pathBuilder, 0);
			rasterizer.GenerateAddin = mode;

			var color = (rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
			var pool = surface.ListVector(rendererMode);

			paintSettings.filterHeader = pool.IncreaseStub(color);
			// Enabled only for this one render call and switched off again at the end of the
			// method.
			paintSettings.managerCollection = hasCompositing;
			pool.nextReason = blendModes[(int) laneData.currentUrl];

			if (laneData.childLock.childLock != null)
			{
				maskAdapter.RegisterConnection(laneData.childLock.childLock, laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.Width, laneData.childLock.parentLine.Height);
				paintSettings.lineID = maskAdapter;
			}
			else
			{
				paintSettings.lineID = null;
			}

			scanlineRenderer.ConnectView(rasterizer, paintSettings, pool, false, 1.0);
			paintSettings.managerCollection = false;
		}

		/// <summary>
		/// Renders a clip path into a mask layer and combines it into the current clip with
		/// `DisposeOutline`. A non-null `fill` means a stroked clip: its path is built
		/// untransformed and `LoadPackage` receives `currentTransform`. A null `fill` means a
		/// filled clip, built transformed and using `mode`.
		/// </summary>
		internal void ListStream(GraphicPath path, StrokeContext fill, PdfFillMode mode, bool combine)
		{
			cellStorage.QuotePlugin();
			vertexStorage.QuotePlugin();
			pathStorage.QuotePlugin();
			rasterizer.RegisterAssistant();

			pathBuilder.SplitCondition(1.0);

			if (fill != null)
			{
				pathBuilder.CheckNode(path, new PdfMatrix(), false, pathStorage);
			}
			else
			{
				pathBuilder.CheckNode(path, currentTransform, true, pathStorage);
			}

			var laneData = stateStack.Peek();

			// When the clip's `nextReason` flag and `combine` are both set, the rasterizer box is
			// ±999999 instead of the clip rectangle, the layer is not clamped to the clip, and the
			// clip mask is not applied.
			if (laneData.childLock.nextReason && combine)
			{
				rasterizer.CheckNode(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				rasterizer.CheckNode(laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.X2, laneData.childLock.parentLine.Y2);
			}

			var opacity = 1.0;

			if (fill != null)
			{
				// Width scaling for the stroke is taken from `|M11|`, and from `|M12|` when `M11`
				// is almost zero. For example, a 90° rotation with scale 2 has `M11` = 0 and `M12`
				// = ±2, which gives 2.
				var fillScaling = System.Math.Abs(currentTransform.M11);

				if (fillScaling < 0.0001)
				{
					fillScaling = System.Math.Abs(currentTransform.M12);
				}

				opacity = rasterizer.LoadPackage(pathBuilder, fill, currentTransform, fillScaling, false, false);
			}
			else
			{
				rasterizer.FreeTemplate(pathBuilder, 0);
				rasterizer.GenerateAddin = mode;
			}

			IMaskRenderingSurface layer = null;

			BoundingBox limits;

			// When the rasterizer has coverage, the layer rectangle comes from its bounds, with
			// the far edges moved out by one. With no coverage, `limits` stays a default box and
			// the emptiness test below decides whether a layer is made.
			if (rasterizer.generatorCollection.TestProcess)
			{
				limits = new BoundingBox(rasterizer.generatorCollection.nextName, rasterizer.generatorCollection.nextReason, rasterizer.generatorCollection.optionsCache + 1, rasterizer.generatorCollection.managerCollection + 1);
			}
			else
			{
				limits = new BoundingBox();
			}

			// Only the far edges are clamped to the current clip, and only in the non-combining
			// case.
			if (!(laneData.childLock.nextReason && combine))
			{
				if (limits.X2 > laneData.childLock.parentLine.X2) limits.X2 = laneData.childLock.parentLine.X2;
				if (limits.Y2 > laneData.childLock.parentLine.Y2) limits.Y2 = laneData.childLock.parentLine.Y2;
			}

			// An empty rectangle skips rendering, and `DisposeOutline` then receives a null layer.
			if (limits.X2 > limits.X1 && limits.Y2 > limits.Y1)
			{
				// A pooled layer of matching size is preferred. Only when the pool returns null is
				// a new sub-surface created from the main surface and initialised with
				// `surfaceMode`. A reused layer gets its `MaskBounds` moved to `limits`.
				layer = maskPool.ConnectView(limits.Width, limits.Height);

				if (layer == null)
				{
					layer = surface.JoinTextFile(limits.X1, limits.Y1, limits.Width, limits.Height);

					(layer as PdfRenderingSurface).BuildTemplate(surfaceMode);
				}
				else
				{
					layer.MaskBounds.X1 = limits.X1;
					layer.MaskBounds.Y1 = limits.Y1;
					layer.MaskBounds.X2 = limits.X2;
					layer.MaskBounds.Y2 = limits.Y2;
				}

				var renderer = layer.GetMaskRenderer() as StreamStack;

				// The current clip mask is applied only outside the combining case, matching the
				// choice of rasterizer box above.
				if (laneData.childLock.childLock != null && (!laneData.childLock.nextReason || !combine))
				{
					maskAdapter.RegisterConnection(laneData.childLock.childLock, laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.Width, laneData.childLock.parentLine.Height);
					paintSettings.lineID = maskAdapter;
				}
				else
				{
					paintSettings.lineID = null;
				}

				scanlineRenderer.ConnectView(rasterizer, paintSettings, renderer, false, opacity);
			}

			// Called even when no layer was produced, passing the null layer and the computed
			// `limits`.
			laneData.childLock.DisposeOutline(layer, limits, combine);
		}

		/// <summary>
		/// Intersects the current clip with a rectangle given as left, top, width and height. For
		/// example, (10, 20, 30, 40) becomes the box from 10,20 to 40,60 before the intersection.
		/// </summary>
		internal void UpdateControl(int l, int t, int r, int b)
		{
			var laneData = stateStack.Peek();
			var clip = new BoundingBox(l, t, l + r, t + b);

			clip = BoundingBox.Intersect(clip, laneData.childLock.parentLine);
			IMaskRenderingSurface container = null;

			if (laneData.childLock.currentUrl != null)
			{
				// When the current state has a group surface, it supplies a container for the
				// intersected rectangle. Otherwise the clip gets a null container.
				container = laneData.childLock.currentUrl.Extract(clip);
			}

			laneData.childLock.DisposeOutline(container, clip, false);
		}

		/// <summary>
		/// Hands `container` to the current clip entry.
		/// </summary>
		internal void CleanSymbol(IMaskRenderingSurface container)
		{
			var laneData = stateStack.Peek();
			laneData.childLock.RegisterConnection(container);
		}

		/// <summary>
		/// Draws a prepared image template, and an optional mask template, over the unit square
		/// mapped by `currentTransform`. Each template gets the inverse of `currentTransform`
		/// combined with a 1/width, 1/height scale, so device pixels map back to image pixels.
		/// </summary>
		internal void RemoveBuilder(BitmapHelper template, BitmapHelper mask, bool hasCompositing)
		{
			var shading = new PdfMatrix(currentTransform);
			shading.Multiply(PdfMatrix.ScaledMatrix(1.0 / template.UpdateControl.Width, 1.0 / template.UpdateControl.Height));
			shading.Invert();
			template.ListStream = new MemoryHelper(shading);

			if (mask != null)
			{
				var maskShading = new PdfMatrix(currentTransform);
				maskShading.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.UpdateControl.Width, 1.0 / mask.UpdateControl.Height));
				maskShading.Invert();
				mask.ListStream = new MemoryHelper(maskShading);
				mask.DeployIcon();
			}

			cellStorage.QuotePlugin();
			vertexStorage.QuotePlugin();
			pathStorage.QuotePlugin();
			rasterizer.RegisterAssistant();

			pathBuilder.SplitCondition(1.0);
			// The unit square 0,0 to 1,1, transformed by `currentTransform`, is the image's
			// footprint on the page.
			GraphicPath path = new DeviceSettings(new double[] { 0, 0, 1, 1 });
			pathBuilder.CheckNode(path, currentTransform, false, pathStorage);

			var laneData = stateStack.Peek();
			rasterizer.CheckNode(laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.X2, laneData.childLock.parentLine.Y2);

			rasterizer.FreeTemplate(pathBuilder, 0);
			var pool = surface.ListVector(rendererMode);
			paintSettings.filterHeader = pool.IncreaseStub(0);
			pool.nextReason = blendModes[(int) laneData.currentUrl];

			if (laneData.childLock.childLock != null)
			{
				maskAdapter.RegisterConnection(laneData.childLock.childLock, laneData.childLock.parentLine.X1, laneData.childLock.parentLine.Y1, laneData.childLock.parentLine.Width, laneData.childLock.parentLine.Height);
				paintSettings.lineID = maskAdapter;
			}
			else
			{
				paintSettings.lineID = null;
			}

			// On a 1×1 target surface, a `ViewTable` template has every RGB triple in its first
			// strip replaced by the strip's average colour. For example, pixels (10, 20, 30) and
			// (30, 40, 50) both become (20, 30, 40).
			if (surface.Width == 1 && surface.Height == 1)
			{
				if (template is ViewTable)
				{
					var data = (template.UpdateControl.ImageStream as PdfImageStream).Strips[0];
					int r = 0, g = 0, b = 0;

					for (var x = 0; x < data.Length; x += 3)
					{
						r += data[x];
						g += data[x + 1];
						b += data[x + 2];
					}

					// Integer division truncates each channel average.
					r /= data.Length / 3;
					g /= data.Length / 3;
					b /= data.Length / 3;

					for (var x = 0; x < data.Length; x += 3)
					{
						data[x] = (byte) r;
						data[x + 1] = (byte) g;
						data[x + 2] = (byte) b;
					}
				}
			}

			paintSettings.managerCollection = hasCompositing;

			// `CloseEmulator` renders the template through the pool, with the colour from
			// `IncreaseStub(0)` and the blend mode chosen above.
			scanlineRenderer.CloseEmulator(rasterizer, paintSettings, pool, template);
			paintSettings.managerCollection = false;
		}

		/// <summary>
		/// Measures the device-space length of the unit square's bottom and right edges, rounded to
		/// the nearest pixel. For example, a transform scaling x by 200 and y by 100 gives 200 and
		/// 100.
		/// </summary>
		private void LoadPackage(out int width, out int height)
		{
			currentTransform.TransformPoint(0, 0, out var x0, out var y0);
			currentTransform.TransformPoint(1, 0, out var x1, out var y1);
			currentTransform.TransformPoint(1, 1, out var x2, out var y2);

			width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. If the measured device size is no larger than the image in both
		/// directions, the downscaling mode is used, otherwise the upscaling mode. Each mode maps
		/// to its own template type, and an unrecognised mode leaves the template null.
		/// </summary>
		internal void TestDockingPane(PdfVisualImage image, double strokeAlpha, bool hasCompositing, PdfRendererImageOptions options)
		{
			LoadPackage(out var w, out var h);
			BitmapHelper newTemplate = null;

			var mode = PdfRendererImageScalingMode.Bicubic;

			if (w <= image.Width && h <= image.Height)
			{
				mode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				mode = options.OpaqueImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The alpha byte is `strokeAlpha` scaled to 0..255 and rounded. For example,
					// 0.5 gives 128.
					newTemplate = new SelectionList(image, null, (byte) (strokeAlpha * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					newTemplate = new ViewTable(image, null, (byte) (strokeAlpha * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var componentInfo = new ComponentInfo();
					componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
					newTemplate = new DockingPaneScope(image, null, componentInfo, (byte) (strokeAlpha * 0xff + 0.5));
					break;
			}

			RemoveBuilder(newTemplate, null, hasCompositing);
		}

		/// <summary>
		/// Draws an image with a soft or stencil mask. A mask with 1 or 8 bits per component gets a
		/// mask template; any other depth leaves `outlineTemplate` null. The mask uses its
		/// interpolating template when downscaling or when it asks for interpolation.
		/// </summary>
		internal void DisableConfig(PdfVisualImage image, double strokeAlpha, bool hasCompositing, PdfRendererImageOptions options)
		{
			LoadPackage(out var w, out var h);
			BitmapHelper newTemplate = null;
			BitmapHelper outlineTemplate = null;

			if (image.Mask != null)
			{
				var colorInfo = image.Mask.BitsPerComponent;

				switch (colorInfo)
				{
					case 1:
						// The 1-bit mask palette as eight bytes.
						var maskPalette = new byte[] { 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff, 0xff };

						if ((w <= image.Mask.Width && h <= image.Mask.Height) || image.Mask.Interpolate)
						{
							var componentInfo = new ComponentInfo();
							componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
							outlineTemplate = new PartitionType(image.Mask, null, componentInfo, maskPalette, (byte) (strokeAlpha * 0xff + 0.5));
						}
						else
						{
							outlineTemplate = new PathToken(image.Mask, null, maskPalette, (byte) (strokeAlpha * 0xff + 0.5));
						}

						break;
					case 8:
						if ((w <= image.Mask.Width && h <= image.Mask.Height) || image.Mask.Interpolate)
						{
							var componentInfo = new ComponentInfo();
							componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
							outlineTemplate = new DeviceScope(image.Mask, null, componentInfo, (byte) (strokeAlpha * 0xff + 0.5));
						}
						else
						{
							outlineTemplate = new SolutionInfo(image.Mask, null, (byte) (strokeAlpha * 0xff + 0.5));
						}

						break;
				}
			}

			var mode = PdfRendererImageScalingMode.Bicubic;

			if (w <= image.Width && h <= image.Height)
			{
				mode = options.TransparentImageDownscalingMode;
			}
			else
			{
				mode = options.TransparentImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					newTemplate = new ProcessProvider(image, null, (byte) (strokeAlpha * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					// The bilinear and bicubic templates receive the mask template directly. The
					// nearest-neighbour template does not, but the mask is still passed to
					// `RemoveBuilder`.
					newTemplate = new PaneInfo(image, null, (byte) (strokeAlpha * 0xff + 0.5), outlineTemplate);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var componentInfo = new ComponentInfo();
					componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
					newTemplate = new ToolboxResolver(image, null, componentInfo, (byte) (strokeAlpha * 0xff + 0.5), outlineTemplate);
					break;
			}

			RemoveBuilder(newTemplate, outlineTemplate, hasCompositing);
		}

		/// <summary>
		/// Draws an image using the indexed-image scaling modes from `options`, with non-palette
		/// template types.
		/// </summary>
		internal void DeleteWindow(PdfVisualImage image, double strokeAlpha, bool hasCompositing, PdfRendererImageOptions options)
		{
			LoadPackage(out var w, out var h);
			BitmapHelper newTemplate = null;

			var mode = PdfRendererImageScalingMode.Bicubic;

			if (w <= image.Width && h <= image.Height)
			{
				mode = options.IndexedImageDownscalingMode;
			}
			else
			{
				mode = options.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					newTemplate = new SolutionInfo(image, null, (byte) (strokeAlpha * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					newTemplate = new EditorDictionary(image, null, (byte) (strokeAlpha * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var componentInfo = new ComponentInfo();
					componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
					newTemplate = new DeviceScope(image, null, componentInfo, (byte) (strokeAlpha * 0xff + 0.5));
					break;
			}

			RemoveBuilder(newTemplate, null, hasCompositing);
		}

		/// <summary>
		/// Draws a palette image. `palette` is forwarded unchanged to the chosen template, and
		/// `opacity` becomes its alpha byte.
		/// </summary>
		internal void ChangeNode(PdfVisualImage image, byte[] palette, double opacity, bool hasCompositing, PdfRendererImageOptions options)
		{
			LoadPackage(out var w, out var h);
			BitmapHelper newTemplate = null;

			var mode = PdfRendererImageScalingMode.Bicubic;

			if (w <= image.Width && h <= image.Height)
			{
				mode = options.IndexedImageDownscalingMode;
			}
			else
			{
				mode = options.IndexedImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					newTemplate = new PathToken(image, null, palette, (byte) (opacity * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					newTemplate = new SymbolQueue(image, null, palette, (byte) (opacity * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var componentInfo = new ComponentInfo();
					componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
					newTemplate = new PartitionType(image, null, componentInfo, palette, (byte) (opacity * 0xff + 0.5));
					break;
			}

			RemoveBuilder(newTemplate, null, hasCompositing);
		}

		/// <summary>
		/// The same as `ChangeNode` but driven by the black-and-white scaling modes, with its own
		/// bicubic template type.
		/// </summary>
		internal void DeleteTemplate(PdfVisualImage image, byte[] palette, double opacity, bool hasCompositing, PdfRendererImageOptions options)
		{
			LoadPackage(out var w, out var h);
			BitmapHelper newTemplate = null;

			var mode = PdfRendererImageScalingMode.Bicubic;

			if (w <= image.Width && h <= image.Height)
			{
				mode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				mode = options.BlackWhiteImageUpscalingMode;
			}

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					newTemplate = new PathToken(image, null, palette, (byte) (opacity * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					newTemplate = new SymbolQueue(image, null, palette, (byte) (opacity * 0xff + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					var componentInfo = new ComponentInfo();
					componentInfo.BatchBuildBitmap(new ActivatorDictionary(), true);
					newTemplate = new ResourceTable(image, null, componentInfo, palette, (byte) (opacity * 0xff + 0.5));
					break;
			}

			RemoveBuilder(newTemplate, null, hasCompositing);
		}

		/// <summary>
		/// Copies all of `source`, starting at its own bounds origin, onto this surface at `x`,
		/// `y`, with no mask.
		/// </summary>
		internal void DisposePath(PdfRenderingSurface source, int x, int y)
		{
			DisposePath(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, x, y, null, 0);
		}

		/// <summary>
		/// Copies a `w`×`h` region of `source` at `x`, `y` to `dx`, `dy` through this surface's
		/// pool, using the current blend mode and optional `mask`. `override_sa` is forwarded
		/// unchanged.
		/// </summary>
		internal void DisposePath(PdfRenderingSurface source, int x, int y, int w, int h, int dx, int dy, IMaskRenderingSurface mask, int override_sa)
		{
			var pool = surface.ListVector(rendererMode);
			var laneData = stateStack.Peek();

			pool.nextReason = blendModes[(int) laneData.currentUrl];
			pool.DetachActivator(source, x, y, w, h, dx, dy, mask, override_sa);
		}

		/// <summary>
		/// Tiles a pattern across the current clip rectangle. The tiles go onto a scratch surface
		/// the size of the clip, which is then composited back at the clip origin. Nothing is drawn
		/// when the clip has zero width or height.
		/// </summary>
		internal void SaveDirectory(GraphicPattern pattern, double opacity)
		{
			var laneData = stateStack.Peek();

			if (laneData.childLock.parentLine.Width == 0 || laneData.childLock.parentLine.Height == 0) return;

			var outline = laneData.childLock.parentLine;

			var tile = pattern.Tile;
			var transform = new PdfMatrix(patternTransform);
			transform.Multiply(pattern.Matrix);

			// A pattern counts as aligned when its box is exactly one step cell at the origin and
			// the transform is a pure scale or a 90° rotation. In that case tile positions are
			// computed directly in device pixels.
			var aligned = pattern.Bbox[0] == 0d &&
			              pattern.Bbox[1] == 0d &&
			              pattern.Bbox[2] == pattern.XStep &&
			              pattern.Bbox[3] == pattern.YStep &&
			              (transform.IsScaled() || transform.Is90Rotated());

			var patternArea = transform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var subSurfaceWidth = patternArea[2] - patternArea[0];
			var subSurfaceHeight = patternArea[3] - patternArea[1];

			// Whole-pixel tile steps are used only for the aligned range adjustment. A step under
			// one pixel becomes 1, which avoids dividing by zero.
			var stepX = (int) subSurfaceWidth;
			var stepY = (int) subSurfaceHeight;

			if (stepX == 0) stepX = 1;
			if (stepY == 0) stepY = 1;

			var itransform = new PdfMatrix(transform);
			itransform.Invert();

			var corners = itransform.TransformRectangle(outline.X1, outline.Y1, outline.X2, outline.Y2);

			// The clip corners are mapped into pattern space, and the tile index range is widened
			// by one box so any tile touching the clip is visited. For example, corners 25..95
			// with a box of 0..10 and `XStep` 10 give x1 = floor(15/10) = 1 and x2 = ceil(9.5) =
			// 10.
			var x1 = (int) System.Math.Floor((corners[0] - pattern.Bbox[2]) / pattern.XStep);
			var x2 = (int) System.Math.Ceiling((corners[2] - pattern.Bbox[0]) / pattern.XStep);
			var y1 = (int) System.Math.Floor((corners[1] - pattern.Bbox[3]) / pattern.YStep);
			var y2 = (int) System.Math.Ceiling((corners[3] - pattern.Bbox[1]) / pattern.YStep);

			if (aligned)
			{
				var iOffsetX = (int) (transform.TX + 0.5);
				var iOffsetY = (int) (transform.TY + 0.5);

				// Integer division truncates toward zero, and the decrement turns that into floor
				// for negative values. For example, (5 − 20) / 10 gives −1, then −2. An exact
				// multiple also gets decremented, which only adds a tile that the loop then skips.
				var p1 = (outline.X1 - iOffsetX) / stepX;

				if (outline.X1 < iOffsetX) p1--;

				if (p1 < x1) x1 = p1;

				var p2 = (outline.X2 - iOffsetX) / stepX;

				if (outline.X2 <= iOffsetX) p2--;

				if (p2 > x2) x2 = p2;

				var q1 = (outline.Y1 - iOffsetY) / stepY;

				if (outline.Y1 < iOffsetY) q1--;

				if (q1 < y1) y1 = q1;

				var q2 = (outline.Y2 - iOffsetY) / stepY;

				if (outline.Y2 <= iOffsetY) q2--;

				if (q2 > y2) y2 = q2;
			}

			var xTransOffset = patternArea[0] - transform.TX;
			var yTransOffset = patternArea[1] - transform.TY;

			// The scratch surface has the clip's size, and the nested loader draws onto it with no
			// clip offset, so tile offsets below are taken relative to the clip origin.
			var paternSurface = surface.CreateCompatibleSurface(0, 0, outline.Width, outline.Height);
			var emulator = new FileLoader(paternSurface, rendererMode, surfaceMode, scanlineRenderer.parentLine);

			// A non-zero `ArgbFill` recolours the opaque pixels of the tile before copying.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first tile starts to the right of the clip's left or top edge, one more tile
			// is added before it. For example, `TX` 0, x1 1, step 10 and `outline.X1` 5 gives an
			// offset of 5, so x1 becomes 0.
			if ((int) (transform.TX + (x1 * subSurfaceWidth) + 0.5) - outline.X1 > 0) x1--;
			if ((int) (transform.TY + (y1 * subSurfaceHeight) + 0.5) - outline.Y1 > 0) y1--;

			var mask = laneData.childLock.childLock;

			if (aligned)
			{
				for (var x = x1; x <= x2; x++)
				{
					var xStepOffset = (int) (transform.TX + (x * subSurfaceWidth) + 0.5) - outline.X1;

					// Tiles entirely left of or beyond the scratch surface are skipped.
					if ((xStepOffset + tile.Bounds.Width < 0) || (xStepOffset >= outline.Width)) continue;

					int rx, dx, cw;

					// A tile starting left of the surface is cropped from its left side. For
					// example, an offset of −3 with a width of 10 gives rx = 3, dx = 0 and cw = 7.
					// The copy width is then cut at the surface's right edge.
					if (xStepOffset < 0)
					{
						rx = -xStepOffset;
						dx = 0;
						cw = tile.Bounds.Width + xStepOffset;
					}
					else
					{
						rx = 0;
						dx = xStepOffset;
						cw = tile.Bounds.Width;
					}

					if (dx + cw > outline.Width) cw = outline.Width - dx;

					for (var y = y1; y <= y2; y++)
					{
						var yStepOffset = (int) (transform.TY + (y*subSurfaceHeight) + 0.5) - outline.Y1;

						if ((yStepOffset + tile.Bounds.Height < 0) || (yStepOffset >= outline.Height)) continue;

						int ry, dy, ch;

						if (yStepOffset < 0)
						{
							ry = -yStepOffset;
							dy = 0;
							ch = tile.Bounds.Height - ry;
						}
						else
						{
							ry = 0;
							dy = yStepOffset;
							ch = tile.Bounds.Height;
						}

						if (dy + ch > outline.Height) ch = outline.Height - dy;

						emulator.DisposePath(tile, rx, ry, cw, ch, dx, dy, null, 0);
					}
				}
			}
			else
			{
				// Non-aligned tiling maps each step origin through `transform`. `xTransOffset` and
				// `yTransOffset` shift from that origin to the corner of the transformed box,
				// because the tile image covers `patternArea`.
				for (var x = x1; x <= x2; x++)
				for (var y = y1; y <= y2; y++)
				{
					var ox = (double) x*pattern.XStep;
					var oy = (double) y*pattern.YStep;

					transform.TransformPoint(ref ox, ref oy);

					int rx, dx;
					var xStepOffset = (int) (ox + xTransOffset + 0.5) - outline.X1;

					if (xStepOffset + pattern.Tile.Width < 0) continue;
					if (xStepOffset >= outline.Width) continue;

					var yStepOffset = (int) (oy + yTransOffset + 0.5) - outline.Y1;

					if (yStepOffset + pattern.Tile.Height < 0) continue;
					if (yStepOffset >= outline.Height) continue;

					int ry, dy;
					if (xStepOffset < 0)
					{
						rx = -xStepOffset;
						dx = 0;
					}
					else
					{
						rx = 0;
						dx = xStepOffset;
					}

					// The copy width is what remains of the tile after cropping `rx` columns,
					// trimmed again at the surface's right edge. The height is handled the same
					// way.
					var cw = pattern.Tile.Width - rx;

					if (dx + cw > outline.Width) cw = outline.Width - dx;

					if (yStepOffset < 0)
					{
						ry = -yStepOffset;
						dy = 0;
					}
					else
					{
						ry = 0;
						dy = yStepOffset;
					}

					var ch = pattern.Tile.Height - ry;

					if (dy + ch > outline.Height) ch = outline.Height - dy;

					emulator.DisposePath(tile, rx, ry, cw, ch, dx, dy, null, 0);
				}
			}

			// Opacity is applied only when the clip carries a mask: the mask goes through `Merge`
			// and then `Adjust` with the opacity byte. Without a mask, the composite below ignores
			// `opacity`.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte) (0xff * opacity + 0.5));
			}

			// Composites the whole scratch surface at the clip's top-left, through the current
			// blend mode.
			DisposePath(paternSurface, 0, 0, paternSurface.Width, paternSurface.Height, outline.X1, outline.Y1, mask, 0);
		}

		/// <summary>
		/// The same tiling as `SaveDirectory`, except the clip corners are mapped from 0,0 rather
		/// than from the clip's top-left. The tile range therefore starts from the page origin, and
		/// tiles that fall outside the surface are skipped in the loops.
		/// </summary>
		internal void FindXmlFile(GraphicPattern pattern, double opacity)
		{
			var laneData = stateStack.Peek();

			if (laneData.childLock.parentLine.Width == 0 || laneData.childLock.parentLine.Height == 0) return;

			var outline = laneData.childLock.parentLine;

			var tile = pattern.Tile;
			var transform = new PdfMatrix(patternTransform);
			transform.Multiply(pattern.Matrix);

			var aligned = pattern.Bbox[0] == 0d &&
			              pattern.Bbox[1] == 0d &&
			              pattern.Bbox[2] == pattern.XStep &&
			              pattern.Bbox[3] == pattern.YStep &&
			              (transform.IsScaled() || transform.Is90Rotated());

			var patternArea = transform.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			var subSurfaceWidth = patternArea[2] - patternArea[0];
			var subSurfaceHeight = patternArea[3] - patternArea[1];

			var stepX = (int) subSurfaceWidth;
			var stepY = (int) subSurfaceHeight;

			if (stepX == 0) stepX = 1;
			if (stepY == 0) stepY = 1;

			var itransform = new PdfMatrix(transform);
			itransform.Invert();

			var corners = itransform.TransformRectangle(0, 0, outline.X2, outline.Y2);
			var x1 = (int) System.Math.Floor((corners[0] - pattern.Bbox[2]) / pattern.XStep);
			var x2 = (int) System.Math.Ceiling((corners[2] - pattern.Bbox[0]) / pattern.XStep);
			var y1 = (int) System.Math.Floor((corners[1] - pattern.Bbox[3]) / pattern.YStep);
			var y2 = (int) System.Math.Ceiling((corners[3] - pattern.Bbox[1]) / pattern.YStep);

			if (aligned)
			{
				var iOffsetX = (int) (transform.TX + 0.5);
				var iOffsetY = (int) (transform.TY + 0.5);

				var p1 = (outline.X1 - iOffsetX) / stepX;

				if (outline.X1 < iOffsetX) p1--;

				if (p1 < x1) x1 = p1;

				var p2 = (outline.X2 - iOffsetX) / stepX;

				if (outline.X2 <= iOffsetX) p2--;

				if (p2 > x2) x2 = p2;

				var q1 = (outline.Y1 - iOffsetY) / stepY;

				if (outline.Y1 < iOffsetY) q1--;

				if (q1 < y1) y1 = q1;

				var q2 = (outline.Y2 - iOffsetY) / stepY;

				if (outline.Y2 <= iOffsetY) q2--;

				if (q2 > y2) y2 = q2;
			}

			var xTransOffset = patternArea[0] - transform.TX;
			var yTransOffset = patternArea[1] - transform.TY;
			var paternSurface = surface.CreateCompatibleSurface(0, 0, outline.Width, outline.Height);
			var emulator = new FileLoader(paternSurface, rendererMode, surfaceMode, scanlineRenderer.parentLine);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			if ((int) (transform.TX + (x1 * subSurfaceWidth) + 0.5) - outline.X1 > 0) x1--;
			if ((int) (transform.TY + (y1 * subSurfaceHeight) + 0.5) - outline.Y1 > 0) y1--;

			var mask = laneData.childLock.childLock;

			if (aligned)
			{
				for (var x = x1; x <= x2; x++)
				{
					var xStepOffset = (int) (transform.TX + (x*subSurfaceWidth) + 0.5) - outline.X1;

					if ((xStepOffset + tile.Bounds.Width < 0) || (xStepOffset >= outline.Width)) continue;

					int rx, dx, cw;

					if (xStepOffset < 0)
					{
						rx = -xStepOffset;
						dx = 0;
						cw = tile.Bounds.Width + xStepOffset;
					}
					else
					{
						rx = 0;
						dx = xStepOffset;
						cw = tile.Bounds.Width;
					}

					if (dx + cw > outline.Width) cw = outline.Width - dx;

					for (var y = y1; y <= y2; y++)
					{
						var yStepOffset = (int) (transform.TY + (y*subSurfaceHeight) + 0.5) - outline.Y1;

						if ((yStepOffset + tile.Bounds.Height < 0) || (yStepOffset >= outline.Height)) continue;

						int ry, dy, ch;
						if (yStepOffset < 0)
						{
							ry = -yStepOffset;
							dy = 0;
							ch = tile.Bounds.Height - ry;
						}
						else
						{
							ry = 0;
							dy = yStepOffset;
							ch = tile.Bounds.Height;
						}

						if (dy + ch > outline.Height) ch = outline.Height - dy;

						emulator.DisposePath(tile, rx, ry, cw, ch, dx, dy, null, 0);
					}
				}
			}
			else
			{
				for (var x = x1; x <= x2; x++)
				for (var y = y1; y <= y2; y++)
				{
					var ox = (double) x*pattern.XStep;
					var oy = (double) y*pattern.YStep;

					transform.TransformPoint(ref ox, ref oy);

					int rx, dx;

					// Here the horizontal crop is worked out before the vertical bounds test, so a
					// tile rejected vertically still costs its horizontal computation.
					var xStepOffset = (int) (ox + xTransOffset + 0.5) - outline.X1;

					if (xStepOffset + pattern.Tile.Width < 0) continue;
					if (xStepOffset >= outline.Width) continue;

					if (xStepOffset < 0)
					{
						rx = -xStepOffset;
						dx = 0;
					}
					else
					{
						rx = 0;
						dx = xStepOffset;
					}

					var cw = pattern.Tile.Width - rx;

					if (dx + cw > outline.Width) cw = outline.Width - dx;

					var yStepOffset = (int) (oy + yTransOffset + 0.5) - outline.Y1;

					if (yStepOffset + pattern.Tile.Height < 0) continue;
					if (yStepOffset >= outline.Height) continue;

					int ry, dy;
					if (yStepOffset < 0)
					{
						ry = -yStepOffset;
						dy = 0;
					}
					else
					{
						ry = 0;
						dy = yStepOffset;
					}

					var ch = pattern.Tile.Height - ry;

					if (dy + ch > outline.Height) ch = outline.Height - dy;

					emulator.DisposePath(tile, rx, ry, cw, ch, dx, dy, null, 0);
				}
			}

			// As in `SaveDirectory`, opacity reaches the composite only through the clip mask.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte) (0xff * opacity + 0.5));
			}

			DisposePath(paternSurface, 0, 0, paternSurface.Width, paternSurface.Height, outline.X1, outline.Y1, mask, 0);
		}
		#endregion
	}
}
