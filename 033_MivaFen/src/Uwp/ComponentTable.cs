/*
 * Collects the font dictionaries used by a document's pages, filtered by whether each font has an
 * embedded font program. DisableNode walks every page and passes one shared HashSet to
 * ResolveControl, which starts at the page's /Resources. CollectFonts reads the /Font entries and
 * recurses into each XObject's /Resources, so fonts used only inside XObjects are found too.
 * Because all results go into one set, a font reached from several places is added once, as judged
 * by the dictionary's equality.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class ComponentTable
    {
        /// <summary>
        /// With both flags false the result is always empty; with both true, every font dictionary
        /// found is returned.
        /// </summary>
        internal static HashSet<Core.Cos.PdfCosDictionary> DisableNode(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            HashSet<Core.Cos.PdfCosDictionary> fonts = new HashSet<Core.Cos.PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                ResolveControl(document.Pages[i], includeEmbedded, includeNonEmbedded, fonts);
            }
            return fonts;
        }

        /// <summary>
        /// Adds to the caller's set and returns that same set, so it works for one page or across
        /// many. A page without /Resources adds nothing.
        /// </summary>
        internal static HashSet<Core.Cos.PdfCosDictionary> ResolveControl(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<Core.Cos.PdfCosDictionary> fonts)
        {
            Core.Cos.PdfCosDictionary resources = page.CosDictionary[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
            if (resources != null)
            {
                CollectFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }
            return fonts;
        }

        private static void CollectFonts(Core.Cos.PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<Core.Cos.PdfCosDictionary> fonts)
        {
            Core.Cos.PdfCosDictionary fontResources = resources[Core.PdfNames.Font] as Core.Cos.PdfCosDictionary;
            if (fontResources != null)
            {
                foreach (string fontKey in fontResources.Keys)
                {
                    // Entries that are not dictionaries are skipped.
                    Core.Cos.PdfCosDictionary font = fontResources[fontKey] as Core.Cos.PdfCosDictionary;
                    if (font != null)
                    {
                        bool embedded = IsFontEmbedded(font);
                        // The two checks depend on opposite values of embedded, so one visit adds
                        // a font at most once, whatever the flags.
                        if (!embedded & includeNonEmbedded)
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
            Core.Cos.PdfCosDictionary xObjects = resources[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (string xObjectKey in xObjects.Keys)
                {
                    Core.Cos.PdfCosDictionary xObject = xObjects[xObjectKey] as Core.Cos.PdfCosDictionary;
                    if (xObject != null)
                    {
                        Core.Cos.PdfCosDictionary xObjectResources = xObject[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                        if (xObjectResources != null)
                        {
                            // Recursion follows nested XObjects to any depth, searching each level
                            // with the same flags and the same set.
                            CollectFonts(xObjectResources, includeEmbedded, includeNonEmbedded, fonts);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A font counts as embedded when its descriptor has /FontFile, /FontFile2 or /FontFile3.
        /// If the font has no descriptor of its own, the first /DescendantFonts entry is checked
        /// instead. No descriptor at either level means the font is treated as not embedded.
        /// </summary>
        private static bool IsFontEmbedded(Core.Cos.PdfCosDictionary font)
        {
            bool embedded = false;
            Core.Cos.PdfCosDictionary descriptor = font[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;
            if (descriptor == null)
            {
                Core.Cos.PdfCosArray descendantFonts = font[Core.PdfNames.DescendantFonts] as Core.Cos.PdfCosArray;
                if (descendantFonts != null)
                {
                    font = descendantFonts[0] as Core.Cos.PdfCosDictionary;
                    if (font != null)
                    {
                        descriptor = font[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;
                    }
                }
            }
            if (descriptor != null)
            {
                bool hasFontFile;
                if (descriptor[Core.PdfNames.FontFile] == null && descriptor[Core.PdfNames.FontFile2] == null)
                {
                    hasFontFile = descriptor[Core.PdfNames.FontFile3] != null;
                }
                else
                {
                    hasFontFile = true;
                }
                embedded = hasFontFile;
            }
            return embedded;
        }
    }
}
