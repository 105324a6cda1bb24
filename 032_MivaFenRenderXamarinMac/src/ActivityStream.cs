/*
 * Wraps a render command with a countdown shared by the workers that handle it; PrintStore
 * decrements the count atomically, and the call that reaches zero hands the node back to its
 * PathList.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class ActivityStream : PdfRenderNode
    {
        PathList m_RenderingQueue;
        int m_BatchArgRect;

        internal ActivityStream(PdfRenderCommand commandArg, PathList queue, int subTilesCount)
            : base(commandArg)
        {
            m_RenderingQueue = queue;
            m_BatchArgRect = subTilesCount;
        }

        internal int BatchBuildSelection
        {
            get
            {
                return m_BatchArgRect;
            }
            set
            {
                m_BatchArgRect = value;
            }
        }

        internal void PrintStore()
        {
            // Interlocked stops two workers that finish together from both missing zero or both
            // seeing it.
            if (System.Threading.Interlocked.Decrement(ref m_BatchArgRect) == 0)
            {
                m_RenderingQueue.PrintStore(this);
            }
        }
    }
}
