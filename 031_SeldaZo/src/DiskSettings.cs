/*
 * Holds the drawing state for one rendering surface and draws paths, images and tiling patterns
 * onto it. A stack of state entries carries the clip box, an optional mask surface and the blend
 * mode for each level. The bottom entry is built from the surface bounds and is never popped.
 * Every path or image draw resets the shared cell, vertex and path buffers, flattens the geometry
 * through the current transform, limits the rasterizer to the top clip box, and passes rasterizer,
 * filter and a recorder from the surface to the scanline renderer. Pattern fills draw tiles onto a
 * clip-sized overlay through a second instance of this class, then copy that overlay back through
 * the nine-argument RebuildOptions.
 */
namespace SeldaZo {

	using MivaFen;
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// Owns one pipeline (cell stack and table, vertex storage, path buffer, flattener, rasterizer,
	/// scanline renderer) that all draw methods reuse, so two draws on one instance must not run at
	/// the same time. It also owns the ReferenceProvider filter, whose clip-mask and soft-mask
	/// fields persist between calls. Each draw therefore sets or clears those fields before it
	/// renders.
	/// </summary>
	internal class DiskSettings {
		private int rendererQuality;
		private int surfaceMode;
		private object tag;
		/// <summary>
		/// Drawing matrix used for flattening and image placement. UncheckEditor rebuilds it from
		/// baseTransform times a caller matrix, so a ReduceNode call only takes effect at the next
		/// UncheckEditor.
		/// </summary>
		private PdfMatrix transform;
		private PdfMatrix baseTransform;
		/// <summary>
		/// Base matrix for tiling patterns. ProcessRegistry and ExitFunction multiply it by each
		/// pattern's own matrix instead of using transform.
		/// </summary>
		private PdfMatrix patternTransform;
		/// <summary>
		/// Stack of state entries. The constructor pushes one entry, and DisablePackage never pops
		/// below a count of one, so Peek always has an entry.
		/// </summary>
		private System.Collections.Generic.Stack<ImageType> states;
		/// <summary>
		/// Sixteen recorder blend objects, indexed by the integer value of the top entry's
		/// PdfBlendMode. A blend mode outside 0..15 cannot index this array.
		/// </summary>
		private PackageStream[] blendModes;
		private ReferenceProvider filter;
		private DirectoryScope clipMask;
		private AspectStack cellStack;
		private LineTable cellTable;
		private DiskEditor vertexStorage;
		private FunctionStream pathBuffer;
		private ActivityStream flattener;
		private ToolboxConverter rasterizer;
		private ToolbarScope scanlineRenderer;
		private MenuItemOptions maskPool;
		private PdfRenderingSurface surface;

		/// <summary>
		/// Builds the whole pipeline for one surface. The rasterizer shares the cell table, and
		/// through it the cell stack. The flattener shares vertexStorage. That is why every draw
		/// resets these three buffers together.
		/// </summary>
		internal DiskSettings(PdfRenderingSurface surface, int rendererQuality, int surfaceMode, int[] initialClip) {

			this.surface = surface;
			this.rendererQuality = rendererQuality;
			this.surfaceMode = surfaceMode;

			this.transform = new PdfMatrix();

			this.baseTransform = new PdfMatrix();
			this.patternTransform = new PdfMatrix();

			this.filter = new ReferenceProvider();
			this.cellStack = new AspectStack();
			this.cellTable = new LineTable(this.cellStack);

			this.vertexStorage = new DiskEditor();

			// Slots 0, 13, 14 and 15 each hold their own XmlFileInvoker, and every other slot
			// holds a distinct type, so all sixteen indices resolve to an object.
			this.blendModes = new PackageStream[16];
			this.blendModes[0] = new XmlFileInvoker();
			this.blendModes[1] = new Toolbox();
			this.blendModes[2] = new ResourceTree();
			this.blendModes[3] = new AssistantService();
			this.blendModes[4] = new ReferenceResolver();
			this.blendModes[5] = new AssemblyResolver();
			this.blendModes[6] = new ControlManager();
			this.blendModes[7] = new ContextLayout();
			this.blendModes[8] = new DockingPaneCollection();
			this.blendModes[9] = new NodeFactory();
			this.blendModes[10] = new AspectProvider();
			this.blendModes[11] = new DatabaseQueue();
			this.blendModes[12] = new AddinSite();
			this.blendModes[13] = new XmlFileInvoker();
			this.blendModes[14] = new XmlFileInvoker();
			this.blendModes[15] = new XmlFileInvoker();

			this.pathBuffer = new FunctionStream();
			this.flattener = new ActivityStream(1d, this.vertexStorage);

			this.rasterizer = new ToolboxConverter(this.cellTable);

			// initialClip goes only to the scanline renderer. The state clip box comes from
			// surface.Bounds below. Pattern drawing passes this renderer's logPosition on when it
			// builds the tile context.
			this.scanlineRenderer = new ToolbarScope(initialClip);
			this.clipMask = new DirectoryScope();
			this.maskPool = new MenuItemOptions();

			this.states = new System.Collections.Generic.Stack<ImageType>();

			// Runs once, before the first state entry exists. Mask surfaces made later in
			// ToggleToolbar get the same call with surfaceMode.
			surface.TestAssembly(surfaceMode);

			// The first state entry gets two separate BoundingBox objects built from the surface
			// bounds. Code that later narrows logPosition therefore leaves firstWindow at the full
			// bounds.
			PackageSettings state = new PackageSettings();
			state.firstWindow = new BoundingBox(surface.Bounds);
			state.logPosition = new BoundingBox(surface.Bounds);
			ImageType ctx = new ImageType();
			ctx.managerInitialized = state;
			this.states.Push(ctx);
		}

		internal object OrderContext {
			get {
				return this.tag;
			}
			set {
				this.tag = value;
			}
		}

		/// <summary>
		/// Returns the live baseTransform object, not a copy. ReduceNode swaps in a new matrix, so
		/// a caller that holds the old reference stops seeing updates.
		/// </summary>
		internal PdfMatrix CleanBuilder {
			get {
				return this.baseTransform;
			}
		}

		internal PdfRenderingSurface BuildResource {
			get {
				return this.surface;
			}
		}

		/// <summary>
		/// Mask surface of the current top state entry, or null when no mask is set.
		/// </summary>
		internal IMaskRenderingSurface FindPage() {
			return this.states.Peek().managerInitialized.managerInitialized;
		}

		/// <summary>
		/// Overwrites transform in place with baseTransform, then multiplies by matrix. Repeated
		/// calls do not build on each other, because each call starts again from baseTransform.
		/// </summary>
		internal void UncheckEditor(PdfMatrix matrix) {
			this.transform.UpdateFrom(this.baseTransform);
			this.transform.Multiply(matrix);
		}

		/// <summary>
		/// Stores a new matrix built from the argument, not the argument itself, so later changes
		/// to the caller's matrix do not leak in. ReduceMenuItem does the same for the pattern
		/// matrix.
		/// </summary>
		internal void ReduceNode(PdfMatrix matrix) {
			this.baseTransform = new PdfMatrix(matrix);
		}

		internal void ReduceMenuItem(PdfMatrix matrix) {
			this.patternTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top entry's clip box as position and size through ref parameters. Their
		/// incoming values are ignored.
		/// </summary>
		internal void PrintDrive(ref int x, ref int y, ref int width, ref int height) {
			ImageType ctx = this.states.Peek();
			x = ctx.managerInitialized.logPosition.X1;
			y = ctx.managerInitialized.logPosition.Y1;
			width = ctx.managerInitialized.logPosition.Width;
			height = ctx.managerInitialized.logPosition.Height;
		}

		internal void ViewXmlFile(byte value1, byte value2, byte value3, byte value4) {
			this.surface.Clear(value1, value2, value3, value4);
		}

		/// <summary>
		/// Pushes a new entry built from the current top and tags it with name. DisablePackage can
		/// then unwind back to it. A null name gives an entry that only an unnamed pop removes
		/// directly.
		/// </summary>
		internal void ViewAspect(string name) {
			ImageType nextCtx = new ImageType(this.states.Peek());
			nextCtx.logPosition = name;
			this.states.Push(nextCtx);
		}

		/// <summary>
		/// Blend mode is kept per state entry. Draws read it from the top entry to pick the
		/// recorder blend object from blendModes.
		/// </summary>
		internal void FindSymbol(PdfBlendMode blendMode) {
			this.states.Peek().pathHeader = blendMode;
		}

		internal PdfBlendMode DetachOutline() {
			return this.states.Peek().pathHeader;
		}

		/// <summary>
		/// Pops one state entry, or, given a name, pops until it removes the entry tagged with that
		/// name. The bottom entry always stays. If the name is not found, everything above the
		/// bottom entry is popped. Only the last popped entry is checked afterwards. If its mask
		/// surface differs from the one now on top, that surface is cleared to 0 and returned to
		/// maskPool so ToggleToolbar can reuse it.
		/// </summary>
		internal void DisablePackage(string name) {
			if (this.states.Count > 1) {
				ImageType tmp;
				// String != compares by value, so any entry whose tag has equal text matches, not
				// only the same string instance.
				if (name != null) {
					tmp = this.states.Pop();
					while ((tmp.logPosition != name) && (this.states.Count > 1)) {
						tmp = this.states.Pop();
					}
				} else {
					tmp = this.states.Pop();
				}
				// Without the reference comparison, a mask surface shared with the restored entry
				// would be wiped while still in use.
				if (tmp.managerInitialized.pathHeader != null) {
					if (tmp.managerInitialized.pathHeader != this.states.Peek().managerInitialized.pathHeader) {
						((PdfRenderingSurface)tmp.managerInitialized.pathHeader).Clear(0);
						this.maskPool.SortAddin(tmp.managerInitialized.pathHeader);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with the current transform and a solid color. argb holds red, green, blue
		/// and alpha in indices 0 to 3.
		/// </summary>
		internal void ResolveSelection(GraphicPath path, StrokeContext stroke, bool antialias, byte[] argb) {

			// Clears the buffers left by the previous draw. The rasterizer reads cells through
			// cellTable, so stale cells would be drawn again.
			this.cellStack.CopyAddin();
			this.vertexStorage.CopyAddin();
			this.pathBuffer.CopyAddin();

			this.rasterizer.BuildResource();

			// Flattening precision follows the transform's expansion but never drops below 1.0.
			// For example, 0.25 becomes 1.0 and 3.0 stays 3.0.
			double rawScale = this.transform.Expansion;
			double scale = rawScale;
			if (scale < 1.0) {
				scale = 1.0;
			}

			this.flattener.UpdateWindow(scale);
			// The path is flattened without the transform here. The transform is passed to
			// AttachBitmap instead, which builds the stroke outline.
			this.flattener.UncheckEditor(path, false, this.pathBuffer);

			ImageType ctx = this.states.Peek();
			// Rasterizer output is limited to the top entry's clip box, from X1,Y1 to X2,Y2.
			this.rasterizer.FindPage(ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.X2, ctx.managerInitialized.logPosition.Y2);

			// The value returned here is passed on to the scanline renderer as its line-width
			// argument.
			double finalLineWidth = this.rasterizer.AttachBitmap(this.flattener, stroke, this.transform, 1.0, false, antialias);


			// Packs the bytes as alpha, red, green, blue from high bits to low. For example, {255,
			// 0, 0, 128} gives bit pattern 0x80FF0000. Any alpha of 128 or above makes the int
			// negative, but the bits are the same.
			int color = (((argb[3] << 24) + (argb[0] << 16)) + (argb[1] << 8)) + argb[2];

			// A recorder is fetched from the surface for every draw. Its blend object is set below
			// from the top entry.
			OutlineResolver recorder = this.surface.DisablePackage(this.rendererQuality);

			this.filter.keywordsList = recorder.SelectControl(color);
			recorder.generatorDisposed = this.blendModes[(int)ctx.pathHeader];

			// Each branch writes filterMap, so a mask set by an earlier draw cannot carry into
			// this one.
			if (ctx.managerInitialized.managerInitialized != null) {
				this.clipMask.PublishComponent(ctx.managerInitialized.managerInitialized, ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.Width, ctx.managerInitialized.logPosition.Height);
				this.filter.filterMap = this.clipMask;
			} else {
				this.filter.filterMap = null;
			}

			this.scanlineRenderer.SearchEditor(this.rasterizer, this.filter, recorder, false, finalLineWidth);
		}

		/// <summary>
		/// Fills path with a solid color. Unlike ResolveSelection, the transform is applied during
		/// flattening, and the fill rule is set on the rasterizer.
		/// </summary>
		internal void UncheckMethod(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] argb) {

			this.cellStack.CopyAddin();
			this.vertexStorage.CopyAddin();
			this.pathBuffer.CopyAddin();

			this.rasterizer.BuildResource();

			this.flattener.UpdateWindow(1.0);
			this.flattener.FindPage(path, this.transform, true, this.pathBuffer);

			ImageType ctx = this.states.Peek();

			this.rasterizer.FindPage(ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.X2, ctx.managerInitialized.logPosition.Y2);

			// DetachOutline loads the flattened vertices into the rasterizer. It must run after
			// the rasterizer's clip box is set just above.
			this.rasterizer.DetachOutline(this.flattener, 0);

			this.rasterizer.CleanBuilder = fillMode;

			int color = (((argb[3] << 24) + (argb[0] << 16)) + (argb[1] << 8)) + argb[2];
			OutlineResolver recorder = this.surface.DisablePackage(this.rendererQuality);
			this.filter.keywordsList = recorder.SelectControl(color);
			// The antialias flag is carried to the renderer through the shared filter. It is
			// cleared after rendering so later draws that never set it start from false.
			this.filter.addressInstance = antialias;

			recorder.generatorDisposed = this.blendModes[(int)ctx.pathHeader];

			if (ctx.managerInitialized.managerInitialized != null) {

				this.clipMask.PublishComponent(ctx.managerInitialized.managerInitialized, ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.Width, ctx.managerInitialized.logPosition.Height);

				this.filter.filterMap = this.clipMask;

			} else {
				this.filter.filterMap = null;
			}

			this.scanlineRenderer.SearchEditor(this.rasterizer, this.filter, recorder, false, 1.0);
			this.filter.addressInstance = false;
		}

		/// <summary>
		/// Draws path, stroked or filled, into a mask surface, then passes that mask and its box to
		/// the top state entry. Unbounded only has effect when the entry's generatorDisposed flag
		/// is also true. In that case the rasterizer is not limited to the clip and the mask box is
		/// not clamped.
		/// </summary>
		internal void ToggleToolbar(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unbounded) {

			this.cellStack.CopyAddin();
			this.vertexStorage.CopyAddin();
			this.pathBuffer.CopyAddin();

			this.rasterizer.BuildResource();

			this.flattener.UpdateWindow(1.0);

			// With a stroke, the path is flattened untransformed and AttachBitmap applies the
			// transform, as in ResolveSelection. A fill is flattened through the transform.
			if (stroke != null) {
				this.flattener.FindPage(path, new PdfMatrix(), false, this.pathBuffer);
			} else {
				this.flattener.FindPage(path, this.transform, true, this.pathBuffer);
			}

			ImageType ctx = this.states.Peek();

			if ((ctx.managerInitialized.generatorDisposed == true) && (unbounded == true)) {
				this.rasterizer.FindPage(-999999d, -999999d, 999999d, 999999d);
			} else {
				this.rasterizer.FindPage(ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.X2, ctx.managerInitialized.logPosition.Y2);
			}


			double finalLineWidth = 1d;
			if (stroke != null) {
				// Line width scale comes from M11, or from M12 when M11 is below 0.0001. For
				// example, M11 = 0 and M12 = 2 gives 2. A negative M11 also falls back to M12.
				double lineWidth = this.transform.M11;
				if (lineWidth < 0.0001) {
					lineWidth = this.transform.M12;
				}

				finalLineWidth = this.rasterizer.AttachBitmap(this.flattener, stroke, this.transform, lineWidth, false, false);
			} else {
				this.rasterizer.DetachOutline(this.flattener, 0);
				this.rasterizer.CleanBuilder = fillMode;
			}

			IMaskRenderingSurface maskCtx = null;
			// The mask box is taken from the rasterizer's handlerPosition when RegisterMemory is
			// set. Otherwise it is an empty BoundingBox, and the draw below is skipped.
			BoundingBox maskClip = this.rasterizer.handlerPosition.RegisterMemory ? new BoundingBox(this.rasterizer.handlerPosition.lockMap, this.rasterizer.handlerPosition.generatorDisposed, this.rasterizer.handlerPosition.nextPath + 1, this.rasterizer.handlerPosition.addressInstance + 1) : new BoundingBox();

			// Only the right and bottom edges are clamped to the clip. The left and top edges come
			// from the rasterizer, which was limited to the clip box unless in unbounded mode.
			if ((ctx.managerInitialized.generatorDisposed == false) || (unbounded == false)) {
				if (maskClip.X2 > ctx.managerInitialized.logPosition.X2) {
					maskClip.X2 = ctx.managerInitialized.logPosition.X2;
				}
				if (maskClip.Y2 > ctx.managerInitialized.logPosition.Y2) {
					maskClip.Y2 = ctx.managerInitialized.logPosition.Y2;
				}
			}

			// A box with no positive width or height skips rendering. ProcessAssistant is still
			// called below, with a null mask.
			if ((maskClip.X2 > maskClip.X1) && (maskClip.Y2 > maskClip.Y1)) {
				// A pooled surface of matching size is reused, for example one DisablePackage
				// returned. Its bounds are moved to the new box. Otherwise a new mask surface is
				// created from the main surface and set up with surfaceMode.
				maskCtx = this.maskPool.SearchEditor(maskClip.Width, maskClip.Height);
				if (maskCtx == null) {
					maskCtx = this.surface.ReduceMenuItem(maskClip.X1, maskClip.Y1, maskClip.Width, maskClip.Height);
					((PdfRenderingSurface)maskCtx).TestAssembly(this.surfaceMode);
				} else {
					maskCtx.MaskBounds.X1 = maskClip.X1;
					maskCtx.MaskBounds.Y1 = maskClip.Y1;
					maskCtx.MaskBounds.X2 = maskClip.X2;
					maskCtx.MaskBounds.Y2 = maskClip.Y2;
				}

				OutlineResolver recorder = (OutlineResolver)maskCtx.GetMaskRenderer();

				// The clip mask is applied only in the bounded case, so an unbounded mask is not
				// cut by the current clip mask.
				if ((ctx.managerInitialized.managerInitialized != null) && ((ctx.managerInitialized.generatorDisposed == false) || (unbounded == false))) {
					this.clipMask.PublishComponent(ctx.managerInitialized.managerInitialized, ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.Width, ctx.managerInitialized.logPosition.Height);
					this.filter.filterMap = this.clipMask;
				} else {
					this.filter.filterMap = null;
				}

				this.scanlineRenderer.SearchEditor(this.rasterizer, this.filter, recorder, false, finalLineWidth);
			}
			// Runs even when nothing was rendered, so the entry's mask state is always updated by
			// this call.
			ctx.managerInitialized.ProcessAssistant(maskCtx, maskClip, unbounded);
		}

		/// <summary>
		/// Sets the top entry's mask to the given rectangle, limited to the current clip. For
		/// example, x = 10, y = 20, width = 30, height = 40 becomes box (10, 20, 40, 60), which is
		/// then intersected with logPosition.
		/// </summary>
		internal void RebuildTeltanex(int x, int y, int width, int height) {
			ImageType ctx = this.states.Peek();
			BoundingBox clip = new BoundingBox(x, y, x + width, y + height);
			clip = BoundingBox.Intersect(clip, ctx.managerInitialized.logPosition);

			IMaskRenderingSurface maskCtx = null;
			// A mask region is extracted only when the entry has a mask source. Otherwise a null
			// mask is passed along with the clipped box.
			if (ctx.managerInitialized.pathHeader != null) {
				maskCtx = ctx.managerInitialized.pathHeader.Extract(clip);
			}
			ctx.managerInitialized.ProcessAssistant(maskCtx, clip, false);
		}

		/// <summary>
		/// Hands mask directly to the top state entry's PublishComponent, without clipping it.
		/// </summary>
		internal void HideAddin(IMaskRenderingSurface mask) {
			PackageSettings state = this.states.Peek().managerInitialized;
			state.PublishComponent(mask);
		}

		/// <summary>
		/// Draws an image source over the unit square mapped by the current transform. Each image
		/// gets a sampling matrix that maps device pixels back into image pixels. The optional
		/// alpha image gets its own matrix and is prepared before the main image is rendered.
		/// </summary>
		internal void CheckPath(TextFileStream image, TextFileStream alphaImage, bool applySoftMask) {
			// Transform combined with a scale of 1/width and 1/height, then inverted. For a 200 by
			// 100 image the scale factors are 0.005 and 0.01.
			PdfMatrix imageMatrix = new PdfMatrix(this.transform);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / image.HideAddin.Width, 1d / image.HideAddin.Height));
			imageMatrix.Invert();
			image.RebuildTeltanex = new ConditionSet(imageMatrix);

			if (alphaImage != null) {
				PdfMatrix alphaMatrix = new PdfMatrix(this.transform);
				alphaMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / alphaImage.HideAddin.Width, 1d / alphaImage.HideAddin.Height));
				alphaMatrix.Invert();
				alphaImage.RebuildTeltanex = new ConditionSet(alphaMatrix);

				alphaImage.ToggleToolbar();
			}

			this.cellStack.CopyAddin();
			this.vertexStorage.CopyAddin();
			this.pathBuffer.CopyAddin();

			this.rasterizer.BuildResource();

			this.flattener.UpdateWindow(1.0);

			// The geometry is the unit square (0,0)-(1,1). Through transform it covers exactly the
			// device area the image occupies.
			GraphicPath path = new StubSet(new double[] { 0, 0, 1, 1 });
			this.flattener.FindPage(path, this.transform, false, this.pathBuffer);


			ImageType ctx = this.states.Peek();
			this.rasterizer.FindPage(ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.X2, ctx.managerInitialized.logPosition.Y2);

			this.rasterizer.DetachOutline(this.flattener, 0);

			OutlineResolver recorder = this.surface.DisablePackage(this.rendererQuality);

			// Color 0 is passed because the image source, not a solid color, supplies the pixels.
			this.filter.keywordsList = recorder.SelectControl(0);
			recorder.generatorDisposed = this.blendModes[(int)ctx.pathHeader];

			if (ctx.managerInitialized.managerInitialized != null) {

				this.clipMask.PublishComponent(ctx.managerInitialized.managerInitialized, ctx.managerInitialized.logPosition.X1, ctx.managerInitialized.logPosition.Y1, ctx.managerInitialized.logPosition.Width, ctx.managerInitialized.logPosition.Height);
				this.filter.filterMap = this.clipMask;
			} else {
				this.filter.filterMap = null;
			}
			
			// Only on a 1 by 1 surface with a LineInvoker image, every RGB triple in the first
			// strip is replaced by the strip's average. For example, {10,20,30, 30,40,50} becomes
			// {20,30,40, 20,30,40}. The strip must hold at least one full triple.
			if (this.surface.Width == 1) {
				if (this.surface.Height == 1 && image is LineInvoker) {
					byte[] strip = ((PdfImageStream)image.HideAddin.ImageStream).Strips[0];
					int r = 0, g = 0, b = 0;

					for (int i = 0; i < strip.Length; i += 3) {
						r += strip[i + 0];
						g += strip[i + 1];
						b += strip[i + 2];
					}

					r /= strip.Length / 3;
					g /= strip.Length / 3;
					b /= strip.Length / 3;

					for (int i = 0; i < strip.Length; i += 3) {
						strip[i + 0] = (byte)r;
						strip[i + 1] = (byte)g;
						strip[i + 2] = (byte)b;
					}
				}
			}
			
			// The soft-mask flag is on only for this one render and is reset afterwards, like the
			// antialias flag in UncheckMethod.
			this.filter.addressInstance = applySoftMask;

			this.scanlineRenderer.SortAddin(this.rasterizer, this.filter, recorder, image);
			this.filter.addressInstance = false;
		}


		/// <summary>
		/// Estimates the on-device size of the unit square by mapping (0,0), (1,0) and (1,1). Width
		/// is the length from the first point to the second, height from the second to the third,
		/// each rounded.
		/// </summary>
		private void AttachBitmap(out int width, out int height) {
			double v1x, v1y;
			this.transform.TransformPoint(0, 0, out v1x, out v1y);

			double v2x, v2y;
			this.transform.TransformPoint(1, 0, out v2x, out v2y);

			double v3x, v3y;
			this.transform.TransformPoint(1, 1, out v3x, out v3y);

			// For example, a transform that scales by 200 in x and 100 in y maps the points to
			// (0,0), (200,0) and (200,100), giving width 200 and height 100.
			width = (int)(System.Math.Sqrt(((v2x - v1x) * (v2x - v1x)) + ((v2y - v1y) * (v2y - v1y))) + 0.5);
			height = (int)(System.Math.Sqrt(((v3x - v2x) * (v3x - v2x)) + ((v3y - v2y) * (v3y - v2y))) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The drawn size from AttachBitmap picks the option set: the
		/// downscaling mode when drawn width and height both fit within the image, otherwise the
		/// upscaling mode.
		/// </summary>
		internal void ChangeVector(Content.PdfVisualImage image, double opacity, bool applySoftMask, PdfRendererImageOptions options) {

			int drawImageWidth;
			int drawImageHeight;
			this.AttachBitmap(out drawImageWidth, out drawImageHeight);

			TextFileStream im = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (drawImageWidth <= image.Width && drawImageHeight <= image.Height) {
				scalingMode = options.OpaqueImageDownscalingMode;
			} else {
				scalingMode = options.OpaqueImageUpscalingMode;
			}

			switch (scalingMode) {

				case Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a byte rounded half up. For example, 0.5 gives 127.5 + 0.5 =
					// 128 and 1.0 gives 255.
					im = new ActivityEditor(image, null, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bilinear:
					im = new LineInvoker(image, null, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bicubic:
					ActivityToken option = new ActivityToken();
					option.ListCondition(new TextFileConverter(), true);
					im = new ToolbarResolver(image, null, option, (byte)(opacity * 255 + 0.5));
					break;
			}

			this.CheckPath(im, null, applySoftMask);
		}

		/// <summary>
		/// Draws an image with a mask. First it builds an alpha source from image.Mask for 1-bit or
		/// 8-bit masks, and other bit depths leave alpha null. Then it picks the image sampler from
		/// the transparent-image options, and passes both to CheckPath.
		/// </summary>
		internal void CopyForm(Content.PdfVisualImage image, double opacity, bool applySoftMask, PdfRendererImageOptions options) {

			int drawImageWidth;
			int drawImageHeight;
			this.AttachBitmap(out drawImageWidth, out drawImageHeight);

			TextFileStream im = null;
			TextFileStream alpha = null;

			if (image.Mask != null) {
				switch (image.Mask.BitsPerComponent) {

					case 1: {
							byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
							// The filtered mask source is used when the mask is drawn at or below
							// its own size or asks for interpolation. Otherwise the unfiltered one
							// is used.
							if (((drawImageWidth <= image.Mask.Width) && (drawImageHeight <= image.Mask.Height)) || (image.Mask.Interpolate == true)) {

								ActivityToken option = new ActivityToken();
								option.ListCondition(new TextFileConverter(), true);
								alpha = new ControlConverter(image.Mask, null, option, palette, (byte)(opacity * 255 + 0.5));
							} else {
								alpha = new ToolbarList(image.Mask, null, palette, (byte)(opacity * 255 + 0.5));
							}
						}
						break;

					case 8: {
							if (((drawImageWidth <= image.Mask.Width) && (drawImageHeight <= image.Mask.Height)) || (image.Mask.Interpolate == true)) {
								ActivityToken option = new ActivityToken();
								option.ListCondition(new TextFileConverter(), true);
								alpha = new PageCollection(image.Mask, null, option, (byte)(opacity * 255 + 0.5));
							} else {
								alpha = new ClientManager(image.Mask, null, (byte)(opacity * 255 + 0.5));
							}
						}
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (drawImageWidth <= image.Width && drawImageHeight <= image.Height) {
				scalingMode = options.TransparentImageDownscalingMode;
			} else {
				scalingMode = options.TransparentImageUpscalingMode;
			}

			switch (scalingMode) {

				case Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					im = new WindowDesigner(image, null, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bilinear:
					// The bilinear and bicubic samplers take alpha in their constructors. The
					// nearest-neighbour one does not. CheckPath still receives alpha in every
					// case.
					im = new MethodStream(image, null, (byte)(opacity * 255 + 0.5), alpha);
					break;

				case Rendering.PdfRendererImageScalingMode.Bicubic:
					ActivityToken option = new ActivityToken();
					option.ListCondition(new TextFileConverter(), true);
					im = new DeviceDictionary(image, null, option, (byte)(opacity * 255 + 0.5), alpha);
					break;
			}

			this.CheckPath(im, alpha, applySoftMask);
		}

		/// <summary>
		/// Same selection as ChangeVector, but it reads the indexed-image scaling options and uses
		/// a different sampler for each mode.
		/// </summary>
		internal void SelectSolution(Content.PdfVisualImage image, double opacity, bool applySoftMask, PdfRendererImageOptions options) {

			int drawImageWidth;
			int drawImageHeight;
			this.AttachBitmap(out drawImageWidth, out drawImageHeight);

			TextFileStream im = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (drawImageWidth <= image.Width && drawImageHeight <= image.Height) {
				scalingMode = options.IndexedImageDownscalingMode;
			} else {
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode) {

				case Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					im = new ClientManager(image, null, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bilinear:
					im = new MenuItemCollection(image, null, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bicubic:
					ActivityToken option = new ActivityToken();
					option.ListCondition(new TextFileConverter(), true);
					im = new PageCollection(image, null, option, (byte)(opacity * 255 + 0.5));
					break;
			}

			this.CheckPath(im, null, applySoftMask);
		}

		/// <summary>
		/// Indexed image with a caller palette. The palette goes to every sampler, and the
		/// indexed-image scaling options choose which one.
		/// </summary>
		internal void ToggleActivator(Content.PdfVisualImage image, byte[] palette, double opacity, bool applySoftMask, PdfRendererImageOptions options) {

			int drawImageWidth;
			int drawImageHeight;
			this.AttachBitmap(out drawImageWidth, out drawImageHeight);

			TextFileStream im = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (drawImageWidth <= image.Width && drawImageHeight <= image.Height) {
				scalingMode = options.IndexedImageDownscalingMode;
			} else {
				scalingMode = options.IndexedImageUpscalingMode;
			}

			switch (scalingMode) {

				case Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					im = new ToolbarList(image, null, palette, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bilinear:
					im = new LineEditor(image, null, palette, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bicubic:
					ActivityToken option = new ActivityToken();
					option.ListCondition(new TextFileConverter(), true);
					im = new ControlConverter(image, null, option, palette, (byte)(opacity * 255 + 0.5));
					break;
			}

			this.CheckPath(im, null, applySoftMask);
		}

		/// <summary>
		/// Same as ToggleActivator but controlled by the black-and-white scaling options, and it
		/// uses a different bicubic sampler.
		/// </summary>
		internal void NavigateReference(Content.PdfVisualImage image, byte[] palette, double opacity, bool applySoftMask, PdfRendererImageOptions options) {

			int drawImageWidth;
			int drawImageHeight;
			this.AttachBitmap(out drawImageWidth, out drawImageHeight);

			TextFileStream im = null;

			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

			if (drawImageWidth <= image.Width && drawImageHeight <= image.Height) {
				scalingMode = options.BlackWhiteImageDownscalingMode;
			} else {
				scalingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (scalingMode) {

				case Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					im = new ToolbarList(image, null, palette, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bilinear:
					im = new LineEditor(image, null, palette, (byte)(opacity * 255 + 0.5));
					break;

				case Rendering.PdfRendererImageScalingMode.Bicubic:
					ActivityToken option = new ActivityToken();
					option.ListCondition(new TextFileConverter(), true);
					im = new StubList(image, null, option, palette, (byte)(opacity * 255 + 0.5));
					break;
			}

			this.CheckPath(im, null, applySoftMask);
		}

		/// <summary>
		/// Copies the whole source surface so its top-left lands at the destination, with no mask.
		/// </summary>
		internal void RebuildOptions(PdfRenderingSurface source, int destinationX, int destinationY) {
			this.RebuildOptions(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destinationX, destinationY, null, 0);
		}

		/// <summary>
		/// Copies a width by height block from source at sourceX,sourceY to the destination on this
		/// surface. The top entry's blend mode is applied. The mask is passed through with its
		/// offset.
		/// </summary>
		internal void RebuildOptions(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset) {
			OutlineResolver recorder = this.surface.DisablePackage(this.rendererQuality);

			ImageType ctx = this.states.Peek();
			recorder.generatorDisposed = this.blendModes[(int)ctx.pathHeader];

			recorder.BatchBuildPage(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, maskOffset);
		}

		/// <summary>
		/// Fills the current clip box with a tiling pattern. Tiles are copied onto an overlay the
		/// size of the clip, and the overlay is then composited at the clip origin through the
		/// state's mask. An empty clip returns at once.
		/// </summary>
		internal void ProcessRegistry(GraphicPattern pattern, double opacity) {

			ImageType ctx = this.states.Peek();

			if ((ctx.managerInitialized.logPosition.Width == 0) || (ctx.managerInitialized.logPosition.Height == 0)) {
				return;
			}

			BoundingBox clip = ctx.managerInitialized.logPosition;

			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix patternMatrix = new PdfMatrix(this.patternTransform);
			patternMatrix.Multiply(pattern.Matrix);

			// The pixel-aligned path needs a tile box starting at 0,0 with size equal to the step,
			// and a matrix that only scales or turns by 90 degrees. Tiles then sit edge to edge at
			// positions TX + n times the tile size.
			bool noSkewing = ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && ((patternMatrix.IsScaled()) || (patternMatrix.Is90Rotated())));

			double[] cleanOption = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double cleanWidth = (cleanOption[2] - cleanOption[0]);
			double cleanHeight = (cleanOption[3] - cleanOption[1]);
			// Integer tile size is used as a divisor below. A tile narrower than one device pixel
			// truncates to 0 and is raised to 1.
			int iPatternWidth = (int)cleanWidth;
			int iPatternHeight = (int)cleanHeight;

			if (iPatternWidth == 0) {
				iPatternWidth = 1;
			}
			if (iPatternHeight == 0) {
				iPatternHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();

			// The clip box is mapped back into pattern space to find which tile indices can touch
			// it.
			double[] bounds = inverseMatrix.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			// Indices run from floor((min - box max) / step) to ceil((max - box min) / step). For
			// example, XStep 10, box 0..10 and bounds 25..47 give begin 1 and end 5.
			int tileRowBegin = (int)System.Math.Floor((bounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int tileRowEnd = (int)System.Math.Ceiling((bounds[2] - pattern.Bbox[0]) / pattern.XStep);

			int tileColumnBegin = (int)System.Math.Floor((bounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int tileColumnEnd = (int)System.Math.Ceiling((bounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (noSkewing == true) {
				int ox = (int)(patternMatrix.TX + 0.5);
				int oy = (int)(patternMatrix.TY + 0.5);

				// for x
				int trb = (clip.X1 - ox) / iPatternWidth;
				// The range is widened using device pixels. Integer division truncates toward
				// zero, so a negative offset is moved down one. For example, X1 = -5, ox = 0,
				// width 10 gives 0, then -1.
				if (clip.X1 < ox) {
					trb--;
				}
				if (trb < tileRowBegin) {
					tileRowBegin = trb;
				}

				int tre = (clip.X2 - ox) / iPatternWidth;
				if (clip.X2 <= ox) {
					tre--;
				}
				if (tre > tileRowEnd) {
					tileRowEnd = tre;
				}

				// for y
				int tcb = (clip.Y1 - oy) / iPatternHeight;
				if (clip.Y1 < oy) {
					tcb--;
				}
				if (tcb < tileColumnBegin) {
					tileColumnBegin = tcb;
				}

				int tce = (clip.Y2 - oy) / iPatternHeight;
				if (clip.Y2 <= oy) {
					tce--;
				}
				if (tce > tileColumnEnd) {
					tileColumnEnd = tce;
				}
			}

			double ox1 = (cleanOption[0] - patternMatrix.TX);
			double oy1 = (cleanOption[1] - patternMatrix.TY);

			// The overlay starts at 0,0 and spans only the clip. Tile destinations are therefore
			// given relative to clip.X1 and clip.Y1.
			PdfRenderingSurface overlay = this.surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);

			// A separate context draws onto the overlay, so tile copies use the overlay's own
			// default state and do not touch this instance's stack.
			DiskSettings ctxForTile = new DiskSettings(overlay, this.rendererQuality, this.surfaceMode, this.scanlineRenderer.logPosition);

			// A nonzero ArgbFill recolors the tile's opaque pixels before any copy. This changes
			// pattern.Tile itself.
			if (pattern.ArgbFill != 0) {
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int pileDestinationX;
			int pileSourceX;
			int pileDestinationY;
			int pileSourceY;

			int pileDestinationWidth;
			int pileDestinationHeight;

			int startX = (int)((patternMatrix.TX + (tileRowBegin * cleanWidth)) + 0.5);
			pileDestinationX = startX - clip.X1;

			// If the first tile starts right of the clip's left edge, one more tile to the left is
			// included so no gap is left.
			if (pileDestinationX > 0) {
				tileRowBegin--;
			}

			int startY = (int)((patternMatrix.TY + (tileColumnBegin * cleanHeight)) + 0.5);
			pileDestinationY = startY - clip.Y1;

			if (pileDestinationY > 0) {
				tileColumnBegin--;
			}

			IMaskRenderingSurface maskCtx = ctx.managerInitialized.managerInitialized;

			if (noSkewing == true) {

				// Row steps along x and col along y. Tiles entirely left of or right of the
				// overlay are skipped.
				for (int row = tileRowBegin; row <= tileRowEnd; row++) {
					startX = (int)((patternMatrix.TX + (row * cleanWidth)) + 0.5);

					pileDestinationX = startX - clip.X1;
					if (((pileDestinationX + pattern.Tile.Bounds.Width) < 0) || (pileDestinationX >= clip.Width)) {
						continue;
					}

					// A tile that starts left of the overlay is cropped. Its source start moves
					// right by the overhang and its width shrinks by the same amount. For example,
					// destination -3 with width 10 gives source 3 and width 7.
					if (pileDestinationX < 0) {
						pileSourceX = -pileDestinationX;
						pileDestinationWidth = (pattern.Tile.Bounds.Width + pileDestinationX);
						pileDestinationX = 0;
					} else {
						pileSourceX = 0;
						pileDestinationWidth = pattern.Tile.Bounds.Width;
					}

					// The right side is clipped to the overlay width, and the bottom is clipped in
					// the same way below.
					if ((pileDestinationX + pileDestinationWidth) > clip.Width) {
						pileDestinationWidth = (clip.Width - pileDestinationX);
					}

					for (int col = tileColumnBegin; col <= tileColumnEnd; col++) {
						startY = (int)((patternMatrix.TY + (col * cleanHeight)) + 0.5);

						pileDestinationY = startY - clip.Y1;

						if (((pileDestinationY + pattern.Tile.Bounds.Height) < 0) || (pileDestinationY >= clip.Height)) {
							continue;
						}

						if (pileDestinationY < 0) {
							pileSourceY = -pileDestinationY;
							pileDestinationHeight = (pattern.Tile.Bounds.Height - pileSourceY);
							pileDestinationY = 0;
						} else {
							pileSourceY = 0;
							pileDestinationHeight = pattern.Tile.Bounds.Height;
						}

						if ((pileDestinationY + pileDestinationHeight) > clip.Height) {
							pileDestinationHeight = (clip.Height - pileDestinationY);
						}

						ctxForTile.RebuildOptions(tile, pileSourceX, pileSourceY, pileDestinationWidth, pileDestinationHeight, pileDestinationX, pileDestinationY, null, 0);
					}
				}
			} else {
				// General path: each tile origin is the pattern matrix applied to (row × XStep,
				// col × YStep), shifted by the offset from TX,TY to the transformed box's minimum
				// corner.
				double wx, wy;
				for (int row = tileRowBegin; row <= tileRowEnd; row++) {
					for (int col = tileColumnBegin; col <= tileColumnEnd; col++) {

						wx = row * pattern.XStep;
						wy = col * pattern.YStep;

						patternMatrix.TransformPoint(ref wx, ref wy);

						pileDestinationX = ((int)(wx + ox1 + 0.5) - clip.X1);

						if ((pileDestinationX + pattern.Tile.Width) < 0) {
							continue;
						}
						if (pileDestinationX >= clip.Width) {
							continue;
						}

						pileDestinationY = ((int)(wy + oy1 + 0.5) - clip.Y1);
						if ((pileDestinationY + pattern.Tile.Height) < 0) {
							continue;
						}
						if (pileDestinationY >= clip.Height) {
							continue;
						}


						if (pileDestinationX < 0) {
							pileSourceX = -pileDestinationX;
							pileDestinationWidth = (pattern.Tile.Width + pileDestinationX);
							pileDestinationX = 0;
						} else {
							pileSourceX = 0;
							pileDestinationWidth = pattern.Tile.Width;
						}

						if ((pileDestinationX + pileDestinationWidth) > clip.Width) {
							pileDestinationWidth = (clip.Width - pileDestinationX);
						}



						if (pileDestinationY < 0) {
							pileSourceY = -pileDestinationY;
							pileDestinationHeight = (pattern.Tile.Height - pileSourceY);
							pileDestinationY = 0;
						} else {
							pileSourceY = 0;
							pileDestinationHeight = pattern.Tile.Height;
						}

						if ((pileDestinationY + pileDestinationHeight) > clip.Height) {
							pileDestinationHeight = (clip.Height - pileDestinationY);
						}

						ctxForTile.RebuildOptions(tile, pileSourceX, pileSourceY, pileDestinationWidth, pileDestinationHeight, pileDestinationX, pileDestinationY, null, 0);
					}
				}
			}

			// Opacity is applied by adjusting the state's own mask surface. Without a mask,
			// opacity does not affect the copy.
			if (maskCtx != null) {
				maskCtx.Adjust((byte)(255 * opacity + 0.5));
			}

			// Copies the finished overlay back onto this surface at the clip origin, through the
			// current blend mode and mask.
			this.RebuildOptions(overlay, 0, 0, overlay.Width, overlay.Height, clip.X1, clip.Y1, maskCtx, 0);
		}

		/// <summary>
		/// Same tiling steps as ProcessRegistry, with two differences. The inverse mapping starts
		/// from 0,0 instead of clip.X1,Y1. In the pixel-aligned path, tile positions are used as
		/// overlay coordinates without subtracting clip.X1 and clip.Y1. The two methods give the
		/// same tile placement when the clip starts at 0,0.
		/// </summary>
		internal void ExitFunction(GraphicPattern pattern, double opacity) {

			ImageType ctx = this.states.Peek();

			if ((ctx.managerInitialized.logPosition.Width == 0) || (ctx.managerInitialized.logPosition.Height == 0)) {
				return;
			}

			BoundingBox clip = ctx.managerInitialized.logPosition;

			PdfRenderingSurface tile = pattern.Tile;


			PdfMatrix patternMatrix = new PdfMatrix(this.patternTransform);
			patternMatrix.Multiply(pattern.Matrix);

			bool noSkewing = ((pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) && (pattern.Bbox[2] == pattern.XStep) && (pattern.Bbox[3] == pattern.YStep) && ((patternMatrix.IsScaled()) || (patternMatrix.Is90Rotated())));

			double[] cleanOption = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double cleanWidth = (cleanOption[2] - cleanOption[0]);
			double cleanHeight = (cleanOption[3] - cleanOption[1]);
			int iPatternWidth = (int)cleanWidth;
			int iPatternHeight = (int)cleanHeight;

			if (iPatternWidth == 0) {
				iPatternWidth = 1;
			}
			if (iPatternHeight == 0) {
				iPatternHeight = 1;
			}

			PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
			inverseMatrix.Invert();

			// Starting at 0,0 widens the searched tile range to cover everything from the origin
			// to the clip's far corner.
			double[] bounds = inverseMatrix.TransformRectangle(0, 0, clip.X2, clip.Y2);

			int tileRowBegin = (int)System.Math.Floor((bounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int tileRowEnd = (int)System.Math.Ceiling((bounds[2] - pattern.Bbox[0]) / pattern.XStep);

			int tileColumnBegin = (int)System.Math.Floor((bounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int tileColumnEnd = (int)System.Math.Ceiling((bounds[3] - pattern.Bbox[1]) / pattern.YStep);

			if (noSkewing == true) {
				int ox = (int)(patternMatrix.TX + 0.5);
				int oy = (int)(patternMatrix.TY + 0.5);

				// for x
				int trb = (clip.X1 - ox) / iPatternWidth;
				if (clip.X1 < ox) {
					trb--;
				}
				if (trb < tileRowBegin) {
					tileRowBegin = trb;
				}

				int tre = (clip.X2 - ox) / iPatternWidth;
				if (clip.X2 <= ox) {
					tre--;
				}
				if (tre > tileRowEnd) {
					tileRowEnd = tre;
				}

				// for y
				int tcb = (clip.Y1 - oy) / iPatternHeight;
				if (clip.Y1 < oy) {
					tcb--;
				}
				if (tcb < tileColumnBegin) {
					tileColumnBegin = tcb;
				}

				int tce = (clip.Y2 - oy) / iPatternHeight;
				if (clip.Y2 <= oy) {
					tce--;
				}
				if (tce > tileColumnEnd) {
					tileColumnEnd = tce;
				}
			}

			double ox1 = (cleanOption[0] - patternMatrix.TX);
			double oy1 = (cleanOption[1] - patternMatrix.TY);

			PdfRenderingSurface overlay = this.surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);

			DiskSettings ctxForTile = new DiskSettings(overlay, this.rendererQuality, this.surfaceMode, this.scanlineRenderer.logPosition);

			if (pattern.ArgbFill != 0) {
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int pileDestinationX;
			int pileSourceX;
			int pileDestinationY;
			int pileSourceY;

			int pileDestinationWidth;
			int pileDestinationHeight;

			pileDestinationX = (int)((patternMatrix.TX + (tileRowBegin * cleanWidth)) + 0.5);

			if (pileDestinationX > 0) {
				tileRowBegin--;
			}

			pileDestinationY = (int)((patternMatrix.TY + (tileColumnBegin * cleanHeight)) + 0.5);

			if (pileDestinationY > 0) {
				tileColumnBegin--;
			}

			IMaskRenderingSurface maskCtx = ctx.managerInitialized.managerInitialized;

			if (noSkewing == true) {
				for (int row = tileRowBegin; row <= tileRowEnd; row++) {
					// Tile position is used directly as an overlay coordinate here. The general
					// path below still subtracts clip.X1 and clip.Y1.
					pileDestinationX = (int)((patternMatrix.TX + (row * cleanWidth)) + 0.5);

					if (((pileDestinationX + pattern.Tile.Bounds.Width) < 0) || (pileDestinationX >= clip.Width)) {
						continue;
					}

					if (pileDestinationX < 0) {
						pileSourceX = -pileDestinationX;
						pileDestinationWidth = (pattern.Tile.Bounds.Width + pileDestinationX);
						pileDestinationX = 0;
					} else {
						pileSourceX = 0;
						pileDestinationWidth = pattern.Tile.Bounds.Width;
					}

					if ((pileDestinationX + pileDestinationWidth) > clip.Width) {
						pileDestinationWidth = (clip.Width - pileDestinationX);
					}

					for (int col = tileColumnBegin; col <= tileColumnEnd; col++) {
						pileDestinationY = (int)((patternMatrix.TY + (col * cleanHeight)) + 0.5);

						if (((pileDestinationY + pattern.Tile.Bounds.Height) < 0) || (pileDestinationY >= clip.Height)) {
							continue;
						}

						if (pileDestinationY < 0) {
							pileSourceY = -pileDestinationY;
							pileDestinationHeight = (pattern.Tile.Bounds.Height - pileSourceY);
							pileDestinationY = 0;
						} else {
							pileSourceY = 0;
							pileDestinationHeight = pattern.Tile.Bounds.Height;
						}

						if ((pileDestinationY + pileDestinationHeight) > clip.Height) {
							pileDestinationHeight = (clip.Height - pileDestinationY);
						}

						ctxForTile.RebuildOptions(tile, pileSourceX, pileSourceY, pileDestinationWidth, pileDestinationHeight, pileDestinationX, pileDestinationY, null, 0);
					}
				}
			} else {
				double wx, wy;
				for (int row = tileRowBegin; row <= tileRowEnd; row++) {
					for (int col = tileColumnBegin; col <= tileColumnEnd; col++) {

						wx = (row * pattern.XStep);
						wy = (col * pattern.YStep);

						patternMatrix.TransformPoint(ref wx, ref wy);

						pileDestinationX = ((int)(wx + ox1 + 0.5) - clip.X1);

						if ((pileDestinationX + pattern.Tile.Width) < 0) {
							continue;
						}
						if (pileDestinationX >= clip.Width) {
							continue;
						}

						pileDestinationY = ((int)(wy + oy1 + 0.5) - clip.Y1);
						if ((pileDestinationY + pattern.Tile.Height) < 0) {
							continue;
						}
						if (pileDestinationY >= clip.Height) {
							continue;
						}


						if (pileDestinationX < 0) {
							pileSourceX = -pileDestinationX;
							pileDestinationWidth = (pattern.Tile.Width + pileDestinationX);
							pileDestinationX = 0;
						} else {
							pileSourceX = 0;
							pileDestinationWidth = pattern.Tile.Width;
						}

						if ((pileDestinationX + pileDestinationWidth) > clip.Width) {
							pileDestinationWidth = (clip.Width - pileDestinationX);
						}



						if (pileDestinationY < 0) {
							pileSourceY = -pileDestinationY;
							pileDestinationHeight = (pattern.Tile.Height - pileSourceY);
							pileDestinationY = 0;
						} else {
							pileSourceY = 0;
							pileDestinationHeight = pattern.Tile.Height;
						}

						if ((pileDestinationY + pileDestinationHeight) > clip.Height) {
							pileDestinationHeight = (clip.Height - pileDestinationY);
						}

						ctxForTile.RebuildOptions(tile, pileSourceX, pileSourceY, pileDestinationWidth, pileDestinationHeight, pileDestinationX, pileDestinationY, null, 0);
					}
				}
			}


			// As in ProcessRegistry, opacity reaches the output only through the state's mask
			// surface.
			if (maskCtx != null) {
				maskCtx.Adjust((byte)(255 * opacity + 0.5));
			}

			this.RebuildOptions(overlay, 0, 0, overlay.Width, overlay.Height, clip.X1, clip.Y1, maskCtx, 0);
		}
	}
}
