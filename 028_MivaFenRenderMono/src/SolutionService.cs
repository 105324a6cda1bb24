/*
 * Draws paths, clip regions, images and tiling patterns onto a PdfRenderingSurface while keeping a
 * stack of graphics states. Each state is a PluginTable holding a clip box, an optional mask
 * surface, a blend mode and a string tag. Drawing methods read the top state to set the clip
 * window, the mask region and the compositing object, which comes from a 16-entry table indexed by
 * blend mode, and then hand a shared set of helpers to _mdbgGraphicsEngine. The drawing transform
 * _lastMatrix is rebuilt only by AddClient, from the base matrix InsertXmlFile sets, so callers
 * set the base first and then the per-object matrix. Image methods pick a sampler object from the
 * rendering options and all end in BuildActivity; pattern methods render tiles into a scratch
 * surface through a nested SolutionService and copy the result back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The helper objects built in the constructor are shared by every drawing method. Each method
    /// therefore starts by calling ReduceSelection or NavigateStub on them, and it resets any
    /// builder flag it sets, so one draw does not leave settings behind for the next.
    /// </summary>
    internal class SolutionService
    {
        #region Private Fields

        /// <summary>
        /// Passed to _renderingSurface.BuildStore on every draw and forwarded to the nested
        /// renderers that the pattern methods create.
        /// </summary>
        private int _minOffsetX;
        /// <summary>
        /// Applied through SelectMenu to the main surface in the constructor and to each clip
        /// surface that RegisterSolution creates; also forwarded to nested renderers.
        /// </summary>
        private int _minOffsetY;
        private object _s_grayMask;
        /// <summary>
        /// Drawing transform: _ctm combined with the matrix last given to AddClient. Path outlines,
        /// stroke scale, image pixel size and image inverse mappings all read it.
        /// </summary>
        private PdfMatrix _lastMatrix;
        /// <summary>
        /// Base matrix replaced by InsertXmlFile. It affects drawing only once AddClient recombines
        /// it into _lastMatrix.
        /// </summary>
        private PdfMatrix _ctm;
        /// <summary>
        /// Matrix the two pattern methods start from; it is set by InsertClient and is independent
        /// of _ctm and _lastMatrix.
        /// </summary>
        private PdfMatrix _currentAddonCtm;
        /// <summary>
        /// Graphics-state stack. The constructor pushes one state covering the whole surface, and
        /// BuildStore never pops below one entry, so Peek always has a state to return.
        /// </summary>
        private Stack<PluginTable> _graphicsStateStack;
        /// <summary>
        /// Compositing objects indexed by the numeric value of the top state's PdfBlendMode, so
        /// that value must lie in 0..15. Slots 0, 13, 14 and 15 each hold their own
        /// SelectionAttribute instance.
        /// </summary>
        private NodeEventArgs[] _mdbgGraphicsStates;
        private PaneService _mdbgGraphicsStateBuilder;
        /// <summary>
        /// Reused region object. Whenever the top state has a mask, it is loaded with that mask and
        /// the clip box and then attached to the builder as cancelCollection.
        /// </summary>
        private ResourceSettings _mdbgRegion;
        private ComponentService _mdbgAntialiasingRenderingContext;
        private CommandType _mdbgRenderingContext;
        private MenuScope _mdbgPathRenderer;
        private GroupContext _mdbgTrapezoidRasterizer;
        private FormSite _mdbgRenderBuilder;
        private SolutionFactory _mdbgOutputRenderer;
        private ProcessList _mdbgGraphicsEngine;
        private BookmarkContext _mdbgTransparencyLayerManager;
        /// <summary>
        /// Target of every non-clip draw, and the factory for clip surfaces and pattern backdrops.
        /// </summary>
        private PdfRenderingSurface _renderingSurface;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// fontHeader becomes _minOffsetX, fontList becomes _minOffsetY and is applied to the
        /// surface at once, and lastHandler goes to the ProcessList. The pattern methods pass these
        /// same three values to the nested renderers they create.
        /// </summary>
        internal SolutionService(PdfRenderingSurface rootManager, int fontHeader, int fontList, int[] lastHandler)
        {
            _renderingSurface = rootManager;
            _minOffsetX = fontHeader;
            _minOffsetY = fontList;

            _lastMatrix = new PdfMatrix();
            _ctm = new PdfMatrix();
            _currentAddonCtm = new PdfMatrix();
            _mdbgGraphicsStateBuilder = new PaneService();
            _mdbgAntialiasingRenderingContext = new ComponentService();
            // These helpers hold references to one another: the context holds the antialiasing
            // object, the output renderer holds the context, and the render builder holds the path
            // renderer. For that reason every draw resets them together before use.
            _mdbgRenderingContext = new CommandType(_mdbgAntialiasingRenderingContext);
            _mdbgPathRenderer = new MenuScope();
            _mdbgTrapezoidRasterizer = new GroupContext();
            _mdbgRenderBuilder = new FormSite(1.0, _mdbgPathRenderer);
            _mdbgOutputRenderer = new SolutionFactory(_mdbgRenderingContext);
            _mdbgGraphicsEngine = new ProcessList(lastHandler);
            _mdbgRegion = new ResourceSettings();
            _mdbgTransparencyLayerManager = new BookmarkContext();
            _graphicsStateStack = new Stack<PluginTable>();

            _renderingSurface.SelectMenu(fontList);
            // Initial state: both boxes equal the surface bounds, so the first clip box is the
            // whole surface and no mask or clip surface is set yet.
            SymbolConverter g = new SymbolConverter();
            g.lastHandler = new BoundingBox(rootManager.Bounds);
            g.rootManager = new BoundingBox(rootManager.Bounds);
            PluginTable s = new PluginTable();
            s.fontHeader = g;
            // This bottom state is never removed by BuildStore.
            _graphicsStateStack.Push(s);

            // Entry order follows the numeric values of PdfBlendMode, which are used directly as
            // the index.
            _mdbgGraphicsStates = new NodeEventArgs[16];
            _mdbgGraphicsStates[0] = new SelectionAttribute();
            _mdbgGraphicsStates[1] = new ComponentContext();
            _mdbgGraphicsStates[2] = new ServerFactory();
            _mdbgGraphicsStates[3] = new SolutionLayout();
            _mdbgGraphicsStates[4] = new DriveHelper();
            _mdbgGraphicsStates[5] = new DialogStream();
            _mdbgGraphicsStates[6] = new AddinSerializer();
            _mdbgGraphicsStates[7] = new DiskManager();
            _mdbgGraphicsStates[8] = new ToolbarDictionary();
            _mdbgGraphicsStates[9] = new BitmapStream();
            _mdbgGraphicsStates[10] = new ViewAttribute();
            _mdbgGraphicsStates[11] = new BuilderLoader();
            _mdbgGraphicsStates[12] = new AssistantSettings();
            _mdbgGraphicsStates[13] = new SelectionAttribute();
            _mdbgGraphicsStates[14] = new SelectionAttribute();
            _mdbgGraphicsStates[15] = new SelectionAttribute();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal object FreeClient
        {
            get { return _s_grayMask; }
            set { _s_grayMask = value; }
        }

        internal PdfMatrix SortPartition
        {
            get { return _ctm; }
        }

        internal PdfRenderingSurface NavigateStub
        { get { return _renderingSurface; } }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Returns the top state's mask surface; the drawing methods treat a null here as no mask.
        /// </summary>
        internal IMaskRenderingSurface ProcessView()
        {
            return _graphicsStateStack.Peek().fontHeader.fontHeader;
        }

        /// <summary>
        /// Rebuilds the drawing transform from scratch on each call. _lastMatrix first takes _ctm's
        /// values and is then multiplied by the argument, so repeated calls do not accumulate, and
        /// a later InsertXmlFile has no effect until AddClient runs again.
        /// </summary>
        internal void AddClient(PdfMatrix rootManager)
        {
            _lastMatrix.UpdateFrom(_ctm);
            _lastMatrix.Multiply(rootManager);
        }

        /// <summary>
        /// Stores a new PdfMatrix built from the argument as the base; _lastMatrix is left as it
        /// was.
        /// </summary>
        internal void InsertXmlFile(PdfMatrix rootManager)
        {
            _ctm = new PdfMatrix(rootManager);
        }

        /// <summary>
        /// Sets the starting matrix for the pattern methods only.
        /// </summary>
        internal void InsertClient(PdfMatrix rootManager)
        {
            _currentAddonCtm = new PdfMatrix(rootManager);
        }

        /// <summary>
        /// Reports the top state's clip box as left, top, width and height through the four ref
        /// arguments.
        /// </summary>
        internal void PublishServer(ref int rootManager, ref int fontHeader, ref int fontList, ref int lastHandler)
        {
            PluginTable g = _graphicsStateStack.Peek();
            rootManager = g.fontHeader.rootManager.X1;
            fontHeader = g.fontHeader.rootManager.Y1;
            fontList = g.fontHeader.rootManager.Width;
            lastHandler = g.fontHeader.rootManager.Height;
        }

        /// <summary>
        /// Forwards the four byte values to the surface's Clear; the state stack and masks play no
        /// part in this.
        /// </summary>
        internal void FindConnection(byte rootManager, byte fontHeader, byte fontList, byte lastHandler)
        {
            _renderingSurface.Clear(rootManager, fontHeader, fontList, lastHandler);
        }

        /// <summary>
        /// Pushes a new state built from the current top and tagged with the string; BuildStore
        /// uses that tag to decide how far to unwind.
        /// </summary>
        internal void ListCondition(string rootManager)
        {
            PluginTable last = _graphicsStateStack.Peek();
            PluginTable g = new PluginTable(last);
            g.rootManager = rootManager;

            _graphicsStateStack.Push(g);
        }

        /// <summary>
        /// The blend mode is set on the top state only. Popping that state brings back the previous
        /// state's own value.
        /// </summary>
        internal void BatchBuildServer(PdfBlendMode rootManager)
        {
            _graphicsStateStack.Peek().fontList = rootManager;
        }

        internal PdfBlendMode JoinMenuItem()
        {
            return _graphicsStateStack.Peek().fontList;
        }

        /// <summary>
        /// Pops states but never the bottom one. Given a tag, it pops until it has removed a state
        /// whose tag matches or only one state is left; with states [base, A, B, C] and tag "A", it
        /// removes C, B and A. Given null, it pops only the top. With just the base state present,
        /// nothing happens.
        /// </summary>
        internal void BuildStore(string rootManager)
        {
            if (_graphicsStateStack.Count > 1)
            {
                PluginTable ims;
                if (rootManager != null)
                {
                    ims = _graphicsStateStack.Pop();
                    while ((ims.rootManager != rootManager) && _graphicsStateStack.Count > 1)
                    {
                        ims = _graphicsStateStack.Pop();
                    }
                }
                else
                {
                    ims = _graphicsStateStack.Pop();
                }
                // Only the state removed last is examined. If it has a clip surface that differs
                // from the one the new top state uses, that surface is cleared to 0 and handed to
                // _mdbgTransparencyLayerManager, which RegisterSolution asks for a surface before
                // creating a new one.
                if (ims.fontHeader.fontList != null)
                {
                    if (ims.fontHeader.fontList != _graphicsStateStack.Peek().fontHeader.fontList)
                    {
                        (ims.fontHeader.fontList as PdfRenderingSurface).Clear(0);
                        _mdbgTransparencyLayerManager.ShowEditor(ims.fontHeader.fontList);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path. It builds the outline through the render builder, limits output to the
        /// top state's box, and composites in the given color using the top state's blend mode and
        /// mask. lastHandler holds that color as four bytes, the fourth being alpha.
        /// </summary>
        internal void UncheckPath(GraphicPath rootManager, StrokeContext fontHeader, bool fontList, byte[] lastHandler)
        {
            _mdbgAntialiasingRenderingContext.ReduceSelection();
            _mdbgPathRenderer.ReduceSelection();
            _mdbgTrapezoidRasterizer.ReduceSelection();
            _mdbgOutputRenderer.NavigateStub();
            // Outline scale is taken from _lastMatrix.Expansion and raised to at least 1.0, so a
            // shrinking transform never passes a factor below 1.
            double ctm = _lastMatrix.Expansion;
            if (ctm < 1.0)
            {
                ctm = 1.0;
            }
            _mdbgRenderBuilder.ReduceAspect(ctm);
            _mdbgRenderBuilder.AddClient(rootManager, false, _mdbgTrapezoidRasterizer);

            PluginTable g = _graphicsStateStack.Peek();
            // Output window is the top state's box, given as X1, Y1, X2, Y2.
            _mdbgOutputRenderer.ProcessView(g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.X2, g.fontHeader.rootManager.Y2);

            // m1f is the value DisableAspect returns for this stroke and becomes the last argument
            // of ExitXmlFile; fills pass 1.0 in that place.
            double m1f = _mdbgOutputRenderer.DisableAspect(_mdbgRenderBuilder, fontHeader, _lastMatrix, 1.0, false, fontList);

            // Packs the bytes as ARGB: byte 3 goes to the top byte as alpha, then bytes 0, 1 and
            // 2. For {255, 0, 0, 128} this gives 0x80FF0000, which is negative as an int, but only
            // the bit pattern matters. The array needs at least four entries.
            int argb = (lastHandler[3] << 24) + (lastHandler[0] << 16) + (lastHandler[1] << 8) + lastHandler[2];

            // A renderer for the main surface is fetched on each call, and its color and
            // compositing object are set here rather than kept between calls.
            ProcessService gxi = _renderingSurface.BuildStore(_minOffsetX);
            _mdbgGraphicsStateBuilder.filterList = gxi.SelectPage(argb);
            gxi.activeTimer = _mdbgGraphicsStates[(int)g.fontList];
            // cancelCollection is assigned in both branches because _mdbgGraphicsStateBuilder is
            // shared; without the null assignment, a mask from an earlier draw would still apply.
            if (g.fontHeader.fontHeader != null)
            {
                _mdbgRegion.TestActivator(g.fontHeader.fontHeader, g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.Width, g.fontHeader.rootManager.Height);
                _mdbgGraphicsStateBuilder.cancelCollection = _mdbgRegion;
            }
            else
            {
                _mdbgGraphicsStateBuilder.cancelCollection = null;
            }

            _mdbgGraphicsEngine.ExitXmlFile(_mdbgOutputRenderer, _mdbgGraphicsStateBuilder, gxi, false, m1f);
        }

        /// <summary>
        /// Fills a path with the given fill rule. Unlike stroking, the outline goes through
        /// ProcessView with _lastMatrix at scale 1.0, and the output renderer is given the fill
        /// mode. fontList sets nodeDisposed on the shared builder for this call only.
        /// </summary>
        internal void BatchBuildEmulator(GraphicPath rootManager, PdfFillMode fontHeader, bool fontList, byte[] lastHandler)
        {
            _mdbgAntialiasingRenderingContext.ReduceSelection();
            _mdbgPathRenderer.ReduceSelection();
            _mdbgTrapezoidRasterizer.ReduceSelection();
            _mdbgOutputRenderer.NavigateStub();
            _mdbgRenderBuilder.ReduceAspect(1.0);
            _mdbgRenderBuilder.ProcessView(rootManager, _lastMatrix, true, _mdbgTrapezoidRasterizer);

            PluginTable g = _graphicsStateStack.Peek();
            _mdbgOutputRenderer.ProcessView(g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.X2, g.fontHeader.rootManager.Y2);
            // The fill rule is set after JoinMenuItem has taken the built outline.
            _mdbgOutputRenderer.JoinMenuItem(_mdbgRenderBuilder, 0);
            _mdbgOutputRenderer.SortPartition = fontHeader;

            int argb = (lastHandler[3] << 24) + (lastHandler[0] << 16) + (lastHandler[1] << 8) + lastHandler[2];
            ProcessService gxi = _renderingSurface.BuildStore(_minOffsetX);
            _mdbgGraphicsStateBuilder.filterList = gxi.SelectPage(argb);
            _mdbgGraphicsStateBuilder.nodeDisposed = fontList;
            gxi.activeTimer = _mdbgGraphicsStates[(int)g.fontList];
            if (g.fontHeader.fontHeader != null)
            {
                _mdbgRegion.TestActivator(g.fontHeader.fontHeader, g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.Width, g.fontHeader.rootManager.Height);
                _mdbgGraphicsStateBuilder.cancelCollection = _mdbgRegion;
            }
            else
            {
                _mdbgGraphicsStateBuilder.cancelCollection = null;
            }

            _mdbgGraphicsEngine.ExitXmlFile(_mdbgOutputRenderer, _mdbgGraphicsStateBuilder, gxi, false, 1.0);

            // Reset so that UncheckPath, which never sets nodeDisposed, does not inherit this
            // call's value.
            _mdbgGraphicsStateBuilder.nodeDisposed = false;
        }

        /// <summary>
        /// Adds a path clip to the top state. The path is stroked when a StrokeContext is given,
        /// otherwise filled with fontList, and rendered into a mask surface sized to its pixel
        /// bounds. That surface and box are then passed to the state's FindDevice. lastHandler
        /// together with the state's activeTimer flag lifts the limit of the current clip box.
        /// </summary>
        internal void RegisterSolution(GraphicPath rootManager, StrokeContext fontHeader, PdfFillMode fontList, bool lastHandler)
        {
            _mdbgAntialiasingRenderingContext.ReduceSelection();
            _mdbgPathRenderer.ReduceSelection();
            _mdbgTrapezoidRasterizer.ReduceSelection();
            _mdbgOutputRenderer.NavigateStub();
            _mdbgRenderBuilder.ReduceAspect(1.0);

            // For a stroke, the outline is built with a new PdfMatrix and flag false rather than
            // with _lastMatrix; the transform instead reaches DisableAspect below.
            if (fontHeader != null)
            {
                _mdbgRenderBuilder.ProcessView(rootManager, new PdfMatrix(), false, _mdbgTrapezoidRasterizer);
            }
            else
            {
                _mdbgRenderBuilder.ProcessView(rootManager, _lastMatrix, true, _mdbgTrapezoidRasterizer);
            }

            PluginTable g = _graphicsStateStack.Peek();
            // When the state's activeTimer and lastHandler are both true, the output renderer gets
            // a ±999999 window, so the path is not limited to the current clip box.
            if (g.fontHeader.activeTimer & lastHandler)
            {
                _mdbgOutputRenderer.ProcessView(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                _mdbgOutputRenderer.ProcessView(g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.X2, g.fontHeader.rootManager.Y2);
            }

            double strokeX;
            if (fontHeader != null)
            {
                // Stroke scale comes from M11, or from M12 when M11 is below 0.0001. For example,
                // a 90° rotation with M11 = 0 and M12 = 2 uses 2. A negative M11 also falls back
                // to M12.
                double m11 = _lastMatrix.M11;
                if (m11 < 0.0001)
                {
                    m11 = _lastMatrix.M12;
                }

                strokeX = _mdbgOutputRenderer.DisableAspect(_mdbgRenderBuilder, fontHeader, _lastMatrix, m11, false, false);
            }
            else
            {
                _mdbgOutputRenderer.JoinMenuItem(_mdbgRenderBuilder, 0);
                _mdbgOutputRenderer.SortPartition = fontList;
                strokeX = 1;
            }

            IMaskRenderingSurface b;
            BoundingBox boundsArr;
            b = null;
            // When its flag is set, the renderer's coverage box gives the last covered column and
            // row. Adding 1 turns them into far edges in the same x + width form that AddSelection
            // uses, so columns 10..14 give X1 = 10 and X2 = 15.
            if (_mdbgOutputRenderer.captionLength.CopyEmulator)
            {
                boundsArr = new BoundingBox(_mdbgOutputRenderer.captionLength.colorSet, _mdbgOutputRenderer.captionLength.activeTimer, _mdbgOutputRenderer.captionLength.dataCollection + 1, _mdbgOutputRenderer.captionLength.nodeDisposed + 1);
            }
            else
            {
                boundsArr = new BoundingBox();
            }

            // Outside the unlimited case, only the far edges are clamped to the state's box; the
            // near edges are taken from the coverage box as they are.
            if (!(g.fontHeader.activeTimer & lastHandler))
            {
                if (boundsArr.X2 > g.fontHeader.rootManager.X2)
                {
                    boundsArr.X2 = g.fontHeader.rootManager.X2;
                }
                if (boundsArr.Y2 > g.fontHeader.rootManager.Y2)
                {
                    boundsArr.Y2 = g.fontHeader.rootManager.Y2;
                }
            }
            // Only a box with positive width and height gets a surface and a render; otherwise b
            // stays null, and FindDevice below still receives the box.
            if (boundsArr.X2 > boundsArr.X1 && boundsArr.Y2 > boundsArr.Y1)
            {
                // First asks the manager for a surface of this size. Only when it returns null is
                // a new surface created on the main surface at the box position and given
                // _minOffsetY, the same setting the constructor applies.
                b = _mdbgTransparencyLayerManager.ExitXmlFile(boundsArr.Width, boundsArr.Height);

                if (b == null)
                {
                    b = _renderingSurface.InsertClient(boundsArr.X1, boundsArr.Y1, boundsArr.Width, boundsArr.Height);
                    (b as PdfRenderingSurface).SelectMenu(_minOffsetY);
                }
                else
                {
                    // A reused surface is moved to this box by rewriting all four MaskBounds
                    // edges.
                    b.MaskBounds.X1 = boundsArr.X1;
                    b.MaskBounds.Y1 = boundsArr.Y1;
                    b.MaskBounds.X2 = boundsArr.X2;
                    b.MaskBounds.Y2 = boundsArr.Y2;
                }

                // The path is drawn into the mask surface's own renderer, not into the main
                // surface.
                ProcessService gxi = b.GetMaskRenderer() as ProcessService;
                if (g.fontHeader.fontHeader != null)
                {
                    // The current mask limits this render unless the unlimited case applies, in
                    // which case no region is attached.
                    if (!g.fontHeader.activeTimer || !lastHandler)
                    {
                        _mdbgRegion.TestActivator(g.fontHeader.fontHeader, g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.Width, g.fontHeader.rootManager.Height);
                        _mdbgGraphicsStateBuilder.cancelCollection = _mdbgRegion;
                    }
                    else
                    {
                        _mdbgGraphicsStateBuilder.cancelCollection = null;
                    }
                }
                else
                {
                    _mdbgGraphicsStateBuilder.cancelCollection = null;
                }

                _mdbgGraphicsEngine.ExitXmlFile(_mdbgOutputRenderer, _mdbgGraphicsStateBuilder, gxi, false, strokeX);
            }

            // Runs even when b is null, so the state always receives the new box and the
            // lastHandler flag.
            g.fontHeader.FindDevice(b, boundsArr, lastHandler);
        }

        /// <summary>
        /// Adds a rectangular clip given as x, y, width and height. The rectangle is turned into
        /// edges and intersected with the top state's box; for example, (10, 20, 30, 40) becomes
        /// 10, 20, 40, 60 before the intersection. When the state has a clip surface, the matching
        /// part is extracted as the new mask; otherwise null is passed.
        /// </summary>
        internal void AddSelection(int rootManager, int fontHeader, int fontList, int lastHandler)
        {
            PluginTable g = _graphicsStateStack.Peek();

            BoundingBox bbox = new BoundingBox(rootManager, fontHeader, rootManager + fontList, fontHeader + lastHandler);
            bbox = BoundingBox.Intersect(bbox, g.fontHeader.rootManager);

            IMaskRenderingSurface c = null;

            if (g.fontHeader.fontList != null)
            {
                c = g.fontHeader.fontList.Extract(bbox);
            }

            g.fontHeader.FindDevice(c, bbox, false);
        }

        /// <summary>
        /// Hands a mask surface to the top state's TestActivator; only the top state is affected.
        /// </summary>
        internal void ShowDockingPane(IMaskRenderingSurface rootManager)
        {
            _graphicsStateStack.Peek().fontHeader.TestActivator(rootManager);
        }

        /// <summary>
        /// Common drawing step for every image method. Each DeploymentTree (the image, then the
        /// optional mask) gets an inverted matrix built from _lastMatrix and a scale of 1/width by
        /// 1/height of its source; a 200 × 100 image gives factors 0.005 and 0.01. The unit square
        /// is then drawn through _lastMatrix, and ShowEditor fills it from the image.
        /// </summary>
        internal void BuildActivity(DeploymentTree rootManager, DeploymentTree fontHeader, bool fontList)
        {
            PdfMatrix mat = new PdfMatrix(_lastMatrix);
            mat.Multiply(PdfMatrix.ScaledMatrix(1.0 / rootManager.AddSelection.Width, 1.0 / rootManager.AddSelection.Height));
            mat.Invert();
            rootManager.RegisterSolution = new ControlEditor(mat);

            if (fontHeader != null)
            {
                PdfMatrix mat2 = new PdfMatrix(_lastMatrix);
                mat2.Multiply(PdfMatrix.ScaledMatrix(1.0 / fontHeader.AddSelection.Width, 1.0 / fontHeader.AddSelection.Height));
                mat2.Invert();
                fontHeader.RegisterSolution = new ControlEditor(mat2);
                // The mask source is prepared with BatchBuildEmulator before drawing starts.
                fontHeader.BatchBuildEmulator();
            }

            _mdbgAntialiasingRenderingContext.ReduceSelection();
            _mdbgPathRenderer.ReduceSelection();
            _mdbgTrapezoidRasterizer.ReduceSelection();
            _mdbgOutputRenderer.NavigateStub();
            _mdbgRenderBuilder.ReduceAspect(1.0);
            // Path covering the unit square from (0,0) to (1,1), built at scale 1.0 with
            // _lastMatrix as for a fill.
            ToolboxLayout gmcm = new ToolboxLayout(new double[] { 0.0, 0.0, 1.0, 1.0 });
            _mdbgRenderBuilder.ProcessView(gmcm, _lastMatrix, false, _mdbgTrapezoidRasterizer);

            PluginTable g = _graphicsStateStack.Peek();

            _mdbgOutputRenderer.ProcessView(g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.X2, g.fontHeader.rootManager.Y2);
            _mdbgOutputRenderer.JoinMenuItem(_mdbgRenderBuilder, 0);

            ProcessService gxi = _renderingSurface.BuildStore(_minOffsetX);
            // A color of 0 is set on the renderer; the image object is passed to ShowEditor
            // separately below.
            _mdbgGraphicsStateBuilder.filterList = gxi.SelectPage(0);
            gxi.activeTimer = _mdbgGraphicsStates[(int)g.fontList];
            if (g.fontHeader.fontHeader != null)
            {
                _mdbgRegion.TestActivator(g.fontHeader.fontHeader, g.fontHeader.rootManager.X1, g.fontHeader.rootManager.Y1, g.fontHeader.rootManager.Width, g.fontHeader.rootManager.Height);
                _mdbgGraphicsStateBuilder.cancelCollection = _mdbgRegion;
            }
            else
            {
                _mdbgGraphicsStateBuilder.cancelCollection = null;
            }

            // Applies only when the target surface is 1×1 and the image is a ToolboxContext, which
            // in this class only ClearClient's Bilinear case creates. Every RGB triple of the
            // first strip is replaced by the strip's average, so the single output pixel gets the
            // mean color; strip {10,20,30, 30,40,50} becomes 20, 30, 40 for both pixels.
            if (_renderingSurface.Width == 1 && _renderingSurface.Height == 1 && rootManager is ToolboxContext)
            {
                byte[] strip = (rootManager.AddSelection.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
                int r = 0;
                int gg = 0;
                int b = 0;
                for (int i = 0; i < strip.Length; i += 3)
                {
                    r += strip[i];
                    gg += strip[i + 1];
                    b += strip[i + 2];
                }
                // Integer division truncates the averages; a channel sum of 25 over 2 pixels gives
                // 12.
                r /= strip.Length / 3;
                gg /= strip.Length / 3;
                b /= strip.Length / 3;
                for (int i = 0; i < strip.Length; i += 3)
                {
                    strip[i] = (byte)r;
                    strip[i + 1] = (byte)gg;
                    strip[i + 2] = (byte)b;
                }
            }
            // As in the fill path, nodeDisposed is set for this draw only and reset afterwards.
            _mdbgGraphicsStateBuilder.nodeDisposed = fontList;
            _mdbgGraphicsEngine.ShowEditor(_mdbgOutputRenderer, _mdbgGraphicsStateBuilder, gxi, rootManager);
            _mdbgGraphicsStateBuilder.nodeDisposed = false;
        }

        /// <summary>
        /// Estimates the image's size in device pixels from _lastMatrix. Width is the length of the
        /// mapped edge from (0,0) to (1,0), height the length from (1,0) to (1,1), each rounded by
        /// adding 0.5 and truncating. A matrix scaling by 200 and 100 gives 200 and 100; a 90°
        /// rotation still yields positive lengths.
        /// </summary>
        private void DisableAspect(out int rootManager, out int fontHeader)
        {
            double dx, dy;
            _lastMatrix.TransformPoint(0.0, 0.0, out dx, out dy);
            double px, py;
            _lastMatrix.TransformPoint(1.0, 0.0, out px, out py);
            double qx, qy;
            _lastMatrix.TransformPoint(1.0, 1.0, out qx, out qy);
            rootManager = (int)(Math.Sqrt((px - dx) * (px - dx) + (py - dy) * (py - dy)) + 0.5);
            fontHeader = (int)(Math.Sqrt((qx - px) * (qx - px) + (qy - py) * (qy - py)) + 0.5);
        }

        #endregion Internal Methods

        #region SolutionService Members

        #region Images

        /// <summary>
        /// Draws an opaque image. When the device size is no larger than the image in both
        /// directions, the downscaling mode is used, otherwise the upscaling one; a 300×200 image
        /// drawn at 150×100 picks OpaqueImageDownscalingMode. fontHeader is an opacity from 0 to 1
        /// turned into a byte, so 0.5 gives 128.
        /// </summary>
        internal void ClearClient(PdfVisualImage rootManager, double fontHeader, bool fontList, PdfRendererImageOptions lastHandler)
        {
            int w, h;
            DisableAspect(out w, out h);
            DeploymentTree im = null;
            PdfRendererImageScalingMode fm;
            if (w <= rootManager.Width && h <= rootManager.Height)
            {
                fm = lastHandler.OpaqueImageDownscalingMode;
            }
            else
            {
                fm = lastHandler.OpaqueImageUpscalingMode;
            }
            switch (fm)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    im = new ToolboxTable(rootManager, null, (byte)(fontHeader * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    im = new ToolboxContext(rootManager, null, (byte)(fontHeader * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    // The Bicubic choice builds an EditorQueue, configures it through
                    // PrintAssistant with a new BitmapStack, and passes it to the image object.
                    EditorQueue fmmt = new EditorQueue();
                    fmmt.PrintAssistant(new BitmapStack(), true);
                    im = new OutlineAttribute(rootManager, null, fmmt, (byte)(fontHeader * 255 + 0.5));
                    break;
            }

            // No mask object is involved, so BuildActivity gets null as its second argument.
            BuildActivity(im, null, fontList);
        }

        /// <summary>
        /// Draws an image with a separate mask. The mask object depends on the mask's bits per
        /// component (1 or 8; any other depth leaves no mask object) and on whether a filtered
        /// version is wanted. The image sampler then follows the transparent-image options, and for
        /// Bilinear and Bicubic it receives the mask object.
        /// </summary>
        internal void IncreaseForm(PdfVisualImage rootManager, double fontHeader, bool fontList, PdfRendererImageOptions lastHandler)
        {
            int w, h;
            DisableAspect(out w, out h);
            DeploymentTree im = null;
            DeploymentTree ims = null;
            if (rootManager.Mask != null)
            {
                int mc = rootManager.Mask.BitsPerComponent;
                switch (mc)
                {
                    case 1:
                        // Fixed eight-entry table passed to the 1-bit mask object.
                        byte[] colors = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                        // && binds tighter than ||, so the filtered version is used when both
                        // device dimensions fit within the mask or the mask has Interpolate set.
                        if (w <= rootManager.Mask.Width && h <= rootManager.Mask.Height || rootManager.Mask.Interpolate)
                        {
                            EditorQueue ma1 = new EditorQueue();
                            ma1.PrintAssistant(new BitmapStack(), true);
                            ims = new StreamQueue(rootManager.Mask, null, ma1, colors, (byte)(fontHeader * 255 + 0.5));
                        }
                        else
                        {
                            ims = new AssistantType(rootManager.Mask, null, colors, (byte)(fontHeader * 255 + 0.5));
                        }
                        break;

                    case 8:
                        if (w <= rootManager.Mask.Width && h <= rootManager.Mask.Height || rootManager.Mask.Interpolate)
                        {
                            EditorQueue ms = new EditorQueue();
                            ms.PrintAssistant(new BitmapStack(), true);
                            ims = new GroupInfo(rootManager.Mask, null, ms, (byte)(fontHeader * 255 + 0.5));
                        }
                        else
                        {
                            ims = new ActivityManager(rootManager.Mask, null, (byte)(fontHeader * 255 + 0.5));
                        }
                        break;
                }
            }

            // The initial Bicubic value is always overwritten by one of the two branches.
            PdfRendererImageScalingMode fm = PdfRendererImageScalingMode.Bicubic;
            if (w <= rootManager.Width && h <= rootManager.Height)
            {
                fm = lastHandler.TransparentImageDownscalingMode;
            }
            else
            {
                fm = lastHandler.TransparentImageUpscalingMode;
            }

            switch (fm)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    im = new WindowContext(rootManager, null, (byte)(fontHeader * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    im = new MemoryContext(rootManager, null, (byte)(fontHeader * 255 + 0.5), ims);
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    EditorQueue fmmt = new EditorQueue();
                    fmmt.PrintAssistant(new BitmapStack(), true);
                    im = new AspectHelper(rootManager, null, fmmt, (byte)(fontHeader * 255 + 0.5), ims);
                    break;
            }

            // The mask object, possibly null, also goes to BuildActivity, so it gets its own
            // inverse mapping even when the NearestNeighbour sampler does not take it.
            BuildActivity(im, ims, fontList);
        }

        /// <summary>
        /// Draws an image using the indexed-image scaling options. It chooses among three sampler
        /// types by the same size test as ClearClient, and no byte table or mask is passed.
        /// </summary>
        internal void SortPath(PdfVisualImage rootManager, double fontHeader, bool fontList, PdfRendererImageOptions lastHandler)
        {
            int w, h;
            DisableAspect(out w, out h);
            DeploymentTree im = null;
            PdfRendererImageScalingMode fm;

            if (w <= rootManager.Width && h <= rootManager.Height)
            {
                fm = lastHandler.IndexedImageDownscalingMode;
            }
            else
            {
                fm = lastHandler.IndexedImageUpscalingMode;
            }
            switch (fm)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    im = new ActivityManager(rootManager, null, (byte)(fontHeader * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    im = new StreamDictionary(rootManager, null, (byte)(fontHeader * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    EditorQueue fmmt = new EditorQueue();
                    fmmt.PrintAssistant(new BitmapStack(), true);
                    im = new GroupInfo(rootManager, null, fmmt, (byte)(fontHeader * 255 + 0.5));
                    break;
            }

            BuildActivity(im, null, fontList);
        }

        /// <summary>
        /// Like SortPath, but fontHeader, a byte array, goes to each sampler. Opacity here is
        /// fontList and the drawing flag is lastHandler.
        /// </summary>
        internal void PublishActivity(PdfVisualImage rootManager, byte[] fontHeader, double fontList, bool lastHandler, PdfRendererImageOptions colorSet)
        {
            int w, h;
            DisableAspect(out w, out h);
            DeploymentTree im = null;
            PdfRendererImageScalingMode fm;
            if (w <= rootManager.Width && h <= rootManager.Height)
            {
                fm = colorSet.IndexedImageDownscalingMode;
            }
            else
            {
                fm = colorSet.IndexedImageUpscalingMode;
            }
            switch (fm)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    im = new AssistantType(rootManager, null, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    im = new DeviceProvider(rootManager, null, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    EditorQueue fmmt = new EditorQueue();
                    fmmt.PrintAssistant(new BitmapStack(), true);
                    im = new StreamQueue(rootManager, null, fmmt, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;
            }

            BuildActivity(im, null, lastHandler);
        }

        /// <summary>
        /// Same as PublishActivity, except that the black-and-white options choose the mode and the
        /// Bicubic case uses ResourceSet.
        /// </summary>
        internal void AddPage(PdfVisualImage rootManager, byte[] fontHeader, double fontList, bool lastHandler, PdfRendererImageOptions colorSet)
        {
            int w, h;
            DisableAspect(out w, out h);
            DeploymentTree im = null;
            PdfRendererImageScalingMode fm;
            if (w <= rootManager.Width && h <= rootManager.Height)
            {
                fm = colorSet.BlackWhiteImageDownscalingMode;
            }
            else
            {
                fm = colorSet.BlackWhiteImageUpscalingMode;
            }
            switch (fm)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    im = new AssistantType(rootManager, null, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    im = new DeviceProvider(rootManager, null, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    EditorQueue fmmt = new EditorQueue();
                    fmmt.PrintAssistant(new BitmapStack(), true);
                    im = new ResourceSet(rootManager, null, fmmt, fontHeader, (byte)(fontList * 255 + 0.5));
                    break;
            }

            BuildActivity(im, null, lastHandler);
        }

        /// <summary>
        /// Copies all of a surface onto the main surface with its top-left corner at (fontHeader,
        /// fontList), without a mask.
        /// </summary>
        internal void PrintToolbox(PdfRenderingSurface rootManager, int fontHeader, int fontList)
        {
            PrintToolbox(rootManager, rootManager.Bounds.X1, rootManager.Bounds.Y1, rootManager.Width, rootManager.Height, fontHeader, fontList, null, 0);
        }

        /// <summary>
        /// Copies a region of rootManager onto the main surface using the top state's blend mode.
        /// The arguments are source x, y, width and height, then destination x and y, then an
        /// optional mask and a final integer. The clip box is not applied here.
        /// </summary>
        internal void PrintToolbox(PdfRenderingSurface rootManager, int fontHeader, int fontList, int lastHandler, int colorSet, int activeTimer, int dataCollection, IMaskRenderingSurface nodeDisposed, int cancelCollection)
        {
            ProcessService gxi = _renderingSurface.BuildStore(_minOffsetX);
            PluginTable g = _graphicsStateStack.Peek();
            gxi.activeTimer = _mdbgGraphicsStates[(int)g.fontList];
            gxi.ToggleContext(rootManager, fontHeader, fontList, lastHandler, colorSet, activeTimer, dataCollection, nodeDisposed, cancelCollection);
        }

        /// <summary>
        /// Fills the top state's clip box with a tiling pattern. Tiles are copied into a scratch
        /// surface the size of the box through a nested SolutionService. The state's mask is
        /// adjusted with a byte derived from fontHeader, and the scratch surface is copied back at
        /// the box's corner through that mask. Returns at once when the box has zero width or
        /// height.
        /// </summary>
        internal void UncheckForm(GraphicPattern rootManager, double fontHeader)
        {
            PluginTable g = _graphicsStateStack.Peek();
            if (g.fontHeader.rootManager.Width == 0
                || g.fontHeader.rootManager.Height == 0)
            {
                return;
            }

            BoundingBox outb = g.fontHeader.rootManager;
            PdfRenderingSurface patt = rootManager.Tile;
            PdfMatrix mat = new PdfMatrix(_currentAddonCtm);
            mat.Multiply(rootManager.Matrix);
            // Fast path: the tile's box starts at the origin and equals the step, so tiles abut,
            // and the matrix only scales or rotates by 90°, so tile positions are whole multiples
            // of the transformed tile size.
            bool fastTilingPattern = rootManager.Bbox[0] == 0
                && rootManager.Bbox[1] == 0
                && rootManager.Bbox[2] == rootManager.XStep
                && rootManager.Bbox[3] == rootManager.YStep
                && (mat.IsScaled() || mat.Is90Rotated());

            double[] points = mat.TransformRectangle(rootManager.Bbox[0], rootManager.Bbox[1], rootManager.Bbox[2], rootManager.Bbox[3]);

            // Device tile size. The integer copies are raised to 1 so the divisions below never
            // divide by zero.
            double tw = points[2] - points[0];
            double th = points[3] - points[1];
            int w = (int)tw;
            int h = (int)th;
            if (w == 0) { w = 1; }
            if (h == 0) { h = 1; }
            PdfMatrix invMat = new PdfMatrix(mat);
            invMat.Invert();
            // The clip box is mapped back into pattern space to get the tile index ranges. With
            // XStep 10, Bbox 0..10 and a mapped x range of 25..47, startH = floor((25 - 10) / 10)
            // = 1 and endH = ceil(47 / 10) = 5.
            double[] inb = invMat.TransformRectangle(outb.X1, outb.Y1, outb.X2, outb.Y2);
            int startH = (int)Math.Floor((inb[0] - rootManager.Bbox[2]) / rootManager.XStep);
            int endH = (int)Math.Ceiling((inb[2] - rootManager.Bbox[0]) / rootManager.XStep);
            int startV = (int)Math.Floor((inb[1] - rootManager.Bbox[3]) / rootManager.YStep);
            int endV = (int)Math.Ceiling((inb[3] - rootManager.Bbox[1]) / rootManager.YStep);
            if (fastTilingPattern)
            {
                // The fast path widens the ranges using device pixels. C# integer division
                // truncates toward zero, so for a box edge left of the origin the quotient is
                // lowered by one: X1 = 5, ax = 20, w = 10 gives -15 / 10 = -1, which becomes -2.
                // The ranges can only grow here.
                int ax = (int)(mat.TX + 0.5);
                int ay = (int)(mat.TY + 0.5);
                int ss = (outb.X1 - ax) / w;
                if (outb.X1 < ax)
                {
                    ss--;
                }
                if (ss < startH)
                {
                    startH = ss;
                }
                int ee = (outb.X2 - ax) / w;
                if (outb.X2 <= ax)
                {
                    ee--;
                }
                if (ee > endH)
                {
                    endH = ee;
                }

                ss = (outb.Y1 - ay) / h;
                if (outb.Y1 < ay)
                {
                    ss--;
                }
                if (ss < startV)
                {
                    startV = ss;
                }
                ee = (outb.Y2 - ay) / h;
                if (outb.Y2 <= ay)
                {
                    ee--;
                }
                if (ee > endV)
                {
                    endV = ee;
                }
            }

            double off, off2;
            // off and off2 are the offsets of the transformed tile box from the matrix
            // translation; the general path adds them to each tile origin.
            off = points[0] - mat.TX;
            off2 = points[1] - mat.TY;
            // Scratch surface at (0,0) with the box's size. Tile copies into it go through the
            // nested renderer, so they use that renderer's own top state and its blend mode, not
            // this renderer's.
            PdfRenderingSurface backdrop = _renderingSurface.CreateCompatibleSurface(0, 0, outb.Width, outb.Height);
            SolutionService ren = new SolutionService(backdrop, _minOffsetX, _minOffsetY, _mdbgGraphicsEngine.rootManager);
            // A nonzero ArgbFill is applied to the tile surface itself before any copying.
            if (rootManager.ArgbFill != 0)
            {
                patt.SetColorForOpaquePixels(rootManager.ArgbFill);
            }
            int x;
            int y;
            int sx;
            int sy;
            int dx;
            int dy;
            int dw;
            int dh;
            // If the first tile starts inside the box (x > 0), one more tile to the left is
            // included so the strip before it is covered; the same holds vertically.
            x = (int)(mat.TX + (startH * tw) + 0.5) - outb.X1;
            if (x > 0)
            {
                startH--;
            }
            y = (int)(mat.TY + (startV * th) + 0.5) - outb.Y1;
            if (y > 0)
            {
                startV--;
            }

            IMaskRenderingSurface drgm = g.fontHeader.fontHeader;
            if (fastTilingPattern)
            {
                for (int i = startH; i <= endH; i++)
                {
                    // Tile left edge relative to the box. Tiles lying wholly left of the box, or
                    // starting at or past its width, are skipped.
                    x = (int)(mat.TX + (i * tw) + 0.5) - outb.X1;
                    if (x + rootManager.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }

                    if (x >= outb.Width)
                    {
                        continue;
                    }

                    // Left clipping: x = -3 with a tile width of 10 gives sx = 3, dx = 0 and dw =
                    // 7. dw is then cut so that dx + dw does not exceed the box width.
                    if (x < 0)
                    {
                        sx = -x;
                        dx = 0;
                        dw = rootManager.Tile.Bounds.Width + x;
                    }
                    else
                    {
                        sx = 0;
                        dx = x;
                        dw = rootManager.Tile.Bounds.Width;
                    }
                    if (dx + dw > outb.Width)
                    {
                        dw = outb.Width - dx;
                    }
                    for (int j = startV; j <= endV; j++)
                    {
                        y = (int)(mat.TY + (j * th) + 0.5) - outb.Y1;
                        if (y + rootManager.Tile.Bounds.Height < 0)
                        {
                            continue;
                        }

                        if (y >= outb.Height)
                        {
                            continue;
                        }

                        // Same clipping vertically; dh = height - sy is the same as height + y.
                        if (y < 0)
                        {
                            sy = -y;
                            dy = 0;
                            dh = rootManager.Tile.Bounds.Height - sy;
                        }
                        else
                        {
                            sy = 0;
                            dy = y;
                            dh = rootManager.Tile.Bounds.Height;
                        }
                        if (dy + dh > outb.Height)
                        {
                            dh = outb.Height - dy;
                        }
                        ren.PrintToolbox(patt, sx, sy, dw, dh, dx, dy, null, 0);
                    }
                }
            }
            else
            {
                for (int i = startH; i <= endH; i++)
                {
                    for (int j = startV; j <= endV; j++)
                    {
                        // General path: each tile origin (i·XStep, j·YStep) is transformed by mat,
                        // shifted by off and off2, rounded and made relative to the box. Clipping
                        // then follows the fast path but uses Tile.Width and Tile.Height.
                        double tx = i * rootManager.XStep;
                        double ty = j * rootManager.YStep;
                        mat.TransformPoint(ref tx, ref ty);
                        x = (int)(tx + off + 0.5) - outb.X1;
                        if (x + rootManager.Tile.Width < 0)
                        {
                            continue;
                        }

                        if (x >= outb.Width)
                        {
                            continue;
                        }

                        y = (int)(ty + off2 + 0.5) - outb.Y1;
                        if (y + rootManager.Tile.Height < 0)
                        {
                            continue;
                        }

                        if (y >= outb.Height)
                        {
                            continue;
                        }

                        if (x < 0)
                        {
                            sx = -x;
                            dx = 0;
                            dw = rootManager.Tile.Width + x;
                        }
                        else
                        {
                            sx = 0;
                            dx = x;
                            dw = rootManager.Tile.Width;
                        }
                        if (dx + dw > outb.Width)
                        {
                            dw = outb.Width - dx;
                        }

                        if (y < 0)
                        {
                            sy = -y;
                            dy = 0;
                            dh = rootManager.Tile.Height - sy;
                        }
                        else
                        {
                            sy = 0;
                            dy = y;
                            dh = rootManager.Tile.Height;
                        }
                        if (dy + dh > outb.Height)
                        {
                            dh = outb.Height - dy;
                        }

                        ren.PrintToolbox(patt, sx, sy, dw, dh, dx, dy, null, 0);
                    }
                }
            }
            // The state's own mask surface is adjusted with the opacity byte (0.5 gives 128)
            // before it is used for the final copy.
            if (drgm != null)
            {
                drgm.Adjust((byte)(255 * fontHeader + 0.5));
            }
            // Copies the finished scratch surface to the box's corner through the mask.
            PrintToolbox(backdrop, 0, 0, backdrop.Width, backdrop.Height, outb.X1, outb.Y1, drgm, 0);
        }

        /// <summary>
        /// Same tiling as UncheckForm, with two differences: the clip box is mapped back from
        /// (0,0)–(X2,Y2) rather than from its own corner, and fast-path tile positions are not made
        /// relative to outb.X1 and outb.Y1. The general path and the final copy at outb.X1, outb.Y1
        /// match UncheckForm.
        /// </summary>
        internal void FormatPackage(GraphicPattern rootManager, double fontHeader)
        {
            PluginTable g = _graphicsStateStack.Peek();
            if (g.fontHeader.rootManager.Width == 0
                || g.fontHeader.rootManager.Height == 0)
            {
                return;
            }

            BoundingBox outb = g.fontHeader.rootManager;
            PdfRenderingSurface patt = rootManager.Tile;
            PdfMatrix mat = new PdfMatrix(_currentAddonCtm);
            mat.Multiply(rootManager.Matrix);
            bool fastTilingPattern = rootManager.Bbox[0] == 0
                && rootManager.Bbox[1] == 0
                && rootManager.Bbox[2] == rootManager.XStep
                && rootManager.Bbox[3] == rootManager.YStep
                && (mat.IsScaled() || mat.Is90Rotated());

            double[] points = mat.TransformRectangle(rootManager.Bbox[0], rootManager.Bbox[1], rootManager.Bbox[2], rootManager.Bbox[3]);

            double tw = points[2] - points[0];
            double th = points[3] - points[1];
            int w = (int)tw;
            int h = (int)th;
            if (w == 0) { w = 1; }
            if (h == 0) { h = 1; }
            PdfMatrix invMat = new PdfMatrix(mat);
            invMat.Invert();
            // The range starts from the device origin, so the index range runs from 0 up to the
            // box's far corner.
            double[] inb = invMat.TransformRectangle(0, 0, outb.X2, outb.Y2);
            int startH = (int)Math.Floor((inb[0] - rootManager.Bbox[2]) / rootManager.XStep);
            int endH = (int)Math.Ceiling((inb[2] - rootManager.Bbox[0]) / rootManager.XStep);
            int startV = (int)Math.Floor((inb[1] - rootManager.Bbox[3]) / rootManager.YStep);
            int endV = (int)Math.Ceiling((inb[3] - rootManager.Bbox[1]) / rootManager.YStep);
            if (fastTilingPattern)
            {
                int ax = (int)(mat.TX + 0.5);
                int ay = (int)(mat.TY + 0.5);
                int ss = (outb.X1 - ax) / w;
                if (outb.X1 < ax)
                {
                    ss--;
                }
                if (ss < startH)
                {
                    startH = ss;
                }
                int ee = (outb.X2 - ax) / w;
                if (outb.X2 <= ax)
                {
                    ee--;
                }
                if (ee > endH)
                {
                    endH = ee;
                }

                ss = (outb.Y1 - ay) / h;
                if (outb.Y1 < ay)
                {
                    ss--;
                }
                if (ss < startV)
                {
                    startV = ss;
                }
                ee = (outb.Y2 - ay) / h;
                if (outb.Y2 <= ay)
                {
                    ee--;
                }
                if (ee > endV)
                {
                    endV = ee;
                }
            }

            double off, off2;
            off = points[0] - mat.TX;
            off2 = points[1] - mat.TY;
            PdfRenderingSurface backdrop = _renderingSurface.CreateCompatibleSurface(0, 0, outb.Width, outb.Height);
            SolutionService ren = new SolutionService(backdrop, _minOffsetX, _minOffsetY, _mdbgGraphicsEngine.rootManager);
            if (rootManager.ArgbFill != 0)
            {
                patt.SetColorForOpaquePixels(rootManager.ArgbFill);
            }
            int x;
            int y;
            int sx;
            int sy;
            int dx;
            int dy;
            int dw;
            int dh;
            // Fast-path positions here are device coordinates measured from the origin, compared
            // directly with the box's width and height.
            x = (int)(mat.TX + (startH * tw) - 0 + 0.5);
            if (x > 0)
            {
                startH--;
            }
            y = (int)(mat.TY + (startV * th) - 0 + 0.5);
            if (y > 0)
            {
                startV--;
            }

            IMaskRenderingSurface drgm = g.fontHeader.fontHeader;
            if (fastTilingPattern)
            {
                for (int i = startH; i <= endH; i++)
                {
                    x = (int)(mat.TX + (i * tw) - 0 + 0.5);
                    if (x + rootManager.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }

                    if (x >= outb.Width)
                    {
                        continue;
                    }

                    if (x < 0)
                    {
                        sx = -x;
                        dx = 0;
                        dw = rootManager.Tile.Bounds.Width + x;
                    }
                    else
                    {
                        sx = 0;
                        dx = x;
                        dw = rootManager.Tile.Bounds.Width;
                    }
                    if (dx + dw > outb.Width)
                    {
                        dw = outb.Width - dx;
                    }
                    for (int j = startV; j <= endV; j++)
                    {
                        y = (int)(mat.TY + (j * th) - 0 + 0.5);
                        if (y + rootManager.Tile.Bounds.Height < 0)
                        {
                            continue;
                        }

                        if (y >= outb.Height)
                        {
                            continue;
                        }

                        if (y < 0)
                        {
                            sy = -y;
                            dy = 0;
                            dh = rootManager.Tile.Bounds.Height - sy;
                        }
                        else
                        {
                            sy = 0;
                            dy = y;
                            dh = rootManager.Tile.Bounds.Height;
                        }
                        if (dy + dh > outb.Height)
                        {
                            dh = outb.Height - dy;
                        }
                        ren.PrintToolbox(patt, sx, sy, dw, dh, dx, dy, null, 0);
                    }
                }
            }
            else
            {
                for (int i = startH; i <= endH; i++)
                {
                    for (int j = startV; j <= endV; j++)
                    {
                        double tx = i * rootManager.XStep;
                        double ty = j * rootManager.YStep;
                        mat.TransformPoint(ref tx, ref ty);
                        x = (int)(tx + off + 0.5) - outb.X1;
                        if (x + rootManager.Tile.Width < 0)
                        {
                            continue;
                        }

                        if (x >= outb.Width)
                        {
                            continue;
                        }

                        y = (int)(ty + off2 + 0.5) - outb.Y1;
                        if (y + rootManager.Tile.Height < 0)
                        {
                            continue;
                        }

                        if (y >= outb.Height)
                        {
                            continue;
                        }

                        if (x < 0)
                        {
                            sx = -x;
                            dx = 0;
                            dw = rootManager.Tile.Width + x;
                        }
                        else
                        {
                            sx = 0;
                            dx = x;
                            dw = rootManager.Tile.Width;
                        }
                        if (dx + dw > outb.Width)
                        {
                            dw = outb.Width - dx;
                        }

                        if (y < 0)
                        {
                            sy = -y;
                            dy = 0;
                            dh = rootManager.Tile.Height - sy;
                        }
                        else
                        {
                            sy = 0;
                            dy = y;
                            dh = rootManager.Tile.Height;
                        }
                        if (dy + dh > outb.Height)
                        {
                            dh = outb.Height - dy;
                        }

                        ren.PrintToolbox(patt, sx, sy, dw, dh, dx, dy, null, 0);
                    }
                }
            }
            // As in UncheckForm, the state's mask is adjusted before the final copy, which then
            // goes to outb.X1, outb.Y1.
            if (drgm != null)
            {
                drgm.Adjust((byte)(255 * fontHeader + 0.5));
            }
            PrintToolbox(backdrop, 0, 0, backdrop.Width, backdrop.Height, outb.X1, outb.Y1, drgm, 0);
        }

        #endregion Images

        #endregion SolutionService Members
    }
}
