/*
 * Holds two long values and an array of longs behind read-write properties, with no checks or
 * other logic; each property only returns or replaces its backing field.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class BitmapSerializer
    {
        private long firstValue;
        private long secondValue;
        private long[] values;

        internal long ProcessTeltanex
        {
            get { return firstValue; }
            set { firstValue = value; }
        }

        internal long RemoveLine
        {
            get { return secondValue; }
            set { secondValue = value; }
        }

        internal long[] UnregisterLine
        {
            get { return values; }
            set { values = value; }
        }
    }
}
