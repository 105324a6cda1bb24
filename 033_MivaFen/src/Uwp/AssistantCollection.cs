/*
 * Collects the font dictionaries used by a PDF document's pages, split by whether each font
 * carries an embedded font program. ConnectPlugin runs over every page and hands one shared result
 * set to Disable, which reads the page's Resources and starts a recursive scan. The scan takes
 * fonts from the Font entry, then descends into the Resources of each XObject. A visited set,
 * created fresh for each page, keeps shared or cyclic resource dictionaries from being scanned
 * twice.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    class AssistantCollection
    {
        #region Methods

        /// <summary>
        /// Returns a new set, which stays empty when both flags are false or the document has no
        /// pages.
        /// </summary>
        internal static HashSet<PdfCosDictionary> ConnectPlugin(PdfFixedDocument document, bool includeEmbedded, bool includeNotEmbedded)
        {
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();

            int pageIndex = 0;
            while (pageIndex < document.Pages.Count)
            {
                // Every page adds into the same set, so the set itself removes repeats across
                // pages.
                Disable(document.Pages[pageIndex], includeEmbedded, includeNotEmbedded, fonts);
                pageIndex++;
            }
            return fonts;
        }

        /// <summary>
        /// Adds into the caller's set and returns that same instance. A page with no Resources
        /// dictionary leaves the set unchanged.
        /// </summary>
        internal static HashSet<PdfCosDictionary> Disable(PdfPage page, bool includeEmbedded, bool includeNotEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                CollectResourceFonts(resources, includeEmbedded, includeNotEmbedded, fonts);
            }
            return fonts;
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNotEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            CollectResourceFonts(resources, includeEmbedded, includeNotEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNotEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visitedResources)
        {
            // Add returns false for a dictionary already seen on this page's scan, so an XObject
            // whose resources lead back to an earlier dictionary ends the recursion here.
            if (!visitedResources.Add(resources))
            {
                return;
            }

            PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;
            PdfCosDictionary xObjects;
            if (fontResources != null)
            {
                foreach (string fontKey in fontResources.Keys)
                {
                    PdfCosDictionary font = fontResources[fontKey] as PdfCosDictionary;
                    if (font != null)
                    {
						bool embedded = IsFontEmbedded(font);
						// Each flag admits one side. For example, an embedded font with
						// includeEmbedded false and includeNotEmbedded true is skipped, and with
						// both flags true every font dictionary is kept.
						if (!embedded & includeNotEmbedded)
						{
							fonts.Add(font);
                        }
                        if (embedded & includeEmbedded)
						{
							fonts.Add(font);
						}
                    }
                }
            }

            // Only XObject entries that are dictionaries with their own Resources are recursed
            // into, and they share the visited set.
            xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string xObjectKey in xObjects.Keys)
                {
                    PdfCosDictionary xObject = xObjects[xObjectKey] as PdfCosDictionary;
                    if (xObject != null)
                    {
                        PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                        if (xObjectResources != null)
                        {
                            CollectResourceFonts(xObjectResources, includeEmbedded, includeNotEmbedded, fonts, visitedResources);
                        }
                    }
                }
            }
        }

		private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            bool embedded = false;

            PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                // A composite font keeps its descriptor on a descendant font, and only the first
                // entry is checked.
                PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    font = descendantFonts[0] as PdfCosDictionary;
                    if (font != null)
                    {
                        descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            // A font with no descriptor found by either route counts as not embedded.
            if (descriptor != null)
            {
				bool hasFontFile;
				// Any one of FontFile, FontFile2 or FontFile3 marks the font as embedded.
				if (descriptor[PdfNames.FontFile] == null && descriptor[PdfNames.FontFile2] == null)
				{
					hasFontFile = descriptor[PdfNames.FontFile3] != null;
				}
				else
				{
					hasFontFile = true;
				}
				embedded = hasFontFile;
            }
            return embedded;
        }

        #endregion Methods
    }
}
