/*
 * Counts references to a render node and hands the node to its owner's ReduceResource once the
 * count drops to zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Threading;
    using MivaFen.Rendering.Core;

    internal class DiskScope : PdfRenderNode
    {
        private DockingPaneInfo owner;

        private int             referenceCount;

        internal DiskScope(PdfRenderCommand command, DockingPaneInfo owner, int referenceCount) : base(command)
        {
            this.owner = owner;
            this.referenceCount = referenceCount;
        }

        /// <summary>
        /// Gets and sets the count directly, without the atomic handling used in ReduceResource.
        /// </summary>
        internal int RemoveMethod
        {
            get{ return referenceCount; }
            set{ referenceCount = value; }
        }

        internal void ReduceResource()
        {
            // Interlocked makes the decrement atomic, so of several threads releasing at once,
            // only the one that reaches zero calls the owner.
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                owner.ReduceResource(this);
            }
        }
    }
}
