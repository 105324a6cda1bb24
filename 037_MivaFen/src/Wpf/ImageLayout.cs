/*
 * Merges font dictionaries that describe the same font, so that Font resource entries across pages
 * and forms reference one object. Candidates are grouped by BaseFont name. The first font met with
 * a given name becomes the reference for that name. Each later font with that name is replaced by
 * it only when SortAddin finds their subtype, encoding, descendant font, embedded font file
 * lengths and widths equal. Both QuoteAction overloads share one name table and one visited set
 * across all pages, and SearchEditor recurses into Form XObject resources. CopyAddin compares
 * encoding dictionaries on behalf of SortAddin.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ImageLayout
    {
        internal ImageLayout()
        {
        }

        /// <summary>
        /// PrintDrive refills SplitSelection from the Pages dictionary after it has been cleared,
        /// and the loop below walks whatever the list then holds.
        /// </summary>
        internal static void QuoteAction(WindowCollection logPosition)
        {
            Dictionary<string, PdfCosDictionary> dictionaryManager = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> containerManager = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = logPosition.SavePlugin[PdfNames.Pages] as PdfCosDictionary;

            logPosition.SplitSelection.Clear();
            logPosition.PrintDrive(pagesDictionary);

            for (int i = 0; i < logPosition.SplitSelection.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.SplitSelection[i][PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, dictionaryManager, containerManager);
                }
            }
        }

        /// <summary>
        /// Reads each page's Resources from its CosDictionary, so no page list has to be rebuilt
        /// first.
        /// </summary>
        internal static void QuoteAction(PdfFixedDocument logPosition)
        {
            Dictionary<string, PdfCosDictionary> dictionaryManager = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> containerManager = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < logPosition.Pages.Count; i++)
            {
                PdfCosDictionary resourcesDictionary = logPosition.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    SearchEditor(resourcesDictionary, dictionaryManager, containerManager);
                }
            }
        }

        #region Helper Methods

        /// <summary>
        /// Entries are replaced in place in the Font dictionary being scanned, so anything that
        /// later reads that dictionary sees the shared font object.
        /// </summary>
        private static void SearchEditor(PdfCosDictionary logPosition, Dictionary<string, PdfCosDictionary> managerInitialized, HashSet<PdfCosDictionaryContainer> pathHeader)
        {
            PdfCosDictionary fontDictionary = logPosition[PdfNames.Font] as PdfCosDictionary;
            if (fontDictionary != null)
            {
                foreach (string key in fontDictionary.Keys)
                {
                    PdfCosDictionaryContainer itemDictionary = fontDictionary[key] as PdfCosDictionaryContainer;
                    if (itemDictionary != null)
                    {
                        string baseFont = itemDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                        // Entries that are not dictionaries, and fonts with no BaseFont, are left
                        // untouched and never recorded.
                        if (baseFont != "")
                        {
                            if (managerInitialized.ContainsKey(baseFont))
                            {
                                // A font that SortAddin rejects keeps its own entry and is not
                                // stored. So for a given BaseFont name, only the first dictionary
                                // seen can ever absorb later ones.
                                if (SortAddin(managerInitialized[baseFont], itemDictionary))
                                {
                                    fontDictionary[key] = managerInitialized[baseFont];
                                }
                            }
                            else
                            {
                                managerInitialized[baseFont] = itemDictionary;
                            }
                        }
                    }
                }
            }

            PdfCosDictionary resourceDictionary = logPosition[PdfNames.XObject] as PdfCosDictionary;
            if (resourceDictionary != null)
            {
                foreach (string key in resourceDictionary.Keys)
                {
                    PdfCosDictionaryContainer container = resourceDictionary[key] as PdfCosDictionaryContainer;

                    // Every XObject container is added to the visited set the first time it is
                    // seen, whatever its subtype. Only Forms with Resources lead to recursion, and
                    // this stops a form that draws itself, directly or through other forms, from
                    // looping.
                    if (container != null && !pathHeader.Contains(container))
                    {
                        bool added = pathHeader.Add(container);

                        if (container.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
                        {
                            PdfCosDictionary resDictionary = container[PdfNames.Resources] as PdfCosDictionary;
                            if (resDictionary != null)
                            {
                                SearchEditor(resDictionary, managerInitialized, pathHeader);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if every check below passes. Each pair of optional entries must be
        /// present on both sides or absent on both, and an entry found on only one side fails the
        /// match.
        /// </summary>
        private static bool SortAddin(PdfCosDictionary logPosition, PdfCosDictionary managerInitialized)
        {
            string bsubtype1 = logPosition.GetKeyValueAsString(PdfNames.Subtype, "");
            string bsubtype2 = managerInitialized.GetKeyValueAsString(PdfNames.Subtype, "");

            // Subtypes must be equal and non-empty, so two fonts that both lack a Subtype are
            // never merged.
            if (bsubtype1 != bsubtype2 || (bsubtype1 == bsubtype2 && bsubtype1 == ""))
            {
                return false;
            }

            // An Encoding given as a name must be the same name on both sides. A name on one side
            // and anything else on the other fails here.
            PdfCosName encodingName1 = logPosition[PdfNames.Encoding] as PdfCosName;
            PdfCosName encodingName2 = managerInitialized[PdfNames.Encoding] as PdfCosName;
            if (encodingName1 != null && encodingName2 != null)
            {
                if (!encodingName1.Equals(encodingName2))
                {
                    return false;
                }
            }
            else if (encodingName1 != null || encodingName2 != null)
            {
                return false;
            }

            // When both Encodings are dictionaries, CopyAddin compares their base encoding and
            // Differences.
            PdfCosDictionary encdictionary1 = logPosition[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary encdictionary2 = managerInitialized[PdfNames.Encoding] as PdfCosDictionary;
            if (encdictionary1 == null && encdictionary2 != null || encdictionary1 != null && encdictionary2 == null)
            {
                return false;
            }

            if (encdictionary1 != null && encdictionary2 != null)
            {
                if (!CopyAddin(encdictionary1, encdictionary2))
                {
                    return false;
                }
            }

            PdfCosArray descFontsArray1 = logPosition[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray descFontsArray2 = managerInitialized[PdfNames.DescendantFonts] as PdfCosArray;
            if (descFontsArray1 == null && descFontsArray2 != null || descFontsArray1 != null && descFontsArray2 == null)
            {
                return false;
            }

            // For composite fonts, the remaining checks move to the first descendant font of each
            // side. FontDescriptor, Widths and W are then read from those dictionaries rather than
            // from the top-level fonts.
            if (descFontsArray1 != null && descFontsArray2 != null)
            {
                logPosition = descFontsArray1[0] as PdfCosDictionary;
                managerInitialized = descFontsArray2[0] as PdfCosDictionary;
            }

            PdfCosDictionary decrDictionary1 = logPosition[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary decrDictionary2 = managerInitialized[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (decrDictionary1 == null && decrDictionary2 != null || decrDictionary1 != null && decrDictionary2 == null)
            {
                return false;
            }

            // For each of FontFile, FontFile2 and FontFile3, the file must exist on both sides or
            // on neither. Where it exists, the Length values returned by GenerateIcon must be
            // equal; the embedded bytes themselves are not compared.
            if (decrDictionary1 != null && decrDictionary2 != null)
            {
                PdfCosDictionary ffDictionary1 = decrDictionary1[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary ffDictionary2 = decrDictionary2[PdfNames.FontFile] as PdfCosDictionary;
                if (ffDictionary1 == null && ffDictionary2 != null || ffDictionary1 != null && ffDictionary2 == null)
                {
                    return false;
                }

                if (ffDictionary1 != null && ffDictionary2 != null)
                {
                    int length1 = ffDictionary1.GenerateIcon(PdfNames.Length, -1);
                    int length2 = ffDictionary2.GenerateIcon(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                PdfCosDictionary ff2Dictionary1 = decrDictionary1[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary ff2Dictionary2 = decrDictionary2[PdfNames.FontFile2] as PdfCosDictionary;
                if (ff2Dictionary1 == null && ff2Dictionary2 != null || ff2Dictionary1 != null && ff2Dictionary2 == null)
                {
                    return false;
                }

                if (ff2Dictionary1 != null && ff2Dictionary2 != null)
                {
                    int length1 = ff2Dictionary1.GenerateIcon(PdfNames.Length, -1);
                    int length2 = ff2Dictionary2.GenerateIcon(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                PdfCosDictionary ff3Dictionary1 = decrDictionary1[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary ff3Dictionary2 = decrDictionary2[PdfNames.FontFile3] as PdfCosDictionary;
                if (ff3Dictionary1 == null && ff3Dictionary2 != null || ff3Dictionary1 != null && ff3Dictionary2 == null)
                {
                    return false;
                }

                if (ff3Dictionary1 != null && ff3Dictionary2 != null)
                {
                    int length1 = ff3Dictionary1.GenerateIcon(PdfNames.Length, -1);
                    int length2 = ff3Dictionary2.GenerateIcon(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }
            }

            PdfCosArray widthsArray1 = logPosition[PdfNames.Widths] as PdfCosArray;
            PdfCosArray widthsArray2 = managerInitialized[PdfNames.Widths] as PdfCosArray;
            if (widthsArray1 == null && widthsArray2 != null || widthsArray1 != null && widthsArray2 == null)
            {
                return false;
            }

            // Widths must have the same count and the same number at each index.
            if (widthsArray1 != null && widthsArray2 != null)
            {
                if (widthsArray1.Length != widthsArray2.Length)
                {
                    return false;
                }

                int length = widthsArray1.Length;
                // For Widths [500 600] against [500 610], index 1 differs, so the match fails.
                for (int i = 0; i < length; i++)
                {
                    if (widthsArray1.GetElementAsNumber(i) != widthsArray2.GetElementAsNumber(i))
                    {
                        return false;
                    }
                }
            }

            // W is compared element by element. Each pair must have the same type, nested arrays
            // must hold the same numbers, and plain numbers must be equal. For W [1 [500 600] 10
            // 20 300], the second element is checked as a two-number array and the others as
            // numbers. Elements of any other type are checked only for type.
            widthsArray1 = logPosition[PdfNames.W] as PdfCosArray;
            widthsArray2 = managerInitialized[PdfNames.W] as PdfCosArray;
            if (widthsArray1 == null && widthsArray2 != null || widthsArray1 != null && widthsArray2 == null)
            {
                return false;
            }

            if (widthsArray1 != null && widthsArray2 != null)
            {
                if (widthsArray1.Length != widthsArray2.Length)
                {
                    return false;
                }

                int length = widthsArray1.Length;
                for (int i = 0; i < length; i++)
                {
                    if (widthsArray1[i].Type != widthsArray2[i].Type)
                    {
                        return false;
                    }

                    if (widthsArray1[i].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray widthsArray1_ = widthsArray1[i] as PdfCosArray;
                        PdfCosArray widthsArray2_ = widthsArray2[i] as PdfCosArray;

                        if (widthsArray1_.Length != widthsArray2_.Length)
                        {
                            return false;
                        }

                        for (int j = 0; j < widthsArray1_.Length; j++)
                        {
                            if (widthsArray1_.GetElementAsNumber(j) != widthsArray2_.GetElementAsNumber(j))
                            {
                                return false;
                            }
                        }
                    }
                    else if (widthsArray1[i].Type == PdfCosObjectType.Number)
                    {
                        if (widthsArray1.GetElementAsNumber(i) != widthsArray2.GetElementAsNumber(i))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Encoding dictionaries match when BaseEncoding is present and equal on both sides.
        /// Differences must then be absent from both, or have the same length and equal elements at
        /// each index by Equals. Two dictionaries without a BaseEncoding never match.
        /// </summary>
        private static bool CopyAddin(PdfCosDictionary logPosition, PdfCosDictionary managerInitialized)
        {
            string baseEncoding1 = logPosition.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string baseEncoding2 = managerInitialized.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            if (baseEncoding1 != baseEncoding2 || (baseEncoding1 == baseEncoding2 && baseEncoding1 == ""))
            {
                return false;
            }

            PdfCosArray difference1 = logPosition[PdfNames.Differences] as PdfCosArray;
            PdfCosArray difference2 = managerInitialized[PdfNames.Differences] as PdfCosArray;
            if (difference1 == null && difference2 != null || difference1 != null && difference2 == null)
            {
                return false;
            }

            if (difference1 != null && difference2 != null)
            {
                if (difference1.Length != difference2.Length)
                {
                    return false;
                }

                for (int i = 0; i < difference1.Length; i++)
                {
                    if (!difference1[i].Equals(difference2[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion Helper Methods
    }
}
