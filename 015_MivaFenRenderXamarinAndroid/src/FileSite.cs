/*
 * Holds two long values and an array of longs behind plain get/set properties, with no checks or
 * logic of its own.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class FileSite
    {
        private long   activeContainer;
        private long   categoryInitialized;
        private long[] activeWindow;

        public FileSite()
        {
        }

        internal long RegisterNetwork
        {
            get
            {
                return activeContainer;
            }
            set
            {
                activeContainer = value;
            }
        }

        internal long PrintQueue
        {
            get
            {
                return categoryInitialized;
            }
            set
            {
                categoryInitialized = value;
            }
        }

        /// <summary>
        /// The array is stored and returned by reference, so changes made through either side are
        /// visible to the other.
        /// </summary>
        internal long[] DeletePlugin
        {
            get
            {
                return activeWindow;
            }
            set
            {
                activeWindow = value;
            }
        }
    }
}
