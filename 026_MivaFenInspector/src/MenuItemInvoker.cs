/*
 * Links two items of a PackageSettings run through their EmulatorEditor entries, using
 * measurements from the StoreDictionary slots that ContextOptions holds for each item.
 * ReplaceComponent finds the slots for the current item and for the item named by CopyMethod,
 * adjusts both entries along the axis that AddAssembly selects, and stores a relative link from
 * one entry to the other. EdmTypeInitializer first reverses any chain already linked from that
 * entry, and the method ends by advancing ShowConnection.
 */
namespace MivaFen.Inspector
{
    internal class MenuItemInvoker : PageStack
    {
        /// <summary>
        /// Provides the slot table AllocateSelection and the index map SaveToolbar that are used to
        /// find each item's slot.
        /// </summary>
        private ContextOptions processState;
        internal MenuItemInvoker(ContextOptions processState) : base(IconConverterContextEditor.NavigateXmlFile(102571))
        {
            this.processState = processState;
        }
        /// <summary>
        /// Returns a looked-up result without changing anything when the current item has no slot;
        /// when the HidePartition check matches, or the other item has no slot, it calls EditView
        /// and returns.
        /// </summary>
        public override bool ReplaceComponent(LineService processState)
        {
            PackageSettings browserImplementation = processState.SelectMenuItem;
            int addShortcut = this.processState.SaveToolbar.UncheckDockingPane(browserImplementation.LoadCommand().JoinEmulator);
            // && binds tighter than ?:, so the slot is read only when the index was found and the
            // scaled position is in bounds; otherwise the looked-up fallback alone decides.
            if (addShortcut != PaneManagerContextEditor.SaveLine(1498557) && PaneManagerContextEditor.SaveLine(1498561) * addShortcut < this.processState.AllocateSelection.Length ? this.processState.AllocateSelection[PaneManagerContextEditor.SaveLine(1498565) * addShortcut] == null : PaneManagerContextEditor.SaveLine(1498569) != 0)
            {
                return PaneManagerContextEditor.SaveLine(1498573) != 0;
            }
            StoreDictionary subIndex = this.processState.AllocateSelection[PaneManagerContextEditor.SaveLine(1498577) * addShortcut];
            DeploymentLoader cookie = processState.CopyMethod;
            // CopyMethod is positioned at ShowConnection before HidePartition fills serverName,
            // and its EditConfig is then read as the index of the other item.
            cookie.AttachNetwork(browserImplementation.ShowConnection);
            int[] serverName = new int[PaneManagerContextEditor.SaveLine(1498581)];
            if ((cookie.HidePartition(serverName) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1498585))
            {
                browserImplementation.EditView(serverName[PaneManagerContextEditor.SaveLine(1498589)], browserImplementation.ShowConnection + PaneManagerContextEditor.SaveLine(1498593));
                return PaneManagerContextEditor.SaveLine(1498597) != 0;
            }
            int tileWindow = this.processState.SaveToolbar.UncheckDockingPane(browserImplementation.OrderComponent[cookie.EditConfig].JoinEmulator);
            if (tileWindow != PaneManagerContextEditor.SaveLine(1498601) && PaneManagerContextEditor.SaveLine(1498605) * tileWindow + PaneManagerContextEditor.SaveLine(1498609) < this.processState.AllocateSelection.Length ? this.processState.AllocateSelection[PaneManagerContextEditor.SaveLine(1498613) * tileWindow + PaneManagerContextEditor.SaveLine(1498617)] == null : PaneManagerContextEditor.SaveLine(1498621) != 0)
            {
                browserImplementation.EditView(cookie.EditConfig, browserImplementation.ShowConnection + PaneManagerContextEditor.SaveLine(1498625));
                return PaneManagerContextEditor.SaveLine(1498629) != 0;
            }
            StoreDictionary classCode = this.processState.AllocateSelection[PaneManagerContextEditor.SaveLine(1498633) * tileWindow + PaneManagerContextEditor.SaveLine(1498637)];
            int sizes = cookie.EditConfig;
            int memory = browserImplementation.ShowConnection;
            browserImplementation.AddMethod(sizes, memory + PaneManagerContextEditor.SaveLine(1498641));
            double serverAddress, width;
            // serverAddress and width measure the item at sizes; performance and count measure the
            // current item, which the switch pairs with index memory.
            classCode.NavigateToolbar(processState.DisableAssistant, out serverAddress, out width);
            double performance, count;
            subIndex.NavigateToolbar(processState.DisableAssistant, out performance, out count);
            EmulatorEditor[] smallerPage = browserImplementation.RemoveGroup;
            int offset;
            // Math.Round rounds halves to even. In the first case, serverAddress 2.5 and
            // ExitAssistant 3 give RemoveProcess 2 + 3 = 5 at sizes; performance 4.4 and
            // ExitAssistant 1 at memory give an offset of 5, so a RemoveProcess of 10 becomes 5
            // and ExitAssistant becomes -4. Values with no case change nothing.
            switch (processState.AddAssembly)
            {
                case DirectoryScope.managerInitialized:
                    smallerPage[sizes].RemoveProcess = (int)System.Math.Round(serverAddress) + smallerPage[sizes].ExitAssistant;
                    offset = (int)System.Math.Round(performance) + smallerPage[memory].ExitAssistant;
                    smallerPage[memory].RemoveProcess -= offset;
                    smallerPage[memory].ExitAssistant -= offset;
                    break;
                case DirectoryScope.activeMessage:
                    offset = (int)System.Math.Round(serverAddress) + smallerPage[sizes].ExitAssistant;
                    smallerPage[sizes].RemoveProcess -= offset;
                    smallerPage[sizes].ExitAssistant -= offset;
                    smallerPage[memory].RemoveProcess = (int)System.Math.Round(performance) + smallerPage[memory].ExitAssistant;
                    break;
                case DirectoryScope.lastPropStore:
                    smallerPage[sizes].DisposeMethod = (int)System.Math.Round(width) + smallerPage[sizes].EditSymbol;
                    offset = (int)System.Math.Round(count) + smallerPage[memory].EditSymbol;
                    smallerPage[memory].DisposeMethod -= offset;
                    smallerPage[memory].EditSymbol -= offset;
                    break;
                case DirectoryScope.childVariable:
                    offset = (int)System.Math.Round(width) + smallerPage[sizes].EditSymbol;
                    smallerPage[sizes].DisposeMethod -= offset;
                    smallerPage[sizes].EditSymbol -= offset;
                    smallerPage[memory].DisposeMethod = (int)System.Math.Round(count);
                    break;
                case DirectoryScope.lineAvailable:
                    break;
            }
            int mountPosition = sizes;
            int target = memory;
            int byName = (int)System.Math.Round(performance - serverAddress);
            int showUniqueTemplates = (int)System.Math.Round(count - width);
            int maximumItems;
            // When the flag test passes, the link runs the other way: the ends are swapped and
            // both deltas negated.
            if ((processState.EditBuilder & PaneManagerContextEditor.SaveLine(1498645)) == PaneManagerContextEditor.SaveLine(1498649))
            {
                maximumItems = mountPosition;
                mountPosition = target;
                target = maximumItems;
                byName = -byName;
                showUniqueTemplates = -showUniqueTemplates;
            }
            // Must run before the new link is written, because it reads and clears the link
            // already stored at mountPosition.
            EdmTypeInitializer(smallerPage, mountPosition, processState.AddAssembly, target);
            smallerPage[mountPosition].ReduceDialog = (byte)PaneManagerContextEditor.SaveLine(1498653);
            // Stores a relative offset: mountPosition 3 and target 7 store 4. The cast to short
            // truncates offsets outside its range.
            smallerPage[mountPosition].AttachNetwork = (short)(target - mountPosition);
            browserImplementation.categorySet |= PaneManagerContextEditor.SaveLine(1498657);
            if (PackageTable.ExitAssistant(processState.AddAssembly))
            {
                smallerPage[mountPosition].EditSymbol = showUniqueTemplates;
            }
            else
            {
                smallerPage[mountPosition].ExitAssistant = byName;
            }
            // If target already points back at mountPosition, that back link is cleared along with
            // its delta.
            if (smallerPage[target].AttachNetwork == -smallerPage[mountPosition].AttachNetwork)
            {
                smallerPage[target].AttachNetwork = (short)PaneManagerContextEditor.SaveLine(1498661);
                if (PackageTable.ExitAssistant(processState.AddAssembly))
                {
                    smallerPage[target].EditSymbol = PaneManagerContextEditor.SaveLine(1498665);
                }
                else
                {
                    smallerPage[target].ExitAssistant = PaneManagerContextEditor.SaveLine(1498669);
                }
            }
            PackageSettings methodHelper = browserImplementation;
            int mixtureFile = methodHelper.ShowConnection;
            methodHelper.ShowConnection = mixtureFile + PaneManagerContextEditor.SaveLine(1498673);
            return PaneManagerContextEditor.SaveLine(1498677) != 0;
        }
        /// <summary>
        /// Follows the relative links from statistics and reverses each one on the way back, so
        /// that index 2 linked by +3 leaves index 5 linked by -3 back to 2, with the delta negated.
        /// It returns at once when the start entry fails the link-and-flag test or the link reaches
        /// focus, and the recursion depth grows with the length of the chain.
        /// </summary>
        private void EdmTypeInitializer(EmulatorEditor[] processState, int statistics, DirectoryScope statistic, int focus)
        {
            int entry = processState[statistics].AttachNetwork;
            int functionPlot = processState[statistics].ReduceDialog;
            if ((byte)(entry == 0 ? PaneManagerContextEditor.SaveLine(1498689) : (functionPlot & PaneManagerContextEditor.SaveLine(1498681)) == PaneManagerContextEditor.SaveLine(1498685) ? 1 : 0) != 0)
            {
                return;
            }
            processState[statistics].AttachNetwork = (short)PaneManagerContextEditor.SaveLine(1498693);
            int beemValue = statistics + entry;
            if (beemValue == focus)
            {
                return;
            }
            // The recursive call must come first: it reads beemValue's own link before this frame
            // overwrites it.
            EdmTypeInitializer(processState, beemValue, statistic, focus);
            if (PackageTable.ExitAssistant(statistic))
            {
                processState[beemValue].EditSymbol = -processState[statistics].EditSymbol;
            }
            else
            {
                processState[beemValue].ExitAssistant = -processState[statistics].ExitAssistant;
            }
            processState[beemValue].AttachNetwork = (short)(-entry);
            processState[beemValue].ReduceDialog = (byte)functionPlot;
        }
    }
}
