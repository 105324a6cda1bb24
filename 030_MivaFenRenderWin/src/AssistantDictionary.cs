/*
 * A render node shared by several consumers that returns itself to its owning DatabaseSet pool
 * once the last of them releases it, counting releases down from referenceCount.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Concurrent;
    using System.Threading;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    
    internal class AssistantDictionary : PdfRenderNode
    {
        private DatabaseSet owner;
        private int referenceCount;

        
        internal AssistantDictionary(PdfRenderCommand command, DatabaseSet owner, int referenceCount) : base(command)
        {
            this.owner = owner;
            this.referenceCount = referenceCount;
        }

        
        internal int SortTeltanex
        {
            get { return referenceCount; }
            set { referenceCount = value; }
        }
        
        internal void CloneStore()
        {
            // Interlocked keeps concurrent releases from losing a decrement, and only the call
            // that takes the count from 1 to 0 enqueues the node, so it re-enters the pool once.
            if (Interlocked.Decrement(ref this.referenceCount) == 0)
            {
                owner.CloneStore(this);
            }
        }
    }
}
