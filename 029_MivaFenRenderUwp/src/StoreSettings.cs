/*
 * Holds the drawing state for one rendering surface and turns stroked paths, filled paths, images
 * and tiled patterns into pixels on it. A stack of ProcessList entries carries each level's clip
 * box, mask surfaces and blend mode. QuoteRegistry pushes a copy of the top entry and ViewMethod
 * pops back to it, and every draw reads whatever entry is on top. The edge list, vertex list, path
 * buffer, flattener, rasterizer, scanline renderer, fill options and clip mask are fields shared
 * by every draw, and each draw first calls OpenDatabase or ListEmulator on them. The current
 * matrix is rebuilt from the base matrix by EditProject. Pattern fills instead start from a
 * separate pattern base matrix and draw their tiles through a second StoreSettings on a temporary
 * surface.
 */
#nullable disable

using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Not thread-affine in any visible way, but every draw mutates the shared pipeline fields
	/// below, so one instance serves one draw at a time.
	/// </summary>
	internal class StoreSettings
	{
		/// <summary>
		/// Target surface. Its builder is fetched with drawingIndex for every composite, and
		/// ExitPlugin carves new mask surfaces out of it.
		/// </summary>
		private PdfRenderingSurface renderingSurface;

		/// <summary>
		/// Passed to renderingSurface.ExitPlugin before each composite, and handed unchanged to the
		/// nested renderers that pattern fills create.
		/// </summary>
		private int drawingIndex;

		/// <summary>
		/// Passed to ClearProject on the target at construction and on every mask surface newly
		/// created in ExitPlugin.
		/// </summary>
		private int maskIndex;

		/// <summary>
		/// Exposed through OpenAssembly; nothing in this class reads it.
		/// </summary>
		private object tag;

		/// <summary>
		/// Rebuilt by EditProject from baseMatrix and the last transform. Fills, strokes, image
		/// brushes and FreeProject all read it.
		/// </summary>
		private PdfMatrix currentMatrix;

		/// <summary>
		/// Replaced by SearchQueue. It only reaches currentMatrix on the next EditProject call.
		/// </summary>
		private PdfMatrix baseMatrix;

		/// <summary>
		/// Set by DisableControl. Pattern fills combine pattern.Matrix onto a copy of it, so
		/// currentMatrix has no effect on tile placement.
		/// </summary>
		private PdfMatrix patternBaseMatrix;

		/// <summary>
		/// Never empty: the constructor pushes a root entry and ViewMethod stops popping once one
		/// entry is left.
		/// </summary>
		private Stack<ProcessList> stateStack;

		/// <summary>
		/// Indexed by the top state's PdfBlendMode cast to int. The array has 16 slots, and slots
		/// 12 to 15 hold the same type as slot 0.
		/// </summary>
		private TemplateDictionary[] blendModes;

		/// <summary>
		/// Reused across draws. lastSyncObject, filterCollection and timerHandle are assigned
		/// before each DeployCondition or AllocateControl call.
		/// </summary>
		private MenuInvoker fillOptions;

		/// <summary>
		/// Re-registered with the top state's mask and clip box on each draw that has a mask.
		/// </summary>
		private RegistryOptions clipMask;

		private PaneCollection edgeList;

		private ConditionSettings edgeTable;

		private FunctionFactory vertexList;

		private AssemblyLayout pathBuffer;

		private ConnectionEventArgs flattener;

		private ReferenceManager rasterizer;

		private GroupType scanlineRenderer;

		/// <summary>
		/// ViewMethod returns mask surfaces it no longer needs to this pool, and ExitPlugin asks it
		/// for a surface of the needed size before creating a new one.
		/// </summary>
		private DriveInvoker maskPool;

		internal object OpenAssembly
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

		/// <summary>
		/// Returns the matrix last stored by SearchQueue, or the one built in the constructor if
		/// SearchQueue was never called.
		/// </summary>
		internal PdfMatrix DetachFunction
		{
			get
			{
				return baseMatrix;
			}
		}

		internal PdfRenderingSurface ListEmulator
		{
			get
			{
				return renderingSurface;
			}
		}

		/// <summary>
		/// Wires the pipeline objects together: edgeTable wraps edgeList, the rasterizer wraps
		/// edgeTable, and the flattener writes into vertexList. transparencyGroupOptions goes to
		/// the scanline renderer, and nested pattern renderers receive the same array back through
		/// scanlineRenderer.parentMessage.
		/// </summary>
		internal StoreSettings(PdfRenderingSurface surface, int nextDrawingIndex, int nextMaskIndex, int[] transparencyGroupOptions)
		{
			renderingSurface = surface;
			drawingIndex = nextDrawingIndex;
			maskIndex = nextMaskIndex;
			currentMatrix = new PdfMatrix();
			baseMatrix = new PdfMatrix();
			patternBaseMatrix = new PdfMatrix();
			fillOptions = new MenuInvoker();
			edgeList = new PaneCollection();
			edgeTable = new ConditionSettings(edgeList);
			vertexList = new FunctionFactory();
			pathBuffer = new AssemblyLayout();
			flattener = new ConnectionEventArgs(1.0, vertexList);
			rasterizer = new ReferenceManager(edgeTable);
			scanlineRenderer = new GroupType(transparencyGroupOptions);
			clipMask = new RegistryOptions();
			maskPool = new DriveInvoker();
			stateStack = new Stack<ProcessList>();
			// The target is cleared with the mask index before any state refers to it.
			surface.ClearProject(nextMaskIndex);
			// The root state's two boxes both start as the full surface bounds. parentMessage is
			// the clip box that every draw bounds itself by.
			AspectEditor canvasState = new AspectEditor();
			canvasState.firstLine = new BoundingBox(surface.Bounds);
			canvasState.parentMessage = new BoundingBox(surface.Bounds);
			ProcessList item = new ProcessList();
			item.firstMessage = canvasState;
			stateStack.Push(item);
			// Sixteen blend slots, one per value the cast PdfBlendMode may take.
			blendModes = new TemplateDictionary[16];
			blendModes[0] = new XmlFileScope();
			blendModes[1] = new DiskInvoker();
			blendModes[2] = new DirectorySite();
			blendModes[3] = new SelectionManager();
			blendModes[4] = new OutlineSet();
			blendModes[5] = new ToolbarSerializer();
			blendModes[6] = new PluginManager();
			blendModes[7] = new RegistryList();
			blendModes[8] = new FormStack();
			blendModes[9] = new SolutionFactory();
			blendModes[10] = new OutlineFactory();
			blendModes[11] = new TreeNodeToken();
			blendModes[12] = new XmlFileScope();
			blendModes[13] = new XmlFileScope();
			blendModes[14] = new XmlFileScope();
			blendModes[15] = new XmlFileScope();
		}

		internal IMaskRenderingSurface LoadReference()
		{
			// Returns the top state's mask surface. Draws test this same slot for null to decide
			// whether to clip through clipMask.
			return stateStack.Peek().firstMessage.firstMessage;
		}

		/// <summary>
		/// Each call starts over from baseMatrix, so transforms do not accumulate. Calling it twice
		/// with transform T leaves the same result as calling it once.
		/// </summary>
		internal void EditProject(PdfMatrix transform)
		{
			currentMatrix.UpdateFrom(baseMatrix);
			currentMatrix.Multiply(transform);
		}

		internal void SearchQueue(PdfMatrix transform)
		{
			// Does not touch currentMatrix. EditProject has to be called afterwards before draws
			// see the new base.
			baseMatrix = new PdfMatrix(transform);
		}

		internal void DisableControl(PdfMatrix transform)
		{
			// Only CloneAssistant and GenerateDialog read this matrix.
			patternBaseMatrix = new PdfMatrix(transform);
		}

		/// <summary>
		/// Reports the top state's clip box as left, top, width and height.
		/// </summary>
		internal void ResolveMenu(ref int left, ref int top, ref int width, ref int height)
		{
			ProcessList canvasStateItem = stateStack.Peek();
			left = canvasStateItem.firstMessage.parentMessage.X1;
			top = canvasStateItem.firstMessage.parentMessage.Y1;
			width = canvasStateItem.firstMessage.parentMessage.Width;
			height = canvasStateItem.firstMessage.parentMessage.Height;
		}

		internal void LoadMenu(byte r, byte g, byte b, byte a)
		{
			// Clears the whole target surface. The clip box and masks are ignored.
			renderingSurface.Clear(r, g, b, a);
		}

		/// <summary>
		/// The new entry copies the top entry and is tagged with group, which lets
		/// ViewMethod(group) unwind to it later.
		/// </summary>
		internal void QuoteRegistry(string group)
		{
			ProcessList item = new ProcessList(stateStack.Peek());
			item.parentMessage = group;
			stateStack.Push(item);
		}

		internal void HideDockingPane(PdfBlendMode blendMode)
		{
			// Applies only to the top entry, so the blend mode reverts when that entry is popped.
			stateStack.Peek().previousUrl = blendMode;
		}

		internal PdfBlendMode ViewStream()
		{
			return stateStack.Peek().previousUrl;
		}

		/// <summary>
		/// A null group pops a single entry. A named group pops until an entry tagged with it has
		/// been removed, or until only the root is left. For example, with stack root, A, B, C and
		/// group "A", C, B and A are popped. Nothing happens when only the root remains.
		/// </summary>
		internal void ViewMethod(string group)
		{
			if (stateStack.Count > 1)
			{
				ProcessList item;
				if (group != null)
				{
					item = stateStack.Pop();
					while (item.parentMessage != group && stateStack.Count > 1)
					{
						item = stateStack.Pop();
					}
				}
				else
				{
					item = stateStack.Pop();
				}
				// Only the last popped entry's surface is examined. It is cleared and returned to
				// the pool unless the new top entry points at the same object, which would still
				// be using it.
				if (item.firstMessage.previousUrl != null)
				{
					if ((object)item.firstMessage.previousUrl != (object)stateStack.Peek().firstMessage.previousUrl)
					{
						((PdfRenderingSurface)item.firstMessage.previousUrl).Clear(0);
						maskPool.AllocateControl(item.firstMessage.previousUrl);
					}
				}
			}
		}

		/// <summary>
		/// Strokes graphicsPath onto the target in the given colour, clipped to the top state's
		/// clip box and mask, using its blend mode.
		/// </summary>
		internal void ReplaceControl(GraphicPath graphicsPath, StrokeContext contextStroke, bool stroke, byte[] strokingColor)
		{
			edgeList.OpenDatabase();
			vertexList.OpenDatabase();
			pathBuffer.OpenDatabase();
			rasterizer.ListEmulator();
			// The expansion is clamped to at least 1.0, so a matrix with expansion 0.5 flattens as
			// if it were 1.0, while 3.0 passes through unchanged.
			double x_expansion = currentMatrix.Expansion;
			if (x_expansion < 1.0)
			{
				x_expansion = 1.0;
			}
			flattener.CheckDatabase(x_expansion);
			// The path is flattened here without the matrix. currentMatrix is applied in
			// FreeProject below, with a width argument of 1.0.
			flattener.DisableControl(graphicsPath, false, pathBuffer);
			ProcessList item = stateStack.Peek();
			rasterizer.LoadReference(item.firstMessage.parentMessage.X1, item.firstMessage.parentMessage.Y1, item.firstMessage.parentMessage.X2, item.firstMessage.parentMessage.Y2);
			rasterizer.FreeProject(flattener, contextStroke, currentMatrix, 1.0, false, stroke);
			// Bytes are read as r, g, b, a and packed into 0xAARRGGBB. For example, {255, 0, 0,
			// 255} gives 0xFFFF0000. An alpha of 128 or more makes the int negative, but the bit
			// pattern is unchanged.
			int strokingRgb = (strokingColor[3] << 24) + (strokingColor[0] << 16) + (strokingColor[1] << 8) + strokingColor[2];
			BuilderEventArgs builderGraphics = renderingSurface.ExitPlugin(drawingIndex);
			fillOptions.lastSyncObject = builderGraphics.ChangePath(strokingRgb);
			builderGraphics.addressCache = blendModes[(int)item.previousUrl];
			// With a mask on the top state, clipMask is registered with it over the clip box.
			// Without one, no filter is used.
			if (item.firstMessage.firstMessage != null)
			{
				clipMask.RegisterGroup(item.firstMessage.firstMessage, item.firstMessage.parentMessage.X1, item.firstMessage.parentMessage.Y1, item.firstMessage.parentMessage.Width, item.firstMessage.parentMessage.Height);
				fillOptions.filterCollection = clipMask;
			}
			else
			{
				fillOptions.filterCollection = null;
			}
			scanlineRenderer.DeployCondition(rasterizer, fillOptions, builderGraphics, false);
		}

		/// <summary>
		/// Fills graphicsPath on the target with fillMode, mapping it through currentMatrix during
		/// flattening rather than during rasterising.
		/// </summary>
		internal void ExitDrive(GraphicPath graphicsPath, PdfFillMode fillMode, bool applyMask, byte[] fillingColor)
		{
			edgeList.OpenDatabase();
			vertexList.OpenDatabase();
			pathBuffer.OpenDatabase();
			rasterizer.ListEmulator();
			flattener.CheckDatabase(1.0);
			flattener.SearchQueue(graphicsPath, currentMatrix, true, pathBuffer);
			ProcessList canvasStateProcessor = stateStack.Peek();
			rasterizer.LoadReference(canvasStateProcessor.firstMessage.parentMessage.X1, canvasStateProcessor.firstMessage.parentMessage.Y1, canvasStateProcessor.firstMessage.parentMessage.X2, canvasStateProcessor.firstMessage.parentMessage.Y2);
			rasterizer.ViewStream(flattener, 0);
			rasterizer.DetachFunction(fillMode);
			int fillRgb = (fillingColor[3] << 24) + (fillingColor[0] << 16) + (fillingColor[1] << 8) + fillingColor[2];
			BuilderEventArgs builderGraphics = renderingSurface.ExitPlugin(drawingIndex);
			fillOptions.lastSyncObject = builderGraphics.ChangePath(fillRgb);
			// applyMask reaches the scanline renderer through timerHandle for this draw only.
			fillOptions.timerHandle = applyMask;
			builderGraphics.addressCache = blendModes[(int)canvasStateProcessor.previousUrl];
			if (canvasStateProcessor.firstMessage.firstMessage != null)
			{
				clipMask.RegisterGroup(canvasStateProcessor.firstMessage.firstMessage, canvasStateProcessor.firstMessage.parentMessage.X1, canvasStateProcessor.firstMessage.parentMessage.Y1, canvasStateProcessor.firstMessage.parentMessage.Width, canvasStateProcessor.firstMessage.parentMessage.Height);
				fillOptions.filterCollection = clipMask;
			}
			else
			{
				fillOptions.filterCollection = null;
			}
			scanlineRenderer.DeployCondition(rasterizer, fillOptions, builderGraphics, false);
			// Reset here because ReplaceControl and the GeneratePane paths never set timerHandle
			// and would otherwise inherit this draw's value.
			fillOptions.timerHandle = false;
		}

		/// <summary>
		/// Renders a path into a fresh or pooled mask surface instead of the target, then registers
		/// that surface with the top state's bounds through RegisterGroup.
		/// </summary>
		internal void ExitPlugin(GraphicPath graphicsPath, StrokeContext contextStroke, PdfFillMode fillMode, bool applyMask)
		{
			edgeList.OpenDatabase();
			vertexList.OpenDatabase();
			pathBuffer.OpenDatabase();
			rasterizer.ListEmulator();
			flattener.CheckDatabase(1.0);
			// Strokes are flattened untransformed and get currentMatrix in FreeProject. Fills are
			// flattened through currentMatrix directly.
			if (contextStroke != null)
			{
				flattener.SearchQueue(graphicsPath, new PdfMatrix(), false, pathBuffer);
			}
			else
			{
				flattener.SearchQueue(graphicsPath, currentMatrix, true, pathBuffer);
			}
			ProcessList canvasProcessor = stateStack.Peek();
			// When the top state's addressCache flag and applyMask are both set, the rasterizer
			// bounds are ±999999 rather than the clip box, so the mask is not cut to the clip.
			if (canvasProcessor.firstMessage.addressCache && applyMask)
			{
				rasterizer.LoadReference(-999999.0, -999999.0, 999999.0, 999999.0);
			}
			else
			{
				rasterizer.LoadReference(canvasProcessor.firstMessage.parentMessage.X1, canvasProcessor.firstMessage.parentMessage.Y1, canvasProcessor.firstMessage.parentMessage.X2, canvasProcessor.firstMessage.parentMessage.Y2);
			}
			if (contextStroke != null)
			{
				// Uses |M11|, falling back to |M12| when M11 is under 0.0001. Under a 90° rotation
				// M11 is 0, so the width is taken from M12.
				double lineWidth = Math.Abs(currentMatrix.M11);
				if (lineWidth < 0.0001)
				{
					lineWidth = Math.Abs(currentMatrix.M12);
				}
				rasterizer.FreeProject(flattener, contextStroke, currentMatrix, lineWidth, false, false);
			}
			else
			{
				rasterizer.ViewStream(flattener, 0);
				rasterizer.DetachFunction(fillMode);
			}
			IMaskRenderingSurface currentRenderingSurface = null;
			// When the rasterizer reports coverage, the box uses its extents with 1 added to the
			// far edges. Otherwise the box is empty.
			BoundingBox rinkBounding = ((!rasterizer.messageCache.CopyBitmap) ? new BoundingBox() : new BoundingBox(rasterizer.messageCache.namesList, rasterizer.messageCache.addressCache, rasterizer.messageCache.handlerMap + 1, rasterizer.messageCache.timerHandle + 1));
			// Only the far edges are clamped to the clip box, and only in the bounded case. The
			// near edges keep the rasterizer's values.
			if (!canvasProcessor.firstMessage.addressCache || !applyMask)
			{
				if (rinkBounding.X2 > canvasProcessor.firstMessage.parentMessage.X2)
				{
					rinkBounding.X2 = canvasProcessor.firstMessage.parentMessage.X2;
				}
				if (rinkBounding.Y2 > canvasProcessor.firstMessage.parentMessage.Y2)
				{
					rinkBounding.Y2 = canvasProcessor.firstMessage.parentMessage.Y2;
				}
			}
			// An empty box gets no surface. Null is still registered below together with the box.
			if (rinkBounding.X2 > rinkBounding.X1 && rinkBounding.Y2 > rinkBounding.Y1)
			{
				// A pooled surface is reused when one fits. Otherwise a sub-surface of the target
				// at the box position is created and cleared with maskIndex.
				currentRenderingSurface = maskPool.DeployCondition(rinkBounding.Width, rinkBounding.Height);
				if (currentRenderingSurface == null)
				{
					currentRenderingSurface = renderingSurface.QuoteRegistry(rinkBounding.X1, rinkBounding.Y1, rinkBounding.Width, rinkBounding.Height);
					((PdfRenderingSurface)currentRenderingSurface).ClearProject(maskIndex);
				}
				else
				{
					((PdfRenderingSurface)currentRenderingSurface).handlerMap = rinkBounding.Width;
					((PdfRenderingSurface)currentRenderingSurface).timerHandle = rinkBounding.Height;
					// A reused surface has its size fields and MaskBounds overwritten to match
					// this box.
					currentRenderingSurface.MaskBounds.X1 = rinkBounding.X1;
					currentRenderingSurface.MaskBounds.Y1 = rinkBounding.Y1;
					currentRenderingSurface.MaskBounds.X2 = rinkBounding.X2;
					currentRenderingSurface.MaskBounds.Y2 = rinkBounding.Y2;
				}
				BuilderEventArgs builderGraphics = (currentRenderingSurface.GetMaskRenderer() as BuilderEventArgs);
				// The clip mask filters this render only when the state has a mask and the draw is
				// bounded by the clip.
				if (canvasProcessor.firstMessage.firstMessage != null)
				{
					if (!canvasProcessor.firstMessage.addressCache || !applyMask)
					{
						clipMask.RegisterGroup(canvasProcessor.firstMessage.firstMessage, canvasProcessor.firstMessage.parentMessage.X1, canvasProcessor.firstMessage.parentMessage.Y1, canvasProcessor.firstMessage.parentMessage.Width, canvasProcessor.firstMessage.parentMessage.Height);
						fillOptions.filterCollection = clipMask;
					}
					else
					{
						fillOptions.filterCollection = null;
					}
				}
				else
				{
					fillOptions.filterCollection = null;
				}
				scanlineRenderer.DeployCondition(rasterizer, fillOptions, builderGraphics, false);
			}
			// Runs even when no surface was produced, passing null and the box.
			canvasProcessor.firstMessage.RegisterGroup(currentRenderingSurface, rinkBounding, applyMask);
		}

		/// <summary>
		/// Registers a region as dirty on the top state. The region is the given rectangle cut to
		/// the clip box. For example, 10, 20, 100, 50 becomes (10,20)-(110,70) before the
		/// intersection.
		/// </summary>
		internal void ClearSelection(int left, int top, int width, int height)
		{
			ProcessList canvasStateProcessor = stateStack.Peek();
			BoundingBox dirtyBounds = new BoundingBox(left, top, left + width, top + height);
			dirtyBounds = BoundingBox.Intersect(dirtyBounds, canvasStateProcessor.firstMessage.parentMessage);
			IMaskRenderingSurface imageRenderingSurface2 = null;
			// If the state has a previousUrl surface, the matching part is pulled out with
			// Extract. Otherwise null is registered with the box.
			if (canvasStateProcessor.firstMessage.previousUrl != null)
			{
				imageRenderingSurface2 = canvasStateProcessor.firstMessage.previousUrl.Extract(dirtyBounds);
			}
			canvasStateProcessor.firstMessage.RegisterGroup(imageRenderingSurface2, dirtyBounds, false);
		}

		internal void UnregisterImage(IMaskRenderingSurface mask)
		{
			// Hands mask to AddGroup on the top state.
			stateStack.Peek().firstMessage.AddGroup(mask);
		}

		/// <summary>
		/// Paints an image brush over the image's footprint on the target, with an optional mask
		/// brush.
		/// </summary>
		internal void CleanTeltanex(IconOptions brush, IconOptions mask, bool forceInverseMask)
		{
			// currentMatrix is combined with a 1/width, 1/height scale of the image and then
			// inverted. The brush is given this mapping from device pixels back toward the image's
			// pixel grid.
			PdfMatrix brushMatrix = new PdfMatrix(currentMatrix);
			brushMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / brush.ClearSelection.Width, 1.0 / brush.ClearSelection.Height));
			brushMatrix.Invert();
			brush.ExitPlugin = new LineLoader(brushMatrix);
			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.ClearSelection.Width, 1.0 / mask.ClearSelection.Height));
				maskMatrix.Invert();
				mask.ExitPlugin = new LineLoader(maskMatrix);
				// The mask's ExitDrive runs after its matrix has been assigned.
				mask.ExitDrive();
			}
			edgeList.OpenDatabase();
			vertexList.OpenDatabase();
			pathBuffer.OpenDatabase();
			rasterizer.ListEmulator();
			flattener.CheckDatabase(1.0);
			// A path built from 0,0 and 1,1 is flattened through currentMatrix. The same corners
			// are used by FreeProject to measure the drawn size.
			GraphicPath graphicsPath = new DriveService(new double[] { 0.0, 0.0, 1.0, 1.0 });
			flattener.SearchQueue(graphicsPath, currentMatrix, false, pathBuffer);
			ProcessList canvasStateProcessor = stateStack.Peek();
			rasterizer.LoadReference(canvasStateProcessor.firstMessage.parentMessage.X1, canvasStateProcessor.firstMessage.parentMessage.Y1, canvasStateProcessor.firstMessage.parentMessage.X2, canvasStateProcessor.firstMessage.parentMessage.Y2);
			rasterizer.ViewStream(flattener, 0);
			BuilderEventArgs builderGraphics = renderingSurface.ExitPlugin(drawingIndex);
			// Colour 0 is passed to ChangePath because the brush supplies the pixels.
			fillOptions.lastSyncObject = builderGraphics.ChangePath(0);
			builderGraphics.addressCache = blendModes[(int)canvasStateProcessor.previousUrl];
			if (canvasStateProcessor.firstMessage.firstMessage != null)
			{
				clipMask.RegisterGroup(canvasStateProcessor.firstMessage.firstMessage, canvasStateProcessor.firstMessage.parentMessage.X1, canvasStateProcessor.firstMessage.parentMessage.Y1, canvasStateProcessor.firstMessage.parentMessage.Width, canvasStateProcessor.firstMessage.parentMessage.Height);
				fillOptions.filterCollection = clipMask;
			}
			else
			{
				fillOptions.filterCollection = null;
			}
			// On a 1×1 target with the AssistantHelper brush, every RGB triple in the first strip
			// is replaced in place by their truncated mean. For example, (10,20,30) and (30,40,50)
			// both become (20,30,40). Three bytes per pixel are assumed.
			if (renderingSurface.Width == 1 && renderingSurface.Height == 1 && brush is AssistantHelper)
			{
				byte[] colors = ((PdfImageStream)brush.ClearSelection.ImageStream).Strips[0];
				int r = 0;
				int g = 0;
				int b = 0;
				for (int i = 0; i < colors.Length; i += 3)
				{
					r += colors[i];
					g += colors[i + 1];
					b += colors[i + 2];
				}
				r /= colors.Length / 3;
				g /= colors.Length / 3;
				b /= colors.Length / 3;
				for (int j = 0; j < colors.Length; j += 3)
				{
					colors[j] = (byte)r;
					colors[j + 1] = (byte)g;
					colors[j + 2] = (byte)b;
				}
			}
			// Like applyMask in ExitDrive, forceInverseMask is set for this call only.
			fillOptions.timerHandle = forceInverseMask;
			scanlineRenderer.AllocateControl(rasterizer, fillOptions, builderGraphics, brush);
			fillOptions.timerHandle = false;
		}

		/// <summary>
		/// Measures the on-device size of the unit image square. (0,0), (1,0) and (1,1) are mapped
		/// through currentMatrix; width is the rounded length of the first edge and height that of
		/// the second. For example, a scale of 200 by 100 gives 200 and 100, and a rotation changes
		/// neither.
		/// </summary>
		private void FreeProject(out int bitmapWidth, out int bitmapHeight)
		{
			double x0 = 0.0;
			double y0 = 0.0;
			currentMatrix.TransformPoint(0.0, 0.0, out x0, out y0);
			double x1 = 0.0;
			double y1 = 0.0;
			currentMatrix.TransformPoint(1.0, 0.0, out x1, out y1);
			double x2 = 0.0;
			double y2 = 0.0;
			currentMatrix.TransformPoint(1.0, 1.0, out x2, out y2);
			bitmapWidth = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			bitmapHeight = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. An upscaling mode is chosen when either drawn dimension exceeds
		/// the image; for example, a 100×100 image drawn 150×80 upscales. The opacity byte is
		/// fillOpacity×255 rounded, so 0.5 gives 128. A mode outside the three cases leaves brush
		/// null.
		/// </summary>
		internal void ListStream(PdfVisualImage image, double fillOpacity, bool applyMask, PdfRendererImageOptions imageOptions)
		{
			FreeProject(out var bitmapWidth, out var bitmapHeight);
			IconOptions brush = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (bitmapWidth > image.Width || bitmapHeight > image.Height)
			{
				scalingMode = imageOptions.OpaqueImageUpscalingMode;
			}
			else
			{
				scalingMode = imageOptions.OpaqueImageDownscalingMode;
			}
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				brush = new StubEventArgs(image, null, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				brush = new AssistantHelper(image, null, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				XmlFileQueue matrix = new XmlFileQueue();
				matrix.ClearProject(new PackageStream(), true);
				brush = new ServerStream(image, null, matrix, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			}
			}
			CleanTeltanex(brush, null, applyMask);
		}

		/// <summary>
		/// Draws an image with a mask. The mask brush depends on the mask's BitsPerComponent;
		/// values other than 8 or 1 leave mask null. Each kind takes its interpolating branch when
		/// the mask is not enlarged or Interpolate is set.
		/// </summary>
		internal void JoinBuilder(PdfVisualImage image, double fillOpacity, bool applyMask, PdfRendererImageOptions imageOptions)
		{
			FreeProject(out var bitmapWidth, out var bitmapHeight);
			IconOptions brush = null;
			IconOptions mask = null;
			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
				case 8:
					if ((bitmapWidth <= image.Mask.Width && bitmapHeight <= image.Mask.Height) || image.Mask.Interpolate)
					{
						XmlFileQueue matrix4 = new XmlFileQueue();
						matrix4.ClearProject(new PackageStream(), true);
						mask = new ControlDictionary(image.Mask, null, matrix4, (byte)(fillOpacity * 255.0 + 0.5));
					}
					else
					{
						mask = new EmulatorAttribute(image.Mask, null, (byte)(fillOpacity * 255.0 + 0.5));
					}
					break;
				case 1:
				{
					// This palette literal is passed to both 1-bit mask brushes.
					byte[] palette = new byte[8] { 0, 0, 0, 255, 255, 255, 255, 255 };
					if ((bitmapWidth <= image.Mask.Width && bitmapHeight <= image.Mask.Height) || image.Mask.Interpolate)
					{
						XmlFileQueue matrix3 = new XmlFileQueue();
						matrix3.ClearProject(new PackageStream(), true);
						mask = new PathSet(image.Mask, null, matrix3, palette, (byte)(fillOpacity * 255.0 + 0.5));
						break;
					}
					mask = new StreamToken(image.Mask, null, palette, (byte)(fillOpacity * 255.0 + 0.5));
					break;
				}
				}
			}
			// The Transparent modes are chosen by comparing the drawn size with the image itself,
			// not with the mask.
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (bitmapWidth > image.Width || bitmapHeight > image.Height)
			{
				scalingMode = imageOptions.TransparentImageUpscalingMode;
			}
			else
			{
				scalingMode = imageOptions.TransparentImageDownscalingMode;
			}
			switch (scalingMode)
			{
			// The NearestNeighbour brush is not given the mask. The mask reaches CleanTeltanex
			// only.
			case PdfRendererImageScalingMode.NearestNeighbour:
				brush = new ViewLoader(image, null, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				brush = new ServerCollection(image, null, (byte)(fillOpacity * 255.0 + 0.5), mask);
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				XmlFileQueue matrix2 = new XmlFileQueue();
				matrix2.ClearProject(new PackageStream(), true);
				brush = new ContextEventArgs(image, null, matrix2, (byte)(fillOpacity * 255.0 + 0.5), mask);
				break;
			}
			}
			CleanTeltanex(brush, mask, applyMask);
		}

		/// <summary>
		/// Same choice as ListStream, but using the Indexed modes and its own three brush types,
		/// and with no palette.
		/// </summary>
		internal void BatchBuildDirectory(PdfVisualImage image, double fillOpacity, bool applyMask, PdfRendererImageOptions imageOptions)
		{
			FreeProject(out var bitmapWidth, out var bitmapHeight);
			IconOptions brush = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (bitmapWidth > image.Width || bitmapHeight > image.Height)
			{
				scalingMode = imageOptions.IndexedImageUpscalingMode;
			}
			else
			{
				scalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				brush = new EmulatorAttribute(image, null, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				brush = new SelectionService(image, null, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				XmlFileQueue matrix = new XmlFileQueue();
				matrix.ClearProject(new PackageStream(), true);
				brush = new ControlDictionary(image, null, matrix, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			}
			}
			CleanTeltanex(brush, null, applyMask);
		}

		/// <summary>
		/// Palette-based image. Like BatchBuildDirectory it uses the Indexed scaling modes, and
		/// palette is passed to whichever brush is built.
		/// </summary>
		internal void AddAssembly(PdfVisualImage image, byte[] palette, double fillOpacity, bool applyMask, PdfRendererImageOptions imageOptions)
		{
			FreeProject(out var bitmapWidth, out var bitmapHeight);
			IconOptions brush = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (bitmapWidth > image.Width || bitmapHeight > image.Height)
			{
				scalingMode = imageOptions.IndexedImageUpscalingMode;
			}
			else
			{
				scalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				brush = new StreamToken(image, null, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				brush = new GroupAttribute(image, null, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				XmlFileQueue matrix = new XmlFileQueue();
				matrix.ClearProject(new PackageStream(), true);
				brush = new PathSet(image, null, matrix, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			}
			}
			CleanTeltanex(brush, null, applyMask);
		}

		/// <summary>
		/// Same as AddAssembly except that it uses the BlackWhite modes and a different bicubic
		/// brush type.
		/// </summary>
		internal void ExitStore(PdfVisualImage image, byte[] palette, double fillOpacity, bool applyMask, PdfRendererImageOptions imageOptions)
		{
			FreeProject(out var bitmapWidth, out var bitmapHeight);
			IconOptions brush = null;
			PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
			if (bitmapWidth > image.Width || bitmapHeight > image.Height)
			{
				scalingMode = imageOptions.BlackWhiteImageUpscalingMode;
			}
			else
			{
				scalingMode = imageOptions.BlackWhiteImageDownscalingMode;
			}
			switch (scalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				brush = new StreamToken(image, null, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bilinear:
				brush = new GroupAttribute(image, null, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			case PdfRendererImageScalingMode.Bicubic:
			{
				XmlFileQueue matrix = new XmlFileQueue();
				matrix.ClearProject(new PackageStream(), true);
				brush = new NodeEventArgs(image, null, matrix, palette, (byte)(fillOpacity * 255.0 + 0.5));
				break;
			}
			}
			CleanTeltanex(brush, null, applyMask);
		}

		internal void GeneratePane(PdfRenderingSurface surface, int nextImageIndex, int nextObjectIndex)
		{
			// Composites the whole surface with no mask. Its Bounds X1, Y1 and size are the source
			// rectangle, and the two indices are used as the destination position.
			GeneratePane(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.handlerMap, surface.timerHandle, nextImageIndex, nextObjectIndex, null, 0);
		}

		/// <summary>
		/// Copies a rectangle of surface onto the target at relativeX, relativeY through
		/// InsertAction, using the top state's blend mode. Only the mask argument is applied; the
		/// state's clip mask is not.
		/// </summary>
		internal void GeneratePane(PdfRenderingSurface surface, int left, int top, int width, int height, int relativeX, int relativeY, IMaskRenderingSurface mask, int absoluteY)
		{
			BuilderEventArgs builderGraphics = renderingSurface.ExitPlugin(drawingIndex);
			ProcessList canvasStateProcessor = stateStack.Peek();
			builderGraphics.addressCache = blendModes[(int)canvasStateProcessor.previousUrl];
			builderGraphics.InsertAction(surface, left, top, width, height, relativeX, relativeY, mask, absoluteY);
		}

		/// <summary>
		/// Fills the top state's clip box with a tiled pattern. Tiles are composited into a
		/// clip-sized temporary surface through a nested StoreSettings, and that surface is then
		/// composited once onto the target at the clip origin.
		/// </summary>
		internal void CloneAssistant(GraphicPattern pattern, double fillOpacity)
		{
			ProcessList canvasProcessor = stateStack.Peek();
			// With an empty clip box there is nothing to tile, and the temporary surface would
			// have zero size.
			if (canvasProcessor.firstMessage.parentMessage.Width == 0 || canvasProcessor.firstMessage.parentMessage.Height == 0)
			{
				return;
			}
			BoundingBox currentClipBounds = canvasProcessor.firstMessage.parentMessage;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(patternBaseMatrix);
			patternMatrix.Multiply(pattern.Matrix);
			// A pattern is standard when its bbox starts at 0,0, equals one step and the matrix is
			// only scaled or rotated by 90°. Such tiles are laid on an integer grid of the
			// transformed tile size.
			bool isStandardPattern = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());
			double[] bounds = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double width = bounds[2] - bounds[0];
			double height = bounds[3] - bounds[1];
			// The size is truncated and raised to at least 1, so the integer divisions below never
			// divide by zero.
			int intWidth = (int)width;
			int intHeight = (int)height;
			if (intWidth == 0)
			{
				intWidth = 1;
			}
			if (intHeight == 0)
			{
				intHeight = 1;
			}
			PdfMatrix inverseMatrix2 = new PdfMatrix(patternMatrix);
			inverseMatrix2.Invert();
			// The clip box is mapped back into pattern space to find the tile index range. For
			// example, a clip spanning 0 to 100 with bbox 0..10 and XStep 10 gives i1 =
			// floor(-10/10) = -1 and i2 = ceil(100/10) = 10.
			double[] clipBounds = inverseMatrix2.TransformRectangle(currentClipBounds.X1, currentClipBounds.Y1, currentClipBounds.X2, currentClipBounds.Y2);
			int i1 = (int)Math.Floor((clipBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int i2 = (int)Math.Ceiling((clipBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			int j1 = (int)Math.Floor((clipBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int j2 = (int)Math.Ceiling((clipBounds[3] - pattern.Bbox[1]) / pattern.YStep);
			if (isStandardPattern)
			{
				int patternOrigX = (int)(patternMatrix.TX + 0.5);
				int patternOrigY = (int)(patternMatrix.TY + 0.5);
				// C# integer division truncates toward zero, so a negative offset is decremented
				// to reach the floor. For example, X1 5, origin 20 and width 10 give -15/10 = -1,
				// which becomes -2.
				int i3 = (currentClipBounds.X1 - patternOrigX) / intWidth;
				if (currentClipBounds.X1 < patternOrigX)
				{
					i3--;
				}
				// These grid-based bounds can only widen the range found from pattern space, never
				// narrow it.
				if (i3 < i1)
				{
					i1 = i3;
				}
				int i4 = (currentClipBounds.X2 - patternOrigX) / intWidth;
				if (currentClipBounds.X2 <= patternOrigX)
				{
					i4--;
				}
				if (i4 > i2)
				{
					i2 = i4;
				}
				int j3 = (currentClipBounds.Y1 - patternOrigY) / intHeight;
				if (currentClipBounds.Y1 < patternOrigY)
				{
					j3--;
				}
				if (j3 < j1)
				{
					j1 = j3;
				}
				int j4 = (currentClipBounds.Y2 - patternOrigY) / intHeight;
				if (currentClipBounds.Y2 <= patternOrigY)
				{
					j4--;
				}
				if (j4 > j2)
				{
					j2 = j4;
				}
			}
			// Offset from the mapped tile origin to the bbox's minimum corner, used to place tiles
			// in the non-standard loop.
			double shiftX = bounds[0] - patternMatrix.TX;
			double shiftY = bounds[1] - patternMatrix.TY;
			PdfRenderingSurface tempRenderingSurface = renderingSurface.CreateCompatibleSurface(0, 0, currentClipBounds.Width, currentClipBounds.Height);
			StoreSettings renderer = new StoreSettings(tempRenderingSurface, drawingIndex, maskIndex, scanlineRenderer.parentMessage);
			if (pattern.ArgbFill != 0)
			{
				// Opaque tile pixels are recoloured in pattern.Tile itself before any copying.
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			// If the first tile starts right of the clip's left edge, one more column is added on
			// the left so the edge is covered, for example when startX is 3.
			int startX = (int)(patternMatrix.TX + (double)i1 * width + 0.5) - currentClipBounds.X1;
			if (startX > 0)
			{
				i1--;
			}
			int startY = (int)(patternMatrix.TY + (double)j1 * height + 0.5) - currentClipBounds.Y1;
			if (startY > 0)
			{
				j1--;
			}
			IMaskRenderingSurface originalMask = canvasProcessor.firstMessage.firstMessage;
			if (isStandardPattern)
			{
				for (int i = i1; i <= i2; i++)
				{
					startX = (int)(patternMatrix.TX + (double)i * width + 0.5) - currentClipBounds.X1;
					// Columns entirely left or right of the clip are skipped. Rows are tested the
					// same way below.
					if (startX + pattern.Tile.Bounds.Width >= 0 && startX < currentClipBounds.Width)
					{
						int tileStartX;
						int patternCopyWidth;
						int renderingStartX;
						// A tile crossing the left edge is cropped. For example, startX -4 copies
						// from tile x 4 to x 0, with the width reduced by 4.
						if (startX < 0)
						{
							tileStartX = -startX;
							renderingStartX = 0;
							patternCopyWidth = pattern.Tile.Bounds.Width + startX;
						}
						else
						{
							tileStartX = 0;
							renderingStartX = startX;
							patternCopyWidth = pattern.Tile.Bounds.Width;
						}
						// A tile crossing the right edge is cut. For example, a start of 90, tile
						// width 20 and clip width 100 copy only 10 columns.
						if (renderingStartX + patternCopyWidth > currentClipBounds.Width)
						{
							patternCopyWidth = currentClipBounds.Width - renderingStartX;
						}
						for (int j = j1; j <= j2; j++)
						{
							startY = (int)(patternMatrix.TY + (double)j * height + 0.5) - currentClipBounds.Y1;
							if (startY + pattern.Tile.Bounds.Height >= 0 && startY < currentClipBounds.Height)
							{
								int tileStartY;
								int patternCopyHeight;
								int renderingStartY;
								if (startY < 0)
								{
									tileStartY = -startY;
									renderingStartY = 0;
									patternCopyHeight = pattern.Tile.Bounds.Height - tileStartY;
								}
								else
								{
									tileStartY = 0;
									renderingStartY = startY;
									patternCopyHeight = pattern.Tile.Bounds.Height;
								}
								if (renderingStartY + patternCopyHeight > currentClipBounds.Height)
								{
									patternCopyHeight = currentClipBounds.Height - renderingStartY;
								}
								renderer.GeneratePane(tile, tileStartX, tileStartY, patternCopyWidth, patternCopyHeight, renderingStartX, renderingStartY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				// Non-standard patterns place each tile by mapping (i×XStep, j×YStep) through
				// patternMatrix and adding the bbox shift. The tile size here comes from
				// handlerMap and timerHandle rather than Bounds.
				for (int i = i1; i <= i2; i++)
				{
					for (int j = j1; j <= j2; j++)
					{
						double tileCenterX = (double)i * pattern.XStep;
						double tileCenterY = (double)j * pattern.YStep;
						patternMatrix.TransformPoint(ref tileCenterX, ref tileCenterY);
						startX = (int)(tileCenterX + shiftX + 0.5) - currentClipBounds.X1;
						if (startX + pattern.Tile.handlerMap < 0 || startX >= currentClipBounds.Width)
						{
							continue;
						}
						startY = (int)(tileCenterY + shiftY + 0.5) - currentClipBounds.Y1;
						if (startY + pattern.Tile.timerHandle < 0 || startY >= currentClipBounds.Height)
						{
							continue;
						}
						int tileStartX;
						int patternCopyWidth;
						int renderingStartX;
						if (startX < 0)
						{
							tileStartX = -startX;
							renderingStartX = 0;
							patternCopyWidth = pattern.Tile.handlerMap + startX;
						}
						else
						{
							tileStartX = 0;
							renderingStartX = startX;
							patternCopyWidth = pattern.Tile.handlerMap;
						}
						if (renderingStartX + patternCopyWidth > currentClipBounds.Width)
						{
							patternCopyWidth = currentClipBounds.Width - renderingStartX;
						}
						int tileStartY;
						int patternCopyHeight;
						int renderingStartY;
						if (startY < 0)
						{
							tileStartY = -startY;
							renderingStartY = 0;
							patternCopyHeight = pattern.Tile.timerHandle - tileStartY;
						}
						else
						{
							tileStartY = 0;
							renderingStartY = startY;
							patternCopyHeight = pattern.Tile.timerHandle;
						}
						if (renderingStartY + patternCopyHeight > currentClipBounds.Height)
						{
							patternCopyHeight = currentClipBounds.Height - renderingStartY;
						}
						renderer.GeneratePane(tile, tileStartX, tileStartY, patternCopyWidth, patternCopyHeight, renderingStartX, renderingStartY, null, 0);
					}
				}
			}
			// A copy of the state's mask is scaled by fill opacity before the final composite, so opacity is
			// applied once to the whole tiled area rather than per tile.
			if (originalMask != null)
			{
				originalMask = originalMask.Merge(originalMask, new BoundingBox());
				originalMask.Adjust((byte)(255.0 * fillOpacity + 0.5));
			}
			// The temporary surface is composited at the clip's top-left corner, with the
			// opacity-scaled mask if there is one.
			GeneratePane(tempRenderingSurface, 0, 0, tempRenderingSurface.handlerMap, tempRenderingSurface.timerHandle, currentClipBounds.X1, currentClipBounds.Y1, originalMask, 0);
		}

		/// <summary>
		/// Fills the clip box with a tiled pattern the same way as CloneAssistant. The differences
		/// are that the pattern-space index range is computed from the surface origin, and the
		/// non-standard loop nests its range tests instead of using continue.
		/// </summary>
		internal void GenerateDialog(GraphicPattern pattern, double fillOpacity)
		{
			ProcessList canvasProcessor = stateStack.Peek();
			if (canvasProcessor.firstMessage.parentMessage.Width == 0 || canvasProcessor.firstMessage.parentMessage.Height == 0)
			{
				return;
			}
			BoundingBox currentClipBounds = canvasProcessor.firstMessage.parentMessage;
			PdfRenderingSurface tile = pattern.Tile;
			PdfMatrix patternMatrix = new PdfMatrix(patternBaseMatrix);
			patternMatrix.Multiply(pattern.Matrix);
			bool isStandardPattern = pattern.Bbox[0] == 0.0 && pattern.Bbox[1] == 0.0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());
			double[] bounds = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double width = bounds[2] - bounds[0];
			double height = bounds[3] - bounds[1];
			int intWidth = (int)width;
			int intHeight = (int)height;
			if (intWidth == 0)
			{
				intWidth = 1;
			}
			if (intHeight == 0)
			{
				intHeight = 1;
			}
			PdfMatrix inverseMatrix2 = new PdfMatrix(patternMatrix);
			inverseMatrix2.Invert();
			// Here the inverse-mapped area runs from the surface origin to the clip's far corner.
			double[] clipBounds = inverseMatrix2.TransformRectangle(0.0, 0.0, currentClipBounds.X2, currentClipBounds.Y2);
			int i1 = (int)Math.Floor((clipBounds[0] - pattern.Bbox[2]) / pattern.XStep);
			int i2 = (int)Math.Ceiling((clipBounds[2] - pattern.Bbox[0]) / pattern.XStep);
			int j1 = (int)Math.Floor((clipBounds[1] - pattern.Bbox[3]) / pattern.YStep);
			int j2 = (int)Math.Ceiling((clipBounds[3] - pattern.Bbox[1]) / pattern.YStep);
			if (isStandardPattern)
			{
				int patternOrigX = (int)(patternMatrix.TX + 0.5);
				int patternOrigY = (int)(patternMatrix.TY + 0.5);
				int i3 = (currentClipBounds.X1 - patternOrigX) / intWidth;
				if (currentClipBounds.X1 < patternOrigX)
				{
					i3--;
				}
				if (i3 < i1)
				{
					i1 = i3;
				}
				int i4 = (currentClipBounds.X2 - patternOrigX) / intWidth;
				if (currentClipBounds.X2 <= patternOrigX)
				{
					i4--;
				}
				if (i4 > i2)
				{
					i2 = i4;
				}
				int j3 = (currentClipBounds.Y1 - patternOrigY) / intHeight;
				if (currentClipBounds.Y1 < patternOrigY)
				{
					j3--;
				}
				if (j3 < j1)
				{
					j1 = j3;
				}
				int j4 = (currentClipBounds.Y2 - patternOrigY) / intHeight;
				if (currentClipBounds.Y2 <= patternOrigY)
				{
					j4--;
				}
				if (j4 > j2)
				{
					j2 = j4;
				}
			}
			double shiftX = bounds[0] - patternMatrix.TX;
			double shiftY = bounds[1] - patternMatrix.TY;
			PdfRenderingSurface tempRenderingSurface = renderingSurface.CreateCompatibleSurface(0, 0, currentClipBounds.Width, currentClipBounds.Height);
			StoreSettings renderer = new StoreSettings(tempRenderingSurface, drawingIndex, maskIndex, scanlineRenderer.parentMessage);
			if (pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			// This is the same rounding and clip offset as CloneAssistant.
			int startX = (int)(patternMatrix.TX + (double)i1 * width + 0.5) - currentClipBounds.X1;
			if (startX > 0)
			{
				i1--;
			}
			int startY = (int)(patternMatrix.TY + (double)j1 * height + 0.5) - currentClipBounds.Y1;
			if (startY > 0)
			{
				j1--;
			}
			IMaskRenderingSurface originalMask = canvasProcessor.firstMessage.firstMessage;
			if (isStandardPattern)
			{
				for (int i = i1; i <= i2; i++)
				{
					startX = (int)(patternMatrix.TX + (double)i * width + 0.5) - currentClipBounds.X1;
					if (startX + pattern.Tile.Bounds.Width >= 0 && startX < currentClipBounds.Width)
					{
						int tileStartX;
						int patternCopyWidth;
						int renderingStartX;
						if (startX < 0)
						{
							tileStartX = -startX;
							renderingStartX = 0;
							patternCopyWidth = pattern.Tile.Bounds.Width + startX;
						}
						else
						{
							tileStartX = 0;
							renderingStartX = startX;
							patternCopyWidth = pattern.Tile.Bounds.Width;
						}
						if (renderingStartX + patternCopyWidth > currentClipBounds.Width)
						{
							patternCopyWidth = currentClipBounds.Width - renderingStartX;
						}
						for (int j = j1; j <= j2; j++)
						{
							startY = (int)(patternMatrix.TY + (double)j * height + 0.5) - currentClipBounds.Y1;
							if (startY + pattern.Tile.Bounds.Height >= 0 && startY < currentClipBounds.Height)
							{
								int tileStartY;
								int patternCopyHeight;
								int renderingStartY;
								if (startY < 0)
								{
									tileStartY = -startY;
									renderingStartY = 0;
									patternCopyHeight = pattern.Tile.Bounds.Height - tileStartY;
								}
								else
								{
									tileStartY = 0;
									renderingStartY = startY;
									patternCopyHeight = pattern.Tile.Bounds.Height;
								}
								if (renderingStartY + patternCopyHeight > currentClipBounds.Height)
								{
									patternCopyHeight = currentClipBounds.Height - renderingStartY;
								}
								renderer.GeneratePane(tile, tileStartX, tileStartY, patternCopyWidth, patternCopyHeight, renderingStartX, renderingStartY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				for (int i = i1; i <= i2; i++)
				{
					for (int j = j1; j <= j2; j++)
					{
						double tileCenterX = (double)i * pattern.XStep;
						double tileCenterY = (double)j * pattern.YStep;
						patternMatrix.TransformPoint(ref tileCenterX, ref tileCenterY);
						startX = (int)(tileCenterX + shiftX + 0.5) - currentClipBounds.X1;
						if (startX + pattern.Tile.handlerMap >= 0 && startX < currentClipBounds.Width)
						{
							startY = (int)(tileCenterY + shiftY + 0.5) - currentClipBounds.Y1;
							if (startY + pattern.Tile.timerHandle >= 0 && startY < currentClipBounds.Height)
							{
								int tileStartX;
								int patternCopyWidth;
								int renderingStartX;
								if (startX < 0)
								{
									tileStartX = -startX;
									renderingStartX = 0;
									patternCopyWidth = pattern.Tile.handlerMap + startX;
								}
								else
								{
									tileStartX = 0;
									renderingStartX = startX;
									patternCopyWidth = pattern.Tile.handlerMap;
								}
								if (renderingStartX + patternCopyWidth > currentClipBounds.Width)
								{
									patternCopyWidth = currentClipBounds.Width - renderingStartX;
								}
								int tileStartY;
								int patternCopyHeight;
								int renderingStartY;
								if (startY < 0)
								{
									tileStartY = -startY;
									renderingStartY = 0;
									patternCopyHeight = pattern.Tile.timerHandle - tileStartY;
								}
								else
								{
									tileStartY = 0;
									renderingStartY = startY;
									patternCopyHeight = pattern.Tile.timerHandle;
								}
								if (renderingStartY + patternCopyHeight > currentClipBounds.Height)
								{
									patternCopyHeight = currentClipBounds.Height - renderingStartY;
								}
								renderer.GeneratePane(tile, tileStartX, tileStartY, patternCopyWidth, patternCopyHeight, renderingStartX, renderingStartY, null, 0);
							}
						}
					}
				}
			}
			// As in CloneAssistant, the mask is scaled by fill opacity once, for the whole tiled
			// area.
			if (originalMask != null)
			{
				originalMask = originalMask.Merge(originalMask, new BoundingBox());
				originalMask.Adjust((byte)(255.0 * fillOpacity + 0.5));
			}
			GeneratePane(tempRenderingSurface, 0, 0, tempRenderingSurface.handlerMap, tempRenderingSurface.timerHandle, currentClipBounds.X1, currentClipBounds.Y1, originalMask, 0);
		}
	}
}
