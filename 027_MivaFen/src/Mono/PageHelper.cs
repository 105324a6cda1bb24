/*
 * Maps points and rectangles between a page's PDF coordinate space and a visual space measured
 * from the crop box edges, falling back to the media box, according to the page rotation. It also
 * walks page resource dictionaries to embed OpenType font data, merges resource groups and looks
 * up inherited page attributes. The per-page converters read the box and rotation from PdfPage and
 * hand the explicit box edges to their overloads. The rectangle helpers convert two corners
 * through the point converters. EmbedFonts recurses through XObject resources and shares one
 * dictionary of visited resource dictionaries across the whole walk.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    class PageHelper
    {
        internal static PdfPoint ConvertToVisual(PdfPoint standardPoint, PdfPage page)
        {
            // CropBox takes priority, and MediaBox is used only when no crop box is set.
            PdfStandardRectangle box = page.CropBox;
            if (box == null)
                box = page.MediaBox;

            // A fresh PdfPoint is built from the input's syncObjectHandle and firstNode, and the
            // overload below overwrites those two fields with the converted values.
            PdfPoint point = new PdfPoint(standardPoint.syncObjectHandle, standardPoint.firstNode);
            ConvertToVisual(point, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
            return point;
        }

        internal static void ConvertToVisual(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0, y = 0;
            // Each case measures from the box edge that matches the rotation. With a 0,0,612,792
            // box, (100, 700) becomes (100, 92) at rotation 0 and (700, 100) at rotation 90. Any
            // rotation other than the eight listed leaves x and y at 0.
            switch (rotation)
            {
                case 0:
                    x = point.syncObjectHandle - llx;
                    y = ury - point.firstNode;
                    break;
                case 90:
                case -270:
                    x = point.firstNode - lly;
                    y = point.syncObjectHandle - llx;
                    break;
                case 180:
                case -180:
                    x = urx - point.syncObjectHandle;
                    y = point.firstNode - lly;
                    break;
                case 270:
                case -90:
                    x = ury - point.firstNode;
                    y = urx - point.syncObjectHandle;
                    break;
            }
            point.syncObjectHandle = x;
            point.firstNode = y;
        }

        internal static PdfPoint ConvertToStandard(PdfPoint visualPoint, PdfPage page)
        {
            // Uses the same crop-then-media box choice as ConvertToVisual, so both directions work
            // in the same frame.
            PdfStandardRectangle box = page.CropBox;
            if (box == null)
                box = page.MediaBox;
            double llx = box.LLX, lly = box.LLY, urx = box.URX, ury = box.URY;

            int rotation = page.Rotation;
            return ConvertToStandard(visualPoint, llx, lly, urx, ury, rotation);
        }

        internal static PdfPoint ConvertToStandard(PdfPoint visualPoint, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0, y = 0;
            // Each case applies the inverse of the formula in the matching ConvertToVisual case.
            // Rotation 0 maps visual (100, 92) in a 0,0,612,792 box back to (100, 700), and
            // unlisted rotations give (0, 0). Unlike the other overload, this one returns a new
            // point.
            switch (rotation)
            {
                case 0:
                    x = llx + visualPoint.X;
                    y = ury - visualPoint.Y;
                    break;
                case 90:
                case -270:
                    x = llx + visualPoint.Y;
                    y = lly + visualPoint.X;
                    break;
                case 180:
                case -180:
                    x = urx - visualPoint.X;
                    y = lly + visualPoint.Y;
                    break;
                case 270:
                case -90:
                    x = urx - visualPoint.Y;
                    y = ury - visualPoint.X;
                    break;
            }
            return new PdfPoint(x, y);
        }

        internal static PdfVisualRectangle ToVisualRectangle(PdfStandardRectangle rectangle, PdfPage page)
        {
            // Only the two corners are converted. Rotation can swap or mirror the axes, so either
            // converted corner may hold the smaller coordinate.
            PdfPoint ll = ConvertToVisual(rectangle.LL, page);
            PdfPoint ur = ConvertToVisual(rectangle.UR, page);

            // Min and Abs put the corners in order. With rotation 0 and a 0,0,612,792 box, LL
            // (0,0) becomes (0,792) and UR (612,792) becomes (612,0), so top is 0 and height is
            // 792.
            double left = Math.Min(ll.X, ur.X);
            double top = Math.Min(ll.Y, ur.Y);
            double width = Math.Abs(ur.X - ll.X);
            double height = Math.Abs(ur.Y - ll.Y);

            return new PdfVisualRectangle(left, top, width, height);
        }

        internal static PdfStandardRectangle ToStandardRectangle(PdfVisualRectangle rectangle, PdfPage page)
        {
            // The visual top-left and bottom-right corners are converted and passed in that order
            // without reordering, so at rotation 0 the first point carries the larger y (ury -
            // Top).
            PdfPoint ll = ConvertToStandard(new PdfPoint(rectangle.Left, rectangle.Top), page);
            PdfPoint ur = ConvertToStandard(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);

            return new PdfStandardRectangle(ll.X, ll.Y, ur.X, ur.Y);
        }

        internal static void EmbedFonts(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> processedResources, int fontId)
        {
            // The dictionary is recorded before any work is done. A resource dictionary reached
            // again through nested XObjects, including one that refers back to itself, is then
            // skipped instead of being processed twice or recursing without end.
            if (processedResources.ContainsKey(resources))
                return;
            processedResources[resources] = resources;
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (string name in fonts.Keys)
                {
                    // Keys come back as strings, so each is turned back into a PdfCosName for the
                    // lookup.
                    PdfCosName fontName = PdfNames.GetMatchingName(name);
                    PdfCosDictionary fontDictionary = fonts[fontName] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        LineManager fontManager = fontDictionary[PdfCustomNames.nodeInstance] as LineManager;
                        if (fontManager != null)
                        {
                            // A handlerID equal to fontId is what the end of this block writes, so
                            // a font already handled with this fontId is skipped.
                            PdfCosNumber id = fontDictionary[PdfCustomNames.handlerID] as PdfCosNumber;
                            if (id != null)
                            {
                                if (id.Value == fontId)
                                    continue;
                            }
                            OtfFont font = fontManager.JoinBookmark as OtfFont;
                            // When ViewCommand with these arguments returns the compared string,
                            // the entry under CloneDirectory(25365) is set from
                            // font.ChangeConnection(). This happens whether or not TestAction
                            // holds.
                            if (fontDictionary.ViewCommand(ClientSettings.CloneDirectory(25323), "") == ClientSettings.CloneDirectory(25342))
                                fontDictionary[ClientSettings.CloneDirectory(25365)] = font.ChangeConnection();
                            if (font.TestAction)
                            {
                                PdfBlockStream widths = new PdfBlockStream();
                                // GenerateContext fills widths and returns working. Working
                                // becomes the FontFile2 data, and widths becomes the CIDSet data
                                // when it is non-empty.
                                PdfBlockStream working = font.GenerateContext(widths);
                                bool subsetPrefix = font.ResolveAspect;

                                // When ResolveAspect is false, ReplaceSubsetPrefix rewrites
                                // BaseFont here, the descendant font's BaseFont and the
                                // descriptor's FontName, keeping these names in step.
                                if (subsetPrefix == false)
                                    ReplaceSubsetPrefix(fontDictionary, PdfNames.BaseFont);

                                PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                // Composite fonts keep their descriptor on the first entry of
                                // DescendantFonts, so that entry is the fallback when the font
                                // dictionary has none. Other entries are not visited.
                                if (descriptor == null)
                                {
                                    PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (descendantFonts != null)
                                    {
                                        PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                                        if (descendantFont != null)
                                        {
                                            if (subsetPrefix == false)
                                                ReplaceSubsetPrefix(descendantFont, PdfNames.BaseFont);
                                            descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }
                                // Without a descriptor no font file is attached, yet handlerID is
                                // still written below.
                                if (descriptor != null)
                                {
                                    if (subsetPrefix == false)
                                        ReplaceSubsetPrefix(descriptor, PdfNames.FontName);
                                    PdfCosStream fontFileStream = new PdfCosStream();
                                    fontFileStream.InternalStream = Filter.UncheckNode(working);
                                    fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                    // Length1 is the length of working, the data handed to
                                    // Filter.UncheckNode, while the stream itself is marked
                                    // FlateDecode.
                                    fontFileStream[PdfNames.Length1] = new PdfCosNumber(working.Length);
                                    descriptor[PdfNames.FontFile2] = fontFileStream;
                                    if (widths.Length > 0)
                                    {
                                        PdfCosStream cidSetStream = new PdfCosStream();
                                        cidSetStream.InternalStream = Filter.UncheckNode(widths);
                                        cidSetStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                        descriptor[PdfNames.CIDSet] = cidSetStream;
                                    }
                                }
                                // Writing handlerID here is what lets the check above skip this
                                // font on a later call with the same fontId.
                                fontDictionary[PdfCustomNames.handlerID] = new FunctionFactory(fontId);
                            }
                        }
                    }
                }
            }

            PdfCosDictionary xobjects = (resources[PdfNames.XObject] as PdfCosDictionary);
            if (xobjects != null)
            {
                // Only XObjects whose ViewCommand result matches the compared string are searched.
                // Their own Resources go through a recursive call that shares processedResources
                // and fontId.
                string[] xobjectKeys = xobjects.Keys;
                PdfCosName xobjectName = null;
                for (int i = 0; i < xobjectKeys.Length; i++)
                {
                    xobjectName = PdfNames.GetMatchingName(xobjectKeys[i]);
                    PdfCosDictionary xobject = xobjects[xobjectName] as PdfCosDictionary;
                    if (xobject != null)
                    {
                        if (xobject.ViewCommand(ClientSettings.CloneDirectory(439), "") == ClientSettings.CloneDirectory(14729))
                        {
                            PdfCosDictionary xobjectResources = xobject[PdfNames.Resources] as PdfCosDictionary;
                            if (xobjectResources != null)
                            {
                                EmbedFonts(xobjectResources, processedResources, fontId);
                            }
                        }
                    }
                }
            }
        }

        private static void ReplaceSubsetPrefix(PdfCosDictionary dictionary, PdfCosName key)
        {
            // A missing key yields the default passed here. When the CloneDirectory(25386) string
            // occurs, everything up to and including the character at its first position is
            // replaced by the CloneDirectory(131) text, and the result is stored back as a name.
            string value = dictionary.GetKeyValueAsString(key, "");
            int index1 = value.IndexOf(ClientSettings.CloneDirectory(25386));
            if (index1 != -1)
            {
                value = ClientSettings.CloneDirectory(131) + value.Substring(index1 + 1);
                dictionary[key] = new PdfCosName(value);
            }
        }

        internal static PdfCosDictionary MergeResources(PdfCosDictionary first, PdfCosDictionary second)
        {
            // All seven groups are merged from first before any from second. MergeResourceGroup
            // never overwrites an existing entry, so first wins whenever both define the same
            // resource name. A fixed array of four names is then stored under its own key.
            PdfCosDictionary dictionary = new PdfCosDictionary();
            MergeResourceGroup(ClientSettings.CloneDirectory(25389), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(25400), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(25417), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(25438), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(15499), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(25455), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(1384), dictionary, first);
            MergeResourceGroup(ClientSettings.CloneDirectory(25389), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(25400), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(25417), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(25438), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(15499), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(25455), dictionary, second);
            MergeResourceGroup(ClientSettings.CloneDirectory(1384), dictionary, second);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(ClientSettings.CloneDirectory(25478)));
            procSet.Add(new PdfCosName(ClientSettings.CloneDirectory(16728)));
            procSet.Add(new PdfCosName(ClientSettings.CloneDirectory(25487)));
            procSet.Add(new PdfCosName(ClientSettings.CloneDirectory(25502)));
            dictionary[ClientSettings.CloneDirectory(25517)] = procSet;
            return dictionary;
        }

        private static void MergeResourceGroup(string groupName, PdfCosDictionary target, PdfCosDictionary source)
        {
            // A null source, or one without the group, leaves target unchanged, so either argument
            // of MergeResources may be null.
            if (source == null)
                return;
            if (source[groupName] == null)
                return;
            PdfCosName name = PdfNames.GetMatchingName(groupName);
            PdfCosDictionary items = target[name] as PdfCosDictionary;
            // The group dictionary is created in target on first use and reused for later sources.
            if (items == null)
            {
                items = new PdfCosDictionary();
                target[groupName] = items;
            }
            source = source[name] as PdfCosDictionary;
            if (source != null)
            {
                // Only keys missing from the target group are copied, so entries already present
                // keep their values.
                foreach (string key in source.Keys)
                    if (items[key] == null)
                        items[key] = source[key];
            }
        }

        internal static PdfCosObject GetInheritedValue(PdfCosDictionary dictionary, PdfCosName key)
        {
            PdfCosDictionary parent = null;
            // The key is read on the dictionary itself first, then on each Parent in turn, and the
            // first non-null value found is returned.
            PdfCosObject item = dictionary[key];
            if (item == null)
            {
                parent = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (parent != null)
                {
                    item = parent[key];
                    if (item != null)
                        break;
                    PdfCosDictionary next = parent[PdfNames.Parent] as PdfCosDictionary;
                    // A Parent that points to itself, or a missing Parent, ends the walk with
                    // null, so a self-loop cannot spin forever.
                    if (next == parent || next == null)
                    {
                        item = null;
                        break;
                    }
                    parent = next;
                }
            }
            return item;
        }

        internal static PdfCosArray GetPageBox(PdfCosDictionary page)
        {
            // A CropBox found anywhere up the Parent chain is preferred over the MediaBox, even
            // over one set on the page itself. Null is returned when neither is found.
            PdfCosArray box = GetInheritedValue(page, PdfNames.CropBox) as PdfCosArray;
            if (box == null)
                box = GetInheritedValue(page, PdfNames.MediaBox) as PdfCosArray;
            return box;
        }
    }
}
