/*
 * Prepares text for PDF output by two routes. A plain route measures, wraps and writes the string
 * through the font's own encoding. A shaped route, for Unicode TrueType fonts, splits the text
 * into directional runs, shapes each run into glyphs and writes glyph ids as hex strings with
 * positioning numbers. PathSite.OrderEditor chooses the route. NodeTree and ControlToken collect
 * word segments into a line; ControlToken stores them in an order built from each segment's
 * direction. NodeTree writes the line and can spread spare width over its space segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Win
{
    /// <summary>
    /// Base for a text item that holds the text, the font and a direction that starts as
    /// left-to-right; its virtual members do nothing or return 0, null or false unless a subclass
    /// overrides them.
    /// </summary>
    internal class PathSite
    {
        protected PdfTextDirection lastFont;
        protected string lastPath;
        protected PdfFont wrapperCount;
        protected PathSite(string text , PdfFont font)
        {
            this.lastPath = text;
            wrapperCount = font;
            this.lastFont = PdfTextDirection.LeftToRight;
        }
        internal PdfTextDirection OpenRegistry
        {
            get {return lastFont;}set {lastFont = value;}}internal string DisconnectFile {get {return lastPath;}}internal PdfFont AllocatePartition {get {return wrapperCount;}}internal virtual void SelectSolution(char[] trimChars)
        {
        }
        internal virtual void DisconnectMemory(char[] trimChars)
        {
        }
        internal virtual void GenerateToolbar(DatabaseDictionary segment)
        {
        }
        /// <summary>
        /// Measures with no per-character positions and adjust set to true, so an override falls
        /// back to its whole-string width.
        /// </summary>
        internal double FindTemplate()
        {
            return FindTemplate(null , true);
        }
        internal virtual double FindTemplate(double[] positions , bool adjust)
        {
            return 0d;
        }
        internal virtual PdfTextLineCollection SelectDisk(PdfStringLayoutOptions options)
        {
            return null;
        }
        internal virtual PdfTextLine FindComponent()
        {
            return null;
        }
        internal virtual bool ReduceGroup(Stream stream , byte[] buffer , byte[] scratch , double width)
        {
            return false;
        }
        internal virtual void BatchBuildDatabase(Stream stream , byte[] buffer , byte[] scratch , string fontName , PdfTextRenderingMode renderingMode , double spacing , double[] positions , double x , double y)
        {
        }
        /// <summary>
        /// A null font throws before anything else. When DatabaseDictionary.DisposeSymbol accepts
        /// the text and font, the text is shaped by OptionsTree, and its segment list is wrapped
        /// with the direction in a SelectionContext; otherwise a StreamToken keeps the plain
        /// encoding route.
        /// </summary>
        internal static PathSite OrderEditor(string text , PdfFont font , PdfTextDirection direction)
        {
            if (font == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(81766));
            }
            if (DatabaseDictionary.DisposeSymbol(text , font))
            {
                return new SelectionContext(new OptionsTree(text , font , direction).FindTemplate() , direction);
            }
            return new StreamToken(text , font);
        }
    }
    /// <summary>
    /// A line whose segments are stored in an order set by their direction rather than simply
    /// appended; leading and trailing segments whose OrderEditor is true are excluded from the
    /// bounds.
    /// </summary>
    internal class ControlToken : NodeTree
    {
        internal ControlToken ()
        {
        }
        public override string Text
        {
            get
            {
                // Appends each segment's ConnectMemory from the last stored segment to the first,
                // so the text reads in the reverse of storage order.
                StringBuilder builder = new StringBuilder();
                for (int i = lastFont.Count - 1;i >= 0;i--)
                {
                    builder.Append(lastFont[i].ConnectMemory);
                }
                return builder.ToString();
            }
        }
        internal override bool DisconnectMemory
        {
            get
            {
                // An empty line gives false; otherwise only the first stored segment is checked
                // against DiskList.lastPath.
                if (lastFont.Count > 0)
                {
                    return lastFont[0].AllocatePartition == DiskList.lastPath;
                }
                return false;
            }
        }
        internal override int SelectDisk
        {
            get
            {
                // Skips leading segments whose OrderEditor is true; the result equals Count when
                // every segment matches, which leaves loops from this index to FindComponent
                // empty.
                int index = 0;
                while (index < lastFont.Count && lastFont[index].OrderEditor)
                {
                    index++;
                }
                return index;
            }
        }
        internal override int FindComponent
        {
            get
            {
                // Walks back past trailing OrderEditor segments; it returns -1 for an empty line
                // or one made only of such segments.
                int index = lastFont.Count - 1;
                while (index >= 0 && lastFont[index].OrderEditor)
                {
                    index--;
                }
                return index;
            }
        }
        internal override NodeTree GenerateToolbar()
        {
            return new ControlToken();
        }
        /// <summary>
        /// Adds widths without spacing from the first to the last bounded segment, interior
        /// OrderEditor segments included; for [space, A 10, space 3, B 12, space] the sum covers
        /// indices 1..3, giving 25.
        /// </summary>
        internal override double ReduceGroup
        {
            get
            {
                double width = 0d;
                int last = FindComponent;
                for (int i = SelectDisk;i <= last;i++)
                {
                    width += lastFont[i].ReduceGroup(false);
                }
                return width;
            }
        }
        /// <summary>
        /// Right-to-left segments always go to the front. A left-to-right segment that follows
        /// nothing or a right-to-left one also goes to the front and sets wrapperCount to 1;
        /// further left-to-right segments go in at wrapperCount, which then grows. Adding R1, R2,
        /// L1, L2 yields [R1], [R2,R1], [L1,R2,R1], then [L1,L2,R2,R1], so each left-to-right group
        /// keeps its inner order.
        /// </summary>
        internal override void FindTemplate(DatabaseDictionary segment)
        {
            if (segment.IncreaseSelection == PdfTextDirection.RightToLeft)
            {
                this.lastFont.Insert(0 , segment);
            }
            else if (lastPath == null || lastPath.IncreaseSelection == PdfTextDirection.RightToLeft)
            {
                this.lastFont.Insert(0 , segment);
                wrapperCount = 1;
            }
            else
            {
                this.lastFont.Insert(wrapperCount , segment);
                wrapperCount++;
            }
            // Remembered so the next left-to-right segment can tell whether it continues a
            // left-to-right group.
            lastPath = segment;
        }
    }
    /// <summary>
    /// Shapes text for a Unicode TrueType font: the constructor splits it into directional runs and
    /// shapes each run, and FindTemplate turns the glyph runs into ToolbarAttribute word segments.
    /// </summary>
    internal class OptionsTree : DatabaseDictionary
    {
        private List<BitmapCollection> runs;
        private List<ViewTable> glyphRuns;
        internal OptionsTree (string text , PdfFont font , PdfTextDirection direction) : base(text , font)
        {
            handlerHandle = direction;
            // Three replacements, with strings taken from ActivatorEditor.ConnectActivity, are
            // applied before the code points are taken, so shaping sees only the replaced text.
            string normalized = text.Replace(ActivatorEditor.ConnectActivity(81807) , ActivatorEditor.ConnectActivity(23853)).Replace(ActivatorEditor.ConnectActivity(72035) , "") .Replace(ActivatorEditor.ConnectActivity(26514) , ActivatorEditor.ConnectActivity(81812));
            List<SymbolProvider> sources = null;
            int[] codePoints = RegistryCollection.RegisterClient(normalized);
            // When ContextStream.ConnectActivity accepts the code points, a paragraph is built
            // with base level 1 for right-to-left or 0 otherwise and split into sources; else a
            // single left-to-right source holds every code point.
            if(ContextStream.ConnectActivity(codePoints))
            {
                NodeOptions paragraph = NodeOptions.SortControl(codePoints , (ResourceTree)(direction == PdfTextDirection.RightToLeft ? 1 : 0));
                int level = ContextStream.OrderDockingPane(paragraph);
                sources = ContextStream.RegisterClient(paragraph , direction);
            }
            else
            {
                var source = new SymbolProvider(); source.wrapperCount = PdfTextDirection.LeftToRight; source.propStoreHeader = codePoints; sources = new List<SymbolProvider>(); sources.Add(source);}
            // The cast goes through object, so a font that is not a PdfUnicodeTrueTypeFont throws
            // InvalidCastException here.
            PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)(object)font;
            this.glyphRuns = new List<ViewTable>();
            ResourceSettings shaper = new ResourceSettings();
            // glyphRuns is filled in the same loop order as runs, so index i of each list refers
            // to the same run; FindTemplate relies on that pairing.
            this.runs = TemplateInvoker.InsertMethod(sources);
            for (int i = 0;i < this.runs.Count;i++)
            {var shaped = shaper.InsertMethod(this.runs[i].RegisterClient , unicodeFont , this.runs[i].OrderDockingPane.lastPath , this.runs[i].OrderDockingPane.SelectSolution);this.glyphRuns.Add(shaped);}
            propStoreHeader = DiskList.propStoreHeader;
        }
        /// <summary>
        /// Turns every glyph run into segments. A piece whose OpenRegistry is true gets one of two
        /// fixed texts, chosen by whether its first glyph value is 32, the space code. Every other
        /// piece takes the next word of the run.
        /// </summary>
        internal override List<DatabaseDictionary> FindTemplate()
        {
            List<DatabaseDictionary> segments = new List<DatabaseDictionary>();
            for (int i = 0;i < runs.Count;i++)
            {
                List<ViewTable> glyphs = glyphRuns[i].AllocatePartition();
                BitmapCollection run = runs[i];
                string[] words = run.SelectSolution();
                string[] reversed;
                int j;
                // For runs whose lastPath equals ProcessFactory.wrapperCount, the words are
                // reversed to match the glyph order: ["a","b","c"] becomes ["c","b","a"].
                if (run.OrderDockingPane.lastPath == ProcessFactory.wrapperCount)
                {
                    reversed = new string[words.Length];
                    for (j = words.Length - 1;j >= 0;j--)
                    {
                        reversed[words.Length - j - 1] = words[j];
                    }
                    words = reversed;
                }
                // wordIndex grows only on word pieces, so a run must have at least as many words
                // as non-space pieces or indexing throws.
                int wordIndex = 0;
                for (int n = 0;n < glyphs.Count;n++)
                {
                    ToolbarAttribute segment;
                    if (glyphs[n].OpenRegistry)
                    {
                        segment = new ToolbarAttribute((glyphs[n].FindTemplate[0] == 32 ? ActivatorEditor.ConnectActivity(18305) : ActivatorEditor.ConnectActivity(23853)), glyphs[n], rootUrl);
                        segment.AllocatePartition = (DiskList) (glyphs[n].FindTemplate[0] == 32 ? 0 : 1);
                    }
                    else
                    {
                        segment = new ToolbarAttribute(words[wordIndex], glyphs[n], rootUrl);
                        wordIndex++;
                    }
                    // Only runs whose lastPath equals ProcessFactory.lastPath give left-to-right
                    // segments; all other runs give right-to-left ones.
                    segment.IncreaseSelection = run.OrderDockingPane.lastPath == ProcessFactory.lastPath ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                    segments.Add(segment);
                }
            }
            return segments;
        }
        /// <summary>
        /// Drops leading glyph runs made of exactly one nonzero entry, stopping at the first run
        /// that is longer or holds 0.
        /// </summary>
        internal override void SelectDisk(char[] trimChars)
        {
            while (glyphRuns.Count > 0)
            {
                if (glyphRuns[0].FindTemplate.Length != 1 || glyphRuns[0].FindTemplate[0] == 0)
                {
                    break;
                }
                glyphRuns.RemoveAt(0);
            }
        }
        /// <summary>
        /// Mirrors SelectDisk from the end: trailing single-entry nonzero runs are removed until a
        /// longer run or a 0 entry is reached.
        /// </summary>
        internal override void FindComponent(char[] trimChars)
        {
            while (glyphRuns.Count > 0)
            {
                if (glyphRuns[glyphRuns.Count - 1].FindTemplate.Length != 1)
                {
                    break;
                }
                if (glyphRuns[glyphRuns.Count - 1].FindTemplate[0] == 0)
                {
                    break;
                }
                glyphRuns.RemoveAt(glyphRuns.Count - 1);
            }
        }
        /// <summary>
        /// Sums the raw widths of the remaining glyph runs, then scales them to font size and
        /// horizontal scaling: 2048 units with ReplaceStream 2048, size 12 and scaling 100 gives
        /// 2048·1000/2048 = 1000, then ·12/1000 = 12, then ·100/100 = 12.
        /// </summary>
        internal override double ReduceGroup(bool includeSpacing)
        {
            double width = 0d;
            PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)(object)rootUrl;
            double scale = 1000d / unicodeFont.ReplaceStream;
            for (int i = 0;i < glyphRuns.Count;i++)
            {
                width += glyphRuns[i].BatchBuildDatabase;
            }
            return width * scale * rootUrl.Size / 1000d * rootUrl.HorizontalScaling / 100d;
        }
    }
    /// <summary>
    /// Base line: lastFont holds the segments, lastPath the last one placed, and wrapperCount the
    /// insertion point used by ControlToken, which starts at -1.
    /// </summary>
    internal class NodeTree : PdfTextLine
    {
        protected List<DatabaseDictionary> lastFont;
        protected DatabaseDictionary lastPath;
        protected int wrapperCount;
        internal NodeTree () : base(null)
        {
            lastFont = new List<DatabaseDictionary>();
            lastPath = null;
            wrapperCount = -1;
        }
        internal override double BatchBuildDatabase
        {
            // The total width counts every segment, including leading and trailing OrderEditor
            // ones, without spacing.
            get {var width = 0d; for (int i = 0;i < lastFont.Count;i++){width += lastFont[i].ReduceGroup(false);}return width;}}internal override bool OpenRegistry
        {
            // True when any segment between the bounds has OrderEditor set, meaning the line has
            // inner spaces; the base SelectDisk bound is always 0.
            get {for (int last = FindComponent , i = SelectDisk;i <= last;i++){if (lastFont[i].OrderEditor){return true;}}return false;}}internal virtual int SelectDisk
        {
            get {return 0;
            }
        }
        internal virtual int FindComponent
        {
            get
            {
                int index = lastFont.Count - 1;
                while (index >= 0 && lastFont[index].OrderEditor)
                {
                    index--;
                }
                return index;
            }
        }
        /// <summary>
        /// Sums widths from index 0 through the last segment whose OrderEditor is false, so leading
        /// OrderEditor segments count here and trailing ones do not.
        /// </summary>
        internal override double ReduceGroup
        {
            get
            {
                int last = FindComponent;
                while (last >= 0 && lastFont[last].OrderEditor)
                {
                    last--;
                }
                var width = 0d; for (int i = 0;i <= last;i++){width += lastFont[i].ReduceGroup(false);}return width;
            }
        }
        internal virtual NodeTree GenerateToolbar()
        {
            return null;
        }
        /// <summary>
        /// Appends in call order; ControlToken overrides this with its direction-based insertion.
        /// </summary>
        internal virtual void FindTemplate(DatabaseDictionary segment)
        {
            this.lastFont.Add(segment);
        }
        /// <summary>
        /// When width is positive, the spare room is shared among the interior space segments:
        /// width 200, used 170 and 3 spaces give 10 per space. width is then reset to 0, so
        /// segments draw at their natural size. With no spaces, the width is passed on to every
        /// segment unchanged. Segments whose AllocatePartition equals DiskList.lastPath are left
        /// out of both measuring and drawing.
        /// </summary>
        internal override void DisconnectFile(System.IO.Stream stream , byte[] buffer , byte[] scratch , double width)
        {
            double extraSpace = 0d;
            int first = SelectDisk;
            int last = FindComponent;
            if (width > 0d)
            {
                int spaceCount = 0;
                double usedWidth = 0d;
                for (int i = first;i <= last;i++)
                {
                    if (this.lastFont[i].AllocatePartition != DiskList.lastPath)
                    {
                        if (this.lastFont[i].OrderEditor)
                        {
                            spaceCount++;
                        }
                        usedWidth += this.lastFont[i].ReduceGroup(true);
                    }
                }
                if (spaceCount > 0)
                {
                    extraSpace = (width - usedWidth) / spaceCount;
                    width = 0;
                }
            }
            // advance adds each drawn segment's width with spacing plus any inserted space; the
            // negated total goes to EnableDevice after the loop to balance the forward moves made
            // for the line.
            double advance = 0d;
            for (int j = first;j <= last;j++)
            {
                if (this.lastFont[j].AllocatePartition != DiskList.lastPath)
                {
                    this.lastFont[j].OpenRegistry(stream , buffer , scratch , width);
                    advance += this.lastFont[j].ReduceGroup(true);
                    if (this.lastFont[j].OrderEditor && extraSpace > 0d)
                    {
                        PluginFactory.EnableDevice(stream , extraSpace , 0);
                        advance += extraSpace;
                    }
                }
            }
            PluginFactory.EnableDevice(stream , -advance , 0);
        }
    }
    /// <summary>
    /// One shaped word: it measures and writes the glyphs of a single glyph run.
    /// </summary>
    internal class ToolbarAttribute : DatabaseDictionary
    {
        private ViewTable glyphRun;
        internal ToolbarAttribute (string text , ViewTable run , PdfFont font) : base(text , font)
        {
            this.glyphRun = run;
            // Left-to-right only when the run's GenerateToolbar equals ProcessFactory.lastPath;
            // any other value makes the word right-to-left.
            this.handlerHandle = (run.GenerateToolbar != ProcessFactory.lastPath) ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight;
            propStoreHeader = DiskList.handlerHandle;
        }
        /// <summary>
        /// Adds every glyph's SelectDisk advance and, for glyphs with a nonzero advance, their
        /// ReduceGroup values into spacing. That spacing is removed when includeSpacing is false.
        /// The total scales as advance·Size/ReplaceStream: 1024 units at size 10 with ReplaceStream
        /// 2048 gives 5.
        /// </summary>
        internal ViewTable DisconnectFile {get {return glyphRun;}}internal override double ReduceGroup(bool includeSpacing)
        {
            double advance = 0d;
            double spacing = 0d;
            PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)(object)rootUrl;
            double scale = 1000d / unicodeFont.ReplaceStream;
            for (int i = 0;i < glyphRun.FindComponent.Length;i++)
            {
                advance += glyphRun.ReduceGroup[i].SelectDisk;
                if (glyphRun.ReduceGroup[i].SelectDisk != 0)
                {
                    spacing += glyphRun.ReduceGroup[i].ReduceGroup;
                }
            }
            if (!includeSpacing)
            {
                advance -= spacing;
            }
            return advance * scale * rootUrl.Size / 1000d;
        }
        internal override bool OpenRegistry(Stream stream , byte[] buffer , byte[] scratch , double width)
        {
            PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)(object)rootUrl;
            double scale = 1000d / unicodeFont.ReplaceStream;
            double offsetX = 0;
            double offsetY = 0;
            // scale is recomputed as Size/ReplaceStream, mapping font units straight to text-space
            // units: size 12 with ReplaceStream 1000 gives 0.012.
            scale = rootUrl.Size / unicodeFont.ReplaceStream;
            int length = 0;
            // With DisconnectFile set, the glyphs are wrapped in a sequence whose properties carry
            // wrapperMap as ActualText; ToggleStream closes it after the last glyph, whether or
            // not anything remained buffered.
            if (this.glyphRun.DisconnectFile)
            {
                var properties = new PdfCosDictionary(); properties[PdfNames.ActualText] = (PdfCosObject)new PdfCosString(wrapperMap);
                PluginFactory.OpenStore(stream , ActivatorEditor.ConnectActivity(81821) , properties);
            }
            for (int i = 0;i < this.glyphRun.FindComponent.Length;i++)
            {
                int codePoint = this.glyphRun.SelectDisk[i];
                // These are Unicode joiner, direction-mark, embedding, override and isolate
                // controls; they produce no glyph output and move nothing.
                switch (codePoint)
                {
                    case 0x200c:
                    case 0x200d:
                    case 0x200e:
                    case 0x200f:
                    case 0x202a:
                    case 0x202b:
                    case 0x202c:
                    case 0x202d:
                    case 0x202e:
                    case 0x2066:
                    case 0x2067:
                    case 0x2068:
                    case 0x2069: break;
                    default: {
                        // Every glyph that is drawn is first registered on the font together with
                        // its single code point.
                        unicodeFont.OrderTemplate(this.glyphRun.FindComponent[i], new[] {codePoint});
                        // A glyph with a nonzero BatchBuildDatabase offset is written on its own:
                        // pending buffered glyphs are flushed, the position is shifted, a six-byte
                        // hex string is written, the shift is undone, and then the position moves
                        // by the glyph's advance if that advance is positive.
                        if (this.glyphRun.ReduceGroup[i].BatchBuildDatabase != 0)
                        {
                            if (length > 0) {
                                // The flush closes the open hex string with 62 ('>'), writes it,
                                // moves by the buffered offsetX and starts a fresh buffer.
                                buffer[length++] = 62; PluginFactory.GenerateDialog(stream, buffer, length); PluginFactory.EnableDevice(stream, offsetX * scale, offsetY * scale); length = 0; offsetX = 0;
                            }
                            PluginFactory.EnableDevice(stream , this.glyphRun.ReduceGroup[i].ReduceGroup * scale , this.glyphRun.ReduceGroup[i].BatchBuildDatabase * scale);
                            // Bytes 60 and 62 are '<' and '>', the delimiters of a PDF hex string;
                            // the glyph id's four hex digits fill bytes 1 to 4.
                            buffer[0] = 60;
                            buffer[5] = 62;
                            RegistryCollection.ConnectActivity(this.glyphRun.FindComponent[i] , buffer , 1);
                            PluginFactory.GenerateDialog(stream , buffer , 6);
                            PluginFactory.EnableDevice(stream , -this.glyphRun.ReduceGroup[i].ReduceGroup * scale , -this.glyphRun.ReduceGroup[i].BatchBuildDatabase * scale);
                            if (this.glyphRun.ReduceGroup[i].SelectDisk > 0)
                            {
                                PluginFactory.EnableDevice(stream , this.glyphRun.ReduceGroup[i].SelectDisk * scale , this.glyphRun.ReduceGroup[i].FindComponent * scale);
                            }
                        }
                        else
                        {
                            // Glyphs with no vertical offset share one buffered hex string, which
                            // is opened with '<' only when the buffer is empty.
                            if (length == 0) {
                                buffer[length++] = 60;
                            }
                            // The offset is rounded to thousandths of text space: 102 units with
                            // ReplaceStream 2048 gives 102·1000/2048 + 0.5 = 50.3, so 50. When the
                            // offset is nonzero, the string is closed, -adjustment is written as a
                            // number and a new string opened.
                            int adjustment = (int)(this.glyphRun.ReduceGroup[i].ReduceGroup * 1000d / unicodeFont.ReplaceStream + .5d);
                            if (this.glyphRun.ReduceGroup[i].ReduceGroup != 0) {
                                buffer[length++] = 62; length = RegistryCollection.SelectDisk(-adjustment , buffer , length , scratch); buffer[length++] = 60;
                            }
                            RegistryCollection.ConnectActivity(this.glyphRun.FindComponent[i] , buffer , length);
                            length += 4;
                            // When an offset was applied or the shaped advance differs from the
                            // font's own, the string is closed and -correction + adjustment is
                            // written. This undoes the earlier shift and adds the advance
                            // difference: shaped 1100 against 1000 at 1000 units gives correction
                            // 100 and writes -100, pushing the next glyph 100 thousandths right.
                            if (adjustment != 0 || this.glyphRun.ReduceGroup[i].SelectDisk != this.glyphRun.ReduceGroup[i].FindTemplate) {
                                int correction = (int)((this.glyphRun.ReduceGroup[i].SelectDisk - this.glyphRun.ReduceGroup[i].FindTemplate) * 1000d / unicodeFont.ReplaceStream + .5d);
                                buffer[length++] = 62;
                                length = RegistryCollection.SelectDisk(-correction + adjustment , buffer , length , scratch); buffer[length++] = 60;
                            }
                            // Keeps the buffered glyphs' total advance in font units; a flush
                            // turns it into a move through scale.
                            offsetX += this.glyphRun.ReduceGroup[i].SelectDisk;
                        }
                        break;
                    }
                }
            }
            // The final flush closes and writes any open string; the ActualText sequence is closed
            // before the closing move.
            if (length > 0)
            {
                buffer[length++] = 62; PluginFactory.GenerateDialog(stream, buffer, length);
                if (this.glyphRun.DisconnectFile) {PluginFactory.ToggleStream(stream);}
                PluginFactory.EnableDevice(stream , offsetX * scale , offsetY * scale);
            } else if (this.glyphRun.DisconnectFile)
            {
                PluginFactory.ToggleStream(stream);
            }
            return true;
        }
    }
    /// <summary>
    /// Plain text item: trims, measures, wraps and writes the string through the PdfFont's own
    /// encoding methods.
    /// </summary>
    internal class StreamToken : PathSite
    {
        internal StreamToken (string text , PdfFont font) : base(text , font)
        {
        }
        internal override void SelectSolution(char[] trimChars)
        {
            lastPath = lastPath.TrimStart(trimChars);
        }
        internal override void DisconnectMemory(char[] trimChars)
        {
            lastPath = lastPath.TrimEnd(trimChars);
        }
        /// <summary>
        /// Only EmulatorInvoker segments add their text; any other segment type leaves the text
        /// unchanged.
        /// </summary>
        internal override void GenerateToolbar(DatabaseDictionary segment)
        {
            EmulatorInvoker textSegment = segment as EmulatorInvoker;
            if (textSegment != null)
            {lastPath += textSegment.ConnectMemory;}
        }
        /// <summary>
        /// Without positions, the font's whole-string width is used. Otherwise each character adds
        /// Size·GetCharWidth/1000 plus the gap from the previous character's end to its given
        /// position, and a NaN position places it right after the previous one. For "abc" at 5 per
        /// character with positions [0, 8, NaN]: 5, then 5 + 3, then 5 + 0, totalling 18.
        /// Characters past the end of positions add only their own width.
        /// </summary>
        internal override double FindTemplate(double[] positions , bool adjust)
        {
            var width = 0d; if (positions == null || positions.Length == 0) {width = wrapperCount.RemoveAssistant(this.lastPath);} else {var previous = positions[0]; var previousWidth = 0d; for (int i = 0;i < this.lastPath.Length;i++){var charWidth = (double)wrapperCount.Size * (double)wrapperCount.GetCharWidth(this.lastPath[i]) / 1000d; width += charWidth; if(i > 0 && i < positions.Length) {var position = positions[i]; if(double.IsNaN(position)) {position = previous + previousWidth;} width += position - previous - previousWidth; previous = position;} previousWidth = charWidth;}}return width;}internal override PdfTextLineCollection SelectDisk(PdfStringLayoutOptions options)
        {
            // A null options argument, or a width of zero or less, throws before any wrapping;
            // each wrapped line gets a rectangle using its measured width and the font's
            // ChangePlugin height.
            if (options == null) {throw new ArgumentNullException(ActivatorEditor.ConnectActivity(81832));}if (options.Width <= 0){throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(81891));}
            var lines = new List<PdfTextLine>(); var textLines = NetworkOptions.SelectSolution(lastPath , wrapperCount , options); for (int i = 0;i < textLines.Count;i++){PdfTextLine line = new MethodToken(textLines[i] , wrapperCount , new PdfVisualRectangle(0d , 0d , wrapperCount.RemoveAssistant(textLines[i]) , wrapperCount.ChangePlugin));lines.Add(line);}return new PdfTextLineCollection(lines);
        }
        /// <summary>
        /// One unwrapped line sized to the whole text.
        /// </summary>
        internal override PdfTextLine FindComponent()
        {
            return new MethodToken(lastPath , wrapperCount , new PdfVisualRectangle(0d , 0d , wrapperCount.RemoveAssistant(lastPath) , wrapperCount.ChangePlugin));
        }
        /// <summary>
        /// The text is trimmed first; a positive width encodes it with UpdateTemplate to fit that
        /// width, otherwise with DisposeSymbol. The result is false, where ToolbarAttribute returns
        /// true.
        /// </summary>
        internal override bool ReduceGroup(Stream stream , byte[] buffer , byte[] scratch , double width)
        {
            byte[] data = null; string text = this.lastPath.Trim(); if (width > 0){data = this.wrapperCount.UpdateTemplate(text , width , this.wrapperCount.FindSolution);}else{data = this.wrapperCount.DisposeSymbol(text , this.wrapperCount.FindSolution);}PluginFactory.GenerateDialog(stream , data);
            return false;
        }
        /// <summary>
        /// The text is passed to RegisterGroup before encoding, and the encoded bytes then go to
        /// ExtractCommand in one call with the font name, size, rendering mode, character spacing,
        /// scaling, spacing and the x and y position.
        /// </summary>
        internal override void BatchBuildDatabase(Stream stream , byte[] buffer , byte[] scratch , string fontName , PdfTextRenderingMode renderingMode , double spacing , double[] positions , double x , double y)
        {
            this.wrapperCount.RegisterGroup(this.lastPath);var data = this.wrapperCount.DisposeSymbol((PdfEncoding)((MemoryEditor.RemoveAssistant)) , this.lastPath , positions , this.wrapperCount.FindSolution);PluginFactory.ExtractCommand(stream , data , fontName , this.wrapperCount.Size , (int)renderingMode , this.wrapperCount.CharacterSpacing , this.wrapperCount.HorizontalScaling , spacing , x , y
            );
        }
    }
}
