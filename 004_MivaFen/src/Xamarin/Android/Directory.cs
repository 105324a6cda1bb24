/*
 * A singly linked node: ReplaceVector holds the next Directory and ExitTreeNode holds one
 * OutlineStream, and both start as null.
 */
namespace MivaFen.Xamarin.Android
{
    internal class Directory
    {
        private Directory next;
        private OutlineStream stream;

        internal Directory()
        {
            this.next = null;
            this.stream = null;
        }

        internal Directory ReplaceVector
        {
            get
            {
                return this.next;
            }
            set
            {
                this.next = value;
            }
        }

        internal OutlineStream ExitTreeNode
        {
            get
            {
                return this.stream;
            }
            set
            {
                this.stream = value;
            }
        }
    }
}
