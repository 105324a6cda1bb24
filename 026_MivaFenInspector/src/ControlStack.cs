/*
 * Keeps a list of IconLoader items in step with a QueueOptions array, mirroring each list change
 * onto the array through the item's BuildDomain object. The internal constructor wraps only the
 * QueueType entries of an existing array. As a result, list positions need not match array
 * positions. That is why SetItem finds the old object in the array by search rather than by index.
 */
namespace MivaFen.Inspector
{
    public class ControlStack : System.Collections.ObjectModel.Collection<IconLoader>
    {
        private QueueOptions firstContainer;

        public ControlStack()
        {

            this.firstContainer = new QueueOptions();
        }

        internal ControlStack(QueueOptions firstContainer)
        {
            this.firstContainer = firstContainer;

            for (int i = 0; i < firstContainer.AttachAspect; ++i)
            {
                QueueType dictionary = firstContainer[i] as QueueType;
                if (dictionary != null)
                {
                    IconLoader newContentStreamObject = new IconLoader(dictionary);

                    // base.InsertItem bypasses the override, so entries taken from the array are
                    // not added to it again.
                    base.InsertItem(this.Count, newContentStreamObject);
                }
            }
        }

        internal QueueOptions BuildDomain
        {
            get { return this.firstContainer; }
        }

        protected override void InsertItem(int index, IconLoader numberFormat)
        {
            // Call base InsertItem.
            base.InsertItem(index, numberFormat);

            // SortConfig returns -1 when the object is not yet in the array; only then is it
            // passed to DeleteProject with the list index, so one object inserted twice appears
            // once in the array.
            if (this.firstContainer.SortConfig(numberFormat.BuildDomain) == -1)
            {
                this.firstContainer.DeleteProject(index, numberFormat.BuildDomain);
            }
        }

        /// <summary>
        /// The old item is replaced in both the list and the PDF array.
        /// </summary>
        protected override void SetItem(int index, IconLoader viewport)
        {
            // Looked up before base.SetItem, while base[index] is still the old item; if the old
            // object wasn't in the array, the new one is appended instead.
            int arrayIndex = this.firstContainer.SortConfig(base[index].BuildDomain);

            // Call base.SetItem
            base.SetItem(index, viewport);

            if (arrayIndex == -1)
            {
                this.firstContainer.DisposeOutline(viewport.BuildDomain);
            }
            else
            {
                this.firstContainer[arrayIndex] = viewport.BuildDomain;
            }
        }

        protected override void RemoveItem(int index)
        {
            // Captured first because base.RemoveItem discards it; the array entry is then removed
            // by object rather than by position.
            IconLoader removedItem = base[index];

            // Remove item from the content stream object collection.
            base.RemoveItem(index);

            // remove item from the PDF array.
            this.firstContainer.JoinForm(removedItem.BuildDomain);
        }

        protected override void ClearItems()
        {
            // Clear content stream object collection.
            base.ClearItems();

            // Clear PDF array.
            this.firstContainer.DeployPartition();
        }
    }
}
