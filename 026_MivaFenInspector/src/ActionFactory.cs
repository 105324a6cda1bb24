/*
 * Merges equal values across a tree of AddinHelper nodes so that repeated values share one
 * instance. Each OrderPartition overload creates one dictionary of recorded values and one set of
 * visited AspectStack nodes, and passes each root's previousKeywords child to NavigateXmlFile.
 * That method checks each entry of the node's firstMessage child against the recorded values and
 * writes a matching one back over it. It then descends through the valuesCollection children whose
 * messageID equals a looked-up string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
    internal class ActionFactory
    {
        internal ActionFactory()
        {
        }

        /// <summary>
        /// Roots are taken from the resolver's FreeActivator list. The dictionary and set are new
        /// on each call and are shared by every root in it, so a value recorded under one root can
        /// replace an equal one under a later root.
        /// </summary>
        internal static void OrderPartition(ConfigResolver orderAuthor)
        {
            Dictionary<string, OptionsConverter> additionalFilters = new Dictionary<string, OptionsConverter>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            var session = orderAuthor.FormatTeltanex[SelectionLoader.windowHandle] as AddinHelper;
            // The list is emptied before OrderComponent runs, so the loop counts only what it
            // holds after that call. The session is null when the windowHandle entry is not an
            // AddinHelper, and it is passed on anyway.
            orderAuthor.FreeActivator.Clear();
            orderAuthor.OrderComponent(session);
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17313); inhibitResource < orderAuthor.FreeActivator.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17317))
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
            Dictionary<string, OptionsConverter> additionalFilters = new Dictionary<string, OptionsConverter>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17321); inhibitResource < toolPanelVisible.NavigateAssembly.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17325))
            {
                var ruleMask = toolPanelVisible.NavigateAssembly[inhibitResource].PublishBookmark[SelectionLoader.previousKeywords] as AddinHelper;
                if (ruleMask != null)
                {
                    NavigateXmlFile(ruleMask, additionalFilters, actionItems);
                }
            }
        }
        /// <summary>
        /// The dictionary and set come from the caller and pass unchanged into each recursive call,
        /// so the whole walk shares them.
        /// </summary>
        private static void NavigateXmlFile(AddinHelper inhibitResource, Dictionary<string, OptionsConverter> faultProduced, HashSet<AspectStack> metaProduced)
        {
            var fileAttached = inhibitResource[SelectionLoader.firstMessage] as AddinHelper;
            if (fileAttached != null)
            {
                var requireOperation = fileAttached.PublishProcess;
                var combineAssembly = requireOperation;
                for (int nameIndex = PaneManagerContextEditor.SaveLine(17329); nameIndex < combineAssembly.Length; nameIndex += PaneManagerContextEditor.SaveLine(17345))
                {
                    var actionLoad = combineAssembly[nameIndex];
                    var importAction = fileAttached[actionLoad];
                    // The flag starts from one lookup and is reset from a second once a recorded
                    // value has been written over this entry. Comparing it with a third lookup
                    // decides whether importAction is recorded.
                    bool warningAlert = PaneManagerContextEditor.SaveLine(17333) != 0;
                    foreach (var knownEntry in faultProduced)
                    {
                        // Each value is compared with every recorded one in turn, and the loop
                        // stops at the first match.
                        if (SaveLine(knownEntry.Value, importAction))
                        {
                            fileAttached[actionLoad] = knownEntry.Value;
                            warningAlert = PaneManagerContextEditor.SaveLine(17337) != 0;
                            break;
                        }
                    }
                    if ((warningAlert ? 1 : 0) == PaneManagerContextEditor.SaveLine(17341))
                    {
                        // The key is a looked-up prefix followed by the count before insertion, so
                        // keys cannot clash. For example, with three values already recorded, the
                        // new one gets the prefix plus 3.
                        faultProduced[IconConverterContextEditor.NavigateXmlFile(21679) + faultProduced.Count] = importAction;
                    }
                }
            }
            var sequenceItem = inhibitResource[SelectionLoader.valuesCollection] as AddinHelper;
            if (sequenceItem != null)
            {
                var comboControl = sequenceItem.PublishProcess;
                for (int entryIndex = PaneManagerContextEditor.SaveLine(17349); entryIndex < comboControl.Length; entryIndex += PaneManagerContextEditor.SaveLine(17353))
                {
                    var profileActive = comboControl[entryIndex];
                    var authorItem = sequenceItem[profileActive] as AspectStack;
                    if (authorItem != null)
                    {
                        var descriptorPath = authorItem.CleanPackage(SelectionLoader.messageID, "");
                        if (descriptorPath == IconConverterContextEditor.NavigateXmlFile(21684))
                        {
                            var objectAdded = authorItem[SelectionLoader.previousKeywords] as AddinHelper;
                            // A node already in the set is skipped, so a node reached by several
                            // paths or through a cycle is entered only once.
                            if (metaProduced.Contains(authorItem))
                            {
                                continue;
                            }
                            metaProduced.Add(authorItem);
                            if (objectAdded != null)
                            {
                                NavigateXmlFile(objectAdded, faultProduced, metaProduced);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A match means that CheckAddin, called on the recorded value with the candidate, returns
        /// true.
        /// </summary>
        private static bool SaveLine(OptionsConverter inhibitResource, OptionsConverter faultProduced)
        {
            return inhibitResource.CheckAddin(faultProduced);
        }
    }
}
