/*
 * Measures, wraps and writes runs of text for PDF output using PdfFont metrics. IconTable and
 * SolutionTree each hold a string and a font: they trim it, measure it, wrap it into BookmarkTree
 * lines through TemplateDesigner.PrintDockingPane, and encode it through the font before handing
 * the bytes to DirectoryDictionary. SolutionTree can also split its text into word, space and
 * newline tokens, and ViewContext.BatchBuildTemplate picks which token class to create from a font
 * flag. StoreSettings keeps parallel per-entry arrays and splits itself into runs at flagged
 * entries, and TextFileDesigner turns code points back into words.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac {
    /// <summary>
    /// Keeps its text in the inherited queryHeader field and its font in currentCategory, and every
    /// override reads or rewrites that one string.
    /// </summary>
    internal class IconTable : DialogType {
        internal IconTable(string text, PdfFont font)
                : base(text, font) {
        }
        
        internal override void PrintDockingPane(char[] trimChars) {
            this.queryHeader = this.queryHeader.TrimStart(trimChars);
        }
        
        internal override void ChangeNode(char[] trimChars) {
            this.queryHeader = this.queryHeader.TrimEnd(trimChars);
        }
        
        /// <summary>
        /// Only SolutionTree tokens add text; for any other ViewContext, or null, the as-cast
        /// yields null and the text is left unchanged.
        /// </summary>
        internal override void PrintServer(ViewContext token) {
            SolutionTree tempToken = token as SolutionTree;
            if (tempToken != null) {
                this.queryHeader += tempToken.AllocateReference;
            }
        }
        
        /// <summary>
        /// With no positions the width is the font's measure of the whole string. Otherwise each
        /// char adds Size times its glyph width divided by 1000, and each position from index 1 on
        /// adds its distance from the previous position minus that char's natural width. Example:
        /// Size 10 and glyph width 500 give 5 per char; positions [0, 7, NaN] give 5, then 5 + (7 -
        /// 0 - 5) = 7, then 5 + 0, for 17 in total.
        /// </summary>
        internal override double ConnectActivity(double[] positions, bool option) {
            double totalWidth = 0;
            if ((positions == null) || (positions.Length == 0)) {
                totalWidth = this.currentCategory.BuildConnection(this.queryHeader);
            }
            else {
                // positions[0] only seeds the previous x. Entries past the end of the text are
                // ignored, and chars beyond the array keep their natural width.
                double lastX = positions[0];
                double tempX;
                double charWidth;
                for (int i = 0; i < this.queryHeader.Length; i++) {
                    charWidth = (this.currentCategory.Size * this.currentCategory.GetCharWidth(this.queryHeader[i])) / 1000;
                    totalWidth += charWidth;
                    if ((i > 0) && (i < positions.Length)) {
                        tempX = positions[i];
                        // A NaN position stands for the natural next position, so its gap adds
                        // nothing.
                        if (Double.IsNaN(tempX)) {
                            tempX = lastX + charWidth;
                        }
                        totalWidth += (tempX - lastX - charWidth);
                        lastX = tempX;
                    }
                }
            }
            return totalWidth;
        }
        
        /// <summary>
        /// Each wrapped line becomes a BookmarkTree at the origin, sized by the font's measured
        /// width of that line and by the font's EnableMemory value.
        /// </summary>
        internal override PdfTextLineCollection ProcessLine(PdfStringLayoutOptions options) {
            if (options == null) {
                throw new ArgumentNullException(FileCollection.DetachQueue(82350));
            }
            if (options.Width <= 0) {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(82409));
            }
            List<PdfTextLine> lines = new List<PdfTextLine>();
            List<string> textLines = TemplateDesigner.PrintDockingPane(this.queryHeader, this.currentCategory, options);
            for (int i = 0; i < textLines.Count; ++i) {
                PdfTextLine textLine = new BookmarkTree(textLines[i], this.currentCategory, new PdfVisualRectangle(0, 0, this.currentCategory.BuildConnection(textLines[i]), this.currentCategory.EnableMemory));
                lines.Add(textLine);
            }

            return new PdfTextLineCollection(lines);
        }
        
        internal override PdfTextLine BuildActivity() {
            return new BookmarkTree(this.queryHeader, this.currentCategory, new PdfVisualRectangle(0, 0, this.currentCategory.BuildConnection(this.queryHeader), this.currentCategory.EnableMemory));
        }
        
        /// <summary>
        /// Both ends are trimmed before encoding. A positive value selects the CloseResource
        /// encoding, which takes that value, and zero or negative selects NavigateConnection. The
        /// method returns false on both paths.
        /// </summary>
        internal override bool DisconnectCommand(Stream stream, byte[] startData, byte[] endData, double value) {
            byte[] data = null;
            string textLine = this.queryHeader.Trim();
            if (value > 0) {
                data = this.currentCategory.CloseResource(textLine, value, this.currentCategory.ProcessMenu);
            }
            else {
                data = this.currentCategory.NavigateConnection(textLine, this.currentCategory.ProcessMenu);
            }

            DirectoryDictionary.SearchResource(stream, data);
            return false;
        }
        
        /// <summary>
        /// ReduceMenu is given the text before it is encoded with the positions. The encoded bytes
        /// are then written together with the font size, the rendering mode as an int, character
        /// spacing, horizontal scaling, shift and the x, y point.
        /// </summary>
        internal override void DisconnectPlugin(Stream stream, byte[] startData, byte[] endData, string fontName, PdfTextRenderingMode renderingMode, double shift, double[] positions, double x, double y) {
            this.currentCategory.ReduceMenu(this.queryHeader);
            byte[] data = this.currentCategory.NavigateConnection(MenuResolver.CheckDatabase, this.queryHeader, positions, this.currentCategory.ProcessMenu);
            DirectoryDictionary.TestToolbox(stream, data, fontName, this.currentCategory.Size, ((int)(renderingMode)), this.currentCategory.CharacterSpacing, this.currentCategory.HorizontalScaling, shift, x, y);
        }
    }
    
    /// <summary>
    /// The text lives in parentManager and the font is read through EnableMemory. The constructor
    /// tags each new tree with ConditionEditor.currentCategory, the same tag ConnectActivity gives
    /// word tokens, so ToggleForm stays false unless TestStub is changed.
    /// </summary>
    internal class SolutionTree : ViewContext {
        internal SolutionTree(string text, PdfFont font)
                : base(text, font) {
            this.urlHandle = ConditionEditor.currentCategory;
        }
        
        internal override void ProcessLine(char[] trimChars) {
            this.parentManager = this.parentManager.TrimStart(trimChars);
        }
        
        internal override void BuildActivity(char[] trimChars) {
            this.parentManager = this.parentManager.TrimEnd(trimChars);
        }
        
        /// <summary>
        /// Measures the untrimmed text, so leading and trailing spaces count toward the width.
        /// </summary>
        internal override double DisconnectCommand(bool option) {
            return this.EnableMemory.BuildConnection(this.parentManager);
        }
        
        internal override PdfTextLineCollection DisconnectPlugin(PdfStringLayoutOptions options) {
            if (options == null) {
                throw new ArgumentNullException(FileCollection.DetachQueue(82350));
            }
            if (options.Width <= 0) {
                throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(82409));
            }
            List<PdfTextLine> lines = new List<PdfTextLine>();
            List<string> textLines = TemplateDesigner.PrintDockingPane(this.parentManager, this.EnableMemory, options);
            for (int i = 0; i < textLines.Count; ++i) {
                PdfTextLine textLine = new BookmarkTree(textLines[i], this.EnableMemory, new PdfVisualRectangle(0, 0, this.EnableMemory.BuildConnection(textLines[i]), this.EnableMemory.EnableMemory));
                lines.Add(textLine);
            }

            return new PdfTextLineCollection(lines);
        }
        
        /// <summary>
        /// Only trailing whitespace is trimmed here, unlike IconTable, which trims both ends, so
        /// leading spaces are encoded and written.
        /// </summary>
        internal override bool ListDatabase(Stream stream, byte[] startData, byte[] endData, double value) {
            byte[] data = null;
            string textLine = this.parentManager.TrimEnd();
            if (value > 0) {
                data = this.EnableMemory.CloseResource(textLine, value, this.EnableMemory.ProcessMenu);
            }
            else {
                data = this.EnableMemory.NavigateConnection(textLine, this.EnableMemory.ProcessMenu);
            }

            DirectoryDictionary.SearchResource(stream, data);
            return false;
        }
        
        /// <summary>
        /// Splits the text at every space and newline, and each of those chars becomes its own
        /// one-char token. Example: "ab  c\n" gives "ab", " ", " ", "c", "\n", because consecutive
        /// spaces are not merged. Tabs and other whitespace stay inside words, and empty text
        /// yields an empty list.
        /// </summary>
        internal override List<ViewContext> ConnectActivity() {
            List<ViewContext> tokens = new List<ViewContext>();
            SolutionTree token;

            int tokenStart = 0;
            int tokenLength = 0;
            for (int i = 0; i < this.parentManager.Length; ++i) {
                if ((this.parentManager[i] == ' ') || (this.parentManager[i] == '\n')) {
                    // creating token from the previous characters
                    if (tokenLength > 0) {
                        token = new SolutionTree(this.parentManager.Substring(tokenStart, tokenLength), this.EnableMemory);
                        token.TestStub = ConditionEditor.currentCategory;
                        tokens.Add(token);
                        tokenLength = 0;
                    }
                    // creating new token from current space character
                    token = new SolutionTree(this.parentManager.Substring(i, 1), this.EnableMemory);
                    // Spaces get WizardTable and newlines get queryHeader, and ToggleForm treats
                    // both tags as true.
                    token.TestStub = (this.parentManager[i] == ' ') ? ConditionEditor.WizardTable : ConditionEditor.queryHeader;
                    tokens.Add(token);
                }
                else {
                    if (tokenLength == 0) {
                        tokenStart = i;
                    }
                    tokenLength++;
                }
            }

            // creating token from the previous characters (if any)
            if (tokenLength > 0) {
                token = new SolutionTree(this.parentManager.Substring(tokenStart, tokenLength), this.EnableMemory);
                token.TestStub = ConditionEditor.currentCategory;
                tokens.Add(token);
            }

            return tokens;
        }
    }
    
    /// <summary>
    /// A line whose text and font live in a SolutionTree built by the constructor. The bounds go to
    /// the base line.
    /// </summary>
    internal class BookmarkTree : PdfTextLine {
        private SolutionTree tokens;

        internal BookmarkTree(string text, PdfFont font, PdfVisualRectangle bounds)
                : base(bounds) {
            this.tokens = new SolutionTree(text, font);
        }

        public override string Text {
            get {
                return this.tokens.AllocateReference;
            }
        }

        /// <summary>
        /// Measures with trailing whitespace removed, so spaces at the end of a wrapped line add
        /// nothing to its width.
        /// </summary>
        internal override double ConnectActivity {
            get {
                return this.tokens.EnableMemory.BuildConnection(this.tokens.AllocateReference.TrimEnd());
            }
        }

        internal override bool ProcessLine {
            get {
                // Checks the untrimmed text against two suffixes from FileCollection.DetachQueue,
                // so trailing whitespace affects the result.
                return this.Text.EndsWith(FileCollection.DetachQueue(75000)) || this.Text.EndsWith(FileCollection.DetachQueue(25235));
            }
        }

        /// <summary>
        /// yPosition is passed as the value argument, so a positive y selects the CloseResource
        /// encoding in SolutionTree.ListDatabase. The returned flag is discarded.
        /// </summary>
        internal override void BuildActivity(Stream stream, byte[] startData, byte[] endData, double yPosition) {
            tokens.ListDatabase(stream, startData, endData, yPosition);
        }
    }

    /// <summary>
    /// Base for text tokens. The virtual members are defaults that do nothing or return 0, null or
    /// false until a subclass overrides them, and the direction starts as LeftToRight.
    /// </summary>
    internal class ViewContext {
        protected ConditionEditor urlHandle;
        protected PdfTextDirection lockHeader;
        protected string parentManager;
        protected PdfFont logHandle;

        protected ViewContext(string text, PdfFont font) {
            this.parentManager = text;
            this.logHandle = font;
            this.lockHeader = PdfTextDirection.LeftToRight;
        }

        internal ConditionEditor TestStub {
            get {
                return this.urlHandle;
            }
            set {
                this.urlHandle = value;
            }
        }

        /// <summary>
        /// True only for the space and newline tags that SolutionTree.ConnectActivity assigns.
        /// </summary>
        internal bool ToggleForm {
            get {
                return (this.urlHandle == ConditionEditor.WizardTable) || (this.urlHandle == ConditionEditor.queryHeader);
            }
        }

        internal PdfTextDirection AllocateResource {
            get {
                return this.lockHeader;
            }
            set {
                this.lockHeader = value;
            }
        }

        internal string AllocateReference {
            get {
                return this.parentManager;
            }
        }

        internal PdfFont EnableMemory {
            get {
                return this.logHandle;
            }
        }

        internal virtual void ProcessLine(char[] trimChars) {
        }

        internal virtual void BuildActivity(char[] trimChars) {
        }

        internal virtual double DisconnectCommand(bool option) {
            return 0;
        }

        internal virtual PdfTextLineCollection DisconnectPlugin(PdfStringLayoutOptions options) {
            return null;
        }

        internal virtual bool ListDatabase(Stream stream, byte[] startData, byte[] endData, double value) {
            return false;
        }

        internal virtual List<ViewContext> ConnectActivity() {
            return null;
        }

        /// <summary>
        /// A null font throws before any check. Only the StoreEditor path receives the direction; a
        /// SolutionTree keeps the LeftToRight default from this constructor. Null text is not
        /// checked here.
        /// </summary>
        internal static ViewContext BatchBuildTemplate(string text, PdfFont font, PdfTextDirection direction) {
            if (font == null) {
                throw new ArgumentNullException(FileCollection.DetachQueue(82284));
            }
            if (NavigateConnection(text, font)) {
                return new StoreEditor(text, font, direction);
            }
            return new SolutionTree(text, font);
        }

        /// <summary>
        /// The result comes from the font's ReplaceMenuItem flag alone.
        /// </summary>
        internal static bool NavigateConnection(string text, PdfFont font) {
            return font.ReplaceMenuItem;
        }

        public override string ToString() {
            return this.AllocateReference;
        }
    }
    
    /// <summary>
    /// Bit flags, each a separate power of two, so they can be combined with | and tested with
    /// &amp;.
    /// </summary>
    internal class ConfigInvoker {
        internal const int addressInstance = 2;
        
        internal const int queryHeader = 4;
        
        internal const int currentCategory = 8;
        
        internal const int urlHandle = 16;
        
        internal const int lockHeader = 32;
        
        internal const int parentManager = 64;

        /// <summary>
        /// Combines 16, 32 and 64 into 112.
        /// </summary>
        internal const int logHandle = (urlHandle | lockHeader | parentManager);
    }
    
    /// <summary>
    /// A set of counters reachable only through properties. Every field starts at zero.
    /// </summary>
    internal class PartitionSet {
        private int modif;
        private int inst;
        private int cols;
        private int unmod;
        private int nunmod;
        private short advProlog;
        private byte skipped;

        internal PartitionSet() {
            modif = 0;
            inst = 0;
            cols = 0;
            unmod = 0;
            nunmod = 0;
            advProlog = 0;
            skipped = 0;
        }

        internal int ConnectActivity {
            get {
                return this.modif;
            }
            set {
                this.modif = value;
            }
        }

        internal int ProcessLine {
            get {
                return inst;
            }
            set {
                inst = value;
            }
        }

        internal int BuildActivity {
            get {
                return cols;
            }
            set {
                cols = value;
            }
        }

        internal int DisconnectCommand {
            get {
                return unmod;
            }
            set {
                unmod = value;
            }
        }

        internal int DisconnectPlugin {
            get {
                return nunmod;
            }
            set {
                nunmod = value;
            }
        }

        internal short ListDatabase {
            get {
                return advProlog;
            }
            set {
                advProlog = value;
            }
        }

        internal byte PrintActivity {
            get {
                return skipped;
            }
            set {
                skipped = value;
            }
        }

        /// <summary>
        /// Clears every field except modif, so the ConnectActivity value survives a reset.
        /// </summary>
        internal void TestStub() {
            inst = 0;
            cols = 0;
            unmod = 0;
            nunmod = 0;
            advProlog = 0;
            skipped = 0;
        }

        public override string ToString() {
            // Formats unmod, nunmod, inst and cols in that order. modif, advProlog and skipped are
            // left out.
            return string.Format(FileCollection.DetachQueue(82490), unmod, nunmod, inst, cols);
        }
    }

    /// <summary>
    /// Holds four parallel arrays of one length, with entry i of flags, codes, indices and
    /// positions describing the same element.
    /// </summary>
    internal class StoreSettings {
        ServerConverter state;
        byte[] flags;
        int[] codes;
        int[] indices;
        PartitionSet[] positions;
        bool marked;

        /// <summary>
        /// Copies the first count entries, so source and items need at least count elements.
        /// Array.Copy copies PartitionSet references, so this instance and the caller share those
        /// objects.
        /// </summary>
        internal StoreSettings(ToolbarDesigner[] source, PartitionSet[] items, int count) {
            this.state = ServerConverter.queryHeader;
            indices = new int[count];
            codes = new int[count];
            flags = new byte[count];
            for (int i = 0; i < indices.Length; i++) {
                codes[i] = source[i].ToggleForm;
                indices[i] = source[i].TestStub;
                flags[i] = source[i].PrintActivity;
            }
            positions = new PartitionSet[count];
            Array.Copy(items, 0, positions, 0, count);
        }

        /// <summary>
        /// Builds a slice of count entries starting at index i from each source array. The slice
        /// starts with state reset to ServerConverter.queryHeader and marked false, so callers set
        /// those afterwards.
        /// </summary>
        internal StoreSettings(int[] sourceCodes, int[] sourceIndices, byte[] sourceFlags, PartitionSet[] sourcePositions, int i, int count) {
            this.state = ServerConverter.queryHeader;
            this.codes = new int[count];
            this.indices = new int[count];
            this.flags = new byte[count];
            Array.Copy(sourceCodes, i, this.codes, 0, count);
            Array.Copy(sourceIndices, i, this.indices, 0, count);
            Array.Copy(sourceFlags, i, this.flags, 0, count);
            this.positions = new PartitionSet[count];
            Array.Copy(sourcePositions, i, this.positions, 0, count);
        }

        internal ServerConverter PrintServer {
            get {
                return state;
            }
            set {
                state = value;
            }
        }

        internal byte[] ConnectActivity {
            get {
                return this.flags;
            }
        }

        internal int[] ProcessLine {
            get {
                return this.codes;
            }
        }

        internal int[] BuildActivity {
            get {
                return this.indices;
            }
        }

        internal PartitionSet[] DisconnectCommand {
            get {
                return this.positions;
            }
        }

        /// <summary>
        /// Sums each entry's ProcessLine count and returns it as a double.
        /// </summary>
        internal double DisconnectPlugin {
            get {
                double result = 0;
                for (int i = 0; i < positions.Length; i++) {
                    result += positions[i].ProcessLine;
                }
                return result;
            }
        }

        internal bool ListDatabase {
            get {
                // True only for a one-entry set whose flag is nonzero, which is the shape TestStub
                // gives each flagged entry.
                return flags.Length == 1 && flags[0] != 0;
            }
        }

        internal bool PrintActivity {
            get {
                return marked;
            }
            set {
                marked = value;
            }
        }

        /// <summary>
        /// Splits the entries into runs: each nonzero-flag entry becomes its own one-entry set, and
        /// consecutive zero-flag entries are grouped. Example: flags [0, 0, 1, 0] give slices
        /// starting at 0 (length 2), 2 (length 1) and 3 (length 1).
        /// </summary>
        internal List<StoreSettings> TestStub() {
            List<StoreSettings> instances = new List<StoreSettings>();
            StoreSettings instance;
            int last_i = 0;
            int length = 0;
            for (int i = 0; i < this.indices.Length; i++) {
                if (this.flags[i] != 0) {
                    if (length > 0) {
                        instance = new StoreSettings(codes, indices, flags, positions, last_i, length);
                        // Grouped runs copy both marked and state, while a one-entry flagged slice
                        // copies only state, so its marked stays false.
                        instance.marked = marked;
                        instance.state = state;
                        instances.Add(instance);
                        length = 0;
                    }
                    instance = new StoreSettings(codes, indices, flags, positions, i, 1);
                    instance.state = state;
                    instances.Add(instance);
                } else {
                    
                    if (length == 0) {
                        last_i = i;
                    }
                    
                    length++;
                }
            }
            
            if (length > 0) {
                instance = new StoreSettings(codes, indices, flags, positions, last_i, length);
                instance.marked =  marked;
                instance.state = state;
                instances.Add(instance);
                length = 0;
            }
            return instances;
        }
    }

    /// <summary>
    /// Pairs a code point array with a ProjectFactory. Both are kept as passed, without copying.
    /// </summary>
    internal class TextFileDesigner {
        int[] codePoints;
        ProjectFactory factory;

        internal TextFileDesigner(int[] codePoints, ProjectFactory factory) {
            this.codePoints = codePoints;
            this.factory = factory;
        }


        internal int[] ExtractWindow {
            get {
                return codePoints;
            }
        }

        internal ProjectFactory JoinPlugin {
            get {
                return factory;
            }
        }
        
        /// <summary>
        /// Each code point becomes one or two chars through char.ConvertFromUtf32, which throws for
        /// values outside the Unicode range and for surrogate values. The joined string is then
        /// split on spaces and newlines with empty pieces dropped. Example: [104, 105, 32, 32, 10,
        /// 121] gives "hi  \ny", then ["hi", "y"].
        /// </summary>
        internal string[] PrintDockingPane() {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < codePoints.Length; i++) {
                s.Append(char.ConvertFromUtf32(codePoints[i]));
            }
            return s.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
