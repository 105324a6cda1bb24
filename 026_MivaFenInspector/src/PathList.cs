/*
 * Merges equal values across a tree of AddinHelper nodes so that repeated values share one
 * instance. Each OrderPartition overload creates one dictionary of recorded values and one set of
 * visited AspectStack nodes, shared by every root in that call. It passes each root's
 * previousKeywords child to NavigateXmlFile. That method checks every entry of the node's
 * namesDisposed child against the recorded values and writes a match back over it. It then
 * descends through the valuesCollection children whose messageID equals a looked-up string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
    internal class PathList
    {
        internal PathList()
        {
        }

        /// <summary>
        /// Roots are taken from the resolver's FreeActivator list. The session is null when the
        /// windowHandle entry is not an AddinHelper, and it is still handed to OrderComponent.
        /// </summary>
        internal static void OrderPartition(ConfigResolver orderAuthor)
        {
            Dictionary<string, OptionsConverter> additionalFilters = new Dictionary<string, OptionsConverter>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            var session = orderAuthor.FormatTeltanex[SelectionLoader.windowHandle] as AddinHelper;
            // The list is emptied before OrderComponent runs, so the loop counts only what it
            // holds after that call.
            orderAuthor.FreeActivator.Clear();
            orderAuthor.OrderComponent(session);
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17685); inhibitResource < orderAuthor.FreeActivator.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17689))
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
        /// beforehand.
        /// </summary>
        internal static void OrderPartition(ContextConverter toolPanelVisible)
        {
            Dictionary<string, OptionsConverter> additionalFilters = new Dictionary<string, OptionsConverter>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17693); inhibitResource < toolPanelVisible.NavigateAssembly.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17697))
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
        /// so one walk shares them.
        /// </summary>
        private static void NavigateXmlFile(AddinHelper inhibitResource, Dictionary<string, OptionsConverter> faultProduced, HashSet<AspectStack> metaProduced)
        {
            var glideItem = inhibitResource[SelectionLoader.namesDisposed] as AddinHelper;
            if (glideItem != null)
            {
                var saveResource = glideItem.PublishProcess;
                for (int nameIndex = PaneManagerContextEditor.SaveLine(17701); nameIndex < saveResource.Length; nameIndex += PaneManagerContextEditor.SaveLine(17717))
                {
                    var profileTip = saveResource[nameIndex];
                    var correctedCommand = glideItem[profileTip];
                    // The flag starts from one lookup and is reset from a second once a recorded
                    // value has been written over this entry. Comparing it with a third lookup
                    // decides whether correctedCommand is recorded.
                    bool displayActive = PaneManagerContextEditor.SaveLine(17705) != 0;
                    foreach (var knownEntry in faultProduced)
                    {
                        // Each value is compared with every recorded one in turn, and the loop
                        // stops at the first match.
                        if (SaveLine(knownEntry.Value, correctedCommand))
                        {
                            glideItem[profileTip] = knownEntry.Value;
                            displayActive = PaneManagerContextEditor.SaveLine(17709) != 0;
                            break;
                        }
                    }
                    if ((displayActive ? 1 : 0) == PaneManagerContextEditor.SaveLine(17713))
                    {
                        // The new key is a looked-up prefix plus the count before insertion, so
                        // keys cannot clash. For example, with two values recorded, the third gets
                        // the prefix plus 2.
                        faultProduced[IconConverterContextEditor.NavigateXmlFile(21695) + faultProduced.Count] = correctedCommand;
                    }
                }
            }
            var sequenceItem = inhibitResource[SelectionLoader.valuesCollection] as AddinHelper;
            if (sequenceItem != null)
            {
                var comboControl = sequenceItem.PublishProcess;
                for (int entryIndex = PaneManagerContextEditor.SaveLine(17721); entryIndex < comboControl.Length; entryIndex += PaneManagerContextEditor.SaveLine(17725))
                {
                    var profileActive = comboControl[entryIndex];
                    var authorItem = sequenceItem[profileActive] as AspectStack;
                    if (authorItem != null)
                    {
                        var descriptorPath = authorItem.CleanPackage(SelectionLoader.messageID, "");
                        if (descriptorPath == IconConverterContextEditor.NavigateXmlFile(21684))
                        {
                            var objectAdded = authorItem[SelectionLoader.previousKeywords] as AddinHelper;
                            // A node already in the set is skipped, so shared or cyclic paths are
                            // entered only once and the recursion stops.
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
