/*
 * Converts between PDF page coordinates and coordinates relative to the page box under the page's
 * rotation, and prepares page resources for output. The point helpers take CropBox, falling back
 * to MediaBox, and Rotation from the page, then map coordinates case by case on the rotation;
 * PrintTextFile and OpenDrive apply them to rectangle corners. PrintBookmark walks a resource
 * dictionary and the resources of its form XObjects to embed font files. RemoveEditor merges two
 * resource dictionaries, and ReplaceDockingPane finds entries inherited through Parent links.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    class StubScope
    {
        public StubScope()
        {
        }

        /// <summary>
        /// Works on a copy of the point, so the caller's point is left unchanged.
        /// </summary>
        internal static PdfPoint ReplaceSelection(PdfPoint point, PdfPage page)
        {
            // get page size
            PdfStandardRectangle mediabox = page.CropBox;
            if (mediabox == null)
                mediabox = page.MediaBox;

            PdfPoint location = new PdfPoint(point.firstGenerator, point.childData);

            // align coordinates to page rotation
            ReplaceSelection(location, mediabox.LLX, mediabox.LLY, mediabox.URX, mediabox.URY, page.Rotation);

            return location;
        }

        /// <summary>
        /// Rewrites point in place from page space to box-relative coordinates for the given
        /// rotation; for rotation 0 they are measured from the box's top-left corner. Example: box
        /// 0, 0, 612, 792, rotation 0 and point (100, 700) give (100, 92). Each negative angle uses
        /// the formula of the positive one it equals modulo 360, so -90 matches 270 and -270
        /// matches 90. Any other value, such as 45 or 360, leaves both results at 0 and sets the
        /// point to (0, 0).
        /// </summary>
        internal static void ReplaceSelection(PdfPoint point, double left, double bottom, double right, double top, int rotation)
        {
            double newx = 0;
            double newy = 0;
            switch (rotation)
            {
                case 0:
                    // default pdf rotation
                    newx = point.firstGenerator - left;
                    newy = top - point.childData;
                    break;
                case 90:
                    newx = point.childData - bottom;
                    newy = point.firstGenerator - left;
                    break;
                case 180:
                    // upside down
                    newx = right - point.firstGenerator;
                    newy = point.childData - bottom;

                    break;
                case 270:
                    newx = top - point.childData;
                    newy = right - point.firstGenerator;
                    break;
                case -90:
                    newx = top - point.childData;
                    newy = right - point.firstGenerator;
                    break;
                case -180:
                    // upside down
                    newx = right - point.firstGenerator;
                    newy = point.childData - bottom;

                    break;
                case -270:
                    newx = point.childData - bottom;
                    newy = point.firstGenerator - left;
                    break;
            }
            // set point
            point.firstGenerator = newx;
            point.childData = newy;
        }

        /// <summary>
        /// Uses the same box choice as ReplaceSelection, then delegates with the box edges and
        /// page.Rotation.
        /// </summary>
        internal static PdfPoint RegisterOutline(PdfPoint point, PdfPage page)
        {
            // get page size
            PdfStandardRectangle mediabox = page.CropBox;
            if (mediabox == null)
                mediabox = page.MediaBox;

            double left = mediabox.LLX;
            double bottom = mediabox.LLY;
            double right = mediabox.URX;
            double top = mediabox.URY;
            int rotation = page.Rotation;

            return RegisterOutline(point, left, bottom, right, top, rotation);
        }

        /// <summary>
        /// Maps box-relative coordinates back into page space and returns a new point, leaving the
        /// argument as it is. Example: box 0, 0, 612, 792, rotation 0 and point (100, 92) give
        /// (100, 700). Negative angles reuse the positive case they equal, and an unlisted rotation
        /// returns (0, 0).
        /// </summary>
        internal static PdfPoint RegisterOutline(PdfPoint point, double left, double bottom, double right, double top, int rotation)
        {
            double newx = 0;
            double newy = 0;
            switch (rotation)
            {
                case 0:
                    // default pdf rotation
                    newx = left + point.X;
                    newy = top - point.Y;
                    break;
                case 90:
                    newx = left + point.Y;
                    newy = bottom + point.X;
                    break;
                case 180:
                    // upside down
                    newx = right - point.X;
                    newy = bottom + point.Y;
                    break;
                case 270:
                    newx = right - point.Y;
                    newy = top - point.X;
                    break;
                case -90:
                    newx = right - point.Y;
                    newy = top - point.X;
                    break;
                case -180:
                    // upside down
                    newx = right - point.X;
                    newy = bottom + point.Y;
                    break;
                case -270:
                    newx = left + point.Y;
                    newy = bottom + point.X;
                    break;
            }
            return new PdfPoint(newx, newy);
        }

        /// <summary>
        /// Converts both corners, then takes the smaller coordinates as left and top and the
        /// absolute differences as the size. This keeps the size positive wherever the rotation
        /// moves each corner. Example: corners mapped to (100, 692) and (200, 642) give left 100,
        /// top 642, width 100 and height 50.
        /// </summary>
        internal static PdfVisualRectangle PrintTextFile(PdfStandardRectangle rectangle, PdfPage page)
        {
            PdfPoint location1 = ReplaceSelection(rectangle.LL, page);
            PdfPoint location2 = ReplaceSelection(rectangle.UR, page);
            double left = System.Math.Min(location1.X, location2.X);
            double top = System.Math.Min(location1.Y, location2.Y);
            double width = System.Math.Abs(location2.X - location1.X);
            double height = System.Math.Abs(location2.Y - location1.Y);
            return new PdfVisualRectangle(left, top, width, height);
        }

        /// <summary>
        /// Converts the corner at Left, Top and the opposite corner at Left + Width, Top + Height
        /// into page space. It passes them unsorted as the lower-left and upper-right values.
        /// </summary>
        internal static PdfStandardRectangle OpenDrive(PdfVisualRectangle rectangle, PdfPage page)
        {
            PdfPoint LL = RegisterOutline(new PdfPoint(rectangle.Left, rectangle.Top), page);
            PdfPoint UR = RegisterOutline(new PdfPoint(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height), page);
            return new PdfStandardRectangle(LL.X, LL.Y, UR.X, UR.Y);
        }

        /// <summary>
        /// Embeds font programs for the fonts of a resource dictionary and recurses into form
        /// XObjects. processed records each resource dictionary already visited, so one reached
        /// twice through XObjects is handled once. Fonts are marked with a page index, so the same
        /// font met on another page is processed again.
        /// </summary>
        internal static void PrintBookmark(PdfCosDictionary resourceDictionary, Dictionary<PdfCosDictionary, PdfCosDictionary> processed, int pageIndex)
        {
            if (processed.ContainsKey(resourceDictionary))
                return;

            processed[resourceDictionary] = resourceDictionary;
            PdfCosDictionary fonts = resourceDictionary[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                // process fonts
                foreach (string key in fonts.Keys)
                {
                    PdfCosName fontname = PdfNames.GetMatchingName(key);
                    PdfCosDictionary fontinfo = fonts[fontname] as PdfCosDictionary;
                    if (fontinfo != null)
                    {
                        PackageFactory fontprovider = fontinfo[PdfCustomNames.addressDisposed] as PackageFactory;
                        if (fontprovider != null)
                        {
                            // Skips a font whose sessionList entry already equals pageIndex.
                            PdfCosNumber currentPageIndex = fontinfo[PdfCustomNames.sessionList] as PdfCosNumber;
                            if (currentPageIndex != null)
                            {
                                if (currentPageIndex.Value == pageIndex)
                                {
                                    // font already processed for this page
                                    continue;
                                }
                            }
                            MivaFen.Graphics.Fonts.Otf.OtfFont font = fontprovider.ListPartition as MivaFen.Graphics.Fonts.Otf.OtfFont;
                            // The value from ListEmulator is stored under SubSetMemory for fonts
                            // marked SubSet, whether or not the embedding below runs.
                            if (fontinfo.ListMemory("MemoryMode", "") == "SubSet")
                                fontinfo["SubSetMemory"] = font.ListEmulator();
                            // Only fonts whose TestCondition is true get a font file and a page
                            // mark; the others are never marked, so every call revisits them.
                            if (font.TestCondition)
                            {
                                PdfBlockStream cidSetStream = new PdfBlockStream();
                                // CloneMemory returns the font program and receives cidSetStream,
                                // whose length afterwards decides whether a CIDSet entry is added.
                                PdfBlockStream fontfileStream = font.CloneMemory(cidSetStream);
                                // When SplitMemory is false, the BaseFont and FontName entries are
                                // renamed by RebuildRegistry; when it is true the names stay as
                                // they are.
                                bool save = font.SplitMemory;
                                // set font name
                                if (!save)
                                    RebuildRegistry(fontinfo, PdfNames.BaseFont);
                                // add font file to pdf structure
                                PdfCosDictionary fontdescriptor = fontinfo[PdfNames.FontDescriptor] as PdfCosDictionary;
                                // A composite font keeps its descriptor in a descendant font, so
                                // the lookup falls back to DescendantFonts[0] and renames that
                                // font too.
                                if (fontdescriptor == null)
                                {
                                    PdfCosArray fontdescendants = fontinfo[PdfNames.DescendantFonts] as PdfCosArray;
                                    if (fontdescendants != null)
                                    {
                                        PdfCosDictionary fontdescendant = fontdescendants[0] as PdfCosDictionary;
                                        if (fontdescendant != null)
                                        {
                                            // set font name
                                            if (!save)
                                                RebuildRegistry(fontdescendant, PdfNames.BaseFont);
                                            fontdescriptor = fontdescendant[PdfNames.FontDescriptor] as PdfCosDictionary;
                                        }
                                    }
                                }
                                if (fontdescriptor != null)
                                {
                                    // set font file name
                                    if (!save)
                                        RebuildRegistry(fontdescriptor, PdfNames.FontName);
                                    PdfCosStream fontfile = new PdfCosStream();
                                    // The stream holds the output of Filter.DeleteProcess tagged
                                    // FlateDecode, with Length1 taken from fontfileStream.
                                    fontfile.InternalStream = MivaFen.Core.Filters.Filter.DeleteProcess(fontfileStream);
                                    fontfile[PdfNames.Filter] = PdfNames.FlateDecode;
                                    fontfile[PdfNames.Length1] = new PdfCosNumber(fontfileStream.Length);
                                    fontdescriptor[PdfNames.FontFile2] = fontfile;

                                    // add cidset stream when it applicable
                                    if (cidSetStream.Length > 0)
                                    {
                                        PdfCosStream cidset = new PdfCosStream();
                                        cidset.InternalStream = MivaFen.Core.Filters.Filter.DeleteProcess(cidSetStream);
                                        cidset[PdfNames.Filter] = PdfNames.FlateDecode;
                                        fontdescriptor[PdfNames.CIDSet] = cidset;
                                    }
                                }
                                // Stores a ViewEventArgs built from pageIndex under sessionList,
                                // the entry the check above compares with pageIndex.
                                fontinfo[PdfCustomNames.sessionList] = new ViewEventArgs(pageIndex);
                            }
                        }
                    }
                }
            }

            // Form XObjects that have their own Resources are walked with the same processed map
            // and pageIndex; other XObject subtypes are ignored.
            PdfCosDictionary xobjects = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
            if (xobjects != null)
            {
                // process xobjects recursive
                string[] xkeys = xobjects.Keys;
                PdfCosName xobjectname = null;
                for (int i = 0; i < xkeys.Length; i++)
                {
                    xobjectname = PdfNames.GetMatchingName(xkeys[i]);
                    PdfCosDictionary xobjectinfo = xobjects[xobjectname] as PdfCosDictionary;
                    if (xobjectinfo != null)
                    {
                        if (xobjectinfo.ListMemory("Subtype", "") == "Form")
                        {
                            PdfCosDictionary resources = xobjectinfo[PdfNames.Resources] as PdfCosDictionary;
                            if (resources != null)
                                PrintBookmark(resources, processed, pageIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the stored name contains "+", everything up to and including the first "+" is
        /// replaced with "AAAAAA" and the result is stored back as a name. Names without "+" stay
        /// unchanged.
        /// </summary>
        private static void RebuildRegistry(PdfCosDictionary dictionary, PdfCosName key)
        {
            string basefont = dictionary.GetKeyValueAsString(key, "");
            int delimiterindex = basefont.IndexOf("+");
            if (delimiterindex != -1)
            {
                basefont = "AAAAAA" + basefont.Substring(delimiterindex + 1);
                dictionary[key] = new PdfCosName(basefont);
            }
        }

        /// <summary>
        /// Builds one resource dictionary from first and then second. Entries are copied only while
        /// their key is still free, so first wins on any name both define. Either argument may be
        /// null. No ProcSet is taken from the inputs; the output gets a fixed list of four names.
        /// </summary>
        internal static PdfCosDictionary RemoveEditor(PdfCosDictionary first, PdfCosDictionary second)
        {
            PdfCosDictionary output = new PdfCosDictionary();
            RemoveEditor("Annots", output, first);
            RemoveEditor("ColorSpace", output, first);
            RemoveEditor("ExtGState", output, first);
            RemoveEditor("Font", output, first);
            RemoveEditor("Pattern", output, first);
            RemoveEditor("Properties", output, first);
            RemoveEditor("Shading", output, first);
            RemoveEditor("XObject", output, first);
            RemoveEditor("Annots", output, second);
            RemoveEditor("ColorSpace", output, second);
            RemoveEditor("ExtGState", output, second);
            RemoveEditor("Font", output, second);
            RemoveEditor("Pattern", output, second);
            RemoveEditor("Properties", output, second);
            RemoveEditor("Shading", output, second);
            RemoveEditor("XObject", output, second);
            PdfCosArray ProcSetArray = new PdfCosArray();
            ProcSetArray.Add(new PdfCosName("PDF"));
            ProcSetArray.Add(new PdfCosName("Text"));
            ProcSetArray.Add(new PdfCosName("ImageB"));
            ProcSetArray.Add(new PdfCosName("ImageC"));
            output["ProcSet"] = ProcSetArray;

            return output;
        }

        /// <summary>
        /// Copies one resource category from source into output and leaves any key already in
        /// output as it is. The output category is created before the source entry is checked to be
        /// a dictionary, so output can end up with an empty category.
        /// </summary>
        private static void RemoveEditor(string entryName, PdfCosDictionary output, PdfCosDictionary source)
        {
            if (source == null || source[entryName] == null)
                return;

            // merge
            PdfCosName name = PdfNames.GetMatchingName(entryName);
            PdfCosDictionary existingEntries = output[name] as PdfCosDictionary;
            if (existingEntries == null)
            {
                existingEntries = new PdfCosDictionary();
                output[entryName] = existingEntries;
            }

            source = source[name] as PdfCosDictionary;
            if (source != null)
            {
                foreach (string key in source.Keys)
                {
                    if (existingEntries[key] == null)
                    {
                        existingEntries[key] = source[key];
                    }
                }
            }
        }

        /// <summary>
        /// Looks up key in the dictionary and, if it is absent, climbs Parent links until an
        /// ancestor has it, as page attributes are inherited in a PDF page tree. Returns null when
        /// no ancestor has the key or when a parent names itself as its Parent.
        /// </summary>
        internal static PdfCosObject ReplaceDockingPane(PdfCosDictionary dictionary, PdfCosName key)
        {
            PdfCosDictionary parent = null;
            PdfCosObject obj = dictionary[key];
            if (obj == null)
            {
                // look in parent
                parent = dictionary[PdfNames.Parent] as PdfCosDictionary;
                while (parent != null)
                {
                    obj = parent[key];
                    if (obj != null)
                        break;

                    PdfCosDictionary next = parent[PdfNames.Parent] as PdfCosDictionary;
                    if (next == parent)
                    {
                        obj = null;
                        break;
                    }

                    parent = next;
                }
            }

            return obj;
        }

        /// <summary>
        /// Returns the CropBox, its own or inherited, or else the MediaBox; the result is null when
        /// neither resolves to an array.
        /// </summary>
        internal static PdfCosArray OrderBuilder(PdfCosDictionary dictionary)
        {
            PdfCosArray mediabox = ReplaceDockingPane(dictionary, PdfNames.CropBox) as PdfCosArray;
            if (mediabox == null)
                mediabox = ReplaceDockingPane(dictionary, PdfNames.MediaBox) as PdfCosArray;
            return mediabox;
        }
    }
}
