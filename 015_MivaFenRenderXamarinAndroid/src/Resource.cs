/*
 * Draws onto one rendering surface: it keeps a stack of graphics states and a current transform,
 * and runs strokes, fills, clips and images through one shared flatten, rasterize and scanline
 * pipeline. Each state holds a clip box, an optional mask surface, a blend mode and a name. Each
 * path operation clears the pipeline buffers, flattens the path, limits the rasterizer to the top
 * state's clip box, and renders through a renderer taken from the surface, with a blender picked
 * by blend mode and an optional soft mask. The image entry points only choose a sampler and then
 * hand it to DrawImage. Pattern fills copy tiles into a temporary surface the size of the clip,
 * using a second Resource, and then composite that surface once.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds the graphics state of a rendering surface and draws paths, images and patterns on it.
    /// </summary>
    internal class Resource
    {
        /// <summary>
        /// Passed to surface.UncheckActivator on every draw to get the renderer, and handed on to
        /// the Resource that each pattern fill creates.
        /// </summary>
        private int rendererMode;

        /// <summary>
        /// Passed to OpenPackage for the main surface and for each clip surface that ClipPath
        /// creates new.
        /// </summary>
        private int surfaceMode;

        private object tag;

        /// <summary>
        /// Current transform. UpdateMatrix rebuilds it from defaultMatrix. Paths, stroke tolerance,
        /// image placement and GetImageScale all read it.
        /// </summary>
        private PdfMatrix matrix;

        /// <summary>
        /// Base that UpdateMatrix starts from, so each update replaces the previous one instead of
        /// adding to it.
        /// </summary>
        private PdfMatrix defaultMatrix;

        /// <summary>
        /// Base for pattern placement. Both pattern fills combine it with pattern.Matrix and ignore
        /// the current matrix.
        /// </summary>
        private PdfMatrix rootMatrix;

        /// <summary>
        /// Holds the root state from the constructor at the bottom. PopState never pops when only
        /// one entry is left, so Peek always finds a state.
        /// </summary>
        private System.Collections.Generic.Stack<EmulatorSettings> stateStack;

        /// <summary>
        /// One blender per blend mode, indexed by the mode cast to int. A mode whose value lies
        /// outside 0 to 15 would index past the array.
        /// </summary>
        private OutlineList[] blenders;

        /// <summary>
        /// Shared by every render call. Each call overwrites rootReason and containerPosition.
        /// Fills and images set lineDisposed and reset it afterwards, because StrokePath and
        /// ClipPath never set it.
        /// </summary>
        private MenuItemDesigner paintOptions;

        /// <summary>
        /// Re-pointed at the top state's mask and the clip box before each render that uses a mask.
        /// </summary>
        private FunctionAttribute softMask;

        /// <summary>
        /// The pipeline objects from here to scanlineRenderer are wired once in the constructor and
        /// reused: edgeBuilder reads pathStore, rasterizer reads edgeBuilder, and flattener writes
        /// into flattenStore.
        /// </summary>
        private DatabaseInfo pathStore;

        private SelectionResolver edgeBuilder;

        private FunctionLayout flattenStore;

        private ClientCollection pathBuffer;

        private Bookmark flattener;

        private BuilderSet rasterizer;

        private FunctionConverter scanlineRenderer;

        /// <summary>
        /// Holds clip surfaces that PopState released. ClipPath asks it for a surface of the needed
        /// size before it creates a new one.
        /// </summary>
        private IconOptions surfacePool;

        private PdfRenderingSurface surface;

        /// <summary>
        /// Builds the pipeline objects in dependency order, so each receives the object it reads
        /// from. It then opens the surface and pushes a root state whose clip covers the whole
        /// surface. scanlineData goes only to the scanline renderer; pattern fills pass the same
        /// data on to their nested Resource.
        /// </summary>
        internal Resource(PdfRenderingSurface surface, int rendererMode, int surfaceMode, int[] scanlineData)
        {
            this.surface = surface;
            this.rendererMode = rendererMode;
            this.surfaceMode = surfaceMode;

            this.matrix = new PdfMatrix();
            this.defaultMatrix = new PdfMatrix();
            this.rootMatrix = new PdfMatrix();

            this.paintOptions = new MenuItemDesigner();
            this.pathStore = new DatabaseInfo();
            this.edgeBuilder = new SelectionResolver(pathStore);
            this.flattenStore = new FunctionLayout();
            this.pathBuffer = new ClientCollection();
            this.flattener = new Bookmark(1d, flattenStore);
            this.rasterizer = new BuilderSet(edgeBuilder);
            this.scanlineRenderer = new FunctionConverter(scanlineData);
            this.softMask = new FunctionAttribute();
            this.surfacePool = new IconOptions();

            this.stateStack = new System.Collections.Generic.Stack<EmulatorSettings>();

            // Opens the surface with surfaceMode before any draw can reach it.
            surface.OpenPackage(surfaceMode);

            // Both boxes start at the full surface bounds. versionCache is the box every draw and
            // GetClipBounds read as the current clip.
            AddinStack clipState = new AddinStack();

            clipState.optionsCount = new BoundingBox(surface.Bounds);

            clipState.versionCache = new BoundingBox(surface.Bounds);

            EmulatorSettings root = new EmulatorSettings();

            root.currentHandler = clipState;

            // Becomes the bottom entry; PopState never removes it.
            stateStack.Push(root);

            // Entries 0, 13, 14 and 15 all get a ProcessStack; each other index gets its own
            // blender type.
            blenders = new OutlineList[16];

            blenders[0] = new ProcessStack();

            blenders[1] = new CommandSet();

            blenders[2] = new NodeType();

            blenders[3] = new FormSerializer();

            blenders[4] = new VectorStream();

            blenders[5] = new DockingPaneFactory();

            blenders[6] = new ComponentSite();

            blenders[7] = new ContextConverter();

            blenders[8] = new DialogTable();

            blenders[9] = new ConfigStack();

            blenders[10] = new VectorTable();

            blenders[11] = new PageLoader();

            blenders[12] = new DriveType();

            blenders[13] = new ProcessStack();

            blenders[14] = new ProcessStack();

            blenders[15] = new ProcessStack();
        }

        internal object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        internal PdfMatrix DefaultMatrix
        {
            get { return defaultMatrix; }
        }

        internal PdfRenderingSurface Surface
        {
            get { return surface; }
        }

        /// <summary>
        /// Returns the top state's mask surface. It is null when no mask is set, and the draw
        /// methods test for that case.
        /// </summary>
        internal IMaskRenderingSurface GetMaskSurface()
        {
            EmulatorSettings state = stateStack.Peek();
            return state.currentHandler.currentHandler;
        }

        /// <summary>
        /// Resets the matrix to defaultMatrix and then multiplies by m. Calling it twice with the
        /// same m gives the same result, not a doubled transform.
        /// </summary>
        internal void UpdateMatrix(PdfMatrix m)
        {
            matrix.UpdateFrom(defaultMatrix);
            matrix.Multiply(m);
        }

        /// <summary>
        /// Replaces the field with a new PdfMatrix built from m. A later UpdateMatrix picks up this
        /// base.
        /// </summary>
        internal void CreateDefaultMatrix(PdfMatrix m)
        {
            defaultMatrix = new PdfMatrix(m);
        }

        internal void CreateRootMatrix(PdfMatrix m)
        {
            rootMatrix = new PdfMatrix(m);
        }

        /// <summary>
        /// Overwrites all four ref arguments with the top state's clip box; their incoming values
        /// are ignored.
        /// </summary>
        internal void GetClipBounds(ref int x1, ref int y1, ref int width, ref int height)
        {
            EmulatorSettings state = stateStack.Peek();

            x1 = state.currentHandler.versionCache.X1;

            y1 = state.currentHandler.versionCache.Y1;

            width = state.currentHandler.versionCache.Width;

            height = state.currentHandler.versionCache.Height;
        }

        internal void ClearSurface(byte r, byte g, byte b, byte a)
        {
            this.surface.Clear(r, g, b, a);
        }

        /// <summary>
        /// The new state is built from the current top, so it starts from the parent's clip, mask
        /// and blend mode. The name lets PopState find this entry later.
        /// </summary>
        internal void PushState(string name)
        {
            EmulatorSettings state = new EmulatorSettings(stateStack.Peek());

            state.versionCache = name;

            stateStack.Push(state);
        }

        /// <summary>
        /// Changes only the top state. The mode is read again on each draw to choose the blender,
        /// and PopState brings back the parent's mode.
        /// </summary>
        internal void SetBlendMode(PdfBlendMode mode)
        {
            EmulatorSettings state = stateStack.Peek();

            state.activeTimer = mode;
        }

        internal PdfBlendMode GetBlendMode()
        {
            EmulatorSettings state = stateStack.Peek();

            return state.activeTimer;
        }

        /// <summary>
        /// Does nothing when only the root is left. With a name, it pops until it has popped an
        /// entry with that name or only the root remains; for example, root, A, B, C and
        /// PopState("A") pops C, B and A. If no entry has the name, everything above the root is
        /// popped. Only the entry popped last is examined below.
        /// </summary>
        internal void PopState(string name)
        {
            if (stateStack.Count > 1)
            {
                EmulatorSettings state;

                if (name != null)
                {
                    state = stateStack.Pop();

                    while (state.versionCache != name && stateStack.Count > 1)
                    {
                        state = stateStack.Pop();
                    }
                }
                else
                {
                    state = stateStack.Pop();
                }

                // The clip surface of the popped state goes back to the pool only when nothing
                // still refers to it. That is the case when the new top uses a different
                // surface. If the parent shares the surface, it stays in
                // use. A surface is cleared to zero before it is reused, so the next clip starts
                // empty.
                if (state.currentHandler.activeTimer != null)
                {
                    if (state.currentHandler.activeTimer != stateStack.Peek().currentHandler.activeTimer)
                    {
                        (state.currentHandler.activeTimer as PdfRenderingSurface).Clear(0);
                        surfacePool.JoinImage(state.currentHandler.activeTimer);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pipeline buffers first, so no edges from an earlier draw mix into this one.
        /// </summary>
        internal void StrokePath(GraphicPath path, StrokeContext stroke, bool antialias, byte[] color)
        {
            pathStore.ReduceOutline();
            flattenStore.ReduceOutline();
            pathBuffer.ReduceOutline();
            rasterizer.SortClient();

            // The flattening tolerance follows the matrix expansion and is never below 1. For
            // example, an expansion of 0.5 gives 1 and an expansion of 3 gives 3.
            double tolerance = matrix.Expansion;
            if (tolerance < 1d)
            {
                tolerance = 1d;
            }
            flattener.CloneDomain(tolerance);
            // The path is flattened here without the matrix. The matrix reaches the stroke through
            // FindToolbar on the next lines.
            flattener.SortClient(path, false, pathBuffer);

            EmulatorSettings state = stateStack.Peek();
            BoundingBox clip = state.currentHandler.versionCache;
            // Limits rasterizing to the top state's clip box.
            rasterizer.PrintTreeNode(clip.X1, clip.Y1, clip.X2, clip.Y2);
            // The returned scale is passed on to the scanline renderer.
            double strokeScale = rasterizer.FindToolbar(flattener, stroke, matrix, 1d, false, antialias);

            // Packs the bytes given in r, g, b, a order as ARGB. For example, {255, 0, 0, 128}
            // gives the bit pattern 0x80FF0000. With alpha of 128 or more the int is negative, but
            // the bits are the same. color must have at least four entries.
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
            DeploymentDesigner renderer = surface.UncheckActivator(rendererMode);
            paintOptions.rootReason = renderer.PrintImage(argb);
            // Picks the blender for the top state's blend mode.
            renderer.nodeCache = blenders[(int)state.activeTimer];

            // The soft mask is attached only when the top state has a mask. Otherwise it is
            // cleared, so a mask set by an earlier call on the shared paintOptions does not carry
            // over.
            if (state.currentHandler.currentHandler != null)
            {
                softMask.UpdateQueue(state.currentHandler.currentHandler, clip.X1, clip.Y1, clip.Width, clip.Height);
                paintOptions.containerPosition = softMask;
            }
            else
            {
                paintOptions.containerPosition = null;
            }

            scanlineRenderer.ShowDomain(rasterizer, paintOptions, renderer, false, strokeScale);
        }

        /// <summary>
        /// Unlike StrokePath, the path goes through the matrix while it is flattened. The fill rule
        /// is set on the rasterizer after the edges are added.
        /// </summary>
        internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            pathStore.ReduceOutline();
            flattenStore.ReduceOutline();
            pathBuffer.ReduceOutline();
            rasterizer.SortClient();

            flattener.CloneDomain(1d);
            flattener.ViewLine(path, matrix, true, pathBuffer);

            EmulatorSettings state = stateStack.Peek();
            BoundingBox clip = state.currentHandler.versionCache;
            rasterizer.PrintTreeNode(clip.X1, clip.Y1, clip.X2, clip.Y2);
            rasterizer.FreeTreeNode(flattener, 0);
            rasterizer.ViewLine = fillMode;

            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
            DeploymentDesigner renderer = surface.UncheckActivator(rendererMode);
            paintOptions.rootReason = renderer.PrintImage(argb);
            // Antialiasing is switched on just for this render and reset after it.
            paintOptions.lineDisposed = antialias;
            renderer.nodeCache = blenders[(int)state.activeTimer];

            if (state.currentHandler.currentHandler != null)
            {
                softMask.UpdateQueue(state.currentHandler.currentHandler, clip.X1, clip.Y1, clip.Width, clip.Height);
                paintOptions.containerPosition = softMask;
            }
            else
            {
                paintOptions.containerPosition = null;
            }

            scanlineRenderer.ShowDomain(rasterizer, paintOptions, renderer, false, 1d);
            // StrokePath and ClipPath do not set this flag, so it has to be false when they run.
            paintOptions.lineDisposed = false;
        }

        /// <summary>
        /// Renders the clip shape into a mask surface and hands that surface and its box to the top
        /// state's clip through PrintDockingPane. A stroked clip is widened by FindToolbar; a
        /// filled clip uses fillMode.
        /// </summary>
        internal void ClipPath(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool accumulate)
        {
            pathStore.ReduceOutline();
            flattenStore.ReduceOutline();
            pathBuffer.ReduceOutline();
            rasterizer.SortClient();

            flattener.CloneDomain(1d);
            // A stroked clip is flattened with a new PdfMatrix and gets the transform through
            // FindToolbar. A filled clip is transformed while it is flattened.
            if (stroke != null)
            {
                flattener.ViewLine(path, new PdfMatrix(), false, pathBuffer);
            }
            else
            {
                flattener.ViewLine(path, matrix, true, pathBuffer);
            }

            EmulatorSettings state = stateStack.Peek();
            BoundingBox clip = state.currentHandler.versionCache;
            // When the top clip's nodeCache flag is set and accumulate is requested, the
            // rasterizer is bounded only by ±999999, so the new shape is not cut to the current
            // clip box. Otherwise it is bounded by that box.
            if (state.currentHandler.nodeCache && accumulate)
            {
                rasterizer.PrintTreeNode(-999999d, -999999d, 999999d, 999999d);
            }
            else
            {
                rasterizer.PrintTreeNode(clip.X1, clip.Y1, clip.X2, clip.Y2);
            }

            double strokeScale = 1d;
            if (stroke != null)
            {
                // Uses the magnitude of M11 as the line width scale. When it is almost zero, as
                // under a 90-degree rotation, the magnitude of M12 carries the scale instead.
                double lineScale = System.Math.Abs(matrix.M11);
                if (lineScale < 0.0001)
                {
                    lineScale = System.Math.Abs(matrix.M12);
                }
                strokeScale = rasterizer.FindToolbar(flattener, stroke, matrix, lineScale, false, false);
            }
            else
            {
                rasterizer.FreeTreeNode(flattener, 0);
                rasterizer.ViewLine = fillMode;
            }

            IMaskRenderingSurface clipSurface = null;
            // Takes the box from the rasterizer's extent when RebuildIcon is set, and an empty box
            // otherwise. The +1 turns the last covered coordinate into an end edge: an extent from
            // 0 to 9 gives X2 = 10.
            BoundingBox bounds = rasterizer.pathToken.RebuildIcon ?
                new BoundingBox(rasterizer.pathToken.sessionSet, rasterizer.pathToken.nodeCache, rasterizer.pathToken.lastWrapper + 1, rasterizer.pathToken.lineDisposed + 1) :
                new BoundingBox();

            // Outside the accumulate case, the right and bottom edges are pulled in to the current
            // clip box.
            if (!(state.currentHandler.nodeCache && accumulate))
            {
                if (bounds.X2 > clip.X2)
                {
                    bounds.X2 = clip.X2;
                }
                if (bounds.Y2 > clip.Y2)
                {
                    bounds.Y2 = clip.Y2;
                }
            }

            // A surface is obtained and rendered into only when the box has area. An empty box
            // leaves clipSurface null for PrintDockingPane.
            if (bounds.X2 > bounds.X1 && bounds.Y2 > bounds.Y1)
            {
                // A pooled surface is used first and just gets its MaskBounds moved to the new
                // box. Otherwise a new one is created from the main surface and opened with
                // surfaceMode.
                clipSurface = surfacePool.ShowDomain(bounds.Width, bounds.Height);
                if (clipSurface == null)
                {
                    clipSurface = surface.RebuildToolbox(bounds.X1, bounds.Y1, bounds.Width, bounds.Height);
                    (clipSurface as PdfRenderingSurface).OpenPackage(surfaceMode);
                }
                else
                {
                    clipSurface.MaskBounds.X1 = bounds.X1;
                    clipSurface.MaskBounds.Y1 = bounds.Y1;
                    clipSurface.MaskBounds.X2 = bounds.X2;
                    clipSurface.MaskBounds.Y2 = bounds.Y2;
                }

                DeploymentDesigner renderer = clipSurface.GetMaskRenderer() as DeploymentDesigner;
                // The existing mask limits the new clip except when accumulating into a clip whose
                // nodeCache flag is set.
                if (state.currentHandler.currentHandler != null && (!state.currentHandler.nodeCache || !accumulate))
                {
                    softMask.UpdateQueue(state.currentHandler.currentHandler, clip.X1, clip.Y1, clip.Width, clip.Height);
                    paintOptions.containerPosition = softMask;
                }
                else
                {
                    paintOptions.containerPosition = null;
                }

                scanlineRenderer.ShowDomain(rasterizer, paintOptions, renderer, false, strokeScale);
            }

            // Runs even when no surface was rendered, so the state also takes in an empty result.
            state.currentHandler.PrintDockingPane(clipSurface, bounds, accumulate);
        }

        /// <summary>
        /// Builds the box from position and size: (10, 20, 30, 40) gives 10,20 to 40,60. It is then
        /// intersected with the current clip box, so the clip can only shrink.
        /// </summary>
        internal void ClipRectangle(int x, int y, int width, int height)
        {
            EmulatorSettings state = stateStack.Peek();
            BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
            bounds = BoundingBox.Intersect(bounds, state.currentHandler.versionCache);

            IMaskRenderingSurface clipSurface = null;
            // When the top clip already has a mask surface, the matching part is extracted for the
            // new box. Otherwise the clip stays a plain rectangle with a null surface.
            if (state.currentHandler.activeTimer != null)
            {
                clipSurface = state.currentHandler.activeTimer.Extract(bounds);
            }

            state.currentHandler.PrintDockingPane(clipSurface, bounds, false);
        }

        /// <summary>
        /// Replaces the mask through the top state's clip object; the parent states keep their own.
        /// </summary>
        internal void SetMask(IMaskRenderingSurface mask)
        {
            EmulatorSettings state = stateStack.Peek();
            state.currentHandler.UpdateQueue(mask);
        }

        /// <summary>
        /// The image is drawn as the unit square mapped through the current matrix, and the sampler
        /// maps covered pixels back into the image.
        /// </summary>
        internal void DrawImage(ImageFactory image, ImageFactory mask, bool antialias)
        {
            // Combines the current matrix with a scale of 1/width and 1/height and then inverts
            // the result. A 200×100 image gets a scale of 0.005 by 0.01. The inverse is given to
            // the sampler.
            PdfMatrix imageMatrix = new PdfMatrix(matrix);
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / image.ToggleBookmark.Width, 1d / image.ToggleBookmark.Height));
            imageMatrix.Invert();
            image.ViewResource = new ContextLoader(imageMatrix);

            // A mask gets its own inverse built from its own size, so a mask and image of
            // different sizes line up on the same square.
            if (mask != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(matrix);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / mask.ToggleBookmark.Width, 1d / mask.ToggleBookmark.Height));
                maskMatrix.Invert();
                mask.ViewResource = new ContextLoader(maskMatrix);
                mask.RebuildGroup();
            }

            pathStore.ReduceOutline();
            flattenStore.ReduceOutline();
            pathBuffer.ReduceOutline();
            rasterizer.SortClient();

            flattener.CloneDomain(1d);
            // The unit square from 0,0 to 1,1, flattened through the matrix, gives the image's
            // outline on the surface and is the area rasterized.
            GraphicPath unitSquare = new QueueService(new double[] { 0d, 0d, 1d, 1d });
            flattener.ViewLine(unitSquare, matrix, false, pathBuffer);

            EmulatorSettings state = stateStack.Peek();
            BoundingBox clip = state.currentHandler.versionCache;
            rasterizer.PrintTreeNode(clip.X1, clip.Y1, clip.X2, clip.Y2);
            rasterizer.FreeTreeNode(flattener, 0);

            DeploymentDesigner renderer = surface.UncheckActivator(rendererMode);
            // Colour 0 is used because the pixel colours come from the image sampler, not from a
            // flat colour.
            paintOptions.rootReason = renderer.PrintImage(0);
            renderer.nodeCache = blenders[(int)state.activeTimer];

            if (state.currentHandler.currentHandler != null)
            {
                softMask.UpdateQueue(state.currentHandler.currentHandler, clip.X1, clip.Y1, clip.Width, clip.Height);
                paintOptions.containerPosition = softMask;
            }
            else
            {
                paintOptions.containerPosition = null;
            }

            // When the target surface is 1×1 and the sampler is a QueueResolver, every pixel of
            // the first strip is replaced by the average colour. Pixels 10,20,30 and 30,40,50 both
            // become 20,30,40. This writes into the image's own strip data.
            if (surface.Width == 1 && surface.Height == 1 && image is QueueResolver)
            {
                PdfVisualImage visualImage = image.ToggleBookmark;
                byte[] pixels = (visualImage.ImageStream as PdfImageStream).Strips[0];

                int red = 0;
                int green = 0;
                int blue = 0;
                // Steps through the strip three bytes at a time, so the strip is read as tightly
                // packed RGB triples.
                for (int k = 0; k < pixels.Length; k += 3)
                {
                    red += pixels[k];
                    green += pixels[k + 1];
                    blue += pixels[k + 2];
                }

                red /= pixels.Length / 3;
                green /= pixels.Length / 3;
                blue /= pixels.Length / 3;

                for (int k = 0; k < pixels.Length; k += 3)
                {
                    pixels[k] = (byte)red;
                    pixels[k + 1] = (byte)green;
                    pixels[k + 2] = (byte)blue;
                }
            }

            paintOptions.lineDisposed = antialias;
            scanlineRenderer.JoinImage(rasterizer, paintOptions, renderer, image);
            paintOptions.lineDisposed = false;
        }

        /// <summary>
        /// Measures the on-surface size of the unit square. Width is the length of the transformed
        /// edge from (0,0) to (1,0), and height is the length of the edge from (1,0) to (1,1), both
        /// rounded. A matrix scaling by 200 and 100 gives 200 and 100, and a 90-degree rotation
        /// still gives positive lengths.
        /// </summary>
        private void GetImageScale(out int width, out int height)
        {
            double x0, y0;
            matrix.TransformPoint(0d, 0d, out x0, out y0);
            double x1, y1;
            matrix.TransformPoint(1d, 0d, out x1, out y1);
            double x2, y2;
            matrix.TransformPoint(1d, 1d, out x2, out y2);

            width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// Chooses the downscaling option when the image is shown no larger than its pixel size in
        /// both directions, and the upscaling option otherwise. For example, 400×300 shown at
        /// 200×150 downscales, but shown at 500×150 it upscales. Opacity is rounded to a byte, so
        /// 0.5 gives 128.
        /// </summary>
        internal void DrawOpaqueImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetImageScale(out width, out height);

            ImageFactory source = null;
            PdfRendererImageScalingMode scalingMode;
            if (width <= image.Width && height <= image.Height)
            {
                scalingMode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                scalingMode = options.OpaqueImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new AddinDesigner(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new QueueResolver(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // Bicubic sampling builds a DiskTree filter with a PageConverter and passes it
                    // to the sampler.
                    DiskTree filter = new DiskTree();
                    filter.DisconnectCommand(new PageConverter(), true);
                    source = new ConditionSet(image, null, filter, (byte)(opacity * 255d + 0.5));
                    break;
            }

            DrawImage(source, null, antialias);
        }

        /// <summary>
        /// Builds an optional mask sampler from image.Mask, then a source sampler, and passes both
        /// to DrawImage.
        /// </summary>
        internal void DrawTransparentImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetImageScale(out width, out height);

            ImageFactory source = null;
            ImageFactory mask = null;

            if (image.Mask != null)
            {
                // Only 1-bit and 8-bit masks get a sampler; for any other depth the mask stays
                // null and the image is drawn without one.
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        {
                            // 1-bit masks are read through this fixed palette, which is passed to
                            // the sampler.
                            byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                            // The filtered mask sampler is used when the mask is shown no larger
                            // than its own size, or when the mask asks for interpolation. The
                            // unfiltered one is used otherwise.
                            if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                            {
                                DiskTree maskFilter = new DiskTree();
                                maskFilter.DisconnectCommand(new PageConverter(), true);
                                mask = new ToolboxTree(image.Mask, null, maskFilter, palette, (byte)(opacity * 255d + 0.5));
                            }
                            else
                            {
                                mask = new ToolboxHelper(image.Mask, null, palette, (byte)(opacity * 255d + 0.5));
                            }
                        }
                        break;
                    case 8:
                        {
                            if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                            {
                                DiskTree maskFilter = new DiskTree();
                                maskFilter.DisconnectCommand(new PageConverter(), true);
                                mask = new ComponentContext(image.Mask, null, maskFilter, (byte)(opacity * 255d + 0.5));
                            }
                            else
                            {
                                mask = new ProcessFactory(image.Mask, null, (byte)(opacity * 255d + 0.5));
                            }
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode scalingMode;
            if (width <= image.Width && height <= image.Height)
            {
                // This choice uses the image's size, not the mask's.
                scalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                scalingMode = options.TransparentImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ServerQueue(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new ServerQueue(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DiskTree filter = new DiskTree();
                    filter.DisconnectCommand(new PageConverter(), true);
                    // Only the bicubic sampler receives the mask as well; all paths also hand the
                    // mask to DrawImage.
                    source = new TextFileHelper(image, null, filter, (byte)(opacity * 255d + 0.5), mask);
                    break;
            }

            DrawImage(source, mask, antialias);
        }

        /// <summary>
        /// Chooses between the indexed-image downscaling and upscaling options and builds a sampler
        /// that takes no palette.
        /// </summary>
        internal void DrawGrayImage(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetImageScale(out width, out height);

            ImageFactory source = null;
            PdfRendererImageScalingMode scalingMode;
            if (width <= image.Width && height <= image.Height)
            {
                scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = options.IndexedImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ProcessFactory(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new DeviceScope(image, null, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DiskTree filter = new DiskTree();
                    filter.DisconnectCommand(new PageConverter(), true);
                    source = new ComponentContext(image, null, filter, (byte)(opacity * 255d + 0.5));
                    break;
            }

            DrawImage(source, null, antialias);
        }

        /// <summary>
        /// Same choice as the other image methods, with the palette passed to every sampler.
        /// </summary>
        internal void DrawIndexedImage(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetImageScale(out width, out height);

            ImageFactory source = null;
            PdfRendererImageScalingMode scalingMode;
            if (width <= image.Width && height <= image.Height)
            {
                scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = options.IndexedImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ToolboxHelper(image, null, palette, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new NodeConverter(image, null, palette, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DiskTree filter = new DiskTree();
                    filter.DisconnectCommand(new PageConverter(), true);
                    source = new ToolboxTree(image, null, filter, palette, (byte)(opacity * 255d + 0.5));
                    break;
            }

            DrawImage(source, null, antialias);
        }

        /// <summary>
        /// Reads the black-and-white scaling options; the palette goes to every sampler, and
        /// bicubic uses an EditorStack.
        /// </summary>
        internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetImageScale(out width, out height);

            ImageFactory source = null;
            PdfRendererImageScalingMode scalingMode;
            if (width <= image.Width && height <= image.Height)
            {
                scalingMode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                scalingMode = options.BlackWhiteImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ToolboxHelper(image, null, palette, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new NodeConverter(image, null, palette, (byte)(opacity * 255d + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DiskTree filter = new DiskTree();
                    filter.DisconnectCommand(new PageConverter(), true);
                    source = new EditorStack(image, null, filter, palette, (byte)(opacity * 255d + 0.5));
                    break;
            }

            DrawImage(source, null, antialias);
        }

        /// <summary>
        /// Copies the whole source, starting at its own bounds origin, to x, y with no mask and
        /// options 0.
        /// </summary>
        internal void DrawSurface(PdfRenderingSurface source, int x, int y)
        {
            DrawSurface(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, x, y, null, 0);
        }

        /// <summary>
        /// Takes the renderer and the blender for the top state's blend mode, then copies the
        /// source rectangle to the destination through the renderer.
        /// </summary>
        internal void DrawSurface(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int options)
        {
            DeploymentDesigner renderer = surface.UncheckActivator(rendererMode);
            EmulatorSettings state = stateStack.Peek();
            renderer.nodeCache = blenders[(int)state.activeTimer];
            renderer.FindCommand(source, srcX, srcY, width, height, destX, destY, mask, options);
        }

        /// <summary>
        /// Fills the current clip box with the pattern tile repeated on the XStep and YStep grid.
        /// Tiles are copied into a clip-sized temporary surface, which is composited at the clip's
        /// corner through the top state's mask. An empty clip returns at once.
        /// </summary>
        internal void FillPattern(GraphicPattern pattern, double opacity)
        {
            EmulatorSettings state = stateStack.Peek();
            if (state.currentHandler.versionCache.Width == 0 || state.currentHandler.versionCache.Height == 0)
            {
                return;
            }

            BoundingBox clip = state.currentHandler.versionCache;
            PdfRenderingSurface tile = pattern.Tile;
            // Patterns are placed from rootMatrix, not the current matrix.
            PdfMatrix patternMatrix = new PdfMatrix(rootMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            // The fast grid path applies when the tile box starts at 0,0, spans exactly one step
            // so tiles abut, and the matrix only scales or rotates by 90 degrees.
            bool axisAligned = pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

            double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // The cell sizes are truncated but kept at least 1, because they divide below. For
            // example, a tile 0.4 pixels wide gives 1.
            int cellWidth = (int)tileWidth;
            int cellHeight = (int)tileHeight;
            if (cellWidth == 0)
            {
                cellWidth = 1;
            }
            if (cellHeight == 0)
            {
                cellHeight = 1;
            }

            PdfMatrix inverse = new PdfMatrix(patternMatrix);
            inverse.Invert();
            // Maps the clip box back into pattern space and keeps every column whose tile could
            // overlap it. With tiles 0 to 10, a step of 10 and area 25 to 55, the columns run from
            // floor(15/10) = 1 to ceil(55/10) = 6.
            double[] area = inverse.TransformRectangle(clip.X1, clip.Y1, clip.X2, clip.Y2);
            int firstColumn = (int)System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

            if (axisAligned)
            {
                int originX = (int)(patternMatrix.TX + 0.5);
                int originY = (int)(patternMatrix.TY + 0.5);

                // Integer division truncates toward zero, so it is moved down one when the clip
                // edge lies before the origin. With X1 = -15, an origin of 0 and a cell width of
                // 10, this gives -1 and then -2. The range only ever widens here.
                int startColumn = (clip.X1 - originX) / cellWidth;
                if (clip.X1 < originX)
                {
                    startColumn--;
                }
                if (startColumn < firstColumn)
                {
                    firstColumn = startColumn;
                }

                int endColumn = (clip.X2 - originX) / cellWidth;
                if (clip.X2 <= originX)
                {
                    endColumn--;
                }
                if (endColumn > lastColumn)
                {
                    lastColumn = endColumn;
                }

                int startRow = (clip.Y1 - originY) / cellHeight;
                if (clip.Y1 < originY)
                {
                    startRow--;
                }
                if (startRow < firstRow)
                {
                    firstRow = startRow;
                }

                int endRow = (clip.Y2 - originY) / cellHeight;
                if (clip.Y2 <= originY)
                {
                    endRow--;
                }
                if (endRow > lastRow)
                {
                    lastRow = endRow;
                }
            }

            // Distance from the translation to the transformed tile's corner. Only the general
            // path adds it to each tile origin.
            double offsetX = tileRect[0] - patternMatrix.TX;
            double offsetY = tileRect[1] - patternMatrix.TY;
            // The temporary surface matches the clip size. The second Resource has its own state
            // stack, so this object's clip, mask and blend mode do not act on the tile copies.
            PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
            Resource patternResource = new Resource(patternSurface, rendererMode, surfaceMode, scanlineRenderer.versionCache);
            // A non-zero ArgbFill is applied to the tile's opaque pixels before anything is
            // copied.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int tileX, tileY, srcX, srcY, destX, destY, copyWidth, copyHeight;

            // If the first tile starts to the right of the clip's left edge, leaving a gap, one
            // more column is added in front. The same is done for rows below.
            tileX = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - clip.X1;
            if (tileX > 0)
            {
                firstColumn--;
            }
            tileY = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - clip.Y1;
            if (tileY > 0)
            {
                firstRow--;
            }

            // The mask is used only for the final composite, not for the individual tile copies.
            IMaskRenderingSurface mask = state.currentHandler.currentHandler;

            if (axisAligned)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    tileX = (int)(patternMatrix.TX + column * tileWidth + 0.5) - clip.X1;
                    // Skips columns wholly outside the clip, then trims the copy to the clip. With
                    // tileX = -4 and a tile 10 wide, the copy reads from 4, writes at 0 and is 6
                    // wide. With tileX = 45 and a clip 50 wide, it is trimmed to 5.
                    if (tileX + tile.Bounds.Width >= 0 && tileX < clip.Width)
                    {
                        if (tileX < 0)
                        {
                            srcX = -tileX;
                            destX = 0;
                            copyWidth = tile.Bounds.Width + tileX;
                        }
                        else
                        {
                            srcX = 0;
                            destX = tileX;
                            copyWidth = tile.Bounds.Width;
                        }
                        if (destX + copyWidth > clip.Width)
                        {
                            copyWidth = clip.Width - destX;
                        }

                        for (int row = firstRow; row <= lastRow; row++)
                        {
                            tileY = (int)(patternMatrix.TY + row * tileHeight + 0.5) - clip.Y1;
                            if (tileY + tile.Bounds.Height >= 0 && tileY < clip.Height)
                            {
                                if (tileY < 0)
                                {
                                    srcY = -tileY;
                                    destY = 0;
                                    copyHeight = tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    destY = tileY;
                                    copyHeight = tile.Bounds.Height;
                                }
                                if (destY + copyHeight > clip.Height)
                                {
                                    copyHeight = clip.Height - destY;
                                }

                                patternResource.DrawSurface(tile, srcX, srcY, copyWidth, copyHeight, destX, destY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                // The general path finds each tile's origin by transforming (column × XStep, row ×
                // YStep) and adding the corner offset. The tile surface itself is copied without
                // resampling; only its position follows the matrix.
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        double x = column * pattern.XStep;
                        double y = row * pattern.YStep;
                        patternMatrix.TransformPoint(ref x, ref y);

                        tileX = (int)(x + offsetX + 0.5) - clip.X1;
                        if (tileX + tile.Width >= 0 && tileX < clip.Width)
                        {
                            tileY = (int)(y + offsetY + 0.5) - clip.Y1;
                            if (tileY + tile.Height >= 0 && tileY < clip.Height)
                            {
                                if (tileX < 0)
                                {
                                    srcX = -tileX;
                                    destX = 0;
                                    copyWidth = tile.Width + tileX;
                                }
                                else
                                {
                                    srcX = 0;
                                    destX = tileX;
                                    copyWidth = tile.Width;
                                }
                                if (destX + copyWidth > clip.Width)
                                {
                                    copyWidth = clip.Width - destX;
                                }

                                if (tileY < 0)
                                {
                                    srcY = -tileY;
                                    destY = 0;
                                    copyHeight = tile.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    destY = tileY;
                                    copyHeight = tile.Height;
                                }
                                if (destY + copyHeight > clip.Height)
                                {
                                    copyHeight = clip.Height - destY;
                                }

                                patternResource.DrawSurface(tile, srcX, srcY, copyWidth, copyHeight, destX, destY, null, 0);
                            }
                        }
                    }
                }
            }

            // Opacity reaches the result only through the mask: it is rounded to a byte (0.25
            // gives 64) and applied to the mask before compositing. Without a mask it has no
            // effect.
            if (mask != null)
            {
                mask.Adjust((byte)(255d * opacity + 0.5));
            }

            // The temporary surface goes back to the clip's corner, because tiles were placed
            // relative to it.
            DrawSurface(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, clip.X1, clip.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as FillPattern, with different coordinates. The column and row range comes
        /// from 0,0 to the clip's far corner, and in the grid path tiles are placed at raw device
        /// positions without subtracting the clip corner. The general path still measures positions
        /// from the clip corner.
        /// </summary>
        internal void FillPatternAtOrigin(GraphicPattern pattern, double opacity)
        {
            EmulatorSettings state = stateStack.Peek();
            if (state.currentHandler.versionCache.Width == 0 || state.currentHandler.versionCache.Height == 0)
            {
                return;
            }

            BoundingBox clip = state.currentHandler.versionCache;
            PdfRenderingSurface tile = pattern.Tile;
            PdfMatrix patternMatrix = new PdfMatrix(rootMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            bool axisAligned = pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

            double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            int cellWidth = (int)tileWidth;
            int cellHeight = (int)tileHeight;
            if (cellWidth == 0)
            {
                cellWidth = 1;
            }
            if (cellHeight == 0)
            {
                cellHeight = 1;
            }

            PdfMatrix inverse = new PdfMatrix(patternMatrix);
            inverse.Invert();
            // The area starts at 0,0 instead of the clip corner, so the range also covers the
            // space between the surface origin and the clip.
            double[] area = inverse.TransformRectangle(0d, 0d, clip.X2, clip.Y2);
            int firstColumn = (int)System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

            if (axisAligned)
            {
                int originX = (int)(patternMatrix.TX + 0.5);
                int originY = (int)(patternMatrix.TY + 0.5);

                int startColumn = (clip.X1 - originX) / cellWidth;
                if (clip.X1 < originX)
                {
                    startColumn--;
                }
                if (startColumn < firstColumn)
                {
                    firstColumn = startColumn;
                }

                int endColumn = (clip.X2 - originX) / cellWidth;
                if (clip.X2 <= originX)
                {
                    endColumn--;
                }
                if (endColumn > lastColumn)
                {
                    lastColumn = endColumn;
                }

                int startRow = (clip.Y1 - originY) / cellHeight;
                if (clip.Y1 < originY)
                {
                    startRow--;
                }
                if (startRow < firstRow)
                {
                    firstRow = startRow;
                }

                int endRow = (clip.Y2 - originY) / cellHeight;
                if (clip.Y2 <= originY)
                {
                    endRow--;
                }
                if (endRow > lastRow)
                {
                    lastRow = endRow;
                }
            }

            double offsetX = tileRect[0] - patternMatrix.TX;
            double offsetY = tileRect[1] - patternMatrix.TY;
            PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
            Resource patternResource = new Resource(patternSurface, rendererMode, surfaceMode, scanlineRenderer.versionCache);
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int tileX, tileY, srcX, srcY, destX, destY, copyWidth, copyHeight;

            // No clip offset is subtracted here, so the gap test is against device 0,0.
            tileX = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5);
            if (tileX > 0)
            {
                firstColumn--;
            }
            tileY = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5);
            if (tileY > 0)
            {
                firstRow--;
            }

            IMaskRenderingSurface mask = state.currentHandler.currentHandler;

            if (axisAligned)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    // Tile positions are raw device coordinates but are tested against the clip
                    // width and height, and are written at those positions in the temporary
                    // surface.
                    tileX = (int)(patternMatrix.TX + column * tileWidth + 0.5);
                    if (tileX + tile.Bounds.Width >= 0 && tileX < clip.Width)
                    {
                        if (tileX < 0)
                        {
                            srcX = -tileX;
                            destX = 0;
                            copyWidth = tile.Bounds.Width + tileX;
                        }
                        else
                        {
                            srcX = 0;
                            destX = tileX;
                            copyWidth = tile.Bounds.Width;
                        }
                        if (destX + copyWidth > clip.Width)
                        {
                            copyWidth = clip.Width - destX;
                        }

                        for (int row = firstRow; row <= lastRow; row++)
                        {
                            tileY = (int)(patternMatrix.TY + row * tileHeight + 0.5);
                            if (tileY + tile.Bounds.Height >= 0 && tileY < clip.Height)
                            {
                                if (tileY < 0)
                                {
                                    srcY = -tileY;
                                    destY = 0;
                                    copyHeight = tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    destY = tileY;
                                    copyHeight = tile.Bounds.Height;
                                }
                                if (destY + copyHeight > clip.Height)
                                {
                                    copyHeight = clip.Height - destY;
                                }

                                patternResource.DrawSurface(tile, srcX, srcY, copyWidth, copyHeight, destX, destY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        double x = column * pattern.XStep;
                        double y = row * pattern.YStep;
                        patternMatrix.TransformPoint(ref x, ref y);

                        // This path subtracts the clip corner, like FillPattern.
                        tileX = (int)(x + offsetX + 0.5) - clip.X1;
                        if (tileX + tile.Width >= 0 && tileX < clip.Width)
                        {
                            tileY = (int)(y + offsetY + 0.5) - clip.Y1;
                            if (tileY + tile.Height >= 0 && tileY < clip.Height)
                            {
                                if (tileX < 0)
                                {
                                    srcX = -tileX;
                                    destX = 0;
                                    copyWidth = tile.Width + tileX;
                                }
                                else
                                {
                                    srcX = 0;
                                    destX = tileX;
                                    copyWidth = tile.Width;
                                }
                                if (destX + copyWidth > clip.Width)
                                {
                                    copyWidth = clip.Width - destX;
                                }

                                if (tileY < 0)
                                {
                                    srcY = -tileY;
                                    destY = 0;
                                    copyHeight = tile.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    destY = tileY;
                                    copyHeight = tile.Height;
                                }
                                if (destY + copyHeight > clip.Height)
                                {
                                    copyHeight = clip.Height - destY;
                                }

                                patternResource.DrawSurface(tile, srcX, srcY, copyWidth, copyHeight, destX, destY, null, 0);
                            }
                        }
                    }
                }
            }

            if (mask != null)
            {
                mask.Adjust((byte)(255d * opacity + 0.5));
            }

            // Composites at the clip's corner, through the mask, after any opacity scaling.
            DrawSurface(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, clip.X1, clip.Y1, mask, 0);
        }
    }
}
