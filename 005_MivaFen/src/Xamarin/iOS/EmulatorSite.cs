/*
 * Converts points and rectangles between PDF page space and a rotated visual space. The visual
 * origin comes from the page's CropBox, or from its MediaBox when CropBox is absent, and the page
 * Rotation picks one of four mappings. ConnectComponent maps from page space to visual space and
 * TestLine maps back, so each rotation case in one undoes the same case in the other. The file
 * also rewrites embedded OpenType font data across resource dictionaries and nested forms. It
 * merges two resource dictionaries and looks up page attributes through the Parent chain, guarding
 * against loops.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class EmulatorSite
    {
        public EmulatorSite()
        {
        }

        /// <summary>
        /// Works on a new point built from the input's activeValues and urlDisposed, so the
        /// caller's point is left unchanged.
        /// </summary>
        internal static PdfPoint ConnectComponent(PdfPoint opensHeight, PdfPage openTimer)
        {
            var mediaBox = openTimer.CropBox;

            if (mediaBox == null)
            {
                mediaBox = openTimer.MediaBox;
            }

            var point = new PdfPoint(opensHeight.activeValues, opensHeight.urlDisposed);
            ConnectComponent(point, mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY, openTimer.Rotation);
            return point;
        }

        /// <summary>
        /// Rewrites status in place. Example at rotation 0 with box 0,0,612,792: activeValues 100
        /// and urlDisposed 700 become 100 and 92, measured down from the box top. A rotation not in
        /// the listed cases, such as 45 or 360, sets both fields to 0.
        /// </summary>
        internal static void ConnectComponent(PdfPoint status, double x1, double y1, double x2, double y2, int nextData)
        {
            double x = 0.0;
            double y = 0.0;

            switch (nextData) // rotation
            {
                case 0:
                    {
                        x = status.activeValues - x1;
                        y = y2 - status.urlDisposed;
                        break;
                    }
                // A quarter turn swaps the axes: the visual x comes from urlDisposed and the
                // visual y from activeValues, both offset from the lower-left corner of the box.
                case 90:
                case -270:
                    {
                        x = status.urlDisposed - y1;
                        y = status.activeValues - x1;
                        break;
                    }
                case 180:
                case -180:
                    {
                        x = x2 - status.activeValues;
                        y = status.urlDisposed - y1;
                        break;
                    }
                case 270:
                case -90:
                    {
                        x = y2 - status.urlDisposed;
                        y = x2 - status.activeValues;
                        break;
                    }
            }

            status.activeValues = x;
            status.urlDisposed = y;
        }

        /// <summary>
        /// Reverses ConnectComponent for the same page, using the same box fallback and rotation.
        /// </summary>
        internal static PdfPoint TestLine(PdfPoint playSound, PdfPage open)
        {
            var mediaBox = open.CropBox;

            if (mediaBox == null)
            {
                mediaBox = open.MediaBox;
            }

            double x1 = mediaBox.LLX;
            double y1 = mediaBox.LLY;
            double x2 = mediaBox.URX;
            double y2 = mediaBox.URY;
            int nextData = open.Rotation;

            return TestLine(playSound, x1, y1, x2, y2, nextData);
        }

        /// <summary>
        /// Returns a new point; a rotation not in the listed cases gives 0,0. Example at rotation 0
        /// with box 0,0,612,792: X 100, Y 92 gives 100, 700, which undoes the rotation-0 case
        /// above.
        /// </summary>
        internal static PdfPoint TestLine(PdfPoint status, double x1, double y1, double x2, double y2, int nextData)
        {
            double x = 0.0;
            double y = 0.0;

            switch (nextData)
            {
                case 0:
                    {
                        x = x1 + status.X;
                        y = y2 - status.Y;
                        break;
                    }
                // With x1 = y1 = 0, X 50 and Y 30 map to 30 and 50, which matches
                // ConnectComponent's swap for the same rotation.
                case 90:
                case -270:
                    {
                        x = x1 + status.Y;
                        y = y1 + status.X;
                        break;
                    }
                case 180:
                case -180:
                    {
                        x = x2 - status.X;
                        y = y1 + status.Y;
                        break;
                    }
                case 270:
                case -90:
                    {
                        x = x2 - status.Y;
                        y = y2 - status.X;
                        break;
                    }
            }

            return new PdfPoint(x, y);
        }

        /// <summary>
        /// Both corners are converted and then reordered with Min and Abs, since rotation can put
        /// LL on any side. Example: at rotation 0 with box height 792, LL 0,0 and UR 100,50 give
        /// 0,792 and 100,742, so the result is 0,742 with size 100 by 50.
        /// </summary>
        internal static PdfVisualRectangle CheckVector(PdfStandardRectangle activeValues, PdfPage workBuffer)
        {
            var p1 = ConnectComponent(activeValues.LL, workBuffer);
            var p2 = ConnectComponent(activeValues.UR, workBuffer);

            double x = Math.Min(p1.X, p2.X);
            double y = Math.Min(p1.Y, p2.Y);
            double width = Math.Abs(p2.X - p1.X);
            double height = Math.Abs(p2.Y - p1.Y);

            return new PdfVisualRectangle(x, y, width, height);
        }

        /// <summary>
        /// Converts the top-left and bottom-right corners and passes them in that order without
        /// reordering, so the slot each value lands in depends on rotation. With the same page,
        /// 0,742 with size 100 by 50 becomes 0,50 and 100,0.
        /// </summary>
        internal static PdfStandardRectangle CopyPackage(PdfVisualRectangle rect, PdfPage open)
        {
            var p1 = TestLine(new PdfPoint(rect.Left, rect.Top), open);
            var p2 = TestLine(new PdfPoint(rect.Left + rect.Width, rect.Top + rect.Height), open);

            return new PdfStandardRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Walks a resource dictionary, and through form XObject resources every nested one,
        /// rewriting embedded data for fonts that carry a program under PdfCustomNames.keywordsMap.
        /// memory serves as a visited set, so each dictionary is handled once per call chain, even
        /// where forms share resources or refer back to each other.
        /// </summary>
        internal static void DisconnectWindow(PdfCosDictionary resources, Dictionary<PdfCosDictionary, PdfCosDictionary> memory, int versionSet)
        {
            if (memory.ContainsKey(resources))
            {
                return;
            }

            memory[resources] = resources;

            var fonts = resources[PdfNames.Font] as PdfCosDictionary;

            if (fonts != null)
            {
                foreach (string fontNameText in fonts.Keys)
                {
                    var fontName = PdfNames.GetMatchingName(fontNameText);
                    var font = fonts[fontName] as PdfCosDictionary;

                    if (font != null)
                    {
                        var fontProgram = font[PdfCustomNames.keywordsMap] as PaneTable;

                        if (fontProgram != null)
                        {
                            // A font stamped with the same versionSet on an earlier pass is
                            // skipped. The stamp is written only when JoinLine is true, so other
                            // fonts are handled again on every pass.
                            var version = font[PdfCustomNames.versionSet] as PdfCosNumber;

                            if (version != null)
                            {
                                if (version.Value == versionSet)
                                {
                                    continue;
                                }
                            }

                            var otfFp = fontProgram.DetachOptions as OtfFont;

                            // When a looked-up entry of the font equals a looked-up value, a value
                            // from OpenActivity is stored on the font; this runs whether or not
                            // subsetting follows.
                            if (font.RegisterActivator(SolutionQueue.TestLine(25465), string.Empty) == SolutionQueue.TestLine(25484))
                            {
                                font[SolutionQueue.TestLine(25507)] = otfFp.OpenActivity();
                            }

                            if (otfFp.JoinLine)
                            {
                                // subset the otf font

                                var outline = new PdfBlockStream();
                                // PrintAssembly fills outline and returns the font data stream;
                                // both are stored in the descriptor below.
                                var glyphNamesStream = otfFp.PrintAssembly(outline);

                                bool cff = otfFp.GenerateDeployment;

                                // When GenerateDeployment is false, the names in BaseFont, in the
                                // descendant font's BaseFont and in FontName all go through
                                // TestIcon.
                                if (!cff)
                                {
                                    TestIcon(font, PdfNames.BaseFont);
                                }

                                var fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

                                // Composite fonts keep the descriptor on the first DescendantFonts
                                // entry rather than on the font itself.
                                if (fontDescriptor == null)
                                {
                                    var descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;

                                    if (descendantFonts != null)
                                    {
                                        var descendantFont = descendantFonts[0] as PdfCosDictionary;

                                        if (descendantFont != null)
                                        {
                                            if (!cff)
                                            {
                                                TestIcon(descendantFont, PdfNames.BaseFont);
                                            }

                                            fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }

                                if (fontDescriptor != null)
                                {
                                    if (!cff)
                                    {
                                        TestIcon(fontDescriptor, PdfNames.FontName);
                                    }

                                    var fontFile2Stream = new PdfCosStream();
                                    fontFile2Stream.InternalStream = Core.Filters.Filter.RemoveDirectory(glyphNamesStream);
                                    fontFile2Stream[PdfNames.Filter] = PdfNames.FlateDecode;
                                    // Length1 records the length of glyphNamesStream as it was
                                    // before RemoveDirectory, while the stored stream is marked
                                    // FlateDecode.
                                    fontFile2Stream[PdfNames.Length1] = new PdfCosNumber((double)glyphNamesStream.Length);

                                    fontDescriptor[PdfNames.FontFile2] = fontFile2Stream;

                                    // An empty outline adds no CIDSet.
                                    if (outline.Length > 0)
                                    {
                                        // add a new cidset
                                        var cidSetStream = new PdfCosStream();
                                        cidSetStream.InternalStream = Core.Filters.Filter.RemoveDirectory(outline);
                                        cidSetStream[PdfNames.Filter] = PdfNames.FlateDecode;
                                        fontDescriptor[PdfNames.CIDSet] = cidSetStream;
                                    }
                                }

                                // The stamp lets later calls with the same versionSet skip this
                                // font; it is written even when no descriptor was found.
                                font[PdfCustomNames.versionSet] = new ActivityStream(versionSet);
                            }
                        }
                    }
                }
            }

            // After the fonts, each form XObject's own Resources is processed recursively with the
            // same memory and versionSet.
            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

            if (xObjects != null)
            {
                string[] tvTemplate = xObjects.Keys;
                PdfCosName setFile = null;

                for (int i = 0; i < tvTemplate.Length; i++)
                {
                    setFile = PdfNames.GetMatchingName(tvTemplate[i]);
                    var xObject = xObjects[setFile] as PdfCosDictionary;

                    if (xObject != null)
                    {
                        if (xObject.RegisterActivator(SolutionQueue.TestLine(439), string.Empty) == SolutionQueue.TestLine(14871))
                        {
                            // form xobject object
                            var xObjectResources = xObject[PdfNames.Resources] as PdfCosDictionary;

                            if (xObjectResources != null)
                            {
                                DisconnectWindow(xObjectResources, memory, versionSet);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a name value: if a looked-up string occurs in it, every character up to and
        /// including the match index is replaced by a looked-up prefix. Example: a match at index 6
        /// drops characters 0 to 6. A name without a match is left unchanged.
        /// </summary>
        private static void TestIcon(PdfCosDictionary dictionary, PdfCosName key)
        {
            string baseFont = dictionary.GetKeyValueAsString(key, string.Empty);
            int index = baseFont.IndexOf(SolutionQueue.TestLine(25528));

            if (index != -1)
            {
                baseFont = SolutionQueue.TestLine(131) + baseFont.Substring(index + 1);
                dictionary[key] = new PdfCosName(baseFont);
            }
        }

        /// <summary>
        /// Builds a new resource dictionary from two sources, merging seven categories from
        /// workBuffer first and from noTableData second. Merging only fills names that are missing,
        /// so workBuffer's entry is kept wherever both define a name. A fixed four-name array is
        /// then stored under one more key. Either argument may be null.
        /// </summary>
        internal static PdfCosDictionary OpenPlugin(PdfCosDictionary workBuffer, PdfCosDictionary noTableData)
        {
            var resources = new PdfCosDictionary();

            OpenPlugin(SolutionQueue.TestLine(25531), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(25542), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(25559), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(25580), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(15641), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(25597), resources, workBuffer);
            OpenPlugin(SolutionQueue.TestLine(1384), resources, workBuffer);

            OpenPlugin(SolutionQueue.TestLine(25531), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(25542), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(25559), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(25580), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(15641), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(25597), resources, noTableData);
            OpenPlugin(SolutionQueue.TestLine(1384), resources, noTableData);

            var procSet = new PdfCosArray();
            procSet.Add(new PdfCosName(SolutionQueue.TestLine(25620)));
            procSet.Add(new PdfCosName(SolutionQueue.TestLine(16870)));
            procSet.Add(new PdfCosName(SolutionQueue.TestLine(25629)));
            procSet.Add(new PdfCosName(SolutionQueue.TestLine(25644)));

            resources[SolutionQueue.TestLine(25659)] = procSet;

            return resources;
        }

        /// <summary>
        /// Copies the names of one category from noTableData into workBuffer without overwriting.
        /// Whenever noTableData has the category at all, workBuffer gets a category dictionary,
        /// even when nothing is copied, for example when the source entry is not a dictionary.
        /// </summary>
        private static void OpenPlugin(string resourceCategory, PdfCosDictionary workBuffer, PdfCosDictionary noTableData)
        {
            if (noTableData == null || noTableData[resourceCategory] == null)
            {
                return;
            }

            var category = PdfNames.GetMatchingName(resourceCategory);
            var workBufferCategory = workBuffer[category] as PdfCosDictionary;

            if (workBufferCategory == null)
            {
                workBufferCategory = new PdfCosDictionary();
                workBuffer[resourceCategory] = workBufferCategory;
            }

            // The parameter is reused to hold the source category dictionary.
            noTableData = noTableData[category] as PdfCosDictionary;

            if (noTableData != null)
            {
                // loop the dictionary inside the category and append to the resources if it is not already there

                foreach (string resourceName in noTableData.Keys)
                {
                    if (workBufferCategory[resourceName] == null)
                    {
                        workBufferCategory[resourceName] = noTableData[resourceName];
                    }
                }
            }
        }

        /// <summary>
        /// Looks up key on context and, if it is absent, on each Parent up the chain, returning the
        /// first value found or null. Example: a page without CropBox whose parent node has one
        /// returns the parent's value. The visited set stops any loop in the chain.
        /// </summary>
        internal static PdfCosObject ReplaceToolbar(PdfCosDictionary context, PdfCosName key)
        {
            PdfCosDictionary parent = null;
            PdfCosObject value = context[key];

            if (value == null)
            {
                parent = context[PdfNames.Parent] as PdfCosDictionary;
                var visited = new HashSet<PdfCosDictionary>();
                visited.Add(context);

                while (parent != null)
                {
                    if (!visited.Add(parent)) // a parent that was already visited ends the loop
                    {
                        value = null;
                        break;
                    }
                    value = parent[key];

                    if (value != null)
                    {
                        break;
                    }

                    PdfCosDictionary nextParent = parent[PdfNames.Parent] as PdfCosDictionary;

                    if (ReferenceEquals(nextParent, parent)) // a parent that points to itself ends the loop
                    {
                        value = null;
                        break;
                    }

                    parent = nextParent;
                }
            }

            return value;
        }

        /// <summary>
        /// Inheritable page box: the CropBox if it resolves to an array, otherwise the MediaBox;
        /// null when neither does.
        /// </summary>
        internal static PdfCosArray OpenContext(PdfCosDictionary context)
        {
            var mediaBox = ReplaceToolbar(context, PdfNames.CropBox) as PdfCosArray;

            if (mediaBox == null)
            {
                mediaBox = ReplaceToolbar(context, PdfNames.MediaBox) as PdfCosArray;
            }

            return mediaBox;
        }
    }
}
