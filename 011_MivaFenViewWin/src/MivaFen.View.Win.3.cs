/*
 * Runs page rendering on one background thread fed by a concurrent queue and a semaphore.
 * SaveToolbox enqueues a ReferenceSettings request and releases the semaphore. The worker loop
 * drains the queue, checks each request against the current view, renders it into the request's
 * pixel array and posts the outcome through the request's SynchronizationContext. Three callback
 * fields, read when posting, carry the outcome: generatorCollection for a finished render,
 * lastReason for a rejected one, and nextSyncObject once the queue is empty. The busy flag stays
 * set from enqueue until the drained queue is reported. ToggleRegistry ends the loop, and the
 * given event is set after cleanup.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View;
using MivaFen.View.Layouts;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Win;

namespace MivaFen.View.Win {
    internal class DomainSettings
    {
      private FunctionSet owner;
      private Thread renderThread;
      private ConcurrentQueue<ReferenceSettings> requests;
      private PdfRendererSettings rendererSettings;
      private volatile bool stopRequested;
      private IGraphicRendererFactory rendererFactory;
      private PdfTileRenderer tileRenderer;
      private ManualResetEventSlim stoppedEvent;
      private SemaphoreSlim signal;
      private int pendingPage;
      private int pendingPartition;
      private PdfDocumentView.DriveProvider viewState;
      internal SendOrPostCallback generatorCollection;
      internal SendOrPostCallback nextSyncObject;
      internal SendOrPostCallback lastReason;
      private bool busy;

      /// <summary>
      /// Changing the factory updates the tile renderer at once if it exists. The tile renderer is
      /// created on the worker thread, so until then only the factory is stored.
      /// </summary>
      internal IGraphicRendererFactory GenerateDeployment
      {
        get
        {
          return this.rendererFactory;
        }
        set
        {
          this.rendererFactory = value;
          if (this.tileRenderer == null)
            return;
          if (this.rendererFactory != null)
            this.tileRenderer.GraphicRenderer = this.rendererFactory.CreateRenderer();
          else
            this.tileRenderer.GraphicRenderer = (IGraphicRenderer) null;
        }
      }

      internal bool IncreaseSymbol
      {
        get
        {
          return this.busy;
        }
      }

      internal DomainSettings(FunctionSet owner)
      {
        this.owner = owner;
        this.requests = new ConcurrentQueue<ReferenceSettings>();
        this.rendererSettings = new PdfRendererSettings();
        this.signal = new SemaphoreSlim(0);
        // The worker starts in the constructor, so the instance accepts requests as soon as it
        // exists. As a background thread it does not keep the process alive.
        this.renderThread = new Thread(new ThreadStart(this.UnregisterEmulator));
        this.renderThread.IsBackground = true;
        this.renderThread.Name = "2c107UPdtOvaIug10V4KnjK2KXu9C(i0x80KD+YOgHB5V*l#zJNtjkqQ^$<^1So2&+xD_{Wrb]B@_X]X.=5;";
        this.renderThread.Start();
      }

      /// <summary>
      /// Runs on the caller's thread. request.InsertDisk must hold at least one item, because both
      /// this method and the worker read element 0. viewState is a single shared slot, so the
      /// worker checks each queued request against the view stored most recently, which may come
      /// from a later call.
      /// </summary>
      internal void SaveToolbox(ReferenceSettings request, PdfDocumentView.DriveProvider view)
      {
        this.viewState = view;
        this.pendingPage = request.InsertDisk[0].TestPage;
        this.pendingPartition = request.InsertDisk[0].AllocatePartition;
        this.requests.Enqueue(request);
        this.busy = true;
        // One release per request. The worker drains the whole queue on each wake-up, so extra
        // releases only cause empty passes.
        int num = (int) this.signal.Release();
      }

      internal void EditDialog()
      {
      }

      /// <summary>
      /// Releasing the semaphore wakes the worker even when the queue is empty, so it can see
      /// stopRequested.
      /// </summary>
      internal void ToggleRegistry(ManualResetEventSlim stoppedEvent)
      {
        this.stoppedEvent = stoppedEvent;
        this.stopRequested = true;
        int num = (int) this.signal.Release();
      }

      /// <summary>
      /// Worker thread body; all use of tileRenderer happens here.
      /// </summary>
      internal void UnregisterEmulator()
      {
        this.tileRenderer = new PdfTileRenderer(0, 1);
        this.tileRenderer.TileRenderingProgress += new TileRenderingProgress(this.CloseMemory);
        this.tileRenderer.RenderNodeProvider = (PdfRenderNode.PdfRenderNodeProvider) new PdfRenderNode.PdfRenderNodeViewerProvider();
        SynchronizationContext synchronizationContext = (SynchronizationContext) null;
        while (!this.stopRequested)
        {
          this.signal.Wait();
          ReferenceSettings request;
          // Checking stopRequested for each item ends a long queue early. Requests still queued
          // are dropped when the queue field is nulled after the loop.
          while (this.requests.TryDequeue(out request) && !this.stopRequested)
          {
            synchronizationContext = request.ClearStub;
            PdfDocumentView.DriveProvider view = this.viewState;
            if (this.ClearToolbox(request, view))
            {
              ToolbarEditor editor = request.BatchBuildWindow;
              // The editor's ReplaceWindow flag selects between the two background values.
              this.rendererSettings.BackgroundColor = editor.ReplaceWindow ? -1 : 16777215;
              try
              {
                // The viewport is read as left, top, right, bottom. For {100, 50, 612, 434}, it
                // passes 100 and 50 with a width of 512 and a height of 384.
                this.tileRenderer.RenderTile(-1, request.SaveToolbox, new BoundingBox(editor.ListCondition, editor.AttachCondition, editor.ListCondition + editor.HideXmlFile, editor.AttachCondition + editor.RegisterPage), editor.FindActivity, editor.CheckView, request.ViewVector[0], request.ViewVector[1], request.ViewVector[2] - request.ViewVector[0], request.ViewVector[3] - request.ViewVector[1], request.UnregisterEmulator, request.CloseMemory, request.IncreaseSymbol, this.rendererSettings);
              }
              catch
              {
              }
              // When the site's RemoveContext is false, the pixels are copied into the items and
              // the request is posted as finished. Otherwise it is posted through lastReason
              // without copying. An exception from RenderTile is caught above, so the request is
              // still posted and the renderer reset.
              if (!request.GenerateDeployment.RemoveContext)
              {
                this.ExitContext(request.SaveToolbox, request.InsertDisk, request.ViewVector, true);
                synchronizationContext.Post(this.generatorCollection, (object) request);
              }
              else
                synchronizationContext.Post(this.lastReason, (object) request);
              // Resetting the renderer and nulling the render list and site clear per-request
              // state before the next request uses the same renderer.
              this.tileRenderer.Reset();
              request.IncreaseSymbol = (PdfRenderList) null;
              request.GenerateDeployment = (MethodSite) null;
            }
          }
          // Runs only after a full drain. The context of the last request handled gets the
          // queue-empty callback and busy clears. When stopping, this step is skipped.
          if (!this.stopRequested)
          {
            if (synchronizationContext != null)
              synchronizationContext.Post(this.nextSyncObject, (object) null);
            synchronizationContext = (SynchronizationContext) null;
            this.busy = false;
          }
        }
        // Cleanup after the loop. stoppedEvent is set only by ToggleRegistry, the only place that
        // also sets stopRequested.
        this.requests = (ConcurrentQueue<ReferenceSettings>) null;
        this.tileRenderer.TileRenderingProgress -= new TileRenderingProgress(this.CloseMemory);
        this.stoppedEvent.Set();
        this.owner = (FunctionSet) null;
      }

      private void CloseMemory()
      {
      }

      /// <summary>
      /// Returns false and posts lastReason if the first item's page or partition no longer matches
      /// the view, or if no item overlaps an area of the view's RemoveContext size. Otherwise it
      /// prepares every item not yet marked SplitDrive, using the view's scale and the editor's
      /// logger.
      /// </summary>
      private bool ClearToolbox(ReferenceSettings request, PdfDocumentView.DriveProvider view)
      {
        if (request.InsertDisk[0].TestPage != view.FormatReference || request.InsertDisk[0].AllocatePartition != view.UnregisterPartition)
        {
          request.ClearStub.Post(this.lastReason, (object) request);
          return false;
        }
        bool flag = false;
        for (int index = 0; index < request.InsertDisk.Count; ++index)
        {
          if (request.BatchBuildWindow.OrderResource(request.InsertDisk[index], view.RemoveContext.Width, view.RemoveContext.Height))
          {
            flag = true;
            break;
          }
        }
        if (flag)
        {
          double scale = (double) view.RebuildXmlFile;
          for (int index = 0; index < request.InsertDisk.Count; ++index)
          {
            if (!request.InsertDisk[index].SplitDrive)
              request.InsertDisk[index].RegisterComponent(!request.BatchBuildWindow.ReplaceWindow, scale, (ConnectionQueue) request.BatchBuildWindow.UnregisterSelection.Logger);
          }
        }
        else
          request.ClearStub.Post(this.lastReason, (object) request);
        return flag;
      }

      /// <summary>
      /// Copies rendered pixels into each item marked SplitDrive, offset by the item's position
      /// relative to the viewport's top-left corner, with the viewport width as row length. An item
      /// at (356, 178) in a viewport starting at (100, 50) reads from (256, 128). Every item's
      /// UpdateFunction is set to the opposite of completed.
      /// </summary>
      private void ExitContext(int[] pixels, List<ConditionList> items, int[] viewport, bool completed)
      {
        int left = viewport[0];
        int top = viewport[1];
        int width = viewport[2] - viewport[0];
        foreach (ConditionList conditionList in items)
        {
          int searchDisk = conditionList.SearchDisk;
          int deployEmulator = conditionList.DeployEmulator;
          if (conditionList.SplitDrive)
          {
            conditionList.ConnectVector(pixels, (double) (searchDisk - left), (double) (deployEmulator - top), (double) width);
          }
          conditionList.UpdateFunction = !completed;
        }
      }
    }
}
