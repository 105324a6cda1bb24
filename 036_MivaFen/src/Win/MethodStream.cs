/*
 * Holds a count, a DeviceLayout and a writing flag as plain settable state. The constructor leaves
 * the count at zero, the layout at its default and the flag false until callers assign them.
 */
namespace MivaFen.Win
{
    internal class MethodStream
    {
        private int _count;
        private DeviceLayout _layout;
        private bool _writing;

        public MethodStream()
        {
        }

        /// <summary>
        /// Count is not tied to the layout, and nothing here validates it.
        /// </summary>
        internal int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        internal DeviceLayout Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                _layout = value;
            }
        }

        internal bool Writing
        {
            get
            {
                return _writing;
            }
            set
            {
                _writing = value;
            }
        }
    }
}
