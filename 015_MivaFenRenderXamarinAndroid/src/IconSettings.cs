using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Concurrent;
using System.Threading;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents renderer that renders properly divided parts of the image. 
    /// </summary>
    internal class IconSettings
    {
        /// <summary>
        /// Index of this worker, recorded in any error it reports.
        /// </summary>
        private int index;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<ConfigSerializer> commands;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError lastError;

        internal IconSettings(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.index = index;
            this.settings = settings;

            // A background thread, so a worker still running does not keep the process alive.
            thread = new Thread(EditForm);
            thread.IsBackground = true;

            // A concurrent queue, because commands are added from another thread while the worker
            // removes them.
            commands = new ConcurrentQueue<ConfigSerializer>();

            this.completedEvent = completedEvent;

            lastError = null;
        }

        /// <summary>
        /// Gets reference to parent tile renderer.
        /// </summary>
        internal PdfTileRenderer ReplaceServer
        {
            get
            {
                return renderer;
            }
        }

        /// <summary>
        /// Gets reference to last rendering error.
        /// </summary>
        internal PdfRenderingError ReduceVector
        {
            get
            {
                return lastError;
            }
        }

        /// <summary>
        /// Gets or sets display name of the thread.
        /// </summary>
        internal string DisposeResource
        {
            get
            {
                return thread.Name;
            }

            set
            {
                thread.Name = value;
            }
        }

        /// <summary>
        /// Starts thread for the thread renderer.
        /// </summary>
        internal void ProcessAssistant()
        {
            thread.Start();
        }

        /// <summary>
        /// Adds rendering command that should be executed.
        /// </summary>
        /// <param name="command">The command containing rendering information.</param>
        internal void UncheckOutline(ConfigSerializer command)
        {
            commands.Enqueue(command);
        }

        /// <summary>
        /// Parallel processing thread procedure.
        /// </summary>
        internal void EditForm()
        {
            ConfigSerializer command;

            // Polls without waiting, so an idle worker keeps spinning until it receives the
            // ParseComplete command.
            for (;;)
            {
                if (commands.TryDequeue(out command))
                {
                    if (command.Command == PdfRenderCommand.ParseComplete)
                    {
                        // ParseComplete stops the loop and is not passed to the renderer.
                        break;
                    }
                    try
                    {
                        renderer.UncheckOutline(command, settings);
                    }
                    catch (Exception ex)
                    {
                        lastError = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, string.Format(VectorSite.IncreaseView(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        // The first exception ends this worker; commands still queued are never
                        // processed.
                        break;
                    }

                    // Runs only after a successful render; a command that failed skips it.
                    command.ReplaceDeployment();
                }
            }
            // Always signalled, after normal completion or a failure, so a caller waiting on the
            // event is not blocked forever.
            completedEvent.Set();
        }
    }
}
