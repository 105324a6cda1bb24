/*
 * A render command node that carries a reference count. renderId holds how many consumers still
 * have to finish with the node, and whichever consumer brings it to zero through DeployDatabase
 * hands the node back to its ToolboxSet pool.
 */
#region using

using System.Threading;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{    
    internal class EmulatorSet : PdfRenderNode
    {
        private ToolboxSet nodePool;
        private int renderId;

        internal EmulatorSet(PdfRenderCommand renderCommand, ToolboxSet nodePool, int renderId)
            : base(renderCommand)
        {
            this.nodePool = nodePool;
            this.renderId = renderId;
        }

        /// <summary>
        /// The pool uses this setter to reset the count when it hands the node out again.
        /// </summary>
        internal int Register
        {
            get
            {
                return this.renderId;
            }
            set
            {
                this.renderId = value;
            }
        }

        internal void DeployDatabase()
        {
            // Interlocked.Decrement keeps the count exact when several render threads finish the
            // same node at once. Only the one thread that reaches zero returns it.
            if (Interlocked.Decrement(ref this.renderId) == 0)
            {
                this.nodePool.DeployDatabase(this);
            }
        }
    }
}
