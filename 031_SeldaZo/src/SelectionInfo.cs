/*
 * Runs one page's render commands on a background thread: producers call SelectGroup to queue
 * contexts, ExitView starts the worker, and ToggleStore hands each context to the tile renderer.
 * The worker stops at a ParseComplete command or on the first exception, which it records as the
 * error, and in either case sets the shared completion event.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo;

internal class SelectionInfo
{
    private int pageNumber;

    private PdfTileRenderer renderer;

    private PdfRendererSettings settings;

    private Thread thread;

    private ConcurrentQueue<ActivityQueue> queue;

    private ManualResetEventSlim completedEvent;

    private PdfRenderingError error;

    internal PdfTileRenderer HideActivity => renderer;

    internal PdfRenderingError BatchBuildForm => error;

    internal string Build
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

    internal SelectionInfo(PdfTileRenderer renderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
    {
        this.renderer = renderer;
        this.pageNumber = pageNumber;
        this.settings = settings;
        thread = new Thread(ToggleStore);
        // A background thread does not keep the process alive once foreground threads end.
        thread.IsBackground = true;
        queue = new ConcurrentQueue<ActivityQueue>();
        this.completedEvent = completedEvent;
        error = null;
    }

    internal void ExitView()
    {
        thread.Start();
    }

    internal void SelectGroup(ActivityQueue ctx)
    {
        queue.Enqueue(ctx);
    }

    internal void ToggleStore()
    {
        // The loop polls without waiting, so the thread spins while the queue is empty until
        // ParseComplete arrives.
        while (true)
        {
            ActivityQueue result;
            if (queue.TryDequeue(out result))
            {
                if (result.Command == PdfRenderCommand.ParseComplete)
                {
                    break;
                }

                try
                {
                    renderer.SelectGroup(result, settings);
                }
                catch (Exception exception)
                {
                    // The message holds the managed thread id followed by the full exception text;
                    // contexts still queued after this are never rendered.
                    error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format(FormInvoker.ViewDomain(31736), Thread.CurrentThread.ManagedThreadId) + exception.ToString());
                    break;
                }

                result.ExtractIcon();
            }
        }

        // Set on both the normal and the failing exit, so a waiter must check BatchBuildForm for
        // null to tell them apart.
        completedEvent.Set();
    }
}
