/*
 * Converts between PDF page space and rotated visual space, and handles page resource
 * dictionaries. PrintTeltanex and SplitClient map points using the crop box, or the media box when
 * there is none, together with the page rotation, and UncheckTemplate and AttachServer apply them
 * to rectangle corners. EnableToolbar walks a resource dictionary and its nested XObjects,
 * embedding regenerated font data for fonts that carry a custom stream, and stamps each font with
 * a version so that later runs skip it. BatchBuildAction merges two resource dictionaries, and
 * LoadDialog and FindClient look up page attributes inherited through Parent links.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ClientSite
    {
        /// <summary>
        /// Converts a copy, so the caller's point is left unchanged; CropBox takes priority over
        /// MediaBox.
        /// </summary>
        internal static Graphics.PdfPoint PrintTeltanex(Graphics.PdfPoint point, PdfPage page)
        {
            Graphics.PdfStandardRectangle cropBox = page.CropBox ?? page.MediaBox;

            Graphics.PdfPoint result = new Graphics.PdfPoint(point.X, point.Y);

            PrintTeltanex(result, cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, page.Rotation);
            
            return result;
        }

        /// <summary>
        /// Changes point in place. For example, with box (0,0,612,792) and rotation 0, the point
        /// (100,700) becomes (100,92): x is measured from the left edge and y from the top edge. A
        /// rotation other than 0, ±90, ±180 or ±270 falls to the default case and sets the point to
        /// (0,0).
        /// </summary>
        internal static void PrintTeltanex(Graphics.PdfPoint point, double left, double bottom, double right, double top, int rotation)
        {
            double tempX = 0;
            double tempY = 0;
            
            switch (rotation)
            {
                case -270:
                case 90:
                {
                    // At 90 degrees the axes swap: visual x is the distance from the bottom edge
                    // and visual y the distance from the left edge.
                    tempX = point.Y - bottom;
                    tempY = point.X - left;
                    break;
                }
                case -180:
                case 180:
                {
                    tempX = right - point.X;
                    tempY = point.Y - bottom;
                    break;
                }
                case -90:
                case 270:
                {
                    tempX = top - point.Y;
                    tempY = right - point.X;
                    break;
                }
                case 0:
                {
                    tempX = point.X - left;
                    tempY = top - point.Y;
                    break;
                }
                default:
                {
                    break;
                }
            }

            // Both temporaries are computed from the original coordinates before either is written
            // back, because each case reads both X and Y.
            point.X = tempX;
            point.Y = tempY;
        }
        
        /// <summary>
        /// Inverse of PrintTeltanex: maps a visual point back to page space with the same box and
        /// rotation.
        /// </summary>
        internal static Graphics.PdfPoint SplitClient(Graphics.PdfPoint point, PdfPage page)
        {
            // Uses the same box choice as the forward mapping, so both map through the same frame.
            Graphics.PdfStandardRectangle cropBox = page.CropBox ?? page.MediaBox;

            double left = cropBox.LLX;
            double bottom = cropBox.LLY;
            double right = cropBox.URX;
            double top = cropBox.URY;
            int rotation = page.Rotation;
            
            return SplitClient(point, left, bottom, right, top, rotation);
        }

        /// <summary>
        /// Returns a new point and leaves the argument unchanged. At rotation 0 it reverses the
        /// forward map: (100,92) with box (0,0,612,792) gives (100,700). Unhandled rotations return
        /// (0,0).
        /// </summary>
        internal static Graphics.PdfPoint SplitClient(Graphics.PdfPoint point, double left, double bottom, double right, double top, int rotation)
        {
            double x = 0;
            double y = 0;
            
            switch (rotation)
            {
                case -90:
                case 270:
                {
                    x = right - point.Y;
                    y = top - point.X;
                    break;
                }
                case -180:
                case 180:
                {
                    x = right - point.X;
                    y = bottom + point.Y;
                    break;
                }
                case -270:
                case 90:
                {

                    x = left + point.Y;
                    y = bottom + point.X;
                    break;
                }
                case 0:
                {
                    x = left + point.X;
                    y = top - point.Y;
                    break;
                }
                default:
                {
                    break;
                }
            }
          
            return new Graphics.PdfPoint(x, y);
        }
        
        internal static Graphics.PdfVisualRectangle UncheckTemplate(Graphics.PdfStandardRectangle rectangle, PdfPage page)
        {
            // Converts both corners and then normalises with Min and Abs, because the mapping can
            // swap which corner is lower; at rotation 0, for example, the page's LL corner gets
            // the larger visual y.
            var p1 = PrintTeltanex(rectangle.LL, page);
            var p2 = PrintTeltanex(rectangle.UR, page);

            double left = Math.Min(p1.X, p2.X);
            double bottom = Math.Min(p1.Y, p2.Y);
            double width = Math.Abs(p2.X - p1.X);
            double height = Math.Abs(p2.Y - p1.Y);

            return new Graphics.PdfVisualRectangle(left, bottom, width, height);
        }

        internal static Graphics.PdfStandardRectangle AttachServer(Graphics.PdfVisualRectangle rectangle, PdfPage page)
        {
            // Maps the visual corner at (Left, Top) and the corner offset from it by Width and
            // Height back to page space, and uses the two results as they are for the rectangle's
            // corners.
            var p1 = SplitClient(new Graphics.PdfPoint(rectangle.Left, rectangle.Top), page);
            var p2 = SplitClient(new Graphics.PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            
           return new Graphics.PdfStandardRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }
        
        /// <summary>
        /// The visited map records each resource dictionary, so a dictionary reached again through
        /// shared or cyclic XObject resources is processed only once in a call tree.
        /// </summary>
        internal static void EnableToolbar(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> visited, int version)
        {
            if (visited.ContainsKey(resources))
                return;
            
            visited[resources] = resources;
            
            if (resources[PdfNames.Font] is PdfCosDictionary fonts)
            {
                foreach (var reference in fonts.Keys)
                {
                    var font = fonts[PdfNames.GetMatchingName(reference)] as PdfCosDictionary;

                    if (font == null)
                        continue;
                    
                    if (font[PdfCustomNames.filterInitialized] is DiskStream fontStream)
                    {
                        // A font already stamped under parentQuery with this version is skipped,
                        // so repeat calls with the same version do no work for it.
                        if (font[PdfCustomNames.parentQuery] is PdfCosNumber count && count.Value == version)
                            continue;

                        var otfFont = fontStream.QuoteDeployment as OtfFont;
                        if (font.BatchBuildMenuItem(PaneToken.SplitClient(25465), "") == PaneToken.SplitClient(25484))
                        {
                            font[PaneToken.SplitClient(25507)] = otfFont.GenerateAddin();
                        }
                        
                        // Only fonts whose OtfFont reports EditVector get new font data.
                        // HideActivity returns the font program and writes into m, which becomes
                        // the CIDSet when it is not empty.
                        if (otfFont.EditVector == true)
                        {
                            PdfBlockStream m = new PdfBlockStream();
                            PdfBlockStream stream = otfFont.HideActivity(m);
                            
                            // When ExitEditor is false, DisposeDialog rewrites the name entries in
                            // the font, its first descendant font and its descriptor.
                            bool b = otfFont.ExitEditor;

                            if (!b)
                                DisposeDialog(font, PdfNames.BaseFont);

                            var descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                            
                            if (descriptor == null)
                            {
                                // Composite fonts keep the descriptor on their first
                                // DescendantFonts entry rather than on the font itself.
                                var thisPore = font[PdfNames.DescendantFonts] as PdfCosArray;
                                if (thisPore != null)
                                {   
                                    var descendantFont = thisPore[0] as PdfCosDictionary;
                                    if (descendantFont != null)
                                    {
                                        if (!b)
                                            DisposeDialog(descendantFont, PdfNames.BaseFont);
                                        
                                        descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                                    }
                                }
                            }

                            if (descriptor != null)
                            {
                                if (!b)
                                    DisposeDialog(descriptor, PdfNames.FontName);
                
                                // The font program is stored Flate-compressed as FontFile2, with
                                // Length1 holding the uncompressed length of stream.
                                PdfCosStream fontFile = new PdfCosStream();
                                fontFile.InternalStream = Filter.OpenAddin(stream);
                                fontFile[PdfNames.Filter] = PdfNames.FlateDecode;
                                fontFile[PdfNames.Length1] = new PdfCosNumber(stream.Length);
                                descriptor[PdfNames.FontFile2] = fontFile;

                                
                                if (m.Length > 0)
                                {
                                    PdfCosStream t = new PdfCosStream();
                                    t.InternalStream = Filter.OpenAddin(m);
                                    t[PdfNames.Filter] = PdfNames.FlateDecode;
                                    descriptor[PdfNames.CIDSet] = t;
                                }
                            }
                            
                            // Records the version under parentQuery, the key that the check above
                            // reads.
                            font[PdfCustomNames.parentQuery] = new Solution(version);
                        }
                    }
                }
            }
            
            if (resources[PdfNames.XObject] is PdfCosDictionary xobjets)
            {
                var references = xobjets.Keys;
                PdfCosName referenceName = null;
                // Recurses only into XObjects whose dictionary passes the token check and has a
                // Resources dictionary, passing along the same visited map and version.
                for (int i = 0; i < references.Length; i++)
                {
                    referenceName = PdfNames.GetMatchingName(references[i]);

                    var xobjet = xobjets[referenceName] as PdfCosDictionary;
                    if (xobjet != null)
                    {
                        if (xobjet.BatchBuildMenuItem(PaneToken.SplitClient(439), "") == PaneToken.SplitClient(14871))
                        {
                            var xobjectResources = xobjet[PdfNames.Resources] as PdfCosDictionary;
                            if (xobjectResources != null)
                            {
                                EnableToolbar(xobjectResources, visited, version);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the value contains the token, it keeps everything after the character at the first
        /// match, puts another token in front and stores the result as a name. Values without the
        /// token are left unchanged.
        /// </summary>
        private static void DisposeDialog(PdfCosDictionary dictionary, PdfCosName key)
        {
            string testValue = dictionary.GetKeyValueAsString(key, "");

            int index = testValue.IndexOf(PaneToken.SplitClient(25528));
            if (index != -1)
            {
                testValue = PaneToken.SplitClient(131) + testValue.Substring(index + 1);
                dictionary[key] = new PdfCosName(testValue);
            }
        }

        /// <summary>
        /// Builds a new dictionary holding seven resource categories from both inputs, then adds a
        /// fixed four-element name array under another key. firstResources is merged first and
        /// entries already present are never replaced, so its entries win over those of
        /// secondResources when a key appears in both.
        /// </summary>
        internal static PdfCosDictionary BatchBuildAction(PdfCosDictionary firstResources, PdfCosDictionary secondResources)
        {
            PdfCosDictionary resultFonts = new PdfCosDictionary();
            
            BatchBuildAction(PaneToken.SplitClient(25531), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(25542), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(25559), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(25580), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(15641), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(25597), resultFonts, firstResources);
            BatchBuildAction(PaneToken.SplitClient(1384), resultFonts, firstResources);

            BatchBuildAction(PaneToken.SplitClient(25531), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(25542), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(25559), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(25580), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(15641), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(25597), resultFonts, secondResources);
            BatchBuildAction(PaneToken.SplitClient(1384), resultFonts, secondResources);
            
            PdfCosArray mediaBox = new PdfCosArray();
            mediaBox.Add(new PdfCosName(PaneToken.SplitClient(25620)));
            mediaBox.Add(new PdfCosName(PaneToken.SplitClient(16870)));
            mediaBox.Add(new PdfCosName(PaneToken.SplitClient(25629)));
            mediaBox.Add(new PdfCosName(PaneToken.SplitClient(25644)));
            
            resultFonts[PaneToken.SplitClient(25659)] = mediaBox;

            return resultFonts;
        }

        /// <summary>
        /// A null source, or a source without this category, changes nothing.
        /// </summary>
        private static void BatchBuildAction(string resourceName, PdfCosDictionary target, PdfCosDictionary source)
        {
            if (source == null || source[resourceName] == null)
                return;
            
            PdfCosName key = PdfNames.GetMatchingName(resourceName);
            
            // Creates the category dictionary in target the first time it is needed.
            PdfCosDictionary resultResourse = target[key] as PdfCosDictionary;
            if (resultResourse == null)
            {
                resultResourse = new PdfCosDictionary();
                target[resourceName] = resultResourse;
            }

            source = source[key] as PdfCosDictionary;
            if (source != null)
            {
                // Only keys still missing from target are copied, so the first source merged keeps
                // its values.
                foreach (var s in source.Keys)
                {
                    if (resultResourse[s] == null)
                        resultResourse[s] = source[s];
                }
            }
        }
        
        /// <summary>
        /// Returns the key's value from node or from the nearest ancestor reached through Parent,
        /// or null when none of them has it. A node that names itself as its own Parent ends the
        /// search with null.
        /// </summary>
        internal static PdfCosObject LoadDialog(PdfCosDictionary node, PdfCosName key)
        {
            PdfCosDictionary current = null;
            PdfCosObject result = node[key];
            if (result == null)
            {
                current = node[PdfNames.Parent] as PdfCosDictionary;
                while (current != null)
                {
                    result = current[key];
                    if (result != null)
                        break;

                    var nextParent = current[PdfNames.Parent] as PdfCosDictionary;
                    if ((object)nextParent == current)
                    {
                        result = null;
                        break;
                    }

                    current = nextParent;
                }
            }

            return result;
        }

        /// <summary>
        /// A CropBox, on the page or inherited, takes priority and MediaBox is the fallback; null
        /// is returned when neither is found as an array.
        /// </summary>
        internal static PdfCosArray FindClient(PdfCosDictionary page)
        {
            PdfCosArray result = LoadDialog(page, PdfNames.CropBox) as PdfCosArray;
            if (result == null)
                result = LoadDialog(page, PdfNames.MediaBox) as PdfCosArray;

            return result;
        }
    }
}
