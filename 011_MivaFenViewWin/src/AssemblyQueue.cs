/*
 * Queues tile rendering for a page view. For each requested tile, it gets a cached, recycled or
 * fresh tile from the ProcessHelper cache and gathers the tiles that need new pixels. It computes
 * their common bounds and hands one DirectoryCollection request to the DriveEditor background
 * worker. The worker posts results back through the owner's synchronization context to
 * OnRenderCompleted, OnRenderCanceled or OnRenderIdle. These handlers clear the tile flags,
 * dispose tiles or return them to the cache, and notify the view. Every request gets the same
 * growable pixel array, and Dispose blocks until the worker thread has left its loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.View.Win
{
  internal class AssemblyQueue : IDisposable
  {
    /// <summary>
    /// Sequence number stamped on each request; the first request gets 0.
    /// </summary>
    private uint requestCounter;
    private Bookmark owner;
    private DriveEditor renderWorker;
    /// <summary>
    /// Pixel array shared by every request; IncreaseSelection grows it when needed and never
    /// shrinks it.
    /// </summary>
    private int[] pixelBuffer;
    private ProcessHelper tileCache;

    /// <summary>
    /// Creating the DriveEditor starts its worker thread at once, so the callbacks are attached
    /// right after construction.
    /// </summary>
    internal AssemblyQueue(Bookmark owner)
    {
      this.owner = owner;
      this.tileCache = new ProcessHelper();
      this.renderWorker = new DriveEditor(this);
      this.renderWorker.renderCompleted += new System.Threading.SendOrPostCallback(this.OnRenderCompleted);
      this.renderWorker.renderCanceled += new System.Threading.SendOrPostCallback(this.OnRenderCanceled);
      this.renderWorker.renderIdle += new System.Threading.SendOrPostCallback(this.OnRenderIdle);
      this.requestCounter = 0U;
    }

    internal Bookmark DisconnectMemory
    {
      get
      {
        return this.owner;
      }
    }

    internal ProcessHelper GenerateToolbar
    {
      get
      {
        return this.tileCache;
      }
    }

    /// <summary>
    /// Setting this swaps the worker's graphic renderer at once if its tile renderer already
    /// exists; otherwise only the factory is stored.
    /// </summary>
    internal Rendering.Core.IGraphicRendererFactory FindTemplate
    {
      get
      {
        return this.renderWorker.IncreaseSelection;
      }
      set
      {
        this.renderWorker.IncreaseSelection = value;
      }
    }

    /// <summary>
    /// True from the moment a request is queued until the worker has drained its queue.
    /// </summary>
    internal bool SelectDisk
    {
      get
      {
        return this.renderWorker.ConnectMemory;
      }
    }

    /// <summary>
    /// Builds the map the caller keeps. A tile that needs no redraw (GenerateSelection false) stays
    /// under its original key. A tile that needs one is stored under its RegisterGroup key. If
    /// tileSet does not already report it, that tile also joins the render batch, gets
    /// OrderTemplate, and is registered with tileSet. Dictionary.Add throws if two tiles resolve to
    /// the same key. A worker request is queued only when the batch is non-empty.
    /// </summary>
    internal Dictionary<long, SymbolFactory> FindComponent(EditorTable view, Dictionary<long, SymbolFactory> tiles, PathContext tileSet, int layerIndex, double scale, double resolution)
    {
      Dictionary<long, SymbolFactory> symbolFactoryDictionary = new Dictionary<long, SymbolFactory>();
      List<SymbolFactory> symbolFactoryList = new List<SymbolFactory>();
      using (Dictionary<long, SymbolFactory>.Enumerator enumerator = tiles.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<long, SymbolFactory> current = enumerator.Current;
          SymbolFactory symbolFactory = this.tileCache.SelectDisk(current.Value);
          if (!symbolFactory.GenerateSelection)
          {
            symbolFactoryDictionary.Add(current.Key, symbolFactory);
          }
          else
          {
            if (!tileSet.OrderDockingPane(current.Value))
            {
              symbolFactoryList.Add(symbolFactory);
              symbolFactory.OrderTemplate();
              tileSet.RegisterClient(symbolFactory);
            }
            symbolFactoryDictionary.Add(symbolFactory.RegisterGroup, symbolFactory);
          }
        }
      }
      if (symbolFactoryList.Count > 0)
      {
        // A DeviceDesigner view is told about the pending render before the request is built.
        DeviceDesigner deviceDesigner = view as DeviceDesigner;
        if (deviceDesigner != null)
          deviceDesigner.EnableGroup();
        int[] array = this.GetBounds(symbolFactoryList);
        DeviceDictionary ctx = (DeviceDictionary) null;
        Rendering.PdfRenderList pdfRenderList = (Rendering.PdfRenderList) null;
        // A DeviceDesigner view renders against its whole page. Any other view must be an
        // XmlFileSerializer, and its render list is picked from the annotation's context.
        if (deviceDesigner != null)
        {
          ctx = this.owner.Document.ChangePlugin(this.owner.UISyncContext, deviceDesigner.UpdatePane.Page);
          pdfRenderList = ctx.SelectSolution;
        }
        else
        {
          XmlFileSerializer xmlFileSerializer = view as XmlFileSerializer;
          PdfPage page = xmlFileSerializer.GenerateBuilder.VisualPage.Page;
          Annotations.PdfAnnotation annotation = xmlFileSerializer.GenerateBuilder.Annotation;
          int index = ((System.Collections.ObjectModel.Collection<Annotations.PdfAnnotation>) page.Annotations).IndexOf(annotation);
          // SortControl makes one call take the annotation-specific context and then resets, so
          // later requests use the page context.
          if (xmlFileSerializer.GenerateBuilder.SortControl)
          {
            ctx = this.owner.Document.EditDatabase(this.owner.UISyncContext, annotation);
            xmlFileSerializer.GenerateBuilder.SortControl = false;
          }
          else
            ctx = this.owner.Document.ChangePlugin(this.owner.UISyncContext, page);
          // Render lists come in pairs per annotation. For example, an annotation at index 3 with
          // layerIndex 1 uses entry 2*3+1 = 7.
          pdfRenderList = ctx.DisconnectMemory[2 * index + layerIndex];
        }
        int[] dest = this.IncreaseSelection(array);
        this.pixelBuffer = dest;
        DirectoryCollection data = new DirectoryCollection(this.owner.UISyncContext, view, symbolFactoryList, array, scale, resolution, ctx, pdfRenderList, dest);
        data.FindSolution = layerIndex;
        // Post-increment: the request carries the current value, then the counter advances.
        uint num = this.requestCounter;
        this.requestCounter = num + 1U;
        data.ConnectMemory = num;
        // The window snapshot (document id, zoom, dpi, client size) goes with the request. The
        // worker keeps only the latest snapshot and cancels any request whose first tile no longer
        // matches it.
        this.renderWorker.ChangePlugin(data, new PdfDocumentView.WindowCollection(this.owner.DocumentID, this.owner.ScaledZoom, this.owner.ScreenDpi, this.owner.AvailableClientSize));
      }
      return symbolFactoryDictionary;
    }

    /// <summary>
    /// Runs on the owner's synchronization context. DeleteOptions is cleared before the tile is
    /// handed back, because the cache ignores tiles that still carry it. Tiles marked
    /// DeployEmulator are disposed instead of cached, and the request's list is emptied last.
    /// </summary>
    private void OnRenderCanceled(object state)
    {
      DirectoryCollection directoryCollection = (DirectoryCollection) state;
      directoryCollection.AllocatePartition.ClearEditor(directoryCollection.IncreaseSelection, directoryCollection.FindSolution);
      using (List<SymbolFactory>.Enumerator enumerator = directoryCollection.IncreaseSelection.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SymbolFactory current = enumerator.Current;
          current.DeleteOptions = false;
          if (current.DeployEmulator)
            current.Dispose();
          else
            this.tileCache.FindTemplate(current);
        }
      }
      directoryCollection.SortSolution();
    }

    /// <summary>
    /// Clears the redraw and taken flags on each tile and disposes the DeployEmulator ones. It then
    /// gives the list to the view with the layer index and the owner's ExtraData. These tiles are
    /// not put back into the cache here.
    /// </summary>
    private void OnRenderCompleted(object state)
    {
      DirectoryCollection directoryCollection = (DirectoryCollection) state;
      using (List<SymbolFactory>.Enumerator enumerator = directoryCollection.IncreaseSelection.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SymbolFactory current = enumerator.Current;
          current.GenerateSelection = false;
          current.DeleteOptions = false;
          if (current.DeployEmulator)
            current.Dispose();
        }
      }
      directoryCollection.AllocatePartition.ToggleAssistant(directoryCollection.IncreaseSelection, true, directoryCollection.FindSolution, this.owner.ExtraData);
      directoryCollection.SortSolution();
    }

    /// <summary>
    /// Posted once the worker has drained its queue.
    /// </summary>
    private void OnRenderIdle(object state)
    {
      this.owner.RenderingRequestsCompleted();
    }

    /// <summary>
    /// Marks every cached tile whose AttachStream equals id as needing a redraw.
    /// </summary>
    internal void DisconnectFile(int id)
    {
      this.tileCache.FindComponent(id);
    }

    /// <summary>
    /// Also disposes and drops every cached tile.
    /// </summary>
    internal void AllocatePartition()
    {
      this.renderWorker.EditDatabase();
      this.tileCache.ReduceGroup();
    }

    /// <summary>
    /// Returns {min ReplaceStream, min EnableTemplate, max ReplaceStream+DisconnectPartition, max
    /// EnableTemplate+LoadOptions}. For example, tiles at (0,0) and (256,0), each 256 by 256, give
    /// {0,0,512,256}. An empty list would leave the sentinel extremes, but FindComponent only calls
    /// this for a non-empty batch.
    /// </summary>
    private int[] GetBounds(List<SymbolFactory> tiles)
    {
      int num1 = int.MaxValue;
      int num2 = int.MaxValue;
      int num3 = int.MinValue;
      int num4 = int.MinValue;
      using (List<SymbolFactory>.Enumerator enumerator = tiles.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SymbolFactory current = enumerator.Current;
          if (current.ReplaceStream < num1)
            num1 = current.ReplaceStream;
          if (current.EnableTemplate < num2)
          {
            num2 = current.EnableTemplate;
          }
          if (current.ReplaceStream + current.DisconnectPartition > num3)
            num3 = current.ReplaceStream + current.DisconnectPartition;
          if (current.EnableTemplate + current.LoadOptions > num4)
            num4 = current.EnableTemplate + current.LoadOptions;
        }
      }
      return new int[4]{ num1, num2, num3, num4 };
    }

    /// <summary>
    /// Needs width times height cells. When reallocating, it adds 256 to each dimension so slightly
    /// larger batches can reuse the array. For example, bounds {0,0,512,256} need 131072 cells, and
    /// a new array gets 768*512 = 393216. The returned array may be larger than the bounds need.
    /// </summary>
    internal int[] IncreaseSelection(int[] bounds)
    {
      int num1 = bounds[2] - bounds[0];
      int num2 = bounds[3] - bounds[1];
      if (this.pixelBuffer == null || this.pixelBuffer.Length < num1 * num2)
        this.pixelBuffer = new int[(num1 + 256) * (num2 + 256)];
      return this.pixelBuffer;
    }

    /// <summary>
    /// The worker receives the event, sets its stop flag and sets the event after leaving its loop.
    /// Waiting here means the handlers are detached and the cache is disposed only after the worker
    /// thread has stopped rendering.
    /// </summary>
    public void Dispose()
    {
      System.Threading.ManualResetEventSlim stopped = new System.Threading.ManualResetEventSlim(false);
      this.renderWorker.DisposeSymbol(stopped);
      stopped.Wait();
      stopped.Dispose();
      this.renderWorker.renderCompleted -= new System.Threading.SendOrPostCallback(this.OnRenderCompleted);
      this.renderWorker.renderCanceled -= new System.Threading.SendOrPostCallback(this.OnRenderCanceled);
      this.renderWorker = (DriveEditor) null;
      this.tileCache.Dispose();
    }
  }
}
