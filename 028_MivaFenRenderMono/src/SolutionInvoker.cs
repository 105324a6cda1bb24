/*
 * Draws vector paths, images and tiling patterns onto one rendering surface, keeping a stack of
 * graphics states that each carry a blend mode and a clip node with a clip box and an optional
 * clip mask. Each drawing call first resets a shared path pipeline (buffer, options, settings,
 * builder, rasterizer). It then builds the path, limits rasterizing to the top state's clip box,
 * and hands the result to the filler, together with a renderer from the surface, the blender
 * chosen by the state's blend mode and, when one exists, the clip mask. The working transform only
 * changes when NavigatePage combines the base transform with a matrix, so CleanSolution alone does
 * not affect drawing. ReduceResource and CloseDockingPane bracket nested states, and clip paths
 * and rectangles go to the top state's clip node. Image calls pick a sampler per scaling option
 * and share one drawing routine, while pattern calls tile into a temporary surface through a
 * second instance and composite it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Each instance owns its own path pipeline, fill arguments and mask pool, so the nested
    /// instance created for pattern tiles shares none of them with the instance that creates it.
    /// </summary>
    internal class SolutionInvoker
    {
        /// <summary>
        /// Passed to surface.CloseDockingPane on every draw and composite call to obtain the
        /// renderer, and forwarded to tile renderers created for patterns.
        /// </summary>
        int renderOption;

        /// <summary>
        /// Passed to CloneTextFile on the target surface in the constructor and on each newly
        /// created clip-mask surface in EnableAssembly; also forwarded to tile renderers.
        /// </summary>
        int surfaceOption;

        /// <summary>
        /// Opaque caller value, exposed only through ExitActivity and not read by any drawing
        /// method.
        /// </summary>
        object tag;

        /// <summary>
        /// Working transform used to build paths, measure device size and map image pixels;
        /// NavigatePage recomputes it from baseTransform and a given matrix.
        /// </summary>
        PdfMatrix transform;

        /// <summary>
        /// Starting point of every NavigatePage call; CleanSolution replaces it rather than
        /// combining with it.
        /// </summary>
        PdfMatrix baseTransform;

        /// <summary>
        /// Starting transform for pattern tiling, before pattern.Matrix is applied; read only by
        /// AddWindow and FreeServer.
        /// </summary>
        PdfMatrix patternTransform;

        /// <summary>
        /// Graphics-state stack. The constructor pushes a base state covering the whole surface and
        /// CloseDockingPane never pops below it, so Peek always has a state to return.
        /// </summary>
        Stack<TreeNodeInvoker> states;

        /// <summary>
        /// Sixteen blenders indexed by the top state's blend mode cast to Int32, so blend-mode
        /// values must lie in 0 to 15. Slots 0, 13, 14 and 15 hold separate ConnectionFactory
        /// instances.
        /// </summary>
        AspectService[] blenders;

        /// <summary>
        /// Fill arguments reused by every fill. Each draw call sets the clip source (nodePosition)
        /// before filling, and calls that set the smoothing flag (outputList) reset it to false
        /// afterwards, so neither carries over to a later call.
        /// </summary>
        PackageEventArgs fillArgs;

        /// <summary>
        /// Reusable wrapper that presents the top state's clip mask, placed at the clip box origin
        /// and size, to the filler.
        /// </summary>
        DockingPaneStream clipSource;

        /// <summary>
        /// Shared pipeline: edgeProvider reads from pathBuffer and rasterizer from edgeProvider,
        /// while pathBuilder is built on pathOptions. Every drawing method resets buffer, options,
        /// settings and rasterizer first, so no path data from an earlier call remains.
        /// </summary>
        AssemblyFactory pathBuffer;

        ServerProvider edgeProvider;

        AddinOptions pathOptions;

        ReferenceSettings pathSettings;

        ReferenceScope pathBuilder;

        FormEditor rasterizer;

        TreeNodeScope filler;

        /// <summary>
        /// Pool of mask surfaces. CloseDockingPane returns cleared masks to it, and EnableAssembly
        /// asks it for a mask of the needed size before creating a new one.
        /// </summary>
        ActivityToken maskPool;

        /// <summary>
        /// Target of every draw and composite call and the source of each renderer.
        /// </summary>
        PdfRenderingSurface surface;

        /// <summary>
        /// Builds a fresh pipeline and a base state whose two clip boxes both equal the surface
        /// bounds, then fills the blender table; fillSettings only reaches the filler.
        /// </summary>
        internal SolutionInvoker(PdfRenderingSurface surface, int renderOption, int surfaceOption, int[] fillSettings)
        {
            this.surface = surface;

            this.renderOption = renderOption;
            this.surfaceOption = surfaceOption;

            this.transform = new PdfMatrix();
            this.baseTransform = new PdfMatrix();
            this.patternTransform = new PdfMatrix();

            this.fillArgs = new PackageEventArgs();

            this.pathBuffer = new AssemblyFactory();
            this.edgeProvider = new ServerProvider(pathBuffer);
            this.pathOptions = new AddinOptions();
            this.pathSettings = new ReferenceSettings();
            this.pathBuilder = new ReferenceScope(1.0, pathOptions);
            this.rasterizer = new FormEditor(edgeProvider);
            this.filler = new TreeNodeScope(fillSettings);

            this.clipSource = new DockingPaneStream();

            this.maskPool = new ActivityToken();

            this.states = new Stack<TreeNodeInvoker>();
            surface.CloneTextFile(surfaceOption);
            StubService clipNode = new StubService();
            // syncObjectHandle is the box every draw call reads as the clip rectangle, so a new
            // instance starts clipped to the full surface.
            clipNode.handlerID = new BoundingBox(surface.Bounds);
            clipNode.syncObjectHandle = new BoundingBox(surface.Bounds);
            TreeNodeInvoker node = new TreeNodeInvoker();
            node.firstNode = clipNode;
            this.states.Push(node);

            // The index is the numeric value of PdfBlendMode, so moving an entry changes which
            // blender a mode selects.
            this.blenders = new AspectService[16];
            blenders[0] = new ConnectionFactory();
            blenders[1] = new AddinHelper();
            blenders[2] = new DirectoryList();
            blenders[3] = new TreeNodeContext();
            blenders[4] = new EditorList();
            blenders[5] = new ProcessResolver();
            blenders[6] = new CommandToken();
            blenders[7] = new ConnectionCollection();
            blenders[8] = new ActivatorSite();
            blenders[9] = new AddinLoader();
            blenders[10] = new ViewList();
            blenders[11] = new VectorStream();
            blenders[12] = new EmulatorTree();
            blenders[13] = new ConnectionFactory();
            blenders[14] = new ConnectionFactory();
            blenders[15] = new ConnectionFactory();
        }

        internal object ExitActivity
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        internal PdfMatrix CloneReference
        {
            get { return this.baseTransform; }
        }

        internal PdfRenderingSurface TestAction
        {
            get { return this.surface; }
        }

        /// <summary>
        /// Returns the top state's clip mask, which is null when none is set; the draw calls test
        /// this same field to decide whether a clip source goes to the filler.
        /// </summary>
        internal IMaskRenderingSurface ListBuilder()
        {
            return this.states.Peek().firstNode.firstNode;
        }

        /// <summary>
        /// Resets the working transform to the base transform before multiplying in matrix, so
        /// repeated calls do not accumulate: two calls with the same matrix leave the same
        /// transform.
        /// </summary>
        internal void NavigatePage(PdfMatrix matrix)
        {
            this.transform.UpdateFrom(this.baseTransform);
            this.transform.Multiply(matrix);
        }

        /// <summary>
        /// Stores a copy of matrix; the working transform keeps its old value until NavigatePage
        /// runs.
        /// </summary>
        internal void CleanSolution(PdfMatrix matrix)
        {
            this.baseTransform = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Stores a copy; the pattern calls combine it with each pattern's own matrix.
        /// </summary>
        internal void SortBuilder(PdfMatrix matrix)
        {
            this.patternTransform = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the top state's clip box as its X1, Y1 corner together with its Width and
        /// Height.
        /// </summary>
        internal void ClearServer(ref Int32 x, ref int y, ref int width, ref int height)
        {
            var node = this.states.Peek();
            x = node.firstNode.syncObjectHandle.X1;
            y = node.firstNode.syncObjectHandle.Y1;
            width = node.firstNode.syncObjectHandle.Width;
            height = node.firstNode.syncObjectHandle.Height;
        }

        /// <summary>
        /// Clears the whole target surface to the four given components; neither the clip box nor
        /// the blend mode is consulted.
        /// </summary>
        internal void AttachConfig(Byte component1, byte component2, byte component3, byte component4)
        {

            this.surface.Clear(component1, component2, component3, component4);
        }

        /// <summary>
        /// Pushes a new state built from the top one and labelled with marker, so CloseDockingPane
        /// can later pop back through it by that label.
        /// </summary>
        internal void ReduceResource(String marker)
        {
            var node = new TreeNodeInvoker(states.Peek());
            node.syncObjectHandle = marker;
            this.states.Push(node);
        }

        /// <summary>
        /// Sets the blend mode of the top state only; every draw and composite call reads it to
        /// pick the blender while that state is on top.
        /// </summary>
        internal void Enable(PdfBlendMode blendMode)
        {
            this.states.Peek().nodeInstance = blendMode;
        }

        internal PdfBlendMode ResolveAspect()
        {
            return this.states.Peek().nodeInstance;
        }

        /// <summary>
        /// Pops states but always keeps the base state. With a marker it pops until it has removed
        /// the state carrying that label or only the base state is left; for example, with states
        /// [base, A, B, C], marker A pops C, B and A. Without a marker it pops one state.
        /// </summary>
        internal void CloseDockingPane(String marker)
        {
            if (this.states.Count > 1)
            {
                TreeNodeInvoker node;
                if (marker != null)
                {
                    node = this.states.Pop();
                    // A marker that no state carries pops everything down to the base state.
                    while (node.syncObjectHandle != marker && this.states.Count > 1)
                    {
                        node = this.states.Pop();
                    }
                }
                else
                {
                    node = this.states.Pop();
                }

                // A popped state without a mask has nothing to release.
                if (node.firstNode.nodeInstance != null)
                {
                    // Return the popped state's mask to the pool only when the state below does
                    // not share it; a nested state copies its parent's mask reference, so freeing
                    // a shared one would wipe a mask still in use. The base state is checked the
                    // same way, since it may hold a mask too.
                    if ((Object)node.firstNode.nodeInstance != (Object)this.states.Peek().firstNode.nodeInstance)
                    {
                        (node.firstNode.nodeInstance as PdfRenderingSurface).Clear(0);
                        // The mask is cleared before pooling, so a later EnableAssembly that takes
                        // it from the pool starts with an empty mask.
                        this.maskPool.Register(node.firstNode.nodeInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes path under the top state's clip and blend mode. Unlike the fill, the path goes
        /// to the builder without the transform. The transform is instead given to the rasterizer's
        /// stroke step with stroke, and the opacity that step returns is passed to the filler.
        /// </summary>
        internal void HideTeltanex(GraphicPath path, StrokeContext stroke, bool strokeFlag, byte[] color)
        {
            // Resetting all four parts first keeps segments and edges of an earlier path out of
            // this stroke.
            this.pathBuffer.DeployDatabase();
            this.pathOptions.DeployDatabase();
            this.pathSettings.DeployDatabase();
            this.rasterizer.TestAction();

            // The transform's Expansion goes to FindPlugin, raised to at least 1.0; for example,
            // an Expansion of 0.25 still passes 1.0.
            var lineWidth = this.transform.Expansion;
            if (lineWidth < 1.0)
                lineWidth = 1.0;
            this.pathBuilder.FindPlugin(lineWidth);
            this.pathBuilder.NavigatePage(path, false, this.pathSettings);
            var node = this.states.Peek();
            // Rasterizing is limited to the top state's clip box.
            this.rasterizer.ListBuilder(node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.X2, node.firstNode.syncObjectHandle.Y2);
            var opacity = this.rasterizer.ResolveEmulator(this.pathBuilder, stroke, this.transform, 1.0, false, strokeFlag);
            // Packs alpha into the top byte, then the first three components in array order: color
            // {255, 0, 0, 128} gives 0x80FF0000.
            Int32 argb = ((color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2]);
            var renderer = surface.CloseDockingPane(this.renderOption);
            // The renderer converts the packed color for the filler, and the blender for the
            // state's blend mode is attached to that same renderer.
            this.fillArgs.filterHeader = renderer.UncheckNode(argb);
            renderer.lastCaption = this.blenders[(Int32)node.nodeInstance];
            // When the state has a clip mask, it is wrapped with the clip box origin and size and
            // given to the filler; the else branch clears the field so a mask from an earlier call
            // is not reused.
            if (node.firstNode.firstNode != null)
            {
                this.clipSource.DisposeMethod(node.firstNode.firstNode, node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.Width, node.firstNode.syncObjectHandle.Height);
                this.fillArgs.nodePosition = this.clipSource;
            }
            else
            {
                this.fillArgs.nodePosition = null;
            }
            this.filler.CloneDirectory(this.rasterizer, this.fillArgs, renderer, false, opacity);

        }

        /// <summary>
        /// Fills path with fillMode, using the working transform in the builder, the top state's
        /// clip box, mask and blender, and a fixed opacity of 1.0. smooth is passed through
        /// fillArgs for this call only.
        /// </summary>
        internal void AllocateMethod(GraphicPath path, PdfFillMode fillMode, bool smooth, byte[] color)
        {
            this.pathBuffer.DeployDatabase();
            this.pathOptions.DeployDatabase();
            this.pathSettings.DeployDatabase();
            this.rasterizer.TestAction();
            this.pathBuilder.FindPlugin(1.0);
            // Unlike the stroke, the working transform is given to ListBuilder together with the
            // true flag.
            this.pathBuilder.ListBuilder(path, this.transform, true, this.pathSettings);
            TreeNodeInvoker node = this.states.Peek();
            this.rasterizer.ListBuilder(node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.X2, node.firstNode.syncObjectHandle.Y2);
            this.rasterizer.ResolveAspect(this.pathBuilder, 0);
            // The fill rule is set on the rasterizer after the path is added and before the filler
            // runs.
            this.rasterizer.CloneReference = fillMode;
            int argb = ((color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2]);
            var renderer = this.surface.CloseDockingPane(this.renderOption);
            this.fillArgs.filterHeader = renderer.UncheckNode(argb);
            this.fillArgs.outputList = smooth;
            renderer.lastCaption = this.blenders[(Int32)node.nodeInstance];
            if (node.firstNode.firstNode != null)
            {
                this.clipSource.DisposeMethod(node.firstNode.firstNode, node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.Width, node.firstNode.syncObjectHandle.Height);
                this.fillArgs.nodePosition = this.clipSource;
            }
            else
            {
                this.fillArgs.nodePosition = null;
            }
            this.filler.CloneDirectory(this.rasterizer, this.fillArgs, renderer, false, 1.0);
            // Reset so that a later call which does not set the flag does not inherit smoothing.
            this.fillArgs.outputList = false;
        }

        /// <summary>
        /// Adds a clip path to the top state. The path is stroked when stroke is given and filled
        /// with fillMode otherwise. It is rasterized into a mask surface covering its clipped
        /// extent, and the mask and extent then go to the clip node through DisconnectFile.
        /// </summary>
        internal void EnableAssembly(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool clipFlag)
        {
            this.pathBuffer.DeployDatabase();
            this.pathOptions.DeployDatabase();
            this.pathSettings.DeployDatabase();
            this.rasterizer.TestAction();
            this.pathBuilder.FindPlugin(1.0);

            // A stroked clip path is built with a new PdfMatrix rather than the working transform;
            // the transform reaches the stroke later through ResolveEmulator.
            if (stroke != null)
            {
                this.pathBuilder.ListBuilder(path, new PdfMatrix(), false, this.pathSettings);
            }
            else
            {
                this.pathBuilder.ListBuilder(path, this.transform, true, this.pathSettings);
            }

            var node = this.states.Peek();
            // When the clip node's lastCaption flag and clipFlag are both set, the rasterizer gets
            // a very large box instead of the clip box. In that case the extent and the clip
            // source below are not limited by the current clip either.
            if (node.firstNode.lastCaption && clipFlag)
            {
                this.rasterizer.ListBuilder(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                this.rasterizer.ListBuilder(node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.X2, node.firstNode.syncObjectHandle.Y2);
            }

            Double opacity = 1.0;
            if (stroke != null)
            {
                // The stroke scale comes from M11, or from M12 when M11 is near zero. For example,
                // a 90-degree rotation with scale 2 has M11 of 0 and M12 of plus or minus 2, which
                // gives 2.
                var lineWidth = System.Math.Abs(this.transform.M11);
                if (lineWidth < 0.0001)
                    lineWidth = System.Math.Abs(this.transform.M12);
                opacity = this.rasterizer.ResolveEmulator(this.pathBuilder, stroke, this.transform, lineWidth, false, false);
            }
            else
            {
                this.rasterizer.ResolveAspect(this.pathBuilder, 0);
                this.rasterizer.CloneReference = fillMode;
            }
            // Stays null when the extent is empty, and DisconnectFile then receives no mask.
            IMaskRenderingSurface mask = null;

            // The extent is taken from the rasterizer's active node when ReplaceGroup is set, with
            // one added to its third and fourth values; otherwise it is an empty box.
            var extent = this.rasterizer.activeNode.ReplaceGroup
                ? new BoundingBox(this.rasterizer.activeNode.nodeID, this.rasterizer.activeNode.lastCaption, this.rasterizer.activeNode.optionsLength + 1, this.rasterizer.activeNode.outputList + 1)
                : new BoundingBox();
            // Only the right and bottom edges are pulled in to the clip box here.
            if (!(node.firstNode.lastCaption && clipFlag))
            {
                if (extent.X2 > node.firstNode.syncObjectHandle.X2)
                    extent.X2 = node.firstNode.syncObjectHandle.X2;
                if (extent.Y2 > node.firstNode.syncObjectHandle.Y2)
                    extent.Y2 = node.firstNode.syncObjectHandle.Y2;
            }
            // An extent such as (5, 5, 5, 20), whose X2 is not above X1, produces no mask.
            if ((extent.X2 > extent.X1) && (extent.Y2 > extent.Y1))
            {
                // A pooled mask of the right size is reused with its bounds moved to the extent;
                // otherwise a new mask is created from the surface and prepared with
                // surfaceOption.
                mask = this.maskPool.CloneDirectory(extent.Width, extent.Height);
                if (mask == null)
                {
                    mask = this.surface.SortBuilder(extent.X1, extent.Y1, extent.Width, extent.Height);
                    (mask as PdfRenderingSurface).CloneTextFile(this.surfaceOption);
                }
                else
                {
                    mask.MaskBounds.X1 = extent.X1;
                    mask.MaskBounds.Y1 = extent.Y1;
                    mask.MaskBounds.X2 = extent.X2;
                    mask.MaskBounds.Y2 = extent.Y2;
                }
                // The fill writes into the mask's own renderer, not into the target surface.
                var renderer = mask.GetMaskRenderer() as ServerEventArgs;
                if (node.firstNode.firstNode != null)
                {
                    // In the unbounded case the existing clip mask is not applied to the new mask.
                    if (!node.firstNode.lastCaption || !clipFlag)
                    {
                        this.clipSource.DisposeMethod(node.firstNode.firstNode, node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.Width, node.firstNode.syncObjectHandle.Height);
                        this.fillArgs.nodePosition = this.clipSource;
                    }
                    else
                    {
                        this.fillArgs.nodePosition = null;
                    }
                }
                else
                {
                    this.fillArgs.nodePosition = null;
                }
                // Uses the stroke opacity, or 1.0 for a fill.
                this.filler.CloneDirectory(this.rasterizer, this.fillArgs, renderer, false, opacity);
            }
            // Runs even for an empty extent, handing a null mask together with that extent to the
            // clip node.
            node.firstNode.DisconnectFile(mask, extent, clipFlag);
        }

        /// <summary>
        /// Clips the top state to an axis-aligned rectangle given by origin and size. For example,
        /// (10, 20, 30, 40) becomes the box from (10, 20) to (40, 60), which is intersected with
        /// the current clip box. If the state already has a mask, the part of it inside that box is
        /// extracted and passed on.
        /// </summary>
        internal void GenerateImage(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            TreeNodeInvoker node = this.states.Peek();
            BoundingBox forms = new BoundingBox(x, y, x + width, y + height);
            forms = BoundingBox.Intersect(forms, node.firstNode.syncObjectHandle);
            IMaskRenderingSurface mask = null;
            if (node.firstNode.nodeInstance != null)
            {
                mask = node.firstNode.nodeInstance.Extract(forms);
            }
            node.firstNode.DisconnectFile(mask, forms, false);
        }

        /// <summary>
        /// Hands mask straight to the top state's clip node through DisposeMethod; no extent or
        /// intersection is computed here.
        /// </summary>
        internal void AllocateCondition(IMaskRenderingSurface mask)
        {
            this.states.Peek().firstNode.DisposeMethod(mask);
        }

        /// <summary>
        /// Draws a prepared image sampler over the unit square mapped by the working transform,
        /// using the top state's clip and blender. An optional mask sampler gets its own mapping.
        /// </summary>
        internal void CleanDockingPane(LineTree image, LineTree mask, bool smooth)
        {

            // Combines the working transform with a scale of one over the image's pixel size and
            // inverts the result for the sampler; for example, a 200 by 100 image uses factors
            // 0.005 and 0.01.
            PdfMatrix matrix = new PdfMatrix(this.transform);

            matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.GenerateImage.Width, 1.0 / image.GenerateImage.Height));

            matrix.Invert();

            image.EnableAssembly = new MenuTree(matrix);
            if (mask != null)
            {
                // The mask gets its own inverse built from its own pixel size, because mask and
                // image sizes can differ.
                PdfMatrix matrix1 = new PdfMatrix(this.transform);
                matrix1.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.GenerateImage.Width, 1.0 / mask.GenerateImage.Height));
                matrix1.Invert();
                mask.EnableAssembly = new MenuTree(matrix1);
                mask.AllocateMethod();
            }

            GraphicPath unitSquare;
            // The unit square is the area the image covers before the working transform maps it to
            // the device.
            unitSquare = new AspectDictionary(new double[] { 0, 0, 1, 1 });
            this.pathBuffer.DeployDatabase();
            this.pathOptions.DeployDatabase();
            this.pathSettings.DeployDatabase();
            this.rasterizer.TestAction();
            this.pathBuilder.FindPlugin(1);
            this.pathBuilder.ListBuilder(unitSquare, this.transform, false, this.pathSettings);
            var node = this.states.Peek();
            this.rasterizer.ListBuilder(node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.X2, node.firstNode.syncObjectHandle.Y2);
            this.rasterizer.ResolveAspect(this.pathBuilder, 0);

            var renderer = this.surface.CloseDockingPane(this.renderOption);
            this.fillArgs.filterHeader = renderer.UncheckNode(0);
            renderer.lastCaption = this.blenders[(Int32)node.nodeInstance];
            if (node.firstNode.firstNode != null)
            {
                this.clipSource.DisposeMethod(node.firstNode.firstNode, node.firstNode.syncObjectHandle.X1, node.firstNode.syncObjectHandle.Y1, node.firstNode.syncObjectHandle.Width, node.firstNode.syncObjectHandle.Height);
                this.fillArgs.nodePosition = this.clipSource;
            }
            else
            {
                this.fillArgs.nodePosition = null;
            }
            // On a 1 by 1 target with the bilinear opaque sampler, every pixel of the first strip
            // is replaced by the strip's average color. For example, bytes {10,20,30, 30,40,50}
            // average to 20, 30, 40.
            if (this.surface.Width == 1)
            {
                if (this.surface.Height == 1 && image is ConnectionDesigner)
                {
                    // The loops read the first strip as three bytes per pixel, taken in order as
                    // r, g and b.
                    var bytes = (image.GenerateImage.ImageStream as PdfImageStream).Strips[0];
                    int r = 0, g = 0, b = 0;
                    for (int i = 0; i < bytes.Length; i += 3)
                    {
                        r += bytes[i];
                        g += bytes[i + 1];
                        b += bytes[i + 2];
                    }
                    // Integer division truncates, so an r sum of 41 over 2 pixels gives 20.
                    r /= bytes.Length / 3;
                    g /= bytes.Length / 3;
                    b /= bytes.Length / 3;
                    for (int i = 0; i < bytes.Length; i += 3)
                    {
                        bytes[i] = (byte)r;
                        bytes[i + 1] = (byte)g;
                        bytes[i + 2] = (byte)b;
                    }
                }
            }
            this.fillArgs.outputList = smooth;
            // Register draws through the image sampler instead of a solid color.
            this.filler.Register(this.rasterizer, this.fillArgs, renderer, image);
            this.fillArgs.outputList = false;
        }

        /// <summary>
        /// Measures how large the unit square becomes on the device. Width is the length of the
        /// mapped edge from (0,0) to (1,0), and height that of the edge from (1,0) to (1,1), each
        /// rounded to the nearest integer. A scale of 300 by 200 gives 300 and 200, and a 45-degree
        /// rotation with scale 100 gives 100 and 100, since rotation keeps edge lengths.
        /// </summary>
        void GetDeviceSize(out int width, out int height)
        {
            double a0, b0, a1, b1, a2, b2;

            this.transform.TransformPoint(0, 0, out a0, out b0);
            this.transform.TransformPoint(1, 0, out a1, out b1);
            this.transform.TransformPoint(1, 1, out a2, out b2);

            width = (Int32)(System.Math.Sqrt((a1 - a0) * (a1 - a0) + (b1 - b0) * (b1 - b0)) + 0.5);
            height = (Int32)(System.Math.Sqrt((a2 - a1) * (a2 - a1) + (b2 - b1) * (b2 - b1)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image with no mask. The downscaling option is chosen when the device
        /// size is no larger than the image in both directions, otherwise the upscaling option. For
        /// example, a 1000 by 800 image shown at 500 by 400 downscales, but at 500 by 900 it
        /// upscales.
        /// </summary>
        internal void SortTemplate(PdfVisualImage image, double opacity, bool smooth, PdfRendererImageOptions options)
        {
            Int32 width, height;
            this.GetDeviceSize(out width, out height);
            LineTree test = null;
            PdfRendererImageScalingMode mode = (width <= image.Width && height <= image.Height) ?
                options.OpaqueImageDownscalingMode : options.OpaqueImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity is turned into a byte rounded to nearest: 1.0 gives 255 and 0.5
                    // gives 128.
                    test = new ToolboxEventArgs(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    test = new ConnectionDesigner(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // The bicubic sampler gets a converter prepared with a new QueueLayout and
                    // true; every converter in this class is prepared the same way.
                    SelectionType converter = new SelectionType();
                    converter.ResolveActivity(new QueueLayout(), true);
                    test = new SelectionFactory(image, null, converter, (byte)(opacity * 255 + 0.5));
                    break;
            }
            CleanDockingPane(test, null, smooth);
        }

        /// <summary>
        /// Draws an image together with its mask. A 1-bit mask gets a decode table and an 8-bit
        /// mask none. For either, the converter-based sampler is used when the mask is downscaled
        /// or asks for interpolation, otherwise a simpler sampler. A mask of any other bit depth
        /// leaves mask null.
        /// </summary>
        internal void ConnectSymbol(PdfVisualImage image, double opacity, bool smooth, PdfRendererImageOptions options)
        {
            Int32 width, height;
            this.GetDeviceSize(out width, out height);
            LineTree test = null;
            LineTree mask = null;
            if (image.Mask != null)
            {
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        byte[] decode = { 0, 0, 0, 255, 255, 255, 255, 255 };
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            SelectionType converter = new SelectionType();
                            converter.ResolveActivity(new QueueLayout(), true);
                            mask = new SelectionInvoker(image.Mask, null, converter, decode, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            mask = new PageSettings(image.Mask, null, decode, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                    case 8:
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            SelectionType converter = new SelectionType();
                            converter.ResolveActivity(new QueueLayout(), true);
                            mask = new ConnectionScope(image.Mask, null, converter, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            mask = new TextFileStream(image.Mask, null, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                }
            }
            // Uses the transparent-image scaling options, compared against the image's own size
            // rather than the mask's.
            PdfRendererImageScalingMode mode = (width <= image.Width && height <= image.Height) ?
                options.TransparentImageDownscalingMode : options.TransparentImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour sampler is built without the mask, but the mask still
                    // reaches CleanDockingPane as a separate sampler.
                    test = new DeploymentLayout(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    test = new AspectInvoker(image, null, (byte)(opacity * 255 + 0.5), mask);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    SelectionType converter = new SelectionType();
                    converter.ResolveActivity(new QueueLayout(), true);
                    test = new DockingPaneDictionary(image, null, converter, (byte)(opacity * 255 + 0.5), mask);
                    break;
            }
            CleanDockingPane(test, mask, smooth);
        }

        /// <summary>
        /// Draws an image using the indexed-image scaling options, without a decode table or mask.
        /// </summary>
        internal void ConnectIcon(PdfVisualImage image, double opacity, bool smooth, PdfRendererImageOptions options)
        {
            Int32 width, height;
            this.GetDeviceSize(out width, out height);
            LineTree test = null;
            PdfRendererImageScalingMode mode = (width <= image.Width && height <= image.Height) ?
                options.IndexedImageDownscalingMode : options.IndexedImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    test = new TextFileStream(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    test = new BuilderHelper(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    SelectionType converter = new SelectionType();
                    converter.ResolveActivity(new QueueLayout(), true);
                    test = new ConnectionScope(image, null, converter, (byte)(opacity * 255 + 0.5));
                    break;
            }
            CleanDockingPane(test, null, smooth);
        }

        /// <summary>
        /// Uses the same indexed-image options as ConnectIcon, but every sampler also receives
        /// decode, and the bicubic case uses SelectionInvoker.
        /// </summary>
        internal void OpenMenuItem(PdfVisualImage image, byte[] decode, double opacity, Boolean smooth, PdfRendererImageOptions options)
        {
            Int32 width, height;
            this.GetDeviceSize(out width, out height);
            LineTree test = null;
            PdfRendererImageScalingMode mode = (width <= image.Width && height <= image.Height) ?
                options.IndexedImageDownscalingMode : options.IndexedImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    test = new PageSettings(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    test = new QueueList(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    SelectionType converter = new SelectionType();
                    converter.ResolveActivity(new QueueLayout(), true);
                    test = new SelectionInvoker(image, null, converter, decode, (byte)(opacity * 255 + 0.5));
                    break;
            }
            CleanDockingPane(test, null, smooth);
        }

        /// <summary>
        /// Uses the black-and-white scaling options with decode; it differs from OpenMenuItem only
        /// in the bicubic case, which uses WindowScope.
        /// </summary>
        internal void HideGroup(PdfVisualImage image, byte[] decode, double opacity, Boolean smooth, PdfRendererImageOptions options)
        {
            Int32 width, height;
            this.GetDeviceSize(out width, out height);
            LineTree test = null;
            PdfRendererImageScalingMode mode = (width <= image.Width && height <= image.Height) ?
                options.BlackWhiteImageDownscalingMode : options.BlackWhiteImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    test = new PageSettings(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    test = new QueueList(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    SelectionType converter = new SelectionType();
                    converter.ResolveActivity(new QueueLayout(), true);
                    test = new WindowScope(image, null, converter, decode, (byte)(opacity * 255 + 0.5));
                    break;
            }
            CleanDockingPane(test, null, smooth);
        }


        /// <summary>
        /// Copies the whole source, starting at its bounds corner, to destX and destY with no mask.
        /// </summary>
        internal void ResolveDisk(PdfRenderingSurface source, Int32 destX, int destY)
        {

            this.ResolveDisk(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
        }

        /// <summary>
        /// Composites a source rectangle onto the target at destX and destY using the top state's
        /// blender and the given mask. The clip box is not consulted here, so callers limit the
        /// rectangle themselves, as the pattern code does.
        /// </summary>
        internal void ResolveDisk(PdfRenderingSurface source, Int32 sourceX, int sourceY, Int32 width, Int32 height, Int32 destX, Int32 destY, IMaskRenderingSurface mask, Int32 maskOption)
        {
            var renderer = this.surface.CloseDockingPane(this.renderOption);
            TreeNodeInvoker node = this.states.Peek();
            renderer.lastCaption = this.blenders[(Int32)node.nodeInstance];
            renderer.SelectTreeNode(source, sourceX, sourceY, width, height, destX, destY, mask, maskOption);
        }

        /// <summary>
        /// Fills the top state's clip box with a tiling pattern. Tiles are copied, clipped to the
        /// box, into a temporary surface the size of the box through a second SolutionInvoker. That
        /// surface is then composited at the box corner through the state's clip mask, after the
        /// mask has been scaled by opacity.
        /// </summary>
        internal void AddWindow(GraphicPattern pattern, double opacity)
        {
            TreeNodeInvoker node = this.states.Peek();
            // An empty clip box draws nothing, which also avoids creating a zero-sized temporary
            // surface.
            if (node.firstNode.syncObjectHandle.Width == 0 || node.firstNode.syncObjectHandle.Height == 0)
                return;
            BoundingBox extent = node.firstNode.syncObjectHandle;

            PdfRenderingSurface image = pattern.Tile;

            PdfMatrix matrix1 = new PdfMatrix(this.patternTransform);
            // Maps pattern space to the device: the pattern transform combined with the pattern's
            // own matrix.
            matrix1.Multiply(pattern.Matrix);

            bool dim;
            var ds = pattern.Bbox[0] == 0;
            var ds1 = pattern.Bbox[1] == 0;
            var ds2 = pattern.Bbox[2] == pattern.XStep;
            var ds3 = pattern.Bbox[3] == pattern.YStep;
            // The fast path requires a tile box of exactly one step, [0, 0, XStep, YStep]. It is
            // then taken when IsScaled reports true, or when it reports false and Is90Rotated
            // reports true.
            if (ds && ds1 && ds2 && ds3)
                if (!matrix1.IsScaled())
                    dim = matrix1.Is90Rotated();
                else
                    dim = true;
            else
                dim = false;

            // Device size of one tile, truncated to int and raised to 1 when zero, because width
            // and height are divisors below.
            var dimensions = matrix1.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            var r1 = dimensions[2] - dimensions[0];
            var r2 = dimensions[3] - dimensions[1];
            Int32 width = (Int32)r1;
            Int32 height = (Int32)r2;
            if (width == 0)
                width = 1;
            if (height == 0)
                height = 1;

            PdfMatrix matrix2 = new PdfMatrix(matrix1);
            matrix2.Invert();
            // Maps the clip box into pattern space and turns it into a tile index range padded by
            // one tile box. For example, a mapped x range of 0 to 100 with Bbox [0,0,10,10] and
            // XStep 10 gives startX = floor(-10/10) = -1 and endX = ceil(100/10) = 10.
            var border = matrix2.TransformRectangle(extent.X1, extent.Y1, extent.X2, extent.Y2);
            Int32 startX = (Int32)System.Math.Floor((border[0] - pattern.Bbox[2]) / pattern.XStep);
            Int32 endX = (Int32)System.Math.Ceiling((border[2] - pattern.Bbox[0]) / pattern.XStep);
            Int32 startY = (Int32)System.Math.Floor((border[1] - pattern.Bbox[3]) / pattern.YStep);
            Int32 endY = (Int32)System.Math.Ceiling((border[3] - pattern.Bbox[1]) / pattern.YStep);

            // The fast path widens the range to tile indices found directly in device space.
            // Integer division truncates toward zero, so one is subtracted for positions left of
            // or above the tile origin; for example, X1 of -5 with origin 0 and width 10 gives 0,
            // then -1.
            if (dim)
            {
                Int32 pictureTile = (Int32)(matrix1.TX + 0.5);
                Int32 imageTile = (Int32)(matrix1.TY + 0.5);

                Int32 t;
                t = (extent.X1 - pictureTile) / width;
                if (extent.X1 < pictureTile)
                    t--;
                if (t < startX)
                    startX = t;
                t = (extent.X2 - pictureTile) / width;
                if (extent.X2 <= pictureTile)
                    t--;
                if (t > endX)
                    endX = t;

                t = (extent.Y1 - imageTile) / height;
                if (extent.Y1 < imageTile)
                    t--;
                if (t < startY)
                    startY = t;
                t = (extent.Y2 - imageTile) / height;
                if (extent.Y2 <= imageTile)
                    t--;
                if (t > endY)
                    endY = t;
            }
            // Offset of the transformed tile box corner from the translation; the general path
            // adds it when placing each tile.
            Double x0 = dimensions[0] - matrix1.TX;
            Double y0 = dimensions[1] - matrix1.TY;
            // Temporary surface and renderer sized to the clip box; tile positions below are
            // measured from its corner.
            PdfRenderingSurface renderer = this.surface.CreateCompatibleSurface(0, 0, extent.Width, extent.Height);
            SolutionInvoker tileRenderer = new SolutionInvoker(renderer, this.renderOption, this.surfaceOption, this.filler.syncObjectHandle);
            // A non-zero ArgbFill recolors the opaque tile pixels before any copy is made.
            if (pattern.ArgbFill != 0)
            {
                image.SetColorForOpaquePixels(pattern.ArgbFill);
            }
            // If the first tile would start right of the box's left edge, one more tile to the
            // left is added to cover the gap; the top edge is handled the same way.
            Int32 imageItemX = (Int32)((matrix1.TX + startX * r1) + 0.5) - extent.X1;
            if (imageItemX > 0)
                startX--;
            Int32 imageItemY = (Int32)((matrix1.TY + startY * r2) + 0.5) - extent.Y1;
            if (imageItemY > 0)
                startY--;
            Int32 copyX, copyY;
            Int32 offsetX, offsetY;
            Int32 copyWidth, copyHeight;
            IMaskRenderingSurface mask = node.firstNode.firstNode;

            if (dim)  // width and height is preserved
            {
                for (Int32 i = startX; i <= endX; i++)
                {
                    // Tile position in the temporary surface, rounded to nearest; for example, TX
                    // 3.6, i 2 and r1 20 give 44, minus extent.X1.
                    imageItemX = (Int32)((matrix1.TX + i * r1) + 0.5) - extent.X1;
                    // Tiles lying wholly left of the box, or starting at or past its right edge,
                    // are skipped.
                    if (imageItemX + pattern.Tile.Bounds.Width >= 0 && imageItemX < extent.Width)
                    {
                        // A tile hanging over the left edge is copied from its inner part:
                        // imageItemX -3 with tile width 10 copies from 3, width 7, into offset 0.
                        if (imageItemX < 0)
                        {
                            copyX = -imageItemX;
                            offsetX = 0;
                            copyWidth = pattern.Tile.Bounds.Width + imageItemX;
                        }
                        else
                        {
                            copyX = 0;
                            offsetX = imageItemX;
                            copyWidth = pattern.Tile.Bounds.Width;
                        }
                        // Clamps at the right edge: offset 45 with tile width 10 in a 50-wide box
                        // copies 5.
                        if (offsetX + copyWidth > extent.Width)
                            copyWidth = extent.Width - offsetX;
                        for (Int32 j = startY; j <= endY; j++)
                        {
                            imageItemY = (Int32)((matrix1.TY + j * r2) + 0.5) - extent.Y1;
                            if (imageItemY + pattern.Tile.Bounds.Height >= 0 && imageItemY < extent.Height)
                            {
                                if (imageItemY < 0)
                                {
                                    copyY = -imageItemY;
                                    offsetY = 0;
                                    copyHeight = pattern.Tile.Bounds.Height - copyY;
                                }
                                else
                                {
                                    copyY = 0;
                                    offsetY = imageItemY;
                                    copyHeight = pattern.Tile.Bounds.Height;
                                }
                                if (offsetY + copyHeight > extent.Height)
                                    copyHeight = extent.Height - offsetY;
                                // Copies into the temporary surface through the nested instance,
                                // without a mask.
                                tileRenderer.ResolveDisk(image, copyX, copyY, copyWidth, copyHeight, offsetX, offsetY, null, 0);
                            }
                        }
                    }
                }
            }
            else // general transform
            {
                Double x1, y1;
                for (Int32 i = startX; i <= endX; i++)
                {
                    for (Int32 j = startY; j <= endY; j++)
                    {
                        // General path: each tile's origin in pattern space is mapped by the full
                        // matrix and moved by the tile box offset, then clipped to the box as in
                        // the fast path.
                        x1 = i * pattern.XStep;
                        y1 = j * pattern.YStep;

                        matrix1.TransformPoint(ref x1, ref y1);


                        imageItemX = (Int32)(x1 + x0 + 0.5) - extent.X1;
                        // Uses the tile's Width and Height here, where the fast path uses its
                        // Bounds.
                        if (imageItemX + pattern.Tile.Width >= 0 && imageItemX < extent.Width)
                        {
                            imageItemY = (Int32)(y1 + y0 + 0.5) - extent.Y1;
                            if (imageItemY + pattern.Tile.Height >= 0 && imageItemY < extent.Height)
                            {
                                if (imageItemX < 0)
                                {
                                    copyX = -imageItemX;
                                    offsetX = 0;
                                    copyWidth = pattern.Tile.Width + imageItemX;
                                }
                                else
                                {
                                    copyX = 0;
                                    offsetX = imageItemX;
                                    copyWidth = pattern.Tile.Width;
                                }
                                if (offsetX + copyWidth > extent.Width)
                                    copyWidth = extent.Width - offsetX;
                                if (imageItemY < 0)
                                {
                                    copyY = -imageItemY;
                                    offsetY = 0;
                                    copyHeight = pattern.Tile.Height - copyY;
                                } 
                                else
                                {
                                    copyY = 0;
                                    offsetY = imageItemY;
                                    copyHeight = pattern.Tile.Height;
                                }
                                if (offsetY + copyHeight > extent.Height)
                                    copyHeight = extent.Height - offsetY;
                                tileRenderer.ResolveDisk(image, copyX, copyY, copyWidth, copyHeight, offsetX, offsetY, null, 0);
                            }
                        }
                    }
                }
            }
            // Opacity reaches the result by adjusting the state's clip mask before the composite;
            // 0.5 gives 128.
            if (mask != null)
                mask.Adjust((byte)(255.0 * opacity + 0.5));
            // Draws the filled temporary surface at the clip box corner through that mask.
            this.ResolveDisk(renderer, 0, 0, renderer.Width, renderer.Height, extent.X1, extent.Y1, mask, 0);
        }

        /// <summary>
        /// Tiles a pattern the same way as AddWindow, except for the two steps noted below.
        /// </summary>
        internal void FreeServer(GraphicPattern pattern, double opacity)
        {
            TreeNodeInvoker node = this.states.Peek();
            if (node.firstNode.syncObjectHandle.Width == 0 || node.firstNode.syncObjectHandle.Height == 0)
                return;
            BoundingBox extent = node.firstNode.syncObjectHandle;

            PdfRenderingSurface image = pattern.Tile;

            PdfMatrix matrix1 = new PdfMatrix(this.patternTransform);
            matrix1.Multiply(pattern.Matrix);

            bool dim;
            var ds = pattern.Bbox[0] == 0;
            var ds1 = pattern.Bbox[1] == 0;
            var ds2 = pattern.Bbox[2] == pattern.XStep;
            var ds3 = pattern.Bbox[3] == pattern.YStep;
            if (ds && ds1 && ds2 && ds3)
                if (!matrix1.IsScaled())
                    dim = matrix1.Is90Rotated();
                else
                    dim = true;
            else
                dim = false;

            var dimensions = matrix1.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            var r1 = dimensions[2] - dimensions[0];
            var r2 = dimensions[3] - dimensions[1];
            Int32 width = (Int32)r1;
            Int32 height = (Int32)r2;
            if (width == 0)
                width = 1;
            if (height == 0)
                height = 1;

            PdfMatrix matrix2 = new PdfMatrix(matrix1);
            matrix2.Invert();

            // The clip area is mapped into pattern space from the device origin (0,0) to the box's
            // far corner, not from the box's own corner, so the tile range can reach further left
            // and up than the box.
            var border = matrix2.TransformRectangle(0, 0, extent.X2, extent.Y2);
            Int32 startX = (Int32)System.Math.Floor((border[0] - pattern.Bbox[2]) / pattern.XStep);
            Int32 endX = (Int32)System.Math.Ceiling((border[2] - pattern.Bbox[0]) / pattern.XStep);
            Int32 startY = (Int32)System.Math.Floor((border[1] - pattern.Bbox[3]) / pattern.YStep);
            Int32 endY = (Int32)System.Math.Ceiling((border[3] - pattern.Bbox[1]) / pattern.YStep);

            if (dim)
            {
                Int32 pictureTile = (Int32)(matrix1.TX + 0.5);
                Int32 imageTile = (Int32)(matrix1.TY + 0.5);

                Int32 t;
                t = (extent.X1 - pictureTile) / width;
                if (extent.X1 < pictureTile)
                    t--;
                if (t < startX)
                    startX = t;
                t = (extent.X2 - pictureTile) / width;
                if (extent.X2 <= pictureTile)
                    t--;
                if (t > endX)
                    endX = t;

                t = (extent.Y1 - imageTile) / height;
                if (extent.Y1 < imageTile)
                    t--;
                if (t < startY)
                    startY = t;
                t = (extent.Y2 - imageTile) / height;
                if (extent.Y2 <= imageTile)
                    t--;
                if (t > endY)
                    endY = t;
            }
            Double x0 = dimensions[0] - matrix1.TX;
            Double y0 = dimensions[1] - matrix1.TY;
            PdfRenderingSurface renderer = this.surface.CreateCompatibleSurface(0, 0, extent.Width, extent.Height);
            SolutionInvoker tileRenderer = new SolutionInvoker(renderer, this.renderOption, this.surfaceOption, this.filler.syncObjectHandle);
            if (pattern.ArgbFill != 0)
            {
                image.SetColorForOpaquePixels(pattern.ArgbFill);
            }
            // This first-tile check uses the absolute device position rather than the position
            // relative to the clip box corner.
            Int32 imageItemX = (Int32)((matrix1.TX + startX * r1) + 0.5);
            if (imageItemX > 0)
                startX--;
            Int32 imageItemY = (Int32)((matrix1.TY + startY * r2) + 0.5);
            if (imageItemY > 0)
                startY--;
            Int32 copyX, copyY;
            Int32 offsetX, offsetY;
            Int32 copyWidth, copyHeight;
            IMaskRenderingSurface mask = node.firstNode.firstNode;

            if (dim)  // width and height is preserved
            {
                for (Int32 i = startX; i <= endX; i++)
                {
                    // Inside the loops, positions are again measured from the clip box corner.
                    imageItemX = (Int32)((matrix1.TX + i * r1) + 0.5) - extent.X1;
                    if (imageItemX + pattern.Tile.Bounds.Width >= 0 && imageItemX < extent.Width)
                    {
                        if (imageItemX < 0)
                        {
                            copyX = -imageItemX;
                            offsetX = 0;
                            copyWidth = pattern.Tile.Bounds.Width + imageItemX;
                        }
                        else
                        {
                            copyX = 0;
                            offsetX = imageItemX;
                            copyWidth = pattern.Tile.Bounds.Width;
                        }
                        if (offsetX + copyWidth > extent.Width)
                            copyWidth = extent.Width - offsetX;
                        for (Int32 j = startY; j <= endY; j++)
                        {
                            imageItemY = (Int32)((matrix1.TY + j * r2) + 0.5) - extent.Y1;
                            if (imageItemY + pattern.Tile.Bounds.Height >= 0 && imageItemY < extent.Height)
                            {
                                if (imageItemY < 0)
                                {
                                    copyY = -imageItemY;
                                    offsetY = 0;
                                    copyHeight = pattern.Tile.Bounds.Height - copyY;
                                }
                                else
                                {
                                    copyY = 0;
                                    offsetY = imageItemY;
                                    copyHeight = pattern.Tile.Bounds.Height;
                                }
                                if (offsetY + copyHeight > extent.Height)
                                    copyHeight = extent.Height - offsetY;
                                tileRenderer.ResolveDisk(image, copyX, copyY, copyWidth, copyHeight, offsetX, offsetY, null, 0);
                            }
                        }
                    }
                }
            }
            else // general transform
            {
                Double x1, y1;
                for (Int32 i = startX; i <= endX; i++)
                {
                    for (Int32 j = startY; j <= endY; j++)
                    {
                        x1 = i * pattern.XStep;
                        y1 = j * pattern.YStep;

                        matrix1.TransformPoint(ref x1, ref y1);


                        imageItemX = (Int32)(x1 + x0 + 0.5) - extent.X1;
                        if (imageItemX + pattern.Tile.Width >= 0 && imageItemX < extent.Width)
                        {
                            imageItemY = (Int32)(y1 + y0 + 0.5) - extent.Y1;
                            if (imageItemY + pattern.Tile.Height >= 0 && imageItemY < extent.Height)
                            {
                                if (imageItemX < 0)
                                {
                                    copyX = -imageItemX;
                                    offsetX = 0;
                                    copyWidth = pattern.Tile.Width + imageItemX;
                                }
                                else
                                {
                                    copyX = 0;
                                    offsetX = imageItemX;
                                    copyWidth = pattern.Tile.Width;
                                }
                                if (offsetX + copyWidth > extent.Width)
                                    copyWidth = extent.Width - offsetX;
                                if (imageItemY < 0)
                                {
                                    copyY = -imageItemY;
                                    offsetY = 0;
                                    copyHeight = pattern.Tile.Height - copyY;
                                }
                                else
                                {
                                    copyY = 0;
                                    offsetY = imageItemY;
                                    copyHeight = pattern.Tile.Height;
                                }
                                if (offsetY + copyHeight > extent.Height)
                                    copyHeight = extent.Height - offsetY;
                                tileRenderer.ResolveDisk(image, copyX, copyY, copyWidth, copyHeight, offsetX, offsetY, null, 0);
                            }
                        }
                    }
                }
            }
            // Opacity handling and the final composite match AddWindow.
            if (mask != null)
                mask.Adjust((byte)(255.0 * opacity + 0.5));
            this.ResolveDisk(renderer, 0, 0, renderer.Width, renderer.Height, extent.X1, extent.Y1, mask, 0);
        }
    }
}
