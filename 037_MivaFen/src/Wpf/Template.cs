/*
 * Collects the font dictionaries used by a PDF document's pages, optionally filtered by whether
 * each font has embedded font data. InsertAssistant passes one shared set to CopyFunction for
 * every page. CopyFunction reads the page's Resources dictionary and starts a recursive walk over
 * its fonts and over the resources of its XObjects. A font counts as embedded when its descriptor,
 * or its first descendant font's descriptor, has a font file entry.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class Template
    {
        #region Construction

        public Template()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The two flags pick which fonts are kept: with both false the returned set is always
        /// empty, and with both true every font found is returned.
        /// </summary>
        internal static HashSet<PdfCosDictionary> InsertAssistant(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < document.Pages.Count; ++i)
            {
                CopyFunction(document.Pages[i], includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        /// <summary>
        /// The given set is filled in place and returned as the same instance. A page without a
        /// Resources dictionary adds nothing.
        /// </summary>
        internal static HashSet<PdfCosDictionary> CopyFunction(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts)
        {
            // Each call gets a fresh visited set, so a resource dictionary shared by two pages is
            // walked again for the second page.
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, collectedFonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> collectedFonts, HashSet<PdfCosDictionary> visitedResources)
        {
            // HashSet.Add returns false for a dictionary already seen in this walk, which ends the
            // recursion when XObjects refer back to resources already visited.
            if (!visitedResources.Add(resources))
            {
                return;
            }

            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (string fontName in fonts.Keys)
                {
                    PdfCosDictionary font = fonts[fontName] as PdfCosDictionary;
                    if (font != null)
                    {
                        bool embedded = IsFontEmbedded(font);

                        // Embedded and non-embedded fonts are tested separately, so exactly one of
                        // the two flags decides whether a given font is added.
                        if (!embedded && includeNonEmbedded)
                        {
                            collectedFonts.Add(font);
                        }

                        if (embedded && includeEmbedded)
                        {
                            collectedFonts.Add(font);
                        }
                    }
                }
            }

            {
                // Fonts used inside XObjects live in each XObject's own Resources dictionary.
                // XObjects without one are skipped.
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    foreach (string objectName in xObjects.Keys)
                    {
                        PdfCosDictionary xObject = xObjects[objectName] as PdfCosDictionary;
                        if (xObject != null)
                        {
                            PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (xObjectResources != null)
                            {
                                CollectFonts(xObjectResources, includeEmbedded, includeNonEmbedded, collectedFonts, visitedResources);
                            }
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
                // With no direct descriptor, the descriptor of the first DescendantFonts entry is
                // used instead; any later entries are not checked.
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

            if (descriptor != null)
            {
                // Any one of the three font file keys being present is enough to count the font as
                // embedded.
                embedded = descriptor[PdfNames.FontFile] != null
                    || descriptor[PdfNames.FontFile2] != null
                    || descriptor[PdfNames.FontFile3] != null;
            }

            return embedded;
        }

        #endregion
    }
}
