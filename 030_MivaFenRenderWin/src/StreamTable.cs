/*
 * Pools PartitionEventArgs nodes in a concurrent queue, starting with one node that already has a
 * matrix and a stroke context. DisposePackage reuses a free node or makes a new one, and ClearPath
 * puts released nodes back.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;

namespace MivaFen.Render.Win
{
	internal class StreamTable
	{
		private int consumerCount;
		private ConcurrentQueue<PartitionEventArgs> freeNodes;
		internal StreamTable(int consumerCount)
		{
			freeNodes = new ConcurrentQueue<PartitionEventArgs>();
			this.consumerCount = consumerCount;
			PartitionEventArgs command = new PartitionEventArgs(PdfRenderCommand.None, this, consumerCount);
			command.CTM = new PdfMatrix();
			command.StrokeCtx = new StrokeContext();
			freeNodes.Enqueue(command);
		}

		internal PartitionEventArgs DisposePackage(PdfRenderCommand renderCommand)
		{
			PartitionEventArgs command;
			if (freeNodes.TryDequeue(out command))
			{
				// A reused node keeps its earlier matrix and stroke context; only the count and
				// the command are reset.
				command.DisposePackage = this.consumerCount;
			}
			else
			{
				command = new PartitionEventArgs(renderCommand, this, this.consumerCount);
				command.CTM = new PdfMatrix();
			}

			command.Command = renderCommand;
			// New nodes get no stroke context, so one is added only for commands that stroke a
			// path.
			switch (renderCommand)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (command.StrokeCtx == null)
					{
						command.StrokeCtx = new StrokeContext();
					}
					break;
			}
			return command;
		}

		internal void ClearPath(PartitionEventArgs node)
		{
			freeNodes.Enqueue(node);
		}
	}
}
