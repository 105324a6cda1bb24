/*
 * Recycles render nodes through a thread-safe queue of free nodes. Acquire reuses a free node or
 * creates a new one, sets its reference count to the thread count and sets its command.
 * PooledRenderNode.Release puts the node back when the last worker is done with it.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class RenderNodePool
	{
		private int threadCount;
		private ConcurrentQueue<PooledRenderNode> freeNodes;

		internal RenderNodePool(int threadCount)
		{
			freeNodes = new ConcurrentQueue<PooledRenderNode>();
			this.threadCount = threadCount;

			//initial node
			var node = new PooledRenderNode(PdfRenderCommand.None, this, threadCount);
			node.CTM = new PdfMatrix();
			node.StrokeCtx = new StrokeContext();

			freeNodes.Enqueue(node);
		}

		internal PooledRenderNode Acquire(PdfRenderCommand command)
		{
			if (freeNodes.TryDequeue(out PooledRenderNode node))
				node.ReferenceCount = this.threadCount; //otherwise Release counter won't work
			else
			{
				node = new PooledRenderNode(command, this, this.threadCount);
				node.CTM = new PdfMatrix();
			}

			node.Command = command;

			switch (command)
			{
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.ClipStrokePath:
					// Only stroke commands make sure a stroke context exists; a reused node keeps
					// whatever matrix and stroke context it had before.
					if (node.StrokeCtx == null)
						node.StrokeCtx = new StrokeContext();
					break;

			}

			return node;
		}
		internal void Release(PooledRenderNode node)
		{
			freeNodes.Enqueue(node);
		}
	}
}
