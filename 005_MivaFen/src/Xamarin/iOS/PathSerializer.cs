/*
 * Shares font dictionaries across a PDF's pages by scanning each page's Resources. When a Font
 * entry has a BaseFont name that was already seen, and AreFontsEquivalent finds the two fonts
 * interchangeable, the entry is pointed at the first dictionary recorded under that name. Both
 * PrintTeltanex overloads build one name-to-font map and one visited set and pass every page's
 * Resources through them, so merging spans the whole document rather than one page.
 * MergeResourceFonts also recurses into XObject resources, and the visited set makes a form shared
 * by several pages get searched once. Equivalence is judged from the Subtype, Encoding, descendant
 * fonts, embedded font file lengths and width arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Holds only static helpers, and the constructor sets up no state.
    /// </summary>
    internal class PathSerializer
    {
        internal PathSerializer()
        {

        }

        /// <summary>
        /// Walks the page dictionaries gathered from the store's Pages tree. UpdateOutline is
        /// cleared first so that BuildSymbol fills an empty list and the loop sees no entries left
        /// from an earlier run. Each entry is then read for its Resources key.
        /// </summary>
        internal static void PrintTeltanex(StoreProvider store)
        {
            // Shared by every page. The first font stored for a BaseFont name becomes the one that
            // later equivalent fonts are redirected to.
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            // Guards the XObject recursion so a form referenced from many pages is searched only
            // once.
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

            PdfCosDictionary pagesDictionary = store.ReplaceClient[PdfNames.Pages] as PdfCosDictionary;
            store.UpdateOutline.Clear();
            store.BuildSymbol(pagesDictionary);

            int index = 0;
            while (index < store.UpdateOutline.Count)
            {
                PdfCosDictionary resources = store.UpdateOutline[index][PdfNames.Resources] as PdfCosDictionary;
                // Pages whose Resources is absent or not a dictionary make the as-cast give null
                // and contribute nothing.
                if (resources != null)
                {
                    MergeResourceFonts(resources, fontsByName, visitedXObjects);
                }

                index++;
            }
        }

        /// <summary>
        /// Runs the same merge over a PdfFixedDocument, reading each page's CosDictionary directly
        /// instead of building a page list from the store.
        /// </summary>
        internal static void PrintTeltanex(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

            int index = 0;
            while (index < document.Pages.Count)
            {
                PdfCosDictionary resources = document.Pages[index].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResourceFonts(resources, fontsByName, visitedXObjects);
                }

                index++;
            }
        }

        /// <summary>
        /// Rewrites entries of this Resources' Font dictionary in place, then descends into its
        /// XObjects. It passes the same map and visited set down, so every nesting level shares one
        /// target font per name.
        /// </summary>
        private static void MergeResourceFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedXObjects)
        {
            #region Verify Font dictionary

            PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;

            if (fontResources != null)
            {
                foreach (string key in fontResources.Keys)
                {
                    PdfCosDictionaryContainer fontDictionary = fontResources[key] as PdfCosDictionaryContainer;

                    if (fontDictionary != null)
                    {
                        // A missing BaseFont yields the fallback given here, and such fonts are
                        // never recorded or replaced because they cannot be matched by name.
                        string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                        if (baseFont != "")
                        {
                            if (fontsByName.ContainsKey(baseFont) == true)
                            {
                                // A same-named font that fails the comparison keeps its own
                                // dictionary and is not recorded. The first font stays the only
                                // target for that name.
                                if (AreFontsEquivalent(fontsByName[baseFont], fontDictionary) == true)
                                {
                                    // For example, page 1's F1 with BaseFont Helvetica is
                                    // recorded. Page 2's F2, also Helvetica and equivalent, is
                                    // then rewritten to reference page 1's dictionary object, so
                                    // both pages use one font.
                                    fontResources[key] = fontsByName[baseFont];
                                }
                            }
                            else
                            {
                                fontsByName[baseFont] = fontDictionary;
                            }
                        }
                    }
                }
            }

            #endregion Verify Font dictionary

            #region Verify XObject dictionary

            PdfCosDictionary xobjectResources = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xobjectResources != null)
            {
                foreach (string key in xobjectResources.Keys)
                {
                    PdfCosDictionaryContainer xobjectDictionary = xobjectResources[key] as PdfCosDictionaryContainer;

                    // The form is marked visited before recursing, so a form that reaches itself
                    // through its own resources does not recurse forever.
                    if (xobjectDictionary != null && visitedXObjects.Contains(xobjectDictionary) == false)
                    {
                        visitedXObjects.Add(xobjectDictionary);
                        string subtype = xobjectDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
                        // Only XObjects whose Subtype equals the value from
                        // PaneToken.SplitClient(14871) are searched for nested resources. Other
                        // XObjects, and ones lacking a Resources dictionary, are passed over but
                        // stay marked visited.
                        if (subtype == PaneToken.SplitClient(14871))
                        {
                            PdfCosDictionary xobjectResoucres = xobjectDictionary[PdfNames.Resources] as PdfCosDictionary;
                            if (xobjectResoucres != null)
                            {
                                MergeResourceFonts(xobjectResoucres, fontsByName, visitedXObjects);
                            }
                        }
                    }
                }
            }

            #endregion Verify XObject dictionary
        }

        /// <summary>
        /// Returns true only when every check matches, and returns false at the first difference. A
        /// part missing from both fonts counts as matching, except Subtype, which must be present.
        /// </summary>
        private static bool AreFontsEquivalent(PdfCosDictionary fontX, PdfCosDictionary fontY)
        {
            string subtypeX = fontX.GetKeyValueAsString(PdfNames.Subtype, "");
            string subtypeY = fontY.GetKeyValueAsString(PdfNames.Subtype, "");

            // Two fonts that both lack a Subtype are treated as different, not equal.
            if (subtypeX != subtypeY || (subtypeX == subtypeY && subtypeX == ""))
            {
                return false;
            }

            PdfCosName encodingAsNameX = fontX[PdfNames.Encoding] as PdfCosName;
            PdfCosName encodingAsNameY = fontY[PdfNames.Encoding] as PdfCosName;

            // Name encodings must be the same name. A name on one side with a dictionary or
            // nothing on the other fails here.
            if (encodingAsNameX != null && encodingAsNameY != null)
            {
                if (encodingAsNameX.Equals(encodingAsNameY) == false)
                {
                    return false;
                }
            }
            else if (encodingAsNameX != null || encodingAsNameY != null) // one of them is object
            {
                return false;
            }

            PdfCosDictionary encodingAsDictionaryX = fontX[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary encodingAsDictionaryY = fontY[PdfNames.Encoding] as PdfCosDictionary;

            // This point is reached only when neither side has a name encoding, so the check fails
            // when exactly one side has an encoding dictionary.
            if (encodingAsDictionaryX == null && encodingAsDictionaryY != null || encodingAsDictionaryX != null && encodingAsDictionaryY == null)  // one of them is object
            {
                return false;
            }

            if (encodingAsDictionaryX != null && encodingAsDictionaryY != null)
            {
                if (AreEncodingsEquivalent(encodingAsDictionaryX, encodingAsDictionaryY) == false)
                {
                    return false;
                }
            }

            PdfCosArray descendantFontsX = fontX[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray descendantFontsY = fontY[PdfNames.DescendantFonts] as PdfCosArray;

            // Composite fonts are compared through their descendants, so both fonts must have
            // DescendantFonts or neither may.
            if (descendantFontsX == null && descendantFontsY != null || descendantFontsX != null && descendantFontsY == null)
            {
                return false;
            }

            // use the first descendant element for the comparisons.
            if (descendantFontsX != null && descendantFontsY != null)
            {
                // From here fontX and fontY refer to the first descendant of each font. The
                // descriptor and width checks below then look at the descendants, not the
                // top-level fonts.
                fontX = descendantFontsX[0] as PdfCosDictionary;
                fontY = descendantFontsY[0] as PdfCosDictionary;
            }

            PdfCosDictionary fontDescriptorX = fontX[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary fontDescriptorY = fontY[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptorX == null && fontDescriptorY != null || fontDescriptorX != null && fontDescriptorY == null) // this was font without font descriptor (standard fonts)
            {
                return false;
            }

            if (fontDescriptorX != null && fontDescriptorY != null)
            {
                // Embedded font programs are compared only by presence and Length, not by their
                // bytes. A Length absent on both sides reads as -1 on each and so compares equal.
                PdfCosDictionary fontFileX = fontDescriptorX[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary fontFileY = fontDescriptorY[PdfNames.FontFile] as PdfCosDictionary;

                if (fontFileX == null && fontFileY != null || fontFileX != null && fontFileY == null)
                {
                    return false;
                }

                if (fontFileX != null && fontFileY != null)
                {
                    int lengthX = fontFileX.TestBookmark(PdfNames.Length, -1);
                    int lengthY = fontFileY.TestBookmark(PdfNames.Length, -1);

                    if (lengthX != lengthY)
                    {
                        return false;
                    }
                }

                // FontFile2 and FontFile3 get the same presence-and-Length check. Two descriptors
                // that embed none of the three files pass all three checks.
                PdfCosDictionary fontFile2X = fontDescriptorX[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary fontFile2Y = fontDescriptorY[PdfNames.FontFile2] as PdfCosDictionary;

                if (fontFile2X == null && fontFile2Y != null || fontFile2X != null && fontFile2Y == null)
                {
                    return false;
                }

                if (fontFile2X != null && fontFile2Y != null)
                {
                    int lengthX = fontFile2X.TestBookmark(PdfNames.Length, -1);
                    int lengthY = fontFile2Y.TestBookmark(PdfNames.Length, -1);

                    if (lengthX != lengthY)
                    {
                        return false;
                    }
                }

                PdfCosDictionary fontFile3X = fontDescriptorX[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary fontFile3Y = fontDescriptorY[PdfNames.FontFile3] as PdfCosDictionary;

                if (fontFile3X == null && fontFile3Y != null || fontFile3X != null && fontFile3Y == null)
                {
                    return false;
                }

                if (fontFile3X != null && fontFile3Y != null)
                {
                    int lengthX = fontFile3X.TestBookmark(PdfNames.Length, -1);
                    int lengthY = fontFile3Y.TestBookmark(PdfNames.Length, -1);

                    if (lengthX != lengthY)
                    {
                        return false;
                    }
                }
            }

            // verify width arrays

            PdfCosArray widthsArrayX = fontX[PdfNames.Widths] as PdfCosArray;
            PdfCosArray widthsArrayY =  fontY[PdfNames.Widths] as PdfCosArray;

            if (widthsArrayX == null && widthsArrayY != null || widthsArrayX != null && widthsArrayY == null)
            {
                return false;
            }

            if (widthsArrayX != null && widthsArrayY != null)
            {
                // Widths must have the same length and match element by element as numbers. For
                // example, [500 600] against [500 650] fails at index 1.
                if (widthsArrayX.Length != widthsArrayY.Length)
                {
                    return false;
                }

                int length = widthsArrayX.Length;
                for (int index = 0; index < length; index++)
                {
                    if (widthsArrayX.GetElementAsNumber(index) != widthsArrayY.GetElementAsNumber(index))
                    {
                        return false;
                    }
                }
            }

            // verify W array

            widthsArrayX = fontX[PdfNames.W] as PdfCosArray;
            widthsArrayY = fontY[PdfNames.W] as PdfCosArray;

            if (widthsArrayX == null && widthsArrayY != null || widthsArrayX != null && widthsArrayY == null)
            {
                return false;
            }

            if (widthsArrayX != null && widthsArrayY != null)
            {
                if (widthsArrayX.Length != widthsArrayY.Length)
                {
                    return false;
                }

                int length = widthsArrayX.Length;
                for (int index = 0; index < length; index++)
                {
                    // W mixes numbers and nested arrays, so element types are compared first. This
                    // makes sure both casts below get arrays when one side does.
                    if (widthsArrayX[index].Type != widthsArrayY[index].Type)
                    {
                        return false;
                    }

                    // Nested arrays must match in length and then numerically, element by element.
                    // Number elements are compared by value. Elements of any other type pass once
                    // their types agree.
                    if (widthsArrayX[index].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray arrayElementX = widthsArrayX[index] as PdfCosArray;
                        PdfCosArray arrayElementY = widthsArrayY[index] as PdfCosArray;

                        if (arrayElementX.Length != arrayElementY.Length)
                        {
                            return false;
                        }

                        for (int elementIndex = 0; elementIndex < arrayElementX.Length; elementIndex++)
                        {
                            if (arrayElementX.GetElementAsNumber(elementIndex) != arrayElementY.GetElementAsNumber(elementIndex))
                            {
                                return false;
                            }
                        }
                    }
                    else if (widthsArrayX[index].Type == PdfCosObjectType.Number && widthsArrayX.GetElementAsNumber(index) != widthsArrayY.GetElementAsNumber(index))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Two encoding dictionaries match only when they have the same non-empty BaseEncoding and
        /// identical Differences arrays, or Differences is absent from both.
        /// </summary>
        private static bool AreEncodingsEquivalent(PdfCosDictionary encodingX, PdfCosDictionary encodingY)
        {
            string baseEncoding =  encodingX.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string baseEncodingY = encodingY.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            // An encoding dictionary without BaseEncoding never matches, so a font using one is
            // never merged with another.
            if (baseEncoding != baseEncodingY || (baseEncoding == baseEncodingY && baseEncoding == ""))
            {
                return false;
            }

            PdfCosArray differences = encodingX[PdfNames.Differences] as PdfCosArray;
            PdfCosArray differencesY = encodingY[PdfNames.Differences] as PdfCosArray;

            if (differences == null && differencesY != null || differences != null && differencesY == null)
            {
                return false;
            }

            if (differences != null && differencesY != null)
            {
                if (differences.Length != differencesY.Length)
                {
                    return false;
                }

                for (int index = 0; index < differences.Length; index++)
                {
                    // Entries are compared pairwise with Equals, so the codes and glyph names must
                    // appear in the same order. The same content in a different arrangement counts
                    // as a difference.
                    if (differences[index].Equals(differencesY[index]) == false)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
