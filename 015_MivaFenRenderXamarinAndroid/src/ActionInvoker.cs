/*
 * Stores doubles in one growable array that can be read from either end: pushes and pops work at a
 * top index, dequeues move a bottom index up, and the live items are the slots between the two.
 * When a removal leaves nothing, both indices are reset so the array is reused from slot 0. The
 * array only grows, 128 slots at a time.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// A utility stack data structure, optimized for performance (minimal reallocation).
    /// </summary>
    internal class ActionInvoker
    {
        private bool userDataList;
        private double[] currentNode;
        /// <summary>
        /// Index of the top item, or -1 when empty.
        /// </summary>
        private int addressCache;
        /// <summary>
        /// Index of the oldest live item; slots below it are dead.
        /// </summary>
        private int captionEnabled;

        internal ActionInvoker()
            : this(128)
        {
        }

        internal ActionInvoker(int userDataList)
            : this(userDataList, false)
        {
        }

        internal ActionInvoker(int userDataList, bool currentNode)
        {
            this.currentNode = new double[userDataList];
            this.addressCache = -1;
            this.captionEnabled = 0;
            this.userDataList = currentNode;
        }

        internal int UpdateMenuItem
        {
            // Live item count, e.g. top 4 and bottom 2 give 3; empty gives -1 - 0 + 1 = 0.
            get { return this.addressCache - this.captionEnabled + 1; }
        }


        internal void OpenBitmap(double userDataList)
        {
            // Grows while the top is on the last slot. A capacity of 0 also grows here, since -1
            // >= -1, giving 128 slots.
            if (this.addressCache >= (this.currentNode.Length - 1))
            {
                double[] newData = new double[this.currentNode.Length + 128];
                System.Array.Copy(this.currentNode, 0, newData, 0,
                    this.currentNode.Length);
                this.currentNode = newData;
            }

            this.addressCache = this.addressCache + 1;
            this.currentNode[this.addressCache] = userDataList;
        }

        /// <summary>
        /// Returns the top item without removing it, or 0 when empty, so a stored 0 and an empty
        /// stack look alike.
        /// </summary>
        internal double DeleteAction()
        {
            if (this.UpdateMenuItem == 0)
            {
                return 0d;
            }

            return this.currentNode[this.addressCache];
        }

        internal double InsertResource()
        {
            if (this.UpdateMenuItem == 0)
            {
                return 0d;
            }

            double value = this.currentNode[this.addressCache];
            this.addressCache--;

            // Resetting on the last removal lets later pushes start again at slot 0 instead of
            // growing.
            if (this.UpdateMenuItem == 0)
            {
                CopyAddin();
            }

            return value;
        }

        /// <summary>
        /// Removes from the bottom, queue style; returns 0 when empty.
        /// </summary>
        internal double QuotePath()
        {
            double value = 0d;
            if (this.UpdateMenuItem == 0)
            {
                return 0d;
            }

            value = this.currentNode[this.captionEnabled];
            this.captionEnabled++;

            if (this.UpdateMenuItem == 0)
            {
                CopyAddin();
            }

            return value;
        }

        internal void CopyAddin()
        {
            this.addressCache = -1;
            this.captionEnabled = 0;
        }

        /// <summary>
        /// Index 0 is the bottom item; nothing is checked against the top.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("CopyResource")]
        internal double this[int userDataList]
        {
            get
            {
                return this.currentNode[userDataList + this.captionEnabled];
            }
        }

        /// <summary>
        /// Rotates the top n items (n is the first argument) by j places, wrapping within the
        /// group. E.g. n=3 over a,b,c with c on top: j=1 gives c,a,b and j=-1 gives b,c,a.
        /// </summary>
        internal void QuoteDisk(int userDataList, int currentNode)
        {
            if (userDataList == 0 || currentNode == 0 || (currentNode % userDataList == 0))
            {
                return;
            }

            // The C# remainder keeps the sign of j, so the sign still selects the branch below.
            currentNode = currentNode % userDataList;
            double[] newData = new double[userDataList];
            if (currentNode > 0)
            {
                int newIndex = currentNode;
                for (int i = 0; i < userDataList; i++)
                {
                    newData[newIndex] = this.currentNode[this.addressCache - userDataList + 1 + i];
                    newIndex++;
                    if (newIndex >= newData.Length)
                    {
                        newIndex = 0;
                    }
                }
            }
            else
            {
                int newIndex = newData.Length + currentNode - 1;
                for (int i = userDataList - 1; i >= 0; i--)
                {
                    newData[newIndex] = this.currentNode[this.addressCache - (userDataList - 1 - i)];
                    newIndex--;
                    if (newIndex < 0)
                    {
                        newIndex = newData.Length - 1;
                    }
                }
            }

            // Writes the rotated group back over the same top n slots.
            System.Array.Copy(newData, 0, this.currentNode, this.addressCache - newData.Length + 1,
                newData.Length);
        }
    }
}
