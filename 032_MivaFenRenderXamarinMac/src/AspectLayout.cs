/*
 * Rasterizes filled and stroked paths, images and tiling patterns onto one rendering surface,
 * while keeping a stack of graphics states that holds clip data and a blend mode. Each draw call
 * first resets the shared edge, segment and path buffers. It then flattens the path, scan-converts
 * it against the top state's clip box, and passes the spans to the span filler together with a
 * renderer whose blender is chosen by the top state's blend mode. Clip calls rasterize into mask
 * surfaces taken from a pool and hand them to the top state's clip; later draws read that mask
 * back through the shared clip mask. The drawing transform is built in two steps: a base matrix is
 * set, then combined with a per-operation matrix. Image calls pick a sampling object and share one
 * image routine, and pattern calls tile onto a scratch surface before compositing it back.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// The pattern routines create a second instance over a scratch surface, with the same renderer
	/// kind, device kind and lookup table, to draw tiles.
	/// </summary>
	class AspectLayout
	{
		/// <summary>
		/// Passed to surface.EditIcon on every draw to get the renderer, and copied into pattern
		/// sub-instances.
		/// </summary>
		private int rendererKind;
		/// <summary>
		/// Loaded into this surface in the constructor and into each mask surface that CheckOutline
		/// creates, so masks use the same device as the target.
		/// </summary>
		private int deviceKind;
		/// <summary>
		/// Only stored and returned through DisableMethod; nothing in this class reads it.
		/// </summary>
		private object userState;

		/// <summary>
		/// Transform used by fills, strokes, clips, images and image-size measurement. It is
		/// rebuilt only by ReduceMemory, so after OpenDatabase it keeps its old value until
		/// ReduceMemory runs.
		/// </summary>
		private PdfMatrix currentMatrix;
		private PdfMatrix baseMatrix;
		/// <summary>
		/// Read only by the two pattern routines, which combine it with each pattern's own matrix.
		/// </summary>
		private PdfMatrix patternMatrix;
		/// <summary>
		/// The constructor pushes a bottom entry, and EditIcon never pops below one entry, so Peek
		/// here always finds a state.
		/// </summary>
		private System.Collections.Generic.Stack<DeploymentManager> stateStack;
		/// <summary>
		/// Indexed by the integer value of the top state's blend mode. Slots 0, 13, 14 and 15 all
		/// hold a DiskInvoker, and a mode value outside 0 to 15 throws IndexOutOfRangeException at
		/// the indexing.
		/// </summary>
		private IconFactory[] blenders;
		/// <summary>
		/// Shared by every draw call. Each call overwrites parentOutput and nextVariable before
		/// filling, so a mask or colour from an earlier call is not carried over.
		/// </summary>
		private SolutionDictionary fillSettings;
		/// <summary>
		/// Reconfigured from the top state's mask surface and clip box on each draw that has a
		/// mask, then handed to the span filler through fillSettings.
		/// </summary>
		private NodeLayout clipMask;
		private WindowSettings edgeStore;
		private AddinAttribute edgeBuilder;
		private ServerEventArgs segmentStore;
		private MemoryFactory pathBuffer;
		private ContextTable pathFlattener;
		private DockingPaneScope scanConverter;
		private PaneInfo spanFiller;
		/// <summary>
		/// Holds mask surfaces released by EditIcon. CheckOutline asks it for a width and height,
		/// and a null answer makes CheckOutline create a fresh mask surface instead.
		/// </summary>
		private WindowList maskSurfacePool;
		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface;

		/// <summary>
		/// The lookup table goes only to the span filler. The pattern routines pass the span
		/// filler's stored table back in, so sub-instances fill spans the same way.
		/// </summary>
		internal AspectLayout(PdfRenderingSurface surface,
							   int rendererKind,
							   int deviceKind,
							   int[] lookupTable)
		{
			this.surface = surface;
			this.rendererKind = rendererKind;
			this.deviceKind = deviceKind;

			this.currentMatrix = new PdfMatrix();
			this.baseMatrix = new PdfMatrix();
			this.patternMatrix = new PdfMatrix();
			this.fillSettings = new SolutionDictionary();
			// Order matters: each store is built before the object that takes it. The edge store
			// goes into the edge builder, which the scan converter uses, and the segment store
			// goes into the flattener.
			this.edgeStore = new WindowSettings();
			this.edgeBuilder = new AddinAttribute(edgeStore);
			this.segmentStore = new ServerEventArgs();
			this.pathBuffer = new MemoryFactory();
			this.pathFlattener = new ContextTable(1, segmentStore);
			this.scanConverter = new DockingPaneScope(edgeBuilder);
			this.spanFiller = new PaneInfo(lookupTable);
			this.clipMask = new NodeLayout();
			this.maskSurfacePool = new WindowList();
			this.stateStack = new System.Collections.Generic.Stack<DeploymentManager>();

			// The device is loaded before the initial state is created or any draw can reach the
			// surface.
			surface.LoadDevice(deviceKind);

			// Both clip boxes start as the full surface bounds, so the first draws are clipped
			// only to the surface.
			IconResolver clip = new IconResolver
			{
				sessionList = new BoundingBox(surface.Bounds),
				firstGenerator = new BoundingBox(surface.Bounds)
			};

			DeploymentManager state = new DeploymentManager
			{
				childData = clip
			};

			stateStack.Push(state);

			blenders = new IconFactory[16];

			blenders[0] = new DiskInvoker();
			blenders[1] = new PathHelper();
			blenders[2] = new CommandTree();
			blenders[3] = new DeploymentHelper();
			blenders[4] = new AssemblySite();
			blenders[5] = new DriveStream();
			blenders[6] = new VectorFactory();
			blenders[7] = new PluginSet();
			blenders[8] = new DirectoryScope();
			blenders[9] = new VectorCollection();
			blenders[10] = new DeploymentScope();
			blenders[11] = new DeviceEditor();
			blenders[12] = new ConnectionResolver();
			blenders[13] = new DiskInvoker();
			blenders[14] = new DiskInvoker();
			blenders[15] = new DiskInvoker();
		}

		internal object DisableMethod
		{
			get
			{
				return this.userState;
			}
			set
			{
				this.userState = value;
			}
		}

		internal PdfMatrix BatchBuildDatabase
		{
			get
			{
				return this.baseMatrix;
			}
		}

		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface TestCondition
		{
			get
			{
				return this.surface;
			}
		}

		/// <summary>
		/// Returns the mask surface attached to the top state's clip, or null when that clip has
		/// none.
		/// </summary>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface PrintMemory()
		{
			return this.stateStack.Peek().childData.childData;
		}

		/// <summary>
		/// Starts from the base matrix each time, so repeated calls do not pile transforms onto one
		/// another; the result is the base matrix multiplied by the given matrix.
		/// </summary>
		internal void ReduceMemory(PdfMatrix matrix)
		{
			this.currentMatrix.UpdateFrom(this.baseMatrix);
			this.currentMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix have no effect here. The current
		/// matrix is not touched until ReduceMemory is called.
		/// </summary>
		internal void OpenDatabase(PdfMatrix matrix)
		{
			this.baseMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Stores a copy used as the starting transform for the pattern routines.
		/// </summary>
		internal void ToggleTreeNode(PdfMatrix matrix)
		{
			this.patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Writes the top state's clip box into the four references, with width and height taken
		/// from the box rather than from the surface.
		/// </summary>
		internal void SplitToolbar(ref int x, ref int y, ref int width, ref int height)
		{
			DeploymentManager state = this.stateStack.Peek();
			x = state.childData.firstGenerator.X1;
			y = state.childData.firstGenerator.Y1;
			width = state.childData.firstGenerator.Width;
			height = state.childData.firstGenerator.Height;
		}

		/// <summary>
		/// Clears the whole surface to the colour, without regard to the clip or the blend mode.
		/// </summary>
		internal void AddDockingPane(byte red, byte green, byte blue, byte alpha)
		{
			this.surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// Pushes a copy of the top state tagged with the group name, so EditIcon can later pop
		/// back to this point by name.
		/// </summary>
		internal void ListVector(string groupName)
		{
			DeploymentManager state = new DeploymentManager(this.stateStack.Peek());
			state.firstGenerator = groupName;
			this.stateStack.Push(state);
		}

		/// <summary>
		/// Sets the blend mode on the top state only. Because draws index the blender table with
		/// it, its integer value must lie between 0 and 15.
		/// </summary>
		internal void AddPackage(PdfBlendMode blendMode)
		{
			this.stateStack.Peek().addressDisposed = blendMode;
		}

		internal PdfBlendMode SplitMemory()
		{
			return this.stateStack.Peek().addressDisposed;
		}

		/// <summary>
		/// With a null name, pops one state. With a name, pops until a state tagged with that name
		/// has been removed or only the base state remains. An unknown name therefore unwinds to
		/// the base state. With one state left, nothing happens.
		/// </summary>
		internal void EditIcon(string groupName)
		{
			if (this.stateStack.Count > 1)
			{
				DeploymentManager state;

				if (groupName != null)
				{
					state = this.stateStack.Pop();

					while (state.firstGenerator != groupName && this.stateStack.Count > 1)
					{
						state = this.stateStack.Pop();
					}
				}
				else
				{
					state = this.stateStack.Pop();
				}

				// Only the last popped state's mask is released, and only when the new top state
				// does not share the same mask object. The mask is cleared before it goes back to
				// the pool, so a reused mask starts empty.
				if (state.childData.addressDisposed != null)
				{
					if (!object.ReferenceEquals(state.childData.addressDisposed, this.stateStack.Peek().childData.addressDisposed))
					{
						(state.childData.addressDisposed as PdfRenderingSurface).Clear(0);
						maskSurfacePool.PrintTextFile(state.childData.addressDisposed);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path. The path is flattened untransformed, and the scan converter applies the
		/// current matrix and stroke settings, returning a width value that the span filler also
		/// receives.
		/// </summary>
		internal void GenerateBuilder(GraphicPath path, StrokeContext stroke, bool antialias, byte[] color)
		{
			edgeStore.PrintBookmark();
			segmentStore.PrintBookmark();
			pathBuffer.PrintBookmark();
			scanConverter.TestCondition();

			// The flattening scale is the current matrix's expansion, raised to at least 1;
			// shrinking transforms therefore flatten no coarser than at scale 1.
			double scale = this.currentMatrix.Expansion;

			if (scale < 1.0)
			{
				scale = 1.0;
			}

			pathFlattener.ListTemplate(scale);
			pathFlattener.ReduceMemory(path, false, pathBuffer);

			DeploymentManager state = stateStack.Peek();
			// The scan converter is limited to the top state's clip box, so edges outside it are
			// cut before span filling.
			scanConverter.PrintMemory(state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
											   state.childData.firstGenerator.X2, state.childData.firstGenerator.Y2);
			double origWidth = scanConverter.RebuildXmlFile(pathFlattener, stroke, this.currentMatrix, 1, false, antialias);

			// Colour bytes arrive as red, green, blue, alpha and are packed as ARGB. For example,
			// {255, 0, 0, 128} gives 128<<24 + 255<<16 = 0x80FF0000. Alpha 255 sets the sign bit,
			// so the int is negative, but the bits are the same.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + (color[2] << 0);

			VectorDesigner renderer = surface.EditIcon(rendererKind);
			fillSettings.parentOutput = renderer.ToggleNode(argb);
			renderer.currentNames = blenders[(int)state.addressDisposed];

			// With a mask on the clip, spans pass through the clip mask placed at the clip box
			// origin; without one, nextVariable is cleared so an earlier mask is not reused.
			if (state.childData.childData != null)
			{
				clipMask.OrderBuilder(state.childData.childData, state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
				state.childData.firstGenerator.Width, state.childData.firstGenerator.Height);
				fillSettings.nextVariable = clipMask;
			}
			else
			{
				fillSettings.nextVariable = null;
			}

			spanFiller.RegisterOutline(scanConverter, fillSettings, renderer, false, origWidth);
		}

		/// <summary>
		/// Fills a path. Unlike the stroke path, the current matrix is applied during flattening
		/// with a fixed scale of 1, and the fill rule is set on the scan converter.
		/// </summary>
		internal void TestProcess(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
		{
			edgeStore.PrintBookmark();
			segmentStore.PrintBookmark();
			pathBuffer.PrintBookmark();
			scanConverter.TestCondition();

			pathFlattener.ListTemplate(1);
			pathFlattener.PrintMemory(path, this.currentMatrix, true, pathBuffer);

			DeploymentManager state = stateStack.Peek();
			scanConverter.PrintMemory(state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
											   state.childData.firstGenerator.X2, state.childData.firstGenerator.Y2);

			scanConverter.SplitMemory(pathFlattener, 0);
			scanConverter.BatchBuildDatabase = fillMode;

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + (color[2] << 0);

			VectorDesigner renderer = surface.EditIcon(rendererKind);
			fillSettings.parentOutput = renderer.ToggleNode(argb);
			// The antialias flag is set only for this fill and reset to false after it, because
			// fillSettings is shared with later calls.
			fillSettings.rootMessage = antialias;
			renderer.currentNames = blenders[(int)state.addressDisposed];

			if (state.childData.childData != null)
			{
				clipMask.OrderBuilder(state.childData.childData, state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
				state.childData.firstGenerator.Width, state.childData.firstGenerator.Height);
				fillSettings.nextVariable = clipMask;
			}
			else
			{
				fillSettings.nextVariable = null;
			}

			spanFiller.RegisterOutline(scanConverter, fillSettings, renderer, false, 1);
			fillSettings.rootMessage = false;
		}

		/// <summary>
		/// Rasterizes a path into a mask and installs it as the new clip on the top state. A stroke
		/// is flattened with an identity matrix and transformed during stroking; a fill is
		/// transformed while it is flattened.
		/// </summary>
		internal void CheckOutline(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unclipped)
		{
			edgeStore.PrintBookmark();
			segmentStore.PrintBookmark();
			pathBuffer.PrintBookmark();
			scanConverter.TestCondition();
			pathFlattener.ListTemplate(1);

			if (stroke != null)
			{
				pathFlattener.PrintMemory(path, new PdfMatrix(), false, pathBuffer);
			}
			else
			{
				pathFlattener.PrintMemory(path, this.currentMatrix, true, pathBuffer);
			}

			DeploymentManager state = stateStack.Peek();

			// When the clip's flag is set and the caller asks for an unclipped mask, the scan
			// converter gets a box of plus or minus 999999 in place of the clip box, so the mask
			// is not cut to the current clip.
			if (state.childData.currentNames && unclipped)
			{
				scanConverter.PrintMemory(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				scanConverter.PrintMemory(state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
										state.childData.firstGenerator.X2, state.childData.firstGenerator.Y2);
			}

			double origWidth = 1;

			if (stroke != null)
			{
				// The stroke scale is the absolute x scale; under a 90 degree rotation M11 is near
				// zero, so M12 is used. For example, with M11 = 0 and M12 = -2, the scale is 2.
				double scale = Math.Abs(this.currentMatrix.M11);

				if (scale < 0.0001)
				{
					scale = Math.Abs(this.currentMatrix.M12);
				}

				origWidth = scanConverter.RebuildXmlFile(pathFlattener, stroke, this.currentMatrix, scale, false, false);
			}
			else
			{
				scanConverter.SplitMemory(pathFlattener, 0);
				scanConverter.BatchBuildDatabase = fillMode;
			}

			IMaskRenderingSurface renderingSurface = null;

			BoundingBox bb;

			// The scan converter's extent gives the mask box. The +1 turns its maximum coordinates
			// into exclusive edges, so a single pixel at (5, 7) gives a box from 5,7 to 6,8. With
			// no extent, the box is left at its default.
			if (scanConverter.namesInitialized.OrderView)
			{
				bb = new BoundingBox(scanConverter.namesInitialized.nextOptions, scanConverter.namesInitialized.currentNames, scanConverter.namesInitialized.childManager + 1, scanConverter.namesInitialized.rootMessage + 1);
			}
			else
			{
				bb = new BoundingBox();
			}

			// Only the far edges are clamped to the clip box; the near edges come from the
			// rasterized extent.
			if (!(state.childData.currentNames && unclipped))
			{
				if (bb.X2 > state.childData.firstGenerator.X2) bb.X2 = state.childData.firstGenerator.X2;
				if (bb.Y2 > state.childData.firstGenerator.Y2) bb.Y2 = state.childData.firstGenerator.Y2;
			}

			// Empty boxes skip mask creation, so the state receives a null mask and the box.
			if (bb.X2 > bb.X1 && bb.Y2 > bb.Y1)
			{
				renderingSurface = maskSurfacePool.RegisterOutline(bb.Width, bb.Height);

				if (renderingSurface == null)
				{
					// A newly created mask surface gets the same device loaded as the main
					// surface; a pooled one only has its bounds moved to the new box.
					renderingSurface = surface.ToggleTreeNode(bb.X1, bb.Y1, bb.Width, bb.Height);
					(renderingSurface as PdfRenderingSurface).LoadDevice(deviceKind);
				}
				else
				{
					renderingSurface.MaskBounds.X1 = bb.X1;
					renderingSurface.MaskBounds.Y1 = bb.Y1;
					renderingSurface.MaskBounds.X2 = bb.X2;
					renderingSurface.MaskBounds.Y2 = bb.Y2;
				}

				VectorDesigner maskRenderer = renderingSurface.GetMaskRenderer() as VectorDesigner;

				// The old clip mask limits the new mask, unless this is the unclipped case.
				if (state.childData.childData != null && (!state.childData.currentNames || !unclipped))
				{
					clipMask.OrderBuilder(state.childData.childData, state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
					state.childData.firstGenerator.Width, state.childData.firstGenerator.Height);
					fillSettings.nextVariable = clipMask;
				}
				else
				{
					fillSettings.nextVariable = null;
				}

				spanFiller.RegisterOutline(scanConverter, fillSettings, maskRenderer, false, origWidth);
			}

			// The new mask, the box and the unclipped flag are handed to the top state's clip. Any
			// call that reaches here does so, including calls that made no mask.
			state.childData.ReplaceDockingPane(renderingSurface, bb, unclipped);
		}

		/// <summary>
		/// Clips to a rectangle given as origin and size. For example, x=10, y=20, width=30,
		/// height=40 becomes the box 10,20 to 40,60, which is then intersected with the current
		/// clip box.
		/// </summary>
		internal void UnregisterDirectory(int x, int y, int width, int height)
		{
			DeploymentManager state = stateStack.Peek();

			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, state.childData.firstGenerator);

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface renderingSurface = null;

			// An existing mask is cut down to the new bounds; without one, the clip becomes a
			// plain box with a null mask.
			if (state.childData.addressDisposed != null)
			{
				renderingSurface = state.childData.addressDisposed.Extract(bounds);
			}

			state.childData.ReplaceDockingPane(renderingSurface, bounds, false);
		}

		/// <summary>
		/// Passes an external mask surface to the top state's clip.
		/// </summary>
		internal void AddActivity(IMaskRenderingSurface mask)
		{
			stateStack.Peek().childData.OrderBuilder(mask);
		}

		/// <summary>
		/// Draws an image through the unit square mapped by the current matrix. Each image or mask
		/// object gets the inverse of the current matrix combined with a 1/width, 1/height scale.
		/// For a 200 by 100 image, the scale is 0.005 by 0.01, and the object receives the inverse
		/// of the combined transform.
		/// </summary>
		internal void CloseQueue(BookmarkContext image, BookmarkContext mask, bool antialias)
		{
			PdfMatrix revMatrix = new PdfMatrix(this.currentMatrix);
			revMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.CheckOutline.Width, 1.0 / image.CheckOutline.Height));
			revMatrix.Invert();

			image.TestProcess = new SelectionSettings(revMatrix);

			if (mask != null)
			{
				PdfMatrix revMatrix2 = new PdfMatrix(this.currentMatrix);
				revMatrix2.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.CheckOutline.Width, 1.0 / mask.CheckOutline.Height));
				revMatrix2.Invert();
				mask.TestProcess = new SelectionSettings(revMatrix2);

				// The mask object is prepared before the image is filled, because image objects
				// built with a mask read it while drawing.
				mask.GenerateBuilder();
			}

			edgeStore.PrintBookmark();
			segmentStore.PrintBookmark();
			pathBuffer.PrintBookmark();
			scanConverter.TestCondition();

			pathFlattener.ListTemplate(1);
			// The shape filled is the path built from 0, 0, 1, 1, so after the current matrix it
			// covers the image's area on the device.
			GraphicPath gp = new GroupContext(new double[] { 0, 0, 1, 1 });
			pathFlattener.PrintMemory(gp, currentMatrix, false, pathBuffer);

			DeploymentManager state = stateStack.Peek();
			scanConverter.PrintMemory(state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
											   state.childData.firstGenerator.X2, state.childData.firstGenerator.Y2);
			scanConverter.SplitMemory(pathFlattener, 0);

			VectorDesigner renderer = surface.EditIcon(rendererKind);
			// The colour passed to the renderer is 0, since the pixels come from the image object
			// given to the span filler.
			fillSettings.parentOutput = renderer.ToggleNode(0);
			renderer.currentNames = blenders[(int)state.addressDisposed];
			if (state.childData.childData != null)
			{
				clipMask.OrderBuilder(state.childData.childData, state.childData.firstGenerator.X1, state.childData.firstGenerator.Y1,
				state.childData.firstGenerator.Width, state.childData.firstGenerator.Height);
				fillSettings.nextVariable = clipMask;
			}
			else
			{
				fillSettings.nextVariable = null;
			}

			// On a 1 by 1 target, a bilinear image has its first strip replaced in place by its
			// average colour, read as three bytes per pixel. For example, pixels (10,20,30) and
			// (30,40,50) both become (20,30,40).
			if (surface.Width == 1)
			{
				if (surface.Height == 1)
				{
					if (image is SymbolContext)
					{
						byte[] pixels = (image.CheckOutline.ImageStream as Core.PdfImageStream).Strips[0];
						int red = 0, green = 0, blue = 0;

						for (int i = 0; i < pixels.Length; i += 3)
						{
							red += pixels[i];
							green += pixels[i + 1];
							blue += pixels[i + 2];
						}

						red /= (pixels.Length / 3);
						green /= (pixels.Length / 3);
						blue /= (pixels.Length / 3);

						for (int i = 0; i < pixels.Length; i += 3)
						{
							pixels[i] = (byte)red;
							pixels[i + 1] = (byte)green;
							pixels[i + 2] = (byte)blue;
						}
					}
				}
			}

			// The antialias flag covers only this fill and is then reset, as in TestProcess.
			fillSettings.rootMessage = antialias;
			spanFiller.PrintTextFile(scanConverter, fillSettings, renderer, image);
			fillSettings.rootMessage = false;
		}

		/// <summary>
		/// Measures the image's unit square on the device. Width is the length of the mapped edge
		/// from (0,0) to (1,0), and height is the length of the mapped edge from (1,0) to (1,1),
		/// each rounded. A scale of 300 by 200 gives 300 by 200, and so does the same scale rotated
		/// by 90 degrees.
		/// </summary>
		private void GetImageSizeOnDevice(out int width, out int height)
		{
			double x0, y0;
			currentMatrix.TransformPoint(0, 0, out x0, out y0);
			double x1, y1;
			currentMatrix.TransformPoint(1, 0, out x1, out y1);
			double x2, y2;
			currentMatrix.TransformPoint(1, 1, out x2, out y2);
			width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The sampling mode comes from the options and from whether the
		/// device size fits within the image size.
		/// </summary>
		internal void QuoteForm(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int origImageWidth, origImageHeight;
			GetImageSizeOnDevice(out origImageWidth, out origImageHeight);

			BookmarkContext imageObject = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			// Downscaling mode is used only when the image is at least as large as its device size
			// on both axes; a larger device size on either axis selects upscaling. This choice
			// always replaces the Bicubic default.
			if (origImageWidth <= image.Width && origImageHeight <= image.Height)
			{
				imageScalingMode = options.OpaqueImageDownscalingMode;
			}
			else
			{
				imageScalingMode = options.OpaqueImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// Opacity 0 to 1 becomes a byte by scaling to 255 and rounding. For
						// example, 0.5 gives 128.
						imageObject = new IconDesigner(image, null, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						imageObject = new SymbolContext(image, null, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PathStream resampler = new PathStream();
						resampler.OrderView(new NodeType(), true);
						imageObject = new ToolbarProvider(image, null, resampler, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
			}

			CloseQueue(imageObject, null, antialias);
		}

		/// <summary>
		/// Draws an image with a separate soft or stencil mask. The mask sampler is chosen from its
		/// bit depth and size, and the image sampler from the transparent-image options.
		/// </summary>
		internal void ExtractIcon(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int origImageWidth, origImageHeight;
			GetImageSizeOnDevice(out origImageWidth, out origImageHeight);

			BookmarkContext imageObject = null;
			BookmarkContext maskObject = null;

			if (image.Mask != null)
			{
				byte[] maskDecode;
				// Only 1-bit and 8-bit masks build a mask object; for any other depth it stays
				// null and the image is drawn without one.
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						maskDecode = new byte[] { 0, 0, 0, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue };

						// Because && binds tighter than ||, this is true when the device size fits
						// within the mask, or whenever the mask asks for interpolation; either
						// case uses the resampler.
						if (origImageWidth <= image.Mask.Width && origImageHeight <= image.Mask.Height || image.Mask.Interpolate)
						{
							PathStream resampler = new PathStream();
							resampler.OrderView(new NodeType(), true);
							maskObject = new EmulatorHelper(image.Mask, null, resampler, maskDecode, (byte)(opacity * byte.MaxValue + 0.5));
						}
						else
						{
							maskObject = new DriveAttribute(image.Mask, null, maskDecode, (byte)(opacity * byte.MaxValue + 0.5));
						}
						break;
					case 8:
						{
							if (origImageWidth <= image.Mask.Width && origImageHeight <= image.Mask.Height || image.Mask.Interpolate)
							{
								PathStream resampler = new PathStream();
								resampler.OrderView(new NodeType(), true);
								maskObject = new GroupOptions(image.Mask, null, resampler, (byte)(opacity * byte.MaxValue + 0.5));
							}
							else
							{
								maskObject = new PluginDesigner(image.Mask, null, (byte)(opacity * byte.MaxValue + 0.5));
							}
						}
						break;
				}
			}

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (origImageWidth <= image.Width && origImageHeight <= image.Height)
			{
				imageScalingMode = options.TransparentImageDownscalingMode;
			}
			else
			{
				imageScalingMode = options.TransparentImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						// This sampler is given no mask object, although the mask is still
						// prepared and passed on in CloseQueue.
						imageObject = new ContextEventArgs(image, null, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						// The mask object is carried by the image in this branch.
						imageObject = new PathScope(image, null, (byte)(opacity * byte.MaxValue + 0.5), maskObject);
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PathStream resampler = new PathStream();
						resampler.OrderView(new NodeType(), true);
						imageObject = new ActionQueue(image, null, resampler, (byte)(opacity * byte.MaxValue + 0.5), maskObject);
					}
					break;
			}

			CloseQueue(imageObject, maskObject, antialias);
		}

		/// <summary>
		/// Draws an indexed image using the indexed-image options. No decode array is passed to any
		/// of the three sampler objects.
		/// </summary>
		internal void ClearOptions(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int origImageWidth, origImageHeight;
			GetImageSizeOnDevice(out origImageWidth, out origImageHeight);

			BookmarkContext imageObject = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (origImageWidth <= image.Width && origImageHeight <= image.Height)
			{
				imageScalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				imageScalingMode = options.IndexedImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						imageObject = new PluginDesigner(image, null, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						imageObject = new TeltanexList(image, null, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PathStream resampler = new PathStream();
						resampler.OrderView(new NodeType(), true);
						imageObject = new GroupOptions(image, null, resampler, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
			}

			CloseQueue(imageObject, null, antialias);
		}

		/// <summary>
		/// Uses the same indexed-image options as ClearOptions but passes the caller's decode array
		/// to every sampler.
		/// </summary>
		internal void IncreaseDomain(PdfVisualImage image, byte[] decode, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int origImageWidth, origImageHeight;
			GetImageSizeOnDevice(out origImageWidth, out origImageHeight);

			BookmarkContext imageObject = null;
			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (origImageWidth <= image.Width && origImageHeight <= image.Height)
			{
				imageScalingMode = options.IndexedImageDownscalingMode;
			}
			else
			{
				imageScalingMode = options.IndexedImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						imageObject = new DriveAttribute(image, null, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						imageObject = new ActionTree(image, null, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PathStream resampler = new PathStream();
						resampler.OrderView(new NodeType(), true);
						imageObject = new EmulatorHelper(image, null, resampler, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
			}

			CloseQueue(imageObject, null, antialias);
		}

		/// <summary>
		/// Chooses the sampler from the black-and-white options. The bicubic case uses its own
		/// sampler type, unlike IncreaseDomain.
		/// </summary>
		internal void AddIcon(PdfVisualImage image, byte[] decode, double opacity, bool antialias, PdfRendererImageOptions options)
		{
			int origImageWidth, origImageHeight;
			GetImageSizeOnDevice(out origImageWidth, out origImageHeight);

			BookmarkContext imageObject = null;
			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (origImageWidth <= image.Width && origImageHeight <= image.Height)
			{
				imageScalingMode = options.BlackWhiteImageDownscalingMode;
			}
			else
			{
				imageScalingMode = options.BlackWhiteImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					{
						imageObject = new DriveAttribute(image, null, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bilinear:
					{
						imageObject = new ActionTree(image, null, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
				case PdfRendererImageScalingMode.Bicubic:
					{
						PathStream resampler = new PathStream();
						resampler.OrderView(new NodeType(), true);
						imageObject = new MenuSerializer(image, null, resampler, decode, (byte)(opacity * byte.MaxValue + 0.5));
					}
					break;
			}

			CloseQueue(imageObject, null, antialias);
		}

		/// <summary>
		/// Copies the whole source surface from its bounds origin to the given destination, with no
		/// mask and flags 0.
		/// </summary>
		internal void LoadVector(PdfRenderingSurface source, int destX, int destY)
		{
			LoadVector(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Copies a rectangle of the source through the renderer using the top state's blend mode,
		/// with an optional mask; the clip box is not applied here.
		/// </summary>
		internal void LoadVector(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int flags)
		{
			VectorDesigner renderer = surface.EditIcon(rendererKind);
			DeploymentManager state = this.stateStack.Peek();
			renderer.currentNames = this.blenders[(int)state.addressDisposed];
			renderer.DeleteProcess(source, srcX, srcY, width, height, destX, destY, mask, flags);
		}

		/// <summary>
		/// Fills the clip box with a tiling pattern. Tiles are copied onto a scratch surface the
		/// size of the clip box, which is then composited at the clip origin. An empty clip box
		/// returns at once.
		/// </summary>
		internal void FormatPlugin(GraphicPattern pattern, double opacity)
		{
			DeploymentManager state = stateStack.Peek();
			if (state.childData.firstGenerator.Width == 0 || state.childData.firstGenerator.Height == 0) return;

			BoundingBox bb = state.childData.firstGenerator;
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;

			// Maps pattern space to the device: the pattern matrix combined with the pattern's own
			// matrix.
			PdfMatrix nToM = new PdfMatrix(this.patternMatrix);
			nToM.Multiply(pattern.Matrix);

			// The fast path is taken when the tile's box starts at the origin, equals one step,
			// and the transform only scales or rotates by 90 degrees. In that case, tiles meet
			// edge to edge and can be placed by integer offsets from the translation.
			bool preDisRot =
				pattern.Bbox[0] == 0 &&
				pattern.Bbox[1] == 0 &&
				pattern.Bbox[2] == pattern.XStep &&
				pattern.Bbox[3] == pattern.YStep &&
				(nToM.IsScaled() || nToM.Is90Rotated());

			double[] tbbox = nToM.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double boxWidth = tbbox[2] - tbbox[0];
			double boxHeight = tbbox[3] - tbbox[1];

			// Integer tile size used for the fast-path index math; it is raised to 1 so a
			// sub-pixel tile cannot cause division by zero.
			int width = (int)boxWidth;
			int height = (int)boxHeight;

			if (width == 0) width = 1;
			if (height == 0) height = 1;

			PdfMatrix revMatrix = new PdfMatrix(nToM);
			revMatrix.Invert();

			// The clip box is mapped back into pattern space to find which tile cells can touch
			// it.
			double[] backBox = revMatrix.TransformRectangle(bb.X1, bb.Y1, bb.X2, bb.Y2);

			int minx, maxx, miny, maxy;

			// The range is widened by one tile box on each side. For example, with XStep 10, a box
			// 0..10, and a back-projected x range of 25 to 57, minx = floor(15/10) = 1 and maxx =
			// ceil(57/10) = 6.
			minx = (int)Math.Floor((backBox[0] - pattern.Bbox[2]) / pattern.XStep);
			maxx = (int)Math.Ceiling((backBox[2] - pattern.Bbox[0]) / pattern.XStep);
			miny = (int)Math.Floor((backBox[1] - pattern.Bbox[3]) / pattern.YStep);
			maxy = (int)Math.Ceiling((backBox[3] - pattern.Bbox[1]) / pattern.YStep);

			// Widens the range from device coordinates measured from the rounded translation.
			// Integer division truncates toward zero, so one is subtracted for points before the
			// origin. For example, bb.X1 = -5, x = 0 and width 10 gives 0, then -1.
			if (preDisRot)
			{
				int x = (int)(nToM.TX + 0.5);
				int y = (int)(nToM.TY + 0.5);
				int mx = (bb.X1 - x) / width;
				if (bb.X1 < x) mx--;
				if (mx < minx) minx = mx;
				mx = (bb.X2 - x) / width;
				if (bb.X2 <= x) mx--;
				if (mx > maxx) maxx = mx;
				int my = (bb.Y1 - y) / height;
				if (bb.Y1 < y) my--;
				if (my < miny) miny = my;
				my = (bb.Y2 - y) / height;
				if (bb.Y2 <= y) my--;
				if (my > maxy) maxy = my;
			}

			// The offset from the mapped origin to the mapped box corner, added in the general
			// path to place each tile's top-left corner.
			double deltaX = tbbox[0] - nToM.TX;
			double deltaY = tbbox[1] - nToM.TY;

			// The scratch surface and the sub-instance drawing into it start with their own
			// full-surface clip, so tile copies are not limited by this instance's mask.
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, bb.Width, bb.Height);

			AspectLayout patternRenderer = new AspectLayout(patternSurface, this.rendererKind, this.deviceKind, spanFiller.firstGenerator);

			// A nonzero fill colour is written into the tile's opaque pixels before copying; this
			// changes the tile surface itself.
			if (pattern.ArgbFill != 0) tile.SetColorForOpaquePixels(pattern.ArgbFill);

			// If the first column still starts inside the clip, one more column is added on the
			// left so no gap is left; rows are handled the same way.
			int wix = (int)(nToM.TX + minx * boxWidth + 0.5) - bb.X1;
			if (wix > 0) minx--;

			int wiy = (int)(nToM.TY + miny * boxHeight + 0.5) - bb.Y1;
			if (wiy > 0) miny--;

			IMaskRenderingSurface rs = state.childData.childData;

			if (preDisRot)
			{
				// The fast path steps columns by the mapped box width, rounding each position, and
				// skips tiles lying wholly left or right of the clip.
				for (int x = minx; x <= maxx; x++)
				{
					wix = (int)(nToM.TX + x * boxWidth + 0.5) - bb.X1;

					if (wix + pattern.Tile.Bounds.Width < 0) continue;
					if (wix >= bb.Width) continue;

					int srcX, destX, sliceWidth;

					// A tile starting left of the clip is cut on its left. For example, wix = -3
					// with a 10-pixel tile gives srcX 3, destX 0 and slice width 7; the slice is
					// then trimmed at the right edge.
					if (wix < 0)
					{
						srcX = -wix;
						destX = 0;
						sliceWidth = pattern.Tile.Bounds.Width + wix;
					}
					else
					{
						srcX = 0;
						destX = wix;
						sliceWidth = pattern.Tile.Bounds.Width;
					}

					if (destX + sliceWidth > bb.Width) sliceWidth = bb.Width - destX;

					for (int y = miny; y <= maxy; y++)
					{
						wiy = (int)(nToM.TY + y * boxHeight + 0.5) - bb.Y1;

						if (wiy + pattern.Tile.Bounds.Height < 0) continue;
						if (wiy >= bb.Height) continue;

						int srcY, destY, sliceHeight;

						if (wiy < 0)
						{
							srcY = -wiy;
							destY = 0;
							// Subtracting srcY equals adding wiy here, so rows are trimmed in the
							// same way as columns.
							sliceHeight = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;
							destY = wiy;
							sliceHeight = pattern.Tile.Bounds.Height;
						}

						if (destY + sliceHeight > bb.Height) sliceHeight = bb.Height - destY;

						patternRenderer.LoadVector(tile, srcX, srcY, sliceWidth, sliceHeight, destX, destY, null, 0);
					}
				}
			}
			else
			{
				// The general path maps each cell corner through the full matrix, so scaled or
				// sheared placements are positioned tile by tile. It uses the tile's Width and
				// Height rather than its Bounds.
				for (int cx = minx; cx <= maxx; cx++)
				{
					for (int cy = miny; cy <= maxy; cy++)
					{
						double xPos = cx * pattern.XStep;
						double yPos = cy * pattern.YStep;

						nToM.TransformPoint(ref xPos, ref yPos);

						wix = (int)(xPos + deltaX + 0.5) - bb.X1;

						if (wix + pattern.Tile.Width < 0) continue;
						if (wix >= bb.Width) continue;

						wiy = (int)(yPos + deltaY + 0.5) - bb.Y1;

						if (wiy + pattern.Tile.Height < 0) continue;
						if (wiy >= bb.Height) continue;

						int srcX, destX, sliceWidth;

						if (wix < 0)
						{
							srcX = -wix;
							destX = 0;
							sliceWidth = pattern.Tile.Width + wix;
						}
						else
						{
							srcX = 0;
							destX = wix;
							sliceWidth = pattern.Tile.Width;
						}

						if (destX + sliceWidth > bb.Width) sliceWidth = bb.Width - destX;

						int srcY, destY, sliceHeight;

						if (wiy < 0)
						{
							srcY = -wiy;
							destY = 0;
							sliceHeight = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;
							destY = wiy;
							sliceHeight = pattern.Tile.Height;
						}

						if (destY + sliceHeight > bb.Height) sliceHeight = bb.Height - destY;

						patternRenderer.LoadVector(tile, srcX, srcY, sliceWidth, sliceHeight, destX, destY, null, 0);
					}
				}
			}

			// Opacity is folded into the clip mask before compositing; without a mask, the
			// composite uses no mask.
			if (rs != null)
			{
				rs.Adjust((byte)(byte.MaxValue * opacity + 0.5));
			}

			// The filled scratch surface is copied at the clip origin through the clip mask, using
			// this instance's blend mode.
			LoadVector(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, bb.X1, bb.Y1, rs, 0);
		}

		/// <summary>
		/// Same tiling as FormatPlugin, except that the index range is found by mapping the box
		/// from the device origin to the clip's far corner. This covers cells between the origin
		/// and the clip, and the skip tests drop those outside it.
		/// </summary>
		internal void AddDomain(GraphicPattern pattern, double opacity)
		{
			DeploymentManager state = stateStack.Peek();
			if (state.childData.firstGenerator.Width == 0 || state.childData.firstGenerator.Height == 0) return;

			BoundingBox bb = state.childData.firstGenerator;
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix nToM = new PdfMatrix(this.patternMatrix);
			nToM.Multiply(pattern.Matrix);

			bool preDisRot =
				pattern.Bbox[0] == 0 &&
				pattern.Bbox[1] == 0 &&
				pattern.Bbox[2] == pattern.XStep &&
				pattern.Bbox[3] == pattern.YStep &&
				(nToM.IsScaled() || nToM.Is90Rotated());

			double[] tbbox = nToM.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double boxWidth = tbbox[2] - tbbox[0];
			double boxHeight = tbbox[3] - tbbox[1];

			int width = (int)boxWidth;
			int height = (int)boxHeight;

			if (width == 0) width = 1;
			if (height == 0) height = 1;

			PdfMatrix revMatrix = new PdfMatrix(nToM);
			revMatrix.Invert();

			// Mapping from 0,0 rather than from the clip's top-left can only enlarge the index
			// range when the clip starts right of and below the origin.
			double[] backBox = revMatrix.TransformRectangle(0, 0, bb.X2, bb.Y2);

			int minx, maxx, miny, maxy;

			minx = (int)Math.Floor((backBox[0] - pattern.Bbox[2]) / pattern.XStep);
			maxx = (int)Math.Ceiling((backBox[2] - pattern.Bbox[0]) / pattern.XStep);
			miny = (int)Math.Floor((backBox[1] - pattern.Bbox[3]) / pattern.YStep);
			maxy = (int)Math.Ceiling((backBox[3] - pattern.Bbox[1]) / pattern.YStep);

			if (preDisRot)
			{
				int x = (int)(nToM.TX + 0.5);
				int y = (int)(nToM.TY + 0.5);
				int mx = (bb.X1 - x) / width;
				if (bb.X1 < x) mx--;
				if (mx < minx) minx = mx;
				mx = (bb.X2 - x) / width;
				if (bb.X2 <= x) mx--;
				if (mx > maxx) maxx = mx;
				int my = (bb.Y1 - y) / height;
				if (bb.Y1 < y) my--;
				if (my < miny) miny = my;
				my = (bb.Y2 - y) / height;
				if (bb.Y2 <= y) my--;
				if (my > maxy) maxy = my;
			}

			double deltaX = tbbox[0] - nToM.TX;
			double deltaY = tbbox[1] - nToM.TY;

			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, bb.Width, bb.Height);

			AspectLayout patternRenderer = new AspectLayout(patternSurface, this.rendererKind, this.deviceKind, spanFiller.firstGenerator);

			if (pattern.ArgbFill != 0) tile.SetColorForOpaquePixels(pattern.ArgbFill);

			// Tile positions here are offset by the clip origin in the fast path. The general
			// path below also subtracts bb.X1 and bb.Y1.
			int wix = (int)(nToM.TX + minx * boxWidth + 0.5) - bb.X1;
			// A first column that starts inside the clip gets one extra column to its left, as in
			// FormatPlugin.
			if (wix > 0) minx--;

			int wiy = (int)(nToM.TY + miny * boxHeight + 0.5) - bb.Y1;
			if (wiy > 0) miny--;

			// The top state's mask is captured before tiling and used for both the opacity
			// adjustment and the final composite.
			IMaskRenderingSurface rs = state.childData.childData;

			if (preDisRot)
			{
				for (int x = minx; x <= maxx; x++)
				{
					wix = (int)(nToM.TX + x * boxWidth + 0.5) - bb.X1;

					if (wix + pattern.Tile.Bounds.Width < 0) continue;
					if (wix >= bb.Width) continue;

					int srcX, destX, sliceWidth;

					if (wix < 0)
					{
						srcX = -wix;
						destX = 0;
						sliceWidth = pattern.Tile.Bounds.Width + wix;
					}
					else
					{
						srcX = 0;
						destX = wix;
						sliceWidth = pattern.Tile.Bounds.Width;
					}

					if (destX + sliceWidth > bb.Width) sliceWidth = bb.Width - destX;

					for (int y = miny; y <= maxy; y++)
					{
						wiy = (int)(nToM.TY + y * boxHeight + 0.5) - bb.Y1;

						if (wiy + pattern.Tile.Bounds.Height < 0) continue;
						if (wiy >= bb.Height) continue;

						int srcY, destY, sliceHeight;

						if (wiy < 0)
						{
							srcY = -wiy;
							destY = 0;
							sliceHeight = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;
							destY = wiy;
							sliceHeight = pattern.Tile.Bounds.Height;
						}

						if (destY + sliceHeight > bb.Height) sliceHeight = bb.Height - destY;

						patternRenderer.LoadVector(tile, srcX, srcY, sliceWidth, sliceHeight, destX, destY, null, 0);
					}
				}
			}
			else
			{
				for (int cx = minx; cx <= maxx; cx++)
				{
					for (int cy = miny; cy <= maxy; cy++)
					{
						double xPos = cx * pattern.XStep;
						double yPos = cy * pattern.YStep;

						nToM.TransformPoint(ref xPos, ref yPos);

						wix = (int)(xPos + deltaX + 0.5) - bb.X1;

						if (wix + pattern.Tile.Width < 0) continue;
						if (wix >= bb.Width) continue;

						wiy = (int)(yPos + deltaY + 0.5) - bb.Y1;

						if (wiy + pattern.Tile.Height < 0) continue;
						if (wiy >= bb.Height) continue;

						int srcX, destX, sliceWidth;

						if (wix < 0)
						{
							srcX = -wix;
							destX = 0;
							sliceWidth = pattern.Tile.Width + wix;
						}
						else
						{
							srcX = 0;
							destX = wix;
							sliceWidth = pattern.Tile.Width;
						}

						if (destX + sliceWidth > bb.Width) sliceWidth = bb.Width - destX;

						int srcY, destY, sliceHeight;

						if (wiy < 0)
						{
							srcY = -wiy;
							destY = 0;
							sliceHeight = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;
							destY = wiy;
							sliceHeight = pattern.Tile.Height;
						}

						if (destY + sliceHeight > bb.Height) sliceHeight = bb.Height - destY;

						patternRenderer.LoadVector(tile, srcX, srcY, sliceWidth, sliceHeight, destX, destY, null, 0);
					}
				}
			}

			// The opacity is applied to the clip mask before the final copy, as in FormatPlugin.
			if (rs != null)
			{
				rs.Adjust((byte)(byte.MaxValue * opacity + 0.5));
			}

			LoadVector(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, bb.X1, bb.Y1, rs, 0);
		}
	}
}
