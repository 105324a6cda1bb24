/*
 * Builds a singly linked list of nodes, each holding two integers set by the constructor and later
 * changeable through properties.
 */
namespace MivaFen.Wpf
{
    internal class PaneList
    {
        private PaneList next;
        private int first;
        private int second;

        internal PaneList(int first, int second)
        {
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// The next node is null until it is assigned, which is what ends the list.
        /// </summary>
        internal PaneList ConnectOptions
        {
            get
            {
                return next;
            }
            set
            {
                next = value;
            }
        }

        internal int SortBookmark
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }

        internal int ListBitmap
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }
}
