/*
 * Keeps a list of PageType wrappers in step with a QueueOptions array: it wraps the array's
 * elements on construction, then mirrors each insert, replace, remove or clear on the collection
 * onto the array through the overridden Collection<T> hooks.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// A collection of pages in the current viewer.
    /// </summary>
    public class OptionsProvider : Collection<PageType>
    {
        private QueueOptions firstContainer;

        internal OptionsProvider(QueueOptions firstContainer)
        {
            this.firstContainer = firstContainer;

            // Elements that are not QueueType are skipped, so the collection can hold fewer items
            // than the array.
            for (int i = 0; i < firstContainer.AttachAspect; i = i + 1)
            {
                QueueType propertyCollection = firstContainer[i] as QueueType;
                if (propertyCollection != null)
                {
                    PageType item = new PageType(propertyCollection);
                    base.Add(item);
                }
            }
        }

        /// <summary>
        /// Insert pages
        /// </summary>
        protected override void InsertItem(int index, PageType newItem)
        {
            // The page is added only when SortConfig returns -1 for its Join value; otherwise the
            // insert is dropped without error and neither list changes.
            if(this.firstContainer.SortConfig(newItem.Join) == -1)
            {
                base.InsertItem(index, newItem);
                this.firstContainer.DeleteProject(index, newItem.Join);
            }
        }

        /// <summary>
        /// Set page
        /// </summary>
        protected override void SetItem(int index, PageType newItem)
        {
            base.SetItem(index, newItem);
            this.firstContainer[index] = newItem.Join;
        }

        /// <summary>
        /// Remove from the collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because afterwards the index points at the next
            // page.
            PageType removedItem = this[index];
            base.RemoveItem(index);
            this.firstContainer.JoinForm(removedItem.Join);
        }

        /// <summary>
        /// Clear the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            this.firstContainer.DeployPartition();
        }
    }
}
