/*
 * Shares equal WindowType values found while walking AddinHelper nodes. Each OrderPartition call
 * keeps one dictionary of recorded values and one set of visited AspectStack nodes. Roots come
 * from the resolver's FreeActivator list after OrderComponent runs, or from each NavigateAssembly
 * item's PublishBookmark, and each root's previousKeywords child goes to NavigateXmlFile. That
 * method reads only the valuesCollection child. A WindowType entry is deduplicated when its
 * messageID string equals one looked-up string, and followed into its previousKeywords child when
 * it equals another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
    internal partial class ActivatorList
    {
        internal ActivatorList()
        {
        }

        internal static void OrderPartition(ConfigResolver orderAuthor)
        {
            Dictionary<string, WindowType> additionalFilters = new Dictionary<string, WindowType>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            var session = orderAuthor.FormatTeltanex[SelectionLoader.windowHandle] as AddinHelper;
            // The list is emptied before OrderComponent runs, so the loop counts only the entries
            // present after that call.
            orderAuthor.FreeActivator.Clear();
            orderAuthor.OrderComponent(session);
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17729); inhibitResource < orderAuthor.FreeActivator.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17733))
            {
                var activatedAction = orderAuthor.FreeActivator[inhibitResource];
                var provideHandler = activatedAction[SelectionLoader.previousKeywords] as AddinHelper;
                if (provideHandler != null)
                {
                    NavigateXmlFile(provideHandler, additionalFilters, actionItems);
                }
            }
        }

        /// <summary>
        /// Roots are the PublishBookmark of each NavigateAssembly item, and no list is cleared
        /// first.
        /// </summary>
        internal static void OrderPartition(ContextConverter toolPanelVisible)
        {
            Dictionary<string, WindowType> additionalFilters = new Dictionary<string, WindowType>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17737); inhibitResource < toolPanelVisible.NavigateAssembly.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17741))
            {
                var ruleMask = toolPanelVisible.NavigateAssembly[inhibitResource].PublishBookmark[SelectionLoader.previousKeywords] as AddinHelper;
                if (ruleMask != null)
                {
                    NavigateXmlFile(ruleMask, additionalFilters, actionItems);
                }
            }
        }
        /// <summary>
        /// A single pass over valuesCollection does both jobs: both string checks run on the same
        /// messageID, so each entry may be replaced and may also be descended into.
        /// </summary>
        private static void NavigateXmlFile(AddinHelper inhibitResource, Dictionary<string, WindowType> faultProduced, HashSet<AspectStack> metaProduced)
        {
            var requestAssembly = inhibitResource[SelectionLoader.valuesCollection] as AddinHelper;
            if (requestAssembly != null)
            {
                var combineAssembly = requestAssembly.PublishProcess;
                for (int nameIndex = PaneManagerContextEditor.SaveLine(17745); nameIndex < combineAssembly.Length; nameIndex += PaneManagerContextEditor.SaveLine(17761))
                {
                    var actionLoad = combineAssembly[nameIndex];
                    var linkedExport = requestAssembly[actionLoad] as WindowType;
                    if (linkedExport != null)
                    {
                        var convertOperation = linkedExport.CleanPackage(SelectionLoader.messageID, "");
                        if (convertOperation == IconConverterContextEditor.NavigateXmlFile(14702))
                        {
                            // The flag starts from one lookup and is reset from a second after a
                            // recorded value has been written over this entry. Comparing it with a
                            // third lookup decides whether linkedExport is recorded.
                            bool lineFilter = PaneManagerContextEditor.SaveLine(17749) != 0;
                            foreach (var knownEntry in faultProduced)
                            {
                                if (SaveLine(knownEntry.Value, linkedExport))
                                {
                                    // The recorded WindowType is stored back through an
                                    // OptionsConverter cast, and the scan stops at the first
                                    // match.
                                    requestAssembly[actionLoad] = (OptionsConverter)knownEntry.Value;
                                    lineFilter = PaneManagerContextEditor.SaveLine(17753) != 0;
                                    break;
                                }
                            }
                            if ((lineFilter ? 1 : 0) == PaneManagerContextEditor.SaveLine(17757))
                            {
                                // The key is a looked-up prefix plus the count before insertion,
                                // so keys never clash. For example, the fifth value recorded gets
                                // the prefix plus 4.
                                faultProduced[IconConverterContextEditor.NavigateXmlFile(21700) + faultProduced.Count] = linkedExport;
                            }
                        }
                        if (convertOperation == IconConverterContextEditor.NavigateXmlFile(21684))
                        {
                            var objectAdded = linkedExport[SelectionLoader.previousKeywords] as AddinHelper;
                            // The set holds AspectStack, so the entry is cast before the check. A
                            // node already seen is skipped, which ends the recursion on shared or
                            // cyclic paths.
                            if (metaProduced.Contains((AspectStack)linkedExport))
                            {
                                continue;
                            }
                            metaProduced.Add((AspectStack)linkedExport);
                            if (objectAdded != null)
                            {
                                NavigateXmlFile(objectAdded, faultProduced, metaProduced);
                            }
                        }
                    }
                }
            }
        }
    }
}
