/*
 * Rasterizes fills, strokes, clip paths, images and tiling patterns onto a PdfRenderingSurface,
 * keeping a stack of SolutionContext entries whose top entry supplies the clip box, clip mask and
 * blend operator for every draw. Each draw empties the shared edge, point and segment stores,
 * flattens a path through pathFlattener, limits rasterizer to the top group's outputAvailable box,
 * fills in fillSettings and hands the coverage to spanRenderer. The image methods pick a sampling
 * StreamAttribute and all finish in EditStore. The pattern methods tile into a scratch surface
 * through a nested GroupInvoker and then composite the result with CheckDatabase. AttachBitmap
 * rebuilds currentMatrix from baseMatrix, so it must follow any ViewMemory call and come before
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using System.Drawing;
using System.Drawing.Imaging;
using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// One instance drives one target surface; ListPlugin and CleanDatabase build a second instance
    /// for their scratch surface instead of reusing this instance's stack and stores.
    /// </summary>
    internal class GroupInvoker
    {
        /// <summary>
        /// Passed to surface.ListAssistant for every fill, image and copy to pick the
        /// DomainService, and handed on to the nested tiling instance.
        /// </summary>
        int rendererKind;
        /// <summary>
        /// Used to clear the target surface in the constructor and each newly allocated group
        /// surface in ListBitmap, and handed on to the nested tiling instance.
        /// </summary>
        int clearValue;
        /// <summary>
        /// Read and written only through IncreaseWindow; no drawing method here looks at it.
        /// </summary>
        object userData;
        /// <summary>
        /// Rebuilt by AttachBitmap. Fills, strokes, images and DisablePane all read it, so it must
        /// be set before those calls.
        /// </summary>
        MivaFen.Graphics.PdfMatrix currentMatrix = new MivaFen.Graphics.PdfMatrix();
        /// <summary>
        /// Replaced by ViewMemory and read by AttachBitmap; a later ViewMemory call has no effect
        /// on currentMatrix until AttachBitmap runs again.
        /// </summary>
        MivaFen.Graphics.PdfMatrix baseMatrix = new MivaFen.Graphics.PdfMatrix();
        /// <summary>
        /// Starting matrix for pattern placement, set by TestForm and combined with each pattern's
        /// own matrix in ListPlugin and CleanDatabase.
        /// </summary>
        MivaFen.Graphics.PdfMatrix patternBaseMatrix = new MivaFen.Graphics.PdfMatrix();
        /// <summary>
        /// The constructor pushes a root entry and PublishServer never pops below one entry, so the
        /// Peek calls in this class always find a top entry.
        /// </summary>
        System.Collections.Generic.Stack<SolutionContext> stateStack = new System.Collections.Generic.Stack<SolutionContext>();
        /// <summary>
        /// Indexed by the integer value of the top state's PdfBlendMode, so that value must fall in
        /// 0 to 15. Indices 0 and 12 to 15 each hold a separate ControlScope instance.
        /// </summary>
        NetworkType[] blendOperators = new NetworkType[16];
        /// <summary>
        /// A single object reused by every draw. windowDisposed and reason are overwritten on each
        /// call, and rootReason is put back to false after the calls that set it, so one draw's
        /// antialias flag does not carry over to the next.
        /// </summary>
        ControlAttribute fillSettings = new ControlAttribute();
        /// <summary>
        /// Reused for every draw; when the top group has a mask it is reloaded with ViewImage
        /// before fillSettings.reason points at it.
        /// </summary>
        ClientQueue clipMask = new ClientQueue();
        /// <summary>
        /// Feeds edgeBuilder and is emptied with SplitRegistry at the start of every path or image
        /// draw.
        /// </summary>
        PluginProvider edgeStore = new PluginProvider();
        MenuItemProvider edgeBuilder;
        /// <summary>
        /// Backing store for pathFlattener, emptied at the start of every draw together with the
        /// edge and segment stores.
        /// </summary>
        ProcessContext pointStore = new ProcessContext();
        /// <summary>
        /// Receives the flattened segments from pathFlattener; it is emptied before each flatten.
        /// </summary>
        ResourceStack segmentStore = new ResourceStack();
        TextFileConverter pathFlattener;
        SymbolEditor rasterizer;
        ControlFactory spanRenderer;
        /// <summary>
        /// PublishServer returns released group surfaces here with InsertDisk, and ListBitmap asks
        /// it for one of the needed size before allocating a new one.
        /// </summary>
        AssistantService surfacePool = new AssistantService();
        MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface;
        /// <summary>
        /// Caller-owned slot; the getter and setter only move the value in and out of userData.
        /// </summary>
        internal object IncreaseWindow
        {
            get { return userData; }
            set { userData = value; }
        }
        /// <summary>
        /// Hands out the baseMatrix field itself, not a new matrix.
        /// </summary>
        internal MivaFen.Graphics.PdfMatrix SelectAction
        {
            get { return baseMatrix; }
        }

        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface RegisterBookmark
        {
            get { return surface; }
        }
        /// <summary>
        /// Returns the mask of the top state's group, which can be null; the draw methods test for
        /// null before loading it into clipMask.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface SortPlugin()
        {
            return stateStack.Peek().lastId.lastId;
        }
        /// <summary>
        /// Wires the pipeline as edgeStore to edgeBuilder to rasterizer and pointStore to
        /// pathFlattener, then clears the surface and pushes the root state, whose group boxes both
        /// cover surface.Bounds. The lookup table goes only to spanRenderer; ListPlugin later
        /// passes spanRenderer.outputAvailable to its nested instance.
        /// </summary>
        internal GroupInvoker(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int rendererKind, int clearValue, int[] lookupTable)
        {
            this.surface = surface;
            this.rendererKind = rendererKind;
            this.clearValue = clearValue;
            this.edgeBuilder = new MenuItemProvider(this.edgeStore);
            this.pathFlattener = new TextFileConverter(1.0, this.pointStore);
            this.rasterizer = new SymbolEditor(this.edgeBuilder);
            this.spanRenderer = new ControlFactory(lookupTable);

            // The surface is cleared before the root state exists, so it starts from clearValue no
            // matter what it held before.
            surface.ClearCommand(clearValue);
            DockingPaneToken rootGroup = new DockingPaneToken();
            // Both boxes start as the full surface; the draw methods clip the rasterizer to
            // outputAvailable, so the root state lets drawing reach every pixel of the surface.
            rootGroup.handlerSet = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
            rootGroup.outputAvailable = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);

            SolutionContext rootState = new SolutionContext();
            rootState.lastId = rootGroup;
            // This root entry is the one PublishServer refuses to pop.
            this.stateStack.Push(rootState);

            // The slot number matches the integer value of a PdfBlendMode, because the draw
            // methods look up blendOperators[(int)state.lastFilter].
            this.blendOperators[0] = new ControlScope();
            this.blendOperators[1] = new FormTable();
            this.blendOperators[2] = new QueueSettings();
            this.blendOperators[3] = new MethodQueue();
            this.blendOperators[4] = new ComponentManager();
            this.blendOperators[5] = new MenuResolver();
            this.blendOperators[6] = new AddinConverter();
            this.blendOperators[7] = new ConnectionAttribute();
            this.blendOperators[8] = new MenuList();
            this.blendOperators[9] = new TreeNode();
            this.blendOperators[10] = new PluginTable();
            this.blendOperators[11] = new DomainFactory();
            this.blendOperators[12] = new ControlScope();
            this.blendOperators[13] = new ControlScope();
            this.blendOperators[14] = new ControlScope();
            this.blendOperators[15] = new ControlScope();
        }
        /// <summary>
        /// Starts from baseMatrix on every call, so repeated calls replace currentMatrix rather
        /// than stacking on top of each other. The matrix is updated in place, so the currentMatrix
        /// object stays the same.
        /// </summary>
        internal void AttachBitmap(MivaFen.Graphics.PdfMatrix matrix)
        {
            this.currentMatrix.UpdateFrom(this.baseMatrix);
            this.currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Only baseMatrix changes here; currentMatrix keeps its old value until the next
        /// AttachBitmap.
        /// </summary>
        internal void ViewMemory(MivaFen.Graphics.PdfMatrix matrix)
        {
            this.baseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
        }
        /// <summary>
        /// Only ListPlugin and CleanDatabase read patternBaseMatrix; the path and image methods use
        /// currentMatrix.
        /// </summary>
        internal void TestForm(MivaFen.Graphics.PdfMatrix matrix)
        {
            this.patternBaseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the top group's outputAvailable box as origin plus size, for example a box from
        /// (10,20) to (110,70) comes back as x=10, y=20, width=100, height=50.
        /// </summary>
        internal void PublishStub(ref int x, ref int y, ref int width, ref int height)
        {
            SolutionContext state = this.stateStack.Peek();
            x = state.lastId.outputAvailable.X1;
            y = state.lastId.outputAvailable.Y1;
            width = state.lastId.outputAvailable.Width;
            height = state.lastId.outputAvailable.Height;
        }

        /// <summary>
        /// Clears the whole target surface to one RGBA value, ignoring the state stack, its clip
        /// box and its mask.
        /// </summary>
        internal void AllocateBuilder(byte red, byte green, byte blue, byte alpha)
        {
            this.surface.Clear(red, green, blue, alpha);
        }

        /// <summary>
        /// Pushes a new state built from the current top and tags it with groupName, so a later
        /// PublishServer(groupName) can pop back through it. A null name gives an untagged entry
        /// that only an unnamed PublishServer or a name search that runs down to the root removes.
        /// </summary>
        internal void DisposeEditor(string groupName)
        {
            SolutionContext state;

            state = new SolutionContext(this.stateStack.Peek());
            state.outputAvailable = groupName;

            this.stateStack.Push(state);
        }

        /// <summary>
        /// Sets the blend mode on the top state only, so popping that state brings back the mode of
        /// the one below.
        /// </summary>
        internal void SearchServer(MivaFen.Graphics.PdfBlendMode blendMode)
        {
            this.stateStack.Peek().lastFilter = blendMode;
        }

        internal MivaFen.Graphics.PdfBlendMode CloneComponent()
        {
            return this.stateStack.Peek().lastFilter;
        }

        /// <summary>
        /// Pops states but never the root. With a name it pops until it has removed the entry
        /// carrying that name. For example, with [root, A, B, C] and name "A" it pops C, B and A
        /// and leaves [root]. With a name that is not present, every entry above the root is
        /// popped. With null it pops exactly one entry.
        /// </summary>
        internal void PublishServer(string groupName)
        {
            if (this.stateStack.Count > 1)
            {
                SolutionContext state;

                if (groupName != null)
                {
                    state = stateStack.Pop();

                    while (state.outputAvailable != groupName && stateStack.Count > 1)
                    {
                        state = stateStack.Pop();
                    }
                }
                else
                {
                    state = stateStack.Pop();
                }

                // Only the last popped state's group surface is checked. It is cleared and
                // returned to the pool when no state is left above the root, or when the new top
                // group refers to a different surface. If the new top group refers to the same
                // surface, that surface is still in use and is kept.
                if (state.lastId.lastFilter != null)
                {
                    if (stateStack.Count == 1 || state.lastId.lastFilter != stateStack.Peek().lastId.lastFilter)
                    {
                        (state.lastId.lastFilter as PdfRenderingSurface).Clear(0);
                        this.surfacePool.InsertDisk(state.lastId.lastFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path. The path is flattened in its own coordinates and currentMatrix is
        /// applied while the stroke outline is built, with the antialias flag passed to the
        /// rasterizer rather than through fillSettings.rootReason.
        /// </summary>
        internal void FormatProcess(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, bool antialias, byte[] color)
        {
            // All three stores and the rasterizer are reset first, because they are shared by
            // every draw and still hold the previous path's data.
            this.edgeStore.SplitRegistry();
            this.pointStore.SplitRegistry();
            this.segmentStore.SplitRegistry();
            this.rasterizer.RegisterBookmark();

            // Clamped to at least 1.0 before being passed to ResolveNode, so a shrinking matrix
            // never lowers the value below its identity setting. For example, an expansion of 0.5
            // becomes 1.0 and an expansion of 3.0 stays 3.0.
            double expansion = this.currentMatrix.Expansion;

            if (expansion < 1.0)
            {
                expansion = 1.0;
            }

            this.pathFlattener.ResolveNode(expansion);
            // The false argument and the missing matrix mean points stay untransformed here;
            // DisablePane applies currentMatrix afterwards.
            this.pathFlattener.ViewMemory(path.Start, false, this.segmentStore);

            SolutionContext state = this.stateStack.Peek();

            // Limits rasterization to the top group's outputAvailable box, so nothing outside the
            // current clip box gets coverage.
            this.rasterizer.SortPlugin(state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.X2, state.lastId.outputAvailable.Y2);
            this.rasterizer.DisablePane(this.pathFlattener, stroke, this.currentMatrix, 1.0, false, antialias);

            // color is read as red, green, blue, alpha and packed as 0xAARRGGBB. For example {255,
            // 0, 0, 128} gives 0x80FF0000, which is a negative int because the alpha bit lands in
            // the sign bit.
            int argb = (color[3] << 24) |
                (color[0] << 16) |
                (color[1] << 8) |
                color[2];

            // The DomainService is fetched per draw for rendererKind, and ReduceProcess turns the
            // packed colour into the value stored on fillSettings.
            DomainService domainService = this.surface.ListAssistant(this.rendererKind);
            this.fillSettings.windowDisposed = domainService.ReduceProcess(argb);
            // The blend operator comes from the top state's blend mode, which SearchServer sets.
            domainService.parentCancel = this.blendOperators[(int)state.lastFilter];
            // When the top group has a mask, it is loaded into clipMask over the group's box and
            // attached to fillSettings; otherwise reason is cleared so a mask from an earlier draw
            // is not reused.
            if (state.lastId.lastId != null)
            {
                this.clipMask.ViewImage(state.lastId.lastId, state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.Width, state.lastId.outputAvailable.Height);
                this.fillSettings.reason = this.clipMask;
            }
            else
            {
                this.fillSettings.reason = null;
            }

            this.spanRenderer.OrderCondition(this.rasterizer, this.fillSettings, domainService, false);
        }

        /// <summary>
        /// Fills a path. Unlike FormatProcess, currentMatrix is applied while flattening, and the
        /// fill rule comes from fillMode.
        /// </summary>
        internal void ListAssistant(MivaFen.Rendering.Core.GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            this.edgeStore.SplitRegistry();
            this.pointStore.SplitRegistry();
            this.segmentStore.SplitRegistry();
            this.rasterizer.RegisterBookmark();

            this.pathFlattener.ResolveNode(1.0);
            // The true argument together with currentMatrix puts the flattened points straight
            // into device space, so no matrix is given to the rasterizer later.
            this.pathFlattener.AttachBitmap(path.Start, this.currentMatrix, true, this.segmentStore);

            SolutionContext state = this.stateStack.Peek();

            this.rasterizer.SortPlugin(state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.X2, state.lastId.outputAvailable.Y2);
            // CloneComponent takes the flattened outline as the fill source, and SelectAction then
            // sets the fill rule it is rasterized with.
            this.rasterizer.CloneComponent(this.pathFlattener, 0);
            this.rasterizer.SelectAction(fillMode);

            int argb = (color[3] << 24) |
                (color[0] << 16) |
                (color[1] << 8) |
                color[2];

            DomainService domainService = this.surface.ListAssistant(this.rendererKind);
            this.fillSettings.windowDisposed = domainService.ReduceProcess(argb);
            // Antialiasing for fills is passed through fillSettings.rootReason and put back to
            // false after rendering, so a following stroke or copy does not inherit it.
            this.fillSettings.rootReason = antialias;

            domainService.parentCancel = this.blendOperators[(int)state.lastFilter];
            if (state.lastId.lastId != null)
            {
                this.clipMask.ViewImage(state.lastId.lastId, state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.Width, state.lastId.outputAvailable.Height);
                this.fillSettings.reason = this.clipMask;
            }
            else
            {
                this.fillSettings.reason = null;
            }

            this.spanRenderer.OrderCondition(this.rasterizer, this.fillSettings, domainService, false);
            this.fillSettings.rootReason = false;
        }

        /// <summary>
        /// Turns a fill or stroke path into a clip group: its coverage is rendered into a group
        /// surface sized to the path's extent, and DetachProcess hands that surface and its box to
        /// the top group. A non-null stroke selects stroking, otherwise fillMode is used.
        /// </summary>
        internal void ListBitmap(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, PdfFillMode fillMode, bool ignoreClip)
        {
            this.edgeStore.SplitRegistry();
            this.pointStore.SplitRegistry();
            this.segmentStore.SplitRegistry();
            this.rasterizer.RegisterBookmark();

            this.pathFlattener.ResolveNode(1.0);

            // A stroke is flattened with an identity matrix and currentMatrix is applied later by
            // DisablePane. A fill is flattened straight into device space, as in ListAssistant.
            if (stroke != null)
            {
                this.pathFlattener.AttachBitmap(path.Start, new PdfMatrix(), false, this.segmentStore);
            }
            else
            {
                this.pathFlattener.AttachBitmap(path.Start, this.currentMatrix, true, this.segmentStore);
            }

            SolutionContext state = this.stateStack.Peek();

            // When the top group's parentCancel flag and ignoreClip are both set, the rasterizer
            // gets a ±999999 box, so the path is not cut to the current clip box.
            if (state.lastId.parentCancel && ignoreClip)
            {
                this.rasterizer.SortPlugin(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                this.rasterizer.SortPlugin(state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.X2, state.lastId.outputAvailable.Y2);
            }

            if (stroke != null)
            {
                // Uses M11 as the width factor, and M12 when M11 is below 0.0001 (this includes
                // negative M11). For example, a matrix with M11 = 0 and M12 = 2 gives 2.0.
                double groupWidth = (double)this.currentMatrix.M11;

                if (groupWidth < 0.0001)
                {
                    groupWidth = (double)this.currentMatrix.M12;
                }

                this.rasterizer.DisablePane(this.pathFlattener, stroke, this.currentMatrix, groupWidth, false, false);
            }
            else
            {
                this.rasterizer.CloneComponent(this.pathFlattener, 0);
                this.rasterizer.SelectAction(fillMode);
            }

            IMaskRenderingSurface group = null;

            // When CloseDirectory is true, the box comes from the rasterizer's reported extent,
            // with 1 added to the maximum sides so X2 and Y2 lie one past the reported values.
            // Otherwise the box is empty, and no group surface is created below.
            MivaFen.Rendering.Core.BoundingBox newGroupBounds = this.rasterizer.userDataHeader.CloseDirectory ?
                new MivaFen.Rendering.Core.BoundingBox(this.rasterizer.userDataHeader.previousFilter,
                this.rasterizer.userDataHeader.parentCancel,
                this.rasterizer.userDataHeader.parentTimer + 1,
                this.rasterizer.userDataHeader.rootReason + 1) : new MivaFen.Rendering.Core.BoundingBox();

            // Only the right and bottom sides are cut to the parent group's box, and only when the
            // clip box is not lifted.
            if (!(state.lastId.parentCancel && ignoreClip))
            {
                if (newGroupBounds.X2 > state.lastId.outputAvailable.X2)
                {
                    newGroupBounds.X2 = state.lastId.outputAvailable.X2;
                }

                if (newGroupBounds.Y2 > state.lastId.outputAvailable.Y2)
                {
                    newGroupBounds.Y2 = state.lastId.outputAvailable.Y2;
                }
            }

            // A zero or inverted box skips allocation and rendering, so group stays null but
            // DetachProcess is still called with it.
            if (newGroupBounds.X2 > newGroupBounds.X1 && newGroupBounds.Y2 > newGroupBounds.Y1)
            {
                // A pooled surface of the requested size is tried first. On a miss, a new surface
                // is allocated from the target and cleared to clearValue; on a hit, its size
                // fields and MaskBounds are reset to the new box.
                group = this.surfacePool.OrderCondition(newGroupBounds.Width, newGroupBounds.Height);

                if (group == null)
                {
                    group = this.surface.AllocateBuilder(newGroupBounds.X1, newGroupBounds.Y1, newGroupBounds.Width, newGroupBounds.Height);
                    ((PdfRenderingSurface)group).ClearCommand(this.clearValue);
                }
                else
                {
                    ((PdfRenderingSurface)group).parentTimer = newGroupBounds.Width;
                    ((PdfRenderingSurface)group).rootReason = newGroupBounds.Height;
                    group.MaskBounds.X1 = newGroupBounds.X1;
                    group.MaskBounds.Y1 = newGroupBounds.Y1;
                    group.MaskBounds.X2 = newGroupBounds.X2;
                    group.MaskBounds.Y2 = newGroupBounds.Y2;
                }

                // Coverage is rendered into the group's mask renderer, not into the target
                // surface.
                DomainService domainService = group.GetMaskRenderer() as DomainService;

                if (state.lastId.lastId != null)
                {
                    // This is the same condition as the one that lifted the clip box: the parent
                    // mask is applied only when the clip is kept.
                    if (!state.lastId.parentCancel || !ignoreClip)
                    {
                        this.clipMask.ViewImage(state.lastId.lastId, state.lastId.outputAvailable.X1, state.lastId.outputAvailable.Y1, state.lastId.outputAvailable.Width, state.lastId.outputAvailable.Height);
                        this.fillSettings.reason = this.clipMask;
                    }
                    else
                    {
                        this.fillSettings.reason = null;
                    }
                }
                else
                {
                    this.fillSettings.reason = null;
                }

                this.spanRenderer.OrderCondition(this.rasterizer, this.fillSettings, domainService, false);
            }

            // The top group receives the new surface (or null) together with the box and
            // ignoreClip.
            state.lastId.DetachProcess(group, newGroupBounds, ignoreClip);
        }

        /// <summary>
        /// Clips to an integer rectangle. The box (x, y, x+width, y+height) is intersected with the
        /// top group's box; for example x=10, y=20, width=100, height=50 gives (10,20,110,70)
        /// before the intersection.
        /// </summary>
        internal void UnregisterAddin(int x, int y, int width, int height)
        {
            SolutionContext current = this.stateStack.Peek();
            MivaFen.Rendering.Core.BoundingBox groupBounds;

            groupBounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
            groupBounds = MivaFen.Rendering.Core.BoundingBox.Intersect(groupBounds, current.lastId.outputAvailable);

            IMaskRenderingSurface group = null;

            // A group surface is cut out only when the top group holds one; otherwise null is
            // passed on with the box.
            if (current.lastId.lastFilter != null)
            {
                group = current.lastId.lastFilter.Extract(groupBounds);
            }

            current.lastId.DetachProcess(group, groupBounds, false);
        }

        /// <summary>
        /// Passes a caller-made mask surface to the top group's ViewImage.
        /// </summary>
        internal void ReduceSelection(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask)
        {
            this.stateStack.Peek().lastId.ViewImage(mask);
        }

        /// <summary>
        /// Draws an image through a sampling buffer. Each buffer gets the inverse of currentMatrix
        /// combined with a scale of 1/width and 1/height of its image, then the unit square is
        /// filled and spanRenderer samples colorBuffer for every covered pixel.
        /// </summary>
        internal void EditStore(StreamAttribute colorBuffer, StreamAttribute alphaBuffer, bool antialias)
        {
            MivaFen.Graphics.PdfMatrix imageMatrix;

            imageMatrix = new MivaFen.Graphics.PdfMatrix(this.currentMatrix);
            // Scaling by 1/width and 1/height ties image pixel positions to the unit square that
            // currentMatrix places; the inverse then takes device positions back to image
            // positions. For a 200×100 image the factors are 0.005 and 0.01.
            imageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / colorBuffer.UnregisterAddin.Width, 1.0 / colorBuffer.UnregisterAddin.Height));
            imageMatrix.Invert();
            colorBuffer.ListBitmap = new MethodOptions(imageMatrix);

            // The alpha buffer gets its own matrix from its own image size, since the mask can
            // differ in size from the colour image; ListAssistant is called on it only after that
            // matrix is set.
            if (alphaBuffer != null)
            {
                imageMatrix = new MivaFen.Graphics.PdfMatrix(this.currentMatrix);
                imageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / alphaBuffer.UnregisterAddin.Width, 1.0 / alphaBuffer.UnregisterAddin.Height));
                imageMatrix.Invert();
                alphaBuffer.ListBitmap = new MethodOptions(imageMatrix);

                alphaBuffer.ListAssistant();
            }

            // The stores are reset only after the sampling matrices are set and before the unit
            // square outline is built.
            this.edgeStore.SplitRegistry();
            this.pointStore.SplitRegistry();
            this.segmentStore.SplitRegistry();
            this.rasterizer.RegisterBookmark();

            this.pathFlattener.ResolveNode(1.0);

            MivaFen.Rendering.Core.GraphicPath background;

            // A closed unit square from (0,0) to (1,1); flattened with currentMatrix, it becomes
            // the image's outline on the device.
            background = new MivaFen.Rendering.Core.GraphicPath();
            background.SelectProject(0.0, 0.0);
            background.IncreaseWindow(1.0, 0.0);
            background.IncreaseWindow(1.0, 1.0);
            background.IncreaseWindow(0.0, 1.0);
            background.ClearCommand();

            this.pathFlattener.AttachBitmap(background.Start, this.currentMatrix, false, this.segmentStore);

            SolutionContext current = this.stateStack.Peek();

            this.rasterizer.SortPlugin(current.lastId.outputAvailable.X1, current.lastId.outputAvailable.Y1, current.lastId.outputAvailable.X2, current.lastId.outputAvailable.Y2);
            // No SelectAction call follows here; only the outline is passed to the rasterizer.
            this.rasterizer.CloneComponent(this.pathFlattener, 0);

            DomainService domainService = this.surface.ListAssistant(this.rendererKind);
            // The fill colour is 0, because the pixel colours come from colorBuffer through
            // InsertDisk.
            this.fillSettings.windowDisposed = domainService.ReduceProcess(0);
            domainService.parentCancel = this.blendOperators[(int)current.lastFilter];
            if (current.lastId.lastId != null)
            {
                this.clipMask.ViewImage(current.lastId.lastId, current.lastId.outputAvailable.X1, current.lastId.outputAvailable.Y1, current.lastId.outputAvailable.Width, current.lastId.outputAvailable.Height);
                this.fillSettings.reason = this.clipMask;
            }
            else
            {
                this.fillSettings.reason = null;
            }

            // For a 1×1 target with the EmulatorType buffer, every RGB triple of the first image
            // strip is replaced in place by the truncated average of all triples. For example,
            // (10,20,30) and (30,40,50) both become (20,30,40).
            if (this.surface.Width == 1)
            {
                if (this.surface.Height == 1)
                {
                    if (colorBuffer is EmulatorType)
                    {
                        byte[] imageColorData = (colorBuffer.UnregisterAddin.ImageStream as PdfImageStream).Strips[0];

                        int red = 0, green = 0, blue = 0;

                        // The strip is walked as packed 3-byte triples, and the sums are held in
                        // int before the division.
                        for (int i = 0; i < imageColorData.Length; i += 3)
                        {
                            red += imageColorData[i];
                            green += imageColorData[i + 1];
                            blue += imageColorData[i + 2];
                        }

                        red /= imageColorData.Length / 3;
                        green /= imageColorData.Length / 3;
                        blue /= imageColorData.Length / 3;
                        for (int i = 0; i < imageColorData.Length; i += 3)
                        {
                            imageColorData[i] = (byte)red;
                            imageColorData[i + 1] = (byte)green;
                            imageColorData[i + 2] = (byte)blue;
                        }
                    }
                }
            }

            // The antialias flag goes through rootReason only for this call and is reset
            // afterwards, as in ListAssistant.
            this.fillSettings.rootReason = antialias;

            this.spanRenderer.InsertDisk(this.rasterizer, this.fillSettings, domainService, colorBuffer);
            this.fillSettings.rootReason = false;
        }

        /// <summary>
        /// Measures how large the unit square becomes on the device: width is the length of the
        /// mapped (0,0)–(1,0) edge and height the length of the mapped (1,0)–(1,1) edge, each
        /// rounded to the nearest integer. A pure scale of 300 by 150 gives 300 and 150, and a 90°
        /// rotation gives the same lengths.
        /// </summary>
        private void DisablePane(out int width, out int height)
        {
            double originX, originY;
            this.currentMatrix.TransformPoint(0, 0, out originX, out originY);

            double cornerX, cornerY;
            this.currentMatrix.TransformPoint(1, 0, out cornerX, out cornerY);

            double farX, farY;
            this.currentMatrix.TransformPoint(1, 1, out farX, out farY);

            width = (int)(Math.Sqrt((cornerX - originX) * (cornerX - originX) + (cornerY - originY) * (cornerY - originY)) + 0.5);
            height = (int)(Math.Sqrt((farX - cornerX) * (farX - cornerX) + (farY - cornerY) * (farY - cornerY)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The scaling mode comes from the downscaling option when the drawn
        /// size is no larger than the image on both axes, and from the upscaling option otherwise;
        /// for example a 400×300 image drawn at 200×150 downscales, while drawn at 500×150 it
        /// upscales.
        /// </summary>
        internal void BuildStream(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int optimalDrawWidth, optimalDrawHeight;

            this.DisablePane(out optimalDrawWidth, out optimalDrawHeight);

            StreamAttribute imageColorBuffer = null;

            PdfRendererImageScalingMode opaqueImageScalingMode = PdfRendererImageScalingMode.Bicubic;

            if (optimalDrawWidth <= image.Width && optimalDrawHeight <= image.Height)
            {
                opaqueImageScalingMode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                opaqueImageScalingMode = options.OpaqueImageUpscalingMode;
            }

            switch (opaqueImageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        // Opacity is rounded into a byte, for example 0.5 gives 127.5 + 0.5 = 128
                        // and 1.0 gives 255.
                        imageColorBuffer = new ProjectDesigner(image, null, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        imageColorBuffer = new EmulatorType(image, null, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        // The bicubic paths build a fresh ActivityDesigner on every call and set
                        // it up with ClearCommand before handing it to the buffer.
                        ActivityDesigner resampler = new ActivityDesigner();
                        resampler.ClearCommand(new AddinTree(), true);
                        imageColorBuffer = new NodeLayout(image, null, resampler, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
            }

            // Only the colour buffer is passed; EditStore skips the alpha branch when the second
            // argument is null.
            this.EditStore(imageColorBuffer, null, antialias);
        }

        /// <summary>
        /// Draws an image that carries a mask. An alpha buffer is built from the mask first, then a
        /// colour buffer is built with the transparent-image options. Opacity is applied to both
        /// buffers.
        /// </summary>
        internal void ChangeDevice(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int optimalDrawWidth, optimalDrawHeight;

            this.DisablePane(out optimalDrawWidth, out optimalDrawHeight);

            StreamAttribute imageColorBuffer = null;
            StreamAttribute imageAlphaBuffer = null;

            // Only masks of 1 or 8 bits per component get an alpha buffer; any other depth, or no
            // mask, leaves imageAlphaBuffer null.
            if (image.Mask != null)
            {
                int maskBitsPerComponent = (int)image.Mask.BitsPerComponent;

                switch (maskBitsPerComponent)
                {
                    case 1:
                        {
                            byte[] buffer;
                            // This fixed 8-byte table is passed to both 1-bit mask buffer types.
                            buffer = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                            // && binds tighter than ||, so the resampling buffer is chosen when
                            // the drawn size fits inside the mask on both axes, or whenever the
                            // mask asks for interpolation.
                            if (optimalDrawWidth <= image.Mask.Width && optimalDrawHeight <= image.Mask.Height || image.Mask.Interpolate)
                            {
                                ActivityDesigner resampler = new ActivityDesigner();
                                resampler.ClearCommand(new AddinTree(), true);
                                imageAlphaBuffer = new ConfigEventArgs(image.Mask, null, resampler, buffer, (byte)((opacity * 255.0) + 0.5));
                            }
                            else
                            {
                                imageAlphaBuffer = new EmulatorProvider(image.Mask, null, buffer, (byte)((opacity * 255.0) + 0.5));
                            }
                        }
                        break;
                    case 8:
                        {
                            if (optimalDrawWidth <= image.Mask.Width && optimalDrawHeight <= image.Mask.Height || image.Mask.Interpolate)
                            {
                                ActivityDesigner resampler = new ActivityDesigner();
                                resampler.ClearCommand(new AddinTree(), true);
                                imageAlphaBuffer = new AssemblyEventArgs(image.Mask, null, resampler, (byte)((opacity * 255.0) + 0.5));
                            }
                            else
                            {
                                imageAlphaBuffer = new ConnectionEditor(image.Mask, null, (byte)((opacity * 255.0) + 0.5));
                            }
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode transparentImageScalingMode = PdfRendererImageScalingMode.Bicubic;

            if (optimalDrawWidth <= image.Width && optimalDrawHeight <= image.Height)
            {
                transparentImageScalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                transparentImageScalingMode = options.TransparentImageUpscalingMode;
            }

            // The Bilinear and Bicubic colour buffers receive imageAlphaBuffer. The
            // NearestNeighbour buffer does not, and the mask reaches EditStore only as its second
            // argument.
            switch (transparentImageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        imageColorBuffer = new SymbolProvider(image, null, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        imageColorBuffer = new ServerStream(image, null, (byte)((opacity * 255.0) + 0.5), imageAlphaBuffer);
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActivityDesigner resampler = new ActivityDesigner();
                        resampler.ClearCommand(new AddinTree(), true);
                        imageColorBuffer = new TeltanexOptions(image, null, resampler, (byte)((opacity * 255.0) + 0.5), imageAlphaBuffer);
                    }
                    break;
            }

            this.EditStore(imageColorBuffer, imageAlphaBuffer, antialias);
        }

        /// <summary>
        /// Draws an image using the indexed-image scaling options, with the same downscale or
        /// upscale test as BuildStream. The NearestNeighbour and Bicubic buffer types are the ones
        /// ChangeDevice uses for 8-bit masks.
        /// </summary>
        internal void IncreaseCommand(MivaFen.Content.PdfVisualImage image, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int optimalDrawWidth, optimalDrawHeight;

            this.DisablePane(out optimalDrawWidth, out optimalDrawHeight);

            StreamAttribute imageColorBuffer = null;

            PdfRendererImageScalingMode opaqueImageScalingMode = PdfRendererImageScalingMode.Bicubic;

            if (optimalDrawWidth <= image.Width && optimalDrawHeight <= image.Height)
            {
                opaqueImageScalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                opaqueImageScalingMode = options.IndexedImageUpscalingMode;
            }

            switch (opaqueImageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        imageColorBuffer = new ConnectionEditor(image, null, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        imageColorBuffer = new AspectTree(image, null, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActivityDesigner resampler = new ActivityDesigner();
                        resampler.ClearCommand(new AddinTree(), true);
                        imageColorBuffer = new AssemblyEventArgs(image, null, resampler, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
            }

            this.EditStore(imageColorBuffer, null, antialias);
        }

        /// <summary>
        /// Draws an indexed image through the lookup table, choosing the scaling mode from the
        /// indexed-image options. The NearestNeighbour and Bicubic buffer types are the ones
        /// ChangeDevice uses for 1-bit masks.
        /// </summary>
        internal void ChangeXmlFile(MivaFen.Content.PdfVisualImage image, byte[] lookup, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int optimalDrawWidth, optimalDrawHeight;

            this.DisablePane(out optimalDrawWidth, out optimalDrawHeight);

            StreamAttribute imageColorBuffer = null;

            PdfRendererImageScalingMode indexedImageScalingMode = PdfRendererImageScalingMode.Bicubic;

            if (optimalDrawWidth <= image.Width && optimalDrawHeight <= image.Height)
            {
                indexedImageScalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                indexedImageScalingMode = options.IndexedImageUpscalingMode;
            }

            switch (indexedImageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        imageColorBuffer = new EmulatorProvider(image, null, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        imageColorBuffer = new AspectHelper(image, null, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActivityDesigner resampler = new ActivityDesigner();
                        resampler.ClearCommand(new AddinTree(), true);
                        imageColorBuffer = new ConfigEventArgs(image, null, resampler, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
            }
            this.EditStore(imageColorBuffer, null, antialias);
        }

        /// <summary>
        /// Same sequence as ChangeXmlFile with the lookup table, but it reads the black-and-white
        /// options and uses ViewStack for the bicubic case.
        /// </summary>
        internal void BatchBuildMenu(MivaFen.Content.PdfVisualImage image, byte[] lookup, double opacity, bool antialias, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int optimalDrawWidth, optimalDrawHeight;

            this.DisablePane(out optimalDrawWidth, out optimalDrawHeight);

            StreamAttribute imageColorBuffer = null;

            PdfRendererImageScalingMode blackWhiteImageScalingMode = PdfRendererImageScalingMode.Bicubic;

            if (optimalDrawWidth <= image.Width && optimalDrawHeight <= image.Height)
            {
                blackWhiteImageScalingMode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                blackWhiteImageScalingMode = options.BlackWhiteImageUpscalingMode;
            }

            switch (blackWhiteImageScalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        imageColorBuffer = new EmulatorProvider(image, null, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        imageColorBuffer = new AspectHelper(image, null, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ActivityDesigner resampler = new ActivityDesigner();
                        resampler.ClearCommand(new AddinTree(), true);
                        imageColorBuffer = new ViewStack(image, null, resampler, lookup, (byte)((opacity * 255.0) + 0.5));
                    }
                    break;
            }

            this.EditStore(imageColorBuffer, null, antialias);
        }

        /// <summary>
        /// Copies all of source, from its own Bounds origin and with parentTimer and rootReason as
        /// width and height, to destX and destY, with no mask and option 0.
        /// </summary>
        internal void CheckDatabase(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int destX, int destY)
        {
            this.CheckDatabase(source, source.Bounds.X1, source.Bounds.Y1,
                             source.parentTimer, source.rootReason,
                             destX, destY,
                             null, 0);
        }
        /// <summary>
        /// Copies a block of source onto the target through the top state's blend operator. The top
        /// group's clip mask is not applied here, so any masking must come in through the mask
        /// argument.
        /// </summary>
        internal void CheckDatabase(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int option)
        {
            DomainService domainService;

            domainService = this.surface.ListAssistant(this.rendererKind);
            SolutionContext state = this.stateStack.Peek();
            domainService.parentCancel = this.blendOperators[(int)state.lastFilter];
            domainService.CleanActivator(source, srcX, srcY, width, height, destX, destY, mask, option);
        }

        /// <summary>
        /// Fills the top group's box with a tiling pattern. Tiles are copied into a scratch surface
        /// the size of that box by a nested GroupInvoker, and the scratch surface is then
        /// composited back at the box origin with the top group's mask. An empty box returns before
        /// any allocation.
        /// </summary>
        internal void ListPlugin(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity)
        {
            SolutionContext current;

            current = this.stateStack.Peek();
            if (current.lastId.outputAvailable.Width == 0 || current.lastId.outputAvailable.Height == 0) return;

            MivaFen.Rendering.Core.BoundingBox groupBounds;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile;
            MivaFen.Graphics.PdfMatrix patternMatrix;
            bool simpleGeometry;

            groupBounds = current.lastId.outputAvailable;
            tile = pattern.Tile;
            patternMatrix = new MivaFen.Graphics.PdfMatrix(this.patternBaseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            // determine if geometry is simple. Simple geometry can be optimized
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep &&
                 pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
            {
                // In the simple case, tiles are placed at rounded device positions spaced by the
                // device-space cell size, instead of transforming each tile origin.
                simpleGeometry = true;
            }
            else
            {
                simpleGeometry = false;
            }

            double[] newBounds;
            MivaFen.Graphics.PdfMatrix transformMatrix;
            double matrixA, matrixB;

            // newBounds is the pattern cell's bounding box on the device, and its size gives the
            // device step between tiles in the simple case.
            newBounds = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double patternUnitWidth, patternUnitHeight;
            int patternUnitWidthInt, patternUnitHeightInt;

            patternUnitWidth = newBounds[2] - newBounds[0];
            patternUnitHeight = newBounds[3] - newBounds[1];

            patternUnitWidthInt = (int)patternUnitWidth;
            patternUnitHeightInt = (int)patternUnitHeight;

            // An integer cell size of 0 is raised to 1, because it is used as a divisor below; for
            // example a cell 0.6 device units wide counts as 1.
            if (patternUnitWidthInt == 0) patternUnitWidthInt = 1;
            if (patternUnitHeightInt == 0) patternUnitHeightInt = 1;

            transformMatrix = new MivaFen.Graphics.PdfMatrix(patternMatrix);
            transformMatrix.Invert();

            // The group box is mapped back into pattern space, so the tile index range can be
            // found in the pattern's own units.
            double[] transformedBounds = transformMatrix.TransformRectangle(groupBounds.X1, groupBounds.Y1, groupBounds.X2, groupBounds.Y2);

            int xStart, xEnd, yStart, yEnd;

            // Subtracting Bbox[2] at the start and Bbox[0] at the end widens the range to include
            // tiles that only partly overlap the box. For example, a minimum of 25 with Bbox[2] =
            // 10 and XStep = 10 gives floor(1.5) = 1, and a maximum of 95 with Bbox[0] = 0 gives
            // ceil(9.5) = 10.
            xStart = (int)Math.Floor((transformedBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            xEnd = (int)Math.Ceiling((transformedBounds[2] - pattern.Bbox[0]) / pattern.XStep);
            yStart = (int)Math.Floor((transformedBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            yEnd = (int)Math.Ceiling((transformedBounds[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simpleGeometry)
            {
                int patX, patY;

                patX = (int)(patternMatrix.TX + 0.5);
                patY = (int)(patternMatrix.TY + 0.5);

                int temp;

                // C# integer division rounds toward zero, so the index is lowered by one when the
                // edge lies before the pattern origin. For example, X1 = 5, patX = 20 and a cell
                // of 10 give -15/10 = -1, which becomes -2. These results can only widen the range
                // found above.
                temp = (groupBounds.X1 - patX) / patternUnitWidthInt;

                if (groupBounds.X1 < patX)
                {
                    temp--;
                }

                if (temp < xStart)
                {
                    xStart = temp;
                }

                temp = (groupBounds.X2 - patX) / patternUnitWidthInt;

                // On the far side the lowering happens when X2 is at or before the origin. For
                // example, X2 = 20 and patX = 20 give 0, which becomes -1.
                if (groupBounds.X2 <= patX)
                {
                    temp--;
                }

                if (temp > xEnd)
                {
                    xEnd = temp;
                }

                temp = (groupBounds.Y1 - patY) / patternUnitHeightInt;

                if (groupBounds.Y1 < patY)
                {
                    temp--;
                }

                if (temp < yStart)
                {
                    yStart = temp;
                }

                temp = (groupBounds.Y2 - patY) / patternUnitHeightInt;

                if (groupBounds.Y2 <= patY)
                {
                    temp--;
                }

                if (temp > yEnd)
                {
                    yEnd = temp;
                }
            }

            // These offsets shift each transformed tile origin to its cell's bounding box minimum
            // in the general placement loop.
            matrixA = newBounds[0] - patternMatrix.TX;
            matrixB = newBounds[1] - patternMatrix.TY;

            PdfRenderingSurface outputMask;

            // The scratch surface starts at (0,0), so every tile position below is taken relative
            // to the group's X1 and Y1.
            outputMask = this.surface.CreateCompatibleSurface(0, 0, groupBounds.Width, groupBounds.Height);

            GroupInvoker tilingGraphics;

            // The nested instance gets its own root state covering the scratch surface, its own
            // default matrices and its own stores, so tiling does not disturb this instance's
            // stack.
            tilingGraphics = new GroupInvoker(outputMask, this.rendererKind, this.clearValue, this.spanRenderer.outputAvailable);

            // A non-zero ArgbFill recolours the tile's opaque pixels before copying; this changes
            // the tile surface itself.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int xPos, yPos, srcX, tileX, srcY, tileY, tileCopyWidth, tileCopyHeight;

            IMaskRenderingSurface patternMask;

            // If the first tile starts to the right of the box edge, one more column is added in
            // front so the left edge is covered. For example, TX = 0, a cell of 10, xStart = 1 and
            // X1 = 5 give xPos = 5, so xStart becomes 0.
            xPos = (int)((double)(patternMatrix.TX + (double)xStart * patternUnitWidth) + 0.5) - groupBounds.X1;

            if (xPos > 0)
            {
                // first tile is out of bouds
                xStart--;
            }

            yPos = (int)((double)(patternMatrix.TY + (double)yStart * patternUnitHeight) + 0.5) - groupBounds.Y1;

            if (yPos > 0)
            {
                // first tile is out of bouds
                yStart--;
            }

            // The top group's mask is kept aside so it can be applied when the finished scratch
            // surface is composited.
            patternMask = current.lastId.lastId;

            if (simpleGeometry)
            {
                for (int XIndex = xStart; XIndex <= xEnd; XIndex++)
                {
                    xPos = (int)((double)(patternMatrix.TX + (double)XIndex * patternUnitWidth) + 0.5) - groupBounds.X1;

                    // Columns that lie wholly left of 0 or start at or past the box width are
                    // skipped. Because the test uses >= 0, a tile that ends exactly at 0 still
                    // passes, with a copy width of 0.
                    if (xPos + tile.Bounds.Width >= 0 && xPos < groupBounds.Width)
                    {
                        // A tile that starts left of the box is copied from its clipped offset;
                        // the right side is then cut to the box. For example, tile width 30 at
                        // xPos -12 gives srcX 12 and width 18, and at xPos 60 with a box width of
                        // 80 the width is cut to 20.
                        if (xPos < 0)
                        {
                            srcX = -xPos;
                            tileX = 0;
                            tileCopyWidth = tile.Bounds.Width + xPos;
                        }
                        else
                        {
                            srcX = 0;
                            tileX = xPos;
                            tileCopyWidth = tile.Bounds.Width;
                        }

                        if (tileX + tileCopyWidth > groupBounds.Width)
                        {
                            tileCopyWidth = groupBounds.Width - tileX;
                        }

                        for (int yIndex = yStart; yIndex <= yEnd; yIndex++)
                        {
                            // Rows are clipped the same way, using the tile's Bounds height.
                            yPos = (int)((double)(patternMatrix.TY + (double)yIndex * patternUnitHeight) + 0.5) - groupBounds.Y1;

                            if (yPos + tile.Bounds.Height >= 0 && yPos < groupBounds.Height)
                            {
                                if (yPos < 0)
                                {
                                    srcY = -yPos;
                                    tileY = 0;
                                    tileCopyHeight = tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    tileY = yPos;
                                    tileCopyHeight = tile.Bounds.Height;
                                }

                                if (tileY + tileCopyHeight > groupBounds.Height)
                                {
                                    tileCopyHeight = groupBounds.Height - tileY;
                                }

                                // Copies go through the nested instance, so they use its root
                                // state's blend operator, not this instance's current blend mode.
                                tilingGraphics.CheckDatabase(tile, srcX, srcY, tileCopyWidth, tileCopyHeight, tileX, tileY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                double tilePosX, tilePosY; // tile x, y position in device space units

                for (int XIndex = xStart; XIndex <= xEnd; XIndex++)
                {
                    for (int yIndex = yStart; yIndex <= yEnd; yIndex++)
                    {
                        // Each tile origin is placed in pattern space at index times step, moved
                        // to the device by patternMatrix, then shifted by matrixA and matrixB and
                        // made relative to the group box.
                        tilePosX = (double)XIndex * pattern.XStep;
                        tilePosY = (double)yIndex * pattern.YStep;

                        patternMatrix.TransformPoint(ref tilePosX, ref tilePosY);

                        xPos = (int)(tilePosX + matrixA + 0.5) - groupBounds.X1;

                        // Here the tile size comes from the tile's parentTimer and rootReason, not
                        // from Bounds as in the simple loop.
                        if (xPos + tile.parentTimer < 0 || xPos >= groupBounds.Width)
                        {
                            continue;
                        }

                        yPos = (int)(tilePosY + matrixB + 0.5) - groupBounds.Y1;

                        if (yPos + tile.rootReason < 0 || yPos >= groupBounds.Height)
                        {
                            continue;
                        }

                        if (xPos < 0)
                        {
                            srcX = -xPos;
                            tileX = 0;
                            tileCopyWidth = tile.parentTimer + xPos;
                        }
                        else
                        {
                            srcX = 0;
                            tileX = xPos;
                            tileCopyWidth = tile.parentTimer;
                        }

                        if (tileX + tileCopyWidth > groupBounds.Width)
                        {
                            tileCopyWidth = groupBounds.Width - tileX;
                        }

                        if (yPos < 0)
                        {
                            srcY = -yPos;
                            tileY = 0;
                            tileCopyHeight = tile.rootReason - srcY;
                        }
                        else
                        {
                            srcY = 0;
                            tileY = yPos;
                            tileCopyHeight = tile.rootReason;
                        }

                        if (tileY + tileCopyHeight > groupBounds.Height)
                        {
                            tileCopyHeight = groupBounds.Height - tileY;
                        }

                        tilingGraphics.CheckDatabase(tile, srcX, srcY, tileCopyWidth, tileCopyHeight, tileX, tileY, null, 0);
                    }
                }
            }

            // The mask is adjusted with the opacity as a byte, for example 0.5 gives 128, before
            // it is used for the final composite.
            if (patternMask != null)
            {
                patternMask.Adjust((byte)(255.0 * opacity + 0.5));
            }

            // The whole scratch surface is copied to the group box origin through this instance's
            // current blend operator, with the pattern mask.
            this.CheckDatabase(outputMask, 0, 0, outputMask.parentTimer, outputMask.rootReason, groupBounds.X1, groupBounds.Y1, patternMask, 0);
        }

        /// <summary>
        /// Same tiling steps as ListPlugin, except that the box mapped into pattern space starts at
        /// (0,0) rather than (X1,Y1), and in the simple loop tile positions are not made relative
        /// to the group's X1 and Y1, though the general loop still subtracts them.
        /// </summary>
        internal void CleanDatabase(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity)
        {
            SolutionContext current;

            current = this.stateStack.Peek();
            if (current.lastId.outputAvailable.Width == 0 || current.lastId.outputAvailable.Height == 0) return;

            MivaFen.Rendering.Core.BoundingBox groupBounds;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile;
            MivaFen.Graphics.PdfMatrix patternMatrix;
            bool simpleGeometry;

            groupBounds = current.lastId.outputAvailable;
            tile = pattern.Tile;
            patternMatrix = new MivaFen.Graphics.PdfMatrix(this.patternBaseMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            // determine if geometry is simple. Simple geometry can be optimized
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep &&
                 pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
            {
                simpleGeometry = true;
            }
            else
            {
                simpleGeometry = false;
            }

            double[] newBounds;
            MivaFen.Graphics.PdfMatrix transformMatrix;
            double matrixA, matrixB;

            newBounds = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double patternUnitWidth, patternUnitHeight;
            int patternUnitWidthInt, patternUnitHeightInt;

            patternUnitWidth = newBounds[2] - newBounds[0];
            patternUnitHeight = newBounds[3] - newBounds[1];

            patternUnitWidthInt = (int)patternUnitWidth;
            patternUnitHeightInt = (int)patternUnitHeight;

            if (patternUnitWidthInt == 0) patternUnitWidthInt = 1;
            if (patternUnitHeightInt == 0) patternUnitHeightInt = 1;

            transformMatrix = new MivaFen.Graphics.PdfMatrix(patternMatrix);
            transformMatrix.Invert();

            // The mapped box runs from the origin to the group's X2 and Y2, so the index range
            // covers everything from (0,0) up to the far corner of the group.
            double[] transformedBounds = transformMatrix.TransformRectangle(0, 0, (double)groupBounds.X2, (double)groupBounds.Y2);

            int xStart, xEnd, yStart, yEnd;

            xStart = (int)Math.Floor((transformedBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            xEnd = (int)Math.Ceiling((transformedBounds[2] - pattern.Bbox[0]) / pattern.XStep);
            yStart = (int)Math.Floor((transformedBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            yEnd = (int)Math.Ceiling((transformedBounds[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simpleGeometry)
            {
                int patX, patY;

                patX = (int)(patternMatrix.TX + 0.5);
                patY = (int)(patternMatrix.TY + 0.5);

                int temp;

                temp = (groupBounds.X1 - patX) / patternUnitWidthInt;

                if (groupBounds.X1 < patX)
                {
                    temp--;
                }

                if (temp < xStart)
                {
                    xStart = temp;
                }

                temp = (groupBounds.X2 - patX) / patternUnitWidthInt;

                if (groupBounds.X2 <= patX)
                {
                    temp--;
                }

                if (temp > xEnd)
                {
                    xEnd = temp;
                }

                temp = (groupBounds.Y1 - patY) / patternUnitHeightInt;

                if (groupBounds.Y1 < patY)
                {
                    temp--;
                }

                if (temp < yStart)
                {
                    yStart = temp;
                }

                temp = (groupBounds.Y2 - patY) / patternUnitHeightInt;

                if (groupBounds.Y2 <= patY)
                {
                    temp--;
                }

                if (temp > yEnd)
                {
                    yEnd = temp;
                }
            }

            matrixA = newBounds[0] - patternMatrix.TX;
            matrixB = newBounds[1] - patternMatrix.TY;

            PdfRenderingSurface outputMask;

            outputMask = this.surface.CreateCompatibleSurface(0, 0, groupBounds.Width, groupBounds.Height);

            GroupInvoker tilingGraphics;

            tilingGraphics = new GroupInvoker(outputMask, this.rendererKind, this.clearValue, this.spanRenderer.outputAvailable);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int xPos, yPos, srcX, tileX, srcY, tileY, tileCopyWidth, tileCopyHeight;

            IMaskRenderingSurface patternMask;

            // The first-tile test here uses the absolute device position, not one relative to the
            // group's X1.
            xPos = (int)((double)(patternMatrix.TX + (double)xStart * patternUnitWidth - 0.0) + 0.5);

            if (xPos > 0)
            {
                // first tile is out of bouds
                xStart--;
            }

            yPos = (int)((double)(patternMatrix.TY + (double)yStart * patternUnitHeight - 0.0) + 0.5);
            if (yPos > 0)
            {
                // first tile is out of bouds
                yStart--;
            }

            patternMask = current.lastId.lastId;

            if (simpleGeometry)
            {
                for (int i = xStart; i <= xEnd; i++)
                {
                    // Simple-loop columns and rows are placed at absolute device positions and
                    // then clipped against the group's width and height.
                    xPos = (int)((double)(patternMatrix.TX + (double)i * patternUnitWidth - 0.0) + 0.5);

                    if (xPos + tile.Bounds.Width >= 0 && xPos < groupBounds.Width)
                    {
                        if (xPos < 0)
                        {
                            srcX = -xPos;
                            tileX = 0;
                            tileCopyWidth = tile.Bounds.Width + xPos;
                        }
                        else
                        {
                            srcX = 0;
                            tileX = xPos;
                            tileCopyWidth = tile.Bounds.Width;
                        }

                        if (tileX + tileCopyWidth > groupBounds.Width)
                        {
                            tileCopyWidth = groupBounds.Width - tileX;
                        }

                        for (int j = yStart; j <= yEnd; j++)
                        {
                            yPos = (int)((double)(patternMatrix.TY + (double)j * patternUnitHeight - 0.0) + 0.5);

                            if (yPos + tile.Bounds.Height >= 0 && yPos < groupBounds.Height)
                            {

                                if (yPos < 0)
                                {
                                    srcY = -yPos;
                                    tileY = 0;
                                    tileCopyHeight = tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    tileY = yPos;
                                    tileCopyHeight = tile.Bounds.Height;
                                }

                                if (tileY + tileCopyHeight > groupBounds.Height)
                                {
                                    tileCopyHeight = groupBounds.Height - tileY;
                                }

                                tilingGraphics.CheckDatabase(tile, srcX, srcY, tileCopyWidth, tileCopyHeight, tileX, tileY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                double tilePosX, tilePosY; // tile x, y position in device space units

                for (int i = xStart; i <= xEnd; i++)
                {
                    for (int j = yStart; j <= yEnd; j++)
                    {
                        tilePosX = (double)i * pattern.XStep;
                        tilePosY = (double)j * pattern.YStep;

                        patternMatrix.TransformPoint(ref tilePosX, ref tilePosY);

                        // The general loop still makes positions relative to the group's X1 and
                        // Y1, and its separate skip tests are the same as ListPlugin's combined
                        // ones.
                        xPos = (int)(tilePosX + matrixA + 0.5) - groupBounds.X1;

                        if (xPos + tile.parentTimer < 0)
                        {
                            continue;
                        }

                        if (xPos >= groupBounds.Width)
                        {
                            continue;
                        }

                        yPos = (int)(tilePosY + matrixB + 0.5) - groupBounds.Y1;

                        if (yPos + tile.rootReason < 0)
                        {
                            continue;
                        }

                        if (yPos >= groupBounds.Height)
                        {
                            continue;
                        }

                        if (xPos < 0)
                        {
                            srcX = -xPos;
                            tileX = 0;
                            tileCopyWidth = tile.parentTimer + xPos;
                        }
                        else
                        {
                            srcX = 0;
                            tileX = xPos;
                            tileCopyWidth = tile.parentTimer;
                        }

                        if (tileX + tileCopyWidth > groupBounds.Width)
                        {
                            tileCopyWidth = groupBounds.Width - tileX;
                        }

                        if (yPos < 0)
                        {
                            srcY = -yPos;
                            tileY = 0;
                            tileCopyHeight = tile.rootReason - srcY;
                        }
                        else
                        {
                            srcY = 0;
                            tileY = yPos;
                            tileCopyHeight = tile.rootReason;
                        }

                        if (tileY + tileCopyHeight > groupBounds.Height)
                        {
                            tileCopyHeight = groupBounds.Height - tileY;
                        }

                        tilingGraphics.CheckDatabase(tile, srcX, srcY, tileCopyWidth, tileCopyHeight, tileX, tileY, null, 0);
                    }
                }
            }

            if (patternMask != null)
            {
                patternMask.Adjust((byte)(255.0 * opacity + 0.5));
            }

            // The finished scratch surface is composited at the group's X1 and Y1 with the
            // adjusted mask, as in ListPlugin.
            this.CheckDatabase(outputMask, 0, 0, outputMask.parentTimer, outputMask.rootReason, groupBounds.X1, groupBounds.Y1, patternMask, 0);
        }
    }
}
