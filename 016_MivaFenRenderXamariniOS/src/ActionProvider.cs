/*
 * Draws paths, images and tiled patterns onto a PdfRenderingSurface, reading all clip and blend
 * settings from a stack of graphics states. Paths and images share one pipeline. The three stores
 * are reset, pathFlattener fills segmentList, and rasterizer is bounded by the top state's clip
 * box. Then scanlineFiller paints through a renderer from the surface, using the top state's blend
 * mode and, when the state has one, its mask through clipMask. CleanDirectory, AddImage and
 * RegisterOptions set the matrices that place paths, images and patterns. AddRegistry and
 * BuildBuilder push and pop named states, OpenProject draws masks into surfaces taken from
 * maskPool, and BuildBuilder hands popped soft masks back to it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionProvider
	{
		/// <summary>
		/// rendererType picks the renderer that surface.BuildBuilder returns for every draw.
		/// maskAllocation goes to AllocateEditor for the main surface and for each newly created
		/// mask surface, and it is passed on to the nested renderers that patterns use.
		/// </summary>
		private int rendererType, maskAllocation;

		private object tag;

		/// <summary>
		/// currentMatrix places paths and images. CleanDirectory rebuilds it from baseMatrix, and
		/// patternMatrix is the starting transform for pattern tiling.
		/// </summary>
		private PdfMatrix currentMatrix, baseMatrix, patternMatrix;

		/// <summary>
		/// The bottom state is pushed by the constructor and BuildBuilder never pops it, so Peek
		/// always has a state to return.
		/// </summary>
		private Stack<ContextEventArgs> stateStack;

		/// <summary>
		/// Indexed by the integer value of the top state's PdfBlendMode, so that value must lie in
		/// 0..15.
		/// </summary>
		private ResourceStack[] blendModes;
		/// <summary>
		/// Reused by every draw. nodeList and firstMessage are overwritten each time, and
		/// containerCount is set to false again after the draws that set it.
		/// </summary>
		private MemoryList fillSettings;
		/// <summary>
		/// Reformatted before each draw from the top state's mask and clip box, so it never carries
		/// a previous state's mask.
		/// </summary>
		private NetworkConverter clipMask;
		private ResourceCollection edgeStore;
		private ConfigToken edgeBuilder;
		private MenuAttribute pointStore;
		private MethodList segmentList;
		private PartitionStream pathFlattener;
		private DeploymentResolver rasterizer;
		private ServerDictionary scanlineFiller;
		/// <summary>
		/// Holds mask surfaces between uses. OpenProject asks it for one of the needed size before
		/// creating a new one, and BuildBuilder returns popped masks to it.
		/// </summary>
		private RegistryService maskPool;
		private PdfRenderingSurface surface;

		internal ActionProvider(PdfRenderingSurface surface, int rendererType, int maskAllocation,
		                        int[] lookupTable)
		{
			this.surface = surface;
			this.rendererType = rendererType;
			this.maskAllocation = maskAllocation;
			currentMatrix = new PdfMatrix();
			baseMatrix = new PdfMatrix();
			patternMatrix = new PdfMatrix();
			fillSettings = new MemoryList();
			edgeStore = new ResourceCollection();
			edgeBuilder = new ConfigToken(edgeStore);
			pointStore = new MenuAttribute();
			segmentList = new MethodList();
			pathFlattener = new PartitionStream(1.0, pointStore);
			rasterizer = new DeploymentResolver(edgeBuilder);
			scanlineFiller = new ServerDictionary(lookupTable);
			clipMask = new NetworkConverter();
			maskPool = new RegistryService();

			stateStack = new Stack<ContextEventArgs>();

			// The main surface gets the same maskAllocation that OpenProject later gives each mask
			// surface it creates.
			surface.AllocateEditor(maskAllocation);

			StreamOptions layer = new StreamOptions();

			// Both boxes start as the whole surface. managerCache is the clip box that every
			// drawing method bounds its rasterizer with, and cancelPosition is not read anywhere
			// in this class.
			layer.cancelPosition = new BoundingBox(surface.Bounds);

			layer.managerCache = new BoundingBox(surface.Bounds);

			ContextEventArgs state = new ContextEventArgs();

			state.uriCache = layer;

			// This is the bottom state. The Count > 1 checks in BuildBuilder keep it on the stack
			// for the provider's whole life.
			stateStack.Push(state);

			// Entries 0, 13, 14 and 15 are all DriveSettings instances, so those four blend-mode
			// values paint the same way.
			blendModes = new ResourceStack[16];
			blendModes[0] = new DriveSettings();
			blendModes[1] = new WindowTable();
			blendModes[2] = new AssemblyAttribute();
			blendModes[3] = new Selection();
			blendModes[4] = new CommandConverter();
			blendModes[5] = new ActivatorEventArgs();
			blendModes[6] = new EditorTree();
			blendModes[7] = new ComponentAttribute();
			blendModes[8] = new ActivatorService();
			blendModes[9] = new AssistantScope();
			blendModes[10] = new ViewService();
			blendModes[11] = new Activator();
			blendModes[12] = new ProcessLayout();
			blendModes[13] = new DriveSettings();
			blendModes[14] = new DriveSettings();
			blendModes[15] = new DriveSettings();
		}

		/// <summary>
		/// Holds any caller object. Nothing in this class reads it.
		/// </summary>
		internal object DisposeAspect
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Returns the current baseMatrix instance. AddImage installs a new instance rather than
		/// changing this one, so a reference taken earlier keeps the old values.
		/// </summary>
		internal PdfMatrix ClearToolbar
		{
			get { return baseMatrix; }
		}

		internal PdfRenderingSurface HideGroup
		{
			get { return surface; }
		}

		/// <summary>
		/// Returns the top state's mask surface, the one the drawing methods wrap in clipMask. It
		/// is null when the state has no mask.
		/// </summary>
		internal IMaskRenderingSurface OrderVector()
		{
			return stateStack.Peek().uriCache.uriCache;
		}

		/// <summary>
		/// currentMatrix is reset to baseMatrix before the multiply. Without the reset, repeated
		/// calls would compound: two calls with a scale of 2 would give 4 instead of 2.
		/// </summary>
		internal void CleanDirectory(PdfMatrix matrix)
		{
			currentMatrix.UpdateFrom(baseMatrix);
			currentMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Affects only later CleanDirectory calls. currentMatrix keeps its value until
		/// CleanDirectory runs again.
		/// </summary>
		internal void AddImage(PdfMatrix matrix)
		{
			baseMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Read by RebuildPartition and UpdateDomain as the first factor of each pattern's
		/// placement matrix.
		/// </summary>
		internal void RegisterOptions(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip box as an origin plus a size rather than as two corners.
		/// </summary>
		internal void SortOptions(ref int x, ref int y, ref int width,
		                          ref int height)
		{
			ContextEventArgs state = stateStack.Peek();

			x = state.uriCache.managerCache.X1;

			y = state.uriCache.managerCache.Y1;

			width = state.uriCache.managerCache.Width;

			height = state.uriCache.managerCache.Height;
		}

		internal void ProcessFile(byte value1, byte value2, byte value3, byte value4)
		{
			surface.Clear(value1, value2, value3, value4);
		}

		/// <summary>
		/// The pushed state is built from the current top, and the name is stored so that
		/// BuildBuilder can later pop back down to it.
		/// </summary>
		internal void AddRegistry(string name)
		{
			ContextEventArgs state = new ContextEventArgs(stateStack.Peek());

			state.managerCache = name;

			stateStack.Push(state);
		}

		/// <summary>
		/// Changes only the top state's object. Once BuildBuilder pops it, the blend mode of the
		/// state below applies again.
		/// </summary>
		internal void DetachConnection(PdfBlendMode blendMode)
		{
			stateStack.Peek().handlerInitialized = blendMode;
		}

		internal PdfBlendMode ViewActivator()
		{
			return stateStack.Peek().handlerInitialized;
		}

		/// <summary>
		/// Without a name, one state is popped. With a name, states are popped until one carrying
		/// that name has been popped, but never the bottom state. For example, with stack [base, A,
		/// B, C] and name "A", C, B and A are popped, leaving [base]. With an unknown name,
		/// everything down to base is popped. With only the bottom state present, nothing happens.
		/// </summary>
		internal void BuildBuilder(string name)
		{
			if (stateStack.Count > 1)
			{
				ContextEventArgs state;

				if (name != null)
				{
					state = stateStack.Pop();

					while (state.managerCache != name && stateStack.Count > 1)
						state = stateStack.Pop();
				}
				else
				{
					state = stateStack.Pop();
				}

				// The soft mask of the last popped state goes back to the pool only when the state
				// now on top does not share it. A shared mask is still in use and must not be
				// cleared. The same rule holds when only the bottom state remains.
				if (state.uriCache.handlerInitialized != null)
				{
					if (state.uriCache.handlerInitialized != stateStack.Peek().uriCache.handlerInitialized)
					{
						(state.uriCache.handlerInitialized as PdfRenderingSurface).Clear(0);

						maskPool.ViewStream(state.uriCache.handlerInitialized);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path. The path is flattened untransformed, and SearchToolbar receives
		/// currentMatrix together with the stroke. The coverage it returns is passed to
		/// scanlineFiller as the fill strength.
		/// </summary>
		internal void NavigateXmlFile(GraphicPath path, StrokeContext stroke, bool flag,
		                              byte[] color)
		{
			// Every path and image draw starts by resetting the three shared stores and the
			// rasterizer, because they are reused between calls.
			edgeStore.RebuildSolution();
			pointStore.RebuildSolution();

			segmentList.RebuildSolution();

			rasterizer.HideGroup();

			// Expansion below 1 is raised to 1, so the flattening setting never goes below the
			// value fills use. For example, 0.25 becomes 1.0, while 3.0 stays 3.0.
			double expansion = currentMatrix.Expansion;

			if (expansion < 1.0)
				expansion = 1.0;

			pathFlattener.RegisterAction(expansion);

			pathFlattener.CleanDirectory(path, false, segmentList);

			ContextEventArgs state = stateStack.Peek();

			// Rasterizing is limited to the top state's clip box, given as corners X1, Y1, X2, Y2.
			rasterizer.OrderVector(state.uriCache.managerCache.X1, state.uriCache.managerCache.Y1,
			                                state.uriCache.managerCache.X2, state.uriCache.managerCache.Y2);

			double coverage = rasterizer.SearchToolbar(pathFlattener, stroke, currentMatrix, 1.0, false, flag);

			// The color bytes are ordered R, G, B, A and packed as ARGB. For example, {0x10, 0x20,
			// 0x30, 0xFF} gives 0xFF102030, which as an int is negative because alpha sets the top
			// bit.
			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			SelectionInvoker renderer = surface.BuildBuilder(rendererType);

			fillSettings.nodeList = renderer.SortDevice(argb);
			// The renderer is shared per call to surface.BuildBuilder, so the blend entry is set
			// again before every paint.
			renderer.timerMap = blendModes[(int) state.handlerInitialized];
			// With a state mask, clipMask is cropped to the clip box and used as the fill's mask.
			// Otherwise the fill is unmasked.
			if (state.uriCache.uriCache != null)
			{
				clipMask.FormatSolution(state.uriCache.uriCache, state.uriCache.managerCache.X1,
				                                      state.uriCache.managerCache.Y1,
				                                      state.uriCache.managerCache.Width, state.uriCache.managerCache.Height);
				fillSettings.firstMessage = clipMask;
			}
			else
			{
				fillSettings.firstMessage = null;
			}

			scanlineFiller.UnregisterClient(rasterizer, fillSettings, renderer, false, coverage);
		}

		/// <summary>
		/// Fills a path. Unlike NavigateXmlFile, the path is flattened through currentMatrix here,
		/// and the fill rule is set on the rasterizer instead of computing a stroke coverage, so
		/// the fill strength is a fixed 1.0.
		/// </summary>
		internal void CloneForm(GraphicPath path, PdfFillMode fillMode, bool flag,
		                        byte[] color)
		{
			edgeStore.RebuildSolution();
			pointStore.RebuildSolution();

			segmentList.RebuildSolution();

			rasterizer.HideGroup();

			pathFlattener.RegisterAction(1.0);

			pathFlattener.OrderVector(path, currentMatrix, true, segmentList);

			ContextEventArgs state = stateStack.Peek();

			rasterizer.OrderVector(state.uriCache.managerCache.X1, state.uriCache.managerCache.Y1,
			                                state.uriCache.managerCache.X2, state.uriCache.managerCache.Y2);

			rasterizer.ViewActivator(pathFlattener, 0);

			rasterizer.ClearToolbar = fillMode;

			int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			SelectionInvoker renderer = surface.BuildBuilder(rendererType);
			fillSettings.nodeList = renderer.SortDevice(argb);
			// The flag travels to scanlineFiller in fillSettings.containerCount.
			fillSettings.containerCount = flag;

			renderer.timerMap = blendModes[(int) state.handlerInitialized];
			if (state.uriCache.uriCache != null)
			{
				clipMask.FormatSolution(state.uriCache.uriCache, state.uriCache.managerCache.X1,
				                                      state.uriCache.managerCache.Y1,
				                                      state.uriCache.managerCache.Width, state.uriCache.managerCache.Height);
				fillSettings.firstMessage = clipMask;
			}
			else
			{
				fillSettings.firstMessage = null;
			}

			scanlineFiller.UnregisterClient(rasterizer, fillSettings, renderer, false, 1.0);

			// Reset after the fill so that NavigateXmlFile, which never sets containerCount, does
			// not inherit a true value.
			fillSettings.containerCount = false;
		}

		/// <summary>
		/// Draws a path into a mask surface instead of the page, then hands the mask and its bounds
		/// to the top layer through ReduceDeployment. unclipped only takes effect when the layer's
		/// timerMap is also true. In that case the clip box, the bounds clamping and clipMask are
		/// all skipped.
		/// </summary>
		internal void OpenProject(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode,
		                          bool unclipped)
		{
			edgeStore.RebuildSolution();
			pointStore.RebuildSolution();

			segmentList.RebuildSolution();

			rasterizer.HideGroup();

			pathFlattener.RegisterAction(1.0);

			// Strokes are flattened with an identity matrix, because SearchToolbar applies
			// currentMatrix. Fills are flattened straight into device space.
			if (stroke != null)
			{
				pathFlattener.OrderVector(path, new PdfMatrix(), false, segmentList);
			}
			else
			{
				pathFlattener.OrderVector(path, currentMatrix, true, segmentList);
			}

			ContextEventArgs state = stateStack.Peek();

			if (state.uriCache.timerMap && unclipped)
			{
				// A ±999999 box stands in for no clip limit at all.
				rasterizer.OrderVector(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				rasterizer.OrderVector(state.uriCache.managerCache.X1, state.uriCache.managerCache.Y1,
				                                state.uriCache.managerCache.X2, state.uriCache.managerCache.Y2);
			}

			double coverage = 1.0;

			if (stroke != null)
			{
				// The stroke scale comes from M11. When that is near zero, as in a 90° rotation
				// where the scale sits in M12, M12 is used instead. For example, a 90° turn with
				// scale 2 gives M11 = 0 and |M12| = 2, so lineScale is 2.
				double lineScale = System.Math.Abs(currentMatrix.M11);

				if (lineScale < 0.0001)
					lineScale = System.Math.Abs(currentMatrix.M12);

				coverage = rasterizer.SearchToolbar(pathFlattener, stroke, currentMatrix, lineScale, false, false);
			}
			else
			{
				rasterizer.ViewActivator(pathFlattener, 0);

				rasterizer.ClearToolbar = fillMode;
			}

			IMaskRenderingSurface mask = null;

			// When the rasterizer reports content, its extents give the mask box. The +1 on the
			// far values makes X2 and Y2 exclusive, the same corner form CloseStore builds with x
			// + width: 10 and 19 give X1 = 10, X2 = 20. Otherwise a default box is used.
			BoundingBox bounds = rasterizer.reasonAvailable.ClearProject
				                 ? new BoundingBox(rasterizer.reasonAvailable.idCache, rasterizer.reasonAvailable.timerMap,
				                                   rasterizer.reasonAvailable.handlerCache + 1,
				                                   rasterizer.reasonAvailable.containerCount + 1)
				                 : new BoundingBox();

			// Only the far edges are clamped to the clip box here.
			if (!(state.uriCache.timerMap && unclipped))
			{
				if (bounds.X2 > state.uriCache.managerCache.X2)
					bounds.X2 = state.uriCache.managerCache.X2;

				if (bounds.Y2 > state.uriCache.managerCache.Y2)
					bounds.Y2 = state.uriCache.managerCache.Y2;
			}

			// An empty box leaves mask null, and ReduceDeployment still receives the null mask and
			// the box.
			if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1)
			{
				// A pooled surface of matching size is reused and only moved to the new box. A new
				// surface is made only when the pool has none.
				mask = maskPool.UnregisterClient(bounds.Width, bounds.Height);

				if (mask == null)
				{
					mask = surface.RegisterOptions(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);

					(mask as PdfRenderingSurface).AllocateEditor(maskAllocation);
				}
				else
				{
					mask.MaskBounds.X1 = bounds.X1;
					mask.MaskBounds.Y1 = bounds.Y1;

					mask.MaskBounds.X2 = bounds.X2;
					mask.MaskBounds.Y2 = bounds.Y2;
				}

				// The path is painted into the mask through the mask's own renderer. nodeList and
				// the blend entry are not set here.
				SelectionInvoker renderer = mask.GetMaskRenderer() as SelectionInvoker;

				if (state.uriCache.uriCache != null && !(state.uriCache.timerMap && unclipped))
				{
					clipMask.FormatSolution(state.uriCache.uriCache, state.uriCache.managerCache.X1,
					                                      state.uriCache.managerCache.Y1,
					                                      state.uriCache.managerCache.Width,
					                                      state.uriCache.managerCache.Height);
					fillSettings.firstMessage = clipMask;
				}
				else
				{
					fillSettings.firstMessage = null;
				}

				scanlineFiller.UnregisterClient(rasterizer, fillSettings, renderer, false, coverage);
			}

			state.uriCache.ReduceDeployment(mask, bounds, unclipped);
		}

		/// <summary>
		/// Reads a rectangle from the top layer's soft mask. For example, x = 10, y = 20, width =
		/// 30, height = 40 gives the box (10, 20, 40, 60) before it is cut down to the clip box.
		/// When the layer has no soft mask, a null mask is recorded.
		/// </summary>
		internal void CloseStore(int x, int y, int width, int height)
		{
			ContextEventArgs state = stateStack.Peek();

			BoundingBox bounds = new BoundingBox(x, y, x + width,
			                                    y + height);

			bounds = BoundingBox.Intersect(bounds, state.uriCache.managerCache);

			IMaskRenderingSurface mask = null;

			if (state.uriCache.handlerInitialized != null)
			{
				mask = state.uriCache.handlerInitialized.Extract(bounds);
			}

			state.uriCache.ReduceDeployment(mask, bounds, false);
		}

		/// <summary>
		/// Passes the mask to the top layer through FormatSolution.
		/// </summary>
		internal void IncreaseLine(IMaskRenderingSurface mask)
		{
			stateStack.Peek().uriCache.FormatSolution(mask);
		}

		/// <summary>
		/// Paints a sampler-wrapped image by filling the unit square under currentMatrix. Each
		/// sampler gets the inverse of currentMatrix combined with a scale by the reciprocal of its
		/// source size, which relates device pixels to source pixels. For example, a 200×100 source
		/// gives a scale of 0.005 by 0.01.
		/// </summary>
		internal void ProcessDisk(ReferenceDesigner image, ReferenceDesigner mask, bool flag)
		{
			PdfMatrix imageMatrix = new PdfMatrix(currentMatrix);

			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.CloseStore.Width,
			                                               1.0 / image.CloseStore.Height));

			imageMatrix.Invert();

			image.OpenProject = new DialogEventArgs(imageMatrix);

			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);

				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.CloseStore.Width,
				                                              1.0 / mask.CloseStore.Height));

				maskMatrix.Invert();

				mask.OpenProject = new DialogEventArgs(maskMatrix);

				// Only the mask sampler gets this extra CloneForm call after its matrix is set.
				mask.CloneForm();
			}

			edgeStore.RebuildSolution();
			pointStore.RebuildSolution();

			segmentList.RebuildSolution();

			rasterizer.HideGroup();

			pathFlattener.RegisterAction(1.0);

			// The image occupies the unit square, so currentMatrix alone fixes its position and
			// size on the device.
			GraphicPath unitSquare = new AddinInvoker(new double[] {0, 0, 1, 1});

			pathFlattener.OrderVector(unitSquare, currentMatrix, false, segmentList);

			ContextEventArgs state = stateStack.Peek();

			rasterizer.OrderVector(state.uriCache.managerCache.X1, state.uriCache.managerCache.Y1,
			                                state.uriCache.managerCache.X2, state.uriCache.managerCache.Y2);

			rasterizer.ViewActivator(pathFlattener, 0);

			SelectionInvoker renderer = surface.BuildBuilder(rendererType);

			// Color 0 is used because the samplers supply the pixel colors.
			fillSettings.nodeList = renderer.SortDevice(0);
			renderer.timerMap = blendModes[(int) state.handlerInitialized];
			if (state.uriCache.uriCache != null)
			{
				clipMask.FormatSolution(state.uriCache.uriCache, state.uriCache.managerCache.X1,
				                                      state.uriCache.managerCache.Y1,
				                                      state.uriCache.managerCache.Width, state.uriCache.managerCache.Height);
				fillSettings.firstMessage = clipMask;
			}
			else
			{
				fillSettings.firstMessage = null;
			}

			// For a 1×1 target with the bilinear sampler that ViewDisk builds, every RGB triple in
			// strip 0 is replaced by the strip's average. This changes the image data itself. For
			// example, {10, 20, 30, 30, 40, 50} becomes {20, 30, 40, 20, 30, 40}.
			if (surface.Width == 1 && surface.Height == 1 && image is GroupToken)
			{
				byte[] pixels = ((image.CloseStore.ImageStream as MivaFen.
					Core.PdfImageStream).Strips[0] as byte[]);

				int red = 0, green = 0, blue = 0;

				for (int index = 0; index < pixels.Length; index += 3)
				{
					red += pixels[index];
					green += pixels[index + 1];
					blue += pixels[index + 2];
				}

				// Integer averages truncate. Strip 0 is read as whole triples, and with fewer than
				// three bytes these divisions throw.
				red /= (pixels.Length / 3);
				green /= (pixels.Length / 3);
				blue /= (pixels.Length / 3);

				for (int index = 0; index < pixels.Length; index += 3)
				{
					pixels[index] = (byte) red;
					pixels[index + 1] = (byte) green;
					pixels[index + 2] = (byte) blue;
				}

			}

			fillSettings.containerCount = flag;

			scanlineFiller.ViewStream(rasterizer, fillSettings, renderer, image);

			fillSettings.containerCount = false;
		}

		/// <summary>
		/// Measures the image's device size as the lengths of the unit square's transformed bottom
		/// edge and right edge, rounded to the nearest integer. For example, a matrix scaling x by
		/// 200 and y by 100 gives 200 by 100.
		/// </summary>
		private void GetDeviceSize(out int width, out int height)
		{
			double x0, y0;

			currentMatrix.TransformPoint(0.0, 0.0, out x0, out y0);

			double x1, y1;

			currentMatrix.TransformPoint(1.0, 0.0, out x1, out y1);

			double x2, y2;

			currentMatrix.TransformPoint(1.0, 1.0, out x2, out y2);

			width =
				(int) (System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) +
				       0.5);

			height = (int) (System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The scaling mode chooses which sampler class wraps it, and
		/// opacity is turned into a byte alpha for the sampler.
		/// </summary>
		internal void ViewDisk(PdfVisualImage image, double opacity, bool flag,
		                       PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;

			GetDeviceSize(out deviceWidth, out deviceHeight);

			ReferenceDesigner sampler = null;

			PdfRendererImageScalingMode mode;

			// Downscaling applies only when the device size fits the image in both directions. For
			// example, a 400×300 image drawn at 200×150 downscales, while one drawn at 500×150
			// upscales.
			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
				mode = options.OpaqueImageDownscalingMode;
			else
				mode = options.OpaqueImageUpscalingMode;

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				{
					// Opacity maps to 0..255 rounded. For example, 0.5 gives 128 and 1.0 gives
					// 255.
					sampler = new QueueList(image, null, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bilinear:
				{
					sampler = new GroupToken(image, null, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bicubic:
				{
					ProcessOptions filter = new ProcessOptions();

					filter.ResolvePane(new EmulatorService(), true);

					sampler = new DockingPaneSet(image, null, filter, (byte) (opacity * 255 + 0.5));
				}
					break;
			}

			// If the mode matched none of the cases, sampler is still null here, and ProcessDisk
			// fails on its first use of it.
			ProcessDisk(sampler, null, flag);
		}

		/// <summary>
		/// Draws an image with a mask. A mask sampler is chosen by the mask's bit depth, 1 or 8,
		/// and any other depth leaves it null. The image sampler is then chosen by scaling mode.
		/// maskSampler goes to ProcessDisk in every case.
		/// </summary>
		internal void SaveConnection(PdfVisualImage image, double opacity, bool flag,
		                             PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;

			GetDeviceSize(out deviceWidth, out deviceHeight);

			ReferenceDesigner sampler = null, maskSampler = null;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
					{
						byte[] maskPalette = {0, 0, 0, 255, 255, 255, 255, 255};

						// The mask gets the filtered sampler when it is being shrunk or asks for
						// interpolation. Otherwise it gets the plain sampler.
						if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) ||
						    image.Mask.Interpolate)
						{
							ProcessOptions filter = new ProcessOptions();

							filter.ResolvePane(new EmulatorService(), true);

							maskSampler = new XmlFileResolver(image.Mask, null, filter, maskPalette,
							                                       (byte)(opacity*255 + 0.5));
						}
						else
						{
							maskSampler = new ActivatorSite(image.Mask, null, maskPalette,
							                                      (byte)(opacity*255 + 0.5));
						}
					}
						break;

					case 8:
					{
						if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) ||
						    image.Mask.Interpolate)
						{
							ProcessOptions filter = new ProcessOptions();

							filter.ResolvePane(new EmulatorService(), true);

							maskSampler = new XmlFile(image.Mask, null, filter, (byte) (opacity*255 + 0.5));
						}
						else
						{
							maskSampler = new NetworkManager(image.Mask, null, (byte) (opacity*255 + 0.5));
						}
					}
						break;
				}
			}

			PdfRendererImageScalingMode mode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
				mode = options.TransparentImageDownscalingMode;
			else
				mode = options.TransparentImageUpscalingMode;

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				{
					// The nearest-neighbour sampler is built without maskSampler. The bilinear and
					// bicubic ones take it as an argument.
					sampler = new DeploymentInfo(image, null, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bilinear:
				{
					sampler = new SolutionEventArgs(image, null, (byte) (opacity * 255 + 0.5), maskSampler);
				}
					break;

				case PdfRendererImageScalingMode.Bicubic:
				{
					ProcessOptions filter = new ProcessOptions();

					filter.ResolvePane(new EmulatorService(), true);

					sampler = new MenuEventArgs(image, null, filter, (byte)(opacity*255 + 0.5), maskSampler);
				}
					break;
			}

			ProcessDisk(sampler, maskSampler, flag);
		}

		/// <summary>
		/// Same flow as ViewDisk, but it uses the indexed-image scaling modes and samplers that
		/// take no palette.
		/// </summary>
		internal void CloneNetwork(PdfVisualImage image, double opacity, bool flag,
		                           PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;

			GetDeviceSize(out deviceWidth, out deviceHeight);

			ReferenceDesigner sampler = null;

			PdfRendererImageScalingMode mode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
				mode = options.IndexedImageDownscalingMode;
			else
				mode = options.IndexedImageUpscalingMode;

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				{
					sampler = new NetworkManager(image, null, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bilinear:
				{
					sampler = new WindowService(image, null, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bicubic:
				{
					ProcessOptions filter = new ProcessOptions();

					filter.ResolvePane(new EmulatorService(), true);

					sampler = new XmlFile(image, null, filter, (byte) (opacity * 255 + 0.5));
				}
					break;
			}

			ProcessDisk(sampler, null, flag);
		}

		/// <summary>
		/// Indexed drawing with a palette. The palette is passed unchanged to whichever sampler the
		/// mode selects.
		/// </summary>
		internal void GenerateDisk(PdfVisualImage image, byte[] palette, double opacity,
		                           bool flag, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;

			GetDeviceSize(out deviceWidth, out deviceHeight);

			ReferenceDesigner sampler = null;

			PdfRendererImageScalingMode mode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
				mode = options.IndexedImageDownscalingMode;
			else
				mode = options.IndexedImageUpscalingMode;

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				{
					sampler = new ActivatorSite(image, null, palette, (byte) (opacity * 255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bilinear:
				{
					sampler = new NetworkDictionary(image, null, palette,
					                                           (byte) (opacity*255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bicubic:
				{
					ProcessOptions filter = new ProcessOptions();

					filter.ResolvePane(new EmulatorService(), true);

					sampler = new XmlFileResolver(image, null, filter, palette,
					                                         (byte) (opacity*255 + 0.5));
				}
					break;
			}

			ProcessDisk(sampler, null, flag);
		}

		/// <summary>
		/// Uses the black-and-white scaling modes. Its nearest-neighbour and bilinear samplers are
		/// the same classes GenerateDisk uses, and only the bicubic sampler differs.
		/// </summary>
		internal void FindEmulator(PdfVisualImage image, byte[] palette, double opacity,
		                           bool flag, PdfRendererImageOptions options)
		{
			int deviceWidth, deviceHeight;

			GetDeviceSize(out deviceWidth, out deviceHeight);

			ReferenceDesigner sampler = null;

			PdfRendererImageScalingMode mode;

			if (deviceWidth <= image.Width && deviceHeight <= image.Height)
				mode = options.BlackWhiteImageDownscalingMode;
			else
				mode = options.BlackWhiteImageUpscalingMode;

			switch (mode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				{
					sampler = new ActivatorSite(image, null, palette,
					                                       (byte) (opacity*255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bilinear:
				{
					sampler = new NetworkDictionary(image, null, palette,
					                                           (byte) (opacity*255 + 0.5));
				}
					break;

				case PdfRendererImageScalingMode.Bicubic:
				{
					ProcessOptions filter = new ProcessOptions();

					filter.ResolvePane(new EmulatorService(), true);

					sampler = new DatabaseConverter(image, null, filter, palette,
					                                           (byte) (opacity*255 + 0.5));
				}
					break;
			}

			ProcessDisk(sampler, null, flag);
		}

		/// <summary>
		/// Copies the whole source, starting from its bounds origin, with no mask and options 0.
		/// </summary>
		internal void PublishDevice(PdfRenderingSurface source, int destX, int destY)
		{
			PublishDevice(source, source.Bounds.X1, source.Bounds.Y1, source.Width,
			               source.Height, destX, destY, null, 0);
		}

		/// <summary>
		/// Composites a source rectangle onto this surface using the top state's blend mode. Unlike
		/// the path draws, it does not apply the state's clip box or clipMask itself.
		/// </summary>
		internal void PublishDevice(PdfRenderingSurface source, int srcX, int srcY, int width,
		                            int height, int destX, int destY, IMaskRenderingSurface mask,
		                            int options)
		{
			SelectionInvoker renderer = surface.BuildBuilder(rendererType);

			ContextEventArgs state = stateStack.Peek();

			renderer.timerMap = blendModes[(int) state.handlerInitialized];

			renderer.ListNetwork(source, srcX, srcY, width, height, destX,
			                           destY, mask, options);
		}

		/// <summary>
		/// Tiles a pattern over the top state's clip box. Tiles are copied onto a scratch surface
		/// the size of the clip, through a nested ActionProvider. The scratch surface is then
		/// composited onto this surface in one call, through the layer mask. Aligned patterns place
		/// tiles by column and row times the cell size. Other patterns transform each cell origin.
		/// </summary>
		internal void RebuildPartition(GraphicPattern pattern, double opacity)
		{
			ContextEventArgs state = stateStack.Peek();

			// An empty clip box draws nothing, and it would also give a zero-sized scratch
			// surface.
			if (state.uriCache.managerCache.Width == 0 || state.uriCache.managerCache.Height == 0)
				return;

			BoundingBox clip = state.uriCache.managerCache;

			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix matrix = new PdfMatrix(patternMatrix);

			matrix.Multiply(pattern.Matrix);

			bool aligned;

			// Aligned means the tile box starts at 0,0 and matches the step, and the matrix is a
			// pure scale or a 90° rotation, so cells can be stepped in whole device pixels.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
			    pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				if (matrix.IsScaled() || matrix.Is90Rotated())
				{
					aligned = true;
				}
				else
				{
					aligned = false;
				}
			}
			else
			{
				aligned = false;
			}

			double[] cell = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2],
			                                           pattern.Bbox[3]);

			double cellWidth = cell[2] - cell[0];

			double cellHeight = cell[3] - cell[1];

			// Steps below one pixel are raised to 1, because they are integer divisors below. For
			// example, a cell width of 0.6 gives stepX = 1.
			int stepX = (int) cellWidth;

			int stepY = (int) cellHeight;

			if (stepX == 0)
				stepX = 1;

			if (stepY == 0)
				stepY = 1;

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			// The clip box is taken back into pattern space to find the cells that can reach it.
			double[] area = inverse.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			// The range is widened by one tile box on each side. For example, XStep = 10, a box
			// from 0 to 10 and an area from 25 to 55 give columns floor(1.5) = 1 through ceil(5.5)
			// = 6.
			int firstColumn = (int) System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);

			int lastColumn = (int) System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);

			int firstRow = (int) System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);

			int lastRow = (int) System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

			if (aligned)
			{
				int originX = (int) (matrix.TX + 0.5);

				int originY = (int) (matrix.TY + 0.5);

				// Integer division truncates toward zero, so the decrement turns it into a floor
				// left of the origin. For example, (0 − 15) / 10 gives −1, and the decrement makes
				// it −2. These device-space bounds can only widen the range.
				int minColumn = (clip.X1 - originX) / stepX;

				if (clip.X1 < originX)
					minColumn--;

				if (minColumn < firstColumn)
					firstColumn = minColumn;

				int maxColumn = (clip.X2 - originX) / stepX;

				if (clip.X2 <= originX)
					maxColumn--;

				if (maxColumn > lastColumn)
					lastColumn = maxColumn;

				int minRow = (clip.Y1 - originY) / stepY;

				if (clip.Y1 < originY)
					minRow--;

				if (minRow < firstRow)
					firstRow = minRow;

				int maxRow = (clip.Y2 - originY) / stepY;

				if (clip.Y2 <= originY)
					maxRow--;

				if (maxRow > lastRow)
					lastRow = maxRow;
			}

			double offsetX = cell[0] - matrix.TX;

			double offsetY = cell[1] - matrix.TY;

			// The scratch surface covers only the clip box, so tile offsets below subtract clip.X1
			// and clip.Y1.
			PdfRenderingSurface tileSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);

			// The nested renderer paints into the scratch surface with the same renderer type,
			// mask allocation and scanlineFiller table.
			ActionProvider tileRenderer = new ActionProvider(tileSurface, rendererType, maskAllocation, scanlineFiller.managerCache);

			// This recolors the pattern's own tile surface, so the change stays on the tile after
			// this call.
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			// If the first cell starts right of the clip's left edge, one more column is added so
			// the edge is covered. For example, TX = 5 with column 0 gives left = 5, so
			// firstColumn becomes −1 and that tile covers pixels 0..4.
			int left = (int) (matrix.TX + firstColumn * cellWidth + 0.5) - clip.X1;

			if (left > 0)
				firstColumn--;

			int top = (int) (matrix.TY + firstRow * cellHeight + 0.5) - clip.Y1;

			if (top > 0)
				firstRow--;

			// Taken before tiling, because the tiles are copied without a mask and only the final
			// composite uses it.
			IMaskRenderingSurface mask = state.uriCache.uriCache;

			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					left = (int) (matrix.TX + column * cellWidth + 0.5) - clip.X1;

					if (left + pattern.Tile.Bounds.Width < 0 || left >= clip.Width)
						continue;

					int srcX;
					int dstX;
					int width;

					// A tile hanging off the left edge is cropped. For example, left = −3 with a
					// tile width of 20 gives srcX = 3, dstX = 0 and width = 17. The right side is
					// then trimmed to the clip width.
					if (left < 0)
					{
						srcX = -left;

						dstX = 0;

						width = pattern.Tile.Bounds.Width + left;
					}
					else
					{
						srcX = 0;

						dstX = left;

						width = pattern.Tile.Bounds.Width;
					}

					if (dstX + width > clip.Width)
						width = clip.Width - dstX;

					for (int row = firstRow; row <= lastRow; row++)
					{
						top = (int) (matrix.TY + row * cellHeight + 0.5) - clip.Y1;

						if (top + pattern.Tile.Bounds.Height < 0)
							continue;

						if (top >= clip.Height)
							continue;

						int srcY;

						int dstY;

						int height;

						if (top < 0)
						{
							srcY = -top;

							dstY = 0;

							height = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;

							dstY = top;

							height = pattern.Tile.Bounds.Height;
						}

						if (dstY + height > clip.Height)
							height = clip.Height - dstY;

						tileRenderer.PublishDevice(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}
			else
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						// Each cell origin is transformed on its own. offsetX and offsetY then
						// shift it by the tile box's offset from the matrix translation.
						double px = column * pattern.XStep;

						double py = row * pattern.YStep;

						matrix.TransformPoint(ref px, ref py);

						left = (int) (px + offsetX + 0.5) - clip.X1;

						if (left + pattern.Tile.Width < 0 || left >= clip.Width)
							continue;

						top = (int) (py + offsetY + 0.5) - clip.Y1;

						if (top + pattern.Tile.Height < 0 || top >= clip.Height)
							continue;

						int srcX;

						int dstX;

						int width;

						if (left < 0)
						{
							srcX = -left;

							dstX = 0;

							width = pattern.Tile.Width + left;
						}
						else
						{
							srcX = 0;

							dstX = left;

							width = pattern.Tile.Width;
						}

						if (dstX + width > clip.Width)
							width = clip.Width - dstX;

						int srcY;

						int dstY;

						int height;

						if (top < 0)
						{
							srcY = -top;

							dstY = 0;

							height = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;

							dstY = top;

							height = pattern.Tile.Height;
						}

						if (dstY + height > clip.Height)
							height = clip.Height - dstY;

						tileRenderer.PublishDevice(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}

			// Adjust works on a copy of the layer mask, so the opacity does not stay on it after this call.
			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}

			// Draws the tiled scratch surface at the clip origin, using this provider's blend
			// mode.
			PublishDevice(tileSurface, 0, 0, tileSurface.Width, tileSurface.Height, clip.X1, clip.Y1, mask, 0);
		}

		/// <summary>
		/// Same tiling as RebuildPartition. The only difference is the pattern-space search area
		/// below.
		/// </summary>
		internal void UpdateDomain(GraphicPattern pattern, double opacity)
		{
			ContextEventArgs state = stateStack.Peek();

			if (state.uriCache.managerCache.Width == 0 || state.uriCache.managerCache.Height == 0)
				return;

			BoundingBox clip = state.uriCache.managerCache;

			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix matrix = new PdfMatrix(patternMatrix);

			matrix.Multiply(pattern.Matrix);

			bool aligned;

			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
			    pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				if (matrix.IsScaled() || matrix.Is90Rotated())
				{
					aligned = true;
				}
				else
				{
					aligned = false;
				}
			}
			else
			{
				aligned = false;
			}

			double[] cell = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2],
			                                           pattern.Bbox[3]);

			double cellWidth = cell[2] - cell[0];
			double cellHeight = cell[3] - cell[1];

			int stepX = (int) cellWidth;

			int stepY = (int) cellHeight;

			if (stepX == 0)
				stepX = 1;

			if (stepY == 0)
				stepY = 1;

			PdfMatrix inverse = new PdfMatrix(matrix);

			inverse.Invert();

			// Here the search area runs from device 0,0 to the clip's far corner. For a clip away
			// from the origin, the cell range can hold cells outside the clip, which the per-tile
			// checks then skip.
			double[] area = inverse.TransformRectangle(0, 0, clip.X2, clip.Y2);

			int firstColumn = (int) System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);

			int lastColumn = (int) System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);

			int firstRow = (int) System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);

			int lastRow = (int) System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

			if (aligned)
			{
				int originX = (int) (matrix.TX + 0.5);

				int originY = (int) (matrix.TY + 0.5);

				int minColumn = (clip.X1 - originX) / stepX;

				if (clip.X1 < originX)
					minColumn--;

				if (minColumn < firstColumn)
					firstColumn = minColumn;

				int maxColumn = (clip.X2 - originX) / stepX;

				if (clip.X2 <= originX)
					maxColumn--;

				if (maxColumn > lastColumn)
					lastColumn = maxColumn;

				int minRow = (clip.Y1 - originY) / stepY;

				if (clip.Y1 < originY)
					minRow--;

				if (minRow < firstRow)
					firstRow = minRow;

				int maxRow = (clip.Y2 - originY) / stepY;

				if (clip.Y2 <= originY)
					maxRow--;

				if (maxRow > lastRow)
					lastRow = maxRow;
			}

			double offsetX = cell[0] - matrix.TX;

			double offsetY = cell[1] - matrix.TY;

			PdfRenderingSurface tileSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);

			ActionProvider tileRenderer = new ActionProvider(tileSurface, rendererType, maskAllocation, scanlineFiller.managerCache);

			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}

			int left = (int) (matrix.TX + firstColumn * cellWidth + 0.5) - clip.X1;

			if (left > 0)
				firstColumn--;

			int top = (int) (matrix.TY + firstRow * cellHeight + 0.5) - clip.Y1;

			if (top > 0)
				firstRow--;

			IMaskRenderingSurface mask = state.uriCache.uriCache;

			if (aligned)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					left = (int) (matrix.TX + column * cellWidth + 0.5) - clip.X1;

					if (left + pattern.Tile.Bounds.Width < 0 || left >= clip.Width)
						continue;

					int srcX;
					int dstX;
					int width;

					if (left < 0)
					{
						srcX = -left;

						dstX = 0;

						width = pattern.Tile.Bounds.Width + left;
					}
					else
					{
						srcX = 0;

						dstX = left;

						width = pattern.Tile.Bounds.Width;
					}

					if (dstX + width > clip.Width)
						width = clip.Width - dstX;

					for (int row = firstRow; row <= lastRow; row++)
					{
						top = (int) (matrix.TY + row * cellHeight + 0.5) - clip.Y1;

						if (top + pattern.Tile.Bounds.Height < 0)
							continue;

						if (top >= clip.Height)
							continue;

						int srcY;

						int dstY;

						int height;

						if (top < 0)
						{
							srcY = -top;

							dstY = 0;

							height = pattern.Tile.Bounds.Height - srcY;
						}
						else
						{
							srcY = 0;

							dstY = top;

							height = pattern.Tile.Bounds.Height;
						}

						if (dstY + height > clip.Height)
							height = clip.Height - dstY;

						tileRenderer.PublishDevice(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}
			else
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						double px = column * pattern.XStep;

						double py = row * pattern.YStep;

						matrix.TransformPoint(ref px, ref py);

						left = (int) (px + offsetX + 0.5) - clip.X1;

						if (left + pattern.Tile.Width < 0)
							continue;

						if (left >= clip.Width)
							continue;

						top = (int) (py + offsetY + 0.5) - clip.Y1;

						if (top + pattern.Tile.Height < 0)
							continue;

						if (top >= clip.Height)
							continue;

						int srcX;

						int dstX;

						int width;

						if (left < 0)
						{
							srcX = -left;

							dstX = 0;

							width = pattern.Tile.Width + left;
						}
						else
						{
							srcX = 0;

							dstX = left;

							width = pattern.Tile.Width;
						}

						if (dstX + width > clip.Width)
							width = clip.Width - dstX;

						int srcY;

						int dstY;

						int height;

						if (top < 0)
						{
							srcY = -top;

							dstY = 0;

							height = pattern.Tile.Height - srcY;
						}
						else
						{
							srcY = 0;

							dstY = top;

							height = pattern.Tile.Height;
						}

						if (dstY + height > clip.Height)
							height = clip.Height - dstY;

						tileRenderer.PublishDevice(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
					}
				}
			}

			if (mask != null)
			{
				mask = mask.Merge(mask, new BoundingBox());
				mask.Adjust((byte)(255.0 * opacity + 0.5));
			}

			// As in RebuildPartition, the scratch surface is composited once at the clip origin,
			// with the layer mask's opacity-adjusted result.
			PublishDevice(tileSurface, 0, 0, tileSurface.Width, tileSurface.Height, clip.X1, clip.Y1, mask, 0);
		}
	}
}
