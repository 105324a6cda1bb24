/*
 * Makes pages share font objects: the first font dictionary seen for each BaseFont name becomes
 * the shared one, and later font entries with that name that compare equal are rewritten to point
 * at it. Both entry points walk each page's Resources and, through MergeResourceFonts, the
 * Resources of form XObjects nested inside them. The name table and visited set live for one call
 * only. AreFontsEqual and AreEncodingsEqual compare structurally, and any part present on one side
 * only or mismatched keeps two fonts separate.
 */
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
    class ReferenceSettings
    {
        internal ReferenceSettings()
        {
        }

        /// <summary>
        /// EnableBitmap is cleared before FormatDatabase is given the Pages root, and the loop then
        /// reads that list, so earlier contents cannot repeat pages.
        /// </summary>
        internal static void PublishDevice(DriveQueue document)
        {
            Dictionary<string, PdfCosDictionary> ht1 = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> hashSet = new HashSet<PdfCosDictionaryContainer>();
            PdfCosDictionary rootPageCatalog = document.JoinDeployment[PdfNames.Pages] as PdfCosDictionary;
            document.EnableBitmap.Clear();
            document.FormatDatabase(rootPageCatalog);

            for (int i = 0; i < document.EnableBitmap.Count; i++)
            {
                PdfCosDictionary pageDict = document.EnableBitmap[i];

                PdfCosDictionary resources = pageDict[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResourceFonts(resources, ht1, hashSet);
                }
            }
        }

        /// <summary>
        /// Same merge over a PdfFixedDocument, taking each page's Resources from its COS
        /// dictionary; pages without a Resources dictionary are skipped.
        /// </summary>
        internal static void PublishDevice(PdfFixedDocument document)
        {
            Dictionary<string, PdfCosDictionary> ht1 = new Dictionary<string, PdfCosDictionary>();
            HashSet<PdfCosDictionaryContainer> hashSet = new HashSet<PdfCosDictionaryContainer>();

            for (int i = 0; i < document.Pages.Count; i++)
            {
                PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resources != null)
                {
                    MergeResourceFonts(resources, ht1, hashSet);
                }
            }
        }

        /// <summary>
        /// rootFontDict maps each BaseFont name to the first font dictionary found under it and is
        /// shared by all pages of the call; visitedXObjects is shared too, so each XObject is
        /// examined once per call.
        /// </summary>
        private static void MergeResourceFonts(PdfCosDictionary resourcesDict, Dictionary<string, PdfCosDictionary> rootFontDict, HashSet<PdfCosDictionaryContainer> visitedXObjects)
        {
            // Check for resource font.

            PdfCosDictionary fonts = resourcesDict[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                // fonts[fontKey] is reassigned inside this loop, which iterates over the key array
                // taken here.
                string[] fontKeys = fonts.Keys;
                foreach (string fontKey in fontKeys)
                {
                    PdfCosDictionaryContainer font = fonts[fontKey] as PdfCosDictionaryContainer;
                    if (font != null)
                    {
                        string baseFont = font.GetKeyValueAsString(PdfNames.BaseFont, "");
                        // Fonts without a BaseFont are neither shared nor used as the shared copy.
                        if (baseFont != "")
                        {
                            if (rootFontDict.ContainsKey(baseFont))
                            {
                                // A font whose name is known but whose content differs keeps its
                                // own object, and the first font stays the only shared one for
                                // that name, so a third font equal to this one is not merged with
                                // it either.
                                if (!AreFontsEqual(rootFontDict[baseFont], font))
                                {
                                    continue;
                                }

                                // Points this resource entry at the shared dictionary instead of
                                // its own font object.
                                fonts[fontKey] = (PdfCosObject)rootFontDict[baseFont];
                            }
                            else
                            {
                                // First font with this name becomes the shared one for later
                                // matches.
                                rootFontDict[baseFont] = (PdfCosDictionary)font;
                            }
                        }
                    }
                }
            }

            // Check for form within the resource.
            PdfCosDictionary xObjects = resourcesDict[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                string[] xobjectNames = xObjects.Keys;
                foreach (string xobjectName in xobjectNames)
                {
                    PdfCosDictionaryContainer xObject = xObjects[xobjectName] as PdfCosDictionaryContainer;
                    if (xObject != null)
                    {
                        // avoid linking more than once
                        if (visitedXObjects.Contains(xObject))
                        {
                            continue;
                        }
                        else
                        {
                            // Recorded before the subtype test, so non-form XObjects are recorded
                            // as well; the set also stops a form that contains itself from
                            // recursing forever.
                            visitedXObjects.Add(xObject);
                        }

                        // get the subtype
                        string subtype = xObject.GetKeyValueAsString(PdfNames.Subtype, "");
                        // Only this subtype has its own Resources to search, and its fonts go into
                        // the same name table as the pages' fonts.
                        if (subtype == TemplateToken.ListMethod(14555))
                        {
                            // form
							PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
							if (resources != null) 
							{
								MergeResourceFonts (resources, rootFontDict, visitedXObjects);
							}
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order: Subtype, Encoding as a name, Encoding as a dictionary, the first
        /// descendant font, the font file streams in the descriptor, and Widths. Any part present
        /// on one side only returns false.
        /// </summary>
        private static bool AreFontsEqual(PdfCosDictionary font1, PdfCosDictionary font2)
        {
            // check the subtype
            string n1 = font1.GetKeyValueAsString(PdfNames.Subtype, "");
            string n2 = font2.GetKeyValueAsString(PdfNames.Subtype, "");

            // Two fonts that both lack a Subtype are treated as different.
            if (n1 != n2
                || (n1 == n2 && n1 == ""))
            {
                return false;
            }

            // check the encoding
            PdfCosName enc1 = font1[PdfNames.Encoding] as PdfCosName;
            PdfCosName enc2 = font2[PdfNames.Encoding] as PdfCosName;

            // When Encoding is a dictionary, both names are null and this check passes, leaving
            // the dictionary test below to decide.
            if (enc1 != null && enc2 != null)
            {
                if (!enc1.Equals(enc2))
                {
                    return false;
                }
            }
            else if (enc1 != null || enc2 != null)
            {
                return false;
            }

            // check encoding dictionary, if it exists
            PdfCosDictionary encDict1 = font1[PdfNames.Encoding] as PdfCosDictionary;
            PdfCosDictionary encDict2 = font2[PdfNames.Encoding] as PdfCosDictionary;

            if ((encDict1 == null && encDict2 != null) ||
                (encDict1 != null && encDict2 == null))
            {
                return false;
            }

            if (encDict1 != null && encDict2 != null)
            {
                if (!AreEncodingsEqual(encDict1, encDict2))
                {
                    return false;
                }
            }

            // descendant fonts
            PdfCosArray descendantFonts1 = font1[PdfNames.DescendantFonts] as PdfCosArray;
            PdfCosArray descendantFonts2 = font2[PdfNames.DescendantFonts] as PdfCosArray;

            if ((descendantFonts1 == null && descendantFonts2 != null) ||
                (descendantFonts1 != null && descendantFonts2 == null))
            {
                return false;
            }

            // For composite fonts only the first descendant is compared, and font1 and font2 are
            // replaced by it, so the descriptor and Widths checks below apply to the descendant.
            if (descendantFonts1 != null && descendantFonts2 != null)
            {
                font1 = descendantFonts1[0] as PdfCosDictionary;
                font2 = descendantFonts2[0] as PdfCosDictionary;
            }

            // check font descriptor
            PdfCosDictionary dict1 = font1[PdfNames.FontDescriptor] as PdfCosDictionary;
            PdfCosDictionary dict2 = font2[PdfNames.FontDescriptor] as PdfCosDictionary;

            if ((dict1 == null && dict2 != null) ||
                (dict1 != null && dict2 == null))
            {
                return false;
            }

            if (dict1 != null && dict2 != null)
            {
                PdfCosDictionary fontFile1 = dict1[PdfNames.FontFile] as PdfCosDictionary;
                PdfCosDictionary fontFile2 = dict2[PdfNames.FontFile] as PdfCosDictionary;

                if ((fontFile1 == null && fontFile2 != null) ||
                    (fontFile1 != null && fontFile2 == null))
                {
                    return false;
                }

                if (fontFile1 != null && fontFile2 != null)
                {
                    // Only the declared Length of each font file stream is compared, not its
                    // bytes; Length defaults to -1, so two streams that both lack it match.
                    int i1 = fontFile1.SearchDatabase(PdfNames.Length, -1);
                    int i2 = fontFile2.SearchDatabase(PdfNames.Length, -1);

                    if (i1 != i2)
                    {
                        return false;
                    }
                }

                // FontFile2 and FontFile3 get the same presence and Length test.
                PdfCosDictionary fontFile21 = dict1[PdfNames.FontFile2] as PdfCosDictionary;
                PdfCosDictionary fontFile22 = dict2[PdfNames.FontFile2] as PdfCosDictionary;

                if ((fontFile21 == null && fontFile22 != null) ||
                    (fontFile21 != null && fontFile22 == null))
                {
                    return false;
                }

                if (fontFile21 != null && fontFile22 != null)
                {
                    int i1 = fontFile21.SearchDatabase(PdfNames.Length, -1);
                    int i2 = fontFile22.SearchDatabase(PdfNames.Length, -1);

                    if (i1 != i2)
                    {
                        return false;
                    }
                }

                PdfCosDictionary fontFile31 = dict1[PdfNames.FontFile3] as PdfCosDictionary;
                PdfCosDictionary fontFile32 = dict2[PdfNames.FontFile3] as PdfCosDictionary;

                if ((fontFile31 == null && fontFile32 != null) ||
                    (fontFile31 != null && fontFile32 == null))
                {
                    return false;
                }

                if (fontFile31 != null && fontFile32 != null)
                {
                    int i1 = fontFile31.SearchDatabase(PdfNames.Length, -1);
                    int i2 = fontFile32.SearchDatabase(PdfNames.Length, -1);

                    if (i1 != i2)
                    {
                        return false;
                    }
                }
            }

            // check widths
            PdfCosArray array1 = font1[PdfNames.Widths] as PdfCosArray;
            PdfCosArray array2 = font2[PdfNames.Widths] as PdfCosArray;

            if ((array1 == null && array2 != null) ||
                (array1 != null && array2 == null))
            {
                return false;
            }

            // Widths must have the same length and equal numbers at every index.
            if (array1 != null && array2 != null)
            {
                if (array1.Length != array2.Length)
                {
                    return false;
                }

                int count = array1.Length;
                for (int i = 0; i < count; i++)
                {
                    if (array1.GetElementAsNumber(i) != array2.GetElementAsNumber(i))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// BaseEncoding must match and be present, so encoding dictionaries that give only
        /// Differences never compare equal and their fonts stay separate.
        /// </summary>
        private static bool AreEncodingsEqual(PdfCosDictionary encoding1, PdfCosDictionary encoding2)
        {
            // check the base encoding
            string baseEncoding1 = encoding1.GetKeyValueAsString(PdfNames.BaseEncoding, "");
            string baseEncoding2 = encoding2.GetKeyValueAsString(PdfNames.BaseEncoding, "");

            if (baseEncoding1 != baseEncoding2
                || (baseEncoding1 == baseEncoding2 && baseEncoding1 == ""))
            {
                return false;
            }

            // check the differences
            PdfCosArray diff1 = encoding1[PdfNames.Differences] as PdfCosArray;
            PdfCosArray diff2 = encoding2[PdfNames.Differences] as PdfCosArray;

            if ((diff1 == null && diff2 != null) ||
                (diff1 != null && diff2 == null))
            {
                return false;
            }

            // Differences must match element by element in order, using each element's Equals.
            if (diff1 != null && diff2 != null)
            {
                if (diff1.Length != diff2.Length)
                {
                    return false;
                }

                for (int i = 0; i < diff1.Length; i++)
                {
                    if (!diff1[i].Equals(diff2[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
