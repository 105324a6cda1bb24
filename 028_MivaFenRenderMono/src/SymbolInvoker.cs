/*
 * Holds two long values and an array of longs, exposed through the PrintStream, ShowQueue and
 * JoinBuilder properties with no validation; the parameterless constructor leaves every field at
 * zero or null.
 */
namespace MivaFen.Render.Mono
{
    internal class SymbolInvoker
    {
        long locationId;
        long dataSize;
        long[] offsets;

        public SymbolInvoker()
        {
        }

        internal long PrintStream
        {
            get
            {
                return locationId;
            }
            set
            {
                locationId = value;
            }
        }

        internal long ShowQueue
        {
            get
            {
                return dataSize;
            }
            set
            {
                dataSize = value;
            }
        }

        /// <summary>
        /// Returns and stores the array reference itself, so changes made by the caller are visible
        /// through this holder.
        /// </summary>
        internal long[] JoinBuilder
        {
            get
            {
                return offsets;
            }
            set
            {
                offsets = value;
            }
        }
    }
}
