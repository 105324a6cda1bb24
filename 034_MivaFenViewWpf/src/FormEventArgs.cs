/*
 * Runs one background thread that rasterizes queued CachedPageRender jobs and reports back through
 * each job's SynchronizationContext. Convert records the newest parameter set, enqueues the job
 * and releases a semaphore. The thread then drains the queue and checks each job against that
 * newest set. It renders accepted jobs with PdfTileRenderer and posts doneCallback or endCallback
 * per job, plus notDuplicatedCallback once per drained batch. Stop sets the shutdown flag and
 * wakes the thread, which then signals the event it was given.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
  {
  internal class FormEventArgs
    {
    private TreeNodeOptions provider;
    private Thread worker;
    private ConcurrentQueue<CachedPageRender> jobQueue;
    private PdfRendererSettings renderer;
    private volatile bool shutdown;
    private IGraphicRendererFactory graphicRendererFactory;
    private PdfTileRenderer tileRenderer;
    private ManualResetEventSlim manualResetEventSlim;
    private SemaphoreSlim renderingSemaphoreSlim;
    private int currentRenderSettings;
    private int currentRenderSettingsSecondary;
    /// <summary>
    /// Overwritten by each Convert and read when a job is dequeued, so every queued job is checked
    /// against the latest parameters rather than those of its own call.
    /// </summary>
    private PdfDocumentView.BuilderTree renderSettings;
    internal System.Threading.SendOrPostCallback doneCallback;
    internal System.Threading.SendOrPostCallback notDuplicatedCallback;
    internal System.Threading.SendOrPostCallback endCallback;
    private bool RasterThreadBusy;
    internal FormEventArgs(TreeNodeOptions provider)
      {
      this.provider = provider;
      this.jobQueue = new ConcurrentQueue<CachedPageRender>();
      this.renderer = new PdfRendererSettings();
      this.renderingSemaphoreSlim = new SemaphoreSlim(0);
      // The thread starts at construction, possibly before any renderer factory is set;
      // WorkerThreadFunc reads the factory once at start.
      this.worker = new Thread(this.WorkerThreadFunc);
      this.worker.IsBackground = true;
      this.worker.Name = "Pages Rendering";
      this.worker.Start();
      }

    internal IGraphicRendererFactory GraphicRendererFactory
      {
      get
        {
        return this.graphicRendererFactory;
        }
      set
        {
        this.graphicRendererFactory = value;

        // Once the worker has created its tile renderer, a new factory takes effect immediately;
        // before that, the worker picks it up when it starts.
        if (this.tileRenderer != null)
          {
          if (this.graphicRendererFactory != null)
            {
            this.tileRenderer.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();
            }
          else
            {
            this.tileRenderer.GraphicRenderer = null;
            }
          }
        }
      }

    internal bool IsBusy
      {
      get
        {
        return this.RasterThreadBusy;
        }
      }

    internal void Convert(CachedPageRender renderSettings,
      PdfDocumentView.BuilderTree parameterSet)
      {
      this.renderSettings = parameterSet;
      this.currentRenderSettings = renderSettings.CahingCandidates[0].SearchToolbox;
      this.currentRenderSettingsSecondary = renderSettings.CahingCandidates[0].AttachBuilder;

      this.jobQueue.Enqueue(renderSettings);
      // Cleared by the worker only after it has drained the queue without being shut down.
      this.RasterThreadBusy = true;
      this.renderingSemaphoreSlim.Release();
      }

    internal void BeginInvoke()
      {
      }

    internal void Stop(ManualResetEventSlim manualResetEventSlim)
      {
      // The event is stored before the shutdown flag is set and the semaphore released, so the
      // worker has it when it leaves its loop.
      this.manualResetEventSlim = manualResetEventSlim;
      this.shutdown = true;
      this.renderingSemaphoreSlim.Release();
      }

    internal void WorkerThreadFunc()
      {
      this.tileRenderer = new PdfTileRenderer(0, 1);
      IGraphicRendererFactory factory = this.graphicRendererFactory;
      if (factory != null)
        {
        this.tileRenderer.GraphicRenderer = factory.CreateRenderer();
        }
      this.tileRenderer.TileRenderingProgress += ShowProgressBar;
      this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
      SynchronizationContext currentContext = null;

      while (this.shutdown == false)
        {
        this.renderingSemaphoreSlim.Wait();

        while (true)
          {
          CachedPageRender rasterQueueData;
          if (this.jobQueue.TryDequeue(out rasterQueueData) && this.shutdown == false)
            {
            currentContext = rasterQueueData.Context;
            PdfDocumentView.BuilderTree renderParametersSets = this.renderSettings;
            if (CheckAssignOperation(rasterQueueData, renderParametersSets) == true)
              {
              QueueSettings currentPageInfo = rasterQueueData.Queue;
              this.renderer.BackgroundColor = currentPageInfo.RebuildCommand ? -1 : 0x00FFFFFF;

              try
                {
                // The page box runs from (LoadDialog, BatchBuildAssistant) to those values plus
                // QuoteBitmap and ToggleGroup. A render area of [100, 50, 300, 150] gives origin
                // (100, 50) and size 200 × 100. Any exception is caught and ignored, so the job
                // still reaches the post step.
                this.tileRenderer.RenderTile(-1,
                  rasterQueueData.RenderBuffer,
                  new MivaFen.Rendering.Core.BoundingBox(currentPageInfo.LoadDialog,
                  currentPageInfo.BatchBuildAssistant,
                  currentPageInfo.LoadDialog + currentPageInfo.QuoteBitmap,
                  currentPageInfo.BatchBuildAssistant + currentPageInfo.ToggleGroup
                  ),
                  currentPageInfo.ReduceDirectory,
                  currentPageInfo.DisableGroup,
                  rasterQueueData.RenderArea[0],
                  rasterQueueData.RenderArea[1],
                  rasterQueueData.RenderArea[2] - rasterQueueData.RenderArea[0],
                  rasterQueueData.RenderArea[3] - rasterQueueData.RenderArea[1],
                  rasterQueueData.PageScale,
                  rasterQueueData.ResolutionScaleFactor,
                  rasterQueueData.FullRenderList,
                  this.renderer);
                }
              catch
                {
                }

              // When the job's Worker has RemoveStream set, no pixels are copied and the job goes
              // to endCallback instead of doneCallback.
              if (rasterQueueData.Worker.RemoveStream == false)
                {
                ProcessTeltanex(rasterQueueData.RenderBuffer,
                rasterQueueData.CahingCandidates,
                rasterQueueData.RenderArea,
                true);
                currentContext.Post(doneCallback, rasterQueueData);
                }
              else
                {
                currentContext.Post(endCallback, rasterQueueData);
                }

              this.tileRenderer.Reset();
              rasterQueueData.FullRenderList = null;
              rasterQueueData.Worker = null;
              }
            }
          else
            {
            break;
            }
          }

        if (this.shutdown == false)
          {
          // Posted once per wake-up that handled at least one job; currentContext stays null when
          // none was dequeued.
          if (currentContext != null) currentContext.Post(notDuplicatedCallback, null);
          currentContext = null;
          this.RasterThreadBusy = false;
          }
        }

      // Reached only after Stop; the event passed to Stop is set near the end, so a waiting caller
      // resumes once the renderer is unhooked.
      this.jobQueue = null;
      this.tileRenderer.TileRenderingProgress -= ShowProgressBar;

      this.manualResetEventSlim.Set();
      this.provider = null;
      }

    private void ShowProgressBar()
      {
      }

    private bool CheckAssignOperation(CachedPageRender rasterQueueData, PdfDocumentView.BuilderTree renderParameters)
      {
      // A job whose first candidate's SearchToolbox or AttachBuilder differs from the newest
      // parameter set is dropped without any callback.
      if (rasterQueueData.CahingCandidates[0].SearchToolbox != renderParameters.FindVector)
        return false;

      if (rasterQueueData.CahingCandidates[0].AttachBuilder != renderParameters.OpenAssistant)
        return false;

      bool dimensionsMatch = false;
      int index = 0;

      while (index < rasterQueueData.CahingCandidates.Count)
        {
        // Width and height are truncated to int; one candidate passing CloneXmlFile is enough to
        // accept the whole job.
        if (rasterQueueData.Queue.CloneXmlFile(rasterQueueData.CahingCandidates[index], (int)renderParameters.RemoveStream.Width, (int)renderParameters.RemoveStream.Height))
          {
          dimensionsMatch = true;
          break;
          }

        index++;
        }

      if (dimensionsMatch)
        {
        double scaleFactor = renderParameters.RegisterSymbol;
        for (int candidateIndex = 0; candidateIndex < rasterQueueData.CahingCandidates.Count; candidateIndex++)
          {
          // Only candidates with EditSolution false get ClearPane, with the page's RebuildCommand
          // inverted and the set's RegisterSymbol as scale.
          if (rasterQueueData.CahingCandidates[candidateIndex].EditSolution == false)
            {
            rasterQueueData.CahingCandidates[candidateIndex].ClearPane(
              !rasterQueueData.Queue.RebuildCommand,
            scaleFactor,
            (PathSettings)rasterQueueData.Queue.CloseSymbol.Logger);
            }
          }
        }
      else
        {
        // A rejected job still returns its candidates to the UI through endCallback.
        rasterQueueData.Context.Post(this.endCallback, rasterQueueData);
        }

      return dimensionsMatch;
      }

    private void ProcessTeltanex(int[] renderBuffer, List<SolutionStack> blocks, int[] renderArea, bool isReady)
      {
      int shiftX = renderArea[0];
      int shiftY = renderArea[1];
      // Width is the row stride of the render buffer. Example: area [100, 50, 300, 150] and a
      // block at (120, 60) give offset (20, 10) and stride 200.
      int width = renderArea[2] - renderArea[0];

      foreach (SolutionStack block in blocks)
        {
        int xMin = block.CloneXmlFile;
        int yMin = block.ExitDevice;

        if (block.EditSolution)
          {
          block.UnregisterStore(renderBuffer, xMin - shiftX, yMin - shiftY, width);
          }

        // The only call passes isReady true, so every block ends with ViewBookmark false.
        block.ViewBookmark = !isReady;
        }
      }
    }
  }
