/*
 * Collects the font dictionaries used by a document's pages, keeping or skipping each font by
 * whether it carries embedded font data. OrderMemory passes one shared set through every page.
 * ViewDomain reads a page's resources. CollectFonts scans the font resources and then recurses
 * into the resources of each XObject, using a visited set so that a resource dictionary reached
 * twice is scanned once. IsFontEmbedded decides embedding from the font descriptor, falling back
 * to the first descendant font.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class BuilderManager
    {
        /// <summary>
        /// Internal class constructor.
        /// </summary>
        public BuilderManager()
        {
        }

        /// <summary>
        /// Returns one set for the whole document; the same set goes to every page, so a font
        /// shared by several pages appears once because HashSet drops duplicates.
        /// </summary>
        internal static HashSet<PdfCosDictionary> OrderMemory(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<PdfCosDictionary> sb = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                HashSet<PdfCosDictionary> pageFonts = ViewDomain(document.Pages[i], includeEmbedded, includeNonEmbedded, sb);
            }
            return sb;
        }

        /// <summary>
        /// Adds to fontSet and returns that same set rather than a new one; a page without a
        /// resources dictionary leaves it unchanged.
        /// </summary>
        internal static HashSet<PdfCosDictionary> ViewDomain(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
        {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fontSet);
            }

            return fontSet;
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet)
        {
            // Each top-level scan starts with a fresh visited set, so the repeat guard covers one
            // page's resource tree only.
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fontSet, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fontSet, HashSet<PdfCosDictionary> visitedResources)
        {
            // Add returns false when these resources were already scanned, which stops endless
            // recursion when an XObject's resources lead back to an ancestor's.
            if (!visitedResources.Add(resources))
            {
                return;
            }

            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;

            if (fonts != null)
            {
                foreach (string fontKey in fonts.Keys)
                {
                    PdfCosDictionary font = fonts[fontKey] as PdfCosDictionary;

                    if (font != null)
                    {
                        // A font is added only when its embedded state matches an enabled flag;
                        // with both flags false nothing is collected.
                        bool embedded = IsFontEmbedded(font);

                        if (!embedded && includeNonEmbedded)
                        {
                            bool exists;
                            exists = fontSet.Add(font);
                        }

                        if (embedded && includeEmbedded)
                        {
                            fontSet.Add(font);
                        }
                    }
                }
            }

            // Fonts used inside XObjects sit in the XObject's own resources, so those are scanned
            // with the same visited set.
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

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
                            CollectFonts(xObjectResources, includeEmbedded, includeNonEmbedded, fontSet, visitedResources);
                        }
                    }
                }
            }
        }

        private static bool IsFontEmbedded(PdfCosDictionary font)
        {
            bool embedded = false;

            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

            // Fonts without their own descriptor, such as composite fonts, are checked through the
            // descriptor of their first descendant font.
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
                // Any one of the three font file entries counts as embedded; when no descriptor is
                // found, the font is reported as not embedded.
                embedded = (fontDescriptor[PdfNames.FontFile] != null || fontDescriptor[PdfNames.FontFile2] != null || fontDescriptor[PdfNames.FontFile3] != null);
            }

            return embedded;
        }
    }
}
