/*
 * Collects the font dictionaries that a document's pages use, keeping only those whose embedded
 * state matches the two flags. BatchBuildTeltanex walks every page into one shared set.
 * CloneDirectory reads a page's Resources and passes it to CollectFonts, which scans the Font
 * entry and then follows each XObject's own Resources recursively. IsFontEmbedded decides the
 * filter for each font. A fresh visited set is made for each page, so resources shared by several
 * pages are scanned again, while the result set holds each font dictionary once.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class DomainOptions
    {
        internal static HashSet<PdfCosDictionary> BatchBuildTeltanex(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            // The set is shared across all pages; with both flags false nothing is ever added and
            // an empty set comes back.
            HashSet<PdfCosDictionary> fontsDicts = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                CloneDirectory(document.Pages[i], includeEmbedded, includeNonEmbedded, fontsDicts);
            }

            return fontsDicts;
        }

        internal static HashSet<PdfCosDictionary> CloneDirectory(
            PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontsDicts)
        {
            // A page without a Resources dictionary adds no fonts and is not an error.
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (null != resources)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fontsDicts);
            }

            return fontsDicts;
        }

        private static void CollectFonts(PdfCosDictionary resourcesDictionary, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontsDicts)
        {
            CollectFonts(resourcesDictionary, includeEmbedded, includeNonEmbedded, fontsDicts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resourcesDictionary, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontsDicts, HashSet<PdfCosDictionary> visitedResources)
        {
            // Add returns false for a resources dictionary already scanned for this page, which
            // stops endless recursion when XObject resources refer back to one another.
            if (!visitedResources.Add(resourcesDictionary))
            {
                return;
            }

            PdfCosDictionary fonts = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
            if (null != fonts)
            {
                foreach (string key in fonts.Keys)
                {
                    PdfCosDictionary font = fonts[key] as PdfCosDictionary;
                    if (null != font)
                    {
                        // Example: a font whose FontDescriptor holds FontFile2 is embedded, so it
                        // is added when includeEmbedded is true and skipped when only
                        // includeNonEmbedded is true.
                        bool isEmbedded = IsFontEmbedded(font);
                        if (!isEmbedded && includeNonEmbedded)
                        {
                            fontsDicts.Add(font);
                        }
                        if (isEmbedded && includeEmbedded)
                        {
                            fontsDicts.Add(font);
                        }
                    }
                }
            }

            PdfCosDictionary xobjects = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;
            if (null != xobjects)
            {
                foreach (string key in xobjects.Keys)
                {
                    PdfCosDictionary xobject = xobjects[key] as PdfCosDictionary;
                    if (null != xobject)
                    {
                        // XObjects without their own Resources dictionary add nothing and are not
                        // followed.
                        PdfCosDictionary resources = xobject[PdfNames.Resources] as PdfCosDictionary;
                        if (null != resources)
                        {
                            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fontsDicts, visitedResources);
                        }
                    }
                }
            }
        }

        private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            bool isEmbedded = false;

            PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (null == descriptor)
            {
                // Composite fonts keep their descriptor on the first DescendantFonts entry; if
                // that entry does not read as a dictionary, the font counts as not embedded.
                PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (null != descendantFonts)
                {
                    font = descendantFonts[0] as PdfCosDictionary;
                    if (null != font)
                    {
                        descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (null != descriptor)
            {
                // Any one of the three font file entries marks the font as embedded; a font with
                // no descriptor at all is reported as not embedded.
                isEmbedded = (null != descriptor[PdfNames.FontFile] ||
                    null != descriptor[PdfNames.FontFile2] || null != descriptor[PdfNames.FontFile3]);
            }

            return isEmbedded;
        }
    }
}
