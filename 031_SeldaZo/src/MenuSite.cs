/*
 * A render node with a reference count; each consumer calls CopyAddin when done, and the caller
 * whose decrement reaches zero returns the node to its pool.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class MenuSite : PdfRenderNode
    {
        private DatabaseList pool;
        private int referenceCount;

        internal MenuSite(PdfRenderCommand pdfCommand, DatabaseList pool, int counter)
            : base(pdfCommand)
        {
            this.pool = pool;
            referenceCount = counter;
        }

        internal int SortAddin
        {
            get { return referenceCount; }
            set { referenceCount = value; }
        }

        internal void CopyAddin()
        {
            // The decrement is atomic, so when threads finish together exactly one of them sees
            // zero.
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                pool.CopyAddin(this);
            }
        }
    }
}
