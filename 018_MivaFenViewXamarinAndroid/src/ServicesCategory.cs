/*
 * Lays out PDF pages on screen, divides each page's pixel area into TILE_SIZE tiles, and renders
 * each tile's pixels on the thread pool, keeping finished tiles in a cache looked up by tile token
 * and zoom. VisualPageLayout holds a page's on-screen rectangle and visible fraction. DrawingTile
 * maps a row and column to a page-space rectangle for a given rotation. TileRenderManager consults
 * the ProjectEventArgs cache, keeps at most one TileRenderTask per token, and queues new work with
 * QueueUserWorkItem. Completion is posted back through the view's SynchronizationContext, where
 * the tile is cached and passed to the view. RenderedTile converts its int pixel buffer into an
 * Android Bitmap on first access and then releases the buffer.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Threading;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageSize
    {
        internal int m_PageWidth;
        internal int m_PageHeight;

        internal PageSize(int width, int height)
        {
            this.m_PageWidth = width;
            this.m_PageHeight = height;
        }
    }

    /// <summary>
    /// Orders layouts by m_SizeOnScreen in ascending order, so a sort puts the smallest on-screen
    /// page first.
    /// </summary>
    internal class VisualPageSizeComparer : IComparer<VisualPageLayout>
    {
        public int Compare(VisualPageLayout x, VisualPageLayout y)
        {
            if (x.m_SizeOnScreen < y.m_SizeOnScreen)
            {
                return -1;
            }
            else if (x.m_SizeOnScreen > y.m_SizeOnScreen)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    internal class VisualPageLayout
    {
        internal int m_ViewportLeft;
        internal int m_ViewportTop;
        internal int m_ViewportWidth;
        internal int m_ViewportHeight;
        internal int m_ViewportRight;
        internal int m_ViewportBottom;
        /// <summary>
        /// Filled by CalculateSizePriority, not by the constructor.
        /// </summary>
        internal double m_ViewportZoom;
        internal int m_SizeOnScreen;
        internal PdfVisualPage m_VisualPage;
        internal object m_Tag;

        internal VisualPageLayout(PdfVisualPage visualPage, int viewportLeft, int viewportTop, int viewportWidth, int viewportHeight)
        {
            this.m_VisualPage = visualPage;
            this.m_ViewportLeft = viewportLeft;
            this.m_ViewportTop = viewportTop;
            this.m_ViewportWidth = viewportWidth;
            this.m_ViewportHeight = viewportHeight;
            // Right and bottom start at 0 and are not derived from left plus width here.
            this.m_ViewportRight = 0;
            this.m_ViewportBottom = 0;
        }

        /// <summary>
        /// Maps linearly with no vertical flip. With left 100, width 200 and a page width of 612, x
        /// = 200 gives (100 / 200) * 612 = 306.
        /// </summary>
        internal PdfPoint ViewportToPageSpace(double x, double y)
        {
            return new PdfPoint
            {
                X = (x - this.m_ViewportLeft) / this.m_ViewportWidth * this.m_VisualPage.Page.Width,
                Y = (y - this.m_ViewportTop) / this.m_ViewportHeight * this.m_VisualPage.Page.Height
            };
        }

        /// <summary>
        /// Stores in m_ViewportZoom the fraction of this layout's area that lies inside the view
        /// rectangle, which is 1 when the layout is fully visible. For example, take left 50 and
        /// width 200 with view left 100 and width 400, which gives a visible width of 150. Take top
        /// 0 and height 100 with view top 0 and height 50, which clips the height to 50. The result
        /// is 150 * 50 / (200 * 100) = 0.375.
        /// </summary>
        internal void CalculateSizePriority(double viewLeft, double viewTop, double viewWidth, double viewHeight)
        {
            double viewportRectWidth = 0.0d;
            double viewportRectHeight = 0.0d;

            // Calculate second rect width

            if (this.m_ViewportLeft < viewLeft)
            {
                // The layout starts left of the view, so only the part right of viewLeft counts,
                // capped at the view width.
                viewportRectWidth = this.m_ViewportLeft + this.m_ViewportWidth - viewLeft;
                if (viewportRectWidth > viewWidth)
                {
                    viewportRectWidth = viewWidth;
                }
            }
            else
            {
                viewportRectWidth = this.m_ViewportWidth;
                if (this.m_ViewportLeft - viewLeft + viewportRectWidth > viewWidth)
                {
                    // The layout starts inside the view but runs past its right edge, so the width
                    // is cut at that edge.
                    viewportRectWidth = viewWidth - (this.m_ViewportLeft - viewLeft);
                }
            }


            // Calculate second rect height

            if (this.m_ViewportTop < viewTop)
            {
                viewportRectHeight = this.m_ViewportTop + this.m_ViewportHeight - viewTop;
                if (viewportRectHeight > viewHeight)
                {
                    viewportRectHeight = viewHeight;
                }
            }
            else
            {
                viewportRectHeight = this.m_ViewportHeight;
                if (this.m_ViewportTop - viewTop + viewportRectHeight > viewHeight)
                {
                    viewportRectHeight = viewHeight - (this.m_ViewportTop - viewTop);
                }
            }

            this.m_ViewportZoom = viewportRectWidth * viewportRectHeight / (this.m_ViewportWidth * this.m_ViewportHeight);
        }

    }

    internal class RenderedTile
    {
        /// <summary>
        /// Set by OnJavaInitialized. When true, the Bitmap getter swaps the red and blue bytes of
        /// every pixel.
        /// </summary>
        private bool m_ReverseRB;
        private Bitmap m_Bitmap;
        internal DrawingTile m_DrawingTile;
        private int[] m_Data;
        internal double m_ViewportZoom;

        internal RenderedTile(DrawingTile drawingTile)
        {
            this.m_DrawingTile = drawingTile;
        }

        internal int[] Data
        {
            get { return this.m_Data; }
            set { this.m_Data = value; }
        }

        internal Bitmap Bitmap
        {
            get
            {
                if (this.m_Bitmap == null)
                {
                    int[] data = this.m_Data;
                    if (this.m_ReverseRB == true)
                    {
                        data = new int[this.m_Data.Length];
                        for (int i = 0; i < this.m_Data.Length; i++)
                        {
                            // Keeps alpha and green and exchanges bytes 0 and 2. For example,
                            // 0xFF112233 becomes 0xFF332211.
                            data[i] = (int)((this.m_Data[i] & 0xFF00FF00) | ((this.m_Data[i] >> 16) & 0xFF) | ((this.m_Data[i] << 16) & 0xFF0000));
                        }
                    }

                    // These dimensions must match the buffer length that ConstructPdfDataTile
                    // allocated from the same viewport bounds.
                    int width = this.m_DrawingTile.m_ViewportRight - this.m_DrawingTile.m_ViewportLeft;
                    int height = this.m_DrawingTile.m_ViewportBottom - this.m_DrawingTile.m_ViewportTop;

                    this.m_Bitmap = Bitmap.CreateBitmap(data, width, height, Bitmap.Config.Argb8888);
                    // The pixel array is released after the first conversion, so later calls
                    // return the stored Bitmap and Data reads null.
                    this.m_Data = null;
                }

                return this.m_Bitmap;
            }
        }

        /// <summary>
        /// TileRenderManager passes an array holding its renderer factory, so the swap is enabled
        /// exactly when a factory is set.
        /// </summary>
        internal void OnJavaInitialized(object[] state)
        {
            this.m_ReverseRB = state[0] != null;
        }

        /// <summary>
        /// Only the Bitmap is released; a tile that was never converted holds just its managed
        /// array.
        /// </summary>
        internal void Dispose()
        {
            if (this.m_Bitmap != null)
            {
                this.m_Bitmap.Dispose();
            }
        }
    }

    internal class DrawingTile
    {
        internal const int TILE_SIZE = 512;
        internal const int TILE_SCALE = 16;
        private VisualPageLayout m_VisualPageCache;
        private int m_TileToken;
        private int m_ColumnIndex;
        private int m_RowIndex;
        private int m_ScaleIndex;
        internal bool m_Pooled;
        internal int m_ViewportLeft;
        internal int m_ViewportTop;
        internal int m_ViewportRight;
        internal int m_ViewportBottom;
        /// <summary>
        /// Indices 0 and 1 give the pixel left and top. Indices 2 and 3 give the pixel width and
        /// height, which form Render's BoundingBox and divide TILE_SIZE when page-space slices are
        /// computed.
        /// </summary>
        internal int[] m_MetricsTable;
        internal PdfStandardRectangle m_StandardRect;
        internal int m_PageRotation;
        internal PdfStandardRectangle m_ViewportRect;

        internal DrawingTile(VisualPageLayout visualDataCache, byte rowIndex, byte columnIndex)
        {
            this.m_VisualPageCache = visualDataCache;
            this.m_ScaleIndex = visualDataCache.m_VisualPage.ExtractTreeNode;
            this.m_ColumnIndex = columnIndex;
            this.m_RowIndex = rowIndex;
            // Packs the scale index above bit 16, the row into bits 8 to 15 and the column into
            // bits 0 to 7. The byte parameters keep row and column below 256. Scale 3, row 2 and
            // column 5 give 196608 + 512 + 5 = 197125. The token keys both the task dictionary and
            // the tile cache.
            this.m_TileToken = (this.m_ScaleIndex << 16) + (rowIndex << 8) + columnIndex;
        }

        internal VisualPageLayout VisualDataCache
        {
            get { return this.m_VisualPageCache; }
            set { this.m_VisualPageCache = value; }
        }

        internal int TileToken
        {
            get { return this.m_TileToken; }
        }

        internal int ScaleIndex
        {
            get { return this.m_ScaleIndex; }
        }

        internal int ColumnIndex
        {
            get { return this.m_ColumnIndex; }
        }

        internal int RowIndex
        {
            get { return this.m_RowIndex; }
        }

        /// <summary>
        /// Cuts m_ViewportRect into the page-space slice this tile covers. Each step is TILE_SIZE
        /// divided by the pixel extent from m_MetricsTable, scaled by the rectangle's size. At
        /// rotation 0, with a pixel width of 1200 and a rectangle width of 600, column 1 gives left
        /// = LLX + 512 / 1200 * 600 = LLX + 256. The last row and column are clamped to the
        /// rectangle's edges. Any angle not listed leaves the whole m_ViewportRect.
        /// </summary>
        internal void CalculateTileViewportRect(int rotationAngle)
        {
            double layoutLeft = this.m_ViewportRect.LLX;
            double layoutBottom = this.m_ViewportRect.LLY;
            double layoutRight = this.m_ViewportRect.URX;
            double layoutTop = this.m_ViewportRect.URY;


            switch (rotationAngle)
            {
                case 0:
                case 360:
                    {
                        layoutLeft = this.m_ViewportRect.LLX + this.m_ColumnIndex * TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Width;
                        layoutRight = layoutLeft + TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Width;
                        if (layoutRight > this.m_ViewportRect.URX)
                        {
                            layoutRight = this.m_ViewportRect.URX;
                        }
                        layoutTop = this.m_ViewportRect.URY - this.m_RowIndex * TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Height;
                        layoutBottom = layoutTop - TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Height;
                        if (layoutBottom < this.m_ViewportRect.LLY)
                        {
                            layoutBottom = this.m_ViewportRect.LLY;
                        }
                        break;
                    }
                case -270:
                case 90:
                    {
                        // At 90 degrees, rows advance along page x from LLX and columns along page
                        // y from LLY, so the pixel axes are swapped.
                        layoutLeft = this.m_ViewportRect.LLX + this.m_RowIndex * TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Width;
                        layoutRight = layoutLeft + TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Width;

                        if (layoutRight > this.m_ViewportRect.URX)
                        {
                            layoutRight = this.m_ViewportRect.URX;
                        }

                        layoutBottom = this.m_ViewportRect.LLY + this.m_ColumnIndex * TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Height;
                        layoutTop = layoutBottom + TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Height;

                        if (layoutTop > this.m_ViewportRect.URY)
                        {
                            layoutTop = this.m_ViewportRect.URY;
                        }

                        break;
                    }
                case -180:
                case 180:
                    {
                        // At 180 degrees, columns count leftward from URX and rows count upward
                        // from LLY.
                        layoutRight = this.m_ViewportRect.URX - this.m_ColumnIndex * TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Width;
                        layoutLeft = layoutRight - TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Width;

                        if (layoutLeft < this.m_ViewportRect.LLX)
                        {
                            layoutLeft = this.m_ViewportRect.LLX;
                        }

                        layoutBottom = this.m_ViewportRect.LLY + this.m_RowIndex * TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Height;
                        layoutTop = layoutBottom + TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Height;

                        if (layoutTop > this.m_ViewportRect.URY)
                        {
                            layoutTop = this.m_ViewportRect.URY;
                        }

                        break;
                    }
                case -90:
                case 270:
                    {
                        // At 270 degrees, columns count downward from URY and rows count leftward
                        // from URX.
                        layoutTop = this.m_ViewportRect.URY - this.m_ColumnIndex * TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Height;
                        layoutBottom = layoutTop - TILE_SIZE / (double)this.m_MetricsTable[2] * this.m_ViewportRect.Height;

                        if (layoutBottom < this.m_ViewportRect.LLY)
                        {
                            layoutBottom = this.m_ViewportRect.LLY;
                        }

                        layoutRight = this.m_ViewportRect.URX - this.m_RowIndex * TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Width;
                        layoutLeft = layoutRight - TILE_SIZE / (double)this.m_MetricsTable[3] * this.m_ViewportRect.Width;

                        if (layoutLeft < this.m_ViewportRect.LLX)
                        {
                            layoutLeft = this.m_ViewportRect.LLX;
                        }

                        break;
                    }
            }


            this.m_StandardRect = new PdfStandardRectangle(layoutLeft, layoutBottom, layoutRight, layoutTop);
        }


        public override string ToString()
        {
            // The format string comes from StringTable at offset 276 and receives the scale, row
            // and column indices.
            return string.Format(StringTable.GetString(276), this.m_ScaleIndex, this.m_RowIndex, this.m_ColumnIndex);
        }

    }

    internal class TileRenderManager
    {
        private PdfCoreView m_PdfView;
        private ProjectEventArgs m_PdfMemory;
        /// <summary>
        /// Maps TileToken to its in-flight task. Aborted tasks stay here until their completion is
        /// posted to DrawingComplete.
        /// </summary>
        private Dictionary<int, TileRenderTask> m_TileTasks;
        private IGraphicRendererFactory m_RendererFactory;

        internal TileRenderManager(PdfCoreView pdfView)
        {
            this.m_PdfView = pdfView;
            this.m_PdfMemory = new ProjectEventArgs();
            this.m_TileTasks = new Dictionary<int, TileRenderTask>();
        }

        internal ProjectEventArgs PdfMemory
        {
            get { return this.m_PdfMemory; }
        }

        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get { return this.m_RendererFactory; }
            set { this.m_RendererFactory = value; }
        }

        /// <summary>
        /// Aborts every task whose token is absent from the given set but does not remove it;
        /// removal happens in DrawingComplete.
        /// </summary>
        internal void RemoveUnwantedDataTasks(Dictionary<int, DrawingTile> dataTile)
        {
            foreach (KeyValuePair<int, TileRenderTask> tileTaskKVP in this.m_TileTasks)
            {
                if (!dataTile.ContainsKey(tileTaskKVP.Key))
                {
                    tileTaskKVP.Value.Abort();
                }
            }
        }


        internal RenderedTile ResolveDataTile(DrawingTile renderInstance, double renderScale)
        {
            return this.ResolveDataTile(renderInstance, renderScale, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds, which may be null or a tile from another zoom. When
        /// startTileDataTask is true and the tile is missing or its zoom differs from JoinToolbar,
        /// a render is started. This happens only if the document supplies a render list for the
        /// page.
        /// </summary>
        internal RenderedTile ResolveDataTile(DrawingTile renderInstance, double renderScale, bool startTileDataTask, bool useCache)
        {
            RenderedTile dataTile = this.m_PdfMemory.ExtractTreeNode(renderInstance.TileToken, renderScale, useCache);

            if (startTileDataTask == true)
            {
                if ((dataTile == null) || (dataTile.m_ViewportZoom != this.m_PdfView.JoinToolbar))
                {
                    PdfRenderList renderList = this.m_PdfView.Document.ResolveClient(this.m_PdfView, renderInstance.VisualDataCache.m_VisualPage.Page);
                    if (renderList != null)
                    {
                        this.ConstructPdfDataTile(renderInstance, renderList);
                    }
                }
            }

            return dataTile;
        }

        internal void ConstructPdfDataTile(DrawingTile renderInstance, PdfRenderList renderList)
        {
            double viewportZoom = this.m_PdfView.JoinToolbar;
            // The cache is checked again at the current zoom because callers may have looked it up
            // at a different scale.
            RenderedTile dataTile = this.m_PdfMemory.ExtractTreeNode(renderInstance.TileToken, viewportZoom, true);
            if ((dataTile == null) || (dataTile.m_ViewportZoom != viewportZoom))
            {
                // A running task at another zoom is aborted and unregistered so a new one can take
                // its token. A task at the same zoom is left alone, so repeated calls do not queue
                // duplicates.
                if (this.m_TileTasks.ContainsKey(renderInstance.TileToken))
                {
                    TileRenderTask tileTask = this.m_TileTasks[renderInstance.TileToken];
                    if (tileTask.DataTile.m_ViewportZoom != viewportZoom)
                    {
                        tileTask.Abort();
                        this.m_TileTasks.Remove(renderInstance.TileToken);
                    }
                }

                if (!this.m_TileTasks.ContainsKey(renderInstance.TileToken))
                {
                    object[] tag = new object[] { this.m_RendererFactory };
                    dataTile = new RenderedTile(renderInstance);
                    dataTile.Data = new int[(renderInstance.m_ViewportRight - renderInstance.m_ViewportLeft) * (renderInstance.m_ViewportBottom - renderInstance.m_ViewportTop)];
                    dataTile.m_ViewportZoom = viewportZoom;
                    dataTile.OnJavaInitialized(tag);
                    // The task divides this value by 100. With zoom 100 and Dpi 144, this gives
                    // 100 * 144 / 72 = 200, which becomes a factor of 2.0.
                    TileRenderTask tileTask = new TileRenderTask(dataTile, viewportZoom * this.m_PdfView.Dpi / 72.0d, this.m_PdfView.DisposePackage, this.m_PdfView.PublishDialog);
                    if (this.m_RendererFactory != null)
                    {
                        tileTask.GraphicRenderer = this.m_RendererFactory.CreateRenderer();
                    }
                    this.m_TileTasks[renderInstance.TileToken] = tileTask;
                    // The callback is attached before queueing, so it is already set when Render
                    // posts it.
                    tileTask.m_Callback += this.DrawingComplete;
                    bool started = ThreadPool.QueueUserWorkItem(new WaitCallback(tileTask.Render), renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's SynchronizationContext. The registration is removed only if it still
        /// points to this task, because an abort at another zoom may have registered a newer task
        /// under the same token. Finished tiles are cached and handed to the view, while aborted
        /// ones are disposed.
        /// </summary>
        private void DrawingComplete(object state)
        {
            TileRenderTask tileTask = (TileRenderTask)state;
            tileTask.m_Callback -= this.DrawingComplete;
            int tileToken = tileTask.DataTile.m_DrawingTile.TileToken;
            TileRenderTask registeredTask;
            bool removed = this.m_TileTasks.TryGetValue(tileToken, out registeredTask) && registeredTask == tileTask && this.m_TileTasks.Remove(tileToken);

            if (!tileTask.m_Aborted)
            {
                this.m_PdfMemory.ReplaceDeployment(tileTask.DataTile);
                
                this.m_PdfView.CheckControl(tileTask.DataTile);
            }
            else
            {
                tileTask.DataTile.Dispose();
            }

            // Detaches the tile so the finished task no longer holds its pixels.
            tileTask.DataTile = null;

            // Once no task is in flight, the view is notified and the cache receives the current
            // zoom.
            if (this.m_TileTasks.Count == 0)
            {
                this.m_PdfView.ViewProcess();

                this.m_PdfMemory.ReplaceServer(this.m_PdfView.JoinToolbar);
            }
        }

        /// <summary>
        /// Aborts each task whose tile carries the given scale index. The entries stay registered
        /// until their completion is posted.
        /// </summary>
        internal void CancelUnwantedDrawingTasks(int scaleIndex)
        {
            foreach (KeyValuePair<int, TileRenderTask> tileTaskKVP in this.m_TileTasks)
            {

                if (tileTaskKVP.Value.DataTile.m_DrawingTile.ScaleIndex == scaleIndex)
                {
                    tileTaskKVP.Value.Abort();
                }
            }
        }

        /// <summary>
        /// Aborts every registered task without removing any; each leaves the dictionary through
        /// DrawingComplete.
        /// </summary>
        internal void Abort()
        {
            foreach (KeyValuePair<int, TileRenderTask> tileTaskKVP in this.m_TileTasks)
            {
                tileTaskKVP.Value.Abort();
            }
        }

        internal void FreePageRenderListCache(DrawingTile renderInstance)
        {
            this.m_PdfMemory.DisposeAssembly(renderInstance);
        }

        internal void ClearRenderListCache()
        {
            this.m_PdfMemory.ResolveClient();
        }

    }

    internal class TileRenderTask
    {
        private Dictionary<object, object> m_State;
        private Dictionary<object, object> m_BackgroundTaskState;
        private PdfTileRenderer m_TileRenderer;
        private double m_TileScaleFactor;
        /// <summary>
        /// Set by Abort on the context thread while Render runs on a pool thread.
        /// </summary>
        internal volatile bool m_Aborted;
        private SynchronizationContext m_SyncContext;
        private RenderedTile m_DataTile;
        internal SendOrPostCallback m_Callback;
        private IGraphicRenderer m_GraphicRenderer;
        private PdfRenderList m_RenderList;
        private PdfRendererSettings m_RenderSettings;

        internal TileRenderTask(RenderedTile dataTile, double scaleFactor, SynchronizationContext syncContext, Dictionary<object, object> state)
        {
            // Stored divided by 100, so a value of 200 from TileRenderManager becomes 2.0.
            this.m_TileScaleFactor = scaleFactor / 100.0d;
            this.m_DataTile = dataTile;
            this.m_SyncContext = syncContext;
            this.m_BackgroundTaskState = state;
            this.m_State = new Dictionary<object, object>();
            this.m_RenderSettings = new PdfRendererSettings();
        }

        internal RenderedTile DataTile
        {
            get { return this.m_DataTile; }
            set { this.m_DataTile = value; }
        }

        internal IGraphicRenderer GraphicRenderer
        {
            get { return this.m_GraphicRenderer; }
            set { this.m_GraphicRenderer = value; }
        }

        internal PdfRenderList RenderList
        {
            get { return this.m_RenderList; }
            set { this.m_RenderList = value; }
        }

        internal PdfRendererSettings RenderSettings
        {
            get { return this.m_RenderSettings; }
            set { this.m_RenderSettings = value; }
        }

        /// <summary>
        /// Cancels rendering only if Render has already created the renderer. In either case the
        /// flag makes DrawingComplete dispose the tile instead of caching it.
        /// </summary>
        internal void Abort()
        {
            this.m_Aborted = true;
            if (this.m_TileRenderer != null)
            {
                this.m_TileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Writes pixels into DataTile.Data inside the pixel box from m_MetricsTable, mapped from
        /// the tile's page-space rectangle. Exceptions are swallowed, so completion is always
        /// posted.
        /// </summary>
        internal void Render(object renderList)
        {

            PdfRenderList renderList0 = (PdfRenderList)renderList;
            DrawingTile drawingTile = this.m_DataTile.m_DrawingTile;
            this.m_TileRenderer = new PdfTileRenderer(0, 1);
            this.m_TileRenderer.GraphicRenderer = this.m_GraphicRenderer;
            try
            {
                this.m_RenderSettings.BackgroundColor = -1;
                this.m_TileRenderer.RenderTile(this.m_DataTile.m_DrawingTile.TileToken, this.m_DataTile.Data, new BoundingBox(drawingTile.m_MetricsTable[0], drawingTile.m_MetricsTable[1], drawingTile.m_MetricsTable[0] + drawingTile.m_MetricsTable[2], drawingTile.m_MetricsTable[1] + drawingTile.m_MetricsTable[3]), drawingTile.m_ViewportRect, drawingTile.m_PageRotation, drawingTile.m_ViewportLeft, drawingTile.m_ViewportTop, drawingTile.m_ViewportRight - drawingTile.m_ViewportLeft, drawingTile.m_ViewportBottom - drawingTile.m_ViewportTop, this.m_TileScaleFactor, this.m_TileScaleFactor, renderList0, this.m_RenderSettings);
            }
            catch
            {
            }

            this.m_SyncContext.Post(this.m_Callback, this);
        }

        /// <summary>
        /// Matches the WaitCallback signature, ignores its state argument, and renders the list
        /// stored earlier in RenderList.
        /// </summary>
        internal void RenderStoredList(object state)
        {
            this.Render(this.m_RenderList);
        }
    }
}
