/*
 * Converts points and rectangles between a page's stored coordinates and a visual frame measured
 * from the top-left of the crop box (or the media box when no crop box is set), taking the page
 * rotation into account, and prepares page resources for output. CheckPath walks a resource
 * dictionary and the resources of nested XObjects. It replaces the embedded font program of each
 * font carrying a custom font object, then stamps that font with the page index so a later call
 * for the same page skips it. RemoveFunction merges two resource dictionaries category by
 * category. FindFunction and ExtractOutline look up a page box through the Parent chain.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Holds only static helpers and no state; every method works on the points, pages or
    /// dictionaries passed in.
    /// </summary>
    internal class DirectorySerializer
    {

        /// <summary>
        /// Maps a point from page coordinates to the visual frame without modifying the input: its
        /// activeMessage and nextReason are copied into a new PdfPoint, which the overload below
        /// rewrites in place.
        /// </summary>
        internal static PdfPoint CleanFunction(PdfPoint standardPoint, PdfPage page)
        {
            PdfStandardRectangle cropBox = page.CropBox;

            // A page without a crop box falls back to its media box, so every conversion has a
            // reference rectangle.
            if (cropBox == null)
            {
                cropBox = page.MediaBox;
            }

            PdfPoint point = new PdfPoint(standardPoint.activeMessage, standardPoint.nextReason);

            CleanFunction(point, cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);

            return point;
        }

        /// <summary>
        /// Rewrites the point in place. Rotation 0 measures from the box's left edge and down from
        /// its top, and the other cases swap or mirror the axes. For a 0-rotation box
        /// (0,0,612,792), activeMessage 100 and nextReason 700 become 100 and 92. A rotation
        /// outside the listed values leaves both coordinates at zero.
        /// </summary>
        internal static void CleanFunction(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double xval = 0;
            double yval = 0;

            switch (rotation)
            {
                case 0:
                    {
                        xval = point.activeMessage - llx;
                        yval = ury - point.nextReason;
                        break;
                    }
                // A quarter turn is accepted in both signed forms, so 90 and -270 share a case.
                // The distance from lly becomes the first coordinate and the distance from llx the
                // second.
                case 90:
                case -270:
                    {
                        xval = point.nextReason - lly;
                        yval = point.activeMessage - llx;
                        break;
                    }
                case 180:
                case -180:
                    {
                        xval = urx - point.activeMessage;
                        yval = point.nextReason - lly;
                        break;
                    }
                case 270:
                case -90:
                    {
                        xval = ury - point.nextReason;
                        yval = urx - point.activeMessage;
                        break;
                    }
            }

            // Both results are computed before either field is written, because the 90 and 270
            // cases read the original values of both fields.
            point.activeMessage = xval;
            point.nextReason = yval;
        }
        /// <summary>
        /// Inverse direction of CleanFunction: from the visual frame back to page coordinates,
        /// using the same crop-box fallback.
        /// </summary>
        internal static PdfPoint GenerateActivity(PdfPoint visualPoint, PdfPage page)
        {
            PdfStandardRectangle cropBox = page.CropBox;

            if (cropBox == null)
            {
                cropBox = page.MediaBox;
            }

            double llx = cropBox.LLX;
            double lly = cropBox.LLY;
            double urx = cropBox.URX;
            double ury = cropBox.URY;

            int rotation = page.Rotation;
            return GenerateActivity(visualPoint, llx, lly, urx, ury, rotation);
        }
        /// <summary>
        /// Returns a new point and leaves visualPoint untouched. With rotation 0 and box
        /// (0,0,612,792), a visual point at 100 and 92 gives 100 and 700, undoing the CleanFunction
        /// example. Unlisted rotations give a point at zero, zero.
        /// </summary>
        internal static PdfPoint GenerateActivity(PdfPoint visualPoint, double llx, double lly, double urx, double ury, int rotation)
        {
            double xval = 0;
            double yval = 0;

            switch (rotation)
            {
                case 0:
                    {
                        xval = llx + visualPoint.X;
                        yval = ury - visualPoint.Y;
                        break;
                    }
                case 90:
                case -270:
                    {
                        xval = llx + visualPoint.Y;
                        yval = lly + visualPoint.X;
                        break;
                    }
                case 180:
                case -180:
                    {
                        xval = urx - visualPoint.X;
                        yval = lly + visualPoint.Y;
                        break;
                    }
                case 270:
                case -90:
                    {
                        xval = urx - visualPoint.Y;
                        yval = ury - visualPoint.X;
                        break;
                    }
            }

            return new PdfPoint(xval, yval);
        }
        /// <summary>
        /// Converts both stored corners, then rebuilds the rectangle from their minimum coordinates
        /// and absolute differences, since rotation can make either corner the upper left in the
        /// visual frame. For rotation 0 and box (0,0,612,792), corners at vertical 100 and 150 map
        /// to 692 and 642, giving top 642 and height 50.
        /// </summary>
        internal static PdfVisualRectangle HideConnection(PdfStandardRectangle rectangle, PdfPage page)
        {

            PdfPoint ll = CleanFunction(rectangle.LL, page);
            PdfPoint ur = CleanFunction(rectangle.UR, page);


            double left = Math.Min(ll.X, ur.X);
            double top = Math.Min(ll.Y, ur.Y);

            double width = Math.Abs(ur.X - ll.X);
            double height = Math.Abs(ur.Y - ll.Y);

            return new PdfVisualRectangle(left, top, width, height);
        }

        /// <summary>
        /// Converts the top-left and bottom-right visual corners back to page coordinates. Unlike
        /// HideConnection it applies no Min or Abs step; the converted corners are passed in the
        /// order they were computed.
        /// </summary>
        internal static PdfStandardRectangle CloseView(PdfVisualRectangle rectangle, PdfPage page)
        {
            PdfPoint ll = GenerateActivity(new PdfPoint(rectangle.Left, rectangle.Top), page);
            PdfPoint ur = GenerateActivity(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);

            return new PdfStandardRectangle(ll.X, ll.Y, ur.X, ur.Y);
        }
        /// <summary>
        /// Walks a resource dictionary and, recursively, the resources of its XObjects. visited is
        /// keyed by dictionary and shared across the whole walk, so a resources dictionary reached
        /// twice, including through a cycle, is processed once. A font already stamped with the
        /// same pageIndex is skipped, while a different index gets it rebuilt again.
        /// </summary>
        internal static void CheckPath(PdfCosDictionary resourcesDict, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int pageIndex)
        {

            // avoid circular references
            if (visited.ContainsKey(resourcesDict))
                return;

            // Marked before any descent so that a nested XObject pointing back to this dictionary
            // stops at the check above.
            visited[resourcesDict] = resourcesDict;

            PdfCosDictionary resourceFontDict = resourcesDict[PdfNames.Font] as PdfCosDictionary;
            if (resourceFontDict != null)
            {
                foreach (string name in resourceFontDict.Keys)
                {
                    // Keys come back as strings and are turned into name objects for the lookup.
                    PdfCosName key = PdfNames.GetMatchingName(name);
                    PdfCosDictionary pdfFont = resourceFontDict[key] as PdfCosDictionary;

                    if (pdfFont != null)
                    {
                        // Only fonts carrying a BookmarkEventArgs under this custom entry are
                        // touched; other font dictionaries are left as they are.
                        BookmarkEventArgs dictFont = pdfFont[PdfCustomNames.activeLock] as BookmarkEventArgs;

                        if (dictFont != null)
                        {
                            // skip this font if this font was already processed:

                            PdfCosNumber pageIndexRef = pdfFont[PdfCustomNames.caption] as PdfCosNumber;

                            if (pageIndexRef != null)
                            {
                                if (pageIndexRef.Value == pageIndex)
                                    continue;
                            }

                            OtfFont otfFont = dictFont.QuoteDeployment as OtfFont;

                            // When a string entry of the font dictionary equals a given value,
                            // another entry is set from otfFont.FormatAddin(). A missing entry is
                            // read as an empty string for the comparison.
                            if (pdfFont.ReduceControl(ImageEditor.HideConnection(26303), "") == ImageEditor.HideConnection(26322))
                            {
                                pdfFont[ImageEditor.HideConnection(26345)] = otfFont.FormatAddin();
                            }

                            // Font data is rebuilt only when ListMethod is set; otherwise the font
                            // is not stamped with pageIndex either, so it is looked at again on
                            // every call.
                            if (otfFont.ListMethod)
                            {
                                PdfBlockStream newCIDSet = new PdfBlockStream();

                                // SearchAssistant returns the new font program and may write into
                                // newCIDSet; the length of newCIDSet decides below whether a
                                // CIDSet stream is attached.
                                PdfBlockStream newFontBlockStream = otfFont.SearchAssistant(newCIDSet);

                                // When LoadImage is false, the BaseFont and FontName entries met
                                // along the way are rewritten by GeneratePane.
                                bool embedBaseFonts = otfFont.LoadImage;

                                if (embedBaseFonts == false)
                                {
                                    GeneratePane(pdfFont, PdfNames.BaseFont);
                                }

                                // A font without its own descriptor is looked up through the first
                                // element of DescendantFonts, which is also where that
                                // descendant's BaseFont gets rewritten.
                                PdfCosDictionary fontDescriptor = pdfFont[PdfNames.FontDescriptor] as PdfCosDictionary;

                                if (fontDescriptor == null)
                                {
                                    PdfCosArray descendantFontsArray = pdfFont[PdfNames.DescendantFonts] as PdfCosArray;

                                    if (descendantFontsArray != null)
                                    {
                                        PdfCosDictionary descendantFont = descendantFontsArray[0] as PdfCosDictionary;

                                        if (descendantFont != null)
                                        {
                                            if (embedBaseFonts == false)
                                            {
                                                GeneratePane(descendantFont, PdfNames.BaseFont);
                                            }

                                            fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (fontDescriptor != null)
                                {
                                    if (embedBaseFonts == false)
                                    {
                                        GeneratePane(fontDescriptor, PdfNames.FontName);
                                    }

                                    // The new stream replaces any existing FontFile2 in the
                                    // descriptor. It is marked FlateDecode, and Length1 is set
                                    // from newFontBlockStream's length, not from the filtered
                                    // stream.
                                    PdfCosStream fontFile2 = new PdfCosStream();

                                    fontFile2.InternalStream = Filter.ConnectToolbox(newFontBlockStream);

                                    fontFile2[PdfNames.Filter] = PdfNames.FlateDecode;

                                    fontFile2[PdfNames.Length1] = new PdfCosNumber(newFontBlockStream.Length);

                                    fontDescriptor[PdfNames.FontFile2] = fontFile2;

                                    // A CIDSet is written only when newCIDSet received data;
                                    // otherwise any existing CIDSet entry is left in place.
                                    if (newCIDSet.Length > 0)
                                    {
                                        PdfCosStream cidSet = new PdfCosStream();

                                        cidSet.InternalStream = Filter.ConnectToolbox(newCIDSet);

                                        cidSet[PdfNames.Filter] = PdfNames.FlateDecode;

                                        fontDescriptor[PdfNames.CIDSet] = cidSet;
                                    }
                                }
                                // The stamp is written even when no descriptor was found, so the
                                // font is skipped on the next call for this page.
                                pdfFont[PdfCustomNames.caption] = new TreeNodeManager(pageIndex);
                            }
                        }
                    }
                }
            }

            {
                // Second pass: descend into XObjects whose entry matches a given value and that
                // have their own Resources, sharing visited and pageIndex.
                PdfCosDictionary resourceXObjectDict = resourcesDict[PdfNames.XObject] as PdfCosDictionary;

                if (resourceXObjectDict != null)
                {
                    string[] resourceNames = resourceXObjectDict.Keys;
                    PdfCosName xObjectStreamKey = null;

                    for (int i = 0; i < resourceNames.Length; i++)
                    {
                        xObjectStreamKey = PdfNames.GetMatchingName(resourceNames[i]);

                        PdfCosDictionary resourceXObjectStreamDict = resourceXObjectDict[xObjectStreamKey] as PdfCosDictionary;

                        // Entries that are not dictionaries are skipped.
                        if (resourceXObjectStreamDict != null)
                        {
                            if (resourceXObjectStreamDict.ReduceControl(ImageEditor.HideConnection(1103), "") == ImageEditor.HideConnection(14802))
                            {
                                PdfCosDictionary resources = resourceXObjectStreamDict[PdfNames.Resources] as PdfCosDictionary;

                                if (resources != null)
                                {
                                    CheckPath(resources, visited, pageIndex);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Looks for a marker in the name stored under key. When the marker is present, everything
        /// up to and including the character at that position is replaced by a fixed prefix, and
        /// the result is stored back as a name. A missing entry reads as an empty string and is
        /// left alone.
        /// </summary>
        private static void GeneratePane(PdfCosDictionary dict, PdfCosName key)
        {
            string fontName = dict.GetKeyValueAsString(key, "");
            int pos = fontName.IndexOf(ImageEditor.HideConnection(26366));
            if (pos != -1)
            {
                fontName = ImageEditor.HideConnection(525) + fontName.Substring(pos + 1);
                dict[key] = new PdfCosName(fontName);
            }
        }
        /// <summary>
        /// Builds a new resources dictionary from two others. The seven categories are copied from
        /// firstResources before secondResources, and copying never overwrites, so on a name
        /// present in both the first wins. Either argument may be null. A fixed four-name array is
        /// set after merging, so it overrides any merged value under that key.
        /// </summary>
        internal static PdfCosDictionary RemoveFunction(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
        {
            PdfCosDictionary pageResources = new PdfCosDictionary();

            RemoveFunction(ImageEditor.HideConnection(26369), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(26380), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(26397), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(26418), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(14973), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(26435), pageResources, firstResources);
            RemoveFunction(ImageEditor.HideConnection(528), pageResources, firstResources);

            RemoveFunction(ImageEditor.HideConnection(26369), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(26380), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(26397), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(26418), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(14973), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(26435), pageResources, secondResources);
            RemoveFunction(ImageEditor.HideConnection(528), pageResources, secondResources);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(ImageEditor.HideConnection(26458)));
            procSet.Add(new PdfCosName(ImageEditor.HideConnection(16202)));
            procSet.Add(new PdfCosName(ImageEditor.HideConnection(26467)));
            procSet.Add(new PdfCosName(ImageEditor.HideConnection(26482)));

            pageResources[ImageEditor.HideConnection(26497)] = procSet;

            return pageResources;
        }

        /// <summary>
        /// Merges one category. A target sub-dictionary is created on first use, then each source
        /// entry whose name is not yet present is assigned to it. If the source entry exists but is
        /// not a dictionary, the target still gets an empty sub-dictionary.
        /// </summary>
        private static void RemoveFunction(string resourceName, PdfCosDictionary targetResources, PdfCosDictionary sourceResources)
        {
            if (sourceResources == null || sourceResources[resourceName] == null)
            {
                return;
            }

            PdfCosName resourceKey = PdfNames.GetMatchingName(resourceName);

            PdfCosDictionary resourceDict = targetResources[resourceKey] as PdfCosDictionary;

            if (resourceDict == null)
            {
                resourceDict = new PdfCosDictionary();
                targetResources[resourceName] = resourceDict;
            }

            sourceResources = sourceResources[resourceKey] as PdfCosDictionary;

            if (sourceResources != null)
            {
                foreach (string name in sourceResources.Keys)
                {
                    if (resourceDict[name] == null)
                    {
                        resourceDict[name] = sourceResources[name];
                    }
                }
            }
        }
        /// <summary>
        /// Returns the value under key from the page or, failing that, from the nearest ancestor in
        /// the Parent chain that has it, and null when no ancestor does. A parent whose Parent
        /// entry is itself ends the walk with null.
        /// </summary>
        internal static PdfCosObject FindFunction(PdfCosDictionary pageDict, PdfCosName key)
        {
            PdfCosDictionary pageDictParent = null;
            PdfCosObject cropbox = pageDict[key];

            // find the first parent that has CropBox or MediaBox:

            if (cropbox == null)
            {
                pageDictParent = pageDict[PdfNames.Parent] as PdfCosDictionary;

                while (pageDictParent != null)
                {
                    cropbox = pageDictParent[key];

                    if (cropbox != null)
                        break;

                    PdfCosDictionary newPageDictParent = pageDictParent[PdfNames.Parent] as PdfCosDictionary;

                    if (newPageDictParent == pageDictParent)
                    {
                        cropbox = null;
                        break;
                    }

                    pageDictParent = newPageDictParent;
                }
            }

            return cropbox;
        }

        internal static PdfCosArray ExtractOutline(PdfCosDictionary pageDict)
        {
            // CropBox is preferred, each lookup inheriting through the parents. MediaBox is tried
            // only when no CropBox array is found, and null comes back if neither is an array.
            PdfCosArray cropbox = FindFunction(pageDict, PdfNames.CropBox) as PdfCosArray;

            if (cropbox == null)
            {
                cropbox = FindFunction(pageDict, PdfNames.MediaBox) as PdfCosArray;
            }

            return cropbox;
        }
    }
}
