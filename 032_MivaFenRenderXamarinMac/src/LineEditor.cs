/*
 * A render node shared by several workers, with a reference count that is decremented atomically.
 * The caller whose Release brings the count to zero returns the node to its pool.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class LineEditor : PdfRenderNode
	{
		private TreeNodeOptions pool;
		private int		referenceCount;

		internal LineEditor(PdfRenderCommand command, TreeNodeOptions pool, int referenceCount): base(command)
		{
			this.pool = pool;
			this.referenceCount			= referenceCount;
		}

		internal int ReferenceCount
		{
			get { return referenceCount; }
			set { referenceCount = value;}
		}
		
		internal void Release()
		{
			if (Interlocked.Decrement(ref referenceCount) == 0)
			{
				pool.ReturnNode(this);
			}
		}
	}
}
