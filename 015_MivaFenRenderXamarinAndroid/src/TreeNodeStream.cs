/*
 * A render node shared by several render threads through a reference count. Each thread calls
 * Release when it is done, and the call that brings the count to zero hands the node back to its
 * pool. Interlocked.Decrement gives concurrent callers distinct results, so exactly one of them
 * recycles the node.
 */
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TreeNodeStream : PdfRenderNode
    {
        SolutionResolver m_parent;
        int m_refCount;

        internal TreeNodeStream(PdfRenderCommand command, SolutionResolver parent, int refCount)
            : base(command)
        {
            m_parent = parent;
            m_refCount = refCount;
        }

        /// <summary>
        /// Reset by the pool each time the node is borrowed again.
        /// </summary>
        internal int Ref
        {
            get { return m_refCount; }
            set { m_refCount = value; }
        }

        internal void Release()
        {
            if (Interlocked.Decrement(ref m_refCount) == 0)
                m_parent.Recycle(this);
        }
    }
}
