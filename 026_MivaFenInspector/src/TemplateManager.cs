/*
 * Keeps a Collection of ContextSite items in step with a parallel list of their ViewOptions,
 * stored under urlHeader in the owner's SaveActivator. Each override updates both lists, creates
 * the parallel list when it is missing, and sets or clears DisposeCondition and the windowDisposed
 * back-reference. BuildDomain moves one item by an offset, using the base methods so that it can
 * adjust the parallel list by hand.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class TemplateManager : Collection<ContextSite>
    {
        private readonly XmlFileInvoker firstContainer;
        internal TemplateManager(XmlFileInvoker firstContainer)
        {
            this.firstContainer = firstContainer;
        }
        protected override void InsertItem(int index, ContextSite newItem)
        {
            // The item is added only when IndexOf matches the tested constant. Otherwise the call
            // returns without changing either list.
            if(IndexOf(newItem) == PaneScopeAspectDesigner.HideSolution(2642446))
            {
                QueueOptions graphDictionary = firstContainer.SaveActivator[SolutionEventArgs.urlHeader] as QueueOptions;
                if(graphDictionary == null)
                {
                    graphDictionary = new QueueOptions();
                    firstContainer.SaveActivator[SolutionEventArgs.urlHeader] = graphDictionary;
                }
                base.InsertItem(index, newItem);
                newItem.DisposeCondition = firstContainer;
                // The parallel entry is inserted at the same index, and the back-reference set,
                // only when SortConfig returns the tested value.
                if(graphDictionary.SortConfig(newItem.ViewOptions) == PaneScopeAspectDesigner.HideSolution(2642450))
                {
                    graphDictionary.DeleteProject(index, newItem.ViewOptions);
                    newItem.ViewOptions[SolutionEventArgs.windowDisposed] = firstContainer.SaveActivator;
                }
            }
        }
        protected override void SetItem(int index, ContextSite newItem)
        {
            // The outgoing item is detached before replacement, and the new item's ViewOptions
            // overwrites the slot at the same index.
            ContextSite item = Items[index];
            item.DisposeCondition = null;
            base.SetItem(index, newItem);
            newItem.DisposeCondition = firstContainer;
            QueueOptions graphDictionary = firstContainer.SaveActivator[SolutionEventArgs.urlHeader] as QueueOptions;
            if(graphDictionary == null)
            {
                graphDictionary = new QueueOptions();
                firstContainer.SaveActivator[SolutionEventArgs.urlHeader] = graphDictionary;
            }

            graphDictionary[index] = newItem.ViewOptions;
            newItem.ViewOptions[SolutionEventArgs.windowDisposed] = firstContainer.SaveActivator;
        }

        /// <summary>
        /// Detaches the item, then removes the parallel entry at the same index so that positions
        /// keep matching.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            ContextSite item = Items[index];
            item.DisposeCondition = null;
            base.RemoveItem(index);
            QueueOptions graphDictionary = firstContainer.SaveActivator[SolutionEventArgs.urlHeader] as QueueOptions;
            graphDictionary.ReplaceTemplate(index);
        }

        protected override void ClearItems()
        {
            // Walks from the last item back to the first, clearing each windowDisposed
            // back-reference, then drops the whole parallel list before emptying the collection.
            for(int index = Count - PaneScopeAspectDesigner.HideSolution(2642454); (index < PaneScopeAspectDesigner.HideSolution(2642462) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2642466); index -= PaneScopeAspectDesigner.HideSolution(2642458))
            {
                this[index].ViewOptions[SolutionEventArgs.windowDisposed] = null;
            }
            firstContainer.SaveActivator[SolutionEventArgs.urlHeader] = null;
            base.ClearItems();
        }

        /// <summary>
        /// Moves an item by activeAddress places. An item that is missing, a zero offset, or a
        /// target outside the collection is rejected with no change to either list. For example, an
        /// item at index 2 with offset -1 ends at index 1, and its parallel entry moves from 2 to
        /// 1.
        /// </summary>
        public bool BuildDomain(ContextSite firstContainer, int activeAddress)
        {
            int index = IndexOf(firstContainer);
            int rejected;
            if(index != PaneScopeAspectDesigner.HideSolution(2642470) && activeAddress != 0 && (index + activeAddress >= PaneScopeAspectDesigner.HideSolution(2642474) || activeAddress >= PaneScopeAspectDesigner.HideSolution(2642478)))
            {
                rejected = index + activeAddress < Count ? PaneScopeAspectDesigner.HideSolution(2642486) : (activeAddress > PaneScopeAspectDesigner.HideSolution(2642482) ? 1 : 0);
            }
            else
            {
                rejected = PaneScopeAspectDesigner.HideSolution(2642490);
            }
            if((byte)rejected != 0)
            {
                return PaneScopeAspectDesigner.HideSolution(2642494) != 0;
            }
            // The base methods are called directly, so the overrides do not detach and reattach
            // the item or change the parallel list twice.
            base.RemoveItem(index);
            base.InsertItem(index + activeAddress, firstContainer);
            QueueOptions graphDictionary = this.firstContainer.SaveActivator[SolutionEventArgs.urlHeader] as QueueOptions;
            WindowLoader windowLoader = graphDictionary[index];
            graphDictionary.ReplaceTemplate(index);
            graphDictionary.DeleteProject(index + activeAddress, windowLoader);
            return PaneScopeAspectDesigner.HideSolution(2642498) != 0;
        }
    }
}
