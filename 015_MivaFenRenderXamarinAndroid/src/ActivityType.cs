/*
 * Pairs a render command with a pending count shared by several workers; each EditActivator call
 * atomically decrements it, and only the call that reaches zero hands this node to the owner's
 * EditActivator, so the owner is notified exactly once.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ActivityType : PdfRenderNode
    {        
        private DiskDesigner owner;
        private int pendingCount;

        internal ActivityType(PdfRenderCommand command, DiskDesigner owner, int pendingCount) : base(command)
        {
            this.owner = owner;
            this.pendingCount = pendingCount;
        }

        internal int FormatMethod
        {
            get
            {
                return pendingCount;
            }
            set
            {
                pendingCount = value;
            }
        }

        internal void EditActivator()
        {
            if(System.Threading.Interlocked.Decrement(ref pendingCount) == 0)
            {
                owner.EditActivator(this);
            }
        }
    }
}
