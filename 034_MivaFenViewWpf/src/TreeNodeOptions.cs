/*
 * Coordinates re-rendering of a page's nodes through a BoundingBoxCache and a FormEventArgs render
 * broker, whose callbacks it wires in the constructor. ConvertPageToRenderList rebuilds the node
 * map through the cache and collects the nodes that need drawing. It sends them as one
 * CachedPageRender job over their common bounding box. The broker's callbacks then hand finished
 * nodes to the page queue or back to the cache. Dispose stops the broker thread and waits for it
 * before disposing the cache.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen;

namespace MivaFen.View.Wpf
  {
  internal class TreeNodeOptions : IDisposable
    {
    private uint callCounter;
    private FormEventArgs conversionBroker;
    private int[] precRenderBitmap;
    private BoundingBoxCache boundingBoxCache;

    internal TreeNodeOptions(ContextStack view)
      {
      this.Document = view;
      this.boundingBoxCache = new BoundingBoxCache();
      this.conversionBroker = new FormEventArgs(this);
      // doneCallback follows copied pixels. endCallback follows jobs the broker rejected or whose
      // Worker has RemoveStream set. notDuplicatedCallback follows each drained batch.
      this.conversionBroker.doneCallback += this.ConversionBroker_RenderListImagesReady;
      this.conversionBroker.endCallback += this.ConversionBroker_RenderListReady;
      this.conversionBroker.notDuplicatedCallback += this.ConversionBroker_RenderListAnnotationImagesReady;
      this.callCounter = 0;
      }
    internal ContextStack Document
      {
      get;
      private set;
      }

    internal BoundingBoxCache BoundingBoxCache
      {
      get
        {
        return boundingBoxCache;
        }
      }

    internal IGraphicRendererFactory GraphicRendererFactory
      {
      get
        {
        return this.conversionBroker.GraphicRendererFactory;
        }
      set
        {
        this.conversionBroker.GraphicRendererFactory = value;
        }
      }

    internal bool IsBusy
      {
      get
        {
        return this.conversionBroker.IsBusy;
        }
      }

    internal Dictionary<long, SolutionStack> ConvertPageToRenderList(QueueSettings queueSettings,
      Dictionary<long, SolutionStack> oldCache,
      MemoryTable memoryTabl, int convertIndex, double pageScale, double devicePixelRatio)
      {
      Dictionary<long, SolutionStack> newCache = new Dictionary<long, SolutionStack>();
      List<SolutionStack> startNodes = new List<SolutionStack>();
      foreach (KeyValuePair<long, SolutionStack> entry in oldCache)
        {
        // Take either returns a matching cached node or flags the given node with ViewBookmark for
        // rendering.
        SolutionStack cacheItem = this.boundingBoxCache.Take(entry.Value);

        if (cacheItem.ViewBookmark == false)
          {
          // Nodes needing no render keep their old key; the rest are added under their own
          // SaveConfig.
          newCache.Add(entry.Key, cacheItem);
          }
        else
          {
          // Nodes for which SortImage returns true stay in the map but are not sent for rendering.
          if (memoryTabl.SortImage(entry.Value) == false)
            {
            startNodes.Add(cacheItem);
            cacheItem.CleanPath();
            memoryTabl.ConnectPath(cacheItem);
            }

          newCache.Add(cacheItem.SaveConfig, cacheItem);
          }
        }

      if (startNodes.Count > 0)
        {
        FormManager fv = queueSettings as FormManager;

        if (fv != null)
          {
          fv.TestCondition();
          }
        // Example: nodes at (10, 20) sized 30 × 40 and at (50, 5) sized 10 × 10 give the box [10,
        // 5, 60, 60].
        int[] bbox = this.FindBBOX(startNodes);
        IconInvoker worker = null;
        PdfRenderList renderList = null;
        CachedPageRender cacheItem;

        // A FormManager queue renders from its page's list. Any other queue is taken as a
        // Deployment and uses one annotation list, slot 2 * index + convertIndex.
        if (fv != null)
          {
          worker = this.Document.Document.CleanServer(this.Document.UISyncContext, fv.HideVector.Page);
          renderList = worker.FindVector;
          }
        else
          {
          Deployment visualPage = queueSettings as Deployment;
          PdfPage page = visualPage.OpenBitmap.VisualPage.Page;
          PdfAnnotation annotation = visualPage.OpenBitmap.Annotation;
          int index = page.Annotations.IndexOf(annotation);

          // SelectOutline requests HideSolution for this annotation once and is then reset.
          if (visualPage.OpenBitmap.SelectOutline == true)
            {
            worker = this.Document.Document.HideSolution(this.Document.UISyncContext, annotation);
            visualPage.OpenBitmap.SelectOutline = false;
            }
          else
            {
            worker = this.Document.Document.CleanServer(this.Document.UISyncContext, page);
            }
          renderList = worker.OpenAssistant[2 * index + convertIndex];
          }
        this.precRenderBitmap = this.ResizeRenderBrush(bbox);
        cacheItem = new CachedPageRender(this.Document.UISyncContext, queueSettings, startNodes, bbox, pageScale, devicePixelRatio, worker, renderList, this.precRenderBitmap);
        cacheItem.ConvertIndex = convertIndex;
        // Post-increment, so the first job gets id 0.
        cacheItem.NodeId = this.callCounter++;
        // The parameter set captures the view's current document id, zoom, DPI and client size;
        // the broker checks every queued job against the newest such set.
        this.conversionBroker.Convert(cacheItem, new PdfDocumentView.BuilderTree(this.Document.DocumentID, this.Document.ScaledZoom, this.Document.ScreenDpi, this.Document.AvailableClientSize));
        }
      return newCache;
      }

    private void ConversionBroker_RenderListReady(object state)
      {
      CachedPageRender cachedPageRender = (CachedPageRender)state;
      cachedPageRender.Queue.ExtractTeltanex(cachedPageRender.CahingCandidates, cachedPageRender.ConvertIndex);

      // AddRange skips nodes still flagged ShowForm or CheckMenu.
      this.boundingBoxCache.AddRange(cachedPageRender.CahingCandidates);

      cachedPageRender.ReleaseResources();
      }

    private void ConversionBroker_RenderListImagesReady(object state)
      {
      CachedPageRender cachedPageRender = (CachedPageRender)state;

      foreach (SolutionStack node in cachedPageRender.CahingCandidates)
        {
        // Clearing both flags makes the nodes cacheable again and no longer marked for rendering.
        node.ViewBookmark = false;
        node.ShowForm = false;
        }

      cachedPageRender.Queue.SaveConfig(cachedPageRender.CahingCandidates, true, cachedPageRender.ConvertIndex, this.Document.ExtraData);
      cachedPageRender.ReleaseResources();
      }

    private void ConversionBroker_RenderListAnnotationImagesReady(object state)
      {
      // Posted with null state once per drained batch of broker jobs.
      this.Document.RenderingRequestsCompleted();
      }

    internal void InvalidateRenderTile(int pageIndex)
      {
      this.boundingBoxCache.InvalidatePage(pageIndex);
      }

    internal void ClearCache()
      {
      this.conversionBroker.BeginInvoke();
      this.boundingBoxCache.Clear();
      }

    public void Dispose()
      {
      ManualResetEventSlim manualResetEventSlim;
      manualResetEventSlim = new ManualResetEventSlim(false);
      this.conversionBroker.Stop(manualResetEventSlim);
      // Blocks until the broker's thread leaves its loop and sets the event.
      manualResetEventSlim.Wait();
      manualResetEventSlim.Dispose();
      this.conversionBroker.doneCallback -= this.ConversionBroker_RenderListImagesReady;
      this.conversionBroker.endCallback -= this.ConversionBroker_RenderListReady;
      this.conversionBroker = null;
      this.boundingBoxCache.Dispose();
      }

    private int[] FindBBOX(List<SolutionStack> nodes)
      {
      // An empty list would yield [MaxValue, MaxValue, MinValue, MinValue]; the only caller passes
      // a non-empty list.
      int mX = int.MaxValue;
      int mY = int.MaxValue;
      int MX = int.MinValue;
      int MY = int.MinValue;

      foreach (SolutionStack node in nodes)
        {
        if (node.CloneXmlFile < mX)
          {
          mX = node.CloneXmlFile;
          }

        if (node.ExitDevice < mY)
          {
          mY = node.ExitDevice;
          }

        if (node.CloneXmlFile + node.PublishDomain > MX)
          {
          MX = node.CloneXmlFile + node.PublishDomain;
          }

        if (node.ExitDevice + node.ReduceComponent > MY)
          {
          MY = node.ExitDevice + node.ReduceComponent;
          }
        }
      return new int[] { mX, mY, MX, MY };
      }

    internal int[] ResizeRenderBrush(int[] bbox)
      {
      int bboxWidth = bbox[2] - bbox[0];
      int bboxHeight = bbox[3] - bbox[1];

      // The buffer only grows and is reused across jobs. Example: a 100 × 50 box needs 5000 ints;
      // when the buffer is smaller, 356 × 306 = 108936 ints are allocated, leaving room for later,
      // slightly larger boxes.
      if (this.precRenderBitmap == null || this.precRenderBitmap.Length < bboxWidth * bboxHeight)
        {
        this.precRenderBitmap = new int[(bboxWidth + 256) * (bboxHeight + 256)];
        }

      return this.precRenderBitmap;
      }
    }
  }
