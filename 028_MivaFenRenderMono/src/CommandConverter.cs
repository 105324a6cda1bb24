/*
 * Turns drawing commands (fills, strokes, clip paths, images and tiled patterns) into rasterizer
 * and scanline-renderer calls on one PdfRenderingSurface. A stack of TextFileType states holds the
 * clip box, clip mask and blend mode. ResolveStream pushes a state and ResolvePlugin pops it, and
 * every draw reads only the top entry. All path drawing shares one set of path objects and one
 * rasterizer, which each draw call prepares again before use, so draw calls on one instance must
 * not overlap. Images are wrapped in a StreamType chosen from the scaling options and drawn
 * through DisableBookmark. Patterns are tiled into a temporary surface by a nested
 * CommandConverter and then composited back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Keeps three transforms apart. RegisterProject rebuilds currentTransform from baseTransform
	/// and a page matrix, every path and image draw uses currentTransform, and ListPlugin and
	/// SaveSelection start from patternTransform instead.
	/// </summary>
	internal class CommandConverter
	{
		/// <summary>
		/// Passed to surface.EnableToolbox on every draw and handed on unchanged to nested
		/// converters built for patterns.
		/// </summary>
		private int renderMode;
		/// <summary>
		/// Passed to LoadProject on the target surface and on every mask surface newly created in
		/// ShowMenuItem.
		/// </summary>
		private int surfaceMode;
		/// <summary>
		/// Only stored and returned through RebuildOutline; nothing else in this class reads it.
		/// </summary>
		private object userState;
		private PdfMatrix currentTransform;
		private PdfMatrix baseTransform;
		private PdfMatrix patternTransform;
		/// <summary>
		/// Never empty: the constructor pushes a base entry and ResolvePlugin never pops the last
		/// one, so Peek is always valid.
		/// </summary>
		private Stack<TextFileType> stateStack;
		/// <summary>
		/// Indexed by the integer value of the top state's PdfBlendMode when a draw picks its
		/// blender.
		/// </summary>
		private BookmarkEditor[] blenders;
		private AssemblyInfo fillInfo;
		private ProjectAttribute clipAdapter;
		private DialogContext pathStorage;
		private MenuItemScope pathSource;
		private FunctionSerializer curveConverter;
		private FileType transformedPath;
		private DatabaseAttribute pathBuilder;
		private SymbolToken rasterizer;
		private MenuItemToken scanlineRenderer;
		/// <summary>
		/// ShowMenuItem asks it for a mask of the needed size first, and ResolvePlugin hands masks
		/// back through RemoveNode.
		/// </summary>
		private FormInvoker maskPool;
		private PdfRenderingSurface surface;

		internal CommandConverter(PdfRenderingSurface surface, int renderMode, int surfaceMode, int[] table)
		{
			this.surface = surface;
			this.renderMode = renderMode;
			this.surfaceMode = surfaceMode;

			this.currentTransform = new PdfMatrix();
			this.baseTransform = new PdfMatrix();
			this.patternTransform = new PdfMatrix();

			this.fillInfo = new AssemblyInfo();
			this.pathStorage = new DialogContext();
			this.pathSource = new MenuItemScope(this.pathStorage);
			this.curveConverter = new FunctionSerializer();
			this.transformedPath = new FileType();
			this.pathBuilder = new DatabaseAttribute(1.0, this.curveConverter);
			this.rasterizer = new SymbolToken(this.pathSource);
			// The same table is read back through scanlineRenderer.fontMap when ListPlugin and
			// SaveSelection build nested converters.
			this.scanlineRenderer = new MenuItemToken(table);
			this.clipAdapter = new ProjectAttribute();
			this.maskPool = new FormInvoker();
			this.stateStack = new Stack<TextFileType>();

			// The surface is prepared with surfaceMode before any state or clip box is taken from
			// its Bounds.
			surface.LoadProject(surfaceMode);

			// The starting clip has both boxes set to the full surface bounds and no mask, so the
			// first draws are limited only by the surface edges.
			ToolboxHelper clip = new ToolboxHelper();
			clip.filterDisposed = new BoundingBox(surface.Bounds);
			clip.fontMap = new BoundingBox(surface.Bounds);
			TextFileType initialState = new TextFileType();
			initialState.namesMap = clip;
			this.stateStack.Push(initialState);

			// Sixteen slots, one per blend mode value, so (int)PdfBlendMode must lie in 0 to 15.
			// Slots 0, 13, 14 and 15 each get a separate RegistryProvider instance.
			this.blenders = new BookmarkEditor[16];
			this.blenders[0] = new RegistryProvider();
			this.blenders[1] = new SymbolEventArgs();
			this.blenders[2] = new ConnectionSite();
			this.blenders[3] = new ViewConverter();
			this.blenders[4] = new DeviceToken();
			this.blenders[5] = new TreeNodeToken();
			this.blenders[6] = new AspectSet();
			this.blenders[7] = new WindowResolver();
			this.blenders[8] = new DirectoryScope();
			this.blenders[9] = new MenuManager();
			this.blenders[10] = new ActivatorHelper();
			this.blenders[11] = new VectorQueue();
			this.blenders[12] = new DiskResolver();
			this.blenders[13] = new RegistryProvider();
			this.blenders[14] = new RegistryProvider();
			this.blenders[15] = new RegistryProvider();
		}

		/// <summary>
		/// Opaque per-caller object; the converter stores it and never interprets it.
		/// </summary>
		internal object RebuildOutline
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

		/// <summary>
		/// Returns the field itself, so a caller that changes this matrix changes what the next
		/// RegisterProject starts from, until RebuildProject replaces the field.
		/// </summary>
		internal PdfMatrix SortOutline
		{
			get
			{
				return this.baseTransform;
			}
		}

		internal PdfRenderingSurface DetachPage
		{
			get
			{
				return this.surface;
			}
		}

		/// <summary>
		/// Gives the clip mask of the top state, or null when that state has none.
		/// </summary>
		internal IMaskRenderingSurface DisablePath()
		{
			return this.stateStack.Peek().namesMap.namesMap;
		}

		/// <summary>
		/// Must follow RebuildProject and precede drawing, since every draw reads currentTransform.
		/// The result is baseTransform combined with pageTransform in the order Multiply defines.
		/// </summary>
		internal void RegisterProject(PdfMatrix pageTransform)
		{
			this.currentTransform.UpdateFrom(this.baseTransform);
			this.currentTransform.Multiply(pageTransform);
		}

		/// <summary>
		/// Stores a new PdfMatrix object, so a matrix fetched earlier through SortOutline stays
		/// untouched; the change reaches drawing only at the next RegisterProject.
		/// </summary>
		internal void RebuildProject(PdfMatrix matrix)
		{
			this.baseTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Read only by ListPlugin and SaveSelection as the starting matrix for pattern tiles.
		/// </summary>
		internal void CloneBuilder(PdfMatrix matrix)
		{
			this.patternTransform = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's clip box (fontMap) as left, top, width and height.
		/// </summary>
		internal void ConnectTextFile(ref int left, ref int top, ref int width, ref int height)
		{
			TextFileType current = this.stateStack.Peek();
			left = current.namesMap.fontMap.X1;
			top = current.namesMap.fontMap.Y1;
			width = current.namesMap.fontMap.Width;
			height = current.namesMap.fontMap.Height;
		}

		/// <summary>
		/// Clears the whole target surface to this RGBA value, ignoring the clip box and clip mask.
		/// </summary>
		internal void CheckMenuItem(byte red, byte green, byte blue, byte alpha)
		{
			this.surface.Clear(red, green, blue, alpha);
		}

		/// <summary>
		/// The new entry is built from the current top, so changes made after this call, such as a
		/// new blend mode, belong to the new entry and vanish when ResolvePlugin pops it.
		/// groupStart tags the entry so ResolvePlugin can unwind to it.
		/// </summary>
		internal void ResolveStream(string groupStart)
		{
			TextFileType groupState = new TextFileType(this.stateStack.Peek());
			groupState.fontMap = groupStart;
			this.stateStack.Push(groupState);
		}

		internal void ViewEditor(PdfBlendMode blendMode)
		{
			// Only the top entry changes, so the parent's blend mode returns once this entry is
			// popped.
			this.stateStack.Peek().pathPosition = blendMode;
		}

		internal PdfBlendMode ChangeDockingPane()
		{
			return this.stateStack.Peek().pathPosition;
		}

		/// <summary>
		/// With only the base entry left, nothing is popped and no mask is released.
		/// </summary>
		internal void ResolvePlugin(string groupEnd)
		{
			if (this.stateStack.Count > 1)
			{
				TextFileType groupState;
				if (groupEnd != null)
				{
					groupState = this.stateStack.Pop();
					// Keeps popping until an entry whose fontMap equals groupEnd has been removed,
					// or only the base is left. For example, with entries base, A, B, C and
					// groupEnd "A", the entries C, B and A are popped and A's mask is the one
					// examined below.
					while (groupState.fontMap != groupEnd && this.stateStack.Count > 1)
					{
						groupState = this.stateStack.Pop();
					}
				}
				else
				{
					// A null groupEnd removes exactly one entry.
					groupState = this.stateStack.Pop();
				}

				if (groupState.namesMap.pathPosition != null)
				{
					// The mask is cleared and returned to the pool only when the state below does
					// not share the same mask object. The test compares references, so a mask
					// inherited from the parent stays alive. This also holds when only the base
					// state is left.
					if ((object)groupState.namesMap.pathPosition != (object)this.stateStack.Peek().namesMap.pathPosition)
					{
						(groupState.namesMap.pathPosition as PdfRenderingSurface).Clear(0);
						this.maskPool.RemoveNode(groupState.namesMap.pathPosition);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with penContext in the packed colour. The result is limited by the top
		/// state's clip box, its clip mask when present, and its blend mode.
		/// </summary>
		internal void ToggleCommand(GraphicPath path, StrokeContext penContext, bool negativeClip, byte[] color)
		{
			// Every draw call runs PrintStream on the three shared path objects and DetachPage on
			// the rasterizer before building a new path into them.
			this.pathStorage.PrintStream();
			this.curveConverter.PrintStream();
			this.transformedPath.PrintStream();

			this.rasterizer.DetachPage();

			// The transform's expansion is raised to at least 1.0 before it configures the path
			// builder; for example 0.25 becomes 1.0 while 3.0 is kept.
			double expansion = this.currentTransform.Expansion;
			if (expansion < 1.0)
			{
				expansion = 1.0;
			}
			this.pathBuilder.LoadProject(expansion);
			// The path is built without the transform; the transform and pen go to the rasterizer
			// in IncreaseActivity instead.
			this.pathBuilder.RegisterProject(path, false, this.transformedPath);

			TextFileType current = this.stateStack.Peek();
			// Rasterization is bounded by the corners of the top state's clip box.
			this.rasterizer.DisablePath(current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.X2, current.namesMap.fontMap.Y2);
			this.rasterizer.IncreaseActivity(this.pathBuilder, penContext, this.currentTransform, 1.0, false, negativeClip);

			// Packs the colour bytes with index 3 in the top byte, then indexes 0, 1 and 2. For
			// example {0x11, 0x22, 0x33, 0xFF} gives 0xFF112233, which is negative as an int but
			// keeps the same bits.
			int colorValue = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			ImageTable imageTable = this.surface.EnableToolbox(this.renderMode);
			this.fillInfo.idHandle = imageTable.NavigatePlugin(colorValue);
			// The blender comes from the top state's blend mode and is set on the table just
			// before rendering.
			imageTable.fontHeader = this.blenders[(int)current.pathPosition];

			// With a clip mask, clipAdapter is set up with the mask and the clip box origin and
			// size, then attached to fillInfo. Without one, fillInfo carries no adapter and only
			// the clip box limits output.
			if (current.namesMap.namesMap != null)
			{
				this.clipAdapter.DisableToolbar(current.namesMap.namesMap, current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.Width, current.namesMap.fontMap.Height);
				this.fillInfo.reasonEnabled = this.clipAdapter;
			}
			else
			{
				this.fillInfo.reasonEnabled = null;
			}
			this.scanlineRenderer.ReduceCondition(this.rasterizer, this.fillInfo, imageTable, false);
		}

		/// <summary>
		/// Fills path by fillMode in the packed colour, under the same clip-box, clip-mask and
		/// blend rules as the stroke path.
		/// </summary>
		internal void EnableToolbox(GraphicPath path, PdfFillMode fillMode, bool negativeClip, byte[] color)
		{
			this.pathStorage.PrintStream();
			this.curveConverter.PrintStream();
			this.transformedPath.PrintStream();

			this.rasterizer.DetachPage();

			this.pathBuilder.LoadProject(1.0);
			// Unlike the stroke, the path is transformed by currentTransform while it is built,
			// and the rasterizer takes it with no further transform.
			this.pathBuilder.DisablePath(path, this.currentTransform, true, this.transformedPath);

			TextFileType current = this.stateStack.Peek();
			this.rasterizer.DisablePath(current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.X2, current.namesMap.fontMap.Y2);
			this.rasterizer.ChangeDockingPane(this.pathBuilder, 0);
			this.rasterizer.SortOutline(fillMode);

			int colorValue = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

			ImageTable imageTable = this.surface.EnableToolbox(this.renderMode);
			this.fillInfo.idHandle = imageTable.NavigatePlugin(colorValue);
			// negativeClip reaches the renderer only through fillInfo.pathCount during this call.
			// It is set back to false afterwards because fillInfo is shared by every draw.
			this.fillInfo.pathCount = negativeClip;
			imageTable.fontHeader = this.blenders[(int)current.pathPosition];

			if (current.namesMap.namesMap != null)
			{
				this.clipAdapter.DisableToolbar(current.namesMap.namesMap, current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.Width, current.namesMap.fontMap.Height);
				this.fillInfo.reasonEnabled = this.clipAdapter;
			}
			else
			{
				this.fillInfo.reasonEnabled = null;
			}
			this.scanlineRenderer.ReduceCondition(this.rasterizer, this.fillInfo, imageTable, false);
			this.fillInfo.pathCount = false;
		}

		/// <summary>
		/// Rasterizes a clip path, by pen or by fill rule, into a mask covering the path's pixel
		/// bounds. It then hands that mask and its bounds to the top state through SplitOutline.
		/// </summary>
		internal void ShowMenuItem(GraphicPath path, StrokeContext penContext, PdfFillMode fillMode, bool negativeClip)
		{
			this.pathStorage.PrintStream();
			this.curveConverter.PrintStream();
			this.transformedPath.PrintStream();

			this.rasterizer.DetachPage();

			this.pathBuilder.LoadProject(1.0);
			// A stroked clip path is built with an identity matrix and no transform, leaving
			// currentTransform to the rasterizer; a filled one is transformed while it is built.
			if (penContext != null)
			{
				this.pathBuilder.DisablePath(path, new PdfMatrix(), false, this.transformedPath);
			}
			else
			{
				this.pathBuilder.DisablePath(path, this.currentTransform, true, this.transformedPath);
			}

			TextFileType current = this.stateStack.Peek();
			// When the state's fontHeader flag and negativeClip are both set, rasterization is
			// bounded only by plus or minus 999999. In that case the path bounds are not clamped
			// to the clip box and no clip adapter is used.
			if (current.namesMap.fontHeader && negativeClip)
			{
				this.rasterizer.DisablePath(-999999, -999999, 999999, 999999);
			}
			else
			{
				this.rasterizer.DisablePath(current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.X2, current.namesMap.fontMap.Y2);
			}

			// mask stays null and pathBounds stays a default BoundingBox unless the rasterizer
			// reports an area below.
			IMaskRenderingSurface mask = null;
			BoundingBox pathBounds = new BoundingBox();
			if (penContext != null)
			{
				// Stroke width is scaled by the magnitude of M11. When that is below 0.0001, the
				// magnitude of M12 is used instead; for a 90 degree rotation M11 is about 0, so the
				// scale comes from M12.
				double scale = Math.Abs(this.currentTransform.M11);
				if (scale < 0.0001)
				{
					scale = Math.Abs(this.currentTransform.M12);
				}
				this.rasterizer.IncreaseActivity(this.pathBuilder, penContext, this.currentTransform, scale, false, false);
			}
			else
			{
				this.rasterizer.ChangeDockingPane(this.pathBuilder, 0);
				this.rasterizer.SortOutline(fillMode);
			}

			// Bounds come from the rasterizer only when addressList.HideDomain is set. One is
			// added to the far coordinates so the last covered column and row fall inside the box.
			if (this.rasterizer.addressList.HideDomain)
			{
				pathBounds = new BoundingBox(this.rasterizer.addressList.previousOutput, this.rasterizer.addressList.fontHeader, this.rasterizer.addressList.rootReason + 1, this.rasterizer.addressList.pathCount + 1);
			}

			// Only the far edges are clamped to the clip box here.
			if (!(current.namesMap.fontHeader && negativeClip))
			{
				if (pathBounds.X2 > current.namesMap.fontMap.X2)
				{
					pathBounds.X2 = current.namesMap.fontMap.X2;
				}
				if (pathBounds.Y2 > current.namesMap.fontMap.Y2)
				{
					pathBounds.Y2 = current.namesMap.fontMap.Y2;
				}
			}

			// An empty or inverted box renders nothing, but SplitOutline still runs with a null
			// mask and that box.
			if (pathBounds.X2 > pathBounds.X1 && pathBounds.Y2 > pathBounds.Y1)
			{
				// A pooled mask of this width and height is tried first. Otherwise a new mask
				// surface is created at the path's position and prepared with surfaceMode.
				mask = this.maskPool.ReduceCondition(pathBounds.Width, pathBounds.Height);

				if (mask == null)
				{
					mask = this.surface.CheckMenuItem(pathBounds.X1, pathBounds.Y1, pathBounds.Width, pathBounds.Height);
					(mask as PdfRenderingSurface).LoadProject(this.surfaceMode);
				}
				else
				{
					(mask as PdfRenderingSurface).rootReason = pathBounds.Width;
					(mask as PdfRenderingSurface).pathCount = pathBounds.Height;
					// A reused mask gets the new size and position before it is rendered into.
					mask.MaskBounds.X1 = pathBounds.X1;
					mask.MaskBounds.Y1 = pathBounds.Y1;
					mask.MaskBounds.X2 = pathBounds.X2;
					mask.MaskBounds.Y2 = pathBounds.Y2;
				}

				// The path is rendered into the mask's own renderer, not into the main surface.
				ImageTable imageTable = mask.GetMaskRenderer() as ImageTable;

				if (current.namesMap.namesMap != null)
				{
					if (current.namesMap.fontHeader && negativeClip)
					{
						this.fillInfo.reasonEnabled = null;
					}
					else
					{
						this.clipAdapter.DisableToolbar(current.namesMap.namesMap, current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.Width, current.namesMap.fontMap.Height);
						this.fillInfo.reasonEnabled = this.clipAdapter;
					}
				}
				else
				{
					this.fillInfo.reasonEnabled = null;
				}
				this.scanlineRenderer.ReduceCondition(this.rasterizer, this.fillInfo, imageTable, false);
			}
			// Hands the result to the top state, so it limits later draws until that state is
			// popped.
			current.namesMap.SplitOutline(mask, pathBounds, negativeClip);
		}

		/// <summary>
		/// Applies a rectangular clip. For example x=10, y=20, width=30, height=40 gives the box
		/// (10,20)-(40,60), which is then intersected with the current clip box.
		/// </summary>
		internal void FindContext(int x, int y, int width, int height)
		{
			TextFileType current = this.stateStack.Peek();
			BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
			bounds = BoundingBox.Intersect(bounds, current.namesMap.fontMap);
			IMaskRenderingSurface mask = null;
			if (current.namesMap.pathPosition != null)
			{
				// With an existing clip mask, the part of it inside the new box is taken through
				// Extract and passed on.
				mask = current.namesMap.pathPosition.Extract(bounds);
			}
			current.namesMap.SplitOutline(mask, bounds, false);
		}

		/// <summary>
		/// Passes a group's mask to the top state's clip through DisableToolbar.
		/// </summary>
		internal void ViewResource(IMaskRenderingSurface groupMask)
		{
			this.stateStack.Peek().namesMap.DisableToolbar(groupMask);
		}

		/// <summary>
		/// Draws an image stream over the area that currentTransform gives the path built from
		/// 0,0,1,1, with an optional separate mask stream.
		/// </summary>
		internal void DisableBookmark(StreamType image, StreamType mask, bool negativeClip)
		{
			PdfMatrix pageTransform = new PdfMatrix(this.currentTransform);
			// The transform is combined with a scale by the reciprocal of the image's pixel size,
			// then inverted, and given to the stream as its ConfigInvoker. A 200x100 image adds a
			// scale of 0.005 by 0.01.
			pageTransform.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)image.ViewResource.Width, 1.0 / (double)image.ViewResource.Height));
			pageTransform.Invert();
			image.FindContext = new ConfigInvoker(pageTransform);

			// The mask gets its own inverted matrix based on its own pixel size, and ShowMenuItem
			// is called on it before the image is drawn.
			if (mask != null)
			{
				PdfMatrix adjusted = new PdfMatrix(this.currentTransform);
				adjusted.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)mask.ViewResource.Width, 1.0 / (double)mask.ViewResource.Height));
				adjusted.Invert();
				mask.FindContext = new ConfigInvoker(adjusted);
				mask.ShowMenuItem();
			}

			this.pathStorage.PrintStream();
			this.curveConverter.PrintStream();
			this.transformedPath.PrintStream();

			this.rasterizer.DetachPage();

			this.pathBuilder.LoadProject(1.0);
			GraphicPath path = new ViewManager(new double[] { 0.0, 0.0, 1.0, 1.0 });
			this.pathBuilder.DisablePath(path, this.currentTransform, false, this.transformedPath);

			TextFileType current = this.stateStack.Peek();
			this.rasterizer.DisablePath(current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.X2, current.namesMap.fontMap.Y2);
			this.rasterizer.ChangeDockingPane(this.pathBuilder, 0);

			ImageTable imageTable = this.surface.EnableToolbox(this.renderMode);
			// The colour passed is 0, since the pixels come from the image stream.
			this.fillInfo.idHandle = imageTable.NavigatePlugin(0);
			imageTable.fontHeader = this.blenders[(int)current.pathPosition];

			if (current.namesMap.namesMap != null)
			{
				this.clipAdapter.DisableToolbar(current.namesMap.namesMap, current.namesMap.fontMap.X1, current.namesMap.fontMap.Y1, current.namesMap.fontMap.Width, current.namesMap.fontMap.Height);
				this.fillInfo.reasonEnabled = this.clipAdapter;
			}
			else
			{
				this.fillInfo.reasonEnabled = null;
			}

			// On a 1x1 target with a ConditionFactory stream, every RGB triple in the first strip
			// is replaced by the strip's average, using integer division that truncates. For
			// example, triples (10,20,30) and (21,40,60) both become (15,30,45).
			if (this.surface.Width == 1 && this.surface.Height == 1 && image is ConditionFactory)
			{
				byte[] strips = (image.ViewResource.ImageStream as PdfImageStream).Strips[0];
				int r = 0, g = 0, b = 0;
				for (int i = 0; i < strips.Length; i += 3)
				{
					r += strips[i + 0];
					g += strips[i + 1];
					b += strips[i + 2];
				}
				r /= strips.Length / 3;
				g /= strips.Length / 3;
				b /= strips.Length / 3;
				for (int i = 0; i < strips.Length; i += 3)
				{
					strips[i + 0] = (byte)r;
					strips[i + 1] = (byte)g;
					strips[i + 2] = (byte)b;
				}
			}

			// As with fills, negativeClip is carried in fillInfo.pathCount only around the
			// RemoveNode call.
			this.fillInfo.pathCount = negativeClip;
			this.scanlineRenderer.RemoveNode(this.rasterizer, this.fillInfo, imageTable, image);
			this.fillInfo.pathCount = false;
		}

		/// <summary>
		/// Returns the rounded device lengths of the transformed unit edges: width from (0,0) to
		/// (1,0), height from (1,0) to (1,1). A scale of 300 by 150 gives 300 and 150, and a 90
		/// degree rotation still gives positive lengths.
		/// </summary>
		private void IncreaseActivity(out int width, out int height)
		{
			double x0, y0, x1, y1, x2, y2;
			this.currentTransform.TransformPoint(0, 0, out x0, out y0);
			this.currentTransform.TransformPoint(1, 0, out x1, out y1);
			this.currentTransform.TransformPoint(1, 1, out x2, out y2);

			width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);

			height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. If the device size is at most the image's pixel size in both
		/// directions, the downscaling option applies, otherwise the upscaling one. For example, a
		/// 400x300 image drawn at 200x150 uses OpaqueImageDownscalingMode.
		/// </summary>
		internal void AllocateQueue(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.IncreaseActivity(out width, out height);

			StreamType rc = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				imageScalingMode = imageOptions.OpaqueImageDownscalingMode;
			}
			else
			{
				imageScalingMode = imageOptions.OpaqueImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				// alpha from 0 to 1 becomes a byte rounded to nearest; 0.5 gives 128 (127.5 + 0.5,
				// truncated).
				rc = new ProjectHelper(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bilinear:
				rc = new ConditionFactory(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bicubic:
				{
					// The Bicubic case builds a ServerFactory filter and calls HideDomain on it
					// before creating the stream.
					ServerFactory filter = new ServerFactory();
					filter.HideDomain(new TextFileOptions(), true);
					rc = new FunctionHelper(image, null, filter, (byte)(alpha * (double)byte.MaxValue + 0.5));
				}
				break;
			}

			// The imageMask flag is what DisableBookmark receives as negativeClip.
			this.DisableBookmark(rc, null, imageMask);
		}

		/// <summary>
		/// Draws an image that may carry a Mask. A 1-bit or 8-bit mask gets its own stream; with no
		/// mask, or any other bit depth, maskStream stays null.
		/// </summary>
		internal void DeployActivity(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.IncreaseActivity(out width, out height);

			StreamType rc = null;

			StreamType maskStream = null;

			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
				case 1:
					byte[] maskColor = 
						{ 
							0, 0, 0,
							byte.MaxValue, byte.MaxValue, byte.MaxValue,
							byte.MaxValue, byte.MaxValue
						};

					// The filtered mask stream is chosen when the device size fits within the
					// mask's pixels or the mask asks for interpolation; otherwise the unfiltered
					// one is used.
					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
					{
						ServerFactory filter = new ServerFactory();
						filter.HideDomain(new TextFileOptions(), true);
						maskStream = new ConnectionFactory(image.Mask, null, filter, maskColor, (byte)(alpha * (double)byte.MaxValue + 0.5));
					}
					else
					{
						maskStream = new DialogSite(image.Mask, null, maskColor, (byte)(alpha * (double)byte.MaxValue + 0.5));
					}
					break;

				case 8:
					if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
					{
						ServerFactory filter = new ServerFactory();
						filter.HideDomain(new TextFileOptions(), true);
						maskStream = new QueueHelper(image.Mask, null, filter, (byte)(alpha * (double)byte.MaxValue + 0.5));
					}
					else
					{
						maskStream = new DriveLayout(image.Mask, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
					}
					break;
				}
			}

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				imageScalingMode = imageOptions.TransparentImageDownscalingMode;
			}
			else
			{
				imageScalingMode = imageOptions.TransparentImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				// The NearestNeighbour stream is not given maskStream, while the other two modes
				// are. DisableBookmark still receives the mask stream separately in every mode.
				rc = new AddinSerializer(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bilinear:
				rc = new FunctionSet(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5), maskStream);
				break;

			case PdfRendererImageScalingMode.Bicubic:
				{
					ServerFactory filter = new ServerFactory();
					filter.HideDomain(new TextFileOptions(), true);
					rc = new TreeNodeManager(image, null, filter, (byte)(alpha * (double)byte.MaxValue + 0.5), maskStream);
				}
				break;
			}

			this.DisableBookmark(rc, maskStream, imageMask);
		}

		/// <summary>
		/// Same flow as AllocateQueue, but the mode comes from the Indexed options and each mode
		/// maps to its own stream type.
		/// </summary>
		internal void DisconnectDomain(PdfVisualImage image, double alpha, bool imageMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.IncreaseActivity(out width, out height);
			StreamType rc = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				imageScalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				imageScalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				rc = new DriveLayout(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bilinear:
				rc = new EmulatorManager(image, null, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bicubic:
				{
					ServerFactory filter = new ServerFactory();
					filter.HideDomain(new TextFileOptions(), true);
					rc = new QueueHelper(image, null, filter, (byte)(alpha * (double)byte.MaxValue + 0.5));
				}
				break;
			}

			this.DisableBookmark(rc, null, imageMask);
		}

		/// <summary>
		/// Like DisconnectDomain, choosing by the Indexed options, but every stream type also
		/// receives the given colour bytes.
		/// </summary>
		internal void AttachForm(PdfVisualImage image, byte[] color, double alpha, bool imageMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.IncreaseActivity(out width, out height);
			StreamType rc = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				imageScalingMode = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				imageScalingMode = imageOptions.IndexedImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				rc = new DialogSite(image, null, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bilinear:
				rc = new DriveSite(image, null, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bicubic:
				{
					ServerFactory filter = new ServerFactory();
					filter.HideDomain(new TextFileOptions(), true);
					rc = new ConnectionFactory(image, null, filter, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				}
				break;
			}

			this.DisableBookmark(rc, null, imageMask);
		}

		/// <summary>
		/// Same as AttachForm except the mode comes from the BlackWhite options and Bicubic uses
		/// MenuItemProvider.
		/// </summary>
		internal void PrintDrive(PdfVisualImage image, byte[] color, double alpha, bool imageMask, PdfRendererImageOptions imageOptions)
		{
			int width;
			int height;
			this.IncreaseActivity(out width, out height);
			StreamType rc = null;

			PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;

			if (width <= image.Width && height <= image.Height)
			{
				imageScalingMode = imageOptions.BlackWhiteImageDownscalingMode;
			}
			else
			{
				imageScalingMode = imageOptions.BlackWhiteImageUpscalingMode;
			}

			switch (imageScalingMode)
			{
			case PdfRendererImageScalingMode.NearestNeighbour:
				rc = new DialogSite(image, null, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bilinear:
				rc = new DriveSite(image, null, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				break;

			case PdfRendererImageScalingMode.Bicubic:
				{
					ServerFactory filter = new ServerFactory();
					filter.HideDomain(new TextFileOptions(), true);
					rc = new MenuItemProvider(image, null, filter, color, (byte)(alpha * (double)byte.MaxValue + 0.5));
				}
				break;
			}

			this.DisableBookmark(rc, null, imageMask);
		}

		/// <summary>
		/// Copies all of rs, from its Bounds origin at its full size, with no mask. The last two
		/// arguments are the destination left and top, not a size.
		/// </summary>
		internal void ProcessStream(PdfRenderingSurface rs, int width, int height)
		{
			this.ProcessStream(rs, rs.Bounds.X1, rs.Bounds.Y1, rs.rootReason, rs.pathCount, width, height, null, 0);
		}

		/// <summary>
		/// Copies a source rectangle to the destination point using the top state's blender and an
		/// optional mask at maskOrigin. The clip box is not applied here.
		/// </summary>
		internal void ProcessStream(PdfRenderingSurface rs, int sourceLeft, int sourceTop, int sourceWidth, int sourceHeight, int destinationLeft, int destinationTop, IMaskRenderingSurface mask, int maskOrigin)
		{
			ImageTable imageTable = this.surface.EnableToolbox(this.renderMode);
			TextFileType current = this.stateStack.Peek();
			imageTable.fontHeader = this.blenders[(int)current.pathPosition];
			imageTable.TestServer(rs, sourceLeft, sourceTop, sourceWidth, sourceHeight, destinationLeft, destinationTop, mask, maskOrigin);
		}

		/// <summary>
		/// Fills the top state's clip box with a tiled pattern. It works out which tile indices can
		/// touch the clip box, copies the tile into a temporary surface of the clip box size at
		/// each position, then composites that surface at the clip box origin through the clip
		/// mask. An empty clip box returns at once.
		/// </summary>
		internal void ListPlugin(GraphicPattern gp, double alpha)
		{
			TextFileType current = this.stateStack.Peek();
			if (current.namesMap.fontMap.Width == 0 || current.namesMap.fontMap.Height == 0)
			{
				return;
			}

			BoundingBox clipBox = current.namesMap.fontMap;

			PdfRenderingSurface sourceRS = gp.Tile;

			PdfMatrix matrix = new PdfMatrix(this.patternTransform);
			matrix.Multiply(gp.Matrix);

			bool useTranslationOnly = false;

			// The pixel-offset tiling path is used only when the tile's Bbox starts at 0,0 and
			// equals one step, and the matrix is either reported as scaled or, if not, is rotated
			// by 90 degrees.
			if (gp.Bbox[0] == 0.0)
			{
				if (gp.Bbox[1] == 0.0)
				{
					if (gp.Bbox[2] == gp.XStep)
					{
						if (gp.Bbox[3] == gp.YStep)
						{
							if (!matrix.IsScaled())
							{
								useTranslationOnly = matrix.Is90Rotated();
							}
							else
							{
								useTranslationOnly = true;
							}
						}
					}
				}
			}

			// Cell size is the transformed Bbox size. Its integer form is at least 1, so the
			// divisions in the translation-only branch never divide by zero.
			double[] cellBounds = matrix.TransformRectangle(gp.Bbox[0], gp.Bbox[1], gp.Bbox[2], gp.Bbox[3]);

			double cellWidth = cellBounds[2] - cellBounds[0];
			double cellHeight = cellBounds[3] - cellBounds[1];

			int cellWidthInt = (int)cellWidth;
			int cellHeightInt = (int)cellHeight;

			if (cellWidthInt == 0)
			{
				cellWidthInt = 1;
			}

			if (cellHeightInt == 0)
			{
				cellHeightInt = 1;
			}

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			// The clip box is mapped back into pattern space to find which tiles can overlap it.
			double[] clipInPattern = inverse.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);

			// Start is floor((clipMin - BboxMax) / step) and end is ceil((clipMax - BboxMin) /
			// step). For example, clip 0 to 100, Bbox 0 to 10 and step 10 give columns -1 to 10.
			int startX = (int)Math.Floor((clipInPattern[0] - gp.Bbox[2]) / gp.XStep);
			int endX = (int)Math.Ceiling((clipInPattern[2] - gp.Bbox[0]) / gp.XStep);

			int startY = (int)Math.Floor((clipInPattern[1] - gp.Bbox[3]) / gp.YStep);
			int endY = (int)Math.Ceiling((clipInPattern[3] - gp.Bbox[1]) / gp.YStep);

			if (useTranslationOnly)
			{
				int tx = (int)(matrix.TX + 0.5);
				int ty = (int)(matrix.TY + 0.5);

				// C# integer division truncates toward zero, so one is subtracted for points left
				// of tx. For example X1=5, tx=20, cell 10: -15/10 gives -1, which becomes -2. The
				// range is then only widened, never narrowed.
				int x1 = (clipBox.X1 - tx) / cellWidthInt;
				if (clipBox.X1 < tx)
				{
					x1--;
				}

				if (x1 < startX)
				{
					startX = x1;
				}

				int x2 = (clipBox.X2 - tx) / cellWidthInt;

				if (clipBox.X2 <= tx)
				{
					x2--;
				}

				if (x2 > endX)
				{
					endX = x2;
				}

				int y1 = (clipBox.Y1 - ty) / cellHeightInt;

				if (clipBox.Y1 < ty)
				{
					y1--;
				}

				if (y1 < startY)
				{
					startY = y1;
				}

				int y2 = (clipBox.Y2 - ty) / cellHeightInt;

				if (clipBox.Y2 <= ty)
				{
					y2--;
				}

				if (y2 > endY)
				{
					endY = y2;
				}
			}

			// Offset of the transformed cell's corner from the matrix translation, added to each
			// tile origin in the general branch.
			double left = cellBounds[0] - matrix.TX;
			double top = cellBounds[1] - matrix.TY;

			// The temporary surface is the clip box's size, with its own converter that shares
			// renderMode, surfaceMode and the scanline table. That converter has a fresh state
			// stack, so tiles are not clipped by this converter's mask.
			PdfRenderingSurface pattern = this.surface.CreateCompatibleSurface(0, 0, clipBox.Width, clipBox.Height);
			CommandConverter converter = new CommandConverter(pattern, this.renderMode, this.surfaceMode, this.scanlineRenderer.fontMap);

			if (gp.ArgbFill != 0)
			{
				// ArgbFill is applied to the tile surface itself before it is copied.
				sourceRS.SetColorForOpaquePixels(gp.ArgbFill);
			}

			// If the first column would start right of the clip box's left edge, one more column
			// is added on the left, and the same is done for the top row.
			int dstX = (int)(matrix.TX + (double)startX * cellWidth + 0.5) - clipBox.X1;

			if (dstX > 0)
			{
				startX--;
			}

			int dstY = (int)(matrix.TY + (double)startY * cellHeight + 0.5) - clipBox.Y1;

			if (dstY > 0)
			{
				startY--;
			}

			// The clip mask is applied only once, in the final composite.
			IMaskRenderingSurface mask = current.namesMap.namesMap;

			if (useTranslationOnly)
			{
				for (int j = startX; j <= endX; j++)
				{
					// Tile offset relative to the clip box. Columns entirely left of it or
					// starting past its width are skipped.
					dstX = (int)(matrix.TX + (double)j * cellWidth + 0.5) - clipBox.X1;

					if (dstX + gp.Tile.Bounds.Width < 0)
					{
						continue;
					}

					if (dstX >= clipBox.Width)
					{
						continue;
					}

					int sourceX;
					int destinationX;
					int sourceWidth;
					// A tile hanging off the left edge is copied from inside: dstX = -3 with width
					// 10 gives sourceX 3, destinationX 0 and sourceWidth 7. The width is then cut
					// at the clip box's right edge.
					if (dstX < 0)
					{
						sourceX = -dstX;
						destinationX = 0;
						sourceWidth = gp.Tile.Bounds.Width + dstX;
					}
					else
					{
						sourceX = 0;
						destinationX = dstX;
						sourceWidth = gp.Tile.Bounds.Width;
					}

					if (destinationX + sourceWidth > clipBox.Width)
					{
						sourceWidth = clipBox.Width - destinationX;
					}

					for (int i = startY; i <= endY; i++)
					{
						dstY = (int)(matrix.TY + (double)i * cellHeight + 0.5) - clipBox.Y1;

						if (dstY + gp.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (dstY >= clipBox.Height)
						{
							continue;
						}

						int sourceY;
						int destinationY;
						int sourceHeight;
						if (dstY < 0)
						{
							sourceY = -dstY;
							destinationY = 0;
							sourceHeight = gp.Tile.Bounds.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destinationY = dstY;
							sourceHeight = gp.Tile.Bounds.Height;
						}

						if (destinationY + sourceHeight > clipBox.Height)
						{
							sourceHeight = clipBox.Height - destinationY;
						}

						converter.ProcessStream(sourceRS, sourceX, sourceY, sourceWidth, sourceHeight, destinationX, destinationY, null, 0);
					}
				}
			}
			else
			{
				for (int j = startX; j <= endX; j++)
				{
					for (int i = startY; i <= endY; i++)
					{
						// In the general branch, each cell origin is j*XStep, i*YStep in pattern
						// space, transformed by the matrix and shifted by left and top. Both axes
						// are range-checked before copying.
						double ox = j * gp.XStep;
						double oy = i * gp.YStep;
						matrix.TransformPoint(ref ox, ref oy);

						dstX = (int)(ox + left + 0.5) - clipBox.X1;

						if (dstX + gp.Tile.rootReason < 0)
						{
							continue;
						}

						if (dstX >= clipBox.Width)
						{
							continue;
						}

						dstY = (int)(oy + top + 0.5) - clipBox.Y1;

						if (dstY + gp.Tile.pathCount < 0)
						{
							continue;
						}

						if (dstY >= clipBox.Height)
						{
							continue;
						}

						int sourceX;
						int destinationX;
						int sourceWidth;
						if (dstX < 0)
						{
							sourceX = -dstX;
							destinationX = 0;
							sourceWidth = gp.Tile.rootReason + dstX;
						}
						else
						{
							sourceX = 0;
							destinationX = dstX;
							sourceWidth = gp.Tile.rootReason;
						}

						if (destinationX + sourceWidth > clipBox.Width)
						{
							sourceWidth = clipBox.Width - destinationX;
						}

						int sourceY;
						int destinationY;
						int sourceHeight;
						if (dstY < 0)
						{
							sourceY = -dstY;
							destinationY = 0;
							sourceHeight = gp.Tile.pathCount - sourceY;
						}
						else
						{
							sourceY = 0;
							destinationY = dstY;
							sourceHeight = gp.Tile.pathCount;
						}

						if (destinationY + sourceHeight > clipBox.Height)
						{
							sourceHeight = clipBox.Height - destinationY;
						}

						converter.ProcessStream(sourceRS, sourceX, sourceY, sourceWidth, sourceHeight, destinationX, destinationY, null, 0);
					}
				}
			}

			// Adjust is called on the top state's own mask object with alpha scaled to 0 to 255;
			// for example 0.4 gives 102.
			if (mask != null)
			{
				mask.Adjust((byte)(0xff * alpha + 0.5));
			}

			// The assembled tiles are composited at the clip box origin through the state's mask.
			this.ProcessStream(pattern, 0, 0, pattern.rootReason, pattern.pathCount, clipBox.X1, clipBox.Y1, mask, 0);
		}

		/// <summary>
		/// Tiles the pattern with the same steps as ListPlugin. Here the pattern-space range is
		/// taken from the origin to the clip box's far corner, and translation-only tile offsets
		/// are used as computed, without subtracting the clip box origin.
		/// </summary>
		internal void SaveSelection(GraphicPattern gp, double alpha)
		{
			TextFileType current = this.stateStack.Peek();
			if (current.namesMap.fontMap.Width == 0 || current.namesMap.fontMap.Height == 0)
			{
				return;
			}

			BoundingBox clipBox = current.namesMap.fontMap;

			PdfRenderingSurface sourceRS = gp.Tile;

			PdfMatrix matrix = new PdfMatrix(this.patternTransform);
			matrix.Multiply(gp.Matrix);

			bool useTranslationOnly = false;

			if (gp.Bbox[0] == 0.0 && gp.Bbox[1] == 0.0)
			{
				if (gp.Bbox[2] == gp.XStep)
				{
					if (gp.Bbox[3] == gp.YStep)
					{
						if (!matrix.IsScaled())
						{
							useTranslationOnly = matrix.Is90Rotated();
						}
						else
						{
							useTranslationOnly = true;
						}
					}
				}
			}

			double[] cellBounds = matrix.TransformRectangle(gp.Bbox[0], gp.Bbox[1], gp.Bbox[2], gp.Bbox[3]);

			double cellWidth = cellBounds[2] - cellBounds[0];
			double cellHeight = cellBounds[3] - cellBounds[1];

			int cellWidthInt = (int)cellWidth;
			int cellHeightInt = (int)cellHeight;

			if (cellWidthInt == 0)
			{
				cellWidthInt = 1;
			}

			if (cellHeightInt == 0)
			{
				cellHeightInt = 1;
			}

			PdfMatrix inverse = new PdfMatrix(matrix);
			inverse.Invert();

			double[] clipInPattern = inverse.TransformRectangle(0.0, 0.0, clipBox.X2, clipBox.Y2);

			int startX = (int)Math.Floor((clipInPattern[0] - gp.Bbox[2]) / gp.XStep);
			int endX = (int)Math.Ceiling((clipInPattern[2] - gp.Bbox[0]) / gp.XStep);

			int startY = (int)Math.Floor((clipInPattern[1] - gp.Bbox[3]) / gp.YStep);
			int endY = (int)Math.Ceiling((clipInPattern[3] - gp.Bbox[1]) / gp.YStep);

			if (useTranslationOnly)
			{
				int tx = (int)(matrix.TX + 0.5);
				int ty = (int)(matrix.TY + 0.5);

				int x1 = (clipBox.X1 - tx) / cellWidthInt;

				if (clipBox.X1 < tx)
				{
					x1--;
				}

				if (x1 < startX)
				{
					startX = x1;
				}

				int x2 = (clipBox.X2 - tx) / cellWidthInt;

				if (clipBox.X2 <= tx)
				{
					x2--;
				}

				if (x2 > endX)
				{
					endX = x2;
				}

				int y1 = (clipBox.Y1 - ty) / cellHeightInt;

				if (clipBox.Y1 < ty)
				{
					y1--;
				}

				if (y1 < startY)
				{
					startY = y1;
				}

				int y2 = (clipBox.Y2 - ty) / cellHeightInt;

				if (clipBox.Y2 <= ty)
				{
					y2--;
				}

				if (y2 > endY)
				{
					endY = y2;
				}
			}

			double left = cellBounds[0] - matrix.TX;
			double top = cellBounds[1] - matrix.TY;

			PdfRenderingSurface pattern = this.surface.CreateCompatibleSurface(0, 0, clipBox.Width, clipBox.Height);
			CommandConverter converter = new CommandConverter(pattern, this.renderMode, this.surfaceMode, this.scanlineRenderer.fontMap);

			if (gp.ArgbFill != 0)
			{
				sourceRS.SetColorForOpaquePixels(gp.ArgbFill);
			}

			int dstX = (int)(matrix.TX + (double)startX * cellWidth - 0.0 + 0.5);

			if (dstX > 0)
			{
				startX--;
			}

			int dstY = (int)(matrix.TY + (double)startY * cellHeight - 0.0 + 0.5);

			if (dstY > 0)
			{
				startY--;
			}

			IMaskRenderingSurface mask = current.namesMap.namesMap;

			if (useTranslationOnly)
			{
				for (int j = startX; j <= endX; j++)
				{
					dstX = (int)(matrix.TX + (double)j * cellWidth - 0.0 + 0.5);

					if (dstX + gp.Tile.Bounds.Width < 0)
					{
						continue;
					}
					if (dstX >= clipBox.Width)
					{
						continue;
					}

					int sourceX;
					int destinationX;
					int sourceWidth;
					if (dstX < 0)
					{
						sourceX = -dstX;
						destinationX = 0;
						sourceWidth = gp.Tile.Bounds.Width + dstX;
					}
					else
					{
						sourceX = 0;
						destinationX = dstX;
						sourceWidth = gp.Tile.Bounds.Width;
					}

					if (destinationX + sourceWidth > clipBox.Width)
					{
						sourceWidth = clipBox.Width - destinationX;
					}

					for (int i = startY; i <= endY; i++)
					{
						dstY = (int)(matrix.TY + (double)i * cellHeight - 0.0 + 0.5);

						if (dstY + gp.Tile.Bounds.Height < 0)
						{
							continue;
						}

						if (dstY >= clipBox.Height)
						{
							continue;
						}

						int sourceY;
						int destinationY;
						int sourceHeight;
						if (dstY < 0)
						{
							sourceY = -dstY;
							destinationY = 0;
							sourceHeight = gp.Tile.Bounds.Height - sourceY;
						}
						else
						{
							sourceY = 0;
							destinationY = dstY;
							sourceHeight = gp.Tile.Bounds.Height;
						}

						if (destinationY + sourceHeight > clipBox.Height)
						{
							sourceHeight = clipBox.Height - destinationY;
						}

						converter.ProcessStream(sourceRS, sourceX, sourceY, sourceWidth, sourceHeight, destinationX, destinationY, null, 0);
					}
				}
			}
			else
			{
				for (int j = startX; j <= endX; j++)
				{
					for (int i = startY; i <= endY; i++)
					{
						double ox = j * gp.XStep;
						double oy = i * gp.YStep;
						matrix.TransformPoint(ref ox, ref oy);

						dstX = (int)(ox + left + 0.5) - clipBox.X1;

						if (dstX + gp.Tile.rootReason < 0)
						{
							continue;
						}

						if (dstX >= clipBox.Width)
						{
							continue;
						}

						dstY = (int)(oy + top + 0.5) - clipBox.Y1;

						if (dstY + gp.Tile.pathCount < 0)
						{
							continue;
						}

						if (dstY >= clipBox.Height)
						{
							continue;
						}

						int sourceX;
						int destinationX;
						int sourceWidth;
						if (dstX < 0)
						{
							sourceX = -dstX;
							destinationX = 0;
							sourceWidth = gp.Tile.rootReason + dstX;
						}
						else
						{
							sourceX = 0;
							destinationX = dstX;
							sourceWidth = gp.Tile.rootReason;
						}

						if (destinationX + sourceWidth > clipBox.Width)
						{
							sourceWidth = clipBox.Width - destinationX;
						}

						int sourceY;
						int destinationY;
						int sourceHeight;
						if (dstY < 0)
						{
							sourceY = -dstY;
							destinationY = 0;
							sourceHeight = gp.Tile.pathCount - sourceY;
						}
						else
						{
							sourceY = 0;
							destinationY = dstY;
							sourceHeight = gp.Tile.pathCount;
						}

						if (destinationY + sourceHeight > clipBox.Height)
						{
							sourceHeight = clipBox.Height - destinationY;
						}

						converter.ProcessStream(sourceRS, sourceX, sourceY, sourceWidth, sourceHeight, destinationX, destinationY, null, 0);
					}
				}
			}

			if (mask != null)
			{
				mask.Adjust((byte)(0xff * alpha + 0.5));
			}

			this.ProcessStream(pattern, 0, 0, pattern.rootReason, pattern.pathCount, clipBox.X1, clipBox.Y1, mask, 0);
		}
	}
}
