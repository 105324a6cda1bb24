/*
 * Holds a field's options as DialogConverter items. While its SaveLine flag is on, it mirrors each
 * insert, replace and remove into the owner's options list at SelectionLoader.outputID as an
 * (export, display) pair of strings, the layout ViewPane reads. DriveFactory.ViewPane turns the
 * flag off while loading options from that list and on afterwards.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class ConfigSerializer : Collection<DialogConverter>
    {
        private DriveFactory lineAvailable;
        /// <summary>
        /// The write-back flag; it is false until ViewPane sets it.
        /// </summary>
        private bool managerInitialized;

        internal ConfigSerializer(DriveFactory lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal bool SaveLine
        {
            get { return managerInitialized; }
            set { managerInitialized = value; }
        }

        /// <summary>
        /// Each hook updates the options list before the base call, so both stay at the same
        /// indices; the list must exist, or the access throws NullReferenceException.
        /// </summary>
        protected override void InsertItem(int index, DialogConverter newItem)
        {
            if (managerInitialized == true)
            {
                SolutionList objList = lineAvailable.DetachVector[SelectionLoader.outputID] as SolutionList;
                SolutionList tekstList = new SolutionList();
                tekstList.ExtractOutline(new BuilderResolver(newItem.ReplaceComponent));
                tekstList.ExtractOutline(new BuilderResolver(newItem.RebuildAddin));
                objList.AddAspect(index, tekstList);
            }
            base.InsertItem(index, newItem);
        }

        protected override void SetItem(int index, DialogConverter newItem)
        {
            if (managerInitialized == true)
            {
                SolutionList objList = lineAvailable.DetachVector[SelectionLoader.outputID] as SolutionList;
                SolutionList tekstList = new SolutionList();
                tekstList.ExtractOutline(new BuilderResolver(newItem.ReplaceComponent));
                tekstList.ExtractOutline(new BuilderResolver(newItem.RebuildAddin));
                objList[index] = tekstList;
            }
            base.SetItem(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            if (managerInitialized == true)
            {
                SolutionList objList = lineAvailable.DetachVector[SelectionLoader.outputID] as SolutionList;
                objList.TestSelection(index);
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Unlike the other hooks, this clears the options list whatever the flag is.
            SolutionList objList = lineAvailable.DetachVector[SelectionLoader.outputID] as SolutionList;
            objList.DeployNode();
            base.ClearItems();
        }

        /// <summary>
        /// Linear search by export value; returns the first match, or -1.
        /// </summary>
        internal int RebuildAddin(string lineAvailable)
        {
            for (int index = 0; index < Count; index += 1)
            {
                if (this[index].ReplaceComponent == lineAvailable)
                {
                    return index;
                }
            }
            return -1;
        }
    }
}
