/*
 * Holds the drawing state for one rendering surface and turns path, clip, image and pattern
 * requests into scanline rendering on it. A stack of state records carries the clip rectangle, the
 * clip mask and the blend mode. Pushes copy the top record, and OrderDomain pops records and
 * returns released masks to a pool. Fills, strokes, clip building and image drawing share one edge
 * list, point set, segment queue, flattener and rasterizer, which each call resets first, so one
 * instance handles one drawing call at a time. The drawing matrix is rebuilt from a base matrix,
 * while pattern tiling starts from its own pattern matrix and draws through a nested context into
 * a scratch surface.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssistantContext
	{
		/// <summary>
		/// Selects the renderer that surface.ExtractLine returns for every draw and copy; it is
		/// also handed to nested tiling contexts.
		/// </summary>
		private int rendererMode;
		/// <summary>
		/// Passed to ConnectNode on the target surface and on each newly created mask surface, and
		/// copied into nested tiling contexts.
		/// </summary>
		private int surfaceFormat;

		/// <summary>
		/// Value kept for callers through ViewDomain; nothing in this class reads it.
		/// </summary>
		private object userState;

		/// <summary>
		/// Transform used for drawing. EditTeltanex rebuilds it from baseMatrix each time, so it
		/// never carries over earlier calls.
		/// </summary>
		private PdfMatrix currentMatrix;
		private PdfMatrix baseMatrix;
		/// <summary>
		/// Set by ReplaceConnection and read only by the two pattern tiling methods.
		/// </summary>
		private PdfMatrix patternMatrix;

		/// <summary>
		/// Graphics-state stack. The constructor pushes a base record covering the whole surface,
		/// and OrderDomain never pops below it, so Peek always has a record.
		/// </summary>
		private Stack<TemplateToken> stateStack = null;

		/// <summary>
		/// Compositing handlers indexed by the integer value of the top state's blend mode, so a
		/// mode must cast to 0..15.
		/// </summary>
		private EditorAttribute[] blendModes;

		/// <summary>
		/// Shared fill settings holding the color, the optional clip mask and the antialias flag.
		/// Each draw overwrites the color and mask slots, and methods that set the antialias flag
		/// clear it afterwards so it does not reach the next call.
		/// </summary>
		private PathType fillSettings = new PathType();

		/// <summary>
		/// Reused wrapper that pairs the state's clip mask with the clip rectangle before each
		/// render.
		/// </summary>
		private ToolbarLayout clipMask = new ToolbarLayout();

		/// <summary>
		/// The edge list, point set and segment queue are scratch buffers; every drawing method
		/// clears all three and resets the rasterizer before flattening a new path.
		/// </summary>
		private PathList edgeList = new PathList();
		private DatabaseDesigner edgeBuilder;
		private PathSet pointSet = new PathSet();
		private ServerQueue segmentQueue = new ServerQueue();
		private ClientScope flattener;
		private DialogCollection rasterizer;

		private BookmarkType scanlineRenderer;

		/// <summary>
		/// Pool of spare mask surfaces: InsertCondition asks it for one of a given size, and
		/// OrderDomain hands released masks back.
		/// </summary>
		private DatabaseTree maskPool = new DatabaseTree();

		private PdfRenderingSurface surface;

		/// <summary>
		/// Wires the pipeline: edges collected by edgeBuilder feed the rasterizer, the flattener
		/// writes points into pointSet, and the scanline renderer is built from lookupTable.
		/// </summary>
		internal AssistantContext(PdfRenderingSurface targetSurface, int rendererMode, int surfaceFormat, int[] lookupTable)
		{
			surface = targetSurface;
			this.rendererMode = rendererMode;
			this.surfaceFormat = surfaceFormat;

			currentMatrix = new PdfMatrix();

			baseMatrix = new PdfMatrix();

			patternMatrix = new PdfMatrix();

			edgeBuilder = new DatabaseDesigner(edgeList);

			flattener = new ClientScope(1, pointSet);

			rasterizer = new DialogCollection(edgeBuilder);

			scanlineRenderer = new BookmarkType(lookupTable);

			stateStack = new Stack<TemplateToken>();

			// The surface is set to the pixel format before the base state is pushed; both boxes
			// of the base state start as the full surface bounds.
			targetSurface.ConnectNode(surfaceFormat);
			stateStack.Push(new TemplateToken() { containerCache = new XmlFileSettings() { generatorCount = new BoundingBox(targetSurface.Bounds), urlPosition = new BoundingBox(targetSurface.Bounds) } });
			// Indices 0 and 12 to 15 all get the same handler type; indices 1 to 11 each get a
			// different one.
			blendModes = new EditorAttribute[16];
			blendModes[0] = new EmulatorStream();
			blendModes[1] = new EmulatorInfo();
			blendModes[2] = new WindowScope();
			blendModes[3] = new DockingPaneConverter();
			blendModes[4] = new Client();
			blendModes[5] = new ResourceSettings();
			blendModes[6] = new QueueList();
			blendModes[7] = new ProjectInfo();
			blendModes[8] = new ConnectionStack();
			blendModes[9] = new StubTable();
			blendModes[10] = new OutlineEditor();
			blendModes[11] = new DockingPaneTree();
			blendModes[12] = new EmulatorStream();
			blendModes[13] = new EmulatorStream();
			blendModes[14] = new EmulatorStream();
			blendModes[15] = new EmulatorStream();
		}

		internal object ViewDomain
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

		internal PdfMatrix RemoveBookmark
		{
			get
			{
				return baseMatrix;
			}
		}

		internal PdfRenderingSurface DeployProject
		{
			get
			{
				return surface;
			}
		}

		/// <summary>
		/// Returns the clip mask of the top state, which is null when no mask clip is set.
		/// </summary>
		internal IMaskRenderingSurface ToggleDirectory()
		{
			return stateStack.Peek().containerCache.containerCache;
		}

		/// <summary>
		/// Sets currentMatrix to baseMatrix combined with matrix. Because it starts from baseMatrix
		/// every time, calling it with A and then B leaves base combined with B only, not with A
		/// and B.
		/// </summary>
		internal void EditTeltanex(PdfMatrix matrix)
		{
			currentMatrix.UpdateFrom(baseMatrix);
			currentMatrix.Multiply(matrix);
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's matrix do not reach this context.
		/// currentMatrix keeps its old value until the next EditTeltanex.
		/// </summary>
		internal void EnableClient(PdfMatrix matrix)
		{
			baseMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Stores a copy used as the starting transform for pattern tiles in DisconnectGroup and
		/// EnableResource.
		/// </summary>
		internal void ReplaceConnection(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip rectangle as origin plus size.
		/// </summary>
		internal void AllocateClient(ref int x, ref int y, ref int width, ref int height)
		{
			var clip = stateStack.Peek().containerCache.urlPosition;
			x = clip.X1;
			y = clip.Y1;
			width = clip.Width;
			height = clip.Height;
		}

		internal void ListTemplate(byte component1, byte component2, byte component3, byte component4)
		{
			surface.Clear(component1, component2, component3, component4);
		}

		/// <summary>
		/// Pushes a record built from the top one by its copy constructor and tagged with
		/// groupName, so OrderDomain can later pop back to it by name.
		/// </summary>
		internal void ChangeTextFile(string groupName)
		{
			stateStack.Push(new TemplateToken(stateStack.Peek()) { urlPosition = groupName });
		}

		/// <summary>
		/// The blend mode lives on the top record, so popping the state brings back the previous
		/// mode.
		/// </summary>
		internal void EnableTemplate(PdfBlendMode blendMode)
		{
			stateStack.Peek().outputAvailable = blendMode;
		}

		internal PdfBlendMode BatchBuild()
		{
			return stateStack.Peek().outputAvailable;
		}

		/// <summary>
		/// With a null name only the top record is popped. With a name, records are popped until
		/// one with that name is removed or only the base record remains. Example: for a stack of
		/// base, A, B named g, C, OrderDomain(g) pops C and then B and leaves base, A. When only
		/// the base record is present nothing happens.
		/// </summary>
		internal void OrderDomain(string groupName)
		{
			if (stateStack.Count > 1)
			{
				TemplateToken state;
				if (groupName != null)
				{
					state = stateStack.Pop();
					while (state.urlPosition != groupName && stateStack.Count > 1)
					{
						state = stateStack.Pop();
					}
				}
				else
				{
					state = stateStack.Pop();
				}

				// The popped record's mask surface is released only if it exists and the new top
				// record does not hold the same one, since a shared mask is still in use by the
				// parent. A released mask is cleared to 0 and returned to maskPool for reuse.
				if (state.containerCache.outputAvailable != null)
				{
					if (stateStack.Count == 1 || state.containerCache.outputAvailable != stateStack.Peek().containerCache.outputAvailable)
					{
						(state.containerCache.outputAvailable as PdfRenderingSurface).Clear(0);
						maskPool.CopyMenu(state.containerCache.outputAvailable);
					}
				}
			}
		}

		/// <summary>
		/// Strokes a path. The flattener gets the path with no matrix, and currentMatrix is applied
		/// while AddFile builds the stroke outline; antialias goes to AddFile rather than through
		/// fillSettings.
		/// </summary>
		internal void NavigatePane(GraphicPath path, StrokeContext stroke, bool antialias, byte[] rgba)
		{
			// Clears the scratch buffers and the rasterizer so no edges from an earlier call
			// remain.
			edgeList.CloseEditor();
			pointSet.CloseEditor();
			segmentQueue.CloseEditor();
			rasterizer.DeployProject();

			// The matrix expansion, raised to at least 1, sets the flattening detail: an expansion
			// of 0.5 is passed as 1, while 4 is passed as 4.
			double scale = currentMatrix.Expansion;
			if (scale < 1)
			{
				scale = 1;
			}

			flattener.BuildSelection(scale);

			flattener.EnableClient(path.Start, false, segmentQueue);

			var state = stateStack.Peek();

			// Rasterization is limited to the current clip rectangle.
			rasterizer.ToggleDirectory(state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.X2, state.containerCache.urlPosition.Y2);

			rasterizer.AddFile(flattener, stroke, currentMatrix, 1, false, antialias);

			// Packs rgba, given as R, G, B, A bytes, into ARGB. For {255, 0, 0, 128} this gives
			// 0x80FF0000; an alpha of 128 or more makes the int negative, but it holds the same 32
			// bits.
			int argb = ((int)rgba[3] << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];

			// The renderer comes from the surface for rendererMode. Its color is set through
			// CheckStub, and its compositing handler comes from the top state's blend mode.
			var renderer = surface.ExtractLine(rendererMode);
			fillSettings.messagePosition = renderer.CheckStub(argb);

			renderer.handlerList = blendModes[(int)state.outputAvailable];

			// If the state has a clip mask, the shared clipMask wraps it with the clip rectangle.
			// Otherwise the mask slot is cleared so a mask from an earlier call is not applied.
			if (state.containerCache.containerCache != null)
			{
				clipMask.SplitPath(state.containerCache.containerCache, state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.Width, state.containerCache.urlPosition.Height);
				fillSettings.previousLock = clipMask;
			}
			else
			{
				fillSettings.previousLock = null;
			}

			scanlineRenderer.ReplaceDisk(rasterizer, fillSettings, renderer, false);
		}

		/// <summary>
		/// Fills a path under fillMode. Unlike NavigatePane, the flattener gets currentMatrix
		/// directly, and antialiasing goes through fillSettings.
		/// </summary>
		internal void ExtractLine(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] rgba)
		{
			edgeList.CloseEditor();
			pointSet.CloseEditor();
			segmentQueue.CloseEditor();
			rasterizer.DeployProject();

			flattener.BuildSelection(1);

			flattener.EditTeltanex(path.Start, currentMatrix, true, segmentQueue);

			var state = stateStack.Peek();

			rasterizer.ToggleDirectory(state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.X2, state.containerCache.urlPosition.Y2);

			rasterizer.BatchBuild(flattener, 0);

			rasterizer.RemoveBookmark(fillMode);

			int argb = ((int)rgba[3] << 24) + ((int)rgba[0] << 16) + ((int)rgba[1] << 8) + (int)rgba[2];

			var renderer = surface.ExtractLine(rendererMode);
			fillSettings.messagePosition = renderer.CheckStub(argb);
			// Set for this render only and reset to false at the end, because fillSettings is
			// shared by every drawing call.
			fillSettings.idAvailable = antialias;
			renderer.handlerList = blendModes[(int)state.outputAvailable];

			if (state.containerCache.containerCache != null)
			{
				clipMask.SplitPath(state.containerCache.containerCache, state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.Width, state.containerCache.urlPosition.Height);
				fillSettings.previousLock = clipMask;
			}
			else
			{
				fillSettings.previousLock = null;
			}

			scanlineRenderer.ReplaceDisk(rasterizer, fillSettings, renderer, false);

			fillSettings.idAvailable = false;
		}

		/// <summary>
		/// Builds a clip mask from a path: its stroke outline when stroke is set, or its fill under
		/// fillMode otherwise. The mask and its bounds go to the top state through GenerateCommand.
		/// When the state's handlerList flag and accumulate are both true, the mask is built
		/// without the current clip rectangle or clip mask.
		/// </summary>
		internal void InsertCondition(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool accumulate)
		{
			edgeList.CloseEditor();
			pointSet.CloseEditor();
			segmentQueue.CloseEditor();
			rasterizer.DeployProject();

			flattener.BuildSelection(1);

			// For strokes the path is flattened with a fresh PdfMatrix and currentMatrix is
			// applied during stroking instead; fills are flattened through currentMatrix.
			if (stroke != null)
			{
				flattener.EditTeltanex(path.Start, new PdfMatrix(), false, segmentQueue);
			}
			else
			{
				flattener.EditTeltanex(path.Start, currentMatrix, true, segmentQueue);
			}

			var state = stateStack.Peek();

			// The ±999999 box keeps the clip rectangle from limiting rasterization of accumulated
			// masks.
			if (state.containerCache.handlerList & accumulate)
			{
				rasterizer.ToggleDirectory(-999999, -999999, 999999, 999999);
			}
			else
			{
				rasterizer.ToggleDirectory(state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.X2, state.containerCache.urlPosition.Y2);
			}

			if (stroke != null)
			{
				// The line width scale is M11. When M11 is below 0.0001, as for a 90° rotation
				// where it is 0, M12 is used instead; a negative M11 also falls back to M12.
				double lineScale = currentMatrix.M11;

				if (lineScale < 0.0001)
				{
					lineScale = currentMatrix.M12;
				}

				rasterizer.AddFile(flattener, stroke, currentMatrix, lineScale, false, false);
			}
			else
			{
				rasterizer.BatchBuild(flattener, 0);

				rasterizer.RemoveBookmark(fillMode);
			}

			IMaskRenderingSurface maskSurface = null;
			// When InsertDisk is set, the bounds come from the rasterizer's extent with 1 added to
			// the two far edges, so pixels 10..19 give X1 10, X2 20 and width 10. Otherwise the
			// default box is used.
			BoundingBox bounds = rasterizer.containerPosition.InsertDisk ? new BoundingBox(rasterizer.containerPosition.idID, rasterizer.containerPosition.handlerList, rasterizer.containerPosition.previousNames + 1, rasterizer.containerPosition.idAvailable + 1) : new BoundingBox();

			// Outside accumulate mode the far edges are clamped to the clip rectangle; X1 and Y1
			// are left as they are.
			if (!(state.containerCache.handlerList & accumulate))
			{
				if (bounds.X2 > state.containerCache.urlPosition.X2)
				{
					bounds.X2 = state.containerCache.urlPosition.X2;
				}

				if (bounds.Y2 > state.containerCache.urlPosition.Y2)
				{
					bounds.Y2 = state.containerCache.urlPosition.Y2;
				}
			}

			// Only a non-empty box gets a mask surface. Otherwise maskSurface stays null and is
			// still passed to GenerateCommand with the bounds.
			if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1)
			{
				// A pooled surface of this size is preferred. A new one is created from the target
				// surface and set to the pixel format only when the pool has none.
				maskSurface = maskPool.ReplaceDisk(bounds.Width, bounds.Height);

				if (maskSurface == null)
				{
					maskSurface = surface.ListTemplate(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);

					(maskSurface as PdfRenderingSurface).ConnectNode(surfaceFormat);
				}
				else
				{
					(maskSurface as PdfRenderingSurface).previousNames = bounds.Width;
					(maskSurface as PdfRenderingSurface).idAvailable = bounds.Height;
					// A pooled surface is moved to the new bounds after its size fields are set.
					maskSurface.MaskBounds.X1 = bounds.X1;
					maskSurface.MaskBounds.Y1 = bounds.Y1;
					maskSurface.MaskBounds.X2 = bounds.X2;
					maskSurface.MaskBounds.Y2 = bounds.Y2;
				}

				PathStream maskRenderer = maskSurface.GetMaskRenderer() as PathStream;

				// The existing clip mask limits the new mask, except when the handlerList flag and
				// accumulate are both set, matching the wide rasterizer box chosen above.
				if (state.containerCache.containerCache != null)
				{
					if (!state.containerCache.handlerList || !accumulate)
					{
						clipMask.SplitPath(state.containerCache.containerCache, state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.Width, state.containerCache.urlPosition.Height);
						fillSettings.previousLock = clipMask;
					}
					else
					{
						fillSettings.previousLock = null;
					}
				}
				else
				{
					fillSettings.previousLock = null;
				}

				scanlineRenderer.ReplaceDisk(rasterizer, fillSettings, maskRenderer, false);
			}

			// Runs even when maskSurface is null, so a path that covers no pixels still updates
			// the state, with bounds that enclose nothing.
			state.containerCache.GenerateCommand(maskSurface, bounds, accumulate);
		}

		/// <summary>
		/// Clips to a rectangle. The rectangle is intersected with the current clip, and if the
		/// state holds a mask in outputAvailable, the matching part is extracted so the new clip
		/// keeps it. This path never accumulates.
		/// </summary>
		internal void ChangeEmulator(int x, int y, int width, int height)
		{
			var state = stateStack.Peek();
			var bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, state.containerCache.urlPosition);

			IMaskRenderingSurface maskSurface = null;

			if (state.containerCache.outputAvailable != null)
			{
				maskSurface = state.containerCache.outputAvailable.Extract(bounds);
			}

			state.containerCache.GenerateCommand(maskSurface, bounds, false);
		}

		/// <summary>
		/// Installs the given mask on the top state through SplitPath.
		/// </summary>
		internal void ListNode(IMaskRenderingSurface mask)
		{
			var state = stateStack.Peek();

			state.containerCache.SplitPath(mask);
		}

		/// <summary>
		/// Draws an image into the unit square mapped by currentMatrix. Each source gets the
		/// inverse of currentMatrix combined with a 1/width by 1/height scale, which takes device
		/// points back to image pixels; for a 200×100 image the scale is 0.005 by 0.01. The square
		/// is filled with color 0, and imageSource supplies the pixels through CopyMenu.
		/// </summary>
		internal void ReplaceIcon(MethodSet imageSource, MethodSet maskSource, bool antialias)
		{
			PdfMatrix imageMatrix = new PdfMatrix(currentMatrix);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageSource.ChangeEmulator.Width, 1.0 / imageSource.ChangeEmulator.Height));
			imageMatrix.Invert();

			imageSource.InsertCondition = new ActionDesigner(imageMatrix);

			// The mask source gets its own matrix and its ExtractLine call before drawing;
			// NavigateDialog also passes it into imageSource's constructor.
			if (maskSource != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSource.ChangeEmulator.Width, 1.0 / maskSource.ChangeEmulator.Height));
				maskMatrix.Invert();

				maskSource.InsertCondition = new ActionDesigner(maskMatrix);

				maskSource.ExtractLine();
			}

			edgeList.CloseEditor();
			pointSet.CloseEditor();
			segmentQueue.CloseEditor();
			rasterizer.DeployProject();

			flattener.BuildSelection(1);

			// The closed path (0,0), (1,0), (1,1), (0,1), flattened through currentMatrix, gives
			// the image's outline on the device.
			GraphicPath unitSquare = new GraphicPath();
			unitSquare.ResolvePlugin(0, 0);
			unitSquare.RemoveBookmark(1, 0);
			unitSquare.RemoveBookmark(1, 1);
			unitSquare.RemoveBookmark(0, 1);
			unitSquare.BuildSelection();

			flattener.EditTeltanex(unitSquare.Start, currentMatrix, false, segmentQueue);

			var state = stateStack.Peek();

			rasterizer.ToggleDirectory(state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.X2, state.containerCache.urlPosition.Y2);

			rasterizer.BatchBuild(flattener, 0);

			var maskRenderer = surface.ExtractLine(rendererMode);
			// Color 0 is set here; the visible pixels come from imageSource rather than from a
			// flat color.
			fillSettings.messagePosition = maskRenderer.CheckStub(0);
			maskRenderer.handlerList = blendModes[(int)state.outputAvailable];

			if (state.containerCache.containerCache != null)
			{
				clipMask.SplitPath(state.containerCache.containerCache, state.containerCache.urlPosition.X1, state.containerCache.urlPosition.Y1, state.containerCache.urlPosition.Width, state.containerCache.urlPosition.Height);
				fillSettings.previousLock = clipMask;
			}
			else
			{
				fillSettings.previousLock = null;
			}

			fillSettings.idAvailable = antialias;
			scanlineRenderer.CopyMenu(rasterizer, fillSettings, maskRenderer, imageSource);
			fillSettings.idAvailable = false;
		}

		/// <summary>
		/// Measures the unit square's edges after currentMatrix: width is the rounded length of the
		/// mapped edge (0,0)-(1,0), and height that of (1,0)-(1,1). A 300 by 150 scale gives 300
		/// and 150, and the same scale rotated by 90° gives the same lengths.
		/// </summary>
		private void GetDeviceSize(out int width, out int height)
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
		/// Chooses the first source type when the image is drawn at or below its own size in both
		/// directions or asks for interpolation, and the second when it is enlarged without
		/// interpolation. Opacity becomes a byte by rounding: 0.5 gives 128.
		/// </summary>
		internal void SearchCondition(PdfVisualImage image, double opacity, bool antialias)
		{
			int deviceWidth, deviceHeight;
			GetDeviceSize(out deviceWidth, out deviceHeight);

			MethodSet imageSource;
			if ((deviceWidth <= image.Width && deviceHeight <= image.Height) || image.Interpolate)
			{
				imageSource = new ActivityTable(image, null, (byte)(opacity * 255 + 0.5));
			}
			else
			{
				imageSource = new StubProvider(image, null, (byte)(opacity * 255 + 0.5));
			}

			ReplaceIcon(imageSource, null, antialias);
		}

		/// <summary>
		/// Draws an image with an optional mask of 1 or 8 bits per component. Each mask source is
		/// chosen by the same size test against the mask's own size; any other bit depth leaves
		/// maskSource null. The image source is always the same type and is built with the mask
		/// source.
		/// </summary>
		internal void NavigateDialog(PdfVisualImage image, double opacity, bool antialias)
		{
			int deviceWidth, deviceHeight;
			GetDeviceSize(out deviceWidth, out deviceHeight);

			MethodSet imageSource;
			MethodSet maskSource = null;

			if (image.Mask != null)
			{
				int bitsPerComponent = image.Mask.BitsPerComponent;
				switch (bitsPerComponent)
				{
					case 1:
						byte[] palette = new byte[] { 0, 0, 0, 0xff, 0xff, 0xff, 0xff, 0xff };

						if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
						{
							// Sampled variants get a ReferenceStream set up with a BookmarkService
							// before they are built.
							ReferenceStream sampler = new ReferenceStream(); sampler.ConnectNode(new BookmarkService(), true);
							maskSource = new IconSettings(image.Mask, null, sampler, palette, (byte)(opacity * 255 + 0.5));
						}
						else
						{
							maskSource = new DockingPaneResolver(image.Mask, null, palette, (byte)(opacity * 255 + 0.5));
						}
						break;
					case 8:
						if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
						{
							ReferenceStream sampler = new ReferenceStream(); sampler.ConnectNode(new BookmarkService(), true);
							maskSource = new RegistryScope(image.Mask, null, sampler, (byte)(opacity * 255 + 0.5));
						}
						else
						{
							maskSource = new VectorType(image.Mask, null, (byte)(opacity * 255 + 0.5));
						}
						break;
				}
			}

			imageSource = new ActionEventArgs(image, null, (byte)(opacity * 255 + 0.5), maskSource);

			ReplaceIcon(imageSource, maskSource, antialias);
		}

		/// <summary>
		/// Uses the same size test as SearchCondition, choosing between a sampled source built with
		/// a ReferenceStream and a direct one.
		/// </summary>
		internal void PrintQueue(PdfVisualImage image, double opacity, bool antialias)
		{
			int deviceWidth, deviceHeight;
			GetDeviceSize(out deviceWidth, out deviceHeight);

			MethodSet imageSource;
			if ((deviceWidth <= image.Width && deviceHeight <= image.Height) || image.Interpolate)
			{
				ReferenceStream sampler = new ReferenceStream(); sampler.ConnectNode(new BookmarkService(), true);
				imageSource = new RegistryScope(image, null, sampler, (byte)(opacity * 255 + 0.5));
			}
			else
			{
				imageSource = new VectorType(image, null, (byte)(opacity * 255 + 0.5));
			}

			ReplaceIcon(imageSource, null, antialias);
		}

		/// <summary>
		/// Palette variant: the caller's palette goes to whichever candidate source is chosen.
		/// </summary>
		internal void AllocateConfig(PdfVisualImage image, byte[] palette, double opacity, bool antialias)
		{
			int deviceWidth, deviceHeight;
			GetDeviceSize(out deviceWidth, out deviceHeight);

			MethodSet imageSource;
			if ((deviceWidth <= image.Width && deviceHeight <= image.Height) || image.Interpolate)
			{
				ReferenceStream sampler = new ReferenceStream(); sampler.ConnectNode(new BookmarkService(), true);
				imageSource = new IconSettings(image, null, sampler, palette, (byte)(opacity * 255 + 0.5));
			}
			else
			{
				imageSource = new DockingPaneResolver(image, null, palette, (byte)(opacity * 255 + 0.5));
			}

			ReplaceIcon(imageSource, null, antialias);
		}

		/// <summary>
		/// Like AllocateConfig, but a different source type is used in the sampled case; the
		/// enlarged case uses the same DockingPaneResolver.
		/// </summary>
		internal void HideImage(PdfVisualImage image, byte[] palette, double opacity, bool antialias)
		{
			int deviceWidth, deviceHeight;
			GetDeviceSize(out deviceWidth, out deviceHeight);

			MethodSet imageSource;
			if ((deviceWidth <= image.Width && deviceHeight <= image.Height) || image.Interpolate)
			{
				ReferenceStream sampler = new ReferenceStream(); sampler.ConnectNode(new BookmarkService(), true);
				imageSource = new RegistryEditor(image, null, sampler, palette, (byte)(opacity * 255 + 0.5));
			}
			else
			{
				imageSource = new DockingPaneResolver(image, null, palette, (byte)(opacity * 255 + 0.5));
			}

			ReplaceIcon(imageSource, null, antialias);
		}

		/// <summary>
		/// Copies the whole source surface from its bounds origin with no mask. previousNames and
		/// idAvailable are the size fields that InsertCondition sets to width and height.
		/// </summary>
		internal void FindSelection(PdfRenderingSurface source, int destX, int destY)
		{
			FindSelection(source, source.Bounds.X1, source.Bounds.Y1, source.previousNames, source.idAvailable, destX, destY, null, 0);
		}

		/// <summary>
		/// Copies a source region to (destX, destY) through the renderer for rendererMode,
		/// composited with the top state's blend mode and the optional mask.
		/// </summary>
		internal void FindSelection(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOption)
		{
			var renderer = surface.ExtractLine(rendererMode);
			var state = stateStack.Peek();
			renderer.handlerList = blendModes[(int)state.outputAvailable];
			renderer.IncreaseAssembly(source, sourceX, sourceY, width, height, destX, destY, mask, maskOption);
		}

		/// <summary>
		/// Fills the clip rectangle with a tiled pattern. A nested context copies tiles into a
		/// scratch surface the size of the clip, and that surface is then composited onto the
		/// target at the clip origin through the state's clip mask.
		/// </summary>
		internal void DisconnectGroup(GraphicPattern pattern, double opacity)
		{
			var state = stateStack.Peek();

			// An empty clip draws nothing and never creates a zero-sized scratch surface.
			if (state.containerCache.urlPosition.Width == 0 || state.containerCache.urlPosition.Height == 0)
			{
				return;
			}

			BoundingBox clip = state.containerCache.urlPosition;
			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix tileMatrix = new PdfMatrix(patternMatrix);
			tileMatrix.Multiply(pattern.Matrix);

			bool alignedTiles;

			// Tiles are aligned when the bounding box starts at the origin, spans exactly one
			// step, and the matrix only scales or rotates by 90°. Then each tile has the same
			// device size and can be placed in integer steps.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated()))
			{
				alignedTiles = true;
			}
			else
			{
				alignedTiles = false;
			}

			double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];

			// Step sizes truncate the device tile size and are raised to at least 1, so the
			// integer divisions below never divide by zero.
			int stepX = (int)(tileWidth);
			int stepY = (int)(tileHeight);

			if (stepX == 0)
				stepX = 1;

			if (stepY == 0)
				stepY = 1;

			PdfMatrix inverseMatrix = new PdfMatrix(tileMatrix);
			inverseMatrix.Invert();

			// The clip is taken into pattern space. The column range runs from floor((left − bbox
			// right) / XStep) to ceil((right − bbox left) / XStep), so any tile overlapping the
			// clip is included; a clip of 0..250 with bbox 0..100 and XStep 100 gives columns −1
			// to 3.
			double[] patternRect = inverseMatrix.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);

			int firstColumn = (int)(Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep));
			int lastColumn = (int)(Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep));
			int firstRow = (int)(Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep));
			int lastRow = (int)(Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep));

			if (alignedTiles)
			{
				int originX = (int)(tileMatrix.TX + 0.5);
				int originY = (int)(tileMatrix.TY + 0.5);

				// Integer division truncates toward zero, so a clip edge left of the origin needs
				// one more step down: X1 −30, origin 0 and step 100 give 0, then −1. The aligned
				// range can only widen the pattern-space range.
				int startColumn = (clip.X1 - originX) / stepX;
				if (clip.X1 < originX)
					startColumn--;

				if (startColumn < firstColumn)
					firstColumn = startColumn;

				int endColumn = (clip.X2 - originX) / stepX;

				// An edge at or before the origin is moved down one step by the same rule.
				if (clip.X2 <= originX)
					endColumn--;

				if (endColumn > lastColumn)
					lastColumn = endColumn;

				int startRow = (clip.Y1 - originY) / stepY;

				if (clip.Y1 < originY)
					startRow--;

				if (startRow < firstRow)
					firstRow = startRow;

				int endRow = (clip.Y2 - originY) / stepY;

				if (clip.Y2 <= originY)
					endRow--;

				if (endRow > lastRow)
					lastRow = endRow;
			}

			// The offset from the matrix translation to the mapped bbox corner, used to place each
			// unaligned tile.
			double offsetX = tileRect[0] - tileMatrix.TX;
			double offsetY = tileRect[1] - tileMatrix.TY;

			var tileSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			// Tiles go into the scratch surface through a second context on it, which gets
			// scanlineRenderer.urlPosition in the lookupTable slot.
			var tileContext = new AssistantContext(tileSurface, rendererMode, surfaceFormat, scanlineRenderer.urlPosition);

			// A non-zero ArgbFill is applied to the tile's opaque pixels before tiling.
			if (pattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(pattern.ArgbFill);

			int sourceX, sourceY, destX, destY, copyWidth, copyHeight;
			// If the first column's left edge already lies inside the clip, one more column is
			// added so the clip's left margin is covered; rows get the same treatment.
			int left = (int)(tileMatrix.TX + firstColumn * tileWidth + 0.5) - clip.X1;

			if (left > 0)
				firstColumn--;

			int top = (int)(tileMatrix.TY + firstRow * tileHeight + 0.5) - clip.Y1;

			if (top > 0)
				firstRow--;

			IMaskRenderingSurface mask = state.containerCache.containerCache;

			if (alignedTiles)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					// A tile's position is rounded from the matrix translation plus whole tile
					// widths; tiles lying entirely left or right of the clip are skipped.
					left = (int)(tileMatrix.TX + column * tileWidth + 0.5) - clip.X1;

					if (left + pattern.Tile.Bounds.Width >= 0)
					{
						if (left < clip.Width)
						{
							// A tile crossing the left edge is trimmed: left −20 with width 64
							// gives sourceX 20, destX 0 and copyWidth 44. The width is then cut at
							// the clip's right edge.
							if (left < 0)
							{
								sourceX = -left;
								destX = 0;
								copyWidth = pattern.Tile.Bounds.Width + left;
							}
							else
							{
								sourceX = 0;
								destX = left;
								copyWidth = pattern.Tile.Bounds.Width;
							}

							if (destX + copyWidth > clip.Width)
								copyWidth = clip.Width - destX;

							for (int row = firstRow; row <= lastRow; row++)
							{
								top = (int)(tileMatrix.TY + row * tileHeight + 0.5) - clip.Y1;

								if (top + pattern.Tile.Bounds.Height >= 0)
								{
									if (top < clip.Height)
									{
										if (top < 0)
										{
											sourceY = -top;
											destY = 0;
											copyHeight = pattern.Tile.Bounds.Height - sourceY;
										}
										else
										{
											sourceY = 0;
											destY = top;
											copyHeight = pattern.Tile.Bounds.Height;
										}

										if (destY + copyHeight > clip.Height)
											copyHeight = clip.Height - destY;

										// The copy runs through the nested context, so it lands in
										// the scratch surface in clip-relative coordinates and
										// with no mask.
										tileContext.FindSelection(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				double tileX, tileY;
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						// Unaligned tiles are placed by mapping each step origin through
						// tileMatrix, adding the bbox offset and rounding; their sizes come from
						// the tile's previousNames and idAvailable.
						tileX = column * pattern.XStep;
						tileY = row * pattern.YStep;
						tileMatrix.TransformPoint(ref tileX, ref tileY);

						left = (int)(tileX + offsetX + 0.5) - clip.X1;

						if (left + pattern.Tile.previousNames >= 0)
						{
							if (left < clip.Width)
							{
								top = (int)(tileY + offsetY + 0.5) - clip.Y1;

								if (top + pattern.Tile.idAvailable >= 0)
								{
									if (top < clip.Height)
									{
										if (left < 0)
										{
											sourceX = -left;
											destX = 0;
											copyWidth = pattern.Tile.previousNames + left;
										}
										else
										{
											sourceX = 0;
											destX = left;
											copyWidth = pattern.Tile.previousNames;
										}

										if (destX + copyWidth > clip.Width)
											copyWidth = clip.Width - destX;

										if (top < 0)
										{
											sourceY = -top;
											destY = 0;
											copyHeight = pattern.Tile.idAvailable - sourceY;
										}
										else
										{
											sourceY = 0;
											destY = top;
											copyHeight = pattern.Tile.idAvailable;
										}

										if (destY + copyHeight > clip.Height)
											copyHeight = clip.Height - destY;

										tileContext.FindSelection(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
									}
								}
							}
						}
					}
				}
			}

			// The state's clip mask is adjusted with the opacity byte before the final composite;
			// opacity 0.25 gives 64.
			if (mask != null)
			{
				mask.Adjust((byte)(255 * opacity + 0.5));
			}

			// Composites the scratch surface at the clip origin through the mask, using the
			// current blend mode.
			FindSelection(tileSurface, 0, 0, tileSurface.previousNames, tileSurface.idAvailable, clip.X1, clip.Y1, mask, 0);
		}

		/// <summary>
		/// Tiles a pattern like DisconnectGroup, with tile positions taken from the tile matrix
		/// relative to the clip origin.
		/// </summary>
		internal void EnableResource(GraphicPattern pattern, double opacity)
		{
			// Follows the same steps as DisconnectGroup; only the box used for the pattern-space
			// range differs.
			var state = stateStack.Peek();

			if (state.containerCache.urlPosition.Width == 0 || state.containerCache.urlPosition.Height == 0)
			{
				return;
			}

			BoundingBox clip = state.containerCache.urlPosition;
			PdfRenderingSurface tile = pattern.Tile;

			PdfMatrix tileMatrix = new PdfMatrix(patternMatrix);
			tileMatrix.Multiply(pattern.Matrix);

			bool alignedTiles;

			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (tileMatrix.IsScaled() || tileMatrix.Is90Rotated()))
			{
				alignedTiles = true;
			}
			else
			{
				alignedTiles = false;
			}

			double[] tileRect = tileMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double tileWidth = tileRect[2] - tileRect[0];
			double tileHeight = tileRect[3] - tileRect[1];

			int stepX = (int)(tileWidth);
			int stepY = (int)(tileHeight);

			if (stepX == 0)
				stepX = 1;

			if (stepY == 0)
				stepY = 1;

			PdfMatrix inverseMatrix = new PdfMatrix(tileMatrix);
			inverseMatrix.Invert();

			// The box taken into pattern space runs from (0, 0) to the clip's far corner instead
			// of from its near corner. Tiles computed outside the clip are skipped by the position
			// tests below.
			double[] patternRect = inverseMatrix.TransformRectangle(0, 0, clip.X2, clip.Y2);

			int firstColumn = (int)(Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep));
			int lastColumn = (int)(Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep));
			int firstRow = (int)(Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep));
			int lastRow = (int)(Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep));

			if (alignedTiles)
			{
				int originX = (int)(tileMatrix.TX + 0.5);
				int originY = (int)(tileMatrix.TY + 0.5);

				int startColumn = (clip.X1 - originX) / stepX;
				if (clip.X1 < originX)
					startColumn--;

				if (startColumn < firstColumn)
					firstColumn = startColumn;

				int endColumn = (clip.X2 - originX) / stepX;

				if (clip.X2 <= originX)
					endColumn--;

				if (endColumn > lastColumn)
					lastColumn = endColumn;

				int startRow = (clip.Y1 - originY) / stepY;

				if (clip.Y1 < originY)
					startRow--;

				if (startRow < firstRow)
					firstRow = startRow;

				int endRow = (clip.Y2 - originY) / stepY;

				if (clip.Y2 <= originY)
					endRow--;

				if (endRow > lastRow)
					lastRow = endRow;
			}

			double offsetX = tileRect[0] - tileMatrix.TX;
			double offsetY = tileRect[1] - tileMatrix.TY;

			// Sets up the scratch surface and nested context the same way as DisconnectGroup.
			var tileSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
			var tileContext = new AssistantContext(tileSurface, rendererMode, surfaceFormat, scanlineRenderer.urlPosition);

			if (pattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(pattern.ArgbFill);

			int sourceX, sourceY, destX, destY, copyWidth, copyHeight;
			int left = (int)(tileMatrix.TX + firstColumn * tileWidth + 0.5) - clip.X1;

			if (left > 0)
				firstColumn--;

			int top = (int)(tileMatrix.TY + firstRow * tileHeight + 0.5) - clip.Y1;

			if (top > 0)
				firstRow--;

			IMaskRenderingSurface mask = state.containerCache.containerCache;

			if (alignedTiles)
			{
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					left = (int)(tileMatrix.TX + column * tileWidth + 0.5) - clip.X1;

					if (left + pattern.Tile.Bounds.Width >= 0)
					{
						if (left < clip.Width)
						{
							if (left < 0)
							{
								sourceX = -left;
								destX = 0;
								copyWidth = pattern.Tile.Bounds.Width + left;
							}
							else
							{
								sourceX = 0;
								destX = left;
								copyWidth = pattern.Tile.Bounds.Width;
							}

							if (destX + copyWidth > clip.Width)
								copyWidth = clip.Width - destX;

							for (int row = firstRow; row <= lastRow; row++)
							{
								top = (int)(tileMatrix.TY + row * tileHeight + 0.5) - clip.Y1;

								if (top + pattern.Tile.Bounds.Height >= 0)
								{
									if (top < clip.Height)
									{
										if (top < 0)
										{
											sourceY = -top;
											destY = 0;
											copyHeight = pattern.Tile.Bounds.Height - sourceY;
										}
										else
										{
											sourceY = 0;
											destY = top;
											copyHeight = pattern.Tile.Bounds.Height;
										}

										if (destY + copyHeight > clip.Height)
											copyHeight = clip.Height - destY;

										tileContext.FindSelection(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				double tileX, tileY;
				for (int column = firstColumn; column <= lastColumn; column++)
				{
					for (int row = firstRow; row <= lastRow; row++)
					{
						tileX = column * pattern.XStep;
						tileY = row * pattern.YStep;
						tileMatrix.TransformPoint(ref tileX, ref tileY);

						left = (int)(tileX + offsetX + 0.5) - clip.X1;

						if (left + pattern.Tile.previousNames >= 0)
						{
							if (left < clip.Width)
							{
								top = (int)(tileY + offsetY + 0.5) - clip.Y1;

								if (top + pattern.Tile.idAvailable >= 0)
								{
									if (top < clip.Height)
									{
										if (left < 0)
										{
											sourceX = -left;
											destX = 0;
											copyWidth = pattern.Tile.previousNames + left;
										}
										else
										{
											sourceX = 0;
											destX = left;
											copyWidth = pattern.Tile.previousNames;
										}

										if (destX + copyWidth > clip.Width)
											copyWidth = clip.Width - destX;

										if (top < 0)
										{
											sourceY = -top;
											destY = 0;
											copyHeight = pattern.Tile.idAvailable - sourceY;
										}
										else
										{
											sourceY = 0;
											destY = top;
											copyHeight = pattern.Tile.idAvailable;
										}

										if (destY + copyHeight > clip.Height)
											copyHeight = clip.Height - destY;

										tileContext.FindSelection(tile, sourceX, sourceY, copyWidth, copyHeight, destX, destY, null, 0);
									}
								}
							}
						}
					}
				}
			}

			if (mask != null)
			{
				// Opacity is applied to the shared clip mask here, just as in DisconnectGroup.
				mask.Adjust((byte)(255 * opacity + 0.5));
			}

			// Composites the finished tiles at the clip origin through the mask.
			FindSelection(tileSurface, 0, 0, tileSurface.previousNames, tileSurface.idAvailable, clip.X1, clip.Y1, mask, 0);
		}
	}
}
