/*
 * Pools render nodes for reuse. Borrow takes a pooled node or creates a new one, resets its
 * reference count and command, and gives stroke commands a StrokeCtx if they lack one. Recycle
 * puts a node back and is called from TreeNodeStream.Release when the count reaches zero.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class SolutionResolver
	{
		int m_refCount;
        ConcurrentQueue<TreeNodeStream> m_objectPool;

		internal SolutionResolver(int refCount)
		{
            m_objectPool = new ConcurrentQueue<TreeNodeStream>();
			m_refCount = refCount;
			// The pool starts with one node that already has a matrix and a stroke context.
			TreeNodeStream seed = new TreeNodeStream(PdfRenderCommand.None, this, refCount);
			seed.CTM = new MivaFen.Graphics.PdfMatrix();
			seed.StrokeCtx = new StrokeContext();
			m_objectPool.Enqueue(seed);
		}

		internal TreeNodeStream Borrow(PdfRenderCommand command)
		{
            TreeNodeStream val;
			// A reused node keeps the CTM and StrokeCtx objects it already had; only Ref and
			// Command are reset. With a count of 4, the node comes back after the fourth Release.
			if (m_objectPool.TryDequeue(out val))
			{
				val.Ref = m_refCount;
			}
			else
			{
				val = new TreeNodeStream(command, this, m_refCount);
				val.CTM = new MivaFen.Graphics.PdfMatrix();
			}
			val.Command = command;
			switch (command)
			{
				case PdfRenderCommand.StrokePath:
				case PdfRenderCommand.FillAndStrokePath:
				case PdfRenderCommand.ClipStrokePath:
					if (val.StrokeCtx == null)
						val.StrokeCtx = new StrokeContext();
					break;
			}
			return val;
		}

		internal void Recycle(TreeNodeStream command)
		{
			m_objectPool.Enqueue(command);
		}
	}
}
