/*
 * Keeps an ordered list of AspectEventArgs, pruning entries whose DeployMenuItem check against a
 * neighbour returns false.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;

    internal class SelectionLayout
    {
        internal List<AspectEventArgs> disableList;

        internal SelectionLayout() => this.disableList = new List<AspectEventArgs>();

        /// <summary>
        /// Before appending, drops the current last entry if its predecessor's check against it
        /// fails.
        /// </summary>
        internal void QuoteStub(AspectEventArgs flag)
        {
            int len = this.disableList.Count;
            if (len > 1)
            {
                if (!this.disableList[len - 2].DeployMenuItem(this.disableList[len - 1]))
                {
                    this.disableList.RemoveAt(len - 1);
                }
            }

            this.disableList.Add(flag);
        }

        internal void AllocateToolbox(AspectEventArgs flag)
        {
            if (this.disableList.Count > 0)
            {
                this.disableList[this.disableList.Count - 1] = flag;
            }
            else
            {
                this.disableList.Add(flag);
            }
        }

        /// <summary>
        /// Walks back from the end, removing the entry before the last while the check fails, so
        /// the last entry survives. With inverse, it also drops last entries that fail against the
        /// first. A one-entry list is left as it is.
        /// </summary>
        internal void QuoteTreeNode(bool inverse)
        {
            int len = this.disableList.Count;

            {
                while (len > 1)
                {
                    if (this.disableList[len - 2].DeployMenuItem(this.disableList[len - 1]))
                    {
                        break;
                    }

                    AspectEventArgs flag = this.disableList[len - 1];
                    this.disableList.RemoveAt(len - 1);
                    len = this.disableList.Count;
                    this.disableList[len - 1] = flag;
                }
            }
            if (inverse)
            {
                while (len > 1)
                {
                    if (this.disableList[len - 1].DeployMenuItem(this.disableList[0]))
                    {
                        break;
                    }

                    this.disableList.RemoveAt(len - 1);
                    len = this.disableList.Count;
                }
            }
        }
    }
}
