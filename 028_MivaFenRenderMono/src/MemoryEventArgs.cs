/*
 * Splits a render area into windowCount clip strips and renders each strip on its own WindowStream
 * worker thread. FindConnection builds the tile renderers and starts the threads, and
 * ResolveAction queues each node to every worker. Afterwards CopyPartition post-processes each
 * strip's surface and IncreaseEmulator gathers the workers' errors. Worker i is given signals[i +
 * 1], so the shared signals array needs at least windowCount + 1 slots.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Represents node that implements <see cref="Rendering.Core.IGraphicRenderer"/> and is used for multi-threaded rendering.
  /// </summary>
  internal class MemoryEventArgs : Rendering.PdfTileRenderer
  {
    #region Fields
    int count;
    int windowCount;
    WindowStream[] windowBufferNodes;
    ManualResetEventSlim[] signals;
    #endregion
    /// <summary>
    /// Creates new instance of <see cref="MemoryEventArgs"/>.
    /// </summary>
    /// <param name="index">Index in nodes array.</param>
    /// <param name="windowCount">Number of nodes.</param>
    /// <param name="parent">Parent <see cref="Rendering.Core.IGraphicRenderer"/>.</param>
    /// <param name="signals">Array of signals.</param>
    internal MemoryEventArgs(int index, int windowCount, Rendering.Core.IGraphicRenderer parent, ManualResetEventSlim[] signals)
      : base(0, windowCount)
    {
      this.count = index;
      this.windowCount = windowCount;
      graphicRenderer = parent;
      this.signals = signals;
    }
    #region Methods
    internal override void FindConnection(Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurface, Rendering.Core.BoundingBox rect, Rendering.Core.BoundingBox clipRect, Graphics.PdfStandardRectangle cropRectangle, Rendering.PdfRendererSettings rendererSettings, int currentRotationAngle, double dpi)
    {
      // A null parent passed to the constructor is replaced by an EditorLoader built for
      // windowCount windows.
      if (graphicRenderer == null)
        graphicRenderer = new EditorLoader(windowCount, rendererSettings);

      // Moves the rectangle to the origin and keeps its size, so X1=100, X2=400 becomes X1=0,
      // X2=300.
      rect.X2 -= rect.X1;
      rect.Y2 -= rect.Y1;
      rect.X1 = 0;
      rect.Y1 = 0;

      renderingSurface.Bounds = rect;

      // With a single window no split is done, and the whole rectangle is the only clip.
      Rendering.Core.BoundingBox[] splittedClips = (this.windowCount > 1) ? rect.Split(this.windowCount) : new Rendering.Core.BoundingBox[] { rect };

      windowBufferNodes = new WindowStream[this.windowCount];
      for (int i = 0; i < this.windowCount; i++)
      {
        var renderer = new Rendering.PdfTileRenderer(i, this.windowCount, rendererSettings.EnableRenderingCache);
        // Each tile renderer gets the result of Clone() on the parent graphic renderer, not the
        // parent itself.
        renderer.GraphicRenderer = graphicRenderer.Clone();
        renderer.FindConnection(renderingSurface, rect, splittedClips[i], cropRectangle, rendererSettings, currentRotationAngle, dpi);
        signals[i + 1] = new ManualResetEventSlim(false);
        windowBufferNodes[i] = new WindowStream(renderer, this.count, rendererSettings, signals[i + 1]);
        windowBufferNodes[i].FindConnection = "Node" + i;
        // The worker starts at once and keeps polling its queue until it dequeues a ParseComplete
        // node.
        windowBufferNodes[i].SplitIcon();
      }

    }

    internal override void SplitIcon()
    {
      for (int i = 0; i < windowCount; i++)
        windowBufferNodes[i].ListActivity.SplitIcon();
    }

    internal void CopyPartition()
    {
      for (int i = 0; i < windowCount; i++)
      {
        windowBufferNodes[i].ListActivity.GraphicRenderer.PostProcessRenderingSurface();
      }
    }

    internal override void ResolveAction(Rendering.Core.PdfRenderNode node, Rendering.PdfRendererSettings rendererSettings)
    {
      for (int i = 0; i < windowCount; i++)
      {
        // The same node goes to every worker, and it returns to its pool only after its counter
        // has been decremented to zero.
        windowBufferNodes[i].ResolveAction((AspectSerializer)node);
      }
    }

    /// <summary>
    /// A worker stops at its first exception, so each worker adds at most one error, and workers
    /// with no error are skipped.
    /// </summary>
    internal List<Rendering.PdfRenderingError> IncreaseEmulator()
    {
      var result = new List<Rendering.PdfRenderingError>();

      for (int i = 0; i < windowBufferNodes.Length; i++)
      {
        if (windowBufferNodes[i].SelectToolbox != null)
          result.Add(windowBufferNodes[i].SelectToolbox);
      }

      return result;
    }
    #endregion
  }
}
