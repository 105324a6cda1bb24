/*
 * Converts points and rectangles between PDF page space and a rotated canvas space measured down
 * from the top, using the page's CropBox (or MediaBox) and its rotation. It also walks and edits
 * resource dictionaries. ScanFonts recursively visits font and XObject resources, writes embedded
 * font streams into font descriptors and marks each font with the subset number used.
 * MergeResources combines two resource dictionaries, with the first one's entries taking
 * precedence. GetInheritedValue and GetBoxArray read page attributes through the Parent chain. For
 * rotations 0, 90, 180 and 270 (or their negative equivalents), each MapPointToPage case undoes
 * the matching MapPointToCanvas case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using PdfPoint = MivaFen.Graphics.PdfPoint;
using PdfStandardRectangle = MivaFen.Graphics.PdfStandardRectangle;
using PdfVisualRectangle = MivaFen.Graphics.PdfVisualRectangle;

namespace MivaFen.Xamarin.Android
{
    class StreamHelper
    {
        /// <summary>
        /// Maps a new copy of point, so the caller's PdfPoint is not changed. CropBox is preferred,
        /// and MediaBox is used when CropBox is null.
        /// </summary>
        internal static PdfPoint MapPointToCanvas(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle box = page.CropBox;
            if (box == null)
            { box = page.MediaBox; }
            PdfPoint result = new PdfPoint(point.X, point.Y);
            MapPointToCanvas(result, box.LLX, box.LLY, box.URX, box.URY, page.Rotation);
            return result;
        }

        /// <summary>
        /// Rewrites point in place. With box 0,0,612,792 and point (100,700), rotation 0 gives
        /// (100,92), 90 gives (700,100), 180 gives (512,700) and 270 gives (92,512). Any other
        /// rotation value leaves the point at (0,0).
        /// </summary>
        internal static void MapPointToCanvas(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double tmpX = 0.0;
            double tmpY = 0.0;

            switch (rotation)
            {
                case 0:
                    // Rotation 0 only shifts x by llx and flips y so it is measured down from ury.
                    tmpX = point.X - llx;
                    tmpY = ury - point.Y;
                    break;

                case 90:
                case -270:
                    tmpX = point.Y - lly;
                    tmpY = point.X - llx;
                    break;

                case 180:
                case -180:
                    tmpX = urx - point.X;
                    tmpY = point.Y - lly;
                    break;

                case 270:
                case -90:
                    tmpX = ury - point.Y;
                    tmpY = urx - point.X;
                    break;
            }

            point.X = tmpX;
            point.Y = tmpY;
        }

        /// <summary>
        /// Uses the same box selection as MapPointToCanvas and returns a new point.
        /// </summary>
        internal static PdfPoint MapPointToPage(PdfPoint canvasPoint, PdfPage page)
        {
            PdfStandardRectangle box = page.CropBox;
            if (box == null)
            { box = page.MediaBox; }
            double llx = box.LLX;
            double lly = box.LLY;
            double urx = box.URX;
            double ury = box.URY;
            int rotation = page.Rotation;
            PdfPoint result = MapPointToPage(canvasPoint, llx, lly, urx, ury, rotation);
            return result;
        }

        /// <summary>
        /// Each case undoes the matching canvas case, so the examples above map back to (100,700).
        /// For example, at 270, (92,512) gives (612 - 512, 792 - 92). An unlisted rotation returns
        /// (0,0).
        /// </summary>
        internal static PdfPoint MapPointToPage(PdfPoint canvasPoint, double llx, double lly, double urx, double ury, int rotation)
        {
            double tmpX = 0.0;
            double tmpY = 0.0;

            switch (rotation)
            {
                case 0:
                    tmpX = llx + canvasPoint.X;
                    tmpY = ury - canvasPoint.Y;
                    break;

                case 90:
                case -270:
                    tmpX = llx + canvasPoint.Y;
                    tmpY = lly + canvasPoint.X;
                    break;

                case 180:
                case -180:
                    tmpX = urx - canvasPoint.X;
                    tmpY = lly + canvasPoint.Y;
                    break;

                case 270:
                case -90:
                    tmpX = urx - canvasPoint.Y;
                    tmpY = ury - canvasPoint.X;
                    break;
            }
            return new Graphics.PdfPoint(tmpX, tmpY);
        }

        /// <summary>
        /// Both corners are mapped separately. Because rotation can swap which corner lies left or
        /// top, Min and Abs rebuild a rectangle with non-negative width and height.
        /// </summary>
        internal static PdfVisualRectangle MapRectangleToCanvas(PdfStandardRectangle rectangle, PdfPage page)
        {
            PdfPoint llp = MapPointToCanvas(rectangle.LL, page);
            PdfPoint urp = MapPointToCanvas(rectangle.UR, page);

            double left = Math.Min(llp.X, urp.X);
            double top = Math.Min(llp.Y, urp.Y);
            double width = Math.Abs(urp.X - llp.X);
            double height = Math.Abs(urp.Y - llp.Y);
            PdfVisualRectangle result = new PdfVisualRectangle(left, top, width, height);
            return result;
        }

        /// <summary>
        /// The top-left and bottom-right visual corners are mapped and passed in that order,
        /// without the Min/Abs reordering that MapRectangleToCanvas applies.
        /// </summary>
        internal static PdfStandardRectangle MapRectangleToPage(PdfVisualRectangle rectangle, PdfPage page)
        {
            PdfPoint ll = MapPointToPage(new PdfPoint(rectangle.Left, rectangle.Top), page);
            PdfPoint ur = MapPointToPage(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            PdfStandardRectangle result = new PdfStandardRectangle(ll.X, ll.Y, ur.X, ur.Y);
            return result;
        }

        /// <summary>
        /// processedDictionary acts as a visited set. It is filled before fonts and XObjects are
        /// scanned, so a resources dictionary already present returns at once. This prevents
        /// repeated work and endless recursion when XObjects share or lead back to the same
        /// resources.
        /// </summary>
        internal static void ScanFonts(PdfCosDictionary resourcesDictionary, Dictionary<PdfCosDictionary, PdfCosDictionary> processedDictionary, int subset)
        {
            if (processedDictionary.ContainsKey(resourcesDictionary))
            { return; }

            processedDictionary[resourcesDictionary] = resourcesDictionary;

            PdfCosObject obj = resourcesDictionary[PdfNames.Font];
            PdfCosDictionary fontsDictionary;
            fontsDictionary = obj as PdfCosDictionary;
            if (fontsDictionary != null)
            {
                string[] fontNames = fontsDictionary.Keys;
                foreach (string fontName in fontNames)
                {
                    PdfCosName name = PdfNames.GetMatchingName(fontName);
                    PdfCosDictionary fontDictionary = fontsDictionary[name] as PdfCosDictionary;
                    if (fontDictionary != null)
                    {
                        // Only fonts carrying a ConnectionConverter under containerCache are
                        // processed.
                        var cosNo = fontDictionary[PdfCustomNames.containerCache] as ConnectionConverter;
                        if (cosNo != null)
                        {
                            // A font is skipped when its cancelEnabled entry reads as a
                            // PdfCosNumber equal to subset. The entry written at the end of
                            // embedding is an IconTable built from subset.
                            var embeddingSubset = fontDictionary[PdfCustomNames.cancelEnabled] as PdfCosNumber;
                            if (embeddingSubset != null)
                            {
                                if (embeddingSubset.Value == subset)
                                { continue; }
                            }

                            MivaFen.Graphics.Fonts.Otf.OtfFont otfFont = cosNo.CheckOutline as MivaFen.Graphics.Fonts.Otf.OtfFont;
                            // When the font dictionary's value under one key matches a given
                            // string, another entry is set from otfFont.PublishPartition(). This
                            // happens whether or not embedding follows.
                            string fontKeyValue = fontDictionary.NavigateControl(FunctionResolver.OpenNode(24812), "");
                            if (fontKeyValue == FunctionResolver.OpenNode(24831))
                            { fontDictionary[FunctionResolver.OpenNode(24854)] = otfFont.PublishPartition(); }

                            // Embedding runs only when EditFunction is true. SearchReference
                            // returns the font file stream and is handed cidSetStream, whose
                            // length later decides whether a CIDSet is written.
                            if (otfFont.EditFunction)
                            {

                                PdfBlockStream cidSetStream = new PdfBlockStream();
                                PdfBlockStream fontFile2Stream = otfFont.SearchReference(cidSetStream);

                                bool embedSubset = otfFont.DisposeIcon;

                                // When DisposeIcon is false, RemoveSubsetTag is applied to the
                                // font's BaseFont, to the first descendant font's BaseFont, and to
                                // the descriptor's FontName.
                                if (!embedSubset)
                                { RemoveSubsetTag(fontDictionary, PdfNames.BaseFont); }

                                // The descriptor is looked for on the font first, then on the
                                // first DescendantFonts entry. If neither has one, no streams are
                                // written, but the font is still marked with subset.
                                PdfCosDictionary fontDictionaryDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                if (fontDictionaryDescriptor == null)
                                {
                                    PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (descendantFonts != null)
                                    {
                                        PdfCosDictionary descendantFontDictionary = descendantFonts[0] as PdfCosDictionary;
                                        if (descendantFontDictionary != null)
                                        {
                                            if (!embedSubset)
                                            { RemoveSubsetTag(descendantFontDictionary, PdfNames.BaseFont); }

                                            fontDictionaryDescriptor = descendantFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (fontDictionaryDescriptor != null)
                                {
                                    if (!embedSubset)
                                    { RemoveSubsetTag(fontDictionaryDescriptor, PdfNames.FontName); }

                                    // The new FontFile2 stream holds the output of
                                    // Filter.RemoveStream and is labelled FlateDecode. Length1
                                    // records fontFile2Stream's length.
                                    PdfCosStream fontStream1 = new PdfCosStream();
                                    fontStream1.InternalStream = Filter.RemoveStream(fontFile2Stream);
                                    fontStream1[PdfNames.Filter] = PdfNames.FlateDecode;
                                    fontStream1[PdfNames.Length1] = new PdfCosNumber(fontFile2Stream.Length);
                                    fontDictionaryDescriptor[PdfNames.FontFile2] = fontStream1;
                                    // A CIDSet is attached only when cidSetStream received data.
                                    if (cidSetStream.Length > 0)
                                    {
                                        PdfCosStream cidSetStreamCos = new PdfCosStream();
                                        cidSetStreamCos.InternalStream = Filter.RemoveStream(cidSetStream);
                                        cidSetStreamCos[PdfNames.Filter] = PdfNames.FlateDecode;
                                        fontDictionaryDescriptor[PdfNames.CIDSet] = cidSetStreamCos;
                                    }
                                }

                                fontDictionary[PdfCustomNames.cancelEnabled] = new IconTable(subset);
                            }
                        }
                    }
                }
            }

            PdfCosDictionary xObjectsDictionary;
            PdfCosDictionary resourceDictionary;
            // Each XObject whose value under one key matches a given string is followed into its
            // own Resources. The same visited set and subset are used, so nested fonts are treated
            // the same way.
            obj = resourcesDictionary[PdfNames.XObject];
            xObjectsDictionary = obj as PdfCosDictionary;
            if (xObjectsDictionary != null)
            {
                string[] xobjects = xObjectsDictionary.Keys;
                PdfCosName xObjectDictionaryName = null;
                for (int i = 0; i < xobjects.Length; ++i)
                {
                    xObjectDictionaryName = PdfNames.GetMatchingName(xobjects[i]);
                    PdfCosDictionary xObjectDictionary = xObjectsDictionary[xObjectDictionaryName] as PdfCosDictionary;
                    if (xObjectDictionary != null)
                    {
                        string xObjectKeyValue = xObjectDictionary.NavigateControl(FunctionResolver.OpenNode(439), "");
                        if (xObjectKeyValue == FunctionResolver.OpenNode(14871))
                        {
                            resourceDictionary = xObjectDictionary[PdfNames.Resources] as PdfCosDictionary;
                            if (resourceDictionary != null)
                            { ScanFonts(resourceDictionary, processedDictionary, subset); }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for a separator in the entry's string value. If found, the entry becomes a name
        /// made of a fixed prefix and the text after the separator; otherwise it is left unchanged.
        /// </summary>
        private static void RemoveSubsetTag(PdfCosDictionary dictionary, PdfCosName key)
        {
            string val = dictionary.GetKeyValueAsString(key, "");
            int separatorIndex = val.IndexOf(FunctionResolver.OpenNode(24875));
            if (separatorIndex != -1)
            {
                val = FunctionResolver.OpenNode(131) + val.Substring(separatorIndex + 1);
                dictionary[key] = new PdfCosName(val);
            }
        }

        /// <summary>
        /// Builds a new dictionary. Seven resource categories are merged from dictionary1 and then
        /// from dictionary2. Because MergeResourceEntry never overwrites, dictionary1 wins when
        /// both define the same resource name. A fixed four-name array is stored under one further
        /// key. Either argument may be null.
        /// </summary>
        internal static PdfCosDictionary MergeResources(PdfCosDictionary dictionary1, PdfCosDictionary dictionary2)
        {
            PdfCosDictionary result = new PdfCosDictionary();
            MergeResourceEntry(FunctionResolver.OpenNode(24878), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(24889), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(24906), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(24927), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(14973), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(24944), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(1384), result, dictionary1);
            MergeResourceEntry(FunctionResolver.OpenNode(24878), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(24889), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(24906), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(24927), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(14973), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(24944), result, dictionary2);
            MergeResourceEntry(FunctionResolver.OpenNode(1384), result, dictionary2);
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(FunctionResolver.OpenNode(24967)));
            procSet.Add(new PdfCosName(FunctionResolver.OpenNode(16202)));
            procSet.Add(new PdfCosName(FunctionResolver.OpenNode(24976)));
            procSet.Add(new PdfCosName(FunctionResolver.OpenNode(24991)));
            result[FunctionResolver.OpenNode(25006)] = procSet;
            return result;
        }

        /// <summary>
        /// Returns when child is null or lacks menuKey. Otherwise the parent's sub-dictionary is
        /// created if missing, even when child's entry is not a dictionary. Each key of child's
        /// sub-dictionary is copied only where the parent has none yet.
        /// </summary>
        private static void MergeResourceEntry(string menuKey, PdfCosDictionary parent, PdfCosDictionary child)
        {
            if (child == null || child[menuKey] == null)
            { return; }

            PdfCosName pdfMenuKey = PdfNames.GetMatchingName(menuKey);
            PdfCosDictionary parentMenuDictionary = parent[pdfMenuKey] as PdfCosDictionary;
            if (parentMenuDictionary == null)
            {
                parentMenuDictionary = new PdfCosDictionary();
                parent[menuKey] = parentMenuDictionary;
            }

            child = child[pdfMenuKey] as PdfCosDictionary;
            if (child != null)
            {
                string[] menuKeys = child.Keys;
                foreach (string key in menuKeys)
                {
                    if (parentMenuDictionary[key] == null)
                    { parentMenuDictionary[key] = child[key]; }
                }
            }
        }

        /// <summary>
        /// Returns the key's value from dictionary itself or, if absent there, from the nearest
        /// Parent that has it. Returns null when no dictionary in the chain has the key.
        /// </summary>
        internal static PdfCosObject GetInheritedValue(PdfCosDictionary dictionary, PdfCosName pdfKey)
        {
            PdfCosDictionary loopParentDictionary = null;

            PdfCosObject obj = (PdfCosObject)dictionary[pdfKey];
            if (obj == null)
            {
                loopParentDictionary = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (loopParentDictionary != null)
                {
                    obj = loopParentDictionary[pdfKey];
                    if (obj != null)
                    { break; }

                    PdfCosDictionary p = loopParentDictionary[PdfNames.Parent] as PdfCosDictionary;
                    // A dictionary that names itself as its own Parent ends the walk.
                    if (p == loopParentDictionary)
                    { break; }

                    loopParentDictionary = p;
                }
            }

            return obj;
        }

        /// <summary>
        /// Prefers the inherited CropBox array and falls back to the inherited MediaBox. Returns
        /// null when neither is an array.
        /// </summary>
        internal static PdfCosArray GetBoxArray(PdfCosDictionary dictionary)
        {
            PdfCosArray zeroeBoxArray = GetInheritedValue(dictionary, PdfNames.CropBox) as PdfCosArray;
            if (zeroeBoxArray == null)
            { zeroeBoxArray = GetInheritedValue(dictionary, PdfNames.MediaBox) as PdfCosArray; }
            return zeroeBoxArray;
        }
    }
}
