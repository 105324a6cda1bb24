/*
 * A render node that waits on a countdown. Every ViewPath call atomically decrements the count,
 * and the single call that brings it to exactly zero hands the node to its TeltanexSet.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ConnectionType: PdfRenderNode
    {
        private TeltanexSet syncObject;
        private int syncObjectEnabled;

        internal ConnectionType(PdfRenderCommand command, TeltanexSet syncObject, int count)
            : base(command)
        {
            this.syncObject = syncObject;
            this.syncObjectEnabled = count;
        }

        internal int SortActivator
        {
            get { return syncObjectEnabled; }
            set { syncObjectEnabled = value; }
        }

        internal void ViewPath()
        {
            // Interlocked keeps concurrent callers from losing decrements, so exactly one caller
            // sees the zero.
            if (Interlocked.Decrement(ref syncObjectEnabled) == 0)
                syncObject.ViewPath(this);
        }
    }
}
