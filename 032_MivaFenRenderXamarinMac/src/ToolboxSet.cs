/*
 * Plain holder for two long values and a long array. It does no checks or copying, so the array
 * reference is shared with whoever sets it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolboxSet
    {
        private long firstValue;
        internal long OpenDomain
        {
            get => firstValue;
            set => firstValue = value;
        }

        private long secondValue;
        internal long ReduceIcon
        {
            get => secondValue;
            set => secondValue = value;
        }

        private long[] values;
        internal long[] DisableMemory
        {
            get { return values; }
            set { values = value; }
        }
    }
}
