/*
 * Deduplicates font resources across a PDF's pages. It walks each page's Resources and the
 * Resources of nested XObjects of one subtype; where a font entry has the same BaseFont as one
 * already seen and AreFontsEqual accepts it, the entry is pointed at the first-seen font
 * dictionary, so pages share one object. The two ConnectTemplate overloads differ only in how they
 * get the page list, and each starts a fresh BaseFont table and visited set, so sharing happens
 * only within one call. AreFontsEqual compares subtype, encoding, font program lengths and width
 * tables, and AreEncodingsEqual handles encoding dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Wpf
{
    internal class FunctionFactory
    {
        /// <summary>
        /// UncheckPane is cleared first, so the loop sees only what ToggleSelection puts into it
        /// after being given the Pages entry from JoinStore. Count is read on every pass.
        /// </summary>
        internal static void ConnectTemplate(ConfigEventArgs document)
        {
            // Maps a BaseFont name to the first font dictionary seen with it. The table is shared
            // across all pages and nested XObjects in this call, so a later page can reuse an
            // earlier page's font.
            Dictionary<string, PdfCosDictionary> dictionary = new Dictionary<string, PdfCosDictionary>();
            // Records XObjects already entered, so one shared by several pages is merged once and
            // an XObject reachable from its own resources cannot recurse forever.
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

        /// <summary>
        /// Same merge as the other overload, but the pages come straight from the Pages collection.
        /// </summary>
        internal static void ConnectTemplate(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> dictionary = new Dictionary<string, PdfCosDictionary>();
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

        /// <summary>
        /// Rewrites entries of one Resources dictionary in place. It then recurses, with the same
        /// fonts table and visited set, into XObjects whose Subtype equals
        /// MemoryInfo.BatchBuildMethod(14802).
        /// </summary>
        private static void MergeResources(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fonts, HashSet<PdfCosDictionaryContainer> visited)
        {
            PdfCosDictionary dictionary = resources[PdfNames.Font] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (string name in dictionary.Keys)
                {
                    // Only entries that are PdfCosDictionaryContainer objects take part; anything
                    // else is left untouched.
                    PdfCosDictionaryContainer header = dictionary[name] as PdfCosDictionaryContainer;
                    if (header != null)
                    {
                        string key = header.GetKeyValueAsString(PdfNames.BaseFont, "");
                        // A font without BaseFont has no key to match on and is skipped.
                        if (key != "")
                        {
                            // The first font per BaseFont wins and becomes the canonical object. A
                            // later font with that name that AreFontsEqual rejects stays as it is
                            // and is not recorded, so it never becomes the target for a third font
                            // with the same name.
                            if (fonts.ContainsKey(key))
                            {
                                if (AreFontsEqual(fonts[key], header))
                                {
                                    // Replaces only the value under this resource name; the
                                    // resource name itself is kept.
                                    dictionary[name] = fonts[key];
                                }
                            }
                            else
                            {
                                fonts[key] = header;
                            }
                        }
                    }
                }
            }
            PdfCosDictionary dictionary2 = resources[PdfNames.XObject] as PdfCosDictionary;
            if (dictionary2 != null)
            {
                foreach (string name in dictionary2.Keys)
                {
                    PdfCosDictionaryContainer header = dictionary2[name] as PdfCosDictionaryContainer;
                    // Marking before the subtype check means an XObject of any subtype is
                    // inspected only once per call.
                    if (header != null && !visited.Contains(header))
                    {
                        visited.Add(header);
                        if (header.GetKeyValueAsString(PdfNames.Subtype, "") == MemoryInfo.BatchBuildMethod(14802))
                        {
                            PdfCosDictionary dictionary3 = header[PdfNames.Resources] as PdfCosDictionary;
                            if (dictionary3 != null)
                            {
                                // Nested resources use the same fonts table, so a font inside an
                                // XObject can be replaced by one from a page and the other way
                                // round.
                                MergeResources(dictionary3, fonts, visited);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when every checked property matches; a property present in one font
        /// but not the other gives false.
        /// </summary>
        private static bool AreFontsEqual(PdfCosDictionary font1, PdfCosDictionary font2)
        {
            string keyValueAsString = font1.GetKeyValueAsString(PdfNames.Subtype, "");
            string strB = font2.GetKeyValueAsString(PdfNames.Subtype, "");
            // Equal empty subtypes count as a mismatch, so two fonts without a Subtype are never
            // merged: "" and "" returns false here.
            if ((keyValueAsString != strB) || ((keyValueAsString == strB) && (keyValueAsString == "")))
            {
                return false;
            }
            // Encoding may be a name or a dictionary. When both are names they must be Equal, and
            // a name on only one side is a mismatch.
            PdfCosName name = font1[PdfNames.Encoding] as PdfCosName;
            PdfCosName name2 = font2[PdfNames.Encoding] as PdfCosName;
            if ((name != null) && (name2 != null))
            {
                if (!name.Equals(name2))
                {
                    return false;
                }
            }
            else if ((name != null) || (name2 != null))
            {
                return false;
            }
            // Name-valued encodings yield null here on both sides and pass straight through; only
            // dictionaries reach AreEncodingsEqual.
            PdfCosDictionary dictionary = font1[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary dictionary2 = font2[PdfNames.Encoding] as PdfCosDictionary;
            if (((dictionary == null) && (dictionary2 != null)) || ((dictionary != null) && (dictionary2 == null)))
            {
                return false;
            }
            if ((dictionary != null) && (dictionary2 != null))
            {
                if (!AreEncodingsEqual(dictionary, dictionary2))
                {
                    return false;
                }
            }
            PdfCosArray array = font1[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray array2 = font2[PdfNames.DescendantFonts] as PdfCosArray;
            if (((array == null) && (array2 != null)) || ((array != null) && (array2 == null)))
            {
                return false;
            }
            // For composite fonts the remaining checks look at the first descendant instead, since
            // in PDF the FontDescriptor and W array live there. font1 and font2 are reassigned, so
            // everything below compares descendants.
            if ((array != null) && (array2 != null))
            {
                font1 = array[0] as PdfCosDictionary;
                font2 = array2[0] as PdfCosDictionary;
            }
            PdfCosDictionary dictionary3 = font1[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary dictionary4 = font2[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (((dictionary3 == null) && (dictionary4 != null)) || ((dictionary3 != null) && (dictionary4 == null)))
            {
                return false;
            }
            // Each of FontFile, FontFile2 and FontFile3 must be present on both sides or on
            // neither. Only the numbers AddQueue returns for their Length keys (with -1 as second
            // argument) are compared, not the stream bytes.
            if ((dictionary3 != null) && (dictionary4 != null))
            {
                PdfCosDictionary dictionary5 = dictionary3[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary dictionary6 = dictionary4[PdfNames.FontFile] as PdfCosDictionary;
                if (((dictionary5 == null) && (dictionary6 != null)) || ((dictionary5 != null) && (dictionary6 == null)))
                {
                    return false;
                }
                if ((dictionary5 != null) && (dictionary6 != null))
                {
                    int num = dictionary5.AddQueue(PdfNames.Length, -1);
                    int num2 = dictionary6.AddQueue(PdfNames.Length, -1);
                    if (num != num2)
                    {
                        return false;
                    }
                }
                PdfCosDictionary dictionary7 = dictionary3[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary dictionary8 = dictionary4[PdfNames.FontFile2] as PdfCosDictionary;
                if (((dictionary7 == null) && (dictionary8 != null)) || ((dictionary7 != null) && (dictionary8 == null)))
                {
                    return false;
                }
                if ((dictionary7 != null) && (dictionary8 != null))
                {
                    int num3 = dictionary7.AddQueue(PdfNames.Length, -1);
                    int num4 = dictionary8.AddQueue(PdfNames.Length, -1);
                    if (num3 != num4)
                    {
                        return false;
                    }
                }
                PdfCosDictionary dictionary9 = dictionary3[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary dictionary10 = dictionary4[PdfNames.FontFile3] as PdfCosDictionary;
                if (((dictionary9 == null) && (dictionary10 != null)) || ((dictionary9 != null) && (dictionary10 == null)))
                {
                    return false;
                }
                if ((dictionary9 != null) && (dictionary10 != null))
                {
                    int num5 = dictionary9.AddQueue(PdfNames.Length, -1);
                    int num6 = dictionary10.AddQueue(PdfNames.Length, -1);
                    if (num5 != num6)
                    {
                        return false;
                    }
                }
            }
            PdfCosArray array3 = font1[PdfNames.Widths] as PdfCosArray;
            PdfCosArray array4 = font2[PdfNames.Widths] as PdfCosArray;
            if (((array3 == null) && (array4 != null)) || ((array3 != null) && (array4 == null)))
            {
                return false;
            }
            // Widths must have an equal count and equal numeric values position by position; for
            // example, [500 600] against [500 610] returns false at index 1.
            if ((array3 != null) && (array4 != null))
            {
                if (array3.Length != array4.Length)
                {
                    return false;
                }
                int length = array3.Length;
                for (int i = 0; i < length; i++)
                {
                    if (array3.GetElementAsNumber(i) != array4.GetElementAsNumber(i))
                    {
                        return false;
                    }
                }
            }
            array3 = font1[PdfNames.W] as PdfCosArray;
            array4 = font2[PdfNames.W] as PdfCosArray;
            if (((array3 == null) && (array4 != null)) || ((array3 != null) && (array4 == null)))
            {
                return false;
            }
            // W mixes numbers and nested arrays, and the element types must match at each
            // position. Nested arrays are compared element by element as numbers, numbers are
            // compared directly, and elements of any other type pass once their types match. For
            // example, [1 [500 600]] against [1 [500 700]] passes index 0 and fails at inner index
            // 1.
            if ((array3 != null) && (array4 != null))
            {
                if (array3.Length != array4.Length)
                {
                    return false;
                }
                int num8 = array3.Length;
                for (int j = 0; j < num8; j++)
                {
                    if (array3[j].Type != array4[j].Type)
                    {
                        return false;
                    }
                    if (array3[j].Type == PdfCosObjectType.Array)
                    {
                        PdfCosArray array5 = array3[j] as PdfCosArray;
                        PdfCosArray array6 = array4[j] as PdfCosArray;
                        if (array5.Length != array6.Length)
                        {
                            return false;
                        }
                        for (int k = 0; k < array5.Length; k++)
                        {
                            if (array5.GetElementAsNumber(k) != array6.GetElementAsNumber(k))
                            {
                                return false;
                            }
                        }
                    }
                    else if (array3[j].Type == PdfCosObjectType.Number)
                    {
                        if (array3.GetElementAsNumber(j) != array4.GetElementAsNumber(j))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Requires a matching, non-empty BaseEncoding, so two encoding dictionaries that both lack
        /// BaseEncoding are treated as different.
        /// </summary>
        private static bool AreEncodingsEqual(PdfCosDictionary encoding1, PdfCosDictionary encoding2)
        {
            string keyValueAsString = encoding1.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string strB = encoding2.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            if ((keyValueAsString != strB) || ((keyValueAsString == strB) && (keyValueAsString == "")))
            {
                return false;
            }
            PdfCosArray array = encoding1[PdfNames.Differences] as PdfCosArray;
            PdfCosArray array2 = encoding2[PdfNames.Differences] as PdfCosArray;
            if (((array == null) && (array2 != null)) || ((array != null) && (array2 == null)))
            {
                return false;
            }
            // Differences arrays must have the same length and pairwise Equal elements; what Equal
            // compares is decided by the element objects themselves.
            if ((array != null) && (array2 != null))
            {
                if (array.Length != array2.Length)
                {
                    return false;
                }
                for (int i = 0; i < array.Length; i++)
                {
                    if (!array[i].Equals(array2[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
