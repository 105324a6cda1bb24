/*
 * A render node that goes back to its pool once every worker holding it has released it, counted
 * by a reference count the pool sets.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class PooledRenderNode : PdfRenderNode
	{
		private RenderNodePool pool;
		private int referenceCount;

		internal PooledRenderNode(PdfRenderCommand command, RenderNodePool pool, int referenceCount) : base(command)
		{
			this.pool = pool;
			this.referenceCount = referenceCount;
		}

		internal int ReferenceCount { get => referenceCount; set => referenceCount = value; }

		internal void Release()
		{
			// The interlocked decrement keeps releases from several worker threads counting
			// correctly; only the release that reaches zero re-queues the node.
			if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
				pool.Release(this);
		}
	}
}
