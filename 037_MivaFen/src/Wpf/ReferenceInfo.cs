/*
 * Gathers the font dictionaries used by a document's pages, filtered by whether each font carries
 * embedded font data. ConnectTemplate walks every page through BatchBuildMethod. That method reads
 * the page's Resources, and CollectFonts then scans the Font entries and descends into the
 * resources of each XObject. All calls add to one HashSet, so a font used on many pages is kept
 * once under the set's equality.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ReferenceInfo
    {
        public ReferenceInfo()
        {
        }

        internal static HashSet<PdfCosDictionary> ConnectTemplate(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            // With both flags false, the filter in CollectFonts admits nothing, so the returned
            // set is empty.
            var fonts = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                BatchBuildMethod(document.Pages[i], includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        internal static HashSet<PdfCosDictionary> BatchBuildMethod(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            // Only the Resources entry in the page's own dictionary is read. A page without one
            // adds nothing.
            var resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }

            return fonts;
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            var fontsDictionary = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontsDictionary != null)
            {
                foreach (var fontName in fontsDictionary.Keys)
                {
                    var fontDictionary = fontsDictionary[fontName] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        // Each font is either embedded or not, so at most one of the two tests
                        // below can add it.
                        var isEmbeded = IsFontEmbedded(fontDictionary);

                        if (!isEmbeded && includeNonEmbedded)
                        {
                            fonts.Add(fontDictionary);
                        }

                        if (isEmbeded && includeEmbedded)
                        {
                            fonts.Add(fontDictionary);
                        }
                    }
                }
            }

            // Fonts used inside XObjects appear in their own Resources, not in the page's Font
            // dictionary, so each XObject's resources are searched as well.
            var xobjectDictioanry = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xobjectDictioanry != null)
            {
                foreach (var xobjectName in xobjectDictioanry.Keys)
                {
                    var xobjectDictionary = xobjectDictioanry[xobjectName] as PdfCosDictionary;
                    if (xobjectDictionary != null)
                    {
                        var dstXObjectResources = xobjectDictionary[PdfNames.Resources] as PdfCosDictionary;
                        if (dstXObjectResources != null)
                        {
                            // Nested resources go into the same set, so fonts at any depth end up
                            // in one result.
                            CollectFonts(dstXObjectResources, includeEmbedded, includeNonEmbedded, fonts);
                        }
                    }
                }
            }
        }

        private static bool IsFontEmbedded(PdfCosDictionary fontDictionary)
        {
            bool isEmbeded = false;

            var descriptorDictionary = (fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary);
            if (descriptorDictionary == null)
            {
                // A font without its own FontDescriptor is tested through the descriptor of the
                // first entry in DescendantFonts.
                var dstCidFont = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (dstCidFont != null)
                {
                    // Reassigning the parameter affects only this method, so the caller's font
                    // dictionary is still what gets added.
                    fontDictionary = (dstCidFont[0] as PdfCosDictionary);
                    if (fontDictionary != null)
                        descriptorDictionary = (fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary);
                }
            }

            if (descriptorDictionary != null)
            {
                // A font counts as embedded when its descriptor has FontFile, FontFile2 or
                // FontFile3. With no descriptor found, the result stays false.
                isEmbeded = descriptorDictionary[PdfNames.FontFile] != null
                            || descriptorDictionary[PdfNames.FontFile2] != null
                            || descriptorDictionary[PdfNames.FontFile3] != null;
            }

            return isEmbeded;
        }
    }
}
