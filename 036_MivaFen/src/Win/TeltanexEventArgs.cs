/*
 * Collects the font dictionaries used by a document's pages, filtered by whether each font is
 * embedded. CleanFunction walks the pages in order and passes one result set to each, so a font
 * shared by several pages is kept once. For each page, the page's Resources are searched first,
 * then the resources of its XObjects, recursively. A font counts as embedded when its descriptor,
 * or that of its first descendant font, has a font file entry.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class TeltanexEventArgs
    {
        public TeltanexEventArgs()
        { }

        internal static HashSet<PdfCosDictionary> CleanFunction(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            var result = new HashSet<PdfCosDictionary>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                GenerateActivity(document.Pages[i], includeEmbedded, includeNonEmbedded, result);
            }

            return result;
        }

        internal static HashSet<PdfCosDictionary> GenerateActivity(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result)
        {
            // Only the page dictionary's own Resources entry is read; a page without one adds
            // nothing. The same set is returned, so calls can be chained.
            var resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (resources != null)
            {
                HideConnection(resources, includeEmbedded, includeNonEmbedded, result);
            }

            return result;
        }

        /// <summary>
        /// Walks the font resources, then recurses into the resources of every XObject, so fonts
        /// used only inside form XObjects are found too. A resource dictionary that is reached
        /// again is walked only once.
        /// </summary>
        private static void HideConnection(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result)
        {
            // A fresh visited set is made for each page, so a resource dictionary shared by two
            // pages is walked once per page; the result set absorbs the repeated fonts.
            HideConnection(resources, includeEmbedded, includeNonEmbedded, result, new HashSet<PdfCosDictionary>());
        }

        private static void HideConnection(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> result, HashSet<PdfCosDictionary> visited)
        {
            // Add returns false for a dictionary already walked in this page's walk, which also
            // stops a loop when XObject resources lead back to an earlier dictionary.
            if (!visited.Add(resources))
            {
                return;
            }

            var fontDictionary = resources[PdfNames.Font] as PdfCosDictionary;

            if (fontDictionary != null)
            {
                foreach (var item in fontDictionary.Keys)
                {
                    // Font entries that are not dictionaries are skipped.
                    var font = fontDictionary[item] as PdfCosDictionary;

                    if (font != null)
                    {
                        var isEmbedded = CloseView(font);

                        // Each font is tested against both flags: with both true every font
                        // dictionary is added, with both false none is.
                        if (!isEmbedded && includeNonEmbedded)
                        {
                            result.Add(font);
                        }

                        if (isEmbedded && includeEmbedded)
                        {
                            result.Add(font);
                        }
                    }
                }
            }

            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                foreach (var item in xObjects.Keys)
                {
                    var xObject = xObjects[item] as PdfCosDictionary;

                    if (xObject != null)
                    {
                        // XObjects without a Resources dictionary add nothing and end that branch
                        // of the walk.
                        PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;

                        if (xObjectResources != null)
                        {
                            HideConnection(xObjectResources, includeEmbedded, includeNonEmbedded, result, visited);
                        }
                    }
                }
            }
        }

        private static bool CloseView(PdfCosDictionary font)
        {
            var isEmbedded = false;

            var descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

            // A font with no descriptor of its own, such as a Type0 font, is judged by the
            // descriptor of the first DescendantFonts entry; later descendants are not looked at.
            if (descriptor == null)
            {
                var descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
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
                // Any one of the three font file keys marks the font embedded; when no descriptor
                // is found at all, the font is reported as not embedded.
                isEmbedded = (descriptor[PdfNames.FontFile] != null || descriptor[PdfNames.FontFile2] != null || descriptor[PdfNames.FontFile3] != null) ? true : false;
            }

            return isEmbedded;
        }
    }
}
