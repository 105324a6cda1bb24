/*
 * Schedules tile rendering for a view and tracks one pending job per tile key. GetTileBitmap
 * returns whatever bitmap tileCache has for a tile. If that bitmap is missing or was made at
 * another zoom, it fetches the page render list and calls StartRendering, which queues a
 * TileRenderJob on the thread pool. Completion returns through the view's synchronization context
 * to OnRenderingCompleted, which hands finished bitmaps to tileCache and the view. The current
 * zoom is read from view.ClearMemory throughout.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win;

internal class TileRenderManager
{
    private PdfCoreView view;

    private MethodFactory tileCache;

    private Dictionary<int, TileRenderJob> pendingJobs;

    private IGraphicRendererFactory graphicRendererFactory;

    internal MethodFactory TileCache
    {
        get
        {
            return tileCache;
        }
    }

    internal IGraphicRendererFactory GraphicRendererFactory
    {
        get
        {
            return graphicRendererFactory;
        }
        set
        {
            graphicRendererFactory = value;
        }
    }

    internal TileRenderManager(PdfCoreView view)
    {
        this.view = view;
        tileCache = new MethodFactory();
        pendingJobs = new Dictionary<int, TileRenderJob>();
    }

    /// <summary>
    /// Cancel only sets flags, so the dictionary is not changed while it is enumerated; cancelled
    /// jobs leave pendingJobs in OnRenderingCompleted.
    /// </summary>
    internal void CancelObsoleteJobs(Dictionary<int, Tile> visibleTiles)
    {
        foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs)
        {
            if (!visibleTiles.ContainsKey(item.Key))
            {
                item.Value.Cancel();
            }
        }
    }

    internal TileBitmap GetTileBitmap(Tile tile, double zoom)
    {
        return GetTileBitmap(tile, zoom, true, true);
    }

    internal TileBitmap GetTileBitmap(Tile tile, double zoom, bool startRendering, bool renderListImage)
    {
        TileBitmap tileBitmap = tileCache.JoinImage(tile.Key, zoom, renderListImage);
        // A stale or missing bitmap is still returned, so the caller can draw it until the new one
        // arrives.
        if (startRendering && (tileBitmap == null || tileBitmap.Zoom != view.ClearMemory))
        {
            PdfRenderList renderList = view.Document.InsertStream(view, tile.Layout.VisualPage.Page);
            if (renderList != null)
            {
                StartRendering(tile, renderList);
            }
        }
        return tileBitmap;
    }

    internal void StartRendering(Tile tile, PdfRenderList renderList)
    {
        double zoom = view.ClearMemory;
        TileBitmap tileBitmap = tileCache.JoinImage(tile.Key, zoom, true);
        if (tileBitmap != null && tileBitmap.Zoom == zoom)
        {
            return;
        }

        // A pending job at another zoom is cancelled and dropped. One at the current zoom is left
        // running, and no duplicate is started.
        if (pendingJobs.ContainsKey(tile.Key))
        {
            TileRenderJob job = pendingJobs[tile.Key];
            if (job.TileBitmap.Zoom != zoom)
            {
                job.Cancel();
                pendingJobs.Remove(tile.Key);
            }
        }
        if (pendingJobs.ContainsKey(tile.Key))
        {
            return;
        }

        object[] parameters = [graphicRendererFactory];
        tileBitmap = new TileBitmap(tile)
        {
            Pixels = new int[(tile.Right - tile.Left) * (tile.Bottom - tile.Top)],
            Zoom = zoom
        };
        // The bitmap shares its pinned pixels with the job, which writes into them on the worker
        // thread.
        tileBitmap.CreateBitmap(parameters);
        // The scale passed is zoom times Dpi over 72; zoom is a percentage, so at 100 and 96 dpi that is about 133.3.
        TileRenderJob newJob = new TileRenderJob(tileBitmap, zoom * (double)view.Dpi / 72.0, view.ReplaceAction, view.ClearReference);
        if (graphicRendererFactory != null)
        {
            newJob.GraphicRenderer = graphicRendererFactory.CreateRenderer();
        }
        // The job is registered before it is queued, so the completion handler can find it by key.
        pendingJobs[tile.Key] = newJob;
        newJob.Completed += new SendOrPostCallback(OnRenderingCompleted);
        ThreadPool.QueueUserWorkItem(newJob.Render, renderList);
    }

    private void OnRenderingCompleted(object state)
    {
        TileRenderJob job = (TileRenderJob)state;
        job.Completed -= new SendOrPostCallback(OnRenderingCompleted);
        // Removes the entry only if it is still this job, so a job cancelled and replaced at a new
        // zoom cannot remove its successor.
        if (pendingJobs.TryGetValue(job.TileBitmap.Tile.Key, out TileRenderJob currentJob) && currentJob == job)
        {
            pendingJobs.Remove(job.TileBitmap.Tile.Key);
        }
        if (!job.Cancelled)
        {
            tileCache.NavigateView(job.TileBitmap);
            view.SplitProject(job.TileBitmap);
        }
        else
        {
            // Releasing here disposes the cancelled job's Bitmap and unpins its pixels.
            job.TileBitmap.Release();
        }
        job.TileBitmap = null;
        // When the last pending job finishes, the view and tileCache are notified with the current
        // zoom.
        if (pendingJobs.Count == 0)
        {
            view.UncheckDatabase();
            tileCache.FreeTextFile(view.ClearMemory);
        }
    }

    /// <summary>
    /// Matches on the tile's page index, so every pending job for that page is flagged.
    /// </summary>
    internal void CancelPageJobs(int pageIndex)
    {
        foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs)
        {
            if (item.Value.TileBitmap.Tile.PageIndex == pageIndex)
            {
                item.Value.Cancel();
            }
        }
    }

    internal void CancelAllJobs()
    {
        foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs)
        {
            item.Value.Cancel();
        }
    }

    internal void RemoveTile(Tile tile)
    {
        tileCache.FormatStream(tile);
    }

    internal void ClearCache()
    {
        tileCache.InsertStream();
    }
}
