/*
 * Holds an OutlineEditor's children and mirrors their order as a singly linked chain of stores.
 * The owner's store points to the first child's store under sessionInitialized, and each child's
 * store points to the next under nodeID. The constructor walks that chain to build the list. The
 * overridden insert, replace, remove and clear methods relink neighbours and set or clear each
 * child's parent. The private AttachDrive helper walks the chain to find the node that callers
 * treat as the one before a given store.
 */
using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class ViewType : Collection<OutlineEditor>
    {
        /// <summary>
        /// Owner node. Its store holds the head link, and it becomes each child's parent.
        /// </summary>
        private OutlineEditor lineAvailable;

        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        private SelectionQueue managerInitialized;

        internal ViewType(OutlineEditor lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            int i = PaneManagerContextEditor.SaveLine(1073767);
            // Starts at the head link and follows nodeID until an entry is missing or is not an
            // AddinHelper.
            AddinHelper nextPluginNode = lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] as AddinHelper;

            while (nextPluginNode != null)
            {
                OutlineEditor pluginDefinition = new OutlineEditor(nextPluginNode);

                // Uses base.InsertItem because the chain already exists in the store, and the
                // override would rewrite its links.
                base.InsertItem(i, pluginDefinition);
                i = i + PaneManagerContextEditor.SaveLine(1073771);
                nextPluginNode = nextPluginNode[SelectionLoader.nodeID] as AddinHelper;
            }
        }

        public OutlineEditor SaveLine
        {
            get
            {
                return lineAvailable;
            }
        }

        internal SelectionQueue RebuildAddin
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

        protected override void InsertItem(int index, OutlineEditor newItem)
        {
            // Validate.
            if (newItem == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49292));
            }

            base.InsertItem(index, newItem);
            // Sets the back-link before linking, which also records the owner's store under the
            // child's urlSet key.
            newItem.EditSymbol = lineAvailable;

            // Set link to new item.
            ReplaceComponent(index, newItem);
        }

        protected override void SetItem(int index, OutlineEditor newItem)
        {
            // Validate.
            if (newItem == null)
            {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49292));
            }

            // The outgoing item is unlinked from the node before it and from its successor, and
            // its parent is cleared. The new item is then linked in at the same position.
            OutlineEditor pluginDefinition = Items[index];
            AddinHelper prevPluginNode = AttachDrive(pluginDefinition.AttachDrive);

            if (prevPluginNode != null)
            {
                prevPluginNode[SelectionLoader.nodeID] = null;
            }

            pluginDefinition.AttachDrive[SelectionLoader.nodeID] = null;
            pluginDefinition.EditSymbol = null;

            base.SetItem(index, newItem);
            newItem.EditSymbol = lineAvailable;

            // Set link to new item.
            ReplaceComponent(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            OutlineEditor pluginDefinition = Items[index];

            base.RemoveItem(index);
            // The lookup runs after base.RemoveItem because it walks the store chain, not Items,
            // and the chain still contains the removed item here.
            AddinHelper prevPluginNode = AttachDrive(pluginDefinition.AttachDrive);

            if (prevPluginNode != null)
            {
                prevPluginNode[SelectionLoader.nodeID] = null;
            }

            AddinHelper nextPluginNode = pluginDefinition.AttachDrive[SelectionLoader.nodeID] as AddinHelper;
            // When the condition holds, the node before the removed item is joined to the removed
            // item's successor, closing the gap in the chain.
            if ((prevPluginNode == null ? PaneManagerContextEditor.SaveLine(1073711) : (nextPluginNode != null ? 1 : 0)) != 0)
            {
                prevPluginNode[SelectionLoader.nodeID] = nextPluginNode;
            }

            pluginDefinition.AttachDrive[SelectionLoader.nodeID] = null;

            // When the index equals the SaveLine constant, the head link is rewritten to the store
            // of the item now at the constant position, or left null if Count is too small.
            if (index == PaneManagerContextEditor.SaveLine(1073715))
            {
                lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] = null;

                if (Count > PaneManagerContextEditor.SaveLine(1073719))
                {
                    lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] = Items[PaneManagerContextEditor.SaveLine(1073723)].AttachDrive;
                }
            }

            // Clearing the parent also clears the removed child's urlSet entry.
            pluginDefinition.EditSymbol = null;
        }

        protected override void ClearItems()
        {
            lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] = null;

            foreach (OutlineEditor pluginDefinition in Items)
            {
                // Clearing a child's own list triggers that list's ClearItems, so the whole
                // subtree below is unlinked, not just this level.
                pluginDefinition.AttachNetwork.Clear();
                pluginDefinition.AttachDrive[SelectionLoader.nodeID] = null;
                pluginDefinition.EditSymbol = null;
            }

            base.ClearItems();
        }

        /// <summary>
        /// Links a newly placed item into the chain. The first branch makes it the head, under
        /// sessionInitialized. The second handles the position Count minus a constant, ending the
        /// chain at the item. The third joins it between the items on either side.
        /// </summary>
        private void ReplaceComponent(int lineAvailable, OutlineEditor managerInitialized)
        {
            if (lineAvailable == PaneManagerContextEditor.SaveLine(1073727))
            {
                if (Count > PaneManagerContextEditor.SaveLine(1073731))
                {
                    managerInitialized.AttachDrive[SelectionLoader.nodeID] = Items[PaneManagerContextEditor.SaveLine(1073735)].AttachDrive;
                }

                this.lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] = managerInitialized.AttachDrive;
            }
            else if (lineAvailable == Count - PaneManagerContextEditor.SaveLine(1073739))
            {
                managerInitialized.AttachDrive[SelectionLoader.nodeID] = null;

                if (Count > PaneManagerContextEditor.SaveLine(1073743))
                {
                    Items[lineAvailable - PaneManagerContextEditor.SaveLine(1073747)].AttachDrive[SelectionLoader.nodeID] = managerInitialized.AttachDrive;
                }
            }
            else
            {
                Items[lineAvailable - PaneManagerContextEditor.SaveLine(1073751)].AttachDrive[SelectionLoader.nodeID] = managerInitialized.AttachDrive;
                managerInitialized.AttachDrive[SelectionLoader.nodeID] = Items[lineAvailable + PaneManagerContextEditor.SaveLine(1073755)].AttachDrive;
            }
        }

        private AddinHelper AttachDrive(AddinHelper lineAvailable)
        {
            AddinHelper retHelper = null;
            // Walks the chain from the head, keeping the previously visited store. It stops as the
            // loop condition dictates at the target or the end of the chain, and returns the store
            // visited last. That is null when the loop never runs.
            AddinHelper nextPluginNode = this.lineAvailable.AttachDrive[SelectionLoader.sessionInitialized] as AddinHelper;

            while ((nextPluginNode == null ? PaneManagerContextEditor.SaveLine(1073763) : ((((object)nextPluginNode == (object)lineAvailable) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1073759) ? 1 : 0)) != 0)
            {
                retHelper = nextPluginNode;
                nextPluginNode = nextPluginNode[SelectionLoader.nodeID] as AddinHelper;
            }

            return retHelper;
        }
    }
}
