/*
 * Merges equal ExtGState resource entries across a document. Each page's Resources dictionary is
 * walked, and any ExtGState value that IsLogicalMatch pairs with an earlier value is replaced by
 * that earlier object. XObjects whose Subtype equals NavigateProcess(14871) are entered
 * recursively, so their nested resources join the same pool. The pool and the visited set are
 * created once per BatchBuildLine call and passed to every MergeResources call, so matches are
 * found across pages as well as within one page.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    internal class DockingPaneContext
    {
        internal DockingPaneContext() { }
        /// <summary>
        /// The page list is cleared before SortContext receives the Pages root, so the loop only
        /// visits what SortContext puts into ExtractDirectory on this call.
        /// </summary>
        internal static void BatchBuildLine(ProcessCollection document)
        {
            Dictionary<string, PdfCosObject> sharedObjects = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pagesRoot = document.FindLine[PdfNames.Pages] as PdfCosDictionary;
            document.ExtractDirectory.Clear();
            document.SortContext(pagesRoot);
            for (int i = 0; i < document.ExtractDirectory.Count; i++)
            {
                PdfCosDictionary resources = document.ExtractDirectory[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    MergeResources(resources, sharedObjects, visitedForms);
            }
        }
        /// <summary>
        /// Does the same pass for a PdfFixedDocument by reading each page's CosDictionary directly.
        /// Pages with no Resources dictionary are skipped.
        /// </summary>
        internal static void BatchBuildLine(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> sharedObjects = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    MergeResources(resources, sharedObjects, visitedForms);
            }
        }
        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> sharedObjects, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary extData = resources[PdfNames.ExtGState] as PdfCosDictionary;
            PdfCosDictionary xobjects;
            if (extData != null)
            {
                foreach (string name in extData.Keys)
                {
                    PdfCosObject cosObject = extData[name];
                    bool found = false;
                    // This is a linear scan over everything pooled so far. The first match
                    // rewrites the entry to the pooled object and stops the scan.
                    foreach (KeyValuePair<string, PdfCosObject> entry in sharedObjects)
                    {
                        if (AreEqual(entry.Value, cosObject))
                        {
                            extData[name] = entry.Value;
                            found = true;
                            break;
                        }
                    }
                    // The key is the prefix plus the pool's current count. With 0, 1 and 2 entries
                    // already present, the new keys end in 0, 1 and 2, so no pooled entry is
                    // overwritten.
                    if (!found)
                        sharedObjects[SelectionResolver.NavigateProcess(14882) + sharedObjects.Count.ToString()] = cosObject;
                }
            }
            xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                foreach (string name in xobjects.Keys)
                {
                    PdfCosDictionaryContainer form = xobjects[name] as PdfCosDictionaryContainer;
                    if (form != null)
                    {
                        if (form.GetKeyValueAsString(PdfNames.Subtype, "") == SelectionResolver.NavigateProcess(14871))
                        {
                            PdfCosDictionary formResources = form[PdfNames.Resources] as PdfCosDictionary;
                            // The container is marked before recursing, even when it has no
                            // Resources. A form reached from several pages, or from its own
                            // resources, is therefore walked only once.
                            if (!visitedForms.Contains(form))
                            {
                                visitedForms.Add(form);
                                if (formResources != null)
                                    MergeResources(formResources, sharedObjects, visitedForms);
                            }
                        }
                    }
                }
            }
        }
        private static bool AreEqual(PdfCosObject first, PdfCosObject second)
        {
            return first.IsLogicalMatch(second);
        }
    }
}
