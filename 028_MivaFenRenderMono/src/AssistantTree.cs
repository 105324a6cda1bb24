/*
 * Keeps a thread-safe pool of AspectSerializer nodes, each carrying a counter set to _order. A
 * node is handed out by SplitImage and comes back through PublishTeltanex once that counter has
 * been decremented to zero. The constructor seeds the pool with one node that has its matrix and
 * stroke context already created.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Represents pool for storing and reusing <see cref="AspectSerializer"/>.
  /// </summary>
  internal class AssistantTree
  {
    #region Fields
    private int _order;
    private ConcurrentQueue<AspectSerializer> _serializerSet;

    #endregion
    #region Constructors
    /// <summary>
    /// Creates new instance of <see cref="AssistantTree"/>.
    /// </summary>
    /// <param name="order">Number of nodes.</param>
    internal AssistantTree(int order)
    {
      _serializerSet = new ConcurrentQueue<AspectSerializer>();
      _order = order;

      var node = new AspectSerializer(Rendering.Core.PdfRenderCommand.None, this, order);
      node.CTM = new Graphics.PdfMatrix();
      node.StrokeCtx = new Rendering.Core.StrokeContext();

      _serializerSet.Enqueue(node);
    }
    #endregion
    #region Methods
    internal AspectSerializer SplitImage(Rendering.Core.PdfRenderCommand command)
    {
      AspectSerializer node;
      // A reused node keeps its existing matrix and stroke context; only its counter and command
      // are reset.
      if (_serializerSet.TryDequeue(out node))
        node.SplitImage = _order;
      else
      {
        node = new AspectSerializer(command, this, _order);
        node.CTM = new Graphics.PdfMatrix();
      }
      node.Command = command;

      switch (command)
      {
        case Rendering.Core.PdfRenderCommand.StrokePath:
        case Rendering.Core.PdfRenderCommand.FillAndStrokePath:
        case Rendering.Core.PdfRenderCommand.ClipStrokePath:
          // Only stroke commands need a StrokeContext, so a node without one gets it here on first
          // stroke use.
          if (node.StrokeCtx == null)
            node.StrokeCtx = new Rendering.Core.StrokeContext();
          break;
        default:
          break;
      }

      return node;
    }

    internal void PublishTeltanex(AspectSerializer node)
    {
      _serializerSet.Enqueue(node);
    }
    #endregion
  }
}
