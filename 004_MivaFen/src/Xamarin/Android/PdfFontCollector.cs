/*
 * Gathers the font dictionaries used across a PDF document's pages, filtered by whether each
 * font's program is embedded. GetDocumentFonts passes every page, together with one shared result
 * set, to GetPageFonts. GetPageFonts reads the page's Resources dictionary, collects its Font
 * entries, then recurses into the Resources of each XObject. A visited set stops the walk from
 * entering the same resources dictionary twice. IsFontEmbedded decides the filter from the font
 * descriptor.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
	internal class PdfFontCollector
	{
		public PdfFontCollector()
		{
		}

        /// <summary>
        /// All pages add to the same set, so the result holds fonts found on any page.
        /// </summary>
        internal static HashSet<PdfCosDictionary> GetDocumentFonts(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                GetPageFonts(document.Pages[i], includeEmbedded, includeNonEmbedded, fonts);
            }
            return fonts;
        }

        /// <summary>
        /// The caller's set is filled and also returned; a page without a Resources dictionary
        /// leaves it unchanged.
        /// </summary>
        internal static HashSet<PdfCosDictionary> GetPageFonts(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                CollectResourceFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            // Each page starts with a fresh visited set, so resources shared by two pages are
            // walked once per page.
            CollectResourceFonts(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visitedResources)
        {
            PdfCosDictionary fontResources;
            PdfCosDictionary xObjects;

            // Add returns false for a resources dictionary already seen, which ends loops where
            // XObject resources lead back to an ancestor.
            if (!visitedResources.Add(resources))
            {
                return;
            }

            fontResources = resources[PdfNames.Font] as PdfCosDictionary;

            if (fontResources != null)
            {
                string[] fontKeys = fontResources.Keys;

                foreach (string key in fontKeys)
                {
                    PdfCosDictionary font = fontResources[key] as PdfCosDictionary;

                    if (font != null)
                    {
                        // If both flags are false nothing is added; if both are true every font
                        // dictionary in the entry is added.
                        bool isEmbedded = IsFontEmbedded(font);

                        if (!isEmbedded && includeNonEmbedded)
                        {
                            fonts.Add(font);
                        }

                        if (isEmbedded && includeEmbedded)
                        {
                            fonts.Add(font);
                        }
                    }
                }
            }

            xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                string[] xObjectKeys = xObjects.Keys;

                foreach (string key in xObjectKeys)
                {
                    PdfCosDictionary xObject = xObjects[key] as PdfCosDictionary;

                    if (xObject != null)
                    {
                        // Only XObjects carrying their own Resources dictionary are descended
                        // into; others contribute no fonts.
                        PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;

                        if (xObjectResources != null)
                        {
                            CollectResourceFonts(xObjectResources, includeEmbedded, includeNonEmbedded, fonts, visitedResources);
                        }
                    }
                }
            }
        }

        private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            bool isEmbedded = false;
            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

            // Without a descriptor on the font itself, the descriptor is taken from the first
            // entry of its DescendantFonts array.
            if (fontDescriptor == null)
            {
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

            if (fontDescriptor != null)
            {
                // Any one of FontFile, FontFile2 or FontFile3 marks the font as embedded; a font
                // whose descriptor cannot be found counts as not embedded.
                isEmbedded = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
            }

            return isEmbedded;
        }
    }
}
