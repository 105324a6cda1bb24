/*
 * A render node shared by several consumer threads: it holds a countdown and returns itself to its
 * pool when the last consumer releases it.
 */
using System.Threading;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class DirectoryService : PdfRenderNode
	{
		private ToolboxQueue nodePool;
		private int pendingConsumers;

		internal DirectoryService(PdfRenderCommand command, ToolboxQueue tempNodePool, int consumerCount)
			: base(command)
		{
			this.nodePool = tempNodePool;
			this.pendingConsumers = consumerCount;
		}

		internal int BatchBuild
		{
			get { return this.pendingConsumers; }
			set { this.pendingConsumers = value; }
		}

		internal void SortOutline()
		{
			// The decrement is atomic, so exactly one caller sees zero. With a count of 3, only
			// the third call returns the node to the pool.
			if (Interlocked.Decrement(ref this.pendingConsumers) == 0)
			{
				this.nodePool.SortOutline(this);
			}
		}
	}
}
