/*
 * A render node carrying an atomic release counter. The caller that brings it to zero hands the
 * node back to its pool.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class PathToken : PdfRenderNode
	{
		private MenuItemCollection pool;
		private int id;
		internal PathToken(PdfRenderCommand command, MenuItemCollection pool, int deleteAuthor)
			: base(command)
		{
			this.pool = pool;
			id = deleteAuthor;
		}

		internal int RemoveNode { get => id; set => id = value; }

		internal void PrintStream()
		{
			// Interlocked ensures that only one thread sees the count reach zero.
			if (Interlocked.Decrement(ref id) == 0)
			{
				pool.PrintStream(this);
			}
		}
	}
}
