/*
 * Render node that hands itself to its writer once its counter is decremented to zero.
 */
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PageAttribute : PdfRenderNode
	{
		private StoreSerializer m_writer;
		private int m_stubCounter;

		internal PageAttribute(PdfRenderCommand command, StoreSerializer writer, int stubCounter) : base(command)
		{
			this.m_writer = writer;
			this.m_stubCounter = stubCounter;
		}

		internal int StubCounter
		{
			get
			{
				return this.m_stubCounter;
			}

			set
			{
				this.m_stubCounter = value;
			}
		}

		internal void DecrementThreadCounter()
		{
			// Interlocked makes each decrement atomic, so among concurrent callers only the one
			// that reaches exactly 0 passes the node on.
			if (Interlocked.Decrement(ref m_stubCounter) == 0)
			{
				m_writer.InsertDialog(this);
			}
		}

	}
}
