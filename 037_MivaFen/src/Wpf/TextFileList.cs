/*
 * Shares identical ExtGState graphics-state objects across a PDF's pages and nested XObjects. Each
 * entry is compared with every state kept so far using IsLogicalMatch, and on a match the entry is
 * replaced with the kept object. Both ConnectTemplate overloads walk the pages in the same two
 * ways and start a fresh table per call.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Wpf
{
    internal class TextFileList
    {

        /// <summary>
        /// UncheckPane is cleared before ToggleSelection(header), so the loop sees only what that
        /// call places in it.
        /// </summary>
        internal static void ConnectTemplate(ConfigEventArgs document)
        {
            // Keys are synthetic and never looked up; only the values are scanned.
            Dictionary<string, PdfCosObject> dictionary = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> set = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary header = document.JoinStore[PdfNames.Pages] as PdfCosDictionary;
            document.UncheckPane.Clear();
            document.ToggleSelection(header);
            for (int i = 0; i < document.UncheckPane.Count; i++)
            {
                PdfCosDictionary resources = document.UncheckPane[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, dictionary, set);
                }
            }
        }

        internal static void ConnectTemplate(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosObject> dictionary = new Dictionary<string, PdfCosObject>();
            HashSet<PdfCosDictionaryContainer> set = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, dictionary, set);
                }
            }
        }

        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosObject> graphicsStates, HashSet<PdfCosDictionaryContainer> visited)
        {
            PdfCosDictionary dictionary = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (string name in dictionary.Keys)
                {
                    PdfCosObject header = dictionary[name];
                    bool flag = false;
                    // Linear scan in which the first match wins; the n-th distinct state is found
                    // only after n-1 comparisons.
                    foreach (KeyValuePair<string, PdfCosObject> pair in graphicsStates)
                    {
                        if (AreEqual(pair.Value, header))
                        {
                            dictionary[name] = pair.Value;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // Unlike fonts, every unmatched state is kept. It is stored under the
                        // string from MemoryInfo.BatchBuildMethod(14813) followed by the current
                        // count, so the third distinct state gets suffix 2 and keys stay unique.
                        graphicsStates[MemoryInfo.BatchBuildMethod(14813) + graphicsStates.Count] = header;
                    }
                }
            }
            PdfCosDictionary dictionary2 = resources[PdfNames.XObject] as PdfCosDictionary;
            if (dictionary2 != null)
            {
                foreach (string name in dictionary2.Keys)
                {
                    PdfCosDictionaryContainer header2 = dictionary2[name] as PdfCosDictionaryContainer;
                    // Only containers whose Subtype equals MemoryInfo.BatchBuildMethod(14802) are
                    // recursed into, and only these are added to visited.
                    if (header2 != null && header2.GetKeyValueAsString(PdfNames.Subtype, "") == MemoryInfo.BatchBuildMethod(14802))
                    {
                        PdfCosDictionary dictionary3 = header2[PdfNames.Resources] as PdfCosDictionary;
                        if (!visited.Contains(header2))
                        {
                            visited.Add(header2);
                            if (dictionary3 != null)
                            {
                                MergeResources(dictionary3, graphicsStates, visited);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Equality is delegated entirely to IsLogicalMatch.
        /// </summary>
        private static bool AreEqual(PdfCosObject object1, PdfCosObject object2)
        {
            return object1.IsLogicalMatch(object2);
        }
    }
}
