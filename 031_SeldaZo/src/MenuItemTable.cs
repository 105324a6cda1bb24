/*
 * Render node carrying a reference count and its owning DriveConverter; DeleteBookmark decrements
 * the count atomically and returns the node to that owner at zero.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class MenuItemTable : PdfRenderNode
    {
        private DriveConverter owner;
        private int referenceCount;

        internal MenuItemTable(PdfRenderCommand command, DriveConverter owner, int referenceCount)
            : base(command)
        {
            this.owner = owner;
            this.referenceCount = referenceCount;
        }

        internal int DeployPartition
        {
            get
            {
                return referenceCount;
            }
            set
            {
                referenceCount = value;
            }
        }

        internal void DeleteBookmark()
        {
            // Only the decrement that lands exactly on zero calls the owner; later calls go
            // negative and do nothing.
            if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
            {
                owner.DeleteBookmark(this);
            }
        }
    }
}
