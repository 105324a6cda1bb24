/*
 * Draws vector paths, shadings, images and tiled patterns onto one target PdfRenderingSurface, and
 * keeps a stack of levels that each hold a limit box, an optional mask surface, a blend mode and
 * an optional name. Every draw method follows the same order: reset the reused scratch objects,
 * rasterize the path through the effective matrix, restrict it to the top level's box, get a
 * compositing renderer from the target, pick the blend operator from the 16-entry table by the top
 * level's blend mode, attach the top level's mask if there is one, and hand everything to urlList.
 * SaveDisk pushes levels and QuoteDockingPane pops them. Callers must set the base matrix with
 * OpenContext and call FormatIcon before drawing, because the effective matrix is only recomputed
 * there. Patterns are tiled onto an offscreen surface by a second ActionSite, and the result is
 * then composited back onto the target.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Owns one target surface and a level stack whose bottom entry always stays. The scratch
    /// objects are shared by every draw call, so instances are not meant for concurrent use.
    /// </summary>
    internal class ActionSite
    {
        /// <summary>
        /// Key passed to previousHandler.QuoteDockingPane on every draw to obtain a ToolbarLayout,
        /// and handed on to the nested ActionSite that pattern tiling creates.
        /// </summary>
        private int firstFilter;
        /// <summary>
        /// Holds the constructor's variableSet argument. It is passed to TestActivator on the
        /// target and on any mask surface created in ClearXmlFile.
        /// </summary>
        private int activeUrl;
        /// <summary>
        /// Opaque value that is only stored and returned through AttachSolution and never read by
        /// this class.
        /// </summary>
        private object variableSet;
        /// <summary>
        /// Effective matrix, equal to propStoreList multiplied by the matrix last given to
        /// FormatIcon. Path rasterization, stroke expansion and image scaling all read it.
        /// </summary>
        private PdfMatrix valuesInitialized;
        /// <summary>
        /// Base matrix set by OpenContext. It only takes effect on the next FormatIcon call.
        /// </summary>
        private PdfMatrix propStoreList;
        /// <summary>
        /// Base matrix for pattern space, set by PublishDrive and multiplied by each pattern's own
        /// matrix in ChangeCommand and ReplaceRegistry.
        /// </summary>
        private PdfMatrix namesPosition;
        /// <summary>
        /// Level stack. Its bottom level is pushed in the constructor and QuoteDockingPane never
        /// pops it, so Peek always succeeds.
        /// </summary>
        private System.Collections.Generic.Stack<DeploymentFactory> rootReason;
        /// <summary>
        /// Blend operators indexed by casting a level's PdfBlendMode to int. A blend mode whose int
        /// value is outside 0 to 15 would throw IndexOutOfRangeException at the lookup.
        /// </summary>
        private AssemblyToken[] pathCollection;
        /// <summary>
        /// Per-draw parameter bundle that is reused across calls. Its color, mask and flag fields
        /// are overwritten before each hand-off to urlList.
        /// </summary>
        private AddinFactory firstSession;
        private ProjectSerializer userDataInitialized;
        private TextFileProvider previousManager;
        private PaneToken firstVariable;
        private CommandType previousFilter;
        private ServerSite parentManager;
        /// <summary>
        /// Path rasterizer state, built with 1 and the shared previousFilter. BatchBuildSolution
        /// sets its expansion before each path is loaded.
        /// </summary>
        private NodeSettings sessionCache;
        private EditorStack currentCancel;
        private ComponentTree urlList;
        private FunctionFactory previousName;
        /// <summary>
        /// Target surface that every composite, clear and mask allocation ultimately goes through.
        /// </summary>
        private PdfRenderingSurface previousHandler;

        /// <summary>
        /// Parameter names do not match the fields they fill: activeUrl is the target surface,
        /// firstFilter is the renderer key, variableSet fills the activeUrl field, and the int[]
        /// goes only to ComponentTree.
        /// </summary>
        internal ActionSite(PdfRenderingSurface activeUrl, int firstFilter, int variableSet, int[] valuesInitialized)
        {
            previousHandler = activeUrl;

            this.firstFilter = firstFilter;

            // The variableSet argument is stored in the activeUrl field and is also passed to the
            // surface's TestActivator below.
            this.activeUrl = variableSet;

            this.valuesInitialized = new PdfMatrix();
            propStoreList = new PdfMatrix();
            namesPosition = new PdfMatrix();

            firstSession = new AddinFactory();
            previousManager = new TextFileProvider();
            // firstVariable is built from previousManager and currentCancel from firstVariable, so
            // these lines must keep this order.
            firstVariable = new PaneToken(previousManager);
            previousFilter = new CommandType();
            parentManager = new ServerSite();
            sessionCache = new NodeSettings(1, previousFilter);
            currentCancel = new EditorStack(firstVariable);
            // This is the int[] parameter, not the PdfMatrix field of the same name that the
            // parameter hides within the constructor.
            urlList = new ComponentTree(valuesInitialized);
            userDataInitialized = new ProjectSerializer();
            previousName = new FunctionFactory();

            // Bottom level: both boxes of its ProcessSerializer start as the full surface bounds
            // and it has no mask, so unclipped drawing covers the whole surface.
            rootReason = new System.Collections.Generic.Stack<DeploymentFactory>();
            activeUrl.TestActivator(variableSet);
            ProcessSerializer surface = new ProcessSerializer();
            surface.valuesInitialized = new BoundingBox(activeUrl.Bounds);
            surface.firstFilter = new BoundingBox(activeUrl.Bounds);
            DeploymentFactory level = new DeploymentFactory();
            level.activeUrl = surface;
            rootReason.Push(level);

            // Slots 0, 13, 14 and 15 all hold SelectionList instances. Every other slot has its
            // own operator type.
            pathCollection = new AssemblyToken[16];
            pathCollection[0] = new SelectionList();
            pathCollection[1] = new StoreProvider();
            pathCollection[2] = new XmlFileFactory();
            pathCollection[3] = new TeltanexStream();
            pathCollection[4] = new FileContext();
            pathCollection[5] = new PackageScope();
            pathCollection[6] = new BitmapLoader();
            pathCollection[7] = new PaneCollection();
            pathCollection[8] = new TeltanexToken();
            pathCollection[9] = new DomainManager();
            pathCollection[10] = new PartitionInvoker();
            pathCollection[11] = new FileAttribute();
            pathCollection[12] = new WindowSettings();
            pathCollection[13] = new SelectionList();
            pathCollection[14] = new SelectionList();
            pathCollection[15] = new SelectionList();
        }

        /// <summary>
        /// Plain storage for an arbitrary object. Setting it has no effect on drawing.
        /// </summary>
        internal object AttachSolution
        {
            set
            {
                variableSet = value;
            }
            get
            {
                return variableSet;
            }
        }

        internal PdfMatrix SearchSelection
        {
            get
            {
                return propStoreList;
            }
        }

        internal PdfRenderingSurface CloseStore
        {
            get
            {
                return previousHandler;
            }
        }

        /// <summary>
        /// Returns the top level's mask surface, which is null when the current level has no mask.
        /// </summary>
        internal IMaskRenderingSurface PrintOutline()
        {
            return rootReason.Peek().activeUrl.activeUrl;
        }

        /// <summary>
        /// Copies the base matrix into the effective matrix and then multiplies by the argument.
        /// Example: base scale 2 and argument translate (5,0) give the product that
        /// PdfMatrix.Multiply defines for that order.
        /// </summary>
        internal void FormatIcon(PdfMatrix firstFilter)
        {
            valuesInitialized.UpdateFrom(propStoreList);
            valuesInitialized.Multiply(firstFilter);
        }

        /// <summary>
        /// Replaces the base matrix with a new PdfMatrix built from the argument. The effective
        /// matrix stays as it was until FormatIcon runs.
        /// </summary>
        internal void OpenContext(PdfMatrix firstFilter)
        {
            propStoreList = new PdfMatrix(firstFilter);
        }

        /// <summary>
        /// Sets the pattern base matrix. Patterns drawn later combine it with their own Matrix.
        /// </summary>
        internal void PublishDrive(PdfMatrix firstFilter)
        {
            namesPosition = new PdfMatrix(firstFilter);
        }

        /// <summary>
        /// Reports the top level's box as origin plus size. Example: box (10,20)-(110,70) yields
        /// 10, 20, 100, 50.
        /// </summary>
        internal void DisconnectEditor(ref int firstFilter, ref int activeUrl, ref int variableSet, ref int valuesInitialized)
        {
            DeploymentFactory level = rootReason.Peek();

            firstFilter = level.activeUrl.firstFilter.X1;
            activeUrl = level.activeUrl.firstFilter.Y1;
            variableSet = level.activeUrl.firstFilter.Width;
            valuesInitialized = level.activeUrl.firstFilter.Height;
        }

        /// <summary>
        /// Clears the entire target surface with four byte components, passed through in the same
        /// order they arrive.
        /// </summary>
        internal void CopyPane(byte firstFilter, byte activeUrl, byte variableSet, byte valuesInitialized)
        {
            previousHandler.Clear(firstFilter, activeUrl, variableSet, valuesInitialized);
        }

        /// <summary>
        /// Pushes a new level built from the current top and tags it with a name, which
        /// QuoteDockingPane can later match to pop back to this point.
        /// </summary>
        internal void SaveDisk(string firstFilter)
        {
            DeploymentFactory cur = new DeploymentFactory(rootReason.Peek());
            cur.firstFilter = firstFilter;
            rootReason.Push(cur);
        }

        /// <summary>
        /// Changes the blend mode of the top level only. Levels pushed afterwards by SaveDisk start
        /// from whatever the new DeploymentFactory(top) copies.
        /// </summary>
        internal void DisableTextFile(PdfBlendMode firstFilter)
        {
            rootReason.Peek().variableSet = firstFilter;
        }

        /// <summary>
        /// Returns the top level's blend mode, which is also the index used in pathCollection.
        /// </summary>
        internal PdfBlendMode RemoveIcon()
        {
            return rootReason.Peek().variableSet;
        }

        /// <summary>
        /// Pops levels but never the bottom one. With a name it pops until a popped level carries
        /// that name or only the bottom remains. Example: stack [base, A, B named "g", C] with "g"
        /// pops C and then B, leaving [base, A]. Null pops exactly one level.
        /// </summary>
        internal void QuoteDockingPane(string firstFilter)
        {
            if (rootReason.Count > 1)
            {
                DeploymentFactory cur;
                if (firstFilter != null)
                {
                    // Name comparison uses string equality. When no level matches, this loop keeps
                    // popping until Count reaches 1.
                    while (true)
                    {
                        cur = rootReason.Pop();
                        if (cur.firstFilter == firstFilter || rootReason.Count == 1) break;
                    }
                }
                else
                {
                    cur = rootReason.Pop();
                }
                // A popped level's surface is cleared and released only if the new top does not
                // share the same instance (reference comparison), or if only the bottom is left,
                // so a surface still in use below is not recycled.
                if (cur.activeUrl.variableSet != null)
                {
                    if (rootReason.Count == 1 || cur.activeUrl.variableSet != rootReason.Peek().activeUrl.variableSet)
                    {
                        (cur.activeUrl.variableSet as PdfRenderingSurface).Clear(0);

                        previousName.BuildPlugin(cur.activeUrl.variableSet);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path. The byte array holds color components, index 3 goes into the top byte,
        /// and the alpha factor comes from stroke setup rather than the fixed 1 used by fills.
        /// </summary>
        internal void RegisterEmulator(GraphicPath firstFilter, StrokeContext activeUrl, bool variableSet, byte[] valuesInitialized)
        {
            // Resets the shared scratch objects left over from the previous draw before they are
            // reused.
            previousManager.CloseTemplate();
            previousFilter.CloseTemplate();
            parentManager.CloseTemplate();
            currentCancel.CloseStore();

            double exp = this.valuesInitialized.Expansion;

            // Expansion below 1 is raised to 1, so a matrix that shrinks still rasterizes strokes
            // at no less than unit expansion. Example: 0.25 becomes 1 and 3.0 is kept.
            if (exp < 1) exp = 1;

            sessionCache.BatchBuildSolution(exp);
            sessionCache.FormatIcon(firstFilter, false, parentManager);

            DeploymentFactory level = rootReason.Peek();
            // Limits rasterization to the top level's box, X1/Y1 to X2/Y2.
            currentCancel.PrintOutline(level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.X2, level.activeUrl.firstFilter.Y2);

            // Returns a double that is later passed to AllocateStore as its last argument. The two
            // fill paths pass a fixed 1 there instead.
            double argbDif = currentCancel.SearchSolution(sessionCache, activeUrl, this.valuesInitialized, 1, false, variableSet);

            // Packs the bytes as index 3, 0, 1, 2 from high to low. Example: {10,20,30,255} gives
            // 0xFF0A141E. With index 3 at 128 or above the shift wraps, so the int is negative.
            int argb = (valuesInitialized[3] << 24) + (valuesInitialized[0] << 16) + (valuesInitialized[1] << 8) + valuesInitialized[2];

            ToolbarLayout renderOp = previousHandler.QuoteDockingPane(this.firstFilter);

            firstSession.firstVariable = renderOp.ProcessSelection(argb);

            // The blend operator comes from the top level's blend mode, and it is set on the
            // renderer before AllocateStore runs.
            renderOp.namesPosition = pathCollection[(int)level.variableSet];

            // When the top level has a mask, userDataInitialized is set up with that mask and the
            // level's box and attached to the draw. Otherwise the mask slot is cleared so a mask
            // from an earlier draw is not reused.
            if (level.activeUrl.activeUrl != null)
            {
                userDataInitialized.DeleteDirectory(level.activeUrl.activeUrl, level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.Width, level.activeUrl.firstFilter.Height);
                firstSession.firstSession = userDataInitialized;
            }
            else
            {
                firstSession.firstSession = null;
            }

            urlList.AllocateStore(currentCancel, firstSession, renderOp, false, argbDif);
        }

        /// <summary>
        /// Fills a path using the fill mode given and an alpha factor of 1, with no stroke
        /// expansion.
        /// </summary>
        internal void FreeLine(GraphicPath firstFilter, PdfFillMode activeUrl, bool variableSet, byte[] valuesInitialized)
        {
            previousManager.CloseTemplate();
            previousFilter.CloseTemplate();
            parentManager.CloseTemplate();
            currentCancel.CloseStore();

            sessionCache.BatchBuildSolution(1);
            // The path is loaded with the effective matrix and true, unlike RegisterEmulator,
            // which passes false and sets up the stroke separately.
            sessionCache.PrintOutline(firstFilter, this.valuesInitialized, true, parentManager);

            DeploymentFactory level = rootReason.Peek();
            currentCancel.PrintOutline(level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.X2, level.activeUrl.firstFilter.Y2);
            // The second scratch object is reset with RemoveIcon before the fill mode is set on
            // currentCancel.
            currentCancel.RemoveIcon(sessionCache, 0);

            currentCancel.SearchSelection = activeUrl;

            int argb = (valuesInitialized[3] << 24) + (valuesInitialized[0] << 16) + (valuesInitialized[1] << 8) + valuesInitialized[2];

            ToolbarLayout renderOp = previousHandler.QuoteDockingPane(this.firstFilter);

            firstSession.firstVariable = renderOp.ProcessSelection(argb);
            // The caller's flag travels with the draw and is set back to false right after
            // AllocateStore, so the next operation does not inherit it.
            firstSession.pathCollection = variableSet;

            renderOp.namesPosition = pathCollection[(int)level.variableSet];

            if (level.activeUrl.activeUrl != null)
            {
                userDataInitialized.DeleteDirectory(level.activeUrl.activeUrl, level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.Width, level.activeUrl.firstFilter.Height);
                firstSession.firstSession = userDataInitialized;
            }
            else
            {
                firstSession.firstSession = null;
            }

            urlList.AllocateStore(currentCancel, firstSession, renderOp, false, 1);

            firstSession.pathCollection = false;
        }

        /// <summary>
        /// Rasterizes a path, either stroked when a StrokeContext is given or filled with the fill
        /// mode, into a mask surface and attaches that mask to the top level through
        /// SearchBookmark. It always ends by calling SearchBookmark, even when nothing was
        /// rasterized.
        /// </summary>
        internal void ClearXmlFile(GraphicPath firstFilter, StrokeContext activeUrl, PdfFillMode variableSet, bool valuesInitialized)
        {
            previousManager.CloseTemplate();
            previousFilter.CloseTemplate();
            parentManager.CloseTemplate();
            currentCancel.CloseStore();

            sessionCache.BatchBuildSolution(1);

            // For a stroke the path is loaded with a new default PdfMatrix and false, and the
            // effective matrix is applied later in SearchSolution. For a fill the effective matrix
            // is applied now with true.
            if (activeUrl != null)
            {
                sessionCache.PrintOutline(firstFilter, new PdfMatrix(), false, parentManager);
            }
            else
            {
                sessionCache.PrintOutline(firstFilter, this.valuesInitialized, true, parentManager);
            }

            DeploymentFactory level = rootReason.Peek();
            // When both the level's flag and the caller's flag are true, rasterization uses a box
            // of plus or minus 999999 instead of the level's box, so the whole shape is covered.
            if (level.activeUrl.namesPosition & valuesInitialized)
            {
                currentCancel.PrintOutline(-999999, -999999, 999999, 999999);
            }
            else
            {
                currentCancel.PrintOutline(level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.X2, level.activeUrl.firstFilter.Y2);
            }
            double argbDif = 1;
            if (activeUrl != null)
            {
                double exp = this.valuesInitialized.M11;
                // Stroke scale comes from M11, and from M12 when M11 is nearly zero. Example: a
                // 90-degree rotation scaled by 2 has M11 = 0 and M12 = 2 (or -2), so 2 is used.
                if (exp < 0.0001) exp = this.valuesInitialized.M12;

                argbDif = currentCancel.SearchSolution(sessionCache, activeUrl, this.valuesInitialized, exp, false, false);
            }
            else
            {
                currentCancel.RemoveIcon(sessionCache, 0);

                currentCancel.SearchSelection = variableSet;
            }
            IMaskRenderingSurface renderMask = null;
            // When UncheckAddin is true the rasterized bounds are taken from rootData with one
            // added to the last two values, which makes the far edges exclusive. When it is false
            // a default BoundingBox is used.
            BoundingBox efflim = currentCancel.rootData.UncheckAddin ? new BoundingBox(currentCancel.rootData.propStoreList, currentCancel.rootData.namesPosition, currentCancel.rootData.rootReason + 1, currentCancel.rootData.pathCollection + 1) : new BoundingBox();


            //clip it back to current limit if it's not rendering whole shading, else render whole shading
            if (!(level.activeUrl.namesPosition & valuesInitialized))
            {
                // limit it to clipping box
                if (efflim.X2 > level.activeUrl.firstFilter.X2)
                {
                    // Only the far edges are clamped to the level's box. The near edges X1/Y1 keep
                    // the rasterized values.
                    efflim.X2 = level.activeUrl.firstFilter.X2;
                }
                if (efflim.Y2 > level.activeUrl.firstFilter.Y2)
                {
                    efflim.Y2 = level.activeUrl.firstFilter.Y2;
                }
            }
            // An empty or inverted box skips allocation and rendering, and renderMask stays null
            // for SearchBookmark.
            if (efflim.X2 > efflim.X1 && efflim.Y2 > efflim.Y1)
            {
                // previousName.AllocateStore may return null. In that case the target creates a
                // new mask surface at the box's position, which also gets TestActivator with the
                // stored key.
                renderMask = previousName.AllocateStore(efflim.Width, efflim.Height);
                if (renderMask == null)
                {
                    renderMask = this.previousHandler.PublishDrive(efflim.X1, efflim.Y1, efflim.Width, efflim.Height);
                    (renderMask as PdfRenderingSurface).TestActivator(this.activeUrl);
                }
                else
                {
                    // A reused mask surface gets its bounds rewritten to the current box, because
                    // it may have come from an earlier, differently placed mask.
                    renderMask.MaskBounds.X1 = efflim.X1;
                    renderMask.MaskBounds.Y1 = efflim.Y1;
                    renderMask.MaskBounds.X2 = efflim.X2;
                    renderMask.MaskBounds.Y2 = efflim.Y2;
                }

                ToolbarLayout renderOp = renderMask.GetMaskRenderer() as ToolbarLayout;

                if (level.activeUrl.activeUrl != null)
                {
                    // The parent mask is applied only when rendering is limited to the level's
                    // box. When the whole shape is rendered, no mask is attached.
                    if (!(level.activeUrl.namesPosition && valuesInitialized))
                    {
                        userDataInitialized.DeleteDirectory(level.activeUrl.activeUrl, level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.Width, level.activeUrl.firstFilter.Height);
                        firstSession.firstSession = userDataInitialized;
                    }
                    else
                    {
                        firstSession.firstSession = null;
                    }
                }
                else
                {
                    firstSession.firstSession = null;
                }

                urlList.AllocateStore(currentCancel, firstSession, renderOp, false, argbDif);
            }

            // Hands the mask, which may be null, together with the box and flag to the top level.
            // SearchBookmark decides how the level stores them.
            level.activeUrl.SearchBookmark(renderMask, efflim, valuesInitialized);
        }

        /// <summary>
        /// Takes position plus size, turns them into a box, and intersects it with the level's box.
        /// Example: (10,20,30,40) becomes (10,20)-(40,60) before the intersection.
        /// </summary>
        internal void CloneOutline(int firstFilter, int activeUrl, int variableSet, int valuesInitialized)
        {
            DeploymentFactory level = rootReason.Peek();
            BoundingBox visible = new BoundingBox(firstFilter, activeUrl, firstFilter + variableSet, activeUrl + valuesInitialized);
            visible = BoundingBox.Intersect(visible, level.activeUrl.firstFilter);

            IMaskRenderingSurface renderMask = null;

            if (level.activeUrl.variableSet != null)
            {
                // A sub-mask is extracted only when the level holds a surface in variableSet.
                // Otherwise a null mask is passed on.
                renderMask = level.activeUrl.variableSet.Extract(visible);
            }

            level.activeUrl.SearchBookmark(renderMask, visible, false);
        }

        /// <summary>
        /// Passes the given mask straight to the top level's DeleteDirectory.
        /// </summary>
        internal void SortProcess(IMaskRenderingSurface firstFilter)
        {
            rootReason.Peek().activeUrl.DeleteDirectory(firstFilter);
        }

        /// <summary>
        /// Draws an image as the unit square {0,0,1,1} pushed through the effective matrix. Each
        /// raster operation gets the inverse of effective matrix times scale(1/width, 1/height).
        /// Example: a 200x100 image uses scale(0.005, 0.01), so device points map back to pixel
        /// coordinates.
        /// </summary>
        internal void ListControl(BuilderEventArgs firstFilter, BuilderEventArgs activeUrl, bool variableSet)
        {
            PdfMatrix matrixPattern1 = new PdfMatrix(this.valuesInitialized);
            matrixPattern1.Multiply(PdfMatrix.ScaledMatrix(1.0 / firstFilter.CloneOutline.Width, 1.0 / firstFilter.CloneOutline.Height));
            matrixPattern1.Invert();
            firstFilter.ClearXmlFile = new ComponentLoader(matrixPattern1);
            if (activeUrl != null)
            {
                PdfMatrix matrixPattern2 = new PdfMatrix(this.valuesInitialized);
                matrixPattern2.Multiply(PdfMatrix.ScaledMatrix(1.0 / activeUrl.CloneOutline.Width, 1.0 / activeUrl.CloneOutline.Height));
                matrixPattern2.Invert();
                activeUrl.ClearXmlFile = new ComponentLoader(matrixPattern2);
                // A mask operation gets its own inverse matrix from its own size, so the mask and
                // the image may have different resolutions.
                activeUrl.FreeLine();
            }

            previousManager.CloseTemplate();
            previousFilter.CloseTemplate();
            parentManager.CloseTemplate();
            currentCancel.CloseStore();

            sessionCache.BatchBuildSolution(1);

            GraphicPath wrappedPath = new WindowStream(new double[] { 0, 0, 1, 1 });

            sessionCache.PrintOutline(wrappedPath, this.valuesInitialized, false, parentManager);

            DeploymentFactory level = rootReason.Peek();
            currentCancel.PrintOutline(level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.X2, level.activeUrl.firstFilter.Y2);
            currentCancel.RemoveIcon(sessionCache, 0);

            // Color 0 is used because the image operation supplies the pixels.
            int argb = 0;
            ToolbarLayout renderOp = previousHandler.QuoteDockingPane(this.firstFilter);

            firstSession.firstVariable = renderOp.ProcessSelection(argb);

            renderOp.namesPosition = pathCollection[(int)level.variableSet];

            if (level.activeUrl.activeUrl != null)
            {
                userDataInitialized.DeleteDirectory(level.activeUrl.activeUrl, level.activeUrl.firstFilter.X1, level.activeUrl.firstFilter.Y1, level.activeUrl.firstFilter.Width, level.activeUrl.firstFilter.Height);
                firstSession.firstSession = userDataInitialized;
            }
            else
            {
                firstSession.firstSession = null;
            }

            // On a 1x1 target with a PaneDictionary operation, every pixel in the first strip is
            // overwritten in place with the average RGB. Example: {10,20,30, 30,40,50} gives r=20,
            // g=30, b=40 for both pixels.
            if (previousHandler.Width == 1 && previousHandler.Height == 1)
            {
                if (firstFilter is PaneDictionary)
                {
                    byte[] buffer = (firstFilter.CloneOutline.ImageStream as Core.PdfImageStream).Strips[0];

                    int r = 0;
                    int g = 0;
                    int b = 0;

                    // Assumes three bytes per pixel. Integer division truncates each average.
                    int pixels = buffer.Length / 3;

                    for (int i = 0; i < buffer.Length; i += 3)
                    {
                        r += buffer[i];
                        g += buffer[i + 1];
                        b += buffer[i + 2];
                    }

                    r /= pixels;
                    g /= pixels;
                    b /= pixels;

                    for (int i = 0; i < buffer.Length; i += 3)
                    {
                        buffer[i] = (byte)r;
                        buffer[i + 1] = (byte)g;
                        buffer[i + 2] = (byte)b;
                    }
                }
            }

            // As with fills, the flag is set only for this BuildPlugin call and cleared
            // afterwards.
            firstSession.pathCollection = variableSet;
            urlList.BuildPlugin(currentCancel, firstSession, renderOp, firstFilter);
            firstSession.pathCollection = false;
        }

        /// <summary>
        /// Measures the unit square's device size from the effective matrix: width is the distance
        /// from (0,0) to (1,0), height from (1,0) to (1,1), each rounded. Example: a scale of
        /// (200,100) gives 200 by 100, and a 90-degree rotation with scale 50 gives 50 by 50.
        /// </summary>
        private void SearchSolution(out int firstFilter, out int activeUrl)
        {
            double left;
            double top;

            valuesInitialized.TransformPoint(0, 0, out left, out top);

            double right;
            double bottom;

            valuesInitialized.TransformPoint(1, 0, out right, out bottom);

            double right2;
            double bottom2;

            valuesInitialized.TransformPoint(1, 1, out right2, out bottom2);

            firstFilter = (int)(System.Math.Sqrt((right - left) * (right - left) + (bottom - top) * (bottom - top)) + 0.5);
            activeUrl = (int)(System.Math.Sqrt((right2 - right) * (right2 - right) + (bottom2 - bottom) * (bottom2 - bottom)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The device size from SearchSolution is compared with the image's
        /// pixel size to choose the downscaling or upscaling mode from the options.
        /// </summary>
        internal void ExitCommand(PdfVisualImage firstFilter, double activeUrl, bool variableSet, PdfRendererImageOptions valuesInitialized)
        {
            SearchSolution(out int _width, out int _height);

            BuilderEventArgs imgRasterOp = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // A drawn size no larger than the image in both dimensions counts as downscaling.
            // Example: a 300x300 image drawn at 150x150 uses OpaqueImageDownscalingMode.
            if (_width <= firstFilter.Width &&
                _height <= firstFilter.Height)
            {
                mode = valuesInitialized.OpaqueImageDownscalingMode;
            }
            else
            {
                mode = valuesInitialized.OpaqueImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity 0..1 becomes a byte rounded to nearest. Example: 0.5 gives 128 and
                    // 1.0 gives 255.
                    imgRasterOp = new DockingPaneOptions(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imgRasterOp = new PaneDictionary(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        PackageEditor imgRescale = new PackageEditor();
                        // The bicubic path builds its rescaler from a ProcessEditor, configured
                        // with true, and passes it to the operation.
                        imgRescale.IncreaseCondition(new ProcessEditor(), true);
                        imgRasterOp = new PackageType(firstFilter, null, imgRescale, (byte)((activeUrl) * 255.0 + 0.5));
                        break;
                    }
            }

            ListControl(imgRasterOp, null, variableSet);
        }

        /// <summary>
        /// Draws an image that has a soft or hard mask. The mask operation is chosen first, then
        /// the image operation, and both go to ListControl.
        /// </summary>
        internal void RebuildDisk(PdfVisualImage firstFilter, double activeUrl, bool variableSet, PdfRendererImageOptions valuesInitialized)
        {
            SearchSolution(out int _width, out int _height);

            BuilderEventArgs imgRasterOp = null;
            BuilderEventArgs maskRasterOp = null;

            if (firstFilter.Mask != null)
            {
                // Only masks with 1 or 8 bits per component get a mask operation. Any other depth
                // leaves maskRasterOp null.
                switch (firstFilter.Mask.BitsPerComponent)
                {
                    case 1:
                        {
                            byte[] ind = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                            // The rescaling mask operation is used when the mask is not enlarged
                            // or when the mask requests interpolation. Otherwise a direct
                            // operation is used.
                            if ((_width <= firstFilter.Mask.Width &&
                                _height <= firstFilter.Mask.Height) || firstFilter.Mask.Interpolate)
                            {
                                PackageEditor rescaleOp = new PackageEditor();
                                rescaleOp.IncreaseCondition(new ProcessEditor(), true);
                                // The 1-bit path passes the fixed byte array to both mask
                                // operation types along with the opacity byte.
                                maskRasterOp = new BitmapSettings(firstFilter.Mask, null, rescaleOp, ind, (byte)((activeUrl) * 255.0 + 0.5));
                            }
                            else
                            {
                                maskRasterOp = new GroupService(firstFilter.Mask, null, ind, (byte)((activeUrl) * 255.0 + 0.5));
                            }
                            break;
                        }
                    case 8:
                        {
                            if ((_width <= firstFilter.Mask.Width &&
                                _height <= firstFilter.Mask.Height) || firstFilter.Mask.Interpolate)
                            {
                                PackageEditor rescaleOp = new PackageEditor();
                                rescaleOp.IncreaseCondition(new ProcessEditor(), true);
                                maskRasterOp = new OptionsManager(firstFilter.Mask, null, rescaleOp, (byte)((activeUrl) * 255.0 + 0.5));
                            }
                            else
                            {
                                maskRasterOp = new EmulatorSite(firstFilter.Mask, null, (byte)((activeUrl) * 255.0 + 0.5));
                            }
                            break;
                        }
                }
            }

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (_width <= firstFilter.Width &&
                _height <= firstFilter.Height)
            {
                mode = valuesInitialized.TransparentImageDownscalingMode;
            }
            else
            {
                mode = valuesInitialized.TransparentImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour image operation is built without maskRasterOp, while
                    // ListControl still receives the mask operation as its second argument.
                    imgRasterOp = new NodeDesigner(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imgRasterOp = new CommandContext(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5), maskRasterOp);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        PackageEditor imgRescale = new PackageEditor();
                        imgRescale.IncreaseCondition(new ProcessEditor(), true);
                        imgRasterOp = new AspectFactory(firstFilter, null, imgRescale, (byte)((activeUrl) * 255.0 + 0.5), maskRasterOp);
                        break;
                    }
            }

            ListControl(imgRasterOp, maskRasterOp, variableSet);
        }

        /// <summary>
        /// Draws an image whose scaling modes come from the Indexed pair of options. Apart from
        /// that choice and the operation types, it follows the same steps as ExitCommand.
        /// </summary>
        internal void CheckAssembly(PdfVisualImage firstFilter, double activeUrl, bool variableSet, PdfRendererImageOptions valuesInitialized)
        {
            SearchSolution(out int _width, out int _height);

            BuilderEventArgs imgRasterOp = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (_width <= firstFilter.Width &&
                _height <= firstFilter.Height)
            {
                mode = valuesInitialized.IndexedImageDownscalingMode;
            }
            else
            {
                mode = valuesInitialized.IndexedImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imgRasterOp = new EmulatorSite(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imgRasterOp = new ServerQueue(firstFilter, null, (byte)((activeUrl) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        PackageEditor imgRescale = new PackageEditor();
                        imgRescale.IncreaseCondition(new ProcessEditor(), true);
                        imgRasterOp = new OptionsManager(firstFilter, null, imgRescale, (byte)((activeUrl) * 255.0 + 0.5));
                        break;
                    }
            }

            ListControl(imgRasterOp, null, variableSet);
        }

        /// <summary>
        /// Same flow as CheckAssembly, except the byte array is passed into each operation and the
        /// opacity and flag arrive in different argument slots.
        /// </summary>
        internal void RebuildCondition(PdfVisualImage firstFilter, byte[] activeUrl, double variableSet, bool valuesInitialized, PdfRendererImageOptions propStoreList)
        {
            SearchSolution(out int _width, out int _height);

            BuilderEventArgs imgRasterOp = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (_width <= firstFilter.Width &&
                _height <= firstFilter.Height)
            {
                mode = propStoreList.IndexedImageDownscalingMode;
            }
            else
            {
                mode = propStoreList.IndexedImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imgRasterOp = new GroupService(firstFilter, null, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imgRasterOp = new ActionService(firstFilter, null, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        PackageEditor imgRescale = new PackageEditor();
                        imgRescale.IncreaseCondition(new ProcessEditor(), true);
                        imgRasterOp = new BitmapSettings(firstFilter, null, imgRescale, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                        break;
                    }
            }

            ListControl(imgRasterOp, null, valuesInitialized);
        }

        /// <summary>
        /// Uses the BlackWhite scaling options. The nearest and bilinear cases build the same
        /// operation types as RebuildCondition, and only the bicubic case differs.
        /// </summary>
        internal void ToggleBitmap(PdfVisualImage firstFilter, byte[] activeUrl, double variableSet, bool valuesInitialized, PdfRendererImageOptions propStoreList)
        {
            SearchSolution(out int _width, out int _height);

            BuilderEventArgs imgRasterOp = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (_width <= firstFilter.Width &&
                _height <= firstFilter.Height)
            {
                mode = propStoreList.BlackWhiteImageDownscalingMode;
            }
            else
            {
                mode = propStoreList.BlackWhiteImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imgRasterOp = new GroupService(firstFilter, null, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imgRasterOp = new ActionService(firstFilter, null, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        PackageEditor imgRescale = new PackageEditor();
                        imgRescale.IncreaseCondition(new ProcessEditor(), true);
                        imgRasterOp = new BitmapCollection(firstFilter, null, imgRescale, activeUrl, (byte)((variableSet) * 255.0 + 0.5));
                        break;
                    }
            }

            ListControl(imgRasterOp, null, valuesInitialized);
        }

        /// <summary>
        /// Composites the whole source surface, from its Bounds origin, at the given destination
        /// with no mask.
        /// </summary>
        internal void DisableNetwork(PdfRenderingSurface firstFilter, int activeUrl, int variableSet)
        {
            DisableNetwork(firstFilter, firstFilter.Bounds.X1, firstFilter.Bounds.Y1, firstFilter.Width, firstFilter.Height, activeUrl, variableSet, null, 0);
        }

        /// <summary>
        /// Argument order: source surface, source x, y, width, height, destination x, y, mask, and
        /// one further int. The blend operator of the top level is set on the renderer before
        /// SortProject runs.
        /// </summary>
        internal void DisableNetwork(PdfRenderingSurface firstFilter, int activeUrl, int variableSet, int valuesInitialized, int propStoreList, int namesPosition, int rootReason, IMaskRenderingSurface pathCollection, int firstSession)
        {
            ToolbarLayout composite = previousHandler.QuoteDockingPane(this.firstFilter);
            DeploymentFactory topLevel = this.rootReason.Peek();
            composite.namesPosition = this.pathCollection[(int)topLevel.variableSet];

            composite.SortProject(firstFilter, activeUrl, variableSet, valuesInitialized, propStoreList, namesPosition, rootReason, pathCollection, firstSession);
        }

        /// <summary>
        /// Fills the top level's box with a tiled pattern. Tiles are drawn onto an offscreen
        /// surface the size of the box by a nested ActionSite, and that surface is then composited
        /// at the box origin using the parent mask scaled by the opacity.
        /// </summary>
        internal void ChangeCommand(GraphicPattern firstFilter, double activeUrl)
        {
            DeploymentFactory level = rootReason.Peek();

            // A box with zero width or height has nothing to draw into, and returning early also
            // avoids allocating a zero-sized offscreen surface.
            if (level.activeUrl.firstFilter.Width == 0 || level.activeUrl.firstFilter.Height == 0)
            {
                return;
            }

            BoundingBox rootLimit = level.activeUrl.firstFilter;

            var internalPattern = firstFilter.Tile;
            PdfMatrix patternToCanvas = new PdfMatrix(namesPosition);
            patternToCanvas.Multiply(firstFilter.Matrix);
            bool isTiledAndNoDeformation;
            // The fast integer-step path is used only when the pattern's Bbox is exactly
            // [0,0,XStep,YStep] and the matrix passes IsScaled or Is90Rotated. Everything else
            // goes through the per-tile transform loop.
            if (firstFilter.Bbox[0] == 0 && firstFilter.Bbox[1] == 0 && firstFilter.Bbox[2] == firstFilter.XStep && firstFilter.Bbox[3] == firstFilter.YStep &&
                (patternToCanvas.IsScaled() || patternToCanvas.Is90Rotated()))
            {
                isTiledAndNoDeformation = true;
            }
            else
            {
                isTiledAndNoDeformation = false;
            }

            double[] p = patternToCanvas.TransformRectangle(firstFilter.Bbox[0], firstFilter.Bbox[1], firstFilter.Bbox[2], firstFilter.Bbox[3]);

            double ptx1 = p[0];
            double pty1 = p[1];
            double ptx2 = p[2];
            double pty2 = p[3];

            double wid = ptx2 - ptx1;
            double hgt = pty2 - pty1;

            int ix_wid, iy_hgt;

            ix_wid = (int)wid;
            iy_hgt = (int)hgt;

            // Widths below one device pixel truncate to 0 and are forced to 1, so the offset
            // divisions below never divide by zero.
            if (ix_wid == 0) ix_wid = 1;

            if (iy_hgt == 0) iy_hgt = 1;

            PdfMatrix invPatternToCanvas = new PdfMatrix(patternToCanvas);
            invPatternToCanvas.Invert();

            // Maps the level's box back into pattern space to find which tile indices can reach
            // it.
            double[] cr = invPatternToCanvas.TransformRectangle(rootLimit.X1, rootLimit.Y1, rootLimit.X2, rootLimit.Y2);

            // Floor and Ceiling with the Bbox margins give tiles that overlap the box. Example:
            // XStep 10, Bbox [0,0,10,10] and a pattern-space x range of 25 to 47 give ix1 =
            // floor(15/10) = 1 and ix2 = ceil(47/10) = 5.
            int ix1 = (int)Math.Floor((cr[0] - firstFilter.Bbox[2]) / firstFilter.XStep);
            int ix2 = (int)Math.Ceiling((cr[2] - firstFilter.Bbox[0]) / firstFilter.XStep);
            int iy1 = (int)Math.Floor((cr[1] - firstFilter.Bbox[3]) / firstFilter.YStep);
            int iy2 = (int)Math.Ceiling((cr[3] - firstFilter.Bbox[1]) / firstFilter.YStep);

            if (isTiledAndNoDeformation)
            {
                int xOffset = (int)(patternToCanvas.TX + 0.5);
                int yOffset = (int)(patternToCanvas.TY + 0.5);

                // C# integer division truncates toward zero, so one is subtracted when the
                // difference is negative to get the floor. Example: X1=0, xOffset=15, width 10
                // gives -1, then -2. An exact negative multiple such as -20 gives -3, one extra
                // tile that the bounds test later skips.
                int leftOffsetIndex = (rootLimit.X1 - xOffset) / ix_wid;
                if (rootLimit.X1 < xOffset) leftOffsetIndex--;
                if (leftOffsetIndex < ix1) ix1 = leftOffsetIndex;

                int rightOffsetIndex = (rootLimit.X2 - xOffset) / ix_wid;
                if (rootLimit.X2 <= xOffset) rightOffsetIndex--;
                if (rightOffsetIndex > ix2) ix2 = rightOffsetIndex;

                int topOffsetIndex = (rootLimit.Y1 - yOffset) / iy_hgt;
                if (rootLimit.Y1 < yOffset) topOffsetIndex--;
                if (topOffsetIndex < iy1) iy1 = topOffsetIndex;

                int bottomOffsetIndex = (rootLimit.Y2 - yOffset) / iy_hgt;
                if (rootLimit.Y2 <= yOffset) bottomOffsetIndex--;
                if (bottomOffsetIndex > iy2) iy2 = bottomOffsetIndex;
            }

            double offsetX = p[0] - patternToCanvas.TX;
            double offsetY = p[1] - patternToCanvas.TY;

            PdfRenderingSurface offScreen = previousHandler.CreateCompatibleSurface(0, 0, rootLimit.Width, rootLimit.Height);

            // The nested instance draws onto the offscreen surface with this instance's key and
            // values and starts with its own single full-surface level.
            ActionSite submitHandler = new ActionSite(offScreen, this.firstFilter, this.activeUrl, urlList.firstFilter);

            // A nonzero ArgbFill repaints the tile's opaque pixels, and this changes the shared
            // Tile object itself.
            if (firstFilter.ArgbFill != 0)
            {
                internalPattern.SetColorForOpaquePixels(firstFilter.ArgbFill);
            }

            int dstX;
            int dstY;

            // When the first tile starts to the right of the box edge, one more column is added on
            // the left so that edge is covered. The same check for rows follows.
            dstX = (int)(patternToCanvas.TX + ix1 * wid + 0.5) - rootLimit.X1;
            if (dstX > 0)
            {
                ix1--;
            }

            dstY = (int)(patternToCanvas.TY + iy1 * hgt + 0.5) - rootLimit.Y1;
            if (dstY > 0)
            {
                iy1--;
            }

            IMaskRenderingSurface parentRenderMask = level.activeUrl.activeUrl;

            if (isTiledAndNoDeformation)
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    dstX = (int)(patternToCanvas.TX + ix * wid + 0.5) - rootLimit.X1;
                    // Tiles that lie fully left of or beyond the box are skipped. Partly visible
                    // ones are cropped on the source side.
                    if (dstX + firstFilter.Tile.Bounds.Width >= 0 && dstX < rootLimit.Width)
                    {
                        int sx;
                        int dx;
                        int w;

                        // A negative destination shifts the source start. Example: dstX=-4 with a
                        // tile 10 wide gives sx=4, dx=0 and w=6.
                        if (dstX < 0)
                        {
                            sx = -dstX;
                            dx = 0;
                            w = firstFilter.Tile.Bounds.Width + dstX;
                        }
                        else
                        {
                            sx = 0;
                            dx = dstX;
                            w = firstFilter.Tile.Bounds.Width;
                        }

                        // Trims the width so the copy stops at the box's right edge. Example: box
                        // width 100, dx=95 and w=10 become w=5.
                        if ((dx + w) > rootLimit.Width)
                        {
                            w = rootLimit.Width - dx;
                        }

                        for (int iy = iy1; iy <= iy2; iy++)
                        {
                            dstY = (int)(patternToCanvas.TY + iy * hgt + 0.5) - rootLimit.Y1;
                            if (dstY + firstFilter.Tile.Bounds.Height >= 0)
                            {
                                if (dstY < rootLimit.Height)
                                {
                                    int sy;
                                    int dy;
                                    int h;

                                    if (dstY < 0)
                                    {
                                        sy = -dstY;
                                        dy = 0;
                                        h = firstFilter.Tile.Bounds.Height - sy;
                                    }
                                    else
                                    {
                                        sy = 0;
                                        dy = dstY;
                                        h = firstFilter.Tile.Bounds.Height;
                                    }

                                    if ((dy + h) > rootLimit.Height)
                                    {
                                        h = rootLimit.Height - dy;
                                    }

                                    // Coordinates are relative to the offscreen surface, because
                                    // rootLimit.X1/Y1 were subtracted from the destination.
                                    submitHandler.DisableNetwork(internalPattern, sx, sy, w, h, dx, dy, null, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    for (int iy = iy1; iy <= iy2; iy++)
                    {
                        // Non-aligned patterns place each tile by transforming its step origin
                        // into device space and adding the offset of the transformed Bbox corner
                        // from the translation.
                        double px = ix * firstFilter.XStep;
                        double py = iy * firstFilter.YStep;

                        patternToCanvas.TransformPoint(ref px, ref py);
                        dstX = (int)((px + offsetX) + 0.5) - rootLimit.X1;

                        // This path measures visibility with Tile.Width/Height, while the aligned
                        // path uses Tile.Bounds.
                        if (dstX + firstFilter.Tile.Width >= 0 &&
                            dstX < rootLimit.Width)
                        {
                            dstY = (int)((py + offsetY) + 0.5) - rootLimit.Y1;
                            if (dstY + firstFilter.Tile.Height >= 0)
                            {
                                if (dstY < rootLimit.Height)
                                {
                                    int sx;
                                    int dx;
                                    int w;

                                    if (dstX < 0)
                                    {
                                        sx = -dstX;
                                        dx = 0;
                                        w = firstFilter.Tile.Width + dstX;
                                    }
                                    else
                                    {
                                        sx = 0;
                                        dx = dstX;
                                        w = firstFilter.Tile.Width;
                                    }

                                    if (dx + w > rootLimit.Width)
                                    {
                                        w = rootLimit.Width - dx;
                                    }

                                    int sy;
                                    int dy;
                                    int h;

                                    if (dstY < 0)
                                    {
                                        sy = -dstY;
                                        dy = 0;
                                        h = firstFilter.Tile.Height - sy;
                                    }
                                    else
                                    {
                                        sy = 0;
                                        dy = dstY;
                                        h = firstFilter.Tile.Height;
                                    }

                                    if (dy + h > rootLimit.Height)
                                    {
                                        h = rootLimit.Height - dy;
                                    }

                                    submitHandler.DisableNetwork(internalPattern, sx, sy, w, h, dx, dy, null, 0);
                                }
                            }
                        }
                    }
                }
            }

            // The parent mask is adjusted by the opacity as a rounded byte. Example: 0.5 gives
            // 128. This changes the level's own mask surface.
            if (parentRenderMask != null)
            {
                parentRenderMask.Adjust((byte)(255 * activeUrl + 0.5));
            }

            // The finished offscreen surface is copied in full onto the target at the box origin
            // through the parent mask, which may be null.
            DisableNetwork(offScreen, 0, 0, offScreen.Width, offScreen.Height, rootLimit.X1, rootLimit.Y1, parentRenderMask, 0);
        }

        /// <summary>
        /// Same tiling steps as ChangeCommand, except the box mapped back into pattern space to
        /// find tile indices runs from (0,0) to the box's far corner, not from its near corner.
        /// </summary>
        internal void ReplaceRegistry(GraphicPattern firstFilter, double activeUrl)
        {
            DeploymentFactory level = rootReason.Peek();

            if (level.activeUrl.firstFilter.Width == 0 || level.activeUrl.firstFilter.Height == 0)
            {
                return;
            }

            BoundingBox rootLimit = level.activeUrl.firstFilter;

            var internalPattern = firstFilter.Tile;
            // Pattern space maps to the device through the PublishDrive base matrix multiplied by
            // the pattern's Matrix.
            PdfMatrix patternToCanvas = new PdfMatrix(namesPosition);
            patternToCanvas.Multiply(firstFilter.Matrix);
            bool isTiledAndNoDeformation;
            if (firstFilter.Bbox[0] == 0 && firstFilter.Bbox[1] == 0 && firstFilter.Bbox[2] == firstFilter.XStep && firstFilter.Bbox[3] == firstFilter.YStep &&
                (patternToCanvas.IsScaled() || patternToCanvas.Is90Rotated()))
            {
                isTiledAndNoDeformation = true;
            }
            else
            {
                isTiledAndNoDeformation = false;
            }

            double[] p = patternToCanvas.TransformRectangle(firstFilter.Bbox[0], firstFilter.Bbox[1], firstFilter.Bbox[2], firstFilter.Bbox[3]);

            double ptx1 = p[0];
            double pty1 = p[1];
            double ptx2 = p[2];
            double pty2 = p[3];

            double wid = ptx2 - ptx1;
            double hgt = pty2 - pty1;

            int ix_wid, iy_hgt;

            // Integer tile steps, at least 1, used only by the aligned-path floor divisions below.
            ix_wid = (int)wid;
            iy_hgt = (int)hgt;

            if (ix_wid == 0) ix_wid = 1;

            if (iy_hgt == 0) iy_hgt = 1;

            PdfMatrix invPatternToCanvas = new PdfMatrix(patternToCanvas);
            invPatternToCanvas.Invert();

            // Starting at 0 rather than X1/Y1 widens the index range toward the origin. Tiles that
            // fall outside are dropped later by the bounds checks.
            double[] cr = invPatternToCanvas.TransformRectangle(0, 0, rootLimit.X2, rootLimit.Y2);

            int ix1 = (int)Math.Floor((cr[0] - firstFilter.Bbox[2]) / firstFilter.XStep);
            int ix2 = (int)Math.Ceiling((cr[2] - firstFilter.Bbox[0]) / firstFilter.XStep);
            int iy1 = (int)Math.Floor((cr[1] - firstFilter.Bbox[3]) / firstFilter.YStep);
            int iy2 = (int)Math.Ceiling((cr[3] - firstFilter.Bbox[1]) / firstFilter.YStep);

            if (isTiledAndNoDeformation)
            {
                int xOffset = (int)(patternToCanvas.TX + 0.5);
                int yOffset = (int)(patternToCanvas.TY + 0.5);

                // Same floor correction for negative differences as in ChangeCommand. It only
                // widens ix1..ix2 and iy1..iy2 and never narrows them.
                int leftOffsetIndex = (rootLimit.X1 - xOffset) / ix_wid;
                if (rootLimit.X1 < xOffset) leftOffsetIndex--;
                if (leftOffsetIndex < ix1) ix1 = leftOffsetIndex;

                int rightOffsetIndex = (rootLimit.X2 - xOffset) / ix_wid;
                if (rootLimit.X2 <= xOffset) rightOffsetIndex--;
                if (rightOffsetIndex > ix2) ix2 = rightOffsetIndex;

                int topOffsetIndex = (rootLimit.Y1 - yOffset) / iy_hgt;
                if (rootLimit.Y1 < yOffset) topOffsetIndex--;
                if (topOffsetIndex < iy1) iy1 = topOffsetIndex;

                int bottomOffsetIndex = (rootLimit.Y2 - yOffset) / iy_hgt;
                if (rootLimit.Y2 <= yOffset) bottomOffsetIndex--;
                if (bottomOffsetIndex > iy2) iy2 = bottomOffsetIndex;
            }

            double offsetX = p[0] - patternToCanvas.TX;
            double offsetY = p[1] - patternToCanvas.TY;

            // Offscreen surface the size of the box. Its (0,0) stands for the box's X1, Y1 on the
            // target.
            PdfRenderingSurface offScreen = previousHandler.CreateCompatibleSurface(0, 0, rootLimit.Width, rootLimit.Height);

            ActionSite submitHandler = new ActionSite(offScreen, this.firstFilter, this.activeUrl, urlList.firstFilter);


            if (firstFilter.ArgbFill != 0)
            {
                internalPattern.SetColorForOpaquePixels(firstFilter.ArgbFill);
            }

            int dstX;
            int dstY;

            // A positive offset for the first column or row means an uncovered strip at the edge,
            // so one more index is added before looping.
            dstX = (int)(patternToCanvas.TX + ix1 * wid + 0.5) - rootLimit.X1;
            if (dstX > 0)
            {
                ix1--;
            }

            dstY = (int)(patternToCanvas.TY + iy1 * hgt + 0.5) - rootLimit.Y1;
            if (dstY > 0)
            {
                iy1--;
            }

            IMaskRenderingSurface parentRenderMask = level.activeUrl.activeUrl;

            if (isTiledAndNoDeformation)
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    dstX = (int)(patternToCanvas.TX + ix * wid + 0.5) - rootLimit.X1;
                    // Horizontal visibility and cropping are decided once per column, and only
                    // rows are tested inside.
                    if (dstX + firstFilter.Tile.Bounds.Width >= 0 && dstX < rootLimit.Width)
                    {
                        int sx;
                        int dx;
                        int w;

                        if (dstX < 0)
                        {
                            sx = -dstX;
                            dx = 0;
                            w = firstFilter.Tile.Bounds.Width + dstX;
                        }
                        else
                        {
                            sx = 0;
                            dx = dstX;
                            w = firstFilter.Tile.Bounds.Width;
                        }

                        if ((dx + w) > rootLimit.Width)
                        {
                            w = rootLimit.Width - dx;
                        }

                        for (int iy = iy1; iy <= iy2; iy++)
                        {
                            dstY = (int)(patternToCanvas.TY + iy * hgt + 0.5) - rootLimit.Y1;
                            if (dstY + firstFilter.Tile.Bounds.Height >= 0)
                            {
                                if (dstY < rootLimit.Height)
                                {
                                    int sy;
                                    int dy;
                                    int h;

                                    if (dstY < 0)
                                    {
                                        sy = -dstY;
                                        dy = 0;
                                        // Cropped height is the tile height minus the hidden top
                                        // rows. Example: dstY=-3 with a tile 8 high gives sy=3,
                                        // dy=0 and h=5.
                                        h = firstFilter.Tile.Bounds.Height - sy;
                                    }
                                    else
                                    {
                                        sy = 0;
                                        dy = dstY;
                                        h = firstFilter.Tile.Bounds.Height;
                                    }

                                    if ((dy + h) > rootLimit.Height)
                                    {
                                        h = rootLimit.Height - dy;
                                    }

                                    // Each visible tile portion goes through the nested instance's
                                    // short overload path, using its blend table with no mask.
                                    submitHandler.DisableNetwork(internalPattern, sx, sy, w, h, dx, dy, null, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    for (int iy = iy1; iy <= iy2; iy++)
                    {
                        // Tile origins are the step multiples in pattern space, so skewed or
                        // rotated steps land where the matrix puts them.
                        double px = ix * firstFilter.XStep;
                        double py = iy * firstFilter.YStep;

                        patternToCanvas.TransformPoint(ref px, ref py);
                        dstX = (int)((px + offsetX) + 0.5) - rootLimit.X1;

                        // The nested checks reject tiles fully outside the box before any crop is
                        // computed.
                        if (dstX + firstFilter.Tile.Width >= 0)
                        {
                            if (dstX < rootLimit.Width)
                            {
                                dstY = (int)((py + offsetY) + 0.5) - rootLimit.Y1;

                                if (dstY + firstFilter.Tile.Height >= 0)
                                {
                                    if (dstY < rootLimit.Height)
                                    {
                                        int sx;
                                        int dx;
                                        int w;

                                        if (dstX < 0)
                                        {
                                            sx = -dstX;
                                            dx = 0;
                                            w = firstFilter.Tile.Width + dstX;
                                        }
                                        else
                                        {
                                            sx = 0;
                                            dx = dstX;
                                            w = firstFilter.Tile.Width;
                                        }

                                        // Both crops clamp to the box size, so the copied area
                                        // never runs past the offscreen surface.
                                        if ((dx + w) > rootLimit.Width)
                                        {
                                            w = rootLimit.Width - dx;
                                        }

                                        int sy;
                                        int dy;
                                        int h;

                                        if (dstY < 0)
                                        {
                                            sy = -dstY;
                                            dy = 0;
                                            h = firstFilter.Tile.Height - sy;
                                        }
                                        else
                                        {
                                            sy = 0;
                                            dy = dstY;
                                            h = firstFilter.Tile.Height;
                                        }

                                        if ((dy + h) > rootLimit.Height)
                                        {
                                            h = rootLimit.Height - dy;
                                        }

                                        submitHandler.DisableNetwork(internalPattern, sx, sy, w, h, dx, dy, null, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Opacity is applied to the parent mask rather than to the tiles. With no parent mask
            // this step is skipped.
            if (parentRenderMask != null)
            {
                parentRenderMask.Adjust((byte)(255 * activeUrl + 0.5));
            }

            // Final composite of the whole offscreen surface back at the box origin, using the
            // current top level's blend operator.
            DisableNetwork(offScreen, 0, 0, offScreen.Width, offScreen.Height, rootLimit.X1, rootLimit.Y1, parentRenderMask, 0);
        }
    }
}
