/*
 * Merges duplicate font objects in a PDF's resource dictionaries, so that entries describing the
 * same font point to one shared dictionary. Each QuoteSymbol overload gathers the page
 * dictionaries and passes each page's Resources to DeduplicateFonts, which walks the Font entries
 * and recurses into Form XObjects. One name-to-font map and one visited-form set are created per
 * call and shared across every page and form. The first font seen with a given BaseFont therefore
 * becomes the canonical object for the whole document. AreFontsEquivalent and
 * AreEncodingsEquivalent decide whether a later font may be replaced by that canonical one.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Holds no state of its own; all working state lives in the locals each QuoteSymbol call
    /// creates and passes down.
    /// </summary>
    internal class ContextLayout
    {
        /// <summary>
        /// Fixes duplicated logical objects that are physically different.
        /// The method finds logically equivalent fonts and simplifies resources dictionaries
        /// to have a single reference to the one logical object.
        /// </summary>
        internal static void QuoteSymbol(SymbolSettings document)
        {
            // Keyed by BaseFont name, it holds the first font met for each name, which later
            // equivalent fonts are redirected to.
            var fontsByName = new Dictionary<string, PdfCosDictionary>();
            // Records every XObject already examined, so a form shared by several pages, or
            // reachable from itself, is walked only once.
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            var pages = userDataAvailableAs(document);
            // Clearing first means the loop below reads only the entries present after
            // InsertAction(pages) runs, not any left from an earlier call.
            document.DetachReference.Clear();
            document.InsertAction(pages);
            for (var i = 0; i < document.DetachReference.Count; i++)
            {
                // An entry with no Resources, or with Resources of another type, yields null
                // through the as cast and is skipped.
                var resources = document.DetachReference[i][PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    DeduplicateFonts(resources, fontsByName, visitedForms);
                }
            }
        }

        /// <summary>
        /// Returns null when GenerateRegistry has no Pages entry or that entry is not a dictionary.
        /// </summary>
        private static PdfCosDictionary userDataAvailableAs(SymbolSettings document)
        {
            return document.GenerateRegistry[PdfNames.Pages] as PdfCosDictionary;
        }

        /// <summary>
        /// Runs the same pass for a PdfFixedDocument, reading each page's Resources straight from
        /// its CosDictionary.
        /// </summary>
        internal static void QuoteSymbol(PdfFixedDocument document)
        {
            var fontsByName = new Dictionary<string, PdfCosDictionary>();
            var visitedForms = new HashSet<PdfCosDictionaryContainer>();
            for (var i = 0; i < document.Pages.Count; i++)
            {
                var resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    DeduplicateFonts(resources, fontsByName, visitedForms);
                }
            }
        }

        /// <summary>
        /// Mutates the Font dictionaries in place. For example, if page 1 maps F1 to an Arial
        /// object A and page 2 maps F1 to an Arial object B, and A and B compare equivalent, then
        /// page 2's F1 entry afterwards refers to A.
        /// </summary>
        private static void DeduplicateFonts(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedForms)
        {
            var fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (var key in fonts.Keys)
                {
                    var font = fonts[key] as PdfCosDictionaryContainer;
                    if (font != null)
                    {
                        // A font lacking BaseFont reads as empty and is neither registered nor
                        // replaced.
                        var baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
                        if (baseFont != "")
                        {
                            // A same-named font that is not equivalent is left untouched and does
                            // not displace the registered one, so the first font seen stays
                            // canonical.
                            if (fontsByName.ContainsKey(baseFont))
                            {
                                if (AreFontsEquivalent(fontsByName[baseFont], font))
                                {
                                    fonts[key] = fontsByName[baseFont];
                                }
                            }
                            else
                            {
                                fontsByName[baseFont] = font;
                            }
                        }
                    }
                }
            }

            // search xobject font
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                foreach (var key in xObjects.Keys)
                {
                    var xObject = xObjects[key] as PdfCosDictionaryContainer;
                    if (xObject != null)
                    {
                        // Marking the form before recursing stops an endless descent when a form's
                        // resources lead back to the same form.
                        if (!visitedForms.Contains(xObject))
                        {
                            visitedForms.Add(xObject);
                            // Only Form XObjects are searched for nested resources; images and
                            // other subtypes are marked visited and skipped.
                            if (xObject.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
                            {
                                var formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
                                if (formResources != null)
                                {
                                    // Passes the same map and set, so fonts inside nested forms
                                    // are matched against fonts from pages and other forms.
                                    DeduplicateFonts(formResources, fontsByName, visitedForms);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the structure of two font dictionaries and returns false at the first mismatch.
        /// Embedded font programs are compared only through their Length entries, not their bytes.
        /// </summary>
        private static bool AreFontsEquivalent(PdfCosDictionary first, PdfCosDictionary second)
        {
            var subtype1 = first.GetKeyValueAsString(PdfNames.Subtype, "");
            var subtype2 = second.GetKeyValueAsString(PdfNames.Subtype, "");
            // An empty subtype on both sides counts as a mismatch, so fonts without a Subtype are
            // never merged.
            if (subtype1 != subtype2 || (subtype1 == subtype2 && subtype1 == "")) // different subtypes
            {
                return false;
            }

            var encodingName1 = first[PdfNames.Encoding] as PdfCosName;
            var encodingName2 = second[PdfNames.Encoding] as PdfCosName;
            // Name encodings must be equal, and a name on only one side fails.
            if (encodingName1 != null && encodingName2 != null)
            {
                if (!encodingName1.Equals(encodingName2))
                {
                    return false;
                }
            }
            else if (encodingName1 != null || encodingName2 != null)
            {
                return false;
            }

            // When both encodings are names, these casts both give null and this stage passes;
            // only dictionary encodings are compared further.
            var encoding1 = first[PdfNames.Encoding] as PdfCosDictionary;
            var encoding2 = second[PdfNames.Encoding] as PdfCosDictionary;
            if (encoding1 == null && encoding2 != null || encoding1 != null && encoding2 == null)
            {
                return false;
            }

            if (encoding1 != null && encoding2 != null)
            {
                if (!AreEncodingsEquivalent(encoding1, encoding2)) // different encodings
                {
                    return false;
                }
            }

            var descendants1 = first[PdfNames.DescendantFonts] as PdfCosArray;
            var descendants2 = second[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendants1 == null && descendants2 != null || descendants1 != null && descendants2 == null)
            {
                return false;
            }

            if (descendants1 != null && descendants2 != null)
            {
                // For composite fonts, the remaining checks run on the first descendant font
                // instead of the top-level dictionaries, so its descriptor and widths decide the
                // result.
                first = descendants1[0] as PdfCosDictionary;
                second = descendants2[0] as PdfCosDictionary;
            }

            var descriptor1 = first[PdfNames.FontDescriptor] as PdfCosDictionary;
            var descriptor2 = second[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor1 == null && descriptor2 != null || descriptor1 != null && descriptor2 == null)
            {
                return false;
            }

            if (descriptor1 != null && descriptor2 != null)
            {
                // FontFile, FontFile2 and FontFile3 are each checked the same way: the entry must
                // be present on both descriptors or on neither, and when present, the Length
                // values read through TestDockingPane must match.
                var fontFile1 = descriptor1[PdfNames.FontFile] as PdfCosDictionary;
                var fontFile2 = descriptor2[PdfNames.FontFile] as PdfCosDictionary;
                if (fontFile1 == null && fontFile2 != null || fontFile1 != null && fontFile2 == null)
                {
                    return false;
                }

                if (fontFile1 != null && fontFile2 != null)
                {
                    var length1 = fontFile1.TestDockingPane(PdfNames.Length, -1);
                    var length2 = fontFile2.TestDockingPane(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                var trueTypeFile1 = descriptor1[PdfNames.FontFile2] as PdfCosDictionary;
                var trueTypeFile2 = descriptor2[PdfNames.FontFile2] as PdfCosDictionary;
                if (trueTypeFile1 == null && trueTypeFile2 != null || trueTypeFile1 != null && trueTypeFile2 == null)
                {
                    return false;
                }

                if (trueTypeFile1 != null && trueTypeFile2 != null)
                {
                    var length1 = trueTypeFile1.TestDockingPane(PdfNames.Length, -1);
                    var length2 = trueTypeFile2.TestDockingPane(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }

                var otherFile1 = descriptor1[PdfNames.FontFile3] as PdfCosDictionary;
                var otherFile2 = descriptor2[PdfNames.FontFile3] as PdfCosDictionary;
                if (otherFile1 == null && otherFile2 != null || otherFile1 != null && otherFile2 == null)
                {
                    return false;
                }

                if (otherFile1 != null && otherFile2 != null)
                {
                    var length1 = otherFile1.TestDockingPane(PdfNames.Length, -1);
                    var length2 = otherFile2.TestDockingPane(PdfNames.Length, -1);
                    if (length1 != length2)
                    {
                        return false;
                    }
                }
            }

            // Widths must agree in count and in every number, position by position.
            var widths1 = first[PdfNames.Widths] as PdfCosArray;
            var widths2 = second[PdfNames.Widths] as PdfCosArray;
            if (widths1 == null && widths2 != null || widths1 != null && widths2 == null)
            {
                return false;
            }

            if (widths1 != null && widths2 != null)
            {
                if (widths1.Length != widths2.Length)
                {
                    return false;
                }

                for (int count = widths1.Length, i = 0; i < count; i++)
                {
                    if (widths1.GetElementAsNumber(i) != widths2.GetElementAsNumber(i))
                    {
                        return false;
                    }
                }
            }

            // Reaching here means every check that applied agreed; keys not examined, such as
            // FirstChar, do not affect the result.
            return true;
        }

        /// <summary>
        /// Dictionary encodings match only when BaseEncoding is equal and non-empty and the
        /// Differences arrays agree; an encoding dictionary without BaseEncoding never matches,
        /// even an identical one.
        /// </summary>
        private static bool AreEncodingsEquivalent(PdfCosDictionary first, PdfCosDictionary second)
        {
            var baseEncoding1 = first.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            var baseEncoding2 = second.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            if (baseEncoding1 != baseEncoding2 || (baseEncoding1 == baseEncoding2 && baseEncoding1 == "")) // different base encodings
            {
                return false;
            }

            var differences1 = first[PdfNames.Differences] as PdfCosArray;
            var differences2 = second[PdfNames.Differences] as PdfCosArray;
            if (differences1 == null && differences2 != null || differences1 != null && differences2 == null)
            {
                return false;
            }

            if (differences1 != null && differences2 != null)
            {
                if (differences1.Length != differences2.Length)
                {
                    return false;
                }

                for (var i = 0; i < differences1.Length; i++)
                {
                    // Elements are compared in order with Equals, so reordered but otherwise equal
                    // Differences arrays count as different.
                    if (!differences1[i].Equals(differences2[i]))
                    {
                        return false;
                    }
                }
            }

            // Reaching here means both Differences arrays are absent or equal entry by entry.
            return true;
        }
    }
}
