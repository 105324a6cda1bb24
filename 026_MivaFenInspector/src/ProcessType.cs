/*
 * Holds QueueManager items and mirrors each one into a SolutionList as two entries: its
 * BuilderResolver identifier and its store. The constructor fills that list by flattening a nested
 * store found under generatorCount and then lastMessage, and recreates the items from it. The
 * overridden collection methods keep the list in step on insert, replace, remove and clear.
 * ReplaceComponent rewrites every identifier through TreeNodeQueue and then reorders the items by
 * identifier. The string indexer finds an item by identifier.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class ProcessType : Collection<QueueManager>
    {
        /// <summary>
        /// Flat backing list. Its entries sit at positions computed from each item's index, so it
        /// must change whenever the collection does.
        /// </summary>
        private SolutionList lineAvailable;

        internal ProcessType(AddinHelper lineAvailable)
        {
            // If either nested store is missing, an empty SolutionList is used and the collection
            // starts empty.
            AddinHelper solutionHelper = lineAvailable[SelectionLoader.generatorCount] as AddinHelper;

            if (solutionHelper != null)
            {
                AddinHelper helperCollection = solutionHelper[SelectionLoader.lastMessage] as AddinHelper;

                if (helperCollection != null)
                {
                    this.lineAvailable = SaveLine(helperCollection);
                }
            }

            if (this.lineAvailable == null)
            {
                this.lineAvailable = new SolutionList();
            }

            // Load macros and set.
            for (int i = PaneManagerContextEditor.SaveLine(1073963); i < this.lineAvailable.OpenQueue; i += PaneManagerContextEditor.SaveLine(1073975))
            {
                // Rebuilds a QueueManager from two neighbouring entries: the store at an offset
                // from i, and the identifier at i itself.
                AddinHelper helper = this.lineAvailable[i + PaneManagerContextEditor.SaveLine(1073967)] as AddinHelper;
                QueueManager macro = new QueueManager(helper);
                macro.AttachDrive = this.lineAvailable[i] as BuilderResolver;

                // Calls base.InsertItem directly so the overridden InsertItem does not append the
                // same two entries to the SolutionList again.
                base.InsertItem(i / PaneManagerContextEditor.SaveLine(1073971), macro);
            }
        }

        internal SolutionList NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
        }

        private SolutionList SaveLine(AddinHelper lineAvailable)
        {
            SolutionList map = new SolutionList();
            // The flattening walks the whole tree into one new list, so entries from nested stores
            // land in the same flat sequence.
            RebuildAddin(map, lineAvailable);

            return map;
        }

        /// <summary>
        /// Appends the identifier/store pairs listed under generatorCount in this store, then
        /// recurses into each child store listed under currentGenerator, giving depth-first order.
        /// </summary>
        private void RebuildAddin(SolutionList lineAvailable, AddinHelper managerInitialized)
        {
            SolutionList values = managerInitialized[SelectionLoader.generatorCount] as SolutionList;
            if (values != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1073843); i < values.OpenQueue; i += PaneManagerContextEditor.SaveLine(1073851))
                {
                    BuilderResolver value = values[i] as BuilderResolver;
                    AddinHelper key = values[i + PaneManagerContextEditor.SaveLine(1073847)] as AddinHelper;

                    // Pairs whose store entry is not an AddinHelper are skipped, so the value and
                    // key are appended together or not at all.
                    if (key != null)
                    {
                        lineAvailable.ExtractOutline(value);
                        lineAvailable.ExtractOutline(key);
                    }
                }
            }

            SolutionList nodes = managerInitialized[SelectionLoader.currentGenerator] as SolutionList;

            if (nodes != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1073855); i < nodes.OpenQueue; i += PaneManagerContextEditor.SaveLine(1073859))
                {
                    AddinHelper node = nodes[i] as AddinHelper;
                    RebuildAddin(lineAvailable, node);
                }
            }
        }

        protected override void InsertItem(int index, QueueManager newItem)
        {
            // Insertion, identifier assignment and mirroring all happen only when IndexOf returns
            // the SaveLine constant. Otherwise the call does nothing.
            if (IndexOf(newItem) == PaneManagerContextEditor.SaveLine(1073863))
            {
                base.InsertItem(index, newItem);

                if (string.IsNullOrEmpty(newItem.AttachDrive.AddMethod))
                {
                    // An empty identifier gets the current tick count followed by Count. Count
                    // already includes the new item, so a third item gets the ticks followed by
                    // "3".
                    newItem.AttachDrive.AddMethod = System.DateTime.Now.Ticks.ToString() + Count.ToString();
                }

                // Writes the two entries at positions built from index with SaveLine multipliers
                // and an offset, matching the layout the constructor reads back.
                lineAvailable.AddAspect(index * PaneManagerContextEditor.SaveLine(1073867), newItem.AttachDrive);
                lineAvailable.AddAspect(index * PaneManagerContextEditor.SaveLine(1073871) + PaneManagerContextEditor.SaveLine(1073875), newItem.ReplaceComponent.SaveLine);
            }
        }

        protected override void SetItem(int index, QueueManager newItem)
        {
            base.SetItem(index, newItem);
            // A replaced item overwrites both of its entries in place, so the positions of the
            // other items do not move.
            lineAvailable[index * PaneManagerContextEditor.SaveLine(1073879)] = newItem.AttachDrive;
            lineAvailable[index * PaneManagerContextEditor.SaveLine(1073883) + PaneManagerContextEditor.SaveLine(1073887)] = newItem.ReplaceComponent.SaveLine;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            // Removes both entries the item occupied, the offset entry before the base entry.
            lineAvailable.TestSelection(index * PaneManagerContextEditor.SaveLine(1073891) + PaneManagerContextEditor.SaveLine(1073895));
            lineAvailable.TestSelection(index * PaneManagerContextEditor.SaveLine(1073899));
        }

        protected override void ClearItems()
        {
            // Clears the backing list first, so the base clear leaves both sides empty.
            lineAvailable.DeployNode();
            base.ClearItems();
        }

        internal void ReplaceComponent()
        {
            TreeNodeQueue priority = TreeNodeQueue.AddAssembly;
            for (int i = PaneManagerContextEditor.SaveLine(1073903); i < Count; i += PaneManagerContextEditor.SaveLine(1073907))
            {
                // Every identifier is first converted with DetachStore and then with
                // PublishReference on the shared TreeNodeQueue.AddAssembly instance.
                this[i].AttachDrive.AddMethod = priority.PublishReference(priority.DetachStore(this[i].AttachDrive.AddMethod));
            }

            bool sorted = PaneManagerContextEditor.SaveLine(1073911) != 0;
            while ((sorted ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073951))
            {
                sorted = PaneManagerContextEditor.SaveLine(1073915) != 0;

                for (int j = PaneManagerContextEditor.SaveLine(1073919); j < Count - PaneManagerContextEditor.SaveLine(1073947); j += PaneManagerContextEditor.SaveLine(1073943))
                {
                    // Swaps adjacent items according to an ordinal comparison of their
                    // identifiers, repeating passes as the sorted flag directs. Each swap assigns
                    // through the indexer, so SetItem keeps the backing list aligned.
                    if (string.CompareOrdinal(this[j].AttachDrive.AddMethod, this[j + PaneManagerContextEditor.SaveLine(1073923)].AttachDrive.AddMethod) > PaneManagerContextEditor.SaveLine(1073927))
                    {
                        QueueManager macro = this[j];
                        this[j] = this[j + PaneManagerContextEditor.SaveLine(1073931)];
                        this[j + PaneManagerContextEditor.SaveLine(1073935)] = macro;
                        sorted = PaneManagerContextEditor.SaveLine(1073939) != 0;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.IndexerName("AttachDrive")]
        public QueueManager this[string lineAvailable]
        {
            get
            {
                QueueManager retMacro = null;

                for (int i = PaneManagerContextEditor.SaveLine(1073955); i < Count; i += PaneManagerContextEditor.SaveLine(1073959))
                {
                    // Linear scan with an exact, case-sensitive match. It returns null when no
                    // identifier matches. Renaming through QueueManager.EditConfig changes the
                    // identifier this scan compares.
                    if (this[i].AttachDrive.AddMethod == lineAvailable)
                    {
                        retMacro = this[i];
                        break;
                    }
                }

                return retMacro;
            }
        }
    }
}
