/*
 * Holds state that Drive reads through FileInfo.OpenPath and gates on EditAspect: two settable
 * flags, a NetworkProvider set to null in the constructor with no setter in this class, and an
 * eight-slot int array.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ProcessQueue
    {
        private bool nodeInitialized;
        private bool nextData;
        private NetworkProvider childId;
        private int[] sessionLength;

        internal ProcessQueue()
        {
            sessionLength = new int[8];
            childId = null;
        }

        internal bool EditAspect
        {
            get { return nodeInitialized; }
            set { nodeInitialized = value; }
        }

        internal bool DeleteAddin
        {
            get { return nextData; }
            set { nextData = value; }
        }

        internal NetworkProvider BuildPage
        {
            get { return childId; }
        }

        /// <summary>
        /// Returns the array itself, so callers fill its eight slots in place.
        /// </summary>
        internal int[] SplitBookmark
        {
            get { return sessionLength; }
        }
    }
}
