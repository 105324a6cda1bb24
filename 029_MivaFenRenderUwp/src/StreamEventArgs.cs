/*
 * Holds two long values and a long array behind plain internal get/set properties, with no checks;
 * after construction both longs are 0 and the array is null.
 */
namespace MivaFen.Render.Uwp
{
    internal class StreamEventArgs
    {
        private long currentCaption, filterCount;
        /// <summary>
        /// Stays null until EditClient is set; the property returns the same array reference, so
        /// changes made by a caller show up for every holder.
        /// </summary>
        private long[] filterInitialized; 

        public StreamEventArgs()
        {
        }

        internal long SearchRegistry
        {
            get { return currentCaption; }
            set { currentCaption = value; }
        }

        internal long SaveIcon
        {
            get { return filterCount; }
            set { filterCount = value; }
        }

        internal long[] EditClient
        {
            get { return filterInitialized; }
            set { filterInitialized = value; }
        }
    }
}
