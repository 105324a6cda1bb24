/*
 * Gathers the font dictionaries used by a document's pages, filtered by whether each font carries
 * an embedded font program. PrintForm walks every page through ShowStub, which passes the page's
 * Resources dictionary to CollectFonts. CollectFonts records the matching fonts and recurses into
 * the Resources of each XObject. All calls add into one shared HashSet, so a font reached from
 * several pages or forms appears only once.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Collects the embedded and/or non-embedded fonts used by the pages of a document.
    /// </summary>
    internal class DomainDesigner
    {
        public DomainDesigner()
        { }

        /// <summary>
        /// Returns the fonts of all pages. A document with no pages, or both flags false, yields an
        /// empty set.
        /// </summary>
        internal static HashSet<PdfCosDictionary> PrintForm(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<PdfCosDictionary> fontSet = new HashSet<PdfCosDictionary>();

            int i = 0;
            while (i < document.Pages.Count)
            {
                // The set returned is the same fontSet instance, so there is nothing to merge.
                HashSet<PdfCosDictionary> result = ShowStub(document.Pages[i], includeEmbedded, includeNonEmbedded, fontSet);
                i++;
            }

            return fontSet;
        }
        /// <summary>
        /// Adds one page's fonts to fontSet and returns that same set. Only a Resources entry that
        /// is itself a dictionary is searched; without one the set is unchanged.
        /// </summary>
        internal static HashSet<PdfCosDictionary> ShowStub(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
        {
            PdfCosDictionary pageResources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (pageResources != null)
            {
                CollectFonts(pageResources, includeEmbedded, includeNonEmbedded, fontSet);
            }
            return fontSet;
        }
        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
        {
            // A fresh visited set is started on each call, so a resource dictionary shared by two
            // pages is searched once per page. fontSet still keeps one copy of each font.
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fontSet, new HashSet<PdfCosDictionary>());
        }
        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet, HashSet<PdfCosDictionary> visitedResources)
        {
            if (!visitedResources.Add(resources))
            {
                //resources already processed (shared or recursive reference)
                return;
            }

            //check for fonts in resources
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (string key in fonts.Keys)
                {
                    // Font entries that are not dictionaries are skipped.
                    PdfCosDictionary font = fonts[key] as PdfCosDictionary;
                    if (font != null)
                    {
                        // A font lands in the set only when its embedded state matches an enabled
                        // flag. For example, with includeEmbedded true and includeNonEmbedded
                        // false, a font whose descriptor has FontFile2 is kept and one with no
                        // font file is skipped.
                        bool isFontProgramEmbedded = IsFontEmbedded(font);

                        if (!isFontProgramEmbedded && includeNonEmbedded)
                        {
                            bool result = fontSet.Add(font);
                        }

                        if (isFontProgramEmbedded && includeEmbedded)
                        {
                            bool result = fontSet.Add(font);
                        }
                    }
                }
            }

            //check for xobject forms and images
            PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                foreach (string key in xobjects.Keys)
                {
                    PdfCosDictionary xobject = xobjects[key] as PdfCosDictionary;
                    if (xobject != null)
                    {
                        // Any XObject dictionary that has its own Resources dictionary leads to
                        // recursion; others are passed over. The shared visited set stops loops
                        // between forms that refer to each other.
                        PdfCosDictionary xobjectResources = xobject[PdfNames.Resources] as PdfCosDictionary;
                        if (xobjectResources != null)
                        {
                            CollectFonts(xobjectResources, includeEmbedded, includeNonEmbedded, fontSet, visitedResources);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Treats a font as embedded when its descriptor holds any of FontFile, FontFile2 or
        /// FontFile3.
        /// </summary>
        private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            bool result = false;
            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                // A font without its own FontDescriptor is checked through the first entry of
                // DescendantFonts instead.
                PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    font = descendantFonts[0] as PdfCosDictionary;
                    if (font != null)
                    {
                        fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            // With no descriptor at either level the font counts as not embedded, so it is
            // collected only when includeNonEmbedded is set.
            if (fontDescriptor != null)
            {
                result = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
            }

            return result;
        }
    }
}
