/*
 * Holds a render node with a countdown of pending calls and passes the node to its owning
 * MethodStream once the count reaches zero. Each finished piece of work calls EnableDrive once.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class FunctionHelper : PdfRenderNode
    {
        private MethodStream owner;
        /// <summary>
        /// The number of EnableDrive calls still expected before the owner is notified.
        /// </summary>
        private int pendingCount;

        internal FunctionHelper(PdfRenderCommand command, MethodStream owner, int pendingCount) :
            base(command)
        {
            this.owner = owner;
            this.pendingCount = pendingCount;
        }

        /// <summary>
        /// Reads and writes the count directly, without the atomic handling that EnableDrive uses.
        /// </summary>
        internal int IncreaseConfig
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

        internal void EnableDrive()
        {
            // Interlocked.Decrement lets exactly one caller see the drop to zero, even when
            // several threads finish together, so the owner is notified once. Starting from 3, the
            // third call notifies. A count that starts at 0 goes to -1 and never notifies.
            if (Interlocked.Decrement(ref pendingCount) == 0)
            {
                owner.EnableDrive(this);
            }
        }
    }
}
