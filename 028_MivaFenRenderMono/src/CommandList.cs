/*
 * A render node that carries a reference count and knows its owning pool. Each FreeTeltanex call
 * lowers the count atomically, and the call that reaches zero puts the node back on that pool's
 * free queue.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.Render.Mono
{
	internal class CommandList : PdfRenderNode
	{
		private DialogDesigner pool;
		private int referenceCount;
		internal CommandList(PdfRenderCommand command, DialogDesigner pool, int referenceCount) : base(command)
		{
			this.pool = pool;
			this.referenceCount = referenceCount;
		}
		internal int TestPartition
		{
			get
			{
				return this.referenceCount;
			}
			set
			{
				this.referenceCount = value;
			}
		}
		internal void FreeTeltanex()
		{
			if (Interlocked.Decrement(ref this.referenceCount) == 0)
			{
				this.pool.FreeTeltanex(this);
			}
		}
	}
}
