/*
 * Collects the font dictionaries that a PDF document's pages reference, keeping each one only if
 * its embedded or non-embedded state was asked for. SaveAddin passes one result set through
 * JoinDeployment for each page. JoinDeployment reads the page's Resources and recurses into the
 * Resources of its XObjects. A visited set, new for each page, makes sure each resource dictionary
 * is scanned only once. A font counts as embedded when its descriptor, or the descriptor of its
 * first descendant font, holds a font program.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class ServerHelper
    {
        internal static HashSet<PdfCosDictionary> SaveAddin(PdfFixedDocument document, bool includeEmbedded, bool includeNonEmbedded)
        {
            // One set is shared by all pages, so a font dictionary used on several pages is added
            // only once under the set's equality.
            HashSet<PdfCosDictionary> set = new HashSet<PdfCosDictionary>();
            for (int i = 0; i < document.Pages.Count; i++)
            {
                JoinDeployment(document.Pages[i], includeEmbedded, includeNonEmbedded, set);
            }
            return set;
        }

        internal static HashSet<PdfCosDictionary> JoinDeployment(PdfPage page, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            // A page whose Resources entry is missing or is not a dictionary adds nothing, and the
            // set is returned unchanged.
            PdfCosDictionary resources = page.CosDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources != null)
            {
                CollectResourceFonts(resources, includeEmbedded, includeNonEmbedded, fonts);
            }
            return fonts;
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts)
        {
            CollectResourceFonts(resources, includeEmbedded, includeNonEmbedded, fonts, new HashSet<PdfCosDictionary>());
        }

        private static void CollectResourceFonts(PdfCosDictionary resources, bool includeEmbedded, bool includeNonEmbedded, HashSet<PdfCosDictionary> fonts, HashSet<PdfCosDictionary> visited)
        {
            // Add returns false when the dictionary was seen before, which stops repeat scans and
            // cycles, such as a form whose Resources points back at an enclosing dictionary.
            if (!visited.Add(resources))
            {
                return;
            }

            PdfCosDictionary font = resources[PdfNames.Font] as PdfCosDictionary;
            if (font != null)
            {
                foreach (string name in font.Keys)
                {
                    PdfCosDictionary child = font[name] as PdfCosDictionary;
                    if (child != null)
                    {
                        bool isEmbedded = IsFontEmbedded(child);
                        // If both flags are false nothing is ever added; if both are true every
                        // font dictionary is added.
                        if (!isEmbedded && includeNonEmbedded)
                        {
                            fonts.Add(child);
                        }
                        if (isEmbedded && includeEmbedded)
                        {
                            fonts.Add(child);
                        }
                    }
                }
            }

            PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObject != null)
            {
                foreach (string name in xObject.Keys)
                {
                    PdfCosDictionary child = xObject[name] as PdfCosDictionary;
                    if (child != null)
                    {
                        // XObjects without their own Resources dictionary, such as images, are not
                        // descended into.
                        PdfCosDictionary childResources = child[PdfNames.Resources] as PdfCosDictionary;
                        if (childResources != null)
                        {
                            CollectResourceFonts(childResources, includeEmbedded, includeNonEmbedded, fonts, visited);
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
                // Composite fonts keep their descriptor on the descendant font, and only the first
                // array element is checked.
                PdfCosArray list = font[PdfNames.DescendantFonts] as PdfCosArray;
                if (list != null)
                {
                    font = list[0] as PdfCosDictionary;
                    if (font != null)
                    {
                        descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (descriptor != null)
            {
                // The FontFile, FontFile2 and FontFile3 keys hold the three kinds of font program.
                // A font with no descriptor at all stays non-embedded.
                embedded = descriptor[PdfNames.FontFile] != null || descriptor[PdfNames.FontFile2] != null || descriptor[PdfNames.FontFile3] != null;
            }
            return embedded;
        }
    }
}
