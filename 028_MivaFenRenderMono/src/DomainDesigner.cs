/*
 * Holds two long values and a long array behind plain get/set properties with no checks; the longs
 * start at 0 and the array at null until set.
 */
namespace MivaFen.Render.Mono
{
    internal class DomainDesigner
    {
        private long firstValue;
        private long secondValue;
        private long[] values;

        public DomainDesigner()
        {
        }

        internal long ViewPath
        {
            get
            {
                return this.firstValue;
            }

            set
            {
                this.firstValue = value;
            }
        }

        internal long DisableBuilder
        {
            get
            {
                return this.secondValue;
            }

            set
            {
                this.secondValue = value;
            }
        }

        /// <summary>
        /// The array is stored and returned by reference, so an element changed through one holder
        /// is seen by every other holder.
        /// </summary>
        internal long[] DisconnectConnection
        {
            get
            {
                return this.values;
            }

            set
            {
                this.values = value;
            }
        }
    }
}
