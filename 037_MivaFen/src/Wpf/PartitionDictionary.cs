/*
 * Holds two integers as plain read-write properties, both 0 on a new instance and never derived
 * from each other.
 */
namespace MivaFen.Wpf
{
    internal class PartitionDictionary
    {
        private int first;
        private int second;

        public PartitionDictionary()
        {
        }

        internal int NavigateForm
        {
            get
            {
                return this.first;
            }
            set
            {
                this.first = value;
            }
        }

        internal int ConnectOptions
        {
            get
            {
                return this.second;
            }
            set
            {
                this.second = value;
            }
        }
    }
}
