/*
 * Merges duplicate font dictionaries in a PDF by grouping every font in page and form resources by
 * its BaseFont name. A later font whose dictionary matches the first one seen under that name is
 * replaced by a reference to that first font. The two AllocateTextFile overloads gather pages
 * differently but pass one name map and one visited set through all pages. MergeFonts handles one
 * resource dictionary and recurses into form XObjects. AreFontsEqual compares subtype, encoding,
 * first descendant font, embedded font file lengths and width arrays, and hands encoding
 * dictionaries to AreEncodingsEqual.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class WindowDictionary
    {
        internal WindowDictionary()
        {
        }

        internal static void AllocateTextFile(ToolbarDesigner document)
        {
            Dictionary<string, PdfCosDictionary> fontDictionary = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary pages = document.InsertEditor[PdfNames.Pages] as PdfCosDictionary;
            // Clearing the queue before TestPage refills it keeps pages from an earlier call out
            // of this pass. The loop reads the count as TestPage leaves it.
            document.BatchBuildQueue.Clear();
            document.TestPage(pages);
            for (int i = 0; i < document.BatchBuildQueue.Count; ++i)
            {
                PdfCosDictionary resources = document.BatchBuildQueue[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    WindowDictionary.MergeFonts(resources, fontDictionary, visitedForms);
            }
        }

        /// <summary>
        /// Iterates the document's page collection directly, so there is no queue to reset.
        /// </summary>
        internal static void AllocateTextFile(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> fontDictionary = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (int i = 0; i < document.Pages.Count; ++i)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    WindowDictionary.MergeFonts(resources, fontDictionary, visitedForms);
            }
        }

        /// <summary>
        /// Only the first font seen under each BaseFont name becomes the merge target. A later font
        /// with that name that fails AreFontsEqual keeps its own dictionary and is not stored, so a
        /// third font with the name is again compared against the first. Fonts whose BaseFont is
        /// empty are skipped and never merged.
        /// </summary>
        private static void MergeFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (string fontKey in fonts.Keys)
                {
                    PdfCosDictionaryContainer font = fonts[fontKey] as PdfCosDictionaryContainer;
                    if (font != null)
                    {
                        string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
                        if (baseFont != "")
                        {
                            if (fontsByName.ContainsKey(baseFont))
                            {
                                if (WindowDictionary.AreFontsEqual(fontsByName[baseFont], font))
                                    fonts[fontKey] = (PdfCosObject)fontsByName[baseFont];
                            }
                            else
                                fontsByName[baseFont] = (PdfCosDictionary)font;
                        }
                    }
                }
            }
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string key in xObjects.Keys)
                {
                    PdfCosDictionaryContainer xObject = xObjects[key] as PdfCosDictionaryContainer;
                    // Every XObject container is marked visited before its Subtype is checked.
                    // Each one is therefore inspected once across all pages, and a form that
                    // refers to itself does not recurse endlessly. Only containers whose Subtype
                    // equals RebuildEmulator(14802) have their resources searched.
                    if (xObject != null && !visitedForms.Contains(xObject))
                    {
                        visitedForms.Add(xObject);
                        if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == TreeNodeStream.RebuildEmulator(14802))
                        {
                            PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (formResources != null)
                                WindowDictionary.MergeFonts(formResources, fontsByName, visitedForms);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each check returns false at the first difference. An entry present in one font but
        /// absent from the other counts as a difference, while an entry absent from both is
        /// skipped.
        /// </summary>
        private static bool AreFontsEqual(PdfCosDictionary firstFont, PdfCosDictionary secondFont)
        {
            string firstSubtype = firstFont.GetKeyValueAsString(PdfNames.Subtype, "");
            string secondSubtype = secondFont.GetKeyValueAsString(PdfNames.Subtype, "");
            // An empty Subtype on both sides counts as unequal, so such fonts are never merged.
            if (firstSubtype != secondSubtype || firstSubtype == secondSubtype && firstSubtype == "")
                return false;
            PdfCosName firstEncodingName = firstFont[PdfNames.Encoding] as PdfCosName;
            PdfCosName secondEncodingName = secondFont[PdfNames.Encoding] as PdfCosName;
            // Passes when neither Encoding is a name or when both are equal names. Fails when only
            // one is a name, for example a name against an encoding dictionary.
            if ((firstEncodingName == null || secondEncodingName == null || !firstEncodingName.Equals(secondEncodingName)) && (firstEncodingName != null || secondEncodingName != null))
                return false;
            PdfCosDictionary firstEncoding = firstFont[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary secondEncoding = secondFont[PdfNames.Encoding] as PdfCosDictionary;
            if (firstEncoding == null && secondEncoding != null || firstEncoding != null && secondEncoding == null)
                return false;
            if (firstEncoding != null && secondEncoding != null && !WindowDictionary.AreEncodingsEqual(firstEncoding, secondEncoding))
                return false;
            PdfCosArray firstDescendants = firstFont[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray secondDescendants = secondFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (firstDescendants == null && secondDescendants != null || firstDescendants != null && secondDescendants == null)
                return false;
            // For fonts with DescendantFonts, the descriptor and width checks below run on element
            // 0 of each array instead of on the top-level font. Further elements are not compared.
            if (firstDescendants != null && secondDescendants != null)
            {
                firstFont = firstDescendants[0] as PdfCosDictionary;
                secondFont = secondDescendants[0] as PdfCosDictionary;
            }
            PdfCosDictionary firstDescriptor = firstFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary secondDescriptor = secondFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (firstDescriptor == null && secondDescriptor != null || firstDescriptor != null && secondDescriptor == null)
                return false;
            // Each embedded font file, whether FontFile, FontFile2 or FontFile3, is compared only
            // by its Length entry, which reads as -1 when missing, and not by its bytes.
            if (firstDescriptor != null && secondDescriptor != null)
            {
                PdfCosDictionary firstFontFile = firstDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary secondFontFile = secondDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                if (firstFontFile == null && secondFontFile != null || firstFontFile != null && secondFontFile == null)
                    return false;
                if (firstFontFile != null && secondFontFile != null && firstFontFile.AttachCondition(PdfNames.Length, -1) != secondFontFile.AttachCondition(PdfNames.Length, -1))
                    return false;
                PdfCosDictionary firstTrueTypeFile = firstDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary secondTrueTypeFile = secondDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                if (firstTrueTypeFile == null && secondTrueTypeFile != null || firstTrueTypeFile != null && secondTrueTypeFile == null)
                    return false;
                if (firstTrueTypeFile != null && secondTrueTypeFile != null && firstTrueTypeFile.AttachCondition(PdfNames.Length, -1) != secondTrueTypeFile.AttachCondition(PdfNames.Length, -1))
                    return false;
                PdfCosDictionary firstEmbeddedFile = firstDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary secondEmbeddedFile = secondDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                if (firstEmbeddedFile == null && secondEmbeddedFile != null || firstEmbeddedFile != null && secondEmbeddedFile == null)
                    return false;
                if (firstEmbeddedFile != null && secondEmbeddedFile != null && firstEmbeddedFile.AttachCondition(PdfNames.Length, -1) != secondEmbeddedFile.AttachCondition(PdfNames.Length, -1))
                    return false;
            }
            // Widths must have the same length on both sides and equal numbers at every position.
            PdfCosArray firstWidths = firstFont[PdfNames.Widths] as PdfCosArray;
            PdfCosArray secondWidths = secondFont[PdfNames.Widths] as PdfCosArray;
            if (firstWidths == null && secondWidths != null || firstWidths != null && secondWidths == null)
                return false;
            if (firstWidths != null && secondWidths != null)
            {
                if (firstWidths.Length != secondWidths.Length)
                    return false;
                int length = firstWidths.Length;
                for (int index = 0; index < length; ++index)
                {
                    if (firstWidths.GetElementAsNumber(index) != secondWidths.GetElementAsNumber(index))
                        return false;
                }
            }
            // The W array mixes numbers and nested arrays, and each position must hold the same
            // object type on both sides. In [1 [500 600] 5 9 300], index 1 is an array compared
            // element by element, and the other positions are compared as numbers.
            PdfCosArray firstCidWidths = firstFont[PdfNames.W] as PdfCosArray;
            PdfCosArray secondCidWidths = secondFont[PdfNames.W] as PdfCosArray;
            if (firstCidWidths == null && secondCidWidths != null || firstCidWidths != null && secondCidWidths == null)
                return false;
            if (firstCidWidths != null && secondCidWidths != null)
            {
                if (firstCidWidths.Length != secondCidWidths.Length)
                    return false;
                int length = firstCidWidths.Length;
                for (int index = 0; index < length; ++index)
                {
                    if (firstCidWidths[index].Type != secondCidWidths[index].Type)
                        return false;
                    if (firstCidWidths[index].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray firstRange = firstCidWidths[index] as PdfCosArray;
                        PdfCosArray secondRange = secondCidWidths[index] as PdfCosArray;
                        if (firstRange.Length != secondRange.Length)
                            return false;
                        for (int j = 0; j < firstRange.Length; ++j)
                        {
                            if (firstRange.GetElementAsNumber(j) != secondRange.GetElementAsNumber(j))
                                return false;
                        }
                    }
                    else if (firstCidWidths[index].Type == PdfCosObjectType.Number && firstCidWidths.GetElementAsNumber(index) != secondCidWidths.GetElementAsNumber(index))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Both dictionaries need the same non-empty BaseEncoding, so encodings that lack it never
        /// match. Differences must then be absent from both, or equal in length with each pair of
        /// elements equal by Equals.
        /// </summary>
        private static bool AreEncodingsEqual(PdfCosDictionary firstEncoding, PdfCosDictionary secondEncoding)
        {
            string firstBaseEncoding = firstEncoding.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string secondBaseEncoding = secondEncoding.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            if (firstBaseEncoding != secondBaseEncoding || firstBaseEncoding == secondBaseEncoding && firstBaseEncoding == "")
                return false;
            PdfCosArray firstDifferences = firstEncoding[PdfNames.Differences] as PdfCosArray;
            PdfCosArray secondDifferences = secondEncoding[PdfNames.Differences] as PdfCosArray;
            if (firstDifferences == null && secondDifferences != null || firstDifferences != null && secondDifferences == null)
                return false;
            if (firstDifferences != null && secondDifferences != null)
            {
                if (firstDifferences.Length != secondDifferences.Length)
                    return false;
                for (int index = 0; index < firstDifferences.Length; ++index)
                {
                    if (!firstDifferences[index].Equals(secondDifferences[index]))
                        return false;
                }
            }
            return true;
        }
    }
}
