using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements a collection of connection string contexts.
    /// </summary>
    public class ConnectionSet : Collection<ConnectionContext>
    {
        /// <summary>
        /// Helper method that converts an object that implements the IDictionary interface into a collection of ConnectionContext objects.
        /// </summary>
        /// <param name="lineAvailable">An object that implements the IDictionary interface whose state will be written to this instance of the ConnectionSet class.</param>
        internal ConnectionSet(AddinHelper lineAvailable)
        {
            // Set reference to context
            this.lineAvailable = lineAvailable;

            // Get data contexts
            SolutionList solutionList = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502461), null) as SolutionList;
            // Check data context
            if (solutionList != null)
            {
                // Get dictionaryEnumerator
                for (int i = PaneManagerContextEditor.SaveLine(2641651); i < solutionList.OpenQueue; i += PaneManagerContextEditor.SaveLine(2641655))
                {
                    // Get connectionDictionary
                    AddinHelper connectionDictionary = solutionList[i] as AddinHelper;
                    // Entries that are not AddinHelper instances are skipped, so this collection
                    // can hold fewer items than the stored list.
                    if (connectionDictionary != null)
                    {
                        // The context wraps the stored dictionary itself, so its changes go
                        // straight to the shared store.
                        ConnectionContext connectionContext = new ConnectionContext(connectionDictionary);
                        // The dictionary is already in the stored list, so only the collection is filled
                        // here; the overridden InsertItem below is not used.
                        base.InsertItem(Count, connectionContext);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the collection of ConnectionContext objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item to insert.</param>
        /// <param name="newItem">The item to insert.</param>
        protected override void InsertItem(int index, ConnectionContext newItem)
        {
            // Get data contexts
            SolutionList solutionList = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502461), null) as SolutionList;
            // Check data context
            if (solutionList == null)
            {
                // Create data context
                solutionList = new SolutionList();
                // Set data context
                lineAvailable[SelectionLoader.generatorLength] = solutionList;
            }
            // Check for context
            if (solutionList.AttachBitmap(newItem.NavigateXmlFile) == PaneManagerContextEditor.SaveLine(2641643))
            {
                // Add item
                base.InsertItem(index, newItem);
                // Add object
                solutionList.AddAspect(index, newItem.NavigateXmlFile);
            }
        }

        /// <summary>
        /// Converts the collection of ConnectionContext objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item to insert.</param>
        /// <param name="newItem">The new item to insert.</param>
        protected override void SetItem(int index, ConnectionContext newItem)
        {
            // Get data contexts
            SolutionList solutionList = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502461), null) as SolutionList;
            // Check data context
            if (solutionList == null)
            {
                // Create data context
                solutionList = new SolutionList();
                // Set data context
                lineAvailable[SelectionLoader.generatorLength] = solutionList;
            }
            // Perform default operation
            base.SetItem(index, newItem);
            // Update context data
            solutionList[index] = newItem.NavigateXmlFile;
        }

        /// <summary>
        /// Converts the collection of ConnectionContext objects into an object that implements the IDictionary interface.
        /// </summary>
        /// <param name="index">The index of the item that needs to be removed.</param>
        protected override void RemoveItem(int index)
        {
            // Get item to remove
            ConnectionContext oldItem = base[index];
            // Perform default operation
            base.RemoveItem(index);
            // Get data contexts
            SolutionList solutionList = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(502461), null) as SolutionList;
            // Check data context
            if (solutionList != null)
            {
                // Remove item
                solutionList.QuoteWindow(oldItem.NavigateXmlFile);
                // Check for list count
                if (solutionList.OpenQueue == PaneManagerContextEditor.SaveLine(2641647))
                {
                    // When the last entry is removed, the key is cleared rather than left holding
                    // an empty list. The next InsertItem creates a fresh list under the same key.
                    lineAvailable[SelectionLoader.generatorLength] = null;
                }
            }
        }

        /// <summary>
        /// Converts the collection of ConnectionContext objects into an object that implements the IDictionary interface.
        /// </summary>
        protected override void ClearItems()
        {
            // Perform default operation
            base.ClearItems();
            // Clear data
            lineAvailable[SelectionLoader.generatorLength] = null;
        }

        // Private variables
        private AddinHelper lineAvailable;    // Data context
    }
}
