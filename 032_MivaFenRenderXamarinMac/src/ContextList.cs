/*
 * Recycles render nodes through a thread-safe queue. RemoveCondition hands out a pooled node, or a
 * new one when the queue is empty, with its count reset to the number of consumers. Each node
 * returns itself through UpdateDomain once every consumer has released it.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ContextList
	{
		private int consumerCount;

		private ConcurrentQueue<GroupAttribute> pool = new ConcurrentQueue<GroupAttribute>();

		internal ContextList(int count)
		{
			consumerCount = count;
			// The seed node gets a matrix and a stroke context up front.
			GroupAttribute renderNode = new GroupAttribute(PdfRenderCommand.None, this, count);
			renderNode.CTM = new PdfMatrix();
			renderNode.StrokeCtx = new StrokeContext();
			pool.Enqueue(renderNode);
		}


		internal GroupAttribute RemoveCondition(PdfRenderCommand command)
		{
			GroupAttribute renderNode;

			if (pool.TryDequeue(out renderNode))
			{
				// A reused node keeps its previous CTM and StrokeCtx; only the consumer count and
				// Command are reset.
				renderNode.RemoveCondition = consumerCount;
			}
			else
			{
				renderNode = new GroupAttribute(command, this, consumerCount);
				renderNode.CTM = new PdfMatrix();
			}


			renderNode.Command = command;


			// Only stroking commands need a stroke context, so one is created for them when the
			// node lacks it.
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (renderNode.StrokeCtx == null)
					{
						renderNode.StrokeCtx = new StrokeContext();
					}
					break;
			}

			return renderNode;
		}


		internal void UpdateDomain(GroupAttribute renderNode)
		{
			pool.Enqueue(renderNode);
		}
	}
}
