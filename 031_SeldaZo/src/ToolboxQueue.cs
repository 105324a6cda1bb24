/*
 * Keeps a pool of DirectoryService nodes shared by the render threads. BatchBuild reuses a node
 * from the queue when one is available, otherwise it creates one. Either way it resets the
 * countdown to the consumer count and sets the command. Nodes come back through SortOutline once
 * their last consumer releases them.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class ToolboxQueue
	{
		private int consumerCount;
		private ConcurrentQueue<DirectoryService> nodes;

		internal ToolboxQueue(int consumerCount)
		{
			this.nodes = new ConcurrentQueue<DirectoryService>();
			this.consumerCount = consumerCount;

			// Seeds the pool with one node that already has a matrix and a stroke context.
			DirectoryService initialNode = new DirectoryService(PdfRenderCommand.None, this, consumerCount);
			initialNode.CTM = new PdfMatrix();
			initialNode.StrokeCtx = new StrokeContext() { };
			this.nodes.Enqueue(initialNode);
		}

		internal DirectoryService BatchBuild(PdfRenderCommand command)
		{			
			DirectoryService node;
			if (this.nodes.TryDequeue(out node))
			{
				// A reused node keeps its existing CTM and StrokeCtx; only the countdown and
				// Command are set here.
				node.BatchBuild = this.consumerCount;
			}
			else
			{
				// A new node gets a fresh matrix but no stroke context unless the command below
				// needs one.
				node = new DirectoryService(command, this, this.consumerCount);
				node.CTM = new PdfMatrix();
			}

			node.Command = command;
			switch (command)
			{
				// Stroking commands need a StrokeCtx, so one is created if the node lacks it.
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (node.StrokeCtx == null)
					{
						node.StrokeCtx = new StrokeContext();
					}
					break;
			}
			return node;
		}

		internal void SortOutline(DirectoryService node)
		{
			this.nodes.Enqueue(node);
		}
	}
}
