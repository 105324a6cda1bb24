/*
 * Plain pair of integers, each behind a read/write property and zero until set.
 */
namespace MivaFen.Mono
{
    internal class PartitionLoader
    {
        private int activeUserData;
        private int generatorHandle;

        public PartitionLoader()
        {
        }

        internal int ClearPlugin
        {
            get
            {
                return this.activeUserData;
            }
            set
            {
                this.activeUserData = value;
            }
        }

        internal int OpenPackage
        {
            get
            {
                return this.generatorHandle;
            }
            set
            {
                this.generatorHandle = value;
            }
        }
    }
}
