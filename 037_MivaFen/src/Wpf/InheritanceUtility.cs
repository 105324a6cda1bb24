/*
 * Converts points and rectangles between a page's PDF space and a top-left, y-down logical space,
 * and walks PDF object trees for resources. The page-based conversions take the crop box, or the
 * media box when there is none, and pass its corners and the page rotation to the coordinate
 * overloads. The rectangle methods are built on the point methods. CollectFonts handles a resource
 * dictionary and, through qualifying XObjects, their nested resources, embedding font program
 * streams; a shared dictionary keeps each resource dictionary from being handled twice.
 * MergeResources combines parent and child resources, and GetObjectRecursive resolves a key
 * through the Parent chain, which GetActiveRectangle uses to find the crop or media box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Provides utility method to query PDF objects hierarchy.
    /// </summary>
    class InheritanceUtility
    {
        /// <summary>
        /// Converts coordinates from PDF coordinate system (left-botton corner at (0,0), y is up) to 
        /// logical coordinate system. (left-top corner at (0,0), y is down).
        /// </summary>
        /// <param name="p">PDF coordinate point.</param>
        /// <param name="page">Page.</param>
        /// <returns>Converted coordinates as PdfPoint.</returns>
        internal static MivaFen.Graphics.PdfPoint ConvertPoint(MivaFen.Graphics.PdfPoint p, PdfPage page)
        {
            // The crop box is preferred; the media box is used only when the page has no crop box.
            MivaFen.Graphics.PdfStandardRectangle mediaBox = page.CropBox;

            if (mediaBox == null)
            {
                mediaBox = page.MediaBox;
            }

            // The overload below writes into the object it receives, so it is given a new point
            // built from p's coordinates rather than p itself.
            MivaFen.Graphics.PdfPoint pt = new MivaFen.Graphics.PdfPoint(p.X, p.Y);

            ConvertPoint(pt, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, page.Rotation);

            return pt;
        }

        /// <summary>
        /// Converts coordinates from PDF coordinate system (left-botton corner at (0,0), y is up) to 
        /// logical coordinate system. (left-top corner at (0,0), y is down).
        /// </summary>
        /// <param name="p">PDF coordinate point.</param>
        /// <param name="x1">Media box llx coordinate.</param>
        /// <param name="y1">Media box lly coordinate.</param>
        /// <param name="x2">Media box urx coordinate.</param>
        /// <param name="y2">Media box ury coordinate.</param>
        /// <param name="rotation">Page rotation in degrees.</param>
        internal static void ConvertPoint(MivaFen.Graphics.PdfPoint p, double x1, double y1, double x2, double y2, int rotation)
        {
            // Each case maps the point into a corner-relative logical frame and writes the result
            // back into p. A rotation other than the seven listed matches no case, so p becomes
            // (0, 0).
            double x = 0;
            double y = 0;
            switch (rotation)
            {
                case -270:
                    {
                        x = p.Y - y1;
                        y = p.X - x1;
                        break;
                    }
                case -180:
                    {
                        x = x2 - p.X;
                        y = p.Y - y1;
                        break;
                    }
                case -90:
                    {
                        x = y2 - p.Y;
                        y = x2 - p.X;
                        break;
                    }
                // Example: box (0,0)-(612,792) and point (100,700) give (100,92). x is measured
                // from the left edge and y from the top edge.
                case 0:
                    {
                        x = p.X - x1;
                        y = y2 - p.Y;
                        break;
                    }
                // With the same box, (100,700) becomes (700,100): the axes swap, and each is
                // measured from the lower-left corner.
                case 90:
                    {
                        x = p.Y - y1;
                        y = p.X - x1;
                        break;
                    }
                case 180:
                    {
                        x = x2 - p.X;
                        y = p.Y - y1;
                        break;
                    }
                // With the same box, (100,700) becomes (92,512): each axis is measured back from
                // the upper-right corner.
                case 270:
                    {
                        x = y2 - p.Y;
                        y = x2 - p.X;
                        break;
                    }
            }
            p.X = x;
            p.Y = y;
        }

        /// <summary>
        /// Converts coordinates from logical coordinate system (left-top corner at (0,0), y is down)
        /// to PDF coordinate system (left-botton corner at (0,0), y is up).
        /// </summary>
        /// <param name="pt">Logical point.</param>
        /// <param name="page">Page.</param>
        /// <returns>PdfPoint.</returns>
        internal static MivaFen.Graphics.PdfPoint ConvertBackPoint(MivaFen.Graphics.PdfPoint pt, PdfPage page)
        {
            MivaFen.Graphics.PdfStandardRectangle mediaBox = page.CropBox;

            if (mediaBox == null)
            {
                mediaBox = page.MediaBox;
            }

            double x1 = mediaBox.LLX;
            double y1 = mediaBox.LLY;
            double x2 = mediaBox.URX;
            double y2 = mediaBox.URY;
            
            int rotation = page.Rotation;

            return ConvertBackPoint(pt, x1, y1, x2, y2, rotation);
        }

        /// <summary>
        /// Converts coordinates from logical coordinate system (left-top corner at (0,0), y is down)
        /// to PDF coordinate system (left-botton corner at (0,0), y is up).
        /// </summary>
        /// <param name="pt">Logical point.</param>
        /// <param name="x1">Media box llx coordinate.</param>
        /// <param name="y1">Media box lly coordinate.</param>
        /// <param name="x2">Media box urx coordinate.</param>
        /// <param name="y2">Media box ury coordinate.</param>
        /// <param name="rotation">Page rotation.</param>
        /// <returns>PdfPoint.</returns>
        internal static MivaFen.Graphics.PdfPoint ConvertBackPoint(MivaFen.Graphics.PdfPoint pt, double x1, double y1, double x2, double y2, int rotation)
        {
            // Each case undoes the matching case of ConvertPoint, so a point converted there and
            // back comes out unchanged for every listed rotation. Unlike ConvertPoint, this
            // overload returns a new point and does not write into pt. An unlisted rotation gives
            // (0, 0).
            double x = 0;
            double y = 0;
            switch (rotation)
            {
                case -270:
                    {
                        x = x1 + pt.Y;
                        y = y1 + pt.X;                        
                        break;
                    }
                case -180:
                    {
                        x = x2 - pt.X;
                        y = y1 + pt.Y;
                        break;
                    }
                case -90:
                    {
                        x = x2 - pt.Y;
                        y = y2 - pt.X;
                        break;
                    }
                // Example: logical (100,92) with box (0,0)-(612,792) gives back (100,700).
                case 0:
                    {
                        x = x1 + pt.X;
                        y = y2 - pt.Y;
                        break;
                    }
                case 90:
                    {
                        x = x1 + pt.Y;
                        y = y1 + pt.X;
                        break;
                    }
                case 180:
                    {
                        x = x2 - pt.X;
                        y = y1 + pt.Y;
                        break;
                    }
                case 270:
                    {
                        x = x2 - pt.Y;
                        y = y2 - pt.X;
                        break;
                    }
            }

            return new MivaFen.Graphics.PdfPoint(x, y);
        }

        /// <summary>
        /// Converts rectangle from PDF coordinate system to visual coordinate system.
        /// </summary>
        /// <param name="rect">Source rectangle.</param>
        /// <param name="page">Page.</param>
        /// <returns>PdfVisualRectangle.</returns>
        internal static MivaFen.Graphics.PdfVisualRectangle ConvertRectangle(MivaFen.Graphics.PdfStandardRectangle rect, PdfPage page)
        {
            // Each corner is converted separately. Rotation can swap or reverse the axes, so min
            // and absolute difference rebuild a top-left origin with a non-negative size.
            MivaFen.Graphics.PdfPoint pt = ConvertPoint(rect.LL, page);
            MivaFen.Graphics.PdfPoint pt2 = ConvertPoint(rect.UR, page);
            
            // Example at rotation 0 with a box 792 high: rect (100,100)-(200,300) maps LL to
            // (100,692) and UR to (200,492), giving left 100, top 492, width 100 and height 200.
            double l = Math.Min(pt.X, pt2.X);
            double t = Math.Min(pt.Y, pt2.Y);
            double w = Math.Abs(pt2.X - pt.X);
            double h = Math.Abs(pt2.Y - pt.Y);

            return new MivaFen.Graphics.PdfVisualRectangle(l, t, w, h);
        }

        /// <summary>
        /// Converts rectangle from visual coordinate system to PDF coordinate system.
        /// </summary>
        /// <param name="rect">Source rectangle.</param>
        /// <param name="page">Page.</param>
        /// <returns>PdfStandardRectangle.</returns>
        internal static MivaFen.Graphics.PdfStandardRectangle ConvertBackRectangle(MivaFen.Graphics.PdfVisualRectangle rect, PdfPage page)
        {
            // The visual top-left and bottom-right corners are converted back and passed as the
            // two corner pairs in that order, with no min/max step. At rotation 0, the example
            // above gives (100,300) and (200,100).
            MivaFen.Graphics.PdfPoint pt = ConvertBackPoint(new MivaFen.Graphics.PdfPoint(rect.Left, rect.Top), page);
            MivaFen.Graphics.PdfPoint pt2 = ConvertBackPoint(new MivaFen.Graphics.PdfPoint(rect.Left + rect.Width, rect.Top + rect.Height), page);

            return new MivaFen.Graphics.PdfStandardRectangle(pt.X, pt.Y, pt2.X, pt2.Y);
        }

        /// <summary>
        /// Collects fonts from dictionary and all children nodes.
        /// </summary>
        /// <param name="dictionary">Dictionary to process.</param>
        /// <param name="shadowFonts">Dictionary of already processed dictionaries.</param>
        /// <param name="documentIdentity">Current document identity.</param>
        internal static void CollectFonts(PdfCosDictionary dictionary, Dictionary<PdfCosDictionary, PdfCosDictionary> shadowFonts, int documentIdentity)
        {
            // shadowFonts acts as a visited set. Returning here on a repeat keeps shared or cyclic
            // XObject resources from being processed again or recursing without end.
            if (shadowFonts.ContainsKey(dictionary))
            {
                return;
            }

            // The dictionary is marked before any work or recursion, so a nested XObject that
            // points back to it stops at the check above.
            shadowFonts[dictionary] = dictionary;

            PdfCosDictionary fontDictionary = dictionary[PdfNames.Font] as PdfCosDictionary;

            if (fontDictionary != null)
            {
                string[] keys = fontDictionary.Keys;

                foreach (string keyValue in keys)
                {
                    // Keys come back as strings and are mapped to a PdfCosName for the lookup.
                    PdfCosName key = PdfNames.GetMatchingName(keyValue);
                    
                    PdfCosDictionary d = fontDictionary[key] as PdfCosDictionary;

                    if (d != null)
                    {
                        // Only font dictionaries that carry a BuilderStream under this custom key
                        // are processed; others are left untouched.
                        BuilderStream fontSource = d[PdfCustomNames.uriMap] as BuilderStream;
                        
                        if (fontSource != null)
                        {
                            // A number under reasonHeader that equals documentIdentity marks the
                            // font as already handled for this document, so it is skipped.
                            PdfCosNumber docIdentity = d[PdfCustomNames.reasonHeader] as PdfCosNumber;

                            if (docIdentity != null)
                            {
                                if (docIdentity.Value == documentIdentity)
                                {
                                    continue;
                                }
                            }

                            MivaFen.Graphics.Fonts.Otf.OtfFont otfFont = fontSource.ShowProcess as MivaFen.Graphics.Fonts.Otf.OtfFont;

                            // When the string entry under one key (empty if absent) equals a fixed
                            // value, another entry is set from the font's AddQueue result.
                            if (d.DetachIcon(MemoryInfo.BatchBuildMethod(24851), "") == MemoryInfo.BatchBuildMethod(24870))
                            {
                                d[MemoryInfo.BatchBuildMethod(24893)] = otfFont.AddQueue();
                            }

                            // Embedding happens only when CloneDevice is true. ToggleStream fills
                            // cidSetStream and returns the stream used as the font program.
                            if (otfFont.CloneDevice == true)
                            {
                                PdfBlockStream cidSetStream = new PdfBlockStream();

                                PdfBlockStream blockStream = otfFont.ToggleStream(cidSetStream);

                                bool isCid = otfFont.SelectFunction;

                                // When SelectFunction is false, the BaseFont here and in the
                                // descendant, and the FontName in the descriptor, are rewritten by
                                // ReplaceNamePrefix.
                                if (!isCid)
                                {
                                    ReplaceNamePrefix(d, PdfNames.BaseFont);
                                }

                                PdfCosDictionary fontDescriptor = d[PdfNames.FontDescriptor] as PdfCosDictionary;

                                // Without a direct descriptor, the first element of
                                // DescendantFonts is checked for one.
                                if (fontDescriptor == null)
                                {
                                    PdfCosArray descFonts = d[PdfNames.DescendantFonts] as PdfCosArray;

                                    if (descFonts != null)
                                    {
                                        PdfCosDictionary cidDesc = descFonts[0] as PdfCosDictionary;

                                        if (cidDesc != null)
                                        {
                                            if (!isCid)
                                            {
                                                ReplaceNamePrefix(cidDesc, PdfNames.BaseFont);
                                            }

                                            fontDescriptor = cidDesc[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (fontDescriptor != null)
                                {
                                    if (!isCid)
                                    {
                                        ReplaceNamePrefix(fontDescriptor, PdfNames.FontName);
                                    }

                                    // The font program is stored as FontFile2, with
                                    // SelectAssistant's output labelled FlateDecode; Length1 holds
                                    // blockStream's length before that step.
                                    PdfCosStream fontFile2 = new PdfCosStream();

                                    fontFile2.InternalStream = MivaFen.Core.Filters.Filter.SelectAssistant(blockStream);

                                    fontFile2[PdfNames.Filter] = PdfNames.FlateDecode;

                                    fontFile2[PdfNames.Length1] = new PdfCosNumber((double)blockStream.Length);

                                    fontDescriptor[PdfNames.FontFile2] = fontFile2;
                                   
                                    // CIDSet is written only when ToggleStream put bytes in
                                    // cidSetStream.
                                    if (cidSetStream.Length > 0)
                                    {
                                        PdfCosStream cidSetStr = new PdfCosStream();

                                        cidSetStr.InternalStream = MivaFen.Core.Filters.Filter.SelectAssistant(cidSetStream);

                                        cidSetStr[PdfNames.Filter] = PdfNames.FlateDecode;

                                        fontDescriptor[PdfNames.CIDSet] = cidSetStr;
                                    }
                                }

                                // The stamp is stored under the same key the skip check reads, so
                                // later calls with the same documentIdentity pass over this font.
                                // Only fonts that reached the CloneDevice branch are stamped.
                                d[PdfCustomNames.reasonHeader] = new SolutionSettings(documentIdentity);
                            }
                        }
                    }
                }
            }

            // XObjects are scanned after fonts; the recursion shares shadowFonts and
            // documentIdentity.
            PdfCosDictionary xobjectDictionary = dictionary[PdfNames.XObject] as PdfCosDictionary;

            if (xobjectDictionary != null)
            {
                string[] keys = xobjectDictionary.Keys;

                PdfCosName key = null;

                for (int i = 0; i < keys.Length; i++)
                {
                    key = PdfNames.GetMatchingName(keys[i]);

                    PdfCosDictionary x = xobjectDictionary[key] as PdfCosDictionary;

                    if (x != null)
                    {
                        // Only an XObject whose string entry under one key (empty if absent)
                        // equals a fixed value is descended into, through its own Resources.
                        if (x.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(14802))
                        {
                            PdfCosDictionary xresources = x[PdfNames.Resources] as PdfCosDictionary;

                            if (xresources != null)
                            {
                                CollectFonts(xresources, shadowFonts, documentIdentity);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a name entry. If the marker string occurs, everything up to and including the
        /// character at its first index is replaced by a fixed prefix, and the result is stored as
        /// a new PdfCosName. Otherwise the entry is unchanged. A missing entry reads as an empty
        /// string.
        /// </summary>
        private static void ReplaceNamePrefix(PdfCosDictionary dictionary, PdfCosName key)
        {
            string name = dictionary.GetKeyValueAsString(key, "");
            int i = name.IndexOf(MemoryInfo.BatchBuildMethod(24914));
            if (i != -1)
            {
                name = (MemoryInfo.BatchBuildMethod(202) + name.Substring(i + 1));
                dictionary[key] = new PdfCosName(name);
            }
        }

        /// <summary>
        /// Builds a new dictionary from seven categories, copied first from parentResources and
        /// then from resources. The private overload only fills keys not yet present, so a name
        /// defined in both keeps the parent's object. A null input contributes nothing.
        /// </summary>
        internal static PdfCosDictionary MergeResources(PdfCosDictionary parentResources, PdfCosDictionary resources)
        {
            PdfCosDictionary result = new PdfCosDictionary();

            MergeResources(MemoryInfo.BatchBuildMethod(24917), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(24928), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(24945), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(24966), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(14973), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(24983), result, parentResources);
            MergeResources(MemoryInfo.BatchBuildMethod(1550), result, parentResources);

            MergeResources(MemoryInfo.BatchBuildMethod(24917), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(24928), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(24945), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(24966), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(14973), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(24983), result, resources);
            MergeResources(MemoryInfo.BatchBuildMethod(1550), result, resources);

            // The procSet entry is always this fixed four-name array, whatever either input held.
            PdfCosArray procSet = new PdfCosArray();

            procSet.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(25006)));
            procSet.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(16202)));
            procSet.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(25015)));
            procSet.Add(new PdfCosName(MemoryInfo.BatchBuildMethod(25030)));

            result[MemoryInfo.BatchBuildMethod(25045)] = procSet;

            return result;
        }

        /// <summary>
        /// Copies one category's entries into result, creating the category dictionary on first
        /// use. Returns early when resources is null or lacks the category. The target dictionary
        /// is created before the cast below, so a category that is present but is not a dictionary
        /// still leaves an empty dictionary in result. Keys already in the target are never
        /// overwritten.
        /// </summary>
        private static void MergeResources(string category, PdfCosDictionary result, PdfCosDictionary resources)
        {
            if (resources == null || resources[category] == null)
            {
                return;
            }

            PdfCosName key = PdfNames.GetMatchingName(category);

            PdfCosDictionary resultCategory = result[key] as PdfCosDictionary;

            if (resultCategory == null)
            {
                resultCategory = new PdfCosDictionary();
                result[category] = resultCategory;
            }

            resources = resources[key] as PdfCosDictionary;

            if (resources != null)
            {
                foreach (string resourceKey in resources.Keys)
                {
                    if (resultCategory[resourceKey] == null)
                    {
                        resultCategory[resourceKey] = resources[resourceKey];
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an inheritable entry: dict itself first, then each ancestor through Parent
        /// until one has the key. Returns null when the chain ends without it, or when a dictionary
        /// names itself as Parent.
        /// </summary>
        internal static PdfCosObject GetObjectRecursive(PdfCosDictionary dict, PdfCosName key)
        {
            PdfCosDictionary current = null;
                        
            PdfCosObject o = dict[key];
            if (o == null)
            {
                current =  dict[PdfNames.Parent] as PdfCosDictionary;

                while (current != null)
                {
                    o = current[key];
                    if (o != null)
                    {
                        break;
                    }

                    PdfCosDictionary newCurrent = current[PdfNames.Parent] as PdfCosDictionary;

                    // The reference comparison stops a dictionary that is its own parent from
                    // looping.
                    if ((object)newCurrent == (object)current)
                    {
                        o = null;
                        break;
                    }

                    current = newCurrent;
                }
            }

            return o;
        }

        /// <summary>
        /// The crop box is looked up first, inherited through Parent; the media box is used only
        /// when no crop box array is found. Returns null when neither resolves to an array.
        /// </summary>
        internal static PdfCosArray GetActiveRectangle(PdfCosDictionary dict)
        {
            PdfCosArray result = GetObjectRecursive(dict, PdfNames.CropBox) as PdfCosArray;

            if (result == null)
            {
                result = GetObjectRecursive(dict, PdfNames.MediaBox) as PdfCosArray;
            }

            return result;
        }
    }
}
