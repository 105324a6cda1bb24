/*
 * Pools ReferenceSet nodes as a linked list behind a (0, 0, 0) head that is never handed out.
 * OrderImage fills or allocates the node after the cursor and advances onto it.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class RegistryStream
    {
        internal RegistryStream()
        {
            SplitStore();
        }

        /// <summary>
        /// Returned nodes stay linked in the pool, so after NavigateTemplate a later call
        /// overwrites a node a caller may still hold.
        /// </summary>
        internal ReferenceSet OrderImage(double previousOutput, double activeLock, int lastNames)
        {
            ReferenceSet firstColor = this.activeLock.firstColor;

            if (firstColor == null)
            {
                firstColor = new ReferenceSet(previousOutput, activeLock, lastNames);

                this.activeLock.firstColor = firstColor;
            }
            else
            {
                firstColor.previousOutput = previousOutput;
                firstColor.activeLock = activeLock;
                firstColor.lastNames = lastNames;
            }

            this.activeLock = this.activeLock.firstColor;

            return firstColor;
        }
        internal void NavigateTemplate()
        {
            // Rewinds to the head without freeing anything; SplitStore instead allocates a new
            // head and drops the old chain.
            activeLock = previousOutput;
        }
        internal void SplitStore()
        {
            previousOutput = activeLock = new ReferenceSet(0, 0, 0);
        }

        private ReferenceSet previousOutput;
        private ReferenceSet activeLock;
    }
    internal class ReferenceSet
    {
        /// <summary>
        /// Unlike AddinConverter, the fields keep argument order: x, y, then the int flag.
        /// </summary>
        internal ReferenceSet(double previousOutput, double activeLock, int lastNames)
        {
            this.previousOutput = previousOutput;
            this.activeLock = activeLock;
            this.lastNames = lastNames;
        }
        
        internal double previousOutput;
        internal double activeLock;
        internal int lastNames;
        internal ReferenceSet firstColor;
    }
}
