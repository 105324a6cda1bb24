namespace MivaFen.Inspector
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Collection whose items mirror the dictionaries in the array stored in the owner's
    /// dictionary. Inserts, replacements and removals also edit that array.
    /// </summary>
    public class DiskService : System.Collections.ObjectModel.Collection<ServerAttribute>
    {
        private AddinHelper lineAvailable;
        internal DiskService(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            // A missing array gives an empty collection. Entries that are not dictionaries are
            // skipped, so item indexes can differ from array positions.
            SolutionList list2 = lineAvailable.UncheckDirectory(MivaFen.Inspector.SelectionLoader.filterList.AddMethod, null) as SolutionList;
            if (list2 != null)
            {
                for (int i = 0; i < list2.OpenQueue; i++)
                {
                    AddinHelper aspectList = list2[i] as AddinHelper;
                    if (aspectList != null)
                    {
                        ServerAttribute item = new ServerAttribute(aspectList);
                        base.Add(item);
                    }
                }
            }
        }

        protected override void InsertItem(int index, ServerAttribute newItem)
        {
            SolutionList list = lineAvailable.UncheckDirectory(MivaFen.Inspector.SelectionLoader.filterList.AddMethod, null) as SolutionList;
            if (list == null)
            {
                list = new SolutionList();
                lineAvailable[MivaFen.Inspector.SelectionLoader.filterList] = list;
            }
            // The item is added to the collection and the array only when AttachBitmap returns 4.
            // Otherwise the insert does nothing.
            if (list.AttachBitmap(newItem.NavigateXmlFile) == 4)
            {
                base.InsertItem(index, newItem);
                list.AddAspect(index, newItem.NavigateXmlFile);
            }
        }

        protected override void SetItem(int index, ServerAttribute newItem)
        {
            SolutionList list = lineAvailable.UncheckDirectory(MivaFen.Inspector.SelectionLoader.filterList.AddMethod, null) as SolutionList;
            if (list == null)
            {
                list = new SolutionList();
                lineAvailable[MivaFen.Inspector.SelectionLoader.filterList] = list;
            }
            // The collection is updated first, then the array entry at the same index.
            base.SetItem(index, newItem);
            list[index] = newItem.NavigateXmlFile;
        }

        protected override void RemoveItem(int index)
        {
            // The item is captured before removal so its dictionary can be found and removed from
            // the array.
            ServerAttribute removedItem = base[index];
            base.RemoveItem(index);
            SolutionList list = lineAvailable[MivaFen.Inspector.SelectionLoader.filterList] as SolutionList;
            if (list != null)
            {
                list.QuoteWindow(removedItem.NavigateXmlFile);
                // An emptied array is removed from the dictionary rather than left as an empty
                // list.
                if (list.OpenQueue == 0)
                {
                    lineAvailable[MivaFen.Inspector.SelectionLoader.filterList] = null;
                }
            }
        }

        protected override void ClearItems()
        {
            // Clearing drops the whole array entry along with the items.
            base.ClearItems();
            lineAvailable[MivaFen.Inspector.SelectionLoader.filterList] = null;
        }
    }
}
