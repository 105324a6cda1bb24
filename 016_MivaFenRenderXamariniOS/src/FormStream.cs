/*
 * Keeps a chain of AspectInvoker nodes linked through idCount behind a dummy head node. RenderNode
 * overwrites the node after m_tail or appends a new one, then advances m_tail. DoneWithCache
 * rewinds m_tail to the head, and Reset replaces the whole chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	// allocates AspectInvoker nodes for outlines
	// nodes are reused after DoneWithCache
	internal class FormStream
	{
		private AspectInvoker m_head;
		private AspectInvoker m_tail;

		internal FormStream()
		{
			Reset();
		}

		internal AspectInvoker RenderNode(double x, double y, int type)
		{
			var d = m_tail.idCount;

			if (d == null)
			{
				d = new AspectInvoker(x, y, type);
				m_tail.idCount = d;
			}
			else
			{
				d.colorHeader = x;
				d.versionSet = y;
				d.activeNames = type;
			}
			m_tail = m_tail.idCount;

			return d;
		}

		internal void DoneWithCache()
		{
			m_tail = m_head;
		}

		internal void Reset()
		{
			m_head = m_tail = new AspectInvoker(0, 0, 0);
		}
	}
}
