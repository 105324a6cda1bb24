/*
 * A render node shared by several workers and carrying a pending count; only the decrement that
 * reaches zero returns the node to its PaneDesigner pool.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ResourceInvoker : PdfRenderNode
	{
		private readonly PaneDesigner nodePool;

		private int pendingCount;

		internal int SplitEmulator
		{
			get
			{
				return pendingCount;
			}
			set
			{
				pendingCount = value;
			}
		}

		internal ResourceInvoker(PdfRenderCommand command, PaneDesigner pool, int count)
			: base(command)
		{
			nodePool = pool;
			pendingCount = count;
		}

		internal void RegisterAspect()
		{
			if (Interlocked.Decrement(ref pendingCount) == 0)
			{
				nodePool.RegisterAspect(this);
			}
		}
	}
}
