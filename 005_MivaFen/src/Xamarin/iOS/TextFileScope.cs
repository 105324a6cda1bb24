/*
 * Collects font dictionaries reachable from the resources of every page, choosing them by whether
 * they carry a font file. PrintTeltanex passes one result set through SplitClient for each page.
 * UncheckTemplate walks a resource dictionary's Font entries and then recurses into each XObject's
 * Resources, while AttachServer decides for each font whether a font file is present. activePath
 * selects fonts with a font file and filterInitialized those without, so both true collects every
 * font found and both false collects none.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
    internal class TextFileScope
    {
        public TextFileScope() { }

        internal static HashSet<PdfCosDictionary> PrintTeltanex(PdfFixedDocument sessionCount, bool activePath, bool filterInitialized)
        {
            HashSet<PdfCosDictionary> result = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < sessionCount.Pages.Count; i++)
            {
                // SplitClient adds into result and returns that same set, so result already holds
                // each page's fonts.
                HashSet<PdfCosDictionary> hashSet = TextFileScope.SplitClient(sessionCount.Pages[i], activePath, filterInitialized, result);
            }
            return result;
        }

        internal static HashSet<PdfCosDictionary> SplitClient(PdfPage sessionCount, bool activePath, bool filterInitialized, HashSet<PdfCosDictionary> parentQuery)
        {
            PdfCosDictionary resourceDictionary = sessionCount.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resourceDictionary != null)
            {
                TextFileScope.UncheckTemplate(resourceDictionary, activePath, filterInitialized, parentQuery);
            }
            return parentQuery;
        }

        private static void UncheckTemplate(PdfCosDictionary sessionCount, bool activePath, bool filterInitialized, HashSet<PdfCosDictionary> parentQuery)
        {
            // A new visited set is made on each call, so a resource dictionary shared by several
            // pages is walked again for each page. HashSet.Add keeps its fonts from being added
            // twice to parentQuery.
            TextFileScope.UncheckTemplate(sessionCount, activePath, filterInitialized, parentQuery, new HashSet<PdfCosDictionary>());
        }

        private static void UncheckTemplate(PdfCosDictionary sessionCount, bool activePath, bool filterInitialized, HashSet<PdfCosDictionary> parentQuery, HashSet<PdfCosDictionary> visited)
        {
            // visited ends the walk when an XObject's resources lead back to a dictionary already
            // seen, which would otherwise recurse without end.
            if (!visited.Add(sessionCount))
                return;
            PdfCosDictionary fontDictionary = sessionCount[PdfNames.Font] as PdfCosDictionary;
            if (fontDictionary != null)
            {
                foreach (string current in fontDictionary.Keys)
                {
                    PdfCosDictionary cosDictionary = fontDictionary[current] as PdfCosDictionary;
                    if (cosDictionary != null)
                    {
                        bool flag = TextFileScope.AttachServer(cosDictionary);
                        // For example, with activePath true and filterInitialized false, a font
                        // whose descriptor has FontFile2 is added and a font with no font file is
                        // not.
                        if (!flag & filterInitialized)
                        {
                            bool flag2 = parentQuery.Add(cosDictionary);
                        }
                        if (flag & activePath)
                        {
                            bool flag3 = parentQuery.Add(cosDictionary);
                        }
                    }
                }
            }
            PdfCosDictionary xObjectDictionary = sessionCount[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectDictionary != null)
            {
                foreach (string current2 in xObjectDictionary.Keys)
                {
                    // Only XObject entries that are dictionaries and have their own Resources
                    // dictionary are followed.
                    PdfCosDictionary cosDictionary2 = xObjectDictionary[current2] as PdfCosDictionary;
                    if (cosDictionary2 != null)
                    {
                        PdfCosDictionary cosDictionary3 = cosDictionary2[PdfNames.Resources] as PdfCosDictionary;
                        if (cosDictionary3 != null)
                        {
                            TextFileScope.UncheckTemplate(cosDictionary3, activePath, filterInitialized, parentQuery, visited);
                        }
                    }
                }
            }
        }

        private static bool AttachServer(PdfCosDictionary sessionCount)
        {
            bool result = false;
            PdfCosDictionary cosDictionary = sessionCount[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (cosDictionary == null)
            {
                // Without a direct FontDescriptor, the descriptor of the first DescendantFonts
                // entry is used instead.
                PdfCosArray cosArray = sessionCount[PdfNames.DescendantFonts] as PdfCosArray;
                if (cosArray != null)
                {
                    sessionCount = (cosArray[0] as PdfCosDictionary);
                    if (sessionCount != null)
                    {
                        cosDictionary = (sessionCount[PdfNames.FontDescriptor] as PdfCosDictionary);
                    }
                }
            }
            if (cosDictionary != null)
            {
                // Any one of FontFile, FontFile2 or FontFile3 counts as a font file. A font with
                // no descriptor found by either route returns false.
                result = (cosDictionary[PdfNames.FontFile] != null || cosDictionary[PdfNames.FontFile2] != null || cosDictionary[PdfNames.FontFile3] != null);
            }
            return result;
        }
    }
}
