/*
 * Provides three internal helpers. NetworkHelper holds static text-layout routines: it classifies
 * a string's script, picks a text rendering mode from a pen and brush, shifts a drawing point for
 * alignment, wraps text into lines that fit a width, and trims lines to a layout height.
 * DatabaseSettings extends PaneContext with lists of rectangles, redact types, colors and flags.
 * TemplateCollection parses a TIFF byte-order header and follows its chain of image file
 * directories, building one VectorHelper per directory and then running several passes over all of
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen.Imaging.Tiff;
using MivaFen.Redaction;

namespace MivaFen.Uwp
{
    #region NetworkHelper

    /// <summary>
    /// Stateless; every member is static and works only on its arguments.
    /// </summary>
    internal class NetworkHelper
    {
        /// <summary>
        /// Returns 0 when every char is at most 255 and 1 when some char is above 255. Hangul
        /// (U+1100–U+11FF, U+3130–U+318F, U+AC00–U+D7A3) returns 2 at once, and kana
        /// (U+3040–U+30FF) returns 4 at once. CJK ideographs (U+3400–U+9FFF) set 3 but scanning
        /// goes on, so "漢か" ends as 4.
        /// </summary>
        internal static int SplitResource(string text)
        {
            int script = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // Only promotes from 0, so a later non-Latin char never downgrades a 3 back to 1.
                if ((int)text[i] > 255 && script == 0)
                {
                    script = 1;
                }
                // Checked after the 1-promotion, so a Hangul char first sets 1 and is then
                // overwritten with 2.
                if (((int)text[i] >= 4352 && (int)text[i] <= 4607) || ((int)text[i] >= 12592 && (int)text[i] <= 12687) || ((int)text[i] >= 44032 && (int)text[i] <= 55203))
                {
                    script = 2;
                    break;
                }
                if ((int)text[i] >= 13312 && (int)text[i] <= 40959)
                {
                    script = 3;
                }
                if ((int)text[i] >= 12352)
                {
                    if ((int)text[i] <= 12543)
                    {
                        script = 4;
                        break;
                    }
                }
            }
            return script;
        }

        /// <summary>
        /// Pen colour plus brush colour gives fill-and-stroke. Pen colour alone, even with a
        /// colourless brush, gives stroke. Brush colour alone gives fill. Otherwise the result is
        /// no fill and no stroke.
        /// </summary>
        internal static PdfTextRenderingMode DisconnectActivity(PdfPen pen, PdfBrush brush)
        {
            PdfTextRenderingMode mode = PdfTextRenderingMode.NoFillNoStrokeText;
            if (pen != null)
            {
                if (pen.Color != null && brush != null)
                {
                    if (brush.Color != null)
                    {
                        mode = PdfTextRenderingMode.FillAndStrokeText;
                        return mode;
                    }
                }
            }
            // Reached when the brush is null or colourless, or when the pen has no colour, so the
            // pen alone decides here.
            if (pen != null && pen.Color != null)
            {
                mode = PdfTextRenderingMode.StrokeText;
                return mode;
            }
            if (brush != null)
            {
                if (brush.Color != null)
                {
                    mode = PdfTextRenderingMode.FillText;
                    return mode;
                }
            }
            return mode;
        }

        /// <summary>
        /// Vertical offset is the font's DisconnectGroup for Top, half of it for Middle and 0 for
        /// Bottom. Horizontal offset is 0, width/2 or width for Left, Center or Right. For example,
        /// Center with width 100 gives offsetX 50, and CleanSymbol then moves x from 200 to 150
        /// before applying the angle.
        /// </summary>
        internal static void ShowDirectory(double width, PdfFont font, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, ref double x, ref double y, double angle)
        {
            double offsetX = 0.0, offsetY = 0.0;
            if (verticalAlign == PdfStringVerticalAlign.Top)
                offsetY = font.DisconnectGroup;
            if (verticalAlign == PdfStringVerticalAlign.Middle)
                offsetY = font.DisconnectGroup / 2.0;
            if (verticalAlign == PdfStringVerticalAlign.Bottom)
                offsetY = 0.0;
            if (horizontalAlign == PdfStringHorizontalAlign.Left)
                offsetX = 0.0;
            if (horizontalAlign == PdfStringHorizontalAlign.Center)
                offsetX = width / 2.0;
            if (horizontalAlign == PdfStringHorizontalAlign.Right)
                offsetX = width;
            NetworkHelper.CleanSymbol(ref x, ref y, offsetX, offsetY, angle);
        }

        /// <summary>
        /// Shifts x left by offsetX and y down by offsetY. It passes the original and shifted
        /// points with the angle to LineToken.SplitResource, whose outputs replace x and y.
        /// </summary>
        internal static void CleanSymbol(ref double x, ref double y, double offsetX, double offsetY, double angle){
            double shiftedX = x - offsetX;
            double shiftedY = y + offsetY;
            LineToken.SplitResource(x, y, shiftedX, shiftedY, angle, out x, out y);
        }

        /// <summary>
        /// Wraps text greedily. Each pass asks the font how many leading chars of the remaining
        /// text fit the layout width, takes them as one line and continues with the rest.
        /// </summary>
        internal static List<string> CheckNode(string text, PdfFont font, PdfStringLayoutOptions layout)
        {
            bool bold = font.Bold;
            bool italic = font.Italic;
            // Bold and italic are cleared while measuring and restored before returning, so the
            // caller's font keeps its style.
            font.Bold = false;
            font.Italic = false;
            List<string> list = new List<string>();
			int length = 0;
            StringBuilder stringBuilder = new StringBuilder(text);
            // Tabs count as single spaces, so "ab\tcd" is measured as "ab cd".
            stringBuilder.Replace("\t", " ");
            for (string str = stringBuilder.ToString(); ; str = str.Substring(length))
            {
                double width = layout.Width;
                
                // The 0.01 tolerance lets a line whose measured width equals the layout width
                // still fit.
                length = font.GetFittedTextLength(str, width + (double)0.01f, layout);
                
                if (length == 0)
                {
                    break;
                }
                // A negative fitted length is used by its absolute value as the line length.
                if (length < 0)
                {
                    length = -length;
                }
                string line = str.Substring(0, length);
                list.Add(line);
                // Stops once a line consumes all remaining text; a fitted length of 0 also stops,
                // so an unfittable remainder is dropped.
                if (length == str.Length)
                {
                    break;
                }
            }
            font.Bold = bold;
            font.Italic = italic;
            return list;
        }

        /// <summary>
        /// Keeps only the lines that fit layout.Height for the chosen vertical alignment and
        /// reports the first kept line's baseline in firstBaseline. That value stays NaN if no
        /// alignment branch sets it. A height of 0 or less keeps every line.
        /// </summary>
        internal static PdfTextLineCollection JoinComponent(PdfTextLineCollection lines, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout, out double firstBaseline)
        {
            firstBaseline = double.NaN;
            double lineHeight = appearance.Font.BatchBuildComponent;
            
            // BatchBuildComponent is the per-line advance and DisconnectGroup is the first line's
            // baseline offset; spacing adjustment is added to the advance only from a later line
            // on.
            bool unlimitedHeight = layout.Height <= 0.0;
            List<PdfTextLine> list = new List<PdfTextLine>();
		    if (layout.VerticalAlign == PdfStringVerticalAlign.Top)
            {
                firstBaseline = appearance.Font.DisconnectGroup;
                double usedHeight = 0.0;
                
                for (int i = 0; i < lines.Count; i++)
                {
                    if (unlimitedHeight)
                    {
                        list.Add(lines[i]);
                    }
                    else
                    {

                        // With height 30, advance 12 and adjustment 0, lines end at 12 and 24, and
                        // a third line would need 36. That exceeds 30 by more than the 0.001
                        // tolerance, so setting i to Count ends the loop with two lines.
                        if (usedHeight + lineHeight - layout.Height > 0.001)
                        {
                            i = lines.Count;
                        }
                        else
                        {
                            list.Add(lines[i]);
                            usedHeight += lineHeight;
                            // After the second line the advance becomes BatchBuildComponent plus
                            // LineSpacingAdjustment, so the adjustment first affects the third
                            // line's check.
                            if (i > 0)
                            {
                                lineHeight = appearance.Font.BatchBuildComponent + layout.LineSpacingAdjustment;
                            }
                        }
                    }
                }
            }
            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle)
            {
                // Block height is the first line's DisconnectGroup plus one advance per further
                // line, and top centres that block in the layout height.
                double textHeight = appearance.Font.DisconnectGroup + (double)(lines.Count - 1) * (lineHeight + layout.LineSpacingAdjustment);
                
                // With height 40, DisconnectGroup 10, advance 12 and three lines, the block is
                // 10+2*12=34 and top is 3. The first baseline is then 13, and lines end at 13, 25
                // and 37, so all three are kept.
                double top = ((double)layout.Height - textHeight) / 2.0;
                double currentLineHeight = lineHeight;
                for (int j = 0; j < lines.Count; j++)
                {
                    if (j == 0)
                    {
                        currentLineHeight = appearance.Font.DisconnectGroup;
                    }
                    else
                    {
                        currentLineHeight = lineHeight;
                    }
                    if (unlimitedHeight)
                    {
                        if (double.IsNaN(firstBaseline))
                        {
                            firstBaseline = top + appearance.Font.DisconnectGroup;
                        }
                        list.Add(lines[j]);
                    }

                    else
                    {
                        // Lines whose top still lies above the box are skipped, but top still
                        // advances past them.
                        if (top + lineHeight > appearance.Font.DisconnectGroup)
                        {
                            if (double.IsNaN(firstBaseline))
                            {
                                firstBaseline = top + appearance.Font.DisconnectGroup;
                            }
                            // A line that would cross the bottom edge stops the loop; continue
                            // skips the top update for it.
                            if (top + currentLineHeight > (double)layout.Height)
                            {
                                j = lines.Count;
                                continue;
                            }
                            list.Add(lines[j]);
                        }
                        top += currentLineHeight;
                        if (j > 0)
                        {
                            lineHeight = appearance.Font.BatchBuildComponent + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }
            // Walks lines from last to first, starting at the layout bottom and inserting at the
            // front so the output keeps the original order.
            if (layout.VerticalAlign == PdfStringVerticalAlign.Bottom)
            {
                double bottom = layout.Height;
                for (int k = lines.Count - 1; k >= 0; k--)
                {
                    if (unlimitedHeight)
                    {
                        if (k == 0)
                        {
                            // Taken before bottom is decreased, so it is the first line's own
                            // baseline.
                            firstBaseline = bottom;
                        }
                        list.Insert(0, lines[k]);
                        bottom -= lineHeight;
                    }
                    else
                    {
                        // A line is kept while its ascent (DisconnectGroup) still fits above the
                        // box top. With height 30, DisconnectGroup 10 and advance 12, baselines 30
                        // and 18 fit, baseline 6 does not, and firstBaseline becomes 18.
                        if (bottom - appearance.Font.DisconnectGroup > 0.0)
                        {
                            list.Insert(0, lines[k]);
                            bottom -= lineHeight;
                            if (k == 0)
                            {
                                firstBaseline = bottom + lineHeight;
                            }
                        }
                        else
                        {
                            // Adding back one advance gives the baseline of the topmost kept line;
                            // setting k to -1 ends the loop.
                            firstBaseline = bottom + lineHeight;
                            k = -1;
                        }
                        if (k > 0)
                        {
                            lineHeight = appearance.Font.BatchBuildComponent + layout.LineSpacingAdjustment;
                        }
                    }
                }
            }
            return new PdfTextLineCollection(list);
        }

        /// <summary>
        /// Counts exact char matches; a null text gives 0.
        /// </summary>
        internal static int RebuildResource(string text, char character)
        {
            int count = 0;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == character)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    #endregion

    #region DatabaseSettings

    /// <summary>
    /// Exposes its lists by reference, so callers add entries directly through the getters. None of
    /// the lists are copied or validated here.
    /// </summary>
    internal class DatabaseSettings : PaneContext
    {
        private List<PdfStandardRectangle> areas;

        private List<PdfContentRedactType> redactTypes;

        private List<PdfColor> colors;

        private List<bool> flags;

        private bool copyStream;

        internal DatabaseSettings(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.areas = new List<PdfStandardRectangle>();
            // EditSelection is not declared in this class and is set to a fresh empty encoding
            // collection on construction.
            EditSelection = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
            flags = new List<bool>();
            colors = new List<PdfColor>();
        }

        internal List<PdfStandardRectangle> SplitContext
        {
            get
            {
                return areas;
            }
        }

        internal List<PdfContentRedactType> Unregister
        {
            get
            {
                return redactTypes;
            }
        }

        internal List<PdfColor> ExitTextFile
        {
            get
            {
                return colors;
            }
        }

        internal List<bool> PrintDrive
        {
            get
            {
                return flags;
            }
        }

        internal bool CopyStream { get => copyStream; set => copyStream = value; }
    }
    #endregion


    #region TemplateCollection

    /// <summary>
    /// Holds the directories in file order. directoryBase is the offset added to every directory
    /// and value offset read from the stream, so one TIFF embedded at a non-zero position can still
    /// be parsed.
    /// </summary>
    internal class TemplateCollection
    {
        private List<VectorHelper> directories;

        private long directoryBase;

        internal TemplateCollection()
        {
            directories = new List<VectorHelper>();
        }

        internal List<VectorHelper> DisconnectActivity
        {
            get
            {
                return directories;
            }
        }

        /// <summary>
        /// Parses from the stream's current position with base offset 0, decoding and finalizing
        /// every directory.
        /// </summary>
        internal void ShowDirectory(Stream stream)
        {
            ShowDirectory(stream, 0L, true, true);
        }

        /// <summary>
        /// Reads the byte-order mark, the 42 check value and the chain of directory offsets. An
        /// offset of 0, one past the end of the stream, one already visited or a negative entry
        /// count ends the chain. The passes then run in order over all directories: JoinGroup,
        /// SplitToolbox, TestRegistry if decodeEntries, and DisconnectConnection if finalize.
        /// </summary>
        internal void ShowDirectory(Stream stream, long baseOffset, bool decodeEntries, bool finalize)
        {
            ContextEventArgs reader = null;
            this.directoryBase = baseOffset;
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            // "II" selects AssistantManager and "MM" selects PageConverter; any other pair throws
            // before anything else is read.
            if (first == 73 && second == 73)
            {
                reader = new AssistantManager(stream);
            }
            else if (first == 77 && second == 77)
            {
                reader = new PageConverter(stream);
            }
            else
            {
                TiffDecodeException ex = new TiffDecodeException("Invalid TIFF marker, unknown byte order");
                throw ex;
            }
            // The header's next field must be 42, otherwise a TiffDecodeException reports the
            // value read.
            second = reader.ShowDirectory();
            if (second != 42)
            {
                TiffDecodeException ex2 = new TiffDecodeException(string.Format("Invalid TIFF marker, expected value 42, actual value: {0}", second));
                throw ex2;
            }
            HashSet<long> visitedOffsets = new HashSet<long>();
            while (true)
            {
                uint offset = reader.JoinComponent();
                // The first read after the header gives the first directory offset; each later
                // read is the next-directory offset that follows a directory's entries.
                if (offset <= 0 || baseOffset + offset >= stream.Length)
                {
                    break;
                }
                // Tracking absolute offsets stops a chain that points back to an earlier directory
                // from looping forever.
                if (!visitedOffsets.Add(baseOffset + offset))
                {
                    break;
                }
                stream.Seek(baseOffset + offset, SeekOrigin.Begin);
                short entryCount = reader.ShowDirectory();
                if (entryCount < 0)
                {
                    break;
                }
                // The second argument is the inverse of decodeEntries.
                VectorHelper vectorHelper = new VectorHelper(reader, !decodeEntries);
                this.directories.Add(vectorHelper);
                while (entryCount > 0)
                {
                    ImageInfo imageInfo = CleanSymbol(reader);
                    if (imageInfo == null)
                    {
                        break;
                    }
                    // Entries are keyed by tag, so a repeated tag in one directory keeps only its
                    // last entry.
                    vectorHelper.Unregister[imageInfo.JoinComponent] = imageInfo;
                    entryCount--;
                }
            }
            // Each pass runs over every directory before the next pass starts.
            for (int i = 0; i < this.directories.Count; i++)
            {
                this.directories[i].JoinGroup();
            }
            for (int j = 0; j < this.directories.Count; j++)
            {
                this.directories[j].SplitToolbox();
            }
            if (decodeEntries)
            {
                for (int k = 0; k < this.directories.Count; k++)
                {
                    this.directories[k].TestRegistry();
                }
            }
            if (finalize)
            {
                for (int l = 0; l < this.directories.Count; l++)
                {
                    this.directories[l].DisconnectConnection();
                }
            }
        }

        /// <summary>
        /// Reads one directory entry: tag, field type, count and the value field. It returns null
        /// for tag 0, which stops the caller's entry loop.
        /// </summary>
        private ImageInfo CleanSymbol(ContextEventArgs reader)
        {
            ushort tag = reader.CleanSymbol();
            if (tag <= 0)
            {
                return null;
            }
            NodeFactory fieldType = (NodeFactory)reader.ShowDirectory();
            int count = reader.CheckNode();
            uint value = 0u;
            // For a single currentHandler value, the first 16-bit read is the value and one more
            // ShowDirectory read is discarded, so the reader ends after the entry's value field.
            if (fieldType == NodeFactory.currentHandler && count == 1)
            {
                value = reader.CleanSymbol();
                _ = reader.ShowDirectory();
            }
            else
            {
                value = reader.JoinComponent();
            }
            ImageInfo imageInfo = new ImageInfo();
            imageInfo.JoinComponent = (ConfigType)tag;
            imageInfo.RebuildResource = fieldType;
            imageInfo.ReplaceAspect = value;
            imageInfo.EditContext = count;
            // For pathMap the value is an offset from directoryBase to a numerator and
            // denominator. For example, 72 and 1 store 72.0, and a zero denominator leaves
            // LoadRegistry unset.
            if (fieldType == NodeFactory.pathMap)
            {
                long position = reader.ReplaceAspect.Position;
                reader.ReplaceAspect.Seek(this.directoryBase + value, SeekOrigin.Begin);
                uint numerator = reader.JoinComponent();
                uint denominator = reader.JoinComponent();
                // The position is restored so the caller's next entry read continues where this
                // entry ended.
                reader.ReplaceAspect.Position = position;
                if (denominator != 0)
                {
                    imageInfo.LoadRegistry = (double)numerator / (double)denominator;
                }
            }
            return imageInfo;
        }
    }
    #endregion

}
