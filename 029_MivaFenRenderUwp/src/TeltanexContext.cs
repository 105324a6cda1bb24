/*
 * Runs tile rendering on one background thread. Commands queued with BatchBuildMemory, before or
 * after ReplaceMethod starts the thread, are handed by QuoteQueue to the renderer with the stored
 * settings. This stops when a ParseComplete command arrives or a render throws; then finishEvent
 * is set. QuoteContext holds any error and is final once that event is set.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class TeltanexContext
    {
        int tileSize;
        PdfTileRenderer renderer;
        PdfRendererSettings settings;
        Thread threadToRender;
        ConcurrentQueue<SelectionSerializer> queue;
        ManualResetEventSlim finishEvent;
        PdfRenderingError error;

        internal TeltanexContext(PdfTileRenderer renderer, int deviceIndependentTileSize, PdfRendererSettings settings, ManualResetEventSlim finishEvent)
        {
            this.renderer = renderer;
            this.tileSize = deviceIndependentTileSize;
            this.settings = settings;

            // As a background thread it does not keep the process alive at exit.
            threadToRender = new Thread(QuoteQueue);
            threadToRender.IsBackground = true;
            queue = new ConcurrentQueue<SelectionSerializer>();
            this.finishEvent = finishEvent;
            error = null;
        }

        internal PdfTileRenderer ListDisk { get { return renderer; } }

        internal PdfRenderingError QuoteContext
        {
            get
            {
                return error;
            }
        }

        internal string AllocateMenu
        {
            get
            {
                return threadToRender.Name;
            }
            set
            {
                threadToRender.Name = value;
            }
        }

        internal void ReplaceMethod()
        {
            threadToRender.Start();
        }

        internal void BatchBuildMemory(SelectionSerializer cmdBlock)
        {
            queue.Enqueue(cmdBlock);
        }

        internal void QuoteQueue()
        {
            while (true)
            {
                // An empty queue is retried at once, so the thread keeps polling without blocking
                // until a command arrives.
                if (queue.TryDequeue(out SelectionSerializer command))
                {
                    // Stops at ParseComplete; anything queued after it is never run.
                    if (command.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            renderer.QuoteQueue(command, settings);
                        }
                        catch (Exception e)
                        {
                            // The first exception is recorded with the tile size and thread ID and
                            // ends the loop, skipping the remaining commands.
                            error = new PdfRenderingError(tileSize, PdfRenderingErrorType.UnhandledException,
                                $"Thread ID: {Thread.CurrentThread.ManagedThreadId} - " + e.ToString());
                            break;
                        }
                        // Reached only after a successful render, not on ParseComplete or on a
                        // failure.
                        command.DisableProject();
                    }
                }
            }
            finishEvent.Set();
        }
    }
}
