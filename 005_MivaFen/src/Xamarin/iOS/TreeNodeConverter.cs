/*
 * Merges equal ColorSpace resource entries across a document. Each page's Resources dictionary is
 * walked, and each colour space that IsLogicalMatch pairs with an earlier pooled one is replaced
 * by that earlier object. XObjects whose Subtype equals NavigateProcess(14871) are entered
 * recursively, with a visited set shared across the whole call. Both overloads build one pool per
 * call, so equal colour spaces on different pages end up as one object.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS
{
    internal class TreeNodeConverter
    {
        internal TreeNodeConverter() { }
        /// <summary>
        /// ExtractDirectory is cleared and then filled again by SortContext from the Pages root, so
        /// only the pages found on this call are visited.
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
        /// Uses the PdfFixedDocument's own page list, so no rebuild step is needed. Pages without a
        /// Resources dictionary contribute nothing.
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
            PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            PdfCosDictionary xobjects;
            if (colorSpaces != null)
            {
                foreach (string name in colorSpaces.Keys)
                {
                    PdfCosObject cosObject = colorSpaces[name];
                    bool found = false;
                    // The first pooled object that matches wins: the resource entry is pointed at
                    // it and the scan stops. Cost grows with the number of pooled entries times
                    // the number of colour spaces.
                    foreach (KeyValuePair<string, PdfCosObject> entry in sharedObjects)
                    {
                        if (AreEqual(entry.Value, cosObject))
                        {
                            colorSpaces[name] = entry.Value;
                            found = true;
                            break;
                        }
                    }
                    // The count-based suffix (0, 1, 2, ...) gives each newly pooled colour space a
                    // key no earlier one used.
                    if (!found)
                        sharedObjects[SelectionResolver.NavigateProcess(14866) + sharedObjects.Count.ToString()] = cosObject;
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
                            // A container is added to visitedForms before its resources are
                            // merged, even when it has none. Cycles through a form's own resources
                            // therefore stop, and a form shared by many pages is processed once.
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
