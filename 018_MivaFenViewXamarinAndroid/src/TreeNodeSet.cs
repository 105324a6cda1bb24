/*
 * Coordinates tile rendering for the view. It serves tiles from the tile cache, starts at most one
 * thread-pool render job per tile key, and collects finished jobs. Completion callbacks come back
 * through the view's synchronization context; they store successful tiles in the cache and hand
 * them to the view. Jobs are cancelled when their tiles leave the visible set, when their page is
 * stopped, or all at once. A cancelled job stays registered until its callback removes it.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

  internal class TreeNodeSet
  {
    PdfCoreView view;
    MenuScope tileCache;
    Dictionary<int, ProjectDictionary> renderJobs;
    IGraphicRendererFactory rendererFactory;

    internal TreeNodeSet(PdfCoreView view)
    {
      this.view = view;
      this.tileCache = new MenuScope();
      renderJobs = new Dictionary<int,ProjectDictionary>();
    }

    internal MenuScope ProcessVector
    {
      get { return tileCache; }
    }

    internal IGraphicRendererFactory RemoveVector
    {
      get { return rendererFactory; }
      set { rendererFactory = value; }
    }

    /// <summary>
    /// Jobs are only flagged here; the dictionary is not changed while it is being enumerated.
    /// </summary>
    internal void ViewServer(Dictionary<int, GroupScope> visibleTiles)
    {
      foreach(KeyValuePair<int, ProjectDictionary> item in renderJobs)
      {
        if(!visibleTiles.ContainsKey(item.Key))
        {
          item.Value.ToggleDisk();
        }
      }
    }

    /// <summary>
    /// Defaults to starting a render and accepting any cached scale, so an outdated tile can still
    /// be shown while the current scale renders.
    /// </summary>
    internal GroupEventArgs SearchImage(GroupScope tile, double scale)
    {
      return SearchImage(tile, scale, true, true);
    }

    internal GroupEventArgs SearchImage(GroupScope tile, double scale, bool startRendering, bool acceptAnyScale)
    {
      GroupEventArgs tileData = this.tileCache.ProcessVector(tile.RemoveDrive, scale, acceptAnyScale);
      if(startRendering)
      {
        // A render is needed when nothing is cached or the cached tile was drawn at a scale other
        // than the view's current one. No job starts while the document has no render list for the
        // page.
        if(tileData == null || tileData.pathCount != this.view.NavigateEditor)
        {
          PdfRenderList pageData = this.view.Document.ViewServer(this.view, tile.BatchBuildPane.keywordsSet.Page);
          if(pageData != null)
            OpenImage(tile, pageData);
        }
      }
      return tileData;
    }

    internal void OpenImage(GroupScope tile, PdfRenderList pageData)
    {
      double scale = this.view.NavigateEditor;

      // Looks up with acceptAnyScale set, so this check never evicts the cached tile it is about
      // to replace.
      GroupEventArgs tileData = this.tileCache.ProcessVector(tile.RemoveDrive, scale, true);
      if(tileData == null || tileData.pathCount != scale)
      {
        if(renderJobs.ContainsKey(tile.RemoveDrive))
        {
          ProjectDictionary job = renderJobs[tile.RemoveDrive];
          // A running job at the old scale is cancelled and dropped. A job at the current scale is
          // left alone, so repeated requests don't duplicate work.
          if(job.DisposeStub.pathCount != scale)
          {
            job.ToggleDisk();
            bool res = renderJobs.Remove(tile.RemoveDrive);
          }
        }

        if(!renderJobs.ContainsKey(tile.RemoveDrive))
        {
          // A non-null factory in slot 0 makes the tile swap red and blue when its bitmap is
          // built.
          Object[] uiContext = new Object[1] {rendererFactory};
          tileData = new GroupEventArgs(tile);
          tileData.OpenImage = new int[(tile.filterToken - tile.keywordsSet) * (tile.childReason - tile.dataList)];
          tileData.pathCount = scale;
          tileData.ViewServer(uiContext);
          // Resolution is scale times Dpi over 72, so scale 1 at 144 dpi passes 2.
          ProjectDictionary job = new ProjectDictionary(tileData, scale * this.view.Dpi / 72.0, this.view.UncheckComponent, this.view.SearchClient);
          if(rendererFactory != null)
            job.SortCommand = rendererFactory.CreateRenderer();
          renderJobs[tile.RemoveDrive] = job;
          // The callback is attached before queueing, so it is set by the time the job posts
          // completion.
          job.sessionDisposed += OnRenderJobCompleted;
          bool res = ThreadPool.QueueUserWorkItem(job.BatchBuildPane, pageData);
        }
      }
    }

    void OnRenderJobCompleted(Object state)
    {
      ProjectDictionary job = (ProjectDictionary)state;
      job.sessionDisposed -= OnRenderJobCompleted;
      ProjectDictionary current;
      bool res = false;
      // Removes the entry only if it still holds this job, so a newer job for the same tile stays
      // registered.
      if(renderJobs.TryGetValue(job.DisposeStub.previousReason.RemoveDrive, out current) && current == job)
        res = renderJobs.Remove(job.DisposeStub.previousReason.RemoveDrive);

      // Keeps results only from jobs that were not cancelled; cancelled results are disposed
      // instead of cached.
      if(!job.pathCount)
      {
        tileCache.ExitTreeNode(job.DisposeStub);
        this.view.ListTextFile(job.DisposeStub);
      }
      else
      {
        job.DisposeStub.SearchImage();
      }

      // The job drops its tile reference, because the tile now belongs to the cache or has been
      // discarded.
      job.DisposeStub = null;
      // Once no jobs remain, the view is notified and tiles at any other scale are pruned from the
      // cache.
      if(renderJobs.Count == 0)
      {
        this.view.FindVector();
        tileCache.SearchImage(this.view.NavigateEditor);
      }
    }

    /// <summary>
    /// Flags every job whose tile belongs to the given page, without removing any of them.
    /// </summary>
    internal void ExtractSelection(int pageIndex)
    {
      foreach(KeyValuePair<int, ProjectDictionary> item in renderJobs)
      {
        if(item.Value.DisposeStub.previousReason.GenerateDevice == pageIndex)
          {
            item.Value.ToggleDisk();
          }
      }
    }

    internal void DisposeStub()
    {
      foreach(KeyValuePair<int, ProjectDictionary> item in renderJobs)
      {
        item.Value.ToggleDisk();
      }
    }

    internal void SortCommand(GroupScope tile)
    {
      tileCache.RemoveVector(tile);
    }

    internal void SelectCondition()
    {
      tileCache.ViewServer();
    }
  }
}
