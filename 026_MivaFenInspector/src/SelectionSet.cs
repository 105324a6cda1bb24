/*
 * Groups several child nodes of one StreamService as a single PartitionSite and keeps the items in
 * step with a raw SolutionList of their stored forms. The internal constructor turns each list
 * entry into a node through StreamService.LoadReference. Later inserts and replacements give
 * StreamService items the owner held in SelectMenuItem.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class SelectionSet : Collection<PartitionSite>, StreamDictionary, PartitionSite
    {
        SolutionList sessionEnabled;
        StreamService activeManager;

        public SelectionSet()
        {
            sessionEnabled = new SolutionList();
        }

        internal SelectionSet(StreamService lineAvailable, SolutionList managerInitialized, ContextConverter activeMessage)
        {
            activeManager = lineAvailable;
            sessionEnabled = managerInitialized;
            for (int childContainer = PaneManagerContextEditor.SaveLine(1075007); childContainer < managerInitialized.OpenQueue; childContainer += PaneManagerContextEditor.SaveLine(1075011))
            {
                // Entries that give null are skipped; each item is appended at the current count.
                PartitionSite sessionActivity = StreamService.LoadReference(lineAvailable, managerInitialized[childContainer], activeMessage);
                if (sessionActivity != null)
                {
                    // base.InsertItem skips the override, so the entry is not added to the list
                    // again.
                    base.InsertItem(this.Count, sessionActivity);
                }
            }
        }

        /// <summary>
        /// Setting the owner does not update items already held; StreamService.AddAssembly walks
        /// those items itself.
        /// </summary>
        internal StreamService SelectMenuItem
        {
            get { return activeManager; }
            set { activeManager = value; }
        }

        public OptionsConverter ReplaceTextFile
        {
            get { return sessionEnabled; }
        }

        protected override void InsertItem(int index, PartitionSite newItem)
        {
            // Inserting a SelectionSet as an item is refused with ArgumentOutOfRangeException.
            if (newItem is SelectionSet)
            {
                throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(50207));
            }
            base.InsertItem(index, newItem);
            // The item's stored form goes in at the same index, so both lists keep matching
            // positions.
            sessionEnabled.AddAspect(index, newItem.ReplaceTextFile);
            StreamService addService = newItem as StreamService;
            if (addService != null)
            {
                addService.SelectMenuItem = activeManager;
            }
        }

        protected override void SetItem(int index, PartitionSite newItem)
        {
            base.SetItem(index, newItem);
            sessionEnabled[index] = newItem.ReplaceTextFile;
            StreamService trimService = newItem as StreamService;
            if (trimService != null)
            {
                trimService.SelectMenuItem = activeManager;
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            sessionEnabled.TestSelection(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing the items also clears the list through DeployNode.
            sessionEnabled.DeployNode();
        }
    }
}
