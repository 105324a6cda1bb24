/*
 * Reorders and marks runs of MenuSerializer items held in a FormScope. NetworkHelper.OrderNetwork
 * moves the FormScope's SearchDatabase cursor through the items and, at the start of each matching
 * cluster, hands a copy of a template item to RemoveOutline. That only happens when the font
 * returns an index for 9676. ViewSite, Component and ActivityLoader walk runs whose ends come from
 * HideDeployment and set OpenTreeNode on the first item in each run that passes UnregisterDevice,
 * while RegistrySite calls FormatGroup on every item. ActivityLoader calls OrderNetwork first,
 * then rotates items inside each run before marking them.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class NetworkHelper
    {
        /// <summary>
        /// Returns false without touching the items when bit 16 of currentNames is set, bit 64 of
        /// uriCount is clear, or TogglePage gives -1. Otherwise it returns true, even if no copy
        /// was added. Passing -1 for pathSet leaves PublishCommand unset, and passing -1 for
        /// versionPosition inserts at the cluster's first item.
        /// </summary>
        internal static bool OrderNetwork(OtfFont activeOptions, FormScope parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet)
        {
            if ((parentFilter.currentNames & 16) != 0)
            {
                return false;
            }

            if ((parentFilter.uriCount & 64) == 0)
            {
                return false;
            }

            int glyphIndex = activeOptions.TogglePage(9676, null);
            if (glyphIndex == -1)
            {
                return false;
            }

            MenuSerializer template = new MenuSerializer();
            template.ClearBookmark = 9676;
            template.SavePane = (byte)cancelID;
            if (pathSet != -1)
            {
                template.PublishCommand = (byte)pathSet;
            }

            template.ClearBookmark = glyphIndex;
            parentFilter.SortBookmark();
            parentFilter.SearchDatabase = 0;
            // Starts at 0, so a cluster whose DetachQueue is 0 never gets a copy, even when
            // messageCount is 0.
            int lastCluster = 0;
            while (parentFilter.SearchDatabase < parentFilter.ReplaceBitmap)
            {
                int cluster = parentFilter.FreeAddin().DetachQueue;
                // Only the first item of a cluster whose low four bits equal messageCount gets a
                // copy. Later items in the same cluster, and every non-matching item, take the
                // else branch and advance the cursor, which is how the loop reaches ReplaceBitmap.
                if (lastCluster != cluster && (cluster & 15) == messageCount)
                {
                    lastCluster = cluster;
                    // Each copy starts from the shared template and then takes the cluster's
                    // ClearMenu, CheckDomain and DetachQueue from the item under the cursor.
                    MenuSerializer inserted = new MenuSerializer(template);
                    inserted.ClearMenu = parentFilter.FreeAddin().ClearMenu;
                    inserted.CheckDomain = parentFilter.FreeAddin().CheckDomain;
                    inserted.DetachQueue = parentFilter.FreeAddin().DetachQueue;
                    if (versionPosition != -1)
                    {
                        // Skips the leading items of this cluster whose SavePane equals
                        // versionPosition, so the copy lands after them. It stops at the first
                        // item that differs or at the end of the items.
                        while (parentFilter.SearchDatabase < parentFilter.ReplaceBitmap && (lastCluster == parentFilter.FreeAddin().DetachQueue && parentFilter.FreeAddin().SavePane == versionPosition))
                        {
                            bool moved = parentFilter.RegisterMenuItem();
                        }
                    }

                    parentFilter.RemoveOutline(inserted);
                }
                else
                {
                    parentFilter.RegisterMenuItem();
                }
            }

            bool result = parentFilter.PublishBitmap();
            return true;
        }
    }

    internal class RegistrySite : VectorInfo
    {
        public bool UpdateSelection(ToolboxInfo activeOptions, OtfFont parentFilter, FormScope messageCount)
        {
            MenuSerializer[] items = messageCount.OpenTreeNode;
            // count is read once, so only the first ReplaceBitmap entries of OpenTreeNode are
            // formatted, even if the array is longer.
            for (int count = messageCount.ReplaceBitmap, index = 0; index < count; index++)
            {
                items[index].FormatGroup();
            }

            return false;
        }
    }

    internal class AssemblyTree
    {
        internal const int activeOptions = 0;
        internal const int parentFilter = 1;
        internal const int messageCount = 2;
        internal const int cancelID = 3;
        internal const int versionPosition = 4;
    }

    internal class ViewSite : VectorInfo
    {
        public bool UpdateSelection(ToolboxInfo activeOptions, OtfFont parentFilter, FormScope messageCount)
        {
            MenuSerializer[] items = messageCount.OpenTreeNode;
            int count = messageCount.ReplaceBitmap;
            int start = 0;
            // HideDeployment(start) gives the end of the run that begins at start. The loop only
            // moves forward if that end is greater than start.
            int end = count != 0 ? messageCount.HideDeployment(0) : 0;
            while (start < count)
            {
                for (int i = start; i < end; i++)
                {
                    // At most one item per run is marked. The break leaves the rest of the run
                    // untouched.
                    if (items[i].UnregisterDevice())
                    {
                        items[i].OpenTreeNode = 22;
                        break;
                    }
                }

                start = end;
                end = messageCount.HideDeployment(start);
            }

            return false;
        }
    }

    internal class Component : VectorInfo
    {
        public bool UpdateSelection(ToolboxInfo activeOptions, OtfFont parentFilter, FormScope messageCount)
        {
            // The mask comes from the Project stored in SavePane. A zero mask would stop every
            // scan at once, so the method returns early.
            int mask = ((Project)activeOptions.SavePane).activeOptions;

            if (mask == 0)
            {
                return false;
            }

            MenuSerializer[] items = messageCount.OpenTreeNode;
            int count = messageCount.ReplaceBitmap;
            int start = 0;
            int end = count != 0 ? messageCount.HideDeployment(0) : 0;
            while (start < count)
            {
                int i = start;
                // The scan in a run stops at the first item whose CheckDomain shares no bits with
                // the mask, so items after that gap are never marked even when they would pass
                // UnregisterDevice.
                while (i < end && (items[i].CheckDomain & mask) != 0)
                {
                    if (items[i].UnregisterDevice())
                    {
                        items[i].OpenTreeNode = 18;
                        break;
                    }

                    i++;
                }

                start = end;
                end = messageCount.HideDeployment(start);
            }

            return false;
        }
    }

    internal class ActivityLoader : VectorInfo
    {
        /// <summary>
        /// A bit set built from NavigateGroup of the listed values. IncreaseDevice tests it against
        /// CheckVector of an item's OpenTreeNode to find where a leading 18 item must stop moving.
        /// </summary>
        static long activeOptions = ConfigResolver.NavigateGroup(24) | ConfigResolver.NavigateGroup(25) | ConfigResolver.NavigateGroup(26) | ConfigResolver.NavigateGroup(45) | ConfigResolver.NavigateGroup(46) | ConfigResolver.NavigateGroup(47) | ConfigResolver.NavigateGroup(27) | ConfigResolver.NavigateGroup(28) | ConfigResolver.NavigateGroup(29) | ConfigResolver.NavigateGroup(30) | ConfigResolver.NavigateGroup(33) | ConfigResolver.NavigateGroup(34) | ConfigResolver.NavigateGroup(35) | ConfigResolver.NavigateGroup(22) | ConfigResolver.NavigateGroup(37) | ConfigResolver.NavigateGroup(38) | ConfigResolver.NavigateGroup(39) | ConfigResolver.NavigateGroup(23);

        public bool UpdateSelection(ToolboxInfo activeOptions, OtfFont parentFilter, FormScope messageCount)
        {
            bool inserted = false;
            int extraCategory = 0;
            // extraCategory is 0, not -1, so every inserted copy gets PublishCommand 0. count is
            // read after this call, so the runs below include any inserted copies.
            if (NetworkHelper.OrderNetwork(parentFilter, messageCount, 7, 1, 18, extraCategory))
            {
                inserted = true;
            }

            MenuSerializer[] items;
            int count = messageCount.ReplaceBitmap;
            int start = 0;
            int end = count != 0 ? messageCount.HideDeployment(0) : 0;
            while (start < count)
            {
                IncreaseDevice(messageCount, start, end);

                start = end;
                end = messageCount.HideDeployment(start);
            }

            items = messageCount.OpenTreeNode;
            int total = messageCount.ReplaceBitmap;
            int from = 0;
            int to = total != 0 ? messageCount.HideDeployment(0) : 0;
            while (from < total)
            {
                for (int index = from; index < to; index++)
                {
                    if (items[index].UnregisterDevice())
                    {
                        items[index].OpenTreeNode = 22;
                        break;
                    }
                }

                from = to;
                to = messageCount.HideDeployment(from);
            }

            return inserted;
        }

        /// <summary>
        /// Works on the run [parentFilter, messageCount). It does nothing unless the low four bits
        /// of the first item's DetachQueue map into the OrderMenuItem set for 0, 1, 2, 5 and 7.
        /// </summary>
        private void IncreaseDevice(FormScope activeOptions, int parentFilter, int messageCount)
        {
            if ((ConfigResolver.CheckNode(activeOptions.OpenTreeNode[parentFilter].DetachQueue & 15) & (ConfigResolver.OrderMenuItem(0) | ConfigResolver.OrderMenuItem(1) | ConfigResolver.OrderMenuItem(2) | ConfigResolver.OrderMenuItem(5) | ConfigResolver.OrderMenuItem(7) | 0)) == 0)
            {
                return;
            }

            MenuSerializer[] items = activeOptions.OpenTreeNode;
            if (items[parentFilter].OpenTreeNode == 18)
            {
                if (messageCount - parentFilter > 1)
                {
                    for (int index = parentFilter + 1; index < messageCount; index++)
                    {
                        // An item counts as a stop point if its category is in the static set, or
                        // if CheckNode holds for it.
                        bool isPostBase = (ConfigResolver.CheckVector(items[index].OpenTreeNode) & ActivityLoader.activeOptions) != 0
                            || CheckNode(items[index]);
                        if (isPostBase || index == messageCount - 1)
                        {
                            if (isPostBase)
                            {
                                // Steps back so the moved item lands just before the stop point.
                                // Example: run [A(18),B,C,D] from 0 to 4 with D a stop point gives
                                // index 2 and ends as [B,C,A,D]. With no stop point it ends as
                                // [B,C,D,A].
                                index--;
                            }

                            // EnableAssembly is called on the range before the items in it are
                            // rotated.
                            activeOptions.EnableAssembly(parentFilter, index + 1);
                            MenuSerializer first = items[parentFilter];
                            for (int shift = 0; shift < index - parentFilter; shift++)
                            {
                                items[parentFilter + shift] = items[parentFilter + 1 + shift];
                            }

                            items[index] = first;
                            break;
                        }
                    }
                }
            }

            int target = parentFilter;
            for (int position = parentFilter; position < messageCount; position++)
            {
                int category = ConfigResolver.CheckNode(items[position].OpenTreeNode);
                if (CheckNode(items[position]))
                {
                    // target marks the slot just after the last item that passed CheckNode.
                    // Category 22 or 23 items move back to that slot.
                    target = position + 1;
                }
                else if ((category & (ConfigResolver.OrderMenuItem(22) | ConfigResolver.OrderMenuItem(23))) != 0)
                {
                    if (items[position].DisconnectAssistant() == 0 && target < position)
                    {
                        activeOptions.EnableAssembly(target, position + 1);
                        MenuSerializer moved = items[position];
                        // Shifts the items between target and position up one slot and puts the
                        // moved item at target. Example: target 1 and position 3 turn [X,Y,Z,W]
                        // into [X,W,Y,Z]. target is not advanced afterwards.
                        for (int shift = position - target - 1; shift >= 0; shift--)
                        {
                            items[target + 1 + shift] = items[target + shift];
                        }

                        items[target] = moved;
                    }
                }
            }
        }

        private bool CheckNode(MenuSerializer activeOptions)
        {
            // Only OpenTreeNode values 12, 44 and 53 can pass, and only when FreeAddin returns
            // false.
            if (activeOptions.OpenTreeNode == 12 || activeOptions.OpenTreeNode == 44 || activeOptions.OpenTreeNode == 53)
            {
                return !activeOptions.FreeAddin();
            }

            return false;
        }
    }

    internal class Project
    {
        /// <summary>
        /// Component.UpdateSelection reads this as the CheckDomain mask, where 0 turns the pass
        /// off.
        /// </summary>
        internal int activeOptions;
        internal MethodContext parentFilter;
    }
}
