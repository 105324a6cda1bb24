/*
 * Keeps a thread-safe queue of reusable PaneDesigner render nodes. The constructor seeds it with
 * one node that has a fresh matrix and stroke context. ReduceTeltanex takes a node from the queue,
 * or builds one when the queue is empty, and sets its command. A node goes back into the queue
 * through ProcessToolbar, which PaneDesigner calls once its share count drops to zero.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class AspectEventArgs
	{
		private int count;
		private ConcurrentQueue<PaneDesigner> items;

		internal AspectEventArgs (int count)
		{
			items = new ConcurrentQueue<PaneDesigner> ();
			this.count = count;

			PaneDesigner node = new PaneDesigner (PdfRenderCommand.None, this, count);

			node.CTM = new PdfMatrix ();
			node.StrokeCtx = new StrokeContext ();

			items.Enqueue (node);
		}

		internal PaneDesigner ReduceTeltanex (PdfRenderCommand command)
		{
			PaneDesigner node;

			if (items.TryDequeue (out node)) {
				// A reused node gets its share count reset to count, so count releases are needed
				// before it returns to the queue.
				node.ReduceTeltanex = count;
			} else {
				node = new PaneDesigner (command, this, count);
				node.CTM = new PdfMatrix ();
			}

			node.Command = command;

			switch (command) {
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only stroke commands need a StrokeContext; a reused node keeps any context
					// it already had.
					if (node.StrokeCtx == null) {
						node.StrokeCtx = new StrokeContext ();
					}

					break;
			}

			return (node);
		}

		internal void ProcessToolbar (PaneDesigner node)
		{
			items.Enqueue (node);
		}
	}
}
