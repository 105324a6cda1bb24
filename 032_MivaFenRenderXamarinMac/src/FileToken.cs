/*
 * Pools render nodes in a thread-safe queue so that a node can be reused once every render thread
 * is done with it. ExtractWindow takes a pooled node, or makes a new one, and resets its pending
 * count to the thread count. MenuLoader.JoinPlugin hands the node back through JoinPlugin when
 * that count reaches zero.
 */
using System;
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {

    internal class FileToken {

        private Int32 threadCount;
        private ConcurrentQueue<MenuLoader> cache;

        internal FileToken(Int32 threadCount) {
            this.cache = new ConcurrentQueue<MenuLoader>();
            this.threadCount = threadCount;
            MenuLoader renderNode = new MenuLoader(PdfRenderCommand.None, this, threadCount);
            renderNode.CTM = new PdfMatrix();
            renderNode.StrokeCtx = new StrokeContext();
            this.cache.Enqueue(renderNode);
        }

        internal MenuLoader ExtractWindow(PdfRenderCommand command) {
			MenuLoader asyncRenderNode;

			if (this.cache.TryDequeue(out asyncRenderNode)) {
				// A reused node keeps its earlier CTM and StrokeCtx; only the pending count and
				// the command are reset.
				asyncRenderNode.ExtractWindow = this.threadCount;
			} else {
				asyncRenderNode = new MenuLoader(command, this, this.threadCount);
                asyncRenderNode.CTM = new PdfMatrix();
			}

			asyncRenderNode.Command = command;

			switch (command) {
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (asyncRenderNode.StrokeCtx == null) {
						asyncRenderNode.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return asyncRenderNode;
        }
        internal void JoinPlugin(MenuLoader node) {
            this.cache.Enqueue(node);
        }
    }
}
