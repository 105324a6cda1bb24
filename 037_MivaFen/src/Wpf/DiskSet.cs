/*
 * Converts points and rectangles between PDF page space and a rotated view space. Both use the
 * page's crop box, or its media box when there is none, and at rotation 0 the view y is measured
 * downward from the box's top edge. It also prepares page resources: it embeds font programs into
 * font dictionaries, merges two resource dictionaries, and resolves inherited page attributes
 * through the Parent chain. EditStore and RebuildConfig use mirrored formulas for rotations 0,
 * ±90, ±180 and ±270. DeployPartition and DeleteBookmark apply them to both corners of a
 * rectangle. DeleteConnection recurses through XObject resources, sharing one visited map across
 * the recursion, and writes the document id into each font it embeds.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class DiskSet
    {
        /// <summary>
        /// Picks the crop box, or the media box when the page has none, and converts a new point
        /// built from the input into view space for the page's rotation; the input point itself is
        /// never assigned to.
        /// </summary>
        internal static PdfPoint EditStore(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle standardRectangle = page.CropBox;
            if (standardRectangle == null)
            {
                standardRectangle = page.MediaBox;
            }

            PdfPoint result = new PdfPoint(point.activeCancel, point.optionsHandle);
            EditStore(result, standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY, page.Rotation);
            return result;
        }

        /// <summary>
        /// Overwrites the point's activeCancel and optionsHandle with values measured from the box
        /// edges. Rotations 90 and -270, 180 and -180, and 270 and -90 share formulas. Any other
        /// rotation value, such as 45 or 360, matches no case and leaves both coordinates at 0.
        /// </summary>
        internal static void EditStore(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0D;
            double y = 0D;
            switch (rotation)
            {
                case -90:
                    {
                        x = ury - point.optionsHandle;
                        y = urx - point.activeCancel;
                        break;
                    }

                case -180:
                    {
                        x = urx - point.activeCancel;
                        y = point.optionsHandle - lly;
                        break;
                    }

                case -270:
                    {
                        x = point.optionsHandle - lly;
                        y = point.activeCancel - llx;
                        break;
                    }

                // With box (0,0,612,792), the point (100,700) becomes (100,92): x is offset from
                // the left edge and y is flipped against the top edge.
                case 0:
                    {
                        x = point.activeCancel - llx;
                        y = ury - point.optionsHandle;
                        break;
                    }

                // The axes swap: with box (0,0,612,792), the point (100,700) becomes (700,100).
                case 90:
                    {
                        x = point.optionsHandle - lly;
                        y = point.activeCancel - llx;
                        break;
                    }

                // Both coordinates are measured from opposite edges: with box (0,0,612,792), the
                // point (100,700) becomes (512,700).
                case 180:
                    {
                        x = urx - point.activeCancel;
                        y = point.optionsHandle - lly;
                        break;
                    }

                // With box (0,0,612,792), the point (100,700) becomes (792-700, 612-100) =
                // (92,512).
                case 270:
                    {
                        x = ury - point.optionsHandle;
                        y = urx - point.activeCancel;
                        break;
                    }
            }

            point.activeCancel = x;
            point.optionsHandle = y;
        }

        /// <summary>
        /// Uses the same box choice as EditStore and maps a view-space point back into page space.
        /// </summary>
        internal static PdfPoint RebuildConfig(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle standardRectangle = page.CropBox;
            if (standardRectangle == null)
            {
                standardRectangle = page.MediaBox;
            }

            // Despite their names, these locals hold the box's corner coordinates LLX, LLY, URX
            // and URY, and they are passed in that order as llx, lly, urx and ury.
            double left = standardRectangle.LLX;
            double top = standardRectangle.LLY;
            double width = standardRectangle.URX;
            double height = standardRectangle.URY;
            int degrees = page.Rotation;
            return RebuildConfig(point, left, top, width, height, degrees);
        }

        /// <summary>
        /// Returns a new point and leaves the input untouched. The formulas mirror EditStore's for
        /// the same rotation: for 90, x = llx + Y and y = lly + X undo x = optionsHandle - lly and
        /// y = activeCancel - llx. An unlisted rotation gives (0,0).
        /// </summary>
        internal static PdfPoint RebuildConfig(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0D;
            double y = 0D;
            switch (rotation)
            {
                case -90:
                    {
                        x = urx - point.Y;
                        y = ury - point.X;
                        break;
                    }

                case -180:
                    {
                        x = urx - point.X;
                        y = lly + point.Y;
                        break;
                    }

                case -270:
                    {
                        x = llx + point.Y;
                        y = lly + point.X;
                        break;
                    }

                // With box (0,0,612,792), the view point (100,92) gives (0+100, 792-92) =
                // (100,700).
                case 0:
                    {
                        x = llx + point.X;
                        y = ury - point.Y;
                        break;
                    }

                case 90:
                    {
                        x = llx + point.Y;
                        y = lly + point.X;
                        break;
                    }

                case 180:
                    {
                        x = urx - point.X;
                        y = lly + point.Y;
                        break;
                    }

                case 270:
                    {
                        x = urx - point.Y;
                        y = ury - point.X;
                        break;
                    }
            }

            return new PdfPoint(x, y);
        }

        /// <summary>
        /// Converts both corners, then takes the minimum and the absolute difference, because
        /// rotation can move either corner to the top-left. With rotation 0 and box (0,0,612,792),
        /// the corners (100,100) and (200,300) map to (100,692) and (200,492). That gives left 100,
        /// top 492, width 100 and height 200.
        /// </summary>
        internal static PdfVisualRectangle DeployPartition(PdfStandardRectangle rectangle, PdfPage page)
        {
            PdfPoint ll = EditStore(rectangle.LL, page);
            PdfPoint ur = EditStore(rectangle.UR, page);
            double left = Math.Min(ll.X, ur.X);
            double top = Math.Min(ll.Y, ur.Y);
            double width = Math.Abs(ur.X - ll.X);
            double height = Math.Abs(ur.Y - ll.Y);
            return new PdfVisualRectangle(left, top, width, height);
        }

        /// <summary>
        /// Maps the visual rectangle's top-left and bottom-right points back to page space and
        /// passes them in that order, unsorted. With rotation 0 and box (0,0,612,792), the
        /// rectangle at (100,492) sized 100 by 200 yields the points (100,300) and (200,100).
        /// </summary>
        internal static PdfStandardRectangle DeleteBookmark(PdfVisualRectangle rectangle, PdfPage page)
        {
            PdfPoint ll = RebuildConfig(new PdfPoint(rectangle.Left, rectangle.Top), page);
            PdfPoint ur = RebuildConfig(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            return new PdfStandardRectangle(ll.X, ll.Y, ur.X, ur.Y);
        }

        internal static void DeleteConnection(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int documentId)
        {
            // Registering the dictionary before walking it stops the recursion when an XObject's
            // resources lead back to this dictionary, and it makes a shared dictionary get handled
            // only once per visited map.
            if (visited.ContainsKey(resources))
            {
                return;
            }
            else
            {
                visited[resources] = resources;
            }

            PdfCosDictionary fontDictionaryCatalog = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontDictionaryCatalog != null)
            {
                foreach (string keyName in fontDictionaryCatalog.Keys)
                {
                    // Keys come back as strings, so the matching PdfCosName is looked up to index
                    // the font catalog.
                    PdfCosName key = PdfNames.GetMatchingName(keyName);
                    var fontDictionary = fontDictionaryCatalog[key] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        // Only font dictionaries that hold a WindowOptions under handlerToken are
                        // processed; the rest are skipped.
                        WindowOptions font = fontDictionary[PdfCustomNames.handlerToken] as WindowOptions;
                        if (font != null)
                        {
                            PdfCosNumber documentIdNumber = fontDictionary[PdfCustomNames.dataCount] as PdfCosNumber;
                            if (documentIdNumber != null)
                            {
                                // A font whose dataCount number already equals documentId is
                                // skipped, so a later call for the same document does not embed it
                                // again.
                                if (documentIdNumber.Value == documentId)
                                {
                                    continue;
                                }
                            }

                            OtfFont otfFont = font.OrderPartition as OtfFont;
                            // When the value read with this key equals the compared table string,
                            // the font dictionary gets another entry taken from OrderComponent.
                            string subType = fontDictionary.InsertStub(StubEventArgs.RebuildConfig(24535), string.Empty);
                            if (subType == StubEventArgs.RebuildConfig(24554))
                            {
                                fontDictionary[StubEventArgs.RebuildConfig(24577)] = otfFont.OrderComponent();
                            }

                            // Embedding happens only when ConnectPartition is set. Otherwise the
                            // font dictionary is left as it is and no dataCount is written.
                            if (otfFont.ConnectPartition)
                            {
                                // cidSetStream starts empty and is handed to DisconnectBitmap
                                // along with the request for font data. Its length is checked
                                // later, so a CIDSet entry is added only when the call put data
                                // into it.
                                PdfBlockStream cidSetStream = new PdfBlockStream();
                                PdfBlockStream fontFile2Stream = otfFont.DisconnectBitmap(cidSetStream);
                                bool fontEmbedded = otfFont.FormatMenu;

                                // When FormatMenu is false, the name prefix is rewritten in three
                                // places: BaseFont here, the descendant font's BaseFont, and the
                                // descriptor's FontName.
                                if (!fontEmbedded)
                                {
                                    ReplaceFontNamePrefix(fontDictionary, PdfNames.BaseFont);
                                }

                                PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                // When the font dictionary has no descriptor of its own, the
                                // descriptor is taken from the first DescendantFonts entry only.
                                // If none is found, nothing is embedded, but the font is still
                                // stamped below.
                                if (fontDescriptor == null)
                                {
                                    PdfCosArray descendants = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (descendants != null)
                                    {
                                        PdfCosDictionary descendantFontDictionary = descendants[0] as PdfCosDictionary;
                                        if (descendantFontDictionary != null)
                                        {
                                            if (!fontEmbedded)
                                            {
                                                ReplaceFontNamePrefix(descendantFontDictionary, PdfNames.BaseFont);
                                            }

                                            fontDescriptor = descendantFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (fontDescriptor != null)
                                {
                                    if (!fontEmbedded)
                                    {
                                        ReplaceFontNamePrefix(fontDescriptor, PdfNames.FontName);
                                    }

                                    PdfCosStream fontFileStream = new PdfCosStream();
                                    // The font data is compressed and marked FlateDecode. Length1
                                    // records the length of fontFile2Stream, the data before
                                    // compression, as the PDF format defines it.
                                    fontFileStream.InternalStream = Filter.FormatResource(fontFile2Stream);
                                    fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                    fontFileStream[PdfNames.Length1] = new PdfCosNumber(fontFile2Stream.Length);
                                    fontDescriptor[PdfNames.FontFile2] = fontFileStream;

                                    if (cidSetStream.Length > 0)
                                    {
                                        PdfCosStream cidSetEncodedStream = new PdfCosStream();
                                        cidSetEncodedStream.InternalStream = Filter.FormatResource(cidSetStream);
                                        cidSetEncodedStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                        fontDescriptor[PdfNames.CIDSet] = cidSetEncodedStream;
                                    }
                                }

                                // Stamps the font with documentId under dataCount, the entry that
                                // is compared at the top of this loop.
                                fontDictionary[PdfCustomNames.dataCount] = new PluginLayout(documentId);
                            }
                        }
                    }
                }
            }
            
            PdfCosDictionary resourceDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
            if (resourceDictionary != null)
            {
                // The keys are copied into an array first. An entry is recursed into only when its
                // subType string equals the compared value and it has a Resources dictionary; the
                // recursion shares visited and documentId.
                string[] keys = resourceDictionary.Keys;
                PdfCosName key;
                for (int i = 0; i < keys.Length; i++)
                {
                    key = PdfNames.GetMatchingName(keys[i]);
                    var xObjectStream = resourceDictionary[key] as PdfCosDictionary;
                    if (xObjectStream != null)
                    {
                        var subType = xObjectStream.InsertStub(StubEventArgs.RebuildConfig(510), string.Empty);
                        if (subType == StubEventArgs.RebuildConfig(14486))
                        {
                            var xObjectResources = xObjectStream[PdfNames.Resources] as PdfCosDictionary;
                            if (xObjectResources != null)
                            {
                                DeleteConnection(xObjectResources, visited, documentId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first occurrence of one table string in the name and replaces everything up to
        /// and including the match's first character with another table string. For example, a
        /// match at index 6 drops characters 0 through 6. Names without a match are left unchanged.
        /// </summary>
        private static void ReplaceFontNamePrefix(PdfCosDictionary dictionary, PdfCosName key)
        {
            string value = dictionary.GetKeyValueAsString(key, string.Empty);
            int index = value.IndexOf(StubEventArgs.RebuildConfig(24598));
            if (index != -1)
            {
                value = StubEventArgs.RebuildConfig(202) + value.Substring(index + 1);
                dictionary[key] = new PdfCosName(value);
            }
        }

        /// <summary>
        /// Builds a new resource dictionary from seven categories, taken first from firstResources
        /// and then from secondResources. Because names already present are never replaced,
        /// firstResources wins when both define the same name in a category. Either argument may be
        /// null. A fixed array of four names is then stored under one more key.
        /// </summary>
        internal static PdfCosDictionary PrintResource(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
        {
            PdfCosDictionary tempResourceDictionary = new PdfCosDictionary();
            MergeResourceCategory(StubEventArgs.RebuildConfig(24601), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24612), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24629), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24650), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(14657), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24667), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(1550), tempResourceDictionary, firstResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24601), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24612), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24629), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24650), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(14657), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(24667), tempResourceDictionary, secondResources);
            MergeResourceCategory(StubEventArgs.RebuildConfig(1550), tempResourceDictionary, secondResources);
            PdfCosArray proc = new PdfCosArray();
            proc.Add(new PdfCosName(StubEventArgs.RebuildConfig(24690)));
            proc.Add(new PdfCosName(StubEventArgs.RebuildConfig(15886)));
            proc.Add(new PdfCosName(StubEventArgs.RebuildConfig(24699)));
            proc.Add(new PdfCosName(StubEventArgs.RebuildConfig(24714)));
            tempResourceDictionary[StubEventArgs.RebuildConfig(24729)] = proc;
            return tempResourceDictionary;
        }

        /// <summary>
        /// Copies each name in one category from source into target, but only names that target
        /// lacks. Returns early when source is null or has no such category. The target's category
        /// dictionary is created when it is missing; if the source entry is not a dictionary, that
        /// new dictionary stays empty.
        /// </summary>
        private static void MergeResourceCategory(string category, PdfCosDictionary target, PdfCosDictionary source)
        {
            if (source == null || source[category] == null)
            {
                return;
            }

            var resourceType = PdfNames.GetMatchingName(category);
            PdfCosDictionary tempElementDictionary = target[resourceType] as PdfCosDictionary;
            if (tempElementDictionary == null)
            {
                tempElementDictionary = new PdfCosDictionary();
                target[category] = tempElementDictionary;
            }

            source = source[resourceType] as PdfCosDictionary;
            if (source != null)
            {
                foreach (string resourceName in source.Keys)
                {
                    if (tempElementDictionary[resourceName] == null)
                    {
                        tempElementDictionary[resourceName] = source[resourceName];
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an inheritable attribute. Returns the dictionary's own value for key, or else
        /// the first value found while walking up the Parent links. Returns null when the chain
        /// ends without one, or when a node's Parent is that node itself.
        /// </summary>
        internal static PdfCosObject AllocateContext(PdfCosDictionary dictionary, PdfCosName key)
        {
            PdfCosDictionary node = null;
            PdfCosObject inheritedValue = dictionary[key];
            if (inheritedValue == null)
            {
                node = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (node != null)
                {
                    inheritedValue = node[key];
                    if (inheritedValue != null)
                    {
                        break;
                    }

                    var previousNode = node;
                    node = node[PdfNames.Parent] as PdfCosDictionary;
                    if (node == previousNode)
                    {
                        inheritedValue = null;
                        break;
                    }
                }
            }

            return inheritedValue;
        }

        /// <summary>
        /// Returns the crop box array, inherited if needed, or else the inherited media box array.
        /// Returns null when neither resolves to an array.
        /// </summary>
        internal static PdfCosArray LoadView(PdfCosDictionary pageDictionary)
        {
            PdfCosArray invisibleRectangle = AllocateContext(pageDictionary, PdfNames.CropBox) as PdfCosArray;
            if (invisibleRectangle == null)
            {
                invisibleRectangle = AllocateContext(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
            }

            return invisibleRectangle;
        }
    }
}
