/*
 * Filter that classifies ToolboxScope items using settings stored through its setters: a bit mask,
 * an optional byte to match, two skip flags, an int handed to DeployTeltanex, and an optional
 * PaneTree predicate with its argument. BatchBuildPane and RemoveDrive each return a three-way
 * enum. The static GenerateDevice checks a MenuItemDictionary against an array with a predicate.
 * InsertStub drives a DiskFactory for a bounded number of steps, records each step's index, and
 * requires steps to agree on id and component. It reports either a failure index or the next index
 * with an optional total.
 */
namespace MivaFen.Xamarin.Android
{
    internal class SymbolList
    {
        /// <summary>
        /// Base predicate that rejects everything; OutlineLayout accepts when the item's
        /// RegisterComponent equals the given int.
        /// </summary>
        internal class PaneTree
        {
            internal virtual bool ReplaceVector(ToolboxScope handlerID, int wrapperHandle, object previousReason)
            {
                return false;
            }
        }

        internal class OutlineLayout : PaneTree
        {
            internal override bool ReplaceVector(ToolboxScope handlerID, int wrapperHandle, object previousReason)
            {
                // E.g. RegisterComponent 5 with wrapperHandle 5 gives true; the third argument is
                // ignored here.
                return handlerID.RegisterComponent == wrapperHandle;
            }
        }

        internal enum DirectoryAttribute
        {
            handlerID,

            wrapperHandle,

            previousReason
        }

        internal enum PathEditor
        {
            handlerID,

            wrapperHandle,

            previousReason
        }

        /// <summary>
        /// Upper bound on InsertStub steps: more than 64 returns false before any work.
        /// </summary>
        internal const int handlerID = 64;

        private int wrapperHandle;

        private bool fontHeader;

        private bool pathCount;

        private bool idPosition;

        private byte activeOptions;

        private SymbolList.PaneTree sessionDisposed;

        private object keywordsSet;

        private enum ToolbarManager
        {
            handlerID,

            wrapperHandle,

            previousReason
        }

        /// <summary>
        /// Starts as -1 (all bits set), so until SortCommand narrows it, any item whose
        /// BatchBuildPane is nonzero passes the mask test.
        /// </summary>
        private int previousReason = -1;

        internal void CheckBookmark(bool handlerID)
        {
            this.fontHeader = handlerID;
        }

        internal void ExtractSelection(bool handlerID)
        {
            this.pathCount = handlerID;
        }

        internal void DisposeStub(int handlerID)
        {
            this.wrapperHandle = handlerID;
        }

        internal void SortCommand(int handlerID)
        {
            this.previousReason = handlerID;
        }

        internal void SelectCondition(bool handlerID)
        {
            this.idPosition = handlerID;
        }

        /// <summary>
        /// The byte is kept only while SelectCondition(true) is in effect, so SelectCondition must
        /// be called first; 0 disables the byte match in BatchBuildPane.
        /// </summary>
        internal void RegisterComponent(byte handlerID)
        {
            this.activeOptions = ((!this.idPosition) ? (byte)0 : handlerID);
        }

        internal void ToggleDisk(SymbolList.PaneTree handlerID, object wrapperHandle)
        {
            this.sessionDisposed = handlerID;
            this.keywordsSet = wrapperHandle;
        }

        /// <summary>
        /// E.g. mask 6 and item value 1 give 0, so handlerID (reject); a passing item gives
        /// wrapperHandle if the predicate accepts, or previousReason if no predicate is set.
        /// </summary>
        internal SymbolList.DirectoryAttribute BatchBuildPane(ToolboxScope handlerID, int wrapperHandle)
        {
            if ((handlerID.BatchBuildPane & this.previousReason) == 0 || (this.activeOptions != 0 && this.activeOptions != handlerID.FreeDomain))
            {
                return SymbolList.DirectoryAttribute.handlerID;
            }
            if (this.sessionDisposed != null)
            {
                if (!this.sessionDisposed.ReplaceVector(handlerID, wrapperHandle, this.keywordsSet))
                {
                    return SymbolList.DirectoryAttribute.handlerID;
                }
                return SymbolList.DirectoryAttribute.wrapperHandle;
            }
            return SymbolList.DirectoryAttribute.previousReason;
        }

        /// <summary>
        /// Returns wrapperHandle when DeployTeltanex rejects the item. Returns previousReason only
        /// when UncheckAssembly holds and both later checks fall through to it. All other cases
        /// return handlerID.
        /// </summary>
        internal SymbolList.PathEditor RemoveDrive(ControlResolver handlerID, ToolboxScope wrapperHandle)
        {
            if (!handlerID.DeployTeltanex(wrapperHandle, this.wrapperHandle))
            {
                return SymbolList.PathEditor.wrapperHandle;
            }
            if (wrapperHandle.UncheckAssembly())
            {
                // When fontHeader is set, DeployActivator is not called at all; likewise pathCount
                // skips DisconnectTreeNode.
                if (this.fontHeader || !wrapperHandle.DeployActivator())
                {
                    if (this.pathCount || !wrapperHandle.DisconnectTreeNode())
                    {
                        return SymbolList.PathEditor.previousReason;
                    }
                }
            }
            return SymbolList.PathEditor.handlerID;
        }

        internal static bool GenerateDevice(MenuItemDictionary handlerID, int wrapperHandle, int[] previousReason, int fontHeader, SymbolList.PaneTree pathCount, object idPosition)
        {
            // The count must equal the dictionary's OpenImage, or the check fails at once.
            if (wrapperHandle != handlerID.OpenImage)
            {
                return false;
            }
            ToolboxScope toolboxScope = new ToolboxScope();
            // Index 1 onward pairs ViewServer[i] with previousReason[i - 1], e.g. count 3 checks
            // [1] with [0] and [2] with [1]; a count of 1 or less returns true.
            for (int i = 1; i < wrapperHandle; i++)
            {
                toolboxScope.RegisterComponent = handlerID.ViewServer[i];
                if (!pathCount.ReplaceVector(toolboxScope, previousReason[i - 1], idPosition))
                {
                    return false;
                }

            }
            return true;
        }

        internal static bool InsertStub(ControlResolver handlerID, int wrapperHandle, int[] previousReason, int fontHeader, SymbolList.PaneTree pathCount, object idPosition, ref int activeOptions, int[] sessionDisposed, int[] keywordsSet)
        {
            if (wrapperHandle > SymbolList.handlerID)
            {
                return false;
            }
            // Setup order: start position, predicate, then input array; each BatchBuildPane call
            // then advances one step.
            FunctionDesigner freeDomain = handlerID.FreeDomain;
            DiskFactory splitActivator = handlerID.SplitActivator;
            splitActivator.DisposeStub(freeDomain.ListControl);
            splitActivator.CheckBookmark(pathCount, idPosition);
            splitActivator.ExtractSelection(previousReason, fontHeader);
            int componentCount = 0;
            // The designer's own id and component serve as the reference every step is compared
            // against.
            int firstId = freeDomain.DisableCondition().ReplaceNode();
            int firstComponent = freeDomain.DisableCondition().CopyReference();
            SymbolList.ToolbarManager toolbarManager = SymbolList.ToolbarManager.handlerID;
            int[] failedIndex = new int[1];
            for (int i = 0; i < wrapperHandle; i++)
            {
                // On failure the index reported by the DiskFactory goes back through
                // activeOptions.
                if (!splitActivator.BatchBuildPane(failedIndex))
                {
                    activeOptions = failedIndex[0];
                    return false;
                }
                // Slot 0 is reserved for ListControl at the end, so sessionDisposed needs at least
                // wrapperHandle + 1 entries.
                sessionDisposed[i + 1] = splitActivator.SearchImage;
                int currentId = freeDomain.BatchBuildProject[splitActivator.SearchImage].ReplaceNode();
                int currentComponent = freeDomain.BatchBuildProject[splitActivator.SearchImage].CopyReference();
                if (firstId != 0 && firstComponent != 0)
                {
                    if (firstId != currentId || firstComponent != currentComponent)
                    {
                        // The first mismatch decides once whether mismatches are allowed;
                        // handlerID means undecided, wrapperHandle means reject, and
                        // previousReason means accept, and that decision is reused for later
                        // steps.
                        if (toolbarManager == SymbolList.ToolbarManager.handlerID)
                        {
                            bool found = false;
                            ToolboxScope[] findSolution = freeDomain.FindSolution;
                            int index = freeDomain.CopyOutline;
                            // Scans backward from CopyOutline over entries that share firstId and
                            // stops at one whose CopyReference is 0; index then points at that
                            // entry, e.g. CopyOutline 3 with a match at [2] leaves index 2.
                            while (index != 0 && findSolution[index - 1].ReplaceNode() == firstId)
                            {
                                if (findSolution[index - 1].CopyReference() == 0)
                                {
                                    index--;
                                    found = true;
                                    break;
                                }
                                index--;
                            }
                            if (found && splitActivator.RegisterComponent(findSolution[index]) == SymbolList.PathEditor.wrapperHandle)
                            {
                                toolbarManager = SymbolList.ToolbarManager.previousReason;
                            }
                            else
                            {
                                toolbarManager = SymbolList.ToolbarManager.wrapperHandle;
                            }
                        }
                        if (toolbarManager == SymbolList.ToolbarManager.wrapperHandle)
                        {
                            return false;
                        }
                    }
                }
                else if (currentId != 0 && currentComponent != 0 && currentId != firstId)
                {
                    return false;
                }
                componentCount += freeDomain.BatchBuildProject[splitActivator.SearchImage].LoadSelection();
            }
            // Reports the index after the last step; keywordsSet is optional and, when given,
            // receives the step totals plus the designer's own LoadSelection.
            activeOptions = splitActivator.SearchImage + 1;
            if (keywordsSet != null)
            {
                componentCount += freeDomain.DisableCondition().LoadSelection();
                keywordsSet[0] = componentCount;
            }
            sessionDisposed[0] = freeDomain.ListControl;
            return true;
        }
    }
}
