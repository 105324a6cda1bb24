/*
 * Rasterizes paths, images and tiled patterns onto one PdfRenderingSurface, keeping a stack of
 * ActionStream states that carries the clip box, clip mask and blend mode. Callers set a base
 * matrix with SearchConnection, and CheckStream then builds currentMatrix from it; the stroke,
 * fill, clip and image methods all read currentMatrix. Each drawing call empties the shared
 * geometry buffers, flattens its path, bounds the rasterizer to the top state's clip box and hands
 * the result to painter through the shared fillContext. OrderDialog pushes a copy of the top state
 * and ClearDeployment pops back, handing mask surfaces that are no longer used to maskSurfacePool.
 * SplitPath asks that pool for a surface before making a new one. The two pattern methods draw
 * tiles through a second IconSite onto a scratch surface, then copy that surface back with the
 * current clip mask.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using static System.Math;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// One instance owns its pipeline objects and reuses them on every call, so each call
    /// overwrites what the previous call left in them; pattern drawing uses a separate nested
    /// instance for that reason.
    /// </summary>
    internal class IconSite
    {
        /// <summary>
        /// Passed to surface.DetachServer to pick the renderer for every draw and copy, and handed
        /// on to the nested instance that the pattern methods create.
        /// </summary>
        private int rendererType;
        /// <summary>
        /// Applied to the surface in the constructor and to each freshly created clip mask surface
        /// in SplitPath.
        /// </summary>
        private int surfaceMode;
        /// <summary>
        /// Only stored and returned through ReduceView; nothing in this class reads it.
        /// </summary>
        private object tag;
        /// <summary>
        /// Transform used by all path and image drawing. CheckStream rebuilds it from baseMatrix,
        /// so after SearchConnection it keeps the old value until CheckStream runs again.
        /// </summary>
        private PdfMatrix currentMatrix;
        private PdfMatrix baseMatrix;
        /// <summary>
        /// Read only by ShowQueue and ResolveDeployment, as the matrix that pattern.Matrix is
        /// multiplied into; path and image drawing ignore it.
        /// </summary>
        private PdfMatrix patternMatrix;
        /// <summary>
        /// Never empty: the constructor pushes a base state and ClearDeployment never pops below
        /// one. Each entry holds a name, a blend mode (versionInitialized), and a sessionMap
        /// holding the clip box (lineInstance), the clip mask and a surface.
        /// </summary>
        private System.Collections.Generic.Stack<ActionStream> stateStack;
        /// <summary>
        /// Indexed by (int)PdfBlendMode. The renderer's firstCancel is set from it before each draw
        /// or copy, so blend mode values must stay below 16.
        /// </summary>
        private ToolbarSerializer[] blendHandlers;
        /// <summary>
        /// Shared by all draw calls: each call overwrites childFilter and propStoreCollection, and
        /// the calls that set timerMap reset it to false after painting.
        /// </summary>
        private ControlQueue fillContext;
        /// <summary>
        /// Reloaded from the top state's mask and clip box before each draw that needs a mask.
        /// </summary>
        private ResourceOptions clipMask;
        /// <summary>
        /// edges, segments and pathPoints are emptied with LoadBitmap at the start of every draw,
        /// so no geometry carries over from the previous path.
        /// </summary>
        private FunctionQueue edges;
        /// <summary>
        /// Wraps edges; the rasterizer is built on this scanner, so the flattener output and the
        /// rasterizer work on the same edge list.
        /// </summary>
        private DeviceScope edgeScanner;
        private AddinFactory segments;
        private TextFileConverter pathPoints;
        /// <summary>
        /// Built over segments with 1 as its first argument. Each draw sets its tolerance with
        /// FormatClient, and it writes flattened points into pathPoints.
        /// </summary>
        private AddinHelper flattener;
        /// <summary>
        /// Each draw bounds it to a rectangle with FormatProcess and feeds it from the flattener.
        /// After a clip draw, its colorCollection reports the area that was covered.
        /// </summary>
        private FunctionEditor rasterizer;
        /// <summary>
        /// Built from the constructor's options array. Its lineInstance is passed as the options
        /// array to the nested instance in the pattern methods.
        /// </summary>
        private DockingPaneAttribute painter;
        /// <summary>
        /// Receives mask surfaces popped by ClearDeployment, and SplitPath asks it for one of a
        /// given size before creating a new surface.
        /// </summary>
        private XmlFileConverter maskSurfacePool;
        private PdfRenderingSurface surface;

        /// <summary>
        /// Builds the pipeline and pushes one unnamed base state whose two boxes both start as the
        /// surface bounds, so the initial clip box is the whole surface.
        /// </summary>
        internal IconSite(PdfRenderingSurface surface, int rendererType, int surfaceMode, int[] options)
        {
            this.surface = surface;
            this.rendererType = rendererType;
            this.surfaceMode = surfaceMode;

            currentMatrix = new PdfMatrix();
            baseMatrix = new PdfMatrix();
            patternMatrix = new PdfMatrix();

            fillContext = new ControlQueue();
            edges = new FunctionQueue();
            edgeScanner = new DeviceScope(edges);
            segments = new AddinFactory();
            pathPoints = new TextFileConverter();
            flattener = new AddinHelper(1, segments);
            rasterizer = new FunctionEditor(edgeScanner);
            painter = new DockingPaneAttribute(options);
            clipMask = new ResourceOptions();
            maskSurfacePool = new XmlFileConverter();

            stateStack = new System.Collections.Generic.Stack<ActionStream>();

            surface.EnableAspect(surfaceMode);
            ConditionInvoker stateBounds = new ConditionInvoker();
            stateBounds.messageLength = new BoundingBox(surface.Bounds);
            stateBounds.lineInstance = new BoundingBox(surface.Bounds);

            ActionStream state = new ActionStream();
            state.sessionMap = stateBounds;
            stateStack.Push(state);

            // Sixteen slots, one per blend mode assigned below. Hue, Saturation, Color and
            // Luminosity get the same PaneAttribute type as Normal.
            blendHandlers = new ToolbarSerializer[16];
            blendHandlers[(int)PdfBlendMode.Normal] = new PaneAttribute();
            blendHandlers[(int)PdfBlendMode.Multiply] = new ToolboxList();
            blendHandlers[(int)PdfBlendMode.Screen] = new DriveInvoker();
            blendHandlers[(int)PdfBlendMode.Overlay] = new MenuTree();
            blendHandlers[(int)PdfBlendMode.Darken] = new RegistryEventArgs();
            blendHandlers[(int)PdfBlendMode.Lighten] = new TemplateStream();
            blendHandlers[(int)PdfBlendMode.ColorDodge] = new GroupAttribute();
            blendHandlers[(int)PdfBlendMode.ColorBurn] = new DiskDictionary();
            blendHandlers[(int)PdfBlendMode.HardLight] = new MenuItemAttribute();
            blendHandlers[(int)PdfBlendMode.SoftLight] = new ProjectType();
            blendHandlers[(int)PdfBlendMode.Difference] = new AddinDictionary();
            blendHandlers[(int)PdfBlendMode.Exclusion] = new ServerConverter();
            blendHandlers[(int)PdfBlendMode.Hue] = new PaneAttribute();
            blendHandlers[(int)PdfBlendMode.Saturation] = new PaneAttribute();
            blendHandlers[(int)PdfBlendMode.Color] = new PaneAttribute();
            blendHandlers[(int)PdfBlendMode.Luminosity] = new PaneAttribute();
        }

        /// <summary>
        /// Plain get/set over tag with no other effect.
        /// </summary>
        internal object ReduceView
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Returns baseMatrix, which SearchConnection replaces and CheckStream reads.
        /// </summary>
        internal PdfMatrix ReplaceDevice
        {
            get { return baseMatrix; }
        }

        internal PdfRenderingSurface FindImage
        {
            get { return surface; }
        }

        /// <summary>
        /// Returns the top state's clip mask surface. When it is null, the draw methods paint with
        /// no mask.
        /// </summary>
        internal IMaskRenderingSurface FormatProcess()
        {
            return stateStack.Peek().sessionMap.sessionMap;
        }

        /// <summary>
        /// Sets currentMatrix from baseMatrix followed by matrix. It must run after
        /// SearchConnection for a new base to take effect, and before drawing.
        /// </summary>
        internal void CheckStream(PdfMatrix matrix)
        {
            currentMatrix.UpdateFrom(baseMatrix);
            currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Replaces baseMatrix with a new PdfMatrix built from matrix; currentMatrix keeps its
        /// previous value.
        /// </summary>
        internal void SearchConnection(PdfMatrix matrix)
        {
            baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Sets the starting matrix for ShowQueue and ResolveDeployment only.
        /// </summary>
        internal void CloneTeltanex(PdfMatrix matrix)
        {
            patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the top state's clip box through the four ref parameters; their incoming values
        /// are ignored.
        /// </summary>
        internal void PrintMenu(ref int x, ref int y, ref int width, ref int height)
        {
            ActionStream state = stateStack.Peek();
            x = state.sessionMap.lineInstance.X1;
            y = state.sessionMap.lineInstance.Y1;
            width = state.sessionMap.lineInstance.Width;
            height = state.sessionMap.lineInstance.Height;
        }

        /// <summary>
        /// Calls surface.Clear directly, without consulting the state stack, clip box, clip mask or
        /// blend mode.
        /// </summary>
        internal void IncreaseStub(byte red, byte green, byte blue, byte alpha)
        {
            surface.Clear(red, green, blue, alpha);
        }

        /// <summary>
        /// Pushes a state built from the top one and labelled with name. Later clip and blend
        /// changes land on it and are dropped when ClearDeployment pops it.
        /// </summary>
        internal void OrderDialog(string name)
        {
            ActionStream state = new ActionStream(stateStack.Peek());
            state.lineInstance = name;
            stateStack.Push(state);
        }

        /// <summary>
        /// Changes only the top state; the states below keep their modes and become current again
        /// when it is popped.
        /// </summary>
        internal void ConnectAssembly(PdfBlendMode blendMode)
        {
            stateStack.Peek().versionInitialized = blendMode;
        }

        internal PdfBlendMode AttachEmulator()
        {
            return stateStack.Peek().versionInitialized;
        }

        /// <summary>
        /// Pops states but never the bottom one. With a name, it pops until the state with that
        /// name has been removed or only the bottom state is left; with null it pops exactly one.
        /// Example: with the stack [base, a, b, c] and name "a", it pops c, b and a.
        /// </summary>
        internal void ClearDeployment(string name)
        {
            if (stateStack.Count > 1)
            {
                ActionStream state;
                if (name != null)
                {
                    state = stateStack.Pop();
                    // The test runs after each pop, so the state carrying name is itself removed
                    // before the loop stops.
                    while (state.lineInstance != name && stateStack.Count > 1)
                        state = stateStack.Pop();
                }
                else
                {
                    state = stateStack.Pop();
                }

                // The popped state's surface is cleared and passed to the pool only when the new
                // top state does not hold the same object. A surface that is still in use is left
                // untouched.
                if (state.sessionMap.versionInitialized != null)
                {
                    if (state.sessionMap.versionInitialized != stateStack.Peek().sessionMap.versionInitialized)
                    {
                        (state.sessionMap.versionInitialized as PdfRenderingSurface).Clear(0);
                        maskSurfacePool.UpdateSolution(state.sessionMap.versionInitialized);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes path in color. Tolerance comes from currentMatrix.Expansion, DisconnectDomain
        /// applies currentMatrix with the stroke settings, and painting goes through the top
        /// state's clip box, clip mask and blend handler.
        /// </summary>
        internal void AttachCommand(GraphicPath path, StrokeContext stroke, bool antialias, byte[] color)
        {
            edges.LoadBitmap();
            segments.LoadBitmap();
            pathPoints.LoadBitmap();

            // Rasterizer is reset along with the buffers before the new path is added.
            rasterizer.FindImage();

            // Values below 1 are raised to 1: 0.25 becomes 1, while 3.0 passes through unchanged.
            double expansion = currentMatrix.Expansion;
            if (expansion < 1)
                expansion = 1;

            flattener.FormatClient(expansion);
            // No matrix is passed while flattening here; currentMatrix reaches the stroke later
            // through DisconnectDomain.
            flattener.SearchConnection(path.Start, false, pathPoints);

            ActionStream state = stateStack.Peek();

            // Limits rasterization to the top state's clip box.
            rasterizer.FormatProcess(state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.X2, state.sessionMap.lineInstance.Y2);

            rasterizer.DisconnectDomain(flattener, stroke, currentMatrix, 1.0, false, antialias);

            // Packs color, given as red, green, blue and alpha bytes, into ARGB with alpha in the
            // top byte. For example, {255, 0, 0, 128} gives 0x80FF0000. The bytes never overlap,
            // so the sum equals a bitwise OR even when the int comes out negative.
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            ConditionAttribute renderer = surface.DetachServer(rendererType);
            fillContext.childFilter = renderer.DisableDisk(argb);
            // Selects the blend handler for the top state's mode.
            renderer.firstCancel = blendHandlers[(int)state.versionInitialized];

            // propStoreCollection is set on both branches because fillContext is shared; otherwise
            // a mask from an earlier call would still clip this one.
            if (state.sessionMap.sessionMap != null)
            {
                clipMask.SaveCommand(state.sessionMap.sessionMap, state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.Width, state.sessionMap.lineInstance.Height);
                fillContext.propStoreCollection = clipMask;
            }
            else
            {
                fillContext.propStoreCollection = null;
            }

            painter.SaveOptions(rasterizer, fillContext, renderer, false);
        }

        /// <summary>
        /// Fills path with a solid color using fillMode. The path is flattened through
        /// currentMatrix at tolerance 1, turned into edges by AttachEmulator and ReplaceDevice, and
        /// painted with antialias carried on fillContext.
        /// </summary>
        internal void DetachServer(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            edges.LoadBitmap();
            segments.LoadBitmap();
            pathPoints.LoadBitmap();

            rasterizer.FindImage();

            flattener.FormatClient(1);
            // currentMatrix is handed to the flattener here, unlike the stroke path, which gets it
            // through DisconnectDomain.
            flattener.CheckStream(path.Start, currentMatrix, true, pathPoints);

            ActionStream state = stateStack.Peek();

            rasterizer.FormatProcess(state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.X2, state.sessionMap.lineInstance.Y2);

            rasterizer.AttachEmulator(flattener, 0);
            rasterizer.ReplaceDevice(fillMode);

            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            ConditionAttribute renderer = surface.DetachServer(rendererType);
            fillContext.childFilter = renderer.DisableDisk(argb);
            // Antialiasing is set on the shared fillContext just for this paint and reset below,
            // so the next call starts with it off.
            fillContext.timerMap = antialias;
            renderer.firstCancel = blendHandlers[(int)state.versionInitialized];

            if (state.sessionMap.sessionMap != null)
            {
                clipMask.SaveCommand(state.sessionMap.sessionMap, state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.Width, state.sessionMap.lineInstance.Height);
                fillContext.propStoreCollection = clipMask;
            }
            else
            {
                fillContext.propStoreCollection = null;
            }

            painter.SaveOptions(rasterizer, fillContext, renderer, false);
            fillContext.timerMap = false;
        }

        /// <summary>
        /// Draws path as a clip, filled with fillMode or stroked when stroke is non-null. The
        /// drawing goes into a mask surface that covers only its covered box, and the mask and box
        /// are recorded on the top state through TestFile. When the state's firstCancel flag and
        /// unclipped are both true, the clip box and the existing mask are ignored.
        /// </summary>
        internal void SplitPath(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unclipped)
        {
            edges.LoadBitmap();
            segments.LoadBitmap();
            pathPoints.LoadBitmap();

            rasterizer.FindImage();

            flattener.FormatClient(1);
            // A stroked clip is flattened with a new PdfMatrix and gets currentMatrix later
            // through DisconnectDomain; a filled clip is transformed while flattening.
            if (stroke != null)
                flattener.CheckStream(path.Start, new PdfMatrix(), false, pathPoints);
            else
                flattener.CheckStream(path.Start, currentMatrix, true, pathPoints);

            ActionStream state = stateStack.Peek();

            // Bounds of ±999999 lift the clip box, so the path is rasterized in full.
            if (state.sessionMap.firstCancel && unclipped)
                rasterizer.FormatProcess(-999999, -999999, 999999, 999999);
            else
                rasterizer.FormatProcess(state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.X2, state.sessionMap.lineInstance.Y2);

            if (stroke != null)
            {
                // Stroke scale is |M11|, or |M12| when M11 is near zero, as under a 90° rotation,
                // where M11 is 0 and M12 carries the scale.
                double scale = Abs(currentMatrix.M11);
                if (scale < 0.0001)
                    scale = Abs(currentMatrix.M12);

                rasterizer.DisconnectDomain(flattener, stroke, currentMatrix, scale, false, false);
            }
            else
            {
                rasterizer.AttachEmulator(flattener, 0);
                rasterizer.ReplaceDevice(fillMode);
            }

            // Stays null when the covered box is empty, and is passed that way to TestFile.
            IMaskRenderingSurface backdrop = null;

            // The covered box comes from rasterizer.colorCollection when DeployConfig is true,
            // with one added to its third and fourth values; otherwise a default BoundingBox is
            // used.
            BoundingBox bbox = rasterizer.colorCollection.DeployConfig ? new BoundingBox(rasterizer.colorCollection.uriCount, rasterizer.colorCollection.firstCancel, rasterizer.colorCollection.logInstance + 1, rasterizer.colorCollection.timerMap + 1) : new BoundingBox();

            // Only X2 and Y2 are clamped to the clip box here; X1 and Y1 are left as the
            // rasterizer reported them.
            if (!(state.sessionMap.firstCancel && unclipped))
            {
                if (bbox.X2 > state.sessionMap.lineInstance.X2)
                    bbox.X2 = state.sessionMap.lineInstance.X2;

                if (bbox.Y2 > state.sessionMap.lineInstance.Y2)
                    bbox.Y2 = state.sessionMap.lineInstance.Y2;
            }

            // A mask is drawn only when the box has positive width and height.
            if (bbox.X2 > bbox.X1 && bbox.Y2 > bbox.Y1)
            {
                // The pool is asked first; null means none fits, and a new surface is created from
                // surface at the box position.
                backdrop = maskSurfacePool.SaveOptions(bbox.Width, bbox.Height);

                if (backdrop == null)
                {
                    backdrop = surface.IncreaseStub(bbox.X1, bbox.Y1, bbox.Width, bbox.Height);
                    (backdrop as PdfRenderingSurface).EnableAspect(surfaceMode);
                }
                else
                {
                    (backdrop as PdfRenderingSurface).logInstance = bbox.Width;
                    (backdrop as PdfRenderingSurface).timerMap = bbox.Height;

                    // A reused surface gets the new size and mask bounds set directly, so it
                    // matches the box exactly like a new one.
                    backdrop.MaskBounds.X1 = bbox.X1;
                    backdrop.MaskBounds.Y1 = bbox.Y1;
                    backdrop.MaskBounds.X2 = bbox.X2;
                    backdrop.MaskBounds.Y2 = bbox.Y2;
                }

                // The clip is painted into the mask surface's renderer, not into the main surface.
                ConditionAttribute renderer = backdrop.GetMaskRenderer() as ConditionAttribute;

                if (state.sessionMap.sessionMap != null)
                {
                    // The previous mask limits the new clip unless the clip is drawn unclipped.
                    if (!state.sessionMap.firstCancel || !unclipped)
                    {
                        clipMask.SaveCommand(state.sessionMap.sessionMap, state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.Width, state.sessionMap.lineInstance.Height);
                        fillContext.propStoreCollection = clipMask;
                    }
                    else
                    {
                        fillContext.propStoreCollection = null;
                    }
                }
                else
                {
                    fillContext.propStoreCollection = null;
                }

                painter.SaveOptions(rasterizer, fillContext, renderer, false);
            }

            // Runs whether or not a mask was drawn, recording the box and unclipped flag with it.
            state.sessionMap.TestFile(backdrop, bbox, unclipped);
        }

        /// <summary>
        /// Sets a rectangular clip. The rectangle is intersected with the clip box; for example,
        /// x=10, y=20, width=30, height=40 becomes (10,20)-(40,60) before intersecting. If the
        /// state's surface is set, the matching region is extracted from it, and the result goes to
        /// TestFile with unclipped false.
        /// </summary>
        internal void SelectBitmap(int x, int y, int width, int height)
        {
            ActionStream state = stateStack.Peek();

            BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
            bounds = BoundingBox.Intersect(bounds, state.sessionMap.lineInstance);

            IMaskRenderingSurface backdrop = null;

            if (state.sessionMap.versionInitialized != null)
                backdrop = state.sessionMap.versionInitialized.Extract(bounds);

            state.sessionMap.TestFile(backdrop, bounds, false);
        }

        /// <summary>
        /// Passes mask straight to the top state's sessionMap.SaveCommand.
        /// </summary>
        internal void QuoteAssistant(IMaskRenderingSurface mask)
        {
            stateStack.Peek().sessionMap.SaveCommand(mask);
        }

        /// <summary>
        /// Draws image, and mask when given, into the unit square that currentMatrix maps to the
        /// device. Each source gets the inverse of currentMatrix combined with a 1/width by
        /// 1/height scale (0.005 and 0.01 for a 200×100 bitmap). The unit square is then rasterized
        /// and painted through painter.UpdateSolution with image as the source.
        /// </summary>
        internal void JoinEmulator(ComponentEventArgs image, ComponentEventArgs mask, bool antialias)
        {
            PdfMatrix imageMatrix = new PdfMatrix(currentMatrix);
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.SelectBitmap.Width, 1.0 / image.SelectBitmap.Height));
            imageMatrix.Invert();
            image.SplitPath = new FormInvoker(imageMatrix);

            if (mask != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(currentMatrix);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / mask.SelectBitmap.Width, 1.0 / mask.SelectBitmap.Height));
                maskMatrix.Invert();
                mask.SplitPath = new FormInvoker(maskMatrix);

                // Called only after the mask's FormInvoker has been assigned.
                mask.DetachServer();
            }

            edges.LoadBitmap();
            segments.LoadBitmap();
            pathPoints.LoadBitmap();

            rasterizer.FindImage();

            flattener.FormatClient(1);

            // Unit square path from (0,0) to (1,1), flattened through currentMatrix below.
            GraphicPath path = new GraphicPath();
            path.ConnectWindow(0, 0);
            path.ReduceView(1, 0);
            path.ReduceView(1, 1);
            path.ReduceView(0, 1);
            path.EnableAspect();

            flattener.CheckStream(path.Start, currentMatrix, false, pathPoints);

            ActionStream state = stateStack.Peek();

            rasterizer.FormatProcess(state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.X2, state.sessionMap.lineInstance.Y2);

            rasterizer.AttachEmulator(flattener, 0);

            ConditionAttribute renderer = surface.DetachServer(rendererType);
            // The fill color is 0 here, because the image is handed to UpdateSolution separately.
            fillContext.childFilter = renderer.DisableDisk(0);
            renderer.firstCancel = blendHandlers[(int)state.versionInitialized];

            if (state.sessionMap.sessionMap != null)
            {
                clipMask.SaveCommand(state.sessionMap.sessionMap, state.sessionMap.lineInstance.X1, state.sessionMap.lineInstance.Y1, state.sessionMap.lineInstance.Width, state.sessionMap.lineInstance.Height);
                fillContext.propStoreCollection = clipMask;
            }
            else
            {
                fillContext.propStoreCollection = null;
            }

            // A 1x1 px target gets the average color of the whole image.
            if (surface.Width == 1 && surface.Height == 1)
            {
                // Only ProjectLayout sources, which CheckComponent builds in its Bilinear case,
                // are handled. Strip 0 is read as RGB triplets and averaged, then every pixel of
                // that strip is overwritten in place with the average. Example: {10,20,30,
                // 30,40,50} becomes 20,30,40 for both pixels.
                if (image is ProjectLayout)
                {
                    byte[] strip = (image.SelectBitmap.ImageStream as Core.PdfImageStream).Strips[0];
                    int rr = 0;
                    int gg = 0;
                    int bb = 0;
                    for (int i = 0; i < strip.Length; i += 3)
                    {
                        rr += strip[i];
                        gg += strip[i + 1];
                        bb += strip[i + 2];
                    }

                    // Integer division truncates each average toward zero.
                    rr /= strip.Length / 3;
                    gg /= strip.Length / 3;
                    bb /= strip.Length / 3;

                    for (int i = 0; i < strip.Length; i += 3)
                    {
                        strip[i] = (byte)rr;
                        strip[i + 1] = (byte)gg;
                        strip[i + 2] = (byte)bb;
                    }
                }
            }

            // Same temporary antialias flag as in DetachServer, reset after painting.
            fillContext.timerMap = antialias;
            painter.UpdateSolution(rasterizer, fillContext, renderer, image);
            fillContext.timerMap = false;
        }

        /// <summary>
        /// Measures the unit square's edges after currentMatrix: width is the distance from (0,0)
        /// to (1,0), and height the distance from (1,0) to (1,1). Each is rounded by adding 0.5 and
        /// truncating. A plain scale of 200 by 100 gives 200 and 100. Under rotation, the lengths
        /// still follow the image axes rather than the device axes.
        /// </summary>
        private void GetDeviceImageSize(out int width, out int height)
        {
            double xp;
            double yp;
            currentMatrix.TransformPoint(0, 0, out xp, out yp);

            double xp2;
            double yp2;
            currentMatrix.TransformPoint(1, 0, out xp2, out yp2);

            double xp3;
            double yp3;
            currentMatrix.TransformPoint(1, 1, out xp3, out yp3);

            width = (int)(Sqrt((xp2 - xp) * (xp2 - xp) + (yp2 - yp) * (yp2 - yp)) + 0.5);
            height = (int)(Sqrt((xp3 - xp2) * (xp3 - xp2) + (yp3 - yp2) * (yp3 - yp2)) + 0.5);
        }

        /// <summary>
        /// Draws an image with no mask. If the device size is at or below the image size on both
        /// axes, OpaqueImageDownscalingMode is used, otherwise OpaqueImageUpscalingMode, and the
        /// mode picks the source type. Opacity is scaled by 255 and rounded, so 0.5 becomes 128.
        /// </summary>
        internal void CheckComponent(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth;
            int deviceHeight;
            GetDeviceImageSize(out deviceWidth, out deviceHeight);

            ComponentEventArgs args = null;

            // Overwritten on both branches of the test below.
            PdfRendererImageScalingMode scaling = PdfRendererImageScalingMode.Bicubic;

            // A 400×300 image shown at 200×150 device pixels downscales; shown at 500×150 it
            // upscales, because one axis grows.
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scaling = options.OpaqueImageDownscalingMode;
            else
                scaling = options.OpaqueImageUpscalingMode;

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    args = new MenuItemService(image, null, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    args = new ProjectLayout(image, null, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    // The Bicubic source also gets an AddinOptions set up with a DiskFactory.
                    AddinOptions filterOptions = new AddinOptions();
                    filterOptions.EnableAspect(new DiskFactory(), true);
                    args = new LineType(image, null, filterOptions, (byte)((opacity * 0xff) + 0.5));
                    break;
            }

            JoinEmulator(args, null, antialias);
        }

        /// <summary>
        /// Draws an image together with image.Mask. The mask source is built first from its bit
        /// depth, then passed into the Bilinear and Bicubic image sources and to JoinEmulator as
        /// the mask. The image source follows the same size test as CheckComponent, but uses the
        /// TransparentImage modes.
        /// </summary>
        internal void NavigateContext(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth;
            int deviceHeight;
            GetDeviceImageSize(out deviceWidth, out deviceHeight);

            ComponentEventArgs args = null;
            ComponentEventArgs aargs = null;

            if (image.Mask != null)
            {
                byte[] palette;
                // Only 1 and 8 bits per component build a mask source; any other depth leaves
                // aargs null, and the image is drawn with no mask source.
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        // Fixed palette used by both 1-bit mask sources.
                        palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                        // && binds tighter than ||, so the filtered source is used when the mask
                        // is not enlarged on either axis, or whenever Interpolate is set.
                        if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            AddinOptions op = new AddinOptions();
                            op.EnableAspect(new DiskFactory(), true);
                            aargs = new AssistantAttribute(image.Mask, null, op, palette, (byte)((opacity * 0xff) + 0.5));
                        }
                        else
                        {
                            aargs = new FormInfo(image.Mask, null, palette, (byte)((opacity * 0xff) + 0.5));
                        }
                        break;

                    case 8:
                        if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            AddinOptions op = new AddinOptions();
                            op.EnableAspect(new DiskFactory(), true);
                            aargs = new ComponentAttribute(image.Mask, null, op, (byte)((opacity * 0xff) + 0.5));
                        }
                        else
                        {
                            aargs = new DirectoryFactory(image.Mask, null, (byte)((opacity * 0xff) + 0.5));
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode scaling = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scaling = options.TransparentImageDownscalingMode;
            else
                scaling = options.TransparentImageUpscalingMode;

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // This source is built without aargs; the mask reaches drawing only through
                    // JoinEmulator.
                    args = new ConnectionService(image, null, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    args = new VectorProvider(image, null, (byte)((opacity * 0xff) + 0.5), aargs);
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    AddinOptions filterOptions = new AddinOptions();
                    filterOptions.EnableAspect(new DiskFactory(), true);
                    args = new MenuItemStream(image, null, filterOptions, (byte)((opacity * 0xff) + 0.5), aargs);
                    break;
            }

            JoinEmulator(args, aargs, antialias);
        }

        /// <summary>
        /// Same size test and opacity rounding as CheckComponent, but it reads the IndexedImage
        /// modes and builds DirectoryFactory, FunctionAttribute or ComponentAttribute, with no
        /// palette.
        /// </summary>
        internal void OrderProject(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth;
            int deviceHeight;
            GetDeviceImageSize(out deviceWidth, out deviceHeight);

            ComponentEventArgs args = null;

            PdfRendererImageScalingMode scaling = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scaling = options.IndexedImageDownscalingMode;
            else
                scaling = options.IndexedImageUpscalingMode;

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    args = new DirectoryFactory(image, null, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    args = new FunctionAttribute(image, null, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    AddinOptions filterOptions = new AddinOptions();
                    filterOptions.EnableAspect(new DiskFactory(), true);
                    args = new ComponentAttribute(image, null, filterOptions, (byte)((opacity * 0xff) + 0.5));
                    break;
            }

            JoinEmulator(args, null, antialias);
        }

        /// <summary>
        /// Like OrderProject, but palette goes into each source: FormInfo, MenuList or
        /// AssistantAttribute.
        /// </summary>
        internal void ExitComponent(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth;
            int deviceHeight;
            GetDeviceImageSize(out deviceWidth, out deviceHeight);

            ComponentEventArgs args = null;

            PdfRendererImageScalingMode scaling = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scaling = options.IndexedImageDownscalingMode;
            else
                scaling = options.IndexedImageUpscalingMode;

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    args = new FormInfo(image, null, palette, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    args = new MenuList(image, null, palette, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    AddinOptions filterOptions = new AddinOptions();
                    filterOptions.EnableAspect(new DiskFactory(), true);
                    args = new AssistantAttribute(image, null, filterOptions, palette, (byte)((opacity * 0xff) + 0.5));
                    break;
            }

            JoinEmulator(args, null, antialias);
        }

        /// <summary>
        /// Reads the BlackWhiteImage modes. Like ExitComponent it uses FormInfo and MenuList, but
        /// uses OutlineInfo for Bicubic.
        /// </summary>
        internal void PrintAspect(PdfVisualImage image, byte[] palette, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth;
            int deviceHeight;
            GetDeviceImageSize(out deviceWidth, out deviceHeight);

            ComponentEventArgs args = null;

            PdfRendererImageScalingMode scaling = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scaling = options.BlackWhiteImageDownscalingMode;
            else
                scaling = options.BlackWhiteImageUpscalingMode;

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    args = new FormInfo(image, null, palette, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    args = new MenuList(image, null, palette, (byte)((opacity * 0xff) + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    AddinOptions filterOptions = new AddinOptions();
                    filterOptions.EnableAspect(new DiskFactory(), true);
                    args = new OutlineInfo(image, null, filterOptions, palette, (byte)((opacity * 0xff) + 0.5));
                    break;
            }

            JoinEmulator(args, null, antialias);
        }

        /// <summary>
        /// Copies all of source, from its Bounds origin with size logInstance by timerMap, to
        /// (destX, destY) with no mask and flags 0.
        /// </summary>
        internal void SelectNetwork(PdfRenderingSurface source, int destX, int destY)
        {
            SelectNetwork(source, source.Bounds.X1, source.Bounds.Y1, source.logInstance, source.timerMap, destX, destY, null, 0);
        }

        /// <summary>
        /// Copies a width×height block from (srcX, srcY) in source to (destX, destY), using the top
        /// state's blend handler. The clip box is not read here; mask and flags go straight to
        /// AllocateTeltanex.
        /// </summary>
        internal void SelectNetwork(PdfRenderingSurface source, int srcX, int srcY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int flags)
        {
            ConditionAttribute renderer = surface.DetachServer(rendererType);

            ActionStream state = stateStack.Peek();
            renderer.firstCancel = blendHandlers[(int)state.versionInitialized];

            renderer.AllocateTeltanex(source, srcX, srcY, width, height, destX, destY, mask, flags);
        }

        /// <summary>
        /// Tiles pattern over the top state's clip box. The tile is copied onto a scratch surface
        /// the size of the clip box at each step that touches it, through a nested IconSite. The
        /// scratch surface is then copied to the clip box origin using the state's clip mask, after
        /// the mask's opacity is set. Returns at once when the clip box has zero width or height.
        /// </summary>
        internal void ShowQueue(GraphicPattern pattern, double opacity)
        {
            ActionStream state = stateStack.Peek();

            if (state.sessionMap.lineInstance.Width == 0 || state.sessionMap.lineInstance.Height == 0)
                return;

            BoundingBox bounds = state.sessionMap.lineInstance;

            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(patternMatrix);
            matrix.Multiply(pattern.Matrix);

            bool bboxRotated;

            // If Bbox is exactly (0, 0, XStep, YStep) and the matrix passes IsScaled or
            // Is90Rotated, bboxRotated is true and tiles sit at whole multiples of the transformed
            // size. Otherwise each step origin goes through the matrix.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (matrix.IsScaled() || matrix.Is90Rotated())
                    bboxRotated = true;
                else
                    bboxRotated = false;
            }
            else
            {
                bboxRotated = false;
            }

            double[] c1c3 = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double xsize = c1c3[2] - c1c3[0];
            double ysize = c1c3[3] - c1c3[1];

            // Truncated sizes are forced to at least 1 because they are used as divisors below.
            int xsizei = (int)xsize;
            int ysizei = (int)ysize;

            if (xsizei == 0)
                xsizei = 1;
            if (ysizei == 0)
                ysizei = 1;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Maps the clip box into pattern space to find which steps can reach it.
            double[] c1c3i = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // Example: with XStep 10, Bbox 0 to 10 and the clip box spanning 25 to 47 in pattern
            // space, i1 = floor(15/10) = 1 and i2 = ceil(47/10) = 5.
            int i1 = (int)Floor((c1c3i[0] - pattern.Bbox[2]) / pattern.XStep);
            int i2 = (int)Ceiling((c1c3i[2] - pattern.Bbox[0]) / pattern.XStep);
            int j1 = (int)Floor((c1c3i[1] - pattern.Bbox[3]) / pattern.YStep);
            int j2 = (int)Ceiling((c1c3i[3] - pattern.Bbox[1]) / pattern.YStep);

            // C# integer division truncates toward zero, so a position left of or above the
            // translation is lowered by one: X1 - mmtx = -5 with xsizei 10 gives 0, then -1. The
            // results only ever widen the index range.
            if (bboxRotated)
            {
                int mmtx = (int)(matrix.TX + 0.5);
                int mmty = (int)(matrix.TY + 0.5);

                int ii1 = (bounds.X1 - mmtx) / xsizei;

                if (bounds.X1 < mmtx)
                    ii1--;

                if (ii1 < i1)
                    i1 = ii1;

                int ii2 = (bounds.X2 - mmtx) / xsizei;

                if (bounds.X2 <= mmtx)
                    ii2--;

                if (ii2 > i2)
                    i2 = ii2;

                int jj1 = (bounds.Y1 - mmty) / ysizei;

                if (bounds.Y1 < mmty)
                    jj1--;

                if (jj1 < j1)
                    j1 = jj1;

                int jj2 = (bounds.Y2 - mmty) / ysizei;

                if (bounds.Y2 <= mmty)
                    jj2--;

                if (jj2 > j2)
                    j2 = jj2;
            }

            // Offset of the transformed Bbox corner from the translation, added to each
            // transformed step origin in the general path.
            double ixf = c1c3[0] - matrix.TX;
            double iyf = c1c3[1] - matrix.TY;

            // Scratch surface the size of the clip box; tile positions below are relative to
            // bounds.X1 and Y1.
            PdfRenderingSurface backdrop = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

            // The nested instance has its own single base state, so tile copies do not use this
            // instance's stack.
            IconSite stub = new IconSite(backdrop, rendererType, surfaceMode, painter.lineInstance);

            // A nonzero ArgbFill recolors pattern.Tile itself before any copy, so the change stays
            // on the tile.
            if (pattern.ArgbFill != 0)
                tile.SetColorForOpaquePixels(pattern.ArgbFill);

            // If the first column starts right of the left edge, one more column is added on the
            // left so the edge is covered; the same is done for rows below.
            int ixx = (int)(matrix.TX + i1 * xsize + 0.5) - bounds.X1;

            if (ixx > 0)
                i1--;

            int iyy = (int)(matrix.TY + j1 * ysize + 0.5) - bounds.Y1;

            if (iyy > 0)
                j1--;

            // Applied once to the finished scratch surface, not per tile.
            IMaskRenderingSurface imask = state.sessionMap.sessionMap;

            if (bboxRotated)
            {
                for (int i = i1; i <= i2; i++)
                {
                    ixx = (int)(matrix.TX + i * xsize + 0.5) - bounds.X1;

                    // Skips columns that lie wholly left or right of the scratch surface.
                    if (ixx + pattern.Tile.Bounds.Width >= 0 && ixx < bounds.Width)
                    {
                        int destXt;
                        int destWidth;
                        int srcWidth;

                        // Arguments go to SelectNetwork as source x, source y, width, height, dest
                        // x, dest y. So destXt and destY are source offsets, and destWidth and
                        // destHeight are destination positions. With a 16-pixel tile, ixx = -5
                        // gives source x 5, dest x 0 and width 11.
                        if (ixx < 0)
                        {
                            destXt = -ixx;
                            destWidth = 0;
                            srcWidth = pattern.Tile.Bounds.Width + ixx;
                        }
                        else
                        {
                            destXt = 0;
                            destWidth = ixx;
                            srcWidth = pattern.Tile.Bounds.Width;
                        }

                        // Trims the copy at the right edge: a bounds width of 100 with ixx 90
                        // gives width 10 instead of 16.
                        if (destWidth + srcWidth > bounds.Width)
                        {
                            srcWidth = bounds.Width - destWidth;
                        }

                        for (int j = j1; j <= j2; j++)
                        {
                            iyy = (int)(matrix.TY + j * ysize + 0.5) - bounds.Y1;

                            if ((iyy + pattern.Tile.Bounds.Height >= 0) && iyy < bounds.Height)
                            {
                                int destY;
                                int destHeight;
                                int srcHeight;

                                if (iyy < 0)
                                {
                                    destY = -iyy;
                                    destHeight = 0;
                                    // At the top edge, the source y moves down by the overlap and
                                    // the height shrinks by the same amount.
                                    srcHeight = pattern.Tile.Bounds.Height - destY;
                                }
                                else
                                {
                                    destY = 0;
                                    destHeight = iyy;
                                    srcHeight = pattern.Tile.Bounds.Height;
                                }

                                if (destHeight + srcHeight > bounds.Height)
                                {
                                    srcHeight = bounds.Height - destHeight;
                                }

                                stub.SelectNetwork(tile, destXt, destY, srcWidth, srcHeight, destWidth, destHeight, null, 0);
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
                        // General path: the step origin (i*XStep, j*YStep) is transformed, shifted
                        // by the Bbox offset, rounded, and made relative to the clip box.
                        double x = i * pattern.XStep;
                        double y = j * pattern.YStep;

                        matrix.TransformPoint(ref x, ref y);

                        ixx = (int)(x + ixf + 0.5) - bounds.X1;

                        // Tile size here comes from tile.logInstance and timerMap, whereas the
                        // integer path uses tile.Bounds.
                        if (ixx + pattern.Tile.logInstance >= 0 && ixx < bounds.Width)
                        {
                            iyy = (int)(y + iyf + 0.5) - bounds.Y1;

                            if (iyy + pattern.Tile.timerMap >= 0)
                            {
                                if (iyy < bounds.Height)
                                {
                                    int destXt;
                                    int destWidth;
                                    int srcWidth;

                                    if (ixx < 0)
                                    {
                                        destXt = -ixx;
                                        destWidth = 0;
                                        srcWidth = pattern.Tile.logInstance + ixx;
                                    }
                                    else
                                    {
                                        destXt = 0;
                                        destWidth = ixx;
                                        srcWidth = pattern.Tile.logInstance;
                                    }

                                    if (destWidth + srcWidth > bounds.Width)
                                    {
                                        srcWidth = bounds.Width - destWidth;
                                    }

                                    int destY;
                                    int destHeight;
                                    int srcHeight;

                                    if (iyy < 0)
                                    {
                                        destY = -iyy;
                                        destHeight = 0;
                                        srcHeight = pattern.Tile.timerMap - destY;
                                    }
                                    else
                                    {
                                        destY = 0;
                                        destHeight = iyy;
                                        srcHeight = pattern.Tile.timerMap;
                                    }

                                    if (destHeight + srcHeight > bounds.Height)
                                    {
                                        srcHeight = bounds.Height - destHeight;
                                    }

                                    stub.SelectNetwork(tile, destXt, destY, srcWidth, srcHeight, destWidth, destHeight, null, 0);
                                }
                            }
                        }
                    }
                }
            }

            // Opacity, rounded to a byte as in the image methods, is written into the clip mask
            // before the final copy.
            if (imask != null)
                imask.Adjust((byte)((opacity * 0xff) + 0.5));

            // Composites the scratch surface onto this surface at the clip box origin through the
            // clip mask.
            SelectNetwork(backdrop, 0, 0, backdrop.logInstance, backdrop.timerMap, bounds.X1, bounds.Y1, imask, 0);
        }

        /// <summary>
        /// Tiles pattern like ShowQueue, with two coordinate differences. The clip box is mapped
        /// into pattern space from (0, 0) to its X2, Y2. The integer path also places tiles at TX +
        /// i*xsize without subtracting bounds.X1 and Y1. The general path and the final copy still
        /// work relative to the clip box origin.
        /// </summary>
        internal void ResolveDeployment(GraphicPattern pattern, double opacity)
        {
            ActionStream state = stateStack.Peek();

            if (state.sessionMap.lineInstance.Width == 0 || state.sessionMap.lineInstance.Height == 0)
                return;

            BoundingBox bounds = state.sessionMap.lineInstance;

            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(patternMatrix);
            matrix.Multiply(pattern.Matrix);

            bool bboxRotated;

            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (matrix.IsScaled() || matrix.Is90Rotated())
                    bboxRotated = true;
                else
                    bboxRotated = false;
            }
            else
            {
                bboxRotated = false;
            }

            double[] c1c3 = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double xsize = c1c3[2] - c1c3[0];
            double ysize = c1c3[3] - c1c3[1];

            int xsizei = (int)xsize;
            int ysizei = (int)ysize;

            if (xsizei == 0)
                xsizei = 1;
            if (ysizei == 0)
                ysizei = 1;

            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            // Starting from (0, 0) makes the index range cover everything from the device origin
            // to the clip box's far corner.
            double[] c1c3i = inverse.TransformRectangle(0, 0, bounds.X2, bounds.Y2);

            int i1 = (int)Floor((c1c3i[0] - pattern.Bbox[2]) / pattern.XStep);
            int i2 = (int)Ceiling((c1c3i[2] - pattern.Bbox[0]) / pattern.XStep);
            int j1 = (int)Floor((c1c3i[1] - pattern.Bbox[3]) / pattern.YStep);
            int j2 = (int)Ceiling((c1c3i[3] - pattern.Bbox[1]) / pattern.YStep);

            if (bboxRotated)
            {
                int mmtx = (int)(matrix.TX + 0.5);
                int mmty = (int)(matrix.TY + 0.5);

                int ii1 = (bounds.X1 - mmtx) / xsizei;

                if (bounds.X1 < mmtx)
                    ii1--;

                if (ii1 < i1)
                    i1 = ii1;

                int ii2 = (bounds.X2 - mmtx) / xsizei;

                if (bounds.X2 <= mmtx)
                    ii2--;

                if (ii2 > i2)
                    i2 = ii2;

                int jj1 = (bounds.Y1 - mmty) / ysizei;

                if (bounds.Y1 < mmty)
                    jj1--;

                if (jj1 < j1)
                    j1 = jj1;

                int jj2 = (bounds.Y2 - mmty) / ysizei;

                if (bounds.Y2 <= mmty)
                    jj2--;

                if (jj2 > j2)
                    j2 = jj2;
            }

            double ixf = c1c3[0] - matrix.TX;
            double iyf = c1c3[1] - matrix.TY;

            PdfRenderingSurface backdrop = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

            IconSite stub = new IconSite(backdrop, rendererType, surfaceMode, painter.lineInstance);

            if (pattern.ArgbFill != 0)
                tile.SetColorForOpaquePixels(pattern.ArgbFill);

            // Here the column and row tests use positions measured from the device origin rather
            // than from the clip box.
            int ixx = (int)(matrix.TX + i1 * xsize - 0 + 0.5);

            if (ixx > 0)
                i1--;

            int iyy = (int)(matrix.TY + j1 * ysize - 0 + 0.5);

            if (iyy > 0)
                j1--;

            IMaskRenderingSurface imask = state.sessionMap.sessionMap;

            if (bboxRotated)
            {
                for (int i = i1; i <= i2; i++)
                {
                    // Column position is compared with bounds.Width without being shifted by
                    // bounds.X1.
                    ixx = (int)(matrix.TX + i * xsize - 0f + 0.5);

                    if (ixx + pattern.Tile.Bounds.Width >= 0 && ixx < bounds.Width)
                    {
                        int destXt;
                        int destWidth;
                        int srcWidth;

                        if (ixx < 0)
                        {
                            destXt = -ixx;
                            destWidth = 0;
                            srcWidth = pattern.Tile.Bounds.Width + ixx;
                        }
                        else
                        {
                            destXt = 0;
                            destWidth = ixx;
                            srcWidth = pattern.Tile.Bounds.Width;
                        }

                        if (destWidth + srcWidth > bounds.Width)
                        {
                            srcWidth = bounds.Width - destWidth;
                        }

                        for (int j = j1; j <= j2; j++)
                        {
                            iyy = (int)(matrix.TY + j * ysize - 0f + 0.5);

                            if ((iyy + pattern.Tile.Bounds.Height >= 0) && iyy < bounds.Height)
                            {
                                int destY;
                                int destHeight;
                                int srcHeight;

                                if (iyy < 0)
                                {
                                    destY = -iyy;
                                    destHeight = 0;
                                    srcHeight = pattern.Tile.Bounds.Height - destY;
                                }
                                else
                                {
                                    destY = 0;
                                    destHeight = iyy;
                                    srcHeight = pattern.Tile.Bounds.Height;
                                }

                                if (destHeight + srcHeight > bounds.Height)
                                {
                                    srcHeight = bounds.Height - destHeight;
                                }

                                stub.SelectNetwork(tile, destXt, destY, srcWidth, srcHeight, destWidth, destHeight, null, 0);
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
                        double x = i * pattern.XStep;
                        double y = j * pattern.YStep;

                        matrix.TransformPoint(ref x, ref y);

                        // Unlike the integer path above, this path still subtracts bounds.X1 and
                        // Y1.
                        ixx = (int)(x + ixf + 0.5) - bounds.X1;

                        if (ixx + pattern.Tile.logInstance >= 0 && ixx < bounds.Width)
                        {
                            iyy = (int)(y + iyf + 0.5) - bounds.Y1;

                            if (iyy + pattern.Tile.timerMap >= 0)
                            {
                                if (iyy < bounds.Height)
                                {
                                    int destXt;
                                    int destWidth;
                                    int srcWidth;

                                    if (ixx < 0)
                                    {
                                        destXt = -ixx;
                                        destWidth = 0;
                                        srcWidth = pattern.Tile.logInstance + ixx;
                                    }
                                    else
                                    {
                                        destXt = 0;
                                        destWidth = ixx;
                                        srcWidth = pattern.Tile.logInstance;
                                    }

                                    if (destWidth + srcWidth > bounds.Width)
                                    {
                                        srcWidth = bounds.Width - destWidth;
                                    }

                                    int destY;
                                    int destHeight;
                                    int srcHeight;

                                    if (iyy < 0)
                                    {
                                        destY = -iyy;
                                        destHeight = 0;
                                        srcHeight = pattern.Tile.timerMap - destY;
                                    }
                                    else
                                    {
                                        destY = 0;
                                        destHeight = iyy;
                                        srcHeight = pattern.Tile.timerMap;
                                    }

                                    if (destHeight + srcHeight > bounds.Height)
                                    {
                                        srcHeight = bounds.Height - destHeight;
                                    }

                                    stub.SelectNetwork(tile, destXt, destY, srcWidth, srcHeight, destWidth, destHeight, null, 0);
                                }
                            }
                        }
                    }
                }
            }

            // Same opacity step as in ShowQueue, applied to the top state's clip mask.
            if (imask != null)
                imask.Adjust((byte)((opacity * 0xff) + 0.5));

            // Copies the scratch surface to the clip box origin, as ShowQueue does.
            SelectNetwork(backdrop, 0, 0, backdrop.logInstance, backdrop.timerMap, bounds.X1, bounds.Y1, imask, 0);
        }
    }
}
