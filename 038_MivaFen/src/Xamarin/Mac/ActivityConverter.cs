/*
 * Holds two integers, each read and written with no checks through its own internal property; a
 * new instance starts with both at zero.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ActivityConverter
    {
        private int activeOptions;

        private int parentFilter;

        public ActivityConverter()
        {
        }
        internal int UpdateSelection
        {
            set { this.activeOptions = value; }
            get { return this.activeOptions; }
        }
        internal int IncreaseDevice
        {
            set { this.parentFilter = value; }
            get { return this.parentFilter; }
        }
    }
}
