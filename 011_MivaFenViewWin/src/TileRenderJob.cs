/*
 * Renders one tile's pixels from a page render list on a worker thread and posts Completed back to
 * a synchronization context. TileRenderManager creates the job, queues Render on the thread pool,
 * and may call Cancel from its own thread at any time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win;

internal class TileRenderJob
{
    private Dictionary<object, object> localResources;
    private Dictionary<object, object> sharedResources;
    private PdfTileRenderer tileRenderer;
    private double scale;
    internal volatile bool Cancelled;
    private SynchronizationContext syncContext;
    private TileBitmap tileBitmap;
    internal SendOrPostCallback Completed;
    private IGraphicRenderer graphicRenderer;
    private PdfRenderList storedRenderList;
    private PdfRendererSettings settings;

    internal TileBitmap TileBitmap
    {
        get
        {
            return tileBitmap;
        }
        set
        {
            tileBitmap = value;
        }
    }

    internal IGraphicRenderer GraphicRenderer
    {
        get
        {
            return graphicRenderer;
        }
        set
        {
            graphicRenderer = value;
        }
    }

    internal PdfRenderList RenderList
    {
        get
        {
            return storedRenderList;
        }
        set
        {
            storedRenderList = value;
        }
    }

    internal PdfRendererSettings Settings
    {
        get
        {
            return settings;
        }
        set
        {
            settings = value;
        }
    }

    internal TileRenderJob(TileBitmap tileBitmap, double resolution, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
    {
        // Scale is resolution divided by 100, so a resolution of 133.3 renders at about 1.333
        // times.
        scale = resolution / 100.0;
        this.tileBitmap = tileBitmap;
        this.syncContext = syncContext;
        this.sharedResources = sharedResources;
        localResources = new Dictionary<object, object>();
        settings = new PdfRendererSettings();
    }

    internal void Cancel()
    {
        // If Render has not yet created the renderer, only the flag is set; the job still runs and
        // posts Completed.
        Cancelled = true;
        if (tileRenderer != null)
        {
            tileRenderer.CancelRendering();
        }
    }

    internal void Render(object state)
    {
        PdfRenderList renderList = (PdfRenderList)state;
        Tile tile = tileBitmap.Tile;
        // A fresh renderer is made per call and kept in a field so Cancel can reach the one in
        // progress.
        tileRenderer = new PdfTileRenderer(0, 1);
        tileRenderer.GraphicRenderer = graphicRenderer;
        try
        {
            settings.BackgroundColor = -1;
            // The bounding box runs from the page's pixel origin to origin plus size, and the
            // tile's pixel rectangle selects which part lands in the array.
            tileRenderer.RenderTile(tileBitmap.Tile.Key, tileBitmap.Pixels, new BoundingBox(tile.PageBounds[0], tile.PageBounds[1], tile.PageBounds[0] + tile.PageBounds[2], tile.PageBounds[1] + tile.PageBounds[3]), tile.PageRectangle, tile.Rotation, tile.Left, tile.Top, tile.Right - tile.Left, tile.Bottom - tile.Top, scale, scale, renderList, settings);
        }
        catch (Exception)
        {
        }
        // Posted whether rendering succeeded, threw or was cancelled; the handler checks
        // Cancelled.
        syncContext.Post(Completed, this);
    }

    /// <summary>
    /// Renders the list set through RenderList and ignores the callback state.
    /// </summary>
    internal void RenderStoredList(object state)
    {
        Render(storedRenderList);
    }
}
