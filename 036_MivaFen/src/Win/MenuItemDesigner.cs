/*
 * Merges duplicate font dictionaries across a document's pages: a font entry whose BaseFont
 * matches an earlier registered font, and which AreFontsEqual accepts, is pointed at that earlier
 * font in its resource dictionary. Both entry points build one name-to-font map and one visited
 * set, then pass every page's Resources to RemoveDuplicateFonts, which also descends into form
 * XObjects using the same shared state. AreFontsEqual, with AreEncodingsEqual for encoding
 * dictionaries, decides whether two same-named fonts may be merged. The first font seen for a name
 * stays the one later fonts are compared against for the whole run.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class MenuItemDesigner
    {
        internal MenuItemDesigner()
        {
        }

        /// <summary>
        /// Removes duplicated fonts.
        /// </summary>
        /// <param name="pageSource">The source of the pages.</param>
        internal static void QuotePackage(GroupEventArgs pageSource)
        {
            // Both collections live for the whole call, so a font registered on page 1 is reused
            // for a matching, identically named font on page 5, and a form XObject shared by
            // several pages is scanned once.
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

            // Only the Pages entry is read from FormatView; the page list itself comes from
            // FormatXmlFile.
            PdfCosDictionary pagesDictionary = pageSource.FormatView[PdfNames.Pages] as PdfCosDictionary;

            // FormatXmlFile is emptied before RemoveIcon is given the Pages dictionary, and the
            // loop below walks what it holds afterwards, so it sees only what RemoveIcon puts
            // there after the clear.
            pageSource.FormatXmlFile.Clear();
            pageSource.RemoveIcon(pagesDictionary);

            for (int i = 0; i < pageSource.FormatXmlFile.Count; i++)
            {
                // Pages without a direct Resources dictionary are skipped; resources on a parent
                // node are not looked up here.
                PdfCosDictionary resources = pageSource.FormatXmlFile[i][PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    RemoveDuplicateFonts(resources, fontsByName, visitedXObjects);
                }
            }
        }

        /// <summary>
        /// Removes duplicated fonts.
        /// </summary>
        /// <param name="document">The document.</param>
        internal static void QuotePackage(PdfFixedDocument document)
        {
            // Same shared state as the other overload, but the pages come straight from
            // document.Pages in page order.
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    RemoveDuplicateFonts(resources, fontsByName, visitedXObjects);
                }
            }
        }

        /// <summary>
        /// Handles one resource dictionary: first its Font entries, then each XObject not yet
        /// visited, recursing into the Resources of those whose Subtype equals
        /// BitmapSet.OpenNode(14486). fontsByName and visitedXObjects are changed in place and
        /// shared with every recursive call.
        /// </summary>
        private static void RemoveDuplicateFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedXObjects)
        {
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

            if (fonts != null)
            {
                foreach (string key in fonts.Keys)
                {
                    // Only container-typed entries are considered; an entry of any other object
                    // type is left as it is.
                    PdfCosDictionaryContainer font = fonts[key] as PdfCosDictionaryContainer;

                    if (font != null)
                    {
                        string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");

                        // A font with a missing or empty BaseFont is never registered or replaced.
                        if (baseFont != "")
                        {
                            // When the name is known but AreFontsEqual says no, the entry is kept
                            // and not registered, so the first font with that name remains the
                            // reference for later comparisons.
                            if (fontsByName.ContainsKey(baseFont))
                            {
                                if (AreFontsEqual(fontsByName[baseFont], font))
                                {
                                    // The resource name under this key stays the same, so the
                                    // content stream still finds it, but it now points at the
                                    // registered font object.
                                    fonts[key] = fontsByName[baseFont];
                                }
                            }
                            else
                            {
                                fontsByName[baseFont] = font;
                            }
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

                    if (xObject != null)
                    {
                        // Each XObject is added before any recursion, so a form that lists itself
                        // in its own resources, directly or through another form, is not entered
                        // again, and a form reused across pages is handled once.
                        if (!visitedXObjects.Contains(xObject))
                        {
                            bool added = visitedXObjects.Add(xObject);

                            // Only XObjects whose Subtype matches BitmapSet.OpenNode(14486) have
                            // their Resources walked; the others are just marked visited.
                            if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == BitmapSet.OpenNode(14486))
                            {
                                PdfCosDictionary formResources = xObject[PdfNames.Resources] as PdfCosDictionary;

                                if (formResources != null)
                                {
                                    RemoveDuplicateFonts(formResources, fontsByName, visitedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order and returns false at the first mismatch: Subtype, Encoding as a name,
        /// Encoding as a dictionary, presence of DescendantFonts, the FontDescriptor's embedded
        /// font file streams, and Widths. Only the first descendant font is compared, and embedded
        /// font programs are matched by their Length entry alone, not by content.
        /// </summary>
        private static bool AreFontsEqual(PdfCosDictionary container, PdfCosDictionary existing)
        {
            string subtype = container.GetKeyValueAsString(PdfNames.Subtype, "");
            string existingSubtype = existing.GetKeyValueAsString(PdfNames.Subtype, "");

            // An empty Subtype on both sides counts as a mismatch, so fonts lacking Subtype are
            // never merged.
            if (subtype != existingSubtype || subtype == existingSubtype && subtype == "")
            {
                return false;
            }

            PdfCosName encodingName = container[PdfNames.Encoding] as PdfCosName;
            PdfCosName existingEncodingName = existing[PdfNames.Encoding] as PdfCosName;

            // Name-valued encodings must both be present and equal, or both absent; a name on one
            // side against a dictionary or nothing on the other fails here.
            if (encodingName != null && existingEncodingName != null)
            {
                if (!encodingName.Equals(existingEncodingName))
                {
                    return false;
                }
            }
            else if (encodingName != null || existingEncodingName != null)
            {
                return false;
            }

            PdfCosDictionary encoding = container[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary existingEncoding = existing[PdfNames.Encoding] as PdfCosDictionary;

            // At this point neither Encoding is a name, so a dictionary on only one side fails.
            if (encoding == null && existingEncoding != null || encoding != null && existingEncoding == null)
            {
                return false;
            }

            if (encoding != null && existingEncoding != null)
            {
                if (!AreEncodingsEqual(encoding, existingEncoding))
                {
                    return false;
                }
            }

            PdfCosArray descendantFonts = container[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray existingDescendantFonts = existing[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null && existingDescendantFonts != null || descendantFonts != null && existingDescendantFonts == null)
            {
                return false;
            }

            // From here on the comparison uses the first element of each DescendantFonts array, so
            // the FontDescriptor and Widths checks below apply to those descendant dictionaries
            // rather than the top-level fonts.
            if (descendantFonts != null && existingDescendantFonts != null)
            {
                container = descendantFonts[0] as PdfCosDictionary;
                existing = existingDescendantFonts[0] as PdfCosDictionary;
            }

            PdfCosDictionary fontDescriptor = container[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary existingFontDescriptor = existing[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null && existingFontDescriptor != null || fontDescriptor != null && existingFontDescriptor == null)
            {
                return false;
            }

            if (fontDescriptor != null && existingFontDescriptor != null)
            {
                PdfCosDictionary fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary existingFontFile = existingFontDescriptor[PdfNames.FontFile] as PdfCosDictionary;

                // Each of FontFile, FontFile2 and FontFile3 must be present on both sides or on
                // neither.
                if (fontFile == null && existingFontFile != null || fontFile != null && existingFontFile == null)
                {
                    return false;
                }

                if (fontFile != null && existingFontFile != null)
                {
                    // A missing Length reads as -1, so two streams without Length compare equal;
                    // otherwise 40960 against 40960 passes and 40960 against 40961 fails.
                    int length = fontFile.JoinServer(PdfNames.Length, -1);
                    int existingLength = existingFontFile.JoinServer(PdfNames.Length, -1);

                    if (length != existingLength)
                    {
                        return false;
                    }
                }

                PdfCosDictionary fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary existingFontFile2 = existingFontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;

                if (fontFile2 == null && existingFontFile2 != null || fontFile2 != null && existingFontFile2 == null)
                {
                    return false;
                }

                if (fontFile2 != null && existingFontFile2 != null)
                {
                    int length2 = fontFile2.JoinServer(PdfNames.Length, -1);
                    int existingLength2 = existingFontFile2.JoinServer(PdfNames.Length, -1);

                    if (length2 != existingLength2)
                    {
                        return false;
                    }
                }

                PdfCosDictionary fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary existingFontFile3 = existingFontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;

                if (fontFile3 == null && existingFontFile3 != null || fontFile3 != null && existingFontFile3 == null)
                {
                    return false;
                }

                if (fontFile3 != null && existingFontFile3 != null)
                {
                    int length3 = fontFile3.JoinServer(PdfNames.Length, -1);
                    int existingLength3 = existingFontFile3.JoinServer(PdfNames.Length, -1);

                    if (length3 != existingLength3)
                    {
                        return false;
                    }
                }
            }

            PdfCosArray widths = container[PdfNames.Widths] as PdfCosArray;
            PdfCosArray existingWidths = existing[PdfNames.Widths] as PdfCosArray;

            if (widths == null && existingWidths != null || widths != null && existingWidths == null)
            {
                return false;
            }

            // Widths must have equal length and equal numbers at each index: [500, 600] against
            // [500, 600] passes, against [500, 601] fails at index 1. When neither side has Widths
            // this check passes.
            if (widths != null && existingWidths != null)
            {
                if (widths.Length != existingWidths.Length)
                {
                    return false;
                }

                for (int count = widths.Length, index = 0; index < count; index++)
                {
                    if (widths.GetElementAsNumber(index) != existingWidths.GetElementAsNumber(index))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Encoding dictionaries match only when both have the same non-empty BaseEncoding and
        /// Differences arrays that are either both absent or of equal length with elements equal by
        /// Equals, position by position.
        /// </summary>
        private static bool AreEncodingsEqual(PdfCosDictionary container, PdfCosDictionary existing)
        {
            string baseEncoding = container.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string existingBaseEncoding = existing.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            // As with Subtype, an empty BaseEncoding on both sides is a mismatch, so encoding
            // dictionaries without BaseEncoding never match.
            if (baseEncoding != existingBaseEncoding || baseEncoding == existingBaseEncoding && baseEncoding == "")
            {
                return false;
            }

            PdfCosArray differences = container[PdfNames.Differences] as PdfCosArray;
            PdfCosArray existingDifferences = existing[PdfNames.Differences] as PdfCosArray;

            if (differences == null && existingDifferences != null || differences != null && existingDifferences == null)
            {
                return false;
            }

            if (differences != null && existingDifferences != null)
            {
                if (differences.Length != existingDifferences.Length)
                {
                    return false;
                }

                for (int index = 0; index < differences.Length; index++)
                {
                    if (!differences[index].Equals(existingDifferences[index]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
