/*
 * Draws paths, images and tiled patterns onto one PdfRenderingSurface by passing geometry through
 * flattener, rasterizer and scanRenderer, with a layout obtained from the surface for each draw. A
 * stack of graphics states holds the clip rectangle, the clip mask, the blend mode and an optional
 * name. CloseLine pushes a state, CloseMenu pops it, and every drawing method reads only the top.
 * Three matrices are kept: the base set by DisableFile, the current one that InsertDisk rebuilds
 * from the base, and the pattern matrix used only for tiling. Clip masks made by ListDockingPane
 * come from maskPool, and CloseMenu returns them to it.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Each instance draws onto a single surface. ReplaceEmulator and SelectPath build a second
    /// instance on an offscreen surface to lay out pattern tiles before compositing them back.
    /// </summary>
    internal class TreeNodeAttribute
    {
        /// <summary>
        /// renderFlags is handed to surface.ViewOutline on every draw and blit. surfaceFlags goes
        /// to ProcessIcon on the main surface in the constructor and on each newly created mask
        /// surface in ListDockingPane.
        /// </summary>
        int renderFlags, surfaceFlags;

        /// <summary>
        /// Only stored and returned by AllocateDevice; no method in this class reads it.
        /// </summary>
        object userState;

        /// <summary>
        /// baseMatrix is replaced by DisableFile, currentMatrix is rebuilt from it by InsertDisk
        /// and drives all path and image drawing, and patternMatrix is set by FormatToolbar and
        /// used only as the start of the pattern-to-device transform.
        /// </summary>
        PdfMatrix currentMatrix, baseMatrix, patternMatrix;

        /// <summary>
        /// The bottom entry is pushed by the constructor, and CloseMenu only pops while more than
        /// one entry remains, so Peek always has a state to return.
        /// </summary>
        Stack<OutlineAttribute> stateStack;

        /// <summary>
        /// Indexed by the numeric value of the top state's blend mode (childCancel) and assigned to
        /// layout.filterLength before drawing. Only 16 entries exist, so a blend mode whose value
        /// is outside 0 to 15 would throw IndexOutOfRangeException.
        /// </summary>
        NetworkScope[] keys;

        /// <summary>
        /// Shared by every draw: categoryID, activePropStore and userDataCache are overwritten
        /// before each scanRenderer call, so no value from an earlier draw should be relied on.
        /// </summary>
        ConnectionInfo fillContext;

        /// <summary>
        /// Rebuilt with Join from the top state's mask and clip rectangle whenever that state has a
        /// mask, then attached to fillContext.
        /// </summary>
        PackageContext clipMask;

        /// <summary>
        /// Wrapped by edgeCollection, which the rasterizer reads, and reset with ExitDialog at the
        /// start of every path or image draw.
        /// </summary>
        ActionFactory edgeList;

        VectorCollection edgeCollection;

        /// <summary>
        /// Given to the flattener in the constructor; ExitDialog is called on it before every draw
        /// together with edgeList and pathQueue.
        /// </summary>
        Dialog segmentBuffer;

        /// <summary>
        /// Receives the flattener's output for the current draw.
        /// </summary>
        VectorQueue pathQueue;

        SelectionOptions flattener;

        IconDesigner rasterizer;

        DockingPaneQueue scanRenderer;

        /// <summary>
        /// Holds mask surfaces for reuse: ListDockingPane asks it for one by size, and CloseMenu
        /// hands a popped state's mask back to it.
        /// </summary>
        TreeNodeProvider maskPool;

        PdfRenderingSurface surface;

        /// <summary>
        /// channelMap is passed only to scanRenderer. The construction order matters:
        /// edgeCollection needs edgeList, flattener needs segmentBuffer, and rasterizer needs
        /// edgeCollection, so these objects must exist before the objects that take them.
        /// </summary>
        internal TreeNodeAttribute(PdfRenderingSurface surface, int renderFlags, int surfaceFlags, int[] channelMap)
        {
            this.surface = surface;
            this.renderFlags = renderFlags;
            this.surfaceFlags = surfaceFlags;

            this.currentMatrix = new PdfMatrix();
            baseMatrix = new PdfMatrix();
            patternMatrix = new PdfMatrix();

            fillContext = new ConnectionInfo();
            edgeList = new ActionFactory();
            edgeCollection = new VectorCollection(edgeList);
            segmentBuffer = new Dialog();
            pathQueue = new VectorQueue();
            flattener = new SelectionOptions(1, segmentBuffer);
            rasterizer = new IconDesigner(edgeCollection);
            scanRenderer = new DockingPaneQueue(channelMap);
            clipMask = new PackageContext();

            maskPool = new TreeNodeProvider();

            stateStack = new Stack<OutlineAttribute>();

            // Prepares the target surface with surfaceFlags before any drawing reaches it.
            surface.ProcessIcon(surfaceFlags);

            // The root clip rectangle (captionLength) and wrapperDisposed both start as the
            // surface bounds, so the first state clips nothing away.
            LineSite site = new LineSite();
            site.wrapperDisposed = new BoundingBox(surface.Bounds);
            site.captionLength = new BoundingBox(surface.Bounds);

            OutlineAttribute s = new OutlineAttribute();
            s.previousUrl = site;

            stateStack.Push(s);

            // Entries 0, 13, 14 and 15 are all separate BitmapDesigner instances, so those four
            // blend mode values share one behaviour type.
            keys = new NetworkScope[16];

            keys[0] = new BitmapDesigner();
            keys[1] = new ActivatorFactory();
            keys[2] = new AssemblyManager();
            keys[3] = new DatabaseInfo();
            keys[4] = new ComponentHelper();
            keys[5] = new StoreResolver();
            keys[6] = new AspectEventArgs();
            keys[7] = new XmlFileTree();
            keys[8] = new ClientManager();
            keys[9] = new DockingPaneHelper();
            keys[10] = new MethodEventArgs();
            keys[11] = new OutlineInvoker();
            keys[12] = new ResourceDesigner();
            keys[13] = new BitmapDesigner();
            keys[14] = new BitmapDesigner();
            keys[15] = new BitmapDesigner();
        }

        /// <summary>
        /// Plain slot for caller data; setting it has no effect on drawing.
        /// </summary>
        internal object AllocateDevice
        {
            get { return userState; }
            set { userState = value; }
        }

        internal PdfMatrix EditDomain
        {
            get { return baseMatrix; }
        }

        internal PdfRenderingSurface ToggleGroup
        {
            get { return surface; }
        }

        /// <summary>
        /// Returns the clip mask surface of the top state. The drawing methods check this field for
        /// null, so callers should expect null when no mask has been attached.
        /// </summary>
        internal IMaskRenderingSurface UnregisterCondition()
        {
            return stateStack.Peek().previousUrl.previousUrl;
        }

        /// <summary>
        /// Rebuilt from baseMatrix on every call rather than multiplied onto the previous current
        /// matrix, so successive calls do not accumulate. Call DisableFile first when the base
        /// should not be the constructor's default matrix.
        /// </summary>
        internal void InsertDisk(PdfMatrix matrix)
        {
            currentMatrix.UpdateFrom(baseMatrix);

            currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Replaces the base only; currentMatrix keeps its old value until the next InsertDisk.
        /// </summary>
        internal void DisableFile(PdfMatrix matrix)
        {
            baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Read only by ReplaceEmulator and SelectPath, which multiply it with each pattern's own
        /// matrix to place tiles.
        /// </summary>
        internal void FormatToolbar(PdfMatrix matrix)
        {
            patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Writes the top state's clip rectangle into the four refs. Their incoming values are
        /// ignored.
        /// </summary>
        internal void DisposeCommand(ref int x, ref int y, ref int width, ref int height)
        {
            OutlineAttribute state = stateStack.Peek();

            x = state.previousUrl.captionLength.X1;
            y = state.previousUrl.captionLength.Y1;
            width = state.previousUrl.captionLength.Width;
            height = state.previousUrl.captionLength.Height;
        }

        /// <summary>
        /// Clears the whole surface with the four channel bytes, regardless of the clip rectangle,
        /// the clip mask or the state stack.
        /// </summary>
        internal void UnregisterDeployment(byte channel0, byte channel1, byte channel2, byte channel3)
        {
            surface.Clear(channel0, channel1, channel2, channel3);
        }

        /// <summary>
        /// Pushes a copy of the top state tagged with name, so it starts with the parent's clip,
        /// mask and blend mode. CloseMenu(name) later unwinds the stack back past this entry.
        /// </summary>
        internal void CloseLine(string name)
        {
            OutlineAttribute state = new OutlineAttribute(stateStack.Peek());

            state.captionLength = name;

            stateStack.Push(state);
        }

        /// <summary>
        /// Applies only to the top state; the value picks the keys entry used by later draws and
        /// blits.
        /// </summary>
        internal void GenerateToolbar(PdfBlendMode blendMode)
        {
            stateStack.Peek().childCancel = blendMode;
        }

        internal PdfBlendMode SplitSymbol()
        {
            return stateStack.Peek().childCancel;
        }

        /// <summary>
        /// With a name, entries are popped until one tagged with that name has been removed or only
        /// the root remains. Example: with root, A, B, C on the stack, CloseMenu("B") pops C and
        /// then B, leaving A on top. An unknown name empties the stack down to the root, and null
        /// pops exactly one entry.
        /// </summary>
        internal void CloseMenu(string name)
        {
            if (stateStack.Count > 1)
            {
                OutlineAttribute old;

                if (name != null)
                {
                    old = stateStack.Pop();

                    while (old.captionLength != name && stateStack.Count > 1)
                    {
                        old = stateStack.Pop();
                    }
                }
                else
                {
                    old = stateStack.Pop();
                }

                // Only the last popped state's mask is examined here; states removed earlier in
                // the loop are not checked.
                if (old.previousUrl.childCancel != null)
                {
                    // The mask is cleared and returned to the pool only when the popped state
                    // owned it alone. A state pushed by CloseLine copies its parent, so it can
                    // share the parent's mask object, and this reference comparison keeps a mask
                    // that the new top state still uses. The same check applies when only the
                    // root is left, since the root can share the mask too.
                    if ((object)old.previousUrl.childCancel != (object)stateStack.Peek().previousUrl.childCancel)
                    {
                        (old.previousUrl.childCancel as PdfRenderingSurface).Clear(0);

                        // The cleared mask becomes available to maskPool.FindBitmap in later
                        // ListDockingPane calls.
                        maskPool.ConnectConnection(old.previousUrl.childCancel);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path. The stroke settings, currentMatrix and flag go to the rasterizer, and
        /// the colour comes from rgba in R, G, B, A order.
        /// </summary>
        internal void ViewOutline(GraphicPath path, StrokeContext stroke, bool flag, byte[] rgba)
        {
            // The shared buffers keep data between calls, so ExitDialog runs on all three, and
            // UnregisterCondition on the rasterizer, before new geometry is added.
            edgeList.ExitDialog();
            segmentBuffer.ExitDialog();
            pathQueue.ExitDialog();

            rasterizer.UnregisterCondition();

            // The flattening expansion is clamped to at least 1. Example: a matrix whose Expansion
            // is 0.5 uses 1, and one whose Expansion is 3 uses 3. The fill, clip and image paths
            // always pass 1.
            double expansion = this.currentMatrix.Expansion;

            if (expansion < 1)
            {
                expansion = 1;
            }

            flattener.BatchBuildContext(expansion);

            // No matrix is given to the flattener here. currentMatrix reaches the rasterizer in
            // SearchSelection below, together with a scale of 1.
            flattener.InsertDisk(path, false, pathQueue);

            OutlineAttribute state = stateStack.Peek();

            // Confines rasterization to the top state's clip rectangle.
            rasterizer.InsertDisk(state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.X2, state.previousUrl.captionLength.Y2);

            rasterizer.SearchSelection(flattener, stroke, this.currentMatrix, 1, false, flag);

            // Repacks the bytes as A, R, G, B from high to low. Example: rgba {255, 0, 0, 128}
            // gives 128<<24 + 255<<16, the bit pattern 0x80FF0000. With alpha of 128 or more the
            // int is negative, but the bits are what matter.
            int argb = (rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];

            // A fresh layout is taken from the surface for each draw. Its colour value goes into
            // fillContext, and its blend operation comes from keys according to the top state's
            // blend mode.
            SolutionLayout layout = surface.ViewOutline(renderFlags);

            fillContext.categoryID = layout.PublishAssembly(argb);
            layout.filterLength = keys[(int)state.childCancel];

            // When the state carries a clip mask, it is joined with the clip rectangle and
            // attached to the fill; otherwise any mask left over from an earlier draw is removed
            // from fillContext.
            if (state.previousUrl.previousUrl != null)
            {
                clipMask.Join(state.previousUrl.previousUrl, state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.Width, state.previousUrl.captionLength.Height);

                fillContext.activePropStore = clipMask;
            }
            else
            {
                fillContext.activePropStore = null;
            }

            // Runs the scan conversion that writes the rasterized coverage onto the surface
            // through the layout.
            scanRenderer.FindBitmap(rasterizer, fillContext, layout, false);
        }

        /// <summary>
        /// Fills a path using fillMode as the fill rule. flag is carried to scanRenderer through
        /// fillContext.userDataCache for this call only.
        /// </summary>
        internal void ExtractQueue(GraphicPath path, PdfFillMode fillMode, bool flag, byte[] rgba)
        {
            edgeList.ExitDialog();
            segmentBuffer.ExitDialog();
            pathQueue.ExitDialog();

            rasterizer.UnregisterCondition();

            flattener.BatchBuildContext(1);

            // Here currentMatrix is given to the flattener, so the outline is already in device
            // space when it reaches the rasterizer, unlike the stroke path in ViewOutline.
            flattener.UnregisterCondition(path, currentMatrix, true, pathQueue);

            OutlineAttribute state = stateStack.Peek();

            rasterizer.InsertDisk(state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.X2, state.previousUrl.captionLength.Y2);

            rasterizer.CloseMenu(flattener, 0);

            // Sets the fill rule after the edges have been added with CloseMenu, and before scan
            // conversion.
            rasterizer.ToggleGroup(fillMode);

            int argb = (rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];

            SolutionLayout layout = surface.ViewOutline(renderFlags);

            fillContext.categoryID = layout.PublishAssembly(argb);
            fillContext.userDataCache = flag;
            layout.filterLength = keys[(int)state.childCancel];

            if (state.previousUrl.previousUrl != null)
            {
                clipMask.Join(state.previousUrl.previousUrl, state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.Width, state.previousUrl.captionLength.Height);

                fillContext.activePropStore = clipMask;
            }
            else
            {
                fillContext.activePropStore = null;
            }

            scanRenderer.FindBitmap(rasterizer, fillContext, layout, false);

            // Reset so that later draws sharing fillContext do not inherit this call's flag.
            fillContext.userDataCache = false;
        }

        /// <summary>
        /// Builds a clip mask from a path instead of drawing on the surface. The path's coverage is
        /// rendered into a mask surface, which is then attached to the top state with AttachLine. A
        /// non-null stroke clips to the stroked outline; otherwise the path is filled with
        /// fillMode.
        /// </summary>
        internal void ListDockingPane(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool flag)
        {
            edgeList.ExitDialog();
            segmentBuffer.ExitDialog();
            pathQueue.ExitDialog();

            rasterizer.UnregisterCondition();
            flattener.BatchBuildContext(1);

            // A stroked outline is flattened without transformation (new PdfMatrix()), and
            // currentMatrix is applied later in SearchSelection. A fill is flattened straight into
            // device space.
            if (stroke != null)
            {
                flattener.UnregisterCondition(path, new PdfMatrix(), false, pathQueue);
            }
            else
            {
                flattener.UnregisterCondition(path, currentMatrix, true, pathQueue);
            }
            
            OutlineAttribute state = stateStack.Peek();

            // The non-short-circuit & on two bools is true only when both the state's filterLength
            // and flag are set. In that case the rasterizer bounds are ±999999 instead of the clip
            // rectangle, and the mask bounds below are not clamped.
            if (state.previousUrl.filterLength & flag)
            {
                rasterizer.InsertDisk(-999999, -999999, 999999, 999999);
            }
            else
            {
                rasterizer.InsertDisk(state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.X2, state.previousUrl.captionLength.Y2);
            }

            if (stroke != null)
            {
                // Uses the horizontal scale of the matrix as the stroke scale. When M11 is close
                // to zero, as under a 90° rotation where M11 is 0 and M12 is ±s, it falls back to
                // |M12|.
                double scale = Math.Abs(currentMatrix.M11);

                if (scale < 0.0001)
                {
                    scale = Math.Abs(currentMatrix.M12);
                }

                rasterizer.SearchSelection(flattener, stroke, currentMatrix, scale, false, false);
            }
            else
            {
                rasterizer.CloseMenu(flattener, 0);

                rasterizer.ToggleGroup(fillMode);
            }

            IMaskRenderingSurface context = null;

            // When the rasterizer reports coverage (DeleteQueue), the mask bounds come from its
            // extent, with one added to the right and bottom values. Example: childCategory 10 and
            // managerCache 19 give X1 10 and X2 20. Otherwise an empty default box is used.
            BoundingBox maskBounds = (rasterizer.nextId.DeleteQueue ? new BoundingBox(rasterizer.nextId.childCategory, rasterizer.nextId.filterLength, rasterizer.nextId.managerCache + 1, rasterizer.nextId.userDataCache + 1) : new BoundingBox());

            // Outside the unbounded case, the right and bottom edges are pulled in to the clip
            // rectangle. The left and top edges are not changed here.
            if (!(state.previousUrl.filterLength & flag))
            {
                if (maskBounds.X2 > state.previousUrl.captionLength.X2)
                {
                    maskBounds.X2 = state.previousUrl.captionLength.X2;
                }

                if (maskBounds.Y2 > state.previousUrl.captionLength.Y2)
                {
                    maskBounds.Y2 = state.previousUrl.captionLength.Y2;
                }
            }

            // Only a box with positive width and height gets a mask surface. An empty box leaves
            // context null, and AttachLine below still receives it together with the empty bounds.
            if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1)
            {
                // Reuses a pooled surface of the requested size when one exists; a reused surface
                // has its size and MaskBounds overwritten to match. Otherwise a new surface is
                // made at the mask's position and prepared with surfaceFlags.
                context = maskPool.FindBitmap(maskBounds.Width, maskBounds.Height);

                if (context == null)
                {
                    context = surface.DisposeCommand(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);

                    (context as PdfRenderingSurface).ProcessIcon(surfaceFlags);
                }
                else
                {
                    (context as PdfRenderingSurface).managerCache = maskBounds.Width;
                    (context as PdfRenderingSurface).userDataCache = maskBounds.Height;
                    context.MaskBounds.X1 = maskBounds.X1;
                    context.MaskBounds.Y1 = maskBounds.Y1;
                    context.MaskBounds.X2 = maskBounds.X2;
                    context.MaskBounds.Y2 = maskBounds.Y2;
                }

                // Coverage is rendered through the mask surface's own renderer rather than the
                // main surface's layout, so the main surface is not touched.
                SolutionLayout layout = context.GetMaskRenderer() as SolutionLayout;

                // The existing mask is combined in only when the new mask is clipped normally; in
                // the unbounded case both conditions are true and the old mask is ignored.
                if (state.previousUrl.previousUrl != null && (!state.previousUrl.filterLength || !flag))
                {
                    clipMask.Join(state.previousUrl.previousUrl, state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.Width, state.previousUrl.captionLength.Height);
                    fillContext.activePropStore = clipMask;
                }
                else
                {
                    fillContext.activePropStore = null;
                }

                scanRenderer.FindBitmap(rasterizer, fillContext, layout, false);
            }

            // Always records the result on the top state, even when no mask surface was produced.
            state.previousUrl.AttachLine(context, maskBounds, flag);
        }

        /// <summary>
        /// Rectangular clip: the rectangle is intersected with the current clip. Example: x 10, y
        /// 20, width 30, height 40 gives the box (10, 20, 40, 60) before intersection. When the
        /// state already has a mask source (childCancel), the matching region is extracted from it
        /// and attached as the new mask.
        /// </summary>
        internal void InsertSelection(int x, int y, int width, int height)
        {
            OutlineAttribute state = stateStack.Peek();
            BoundingBox bounds = new BoundingBox(x, y, (x + width), (y + height));

            bounds = BoundingBox.Intersect(bounds, state.previousUrl.captionLength);

            IMaskRenderingSurface mask = null;

            if (state.previousUrl.childCancel != null)
            {
                mask = state.previousUrl.childCancel.Extract(bounds);
            }

            state.previousUrl.AttachLine(mask, bounds, false);
        }

        /// <summary>
        /// Hands the given mask surface to the top state's site through Join.
        /// </summary>
        internal void DetachSymbol(IMaskRenderingSurface mask)
        {
            stateStack.Peek().previousUrl.Join(mask);
        }

        /// <summary>
        /// Draws an image (and an optional soft mask) through the unit square. Each settings object
        /// receives the inverse of currentMatrix combined with a scale of 1/width and 1/height.
        /// Inverting that product scales back up by the pixel size, so each settings object can go
        /// from device coordinates into the image's own pixel grid.
        /// </summary>
        internal void GenerateAspect(StoreSettings image, StoreSettings mask, bool flag)
        {
            PdfMatrix imageMatrix = new PdfMatrix(currentMatrix);
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.GenerateAspect.Width, 1.0 / image.GenerateAspect.Height));

            imageMatrix.Invert();

            image.DetachSymbol = new DriveStream(imageMatrix);

            if (mask != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.GenerateAspect.Width, 1.0 / mask.GenerateAspect.Height));

                maskMatrix.Invert();

                mask.DetachSymbol = new DriveStream(maskMatrix);

                // The mask's InsertSelection runs only after its matrix has been assigned.
                mask.InsertSelection();
            }

            edgeList.ExitDialog();
            segmentBuffer.ExitDialog();
            pathQueue.ExitDialog();

            rasterizer.UnregisterCondition();

            flattener.BatchBuildContext(1);

            // Images are drawn by flattening the unit square through currentMatrix, so the
            // rasterized area is the image's footprint on the device, clipped by the top state's
            // clip rectangle.
            GraphicPath unitSquare = new StreamContext(new double[] {0, 0, 1, 1});

            flattener.UnregisterCondition(unitSquare, currentMatrix, false, pathQueue);

            OutlineAttribute state = stateStack.Peek();

            rasterizer.InsertDisk(state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.X2, state.previousUrl.captionLength.Y2);

            rasterizer.CloseMenu(flattener, 0);

            SolutionLayout layout = surface.ViewOutline(renderFlags);

            // Colour 0 is given here because the pixels come from the image settings passed to
            // scanRenderer below.
            fillContext.categoryID = layout.PublishAssembly(0);
            layout.filterLength = keys[(int)state.childCancel];

            if (state.previousUrl.previousUrl != null)
            {
                clipMask.Join(state.previousUrl.previousUrl, state.previousUrl.captionLength.X1, state.previousUrl.captionLength.Y1, state.previousUrl.captionLength.Width, state.previousUrl.captionLength.Height);

                fillContext.activePropStore = clipMask;
            }
            else
            {
                fillContext.activePropStore = null;
            }

            // On a 1×1 target with DiskSettings, every pixel of the first strip is set to that
            // strip's average colour. Example: strip bytes {10, 20, 30, 30, 40, 50} average to
            // (20, 30, 40), which is written back to both pixels. The data is treated as three
            // bytes per pixel.
            if (surface.Width == 1 && surface.Height == 1)
            {
                if (image is DiskSettings)
                {
                    byte[] data = (image.GenerateAspect.ImageStream as PdfImageStream).Strips[0];

                    int red = 0;
                    int green = 0;
                    int blue = 0;

                    for (int i = 0; i < data.Length; i += 3)
                    {
                        red = red + data[i];
                        green = green + data[i + 1];
                        blue = blue + data[i + 2];
                    }

                    // Integer division truncates, so the averages are rounded down.
                    red = red / (data.Length / 3);
                    green = green / (data.Length / 3);
                    blue = blue / (data.Length / 3);

                    for (int i = 0; i < data.Length; i += 3)
                    {
                        data[i + 0] = (byte)red;
                        data[i + 1] = (byte)green;
                        data[i + 2] = (byte)blue;
                    }
                }
            }

            // flag reaches scanRenderer only through fillContext and is reset right after the
            // call.
            fillContext.userDataCache = flag;

            scanRenderer.ConnectConnection(rasterizer, fillContext, layout, image);

            fillContext.userDataCache = false;
        }

        /// <summary>
        /// Measures how large the image's unit square is on the device. The length from (0,0) to
        /// (1,0) is the width and from (1,0) to (1,1) is the height, each rounded by adding 0.5 and
        /// truncating. Example: a matrix scaling by 200 horizontally and 100 vertically gives width
        /// 200 and height 100.
        /// </summary>
        void PublishConfig(out int width, out int height)
        {
            double x0;
            double y0;

            currentMatrix.TransformPoint(0, 0, out x0, out y0);

            double x1;
            double y1;

            currentMatrix.TransformPoint(1, 0, out x1, out y1);

            double x2;
            double y2;

            currentMatrix.TransformPoint(1, 1, out x2, out y2);

            width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. If the image will fit on the device at or below its pixel size on
        /// both axes, the downscaling mode is used; otherwise the upscaling mode is used. The
        /// chosen mode decides which settings type samples the pixels.
        /// </summary>
        internal void SearchSelection(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options)
        {
            int width, height;
            PublishConfig(out width, out height);

            StoreSettings settings = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

            // Example: a 400×300 image drawn at 200×150 uses the downscaling mode, while 500×150
            // uses the upscaling mode because the width grows.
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
                    {
                        // Opacity becomes a rounded byte: 0.5 gives 127.5 + 0.5, which truncates
                        // to 128, and 1.0 gives 255.
                        settings = new DirectoryScope(image, null, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        settings = new DiskSettings(image, null, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        // The bicubic branch prepares a ReferenceOptions filter with a new
                        // ImageAttribute before building the settings. Every other bicubic branch
                        // in this class follows the same steps.
                        ReferenceOptions filter = new ReferenceOptions();

                        filter.ProcessIcon(new ImageAttribute(), true);

                        settings = new PartitionLoader(image, null, filter, (byte)(opacity * 255 + 0.5));
                    }
                    break;
            }

            GenerateAspect(settings, null, flag);
        }

        /// <summary>
        /// Draws an image that has a soft or stencil mask. The mask's settings are chosen from its
        /// bit depth and size first, then the image's settings are chosen from the
        /// transparent-image scaling options, and both reach GenerateAspect.
        /// </summary>
        internal void CloseVector(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options)
        {
            int width, height;
            PublishConfig(out width, out height);

            StoreSettings settings = null;
            StoreSettings maskSettings = null;

            byte[] palette;

            PdfRendererImageScalingMode scalingMode;

            if (image.Mask != null)
            {
                // Only 1-bit and 8-bit masks get settings. For any other depth maskSettings stays
                // null, and the image is drawn as if unmasked.
                int bitsPerComponent = image.Mask.BitsPerComponent;

                switch (bitsPerComponent)
                {
                    case 1:
                        {
                            // A fixed eight-byte palette is passed to the 1-bit mask readers.
                            palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                            // && binds tighter than ||, so a mask with Interpolate set always
                            // takes the filtered branch, whatever the on-device size.
                            if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
                            {
                                ReferenceOptions filter = new ReferenceOptions();

                                filter.ProcessIcon(new ImageAttribute(), true);

                                maskSettings = new PaneContext(image.Mask, null, filter, palette, (byte)(opacity * 255 + 0.5));
                            }
                            else
                            {
                                maskSettings = new ActivityTable(image.Mask, null, palette, (byte)(opacity * 255 + 0.5));
                            }
                        }
                        break;
                    case 8:
                        {
                            if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
                            {
                                ReferenceOptions filter = new ReferenceOptions();

                                filter.ProcessIcon(new ImageAttribute(), true);

                                maskSettings = new ControlScope(image.Mask, null, filter, (byte)(opacity * 255 + 0.5));
                            }
                            else
                            {
                                maskSettings = new ServerContext(image.Mask, null, (byte)(opacity * 255 + 0.5));
                            }
                        }
                        break;
                }
            }

            // This default is overwritten by the if/else directly below in every case.
            scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (width <= image.Width && height <= image.Height)
            {
                scalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                scalingMode = options.TransparentImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    {
                        // The nearest-neighbour settings receive no maskSettings, unlike the other
                        // two branches, but the mask is still given to GenerateAspect below.
                        settings = new StubList(image, null, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        settings = new CommanselneNoer(image, null, (byte)(opacity * 255 + 0.5), maskSettings);
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ReferenceOptions filter = new ReferenceOptions();

                        filter.ProcessIcon(new ImageAttribute(), true);

                        settings = new DriveOptions(image, null, filter, (byte)(opacity * 255 + 0.5), maskSettings);
                    }
                    break;
            }

            GenerateAspect(settings, maskSettings, flag);
        }

        /// <summary>
        /// Same selection as SearchSelection, but driven by the indexed-image scaling options and
        /// without a palette.
        /// </summary>
        internal void SortTeltanex(PdfVisualImage image, double opacity, bool flag, PdfRendererImageOptions options)
        {
            int width, height;
            PublishConfig(out width, out height);

            StoreSettings settings = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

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
                    {
                        settings = new ServerContext(image, null, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        settings = new VectorInvoker(image, null, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ReferenceOptions filter = new ReferenceOptions();

                        filter.ProcessIcon(new ImageAttribute(), true);

                        settings = new ControlScope(image, null, filter, (byte)(opacity * 255 + 0.5));
                    }
                    break;
            }

            GenerateAspect(settings, null, flag);
        }

        /// <summary>
        /// Indexed image with an explicit palette. The palette is passed to the settings for every
        /// scaling mode.
        /// </summary>
        internal void LoadGroup(PdfVisualImage image, byte[] palette, double opacity, bool flag, PdfRendererImageOptions options)
        {
            int width, height;
            PublishConfig(out width, out height);

            StoreSettings settings = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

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
                    {
                        settings = new ActivityTable(image, null, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        settings = new CommandInfo(image, null, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ReferenceOptions filter = new ReferenceOptions();

                        filter.ProcessIcon(new ImageAttribute(), true);

                        settings = new PaneContext(image, null, filter, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
            }

            GenerateAspect(settings, null, flag);
        }

        /// <summary>
        /// Black-and-white image using the black/white scaling options. It matches LoadGroup except
        /// that the bicubic branch builds ResourceInfo instead of PaneContext.
        /// </summary>
        internal void ReplaceFile(PdfVisualImage image, byte[] palette, double opacity, bool flag, PdfRendererImageOptions options)
        {
            int width, height;
            PublishConfig(out width, out height);

            StoreSettings settings = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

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
                    {
                        settings = new ActivityTable(image, null, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    {
                        settings = new CommandInfo(image, null, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        ReferenceOptions filter = new ReferenceOptions();

                        filter.ProcessIcon(new ImageAttribute(), true);

                        settings = new ResourceInfo(image, null, filter, palette, (byte)(opacity * 255 + 0.5));
                    }
                    break;
            }

            GenerateAspect(settings, null, flag);
        }

        /// <summary>
        /// Copies all of source, from its Bounds origin using managerCache and userDataCache as its
        /// size, to the destination point with no mask and option 0.
        /// </summary>
        internal void SortActivity(PdfRenderingSurface source, int destinationX, int destinationY)
        {
            SortActivity(source, source.Bounds.X1, source.Bounds.Y1, source.managerCache, source.userDataCache, destinationX, destinationY, null, 0);
        }

        /// <summary>
        /// Blits a region of source onto this surface through a new layout, using the blend
        /// operation chosen by the top state's blend mode. The clip rectangle is not consulted
        /// here; an optional mask and option go to ListMethod.
        /// </summary>
        internal void SortActivity(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int option)
        {
            SolutionLayout layout = surface.ViewOutline(renderFlags);

            OutlineAttribute state = stateStack.Peek();

            layout.filterLength = keys[(int)state.childCancel];

            layout.ListMethod(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, option);
        }

        /// <summary>
        /// Fills the current clip rectangle with a tiled pattern. Tiles are copied onto an
        /// offscreen surface the size of the clip, and that surface is then composited at the
        /// clip's origin with the state's mask and the given opacity. The method returns early when
        /// the clip has zero width or height.
        /// </summary>
        internal void ReplaceEmulator(GraphicPattern pattern, double opacity)
        {
            OutlineAttribute state = stateStack.Peek();

            if (state.previousUrl.captionLength.Width == 0 || state.previousUrl.captionLength.Height == 0)
            {
                return;
            }

            BoundingBox clipBounds = state.previousUrl.captionLength;

            PdfRenderingSurface tile = pattern.Tile;

            // The device placement of a tile is patternMatrix followed by the pattern's own
            // matrix.
            PdfMatrix patternToDevice = new PdfMatrix(patternMatrix);
            patternToDevice.Multiply(pattern.Matrix);

            // Tiles can be placed on an integer pixel grid only when the bounding box starts at
            // the pattern origin, is exactly one step in size, and the transform only scales or
            // turns by a multiple of 90°.
            bool isAligned = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternToDevice.IsScaled() || patternToDevice.Is90Rotated()));

            // tileRect is the device-space bounding rectangle of one tile, and its width and
            // height are the step between neighbouring tiles on the device.
            double[] tileRect = patternToDevice.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];

            // Step sizes are truncated to whole pixels and forced to at least 1, because they are
            // used as integer divisors below.
            int stepX = (int)tileWidth;
            int stepY = (int)tileHeight;

            if (stepX == 0)
            {
                stepX = 1;
            }

            if (stepY == 0)
            {
                stepY = 1;
            }

            PdfMatrix deviceToPattern = new PdfMatrix(patternToDevice);
            deviceToPattern.Invert();

            // Maps the clip rectangle back into pattern space to find which tile indices can touch
            // it.
            double[] patternRect = deviceToPattern.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);

            // Index ranges include partly overlapping tiles by subtracting the far edge of the box
            // on the low side and the near edge on the high side. Example: XStep 10, box 0 to 10
            // and a pattern-space clip from 25 to 47 give first floor(15/10) = 1 and last
            // ceil(47/10) = 5.
            int firstColumn = (int)Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep);

            int lastColumn = (int)Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep);

            int firstRow = (int)Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep);

            int lastRow = (int)Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep);

            // In the aligned case the range is widened with a device-space integer estimate, and
            // never narrowed.
            if (isAligned)
            {
                int originX = (int)(patternToDevice.TX + 0.5);
                int originY = (int)(patternToDevice.TY + 0.5);

                // C# integer division truncates toward zero, so for an edge left of the origin the
                // quotient is moved down by one. Example: X1 = -5, origin 0, step 10 gives 0 and
                // then -1.
                int startColumn = (clipBounds.X1 - originX) / stepX;

                if (clipBounds.X1 < originX)
                {
                    startColumn--;
                }

                if (startColumn < firstColumn)
                {
                    firstColumn = startColumn;
                }

                // On the far side one is subtracted when the edge is at or left of the origin, for
                // the same truncation reason.
                int endColumn = (clipBounds.X2 - originX) / stepX;

                if (clipBounds.X2 <= originX)
                {
                    endColumn--;
                }

                if (endColumn > lastColumn)
                {
                    lastColumn = endColumn;
                }

                int startRow = (clipBounds.Y1 - originY) / stepY;

                if (clipBounds.Y1 < originY)
                {
                    startRow--;
                }

                if (startRow < firstRow)
                {
                    firstRow = startRow;
                }

                int endRow = (clipBounds.Y2 - originY) / stepY;

                if (clipBounds.Y2 <= originY)
                {
                    endRow--;
                }

                if (endRow > lastRow)
                {
                    lastRow = endRow;
                }
            }

            // Offset from the pattern origin to the tile's top-left corner on the device, used to
            // position tiles in the unaligned loop.
            double offsetX = tileRect[0] - patternToDevice.TX;
            double offsetY = tileRect[1] - patternToDevice.TY;

            // The offscreen surface has the clip's size, so tile positions below are made relative
            // to clipBounds.X1 and Y1.
            PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);

            // A separate instance of this class draws onto the offscreen surface, with its own
            // root state and the channel map taken from scanRenderer.captionLength.
            TreeNodeAttribute patternDevice = new TreeNodeAttribute(patternSurface, renderFlags, surfaceFlags, scanRenderer.captionLength);

            // A non-zero ArgbFill sets the tile's opaque pixels to that colour before any copy.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile would start right of the surface's left edge, one more column is
            // added so that edge is covered. The same check is made for rows below.
            int tileX = (int)(patternToDevice.TX + firstColumn * tileWidth + 0.5) - clipBounds.X1;

            if (tileX > 0)
            {
                firstColumn = firstColumn - 1;
            }

            int tileY = (int)(patternToDevice.TY + firstRow * tileHeight + 0.5) - clipBounds.Y1;

            if (tileY > 0)
            {
                firstRow = firstRow - 1;
            }

            // Read before drawing; it is adjusted by opacity and used for the final composite.
            IMaskRenderingSurface mask = state.previousUrl.previousUrl;

            if (isAligned)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    // Tile positions are rounded to whole pixels and shifted so that 0 is the
                    // clip's left edge; columns lying wholly outside the surface are skipped.
                    tileX = (int)(patternToDevice.TX + column * tileWidth + 0.5) - clipBounds.X1;

                    if (tileX + pattern.Tile.Bounds.Width >= 0 && tileX < clipBounds.Width)
                    {
                        int sourceX;

                        int destinationX;

                        int width;

                        // A tile hanging off the left edge is cropped. Example: tileX -3 with a
                        // 10-pixel tile gives sourceX 3, destinationX 0 and width 7.
                        if (tileX < 0)
                        {
                            sourceX = -tileX;

                            destinationX = 0;

                            width = pattern.Tile.Bounds.Width + tileX;
                        }
                        else
                        {
                            sourceX = 0;

                            destinationX = tileX;

                            width = pattern.Tile.Bounds.Width;
                        }

                        // Crops the right side. Example: a 50-pixel clip and destinationX 45 with
                        // width 10 gives width 5.
                        if (destinationX + width > clipBounds.Width)
                        {
                            width = clipBounds.Width - destinationX;
                        }

                        for (int row = firstRow; row <= lastRow; row++)
                        {
                            tileY = (int)(patternToDevice.TY + row * tileHeight + 0.5) - clipBounds.Y1;

                            if (tileY + pattern.Tile.Bounds.Height >= 0 && tileY < clipBounds.Height)
                            {
                                int sourceY;

                                int destinationY;

                                int height;

                                if (tileY < 0)
                                {
                                    sourceY = -tileY;

                                    destinationY = 0;

                                    // Subtracting sourceY gives the same height as adding a
                                    // negative tileY, matching the width calculation above.
                                    height = pattern.Tile.Bounds.Height - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;

                                    destinationY = tileY;

                                    height = pattern.Tile.Bounds.Height;
                                }

                                if (destinationY + height > clipBounds.Height)
                                {
                                    height = clipBounds.Height - destinationY;
                                }

                                patternDevice.SortActivity(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                // Unaligned tiles are placed one by one: each tile origin goes through
                // patternToDevice and is then moved by the corner offset. The tile's size comes
                // from managerCache and userDataCache instead of Bounds.
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        double x = column * pattern.XStep;
                        double y = row * pattern.YStep;

                        patternToDevice.TransformPoint(ref x, ref y);

                        tileX = (int)(x + offsetX + 0.5) - clipBounds.X1;

                        if (tileX + pattern.Tile.managerCache >= 0 && tileX < clipBounds.Width)
                        {
                            tileY = (int)(y + offsetY + 0.5) - clipBounds.Y1;

                            if (tileY + pattern.Tile.userDataCache >= 0 && tileY < clipBounds.Height)
                            {
                                int sourceX;

                                int destinationX;

                                int width;

                                if (tileX < 0)
                                {
                                    sourceX = -tileX;

                                    destinationX = 0;

                                    width = pattern.Tile.managerCache + tileX;
                                }
                                else
                                {
                                    sourceX = 0;

                                    destinationX = tileX;

                                    width = pattern.Tile.managerCache;
                                }

                                if (destinationX + width > clipBounds.Width)
                                {
                                    width = clipBounds.Width - destinationX;
                                }

                                int sourceY;

                                int destinationY;

                                int height;

                                if (tileY < 0)
                                {
                                    sourceY = -tileY;

                                    destinationY = 0;

                                    height = pattern.Tile.userDataCache - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;

                                    destinationY = tileY;

                                    height = pattern.Tile.userDataCache;
                                }

                                if (destinationY + height > clipBounds.Height)
                                {
                                    height = clipBounds.Height - destinationY;
                                }

                                patternDevice.SortActivity(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            }

            // Adjust receives the opacity as a rounded byte before the mask is used to composite.
            if (mask != null)
            {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }

            // Composites the finished tile surface at the clip origin through the normal blit
            // path, so the top state's blend mode applies.
            SortActivity(patternSurface, 0, 0, patternSurface.managerCache, patternSurface.userDataCache, clipBounds.X1, clipBounds.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as ReplaceEmulator, with two differences. The pattern-space range is taken
        /// from the rectangle (0, 0) to the clip's bottom-right corner. In the aligned loop, tile
        /// positions are not shifted by the clip origin, while the unaligned loop still subtracts
        /// X1 and Y1.
        /// </summary>
        internal void SelectPath(GraphicPattern pattern, double opacity)
        {
            OutlineAttribute state = stateStack.Peek();

            if (state.previousUrl.captionLength.Width == 0 || state.previousUrl.captionLength.Height == 0)
            {
                return;
            }

            BoundingBox clipBounds = state.previousUrl.captionLength;

            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix patternToDevice = new PdfMatrix(patternMatrix);
            patternToDevice.Multiply(pattern.Matrix);

            bool isAligned = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternToDevice.IsScaled() || patternToDevice.Is90Rotated()));

            double[] tileRect = patternToDevice.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];

            int stepX = (int)tileWidth;
            int stepY = (int)tileHeight;

            if (stepX == 0)
            {
                stepX = 1;
            }

            if (stepY == 0)
            {
                stepY = 1;
            }

            PdfMatrix deviceToPattern = new PdfMatrix(patternToDevice);
            deviceToPattern.Invert();

            double[] patternRect = deviceToPattern.TransformRectangle(0, 0, clipBounds.X2, clipBounds.Y2);

            int firstColumn = (int)Math.Floor((patternRect[0] - pattern.Bbox[2]) / pattern.XStep);

            int lastColumn = (int)Math.Ceiling((patternRect[2] - pattern.Bbox[0]) / pattern.XStep);

            int firstRow = (int)Math.Floor((patternRect[1] - pattern.Bbox[3]) / pattern.YStep);

            int lastRow = (int)Math.Ceiling((patternRect[3] - pattern.Bbox[1]) / pattern.YStep);

            if (isAligned)
            {
                int originX = (int)(patternToDevice.TX + 0.5);
                int originY = (int)(patternToDevice.TY + 0.5);

                int startColumn = (clipBounds.X1 - originX) / stepX;

                if (clipBounds.X1 < originX)
                {
                    startColumn--;
                }

                if (startColumn < firstColumn)
                {
                    firstColumn = startColumn;
                }

                int endColumn = (clipBounds.X2 - originX) / stepX;

                if (clipBounds.X2 <= originX)
                {
                    endColumn--;
                }

                if (endColumn > lastColumn)
                {
                    lastColumn = endColumn;
                }

                int startRow = (clipBounds.Y1 - originY) / stepY;

                if (clipBounds.Y1 < originY)
                {
                    startRow--;
                }

                if (startRow < firstRow)
                {
                    firstRow = startRow;
                }

                int endRow = (clipBounds.Y2 - originY) / stepY;

                if (clipBounds.Y2 <= originY)
                {
                    endRow--;
                }

                if (endRow > lastRow)
                {
                    lastRow = endRow;
                }
            }

            double offsetX = tileRect[0] - patternToDevice.TX;
            double offsetY = tileRect[1] - patternToDevice.TY;

            PdfRenderingSurface patternSurface = surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);

            TreeNodeAttribute patternDevice = new TreeNodeAttribute(patternSurface, renderFlags, surfaceFlags, scanRenderer.captionLength);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // In this method the aligned positions stay in device coordinates, so the first-column
            // and first-row checks compare against device 0 rather than the clip's left and top
            // edges.
            int tileX = (int)(patternToDevice.TX + firstColumn * tileWidth - 0 + 0.5);

            if (tileX > 0)
            {
                firstColumn = firstColumn - 1;
            }

            int tileY = (int)(patternToDevice.TY + firstRow * tileHeight - 0 + 0.5);

            if (tileY > 0)
            {
                firstRow = firstRow - 1;
            }

            IMaskRenderingSurface mask = state.previousUrl.previousUrl;

            if (isAligned)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    tileX = (int)(patternToDevice.TX + column * tileWidth - 0 + 0.5);

                    if (tileX + pattern.Tile.Bounds.Width >= 0 && tileX < clipBounds.Width)
                    {
                        int sourceX;

                        int destinationX;

                        int width;

                        if (tileX < 0)
                        {
                            sourceX = -tileX;

                            destinationX = 0;

                            width = pattern.Tile.Bounds.Width + tileX;
                        }
                        else
                        {
                            sourceX = 0;

                            destinationX = tileX;

                            width = pattern.Tile.Bounds.Width;
                        }

                        if (destinationX + width > clipBounds.Width)
                        {
                            width = clipBounds.Width - destinationX;
                        }

                        for (int row = firstRow; row <= lastRow; row++)
                        {
                            tileY = (int)(patternToDevice.TY + row * tileHeight - 0 + 0.5);

                            if (tileY + pattern.Tile.Bounds.Height >= 0 && tileY < clipBounds.Height)
                            {
                                int sourceY;

                                int destinationY;

                                int height;

                                if (tileY < 0)
                                {
                                    sourceY = -tileY;

                                    destinationY = 0;

                                    height = pattern.Tile.Bounds.Height - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;

                                    destinationY = tileY;

                                    height = pattern.Tile.Bounds.Height;
                                }

                                if (destinationY + height > clipBounds.Height)
                                {
                                    height = clipBounds.Height - destinationY;
                                }

                                patternDevice.SortActivity(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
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

                        patternToDevice.TransformPoint(ref x, ref y);

                        // The unaligned positions are shifted by the clip origin, as in
                        // ReplaceEmulator.
                        tileX = (int)(x + offsetX + 0.5) - clipBounds.X1;

                        if (tileX + pattern.Tile.managerCache >= 0 && tileX < clipBounds.Width)
                        {
                            tileY = (int)(y + offsetY + 0.5) - clipBounds.Y1;

                            if (tileY + pattern.Tile.userDataCache >= 0 && tileY < clipBounds.Height)
                            {
                                int sourceX;

                                int destinationX;

                                int width;

                                if (tileX < 0)
                                {
                                    sourceX = -tileX;

                                    destinationX = 0;

                                    width = pattern.Tile.managerCache + tileX;
                                }
                                else
                                {
                                    sourceX = 0;

                                    destinationX = tileX;

                                    width = pattern.Tile.managerCache;
                                }

                                if (destinationX + width > clipBounds.Width)
                                {
                                    width = clipBounds.Width - destinationX;
                                }

                                int sourceY;

                                int destinationY;

                                int height;

                                if (tileY < 0)
                                {
                                    sourceY = -tileY;

                                    destinationY = 0;

                                    height = pattern.Tile.userDataCache - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;

                                    destinationY = tileY;

                                    height = pattern.Tile.userDataCache;
                                }

                                if (destinationY + height > clipBounds.Height)
                                {
                                    height = clipBounds.Height - destinationY;
                                }

                                patternDevice.SortActivity(tile, sourceX, sourceY, width, height, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            }

            if (mask != null)
            {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }

            // The tile surface is composited at the clip origin with the opacity-adjusted mask, as
            // in ReplaceEmulator.
            SortActivity(patternSurface, 0, 0, patternSurface.managerCache, patternSurface.userDataCache, clipBounds.X1, clipBounds.Y1, mask, 0);
        }
    }
}
