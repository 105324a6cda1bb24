/*
 * Shares font resources between pages. Each page's Resources Font dictionary is walked, and a font
 * is replaced by the first font seen with the same BaseFont when its definition matches that one,
 * so equal fonts end up as one referenced object. Both BatchBuildTeltanex overloads only gather
 * page Resources and pass one BaseFont map and one visited XObject set into MergeResources.
 * MergeResources recurses into XObjects whose Subtype equals a ClientSettings string. IsMatch and
 * EncodingsMatch decide equivalence from Subtype, Encoding, descendant fonts, font file lengths
 * and width arrays, without reading stream contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class PageOptions
    {
        /// <summary>
        /// Works on the AssistantInvoker form, where the page list is rebuilt from the Pages
        /// dictionary in SaveMenu before it is read. One fonts map and one visited set serve all
        /// pages, so a font first met on one page can replace a matching font on any later page.
        /// </summary>
        internal static void BatchBuildTeltanex(AssistantInvoker document)
        {
            Dictionary<string, PdfCosDictionary> fonts = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pagesDictionary = document.SaveMenu[PdfNames.Pages] as PdfCosDictionary;
            // ClearControl is emptied and then ClearServer is given the Pages dictionary. The loop
            // reads ClearControl only afterwards, so it walks just what ClearServer put there, and
            // it does nothing if ClearServer added nothing.
            document.ClearControl.Clear();
            document.ClearServer(pagesDictionary);
            for (int i = 0; i < document.ClearControl.Count; i++)
            {
                // A page whose Resources entry is missing or is not a PdfCosDictionary yields null
                // from the cast and is skipped.
                PdfCosDictionary resources = document.ClearControl[i][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    MergeResources(resources, fonts, processedXObjects);
                }
            }
        }

        /// <summary>
        /// Same walk as the AssistantInvoker overload, but pages are read straight from
        /// PdfFixedDocument.Pages with no rebuild step.
        /// </summary>
        internal static void BatchBuildTeltanex(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> fonts = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> processedXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResources(resources, fonts, processedXObjects);
                }
            }
        }

        /// <summary>
        /// Rewrites entries of this Resources dictionary in place. The fonts map holds, per
        /// BaseFont, the first font dictionary seen under that name by any call sharing the map.
        /// processedXObjects keeps an XObject reached from several pages, or from itself, from
        /// being walked more than once, which also stops recursion on cycles.
        /// </summary>
        private static void MergeResources(PdfCosDictionary dictionary, Dictionary<string, PdfCosDictionary> fonts, HashSet<PdfCosDictionaryContainer> processedXObjects)
        {
            PdfCosDictionary fontsDictionary = dictionary[PdfNames.Font] as PdfCosDictionary;
            if (fontsDictionary != null)
            {
                foreach (string key in fontsDictionary.Keys)
                {
                    PdfCosDictionaryContainer fontValue = fontsDictionary[key] as PdfCosDictionaryContainer;
                    if (fontValue != null)
                    {
                        // A font with no BaseFont, or an empty one, is neither registered nor
                        // replaced.
                        string baseFont = fontValue.GetKeyValueAsString(PdfNames.BaseFont, "");
                        if (baseFont != "")
                        {
                            // Only the first font seen for a BaseFont is ever stored. Example:
                            // fonts A, B and C share a name, B does not match A, and C matches B
                            // but not A. C stays as it is, because it is tested only against A,
                            // and B is never registered.
                            if (fonts.ContainsKey(baseFont))
                            {
                                if (IsMatch(fonts[baseFont], fontValue))
                                {
                                    // The entry now points at the stored object instead of its own
                                    // font, so this dictionary no longer refers to its own copy.
                                    fontsDictionary[key] = fonts[baseFont];
                                }
                            }
                            else
                            {
                                fonts[baseFont] = fontValue;
                            }
                        }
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
                        // The XObject is marked before recursing, so one that reaches itself
                        // through its own resources is not entered again.
                        if (!processedXObjects.Contains(value))
                        {
                            processedXObjects.Add(value);
                            // Only XObjects whose Subtype equals the string from
                            // ClientSettings.CloneDirectory(14729) have their Resources walked.
                            // Others are just marked as visited.
                            if (value.GetKeyValueAsString(PdfNames.Subtype, "") == ClientSettings.CloneDirectory(14729))
                            {
                                PdfCosDictionary resources = value[PdfNames.Resources] as PdfCosDictionary;
                                if (resources != null)
                                {
                                    MergeResources(resources, fonts, processedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when every checked part agrees. Each part must be absent on both
        /// sides, or present on both and equal, and a difference in presence returns false. Subtype
        /// must be present and equal, so two fonts with no Subtype never match.
        /// </summary>
        private static bool IsMatch(PdfCosDictionary testValue, PdfCosDictionary value)
        {
            string testSubType = testValue.GetKeyValueAsString(PdfNames.Subtype, "");
            string subType = value.GetKeyValueAsString(PdfNames.Subtype, "");
            if (testSubType != subType || (testSubType == subType && testSubType == ""))
            {
                return false;
            }

            // Encoding may be a name or a dictionary. The name test and the dictionary test each
            // need the same form on both sides, so a name on one font and a dictionary on the
            // other fails here.
            PdfCosName testEncodingName = testValue[PdfNames.Encoding] as PdfCosName;
            PdfCosName encodingName = value[PdfNames.Encoding] as PdfCosName;
            if (testEncodingName != null && encodingName != null)
            {
                if (!testEncodingName.Equals(encodingName))
                {
                    return false;
                }
            }
            else if (testEncodingName != null || encodingName != null)
            {
                return false;
            }

            PdfCosDictionary testEncodingDictionary = testValue[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary encodingDictionary = value[PdfNames.Encoding] as PdfCosDictionary;
            if ((testEncodingDictionary == null && encodingDictionary != null) || (testEncodingDictionary != null && encodingDictionary == null))
            {
                return false;
            }

            if (testEncodingDictionary != null && encodingDictionary != null)
            {
                if (!EncodingsMatch(testEncodingDictionary, encodingDictionary))
                {
                    return false;
                }
            }

            PdfCosArray testDescendantsFonts = testValue[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray descendantsFonts = value[PdfNames.DescendantFonts] as PdfCosArray;
            if ((testDescendantsFonts == null && descendantsFonts != null) || (testDescendantsFonts != null && descendantsFonts == null))
            {
                return false;
            }

            // For composite fonts the descriptor, Widths and W checks below run on the first
            // DescendantFonts element of each font instead of the top-level dictionary.
            if (testDescendantsFonts != null && descendantsFonts != null)
            {
                testValue = testDescendantsFonts[0] as PdfCosDictionary;
                value = descendantsFonts[0] as PdfCosDictionary;
            }

            PdfCosDictionary testFontDescriptor = testValue[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary fontDescriptor = value[PdfNames.FontDescriptor] as PdfCosDictionary;
            if ((testFontDescriptor == null && fontDescriptor != null) || (testFontDescriptor != null && fontDescriptor == null))
            {
                return false;
            }

            if (testFontDescriptor != null && fontDescriptor != null)
            {
                PdfCosDictionary testFontFile = testFontDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                if ((testFontFile == null && fontFile != null) || (testFontFile != null && fontFile == null))
                {
                    return false;
                }

                if (testFontFile != null && fontFile != null)
                {
                    // Font files are compared only by the integer ChangeConnection returns for
                    // Length with -1 passed. Stream contents are not read, so two files with equal
                    // Length count as the same.
                    int testFontFileLength = testFontFile.ChangeConnection(PdfNames.Length, -1);
                    int fontFileLength = fontFile.ChangeConnection(PdfNames.Length, -1);
                    if (testFontFileLength != fontFileLength)
                    {
                        return false;
                    }
                }
                // FontFile2 and FontFile3 get the same presence-and-Length test as FontFile, and
                // all three must agree.
                PdfCosDictionary testFontFile2 = testFontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                if ((testFontFile2 == null && fontFile2 != null) || (testFontFile2 != null && fontFile2 == null))
                {
                    return false;
                }

                if (testFontFile2 != null && fontFile2 != null)
                {
                    int testFontFile2Length = testFontFile2.ChangeConnection(PdfNames.Length, -1);
                    int fontFile2Length = fontFile2.ChangeConnection(PdfNames.Length, -1);
                    if (testFontFile2Length != fontFile2Length)
                    {
                        return false;
                    }
                }
                PdfCosDictionary testFontFile3 = testFontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                if ((testFontFile3 == null && fontFile3 != null) || (testFontFile3 != null && fontFile3 == null))
                {
                    return false;
                }

                if (testFontFile3 != null && fontFile3 != null)
                {
                    int testFontFile3Length = testFontFile3.ChangeConnection(PdfNames.Length, -1);
                    int fontFile3Length = fontFile3.ChangeConnection(PdfNames.Length, -1);
                    if (testFontFile3Length != fontFile3Length)
                    {
                        return false;
                    }
                }
            }

            PdfCosArray testWidths = testValue[PdfNames.Widths] as PdfCosArray;
            PdfCosArray widths = value[PdfNames.Widths] as PdfCosArray;
            if ((testWidths == null && widths != null) || (testWidths != null && widths == null))
            {
                return false;
            }

            if (testWidths != null && widths != null)
            {
                if (testWidths.Length != widths.Length)
                {
                    return false;
                }

                // Compares number by number. The lengths are already known to be equal, so the
                // index stays in range for both arrays.
                for (int i = testWidths.Length, j = 0; j < i; j++)
                {
                    if (testWidths.GetElementAsNumber(j) != widths.GetElementAsNumber(j))
                    {
                        return false;
                    }
                }
            }

            // W mixes numbers and nested arrays, e.g. [1 [500 600] 10 20 300]. Each position must
            // have the same type, and nested arrays are compared number by number. Elements of any
            // other type are checked only for type.
            testWidths = testValue[PdfNames.W] as PdfCosArray;
            widths = value[PdfNames.W] as PdfCosArray;
            if ((testWidths == null && widths != null) || (testWidths != null && widths == null))
            {
                return false;
            }

            if (testWidths != null && widths != null)
            {
                if (testWidths.Length != widths.Length)
                {
                    return false;
                }

                for (int i = testWidths.Length, j = 0; j < i; j++)
                {
                    if (testWidths[j].Type != widths[j].Type)
                    {
                        return false;
                    }

                    if (testWidths[j].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray testArray = testWidths[j] as PdfCosArray;
                        PdfCosArray array = widths[j] as PdfCosArray;
                        if (testArray.Length != array.Length)
                        {
                            return false;
                        }

                        for (int x = 0; x < testArray.Length; x++)
                        {
                            if (testArray.GetElementAsNumber(x) != array.GetElementAsNumber(x))
                            {
                                return false;
                            }
                        }
                    }
                    else if (testWidths[j].Type == PdfCosObjectType.Number)
                    {
                        if (testWidths.GetElementAsNumber(j) != widths.GetElementAsNumber(j))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares Encoding dictionaries. BaseEncoding must be present and equal, so two
        /// dictionaries without it never match even when their Differences agree. If both have
        /// Differences, the arrays must be the same length and equal by Equals at each position.
        /// </summary>
        private static bool EncodingsMatch(PdfCosDictionary testValue, PdfCosDictionary value)
        {
            string testBaseEncoding = testValue.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string baseEncoding = value.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            if (testBaseEncoding != baseEncoding || (testBaseEncoding == baseEncoding && testBaseEncoding == ""))
            {
                return false;
            }

            PdfCosArray testDifferences = testValue[PdfNames.Differences] as PdfCosArray;
            PdfCosArray differences = value[PdfNames.Differences] as PdfCosArray;
            if ((testDifferences == null && differences != null) || (testDifferences != null && differences == null))
            {
                return false;
            }

            if (testDifferences != null && differences != null)
            {
                if (testDifferences.Length != differences.Length)
                {
                    return false;
                }

                for (int i = 0; i < testDifferences.Length; i++)
                {
                    if (!testDifferences[i].Equals(differences[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
