/*
 * Pool of reusable AspectInvoker nodes, kept in a ConcurrentQueue shared across threads.
 * OrderImage takes a node, or makes one when the queue is empty, and sets its counter to the
 * thread count. Each node comes back through NavigateTemplate once its counter reaches zero.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using MivaFen.Documents;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class StubSite
	{
		private int initCount;
		private ConcurrentQueue<AspectInvoker> currRenderThreadPool;

		internal StubSite(int previousOutput)
		{
			currRenderThreadPool = new ConcurrentQueue<AspectInvoker>();
			this.initCount = previousOutput;

			// Seeds the queue with one node that already has a matrix and a stroke context.
			AspectInvoker firstNode = new AspectInvoker(PdfRenderCommand.None, this, previousOutput);
			firstNode.CTM = new PdfMatrix();
			firstNode.StrokeCtx = new StrokeContext();
			currRenderThreadPool.Enqueue(firstNode);
		}

		internal AspectInvoker OrderImage(PdfRenderCommand previousOutput)
		{
			AspectInvoker renderTask;
			if (currRenderThreadPool.TryDequeue(out renderTask))
			{
				// A reused node keeps its previous CTM and StrokeCtx; only its counter and Command
				// are set here.
				renderTask.OrderImage = initCount;
			}
			else
			{
				renderTask = new AspectInvoker(previousOutput, this, initCount);
				renderTask.CTM = new PdfMatrix();
			}
			renderTask.Command = previousOutput;
			switch (previousOutput)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					{
						// Only stroke commands need a stroke context, so new nodes get one only
						// when such a command first needs it.
						if (renderTask.StrokeCtx == null)
						{
							renderTask.StrokeCtx = new StrokeContext();
						}
					}
					break;
			}

			return renderTask;
		}


		internal void NavigateTemplate(AspectInvoker previousOutput)
		{
			currRenderThreadPool.Enqueue(previousOutput);
		}
	}
}
