/*
 * Draws PDF page content (filled and stroked paths, clip paths, raster images and tiling patterns)
 * onto a PdfRenderingSurface by scan conversion. A stack of device states holds the clip bounds,
 * the clip mask surface, the soft-mask surface and the blend mode; each drawing call reads the top
 * entry at the moment it runs. Path draws reset a shared chain of edge and path buffers, flatten
 * the path, rasterize it within the clip bounds, and pass it to a scanline renderer with a blend
 * renderer and an optional clip mask. Images are drawn as a transformed unit square fed by an
 * image source chosen from the scaling mode. Patterns are tiled into a temporary surface that is
 * then composited at the clip origin.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Blend mode, clip and mask changes affect only draws made after them, because every draw
    /// looks up the top device state when it runs and caches nothing.
    /// </summary>
    internal class DockingPaneList
    {
        /// <summary>
        /// rendererOption selects the drawing context taken from the surface on every draw.
        /// surfaceOption is applied to the target surface, to each newly allocated mask surface,
        /// and to the temporary states that pattern fills create.
        /// </summary>
        private int rendererOption;
        private int surfaceOption;

        /// <summary>
        /// Stored and returned through BuildDockingPane only; nothing in this class reads it.
        /// </summary>
        private object userState;
        /// <summary>
        /// Rebuilt by PrintPage from baseMatrix and a page matrix. Fills, strokes, clip paths,
        /// images and GetDeviceImageSize all read it, so it must be set before any of those run.
        /// </summary>
        private PdfMatrix currentMatrix;
        private PdfMatrix baseMatrix;
        /// <summary>
        /// Read only by the two pattern fill methods, which combine it with each pattern's own
        /// matrix.
        /// </summary>
        private PdfMatrix patternMatrix;
        /// <summary>
        /// Stack of saved graphics states. The top entry is the current state. The bottom entry is
        /// built in the constructor and is never popped, so Peek always has an entry.
        /// </summary>
        private Stack<FunctionTree> deviceStates;
        /// <summary>
        /// Indexed by the integer value of the top state's PdfBlendMode, so that value must be
        /// between 0 and 15 or the lookup throws.
        /// </summary>
        private DialogType[] blendRenderers;
        /// <summary>
        /// Shared by every draw. currentFilter, currentQuery and activeName are rewritten per call,
        /// and activeName is put back to false after each draw that sets it, so no flag carries
        /// into the next draw.
        /// </summary>
        private ClientLayout fillOptions;
        /// <summary>
        /// A single reusable wrapper. PrintDeployment points it at the current clip mask and bounds
        /// before each masked draw.
        /// </summary>
        private Aspect clipMask;
        /// <summary>
        /// edgeTable, edgeBuilder, pathPoints, pathSegments, flattener and rasterizer form one
        /// chain: the builder wraps the table, the flattener writes pathPoints, and the rasterizer
        /// wraps the builder. Every path draw first resets table, points, segments and rasterizer
        /// so that edges from the previous path are not kept.
        /// </summary>
        private SymbolSerializer edgeTable;
        private PartitionList edgeBuilder;
        private DomainEventArgs pathPoints;
        private AspectAttribute pathSegments;
        private ConditionStack flattener;
        private OptionsDictionary rasterizer;
        private PackageList scanlineRenderer;
        /// <summary>
        /// Pool of mask surfaces. SearchContext takes surfaces from it with ShowSymbol, and
        /// ShowStub hands soft-mask surfaces back with ToggleAction.
        /// </summary>
        private ContextService frameHelper;
        private PdfRenderingSurface surface;

        /// <summary>
        /// scanlineData goes to the scanline renderer. HideClient and InsertSelection pass their
        /// own renderer's lockInstance here, so temporary pattern states share that data with their
        /// parent.
        /// </summary>
        internal DockingPaneList(PdfRenderingSurface surface, int rendererOption, int surfaceOption, int[] scanlineData)
        {
            this.surface = surface;
            this.rendererOption = rendererOption;
            this.surfaceOption = surfaceOption;

            this.currentMatrix = new PdfMatrix();
            this.baseMatrix = new PdfMatrix();
            this.patternMatrix = new PdfMatrix();
            this.fillOptions = new ClientLayout();
            this.edgeTable = new SymbolSerializer();
            // Build order matters: the builder needs the table, and the rasterizer (built further
            // down) needs the builder.
            this.edgeBuilder = new PartitionList(edgeTable);
            this.pathPoints = new DomainEventArgs();
            this.pathSegments = new AspectAttribute();
            // The flattener is handed pathPoints; the same buffer is reset by JoinBookmark at the
            // start of every path draw.
            this.flattener = new ConditionStack(1, pathPoints);
            this.rasterizer = new OptionsDictionary(edgeBuilder);
            this.scanlineRenderer = new PackageList(scanlineData);
            this.clipMask = new Aspect();
            this.frameHelper = new ContextService();

            this.deviceStates = new Stack<FunctionTree>();
            // The target surface gets surfaceOption once here. Mask surfaces allocated later get
            // the same call in SearchContext.
            surface.CloneQueue(surfaceOption);
            // Base state: its clip bounds (lockInstance) and its other box both start as the full
            // surface bounds, and no clip mask is set.
            MethodLoader context = new MethodLoader();
            context.versionList = new BoundingBox(surface.Bounds);
            context.lockInstance = new BoundingBox(surface.Bounds);
            FunctionTree item = new FunctionTree();
            item.firstCancel = context;
            // This first entry stays at the bottom of the stack, because ShowStub never pops below
            // a count of one.
            deviceStates.Push(item);

            // One renderer per blend mode index. Slots 0, 13, 14 and 15 all hold a LineToken
            // instance.
            this.blendRenderers = new DialogType[16];
            this.blendRenderers[0] = new LineToken();
            this.blendRenderers[1] = new ConnectionStack();
            this.blendRenderers[2] = new TeltanexQueue();
            this.blendRenderers[3] = new DatabaseHelper();
            this.blendRenderers[4] = new AssemblyEditor();
            this.blendRenderers[5] = new PartitionSite();
            this.blendRenderers[6] = new DeviceCollection();
            this.blendRenderers[7] = new ProjectProvider();
            this.blendRenderers[8] = new StubService();
            this.blendRenderers[9] = new StubStream();
            this.blendRenderers[10] = new ConditionType();
            this.blendRenderers[11] = new DomainConverter();
            this.blendRenderers[12] = new SymbolList();
            this.blendRenderers[13] = new LineToken();
            this.blendRenderers[14] = new LineToken();
            this.blendRenderers[15] = new LineToken();
        }

        /// <summary>
        /// Opaque caller-owned value with a plain get and set.
        /// </summary>
        internal object BuildDockingPane
        {
            get { return this.userState; }
            set { this.userState = value; }
        }

        /// <summary>
        /// Returns the baseMatrix object itself. ShowDirectory swaps in a new object, so a
        /// reference taken earlier keeps the old values.
        /// </summary>
        internal PdfMatrix DeleteMenuItem
        {
            get { return this.baseMatrix; }
        }

        /// <summary>
        /// The surface that every non-mask draw of this instance writes to.
        /// </summary>
        internal PdfRenderingSurface RegisterClient
        {
            get { return surface; }
        }

        /// <summary>
        /// Returns the top state's clip mask, or null when no clip mask is in effect.
        /// </summary>
        internal IMaskRenderingSurface CloneDevice()
        {
            return this.deviceStates.Peek().firstCancel.firstCancel;
        }

        /// <summary>
        /// Sets currentMatrix to baseMatrix combined with the given matrix. The product is rebuilt
        /// from baseMatrix on each call, so matrices never accumulate across calls.
        /// </summary>
        internal void PrintPage(PdfMatrix matrix)
        {
            this.currentMatrix.UpdateFrom(this.baseMatrix);
            this.currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Stores a copy of the matrix. currentMatrix keeps its old value until PrintPage is called
        /// again.
        /// </summary>
        internal void ShowDirectory(PdfMatrix matrix)
        {
            this.baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Stores a copy of the pattern base matrix that later pattern fills combine with each
        /// pattern's matrix.
        /// </summary>
        internal void BuildPartition(PdfMatrix matrix)
        {
            this.patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Writes the top state's clip bounds to the four ref arguments. The width and height come
        /// from the box, so an empty clip returns zero for them.
        /// </summary>
        internal void FormatPartition(ref int x, ref int y, ref int width, ref int height)
        {
            FunctionTree deviceState = this.deviceStates.Peek();
            x = deviceState.firstCancel.lockInstance.X1;
            y = deviceState.firstCancel.lockInstance.Y1;
            width = deviceState.firstCancel.lockInstance.Width;
            height = deviceState.firstCancel.lockInstance.Height;
        }

        /// <summary>
        /// Clears the whole target surface to the given RGBA value, without regard to the clip
        /// bounds or mask.
        /// </summary>
        internal void FindPartition(byte red, byte green, byte blue, byte alpha)
        {
            this.surface.Clear(red, green, blue, alpha);
        }

        /// <summary>
        /// Save: pushes a copy of the current state tagged with the given name, so ShowStub can
        /// later unwind back to that tag.
        /// </summary>
        internal void PrintLine(string name)
        {
            FunctionTree deviceState = new FunctionTree(this.deviceStates.Peek());
            deviceState.lockInstance = name;
            this.deviceStates.Push(deviceState);
        }

        /// <summary>
        /// Changes the blend mode of the top state only. It reverts when that state is popped.
        /// </summary>
        internal void SortCommand(PdfBlendMode blendMode)
        {
            this.deviceStates.Peek().childSession = blendMode;
        }

        /// <summary>
        /// Returns the blend mode that draws would use right now.
        /// </summary>
        internal PdfBlendMode CleanMenu()
        {
            return this.deviceStates.Peek().childSession;
        }

        /// <summary>
        /// Restore: pops one state, or pops down to the state tagged with name, then releases the
        /// popped state's soft-mask surface if it is no longer in use.
        /// </summary>
        internal void ShowStub(string name)
        {
            // With only the base state left, this does nothing at all.
            if (this.deviceStates.Count > 1)
            {
                FunctionTree deviceState;
                if (name != null)
                {
                    // Pops until the popped entry carries the name or only the base is left.
                    // Example: for the stack base, A, B, C, the name "A" pops C, B and A. An
                    // unknown name leaves only the base.
                    deviceState = this.deviceStates.Pop();
                    while (deviceState.lockInstance != name && this.deviceStates.Count > 1)
                        deviceState = this.deviceStates.Pop();
                }
                else
                {
                    // With a null name exactly one state is removed.
                    deviceState = this.deviceStates.Pop();
                }

                // A mask surface is copied by reference into nested states. It goes back to the
                // pool only when the state now on top does not share it, the base state
                // included.
                if (deviceState.firstCancel.childSession != null)
                {
                    if (deviceState.firstCancel.childSession != this.deviceStates.Peek().firstCancel.childSession)
                    {
                        ((PdfRenderingSurface)deviceState.firstCancel.childSession).Clear(0);
                        this.frameHelper.ToggleAction(deviceState.firstCancel.childSession);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path: flattens it in user space, then lets the rasterizer apply the stroke and
        /// currentMatrix, and fills the result with one solid color.
        /// </summary>
        internal void AddPartition(GraphicPath path, StrokeContext stroke, bool strokeFlag, byte[] color)
        {
            // These resets must happen before flattening, or edges from the last path would be
            // drawn again.
            this.edgeTable.JoinBookmark();
            this.pathPoints.JoinBookmark();
            this.pathSegments.JoinBookmark();
            this.rasterizer.RegisterClient();

            // Scale factor of the current matrix, floored at 1. For example, a 0.25 zoom still
            // passes 1 to the flattener, while a 3x zoom passes 3.
            double expansion = this.currentMatrix.Expansion;
            if (expansion < 1)
                expansion = 1;
            this.flattener.RemoveDockingPane(expansion);
            // The path is flattened without a matrix here; the matrix goes to the rasterizer
            // together with the stroke parameters.
            this.flattener.ShowDirectory(path, false, this.pathSegments);

            FunctionTree deviceState = this.deviceStates.Peek();
            // The rasterizer is limited to the top state's clip box, so only coverage inside the
            // clip is produced.
            this.rasterizer.CloneDevice(deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.X2, deviceState.firstCancel.lockInstance.Y2);
            this.rasterizer.SaveEmulator(this.flattener, stroke, this.currentMatrix, 1, false, strokeFlag);

            // Packs color given as R, G, B, A bytes into ARGB. For example {0x10, 0x20, 0x30,
            // 0xFF} gives 0xFF102030. Alpha values of 128 and above set the sign bit of the int.
            int sessionColor = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            // A drawing context is taken from the surface for each draw, and the packed color is
            // registered on it as the fill source.
            DomainContext context = this.surface.PublishProject(this.rendererOption);
            this.fillOptions.currentFilter = context.AddProcess(sessionColor);

            // The blend mode current at draw time chooses the compositing renderer.
            context.childFilter = this.blendRenderers[(int)deviceState.childSession];
            // With a clip mask, coverage is also limited by the mask laid over the clip box.
            // Without one, currentQuery is cleared so a mask from an earlier draw does not linger.
            if (deviceState.firstCancel.firstCancel != null)
            {
                this.clipMask.PrintDeployment(deviceState.firstCancel.firstCancel, deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.Width, deviceState.firstCancel.lockInstance.Height);
                this.fillOptions.currentQuery = this.clipMask;
            }
            else
            {
                this.fillOptions.currentQuery = null;
            }

            // Runs the scanlines produced by the rasterizer through the fill options into the
            // surface context.
            this.scanlineRenderer.ShowSymbol(this.rasterizer, this.fillOptions, context, false);
        }

        /// <summary>
        /// Fills a path with a solid color using the given fill rule. The path is transformed while
        /// it is flattened, unlike in the stroke path.
        /// </summary>
        internal void PublishProject(GraphicPath path, PdfFillMode fillMode, bool fillFlag, byte[] color)
        {
            this.edgeTable.JoinBookmark();
            this.pathPoints.JoinBookmark();
            this.pathSegments.JoinBookmark();
            this.rasterizer.RegisterClient();

            // A fixed factor of 1 is used here, unlike the stroke, which passes the matrix
            // expansion.
            this.flattener.RemoveDockingPane(1);
            this.flattener.PrintPage(path, this.currentMatrix, true, this.pathSegments);

            FunctionTree deviceState = this.deviceStates.Peek();
            this.rasterizer.CloneDevice(deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.X2, deviceState.firstCancel.lockInstance.Y2);
            this.rasterizer.CleanMenu(this.flattener, 0);
            // The fill rule comes from fillMode and is set after the edges are built.
            this.rasterizer.DeleteMenuItem(fillMode);

            int sessionColor = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
            DomainContext context = this.surface.PublishProject(this.rendererOption);
            this.fillOptions.currentFilter = context.AddProcess(sessionColor);
            // fillFlag is held in the shared options only for this draw and is cleared at the end.
            this.fillOptions.activeName = fillFlag;
            context.childFilter = this.blendRenderers[(int)deviceState.childSession];
            if (deviceState.firstCancel.firstCancel != null)
            {
                this.clipMask.PrintDeployment(deviceState.firstCancel.firstCancel, deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.Width, deviceState.firstCancel.lockInstance.Height);
                this.fillOptions.currentQuery = this.clipMask;
            }
            else
            {
                this.fillOptions.currentQuery = null;
            }
            this.scanlineRenderer.ShowSymbol(this.rasterizer, this.fillOptions, context, false);
            this.fillOptions.activeName = false;
        }

        /// <summary>
        /// Clips to a path: rasterizes it into a mask surface sized to its covered area, then
        /// stores that mask and box in the top state through JoinDomain.
        /// </summary>
        internal void SearchContext(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unbounded)
        {
            this.edgeTable.JoinBookmark();
            this.pathPoints.JoinBookmark();
            this.pathSegments.JoinBookmark();
            this.rasterizer.RegisterClient();

            this.flattener.RemoveDockingPane(1);
            // A stroked clip is flattened with a fresh matrix and the stroker applies
            // currentMatrix later. A filled clip is transformed while flattening.
            if (stroke != null)
            {
                this.flattener.PrintPage(path, new PdfMatrix(), false, this.pathSegments);
            }
            else
            {
                this.flattener.PrintPage(path, this.currentMatrix, true, this.pathSegments);
            }

            FunctionTree deviceState = this.deviceStates.Peek();
            // When the state's flag and unbounded are both set, the rasterizer gets a ±999999 box
            // in place of the clip box, so coverage outside the current clip is kept.
            if ((deviceState.firstCancel.childFilter) && (unbounded))
            {
                this.rasterizer.CloneDevice(-999999, -999999, 999999, 999999);
            }
            else
            {
                this.rasterizer.CloneDevice(deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.X2, deviceState.firstCancel.lockInstance.Y2);
            }

            if (stroke != null)
            {
                // Stroke scale is read from the first matrix column. When M11 is near zero, as in
                // a 90 degree rotation with M11 = 0 and M12 = 2, it falls back to |M12|, giving 2.
                double expansion = Math.Abs(this.currentMatrix.M11);
                if (expansion < 0.0001)
                    expansion = Math.Abs(this.currentMatrix.M12);

                this.rasterizer.SaveEmulator(this.flattener, stroke, this.currentMatrix, expansion, false, false);
            }
            else
            {
                this.rasterizer.CleanMenu(this.flattener, 0);
                this.rasterizer.DeleteMenuItem(fillMode);
            }

            IMaskRenderingSurface maskSurface = null;

            // The covered area comes from the rasterizer. The +1 turns inclusive end columns and
            // rows into exclusive ends: coverage over columns 10 to 19 gives X1 10, X2 20 and
            // width 10. With no coverage the box is left empty.
            BoundingBox deviceMask = this.rasterizer.wrapperLength.EnableStub ? new BoundingBox(this.rasterizer.wrapperLength.parentColor, this.rasterizer.wrapperLength.childFilter, this.rasterizer.wrapperLength.windowInstance + 1, this.rasterizer.wrapperLength.activeName + 1) : new BoundingBox();

            // In the bounded case only the right and bottom edges are clamped to the clip box.
            if (!(deviceState.firstCancel.childFilter && unbounded))
            {
                if (deviceMask.X2 > deviceState.firstCancel.lockInstance.X2)
                    deviceMask.X2 = deviceState.firstCancel.lockInstance.X2;
                if (deviceMask.Y2 > deviceState.firstCancel.lockInstance.Y2)
                    deviceMask.Y2 = deviceState.firstCancel.lockInstance.Y2;
            }

            // An empty area allocates no surface. maskSurface stays null and that null is what
            // JoinDomain stores.
            if ((deviceMask.X2 > deviceMask.X1) && (deviceMask.Y2 > deviceMask.Y1))
            {
                // Tries the pool first for a surface of this size.
                maskSurface = this.frameHelper.ShowSymbol(deviceMask.Width, deviceMask.Height);
                if (maskSurface == null)
                {
                    // When the pool has no surface, one is taken from the target surface at the
                    // mask position and set up with the same surfaceOption as the target.
                    maskSurface = this.surface.FindPartition(deviceMask.X1, deviceMask.Y1, deviceMask.Width, deviceMask.Height);
                    ((PdfRenderingSurface)maskSurface).CloneQueue(this.surfaceOption);
                }
                else
                {
                    ((PdfRenderingSurface)maskSurface).windowInstance = deviceMask.Width;
                    ((PdfRenderingSurface)maskSurface).activeName = deviceMask.Height;
                    // A pooled surface is resized and moved in place: width, height and MaskBounds
                    // are rewritten to the new box.
                    maskSurface.MaskBounds.X1 = deviceMask.X1;
                    maskSurface.MaskBounds.Y1 = deviceMask.Y1;
                    maskSurface.MaskBounds.X2 = deviceMask.X2;
                    maskSurface.MaskBounds.Y2 = deviceMask.Y2;
                }

                // The path is drawn with the mask surface's own renderer, not the one taken from
                // the target surface.
                DomainContext context = maskSurface.GetMaskRenderer() as DomainContext;
                if (deviceState.firstCancel.firstCancel != null)
                {
                    // A bounded clip path is itself limited by the existing clip mask, which
                    // intersects the two clips. An unbounded one ignores the existing mask.
                    if (!(deviceState.firstCancel.childFilter && unbounded))
                    {
                        this.clipMask.PrintDeployment(deviceState.firstCancel.firstCancel, deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.Width, deviceState.firstCancel.lockInstance.Height);
                        this.fillOptions.currentQuery = this.clipMask;
                    }
                    else
                    {
                        this.fillOptions.currentQuery = null;
                    }

                }
                else
                {
                    this.fillOptions.currentQuery = null;
                }

                this.scanlineRenderer.ShowSymbol(this.rasterizer, this.fillOptions, context, false);
            }

            // Runs even when nothing was rasterized, passing the null mask and the empty box.
            deviceState.firstCancel.JoinDomain(maskSurface, deviceMask, unbounded);
        }

        /// <summary>
        /// Clips to a device rectangle. Example: x 10, y 20, w 100, h 50 gives (10,20)-(110,70);
        /// against a clip box of (0,0)-(80,80) the result is (10,20)-(80,70).
        /// </summary>
        internal void AllocateEmulator(int x, int y, int width, int height)
        {
            FunctionTree deviceState = this.deviceStates.Peek();

            BoundingBox initialBounds = new BoundingBox(x, y, x + width, y + height);
            initialBounds = BoundingBox.Intersect(initialBounds, deviceState.firstCancel.lockInstance);

            IMaskRenderingSurface newDeviceSurface = null;
            // When the state has a soft-mask surface, the part covering the new box is taken out
            // and becomes the clip mask. Otherwise the stored mask is null.
            if (deviceState.firstCancel.childSession != null)
            {
                newDeviceSurface = deviceState.firstCancel.childSession.Extract(initialBounds);
            }
            deviceState.firstCancel.JoinDomain(newDeviceSurface, initialBounds, false);
        }

        /// <summary>
        /// Stores an externally built mask in the top state.
        /// </summary>
        internal void UpdateFunction(IMaskRenderingSurface mask)
        {
            this.deviceStates.Peek().firstCancel.PrintDeployment(mask);
        }

        /// <summary>
        /// Draws an image through an image source: fits the source to the current matrix, fills the
        /// transformed unit square, and lets the scanline renderer take pixels from the source.
        /// </summary>
        internal void ReplaceStream(TreeNodeTable imageInvoker, TreeNodeTable maskInvoker, bool fillFlag)
        {
            PdfMatrix inverse = new PdfMatrix(this.currentMatrix);
            // The inverse maps device space back to image pixels by way of a 1/width, 1/height
            // scale. A 200 by 100 image uses 0.005 and 0.01.
            inverse.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageInvoker.AllocateEmulator.Width, 1.0 / imageInvoker.AllocateEmulator.Height));
            inverse.Invert();
            imageInvoker.SearchContext = new DeviceType(inverse);
            // An optional mask source gets its own inverse built from its own size, and
            // PublishProject runs on it before any pixels are drawn.
            if (maskInvoker != null)
            {
                PdfMatrix maskInverse = new PdfMatrix(this.currentMatrix);
                maskInverse.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskInvoker.AllocateEmulator.Width, 1.0 / maskInvoker.AllocateEmulator.Height));
                maskInverse.Invert();
                maskInvoker.SearchContext = new DeviceType(maskInverse);
                maskInvoker.PublishProject();
            }

            this.edgeTable.JoinBookmark();
            this.pathPoints.JoinBookmark();
            this.pathSegments.JoinBookmark();
            this.rasterizer.RegisterClient();
            this.flattener.RemoveDockingPane(1);
            // The unit square, transformed by currentMatrix, is the device footprint the image
            // fills.
            GraphicPath normalizedPath = new DriveList(new double[] { 0, 0, 1, 1 });
            this.flattener.PrintPage(normalizedPath, this.currentMatrix, false, this.pathSegments);

            FunctionTree deviceState = this.deviceStates.Peek();
            this.rasterizer.CloneDevice(deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.X2, deviceState.firstCancel.lockInstance.Y2);
            this.rasterizer.CleanMenu(this.flattener, 0);

            DomainContext context = this.surface.PublishProject(this.rendererOption);
            // The color is 0 because pixel values come from imageInvoker through ToggleAction, not
            // from a solid color.
            this.fillOptions.currentFilter = context.AddProcess(0);
            context.childFilter = this.blendRenderers[(int)deviceState.childSession];
            if (deviceState.firstCancel.firstCancel != null)
            {
                this.clipMask.PrintDeployment(deviceState.firstCancel.firstCancel, deviceState.firstCancel.lockInstance.X1, deviceState.firstCancel.lockInstance.Y1, deviceState.firstCancel.lockInstance.Width, deviceState.firstCancel.lockInstance.Height);
                this.fillOptions.currentQuery = this.clipMask;
            }
            else
            {
                this.fillOptions.currentQuery = null;
            }

            // On a 1 by 1 target surface, with a PageInvoker source, every pixel of the first
            // strip is replaced in place by the strip's average, so the single output pixel gets
            // the mean color. The image's strip data is rewritten.
            if (this.surface.Width == 1)
            {
                if (this.surface.Height == 1)
                {
                    if (imageInvoker is PageInvoker)
                    {
                        byte[] 应变数组字节 = ((PdfImageStream)imageInvoker.AllocateEmulator.ImageStream).Strips[0];

                        int sum_b = 0;
                        int sum_g = 0;
                        int sum_r = 0;
                        // Sums three-byte pixels per channel. For example, bytes 10,20,30,30,40,50
                        // give sums 40, 60 and 80 for two pixels.
                        for (int i = 0; i < 应变数组字节.Length; i += 3)
                        {
                            sum_b += 应变数组字节[i];
                            sum_g += 应变数组字节[i + 1];
                            sum_r += 应变数组字节[i + 2];
                        }
                        // Integer division by the pixel count, so the example yields 20, 30 and
                        // 40. The strip must hold a non-zero multiple of three bytes.
                        sum_b /= 应变数组字节.Length / 3;
                        sum_g /= 应变数组字节.Length / 3;
                        sum_r /= 应变数组字节.Length / 3;
                        // Both example pixels become 20,30,40.
                        for (int i = 0; i < 应变数组字节.Length; i += 3)
                        {
                            应变数组字节[i] = (byte)sum_b;
                            应变数组字节[i + 1] = (byte)sum_g;
                            应变数组字节[i + 2] = (byte)sum_r;
                        }
                    }
                }
            }

            // The flag lasts only for this draw and is cleared afterwards.
            this.fillOptions.activeName = fillFlag;
            this.scanlineRenderer.ToggleAction(this.rasterizer, this.fillOptions, context, imageInvoker);
            this.fillOptions.activeName = false;
        }

        /// <summary>
        /// Device pixel size of the image: the lengths of the unit square's bottom and right edges
        /// after currentMatrix, rounded to the nearest integer. Rotation does not change them.
        /// </summary>
        private void GetDeviceImageSize(out int width, out int height)
        {
            double point0X, point0Y;
            this.currentMatrix.TransformPoint(0, 0, out point0X, out point0Y);

            double point1X, point1Y;
            this.currentMatrix.TransformPoint(1, 0, out point1X, out point1Y);

            double point2X, point2Y;
            this.currentMatrix.TransformPoint(1, 1, out point2X, out point2Y);

            // Example: a matrix scaling x by 300 and y by 150 maps (1,0) to (300,0) and (1,1) to
            // (300,150), giving width 300 and height 150.
            width = (int)(Math.Sqrt(((point1X - point0X) * (point1X - point0X)) + ((point1Y - point0Y) * (point1Y - point0Y))) + 0.5);
            height = (int)(Math.Sqrt(((point2X - point1X) * (point2X - point1X)) + ((point2Y - point1Y) * (point2Y - point1Y))) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image, picking nearest neighbour, bilinear or bicubic sampling from the
        /// opaque image options.
        /// </summary>
        internal void ExitWindow(PdfVisualImage image, double alpha, bool fillFlag, PdfRendererImageOptions renderOptions)
        {
            int initialImageWidth, initialImageHeight;
            GetDeviceImageSize(out initialImageWidth, out initialImageHeight);

            TreeNodeTable imageInvoker = null;

            PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;
            // Downscaling applies only when both device dimensions fit in the image. A 400 by 300
            // image drawn at 200 by 150 downscales; at 500 by 150 it upscales, because the width
            // alone is larger.
            if ((initialImageWidth <= image.Width) && (initialImageHeight <= image.Height))
            {
                imageScalingMode = renderOptions.OpaqueImageDownscalingMode;
            }
            else
            {
                imageScalingMode = renderOptions.OpaqueImageUpscalingMode;
            }

            // Only these three modes create a source; any other value leaves imageInvoker null.
            switch (imageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Alpha is turned into a byte with rounding: 0.5 gives 127.5 + 0.5 = 128, and
                    // 1.0 gives 255.
                    imageInvoker = new PackageTable(image, null, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageInvoker = new PageInvoker(image, null, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    OptionsStack colorKeyWorkList = new OptionsStack();
                    colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                    imageInvoker = new ViewConverter(image, null, colorKeyWorkList, (byte)((alpha * 255) + 0.5));
                    break;
            }

            this.ReplaceStream(imageInvoker, null, fillFlag);
        }

        /// <summary>
        /// Draws an image with a soft mask. The mask source is picked from the mask's bit depth and
        /// size, the image source from the transparent image options.
        /// </summary>
        internal void ListDevice(PdfVisualImage image, double alpha, bool fillFlag, PdfRendererImageOptions renderOptions)
        {
            int initialImageWidth, initialImageHeight;
            GetDeviceImageSize(out initialImageWidth, out initialImageHeight);

            TreeNodeTable imageInvoker = null;
            TreeNodeTable maskInvoker = null;

            // Only mask depths 1 and 8 produce a mask source. Other depths, or no mask, leave
            // maskInvoker null.
            if (image.Mask != null)
            {
                int maskBpc = image.Mask.BitsPerComponent;
                switch (maskBpc)
                {
                    // The fixed eight-byte table is handed to both 1-bit mask sources.
                    case 1:
                        byte[] mappingArray = new byte[8];
                        mappingArray[0] = 0; mappingArray[1] = 0; mappingArray[2] = 0; mappingArray[3] = 255;
                        mappingArray[4] = 255; mappingArray[5] = 255; mappingArray[6] = 255; mappingArray[7] = 255;
                        // The source with the extra color-key work list is used when the device
                        // size fits in the mask or the mask asks for interpolation; otherwise the
                        // simpler source is used.
                        if ((initialImageWidth <= image.Mask.Width && initialImageHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            OptionsStack colorKeyWorkList = new OptionsStack();
                            colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                            maskInvoker = new PackageInvoker(image.Mask, null, colorKeyWorkList, mappingArray, (byte)((alpha * 255) + 0.5));
                        }
                        else
                        {
                            maskInvoker = new PluginHelper(image.Mask, null, mappingArray, (byte)((alpha * 255) + 0.5));
                        }
                        break;
                    // Same choice for 8-bit masks, with different source types.
                    case 8:
                        if ((initialImageWidth <= image.Mask.Width && initialImageHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            OptionsStack colorKeyWorkList = new OptionsStack();
                            colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                            maskInvoker = new WindowDictionary(image.Mask, null, colorKeyWorkList, (byte)((alpha * 255) + 0.5));
                        }
                        else
                        {
                            maskInvoker = new CommandCollection(image.Mask, null, (byte)((alpha * 255) + 0.5));
                        }
                        break;
                }
            }

            // The image source is chosen on the image's own size, independent of the mask's size.
            PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;
            if ((initialImageWidth <= image.Width) && (initialImageHeight <= image.Height))
            {
                imageScalingMode = renderOptions.TransparentImageDownscalingMode;
            }
            else
            {
                imageScalingMode = renderOptions.TransparentImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageInvoker = new AssemblyInvoker(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    // The bilinear and bicubic sources receive the mask source. The nearest
                    // neighbour source does not, yet ReplaceStream still gets the mask.
                    imageInvoker = new ProcessManager(image, null, (byte)((alpha * 255) + 0.5), maskInvoker);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    OptionsStack colorKeyWorkList = new OptionsStack();
                    colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                    imageInvoker = new DeploymentToken(image, null, colorKeyWorkList, (byte)((alpha * 255) + 0.5), maskInvoker);
                    break;
            }

            // ReplaceStream sets up the mask source before drawing.
            this.ReplaceStream(imageInvoker, maskInvoker, fillFlag);
        }

        /// <summary>
        /// Draws an image through the indexed image scaling options, with sampling chosen the same
        /// way as ExitWindow.
        /// </summary>
        internal void UncheckEditor(PdfVisualImage image, double alpha, bool fillFlag, PdfRendererImageOptions renderOptions)
        {
            int initialImageWidth, initialImageHeight;
            GetDeviceImageSize(out initialImageWidth, out initialImageHeight);

            TreeNodeTable imageInvoker = null;

            PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;
            if ((initialImageWidth <= image.Width) && (initialImageHeight <= image.Height))
            {
                imageScalingMode = renderOptions.IndexedImageDownscalingMode;
            }
            else
            {
                imageScalingMode = renderOptions.IndexedImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageInvoker = new CommandCollection(image, null, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageInvoker = new MenuSite(image, null, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    OptionsStack colorKeyWorkList = new OptionsStack();
                    colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                    imageInvoker = new WindowDictionary(image, null, colorKeyWorkList, (byte)((alpha * 255) + 0.5));
                    break;
            }

            this.ReplaceStream(imageInvoker, null, fillFlag);
        }

        /// <summary>
        /// Draws an image whose samples go through the caller's mappingArray, with sampling picked
        /// from the indexed image options.
        /// </summary>
        internal void UnregisterXmlFile(PdfVisualImage image, byte[] mappingArray, double alpha, bool fillFlag, PdfRendererImageOptions renderOptions)
        {
            int initialImageWidth, initialImageHeight;
            GetDeviceImageSize(out initialImageWidth, out initialImageHeight);

            TreeNodeTable imageInvoker = null;

            PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;
            if ((initialImageWidth <= image.Width) && (initialImageHeight <= image.Height))
            {
                imageScalingMode = renderOptions.IndexedImageDownscalingMode;
            }
            else
            {
                imageScalingMode = renderOptions.IndexedImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageInvoker = new PluginHelper(image, null, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageInvoker = new ProjectTable(image, null, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    OptionsStack colorKeyWorkList = new OptionsStack();
                    colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                    imageInvoker = new PackageInvoker(image, null, colorKeyWorkList, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;
            }

            this.ReplaceStream(imageInvoker, null, fillFlag);
        }

        /// <summary>
        /// Same as UnregisterXmlFile but picks sampling from the black-and-white image options and
        /// uses a different bicubic source type.
        /// </summary>
        internal void CloseXmlFile(PdfVisualImage image, byte[] mappingArray, double alpha, bool fillFlag, PdfRendererImageOptions renderOptions)
        {
            int initialImageWidth, initialImageHeight;
            GetDeviceImageSize(out initialImageWidth, out initialImageHeight);

            TreeNodeTable imageInvoker = null;

            PdfRendererImageScalingMode imageScalingMode = PdfRendererImageScalingMode.Bicubic;
            if ((initialImageWidth <= image.Width) && (initialImageHeight <= image.Height))
            {
                imageScalingMode = renderOptions.BlackWhiteImageDownscalingMode;
            }
            else
            {
                imageScalingMode = renderOptions.BlackWhiteImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageInvoker = new PluginHelper(image, null, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageInvoker = new ProjectTable(image, null, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    OptionsStack colorKeyWorkList = new OptionsStack();
                    colorKeyWorkList.CloneQueue(new ToolbarToken(), true);
                    imageInvoker = new IconSite(image, null, colorKeyWorkList, mappingArray, (byte)((alpha * 255) + 0.5));
                    break;
            }

            this.ReplaceStream(imageInvoker, null, fillFlag);
        }

        /// <summary>
        /// Copies all of source to (dstX, dstY) with no mask, reading from the source's bounds
        /// origin and its width and height.
        /// </summary>
        internal void SplitStub(PdfRenderingSurface source, int dstX, int dstY)
        {
            this.SplitStub(source, source.Bounds.X1, source.Bounds.Y1, source.windowInstance, source.activeName, dstX, dstY, null, 0);
        }

        /// <summary>
        /// Copies a rectangle from source into the target surface through the current blend
        /// renderer, optionally through a mask. The clip bounds are not consulted here.
        /// </summary>
        internal void SplitStub(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int maskOption)
        {
            DomainContext context = this.surface.PublishProject(this.rendererOption);

            FunctionTree deviceState = this.deviceStates.Peek();
            // The blend mode is taken from the top state at call time.
            context.childFilter = this.blendRenderers[(int)deviceState.childSession];
            context.ExtractDrive(source, srcX, srcY, width, height, dstX, dstY, mask, maskOption);
        }

        /// <summary>
        /// Fills the current clip box with a tiling pattern. Tiles are copied into a temporary
        /// surface the size of the clip box, and that surface is then composited at the clip origin
        /// with the clip mask.
        /// </summary>
        internal void HideClient(GraphicPattern pattern, double alpha)
        {
            FunctionTree deviceState = this.deviceStates.Peek();
            // An empty clip box draws nothing and allocates no temporary surface.
            if ((deviceState.firstCancel.lockInstance.Width == 0) || (deviceState.firstCancel.lockInstance.Height == 0))
                return;
            BoundingBox initialBounds = deviceState.firstCancel.lockInstance;
            PdfRenderingSurface tile = pattern.Tile;
            PdfMatrix tileCurrentMatrix = new PdfMatrix(this.patternMatrix);
            // Pattern space to device: the stored pattern base matrix combined with the pattern's
            // own matrix.
            tileCurrentMatrix.Multiply(pattern.Matrix);

            // Simple fill when the tile's bbox starts at the origin, matches the step exactly and
            // the matrix only scales or turns by 90 degrees, so tiles meet edge to edge and can be
            // placed by whole pixels.
            bool simpleFill = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                                (tileCurrentMatrix.IsScaled() || tileCurrentMatrix.Is90Rotated() == true)) ? true : false;

            double[] tileBbox = tileCurrentMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileBbox[2] - tileBbox[0];
            double tileHeight = tileBbox[3] - tileBbox[1];
            // Device tile size truncated to pixels, raised to at least 1 so the index divisions
            // below never divide by zero.
            int paternPixelWidth = (int)tileWidth;
            int paternPixelHeight = (int)tileHeight;
            if (paternPixelWidth == 0)
                paternPixelWidth = 1;
            if (paternPixelHeight == 0)
                paternPixelHeight = 1;

            PdfMatrix inverse = new PdfMatrix(tileCurrentMatrix);
            inverse.Invert();
            // The clip box taken back into pattern space bounds which tile indices can reach it.
            double[] visibleOrigRect = inverse.TransformRectangle(initialBounds.X1, initialBounds.Y1, initialBounds.X2, initialBounds.Y2);

            // Example: XStep 10, bbox x from 0 to 10, visible x from 25 to 47 gives startI
            // floor(15/10) = 1 and endI ceil(47/10) = 5.
            int startI = (int)Math.Floor((visibleOrigRect[0] - pattern.Bbox[2]) / pattern.XStep);
            int endI = (int)Math.Ceiling((visibleOrigRect[2] - pattern.Bbox[0]) / pattern.XStep);

            int startJ = (int)Math.Floor((visibleOrigRect[1] - pattern.Bbox[3]) / pattern.YStep);
            int endJ = (int)Math.Ceiling((visibleOrigRect[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simpleFill)
            {
                int tileMatrixTranslationX = (int)(tileCurrentMatrix.TX + 0.5);
                int tileMatrixTranslationY = (int)(tileCurrentMatrix.TY + 0.5);

                // Integer division truncates toward zero, so a negative offset is stepped down
                // once to reach the floor: X1 5, translation 20 and width 10 give -15/10 = -1,
                // then -2. An exact multiple takes one extra tile, which the loop skips.
                int x0 = (initialBounds.X1 - tileMatrixTranslationX) / paternPixelWidth;
                if (initialBounds.X1 < tileMatrixTranslationX)
                    x0--;
                if (x0 < startI)
                    startI = x0;

                int x1 = (initialBounds.X2 - tileMatrixTranslationX) / paternPixelWidth;
                // For the end index the test is <=, so a right edge exactly at the translation
                // also steps down.
                if (initialBounds.X2 <= tileMatrixTranslationX)
                    x1--;
                if (x1 > endI)
                    endI = x1;

                int y0 = (initialBounds.Y1 - tileMatrixTranslationY) / paternPixelHeight;
                if (initialBounds.Y1 < tileMatrixTranslationY)
                    y0--;
                if (y0 < startJ)
                    startJ = y0;

                int y1 = (initialBounds.Y2 - tileMatrixTranslationY) / paternPixelHeight;
                if (initialBounds.Y2 <= tileMatrixTranslationY)
                    y1--;
                if (y1 > endJ)
                    endJ = y1;
            }

            double txOffset = tileBbox[0] - tileCurrentMatrix.TX;
            double tyOffset = tileBbox[1] - tileCurrentMatrix.TY;
            // The temporary surface is the size of the clip box, so tiles are placed at offsets
            // relative to X1 and Y1. It gets its own state and buffers.
            PdfRenderingSurface tmpTile = this.surface.CreateCompatibleSurface(0, 0, initialBounds.Width, initialBounds.Height);
            DockingPaneList tmpState = new DockingPaneList(tmpTile, this.rendererOption, this.surfaceOption, scanlineRenderer.lockInstance);

            // A non-zero ArgbFill recolors the opaque pixels of the pattern's tile surface itself
            // before it is copied.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile would start to the right of the clip's left edge, one more tile is
            // added on the left so the edge is covered.
            double x0_tmp = tileCurrentMatrix.TX + startI * tileWidth;
            int x0_tmp_pixel = (int)(x0_tmp + 0.5) - initialBounds.X1;
            if (x0_tmp_pixel > 0)
                startI--;

            double y0_tmp = tileCurrentMatrix.TY + startJ * tileHeight;
            int y0_tmp_pixel = (int)(y0_tmp + 0.5) - initialBounds.Y1;
            if (y0_tmp_pixel > 0)
                startJ--;

            int srcX;
            int srcY;
            int dstX;
            int dstY;
            int tileWidthPx;
            int tileHeightPx;
            IMaskRenderingSurface deviceMask = deviceState.firstCancel.firstCancel;

            if (simpleFill)
            {
                for (int i = startI; i <= endI; i++)
                {
                    // Example: tile width 40 with a pixel offset of -15 gives srcX 15, dstX 0 and
                    // 25 pixels copied. The right edge is then cut to the clip width.
                    x0_tmp = tileCurrentMatrix.TX + i * tileWidth;
                    x0_tmp_pixel = (int)(x0_tmp + 0.5) - initialBounds.X1;
                    if (x0_tmp_pixel + pattern.Tile.Bounds.Width < 0)
                        continue;
                    else if (x0_tmp_pixel >= initialBounds.Width)
                        continue;
                    if (x0_tmp_pixel < 0)
                    {
                        srcX = -x0_tmp_pixel;
                        dstX = 0;
                        tileWidthPx = pattern.Tile.Bounds.Width + x0_tmp_pixel;
                    }
                    else
                    {
                        srcX = 0;
                        dstX = x0_tmp_pixel;
                        tileWidthPx = pattern.Tile.Bounds.Width;
                    }
                    if (dstX + tileWidthPx > initialBounds.Width)
                        tileWidthPx = initialBounds.Width - dstX;

                    // Rows repeat the column clipping, starting from the same per-column srcX,
                    // dstX and width.
                    for (int j = startJ; j <= endJ; j++)
                    {
                        y0_tmp = tileCurrentMatrix.TY + j * tileHeight;
                        y0_tmp_pixel = (int)(y0_tmp + 0.5) - initialBounds.Y1;
                        // Tiles wholly above or below the box are skipped.
                        if (y0_tmp_pixel + pattern.Tile.Bounds.Height < 0)
                            continue;
                        else if (y0_tmp_pixel >= initialBounds.Height)
                            continue;
                        if (y0_tmp_pixel < 0)
                        {
                            srcY = -y0_tmp_pixel;
                            dstY = 0;
                            tileHeightPx = pattern.Tile.Bounds.Height - srcY;
                        }
                        else
                        {
                            srcY = 0;
                            dstY = y0_tmp_pixel;
                            tileHeightPx = pattern.Tile.Bounds.Height;
                        }
                        if (dstY + tileHeightPx > initialBounds.Height)
                            tileHeightPx = initialBounds.Height - dstY;

                        tmpState.SplitStub(tile, srcX, srcY, tileWidthPx, tileHeightPx, dstX, dstY, null, 0);
                    }
                }
            }
            else
            {
                // General case: each tile origin i*XStep, j*YStep goes through the tile matrix,
                // then is shifted by the bbox corner's offset from the translation, so rotated or
                // skewed placements round per tile.
                double x0, y0;
                for (int i = startI; i <= endI; i++)
                {
                    for (int j = startJ; j <= endJ; j++)
                    {
                        x0 = i * pattern.XStep;
                        y0 = j * pattern.YStep;
                        tileCurrentMatrix.TransformPoint(ref x0, ref y0);

                        x0_tmp_pixel = (int)(x0 + txOffset + 0.5) - initialBounds.X1;
                        // This path sizes tiles from the tile surface's windowInstance and
                        // activeName rather than from its Bounds.
                        if (x0_tmp_pixel + pattern.Tile.windowInstance < 0)
                            continue;
                        else if (x0_tmp_pixel >= initialBounds.Width)
                            continue;

                        y0_tmp_pixel = (int)(y0 + tyOffset + 0.5) - initialBounds.Y1;
                        if ((y0_tmp_pixel + pattern.Tile.activeName >= 0) && (y0_tmp_pixel < initialBounds.Height))
                        {
                            if (x0_tmp_pixel < 0)
                            {
                                srcX = -x0_tmp_pixel;
                                dstX = 0;
                                tileWidthPx = pattern.Tile.windowInstance + x0_tmp_pixel;
                            }
                            else
                            {
                                srcX = 0;
                                dstX = x0_tmp_pixel;
                                tileWidthPx = pattern.Tile.windowInstance;
                            }
                            if (dstX + tileWidthPx > initialBounds.Width)
                                tileWidthPx = initialBounds.Width - dstX;

                            if (y0_tmp_pixel < 0)
                            {
                                srcY = -y0_tmp_pixel;
                                dstY = 0;
                                tileHeightPx = pattern.Tile.activeName - srcY;
                            }
                            else
                            {
                                srcY = 0;
                                dstY = y0_tmp_pixel;
                                tileHeightPx = pattern.Tile.activeName;
                            }
                            if (dstY + tileHeightPx > initialBounds.Height)
                                tileHeightPx = initialBounds.Height - dstY;

                            tmpState.SplitStub(tile, srcX, srcY, tileWidthPx, tileHeightPx, dstX, dstY, null, 0);
                        }
                    }
                }
            }

            // With a clip mask, the mask is merged with itself over an empty box and scaled by the
            // alpha byte, which applies the pattern opacity during compositing. Without a mask,
            // alpha is not applied.
            if (deviceMask != null)
            {
                deviceMask = deviceMask.Merge(deviceMask, new BoundingBox());
                deviceMask.Adjust((byte)((alpha * 255) + 0.5));
            }

            // Composites the whole temporary surface at the clip box origin through the current
            // blend renderer and the adjusted mask.
            this.SplitStub(tmpTile, 0, 0, tmpTile.windowInstance, tmpTile.activeName, initialBounds.X1, initialBounds.Y1, deviceMask, 0);
        }

        /// <summary>
        /// Same tiling as HideClient, except that the visible pattern-space area is measured from
        /// the device origin to the clip box's far corner rather than from the clip box's near
        /// corner.
        /// </summary>
        internal void InsertSelection(GraphicPattern pattern, double alpha)
        {
            FunctionTree deviceState = this.deviceStates.Peek();
            if ((deviceState.firstCancel.lockInstance.Width == 0) || (deviceState.firstCancel.lockInstance.Height == 0))
                return;
            BoundingBox initialBounds = deviceState.firstCancel.lockInstance;
            PdfRenderingSurface tile = pattern.Tile;
            PdfMatrix tileCurrentMatrix = new PdfMatrix(this.patternMatrix);
            tileCurrentMatrix.Multiply(pattern.Matrix);

            bool simpleFill = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                                (tileCurrentMatrix.IsScaled() || tileCurrentMatrix.Is90Rotated() == true)) ? true : false;

            double[] tileBbox = tileCurrentMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileBbox[2] - tileBbox[0];
            double tileHeight = tileBbox[3] - tileBbox[1];
            int paternPixelWidth = (int)tileWidth;
            int paternPixelHeight = (int)tileHeight;
            if (paternPixelWidth == 0)
                paternPixelWidth = 1;
            if (paternPixelHeight == 0)
                paternPixelHeight = 1;

            PdfMatrix inverse = new PdfMatrix(tileCurrentMatrix);
            inverse.Invert();
            // Starting at (0,0) can widen the index range toward the origin. Tiles outside the
            // clip box are still skipped by the pixel tests.
            double[] visibleOrigRect = inverse.TransformRectangle(0, 0, initialBounds.X2, initialBounds.Y2);


            int startI = (int)Math.Floor((visibleOrigRect[0] - pattern.Bbox[2]) / pattern.XStep);
            int endI = (int)Math.Ceiling((visibleOrigRect[2] - pattern.Bbox[0]) / pattern.XStep);

            int startJ = (int)Math.Floor((visibleOrigRect[1] - pattern.Bbox[3]) / pattern.YStep);
            int endJ = (int)Math.Ceiling((visibleOrigRect[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simpleFill)
            {
                int tileMatrixTranslationX = (int)(tileCurrentMatrix.TX + 0.5);
                int tileMatrixTranslationY = (int)(tileCurrentMatrix.TY + 0.5);

                int x0 = (initialBounds.X1 - tileMatrixTranslationX) / paternPixelWidth;
                if (initialBounds.X1 < tileMatrixTranslationX)
                    x0--;
                if (x0 < startI)
                    startI = x0;

                int x1 = (initialBounds.X2 - tileMatrixTranslationX) / paternPixelWidth;
                if (initialBounds.X2 <= tileMatrixTranslationX)
                    x1--;
                if (x1 > endI)
                    endI = x1;

                int y0 = (initialBounds.Y1 - tileMatrixTranslationY) / paternPixelHeight;
                if (initialBounds.Y1 < tileMatrixTranslationY)
                    y0--;
                if (y0 < startJ)
                    startJ = y0;

                int y1 = (initialBounds.Y2 - tileMatrixTranslationY) / paternPixelHeight;
                if (initialBounds.Y2 <= tileMatrixTranslationY)
                    y1--;
                if (y1 > endJ)
                    endJ = y1;
            }

            double txOffset = tileBbox[0] - tileCurrentMatrix.TX;
            double tyOffset = tileBbox[1] - tileCurrentMatrix.TY;
            PdfRenderingSurface tmpTile = this.surface.CreateCompatibleSurface(0, 0, initialBounds.Width, initialBounds.Height);
            DockingPaneList tmpState = new DockingPaneList(tmpTile, this.rendererOption, this.surfaceOption, scanlineRenderer.lockInstance);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            double x0_tmp = tileCurrentMatrix.TX + startI * tileWidth - 0;
            int x0_tmp_pixel = (int)(x0_tmp + 0.5) - initialBounds.X1;
            if (x0_tmp_pixel > 0)
                startI--;

            double y0_tmp = tileCurrentMatrix.TY + startJ * tileHeight - 0;
            int y0_tmp_pixel = (int)(y0_tmp + 0.5) - initialBounds.Y1;
            if (y0_tmp_pixel > 0)
                startJ--;

            int srcX;
            int srcY;
            int dstX;
            int dstY;
            int tileWidthPx;
            int tileHeightPx;
            IMaskRenderingSurface deviceMask = deviceState.firstCancel.firstCancel;

            if (simpleFill)
            {
                for (int i = startI; i <= endI; i++)
                {
                    x0_tmp = tileCurrentMatrix.TX + i * tileWidth - 0;
                    x0_tmp_pixel = (int)(x0_tmp + 0.5) - initialBounds.X1;
                    if (x0_tmp_pixel + pattern.Tile.Bounds.Width < 0)
                        continue;
                    else if (x0_tmp_pixel >= initialBounds.Width)
                        continue;
                    if (x0_tmp_pixel < 0)
                    {
                        srcX = -x0_tmp_pixel;
                        dstX = 0;
                        tileWidthPx = pattern.Tile.Bounds.Width + x0_tmp_pixel;
                    }
                    else
                    {
                        srcX = 0;
                        dstX = x0_tmp_pixel;
                        tileWidthPx = pattern.Tile.Bounds.Width;
                    }
                    if (dstX + tileWidthPx > initialBounds.Width)
                        tileWidthPx = initialBounds.Width - dstX;

                    for (int j = startJ; j <= endJ; j++)
                    {
                        y0_tmp = tileCurrentMatrix.TY + j * tileHeight - 0;
                        y0_tmp_pixel = (int)(y0_tmp + 0.5) - initialBounds.Y1;
                        // Rows wholly above or below the box are skipped in one combined test.
                        if ((y0_tmp_pixel + pattern.Tile.Bounds.Height < 0) || (y0_tmp_pixel >= initialBounds.Height))
                            continue;
                        if (y0_tmp_pixel < 0)
                        {
                            srcY = -y0_tmp_pixel;
                            dstY = 0;
                            tileHeightPx = pattern.Tile.Bounds.Height - srcY;
                        }
                        else
                        {
                            srcY = 0;
                            dstY = y0_tmp_pixel;
                            tileHeightPx = pattern.Tile.Bounds.Height;
                        }
                        if (dstY + tileHeightPx > initialBounds.Height)
                            tileHeightPx = initialBounds.Height - dstY;

                        tmpState.SplitStub(tile, srcX, srcY, tileWidthPx, tileHeightPx, dstX, dstY, null, 0);
                    }
                }
            }
            else
            {
                double x0, y0;
                for (int i = startI; i <= endI; i++)
                {
                    for (int j = startJ; j <= endJ; j++)
                    {
                        x0 = i * pattern.XStep;
                        y0 = j * pattern.YStep;
                        tileCurrentMatrix.TransformPoint(ref x0, ref y0);

                        x0_tmp_pixel = (int)(x0 + txOffset + 0.5) - initialBounds.X1;
                        if (x0_tmp_pixel + pattern.Tile.windowInstance < 0)
                            continue;
                        else if (x0_tmp_pixel >= initialBounds.Width)
                            continue;

                        y0_tmp_pixel = (int)(y0 + tyOffset + 0.5) - initialBounds.Y1;
                        if ((y0_tmp_pixel + pattern.Tile.activeName >= 0) && (y0_tmp_pixel < initialBounds.Height))
                        {
                            if (x0_tmp_pixel < 0)
                            {
                                srcX = -x0_tmp_pixel;
                                dstX = 0;
                                tileWidthPx = pattern.Tile.windowInstance + x0_tmp_pixel;
                            }
                            else
                            {
                                srcX = 0;
                                dstX = x0_tmp_pixel;
                                tileWidthPx = pattern.Tile.windowInstance;
                            }
                            if (dstX + tileWidthPx > initialBounds.Width)
                                tileWidthPx = initialBounds.Width - dstX;

                            if (y0_tmp_pixel < 0)
                            {
                                srcY = -y0_tmp_pixel;
                                dstY = 0;
                                tileHeightPx = pattern.Tile.activeName - srcY;
                            }
                            else
                            {
                                srcY = 0;
                                dstY = y0_tmp_pixel;
                                tileHeightPx = pattern.Tile.activeName;
                            }
                            if (dstY + tileHeightPx > initialBounds.Height)
                                tileHeightPx = initialBounds.Height - dstY;

                            tmpState.SplitStub(tile, srcX, srcY, tileWidthPx, tileHeightPx, dstX, dstY, null, 0);
                        }
                    }
                }
            }

            // As in HideClient, alpha only takes effect through the clip mask.
            if (deviceMask != null)
            {
                deviceMask = deviceMask.Merge(deviceMask, new BoundingBox());
                deviceMask.Adjust((byte)((alpha * 255) + 0.5));
            }

            // The temporary surface lands at the clip box origin, with the blend mode current at
            // call time.
            this.SplitStub(tmpTile, 0, 0, tmpTile.windowInstance, tmpTile.activeName, initialBounds.X1, initialBounds.Y1, deviceMask, 0);
        }
    }
}
