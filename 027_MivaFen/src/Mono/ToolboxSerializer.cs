/*
 * Merges equivalent ColorSpace resources across pages and nested XObjects. Every ColorSpace entry
 * is compared with the color spaces collected so far; a match makes the entry refer to the
 * collected object, and a value with no match joins the collection. Both BatchBuildTeltanex
 * overloads gather page Resources and share one collection and one visited XObject set through the
 * recursive MergeResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class ToolboxSerializer
    {
        internal static void BatchBuildTeltanex(AssistantInvoker document)
        {
            Dictionary<string, PdfCosObject> colorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pagesDictionary = document.SaveMenu[PdfNames.Pages] as PdfCosDictionary;
            document.ClearControl.Clear();
            // The loop below relies on ClearServer filling ClearControl from the Pages dictionary,
            // because the list was just cleared.
            document.ClearServer(pagesDictionary);
            for (int i = 0; i < document.ClearControl.Count; i++)
            {
                PdfCosDictionary resources = document.ClearControl[i][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    MergeResources(resources, colorSpaces, processedXObjects);
                }
            }
        }
        
        internal static void BatchBuildTeltanex(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> colorSpaces = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, colorSpaces, processedXObjects);
                }
            }
        }

        private static void MergeResources(PdfCosDictionary dictionary, Dictionary<string, PdfCosObject> colorSpaces, HashSet<PdfCosDictionaryContainer> processedXObjects)
        {
            PdfCosDictionary colorSpacesDictionary = dictionary[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpacesDictionary != null)
            {
                foreach (string key in colorSpacesDictionary.Keys)
                {
                    PdfCosObject colorSpaceValue = colorSpacesDictionary[key];

                    bool registerded = false;

                    // The first collected color space that IsLogicalMatch accepts replaces this
                    // entry. The scan visits every collected value, so work per entry rises with
                    // the number of distinct color spaces.
                    foreach (KeyValuePair<string, PdfCosObject> testColorSpaceEntry in colorSpaces)
                    {
                        if (IsMatch(testColorSpaceEntry.Value, colorSpaceValue))
                        {
                            colorSpacesDictionary[key] = testColorSpaceEntry.Value;
                            registerded = true;
                            break;
                        }
                    }

                    if (!registerded)
                    {
                        // The generated name is the ClientSettings prefix plus the count before
                        // insertion, e.g. the prefix plus "0" for the first color space. It stays
                        // unique because the collection only grows.
                        colorSpaces[ClientSettings.CloneDirectory(14724) + colorSpaces.Count.ToString()] = colorSpaceValue;
                    }
                }
            }

            PdfCosDictionary xObjects = dictionary[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string key in xObjects.Keys)
                {
                    PdfCosDictionaryContainer value = xObjects[key] as PdfCosDictionaryContainer;
                    if (value != null)
                    {
                        // Only XObjects with the Subtype from ClientSettings.CloneDirectory(14729)
                        // are entered. The visited check below prevents one shared by several
                        // pages from being merged repeatedly or looping through itself.
                        if (value.GetKeyValueAsString(PdfNames.Subtype, "") == ClientSettings.CloneDirectory(14729))
                        {
                            PdfCosDictionary resources = value[PdfNames.Resources] as PdfCosDictionary;
                            if (!processedXObjects.Contains(value))
                            {
                                processedXObjects.Add(value);
                                if (resources != null)
                                {
                                    MergeResources(resources, colorSpaces, processedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to IsLogicalMatch on the collected object, so the rules for equivalence are
        /// those of PdfCosObject.
        /// </summary>
        private static bool IsMatch(PdfCosObject testValue, PdfCosObject value)
        {
            return testValue.IsLogicalMatch(value);
        }
    }
}
