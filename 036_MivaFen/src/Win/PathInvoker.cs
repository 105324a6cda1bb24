/*
 * Gathers the font dictionaries that a PDF document or a single page uses, keeping or dropping
 * each one by whether it carries an embedded font program. The document-level method walks every
 * page and passes one result set through the page-level method. That method looks up the page's
 * resources dictionary and walks it, descending into the resources of XObjects. A visited set,
 * fresh for each page, makes sure nested or cyclic resources are walked only once. A font counts
 * as embedded when its descriptor, or that of its first descendant font, has a font file entry.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class PathInvoker
    {
        #region Internal Methods

        /// <summary>
        /// With both flags false, nothing is ever added and the returned set is empty; otherwise it
        /// is the one set created here, filled page by page.
        /// </summary>
        internal static HashSet<PdfCosDictionary> AllocateTextFile(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();

            for (int pageIndex = 0; pageIndex < document.Pages.Count; pageIndex++)
            {
                // The same set goes in and comes back on every iteration, so a font used on
                // several pages is held once, as far as the set counts the dictionaries equal.
                fonts = RebuildEmulator(document.Pages[pageIndex], includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        /// <summary>
        /// Adds to the caller's set and returns that same set rather than a copy; a page with no
        /// resources dictionary returns it unchanged.
        /// </summary>
        internal static HashSet<PdfCosDictionary> RebuildEmulator(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        #endregion Internal Methods

        #region Private Methods

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            // A new visited set is made for each call, so the cycle check lasts for one page's
            // walk; resources shared by two pages are walked again, and the result set absorbs the
            // repeated fonts.
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visitedResources)
        {
            // Add returns false for a resources dictionary already walked in this pass, which
            // stops endless recursion when an XObject's resources lead back to one seen before.
            if (!visitedResources.Add(resources))
            {
                return;
            }

            PdfCosDictionary fontsDictionary = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontsDictionary != null)
            {
                foreach (string fontName in fontsDictionary.Keys)
                {
                    PdfCosDictionary font = fontsDictionary[fontName] as PdfCosDictionary;
                    if (font != null)
                    {
                        // Each font is tested once and kept when its embedding state matches the
                        // flag that asks for it; with both flags true every font dictionary is
                        // kept.
                        bool isEmbedded = IsEmbedded(font);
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
            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null)
                {
                    foreach (string xObjectName in xObjects.Keys)
                    {
                        // Entries that are not dictionaries are skipped, and an XObject without
                        // its own resources dictionary, such as a typical image, adds nothing.
                        PdfCosDictionary xObject = xObjects[xObjectName] as PdfCosDictionary;
                        if (xObject != null)
                        {
                            PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (xObjectResources != null)
                            {
                                // Passes the same visited set down, so the cycle check covers the
                                // whole nesting under this page.
                                CollectFonts(xObjectResources, includeEmbedded, includeNonEmbedded, fonts, visitedResources);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only checks that a font file key is present in the descriptor, not what its value holds;
        /// a font with no descriptor anywhere counts as not embedded.
        /// </summary>
        private static bool IsEmbedded(PdfCosDictionary font)
        {
            bool isEmbedded = false;

            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                // A composite font keeps its descriptor on the descendant font; only the first
                // element of the array is examined.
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
                isEmbedded = fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null;
            }

            return isEmbedded;
        }

        #endregion Private Methods
    }
}
