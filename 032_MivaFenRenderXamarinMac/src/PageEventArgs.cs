/*
 * Render node carrying a reference count, so several consumers can share it and the last one to
 * release it returns it to its owning pool.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class PageEventArgs : PdfRenderNode
    {
        private XmlFileLayout owner;
        private int referenceCount;

        internal PageEventArgs(PdfRenderCommand command, XmlFileLayout owner, int count)
            : base(command)
        {
            this.owner = owner;
            this.referenceCount = count;
        }

        internal int UpdateSelection
        {
            get
            {
                return referenceCount;
            }
            set
            {
                this.referenceCount = value;
            }
        }
        internal void IncreaseDevice()
        {
            // The interlocked decrement lets threads release concurrently; only the call that
            // reaches exactly zero returns the node, so each consumer calls this once.
            if (System.Threading.Interlocked.Decrement(ref this.referenceCount) == 0)
            {
                this.owner.IncreaseDevice(this);
            }
        }        
    }
}
