namespace MivaFen.Inspector
{
    /// <summary>
    /// Same list-to-array mirroring as the content object collection, keyed on each item's Publish
    /// value.
    /// </summary>
    public class DeploymentTable : System.Collections.ObjectModel.Collection<ImageType>
    {
        private QueueOptions firstContainer;

        public DeploymentTable()
        {
            this.firstContainer = new QueueOptions();
        }

        internal DeploymentTable(QueueOptions firstContainer)
        {
            this.firstContainer = firstContainer;

            for (int i = 0; i < firstContainer.AttachAspect; ++i)
            {
                QueueType dictionary = firstContainer[i] as QueueType;
                if (dictionary != null)
                {
                    ImageType newResource = new ImageType(dictionary);

                    base.InsertItem(this.Count, newResource);
                }
            }
        }

        internal QueueOptions BuildDomain
        {
            get { return this.firstContainer; }
        }

        protected override void InsertItem(int index, ImageType newViewport)
        {
            // Call base InsertItem.
            base.InsertItem(index, newViewport);

            // Added only when not already present, to avoid duplicates in the PDF array.
            if (this.firstContainer.SortConfig(newViewport.Publish) == -1)
            {
                this.firstContainer.DeleteProject(index, newViewport.Publish);
            }
        }

        protected override void SetItem(int index, ImageType viewport)
        {
            int arrayIndex = this.firstContainer.SortConfig(this[index].Publish);

            // Call base.SetItem
            base.SetItem(index, viewport);

            // The old item is replaced in the PDF array at its own position, or the new one added.
            if (arrayIndex == -1)
            {
                this.firstContainer.DisposeOutline(viewport.Publish);
            }
            else
            {
                this.firstContainer[arrayIndex] = viewport.Publish;
            }
        }

        protected override void RemoveItem(int index)
        {
            ImageType removedItem = base[index];

            // Remove item from the content stream resource collection.
            base.RemoveItem(index);

            // Remove item from the PDF array.
            this.firstContainer.JoinForm(removedItem.Publish);
        }

        protected override void ClearItems()
        {
            // Clear content stream resource collection.
            base.ClearItems();

            // Clear PDF array.
            this.firstContainer.DeployPartition();
        }
    }
}
