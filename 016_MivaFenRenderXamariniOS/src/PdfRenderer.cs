/*
 * Rasterizes PDF drawing operations (stroked and filled paths, clip paths and rectangles, images
 * and tiling patterns) onto one PdfRenderingSurface, with graphics state kept on a stack. Every
 * path operation runs through the chain built in the constructor: the path flattener writes into
 * the flattened path and segment buffer, the rasterizer feeds edges through the edge builder into
 * the edge table, and the scanline filler paints through a renderer taken from the surface. That
 * renderer gets the blend handler and, when present, the clip mask. Each image method picks an
 * ImageToken type from its scaling option and passes it to DrawImage. The top of the state stack
 * supplies the rendering area, blend mode and masks for every drawing call, so SaveState and
 * RestoreState bracket any change meant to be temporary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Draws into a single surface; the helper objects in its fields are reused by every drawing
	/// call, so each call overwrites what the previous call left in them.
	/// </summary>
	class PdfRenderer
	{
		/// <summary>
		/// Target of all drawing; also supplies the renderer for each paint, new mask surfaces in
		/// ClipPath and the scratch surface for tiling patterns.
		/// </summary>
		PdfRenderingSurface renderingSurface;

		/// <summary>
		/// Passed to UnregisterDialog to obtain the renderer on every draw, and handed on to the
		/// child renderer that tiling patterns create.
		/// </summary>
		int rendererType;
		/// <summary>
		/// Applied with ReduceOptions to the surface in the constructor and to each mask surface
		/// that ClipPath creates rather than takes from the pool.
		/// </summary>
		int surfaceFlags;

		object renderingContext;

		/// <summary>
		/// Current matrix used by strokes, fills, clips and images; SetTransform rewrites this
		/// object in place from pageMatrix and never replaces it.
		/// </summary>
		PdfMatrix transform = new PdfMatrix();
		/// <summary>
		/// Replaced by SetPageMatrix and read only inside SetTransform, so a new page matrix takes
		/// effect only at the next SetTransform call.
		/// </summary>
		PdfMatrix pageMatrix = new PdfMatrix();
		/// <summary>
		/// Base matrix for tiling patterns; both pattern fills combine it with each pattern's own
		/// Matrix.
		/// </summary>
		PdfMatrix patternMatrix = new PdfMatrix();

		/// <summary>
		/// The constructor pushes one base state covering the whole surface, and RestoreState never
		/// pops the last remaining state, so Peek always finds a state.
		/// </summary>
		Stack<DatabaseEditor> renderingStateStack;
		/// <summary>
		/// Indexed by the integer value of the current PdfBlendMode and assigned to the renderer's
		/// handlerHandle before each paint.
		/// </summary>
		DriveInfo[] blendModeHandlers;

		/// <summary>
		/// paintContext carries the colour source, the antialias flag and the optional clip mask
		/// from each drawing method into the scanline filler.
		/// </summary>
		ToolbarConverter paintContext;
		SolutionScope clipMask;
		BookmarkTable edgeTable;
		BuilderLoader edgeBuilder;
		DatabaseDictionary segmentBuffer;
		QueueEditor flattenedPath;
		StreamList pathFlattener;
		DriveType rasterizer;
		FileType scanlineFiller;
		NodeSite maskPool;

		/// <summary>
		/// The creation order matters: edgeTable exists before edgeBuilder, segmentBuffer before
		/// pathFlattener, and edgeBuilder before rasterizer, because each is passed to the next
		/// one's constructor. lookupTable goes only to the scanline filler.
		/// </summary>
		internal PdfRenderer (PdfRenderingSurface renderingSurface, int rendererType, int surfaceFlags, int[] lookupTable)
		{
			this.renderingSurface = renderingSurface;
			this.rendererType = rendererType;
			this.surfaceFlags = surfaceFlags;

			paintContext = new ToolbarConverter();
			edgeTable = new BookmarkTable();
			edgeBuilder = new BuilderLoader(edgeTable);
			segmentBuffer = new DatabaseDictionary();
			flattenedPath = new QueueEditor();
			pathFlattener = new StreamList(1.0, segmentBuffer);
			rasterizer = new DriveType(edgeBuilder);
			scanlineFiller = new FileType(lookupTable);
			clipMask = new SolutionScope();
			maskPool = new NodeSite();

			renderingStateStack = new Stack<DatabaseEditor>();

			// Surface flags are applied before the surface Bounds are read for the base state.
			this.renderingSurface.ReduceOptions(surfaceFlags);

			// Both boxes start as the full surface bounds; versionAvailable is the rendering area
			// that every later draw and clip reads from the top state.
			ActivatorSerializer stateBounds = new ActivatorSerializer();
			stateBounds.addressAvailable = new BoundingBox (this.renderingSurface.Bounds);
			stateBounds.versionAvailable = new BoundingBox (this.renderingSurface.Bounds);

			DatabaseEditor renderingState = new DatabaseEditor ();
			renderingState.previousCancel = stateBounds;

			renderingStateStack.Push (renderingState);

			// Sixteen slots; 0, 13, 14 and 15 all hold PageDesigner instances and the other slots
			// each hold a different type. A blend mode value of 16 or more would index past the
			// array and throw IndexOutOfRangeException on the next draw.
			blendModeHandlers = new DriveInfo[16];
			blendModeHandlers[0] = new PageDesigner();
			blendModeHandlers[1] = new PathCollection();
			blendModeHandlers[2] = new ProjectEditor();
			blendModeHandlers[3] = new PathSettings();
			blendModeHandlers[4] = new ConditionSite();
			blendModeHandlers[5] = new ActivityStream();
			blendModeHandlers[6] = new DockingPaneScope();
			blendModeHandlers[7] = new PartitionStack();
			blendModeHandlers[8] = new ClientHelper();
			blendModeHandlers[9] = new ToolbarQueue();
			blendModeHandlers[10] = new QueueContext();
			blendModeHandlers[11] = new OptionsTree();
			blendModeHandlers[12] = new DiskProvider();
			blendModeHandlers[13] = new PageDesigner();
			blendModeHandlers[14] = new PageDesigner();
			blendModeHandlers[15] = new PageDesigner();
		}

		/// <summary>
		/// Stored for callers only; nothing in this class reads it.
		/// </summary>
		internal object RenderingContext
		{
			get { return renderingContext; }
			set { renderingContext = value; }
		}

		internal PdfMatrix PageMatrix
		{
			get { return pageMatrix; }
		}

		internal PdfRenderingSurface Surface
		{
			get { return renderingSurface; }
		}

		/// <summary>
		/// The mask that the drawing calls load into clipMask; null when the top state has none.
		/// </summary>
		internal IMaskRenderingSurface GetMask()
		{
			return renderingStateStack.Peek().previousCancel.previousCancel;
		}

		/// <summary>
		/// Starts from pageMatrix every time, so two calls do not accumulate; the result is
		/// pageMatrix multiplied by the given matrix.
		/// </summary>
		internal void SetTransform(PdfMatrix matrix)
		{
			transform.UpdateFrom(pageMatrix);
			transform.Multiply(matrix);
		}

		internal void SetPageMatrix(PdfMatrix matrix)
		{
			// Does not touch transform; call SetTransform afterwards for drawing to use the new
			// page matrix.
			pageMatrix = new PdfMatrix(matrix);
		}

		internal void SetPatternMatrix(PdfMatrix matrix)
		{
			patternMatrix = new PdfMatrix(matrix);
		}

		/// <summary>
		/// Reports the top state's versionAvailable box, which is the area every drawing call
		/// limits its rasterizer to.
		/// </summary>
		internal void GetRenderingArea(ref int x, ref int y, ref int width, ref int height)
		{
			DatabaseEditor renderingState = renderingStateStack.Peek();
			x = renderingState.previousCancel.versionAvailable.X1;
			y = renderingState.previousCancel.versionAvailable.Y1;
			width = renderingState.previousCancel.versionAvailable.Width;
			height = renderingState.previousCancel.versionAvailable.Height;
		}

		internal void Clear(byte red, byte green, byte blue, byte alpha)
		{
			renderingSurface.Clear(red, green, blue, alpha);
		}

		internal void SaveState(string objectType)
		{
			// The new state is built from the current top and tagged with objectType so that
			// RestoreState can later pop back to it by tag.
			DatabaseEditor renderingState = new DatabaseEditor(renderingStateStack.Peek());
			renderingState.versionAvailable = objectType;

			renderingStateStack.Push(renderingState);
		}

		internal void SetBlendMode(PdfBlendMode blendMode)
		{
			// Changes only the top state, so the blend mode below comes back after RestoreState.
			renderingStateStack.Peek().valuesID = blendMode;
		}

		internal PdfBlendMode GetBlendMode()
		{
			return renderingStateStack.Peek().valuesID;
		}

		/// <summary>
		/// Pops one state when objectType is null, otherwise pops until a state tagged objectType
		/// has been removed. The popped state's mask surface is then returned to the pool if the
		/// state now on top no longer refers to it.
		/// </summary>
		internal void RestoreState(string objectType)
		{
			// A stack with only the base state is left untouched.
			if (renderingStateStack.Count <= 1)
				return;

			DatabaseEditor renderingState;

			if (objectType == null)
				renderingState = renderingStateStack.Pop();
			else
			{
				renderingState = renderingStateStack.Pop();

				// String comparison is by value. Example: with tags [base, "a", "b", "c"],
				// RestoreState("a") pops "c", "b" and "a". With no matching tag, popping stops
				// when only the base state remains.
				while (renderingState.versionAvailable != objectType && renderingStateStack.Count > 1)
					renderingState = renderingStateStack.Pop();
			}

			// Only the last popped state is checked. Its valuesID surface is cleared to 0 and
			// given to maskPool.EnableDialog only when the new top refers to a different surface;
			// a shared surface stays because the remaining state still uses it. ClipPath asks
			// maskPool.TestAction for a surface before creating one.
			if (renderingState.previousCancel.valuesID != null)
			{
				if (renderingState.previousCancel.valuesID != renderingStateStack.Peek().previousCancel.valuesID)
				{
					(renderingState.previousCancel.valuesID as PdfRenderingSurface).Clear(0);
					maskPool.EnableDialog(renderingState.previousCancel.valuesID);
				}
			}
		}

		internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool antialias, byte[] flags)
		{
			// These four calls run on the shared scratch objects at the start of every path-based
			// operation, before the flattener writes new data into them.
			edgeTable.SaveMenu();
			segmentBuffer.SaveMenu();
			flattenedPath.SaveMenu();
			rasterizer.DeployTreeNode();

			// Flattening resolution follows the transform's Expansion but never drops below 1.0:
			// 0.25 becomes 1.0, while 3.0 stays 3.0. FillPath, ClipPath and DrawImage always pass
			// 1.0.
			double resolution = this.transform.Expansion;
			if (resolution < 1.0)
				resolution = 1.0;

			pathFlattener.QuoteDockingPane (resolution);
			// The stroke is flattened without the transform (false flag, no matrix); the transform
			// is applied later by OpenProject together with the stroke context.
			pathFlattener.DeleteForm(path, false, flattenedPath);

			DatabaseEditor renderingState = renderingStateStack.Peek();
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;

			// Limits rasterization to the current rendering area.
			rasterizer.DisconnectToolbox(renderingMask.X1, renderingMask.Y1, renderingMask.X2, renderingMask.Y2);
			rasterizer.OpenProject(pathFlattener, strokeContext, this.transform, 1.0, false, antialias);

			// Packs flags as alpha from flags[3] in the top byte, then flags[0], [1] and [2]:
			// {255,128,0,255} gives 0xFFFF8000. An alpha of 128 or more makes the int negative,
			// but the bit pattern is the same.
			int color = (flags[3] << 24) + (flags[0] << 16) + (flags[1] << 8) + flags[2];

			ClientAttribute renderer = renderingSurface.UnregisterDialog(rendererType);
			paintContext.logInstance = renderer.AttachControl(color);
			// The blend handler is chosen from the current state's blend mode on every draw.
			renderer.handlerHandle = blendModeHandlers[(int)renderingState.valuesID];

			// With a mask in the state, clipMask is loaded with it over the rendering area and
			// becomes the first generator. Otherwise the generator is set to null so that a mask
			// left from an earlier call is not applied.
			if (renderingState.previousCancel.previousCancel != null)
			{
				clipMask.EnableComponent(renderingState.previousCancel.previousCancel, renderingMask.X1, renderingMask.Y1, renderingMask.Width, renderingMask.Height);
				paintContext.firstGenerator = clipMask;
			}
			else
				paintContext.firstGenerator = null;

			scanlineFiller.TestAction(rasterizer, paintContext, renderer, false);
		}

		/// <summary>
		/// Same sequence as StrokePath, except that the flattener applies the transform itself and
		/// the rasterizer takes the fill rule through UncheckPlugin instead of a stroke context.
		/// </summary>
		internal void FillPath(GraphicPath path, PdfFillMode path_fill, bool antialias, byte[] flags)
		{
			edgeTable.SaveMenu();
			segmentBuffer.SaveMenu();
			flattenedPath.SaveMenu();
			rasterizer.DeployTreeNode();

			pathFlattener.QuoteDockingPane (1.0);
			pathFlattener.DisconnectToolbox(path, this.transform, true, flattenedPath);

			DatabaseEditor renderingState = renderingStateStack.Peek();
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;

			rasterizer.DisconnectToolbox(renderingMask.X1, renderingMask.Y1, renderingMask.X2, renderingMask.Y2);
			rasterizer.InsertDockingPane(pathFlattener, 0);
			rasterizer.UncheckPlugin(path_fill);

			int color = (flags[3] << 24) + (flags[0] << 16) + (flags[1] << 8) + flags[2];

			ClientAttribute renderer = renderingSurface.UnregisterDialog(rendererType);
			paintContext.logInstance = renderer.AttachControl(color);
			// Antialiasing reaches the filler through keywordsCollection; it is set back to false
			// after painting, so StrokePath and ClipPath, which never set it, always see false.
			paintContext.keywordsCollection = antialias;
			renderer.handlerHandle = blendModeHandlers[(int)renderingState.valuesID];

			if (renderingState.previousCancel.previousCancel != null)
			{
				clipMask.EnableComponent(renderingState.previousCancel.previousCancel, renderingMask.X1, renderingMask.Y1, renderingMask.Width, renderingMask.Height);
				paintContext.firstGenerator = clipMask;
			}
			else
				paintContext.firstGenerator = null;

			scanlineFiller.TestAction(rasterizer, paintContext, renderer, false);
			paintContext.keywordsCollection = false;
		}

		/// <summary>
		/// Rasterizes a filled or stroked clip path into a mask surface sized to the path's bounds,
		/// then stores mask, bounds and the accumulate flag in the top state through
		/// BatchBuildActivator.
		/// </summary>
		internal void ClipPath(GraphicPath path, StrokeContext strokeContext, PdfFillMode path_fill, bool accumulate)
		{
			edgeTable.SaveMenu();
			segmentBuffer.SaveMenu();
			flattenedPath.SaveMenu();
			rasterizer.DeployTreeNode();

			pathFlattener.QuoteDockingPane (1.0);

			// A stroked clip is flattened with an identity matrix because OpenProject applies the
			// transform later; a filled clip is flattened with the transform applied.
			if (strokeContext != null)
				pathFlattener.DisconnectToolbox(path, new PdfMatrix(), false, flattenedPath);
			else
				pathFlattener.DisconnectToolbox(path, this.transform, true, flattenedPath);

			DatabaseEditor renderingState = renderingStateStack.Peek();
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;
			// Unbounded when the state's handlerHandle is set and accumulate is requested. The
			// rasterizer then gets ±999999 limits instead of the rendering area, far edges are not
			// clamped, and the existing clip mask is not applied.
			bool unbounded = renderingState.previousCancel.handlerHandle && accumulate;

			if (unbounded)
				rasterizer.DisconnectToolbox(-999999.0, -999999.0, 999999.0, 999999.0);
			else
				rasterizer.DisconnectToolbox(renderingMask.X1, renderingMask.Y1, renderingMask.X2, renderingMask.Y2);

			if (strokeContext != null)
			{
				// Line width scale is |M11|, or |M12| when |M11| is under 0.0001. For example, a
				// 90° rotation with scale 2 has M11 = 0 and M12 = ±2, giving 2. Both antialias
				// arguments to OpenProject are false here.
				double lineScale = System.Math.Abs(this.transform.M11);
				if (lineScale < 0.0001)
					lineScale = System.Math.Abs(this.transform.M12);

				rasterizer.OpenProject(pathFlattener, strokeContext, this.transform, lineScale, false, false);
			}
			else
			{
				rasterizer.InsertDockingPane(pathFlattener, 0);
				rasterizer.UncheckPlugin(path_fill);
			}

			IMaskRenderingSurface mask = null;
			// When ExtractMemory is true, the box comes from the rasterizer's extents, with 1
			// added to the far values so that X2 and Y2 become exclusive: extents 10,20,49,59 give
			// box 10,20,50,60, which is 40 by 40. Otherwise a default BoundingBox is used.
			BoundingBox pathBounds = rasterizer.rootValues.ExtractMemory ?
				new BoundingBox(rasterizer.rootValues.currentCaption, rasterizer.rootValues.handlerHandle,
					rasterizer.rootValues.queryHeader + 1, rasterizer.rootValues.keywordsCollection + 1) :
				new BoundingBox();

			if (!unbounded)
			{
				// Only the far edges are clamped to the rendering area.
				if (pathBounds.X2 > renderingMask.X2)
					pathBounds.X2 = renderingMask.X2;

				if (pathBounds.Y2 > renderingMask.Y2)
					pathBounds.Y2 = renderingMask.Y2;
			}

			// A mask is made only for a box with positive width and height; otherwise mask stays
			// null and is still passed to BatchBuildActivator below.
			if (pathBounds.X2 > pathBounds.X1 && pathBounds.Y2 > pathBounds.Y1)
			{
				// A pooled surface of the same size is preferred and gets its bounds moved to the
				// path. A new one is created from the surface at the path's position and gets
				// surfaceFlags applied.
				mask = maskPool.TestAction(pathBounds.Width, pathBounds.Height);

				if (mask == null)
				{
					mask = renderingSurface.SearchConnection(pathBounds.X1, pathBounds.Y1, pathBounds.Width, pathBounds.Height);
					(mask as PdfRenderingSurface).ReduceOptions(surfaceFlags);
				}
				else
				{
					mask.MaskBounds.X1 = pathBounds.X1;
					mask.MaskBounds.Y1 = pathBounds.Y1;
					mask.MaskBounds.X2 = pathBounds.X2;
					mask.MaskBounds.Y2 = pathBounds.Y2;
				}

				ClientAttribute maskRenderer = mask.GetMaskRenderer() as ClientAttribute;

				// The existing clip mask limits the new one, so nested clips intersect, except in
				// the unbounded case.
				if (renderingState.previousCancel.previousCancel != null && !unbounded)
				{
					clipMask.EnableComponent(renderingState.previousCancel.previousCancel, renderingMask.X1, renderingMask.Y1, renderingMask.Width, renderingMask.Height);
					paintContext.firstGenerator = clipMask;
				}
				else
					paintContext.firstGenerator = null;

				scanlineFiller.TestAction(rasterizer, paintContext, maskRenderer, false);
			}

			// Runs even when mask is null, so an empty clip path still updates the state.
			renderingState.previousCancel.BatchBuildActivator(mask, pathBounds, accumulate);
		}

		internal void ClipRectangle(int x, int y, int width, int height)
		{
			DatabaseEditor renderingState = renderingStateStack.Peek();

			// Converts to corner form and intersects with the area: x=10, y=20, width=30,
			// height=40 gives 10,20,40,60 before intersection.
			BoundingBox clipBounds = new BoundingBox(x, y, x + width, y + height);
			clipBounds = BoundingBox.Intersect(clipBounds, renderingState.previousCancel.versionAvailable);

			IMaskRenderingSurface mask = null;
			// With a mask surface in the state, the part for the clipped box is extracted;
			// otherwise the state gets a null mask with the new bounds.
			if (renderingState.previousCancel.valuesID != null)
				mask = renderingState.previousCancel.valuesID.Extract(clipBounds);

			renderingState.previousCancel.BatchBuildActivator(mask, clipBounds, false);
		}

		internal void SetMask(IMaskRenderingSurface mask)
		{
			// Hands the mask to the top state's previousCancel, so RestoreState undoes it.
			renderingStateStack.Peek().previousCancel.EnableComponent(mask);
		}

		internal void DrawImage(ImageToken image, ImageToken mask, bool antialias)
		{
			// The image matrix combines the transform with a scale of 1/width and 1/height of the
			// image (0.005 and 0.01 for a 200 by 100 image) and is then inverted. It reaches the
			// image through a DriveDesigner.
			PdfMatrix imageMatrix = new PdfMatrix(transform);
			imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.CopySolution.Width, 1.0 / image.CopySolution.Height));
			imageMatrix.Invert();
			image.DeleteEditor = new DriveDesigner(imageMatrix);

			if (mask != null)
			{
				PdfMatrix maskMatrix = new PdfMatrix(transform);
				maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.CopySolution.Width, 1.0 / mask.CopySolution.Height));
				maskMatrix.Invert();
				mask.DeleteEditor = new DriveDesigner(maskMatrix);
				// Only the mask token gets GenerateFile, after its own matrix is set.
				mask.GenerateFile();
			}

			edgeTable.SaveMenu();
			segmentBuffer.SaveMenu();
			flattenedPath.SaveMenu();
			rasterizer.DeployTreeNode();

			pathFlattener.QuoteDockingPane(1.0);

			// The unit square run through the transform gives the image's outline on the device;
			// the filler paints inside that outline.
			GraphicPath unitSquare = new XmlFileSerializer(new double[] { 0.0, 0.0, 1.0, 1.0 });
			pathFlattener.DisconnectToolbox(unitSquare, transform, false, flattenedPath);

			DatabaseEditor renderingState = renderingStateStack.Peek();
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;

			rasterizer.DisconnectToolbox(renderingMask.X1, renderingMask.Y1, renderingMask.X2, renderingMask.Y2);
			rasterizer.InsertDockingPane(pathFlattener, 0);

			ClientAttribute renderer = renderingSurface.UnregisterDialog(rendererType);
			// Colour 0 is passed because pixel colours come from the image token given to
			// EnableDialog.
			paintContext.logInstance = renderer.AttachControl(0);
			renderer.handlerHandle = blendModeHandlers[(int)renderingState.valuesID];

			if (renderingState.previousCancel.previousCancel != null)
			{
				clipMask.EnableComponent(renderingState.previousCancel.previousCancel, renderingMask.X1, renderingMask.Y1, renderingMask.Width, renderingMask.Height);
				paintContext.firstGenerator = clipMask;
			}
			else
				paintContext.firstGenerator = null;

			// For a 1 by 1 target with an AspectManager source, every RGB triple in the first
			// strip is replaced by the strip's integer average. Triples {10,20,30} and {30,40,50}
			// both become {20,30,40}. The strip array itself is written to.
			if (renderingSurface.Width == 1 && renderingSurface.Height == 1 && image is AspectManager)
			{
				byte[] pixels = (image.CopySolution.ImageStream as PdfImageStream).Strips[0];

				int red = 0;
				int green = 0;
				int blue = 0;

				for (int i = 0; i < pixels.Length; i += 3)
				{
					red += pixels[i];
					green += pixels[i + 1];
					blue += pixels[i + 2];
				}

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

			// Same antialias handling as FillPath: set for this paint only and cleared afterwards.
			paintContext.keywordsCollection = antialias;
			scanlineFiller.EnableDialog(rasterizer, paintContext, renderer, image);
			paintContext.keywordsCollection = false;
		}

		/// <summary>
		/// Measures the device length of the transformed unit edges from (0,0) to (1,0) and from
		/// (1,0) to (1,1), rounded by adding 0.5 and truncating. A transform scaling x by 100 and y
		/// by 50 gives width 100 and height 50.
		/// </summary>
		private void GetImageDeviceSize(out int width, out int height)
		{
			double x0, y0;
			transform.TransformPoint(0.0, 0.0, out x0, out y0);

			double x1, y1;
			transform.TransformPoint(1.0, 0.0, out x1, out y1);

			double x2, y2;
			transform.TransformPoint(1.0, 1.0, out x2, out y2);

			width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// The downscaling option applies when the device size fits within the image in both
		/// dimensions, otherwise the upscaling option: a 400 by 300 image drawn at 200 by 300
		/// downscales, and at 500 by 100 it upscales. Alpha becomes a byte with alpha*255+0.5, so
		/// 0.5 gives 128.
		/// </summary>
		internal void DrawOpaqueImage(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ImageToken source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.OpaqueImageDownscalingMode;
			else
				scalingMode = options.OpaqueImageUpscalingMode;

			// A scaling mode other than these three leaves source null, and null is what DrawImage
			// receives.
			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					source = new PathResolver(image, null, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					source = new AspectManager(image, null, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					// The bicubic path builds a new ProcessLoader with an AddinInvoker on every
					// call.
					ProcessLoader filter = new ProcessLoader();
					filter.ResolveLine(new AddinInvoker(), true);
					source = new BitmapType(image, null, filter, (byte)(alpha * 255.0 + 0.5));
					break;
			}

			DrawImage(source, null, antialias);
		}

		internal void DrawTransparentImage(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ImageToken source = null;
			ImageToken mask = null;

			// The soft mask gets its own token, chosen by its bit depth; any depth other than 1 or
			// 8 leaves mask null.
			if (image.Mask != null)
			{
				switch (image.Mask.BitsPerComponent)
				{
					case 1:
						// The eight-byte palette is passed to both 1-bit mask types.
						byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// && binds tighter than ||, so the filtered type is used when the mask is
						// not enlarged in either dimension or when the mask asks for Interpolate;
						// otherwise the unfiltered type is used.
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
						{
							ProcessLoader maskFilter = new ProcessLoader();
							maskFilter.ResolveLine(new AddinInvoker(), true);
							mask = new MethodFactory(image.Mask, null, maskFilter, palette, (byte)(alpha * 255.0 + 0.5));
						}
						else
							mask = new NetworkEditor(image.Mask, null, palette, (byte)(alpha * 255.0 + 0.5));
						break;
					case 8:
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
						{
							ProcessLoader grayFilter = new ProcessLoader();
							grayFilter.ResolveLine(new AddinInvoker(), true);
							mask = new NodeSet(image.Mask, null, grayFilter, (byte)(alpha * 255.0 + 0.5));
						}
						else
							mask = new DriveCollection(image.Mask, null, (byte)(alpha * 255.0 + 0.5));
						break;
				}
			}

			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.TransparentImageDownscalingMode;
			else
				scalingMode = options.TransparentImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The nearest-neighbour source is built without the mask, whereas the bilinear
					// and bicubic sources receive it; DrawImage gets the mask in all three cases.
					source = new ServerStack(image, null, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					source = new MenuManager(image, null, (byte)(alpha * 255.0 + 0.5), mask);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ProcessLoader filter = new ProcessLoader();
					filter.ResolveLine(new AddinInvoker(), true);
					source = new OutlineInvoker(image, null, filter, (byte)(alpha * 255.0 + 0.5), mask);
					break;
			}

			DrawImage(source, mask, antialias);
		}

		/// <summary>
		/// Gray images are selected by the Indexed scaling options, not by a separate gray option.
		/// </summary>
		internal void DrawGrayImage(PdfVisualImage image, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ImageToken source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					source = new DriveCollection(image, null, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					source = new StubInvoker(image, null, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ProcessLoader filter = new ProcessLoader();
					filter.ResolveLine(new AddinInvoker(), true);
					source = new NodeSet(image, null, filter, (byte)(alpha * 255.0 + 0.5));
					break;
			}

			DrawImage(source, null, antialias);
		}

		/// <summary>
		/// Every token type receives the palette; only the token chosen per scaling mode differs.
		/// </summary>
		internal void DrawIndexedImage(PdfVisualImage image, byte[] palette, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ImageToken source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.IndexedImageDownscalingMode;
			else
				scalingMode = options.IndexedImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					source = new NetworkEditor(image, null, palette, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					source = new FileHelper(image, null, palette, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ProcessLoader filter = new ProcessLoader();
					filter.ResolveLine(new AddinInvoker(), true);
					source = new MethodFactory(image, null, filter, palette, (byte)(alpha * 255.0 + 0.5));
					break;
			}

			DrawImage(source, null, antialias);
		}

		/// <summary>
		/// Matches DrawIndexedImage except that the bicubic case builds a CommandInfo.
		/// </summary>
		internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double alpha, bool antialias, PdfRendererImageOptions options)
		{
			int width, height;
			GetImageDeviceSize(out width, out height);

			ImageToken source = null;
			PdfRendererImageScalingMode scalingMode;

			if (width <= image.Width && height <= image.Height)
				scalingMode = options.BlackWhiteImageDownscalingMode;
			else
				scalingMode = options.BlackWhiteImageUpscalingMode;

			switch (scalingMode)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					source = new NetworkEditor(image, null, palette, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					source = new FileHelper(image, null, palette, (byte)(alpha * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					ProcessLoader filter = new ProcessLoader();
					filter.ResolveLine(new AddinInvoker(), true);
					source = new CommandInfo(image, null, filter, palette, (byte)(alpha * 255.0 + 0.5));
					break;
			}

			DrawImage(source, null, antialias);
		}

		internal void DrawSurface(PdfRenderingSurface source, int x, int y)
		{
			// Copies all of source, from its own bounds origin, to x,y in this surface, with no
			// mask.
			DrawSurface(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, x, y, null, 0);
		}

		internal void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskFlags)
		{
			// Sets the blend handler from the top state and then draws. Only the mask argument is
			// passed on; the state's clip mask is not consulted here.
			ClientAttribute renderer = renderingSurface.UnregisterDialog(rendererType);
			DatabaseEditor renderingState = renderingStateStack.Peek();
			renderer.handlerHandle = blendModeHandlers[(int)renderingState.valuesID];
			renderer.ChangeIcon(source, sourceX, sourceY, width, height, destX, destY, mask, maskFlags);
		}

		/// <summary>
		/// Draws each pattern tile that can touch the rendering area into a scratch surface the
		/// size of that area, then composites the scratch surface once at the area's origin. The
		/// composite uses the clip mask scaled by alpha.
		/// </summary>
		internal void FillTilingPattern(GraphicPattern tilingPattern, double alpha)
		{
			DatabaseEditor renderingState = renderingStateStack.Peek();

			// An empty rendering area draws nothing.
			if (renderingState.previousCancel.versionAvailable.Width == 0 || renderingState.previousCancel.versionAvailable.Height == 0)
			{
				return;
			}
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;

			PdfRenderingSurface tile = tilingPattern.Tile;

			// The pattern's device matrix is the renderer's pattern matrix multiplied by the
			// pattern's own Matrix.
			PdfMatrix originalPatternMatrix = new PdfMatrix(patternMatrix);
			originalPatternMatrix.Multiply(tilingPattern.Matrix);

			// The integer tiling path is used only when the pattern box starts at 0,0, is exactly
			// one step in size, and the matrix is a pure scale or a 90° rotation.
			bool axisAligned =
				tilingPattern.Bbox[0] == 0 && tilingPattern.Bbox[1] == 0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep && tilingPattern.Bbox[3] == tilingPattern.YStep &&
				(originalPatternMatrix.IsScaled() || originalPatternMatrix.Is90Rotated());

			// The transformed pattern box gives each tile's size on the device; dx and dy below
			// use its first corner.
			double[] edge = originalPatternMatrix.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);

			double tileWidth = edge[2] - edge[0];
			double tileHeight = edge[3] - edge[1];

			int tileW = (int)tileWidth;
			int tileH = (int)tileHeight;

			int minTileX;
			int maxTileX;
			int minTileY;
			int maxTileY;

			// Each integer tile size is at least 1, so the integer divisions below never divide by
			// zero; a 0.6 pixel tile truncates to 0 and becomes 1.
			if (tileW == 0)
				tileW = 1;

			if (tileH == 0)
				tileH = 1;

			PdfMatrix invertedPatternMatrix = new PdfMatrix(originalPatternMatrix);
			invertedPatternMatrix.Invert();

			// The rendering area is mapped back into pattern space, and the tile index range
			// covers any tile whose box could overlap it. With Bbox 0..10, XStep 10 and the area
			// spanning x 0..100, the range is floor(-10/10) = -1 to ceil(100/10) = 10.
			double[] bbox = invertedPatternMatrix.TransformRectangle(renderingMask.X1, renderingMask.Y1, renderingMask.X2, renderingMask.Y2);

			minTileX = (int)System.Math.Floor((bbox[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep);
			maxTileX = (int)System.Math.Ceiling((bbox[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep);

			minTileY = (int)System.Math.Floor((bbox[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep);
			maxTileY = (int)System.Math.Ceiling((bbox[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep);

			if (axisAligned)
			{
				// The integer range is widened if needed. The decrement turns C#'s truncating
				// division into a floor: X1=5, transX=20 and tileW=10 give (5-20)/10 = -1, which
				// becomes -2.
				int transX = (int)(originalPatternMatrix.TX + 0.5);
				int transY = (int)(originalPatternMatrix.TY + 0.5);

				int tx = (renderingMask.X1 - transX) / tileW;

				if (renderingMask.X1 < transX)
					tx -= 1;

				if (tx < minTileX)
					minTileX = tx;

				tx = (renderingMask.X2 - transX) / tileW;

				if (renderingMask.X2 <= transX)
					tx -= 1;

				if (tx > maxTileX)
					maxTileX = tx;

				int ty = (renderingMask.Y1 - transY) / tileH;

				if (renderingMask.Y1 < transY)
					ty -= 1;

				if (ty < minTileY)
					minTileY = ty;

				ty = (renderingMask.Y2 - transY) / tileH;

				if (renderingMask.Y2 <= transY)
					ty -= 1;

				if (ty > maxTileY)
					maxTileY = ty;
			}

			double dx = edge[0] - originalPatternMatrix.TX;
			double dy = edge[1] - originalPatternMatrix.TY;

			// Tiles are drawn into the scratch surface at coordinates relative to the area's X1
			// and Y1 by a child renderer with the same renderer type, flags and filler table.
			PdfRenderingSurface temp = renderingSurface.CreateCompatibleSurface(0, 0, renderingMask.Width, renderingMask.Height);

			PdfRenderer trgRenderer = new PdfRenderer(temp, this.rendererType, this.surfaceFlags, this.scanlineFiller.versionAvailable);

			// A non-zero ArgbFill recolours the tile's opaque pixels before any tile is drawn.
			if (tilingPattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(tilingPattern.ArgbFill);

			// If the first tile would start right of the area's left edge (x greater than 0,
			// leaving a gap), one more tile column is added on the left; the same holds for rows
			// below.
			int x = (int)((originalPatternMatrix.TX) + minTileX * tileWidth + 0.5) - renderingMask.X1;

			if (x > 0)
				minTileX -= 1;

			int y = (int)((originalPatternMatrix.TY) + minTileY * tileHeight + 0.5) - renderingMask.Y1;

			if (y > 0)
				minTileY -= 1;

			// Taken before the loops; only used for the final composite.
			IMaskRenderingSurface patternAlpha = renderingState.previousCancel.previousCancel;

			if (axisAligned)
			{
				for (int i = minTileX; i <= maxTileX; i++)
				{
					// The tile's left edge is the translation plus i whole tile widths, rounded by
					// adding 0.5 and truncating, relative to the area.
					x = (int)((originalPatternMatrix.TX) + i * tileWidth + 0.5) - renderingMask.X1;

					// Tiles lying wholly left or right of the area are skipped.
					if (x + tilingPattern.Tile.Bounds.Width >= 0 && x < renderingMask.Width)
					{
						int grabX;
						int putX;
						int cellWidth;

						// A tile hanging off the left edge is cut: x=-3 with a 10 pixel tile
						// copies from grabX 3 to putX 0 with width 7.
						if (x < 0)
						{
							grabX = -x;
							putX = 0;
							cellWidth = tilingPattern.Tile.Bounds.Width + x;
						}
						else
						{
							grabX = 0;
							putX = x;
							cellWidth = tilingPattern.Tile.Bounds.Width;
						}

						// The right side is clamped so that no copy runs past the scratch surface
						// width.
						if (putX + cellWidth > renderingMask.Width)
							cellWidth = renderingMask.Width - putX;

						for (int j = minTileY; j <= maxTileY; j++)
						{
							y = (int)((originalPatternMatrix.TY) + j * tileHeight + 0.5) - renderingMask.Y1;

							if (y + tilingPattern.Tile.Bounds.Height >= 0 && y < renderingMask.Height)
							{
								int grabY;
								int putY;
								int cellHeight;

								if (y < 0)
								{
									grabY = -y;
									putY = 0;
									cellHeight = tilingPattern.Tile.Bounds.Height - grabY;
								}
								else
								{
									grabY = 0;
									putY = y;
									cellHeight = tilingPattern.Tile.Bounds.Height;
								}

								if (putY + cellHeight > renderingMask.Height)
									cellHeight = renderingMask.Height - putY;

								trgRenderer.DrawSurface(tile, grabX, grabY, cellWidth, cellHeight, putX, putY, null, 0);
							}
						}
					}
				}
			}
			else
			{
				double nx, ny;

				for (int i = minTileX; i <= maxTileX; i++)
					for (int j = minTileY; j <= maxTileY; j++)
					{
						// Without axis alignment, each tile origin is the step multiple mapped
						// through the matrix, then shifted by dx and dy so that the tile's
						// transformed box corner lands there.
						nx = i * tilingPattern.XStep;
						ny = j * tilingPattern.YStep;

						originalPatternMatrix.TransformPoint(ref nx, ref ny);

						x = (int)((nx) + dx + 0.5) - renderingMask.X1;

						if (x + tilingPattern.Tile.Width >= 0 && x < renderingMask.Width)
						{
							y = (int)((ny) + dy + 0.5) - renderingMask.Y1;

							if (y + tilingPattern.Tile.Height >= 0 && y < renderingMask.Height)
							{
								int grabX;
								int putX;
								int cellWidth;

								if (x < 0)
								{
									grabX = -x;
									putX = 0;
									cellWidth = tilingPattern.Tile.Width + x;
								}
								else
								{
									grabX = 0;
									putX = x;
									cellWidth = tilingPattern.Tile.Width;
								}

								if (putX + cellWidth > renderingMask.Width)
									cellWidth = renderingMask.Width - putX;

								int grabY;
								int putY;
								int cellHeight;

								if (y < 0)
								{
									grabY = -y;
									putY = 0;
									cellHeight = tilingPattern.Tile.Height - grabY;
								}
								else
								{
									grabY = 0;
									putY = y;
									cellHeight = tilingPattern.Tile.Height;
								}

								if (putY + cellHeight > renderingMask.Height)
									cellHeight = renderingMask.Height - putY;

								trgRenderer.DrawSurface(tile, grabX, grabY, cellWidth, cellHeight, putX, putY, null, 0);
							}
						}
					}
			}

			// A copy of the clip mask (a merge over no area copies it; Extract of the same bounds
			// returns the mask itself) is scaled by the fill alpha so that the composite carries the
			// pattern's transparency. With no mask, alpha is not applied.
			if (patternAlpha != null)
			{
				patternAlpha = patternAlpha.Merge(patternAlpha, new BoundingBox());
				patternAlpha.Adjust((byte)(255 * alpha + 0.5));
			}

			// The scratch surface goes back to this surface at the area origin, through the
			// alpha-scaled mask when one exists.
			DrawSurface(temp, 0, 0, temp.Width, temp.Height, renderingMask.X1, renderingMask.Y1, patternAlpha, 0);
		}

		/// <summary>
		/// Same algorithm as FillTilingPattern, except that the tile range is derived from the box
		/// from the device origin (0,0) to the area's far corner instead of from the area alone.
		/// </summary>
		internal void FillTilingPatternAtOrigin(GraphicPattern tilingPattern, double alpha)
		{
			DatabaseEditor renderingState = renderingStateStack.Peek();

			if (renderingState.previousCancel.versionAvailable.Width == 0 || renderingState.previousCancel.versionAvailable.Height == 0)
			{
				return;
			}
			BoundingBox renderingMask = renderingState.previousCancel.versionAvailable;

			PdfRenderingSurface tile = tilingPattern.Tile;

			PdfMatrix originalPatternMatrix = new PdfMatrix(patternMatrix);
			originalPatternMatrix.Multiply(tilingPattern.Matrix);

			bool axisAligned =
				tilingPattern.Bbox[0] == 0 &&
				tilingPattern.Bbox[1] == 0 &&
				tilingPattern.Bbox[2] == tilingPattern.XStep &&
				tilingPattern.Bbox[3] == tilingPattern.YStep &&
				(originalPatternMatrix.IsScaled() || originalPatternMatrix.Is90Rotated());

			double[] edge = originalPatternMatrix.TransformRectangle(tilingPattern.Bbox[0], tilingPattern.Bbox[1], tilingPattern.Bbox[2], tilingPattern.Bbox[3]);

			double tileWidth = edge[2] - edge[0];
			double tileHeight = edge[3] - edge[1];

			int tileW = (int)tileWidth;
			int tileH = (int)tileHeight;

			int minTileX;
			int maxTileX;
			int minTileY;
			int maxTileY;

			if (tileW == 0)
				tileW = 1;

			if (tileH == 0)
				tileH = 1;

			PdfMatrix invertedPatternMatrix = new PdfMatrix(originalPatternMatrix);
			invertedPatternMatrix.Invert ();

			// Starting at 0,0 rather than X1,Y1 makes the computed range reach back to tiles
			// anchored at the device origin.
			double[] bbox = invertedPatternMatrix.TransformRectangle(0, 0, renderingMask.X2, renderingMask.Y2);

			minTileX = (int)System.Math.Floor((bbox[0] - tilingPattern.Bbox[2]) / tilingPattern.XStep);
			maxTileX = (int)System.Math.Ceiling((bbox[2] - tilingPattern.Bbox[0]) / tilingPattern.XStep);

			minTileY = (int)System.Math.Floor((bbox[1] - tilingPattern.Bbox[3]) / tilingPattern.YStep);
			maxTileY = (int)System.Math.Ceiling((bbox[3] - tilingPattern.Bbox[1]) / tilingPattern.YStep);

			if (axisAligned)
			{
				int transX = (int)(originalPatternMatrix.TX + 0.5);
				int transY = (int)(originalPatternMatrix.TY + 0.5);

				int tx = (renderingMask.X1 - transX) / tileW;

				if (renderingMask.X1 < transX)
					tx -= 1;

				if (tx < minTileX)
					minTileX = tx;

				tx = (renderingMask.X2 - transX) / tileW;

				if (renderingMask.X2 <= transX)
					tx -= 1;

				if (tx > maxTileX)
					maxTileX = tx;

				int ty = (renderingMask.Y1 - transY) / tileH;

				if (renderingMask.Y1 < transY)
					ty -= 1;

				if (ty < minTileY)
					minTileY = ty;

				ty = (renderingMask.Y2 - transY) / tileH;

				if (renderingMask.Y2 <= transY)
					ty -= 1;

				if (ty > maxTileY)
					maxTileY = ty;
			}

			double dx = edge[0] - originalPatternMatrix.TX;
			double dy = edge[1] - originalPatternMatrix.TY;

			PdfRenderingSurface temp = renderingSurface.CreateCompatibleSurface(0, 0, renderingMask.Width, renderingMask.Height);

			PdfRenderer trgRenderer = new PdfRenderer(temp, this.rendererType, this.surfaceFlags, this.scanlineFiller.versionAvailable);

			if (tilingPattern.ArgbFill != 0)
				tile.SetColorForOpaquePixels(tilingPattern.ArgbFill);

			int x = (int)(originalPatternMatrix.TX + minTileX * tileWidth + 0.5) - renderingMask.X1;

			if (x > 0)
				minTileX -= 1;

			int y = (int)(originalPatternMatrix.TY + minTileY * tileHeight + 0.5) - renderingMask.Y1;

			if (y > 0)
				minTileY -= 1;

			IMaskRenderingSurface patternAlpha = renderingState.previousCancel.previousCancel;

			if (axisAligned)
			{
				for (int i = minTileX; i <= maxTileX; i++)
				{
					x = (int)(originalPatternMatrix.TX + i * tileWidth + 0.5) - renderingMask.X1;

					// The nested tests are the same bounds checks as the combined conditions in
					// FillTilingPattern.
					if (x + tilingPattern.Tile.Bounds.Width >= 0)
					{
						if (x < renderingMask.Width)
						{
							int grabX;
							int putX;
							int cellWidth;

							if (x < 0)
							{
								grabX = -x;
								putX = 0;
								cellWidth = tilingPattern.Tile.Bounds.Width + x;
							}
							else
							{
								grabX = 0;
								putX = x;
								cellWidth = tilingPattern.Tile.Bounds.Width;
							}

							if (putX + cellWidth > renderingMask.Width)
								cellWidth = renderingMask.Width - putX;

							for (int j = minTileY; j <= maxTileY; j++)
							{
								y = (int)(originalPatternMatrix.TY + j * tileHeight + 0.5) - renderingMask.Y1;

								if (y + tilingPattern.Tile.Bounds.Height >= 0)
								{
									if (y < renderingMask.Height)
									{
										int grabY;
										int putY;
										int cellHeight;

										if (y < 0)
										{
											grabY = -y;
											putY = 0;
											cellHeight = tilingPattern.Tile.Bounds.Height - grabY;
										}
										else
										{
											grabY = 0;
											putY = y;
											cellHeight = tilingPattern.Tile.Bounds.Height;
										}

										if (putY + cellHeight > renderingMask.Height)
											cellHeight = renderingMask.Height - putY;

										trgRenderer.DrawSurface(tile, grabX, grabY, cellWidth, cellHeight, putX, putY, null, 0);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				double nx, ny;

				for (int i = minTileX; i <= maxTileX; i++)
				{
					for (int j = minTileY; j <= maxTileY; j++)
					{
						nx = i * tilingPattern.XStep;
						ny = j * tilingPattern.YStep;

						originalPatternMatrix.TransformPoint(ref nx, ref ny);

						x = (int)(nx + dx + 0.5) - renderingMask.X1;

						if (x + tilingPattern.Tile.Width >= 0)
						{
							if (x < renderingMask.Width)
							{
								y = (int)(ny + dy + 0.5) - renderingMask.Y1;

								if (y + tilingPattern.Tile.Height >= 0)
								{
									if (y < renderingMask.Height)
									{
										int grabX;
										int putX;
										int cellWidth;

										if (x < 0)
										{
											grabX = -x;
											putX = 0;
											cellWidth = tilingPattern.Tile.Width + x;
										}
										else
										{
											grabX = 0;
											putX = x;
											cellWidth = tilingPattern.Tile.Width;
										}

										if (putX + cellWidth > renderingMask.Width)
											cellWidth = renderingMask.Width - putX;

										int grabY;
										int putY;
										int cellHeight;

										if (y < 0)
										{
											grabY = -y;
											putY = 0;
											cellHeight = tilingPattern.Tile.Height - grabY;
										}
										else
										{
											grabY = 0;
											putY = y;
											cellHeight = tilingPattern.Tile.Height;
										}

										if (putY + cellHeight > renderingMask.Height)
											cellHeight = renderingMask.Height - putY;

										trgRenderer.DrawSurface(tile, grabX, grabY, cellWidth, cellHeight, putX, putY, null, 0);
									}
								}
							}
						}
					}
				}
			}

			// Alpha is applied to a copy of the clip mask, as in FillTilingPattern; without a clip
			// mask, alpha has no effect.
			if (patternAlpha != null)
			{
				patternAlpha = patternAlpha.Merge(patternAlpha, new BoundingBox());
				patternAlpha.Adjust((byte)(255 * alpha + 0.5));
			}

			// The single composite of the scratch surface at the area origin.
			DrawSurface(temp, 0, 0, temp.Width, temp.Height, renderingMask.X1, renderingMask.Y1, patternAlpha, 0);
		}
	}
}
