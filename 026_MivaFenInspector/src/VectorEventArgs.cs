/*
 * Holds the ContextInvoker objects of one TeltanexEventArgs and keeps the owner's
 * RemoveProcess.CloseSolution list of stacks at matching indices. Every public change goes through
 * the Collection<T> overrides. These update both lists and then send a FunctionService notice to
 * the owner's ToggleDatabase when one is attached. RebuildAddin and AttachDrive change only this
 * collection and send nothing.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class VectorEventArgs : Collection<ContextInvoker>
    {
        private TeltanexEventArgs lineAvailable;
        /// <summary>
        /// Exposed as SaveLine. While it is true, InsertItem's decision to notify comes from a
        /// looked-up value instead of from whether a ToggleDatabase exists.
        /// </summary>
        private bool managerInitialized;
        internal VectorEventArgs(TeltanexEventArgs lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }
        internal bool SaveLine
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }
        /// <summary>
        /// Rejects null, then stores the item and sets its TestOutline to this collection's owner,
        /// so the item's later notices reach the same owner. ExtractOutline comes from DetachStore
        /// when a ToggleDatabase exists.
        /// </summary>
        protected override void InsertItem(int index, ContextInvoker item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828));
            }
            base.InsertItem(index, item);
            item.TestOutline = lineAvailable;
            item.ExtractOutline = lineAvailable.ToggleDatabase != null ? lineAvailable.ToggleDatabase.DetachStore() : PaneManagerContextEditor.SaveLine(16909);
            // A stack whose FormatPartition is already set is not added to the parallel list here.
            if (item.OpenQueue.FormatPartition == null)
            {
                lineAvailable.RemoveProcess.CloseSolution.Insert(index, item.OpenQueue);
            }
            // For example, with the flag false and a ToggleDatabase attached, one insertion notice
            // goes out holding the item mapped to its index.
            if (managerInitialized ? PaneManagerContextEditor.SaveLine(16913) != 0 : lineAvailable.ToggleDatabase != null)
            {
                Dictionary<ContextInvoker, int> items = new Dictionary<ContextInvoker, int> { { item, index } };
                lineAvailable.ToggleDatabase.AddAssembly(new FunctionService((DockingPaneTree)PaneManagerContextEditor.SaveLine(16917), items, lineAvailable, lineAvailable.ToggleDatabase.JoinEmulator.IndexOf(lineAvailable)), null);
            }
        }
        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal so it can be named in the notice. The
            // parallel list loses the entry at the same index.
            ContextInvoker removed = this[index];
            base.RemoveItem(index);
            lineAvailable.RemoveProcess.CloseSolution.RemoveAt(index);
            if (lineAvailable.ToggleDatabase != null)
            {
                Dictionary<ContextInvoker, int> items = new Dictionary<ContextInvoker, int> { { removed, index } };
                lineAvailable.ToggleDatabase.AddAssembly(new FunctionService((DockingPaneTree)PaneManagerContextEditor.SaveLine(16921), items, lineAvailable, lineAvailable.ToggleDatabase.JoinEmulator.IndexOf(lineAvailable)), null);
            }
        }
        /// <summary>
        /// Replacement is a remove followed by an insert. Two notices are therefore sent, and the
        /// new item gets its owner and ExtractOutline from InsertItem.
        /// </summary>
        protected override void SetItem(int index, ContextInvoker item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15828));
            }
            RemoveItem(index);
            InsertItem(index, item);
        }
        /// <summary>
        /// Empties both lists. The notice carries no item map, since every item is gone.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            lineAvailable.RemoveProcess.CloseSolution.Clear();
            if (lineAvailable.ToggleDatabase != null)
            {
                lineAvailable.ToggleDatabase.AddAssembly(new FunctionService((DockingPaneTree)PaneManagerContextEditor.SaveLine(16925), null, lineAvailable, lineAvailable.ToggleDatabase.JoinEmulator.IndexOf(lineAvailable)), null);
            }
        }
        /// <summary>
        /// Calls the base ClearItems directly, skipping the parallel list and the notice that
        /// ClearItems sends.
        /// </summary>
        internal void RebuildAddin()
        {
            base.ClearItems();
        }
        /// <summary>
        /// Removes a group of items with a single notice. Each item is first mapped to its current
        /// index. Dictionary.Add throws on a duplicate item, and IndexOf gives -1 for an item that
        /// is not in the collection.
        /// </summary>
        public void ReplaceComponent(IEnumerable<ContextInvoker> lineAvailable)
        {
            Dictionary<ContextInvoker, int> items = new Dictionary<ContextInvoker, int>();
            foreach (ContextInvoker item in lineAvailable)
            {
                items.Add(item, IndexOf(item));
            }
            int[] managerInitialized = new int[items.Count];
            items.Values.CopyTo(managerInitialized, PaneManagerContextEditor.SaveLine(16929));
            // Positions are removed one at a time, and each removal shifts later items down. The
            // sorted indices must therefore be walked from the largest down, which is why the loop
            // starts near the end of the array and subtracts from i on each step.
            Array.Sort(managerInitialized);
            for (int i = managerInitialized.Length - PaneManagerContextEditor.SaveLine(16933); (i < PaneManagerContextEditor.SaveLine(16941) ? 1 : 0) == PaneManagerContextEditor.SaveLine(16945); i -= PaneManagerContextEditor.SaveLine(16937))
            {
                // Using base removal avoids one notice per item. The parallel list is trimmed at
                // the same position.
                base.RemoveItem(managerInitialized[i]);
                this.lineAvailable.RemoveProcess.CloseSolution.RemoveAt(managerInitialized[i]);
            }
            if (this.lineAvailable.ToggleDatabase != null)
            {
                // The single notice carries the whole item-to-index map built before any removal.
                this.lineAvailable.ToggleDatabase.AddAssembly(new FunctionService((DockingPaneTree)PaneManagerContextEditor.SaveLine(16949), items, this.lineAvailable, this.lineAvailable.ToggleDatabase.JoinEmulator.IndexOf(this.lineAvailable)), null);
            }
        }
        /// <summary>
        /// Finds the item that wraps the same stack as the given VectorDictionary and puts the new
        /// object in its place through the base SetItem. No notice is sent and the parallel list is
        /// untouched. Only the first match is replaced, and the result says whether a match was
        /// found.
        /// </summary>
        internal bool AttachDrive(VectorDictionary lineAvailable)
        {
            bool replaced = PaneManagerContextEditor.SaveLine(16953) != 0;
            for (int i = PaneManagerContextEditor.SaveLine(16957); i < Count; i += PaneManagerContextEditor.SaveLine(16965))
            {
                if (this[i].OpenQueue == lineAvailable.OpenQueue)
                {
                    base.SetItem(i, lineAvailable);
                    lineAvailable.TestOutline = this.lineAvailable;
                    replaced = PaneManagerContextEditor.SaveLine(16961) != 0;
                    break;
                }
            }
            return replaced;
        }
    }
}
