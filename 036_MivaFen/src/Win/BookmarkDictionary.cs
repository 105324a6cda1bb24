/*
 * Static helpers for page geometry and page resources. Points and rectangles are mapped between
 * page and media coordinates, using the crop box (or the media box when there is none) and the
 * page rotation. SelectSolution walks a resources dictionary and the resources of nested XObjects,
 * and embeds font subset streams and CIDSet streams for fonts that carry a converter object. A
 * caller-supplied visited map and an offset marker stop the same dictionary or font from being
 * processed twice. Other helpers merge two resource dictionaries, strip subset tags from font
 * names and look up page attributes inherited through the Parent chain.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class BookmarkDictionary
    {
        #region Methods

        /// <summary>
        /// Transform point from page coordinate system to media coordinate system.
        /// </summary>
        /// <param name="point">Point in page coordinate system.</param>
        /// <param name="page">Page.</param>
        /// <returns>Point in media coordinate system.</returns>
        internal static PdfPoint InsertMethod(PdfPoint point, PdfPage page)
        {
            // The crop box takes precedence, and the media box is used only when the page has no
            // crop box.
            var box = page.CropBox;
            if (box == null)
                box = page.MediaBox;

            // A copy is transformed, because the overload below changes the point it is given in
            // place.
            var result = new PdfPoint(point.DensityFactor, point.FlingItem);
            InsertMethod(result, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);

            return result;
        }

        /// <summary>
        /// Transform point from page coordinate system to media coordinate system.
        /// </summary>
        internal static void InsertMethod(PdfPoint pagePoint, double mediaBoxLLX, double mediaBoxLLY, double mediaBoxURX, double mediaBoxURY, int rotation)
        {
            var xTranslation = 0d;
            var yTranslation = 0d;
            // Only the rotations 0, ±90, ±180 and ±270 are handled; any other value leaves both
            // translations at zero, so the point becomes (0, 0).
            switch (rotation)
            {
                case 0:
                    // Example with rotation 0, LLX 0 and URY 792: DensityFactor 100 and FlingItem
                    // 700 become 100 and 92, because y is measured down from the top edge.
                    xTranslation = pagePoint.DensityFactor - mediaBoxLLX;
                    yTranslation = mediaBoxURY - pagePoint.FlingItem;
                    break;
                case 90:
                case -270:
                    // For 90 degrees the axes swap: the new first coordinate comes from FlingItem
                    // and the new second one from DensityFactor, each taken relative to the box's
                    // lower-left corner.
                    xTranslation = pagePoint.FlingItem - mediaBoxLLY;
                    yTranslation = pagePoint.DensityFactor - mediaBoxLLX;
                    break;
                case 180:
                case -180:
                    xTranslation = mediaBoxURX - pagePoint.DensityFactor;
                    yTranslation = pagePoint.FlingItem - mediaBoxLLY;
                    break;
                case 270:
                case -90:
                    xTranslation = mediaBoxURY - pagePoint.FlingItem;
                    yTranslation = mediaBoxURX - pagePoint.DensityFactor;
                    break;
            }

            // The result is written back into the argument, so callers that pass a shared point
            // see it change.
            pagePoint.DensityFactor = xTranslation;
            pagePoint.FlingItem = yTranslation;
        }

        /// <summary>
        /// Transform point from media coordinate system to page coordinate system.
        /// </summary>
        /// <param name="point">Point in media coordinate system.</param>
        /// <param name="page">Page.</param>
        /// <returns>Point in page coordinate system.</returns>
        internal static PdfPoint ConnectActivity(PdfPoint point, PdfPage page)
        {
            var box = page.CropBox;
            if (box == null)
                box = page.MediaBox;

            var mediaBoxLLX = box.LLX;
            var mediaBoxLLY = box.LLY;
            var mediaBoxURX = box.URX;
            var mediaBoxURY = box.URY;
            var rotation = page.Rotation;

            return ConnectActivity(point, mediaBoxLLX, mediaBoxLLY, mediaBoxURX, mediaBoxURY, rotation);
        }

        /// <summary>
        /// Transform point from media coordinate system to page coordinate system.
        /// </summary>
        internal static PdfPoint ConnectActivity(PdfPoint pagePoint, double mediaBoxLLX, double mediaBoxLLY, double mediaBoxURX, double mediaBoxURY, int rotation)
        {
            var xTranslation = 0d;
            var yTranslation = 0d;
            // This undoes the mapping above. Unlisted rotations again give (0, 0), and a new point
            // is returned while the argument is left untouched.
            switch (rotation)
            {
                case 0:
                    // With rotation 0, LLX 0 and URY 792, the point (100, 92) maps back to (100,
                    // 700).
                    xTranslation = mediaBoxLLX + pagePoint.X;
                    yTranslation = mediaBoxURY - pagePoint.Y;
                    break;
                case 90:
                case -270:
                    xTranslation = mediaBoxLLX + pagePoint.Y;
                    yTranslation = mediaBoxLLY + pagePoint.X;
                    break;
                case 180:
                case -180:
                    xTranslation = mediaBoxURX - pagePoint.X;
                    yTranslation = mediaBoxLLY + pagePoint.Y;
                    break;
                case 270:
                case -90:
                    xTranslation = mediaBoxURX - pagePoint.Y;
                    yTranslation = mediaBoxURY - pagePoint.X;
                    break;
            }
            return new PdfPoint(xTranslation, yTranslation);
        }

        /// <summary>
        /// Transform rectangle form page coordinate system to media coordinate system.
        /// </summary>
        internal static PdfVisualRectangle RegisterClient(PdfStandardRectangle rectangle, PdfPage page)
        {
            // Each corner is mapped on its own; under rotation or the vertical flip, the mapped LL
            // need not stay lower-left.
            var newLL = InsertMethod(rectangle.LL, page);
            var newUR = InsertMethod(rectangle.UR, page);

            // Min and Abs put the corners back in order. For example, under rotation 0 with URY
            // 792, vertical values 20 and 70 become 772 and 722, so the rectangle starts at 722
            // with height 50.
            var x = Math.Min(newLL.X, newUR.X);
            var y = Math.Min(newLL.Y, newUR.Y);

            var width = Math.Abs(newUR.X - newLL.X);
            var height = Math.Abs(newUR.Y - newLL.Y);

            return new PdfVisualRectangle(x, y, width, height);
        }

        /// <summary>
        /// Transform rectangle from media coordinate system to page coordinate system.
        /// </summary>
        internal static PdfStandardRectangle OrderDockingPane(PdfVisualRectangle rectangle, PdfPage page)
        {
            // The corners are mapped in Left/Top and Left+Width/Top+Height order with no min/max
            // step, so under rotation 0 the first corner gets the higher vertical value (URY minus
            // Top).
            var newLL = ConnectActivity(new PdfPoint(rectangle.Left, rectangle.Top), page);
            var newUR = ConnectActivity(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            return new PdfStandardRectangle(newLL.X, newLL.Y, newUR.X, newUR.Y);
        }

        /// <summary>
        /// Prepares embedded fonts in a resources dictionary and in the resources of nested
        /// XObjects; duplicate records each dictionary already visited, which stops shared or
        /// cyclic resources from being handled twice. xrefPositionDelta also serves as the marker
        /// value that shows a font is already done.
        /// </summary>
        internal static void SelectSolution(PdfCosDictionary resourcesDictionary, Dictionary<PdfCosDictionary, PdfCosDictionary> duplicate, int xrefPositionDelta)
        {
            if (duplicate.ContainsKey(resourcesDictionary))
                return;
            duplicate[resourcesDictionary] = resourcesDictionary;
            var resources = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
            if (resources != null)
            {
                foreach (string fontName in resources.Keys)
                {
                    // Keys are read as strings and turned back into names for the lookup.
                    PdfCosName key = PdfNames.GetMatchingName(fontName);
                    var fontDictionary = resources[key] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        // Only fonts whose dictionary holds a CommandConverter under this custom
                        // key are processed; other font entries are left as they are.
                        var fonter = fontDictionary[PdfCustomNames.wrapperCount] as Win.CommandConverter;
                        if (fonter != null)
                        {
                            // The marker written at the end of a successful update is compared
                            // with the current delta, so the same font is not embedded twice for
                            // one delta.
                            var fontOffset = fontDictionary[PdfCustomNames.propStoreHeader] as PdfCosNumber;
                            if (fontOffset != null)
                            {
                                // If font is already updated, skip.
                                if (fontOffset.Value == xrefPositionDelta)
                                    continue;
                            }

                            OtfFont otfFont = fonter.RemoveNetwork as OtfFont;
                            // When the font dictionary's value under one fixed key equals a fixed
                            // string, another fixed key is set to the result of
                            // otfFont.ToggleStream() before any subsetting.
                            if (fontDictionary.ClearEditor(Win.ActivatorEditor.ConnectActivity(26303), "") == Win.ActivatorEditor.ConnectActivity(26322))
                                fontDictionary[Win.ActivatorEditor.ConnectActivity(26345)] = otfFont.ToggleStream();
                            if (otfFont.UpdateTemplate)
                            {
                                var charIDStream = new PdfBlockStream();
                                // TestEditor produces the font program and fills charIDStream with
                                // the CID set data, which may be empty.
                                var fontStream = otfFont.TestEditor(charIDStream);

                                var embedFullFont = otfFont.AttachSolution;

                                // When AttachSolution is false, the subset tag is stripped from
                                // BaseFont here, from the descendant font and from the
                                // descriptor's FontName.
                                if (!embedFullFont)
                                    DisconnectMemory(fontDictionary, PdfNames.BaseFont);

                                var descriptorDictionary = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                                // Fonts with no descriptor of their own are looked up through the
                                // first DescendantFonts entry, and that entry's BaseFont is also
                                // stripped.
                                if (descriptorDictionary == null)
                                {
                                    var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (descendantFonts != null)
                                    {
                                        var descendantFontsItem = descendantFonts[0] as PdfCosDictionary;
                                        if (descendantFontsItem != null)
                                        {
                                            if (!embedFullFont)
                                                DisconnectMemory(descendantFontsItem, PdfNames.BaseFont);
                                            descriptorDictionary = descendantFontsItem[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (descriptorDictionary != null)
                                {
                                    if (!embedFullFont)
                                        DisconnectMemory(descriptorDictionary, PdfNames.FontName);

                                    var fontStreamDictionary = new PdfCosStream();
                                    // Length1 is taken from fontStream before it passes through
                                    // Filter.FindComponent, and the stream is marked FlateDecode.
                                    fontStreamDictionary.InternalStream = Filter.FindComponent(fontStream);
                                    fontStreamDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                                    fontStreamDictionary[PdfNames.Length1] = new PdfCosNumber(fontStream.Length);
                                    descriptorDictionary[PdfNames.FontFile2] = fontStreamDictionary;

                                    // The CIDSet stream is added only when the font produced CID
                                    // data; an empty stream adds nothing.
                                    if (charIDStream.Length > 0)
                                    {
                                        // Embed CIDSet
                                        var cidSetStreamDictionary = new PdfCosStream();
                                        cidSetStreamDictionary.InternalStream = Filter.FindComponent(charIDStream);
                                        cidSetStreamDictionary[PdfNames.Filter] = PdfNames.FlateDecode;
                                        descriptorDictionary[PdfNames.CIDSet] = cidSetStreamDictionary;
                                    }
                                }
                                // Track to do not update again.
                                fontDictionary[PdfCustomNames.propStoreHeader] = new PageType(xrefPositionDelta);
                            }
                        }
                    }
                }
            }

            // XObjects matching the fixed type check are processed by recursing into their
            // Resources with the same visited map and delta.
            var xObjectsDictionary = resourcesDictionary[PdfNames.XObject] as PdfCosDictionary;
            if (xObjectsDictionary != null)
            {
                var xObjectsKeys = xObjectsDictionary.Keys;
                PdfCosName key = null;
                for (int index = 0; index < xObjectsKeys.Length; index++)
                {
                    key = PdfNames.GetMatchingName(xObjectsKeys[index]);
                    var xobject = xObjectsDictionary[key] as PdfCosDictionary;

                    if (xobject != null)
                    {
                        if (xobject.ClearEditor(Win.ActivatorEditor.ConnectActivity(1103), "") == Win.ActivatorEditor.ConnectActivity(14802))
                        {
                            var resourceDictionary = xobject[PdfNames.Resources] as PdfCosDictionary;
                            if (resourceDictionary != null)
                                SelectSolution(resourceDictionary, duplicate, xrefPositionDelta);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the name under key when its string value contains a fixed separator: the text
        /// up to and including the character at the separator's position is replaced by a fixed
        /// prefix. A missing key reads as an empty string and leaves the dictionary unchanged.
        /// </summary>
        static void DisconnectMemory(PdfCosDictionary dictionary, PdfCosName key)
        {
            var fontName1 = dictionary.GetKeyValueAsString(key, "");

            int fontName1EndIndex = fontName1.IndexOf(Win.ActivatorEditor.ConnectActivity(26366));
            if (fontName1EndIndex != -1)
            {
                // Strip tag.
                fontName1 = Win.ActivatorEditor.ConnectActivity(525) + fontName1.Substring(fontName1EndIndex + 1);

                dictionary[key] = new PdfCosName(fontName1);
            }
        }

        /// <summary>
        /// Builds a new resources dictionary that merges seven fixed resource categories from
        /// firstDictionary and then from dictionary. Either argument may be null. A key already
        /// copied from firstDictionary is not overwritten, so firstDictionary wins on conflicts. A
        /// fixed array of four names is then stored under one more fixed key.
        /// </summary>
        internal static PdfCosDictionary GenerateToolbar(PdfCosDictionary firstDictionary, PdfCosDictionary dictionary)
        {
            PdfCosDictionary newResourceDictionary = new PdfCosDictionary();

            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26369), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26380), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26397), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26418), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(14973), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26435), newResourceDictionary, firstDictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(528), newResourceDictionary, firstDictionary);

            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26369), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26380), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26397), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26418), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(14973), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(26435), newResourceDictionary, dictionary);
            GenerateToolbar(Win.ActivatorEditor.ConnectActivity(528), newResourceDictionary, dictionary);

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(Win.ActivatorEditor.ConnectActivity(26458)));
            procSet.Add(new PdfCosName(Win.ActivatorEditor.ConnectActivity(16202)));
            procSet.Add(new PdfCosName(Win.ActivatorEditor.ConnectActivity(26467)));
            procSet.Add(new PdfCosName(Win.ActivatorEditor.ConnectActivity(26482)));
            newResourceDictionary[Win.ActivatorEditor.ConnectActivity(26497)] = procSet;

            return newResourceDictionary;
        }

        /// <summary>
        /// Copies entries of one resource category from dictionary into targetResources. The
        /// category dictionary is created when missing, even if the source value turns out not to
        /// be a dictionary.
        /// </summary>
        static void GenerateToolbar(string name, PdfCosDictionary targetResources, PdfCosDictionary dictionary)
        {
            if (dictionary == null || dictionary[name] == null)
                return;
            PdfCosName pdfObjectType = PdfNames.GetMatchingName(name);
            var resourceDictionary = targetResources[pdfObjectType] as PdfCosDictionary;
            if (resourceDictionary == null)
            {
                resourceDictionary = new PdfCosDictionary();
                targetResources[name] = resourceDictionary;
            }
            dictionary = dictionary[pdfObjectType] as PdfCosDictionary;
            if (dictionary != null)
            {
                foreach (var resourceKey in dictionary.Keys)
                {
                    // Only keys that are not yet present are copied, so the first source merged
                    // keeps precedence.
                    if (resourceDictionary[resourceKey] == null)
                        resourceDictionary[resourceKey] = dictionary[resourceKey];
                }
            }
        }

        /// <summary>
        /// Looks up keyName on the page and then on each Parent in turn, returning the first value
        /// found or null. A Parent that refers to the same dictionary ends the search with null
        /// rather than looping forever.
        /// </summary>
        internal static PdfCosObject FindTemplate(PdfCosDictionary pageDictionary, PdfCosName keyName)
        {
            PdfCosDictionary parentPageDictionary = null;
            var result = pageDictionary[keyName];
            if (result == null)
            {
                parentPageDictionary = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                while (parentPageDictionary != null)
                {
                    result = parentPageDictionary[keyName];
                    if (result != null)
                        break;
                    var newParentPageDictionary = parentPageDictionary[PdfNames.Parent] as PdfCosDictionary;

                    if (newParentPageDictionary == parentPageDictionary)
                    {
                        result = null; // It is an error, this is not parent page dictionary, destroyed file structure or xref table.
                        break;
                    }
                    parentPageDictionary = newParentPageDictionary;
                }
            }
            return result;
        }
        internal static PdfCosArray SelectDisk(PdfCosDictionary pageDictionary)
        {
            // CropBox is preferred over MediaBox, and each is resolved through inheritance; the
            // result is null when neither is an array.
            var mediaBoxObject = FindTemplate(pageDictionary, PdfNames.CropBox) as PdfCosArray;
            if (mediaBoxObject == null)
                mediaBoxObject = FindTemplate(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
            return mediaBoxObject;
        }
        #endregion
    }
}
