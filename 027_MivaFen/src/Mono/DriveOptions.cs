/*
 * Reorders items in place within consecutive segments of a shared ActivatorManager array.
 * SortActivator chains AddView calls to split the array into half-open segments and passes each
 * one to CheckEditor. CheckEditor finds a pivot index j, then performs a series of single-element
 * rotations: elements marked by DeleteContext 2 and the segment's first element move forward, and
 * a flagged later element moves back. After each rotation j is adjusted so it still names the same
 * element, and the affected range is reported through GenerateClient. Every pass reads state that
 * earlier passes have changed, so their order matters.
 */
using System;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    /// <summary>
    /// Has no fields of its own, so all state lives in the objects passed to its methods.
    /// </summary>
    internal class DriveOptions : StoreProvider
    {

        /// <summary>
        /// Walks the segments of nodeCache: AddView(start) gives the exclusive end of the segment
        /// that begins at start, and CheckEditor processes each [start, end). The loop advances
        /// only while AddView returns an index past start. Returns false on every path, including
        /// when DisposeBuilder is zero. parentValues is not used.
        /// </summary>
        public bool SortActivator(StubLayout categoryList, OtfFont parentValues, ConfigOptions nodeCache)
        {
            if (nodeCache.DisposeBuilder == 0)
            {
                return false;
            }
            int count = nodeCache.DisposeBuilder;
            int start = 0;
            int end = count != 0 ? nodeCache.AddView(0) : 0;

            while (start < count) {

                CheckEditor(categoryList, nodeCache, start, end);

                start = end;
                end = nodeCache.AddView(start);
            }
            return false;
        }

        /// <summary>
        /// Reorders one segment of parentValues.TestFile in place: nodeCache is the inclusive start
        /// and variableID the exclusive end. Local j is the pivot. It ends as the index of the
        /// first item with DeleteContext of at least 4, after adjustments, or variableID if there
        /// is none.
        /// </summary>
        private void CheckEditor(StubLayout categoryList, ConfigOptions parentValues, int nodeCache, int variableID)
        {
            // The cast throws InvalidCastException if CloneGroup is not a SymbolOptions.
            SymbolOptions options = (SymbolOptions)categoryList.CloneGroup;
            ActivatorManager[] items = parentValues.TestFile;
            int targetId = options.UnregisterPackage;
            bool pendingFlag;

            // A zero UnregisterPackage skips this pass. Because of &&, RebuildVector is called
            // only when SelectPath succeeds, and only items passing both get DeployTextFile 4 and
            // ToggleContext.
            if (targetId != 0) {

                for (int i = nodeCache; i < variableID; i++)
                {
                    if (items[i].DetachActivator == targetId)
                    {                        
                        if (items[i].SelectPath() && items[i].RebuildVector())
                        {
                            items[i].DeployTextFile = 4;

                            items[i].ToggleContext();
                        }
                    }
                }
            }

            // Cleared once the pivot search has handled a flagged item; the late pass near the end
            // runs only while it is still set.
            pendingFlag = options.SearchView[4] != 0;

            int j;

            // The break at the bottom means only the first item with DeleteContext of 4 or more is
            // examined. If no item qualifies, j finishes equal to variableID.
            for (j = nodeCache; j < variableID; j++)
            {
                if (items[j].DeleteContext >= 4)
                {
                    // Looks after the pivot for the first item whose ProcessDrive shares a bit
                    // with SearchView[4].
                    if (pendingFlag && j + 1 < variableID)
                    {
                        for (int i = j + 1; i < variableID; i++)
                        {
                            if ((items[i].ProcessDrive & options.SearchView[4]) != 0)
                            {
                                // When both checks pass, the flagged item is left alone and
                                // pendingFlag stays set, so the late pass can still move it.
                                if (items[i].ReduceComponent() && items[i].DisposeDockingPane())
                                {
                                    break;
                                }
                                j = i;

                                // The pivot jumps to the flagged item and past any run of
                                // EnableStore items. Example: flagged item at 5, items 5 and 6
                                // pass EnableStore, 7 does not, so j becomes 7 and item 7 gets
                                // DeleteContext 4.
                                while (j < variableID && DiskProvider.EnableStore(items[j]))
                                {
                                    j++;
                                }

                                if (j < variableID)
                                {
                                    items[j].DeleteContext = 4;
                                }

                                pendingFlag = false;
                                break;
                            }
                        }

                        // The run reached the segment end, so there is no pivot and the later
                        // pivot adjustments are skipped.
                        if (j == variableID)
                        {
                            break;
                        }
                    }

                    // Only under propStore: each step skips ShowPackage items and needs an
                    // EnableStore item, which it also skips along with any further ShowPackage
                    // items. A following item passing DisposeForm with DeleteContext 8 becomes the
                    // pivot and gets 4.
                    if (parentValues.DeleteDrive.DisableBuilder == GroupToken.propStore)
                    {
                        for (int i = j + 1; i < variableID; ) {

                            while (i < variableID && DiskProvider.ShowPackage(items[i])) {
                                i++;
                            }

                            if (i == variableID || !DiskProvider.EnableStore(items[i])) {
                                break;
                            }

                            i++;

                            while (i < variableID && DiskProvider.ShowPackage(items[i])) {
                                i++;
                            }

                            if (i < variableID && DiskProvider.DisposeForm(items[i]) && items[i].DeleteContext == 8)
                            {
                                j = i;

                                items[j].DeleteContext = 4;
                            }

                            i++;
                        }
                    }

                    // Steps back one when the pivot's DeleteContext is above 4, unless the pivot
                    // is already at the segment start.
                    if (nodeCache < j && items[j].DeleteContext > 4)
                    {
                        j--;
                    }
                    break;
                }
            }

            // With no pivot, a trailing item matching DisconnectConnection(6) under PrintTeltanex
            // becomes the pivot.
            if (j == variableID && nodeCache < j)
            {
                if (DiskProvider.PrintTeltanex(items[j - 1], EmulatorLayout.DisconnectConnection(6)))
                {
                    j--;
                }
            }

            // Walks the pivot back over items matching the DisconnectConnection(3) | (4) mask,
            // never past the segment start.
            if (j < variableID)
            {
                int variableFlags = EmulatorLayout.DisconnectConnection(3) | EmulatorLayout.DisconnectConnection(4);

                while (nodeCache < j && DiskProvider.PrintTeltanex(items[j], variableFlags))
                {
                    j--;
                }
            }

            // Needs at least two items and a pivot past the start. x begins one before the pivot,
            // or two before when there is no pivot: segment [0,5) with j = 5 gives x = 3.
            if (nodeCache + 1 < variableID && nodeCache < j) {
                var x = j == variableID ? j - 2 : j - 1;

                if (parentValues.DeleteDrive.DisableBuilder != GroupToken.propStore) {
                    if (parentValues.DeleteDrive.DisableBuilder != GroupToken.variableID) {
                        bool resetToStart = true;

                        // Unless DeleteDrive.DisableBuilder is propStore or variableID, x searches
                        // back for an item matching the 7|13|4 mask. It repeats only while that
                        // item passes EnableStore, has DeleteContext other than 2, and the next
                        // item has DeployTextFile 6. Leaving at the first break resets x to the
                        // segment start.
                        while (true)
                        {
                            int variableFlags = EmulatorLayout.DisconnectConnection(7) | EmulatorLayout.DisconnectConnection(13) | EmulatorLayout.DisconnectConnection(4);

                            while (x > nodeCache && !DiskProvider.PrintTeltanex(items[x], variableFlags))
                            {
                                x--;
                            }

                            if (!DiskProvider.EnableStore(items[x]) || items[x].DeleteContext == 2) {
                                break;
                            }

                            if (x + 1 >= variableID || (items[x + 1].DeployTextFile != 6 || x <= nodeCache)) {
                                resetToStart = false;
                                break;
                            }

                            x--;
                        }

                        if (resetToStart)
                        {
                            x = nodeCache;
                        }
                    }
                }

                // Each DeleteContext 2 item found below x is rotated up to x while the items
                // between shift down one. Example: x = 3 and item 1 has DeleteContext 2, so items
                // 2 and 3 move to 1 and 2 and the old item 1 lands at 3.
                if (nodeCache < x && items[x].DeleteContext != 2)
                {
                    for (int i = x; i > nodeCache; i--)
                    {
                        if (items[i - 1].DeleteContext == 2)
                        {
                            var svgView = i - 1;

                            if (svgView < j && j <= x)
                            {
                                j--;
                            }

                            ActivatorManager moved = items[svgView];

                            for (int dragRules = 0; dragRules < x - svgView; dragRules++)
                            {
                                items[svgView + dragRules] = items[svgView + dragRules + 1];
                            }

                            items[x] = moved;

                            // Reports from x to just past the pivot, capped at the segment end; x
                            // then drops so the next moved item lands below this one.
                            parentValues.GenerateClient(x, Math.Min(variableID, j + 1));

                            x--;
                        }
                    }
                }
                else
                {
                    // With no rotation target, only the first DeleteContext 2 item before the
                    // pivot is reported, and nothing moves.
                    for (int i = nodeCache; i < j; i++)
                    {
                        if (items[i].DeleteContext == 2)
                        {
                            parentValues.GenerateClient(i, Math.Min(variableID, j + 1));
                            break;
                        }
                    }
                }
            }


            if (nodeCache + 1 < variableID) {

                // The first item moves forward only if its DeleteContext is 1 and exactly one of
                // DeployTextFile == 14 and DisposeDockingPane() holds; i becomes its destination.
                if (items[nodeCache].DeleteContext == 1 && ((items[nodeCache].DeployTextFile == 14) ^ items[nodeCache].DisposeDockingPane()))
                {
                    int i = 0;
                    bool positionFound = false;

                    MenuItemService policy = options.JoinStub.FreeTemplate;

                    if (policy != MenuItemService.syncObjectEnabled)
                    {
                        // Under any policy except syncObjectEnabled, the destination is the first
                        // EnableStore item between start and pivot, or one further if the item
                        // after it passes ShowPackage.
                        for (i = nodeCache + 1; i < j && !DiskProvider.EnableStore(items[i]); i++) { }

                        if (i < j && DiskProvider.EnableStore(items[i]))
                        {
                            if (i + 1 < j && DiskProvider.ShowPackage(items[i + 1]))
                            {
                                i++;
                            }

                            positionFound = true;
                        }
                        else
                        {
                            // Extends from the pivot over following items with DeleteContext of 5
                            // or less; a pivot equal to variableID leaves positionFound false.
                            if (policy == MenuItemService.categoryList)
                            {
                                i = j;

                                while (i + 1 < variableID && items[i + 1].DeleteContext <= 5)
                                {
                                    i++;
                                }

                                positionFound = i < variableID;
                            }
                        }

                        // Extends from the pivot while EmulatorLayout.DisableBuilder of the next
                        // item's DeleteContext has none of the bits of the 11|12|13 mask.
                        if (!positionFound && policy == MenuItemService.nodeCache)
                        {
                            i = j;

                            var variableFingerprint = EmulatorLayout.DisconnectConnection(11) | EmulatorLayout.DisconnectConnection(12) | EmulatorLayout.DisconnectConnection(13);

                            while (i + 1 < variableID && (EmulatorLayout.DisableBuilder(items[i + 1].DeleteContext) & variableFingerprint) == 0)
                            {
                                i++;
                            }

                            positionFound = i < variableID;
                        }
                    }

                    // Fallback: the same EnableStore search, otherwise the last item whose
                    // DeleteContext is not 13.
                    if (!positionFound)
                    {
                        for (i = nodeCache + 1; i < j && !DiskProvider.EnableStore(items[i]); i++) { }

                        if (i < j && DiskProvider.EnableStore(items[i]))
                        {
                            if (i + 1 < j && DiskProvider.ShowPackage(items[i + 1]))
                            {
                                i++;
                            }
                        }
                        else
                        {
                            i = variableID - 1;

                            while (i > nodeCache && items[i].DeleteContext == 13)
                            {
                                i--;
                            }
                            // When FreeEmulator is false, the destination moves down one for each
                            // item past the pivot whose mapped DeployTextFile matches the 7|13
                            // mask.
                            if (!options.FreeEmulator && DiskProvider.EnableStore(items[i]))
                            {
                                for (int v = j + 1; v < i; v++)
                                {
                                    if ((EmulatorLayout.DisableBuilder(items[v].DeployTextFile) & (EmulatorLayout.DisconnectConnection(7) | EmulatorLayout.DisconnectConnection(13))) != 0)
                                    {
                                        i--;
                                    }
                                }
                            }
                        }
                    }

                    // GenerateClient receives [start, i+1) before the first item moves to i; j
                    // follows its item when it lay in (start, i].
                    parentValues.GenerateClient(nodeCache, i + 1);

                    ActivatorManager first = items[nodeCache];

                    for (int dragRules = 0; dragRules < i - nodeCache; dragRules++)
                    {
                        items[nodeCache + dragRules] = items[nodeCache + dragRules + 1];
                    }

                    items[i] = first;

                    if (nodeCache < j && j <= i)
                    {
                        j--;
                    }
                }
            }

            // Runs only if the pivot search did not consume pendingFlag. The first flagged item
            // after the pivot moves back to x if DisposeDockingPane returns true; otherwise
            // nothing moves.
            if (pendingFlag && j + 1 < variableID)
            {
                for (int i = j + 1; i < variableID; i++)
                {
                    if ((items[i].ProcessDrive & options.SearchView[4]) != 0)
                    {
                        if (!items[i].DisposeDockingPane())
                        {
                            break;
                        }

                        var x = j;

                        if (parentValues.DeleteDrive.DisableBuilder != GroupToken.propStore) {
                            if (parentValues.DeleteDrive.DisableBuilder != GroupToken.variableID) {
                                int variableFingerprint = EmulatorLayout.DisconnectConnection(7) | EmulatorLayout.DisconnectConnection(13) | EmulatorLayout.DisconnectConnection(4);

                                // Outside propStore and variableID, x walks back from the pivot
                                // until the item before it matches the 7|13|4 mask.
                                while (x > nodeCache && !DiskProvider.PrintTeltanex(items[x - 1], variableFingerprint))
                                {
                                    x--;
                                }
                            }
                        }

                        // If the item before x passes EnableStore, a ShowPackage item at x is
                        // skipped so the moved item lands after it.
                        if (x > nodeCache)
                        {
                            if (DiskProvider.EnableStore(items[x - 1]) && x < variableID)
                            {
                                if (DiskProvider.ShowPackage(items[x]))
                                {
                                    x++;
                                }
                            }
                        }

                        var v = i;

                        // Reports [x, v+1), shifts items x..v-1 up one and puts the flagged item
                        // at x; j moves up with its item when it lay in [x, v).
                        parentValues.GenerateClient(x, v + 1);

                        var item = items[v];

                        for (var n = v - x - 1; n >= 0; n--)
                        {
                            items[x + n + 1] = items[x + n];
                        }

                        items[x] = item;

                        if (x <= j && j < v)
                        {
                            j++;
                        }

                        break;
                    }
                }
            }

            // A first item with DeleteContext 2 gets SearchView[11] added to ProcessDrive when it
            // opens the array or the preceding item, from the previous segment, lacks the
            // EnableXmlFile(1, 12) bits. Otherwise DisconnectPartition spans both items.
            if (items[nodeCache].DeleteContext == 2)
            {
                if (nodeCache == 0 || (EmulatorLayout.DisableBuilder(items[nodeCache - 1].DeleteDrive()) & EmulatorLayout.EnableXmlFile(1, 12)) == 0)
                {
                    items[nodeCache].ProcessDrive |= options.SearchView[11];
                }
                else
                {
                    parentValues.DisconnectPartition(nodeCache - 1, nodeCache + 1);
                }
            }

            // When FreeEmulator is set and TestFile.DisableBuilder is not variableID, the whole
            // segment is reported after all moves.
            if (options.FreeEmulator && categoryList.TestFile.DisableBuilder != GroupToken.variableID)
            {
                parentValues.GenerateClient(nodeCache, variableID);
            }
        }
    }
}
