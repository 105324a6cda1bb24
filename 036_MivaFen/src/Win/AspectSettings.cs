/*
 * Handles a rule that looks back for an earlier entry accepted by ClearToolbox. When one is found,
 * it calls ActionCollection.BatchBuildWindow with a MenuStack chosen by the current entry and that
 * earlier one. The DomainContext fields TestPage and HideMethod cache the scan, so repeated calls
 * check only entries added since the last call.
 */
namespace MivaFen.Win {
    internal class AspectSettings : DatabaseSettings {
        private TeltanexTree previousMessage;

        internal AspectSettings(TeltanexTree previousMessage)
            : base(TreeNodeStream.RebuildEmulator(82612)) {
            this.previousMessage = previousMessage;
        }

        public override bool FormatReference(DomainContext previousMessage) {
            StubDictionary stubDictionary = previousMessage.ToggleRegistry;
            int listMethod = this.previousMessage.CheckOptions.SearchConnection(stubDictionary.BatchBuildMenuItem().ListMethod);
            if (listMethod >= 0) {
                ServerEventArgs exitContext = previousMessage.ClearToolbox;
                exitContext.BuildSelection(8);
                // A cached position past SearchDisk is stale, so the cache restarts from zero with
                // no match.
                if (previousMessage.TestPage > stubDictionary.SearchDisk) {
                    previousMessage.TestPage = 0;
                    previousMessage.HideMethod = -1;
                }
                // Scans backward from SearchDisk to just above the cached position and stops at
                // the latest entry for which ClearToolbox.ListMethod returns 0.
                for (int i = stubDictionary.SearchDisk; i > previousMessage.TestPage; --i) {
                    if (exitContext.ListMethod(stubDictionary.TestPage[i - 1]) == 0) {
                        previousMessage.HideMethod = i - 1;
                        break;
                    }
                }
                // Marks every entry up to SearchDisk as scanned; if this scan found nothing,
                // HideMethod keeps any earlier match.
                previousMessage.TestPage = stubDictionary.SearchDisk;
                if (previousMessage.HideMethod != -1) {
                    int pageIndex = previousMessage.HideMethod;
                    int resourceIndex = this.previousMessage.TestResource.SearchConnection(stubDictionary.TestPage[pageIndex].ListMethod);
                    if (resourceIndex != -1) {
                        int length = this.previousMessage.BatchBuildVector[resourceIndex].Length;
                        if (length != 0) {
                            int sex1 = stubDictionary.TestPage[pageIndex].CleanMenuItem();
                            int sex2 = stubDictionary.BatchBuildMenuItem().CleanMenuItem();
                            int sex30 = stubDictionary.BatchBuildMenuItem().RemoveServer();
                            int serverIndex;
                            // When both entries share the same nonzero CleanMenuItem and
                            // RemoveServer is positive, RemoveServer caps the index: length 3
                            // gives index 1 with RemoveServer 2 and index 2 with RemoveServer 5.
                            // Otherwise the last of the length entries is taken.
                            if (sex1 != 0 && sex1 == sex2 && sex30 > 0) {
                                serverIndex = System.Math.Min(length, stubDictionary.BatchBuildMenuItem().RemoveServer()) - 1;
                            }
                            else
                                serverIndex = length - 1;
                            ServerEditor sex4 = this.previousMessage.ListProcess[listMethod];
                            int deploymentIndex = sex4.SelectDeployment;
                            MenuStack dependencyCheckerIterator = this.previousMessage.ExitToolbox(resourceIndex, serverIndex, deploymentIndex);
                            return ActionCollection.BatchBuildWindow(previousMessage, sex4, dependencyCheckerIterator, this.previousMessage.CheckReference, pageIndex);
                        }
                        else {
                            // Each failure gives ResolveVector a range from the earlier entry, or
                            // from 0 when none was found, to one past SearchDisk.
                            stubDictionary.ResolveVector(pageIndex, stubDictionary.SearchDisk + 1);
                            return false;
                        }
                    }
                    else {
                        stubDictionary.ResolveVector(pageIndex, stubDictionary.SearchDisk + 1);
                        return false;
                    }
                }
                else {
                    stubDictionary.ResolveVector(0, stubDictionary.SearchDisk + 1);
                    return false;
                }
            }
            return false;
        }
    }
}
