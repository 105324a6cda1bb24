/*
 * Runs tile rendering on a dedicated background thread fed by a queue. DisposeAddin queues a
 * SelectionInfo and wakes the worker through a semaphore. ListMethod drains the queue, skips
 * requests that no longer match the latest activity or have no visible tiles, renders the rest
 * with one PdfTileRenderer, and posts the results through each request's SynchronizationContext
 * using the callback fields. DisconnectIcon asks the worker to stop and learns through the
 * supplied event when it has.
 */
using MivaFen.Rendering;
using System.Threading;
using System.Collections.Concurrent;
using MivaFen;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
  internal class PartitionResolver
  {
    private AssistantContext owner;
    private Thread workerThread;
    private ConcurrentQueue<SelectionInfo> pending;
    private PdfRendererSettings settings;
    private volatile bool stopRequested;
    private Rendering.Core.IGraphicRendererFactory rendererFactory;
    private PdfTileRenderer tileRenderer;
    private ManualResetEventSlim stoppedEvent;
    private SemaphoreSlim signal;
    private int lastOrder;
    private int lastBatch;
    private PdfDocumentView.ActivityInfo activityInfo;
    /// <summary>
    /// Callbacks posted to a request's context: userDataID receives a request whose pixels were
    /// copied, pathMap a request that was not visible or not copied, and lastReason null once the
    /// queue has drained.
    /// </summary>
    internal SendOrPostCallback userDataID;
    internal SendOrPostCallback lastReason;
    internal SendOrPostCallback pathMap;
    private bool busy;
    internal PartitionResolver(AssistantContext owner)
    {
      this.owner = owner;
      pending = new ConcurrentQueue<SelectionInfo>();
      settings = new PdfRendererSettings();
      signal = new SemaphoreSlim(0);
      workerThread = new Thread(ListMethod);
      workerThread.IsBackground = true;
      workerThread.Name = TeltanexContext.HideConnection(278);
      workerThread.Start();
    }

    internal Rendering.Core.IGraphicRendererFactory DisableEditor
    {
      get
      {
        return rendererFactory;
      }
      // The tile renderer is created on the worker thread, so before it exists only the factory is
      // stored.
      set
      {
        rendererFactory = value;
        if (tileRenderer != null)
        {
          if (rendererFactory != null)
          {
            tileRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
          }
          else
          {
            tileRenderer.GraphicRenderer = null;
          }
        }
      }
    }

    internal bool PrintToolbar
    {
      get
      {
        return busy;
      }
    }

    /// <summary>
    /// The activity replaces the one used for every later check, including requests already queued.
    /// UpdateBitmap must hold at least one tile.
    /// </summary>
    internal void DisposeAddin(SelectionInfo request, PdfDocumentView.ActivityInfo activity)
    {
      this.activityInfo = activity;
      lastOrder = request.UpdateBitmap[0].OrderConnection;
      lastBatch = request.UpdateBitmap[0].BatchBuildAction;
      pending.Enqueue(request);
      busy = true;
      int instance = signal.Release();
    }

    internal void ResolveSelection()
    {
    }

    /// <summary>
    /// stoppedEvent is written before the volatile stopRequested flag, so the worker sees the event
    /// once it sees the flag; the release wakes a worker blocked in Wait.
    /// </summary>
    internal void DisconnectIcon(ManualResetEventSlim stopped)
    {
      this.stoppedEvent = stopped;
      stopRequested = true;
      int instance = signal.Release();
    }

    /// <summary>
    /// Worker thread body; the tile renderer is created and used only here.
    /// </summary>
    internal void ListMethod()
    {
      tileRenderer = new PdfTileRenderer(0, 1);
      tileRenderer.TileRenderingProgress += new TileRenderingProgress(OnTileProgress);
      tileRenderer.RenderNodeProvider = new Rendering.Core.PdfRenderNode.PdfRenderNodeViewerProvider();
      SynchronizationContext activeContext = null;
      while (stopRequested == false)
      {
        // One drain can take several requests, each of which released the semaphore, so later
        // waits can return to an empty queue; then no completion callback is posted and busy is
        // simply cleared again.
        signal.Wait();
        SelectionInfo details;
        while (pending.TryDequeue(out details) && stopRequested == false)
        {
          activeContext = details.ProcessTeltanex;
          var activeInfo = this.activityInfo;
          // The activity is read again for each request, so a change made by DisposeAddin while
          // the queue drains applies at once.
          if (PrepareTiles(details, activeInfo))
          {
            DiskStack controlStack = details.ViewFunction;
            // The background colour depends on the stack's FormatDeployment flag.
            settings.BackgroundColor = (controlStack.FormatDeployment == true) ? -1 : 16777215;
            try
            {
              // DisableEditor holds the area as left, top, right and bottom and is passed as an
              // origin plus width and height; an exception from the render is ignored and the
              // request carries on below.
              tileRenderer.RenderTile(-1, details.ResolveSelection, new Rendering.Core.BoundingBox(controlStack.FormatAddin, controlStack.CleanActivator, controlStack.FormatAddin + controlStack.ReduceEmulator, controlStack.CleanActivator + controlStack.FreeNode), controlStack.PublishMenu, controlStack.AllocateResource, details.DisableEditor[0], details.DisableEditor[1], details.DisableEditor[2] - details.DisableEditor[0], details.DisableEditor[3] - details.DisableEditor[1], details.AttachForm, details.SaveSolution, details.DisposeAddin, settings);
            }
            catch
            {
            }

            // When PrintToolbar.ExtractOutline is false the pixels are copied into the tiles and
            // the request goes to userDataID; otherwise it goes to pathMap without copying.
            if (details.PrintToolbar.ExtractOutline == false)
            {
              UpdateTiles(details.ResolveSelection, details.UpdateBitmap, details.DisableEditor, true);
              activeContext.Post(userDataID, details);
            }
            else
            {
              activeContext.Post(pathMap, details);
            }

            // The renderer is reset and the per-request references cleared before the next
            // request.
            tileRenderer.Reset();
            details.DisposeAddin = null;
            details.PrintToolbar = null;
          }
        }

        // When stopping, continue returns to the loop test, which then exits.
        if (stopRequested)
        {
          continue;
        }

        if (activeContext != null)
        {
          activeContext.Post(lastReason, null);
        }

        activeContext = null;
        busy = false;
      }

      // Shutdown: the queue is dropped, the progress handler detached, and the event given to
      // DisconnectIcon set.
      pending = null;
      tileRenderer.TileRenderingProgress -= new TileRenderingProgress(OnTileProgress);
      stoppedEvent.Set();
      owner = null;
    }

    private void OnTileProgress()
    {
    }

    /// <summary>
    /// Drops a request without posting anything when its first tile's OrderConnection or
    /// BatchBuildAction differs from the activity's GeneratePane or RemoveFunction. Otherwise the
    /// request is visible if any tile passes DeleteTemplate against the activity's ExtractOutline
    /// size. Visible requests get SaveXmlFile on each tile without EnableMenu; the others are
    /// posted to pathMap and return false.
    /// </summary>
    private bool PrepareTiles(SelectionInfo request, PdfDocumentView.ActivityInfo activity)
    {
      if (request.UpdateBitmap[0].OrderConnection != activity.GeneratePane)
      {
        return false;
      }

      if (request.UpdateBitmap[0].BatchBuildAction != activity.RemoveFunction)
      {
        return false;
      }

      bool visible = false;
      for (int i = 0; i < request.UpdateBitmap.Count; i++)
      {
        if (request.ViewFunction.DeleteTemplate(request.UpdateBitmap[i], activity.ExtractOutline.Width, activity.ExtractOutline.Height))
        {
          visible = true;
          break;
        }
      }

      if (visible)
      {
        double instance = activity.FindFunction;
        for (int i = 0; i < request.UpdateBitmap.Count; i++)
        {
          if (!request.UpdateBitmap[i].EnableMenu)
          {
            request.UpdateBitmap[i].SaveXmlFile((!request.ViewFunction.FormatDeployment), instance, ((DiskAttribute)request.ViewFunction.RegisterCondition.Logger));
          }
        }
      }

      if (!visible)
      {
        request.ProcessTeltanex.Post(pathMap, request);
      }

      return visible;
    }

    /// <summary>
    /// area is left, top, right and bottom, and width is also the row stride of pixels. Example:
    /// area 100, 200, 356, 456 gives width 256, and a tile at 164, 264 is copied from offset 64,
    /// 64. Tiles without EnableMenu get nothing copied, and every tile's ReplaceServer becomes the
    /// opposite of completed.
    /// </summary>
    private void UpdateTiles(int[] pixels, List<ConditionConverter> tiles, int[] area, bool completed)
    {
      int left = area[0];
      int top = area[1];
      int width = area[2] - area[0];
      foreach (ConditionConverter tile in tiles)
      {
        int tileX = tile.OpenPackage;
        int tileY = tile.IncreaseReference;
        if (tile.EnableMenu)
        {
          tile.SearchBuilder(pixels, tileX - left, tileY - top, width);
        }

        tile.ReplaceServer = (completed == false);
      }
    }
  }
}
