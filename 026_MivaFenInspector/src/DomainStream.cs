using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents a collection of links, each corresponding to a report.
    /// </summary>
    public class DomainStream : Collection<NetworkConverter>
    {
        /// <summary>
        /// Initializes a new instance of the DomainStream class from objects that were previously serialized to the context.
        /// </summary>
        /// <param name="lineAvailable">The list that holds the serialized objects.</param>
        internal DomainStream(SolutionList lineAvailable)
        {
            // Set reference
            this.lineAvailable = lineAvailable;

            // Check for data count
            for (int i = PaneManagerContextEditor.SaveLine(2642195); i < lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(2642199))
            {
                // Get data instance
                AddinHelper linkAddinHelper = lineAvailable[i] as AddinHelper;
                // Entries that are not AddinHelper instances are skipped. The others are already
                // in the list, so only the collection is filled; InsertItem is not used.
                if (linkAddinHelper != null)
                {
                    // Create new instance
                    NetworkConverter printableLink = new NetworkConverter(linkAddinHelper);

                    // Add new instance
                    base.InsertItem(Count, printableLink);
                }
            }
        }

        /// <summary>
        /// Converts the collection of NetworkConverter objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item to insert.</param>
        /// <param name="newItem">The NetworkConverter item to insert.</param>
        protected override void InsertItem(int index, NetworkConverter newItem)
        {
            // Check for non-null object
            if (lineAvailable.AttachBitmap(newItem.EditConfig) == PaneManagerContextEditor.SaveLine(2642191))
            {
                // Insert item
                base.InsertItem(index, newItem);

                // Insert item
                lineAvailable.AddAspect(index, newItem.EditConfig);
            }
        }

        /// <summary>
        /// Converts the collection of NetworkConverter objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item to insert.</param>
        /// <param name="newItem">The new NetworkConverter item to insert.</param>
        protected override void SetItem(int index, NetworkConverter newItem)
        {
            // Perform default operation
            base.SetItem(index, newItem);

            // Set item
            lineAvailable[index] = newItem.EditConfig;
        }

        /// <summary>
        /// Converts the collection of NetworkConverter objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item that needs to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // Get item to remove
            NetworkConverter oldItem = base[index];

            // Perform default operation
            base.RemoveItem(index);

            // Remove object
            lineAvailable.QuoteWindow(oldItem.EditConfig);
        }

        /// <summary>
        /// Converts the collection of NetworkConverter objects into an object that implements the IDictionary interface.
        /// </summary>
        protected override void ClearItems()
        {
            // Perform default operation
            base.ClearItems();

            // Clear collection
            lineAvailable.DeployNode();
        }

        // Private variables
        private SolutionList lineAvailable;    // SolutionList instance for collection data management
    }
}
