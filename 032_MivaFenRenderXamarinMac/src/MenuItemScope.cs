/*
 * Runs one tile's rendering on its own background thread. Callers queue commands with
 * BeginTileCommand and start the thread with StartRendering; the worker passes each dequeued
 * command and the stored settings to the renderer's JoinDatabase, then calls OpenDialog on that
 * command. A ParseComplete command or an exception ends the worker, and both paths set the
 * caller's signal, after which Error tells whether rendering failed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuItemScope
    {
        private int _canvasId;
        private PdfTileRenderer _renderer;
        private PdfRendererSettings _renderSettings;
        private Thread _thread;
        private ConcurrentQueue<AssemblyTree> _queue;
        private ManualResetEventSlim _signal;
        private PdfRenderingError _error;

        internal MenuItemScope (PdfTileRenderer renderer, int tileId, PdfRendererSettings renderSettings, ManualResetEventSlim signal)
        {
            this._renderer = renderer;
            this._canvasId = tileId;
            this._renderSettings = renderSettings;

            // The thread is created here but not started, so Name can still be set before
            // StartRendering.
            this._thread = new Thread (BeginTileRenderingThreadWorker);
            this._thread.IsBackground = true;
            this._queue = new ConcurrentQueue<AssemblyTree> ();
            this._signal = signal;
            this._error = null;
        }

        internal PdfTileRenderer Renderer {
            get{ return _renderer; }
        }

        internal PdfRenderingError Error {
            get{ return this._error; }
        }

        internal string Name {
            get{ return this._thread.Name; }
            set{ this._thread.Name = value; }
        }

        internal void StartRendering ()
        {
            this._thread.Start ();
        }

        internal void BeginTileCommand (AssemblyTree command)
        {
            this._queue.Enqueue (command);
        }

        internal void BeginTileRenderingThreadWorker ()
        {
            // When the queue is empty the loop retries at once without blocking, so the thread
            // keeps running until ParseComplete arrives or a command throws.
            while (true) {
                AssemblyTree currentCommand;
                if (this._queue.TryDequeue (out currentCommand)) {
                    if (currentCommand.Command == PdfRenderCommand.ParseComplete) {
                        break;
                    }
                    try {
                        this._renderer.JoinDatabase (currentCommand, this._renderSettings);
                    }
                    catch (Exception ex) {
                        // On failure the error records the tile id and the worker's managed thread
                        // id, the loop stops, and commands still in the queue are left
                        // unprocessed.
                        _error = new PdfRenderingError (this._canvasId, PdfRenderingErrorType.UnhandledException,
                        String.Format (PluginInfo.OpenPath(30580),
                        Thread.CurrentThread.ManagedThreadId) + ex.ToString ());
                        break;
                    }
                    currentCommand.OpenDialog ();
                }
            }
            this._signal.Set ();
        }
    }
}
