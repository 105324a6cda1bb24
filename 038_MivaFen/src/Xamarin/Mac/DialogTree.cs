/*
 * Base type that exposes a protected flag and an integer as read-only properties;
 * MethodSet.TestPath reads ShowDisk as the slot index.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DialogTree
    {
        protected bool messageToken;
        protected int outputHeader;

        public DialogTree()
        {
        }

        internal bool QuoteDisk
        {
            get
            {
                return messageToken;
            }
        }

        internal int ShowDisk
        {
            get
            {
                return outputHeader;
            }
        }
    }
}
