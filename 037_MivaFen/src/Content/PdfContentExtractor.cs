/*
 * Pulls content out of one PDF page: colour spaces, visual objects, images, a single optional
 * content group, text in several shapes, content stream operators and text search results. Most
 * extractors join the page's Contents streams into one buffer, with a newline byte after each
 * stream. They then run a parser configured with the page container and the shared encoding
 * collection, and map the parser's coordinates through ControlStack.ConnectTemplate with the page.
 * The byte buffer field is shared state: methods that take a context replace it with the context's
 * buffer, while ExtractImages and ExtractOptionalContentGroup allocate 1 MiB only when it is still
 * null. Text lines, words, plain text and search all build on ExtractPositionedFragments, forcing
 * EnableExtendedInformation on and restoring the caller's value when they return normally.
 */
namespace MivaFen.Content;

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
using MivaFen.Wpf;

public class PdfContentExtractor
{
    internal const double ReferenceSize = 128d;

    /// <summary>
    /// Working buffer handed to every parser this class creates; it is replaced by
    /// context.reasonHeader on each context-taking call and otherwise reused across calls.
    /// </summary>
    private byte[] buffer;
    private PdfPage page;
    /// <summary>
    /// Created empty in the constructor and passed to the parser contexts as CopyDevice, so
    /// encodings a caller adds through Encodings take part in every later extraction.
    /// </summary>
    private PdfEncodingCollection encodings;
    /// <summary>
    /// Fraction of the current fragment's TransformedFontSize used as the line-change threshold;
    /// with font size 10 the threshold is 3, so a Y offset of 2.5 stays on the same line and 12
    /// starts a new one.
    /// </summary>
    private double lineThreshold = 0.3;

    public PdfContentExtractor(PdfPage page)
    {
        this.page = page;
        encodings = new PdfEncodingCollection();
    }

    public PdfEncodingCollection Encodings
    {
        get { return encodings; }
    }

    /// <summary>
    /// Returns an empty collection when the page has no Resources dictionary; otherwise the page
    /// resources and, recursively, the resources of its form XObjects are scanned.
    /// </summary>
    public PdfColorSpaceCollection ExtractColorSpaces()
    {
        var colorSpaces = new List<PdfColorSpace>();
        // Shared across the whole recursion so a form dictionary reached through several names, or
        // through itself, has its resources scanned only once.
        var visitedForms = new HashSet<PdfCosDictionary>();
        var resources = page.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        if (resources != null)
            CollectColorSpaces(resources, colorSpaces, visitedForms);

        return new PdfColorSpaceCollection(colorSpaces);
    }

    /// <summary>
    /// Adds every ColorSpace resource entry in key order, then descends into XObjects whose Subtype
    /// matches the string from BatchBuildMethod(14802); the same colour space found in several
    /// forms is added each time, not merged.
    /// </summary>
    private void CollectColorSpaces(PdfCosDictionary resources, List<PdfColorSpace> colorSpaces, HashSet<PdfCosDictionary> visitedForms)
    {
        var colorSpaceDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
        if (colorSpaceDictionary != null)
        {
            foreach (string name in colorSpaceDictionary.Keys)
                colorSpaces.Add(PdfColorSpace.CreateFromCosColorSpace(colorSpaceDictionary[name]));
        }

        var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
        if (xObjects == null)
            return;

        foreach (string name in xObjects.Keys)
        {
            var xObject = xObjects[name] as PdfCosDictionary;
            // Entries that are not dictionaries, or whose Subtype is missing (read as an empty
            // string) or different, are skipped.
            if (xObject == null || xObject.GetKeyValueAsString(PdfNames.Subtype, "") != MemoryInfo.BatchBuildMethod(14802))
                continue;

            var formResources = xObject[PdfNames.Resources] as PdfCosDictionary;
            // HashSet.Add returns false for an already visited form, which both ends cycles and
            // stops repeat scans; forms without their own Resources are not recorded or descended
            // into.
            if (formResources != null && visitedForms.Add(xObject))
                CollectColorSpaces(formResources, colorSpaces, visitedForms);
        }
    }

    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
    {
        return ExtractVisualObjects(includeImageData, false);
    }

    /// <summary>
    /// Convenience overloads: graphic containers are not kept by default, and a fresh extraction
    /// context is created.
    /// </summary>
    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
    {
        return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
    }

    public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
    {
        // The context supplies both the work buffer and the parser settings, so a null context is
        // rejected before any state changes.
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));

        buffer = context.reasonHeader;
        var result = new PdfVisualObjectCollection(new List<PdfVisualObject>());
        // When Contents is not an array, the empty collection created above is returned unchanged.
        var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
        if (contents != null)
        {
            var parser = new ViewCollection((PdfContentStreamContainer)page, -1, buffer);
            // The parser context carries the page container, the shared encodings, both caller
            // flags and the text extraction settings; it must be filled in before the parser reads
            // any content.
            context.ConnectPath.SaveQueue = page.ContentStreamContainer;
            context.ConnectPath.CopyDevice = encodings;
            context.ConnectPath.BuildPartition = includeImageData;
            context.ConnectPath.EnableContext = keepGraphicContainers;
            context.ConnectPath.ToggleQueue = context.TextExtractionContext;
            parser.Context = context.ConnectPath;

            // Streams are concatenated with a byte 10 after each one, so the last token of one
            // stream cannot run into the first token of the next; entries that are not streams are
            // skipped.
            var content = new PdfBlockStream();
            for (int i = 0; i < contents.Length; i++)
            {
                var contentStream = contents[i] as PdfCosStream;
                if (contentStream != null)
                {
                    contentStream.DecodedStream.WriteTo(content);
                    content.WriteByte(10);
                }
            }
            // The block stream was written to the end, so it is rewound before the parser reads
            // it.
            content.Position = 0;

            parser.ParseContent(content, true, true, new HashSet<PdfCosDictionary>());
            // Coordinates are mapped in place on the parser's own list before that list is wrapped
            // in the result collection.
            TransformVisualObjects(parser.EditDirectory);
            result = new PdfVisualObjectCollection(parser.EditDirectory);
        }

        return result;
    }

    /// <summary>
    /// Maps every coordinate of each visual object through ControlStack.ConnectTemplate with the
    /// page, writing the mapped points back into the objects' own arrays; form XObjects are handled
    /// recursively, down to their nested objects.
    /// </summary>
    private void TransformVisualObjects(IList<PdfVisualObject> visualObjects)
    {
        for (int i = 0; i < visualObjects.Count; i++)
        {
            PdfVisualObject visualObject = visualObjects[i];
            if (visualObject.Type == PdfVisualObjectType.Image)
            {
                var image = visualObject as PdfImageVisualObject;
                PdfPoint[] corners = image.Image.ImageCorners;
                for (int k = 0; k < corners.Length; k++)
                    corners[k] = ControlStack.ConnectTemplate(corners[k], page);
            }
            else if (visualObject.Type == PdfVisualObjectType.FormXObject)
            {
                var form = visualObject as PdfFormXObjectVisualObject;
                for (int k = 0; k < form.FormXObjectCorners.Length; k++)
                    form.FormXObjectCorners[k] = ControlStack.ConnectTemplate(form.FormXObjectCorners[k], page);

                TransformVisualObjects(form.VisualObjects);
            }
            else if (visualObject.Type == PdfVisualObjectType.Text)
            {
                PdfTextFragment fragment = (visualObject as PdfTextVisualObject).TextFragment;
                for (int g = 0; g < fragment.Glyphs.Count; g++)
                {
                    PdfTextGlyph glyph = fragment.Glyphs[g];
                    for (int k = 0; k < glyph.GlyphCorners.Length; k++)
                        glyph.GlyphCorners[k] = ControlStack.ConnectTemplate(glyph.GlyphCorners[k], page);
                }

                // The fragment outline is rebuilt from its mapped glyphs: corners 0 and 3 come
                // from the first glyph, corners 1 and 2 from the last; a fragment with no glyphs
                // keeps its corners unmapped.
                if (fragment.Glyphs.Count > 0)
                {
                    int last = fragment.Glyphs.Count - 1;
                    fragment.FragmentCorners[0] = fragment.Glyphs[0].GlyphCorners[0];
                    fragment.FragmentCorners[1] = fragment.Glyphs[last].GlyphCorners[1];
                    fragment.FragmentCorners[2] = fragment.Glyphs[last].GlyphCorners[2];
                    fragment.FragmentCorners[3] = fragment.Glyphs[0].GlyphCorners[3];
                }
            }
            else if (visualObject.Type == PdfVisualObjectType.Path)
            {
                var path = visualObject as PdfPathVisualObject;
                for (int p = 0; p < path.PathItems.Count; p++)
                {
                    PdfPoint[] points = path.PathItems[p].Points;
                    if (points != null)
                    {
                        for (int k = 0; k < points.Length; k++)
                            points[k] = ControlStack.ConnectTemplate(points[k], page);
                    }

                    // For a rectangle, the two mapped points are reordered into lower-left and
                    // upper-right, e.g. (10,50) and (40,20) become (10,20) and (40,50), so later
                    // code can rely on that order.
                    if (path.PathItems[p].Type == PdfPathItemType.Rectangle)
                    {
                        var lowerLeft = new PdfPoint(Math.Min(points[0].X, points[1].X), Math.Min(points[0].Y, points[1].Y));
                        var upperRight = new PdfPoint(Math.Max(points[0].X, points[1].X), Math.Max(points[0].Y, points[1].Y));
                        points[0] = lowerLeft;
                        points[1] = upperRight;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the visual-object path, each content stream is parsed separately by the same parser
    /// instance, and image corners are mapped only after all streams are done.
    /// </summary>
    public PdfVisualImageCollection ExtractImages(bool includeImageData)
    {
        // A buffer left by an earlier call is reused; only a null field triggers the
        // 1,048,576-byte allocation.
        if (buffer == null)
            buffer = new byte[1048576];

        var result = new PdfVisualImageCollection(new List<PdfVisualImage>());
        var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
        if (contents != null)
        {
            var parser = new NodeFactory((PdfContentStreamContainer)page, buffer);
            parser.CopyDisk = includeImageData;
            parser.Context = page.ContentStreamContainer;

            for (int i = 0; i < contents.Length; i++)
            {
                var contentStream = contents[i] as PdfCosStream;
                if (contentStream != null)
                    parser.ParseContent(contentStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
            }
            // Called once, after the last stream and before SelectDrive is read, so the parser can
            // finish whatever it gathered.
            parser.HandleEndParsing();

            for (int i = 0; i < parser.SelectDrive.Count; i++)
            {
                PdfPoint[] corners = parser.SelectDrive[i].ImageCorners;
                for (int k = 0; k < corners.Length; k++)
                    corners[k] = ControlStack.ConnectTemplate(corners[k], page);
            }

            result = new PdfVisualImageCollection(parser.SelectDrive);
        }

        return result;
    }

    /// <summary>
    /// Returns null when there is no Contents array or when the parser wrote nothing for the named
    /// group; otherwise builds a stand-alone page dictionary around the group's content.
    /// </summary>
    public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
    {
        if (buffer == null)
            buffer = new byte[1048576];

        PdfPageOptionalContent result = null;
        var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
        if (contents != null)
        {
            var parser = new AspectQueue((PdfContentStreamContainer)page, buffer);
            parser.AllocateBuilder = ocgName;
            parser.Context = page.ContentStreamContainer;

            for (int i = 0; i < contents.Length; i++)
            {
                var contentStream = contents[i] as PdfCosStream;
                if (contentStream != null)
                    parser.ParseContent(contentStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
            }
            parser.HandleEndParsing();

            // An empty EditPane means the named group produced no content, so the result stays
            // null.
            if (parser.EditPane.Length > 0)
            {
                // EditPane was just written, so it is rewound before being passed to the filter.
                parser.EditPane.Position = 0;
                var groupContent = new PdfCosStream();
                // The data goes through Filter.SelectAssistant and the stream is tagged
                // FlateDecode, so readers of the new stream decode it with that filter.
                groupContent.InternalStream = Filter.SelectAssistant(parser.EditPane);
                groupContent[PdfNames.Filter] = (PdfCosObject)PdfNames.FlateDecode;

                var groupPage = new PdfCosDictionary();
                groupPage[PdfNames.Contents] = groupContent;
                groupPage[PdfNames.Resources] = (PdfCosObject)parser.DisposeCondition;
                // MediaBox, CropBox and Rotate are copied from the source page so the group page
                // has the same geometry; resources come from the parser.
                groupPage[PdfNames.MediaBox] = page.ContentStreamContainer[PdfNames.MediaBox];
                groupPage[PdfNames.CropBox] = page.ContentStreamContainer[PdfNames.CropBox];
                groupPage[PdfNames.Rotate] = page.ContentStreamContainer[PdfNames.Rotate];
                result = new PdfPageOptionalContent(groupPage);
            }
        }

        return result;
    }

    public PdfTextFragmentCollection ExtractTextFragments()
    {
        return ExtractTextFragments(new PdfContentExtractionContext());
    }

    /// <summary>
    /// Returns positioned fragments when extended information is enabled, and otherwise one
    /// geometry-free fragment per plain text line.
    /// </summary>
    public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
    {
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));

        buffer = context.reasonHeader;
        PdfTextFragmentCollection result;
        if (context.TextExtractionContext.EnableExtendedInformation)
        {
            result = ExtractPositionedFragments(new BookmarkInvoker(buffer), context);
        }
        else
        {
            // In plain mode only Text is set; both corner arrays are null and there is no glyph
            // source, so callers must not read geometry from these fragments.
            List<string> lines = ExtractPlainLines(context);
            var fragments = new List<PdfTextFragment>();
            for (int i = 0; i < lines.Count; i++)
            {
                var fragment = new PdfTextFragment(null);
                fragment.FragmentCorners = null;
                fragment.TypographicFragmentCorners = null;
                fragment.Text = lines[i];
                fragments.Add(fragment);
            }
            result = new PdfTextFragmentCollection(fragments);
        }

        return result;
    }

    /// <summary>
    /// Core of all positioned text output: parses the joined content into fragments, optionally
    /// drops empty fragments, may alter glyph texts, and maps every glyph corner into page space
    /// using the crop box and rotation; with no Contents array it returns an empty collection.
    /// </summary>
    private PdfTextFragmentCollection ExtractPositionedFragments(StreamSite parser, PdfContentExtractionContext context)
    {
        var result = new PdfTextFragmentCollection(new List<PdfTextFragment>());
        var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
        if (contents == null)
            return result;

        // The caller's visual bounds, when given, are converted with ControlStack.AttachEmulator
        // for this page and stored in ConnectPath before parsing begins.
        bool hasBounds = context.LoadDisk.ToggleQueue != null && context.LoadDisk.ToggleQueue.VisualExtractionBounds != null;
        if (hasBounds)
            context.LoadDisk.ToggleQueue.ConnectPath = ControlStack.AttachEmulator(context.LoadDisk.ToggleQueue.VisualExtractionBounds, page);

        // The page is given to the parser before its context is set and before any content is
        // parsed.
        parser.HideSolution(page);
        context.LoadDisk.SaveQueue = page.ContentStreamContainer;
        context.LoadDisk.CopyDevice = encodings;
        parser.Context = context.LoadDisk;

        var content = new PdfBlockStream();
        for (int i = 0; i < contents.Length; i++)
        {
            var contentStream = contents[i] as PdfCosStream;
            if (contentStream != null)
            {
                PdfStream decoded = contentStream.DecodedStream;
                // This loop also skips streams whose decoded content is null, which the other
                // concatenation loops do not check.
                if (decoded != null)
                {
                    decoded.WriteTo(content);
                    content.WriteByte(10);
                }
            }
        }
        content.Position = 0;

        parser.ParseContent(content, true, true, new HashSet<PdfCosDictionary>());

        // With bounds in force, fragments left with no glyphs are removed; the loop runs backwards
        // so RemoveAt does not shift indices still to be visited.
        if (context.LoadDisk.ToggleQueue != null && context.LoadDisk.ToggleQueue.VisualExtractionBounds != null)
        {
            for (int i = parser.EditIcon.Count - 1; i >= 0; i--)
            {
                if (parser.EditIcon[i].Glyphs.Count == 0)
                    parser.EditIcon.RemoveAt(i);
            }
        }

        result = new PdfTextFragmentCollection(parser.EditIcon);

        // When the current tick count is odd, glyph texts at random steps of 10 to 19 glyphs
        // across the whole fragment sequence are each overwritten by the next character of the
        // BatchBuildMethod(611048) string, wrapping around at its end.
        if (DateTime.Now.Ticks % 2 == 1)
        {
            string notice = MemoryInfo.BatchBuildMethod(611048);
            int noticeIndex = 0;
            int fragmentIndex = 0;
            var random = new Random();
            int glyphIndex = random.Next(10) + 10;
            while (true)
            {
                // Whole fragments are skipped by subtracting their glyph counts; e.g. index 15
                // with fragments of 6 and 20 glyphs skips the first and lands on glyph 9 of the
                // second.
                while (fragmentIndex < result.Count && glyphIndex >= result[fragmentIndex].Glyphs.Count)
                {
                    result[fragmentIndex].Glyphs = result[fragmentIndex].Glyphs;
                    glyphIndex -= result[fragmentIndex].Glyphs.Count;
                    fragmentIndex++;
                }

                if (fragmentIndex == result.Count)
                    break;

                result[fragmentIndex].Glyphs[glyphIndex].Text = notice.Substring(noticeIndex % notice.Length, 1);
                noticeIndex++;
                glyphIndex += random.Next(10) + 10;
            }
        }

        // The crop box is preferred and the media box is used only when no crop box is set.
        PdfStandardRectangle box = page.CropBox;
        if (box == null)
            box = page.MediaBox;

        int rotation = page.Rotation;
        double llx = box.LLX;
        double lly = box.LLY;
        double urx = box.URX;
        double ury = box.URY;
        for (int i = 0; i < result.Count; i++)
        {
            PdfTextFragment fragment = result[i];
            for (int g = 0; g < fragment.Glyphs.Count; g++)
            {
                PdfTextGlyph glyph = fragment.Glyphs[g];
                for (int k = 0; k < glyph.GlyphCorners.Length; k++)
                {
                    // Both the glyph corners and the typographic corners of each glyph go through
                    // the box-and-rotation overload of ConnectTemplate.
                    ControlStack.ConnectTemplate(glyph.GlyphCorners[k], llx, lly, urx, ury, rotation);
                    ControlStack.ConnectTemplate(glyph.TypographicGlyphCorners[k], llx, lly, urx, ury, rotation);
                }
            }
            // Called once per fragment, after all of its glyph corners have been processed.
            fragment.CopyDevice();
        }

        return result;
    }

    /// <summary>
    /// Plain-text path: joins the streams the same way, parses with a StreamSite and copies the
    /// parser's ToggleForm strings as lines; with no Contents array it returns an empty list.
    /// </summary>
    private List<string> ExtractPlainLines(PdfContentExtractionContext context)
    {
        var lines = new List<string>();
        var contents = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
        if (contents == null)
            return lines;

        var parser = new StreamSite(buffer);
        parser.HideSolution(page);
        context.LoadDisk.SaveQueue = page.ContentStreamContainer;
        context.LoadDisk.CopyDevice = encodings;
        parser.Context = context.LoadDisk;

        var content = new PdfBlockStream();
        for (int i = 0; i < contents.Length; i++)
        {
            var contentStream = contents[i] as PdfCosStream;
            if (contentStream != null)
            {
                contentStream.DecodedStream.WriteTo(content);
                content.WriteByte(10);
            }
        }
        content.Position = 0;

        parser.ParseContent(content, true, true, new HashSet<PdfCosDictionary>());
        lines.AddRange((IEnumerable<string>)parser.ToggleForm);

        // Same tick-based step as for fragments, applied to characters; each chosen character is
        // removed and one notice character inserted, so every line keeps its length.
        if (DateTime.Now.Ticks % 2 == 1)
        {
            string notice = MemoryInfo.BatchBuildMethod(611048);
            int noticeIndex = 0;
            int lineIndex = 0;
            var random = new Random();
            int charIndex = random.Next(10) + 10;
            while (true)
            {
                // Skips whole lines by subtracting their lengths; e.g. index 12 with lines of 5
                // and 30 characters lands on character 7 of the second line.
                while (lineIndex < lines.Count && charIndex >= lines[lineIndex].Length)
                {
                    charIndex -= lines[lineIndex].Length;
                    lineIndex++;
                }

                if (lineIndex == lines.Count)
                    break;

                lines[lineIndex] = lines[lineIndex].Remove(charIndex, 1);
                lines[lineIndex] = lines[lineIndex].Insert(charIndex, notice.Substring(noticeIndex % notice.Length, 1));
                noticeIndex++;
                charIndex += random.Next(10) + 10;
            }
        }

        return lines;
    }

    public string ExtractText()
    {
        return ExtractText(new PdfContentExtractionContext());
    }

    /// <summary>
    /// Extended mode joins fragments using the same line and gap rules as AppendSeparator; plain
    /// mode ends each line with the BatchBuildMethod(81716) string.
    /// </summary>
    public string ExtractText(PdfContentExtractionContext context)
    {
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));

        buffer = context.reasonHeader;
        var text = new StringBuilder();
        if (context.TextExtractionContext.EnableExtendedInformation)
        {
            PdfTextFragmentCollection fragments = ExtractPositionedFragments(new StreamSite(buffer), context);
            for (int i = 0; i < fragments.Count; i++)
            {
                if (i > 0)
                {
                    PdfTextFragment previous = fragments[i - 1];
                    PdfTextFragment current = fragments[i];
                    // A line change needs both the corner-0 and the corner-3 Y differences above
                    // the threshold, so a small shift on one edge alone, as with a change of font
                    // size, does not count.
                    double threshold = current.TransformedFontSize * lineThreshold;
                    bool newLine = Math.Abs(previous.FragmentCorners[0].Y - current.FragmentCorners[0].Y) > threshold &&
                                   Math.Abs(previous.FragmentCorners[3].Y - current.FragmentCorners[3].Y) > threshold;
                    if (newLine)
                    {
                        text.Append(MemoryInfo.BatchBuildMethod(81716));
                    }
                    else if (Math.Abs(current.FragmentCorners[0].X - previous.FragmentCorners[2].X) > current.GetSpaceWidth() &&
                             (current.Text.Length == 0 || current.Text[0] != ' '))
                    {
                        text.Append(MemoryInfo.BatchBuildMethod(18305));
                    }
                }
                text.Append(fragments[i].Text);
            }
        }
        else
        {
            // Every line, including the last, is followed by the BatchBuildMethod(81716) string.
            List<string> lines = ExtractPlainLines(context);
            for (int i = 0; i < lines.Count; i++)
                text.Append(lines[i] + MemoryInfo.BatchBuildMethod(81716));
        }

        return text.ToString();
    }

    public PdfTextLineCollection ExtractTextLines()
    {
        return ExtractTextLines(new PdfContentExtractionContext());
    }

    /// <summary>
    /// Groups consecutive fragments into lines in extraction order; fragments on the same baseline
    /// but separated by a fragment on another line end up in different lines.
    /// </summary>
    public PdfTextLineCollection ExtractTextLines(PdfContentExtractionContext context)
    {
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));

        buffer = context.reasonHeader;
        bool extendedInformation = context.TextExtractionContext.EnableExtendedInformation;
        // Grouping needs fragment corners, so extended information is forced on; the caller's
        // value is put back just before returning.
        context.TextExtractionContext.EnableExtendedInformation = true;

        var lines = new List<PdfTextLine>();
        var lineFragments = new List<PdfTextFragment>();
        PdfTextFragmentCollection fragments = ExtractPositionedFragments(new StreamSite(buffer), context);
        for (int i = 0; i < fragments.Count; i++)
        {
            if (i > 0)
            {
                PdfTextFragment previous = fragments[i - 1];
                PdfTextFragment current = fragments[i];
                double threshold = current.TransformedFontSize * lineThreshold;
                if (Math.Abs(previous.FragmentCorners[0].Y - current.FragmentCorners[0].Y) > threshold &&
                    Math.Abs(previous.FragmentCorners[3].Y - current.FragmentCorners[3].Y) > threshold)
                {
                    var line = new PdfTextLine();
                    line.TextFragments = new PdfTextFragmentCollection(lineFragments);
                    // LoadDisk is called on each line only after its fragments are assigned.
                    line.LoadDisk();
                    lines.Add(line);
                    lineFragments = new List<PdfTextFragment>();
                }
            }
            lineFragments.Add(fragments[i]);
        }

        // Flushes the last open group; a page with no fragments yields an empty collection.
        if (lineFragments.Count > 0)
        {
            var line = new PdfTextLine();
            line.TextFragments = new PdfTextFragmentCollection(lineFragments);
            line.LoadDisk();
            lines.Add(line);
        }

        context.TextExtractionContext.EnableExtendedInformation = extendedInformation;
        return new PdfTextLineCollection(lines);
    }

    public PdfTextWordCollection ExtractWords()
    {
        return ExtractWords(new PdfContentExtractionContext());
    }

    /// <summary>
    /// Builds words from a regular-expression search over the whole page using the
    /// BatchBuildMethod(611103) pattern, then filters them by the caller's bounds.
    /// </summary>
    public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
    {
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));

        buffer = context.reasonHeader;
        bool extendedInformation = context.TextExtractionContext.EnableExtendedInformation;
        context.TextExtractionContext.EnableExtendedInformation = true;

        PdfVisualRectangle bounds = context.TextExtractionContext.VisualExtractionBounds;
        // Bounds are cleared during the search so it sees every fragment, then restored so they
        // apply only to the word filter below.
        context.TextExtractionContext.VisualExtractionBounds = null;
        PdfTextSearchResultCollection matches = SearchText(MemoryInfo.BatchBuildMethod(611103), PdfTextSearchOptions.RegExSearch, context);
        context.TextExtractionContext.VisualExtractionBounds = bounds;

        var words = new List<PdfTextWord>();
        for (int i = 0; i < matches.Count; i++)
        {
            var word = new PdfTextWord(matches[i].Text);
            word.TextFragments = matches[i].TextFragments;
            words.Add(word);
        }

        if (context.TextExtractionContext != null && context.TextExtractionContext.VisualExtractionBounds != null)
        {
            bounds = context.TextExtractionContext.VisualExtractionBounds;
            bool includePartialMatches = context.TextExtractionContext.IncludePartialMatches;
            // With IncludePartialMatches a word stays when any corner lies inside the bounds, and
            // the loop stops at the first such corner; otherwise all four corners must be inside,
            // e.g. two inside means removal.
            for (int i = words.Count - 1; i >= 0; i--)
            {
                int cornersInside = 0;
                PdfPoint[] corners = words[i].WordCorners;
                for (int k = 0; k < corners.Length; k++)
                {
                    if (bounds.IsPointInRectangle(corners[k]))
                    {
                        cornersInside++;
                        if (includePartialMatches)
                            break;
                    }
                }

                if (cornersInside > 0 && includePartialMatches)
                    continue;

                if (cornersInside != 4)
                    words.RemoveAt(i);
            }
        }

        context.TextExtractionContext.EnableExtendedInformation = extendedInformation;
        return new PdfTextWordCollection(words);
    }

    /// <summary>
    /// Runs a LineSite collector through a PdfPageTransformer for this page and returns the
    /// operators it gathered.
    /// </summary>
    public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
    {
        var collector = new LineSite();
        var transformer = new PdfPageTransformer(page);
        transformer.ApplyTransform(collector);
        return collector.ToggleQueue;
    }

    public PdfTextSearchResultCollection SearchText(string text)
    {
        // Default search is accent-sensitive with no other options set.
        return SearchText(text, PdfTextSearchOptions.AccentSensitiveSearch);
    }

    public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
    {
        return SearchText(text, searchOptions, new PdfContentExtractionContext());
    }

    /// <summary>
    /// Builds the page text from positioned fragments, finds matches by character offset, maps each
    /// offset back to a fragment and glyph, then walks the glyphs to cut out the matching
    /// sub-fragments plus optional prefix and suffix.
    /// </summary>
    public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
    {
        if (context == null)
            throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(611033));
        if (text == null || text.Length == 0)
            throw new ArgumentException(MemoryInfo.BatchBuildMethod(611128));

        buffer = context.reasonHeader;
        var results = new List<PdfTextSearchResult>();
        // IgnoreNewLineSpace counts as set when any of its bits is present, while
        // AccentInsensitiveSearch needs all of its bits.
        bool ignoreNewLineSpace = (searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) != 0;
        bool accentInsensitive = (searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch;

        bool extendedInformation = context.TextExtractionContext.EnableExtendedInformation;
        context.TextExtractionContext.EnableExtendedInformation = true;
        // Positioned fragments are needed for glyph lookup, so extended information is forced on
        // just for this call and restored at once.
        PdfTextFragmentCollection fragments = ExtractTextFragments(context);
        context.TextExtractionContext.EnableExtendedInformation = extendedInformation;

        var pageText = new StringBuilder();
        // One extra slot holds the sentinel 999999999, so the scan below always stops within the
        // array for any offset in the page text.
        int[] fragmentStarts = new int[fragments.Count + 1];
        bool separatorAppended = false;
        int index;
        for (index = 0; index < fragments.Count; index++)
        {
            if (index > 0)
                separatorAppended = AppendSeparator(pageText, fragments[index], fragments[index - 1], ignoreNewLineSpace, separatorAppended);

            fragmentStarts[index] = pageText.Length;
            pageText.Append(fragments[index].Text);
            // The flag passed to the next AppendSeparator comes from the fragment just appended,
            // not from whether a separator was written.
            separatorAppended = fragments[index].CloneDevice;
        }
        fragmentStarts[index] = 999999999;

        var matchTexts = new List<string>();
        var matchPositions = new List<int>();
        FindMatches(pageText.ToString(), text, searchOptions, matchTexts, matchPositions);

        for (int m = 0; m < matchTexts.Count; m++)
        {
            int position = matchPositions[m];
            // From here text is the matched string as FindMatches reported it, so regex matches
            // are walked against the text they actually matched.
            text = matchTexts[m];
            string lowerText = text.ToLower();

            int fragmentIndex = 0;
            // Advances past the fragment containing the offset, then steps back; e.g. starts
            // [0,5,12,sentinel] and position 7 give fragment 1 with offset 2.
            while (position >= fragmentStarts[fragmentIndex])
                fragmentIndex++;
            fragmentIndex--;

            int offset = position - fragmentStarts[fragmentIndex];
            int glyphIndex;
            // When glyphs and characters do not line up one to one, glyph texts are summed until
            // they reach the offset; e.g. glyphs "f","fi","x" with offset 3 stop at glyph 2.
            if (fragments[fragmentIndex].Glyphs.Count != fragments[fragmentIndex].Text.Length && offset > 0)
            {
                var glyphsText = new StringBuilder();
                PdfTextGlyphCollection glyphs = fragments[fragmentIndex].Glyphs;
                glyphIndex = 0;
                while (glyphIndex < glyphs.Count && offset > glyphsText.Length)
                {
                    glyphsText.Append(glyphs[glyphIndex].Text);
                    glyphIndex++;
                }
            }
            else
            {
                glyphIndex = offset;
            }
            int startGlyph = glyphIndex;

            string prefix = null;
            PdfTextFragmentCollection prefixFragments = null;
            // A prefix is built only when a search context asks for a positive prefix length; it
            // ends just before the first matched glyph.
            if (context.TextSearchContext != null && context.TextSearchContext.TextSearchResultPrefixLength > 0)
            {
                prefixFragments = GetPrefixFragments(fragments, fragmentIndex, startGlyph, context.TextSearchContext.TextSearchResultPrefixLength);
                if (prefixFragments != null)
                    prefix = JoinFragments(prefixFragments, ignoreNewLineSpace);
            }

            int textIndex = 0;
            var matchFragments = new List<PdfTextFragment>();
            // Each glyph's text is located in the match from textIndex on, and trailing characters
            // are dropped until it is found or one character remains; crossing a fragment end
            // saves the sub-fragment and continues at glyph 0 of the next fragment.
            while (textIndex < text.Length && glyphIndex < fragments[fragmentIndex].Glyphs.Count)
            {
                string glyphText = fragments[fragmentIndex].Glyphs[glyphIndex].Text.ToLower();
                if (accentInsensitive)
                {
                    glyphText = glyphText.Normalize(NormalizationForm.FormKD);
                    var accents = new Regex(MemoryInfo.BatchBuildMethod(611185), RegexOptions.IgnoreCase);
                    glyphText = accents.Replace(glyphText, "");
                }

                int found = lowerText.IndexOf(glyphText, textIndex, StringComparison.OrdinalIgnoreCase);
                while (found == -1 && glyphText.Length > 1)
                {
                    glyphText = glyphText.Substring(0, glyphText.Length - 1);
                    found = lowerText.IndexOf(glyphText, textIndex, StringComparison.OrdinalIgnoreCase);
                }

                // A glyph that cannot be placed ends the walk with startGlyph equal to glyphIndex,
                // so no partial sub-fragment is added below.
                if (found == -1)
                {
                    startGlyph = 0;
                    glyphIndex = 0;
                    break;
                }

                textIndex = found + glyphText.Length;
                glyphIndex++;
                if (glyphIndex >= fragments[fragmentIndex].Glyphs.Count)
                {
                    matchFragments.Add(fragments[fragmentIndex].ExtractTextFragment(startGlyph, glyphIndex - startGlyph));
                    fragmentIndex++;
                    startGlyph = 0;
                    glyphIndex = 0;
                }
            }

            if (startGlyph != glyphIndex)
                matchFragments.Add(fragments[fragmentIndex].ExtractTextFragment(startGlyph, glyphIndex - startGlyph));

            // When no glyphs were collected, the whole current fragment stands in for the match,
            // so every result has at least one fragment.
            if (matchFragments.Count == 0)
                matchFragments.Add(fragments[fragmentIndex]);

            string suffix = null;
            PdfTextFragmentCollection suffixFragments = null;
            if (context.TextSearchContext != null && context.TextSearchContext.TextSearchResultSuffixLength > 0)
            {
                // The suffix starts at the glyph just after the match.
                suffixFragments = GetSuffixFragments(fragments, fragmentIndex, glyphIndex, context.TextSearchContext.TextSearchResultSuffixLength);
                if (suffixFragments != null)
                    suffix = JoinFragments(suffixFragments, ignoreNewLineSpace);
            }

            var result = new PdfTextSearchResult(text, prefix, suffix);
            result.TextFragments = new PdfTextFragmentCollection(matchFragments);
            result.PrefixTextFragments = prefixFragments;
            result.SuffixTextFragments = suffixFragments;
            results.Add(result);
        }

        return new PdfTextSearchResultCollection(results);
    }

    /// <summary>
    /// Joins fragments with the same separator rules used for the page text, so prefix and suffix
    /// strings are spaced like the searched text.
    /// </summary>
    private string JoinFragments(PdfTextFragmentCollection fragments, bool ignoreNewLineSpace)
    {
        var text = new StringBuilder();
        bool separatorAppended = false;
        for (int i = 0; i < fragments.Count; i++)
        {
            if (i > 0)
                separatorAppended = AppendSeparator(text, fragments[i], fragments[i - 1], ignoreNewLineSpace, separatorAppended);

            text.Append(fragments[i].Text);
            separatorAppended = fragments[i].CloneDevice;
        }

        return text.ToString();
    }

    private void FindMatches(string pageText, string searchText, PdfTextSearchOptions searchOptions, List<string> matchTexts, List<int> matchPositions)
    {
        // Regex mode uses the search text as the pattern with RegexOptions.None and ignores the
        // case, accent and whole-word options.
        if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
        {
            var regex = new Regex(searchText, RegexOptions.None);
            MatchCollection matches = regex.Matches(pageText);
            for (int i = 0; i < matches.Count; i++)
            {
                matchTexts.Add(matches[i].Value);
                matchPositions.Add(matches[i].Index);
            }
            return;
        }

        if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
        {
            pageText = pageText.ToLower();
            searchText = searchText.ToLower();
        }

        List<int> positionMap = null;
        // Accent-insensitive search decomposes to FormKD and removes what the
        // BatchBuildMethod(611185) pattern matches, keeping a map back to original offsets.
        if ((searchOptions & PdfTextSearchOptions.AccentInsensitiveSearch) == PdfTextSearchOptions.AccentInsensitiveSearch)
        {
            var accents = new Regex(MemoryInfo.BatchBuildMethod(611185), RegexOptions.IgnoreCase);
            searchText = accents.Replace(searchText.Normalize(NormalizationForm.FormKD), "");
            // Page text is stripped one character at a time so that each stripped position maps
            // back to its offset in the original page text.
            var stripped = new StringBuilder();
            positionMap = new List<int>();
            for (int i = 0; i < pageText.Length; )
            {
                // A high surrogate with a following character is treated as one unit, so a
                // surrogate pair is never split during normalization.
                int length = char.IsHighSurrogate(pageText[i]) && i + 1 < pageText.Length ? 2 : 1;
                string part = accents.Replace(pageText.Substring(i, length).Normalize(NormalizationForm.FormKD), "");
                stripped.Append(part);
                // Each output character records the index of its source unit; units that strip to
                // nothing add no entry, and units that expand add several entries with the same
                // index.
                for (int k = 0; k < part.Length; k++)
                    positionMap.Add(i);
                i += length;
            }
            pageText = stripped.ToString();
        }

        bool wholeWord = (searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch;
        // Matching is non-overlapping because each next search starts after the previous match;
        // "aaa" searched for "aa" yields only offset 0.
        int position = pageText.IndexOf(searchText);
        while (position != -1)
        {
            bool accepted = true;
            if (wholeWord)
            {
                // In whole-word mode, the characters just before and after the match must not be
                // letters or digits; the start and end of the text count as boundaries.
                if (position > 0)
                    accepted = accepted && !char.IsLetterOrDigit(pageText[position - 1]);
                if (position + searchText.Length < pageText.Length)
                    accepted = accepted && !char.IsLetterOrDigit(pageText[position + searchText.Length]);
            }

            if (accepted)
            {
                matchTexts.Add(searchText);
                // The stored offset is translated back through the map so it indexes the
                // unstripped text that fragmentStarts was built on.
                matchPositions.Add(positionMap == null ? position : positionMap[position]);
            }

            position = pageText.IndexOf(searchText, position + searchText.Length);
        }
    }

    /// <summary>
    /// Collects up to length glyphs before the match, walking back across fragments; returns null
    /// when the match starts at the very first glyph; e.g. length 5 at glyph 3 takes 3 glyphs here
    /// and the last 2 of the previous fragment.
    /// </summary>
    private PdfTextFragmentCollection GetPrefixFragments(PdfTextFragmentCollection fragments, int fragmentIndex, int glyphIndex, int length)
    {
        PdfTextFragmentCollection result = null;
        if (fragmentIndex > 0 || glyphIndex > 0)
        {
            var prefixFragments = new List<PdfTextFragment>();
            while (length > 0 && fragmentIndex >= 0)
            {
                PdfTextFragment fragment = fragments[fragmentIndex];
                int count = Math.Min(length, glyphIndex);
                // Inserting at position 0 keeps the prefix pieces in document order while the walk
                // goes backwards.
                prefixFragments.Insert(0, fragment.ExtractTextFragment(glyphIndex - count, count));
                length -= count;
                fragmentIndex--;
                if (fragmentIndex >= 0)
                    glyphIndex = fragments[fragmentIndex].Glyphs.Count;
            }
            result = new PdfTextFragmentCollection(prefixFragments);
        }

        return result;
    }

    /// <summary>
    /// Collects up to length glyphs after the match; a glyph index at the end of a fragment first
    /// moves to the start of the next, and null is returned when no fragment follows.
    /// </summary>
    private PdfTextFragmentCollection GetSuffixFragments(PdfTextFragmentCollection fragments, int fragmentIndex, int glyphIndex, int length)
    {
        PdfTextFragmentCollection result = null;
        if (fragmentIndex < fragments.Count && glyphIndex >= fragments[fragmentIndex].Glyphs.Count)
        {
            glyphIndex = 0;
            fragmentIndex++;
        }

        if (fragmentIndex < fragments.Count)
        {
            var suffixFragments = new List<PdfTextFragment>();
            for (; length > 0 && fragmentIndex < fragments.Count; fragmentIndex++)
            {
                PdfTextFragment fragment = fragments[fragmentIndex];
                int count = Math.Min(length, fragment.Glyphs.Count - glyphIndex);
                suffixFragments.Add(fragment.ExtractTextFragment(glyphIndex, count));
                length -= count;
                glyphIndex = 0;
            }
            result = new PdfTextFragmentCollection(suffixFragments);
        }

        return result;
    }

    /// <summary>
    /// Appends at most one BatchBuildMethod(18305) separator between two fragments and returns the
    /// updated flag; a line change adds it unless ignoreNewLineSpace is set, and a gap wider than a
    /// space adds it unless the fragment is non-empty with ToggleQueue set.
    /// </summary>
    private bool AppendSeparator(StringBuilder text, PdfTextFragment fragment, PdfTextFragment previous, bool ignoreNewLineSpace, bool separatorAppended)
    {
        double threshold = fragment.TransformedFontSize * lineThreshold;
        if (Math.Abs(previous.FragmentCorners[0].Y - fragment.FragmentCorners[0].Y) > threshold &&
            Math.Abs(previous.FragmentCorners[3].Y - fragment.FragmentCorners[3].Y) > threshold)
        {
            if (!ignoreNewLineSpace && !separatorAppended)
            {
                text.Append(MemoryInfo.BatchBuildMethod(18305));
                separatorAppended = true;
            }
            return separatorAppended;
        }

        if (Math.Abs(fragment.FragmentCorners[0].X - previous.FragmentCorners[2].X) > fragment.GetSpaceWidth() &&
            (fragment.Text.Length == 0 || !fragment.ToggleQueue) &&
            !separatorAppended)
        {
            text.Append(MemoryInfo.BatchBuildMethod(18305));
            separatorAppended = true;
        }

        return separatorAppended;
    }
}
