/*
 * Collects the font dictionaries used by a document's pages, filtered by whether each font carries
 * an embedded font program. AttachEditor visits pages in index order and passes each to JoinLine.
 * JoinLine reads the page's Resources dictionary and starts a recursive walk in CollectFonts. That
 * walk takes fonts from the Font subdictionary and also descends into the Resources of every
 * XObject, so fonts used only inside form XObjects are found too. All calls add to one shared
 * result set, so a font reached from several places is held once, as far as set equality allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Signatures;
using MivaFen.Forms;
using MivaFen.Navigation;
using MivaFen.Tagging;

namespace MivaFen.Win {
    internal class BitmapResolver {

        public BitmapResolver() { }

        /// <summary>
        /// Returns a new set; with both flags false the pages are still walked but nothing is
        /// added.
        /// </summary>
        internal static HashSet<PdfCosDictionary> AttachEditor(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded) {
            HashSet<PdfCosDictionary> fonts = new HashSet<PdfCosDictionary>();
            int pageIndex = 0; while (pageIndex < document.Pages.Count) {
                JoinLine(document.Pages[pageIndex], includeEmbedded, includeNonEmbedded, fonts); pageIndex++;
            }
            return fonts;
        }

        /// <summary>
        /// Only the Resources entry stored directly on the page dictionary is read, so a page
        /// without one adds nothing. The passed set is filled in place and also returned.
        /// </summary>
        internal static HashSet<PdfCosDictionary> JoinLine(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts) {
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null) {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }
            return fonts;
        }

        /// <summary>
        /// Each call starts a fresh visited set, so repeat detection lasts for one walk while the
        /// font set persists across calls.
        /// </summary>
        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts) {
            CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visited) {
            // A resources dictionary already seen in this walk is skipped, which stops endless
            // recursion when XObject resources lead back to one already visited.
            if (!visited.Add(resources)) {
                return;
            }
            PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontResources != null) {
                foreach (string fontKey in fontResources.Keys) {
                    PdfCosDictionary font = fontResources[fontKey] as PdfCosDictionary;
                    if (font != null) {
                        // The two checks select by embedded state; for example, includeEmbedded
                        // true with includeNonEmbedded false keeps only fonts whose descriptor has
                        // a font file.
                        bool embedded = IsEmbedded(font);
                        if ((!embedded) && (includeNonEmbedded)) {
                            fonts.Add(font);
                        }
                        if ((embedded) && (includeEmbedded)) {
                            fonts.Add(font);
                        }

                    }
                }
            }

            {
                PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                if (xObjects != null) {
                    foreach (string xObjectKey in xObjects.Keys) {
                        PdfCosDictionary xObject = xObjects[xObjectKey] as PdfCosDictionary;
                        if (xObject != null) {
                            PdfCosDictionary xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (xObjectResources != null) {
                                CollectFonts(xObjectResources, includeEmbedded, includeNonEmbedded, fonts, visited);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Composite fonts keep their descriptor on the first DescendantFonts entry, so that entry
        /// is used when the font itself has none. Any of FontFile, FontFile2 or FontFile3 counts as
        /// embedded, and no descriptor gives false.
        /// </summary>
        private static bool IsEmbedded(PdfCosDictionary font) {
            bool embedded = false;
            PdfCosDictionary descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null) {
                PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null) {
                    font = descendantFonts[0] as PdfCosDictionary;
                    if (font != null) {
                        descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (descriptor != null) {
                embedded = (descriptor[PdfNames.FontFile] != null) || (descriptor[PdfNames.FontFile2] != null) || (descriptor[PdfNames.FontFile3] != null);
            }
            return embedded;
        }
    }
}
