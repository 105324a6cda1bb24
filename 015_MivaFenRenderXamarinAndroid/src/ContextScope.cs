/*
 * Runs one render worker on its own background thread. AttachDatabase queues nodes, and
 * ProcessCommands takes them in order, renders each with the tile renderer and the stored
 * settings, then calls OrderMenuItem to release the node's shared reference. The thread starts
 * only when SplitTextFile is called, so its name can be set first. A ParseComplete node or the
 * first exception ends the loop. In both cases the signal passed in is set, and an exception is
 * kept as a PdfRenderingError.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ContextScope
    {
        private int index;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<SymbolTable> commands;
        private ManualResetEventSlim doneSignal;
        private PdfRenderingError error;

        internal ContextScope(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim signal)
        {
            this.renderer = renderer;
            this.index = index;
            this.settings = settings;
            this.thread = new Thread(ProcessCommands);
            this.thread.IsBackground = true;
            commands = new ConcurrentQueue<SymbolTable>();
            doneSignal = signal;
            this.error = null;
        }
        internal PdfTileRenderer RebuildToolbar
        {
            get { return renderer; }
        }
        internal PdfRenderingError NavigateRegistry
        {
            get { return error; }
        }
        internal string RemoveStream
        {
            get { return thread.Name; }
            set { thread.Name = value; }
        }
        internal void SplitTextFile()
        {
            thread.Start();
        }
        internal void AttachDatabase(SymbolTable command)
        {
            commands.Enqueue(command);
        }
        internal void ProcessCommands()
        {
            SymbolTable tCommand;
            // The queue is polled without waiting; when it is empty the loop simply runs again.
            while (true)
            {
                if (commands.TryDequeue(out tCommand))
                {
                    if (tCommand.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    try
                    {
                        renderer.AttachDatabase(tCommand, settings);
                    }
                    catch (Exception e)
                    {
                        // The message carries the worker index and the managed thread id, and no
                        // further nodes are processed after it.
                        error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, String.Format("Render thread {0} exception:", Thread.CurrentThread.ManagedThreadId) + e.ToString()); break;
                    }
                    // This runs only after a successful render and drops this worker's hold on the
                    // shared node.
                    tCommand.OrderMenuItem();
                }
            }
            doneSignal.Set();
        }
    }
}
