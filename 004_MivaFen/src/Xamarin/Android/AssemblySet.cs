/*
 * Holds two values, an int position and a DeviceEventArgs element, each behind an internal get/set
 * property with no checks.
 */
namespace MivaFen.Xamarin.Android
{
    class AssemblySet
    {
        private int m_position;

        private DeviceEventArgs m_element;

        internal int NavigateMenuItem
        {
            get
            {
                return this.m_position;
            }
            set
            {
                this.m_position = value;
            }
        }

        internal DeviceEventArgs OrderMenuItem
        {
            get
            {
                return this.m_element;
            }
            set
            {
                this.m_element = value;
            }
        }

    }
}
