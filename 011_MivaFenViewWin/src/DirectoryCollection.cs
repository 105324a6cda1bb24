/*
 * Holds one render request with everything the worker needs. It carries the view, the tiles to
 * draw, their combined bounds, scale and resolution, render context and render list, and the pixel
 * array to fill. It also carries the synchronization context on which results are posted.
 * AssemblyQueue fills it, DriveEditor reads it on its own thread and posts it back, and the result
 * handlers empty its tile list with SortSolution.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Win
{
  internal class DirectoryCollection
  {
    private StubContext logger;
    private EditorTable view;
    private SynchronizationContext syncContext;
    private List<SymbolFactory> tiles;
    /// <summary>
    /// Set from AssemblyQueue's counter when the request is built.
    /// </summary>
    private uint sequence;
    /// <summary>
    /// Four values from AssemblyQueue.GetBounds; the worker treats the first two as the origin and
    /// the differences as width and height.
    /// </summary>
    private int[] bounds;
    private DeviceDictionary renderContext;
    private Rendering.PdfRenderList renderList;
    /// <summary>
    /// The shared buffer from AssemblyQueue; it may be larger than the bounds require.
    /// </summary>
    private int[] pixels;
    private int layerIndex;
    private bool marked;
    private double scale;
    private double resolution;

    internal DirectoryCollection(SynchronizationContext syncContext, EditorTable view, List<SymbolFactory> tiles, int[] bounds, double scale, double resolution, DeviceDictionary renderContext, Rendering.PdfRenderList renderList, int[] pixels)
    {
      this.syncContext = syncContext;
      this.view = view;
      this.tiles = tiles;
      this.bounds = bounds;
      this.scale = scale;
      this.resolution = resolution;
      this.renderContext = renderContext;
      this.renderList = renderList;
      this.pixels = pixels;
      // A logger that is not a StubContext makes this cast throw InvalidCastException.
      this.logger = (StubContext) view.EnableDevice.Logger;
    }

    internal StubContext DisconnectFile
    {
      get
      {
        return this.logger;
      }
    }

    internal EditorTable AllocatePartition
    {
      get
      {
        return this.view;
      }
    }

    internal SynchronizationContext OrderEditor
    {
      get
      {
        return this.syncContext;
      }
    }

    internal List<SymbolFactory> IncreaseSelection
    {
      get
      {
        return this.tiles;
      }
    }

    internal uint ConnectMemory
    {
      get
      {
        return this.sequence;
      }
      set
      {
        this.sequence = value;
      }
    }

    internal int[] ChangePlugin
    {
      get
      {
        return this.bounds;
      }
    }

    /// <summary>
    /// The worker sets this and DisposeSymbol to null after posting the result, so a request held
    /// by the UI side no longer keeps them alive.
    /// </summary>
    internal DeviceDictionary EditDatabase
    {
      get
      {
        return this.renderContext;
      }
      set
      {
        this.renderContext = value;
      }
    }

    internal PdfRenderList DisposeSymbol
    {
      get
      {
        return this.renderList;
      }
      set
      {
        this.renderList = value;
      }
    }

    internal int[] UpdateTemplate
    {
      get
      {
        return this.pixels;
      }
    }

    internal int FindSolution
    {
      get
      {
        return this.layerIndex;
      }
      set
      {
        this.layerIndex = value;
      }
    }

    internal bool RemoveAssistant
    {
      get
      {
        return this.marked;
      }
      set
      {
        this.marked = value;
      }
    }

    internal double RegisterGroup
    {
      get
      {
        return this.scale;
      }
    }

    internal double PrintToolbar
    {
      get
      {
        return this.resolution;
      }
    }

    /// <summary>
    /// Empties the same list AssemblyQueue built; both result handlers call this last.
    /// </summary>
    internal void SortSolution()
    {
      this.tiles.Clear();
    }
  }
}
