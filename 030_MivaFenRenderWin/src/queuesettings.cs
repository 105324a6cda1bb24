/*
 * Holds two long values and a long array behind unchecked read/write properties. The array is
 * stored and returned by reference, so changes to its elements are seen by every holder.
 */
namespace MivaFen.Render.Win {
    internal class QueueSettings
    {
        private long activeMessage;
        private long nextReason;
        /// <summary>
        /// Stays null until RemoveFunction is assigned.
        /// </summary>
        private long[] activeLock;

        public QueueSettings()
        {
        }

        internal long CheckPath
        {
            get
            {
                return activeMessage;
            }

            set
            {
                activeMessage = value;
            }
        }

        internal long GeneratePane
        {
            get
            {
                return nextReason;
            }

            set
            {
                nextReason = value;
            }
        }

        internal long[] RemoveFunction
        {
            get
            {
                return activeLock;
            }

            set
            {
                activeLock = value;
            }
        }
    }
}
