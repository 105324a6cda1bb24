/*
 * Merges font resources that are structurally identical across a document's pages, keyed by each
 * font's BaseFont name. Pages are walked as in the sibling resource mergers, with one font
 * registry and one visited-container set shared across all pages and nested forms. The first font
 * seen for a BaseFont becomes the candidate for that name. A later font with the same name is
 * redirected to it only if NavigateMenuItem finds that subtype, encoding, descendant font,
 * embedded font file lengths and widths all agree. OrderMenuItem handles the encoding-dictionary
 * part of that comparison.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class PartitionSettings
    {
        /// <summary>
        /// FormatForm is cleared before DisableOptions is called and read only afterwards, so the
        /// pages processed are whatever that call leaves in the list.
        /// </summary>
        internal static void FreeDialog(ConfigFactory versionCache)
        {
            // Maps a BaseFont name to the first font dictionary registered with it. It lives
            // across all pages so that fonts on different pages can be merged.
            Dictionary<string, PdfCosDictionary> a = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> b = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary d = versionCache.ListEditor[PdfNames.Pages] as PdfCosDictionary;
            versionCache.FormatForm.Clear();
            versionCache.DisableOptions(d);

            for (int flag = 0; flag < versionCache.FormatForm.Count; flag++)
            {
                PdfCosDictionary formatForm = versionCache.FormatForm[flag];
                PdfCosDictionary resources = formatForm[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    OpenNode(resources, a, b);
                }
            }
        }

        /// <summary>
        /// Runs the same walk directly over the fixed document's pages.
        /// </summary>
        internal static void FreeDialog(PdfFixedDocument versionCache)
        {
            Dictionary<string, PdfCosDictionary> a = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> b = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < versionCache.Pages.Count; i++)
            {
                PdfCosDictionary resources = versionCache.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    OpenNode(resources, a, b);
                }
            }
        }

        private static void OpenNode(PdfCosDictionary versionCache, Dictionary<string, PdfCosDictionary> rootContainer, HashSet<PdfCosDictionaryContainer> containerCache)
        {
            PdfCosDictionary font = versionCache[PdfNames.Font] as PdfCosDictionary;

            if (font != null)
            {
                string[] keys = font.Keys;

                foreach (string key in keys)
                {
                    PdfCosDictionaryContainer fontContainer = font[key] as PdfCosDictionaryContainer;

                    if (fontContainer != null)
                    {
                        string baseFont = fontContainer.GetKeyValueAsString(PdfNames.BaseFont, "");

                        // Fonts without a BaseFont value are never registered and never replaced.
                        if (baseFont != "")
                        {
                            if (rootContainer.ContainsKey(baseFont))
                            {
                                // If the registered font for this name does not match, the entry
                                // is left as is and not registered. The first font stays the only
                                // candidate for that name, so a third font equal to the second one
                                // is not merged with it.
                                if (NavigateMenuItem(rootContainer[baseFont], fontContainer))
                                {
                                    font[key] = rootContainer[baseFont];
                                }
                            }
                            else
                            {
                                // The first font seen for a name becomes the shared target for all
                                // later fonts with the same name.
                                rootContainer[baseFont] = fontContainer;
                            }
                        }
                    }
                }
            }

            PdfCosDictionary xObject = versionCache[PdfNames.XObject] as PdfCosDictionary;
            if (xObject != null)
            {
                string[] keys = xObject.Keys;

                foreach (string key in keys)
                {
                    PdfCosDictionaryContainer container = xObject[key] as PdfCosDictionaryContainer;

                    if (container != null)
                    {
                        // Unlike the color space and graphics state mergers, this one marks a
                        // container visited before checking its subtype. Containers that fail the
                        // check are also recorded and skipped on later visits.
                        if (!containerCache.Contains(container))
                        {
                            containerCache.Add(container);

                            string subtype = container.GetKeyValueAsString(PdfNames.Subtype, "");
                            if (subtype == FunctionResolver.OpenNode(14871))
                            {
                                PdfCosDictionary resources = container[PdfNames.Resources] as PdfCosDictionary;

                                if (resources != null)
                                {
                                    OpenNode(resources, rootContainer, containerCache);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if every compared property agrees, checked in a fixed order with an
        /// early false on the first difference. For each optional entry, being present on one side
        /// and absent on the other is already a mismatch.
        /// </summary>
        private static bool NavigateMenuItem(PdfCosDictionary versionCache, PdfCosDictionary rootContainer)
        {
            string subType1 = versionCache.GetKeyValueAsString(PdfNames.Subtype, "");
            string subType2 = rootContainer.GetKeyValueAsString(PdfNames.Subtype, "");

            // A shared empty Subtype also counts as a mismatch, so fonts without a Subtype are
            // never merged.
            if (subType1 != subType2 || (subType1 == subType2 && subType1 == ""))
            {
                return false;
            }

            PdfCosName encodingName1 = versionCache[PdfNames.Encoding] as PdfCosName;
            PdfCosName encodingName2 = rootContainer[PdfNames.Encoding] as PdfCosName;

            // If both encodings are names, they must be equal. If exactly one is a name, the fonts
            // differ. The dictionary check below is reached only when neither side is a name.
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

            PdfCosDictionary encodingDict1 = versionCache[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary encodingDict2 = rootContainer[PdfNames.Encoding] as PdfCosDictionary;

            if (encodingDict1 == null && encodingDict2 != null)
            {
                return false;
            }

            if (encodingDict1 != null && encodingDict2 == null)
            {
                return false;
            }

            // Two encoding dictionaries are compared by OrderMenuItem, which also fails when
            // neither has a BaseEncoding.
            if (encodingDict1 != null && encodingDict2 != null)
            {
                if (!OrderMenuItem(encodingDict1, encodingDict2))
                {
                    return false;
                }
            }

            PdfCosArray decFont1 = versionCache[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray decFont2 = rootContainer[PdfNames.DescendantFonts] as PdfCosArray;

            if (decFont1 == null && decFont2 != null)
            {
                return false;
            }

            if (decFont1 != null && decFont2 == null)
            {
                return false;
            }

            // When both fonts have DescendantFonts, the rest of the checks run on the first
            // element of each array instead of the outer font. Reassigning these parameters does
            // not change the caller's references.
            if (decFont1 != null && decFont2 != null)
            {
                versionCache = decFont1[0] as PdfCosDictionary;
                rootContainer = decFont2[0] as PdfCosDictionary;
            }

            PdfCosDictionary fontDescriptor1 = versionCache[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary fontDescriptor2 = rootContainer[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor1 == null && fontDescriptor2 != null)
            {
                return false;
            }

            if (fontDescriptor1 != null && fontDescriptor2 == null)
            {
                return false;
            }

            // Each embedded font file slot must be filled on both sides or on neither. When both
            // are filled, only the stream Length values are compared, not the bytes.
            if (fontDescriptor1 != null && fontDescriptor2 != null)
            {
                PdfCosDictionary fontFile1 = fontDescriptor1[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary fontFile2 = fontDescriptor2[PdfNames.FontFile] as PdfCosDictionary;

                if (fontFile1 == null && fontFile2 != null)
                {
                    return false;
                }

                if (fontFile1 != null && fontFile2 == null)
                {
                    return false;
                }

                if (fontFile1 != null && fontFile2 != null)
                {
                    // A missing Length reads as -1. Two streams that both lack Length therefore
                    // compare equal, while one missing and one equal to 0 do not.
                    int length1 = fontFile1.PublishPartition(PdfNames.Length, -1);
                    int length2 = fontFile2.PublishPartition(PdfNames.Length, -1);

                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                // The same presence and length rule applies to the second font file slot.
                PdfCosDictionary fontFile21 = fontDescriptor1[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary fontFile22 = fontDescriptor2[PdfNames.FontFile2] as PdfCosDictionary;

                if (fontFile21 == null && fontFile22 != null)
                {
                    return false;
                }

                if (fontFile21 != null && fontFile22 == null)
                {
                    return false;
                }

                if (fontFile21 != null && fontFile22 != null)
                {
                    int length1 = fontFile21.PublishPartition(PdfNames.Length, -1);
                    int length2 = fontFile22.PublishPartition(PdfNames.Length, -1);

                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                // The same presence and length rule applies to the third font file slot.
                PdfCosDictionary fontFile31 = fontDescriptor1[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary fontFile32 = fontDescriptor2[PdfNames.FontFile3] as PdfCosDictionary;

                if (fontFile31 == null && fontFile32 != null)
                {
                    return false;
                }

                if (fontFile31 != null && fontFile32 == null)
                {
                    return false;
                }

                if (fontFile31 != null && fontFile32 != null)
                {
                    int length1 = fontFile31.PublishPartition(PdfNames.Length, -1);
                    int length2 = fontFile32.PublishPartition(PdfNames.Length, -1);

                    if (length1 != length2)
                    {
                        return false;
                    }
                }
            }

            PdfCosArray width1 = versionCache[PdfNames.Widths] as PdfCosArray;
            PdfCosArray width2 = rootContainer[PdfNames.Widths] as PdfCosArray;

            if (width1 == null && width2 != null)
            {
                return false;
            }

            if (width1 != null && width2 == null)
            {
                return false;
            }

            // Widths must have the same length and equal numbers at each position. For example,
            // [500 600] and [500 600] match, while [500] and [500 600] fail the length check.
            if (width1 != null && width2 != null)
            {
                if (width1.Length != width2.Length)
                {
                    return false;
                }

                int len = width1.Length;
                for (int i = 0; i < len; i++)
                {
                    if (width1.GetElementAsNumber(i) != width2.GetElementAsNumber(i))
                    {
                        return false;
                    }
                }
            }

            width1 = versionCache[PdfNames.W] as PdfCosArray;
            width2 = rootContainer[PdfNames.W] as PdfCosArray;

            if (width1 == null && width2 != null)
            {
                return false;
            }

            if (width1 != null && width2 == null)
            {
                return false;
            }

            // The W array is compared element by element: element types must match first. Nested
            // arrays are compared by length and then number by number, and numbers are compared by
            // value. Elements of any other type match once their types agree.
            if (width1 != null && width2 != null)
            {
                if (width1.Length != width2.Length)
                {
                    return false;
                }

                int len = width1.Length;
                for (int i = 0; i < len; i++)
                {
                    if (width1[i].Type != width2[i].Type)
                    {
                        return false;
                    }
                    else
                    {
                        if (width1[i].Type == PdfCosObjectType.Array)
                        {
                            PdfCosArray arr1 = width1[i] as PdfCosArray;
                            PdfCosArray arr2 = width2[i] as PdfCosArray;

                            if (arr1.Length != arr2.Length)
                            {
                                return false;
                            }

                            for (int j = 0; j < arr1.Length; j++)
                            {
                                if (arr1.GetElementAsNumber(j) != arr2.GetElementAsNumber(j))
                                {
                                    return false;
                                }
                            }
                        }
                        else if (width1[i].Type == PdfCosObjectType.Number)
                        {
                            if (width1.GetElementAsNumber(i) != width2.GetElementAsNumber(i))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // Reaching this point means no compared property differed, including the case where
            // both fonts lack every optional entry checked here.
            return true;
        }

        /// <summary>
        /// Compares two encoding dictionaries by BaseEncoding and Differences, returning false at
        /// the first difference.
        /// </summary>
        private static bool OrderMenuItem(PdfCosDictionary versionCache, PdfCosDictionary rootContainer)
        {
            string baseEncoding1 = versionCache.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string baseEncoding2 = rootContainer.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            // As with Subtype, a shared empty BaseEncoding counts as a mismatch, so encoding
            // dictionaries without one never match.
            if (baseEncoding1 != baseEncoding2 || (baseEncoding1 == baseEncoding2 && baseEncoding1 == ""))
            {
                return false;
            }

            PdfCosArray differences1 = versionCache[PdfNames.Differences] as PdfCosArray;
            PdfCosArray differences2 = rootContainer[PdfNames.Differences] as PdfCosArray;

            if (differences1 == null && differences2 != null)
            {
                return false;
            }

            if (differences1 != null && differences2 == null)
            {
                return false;
            }

            // Differences arrays must have the same length and be equal element by element under
            // Equals. Two arrays with the same entries in a different order do not match.
            if (differences1 != null && differences2 != null)
            {
                if (differences1.Length != differences2.Length)
                {
                    return false;
                }

                for (int i = 0; i < differences1.Length; i++)
                {
                    if (!differences1[i].Equals(differences2[i]))
                    {
                        return false;
                    }
                }
            }

            // Equal BaseEncoding, and either equal Differences or none on both sides.
            return true;
        }
    }
}
