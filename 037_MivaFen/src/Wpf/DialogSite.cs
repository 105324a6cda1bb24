/*
 * A node of a singly linked list that pairs an opening index with a closing index. CopyAddin is
 * the next link. PathScope appends nodes, sorts them by ProcessSelection (the opening index) and
 * passes both indices to ResolvePair.
 */
namespace MivaFen.Wpf
{
    internal class DialogSite
    {
        private DialogSite next;
        private int openingIndex;
        private int closingIndex;
        /// <summary>
        /// The next link starts as null, so a new node is a one-element list.
        /// </summary>
        internal DialogSite(int openingIndex, int closingIndex)
        {
            this.openingIndex = openingIndex;
            this.closingIndex = closingIndex;
        }
        internal DialogSite CopyAddin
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
        internal int ProcessSelection
        {
            get
            {
                return openingIndex;
            }
            set
            {
                openingIndex = value;
            }
        }
        internal int ShowCondition
        {
            get
            {
                return closingIndex;
            }
            set
            {
                closingIndex = value;
            }
        }
    }
}
