/*
 * Runs one tile's rendering on its own background thread. Another thread feeds nodes into a
 * concurrent queue through UnregisterBitmap. The loop in CloseMenuItem takes them in order and
 * renders each with the tile renderer. It stops at a ParseComplete node or at the first exception,
 * which it keeps for CloseEmulator, and then sets the completion event. ResolvePage starts the
 * thread and can be called only once.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ComponentLayout
    {
        private int pageNumber;
        private PdfTileRenderer tileRenderer;
        private PdfRendererSettings settings;
        private Thread workerThread;
        private ConcurrentQueue<IconConverter> pendingNodes;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError renderingError;

        internal ComponentLayout(PdfTileRenderer tileRenderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.tileRenderer = tileRenderer;
            this.pageNumber = pageNumber;
            this.settings = settings;
            workerThread = new Thread(new ThreadStart(CloseMenuItem));
            workerThread.IsBackground = true;
            pendingNodes = new ConcurrentQueue<IconConverter>();
            this.completedEvent = completedEvent;
            renderingError = null;
        }

        internal PdfTileRenderer RemoveControl { get { return tileRenderer; } }

        internal PdfRenderingError CloseEmulator { get { return renderingError; } }

        internal string ConnectActivity
        {
            get { return workerThread.Name; }
            set { workerThread.Name = value; }
        }

        internal void ResolvePage() { workerThread.Start(); }

        internal void UnregisterBitmap(IconConverter node) { pendingNodes.Enqueue(node); }

        internal void CloseMenuItem()
        {
            IconConverter node;

            // The loop spins without waiting while the queue is empty.
            while (true)
            {
                if (pendingNodes.TryDequeue(out node))
                {
                    // The ParseComplete marker ends the loop without being rendered or passed to
                    // CheckTextFile.
                    if (node.Command == PdfRenderCommand.ParseComplete) { break; }

                    try { tileRenderer.UnregisterBitmap(node, settings); }
                    catch (Exception e)
                    {
                        // After a failure, any nodes still queued are left unprocessed.
                        renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format(EmulatorTree.FindAction(30580), Thread.CurrentThread.ManagedThreadId) + e.ToString());
                        break;
                    }

                    node.CheckTextFile();
                }
            }

            // Both exits reach this line, so whoever waits on the event is released after a
            // failure too.
            completedEvent.Set();
        }
    }
}
