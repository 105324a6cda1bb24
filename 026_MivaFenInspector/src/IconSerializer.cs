/*
 * Tracks two menu item tables, an active one and a child one, plus a running combined bounds
 * value, and rebuilds a derived result table with its bounds whenever a change calls for it.
 * ToggleDatabase either folds an item into the active table (while merging) or widens the bounds
 * and replaces the active table, while EditConfig swaps the child table. Both end in UpdateResult
 * when their flag is set, and UpdateResult always derives managerInitialized and lineAvailable
 * from activeMessage, childVariable and lastPropStore.
 */
namespace MivaFen.Inspector
{
    internal class IconSerializer
    {
        internal PartitionAttribute lineAvailable;
        internal MenuItemTable managerInitialized;
        internal MenuItemTable activeMessage;
        internal PartitionAttribute lastPropStore;
        internal MenuItemTable childVariable;
        /// <summary>
        /// Holds the merge argument from the last ToggleDatabase call, so that the next call with
        /// merge true takes the RemoveProcess path.
        /// </summary>
        internal bool messageCollection;

        internal IconSerializer()
        {
        }

        /// <summary>
        /// Copies each field reference as is, so both instances share the same table and bounds
        /// objects.
        /// </summary>
        internal IconSerializer(IconSerializer other)
        {
            lineAvailable = other.lineAvailable;
            managerInitialized = other.managerInitialized;
            activeMessage = other.activeMessage;
            lastPropStore = other.lastPropStore;
            childVariable = other.childVariable;
            messageCollection = other.messageCollection;
        }

        internal void ToggleDatabase(MenuItemTable item, PartitionAttribute bounds, bool merge)
        {
            bool flag = PaneManagerContextEditor.SaveLine(74190) != 0;
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&.
            if (messageCollection & merge)
            {
                RemoveProcess(item);
            }
            else
            {
                // The new bounds are merged into the running total before the comparison below, so
                // that comparison sees the widened value.
                lastPropStore = PartitionAttribute.ReduceDialog(lastPropStore, bounds);
                // With activeMessage not above lineAvailable, the outcome comes from SaveLine;
                // otherwise the item is kept only when lastPropStore exceeds managerInitialized.
                if ((byte)(lastPropStore.activeMessage <= lastPropStore.lineAvailable ? PaneManagerContextEditor.SaveLine(74194) : lastPropStore.lastPropStore > lastPropStore.managerInitialized ? 1 : 0) != 0)
                {
                    activeMessage = item;
                }
                else
                {
                    activeMessage = null;
                }

                if ((byte)(activeMessage != null ? PaneManagerContextEditor.SaveLine(74198) : managerInitialized != null ? 1 : 0) != 0)
                {
                    managerInitialized = managerInitialized.ProcessMenu(lastPropStore);
                    lineAvailable = lastPropStore;
                    flag = PaneManagerContextEditor.SaveLine(74202) != 0;
                }
            }

            // This runs on both paths, so one merge call enables the merge path for the next call.
            messageCollection = merge;
            if (flag)
            {
                UpdateResult();
            }
        }

        internal void EditConfig(MenuItemTable item)
        {
            // The flag is taken before childVariable is overwritten, so it reflects the table
            // being replaced as well as the new item.
            bool flag = (childVariable != null ? PaneManagerContextEditor.SaveLine(74206) : item != null ? 1 : 0) != 0;
            childVariable = item;
            if (flag)
            {
                UpdateResult();
            }
        }

        /// <summary>
        /// Does nothing without an active table; otherwise the active table's lockMap becomes the
        /// running bounds, so activeMessage must be a FormAttribute.
        /// </summary>
        internal void RemoveProcess(MenuItemTable item)
        {
            if (activeMessage != null)
            {
                activeMessage = activeMessage.AddAssembly(activeMessage, item);
                lastPropStore = ((object)activeMessage as FormAttribute).lockMap;
            }
        }

        private void UpdateResult()
        {
            // When activeMessage is set, this branch runs exactly when childVariable is also set;
            // when it is null, the outcome comes from SaveLine.
            if ((byte)(activeMessage == null ? PaneManagerContextEditor.SaveLine(74210) : childVariable != null ? 1 : 0) != 0)
            {
                PartitionAttribute combined = PartitionAttribute.ReduceDialog(lastPropStore, ((object)childVariable as FormAttribute).lockMap);
                // Whether the child is combined through DisableAssistant or the active table is
                // used unchanged depends on the combined width and height measured against
                // SaveLine values.
                if ((byte)(combined.ReplaceComponent <= PaneManagerContextEditor.SaveLine(74214) ? PaneManagerContextEditor.SaveLine(74222) : combined.AttachDrive > PaneManagerContextEditor.SaveLine(74218) ? 1 : 0) != 0)
                {
                    managerInitialized = activeMessage.DisableAssistant(childVariable, combined);
                }
                else
                {
                    managerInitialized = activeMessage;
                }

                // Every path of this method copies lastPropStore into lineAvailable.
                lineAvailable = lastPropStore;
            }
            else if (activeMessage != null)
            {
                managerInitialized = activeMessage;
                lineAvailable = lastPropStore;
            }
            else if (childVariable != null)
            {
                lineAvailable = lastPropStore;
                managerInitialized = childVariable.SelectMenuItem(lineAvailable);
            }
            else
            {
                lineAvailable = lastPropStore;
                managerInitialized = null;
            }
        }
    }
}
