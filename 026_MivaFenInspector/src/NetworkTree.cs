/*
 * Keeps a typed list of EditorSite items in step with a raw SolutionList. It mirrors each insert,
 * replace, remove and clear at the same index and stores each item's AttachCommand dictionary as
 * the list entry.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class NetworkTree : Collection<EditorSite>
    {
        SolutionList moduleCount;

        public NetworkTree()
        {
            moduleCount = new SolutionList();
        }

        internal NetworkTree(SolutionList lineAvailable)
        {
            // Wraps an existing list in place of a new one; StreamService stores this list under
            // namePosition.
            moduleCount = lineAvailable;
        }

        internal OptionsConverter NavigateXmlFile
        {
            get { return moduleCount; }
        }

        protected override void InsertItem(int index, EditorSite newItem)
        {
            base.InsertItem(index, newItem);
            moduleCount.AddAspect(index, newItem.AttachCommand);
        }

        protected override void SetItem(int index, EditorSite newItem)
        {
            base.SetItem(index, newItem);
            moduleCount[index] = newItem.AttachCommand;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            moduleCount.TestSelection(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            moduleCount.DeployNode();
        }
    }
}
