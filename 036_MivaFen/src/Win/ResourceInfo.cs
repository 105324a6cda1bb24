/*
 * Merges duplicate font dictionaries across a document's pages, using the BaseFont name as the
 * lookup key. ConnectActivity reads each page's Font resources and keeps the first font seen with
 * a given BaseFont. A later font with the same name is repointed to the kept one only when
 * RegisterClient finds the subtype, encoding, descendant font, embedded font file lengths and
 * width tables equal. XObject resources are walked recursively once each through a visited set
 * shared across the whole document, and OrderDockingPane compares encoding dictionaries for
 * RegisterClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Resources;

namespace MivaFen.Win
{
    internal class ResourceInfo
    {
        internal static void InsertMethod(QueueList lastFont)
        {
            // Maps each BaseFont name to the first font dictionary kept under it; one map serves
            // all pages of a single call.
            var hashedMembers = new Dictionary<string, PdfCosDictionary>();

            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            var cosPages = lastFont.PrintAddin[PdfNames.Pages] as PdfCosDictionary;
            
            // Cleared before SortSolution receives the Pages dictionary, so only what AddReference
            // holds after that call is walked.
            lastFont.AddReference.Clear();

            lastFont.SortSolution(cosPages);

            for (int i = 0; i < lastFont.AddReference.Count; ++i)
            {
                var resources = lastFont.AddReference[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        internal static void InsertMethod(PdfFixedDocument lastFont)
        {
            var hashedMembers = new Dictionary<string, PdfCosDictionary>();

            var processedWrappers = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < lastFont.Pages.Count; ++i)
            {
                var resources = lastFont.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                    ConnectActivity(resources, hashedMembers, processedWrappers);
            }
        }

        private static void ConnectActivity(PdfCosDictionary lastFont, Dictionary<string, PdfCosDictionary> lastPath, HashSet<PdfCosDictionaryContainer> wrapperCount)
        {

            var items = lastFont[PdfNames.Font] as PdfCosDictionary;
            if (items != null)
            {
                foreach (var key in items.Keys)
                {
                    // Entries that are not containers, or that have no BaseFont, give an empty
                    // name and are left untouched.
                    var item = items[key] as PdfCosDictionaryContainer;
                    var baseFont = item != null ? item.GetKeyValueAsString(PdfNames.BaseFont, "") : "";

                    if (baseFont != "")
                    {
                        // Later fonts are compared only against the first font kept for a name. A
                        // later font that fails the comparison stays on its page and is not
                        // stored, so a third font equal to that second one is not merged with it.
                        if (lastPath.ContainsKey(baseFont))
                        {
                            if (RegisterClient(lastPath[baseFont], item))
                                items[key] = lastPath[baseFont];
                        }
                        else
                        {
                            lastPath[baseFont] = item;
                        }
                    }
                }
            }

            {
                var objects = lastFont[PdfNames.XObject] as PdfCosDictionary;
                if (objects != null)
                {
                    foreach (var o in objects.Keys)
                    {
                        var item = objects[o] as PdfCosDictionaryContainer;
                        if (item != null)
                        {
                            // Unlike the image and graphics-state passes, every XObject container
                            // is marked visited here before its Subtype is read. As a result,
                            // XObjects that fail the subtype test are also recorded and skipped on
                            // later visits.
                            if (!wrapperCount.Contains(item))
                            {
                                var addToList = wrapperCount.Add(item);

                                // Only XObjects whose Subtype equals the string from
                                // ActivatorEditor.ConnectActivity(14802) have their Resources
                                // searched for further fonts.
                                if (item.GetKeyValueAsString(PdfNames.Subtype, "") == ActivatorEditor.ConnectActivity(14802))
                                {
                                    var cat = item[PdfNames.Resources] as PdfCosDictionary;

                                    if (cat != null)
                                        ConnectActivity(cat, lastPath, wrapperCount);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs its checks in order and returns false at the first difference; lastFont is the kept
        /// font and lastPath is the candidate.
        /// </summary>
        private static bool RegisterClient(PdfCosDictionary lastFont, PdfCosDictionary lastPath)
        {
            var subtypeFont = lastFont.GetKeyValueAsString(PdfNames.Subtype, "");
            var subtypePath = lastPath.GetKeyValueAsString(PdfNames.Subtype, "");

            // The Subtype strings must be equal and non-empty, so two fonts that both lack a
            // Subtype never match.
            if (subtypeFont != subtypePath || (subtypeFont == subtypePath && subtypeFont == ""))
                return false;

            {
                var nameFont = lastFont[PdfNames.Encoding] as PdfCosName;
                var namePath = lastPath[PdfNames.Encoding] as PdfCosName;

                // A name Encoding must be present on both fonts with equal names, or on neither; a
                // name on one side only fails.
                if (nameFont != null && namePath != null)
                {
                    if (!nameFont.Equals(namePath))
                        return false;
                }
                else if (nameFont != null || namePath != null)
                    return false;

                // Dictionary encodings then follow the same both-or-neither rule, and
                // OrderDockingPane compares their contents.
                var dictFont = lastFont[PdfNames.Encoding] as PdfCosDictionary;
                var dictPath = lastPath[PdfNames.Encoding] as PdfCosDictionary;

                if ((dictFont == null && dictPath != null) || (dictFont != null && dictPath == null))
                    return false;

                if (dictFont != null && dictPath != null)
                {
                    if (!OrderDockingPane(dictFont, dictPath))
                        return false;
                }
            }

            {
                var arrayFont = lastFont[PdfNames.DescendantFonts] as PdfCosArray;
                var arrayPath = lastPath[PdfNames.DescendantFonts] as PdfCosArray;

                if ((arrayFont == null && arrayPath != null) || (arrayFont != null && arrayPath == null))
                    return false;

                // When both fonts have DescendantFonts, the remaining descriptor and width checks
                // run on the first element of each array instead of on the top-level fonts.
                // Entries beyond the first are not compared.
                if (arrayFont != null && arrayPath != null)
                {
                    lastFont = arrayFont[0] as PdfCosDictionary;
                    lastPath = arrayPath[0] as PdfCosDictionary;
                }
            }

            {
                var descriptorFont = lastFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                var descriptorPath = lastPath[PdfNames.FontDescriptor] as PdfCosDictionary;

                // FontDescriptor must exist on both fonts or on neither; when neither has one, the
                // font file checks are skipped.
                if ((descriptorFont == null && descriptorPath != null) || (descriptorFont != null && descriptorPath == null))
                    return false;

                if (descriptorFont != null && descriptorPath != null)
                {
                    // Embedded font files are compared only by their Length entry and not by their
                    // content. SplitCommand is given -1 here where the other checks use 0, and
                    // equal values pass even when both are -1.
                    var fontFile = descriptorFont[PdfNames.FontFile] as PdfCosDictionary;
                    var fileFile = descriptorPath[PdfNames.FontFile] as PdfCosDictionary;

                    if ((fontFile == null && fileFile != null) || (fontFile != null && fileFile == null))
                        return false;

                    if (fontFile != null && fileFile != null)
                    {
                        var lengthFont = fontFile.SplitCommand(PdfNames.Length, -1);
                        var lengthPath = fileFile.SplitCommand(PdfNames.Length, -1);

                        if (lengthFont != lengthPath)
                            return false;
                    }

                    // FontFile2 here, and FontFile3 after it, repeat the same both-or-neither test
                    // and Length comparison.
                    var fontFile2 = descriptorFont[PdfNames.FontFile2] as PdfCosDictionary;
                    var fileFile2 = descriptorPath[PdfNames.FontFile2] as PdfCosDictionary;

                    if ((fontFile2 == null && fileFile2 != null) || (fontFile2 != null && fileFile2 == null))
                        return false;

                    if (fontFile2 != null && fileFile2 != null)
                    {
                        var lengthFont = fontFile2.SplitCommand(PdfNames.Length, -1);
                        var lengthPath = fileFile2.SplitCommand(PdfNames.Length, -1);

                        if (lengthFont != lengthPath)
                            return false;
                    }

                    var fontFile3 = descriptorFont[PdfNames.FontFile3] as PdfCosDictionary;
                    var fileFile3 = descriptorPath[PdfNames.FontFile3] as PdfCosDictionary;

                    if ((fontFile3 == null && fileFile3 != null) || (fontFile3 != null && fileFile3 == null))
                        return false;

                    if (fontFile3 != null && fileFile3 != null)
                    {
                        var lengthFont = fontFile3.SplitCommand(PdfNames.Length, -1);
                        var lengthPath = fileFile3.SplitCommand(PdfNames.Length, -1);

                        if (lengthFont != lengthPath)
                            return false;
                    }
                }
            }

            {
                // Widths arrays must both be absent, or have the same length and equal elements
                // read as numbers.
                var arrayFont = lastFont[PdfNames.Widths] as PdfCosArray;
                var arrayPath = lastPath[PdfNames.Widths] as PdfCosArray;   

                if ((arrayFont == null && arrayPath != null) || (arrayFont != null && arrayPath == null))
                    return false;

                if (arrayFont != null && arrayPath != null)
                {
                    if (arrayFont.Length != arrayPath.Length)
                        return false;

                    var length = arrayFont.Length;

                    for (int i = 0; i < length; ++i)
                    {
                        if (arrayFont.GetElementAsNumber(i) != arrayPath.GetElementAsNumber(i))
                            return false;
                    }
                }
            }

            {
                // W arrays are compared element by element, and each pair must have the same
                // object type. Nested arrays must match in length and numeric values, numbers must
                // be equal, and elements of any other type pass on the type check alone. For
                // example, [1 [500 600]] matches [1 [500 600]] but not [1 [500]].
                var arrayFont = lastFont[PdfNames.W] as PdfCosArray;
                var arrayPath = lastPath[PdfNames.W] as PdfCosArray;

                if ((arrayFont == null && arrayPath != null) || (arrayFont != null && arrayPath == null))
                    return false;

                if (arrayFont != null && arrayPath != null)
                {
                    if (arrayFont.Length != arrayPath.Length)
                        return false;

                    var length = arrayFont.Length;

                    for (int i = 0; i < length; ++i)
                    {
                        if (arrayFont[i].Type != arrayPath[i].Type)
                            return false;

                        if (arrayFont[i].Type == PdfCosObjectType.Array)
                        {
                            var afI3 = arrayFont[i] as PdfCosArray;
                            var apI3 = arrayPath[i] as PdfCosArray;

                            if (afI3.Length != apI3.Length)
                                return false;

                            for (int j = 0; j < afI3.Length; ++j)
                            {
                                if (afI3.GetElementAsNumber(j) != apI3.GetElementAsNumber(j))
                                    return false;
                            }
                        }
                        else if (arrayFont[i].Type == PdfCosObjectType.Number)
                        {
                            if (arrayFont.GetElementAsNumber(i) != arrayPath.GetElementAsNumber(i))
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Compares two encoding dictionaries. BaseEncoding must be the same non-empty string, so
        /// dictionaries without a BaseEncoding never match.
        /// </summary>
        private static bool OrderDockingPane(PdfCosDictionary lastFont, PdfCosDictionary lastPath)
        {
            var basefont = lastFont.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            var baseEinde = lastPath.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            if (basefont != baseEinde || (basefont == baseEinde && basefont == ""))
                return false;

            var differencesFont = lastFont[PdfNames.Differences] as PdfCosArray;
            var differencesPath = lastPath[PdfNames.Differences] as PdfCosArray;

            // && binds tighter than ||, so this reads as one Differences array being present
            // without the other.
            if (differencesFont == null && differencesPath != null || (differencesFont != null && differencesPath == null))
                return false;

            if (differencesFont != null && differencesPath != null)
            {
                if (differencesFont.Length != differencesPath.Length)
                    return false;

                for (var i = 0; i < differencesFont.Length; ++i)
                {
                    // Element order matters: the same entries in a different order fail.
                    if (!differencesFont[i].Equals(differencesPath[i]))
                        return false;
                }
            }

            return true;
        }

    }
}
