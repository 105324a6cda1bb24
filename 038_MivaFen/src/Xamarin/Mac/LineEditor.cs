/*
 * Finds the font dictionaries that the pages of a fixed document reference, keeping those with an
 * embedded font file, those without one, or both, as chosen by the two flags. OrderNetwork walks
 * every page and passes one result set to ClearVector. ClearVector starts at the page's Resources
 * dictionary. UpdateSelection sorts the fonts found there and recurses into the Resources of each
 * XObject. IncreaseDevice decides whether a font counts as embedded.
 */
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Xamarin.Mac
{
    internal class LineEditor
    {
        /// <summary>
        /// parentFilter keeps fonts with an embedded file and messageCount keeps fonts without one;
        /// with both false the returned set is empty. Being a HashSet, a font shared by several
        /// pages appears once.
        /// </summary>
        internal static HashSet<PdfCosDictionary> OrderNetwork(PdfFixedDocument activeOptions, bool parentFilter, bool messageCount)
        {
            var cancelID = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < activeOptions.Pages.Count; i++)
            {
                ClearVector(activeOptions.Pages[i], parentFilter, messageCount, cancelID);
            }

            return cancelID;
        }

        /// <summary>
        /// A page with no Resources dictionary adds nothing. The set passed in is filled and also
        /// returned, so calls can be chained across pages.
        /// </summary>
        internal static HashSet<PdfCosDictionary> ClearVector(PdfPage activeOptions, bool parentFilter, bool messageCount, HashSet<PdfCosDictionary> cancelID)
        {
            var document = activeOptions.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (document != null)
            {
                UpdateSelection(document, parentFilter, messageCount, cancelID);
            }

            return cancelID;
        }

        private static void UpdateSelection(PdfCosDictionary activeOptions, bool parentFilter, bool messageCount, HashSet<PdfCosDictionary> cancelID)
        {
            // Each page gets a fresh visited set, while cancelID carries results across pages.
            UpdateSelection(activeOptions, parentFilter, messageCount, cancelID, new HashSet<PdfCosDictionary>());
        }

        private static void UpdateSelection(PdfCosDictionary activeOptions, bool parentFilter, bool messageCount, HashSet<PdfCosDictionary> cancelID, HashSet<PdfCosDictionary> visited)
        {
            // Marks this Resources dictionary as seen; a dictionary reached again through nested
            // XObjects is skipped, which ends cycles in the resource graph.
            if (!visited.Add(activeOptions))
            {
                return;
            }

            PdfCosDictionary dictionary;

            var onItemMove = activeOptions[PdfNames.Font] as PdfCosDictionary;
            if (onItemMove != null)
            {
                foreach (var key in onItemMove.Keys)
                {
                    dictionary = onItemMove[key] as PdfCosDictionary;
                    if (dictionary != null)
                    {
                        // Exactly one of the two checks below can hold for a given font, since
                        // they test opposite values of the embedded result.
                        var opcMessageCodec = IncreaseDevice(dictionary);
                        if (!opcMessageCodec && messageCount)
                        {
                            var asANSICharset = cancelID.Add(dictionary);
                        }

                        if (opcMessageCodec && parentFilter)
                        {
                            cancelID.Add(dictionary);
                        }
                    }
                }
            }

            // Only XObjects that carry their own Resources dictionary are searched further; fonts
            // used inside forms are found this way.
            dictionary = activeOptions[PdfNames.XObject] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (var key in dictionary.Keys)
                {
                    var cosDictionary = dictionary[key] as PdfCosDictionary;
                    if (cosDictionary != null)
                    {
                        var settingsHandler = cosDictionary[PdfNames.Resources] as PdfCosDictionary;
                        if (settingsHandler != null)
                        {
                            UpdateSelection(settingsHandler, parentFilter, messageCount, cancelID, visited);//Recursion cosDictionary tree
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the font's descriptor has any of FontFile, FontFile2 or FontFile3. A
        /// font with no descriptor and no usable descendant counts as not embedded.
        /// </summary>
        private static bool IncreaseDevice(PdfCosDictionary activeOptions)
        {
            bool subresourceFilter = false;

            var repository = activeOptions[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (repository == null)
            {
                //Type 0
                var lessonCallback = activeOptions[PdfNames.DescendantFonts] as PdfCosArray;
                if (lessonCallback != null)
                {
                    // For a composite font, only the first entry of DescendantFonts is checked for
                    // a descriptor.
                    activeOptions = lessonCallback[0] as PdfCosDictionary;
                    if (activeOptions != null)
                    {
                        repository = activeOptions[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (repository != null)
            {
                subresourceFilter = repository[PdfNames.FontFile] != null || repository[PdfNames.FontFile2] != null ||
                    repository[PdfNames.FontFile3] != null;
            }

            return subresourceFilter;
        }
    }
}
