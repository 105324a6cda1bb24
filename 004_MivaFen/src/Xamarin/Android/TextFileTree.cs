/*
 * Merges logically equal ExtGState entries across a document, so each later duplicate points at
 * the first equivalent object seen. Both ConnectForm overloads walk the pages in order and pass
 * each page's resource dictionary to DeduplicateResources. One registry of shared states and one
 * set of visited XObjects last for the whole call. The DockingPaneOptions overload first rebuilds
 * its page list from the pages root. DeduplicateResources rewrites the ExtGState dictionary in
 * place, then descends into the resources of XObjects whose subtype matches a fixed name.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    internal class TextFileTree
    {
        internal TextFileTree()
        {
        }

        internal static void ConnectForm(DockingPaneOptions document)
        {
            Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            // The loop reads BuildWindow after it is cleared and PublishActivity runs on the pages
            // root, so these two calls must come first and in this order.
            PdfCosDictionary pagesRoot = document.SplitTreeNode[PdfNames.Pages] as PdfCosDictionary;

            document.BuildWindow.Clear();
            document.PublishActivity(pagesRoot);

            for (int i = 0; i < document.BuildWindow.Count; i++)
            {
                PdfCosDictionary page = document.BuildWindow[i];
                PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    DeduplicateResources(resources, sharedStates, visitedForms);
                }
            }
        }

        internal static void ConnectForm(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> sharedStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    DeduplicateResources(resources, sharedStates, visitedForms);
                }
            }
        }

        /// <summary>
        /// The registry and visited set are shared through the recursion, so a state registered on
        /// one page is reused on later pages and inside nested forms.
        /// </summary>
        private static void DeduplicateResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> sharedStates, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary graphicStates = resources[PdfNames.ExtGState] as PdfCosDictionary;

            if (graphicStates != null)
            {
                string[] stateKeys = graphicStates.Keys;

                foreach (string key in stateKeys)
                {
                    PdfCosObject state = graphicStates[key];
                    bool found = false;

                    // Linear scan over every registered state. If two equal states are on one
                    // page, the first is registered and the second is pointed at it, so both keys
                    // end on the same object.
                    foreach (KeyValuePair<string, PdfCosObject> keyValue in sharedStates)
                    {
                        if (AreEquivalent(keyValue.Value, state))
                        {
                            // Assigning to an existing key leaves the key set unchanged, so
                            // walking stateKeys stays valid.
                            graphicStates[key] = keyValue.Value;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // Keys come from a fixed prefix and the current count, which grows by one
                        // per addition, so no registered state is overwritten; only values are
                        // ever compared.
                        sharedStates[TextFileStack.ShowDomain(14882) + sharedStates.Count.ToString()] = state;
                    }
                }
            }

            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                string[] xObjectKeys = xObjects.Keys;

                foreach (string key in xObjectKeys)
                {
                    PdfCosDictionaryContainer xObject = xObjects[key] as PdfCosDictionaryContainer;
                    if (xObject != null)
                    {
                        string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
                        if (subtype == TextFileStack.ShowDomain(14871))
                        {
                            PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            // A form is marked visited before its resources are searched. A form
                            // shared by many pages, or reachable from itself, is processed once,
                            // and the recursion ends.
                            if (!visitedForms.Contains(xObject))
                            {
                                visitedForms.Add(xObject);

                                if (formResources != null)
                                {
                                    DeduplicateResources(formResources, sharedStates, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equivalence is whatever IsLogicalMatch on the first object reports.
        /// </summary>
        private static bool AreEquivalent(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}
