/*
 * Pools AddinConverter nodes as a singly linked list behind a fixed head so that repeated builds
 * can reuse objects. OrderImage fills the node after the cursor, allocating one only when the list
 * runs out, and moves the cursor onto it. NavigateTemplate rewinds the cursor to the head so the
 * next calls overwrite existing nodes. SplitStore discards the list and starts over.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class PageEventArgs
    {
        internal PageEventArgs()
        {
            SplitStore();
        }

        /// <summary>
        /// The head holds (0, 0, 0) and is never returned; the first call returns the node after
        /// it.
        /// </summary>
        internal AddinConverter OrderImage(double previousOutput, double activeLock, int lastNames)
        {
            AddinConverter firstColor = this.activeLock.firstColor;

            if (firstColor == null)
            {
                firstColor = new AddinConverter(previousOutput, activeLock, lastNames);

                this.activeLock.firstColor = firstColor;
            }
            else
            {
                firstColor.activeLock = previousOutput;
                firstColor.lastNames = activeLock;
                firstColor.previousOutput = lastNames;
            }

            this.activeLock = this.activeLock.firstColor;

            return firstColor;
        }
        internal void NavigateTemplate()
        {
            activeLock = previousOutput;
        }
        internal void SplitStore()
        {
            previousOutput = activeLock = new AddinConverter(0, 0, 0);
        }

        private AddinConverter previousOutput;
        private AddinConverter activeLock;
    }
    internal class AddinConverter
    {
        /// <summary>
        /// Arguments are stored crosswise: the int goes to previousOutput, the first double to
        /// activeLock, and the second to lastNames.
        /// </summary>
        internal AddinConverter(double previousOutput, double activeLock, int lastNames)
        {
            this.previousOutput = lastNames;
            this.activeLock = previousOutput;
            this.lastNames = activeLock;
        }
        
        internal int previousOutput;
        internal double activeLock;
        internal double lastNames;
        internal AddinConverter firstColor;
    }
}
