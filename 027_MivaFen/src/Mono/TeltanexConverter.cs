/*
 * Collapses equivalent ExtGState resources across pages. Each ExtGState entry in a page's
 * Resources, or in a nested XObject's Resources, is tested against every state already collected.
 * On the first match the entry is replaced by the collected object; otherwise the entry is added
 * to the collection. The two BatchBuildTeltanex overloads differ only in how they obtain pages,
 * and both share one collection and one visited set, which MergeResources carries through its
 * recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class TeltanexConverter
    {
        internal static void BatchBuildTeltanex(AssistantInvoker document)
        {
            Dictionary<string, PdfCosObject> extGStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pagesDictionary = document.SaveMenu[PdfNames.Pages] as PdfCosDictionary;
            document.ClearControl.Clear();
            document.ClearServer(pagesDictionary);
            // ClearControl is read only after ClearServer has been given the Pages dictionary, and
            // the Clear call before it means only what ClearServer adds is walked.
            for (int i = 0; i < document.ClearControl.Count; i++)
            {
                PdfCosDictionary resources = document.ClearControl[i][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    MergeResources(resources, extGStates, processedXObjects);
                }
            }
        }
        
        internal static void BatchBuildTeltanex(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> extGStates = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, extGStates, processedXObjects);
                }
            }
        }

        private static void MergeResources(PdfCosDictionary dictionary, Dictionary<string, PdfCosObject> extGStates, HashSet<PdfCosDictionaryContainer> processedXObjects)
        {
            PdfCosDictionary extGStatesDictionary = dictionary[PdfNames.ExtGState] as PdfCosDictionary;
            if (extGStatesDictionary != null)
            {
                foreach (string key in extGStatesDictionary.Keys)
                {
                    PdfCosObject extGStatesValue = extGStatesDictionary[key];

                    // Each value is tested against every collected state in the dictionary's
                    // enumeration order, and the first IsLogicalMatch wins. This is a linear scan,
                    // so the cost per entry grows with the number of distinct states.
                    bool registerded = false;

                    foreach (KeyValuePair<string, PdfCosObject> testExtGStateEntry in extGStates)
                    {
                        if (IsMatch(testExtGStateEntry.Value, extGStatesValue))
                        {
                            extGStatesDictionary[key] = testExtGStateEntry.Value;
                            registerded = true;
                            break;
                        }
                    }

                    if (!registerded)
                    {
                        // The key only labels the entry and is never looked up. It is the
                        // ClientSettings prefix plus the current count, so with two states stored
                        // the next one goes under the prefix plus "2". Entries are never removed,
                        // so the counts never repeat.
                        extGStates[ClientSettings.CloneDirectory(14740) + extGStates.Count.ToString()] = extGStatesValue;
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
                        // The Subtype is checked before the visited set, so XObjects with any
                        // other Subtype are never recorded there.
                        if (value.GetKeyValueAsString(PdfNames.Subtype, "") == ClientSettings.CloneDirectory(14729))
                        {
                            PdfCosDictionary resources = value[PdfNames.Resources] as PdfCosDictionary;
                            if (!processedXObjects.Contains(value))
                            {
                                processedXObjects.Add(value);
                                if (resources != null)
                                {
                                    MergeResources(resources, extGStates, processedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equivalence is whatever PdfCosObject.IsLogicalMatch decides, with the collected object
        /// as the receiver and the candidate as the argument.
        /// </summary>
        private static bool IsMatch(PdfCosObject testValue, PdfCosObject value)
        {
            return testValue.IsLogicalMatch(value);
        }
    }
}
