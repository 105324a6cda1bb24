/*
 * Maps points and rectangles between PDF standard space (origin at the lower left of the page box)
 * and visual space (origin at the top left, after page rotation). The page box is the crop box
 * when present, else the media box. The same class also embeds OpenType font programs into
 * resource dictionaries, recursing through XObject resources. It merges two resource dictionaries
 * and resolves attributes inherited along the Parent chain of a page tree.
 */
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
    internal class PageCoordinateConverter
    {
        internal static PdfPoint StandardToVisual(PdfPoint point, PdfPage page)
        {
            var mediaBox = page.CropBox;
            if (mediaBox == null)
            {
                mediaBox = page.MediaBox;
            }

            // Works on a copy, because the five-argument overload overwrites the point it is
            // given.
            var pt = new PdfPoint(point.addressInstance, point.queryHeader);
            StandardToVisual(pt, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, page.Rotation);
            return pt;
        }

        /// <summary>
        /// Overwrites the point in place. Only rotations of 0, ±90, ±180 and ±270 match a case; any
        /// other value leaves x and y at 0, so the point becomes (0, 0).
        /// </summary>
        internal static void StandardToVisual(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0, y = 0;
            switch (rotation)
            {
                case -90:
                case 270:
                    // At 270 the axes swap: the distance from the box top becomes visual x, and
                    // the distance from the right edge becomes visual y.
                    x = ury - point.queryHeader;
                    y = urx - point.addressInstance;
                    break;
                case 180:
                case -180:
                    x = urx - point.addressInstance;
                    y = point.queryHeader - lly;
                    break;
                case -270:
                case 90:
                    // At 90, with box 0,0,612,792, standard (100, 700) becomes visual (700, 100).
                    x = point.queryHeader - lly;
                    y = point.addressInstance - llx;
                    break;
                case 0:
                    // Unrotated: with box 0,0,612,792, standard (100, 700) becomes visual (100,
                    // 92), because y is measured down from the box top.
                    x = point.addressInstance - llx;
                    y = ury - point.queryHeader;
                    break;
            }

            point.addressInstance = x;
            point.queryHeader = y;
        }

        /// <summary>
        /// Same box choice as StandardToVisual: crop box first, media box as fallback.
        /// </summary>
        internal static PdfPoint VisualToStandard(PdfPoint point, PdfPage page)
        {
            var mediaBox = page.CropBox;
            if (mediaBox == null)
            {
                mediaBox = page.MediaBox;
            }
            var llx = mediaBox.LLX;
            var lly = mediaBox.LLY;
            var urx = mediaBox.URX;
            var ury = mediaBox.URY;
            int rotation = page.Rotation;
            return VisualToStandard(point, llx, lly, urx, ury, rotation);
        }

        /// <summary>
        /// Returns a new point and leaves the input unchanged. Each case undoes the matching
        /// StandardToVisual case, so for the listed rotations a round trip returns the starting
        /// point. Any other rotation yields (0, 0).
        /// </summary>
        internal static PdfPoint VisualToStandard(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0, y = 0;
            switch (rotation)
            {
                case -90:
                case 270:
                    x = urx - point.Y;
                    y = ury - point.X;
                    break;
                case 180:
                case -180:
                    x = urx - point.X;
                    y = lly + point.Y;
                    break;
                case -270:
                case 90:
                    x = llx + point.Y;
                    y = lly + point.X;
                    break;
                case 0:
                    // Unrotated: visual (100, 92) in box 0,0,612,792 gives back standard (100,
                    // 700).
                    x = llx + point.X;
                    y = ury - point.Y;
                    break;
            }

            return new PdfPoint(x, y);
        }

        /// <summary>
        /// Rotation can swap which corner ends up top-left, so the origin is the smaller of each
        /// coordinate and the size is the absolute difference. At rotation 0, with box 0,0,612,792,
        /// LL (100,100) and UR (200,300) become visual (100,692) and (200,492), giving x 100, y
        /// 492, width 100 and height 200.
        /// </summary>
        internal static PdfVisualRectangle StandardRectangleToVisual(PdfStandardRectangle rectangle, PdfPage page)
        {
            var pt1 = StandardToVisual(rectangle.LL, page);
            var pt2 = StandardToVisual(rectangle.UR, page);
            var x = Math.Min(pt1.X, pt2.X);
            var y = Math.Min(pt1.Y, pt2.Y);
            var w = Math.Abs(pt2.X - pt1.X);
            var h = Math.Abs(pt2.Y - pt1.Y);

            return new PdfVisualRectangle(x, y, w, h);
        }

        /// <summary>
        /// Converts the visual top-left and bottom-right corners and passes them in that order,
        /// without sorting them into lower-left and upper-right.
        /// </summary>
        internal static PdfStandardRectangle VisualRectangleToStandard(PdfVisualRectangle rectangle, PdfPage page)
        {
            var pt1 = VisualToStandard(new PdfPoint(rectangle.Left, rectangle.Top), page);
            var pt2 = VisualToStandard(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            return new PdfStandardRectangle(pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        /// <summary>
        /// Embeds font programs for every font in a resource dictionary, then recurses into the
        /// resources of matching XObjects. processedResources records each dictionary visited, so a
        /// resource dictionary shared by several XObjects is processed only once, and a loop of
        /// references ends. fontHash is stored on each font it processes; a later call with the
        /// same hash skips those fonts.
        /// </summary>
        internal static void EmbedFonts(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> processedResources, int fontHash)
        {
            if (processedResources.ContainsKey(resources))
            {
                return;
            }

            // Marked before any recursion, so a nested XObject that refers back to this dictionary
            // returns at the check above.
            processedResources[resources] = resources;
            var fontsDict = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontsDict != null)
            {
                foreach (string fontName in fontsDict.Keys)
                {
                    var name = PdfNames.GetMatchingName(fontName);
                    var fontDict = fontsDict[name] as PdfCosDictionary;
                    if (fontDict != null)
                    {
                        // Only fonts carrying an attached FunctionSite object under this custom
                        // key are considered.
                        var pdfFont = fontDict[PdfCustomNames.currentCategory] as FunctionSite;
                        if (pdfFont != null)
                        {
                            PdfCosNumber fontHashNumberObject = fontDict[PdfCustomNames.urlHandle] as PdfCosNumber;

                            // The font is processed when it has no stored number or a different
                            // one; the same hash as before means nothing more is done for it.
                            if ((fontHashNumberObject == null) || (fontHashNumberObject.Value != fontHash))
                            {
                                var otfFont = pdfFont.SearchResource as MivaFen.Graphics.Fonts.Otf.OtfFont;

                                if (fontDict.AddDomain(FileCollection.DetachQueue(25465), "") == FileCollection.DetachQueue(25484))
                                {
                                    fontDict[FileCollection.DetachQueue(25507)] = otfFont.OrderStub();
                                }

                                // The font program stream is written only when CloseResource is
                                // set.
                                if (otfFont.CloseResource)
                                {
                                    var dataStreamToEmbed = new PdfBlockStream();
                                    // SortPage fills dataStreamToEmbed as a side output and
                                    // returns the font program; the side output becomes the CIDSet
                                    // stream below when it is non-empty.
                                    var fontStream = otfFont.SortPage(dataStreamToEmbed);

                                    var exportSubset = otfFont.QuoteImage;

                                    // When QuoteImage is false, the subset prefix is stripped from
                                    // every font name written: BaseFont here, the descendant's
                                    // BaseFont and the descriptor's FontName.
                                    if (exportSubset == false)
                                    {
                                        RemoveSubsetTag(fontDict, PdfNames.BaseFont);
                                    }

                                    var fontDescr = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;

                                    if (fontDescr == null)
                                    {
                                        // A font with no descriptor of its own is searched through
                                        // its first DescendantFonts entry, and the descendant's
                                        // descriptor is used.
                                        var array = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
                                        if (array != null)
                                        {
                                            var desc = array[0] as PdfCosDictionary;
                                            if (desc != null)
                                            {
                                                if (exportSubset == false)
                                                {
                                                    RemoveSubsetTag(desc, PdfNames.BaseFont);
                                                }

                                                fontDescr = desc[PdfNames.FontDescriptor] as PdfCosDictionary;
                                            }
                                        }
                                    }

                                    if (fontDescr != null)
                                    {
                                        if (exportSubset == false)
                                        {
                                            RemoveSubsetTag(fontDescr, PdfNames.FontName);
                                        }

                                        var otfStreamObject = new PdfCosStream();
                                        // Filter.BuildActivity is given the raw program, and the
                                        // stream is tagged FlateDecode. Length1 records the length
                                        // of fontStream itself.
                                        otfStreamObject.InternalStream = Filter.BuildActivity(fontStream);
                                        otfStreamObject[PdfNames.Filter] = PdfNames.FlateDecode;
                                        otfStreamObject[PdfNames.Length1] = new PdfCosNumber(fontStream.Length);

                                        fontDescr[PdfNames.FontFile2] = otfStreamObject;

                                        if (dataStreamToEmbed.Length > 0)
                                        {
                                            var cidSetObject = new PdfCosStream();
                                            cidSetObject.InternalStream = Filter.BuildActivity(dataStreamToEmbed);
                                            cidSetObject[PdfNames.Filter] = PdfNames.FlateDecode;
                                            fontDescr[PdfNames.CIDSet] = cidSetObject;
                                        }
                                    }

                                    // Records the hash under the key tested above. The record is
                                    // written even when no descriptor was found, so the font is
                                    // not retried with this hash.
                                    fontDict[PdfCustomNames.urlHandle] = new EditorSet(fontHash);
                                }
                            }
                        }
                    }
                }
            }

            var xObjectsDict = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectsDict != null)
            {
                var keys = xObjectsDict.Keys;
                PdfCosName name = null;
                for (int i = 0; i < keys.Length; i++)
                {
                    name = PdfNames.GetMatchingName(keys[i]);
                    var xObjectDict = xObjectsDict[name] as PdfCosDictionary;
                    if (xObjectDict != null)
                    {
                        // Only XObjects whose subtype string equals the compared value have their
                        // own Resources searched. They share processedResources and fontHash with
                        // this call.
                        var subType = xObjectDict.AddDomain(FileCollection.DetachQueue(439), "");
                        if (subType == FileCollection.DetachQueue(14871))
                        {
                            var resourcesDict = xObjectDict[PdfNames.Resources] as PdfCosDictionary;
                            if (resourcesDict != null)
                            {
                                EmbedFonts(resourcesDict, processedResources, fontHash);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the name with an empty default. If the delimiter is absent, the entry is left as
        /// it is. Otherwise everything up to and including the delimiter is replaced by a fixed
        /// prefix, and the result is stored back as a name.
        /// </summary>
        private static void RemoveSubsetTag(PdfCosDictionary dictionary, PdfCosName key)
        {
            var fontName = dictionary.GetKeyValueAsString(key, "");
            var delimiterIndex = fontName.IndexOf(FileCollection.DetachQueue(25528));
            if (delimiterIndex != -1)
            {
                fontName = FileCollection.DetachQueue(131) + fontName.Substring(delimiterIndex + 1);
                dictionary[key] = new PdfCosName(fontName);
            }
        }

        /// <summary>
        /// Builds a new dictionary holding seven resource categories from both inputs. The first
        /// dictionary is copied before the second and existing keys are never overwritten, so on a
        /// name clash the first input wins. Either input may be null.
        /// </summary>
        internal static PdfCosDictionary MergeResources(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
        {
            var result = new PdfCosDictionary();

            MergeResourceCategory(FileCollection.DetachQueue(25531), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(25542), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(25559), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(25580), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(15641), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(25597), result, firstResources);
            MergeResourceCategory(FileCollection.DetachQueue(1384), result, firstResources);

            MergeResourceCategory(FileCollection.DetachQueue(25531), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(25542), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(25559), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(25580), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(15641), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(25597), result, secondResources);
            MergeResourceCategory(FileCollection.DetachQueue(1384), result, secondResources);

            // The merged result always receives a fresh four-name array under its own key,
            // whatever the inputs held there.
            var procSetNameArray = new PdfCosArray();
            procSetNameArray.Add(new PdfCosName(FileCollection.DetachQueue(25620)));
            procSetNameArray.Add(new PdfCosName(FileCollection.DetachQueue(16870)));
            procSetNameArray.Add(new PdfCosName(FileCollection.DetachQueue(25629)));
            procSetNameArray.Add(new PdfCosName(FileCollection.DetachQueue(25644)));

            result[FileCollection.DetachQueue(25659)] = procSetNameArray;

            return result;
        }

        /// <summary>
        /// Copies the entries of one category from source into target, skipping keys target already
        /// has. If source holds F1 -&gt; A in target and F1 -&gt; B, F2 -&gt; C in source, target
        /// ends with F1 -&gt; A and F2 -&gt; C.
        /// </summary>
        private static void MergeResourceCategory(string category, PdfCosDictionary target, PdfCosDictionary source)
        {
            if (source == null || source[category] == null)
            {
                return;
            }

            var name = PdfNames.GetMatchingName(category);
            var dict2 = target[name] as PdfCosDictionary;
            // The category dictionary in target is created on first use. This happens even when
            // the source entry later turns out not to be a dictionary, leaving an empty category.
            if (dict2 == null)
            {
                dict2 = new PdfCosDictionary();
                target[category] = dict2;
            }

            source = source[name] as PdfCosDictionary;
            if (source != null)
            {
                foreach (var key in source.Keys)
                {
                    if (dict2[key] == null)
                    {
                        dict2[key] = source[key];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value from the dictionary itself or from the nearest ancestor reached
        /// through Parent that has it, or null when none does. A dictionary that lists itself as
        /// Parent stops the walk with null.
        /// </summary>
        internal static PdfCosObject GetInheritedAttribute(PdfCosDictionary dictionary, PdfCosName key)
        {
            PdfCosDictionary parentObject = null;
            var value = dictionary[key];
            if (value == null)
            {
                parentObject = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (parentObject != null)
                {
                    value = parentObject[key];
                    if (value != null)
                    {
                        break;
                    }

                    var next = parentObject[PdfNames.Parent] as PdfCosDictionary;
                    if (next == parentObject)
                    {
                        value = null;
                        break;
                    }

                    parentObject = next;
                }
            }
            return value;
        }

        /// <summary>
        /// Looks for an inherited CropBox first and falls back to an inherited MediaBox. Returns
        /// null when neither is an array.
        /// </summary>
        internal static PdfCosArray GetPageBox(PdfCosDictionary pageDictionary)
        {
            var boxObject = GetInheritedAttribute(pageDictionary, PdfNames.CropBox) as PdfCosArray;
            if (boxObject == null)
            {
                boxObject = GetInheritedAttribute(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
            }

            return boxObject;
        }
    }
}
