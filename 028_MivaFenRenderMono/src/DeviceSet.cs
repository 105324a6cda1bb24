/*
 * Rasterizes vector paths, images and tiled patterns onto a target rendering surface while
 * tracking a stack of graphics states. Each path or image draw clears the shared edge, vertex and
 * polygon stores and flattens the geometry through pathFlattener. It then bounds the scan
 * converter by the top state's active box and hands the result, with a fresh surface context, to
 * scanlineRenderer. The top of stateStack supplies the active box, the blend mode that selects an
 * entry of blenders, and an optional mask surface that reaches fillSettings through clipMask.
 * Transforms flow from baseMatrix through HideSymbol into renderMatrix, which path and image calls
 * read. Pattern fills start from patternMatrix and copy their tiles onto a temporary surface
 * through a second instance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using gr = MivaFen.Rendering.Core;
using Math = System.Math;

namespace MivaFen.Render.Mono
{
    internal class DeviceSet
    {
        /// <summary>
        /// Passed to targetSurface.ReplaceTextFile each time a drawing context is made, and handed
        /// on unchanged to the nested instances created for pattern tiling.
        /// </summary>
        private int contextMode;
        /// <summary>
        /// Passed to RemoveFunction on the target surface in the constructor and on each mask
        /// surface newly created in SelectProject, so both kinds of surface get the same mode.
        /// </summary>
        private int surfaceMode;
        /// <summary>
        /// Opaque value kept for callers through ReduceEditor; no drawing code in this class reads
        /// it.
        /// </summary>
        private object userState;
        /// <summary>
        /// Transform read by every path and image draw; only HideSymbol recomputes it, from
        /// baseMatrix combined with a per-call matrix.
        /// </summary>
        private PdfMatrix renderMatrix;
        /// <summary>
        /// Replaced by a copy in ExitEditor, so later edits to the caller's matrix do not reach it;
        /// drawing sees a new base only after the next HideSymbol.
        /// </summary>
        private PdfMatrix baseMatrix; //current matrix
        /// <summary>
        /// Starting transform for pattern fills in HideStub and CloneDisk, set by SortDomain and
        /// independent of renderMatrix.
        /// </summary>
        private PdfMatrix patternMatrix;
        /// <summary>
        /// Never empties: the constructor pushes a base entry and ReplaceTextFile stops popping
        /// while one entry is left, so every Peek in this class has an entry to return.
        /// </summary>
        private Stack<StreamConverter> stateStack; //state stack
        /// <summary>
        /// Sixteen entries indexed by the integer value of the top state's PdfBlendMode; the chosen
        /// entry is assigned to each new drawing context's rootVersion.
        /// </summary>
        private ServerTable[] blenders;
        /// <summary>
        /// Shared fill description reused by every render: BatchBuildEditor, InsertDrive and
        /// JoinBookmark set nextQuery, each render sets lastVariable first, and lineCollection is
        /// set only around fills and images and then reset, so no call inherits a stale value.
        /// </summary>
        private RegistrySite fillSettings;
        /// <summary>
        /// Reused object that FindContext reconfigures with the state's mask surface and active box
        /// whenever the top state carries a mask.
        /// </summary>
        private ToolbarType clipMask;
        /// <summary>
        /// edgeStore, vertexStore and polygonStore are cleared with OpenPackage at the start of
        /// each path or image draw, so no geometry carries over between draws.
        /// </summary>
        private OutlineInvoker edgeStore;
        /// <summary>
        /// Built over edgeStore and given to scanConverter, so both work on the same edges.
        /// </summary>
        private DialogStack edgeList;
        private RegistryEventArgs vertexStore;
        private MenuItemOptions polygonStore;
        /// <summary>
        /// Reads from vertexStore; its ReduceAssistant value is set on every draw, to 1 for fills,
        /// masks and images and from renderMatrix.Expansion for BatchBuildEditor strokes.
        /// </summary>
        private StoreLoader pathFlattener;
        /// <summary>
        /// Bounded on every draw by EditXmlFile, then fed either a stroke through EditFile or a
        /// flattened fill through ClearAssistant.
        /// </summary>
        private PathEventArgs scanConverter;
        /// <summary>
        /// Built from the constructor's rendererOptions; its activeUserData is what the nested
        /// pattern instances receive as their options array.
        /// </summary>
        private ComponentInvoker scanlineRenderer;
        /// <summary>
        /// Holds mask surfaces by size: SelectProject asks it for one of a given width and height,
        /// and ReplaceTextFile hands a popped state's surface back through ClearPlugin.
        /// </summary>
        private ActivatorTree maskCache;
        private PdfRenderingSurface targetSurface;

        /// <summary>
        /// Stores the surface and modes, builds the rasterizing pipeline and pushes the base state.
        /// None of the pipeline objects is replaced later, so every draw reuses the same stores,
        /// converter and renderer.
        /// </summary>
        internal DeviceSet(PdfRenderingSurface surface, int contextMode, int surfaceMode, int[] rendererOptions)
        {
            targetSurface = surface;
            this.contextMode = contextMode;
            this.surfaceMode = surfaceMode;

            renderMatrix = new PdfMatrix();
            baseMatrix = new PdfMatrix();
            patternMatrix = new PdfMatrix();
            fillSettings = new RegistrySite();
            edgeStore = new OutlineInvoker();
            edgeList = new DialogStack(edgeStore);
            vertexStore = new RegistryEventArgs();
            polygonStore = new MenuItemOptions();
            pathFlattener = new StoreLoader(1, vertexStore);
            scanConverter = new PathEventArgs(edgeList);
            scanlineRenderer = new ComponentInvoker(rendererOptions);
            clipMask = new ToolbarType();
            maskCache = new ActivatorTree();
            stateStack = new Stack<StreamConverter>();

            // Applied before any drawing, with the same surfaceMode that new mask surfaces receive
            // later.
            surface.RemoveFunction(surfaceMode);

            // Both optionsToken and activeUserData start as the full surface bounds;
            // activeUserData is the box that every later draw, ConnectAddin query and pattern fill
            // reads.
            FunctionDictionary sc = new FunctionDictionary();
            sc.optionsToken = new BoundingBox(surface.Bounds);
            sc.activeUserData = new BoundingBox(surface.Bounds);
            // This base entry is the one ReplaceTextFile never pops.
            var b = new StreamConverter();
            b.generatorHandle = sc;
            stateStack.Push(b);

            // Slots 0, 13, 14 and 15 all hold a ClientSerializer, and each other slot holds its
            // own type. Draws index the table with (int)filterList, so every blend mode in use
            // must map to 0 through 15.
            blenders = new ServerTable[16];
            blenders[0] = new ClientSerializer();
            blenders[1] = new BitmapLayout();
            blenders[2] = new VectorHelper();
            blenders[3] = new StoreAttribute();
            blenders[4] = new TextFileInfo();
            blenders[5] = new Teltanex();
            blenders[6] = new ProcessTable();
            blenders[7] = new PackageTable();
            blenders[8] = new StoreHelper();
            blenders[9] = new ComponentResolver();
            blenders[10] = new PageQueue();
            blenders[11] = new ConditionTree();
            blenders[12] = new ProjectSerializer();
            blenders[13] = new ClientSerializer();
            blenders[14] = new ClientSerializer();
            blenders[15] = new ClientSerializer();
        }

        internal object ReduceEditor
        {
            get { return userState; }
            set { userState = value; }
        }

        /// <summary>
        /// Returns the live baseMatrix object, not a copy; ExitEditor swaps in a new object, so a
        /// reference taken before that call no longer tracks the base.
        /// </summary>
        internal PdfMatrix OpenIcon
        {
            get { return baseMatrix; }
        }

        internal PdfRenderingSurface FreeStore
        {
            get { return targetSurface; }
        }

        /// <summary>
        /// Returns the top state's mask surface, which may be null; the draws use the same null
        /// test to decide whether to clip through clipMask.
        /// </summary>
        internal IMaskRenderingSurface EditXmlFile()
        {
            return stateStack.Peek().generatorHandle.generatorHandle;
        }

        /// <summary>
        /// Rebuilds renderMatrix in place from baseMatrix before multiplying by matrix, so calling
        /// it twice with the same argument gives the same result instead of compounding.
        /// </summary>
        internal void HideSymbol(PdfMatrix matrix)
        {
            renderMatrix.UpdateFrom(baseMatrix);
            renderMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Copies matrix so the caller may reuse its instance; renderMatrix keeps the old base
        /// until HideSymbol runs again.
        /// </summary>
        internal void ExitEditor(PdfMatrix matrix)
        {
            baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Copies matrix; only the pattern fills read it, so path and image draws are unaffected.
        /// </summary>
        internal void SortDomain(PdfMatrix matrix)
        {
            patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the X1, Y1, Width and Height of the top state's active box, the same box that
        /// bounds every scan conversion.
        /// </summary>
        internal void ConnectAddin(ref int x, ref int y, ref int width, ref int height)
        {
            StreamConverter sc = stateStack.Peek();
            x = sc.generatorHandle.activeUserData.X1;
            y = sc.generatorHandle.activeUserData.Y1;
            width = sc.generatorHandle.activeUserData.Width;
            height = sc.generatorHandle.activeUserData.Height;
        }

        /// <summary>
        /// Fills the whole target surface with the four components directly, without consulting the
        /// state stack.
        /// </summary>
        internal void LoadConnection(byte component0, byte component1, byte component2, byte component3)
        {
            targetSurface.Clear(component0, component1, component2, component3);
        }

        /// <summary>
        /// Saves a state by pushing a copy of the top entry tagged with stateName, so
        /// ReplaceTextFile can pop back to it. Because FormatAssembly writes to the new top object,
        /// a blend mode set afterwards leaves the saved entry's blend mode as it was.
        /// </summary>
        internal void DisableStream(string stateName)
        {
            StreamConverter oldsc = stateStack.Peek();
            StreamConverter newsc = new StreamConverter(oldsc);
            newsc.activeUserData = stateName;
            stateStack.Push(newsc);
        }

        /// <summary>
        /// Sets the blend mode on the top entry only; popping that entry undoes it, and until then
        /// it selects the blenders slot used by every context this class creates.
        /// </summary>
        internal void FormatAssembly(PdfBlendMode blendMode)
        {
            stateStack.Peek().filterList = blendMode;
        }

        internal PdfBlendMode ClearAssistant()
        {
            return stateStack.Peek().filterList;
        }

        /// <summary>
        /// Restores a saved state. With a name, it pops until it removes the entry carrying that
        /// name, or stops when only the base entry is left if none matches. With null, it pops
        /// exactly one entry. With only the base entry on the stack it does nothing.
        /// </summary>
        internal void ReplaceTextFile(string stateName)
        {
            if (stateStack.Count > 1) ////pop saved states
            {
                StreamConverter sc;
                if (stateName != null)
                {
                    sc = stateStack.Pop();
                    while (sc.activeUserData != stateName && stateStack.Count > 1)
                        sc = stateStack.Pop();
                }
                else sc = stateStack.Pop();
                // When the popped entry's generatorHandle.filterList surface differs from the one
                // the new top uses, it is cleared and returned to maskCache; if both share it, the
                // surface stays in use.
                if (sc.generatorHandle.filterList != null) //cleanup old backdrop bitmap if any.
                {
                    if (sc.generatorHandle.filterList != stateStack.Peek().generatorHandle.filterList)
                    {
                        (sc.generatorHandle.filterList as PdfRenderingSurface).Clear(0);
                        maskCache.ClearPlugin(sc.generatorHandle.filterList);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes path in a single colour. The path is flattened without a matrix and renderMatrix
        /// goes to the stroke conversion instead; the value that EditFile returns becomes the
        /// opacity of the final render.
        /// </summary>
        internal void BatchBuildEditor(GraphicPath path, StrokeContext stroke,
            bool antialias, byte[] color) //Draw the graphics path provided.
        {
            // Clears every store and the scan converter so nothing from the previous draw is
            // rasterized again.
            edgeStore.OpenPackage();
            vertexStore.OpenPackage();
            polygonStore.OpenPackage();
            scanConverter.FreeStore();
            // Example: an Expansion of 0.25 is raised to 1, while 3 passes through unchanged.
            var strokeThickness = renderMatrix.Expansion;
            if (strokeThickness < 1)
                strokeThickness = 1;
            pathFlattener.ReduceAssistant(strokeThickness);

            pathFlattener.HideSymbol(path, false, polygonStore);

            StreamConverter sc = stateStack.Peek();
            // Limits scan conversion to the top state's active box.
            scanConverter.EditXmlFile(sc.generatorHandle.activeUserData.X1, sc.generatorHandle.activeUserData.Y1,
                                sc.generatorHandle.activeUserData.X2, sc.generatorHandle.activeUserData.Y2);

            // The stroke conversion gets a scale of 1 and no antialias flag here; antialias is
            // passed only to this call, not to fillSettings.
            double opacity = scanConverter.EditFile(pathFlattener, stroke, renderMatrix, 1, false, antialias);

            //set fill pattern
            int argbPaint = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) +
                            color[2];
            // A new context is requested for every draw; its paint comes from the packed colour
            // and its blender from the top state's blend mode.
            var context = targetSurface.ReplaceTextFile(contextMode); //create a context for this scanline line
            fillSettings.nextQuery = context.UpdateTreeNode(argbPaint);
            context.rootVersion = blenders[(int)sc.filterList];
            // With a mask surface on the top state, clipMask is pointed at it and the active box
            // and attached to fillSettings; otherwise lastVariable is set to null so a previous
            // draw's mask is not applied again.
            if (sc.generatorHandle.generatorHandle != null)
            {
                clipMask.FindContext(sc.generatorHandle.generatorHandle, sc.generatorHandle.activeUserData.X1,
                                   sc.generatorHandle.activeUserData.Y1, sc.generatorHandle.activeUserData.Width,
                                   sc.generatorHandle.activeUserData.Height);
                fillSettings.lastVariable = clipMask;
            }
            else fillSettings.lastVariable = null;
            // Renders with the opacity returned by the stroke conversion.
            scanlineRenderer.EditComponent(scanConverter, fillSettings, context, false, opacity);
        }

        /// <summary>
        /// Fills path in a single colour under fillMode. Unlike the stroke path, the geometry is
        /// flattened through renderMatrix and loaded with ClearAssistant, and antialias travels in
        /// fillSettings.lineCollection rather than in the converter.
        /// </summary>
        internal void InsertDrive(GraphicPath path, PdfFillMode fillMode, bool antialias,
                           byte[] color) //Draw the graphics path provided.
        {
            edgeStore.OpenPackage();
            vertexStore.OpenPackage();
            polygonStore.OpenPackage();
            scanConverter.FreeStore();

            double strokeThickness = 1;
            // A fixed value of 1 is used for fills, whatever the render scale.
            pathFlattener.ReduceAssistant(strokeThickness);

            // renderMatrix is applied while flattening, so the converter receives device-space
            // polygons.
            pathFlattener.EditXmlFile(path, renderMatrix, true, polygonStore);

            StreamConverter sc = stateStack.Peek();
            scanConverter.EditXmlFile(sc.generatorHandle.activeUserData.X1, sc.generatorHandle.activeUserData.Y1,
                                sc.generatorHandle.activeUserData.X2, sc.generatorHandle.activeUserData.Y2);
            scanConverter.ClearAssistant(pathFlattener, 0);
            scanConverter.OpenIcon = fillMode;
            // color needs at least four bytes: color[3] fills the top byte and color[0], color[1],
            // color[2] the lower three. Example: {255, 128, 0, 255} packs to 0xFFFF8000; a top
            // byte of 128 or more gives a negative int with the same bit pattern.
            int argbPaint = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) +
                            color[2];
            var context = targetSurface.ReplaceTextFile(contextMode); //create a context for this scanline line
            fillSettings.nextQuery = context.UpdateTreeNode(argbPaint);
            // Antialiasing for fills is carried by fillSettings rather than by the scan converter.
            fillSettings.lineCollection = antialias;
            context.rootVersion = blenders[(int)sc.filterList];
            if (sc.generatorHandle.generatorHandle != null)
            {
                clipMask.FindContext(sc.generatorHandle.generatorHandle, sc.generatorHandle.activeUserData.X1,
                                   sc.generatorHandle.activeUserData.Y1, sc.generatorHandle.activeUserData.Width,
                                   sc.generatorHandle.activeUserData.Height);
                fillSettings.lastVariable = clipMask;
            }
            else fillSettings.lastVariable = null;
            // Fills render at a fixed opacity of 1; the colour's alpha travels in the packed
            // paint.
            scanlineRenderer.EditComponent(scanConverter, fillSettings, context, false, 1);
            // Resetting here keeps later draws that never set the flag, such as strokes, from
            // inheriting antialiasing.
            fillSettings.lineCollection = false;
        }

        /// <summary>
        /// Rasterizes path, stroked when stroke is non-null and filled otherwise, into a mask
        /// surface rather than the target. It then hands that mask and its area to the top state's
        /// ClearBitmap together with fillMask. When the top state's rootVersion flag and fillMask
        /// are both true, the scan bounds are effectively unlimited and the state's own mask is not
        /// applied.
        /// </summary>
        internal void SelectProject(GraphicPath path, StrokeContext stroke,
            PdfFillMode fillMode, bool fillMask)
            //draws graphics path with either a stroke color or a fill color
        {
            edgeStore.OpenPackage();
            vertexStore.OpenPackage();
            polygonStore.OpenPackage();
            scanConverter.FreeStore();


            double strokeThickness = 1;
            pathFlattener.ReduceAssistant(strokeThickness);

            // For strokes the path is flattened with a new default PdfMatrix and renderMatrix goes
            // to EditFile instead; for fills renderMatrix is applied during flattening.
            if (stroke != null)
                pathFlattener.EditXmlFile(path, new PdfMatrix(), false, polygonStore);
            else
                pathFlattener.EditXmlFile(path, renderMatrix, true, polygonStore);

            StreamConverter sc = stateStack.Peek();
            // In the unbounded case ±999999 lets the converter keep geometry far outside the
            // active box.
            if (sc.generatorHandle.rootVersion && fillMask)
                scanConverter.EditXmlFile(-999999, -999999, 999999, 999999);
            else
                scanConverter.EditXmlFile(sc.generatorHandle.activeUserData.X1,
                                    sc.generatorHandle.activeUserData.Y1, sc.generatorHandle.activeUserData.X2,
                                    sc.generatorHandle.activeUserData.Y2); //for fill mask bounds is whole surface


            double opacity = 1;
            if (stroke != null)
            {
                // Uses M11 of renderMatrix, falling back to M12 when M11 is below 0.0001, so a
                // zero or negative M11 still yields a scale. Example: M11 = 0 and M12 = 2 gives 2.
                var scale = renderMatrix.M11;
                if (scale < 0.0001) scale = renderMatrix.M12; //probably printer
                opacity = scanConverter.EditFile(pathFlattener, stroke, renderMatrix, scale, false, false);
            }
            else
            {
                scanConverter.ClearAssistant(pathFlattener, 0);
                scanConverter.OpenIcon = fillMode;
            }
            IMaskRenderingSurface mask = null;
            // The brush area is taken from scanConverter.lockInstance when ExtractTemplate is
            // true, with 1 added to the third and fourth values; otherwise a default BoundingBox
            // is used.
            var foregroundBrushArea = scanConverter.lockInstance.ExtractTemplate ? new BoundingBox(scanConverter.lockInstance.uriMap,
                scanConverter.lockInstance.rootVersion, scanConverter.lockInstance.syncObjectCount + 1,
                           scanConverter.lockInstance.lineCollection + 1) : new BoundingBox();
            // Outside the unbounded case, the area's X2 and Y2 sides are clamped to the active
            // box; X1 and Y1 are left as produced by the converter.
            if (!(sc.generatorHandle.rootVersion && fillMask))
            {
                if (foregroundBrushArea.X2 > sc.generatorHandle.activeUserData.X2)
                    foregroundBrushArea.X2 = sc.generatorHandle.activeUserData.X2;
                if (foregroundBrushArea.Y2 > sc.generatorHandle.activeUserData.Y2)
                    foregroundBrushArea.Y2 = sc.generatorHandle.activeUserData.Y2;
            }
            // Only an area with positive width and height gets a mask; otherwise mask stays null
            // and ClearBitmap still runs with it.
            if (foregroundBrushArea.X2 > foregroundBrushArea.X1 && foregroundBrushArea.Y2 > foregroundBrushArea.Y1)
            {
                // A cached surface of the same width and height is reused with only its MaskBounds
                // moved; otherwise a new surface is created on the target at the area's position
                // and given surfaceMode.
                mask = maskCache.EditComponent(foregroundBrushArea.Width, foregroundBrushArea.Height);
                if (mask == null)
                {
                    mask = targetSurface.SortDomain(foregroundBrushArea.X1, foregroundBrushArea.Y1, foregroundBrushArea.Width,
                                          foregroundBrushArea.Height);
                    (mask as PdfRenderingSurface).RemoveFunction(surfaceMode);
                }
                else
                {
                    mask.MaskBounds.X1 = foregroundBrushArea.X1;
                    mask.MaskBounds.Y1 = foregroundBrushArea.Y1;
                    mask.MaskBounds.X2 = foregroundBrushArea.X2;
                    mask.MaskBounds.Y2 = foregroundBrushArea.Y2;
                }

                //render the clipping path
                var context = mask.GetMaskRenderer() as CommandService;
                // The state's mask clips this render only outside the unbounded case; every other
                // branch clears lastVariable so the shared fillSettings keeps no stale mask.
                if (sc.generatorHandle.generatorHandle != null)
                {
                    if (!(sc.generatorHandle.rootVersion && fillMask))
                    {
                        clipMask.FindContext(sc.generatorHandle.generatorHandle, sc.generatorHandle.activeUserData.X1,
                                           sc.generatorHandle.activeUserData.Y1, sc.generatorHandle.activeUserData.Width,
                                           sc.generatorHandle.activeUserData.Height);
                        fillSettings.lastVariable = clipMask;
                    }
                    else fillSettings.lastVariable = null;
                }
                else fillSettings.lastVariable = null;
                // Renders into the mask surface's own renderer, not into targetSurface.
                scanlineRenderer.EditComponent(scanConverter, fillSettings, context, false, opacity);
            }
            // Runs even when no mask was produced, passing null with the computed area.
            sc.generatorHandle.ClearBitmap(mask, foregroundBrushArea, fillMask);
        }

        /// <summary>
        /// Intersects the box from (x, y) to (x + width, y + height) with the active box. If the
        /// state has a generatorHandle.filterList surface, it extracts that region from it. Either
        /// way it passes the result, possibly null, to ClearBitmap with fillMask false.
        /// </summary>
        internal void BatchBuildStub(int x, int y, int width, int height)
        {
            StreamConverter sc = stateStack.Peek();
            var clipbox = new BoundingBox(x, y,
                                       x + width, y + height);
            clipbox = BoundingBox.Intersect(clipbox, sc.generatorHandle.activeUserData);

            IMaskRenderingSurface mask = null;
            if (sc.generatorHandle.filterList != null)
                mask = sc.generatorHandle.filterList.Extract(clipbox);
            sc.generatorHandle.ClearBitmap(mask, clipbox, false);
        }

        /// <summary>
        /// Hands mask to the top state's generatorHandle through FindContext, affecting what later
        /// draws see through that entry.
        /// </summary>
        internal void CopyPath(IMaskRenderingSurface mask)
        {
            stateStack.Peek().generatorHandle.FindContext(mask);
        }

        /// <summary>
        /// Draws an image context, with an optional mask context, over the unit square placed by
        /// renderMatrix. Each context gets a ProcessFactory built from the inverse of renderMatrix
        /// multiplied by a scale of 1/width and 1/height of its own image, so an image and a mask
        /// of different sizes each get their own mapping. The remaining steps follow the fill path
        /// and end in scanlineRenderer.ClearPlugin.
        /// </summary>
        internal void JoinBookmark(TreeNodeContext imageContext, TreeNodeContext maskContext, bool antialias)
        {
            PdfMatrix m = new PdfMatrix(renderMatrix);
            // Example: a 200 by 100 image scales by 0.005 and 0.01 before the inversion.
            m.Multiply(PdfMatrix.ScaledMatrix(1d / imageContext.SelectProject.Width, 1d / imageContext.SelectProject.Height));
            m.Invert();

            imageContext.InsertDrive = new ProcessFactory(m);
            if (maskContext != null)
            {
                PdfMatrix m2 = new PdfMatrix(renderMatrix);
                m2.Multiply(PdfMatrix.ScaledMatrix(1d / maskContext.SelectProject.Width, 1d / maskContext.SelectProject.Height));
                m2.Invert();

                maskContext.InsertDrive = new ProcessFactory(m2);
                // Called only for the mask context, after its mapping has been set.
                maskContext.BatchBuildEditor();
            }

            edgeStore.OpenPackage();
            vertexStore.OpenPackage();
            polygonStore.OpenPackage();
            scanConverter.FreeStore();

            double strokeThickness = 1;
            pathFlattener.ReduceAssistant(strokeThickness);

            // The image outline is built from the array {0, 0, 1, 1} and flattened through
            // renderMatrix, so the image lands wherever that matrix places the unit square.
            gr.GraphicPath image_box = new AssistantSite(new double[]{0
                                                                               ,0
                                                                               ,1
                                                                              ,1});

            pathFlattener.EditXmlFile(image_box, renderMatrix, false, polygonStore);
            StreamConverter sc = stateStack.Peek();

            scanConverter.EditXmlFile(sc.generatorHandle.activeUserData.X1, sc.generatorHandle.activeUserData.Y1,
                                sc.generatorHandle.activeUserData.X2, sc.generatorHandle.activeUserData.Y2);
            scanConverter.ClearAssistant(pathFlattener, 0);

            //create a context for this bitmap
            var context = targetSurface.ReplaceTextFile(contextMode);
            fillSettings.nextQuery = context.UpdateTreeNode(0); //opacity handled by surface with extent bitmaps
            context.rootVersion = blenders[(int)sc.filterList];
            if (sc.generatorHandle.generatorHandle != null)
            {
                clipMask.FindContext(sc.generatorHandle.generatorHandle, sc.generatorHandle.activeUserData.X1,
                                   sc.generatorHandle.activeUserData.Y1, sc.generatorHandle.activeUserData.Width,
                                   sc.generatorHandle.activeUserData.Height);
                fillSettings.lastVariable = clipMask;
            }
            else fillSettings.lastVariable = null;

            // For a 1 by 1 target with a TreeNodeAttribute context, every pixel of the first strip
            // is replaced by the strip's average, read as three-byte triples. Example: triples
            // (10, 20, 30) and (30, 40, 50) both become (20, 30, 40). The image's own strip array
            // is rewritten.
            if (targetSurface.Width == 1 && targetSurface.Height == 1 && (imageContext is TreeNodeAttribute))
            {
                byte[] rgb = (imageContext.SelectProject.ImageStream as PdfImageStream).Strips[0];
                int rAverage = 0, gAverage = 0, bAverage = 0;
                for (int i = 0; i < rgb.Length; )
                {
                    rAverage += rgb[i];
                    gAverage += rgb[i + 1];
                    bAverage += rgb[i + 2];
                    i += 3;
                }
                // Integer division by the number of triples truncates each average.
                rAverage /= rgb.Length / 3;
                gAverage /= rgb.Length / 3;
                bAverage /= rgb.Length / 3;
                for (int i = 0; i < rgb.Length; )
                {
                    rgb[i] = (byte)rAverage;
                    rgb[i + 1] = (byte)gAverage;
                    rgb[i + 2] = (byte)bAverage;
                    i += 3;
                }
            }

            // Set only for this image render and cleared afterwards, as in InsertDrive.
            fillSettings.lineCollection = antialias;
            scanlineRenderer.ClearPlugin(scanConverter, fillSettings, context, imageContext);
            fillSettings.lineCollection = false;
        }

        /// <summary>
        /// Measures the rendered pixel size of the unit square: width is the distance from the
        /// transformed (0,0) to (1,0), and height from (1,0) to (1,1), each rounded to nearest.
        /// Example: if those map to (10,20), (110,20) and (110,70), width is 100 and height 50.
        /// Using distances keeps rotated matrices correct.
        /// </summary>
        private void EditFile(out int width, out int height)
        {
            double x, y;
            renderMatrix.TransformPoint(0, 0, out x, out y);

            double x1, y1;
            renderMatrix.TransformPoint(1, 0, out x1, out y1);
            var a = (int)(System.Math.Sqrt((x - x1) * (x - x1) + (y - y1) * (y - y1)) + 0.5);


            double x2, y2;
            renderMatrix.TransformPoint(1, 1, out x2, out y2);
            var b = (int)(System.Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)) + 0.5);
            width = a;
            height = b;
        }

        /// <summary>
        /// Draws an opaque image. Comparing the rendered size with the image's pixel size picks the
        /// downscaling or upscaling option, which selects the raster context. Example: a 200 by 100
        /// image rendered at 150 by 80 downscales, while 250 by 80 upscales because the width
        /// grows.
        /// </summary>
        internal void PrintRegistry(PdfVisualImage image, double opacity,
                          bool antialias, PdfRendererImageOptions options)
        {
            //draw the image
            int renderedWidth, renderedHeight;
            EditFile(out renderedWidth, out renderedHeight);

            TreeNodeContext rasterContext = null;
            // Both branches below overwrite the Bicubic default with an option value.
            PdfRendererImageScalingMode iscalling = PdfRendererImageScalingMode.Bicubic;
            if (renderedWidth <= image.Width && renderedHeight <= image.Height)
                iscalling = options.OpaqueImageDownscalingMode;
            else iscalling = options.OpaqueImageUpscalingMode;
            switch (iscalling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity becomes a byte by rounding: 1.0 gives 255, and 0.5 gives 127.5 +
                    // 0.5, which truncates to 128.
                    rasterContext = new PaneDesigner(image, null,
                                                 (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    rasterContext = new TreeNodeAttribute(image, null,
                                                 (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // The bicubic contexts each also receive a new PathStream with one EditorScope
                    // added through IncreaseCommand.
                    GraphicPath path = new PathStream();
                    path.IncreaseCommand(new EditorScope(), true);
                    rasterContext = new RegistryContext(image, null, path,
                                                 (byte)(opacity * 255d + .5));
                    break;
            }
            JoinBookmark(rasterContext, null, antialias);
        }

        /// <summary>
        /// Draws an image with a mask. A 1-bit mask gets a fixed eight-byte table and an 8-bit mask
        /// none; with no mask or another bit depth, the mask context stays null. The image context
        /// uses the transparent-image scaling options and gets the mask context in two of its three
        /// cases, and JoinBookmark receives both.
        /// </summary>
        internal void PublishAssistant(PdfVisualImage image, double opacity,
                             bool antialias, PdfRendererImageOptions options)
        {
            int renderedWidth, renderedHeight;
            EditFile(out renderedWidth, out renderedHeight);

            byte[] rgb;
            TreeNodeContext mrc = null; //masked rendering context
            TreeNodeContext rasterContext = null;
            if (image.Mask != null)
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        rgb = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                        // && binds tighter than ||, so the first branch runs when the mask is not
                        // enlarged in either direction or when Interpolate is set. Example: a 64
                        // by 64 mask rendered at 100 by 100 takes the else branch unless
                        // Interpolate is true.
                        if (renderedWidth <= image.Mask.Width && renderedHeight <= image.Mask.Height
                                                                || image.Mask.Interpolate)
                        {
                            GraphicPath path3 = new PathStream();
                            path3.IncreaseCommand(new EditorScope(), true);
                            mrc = new SolutionLoader(image.Mask, null, path3,
                                                 rgb, (byte)(opacity * 255d + .5));
                        }
                        else
                            mrc = new AssistantType(image.Mask, null, rgb,
                                                 (byte)(opacity * 255d + .5));
                        break;

                    // Same size-or-Interpolate choice as the 1-bit case, with different contexts
                    // and no table.
                    case 8:
                        if (renderedWidth <= image.Mask.Width && renderedHeight <= image.Mask.Height
                                                                || image.Mask.Interpolate)
                        {
                            GraphicPath path3 = new PathStream();
                            path3.IncreaseCommand(new EditorScope(), true);
                            mrc = new QueueSettings(image.Mask, null, path3,
                                                 (byte)(opacity * 255d + .5));
                        }
                        else
                            mrc = new PathScope(image.Mask, null,
                                                 (byte)(opacity * 255d + .5));
                        break;
                }

            //draw the image
            var scaling = PdfRendererImageScalingMode.Bicubic;
            // The image's own size decides its scaling, apart from the mask's choice above.
            if (renderedWidth <= image.Width && renderedHeight <= image.Height)
                scaling = options.TransparentImageDownscalingMode;
            else scaling = options.TransparentImageUpscalingMode;
            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // This context is built without mrc, though JoinBookmark still receives mrc as
                    // the mask context.
                    rasterContext = new XmlFileType(image, null,
                                                 (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    rasterContext = new EditorService(image, null,
                                                 (byte)(opacity * 255d + .5), mrc);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    GraphicPath path = new PathStream();
                    path.IncreaseCommand(new EditorScope(), true);
                    rasterContext = new MenuItemInvoker(image, null,
                                                 path,
                                                 (byte)(opacity * 255d + .5), mrc);
                    break;
            }
            JoinBookmark(rasterContext, mrc, antialias);
        }

        /// <summary>
        /// Same flow as PrintRegistry but chooses by the indexed-image scaling options, with its
        /// own set of raster contexts and no mask.
        /// </summary>
        internal void SplitAssembly(PdfVisualImage image, double opacity,
                          bool antialias, PdfRendererImageOptions options)
        {
            //draw the image
            int renderedWidth, renderedHeight;
            EditFile(out renderedWidth, out renderedHeight);

            TreeNodeContext rasterContext = null;
            PdfRendererImageScalingMode iscalling = PdfRendererImageScalingMode.Bicubic;
            if (renderedWidth <= image.Width && renderedHeight <= image.Height)
                iscalling = options.IndexedImageDownscalingMode;
            else iscalling = options.IndexedImageUpscalingMode;
            switch (iscalling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    rasterContext = new PathScope(image, null,
                                                 (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    rasterContext = new ControlResolver(image,
                                                 null, (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    GraphicPath path = new PathStream();
                    path.IncreaseCommand(new EditorScope(), true);
                    rasterContext = new QueueSettings(image, null, path,
                                                 (byte)(opacity * 255d + .5));
                    break;
            }
            JoinBookmark(rasterContext, null, antialias);
        }

        /// <summary>
        /// Draws an image through palette, choosing by the indexed-image scaling options; the
        /// palette goes to the chosen context.
        /// </summary>
        internal void AttachMenuItem(PdfVisualImage image, byte[] palette,
                               double opacity, bool antialias, PdfRendererImageOptions options)
        {
            //draw the image
            int renderedWidth, renderedHeight;
            EditFile(out renderedWidth, out renderedHeight);

            TreeNodeContext rasterContext = null;
            PdfRendererImageScalingMode iscalling = PdfRendererImageScalingMode.Bicubic;
            if (renderedWidth <= image.Width && renderedHeight <= image.Height)
                iscalling = options.IndexedImageDownscalingMode;
            else iscalling = options.IndexedImageUpscalingMode;
            switch (iscalling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    rasterContext = new AssistantType(image, null,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    rasterContext = new IconList(image, null,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    GraphicPath path = new PathStream();
                    path.IncreaseCommand(new EditorScope(), true);
                    rasterContext = new SolutionLoader(image, null, path,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
            }
            JoinBookmark(rasterContext, null, antialias);
        }

        /// <summary>
        /// Same flow as AttachMenuItem but chooses by the black-and-white scaling options and
        /// builds a ToolboxFactory context for bicubic.
        /// </summary>
        internal void ReplaceStream(PdfVisualImage image, byte[] palette,
                          double opacity, bool antialias, PdfRendererImageOptions options)
        {
            //draw the image
            int renderedWidth, renderedHeight;
            EditFile(out renderedWidth, out renderedHeight);

            TreeNodeContext rasterContext = null;
            PdfRendererImageScalingMode iscalling = PdfRendererImageScalingMode.Bicubic;
            if (renderedWidth <= image.Width && renderedHeight <= image.Height)
                iscalling = options.BlackWhiteImageDownscalingMode;
            else iscalling = options.BlackWhiteImageUpscalingMode;
            switch (iscalling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    rasterContext = new AssistantType(image, null,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    rasterContext = new IconList(image, null,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    GraphicPath path = new PathStream();
                    path.IncreaseCommand(new EditorScope(), true);
                    rasterContext = new ToolboxFactory(image, null, path,
                                                 palette, (byte)(opacity * 255d + .5));
                    break;
            }
            JoinBookmark(rasterContext, null, antialias);
        }

        /// <summary>
        /// Copies all of source to (destX, destY), starting from source.Bounds X1 and Y1, with no
        /// mask.
        /// </summary>
        internal void ReplaceServer(PdfRenderingSurface source, int destX, int destY)
        {
            ReplaceServer(source, source.Bounds.X1, source.Bounds.Y1, source.Width,
                          source.Height, destX, destY, (IMaskRenderingSurface)null, 0);
        }

        /// <summary>
        /// Composites a region of source onto the target through a fresh context using the top
        /// state's blender; this method itself reads neither the active box nor the state's mask,
        /// only the mask argument.
        /// </summary>
        internal void ReplaceServer(PdfRenderingSurface source, int sourceX, int sourceY,
                                         int width, int height, int destX, int destY,
                                         IMaskRenderingSurface mask, int maskMode)
        {
            var context = targetSurface.ReplaceTextFile(contextMode);
            StreamConverter sc = stateStack.Peek();
            context.rootVersion = blenders[(int)sc.filterList];
            context.EnablePath(source, sourceX, sourceY,
                                                        width, height, destX, destY,
                                                        mask, maskMode);
        }

        /// <summary>
        /// Fills the active box with a tiled pattern. It maps pattern space to device space with
        /// patternMatrix times pattern.Matrix and finds the tile indexes that can touch the box.
        /// Each visible tile is copied into a temporary surface of the box's size through a nested
        /// instance. The temporary surface is then composited onto the target at the box origin
        /// through the state's mask.
        /// </summary>
        internal void HideStub(GraphicPattern pattern, double opacity)
        {
            StreamConverter sc = stateStack.Peek();
            // An empty active box draws nothing and creates no temporary surface.
            if (sc.generatorHandle.activeUserData.Width == 0 || sc.generatorHandle.activeUserData.Height == 0)
                return;

            var activeSurfaceBounds = sc.generatorHandle.activeUserData;
            var tile = pattern.Tile;

            var m = new PdfMatrix(patternMatrix);
            // matrix for mapping pattern pixels to device space
            m.Multiply(pattern.Matrix);

            // The fast path needs a bounding box that starts at 0,0 and spans exactly one step
            // each way, so tiles butt together, plus a matrix for which IsScaled or Is90Rotated is
            // true.
            bool translateOnly = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                                 pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
                                 && (m.IsScaled() || m.Is90Rotated());

            var matrixBox = m.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            // Tile size in device pixels comes from the transformed bounding box; the integer
            // copies truncate and are raised to 1 for the divisions below. Example: a width of 0.6
            // becomes 0, then 1.
            double tileWidth = matrixBox[2] - matrixBox[0];
            double tileHeight = matrixBox[3] - matrixBox[1];
            var width = (int)tileWidth;
            var height = (int)tileHeight;
            if (width == 0) //prevent divide by 0
                width = 1;
            if (height == 0)
                height = 1;

            //bound device space width and height to width and ht of surface
            //its possible pattern space units cover large areas of device space
            //when regions of tile are reflected or rotated.       
            var i = new PdfMatrix(m);
            i.Invert();
            // The active box is mapped back into pattern space, and each index range is widened by
            // the bbox on the far side so partly visible tiles count. Example: box 0 to 95, bbox 0
            // to 10, XStep 10 gives columns floor(-10/10) = -1 through ceil(95/10) = 10.
            var devicebox = i.TransformRectangle(activeSurfaceBounds.X1, activeSurfaceBounds.Y1, activeSurfaceBounds.X2, activeSurfaceBounds.Y2);
            //pattern space
            int tx1 = (int)Math.Floor((devicebox[0] - pattern.Bbox[2]) / pattern.XStep);
            int tx2 = (int)Math.Ceiling((devicebox[2] - pattern.Bbox[0]) / pattern.XStep);
            int ty1 = (int)Math.Floor((devicebox[1] - pattern.Bbox[3]) / pattern.YStep);
            int ty2 = (int)Math.Ceiling((devicebox[3] - pattern.Bbox[1]) / pattern.YStep);

            // The fast path also widens the range using the integer tile size from the rounded
            // matrix offset. Integer division truncates toward zero, so one is subtracted when a
            // box edge lies before the offset. Example: X1 = 0, offset 250, width 100 gives
            // -250/100 = -2, then -3.
            if (translateOnly)
            {
                var tx0 = (int)(m.TX + 0.5);
                var ty0 = (int)(m.TY + 0.5);
                var tx = (activeSurfaceBounds.X1 - tx0) / width;
                if (activeSurfaceBounds.X1 < tx0)
                    tx -= 1;
                if (tx < tx1)
                    tx1 = tx;

                var tx20 = (activeSurfaceBounds.X2 - tx0) / width;
                if (activeSurfaceBounds.X2 <= tx0)
                    tx20 -= 1;
                if (tx20 > tx2)
                    tx2 = tx20;

                var ty = (activeSurfaceBounds.Y1 - ty0) / height;
                if (activeSurfaceBounds.Y1 < ty0)
                    ty -= 1;
                if (ty < ty1)
                    ty1 = ty;

                var ty20 = (activeSurfaceBounds.Y2 - ty0) / height;
                if (activeSurfaceBounds.Y2 <= ty0)
                    ty20 -= 1;
                if (ty20 > ty2)
                    ty2 = ty20;
            }

            // translation space, used for fast computation of device coordinates
            var tileOffsetX = matrixBox[0] - m.TX;
            var tileOffsetY = matrixBox[1] - m.TY;

            //create a new bitmap, draw pattern on this bitmap in device space
            //then draw to surface at new pointer position.
            var s2 = targetSurface.CreateCompatibleSurface(0, 0,
                                                        activeSurfaceBounds.Width, activeSurfaceBounds.Height);

            // The nested instance has its own state stack over s2, so tile copies use its base
            // state and blend table, not this instance's current state.
            var r2 = new DeviceSet(s2, contextMode, surfaceMode,
                                     scanlineRenderer.activeUserData); //surface, clipping rectangle

            // A non-zero ArgbFill is written into the pattern's own tile, so the change stays on
            // that tile after this call.
            if (pattern.ArgbFill != 0)
                tile.SetColorForOpaquePixels(pattern.ArgbFill);

            // If the first column starts right of the box's left edge, one more column is added
            // before it so no gap is left; rows get the same treatment.
            var tileX = (int)(m.TX + tx1 * tileWidth + 0.5) -
                        activeSurfaceBounds.X1; //tile device coordinates for pixel draw
            if (tileX > 0)
                tx1 -= 1;
            var tileY = (int)(m.TY + ty1 * tileHeight + 0.5) -
                        activeSurfaceBounds.Y1;
            if (tileY > 0)
                ty1 -= 1;

            IMaskRenderingSurface amask = stateStack.Peek().generatorHandle.generatorHandle;
            if (translateOnly) //solid mask is implicit extent mask
            {
                // Fast path: tile positions are whole multiples of the device tile size from the
                // rounded origin, relative to the box, so no per-tile transform is needed.
                for (int xtiles = tx1; xtiles <= tx2; xtiles++)
                {
                    tileX = (int)(m.TX + xtiles * tileWidth + 0.5) - activeSurfaceBounds.X1;
                    // compute the area covered in device space
                    if (tileX + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (tileX >= activeSurfaceBounds.Width)
                        continue;
                    int source_x;
                    int dest_x1;
                    int tile_width;
                    // Clips each tile to the temporary surface. Example: with a tile 100 wide in a
                    // 500-wide box, tileX = -30 copies from source x 30 at width 70, and tileX =
                    // 450 copies at width 50.
                    if (tileX < 0)
                    {
                        source_x = -tileX;
                        dest_x1 = 0;
                        tile_width = pattern.Tile.Bounds.Width + tileX;
                    }
                    else
                    {
                        source_x = 0;
                        dest_x1 = tileX;
                        tile_width = pattern.Tile.Bounds.Width;
                    }
                    if (dest_x1 + tile_width > activeSurfaceBounds.Width)
                        tile_width = activeSurfaceBounds.Width - dest_x1;

                    // Rows are clipped the same way within each visible column; columns wholly
                    // outside the box were already skipped.
                    for (int ytiles = ty1; ytiles <= ty2; ytiles++)
                    {
                        tileY = (int)(m.TY + ytiles * tileHeight + 0.5) - activeSurfaceBounds.Y1;
                        // compute the area covered in device space
                        if (tileY + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (tileY >= activeSurfaceBounds.Height)
                            continue;

                        int source_y;
                        int dest_y;
                        int tile_height;
                        if (tileY < 0)
                        {
                            source_y = -tileY;
                            dest_y = 0;
                            tile_height = pattern.Tile.Bounds.Height - source_y;
                        }
                        else
                        {
                            source_y = 0;
                            dest_y = tileY;
                            tile_height = pattern.Tile.Bounds.Height;
                        }
                        if (dest_y + tile_height > activeSurfaceBounds.Height)
                            tile_height = activeSurfaceBounds.Height - dest_y;

                        r2.ReplaceServer(tile, source_x, source_y, tile_width, tile_height, dest_x1, dest_y, (IMaskRenderingSurface)null, 0);


                    }
                }
            }
            else //scaled pattern
            {
                // General path: each tile origin (xtiles * XStep, ytiles * YStep) goes through m,
                // is shifted by the bbox corner's offset and the box origin, then clipped using
                // the tile's Width and Height.
                double tx, ty;
                for (int xtiles = tx1; xtiles <= tx2; xtiles++)
                {
                    for (int ytiles = ty1; ytiles <= ty2; ytiles++)
                    {
                        tx = xtiles * pattern.XStep;
                        ty = ytiles * pattern.YStep;
                        m.TransformPoint(ref tx, ref ty);

                        tileX = (int)(tx + tileOffsetX + 0.5) - activeSurfaceBounds.X1;
                        // compute the area covered in device space

                        if (tileX + pattern.Tile.Width < 0)
                            continue;
                        if (tileX >= activeSurfaceBounds.Width)
                            continue;

                        tileY = (int)(ty + tileOffsetY + 0.5) - activeSurfaceBounds.Y1;
                        if (tileY + pattern.Tile.Height < 0)
                            continue;
                        if (tileY >= activeSurfaceBounds.Height)
                            continue;

                        int source_x;
                        int dest_x1;
                        int tile_width;
                        if (tileX < 0)
                        {
                            source_x = -tileX;
                            dest_x1 = 0;
                            tile_width = pattern.Tile.Width + tileX;
                        }
                        else
                        {
                            source_x = 0;
                            dest_x1 = tileX;
                            tile_width = pattern.Tile.Width;
                        }
                        if (dest_x1 + tile_width > activeSurfaceBounds.Width)
                            tile_width = activeSurfaceBounds.Width - dest_x1;

                        int source_y;
                        int dest_y;
                        int tile_height;
                        if (tileY < 0)
                        {
                            source_y = -tileY;
                            dest_y = 0;
                            tile_height = pattern.Tile.Height - source_y;
                        }
                        else
                        {
                            source_y = 0;
                            dest_y = tileY;
                            tile_height = pattern.Tile.Height;
                        }
                        if (dest_y + tile_height > activeSurfaceBounds.Height)
                            tile_height = activeSurfaceBounds.Height - dest_y;

                        r2.ReplaceServer(tile, source_x, source_y, tile_width, tile_height, dest_x1, dest_y, (IMaskRenderingSurface)null, 0);
                    }
                }
            }

            // Before the final composite, the state's mask, if any, is adjusted with opacity as a
            // byte.
            if (amask != null)
                amask.Adjust((byte)(255 * opacity + .5));
            //tile is already device space
            ReplaceServer(s2, 0, 0, s2.Width, s2.Height, activeSurfaceBounds.X1, activeSurfaceBounds.Y1, amask, 0);
        }

        /// <summary>
        /// Fills the active box with a tiled pattern like HideStub, with two differences in the
        /// code. The index range is bounded from device (0, 0) to the box's X2, Y2 corner. In the
        /// fast path, tile positions are not shifted by the box's X1 and Y1, while the general path
        /// still shifts them.
        /// </summary>
        internal void CloneDisk(GraphicPattern pattern, double opacity)
        {
            StreamConverter sc = stateStack.Peek();
            if (sc.generatorHandle.activeUserData.Width == 0 || sc.generatorHandle.activeUserData.Height == 0) return;

            var activeSurfaceBounds = sc.generatorHandle.activeUserData;
            var tile = pattern.Tile;

            var m = new PdfMatrix(patternMatrix);
            // matrix for mapping pattern pixels to device space
            m.Multiply(pattern.Matrix);

            bool translateOnly = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
                                 pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep
                                 && (m.IsScaled() || m.Is90Rotated());

            // Same device tile size derivation as HideStub, from the transformed bounding box.
            var pbExtents = m.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);


            double tileWidth = pbExtents[2] - pbExtents[0];
            double tileHeight = pbExtents[3] - pbExtents[1];
            var width = (int)tileWidth;
            var height = (int)tileHeight;
            if (width == 0) //prevent divide by 0
                width = 1;
            if (height == 0)
                height = 1;

            //bound device space width and height to width and ht of surface
            //its possible pattern space units cover large areas of device space
            //when regions of tile are reflected or rotated.       
            var i = new PdfMatrix(m);
            i.Invert();
            // Starting the inverse mapping at device (0, 0) makes the index range cover everything
            // from the device origin to the far corner of the active box.
            var devicebox = i.TransformRectangle(0, 0, activeSurfaceBounds.X2, activeSurfaceBounds.Y2);
            //pattern space
            int tx1 = (int)Math.Floor((devicebox[0] - pattern.Bbox[2]) / pattern.XStep);
            int tx2 = (int)Math.Ceiling((devicebox[2] - pattern.Bbox[0]) / pattern.XStep);
            int ty1 = (int)Math.Floor((devicebox[1] - pattern.Bbox[3]) / pattern.YStep);
            int ty2 = (int)Math.Ceiling((devicebox[3] - pattern.Bbox[1]) / pattern.YStep);

            if (translateOnly)
            {
                var tx0 = (int)(m.TX + 0.5);
                var ty0 = (int)(m.TY + 0.5);
                var tx = (activeSurfaceBounds.X1 - tx0) / width;
                if (activeSurfaceBounds.X1 < tx0)
                    tx -= 1;
                if (tx < tx1)
                    tx1 = tx;

                var tx20 = (activeSurfaceBounds.X2 - tx0) / width;
                if (activeSurfaceBounds.X2 <= tx0)
                    tx20 -= 1;
                if (tx20 > tx2)
                    tx2 = tx20;

                var ty = (activeSurfaceBounds.Y1 - ty0) / height;
                if (activeSurfaceBounds.Y1 < ty0)
                    ty -= 1;
                if (ty < ty1)
                    ty1 = ty;

                var ty20 = (activeSurfaceBounds.Y2 - ty0) / height;
                if (activeSurfaceBounds.Y2 <= ty0)
                    ty20 -= 1;
                if (ty20 > ty2)
                    ty2 = ty20;
            }

            // translation space, used for fast computation of device coordinates
            var tileOffsetX = pbExtents[0] - m.TX;
            var tileOffsetY = pbExtents[1] - m.TY;

            //create a new bitmap, draw pattern on this bitmap in device space
            var s2 = targetSurface.CreateCompatibleSurface(0, 0,
                                                        activeSurfaceBounds.Width, activeSurfaceBounds.Height);
            // As in HideStub, tiles are drawn through a nested instance whose base state covers
            // the whole temporary surface.
            var r2 = new DeviceSet(s2, contextMode, surfaceMode, scanlineRenderer.activeUserData); //surface, clipping rectangle

            if (pattern.ArgbFill != 0)
                tile.SetColorForOpaquePixels(pattern.ArgbFill);

            // create an image to composite between tiles.
            int tileX = (int)(m.TX + tx1 * tileWidth - 0 + 0.5); //tile device coordinates for pixel draw

            // tileX here is an absolute device position, so the extra leading column is added
            // whenever the first column starts right of device x 0.
            if (tileX > 0)
                tx1 -= 1;

            int tileY = (int)(m.TY + ty1 * tileHeight - 0 + 0.5);
            if (tileY > 0)
                ty1 -= 1;

            IMaskRenderingSurface amask = stateStack.Peek().generatorHandle.generatorHandle;
            if (translateOnly) //solid mask is implicit extent mask
            {
                for (int xtiles = tx1; xtiles <= tx2; xtiles++)
                {
                    // Fast-path positions are compared with the box's Width and Height without
                    // subtracting X1 and Y1.
                    tileX = (int)(m.TX + xtiles * tileWidth - 0 + 0.5);
                    // compute the area covered in device space
                    if (tileX + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (tileX >= activeSurfaceBounds.Width)
                        continue;
                    int source_x;
                    int dest_x1;
                    int tile_width;
                    if (tileX < 0)
                    {
                        source_x = -tileX;
                        dest_x1 = 0;
                        tile_width = pattern.Tile.Bounds.Width + tileX;
                    }
                    else
                    {
                        source_x = 0;
                        dest_x1 = tileX;
                        tile_width = pattern.Tile.Bounds.Width;
                    }
                    if (dest_x1 + tile_width > activeSurfaceBounds.Width)
                        tile_width = activeSurfaceBounds.Width - dest_x1;

                    for (int ytiles = ty1; ytiles <= ty2; ytiles++)
                    {
                        tileY = (int)(m.TY + ytiles * tileHeight - 0 + 0.5);
                        // compute the area covered in device space
                        if (tileY + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (tileY >= activeSurfaceBounds.Height)
                            continue;

                        int source_y;
                        int dest_y;
                        int tile_height;
                        if (tileY < 0)
                        {
                            source_y = -tileY;
                            dest_y = 0;
                            tile_height = pattern.Tile.Bounds.Height - source_y;
                        }
                        else
                        {
                            source_y = 0;
                            dest_y = tileY;
                            tile_height = pattern.Tile.Bounds.Height;
                        }
                        if (dest_y + tile_height > activeSurfaceBounds.Height)
                            tile_height = activeSurfaceBounds.Height - dest_y;

                        r2.ReplaceServer(tile, source_x, source_y, tile_width, tile_height, dest_x1, dest_y, (IMaskRenderingSurface)null, 0);


                    }
                }
            }
            else //scaled pattern
            {
                double tx, ty;
                for (int xtiles = tx1; xtiles <= tx2; xtiles++)
                {
                    for (int ytiles = ty1; ytiles <= ty2; ytiles++)
                    {
                        tx = xtiles * pattern.XStep;
                        ty = ytiles * pattern.YStep;
                        m.TransformPoint(ref tx, ref ty);

                        // The general path subtracts X1 and Y1, as HideStub does.
                        tileX = (int)(tx + tileOffsetX + 0.5) - activeSurfaceBounds.X1;
                        // compute the area covered in device space

                        if (tileX + pattern.Tile.Width < 0)
                            continue;
                        if (tileX >= activeSurfaceBounds.Width)
                            continue;

                        tileY = (int)(ty + tileOffsetY + 0.5) - activeSurfaceBounds.Y1;
                        if (tileY + pattern.Tile.Height < 0)
                            continue;
                        if (tileY >= activeSurfaceBounds.Height)
                            continue;

                        int source_x;
                        int dest_x1;
                        int tile_width;
                        if (tileX < 0)
                        {
                            source_x = -tileX;
                            dest_x1 = 0;
                            tile_width = pattern.Tile.Width + tileX;
                        }
                        else
                        {
                            source_x = 0;
                            dest_x1 = tileX;
                            tile_width = pattern.Tile.Width;
                        }
                        if (dest_x1 + tile_width > activeSurfaceBounds.Width)
                            tile_width = activeSurfaceBounds.Width - dest_x1;

                        int source_y;
                        int dest_y;
                        int tile_height;
                        if (tileY < 0)
                        {
                            source_y = -tileY;
                            dest_y = 0;
                            tile_height = pattern.Tile.Height - source_y;
                        }
                        else
                        {
                            source_y = 0;
                            dest_y = tileY;
                            tile_height = pattern.Tile.Height;
                        }
                        if (dest_y + tile_height > activeSurfaceBounds.Height)
                            tile_height = activeSurfaceBounds.Height - dest_y;

                        r2.ReplaceServer(tile, source_x, source_y, tile_width, tile_height, dest_x1, dest_y, (IMaskRenderingSurface)null, 0);
                    }
                }
            }

            // As in HideStub, the state's mask takes the opacity level before the temporary
            // surface is composited at the box origin.
            if (amask != null)
                amask.Adjust((byte)(255 * opacity + .5));
            //tile is already device space
            ReplaceServer(s2, 0, 0, s2.Width, s2.Height, activeSurfaceBounds.X1, activeSurfaceBounds.Y1, amask, 0);
        }
    }
}
