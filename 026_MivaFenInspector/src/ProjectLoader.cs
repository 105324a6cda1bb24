/*
 * A collection of MethodOptions that can mirror its contents into a WindowInfo stored under
 * activeLine in the owning ContextLoader's ShowMenu. Each mirrored item becomes a two-entry
 * WindowInfo holding its JoinControl and UnregisterDirectory text at the same index. Insert,
 * replace and remove are mirrored only while the ReplaceFile flag is true. Clearing always empties
 * the backing array.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class ProjectLoader : Collection<MethodOptions>
    {
        ContextLoader logID;
        bool firstContainer;

        internal ProjectLoader(ContextLoader logID)
        {
            this.logID = logID;
        }

        internal bool ReplaceFile
        {
            get { return firstContainer; }
            set { firstContainer = value; }
        }

        protected override void InsertItem(int index, MethodOptions newItem)
        {
            if (firstContainer == true)
            {
                // The backing array is updated before the base insertion, so both lists end with
                // the item at the same index.
                WindowInfo npd = logID.ShowMenu[TextFileConverter.activeLine] as WindowInfo;
                WindowInfo toc = new WindowInfo();
                toc.ConnectDirectory(new IconInvoker(newItem.JoinControl));
                toc.ConnectDirectory(new IconInvoker(newItem.UnregisterDirectory));
                npd.IncreaseBuilder(index, toc);
            }
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, MethodOptions newItem)
        {
            if (firstContainer == true)
            {
                WindowInfo npd = logID.ShowMenu[TextFileConverter.activeLine] as WindowInfo;
                WindowInfo toc = new WindowInfo();
                toc.ConnectDirectory(new IconInvoker(newItem.JoinControl));
                toc.ConnectDirectory(new IconInvoker(newItem.UnregisterDirectory));
                npd[index] = toc;
            }
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            if (firstContainer == true)
            {
                WindowInfo npd = logID.ShowMenu[TextFileConverter.activeLine] as WindowInfo;
                npd.EditImage(index);
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Unlike the other overrides, this runs whether or not the flag is set.
            WindowInfo ls = logID.ShowMenu[TextFileConverter.activeLine] as WindowInfo;
            ls.AddQueue();

            base.ClearItems();
        }

        /// <summary>
        /// Returns the index of the first item whose JoinControl equals the text by ordinal string
        /// equality, or -1 when there is no match or the collection is empty.
        /// </summary>
        internal int UnregisterDirectory(string logID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].JoinControl == logID)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
