/*
 * Rasterises paths, clips, images and tiled patterns onto a PdfRenderingSurface, keeping a stack
 * of scope records that hold the current clip bounds, mask, clip surface and blend mode. Each
 * fill, stroke or clip call resets the shared helpers, feeds the path into m_selectProcessor,
 * hands it with the top scope's bounds to m_actionManager, and has m_activeProcessor write through
 * a ConfigProvider taken from the surface. That provider's parentOutput is picked from
 * m_branchProcessors by the scope's blend mode. Image methods choose a sampler from the scaling
 * options and draw it as a transformed unit square through PrintActivator. Pattern methods tile
 * into a temporary surface with a nested ProcessStack, then composite it back through the scope
 * mask.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The root scope pushed by the constructor is never popped: AllocateComponent only pops while
    /// Count is above one, so every Peek finds a record.
    /// </summary>
    internal class ProcessStack
    {
        /// <summary>
        /// Passed to m_surface.EditAssistant on each draw and on to nested pattern renderers.
        /// </summary>
        private int m_width;
        /// <summary>
        /// Given to PrintView on the main surface and on each new clip surface, and copied into
        /// nested pattern renderers.
        /// </summary>
        private int m_height;
        /// <summary>
        /// Only read and written through ExtractResource; nothing else here uses it.
        /// </summary>
        private object m_pageData;
        /// <summary>
        /// Full transform read by the path, clip and image methods; RebuildSymbol rebuilds it in
        /// place, so the object itself is never replaced.
        /// </summary>
        private PdfMatrix m_rootFont;
        /// <summary>
        /// Base matrix that RebuildSymbol combines with its argument; UnregisterTreeNode replaces
        /// the object, so references handed out earlier by ExtractTemplate keep the old value.
        /// </summary>
        private PdfMatrix m_overlayFont;
        /// <summary>
        /// Base matrix for pattern space, combined with each pattern's own matrix in JoinFunction
        /// and ExtractWindow.
        /// </summary>
        private PdfMatrix m_parentOutput;
        /// <summary>
        /// Scope records; the top one supplies clip bounds, mask and blend mode to every draw.
        /// </summary>
        private Stack<SymbolEventArgs> m_scopeHandlers;
        /// <summary>
        /// Sixteen blend handlers indexed by (int)reasonDisposed of the top scope, so that value
        /// must cast to 0..15 or the index throws IndexOutOfRangeException.
        /// </summary>
        private SolutionService[] m_branchProcessors;
        /// <summary>
        /// One NodeSet reused by all draws; currentNode, nodeID and nextData are overwritten per
        /// call, so a flag left set would carry into the next draw.
        /// </summary>
        private NodeSet m_branchProcessor;
        /// <summary>
        /// Reconfigured by HideCommand with the scope mask and bounds just before being assigned as
        /// nextData.
        /// </summary>
        private ConfigContext m_selectHandler;
        /// <summary>
        /// m_lineProcessor wraps this object, and m_actionManager wraps m_lineProcessor, so one
        /// ConnectActivity here resets state the whole chain shares.
        /// </summary>
        private DiskDictionary m_blendParameters;
        private ToolbarList m_lineProcessor;
        /// <summary>
        /// Shared with m_selectProcessor, which is built on it in the constructor.
        /// </summary>
        private ToolbarStack m_changeHandler;
        private EmulatorSettings m_branchHandler;
        private DatabaseService m_selectProcessor;
        private StreamDictionary m_actionManager;
        private ControlInvoker m_activeProcessor;
        /// <summary>
        /// Pool of clip surfaces: AllocateComponent returns surfaces with InsertPackage and
        /// EditAssistant asks for one of a given size with ListAssembly, getting null when none
        /// fits.
        /// </summary>
        private BookmarkStack m_duplicateProcessor;
        private PdfRenderingSurface m_surface;

        /// <summary>
        /// decode goes to ControlInvoker; nested pattern renderers get it back through
        /// m_activeProcessor.nameDisposed.
        /// </summary>
        internal ProcessStack(PdfRenderingSurface surface, int width, int height, int[] decode)
        {
            m_surface = surface;
            m_width = width;
            m_height = height;
            m_rootFont = new PdfMatrix();
            m_overlayFont = new PdfMatrix();
            m_parentOutput = new PdfMatrix();
            m_branchProcessor = new NodeSet();
            m_blendParameters = new DiskDictionary();
            m_lineProcessor = new ToolbarList(m_blendParameters);
            m_changeHandler = new ToolbarStack();
            m_branchHandler = new EmulatorSettings();
            m_selectProcessor = new DatabaseService(1, m_changeHandler);
            m_actionManager = new StreamDictionary(m_lineProcessor);
            m_activeProcessor = new ControlInvoker(decode);
            m_selectHandler = new ConfigContext();
            m_duplicateProcessor = new BookmarkStack();
            m_scopeHandlers = new Stack<SymbolEventArgs>();
            // The surface is set up with the page height before any drawing.
            surface.PrintView(height);
            // Root scope: both rectangles start as the full surface bounds and no mask is set.
            ToolbarSet scope = new ToolbarSet();
            scope.rootFont = new BoundingBox(surface.Bounds);
            scope.nameDisposed = new BoundingBox(surface.Bounds);
            SymbolEventArgs rootScopeData = new SymbolEventArgs();
            rootScopeData.filterAvailable = scope;
            m_scopeHandlers.Push(rootScopeData);
            // Slots 0 and 12 to 15 all hold ConfigTable instances; the rest each have their own
            // handler type.
            m_branchProcessors = new SolutionService[16];
            m_branchProcessors[0] = new ConfigTable();            
            m_branchProcessors[1] = new TreeNodeSerializer();            
            m_branchProcessors[2] = new PartitionCollection();            
            m_branchProcessors[3] = new TextFileDictionary();
            m_branchProcessors[4] = new DiskTree();
            m_branchProcessors[5] = new BitmapSet();
            m_branchProcessors[6] = new PathManager();
            m_branchProcessors[7] = new ActivatorTree();
            m_branchProcessors[8] = new ToolboxToken();
            m_branchProcessors[9] = new Assistant();
            m_branchProcessors[10] = new ActivityToken();
            m_branchProcessors[11] = new ContextManager();
            m_branchProcessors[12] = new ConfigTable();
            m_branchProcessors[13] = new ConfigTable();
            m_branchProcessors[14] = new ConfigTable();
            m_branchProcessors[15] = new ConfigTable();
        }

        internal object ExtractResource
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        /// <summary>
        /// Returns the stored object itself, not a copy.
        /// </summary>
        internal PdfMatrix ExtractTemplate
        {
            get { return m_overlayFont; }
        }

        internal PdfRenderingSurface ClearDialog
        {
            get { return m_surface; }
        }

        /// <summary>
        /// The mask lives on the top scope's inner record, so it is null when no clip mask has been
        /// installed there.
        /// </summary>
        internal IMaskRenderingSurface OrderPane()
        {
            return m_scopeHandlers.Peek().filterAvailable.filterAvailable;
        }

        /// <summary>
        /// m_overlayFont is written into m_rootFont first and then multiplied by the argument, so
        /// calling this twice with the same matrix gives the same result rather than applying it
        /// twice.
        /// </summary>
        internal void RebuildSymbol(PdfMatrix matrix)
        {
            m_rootFont.UpdateFrom(m_overlayFont);
            m_rootFont.Multiply(matrix);
        }

        /// <summary>
        /// Stores a new PdfMatrix built from the argument rather than the argument itself;
        /// RebuildSymbol has to run afterwards for m_rootFont to reflect it.
        /// </summary>
        internal void UnregisterTreeNode(PdfMatrix matrix)
        {
            m_overlayFont = new PdfMatrix(matrix);
        }

        internal void DisposeBookmark(PdfMatrix matrix)
        {
            m_parentOutput = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the current clip rectangle (nameDisposed) of the top scope through the ref
        /// parameters, as origin plus width and height.
        /// </summary>
        internal void CloseToolbar(ref int scopeDataX, ref int scopeDataY, ref int scopeDataWidth, ref int scopeDataHeight)
        {
            var scopeData = m_scopeHandlers.Peek();
            scopeDataX = scopeData.filterAvailable.nameDisposed.X1;
            scopeDataY = scopeData.filterAvailable.nameDisposed.Y1;
            scopeDataWidth = scopeData.filterAvailable.nameDisposed.Width;
            scopeDataHeight = scopeData.filterAvailable.nameDisposed.Height;
        }

        /// <summary>
        /// Clears the whole main surface, whatever the current clip.
        /// </summary>
        internal void ListBookmark(byte R, byte G, byte B, byte A)
        {
            m_surface.Clear(R, G, B, A);
        }

        /// <summary>
        /// The new record is built from the current top, so setting reasonDisposed on it with
        /// ClosePlugin leaves the record beneath unchanged and is discarded when AllocateComponent
        /// pops it.
        /// </summary>
        internal void ReplaceVector(String tag)
        {
            SymbolEventArgs currentScopeData = new SymbolEventArgs(m_scopeHandlers.Peek());
            currentScopeData.nameDisposed = tag;
            m_scopeHandlers.Push(currentScopeData);
        }

        /// <summary>
        /// Changes the blend mode only for the top scope; later draws index m_branchProcessors with
        /// it.
        /// </summary>
        internal void ClosePlugin(PdfBlendMode blendMode)
        {
            m_scopeHandlers.Peek().reasonDisposed = blendMode;
        }

        internal PdfBlendMode InsertPartition()
        {
            return m_scopeHandlers.Peek().reasonDisposed;
        }

        /// <summary>
        /// With a tag, records are popped until one carrying that tag is popped or only the root is
        /// left: for root, A, B, C and tag "A" it pops C, B, A; for an unknown tag it pops down to
        /// the root. With null exactly one record goes.
        /// </summary>
        internal void AllocateComponent(String tag)
        {
            if (m_scopeHandlers.Count > 1)
            {
                SymbolEventArgs scopeData;

                if (tag != null)
                {
                    scopeData = m_scopeHandlers.Pop();
                    while (scopeData.nameDisposed != tag && m_scopeHandlers.Count > 1)
                    {
                        scopeData = m_scopeHandlers.Pop();
                    }
                }
                else
                {
                    scopeData = m_scopeHandlers.Pop();
                }

                // Only the last popped record's clip surface is checked; it is cleared and
                // returned to the pool when no outer scope remains above the root or the new top
                // uses a different surface, so a surface still in use below is kept.
                if (scopeData.filterAvailable.reasonDisposed != null)
                {
                    if (m_scopeHandlers.Count == 1 || scopeData.filterAvailable.reasonDisposed != m_scopeHandlers.Peek().filterAvailable.reasonDisposed)
                    {
                        (scopeData.filterAvailable.reasonDisposed as PdfRenderingSurface).Clear(0);
                        m_duplicateProcessor.InsertPackage(scopeData.filterAvailable.reasonDisposed);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Stroke: resets the shared helpers, builds the outline from the path and rasterises it
        /// through the current clip, mask and blend mode.
        /// </summary>
        internal void DisableTreeNode(GraphicPath path, StrokeContext stroke, bool eoFill, byte[] backgroundColor)
        {
            m_blendParameters.ConnectActivity();
            m_changeHandler.ConnectActivity();
            m_branchHandler.ConnectActivity();

            m_actionManager.ClearDialog();
            // Device line width comes from the transform's Expansion and is held at least 1, so
            // 0.4 becomes 1 and hairlines still cover a pixel.
            double width = m_rootFont.Expansion;
            if (width < 1)
                width = 1;
            this.m_selectProcessor.GeneratePage(width);
            this.m_selectProcessor.DisposeBookmark(path.Start, false, m_branchHandler);

            SymbolEventArgs scopeData = m_scopeHandlers.Peek();

            // The rasteriser is limited to the top scope's clip rectangle.
            m_actionManager.OrderPane(scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.X2, scopeData.filterAvailable.nameDisposed.Y2);
            m_actionManager.ResolvePath(m_selectProcessor, stroke, m_rootFont, 1, false, eoFill);

            // Bytes 0, 1, 2 become the low three bytes and byte 3 the top one: {255, 0, 0, 128}
            // gives 0x80FF0000. A top byte of 128 or more makes the int negative with the same bit
            // pattern; the array needs at least four entries.
            int backgroundColorInt = (backgroundColor[3] << 24) + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + (backgroundColor[2]);

            // A fresh provider for each draw; its parentOutput must be set before
            // m_activeProcessor writes through it.
            ConfigProvider branchProcessor = m_surface.EditAssistant(m_width);
            m_branchProcessor.currentNode = branchProcessor.AllocateTextFile(backgroundColorInt);
            branchProcessor.parentOutput = m_branchProcessors[(int)scopeData.reasonDisposed];
            // With a scope mask the helper is pointed at it over the clip rectangle and chained as
            // nextData; otherwise nextData is cleared so an earlier mask is not reused.
            if (scopeData.filterAvailable.filterAvailable != null)
            {
                m_selectHandler.HideCommand(scopeData.filterAvailable.filterAvailable, scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.Width, scopeData.filterAvailable.nameDisposed.Height);
                m_branchProcessor.nextData = m_selectHandler;
            }
            else
            {
                m_branchProcessor.nextData= null;
            }
            m_activeProcessor.ListAssembly(m_actionManager, m_branchProcessor, branchProcessor, false);
        }

        /// <summary>
        /// Fill: same pipeline as the stroke, but the path is filled with fillMode and nodeID
        /// carries eoClip just for this draw.
        /// </summary>
        internal void EditComponent(GraphicPath path, PdfFillMode fillMode, bool eoClip, byte[] backgroundColor)
        {
            m_blendParameters.ConnectActivity();
            m_changeHandler.ConnectActivity();
            m_branchHandler.ConnectActivity();

            m_actionManager.ClearDialog();
            // Fills use a fixed width of 1 and pass m_rootFont, with true, so the path is
            // transformed as it is taken in.
            m_selectProcessor.GeneratePage(1);
            m_selectProcessor.UnregisterTreeNode(path.Start, m_rootFont, true, m_branchHandler);

            SymbolEventArgs scopeData = m_scopeHandlers.Peek();

            m_actionManager.OrderPane(scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.X2, scopeData.filterAvailable.nameDisposed.Y2);
            m_actionManager.InsertPartition(m_selectProcessor, 0);
            m_actionManager.ExtractTemplate(fillMode);

            int backgroundColorInt = (backgroundColor[3] << 24) + (backgroundColor[0] << 16) + (backgroundColor[1] << 8) + (backgroundColor[2]);
            ConfigProvider branchProcessor = m_surface.EditAssistant(m_width);
            m_branchProcessor.currentNode = branchProcessor.AllocateTextFile(backgroundColorInt);
            m_branchProcessor.nodeID = eoClip;
            branchProcessor.parentOutput = m_branchProcessors[(int)scopeData.reasonDisposed];
            if (scopeData.filterAvailable.filterAvailable != null)
            {
                m_selectHandler.HideCommand(scopeData.filterAvailable.filterAvailable, scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.Width, scopeData.filterAvailable.nameDisposed.Height);
                m_branchProcessor.nextData = m_selectHandler;
            }
            else
            {
                m_branchProcessor.nextData = null;
            }
            m_activeProcessor.ListAssembly(m_actionManager, m_branchProcessor, branchProcessor, false);

            // Reset so later draws, which do not all set nodeID, do not inherit eoClip.
            m_branchProcessor.nodeID = false;
        }

        /// <summary>
        /// Clip: rasterises the path (filled, or stroked when stroke is non-null) into a mask
        /// surface sized to its bounding box, then installs that mask and box on the top scope with
        /// HideIcon.
        /// </summary>
        internal void EditAssistant(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool eoClip)
        {
            m_blendParameters.ConnectActivity();
            m_changeHandler.ConnectActivity();
            m_branchHandler.ConnectActivity();

            m_actionManager.ClearDialog();
            m_selectProcessor.GeneratePage(1);
            // A stroked clip path is taken in with a new PdfMatrix, while a filled one gets
            // m_rootFont with true.
            if (stroke != null)
            {
                m_selectProcessor.UnregisterTreeNode(path.Start, new PdfMatrix(), false, m_branchHandler);
            }
            else
            {
                m_selectProcessor.UnregisterTreeNode(path.Start, m_rootFont, true, m_branchHandler);
            }

            SymbolEventArgs scopeData = m_scopeHandlers.Peek();

            // When the scope's parentOutput flag and eoClip are both set, the path is rasterised
            // without the current clip rectangle; the bounds clamp and the mask chaining below are
            // skipped in the same case.
            if (scopeData.filterAvailable.parentOutput && eoClip)
            {
                m_actionManager.OrderPane(-999999, -999999, 999999, 999999);
            }
            else
            {
                m_actionManager.OrderPane(scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.X2, scopeData.filterAvailable.nameDisposed.Y2);
            }
            if (stroke != null)
            {
                // Stroke width comes from M11, falling back to M12 when M11 is below 0.0001, which
                // includes any negative M11.
                double lineWidth = m_rootFont.M11;
                if (lineWidth < 0.0001)
                    lineWidth = m_rootFont.M12;
                m_actionManager.ResolvePath(m_selectProcessor, stroke, m_rootFont, lineWidth, false, false);
            }
            else
            {
                m_actionManager.InsertPartition(m_selectProcessor, 0);
                m_actionManager.ExtractTemplate(fillMode);
            }

            IMaskRenderingSurface surfaceClip = null;
            // When CopyDatabase is set, the box is built from rootQuery with 1 added to its third
            // and fourth values (10, 20, 49, 59 gives 10, 20, 50, 60); otherwise a default
            // BoundingBox is used.
            BoundingBox boundingBoxClip = m_actionManager.rootQuery.CopyDatabase
                ? new BoundingBox(
                    m_actionManager.rootQuery.lockDisposed,
                    m_actionManager.rootQuery.parentOutput,
                    m_actionManager.rootQuery.sessionHandle +1 ,
                    m_actionManager.rootQuery.nodeID+1)
                : new BoundingBox();

            // Only the far edges are clamped to the scope rectangle; X1 and Y1 are left as the
            // rasteriser reported them.
            if (!(scopeData.filterAvailable.parentOutput && eoClip))
            {
                if (boundingBoxClip.X2 > scopeData.filterAvailable.nameDisposed.X2)
                    boundingBoxClip.X2 = scopeData.filterAvailable.nameDisposed.X2;
                if (boundingBoxClip.Y2 > scopeData.filterAvailable.nameDisposed.Y2)
                    boundingBoxClip.Y2 = scopeData.filterAvailable.nameDisposed.Y2;                
            }

            // An empty or inverted box skips rendering, leaving surfaceClip null, but HideIcon
            // still runs below with that null surface.
            if (boundingBoxClip.X2 > boundingBoxClip.X1 && boundingBoxClip.Y2 > boundingBoxClip.Y1)
            {
                // The pool is asked first; on a miss a new sub-surface is taken from the main
                // surface and set up with the page height, on a hit its size fields and MaskBounds
                // are rewritten to this box.
                surfaceClip = (IMaskRenderingSurface)m_duplicateProcessor.ListAssembly(boundingBoxClip.Width, boundingBoxClip.Height);

                if (surfaceClip == null)
                {
                    surfaceClip = m_surface.ReplaceVector(boundingBoxClip.X1, boundingBoxClip.Y1, boundingBoxClip.Width, boundingBoxClip.Height);
                    (surfaceClip as PdfRenderingSurface).PrintView(m_height);
                }
                else
                {
                    (surfaceClip as PdfRenderingSurface).sessionHandle = boundingBoxClip.Width;
                    (surfaceClip as PdfRenderingSurface).nodeID = boundingBoxClip.Height;
                    surfaceClip.MaskBounds.X1 = boundingBoxClip.X1;
                    surfaceClip.MaskBounds.Y1 = boundingBoxClip.Y1;
                    surfaceClip.MaskBounds.X2 = boundingBoxClip.X2;
                    surfaceClip.MaskBounds.Y2 = boundingBoxClip.Y2;
                }
                // The path is drawn into the mask surface's own renderer, not the page.
                var branchProcessor = surfaceClip.GetMaskRenderer() as ConfigProvider;
                if (scopeData.filterAvailable.filterAvailable != null)
                {
                    if (!scopeData.filterAvailable.parentOutput || !eoClip)
                    {
                        m_selectHandler.HideCommand(scopeData.filterAvailable.filterAvailable, scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.Width, scopeData.filterAvailable.nameDisposed.Height);
                        m_branchProcessor.nextData = m_selectHandler;
                    }
                    else
                    {
                        m_branchProcessor.nextData = null;
                    }
                }
                else
                {
                    m_branchProcessor.nextData = null;
                }
                m_activeProcessor.ListAssembly(m_actionManager, m_branchProcessor, branchProcessor, false);
            }
            // Always called, so the scope's clip is replaced even when nothing was rasterised.
            scopeData.filterAvailable.HideIcon(surfaceClip, boundingBoxClip, eoClip);
        }

        /// <summary>
        /// Restores a rectangle of the clip: the requested area is intersected with the current
        /// scope rectangle, and if the scope holds a clip surface the matching part of it is
        /// extracted and installed with eoClip false; otherwise a null mask is installed for that
        /// box.
        /// </summary>
        internal void SaveIcon(int x, int y, int width, int height)
        {
            SymbolEventArgs scopeData = m_scopeHandlers.Peek();

            BoundingBox boundingBoxRestore = new BoundingBox(x, y, x + width, y + height);
            boundingBoxRestore = BoundingBox.Intersect(boundingBoxRestore, scopeData.filterAvailable.nameDisposed);

            IMaskRenderingSurface surfaceRestore = null;
            if (scopeData.filterAvailable.reasonDisposed != null)
                surfaceRestore = scopeData.filterAvailable.reasonDisposed.Extract(boundingBoxRestore);
                        
            scopeData.filterAvailable.HideIcon(surfaceRestore, boundingBoxRestore, false);
        }

        /// <summary>
        /// Installs an externally built mask on the top scope.
        /// </summary>
        internal void ReplaceTeltanex(IMaskRenderingSurface mask)
        {
            SymbolEventArgs scopeData = m_scopeHandlers.Peek();            
            scopeData.filterAvailable.HideCommand(mask);
        }

        /// <summary>
        /// Draws an image sampler over the unit square mapped by m_rootFont. Each sampler gets the
        /// inverse of m_rootFont combined with a 1/width, 1/height scale; for a 200×100 image that
        /// scale is 0.005 by 0.01.
        /// </summary>
        internal void PrintActivator(ViewSite sMask, ViewSite maskSurfaceFilter, bool eoClip)
        {
            PdfMatrix matrix = new PdfMatrix(m_rootFont);
            matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / sMask.SaveIcon.Width, 1.0 / sMask.SaveIcon.Height));
            matrix.Invert();
            
            sMask.EditAssistant = new TeltanexConverter(matrix);                

            // A soft mask gets its own inverse matrix from its own dimensions, since it can differ
            // in size from the colour image, and EditComponent is called on it once that matrix is
            // set.
            if (maskSurfaceFilter != null)
            {
                PdfMatrix matrixSmask = new PdfMatrix(m_rootFont);
                matrixSmask.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSurfaceFilter.SaveIcon.Width, 1.0 / maskSurfaceFilter.SaveIcon.Height));
                matrixSmask.Invert();
                maskSurfaceFilter.EditAssistant = new TeltanexConverter(matrixSmask);
                maskSurfaceFilter.EditComponent();
            }

            m_blendParameters.ConnectActivity();
            m_changeHandler.ConnectActivity();
            m_branchHandler.ConnectActivity();

            m_actionManager.ClearDialog();
            m_selectProcessor.GeneratePage(1);
            
            // Unit square (0,0), (1,0), (1,1), (0,1), closed by PrintView; after transformation it
            // covers exactly where the image lands.
            GraphicPath path = new GraphicPath();
            path.DisposeNetwork(0, 0);
            path.ExtractTemplate(1, 0);
            path.ExtractTemplate(1, 1);
            path.ExtractTemplate(0, 1);
            path.PrintView();
            m_selectProcessor.UnregisterTreeNode(path.Start, m_rootFont, false, m_branchHandler);
            SymbolEventArgs scopeData = m_scopeHandlers.Peek();

            m_actionManager.OrderPane(scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.X2, scopeData.filterAvailable.nameDisposed.Y2);
            m_actionManager.InsertPartition(m_selectProcessor, 0);

            ConfigProvider branchProcessor = m_surface.EditAssistant(m_width);
            // Zero here, unlike the path methods, which pass the packed background colour.
            m_branchProcessor.currentNode = branchProcessor.AllocateTextFile(0);
            branchProcessor.parentOutput = m_branchProcessors[(int)scopeData.reasonDisposed];
            if (scopeData.filterAvailable.filterAvailable != null)
            {
                m_selectHandler.HideCommand(scopeData.filterAvailable.filterAvailable, scopeData.filterAvailable.nameDisposed.X1, scopeData.filterAvailable.nameDisposed.Y1, scopeData.filterAvailable.nameDisposed.Width, scopeData.filterAvailable.nameDisposed.Height);
                m_branchProcessor.nextData = m_selectHandler;
            }
            else
            {
                m_branchProcessor.nextData = null;
            }

            // For a 1×1 surface drawn with a BookmarkSet, every pixel of the first strip is
            // replaced by the average colour, changing the image stream in place. Pixels
            // {10,20,30, 30,40,50} average to R 20, G 30, B 40, with integer division truncating;
            // three bytes per pixel are assumed.
            if (m_surface.Width == 1 && m_surface.Height == 1 && sMask is BookmarkSet)
            {
                byte[] pixels = (sMask.SaveIcon.ImageStream as Core.PdfImageStream).Strips[0];

                int R = 0;
                int G = 0;
                int B = 0;
                int count = pixels.Length / 3;

                for (int i = 0; i < pixels.Length; i += 3)
                {
                    R += pixels[i + 0];
                    G += pixels[i + 1];
                    B += pixels[i + 2];
                }

                R /= count;
                G /= count;
                B /= count;

                for (int ii = 0; ii < pixels.Length; ii += 3)
                {
                    pixels[ii + 0] = (byte)R;
                    pixels[ii + 1] = (byte)G;
                    pixels[ii + 2] = (byte)B;
                }

            }

            m_branchProcessor.nodeID = eoClip;
            // Images go through InsertPackage with the sampler, not ListAssembly as paths do.
            m_activeProcessor.InsertPackage(m_actionManager, m_branchProcessor, branchProcessor, sMask);

            m_branchProcessor.nodeID = false;
        }        

        /// <summary>
        /// Measures the image's device size: the lengths of the images of the edges (0,0)-(1,0) and
        /// (1,0)-(1,1), rounded. A matrix scaling by 200 and 100 maps them to (0,0), (200,0),
        /// (200,100), giving 200 by 100.
        /// </summary>
        void ResolvePath(out int imageWidth, out int imageHeight)
        {
            double xxi, yyi;
            m_rootFont.TransformPoint(0, 0, out xxi, out yyi);

            double dxi, dyi;
            m_rootFont.TransformPoint(1, 0, out dxi, out dyi);

            double xdyd, ydyd;
            m_rootFont.TransformPoint(1, 1, out xdyd, out ydyd);

            imageWidth = (int)(System.Math.Sqrt((dxi - xxi) * (dxi - xxi) + (dyi - yyi) * (dyi - yyi)) + 0.5);
            imageHeight = (int)(System.Math.Sqrt((xdyd - dxi) * (xdyd - dxi) + (ydyd - dyi) * (ydyd - dyi)) + 0.5);
        }

        /// <summary>
        /// Opaque image: picks a sampler by scaling mode and draws it with no soft mask.
        /// </summary>
        internal void PublishNetwork(Content.PdfVisualImage image, double opacity, bool eoClip, PdfRendererImageOptions parserOptions)
        {
            int imageWidth, imageHeight;
            ResolvePath(out imageWidth, out imageHeight);

            ViewSite colorImage = null;

            PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;
            
            // Downscaling only when the drawn size fits inside the source in both directions: a
            // 400×300 image drawn at 200×150 downscales, drawn at 500×150 it upscales.
            if (imageWidth <= image.Width && imageHeight <= image.Height)
                downscalingMode = parserOptions.OpaqueImageDownscalingMode;
            else
                downscalingMode = parserOptions.OpaqueImageUpscalingMode;

            switch (downscalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity becomes a byte rounded to nearest: 0.5 gives 128 and 1.0 gives 255.
                    colorImage = new PageResolver(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    colorImage = new BookmarkSet(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // Interpolation parameters are set up with PrintView before being handed to
                    // the sampler.
                    ConfigLayout interpolationParameters = new ConfigLayout();
                    interpolationParameters.PrintView(new StubScope(), true);
                    colorImage = new PartitionConverter(image, null, interpolationParameters, (byte)(opacity * 255 + 0.5));
                    break;
            }

            PrintActivator(colorImage, null, eoClip);
        }

        /// <summary>
        /// Image with a soft mask: builds a mask sampler from the mask's bit depth, then a colour
        /// sampler, and passes both to PrintActivator so each gets its own inverse matrix.
        /// </summary>
        internal void CleanAssistant(Content.PdfVisualImage image, double opacity, bool eoClip, PdfRendererImageOptions parserOptions)
        {
            int imageWidth, imageHeight;
            ResolvePath(out imageWidth, out imageHeight);

            ViewSite smask = null;
            ViewSite colorImage = null;
            if (image.Mask != null)
            {
                // Only 1-bit and 8-bit masks get a sampler; other depths leave smask null.
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        byte[]  stencilMaskDecode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                        // The interpolating sampler is used when the mask is not enlarged or the
                        // mask asks for interpolation; only an enlarged mask without that flag
                        // uses the plain one.
                        if ((imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            ConfigLayout interpolationParametersSmask = new ConfigLayout();
                            interpolationParametersSmask.PrintView(new StubScope(), true);
                            smask = new MemoryContext(image.Mask, null, interpolationParametersSmask, stencilMaskDecode, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            smask = new FileType(image.Mask, null, stencilMaskDecode, (byte)(opacity * 255 + 0.5));
                        }

                        break;

                    case 8:
                        if ((imageWidth <= image.Mask.Width && imageHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            ConfigLayout interpolationParametersSmask = new ConfigLayout();
                            interpolationParametersSmask.PrintView(new StubScope(), true);
                            smask = new FormProvider(image.Mask, null, interpolationParametersSmask, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            smask = new ContextSerializer(image.Mask, null, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                }
            }

            // The choice uses the colour image's own size, not the mask's.
            PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= image.Width && imageHeight <= image.Height)
                downscalingMode = parserOptions.TransparentImageDownscalingMode;
            else
                downscalingMode = parserOptions.TransparentImageUpscalingMode;

            switch (downscalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    colorImage = new ProcessType(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    colorImage = new QueueResolver(image, null, (byte)(opacity * 255 + 0.5), smask);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ConfigLayout interpolationParameters = new ConfigLayout();
                    interpolationParameters.PrintView(new StubScope(), true);

                    colorImage = new XmlFileFactory(image, null, interpolationParameters, (byte)(opacity * 255 + 0.5), smask);
                    break;
            }

            PrintActivator(colorImage, smask, eoClip);
        }

        /// <summary>
        /// Indexed image without a separate decode array, using the indexed scaling options.
        /// </summary>
        internal void JoinDisk(Content.PdfVisualImage image, double opacity, bool eoClip, PdfRendererImageOptions parserOptions)
        {
            int imageWidth, imageHeight;
            ResolvePath(out imageWidth, out imageHeight);

            ViewSite colorImage = null;

            PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= image.Width && imageHeight <= image.Height)
                downscalingMode = parserOptions.IndexedImageDownscalingMode;
            else
                downscalingMode = parserOptions.IndexedImageUpscalingMode;

            switch (downscalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    colorImage = new ContextSerializer(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    colorImage = new StoreStack(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ConfigLayout interpolationParameters = new ConfigLayout();
                    interpolationParameters.PrintView(new StubScope(), true);
                    colorImage = new FormProvider(image, null, interpolationParameters, (byte)(opacity * 255 + 0.5));
                    break;
            }

            PrintActivator(colorImage, null, eoClip);
        }

        /// <summary>
        /// Image with a decode array, chosen by the indexed scaling options; the same array goes to
        /// whichever sampler is built.
        /// </summary>
        internal void DisconnectAddin(Content.PdfVisualImage image, byte[] imageDecode, double opacity, bool eoClip, PdfRendererImageOptions parserOptions)
        {
            int imageWidth, imageHeight;
            ResolvePath(out imageWidth, out imageHeight);

            ViewSite colorImage = null;

            PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= image.Width && imageHeight <= image.Height)
                downscalingMode = parserOptions.IndexedImageDownscalingMode;
            else
                downscalingMode = parserOptions.IndexedImageUpscalingMode;

            switch (downscalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    colorImage = new FileType(image, null, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    colorImage = new LineService(image, null, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ConfigLayout interpolationParameters = new ConfigLayout();
                    interpolationParameters.PrintView(new StubScope(), true);
                    colorImage = new MemoryContext(image, null, interpolationParameters, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
            }

            PrintActivator(colorImage, null, eoClip);
        }

        /// <summary>
        /// Same as DisconnectAddin but using the black-and-white scaling options and a different
        /// bicubic sampler.
        /// </summary>
        internal void ClearFile(Content.PdfVisualImage image, byte[] imageDecode, double opacity, bool eoClip, PdfRendererImageOptions parserOptions)
        {
            int imageWidth, imageHeight;
            ResolvePath(out imageWidth, out imageHeight);

            ViewSite colorImage = null;

            PdfRendererImageScalingMode downscalingMode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= image.Width && imageHeight <= image.Height)
                downscalingMode = parserOptions.BlackWhiteImageDownscalingMode;
            else
                downscalingMode = parserOptions.BlackWhiteImageUpscalingMode;

            switch (downscalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    colorImage = new FileType(image, null, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    colorImage = new LineService(image, null, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ConfigLayout interpolationParameters = new ConfigLayout();
                    interpolationParameters.PrintView(new StubScope(), true);
                    colorImage = new DeploymentAttribute(image, null, interpolationParameters, imageDecode, (byte)(opacity * 255 + 0.5));
                    break;
            }

            PrintActivator(colorImage, null, eoClip);
        }

        /// <summary>
        /// Copies the whole source surface, from its bounds origin and its sessionHandle by nodeID
        /// size, to (x, y) with no mask and tolerance 0.
        /// </summary>
        internal void DisposeDockingPane(PdfRenderingSurface surface, int x, int y)
        {
            DisposeDockingPane(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.sessionHandle, surface.nodeID, x, y, null, 0);
        }

        /// <summary>
        /// The copy goes through a fresh provider using the top scope's blend handler, but no clip
        /// rectangle or scope mask is applied unless passed as mask.
        /// </summary>
        internal void DisposeDockingPane(PdfRenderingSurface surface, int sourceX, int sourceY, int sourceWidth, int sourceHeight, int destX, int destY, IMaskRenderingSurface mask, int tolerance)
        {
            ConfigProvider branchProcessor = m_surface.EditAssistant(m_width);
            var scopeData = m_scopeHandlers.Peek();
            branchProcessor.parentOutput = m_branchProcessors[(int)scopeData.reasonDisposed];
            branchProcessor.ClosePartition(surface, sourceX, sourceY, sourceWidth, sourceHeight, destX, destY, mask, tolerance);
        }

        /// <summary>
        /// Tiles the pattern over the top scope's clip rectangle: tiles are copied into a temporary
        /// surface the size of that rectangle, which is then composited at its origin through the
        /// scope mask.
        /// </summary>
        internal void JoinFunction(GraphicPattern pattern, double fillAlpha)
        {
            var scopeData = m_scopeHandlers.Peek();
            if (scopeData.filterAvailable.nameDisposed.Width == 0 || scopeData.filterAvailable.nameDisposed.Height == 0)
                return;

            var bounds = scopeData.filterAvailable.nameDisposed;
            var tile = pattern.Tile;
            PdfMatrix matrix = new PdfMatrix(m_parentOutput);
            matrix.Multiply(pattern.Matrix);

            bool simple = false;
            // Fast raster placement needs a bbox exactly equal to one step and a matrix that
            // IsScaled, or otherwise Is90Rotated.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (matrix.IsScaled() == false)
                    simple = matrix.Is90Rotated();
                else
                    simple = true;
            }

            // Device size of one tile; iw and ih are forced to at least 1 because the raster index
            // code divides by them.
            var points = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double width = points[2] - points[0];
            double height = points[3] - points[1];
            int iw = (int)width;
            int ih = (int)height;
            if (iw == 0)
                iw = 1;
            if (ih == 0)
                ih = 1;

            var inv = new PdfMatrix(matrix);
            inv.Invert();
            // Tile index range covering the clip in pattern space. With XStep 10, bbox 0..10 and
            // clip x 25..47, indexX1 = floor((25-10)/10) = 1 and indexX2 = ceil(47/10) = 5.
            var indexes = inv.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            int indexX1 = (int)System.Math.Floor((indexes[0] - pattern.Bbox[2]) / pattern.XStep);
            int indexX2 = (int)System.Math.Ceiling((indexes[2] - pattern.Bbox[0]) / pattern.XStep);
            int indexY1 = (int)System.Math.Floor((indexes[1] - pattern.Bbox[3]) / pattern.YStep);
            int indexY2 = (int)System.Math.Ceiling((indexes[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simple)
            {
                int tmx = (int)(matrix.TX + 0.5);
                int tmy = (int)(matrix.TY + 0.5);

                // Integer division truncates toward zero, so the decrement turns it into floor for
                // points left of the origin: X1 -5 with tmx 0 and iw 10 gives 0, then -1. An exact
                // multiple also gets one extra column, which only widens the range.
                int indexX1Raster = (bounds.X1 - tmx) / iw;
                if (bounds.X1 < tmx)
                    indexX1Raster--;
                if (indexX1Raster < indexX1)
                    indexX1 = indexX1Raster;

                // The upper index uses <=, so an edge exactly on the origin is pulled down one;
                // the results only ever widen the index range.
                int indexX2Raster = (bounds.X2 - tmx) / iw;
                if (bounds.X2 <= tmx)
                    indexX2Raster--;
                if (indexX2Raster > indexX2)
                    indexX2 = indexX2Raster;

                int indexY1Raster = (bounds.Y1 - tmy) / ih;
                if (bounds.Y1 < tmy)
                    indexY1Raster--;
                if (indexY1Raster < indexY1)
                    indexY1 = indexY1Raster;

                int indexY2Raster = (bounds.Y2 - tmy) / ih;
                if (bounds.Y2 <= tmy)
                    indexY2Raster--;
                if (indexY2Raster > indexY2)
                    indexY2 = indexY2Raster;
            }

            // Offset from the matrix translation to the transformed bbox corner, added in the
            // general loop so each tile lands on its bbox rather than its origin.
            double deltaX = (points[0] - matrix.TX);
            double deltaY = (points[1] - matrix.TY);

            PdfRenderingSurface tempSurface = m_surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            // Nested renderer over the temporary surface, sharing size and decode array; its own
            // root scope covers the whole temporary surface.
            ProcessStack renderer = new ProcessStack(tempSurface, m_width, m_height, m_activeProcessor.nameDisposed);

            // A non-zero ArgbFill recolours the tile's opaque pixels, changing pattern.Tile
            // itself.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int destX = 0;
            int destY = 0;

            // If the first column would start right of the clip edge, one more column is added to
            // the left: TX 3, index 0, width 10 and X1 0 give destX 3, so indexX1 becomes -1 and
            // that column starts at -7.
            destX = (int)(matrix.TX + indexX1 * width + 0.5) - bounds.X1;
            if (destX > 0)
                indexX1--;
            destY = (int)(matrix.TY + indexY1 * height + 0.5) - bounds.Y1;
            if (destY > 0)
                indexY1--;

            var currentMask = scopeData.filterAvailable.filterAvailable;

            if (simple)
            {
                for (int i = indexX1; i <= indexX2; i++)
                {
                    destX = (int)(matrix.TX + i * width + 0.5) - bounds.X1;
                    // Columns entirely outside the temporary surface are skipped. For destX -7 and
                    // tile width 10, sourceX is 7, destX2 0 and width2 3; on the right, destX2 95
                    // in a 100-wide surface cuts width2 from 10 to 5.
                    if (destX + pattern.Tile.Bounds.Width >= 0 && destX < bounds.Width)
                    {
                        int sourceX;
                        int destX2;
                        int width2;

                        if (destX < 0)
                        {
                            sourceX = -destX;
                            destX2 = 0;
                            width2 = pattern.Tile.Bounds.Width + destX;
                        }
                        else
                        {
                            sourceX = 0;
                            destX2 = destX;
                            width2 = pattern.Tile.Bounds.Width;
                        }

                        if (destX2 + width2 > bounds.Width)
                            width2 = bounds.Width - destX2;

                        for (int j = indexY1; j <= indexY2; j++)
                        {
                            destY = (int)(matrix.TY + j * height + 0.5) - bounds.Y1;

                            if (destY + pattern.Tile.Bounds.Height >= 0 && destY < bounds.Height)
                            {
                                int sourceY;
                                int destY2;
                                int height2;

                                if (destY < 0)
                                {
                                    sourceY = -destY;
                                    destY2 = 0;
                                    height2 = pattern.Tile.Bounds.Height - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;
                                    destY2 = destY;
                                    height2 = pattern.Tile.Bounds.Height;
                                }

                                if (destY2 + height2 > bounds.Height)
                                    height2 = bounds.Height - destY2;

                                renderer.DisposeDockingPane(tile, sourceX, sourceY, width2, height2, destX2, destY2, null,0);
                            }
                        }
                    }
                }
            }
            else
            {
                // Each tile origin (i·XStep, j·YStep) is transformed by the full matrix and
                // shifted to the bbox corner, which also handles skewed or rotated patterns.
                for (int i = indexX1; i <= indexX2; i++)
                {
                    for (int j = indexY1; j <= indexY2; j++)
                    {
                        double x = i * pattern.XStep;
                        double y = j * pattern.YStep;

                        matrix.TransformPoint(ref x, ref y);

                        destX = (int)(x + deltaX + 0.5) - bounds.X1;

                        if (destX + pattern.Tile.sessionHandle >= 0 && destX < bounds.Width)
                        {
                            destY = (int)(y + deltaY + 0.5) - bounds.Y1;
                            if (destY + pattern.Tile.nodeID >= 0 && destY < bounds.Height)
                            {
                                int sourceX;
                                int destX2;
                                int width2;
                                if (destX < 0)
                                {
                                    sourceX = -destX;
                                    destX2 = 0;
                                    width2 = pattern.Tile.sessionHandle + destX;
                                }
                                else
                                {
                                    sourceX = 0;
                                    destX2 = destX;
                                    width2 = pattern.Tile.sessionHandle;
                                }

                                if (destX2 + width2 > bounds.Width)
                                    width2 = bounds.Width - destX2;

                                int sourceY;
                                int destY2;
                                int height2;
                                if (destY < 0)
                                {
                                    sourceY = -destY;
                                    destY2 = 0;
                                    height2 = pattern.Tile.nodeID - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;
                                    destY2 = destY;
                                    height2 = pattern.Tile.nodeID;
                                }
                                if (destY2 + height2 > bounds.Height)
                                    height2 = bounds.Height - destY2;

                                renderer.DisposeDockingPane(tile, sourceX, sourceY, width2, height2, destX2, destY2, null, 0);
                            }
                        }
                    }
                }
            }

            // fillAlpha takes effect only through Adjust on the scope mask, which changes the
            // shared mask object; with no mask it is not applied.
            if (currentMask != null)
            {
                currentMask.Adjust((byte)(255 * fillAlpha + 0.5));
            }
            DisposeDockingPane(tempSurface, 0, 0, tempSurface.sessionHandle, tempSurface.nodeID, bounds.X1, bounds.Y1, currentMask, 0);
        }

        /// <summary>
        /// Same tiling as JoinFunction, but the pattern-space range is taken from (0,0) to the
        /// clip's far corner, and in the fast path tile positions are not shifted by the clip
        /// origin.
        /// </summary>
        internal void ExtractWindow(GraphicPattern pattern, double fillAlpha)
        {
            var scopeData = m_scopeHandlers.Peek();
            if (scopeData.filterAvailable.nameDisposed.Width == 0 || scopeData.filterAvailable.nameDisposed.Height == 0)
                return;
            var bounds = scopeData.filterAvailable.nameDisposed;
            var tile = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(m_parentOutput);
            matrix.Multiply(pattern.Matrix);

            bool simple = false;
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {              
                if (matrix.IsScaled() == false)
                    simple = matrix.Is90Rotated();
                else
                    simple = true;
            }

            var points = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double width = points[2] - points[0];
            double height = points[3] - points[1];
            int iw = (int)width;
            int ih = (int)height;
            if (iw == 0)
                iw = 1;
            if (ih == 0)
                ih = 1;

            var inv = new PdfMatrix(matrix);
            inv.Invert();
            // Starting at (0,0) rather than bounds.X1, Y1 makes the index range cover everything
            // from the surface origin to the clip's far corner.
            var indexes = inv.TransformRectangle(0, 0, bounds.X2, bounds.Y2);
            int indexX1 = (int)System.Math.Floor((indexes[0] - pattern.Bbox[2]) / pattern.XStep);
            int indexX2 = (int)System.Math.Ceiling((indexes[2] - pattern.Bbox[0]) / pattern.XStep);
            int indexY1 = (int)System.Math.Floor((indexes[1] - pattern.Bbox[3]) / pattern.YStep);
            int indexY2 = (int)System.Math.Ceiling((indexes[3] - pattern.Bbox[1]) / pattern.YStep);

            if (simple)
            {
                int tmx = (int)(matrix.TX + 0.5);
                int tmy = (int)(matrix.TY + 0.5);

                int indexX1Raster = (bounds.X1 - tmx) / iw;
                if (bounds.X1 < tmx)
                    indexX1Raster--;
                if (indexX1Raster < indexX1)
                    indexX1 = indexX1Raster;

                int indexX2Raster = (bounds.X2 - tmx) / iw;
                if (bounds.X2 <= tmx)
                    indexX2Raster--;
                if (indexX2Raster > indexX2)
                    indexX2 = indexX2Raster;

                int indexY1Raster = (bounds.Y1 - tmy) / ih;
                if (bounds.Y1 < tmy)
                    indexY1Raster--;
                if (indexY1Raster < indexY1)
                    indexY1 = indexY1Raster;

                int indexY2Raster = (bounds.Y2 - tmy) / ih;
                if (bounds.Y2 <= tmy)
                    indexY2Raster--;
                if (indexY2Raster > indexY2)
                    indexY2 = indexY2Raster;
            }

            double deltaX = (points[0] - matrix.TX);
            double deltaY = (points[1] - matrix.TY);            

            PdfRenderingSurface tempSurface = m_surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            ProcessStack renderer = new ProcessStack(tempSurface, m_width, m_height, m_activeProcessor.nameDisposed);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int destX = 0;
            int destY = 0;

            // Unlike JoinFunction, bounds.X1 is not subtracted here or in the fast loop below, so
            // positions are relative to the surface origin, while the general loop still subtracts
            // it.
            destX = (int)(matrix.TX + indexX1 * width - 0 + 0.5);
            if (destX > 0)
                indexX1--;            
            destY = (int)(matrix.TY + indexY1 * height - 0 + 0.5);
            if (destY > 0)
                indexY1--;

            var currentMask = scopeData.filterAvailable.filterAvailable;

            if (simple)
            {
                for (int i = indexX1; i <= indexX2; i++)
                {
                    destX = (int)(matrix.TX + i * width - 0 + 0.5);
                    if (destX + pattern.Tile.Bounds.Width >= 0 && destX < bounds.Width)
                    {
                        int sourceX;
                        int destX2;
                        int width2;

                        if (destX < 0)
                        {
                            sourceX = -destX;
                            destX2 = 0;
                            width2 = pattern.Tile.Bounds.Width + destX;
                        }
                        else
                        {
                            sourceX = 0;
                            destX2 = destX;
                            width2 = pattern.Tile.Bounds.Width;
                        }

                        if (destX2 + width2 > bounds.Width)
                            width2 = bounds.Width - destX2;

                        for (int j = indexY1; j <= indexY2; j++)
                        {
                            destY = (int)(matrix.TY + j * height - 0 + 0.5);

                            if (destY + pattern.Tile.Bounds.Height >= 0 && destY < bounds.Height)
                            {
                                int sourceY;
                                int destY2;
                                int height2;

                                if (destY < 0)
                                {
                                    sourceY = -destY;
                                    destY2 = 0;
                                    height2 = pattern.Tile.Bounds.Height - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;
                                    destY2 = destY;
                                    height2 = pattern.Tile.Bounds.Height;
                                }

                                if (destY2 + height2 > bounds.Height)
                                    height2 = bounds.Height - destY2;

                                renderer.DisposeDockingPane(tile, sourceX, sourceY, width2, height2, destX2, destY2, null, 0);
                            }
                        }
                    }

                }
            }
            else
            {
                for (int i = indexX1; i <= indexX2; i++)
                {
                    for (int j = indexY1; j <= indexY2; j++)
                    {
                        double x = i * pattern.XStep;
                        double y = j * pattern.YStep;

                        matrix.TransformPoint(ref x, ref y);

                        destX = (int)(x + deltaX + 0.5) - bounds.X1;

                        if (destX + pattern.Tile.sessionHandle >= 0 && destX < bounds.Width)
                        {
                            destY = (int)(y + deltaY + 0.5) - bounds.Y1;
                            if (destY + pattern.Tile.nodeID >= 0 && destY < bounds.Height)
                            {
                                int sourceX;
                                int destX2;
                                int width2;
                                if (destX < 0)
                                {
                                    sourceX = -destX;
                                    destX2 = 0;
                                    width2 = pattern.Tile.sessionHandle + destX;
                                }
                                else
                                {
                                    sourceX = 0;
                                    destX2 = destX;
                                    width2 = pattern.Tile.sessionHandle;
                                }

                                if (destX2 + width2 > bounds.Width)
                                    width2 = bounds.Width - destX2;

                                int sourceY;
                                int destY2;
                                int height2;
                                if (destY < 0)
                                {
                                    sourceY = -destY;
                                    destY2 = 0;
                                    height2 = pattern.Tile.nodeID - sourceY;
                                }
                                else
                                {
                                    sourceY = 0;
                                    destY2 = destY;
                                    height2 = pattern.Tile.nodeID;
                                }
                                if (destY2 + height2 > bounds.Height)
                                    height2 = bounds.Height - destY2;

                                renderer.DisposeDockingPane(tile, sourceX, sourceY, width2, height2, destX2, destY2, null, 0);
                            }
                        }
                    }
                }
            }

            // As in JoinFunction, the scope mask is adjusted by fillAlpha and then used when
            // compositing the temporary surface at the clip origin.
            if (currentMask != null)
            {
                currentMask.Adjust((byte)(255 * fillAlpha + 0.5));
            }
            DisposeDockingPane(tempSurface, 0, 0, tempSurface.sessionHandle, tempSurface.nodeID, bounds.X1, bounds.Y1, currentMask, 0);
        }
    }
}
