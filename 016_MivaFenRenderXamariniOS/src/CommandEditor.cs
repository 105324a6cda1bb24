/*
 * Keeps a concurrent pool of AddinInfo nodes. ShowVector takes a pooled node, or builds one when
 * the pool is empty, then resets its release count and sets its command. AddinInfo.AttachNode
 * enqueues the node again after its last release.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class CommandEditor
	{
		#region Private fields

		private int refCount;
		private ConcurrentQueue<AddinInfo> queue;

		#endregion

		#region Constructor

		internal CommandEditor(int refCount)
		{
			queue = new ConcurrentQueue<AddinInfo>();
			this.refCount = refCount;
			// Seeds the pool with one node that already has a matrix and a stroke context.
			var item = new AddinInfo(PdfRenderCommand.None, this, refCount);
			item.CTM = new PdfMatrix();
			item.StrokeCtx = new StrokeContext();
			queue.Enqueue(item);
		}

		#endregion

		#region Internal methods

		internal AddinInfo ShowVector(PdfRenderCommand command)
		{
			AddinInfo renderCommand;

			if (queue.TryDequeue(out renderCommand))
			{
				renderCommand.ShowVector = refCount;
			}
			else
			{
				renderCommand = new AddinInfo(command, this, refCount);
				renderCommand.CTM = new PdfMatrix();
			}

			renderCommand.Command = command;

			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:

					// Only stroke commands need a stroke context, and a recycled node keeps the
					// one it had, so a new one is made only when it is absent.
					if (renderCommand.StrokeCtx == null)
					{
						renderCommand.StrokeCtx = new StrokeContext();
					}

					break;
			}

			return renderCommand;
		}

		internal void AttachNode(AddinInfo command)
		{
			queue.Enqueue(command);
		}

		#endregion
	}
}
