using System;
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Represents thread in which commands are serialized and rendered.
  /// </summary>
  internal class WindowStream
  {
    #region Fields
    private int _id;
    private PdfTileRenderer _graphicRenderer;
    private Thread _workerThread;
    private System.Collections.Concurrent.ConcurrentQueue<AspectSerializer> _window;
    private ManualResetEventSlim _signal;
    private PdfRenderingError _error;
    private PdfRendererSettings _rendererSettings;
    #endregion
    #region Constructors
    /// <summary>
    /// Creates new instance of <see cref="WindowStream"/>.
    /// </summary>
    /// <param name="graphicRenderer">Parent <see cref="PdfTileRenderer"/>.</param>
    /// <param name="id">Index in nodes array.</param>
    /// <param name="settings">Rendering settings.</param>
    /// <param name="signal">Signal.</param>
    internal WindowStream(PdfTileRenderer graphicRenderer, int id, PdfRendererSettings settings, ManualResetEventSlim signal)
    {
      _graphicRenderer = graphicRenderer;
      _id = id;
      _rendererSettings = settings;
      // Background thread, so it does not keep the process alive.
      _workerThread = new Thread(CopyPartition);
      _workerThread.IsBackground = true;
      _window = new System.Collections.Concurrent.ConcurrentQueue<AspectSerializer>();
      _signal = signal;
      _error = null;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Underlying <see cref="PdfTileRenderer"/>.
    /// </summary>
    internal PdfTileRenderer ListActivity
    {
      get { return _graphicRenderer; }
    }

    /// <summary>
    /// Gets error that occurred during rendering.
    /// </summary>
    internal PdfRenderingError SelectToolbox
    {
      get
      {
        return _error;
      }
    }

    /// <summary>
    /// Gets or sets thread name.
    /// </summary>
    internal String FindConnection
    {
      get { return _workerThread.Name; }
      set { _workerThread.Name = value; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Starts thread.
    /// </summary>
    internal void SplitIcon()
    {
      _workerThread.Start();
    }

    internal void ResolveAction(AspectSerializer node)
    {
      _window.Enqueue(node);
    }

    internal void CopyPartition()
    {
      // Spins on the queue with no wait, using CPU until ParseComplete arrives.
      while (true)
      {
        AspectSerializer node;
        if (_window.TryDequeue(out node))
        {
          var command = node.Command;

          // ParseComplete ends the loop without handing the node back to the pool.
          if (command == Rendering.Core.PdfRenderCommand.ParseComplete)
            break;

          try
          {
            _graphicRenderer.ResolveAction(node, _rendererSettings);
          }
          catch (Exception exc)
          {
            // The first exception stops this worker; its signal is still set afterwards, and the
            // node is not handed back, so it never returns to the pool.
            _error = new PdfRenderingError(_id, PdfRenderingErrorType.UnhandledException, String.Format(Messages.TaskRenderingErrorUnhandledThread, Thread.CurrentThread.ManagedThreadId) + exc.ToString());
            break;
          }

          node.PublishTeltanex();
        }
      }

      // Set on both normal and error exit so that waiters are not left blocked.
      _signal.Set();
    }
    #endregion
  }
}
