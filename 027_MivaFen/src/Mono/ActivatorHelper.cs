/*
 * Merges color spaces that are logically equal across a document, so each resource entry points at
 * one shared object. Both CloseConnection overloads walk the page dictionaries and pass each
 * page's Resources dictionary to MergeResources. MergeResources compares every color space entry
 * with those seen before and redirects matches to the first one kept, then recurses into the
 * resources of nested XObjects. The list of kept color spaces and the set of visited XObjects are
 * created once per call and shared by every page, so a match can span pages and a shared XObject
 * is processed once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono {
    internal class ActivatorHelper {
        internal static void CloseConnection(ComponentAttribute document) {
            Dictionary<String, PdfCosObject> colorSpaces = new Dictionary<String, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();


            // The page list is cleared and then rebuilt by ProcessSymbol from the catalog's Pages
            // entry; the loop below reads page dictionaries from ReduceAspect.
            PdfCosDictionary pages = document.CloneProject[PdfNames.Pages] as PdfCosDictionary;
            document.ReduceAspect.Clear();
            document.ProcessSymbol(pages);

            for (int pageIndex = 0; pageIndex < document.ReduceAspect.Count; pageIndex++) {
                PdfCosDictionary resources = document.ReduceAspect[pageIndex][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null) {
                    MergeResources(resources, colorSpaces, visitedForms);
                }
            }
        }

        internal static void CloseConnection(PdfFixedDocument document) {
            Dictionary<String, PdfCosObject> colorSpaces = new Dictionary<String, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();


            for (Int32 pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++) {
                PdfCosDictionary resources = document.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null) {
                    MergeResources(resources, colorSpaces, visitedForms);
                }
            }
        }

        /// <summary>
        /// colorSpaces holds one object per distinct color space found so far, and visitedForms
        /// stops the recursion from entering an XObject twice.
        /// </summary>
        private static void MergeResources(PdfCosDictionary resourcesDictionary, Dictionary<String, PdfCosObject> colorSpaces, HashSet<PdfCosDictionaryContainer> visitedForms) {
            {
                PdfCosDictionary colorSpaceDictionary = resourcesDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
                if (colorSpaceDictionary != null) {
                    foreach (String key in colorSpaceDictionary.Keys) {
                        PdfCosObject colorSpace = colorSpaceDictionary[key];

                        Boolean foundColorSpace = false;
                        // This is a linear scan and the first logical match wins. For example,
                        // page 1 stores its color space under index 0; if page 2 has an equal one,
                        // page 2's entry is replaced by page 1's object.
                        foreach (KeyValuePair<String, PdfCosObject> pair in colorSpaces) {
                            if (AreEqual(pair.Value, colorSpace)) {
                                colorSpaceDictionary[key] = pair.Value;
                                foundColorSpace = true;
                                break;
                            }
                        }

                        if (!foundColorSpace) {
                            // The key is a ResourceList prefix plus the current count (0, 1, 2 …).
                            // Because nothing is ever removed, the keys stay unique, and they are
                            // never used for lookups: only the values are scanned.
                            colorSpaces[ResourceList.FindBuilder(14724) + colorSpaces.Count.ToString()] = colorSpace;
                        }
                    }
                }
            }

            {
                PdfCosDictionary xObjectDictionary = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;
                if (xObjectDictionary != null) {
                    foreach (String key in xObjectDictionary.Keys) {
                        PdfCosDictionaryContainer xObject = xObjectDictionary[key] as PdfCosDictionaryContainer;
                        if (xObject != null) {
                            if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == ResourceList.FindBuilder(14729)) {
                                PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
                                // The XObject is marked before recursing. An XObject reached from
                                // several pages, or one that refers back to itself, is therefore
                                // merged only once and cannot loop.
                                if (!visitedForms.Contains(xObject)) {
                                    visitedForms.Add(xObject);
                                    if (resources != null) {
                                        MergeResources(resources, colorSpaces, visitedForms);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static Boolean AreEqual(PdfCosObject first, PdfCosObject second) {
            return first.IsLogicalMatch(second);
        }
    }
}
