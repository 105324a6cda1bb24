/*
 * Gathers the font dictionaries used by a PDF document's pages and keeps only the embedded fonts,
 * the non-embedded ones, or both, as the two flags ask. JoinTemplate sends every page into one
 * set, and LoadDrive passes a page's Resources dictionary to CollectFonts. CollectFonts reads the
 * Font entries and then recurses into the resources of XObjects. IsFontEmbedded decides which flag
 * applies to each font.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class PageSite
    {
        internal static HashSet<PdfCosDictionary> JoinTemplate(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            // The same set is passed to every page, so fonts from all pages end up in one result.
            var idToken = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
                LoadDrive(document.Pages[i], includeEmbedded, includeNonEmbedded, idToken);
            return idToken;
        }

        public PageSite()
        {
        }

        /// <summary>
        /// Fills the set it is given and returns that same set; a page without a Resources
        /// dictionary adds nothing.
        /// </summary>
        internal static HashSet<PdfCosDictionary> LoadDrive(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            var propCosDict = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (propCosDict != null)
                CollectFonts(propCosDict, includeEmbedded, includeNonEmbedded, fonts);

            return fonts;
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            // A new visited set is made on each call, so cycle tracking covers only one page's
            // resource tree.
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visitedResources)
        {
            // Add returns false for a dictionary already seen, which stops endless recursion when
            // XObject resources refer back to an earlier dictionary.
            if (!visitedResources.Add(resources))
                return;

            var pdfCosDictionary = resources[PdfNames.Font] as PdfCosDictionary;
            if (pdfCosDictionary != null)
            {
                foreach (var pdfName in pdfCosDictionary.Keys)
                {
                    var propCosDict = pdfCosDictionary[pdfName] as PdfCosDictionary;
                    if (propCosDict != null)
                    {
                        // Despite its name, the flag means the font is embedded. If both include
                        // flags are true, every font is kept; if both are false, none is.
                        var systemFontExist = IsFontEmbedded(propCosDict);

                        if (!systemFontExist && includeNonEmbedded)
                            fonts.Add(propCosDict);
                        if (systemFontExist && includeEmbedded)
                            fonts.Add(propCosDict);
                    }
                }
            }

            var cosDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
            if (cosDictionary != null)
            {
                foreach (var pdfName in cosDictionary.Keys)
                {
                    var propCosDict = cosDictionary[pdfName] as PdfCosDictionary;
                    if (propCosDict != null)
                    {
                        // Only XObjects that have their own Resources dictionary are followed; any
                        // others are skipped.
                        var cosDict = propCosDict[PdfNames.Resources] as PdfCosDictionary;
                        if (cosDict != null)
                        {
                            CollectFonts(cosDict, includeEmbedded, includeNonEmbedded, fonts, visitedResources);
                        }
                    }
                }
            }
        }

        private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            var systemFontExist = false;
            // If the font has no descriptor of its own, the code looks at the first entry of
            // DescendantFonts for one.
            var pdfCosDictionary = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
                var systemFont = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (systemFont != null)
                {
                    font = systemFont[0] as PdfCosDictionary;
                    if (font != null)
                        pdfCosDictionary = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            // The font counts as embedded when any of FontFile, FontFile2 or FontFile3 is present;
            // a font with no descriptor counts as not embedded.
            if (pdfCosDictionary != null)
                systemFontExist = pdfCosDictionary[PdfNames.FontFile] != null ||
                                  pdfCosDictionary[PdfNames.FontFile2] != null ||
                                  pdfCosDictionary[PdfNames.FontFile3] != null;
            return systemFontExist;
        }
    }
}
