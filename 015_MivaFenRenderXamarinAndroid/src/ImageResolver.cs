/*
 * Runs rendering commands for one renderer on a dedicated background thread. Callers enqueue
 * commands with QuoteDisk and start the thread with CopyResource; the worker polls the concurrent
 * queue, passes each command with the shared settings to the renderer, and stops at a
 * ParseComplete command or at the first exception, which it keeps as the error exposed by
 * QuotePath. Either way it sets completedEvent so a waiter can tell this worker has finished.
 */
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android;

internal class ImageResolver
{
    private readonly int index;
    private readonly PdfTileRenderer renderer;
    private readonly ManualResetEventSlim completedEvent;
    private readonly PdfRendererSettings settings;
    private readonly Thread workerThread;
    private readonly ConcurrentQueue<EditorSettings> commands;
    private PdfRenderingError error;

    internal ImageResolver(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
    {
        this.renderer = renderer;
        this.index = index;
        this.settings = settings;
        workerThread = new Thread(ToggleToolbar);
        workerThread.IsBackground = true;
        commands = new ConcurrentQueue<EditorSettings>();
        this.completedEvent = completedEvent;
        error = null;
    }

    internal PdfTileRenderer InsertResource => renderer;

    internal PdfRenderingError QuotePath => error;
    internal string CopyAddin
    {
        get
        {
            return workerThread.Name;
        }
        set
        {
            workerThread.Name = value;
        }
    }

    internal void CopyResource()
    {
        workerThread.Start();
    }

    internal void QuoteDisk(EditorSettings command)
    {
        commands.Enqueue(command);
    }

    internal void ToggleToolbar()
    {
        while (true)
        {
            // TryDequeue does not block, so while the queue is empty the loop keeps retrying at
            // once.
            if (commands.TryDequeue(out var commandData))
            {
                if (commandData.Command == PdfRenderCommand.ParseComplete)
                {
                    break;
                }
                try
                {
                    renderer.QuoteDisk(commandData, settings);
                }
                catch (System.Exception e)
                {
                    // The index identifies which worker failed; the loop then exits, leaving any
                    // later commands unprocessed.
                    error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, $"ImageResolver::ToggleToolbar() [THREAD={System.Threading.Thread.CurrentThread.ManagedThreadId}]\r\n" + e.ToString());
                    break;
                }
                // Reached only when the renderer handled the command without throwing.
                commandData.TestSolution();
            }
        }
        completedEvent.Set();
    }
}
