/*
 * Converts points and rectangles between a page's PDF coordinate space and a top-left-origin space
 * that accounts for the crop box and page rotation, and walks PDF object graphs. The point helpers
 * come in pairs: SortPane maps page coordinates into the rotated view, EditComponent maps them
 * back, and ClearPlugin and OpenPackage apply these to rectangle corners. FormatActivity recurses
 * through resource dictionaries, replaces embedded font data for fonts that carry a DeviceLayout,
 * and records a version on each font it rebuilds. The remaining methods merge two resource
 * dictionaries and look up page attributes inherited through the Parent chain.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
    internal class DatabaseTree
    {
        /// <summary>
        /// The crop box is preferred, with the media box used when the page has none. A new point
        /// built from the input's fields is converted, so the caller's point keeps its value.
        /// </summary>
        internal static PdfPoint SortPane(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle rect = page.CropBox;
            if (rect == null)
            {
                rect = page.MediaBox;
            }

            PdfPoint result = new PdfPoint(point.activeUserData, point.generatorHandle);
            DatabaseTree.SortPane(result, rect.LLX, rect.LLY, rect.URX, rect.URY, page.Rotation);

            return result;
        }

        /// <summary>
        /// Converts the point in place. For rotation 0 the origin moves to the box's upper-left
        /// corner and y grows downward: in box 0 0 612 792, field values (100, 700) become (100,
        /// 92). Any rotation other than 0, 90, -270, 180, -180, 270 or -90 matches no case, so both
        /// fields become 0.
        /// </summary>
        internal static void SortPane(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0;
            double y = 0;

            switch (rotation)
            {
                case 0:
                    {
                        x = point.activeUserData - llx;
                        y = ury - point.generatorHandle;
                        break;
                    }
                case 90:
                case -270:
                    {
                        x = point.generatorHandle - lly;
                        y = point.activeUserData - llx;
                        break;
                    }
                case 180:
                case -180:
                    {
                        x = urx - point.activeUserData;
                        y = point.generatorHandle - lly;
                        break;
                    }
                case 270:
                case -90:
                    {
                        x = ury - point.generatorHandle;
                        y = urx - point.activeUserData;
                        break;
                    }

            }

            point.activeUserData = x;
            point.generatorHandle = y;
        }

        /// <summary>
        /// Uses the same box choice as SortPane, and the rotation is taken as stored on the page.
        /// </summary>
        internal static PdfPoint EditComponent(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle rect = page.CropBox;
            if (rect == null)
            {
                rect = page.MediaBox;
            }

            double llx = rect.LLX;
            double lly = rect.LLY;
            double urx = rect.URX;
            double ury = rect.URY;
            int rot = page.Rotation;

            PdfPoint res = DatabaseTree.EditComponent(point, llx, lly, urx, ury, rot);
            return res;
        }

        /// <summary>
        /// Maps back into page space. For rotation 0 in box 0 0 612 792, X 100 and Y 92 give (100,
        /// 700), the point SortPane produced them from. An unmatched rotation returns a new point
        /// at (0, 0).
        /// </summary>
        internal static PdfPoint EditComponent(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = 0;
            double y = 0;

            switch (rotation)
            {
                case 0:
                    {
                        x = llx + point.X;
                        y = ury - point.Y;
                        break;
                    }
                case 90:
                case -270:
                    {
                        x = llx + point.Y;
                        y = lly + point.X;
                        break;
                    }
                case 180:
                case -180:
                    {
                        x = urx - point.X;
                        y = lly + point.Y;
                        break;
                    }
                case 270:
                case -90:
                    {
                        x = urx - point.Y;
                        y = ury - point.X;
                        break;
                    }

            }

            return new PdfPoint(x, y);
        }

        internal static PdfVisualRectangle ClearPlugin(PdfStandardRectangle rect, PdfPage page)
        {
            PdfPoint llPoint = DatabaseTree.SortPane(rect.LL, page);
            PdfPoint urPoint = DatabaseTree.SortPane(rect.UR, page);

            // Rotation can swap or flip the corners. The left and top therefore come from the
            // smaller coordinates, and the size from absolute differences, so width and height
            // stay non-negative.
            double left = Math.Min(llPoint.X, urPoint.X);
            double top = Math.Min(llPoint.Y, urPoint.Y);
            double width = Math.Abs(urPoint.X - llPoint.X);
            double height = Math.Abs(urPoint.Y - llPoint.Y);

            return new PdfVisualRectangle(left, top, width, height);
        }

        internal static PdfStandardRectangle OpenPackage(PdfVisualRectangle rect, PdfPage page)
        {
            // The visual top-left corner and the opposite corner go back to page space and are
            // stored as LL and UR with no min/max, so their order follows the rotation. For
            // rotation 0 in box 0 0 612 792, rectangle (100, 92, 50, 20) yields 100 700 150 680.
            PdfPoint llPoint = DatabaseTree.EditComponent(new PdfPoint(rect.Left, rect.Top), page);
            PdfPoint urPoint = DatabaseTree.EditComponent(new PdfPoint(rect.Left + rect.Width, rect.Top + rect.Height), page);

            return new PdfStandardRectangle(llPoint.X, llPoint.Y, urPoint.X, urPoint.Y);
        }

        internal static void FormatActivity(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int version)
        {
            // visited marks dictionaries already handled. Resources shared by several XObjects, or
            // reached again through a cycle, are therefore processed once per call tree.
            if (visited.ContainsKey(resources))
            {
                return;
            }

            visited[resources] = resources;

            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                foreach (string key in fonts.Keys)
                {
                    // Keys come back as strings and are turned into names again to index the
                    // dictionary.
                    PdfCosName fontName = PdfNames.GetMatchingName(key);
                    PdfCosDictionary font = fonts[fontName] as PdfCosDictionary;
                    if (font != null)
                    {
                        DeviceLayout otfDevice = font[PdfCustomNames.filterList] as DeviceLayout;
                        if (otfDevice != null)
                        {
                            // If a number under optionsToken equals version, the font was already
                            // rebuilt for that version, so it is skipped.
                            PdfCosNumber otfVersion = font[PdfCustomNames.optionsToken] as PdfCosNumber;
                            if (otfVersion != null)
                            {
                                if (otfVersion.Value == version)
                                {
                                    continue;
                                }
                            }

                            OtfFont otfFont = otfDevice.SelectDrive as OtfFont;
                           
                            // When the font's value under one EmulatorEventArgs key equals another
                            // such string, a third key is set from otfFont.ReplaceDevice().
                            if (font.ReplaceSolution(EmulatorEventArgs.EditComponent(25323), "") == EmulatorEventArgs.EditComponent(25342))
                                font[EmulatorEventArgs.EditComponent(25365)] = otfFont.ReplaceDevice();

                            if (otfFont.FreeStore)
                            {
                                PdfBlockStream otfStream = new PdfBlockStream();
                                // TestAddin fills otfStream and returns the main font data.
                                // otfStream is written out as the CIDSet stream only if it is
                                // non-empty.
                                var cffStream = otfFont.TestAddin(otfStream);

                                var clean = otfFont.ClearAssistant;
                                // Unless ClearAssistant is set, the same name rewrite is applied
                                // to BaseFont here, to the descendant font's BaseFont, and to the
                                // descriptor's FontName.
                                if (!clean)
                                    DatabaseTree.SearchTemplate(font, PdfNames.BaseFont);

                                PdfCosDictionary desc = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                                // Composite fonts keep their descriptor on the first entry of
                                // DescendantFonts rather than on the font itself, so that is the
                                // fallback.
                                if (desc == null)
                                {
                                    PdfCosArray descendants = font[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (descendants != null)
                                    {
                                        PdfCosDictionary CIDFontDictionary = descendants[0] as PdfCosDictionary;
                                        if (CIDFontDictionary != null)
                                        {
                                            if (!clean)
                                                DatabaseTree.SearchTemplate(CIDFontDictionary, PdfNames.BaseFont);

                                            desc = CIDFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }
                                if (desc != null)
                                {
                                    if (!clean)
                                        DatabaseTree.SearchTemplate(desc, PdfNames.FontName);

                                    PdfCosStream cosStream = new PdfCosStream();
                                    // The content comes from Filter.UpdateTreeNode and is labelled
                                    // FlateDecode. Length1 holds cffStream's length before that
                                    // step, and the new stream replaces any FontFile2 already
                                    // present.
                                    cosStream.InternalStream = Filter.UpdateTreeNode(cffStream);
                                    cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                    cosStream[PdfNames.Length1] = new PdfCosNumber(cffStream.Length);
                                    desc[PdfNames.FontFile2] = cosStream;

                                    if (otfStream.Length > 0)
                                    {
                                        PdfCosStream cosStream2 = new PdfCosStream();
                                        cosStream2.InternalStream = Filter.UpdateTreeNode(otfStream);
                                        cosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
                                        desc[PdfNames.CIDSet] = cosStream2;
                                    }
                                }

                                // Stores version under the key checked above. Only fonts whose
                                // OtfFont reports FreeStore get this marker.
                                font[PdfCustomNames.optionsToken] = new EmulatorOptions(version);
                            }
                        }
                    }
                }
            }

            PdfCosDictionary XObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (XObjects != null)
            {
                string[] keys = XObjects.Keys;
                PdfCosName xObjectName = null;

                for (int i = 0; i < keys.Length; i++)
                {
                    xObjectName = PdfNames.GetMatchingName(keys[i]);
                    PdfCosDictionary xObject = XObjects[xObjectName] as PdfCosDictionary;
                    if (xObject != null)
                    {
                        // Recursion only enters XObjects whose value under one EmulatorEventArgs
                        // key matches a given string, and it reuses visited and version.
                        if (xObject.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "") == EmulatorEventArgs.EditComponent(14729))
                        {
                            PdfCosDictionary res = xObject[PdfNames.Resources] as PdfCosDictionary;
                            if (res != null)
                            {
                                DatabaseTree.FormatActivity(res, visited, version);
                            }
                        }
                    }
                }
            }
        }

        static void SearchTemplate(PdfCosDictionary dictionary, PdfCosName key)
        {
            // A missing value reads as the empty default.
            string fontName = dictionary.GetKeyValueAsString(key, "");
            // If the marker occurs, everything up to and including the character at its index is
            // replaced by another fixed string and stored back as a name. Otherwise the entry is
            // left as it is.
            int i = fontName.IndexOf(EmulatorEventArgs.EditComponent(25386));
            if (i != -1)
            {
                fontName = EmulatorEventArgs.EditComponent(131) + fontName.Substring(i + 1);
                dictionary[key] = new PdfCosName(fontName);
            }
        } 

        internal static PdfCosDictionary ClearBitmap(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
        {
            // Builds a new dictionary from seven resource categories of both inputs.
            // firstResources is merged first and the helper never overwrites an entry, so on a
            // name clash the first dictionary's object is kept. Either argument may be null.
            PdfCosDictionary resources = new PdfCosDictionary();

            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25389), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25400), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25417), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25438), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(15499), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25455), resources, firstResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(1384), resources, firstResources);

            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25389), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25400), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25417), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25438), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(15499), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(25455), resources, secondResources);
            DatabaseTree.ClearBitmap(EmulatorEventArgs.EditComponent(1384), resources, secondResources);

            // A fixed array of four names is stored under one more key.
            var pName = new PdfCosArray();
            pName.Add(new PdfCosName(EmulatorEventArgs.EditComponent(25478)));
            pName.Add(new PdfCosName(EmulatorEventArgs.EditComponent(16728)));
            pName.Add(new PdfCosName(EmulatorEventArgs.EditComponent(25487)));
            pName.Add(new PdfCosName(EmulatorEventArgs.EditComponent(25502)));
            resources[EmulatorEventArgs.EditComponent(25517)] = pName;

            return resources;
        }

        static void ClearBitmap(string resourceType, PdfCosDictionary target, PdfCosDictionary source)
        {
            // Nothing is done when the source lacks the category. If the entry exists but is not a
            // dictionary, an empty category dictionary is still added to target.
            if (source == null || source[resourceType] == null)
            {
                return;
            }

            PdfCosName resourcesName = PdfNames.GetMatchingName(resourceType);

            PdfCosDictionary existRes = target[resourcesName] as PdfCosDictionary;
            if (existRes == null)
            {
                existRes = new PdfCosDictionary();
                target[resourceType] = existRes;
            }

            source = source[resourcesName] as PdfCosDictionary;
            if (source != null)
            {
                foreach (string itemKey in source.Keys)
                {
                    // Existing target entries win, and only missing keys are copied.
                    if (existRes[itemKey] == null)
                    {
                        existRes[itemKey] = source[itemKey];
                    }
                }
            }
        }

        /// <summary>
        /// Looks the key up on the dictionary and then on each ancestor reached through Parent,
        /// returning the first hit or null when the chain ends. A dictionary whose Parent is itself
        /// ends the search with null.
        /// </summary>
        internal static PdfCosObject FindContext(PdfCosDictionary dictionary, PdfCosName key)
        {
            PdfCosDictionary parent = null;
            PdfCosObject obj = dictionary[key];
            if (obj == null)
            {
                parent = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (parent != null)
                {
                    obj = parent[key];
                    if (obj != null)
                    {
                        break;
                    }

                    PdfCosDictionary newParent = parent[PdfNames.Parent] as PdfCosDictionary;
                    if (newParent == parent)
                    {
                        obj = null;
                        break;
                    }
                    else
                    {
                        parent = newParent;
                    }
                }
            }

            return obj;
        }

        internal static PdfCosArray EnablePath(PdfCosDictionary page)
        {
            // The crop box is preferred and the media box used otherwise, each possibly inherited.
            // The result is null when neither is found as an array.
            PdfCosArray result = FindContext(page, PdfNames.CropBox) as PdfCosArray;
            if (result == null)
            {
                result = FindContext(page, PdfNames.MediaBox) as PdfCosArray;
            }

            return result;
        }
    }
}
