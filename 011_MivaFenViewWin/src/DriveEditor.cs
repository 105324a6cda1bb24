/*
 * Runs a single background thread that drains a queue of render requests. ChangePlugin enqueues a
 * request and releases a semaphore. The thread waits on it and checks each request against the
 * latest view snapshot. It renders into the request's pixel array with a PdfTileRenderer created
 * on that thread, copies pixels into the tiles, and posts completion or cancellation through the
 * request's synchronization context. After each drained batch it posts an idle notice and clears
 * the busy flag. DisposeSymbol sets a stop flag, wakes the thread, and supplies the event the
 * thread sets on exit.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Win
{
  internal class DriveEditor
  {
    private AssemblyQueue owner;
    private Thread workerThread;
    private ConcurrentQueue<DirectoryCollection> requests;
    private PdfRendererSettings rendererSettings;
    /// <summary>
    /// Volatile so the worker thread sees a stop requested from another thread.
    /// </summary>
    private volatile bool stopRequested;
    private Rendering.Core.IGraphicRendererFactory graphicRendererFactory;
    private PdfTileRenderer tileRenderer;
    private ManualResetEventSlim stoppedEvent;
    /// <summary>
    /// Each Release wakes one Wait. Every wake drains the whole queue, so extra releases only cause
    /// empty passes.
    /// </summary>
    private SemaphoreSlim requestSignal;
    private int requestedDocumentId;
    private int requestedZoom;
    /// <summary>
    /// Latest snapshot only; each enqueue overwrites it, so queued requests are checked against the
    /// newest view.
    /// </summary>
    private PdfDocumentView.WindowCollection viewState;
    internal SendOrPostCallback renderCompleted;
    internal SendOrPostCallback renderIdle;
    internal SendOrPostCallback renderCanceled;
    private bool busy;

    internal DriveEditor(AssemblyQueue owner)
    {
      this.owner = owner;
      this.requests = new ConcurrentQueue<DirectoryCollection>();
      this.rendererSettings = new PdfRendererSettings();
      this.requestSignal = new SemaphoreSlim(0);
      // A background thread does not keep the process alive.
      this.workerThread = new Thread(new ThreadStart(this.UpdateTemplate));
      this.workerThread.IsBackground = true;
      this.workerThread.Name = DatabaseDesigner.ConnectActivity(372);
      this.workerThread.Start();
    }

    internal Rendering.Core.IGraphicRendererFactory IncreaseSelection
    {
      get
      {
        return this.graphicRendererFactory;
      }
      set
      {
        this.graphicRendererFactory = value;
        if (this.tileRenderer == null)
          return;
        if (this.graphicRendererFactory != null)
          this.tileRenderer.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();
        else
          this.tileRenderer.GraphicRenderer = (Rendering.Core.IGraphicRenderer) null;
      }
    }

    internal bool ConnectMemory
    {
      get
      {
        return this.busy;
      }
    }

    /// <summary>
    /// Enqueues before setting busy and signaling, so the woken thread finds the request.
    /// </summary>
    internal void ChangePlugin(DirectoryCollection request, PdfDocumentView.WindowCollection viewState)
    {
      this.viewState = viewState;
      this.requestedDocumentId = request.IncreaseSelection[0].SortSolution;
      this.requestedZoom = request.IncreaseSelection[0].SortControl;
      this.requests.Enqueue(request);
      this.busy = true;
      int int32 = this.requestSignal.Release();
    }

    internal void EditDatabase()
    {
    }

    /// <summary>
    /// The event is stored before the volatile flag is written, so the worker sees the event when
    /// it observes the flag.
    /// </summary>
    internal void DisposeSymbol(ManualResetEventSlim stopped)
    {
      this.stoppedEvent = stopped;
      this.stopRequested = true;
      int int32 = this.requestSignal.Release();
    }

    /// <summary>
    /// Thread body. The tile renderer is created here, so only this thread uses it.
    /// </summary>
    internal void UpdateTemplate()
    {
      this.tileRenderer = new PdfTileRenderer(0, 1);
      PdfTileRenderer pdfTileRenderer = this.tileRenderer;
      pdfTileRenderer.TileRenderingProgress = (TileRenderingProgress) Delegate.Combine((Delegate) pdfTileRenderer.TileRenderingProgress, (Delegate) new TileRenderingProgress(this.OnTileRenderingProgress));
      this.tileRenderer.RenderNodeProvider = (PdfRenderNode.PdfRenderNodeProvider) new PdfRenderNode.PdfRenderNodeViewerProvider();
      SynchronizationContext syncContext = (SynchronizationContext) null;
      while (!this.stopRequested)
      {
        this.requestSignal.Wait();
        DirectoryCollection result;
        while (this.requests.TryDequeue(out result))
        {
          // Once stop is requested, any requests still queued are dropped without a callback.
          if (this.stopRequested)
            break;
          // Remembered so the idle notice can be posted after the batch, even if this request is
          // canceled.
          syncContext = result.OrderEditor;
          PdfDocumentView.WindowCollection scaledSize = this.viewState;
          if (this.PrepareRequest(result, scaledSize))
          {
            EditorTable allocatePartition = result.AllocatePartition;
            // AllocateEmulator picks -1 (all bits set); otherwise 16777215 (low 24 bits set, top
            // byte zero).
            this.rendererSettings.BackgroundColor = !allocatePartition.AllocateEmulator ? 16777215 : -1;
            try
            {
              // The origin comes from bounds[0] and bounds[1], and width and height come from the
              // differences; bounds {0,0,512,256} render a 512 by 256 area. Exceptions are
              // swallowed so the request still gets a callback.
              this.tileRenderer.RenderTile(-1, result.UpdateTemplate, new Rendering.Core.BoundingBox(allocatePartition.ToggleStream, allocatePartition.SplitCommand, allocatePartition.ToggleStream + allocatePartition.OpenStore, allocatePartition.SplitCommand + allocatePartition.ToggleOptions), allocatePartition.DeployEmulator, allocatePartition.DeleteOptions, result.ChangePlugin[0], result.ChangePlugin[1], result.ChangePlugin[2] - result.ChangePlugin[0], result.ChangePlugin[3] - result.ChangePlugin[1], result.RegisterGroup, result.PrintToolbar, result.DisposeSymbol, this.rendererSettings);
            }
            catch
            {
            }
            // If the context reports FindTemplate, the tiles are not filled and the request is
            // reported as canceled.
            if (!result.EditDatabase.FindTemplate)
            {
              this.CopyTiles(result.UpdateTemplate, result.IncreaseSelection, result.ChangePlugin, true);
              syncContext.Post(this.renderCompleted, (object) result);
            }
            else
              syncContext.Post(this.renderCanceled, (object) result);
            // Resets the renderer and drops the heavy references before the next request.
            this.tileRenderer.Reset();
            result.DisposeSymbol = (Rendering.PdfRenderList) null;
            result.EditDatabase = (DeviceDictionary) null;
            result = (DirectoryCollection) null;
          }
        }
        // Idle is posted only if the batch took at least one request, and never while stopping.
        if (!this.stopRequested)
        {
          if (syncContext != null)
          {
            syncContext.Post(this.renderIdle, (object) null);
            syncContext = (SynchronizationContext) null;
          }
          this.busy = false;
        }
      }
      // After the loop, setting the event releases AssemblyQueue.Dispose from its Wait.
      this.requests = (ConcurrentQueue<DirectoryCollection>) null;
      pdfTileRenderer = this.tileRenderer;
      pdfTileRenderer.TileRenderingProgress = (TileRenderingProgress) Delegate.Remove((Delegate) pdfTileRenderer.TileRenderingProgress, (Delegate) new TileRenderingProgress(this.OnTileRenderingProgress));
      this.stoppedEvent.Set();
      this.owner = (AssemblyQueue) null;
    }

    private void OnTileRenderingProgress()
    {
      int num = this.stopRequested ? 1 : 0;
    }

    /// <summary>
    /// Succeeds only when the tile list is non-empty and the first tile's SortSolution and
    /// SortControl match the snapshot's SelectSolution and DisconnectMemory. The view must also
    /// accept at least one tile for the snapshot's size. Tiles without ToggleAssistant then get
    /// AllocateAssistant. On failure this method posts renderCanceled itself, so the caller posts
    /// nothing further for that request.
    /// </summary>
    private bool PrepareRequest(DirectoryCollection request, PdfDocumentView.WindowCollection viewState)
    {
      bool flag = false;
      if (request.IncreaseSelection.Count > 0)
      {
        if (request.IncreaseSelection[0].SortSolution != viewState.SelectSolution)
          return false;
        if ((long) request.IncreaseSelection[0].SortControl != viewState.DisconnectMemory)
          return false;
        for (int index = 0; index < request.IncreaseSelection.Count; ++index)
        {
          if (request.AllocatePartition.DisableSelection(request.IncreaseSelection[index], viewState.FindTemplate.Width, viewState.FindTemplate.Height))
          {
            flag = true;
            break;
          }
        }
      }
      if (flag)
      {
        double generateToolbar = viewState.GenerateToolbar;
        for (int index = 0; index < request.IncreaseSelection.Count; ++index)
        {
          if (!request.IncreaseSelection[index].ToggleAssistant)
            request.IncreaseSelection[index].AllocateAssistant(!request.AllocatePartition.AllocateEmulator, generateToolbar, request.DisconnectFile);
        }
      }
      else
        request.OrderEditor.Post(this.renderCanceled, (object) request);
      return flag;
    }

    /// <summary>
    /// Each tile with ToggleAssistant takes its area from the shared pixels at its offset from the
    /// bounds origin, given the batch width. For example, a tile at ReplaceStream 256 in bounds
    /// starting at 0 reads from column 256 of a 512-wide block. Every tile then gets
    /// GenerateSelection = !completed.
    /// </summary>
    private void CopyTiles(int[] pixels, List<SymbolFactory> tiles, int[] bounds, bool completed)
    {
      int num1 = bounds[0];
      int num2 = bounds[1];
      int num3 = bounds[2] - bounds[0];
      int num4 = bounds[3] - bounds[1];
      using (List<SymbolFactory>.Enumerator enumerator = tiles.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SymbolFactory current = enumerator.Current;
          int replaceStream = current.ReplaceStream;
          int enableTemplate = current.EnableTemplate;
          int disconnectPartition = current.DisconnectPartition;
          int loadOptions = current.LoadOptions;
          if (current.ToggleAssistant)
          {
            current.SelectToolbar(pixels, replaceStream - num1, enableTemplate - num2, num3);
          }
          current.GenerateSelection = !completed;
        }
      }
    }
  }
}
