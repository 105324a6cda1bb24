/*
 * Holds a number, an EmulatorService reference and a flag as plain read-write properties; a new
 * instance starts with 0, null and false.
 */
namespace MivaFen.Wpf
{
    internal class PageManager
    {
        private int number;
        private EmulatorService service;
        private bool enabled;

        public PageManager()
        {
        }

        internal int ConnectOptions
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }

        internal EmulatorService SortBookmark
        {
            get
            {
                return this.service;
            }
            set
            {
                this.service = value;
            }
        }

        /// <summary>
        /// The flag is read and written as is, with no side effects on the number or the service.
        /// </summary>
        internal bool ListBitmap
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }
    }
}
