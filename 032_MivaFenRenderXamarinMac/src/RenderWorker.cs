using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Background worker that executes queued page render commands.
    /// </summary>
    internal class RenderWorker
    {
        /// <summary>
        /// Initializes a new instance of the RenderWorker class.
        /// </summary>
        /// <param name="renderer">Renderer.</param>
        /// <param name="page">Page index.</param>
        /// <param name="settings">Render settings.</param>
        /// <param name="complete">Complete.</param>
        internal RenderWorker(PdfTileRenderer renderer, Int32 page, PdfRendererSettings settings, ManualResetEventSlim complete)
        {
            _renderer = renderer;
            _page = page;
            _settings = settings;
            // The thread is created here but only runs once Start is called.
            _thread = new Thread(DrawSelf);
            // A background thread does not keep the process alive, so a worker still spinning at
            // exit will not block shutdown.
            _thread.IsBackground = true;
            _commands = new ConcurrentQueue<PageEventArgs>();
            _complete = complete;
            _error = null;
        }

		internal PdfTileRenderer Renderer
		{
			get
			{
				return _renderer;
			}
		}

        /// <summary>
        /// Error.
        /// </summary>
        /// <value>The error.</value>
        internal PdfRenderingError Error
        {
            get
            {
                return _error;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        internal String Name
        {
            get
            {
                return _thread.Name;
            }
            set
            {
                _thread.Name = value;
            }
        }
            
        /// <summary>
        /// Start worker.
        /// </summary>
        internal void Start()
        {
            _thread.Start();
        }
            
        /// <summary>
        /// Adds the command.
        /// </summary>
        /// <param name="command">Command.</param>
        internal void AddCommand(PageEventArgs command)
        {
            _commands.Enqueue(command);
        }
            
        /// <summary>
        /// Executes the queued commands until parsing is complete.
        /// </summary>
        internal void DrawSelf()
        {
            PageEventArgs nextCommand;

            // This loop spins without waiting while the queue is empty, so it only ends after
            // ParseComplete is dequeued or a command throws.
            while (true)
            {
                if (_commands.TryDequeue(out nextCommand))
                {
                    // ParseComplete ends the loop without being executed or marked processed.
                    if (nextCommand.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            _renderer.ExecuteCommand(nextCommand, _settings);
                        }
                        catch (Exception exc)
                        {
                            // Only the first failure is kept, because the loop stops after it and
                            // later commands stay queued and unprocessed.
                            _error = new PdfRenderingError(_page, PdfRenderingErrorType.UnhandledException, String.Format("Thread id: {0}." + Environment.NewLine, Thread.CurrentThread.ManagedThreadId) + exc.ToString());
                            break;
                        }

                        // Reached only when ExecuteCommand returns normally, so a failing command
                        // is never marked processed.
                        nextCommand.SetProcessed();
                    }
                }
            }

            // Set on both exits, so a caller waiting on the event is released after a failure as
            // well as after ParseComplete.
            _complete.Set();
        }

        Int32 _page;
        PdfTileRenderer _renderer;
        PdfRendererSettings _settings;
        Thread _thread;
        ConcurrentQueue<PageEventArgs> _commands;
        ManualResetEventSlim _complete;
        PdfRenderingError _error;
    }
}
