/*
 * Matches the current state against toolbar candidates that a StoreQueue stores for each group,
 * and switches to the first candidate that fits. ExtractDisk checks an OutlineSite's menu entries
 * against each candidate's ProcessSelection. QuoteSolution instead resolves the candidate's
 * selection path through WindowInfo.PrintCommand and hands the result to SplitXmlFile.
 * SplitXmlFile then moves through the nested views in order on the bookmark's shared
 * ActivatorSerializer, running exit steps on the views it leaves and enter steps on the views
 * after the target.
 */
using System;
using System.Diagnostics;

namespace MivaFen.Xamarin.Android
{
    internal class SolutionEditor : ToolboxList
    {
        private StoreQueue containerCache;
        internal SolutionEditor(StoreQueue versionCollection)
        {
            containerCache = versionCollection;
        }
        public override bool ExtractDisk(OutlineSite managerCandidate)
        {
            // Find the state
            int groupMenu = containerCache.CloseNetwork.CheckDeployment(managerCandidate.EnableMenu[managerCandidate.RebuildToolbar]);
            if (groupMenu == -1)
                return false;

            // Check all toolbars for current state
            var currentStates = containerCache.ClearNode[groupMenu];
            for (int i = 0; i < currentStates.Length; i++)
            {
                // On match navigate to new state
                bool match = AllocateDevice(managerCandidate, currentStates[i]);
                if (match)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Requires exactly one more menu entry than selections and compares them shifted by one,
        /// skipping EnableMenu[0]. Example: ProcessSelection {4, 7} matches only when
        /// NavigateRegistry is 3, EnableMenu[1] is 4 and EnableMenu[2] is 7.
        /// </summary>
        private bool AllocateDevice(OutlineSite managerCandidate, ToolbarManager rootContainer)
        {
            // Items are not matched in length
            if (managerCandidate.NavigateRegistry != rootContainer.ProcessSelection.Length + 1)
                return false;

            // Check if menu is matched
            for (int level = 1; level < managerCandidate.NavigateRegistry; level++)
            {
                // Check if contains required menu
                if (managerCandidate.EnableMenu[level] != rootContainer.ProcessSelection[level - 1])
                    return false;
            }
            return true;
        }
        public override bool QuoteSolution(Bookmark managerCandidate)
        {
            // Get transition from current state
            DeviceEventArgs screenState = managerCandidate.SortCommand.DeleteLine();

            // Get Current State
            int groupMenu = containerCache.CloseNetwork.CheckDeployment(screenState.OpenReference);
            if (groupMenu == -1)
                return false;

            // Check all toolbars for current state
            var currentStates = containerCache.ClearNode[groupMenu];
            for (int i = 0; i < currentStates.Length; i++)
            {
                // On match navigate to new state
                bool match = DisableOptions(managerCandidate, currentStates[i]);
                if (match)
                    return true;
            }
            return false;
        }
        private bool DisableOptions(Bookmark managerCandidate, ToolbarManager rootContainer)
        {
            // Navigate directly if nothing has to be matched
            if (rootContainer.ProcessSelection.Length == 0)
            {
                managerCandidate.NavigateToolbar(rootContainer.ChangeProcess);
                return true;
            }
            // Navigate by surface
            int[] activationView = new int[1];
            int processPath = 0;
            // PrintCommand fills processPath through ref, this 64-slot buffer and
            // activationView[0]. SplitXmlFile later reads this buffer at indices 0 through the
            // selection count.
            int[] activationViews = new int[64];
            bool eventDisplay = WindowInfo.PrintCommand(managerCandidate, rootContainer.ProcessSelection.Length, rootContainer.ProcessSelection, 0, new WindowInfo.ProcessLayout(), null, ref processPath, activationViews, activationView);
            if (!eventDisplay)
            {
                // On failure the partition path is still recorded through FindSolution, and
                // returning false lets QuoteSolution try the next candidate.
                managerCandidate.SortCommand.FindSolution(managerCandidate.SortCommand.AttachPartition, processPath);
                return false;
            }
            bool sizeChanged = SplitXmlFile(managerCandidate, rootContainer.ProcessSelection.Length, activationViews, processPath, rootContainer.ChangeProcess, activationView[0]);
            return true;
        }
        private bool SplitXmlFile(Bookmark managerCandidate, int count, int[] toolbarChoice, int length, int toolbar, int activeWindow)
        {
            ActivatorSerializer editorCandidate = managerCandidate.SortCommand;
            editorCandidate.BatchBuildCondition(editorCandidate.AttachPartition, length);

            // Raise exit for current state
            bool track = editorCandidate.DisableOptions[toolbarChoice[0]].UpdateDisk();
            bool enturned = editorCandidate.DisableOptions[toolbarChoice[0]].TestActivity();

            // If exit event is returned for all
            for (int typed = 0; typed < count; typed++)
            {
                if (!editorCandidate.DisableOptions[toolbarChoice[typed + 1]].TestActivity())
                {
                    track = false;
                    enturned = false;
                    break;
                }
            }

            // Read all state transitions
            bool returns = !(track || enturned);
            DeviceEventArgs transition = editorCandidate.DeleteLine();

            int onDisable = returns ? 4 : 0;
            // ChangePane is masked to its low three bits, giving 0 to 7; for example, 13 becomes
            // 5. When returns is false, otherSide stays 0.
            int otherSide = returns ? editorCandidate.ChangePane() & 7 : 0;
            int treeTyped = transition.RebuildDatabase();
            int updated = transition.HidePackage();
            // adminity adds up the HidePackage values of the views passed, while updated holds the
            // latest one.
            int adminity = updated;

            // Raise enter 
            if (returns)
            {
                transition.SearchReference(otherSide, activeWindow);
                if (transition.BatchBuildTreeNode() == 12)
                {
                    transition.IncreaseDeployment(7);
                }
            }

            // Switch without event if exit or enter are not recognized
            managerCandidate.ConnectToolbar(toolbar, onDisable);

            // Perform exit or enter for all nested views
            for (int typed = 0; typed < count; typed++)
            {
                transition = editorCandidate.DeleteLine();
                // Repeats SearchReference until AttachPartition reaches the next chosen view
                // index; when returns is set, each view passed on the way gets ResolveBitmap.
                while (editorCandidate.AttachPartition < toolbarChoice[typed + 1])
                {
                    // Exit state
                    if (returns)
                    {
                        int exitCurrent = transition.DetachSymbol();
                        if (exitCurrent == 0)
                            exitCurrent = updated;
                        // A zero DetachSymbol falls back to updated. Example: adminity 10, updated
                        // 4 and exitCurrent 2 give 10 - 4 + 2 = 8, while exitCurrent 0 or 6 gives
                        // 10 - 4 + 4 = 10.
                        int exitShared = adminity - updated + Math.Min(exitCurrent, updated);
                        transition.ResolveBitmap(otherSide, exitShared);
                    }

                    editorCandidate.SearchReference();
                    transition = editorCandidate.DeleteLine();
                }

                treeTyped = transition.RebuildDatabase();
                updated = transition.HidePackage();
                adminity = adminity + updated;
                // Moves AttachPartition past the chosen view just reached, so the next iteration
                // starts after it.
                editorCandidate.AttachPartition = editorCandidate.AttachPartition + 1;
            }

            // Update writed view
            if (!enturned && treeTyped != 0)
            {
                // Walks the entries after the last chosen view up to SplitXmlFile. It stops at the
                // first entry whose RebuildDatabase differs from treeTyped or whose DetachSymbol
                // is zero, and each entry before that gets ResolveBitmap with the same shared
                // formula.
                for (int i = editorCandidate.AttachPartition; i < editorCandidate.SplitXmlFile; i++)
                {
                    if (treeTyped != editorCandidate.DisableOptions[i].RebuildDatabase())
                        break;

                    int enterCurrent = editorCandidate.DisableOptions[i].DetachSymbol();
                    if (enterCurrent == 0)
                        break;
                    int enterShared = adminity - updated + Math.Min(enterCurrent, updated);
                    editorCandidate.DisableOptions[i].ResolveBitmap(otherSide, enterShared);
                }
            }
            return true;
        }
    }
}
