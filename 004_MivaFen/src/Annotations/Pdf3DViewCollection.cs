using System.Collections.ObjectModel;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Keeps the loaded 3D views in step with the backing PDF array: every change to the list is
    /// repeated on the array.
    /// </summary>
    public class Pdf3DViewCollection : Collection<Pdf3DView>
    {
        private PdfCosArray versionCache;

        internal Pdf3DViewCollection(PdfCosArray moveActionMenuItems)
        {
            versionCache = moveActionMenuItems;

            // populate collection from version cache
            for (int i = 0; i < moveActionMenuItems.Length; i++)
            {
                // Entries that are not dictionaries are skipped, so they never appear in the list.
                PdfCosDictionary menuItemDictionary = moveActionMenuItems[i] as PdfCosDictionary;
                if (menuItemDictionary != null)
                {
                    Pdf3DView menuItem = new Pdf3DView(menuItemDictionary);

                    base.InsertItem(this.Count, menuItem);
                }
            }
        }

        /// <summary>
        /// A view whose dictionary is already in the array is ignored. The list and the array both
        /// stay unchanged, and no error is raised.
        /// </summary>
        protected override void InsertItem(int index, Pdf3DView newItem)
        {
            // if view is not yet in version cache
            if (versionCache.IndexOf(newItem.RebuildToolbar) == -1)
            {
                // insert in collection
                base.InsertItem(index, newItem);

                // sync version cache
                versionCache.Insert(index, newItem.RebuildToolbar);
            }
        }

        protected override void SetItem(int index, Pdf3DView newItem)
        {
            // set in collection
            base.SetItem(index, newItem);

            // sync version cache
            versionCache[index] = newItem.RebuildToolbar;
        }

        protected override void RemoveItem(int index)
        {
            // Read the item before removing it, because afterwards this[index] is the next item.
            Pdf3DView removedItem = this[index];

            // remove in collection
            base.RemoveItem(index);

            // sync version cache
            versionCache.Remove(removedItem.RebuildToolbar);
        }

        protected override void ClearItems()
        {
            // clear in collection
            base.ClearItems();

            // sync version cache
            versionCache.Clear();
        }
    }
}
