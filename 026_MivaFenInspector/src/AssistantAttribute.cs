/*
 * Collects, into one shared set, the nodes that pass a check, by walking a nested tree of
 * AddinHelper dictionaries. OrderPartition feeds each entry of the root's NavigateAssembly list to
 * NavigateXmlFile, which takes that entry's previousKeywords node and hands it to SaveLine.
 * SaveLine tests each child under the node's optionsInitialized entry with RebuildAddin. It then
 * descends through the previousKeywords node of each child under valuesCollection. The same set is
 * passed down every call, so results from all branches build up and a node reached twice appears
 * once.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen;

namespace MivaFen.Inspector
{
    internal class AssistantAttribute
    {
        /// <summary>
        /// managerInitialized adds nodes whose check passes. activeMessage adds nodes whose check
        /// result, as 0 or 1, equals the value from PaneManagerContextEditor.SaveLine(25073). With
        /// both flags false, nothing is added and the returned set stays empty.
        /// </summary>
        internal static HashSet<AddinHelper> OrderPartition(ContextConverter rootArea, bool managerInitialized, bool activeMessage)
        {
            HashSet<AddinHelper> queueCount = new HashSet<AddinHelper>();
            for (int m = 0; m < rootArea.NavigateAssembly.Count; m+=1)
            {
                HashSet<AddinHelper> page = NavigateXmlFile(rootArea.NavigateAssembly[m], managerInitialized, activeMessage, queueCount);
            }
            return queueCount;
        }

        internal static HashSet<AddinHelper> NavigateXmlFile(PaneInvoker rootArea, bool managerInitialized, bool activeMessage, HashSet<AddinHelper> lastPropStore)
        {
            // A missing entry, or one that is not an AddinHelper, leaves the set unchanged.
            AddinHelper watchComponent = rootArea.PublishBookmark[SelectionLoader.previousKeywords] as AddinHelper;
            if (watchComponent != null)
            {
                SaveLine(watchComponent, managerInitialized, activeMessage, lastPropStore);
            }
            return lastPropStore;
        }

        private static void SaveLine(AddinHelper rootArea, bool managerInitialized, bool activeMessage, HashSet<AddinHelper> lastPropStore)
        {
            AddinHelper timerInvoker   = rootArea[SelectionLoader.optionsInitialized] as AddinHelper;
            if (timerInvoker != null)
            {
                string[] removeIndex = timerInvoker.PublishProcess;
                foreach (string key in removeIndex)
                {
                    AddinHelper target = timerInvoker[key] as AddinHelper;
                    if (target != null)
                    {
                        bool statusType = RebuildAddin(target);
                        // The bool is turned into 0 or 1 so it can be compared with the number
                        // returned by that call.
                        if ((statusType ? 1 : 0) == PaneManagerContextEditor.SaveLine(25073) && activeMessage)
                        {
                            bool backupObject = lastPropStore.Add(target);
                        }
                        // Both conditions can add the same node; the set ignores the second Add.
                        if (statusType && managerInitialized)
                        {
                            bool playbackFile = lastPropStore.Add(target);
                        }
                    }
                }
            }

            AddinHelper squareMap = rootArea[SelectionLoader.valuesCollection] as AddinHelper;
            if (squareMap != null)
            {
                string[] offsetTree    = squareMap.PublishProcess;
                foreach (string key in offsetTree)
                {
                    AddinHelper messageResponse   = squareMap[key] as AddinHelper;
                    if (messageResponse != null)
                    {
                        AddinHelper defaultWrapper   = messageResponse[SelectionLoader.previousKeywords] as AddinHelper;
                        if (defaultWrapper != null)
                        {
                            // Recursion has no depth limit; it stops only at nodes whose
                            // valuesCollection children carry no previousKeywords node.
                            SaveLine(defaultWrapper, managerInitialized, activeMessage, lastPropStore);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the node's log entry has a non-null wrapperPosition, parentFilter or
        /// currentSession value. If the node has no log entry, the log entry of the first element
        /// of its previousOptions list is checked instead.
        /// </summary>
        private static bool RebuildAddin(AddinHelper rootArea)
        {
            bool namesWrapper  = false;
            AddinHelper navigationPage   = rootArea[SelectionLoader.log] as AddinHelper;
            if (navigationPage == null)
            {
                SolutionList variableTable   = rootArea[SelectionLoader.previousOptions] as SolutionList;
                if (variableTable != null)
                {
                    rootArea = variableTable[0] as AddinHelper;
                    if (rootArea != null)
                    {
                        navigationPage  = rootArea[SelectionLoader.log] as AddinHelper;
                    }
                }
            }
            if (navigationPage != null)
            {
                namesWrapper = ((navigationPage[SelectionLoader.wrapperPosition] != null || navigationPage[SelectionLoader.parentFilter] != null) ? true : (navigationPage[SelectionLoader.currentSession] != null));
            }
            return namesWrapper;
        }
    }
}
