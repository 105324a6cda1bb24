/*
 * Render node that counts how many workers still have to process it and hands itself back to its
 * pool when the last one finishes.
 */
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class DriveList : PdfRenderNode
    {
        private SymbolInfo pool;

        private int pendingCount;

        internal DriveList(PdfRenderCommand command, SymbolInfo pool, int pendingCount) : base(command)
        {
            this.pool = pool;
            this.pendingCount = pendingCount;
        }

        internal int FindCommand
        {
            get => pendingCount;
            set => pendingCount = value;
        }

        internal void ProcessDrive()
        {
            // The decrement is atomic across workers, and only the call that reaches zero returns
            // the node to the pool, e.g. the fourth call when the count is 4.
            if (Interlocked.Decrement(ref pendingCount) == 0)
            {
                pool.ProcessDrive(this);
            }
        }
    }
}
