/*
 * Merges AspectStack entries that share a key string, keeping the first one seen for each key
 * across a whole OrderPartition call. Roots come from the resolver's FreeActivator list after
 * OrderComponent runs, or from each NavigateAssembly item's PublishBookmark, and each root's
 * previousKeywords child goes to NavigateXmlFile. That method indexes the entries of the
 * optionsInitialized child by their nextKeywords string. It then marks each AspectStack in
 * valuesCollection as visited and recurses into the previousKeywords child of those whose
 * messageID matches a looked-up string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Inspector
{
    internal partial class VectorConverter
    {
        internal VectorConverter()
        {
        }

        internal static void OrderPartition(ConfigResolver orderAuthor)
        {
            Dictionary<string, AddinHelper> additionalFilters = new Dictionary<string, AddinHelper>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            var session = orderAuthor.FormatTeltanex[SelectionLoader.windowHandle] as AddinHelper;
            // The list is emptied before OrderComponent runs, so only entries present after that
            // call are walked.
            orderAuthor.FreeActivator.Clear();
            orderAuthor.OrderComponent(session);
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17361); inhibitResource < orderAuthor.FreeActivator.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17365))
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
            Dictionary<string, AddinHelper> additionalFilters = new Dictionary<string, AddinHelper>();
            HashSet<AspectStack> actionItems = new HashSet<AspectStack>();
            for (int inhibitResource = PaneManagerContextEditor.SaveLine(17369); inhibitResource < toolPanelVisible.NavigateAssembly.Count; inhibitResource += PaneManagerContextEditor.SaveLine(17373))
            {
                var ruleMask = toolPanelVisible.NavigateAssembly[inhibitResource].PublishBookmark[SelectionLoader.previousKeywords] as AddinHelper;
                if (ruleMask != null)
                {
                    NavigateXmlFile(ruleMask, additionalFilters, actionItems);
                }
            }
        }
        /// <summary>
        /// faultProduced maps each nextKeywords string to the first AspectStack seen with it,
        /// stored as AddinHelper, so finding an earlier entry takes a single key lookup.
        /// </summary>
        private static void NavigateXmlFile(AddinHelper inhibitResource, Dictionary<string, AddinHelper> faultProduced, HashSet<AspectStack> metaProduced)
        {
            var requestAssembly = inhibitResource[SelectionLoader.optionsInitialized] as AddinHelper;
            if (requestAssembly != null)
            {
                var combineAssembly = requestAssembly.PublishProcess;
                for (int nameIndex = PaneManagerContextEditor.SaveLine(17377); nameIndex < combineAssembly.Length; nameIndex += PaneManagerContextEditor.SaveLine(17381))
                {
                    var actionLoad = combineAssembly[nameIndex];
                    var linkedExport = requestAssembly[actionLoad] as AspectStack;
                    if (linkedExport != null)
                    {
                        var convertOperation = linkedExport.CleanPackage(SelectionLoader.nextKeywords, "");
                        // Entries whose nextKeywords string is empty are never recorded or
                        // replaced.
                        if (convertOperation != "")
                        {
                            if (faultProduced.ContainsKey(convertOperation))
                            {
                                // A repeated key alone is not enough, because the entry is swapped
                                // only when SaveLine agrees. For two entries keyed k, the first is
                                // recorded. The second is replaced by it if SaveLine returns true,
                                // and otherwise stays in place while the dictionary keeps the
                                // first.
                                if (SaveLine(faultProduced[convertOperation], linkedExport))
                                {
                                    requestAssembly[actionLoad] = (OptionsConverter)faultProduced[convertOperation];
                                }
                            }
                            else
                            {
                                // This is the first occurrence of the key, and later entries with
                                // the same key never overwrite it.
                                faultProduced[convertOperation] = (AddinHelper)linkedExport;
                            }
                        }
                    }
                }
            }
            var sequenceItem = inhibitResource[SelectionLoader.valuesCollection] as AddinHelper;
            if (sequenceItem != null)
            {
                var comboControl = sequenceItem.PublishProcess;
                for (int entryIndex = PaneManagerContextEditor.SaveLine(17385); entryIndex < comboControl.Length; entryIndex += PaneManagerContextEditor.SaveLine(17389))
                {
                    var profileActive = comboControl[entryIndex];
                    var authorItem = sequenceItem[profileActive] as AspectStack;
                    if (authorItem != null)
                    {
                        // Every AspectStack child is marked visited before its messageID is
                        // checked. A node that fails the check once is therefore skipped on every
                        // later path too, and cycles end here.
                        if (metaProduced.Contains(authorItem))
                        {
                            continue;
                        }
                        metaProduced.Add(authorItem);
                        var descriptorPath = authorItem.CleanPackage(SelectionLoader.messageID, "");
                        if (descriptorPath == IconConverterContextEditor.NavigateXmlFile(21684))
                        {
                            var objectAdded = authorItem[SelectionLoader.previousKeywords] as AddinHelper;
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
