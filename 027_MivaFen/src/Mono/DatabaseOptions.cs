/*
 * Merges duplicate font resources across a PDF's pages so that fonts judged identical end up
 * referenced through one shared dictionary object. Both AddCondition overloads collect page
 * resource dictionaries, from an EditorScope or from a PdfFixedDocument, and pass each one to
 * MergeFonts along with a name-to-font map and a visited set that last for the whole run.
 * MergeFonts keeps the first font it sees for each BaseFont name, swaps later matching entries for
 * that first font, and recurses into Form XObjects. AreFontsEqual and AreEncodingsEqual decide
 * whether two fonts match by comparing subtype, encoding, descendant font, embedded font file
 * lengths and width tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds only static helpers; the empty internal constructor keeps no state.
    /// </summary>
    class DatabaseOptions
    {
        internal DatabaseOptions()
        {
        }

        /// <summary>
        /// Works on the EditorScope's own page list instead of a page collection, so it starts from
        /// the Pages entry of ListNode.
        /// </summary>
        internal static void AddCondition(EditorScope document)
        {
            // Shared by every page, so a font on a later page can be replaced by the dictionary
            // first seen on an earlier page.
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary checkItem = document.ListNode[PdfNames.Pages] as PdfCosDictionary;
            // The list is emptied before DisableTemplate runs on the Pages dictionary, and the
            // loop below then reads whatever the list holds. Without the Clear, items left over
            // from an earlier call would be walked again.
            document.DeleteTextFile.Clear();
            document.DisableTemplate(checkItem);
            for (int index = 0; index < document.DeleteTextFile.Count; index++)
            {
                // Items without a Resources dictionary are skipped, and so are items whose
                // Resources entry is some other kind of object.
                PdfCosDictionary data = document.DeleteTextFile[index][PdfNames.Resources] as PdfCosDictionary;
                if (data != null)
                {
                    MergeFonts(data, fontsByName, visitedXObjects);
                }
            }
        }

        /// <summary>
        /// Does the same merge as the overload above, reading each page's Resources straight from
        /// its CosDictionary.
        /// </summary>
        internal static void AddCondition(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();
            for (int index = 0; index < document.Pages.Count; index++)
            {
                PdfCosDictionary data = document.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (data != null)
                {
                    MergeFonts(data, fontsByName, visitedXObjects);
                }
            }
        }

        /// <summary>
        /// Rewrites entries of the Font subdictionary in place, so every resource that refers to a
        /// merged font afterwards points at one shared object.
        /// </summary>
        static void MergeFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedXObjects)
        {
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

            if (fonts != null)
            {
                foreach (string name in fonts.Keys)
                {
                    // Only container entries are considered; font entries of any other kind stay
                    // as they are.
                    PdfCosDictionaryContainer item = fonts[name] as PdfCosDictionaryContainer;
                    if (item != null)
                    {
                        // Fonts with no BaseFont, or an empty one, are never recorded and never
                        // replaced.
                        string fontName = item.GetKeyValueAsString(PdfNames.BaseFont, "");
                        if (fontName != "")
                        {
                            // The first font seen under a name becomes the reference font. A later
                            // font with the same name that fails AreFontsEqual is left alone and
                            // does not replace the reference font, so at most one variant per name
                            // is ever shared.
                            if (fontsByName.ContainsKey(fontName))
                            {
                                if (AreFontsEqual(fontsByName[fontName], item))
                                {
                                    // Only this resource's entry is repointed; the dropped font
                                    // object itself is not touched.
                                    fonts[name] = fontsByName[fontName];
                                }
                            }
                            else
                            {
                                fontsByName[fontName] = item;
                            }
                        }
                    }
                }
            }

            // Form XObjects carry their own Resources, so fonts used inside them are merged by the
            // same rules.
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                foreach (string name in xObjects.Keys)
                {
                    PdfCosDictionaryContainer item = xObjects[name] as PdfCosDictionaryContainer;
                    if (item != null)
                    {
                        // The visited set keeps an XObject that is reused by many pages or forms
                        // from being walked more than once, and it ends the recursion if forms
                        // refer to each other in a loop.
                        if (!visitedXObjects.Contains(item))
                        {
                            bool added = visitedXObjects.Add(item);
                            // Only Form XObjects are searched; image and other subtypes have no
                            // font resources to merge.
                            if (item.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
                            {
                                PdfCosDictionary formResources = item[PdfNames.Resources] as PdfCosDictionary;
                                if (formResources != null)
                                {
                                    MergeFonts(formResources, fontsByName, visitedXObjects);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when every checked part matches. For each optional entry, presence
        /// must match first (both present or both missing), and then the values are compared.
        /// </summary>
        static bool AreFontsEqual(PdfCosDictionary thisFont, PdfCosDictionary previousFont)
        {
            string thisSybType = thisFont.GetKeyValueAsString(PdfNames.Subtype, "");
            string previousSubType = previousFont.GetKeyValueAsString(PdfNames.Subtype, "");

            // An empty Subtype never matches, even when both fonts lack one, so fonts of unknown
            // type are never merged.
            if (thisSybType != previousSubType || (thisSybType == previousSubType && thisSybType == ""))
            {
                return false;
            }

            // Covers the case where Encoding is a name: both must be missing, or both must be
            // equal names. A name on one side and a dictionary on the other also fails here,
            // because the other side's name cast is null.
            PdfCosName thisEncoding = thisFont[PdfNames.Encoding] as PdfCosName;
            PdfCosName previousEncoding = previousFont[PdfNames.Encoding] as PdfCosName;

            if ((thisEncoding != null && previousEncoding != null && !thisEncoding.Equals(previousEncoding)) ||
                (thisEncoding != null && previousEncoding == null) ||
                (thisEncoding == null && previousEncoding != null))
            {
                return false;
            }

            // When Encoding is a dictionary on both sides, the decision is passed to
            // AreEncodingsEqual.
            PdfCosDictionary thisEncodingDic = thisFont[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary previousEncodingDic = previousFont[PdfNames.Encoding] as PdfCosDictionary;

            if ((thisEncodingDic == null && previousEncodingDic != null) ||
                (thisEncodingDic != null && previousEncodingDic == null))
            {
                return false;
            }

            if (thisEncodingDic != null && previousEncodingDic != null)
            {
                if (!AreEncodingsEqual(thisEncodingDic, previousEncodingDic))
                {
                    return false;
                }
            }

            PdfCosArray thisDescendant = thisFont[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray previousDescendant = previousFont[PdfNames.DescendantFonts] as PdfCosArray;

            if ((thisDescendant == null && previousDescendant != null) || (thisDescendant != null && previousDescendant == null))
            {
                return false;
            }

            // For composite fonts, only the first descendant is compared from here on, and its
            // descriptor and widths stand in for the top-level font's.
            if (thisDescendant != null && previousDescendant != null)
            {
                thisFont = thisDescendant[0] as PdfCosDictionary;
                previousFont = previousDescendant[0] as PdfCosDictionary;
            }

            PdfCosDictionary thisFontDescriptor = thisFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary previousFontDescriptor = previousFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if ((thisFontDescriptor == null && previousFontDescriptor != null) || (thisFontDescriptor != null && previousFontDescriptor == null))
            {
                return false;
            }

            // Only embedded font files present under the same key are checked. Each file's
            // dictionary gets CleanPlugin with Length and -1, and the two results must match; the
            // stream bytes themselves are not compared.
            if (thisFontDescriptor != null && previousFontDescriptor != null)
            {
                PdfCosDictionary thisFontFile = thisFontDescriptor[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary previousFontFile = previousFontDescriptor[PdfNames.FontFile] as PdfCosDictionary;

                if ((thisFontFile == null && previousFontFile != null) || (thisFontFile != null && previousFontFile == null))
                {
                    return false;
                }

                if (thisFontFile != null && previousFontFile != null)
                {
                    int thisLength = thisFontFile.CleanPlugin(PdfNames.Length, -1);
                    int previousLength = previousFontFile.CleanPlugin(PdfNames.Length, -1);

                    if (thisLength != previousLength)
                    {
                        return false;
                    }
                }

                PdfCosDictionary thisFontFile2 = thisFontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary previousFontFile2 = previousFontDescriptor[PdfNames.FontFile2] as PdfCosDictionary;

                if ((thisFontFile2 == null && previousFontFile2 != null) || (thisFontFile2 != null && previousFontFile2 == null))
                {
                    return false;
                }

                if (thisFontFile2 != null && previousFontFile2 != null)
                {
                    int thisLength = thisFontFile2.CleanPlugin(PdfNames.Length, -1);
                    int previousLength = previousFontFile2.CleanPlugin(PdfNames.Length, -1);

                    if (thisLength != previousLength)
                    {
                        return false;
                    }
                }

                PdfCosDictionary thisFontFile3 = thisFontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary previousFontFile3 = previousFontDescriptor[PdfNames.FontFile3] as PdfCosDictionary;

                if ((thisFontFile3 == null && previousFontFile3 != null) || (thisFontFile3 != null && previousFontFile3 == null))
                {
                    return false;
                }

                if (thisFontFile3 != null && previousFontFile3 != null)
                {
                    int thisLength = thisFontFile3.CleanPlugin(PdfNames.Length, -1);
                    int previousLength = previousFontFile3.CleanPlugin(PdfNames.Length, -1);

                    if (thisLength != previousLength)
                    {
                        return false;
                    }
                }
            }

            // The simple-font Widths array must have the same length and the same number at each
            // index.
            PdfCosArray thisWithsArray = thisFont[PdfNames.Widths] as PdfCosArray;
            PdfCosArray previousWithsArray = previousFont[PdfNames.Widths] as PdfCosArray;

            if ((thisWithsArray == null && previousWithsArray != null) || (thisWithsArray != null && previousWithsArray == null))
            {
                return false;
            }

            if (thisWithsArray != null && previousWithsArray != null)
            {
                if (thisWithsArray.Length != previousWithsArray.Length)
                {
                    return false;
                }

                // i holds the length, and n runs from 0 up to it.
                for (int i = thisWithsArray.Length, n = 0; n < i; n++)
                {
                    if (thisWithsArray.GetElementAsNumber(n) != previousWithsArray.GetElementAsNumber(n))
                    {
                        return false;
                    }
                }
            }

            // W is the composite-font widths array, a mix of numbers and nested arrays, so it is
            // compared element by element according to type.
            thisWithsArray = thisFont[PdfNames.W] as PdfCosArray;
            previousWithsArray = previousFont[PdfNames.W] as PdfCosArray;

            if ((thisWithsArray == null && previousWithsArray != null) || (thisWithsArray != null && previousWithsArray == null))
            {
                return false;
            }

            if (thisWithsArray != null && previousWithsArray != null)
            {
                if (thisWithsArray.Length != previousWithsArray.Length)
                {
                    return false;
                }

                for (int i = thisWithsArray.Length, n = 0; n < i; n++)
                {
                    // Example: [1 [500 600]] against [1 2 500] fails at index 1, where an array
                    // meets a number, before any value is read.
                    if (thisWithsArray[n].Type != previousWithsArray[n].Type)
                    {
                        return false;
                    }

                    if (thisWithsArray[n].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray thisWidthsInner = thisWithsArray[n] as PdfCosArray;
                        PdfCosArray previousWidthsInner = previousWithsArray[n] as PdfCosArray;

                        if (thisWidthsInner.Length != previousWidthsInner.Length)
                        {
                            return false;
                        }

                        for (int j = 0; j < thisWidthsInner.Length; j++)
                        {
                            if (thisWidthsInner.GetElementAsNumber(j) != previousWidthsInner.GetElementAsNumber(j))
                            {
                                return false;
                            }
                        }
                    }
                    else if (thisWithsArray[n].Type == PdfCosObjectType.Number)
                    {
                        // Elements that are neither arrays nor numbers are only checked for
                        // matching type.
                        if (thisWithsArray.GetElementAsNumber(n) != previousWithsArray.GetElementAsNumber(n))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Requires a non-empty BaseEncoding that is the same on both sides, so encoding
        /// dictionaries without one never match and their fonts are never merged.
        /// </summary>
        static bool AreEncodingsEqual(PdfCosDictionary thisEncoding, PdfCosDictionary previousEncoding)
        {
            string thisBaseEncoding = thisEncoding.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string previousBaseEncoding = previousEncoding.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            if (thisBaseEncoding != previousBaseEncoding || (thisBaseEncoding == previousBaseEncoding && thisBaseEncoding == ""))
            {
                return false;
            }

            PdfCosArray thisDifferences = thisEncoding[PdfNames.Differences] as PdfCosArray;
            PdfCosArray previousDifferences = previousEncoding[PdfNames.Differences] as PdfCosArray;

            if ((thisDifferences == null && previousDifferences != null) || (thisDifferences != null && previousDifferences == null))
            {
                return false;
            }

            if (thisDifferences != null && previousDifferences != null)
            {
                if (thisDifferences.Length != previousDifferences.Length)
                {
                    return false;
                }

                // Differences entries are compared in order with Equals, so the same codes and
                // names in a different order count as different.
                for (int i = 0; i < thisDifferences.Length; i ++)
                {
                    if (!thisDifferences[i].Equals(previousDifferences[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
