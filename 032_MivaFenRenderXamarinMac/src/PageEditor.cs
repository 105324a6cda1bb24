/*
 * One render worker: a background thread drains a concurrent queue of render nodes and passes each
 * one to its own tile renderer. Producers enqueue nodes through DisconnectPlugin. After rendering
 * a node, the thread calls the node's JoinPlugin so the node can return to its pool once every
 * worker is done. The loop ends on a ParseComplete node or on the first exception. In both cases
 * it sets the reset event, so a waiter knows the thread has stopped.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {

    internal class PageEditor {

		private Int32 pageIndex;
        private PdfTileRenderer tileRenderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<MenuLoader> nodeQueue;
        private ManualResetEventSlim resetEvent;
        private PdfRenderingError renderingError;

        internal PageEditor(PdfTileRenderer tileRenderer, Int32 pageIndex, PdfRendererSettings settings, ManualResetEventSlim resetEvent) {
            this.tileRenderer = tileRenderer;
			this.pageIndex = pageIndex;
            this.settings = settings;
            this.thread = new Thread(this.ListDatabase);
            this.thread.IsBackground = true;
            this.nodeQueue = new ConcurrentQueue<MenuLoader>();
            this.resetEvent = resetEvent;
            this.renderingError = null; 
        }
		
		internal PdfTileRenderer ConnectActivity {
			get {
				return this.tileRenderer;
			}
		}

        internal PdfRenderingError ProcessLine {
            get {
                return this.renderingError;
            }
        }

        internal String BuildActivity {
            get {
                return this.thread.Name;
            }
            set {
                // Set this before DisconnectCommand so the thread runs under the name.
                this.thread.Name = value;
            }
        }
    
        internal void DisconnectCommand() {
            this.thread.Start();
        }

        internal void DisconnectPlugin(MenuLoader node) {
            this.nodeQueue.Enqueue(node);
        }

        internal void ListDatabase() {
            while (true) {
                MenuLoader node;

                // TryDequeue does not block, so an empty queue makes the loop poll again at once.
                if (this.nodeQueue.TryDequeue(out node)) {
                    
                    if (node.Command == PdfRenderCommand.ParseComplete) {
                        break;
                    }

                    try {
						this.tileRenderer.DisconnectPlugin(node, this.settings);
                    } catch (Exception exception) {
                        // The error carries the page index and the full exception text. It is
                        // stored before the event is set, and it ends this worker's loop.
                        this.renderingError = new PdfRenderingError(this.pageIndex, PdfRenderingErrorType.UnhandledException, String.Format("Rendering failed: \n", Thread.CurrentThread.ManagedThreadId) + exception.ToString());
                        break;
                    }

                    node.JoinPlugin();
                }
            } // main rendering loop
            
            this.resetEvent.Set();
        }
    }
}
